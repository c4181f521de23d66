/*
 * Shop with tabs and in-app purchases. SetTabIndex shows one tab root, disables its button and
 * logs an analytics event, and fills the three booster sliders on tab 0. PressedBuyCoins builds a
 * product id from the pressed button's UserData and starts one purchase at a time.
 * OnCompletePurchase grants coins or crystals for that id and frees the slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopWindow : IWindow {

	public UIImageButton[] tabButtons;
	public GameObject[] tabRoots;

	public UISlider[] BoosterProgress;
	public int CurrentTabIndex = 0;

	public override void OnEnable ()
	{
		// Reopens on the last selected tab, since CurrentTabIndex survives between showings.
		SetTabIndex(CurrentTabIndex);
		base.OnEnable ();
	}


	public override void Escape ()
	{
		base.Escape ();
		MonoBehaviourSingleton<WindowsController>.Instance.State = ScreenState.MAIN_MENU;
	}

	public void SetTabIndex(int _index) {
		if(_index == 0) {
			Flurry.LogEvent("Enter_shop");
		} else {
			Flurry.LogEvent("Enter_donat");
		}

		for (int i = 0; i < tabRoots.Length; i++) {
			tabRoots[i].SetActive(false);
		}
		
		for (int i = 0; i < tabButtons.Length; i++) {
			tabButtons[i].isEnabled = true;
		}
		
		CurrentTabIndex = _index;
		
		// _index must be valid in both tabRoots and tabButtons; disabling the chosen button stops
		// it being pressed again.
		NGUITools.SetActive (tabRoots [CurrentTabIndex], true);
		tabButtons [CurrentTabIndex].isEnabled = false;

		if(_index == 0) {
			// BoosterProgress needs at least three sliders.
			MonoBehaviourSingleton<MainPlayerParameters>.Instance.SetBoosterProgress(
				ref BoosterProgress[0],
				ref BoosterProgress[1],
				ref BoosterProgress[2]);
		}
	}

	void TabButtonPressed(GameObject _sender) {
		UserData ud = _sender.GetComponent<UserData>();

		if(ud) {
			SetTabIndex(ud.intValue);
		}
	}

	#region
	string _activePurcase = string.Empty;

	void PressedBuyCoins(GameObject _sender) {

		// A non-empty id means a purchase is pending, so further presses are ignored until
		// OnCompletePurchase clears it.
		if(!string.IsNullOrEmpty(_activePurcase)) {
			return;
		}

		UserData ud = _sender.GetComponent<UserData>();
		if(ud != null) {
			if(ud.strValue == "crystal") {
				// For intValue 500 and strValue "crystal" the id ends ".500.crystal"; any other
				// strValue builds a ".coins" id.
				_activePurcase = "com.example.run.rush.escape." + ud.intValue + ".crystal";
				IAP.purchaseConsumableProduct(_activePurcase, OnCompletePurchase);
			} else {
				_activePurcase = "com.example.run.rush.escape." + ud.intValue + ".coins";
				IAP.purchaseConsumableProduct(_activePurcase, OnCompletePurchase);
			}

		}
	}

	/// <summary>
	/// Maps each product id to the amount it grants; the amounts match the switch in
	/// OnCompletePurchase.
	/// </summary>
	static Dictionary<string, int> productAmounts = new Dictionary<string, int>() {
		{"com.example.run.rush.escape.7500.coins", 7500},
		{"com.example.run.rush.escape.15000.coins", 15000},
		{"com.example.run.rush.escape.30000.coins", 30000},
		{"com.example.run.rush.escape.100.crystal", 100},
		{"com.example.run.rush.escape.500.crystal", 500}
	};


	void OnCompletePurchase(bool _success) {
		if(_success) {

			// An id not listed grants nothing; the id is cleared whether or not the purchase
			// succeeded.
			switch(_activePurcase) {
			case "com.example.run.rush.escape.7500.coins":
				MainPlayerParameters.Instance.Money += 7500;
				break;
			case "com.example.run.rush.escape.15000.coins":
				MainPlayerParameters.Instance.Money += 15000;
				break;
			case "com.example.run.rush.escape.30000.coins":
				MainPlayerParameters.Instance.Money += 30000;
				break;
			case "com.example.run.rush.escape.100.crystal":
				MainPlayerParameters.Instance.Crystal += 100;
				break;
			case "com.example.run.rush.escape.500.crystal":
				MainPlayerParameters.Instance.Crystal += 500;
				break;			
			}
		}
		_activePurcase = string.Empty;
	}
#endregion

}
