/*
 * A poolable object that PullManager stores under myPullName, which falls back to the object's
 * name when pullName is empty. Register hands this object to the first PullManager found whose
 * managerName equals pullManagerName, and that manager deactivates it.
 */
using UnityEngine;

public class PulledObject : MonoBehaviour
{
	
    public string pullManagerName;
    public string pullName;
    public int numCopies;
    public Component userComponent;


    public virtual bool isActive
    {
        get { return gameObject.activeSelf; }
    }

    public string myPullName
    {
        get 
        {
            // The fallback is written into pullName, so renaming the object later does not change
            // its pool key.
            if (pullName == string.Empty)
                pullName = name; 
            return pullName; 
        }
    }


    public virtual void SetActive(bool state)
    {
        if (state == true)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }

    public void Register()
    {
        PullManager[] managers = FindObjectsOfType(typeof(PullManager)) as PullManager[];
        foreach (PullManager manager in managers)
        {
            if (manager.managerName == pullManagerName)
            {
                manager.AddCreatedObject(this);
                break;
            }
        }
    }
}
