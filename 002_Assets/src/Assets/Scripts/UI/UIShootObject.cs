/*
 * Runs the shooting screen: it frames the camera on a path, creates the player with a chosen
 * weapon, and each frame turns touch, mouse and button input into player commands. It also enables
 * or hides controls to match the weapon's state. PreEnter tweens the main camera to the midpoint
 * of cameraPath. Enter then registers the event handler, attaches the PlayerCamera at that same
 * point, creates the player and runs Init. Update does nothing until Enter sets isStart; Exit
 * clears it and destroys the player. The click handlers and Update share the move-button flags and
 * touch fields.
 */
using Dorvotra.UI;
using System.Collections;
using UnityEngine;

public class UIShootObject : UIObject
{
	/// <summary>
	/// Id of the screen finger steering the camera on iPhone; -1 means no finger is tracked, so a
	/// new touch may claim it in its Began phase.
	/// </summary>
	private int fingerId = -1;
	private int fingerIdOne = -1;
	private int fingerIdTwo = -1;
	/// <summary>
	/// Set to 0 or 1 by the left and right move buttons; Update reads the pair to pick a walk
	/// direction and forces both to 0 while the buttons are hidden.
	/// </summary>
	private float leftFlag;
	private float rightFlag;
	/// <summary>
	/// Last pointer position used for drag deltas; Vector2.zero marks "no previous sample", so a
	/// drag that starts exactly at the screen origin is treated as a fresh start.
	/// </summary>
	private Vector2 preTouch;
	private Vector3 delta;
	public GameObject ScopeSight;
	public GameObject LeftGoGameObject;
	public GameObject RightGoGameObject;
	public GameObject ShotButtonGameObject;
	public GameObject SightButtonGameObject;
	public GameObject BulletInfoGameObject;
	public GameObject ShotButtonBgGameObject;
	public GameObject UIPauseGameObject;
	public GameObject UILoadGameObject;
	public GameObject UIInfraredGameObject;
	private UIButton LeftGoButton;
	private UIButton RightGoButton;
	private UIButton ShotButton;
	private UIButton SightButton;
	public UIButton GrenadeButton;
	public UIButton NightVisionButton;
	private Player player;
	public UILabel UICurrentBulletLabel;
	public UILabel UILabelshowObjectData;
	public UISprite InfraredSlider;
	public UIButton UIReloadButton;
	public UILabel UIGameProggressTime;
	/// <summary>
	/// Starts at -1 so the first ShowBulletInfo call writes the label, unless the bullet count is
	/// itself -1.
	/// </summary>
	private int currentBullet = -1;
	private int goalNum = -1;
	private float flashTime;
	private float currentUpdateTime;
	public UILabel ShowAnimaNameLabel;
	private System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(256);
	private Animal preAnimal;
	private bool useDrink;
	private bool useBattery;
	private int preDrink = -1;
	private int preBattery = -1;
	private bool batteryState;
	public CameraPath cameraPath;
	public UITweener AlphaTweener;
	private bool isStart;
	private bool isStartShot;
	private float nextSoundTime;
	/// <summary>
	/// Cleared by SetGameHelper on low-performance devices; Update shows the infrared control only
	/// while this is true.
	/// </summary>
	private bool thremaluse = true;
	private int helpeState = -1;
	private bool isStunGrenadeTips;

