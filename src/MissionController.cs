/*
 * Picks and keeps the current location's missions, driven by notifications from MissionManager.
 * LoadMissions builds lists of uncompleted ordinary missions per person and of uncompleted goals
 * from the location's holder. It then recreates missions from saved PlayerPrefs slot names or
 * picks new ones, and adds one goal. OnCompleted saves the progress and creates a replacement, and
 * OnCreated and OnCompleted keep every mission window in step. OnActivated messages are shown one
 * at a time through a tween whose finish callback schedules the hide and then shows the next
 * queued name. Player run start and end events activate and deactivate the created missions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionController : MonoBehaviourSingleton<MissionController>, IMissionObserver
{
	#region Static Field
	/// <summary>
	/// The pick loop in LoadMissions stops once MissionManager's created count reaches this value,
	/// so at most two missions come from that loop.
	/// </summary>
	private const int maxActiveMissions = 2;
	#endregion
	#region Field

	public int maxNumShowMissions;
	public System.Action OnGoalsCompleted;
	public Action<AbstractMission> OnAddMission = new Action<AbstractMission>((a) => {});
	public Action<AbstractMission> OnRemoveMission = new Action<AbstractMission>((a) => {});
	public GuiMissionMessage messageObject;
	private GuiMissionMessage _currentMessage;
	private bool _isShowMessage;
	private TweenPosition _tween;
	/// <summary>
	/// Names waiting for the message panel, taken first-in first-out. A name is looked up among
	/// created missions only when its turn comes.
	/// </summary>
	private List<string> _needShowMessageNames = new List<string>();
	//  missions by person
	private Dictionary<string, List<AbstractMission>> _missions = new Dictionary<string, List<AbstractMission>>();
	// goal missions
	public List<AbstractMission> _goals = new List<AbstractMission>();
	public MissionsWindow[]  missionWindows;
	private HolderMissions _currenHolderMissions;
	private AbstractMission _currentGoal;
	#endregion
	#region Property

	/// <summary>
	/// True whenever _goals is empty, which includes the time before LoadMissions has filled it.
	/// </summary>
	public bool IsCompletedGoals
	{
		get {
			if (_goals.Count > 0)
				return false;
			return true;
		}
	}

	#endregion
	#region MonoBehaviour
	/// <summary>
	/// Registering as observer routes OnCreated, OnActivated and OnCompleted here. messageObject
	/// must have a TweenPosition child, because the show and hide helpers use _tween.
	/// </summary>
	void Awake()
	{
		MissionManager.Instance.AddObserver(this);
		MainPlayer.OnStartRun += OnPlayerBeginRun;
		MainPlayer.OnEndRun += OnReturnMainMenuState;
		_tween = messageObject.GetComponentInChildren<TweenPosition>();
	}
	

	/// <summary>
	/// Only non-goal missions take slot numbers, so the numbers stay consecutive. For example, with
	/// created missions A (goal), B and C in location "Forest", this writes Forest_slot0=B and
	/// Forest_slot1=C.
	/// </summary>
	void OnApplicationQuit()
	{
		int index = 0;
		foreach(AbstractMission m in MissionManager.Instance.Missions)
		{
			if (!m.isGoal)
			{
				PlayerPrefs.SetString(LocationConstructor.Instance.CurrentLocationName + "_slot" + index.ToString(), m.name);
				index++;
			}
		}
	}

	#endregion
	#region Method

	/// <summary>
	/// Lists are cleared in place, so persons from an earlier location keep their keys with empty
	/// lists.
	/// </summary>
	public void LoadMissions(string _locationName)
	{
		foreach(KeyValuePair<string, List<AbstractMission>> pair in _missions)
		{
			pair.Value.Clear();
		}
		_goals.Clear();

		// loading
		_currenHolderMissions = MissionManager.Instance.GetHolderMissions(_locationName);
		
		foreach(HolderMissions.Person p in _currenHolderMissions.persons)
		{
			if (!_missions.ContainsKey(p.name))
			{
				_missions.Add(p.name, new List<AbstractMission>());
			}

			foreach(AbstractMission m in p.missions)
			{
				// Completion is checked under LocationConstructor's current location name, not
				// under the _locationName argument.
				bool locComplete = MissionManager.Instance.IsMissionCompleted(LocationConstructor.Instance.CurrentLocationName, m.name);
				if (m.isGoal)
				{
					// Set for any goal, completed or not, so the last person holding a goal wins.
					_currenHolderMissions.goalPerson = p;
					if (!locComplete)
						_goals.Add(m);
				}
				else
				{
					if (!locComplete)
					{
						_missions[p.name].Add(m);
					}
				}
			}
		}

		// creating
		string slot_0 = PlayerPrefs.GetString(LocationConstructor.Instance.CurrentLocationName + "_slot0", string.Empty);
		string slot_1 = PlayerPrefs.GetString(LocationConstructor.Instance.CurrentLocationName + "_slot1", string.Empty);
		// A saved first slot means a previous session stored slot names, and both are recreated
		// without activation.
		if (slot_0 != string.Empty)
		{
			MissionManager.Instance.CreateMission(slot_0, false);
			MissionManager.Instance.CreateMission(slot_1, false);
		}
		else
		{
			//   missions
			List<string> keys = new List<string>();
			keys.AddRange(_missions.Keys);
			for(int i = 0; i < keys.Count; i++)
			{
				string personName = keys[i];
				AbstractMission mis = null;
				// Once all goals are done, a person with no uncompleted missions may be swapped
				// for the goal person. This happens on a coin flip (Range(0,2) returns 0 or 1) and
				// only if no created mission comes from the goal person yet. While goals remain,
				// the goal person is skipped.
				if (IsCompletedGoals)
				{
					if (_missions[personName].Count == 0)
					{
						if (UnityEngine.Random.Range(0,2) == 1)
						{
							string goalPersonName = _currenHolderMissions.goalPerson.name;
							if (!MissionManager.Instance.IsCreatedMissionFromPerson(goalPersonName))
								personName = goalPersonName;
						}
					}
				}
				else
				{
					if (personName == _currenHolderMissions.goalPerson.name)
						continue;
				}
				// The fallback picks from all of the person's missions, completed ones included,
				// and resets that mission's saved progress to 0.
				mis = GetUncompletedMissionPrefab(personName, true);
				if (mis == null)
					mis = GetRandomMissionPrefab(personName);
				
				AbstractMission createdMission = MissionManager.Instance.CreateMission(mis.name, false);
				// The slot number is the mission's position in the created list, so the first
				// mission created into an empty list gets "_slot0".
				createdMission.slotName = "_slot" + (MissionManager.Instance.MissionCount - 1).ToString();
				
				if (MissionManager.Instance.MissionCount >= maxActiveMissions)
					break;
			}
		}
		
		// goals
		string goalSlot = PlayerPrefs.GetString(LocationConstructor.Instance.CurrentLocationName + "_slotGoal", string.Empty);
		// Without a saved goal name, a random uncompleted goal is created. With one, the saved
		// goal is recreated as long as any goal remains uncompleted.
		if (goalSlot == string.Empty)
		{
			if (_goals.Count > 0)
			{
				int goalIndex = UnityEngine.Random.Range(0,_goals.Count);
				MissionManager.Instance.CreateMission(_goals[goalIndex].name, false);
			}
		}
		else
		{
			if (_goals.Count > 0)
				MissionManager.Instance.CreateMission(goalSlot, false);
		}
	}

	private AbstractMission GetUncompletedGoalPrefab(string _missionName)
	{
		foreach(AbstractMission m in _goals)
		{
			if (m.name == _missionName)
				return m;
		}
		return null;
	}

	/// <summary>
	/// Gets the uncompleted mission prefab.
	/// </summary>
	/// <returns>Return Null if not containt missions</returns>
	/// <param name="_personName">Person name.</param>
	/// <param name="_isRandom">If set to <c>true</c> is get random.</param>
	private AbstractMission GetUncompletedMissionPrefab(string _personName, bool _isRandom = true)
	{
		AbstractMission res = null;
		List<AbstractMission> missions = null;

		if (_missions.ContainsKey(_personName))
		{
			missions = _missions[_personName];
			// Returns null for an unknown person or an empty list, and callers then fall back to
			// GetRandomMissionPrefab.
			if (missions.Count > 0)
			{
				if (_isRandom)
				{
					int randomIndex = UnityEngine.Random.Range(0, missions.Count);
					res = missions[randomIndex];
				}
				else
				{
					res = missions[0];
				}
			}
		}
	
		return res;
	}

	private AbstractMission GetRandomMissionPrefab(string _personName, bool _isAutoSave = true)
	{
		AbstractMission res = null;
		
		HolderMissions.Person person = _currenHolderMissions.GetPerson(_personName);
		// Range with integer bounds excludes the upper bound, so the index stays inside
		// person.missions.
		int randomIndex = UnityEngine.Random.Range(0, person.missions.Length);
		res = person.missions[randomIndex];
		
		if (_isAutoSave)
			MissionManager.Instance.SaveMissionProgress(LocationConstructor.Instance.CurrentLocationName, res.name, 0);

		return res;
	}
	
	public void SkipMission(string _missionName)
	{
		AbstractMission m = MissionManager.Instance.GetCreatedMission(_missionName);
		// OnCompleted checks isShowCompleteMessage before adding a completion popup.
		m.isShowCompleteMessage = false;
		m.Complete();
	}

	#endregion
	#region NotifyMethod

	public void OnCreated(AbstractMission _mission)
	{
		foreach(MissionsWindow w in missionWindows)
		{
			w.AddCell(LocationConstructor.Instance.CurrentLocationName, _mission);
		}
		if (_mission.isGoal)
		{
			// LoadMissions reads this key to recreate the same goal next time.
			PlayerPrefs.SetString(LocationConstructor.Instance.CurrentLocationName + "_slotGoal", _mission.name);
		}
	}

	public void OnActivated(AbstractMission mission)
	{
		if (_currentMessage == null)
		{
			// Only one message is shown at a time. Later activations wait in the queue until
			// OnFinishedShowMessage takes them.
			ShowMissionMessage(mission);
		}
		else
		{
			_needShowMessageNames.Add(mission.name);
		}
	}

	public void OnCompleted(AbstractMission _mission)
	{
		// save progress
		MissionManager.Instance.SaveMissionProgress(
			LocationConstructor.Instance.CurrentLocationName,
			_mission.name,
			1);
		
		if (_mission.isShowCompleteMessage)
		{
			GuiMissionProgress gmp = GuiMissionProgressController.Instance.AddCompleteMission(_mission.name, _mission.progressText);
			_mission.CountLabel = gmp.countLabel;
			gmp.iconSprite.spriteName = _mission.iconSpriteName;
		}

		foreach(MissionsWindow w in missionWindows)
		{
			w.RemoveCell(LocationConstructor.Instance.CurrentLocationName, _mission, true);
		}
		
		// Outside the idle main-menu state the replacement is activated at once. Otherwise it
		// waits for ActivateMissions at the next run start.
		bool canCreateMissionNow = MainPlayer.Instance.PlayerState != MainPlayer.EPlayerState.IDLE_IN_MAIN_MENU;
		

		if (_mission.isGoal)
		{
			// The lists hold prefabs, so the instance's missionPrefab is removed rather than the
			// instance itself.
			_goals.Remove(_mission.missionPrefab);
			if (IsCompletedGoals)
			{
				if (OnGoalsCompleted != null)
					OnGoalsCompleted();
			}
			else
			{
				int goalIndex = UnityEngine.Random.Range(0,_goals.Count);
				MissionManager.Instance.CreateMission(_goals[goalIndex].name, canCreateMissionNow);
			}
		}
		else
		{

			// create new mission
			_missions[_mission.personName].Remove(_mission.missionPrefab);
			
			// next mission
			string needCreateMissionNameFrom = _mission.personName;
			// With goals finished, each person gets a coin flip in turn if no created mission
			// comes from them. Later keys overwrite earlier winners, so the last winning person is
			// used.
			if (IsCompletedGoals)
			{
				List<string> keys = new List<string>();
				keys.AddRange(_missions.Keys);
				for(int i = 0; i < keys.Count; i++)
				{
					if (UnityEngine.Random.Range(0,2) == 1)
						if (!MissionManager.Instance.IsCreatedMissionFromPerson(keys[i]))
							needCreateMissionNameFrom = keys[i];
				}
			}
			
			AbstractMission nextMission = GetUncompletedMissionPrefab(needCreateMissionNameFrom);
			if (nextMission == null)
				nextMission = GetRandomMissionPrefab(needCreateMissionNameFrom);
			
			MissionManager.Instance.CreateMission(nextMission.name, canCreateMissionNow);
		}
	}
	#endregion
	#region Helper

	private void ShowMissionMessage(AbstractMission _mission)
	{
		_currentMessage = messageObject;
		_currentMessage.gameObject.SetActive(true);
		_currentMessage.UpdateView(_mission);

		// On finish the tween calls OnFinishedShowMessage by name on this object. It runs after
		// both the forward play and the reverse play.
		_tween.eventReceiver = gameObject;
		_tween.callWhenFinished = "OnFinishedShowMessage";
		_tween.Play(true);
		_isShowMessage = true;
	}

	private void HideCurrentMissionMessage()
	{
		// Dropping any pending Invoke keeps a scheduled hide from replaying the tween after this
		// reverse play.
		CancelInvoke();
		_tween.Play(false);
		_isShowMessage = false;
	}

	/// <summary>
	/// After the forward play, _isShowMessage is true and a hide is scheduled 2 seconds later.
	/// After the reverse play, the next queued message is shown, or the panel is turned off when
	/// the queue is empty.
	/// </summary>
	private void OnFinishedShowMessage()
	{
		if (_isShowMessage)
		{
			Invoke("HideCurrentMissionMessage", 2.0f);
		}
		else
		{
			if (_needShowMessageNames.Count > 0)
			{
				string name = _needShowMessageNames[0];
				// Queued names resolve against created missions only now. A name whose mission no
				// longer exists is dropped, and the next one in the queue is tried.
				AbstractMission created = MissionManager.Instance.GetCreatedMission(name);
				_needShowMessageNames.Remove(name);
				if (created != null)
				{
					ShowMissionMessage(created);
				}
				else
				{
					// Calls itself so that names without a created mission are skipped until one
					// is found or the queue empties.
					OnFinishedShowMessage();
				}
			}
			else
			{
				if (_currentMessage != null)
				{
					_currentMessage.gameObject.SetActive(false);
				}

				_currentMessage = null;
			}
		}
	}
	#endregion
	#region NotifyInput

	private void OnPlayerBeginRun()
	{
		// Progress popups and the current message are cleared before missions are activated for
		// the run.
		RemoveGuiMission();
		MissionManager.Instance.ActivateMissions();
	}

	private void OnReturnMainMenuState()
	{
		MissionManager.Instance.DeactivateMissions();
	}
	#endregion
	#region PublicHelper

	public void RemoveGuiMission()
	{
		GuiMissionProgressController.Instance.RemoveAllMissionProgress();
		HideCurrentMissionMessage();
	}
	#endregion
}
