/*
 * End-of-run results screen. OnEnable shows the collected money and score, credits the money to
 * the balance, rebuilds the friends leaderboard once the score is sent to Facebook, and shows an
 * interstitial ad. Restart and ReturnMainMenu start a full-screen fade and record the choice in
 * _isRestart. FinishedFadeAllTo reads it when the fade completes, then either builds a new run or
 * goes back to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultsWindow : IWindow
{

	public UILabel scoreLabel;
	public UILabel moneyLabel;
	public UISprite moneySprite;
	public GameObject LinePrefab;
	public GameObject UsersPanel;
	public GameObject FacebookButton;

	public List<FacebookUserLineInfo> Users;

	private bool _isRestart;

	public override void OnEnable ()
	{
		base.OnEnable ();
		moneyLabel.text = MainPlayerParameters.Instance.CollectedMoney.ToString();
		scoreLabel.text = MainPlayerParameters.Instance.CurrentScore.ToString();

		// The run's coins are added to the saved balance on each call of OnEnable.
		MainPlayerParameters.Instance.Money += MainPlayerParameters.Instance.CollectedMoney;
		MainPlayer.Instance.EndRun();
		MainPlayerParameters.Instance.CheckBestScore();

		// Rows from an earlier showing are destroyed before the list is replaced.
		if(Users != null) {
			foreach(FacebookUserLineInfo fbuli in Users) {
				Destroy(fbuli.gameObject);
			}
		}

		Users = new List<FacebookUserLineInfo>();

		if(FacebookController.Instance.IsLogin) {
			FacebookButton.SetActiveRecursively(false);
			FacebookController.Instance.SetScore(MainPlayerParameters.Instance.CurrentScore, OnCompleteSendScore);
		} else {
			FacebookButton.SetActiveRecursively(true);
		}



		// The flag alternates the ad network per results screen: true shows AdBuddiz and clears
		// it, false shows Chartboost and sets it.
		if (MainPlayerParameters.IsChartboost) {
			MainPlayerParameters.IsChartboost = false;
			AdBuddizBinding.showAd();
		} else {
			Chartboost.ShowInterstitial();
			MainPlayerParameters.IsChartboost = true;
		}

	}

	void CalculateAndRepositionMoneySprite() {
		Bounds b = moneyLabel.CalculateBounds(moneyLabel.transform.parent);
		// Places the coin icon 28 units right of the label's right edge, measured in the parent's
		// space, so it follows the number's width.
		moneySprite.transform.SetX(b.max.x + 28, Space.Self);
	}
	public void OnCompleteSendScore(bool _success) {
		if(_success) {
			FacebookController.Instance.GetScores(OnComplete);
		}
	}

	public override void Escape() {

	}

	public void Restart()
	{
		WindowsController.Instance.StartFadeAllTo(FinishedFadeAllTo, 0.6f);
		// Set after the fade starts but read only when it finishes, so the order here is harmless.
		_isRestart = true;

	}

	public void ReturnMainMenu()
	{
		WindowsController.Instance.StartFadeAllTo(FinishedFadeAllTo, 0.6f);
		_isRestart = false;
	}



	public void FinishedFadeAllTo()
	{

		if (_isRestart) {
			
			LocationConstructor.Instance.RestartLocation();
			MainPlayerParameters.Instance.Restart ();
			PlayerConversionController.Instance.Reset (true);

			PlayerConversionController.Instance.ConversionTo (PlayerConversionController.ConversionType.MENU);

			MainPlayer.Instance.PlayerAnimator.SetBool ("Die", false);
			MonoBehaviourSingleton<WindowsController>.Instance.State = ScreenState.GAME;
			MonoBehaviourSingleton<WindowsController>.Instance.PrepareGame ();
		} else {
			MainPlayer.Instance.PlayerState = MainPlayer.EPlayerState.IDLE_IN_MAIN_MENU;
			MainPlayer.Instance.PlayerAnimator.SetBool("Die", false);
			MainPlayer.Instance.PlayerAnimator.SetBool("StartGame", false);
			LocationConstructor.Instance.RestartLocation();

			Hide();
			MonoBehaviourSingleton<WindowsController>.Instance.State = ScreenState.MAIN_MENU;
		}
		
	}

	public void Login() {
		if(FacebookController.Instance.IsLogin) {
			OnComplete();
		} else {
			FacebookController.Instance.StartLogin();
		}
	}

	public void OnComplete() {
		FacebookButton.SetActiveRecursively(false);

		// At most five friends are shown, ranked from 1, at y = 60, -20, -100, -180 and -260.
		for(int i = 0; i < 5; i++) {
			if(FacebookController.Instance.Friends.Count > i) {
				FacebookUserLineInfo fbuli = NGUITools.AddChild(UsersPanel, LinePrefab).GetComponent<FacebookUserLineInfo>();
				fbuli.transform.localPosition = new Vector3(0, 60 - 80 * (i), 1);
				
				fbuli.Set(i + 1, FacebookController.Instance.Friends[i]);

				Users.Add(fbuli);
			}
		}


	}
}
