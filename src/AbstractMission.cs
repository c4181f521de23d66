/*
 * Base for missions that count game events toward a target: subclasses keep _remained and the
 * optional count label current, report progress ratios to OnChangeProgress and call Complete at
 * the target. Activate resets completion, enables the component and tells MissionManager. Complete
 * acts once per activation: it fires OnComplete, then calls MissionManager to remove, notify and
 * destroy the mission. With isShowBestProgress, the highest ratio is kept in PlayerPrefs per
 * location and object.
 */
using System;
using UnityEngine;

public class AbstractMission : MonoBehaviour
{
	public string messageText;

	public string progressText;

	public string personName;

	public bool isGoal;

	public string iconSpriteName;

	[HideInInspector]
	public string slotName;

	public bool isShowBestProgress;

	[HideInInspector]
	public AbstractMission missionPrefab;

	[HideInInspector]
	public bool isShowCompleteMessage = true;

	public string Key;

	public Action<AbstractMission> OnComplete;

	public Action<float> OnChangeProgress;

	protected float _bestProgress;

	protected string _keyBestProgress;

	protected int _remained;

	protected UILabel _countLabel;

	protected bool _isCompleted;

	public virtual string Localize
	{
		get
		{
			return Localization.Localize(Key);
		}
	}

	public virtual UILabel CountLabel
	{
		get
		{
			return _countLabel;
		}
		set
		{
			_countLabel = value;
			UpdateLabel();
		}
	}

	public bool IsCompleted
	{
		get
		{
			return _isCompleted;
		}
	}

	public virtual float Progress
	{
		get
		{
			return 0f;
		}
	}

	public virtual void Init()
	{
		if (isShowBestProgress)
		{
			// The key joins the current location name, the object name and "best", so each mission
			// object keeps its own best per location.
			_keyBestProgress = MonoBehaviourSingleton<LocationConstructor>.Instance.CurrentLocationName + base.name + "best";
			_bestProgress = PlayerPrefs.GetFloat(_keyBestProgress, 0f);
			Debug.Log(base.name + " : " + _bestProgress);
		}
	}

	public virtual void Activate()
	{
		_isCompleted = false;
		base.enabled = true;
		MonoBehaviourSingleton<MissionManager>.Instance.NotifyActivate(this);
		UpdateLabel();
	}

	public virtual void Deactivate()
	{
		base.enabled = false;
	}

	public virtual void Complete()
	{
		// The steps below run once; only Activate clears the flag again.
		if (!_isCompleted)
		{
			_bestProgress = 0f;
			SaveBestProgress();
			_isCompleted = true;
			if (OnComplete != null)
			{
				OnComplete(this);
			}
			MonoBehaviourSingleton<MissionManager>.Instance.RemoveMission(this);
			MonoBehaviourSingleton<MissionManager>.Instance.NotifyComplete(this);
			MonoBehaviourSingleton<MissionManager>.Instance.DestroyMission(this);
		}
	}

	public virtual void UpdateLabel()
	{
		// A negative count, e.g. after overshooting the target, leaves the label text as it was.
		if (_remained >= 0 && _countLabel != null)
		{
			_countLabel.text = _remained.ToString();
		}
	}

	protected void NotifyChangeProgress(float _progress)
	{
		if (OnChangeProgress != null)
		{
			OnChangeProgress(_progress);
		}
	}

	protected float CalculateProgress(float _currValue, float _needValue)
	{
		// A target of 0 yields Infinity, or NaN when the current value is also 0.
		return _currValue / _needValue;
	}

	protected float CalculateProgress(int _currValue, int _needValue)
	{
		return CalculateProgress((float)_currValue, (float)_needValue);
	}

	protected void SaveBestProgress()
	{
		if (isShowBestProgress && !(_keyBestProgress == string.Empty))
		{
			PlayerPrefs.SetFloat(_keyBestProgress, _bestProgress);
		}
	}

	protected void UpdateBestProgress(float _progress)
	{
		if (isShowBestProgress && _progress >= _bestProgress)
		{
			_bestProgress = _progress;
		}
	}
}
