/*
 * Handles a level object's trigger contacts. Leaving a "LocationObject" collider recycles terrain
 * pieces through LocationBase and destroys anything else. When the player touches a pickup type,
 * the pickup is reported and the object is destroyed.
 */
using UnityEngine;

public class ObjectBase : MonoBehaviour
{
    public EObjectType ObjectType;
    public AudioClip Sound;
    /// <summary>
    /// Amount passed with the pickup to MainPlayer.OnCollectItem; it defaults to 1.
    /// </summary>
    public int Count = 1;

    public void OnTriggerExit(Collider _col)
    {
        if (_col.CompareTag("LocationObject"))
        {
            if (ObjectType == EObjectType.TERRAIN || ObjectType == EObjectType.TERRAIN_TURN) {
                LocationBase.Instance.RecalculateObject(this);
            }
            else {
                OnExit();
                Destroy(gameObject);
            }
        }
    }

    public void OnTriggerEnter(Collider _col)
    {
        if (_col.CompareTag("Player"))
        {
            // Only these four types react to the player; any other type is ignored here.
            switch(ObjectType)
            {
                case (EObjectType.MONEY):
                case (EObjectType.MAGNET):
                case (EObjectType.INCREASER):
                case (EObjectType.CRASHER): 
                    MainPlayer.OnCollectItem.Invoke(this, Count);
                    OnPickUp();
                    Destroy(gameObject);
                    break;
            }
        }
    }

    /// <summary>
    /// Hook for subclasses; it runs after the collect event and before the object is destroyed.
    /// </summary>
    public virtual void OnPickUp()
    {

    }

    public virtual void OnExit()
    {

    }
}
