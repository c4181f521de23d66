/*
 * Counts rises reported by MainPlayer.OnRise while the component is enabled and completes at
 * needRiseCount. Init resumes from a saved fraction of the target.
 */
using UnityEngine;

public class MissionRise : AbstractMission
{
	public int needRiseCount;

	private float _riseCount;

	public override float Progress
	{
		get
		{
			return CalculateProgress(_riseCount, needRiseCount);
		}
	}

	public override void Init()
	{
		string key = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name;
		_riseCount = SaveSystem.Get(key, 0f) * needRiseCount;
	}

	private void OnEnable()
	{
		MainPlayer.OnRise += OnRespawn;
	}

	private void OnDisable()
	{
		MainPlayer.OnRise -= OnRespawn;
	}

	private void OnRespawn()
	{
		// Each rise adds one; from a fresh start, needRiseCount 3 completes on the third event.
		_riseCount += 1f;
		if (_riseCount >= needRiseCount)
		{
			Complete();
		}
	}
}
