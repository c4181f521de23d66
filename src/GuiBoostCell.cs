/*
 * Boost shop cell holding UI references and a boost name; UpdateCell only logs that name with the
 * current Boost value.
 */
using UnityEngine;

public class GuiBoostCell : MonoBehaviour
{
	public MoneyWindow moneyWindow;

	public UIImageButton buyButton;
	public UILabel costLabel;
	public UILabel buyLabel;

	public UISlider powerSlider;

	public string boostName;

	public PlayerBoost Boost {
		get {
			return _boost;
		}
	}

	private PlayerBoost _boost;

	public void UpdateCell()
	{
		Debug.Log(boostName + " : " + Boost);
	}

	public void BuyUpgrade()
	{

	}
}
