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
		string text = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name;
		_riseCount = SaveSystem.Get(text, 0f) * needRiseCount;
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
		// Each respawn adds one. Completion happens once the restored plus new count reaches
		// needRiseCount.
		_riseCount += 1f;
		if (_riseCount >= needRiseCount)
		{
			Complete();
		}
	}
}
