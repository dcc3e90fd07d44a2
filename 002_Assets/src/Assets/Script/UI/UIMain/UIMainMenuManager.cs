/*
 * Main-menu UI manager that maps state keys to state objects. On Awake it shows the loading state
 * and starts an additive load of the current region's day or night scene. A coroutine then waits
 * for that load and a game-side delay before moving to the state the game manager names. While
 * running, it watches for finished timed weapon upgrades and offers a dialog that applies them. It
 * also routes the back action through open dialogs and a fixed state map, and opens a buy dialog
 * when a package purchase succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvotra.UI;
using System;

public class UIMainMenuManager : UIManager
{
    /// <summary>
    /// Real-time moment before which no upgrade dialog may open; it is pushed 1 s ahead at startup
    /// and 2.5 s ahead after each upgrade is applied.
    /// </summary>
    float waitOpenDialogTime = 0 ;
    /// <summary>
    /// Upgrade entry filled by UpdateWaitTimeOk and consumed by the dialog callback
    /// UpdateWeaponWaitTimeOk.
    /// </summary>
    ImportUpdateManager.UpdateWeaponInfo currentInfo;

    public GameObject BlackMaskObject;
    private AsyncOperation async = null; // 异步处理
    private float endTime;

    /// <summary>
    /// Static, so the full-screen ad in Awake is shown once across all instances of this manager
    /// rather than once per instance.
    /// </summary>
    public static bool isFirst = false;

    public override void Init()
    {
        // These keys are the names passed to GoNext, GetState and GoNextState; a duplicate key
        // would make Dictionary.Add throw.
        uiStateDict = new Dictionary<String, UIState>();

        uiStateDict.Add("UIMainMenu", new UIMainState());
        uiStateDict.Add("UIMainMission", new UIMainmissionState());
        uiStateDict.Add("UIChosseWeapon", new UIChosseWeaponState());
        uiStateDict.Add("UIEquipitemRequest", new UIEquipitemRequestState());
        uiStateDict.Add("UIDailyBouns", new UIDailyBounsState());
        uiStateDict.Add("UILottery", new UILotteryState());
        uiStateDict.Add("UIGoldMenu", new UIGoldMenuState());
        uiStateDict.Add("UIMoneyMenu", new UIMoneyMenuState());
        uiStateDict.Add("UISetting", new UISettingState());
        uiStateDict.Add("UIStore", new UIStoreState());
        uiStateDict.Add("UIStoreIndexMenu", new UIStoreIndexMenuState());
        uiStateDict.Add("UIWeaponUpgrade", new UIWeaponUpgradeState());
        uiStateDict.Add("UIAchievement", new UIAchievementMenuState());
        uiStateDict.Add("UIShootObject", new UIShootState());
        uiStateDict.Add("UILoading", new UILoadingState());
        uiStateDict.Add("UISpecialStore", new UISpecialStoreState());
        uiStateDict.Add("UISpecialMenu", new UISpecialMenuState());
    }

    private void OnPuscaseSuccess(string item)
    {
        // Opens the buy dialog for the first package whose name matches; if nothing matches, no
        // dialog opens.
        List<PackageData> packageDatas = DataManager.GetPackageDataList();

        for(int i = 0 ; i < packageDatas.Count ; i++)
        {
            if(packageDatas[i].packageName == item)
            {
                OpenDialog("BuyItemObject", null, null, packageDatas[i]);

                break;
            }
        }
    }

    protected override void Awake()
    {
        if (!isFirst)
        {
            isFirst = true;
            Debug.Log("+++ UIMainMenuManager awake");

            Adunion4Unity.Instance.ShowFullScreenAd("10");
        }

        base.Awake();

        // The loading state is shown first, and MyStart leaves it once the scene load and the wait
        // time are done.
        GoNext("UILoading");
		LoadScene();

        StartCoroutine(MyStart());
    }

    void LoadAddScene(string name)
    {
        if (SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(name) == true)
        {
            SingletonDontDestoryUnity<AssetManager>.Instance.LoadAsset(name);
        }

        // The additive load starts whether or not the asset step ran, and MyStart later yields on
        // this operation.
        async = Application.LoadLevelAdditiveAsync(name);
    }

	void LoadScene()
	{
        // Below Medium performance, no background scene is loaded.
        if(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() < PerformanceManager.PerformanceLevel.Medium)
        {
        }
        else
        {
            RegionData tempRegionData = DataManager.GetRegionData(PlayerDataManager.GetCurrentRegionName());
            TimeSpan tempTime = DateTime.Now.TimeOfDay;
            // Only times strictly between 7 and 19 hours count as day: 12:30 gives 12.5 and loads
            // the day scene, while exactly 07:00 gives 7 and loads the night scene.
            if(tempTime.TotalHours > 7 && tempTime.TotalHours < 19)
            {
                if (SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(tempRegionData.dayShowScenceName) == true)
                {
                    LoadAddScene(tempRegionData.dayShowScenceName);
                }
                else
                {
                    // If the current region's scene cannot be loaded, the first region in the list
                    // supplies the scene instead.
                    RegionData tempRegionData2 = DataManager.GetRegionData(DataManager.GetRegionDataList()[0].RegionName);
                    LoadAddScene(tempRegionData2.dayShowScenceName);
                }
            }
            else
            {
                if (SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(tempRegionData.nightShowScenceName) == true)
                {
                    LoadAddScene(tempRegionData.nightShowScenceName);
                }
                else
                {
                    RegionData tempRegionData2 = DataManager.GetRegionData(DataManager.GetRegionDataList()[0].RegionName);
                    LoadAddScene(tempRegionData2.nightShowScenceName);
                }
            }
        }
	}

	public override void Back(params object[] objects)
	{
		if(DialogList.Count == 0)
		{
			// When there is a real previous state, back returns to it, except on the main menu,
			// where it asks whether to close.
			if(currentState != null && currentState.PreState != null && !(currentState.PreState is UILoadingState))
			{
                if (currentState is UIMainState)
                {
                    SingletonUnity<UIManager>.Instance.OpenDialog("UICloseDialog", null, null);
                }
                else
                {
                    BackState(currentState.PreState, false, objects);
                }
			}
			else if(currentState != null)
			{
				// When there is no usable previous state (none, or the loading state), a fixed map
				// decides. Store and weapon upgrade return to weapon choice with the current level
				// data, mission returns to the main menu, and weapon choice returns to missions.
				if(currentState is UIStoreState)
				{
					LevelData tempLevelData = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
					
					BackState(GetState("UIChosseWeapon"),false,tempLevelData);
				}
				else if(currentState is UIWeaponUpgradeState)
				{
					LevelData tempLevelData = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
					BackState(GetState("UIChosseWeapon"),false,tempLevelData);
				}
				else if(currentState is UIMainmissionState)
				{
					BackState(GetState("UIMainMenu"),false,objects);
				}
				else if(currentState is UIChosseWeaponState)
				{
					BackState(GetState("UIMainMission"),false,objects);
				}
                else if(currentState is UIMainState)
                {
                    SingletonUnity<UIManager>.Instance.OpenDialog("UICloseDialog", null, null);
                }
			}
		}
		else
		{
			// While dialogs are open, back closes the top dialog only if it is of SUGGEST type;
			// other dialogs ignore it.
			Dialog tempDialog = DialogList[DialogList.Count-1];
			if(tempDialog.dialogType == Dialog.DialogType.SUGGEST)
			{
				tempDialog.CloseDialog();
			}
		}
	}
	
	IEnumerator MyStart()
	{
		// Waits one frame after Awake before hiding the fake loading screen.
		yield return null;
		SingletonDontDestoryUnity<GameManger>.Instance.HideFakeLoading();
		
        // At Low performance level, the scene load is not awaited.
        if(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() != PerformanceManager.PerformanceLevel.Low)
        {
		    yield return async;
		    yield return null;
        }
		
		// Extra delay supplied by the game manager; a value of zero or less skips the wait.
		endTime = SingletonDontDestoryUnity<GameManger>.Instance.WaitTime();
		
		if(endTime > 0)
		{
			yield return new WaitForSeconds(endTime);
		}

        GameManger tempGame = SingletonDontDestoryUnity<GameManger>.Instance;
		// The navigation target and its optional parameters come from the game manager.
		if(tempGame.parameterList != null)
		{
            GoNext(tempGame.CurrentStateStr, tempGame.parameterList.ToArray());
		}
		else
		{
            GoNext(tempGame.CurrentStateStr);
		}

        SingletonDontDestoryUnity<AudioManager>.Instance.PlayMusic(AudioManager.MenuMusic, true, 1.0f);

        // Subscribed only after startup has finished; OnDestroy removes it.
        SingletonDontDestoryUnity<GameManger>.Instance.onPurcasePackageSuccess += OnPuscaseSuccess;
        waitOpenDialogTime = Time.realtimeSinceStartup + 1.0f;
	}

    void PreLoadWeapon()
    {
        WeaponTableData tempWeaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());

        SingletonUnity<UIShowWeaponModel>.Instance.OnlyCreateWeapon(tempWeaponData, Vector3.zero, Vector3.zero, 1.0f);
        SingletonUnity<UIShowWeaponModel>.Instance.SetWeaponActive(false);
    }

    protected override void OnDestroy()
    {
        // The handler is removed only while the game manager singleton still exists.
        if (SingletonDontDestoryUnity<GameManger>.Exists)
        {
            SingletonDontDestoryUnity<GameManger>.Instance.onPurcasePackageSuccess -= OnPuscaseSuccess;
        }
        base.OnDestroy();
    }

    public override void Update()
    {
        base.Update();
        updateImportTimeArrive();
    }

    public void UpdateWeaponWaitTimeOk(object type)
    {
        // Drops the finished entry, then raises the upgrade slot at currentInfo.Index by one in
        // the packed weapon state; for example, a slot at level 2 is saved as level 3.
        Singleton<ImportUpdateManager>.Instance.DeletaWeaponInfo(currentInfo);

        long tempState = PlayerDataManager.GetWeaponState(currentInfo.TableName);
        int tempLevel = PlayerDataManager.GetUpgrade(tempState, currentInfo.Index);
        long tempNewState = PlayerDataManager.SetUpgrade(tempState, currentInfo.Index, tempLevel + 1);
        PlayerDataManager.SaveWeaponState(currentInfo.TableName, tempNewState);

        waitOpenDialogTime = Time.realtimeSinceStartup + 2.5f;
    }
    void updateImportTimeArrive()
    {
        // Short-circuit order matters here: UpdateWaitTimeOk, which fills currentInfo, is only
        // called when no dialog is open and the delay has passed. The dialog also stays closed
        // while the current state is disabled, during shooting or loading, or while a guide is
        // running.
        if (!IsHaveDialog() && waitOpenDialogTime - Time.realtimeSinceStartup < 0
            && Singleton<ImportUpdateManager>.Instance.UpdateWaitTimeOk(out currentInfo) 
            && currentState.Enable == true && !(currentState is UIShootState) && MainGuideManager.Instance.isGuideIng == false
            && !(currentState is UILoadingState))
        {
            OpenDialog("ImportArrives", this.UpdateWeaponWaitTimeOk, null, currentInfo);
        }
    }
}
