/*
 * One placed obstacle set. When it leaves a "LocationObject" collider, it asks the manager for a
 * replacement and destroys itself. When the player enters it, it starts its moving obstacles.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObtacleSet : AsyncLoader
{
    public float EndPoint;
    public List<GameObject> MovingObtacles;

    public void OnTriggerExit(Collider _col)
    {
        if (_col.CompareTag("LocationObject"))
        {
            // Runs before Destroy, so the manager still gets this set to remove from its list.
            ObtacleManager.Instance.Regenerate(this);
            Destroy(gameObject);
        }
    }

    public void OnTriggerEnter(Collider _col)
    {
        if (_col.CompareTag("Player"))
        {
            foreach (var item in MovingObtacles)
            {
                // The search includes each item itself as well as its children; items without a
                // MovingObtacle are skipped.
                var _movingObtacle = item.GetComponentInChildren<MovingObtacle>();
                if (_movingObtacle != null)
                {
                    _movingObtacle.StartMove();
                }
            }
        }
    }
}
