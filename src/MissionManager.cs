using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Loads all mission prefabs and location holders, creates mission instances by prefab name, and
/// forwards create/activate/complete events to observers.
/// </summary>
public class MissionManager : MonoBehaviourSingleton<MissionManager>, IMissionNotifier
{
	#region Property

	public int MissionCount
	{
		get { return _createdMissions.Count; }
	}

	public List<AbstractMission> Missions
	{
		get { return _createdMissions; }
	}

	#endregion
	#region Field

	public string[] missionPaths;
	private List<HolderMissions> _holders = new List<HolderMissions>();
	
	private Dictionary<string, AbstractMission> _missionPrefabs = new Dictionary<string, AbstractMission>();
	private List<AbstractMission> _createdMissions = new List<AbstractMission>();
	private List<IMissionObserver> _observers = new List<IMissionObserver>();
	#endregion
	#region MonoBehaviour

	private void Awake()
	{
		SaveSystem.OnWillResave += SaveCreatedMissionsProgress;
		foreach(string p in missionPaths)
		{
			UnityEngine.Object[] missions = Resources.LoadAll(p, typeof(AbstractMission));
			foreach(AbstractMission m in missions)
			{
				// Prefab names must be unique across all missionPaths, because Dictionary.Add
				// throws on a duplicate key.
				_missionPrefabs.Add(m.name, m);
			}
		}
		
		UnityEngine.Object[] objectHolders = Resources.LoadAll("MissionSet", typeof(GameObject));
		foreach(GameObject obj in objectHolders)
		{
			HolderMissions holder = obj.GetComponent<HolderMissions>();
			// A GameObject without HolderMissions adds a null entry.
			_holders.Add(holder);
		}
	}
	#endregion
	#region Method

	/// <summary>
	/// Creates the mission.
	/// </summary>
	public AbstractMission CreateMission(string _missionName, bool _isActivate)
	{
		AbstractMission mission = null;
		if (_missionPrefabs.ContainsKey(_missionName))
		{
			AbstractMission prefab = _missionPrefabs[_missionName];
			GameObject go = (GameObject)Instantiate(prefab.gameObject);
			// The instance takes the prefab's name, since every lookup here and in observers
			// matches by name.
			go.name = _missionName;
			mission = go.GetComponent<AbstractMission>();
			mission.transform.parent = transform;
			mission.enabled = false;
			mission.missionPrefab = prefab;
			mission.Init();
			// Added before NotifyCreate, so observers see MissionCount already including this
			// mission.
			_createdMissions.Add(mission);
			NotifyCreate(mission);
			
			if (_isActivate)
				mission.Activate();
		}
		else
		{
			Debug.LogWarning("!! Mission not found by name!");
		}

		return mission;
	}
	
	/// <summary>
	/// Activates the missions.
	/// </summary>
	public void ActivateMissions()
	{
		_createdMissions.ForEach((m) => {m.Activate();});
	}
	
	/// <summary>
	/// Deactivates the missions.
	/// </summary>
	public void DeactivateMissions()
	{
		_createdMissions.ForEach((m) => {m.Deactivate();});
	}
	
	/// <summary>
	/// Determines whether this instance is mission active the specified _missionName.
	/// </summary>
	/// <returns><c>true</c> if this instance is mission active the specified _missionName; otherwise, <c>false</c>.</returns>
	/// <param name="_missionName">Mission name.</param>
	public bool IsMissionActive(string _missionName)
	{
		foreach(AbstractMission m in _createdMissions)
		{
			if (m.name == _missionName)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Gets the created mission.
	/// </summary>
	public AbstractMission GetCreatedMission(string _missionName)
	{
		foreach(AbstractMission m in _createdMissions)
		{
			if (m.name == _missionName)
				return m;
		}
		return null;
	}

	/// <summary>
	/// Determines whether this instance is created mission from person the specified _person.
	/// </summary>
	/// <returns><c>true</c> if this instance is created mission from person the specified _person; otherwise, <c>false</c>.</returns>
	/// <param name="_personName">Person name.</param>
	public bool IsCreatedMissionFromPerson(string _personName)
	{
		foreach(AbstractMission m in _createdMissions)
		{
			if (m.personName == _personName)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Destroies all missions.
	/// </summary>
	public void DestroyAllMissions()
	{
		int count = _createdMissions.Count;
		// The loop runs over a copy, so changes to _createdMissions while destroying do not
		// disturb it.
		AbstractMission[] temp = _createdMissions.ToArray();
		for (int i = 0; i < count; i++)
		{
			DestroyMission(temp[i]);
		}
	}
	
	/// <summary>
	/// Destroies the mission.
	/// </summary>
	/// <param name="_mission">Mission.</param>
	public void DestroyMission(AbstractMission _mission)
	{
		// Does not touch _createdMissions; RemoveMission does that.
		Destroy(_mission.gameObject);
	}
	
	/// <summary>
	/// Removes the mission from the created missions.
	/// </summary>
	/// <param name="_mission">Mission.</param>
	public void RemoveMission(AbstractMission _mission)
	{
		_createdMissions.Remove(_mission);
	}
	
	/// <summary>
	/// Saves the created missions progress.
	/// </summary>
	public void SaveCreatedMissionsProgress()
	{
		foreach(AbstractMission mission in _createdMissions)
		{
			SaveMissionProgress(LocationConstructor.Instance.CurrentLocationName, mission.name, mission.Progress);
		}
	}
	
	#endregion
	#region NotifyAPI

	public void AddObserver(IMissionObserver observer)
	{
		_observers.Add(observer);
	}

	public void RemoveObserver(IMissionObserver observer)
	{
		_observers.Remove(observer);
	}

	public void NotifyCreate(AbstractMission mission)
	{
		_observers.ForEach((p) => {p.OnCreated(mission);});
	}

	public void NotifyActivate(AbstractMission mission)
	{
		_observers.ForEach((p) => {p.OnActivated(mission);});
	}

	public void NotifyComplete(AbstractMission mission)
	{
		_observers.ForEach((p) => {p.OnCompleted(mission);});
	}
	#endregion
	#region Helper

	public void SaveMissionProgress(string _locationName, string _missionName, float _value)
	{
		// Names are joined without a separator, e.g. "Forest" + "Run" gives "ForestRun".
		string key = _locationName + _missionName;
		SaveSystem.Set(key, _value);
	}

	public bool IsMissionCompleted(string _locationName, string _missionName)
	{
		string key = _locationName + _missionName;
		float value = SaveSystem.Get(key, 0f);
		// A missing key reads as 0, i.e. not completed.
		if (value >= 1f)
			return true;
		return false;
	}
	
	/// <summary>
	/// Returns null when no holder has this location name.
	/// </summary>
	public HolderMissions GetHolderMissions(string _locationName)
	{
		HolderMissions holder = null;
		foreach(HolderMissions h in _holders)
		{
			if (h.locationName == _locationName)
			{
				holder = h;
				break;
			}
		}
		return holder;
	}
	#endregion
}