	public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(base.gameObject, true);
		AlphaTweener.ResetToBeginning();
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
		// The PlayerCamera is attached before the player is created, and Init reads
		// GameManger.Player, so Init must come after CreaterPlayer.
		CreatePlayerCamera();
		// objects[0] must be the weapon name as a string; an empty array throws
		// IndexOutOfRangeException and any other type throws InvalidCastException.
		string p_weaponName = (string)objects[0];
		SingletonDontDestoryUnity<GameManger>.Instance.CreaterPlayer(p_weaponName);
		this.isStart = true;
		Init();
		SingletonUnity<PlayerCamera>.Instance.SetCurrentCamerFieldOfView();
		SetGameHelper();
	}

	public override void PreEnter(Dorvotra.UI.UIState state, params object[] objects)
	{
		SetTopMenu(objects);
		Hashtable tweenHash = new Hashtable();
		var _mianCamera = Camera.mainCamera.gameObject;
		Vector3 outVec = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		// The path is sampled at 0.5, the same point CreatePlayerCamera later passes to
		// SetPathPosition. The 0.9 s tween ends within the 1 s wait UIShootState puts between
		// PreEnter and Enter, so the handoff lands on the tweened pose.
		cameraPath.InitCurve(true);
		cameraPath.Evaluate(0.5f, out outVec, out rot);
		tweenHash.Add("position", outVec);
		tweenHash.Add("rotation", rot.eulerAngles);
		tweenHash.Add("time", 0.9f);
		iTween.MoveTo(_mianCamera, tweenHash);
		iTween.RotateTo(_mianCamera, tweenHash);
		SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
	}

	/// <summary>
	/// Reuses a PlayerCamera already on the main camera or adds one, then resets its delta, places
	/// it at path point 0.5 and switches it to Play.
	/// </summary>
	private void CreatePlayerCamera()
	{
		GameObject gameObject = Camera.mainCamera.gameObject;
		PlayerCamera playerCamera = gameObject.GetComponent<PlayerCamera>();
		if (playerCamera == null)
		{
			playerCamera = gameObject.AddComponent<PlayerCamera>();
		}
		playerCamera.SetDefaultDelta();
		playerCamera.SetPathPosition(0.5f, this.cameraPath);
		playerCamera.SetCameraState(PlayerCamera.State.Play);
	}

	public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(base.gameObject, false);
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
		this.isStart = false;
		SingletonUnity<PlayerCamera>.Instance.SetDefaultFov();
		SingletonUnity<PlayerCamera>.Instance.SetWeaponCamerFieldOfView();
		SingletonUnity<PlayerCamera>.Instance.SetDefaultDelta();
		SingletonUnity<PlayerCamera>.Instance.SetCameraState(PlayerCamera.State.NONE);
		// Night vision is switched off and the weapon destroyed while the player still exists;
		// only then is the player's GameObject destroyed.
		this.player.UseNightVision(false);
		this.player.DestroyWeapon();
		UnityEngine.Object.Destroy(player.gameObject);
		UnityEngine.Object.Destroy(player);
		NGUITools.SetActive(this.ScopeSight, false);
	}

	public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue)
	{
		if (uiEvent == null)
		{
			return;
		}
		string name = uiEvent.gameObject.name;
		string text = name;
		if (text != null && text == "settting_close")
		{
		}
	}

	private void Init()
	{
		this.thremaluse = true;
		this.preTouch = Vector3.zero;
		this.preAnimal = null;
		this.player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
		this.player.SightObject = this.ScopeSight;
		// The weapon fade-in and SetWeaponIn wait 0.2 s in WaitShowWeapon, while the button
		// lookups below run at once.
		base.StartCoroutine(WaitShowWeapon(0.2f));
		this.ShotButton = this.ShotButtonGameObject.GetComponent<UIButton>();
		this.LeftGoButton = this.LeftGoGameObject.GetComponent<UIButton>();
		this.RightGoButton = this.RightGoGameObject.GetComponent<UIButton>();
		this.SightButton = this.SightButtonGameObject.GetComponent<UIButton>();
		SingletonUnity<PlayerCamera>.Instance.Shake = 0f;
	}

	private System.Collections.IEnumerator WaitShowWeapon(float time)
	{
		yield return new WaitForSeconds(time);
		this.AlphaTweener.PlayForward();
		this.player.SetWeaponIn();
		yield break;
	}

	/// <summary>
	/// Does nothing unless the player reports that a prop can be used; otherwise it calls
	/// UseStunGrenade and clears camera shake.
	/// </summary>
	public void ClickUseDrink()
	{
		if (!this.player.isCanUseProp())
		{
			return;
		}
		this.player.UseStunGrenade();
		SingletonUnity<PlayerCamera>.Instance.Shake = 0f;
	}

	/// <summary>
	/// Toggles night vision from the current view mode: in infrared it switches off; otherwise it
	/// sets the sight's IsDraing flag before switching on.
	/// </summary>
	public void InfraredOnClick()
	{
		if (SingletonUnity<ViewManager>.Instance.CurrentViewMode == InfraredManager.ViewMode.Infrared)
		{
			this.player.UseNightVision(false);
		}
		else
		{
			this.player.Weapon.Sight.IsDraing = true;
			this.player.UseNightVision(true);
		}
	}

	/// <summary>
	/// Each click flips leftFlag and records the touch id that pressed it, or resets the id to -1
	/// on the next click; Update turns the flag into movement.
	/// </summary>
	public void ClickLeftGoButton()
	{
		if (this.leftFlag == 0f)
		{
			this.leftFlag = 1f;
            this.fingerIdOne = UICamera.currentTouchID;
		}
		else
		{
			this.leftFlag = 0f;
			this.fingerIdOne = -1;
		}
	}

	public void ClickRightGoButton()
	{
		if (this.rightFlag == 0f)
		{
			this.rightFlag = 1f;
			this.fingerIdTwo = UICamera.currentTouchID;
		}
		else
		{
			this.rightFlag = 0f;
			this.fingerIdTwo = -1;
		}
	}

	public void ClickSightButton()
	{
		SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Sight);
	}

	public void ClickLoadButton()
	{
		SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Load);
	}

	/// <summary>
	/// Calls flip isStartShot in turn. Only the call that sets it sends Shoot at once;
	/// UpdateShotButton then keeps sending Shoot each frame for Auto weapons while the flag stays
	/// set.
	/// </summary>
	public void ClickShotButton()
	{
		if (!this.isStartShot)
		{
			this.isStartShot = true;
			SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Shoot);
		}
		else
		{
			this.isStartShot = false;
		}
	}

	/// <summary>
	/// Returns whole minutes by subtracting 60 repeatedly and leaves the remainder in seconds; 135
	/// returns 2 and leaves seconds at 15. Values under 60, negatives included, return 0 unchanged.
	/// </summary>
	private int SecondToMinute(ref int seconds)
	{
		int num = 0;
		while (seconds >= 60)
		{
			num++;
			seconds -= 60;
		}
		return num;
	}

	private void UpdateGameProgress()
	{
	}

	private void UpdateShotButton()
	{
		if (this.isStartShot && this.player.Weapon.CurrentWeaponData.weaponAction == WeaponData.WeaponAction.Auto)
		{
			SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Shoot);
		}
	}

	private void ShowBulletInfo()
	{
		// The label is rebuilt as "count/max" only when BulletCount changes, so 5 and 10 show
		// "5/10"; a change to MaxBullet alone does not refresh it.
		if (this.currentBullet != this.player.Weapon.BulletCount)
		{
			this.currentBullet = this.player.Weapon.BulletCount;
			this.UICurrentBulletLabel.text = this.player.Weapon.BulletCount.ToString() + "/" + this.player.Weapon.MaxBullet.ToString();
		}
	}

	public void ClickPauseButton()
	{
		this.BackState(new object[0]);
	}

	private void Start()
	{
	}

	private void SetGameHelper()
	{
		// At or below the Low level the infrared control is hidden and thremaluse cleared, so
		// Update keeps it hidden until the next Enter runs Init.
		if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() <= PerformanceManager.PerformanceLevel.Low)
		{
			this.thremaluse = false;
			NGUITools.SetActive(this.UIInfraredGameObject, false);
			return;
		}
	}

	private void SetTouchEvent()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Input.touchCount > 0)
			{
				bool flag = false;
				Touch[] array = Input.touches;
				for (int i = 0; i < Input.touchCount; i++)
				{
					// Touches the UI camera is using are skipped, so button presses do not also
					// turn the camera.
					if (!UICamera.UseTouch(array[i].fingerId))
					{
						if (this.fingerId == -1 && array[i].phase == TouchPhase.Began)
						{
							flag = true;
							this.fingerId = array[i].fingerId;
							this.preTouch = array[i].position;
						}
						else if (this.fingerId == array[i].fingerId)
						{
							flag = true;
							this.delta = array[i].position - this.preTouch;
							this.preTouch = array[i].position;
							// Deltas above 9000 × deltaTime are discarded as jumps; at 60 fps that
							// limit is about 150 pixels per frame. The check is skipped when
							// timeScale is 0.5 or lower.
							if (Time.timeScale > 0.5f && this.delta.magnitude > 9000f * Time.deltaTime)
							{
								this.delta = Vector2.zero;
							}
							SingletonUnity<PlayerCamera>.Instance.OnTouchInput(this.delta);
							if (array[i].phase == TouchPhase.Ended || array[i].phase == TouchPhase.Canceled)
							{
								this.fingerId = -1;
								this.preTouch = Vector2.zero;
							}
						}
					}
				}
				// If no touch matched or claimed the tracked finger this frame, tracking resets so
				// the next Began touch can take over.
				if (!flag)
				{
					this.fingerId = -1;
					this.preTouch = Vector2.zero;
				}
			}
			else
			{
				this.fingerId = -1;
				this.preTouch = Vector2.zero;
			}
		}
		else
		{
			if (Input.GetMouseButton(0))
			{
				// Mouse drags steer only above the bottom 20% of the screen; on a 1080-pixel-high
				// screen y must exceed 216. The first frame only records the position, and later
				// frames send the difference.
				if (Input.mousePosition.y > (float)Screen.height * 0.2f)
				{
					if (this.preTouch == Vector2.zero)
					{
						this.preTouch = Input.mousePosition;
					}
					else
					{
						this.delta = (Vector2)Input.mousePosition - this.preTouch;
						this.preTouch = Input.mousePosition;
						SingletonUnity<PlayerCamera>.Instance.OnTouchInput(this.delta);
					}
				}
			}



			if (Input.GetMouseButtonUp(0))
			{
				this.preTouch = Vector3.zero;
			}
			// Pressing A has the same effect as clicking the shot button.
			if (Input.GetKeyDown(KeyCode.A))
			{
				this.ClickShotButton();
			}
		}
	}

	private void Update()
	{
		if (!this.isStart)
		{
			return;
		}

		if (SingletonUnity<PlayerCamera>.Exists)
		{
			// MoveSpeed is reset every frame and set only when exactly one flag is on: right alone
			// gives +1 with WalkOne, left alone gives -1 with WalkTwo, and both or neither leaves
			// 0.
			this.player.MoveSpeed = 0;
			if (leftFlag == 1f && rightFlag == 1f)
			{
				this.player.MoveSpeed = 0;
			}
			else if (leftFlag == 0f && rightFlag == 1f)
			{
				this.player.MoveSpeed = (int)Mathf.Sign(1);
				player.SetTouchEvent(Player.TouchEvent.WalkOne);
			}
			else if (leftFlag == 1f && rightFlag == 0f)
			{
				this.player.MoveSpeed = (int)Mathf.Sign(-1);
				player.SetTouchEvent(Player.TouchEvent.WalkTwo);
			}
			
		}
		this.ShowBulletInfo();
		this.UpdateShotButton();
		SetTouchEvent();

		// With the scope up or in motion mode, both move buttons hide and their flags clear. The
		// infrared control hides while the scope is on and reappears in motion mode without it.
		if (this.player.Weapon.IsScopeEnable || this.player.IsMotionMode)
		{
			if (this.LeftGoGameObject.active)
			{
				this.LeftGoGameObject.active = false;
			}
			if (this.RightGoGameObject.active)
			{
				this.RightGoGameObject.active = false;
			}
			this.rightFlag = 0f;
			this.leftFlag = 0f;
			if (this.player.Weapon.IsScopeEnable && this.thremaluse)
			{
				if (this.UIInfraredGameObject.active)
				{
					NGUITools.SetActive(this.UIInfraredGameObject, false);
				}
			}
			else if (!this.player.Weapon.IsScopeEnable && this.thremaluse && !this.UIInfraredGameObject.active)
			{
				NGUITools.SetActive(this.UIInfraredGameObject, true);
			}
		}
		else
		{
			if (!this.player.Weapon.IsScopeEnable && this.thremaluse && !this.UIInfraredGameObject.active)
			{
				NGUITools.SetActive(this.UIInfraredGameObject, true);
			}

			// Each move button shows only while the player can move that way; when that way is
			// blocked, its flag is cleared so a held direction stops.
			if (this.player.CanMoveLeft)
			{
				if (!this.LeftGoGameObject.active)
				{
					this.LeftGoGameObject.active = true;
				}
			}
			else
			{
				if (this.LeftGoGameObject.active)
				{
					this.LeftGoGameObject.active = false;
				}
				this.leftFlag = 0f;
			}
			if (this.player.CanMoveRight)
			{
				if (!this.RightGoGameObject.active)
				{
					this.RightGoGameObject.active = true;
				}
			}
			else
			{
				if (this.RightGoGameObject.active)
				{
					this.RightGoGameObject.active = false;
				}
				this.rightFlag = 0f;
			}
		}
		// In any listed weapon FSM state, during a sight turn, or while the camera disallows
		// movement, the shot, sight and reload buttons are disabled and the reticle is hidden;
		// state 7 counts only outside motion mode.
		if (this.player.Weapon.CurrentFSMState == 2 || this.player.Weapon.CurrentFSMState == 3 || this.player.Weapon.CurrentFSMState == 8 || this.player.Weapon.CurrentFSMState == 9 || this.player.Weapon.CurrentFSMState == 10 || this.player.Weapon.CurrentFSMState == 6 || (this.player.Weapon.CurrentFSMState == 7 && !this.player.IsMotionMode || (this.player.PlayerSightTurn || !SingletonUnity<PlayerCamera>.Instance.AllowMove)))
		{
			if (this.player.Weapon.CurrentFSMState == 2)
			{
				// In state 2 the shot button is disabled only for External magazines, so other
				// magazine types keep it enabled there.
				if (this.player.Weapon.CurrentMagazineType == WeaponData.MagazineType.External && this.ShotButton.isEnabled)
				{
					this.ShotButton.isEnabled = false;
				}
			}
			else if (this.ShotButton.isEnabled)
			{
				this.ShotButton.isEnabled = false;
			}
			if (this.SightButton.isEnabled)
			{
				this.SightButton.isEnabled = false;
			}
			if (this.UIReloadButton.isEnabled)
			{
				this.UIReloadButton.isEnabled = false;
			}
			this.player.Weapon.CurrentSightReticle.SetVisual(false);
		}
		else
		{
			// Otherwise all three buttons are re-enabled and the reticle is shown; the isEnabled
			// checks skip writing a value that is already set.
			if (!this.ShotButton.isEnabled)
			{
				this.ShotButton.isEnabled = true;
			}
			if (!this.SightButton.isEnabled)
			{
				this.SightButton.isEnabled = true;
			}
			if (!this.UIReloadButton.isEnabled)
			{
				this.UIReloadButton.isEnabled = true;
			}
			this.player.Weapon.CurrentSightReticle.SetVisual(true);
		}
	}
}
