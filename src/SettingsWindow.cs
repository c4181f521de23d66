/*
 * Settings screen with a sound toggle and a Facebook login toggle. SetEnableSound switches the
 * SoundController component along with its sprite and label, and _isSoundOn mirrors the state.
 * OnEnable redraws the Facebook labels from the login status. A login-success handler subscribed
 * in Start redraws them again and requests scores.
 */
using UnityEngine;

public class SettingsWindow : IWindow {

	public static SettingsWindow Instance;

	public UISprite soundSprite;
	public UILabel soundMainText;

	public string soundOnSpriteName;
	public string soundOffSpriteName;

	public UISprite facebookSprite;

	public string facebookLoginSpriteName;
	public string facebookLogoutSpriteName;

	public UILabel FacebookMainText;
	public UILabel FacebookDescriptionText;

	private bool isLoggin;



	private bool _isSoundOn = true;

	private void Start() {
		// Instance is set in Start, so it is null until this window's first Start runs.
		Instance = this;

		SetEnableSound(MonoBehaviourSingleton<SoundController>.Instance.enabled);

		FacebookController.Instance.OnLoginSuccessful += OnLoginFacebookSuccessful;
	}

	public override void OnEnable ()
	{
		base.OnEnable ();

		if(FacebookController.Instance.IsLogin) {
			FacebookMainText.text = Localization.Localize("facebook_off");
			FacebookDescriptionText.text = Localization.Localize("facebook_desc");

			facebookSprite.spriteName = facebookLoginSpriteName;
		} else {
			FacebookMainText.text = Localization.Localize("facebook_on");
			FacebookDescriptionText.text = Localization.Localize("facebook_desc");

			facebookSprite.spriteName = facebookLogoutSpriteName;
		}

		facebookSprite.MakePixelPerfect();
	}

	public void OnDisable() {
		FacebookController.Instance.OnLoginSuccessful -= OnLoginFacebookSuccessful;
	}

	void OnLoginFacebookSuccessful() {
		// Reuses OnEnable to refresh the labels and sprite; GetScores is given no callback here.
		OnEnable();
		FacebookController.Instance.GetScores(null);
	}

		
	public override void Escape() {
		base.Escape();
		MonoBehaviourSingleton<WindowsController>.Instance.State = ScreenState.MAIN_MENU;
	} 

	public void ToggleSound() {

		SetEnableSound(!_isSoundOn);
	}

	public void LoginWithFacebook() {
		if(FacebookController.Instance.IsLogin) {
			//logout!
			FacebookController.Instance.Logout();
			OnEnable();
		} else {
			//login!
			FacebookController.Instance.StartLogin();
			// If the login completes later, OnLoginFacebookSuccessful redraws the labels again.
			OnEnable();
		}
	}

	public void SetEnableSound(bool _enable) {
		if(_enable) {
			soundSprite.spriteName = soundOnSpriteName;
			soundMainText.text = Localization.Localize("sound_on");
		} else {
			soundSprite.spriteName = soundOffSpriteName;
			soundMainText.text = Localization.Localize("sound_off");
		}

		soundSprite.MakePixelPerfect();

		// Sound is turned off by disabling the whole SoundController component.
		MonoBehaviourSingleton<SoundController>.Instance.enabled = _enable;

		_isSoundOn = _enable;
	}
}
