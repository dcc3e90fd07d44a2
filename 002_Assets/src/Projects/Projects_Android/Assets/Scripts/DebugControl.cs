/*
 * Debug panel for level progress. Start takes the first two regions from DataManager and shows
 * each one's saved progress for the selected mission mode. The left and right buttons move one
 * region's progress by one step, changeMode cycles through four modes, and two toggles flip static
 * PlayerDataManager flags; every change refreshes the labels through Initlevel. Other buttons make
 * the second region current while adding 60 stars to the first, or call AssetManager.DeleteFile.
 * ShowInfo prints screen size, memory and performance level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugControl : MonoBehaviour {

    public UILabel debugTestPerformanceLevelLabel;


    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    public UILabel label11;
    public UILabel lable22;


    string regionName1 = string.Empty;
    string regionName2 = string.Empty;

    /// <summary>
    /// Progress is stored under the region name followed by the mode's enum name, for example
    /// regionName1 + "LevelMode".
    /// </summary>
    LevelData.MissionMode[] modeName =new LevelData.MissionMode[] { LevelData.MissionMode.LevelMode, LevelData.MissionMode.RandomMode, LevelData.MissionMode.SpecialMode,LevelData.MissionMode.ChallengeMode };
    /// <summary>
    /// Must stay between 0 and 3 to index modeName; changeMode wraps it.
    /// </summary>
    public int index = 0;
    public void ClickRandom()
    {
        PlayerDataManager.debugRandomLevel = !PlayerDataManager.debugRandomLevel;
        Initlevel();
    }

    public void ClickOPen()
    {
        PlayerDataManager.testBuy = !PlayerDataManager.testBuy;
        Initlevel();
    }

    public void ClickLeft1()
    {
        // The local index shadows the field: this.index picks the mode, while the local holds the
        // progress value.
        int index = PlayerDataManager.GetRegionLevelProgress(regionName1+modeName[this.index]);
        // Stops at 0, so progress never goes below zero.
        if (index > 0)
        {
            index--;
            PlayerDataManager.SetRegionLevelProgress(regionName1 + modeName[this.index], index);
        }
        Initlevel();
    }

    public void ClickRight1()
    {
        int index = PlayerDataManager.GetRegionLevelProgress(regionName1 + modeName[this.index]);
        // Progress may reach the level count itself. With 10 levels it ranges from 0 to 10, shown
        // as 1 to 11.
        if (index < DataManager.GetLevelDataList(regionName1, modeName[this.index]).Count)
        {
            index++;
            PlayerDataManager.SetRegionLevelProgress(regionName1 + modeName[this.index], index);
        }
        Initlevel();
    }

    public void ClickLeft2()
    {
        int index = PlayerDataManager.GetRegionLevelProgress(regionName2 + modeName[this.index]);
        if (index > 0)
        {
            index--;
            PlayerDataManager.SetRegionLevelProgress(regionName2 + modeName[this.index], index);
        }
        Initlevel();
    }

    public void ClickRight2()
    {
        int index = PlayerDataManager.GetRegionLevelProgress(regionName2 + modeName[this.index]);
        if (index < DataManager.GetLevelDataList(regionName2, modeName[this.index]).Count)
        {
            index++;
            PlayerDataManager.SetRegionLevelProgress(regionName2 + modeName[this.index], index);
        }
        Initlevel();
    }

    public void changeMode()
    {
        index++;
        // Wraps from 3 back to 0.
        if (index>=4)
        {
            index = 0;
        }
        Initlevel();
    }

    public void unlockNewSence()
    {
        
        List<RegionData> regions= DataManager.GetRegionDataList(true);
        // Requires at least two regions in the list.
        PlayerDataManager.SetCurrentRegionState(regions[1].RegionName);
        PlayerDataManager.AddHaveStarCount(regions[0].RegionName,60);
    }

    void Initlevel()
    {
       int index = PlayerDataManager.GetRegionLevelProgress(regionName1+modeName[this.index]);
       // Displayed one-based, so stored progress 0 shows as "1".
       label1.text = (index + 1).ToString();

       index = PlayerDataManager.GetRegionLevelProgress(regionName2 + modeName[this.index]);
       label2.text = (index + 1).ToString();

       label11.text = "" + modeName[this.index];

        if (PlayerDataManager.debugRandomLevel)
        {
            label3.text = "Sort";
        }
        else
        {
            label3.text = "Random";
        }

       if (PlayerDataManager.testBuy)
       {
           lable22.text = "open";
       }
       else
       {
           lable22.text = "close";
       }

    }

    public void Delete()
    {
        SingletonDontDestoryUnity<AssetManager>.Instance.DeleteFile();
    }

    void ShowInfo()
    {

      // The values are concatenated without separators between them.
      string info=  info = "Screen Hight="+ Screen.height.ToString() + "Sceen Width="+UnityEngine.Screen.width.ToString()+"Memory="+SystemInfo.systemMemorySize.ToString()+"Graphic="+SystemInfo.graphicsMemorySize.ToString()+"Performance="+Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel().ToString();
      debugTestPerformanceLevelLabel.text = info;
    }
    void Start () {
       // Requires at least two regions; with fewer, the index below throws.
       List<RegionData> regions =  DataManager.GetRegionDataList(true);
       regionName1 = regions[0].RegionName;
       regionName2 = regions[1].RegionName;
       Initlevel();
       ShowInfo();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
