/*
 * Runs the player character in a three-lane endless runner. CheckSwipeDirection turns swipes into
 * jump, slide or lane changes. Update moves the CharacterController forward under gravity and pins
 * the sideways coordinate to LineStart plus DeltaLine for the current MoveAngle. While TurnLine is
 * set, Update instead follows a Bezier curve until CompleteTurn switches the heading. A coroutine
 * reports distance every 0.1 s through OnPassedMeters, and CheckCollide either smashes what was
 * hit or calls Die. Movement and distance reports start only after StartRun sets IsCanRun, and
 * stop when EndRun or Die clears it.
 */
using UnityEngine;
using AdvancedSidescroller;
using System.Collections;

public class MainPlayer : MonoBehaviourSingleton<MainPlayer> {
	public bool IsCanRun;

	public enum EPlayerState {
		NONE,
		IDLE_IN_MAIN_MENU,
		FLY,	
		JUMP,
		RUN,
		DOWN,
		DIE
	}

	#region events
	/// <summary>
	/// Each event starts as an empty lambda, so invoking it works even when nothing has subscribed.
	/// </summary>
	public static System.Action<ObjectBase, int> OnCollectItem = (a, b) => {};
	public static System.Action OnJump = () => {};
	public static System.Action OnSlide = () => {};
	public static System.Action OnDestroyObtacle = () => {};
	public static System.Action OnStartRun = () => {};
	public static System.Action OnEndRun = () => {};
	public static System.Action<float> OnPassedMeters = (a) => {};
	public static System.Action OnRise = () => {};
	public static System.Action<ObjectBase> OnCollideObtacle = (a) => {};
	#endregion

	public CharacterController controller;

	public Vector3 CurrentMeters;
	public Vector3 PastMeters;

	public EPlayerState PlayerState;

	public bool IsHasCrasher;
	public bool IsHasIncreaser;

	public Animator PlayerAnimator;
	/// <summary>
	/// Spacing between lanes: UpdatePlayer scales the tweened lane value by it, so lanes -1, 0 and
	/// 1 become offsets -3, 0 and 3.
	/// </summary>
	const float LINE_WIDTH = 3f;

	/// <summary>
	/// Lane index, kept within -1..1 by the edge checks in CheckSwipeDirection.
	/// </summary>
	public int Line;

	public float Gravity;
	private Vector3 _direction;


	public float Speed = 12, JumpPower = 1;

	private static int jumpState = Animator.StringToHash("Base Layer.Jump");
	private static int runState = Animator.StringToHash("Base Layer.Run");
	private static int slideState = Animator.StringToHash("Base Layer.Slide");

	/// <summary>
	/// Seconds left before Update resets the music pitch to 1; CollectingMoney restarts it.
	/// </summary>
	public float PitchTime;
	public float PitchVolume = 1;

	/// <summary>
	/// Sideways offset from LineStart, written by the lane tween through UpdatePlayer and by
	/// CheckCollide.
	/// </summary>
	public float DeltaLine;

	/// <summary>
	/// Sideways coordinate of the middle lane on the current heading; CompleteTurn copies
	/// NextLineStart into it.
	/// </summary>
	public float LineStart;
	public float NextLineStart;

	/// <summary>
	/// Heading on the ground plane; Update compares it exactly against the four axis vectors.
	/// </summary>
	public Vector2 MoveAngle;

	public bool IsPauseControl;

	/// <summary>
	/// While non-null, Update follows this curve instead of running straight.
	/// </summary>
	public Bezier TurnLine;
	public float BezierTime;
	public float Angle;
	public float LerpPosition;

	public GameObject Model;
	public GameObject ExplodePrefab;
	public AudioClip ExplodeSound;

	void Start() {
		StartCoroutine("UpdatePassedMeters");
	}

	/// <summary>
	/// Resets lane, offset and heading to +Z, records the start position, starts music and the
	/// crab, and sends OnStartRun. It ends by calling CompleteStart, so control is blocked only
	/// inside this call.
	/// </summary>
	public void StartRun() {
		Debug.Log("Start Run");
		PlayerState = EPlayerState.RUN;
		Line = 0;
		DeltaLine = 0;
		LineStart = 0;
		MoveAngle = Vector2.up;
		IsPauseControl = true;
		IsCanRun = true;
		// Setting PastMeters equal to CurrentMeters makes the first distance report count only
		// movement after the start.
		PastMeters = CurrentMeters = CachedTransform.position;
		Music.Instance.PlayLocationMusic();
		Crab.Instance.StartCrab();
		PlayerConversionController.Instance.ConversionTo(PlayerConversionController.ConversionType.MAIN_MENU_TO_GAME);
		OnStartRun();
		MMissionNotificator.Instance.StartShowMainMissions();
		CompleteStart();
	}

