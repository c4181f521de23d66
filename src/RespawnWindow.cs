/*
 * Death screen that offers a paid respawn while a countdown slider fills. OnEnable hides the
 * in-game window, pauses the boost controllers and stops the crab, and shows the button after one
 * second. Update then fills the slider. When the slider passes 1 the run ends: in a tournament the
 * score is reported and the game returns to the main menu, otherwise the results screen opens.
 * Respawn spends 10 crystals to revive the player and resume play.
 */
using UnityEngine;

public class RespawnWindow : IWindow {


	public UISlider slider;
	public float speed;
	public GameObject button;
	private IWindow _gameWindow;

	protected override void Awake() {
		base.Awake();
		_gameWindow = MonoBehaviourSingleton<WindowsController>.Instance.GetWindow("Ingame");
	}

	public override void OnEnable ()
	{
		base.OnEnable ();
		// Reset so every appearance counts down from empty.
		slider.value = 0f;

		_gameWindow.StartToHide();


		button.SetActive(false);

		PauseBoostControllers();

		// Until ShowButton runs, Update does nothing, so the slider stays at 0 for the first
		// second.
		Invoke("ShowButton", 1);

		Crab.Instance.StopCrab();
	}

	private void ShowButton() {
		button.SetActive(true);
	}

	void Update () {
		if(button.activeSelf) {
			// Filling takes 1/speed seconds; with speed 0.25 the slider passes 1 after about 4
			// seconds.
			float val = slider.value + speed * Time.deltaTime;
			if(val > 1) {
				val = 1;
				ResumeBoostControllers();
				Debug.Log("We in tornament?: " + Nextpeer.IsCurrentlyInTournament());
				if(Nextpeer.IsCurrentlyInTournament()) {
					Debug.Log("Report score " + MainPlayerParameters.Instance.CurrentScore);
					Nextpeer.ReportControlledTournamentOverWithScore((uint)MainPlayerParameters.Instance.CurrentScore);
					Crab.Instance.Hide();
					MainPlayer.Instance.PlayerState = MainPlayer.EPlayerState.IDLE_IN_MAIN_MENU;
					MainPlayer.Instance.PlayerAnimator.SetBool("Die", false);
					MainPlayer.Instance.PlayerAnimator.SetBool("StartGame", false);
					LocationConstructor.Instance.RestartLocation();
					MonoBehaviourSingleton<WindowsController>.Instance.State = ScreenState.MAIN_MENU;
					if(FacebookController.Instance != null
					   && FacebookController.Instance.IsLogin) {
						FacebookController.Instance.SetScore(MainPlayerParameters.Instance.CurrentScore, null);
					}
				} else {
					MonoBehaviourSingleton<WindowsController>.Instance.State = ScreenState.YOUR_RESULTS;
					_gameWindow.StartToHide();
					MainPlayer.Instance.PlayerAnimator.SetBool("Die", false);
					MainPlayer.Instance.PlayerAnimator.SetBool("StartGame", false);
					MainPlayer.Instance.RestoreExplode();
				}

			}
			slider.value = val;
		}
	}

	void Respawn() {
		// With fewer than 10 crystals nothing happens and the window stays open; with 12, the
		// player revives and 2 remain.
		if(MainPlayerParameters.Instance.Crystal >= 10) {
			PlayerConversionController.Instance.ConversionTo (PlayerConversionController.ConversionType.DIE_TO_GAME);
			Hide();
			
			MainPlayer.Instance.transform.Translate(new Vector3(0, 3.2f, 1.5f));
			MainPlayer.Instance.IsCanRun = true;
			MainPlayer.Instance.PlayerAnimator.SetBool("Die", false);
			MonoBehaviourSingleton<WindowsController>.Instance.State = ScreenState.GAME;
			MainPlayer.Instance.PlayerAnimator.transform.localEulerAngles = Vector3.zero;
			MainPlayer.OnRise();
			ResumeBoostControllers();
			
			Crab.Instance.StartCrab();
			MainPlayer.Instance.RestoreExplode();
			MainPlayerParameters.Instance.Crystal -= 10;
		}

		
	} 
	
	/// <summary>
	/// The back key does nothing here, since WindowsController forwards Escape to this window while
	/// it is current.
	/// </summary>
	public override void Escape() {
		
	} 

	void PauseBoostControllers() {
		if (MagnitController.Instance != null) {
			MagnitController.Instance.enabled = false;
		}
		if (CrasherController.Instance != null) {
			CrasherController.Instance.enabled = false;
		}
		if (IncreaserController.Instance != null) {
			IncreaserController.Instance.enabled = false;
		}
		// The three controllers above are optional singletons, but GuiBoostController.Instance
		// must exist here.
		GuiBoostController.Instance.SetEnableUpdateCells(false);
	}
	
	void ResumeBoostControllers() {
		if (MagnitController.Instance != null) {
			MagnitController.Instance.enabled = true;
		}
		if (CrasherController.Instance != null) {
			CrasherController.Instance.enabled = true;
		}
		if (IncreaserController.Instance != null) {
			IncreaserController.Instance.enabled = true;
		}
		GuiBoostController.Instance.SetEnableUpdateCells(true);
	}
}
