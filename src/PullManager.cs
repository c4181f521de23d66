/*
 * Keeps pools of PulledObject instances, each pool keyed by the object's pull name. When scanning
 * is enabled, Awake clones every PulledObject in the scene numCopies times and pools the scanned
 * original as well. AddCreatedObject deactivates each object it receives and stamps it with this
 * manager's name. Extract hands back the first inactive member of a pool without activating it, so
 * the caller must activate it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PullManager : MonoBehaviour
{
    public string managerName;
    public bool scanPulledObjectsWhenStart;
    private Dictionary<string, List<PulledObject>> m_pull = new Dictionary<string, List<PulledObject>>();

    public int numPulledObjects
    {
        // Counts distinct pull names, not pooled objects.
        get { return m_pull.Keys.Count; }
    }

    void Awake()
    {
        if (scanPulledObjectsWhenStart)
        {
            PulledObject[] objects = FindObjectsOfType(typeof(PulledObject)) as PulledObject[];
            foreach (PulledObject pObject in objects)
            {
                FillPull(pObject);
                // Because the scanned original is pooled too, each scanned pool holds numCopies +
                // 1 objects.
                AddCreatedObject(pObject);
            }
        }
    }


    public void FillPull(PulledObject prefab)
    {
        for (int i = 0; i < prefab.numCopies; i++)
        {
            GameObject obj = (GameObject)Instantiate(prefab.gameObject);
            // Resetting the name removes Unity's "(Clone)" suffix, so a clone with an empty
            // pullName falls back to the prefab's name and joins the same pool.
            obj.name = prefab.name;
            PulledObject p = obj.GetComponent<PulledObject>();
            AddCreatedObject(p);
        }
    }

    public void AddCreatedObject(PulledObject pulledObject)
    {
        List<PulledObject> listObj = null;

        if (m_pull.ContainsKey(pulledObject.myPullName))
            listObj = m_pull[pulledObject.myPullName];
        else
        {
            listObj = new List<PulledObject>();
            m_pull.Add(pulledObject.myPullName, listObj);
        }
        
        pulledObject.pullManagerName = managerName;
        pulledObject.SetActive(false);
        listObj.Add(pulledObject);
    }

    public void AddCreatedObject(GameObject objectConteinsPulledObject)
    {
        PulledObject pulObj = objectConteinsPulledObject.GetComponent<PulledObject>();
        if (pulObj != null)
            AddCreatedObject(pulObj);
    }

    public PulledObject Extract(string pullName)
    {
        PulledObject oPulled = null;
        // Returns null when the pool is unknown or all of its members are active. A returned
        // object stays in the list.
        if (m_pull.ContainsKey(pullName))
        {
            List<PulledObject> listObj = m_pull[pullName];
            foreach (PulledObject pulledObject in listObj)
                if (!pulledObject.isActive)
                {
                    oPulled = pulledObject;
                    break;
                }
        }
        return oPulled;
    }

    public int GetIndex(PulledObject objectToFind)
    {
        // -1 means the pool is unknown. If the pool exists but lacks the object, the loop leaves i
        // equal to the list count.
        int i = -1;

        if (m_pull.ContainsKey(objectToFind.myPullName))
        {
            List<PulledObject> listObj = m_pull[objectToFind.myPullName];
            i = 0;
            foreach (PulledObject pulledObject in listObj)
            {
                if (pulledObject == objectToFind)
                    return i;
                i++;
            }
        }
        return i;
    }

    public int GetPulledObjectCount(string pullName)
    {
        if (m_pull.ContainsKey(pullName))
        {
            List<PulledObject> listObj = m_pull[pullName];
            if (listObj != null)
                return listObj.Count;
        }
        return 0;
    }

}
