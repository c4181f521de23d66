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
		// The saved fraction is turned back into a count: 0.5 with a needPointCount of 4 restores
		// 2 points.
		_count = SaveSystem.Get(key, 0f) * (float)needPointCount;
		_remained = needPointCount - Convert.ToInt32(_count);
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void OnCollidedTrigger(ObstacleTrigger trigger)
	{
	}
}
