/*
 * Keeps three active missions on MainPlayerParameters for the current location. Load reads mission
 * prefabs from Resources, one folder per quest path used as a persona key. It restores each slot
 * and the names of completed missions from PlayerPrefs, and fills empty slots with random
 * missions. CompleteMission swaps a finished mission for a new one. Save writes the slots and the
 * completed lists back. Load must run first, because it creates both dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

public class MMissionsManager : MonoBehaviourSingleton<MMissionsManager>
{
	public bool ClearSave;
	public List<string> QuestsPath;

	public Dictionary<string, MBaseMission[]> Missions;
	public Dictionary<string, List<string>> CompleteMissions;

	public void Load ()
	{
		// Deletes every PlayerPrefs key, not only mission keys.
		if (ClearSave)
			PlayerPrefs.DeleteAll();

		string location = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName;
		Missions = new Dictionary<string, MBaseMission[]>();
		CompleteMissions = new Dictionary<string, List<string>>();

		// Each quest path must be unique, because Dictionary.Add throws on a repeated key. A
		// mission's Persona must match one of these paths, since the methods below index both
		// dictionaries by it.
		foreach (string questPath in QuestsPath)
		{
			MBaseMission[] missions = Resources.LoadAll<MBaseMission>("Missions/" + questPath);
			Missions.Add(questPath, missions);
			CompleteMissions.Add(questPath, new List<string>());
			// Stored under "Complete_<location>_<path>" as a comma-separated list of mission
			// names.
			string complete = PlayerPrefs.GetString("Complete_" + location + "_" + questPath, string.Empty);
			if(!string.IsNullOrEmpty(complete))
			{
				CompleteMissions[questPath].AddRange(complete.Split(','));
			}
			Debug.Log("Миссии " + questPath + " для локации " + location + ": загружено - " + Missions[questPath].Length + "; уже завершено - " + CompleteMissions[questPath].Count);
		}

		MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions = new MBaseMission[3];

		// Slot 0 is saved under "_goals" and slots 1 and 2 under "_mission_1" and "_mission_2". A
		// missing key, or a record that does not parse, leaves the slot null.
		if (PlayerPrefs.HasKey(location + "_goals"))
			MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[0] = MissionParse(PlayerPrefs.GetString(location + "_goals").Split(','));
		else 
			MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[0] = null;

		if (PlayerPrefs.HasKey(location + "_mission_1"))
			MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[1] = MissionParse(PlayerPrefs.GetString(location + "_mission_1").Split(','));
		else 
			MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[1] = null;

		if (PlayerPrefs.HasKey(location + "_mission_2"))
			MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[2] = MissionParse(PlayerPrefs.GetString(location + "_mission_2").Split(','));
		else 
			MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[2] = null;

		GameObject go = null;
		// Slots are filled in order, and GetRandomPersona skips personas already in a slot.
		// Example: with paths A, B and C and slot 0 restored as A, an empty slot 1 gets a mission
		// from B or C.
		for (int i = 0; i < 3; i++)
		{
			if (MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[i] == null)
			{
				go = (GameObject)Instantiate(GetRandomMission(GetRandomPersona()).gameObject);
				go.transform.parent = CachedTransform;
				// Removing "(Clone)" makes the name match the prefab name used in the completed
				// lists and in saved records.
				go.name = go.name.Replace("(Clone)", string.Empty);
				MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[i] = go.GetComponent<MBaseMission>();
			}
		}
		Save();
	}

	public void CompleteMission(MBaseMission _mission)
	{
		GameObject go = null;
		for (int i = 0; i < 3; i++)
		{
			// The slot is found by reference, and break stops after the first match.
			if (MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[i] == _mission)
			{
				// Clearing the slot before picking lets the finished mission's persona be chosen
				// again.
				MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[i] = null;
				CompleteMissions[_mission.Persona].Add(_mission.name);

				// Example: a persona with 4 prefabs resets its list when the 4th name is added, so
				// all 4 can be drawn again.
				if (CompleteMissions[_mission.Persona].Count == Missions[_mission.Persona].Length)
				{
					Debug.Log("Сброс миссий для персоны : " + _mission.Persona);
					CompleteMissions[_mission.Persona] = new List<string>();
				}
				Debug.Log("Миссий для " + _mission.Persona + " всего: " + Missions[_mission.Persona].Length + "; использовано: " + CompleteMissions[_mission.Persona].Count);
				go = (GameObject)Instantiate(GetRandomMission(GetRandomPersona()).gameObject);
				go.transform.parent = CachedTransform;
				go.name = go.name.Replace("(Clone)", string.Empty);
				MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[i] = go.GetComponent<MBaseMission>();
				// The replacement is activated and both missions are queued for notification only
				// when IsCanRun is true. Otherwise the replacement waits for the next run start.
				if (MonoBehaviourSingleton<MainPlayer>.Instance.IsCanRun)
				{
					MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[i].Activate();
					MonoBehaviourSingleton<MMissionNotificator>.Instance.AddNotifcation(_mission);
					MonoBehaviourSingleton<MMissionNotificator>.Instance.AddNotifcation(MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[i]);
				}
				Destroy(_mission.gameObject);
				break;
			}
		}
	}

	private MBaseMission GetRandomMission(string _persona)
	{
		MBaseMission mission = null;
		do
		{
			// Random.Range with int bounds excludes the upper bound, so any index of the array can
			// be drawn. The draw repeats until the name is not on the completed list.
			mission = Missions[_persona][Random.Range(0, Missions[_persona].Length)];
		} while (CompleteMissions[_persona].Contains(mission.name));
		return mission;
	}

	private string GetRandomPersona()
	{
		List<string> personaNames = new List<string>(QuestsPath);
		for (int i = 0; i < 3; i++)
		{
			if (MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[i] != null)
			{
				// List.Remove drops only the first match, which is the one entry per path.
				personaNames.Remove(MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[i].Persona);
			}
		}

		return personaNames[Random.Range(0, personaNames.Count)];
	}

	private MBaseMission MissionParse(string[] data)
	{
		// Expects "persona,name,value". Convert.ToInt32 throws on a value that is not an integer.
		if (data.Length < 3)
		{
			Debug.LogError("Can`t parse mission");
			return null;
		}

		string persona = data[0];
		string missionName = data[1];
		int value = System.Convert.ToInt32(data[2]);
		Debug.Log("Start parse mission: " + persona + "_" + missionName);
		for (int i = 0; i < Missions[persona].Length; i++)
		{
			if (Missions[persona][i].name == missionName)
			{
				Debug.Log("Mission finded: " + persona + "_" + missionName);
				GameObject go = (GameObject)Instantiate(Missions[persona][i].gameObject);
				go.transform.parent = CachedTransform;
				go.name = go.name.Replace("(Clone)", string.Empty);
				MBaseMission mission = go.GetComponent<MBaseMission>();
				mission.Value = value;
				return mission;
			}
		}
		// No prefab of that persona has the name; Load then fills the slot at random.
		return null;
	}

	public void Save()
	{
		string location = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName;
		Debug.Log("Saving missions for " + location);

		// Writes the same "persona,name,value" format that MissionParse reads back.
		PlayerPrefs.SetString(location + "_goals", MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[0].Persona + "," + MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[0].name + "," + MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[0].Value);
		PlayerPrefs.SetString(location + "_mission_1", MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[1].Persona + "," + MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[1].name + "," + MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[1].Value);
		PlayerPrefs.SetString(location + "_mission_2", MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[2].Persona + "," + MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[2].name + "," + MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[2].Value);

		foreach (KeyValuePair<string, List<string>> completed in CompleteMissions)
		{
			PlayerPrefs.SetString("Complete_" + location + "_" + completed.Key, string.Join(",", completed.Value.ToArray()));
		}
	}

	void OnApplicationPause(bool pauseState)
	{
		if (pauseState)
		{
			Save();
		}
	}

	void OnApplicationQuit()
	{
		for (int i = 0; i < 3; i++)
		{
			// Deactivates all three missions before the final save.
			MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions[i].Deactivate();
		}
		Save();
	}
}
