/*
 * Drives the main menu screen: it shows badges, plays the enter and leave animations, starts the
 * first-run guides, sends button clicks on to other screens, and opens the bonus or lottery screen
 * once by itself. Enter and Resume set up the camera, register OnDoAction and call InitMainMenu.
 * They then either check the weapon assets (when coming from UILoadingState) or play an entry
 * animation. PreExit and PreSuspend play the leave animations before Exit and Suspend hide the
 * object and unregister the handler. Update reads the time and isHelp values that InitMainMenu
 * sets, and the two static flags, to decide when one popup opens by itself.
 */
using UnityEngine;

public class UIMainMenuObject : UIObject {
    public GameObject UIAchievementTipsObject;

    public GameObject UIMoreGameTips;

    public GameObject UIDailyBounsTipsObject;

    public GameObject UILotteryTipsObject;

    /// <summary>
    /// Static, so it is shared by every instance and stays set across menu re-entries; once true,
    /// Update no longer opens the lottery by itself.
    /// </summary>
    public static bool isFreeTimesShow = false;

    /// <summary>
    /// Static like isFreeTimesShow; it is set the first time ShowSevenDayBouns runs, whether or not
    /// a reward is due, so the bonus is checked only once.
    /// </summary>
    public static bool isShowBouns = false;

    public GameObject BottomContainer;

    public GameObject CenterContainer;

    public GameObject PlayButtonParentObject;

    public GameObject OutLineEffectObject;

    /// <summary>
    /// True while a main guide is running; it stops Update from opening any popup.
    /// </summary>
    private bool isHelp = false;

    /// <summary>
    /// Time.time at the last InitMainMenu call; Update waits 2 seconds from it.
    /// </summary>
    private float time = 0f;

    /// <summary>
    /// Refreshes the badges and the timer on every Enter and Resume.
    /// </summary>
    private void InitMainMenu() {
        PlayerDataManager.GetFreeDataTimes();
        // Each badge shows only while its source has something pending: an achievement state above
        // 0, a seven-day reward day above -1, or free lottery times above 0.
        NGUITools.SetActive(UIAchievementTipsObject, (Singleton<AchievementManager>.Instance.GetAchievementState() > 0));
        NGUITools.SetActive(UIDailyBounsTipsObject, (PlayerDataManager.GetSevenDayReward() > -1));
        NGUITools.SetActive(UILotteryTipsObject, (PlayerDataManager.GetCurrentFreeTimes() > 0));
        ShowMoreGameTips();
        time = Time.time;
        isHelp = false;
        // The base guide comes before the second guide; at most one starts here, and either one
        // sets isHelp.
        if (!PlayerDataManager.GetBaseGuideState()) {
            isHelp = true;
            MainGuideManager.Instance.StartGuide<MainGuideManager.WaitStart>();
        }
        else if (!PlayerDataManager.GetSecondGuideState()) {
            isHelp = true;
            MainGuideManager.Instance.StartGuide<MainGuideManager.SecondStart>();
        }
        GameManger.Instance.DisableFeatureView();
    }

