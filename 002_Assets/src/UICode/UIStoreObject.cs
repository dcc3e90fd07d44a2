/*
 * Runs a weapon store screen: it lists the items of one weapon class in a scrolling grid, shows
 * stats and buy, unlock or equip controls for the selected item, and displays its 3D model,
 * downloading the model asset first when it cannot be loaded yet. Enter and Resume build the grid
 * through InitItem, which selects an item through FinishSelect. FinishSelect sets
 * mWeaponTableData, which ShowWeapon, ShowWeaponInfo, UpdateLabelInfo and LoadWeapon all read, so
 * it must be set before any of them runs. Clicks arrive in OnDoAction, which is registered while
 * the screen is active and removed in Exit and Suspend. A show mode, entered and left through the
 * model viewer's smooth start and end callbacks, hides the panels and freezes selection until it
 * is left through the back button, Escape or the end callback.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Dorvotra.UI;
using UnityEngine;

public class UIStoreObject : UIObject
{
    #region Var
    /// <summary>
    /// Names of the items in the current class, in grid order: entry i matches ItemList[i] and the
    /// index that FinishSelect receives.
    /// </summary>
    private List<string> weaponNameList;
    public delegate void SelectIndex(int index);
    /// <summary>
    /// Raised by FinishSelect with the chosen index; set to null in Exit and Suspend so subscribers
    /// do not outlive the screen.
    /// </summary>
    public event SelectIndex selectIndex;
    public delegate void UpdateShowState();
    /// <summary>
    /// Raised after a purchase or an equip so subscribers can refresh; also set to null in Exit and
    /// Suspend.
    /// </summary>
    public event UpdateShowState updateShowState;
    /// <summary>
    /// Created in Awake; InitItem takes grid cells from it, and Exit and Suspend hand ItemList back
    /// to it.
    /// </summary>
    private ItemPool myItemPool;
    public GameObject uiGridObject;
    private List<GameObject> ItemList = new List<GameObject>();
    /// <summary>
    /// ShowWeaponInfo writes slots 0 to 6 of this array and the next two, so each needs at least
    /// seven entries.
    /// </summary>
    public UILabel[] ItemValueLabel;
    public UISprite[] ItemIconSprite;
    public UILabel[] ItemNameLabel;
    public UILabel weaponNameLabel;
    public UILabel weaponDescriptNameLabel;
    public UILabel weaponAreaLabel;
    public GameObject WeaponStoreBuyOneObject;
    public GameObject WeaponStoreBuyTwoObject;
    public GameObject WeaponStoreUnlockObject;
    public UILabel WeaponStoreUnlockTipsLabel;
    public GameObject WeaponStoreBuyOneOffPriceObject;
    public UILabel WeaponStoreBuyOneOffPriceValueLabel;
    public UISprite WeaponStoreBuyOneIconSprite;
    public UILabel WeaponStoreOnePriceValueLabel;
    public UILabel WeaponStoreBuyOneValueLabel;
    public UILabel WeaponStoreBuyTwoValueLabel;
    public GameObject WeaponStoreBuyTwoOffPriceObject;
    public UILabel WeaponStoreBuyTwoOffPriceValueLabel;
    public GameObject WeaponStoreEquipObject;
    public UILabel WeaponEquipLabel;
    public UIButton WeaponEquipButton;
    public GameObject WeaponDownloadingObject;
    public UILabel WeaponDownloadUIlabel;
    public UISprite WeaponDownloadTipsSprite;
    public UIWidget ContainerInfo;
    public TweenAlpha ContainerAlpha;
    /// <summary>
    /// Resting pose of the model, used by CreateWeapon and by StopSmooth when show mode ends.
    /// </summary>
    private Vector3 weaponPosition = Vector3.zero;
    private Vector3 weaponAngel = new Vector3(0, 0, 0);
    /// <summary>
    /// Pose given to InitSmoothFinger when show mode starts.
    /// </summary>
    private Vector3 showWeaponPosition = new Vector3(0.6f, 0.8f, -3f);
    private Vector3 showWeaponAngel = new Vector3(32f, -38f, 0);
    private bool isShowWeaponState = false;// is in show weapon mode
    /// <summary>
    /// Set by ShowWeapon from weaponNameList; used as the key for saving ownership and the equipped
    /// item and passed on to the upgrade and shoot screens.
    /// </summary>
    private string currentSelectName;
    /// <summary>
    /// Set only in FinishSelect; every method that reads it assumes an item has been selected.
    /// </summary>
    private WeaponTableData mWeaponTableData;
    /// <summary>
    /// Download being tracked; UpdateDownLoadProgress refreshes the progress widgets from it each
    /// frame while the downloading panel is active.
    /// </summary>
    private AssetBase currentDownloadAssetBase;
    /// <summary>
    /// Reused for the progress text each frame and emptied by setting Length to 0.
    /// </summary>
    private StringBuilder sb = new StringBuilder(64);
    private int currentClassIndex = 0;// current select weapon class
    private int currentSelectId;// current select weapon index
    public GameObject WeaponStoreShootButtonObject;
	public GameObject WeaponStoreShootButtonTips;
    public GameObject WeaponStoreUpgradeButtonObject;
	/// <summary>
	/// Chosen by ShowWeaponInfo to match the item type (truck, vision or weapon getter); ShowWeapon
	/// calls it right after ShowWeaponInfo, so it is set by then.
	/// </summary>
	private Func<string> GetWeaponEquipState = null;
    public UIScrollView uiScrollView;
    public UICenterOnChild uiCenterOnChild;
    /// <summary>
    /// Fetched from the scroll view on first use by UpdateSelectPosition or ForceShowSelect.
    /// </summary>
    private UIPanel clipPanel;
    public GameObject BottomContainer;
    public GameObject CenterContainer;
    public GameObject BuyWeaponButtonParentObject;
    public GameObject EquipButtonParentObject;
    #endregion
    #region NGUI
    /// <summary>
    /// Maps the int onto UIAnimTypeEnmu; Enter and Resume play the same in clips except for the
    /// center clip, PreExit and PreSuspend do the same for the out clips, and any other value plays
    /// nothing.
    /// </summary>
    private void PlayAnim(int type)
    {
        switch ((UIAnimTypeEnmu)type)
        {
            case UIAnimTypeEnmu.Enter:
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case UIAnimTypeEnmu.Resume:
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case UIAnimTypeEnmu.PreExit:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
            case UIAnimTypeEnmu.PreSuspend:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
        }
    }
    /// <summary>
    /// The pool must exist before Enter, Exit or Suspend use it.
    /// </summary>
    private void Awake()
    {
        myItemPool = new ItemPool();
    }
    /// <summary>
    /// Sets up the camera and model viewer, then reads optional arguments: objects[0] is the class
    /// index and objects[1] the item index, both cast to int, so they must be boxed ints. Example:
    /// Enter(state, 2, 5) opens class 2 with item 5 selected; with no arguments both are 0.
    /// </summary>
    public override void Enter(UIState state, params object[] objects)
    {
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(true);
        NGUITools.SetActive(gameObject, true);
        SingletonUnity<UIShowWeaponModel>.Instance.SetSmooth(UIShowWeaponModel.LookWeaponState.WAIT_STATE);
        // The viewer calls ClickShowWeapon when it starts a smooth move and StopShowWeapon when it
        // ends; Exit and Suspend set both back to null.
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = ClickShowWeapon;
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = StopShowWeapon;
        SetTopMenu(objects);
        // Paired with UnRegisterAction in Exit and Suspend so clicks reach only an active screen.
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        PlayAnim((int)UIAnimTypeEnmu.Enter);
        currentClassIndex = 0;
        currentSelectId = 0;
        if (objects.Length > 0)
        {
            currentClassIndex = (int)objects[0];
            if (objects.Length > 1)
            {
                currentSelectId = (int)objects[1];
            }
        }
        // InitItem selects currentSelectId, so the arguments must be parsed first.
        InitItem(currentClassIndex);
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryWeaponStoreTitle,
            GameManger.FlurryWeaponStoreEnter, "all");
    }
    /// <summary>
    /// Same setup as Enter, except it keeps currentClassIndex and currentSelectId from before
    /// Suspend, so the grid comes back on the same item, and it sends no enter event.
    /// </summary>
    public override void Resume(UIState state, params object[] objects)
    {
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(true);
        SingletonUnity<UIShowWeaponModel>.Instance.SetSmooth(UIShowWeaponModel.LookWeaponState.WAIT_STATE);
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = ClickShowWeapon;
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = StopShowWeapon;
        NGUITools.SetActive(gameObject, true);
        PlayAnim((int)UIAnimTypeEnmu.Resume);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        InitItem(currentClassIndex);
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
    }
    /// <summary>
    /// Deactivates the screen and undoes what Enter set up: unregisters clicks, returns the cells
    /// to the pool, clears both events and the viewer callbacks, and stops the camera tween.
    /// </summary>
    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        // Cells are handed back before the list is cleared; clearing first would lose the
        // references the pool needs.
        myItemPool.RecyleItem(ItemList);
        ItemList.Clear();
        selectIndex = null;
        updateShowState = null;
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = null;
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = null;
        SingletonUnity<UIShowWeaponModel>.Instance.StopCameraTween();
    }
    /// <summary>
    /// Only plays the out animation; teardown happens later in Exit.
    /// </summary>
    public override void PreExit(UIState state, params object[] objects)
    {
        PlayAnim((int)UIAnimTypeEnmu.PreExit);
    }
    public override void PreSuspend(UIState state, params object[] objects)
    {
        PlayAnim((int)UIAnimTypeEnmu.PreSuspend);
    }
    /// <summary>
    /// Performs the same teardown as Exit; the class and item indexes stay set for Resume.
    /// </summary>
    public override void Suspend(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        myItemPool.RecyleItem(ItemList);
        ItemList.Clear();
        selectIndex = null;
        updateShowState = null;
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = null;
        SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = null;
        SingletonUnity<UIShowWeaponModel>.Instance.StopCameraTween();
    }
    /// <summary>
    /// Dispatches on the name of the clicked GameObject; a null event or an unknown name does
    /// nothing.
    /// </summary>
    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        string name = uiEvent.gameObject.name;
        switch (name)
        {
            case "weapon_store_buy_one_button_bk":
                // Chooses the currency for the first buy button: it pays with type 0 whenever cost
                // is above -1, with or without a gold price, and with type 1 otherwise. Example:
                // cost 500 with cost2 20 gives type 0; cost -1 with cost2 20 gives type 1.
                WeaponData tempWeaponData1 = mWeaponTableData.CurrentData;
                if (tempWeaponData1.cost2 > 0 && tempWeaponData1.cost > -1)
                {
                    ClikBuy(0);
                }
                else if (tempWeaponData1.cost > -1)
                {
                    ClikBuy(0);
                }
                else
                {
                    ClikBuy(1);
                }
                break;
            case "weapon_store_buy_two_button_bk":
                // Second buy button: type 1 when both a cash price (cost > -1) and a gold price
                // (cost2 > 0) exist, type 0 with only a cash price, otherwise type 1.
                WeaponData tempWeaponData2 = mWeaponTableData.CurrentData;
                if (tempWeaponData2.cost2 > 0 && tempWeaponData2.cost > -1)
                {
                    ClikBuy(1);
                }
                else if (tempWeaponData2.cost > -1)
                {
                    ClikBuy(0);
                }
                else
                {
                    ClikBuy(1);
                }
                break;
            case "weapon_store_equip_button_bk":
                Equiped();
                break;
            case "weapon_store_upgrade_button_bk":
                GoNextState("UIWeaponUpgrade", 3, currentSelectName);
                break;
            case "weapon_store_shoot_button_bk":
                // Test shooting is ignored for ORV and TVG items; ShowWeaponInfo also hides the
                // shoot button for them.
                if (mWeaponTableData.BaseData.weaponType == WeaponData.WeaponType.ORV ||
                    mWeaponTableData.BaseData.weaponType == WeaponData.WeaponType.TVG)
                {
                    return;
                }
                // Records the tip state for this table name before leaving; InitItem and
                // ShowWeaponInfo hide the tip object when GetTestShootTips returns false.
                PlayerDataManager.SetTestShootTips(mWeaponTableData.BaseData.tableName);
                GoNextState("UIShootObject", currentSelectName);
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryWeaponStoreTitle, "test_shoot",
                    currentSelectName);
                break;
            // Here the back button only leaves show mode; outside show mode this case does
            // nothing.
            case "ui_top_menu_back_button_bk":
                if (isShowWeaponState)
                    StopShowWeapon();
                break;
        }
    }
    /// <summary>
    /// Turns particle playback on or off on every grid cell, skipping null cells and cells without
    /// a WeaponStoreItem.
    /// </summary>
    private void SetItemParticleSystem(bool isEnable)
    {
        for (int i = 0; i < ItemList.Count; i++)
        {
            GameObject tempObj = ItemList[i];
            if (tempObj != null)
            {
                WeaponStoreItem tempItem = tempObj.GetComponent<WeaponStoreItem>();
                if (tempItem != null)
                {
                    tempItem.SetPlayParticleSystem(isEnable);
                }
            }
        }
    }
    /// <summary>
    /// Enters show mode: sets the flag that FinishSelect and the back and Escape handlers check,
    /// disables input on the current state, fades the info container, slides the bottom bar out,
    /// stops scrolling, moves the model to the show pose, pauses cell particles and blocks top menu
    /// events.
    /// </summary>
    public void ClickShowWeapon()
    {
        isShowWeaponState = true;
        getCurrentState().Enable = false;
        ContainerAlpha.Play();
        BottomContainer.animation.Play("UIBottomOut");
        uiScrollView.enabled = false;
        SingletonUnity<UIShowWeaponModel>.Instance.InitSmoothFinger(showWeaponPosition, showWeaponAngel);
        SetItemParticleSystem(false);
        SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(false);
    }
    /// <summary>
    /// Undoes ClickShowWeapon without playing the bottom-in clip; LoadWeapon calls it after
    /// creating a model so a new selection always starts outside show mode.
    /// </summary>
    public void StopLookWeapon()
    {
        isShowWeaponState = false;
        getCurrentState().Enable = true;
        ContainerAlpha.PlayReverse();
        uiScrollView.enabled = true;
        SingletonUnity<UIShowWeaponModel>.Instance.StopSmooth(weaponPosition, weaponAngel);
        SetItemParticleSystem(true);
        SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(true);
    }
    /// <summary>
    /// Undoes every step of ClickShowWeapon, sliding the bottom bar back in; reached through the
    /// viewer's end callback, the back button and Escape.
    /// </summary>
    public void StopShowWeapon()
    {
        isShowWeaponState = false;
        getCurrentState().Enable = true;
        uiScrollView.enabled = true;
        ContainerAlpha.PlayReverse();
        BottomContainer.animation.Play("UIBottomIn");
        SingletonUnity<UIShowWeaponModel>.Instance.StopSmooth(weaponPosition, weaponAngel);// stop moving
        SetItemParticleSystem(true);
        SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(true);
    }
    /// <summary>
    /// Rebuilds the grid for a class; classIndex is cast to WeaponType, so it must equal the enum
    /// value of that class. Cells are added and laid out first, and only then are FinishSelect and
    /// UpdateSelectPosition run, because they read cell positions set by Reposition.
    /// </summary>
    public void InitItem(int classIndex)
    {
        weaponNameList = DataManager.GetWeaponNameList((WeaponData.WeaponType)classIndex);
        // Pooled cells from a previous build are hidden before they are reused.
        myItemPool.SetActive(false);
        string itemName = "WeaponStoreItem";
        UIGrid tempUIGrid = uiGridObject.GetComponent<UIGrid>();
        ItemList.Clear();
        // Removes the old cells from the grid so Reposition lays out only the new ones.
        uiGridObject.transform.DetachChildren();
        for (int i = 0; i < weaponNameList.Count; i++)
        {
            // Each cell is named with its index and receives that index and this screen through
            // InitWeaponItem.
            GameObject tempObject = NGUITools.AddMyChild(uiGridObject, myItemPool.GetItem(itemName));
            tempObject.name = "WeaponStoreItem" + i;
            ItemList.Add(tempObject);
            WeaponData data = DataManager.GetWeaponTableData(weaponNameList[i]).CurrentData;
            WeaponStoreItem item = tempObject.GetComponent<WeaponStoreItem>();
            item.InitWeaponItem(i, data, this);// 显示
        }
        NGUITools.MarkParentAsChanged(uiGridObject);
        tempUIGrid.Reposition();
        uiScrollView.ResetPosition();
        // After a drag settles, DragFinish picks a visible cell if the selected one has scrolled
        // out of view.
        uiCenterOnChild.onFinished = DragFinish;
        // currentSelectId must be a valid index into weaponNameList; an empty class or a larger id
        // makes the list indexing throw.
        FinishSelect(currentSelectId);
        UpdateSelectPosition(currentSelectId);
		// Uses the table data that FinishSelect has just set.
		if (!PlayerDataManager.GetTestShootTips(mWeaponTableData.BaseData.tableName))
        {
			WeaponStoreShootButtonTips.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// Fills the seven stat slots for the selected item: ORV and TVG items use slots 0 and 1 and
    /// blank the other five, while all other types use all seven. It also picks the equip-state
    /// getter and whether the shoot button shows.
    /// </summary>
    public void ShowWeaponInfo()
    {
        WeaponData data = mWeaponTableData.CurrentData;
        weaponNameLabel.text = data.weaponDisplayName;
        if (data.weaponType == WeaponData.WeaponType.ORV)
        {
			GetWeaponEquipState = PlayerDataManager.GetCurrentUseTruck;
            // Shown as a whole percent of 1 minus the value: shock 0.25 displays as about 75%, and
            // the exact percent format depends on the current culture.
            ItemValueLabel[0].text = (1f - data.shock).ToString("p0");
            ItemValueLabel[1].text = (1f - data.frequency).ToString("p0");
            ItemValueLabel[2].text = string.Empty;
            ItemValueLabel[3].text = string.Empty;
            ItemValueLabel[4].text = string.Empty;
            ItemValueLabel[5].text = string.Empty;
            ItemValueLabel[6].text = string.Empty;
            ItemIconSprite[0].spriteName = "UI_infoicon_carbalence";
            ItemNameLabel[0].text = "Damper";
            ItemIconSprite[1].spriteName = "UI_infoicon_carsmooth";
            ItemNameLabel[1].text = "Spring";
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
            weaponDescriptNameLabel.text = data.description.Replace('#', ',');// 如果用‘，’符号话~编辑器里面会报错，所以用‘#’代替
            weaponAreaLabel.text = data.rankRegion;
			NGUITools.SetActive(WeaponStoreShootButtonObject, false);
		}
		else if (data.weaponType == WeaponData.WeaponType.TVG)
		{
			GetWeaponEquipState = PlayerDataManager.GetCurrentUseVision;
			// Values get an "s" suffix as seconds: batteryLife 30 shows "30s".
			ItemValueLabel[0].text = data.batteryLife.ToString() + "s";
			ItemValueLabel[1].text = data.PutOnTime.ToString() + "s";
			ItemValueLabel[2].text = string.Empty;
			ItemValueLabel[3].text = string.Empty;
			ItemValueLabel[4].text = string.Empty;
			ItemValueLabel[5].text = string.Empty;
			ItemValueLabel[6].text = string.Empty;
			ItemIconSprite[0].spriteName = "UI_infoicon_Thermaltime";
			ItemNameLabel[0].text = "Duration";
			ItemIconSprite[1].spriteName = "UI_infoicon_takeon";
			ItemNameLabel[1].text = "Activate Speed";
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
			weaponDescriptNameLabel.text = data.description.Replace('#', ',');
			weaponAreaLabel.text = data.rankRegion;
			NGUITools.SetActive(WeaponStoreShootButtonObject, false);
		}
		else
		{
 			// Every type other than ORV and TVG takes this branch.
 			GetWeaponEquipState = PlayerDataManager.GetCurrentUseWeapon;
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
			ItemValueLabel[0].text = data.maxDamage.ToString();
			ItemValueLabel[1].text = data.damage.ToString();
			// Stability is 1 minus Shake as a percent: Shake 0.1 shows 90%.
			ItemValueLabel[2].text = (1f - data.Shake).ToString("p0");
			ItemValueLabel[3].text = data.maxPower.ToString();
			ItemValueLabel[4].text = data.magazineCapacity.ToString();
			// calculate reload time to show
			float tempFloat = 0f;
			if (data.magazinType == WeaponData.MagazineType.External)
			{
				// External magazine: one load loop plus rechamber, scaled by loadSpeed. Example:
				// loop 2, rechamber 0.5, speed 1.25 gives 2.5 / 1.25 = "2.00S".
				tempFloat = (data.loadLoopTime + data.rechamberTime) / data.loadSpeed;
			}
			else
			{
				// Other magazines load round by round: start + end + loop × capacity + rechamber,
				// then divided by loadSpeed. Example: 0.5 + 0.5 + 0.4 × 5 + 0.6 = 3.6, and 3.6 /
				// 1.2 = "3.00S".
				tempFloat = data.loadStartTime + data.loadEndTime + data.loadLoopTime * data.magazineCapacity + data.rechamberTime;
				tempFloat /= data.loadSpeed;
			}
			ItemValueLabel[5].text = tempFloat.ToString("F2") + "S";
			// Quality is a fraction shown as a whole percent: 0.8 shows 80%.
			ItemValueLabel[6].text = data.Quality.ToString("p0");
			weaponDescriptNameLabel.text = data.description.Replace('#', ',');// 如果用‘，’符号话~编辑器里面会报错，所以用‘#’代替
			weaponAreaLabel.text = data.rankRegion;
			NGUITools.SetActive(WeaponStoreShootButtonObject, true);
			if (!PlayerDataManager.GetTestShootTips(mWeaponTableData.BaseData.tableName))
			{
				WeaponStoreShootButtonTips.SetActiveRecursively(false);
			}
		}
    }
    /// <summary>
    /// Does nothing in show mode so the displayed model is not swapped. Otherwise it stores the
    /// index and table data, refreshes the info and controls through ShowWeapon, loads the model,
    /// and raises selectIndex.
    /// </summary>
    public void FinishSelect(int index)
    {
        if (isShowWeaponState)
        {
            return;
        }
        currentSelectId = index;
        // Must come before ShowWeapon and LoadWeapon, which read it.
        mWeaponTableData = DataManager.GetWeaponTableData(weaponNameList[index]);
        ShowWeapon(weaponNameList[index]);
        LoadWeapon();
        if (selectIndex != null)
        {
            selectIndex(index);
        }
    }
    /// <summary>
    /// If the selected cell lies outside the clip panel, scrolls by the offset from that cell to
    /// the nearest visible cell on the side IsPanelUp reports, so the selected cell lands where the
    /// visible one was.
    /// </summary>
    private void UpdateSelectPosition(int ii)
    {
        if (clipPanel == null)
        {
            clipPanel = uiScrollView.gameObject.GetComponent<UIPanel>();
        }
        Vector3 nextPosition = ItemList[ii].transform.position;
        if (!clipPanel.IsVisible(nextPosition))
        {
            Vector3 v3 = FindOkPosition(clipPanel.IsPanelUp(nextPosition), ii);
            uiScrollView.MoveAbsolute(v3 - nextPosition);
        }
    }
    /// <summary>
    /// From index, scans to higher indexes when updirection is true and lower ones otherwise,
    /// returning the first visible cell's position. If none is visible it returns the cell's own
    /// position, which gives UpdateSelectPosition a zero move.
    /// </summary>
    private Vector3 FindOkPosition(bool updirection, int index)
    {
        if (updirection)
        {
            for (int i = index + 1; i < ItemList.Count; i++)
            {
                Vector3 position = ItemList[i].transform.position;
                if (clipPanel.IsVisible(position))
                {
                    return position;
                }
            }
        }
        else
        {
            for (int i = index - 1; i > -1; i--)
            {
                Vector3 position = ItemList[i].transform.position;
                if (clipPanel.IsVisible(position))
                {
                    return position;
                }
            }
        }
        return ItemList[index].transform.position;
    }
    /// <summary>
    /// After a drag, if the selected cell has left the view, the selection moves to a visible
    /// neighbour instead of scrolling back; if no neighbour is visible the selection stays.
    /// </summary>
    private void ForceShowSelect()
    {
        if (clipPanel == null)
        {
            clipPanel = uiScrollView.gameObject.GetComponent<UIPanel>();
        }
        int index = currentSelectId;
        Vector3 nextPosition = ItemList[index].transform.position;
        if (!clipPanel.IsVisible(nextPosition))
        {
            FindNextIndex(clipPanel.IsPanelUp(nextPosition), index);
        }
    }
    /// <summary>
    /// Same scan as FindOkPosition, but it selects the first visible cell through FinishSelect and
    /// stops there.
    /// </summary>
    private void FindNextIndex(bool updirection, int index)
    {
        if (updirection)
        {
            for (int i = index + 1; i < ItemList.Count; i++)
            {
                Vector3 position = ItemList[i].transform.position;
                if (clipPanel.IsVisible(position))
                {
                    FinishSelect(i);
                    break;
                }
            }
        }
        else
        {
            for (int i = index - 1; i > -1; i--)
            {
                Vector3 position = ItemList[i].transform.position;
                if (clipPanel.IsVisible(position))
                {
                    FinishSelect(i);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Assigned to uiCenterOnChild.onFinished in InitItem.
    /// </summary>
    private void DragFinish()
    {
        ForceShowSelect();
    }
    /// <summary>
    /// Type 0 charges cost through UseCoinsOne; any other type charges cost2 × discountAmount
    /// rounded up through UseCoinsTwo, so cost2 25 with discount 0.7 charges 18. ClikBuy treats a
    /// negative result as a shortfall of that size.
    /// </summary>
    public int UseCoins(WeaponData data, int currentSelect)
    {
        if (currentSelect == 0)
        {
            return PlayerDataManager.UseCoinsOne(data.cost);
        }
        else
        {
            return PlayerDataManager.UseCoinsTwo(Mathf.CeilToInt(data.cost2 * data.discountAmount));
        }
    }
    /// <summary>
    /// Type 0 is the cash price and 1 the gold price, as chosen in OnDoAction.
    /// </summary>
    private void ClikBuy(int moenyType)
    {
        int num = UseCoins(mWeaponTableData.CurrentData, moenyType);
        // On a shortfall it opens the top-up screen for that currency with the missing amount: a
        // result of -120 for type 0 opens UIMoneyMenu with 120.
        if (num < 0)
        {
            if (moenyType == 0)
            {
                GoNextState("UIMoneyMenu", -num);
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "money", "buy_weapon");
            }
            else
            {
                GoNextState("UIGoldMenu", -num);
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "buy_weapon");
            }
        }
        else
        {
            // State 1 makes the GetWeaponState(name) < 1 checks in ShowWeapon and LoadWeapon
            // false, so this item shows the owned layout from now on.
            PlayerDataManager.SaveWeaponState(currentSelectName, 1);
            // With no data, type 0 switches to the owned layout with the equip button enabled.
            UpdateLabelInfo(0);
            if (updateShowState != null)
            {
                updateShowState();
            }
            // BuyWeaponClickOK runs when the purchase dialog is confirmed.
            SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("ShowBuyNewWeapon", BuyWeaponClickOK, null, mWeaponTableData);
            NGUITools.SetActive(WeaponStoreUpgradeButtonObject, true);
            if (mWeaponTableData.BaseData.weaponType == WeaponData.WeaponType.ORV ||
                mWeaponTableData.BaseData.weaponType == WeaponData.WeaponType.TVG)
            {
                // ORV and TVG items use a different upgrade button anchor than other types;
                // LoadWeapon and DownLoadFinish set the same pair of offsets.
                WeaponStoreUpgradeButtonObject.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.41f, -0.4333333f);
            }
            else
            {
                WeaponStoreUpgradeButtonObject.GetComponent<UIAnchor>().relativeOffset =new Vector2(-0.1575f, -0.4333333f);
            }
            Singleton<AchievementManager>.Instance.AddAchievementBuyWeapon(mWeaponTableData);
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.UIWeaponPurchase);
            if (moenyType == 0)
            {
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryWeaponStoreTitle,
                    "weapon_buy_money", currentSelectName);
            }
            else
            {
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryWeaponStoreTitle,
                    "weapon_buy_gold", currentSelectName);
                // Reports whether the gold purchase was discounted, as the text of discountAmount
                // < 1.
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryWeaponStoreTitle, "weapon_buy_sales", (mWeaponTableData.CurrentData.discountAmount<1f).ToString());
            }
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryWeaponStoreTitle, "weapon_buy_level", PlayerDataManager.GetPlayerLevel().ToString());
        }
    }
    /// <summary>
    /// If the main guide is at its BuyRifle step, a confirmed purchase starts the EquipRifle step.
    /// </summary>
    private void BuyWeaponClickOK(object type)
    {
        if (MainGuideManager.Instance.GuideState<MainGuideManager.BuyRifle>())
        {
            MainGuideManager.Instance.StartGuide<MainGuideManager.EquipRifle>();
        }
    }
    /// <summary>
    /// Saves the selection into the slot for its type: TVG sets the vision, ORV sets the boat when
    /// inWater is true and the truck otherwise, and every other type sets the weapon. Then it shows
    /// the equipped layout and notifies subscribers.
    /// </summary>
    private void Equiped()
    {
        if (mWeaponTableData.BaseData.weaponType == WeaponData.WeaponType.TVG)
        {
            PlayerDataManager.SetCurrentUseVision(currentSelectName);
        }
        else if (mWeaponTableData.BaseData.weaponType == WeaponData.WeaponType.ORV)
        {
            if (mWeaponTableData.BaseData.inWater)
            {
                PlayerDataManager.SetCurrentUseBoat(currentSelectName);
            }
            else
            {
                PlayerDataManager.SetCurrentUseTruck(currentSelectName);
            }
        }
        else
        {
            PlayerDataManager.SetCurrentUseWeapon(currentSelectName);
        }
        UpdateLabelInfo(1);
        if (updateShowState != null)
        {
            updateShowState();
        }
        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.UIWeaponEquip);
    }
    /// <summary>
    /// With data it shows the lock or purchase layout for that item; without data, type 0 shows
    /// owned but not equipped and type 1 shows equipped with the button disabled, and other type
    /// values change nothing there. In every case ORV items hide the equip controls at the end.
    /// </summary>
    public void UpdateLabelInfo(int type, WeaponData data = null)
    {
        if (data != null)
        {
            string HaveGetTips = string.Empty;
            // An item is locked only when unlockRegion is set and the player's star count there is
            // below unlockMedal. Example: unlockMedal 10 with 7 stars yields the tip "Gain 10 :)
            // in <region> to unlock".
            if (!string.IsNullOrEmpty(data.unlockRegion))
            {
                if (PlayerDataManager.GetHaveStarCount(data.unlockRegion) < data.unlockMedal)
                {
                    HaveGetTips = "Gain " + data.unlockMedal + " :) in " + data.unlockRegion + " to unlock";
                }
                else
                {
                    HaveGetTips = string.Empty;
                }
            }
            if (!string.IsNullOrEmpty(HaveGetTips))
            {
                NGUITools.SetActive(WeaponStoreBuyOneObject, false);
                NGUITools.SetActive(WeaponStoreBuyTwoObject, false);
                NGUITools.SetActive(WeaponStoreEquipObject, false);
                NGUITools.SetActive(WeaponStoreUnlockObject, true);
                WeaponStoreUnlockTipsLabel.text = HaveGetTips;
            }
            else
            {
                NGUITools.SetActive(WeaponStoreUnlockObject, false);
                // Both prices give the two-button layout, with cash on one and gold on two; cash
                // only gives one button with the cash icon; gold only gives one button with the
                // gold icon; no price only logs an error.
                if (data.cost > -1 && data.cost2 > 0)
                {
                    NGUITools.SetActive(WeaponStoreBuyOneObject, false);
                    NGUITools.SetActive(WeaponStoreBuyTwoObject, true);
                    NGUITools.SetActive(WeaponStoreEquipObject, false);
                    WeaponStoreBuyOneValueLabel.text = data.cost.ToString();
                    if (data.discountAmount < 1f)
                    {
                        NGUITools.SetActive(WeaponStoreBuyTwoOffPriceObject, true);
                        // The discounted price is rounded up and the full price shown beside it:
                        // cost2 40 at discount 0.75 shows 30 next to 40.
                        WeaponStoreBuyTwoValueLabel.text = Mathf.CeilToInt(data.cost2 * data.discountAmount).ToString();
                        WeaponStoreBuyTwoOffPriceValueLabel.text = data.cost2.ToString();
                    }
                    else
                    {
                        NGUITools.SetActive(WeaponStoreBuyTwoOffPriceObject, false);
                        WeaponStoreBuyTwoValueLabel.text = data.cost2.ToString();
                    }
                }
                else if (data.cost > -1)
                {
                    NGUITools.SetActive(WeaponStoreBuyOneObject, true);
                    NGUITools.SetActive(WeaponStoreBuyTwoObject, false);
                    NGUITools.SetActive(WeaponStoreBuyOneOffPriceObject, false);
                    NGUITools.SetActive(WeaponStoreEquipObject, false);
                    WeaponStoreOnePriceValueLabel.text = data.cost.ToString();
                    WeaponStoreBuyOneIconSprite.spriteName = "UI_Mainmenu_cash";
                }
                else if (data.cost2 > 0)
                {
                    NGUITools.SetActive(WeaponStoreBuyOneObject, true);
                    NGUITools.SetActive(WeaponStoreBuyTwoObject, false);
                    NGUITools.SetActive(WeaponStoreEquipObject, false);
                    WeaponStoreBuyOneIconSprite.spriteName = "UI_Mainmenu_Goldcoin";
                    if (data.discountAmount < 1f)
                    {
                        NGUITools.SetActive(WeaponStoreBuyOneOffPriceObject, true);
                        WeaponStoreOnePriceValueLabel.text = Mathf.CeilToInt(data.cost2 * data.discountAmount).ToString();
                        WeaponStoreBuyOneOffPriceValueLabel.text = data.cost2.ToString();
                    }
                    else
                    {
                        NGUITools.SetActive(WeaponStoreBuyOneOffPriceObject, false);
                        WeaponStoreOnePriceValueLabel.text = data.cost2.ToString();
                    }
                }
                else
                {
                    Debug.LogError("All cost zero!!!!");
                }
            }
        }
        else
        {
            if (type == 0)
            {
                NGUITools.SetActive(WeaponStoreBuyOneObject, false);
                NGUITools.SetActive(WeaponStoreBuyTwoObject, false);
                NGUITools.SetActive(WeaponStoreUnlockObject, false);
                NGUITools.SetActive(WeaponStoreUpgradeButtonObject, true);
                NGUITools.SetActive(WeaponStoreEquipObject, true);
                WeaponEquipLabel.text = "Equipp";
                WeaponEquipButton.isEnabled = true;
            }
            else if (type == 1)
            {
                NGUITools.SetActive(WeaponStoreBuyOneObject, false);
                NGUITools.SetActive(WeaponStoreBuyTwoObject, false);
                NGUITools.SetActive(WeaponStoreUnlockObject, false);
                NGUITools.SetActive(WeaponStoreUpgradeButtonObject, true);
                NGUITools.SetActive(WeaponStoreEquipObject, true);
                WeaponEquipLabel.text = "Equipped";
                WeaponEquipButton.isEnabled = false;
            }
        }
        // Reads the selected item, not data, so ORV equip controls are hidden whatever layout was
        // chosen above.
        WeaponData baseData = mWeaponTableData.BaseData;
        if (baseData.weaponType == WeaponData.WeaponType.ORV)
        {
            NGUITools.SetActive(WeaponStoreEquipObject, false);
        }
    }
    /// <summary>
    /// Stores the name and fills the stats, which also chooses GetWeaponEquipState. An item that is
    /// not owned gets the purchase or lock layout from its data; an owned item shows equipped when
    /// the getter returns this name and equip otherwise.
    /// </summary>
    public void ShowWeapon(string name)
    {
        currentSelectName = name;
        ShowWeaponInfo();
        if (PlayerDataManager.GetWeaponState(name) < 1)
        {
            UpdateLabelInfo(0, mWeaponTableData.CurrentData);
        }
        else
        {
            NGUITools.SetActive(WeaponStoreEquipObject, true);
            if (GetWeaponEquipState().Equals(name))
            {
                UpdateLabelInfo(1);
            }
            else
            {
                UpdateLabelInfo(0);
            }
        }
    }
    /// <summary>
    /// If the asset cannot be loaded yet, it hides every action control, removes the shown model,
    /// shows the downloading panel and starts a download reporting to DownLoadFinish; a null asset
    /// just hides the panel again. Otherwise it shows upgrade only for owned items, creates the
    /// model in the resting pose and leaves show mode.
    /// </summary>
    private void LoadWeapon()
    {
        string name = mWeaponTableData.CurrentData.weaponName;
        if (!SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(name))
        {
            NGUITools.SetActive(WeaponStoreUpgradeButtonObject, false);
            NGUITools.SetActive(WeaponStoreShootButtonObject, false);
            NGUITools.SetActive(WeaponStoreBuyOneObject, false);
            NGUITools.SetActive(WeaponStoreBuyTwoObject, false);
            NGUITools.SetActive(WeaponStoreUnlockObject, false);
            NGUITools.SetActive(WeaponStoreEquipObject, false);
            SingletonUnity<UIShowWeaponModel>.Instance.DestroyWeapon();
            NGUITools.SetActive(WeaponDownloadingObject, true);
            // The reference is kept so UpdateDownLoadProgress can show progress for this download.
            currentDownloadAssetBase = SingletonDontDestoryUnity<AssetManager>.Instance.GetAsset(name);
            if (currentDownloadAssetBase == null)
            {
                NGUITools.SetActive(WeaponDownloadingObject, false);
                return;
            }
            currentDownloadAssetBase.DownLoad(null, DownLoadFinish, true);
        }
        else
        {
            if (PlayerDataManager.GetWeaponState(mWeaponTableData.CurrentData.tableName) < 1)
            {
                NGUITools.SetActive(WeaponStoreUpgradeButtonObject, false);
            }
            else
            {
                NGUITools.SetActive(WeaponStoreUpgradeButtonObject, true);
                if (mWeaponTableData.BaseData.weaponType == WeaponData.WeaponType.ORV ||
                    mWeaponTableData.BaseData.weaponType == WeaponData.WeaponType.TVG)
                {
                    WeaponStoreUpgradeButtonObject.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.41f, -0.4333333f);
                }
                else
                {
                    WeaponStoreUpgradeButtonObject.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.1575f, -0.4333333f);
                }
            }
            NGUITools.SetActive(WeaponDownloadingObject, false);
            SingletonUnity<UIShowWeaponModel>.Instance.CreateWeapon(mWeaponTableData, weaponPosition, weaponAngel, 1f);
            StopLookWeapon();
        }
    }
    /// <summary>
    /// Escape leaves show mode like the back button, and the download progress is refreshed every
    /// frame.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isShowWeaponState) StopShowWeapon();
        }
        UpdateDownLoadProgress();
    }
    /// <summary>
    /// Size and ProgressSize are divided by 1024 and shown with one decimal: 51200 of 204800 shows
    /// "50.0KB / 200.0KB", with the fill taken from Progress.
    /// </summary>
    private void UpdateDownLoadProgress()
    {
        if (currentDownloadAssetBase != null && WeaponDownloadingObject.active)
        {
            sb.Length = 0;
            float tempSize = currentDownloadAssetBase.Size / 1024f;
            float tempProgressSize = currentDownloadAssetBase.ProgressSize / 1024f;
            sb.AppendFormat("{0:F1}KB / {1:F1}KB", tempProgressSize, tempSize);
            WeaponDownloadUIlabel.text = sb.ToString();
            WeaponDownloadTipsSprite.fillAmount = currentDownloadAssetBase.Progress;
        }
    }
    /// <summary>
    /// Retry chosen in the dialog opened after a failed download: fetches the asset again for the
    /// current item and restarts the download.
    /// </summary>
    private void YesClick(object type)
    {
        string name = mWeaponTableData.CurrentData.weaponName;
        currentDownloadAssetBase = SingletonDontDestoryUnity<AssetManager>.Instance.GetAsset(name);
        currentDownloadAssetBase.DownLoad(null, DownLoadFinish, true);
    }
    /// <summary>
    /// Drops results for any asset other than the current selection, so a download that ends after
    /// the player moved on does not replace the model. On success it builds the model and restores
    /// the controls; on an error other than Canceled it offers a retry dialog, and a cancel does
    /// nothing.
    /// </summary>
    private void DownLoadFinish(AssetBase assetBase)
    {
        if (assetBase.Name != mWeaponTableData.CurrentData.weaponName) return;
        //if current state is not store,stop this action
        if (gameObject == null || !gameObject.active)
        {
            return;
        }
        if (assetBase.ErroCode == DownLoadManager.ErrorCode.OK)
        {
            SingletonUnity<UIShowWeaponModel>.Instance.CreateWeapon(mWeaponTableData, weaponPosition, weaponAngel, 1f);
            NGUITools.SetActive(WeaponDownloadingObject, false);
            // Brings back the buy, unlock or equip controls that LoadWeapon hid when the download
            // started.
            ShowWeapon(currentSelectName);
            if (mWeaponTableData.BaseData.weaponType == WeaponData.WeaponType.ORV ||
                    mWeaponTableData.BaseData.weaponType == WeaponData.WeaponType.TVG)
            {
                WeaponStoreUpgradeButtonObject.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.41f, -0.4333333f);
            }
            else
            {
                WeaponStoreUpgradeButtonObject.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.1575f, -0.4333333f);
            }
        }
        else if (assetBase.ErroCode != DownLoadManager.ErrorCode.Canceled)
        {
            SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("YesOrNoDialog", YesClick, null, 0);
        }
    }
    #endregion
}
