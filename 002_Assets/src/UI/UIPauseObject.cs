/*
 * Runs the in-game pause screen. Enter shows the pause ad, fills the mission and energy labels,
 * hides the weapon reticle and nearly stops scaled time. Its buttons lead to quitting the level,
 * resuming play or retrying. The quit, resume and successful retry paths set Time.timeScale back
 * to 1 and hide the pause ad.
 */
using Dorvotra.UI;
using UnityEngine;

public class UIPauseObject : UIObject
{
    #region Fields
	
    public UILabel ShowMissionInfoLabel;
    public UILabel ShowMissionHaveDoneLabel;

    int count;
    public GameObject UIEnergyCostObject;
    public UILabel EnergyLabel;
    #endregion

    #region Methods
    public override void Enter(UIState state, params System.Object[] objects)
    {
        //输出插屏广告
        Adunion4Unity.Instance.ShowPauseAd();
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);

        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        ShowInfo();
        // A near-zero time scale effectively freezes scaled-time gameplay while the pause screen
        // is shown.
        Time.timeScale = 1e-07f;
        count = Time.frameCount;
        InitEnergy();
        SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
        // The fade plays only when the pause screen was not reached from GameInState.
        if (state is GameInState)
        { }
        else
        {
            SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
        }
    }

    private void InitEnergy()
    {
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        // A positive cost is shown with a minus sign, so a cost of 5 displays "-5". A zero or
        // negative cost hides the energy block instead.
        if (levelManager.CurrentLevelData.energyCost > 0)
        {
            EnergyLabel.text = "-" + levelManager.CurrentLevelData.energyCost.ToString();
        }
        else
        {
            NGUITools.SetActive(UIEnergyCostObject,false);
        }
    }

    public override void Exit(UIState state, params System.Object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        string name = uiEvent.gameObject.name;
        switch (name)
        {
            case("ExitButton_bk"):
                GameInPauseExit();
                break;
            case ("ResumeButton_bk"):
                ClickContineButton();
                break;
            case("RetryButton_bk"):
                ClicRetry();
                break;
        }
    }
    #endregion

    #region MonoBehaviour

    void Update()
    {
        // Escape always resumes the game from the pause screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickContineButton();
            return;
        }
        
    }
    #endregion

    public void GameInPauseExit()
    {
        Adunion4Unity.Instance.HidePauseAd();
        Adunion4Unity.Instance.ShowVideoAd("15");
        PlayerDataManager.gameAllTimes += 1;
        Time.timeScale = 1;
        SingletonDontDestoryUnity<GameManger>.Instance.ExitGamein();

        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;

        // Reports the quit to Flurry together with the current level's name.
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryLevelTitle, "level_pause_exit", levelManager.CurrentLevelData.LevelName);

    }

    public void ClicRetry()
    {
        Adunion4Unity.Instance.HidePauseAd();
        
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        // The call with true serves only as the condition; the call with false runs only after
        // that check has succeeded.
        if (PlayerDataManager.UsePlayerEnergy(levelManager.CurrentLevelData.energyCost, true))
        {
            PlayerDataManager.gameAllTimes += 1;
            PlayerDataManager.UsePlayerEnergy(levelManager.CurrentLevelData.energyCost, false);
            SingletonDontDestoryUnity<GameManger>.Instance.SetGameStateNone();
            SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
            RetryGame();
            return;
        }
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
        // If the check fails, a dialog opens instead, and its Yes button calls ClickOk, which runs
        // this same check again.
        SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("HuntingPassDialog", ClickOk, null);
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryEnergyEvents, GameManger.FlurryEnergyEmptyTips,
            PlayerDataManager.GetPlayerLevel().ToString());
    }

    //dialog callback
    void ClickOk(System.Object type)
    {
        // Retries through ClicRetry, so the energy check is repeated rather than skipped.
        ClicRetry();
    }
	
    public void RetryGame()
    {
        Time.timeScale = 1;
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();
		
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        string scenceName = levelManager.CurrentLevelData.ScenceName;
        // NextScenceName is set to the current level's scene before the intermediate "Empty" scene
        // loads.
        SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName = scenceName;
        
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryLevelTitle, "level_pause_retry", levelManager.CurrentLevelData.LevelName);
   
        PlayerDataManager.SetDoubleCashState(false);
        Application.LoadLevel("Empty");
    }

    public void ClickContineButton()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
        Time.timeScale = 1;
        // Goes back to the state that opened the pause screen, unless a dialog is open.
        BackState();

        Adunion4Unity.Instance.HidePauseAd();
    }

    private void ShowInfo()
    {
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        ShowMissionInfoLabel.text = StringUtil.GetPlayingObjectInfoStr(levelManager);
        ShowMissionHaveDoneLabel.text= StringUtil.GetHaveDoneObjectInfo(levelManager);
        // Hides the sight reticle so it does not show over the pause screen.
        SingletonDontDestoryUnity<GameManger>.Instance.Player.Weapon.CurrentSightReticle.SetVisual(false);
    }
}
