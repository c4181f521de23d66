/*
 * Counts collected items, optionally only those named itemName, and completes once needBonusCount
 * is reached. With isOneRace the count restarts at zero on enable and at each run start. Otherwise
 * Init resumes it from a saved fraction of the target.
 */
using System;
using UnityEngine;

public class MissionCollectBonus : AbstractMission
{
	public int needBonusCount;

	public string itemName;

	private float _bonusCount;

	public bool isOneRace = true;

	public override float Progress
	{
		get
		{
			if (isShowBestProgress)
			{
				return _bestProgress;
			}
			return CalculateProgress(_bonusCount, needBonusCount);
		}
	}

	public override void Init()
	{
		base.Init();
		string key = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name;
		if (isOneRace)
		{
			_bonusCount = 0f;
		}
		else
		{
			// The saved value is a fraction of the target: 0.4 with needBonusCount 5 resumes at 2,
			// leaving 3.
			_bonusCount = SaveSystem.Get(key, 0f) * needBonusCount;
		}
		_remained = needBonusCount - Convert.ToInt32(_bonusCount);
	}

	private void OnEnable()
	{
		MainPlayer.OnCollectItem += OnTakenItem;
		MainPlayer.OnStartRun += OnBeginRun;
		if (isOneRace)
		{
			_bonusCount = 0f;
		}
	}

	private void OnDisable()
	{
		if (MonoBehaviourSingleton<MainPlayer>.Instance != null)
		{
			MainPlayer.OnCollectItem -= OnTakenItem;
			MainPlayer.OnStartRun -= OnBeginRun;
		}
		SaveBestProgress();
	}

	public virtual void Complete()
	{
		base.Complete();
	}

	private void OnBeginRun()
	{
		if (isOneRace)
		{
			_bonusCount = 0f;
		}
	}

	private void OnTakenItem(ObjectBase _objectBase, int _reward)
	{
		if (base.enabled)
		{
			// An empty itemName counts every collected item.
			if (itemName != string.Empty && itemName != _objectBase.name)
			{
				return;
			}
			_bonusCount += 1f;
			_remained = Convert.ToInt32(needBonusCount - _bonusCount);
			UpdateLabel();
			if (_bonusCount >= needBonusCount)
			{
				Complete();
			}
			// Progress is reported after Complete, so listeners still get the final ratio, e.g. 1
			// for 5 of 5.
			float progress = CalculateProgress(_bonusCount, needBonusCount);
			UpdateBestProgress(progress);
			NotifyChangeProgress(progress);
		}
	}
}
