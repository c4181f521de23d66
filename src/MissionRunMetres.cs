/*
 * Adds up metres run toward metersCount, resuming from a saved fraction in Init, and completes
 * once the distance passes the target.
 */
using System;
using UnityEngine;

public class MissionRunMetres : AbstractMission
{
	public int metersCount;

	private float _passedMetres;

	public override float Progress
	{
		get
		{
			return CalculateProgress(_passedMetres, metersCount);
		}
	}

	public override void Init()
	{
		string key = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name;
		_passedMetres = SaveSystem.Get(key, 0f) * metersCount;
		_remained = metersCount - Convert.ToInt32(_passedMetres);
	}

	public override void Complete()
	{
		base.Complete();
	}

	private void OnEnable()
	{
		MainPlayer.OnPassedMeters += OnPlayerPassedMeters;
	}

	private void OnDisable()
	{
		MainPlayer.OnPassedMeters -= OnPlayerPassedMeters;
	}

	private void OnPlayerPassedMeters(float _passed)
	{
		if (base.enabled)
		{
			_passedMetres += _passed;
			// Convert.ToInt32 rounds to the nearest integer, ties to even: 100 − 99.5 gives 0
			// remaining.
			_remained = Convert.ToInt32(metersCount - _passedMetres);
			// Strictly greater: with metersCount 100, exactly 100 metres does not complete; the
			// next positive step does.
			if (_passedMetres > metersCount)
			{
				Complete();
			}
			// The label is refreshed when one is attached; the progress listeners are told always.
			if (CountLabel != null)
			{
				UpdateLabel();
			}
			NotifyChangeProgress(CalculateProgress(_passedMetres, metersCount));
		}
	}
}
