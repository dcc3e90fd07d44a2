/*
 * Shows the summoner screen after a level ends: the player can continue the same level by spending
 * a summoner, by paying 18 of coin two, or through an ad, or can give up. Enter and Resume show
 * the remaining summoners, or else the paid and ad options, and disable the shared back button.
 * The clicks reach the handler registered with UIEventHandler. Each continue path sets the
 * use-again flag, stores the current level's scene name in GameManger.NextScenceName, unloads
 * resources and loads the "Empty" scene.
 */
using Dorvotra.UI;
using UnityEngine;

public class UIUseSummonerObject : UIObject
{
    public UILabel LevelInfo;

    public GameObject UiContainer1;

    public UILabel Container1LabelInfo;

    public GameObject UiContainer2;

    public UILabel showPriceLable;

    public GameObject AdsObject;

    /// <summary>
    /// With at least one summoner, only the first container is shown, with a count such as "x 2
    /// left."; otherwise only the second container is shown and the ad offer is checked. The back
    /// button is disabled here and enabled again in Exit.
    /// </summary>
    public override void Enter(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        SingletonUnity<UITopMenuObject>.Instance.SetBackEnable(false);

        if (PlayerDataManager.GetSummoner() > 0)
        {

            Container1LabelInfo.text = "x " + PlayerDataManager.GetSummoner().ToString() + " left.";
            NGUITools.SetActive(UiContainer2, false);
        }
        else
        {
            NGUITools.SetActive(UiContainer1, false);

            UpdateAdsState();
        }
        ShowInfo();
        SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
    }

    /// <summary>
    /// Hides the ad option when the previously recorded level name equals the current level, then
    /// records the current level. As a result, the ad is offered on the first visit for a level but
    /// not on the next visit in a row for that same level.
    /// </summary>
    void UpdateAdsState()
    {
        LevelManager lm = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        if (PlayerDataManager.currentPlayerLevelName == lm.CurrentLevelData.LevelName && AdsObject != null)
        {
            NGUITools.SetActive(AdsObject, false);
        }
        PlayerDataManager.currentPlayerLevelName = lm.CurrentLevelData.LevelName;
    }

    /// <summary>
    /// Repeats the setup from Enter and also slides the top bar back in.
    /// </summary>
    public override void Resume(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        SingletonUnity<UITopMenuObject>.Instance.SetBackEnable(false);

        if (PlayerDataManager.GetSummoner() > 0)
        {

            Container1LabelInfo.text = "x " + PlayerDataManager.GetSummoner().ToString() + " left.";
            NGUITools.SetActive(UiContainer2, false);
        }
        else
        {
            NGUITools.SetActive(UiContainer1, false);
            UpdateAdsState();
        }
        ShowInfo();
        SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
        SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        SingletonUnity<UITopMenuObject>.Instance.SetBackEnable(true);
    }



    /// <summary>
    /// Clicks are matched by the name of the clicked GameObject; a null event and any other name
    /// are ignored.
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
            case "ButtonTwo_use":
                {
                    ClickUse();
                    break;
                }
            case "ButtonTwo_buy_use":
                {
                    ClickBuyUse();
                    break;
                }
            case "ButtonOne":
                {
                    ClickCancel();
                    break;
                }
        }
    }




    void ShowInfo()
    {

        LevelManager lm = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        LevelInfo.text = StringUtil.GetPlayingObjectInfoStr(lm);
        // This price is the same amount that ClickBuyUse charges; the two values must change
        // together.
        showPriceLable.text = 18.ToString();
    }

    /// <summary>
    /// Giving up moves the UI to the GameOver state.
    /// </summary>
    public void ClickCancel()
    {
        GoNextState("GameOver");
    }

    /// <summary>
    /// A negative result from UseCoinsTwo is taken as not enough coin two. In that case the player
    /// is sent to the gold shop, the jump is reported, and the level is not restarted.
    /// </summary>
    public void ClickBuyUse()
    {
        int result = PlayerDataManager.UseCoinsTwo(18);
        if (result < 0)
        {
            GoNextState("UIGoldMenu");
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(
                GameManger.FlurryBuyJumpEvent,
                "gold",
                "summoner");
            return;
        }
        Singleton<AchievementManager>.Instance.AddAchievementSummoner();
        LevelManager lm = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        LevelData levelData = lm.CurrentLevelData;
        string nextLevelName = levelData.ScenceName;


        PlayerDataManager.SetUseAgain(true);
        SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName = nextLevelName;

        SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();

        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(
            GameManger.FlurryPropEvent,
            GameManger.FlurrySummonerGameInBuy,levelData.LevelName);
        // Loading the "Empty" scene comes last, after the next scene name is stored and resources
        // are unloaded.
        Application.LoadLevel("Empty");
    }

    /// <summary>
    /// Spends one summoner without checking the count first; Enter and Resume only show this option
    /// when the count is above zero.
    /// </summary>
    public void ClickUse()
    {
        PlayerDataManager.UseSummoner();
        Singleton<AchievementManager>.Instance.AddAchievementSummoner();
        LevelManager lm = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        LevelData levelData = lm.CurrentLevelData;
        string nextLevelName = levelData.ScenceName;


        PlayerDataManager.SetUseAgain(true);
        SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName = nextLevelName;
        SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(
            GameManger.FlurryPropEvent,
            GameManger.FlurrySummonerUse,
            levelData.LevelName);
        Application.LoadLevel("Empty");
    }

    /// <summary>
    /// Restarts the level like the other paths but spends nothing, records no achievement and sends
    /// no analytics event.
    /// </summary>
    public void AdsUse()
    {
        LevelManager lm = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        LevelData levelData = lm.CurrentLevelData;
        string nextLevelName = levelData.ScenceName;


        PlayerDataManager.SetUseAgain(true);
        SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName = nextLevelName;

        SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();

        Application.LoadLevel("Empty");
    }
}
