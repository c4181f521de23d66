/*
 * Keeps settings as strings in a static table that is filled from one PlayerPrefs entry on Awake
 * and written back to it on pause or quit. The entry is a run of key:value pairs, each followed by
 * a space. Getters add a missing key with its default, so the next Save stores it.
 */
using UnityEngine;
using System.Collections;

public class SaveSystem : MonoBehaviourSingleton<SaveSystem> {

	public static System.Action OnWillResave;

	static Hashtable _data = new Hashtable();
    void Awake() {
        Load();
    }

    public void Load() {
		string _saveData = PlayerPrefs.GetString("savedata", string.Empty);

		if(_saveData.Length > 0) {
			string[] _entries = _saveData.Split(new char[]{' '});
			
			foreach(string _entry in _entries) {
				string _trimmed = _entry.Trim(new char[]{' '});
				string[] _keyValue = _trimmed.Split(new char[]{':'});

				// Only tokens with exactly one colon are kept; the empty token left by the
				// trailing space splits to one part and is skipped.
				if(_keyValue.Length == 2) {
					string _key = _keyValue[0];
					string _value = _keyValue[1];
					_data[_key] = _value;
				}
			}
		}
    }

    void OnApplicationPause(bool pauseState) {
        if(pauseState) {
			Save();
			// Written to disk now: a paused app may be killed without quitting.
			PlayerPrefs.Save();
		}
	}

    void OnApplicationQuit() {
		Save();
	}

    public static void Save() {
		// Subscribers run first so they can push current values through Set before the table is
		// serialized.
		if(OnWillResave != null) {
			OnWillResave();
		}

		string _saveData = string.Empty;

		foreach(System.Collections.DictionaryEntry _entry in _data) {
			_saveData += _entry.Key + ":" + _entry.Value + " ";
		}

		PlayerPrefs.SetString("savedata", _saveData);
	}

	public static void Set(string _key, string _value) {
		_data[_key] = _value;
	}

	public static void Set(string _key, int _value) {
		Set(_key, _value.ToString());
	}

	public static void Set(string _key, float _value) {
		Set(_key, _value.ToString());
	}

	public static string Get(string _key, string _defaultValue) {
		string _value = _defaultValue;

		if(_data.ContainsKey(_key)) {
			_value = _data[_key].ToString();
		} else {
			_data.Add(_key, _defaultValue);
		}

		return _value;
	}

	public static int Get(string _key, int _defaultValue) {
		int _value = _defaultValue;

		if(_data.ContainsKey(_key)) {
			// The value is parsed as a double and then truncated, so a stored "3.7" reads as 3.
			_value = (int)System.Convert.ToDouble(_data[_key]);
		} else {
			_data.Add(_key, _defaultValue.ToString());
		}

		return _value;
	}

	public static float Get(string _key, float _defaultValue) {
		float _value = _defaultValue;

		if(_data.ContainsKey(_key)) {
			_value = (float)System.Convert.ToDouble(_data[_key]);
		} else {
			_data.Add(_key, _defaultValue.ToString());
		}

		return _value;
	}
}
