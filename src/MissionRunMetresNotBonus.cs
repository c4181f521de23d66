/*
 * Adds up metres run toward metersCount and completes once the distance passes it. With isOneRace
 * the distance restarts at each run start and on disable; otherwise Init resumes from a saved
 * fraction. With isShowBestProgress, Progress returns the best ratio reached, which is saved to
 * PlayerPrefs on disable.
 */
using System;
using UnityEngine;

public class MissionRunMetresNotBonus : AbstractMission
{
	public int metersCount;

	private float _passedMetres;

	public bool isOneRace;

	public override float Progress
	{
		get
		{
			if (isShowBestProgress)
			{
				return _bestProgress;
			}
			return CalculateProgress(_passedMetres, metersCount);
		}
	}

	public override void Init()
	{
		base.Init();
		string key = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name;
		if (isOneRace)
		{
			_passedMetres = 0f;
		}
		else
		{
			// E.g. a saved 0.6 with metersCount 500 resumes at 300 metres.
			_passedMetres = SaveSystem.Get(key, 0f) * metersCount;
		}
		_remained = metersCount - Convert.ToInt32(_passedMetres);
	}

	public override void Complete()
	{
		base.Complete();
	}

	private void OnEnable()
	{
		MainPlayer.OnPassedMeters += OnPlayerPassedMeters;
		MainPlayer.OnStartRun += OnBeginRun;
	}

	private void OnDisable()
	{
		MainPlayer.OnPassedMeters -= OnPlayerPassedMeters;
		MainPlayer.OnStartRun -= OnBeginRun;
		if (isOneRace)
		{
			_passedMetres = 0f;
		}
		SaveBestProgress();
	}

	private void OnBeginRun()
	{
		if (isOneRace)
		{
			_passedMetres = 0f;
		}
	}

	private void OnTakenItem(ObjectBase _objectBase)
	{
	}

	private void OnPlayerPassedMeters(float _passed)
	{
		if (base.enabled)
		{
			_passedMetres += _passed;
			_remained = Convert.ToInt32(metersCount - _passedMetres);
			if (_passedMetres > metersCount)
			{
				Complete();
			}
			// Progress is computed after Complete, so a finishing step still raises the best and
			// reaches listeners.
			float progress = CalculateProgress(_passedMetres, metersCount);
			UpdateBestProgress(progress);
			NotifyChangeProgress(progress);
			if (CountLabel != null)
			{
				UpdateLabel();
			}
		}
	}
}
