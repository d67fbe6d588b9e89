/*
 * Drives a lane-based runner character. Each frame, Update reads touch swipes and axis input,
 * applies gravity, picks a run speed from the active mode and moves the CharacterController.
 * Coroutines carry lane changes, slides, level end and revive, and a short buffer retries jumps
 * and lane changes that arrive too early. Each timed power-up getter first calls AllPUsOff, and
 * Update ticks only one power-up timer per frame; rush has its own drain-and-recover bar. Awake
 * must run before Reset or StartGame because it caches the managers and the default collider sizes
 * that later restores rely on.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PlayerCtrl : MonoBehaviour
{
	[System.NonSerialized]
	public static PlayerCtrl Instance;
	/// <summary>
	/// Selects per-character perks in this class: 2 recovers rush twice as fast, 3 always has two
	/// jumps, 4, 5 and 6 get rush perks, and 7 and 8 skip the food-cutting props and set their own
	/// flags.
	/// </summary>
	public int charIndex;
	LevelManager levelManager;
	ChallengeManager challengeManager;
	GuiManager guiManager;
	MainCamera camControl;
	AudioSource audioSource;
	FeverFlatManager feverFlatManager;
	Transform thisTransform;
	public Transform coinDetectorTrans;
	CapsuleCollider coinDetectorCollider;
	/// <summary>
	/// Captured in Awake so magnet, rush and slide can put the coin detector back to its scene
	/// values.
	/// </summary>
	float dftCoinDetectorRadius;
	float dftCoinDetectorCenterY;
	public Animator animator;
	readonly int hash_LevelPhase = Animator.StringToHash("LevelPhase"); //1=StartRunning, 2=Success, 3=Fail
	readonly int hash_AnimTheme = Animator.StringToHash("AnimTheme"); //0=Normal, 1=Magnet, 2=Skateboard, 3=Motorcycle
	readonly int hash_Landed = Animator.StringToHash("Landed");
	readonly int hash_Walk = Animator.StringToHash("Walk");
	readonly int hash_JumpIndex = Animator.StringToHash("JumpIndex");
	readonly int hash_Jump = Animator.StringToHash("Jump");
	readonly int hash_Fall = Animator.StringToHash("Fall");
	readonly int hash_ChangeLaneDir = Animator.StringToHash("ChangeLaneDir"); //-1=Left, 1=Right
	readonly int hash_ChangeLane = Animator.StringToHash("ChangeLane");
	readonly int hash_Hurt = Animator.StringToHash("Hurt");
	readonly int hash_Slide = Animator.StringToHash("Slide");
	readonly int hash_RunAnimSpeed = Animator.StringToHash("RunAnimSpeed");
	public GameObject PUsWarning;
	CharacterController controller;
	/// <summary>
	/// Captured in Awake before any slide shrinks the controller; SideColliderNormal restores from
	/// these.
	/// </summary>
	float dftColliderHeight;
	float dftColliderCenterY;
	public Transform[] sideColliderTransArr;
	float dftSideColliderHeight;
	bool isYoloMode;
	bool isCrazyMode;
	/// <summary>
	/// Fuel capacity in crazy mode; being a float, it makes curFeul / fullFeul a real division,
	/// e.g. 50 / 200 = 0.25.
	/// </summary>
	float fullFeul = 200;
	int curFeul;
	float curFeulPercentage;
	bool isUpdating;
	bool Landed;
	Vector3 charMove;
	/// <summary>
	/// Swapped to slideGravity for a fast drop when a slide starts midair, and restored to
	/// dftGravity on landing.
	/// </summary>
	float curGravity = 35f; //Dft=Normal_Gravity
	float dftGravity;
	float slideGravity;
	float xPos;
	public float runSpeed = 10; //ChangeFromOuter
	float dftRunSpeed;
	float rushRunSpeed = 11;
	float skateboardSpeed = 11.5f;
	float motocycleSpeed = 12;
	float feverRunSpeed = 13;
	/// <summary>
	/// Jumps left before the next landing; each landing refills it from curCanJump, which is 2 for
	/// character 3 or during super jump and 1 otherwise.
	/// </summary>
	int curJump;
	int curCanJump = 1;
	float jumpSpeed = 12.5f;
	public ParticleSystem efxGetCoin;
	public ParticleSystem efxGetPUs;
	float backpackScale;
	public Transform backpackScaleTrans;
	public Animation backpackAnim;
	/// <summary>
	/// Next whole z distance at which LevelManager.UpdateDis is called; Reset sets it back to 1.
	/// </summary>
	int checkingDistance;
	int collectFoodTotal;
	bool isCoinX2On;
	float coinX2Timer;
	float fullCoinX2Timer;
	public GameObject magnet;
	AudioSource magnetSFX;
	bool isMagnetOn;
	float magnetTimer;
	float fullMagnetTimer;
	public GameObject[] shoesArr;
	bool isSuperJumpOn;
	float superJumpTimer;
	float fullSuperJumpTimer;
	public GameObject skiboard;
	AudioSource skiboardSFX;
	bool isSkateboardOn;
	float skateboardTimer;
	float fullSkateboardTimer;
	public GameObject motocycle;
	AudioSource motocycleSFX;
	bool isMotocycleOn;
	float motocycleTimer;
	float fullMotocycleTimer;
	public bool isFever;
	float feverTimer;
	float fullFeverTimer = 15;
	public GameObject[] cutFoodArr;
	int curCutFoodIndex;
	int newCutFoodIndex;
	public GameObject cutKnife;
	public AudioClip sfx_ChangeLane;
	public AudioClip sfx_Hurt;
	public AudioClip sfx_HurtVocal;
	public AudioClip sfx_Slide;
	public AudioClip sfx_PUsOn;
	public AudioClip sfx_PUsOff;
	public AudioClip sfx_RushFull;
	public AudioClip sfx_Normal_Jump;
	public AudioClip sfx_Normal_Landed;
	public AudioClip sfx_Skateboard_Jump;
	public AudioClip sfx_Skateboard_Landed;
	public AudioClip sfx_JumpVocal_0;
	public AudioClip sfx_JumpVocal_1;
	bool gamepadConnected;
	bool isTouchedMask;
	Vector2 touchPos1;
	Vector2 touchPos2;
	float touchMovedX;
	float touchMovedY;
	/// <summary>
	/// Swipe threshold in pixels, a twentieth of the screen width with integer division, e.g. 1080
	/// / 20 = 54 and 1070 / 20 = 53.
	/// </summary>
	float moveTolerance;
	int tapCount;
	/// <summary>
	/// Length of the open double-tap window; swipe handlers zero it so a swipe closes the window.
	/// </summary>
	float doubleTapTimer;
	public GameObject rushTrailEFX;
	public GameObject sweatEFX;
	bool isCanRush;
	bool isRush;
	bool isUpdateRush;
	float rushTimer;
	float fullRushTimer;
	/// <summary>
	/// Recharge per second, set to fullRushTimer / 20 so an empty bar refills in 20 seconds
	/// whatever its size (10 seconds for character 2).
	/// </summary>
	float rushRecoverSpeed;
	bool isRushDoubleCollect;
	bool isRushCantHurt;
	bool isRushAotoCollect;
	bool isCharDoubleJump;
	bool isJeff;
	bool isFeizi;
	float dirH;
	float dirV;
	bool isDirPressed;
	bool isBouncing;
	/// <summary>
	/// Negative so a hit pushes the player backwards; GetBounceRunSpeed ramps it up at 10 per
	/// second, e.g. from -8 to 10 in 1.8 seconds.
	/// </summary>
	float bounceRunSpeed = -8;
	float tarBounceRunSpeed;
	int curCollectedIngredient;
	int jumpVocalIndex;
	bool isSpringJumpOn;
	bool isSlide;
	float slideTimer;
	int changeLaneDirection;
	bool isChangeLane;
	bool isHitWall;
	bool isBufferingAction;
	int bufferedAction; //1=Jump, 3=ChangeLane-Left, 4=ChangeLane-Right
	/// <summary>
	/// Seconds a buffered action stays pending; each new request restarts it at 0.3.
	/// </summary>
	float bufferTimer;
	float curIngredientRequest;
	public Color[] collectColorArr;
	/// <summary>
	/// Holds the lane target x (xPos, not the current x) plus y and z from just before the fever
	/// teleport, so FeverTimerOff can return the player to the track.
	/// </summary>
	Vector3 beforeFeverPos;
	bool isShowPUsTutor;

	public virtual void Awake()
	{
		Instance = this;
		// Needs objects tagged LevelManager, MainCamera and FeverFlatManager in the scene; the
		// three managers are read from the one LevelManager object.
		GameObject lmGO = GameObject.FindWithTag("LevelManager");
		levelManager = (LevelManager)lmGO.GetComponent(typeof(LevelManager));
		guiManager = (GuiManager)lmGO.GetComponent(typeof(GuiManager));
		challengeManager = (ChallengeManager)lmGO.GetComponent(typeof(ChallengeManager));
		audioSource = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
		camControl = (MainCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainCamera));
		// Hands this transform to the camera so it follows this character.
		camControl.GetNewCharTrans(transform);
		feverFlatManager = (FeverFlatManager)GameObject.FindWithTag("FeverFlatManager").GetComponent(typeof(FeverFlatManager));
		thisTransform = transform;
		controller = (CharacterController)GetComponent(typeof(CharacterController));
		// Defaults are read before anything can shrink the colliders; only the first side
		// collider's y scale is stored, and it is later applied to every side collider.
		dftColliderHeight = controller.height;
		dftColliderCenterY = controller.center.y;
		dftSideColliderHeight = sideColliderTransArr[0].localScale.y;
		coinDetectorCollider = (CapsuleCollider)coinDetectorTrans.GetComponent(typeof(CapsuleCollider));
		dftCoinDetectorRadius = coinDetectorCollider.radius;
		dftCoinDetectorCenterY = coinDetectorCollider.center.y;
		magnetSFX = (AudioSource)magnet.GetComponent(typeof(AudioSource));
		skiboardSFX = (AudioSource)skiboard.GetComponent(typeof(AudioSource));
		motocycleSFX = (AudioSource)motocycle.GetComponent(typeof(AudioSource));
		dftRunSpeed = runSpeed;
		dftGravity = curGravity;
		// Slide drop gravity is five times normal, 35 * 5 = 175.
		slideGravity = dftGravity * 5;
		moveTolerance = Screen.width / 20;
		// Polls the joystick names once a second for as long as this object lives.
		StartCoroutine(CheckForControllers());
	}

	public virtual IEnumerator CheckForControllers()
	{
		while (true)
		{
			string[] controllers = Input.GetJoystickNames();
			if (!gamepadConnected && controllers.Length > 0) gamepadConnected = true;
			else if (gamepadConnected && controllers.Length == 0) gamepadConnected = false;
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Puts the character back at the spawn point idle; level status is still Unstarted here, so
	/// the teardown calls skip their sounds, smoke and camera switches.
	/// </summary>
	public virtual void Reset()
	{
		AllPUsOff();
		// Cleared before RushOff so the recharge timer does not tick; the bar is then filled by
		// hand further down.
		isUpdateRush = false;
		RushOff();
		isBouncing = false;
		isSpringJumpOn = false;
		SetUpdatingStatus(false);
		thisTransform.position = levelManager.spawnPointTrans.position;
		Landed = true;
		animator.SetBool(hash_Landed, true);
		// Lane targets step by 3 from this starting value.
		xPos = -3f;
		checkingDistance = 1;
		slideTimer = 0;
		// -10 is the constant downward push used while grounded; Update treats a y speed still
		// equal to -10 on leaving the ground as walking off an edge and triggers Fall.
		charMove.y = -10f;
		animator.SetFloat(hash_AnimTheme, 0);
		animator.SetInteger(hash_LevelPhase, 0);
		backpackScale = 0.8f;
		backpackScaleTrans.localScale = new Vector3(backpackScale, backpackScale, backpackScale);
		backpackScaleTrans.gameObject.SetActive(false);
		// Characters 7 and 8 get no knife or food prop.
		if (charIndex != 7 && charIndex != 8)
		{
			cutKnife.SetActive(true);
			// Random.Range with ints excludes the maximum, so this picks 0 to 3 while the current
			// food stays shown; RefreshCutFood then moves to the new pick.
			newCutFoodIndex = Random.Range(0, 4);
			cutFoodArr[curCutFoodIndex].SetActive(true);
		}
		if (guiManager.HUD.onScreenMudEfx.IsAlive()) guiManager.HUD.onScreenMudEfx.Clear();
		if (guiManager.HUD.onScreenGhostEfx.IsAlive()) guiManager.HUD.onScreenGhostEfx.Clear();
		// Rush starts full and ready, matching the grey bar and the double-tap hint.
		isCanRush = true;
		rushTimer = fullRushTimer;
		guiManager.HUD.hud_RushBarFilled.fillAmount = 1;
		guiManager.HUD.hud_RushBarFilled.color = new Color(0.5f, 0.5f, 0.5f, 1);
		guiManager.HUD.hud_RushIcon.SetActive(false);
		guiManager.HUD.hud_RushIconFull.SetActive(true);
		guiManager.HUD.hud_RushLabelLocalize.key = "RushDoubleTap";
		sweatEFX.SetActive(false);
	}

	/// <summary>
	/// Hides the current food and rerolls until the pick differs; four possible picks ensure the
	/// loop ends, but cutFoodArr needs at least four entries.
	/// </summary>
	public virtual void RefreshCutFood()
	{
		cutFoodArr[curCutFoodIndex].SetActive(false);
		while (curCutFoodIndex == newCutFoodIndex)
		{
			newCutFoodIndex = Random.Range(0, 4);
		}
		curCutFoodIndex = newCutFoodIndex;
		cutFoodArr[curCutFoodIndex].SetActive(true);
	}

	/// <summary>
	/// orderType 3 makes one hit end the level, and orderType 4 starts on a vehicle that runs on
	/// fuel.
	/// </summary>
	public virtual IEnumerator StartGame(int orderType, float request)
	{
		animator.SetInteger(hash_LevelPhase, 1);
		animator.SetTrigger(hash_Walk);
		runSpeed = dftRunSpeed;
		curIngredientRequest = request;
		if (orderType == 3) isYoloMode = true;
		else isYoloMode = false;
		if (orderType == 4)
		{
			isCrazyMode = true;
			GetCrazy();
		}
		else isCrazyMode = false;
		// Starts Update processing and turns on the vehicle and magnet audio sources.
		SetUpdatingStatus(true);
		backpackScaleTrans.gameObject.SetActive(true);
		if (charIndex == 3)
		{
			isCharDoubleJump = true;
			curCanJump = 2;
		}
		else
		{
			isCharDoubleJump = false;
			curCanJump = 1;
		}
		isJeff = false;
		isFeizi = false;
		if (charIndex == 7)
		{
			isJeff = true;
		}
		else if (charIndex == 8)
		{
			isFeizi = true;
		}
		else
		{
			// For the other characters, the knife and food stay visible for 0.2 seconds after the
			// start and are then hidden.
			yield return new WaitForSeconds(0.2f);
			cutKnife.SetActive(false);
			foreach (GameObject foodObj in cutFoodArr)
			{
				foodObj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Each touch release adds a tap; only the release that finds no window open runs the loop, and
	/// a second tap within 0.4 seconds fires DoubleTap. Example: releases at 0 and 0.25 seconds
	/// make tapCount 2, and the next frame calls DoubleTap. Later releases while the window is open
	/// only add to the count and exit.
	/// </summary>
	public virtual IEnumerator UpdateDoubleTap()
	{
		tapCount++;
		if (doubleTapTimer <= 0)
		{
			doubleTapTimer = 0.4f;
			while (doubleTapTimer > 0)
			{
				if (tapCount >= 2)
				{
					DoubleTap();
					doubleTapTimer = 0;
					break;
				}
				doubleTapTimer -= Time.deltaTime;
				yield return null;
			}
			// The count is cleared whether the window expired, a double tap fired or a swipe
			// zeroed the timer.
			tapCount = 0;
		}
	}

	/// <summary>
	/// Example: fullTime 10 gives a recharge of 0.5 per second, which refills in 20 seconds;
	/// character 2 gets 1 per second and refills in 10.
	/// </summary>
	public virtual void GetFullRushTimer(int fullTime)
	{
		fullRushTimer = fullTime;
		rushTimer = fullRushTimer;
		rushRecoverSpeed = fullRushTimer / 20;
		if (charIndex == 2) rushRecoverSpeed *= 2;
	}

	public virtual void DoubleTap()
	{
		// Rush is refused on vehicles, in fever, in crazy mode and while the bar is still
		// recharging.
		if (isSkateboardOn || isMotocycleOn || isFever || isCrazyMode || !isCanRush)
			return;
		// Starts UpdateRushTimer ticking from Update; a second double tap during rush ends it
		// early.
		isUpdateRush = true;
		if (isRush)
			RushOff();
		else RushOn();
	}

	public virtual void RushOn()
	{
		isRush = true;
		guiManager.HUD.hud_RushIcon.SetActive(true);
		guiManager.HUD.hud_RushIconFull.SetActive(false);
		rushTrailEFX.SetActive(true);
		sweatEFX.SetActive(true);
		guiManager.HUD.hud_RushEfx.SetActive(true);
		animator.SetFloat(hash_RunAnimSpeed, 1.2f);
		// Reset calls these toggles before the level starts, so sound and camera changes happen
		// only once the level is under way.
		if (levelManager.levelStatus != LevelStatus.Unstarted)
		{
			audioSource.PlayOneShot(sfx_PUsOn);
			camControl.TurnPUsView();
		}
		if (charIndex == 4)
		{
			isRushDoubleCollect = true;
		}
		else if (charIndex == 5)
		{
			isRushCantHurt = true;
		}
		else if (charIndex == 6)
		{
			// Character 6 borrows the magnet look and wide detector; if a magnet is already on,
			// its visuals are left alone, and MagnetTimerOff skips its teardown while this flag is
			// set, so whichever of the two ends last restores the defaults.
			isRushAotoCollect = true;
			animator.SetFloat(hash_AnimTheme, 1);
			if (!isMagnetOn)
			{
				magnet.SetActive(true);
				coinDetectorCollider.radius = 12f;
			}
		}
	}
	/// <summary>
	/// Always forces a full recharge before rush can be used again, whether rush ran out or was
	/// cancelled.
	/// </summary>
	public virtual void RushOff()
	{
		isCanRush = false;
		isRush = false;
		rushTrailEFX.SetActive(false);
		sweatEFX.SetActive(false);
		guiManager.HUD.hud_RushEfx.SetActive(false);
		animator.SetFloat(hash_RunAnimSpeed, 1);
		guiManager.HUD.hud_RushLabelLocalize.key = "RushRecovery";
		guiManager.HUD.hud_RushLabelLocalize.OnLocalize();
		if (levelManager.levelStatus != LevelStatus.Unstarted)
		{
			audioSource.PlayOneShot(sfx_PUsOff);
			camControl.TurnGameView();
		}
		if (charIndex == 4)
		{
			isRushDoubleCollect = false;
		}
		else if (charIndex == 5)
		{
			isRushCantHurt = false;
		}
		else if (charIndex == 6)
		{
			isRushAotoCollect = false;
			if (!isMagnetOn)
			{
				magnet.SetActive(false);
				animator.SetFloat(hash_AnimTheme, 0);
				coinDetectorCollider.radius = dftCoinDetectorRadius;
			}
		}
	}

	/// <summary>
	/// While rushing, the bar drains one unit per second and calls RushOff at zero; otherwise it
	/// recharges at rushRecoverSpeed. Once full, it makes rush available again and clears
	/// isUpdateRush, so Update stops calling this.
	/// </summary>
	public virtual void UpdateRushTimer()
	{
		if (isRush)
		{
			rushTimer -= Time.deltaTime;
			if (rushTimer <= 0)
			{
				rushTimer = 0;
				RushOff();
			}
		}
		else
		{
			if (rushTimer < fullRushTimer)
			{
				rushTimer += Time.deltaTime * rushRecoverSpeed;
				guiManager.HUD.hud_RushBarFilled.color = new Color(0.45f, 0.1f, 0.1f);
			}
			else
			{
				isCanRush = true;
				guiManager.HUD.hud_RushBarFilled.color = new Color(0.5f, 0.5f, 0.5f);
				guiManager.HUD.hud_RushLabelLocalize.key = "RushDoubleTap";
				guiManager.HUD.hud_RushLabelLocalize.OnLocalize();
				isUpdateRush = false;
				guiManager.HUD.hud_RushIcon.SetActive(false);
				guiManager.HUD.hud_RushIconFull.SetActive(true);
				rushTimer = fullRushTimer;
				// Simulates a click on the HUD trigger to play its bar-full effect.
				guiManager.HUD.trigger_RushBarFull.SendMessage("OnClick");
				audioSource.PlayOneShot(sfx_RushFull);
			}
		}
		// Runs on every call, so the bar tracks both draining and recharging.
		guiManager.HUD.hud_RushBarFilled.fillAmount = rushTimer / fullRushTimer;
	}

	public virtual void SetUpdatingStatus(bool state)
	{
		// Update returns at once while this is false, and Finished uses that to take over movement
		// itself.
		isUpdating = state;
		magnetSFX.enabled = state;
		skiboardSFX.enabled = state;
		motocycleSFX.enabled = state;
	}

	public virtual void Update()
	{
		if (!isUpdating) return;
		// Advances at most one distance step per frame, so a jump of several units in z is
		// reported over several frames.
		if (thisTransform.position.z >= checkingDistance)
		{
			levelManager.UpdateDis();
			checkingDistance++;
		}
		if (controller.isGrounded)
		{
			// Runs once per landing: it picks a landing sound, returns to walking unless a slide
			// is holding its pose, restores the ground push and gravity and refills the jump
			// count.
			if (!Landed)
			{
				Landed = true;
				animator.SetBool(hash_Landed, true);
				if (isSlide)
				{
					if (isSkateboardOn) audioSource.PlayOneShot(sfx_Skateboard_Landed);
					else audioSource.PlayOneShot(sfx_Slide);
				}
				else
				{
					if (isSkateboardOn) audioSource.PlayOneShot(sfx_Skateboard_Landed);
					else audioSource.PlayOneShot(sfx_Normal_Landed);
					animator.SetTrigger(hash_Walk);
				}
				charMove.y = -10f;
				curJump = curCanJump;
				curGravity = dftGravity;
			}
		}
		else
		{
			if (Landed)
			{
				Landed = false;
				animator.SetBool(hash_Landed, false);
				// A y speed still at -10 means no jump set it, so the player walked off an edge
				// and gets the Fall animation.
				if (charMove.y == -10f) animator.SetTrigger(hash_Fall);
			}
			// Uses smoothDeltaTime to match the Move call; e.g. at about 0.016 seconds a frame,
			// normal gravity takes 35 * 0.016 ≈ 0.56 off the y speed.
			charMove.y -= curGravity * Time.smoothDeltaTime;
		}
		if (Input.touchCount > 0)
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// Only finger 0 is tracked; its start point is the origin for swipe checks.
				isTouchedMask = true;
				touchPos1 = Input.GetTouch(0).position;
			}
		if (isTouchedMask)
			if (Input.touchCount == 0)
			{
				// A release with no swipe counts as a tap toward a double tap.
				isTouchedMask = false;
				StartCoroutine(UpdateDoubleTap());
			}
			else
			{
				touchPos2 = Input.GetTouch(0).position;
				touchMovedX = touchPos2.x - touchPos1.x;
				touchMovedY = touchPos2.y - touchPos1.y;
				// Order sets priority: up, then left, then right, then down. With a threshold of
				// 54, a move of (-60, -70) becomes a left lane change, not a slide. Each swipe
				// clears the mask, so one touch gives at most one action.
				if (touchMovedY > moveTolerance)
				{
					Jump();
					doubleTapTimer = 0;
					isTouchedMask = false;
				}
				else if (touchMovedX < -moveTolerance)
				{
					StartCoroutine(ChangeLane(-1));
					doubleTapTimer = 0;
					isTouchedMask = false;
				}
				else if (touchMovedX > moveTolerance)
				{
					StartCoroutine(ChangeLane(1));
					doubleTapTimer = 0;
					isTouchedMask = false;
				}
				else if (touchMovedY < -moveTolerance)
				{
					if (!isSlide) StartCoroutine(Slide());
					doubleTapTimer = 0;
					isTouchedMask = false;
				}
			}
		dirH = Input.GetAxis("Horizontal");
		dirV = Input.GetAxis("Vertical");
		// isDirPressed makes one action per stick push, and the dominant axis decides which one. A
		// held down input while already sliding does not latch, so it starts a new slide as soon
		// as the current one ends.
		if (!isDirPressed)
		{
			if (Mathf.Abs(dirH) > Mathf.Abs(dirV))
			{
				if (dirH < -0.9f)
				{
					isDirPressed = true;
					StartCoroutine(ChangeLane(-1));
				}
				else if (dirH > 0.9f)
				{
					isDirPressed = true;
					StartCoroutine(ChangeLane(1));
				}
			}
			else
			{
				if (dirV < -0.9f)
				{
					if (!isSlide)
					{
						isDirPressed = true;
						StartCoroutine(Slide());
					}
				}
				else if (dirV > 0.9f)
				{
					isDirPressed = true;
					Jump();
				}
			}
		}
		else
		{
			// The latch releases only when both axes are back within ±0.9.
			if (Mathf.Abs(dirH) <= 0.9f && Mathf.Abs(dirV) <= 0.9f)
				isDirPressed = false;
		}
		if (Input.GetButtonDown("Rush")) DoubleTap();
		if (Input.GetButtonUp("Pause")) guiManager.HUD.hud_PauseButton.SendMessage("OnClick");
		if (isBouncing)
			GetBounceRunSpeed();
		// Only the first active timer in this order ticks; crazy mode freezes them all so its
		// vehicle never times out.
		if (!isCrazyMode)
		{
			if (isCoinX2On) UpdateCoinX2Timer();
			else if (isMagnetOn) UpdateMagnetTimer();
			else if (isSuperJumpOn) UpdateSuperJumpTimer();
			else if (isSkateboardOn) UpdateSkateboardTimer();
			else if (isMotocycleOn) UpdateMotocycleTimer();
			else if (isFever) UpdateFeverTimer();
		}
		if (isUpdateRush)
			UpdateRushTimer();
		// Speed priority: bounce beats every mode, and crazy mode runs at skateboard speed.
		if (isBouncing) runSpeed = bounceRunSpeed;
		else if (isCrazyMode) runSpeed = skateboardSpeed;
		else if (isSkateboardOn) runSpeed = skateboardSpeed;
		else if (isMotocycleOn) runSpeed = motocycleSpeed;
		else if (isFever) runSpeed = feverRunSpeed;
		else if (isRush) runSpeed = rushRunSpeed;
		else runSpeed = dftRunSpeed;
		charMove.z = runSpeed;
		// The spring flag is consumed here so the 18 upward speed, higher than a normal 12.5 jump,
		// goes into this frame's Move.
		if (isSpringJumpOn)
		{
			isSpringJumpOn = false;
			charMove.y = 18;
			if (isSlide) slideTimer = 0;
			animator.SetFloat(hash_JumpIndex, 2);
			animator.SetTrigger(hash_Jump);
		}
		controller.Move(charMove * Time.smoothDeltaTime);
	}

	/// <summary>
	/// The target follows the current mode each frame, so picking up a vehicle mid-bounce raises
	/// the goal; once reached, the bounce ends and the speed snaps to the target.
	/// </summary>
	public virtual void GetBounceRunSpeed()
	{
		if (isCrazyMode) tarBounceRunSpeed = skateboardSpeed;
		else if (isSkateboardOn) tarBounceRunSpeed = skateboardSpeed;
		else if (isMotocycleOn) tarBounceRunSpeed = motocycleSpeed;
		else if (isFever) tarBounceRunSpeed = feverRunSpeed;
		else if (isRush) tarBounceRunSpeed = rushRunSpeed;
		else tarBounceRunSpeed = dftRunSpeed;
		if (bounceRunSpeed < tarBounceRunSpeed)
			bounceRunSpeed += Time.deltaTime * 10;
		else
		{
			isBouncing = false;
			bounceRunSpeed = tarBounceRunSpeed;
		}
	}

	/// <summary>
	/// Does nothing once Update is stopped; for character 5 during rush, a hit becomes a spring
	/// jump with no penalty.
	/// </summary>
	public virtual IEnumerator GetHurt()
	{
		if (!isUpdating) yield break;
		if (isRushCantHurt)
		{
			SpringJump();
			yield break;
		}
		guiManager.HUD.trigger_EfxHurt.SendMessage("OnClick");
		audioSource.PlayOneShot(sfx_Hurt);
		if (sfx_HurtVocal && Random.Range(0, 4) == 0) audioSource.PlayOneShot(sfx_HurtVocal);
		// Any partial ingredients are lost on a hit, and the effect is spawned with the lost
		// count.
		curCollectedIngredient = levelManager.collectedIngredient;
		if (curCollectedIngredient != 0)
		{
			StartCoroutine(PoolManager.Instance.SpawnEfxGetHurt(thisTransform.position, curCollectedIngredient));
			levelManager.collectedIngredient = 0;
			guiManager.HUD.hud_CollectFoodFill.fillAmount = 0;
		}
		// Zeroing slideTimer ends a running slide on the next frame; the negative run speed and
		// upward 12 throw the player back and up.
		if (isSlide) slideTimer = 0;
		bounceRunSpeed = -8;
		isBouncing = true;
		charMove.y = 12;
		animator.SetTrigger(hash_Hurt);
		camControl.Shake(0, 0.5f);
		if (isYoloMode)
		{
			// Waits for the end of the frame before ending the level; in YOLO mode, and in crazy
			// mode when the fuel runs out, the level is recorded as a success.
			yield return new WaitForEndOfFrame();
			levelManager.isLevelSuccess = true;
			levelManager.LevelFinished();
		}
		else if (isCrazyMode)
		{
			// Each hit costs 150 of 200 fuel, e.g. 200 becomes 50, shown as 50 / 200 = 0.25, then
			// 250 floored and divided by 10 = 25%; the next hit clamps to 0 and ends the level.
			curFeul -= 150;
			if (curFeul <= 0)
			{
				curFeul = 0;
				yield return new WaitForEndOfFrame();
				levelManager.isLevelSuccess = true;
				levelManager.LevelFinished();
			}
			curFeulPercentage = curFeul / fullFeul;
			guiManager.HUD.hud_GasBarFilled.fillAmount = curFeulPercentage;
			curFeulPercentage *= 1000;
			curFeulPercentage = Mathf.Floor(curFeulPercentage);
			curFeulPercentage /= 10;
			guiManager.HUD.hud_GasBarNum.text = curFeulPercentage + "%";
			// Hits shrink the backpack (by more in crazy mode) but never below the starting 0.8.
			backpackScale -= 0.6f;
			if (backpackScale < 0.8f) backpackScale = 0.8f;
		}
		else
		{
			backpackScale -= 0.4f;
			if (backpackScale < 0.8f) backpackScale = 0.8f;
		}
		backpackScaleTrans.localScale = new Vector3(backpackScale, backpackScale, backpackScale);
	}

	/// <summary>
	/// Stops Update, so while the player is still airborne this loop applies gravity and moves the
	/// controller itself until it lands, then plays the result animation and asks for the revive
	/// menu two seconds later.
	/// </summary>
	public virtual IEnumerator Finished(bool isSuccess)
	{
		SetUpdatingStatus(false);
		AllPUsOff();
		if (isRush) RushOff();
		yield return new WaitForEndOfFrame();
		if (!controller.isGrounded)
		{
			while (!controller.isGrounded)
			{
				charMove.y -= curGravity * Time.smoothDeltaTime;
				controller.Move(charMove * Time.smoothDeltaTime);
				yield return null;
			}
			Landed = true;
			animator.SetBool(hash_Landed, true);
			charMove.y = -10f;
			curJump = curCanJump;
			curGravity = dftGravity;
		}
		if (isSuccess)
		{
			animator.SetInteger(hash_LevelPhase, 2);
			AudioManager.Instance.Play("Cheers");
		}
		else
		{
			animator.SetInteger(hash_LevelPhase, 3);
			AudioManager.Instance.Play("Fail");
		}
		camControl.TurnLevelResultView();
		yield return new WaitForSeconds(2.0f);
		levelManager.CheckReviveMenu();
	}

	/// <summary>
	/// Restarts updating with a backward bounce and hop; crazy mode calls GetCrazy again because
	/// Finished's AllPUsOff removed the vehicle, which also refills the fuel.
	/// </summary>
	public virtual IEnumerator Revive()
	{
		animator.SetInteger(hash_LevelPhase, 1);
		SetUpdatingStatus(true);
		camControl.TurnGameView();
		if (isCrazyMode) GetCrazy();
		bounceRunSpeed = -8;
		isBouncing = true;
		charMove.y = 12;
		if (isSkateboardOn) audioSource.PlayOneShot(sfx_Skateboard_Jump);
		else if (isMotocycleOn) audioSource.PlayOneShot(sfx_Normal_Jump);
		else audioSource.PlayOneShot(sfx_Normal_Jump);
		animator.SetFloat(hash_JumpIndex, 2);
		animator.SetTrigger(hash_Jump);
		// If death came mid lane change, the player keeps sliding toward xPos at 15 units per
		// second in the last direction and is then snapped to it; a direction that no longer
		// matches ends the loop at once and just snaps.
		if (thisTransform.position.x != xPos)
		{
			isChangeLane = true;
			while (true)
			{
				if (levelManager.levelStatus == LevelStatus.Finished)
				{
					break;
				}
				if (changeLaneDirection == -1 && thisTransform.position.x > xPos)
				{
					charMove.x = -15;
				}
				else if (changeLaneDirection == 1 && thisTransform.position.x < xPos)
				{
					charMove.x = 15;
				}
				else break;
				yield return null;
			}
			isChangeLane = false;
			isHitWall = false;
			charMove.x = 0;
			float tarPosX = xPos;
			Vector3 tarPos = thisTransform.position;
			tarPos.x = tarPosX;
			thisTransform.position = tarPos;
		}
	}

	public virtual void Jump()
	{
		// With no jumps left, the request is buffered for 0.3 seconds and replayed on landing.
		if (curJump <= 0)
		{
			StartCoroutine(UpdateBufferActionTimer(1));
		}
		else
		{
			// Jumping cancels a slide by zeroing its timer.
			if (isSlide) slideTimer = 0;
			charMove.y = jumpSpeed;
			curJump--;
			if (isSkateboardOn) audioSource.PlayOneShot(sfx_Skateboard_Jump);
			else audioSource.PlayOneShot(sfx_Normal_Jump);
			// JumpIndex is 1 or 2 at random; spring and revive jumps use 2.
			animator.SetFloat(hash_JumpIndex, Random.Range(1, 3));
			animator.SetTrigger(hash_Jump);
			if (sfx_JumpVocal_0)
			{
				// Plays a vocal in two of five jumps, and only when the first vocal clip is
				// assigned.
				jumpVocalIndex = Random.Range(0, 5);
				if (jumpVocalIndex == 0) audioSource.PlayOneShot(sfx_JumpVocal_0);
				else if (jumpVocalIndex == 1) audioSource.PlayOneShot(sfx_JumpVocal_1);
			}
		}
	}

	public virtual void SpringJump()
	{
		// Normal gravity is restored so a slide drop does not cut the spring jump short; Update
		// applies the jump on its next run.
		if (curGravity == slideGravity) curGravity = dftGravity;
		isSpringJumpOn = true;
	}

	public virtual void GetInMud() => guiManager.HUD.onScreenMudEfx.Emit(1);
	public virtual void GetInGhost() => guiManager.HUD.onScreenGhostEfx.Emit(1);

	public virtual IEnumerator Slide()
	{
		// Character 8 never slides; down input only speeds up a fall when airborne.
		if (isFeizi)
		{
			if (!Landed) curGravity = slideGravity;
		}
		else
		{
			isSlide = true;
			SideColliderSlide();
			animator.SetBool(hash_Slide, true);
			// Grounded, it plays the slide sound; midair, it switches to the heavy gravity for a
			// fast drop.
			if (Landed) audioSource.PlayOneShot(sfx_Slide);
			else curGravity = slideGravity;
			slideTimer = 0.8f;
			// Runs about 0.8 seconds; Jump, GetHurt and Update's spring jump zero the timer, which
			// ends the loop one frame later. Callers check isSlide first, so only one slide loop
			// runs at a time.
			while (slideTimer >= 0)
			{
				slideTimer -= Time.deltaTime;
				yield return null;
			}
			SideColliderNormal();
			// Returns to walking only if the level is still in play and the player is grounded.
			if (levelManager.levelStatus == LevelStatus.Started || levelManager.levelStatus == LevelStatus.Fever)
				if (Landed) animator.SetTrigger(hash_Walk);
			isSlide = false;
			animator.SetBool(hash_Slide, false);
		}
	}

	/// <summary>
	/// Height 0.64 with center 0.32 keeps the capsule bottom at 0.32 - 0.64 / 2 = 0, so the feet
	/// stay put while the top drops; the coin detector and side colliders lower with it.
	/// </summary>
	public virtual void SideColliderSlide()
	{
		controller.center = new Vector3(controller.center.x, 0.32f, controller.center.z);
		controller.height = 0.64f;
		coinDetectorCollider.center = new Vector3(coinDetectorCollider.center.x, -3.2f, coinDetectorCollider.center.z);
		foreach (Transform sideColliderTransObj in sideColliderTransArr)
		{
			sideColliderTransObj.localScale = new Vector3(
			sideColliderTransObj.localScale.x, 0.25f, sideColliderTransObj.localScale.z);
		}
	}

	public virtual void SideColliderNormal()
	{
		controller.center = new Vector3(controller.center.x, dftColliderCenterY, controller.center.z);
		controller.height = dftColliderHeight;
		coinDetectorCollider.center = new Vector3(coinDetectorCollider.center.x, dftCoinDetectorCenterY, coinDetectorCollider.center.z);
		foreach (Transform sideColliderTransObj in sideColliderTransArr)
		{
			sideColliderTransObj.localScale = new Vector3(
			sideColliderTransObj.localScale.x, dftSideColliderHeight, sideColliderTransObj.localScale.z);
		}
	}

	public virtual IEnumerator ChangeLane(int direction)
	{
		// A lane change already in progress turns this one into a buffered request: 3 for left, 4
		// for right.
		if (isChangeLane)
		{
			if (direction == -1) StartCoroutine(UpdateBufferActionTimer(3));
			else StartCoroutine(UpdateBufferActionTimer(4));
			yield break;
		}
		isChangeLane = true;
		changeLaneDirection = direction;
		// Lanes are 3 units apart; no limit is checked here, and HitSideWall reverses the move
		// when a wall is struck.
		xPos += changeLaneDirection * 3;
		if (!isSlide)
		{
			// A small hop of 3 is added only when grounded and not sliding.
			if (Landed) charMove.y = 3;
			animator.SetFloat(hash_ChangeLaneDir, changeLaneDirection);
			animator.SetTrigger(hash_ChangeLane);
		}
		audioSource.PlayOneShot(sfx_ChangeLane);
		// Drives x at 15 units per second until the player passes xPos, re-reading
		// changeLaneDirection and xPos each frame so HitSideWall can turn it around; e.g. from x 0
		// to 3 this takes about 0.2 seconds.
		while (true)
		{
			if (levelManager.levelStatus == LevelStatus.Finished)
			{
				break;
			}
			if (changeLaneDirection == -1 && thisTransform.position.x > xPos)
			{
				charMove.x = -15;
			}
			else if (changeLaneDirection == 1 && thisTransform.position.x < xPos)
			{
				charMove.x = 15;
			}
			else break;
			yield return null;
		}
		isChangeLane = false;
		isHitWall = false;
		charMove.x = 0;
		// When the level finishes mid change, the player is left where it stopped instead of being
		// snapped to the lane.
		if (levelManager.levelStatus == LevelStatus.Finished) yield break;
		float tarPosX = xPos;
		Vector3 tarPos = thisTransform.position;
		tarPos.x = tarPosX;
		thisTransform.position = tarPos;
		if (!Landed && !isSlide) animator.SetTrigger(hash_Fall);
	}

	/// <summary>
	/// Reverses at most once per lane change and only during one; e.g. heading right to xPos 3, a
	/// hit sets direction -1 and xPos back to 0.
	/// </summary>
	public virtual void HitSideWall()
	{
		if (isHitWall || !isChangeLane) return;
		isHitWall = true;
		changeLaneDirection *= -1;
		xPos += changeLaneDirection * 3;
		camControl.Shake(1, 0.3f);
	}

	/// <summary>
	/// Each call overwrites the pending action and restarts the 0.3 second window, but only the
	/// first call runs the loop, so just the latest request is replayed.
	/// </summary>
	public virtual IEnumerator UpdateBufferActionTimer(int typeIndex)
	{
		bufferedAction = typeIndex;
		bufferTimer = 0.3f;
		if (!isBufferingAction)
		{
			isBufferingAction = true;
			while (bufferTimer > 0)
			{
				// After each end of frame it tries the action; a success zeroes bufferTimer and
				// ends the loop.
				bufferTimer -= Time.deltaTime;
				yield return new WaitForEndOfFrame();
				CheckBufferedAction();
				yield return null;
			}
			isBufferingAction = false;
			bufferedAction = 0;
		}
	}

	public virtual void CheckBufferedAction()
	{
		// Outside Started and Fever the buffer is dropped.
		if (levelManager.levelStatus != LevelStatus.Started && levelManager.levelStatus != LevelStatus.Fever)
			bufferTimer = 0;
		else
		{
			switch (bufferedAction)
			{
				case 1:
					if (Landed)
					{
						Jump();
						bufferTimer = 0;
					}
					break;
				case 3:
					if (!isChangeLane)
					{
						StartCoroutine(ChangeLane(-1));
						bufferTimer = 0;
					}
					break;
				case 4:
					if (!isChangeLane)
					{
						StartCoroutine(ChangeLane(1));
						bufferTimer = 0;
					}
					break;
				default:
					break;
			}
		}
	}

	public virtual void GetCollectObj(int colorIndex)
	{
		ParticleSystem.MainModule coinMain = efxGetCoin.main;
		// colorIndex must be a valid index into collectColorArr.
		coinMain.startColor = collectColorArr[colorIndex];
		efxGetCoin.Emit(1);
		// Collection counts double with coin x2, with character 4 during rush, and always for
		// character 7; challenge type 8 counts ingredients.
		if (isCoinX2On || isRushDoubleCollect || isJeff)
		{
			levelManager.collectedIngredient += 2;
			if (!challengeManager.isSuccess && challengeManager.curChaType == 8)
				challengeManager.UpdateChallenge(2);
			// Toggling the label off and on restarts its display.
			guiManager.HUD.hud_CoinX2LabelObj.SetActive(false);
			guiManager.HUD.hud_CoinX2LabelObj.SetActive(true);
		}
		else
		{
			levelManager.collectedIngredient += 1;
			if (!challengeManager.isSuccess && challengeManager.curChaType == 8)
				challengeManager.UpdateChallenge(1);
		}
		// Extra ingredients carry over, e.g. a request of 10 with 9 held plus 2 gives one food and
		// 1 left. At most one food is counted per call.
		if (levelManager.collectedIngredient >= curIngredientRequest)
		{
			levelManager.collectedIngredient = (int)(levelManager.collectedIngredient - curIngredientRequest);
			levelManager.collectedFood += 1;
			guiManager.HUD.hud_CollectedFoodLabel.text = string.Empty + levelManager.collectedFood;
		}
		// collectedIngredient is an int, but dividing by the float request gives a fractional
		// fill.
		guiManager.HUD.hud_CollectFoodFill.fillAmount = levelManager.collectedIngredient / curIngredientRequest;
		guiManager.HUD.hud_IGMFoodSpriteAnim.Stop();
		guiManager.HUD.hud_IGMFoodSpriteAnim.Play();
		// The backpack grows 0.005 per pickup until it reaches about 1.6.
		if (backpackScale < 1.6f)
		{
			backpackScale += 0.005f;
			backpackScaleTrans.localScale = new Vector3(backpackScale, backpackScale, backpackScale);
		}
		backpackAnim.Play();
		// In crazy mode each pickup adds 1 fuel, up to 200, shown with one decimal, e.g. 173 gives
		// 86.5%.
		if (isCrazyMode)
		{
			if (curFeul < fullFeul)
			{
				curFeul += 1;
				curFeulPercentage = curFeul / fullFeul;
				guiManager.HUD.hud_GasBarFilled.fillAmount = curFeulPercentage;
				curFeulPercentage *= 1000;
				curFeulPercentage = Mathf.Floor(curFeulPercentage);
				curFeulPercentage /= 10;
				guiManager.HUD.hud_GasBarNum.text = curFeulPercentage + "%";
			}
		}
	}

	public virtual void GetExtraTime()
	{
		// Challenge type 7 counts every power-up pickup, and each getter also counts its own type;
		// here that is 0.
		if (!challengeManager.isSuccess)
			if (challengeManager.curChaType == 7 || challengeManager.curChaType == 0)
				challengeManager.UpdateChallenge(1);
		levelManager.GetExtraTime(0);
		efxGetPUs.Emit(1);
	}

	public virtual void GetCoinX2()
	{
		AllPUsOff();
		audioSource.PlayOneShot(sfx_PUsOn);
		if (!challengeManager.isSuccess)
			if (challengeManager.curChaType == 7 || challengeManager.curChaType == 1)
				challengeManager.UpdateChallenge(1);
		// Durations come from Database.PUsTimer_Arr indexed by power-up id; this one is 1.
		fullCoinX2Timer = Database.Instance.PUsTimer_Arr[1];
		coinX2Timer = fullCoinX2Timer;
		isCoinX2On = true;
		PUsHUDOn(1);
	}

	/// <summary>
	/// Counts down each frame while coin x2 is the one active timer, updates the HUD fill, shows
	/// the warning in the last 3 seconds and turns the power-up off at zero.
	/// </summary>
	public virtual void UpdateCoinX2Timer()
	{
		if (coinX2Timer > 0)
		{
			coinX2Timer -= Time.deltaTime;
			guiManager.PUs.hud_FilledSprite.fillAmount = coinX2Timer / fullCoinX2Timer;
			if (coinX2Timer <= 3)
				PUsWarning.SetActive(true);
		}
		else CoinX2TimerOff();
	}

	public virtual void CoinX2TimerOff()
	{
		// These off methods skip the sound and smoke while the level is Unstarted, i.e. when
		// called from Reset.
		if (levelManager.levelStatus != LevelStatus.Unstarted)
		{
			audioSource.PlayOneShot(sfx_PUsOff);
			StartCoroutine(PoolManager.Instance.SpawnEfxSmoke(thisTransform.position));
		}
		coinX2Timer = 0;
		PUsHUDOff();
		isCoinX2On = false;
	}

	public virtual void GetMagnet()
	{
		AllPUsOff();
		audioSource.PlayOneShot(sfx_PUsOn);
		if (!challengeManager.isSuccess)
			if (challengeManager.curChaType == 7 || challengeManager.curChaType == 2)
				challengeManager.UpdateChallenge(1);
		// Character 8 gets only the magnet object, keeping its animation theme and normal
		// detector; when character 6's rush is already auto-collecting, the wide detector and look
		// are already on.
		if (isFeizi)
		{
			magnet.SetActive(true);
		}
		else if (!isRushAotoCollect)
		{
			magnet.SetActive(true);
			animator.SetFloat(hash_AnimTheme, 1);
			coinDetectorCollider.radius = 12f;
		}
		fullMagnetTimer = Database.Instance.PUsTimer_Arr[2];
		magnetTimer = fullMagnetTimer;
		isMagnetOn = true;
		PUsHUDOn(2);
	}

	public virtual void UpdateMagnetTimer()
	{
		if (magnetTimer > 0)
		{
			magnetTimer -= Time.deltaTime;
			guiManager.PUs.hud_FilledSprite.fillAmount = magnetTimer / fullMagnetTimer;
			if (magnetTimer <= 3)
				PUsWarning.SetActive(true);
		}
		else MagnetTimerOff();
	}

	public virtual void MagnetTimerOff()
	{
		if (levelManager.levelStatus != LevelStatus.Unstarted)
		{
			audioSource.PlayOneShot(sfx_PUsOff);
			StartCoroutine(PoolManager.Instance.SpawnEfxSmoke(thisTransform.position));
		}
		// Mirrors GetMagnet; for character 6 mid rush, the look and radius stay until RushOff
		// removes them.
		if (isFeizi)
		{
			magnet.SetActive(false);
		}
		else if (!isRushAotoCollect)
		{
			magnet.SetActive(false);
			animator.SetFloat(hash_AnimTheme, 0);
			coinDetectorCollider.radius = dftCoinDetectorRadius;
		}
		magnetTimer = 0;
		PUsHUDOff();
		isMagnetOn = false;
	}

	public virtual void GetSuperJump()
	{
		AllPUsOff();
		audioSource.PlayOneShot(sfx_PUsOn);
		if (!challengeManager.isSuccess)
			if (challengeManager.curChaType == 7 || challengeManager.curChaType == 3)
				challengeManager.UpdateChallenge(1);
		// Gives a second jump unless the character always has one; midair, one jump remains
		// available right away.
		if (!isCharDoubleJump)
		{
			curCanJump = 2;
			if (Landed) curJump = 2;
			else curJump = 1;
		}
		foreach (GameObject shoesObj in shoesArr)
			shoesObj.SetActive(true);
		fullSuperJumpTimer = Database.Instance.PUsTimer_Arr[3];
		superJumpTimer = fullSuperJumpTimer;
		isSuperJumpOn = true;
		PUsHUDOn(3);
	}

	public virtual void UpdateSuperJumpTimer()
	{
		if (superJumpTimer > 0)
		{
			superJumpTimer -= Time.deltaTime;
			guiManager.PUs.hud_FilledSprite.fillAmount = superJumpTimer / fullSuperJumpTimer;
			if (superJumpTimer <= 3)
				PUsWarning.SetActive(true);
		}
		else SuperJumpTimerOff();
	}

	public virtual void SuperJumpTimerOff()
	{
		if (levelManager.levelStatus != LevelStatus.Unstarted)
		{
			audioSource.PlayOneShot(sfx_PUsOff);
			StartCoroutine(PoolManager.Instance.SpawnEfxSmoke(thisTransform.position));
		}
		// Back to one jump; midair, no jump is left until the next landing.
		if (!isCharDoubleJump)
		{
			curCanJump = 1;
			if (Landed) curJump = 1;
			else curJump = 0;
		}
		foreach (GameObject shoesObj in shoesArr)
			shoesObj.SetActive(false);
		superJumpTimer = 0;
		PUsHUDOff();
		isSuperJumpOn = false;
	}

	public virtual void GetSkateboard()
	{
		AllPUsOff();
		// Rush cannot coexist with a vehicle, matching DoubleTap's refusal.
		if (isRush) RushOff();
		audioSource.PlayOneShot(sfx_PUsOn);
		if (!challengeManager.isSuccess)
			if (challengeManager.curChaType == 7 || challengeManager.curChaType == 4)
				challengeManager.UpdateChallenge(1);
		fullSkateboardTimer = Database.Instance.PUsTimer_Arr[4];
		skateboardTimer = fullSkateboardTimer;
		skiboard.SetActive(true);
		guiManager.HUD.hud_RushEfx.SetActive(true);
		animator.SetFloat(hash_AnimTheme, 2);
		isSkateboardOn = true;
		// Slow motion plays only once the tutorial has been seen; on the first pickup, PUsHUDOn
		// below shows the tutorial and pauses instead.
		if (Database.Instance.tutorPUs4 != 0)
			levelManager.StartSlowMotion();
		PUsHUDOn(4);
		camControl.TurnPUsView();
	}

	/// <summary>
	/// Fills the fuel and picks either vehicle at random; no timer or HUD is set, and Update skips
	/// power-up timers in crazy mode, so the vehicle lasts until Finished removes it.
	/// </summary>
	public virtual void GetCrazy()
	{
		curFeul = (int)fullFeul;
		curFeulPercentage = 1;
		guiManager.HUD.hud_GasBarFilled.fillAmount = curFeulPercentage;
		guiManager.HUD.hud_GasBarNum.text = 100 + "%";
		if (Random.Range(0, 2) == 0)
		{
			animator.SetFloat(hash_AnimTheme, 2);
			skiboard.SetActive(true);
			isSkateboardOn = true;
		}
		else
		{
			animator.SetFloat(hash_AnimTheme, 3);
			motocycle.SetActive(true);
			isMotocycleOn = true;
		}
		animator.SetTrigger(hash_Walk);
	}

	/// <summary>
	/// Same countdown and warning pattern as coin x2.
	/// </summary>
	public virtual void UpdateSkateboardTimer()
	{
		if (skateboardTimer > 0)
		{
			skateboardTimer -= Time.deltaTime;
			guiManager.PUs.hud_FilledSprite.fillAmount = skateboardTimer / fullSkateboardTimer;
			if (skateboardTimer <= 3)
				PUsWarning.SetActive(true);
		}
		else SkateboardTimerOff();
	}

	/// <summary>
	/// Removes the board and its rush effect and returns the camera to the game view.
	/// </summary>
	public virtual void SkateboardTimerOff()
	{
		if (levelManager.levelStatus != LevelStatus.Unstarted)
		{
			audioSource.PlayOneShot(sfx_PUsOff);
			StartCoroutine(PoolManager.Instance.SpawnEfxSmoke(thisTransform.position));
		}
		skiboard.SetActive(false);
		guiManager.HUD.hud_RushEfx.SetActive(false);
		animator.SetFloat(hash_AnimTheme, 0);
		skateboardTimer = 0;
		PUsHUDOff();
		isSkateboardOn = false;
		camControl.TurnGameView();
	}

	public virtual void GetMotocycle()
	{
		AllPUsOff();
		if (isRush) RushOff();
		audioSource.PlayOneShot(sfx_PUsOn);
		if (!challengeManager.isSuccess)
			if (challengeManager.curChaType == 7 || challengeManager.curChaType == 5)
				challengeManager.UpdateChallenge(1);
		fullMotocycleTimer = Database.Instance.PUsTimer_Arr[5];
		motocycleTimer = fullMotocycleTimer;
		motocycle.SetActive(true);
		guiManager.HUD.hud_RushEfx.SetActive(true);
		animator.SetFloat(hash_AnimTheme, 3);
		isMotocycleOn = true;
		if (Database.Instance.tutorPUs5 != 0)
			levelManager.StartSlowMotion();
		PUsHUDOn(5);
		camControl.TurnPUsView();
	}

	/// <summary>
	/// Same countdown and warning pattern as coin x2.
	/// </summary>
	public virtual void UpdateMotocycleTimer()
	{
		if (motocycleTimer > 0)
		{
			motocycleTimer -= Time.deltaTime;
			guiManager.PUs.hud_FilledSprite.fillAmount = motocycleTimer / fullMotocycleTimer;
			if (motocycleTimer <= 3)
				PUsWarning.SetActive(true);
		}
		else MotocycleTimerOff();
	}

	/// <summary>
	/// Removes the motorcycle and its rush effect and returns the camera to the game view.
	/// </summary>
	public virtual void MotocycleTimerOff()
	{
		if (levelManager.levelStatus != LevelStatus.Unstarted)
		{
			audioSource.PlayOneShot(sfx_PUsOff);
			StartCoroutine(PoolManager.Instance.SpawnEfxSmoke(thisTransform.position));
		}
		motocycle.SetActive(false);
		guiManager.HUD.hud_RushEfx.SetActive(false);
		animator.SetFloat(hash_AnimTheme, 0);
		motocycleTimer = 0;
		PUsHUDOff();
		isMotocycleOn = false;
		camControl.TurnGameView();
	}

	/// <summary>
	/// Moves the player up and forward onto the fever platform while keeping the lane x. It
	/// switches the level to Fever, which pauses the level timer and is one of the two states where
	/// buffered actions still run. Fever always lasts fullFeverTimer, 15 seconds.
	/// </summary>
	public virtual void GetFever()
	{
		guiManager.HUD.trigger_FeverFlash.SendMessage("OnClick");
		AllPUsOff();
		if (isRush) RushOff();
		beforeFeverPos.x = xPos;
		beforeFeverPos.y = thisTransform.position.y;
		beforeFeverPos.z = thisTransform.position.z;
		Vector3 tarPos = thisTransform.position;
		float tarPosY = feverFlatManager.feverPosTrans.position.y;
		tarPos.y = tarPosY;
		thisTransform.position = tarPos;
		float tarPosZ = feverFlatManager.feverPosTrans.position.z;
		tarPos = thisTransform.position;
		tarPos.z = tarPosZ;
		thisTransform.position = tarPos;
		animator.SetFloat(hash_RunAnimSpeed, 1.2f);
		feverFlatManager.Reset();
		audioSource.PlayOneShot(sfx_PUsOn);
		if (!challengeManager.isSuccess)
			if (challengeManager.curChaType == 7 || challengeManager.curChaType == 6)
				challengeManager.UpdateChallenge(1);
		guiManager.HUD.hud_RushEfx.SetActive(true);
		feverTimer = fullFeverTimer;
		if (Database.Instance.tutorPUs6 != 0)
			levelManager.StartSlowMotion();
		isFever = true;
		levelManager.levelStatus = LevelStatus.Fever;
		levelManager.SetUpdateTimer(false);
		PUsHUDOn(6);
		camControl.TurnFeverPos();
	}

	/// <summary>
	/// Same countdown and warning pattern as the other power-ups.
	/// </summary>
	public virtual void UpdateFeverTimer()
	{
		if (feverTimer > 0)
		{
			feverTimer -= Time.deltaTime;
			guiManager.PUs.hud_FilledSprite.fillAmount = feverTimer / fullFeverTimer;
			if (feverTimer <= 3)
				PUsWarning.SetActive(true);
		}
		else FeverTimerOff();
	}

	/// <summary>
	/// Puts the player back in its stored lane, 4 above and 2 behind the stored point, so it drops
	/// back onto the track. It returns the level to Started, resumes the level timer and always
	/// starts slow motion.
	/// </summary>
	public virtual void FeverTimerOff()
	{
		guiManager.HUD.trigger_FeverFlash.SendMessage("OnClick");
		Vector3 tarPos = thisTransform.position;
		float tarPosX = beforeFeverPos.x;
		tarPos.x = tarPosX;
		thisTransform.position = tarPos;
		float tarPosY = beforeFeverPos.y + 4;
		tarPos = thisTransform.position;
		tarPos.y = tarPosY;
		thisTransform.position = tarPos;
		float tarPosZ = beforeFeverPos.z - 2;
		tarPos = thisTransform.position;
		tarPos.z = tarPosZ;
		thisTransform.position = tarPos;
		xPos = beforeFeverPos.x;
		animator.SetFloat(hash_RunAnimSpeed, 1);
		guiManager.HUD.hud_RushEfx.SetActive(false);
		if (levelManager.levelStatus != LevelStatus.Unstarted)
		{
			audioSource.PlayOneShot(sfx_PUsOff);
			StartCoroutine(PoolManager.Instance.SpawnEfxSmoke(thisTransform.position));
		}
		feverTimer = 0;
		PUsHUDOff();
		isFever = false;
		levelManager.levelStatus = LevelStatus.Started;
		levelManager.SetUpdateTimer(true);
		levelManager.StartSlowMotion();
		camControl.TurnFeverPos();
	}

	public virtual void GetRandomPUs()
	{
		int randomValue;
		// YOLO mode never rolls 0, so it cannot give extra time; otherwise 0 to 6 map to the
		// getters below.
		if (isYoloMode)
			randomValue = Random.Range(1, 7);
		else
			randomValue = Random.Range(0, 7);
		switch (randomValue)
		{
			case 0:
				GetExtraTime();
				break;
			case 1:
				GetCoinX2();
				break;
			case 2:
				GetMagnet();
				break;
			case 3:
				GetSuperJump();
				break;
			case 4:
				GetSkateboard();
				break;
			case 5:
				GetMotocycle();
				break;
			case 6:
				GetFever();
				break;
			default:
				print("Something is wrong");
				break;
		}
	}

	/// <summary>
	/// Shows the active icon with a full fill. The first pickup of each type marks the tutorial as
	/// seen in Database and PlayerPrefs, fills the tutorial menu with that power-up's keys and
	/// pauses the game.
	/// </summary>
	public virtual void PUsHUDOn(int index)
	{
		guiManager.PUs.hud_Icon.spriteName = "PUsIcon_" + index;
		guiManager.PUs.hud_Icon.MakePixelPerfect();
		guiManager.PUs.hud_FilledSprite.fillAmount = 1;
		guiManager.PUs.hud_PUsActiveGroup.SetActive(true);
		efxGetPUs.Emit(1);
		isShowPUsTutor = false;
		switch (index)
		{
			case 1:
				if (Database.Instance.tutorPUs1 == 0)
				{
					isShowPUsTutor = true;
					Database.Instance.tutorPUs1 = 1;
					PlayerPrefs.SetInt("TutorPUs1", 1);
				}
				break;
			case 2:
				if (Database.Instance.tutorPUs2 == 0)
				{
					isShowPUsTutor = true;
					Database.Instance.tutorPUs2 = 1;
					PlayerPrefs.SetInt("TutorPUs2", 1);
				}
				break;
			case 3:
				if (Database.Instance.tutorPUs3 == 0)
				{
					isShowPUsTutor = true;
					Database.Instance.tutorPUs3 = 1;
					PlayerPrefs.SetInt("TutorPUs3", 1);
				}
				break;
			case 4:
				if (Database.Instance.tutorPUs4 == 0)
				{
					isShowPUsTutor = true;
					Database.Instance.tutorPUs4 = 1;
					PlayerPrefs.SetInt("TutorPUs4", 1);
				}
				break;
			case 5:
				if (Database.Instance.tutorPUs5 == 0)
				{
					isShowPUsTutor = true;
					Database.Instance.tutorPUs5 = 1;
					PlayerPrefs.SetInt("TutorPUs5", 1);
				}
				break;
			case 6:
				if (Database.Instance.tutorPUs6 == 0)
				{
					isShowPUsTutor = true;
					Database.Instance.tutorPUs6 = 1;
					PlayerPrefs.SetInt("TutorPUs6", 1);
				}
				break;
			default:
				break;
		}
		if (isShowPUsTutor)
		{
			guiManager.TutorMenu.PUs_Name.key = "PUs" + index + "_Name";
			guiManager.TutorMenu.PUs_Icon.spriteName = "PUsIcon_" + index;
			guiManager.TutorMenu.PUs_Icon.MakePixelPerfect();
			guiManager.TutorMenu.PUs_Des.key = "PUs" + index + "_Des";
			guiManager.TutorMenu.trigger_PUs.SendMessage("OnClick");
			levelManager.PauseGame();
		}
	}

	public virtual void PUsHUDOff()
	{
		guiManager.PUs.hud_PUsActiveGroup.SetActive(false);
		PUsWarning.SetActive(false);
	}

	/// <summary>
	/// Tears down whichever power-ups are flagged; in crazy mode this also removes the vehicle set
	/// by GetCrazy.
	/// </summary>
	public virtual void AllPUsOff()
	{
		if (isCoinX2On) CoinX2TimerOff();
		if (isMagnetOn) MagnetTimerOff();
		if (isSuperJumpOn) SuperJumpTimerOff();
		if (isSkateboardOn) SkateboardTimerOff();
		if (isMotocycleOn) MotocycleTimerOff();
		if (isFever) FeverTimerOff();
	}
}
