// Stand-ins for Unity's script attributes; they only mark fields and classes.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
}
