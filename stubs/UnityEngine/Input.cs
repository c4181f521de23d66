// Stand-in for Unity's Input: keys pressed for one frame and the mouse, both set by the host through Engine.
using System.Collections.Generic;
namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static bool mouseDown, wasDown, nowDown;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        internal static void BeginFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); wasDown = nowDown; nowDown = mouseDown; }
        internal static void EndFrame() => down.Clear();
        internal static void Clear() { pressed.Clear(); down.Clear(); mouseDown = wasDown = nowDown = false; mousePosition = Vector3.zero; }
    }
}
