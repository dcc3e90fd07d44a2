/*
 * Runs the in-game HUD. Enter shows the object, registers OnDoAction with the UI event handler and
 * calls Init, which caches the player, refreshes the counters and hides controls for tutorial
 * levels. Every frame, Update turns the left/right toggles into player movement and refreshes the
 * drink, auto-shot, battery, bullet and goal labels. It also passes touch or mouse drags to the
 * camera, draws the level timer, finds the animal under the screen centre and enables or disables
 * the combat buttons from the weapon state. Click handlers spend props through PlayerDataManager
 * and open "UIGameInBuy" with a stock index when nothing is left. The "pre" fields and counters
 * hold the last value shown, so those labels are only rewritten when a value changes.
 */
using UnityEngine;
using Dorvotra.UI;
using System;
using System.Collections.Generic;
using System.Text;

public class GameInObject : UIObject
{
    /// <summary>
    /// Toggle flags, each 0 or 1, flipped by ClickLeftGoButton and ClickRightGoButton. Update maps
    /// the pair to MoveSpeed: right alone gives 1, left alone gives -1, and both or neither give 0.
    /// Both are forced back to 0 while scoped or when that direction is blocked.
    /// </summary>
    private float leftFlag = 0f;
    private float rightFlag = 0f;

    /// <summary>
    /// Last drag position. Vector2.zero means no drag is in progress; the desktop path uses it to
    /// tell the first held frame from later ones.
    /// </summary>
    private Vector2 preTouch = Vector3.zero;

    /// <summary>
    /// Android touch id that currently owns camera dragging. -1 means no finger owns it, and the
    /// next unclaimed Began touch takes it.
    /// </summary>
    private int fingerId = -1;
    private Vector3 delta;

    public GameObject ScopeSight;

    public GameObject LeftGoGameObject;
    public GameObject RightGoGameObject;
    public GameObject ShotButtonGameObject;
    public GameObject SightButtonGameObject;

    public GameObject BulletInfoGameObject;

    public GameObject AutoShotingGameObject;
    public GameObject UIPauseGameObject;
    public GameObject UILoadGameObject;
    public GameObject UIDrinkGameObject;

    public GameObject UIInfraredGameObject;
    public GameObject UIBatteryGameObject;
    public GameObject UIInfraredNoUseOBject;
    public Transform UIDrinkBgTrans;

    public ParticleSystem AutoShotingParticle;
    public ParticleSystem DrinkParticle;
    public ParticleSystem BatteryParticle;

    public UISprite InfraredIconTips;
    public UISprite InfraredBkTips;

    private UIButton LeftGoButton;
    private UIButton RightGoButton;
    private UIButton ShotButton;
    private UIButton SightButton;
    public UIButton AutoButton;
    public UIButton GrenadeButton;
    public UIButton NightVisionButton;

    /// <summary>
    /// Touch ids that switched the left/right toggles on; set back to -1 when the toggle is
    /// switched off.
    /// </summary>
    private int fingerIdOne = -1;
    private int fingerIdTwo = -1;

    private Player player;
    //显示玩家子弹
    public UILabel UICurrentBulletLabel;
    /// <summary>
    /// Starts at -1, so the first ShowBulletInfo call sees a difference for any non-negative count
    /// and writes the label.
    /// </summary>
    private int currentBullet = -1;

    //显示当前game object 数量
    public UILabel UILabelshowObjectData;
    /// <summary>
    /// Cached CurrentGoalNum; -1 makes the first ShowObjectInfo call build the text.
    /// </summary>
    private int goalNum = -1;


    public UILabel UIDrinkLabel;
    public GameObject UIDrinkInfo;

    public UILabel UIAutoLabel;
    public GameObject UIAutoInfo;

    public UILabel UIBatteryLabel;
    public GameObject UIBatteryInfo;

    public UISprite InfraredSlider;

    public UIButton UIDrinkButton;
    public UIButton UIReloadButton;
    public UIButton UIBatteryButton;

    public UILabel UIGameProggressTime;

    private float flashTime = -1f;

    private float currentUpdateTime = -1f;

    private StringBuilder stringBuilder = new StringBuilder();

    public UILabel ShowAnimaNameLabel;

    /// <summary>
    /// Last values written by ShowAnimaName and the Update*Info methods, compared each frame to
    /// skip label writes when nothing changed.
    /// </summary>
    private Animal preAnimal;
    private int preDrink = -1;
    private int preAutoShot = -1;
    private int preBattery = -1;

    private bool useDrink = false;
    /// <summary>
    /// Set once a battery is spent. Update and Init pass !useBattery to ShowBatteryInfo, so after a
    /// purchase every re-show of the battery controls also plays BatteryParticle.
    /// </summary>
    private bool useBattery = false;
    private bool batteryState = false;

    /// <summary>
    /// Whether the infrared and battery controls may be shown at all. It is cleared by every
    /// tutorial branch in SetGameHelper except the last and by low-performance devices in
    /// ShowBatteryInfo. Update only re-activates those controls while it is true.
    /// </summary>
    private bool thremaluse = true;

