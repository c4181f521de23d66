/*
 * When picked up, this item starts or restarts the magnet booster countdown.
 */
using UnityEngine;

public class MagnitItem : ObjectBase
{
    public GameObject MagnitPrefab;

    public override void OnPickUp()
    {
        MagnitController.Instance.AddTime();
    }
}
