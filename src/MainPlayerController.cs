/*
 * Simpler runner control driven straight by FingerGestures drag events. A drag counts as a swipe
 * once it passes 10% of screen width or height, and each drag yields at most one swipe. Up and
 * down only set animator flags, while left and right tween world X between lanes 3 units apart.
 * Update moves the controller along world +Z under gravity once StartRun sets IsCanPlay, and
 * Escape quits at any time.
 */
using UnityEngine;

public class MainPlayerController : MonoBehaviourSingleton<MainPlayerController> {
	/// <summary>
	/// Screen position where the current drag began.
	/// </summary>
	Vector2 _startDrag;

	/// <summary>
	/// Set when a drag begins and cleared once it has been classified, so one drag yields one
	/// swipe.
	/// </summary>
	public bool StartSwipe;

	public bool IsCanPlay;

	public CharacterController Controller;

	public Animator PlayerAnimator;

	public float Speed, Gravity;

	private Vector3 _direction;

	private static int jumpState = Animator.StringToHash("Base Layer.Jump");
	private static int runState = Animator.StringToHash("Base Layer.Run");
	private static int slideState = Animator.StringToHash("Base Layer.Slide");

	public int Line;

	public void Awake() {
		Line = 0;

		FingerGestures.OnFingerDragBegin += OnFingerDragBegin;
		FingerGestures.OnFingerDragMove += OnFingerDragMove;
	}

	public void StartRun() {
		PlayerAnimator.SetBool("StartGame", true);
		IsCanPlay = true;
	}

	public void OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos) {
		StartSwipe = true;
		_startDrag = startPos;
	}

	public void OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta) {
		if (!StartSwipe)
			return;

		var _dragDistance = fingerPos - _startDrag;
		// On a 1080-pixel-wide screen, more than 108 pixels of horizontal travel counts as a
		// swipe.
		if (Mathf.Abs(_dragDistance.x / Screen.width) > 0.1f || Mathf.Abs(_dragDistance.y / Screen.height) > 0.1f) {
			StartSwipe = false;
			var currentState = PlayerAnimator.GetCurrentAnimatorStateInfo(0);

			switch (FingerGestures.GetSwipeDirection(_dragDistance.normalized, 0.2f)) {

			case FingerGestures.SwipeDirection.Up:
				PlayerAnimator.SetBool("Jump", true);
				PlayerAnimator.SetBool("Slide", false);
				break;

			case FingerGestures.SwipeDirection.Down:
				PlayerAnimator.SetBool("Slide", true);
				PlayerAnimator.SetBool("Jump", false);
				break;

			case FingerGestures.SwipeDirection.Left:
				// At the edge lane the drag is spent without effect, since StartSwipe is already
				// false.
				if (Line == -1)
					return;
				Line--;
				// Moving from lane 0 to -1 tweens X from 0 to -3 over 0.15 s. UpdatePlayer writes
				// each value straight into the position.
				iTween.ValueTo(gameObject, iTween.Hash("easetype", iTween.EaseType.linear, "from", (Line + 1) * 3f, "to", Line * 3f, "time", 0.15f, "onupdate", "UpdatePlayer"));
				PlayerAnimator.SetBool("StrafeLeft", true);
				PlayerAnimator.SetBool("StrafeRight", false);
				break;

			case FingerGestures.SwipeDirection.Right:
				if (Line == 1)
					return;
				Line++;
				iTween.ValueTo(gameObject, iTween.Hash("easetype", iTween.EaseType.linear, "from", (Line - 1) * 3f, "to", Line * 3f, "time", 0.15f, "onupdate", "UpdatePlayer"));
				PlayerAnimator.SetBool("StrafeRight", true);
				PlayerAnimator.SetBool("StrafeLeft", false);
				break;

			default:
				break;
			}
		}
	}

	public void UpdatePlayer(float _value) {
		var _pos = Controller.transform.position;
		_pos.x = _value;
		Controller.transform.position = _pos;
	}

	/// <summary>
	/// Clears the one-shot flags once the animator reaches Run, so later swipes can trigger them
	/// again.
	/// </summary>
	public void FixedUpdate() {
		if (PlayerAnimator.GetCurrentAnimatorStateInfo(0).nameHash == runState) {
			PlayerAnimator.SetBool("Jump", false);
			PlayerAnimator.SetBool("Slide", false);
			PlayerAnimator.SetBool("StrafeLeft", false);
			PlayerAnimator.SetBool("StrafeRight", false);
		}
	}

	public void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		if (!IsCanPlay)
			return;

		

		// Forward velocity resets only on the ground; in the air gravity keeps adding to the
		// downward speed.
		if (Controller.isGrounded) {
			_direction = Vector3.forward * Speed;
		}
		_direction.y -= Gravity * Time.deltaTime;
		Controller.Move(_direction * Time.deltaTime);
	}
}
