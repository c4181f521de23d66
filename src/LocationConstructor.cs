/*
 * Loads a named location prefab from Resources and starts its track, obstacles and missions.
 * CreateLocation rejects names missing from LocationsName, instantiates Locations/<name>/<name>,
 * initializes it and starts obstacle generation forward from z 100. RestartLocation rebuilds the
 * same location and restarts its obstacles, but does not reload missions.
 */
using UnityEngine;

using Object = UnityEngine.Object;

using System.Collections.Generic;


public class LocationConstructor : MonoBehaviourSingleton<LocationConstructor>
{
    public List<string> LocationsName;
    public string CurrentLocationName;
    public LocationBase Location;

    public void CreateLocation(string _name)
    {
        if (!LocationsName.Contains(_name))
        {
            Debug.LogWarning("Локация " + _name + " отсутствует. Возможно вы забыли ее прописать в списке локаций у обьекта LocationConstructor");
            return;
        }
        Debug.Log("Загружена локация: " + _name);
        Location = ((GameObject)Object.Instantiate(Resources.Load("Locations/" + _name + "/" + _name, typeof(GameObject)))).GetComponent<LocationBase>();
        // Set before Init because LocationBase builds its resource paths from this name.
        CurrentLocationName = _name;
        Location.Init();
        // The first obstacle run covers NeedTerrainParts × 100 units forward from z 100; for
        // example, 5 parts give 500.
        ObtacleManager.Instance.StartGenerate(LocationBase.Instance.NeedTerrainParts * 100f, 
                                              Vector3.forward, 
                                              new Vector3(0,0,100),
                                              100f);

		MMissionsManager.Instance.Load();
		MissionController.Instance.LoadMissions(_name);
    }

    public void RestartLocation()
    {
        // DestroyImmediate removes the old location at once, before the new one is created and
        // initialized.
        DestroyImmediate(Location.gameObject);
        Location = ((GameObject)Object.Instantiate(Resources.Load("Locations/" + CurrentLocationName + "/" + CurrentLocationName, typeof(GameObject)))).GetComponent<LocationBase>();
        Location.Init();
        ObtacleManager.Instance.Restart();
        ObtacleManager.Instance.StartGenerate(LocationBase.Instance.NeedTerrainParts * 100f,
                                              Vector3.forward,
                                              new Vector3(0, 0, 100),
                                              100f);
    }
}