    /// <summary>
    /// Armed by the first ClickShotButton press and disarmed by the next. While it is armed and the
    /// weapon is Auto, UpdateShotButton resends Shoot every frame.
    /// </summary>
    private bool isStartShot = false;

    /// <summary>
    /// Time of the last countdown beep. After the final beep it becomes float.MaxValue, so
    /// Time.time - nextSoundTime is negative and no more beeps play.
    /// </summary>
    private float nextSoundTime = 0f;

    /// <summary>
    /// Set by SetGameHelper on the first visit to the drink level. UpdateGameProgress consumes it
    /// once to schedule StunGrenadeTips.
    /// </summary>
    private bool isStunGrenadeTips = false;
    /// <summary>
    /// Order matters: OnDoAction is registered before Init, and Exit unregisters the same delegate
    /// so that clicks are not delivered to a hidden HUD.
    /// </summary>
    public override void Enter(UIState state, params object[] objects)
    {

        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        Init();
    }

    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    /// <summary>
    /// Ignores null events and dispatches on the name of the clicked object; the one listed case
    /// does nothing.
    /// </summary>
    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }

        string key = uiEvent.gameObject.name;
        switch (key)
        {
            case "settting_close":
                break;
        }

    }

    /// <summary>
    /// The player must be cached before SetGameHelper, because the thermal tutorial branch reads
    /// player.Weapon. preAnimal is cleared so the next ShowAnimaName call with an animal in view
    /// rewrites the name label.
    /// </summary>
    private void Init()
    {
        player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
        player.SightObject = ScopeSight;
        Time.timeScale = 1;
        thremaluse = true;
        batteryState = false;
        UpdateDrinkInfo();
        UpdateAutoInfo();
        ShowBatteryInfo(!useBattery);

        ShowObjectInfo();

        preTouch = Vector2.zero;
        preAnimal = null;
        SetGameHelper();
    }
    
    //显示饮料信息
    public void UpdateDrinkInfo()
    {
        // Checks the stored drink count against the cached value. A count of 0 shows "+" as a buy
        // prompt; for example, 3 shows "3" and 0 shows "+".
        if (preDrink != PlayerDataManager.GetCurrentDrink())
        {
            preDrink = PlayerDataManager.GetCurrentDrink();
            if (preDrink == 0)
            {
                UIDrinkLabel.text = "+";
            }
            else
            {
                UIDrinkLabel.text = preDrink.ToString();
            }
        }
    }

    //显示自动射击的剩余子弹
    public void UpdateAutoInfo()
    {
        // Same change-only pattern as UpdateDrinkInfo, applied to the auto-shot charges left.
        if (preAutoShot != PlayerDataManager.GetCurrentAutoShot())
        {
            preAutoShot = PlayerDataManager.GetCurrentAutoShot();
            if (preAutoShot == 0)
            {
                UIAutoLabel.text = "+";
            }
            else
            {
                UIAutoLabel.text = preAutoShot.ToString();
            }
        }
    }

    public void ShowObjectInfo()
    {
        LevelManager mlm = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        // The goal text is rebuilt by StringUtil only when CurrentGoalNum changes, not every
        // frame.
        if (goalNum != mlm.CurrentGoalNum)
        {
            UILabelshowObjectData.text = StringUtil.GetPlayingObjectInfoStr(mlm);
            goalNum = mlm.CurrentGoalNum;
        }
    }

    public void FinishDrinkAnim()
    {
    }

    public void ClickUseDrink()
    {

        // UseCurrentDrink both checks the stock and spends one. When it fails, the buy screen
        // opens with index 0; this file uses 1 for battery and 2 for auto-shot. The label itself
        // is refreshed next frame by UpdateDrinkInfo.
        if (!player.isCanUseProp())
        {
            return;
        }
        if (!PlayerDataManager.UseCurrentDrink())
        {
            GoNextState("UIGameInBuy", 0);
            return;
        }
        if (MainGuideManager.Instance.GuideState<MainGuideManager.AnestheticTips>())
        {
            MainGuideManager.Instance.EndGuide<MainGuideManager.AnestheticTips>();
        }
        DrinkParticle.Play();

        // Using a drink fires the player's stun grenade and zeroes camera shake. It also records
        // the achievement and sends a prop-use event tagged with the level name.
        player.UseStunGrenade();
        SingletonUnity<PlayerCamera>.Instance.Shake = 0f;
        Singleton<AchievementManager>.Instance.AddAchievementDrink();

        LevelData levelData = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryDrinkUse, levelData.LevelName);

    }


    public void ClickUseAutoShot()
    {
        if (!player.isCanUseAuto())
        {
            return;
        }
        // The stock is only read here. It is spent after StartAutoShooting returns true, so a
        // start that fails (the toast case) costs nothing. The auto-shot guide step is ended
        // before the attempt, even if the attempt fails.
        if (PlayerDataManager.GetCurrentAutoShot() <= 0)
        {
            GoNextState("UIGameInBuy", 2);
            return;
        }
        if (MainGuideManager.Instance.GuideState<MainGuideManager.AutoShotingGuide>())
        {
            MainGuideManager.Instance.EndGuide<MainGuideManager.AutoShotingGuide>();
        }
        if (SingletonUnity<AutoShooting>.Instance.StartAutoShooting())
        {
            AutoShotingParticle.Play();
            PlayerDataManager.UseCurrentAutoShot();
            Singleton<AchievementManager>.Instance.AddAchievementAutoShot();
            LevelData levelData = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryAutoShotingUse, levelData.LevelName);
        }
        else
        {
            SingletonUnity<UIManager>.Instance.Toast("Target Not in View,Keep Your Target in View And Try Again !", 2f);
        }
    }

    //红外线
    public void InfraredOnClick()
    {
        if (!player.isCanUseProp())
        {
            return;
        }
        // Toggles on the current view mode: infrared turns night vision off, and any other mode
        // turns it on. The thermal guide step ends either way.
        if (SingletonUnity<ViewManager>.Instance.CurrentViewMode == InfraredManager.ViewMode.Infrared)
        {
            player.UseNightVision(false);
        }
        else
        {
            player.UseNightVision(true);
        }
        if (MainGuideManager.Instance.GuideState<MainGuideManager.UseThermalVision>())
        {
            MainGuideManager.Instance.EndGuide<MainGuideManager.UseThermalVision>();
        }
    }

    //显示电池信息
    public void ShowBatteryInfo(bool isShow)
    {
        // Both branches write the same text: the count when above 0, otherwise "+". Passing false
        // additionally plays BatteryParticle.
        if (isShow)
        {
            if (PlayerDataManager.GetCurrentBattery() > 0)
            {
                UIBatteryLabel.text = PlayerDataManager.GetCurrentBattery().ToString();
            }
            else
            {
                UIBatteryLabel.text = "+";
            }
        }
        else
        {
            if (PlayerDataManager.GetCurrentBattery() > 0)
            {
                UIBatteryLabel.text = PlayerDataManager.GetCurrentBattery().ToString();
            }
            else
            {
                UIBatteryLabel.text = "+";
            }
            BatteryParticle.Play();
        }

        // On low or lower performance levels thremaluse is cleared and both controls are hidden.
        // Because Update only re-shows them while thremaluse is true, they stay hidden for the
        // session.
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() <= PerformanceManager.PerformanceLevel.Low)
        {
            thremaluse = false;
            NGUITools.SetActive(UIInfraredGameObject, false);
            NGUITools.SetActive(UIBatteryGameObject, false);
        }
    }

    public void UpdateBatteryInfo()
    {
        // Change-only label update. It uses > 0, so any count of 0 or below shows "+".
        if (preBattery != PlayerDataManager.GetCurrentBattery())
        {
            preBattery = PlayerDataManager.GetCurrentBattery();
            if (preBattery > 0)
            {
                UIBatteryLabel.text = preBattery.ToString();
            }
            else
            {
                UIBatteryLabel.text = "+";
            }
        }
    }

    /// <summary>
    /// Unlike the drink and infrared handlers this one has no isCanUseProp check. A failed spend
    /// opens the buy screen with index 1.
    /// </summary>
    public void ClickUseBattery()
    {
        if (!PlayerDataManager.UseCurrentBattery())
        {
            GoNextState("UIGameInBuy", 1);
            return;
        }
        if (MainGuideManager.Instance.GuideState<MainGuideManager.BatteryUseTips>())
        {
            MainGuideManager.Instance.EndGuide<MainGuideManager.BatteryUseTips>();
        }
        // Setting IsDraing sends InfraredUpdate down its draining branch, which follows Charge and
        // shows the unusable overlay at 0. The battery button component is then disabled.
        player.Weapon.Sight.IsDraing = true;
        useBattery = true;

        ShowBatteryInfo(false);
        UIBatteryButton.enabled = false;

        Singleton<AchievementManager>.Instance.AddAchievementBattery();

        LevelData level = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryBatteryUse, level.LevelName);
        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.BatteryUse);
    }

    //设置新的状态
    public void SetBatteryState(bool isEnable)
    {
        // Called every frame from InfraredUpdate. It only acts while the infrared control is
        // active, and it checks the overlay's current state first so SetActive runs only on a real
        // change.
        if (UIInfraredGameObject.active)
        {
            if (!isEnable && !UIInfraredNoUseOBject.active)
            {
                NGUITools.SetActive(UIInfraredNoUseOBject, true);
            }
            else if (isEnable && UIInfraredNoUseOBject.active)
            {
                NGUITools.SetActive(UIInfraredNoUseOBject, false);
            }
        }
    }
    public void IsNeedCloseLeftButtonTips()
    {

    }

    public void ClickLeftGoButton()
    {
        // Each press flips the toggle. The touch id is stored on switching on and cleared on
        // switching off.
        if (leftFlag == 0f)
        {
            leftFlag = 1f;
            fingerIdOne = UICamera.currentTouchID;
        }
        else
        {
            leftFlag = 0f;

            fingerIdOne = -1;
        }
    }

    public void ClickRightGoButton()
    {

        if (rightFlag == 0f)
        {
            rightFlag = 1f;
            fingerIdTwo = UICamera.currentTouchID;
        }
        else
        {
            rightFlag = 0f;
            fingerIdTwo = -1;
        }
    }



    public void ClickSightButton()
    {
        // Ignored while the ShotTarget guide step is running. After a Sight event sent during the
        // RifleSight or OpenSight step, the guide moves on to ShotTarget.
        if (MainGuideManager.Instance.GuideState<MainGuideManager.ShotTarget>())
        {
            return;
        }
        SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Sight);
        if (MainGuideManager.Instance.GuideState<MainGuideManager.RifleSight>() 
            || MainGuideManager.Instance.GuideState<MainGuideManager.OpenSight>())
        {
            MainGuideManager.Instance.StartGuide<MainGuideManager.ShotTarget>();
        }
        
    }

    public void ClickLoadButton()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Load);
    }



    public void ClickShotButton()
    {
        // The first press sends a single Shoot and arms isStartShot, and the second press only
        // disarms it. Non-auto weapons therefore fire once per arming, while Auto weapons keep
        // firing through UpdateShotButton. On non-Android platforms the A key calls this too.
        if (!isStartShot)
        {
            isStartShot = true;
            SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Shoot);
        }
        else
        {
            isStartShot = false;
        }
    }

    /// <summary>
    /// Takes whole minutes out by repeated subtraction and leaves the remainder in seconds. For
    /// example, 135 returns 2 and leaves seconds at 15.
    /// </summary>
    private int SecondToMinute(ref int seconds)
    {
        int minute = 0;
        while (seconds >= 60)
        {
            minute++;
            seconds = seconds - 60;
        }
        return minute;
    }

    private void UpdateGameProgress()
    {
        LevelManager mlm = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        // The shared builder is reused by resetting its Length rather than allocating a new one
        // each frame. The label is only assigned when the text differs.
        stringBuilder.Length = 0;


        float tempTime = mlm.CurrentLevelTime;
        int round = (int)Mathf.Floor(tempTime);

        // Formats mm:ss.hh. For example, 125.437 gives round 125 and hundredths floor(43.7) = 43;
        // minute = 2 and round = 5, which gives "02:05.43".
        int milluscSeconds = (int)Mathf.Floor((tempTime - round) * 100);

        int minute = round / 60;
        round = round - minute * 60;
        stringBuilder.AppendFormat("{0}:{1}.{2}", minute.ToString("D2"), round.ToString("D2"), milluscSeconds.ToString("D2"));

        String timeString = stringBuilder.ToString();
        if (UIGameProggressTime.text != timeString)
        {
            UIGameProggressTime.text = timeString;
        }

        

        // While the displayed time is at or below 00:05 this beeps at most once per second. At 00
        // seconds it pushes nextSoundTime to MaxValue so the beep stops.
        if (minute <= 0 && round <= 5 && Time.time - nextSoundTime >= 1f)
        {
            nextSoundTime = Time.time;
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.UITimeup);
            if (round <= 0)
            {
                nextSoundTime = float.MaxValue;
            }
        }
        // Once vigilance reaches 1 on the first drink-level visit, this schedules StunGrenadeTips
        // by name after 2.5 s. The flag is cleared so the call is scheduled only once; the Invoke
        // string must match the method name.
        if (mlm.CurrentVigilanceTime >= 1f && isStunGrenadeTips)
        {
            if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() == PerformanceManager.PerformanceLevel.Low)
            {
                Invoke("StunGrenadeTips", 2.5f);
            }
            else
            {
                Invoke("StunGrenadeTips", 2.5f);
            }
            isStunGrenadeTips = false;
        }
    }
    private void UpdateShotButton()
    {
        // Resends Shoot each frame only while armed and only for Auto weapons.
        if (isStartShot && player.Weapon.CurrentWeaponData.weaponAction == WeaponData.WeaponAction.Auto)
        {
            SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Shoot);
        }
    }
    private void ShowBulletInfo()
    {
        // Compares only BulletCount, so a change to MaxBullet alone does not refresh the
        // "count/max" text, for example "3/5".
        if (currentBullet != player.Weapon.BulletCount)
        {
            currentBullet = player.Weapon.BulletCount;
            UICurrentBulletLabel.text = player.Weapon.BulletCount.ToString() + "/" + player.Weapon.MaxBullet;
        }

    }
    void Awake()
    {
        // Caches the button components that Update enables and disables. The four GameObject
        // fields must carry a UIButton.
        ShotButton = ShotButtonGameObject.GetComponent<UIButton>();
        LeftGoButton = LeftGoGameObject.GetComponent<UIButton>();
        RightGoButton = RightGoGameObject.GetComponent<UIButton>();
        SightButton = SightButtonGameObject.GetComponent<UIButton>();
        SingletonUnity<PlayerCamera>.Instance.Shake = 0f;
    }

    public void ClickPauseButton()
    {
        GoNextState("UIPause");
    }

    void Start()
    {
        // Also caches the player here so Update has one even if it runs before Enter.
        player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
        player.SightObject = ScopeSight;
    }

    //获取枪口指向最近动物的radiusball的射线上的点
    private Vector3 GetNearPoint(Vector3 p0, Vector3 p1, Vector3 p)
    {
        Vector3 e = p1 - p0;
        float u = Vector3.Dot((p - p0), e);
        float det = Vector3.Dot(e, e);
        float portion = u / det;
        if (portion <= 0)
        {
            return p0;
        }
        else if (portion >= 1)
        {
            return p1;
        }
        else
        {
            return p0 + portion * e;
        }

    }
    private Animal GetNearAnimal()
    {
        // Without the scope raised this only updates the reticle's target state through
        // InSightChange and reports no animal, so the name label clears.
        if (!player.SightState)
        {
            InSightChange();
            return null;
        }
        Camera curcam = SingletonUnity<PlayerCamera>.Instance.camera;
        // Casts a 1000-unit segment through the screen centre. The chosen animal is the one whose
        // centre lies closest to that segment, among animals whose centre is within their own
        // Radius of it. For example, with Radius 2, a gap of 1.5 gives 2.25 < 4, which counts as a
        // hit.
        Ray ray = curcam.ScreenPointToRay(new Vector3(curcam.pixelWidth / 2, curcam.pixelHeight / 2, 0));
        Vector3 startpos = ray.origin;
        Vector3 endpos = ray.origin + ray.direction * 1000;
        List<Animal> animals = ListedUnity<Animal>.ALL;
        float distanceSqr = float.MaxValue;
        Animal minBlenAnimal = null;
        float minDistSqr = float.MaxValue;
        for (int i = 0; i < animals.Count; i++)
        {
            Animal animal = animals[i];
            Vector3 nearpoint = GetNearPoint(startpos, endpos, animal.CenterPosition);
            float distsqr = (nearpoint - animal.CenterPosition).sqrMagnitude;
            if (distsqr < distanceSqr && distsqr < animal.Radius * animal.Radius)
            {
                distanceSqr = distsqr;
                minBlenAnimal = animals[i];
                minDistSqr = (startpos - nearpoint).sqrMagnitude;
            }
        }


        return minBlenAnimal;
    }
    /// <summary>
    /// 判断视角中是否有检索物
    /// </summary>
    private void InSightChange()
    {
        // Only runs in the player's idle state. During the camera's last show the reticle is made
        // fully transparent and no search is done.
        if (player.IdleState)
        {
            PlayerCamera curcam = SingletonUnity<PlayerCamera>.Instance;

            if (curcam.IsDoingLastShow())
            {
                player.Weapon.CurrentSightReticle.Alpha = 0f;
                return;
            }

            Camera camera = curcam.camera;
            Ray ray = camera.ScreenPointToRay(new Vector3(camera.pixelWidth / 2, camera.pixelHeight / 2, 0));
            Vector3 startpos = ray.origin;
            Vector3 endpos = ray.origin + ray.direction * 1000;
            List<Animal> animals = ListedUnity<Animal>.ALL;
            float distanceSqr = float.MaxValue;
            Animal minBlenAnimal = null;
            float minDistSqr = float.MaxValue;
            for (int i = 0; i < animals.Count; i++)
            {
                Animal animal = animals[i];
                Vector3 nearpoint = GetNearPoint(startpos, endpos, animal.CenterPosition);
                float distsqr = (nearpoint - animal.CenterPosition).sqrMagnitude;
                // The allowed gap grows with distance: distance times Mathf.Tan(Angeldeg). A
                // camera-to-animal distance of 50 with a tangent of 0.02 allows a gap of 1.
                float distToCam2Ani = (camera.transform.position - animal.CenterPosition).magnitude;
                float sightApaticy = distToCam2Ani * Mathf.Tan(player.Weapon.CurrentSightReticle.Angeldeg);

                // Only whether any animal qualifies matters, so the loop breaks at the first
                // animal inside that gap.
                if (distsqr < distanceSqr && distsqr < sightApaticy * sightApaticy)
                {
                    minBlenAnimal = animals[i];
                    break;
                }
            }
            player.Weapon.CurrentSightReticle.TargetInSight(minBlenAnimal != null);
        }
    }

    private void ShowAnimaName()
    {
        Animal animal = GetNearAnimal();
        // Rewrites the label only when the nearest animal changes. A missing label reference is
        // skipped, and no animal clears the text.
        if (animal != preAnimal)
        {
            preAnimal = animal;
            if (ShowAnimaNameLabel != null)
            {
                if (animal != null)
                {
                    ShowAnimaNameLabel.text = animal.CurrentAnimalData.GetDisplayName(1);
                }
                else
                {
                    ShowAnimaNameLabel.text = string.Empty;
                }
            }
        }
    }

    private void SetGameHelper()
    {
        LevelData levelData = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;

        // The branches are checked in order and only the first match applies. An unfinished base
        // guide hides almost every control. After that come the auto-shot level, the rifle
        // tutorial, the drink level and the thermal tutorial. Otherwise the drink control stays
        // hidden until the drink guide is done.
        if (!PlayerDataManager.GetBaseGuideState())
        {
            thremaluse = false;
            UIInfraredGameObject.SetActiveRecursively(false);
            UIBatteryGameObject.SetActiveRecursively(false);
            SightButtonGameObject.SetActiveRecursively(false);
            ShotButtonGameObject.SetActiveRecursively(false);
            UIPauseGameObject.SetActiveRecursively(false);

            UIDrinkGameObject.SetActiveRecursively(false);
            UILoadGameObject.SetActiveRecursively(false);

            BulletInfoGameObject.SetActiveRecursively(false);

            AutoShotingGameObject.SetActiveRecursively(false);
        }
        else if (levelData.LevelName == PlayerDataManager.AutoShotName)
        {
            // On the first auto-shot level visit the guide starts after 2 s, and its state is
            // saved at once, so later visits take the else branch.
            if (!PlayerDataManager.GetAutoShotGuideState())
            {
                thremaluse = false;
                MainGuideManager.Instance.StartGuide<MainGuideManager.AutoShotingGuide>(2f);
                PlayerDataManager.SetAutoShotGuideState(true);
                UIInfraredGameObject.SetActiveRecursively(false);
                UIBatteryGameObject.SetActiveRecursively(false);
                UIDrinkGameObject.SetActiveRecursively(false);
                AutoShotingGameObject.SetActiveRecursively(false);
            }
            else
            {
                thremaluse = false;
                UIInfraredGameObject.SetActiveRecursively(false);
                UIBatteryGameObject.SetActiveRecursively(false);
                UIDrinkGameObject.SetActiveRecursively(false);
            }
        }
        else if (!PlayerDataManager.GetRifleGuideState() && levelData.LevelName == PlayerDataManager.RifleHelpName)
        {
            thremaluse = false;
            UIInfraredGameObject.SetActiveRecursively(false);
            UIBatteryGameObject.SetActiveRecursively(false);
            ShotButtonGameObject.SetActiveRecursively(false);
            UIPauseGameObject.SetActiveRecursively(false);

            UIDrinkGameObject.SetActiveRecursively(false);
            UILoadGameObject.SetActiveRecursively(false);

            BulletInfoGameObject.SetActiveRecursively(false);

            AutoShotingGameObject.SetActiveRecursively(false);
            MainGuideManager.Instance.StartGuide<MainGuideManager.RifleSight>();
        }
        else if (levelData.LevelName == PlayerDataManager.DrinkName)
        {
            // On the first drink-level visit the drink control is hidden; StunGrenadeTips brings
            // it back later through isStunGrenadeTips.
            if (!PlayerDataManager.GetDrinkGuideState())
            {
                isStunGrenadeTips = true;
                UIDrinkGameObject.SetActiveRecursively(false);
                UIInfraredGameObject.SetActiveRecursively(false);
                UIBatteryGameObject.SetActiveRecursively(false);
                thremaluse = false;
                PlayerDataManager.SetDrinkGuideState(true);
            }
            else
            {
                UIInfraredGameObject.SetActiveRecursively(false);
                UIBatteryGameObject.SetActiveRecursively(false);
                thremaluse = false;
            }
        }
        else if (!PlayerDataManager.GetThermalGuideState() && levelData.LevelName == PlayerDataManager.ThremalHelpName)
        {
            thremaluse = false;
            // The thermal tutorial marks the sight as draining so InfraredUpdate follows its
            // charge, while leaving the infrared toggle visible.
            player.Weapon.Sight.IsDraing = true;
            SightButtonGameObject.SetActiveRecursively(false);
            UIBatteryGameObject.SetActiveRecursively(false);
            ShotButtonGameObject.SetActiveRecursively(false);
            UIPauseGameObject.SetActiveRecursively(false);

            UIDrinkGameObject.SetActiveRecursively(false);
            UILoadGameObject.SetActiveRecursively(false);

            BulletInfoGameObject.SetActiveRecursively(false);

            AutoShotingGameObject.SetActiveRecursively(false);
            MainGuideManager.Instance.StartGuide<MainGuideManager.UseThermalVision>();
        }
        else if (!PlayerDataManager.GetDrinkGuideState())
        {
            UIDrinkGameObject.SetActiveRecursively(false);
        }

        // Whatever the branch, levels whose animal type is Common disable the drink button.
        if (SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData.animType ==
            AnimalData.AnimalType.Common)
        {
            UIDrinkButton.isEnabled = false;
        }
    }
    private void StunGrenadeTips()
    {
        // Invoke can fire after Exit has hidden the HUD. The active check keeps it from re-showing
        // the drink control or starting the guide then.
        if (gameObject.active)
        {
            UIDrinkGameObject.SetActiveRecursively(true);
            MainGuideManager.Instance.StartGuide<MainGuideManager.AnestheticTips>();
        }
    }

    private void SetTouchEvent()
    {
        // Touches that UICamera.UseTouch reports as used are not taken for the camera. The first
        // remaining Began touch claims fingerId, and later frames send its movement to the camera.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                bool Touching = false;
                Touch[] tStructs = Input.touches;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (!UICamera.UseTouch(tStructs[i].fingerId))
                    {

                        if (fingerId == -1 && tStructs[i].phase == TouchPhase.Began)
                        {
                            Touching = true;
                            fingerId = tStructs[i].fingerId;
                            preTouch = tStructs[i].position;
                        }
                        else if (fingerId == tStructs[i].fingerId)
                        {
                            Touching = true;
                            delta = tStructs[i].position - preTouch;
                            preTouch = tStructs[i].position;
                            // While the game runs at normal speed, a jump larger than 9000 pixels
                            // per second is dropped as a glitch. At 60 fps that limit is 150
                            // pixels in one frame.
                            if (Time.timeScale > 0.5f && delta.magnitude > 9000f * Time.deltaTime)
                            {
                                delta = Vector2.zero;
                            }
                            SingletonUnity<PlayerCamera>.Instance.OnTouchInput(delta);
                            // During the base tutorial, a drag of more than 10 pixels
                            // (sqrMagnitude 100) ends the FingerMove guide step.
                            if (!PlayerDataManager.GetBaseGuideState() && MainGuideManager.Instance.GuideState<MainGuideManager.FingerMove>()
                                && delta.sqrMagnitude > 100f)
                            {
                                MainGuideManager.Instance.EndGuide<MainGuideManager.FingerMove>();
                            }
                            if (tStructs[i].phase == TouchPhase.Ended || tStructs[i].phase == TouchPhase.Canceled)
                            {
                                fingerId = -1;
                                preTouch = Vector2.zero;
                            }
                        }
                    }
                }
                // If the owning finger is absent this frame, or no touch exists, ownership and the
                // stored position are reset so the next Began touch starts fresh.
                if (!Touching)
                {
                    fingerId = -1;
                    preTouch = Vector2.zero;
                }
            }
            else
            {
                fingerId = -1;
                preTouch = Vector2.zero;
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                // Mouse drags only count above the bottom 20% of the screen. The first held frame
                // just stores the position; later frames send the difference.
                if (Input.mousePosition.y > Screen.height * 0.2f)
                {
                    if (preTouch == Vector2.zero)
                    {
                        preTouch = Input.mousePosition;
                    }
                    else
                    {
                        delta = (Vector2)Input.mousePosition - preTouch;
                        preTouch = Input.mousePosition;
                        SingletonUnity<PlayerCamera>.Instance.OnTouchInput(delta);
                        if (!PlayerDataManager.GetBaseGuideState() && MainGuideManager.Instance.GuideState<MainGuideManager.FingerMove>() 
                            && delta.sqrMagnitude > 100f)
                        {
                            MainGuideManager.Instance.EndGuide<MainGuideManager.FingerMove>();
                        }
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                preTouch = Vector2.zero;
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
               
                ClickShotButton();
            }
        }
    }

    /// <summary>
    /// The slider fill is 1 - Charge, so a charge of 0.7 shows 0.3.
    /// </summary>
    private void InfraredUpdate()
    {
        Sight curSight = player.Weapon.Sight;
        if (curSight != null)
        {
            if (curSight.UseBattery || curSight.IsDraing)
            {

                InfraredSlider.fillAmount = 1f - curSight.Charge;
                // While the sight drains and the battery guide is unfinished, a charge at or below
                // 0.35 drops the scope and starts the battery tip. This is re-checked every frame
                // while the condition holds.
                if (curSight.Charge <= 0.35f && !PlayerDataManager.GetBatteryGuideState())
                {
                    if (player.Weapon.IsScopeEnable)
                    {
                        player.SightToIdle(-1f);
                    }
                    MainGuideManager.Instance.StartGuide<MainGuideManager.BatteryUseTips>();
                }
                SetBatteryState(curSight.Charge > 0f);
            }
            else
            {
                InfraredSlider.fillAmount = 1f - curSight.Charge;
                // Without draining, the unusable overlay is only updated while the sight reports
                // isCanUse.
                if (curSight.isCanUse)
                {
                    SetBatteryState(curSight.Charge > 0f);
                }
            }
        }
    }
    void Update()
    {
        // Escape opens pause unless a guide is running, and returns so nothing else runs that
        // frame.
        if (Input.GetKeyDown(KeyCode.Escape) && (!MainGuideManager.Instance.isGuideIng))
        {
           GoNextState("UIPause");
            return;
        }
        if (SingletonUnity<PlayerCamera>.Exists)
        {
            // MoveSpeed is reset to 0 every frame, so movement only continues while exactly one
            // toggle stays on. Right alone sends WalkOne and left alone sends WalkTwo.
            player.MoveSpeed = 0;
            if (leftFlag == 1f && rightFlag == 1f)
            {
                player.MoveSpeed = 0;
            }
            else if (leftFlag == 0f && rightFlag == 1f)
            {
                player.MoveSpeed = 1;
                player.SetTouchEvent(Player.TouchEvent.WalkOne);
            }

            else if (leftFlag == 1f && rightFlag == 0f)
            {
                player.MoveSpeed = -1;
                player.SetTouchEvent(Player.TouchEvent.WalkTwo);
            }
        }
        UpdateAutoInfo();
        UpdateDrinkInfo();
        UpdateBatteryInfo();
        ShowBulletInfo();
        ShowObjectInfo();
        UpdateShotButton();
        SetTouchEvent();
        UpdateGameProgress();
        ShowAnimaName();
        // While scoped or in motion mode the move buttons hide and both toggles clear. The battery
        // and infrared controls are hidden while scoped and shown again once the scope is lowered,
        // provided thremaluse allows them.
        if (player.Weapon.IsScopeEnable || player.IsMotionMode)
        {
            if (LeftGoGameObject.active)
            {
                LeftGoGameObject.active = false;
            }
            if (RightGoGameObject.active)
            {
                RightGoGameObject.active = false;
            }

            rightFlag = 0f;
            leftFlag = 0f;
            if (player.Weapon.IsScopeEnable && thremaluse)
            {
                if (UIBatteryGameObject.active)
                {
                    NGUITools.SetActive(UIBatteryGameObject, false);
                    NGUITools.SetActive(UIInfraredGameObject, false);
                }
            }
            else if (!player.Weapon.IsScopeEnable && thremaluse && !UIBatteryGameObject.active)
            {
                NGUITools.SetActive(UIBatteryGameObject, true);
                NGUITools.SetActive(UIInfraredGameObject, true);
                ShowBatteryInfo(!useBattery);
            }
        }
        else
        {
            if (!player.Weapon.IsScopeEnable && thremaluse && !UIBatteryGameObject.active)
            {
                NGUITools.SetActive(UIBatteryGameObject, true);
                NGUITools.SetActive(UIInfraredGameObject, true);
                ShowBatteryInfo(!useBattery);
            }
            // A blocked direction hides its button and clears its toggle, so the player stops
            // instead of keeping a stale toggle.
            if (player.CanMoveLeft)
            {
                if (!LeftGoGameObject.active)
                {
                    LeftGoGameObject.active = true;
                }
            }
            else
            {
                if (LeftGoGameObject.active)
                {
                    LeftGoGameObject.active = false;
                }
                leftFlag = 0f;
            }

            if (player.CanMoveRight)
            {
                if (!RightGoGameObject.active)
                {
                    RightGoGameObject.active = true;
                }
            }
            else
            {
                if (RightGoGameObject.active)
                {
                    RightGoGameObject.active = false;
                }
                rightFlag = 0f;
            }
        }

        // Combat buttons are disabled during reload or hide states and in SightIdle outside motion
        // mode. The same happens during a sight turn or while the camera disallows moving, and the
        // reticle is hidden.
        if (player.Weapon.CurrentFSMState == Weapon.WeaponState.Reload
            || player.Weapon.CurrentFSMState == Weapon.WeaponState.ReloadIng
            || player.Weapon.CurrentFSMState == Weapon.WeaponState.ReloadEnd

            || player.Weapon.CurrentFSMState == Weapon.WeaponState.Hide
            || player.Weapon.CurrentFSMState == Weapon.WeaponState.HideIng
            || player.Weapon.CurrentFSMState == Weapon.WeaponState.Hided
            || (player.Weapon.CurrentFSMState == Weapon.WeaponState.SightIdle && !player.IsMotionMode)
            || player.PlayerSightTurn || (!SingletonUnity<PlayerCamera>.Instance.AllowMove))
        {
            if (player.Weapon.CurrentFSMState == Weapon.WeaponState.Reload)
            {

                // In the Reload state the shot button is only disabled for External magazines;
                // otherwise it keeps whatever state it already had.
                if (player.Weapon.CurrentMagazineType == WeaponData.MagazineType.External && ShotButton.isEnabled)
                {
                    ShotButton.isEnabled = false;
                }
            }
            else
            {
                if (ShotButton.isEnabled)
                {
                    ShotButton.isEnabled = false;
                }
            }

            if (AutoButton.isEnabled)
            {
                AutoButton.isEnabled = false;
            }
            if (SightButton.isEnabled)
            {
                SightButton.isEnabled = false;
            }
            if (UIReloadButton.isEnabled)
            {
                UIReloadButton.isEnabled = false;
            }
            player.Weapon.CurrentSightReticle.SetVisual(false);
        }
        else
        {
            // Every isEnabled check comes before its write, so a button changes only on a real
            // transition instead of every frame.
            if (!ShotButton.isEnabled)
            {
                ShotButton.isEnabled = true;
            }
            if (!AutoButton.isEnabled)
            {
                AutoButton.isEnabled = true;
            }
            if (!SightButton.isEnabled)
            {
                SightButton.isEnabled = true;
            }
            if (!UIReloadButton.isEnabled)
            {
                UIReloadButton.isEnabled = true;
            }
            player.Weapon.CurrentSightReticle.SetVisual(true);
        }
        // Runs after the button logic each frame to update the charge slider and the unusable
        // overlay.
        InfraredUpdate();

    }
}
