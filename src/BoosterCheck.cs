/*
 * Shop row for one booster type. It shows the level as a fraction of 5 and the next upgrade price,
 * level×200+200, so level 2 costs 600; the price is hidden at level 5. Buy spends the price when
 * affordable, raises the level and refreshes the row.
 */
using System;
using UnityEngine;

public class BoosterCheck : MonoBehaviour {

	public EBoosterType Type;
	public UISlider Progress;
	public UILabel CostText;
	public int Cost;

	public void OnEnable () {
		Refresh();
	}

	public void Refresh () {

		Booster booster = MonoBehaviourSingleton<MainPlayerParameters>.Instance.Boosters[(int)Type];
		if(booster.Level>=5){
			CostText.transform.parent.gameObject.SetActive(false);
		} else {
			Cost = booster.Level*200 + 200;
			CostText.text = Cost.ToString();
		}


		Progress.value = booster.Level/5f;
	}

	public void Buy () {
		
		if(MonoBehaviourSingleton<MainPlayerParameters>.Instance.Money < Cost){
			return;
		}


		MonoBehaviourSingleton<MainPlayerParameters>.Instance.SpendMoney(Cost);

		MonoBehaviourSingleton<MainPlayerParameters>.Instance.Boosters[(int)Type].Level++;

		Refresh ();
	}


}
