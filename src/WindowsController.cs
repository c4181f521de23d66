/*
 * Screen manager for the UI windows found among its children. Setting State picks the window for
 * that screen, hides a popup being left, runs the under-popup fade, raises OnChangeWindow with the
 * old and new states, then stores the new state. It also runs two black overlays: fade under
 * popups, and fadeAll across the whole screen, whose fade to black calls one stored callback
 * before fading back out. Update forwards the back key to the current window and counts down an
 * idle timer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WindowsController : MonoBehaviourSingleton<WindowsController>
{
	public LayerMask guiMask;

	public System.Action OnStartRun = delegate { };

	public GameObject fadeAll;
	public GameObject fade;

	public ScreenState previousState;

	private List<IWindow> _windows = new List<IWindow>();


	private ScreenState _screenState;
	public IWindow _currentWindow;
	private MainMenuWindow _mainMenuWindow;

	public bool IsActiveFadeAll {
		get {
			if(fadeAll.activeSelf) {
				return true;
			} else {
				return false;
			}
		}
	}


	private System.Action _finishedFadeEvent;

	#region for windows

	public static bool IsDone = false;

	public static System.Action<ScreenState, ScreenState> OnChangeWindow = delegate { };
	#endregion


	public bool IsCanRandomForPlayer = false;
	public float DeltaTimeForRandom;
	public ScreenState State {

		get {
			return _screenState;
		}
		set {
			IWindow prev = _currentWindow;

			previousState = State;

			// A state not listed here leaves the previous window current.
			switch(value) {
				case ScreenState.MAIN_MENU:
					_currentWindow = GetWindow("MainMenu");
					// The main menu is explicitly started and re-enabled here, in addition to Show
					// below.
					_currentWindow.StartToShow();
					_currentWindow.OnEnable();
					Crab.Instance.StopCrab();
					IsCanRandomForPlayer = true;
					PlayerConversionController.Instance.ConversionTo (PlayerConversionController.ConversionType.MENU);
					break;
				
				case ScreenState.SETTINGS:
					_currentWindow = GetWindow("Settings");
					break;

				case ScreenState.MISSIONS:
					Flurry.LogEvent("Enter_mission");
					_currentWindow = GetWindow("Missions");
					break;

				case ScreenState.SHOP:
					_currentWindow = GetWindow("Shop");
					break;

				case ScreenState.LOCATIONS:
					Flurry.LogEvent("Enter_locations");
					_currentWindow = GetWindow("Locations");
					break;

				case ScreenState.YOUR_RESULTS:
					_currentWindow = GetWindow ("Results");
					break;

				case ScreenState.RESPAWN:
					_currentWindow = GetWindow("Respawn");
					Debug.Log(_currentWindow.name);
					break;

				case ScreenState.PAUSE:
					_currentWindow = GetWindow("Pause");
					break;



				case ScreenState.GAME:
					_currentWindow = GetWindow("Ingame");
					_currentWindow.StartToShow();
					
					break;

				case ScreenState.QUIT:
					Debug.Log ("Quit");
					_currentWindow = GetWindow("Quit");
					break;

				case ScreenState.TOP:
					_currentWindow = GetWindow("Top");
					break;

				case ScreenState.COUNTING:
					_currentWindow = GetWindow("Counting");
					break;

				case ScreenState.CUSTOMIZE:
					PlayerConversionController.Instance.ConversionTo (PlayerConversionController.ConversionType.CUSTOMIZE);
					_currentWindow = GetWindow("Customize");
					((CustomizeWindow)_currentWindow).isDress = false;
					break;
			}

			// When a popup is left, it is hidden if it auto-hides, and its under-fade is faded out
			// unless the new window is also a popup.
			if(prev != null && prev.isPopup)  {
				if(prev.isAutoHiding) {
					prev.Hide();
				}

				if(!_currentWindow.isPopup && prev.useFadeUnder) {
					StartFadeOut();
				}
			}

			if(_currentWindow != null) {
				_currentWindow.Show();

				// A popup that wants a fade under it fades the dim layer in.
				if(_currentWindow.isPopup && _currentWindow.useFadeUnder) {
					StartFadeTo();
				}
			}

			// Listeners receive the old and new state; _screenState still holds the old one during
			// the call.
			OnChangeWindow(_screenState, value);

			_screenState = value;

			if(_screenState == ScreenState.MAIN_MENU) {
				StartFadeOut();
			}
		}
	}

	private void Awake() {
		Application.runInBackground = true;
		FingerGestures.OnFingerDown += OnFingerDown;

		// Only direct children are searched, so a window nested deeper is not found by GetWindow.
		for(int i = 0; i < transform.childCount; i++) { // get all windows that child
			IWindow window = transform.GetChild(i).GetComponent<IWindow>();
			
			if(window != null) {
				_windows.Add(window);
			}
		}

		_mainMenuWindow = GetWindow("MainMenu") as MainMenuWindow;
		State = ScreenState.MAIN_MENU;

	}

	public void CheckMoPub() {
		Debug.Log("Plugins complete");
		_currentWindow.OnEnable();
	}

	private void Start() {
		foreach(IWindow window in _windows) {
			window.Init();
		}

		LocationConstructor.Instance.CreateLocation("00_00");

		_screenState = ScreenState.MAIN_MENU;
		fade.SetActive(false);

		// The first idle countdown starts at a random value between 10 and 15 seconds; later ones
		// use 2 to 6.
		DeltaTimeForRandom = NGUITools.RandomRange(10, 15);

		StartFadeAllOut(1f);
	}

	private void Update() {

		if(Input.GetKeyDown(KeyCode.Escape) && _currentWindow != null) {
			_currentWindow.Escape();
		}


		// Counts down only while MainPlayer is disabled and the flag is set; reaching zero clears
		// the flag, which the MAIN_MENU state sets again.
		if(!MainPlayer.Instance.enabled && IsCanRandomForPlayer) {
			DeltaTimeForRandom -= Time.deltaTime;

			if(DeltaTimeForRandom <= 0) {
				DeltaTimeForRandom = NGUITools.RandomRange(2, 6);

				IsCanRandomForPlayer = false;

			}
		}
	}

	public void FixedUpdate ()
	{
		AnimatorStateInfo _state = MainPlayer.Instance.PlayerAnimator.GetCurrentAnimatorStateInfo (0);

		MainPlayer.Instance.PlayerAnimator.SetBool("Pet", false);
		MainPlayer.Instance.PlayerAnimator.SetBool("RandomIdle1", false);
		MainPlayer.Instance.PlayerAnimator.SetBool("RandomIdle2", false);
	}

	public IWindow GetWindow(string _name) {
		foreach(IWindow window in _windows) {
			// Matches the GameObject name; the first match wins and an unknown name returns null.
			if(window.name == _name) {
				return window;
			}
		}

		return null;
	}

	void StartFadeTo() {
		fade.SetActive(true);
		TweenColor tc = fade.GetComponentInChildren<TweenColor>();
		tc.Play(true);
		// No finish callback is wanted when fading in, and a pending HideFade is cancelled so a
		// fade-out that just ended does not switch the layer off.
		tc.eventReceiver = null;
		CancelInvoke("HideFade");
	}
	
	void StartFadeOut() {
		fade.SetActive(true);
		// Turns off input blocking while fading out; HideFade turns it back on when it deactivates
		// the layer 0.25 seconds after the tween finishes.
		fade.collider.enabled = false;

		TweenColor tc = fade.GetComponentInChildren<TweenColor>();
		tc.Play(false);
		tc.eventReceiver = gameObject;
		tc.callWhenFinished = "OnUnvisibledFade";
	}


	void OnUnvisibledFade() {
		Invoke("HideFade", 0.25f);
	}

	void HideFade() {

		fade.SetActive(false);
		fade.collider.enabled = true;
	}

	public void ShowNextPeer()
	{
		Nextpeer.LaunchDashboard();
	}

	void ShowWindow(GameObject _sender) {
		UserData ud = _sender.GetComponent<UserData>();

		if(ud) {
			State = ud.screenState;
		}
	}

	void ReturnMainMenu() {
		if(_screenState != ScreenState.GAME) {
			State = ScreenState.MAIN_MENU;
		}
	}


	/// <summary>
	/// Starts the fade all to.
	/// </summary>
	/// <param name="_finishedFade">_finished fade.</param>
	public void StartFadeAllTo(System.Action _finishedFade = null, float _duration = 0.6f)
	{
		// Fades from transparent to opaque black while the collider blocks input; a new call
		// replaces any stored callback and cancels a pending HideFadeAll.
		fadeAll.SetActive(true);
		fadeAll.collider.enabled = true;

		Color c = Color.black;
		c.a = 0f;
		fadeAll.GetComponent<UITexture> ().color = c;
		TweenColor tc = TweenColor.Begin(fadeAll, _duration, Color.black);
		tc.eventReceiver = gameObject;
		tc.callWhenFinished = "FinishedFadeTo";

		CancelInvoke("HideFadeAll");
		_finishedFadeEvent = _finishedFade;
	}

	public void StartFadeAllOut(float _duration = 1f)
	{
		fadeAll.SetActive(true);
		// Input is not blocked while fading from opaque black to clear.
		fadeAll.collider.enabled = false;

		fadeAll.GetComponent<UITexture> ().color = Color.black;
		
		Color c = Color.black;
		c.a = 0f;
		
		TweenColor tc = TweenColor.Begin(fadeAll, _duration, c);
		tc.eventReceiver = gameObject;
		tc.callWhenFinished = "FinishedFadeOut";
		tc.delay = 0;
	}

	void FinishedFadeTo() {
		// The callback runs once, while the screen is fully black, then the overlay fades back out
		// over one second.
		if(_finishedFadeEvent != null) {
			_finishedFadeEvent();
			_finishedFadeEvent = null;
		}

		StartFadeAllOut(1f);
	}

	void FinishedFadeOut() {
		Invoke("HideFadeAll", 0.25f);
	}

	void HideFadeAll() {

		fadeAll.SetActive(false);
	}

	void OnFingerDown(int fingerIndex, Vector2 fingerPos) {
		if(State == ScreenState.CUSTOMIZE) {
			Debug.Log("Click");
			// In the customize screen, a touch that hits no GUI collider closes it through Escape.
			if(IsOutsideGui(fingerPos)) {
				_currentWindow.Escape();
			}
		}
	}

	public void PrepareGame()
	{
		// The run starts at once; the switch to the GAME state waits for the main menu to finish
		// hiding via MainMenuFinishedHide.
		_mainMenuWindow.StartToHide(MainMenuFinishedHide);
		
		MainPlayer.Instance.PlayerAnimator.SetBool("StartGame", true);
		
		MainPlayerParameters.Instance.Restart();
		

		
		StartGame();
	}
	
	public void StartGame()
	{
		MainPlayer.Instance.StartRun();
	}


	void MainMenuFinishedHide()
	{
		State = ScreenState.GAME;
		
	}
	
	public bool IsOutsideGui(Vector3 _position)
	{
		Vector3 origin = UICamera.mainCamera.ScreenToWorldPoint(_position);
		Ray ray = new Ray(origin, UICamera.mainCamera.transform.forward);
		
		RaycastHit hit;
		// Casts a ray 1000 units long from the touch point along the UI camera's forward, tested
		// against guiMask; no hit means the touch is outside the GUI.
		if (!Physics.Raycast(ray, out hit, 1000, guiMask)) {
			return true;
		} else {
			Debug.Log(hit.transform.name);
			return false;
		}
	}
}
