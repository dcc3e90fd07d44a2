/*
 * Drives the pre-mission screen, which checks whether the player's gear meets a level's
 * requirements before a hunt starts. Enter takes the LevelData and Resume reuses it. Both hook
 * OnDoAction into UIEventHandler and run UpdateWeaponRequire. That method reads requirement
 * bitmasks from LevelRequireManager, fills the requirement slots, and shows either the yellow
 * "ENJOY YOUR HUNTING" continue view or the red "WARNING" upgrade or change view. Clicks arrive
 * through OnDoAction, keyed on the clicked object's name, and lead to prop purchases, Play, or a
 * jump to the store or upgrade state. Exit and Suspend unhook the handler so the hidden screen
 * stops reacting to clicks.
 */
using System.Collections;
using Dorvotra.UI;
using UnityEngine;

public class UIEquipitemRequestObject : UIObject
{
    /// <summary>
    /// -1 means no requirement is missing. 0 means weapon, 1 goggles and 2 vehicle.
    /// UpdateWeaponRequire sets it, the end of that method picks the view from it, and ClickUpgrade
    /// passes it to UIWeaponUpgrade.
    /// </summary>
    int upgradeType = -1;
    /// <summary>
    /// Only Enter sets this. Resume, Play and the buy handlers reuse whatever level an earlier
    /// Enter stored.
    /// </summary>
    LevelData currentLevelData;

    public UITexture showSceneTexture;
    public GameObject EquipRequestContinueObject;
    public GameObject EquipRequestUpgradeObject;
    public UISprite EquipRequestUpgradeIconSprite;
    public GameObject EquipRequestProceedOject;
    public UILabel EquipRequestUpgradeButtonLabel;

    /// <summary>
    /// Bitmask from LevelRequireManager.UpdateLevelGunState. Bit 32 asks for a different weapon
    /// kind. Bits 2, 4, 8 and 64 feed the Damage, Stability, Zoom and Capacity slots.
    /// </summary>
    private int needMask;
    /// <summary>
    /// Computed only when needMask is zero. Bit 16 drives the goggles branch, and bits 128 and 256
    /// drive the two vehicle branches.
    /// </summary>
    private int otheMask;

    public UIButton GoHuntingButton;
    public UIButton ProceedButton;
    public UIButton BuyDoubleCashButton;
    public UISprite BuyDoubelCashBkSprite;

    public UILabel BUyDoubelCashValueLabel;
    public UILabel BuyDoubelCashTipsLabel;
    public UILabel PropOneNumLabel;
    public UILabel PropOneNameLabel;
    public UILabel PropOneInfoLabel;
    public UILabel PropOneValueLabel;
    public UILabel PropTwoNumLabel;
    public UILabel PropTwoNameLabel;
    public UILabel PropTwoInfoLabel;
    public UILabel PropTwoValueLabel;
    public UILabel PropThirdValueLabel;
    public UILabel PropThirdNumLabel;

    public GameObject requireChangeObject;
    public UILabel requireChangeLabel;
    public UISprite requireChangeIcon;

    public GameObject requireInfoObject;

    /// <summary>
    /// Parallel to requireIconSprites, requireValueLabels and requireNameLabels. Slots fill from
    /// index 0 upward, so the same index must name the same slot in all four arrays.
    /// </summary>
    public GameObject[] requireObjects;
    public UISprite[] requireIconSprites;

    /// <summary>
    /// The red pair colours the WARNING title and the yellow pair colours the ENJOY YOUR HUNTING
    /// title.
    /// </summary>
    private Color gradientTopRedColor = new Color(1, 71f / 255, 71f / 255, 255f / 255);
    private Color gradientBottomRedColor = new Color(152f / 255, 0, 0, 255f / 255);

    private Color gradientTopYellowColor = new Color(255f / 255, 214f / 255, 83f / 255, 255f / 255);
    private Color gradientBottomYellowColor = new Color(234f / 255, 145f / 255, 0, 255f / 255);
    public UILabel[] requireValueLabels;
    public UILabel[] requireNameLabels;

    public UILabel TitleNameLabel;

    public GameObject UITipsGameObject;

    public UILabel TipsContentLabel;

    public UILabel RequireTipsLabel;

    /// <summary>
    /// Its relativeOffset is chosen from the number of filled requirement slots, so that the
    /// visible slots sit in place.
    /// </summary>
    public UIAnchor RequirePosParentAnchor;