	public void EndRun() {
		IsCanRun = false;
		OnEndRun();
	}

	public void CompleteStart() {
		IsPauseControl = false;
	}

	/// <summary>
	/// Angle is the yaw to snap to when the curve ends: current yaw 0 with _angle 90 gives 90.
	/// </summary>
	public void SetTurn(Bezier _line, float _angle) {
		TurnLine = _line;
		BezierTime = 0;
		Angle = CachedTransform.eulerAngles.y + _angle;
	}

	/// <summary>
	/// Maps the turning direction to the straight one that follows (UP_TO_RIGHT becomes RIGHT with
	/// MoveAngle +X). It then moves LineStart onto the new axis so lane offsets measure from there.
	/// </summary>
	public void CompleteTurn() {
		switch (LocationBase.Instance.GenerateDirection) {
		case EGenerateDirection.UP_TO_RIGHT:
		case EGenerateDirection.DOWN_TO_RIGHT:
			MainPlayer.Instance.MoveAngle = Vector2.right;
			LocationBase.Instance.GenerateDirection = EGenerateDirection.RIGHT;
			break;
		case EGenerateDirection.RIGHT_TO_DOWN:
		case EGenerateDirection.LEFT_TO_DOWN:
			MainPlayer.Instance.MoveAngle = -Vector2.up;
			LocationBase.Instance.GenerateDirection = EGenerateDirection.DOWN;
			break;
		case EGenerateDirection.UP_TO_LEFT:
		case EGenerateDirection.DOWN_TO_LEFT:
			MainPlayer.Instance.MoveAngle = -Vector2.right;
			LocationBase.Instance.GenerateDirection = EGenerateDirection.LEFT;
			break;
		case EGenerateDirection.RIGHT_TO_UP:
		case EGenerateDirection.LEFT_TO_UP:
			MainPlayer.Instance.MoveAngle = Vector2.up;
			LocationBase.Instance.GenerateDirection = EGenerateDirection.UP;
			break;
		}

		LineStart = NextLineStart;
	}

	public void StopGlide() {
		PlayerState = EPlayerState.RUN;
	}

	public void UpdatePlayer(float _value) {
		// iTween onupdate callback. When moving from lane 0 to -1, a value of -0.5 halfway through
		// gives DeltaLine -1.5.
		DeltaLine = _value * LINE_WIDTH;
	}

