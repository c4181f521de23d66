/*
 * When picked up, this item starts or restarts the IncreaserController countdown.
 */
using UnityEngine;

public class IncreaseItem : ObjectBase
{
    public override void OnPickUp()
    {
        IncreaserController.Instance.AddTime();
    }
}
