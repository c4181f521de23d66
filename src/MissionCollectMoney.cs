/*
 * Counts money collected toward moneyCount. Init resumes the count from a saved fraction; each
 * pickup updates the count label, and Complete runs once the total is reached.
 */
using System;
using UnityEngine;

public class MissionCollectMoney : AbstractMission
{
	public int moneyCount;

	private float _collectedMoney;

	public override float Progress
	{
		get
		{
			return CalculateProgress(_collectedMoney, moneyCount);
		}
	}

	public override void Init()
	{
		string key = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name;
		// E.g. a saved 0.25 with moneyCount 200 resumes at 50 and leaves 150 remaining.
		_collectedMoney = SaveSystem.Get(key, 0f) * moneyCount;
		_remained = moneyCount - Convert.ToInt32(_collectedMoney);
	}

	public override void Activate()
	{
		base.Activate();
	}

	private void OnEnable()
	{
		MainPlayerParameters.OnCollectMoney += OnCollectedMoney;
	}

	private void OnDisable()
	{
		MainPlayerParameters.OnCollectMoney -= OnCollectedMoney;
	}

	public override void Complete()
	{
		base.Complete();
	}

	/// <summary>
	/// Only the second argument, the amount just collected, is added; _total is not read.
	/// </summary>
	private void OnCollectedMoney(int _total, int count)
	{
		if (base.enabled)
		{
			_collectedMoney += count;
			_remained = Convert.ToInt32(moneyCount - _collectedMoney);
			UpdateLabel();
			if (_collectedMoney >= moneyCount)
			{
				Complete();
			}
			NotifyChangeProgress(CalculateProgress(_collectedMoney, moneyCount));
		}
	}
}
