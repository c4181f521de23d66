/*
 * Keeps the player's lasting progress and per-run totals in one object that survives scene loads.
 * Awake loads money, crystals, best score, experience and multiplier from PlayerPrefs, and
 * OnDestroy writes them back. Owned hats and dresses and the active ones go through SaveSystem as
 * comma-joined strings. During a run, UpdateCurrentScore and UpdateMoney add to the run totals and
 * raise static events, and Restart clears them. Experience fills in steps of 20 to raise the score
 * multiplier.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values holds one entry per upgrade level, indexed by Level.
/// </summary>
[System.Serializable]
public class Booster {
	public EBoosterType Type;
	public int Level;

	public float[] Values;
}

public class MainPlayerParameters : MonoBehaviourSingleton<MainPlayerParameters> {
	public static bool IsChartboost;

	#region events
	public static System.Action<int, int> OnCollectMoney = (a, b) => {};
	public static System.Action<int> OnUpdateScore = (a) => {};
	public static System.Action<int> OnSpendMoney = (a) => {};
	#endregion
	#region variables
	[SerializeField] private int _scoreMultiplier;
	public int ScoreMultiplier {
		get {
			return _scoreMultiplier;
		}

		set {
			_scoreMultiplier = value;
		}
	}

	public float Expiriens;

	[SerializeField] private int _currentScore;
	public int CurrentScore {
		get {
			return _currentScore;
		}
		set {
			_currentScore = value;
		}
	}

	public int BestScore;

	public enum EDress {
		NONE = -1,
		STANDART = 0,
		ARISTA = 1,
		ARMY = 2,
		ARMY_2 = 3,
		GOP = 4,
		HALOWEEN = 5,
		JAIL = 6,
		MANGO = 7,
		ROCK = 8,
		SLEEP = 9
	}

	public enum EHats {
		NONE = -1,
		ARMY = 0,
		BANDANA = 1,
		BUNNY_EARS = 2,
		CAP = 3,
		CHRISTMAS = 4,
		COWBOY = 5,
		EAR_FLAPS = 6,
		MAGIC = 7,
		RASTA = 8,
		WINTER = 9		
	}

	/// <summary>
	/// Money picked up in the current run, separate from the saved Money balance.
	/// </summary>
	private int _collectedMoney;
	public int CollectedMoney {
		get {
			return _collectedMoney;
		}
	}

	private int _money;
	/// <summary>
	/// Setting the balance also refreshes the money label whenever the window exists.
	/// </summary>
	public int Money {
		get {
			return _money;
		}
		set {
			_money = value;
			if (MoneyWindow.Instance != null)
				MoneyWindow.Instance.moneyLabel.text = _money.ToString();
		}
	}

	private int _crystal;
	public int Crystal {
		get {
			return _crystal;
		}

		set {
			_crystal = value;
			if (MoneyWindow.Instance != null)
				MoneyWindow.Instance.crystalLabel.text = _crystal.ToString();
		}
	}
		
	public List<Booster> Boosters;

	/// <summary>
	/// Relies on Boosters being ordered so each list index equals the enum value. It returns the
	/// value for the current level, so Level 2 reads Values[2].
	/// </summary>
	public float this[EBoosterType _type] {
		get {
			var _booster = Boosters[(int)_type];
			return _booster.Values[_booster.Level];
		}
	}

	public MBaseMission[] Missions;

	public bool[] HavingHats;
	public bool[] HavingDress;

	public EHats ActiveHat;
	public EDress ActiveDress;

	public GameObject HatItem;

	public Material DressItem;
	public Transform HatPoint;
	#endregion

	#region Unity functions
	public void Awake() {
		DontDestroyOnLoad(gameObject);
		Money = PlayerPrefs.GetInt("money", 200);
		Crystal = PlayerPrefs.GetInt("crystal", 10);
		BestScore = PlayerPrefs.GetInt("bestScore", 0);
		Expiriens = PlayerPrefs.GetFloat("exp", 0f);
		ScoreMultiplier = PlayerPrefs.GetInt("multi", 1);
		LoadCustomize();
	}
	#endregion
	/// <summary>
	/// Restart current score and collecting money
	/// </summary>
	public void Restart() {
		_currentScore = 0;
		_collectedMoney = 0;
	}

	#region Update parameters
	/// <summary>
	/// Leftover fraction of a meter not yet scored.
	/// </summary>
	private float _passedMeters;

	public void UpdateCurrentScore(float _meters) {
		// Whole meters are multiplied and the fraction is kept for the next call, so 2.7 m at x3
		// adds 6 and 0.7 m waits.
		_passedMeters += _meters;
		_currentScore += _scoreMultiplier * (int)_passedMeters;
		_passedMeters -= (int)_passedMeters;
		OnUpdateScore(_currentScore);
	}

	public void CheckBestScore() {
		if (_currentScore > BestScore)
			BestScore = _currentScore;
	}

	public void UpdateMoney(int _reward) {
		_collectedMoney += _reward;
		// Subscribers receive the run total and this pickup's amount.
		OnCollectMoney(_collectedMoney, _reward);
	}

	public void SpendMoney(int _value) {
		// The event fires before the balance drops.
		OnSpendMoney(_value);
		Money -= _value;
	}

	/// <summary>
	/// From 0, five calls reach 100, which raises the multiplier by one and resets experience to 0
	/// with no carry-over.
	/// </summary>
	public void AddExpirience() {
		Expiriens += 20;
		if (Expiriens >= 100) {
			ScoreMultiplier++;
			Expiriens = 0;
		}
	}

	/// <summary>
	/// Missions is indexed by EMissionType, and widgets passed as null are skipped. Progress fill
	/// is Value/NeedValue, so 3 of 10 gives 0.3.
	/// </summary>
	public void SetMissionParameters(EMissionType _type, ref UISprite _icon, ref UISprite _progress, ref UILabel _description) {
		if (_icon != null)
			_icon.spriteName = Missions[(int)_type].IconName;
		if (_progress != null)
			_progress.fillAmount = ((float)Missions[(int)_type].Value / Missions[(int)_type].NeedValue);
		if (_description != null)
			_description.text = Missions[(int)_type].Localize();
	}

	public void SetMultiplierParameters(ref UILabel _multiplier, ref UISlider _progress, ref UILabel _done) {
		if (_multiplier != null)
			_multiplier.text = "x" + ScoreMultiplier;

		if (_progress != null)
			_progress.value = Expiriens / 100;

		if (_done != null)
			_done.text = Expiriens.ToString("f0") + "%";
	}

	public void SetBoosterProgress(ref UISlider _magnet, ref UISlider _crasher, ref UISlider _increaser) {
		// Booster level 5 fills the bar, and level 3 gives 0.6.
		_magnet.value = Boosters[(int)EBoosterType.MAGNET].Level / 5f;
		_crasher.value = Boosters[(int)EBoosterType.CRASHER].Level / 5f;
		_increaser.value = Boosters[(int)EBoosterType.INCREASER].Level / 5f;
	}
	#endregion
	/// <summary>
	/// Completes a mission
	/// </summary>
	/// <param name="_num">skip mission for numbers 1 - 2</param>
	public void SkipMission(int _num) {
		// Only missions 1 and 2 can be skipped; anything else returns without effect.
		if (_num < 1 || _num > 2)
			return;
		Missions[_num].Deactivate();
		Missions[_num].Complete(true);
	}

	public void SaveCustomize() {
		Debug.Log("Saving");

		// Ownership is written as "True"/"False" text separated by commas, which LoadCustomize
		// splits and parses back.
		if (HavingHats != null) {
			string _hats = string.Empty;
			for (int i = 0; i < HavingHats.Length; i++) {
				_hats += HavingHats[i].ToString();
				if (i != 9)
					_hats += ",";
			}

			SaveSystem.Set("Hats", _hats);
			SaveSystem.Set("ActiveHat", (int)ActiveHat);
		}


		if (HavingDress != null) {

			string _dress = string.Empty;
			for (int i = 0; i < HavingDress.Length; i++) {
				_dress += HavingDress[i].ToString();
				if (i != 9)
					_dress += ",";
			}

			SaveSystem.Set("Dress", _dress);
			SaveSystem.Set("ActiveDress", (int)ActiveDress);
		}
	}

	public void LoadCustomize() {
		Debug.Log("Loading");
		// Both arrays hold 10 entries, one for each non-NONE value of their enum.
		HavingHats = new bool[10];
		string _hats = SaveSystem.Get("Hats", string.Empty);
		if (!string.IsNullOrEmpty(_hats)) {
			string[] _load = _hats.Split(',');

			for (int i = 0; i < _load.Length; i++) {
				HavingHats[i] = System.Convert.ToBoolean(_load[i]);
			}
		}

		HavingDress = new bool[10];
		string _dress = SaveSystem.Get("Dress", string.Empty);
		if (!string.IsNullOrEmpty(_dress)) {
			string[] _load = _dress.Split(',');

			for (int i = 0; i < _load.Length; i++) {
				HavingDress[i] = System.Convert.ToBoolean(_load[i]);
			}
		}

		// The STANDART dress is always owned, whatever was saved.
		HavingDress[0] = true;

		// With nothing saved, no hat is worn and the STANDART dress is used.
		SetHat((EHats)SaveSystem.Get("ActiveHat", -1));
		SetDress((EDress)SaveSystem.Get("ActiveDress", 0));
	}

	/// <summary>
	/// Replaces the current hat with a prefab loaded from Resources as "Hats/" plus the enum name.
	/// The new hat is attached to HatPoint with zero local offset and rotation and unit scale. NONE
	/// only removes the hat.
	/// </summary>
	public void SetHat(EHats _hat) {
		Debug.Log("Using Hat");
		if (HatItem != null)
			Destroy(HatItem);
		ActiveHat = _hat;
		if (_hat != EHats.NONE) {
			HatItem = (GameObject)Instantiate(Resources.Load("Hats/" + _hat.ToString(), typeof(GameObject)));
			HatItem.transform.parent = HatPoint;
			HatItem.transform.localEulerAngles = Vector3.zero;
			HatItem.transform.localPosition = Vector3.zero;
			HatItem.transform.localScale = Vector3.one;
		}
	}

	public void SetDress(EDress _dress) {
		ActiveDress = _dress;
		// Swaps the main texture on the shared dress material for "Dress/" plus the enum name.
		DressItem.SetTexture("_MainTex", (Texture)Resources.Load("Dress/" + _dress.ToString(), typeof(Texture)));
	}

	/// <summary>
	/// Only the PlayerPrefs values are saved here; hats and dresses are saved through
	/// SaveCustomize.
	/// </summary>
	void OnDestroy() {
		Debug.Log("Main Player PArameters Saving");
		PlayerPrefs.SetInt("money", Money);
		PlayerPrefs.SetInt("crystal", Crystal);
		PlayerPrefs.SetInt("bestScore", BestScore);
		PlayerPrefs.SetFloat("exp", Expiriens);
		PlayerPrefs.SetInt("multi", ScoreMultiplier);
	}
}
