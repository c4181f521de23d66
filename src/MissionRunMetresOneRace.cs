/*
 * Tracks distance within a single run and completes once it passes metersCount. The count restarts
 * at zero in Init, at each run start and on disable. With isShowBestProgress, the best ratio
 * reached is kept and saved on disable.
 */
using System;
using UnityEngine;

public class MissionRunMetresOneRace : AbstractMission
{
	public int metersCount;

	private float _passedMetres;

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
		_passedMetres = 0f;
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
		// The reset comes before saving, which writes _bestProgress, not the current distance.
		_passedMetres = 0f;
		SaveBestProgress();
	}

	private void OnBeginRun()
	{
		_passedMetres = 0f;
	}

	private void OnPlayerPassedMeters(float _passed)
	{
		if (base.enabled)
		{
			_passedMetres += _passed;
			_remained = Convert.ToInt32(metersCount - _passedMetres);
			// Strict comparison: exactly metersCount metres does not yet complete.
			if (_passedMetres > metersCount)
			{
				Complete();
			}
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
