/*
 * Drives the main mission screen, where the player pages through hunting regions on a sliding map,
 * picks one of four mission modes in the current region, and downloads region assets that are not
 * yet on the device. Two map anchors take turns as the visible page: a region change flips
 * currentSelectId, refreshes the page that is about to come in through UpdateRegionInfo, and lets
 * LateUpdate slide both anchors until moveType returns to 0. UpdateRegionInfo picks one of four
 * layouts from the region's unlock state and its file check. For a usable region it calls
 * InitMission, which fills the static showMissionDatas and then feeds ShowUnlcokMissionInfo.
 * Downloads started here are tracked by region name and are cancelled whenever the screen exits,
 * suspends or is disabled.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Dorvotra.UI;

/// <summary>
/// Each per-map array holds one entry per map anchor and is indexed by currentSelectId. Each
/// per-mode array holds four entries per anchor and is indexed by currentSelectId*4 plus the mode
/// slot 0 to 3, so anchor 1's boss slot is index 7.
/// </summary>
public class UIMainMissionObject : UIObject
{
	
	/// <summary>
	/// The two map pages that swap roles on each region change. One sits at relativeOffset x 0 and
	/// is visible; the other waits just off screen at x 1 or x -1.
	/// </summary>
	public UIAnchor[] MapItem;
	/// <summary>
	/// Slide state read by LateUpdate: 0 when idle, 1 while sliding after ClickLeft, -1 while
	/// sliding after ClickRight. Clicks on regions and modes are ignored while it is not 0.
	/// </summary>
	int moveType = 0;
	/// <summary>
	/// Slide progress in screen widths. It starts from the visible page's current offset and is
	/// clamped to 1 or -1 when the slide ends.
	/// </summary>
	float startPosition = 0;
	/// <summary>
	/// Index of the map anchor, 0 or 1, that is showing or sliding in. It selects the entry in
	/// every per-map UI array.
	/// </summary>
	int currentSelectId = 0;
	
	/// <summary>
	/// Position of the shown region in mRegionDataList. ClickRight only moves it up and ClickLeft
	/// only moves it down, so it stays within 0 to regionCount-1.
	/// </summary>
	int regionIndex = 0;
	int regionCount = 0;
	/// <summary>
	/// Always currentSelectId*4. It is the base index for the mode-effect and mode-icon arrays of
	/// the active anchor.
	/// </summary>
	int currentUseId = 0;
	List<RegionData> mRegionDataList;
	/// <summary>
	/// Static and shared by every instance. Slot 0 holds the current level-mode mission, 1 a
	/// random-mode mission, 2 a special-mode mission and 3 the current challenge (boss) mission.
	/// Slots 0 and 3 can be null once that track has no mission left.
	/// </summary>
	public static LevelData[] showMissionDatas =new LevelData[4];
	public UISprite[] RegionTipsSprite;

	public GameObject UILeftGameObject;
	
	public GameObject UIRightGameObject;
	
	/// <summary>
	/// Per-anchor page overlays for the locked, unlocked-but-not-downloaded, downloaded and
	/// coming-soon states. UpdateRegionInfo turns them on and off for the active anchor.
	/// </summary>
	public GameObject [] lockStateObject;
	public GameObject [] UnlockState_NODownloadedObject;
	public GameObject [] UnlockState_DownloadedObject;
	public GameObject [] comingSoonObject;
	/// <summary>
	/// Lock overlays, three per anchor at currentSelectId*3+i, for the three modes after level
	/// mode.
	/// </summary>
	public GameObject [] GameModeUnlockObject;
	public GameObject Container_downloadObject;
	public GameObject Container_downloadingObject;
	public GameObject Container_unlock_tips;
	public GameObject Container_rewardObject;
	public GameObject Container_unlocked_tips;
	public UILabel [] LeftRegionNameLabel;
	public UILabel [] MapNameLabel;
	public UILabel [] UnlockStarHaveNumLabel;
	public UILabel [] MissionProgressLabel;
	public UILabel [] LevelModeRewardLabel;
	
	public GameObject [] LevelModeRewardObject;
	public GameObject [] LevelCompleteObject;
	public GameObject [] BossCompleteObject;
	public UILabel[] MissionEnergyCostLabel;
	public UITexture [] MissionGameModeIcon;
	public UITexture [] BossModeCurrentIcon;
	public UISprite [] BossModeMaskTexture;
    public UILabel missionObjectLabel;
	public UILabel missionBounsLable;
	public UILabel missionUnlockStarLabel;
	public GameObject UnlockStarObject;
	public UILabel DownLoadInfo;
	public UISprite DownLoadProgress;
	
	/// <summary>
	/// Arguments for PlayAnim. Entry uses PreState, resume uses ClearState, pre-exit uses NextState
	/// and pre-suspend uses the unnamed value 3.
	/// </summary>
	const int PreState = 0;
	const int ClearState = 1;
	const int NextState = 2;
	public GameObject MissionNextButtonObject;
	
	public UILabel misssionObjectTitleLabel;
	public UILabel missionKindOTitleLabel;
	public UILabel container_unlock_tips_label;
	public UILabel container_unlock_tips_info_label;
	
	public UILabel DownloadButtonInfoLabel;
	public UISprite DownloadButtonSprite;
	
	//region
	public UISprite missionKindInfoSprite;
	public UILabel missionKindInfoLabel;
	
	/// <summary>
	/// Copy of the original pointer-sprite references taken in Awake. ChangeRegionTips rebuilds
	/// RegionTipsSprite from it, because it can remap entries for short region lists.
	/// </summary>
	private UISprite []BkRegionTipsSprite;
	
	//选择难度模式效果
	public GameObject [] SpritEffect;
	
	private List<AssetBase> assetBaseList ;
	
	/// <summary>
	/// Region names whose download has been started from this screen. Only the key is used; the
	/// value is always 1. The key being present is what turns the download button into CANCEL.
	/// </summary>
	Dictionary<string, int> mRegionDownLoad = new Dictionary<string, int>();
	
	/// <summary>
	/// Created lazily. It keeps the first asset list seen for each region that needed a download,
	/// so CancelAllDownLoad can stop every one of them on exit.
	/// </summary>
	Dictionary<string,List<AssetBase>> mAssetBaseListDict;

	private int currentSelectMission;
	private LevelData mCurrentSelectLevelData;
	private LevelManager myLevelManager;

	
	public UISprite [] MissioModeBkSprite;
	/// <summary>
	/// Index of the highlighted region pointer, or -1 before the first highlight. It is kept so the
	/// previous pointer can be turned back to the normal sprite.
	/// </summary>
	int preId=-1;
	//Region Region Region
	void UpdateRegionTips(int  id)
	{
		// Does nothing when the same region is highlighted again. Otherwise it restores the old
		// pointer's sprite, if there was one, and marks the new one.
		if(preId != id)
		{
			if(preId != -1)
			RegionTipsSprite[preId].spriteName = "UI_pointer_1" ;
			
			RegionTipsSprite[id].spriteName = "UI_pointer_2";
			
			preId = id;
		}
	}
	
	//all object
	//组件化
	public GameObject BottomContainer;
	public GameObject CenterContainer;
	public GameObject NextButtonParent;
	StringBuilder sb = new StringBuilder(1024);
	/// <summary>
	/// Plays the slide-in or slide-out clips on the bottom and center containers and tells the top
	/// menu and the fade overlay to show for 0 and 1 or hide for 2 and 3. Any other value plays
	/// nothing.
	/// </summary>
	void PlayAnim(int type)
	{
		switch(type)
		{
			case PreState:
				BottomContainer.animation.Play("UIBottomIn");
			CenterContainer.animation.Play("UICenterIn2");
				SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
				SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
				break;
			case ClearState:
				BottomContainer.animation.Play("UIBottomIn");
				CenterContainer.animation.Play("UICenterIn");
				SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
				SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
				break;
			case NextState:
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
	/// Looks up the level manager before any screen callback can use it, and snapshots the pointer
	/// sprites so ChangeRegionTips can restore their order later.
	/// </summary>
	void Awake()
	{
		myLevelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
		int len = RegionTipsSprite.Length;
		BkRegionTipsSprite = new UISprite[len];
		
		for(int i=0;i<len;i++)
		{
			BkRegionTipsSprite[i] =RegionTipsSprite[i];
		}
	}
    /// <summary>
    /// Opens the screen: shows it, registers for UI events, sets the blurred camera, plays the
    /// intro unless it comes from the loading state, and builds the region view with Init before
    /// any guide or popup is chosen.
    /// </summary>
    public override void Enter(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(this.OnDoAction);
        // add show region camera
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        if (!(state is UILoadingState))
        {
            PlayAnim(0);
        }
        Init();
		//一开始处理引导
		if(! PlayerDataManager.GetSecondGuideState())
		{
			// Only one follow-up runs per entry. The second guide wins if it is unfinished; after
			// that comes the first daily-bonus popup, then the bounty-hunting tip, and only when
			// none of these applies the feature view.
			MainGuideManager.Instance.StartGuide<MainGuideManager.SecondShowMission>();
		}
		else
		{
			// The flag is cleared before the coroutine starts, so the daily bonus is offered on
			// only one entry.
			if(PlayerDataManager.GetFirstShowDailyBouns())
			{
				PlayerDataManager.SetFirstShowDailyBouns();
				StartCoroutine(ShowDailyBouns());
			}
			else
			{
				if(PlayerDataManager.GetUnlockState(1)&& PlayerDataManager.GetSelectBoundyTips())
				{
					MainGuideManager.Instance.StartGuide<MainGuideManager.SelectBountyHuntingTips>();
				}
				else
				{
					SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
				}
			}
           
		}
	}

   

	/// <summary>
	/// Waits 0.3 s before opening the daily-bonus screen. A day value of -1 or less means there is
	/// no reward to show, and then nothing opens.
	/// </summary>
	IEnumerator ShowDailyBouns()
	{
		//延时出现
		yield return new WaitForSeconds(0.3f);	
		int day = PlayerDataManager.GetSevenDayReward();
		
		if(day > -1)
		{
			// Passes the reward day on to the next state and reports the same day as an analytics
			// event.
			GoNextState("UIDailyBouns",day);
			SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryDailyBounsEvent,GameManger.FlurryDailyBounsShow,day.ToString());	
		}
	}
	
	
    /// <summary>
    /// Returning from a screen pushed on top: same setup as Enter, but with the resume animation,
    /// no guide checks, and the feature view always shown.
    /// </summary>
    public override void Resume(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(this.OnDoAction);
        PlayAnim(1);
        Init();
        // add show region camera
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
    }

    /// <summary>
    /// Only starts the out animation. Deactivation happens in Exit.
    /// </summary>
    public override void PreExit(UIState state, params object[] objects)
    {

        PlayAnim(2);

    }
    
    /// <summary>
    /// Deactivates the screen, stops event delivery, cancels every tracked download and lets the
    /// screen sleep again. Suspend repeats these steps.
    /// </summary>
    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(this.OnDoAction);
        CancelAllDownLoad();
        SetScreenNeverSleep(false);
    }

    /// <summary>
    /// Plays the out variant that uses the second center clip before another screen covers this
    /// one.
    /// </summary>
    public override void PreSuspend(UIState state, params object[] objects)
    {
        PlayAnim(3);

    }
    public override void Suspend(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(this.OnDoAction);
        CancelAllDownLoad();
        SetScreenNeverSleep(false);
    }
    
    /// <summary>
    /// Repeats the cleanup so that downloads and the keep-awake setting do not outlive the screen,
    /// even when it is disabled without Exit or Suspend.
    /// </summary>
    void OnDisable()
    {

        CancelAllDownLoad();
        SetScreenNeverSleep(false);
    }

    /// <summary>
    /// Routes clicks by the name of the clicked GameObject, so renaming a button in the scene
    /// breaks its handler. Events with no UIEvent are ignored.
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
                // The next button first ends the second-guide step if it is active, then moves to
                // weapon choice with the selected mission.
                case "main_mission_next_button_bk":
				//lklklklklklklook至关重要
				if(MainGuideManager.Instance.GuideState<MainGuideManager.SecondShowMission>())
				{
					MainGuideManager.Instance.EndGuide<MainGuideManager.SecondShowMission>();
				}
                GoNextState("UIChosseWeapon", mCurrentSelectLevelData);
            	break;               
                case "mainmission_change_region_left_button":
                ClickLeft();
                break;
                case "mainmission_change_region_right_button":
                ClickRight();
                break;
                case "download_button_bk":
                ClickDownLoad();
                break;
                case "main_mission_change_region_mode_one_bk":
                ClickSelectMission(0);
                break;
                case "main_mission_change_region_mode_two_bk":
                ClickSelectMission(1);
                break;
                case "main_mission_change_region_mode_third_bk":
                ClickSelectMission(2);
                break;
                case "main_mission_change_region_mode_four_bk":
                ClickSelectMission(3);
                break;
            }
    }

    /// <summary>
    /// Selects mode slot idx (0 to 3) for the shown region. Slot 1 needs unlock state 1, and slots
    /// 2 and 3 need unlock state 2. Example: on anchor 1, switching from slot 0 to slot 2 turns off
    /// SpritEffect[4], highlights SpritEffect[6], and saves 2 as the region's choice.
    /// </summary>
    public void ClickSelectMission(int idx)
    {
        
        // Ignores the click while the map is sliding, because currentUseId already points at the
        // incoming page.
        if (moveType != 0)
        {
            return;
        }
        if (idx > 0)
        {
            if (idx == 1 && !PlayerDataManager.GetUnlockState(1))
            {
                return;
            }
            if (idx > 1 && !PlayerDataManager.GetUnlockState(2))
            {
                
                return;
            }
        }
        
        int lastMissionIndex = PlayerDataManager.GetCurrentSelectMission(PlayerDataManager.GetCurrentRegionName());
        // A click on the mode already chosen, or on an empty slot, changes nothing. The saved
        // selection is still checked below.
        if (lastMissionIndex!=idx&&showMissionDatas[idx]!=null) {
			
            // The old highlight must be cleared before lastMissionIndex is overwritten, because
            // that index addresses the old effect.
            SpritEffect[lastMissionIndex+ currentUseId].SetActiveRecursively(false);
            MissionGameModeIcon[lastMissionIndex+ currentUseId].color = MyColor.normalColor;
            //保存已经选择的mode
            PlayerDataManager.SetCurrentSelectMission(PlayerDataManager.GetCurrentRegionName(), idx);
            lastMissionIndex = idx;
            mCurrentSelectLevelData = showMissionDatas[idx];
            //界面切换
            ShowUnlcokMissionInfo(mCurrentSelectLevelData);
            SpritEffect[lastMissionIndex+ currentUseId].SetActiveRecursively(true);
            MissionGameModeIcon[lastMissionIndex+ currentUseId].color = MyColor.hightColor;
        }
        
        // The bounty-hunting tip ends once the selection is slot 1, whether it was just chosen or
        // was already chosen.
        if(PlayerDataManager.GetSelectBoundyTips()&&lastMissionIndex==1)
        {
			MainGuideManager.Instance.EndGuide<MainGuideManager.SelectBountyHuntingTips>();
		}
        
    }
    
    /// <summary>
    /// Toggles the download of the shown region. It uses the assetBaseList left by the last
    /// RegionFileCheck in UpdateRegionInfo, so it has to run after the region view is built.
    /// </summary>
    public void ClickDownLoad()
    {
        string RegionName = mRegionDataList[regionIndex].RegionName;
        // Not tracked yet: start the download with DownLoadFinish as the callback, mark it, show
        // CANCEL and keep the screen awake.
        if (!mRegionDownLoad.ContainsKey(RegionName))
        {
            isDownLoading = true;
            SingletonDontDestoryUnity<AssetManager>.Instance.DownLoadRegionFiles(assetBaseList, DownLoadFinish, true, RegionName);
        
            mRegionDownLoad.Add(RegionName, 1);
            DownloadButtonInfoLabel.text = "CANCEL";
            DownloadButtonSprite.spriteName = "BT_Proceed";
            SetScreenNeverSleep(true);
        }
        else
        {
            // Already tracked: cancel, forget it, show DOWNLOAD again and allow sleep.
            SingletonDontDestoryUnity<AssetManager>.Instance.CancelDownLoad(assetBaseList);
            mRegionDownLoad.Remove(RegionName);
            DownloadButtonInfoLabel.text = "DOWNLOAD";
            DownloadButtonSprite.spriteName = "BT_Main_3";
            isDownLoading = false;
            SetScreenNeverSleep(false);
        }
    }





    /// <summary>
    /// Rebuilds the whole view for the saved current region. The region list, count and index have
    /// to be set before the arrows and the region view, which read them.
    /// </summary>
    private void Init()
    {
		 string regionName = PlayerDataManager.GetCurrentRegionName();
		 mRegionDataList = DataManager.GetRegionDataList();
		 regionCount = mRegionDataList.Count;
		// Configures the pointer row for the region count before any pointer is highlighted.
		ChangeRegionTips(regionCount);
		  regionIndex = GetIndex(regionName);
         InitClickChanegRegion();

        // Resets the slide so anchor 0 is the visible page at offset 0 and anchor 1 waits one
        // screen to the right at offset (1, 0).
        currentUseId = 0;
        currentSelectId = 0;
        
        moveType = 0; //0 normal 1 left -1 right

        MapItem[currentSelectId].relativeOffset =	Vector2.zero;
        MapItem[currentSelectId].transform.localPosition = Vector3.zero;
        
        MapItem[1 - currentSelectId].relativeOffset = new Vector2(1, 0);
        UpdateRegionInfo(regionName);
        // Rebuilds the draw calls of the enclosing panel, so the anchors that were moved directly
        // are redrawn at their reset positions.
        NGUITools.FindInParents<UIPanel>(MapItem[currentSelectId].transform).RebuildAllDrawCalls();
        
        UpdateRegionTips(regionIndex);
		//隐藏枪
		SingletonUnity<UIShowWeaponModel>.Instance.SetWeaponActive(false);
        //判断是否有任务解锁
        IsNewMissionUnlockTips();
        
    }

    /// <summary>
    /// Fills the four mode slots for regionName, picks a usable saved selection, grays the icons of
    /// modes that are not available, and sets mCurrentSelectLevelData. Nothing stops it from
    /// returning a null selection when slot 2 is also empty.
    /// </summary>
    public void InitMission(string regionName)
    {
        showMissionDatas[0] = myLevelManager.GetCurrentMissionByMode(regionName, LevelData.MissionMode.LevelMode);
        showMissionDatas[1] = myLevelManager.GetRandomLevelData(regionName, LevelData.MissionMode.RandomMode);
        showMissionDatas[2] = myLevelManager.GetRandomLevelData(regionName, LevelData.MissionMode.SpecialMode);
        showMissionDatas[3] = myLevelManager.GetCurrentMissionByMode(regionName, LevelData.MissionMode.ChallengeMode);
        
        // A negative saved value means nothing was chosen yet. It falls back to 0, then 1 if slot
        // 0 is empty, then 2 if slots 0 and 1 are both empty.
        currentSelectMission = PlayerDataManager.GetCurrentSelectMission(regionName);
        if(currentSelectMission<0)
        {
          currentSelectMission = 0;
          if(showMissionDatas[0]==null)
          {
                currentSelectMission=1;
          }
           if(showMissionDatas[0]==null&&showMissionDatas[1]==null)
          {
                currentSelectMission=2;
          }
          
        }
        else if(PlayerDataManager.GetCurrentSelectMission(regionName)==0)
        {
                // A saved level-mode choice whose track has no mission left moves to slot 1, or to
                // slot 2 if slot 1 is also empty.
                if(showMissionDatas[0]==null)
                {
                    currentSelectMission=1;
                    if(showMissionDatas[1]==null)
                        currentSelectMission=2;
                }
        }
        else if(PlayerDataManager.GetCurrentSelectMission(regionName)==3)
        {
                // A saved challenge choice is moved to slot 0 when it exists, otherwise to slot 1
                // when that exists, and stays 3 only when both are empty. Saved values 1 and 2 are
                // kept as they are.
                if(showMissionDatas[0]==null)
                {
                    if(showMissionDatas[1]!=null)
                        currentSelectMission=1;
                }
                else
                {
                    currentSelectMission=0;
                }
        }
		
		// The gray check on the shader name makes each switch happen once. The depth is raised by
		// 15 while an icon is gray and lowered by 15 when it is colored again, so repeated calls
		// do not stack depth.
		if( showMissionDatas[0]==null)
		{
			// The level-mode icon is grayed when its track has no mission left.
			if(!MissionGameModeIcon[currentSelectId*4].shader.name.Contains("Gray"))
			{
				MissionGameModeIcon[currentSelectId*4].shader = Shader.Find("Unlit/Transparent Gray");
				MissionGameModeIcon[currentSelectId*4].depth+=15;
			}
		}
		else
		{
			//注意备用资源都应该灰色的
			if (MissionGameModeIcon[currentSelectId*4].shader.name.Contains("Gray"))
			{
				MissionGameModeIcon[currentSelectId*4].shader = Shader.Find("Unlit/Transparent Colored");
				MissionGameModeIcon[currentSelectId*4].depth-=15;
			}
		}
		
		
		// The random-mode icon follows unlock state 1.
		if(!PlayerDataManager.GetUnlockState(1))
		{
			if(!MissionGameModeIcon[currentSelectId*4+1].shader.name.Contains("Gray"))
			{
				MissionGameModeIcon[currentSelectId*4+1].shader = Shader.Find("Unlit/Transparent Gray");
					MissionGameModeIcon[currentSelectId*4+1].depth+=15;
			}
		}
		else
		{

			if(MissionGameModeIcon[currentSelectId*4+1].shader.name.Contains("Gray"))
			{
					MissionGameModeIcon[currentSelectId*4+1].shader = Shader.Find("Unlit/Transparent Colored");
					MissionGameModeIcon[currentSelectId*4+1].depth-=15;
			}
		}
		
		// The special-mode icon follows unlock state 2.
		if(!PlayerDataManager.GetUnlockState(2))
		{
			if(!MissionGameModeIcon[currentSelectId*4+2].shader.name.Contains("Gray"))
			{
				MissionGameModeIcon[currentSelectId*4+2].shader =  Shader.Find("Unlit/Transparent Gray");
					MissionGameModeIcon[currentSelectId*4+2].depth+=15;	
			}
		}
		else
		{
			if(MissionGameModeIcon[currentSelectId*4+2].shader.name.Contains("Gray"))
			{
				MissionGameModeIcon[currentSelectId*4+2].shader =  Shader.Find("Unlit/Transparent Colored");
					MissionGameModeIcon[currentSelectId*4+2].depth-=15;	
			}
		}
		
		// The boss icon is grayed when there is no challenge mission or when unlock state 2 is
		// off.
		if(showMissionDatas[3]==null||!PlayerDataManager.GetUnlockState(2))
		{
			if(!MissionGameModeIcon[currentSelectId*4+3].shader.name.Contains("Gray"))
			{
				MissionGameModeIcon[currentSelectId*4+3].shader =  Shader.Find("Unlit/Transparent Gray");
					MissionGameModeIcon[currentSelectId*4+3].depth+=15;	
			}
		}
		else 
		{
			
			if(MissionGameModeIcon[currentSelectId*4+3].shader.name.Contains("Gray"))
			{
				MissionGameModeIcon[currentSelectId*4+3].shader =  Shader.Find("Unlit/Transparent Colored");
					MissionGameModeIcon[currentSelectId*4+3].depth-=15;	
			}
			
		}
		// The selection is written back, so a fallback chosen above becomes the saved choice for
		// the region.
		mCurrentSelectLevelData = showMissionDatas[currentSelectMission];
		PlayerDataManager.SetCurrentSelectMission(regionName,currentSelectMission);
	 
        
    }
    /// <summary>
    /// Shows the region's name and tips. When it is locked, it also shows how many stars have been
    /// earned in the region before it against that region's requirement, for example "7/12".
    /// </summary>
    public void ShowRegionInfo(RegionData regionData, bool isUnlock)
    {
		
		misssionObjectTitleLabel.text = regionData.RegionName;
		missionKindOTitleLabel.text = "Unlock Need";
		if(!isUnlock)
		{
			// Expects a locked region to have a predecessor in the list, because index 0 would
			// give -1.
			int indx = GetIndex(regionData.RegionName) - 1;
			RegionData prevRegionData = mRegionDataList[indx];
			int HaveStarCount =	PlayerDataManager.GetHaveStarCount(prevRegionData.RegionName);
			container_unlock_tips_info_label.text = StringUtil.GetUnlockInfo(prevRegionData,HaveStarCount,prevRegionData.unlockStarNum);
		
			container_unlock_tips_label.text = HaveStarCount.ToString() +"/"+prevRegionData.unlockStarNum.ToString();
		}

		
        // Set after the unlock text, so the region's tips replace whatever mission text was shown
        // before.
        missionObjectLabel.text = regionData.Tips;

		
    }
    /// <summary>
    /// Fills the mission panel and the active map page for levelData, then the per-mode details
    /// through ShowUnlockGameModeInfo. It expects the target animal to be found, because the
    /// aggressive check reads its attackChance.
    /// </summary>
    public void ShowUnlcokMissionInfo(LevelData levelData)
    {
     
		AnimalData animalData = DataManager.GetAnimData(levelData.target);

		missionObjectLabel.text = StringUtil.GetObjectInfoStr(levelData,animalData);
		
		missionBounsLable.text =  levelData.bounsValue.ToString();
		// The medal row is shown only when the mission awards more than zero medals.
		if(levelData.medalValue> 0)
		{
			NGUITools.SetActive(UnlockStarObject,true);
			missionUnlockStarLabel.text = levelData.medalValue.ToString();
		}
		else
		{
		  NGUITools.SetActive(UnlockStarObject,false);
		}
		
		UnlockStarHaveNumLabel[currentSelectId].text = PlayerDataManager.GetHaveStarCount(levelData.RegionName).ToString();
		MapNameLabel[currentSelectId].text = levelData.RegionName;

		misssionObjectTitleLabel.text = "Mission";
		missionKindOTitleLabel.text = "Mission Types";
		// The mission kind comes from the first check that matches, so the order matters. Motion
		// modes win over birds, birds over wave mode, and wave mode over aggression. A bird
		// mission in wave mode is labeled as bird hunting.
		if(levelData.gameMode == LevelData.GameMode.Motion_Hunt_Mode|| levelData.gameMode == LevelData.GameMode.Motion_Wave_Mode)
		{
			//car
			missionKindInfoSprite.spriteName = "mission mode_car";
			missionKindInfoLabel.text = "Rapid Hunting";
		}
		else if(levelData.animType == AnimalData.AnimalType.Bird)
		{
			//types of birds
			missionKindInfoSprite.spriteName = "mission mode_birds";
            missionKindInfoLabel.text = "Bird Hunting";
		}
		else if(levelData.gameMode ==LevelData.GameMode.Wave_Mode)
		{
			//rush
            missionKindInfoSprite.spriteName = "mission mode_rush";
			missionKindInfoLabel.text = "Hunting Migerate";
		}
		else if(levelData.attackPlayerValue>-1&&animalData.attackChance >-1)
		{
			//dangerous
            missionKindInfoSprite.spriteName = "mission mode_danger";
			missionKindInfoLabel.text = "Aggressive Hunting";
		}
		else
		{
			missionKindInfoSprite.spriteName = "mission mode_normal";
            missionKindInfoLabel.text = "Designated Hunting";
		}
		
		ShowUnlockGameModeInfo(levelData);
    }
    // mission get 在initialize之后运行.
    private void ShowUnlockGameModeInfo(LevelData levelData)
    {
		// Reads the per-mode data from the static slots. InitMission must have filled them for
		// this region, and slots 1 and 2 must not be null.
		int totalLevelCount =myLevelManager.GetCurrentLevelModeCount(levelData.RegionName, LevelData.MissionMode.LevelMode);
		// Progress is stored under the region name joined with the mode's name, and shown
		// one-based. Stored progress 4 with 10 levels reads "5/10".
		int currentLevel =  PlayerDataManager.GetRegionLevelProgress(levelData.RegionName + LevelData.MissionMode.LevelMode)+1;
		
		MissionProgressLabel[currentSelectId].text = currentLevel.ToString() + "/" + totalLevelCount.ToString();
		
		// Shows the energy cost and reward while level mode has a mission. Otherwise it shows the
		// completed badge instead.
		if(showMissionDatas[0]!=null)
		{
			NGUITools.SetActive(LevelModeRewardObject[currentSelectId],true);
			NGUITools.SetActive(LevelCompleteObject[currentSelectId],false);

			MissionEnergyCostLabel[currentSelectId*4].text ="x"+ showMissionDatas[0].energyCost.ToString();
			LevelModeRewardLabel[currentSelectId].text = showMissionDatas[0].bounsValue.ToString();
		}
		else
		{
			NGUITools.SetActive(LevelModeRewardObject[currentSelectId],false);
			 NGUITools.SetActive(LevelCompleteObject[currentSelectId],true);
		}
		
        MissionEnergyCostLabel[currentSelectId*4+1].text = "x"+showMissionDatas[1].energyCost.ToString();
        MissionEnergyCostLabel[currentSelectId*4+2].text = "x"+showMissionDatas[2].energyCost.ToString();

		//boss mode logo here
		if(showMissionDatas[3]!=null)
		{
			MissionEnergyCostLabel[currentSelectId*4+3].text= "x"+showMissionDatas[3].energyCost.ToString();
			NGUITools.SetActive(BossCompleteObject[currentSelectId],false);
		}
		else
		{
			NGUITools.SetActive(BossCompleteObject[currentSelectId],true);
		}
		
		// Reuses currentLevel to hold the challenge progress, which is zero-based here.
		currentLevel = PlayerDataManager.GetRegionLevelProgress(levelData.RegionName + LevelData.MissionMode.ChallengeMode);
		
		for(int i=0; i<4; i++)
		{
			// A boss mask stays visible for every stage index above the challenge progress. With
			// progress 1, masks 2 and 3 show and masks 0 and 1 hide.
			BossModeMaskTexture[i+currentSelectId*4].spriteName = levelData.RegionName + "_locked";
			BossModeMaskTexture[i+currentSelectId*4].enabled = (currentLevel<i);
		}
		
		
		// Lock overlays: unlock state 2 hides all three, unlock state 1 alone hides only the
		// first, and neither leaves all three showing.
		if(PlayerDataManager.GetUnlockState(2))
		{
			for(int i=0;i<3;i++)
			{
				GameModeUnlockObject[currentSelectId*3+i].SetActiveRecursively(false);
			}
		}
		else if(PlayerDataManager.GetUnlockState(1))
		{
			NGUITools.SetActive(GameModeUnlockObject[currentSelectId*3],false);
			GameModeUnlockObject[currentSelectId*3+1].SetActiveRecursively(true);
			GameModeUnlockObject[currentSelectId*3+2].SetActiveRecursively(true);
		}
		else
		{
			for(int i=0;i<3;i++)
			{
				NGUITools.SetActive(GameModeUnlockObject[currentSelectId*3+i],true);
			}
		}
     
		
 
        
		// Mode icons are textures named after the region with suffixes _mode_01 to _mode_04, one
		// per slot.
		string name=  levelData.RegionName + "_mode_01";
		
		GetTexture(name,MissionGameModeIcon[currentSelectId*4]);
		
		
		
		name=  levelData.RegionName + "_mode_02";
		GetTexture(name,MissionGameModeIcon[currentSelectId*4+1]);
		

		
		name=  levelData.RegionName + "_mode_03";
		
		GetTexture(name,MissionGameModeIcon[currentSelectId*4+2]);
		
		name=  levelData.RegionName + "_mode_04";
		
		GetTexture(name,MissionGameModeIcon[currentSelectId*4+3]);
		
		Debug.Log(levelData.RegionName + "_InfoBG");
		// The info background sprite is named after the region with an _InfoBG suffix.
		MissioModeBkSprite[currentSelectId].spriteName =  levelData.RegionName + "_InfoBG";

		
		// The boss portrait is loaded only while a challenge mission exists. Otherwise the
		// previous texture stays.
		if(showMissionDatas[3]!=null)
		{
			name= showMissionDatas[3].target + "_boss";
			//last
			GetTexture(name,BossModeCurrentIcon[currentSelectId]);
		}
	
	}

	/// <summary>
	/// Skips the load when the UITexture already shows a texture of that name, so refreshing the
	/// same region does not reload its icons.
	/// </summary>
	void GetTexture(string name,UITexture textureObj)
	{
		if (textureObj.mainTexture != null && textureObj.mainTexture.name == name)
		{
			return;
		}
		
		Texture tex = Singleton<TextureLoad>.Instance.GetTexture(name);
		
		textureObj.mainTexture = tex;

	}

   

    
    /// <summary>
    /// Writes the combined download progress of assetBaseList as "x.x MB / y.y MB" and fills the
    /// sprite with the fraction. Example: 12.5 of 50 gives a fill of 0.25. It does nothing when
    /// there is no list.
    /// </summary>
    public void ShowLabel(UILabel label, UISprite sprite)
    {

        
        if (assetBaseList != null)
        {
            // Clears the shared StringBuilder so the text from the last frame is not kept.
            sb.Length = 0;
            float totalSize = SingletonDontDestoryUnity<AssetManager>.Instance.GetToTalSize(assetBaseList) / (1024 * 1024);
            float totalProgress = SingletonDontDestoryUnity<AssetManager>.Instance.GetToTalProgress(assetBaseList) / (1024 * 1024);
            	
            sb.AppendFormat("{0:F1}MB / {1:F1}MB", totalProgress, totalSize);
            label.text = sb.ToString();
            sprite.fillAmount = totalProgress / totalSize;
        }
      
        
    }
    

    
    /// <summary>
    /// Download callback. It may report a region other than the one shown now, so it compares rname
    /// with the shown region before touching the view. States other than success or failure are
    /// ignored.
    /// </summary>
    public void DownLoadFinish(AssetManager.PackDownLoadState state, string rname)
    {
      
 
        Debug.Log(state);
        string RegionName = mRegionDataList[regionIndex].RegionName;
        // On success, the view is rebuilt only if the region is still shown, and tracking ends
        // either way.
        if (state == AssetManager.PackDownLoadState.SUCCEED)
        {
            
            if (rname == RegionName)
            {
                UpdateRegionInfo(RegionName);
            }
            mRegionDownLoad.Remove(rname);
        }
        else if (state == AssetManager.PackDownLoadState.FAIL)
        {
            // A failure on the shown region keeps its tracking entry and asks the player whether
            // to retry. A failure on another region just drops the entry, so it can be started
            // again later.
            if (rname == RegionName)
            {
                SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("YesOrNoDialog", YesClick, CancelClick, 0);
            }
            else
            {
                mRegionDownLoad.Remove(rname);
            }
            
            
            
        }
        
        
    }
        
   

    /// <summary>
    /// Retry after a failed download. The region still has its entry in mRegionDownLoad, so it is
    /// not added again; adding a key that already exists would throw.
    /// </summary>
    private void YesClick(object type)
    {
        string RegionName = mRegionDataList[regionIndex].RegionName;
               
        isDownLoading = true;
        SingletonDontDestoryUnity<AssetManager>.Instance.DownLoadRegionFiles(assetBaseList, DownLoadFinish, true, RegionName);
       
        DownloadButtonInfoLabel.text = "CANCEL";
        DownloadButtonSprite.spriteName = "BT_Proceed";
        
    }

    
    /// <summary>
    /// Declines the retry: tracking stops and the button goes back to DOWNLOAD.
    /// </summary>
    private void CancelClick(object type)
    {
        string RegionName = mRegionDataList[regionIndex].RegionName;
              
        mRegionDownLoad.Remove(RegionName);
        DownloadButtonInfoLabel.text = "DOWNLOAD";
        
        DownloadButtonSprite.spriteName = "BT_Main_3";
        isDownLoading = false;
		
    }


    /// <summary>
    /// Chooses one of four layouts from the region's unlock state and RegionFileCheck, which also
    /// sets assetBaseList. Unlocked with files gives the playable mission view. Unlocked without
    /// files starts a download at once. Locked with files shows the unlock tips. Locked without
    /// files shows the lock page and the download controls.
    /// </summary>
    public void UpdateRegionInfo(string regionName)
    {
        // Every mode effect on both anchors is cleared first, and only the selected one on the
        // active anchor is lit again below.
        RegionData regionData = DataManager.GetRegionData(regionName);
        //clear all effects
        for (int i = 0; i < SpritEffect.Length; i++)
        {
            SpritEffect[i].SetActiveRecursively(false);	
        }
        //是否解锁区域
        if (PlayerDataManager.GetCurrentRegionState(regionName))
        {

            // Unlocked and files present: the mission view is shown and the next button is
            // enabled.
            if (SingletonDontDestoryUnity<AssetManager>.Instance.RegionFileCheck(regionName, out assetBaseList))
            {
                NGUITools.SetActive(lockStateObject[currentSelectId], false);
			
                NGUITools.SetActive(comingSoonObject[currentSelectId], false);
                NGUITools.SetActive(UnlockState_NODownloadedObject[currentSelectId], false);

                NGUITools.SetActive(Container_downloadObject, false);
                NGUITools.SetActive(Container_downloadingObject, false);
                NGUITools.SetActive(Container_unlock_tips, false);
                NGUITools.SetActive(Container_unlocked_tips, false);
                NGUITools.SetActive(Container_rewardObject, true);
                NGUITools.SetActive(MissionNextButtonObject, true);
                NGUITools.SetActive(UnlockState_DownloadedObject[currentSelectId], true);
                //不等表示动态加载到资源中（NO TO BE）
                if (regionName != PlayerDataManager.currentUseRegionName)
                {
                    // The region is saved as current only when it is playable here or being
                    // downloaded, never while locked.
                    PlayerDataManager.SetCurrentRegion(regionName);
                    PlayerDataManager.currentUseRegionName = regionName;
                }

                InitMission(regionName);

                ShowUnlcokMissionInfo(mCurrentSelectLevelData);
			
                // Loops over half of SpritEffect, which means the four slots of one anchor when
                // both anchors have four. The slot saved for the region is highlighted and the
                // others use the normal icon color.
                for (int i = 0; i < SpritEffect.Length / 2; i++)
                {
                    if (i != PlayerDataManager.GetCurrentSelectMission(regionName))
                    {
                        SpritEffect[i + currentUseId].SetActiveRecursively(false);
						MissionGameModeIcon[i + currentUseId].color = MyColor.normalColor;
                    }
                    else
                    {
                        SpritEffect[i + currentUseId].SetActiveRecursively(true);
						MissionGameModeIcon[i + currentUseId].color = MyColor.hightColor;
                    }
			
                }
            }
            else
            {
                // Unlocked but files missing: shows the downloading page and hides the mission
                // controls until DownLoadFinish rebuilds the view.
                NGUITools.SetActive(lockStateObject[currentSelectId], false);
			
                NGUITools.SetActive(comingSoonObject[currentSelectId], false);
                NGUITools.SetActive(UnlockState_NODownloadedObject[currentSelectId], true);
                NGUITools.SetActive(UnlockState_DownloadedObject[currentSelectId], false);

                NGUITools.SetActive(Container_downloadObject, false);
                NGUITools.SetActive(Container_unlock_tips, false);
                NGUITools.SetActive(Container_unlocked_tips, true);
                NGUITools.SetActive(Container_rewardObject, false);
                NGUITools.SetActive(MissionNextButtonObject, false);


                NGUITools.SetActive(Container_downloadingObject, true);

                // Passing true skips the star requirement text, since the region is already
                // unlocked.
                ShowRegionInfo(regionData, true);
                // InitMission runs only when the region changes here, so the mode slots still
                // match the region shown.
                if (regionName != PlayerDataManager.currentUseRegionName)
                {
                    PlayerDataManager.SetCurrentRegion(regionName);
                    PlayerDataManager.currentUseRegionName = regionName;

                    InitMission(regionName);
                }

                // The download starts by itself the first time; a download already tracked just
                // keeps CANCEL showing.
                if (!mRegionDownLoad.ContainsKey(regionData.RegionName))
                {
                    SingletonDontDestoryUnity<AssetManager>.Instance.DownLoadRegionFiles(assetBaseList, DownLoadFinish, true, regionData.RegionName);
                 
                    mRegionDownLoad.Add(regionData.RegionName, 1);
                    DownloadButtonInfoLabel.text = "CANCEL";
                    DownloadButtonSprite.spriteName = "BT_Proceed";
                    isDownLoading = true;
                    SetScreenNeverSleep(true);
                }
                else
                {
                    DownloadButtonInfoLabel.text = "CANCEL";
                    DownloadButtonSprite.spriteName = "BT_Proceed";
                    isDownLoading = true;
                }

                // Shows the progress at once instead of waiting for the next Update.
                ShowLabel(DownLoadInfo, DownLoadProgress);

                // The asset list is recorded for the region so CancelAllDownLoad can stop it
                // later.
                if (mAssetBaseListDict == null)
                {
                    mAssetBaseListDict = new Dictionary<string, List<AssetBase>>();
                }
                if (!mAssetBaseListDict.ContainsKey(regionName))
                {
                    mAssetBaseListDict.Add(regionName, assetBaseList);
                }
            }
        }
        else
        {// 未解锁
            // Locked but files present: isPrepare decides between the lock page with the download
            // control and the coming-soon page.
            if (SingletonDontDestoryUnity<AssetManager>.Instance.RegionFileCheck(regionName, out assetBaseList))
            {
                NGUITools.SetActive(UnlockState_NODownloadedObject[currentSelectId], false);
                NGUITools.SetActive(UnlockState_DownloadedObject[currentSelectId], false);
                NGUITools.SetActive(Container_downloadingObject, false);
                NGUITools.SetActive(Container_rewardObject, false);
                NGUITools.SetActive(Container_unlocked_tips, false);
                NGUITools.SetActive(Container_unlock_tips, true);
                NGUITools.SetActive(MissionNextButtonObject, false);
                if (regionData.isPrepare)
                {
                    NGUITools.SetActive(lockStateObject[currentSelectId], true);
			   
                    NGUITools.SetActive(comingSoonObject[currentSelectId], false);
                    NGUITools.SetActive(Container_downloadObject, true);
                }
                else
                {
                    NGUITools.SetActive(lockStateObject[currentSelectId], false);
			    
                    NGUITools.SetActive(comingSoonObject[currentSelectId], true);

                    NGUITools.SetActive(Container_downloadObject, false);
                }
            
            
            
                ShowRegionInfo(regionData, false);


                // No mode is highlighted on a locked region.
                for (int i = 0; i < SpritEffect.Length / 2; i++)
                {
                    SpritEffect[i + currentUseId].SetActiveRecursively(false);
                }
            }
            else
            {
                // Locked and files missing: lock page, downloading container and the star
                // requirement. Unlike the unlocked case, no download is started here.
                NGUITools.SetActive(lockStateObject[currentSelectId], true);
			
                NGUITools.SetActive(comingSoonObject[currentSelectId], false);
                NGUITools.SetActive(UnlockState_NODownloadedObject[currentSelectId], false);
                NGUITools.SetActive(UnlockState_DownloadedObject[currentSelectId], false);
                NGUITools.SetActive(MissionNextButtonObject, false);

                NGUITools.SetActive(Container_downloadObject, false);
                NGUITools.SetActive(Container_downloadingObject, true);
                NGUITools.SetActive(Container_unlocked_tips, false);
                NGUITools.SetActive(Container_unlock_tips, true);
                NGUITools.SetActive(Container_rewardObject, false);
            
                ShowRegionInfo(regionData, false);
            
             
            
            
                if (!mRegionDownLoad.ContainsKey(regionData.RegionName))
                {
                    DownloadButtonInfoLabel.text = "DOWNLOAD";
                    DownloadButtonSprite.spriteName = "BT_Main_3";
                    // isDownLoading is set in both branches so Update keeps refreshing the
                    // progress label, even before anything has been started.
                    isDownLoading = true;
                    SetScreenNeverSleep(true);
                }
                else
                {
                    DownloadButtonInfoLabel.text = "CANCEL";
                    DownloadButtonSprite.spriteName = "BT_Proceed";
                    isDownLoading = true;
                }

                ShowLabel(DownLoadInfo, DownLoadProgress);

                if (mAssetBaseListDict == null)
                {
                    mAssetBaseListDict = new Dictionary<string, List<AssetBase>>();
                }
                if (!mAssetBaseListDict.ContainsKey(regionName))
                {
                    mAssetBaseListDict.Add(regionName, assetBaseList);
                }
			
            }
        }
    }

    /// <summary>
    /// Cancels every asset list recorded in mAssetBaseListDict and forgets all tracked regions. The
    /// list dictionary itself is kept, so its entries are cancelled again on later exits.
    /// </summary>
    public void CancelAllDownLoad()
    {
       
        if (mAssetBaseListDict != null)
        {
            foreach (KeyValuePair<string, List<AssetBase>> abList in mAssetBaseListDict)
            {
                if (abList.Value != null)
                {
                    // Checks that the AssetManager singleton exists before using it, since this
                    // also runs from OnDisable.
                    if (SingletonDontDestoryUnity<AssetManager>.Exists)
                    {
                        SingletonDontDestoryUnity<AssetManager>.Instance.CancelDownLoad(abList.Value);
                    }
                }
            }
        }
        mRegionDownLoad.Clear();
  
      
    }

    /// <summary>
    /// While true, Update redraws the download progress every frame.
    /// </summary>
    bool isDownLoading = false;

    /// <summary>
    /// Keeps the device awake during downloads. Turning it off sets a fixed sleep timeout of 60
    /// seconds, not the value that was there before.
    /// </summary>
    void SetScreenNeverSleep(bool enable)
    {
        if (enable)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else
        {
            Screen.sleepTimeout = 60;
        }
    }

    /// <summary>
    /// Polls progress each frame because the asset manager's callback reports only the final state.
    /// </summary>
    void Update()
    {
        if (isDownLoading)
        {
            ShowLabel(DownLoadInfo, DownLoadProgress);
        }
    }
    
    /// <summary>
    /// Hides UILeftGameObject on the last region and UIRightGameObject on the first, so a
    /// single-region list hides both.
    /// </summary>
    public void InitClickChanegRegion()
    {

        
        if (regionIndex >= regionCount - 1)
        {
          
           NGUITools.SetActive(UILeftGameObject,false);
        }
        else
        {
             NGUITools.SetActive(UILeftGameObject,true);
        }
       

        if (regionIndex <= 0)
        {

            NGUITools.SetActive(UIRightGameObject, false);
           
        }
        else
        {

             NGUITools.SetActive(UIRightGameObject, true);
        }
        
    }
    /// <summary>
    /// Linear search by region name. It returns -1 when the name is not in the list.
    /// </summary>
    private int GetIndex(string name)
    {
        for (int i = 0; i < mRegionDataList.Count; i++)
        {
            if (mRegionDataList[i].RegionName == name)
            {
                return i;
	   }
        }
        return -1;
        
    }
    
    //region
    private void ChangeRegionTips(int count)
    {
        // Restores the original pointer order and enables all pointers before applying the layout
        // for the current count.
        int childCount = BkRegionTipsSprite.Length;
        for(int i=0; i<childCount; i++)
        {
            RegionTipsSprite[i] = BkRegionTipsSprite[i];
            BkRegionTipsSprite[i].enabled = true;
        }

        // Only counts from 2 to 4 have a pointer layout; any other count disables every pointer
        // and logs a warning.
        if(count<2 || count>4)
        {
            for(int i=0; i<childCount; i++) 
            {
                RegionTipsSprite[i] = BkRegionTipsSprite[i];
                BkRegionTipsSprite[i].enabled = false;
            }
            
            Debug.LogWarning("Region COut erro!");
        }
        
        // Two regions use the middle pointers, 1 and 2, as slots 0 and 1, so the row stays
        // centered.
        if(count==2)
        {
            BkRegionTipsSprite[0].enabled= false;
            BkRegionTipsSprite[3].enabled= false;
            RegionTipsSprite[0] = BkRegionTipsSprite[1];
            RegionTipsSprite[1] = BkRegionTipsSprite[2];
            
        }
        else if(count==3)
        {
            // Three regions keep pointers 0 to 2 and hide the fourth.
            BkRegionTipsSprite[3].enabled= false;
        }
    }


    /// <summary>
    /// Offers the next region once, after the player reaches the current region's star requirement,
    /// unless the current region is the last in the list.
    /// </summary>
    public void IsNewMissionUnlockTips()
    {
        // The list fetched with true is the one whose last entry counts as the final region and
        // whose next entry is named in the dialog.
        List<RegionData> tempRegionDataList= DataManager.GetRegionDataList(true);
        string currentRegionName	= PlayerDataManager.GetCurrentRegionName();
        string nextRegionName = tempRegionDataList[tempRegionDataList.Count-1].RegionName;

		if( currentRegionName!=nextRegionName)
		{
			RegionData currentRegionData = DataManager.GetRegionData(currentRegionName);
			if(currentRegionData.unlockStarNum <= PlayerDataManager.GetHaveStarCount(currentRegionName)&& !PlayerDataManager.GetCurrentRegionTips(currentRegionName))
			{
                int indx = GetIndex(currentRegionName);
				nextRegionName = tempRegionDataList[indx + 1].RegionName;
                
				// Accepting the dialog slides the map one region to the right through ClickOk.
				SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("NewMissionUnlockDialog",  ClickOk, null, nextRegionName);
               

				// Marked right away, so the dialog is not shown again for this region, whatever
				// the player answers.
				PlayerDataManager.SetCurrentRegionTipsOk(currentRegionName);
                
			}
		}
		
    }
   
    /// <summary>
    /// Goes through ClickRight, so the slide is skipped if the map is already moving or the bounty
    /// tip guide is running.
    /// </summary>
    private void ClickOk(object type)
	{
		ClickRight();
	}	
	
    /// <summary>
    /// Moves to the previous region: the hidden anchor is placed one screen to the left of the
    /// visible page, roles are swapped, and the incoming page is built before LateUpdate slides it
    /// in.
    /// </summary>
    public void ClickLeft()
    {
        //竞争条件检查下，防止刚被选择就滚动效果
        if (moveType != 0|| MainGuideManager.Instance.GuideState<MainGuideManager.SelectBountyHuntingTips>())
        {
            return;
        }
               
        // There is nothing before the first region.
        if (regionIndex <= 0)
        {
            return;
        }
        //这个值不会改变，防止，移动效果内，帧率造成的图片存储不下
        startPosition = MapItem[currentSelectId].relativeOffset.x;

		// Placed at -1 relative to the visible page, so with the visible page at 0 it starts at x
		// -1.
		MapItem[1 - currentSelectId].relativeOffset = new Vector2(-1 + startPosition, 0);
        // Set before the anchors swap, so clicks on modes and regions are ignored until the slide
        // ends.
        moveType = 1;
        currentSelectId = 1 - currentSelectId;
        
        //bk
        currentUseId = currentSelectId * 4;
        // The index changes before UpdateRegionInfo runs, so the new page and pointer describe the
        // incoming region.
        regionIndex--;

        if (regionIndex < 0)
        {
      
            regionIndex = regionCount - 1;
           
        }


        string nextRegionName = mRegionDataList[regionIndex].RegionName;
        UpdateRegionTips(regionIndex);
        // The refresh runs after currentSelectId flips, so it fills the incoming anchor's arrays,
        // not the outgoing ones.
        UpdateRegionInfo(nextRegionName);

        InitClickChanegRegion();
    }
    /// <summary>
    /// Moves to the next region. This mirrors ClickLeft, with the incoming page starting one screen
    /// to the right and moveType set to -1.
    /// </summary>
    public void ClickRight()
    {
        //竞争条件检查下，防止刚被选择就滚动效果
        if (moveType != 0|| MainGuideManager.Instance.GuideState<MainGuideManager.SelectBountyHuntingTips>())
        {
            return;
        }
        
        // There is nothing after the last region.
        if (regionIndex >= regionCount - 1)
        {
            return;
        }
        //这个值不会改变，防止，移动效果内，帧率造成的图片存储不下
        startPosition = MapItem[currentSelectId].relativeOffset.x;
        // Starts at x 1 relative to the visible page, to the right of it.
        MapItem[1 - currentSelectId].relativeOffset = new Vector2(1 + startPosition, 0);
        moveType = -1;
        currentSelectId = 1 - currentSelectId;

        //bk
        currentUseId = currentSelectId * 4;
        regionIndex++;
        
        if (regionIndex > regionCount-1)
        {
           regionIndex = 0;
           
        }

        string nextRegionName = mRegionDataList[regionIndex].RegionName;
        UpdateRegionTips(regionIndex);
        UpdateRegionInfo(nextRegionName);

        InitClickChanegRegion();
    }


    /// <summary>
    /// Animates the slide after other updates at two screen widths per second. From rest, a slide
    /// takes about half a second, for example 30 frames at 60 fps.
    /// </summary>
    void LateUpdate()
    {
	
        switch (moveType)
        {
            case 0:
            
                break;
            case 1:
                // Moving right: the outgoing page goes from 0 toward 1, and the incoming page
                // trails one width behind it, ending exactly at 0.
                startPosition += RealTime.deltaTime * 2;
                // Clamping to 1 leaves both pages exactly one width apart when the slide ends, and
                // returning to 0 unblocks input.
                if (startPosition > 1)
                {
                    moveType = 0;
                    startPosition = 1;
                }
                MapItem[1 - currentSelectId].relativeOffset = new Vector2(startPosition, 0);
                MapItem[currentSelectId].relativeOffset = new Vector2(startPosition - 1, 0);
                break;
            case -1:
                // Moving left: the outgoing page goes from 0 toward -1, and the incoming page, one
                // width to its right, ends at 0.
                startPosition -= RealTime.deltaTime * 2;
                if (startPosition < -1)
                {
                    moveType = 0;
                    startPosition = -1;
                }
                MapItem[1 - currentSelectId].relativeOffset = new Vector2(startPosition, 0);
                MapItem[currentSelectId].relativeOffset = new Vector2(1 + startPosition, 0);
			
                break;
		
        }
    }
}
