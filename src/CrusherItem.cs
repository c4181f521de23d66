/*
 * When picked up, this item starts or restarts the crasher booster countdown.
 */
using UnityEngine;

public class CrusherItem : ObjectBase
{
    public override void OnPickUp()
    {
        CrasherController.Instance.AddTime();
    }
}