	public void CheckSwipeDirection(Vector3 _direction) {
		if (IsPauseControl)
			return;

		var currentState = PlayerAnimator.GetCurrentAnimatorStateInfo(0);
		RaycastHit hit;
		bool canHit = false;

		switch (FingerGestures.GetSwipeDirection(_direction, 0.2f)) {

		case FingerGestures.SwipeDirection.Up:
			// A jump starts only on the ground. The JUMP state is picked up by Update, which adds
			// JumpPower on its next grounded frame.
			if (!controller.isGrounded)
				return;
			if (PlayerState == EPlayerState.JUMP)
				break;
			PlayerAnimator.SetBool("Jump", true);
			PlayerAnimator.SetBool("Slide", false);
			PlayerState = EPlayerState.JUMP;
			break;

		case FingerGestures.SwipeDirection.Down:
			if (PlayerState == EPlayerState.DOWN)
				break;
			PlayerAnimator.SetBool("Slide", true);
			PlayerAnimator.SetBool("Jump", false);
			PlayerState = EPlayerState.DOWN;
			// StopGlide puts the state back to RUN after 0.8 s, which ends the slide's protection
			// in CheckCollide.
			Invoke("StopGlide", 0.8f);
			break;

		case FingerGestures.SwipeDirection.Left:
			if (Line == -1)
				break;
			// Casts a 0.5-radius sphere from 1 up and 1 forward of the model, 2 units along world
			// -X. If it hits something tagged Obtacle, the lane change is refused and only the
			// bump animation plays.
			if (Physics.SphereCast(PlayerAnimator.transform.position + new Vector3(0, 1f, 1), 0.5f, -Vector3.right, out hit, 2))
				canHit = hit.transform.CompareTag("Obtacle");
			if (canHit) {
				PlayerAnimator.SetBool("ObtacleLeft", true);
				break;
			}
			Line--;
			// Tweens the lane value from the old lane to the new one over 0.1 s; UpdatePlayer
			// converts each step to DeltaLine.
			iTween.ValueTo(gameObject, iTween.Hash("easetype", iTween.EaseType.linear, "from", Line + 1, "to", Line, "time", 0.1f, "onupdate", "UpdatePlayer"));
			PlayerAnimator.SetBool("StrafeLeft", true);
			PlayerAnimator.SetBool("StrafeRight", false);
			break;

		case FingerGestures.SwipeDirection.Right:
			if (Line == 1)
				break;
			if (Physics.SphereCast(PlayerAnimator.transform.position + new Vector3(0, 1f, 1), 0.5f, Vector3.right, out hit, 2))
				canHit = hit.transform.CompareTag("Obtacle");
			if (canHit) {
				PlayerAnimator.SetBool("ObtacleRight", true);
				break;
			}
			Line++;
			iTween.ValueTo(gameObject, iTween.Hash("easetype", iTween.EaseType.linear, "from", Line - 1, "to", Line, "time", 0.1f, "onupdate", "UpdatePlayer"));
			PlayerAnimator.SetBool("StrafeRight", true);
			PlayerAnimator.SetBool("StrafeLeft", false);
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Once the animator is back in Run, all one-shot flags are cleared so the next swipe can set
	/// them again.
	/// </summary>
	public void FixedUpdate() {
		if (PlayerAnimator.GetCurrentAnimatorStateInfo(0).nameHash == runState) {
			PlayerAnimator.SetBool("Jump", false);
			PlayerAnimator.SetBool("Slide", false);
			PlayerAnimator.SetBool("StrafeLeft", false);
			PlayerAnimator.SetBool("StrafeRight", false);
			PlayerAnimator.SetBool("ObtacleLeft", false);
			PlayerAnimator.SetBool("ObtacleRight", false);
		}
	}

	void Update() {
		if (PitchTime > 0) {
			PitchTime -= Time.deltaTime;
			if (PitchTime <= 0) {
				PitchVolume = 1;
				Music.Instance.SetMusicPitch(PitchVolume);
			}
		}

		if (IsCanRun) {
			if (TurnLine == null) {
				// Velocity is recomputed only on the ground, so in the air the last forward speed
				// is kept and gravity keeps piling up.
				if (controller.isGrounded) {
					_direction = transform.forward * Speed;
					if (PlayerState == EPlayerState.JUMP) {
						PlayerState = EPlayerState.RUN;
						_direction.y = JumpPower;
					}
				}
			}
		} else {
			// Without IsCanRun only forward velocity is zeroed, and the return below skips all
			// movement.
			_direction.z = 0;
		}

		if (!IsCanRun)
			return;

		if (TurnLine == null) {
			_direction.y -= Gravity * Time.deltaTime;
			controller.Move(_direction * Time.deltaTime);
			var _pos = controller.transform.position;
			// After the move, the sideways coordinate is overwritten so a positive DeltaLine
			// always shifts to the player's right: +X when heading +Z, -Z when heading +X, -X when
			// heading -Z, +Z when heading -X.
			if (MoveAngle == Vector2.up)
				_pos.x = DeltaLine + LineStart;
			else if (MoveAngle == Vector2.right)
				_pos.z = -DeltaLine + LineStart;
			else if (MoveAngle == -Vector2.up)
				_pos.x = -DeltaLine + LineStart;
			else if (MoveAngle == -Vector2.right)
				_pos.z = DeltaLine + LineStart;
			
			controller.transform.position = _pos;
		} else {
			// The curve is sampled at BezierTime*Mov*Speed. The body eases toward that point at
			// rate LerpPosition and faces it, and the camera's yaw is matched every frame.
			BezierTime += Time.deltaTime;
			var _pos = TurnLine.Evaluate(BezierTime * TurnLine.Mov * Speed);
			var _direction = _pos - CachedTransform.position;

			CachedTransform.position = Vector3.Lerp(CachedTransform.position, _pos, Time.deltaTime * LerpPosition);
			CachedTransform.forward = _direction;

			PlayerConversionController.Instance.cameraSmoothFollow.IsSmoothDistance = true;
			var _angle = PlayerConversionController.Instance.cameraSmoothFollow.transform.eulerAngles;
			_angle.y = CachedTransform.eulerAngles.y;
			PlayerConversionController.Instance.cameraSmoothFollow.transform.eulerAngles = _angle;
			// The turn lasts length/Speed seconds, for example 24/12 = 2 s. After that the heading
			// switches, player and crab snap to Angle, the camera rotates and control returns.
			if (BezierTime >= TurnLine.length / Speed) {
				CompleteTurn();
				TurnLine = null;
				PlayerConversionController.Instance.RotateCamera(Angle);
				IsPauseControl = false;
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, Angle, transform.localEulerAngles.z);
				Crab.CachedTransform.eulerAngles = new Vector3(Crab.CachedTransform.eulerAngles.x, Angle, Crab.CachedTransform.eulerAngles.z);
			}
		}

	}

	/// <summary>
	/// Every 0.1 s reports the straight-line distance since the last sample, then makes the current
	/// position the new reference.
	/// </summary>
	IEnumerator UpdatePassedMeters() {
		while (true) {
			yield return new WaitForSeconds(0.1f);
			if (IsCanRun) {
				CurrentMeters = CachedTransform.position;
				var _passed = Vector3.Distance(CurrentMeters, PastMeters);
				OnPassedMeters(_passed);
				PastMeters = CurrentMeters;
			}
		}
	}

	/// <summary>
	/// Each pickup raises pitch by 0.1, capped at 2, and restarts the 1 s reset timer; three quick
	/// pickups give 1.3. The reward is doubled while IsHasIncreaser is set, so 5 becomes 10.
	/// </summary>
	public void CollectingMoney(int _reward) {
		PitchTime = 1;
		PitchVolume = Mathf.Clamp(PitchVolume + 0.1f, 1, 2);
		Music.Instance.SetMusicPitch(PitchVolume);

		MainPlayerParameters.Instance.UpdateMoney(_reward * (IsHasIncreaser ? 2 : 1));
	}

	/// <summary>
	/// An ObjectBase hit raises OnCollideObtacle first. A slide-under obstacle is passed while in
	/// DOWN, and its collider is disabled so it cannot hit again. Anything else is destroyed with
	/// IsHasCrasher or kills the player. A hit without ObjectBase nudges DeltaLine to -1 or 1 with
	/// IsHasCrasher, otherwise kills.
	/// </summary>
	public void CheckCollide(Collider _col) {
		var _obj = _col.GetComponent<ObjectBase>();
		if (_obj != null) {
			OnCollideObtacle(_obj);
			if (_obj.ObjectType == EObjectType.OBSTACLE_CAN_SLIDE) {
				if (PlayerState != EPlayerState.DOWN) {
					if (IsHasCrasher) {
						OnDestroyObtacle();
						// The explosion is parented to the player, 1 unit below, so it travels
						// with the runner.
						var _explode = (GameObject)Instantiate(ExplodePrefab);
						_explode.transform.parent = transform;
						_explode.transform.localPosition = new Vector3(0, -1f, 0);
						_explode.SetActive(true);
						Destroy(_col.gameObject);
					} else {
						Die();
					}
				} else {
					_col.enabled = false;
				}
			} else {
				if (IsHasCrasher) {
					OnDestroyObtacle();
					var _explode = (GameObject)Instantiate(ExplodePrefab);
					_explode.transform.parent = transform;
					_explode.transform.localPosition = new Vector3(0, -1f, 0);
					_explode.SetActive(true);
					Destroy(_col.gameObject);
				} else {
					Die();
				}
			}
		} else {
			if (IsHasCrasher) {
				if (NGUITools.RandomRange(0, 1) == 0)
					DeltaLine = -1f;
				else
					DeltaLine = 1f;
			} else {
				Die();
			}
		}
	}

	/// <summary>
	/// Stopping this object's tweens keeps a lane change in progress from moving DeltaLine after
	/// death.
	/// </summary>
	public void Die() {
		PlayerState = EPlayerState.DIE;
		PlayerConversionController.Instance.ConversionTo(PlayerConversionController.ConversionType.DIE);
		WindowsController.Instance.State = ScreenState.RESPAWN;
		PlayerAnimator.SetBool("Die", true);
		IsCanRun = false;
		iTween.Stop(gameObject);
	}

	/// <summary>
	/// Hides the model and leaves an unparented explosion at the player's spot; RestoreExplode
	/// shows the model again.
	/// </summary>
	public void Explode() {
		Model.SetActive(false);
		var _explode = (GameObject)Instantiate(ExplodePrefab, CachedTransform.position, Quaternion.identity);
		_explode.SetActive(true);
		NGUITools.PlaySound(ExplodeSound);
	}

	public void RestoreExplode() {
		Model.SetActive(true);
	}
}