    private void PlayOutLineEffect() {
        OutLineEffectObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Types 0 and 1 slide the menu in and differ only in the center clip; types 2 and 3 slide it
    /// out and also differ only in the center clip.
    /// </summary>
    private void PlayAnim(int type) {
        switch (type) {
            case 0:
                OutLineEffectObject.SetActiveRecursively(false);
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                // Cancelling first means that repeated entries within 0.5 seconds leave only one
                // pending outline activation.
                CancelInvoke("PlayOutLineEffect");
                Invoke("PlayOutLineEffect", 0.5f);
                break;

            case 1:
                OutLineEffectObject.SetActiveRecursively(false);
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                CancelInvoke("PlayOutLineEffect");
                Invoke("PlayOutLineEffect", 0.5f);
                break;

            case 2:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut");
                // The outline is hidden on the way out and is turned back on only by the Invoke in
                // types 0 and 1.
                OutLineEffectObject.SetActiveRecursively(false);
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;

            case 3:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut2");
                OutLineEffectObject.SetActiveRecursively(false);
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
        }
    }

    public override void Enter(Dorvotra.UI.UIState state, params object[] objects) {
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        SingletonUnity<UIShowWeaponModel>.Instance.SetWeaponActive(false);
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(true);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        InitMainMenu();
        // When coming from the loading screen, the entry animation is skipped and the weapon
        // assets are checked instead.
        if (state is UILoadingState) {
            CheckNecessaryData();
            GameManger.Instance.ShowFullScreen();
        }
        else {
            PlayAnim(0);
        }
        SetAmbientColor(true);
    }

    public override void Resume(Dorvotra.UI.UIState state, params object[] objects) {
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        SingletonUnity<UIShowWeaponModel>.Instance.SetWeaponActive(false);
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(true);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        InitMainMenu();
        if (state is UILoadingState) {
            CheckNecessaryData();
            GameManger.Instance.ShowFullScreen();
        }
        else {
            PlayAnim(1);
        }
        SetAmbientColor(true);
    }

    public override void PreExit(Dorvotra.UI.UIState state, params object[] objects) {
        PlayAnim(2);
    }

    public override void Exit(Dorvotra.UI.UIState state, params object[] objects) {
        NGUITools.SetActive(gameObject, false);
        // Undoes the registration made in Enter and Resume, so clicks are no longer handled while
        // the menu is hidden.
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        SetAmbientColor(false);
    }

    public override void Suspend(Dorvotra.UI.UIState state, params object[] objects) {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        SetAmbientColor(false);
    }

    public override void PreSuspend(Dorvotra.UI.UIState state, params object[] objects) {
        PlayAnim(3);
    }

    public override void Reset(bool isEnable) {
        NGUITools.SetActive(gameObject, !isEnable);
    }

    /// <summary>
    /// Looks up the asset names of both the current weapon and the current vision. If the
    /// AssetManager cannot load either one, it opens the UINecessaryDataDownload dialog; otherwise
    /// it loads the weapon model.
    /// </summary>
    private void CheckNecessaryData() {
        string weaponID = PlayerDataManager.GetCurrentUseWeapon();
        WeaponTableData weaponData = DataManager.GetWeaponTableData(weaponID);
        string weaponAssetName = weaponData.CurrentData.weaponName;

        weaponID = PlayerDataManager.GetCurrentUseVision();
        weaponData = DataManager.GetWeaponTableData(weaponID);
        string visionAssetName = weaponData.CurrentData.weaponName;

        bool necessary = !SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(weaponAssetName) ||
            !SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(visionAssetName);
        if (necessary) {
            SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("UINecessaryDataDownload");
        }
        else {
            LoadWeapon();
        }
    }

    private void LoadWeapon() {
        WeaponTableData data = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());
        // Creates the weapon with both vectors at zero and a factor of 1, then hides it at once,
        // matching the hidden state that Enter sets.
        SingletonUnity<UIShowWeaponModel>.Instance.OnlyCreateWeapon(data, Vector3.zero, Vector3.zero, 1f);
        SingletonUnity<UIShowWeaponModel>.Instance.SetWeaponActive(false);
    }

    private void ShowMoreGameTips() {
        bool flag = false;
        // All three must hold: more than one game played, the more-game tip flag set, and a server
        // time above 0.
        if (PlayerDataManager.GetGameTimes() > 1 && PlayerDataManager.GetMoreGameTips()
            && SingletonDontDestoryUnity<GameManger>.Instance.GetServerTime() > 0) {
            flag = true;
        }
        UIMoreGameTips.SetActiveRecursively(flag);
    }

    /// <summary>
    /// Returns true only when it opened the daily bonus screen, so that Update then skips the
    /// lottery this frame.
    /// </summary>
    private bool ShowSevenDayBouns() {
        if (!isShowBouns) {
            int day = PlayerDataManager.GetSevenDayReward();
            isShowBouns = true;
            if (day > -1) {
                GoNextState("UIDailyBouns", day);
                GameManger.Instance.FlurrySend(GameManger.FlurryDailyBounsEvent,GameManger.FlurryDailyBounsShow,day.ToString());
                return true;
            }
        }
        return false;
    }