    //用于一键升级。
    bool isNeedNewWeapon = false;
    /// <summary>
    /// Store class and index from WeaponIntelligenceCheckManager. They are refreshed only when a
    /// change is suggested, and ClickUpgrade sends them to UIStore when isNeedNewWeapon is set.
    /// </summary>
    int mCurrentWeaponClass;
    int mCurrentWeaponIndex;
    private int index;


    public GameObject BottomContainer;
    public GameObject CenterContainer;

    /// <summary>
    /// Appended to the level's RegionName to form the preview texture name.
    /// </summary>
    string regionSuffixName = "_scence_show";

    /// <summary>
    /// Types 0 and 1 slide the panels in (used by Enter and Resume). Types 2 and 3 slide them out
    /// (used by PreExit and PreSuspend). All four also toggle the top menu and the black fade. Any
    /// other value does nothing.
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
            default:
                break;
        }
    }


    /// <summary>
    /// The camera is switched to a blurred, non-store view first. When objects is given, objects[0]
    /// must be a LevelData or the cast throws. With no arguments, the previously stored level is
    /// shown again.
    /// </summary>
    public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
    {
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);


        if (objects != null && objects.Length > 0)
        {
            currentLevelData = (LevelData) objects[0];
        }

        this.gameObject.SetActiveRecursively(true);
        SetTopMenu(objects);
        // Exit and Suspend remove this handler. A second registration without one of them in
        // between would make each click run twice, because the event invokes every added copy.
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        UpdateWeaponRequire(currentLevelData);
        PlayAnim(0);


        // Play hides this view again, and ClickCancel brings it back.
        SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
    }

    /// <summary>
    /// Hides the root and unhooks OnDoAction. The slide-out already played in PreExit, which
    /// UIEquipitemRequestState calls animTime seconds earlier.
    /// </summary>
    public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);


        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    /// <summary>
    /// Works like Enter, but reads no arguments for the level and plays slide-in type 1.
    /// Requirements are rebuilt, so gear bought or upgraded in a state opened from here is
    /// reflected.
    /// </summary>
    public override void Resume(Dorvotra.UI.UIState state, params object[] objects)
    {
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
    
        this.gameObject.SetActiveRecursively(true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

        UpdateWeaponRequire(currentLevelData);
        PlayAnim(1);


        SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
    }

    public override void PreExit(Dorvotra.UI.UIState state, params object[] objects)
    {
        PlayAnim(2);
    }

    public override void PreSuspend(Dorvotra.UI.UIState state, params object[] objects)
    {
        PlayAnim(3);
    }

    public override void Suspend(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    /// <summary>
    /// Dispatches on the clicked GameObject's name, not on eventType or eventValue, so renaming a
    /// button in the scene unbinds it. Two different names both start a hunt. A null uiEvent is
    /// ignored.
    /// </summary>
    public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }

        switch (uiEvent.gameObject.name)
        {
            case "equip_request_upgrade_button_bk":
                ClickUpgrade();
                break;
            case "equip_request_continue_button_bk":
            case "continue_button_bk":
                Play();
                break;
            case "item1_buy_button":
                ClickBuyOneProp();
                break;
            case "item2_buy_button":
                ClickBuyTwoProp();
                break;
            case "item3_buy_button":
                ClickBuyThirdProp();
                break;
            case "item4_buy_button":
                ClickBuyFourProp();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Refreshes the owned counts and the displayed prices. The prices must match the amounts the
    /// ClickBuy methods charge: 350, 250, 18 and 20. While double cash is active, its button is
    /// disabled and shows the used sprite.
    /// </summary>
    private void UpdateProp()
    {
        PropOneNumLabel.text = "x" + PlayerDataManager.GetCurrentDrink();
        PropOneValueLabel.text = 350.ToString();
        PropTwoNumLabel.text = "x" + PlayerDataManager.GetCurrentBattery();
        PropTwoValueLabel.text = 250.ToString();
        PropThirdNumLabel.text = "x" + PlayerDataManager.GetCurrentAutoShot();
        PropThirdValueLabel.text = 18.ToString();

        BUyDoubelCashValueLabel.text = 20.ToString();

        if (PlayerDataManager.GetDoubelCashState())
        {
            BuyDoubelCashTipsLabel.enabled = true;
            BuyDoubleCashButton.isEnabled = false;
            BuyDoubelCashBkSprite.spriteName = "UI_items_doublecash_used";
        }
        else
        {
            BuyDoubelCashTipsLabel.enabled = false;
            BuyDoubleCashButton.isEnabled = true;
            BuyDoubelCashBkSprite.spriteName = "UI_items_doublecash";
        }
    }

    /// <summary>
    /// UseCoinsOne returns a negative value when the purchase is refused. Its negation is passed to
    /// UIMoneyMenu, so a result of -120 opens that menu with 120. Otherwise one drink is added and
    /// the labels are refreshed.
    /// </summary>
    public void ClickBuyOneProp()
    {
        int result = PlayerDataManager.UseCoinsOne(350);

        if (result < 0)
        {
            GoNextState("UIMoneyMenu", -result);
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "money", "ui_drink");
        }
        else
        {
            PlayerDataManager.AddDrink(1);
            UpdateProp();
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryDrinkUIBuy,
                currentLevelData.LevelName);
        }
    }

    /// <summary>
    /// Same flow as ClickBuyOneProp, with a price of 250 and a battery as the reward.
    /// </summary>
    public void ClickBuyTwoProp()
    {
        int result = PlayerDataManager.UseCoinsOne(250);

        if (result < 0)
        {
            GoNextState("UIMoneyMenu", -result);
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "money", "ui_battery");
        }
        else
        {
            PlayerDataManager.AddBattery(1);
            UpdateProp();
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryBatteryUIBuy, currentLevelData.LevelName);
        }
    }

    /// <summary>
    /// Uses the second currency through UseCoinsTwo, and falls back to UIGoldMenu with the negated
    /// result when it is refused.
    /// </summary>
    public void ClickBuyThirdProp()
    {
        int result = PlayerDataManager.UseCoinsTwo(18);

        if (result < 0)
        {
            GoNextState("UIGoldMenu", -result);
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "ui_autoshot");
        }
        else
        {
            PlayerDataManager.AddAutoShot(1);
            UpdateProp();
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryAutoShotingUIBuy, currentLevelData.LevelName);
        }
    }

    /// <summary>
    /// Sets the double-cash flag instead of a count. The UpdateProp call that follows then disables
    /// the button.
    /// </summary>
    public void ClickBuyFourProp()
    {
        int result = PlayerDataManager.UseCoinsTwo(20);

        if (result < 0)
        {
            GoNextState("UIGoldMenu", -result);
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "ui_double_reward");
        }
        else
        {
            PlayerDataManager.SetDoubleCashState(true);
            UpdateProp();
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryDoubleRewardUse,
                currentLevelData.LevelName);
        }
    }

    /// <summary>
    /// Rebuilds the whole requirement view from scratch: it hides the weapon model and every slot,
    /// resets the level manager's failure type, then fills slots for the first missing category.
    /// Weapon needs (needMask) take precedence. Goggles and vehicle (otheMask) are checked only
    /// when needMask is zero, and then only one branch runs, tested in the order 16, 128, 256.
    /// </summary>
    private void UpdateWeaponRequire(LevelData levelData)
    {
        // Must be reset, because the title logic at the end treats -1 as "all requirements met".
        upgradeType = -1;

        SingletonUnity<UIShowWeaponModel>.Instance.SetWeaponActive(false);

        needMask = Singleton<LevelRequireManager>.Instance.UpdateLevelGunState(levelData);
        UpdateProp();


        for (int i = 0; i < requireObjects.Length; i++)
        {
            NGUITools.SetActive(requireObjects[i], false);
        }

        LevelManager levelManager = GameManger.Instance.MyLevelManager;

        // Called before any SetLevelFailureType, so a level that passes every check keeps the
        // default failure type.
        levelManager.SetDefaultFailure();

        // Counts the filled slots, serves as the index of the next free slot, and finally selects
        // the anchor offset.
        int count = 0;

        isNeedNewWeapon = false;
        bool isDontPlayCharactor = false;

        NGUITools.SetActive(requireChangeObject, false);

        if (needMask > 0)
        {
            // Bit 32 means the weapon kind is wrong. It shows the kind banner and suppresses the
            // per-stat slots. A requireTypeOne other than the four names below leaves the icon and
            // label as they were.
            if ((needMask & 32) != 0)
            {
                isNeedNewWeapon = true;
                isDontPlayCharactor = true;


                NGUITools.SetActive(requireChangeObject, true);
        
                if (levelData.requireTypeOne == "Rifle")
                {
                    requireChangeIcon.spriteName = "UI_WeaponKind_rifle";
                    requireChangeLabel.text = "In this mission you need to equip " + levelData.requireTypeOne;
                }
                else if (levelData.requireTypeOne == "AssaultRifles")
                {
                    requireChangeIcon.spriteName = "UI_WeaponKind_assis";
                    requireChangeLabel.text = "In this mission you need to equip " + levelData.requireTypeOne;
                }
                else if (levelData.requireTypeOne == "Shotgun")
                {
                    requireChangeIcon.spriteName = "UI_WeaponKind_shotgun";
                    requireChangeLabel.text = "In this mission you need to equip " + levelData.requireTypeOne;
                }
                else if (levelData.requireTypeOne == "Special")
                {
                    requireChangeIcon.spriteName = "UI_WeaponKind_super";
                    requireChangeLabel.text = "In this mission you need to equip " + levelData.requireTypeOne;
                }
            }

            string currentWeaponName = PlayerDataManager.GetCurrentUseWeapon();

            WeaponTableData currentWeaponData = DataManager.GetWeaponTableData(currentWeaponName);

            // Asks whether a specific replacement weapon is suggested for this level. If so, its
            // store class and index are read next.
            bool isCanLight = Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeapon(levelData,
                currentWeaponData);

            if (isCanLight)
            {
                mCurrentWeaponClass = Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponClass;
                mCurrentWeaponIndex = Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponIndex;
                isNeedNewWeapon = true;
            }

            // In change mode, the store class and index go to the level manager. Otherwise the
            // failure is recorded as a plain weapon upgrade.
            if (isNeedNewWeapon)
            {
                EquipRequestUpgradeButtonLabel.text = "Weapon Change";
                EquipRequestUpgradeIconSprite.spriteName = "BT_icon_12_changeweapon";


                levelManager.SetLevelFailureType(LevelManager.FailureType.WEAPON_TYPE,
                    mCurrentWeaponClass,
                    mCurrentWeaponIndex);
            }
            else
            {
                EquipRequestUpgradeButtonLabel.text = "Weapon Upgrade";
                EquipRequestUpgradeIconSprite.spriteName = "BT_icon_07_weaponupgrade";

                levelManager.SetLevelFailureType(LevelManager.FailureType.WEAPON_UPGRADE);
            }

            // Any weapon shortfall counts as type 0, even when the button offers a weapon change.
            upgradeType = 0;

            // Up to four stat slots, always in the order Damage, Stability, Zoom, Capacity.
            if (!isDontPlayCharactor)
            {
                if ((needMask & 2) != 0)
                {
                    NGUITools.SetActive(requireObjects[count], true);
                    requireValueLabels[count].text = levelData.requireTypeOneValue.ToString();
                    requireIconSprites[count].spriteName = "UI_infoicon_damage";
                    requireNameLabels[count].text = "Damage";
                    count++;
                }

                if ((needMask & 4) != 0)
                {
                    NGUITools.SetActive(requireObjects[count], true);
                    // Shown as one minus the stored value in whole percent. For example,
                    // requireTypeTwoValue 0.25 displays as 75 percent, with spacing that depends
                    // on culture.
                    requireValueLabels[count].text = (1 - levelData.requireTypeTwoValue).ToString("p0");
                    requireIconSprites[count].spriteName = "UI_infoicon_stability";
                    requireNameLabels[count].text = "Stability";
                    count++;
                }

                if ((needMask & 8) != 0)
                {
                    NGUITools.SetActive(requireObjects[count], true);
                    requireValueLabels[count].text = levelData.requireTypeThirdValue.ToString();
                    requireIconSprites[count].spriteName = "UI_infoicon_zoom";
                    requireNameLabels[count].text = "Zoom";
                    count++;
                }

                if ((needMask & 64) != 0)
                {
                    NGUITools.SetActive(requireObjects[count], true);
                    requireValueLabels[count].text = levelData.requireTypeThirdValue.ToString();
                    requireIconSprites[count].spriteName = "UI_infoicon_magzinesize";
                    requireNameLabels[count].text = "Capacity";
                    count++;
                }
            }
        }
        else
        {
            otheMask = Singleton<LevelRequireManager>.Instance.UpdateOtherState(levelData);

            if (otheMask > 0)
            {
                // Goggles take precedence over both vehicle bits. The Duration slot shows seconds,
                // for example 8 becomes "8S". The current vision is then checked for a suggested
                // replacement.
                if ((otheMask & 16) != 0)
                {
                    EquipRequestUpgradeButtonLabel.text = "Goggles Upgrade";
                    EquipRequestUpgradeIconSprite.spriteName = "BT_icon_08_goggleupgrade";

                    upgradeType = 1;
                    NGUITools.SetActive(requireObjects[count], true);
                    requireValueLabels[count].text = levelData.requireTypeFourValue.ToString() + "S";
                    requireIconSprites[count].spriteName = "UI_infoicon_Thermaltime";
                    requireNameLabels[count].text = "Duration";
                    count++;


                    //重新确立需求
                    string currentVisionName = PlayerDataManager.GetCurrentUseVision();

                    WeaponTableData currentVisionData = DataManager.GetWeaponTableData(currentVisionName);

                    bool isCanLight = Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeapon(levelData,
                        currentVisionData);

                    // A suggestion turns the button into "Goggles Change", and ClickUpgrade then
                    // routes to UIStore instead of the upgrade screen.
                    if (isCanLight)
                    {
                        mCurrentWeaponClass = Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponClass;
                        mCurrentWeaponIndex = Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponIndex;
                        isNeedNewWeapon = true;
                        EquipRequestUpgradeButtonLabel.text = "Goggles Change";
                        EquipRequestUpgradeIconSprite.spriteName = "BT_icon_12_changeweapon";

                        levelManager.SetLevelFailureType(LevelManager.FailureType.VISION_TYPE,
                            mCurrentWeaponClass,
                            mCurrentWeaponIndex);
                    }
                    else
                    {
                        levelManager.SetLevelFailureType(LevelManager.FailureType.VISION_UPGRADE);
                    }


                }
                else if ((otheMask & 128) != 0)
                {
                    EquipRequestUpgradeButtonLabel.text = "Vehicle Upgrade";
                    EquipRequestUpgradeIconSprite.spriteName = "BT_icon_09_transportationupgrade";
                    upgradeType = 2;
                    NGUITools.SetActive(requireObjects[count], true);
                    // Damper is shown as one minus the stored value in whole percent, so 0.4
                    // displays as 60 percent.
                    requireValueLabels[count].text = (1 - levelData.requireTypeFourValue).ToString("p0");
                    requireIconSprites[count].spriteName = "UI_infoicon_carbalence";
                    requireNameLabels[count].text = "Damper";
                    count++;

                    levelManager.SetLevelFailureType(LevelManager.FailureType.CAR_UPGRADE);
                }
                else if ((otheMask & 256) != 0)
                {
                    EquipRequestUpgradeButtonLabel.text = "Vehicle Upgrade";
                    EquipRequestUpgradeIconSprite.spriteName = "BT_icon_09_transportationupgrade";
                    upgradeType = 2;
                    NGUITools.SetActive(requireObjects[count], true);
                    requireValueLabels[count].text = (1 - levelData.requireTypeFourValue).ToString("p0");
                    requireIconSprites[count].spriteName = "UI_infoicon_carsmooth";
                    requireNameLabels[count].text = "Spring";
                    count++;

                    levelManager.SetLevelFailureType(LevelManager.FailureType.CAR_UPGRADE);
                }
            }
        }

        // The all-clear view shows only the continue button plus a tip. The region preview texture
        // is loaded only in this case.
        if (upgradeType < 0)
        {
            TitleNameLabel.text = "ENJOY YOUR HUNTING";
            TitleNameLabel.gradientTop = gradientTopYellowColor;
            TitleNameLabel.gradientBottom = gradientBottomYellowColor;
            RequireTipsLabel.enabled = false;
            NGUITools.SetActive(UITipsGameObject, true);
            TipsContentLabel.text = DataManager.GetTipsData().Content;
            NGUITools.SetActive(EquipRequestUpgradeObject, false);
            NGUITools.SetActive(EquipRequestProceedOject, false);
            NGUITools.SetActive(EquipRequestContinueObject, true);
            UpdateTexture(levelData);
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryLevelTitle, "level_require_ok", levelData.LevelName);
        }
        else
        {
            TitleNameLabel.text = "WARNING";
            TitleNameLabel.gradientTop = gradientTopRedColor;
            TitleNameLabel.gradientBottom = gradientBottomRedColor;
            RequireTipsLabel.enabled = true;
            NGUITools.SetActive(UITipsGameObject, false);
            NGUITools.SetActive(EquipRequestContinueObject, false);
            // When the level demands its special requirement, the proceed option is hidden and
            // only the upgrade button remains.
            if (!levelData.isMustSpecilaRequire)
            {
                NGUITools.SetActive(EquipRequestProceedOject, true);
            }
            else
            {
                NGUITools.SetActive(EquipRequestProceedOject, false);
            }
            NGUITools.SetActive(EquipRequestUpgradeObject, true);

            //再根据这个数字来设置Lable的位置。
            //（参数-1.0—效果：显示的控件由左向右移动）（参数0.0效果：显示的控件固定在当前位置）（参数1.0效果：显示的控件由右向左移动）
            if (count == 1)
            {
                RequirePosParentAnchor.relativeOffset = new Vector2(-0.1875f, 0);
            }
            else if (count == 2)
            {
                RequirePosParentAnchor.relativeOffset = new Vector2(-0.2425f, 0);
            }
            else if (count == 3)
            {
                RequirePosParentAnchor.relativeOffset = new Vector2(-0.2975f, 0);
            }
            else if (count == 4)
            {
                RequirePosParentAnchor.relativeOffset = new Vector2(-0.3475f, 0);
            }

            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryLevelTitle, "level_require_no", levelData.LevelName);
        }
    }

    /// <summary>
    /// UsePlayerEnergy spends currentLevelData.energyCost when it can. On success, the level starts
    /// and all UI input is cut off by zeroing the event mask of the first UICamera. On failure,
    /// HuntingPassDialog opens; its OK button retries Play and its Cancel button restores the
    /// feature view.
    /// </summary>
    public void Play()
    {
        if (PlayerDataManager.UsePlayerEnergy(currentLevelData.energyCost, true))
        {
            SingletonDontDestoryUnity<GameManger>.Instance.SetLevel(currentLevelData, 0.3f, 0.9f);
            SingletonUnity<UITopMenuObject>.Instance.PlayHuntingPassAnim(currentLevelData.energyCost);
            if (UICamera.list != null)
            {
                UICamera.list[0].eventReceiverMask = 0;
            }

            StartCoroutine(NextFrame());
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.EnergyCost);
        }
        else
        {
            SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("HuntingPassDialog", ClickOk, ClickCancel);
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryEnergyEvents,GameManger.FlurryEnergyEmptyTips,PlayerDataManager.GetPlayerLevel().ToString());
        }
        // Runs on both paths, which is why ClickCancel has to show the feature view again.
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
    }

    void ClickCancel(object type)
    {
        SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
    }

    void ClickOk(object type)
    {
        Play();
    }

    /// <summary>
    /// Waits one frame before disabling both start buttons, so the buttons are disabled on the
    /// frame after the click.
    /// </summary>
    IEnumerator NextFrame()
    {
        yield return null;
        GoHuntingButton.isEnabled = false;
        ProceedButton.isEnabled = false;
    }

    /// <summary>
    /// Builds the texture name from the region, for example "Forest" becomes "Forest_scence_show".
    /// It skips loading when that texture is already assigned.
    /// </summary>
    void UpdateTexture(LevelData levelData)
    {

        string levelTextureName = levelData.RegionName + regionSuffixName;

        if (showSceneTexture.mainTexture != null && showSceneTexture.mainTexture.name == levelTextureName)
        {
            return;
        }

        Texture t = Singleton<TextureLoad>.Instance.GetTexture(levelTextureName);

        showSceneTexture.mainTexture = t;
    }

    /// <summary>
    /// When isNeedNewWeapon is set, this opens the store at the suggested class and index.
    /// Otherwise it opens UIWeaponUpgrade with upgradeType and the level. It depends on
    /// UpdateWeaponRequire having run, which Enter and Resume both do.
    /// </summary>
    public void ClickUpgrade()
    {
        

        if (isNeedNewWeapon)
        {
            GoNextState("UIStore", mCurrentWeaponClass, mCurrentWeaponIndex);
        }
        else
        {
            GoNextState("UIWeaponUpgrade", upgradeType, currentLevelData);
        }
    }
}
