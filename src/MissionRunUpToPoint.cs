/*
 * Counts obstacle triggers of any type, optionally only one named triggerName, and completes at
 * needPointCount. Init resumes from a saved fraction of the target.
 */
using System;
using UnityEngine;

public class MissionRunUpToPoint : AbstractMission
{
	public int needPointCount;

	private float _count;

	public string triggerName = string.Empty;

	public override float Progress
	{
		get
		{
			return CalculateProgress(_count, needPointCount);
		}
	}

	public override void Init()
	{
		string key = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name;
		// E.g. a saved 0.5 with needPointCount 2 resumes at 1 point, 1 remaining.
		_count = SaveSystem.Get(key, 0f) * needPointCount;
		_remained = needPointCount - Convert.ToInt32(_count);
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
			// An empty triggerName takes any name.
			if ((triggerName != string.Empty && triggerName != trigger.name))
			{
				return;
			}
			_count += 1f;
			_remained = Convert.ToInt32(needPointCount - _count);
			UpdateLabel();
			// Complete runs before the progress notice, so listeners still get the ratio 1 at
			// completion.
			if (_count >= needPointCount)
			{
				Complete();
			}
			NotifyChangeProgress(CalculateProgress(_count, needPointCount));
		}
	}
}
