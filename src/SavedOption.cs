/*
 * Keeps one string setting in PlayerPrefs under key, falling back to defaultValue. It loads on
 * Awake when isAutoLoad is set, or on the first Value read, and saves on pause or quit.
 */
using UnityEngine;
using System;


public class SavedOption : MonoBehaviour
{
	#region Field

	public string key;
	public string defaultValue;
	public bool isAutoLoad;
	public Action<string> OnSaveLoaded = new Action<string>((a) => {});
	private string _value;
	private bool _isLoadSave;

	#endregion
	#region Property

	public string Value
	{
		get
		{
			if (!_isLoadSave)
				Load();
			return _value;
		}
		set
		{
			_value = value;
		}
	}

	#endregion
	#region Monobehaviour

	void Awake()
	{
		_value = defaultValue;
		if (isAutoLoad)
			Load();
	}
	#endregion
	#region Method

	public void Load()
	{
		_value = PlayerPrefs.GetString(key, defaultValue);
		_isLoadSave = true;
		OnSaveLoaded(_value);
	}
	
	public void Save()
	{
		PlayerPrefs.SetString(key, _value);
	}

	void OnApplicationPause (bool _pauseStatus)
	{
		if (_pauseStatus)
			Save();
	}
	
	void OnApplicationQuit ()
	{
		Save();
	}
	
	#endregion
	#region Helper

	/// <summary>
	/// "0" gives false, and any other integer gives true.
	/// </summary>
	public bool GetBool()
	{
		if (Convert.ToInt32(_value) == 0)
			return false;
		else
			return true;
	}

	public void SetValue(bool _newValue)
	{
		if (_newValue)
			Value = "1";
		else
			Value = "0";
	}

	#endregion

}