    private void ShowLottery() {
        // isFreeTimesShow is set only when the lottery actually opens, so it can still open by
        // itself later once free times appear.
        if (!isFreeTimesShow && PlayerDataManager.GetCurrentFreeTimes() > 0) {
            isFreeTimesShow = true;
            GoNextState("UILottery");
            GameManger.Instance.FlurrySend(GameManger.FlurryLotteryEvent, GameManger.FlurryLotteryShow, "Show");
        }
    }

    public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue) {
        // Clicks are ignored while the inherited guide flag is on.
        if (uiEvent == null || isGuideEnabel)
            return;

        // Buttons are told apart by the name of their GameObject, so renaming a button in the
        // scene stops it from working here.
        string name = uiEvent.gameObject.name;
        switch (name) {
            case "main_menu_play_button_bk":
                // While the base guide is pending, the play button only ends that guide and stays
                // on this screen; once it is done, any pending second guide is ended and the
                // mission screen opens.
                if (!PlayerDataManager.GetBaseGuideState()) {
                    MainGuideManager.Instance.EndGuide<MainGuideManager.WaitStart>();
                }
                else {
                    if (!PlayerDataManager.GetSecondGuideState()) {
                        MainGuideManager.Instance.EndGuide<MainGuideManager.SecondStart>();
                    }
                    GoNextState("UIMainMission");
                }
                break;

            case "main_menu_daily_bouns_button_bk":
                ClickBouns();
                break;

            case "main_menu_lottery_button_bk":
                GoNextState("UILottery");
                GameManger.Instance.FlurrySend(GameManger.FlurryLotteryEvent, GameManger.FlurryLotteryClickEnter, "Click");
                break;

            case "main_menu_more_game_button_bk":
                PlayerDataManager.SetMoreGameTips();
                UIMoreGameTips.SetActiveRecursively(false);
                GameManger.Instance.DirectToMoreGame();
                GameManger.Instance.FlurrySend(GameManger.FlurryMoreGameClick);
                break;

            case "main_menu_achievement_button_bk":
                GoNextState("UIAchievement");
                GameManger.Instance.FlurrySend(GameManger.FlurryAchievementEvent, GameManger.FlurryAchievementEnter, "Enter");
                break;

            case "main_menu_weapon_sales_button_bk":
                // The special store id is 10 plus the number of weeks since the first start; for
                // example, 2 weeks gives id 12. The same week count is saved as the current offer
                // state.
                int id = 10 + PlayerDataManager.GetWeeksFromFirstStartGame();
                PlayerDataManager.SaveCurrentSpecialOfferState(PlayerDataManager.GetWeeksFromFirstStartGame());

                GoNextState("UISpecialStore", id);
                GameManger.Instance.FlurrySend(GameManger.FlurrryWeaponStoreTitle, GameManger.FlurryWeaponStoreEnter, "special_button");
                break;

            case "main_menu_store_button_bk":
                GoNextState("UIStoreIndexMenu");
                break;
        }
    }

    public void ClickBouns() {
        // A value below -1 shows the offline toast and logs FALSE. Any other value, including -1,
        // opens UIDailyBouns with that day and logs TRUE.
        int day = PlayerDataManager.GetSevenDayReward();
        if (day < -1) {
            SingletonUnity<Dorvotra.UI.UIManager>.Instance.Toast("You're currently offline.Please check your connection to claim your bonus.", 2f);
            GameManger.Instance.FlurrySend(GameManger.FlurryDailyBounsEvent, GameManger.FlurryDailyBounsClickEnter, "FALSE");
        }
        else {
            GoNextState("UIDailyBouns", day);
            GameManger.Instance.FlurrySend(GameManger.FlurryDailyBounsEvent, GameManger.FlurryDailyBounsClickEnter, "TRUE");
        }
    }

    private void Update() {
        // Popups open by themselves only after 2 seconds on the menu, with no dialog open and no
        // guide running. For example, with time at 10, the check first passes at a Time.time above
        // 12. The daily bonus takes priority over the lottery.
        if (Time.time - time > 2f && !SingletonUnity<Dorvotra.UI.UIManager>.Instance.IsHaveDialog() && !isHelp) {
            if (!ShowSevenDayBouns()) {
                ShowLottery();
            }
        }
    }
}
