/*
 * Turns taps and swipes on the dragon model into Animator parameter changes, and runs the scripted
 * action sequences started by the public methods. Each action chains DOTween callbacks (path
 * tweens, waypoint handlers, Invoke delays) and ends by clearing AnimaIsPlay, the busy flag that
 * blocks new actions while one is running. Update takes touch input only when the Animator's layer
 * 0 is in an "Idle"-tagged state, no UI panel is shown and the pointer is not over a UICamera hit.
 * Every third action passes through an ad before PlayAction dispatches on ActionNumber.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Advertisements;

public class DragonTalkingInput : MonoBehaviour {

	/// <summary>
	/// Screen position of the last mouse-down that got past Update's guards; mouse-up subtracts it
	/// to measure a swipe.
	/// </summary>
	private Vector3 TouchBegin;
	public Camera MainCam;
	public Animator PlayerAni;
	public DOTweenPath PlayerTween;
	public DOTweenPath PlayerRunTween;
	public DOTweenPath PlayerFireTween;
	public DOTweenPath PlayerFireTween2;
	public DOTweenPath PlayerFlyDeath;
	public DOTweenPath PlayerFlyDeath2;
	public DOTweenPath PlayerJumpDeath1;
	public DOTweenPath PlayerJumpDeath2;
	/// <summary>
	/// Handle of the current run or first fire path tween, kept so OnWayChangedRun and
	/// ResumeRunTween can pause and restart it.
	/// </summary>
	private Tween RunTween;
	/// <summary>
	/// Busy flag: set by each public action and by horizontal swipes, cleared only by the last
	/// callback of that sequence.
	/// </summary>
	private bool AnimaIsPlay;
	public AudioSource AudioSet;
	public AudioSource AudioFireSet;
	public AudioSource AudioFly;
	public AudioClip HitOne;
	public AudioClip HitTwo;
	public AudioClip FireBall;
	public AudioClip Sneeze;

	/// <summary>
	/// Located once in Start; SetSoundState writes its state on every action, so it must exist in
	/// the scene.
	/// </summary>
	RepeatStateMachine StateMachine;

	private int ClickAniNumber;    // 动作按钮点击次数，用于决定何时显示广告
	private int ActionNumber;    // 当前要播放的动作编号

	/// <summary>
	/// Counts head taps since the last stun; see ClickHead for the cycle.
	/// </summary>
	private int ClickHeadNumber;
	// Use this for initialization
	void Start () {
		StateMachine = FindObjectOfType<RepeatStateMachine>();
		ClickAniNumber = 0;

		InitData();
	}

	void InitData()
	{
		AnimaIsPlay = false;
		ClickHeadNumber = 0;
	}

	/// <summary>
	/// The guards come first, so both the tap and the swipe checks are skipped while any non-Idle
	/// animation, panel or UI hit is active.
	/// </summary>
	void Update () {
		if (GetIdleState() == false) {
			return;
		}

		if (GameData.UI_Panel_Show == true) {
			return; 
		}

		// Stops taps on UI controls from also hitting the dragon's colliders.
		if (UICamera.Raycast(Input.mousePosition)) {
			return;
		}

		if (Input.GetMouseButtonDown(0)) {
			TouchBegin = Input.mousePosition;
			Ray ray = MainCam.ScreenPointToRay(Input.mousePosition); 
			RaycastHit hit;
			// Ray up to 1000 units, masked to the single "AniLayer" layer; the collider name picks
			// the body part.
			if (Physics.Raycast(ray, out hit, 1000, 1<< LayerMask.NameToLayer("AniLayer"))) {
				if (hit.collider.name == "Tail1") {
					ClickTail ();
				} else if (hit.collider.name == "Head") {
					ClickHead ();
				} else if (hit.collider.name == "L Hand") {
					ClickHand (1);
				} else if (hit.collider.name == "R Hand") {
					ClickHand (2);
				}
			}
		}

		if (Input.GetMouseButtonUp (0)) {
			float mouse_disy = Input.mousePosition.y - TouchBegin.y;
			float mouse_disx = Input.mousePosition.x - TouchBegin.x;
			float UpDownY = Mathf.Abs (mouse_disy);
			float UpDownX = Mathf.Abs (mouse_disx);

			// The larger axis wins and must exceed 50 pixels. Example: a drag from (100,100) to
			// (130,200) gives dx=30, dy=100, so vertical, and dy>50 picks type 1 (jump). Equal
			// axes fall to the horizontal branch.
			if (UpDownX < UpDownY) {
				if (mouse_disy > 50) {
					SwipeScreen (1);
				} else if (mouse_disy < -50) {
					SwipeScreen (2);
				}
			} else {
				if (mouse_disx < -50) {
					SwipeScreen (3);
				} else if (mouse_disx > 50) {
					SwipeScreen (4);
				}
			}
		}
	}

	/// <summary>
	/// Four taps play GetHit and raise the count from 0 to 4; the fifth sees 4, plays Stun with the
	/// hit sound and resets to 0. Random.Range(0,2) gives 0 or 1 for the variant.
	/// </summary>
	void ClickHead()
	{	
		SetSoundState ();
		int TypeID = Random.Range (0, 2);
		if (ClickHeadNumber >= 4) {
			PlayAudio (HitOne, 1f);
			PlayerAni.SetTrigger ("Stun");
			PlayerAni.SetInteger ("DeathType", TypeID);
			ClickHeadNumber = 0;
		} else {
			PlayerAni.SetTrigger ("GetHit");
			PlayerAni.SetInteger ("GetHitType", TypeID);
			ClickHeadNumber++;
		}
	}

	void ClickTail()
	{
		SetSoundState ();
		PlayerAni.SetTrigger ("Attack");
		PlayerAni.SetInteger ("AttackType", 6);
	}

	/// <summary>
	/// Type 1 (left) uses attack variants 0 or 3, type 2 (right) uses 1 or 4, picked at random.
	/// </summary>
	void ClickHand(int type)
	{
		SetSoundState ();
		int TypeID = Random.Range (0, 2);
		if (type == 1) {
			PlayerAni.SetTrigger ("Attack");
			if (TypeID == 0) {
				PlayerAni.SetInteger ("AttackType", 0);
			} else {
				PlayerAni.SetInteger ("AttackType", 3);
			}
		} else {
			PlayerAni.SetTrigger ("Attack");
			if (TypeID == 0) {
				PlayerAni.SetInteger ("AttackType", 1);
			} else {
				PlayerAni.SetInteger ("AttackType", 4);
			}
		}
	}

	/// <summary>
	/// Sets the busy flag before the ad check, so repeat presses during an ad or the flight are
	/// ignored.
	/// </summary>
	public void Fly()
	{
		if (AnimaIsPlay) {
			return;
		}
		AnimaIsPlay = true;
		ShowAds (1);
	}

	private void StartFly()
	{
		SetSoundState ();
		PlayerAni.SetBool ("Fly", true);
		PlayerAni.SetTrigger ("FlyStart");
		// The 0.6 s delay lets FlyStart play before the path move begins.
		Invoke ("FlyDelay", 0.6f);
	}

	void FlyDelay()
	{
		PlayFly (false);
		// 20 s linear path through the DOTweenPath's waypoints, facing ahead; the Z-rotation lock
		// keeps the model from rolling. FlyEnd resets rotation and clears the busy flag.
		transform.DOPath (PlayerTween.wps.ToArray (), 20, PathType.CatmullRom, PathMode.Full3D, 10, Color.green)
			.SetLookAt (0.01f).SetAutoKill (true).OnComplete (new TweenCallback (FlyEnd)).SetEase (Ease.Linear).SetOptions (false, AxisConstraint.None, AxisConstraint.Z);
	}

	public void FlyEnd()
	{
		PlayFly (true);
		PlayerAni.SetBool ("Fly", false);
		transform.DOLocalRotate (Vector3.zero, 0.2f, RotateMode.Fast).SetAutoKill (true);
		AnimaIsPlay = false;
	}

	public void WalkRun()
	{
		if (AnimaIsPlay) {
			return;
		}
		AnimaIsPlay = true;
		ShowAds (2);
	}

	private void StartWalkRun()
	{
		SetSoundState ();
		PlayerAni.SetBool ("Trot", true);
		PlayerAni.SetTrigger ("TrotEnter");
		// The X and Z rotation locks leave only yaw for the run; OutQuad slows it near the end.
		RunTween = transform.DOPath (PlayerRunTween.wps.ToArray (), 20, PathType.CatmullRom, PathMode.Full3D, 10, Color.green)
			.SetLookAt (0.01f).SetAutoKill (true).OnComplete (new TweenCallback (WalkRunEnd)).SetEase (Ease.OutQuad)
			.OnWaypointChange (new TweenCallback <int>(OnWayChangedRun)).SetOptions (false, AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z);
	}


	/// <summary>
	/// Waypoint 1 switches trot to run; waypoint 14 pauses for 8 s with Confused; the
	/// second-to-last waypoint returns to trot. Because of the else-if, waypoint 14 wins if it is
	/// also Count-2.
	/// </summary>
	private void OnWayChangedRun(int wayPoint)
	{
		if (wayPoint == 1) {
			PlayerAni.SetBool ("Trot", false);
			PlayerAni.SetBool ("Run", true);
		}

		if (wayPoint == 14) {
			PlayerAni.SetBool ("Trot", false);
			PlayerAni.SetBool ("Run", false);
			PlayerAni.SetTrigger ("Confused");
			RunTween.Pause ();
			Invoke ("ResumeRunTween", 8f);
		} else if (wayPoint == PlayerRunTween.wps.Count - 2) {
			PlayerAni.SetBool ("Trot", true);
			PlayerAni.SetBool ("Run", false);
		}
	}

	/// <summary>
	/// Restarts the paused RunTween from where it stopped and sets both Trot and Run again.
	/// </summary>
	void ResumeRunTween()
	{
		RunTween.Play ();
		PlayerAni.SetTrigger ("TrotEnter");
		PlayerAni.SetBool ("Trot", true);
		PlayerAni.SetBool ("Run", true);
	}

	public void WalkRunEnd()
	{
		PlayerAni.SetBool ("Trot", false);
		transform.DOLocalRotate (Vector3.zero, 0.2f, RotateMode.Fast).SetAutoKill (true);
		AnimaIsPlay = false;
	}

	public void Fire()
	{
		if (AnimaIsPlay) {
			return;
		}
		AnimaIsPlay = true;
		ShowAds (3);
	}

	private void StartFire()
	{
		SetSoundState ();
		PlayerAni.SetBool ("Fire", true);
		PlayFireFlame (false);
		PlayerAni.SetBool ("Trot", true);
		PlayerAni.SetTrigger ("TrotEnter");
		// 10 s first leg with the fire loop unmuted; OnFireWayChanged takes off at waypoint 6 and
		// OnFireOneEnd chains the second leg.
		RunTween = transform.DOPath (PlayerFireTween.wps.ToArray (), 10, PathType.CatmullRom, PathMode.Full3D, 10, Color.green)
			.SetLookAt (0.01f).SetAutoKill (true).SetEase (Ease.InQuad).OnComplete (new TweenCallback (OnFireOneEnd))
			.OnWaypointChange (new TweenCallback <int>(OnFireWayChanged));
	}

	void OnFireWayChanged(int wayPoint)
	{
		if (wayPoint == 6) {
			PlayFly (false);
			PlayerAni.SetBool ("Fly", true);
			PlayerAni.SetTrigger ("FlyStart");
		}
	}

	void OnFireOneEnd()
	{
		PlayFly (true);
		// Keeps only the current yaw, levelling pitch and roll in 0.1 s before the combo hover.
		transform.DOLocalRotate (new Vector3(0,transform.rotation.eulerAngles.y,0), 0.1f, RotateMode.Fast).SetAutoKill (true);
		PlayerAni.SetBool ("FireCombow", true);
		// Hovers in FireCombow for 1.5 s before the descent leg.
		Invoke ("StartFireTwo", 1.5f);
	}

	void StartFireTwo()
	{ 
		PlayerAni.SetBool ("Fly", false);
		PlayerAni.SetBool ("FireCombow", false);
		PlayerAni.SetBool ("FlyDown", true);
		// 6 s descent; FlyDodge fires at waypoint 4 and OnFireTwoEnd mutes the flame and clears
		// the busy flag.
		transform.DOPath (PlayerFireTween2.wps.ToArray (), 6, PathType.CatmullRom, PathMode.Full3D, 10, Color.green)
			.SetLookAt (0.01f).SetAutoKill (true).SetEase (Ease.Linear).OnWaypointChange (new TweenCallback <int>(OnFireWayChanged2)).
			OnComplete (new TweenCallback (OnFireTwoEnd)).SetOptions (false, AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z);
	}

	void OnFireWayChanged2(int wayPoint)
	{
		if (wayPoint == 4) {
			PlayerAni.SetTrigger ("FlyDodge");
		} 
	}

	void OnFireTwoEnd()
	{
		PlayFireFlame (true);
		PlayerAni.SetBool ("Trot", false);
		PlayerAni.SetBool ("Fire", false);
		PlayerAni.SetBool ("FlyDown", false);
		transform.DOLocalRotate (Vector3.zero, 0.2f, RotateMode.Fast).SetAutoKill (true);
		AnimaIsPlay = false;
	}


	public void JumpDeath()
	{
		if (AnimaIsPlay) {
			return;
		}
		AnimaIsPlay = true;
		ShowAds (4);
	}

	void StartJumpDeath()
	{
		SetSoundState ();
		PlayerAni.SetTrigger ("TrotEnter");
		PlayerAni.SetBool ("Trot", true);
		// First leg, 6 s: run at waypoint 3, jump at 7, then JumpWayComplete stuns, waits 4 s and
		// starts the second leg in DeathRecover.
		transform.DOPath (PlayerJumpDeath1.wps.ToArray (), 6, PathType.CatmullRom, PathMode.Full3D, 10, Color.green)
			.SetLookAt (0.01f).SetAutoKill (true).SetEase (Ease.InQuad).OnWaypointChange (new TweenCallback <int>(JumpWayChanged))
			.OnComplete (new TweenCallback (JumpWayComplete)).SetOptions (false, AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z);
	}

	void JumpWayChanged(int wayPoint)
	{
		if (wayPoint == 7) {
			PlayerAni.SetTrigger ("JumpUp");
		} else if (wayPoint == 3) {
			PlayerAni.SetBool ("Run", true);
		}
	}

	void JumpWayComplete()
	{
		PlayerAni.SetBool ("Trot", false);
		PlayerAni.SetBool ("Run", false);
		PlayerAni.SetTrigger ("Stun");
		PlayAudio (HitOne, 1f);
		Invoke ("DeathRecover", 4f);
	}

	void DeathRecover()
	{
		PlayerAni.SetTrigger ("TrotEnter");
		PlayerAni.SetBool ("Trot", true);
		transform.DOPath (PlayerJumpDeath2.wps.ToArray (), 8, PathType.CatmullRom, PathMode.Full3D, 10, Color.green)
			.SetLookAt (0.01f).SetAutoKill (true).SetEase (Ease.InQuad).OnWaypointChange (new TweenCallback <int>(JumpWayChanged2))
			.OnComplete (new TweenCallback (JumpWayComplete2)).SetOptions (false, AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z);
	}

	void JumpWayChanged2(int wayPoint)
	{
		if (wayPoint == 2) {
			PlayerAni.SetBool ("Run", true);
		} 

		// Waypoints 2 to 7 each play one fireball sound and trigger, six in all along the 8 s
		// return path.
		if (wayPoint == 2 || wayPoint == 3 || wayPoint == 4 || wayPoint == 5 || wayPoint == 6 || wayPoint == 7) {
			PlayAudio (FireBall, 1f);
			PlayerAni.SetTrigger ("FireBall");
		}
	}

	void JumpWayComplete2()
	{
		PlayerAni.SetBool ("Trot", false);
		PlayerAni.SetBool ("Run", false);
		transform.DOLocalRotate (Vector3.zero, 0.2f, RotateMode.Fast).SetAutoKill (true);
		AnimaIsPlay = false;
	}

	public void UpFall()
	{
		if (AnimaIsPlay) {
			return;
		}
		AnimaIsPlay = true;
		ShowAds (5);
	}

	/// <summary>
	/// Sequence: Fly Up, 0.6 s, rise to local y=1 in 1 s, 4 s flight path, fall to y=0.5 in 1.5 s,
	/// 6 s recover path, fall to y=0.15 in 1 s, then FlyFallDeath clears the busy flag.
	/// </summary>
	private void StartUpFall()
	{
		SetSoundState ();
		PlayFly (false);
		PlayerAni.SetTrigger ("Fly Up");
		Invoke ("DelayUp", 0.6f);
	}

	void DelayUp()
	{
		transform.DOLocalMoveY (1, 1, false).SetAutoKill (true)
			.OnComplete (new TweenCallback (UpEndOne));
	}

	void UpEndOne()
	{
		PlayerAni.SetTrigger ("FlyStart");
		PlayerAni.SetBool ("Fly", true);
		transform.DOPath (PlayerFlyDeath.wps.ToArray (), 4, PathType.CatmullRom, PathMode.Full3D, 10, Color.green)
			.SetLookAt (0.01f).SetAutoKill (true).SetEase (Ease.InQuad).OnComplete (new TweenCallback (StartFall));
	}

	void StartFall()
	{
		PlayFly (true);
		PlayAudio (HitTwo, 1f);
		PlayerAni.SetTrigger ("Fly Fall");
		transform.DOLocalMoveY (0.5f, 1.5f, false).SetAutoKill (true)
			.OnComplete (new TweenCallback (FallEnd));
	}

	void FallEnd()
	{
		PlayerAni.SetTrigger ("Fly Fall Recover");
		PlayFly (false);
		transform.DOPath (PlayerFlyDeath2.wps.ToArray (), 6, PathType.CatmullRom, PathMode.Full3D, 10, Color.green)
			.SetLookAt (0.01f).SetAutoKill (true).SetEase (Ease.InQuad).OnComplete (new TweenCallback (RecoverEnd));
	}

	void RecoverEnd()
	{
		PlayFly (true);
		PlayerAni.SetTrigger ("Fly Fall");
		transform.DOLocalMoveY (0.15f, 1, false).SetAutoKill (true)
			.OnComplete (new TweenCallback (FallEndTwo));
	}

	void FallEndTwo()
	{
		PlayerAni.SetBool ("Fly", false);
		PlayerAni.SetTrigger ("FlyFallDeath");
		AnimaIsPlay = false;
	}

	public void Sleep()
	{
		if (AnimaIsPlay) {
			return;
		}
		AnimaIsPlay = true;
		ShowAds (6);
	}

	private void StartSleep()
	{
		SetSoundState ();
		PlayerAni.SetTrigger ("SleepEnter");
		Invoke ("PlaySneezeAudio", 1f);
	}

	void PlaySneezeAudio()
	{
		// Sleep stays busy for only this 1 s; the flag clears here with the sneeze at volume 0.6.
		AnimaIsPlay = false;
		PlayAudio (Sneeze, 0.6f);
	}

	// 屏幕滑动
	private void SwipeScreen(int type)
	{
		SetSoundState ();
		if (type == 1) {
			PlayerAni.SetTrigger ("JumpUp");
			// Jump goes up to local y 0.6 in 0.3 s; the second tween waits 0.3 s so it lowers to
			// 0.15 only after the rise.
			transform.DOLocalMoveY (0.6f, 0.3f, false).SetAutoKill(true);
			transform.DOLocalMoveY (0.15f, 0.4f, false).SetAutoKill(true).SetDelay(0.3f);
		} else if (type == 2) {
			PlayerAni.SetTrigger ("EggHatching3");
		} else if (type == 3) {
			PlayerAni.SetTrigger ("DodgeL");
			// Dodges set the busy flag; the tween completion calls DodgeEnd, which moves back by
			// the same 0.4 and clears the flag.
			transform.DOLocalMoveX (transform.position.x + 0.4f, 0.5f, false).OnComplete(() => {DodgeEnd(1);});
			AnimaIsPlay = true;
		} else if (type == 4) {
			AnimaIsPlay = true;
			PlayerAni.SetTrigger ("DodgeR");
			transform.DOLocalMoveX (transform.position.x - 0.4f, 0.5f, false).OnComplete(() => {DodgeEnd(2);});
		}
	}

	void DodgeEnd(int Type)
	{
		if (Type == 1) {
			AnimaIsPlay = false;
			transform.DOLocalMoveX (transform.position.x - 0.4f, 0.5f, false);
			PlayerAni.SetTrigger ("DodgeR");
		} else {
			AnimaIsPlay = false;
			transform.DOLocalMoveX (transform.position.x + 0.4f, 0.5f, false);
			PlayerAni.SetTrigger ("DodgeL");
		}
	}

	public bool GetIdleState()
	{
		if (PlayerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Idle")) {
			return true;
		} else {
			return false;
		}
	}

	public bool GetActionState()
	{
		// Wider than GetIdleState: also true during Talk and Listen states.
		if (PlayerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Idle") || PlayerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Talk") || PlayerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Listen")) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Speech is allowed only with no action or panel, audio setting not 1, no one-shot playing, no
	/// unmuted fly or fire loop, and an Idle-tagged state.
	/// </summary>
	public bool IsCanSpeak()
	{
		if (AnimaIsPlay == true || GameData.UI_Panel_Show == true) {
			return false;
		}
		if (GameData.GetAudio () == 1) {
			return false;
		}
		if (AudioSet.isPlaying == true) {
			return false;
		}
		if (AudioFly.isPlaying == true && AudioFly.mute == false) {
			return false;
		}
		if (AudioFireSet.isPlaying == true && AudioFireSet.mute == false) {
			return false;
		}
		if (PlayerAni.GetCurrentAnimatorStateInfo(0).IsTag("Idle")) {
			return true;
		} else {
			return false;
		}
	}

	public bool GetTalkState()
	{
		if (PlayerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Talk")) {
			return true;
		} else {
			return false;
		}
	}

	public void SetListenState(bool state)
	{
		if (state) {
			PlayerAni.SetBool ("Listen", state);
		} else {
			PlayerAni.SetBool ("Listen", state);
		}
	}

	public void SetTalkState(bool state)
	{
		if (state) {
			PlayerAni.SetBool ("Talk", state);
		} else {
			PlayerAni.SetBool ("Talk", state);
		}
	}

	void PlayAudio(AudioClip audio, float Volu)
	{
		if (GameData.GetAudio() == 1) {
			return;
		}

		// Uses the shared AudioSet source; a GetAudio value of 1 skips playback.
		AudioSet.PlayOneShot (audio);
		AudioSet.volume = Volu;
	}

	/// <summary>
	/// Fire and fly loops play continuously and are toggled by mute; a GetAudio value of 1 leaves
	/// the mute state unchanged.
	/// </summary>
	public void PlayFireFlame(bool IsMute)
	{
		if (GameData.GetAudio () == 1) {
			return;
		}

		AudioFireSet.mute = IsMute;
	}

	public void PlayFly(bool IsMute)
	{
		if (GameData.GetAudio () == 1) {
			return;
		}
		AudioFly.mute = IsMute;
	}

	/// <summary>
	/// Called at the start of every tap, swipe and action so the external state machine sees
	/// PlayAction.
	/// </summary>
	public void SetSoundState()
	{
		StateMachine.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
	}

	public void SetSoundMute(bool IsMute)
	{
		AudioSet.mute = IsMute;
		AudioFly.mute = IsMute;
		AudioFireSet.mute = IsMute;
	}

	public void LevelUp()
	{
		if (GetIdleState () == false) {    // 如果不是idle状态
			return; 
		}
		PlayerAni.SetTrigger ("LevelUp");
	}

	/// <summary>
	/// Stores the action first, because PlayAction may run later from an ad callback. Other public
	/// actions return early while AnimaIsPlay is set, so ActionNumber is not replaced meanwhile.
	/// </summary>
	private void ShowAds(int number)            // number： 点击图片按钮执行相应的小恐龙动作
	{
		ActionNumber = number;

		ClickAniNumber++;     // 点击动作次数增加1

		// Example: the first and second actions play at once; the third tries an ad. Only the
		// interstitial branch resets the counter, so after the video or no-ad branch the next
		// action reaches this check again.
		if (ClickAniNumber >= 3)             // 点击达到3次显示广告
		{			
			if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady) 		// 插页广告已准备好时显示，关闭后继续播动作            
			{
				// The subscription is removed in OnAdsClosed, so one close plays one action.
				MobileAdsManager.Instance.InterstitialClosed += OnAdsClosed;
				MobileAdsManager.Instance.ShowInterstitialAds(string.Empty);
				ClickAniNumber = 0;
			} 
			else if(MobileAdsManager.Instance && MobileAdsManager.Instance.IsVideoReady)                   // 如果插页广告未准备好，播放Unity视频广告，结束后播放动作
			{		
				// The callback ignores the result, so the action plays whether the video finished,
				// was skipped or failed.
				Advertisement.Show ("videoTalkignDragon", new ShowOptions {
					resultCallback = result => 				
					{
						PlayAction();
					}
				});
			} else                                                          // 如果没有广告，call播放动作事件
			{				
				PlayAction();			
			}
		} else
		{
			PlayAction ();
		}
	}


	void OnAdsClosed()
	{
		// Unsubscribes before playing so later interstitials don't replay this action.
		MobileAdsManager.Instance.InterstitialClosed -= OnAdsClosed;
		PlayAction ();
	}

	/// <summary>
	/// Numbers 1 to 6 match the public methods from Fly to Sleep; any other value does nothing.
	/// </summary>
	private void PlayAction()
	{
		switch (ActionNumber) 
		{
		case 1:
			StartFly ();
			break;

		case 2:
			StartWalkRun ();
			break;

		case 3:
			StartFire ();
			break;

		case 4:
			StartJumpDeath ();
			break;

		case 5:
			StartUpFall ();
			break;

		case 6:
			StartSleep ();
			break;
		}
	}
}
