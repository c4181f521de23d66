/*
 * Counts glide triggers the player passes, optionally only one named triggerName, and completes at
 * needGlideCount. Init resumes from a saved fraction of the target and sets _remained to match.
 */
using System;
using UnityEngine;

public class MissionGlide : AbstractMission
{
	public int needGlideCount;

	public string triggerName;

	private float _glideCount;

	public override float Progress
	{
		get
		{
			return CalculateProgress(_glideCount, needGlideCount);
		}
	}

	public override void Init()
	{
		string key = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name;
		// E.g. a saved 0.5 with needGlideCount 4 resumes at 2 glides, 2 remaining.
		_glideCount = SaveSystem.Get(key, 0f) * needGlideCount;
		_remained = needGlideCount - Convert.ToInt32(_glideCount);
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
			// Only GLIDE triggers count; an empty triggerName takes any name.
			if (trigger.Type != ObstacleTrigger.ETriggerType.GLIDE || (triggerName != string.Empty && triggerName != trigger.name))
			{
				return;
			}
			_glideCount += 1f;
			_remained = Convert.ToInt32(needGlideCount - _glideCount);
			UpdateLabel();
			// Complete is called before the progress notice, so listeners still receive the ratio
			// 1 at completion.
			if (_glideCount >= needGlideCount)
			{
				Complete();
			}
			NotifyChangeProgress(CalculateProgress(_glideCount, needGlideCount));
		}
	}
}
