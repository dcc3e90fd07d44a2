/*
 * Drives the lobby screen where the player reviews the chosen level and the gun, vehicle or
 * night-vision gear to take into it. On Enter or Resume it stores the LevelData passed in and
 * fills the mission labels. It then asks LevelRequireManager for requirement bitmasks, fills the
 * three stat tabs from those masks and rebuilds the 3D model. After that it starts a guide step or
 * a delayed special-offer dialog. Clicks arrive through OnDoAction and either switch tabs or push
 * another UI state; while the model is being inspected, UIShowWeaponModel's callbacks hide the
 * panels and most clicks are ignored until StopShowWeapon.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIChosseWeaponObject : UIObject
{
    /// <summary>
    /// 当前关卡信息
    /// </summary>
    private LevelData currentLevelData;
    #region 关卡信息
    /// <summary>
    /// Mission target, bonus and star fields, filled by ShowLevelInfo from the current LevelData.
    /// </summary>
    public UILabel MissionObjectLabel;
    public UILabel MissionBounsLabel;
    public UILabel MissionStarLabel;
    public GameObject MissionStarObject;
    #endregion
    #region 升级需求信息
    /// <summary>
    /// Requirement banner shown by UpdateWeaponRequire, whose button text and detail sprite are
    /// chosen from needMask and otheMask.
    /// </summary>
    public GameObject MissionRequireObject;
    public UILabel MissionRequireButtonLabel;
    public UISprite MissionRequireDetailInfoSprite;
    /// <summary>
    /// 升级类型
    /// </summary>
    private int upgradeType;
    #endregion
    #region Tab
    /// <summary>
    /// 当前选中的Tab
    /// </summary>
    private int currentSelectTapIndex;
    /// <summary>
    /// 所使用的武器类型（枪、载具、镜头）
    /// </summary>
    public UISprite[] TabTipsSprite;
    /// <summary>
    /// Three tab buttons in the order gun, vehicle, vision; TabTipsSprite uses the same tab order,
    /// while the TabItem arrays are indexed by stat row and six rows are expected.
    /// </summary>
    public UISprite[] TabButtonSprite;
    #endregion
    #region 武器数据
    /// <summary>
    /// 武器图标
    /// </summary>
    public UISprite[] TabItemIconSprite;
    /// <summary>
    /// 武器名称
    /// </summary>
    public UILabel[] TabItemNameLabel;
    /// <summary>
    /// 武器数据提示
    /// </summary>
    public UISprite[] TabItemTipsSprite;
    /// <summary>
    /// 武器数据Label
    /// </summary>
    public UILabel[] TabItemValueLabel;
    #endregion
    #region Group
    /// <summary>
    /// ContainerInfo is reset to alpha 1 on Enter and Resume; ContainerAlpha and ContainerSystem
    /// fade and pause the info panel while the model is inspected.
    /// </summary>
    public UIWidget ContainerInfo;
    public TweenAlpha ContainerAlpha;
    public ParticleSystem ContainerSystem;

    #endregion
    #region 关卡需求
    /// <summary>
    /// 专属枪械需求
    /// </summary>
    private int needMask;
    /// <summary>
    /// 其他需求
    /// </summary>
    private int otheMask;
    #endregion
    #region Show  Weapon State
    /// <summary>
    /// Chosen by TabSelect to return the name of the item on the current tab (gun, boat or truck,
    /// or vision); CreateWeapon calls it, so TabSelect must run before CreateWeapon.
    /// </summary>
    private Func<string> GetWeaponName;
    /// <summary>
    /// 武器位置
    /// </summary>
    private Vector3 weaponPosition;
    /// <summary>
    /// 武器旋转
    /// </summary>
    private Vector3 weaponAngel;

    /// <summary>
    /// Pose handed to InitSmoothFinger when inspection starts, while weaponPosition and weaponAngel
    /// are the resting pose used by CreateWeapon and StopSmooth.
    /// </summary>
    private Vector3 showWeaponPosition;
    private Vector3 showWeaponAngel;
    /// <summary>
    /// 当前是否在显示枪械状态
    /// </summary>
    private bool isShowWeaponState;
    #endregion
    #region 动态升级
    /// <summary>
    /// True when the requirement button should swap equipment instead of opening the upgrade
    /// screen; reset and recomputed by each UpdateWeaponRequire.
    /// </summary>
    private bool isNeedNewWeapon;
    #endregion
    #region 动画相关
    /// <summary>
    /// Slid in and out by PlayAnim, and the bottom one also by inspection start and stop.
    /// </summary>
    public GameObject BottomContainer;
    public GameObject CenterContainer;
    #endregion
    #region 教学状态下需要控制的
    public GameObject GoHuntingButtonParent;
    public GameObject UpgradeButtonParent;
    #endregion

    #region Tab Button Size
    /// <summary>
    /// Relative sizes given to each tab button's UIStretch in TabSelect: selectedSize for the
    /// active tab, orginalSize for the other two.
    /// </summary>
    private Vector2 orginalSize;
    private Vector2 selectedSize;
    #endregion
    /// <summary>
    /// Set by CheckGuide when a tutorial step owns this visit; while true the special offer is not
    /// scheduled or shown.
    /// </summary>
    private bool isHelp;
    private static Dictionary<string, int> os;
    
    /// <summary>
    /// Decides whether a tutorial step takes over this visit and sets isHelp. Until the second
    /// guide is done a step always starts: the good-luck step when returning from UpgradeWeaponBack
    /// or when needMask is 0, otherwise the upgrade tips. Only after that does the rifle guide
    /// apply, and only on the level named RifleHelpName. It reads needMask and currentLevelData, so
    /// UpdateWeaponRequire must run first.
    /// </summary>
    private void CheckGuide()
    {
        isHelp = false;
        if (!PlayerDataManager.GetSecondGuideState())
        {
            isHelp = true;
            if (MainGuideManager.Instance.GuideState<MainGuideManager.UpgradeWeaponBack>())
            {
                //回退状态
                MainGuideManager.Instance.StartGuide<MainGuideManager.ShowMissionGoodLuck>();
            }
            else
            {
                #region 二次判断武器是否符合引导的
                if (needMask == 0)
                {
                    //不正常情况
                    MainGuideManager.Instance.StartGuide<MainGuideManager.ShowMissionGoodLuck>();
                }
                else
                {
                    MainGuideManager.Instance.StartGuide<MainGuideManager.UpgradeWeaponTips>();
                }
                #endregion
            }
        }
        else if (!PlayerDataManager.GetRifleGuideState() && currentLevelData.LevelName == PlayerDataManager.RifleHelpName )
        {
            isHelp = true;
            if (MainGuideManager.Instance.GuideState<MainGuideManager.UpgradeWeaponBack>())
            {
                //回退状态
                MainGuideManager.Instance.StartGuide<MainGuideManager.ShowMissionGoodLuck>();
            }
            else
            {
                // With the rifle already equipped no step starts, yet isHelp stays true, so the
                // offer is still held back.
                if (PlayerDataManager.GetCurrentUseWeapon() != PlayerDataManager.rifleFirstName)
                {
                    MainGuideManager.Instance.StartGuide<MainGuideManager.RifleGuideBuyTips>();
                }
            }
        }
        // Runs whether or not any guide step started.
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
    }
    /// <summary>
    /// Type 0 enters, 1 resumes, 2 exits and 3 suspends; entering and resuming differ only in the
    /// center clip, as do exiting and suspending, and any other value plays nothing.
    /// </summary>
    private void PlayAnim(int type)
    {
        switch (type)
        {
            case 0:
                //enter anim
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 1:
                //resume anim
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 2:
                //exit anim
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
            case 3:
                //suspend anim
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
    /// Tab切换
    /// </summary>
    /// <param name="index"></param>
    private void TabSelect(int index)
    {
        //0为武器枪械
        //1为车辆
        //2为镜头
        //1).需要显示武器数据
        //2).需要设置武器
        //武器需求
        if (needMask > 0)
        {
            // Tab tip sprites show which tab holds an unmet requirement: tab 0 for any gun bit.
            NGUITools.SetActive(TabTipsSprite[0].gameObject, true);
        }
        else
        {
            NGUITools.SetActive(TabTipsSprite[0].gameObject, false);
        }
        //其他需求
        if (otheMask > 0)
        {
            //.需要改装镜头
            if ((otheMask & 16) != 0)
            {
                // Bit 16 of otheMask points to the vision tab, any other set bit to the vehicle
                // tab; for example otheMask 128 shows tip 1 and hides tip 2.
                NGUITools.SetActive(TabTipsSprite[1].gameObject, false);
                NGUITools.SetActive(TabTipsSprite[2].gameObject, true);
            }
            else
            {
                NGUITools.SetActive(TabTipsSprite[1].gameObject, true);
                NGUITools.SetActive(TabTipsSprite[2].gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(TabTipsSprite[1].gameObject, false);
            NGUITools.SetActive(TabTipsSprite[2].gameObject, false);
        }
        #region 重置Item Tip状态
        //1).Tab Item Tip 状态
        this.currentSelectTapIndex = index;
        // All row tips are cleared before the chosen tab turns on its own, so marks from the
        // previously shown tab do not remain.
        for (int i = 0; i < this.TabItemTipsSprite.Length; i++)
        {
            this.TabItemTipsSprite[i].gameObject.SetActiveRecursively(false);
        }
        #endregion
        // index must be 0, 1 or 2; with another value no rows are refilled and CreateWeapon uses
        // whichever GetWeaponName was set earlier.
        switch (index)
        {
            case 0:
                #region Tab Item 实现
                //所使用的武器数据
                this.GetWeaponName = PlayerDataManager.GetCurrentUseWeapon;
                string weaponName = PlayerDataManager.GetCurrentUseWeapon();
                WeaponTableData weaponTableData = DataManager.GetWeaponTableData(weaponName);
                //伤害
                this.TabItemValueLabel[0].text = weaponTableData.CurrentData.maxDamage.ToString();
                this.TabItemIconSprite[0].spriteName = "UI_infoicon_damage_max";
                this.TabItemNameLabel[0].text = "Max Damage";
                this.TabItemValueLabel[0].color = MyColor.black;
                //伤害范围
                this.TabItemValueLabel[1].text = weaponTableData.CurrentData.damage.ToString();
                this.TabItemIconSprite[1].spriteName = "UI_infoicon_damage";
                this.TabItemNameLabel[1].text = "Damage";
                this.TabItemValueLabel[1].color = MyColor.black;
                //稳定性
                this.TabItemValueLabel[2].color = MyColor.black;
                // Stability is shown as one minus Shake, formatted as a whole percent: a Shake of
                // 0.25 gives 75 percent.
                this.TabItemValueLabel[2].text = ((1f - weaponTableData.CurrentData.Shake)).ToString("p0");
                this.TabItemIconSprite[2].spriteName = "UI_infoicon_stability";
                this.TabItemNameLabel[2].text = "Stability";
                //变焦
                this.TabItemValueLabel[3].color = MyColor.black;
                this.TabItemValueLabel[3].text = weaponTableData.CurrentData.maxPower.ToString();
                this.TabItemIconSprite[3].spriteName = "UI_infoicon_zoom";
                this.TabItemNameLabel[3].text = "Zoom";
                //弹夹
                this.TabItemValueLabel[4].color = MyColor.black;
                this.TabItemValueLabel[4].text = weaponTableData.CurrentData.magazineCapacity.ToString();
                this.TabItemIconSprite[4].spriteName = "UI_infoicon_magzinesize";
                this.TabItemNameLabel[4].text = "Magazine";
                //弱点伤害
                this.TabItemValueLabel[5].color = MyColor.black;
                this.TabItemValueLabel[5].text = weaponTableData.CurrentData.Quality.ToString();
                this.TabItemIconSprite[5].spriteName = "UI_infoicon_damagearea";
                this.TabItemNameLabel[5].text = "Quality";

                #endregion
                #region Tab Icon
                // The active tab gets the selected sprite and selectedSize while the others go
                // back to orginalSize; each case repeats this for its own index.
                this.TabButtonSprite[0].spriteName = "BT_Tabselected";
                this.TabButtonSprite[0].GetComponent<UIStretch>().relativeSize = selectedSize;
                this.TabButtonSprite[1].spriteName = "BT_Tabother";
                this.TabButtonSprite[1].GetComponent<UIStretch>().relativeSize = orginalSize;
                this.TabButtonSprite[2].spriteName = "BT_Tabother";
                this.TabButtonSprite[2].GetComponent<UIStretch>().relativeSize = orginalSize;
                #endregion
                #region Tip最终实现
                if (needMask > 0)
                {
                    // Each needMask bit turns on one row's tip and paints its value red: bit 2 row
                    // 1, bit 4 row 2, bit 8 row 3, bit 64 row 4. For example needMask 6 marks rows
                    // 1 and 2. Bit 32 has no row here and is read by UpdateWeaponRequire.
                    if ((needMask & 2) != 0)
                    {
                        //最大伤害
                        NGUITools.SetActive(TabItemTipsSprite[1].gameObject, true);
                        TabItemValueLabel[1].color = Color.red;
                    }
                    if ((needMask & 4) != 0)
                    {
                        //伤害范围
                        NGUITools.SetActive(TabItemTipsSprite[2].gameObject, true);
                        TabItemValueLabel[2].color = Color.red;
                    }
                    if ((needMask & 8) != 0)
                    {
                        //变焦
                        NGUITools.SetActive(TabItemTipsSprite[3].gameObject, true);
                        TabItemValueLabel[3].color = Color.red;
                    }
                    if ((needMask & 64) != 0)
                    {
                        //弹夹
                        NGUITools.SetActive(TabItemTipsSprite[4].gameObject, true);
                        TabItemValueLabel[4].color = Color.red;
                    }
                }
                #endregion
                break;
            case 1:
                #region Tab Item 实现
                // The vehicle tab shows the boat on a boat level and the truck otherwise.
                if (this.currentLevelData.motionBoat)
                {
                    this.GetWeaponName = PlayerDataManager.GetCurrentUseBoat;
                }
                else
                {
                    this.GetWeaponName = PlayerDataManager.GetCurrentUseTruck;
                }
                string currentName = this.GetWeaponName();
                WeaponData currentdata = DataManager.GetWeaponTableData(currentName).CurrentData;
                this.TabItemValueLabel[0].color = MyColor.black;
                // Damper and Spring are shown as one minus shock and frequency as whole percents,
                // so a value of 0.4 reads 60 percent.
                this.TabItemValueLabel[0].text = (1f - currentdata.shock).ToString("p0");
                this.TabItemIconSprite[0].spriteName = "UI_infoicon_carbalence";
                this.TabItemNameLabel[0].text = "Damper";

                this.TabItemValueLabel[1].color = MyColor.black;
                this.TabItemValueLabel[1].text = (1f - currentdata.frequency).ToString("p0");
                this.TabItemIconSprite[1].spriteName = "UI_infoicon_carsmooth";
                this.TabItemNameLabel[1].text = "Spring";

                // Vehicle and vision tabs fill only two rows; the other four are blanked so gun
                // stats do not stay on screen.
                this.TabItemValueLabel[2].text = string.Empty;
                this.TabItemValueLabel[3].text = string.Empty;
                this.TabItemValueLabel[4].text = string.Empty;
                this.TabItemValueLabel[5].text = string.Empty;

                this.TabItemIconSprite[2].spriteName = string.Empty;
                this.TabItemIconSprite[3].spriteName = string.Empty;
                this.TabItemIconSprite[4].spriteName = string.Empty;
                this.TabItemIconSprite[5].spriteName = string.Empty;

                this.TabItemNameLabel[2].text = string.Empty;
                this.TabItemNameLabel[3].text = string.Empty;
                this.TabItemNameLabel[4].text = string.Empty;
                this.TabItemNameLabel[5].text = string.Empty;
                #endregion
                #region Tab Icon
                this.TabButtonSprite[1].spriteName = "BT_Tabselected";
                this.TabButtonSprite[1].GetComponent<UIStretch>().relativeSize = selectedSize;
                this.TabButtonSprite[0].spriteName = "BT_Tabother";
                this.TabButtonSprite[0].GetComponent<UIStretch>().relativeSize = orginalSize;
                this.TabButtonSprite[2].spriteName = "BT_Tabother";
                this.TabButtonSprite[2].GetComponent<UIStretch>().relativeSize = orginalSize;
                #endregion
                #region Tab Tip 实现
                if (otheMask > 0)
                {
                    // Bit 128 marks the Damper row and bit 256 the Spring row.
                    if ((otheMask & 128) != 0)
                    {
                        //减震
                        NGUITools.SetActive(TabItemTipsSprite[0].gameObject, true);
                        TabItemValueLabel[0].color = Color.red;
                    }
                    if ((otheMask & 256) != 0)
                    {
                        //弹簧
                        NGUITools.SetActive(TabItemTipsSprite[1].gameObject, true);
                        TabItemValueLabel[1].color = Color.red;
                    }
                }
                #endregion
                break;
            case 2:
                #region Tab Item 实现
                this.GetWeaponName = PlayerDataManager.GetCurrentUseVision;
                string visionName = PlayerDataManager.GetCurrentUseVision();
                WeaponData visionData = DataManager.GetWeaponTableData(visionName).CurrentData;
                // Duration and activation time are shown as seconds with an s suffix.
                this.TabItemValueLabel[0].text = visionData.batteryLife.ToString() + "s";
                this.TabItemIconSprite[0].spriteName = "UI_infoicon_Thermaltime";
                this.TabItemNameLabel[0].text = "Duration";
                this.TabItemValueLabel[0].color = MyColor.black;
                this.TabItemValueLabel[1].text = visionData.PutOnTime.ToString() + "s";
                this.TabItemValueLabel[1].color = MyColor.black;
                this.TabItemIconSprite[1].spriteName = "UI_infoicon_takeon";
                this.TabItemNameLabel[1].text = "Activate Speed";
                this.TabItemValueLabel[2].text = string.Empty;            
                this.TabItemValueLabel[3].text = string.Empty;
                this.TabItemValueLabel[4].text = string.Empty;
                this.TabItemValueLabel[5].text = string.Empty;

                this.TabItemIconSprite[2].spriteName = string.Empty;
                this.TabItemIconSprite[3].spriteName = string.Empty;
                this.TabItemIconSprite[4].spriteName = string.Empty;
                this.TabItemIconSprite[5].spriteName = string.Empty;

                this.TabItemNameLabel[2].text = string.Empty;
                this.TabItemNameLabel[3].text = string.Empty;
                this.TabItemNameLabel[4].text = string.Empty;
                this.TabItemNameLabel[5].text = string.Empty;
                #endregion
                #region Tab Icon
                this.TabButtonSprite[2].spriteName = "BT_Tabselected";
                this.TabButtonSprite[2].GetComponent<UIStretch>().relativeSize = selectedSize;
                this.TabButtonSprite[1].spriteName = "BT_Tabother";
                this.TabButtonSprite[1].GetComponent<UIStretch>().relativeSize = orginalSize;
                this.TabButtonSprite[0].spriteName = "BT_Tabother";
                this.TabButtonSprite[0].GetComponent<UIStretch>().relativeSize = orginalSize;
                #endregion
                #region 最终武器装备满足状态
                // Bit 16 marks the Duration row as the unmet requirement.
                if (otheMask > 0 && (otheMask & 16) != 0)
                {
                    NGUITools.SetActive(TabItemTipsSprite[0].gameObject, true);
                    TabItemValueLabel[0].color = Color.red;
                }
                #endregion
                break;
        }
        // Rebuilds the 3D model for the item of the tab just chosen.
        CreateWeapon();
    }
    /// <summary>
    /// FlashTime Tip
    /// </summary>
    private void ShowSpecialOffer()
    {
        // Called by name through Invoke 0.3 s after Enter or Resume, so renaming it breaks the
        // call. It needs package data and no guide. It shows on the first game when no offer has
        // been shown, or exactly at gameAllTimes 3, and only with no dialog open and fewer than 2
        // shown. Example: count goes 0 to 1 at first, 1 to 2 at game 3, then 2 blocks it.
        if (DataManager.GetTipsPackageData() != null && !isHelp)
        {
            #region 确定是否展示优惠
            if (
                (
                    PlayerDataManager.gameAllTimes == 0 &&
                    PlayerDataManager.SpecialOfferTipsCount == 0
                )
                ||
                PlayerDataManager.gameAllTimes == 3
            )
            {
                if (!SingletonUnity<Dorvotra.UI.UIManager>.Instance.IsHaveDialog()
                    && PlayerDataManager.SpecialOfferTipsCount < 2
                    )
                {
                    SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("SpecialOfferDialog", null, null, DataManager.GetTipsPackageData());
                    PlayerDataManager.SpecialOfferTipsCount += 1;
                    SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
                }
            }
            #endregion
        }
    }
    #region 状态接口
    /// <summary>
    /// Switches the camera to the weapon-store view, clears inspection and rebinds the model
    /// callbacks before drawing. The order matters: UpdateWeaponRequire sets the masks that
    /// TabSelect and CheckGuide read, and CheckGuide sets isHelp, which decides the offer. Enter
    /// always opens the gun tab.
    /// </summary>
    public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
    {
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(true);
        isShowWeaponState = false;
        SingletonUnity<UIShowWeaponModel>.Instance.SetSmooth(UIShowWeaponModel.LookWeaponState.WAIT_STATE);
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = new Action(ClickShowWeapon);
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = new Action(StopShowWeapon);
        // Without arguments the previous currentLevelData is kept and shown again.
        if (objects != null && objects.Length > 0)
        {
            this.currentLevelData = (LevelData)objects[0];
        }
        NGUITools.SetActive(gameObject, true);
        ContainerInfo.alpha = 1;
        SetTopMenu(objects);
        // Registered here and removed again in Suspend and Exit.
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        
        ShowLevelInfo(this.currentLevelData);
        UpdateWeaponRequire(this.currentLevelData);
        TabSelect(0);
        PlayAnim(0);
        #region 引导检查
        CheckGuide();
        #endregion
        if (!isHelp)
        {
            this.Invoke("ShowSpecialOffer", 0.3f);
        }
    }
    /// <summary>
    /// Same sequence as Enter, except it reopens the tab selected before suspension and plays the
    /// resume animation.
    /// </summary>
    public override void Resume(Dorvotra.UI.UIState state, params object[] objects)
    {
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(true);
        isShowWeaponState = false;
        SingletonUnity<UIShowWeaponModel>.Instance.SetSmooth(UIShowWeaponModel.LookWeaponState.WAIT_STATE);
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = new Action(ClickShowWeapon);
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = new Action(StopShowWeapon);
        
        if (objects != null && objects.Length > 0)
        {
            this.currentLevelData = (LevelData)objects[0];
        }
        NGUITools.SetActive(gameObject, true);
        ContainerInfo.alpha = 1;
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        
        ShowLevelInfo(this.currentLevelData);
        UpdateWeaponRequire(this.currentLevelData);
        TabSelect(currentSelectTapIndex);
        PlayAnim(1);
        #region 引导检查
        CheckGuide();
        #endregion
        if (!isHelp)
        {
            this.Invoke("ShowSpecialOffer", 0.3f);
        }
    }

    /// <summary>
    /// Places the model of whatever GetWeaponName returns at the resting pose weaponPosition and
    /// weaponAngel.
    /// </summary>
    public void CreateWeapon()
    {
        WeaponTableData weaponTableData = DataManager.GetWeaponTableData(GetWeaponName());
        SingletonUnity<UIShowWeaponModel>.Instance.CreateWeapon(weaponTableData, this.weaponPosition, this.weaponAngel, 1f);
    }
    /// <summary>
    /// PreSuspend and PreExit only start the out-animations; UIChosseWeaponState waits animTime
    /// before calling Suspend or Exit, which hide the object.
    /// </summary>
    public override void PreSuspend(Dorvotra.UI.UIState state, params object[] objects)
    {
        PlayAnim(3);
    }
    public override void PreExit(Dorvotra.UI.UIState state, params object[] objects)
    {
        PlayAnim(2);
    }
    /// <summary>
    /// Unhooks the click handler and both model callbacks so inspection events no longer reach this
    /// hidden screen, and stops any running camera tween.
    /// </summary>
    public override void Suspend(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = null;
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = null;
        SingletonUnity<UIShowWeaponModel>.Instance.StopCameraTween();
    }
    public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = null;
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = null;
        SingletonUnity<UIShowWeaponModel>.Instance.StopCameraTween();

    }
    #endregion
    #region 关卡信息显示
    /// <summary>
    /// A null level leaves the labels as they were; the star group is shown only when medalValue is
    /// positive.
    /// </summary>
    private void ShowLevelInfo(LevelData levelData)
    {
        if (levelData == null)
        {
            return;
        }
        AnimalData animalData = DataManager.GetAnimData(levelData.target);
        MissionObjectLabel.text = StringUtil.GetObjectInfoStr(levelData,animalData);
        MissionBounsLabel.text = levelData.bounsValue.ToString();
        if (levelData.medalValue > 0)
        {
            NGUITools.SetActive(MissionStarObject, true);
            MissionStarLabel.text = levelData.medalValue.ToString();
        }
        else
        {
            NGUITools.SetActive(MissionStarObject, false);
        }

    }
    #endregion
    #region 关卡要求改变
    /// <summary>
    /// Builds the requirement banner and the masks that TabSelect and CheckGuide read. The gun
    /// requirement takes priority: otheMask is only requested when needMask is 0, so it stays 0
    /// whenever a gun requirement exists. The banner is hidden only when both masks are 0.
    /// </summary>
    private void UpdateWeaponRequire(LevelData levelData)
    {
        isNeedNewWeapon = false;
        this.otheMask = 0;
        NGUITools.SetActive(MissionRequireObject, true);
        this.needMask = Singleton<LevelRequireManager>.Instance.UpdateLevelGunState(levelData);
        //检查是否符合需求的状态
        if (needMask > 0)
        {
            //是否需要切换
            //1.需要检查装备
            string weaponName = PlayerDataManager.GetCurrentUseWeapon();
            WeaponTableData gotWeaponTableData = DataManager.GetWeaponTableData(weaponName);
            // If the equipped gun fails the level check or bit 32 is set, the button reads Weapon
            // Change and a click swaps weapons instead of upgrading.
            bool checkState = Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeapon(levelData, gotWeaponTableData);
            if (checkState)
            {
                isNeedNewWeapon = true;
            }
            if ((needMask & 32) != 0 || isNeedNewWeapon)
            {
                //1).武器类型不一致
                isNeedNewWeapon = true;
                MissionRequireButtonLabel.text = "Weapon Change";
            }
            else
            {
                // upgradeType is what ClickRequireButton passes to UIWeaponUpgrade: 0 here for the
                // gun, 1 for goggles and 2 for the vehicle below.
                upgradeType = 0;
                MissionRequireButtonLabel.text = "Weapon Upgrade";
            }
            MissionRequireDetailInfoSprite.spriteName = "request_Gun";
        }
        else
        {
            this.otheMask = Singleton<LevelRequireManager>.Instance.UpdateOtherState(levelData);
            if (otheMask > 0)
            {
                
                #region 情况1
                // Only the first matching bit is used, in the order 16, 128, 256, so otheMask 272
                // (16 and 256) takes only the goggles case.
                if ((otheMask & 16) != 0)
                {
                    MissionRequireButtonLabel.text = "Goggles Upgrade";
                    MissionRequireDetailInfoSprite.spriteName = "request_NVG";
                    upgradeType = 1;
                    //判断情况1
                    //1).判断当前装备的是否可以满足无需再次跳转状况
                    string visionName = PlayerDataManager.GetCurrentUseVision();
                    WeaponTableData gotWeaponTableData = DataManager.GetWeaponTableData(visionName);
                    bool checkState = Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeapon(levelData, gotWeaponTableData);
                    // A failed goggles check turns the button into Goggles Change, which also goes
                    // down the swap path.
                    if (checkState)
                    {
                        MissionRequireButtonLabel.text = "Goggles Change";
                        isNeedNewWeapon = true;
                    }
                }
                #endregion
                #region 情况2
                else if ((otheMask & 128) != 0)
                {
                    MissionRequireButtonLabel.text = "Vehicle Upgrade";
                    MissionRequireDetailInfoSprite.spriteName = "request_NVG";
                    upgradeType = 2;
                }
                #endregion
                #region 情况3
                else if ((otheMask & 256) != 0)
                {
                    MissionRequireButtonLabel.text = "Vehicle Upgrade";
                    MissionRequireDetailInfoSprite.spriteName = "request_Truck";
                    upgradeType = 2;
                }
                #endregion
            }
            else
            {
                NGUITools.SetActive(MissionRequireObject, false);
            }
            //需求部分显示关卡无其他需求状态
        }
    }

    /// <summary>
    /// Equips an owned weapon that suits the level when possible, otherwise opens the store. The
    /// manager's ChangeWeaponName, ChangeWeaponClass and ChangeWeaponIndex are read right after
    /// CheckNeedChangeWeaponNoUpgrade, so that call must come first.
    /// </summary>
    private void DirectChangWeapon()
    {
        string weaponName = PlayerDataManager.GetCurrentUseWeapon();
        WeaponTableData gotWeaponTableData = DataManager.GetWeaponTableData(weaponName);

        bool checkState = Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeaponNoUpgrade(currentLevelData, gotWeaponTableData);

        string tmpWeaponName = Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponName;
        bool isNeedStore = true;
        if (!string.IsNullOrEmpty(tmpWeaponName))
        {
            // The weapon is equipped only when owned (state above 0) and its asset can be loaded;
            // otherwise isNeedStore stays true and the store opens.
            if (PlayerDataManager.GetWeaponState(tmpWeaponName) > 0)
            {
                string name = DataManager.GetWeaponTableData(tmpWeaponName).CurrentData.weaponName;
                if (SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(name))
                {
                    PlayerDataManager.SetCurrentUseWeapon(tmpWeaponName);
                    isNeedStore = false;
                    // Enter registers OnDoAction again, so it is removed first; Enter then redraws
                    // the whole screen with the newly equipped weapon.
                    SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
                    Enter(null, currentLevelData);
                    SingletonUnity<Dorvotra.UI.UIManager>.Instance.Toast("The most suitable weapon you own has been equipped.", 2);
                }
            }
        }
        if (isNeedStore)
        {
            int weaponClassInt = Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponClass;
            int weaponIndexInt = Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponIndex;
            // During the rifle buy guide the store opens at index 0 of the chosen class.
            if (MainGuideManager.Instance.GuideState<MainGuideManager.RifleGuideBuyTips>())
            {
                weaponIndexInt = 0;
            }
            this.GoNextState("UIStore", weaponClassInt, weaponIndexInt);
        }
    }

    /// <summary>
    /// Takes the swap path when isNeedNewWeapon is set, otherwise opens UIWeaponUpgrade with
    /// upgradeType and the current level.
    /// </summary>
    private void ClickRequireButton()
    {
        if (isNeedNewWeapon)
        {
            DirectChangWeapon();
        }
        else
        {
            this.GoNextState("UIWeaponUpgrade", upgradeType, currentLevelData);
        }
    }
    #endregion

    /// <summary>
    /// Bound to OnSmoothStart in Enter and Resume. It disables this UI state, fades the info panel,
    /// stops its particles, slides the bottom bar out and locks the top menu while the model moves
    /// to the inspection pose.
    /// </summary>
    public void ClickShowWeapon()
    {
        isShowWeaponState = true;
        getCurrentState().Enable = false;
        ContainerAlpha.Play();
        ContainerSystem.Stop();
        BottomContainer.animation.Play("UIBottomOut");
        SingletonUnity<UIShowWeaponModel>.Instance.InitSmoothFinger(showWeaponPosition, showWeaponAngel);
        SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(false);
    }

    /// <summary>
    /// Reverses ClickShowWeapon. It is bound to OnSmoothEnd and also called on Escape and the back
    /// button, and it returns the model to the resting pose.
    /// </summary>
    public void StopShowWeapon()
    {
        isShowWeaponState = false;
        getCurrentState().Enable = true;
        ContainerAlpha.PlayReverse();
        ContainerSystem.Play();
        BottomContainer.animation.Play("UIBottomIn");
        SingletonUnity<UIShowWeaponModel>.Instance.StopSmooth(weaponPosition, weaponAngel);
        SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(true);
    }

    private void Update()
    {
        // Escape acts only during inspection; otherwise this frame does nothing here.
        if (Input.GetKeyDown(KeyCode.Escape) && isShowWeaponState)
        {
            StopShowWeapon();
        }
    }

    #region 事件实现
    /// <summary>
    /// Dispatches clicks by the clicked object's name. During inspection every click except the top
    /// back button is ignored.
    /// </summary>
    public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        string eventName = uiEvent.gameObject.name;
        if (isShowWeaponState)
        {
            if (eventName == "ui_top_menu_back_button_bk")
            {
                StopShowWeapon();
            }
            return;
        }
        switch (eventName)
        {
            case "choose_weapon_play_button_bk":
                GoNextState("UIEquipitemRequest",currentLevelData);
                break;
            case "choose_weapon_store_button_bk":
                GoNextState("UIStoreIndexMenu");
                break;
            case "choose_weapon_upgrade_button_bk":
                // The upgrade button passes 5 and whether the level is a boat level.
                GoNextState("UIWeaponUpgrade", 5, currentLevelData.motionBoat);
                break;
            case "weapon_button_bk":
                TabSelect(0);
                break;
            case "truck_button_bk":
                TabSelect(1);
                break;
            case "NVG_button_bk":
                TabSelect(2);
                break;
            case "choose_weapon_require_button_bk":

                // Any open requirement-button guide step is ended after the click,
                // UpgradeWeaponTips being checked first.
                ClickRequireButton();
                if (MainGuideManager.Instance.GuideState<MainGuideManager.UpgradeWeaponTips>())
                {
                    MainGuideManager.Instance.EndGuide<MainGuideManager.UpgradeWeaponTips>();
                }
                else if (MainGuideManager.Instance.GuideState<MainGuideManager.RifleGuideBuyTips>())
                {
                    MainGuideManager.Instance.EndGuide<MainGuideManager.RifleGuideBuyTips>();
                }

                break;
            case "ui_top_menu_back_button_bk":
                if (isShowWeaponState)
                {
                    StopShowWeapon();
                }
                break;
            default:
                break;
        }
    }
    #endregion

}
