/*
 * Counts jump triggers the player passes, optionally only one named triggerName, and completes at
 * needJumpOverCount. Init resumes from a saved fraction of the target and sets _remained to match.
 */
using System;
using UnityEngine;

public class MissionJumpOver : AbstractMission
{
	public int needJumpOverCount;

	private float _jumpOverCount;

	public string triggerName = string.Empty;

	public override float Progress
	{
		get
		{
			return CalculateProgress(_jumpOverCount, needJumpOverCount);
		}
	}

	public override void Init()
	{
		string key = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name;
		// E.g. a saved 0.3 with needJumpOverCount 10 resumes at 3 jumps, 7 remaining.
		_jumpOverCount = SaveSystem.Get(key, 0f) * needJumpOverCount;
		_remained = needJumpOverCount - Convert.ToInt32(_jumpOverCount);
	}

	private void OnEnable()
	{
		ObstacleTrigger.OnCollided += OnCollidedTrigger;
	}

	private void OnDisable()
	{
		ObstacleTrigger.OnCollided -= OnCollidedTrigger;
	}

	private void OnCollidedTrigger(ObstacleTrigger trigger)
	{
		if (base.enabled)
		{
			// Only JUMP triggers count; an empty triggerName takes any name.
			if (trigger.Type != ObstacleTrigger.ETriggerType.JUMP || (triggerName != string.Empty && triggerName != trigger.name))
			{
				return;
			}
			_jumpOverCount += 1f;
			_remained = Convert.ToInt32(needJumpOverCount - _jumpOverCount);
			UpdateLabel();
			// Complete is called before the progress notice, so listeners still receive the ratio
			// 1 at completion.
			if (_jumpOverCount >= needJumpOverCount)
			{
				Complete();
			}
			NotifyChangeProgress(CalculateProgress(_jumpOverCount, needJumpOverCount));
		}
	}
}
