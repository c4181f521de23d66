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
		// The saved fraction is turned back into a count: 0.5 with a needGlideCount of 6 restores
		// 3 glides.
		_glideCount = SaveSystem.Get(key, 0f) * (float)needGlideCount;
		_remained = needGlideCount - Convert.ToInt32(_glideCount);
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
