/*
 * Drives the upgrade screen for the item currently in use: a weapon, goggles, or a vehicle. Enter,
 * Resume and SendMessage first call InitUpgradeType, which loads the item's table data, the
 * level-requirement mask and the 3D model. InitItem then builds one pooled list entry for each
 * slot that has upgrade data, and FinishSelect and ShowWeaponInfo fill the detail rows, costs and
 * model preview for the selected slot. OnDoAction sends button clicks to ClickUpgrade,
 * SpeedUpClick, ClickChangeType or ClickGoUpgradeItem; these store new levels in the packed
 * mWeaponState and save it. A pending import is kept in info and redrawn every frame by Update.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dorvotra.UI;
using UnityEngine;
/// <summary>
/// Subclass of UIObject: the UI state machine calls Enter, PreExit then Exit, PreSuspend then
/// Suspend, Resume, SendMessage, and OnDoAction while registered.
/// </summary>
public class UIWeaponUpgradeObject : UIObject
{
    /// <summary>
    /// Callback signature for listeners that want the slot index each time FinishSelect selects a
    /// slot.
    /// </summary>
    public delegate void SelectIndex(int index);
    /// <summary>
    /// Fired at the end of every FinishSelect. Exit, Suspend and SendMessage set it to null, which
    /// drops every subscriber at those points.
    /// </summary>
    public event SelectIndex selectIndex;
    /// <summary>
    /// Upgrade levels of all slots of the shown item packed into one long. InitItem loads it with
    /// GetWeaponState, GetUpgrade(state, slot) reads it, and SetUpgrade returns a changed copy that
    /// is saved under mCurrentShowWeaponName.
    /// </summary>
    private long mWeaponState;

    /// <summary>
    /// Parent of the list entries. InitItem adds children here and calls its UIGrid.Reposition.
    /// </summary>
    public GameObject uiGridObject;
    public UIScrollView uiScrollView;
    public UICenterOnChild uiCenterOnChild;

    /// <summary>
    /// List entries taken from myItemPool, in the same order as the positions in flagArray. Every
    /// path that rebuilds the list returns them with RecyleItem and clears this list first.
    /// </summary>
    List<GameObject> ItemList = new List<GameObject>();
    private ItemPool myItemPool;
    /// <summary>
    /// Table key of the shown item. For types 0–2 InitUpgradeType sets it from PlayerDataManager;
    /// for types 3 and 4 Enter or SendMessage must set it before InitUpgradeType runs.
    /// </summary>
    private string mCurrentShowWeaponName;
    private WeaponTableData mWeaponTableData;
    /// <summary>
    /// Count of slots, out of 12, that have upgrade data. It is also the number of valid entries in
    /// flagArray and ItemList.
    /// </summary>
    private int updateCount = 0;
    /// <summary>
    /// flagArray maps a list position to a slot index, and flagArrayIndex maps a slot back to its
    /// position, or to -1 when the slot has no entry. Example: if only slots 0, 1 and 3 have data,
    /// flagArray starts {0,1,3} and flagArrayIndex[3] is 2, while flagArrayIndex[2] is -1.
    /// </summary>
    private int[] flagArray = new int[12];
    private int[] flagArrayIndex = new int[12];
    /// <summary>
    /// currentindex is the selected slot. currentLevel is that slot's level as read by
    /// ShowWeaponInfo. Enter and ClickChangeType reset currentLevel to -1, and ClickUpgrade ignores
    /// clicks while it is -1.
    /// </summary>
    private int currentindex = -1;
    private int currentLevel = -1;
    /// <summary>
    /// Level context passed to Enter for types 0–2. It is null for the other types and after
    /// SendMessage switches to a different item.
    /// </summary>
    LevelData currentLevelData;
    /// <summary>
    /// Type chosen by the last Enter or SendMessage: 0 weapon, 1 goggles, 2 vehicle, 3 and 4 a
    /// named item. ClickChangeType does not change it.
    /// </summary>
    int upgradeType;

    /// <summary>
    /// Detail-panel widgets for rows 0–6. The Update*Info methods assign each row's icon, caption,
    /// current value and requirement flag by index.
    /// </summary>
    public UILabel[] ItemCurrentLabel;
    public UISprite[] ItemIconSprite;
    public UILabel[] ItemNameLabel;
    public GameObject[] ItemRequireFlagObject;


    /// <summary>
    /// Pending import for the selected slot, filled by isHaveWait's out parameter in
    /// ShowWeaponInfo. While it is non-null, Update redraws the speed-up price and countdown every
    /// frame.
    /// </summary>
    ImportUpdateManager.UpdateWeaponInfo info;

    /// <summary>
    /// Row slots that point at labels inside the list entries. InitItem wires them through
    /// IndexArray, and rows with no matching entry stay null, which is why the non-flagged branches
    /// check for null.
    /// </summary>
    private UILabel[] ListItemCurrentLabel = new UILabel[7];
    private UILabel[] ItemTargetLabel = new UILabel[7];

    public UILabel WeaponNameLabel;
    public UILabel WeaponDescribeLabel;
    public UILabel WeaponAreaLabel;

    /// <summary>
    /// One builder shared by every formatter. Each use sets Length to 0 first, otherwise text from
    /// the previous format would be prepended.
    /// </summary>
    StringBuilder stringBuilder = new StringBuilder(1024);

    /// <summary>
    /// Single-price buy button with its import-time line. UpgradeButtonObject2 below is the
    /// two-price variant. UpdateLabelInfo shows exactly one of them.
    /// </summary>
    public GameObject UpgradeButtonObject1;
    public GameObject UpgradeImportTimeObject;
    public UILabel UpgradeImportTimeLabel;
    public UILabel UpgradeCostOneLabel;
    public UILabel UpgradeOneTipsLabel;
    public UISprite UpgradeOneIconSprite;

    public GameObject UpgradeButtonObject2;
    public GameObject UpgradeImportTimeObject2;
    public UILabel UpgradeImportTimeLabel2;
    public UILabel UpgradeCostTwoLabel1;
    public UILabel UpgradeCostTwoLabel2;

    public UILabel UpgradeFinishLabel;
    public UIButton UpgradeButton;


    /// <summary>
    /// Speed-up panel shown instead of both buy buttons while a slot has a pending import.
    /// </summary>
    public GameObject SpeedButtonInfoObject;
    public UILabel SpeedUpPriceLabel;
    public UILabel SpeedUpShowTimeLabel;

    /// <summary>
    /// Requirement bits from LevelRequireFunc. Each bit gates one detail row: 2 damage, 4
    /// stability, 8 zoom, 64 magazine, 16 goggle duration, 128 damper, 256 spring. It is 0 for
    /// types 3 and 4.
    /// </summary>
    private int mask;
    /// <summary>
    /// Requirement function chosen by type. It is null for types 3 and 4, and UpdateUpgradeState
    /// only calls it while mask &gt; 0, so the null delegate is never invoked from there.
    /// </summary>
    Func<LevelData, int> LevelRequireFunc;

    /// <summary>
    /// Type last applied by InitUpgradeType. It selects the ClickMapIndex row and is swapped into
    /// buttonIndex by ClickChangeType.
    /// </summary>
    int currentType = 0;
    /// <summary>
    /// Placement values handed to UIShowWeaponModel.CreateWeapon every time InitUpgradeType runs.
    /// </summary>
    Vector3 weaponPosition = new Vector3(1.934f,1.0478f,3.2f);
    Vector3 weaponAngel = new Vector3(0.22f, 1.1916f, 0f);
    /// <summary>
    /// Types offered by the two switch buttons, one entry per button. ClickChangeType swaps the
    /// clicked entry with currentType.
    /// </summary>
    int[] buttonIndex = new int[2];
    public UISprite[] UIChangeIconSprite;
    public UILabel[] UIChangeLabel;

    /// <summary>
    /// Chooses boat over truck for type 2. It comes from LevelData.motionBoat, or from objects[1]
    /// when Enter gets a type of 5 or more.
    /// </summary>
    bool isMotionBoat = false;


    /// <summary>
    /// Switch buttons. InitUpgradeType shows both for types 0–2 and hides both for types 3 and 4.
    /// </summary>
    public GameObject ChangeWeaponButtonOneObject;
    public GameObject ChangeWeaponButtonTwoObject;

    /// <summary>
    /// Slot to select on the next InitItem instead of the default choice. It is set from objects[2]
    /// for type 4 or from info.Index in SendMessage, and reset to -1 by Enter and ClickChangeType.
    /// </summary>
    int arriveUpgradeIndex = -1;

    /// <summary>
    /// UIPanel of the scroll view, fetched on first use by ForceShowSelect or UpdateSelectPosition
    /// and then cached.
    /// </summary>
    UIPanel clipPanel;

    /// <summary>
    /// Slot captions indexed by slot number 0–9. They are used as the list entries' names and as
    /// suffixes in upgrade analytics events.
    /// </summary>
    string[] updateName = new string[] 
                                    { 
                                        "Damage", "Stability", "Zoom", "Capacity", "Reload Time", "Quality",
                                        "Duration","Activate Speed",
                                        "Damper", "Spring"
                                    };
    /// <summary>
    /// Effect replayed by PlayParticle over the upgraded part.
    /// </summary>
    public ParticleSystem UpgradeParticleSystem;

    /// <summary>
    /// Receives slot, level and slot count from ShowWeaponInfo.
    /// </summary>
    public LevelInofShow levelInfoShow;
    public GameObject BottomContainer;
    public GameObject CenterContainer;
    public GameObject UpgradeButtonParent;

    /// <summary>
    /// Maps a slot to the detail row whose list labels it supplies. Weapon slots 0–5 go to rows
    /// 1–6, slots 6 and 8 go to row 0, and slots 7 and 9 go to row 1. Weapon row 0 (max damage)
    /// therefore has no list labels.
    /// </summary>
    private int[] IndexArray = new int[] { 1, 2, 3, 4, 5, 6, 0, 1, 0, 1 };

    /// <summary>
    /// Types 0 and 1 slide in and show the top menu and fade; they differ only in the centre clip
    /// (Enter uses 0, Resume uses 1). Types 2 and 3 slide out for PreExit and PreSuspend. Any other
    /// value plays nothing.
    /// </summary>
    private void PlayAnim(int type)
    {
        switch (type)
        {
            case 0:
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn2");

                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 1:
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn");

                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 2:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut");

                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
            case 3:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut2");

                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
        }
    }

    /// <summary>
    /// The pool must exist before Enter or Resume reach InitItem.
    /// </summary>
    void Awake()
    {
        myItemPool = new ItemPool();
    }

    void ShowWeaponName(WeaponData weaponData)
    {
        WeaponNameLabel.text = weaponData.weaponDisplayName;
        // Every '#' in the table description is shown as a comma.
        WeaponDescribeLabel.text = weaponData.description.Replace('#', ',');
        WeaponAreaLabel.text = weaponData.rankRegion;
    }

    /// <summary>
    /// Sets the item name, table data, requirement function and mask for a type, then rebuilds the
    /// 3D model. For an unknown type the switch matches nothing, so the previous table data stays,
    /// yet currentType is still set and the model is recreated.
    /// </summary>
    void InitUpgradeType(int type, LevelData levelData)
    {
        // Both switch buttons are re-shown first, so moving from type 3 or 4 back to types 0–2
        // restores them.
        NGUITools.SetActive(ChangeWeaponButtonOneObject, true);
        NGUITools.SetActive(ChangeWeaponButtonTwoObject, true);
        // Types 0–2 compute mask from levelData. Types 1 and 2 share UpdateOtherState, and type 0
        // uses UpdateLevelGunState.
        switch (type)
        {
            case 0:
                mCurrentShowWeaponName = PlayerDataManager.GetCurrentUseWeapon();
                mWeaponTableData = DataManager.GetWeaponTableData(mCurrentShowWeaponName);
                LevelRequireFunc = Singleton<LevelRequireManager>.Instance.UpdateLevelGunState;
                mask = LevelRequireFunc(levelData);
                break;
            case 1:
                mCurrentShowWeaponName = PlayerDataManager.GetCurrentUseVision();
                mWeaponTableData = DataManager.GetWeaponTableData(mCurrentShowWeaponName);
                LevelRequireFunc = Singleton<LevelRequireManager>.Instance.UpdateOtherState;
                mask = LevelRequireFunc(levelData);
                break;
            case 2:
                if (isMotionBoat)
                {
                    mCurrentShowWeaponName = PlayerDataManager.GetCurrentUseBoat();
                }
                else
                {
                    mCurrentShowWeaponName = PlayerDataManager.GetCurrentUseTruck();
                }
                mWeaponTableData = DataManager.GetWeaponTableData(mCurrentShowWeaponName);
                LevelRequireFunc = Singleton<LevelRequireManager>.Instance.UpdateOtherState;
                mask = LevelRequireFunc(levelData);
                break;
            // Named-item types keep whatever mCurrentShowWeaponName the caller set, have no
            // requirement function and no mask, and hide the switch buttons.
            case 3:
            case 4:
                mWeaponTableData = DataManager.GetWeaponTableData(mCurrentShowWeaponName);
                LevelRequireFunc = null;
                mask = 0;
                NGUITools.SetActive(ChangeWeaponButtonOneObject, false);
                NGUITools.SetActive(ChangeWeaponButtonTwoObject, false);
                break;
        }

        currentType = type;

        // Recreates the displayed model on every call, including each ClickChangeType, Resume and
        // SendMessage.
        SingletonUnity<UIShowWeaponModel>.Instance.CreateWeapon(mWeaponTableData, weaponPosition, weaponAngel, 1f, true);
    }

    /// <summary>
    /// For types 0–2, fills buttonIndex with the two types other than type and sets both switch
    /// buttons' icons and captions. Types 3 and 4 leave buttonIndex and the buttons unchanged.
    /// </summary>
    void InitButtonIndex(int type)
    {
        switch (type)
        {
            case 0:
                buttonIndex[0] = 1;
                buttonIndex[1] = 2;
                UIChangeIconSprite[0].spriteName = "BT_icon_08_goggleupgrade";
                UIChangeLabel[0].text = "Goggles Upgrade";
                UIChangeIconSprite[1].spriteName = "BT_icon_09_transportationupgrade";
                UIChangeLabel[1].text = "Vehicle Upgrade";
                break;
            case 1:
                buttonIndex[0] = 0;
                buttonIndex[1] = 2;
                UIChangeIconSprite[0].spriteName = "BT_icon_07_weaponupgrade";
                UIChangeLabel[0].text = "Weapon Upgrade";
                UIChangeIconSprite[1].spriteName = "BT_icon_09_transportationupgrade";
                UIChangeLabel[1].text = "Vehicle Upgrade";
                break;
            case 2:
                buttonIndex[0] = 0;
                buttonIndex[1] = 1;
                UIChangeIconSprite[0].spriteName = "BT_icon_08_goggleupgrade";
                UIChangeLabel[0].text = "Goggles Upgrade";
                UIChangeIconSprite[1].spriteName = "BT_icon_07_weaponupgrade";
                UIChangeLabel[1].text = "Weapon Upgrade";
                break;
        }
    }

    /// <summary>
    /// Sets icon and caption of switch button index to those of type. ClickChangeType uses it to
    /// show the type that was just swapped in.
    /// </summary>
    void UpdateUpgradeButton(int type, int index)
    {
        switch (type)
        {
            case 0:
                UIChangeIconSprite[index].spriteName = "BT_icon_07_weaponupgrade";
                UIChangeLabel[index].text = "Weapon Upgrade";
                break;
            case 1:
                UIChangeIconSprite[index].spriteName = "BT_icon_08_goggleupgrade";
                UIChangeLabel[index].text = "Goggles Upgrade";
                break;
            case 2:
                UIChangeIconSprite[index].spriteName = "BT_icon_09_transportationupgrade";
                UIChangeLabel[index].text = "Vehicle Upgrade";
                break;
        }
    }

    /// <summary>
    /// Projects a world point through the main camera and re-expresses it in UI-camera units, with
    /// 0,0 at the screen centre.
    /// </summary>
    public Vector3 UpdateDisplayPosition(Vector3 pos)
    {
        Vector3 target = pos;
        Camera camera = Camera.mainCamera;

        // convert to screen coordinates
        Vector3 screen = camera.WorldToScreenPoint( target );

        // convert to NGUI coordinates (0,0 at the center)
        float width = camera.pixelWidth / 2f;
        float height = camera.pixelHeight / 2f;
        // Maps screen pixels to -1..1 on each axis. Example: point (960,270) on a 1920x1080 screen
        // gives delta (0, -0.5).
        Vector2 delta = new Vector2(screen.x / width - 1f, screen.y / height - 1f);

        // Scales by the UI camera's orthographic half-height, and by the aspect ratio for x. With
        // orthographicSize 1 the example above becomes (0, -0.5). z is fixed at -4.
        Vector2 offset = new Vector2(delta.x * UICamera.mainCamera.orthographicSize * UICamera.mainCamera.aspect,
            delta.y * UICamera.mainCamera.orthographicSize);

        return new Vector3(offset.x,offset.y,-4);
    }

    /// <summary>
    /// Moves the effect over the selected part's screen position and restarts it. Enter schedules
    /// this method by its name through Invoke, so renaming it breaks the delayed call for type 4.
    /// </summary>
    void PlayParticle()
    {
        Vector3 pos = SingletonUnity<UIShowWeaponModel>.Instance.GetWeaponBodyPosition(currentindex);
        if (UpgradeParticleSystem != null)
        {
            UpgradeParticleSystem.transform.position = UpdateDisplayPosition(pos);
            // Play(true), then Clear, then Play makes the effect start again from no particles
            // even if a previous run is still playing.
            UpgradeParticleSystem.Play(true);
            UpgradeParticleSystem.Clear();
            UpgradeParticleSystem.Play();
        }
    }

    /// <summary>
    /// Swaps the clicked button's type with the shown type and rebuilds the screen for the type the
    /// button held. Example: currentType 0 and buttonIndex {1,2}; clicking button 1 sets
    /// buttonIndex to {1,0}, labels button 1 as weapon, and loads type 2.
    /// </summary>
    void ClickChangeType(int index)
    {
        int preIndex = buttonIndex[index];
        buttonIndex[index] = currentType;
        UpdateUpgradeButton(currentType,index);
      

        // Must run before InitItem, which reads the new mWeaponTableData and
        // mCurrentShowWeaponName.
        InitUpgradeType(preIndex, currentLevelData);
        // The old entries return to the pool, and currentLevel and arriveUpgradeIndex are reset,
        // so InitItem starts fresh and uses its default selection.
        myItemPool.RecyleItem(ItemList);
        ItemList.Clear();
        currentLevel = -1;
        arriveUpgradeIndex = -1;

        InitItem();
    }

    /// <summary>
    /// Reads objects as: [0] type; for types 0–2, [1] a LevelData; for 3–4, [1] an item name and,
    /// for type 4, [2] an arrival slot; for 5 and up, [1] a bool boat flag, after which the type
    /// becomes 0 with no level data. With no objects it shows type 0 with null level data.
    /// </summary>
    public override void Enter(UIState state, params object[] objects)
    {
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(true);
        SingletonUnity<UIShowWeaponModel>.Instance.SetSmooth(UIShowWeaponModel.LookWeaponState.NULL);


        // Clears state left from an earlier visit before the arguments are read.
        currentLevelData = null;
        currentLevel = -1;
        upgradeType = 0;
        arriveUpgradeIndex = -1;

        if (objects != null && objects.Length > 0)
        {
            upgradeType = (int)objects[0];

            if (upgradeType < 3)
            {
                currentLevelData = (LevelData)objects[1];
                isMotionBoat = currentLevelData.motionBoat;
            }
            else if (upgradeType < 5)
            {
                mCurrentShowWeaponName = (string)objects[1];
                if (upgradeType == 4)
                {
                    arriveUpgradeIndex = (int)objects[2];
                    // Type 4 also replays the upgrade effect one second after entering, on the
                    // slot InitItem selects from arriveUpgradeIndex.
                    Invoke("PlayParticle", 1);
                }
            }
            else
            {
                isMotionBoat = (bool)objects[1];
                upgradeType = 0;
            }

           
        }

        NGUITools.SetActive(this.gameObject, true);
        PlayAnim(0);
        SetTopMenu(objects);
        // Registration is paired with UnRegisterAction in Exit and Suspend, so OnDoAction only
        // sees events while this screen is active.
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);


        // Order matters: InitUpgradeType loads the table data that InitItem scans, and
        // InitButtonIndex uses the same type.
        InitUpgradeType(upgradeType, currentLevelData);

        InitButtonIndex(upgradeType);

        InitItem();


        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
    }

    /// <summary>
    /// Expects an ImportUpdateManager.UpdateWeaponInfo at index 1; index 0 is not read here. It
    /// reloads the screen on the slot named by the info and plays the upgrade effect at once.
    /// </summary>
    public override void SendMessage(params object[] obejcts)
    {
        ImportUpdateManager.UpdateWeaponInfo info = (ImportUpdateManager.UpdateWeaponInfo)obejcts[1];

        // For a different item, level data is dropped and type 4 is forced, so InitUpgradeType
        // loads that item by name without level requirements and hides the switch buttons.
        if (mCurrentShowWeaponName != info.TableName)
        {
            currentLevelData = null;
            upgradeType = 4;
        }

        mCurrentShowWeaponName = info.TableName;
        // Makes the InitItem below select the slot the info refers to.
        arriveUpgradeIndex = info.Index;

        myItemPool.RecyleItem(ItemList);
        ItemList.Clear();
        selectIndex = null;

        InitUpgradeType(upgradeType, currentLevelData);

        InitButtonIndex(upgradeType);

        InitItem();

        PlayParticle();
    }

    /// <summary>
    /// Hides the screen, stops event routing, returns list entries to the pool, drops selectIndex
    /// subscribers and stops the model camera tween.
    /// </summary>
    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        myItemPool.RecyleItem(ItemList);
        ItemList.Clear();
        selectIndex = null;
        SingletonUnity<UIShowWeaponModel>.Instance.StopCameraTween();
    }

    /// <summary>
    /// Plays the slide-out clips before Exit deactivates the object.
    /// </summary>
    public override void PreExit(UIState state, params object[] objects)
    {
        PlayAnim(2);
    }

    /// <summary>
    /// Plays the variant slide-out clip before Suspend deactivates the object.
    /// </summary>
    public override void PreSuspend(UIState state, params object[] objects)
    {
        PlayAnim(3);
    }

    /// <summary>
    /// Rebuilds like Enter but from stored state: upgradeType, currentLevelData,
    /// mCurrentShowWeaponName and arriveUpgradeIndex are reused. Because ClickChangeType does not
    /// change upgradeType, Resume returns to the type from the last Enter or SendMessage.
    /// </summary>
    public override void Resume(UIState state, params object[] objects)
    {
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(true);
        SingletonUnity<UIShowWeaponModel>.Instance.SetSmooth(UIShowWeaponModel.LookWeaponState.NULL);

        NGUITools.SetActive(this.gameObject, true);
        PlayAnim(1);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

        InitUpgradeType(upgradeType, currentLevelData);

        InitButtonIndex(upgradeType);


        InitItem();
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
    }

    /// <summary>
    /// Same teardown as Exit. Resume later rebuilds the list from the stored state.
    /// </summary>
    public override void Suspend(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        myItemPool.RecyleItem(ItemList);
        ItemList.Clear();
        selectIndex = null;

        SingletonUnity<UIShowWeaponModel>.Instance.StopCameraTween();
    }

    /// <summary>
    /// Routes clicks by the clicked GameObject's name, so renaming those objects in the scene stops
    /// their handling. Events without a UIEvent are ignored.
    /// </summary>
    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }

        string eventName = uiEvent.gameObject.name;

        switch (eventName)
        {
            // Button one pays with cost (currency 0) whenever cost is positive, and with cost2
            // otherwise. Both read the next level's data.
            case "weapon_upgrade_one_button_bk":
                WeaponData weaponDataOne = mWeaponTableData.GetUpdateWeaponData(currentindex, currentLevel + 1);
                if (weaponDataOne.cost2 > 0 && weaponDataOne.cost > 0)
                {
                    ClickUpgrade(0);
                }
                else if (weaponDataOne.cost > 0)
                {
                    ClickUpgrade(0);
                }
                else
                {
                    ClickUpgrade(1);
                }
                break;
            // With both prices, button two pays cost2. With only cost, both buttons pay cost. With
            // neither, both try cost2.
            case "weapon_upgrade_two_button_bk":
                WeaponData weaponDataTwo = mWeaponTableData.GetUpdateWeaponData(currentindex, currentLevel + 1);
                if (weaponDataTwo.cost2 > 0 && weaponDataTwo.cost > 0)
                {
                    ClickUpgrade(1);
                }
                else if (weaponDataTwo.cost > 0)
                {
                    ClickUpgrade(0);
                }
                else
                {
                    ClickUpgrade(1);
                }
                break;
            case "weapon_upgrade_speedup_button_bk":
                SpeedUpClick();
                break;

            case "weapon_upgrade_one_type_button_bk":
                ClickChangeType(0);
                break;

            case "weapon_upgrade_two_type_button_bk":
                ClickChangeType(1);
                break;
            // Spritetips1–7 are the detail rows 0–6. ClickGoUpgradeItem turns a row into a slot
            // through ClickMapIndex.
            case "Spritetips1":
                ClickGoUpgradeItem(0);
                break;
            case "Spritetips2":
                ClickGoUpgradeItem(1);
                break;
            case "Spritetips3":
                ClickGoUpgradeItem(2);
                break;
            case "Spritetips4":
                ClickGoUpgradeItem(3);
                break;
            case "Spritetips5":
                ClickGoUpgradeItem(4);
                break;
            case "Spritetips6":
                ClickGoUpgradeItem(5);
                break;
            case "Spritetips7":
                ClickGoUpgradeItem(6);
                break;

        }
    }
    /// <summary>
    /// Per type 0–2, maps a detail row to the slot it selects. For weapons, rows 0 (max damage) and
    /// 1 (damage) both go to slot 0, and rows 2–6 go to slots 1–5. Goggles use slots 6–7 and
    /// vehicles 8–9.
    /// </summary>
    int[][] ClickMapIndex = new int[][]{
      new int[] { 0, 0, 1, 2, 3, 4, 5 },
      new int[] { 6, 7 },
      new int[] { 8, 9 }
    };

    /// <summary>
    /// Selects the mapped slot and scrolls the list so its entry is visible. The slot must have a
    /// list entry, because UpdateSelectPosition indexes ItemList through flagArrayIndex.
    /// </summary>
    void ClickGoUpgradeItem(int index)
    {
        int ii = ClickMapIndex[currentType][index];
        FinishSelect(ii);
        UpdateSelectPosition(ii);
    }

    /// <summary>
    /// Pays the current speed-up price in the second currency and finishes the pending import at
    /// once, using the same apply sequence as NeedImportWeaponPartYes.
    /// </summary>
    public void SpeedUpClick()
    {
        // A negative result is treated as a shortfall; its positive value is passed to the gold
        // menu.
        int coins = PlayerDataManager.UseCoinsTwo(speedCoins);
        if (coins < 0)
        {
            GoNextState("UIGoldMenu", -coins);
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "import_speed_up");
        }
        else
        {
            WeaponData data = mWeaponTableData.GetUpdateWeaponData(currentindex, currentLevel + 1);

            // The pending entry is removed before the level is applied, so the next ShowWeaponInfo
            // no longer finds a wait and hides the speed-up panel.
            Singleton<ImportUpdateManager>.Instance.DeletaWeaponInfo(mWeaponTableData.CurrentData.tableName, currentindex);
            mWeaponState = PlayerDataManager.SetUpgrade(mWeaponState, currentindex, (currentLevel + 1));
            PlayerDataManager.SaveWeaponState(mCurrentShowWeaponName, mWeaponState);
            // The local level is advanced to match the saved state. UpdateUpgradeState may then
            // move the selection to another slot, and ShowWeaponInfo redraws whatever slot is
            // selected afterwards.
            currentLevel++;
            UpdateUpgradeState();

            ShowWeaponInfo(currentindex,mask);

            Singleton<AchievementManager>.Instance.AddAchievementUpgradeWeapon(mWeaponTableData);
            PlayParticle();

            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryWeaponUpgradeTitle, "import_time_click", mCurrentShowWeaponName);
        }
    }

    /// <summary>
    /// Picks the detail layout from the item's weaponType: ORV uses the vehicle rows, TVG the
    /// goggle rows, and every other type the weapon rows. weaponData is the next level's data,
    /// shown as increments, or null at max level.
    /// </summary>
    public void UpdateShowWeaponInfo(WeaponData currentData, WeaponData weaponData,int needMask, LevelData levelData)
    {
        switch (currentData.weaponType)
        {
            case WeaponData.WeaponType.ORV:
                UpdateCarInfo(currentData, weaponData, needMask, levelData);
                break;

            case WeaponData.WeaponType.TVG:
                UpdateVisionInfo(currentData, weaponData, needMask, levelData);
                break;

            default:
               UpdateWeaponInfo(currentData, weaponData, needMask, levelData);
               break;
        }
    }

    /// <summary>
    /// Fills rows 0 (duration, batteryLife) and 1 (activate speed, PutOnTime) and blanks rows 2–6.
    /// Each row writes three labels: the list entry's target, the list entry's value with
    /// increment, and the panel's current value.
    /// </summary>
    public void UpdateVisionInfo(WeaponData currentData, WeaponData weaponData, int needMask, LevelData levelData)
    {
        ItemIconSprite[0].spriteName = "UI_infoicon_Thermaltime";
        ItemNameLabel[0].text = "Duration";

        ItemIconSprite[1].spriteName = "UI_infoicon_takeon";
        ItemNameLabel[1].text = "Activate Speed";

        // Clears leftovers from a weapon layout that used these rows before.
        ItemCurrentLabel[2].text = string.Empty;
        ItemCurrentLabel[3].text = string.Empty;
        ItemCurrentLabel[4].text = string.Empty;
        ItemCurrentLabel[5].text = string.Empty;
        ItemCurrentLabel[6].text = string.Empty;

        ItemIconSprite[2].spriteName = string.Empty;
        ItemIconSprite[3].spriteName = string.Empty;
        ItemIconSprite[4].spriteName = string.Empty;
        ItemIconSprite[5].spriteName = string.Empty;
        ItemIconSprite[6].spriteName = string.Empty;

        ItemNameLabel[2].text = string.Empty;
        ItemNameLabel[3].text = string.Empty;
        ItemNameLabel[4].text = string.Empty;
        ItemNameLabel[5].text = string.Empty;
        ItemNameLabel[6].text = string.Empty;

        stringBuilder.Length = 0;

        int index = flagArrayIndex[currentindex];

        // When the mask requires duration, the current value is drawn with an ff0000 colour tag,
        // the target comes from requireTypeFourValue, and the requirement flag is shown.
        if ((needMask & 16) != 0)
        {
            stringBuilder.AppendFormat("[ffd200]{0}[-]", levelData.requireTypeFourValue);
            ItemTargetLabel[0].text = stringBuilder.ToString();


            stringBuilder.Length = 0;

            // The increment is shown only when positive. Example: current 30 with next 5 gives
            // "30" then a green "+5".
            if (weaponData != null && weaponData.batteryLife > 0)
            {
                stringBuilder.AppendFormat("[ff0000]{0}[-][65ea37]+{1}[-]", currentData.batteryLife,weaponData.batteryLife);
            }
            else
            {
                stringBuilder.AppendFormat("[ff0000]{0}[-]", currentData.batteryLife);
            }

            ListItemCurrentLabel[0].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[ff0000]{0}[-]", currentData.batteryLife);
            ItemCurrentLabel[0].text = stringBuilder.ToString();

            NGUITools.SetActive(ItemRequireFlagObject[0], true);
        }
        else
        {
            // Without the requirement bit, a target is still shown when the level data names a
            // type-four requirement.
            if (levelData != null && (!string.IsNullOrEmpty(levelData.requireTypeFour)))
            {
                stringBuilder.AppendFormat("[ffd200]{0}[-]", levelData.requireTypeThirdValue);
                ItemTargetLabel[0].text = stringBuilder.ToString();
            }
            else
            {
                ItemTargetLabel[0].text = string.Empty;

            }
            stringBuilder.Length = 0;

            if (weaponData != null && weaponData.batteryLife > 0)
            {
                stringBuilder.AppendFormat("{0}[65ea37]+{1}[-]", currentData.batteryLife, weaponData.batteryLife);
            }
            else
            {
                stringBuilder.AppendFormat("{0}", currentData.batteryLife);
            }
            ListItemCurrentLabel[0].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[000000]{0}[-]", currentData.batteryLife);
            ItemCurrentLabel[0].text = stringBuilder.ToString();

            NGUITools.SetActive(ItemRequireFlagObject[0], false);
        }

        stringBuilder.Length = 0;

        {
            // Activate speed never shows a target or a requirement flag.
            ItemTargetLabel[1].text = string.Empty;
            stringBuilder.Length = 0;

            // A negative PutOnTime is an improvement and is printed as a positive amount after a
            // minus sign. Example: current 2 and next -0.5 give "2s" then "-0.5s".
            if (weaponData != null && weaponData.PutOnTime < 0)
            {
                stringBuilder.AppendFormat("{0}s[65ea37]-{1}s[-]", currentData.PutOnTime, -weaponData.PutOnTime);
            }
            else
            {
                stringBuilder.AppendFormat("{0}s", currentData.PutOnTime);
            }

            ListItemCurrentLabel[1].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[000000]{0}s[-]", currentData.PutOnTime);

            ItemCurrentLabel[1].text = stringBuilder.ToString();
            NGUITools.SetActive(ItemRequireFlagObject[1], false);
        }

        // Rows 2–6 have no content in this layout, so their flags are hidden.
        NGUITools.SetActive(ItemRequireFlagObject[2], false);
        NGUITools.SetActive(ItemRequireFlagObject[3], false);
        NGUITools.SetActive(ItemRequireFlagObject[4], false);
        NGUITools.SetActive(ItemRequireFlagObject[5], false);
        NGUITools.SetActive(ItemRequireFlagObject[6], false);
    }


    /// <summary>
    /// Fills rows 0 (damper, from shock) and 1 (spring, from frequency) and blanks rows 2–6. Both
    /// are shown as 1 minus the value, as a percentage.
    /// </summary>
    public void UpdateCarInfo(WeaponData currentData, WeaponData weaponData, int needMask, LevelData levelData)
    {
        ItemIconSprite[0].spriteName = "UI_infoicon_carbalence";
        ItemNameLabel[0].text = "Damper";

        ItemIconSprite[1].spriteName = "UI_infoicon_carsmooth";
        ItemNameLabel[1].text = "Spring";
       
        ItemCurrentLabel[2].text = string.Empty;
        ItemCurrentLabel[3].text = string.Empty;
        ItemCurrentLabel[4].text = string.Empty;
        ItemCurrentLabel[5].text = string.Empty;
        ItemCurrentLabel[6].text = string.Empty;

        ItemIconSprite[2].spriteName = string.Empty;
        ItemIconSprite[3].spriteName = string.Empty;
        ItemIconSprite[4].spriteName = string.Empty;
        ItemIconSprite[5].spriteName = string.Empty;
        ItemIconSprite[6].spriteName = string.Empty;

        ItemNameLabel[2].text = string.Empty;
        ItemNameLabel[3].text = string.Empty;
        ItemNameLabel[4].text = string.Empty;
        ItemNameLabel[5].text = string.Empty;
        ItemNameLabel[6].text = string.Empty;

        stringBuilder.Length = 0;

        NGUITools.SetActive(ItemRequireFlagObject[0], false);

        int index = flagArrayIndex[currentindex];

        // Damper requirement bit. The current value is drawn red and the target comes from
        // requireTypeFourValue.
        if ((needMask & 128) != 0)
        {
            stringBuilder.AppendFormat("[ffd200]{0:p0}[-]", levelData.requireTypeFourValue);
            ItemTargetLabel[0].text = stringBuilder.ToString();


            stringBuilder.Length = 0;

            // A negative next-level shock raises the shown percentage, so it is printed negated.
            // Example: shock 0.3 and next -0.05 show 0.7 and 0.05, i.e. 70 and 5 percent.
            if (weaponData != null && weaponData.shock < 0)
            {
                stringBuilder.AppendFormat("[ff0000]{0:p0}[-][65ea37]+{1:p0}[-]",
                    1f - currentData.shock, -weaponData.shock);
            }
            else
            {
                stringBuilder.AppendFormat("[ff0000]{0:p0}[-]", 1f - currentData.shock);
            }

            ListItemCurrentLabel[0].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[ff0000]{0:p0}[-]", 1f - currentData.shock);
            ItemCurrentLabel[0].text = stringBuilder.ToString();

            NGUITools.SetActive(ItemRequireFlagObject[0], true);
        }
        else
        {
            if (levelData != null && (!string.IsNullOrEmpty(levelData.requireTypeFour)))
            {
                stringBuilder.AppendFormat("[ffd200]{0:p0}[-]", levelData.requireTypeFourValue);
                ItemTargetLabel[0].text = stringBuilder.ToString();
            }
            else
            {
                ItemTargetLabel[0].text = string.Empty;

            }
            stringBuilder.Length = 0;

            if (weaponData != null && weaponData.shock < 0)
            {
                stringBuilder.AppendFormat("{0:p0}[65ea37]+{1:p0}[-]", 1f - currentData.shock,
                    -weaponData.shock);
            }
            else
            {
                stringBuilder.AppendFormat("{0:p0}", 1f - currentData.shock);
            }
           
            ListItemCurrentLabel[0].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[000000]{0:p0}[-]", 1f - currentData.shock);
            ItemCurrentLabel[0].text = stringBuilder.ToString();

            NGUITools.SetActive(ItemRequireFlagObject[0], false);
        }

        stringBuilder.Length = 0;

        // Spring requirement bit, laid out the same way as the damper row.
        if ((needMask & 256) != 0)
        {
            stringBuilder.AppendFormat("[ffd200]{0:p0}[-]", levelData.requireTypeFourValue);
            ItemTargetLabel[1].text = stringBuilder.ToString();

            stringBuilder.Length = 0;

            // A negative next-level frequency is shown negated as a gain on the 1 minus frequency
            // percentage.
            if (weaponData != null && weaponData.frequency < 0)
            {
                stringBuilder.AppendFormat("[ff0000]{0:p0}[-][65ea37]+{1:p0}[-]", 1f - currentData.frequency,
                    -weaponData.frequency);
            }
            else
            {
                stringBuilder.AppendFormat("[ff0000]{0:p0}[-]", 1f - currentData.frequency);
            }

            ListItemCurrentLabel[1].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[ff0000]{0:p0}[-]", 1f - currentData.frequency);
            ItemCurrentLabel[1].text = stringBuilder.ToString();

            NGUITools.SetActive(ItemRequireFlagObject[1], true);
        }
        else
        {
            if (levelData != null && (!string.IsNullOrEmpty(levelData.requireTypeFour)))
            {
                stringBuilder.AppendFormat("[ffd200]{0:p0}[-]", levelData.requireTypeFourValue);
                ItemTargetLabel[1].text = stringBuilder.ToString();
            }
            else
            {
                ItemTargetLabel[1].text = string.Empty;

            }
            stringBuilder.Length = 0;

            if (weaponData != null && weaponData.frequency < 0)
            {
                stringBuilder.AppendFormat("{0:p0}[65ea37]+{1:p0}[-]", 1f - currentData.frequency,
                    -weaponData.frequency);
            }
            else
            {
                stringBuilder.AppendFormat("{0:p0}", 1f - currentData.frequency);
            }
            
            ListItemCurrentLabel[1].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[000000]{0:p0}[-]", 1f - currentData.frequency);

            ItemCurrentLabel[1].text = stringBuilder.ToString();
            NGUITools.SetActive(ItemRequireFlagObject[1], false);
        }

        // Rows 2–6 stay empty for vehicles.
        NGUITools.SetActive(ItemRequireFlagObject[2], false);
        NGUITools.SetActive(ItemRequireFlagObject[3], false);
        NGUITools.SetActive(ItemRequireFlagObject[4], false);
        NGUITools.SetActive(ItemRequireFlagObject[5], false);
        NGUITools.SetActive(ItemRequireFlagObject[6], false);
    }


    /// <summary>
    /// Fills all seven weapon rows. Max damage has no requirement or list entry. Damage, stability,
    /// zoom and magazine can be flagged by mask bits 2, 4, 8 and 64. Reload time is derived from
    /// timing fields, and quality is a percentage.
    /// </summary>
    public void UpdateWeaponInfo(WeaponData currentData,WeaponData weaponData, int needMask, LevelData levelData)
    {
        ItemIconSprite[0].spriteName = "UI_infoicon_damage_max";
        ItemNameLabel[0].text = "Max Damage";

        ItemIconSprite[1].spriteName = "UI_infoicon_damage";
        ItemNameLabel[1].text = "Damage";

        ItemIconSprite[2].spriteName = "UI_infoicon_stability";
        ItemNameLabel[2].text = "Stability";

        ItemIconSprite[3].spriteName = "UI_infoicon_zoom";
        ItemNameLabel[3].text = "Zoom";

        ItemIconSprite[4].spriteName = "UI_infoicon_magzinesize";
        ItemNameLabel[4].text = "Magazine";

        ItemIconSprite[5].spriteName = "UI_infoicon_reloadtime";
        ItemNameLabel[5].text = "Reload Time";

        ItemIconSprite[6].spriteName = "UI_infoicon_damagearea";
        ItemNameLabel[6].text = "Quality";

        //maxdamage
        stringBuilder.Length = 0;
        // Max damage only shows its current value in the panel.
        stringBuilder.AppendFormat("[000000]{0}[-]", currentData.maxDamage);
        ItemCurrentLabel[0].text = stringBuilder.ToString();

        NGUITools.SetActive(ItemRequireFlagObject[0], false);


        int index = flagArrayIndex[currentindex];

        //damage
        stringBuilder.Length = 0;
        // Damage requirement: target from requireTypeOneValue, current value red, and the
        // requirement flag shown.
        if ((needMask & 2) != 0)
        {
            stringBuilder.AppendFormat("[ffd200]{0}[-]", levelData.requireTypeOneValue);
            ItemTargetLabel[1].text = stringBuilder.ToString();

            stringBuilder.Length = 0;

            // The increment appears only for a positive next-level damage.
            if (weaponData != null && weaponData.damage > 0)
            {
                stringBuilder.AppendFormat("[ff0000]{0}[-][65ea37]+{1}[-]", currentData.damage,weaponData.damage);
            }
            else
            {
                stringBuilder.AppendFormat("[ff0000]{0}[-]", currentData.damage);
            }

            ListItemCurrentLabel[1].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[ff0000]{0}[-]", currentData.damage);
            ItemCurrentLabel[1].text = stringBuilder.ToString();

            NGUITools.SetActive(ItemRequireFlagObject[1], true);
        }
        else
        {
            // Non-flagged rows still show a target when the level names that requirement. The null
            // checks cover rows whose list labels InitItem left unset.
            if (levelData != null && (!string.IsNullOrEmpty(levelData.requireTypeOne)))
            {
                stringBuilder.AppendFormat("[ffd200]{0}[-]", levelData.requireTypeOneValue);

                if (ItemTargetLabel[1] != null)
                {
                    ItemTargetLabel[1].text = stringBuilder.ToString();
                }
            }
            else if (ItemTargetLabel[1] != null)
            {
                ItemTargetLabel[1].text = string.Empty;

            }
            stringBuilder.Length = 0;

            if (weaponData != null && weaponData.damage > 0)
            {
                stringBuilder.AppendFormat("{0}[65ea37]+{1}[-]", currentData.damage,weaponData.damage);
            }
            else
            {
                stringBuilder.AppendFormat("{0}", currentData.damage);
            }

            if (ListItemCurrentLabel[1] != null)
            {
                ListItemCurrentLabel[1].text = stringBuilder.ToString(); 
            }

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[000000]{0}[-]", currentData.damage);
            ItemCurrentLabel[1].text = stringBuilder.ToString();

            NGUITools.SetActive(ItemRequireFlagObject[1], false);
        }

        stringBuilder.Length = 0;

        //stability
        if ((needMask & 4) != 0)
        {
            // Stability is shown as 1 minus Shake, and the target as 1 minus requireTypeTwoValue.
            // Example: a requireTypeTwoValue of 0.2 shows 0.8, i.e. 80 percent.
            stringBuilder.AppendFormat("[ffd200]{0:p0}[-]", 1f - levelData.requireTypeTwoValue);
            ItemTargetLabel[2].text = stringBuilder.ToString();

            stringBuilder.Length = 0;

            // A lower Shake is better, so a negative next-level value is shown negated as a gain.
            if (weaponData != null && weaponData.Shake < 0)
            {
                stringBuilder.AppendFormat("[ff0000]{0:p0}[-][65ea37]+{1:p0}[-]",
                    1f - currentData.Shake, -weaponData.Shake);
            }
            else
            {
                stringBuilder.AppendFormat("[ff0000]{0:p0}[-]", 1f - currentData.Shake);
            }
            
            ListItemCurrentLabel[2].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[ff0000]{0:p0}[-]", 1f - currentData.Shake);
            ItemCurrentLabel[2].text = stringBuilder.ToString();
            NGUITools.SetActive(ItemRequireFlagObject[2], true);
        }
        else
        {
            if (levelData != null && (!string.IsNullOrEmpty(levelData.requireTypeTwo)))
            {
                stringBuilder.AppendFormat("[ffd200]{0:p0}[-]", 1f - levelData.requireTypeTwoValue);

                if (ItemTargetLabel[2] != null)
                {
                    ItemTargetLabel[2].text = stringBuilder.ToString();
                }
            }
            else if (ItemTargetLabel[2] != null)
            {
                ItemTargetLabel[2].text = string.Empty;

            }
            stringBuilder.Length = 0;

            if (weaponData != null && weaponData.Shake < 0)
            {
                stringBuilder.AppendFormat("{0:p0}[65ea37]+{1:p0}[-]",
                    1f - currentData.Shake, -weaponData.Shake);
            }
            else
            {
                stringBuilder.AppendFormat("{0:p0}", 1f - currentData.Shake);
            }
            
            if (ListItemCurrentLabel[2] != null)
            {
                ListItemCurrentLabel[2].text = stringBuilder.ToString();
            }

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[000000]{0:p0}[-]", 1f - currentData.Shake);
            ItemCurrentLabel[2].text = stringBuilder.ToString();

            NGUITools.SetActive(ItemRequireFlagObject[2], false);
        }

        stringBuilder.Length = 0;

        //zoom
        if ((needMask & 8) != 0)
        {
            // Zoom requirement uses maxPower and requireTypeThirdValue.
            stringBuilder.AppendFormat("[ffd200]{0}[-]", levelData.requireTypeThirdValue);
            ItemTargetLabel[3].text = stringBuilder.ToString();

            stringBuilder.Length = 0;

            if (weaponData != null && weaponData.maxPower > 0)
            {
                stringBuilder.AppendFormat("[ff0000]{0}[-][65ea37]+{1}[-]", currentData.maxPower,weaponData.maxPower);
            }
            else
            {
                stringBuilder.AppendFormat("[ff0000]{0}[-]", currentData.maxPower);
            }
           
            ListItemCurrentLabel[3].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[ff0000]{0}[-]", currentData.maxPower);
            ItemCurrentLabel[3].text = stringBuilder.ToString();

            NGUITools.SetActive(ItemRequireFlagObject[3], true);
        }
        else
        {
            // Zoom and magazine share requireTypeThird. isMagazineRequire decides which of the two
            // rows shows the target; false means zoom.
            if (levelData != null && (!string.IsNullOrEmpty(levelData.requireTypeThird))
                && levelData.isMagazineRequire == false)
            {
                stringBuilder.AppendFormat("[ffd200]{0}[-]", levelData.requireTypeThirdValue);

                if (ItemTargetLabel[3] != null)
                {
                    ItemTargetLabel[3].text = stringBuilder.ToString();
                }
            }
            else if (ItemTargetLabel[3] != null)
            {
                ItemTargetLabel[3].text = string.Empty;

            }
            stringBuilder.Length = 0;

            if (weaponData != null && weaponData.maxPower > 0)
            {
                stringBuilder.AppendFormat("{0}[65ea37]+{1}[-]", currentData.maxPower,weaponData.maxPower);
            }
            else
            {
                stringBuilder.AppendFormat("{0}", currentData.maxPower);
            }
           
            if (ListItemCurrentLabel[3] != null)
            {
                ListItemCurrentLabel[3].text = stringBuilder.ToString();
            }

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[000000]{0}[-]", currentData.maxPower);
            ItemCurrentLabel[3].text = stringBuilder.ToString();
            NGUITools.SetActive(ItemRequireFlagObject[3], false);
        }

        stringBuilder.Length = 0;

        //capacity
        if ((needMask & 64) != 0)
        {
            // Magazine requirement uses magazineCapacity and the same requireTypeThirdValue as
            // zoom.
            stringBuilder.AppendFormat("[ffd200]{0}[-]", levelData.requireTypeThirdValue);
            ItemTargetLabel[4].text = stringBuilder.ToString();

            stringBuilder.Length = 0;

            if (weaponData != null && weaponData.magazineCapacity > 0)
            {
                stringBuilder.AppendFormat("[ff0000]{0}[-][65ea37]+{1}[-]", currentData.magazineCapacity, weaponData.magazineCapacity);
            }
            else
            {
                stringBuilder.AppendFormat("[ff0000]{0}[-]", currentData.magazineCapacity);
            }
          
            ListItemCurrentLabel[4].text = stringBuilder.ToString();

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[ff0000]{0}[-]", currentData.magazineCapacity);
            ItemCurrentLabel[4].text = stringBuilder.ToString();
            NGUITools.SetActive(ItemRequireFlagObject[4], true);
        }
        else
        {
            // This branch shows the shared type-three target here only when isMagazineRequire is
            // true.
            if (levelData != null && (!string.IsNullOrEmpty(levelData.requireTypeThird)) 
                && levelData.isMagazineRequire == true)
            {
                stringBuilder.AppendFormat("[ffd200]{0}[-]", levelData.requireTypeThirdValue);

                if (ItemTargetLabel[4] != null)
                {
                    ItemTargetLabel[4].text = stringBuilder.ToString();
                }
            }
            else if (ItemTargetLabel[4] != null)
            {
                ItemTargetLabel[4].text = string.Empty;

            }
            stringBuilder.Length = 0;

            if (weaponData != null && weaponData.magazineCapacity > 0)
            {
                stringBuilder.AppendFormat("{0}[65ea37]+{1}[-]", currentData.magazineCapacity, weaponData.magazineCapacity);
            }
            else
            {
                stringBuilder.AppendFormat("{0}", currentData.magazineCapacity);
            }
            
            if (ListItemCurrentLabel[4] != null)
            {
                ListItemCurrentLabel[4].text = stringBuilder.ToString();
            }

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[000000]{0}[-]", currentData.magazineCapacity);
            ItemCurrentLabel[4].text = stringBuilder.ToString();

            NGUITools.SetActive(ItemRequireFlagObject[4], false);
        }

        stringBuilder.Length = 0;

        //reload
        if (weaponData != null)
        {
            // Reload time is never flagged and has no target.
            if (ItemTargetLabel[5] != null)
            {
                ItemTargetLabel[5].text = string.Empty;
            }
            
            // External magazine: one loop plus rechamber, divided by loadSpeed.
            if (currentData.magazinType == WeaponData.MagazineType.External)
            {
                float oldReloadTime = (currentData.loadLoopTime + currentData.rechamberTime)
                    / currentData.loadSpeed;

                // This is the time saved, not the new time. Example: loop 1.5, rechamber 0.5,
                // speed 1 give 2.0; a next loadSpeed of 0.25 gives 2.0 × 0.25 / 1.25 = 0.4, which
                // equals 2.0 − 2.0/1.25.
                float newReloadTime = oldReloadTime * (weaponData.loadSpeed / (weaponData.loadSpeed + currentData.loadSpeed));

                // No increment is shown when the saving is zero or equals the whole time, for
                // example when the next loadSpeed adds nothing.
                if ( oldReloadTime != newReloadTime && newReloadTime > 0f)
                {
                    stringBuilder.AppendFormat("{0:F2}S[65ea37]-{1:F2}s[-]",oldReloadTime,newReloadTime);
                }
                else
                {
                    stringBuilder.AppendFormat("{0:F2}s", oldReloadTime);
                }
                
                if (ListItemCurrentLabel[5] != null)
                {
                    ListItemCurrentLabel[5].text = stringBuilder.ToString();   
                }
                
                stringBuilder.Length = 0;
                stringBuilder.AppendFormat("[000000]{0:F2}s[-]", oldReloadTime);
                ItemCurrentLabel[5].text = stringBuilder.ToString();

               NGUITools.SetActive(ItemRequireFlagObject[5], false);
            }
            else
            {
                // Other magazines reload round by round: start + end + loop × capacity +
                // rechamber, divided by loadSpeed.
                float oldReloadTime = currentData.loadStartTime + currentData.loadEndTime + currentData.loadLoopTime * (currentData.magazineCapacity)
                    + currentData.rechamberTime;
                oldReloadTime /= currentData.loadSpeed;

                // The next level adds both capacity and speed. Example: start 0.5, end 0.5, loop
                // 0.5, capacity 4, speed 1 give 3.0; adding 1 round gives 3.5, so "+0.50s".
                float newReloadTime = currentData.loadStartTime + currentData.loadEndTime + currentData.loadLoopTime * (currentData.magazineCapacity + weaponData.magazineCapacity)
                    + currentData.rechamberTime;

                newReloadTime /= weaponData.loadSpeed + currentData.loadSpeed;

                float delyTime = newReloadTime - oldReloadTime;

                // Changes of 0.001 s or less are treated as none. Otherwise the sign chooses
                // between "+" and "-".
                if (Mathf.Abs(delyTime) > 0.0010f)
                {
                    if (delyTime > 0f)
                    {
                        stringBuilder.AppendFormat("{0:F2}S[65ea37]+{1:F2}s[-]", oldReloadTime, delyTime);
                    }
                    else
                    {
                        stringBuilder.AppendFormat("{0:F2}S[65ea37]-{1:F2}s[-]", oldReloadTime, -delyTime);
                    }
                }
                else
                {
                    stringBuilder.AppendFormat("{0:F2}s", oldReloadTime);
                }


                if (ListItemCurrentLabel[5] != null)
                {
                    ListItemCurrentLabel[5].text = stringBuilder.ToString();
                }

                stringBuilder.Length = 0;
                stringBuilder.AppendFormat("[000000]{0:F2}s[-]", oldReloadTime);
                ItemCurrentLabel[5].text = stringBuilder.ToString();
                NGUITools.SetActive(ItemRequireFlagObject[5], false);
            }
        }
        else
        {
            // At max level only the current reload time is shown, with the same two formulas.
            stringBuilder.Length = 0;

            if (ItemTargetLabel[5] != null)
            {
                ItemTargetLabel[5].text = string.Empty;
            }

            float reloadTime = 0;

            if (currentData.magazinType == WeaponData.MagazineType.External)
            {
                 reloadTime = currentData.loadLoopTime + currentData.rechamberTime;

                reloadTime /= currentData.loadSpeed;

                stringBuilder.AppendFormat("{0:F2}s", reloadTime);
            }
            else
            {
                 reloadTime = currentData.loadStartTime + currentData.loadEndTime + currentData.loadLoopTime * currentData.magazineCapacity
                    + currentData.rechamberTime;
                reloadTime /= currentData.loadSpeed;

                stringBuilder.AppendFormat("{0:F2}s", reloadTime);
            }

            if (ListItemCurrentLabel[5] != null)
            {
                ListItemCurrentLabel[5].text = stringBuilder.ToString();
            }

            stringBuilder.Length = 0;
            stringBuilder.AppendFormat("[000000]{0:F2}s[-]", reloadTime);

            ItemCurrentLabel[5].text = stringBuilder.ToString();
            NGUITools.SetActive(ItemRequireFlagObject[5], false);
        }

        stringBuilder.Length = 0;

        if (ItemTargetLabel[6] != null)
        {
            ItemTargetLabel[6].text = string.Empty;
        }

        stringBuilder.Length = 0;

        // Quality is never flagged. Its increment is shown only when the next level's Quality is
        // positive.
        if (weaponData != null && weaponData.Quality > 0)
        {
            stringBuilder.AppendFormat("{0:p0}[65ea37]+{1:p0}[-]", currentData.Quality,weaponData.Quality);
        }
        else
        {
            stringBuilder.AppendFormat("{0:p0}", currentData.Quality);
        }
        
        if (ListItemCurrentLabel[6] != null)
        {
            ListItemCurrentLabel[6].text = stringBuilder.ToString();
        }

        stringBuilder.Length = 0;
        stringBuilder.AppendFormat("[000000]{0:p0}[-]", currentData.Quality);
        ItemCurrentLabel[6].text = stringBuilder.ToString();

        NGUITools.SetActive(ItemRequireFlagObject[6], false);
    }

    /// <summary>
    /// Currency 0 pays cost with the first currency; any other value pays cost2 with the second.
    /// Callers treat a negative result as the amount still missing.
    /// </summary>
    public int UseCoins(WeaponData data, int currentSelect)
    {
        if (currentSelect == 0)
        {
            return PlayerDataManager.UseCoinsOne(data.cost);
        }
        else
        {
            return PlayerDataManager.UseCoinsTwo(data.cost2);
        }
    }

    /// <summary>
    /// Currency names indexed by selectId for analytics: 0 is "money" and 1 is "gold".
    /// </summary>
    string[] ConisTypeStr = new string[] { "money", "gold" };

    /// <summary>
    /// After a level change under a level requirement, recomputes the mask and jumps to the slot
    /// that best serves the remaining requirement. Once the mask reaches 0 it is not recomputed
    /// until InitUpgradeType runs again.
    /// </summary>
    void UpdateUpgradeState()
    {
        if ( mask > 0)
        {
            mask = LevelRequireFunc(currentLevelData);

            // GotoItem turns the mask into one of GotoUpgradeItem's type codes. A result of -1
            // means no slot fits, and the selection stays where it is.
            int index = GotoUpgradeItem(Singleton<LevelRequireManager>.Instance.GotoItem(mask));
            if (index < 0)
            {
                return;
            }
            FinishSelect(index);
        }
    }

    /// <summary>
    /// Real time at which the import dialog opened. NeedImportWeaponPartNo subtracts the time spent
    /// in the dialog.
    /// </summary>
    float importStartTime;
    /// <summary>
    /// Dialog "yes" answer: applies the next level at once, with the same save, advance and redraw
    /// sequence as a direct upgrade.
    /// </summary>
    public void NeedImportWeaponPartYes(object type)
    {
        mWeaponState = PlayerDataManager.SetUpgrade(mWeaponState, currentindex, (currentLevel + 1));
        PlayerDataManager.SaveWeaponState(mCurrentShowWeaponName, mWeaponState);
        currentLevel++;
        // The level is saved and advanced before UpdateUpgradeState, so the recomputed mask sees
        // the new level.
        UpdateUpgradeState();

        ShowWeaponInfo(currentindex, mask);
        Singleton<AchievementManager>.Instance.AddAchievementUpgradeWeapon(mWeaponTableData);

        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryWeaponUpgradeTitle, "import_time_click", mCurrentShowWeaponName);

        PlayParticle();
    }

    /// <summary>
    /// Dialog "no" answer: records a pending import instead of applying the level. The following
    /// ShowWeaponInfo finds it through isHaveWait and shows the speed-up panel.
    /// </summary>
    public void NeedImportWeaponPartNo(object type)
    {
        WeaponData data = mWeaponTableData.GetUpdateWeaponData(currentindex, currentLevel + 1);

        // Remaining time excludes the time spent in the dialog. Example: importTime 600 with the
        // dialog open 30 s leaves 570.
        Singleton<ImportUpdateManager>.Instance.AddWeaponInfo(mWeaponTableData.CurrentData.tableName, data.weaponDisplayName, currentindex, data.importTime,
            data.importTime - Time.realtimeSinceStartup + importStartTime);

        ShowWeaponInfo(currentindex, mask);
    }

    /// <summary>
    /// Pays for the next level of the selected slot and either applies it or, for a currency-0
    /// purchase with an import time, asks through the ImportTips dialog. UseCoins runs before the
    /// dialog opens, so both answers follow an already-made payment.
    /// </summary>
    void ClickUpgrade(int selectId)
    {
        // currentLevel is -1 until ShowWeaponInfo has loaded the slot.
        if (currentLevel != -1)
        {
            WeaponData data = mWeaponTableData.GetUpdateWeaponData(currentindex, currentLevel + 1);
            int coins = UseCoins(data, selectId);

            // On a shortfall nothing is applied. The shop menu for the chosen currency opens with
            // the missing amount.
            if (coins < 0)
            {
                if (selectId == 0)
                {
                    GoNextState("UIMoneyMenu", -coins);
                    SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "money", "upgrade_weapon");
                }
                else
                {
                    GoNextState("UIGoldMenu", -coins);
                    SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "upgrade_weapon");
                }
            }
            else
            {
                string mgsType = mCurrentShowWeaponName + "_Upgrade_" + ConisTypeStr[selectId];

                // Only currency-0 purchases can wait for an import. Paying with the second
                // currency always applies the level at once.
                if (data.importTime > 0 && selectId == 0)
                {
                    SingletonUnity<UIManager>.Instance.OpenDialog("ImportTips",
                        NeedImportWeaponPartYes, NeedImportWeaponPartNo, data.weaponDisplayName,data.importCost,data.importTime);

                    importStartTime = Time.realtimeSinceStartup;

                    SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryWeaponUpgradeTitle, "need_import_time", mCurrentShowWeaponName);
                }
                else
                {
                    mWeaponState = PlayerDataManager.SetUpgrade(mWeaponState, currentindex, (currentLevel + 1));
                    PlayerDataManager.SaveWeaponState(mCurrentShowWeaponName, mWeaponState);
                    currentLevel++;
                    UpdateUpgradeState();

                    ShowWeaponInfo(currentindex, mask);
                    PlayParticle();
                    Singleton<AchievementManager>.Instance.AddAchievementUpgradeWeapon(mWeaponTableData);
                }

                // The sound and both analytics events run after every successful payment,
                // whichever path was taken.
                SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.UIWeaponUpgrade);

                // The event text is the slot's caption followed by currentLevel + 1, read after
                // any increment made above.
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryWeaponUpgradeTitle, mgsType, updateName[currentindex] + (currentLevel + 1));
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryWeaponUpgradeTitle,  mgsType + "player_level", 
                    PlayerDataManager.GetPlayerLevel().ToString());
            }
        }
    }


    /// <summary>
    /// Shows importTime as hh:mm:ss or hides the line when it is 0 or less. Example: 3725 s gives
    /// 01:02:05. Null data leaves the line untouched.
    /// </summary>
    public void UpdateImportTimeLabel(WeaponData data, GameObject UpgradeImportTimeObject, UILabel UpgradeImportTimeLabel)
    {
        if (data != null)
        {
            if (data.importTime > 0)
            {
                NGUITools.SetActive(UpgradeImportTimeObject, true);

                stringBuilder.Length = 0;

                int hour = data.importTime / 3600;
                int minute = (data.importTime - hour * 3600) / 60;
                int secone = data.importTime % 60;

                stringBuilder.AppendFormat("Arrives Time: {0:D2}:{1:D2}:{2:D2}", hour, minute, secone);
                UpgradeImportTimeLabel.text = stringBuilder.ToString();
            }
            else
            {
                NGUITools.SetActive(UpgradeImportTimeObject, false);
            }
        }
    }

    /// <summary>
    /// Chooses the buy layout from the next level's prices. Null data means max level: the button
    /// is disabled, the price is blanked and the finished caption is shown.
    /// </summary>
    public void UpdateLabelInfo(WeaponData data)
    {
        if (data != null)
        {
            UpgradeOneTipsLabel.text = "UPGRADE";

            UpgradeFinishLabel.text = string.Empty;
            UpgradeButton.isEnabled = true;
            UpgradeOneIconSprite.enabled = true;

            // Both prices use the two-price button and its own import-time line.
            if (data.cost > 0 && data.cost2 > 0)
            {
                NGUITools.SetActive(UpgradeButtonObject1, false);
                NGUITools.SetActive(UpgradeButtonObject2, true);

                UpgradeCostTwoLabel1.text = data.cost.ToString();
                UpgradeCostTwoLabel2.text = data.cost2.ToString();

                UpdateImportTimeLabel(data, UpgradeImportTimeObject2, UpgradeImportTimeLabel2);
            }
            else if (data.cost > 0)
            {
                NGUITools.SetActive(UpgradeButtonObject1, true);
                NGUITools.SetActive(UpgradeButtonObject2, false);

                UpgradeCostOneLabel.text = data.cost.ToString();

                UpgradeOneIconSprite.spriteName = "UI_Mainmenu_cash";
                UpdateImportTimeLabel(data, UpgradeImportTimeObject, UpgradeImportTimeLabel);
            }
            else if (data.cost2 > 0)
            {
                NGUITools.SetActive(UpgradeButtonObject1, true);
                NGUITools.SetActive(UpgradeButtonObject2, false);
                UpgradeOneIconSprite.spriteName = "UI_Mainmenu_Goldcoin";

                UpgradeCostOneLabel.text = data.cost2.ToString();

                UpdateImportTimeLabel(data, UpgradeImportTimeObject, UpgradeImportTimeLabel);
            }
            else
            {
                // Neither price positive is treated as bad table data; the buttons keep their
                // previous state.
                Debug.LogError("data cost erro!!!");
            }
        }
        else
        {
            NGUITools.SetActive(UpgradeButtonObject1, true);
            NGUITools.SetActive(UpgradeButtonObject2, false);
            NGUITools.SetActive(UpgradeImportTimeObject, false);

            UpgradeOneTipsLabel.text = string.Empty;
            UpgradeCostOneLabel.text = string.Empty;
            
            UpgradeButton.isEnabled = false;

            UpgradeOneIconSprite.enabled = false;

            UpgradeFinishLabel.text = "Upgrade Finished";
        }
    }

    /// <summary>
    /// Current speed-up price, one coin per started minute plus one. UpdateImportLabelInfo sets it
    /// to -1 so the next UpdateLable rewrites the label.
    /// </summary>
    int speedCoins;
    int preSpeedCoins = -1;
    /// <summary>
    /// Computes the speed-up price from the time left on info and rewrites label only when the
    /// price changes.
    /// </summary>
    public void UpdateLable(UILabel label)
    {
        if (info != null)
        {
            TimeSpan span = TimeSpan.Zero;
            // Pulls FinishTime in so it is never later than now plus arriveTime seconds.
            if (DateTime.UtcNow.AddSeconds(info.arriveTime) < info.FinishTime)
            {
                info.FinishTime = DateTime.UtcNow.AddSeconds(info.arriveTime);
            }

            // The span stays zero once the finish time has passed.
            if (info.FinishTime >= DateTime.UtcNow)
            {
                span = info.FinishTime - DateTime.UtcNow;
            }

            // Adding 60 before dividing gives whole minutes left plus one. Example: 90 s gives
            // 150/60 = 2, 120 s gives 3, and 0 s gives 1.
            preSpeedCoins = (Mathf.FloorToInt((float)span.TotalSeconds) + 60) / 60;

            if (speedCoins != preSpeedCoins)
            {
                speedCoins = preSpeedCoins;

                stringBuilder.Length = 0;

                label.text = stringBuilder.AppendFormat("{0}", speedCoins).ToString();
            }
        }
    }

    /// <summary>
    /// Called when a pending import is found. It resets the cached price so the label is rewritten,
    /// and logs an error when importCost is not positive.
    /// </summary>
    public void UpdateImportLabelInfo(WeaponData data)
    {
        if (data != null && data.importTime > 0)
        {
            speedCoins = -1;

            if (data.importCost > 0)
            {
                UpdateLable(SpeedUpPriceLabel);
            }
            else
            {
                Debug.LogError("data cost erro!!!");
            }
        }
    }

    /// <summary>
    /// Runs every frame; the work inside only happens while info is set.
    /// </summary>
    void Update()
    {
        UpdateImportTime();
    }
    /// <summary>
    /// info keeps its value until ShowWeaponInfo's next isHaveWait call replaces it, so the
    /// countdown keeps running after a slot change only if that call sets it again.
    /// </summary>
    void UpdateImportTime()
    {
        if (info != null)
        {
            UpdateLable(SpeedUpPriceLabel);
            
            TimeSpan span = TimeSpan.Zero;
            
            if (info.FinishTime >= DateTime.UtcNow)
            {
                span = info.FinishTime - DateTime.UtcNow;
            }

            stringBuilder.Length = 0;
            // Only the hours, minutes and seconds parts of the span are printed.
            SpeedUpShowTimeLabel.text = stringBuilder.AppendFormat("Arrives Time:{0:D2}:{1:D2}:{2:D2}",
                                       span.Hours, span.Minutes, span.Seconds).ToString();
        }
    }

    /// <summary>
    /// Loads the slot's level and redraws the panel, buy buttons and model preview for it. A
    /// negative index is ignored.
    /// </summary>
    void ShowWeaponInfo(int index,int mask)
    {
        if (index > -1)
        {
            currentindex = index;
            // Read from mWeaponState, so it reflects any level saved since InitItem loaded the
            // state.
            currentLevel = PlayerDataManager.GetUpgrade(mWeaponState, index);
            int totalCount = mWeaponTableData.GetUpdateWeaponList(index).Count;

            levelInfoShow.InitLevelInfo(currentindex, currentLevel, totalCount, false);

            // The next level's data is fetched with level + 1. Example: with 3 levels, levels 0–2
            // fetch data 1–3, and level 3 shows the finished state.
            if (currentLevel < totalCount)
            {
                WeaponData data = mWeaponTableData.GetUpdateWeaponData(currentindex, currentLevel + 1);

                UpdateShowWeaponInfo(mWeaponTableData.CurrentData, data, mask, currentLevelData);
                UpdateLabelInfo(data);

                // A pending import replaces both buy buttons with the speed-up panel.
                if (Singleton<ImportUpdateManager>.Instance.isHaveWait(mWeaponTableData.CurrentData.tableName,
                    currentindex, out info))
                {
                    NGUITools.SetActive(SpeedButtonInfoObject, true);

                    NGUITools.SetActive(UpgradeButtonObject1, false);
                    NGUITools.SetActive(UpgradeButtonObject2, false);

                    UpdateImportLabelInfo(data);
                }
                else
                {
                    NGUITools.SetActive(SpeedButtonInfoObject, false);

                    // Without a pending import, the model previews the next level. The changed
                    // state is only shown, not saved.
                    long state = PlayerDataManager.SetUpgrade(mWeaponState, index, (currentLevel + 1));
                    SingletonUnity<UIShowWeaponModel>.Instance.UpdatePart(state, true);
                }
            }
            else
            {
                // At max level there is no next data, so no increments appear and the buy button
                // is disabled.
                NGUITools.SetActive(SpeedButtonInfoObject, false);

                UpdateShowWeaponInfo(mWeaponTableData.CurrentData, null,mask, currentLevelData);
                UpdateLabelInfo(null);
            }
        }
    }

    /// <summary>
    /// Public entry point for choosing a slot: it redraws the panel, moves the model view to the
    /// part and notifies selectIndex listeners.
    /// </summary>
    public void FinishSelect(int index)
    {
        ShowWeaponInfo(index, mask);
        SingletonUnity<UIShowWeaponModel>.Instance.MoveWeaponPartPosition(index);

        if (selectIndex != null)
        {
         selectIndex(index);
        }
    }

    /// <summary>
    /// Rebuilds the slot list from the current table data and selects a slot. The previous entries
    /// must already be back in the pool, because this method only clears ItemList.
    /// </summary>
    void InitItem()
    {
        const string itemPrefabName = "WeaponUpgradeItem1";

        // Reloaded here so the levels match the item that InitUpgradeType just chose.
        mWeaponState = PlayerDataManager.GetWeaponState(mCurrentShowWeaponName);

        UIGrid grid = uiGridObject.GetComponent<UIGrid>();
        ItemList.Clear();
        myItemPool.SetActive(false);

        updateCount = 0;
        int selectCurrentId = 0;

        // Resets the row pointers so rows without a list entry stay null, for example weapon row
        // 0.
        for (int i = 0; i < ListItemCurrentLabel.Length; ++i)
        {
            ListItemCurrentLabel[i] = null;
            ItemTargetLabel[i] = null;
        }

        // Scans a fixed 12 slots and keeps only those with at least one upgrade level, filling
        // both mapping arrays as it goes.
        for (int i = 0; i < 12; ++i)
        {
            flagArray[i] = -1;
            flagArrayIndex[i] = -1;

            if (mWeaponTableData.GetUpdateWeaponList(i).Count > 0)
            {
                flagArrayIndex[i] = updateCount;
                flagArray[updateCount++] = i;
                GameObject obj = NGUITools.AddMyChild(uiGridObject, myItemPool.GetItem(itemPrefabName));
                // Entry names use the 1-based list position. Example: the third entry is
                // "WeaponUpgradeItem13".
                obj.name = "WeaponUpgradeItem1" + (updateCount);
                ItemList.Add(obj);
                WeaponUpgradeItem targetItem = obj.GetComponent<WeaponUpgradeItem>();
                targetItem.InitItem(i, updateName[i], this);
                // Points the detail rows at this entry's labels, so the Update*Info methods also
                // write the list entry.
                ListItemCurrentLabel[IndexArray[i]] = targetItem.UpdateValueLabel;
                ItemTargetLabel[IndexArray[i]] = targetItem.TargetValueLabel;
            }
        }

        // The grid is laid out and the scroll view reset before any selection scrolls it.
        grid.Reposition();
        uiScrollView.ResetPosition();



        // After a drag settles, ForceShowSelect keeps the selection on a visible entry.
        uiCenterOnChild.onFinished = DragFinish;

        // The selection order is: the arrival slot, then the slot GotoUpgradeItem picks for the
        // requirement mask, then the first listed slot.
        if (arriveUpgradeIndex > -1)
        {
            selectCurrentId = arriveUpgradeIndex;
        }
        else
        {
            selectCurrentId = flagArray[0];

            if (mask > 0)
            {
                selectCurrentId = GotoUpgradeItem(Singleton<LevelRequireManager>.Instance.GotoItem(mask));

                if (selectCurrentId < 0)
                {
                    selectCurrentId = flagArray[0];
                }
            }
        }

        // Runs after the list is built, because UpdateSelectPosition looks up the entry through
        // flagArrayIndex and ItemList.
        FinishSelect(selectCurrentId);
        UpdateSelectPosition(selectCurrentId);
        ShowWeaponName(mWeaponTableData.CurrentData);
    }


    /// <summary>
    /// If the selected entry has been scrolled out of the clip area, selects the nearest visible
    /// entry in the direction IsPanelUp reports.
    /// </summary>
    void ForceShowSelect()
    {
        if (clipPanel == null)
        {
            clipPanel = uiScrollView.gameObject.GetComponent<UIPanel>();
        }

        int index = flagArrayIndex[currentindex];

        Vector3 itemPos = ItemList[index].transform.position;

        if (!clipPanel.IsVisible(itemPos))
        {
            FindNextIndex(clipPanel.IsPanelUp(itemPos), index);
        }
    }

    /// <summary>
    /// Scrolls so that the chosen slot's entry takes the place of the nearest visible entry in the
    /// reported direction. If none is visible, the offset is zero.
    /// </summary>
    void UpdateSelectPosition(int ii)
    {
        if (clipPanel == null)
        {
            clipPanel = uiScrollView.gameObject.GetComponent<UIPanel>();
        }

        int index = flagArrayIndex[ii];

        Vector3 itemPos = ItemList[index].transform.position;

        if (!clipPanel.IsVisible(itemPos))
        {
            Vector3 okPostion = FindOkPosition(clipPanel.IsPanelUp(itemPos), index);

            // Moves the content by the difference between the visible spot and the entry's current
            // position.
            uiScrollView.MoveAbsolute(okPostion - itemPos);
        }
    }

    /// <summary>
    /// Searches later entries when updirection is true and earlier ones otherwise, and returns the
    /// first visible position. If none is visible it returns the entry's own position.
    /// </summary>
    Vector3 FindOkPosition(bool updirection, int index)
    {
        if (updirection)
        {
            for (int i = index + 1; i < updateCount; ++i)
            {
                Vector3 itemPos = ItemList[i].transform.position;
                if (clipPanel.IsVisible(itemPos))
                {
                    return itemPos;
                }
            }
        }
        else
        {
            for (int i = index - 1; i > -1; --i)
            {
                Vector3 itemPos = ItemList[i].transform.position;
                if (clipPanel.IsVisible(itemPos))
                {
                    return itemPos;
                }
            }
        }      

        return ItemList[index].transform.position;
    }

    /// <summary>
    /// Same search as FindOkPosition, but it selects the found entry's slot. If no entry is
    /// visible, nothing changes.
    /// </summary>
    void FindNextIndex(bool updirection, int index)
    {
        if (updirection)
        {
            for (int i = index + 1; i < updateCount; ++i)
            {
                Vector3 itemPos = ItemList[i].transform.position;
                if (clipPanel.IsVisible(itemPos))
                {
                    int arIndex = flagArray[i];
                    FinishSelect(arIndex);
                    break;
                }
            }
        }
        else
        {
            for (int i = index - 1; i > -1; --i)
            {
                Vector3 itemPos = ItemList[i].transform.position;
                if (clipPanel.IsVisible(itemPos))
                {
                    int arIndex = flagArray[i];
                    FinishSelect(arIndex);
                    break;
                }
            }  
        }
    }

    /// <summary>
    /// Callback set on uiCenterOnChild.onFinished in InitItem.
    /// </summary>
    void DragFinish()
    {
        ForceShowSelect();
    }


    /// <summary>
    /// Returns the slot whose next level gives the best gain in the stat named by type: 0 damage, 2
    /// maxPower, 3 batteryLife, 4 magazineCapacity (largest wins), and 1 Shake, 5 shock, 6
    /// frequency (smallest wins). Returns -1 when no slot qualifies or the type is unknown.
    /// </summary>
    public int GotoUpgradeItem(int type)
    {
        int outIndex = -1;

        // Largest-wins types start at 0, so only positive gains count. Smallest-wins types start
        // at float.MaxValue, so any finite value below it counts.
        float testMaxValue = 0;

        if (type == 1 || type == 5 || type == 6)
        {
            testMaxValue = float.MaxValue;
        }

        for (int i = 0; i < updateCount; ++i)
        {
            int index = flagArray[i];
            int currnetLevel = PlayerDataManager.GetUpgrade(mWeaponState, index);
            int count = mWeaponTableData.GetUpdateWeaponList(index).Count;

            // Slots already at max level are skipped.
            if (currnetLevel < count)
            {
                WeaponData data = mWeaponTableData.GetUpdateWeaponData(index, currnetLevel + 1);

                // Strict comparisons mean a tie keeps the earlier slot in list order.
                if (type == 0)
                {
                    if (data.damage > testMaxValue)
                    {
                        testMaxValue = data.damage;
                        outIndex = index;
                    }
                }
                else if (type == 1)
                {
                    if (data.Shake < testMaxValue)
                    {
                        testMaxValue = data.Shake;
                        outIndex = index;
                    }
                }
                else if (type == 2)
                {
                    Debug.Log(data.weaponName);
                    if (data.maxPower > testMaxValue)
                    {
                        testMaxValue = data.maxPower;
                        outIndex = index;
                    }
                }
                else if (type == 3)
                {
                    if (data.batteryLife > testMaxValue)
                    {
                        testMaxValue = data.batteryLife;
                        outIndex = index;
                    }
                }
                else if (type == 4)
                {
                    if (data.magazineCapacity > testMaxValue)
                    {
                        testMaxValue = data.magazineCapacity;
                        outIndex = index;
                    }
                }
                else if (type == 5)
                {
                    if (data.shock < testMaxValue)
                    {
                        testMaxValue = data.shock;
                        outIndex = index;
                    }
                }
                else if (type == 6)
                {
                    if (data.frequency < testMaxValue)
                    {
                        testMaxValue = data.frequency;
                        outIndex = index;
                    }
                }
            }
        }

        return outIndex;
    }
}
