/*
 * Runs the level result screen. Enter sets up the show camera, registers button events, records
 * guide flags on a win, starts the InitRewardItem coroutine and then runs InitState, which handles
 * ads, play counters, stars, player value and delayed dialogs. InitRewardItem builds the mission
 * row plus one row per non-zero bonus, reveals them in turn and raises the target scores that
 * Update counts up to each frame. It then brings in the bottom buttons and re-enables the top
 * menu. Next calls GameManger.SetNext; Retry spends energy and reloads the level's scene.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvotra.UI;
using UnityEngine;

public class GameOverObject : UIObject
{
    public UILabel UITotalScoreLabel;
    public UILabel UIMissionScoreLabel;
    public UILabel UIDoubleScoreLabel;
    public UILabel UIUnlockStarLabel;
    /// <summary>
    /// Score counters: targetValue1 and currentValue drive UIMissionScoreLabel, targetValue2 and
    /// currentValue2 drive UITotalScoreLabel; InitRewardItem raises the targets and Update steps
    /// the current values toward them by speed1 and speed2 each frame.
    /// </summary>
    private int targetValue1;
    private int targetValue2;
    private int currentValue;
    private int currentValue2;
    private int speed1;
    private int speed2;
    public UISprite UIUnlockStarIcon;

    public GameObject UIUnlockStartObject;
    private LevelManager levelManager;
    public GameObject NextButtonParent;
    public GameObject RetryButtonParent;
    public GameObject UIItemRoot;

    public GameObject ScrolViewObject;
    public UIScrollView uiscroView;

    public TweenPosition FlashLinePostion;
    public TweenAlpha FlashLineAlpha;
    public TweenScale tweenScale;
    public UIButton UIRetryButton;

    /// <summary>
    /// Rows made by InitRewardItem, read back by index during the reveal.
    /// </summary>
    private List<GameOverItem> ItemList = new List<GameOverItem>();
    private float sliderTime = 0.5f;
    private float flyLineTime = 0.2f;
    /// <summary>
    /// Seconds before InitState's dialogs open, set by InitRewardItem to cover the row reveal.
    /// </summary>
    private float waitTime;

    /// <summary>
    /// Row titles, indexed by the same type number passed to GameOverItem.InitItem.
    /// </summary>
    private string[] name = new string[] { "TASK COMPLETE", "MISSION FAILED", "BRAIN DAMAGE", "HEART DAMAGE", "LUNG DAMAGE","1QUALITY DAMAGE"  };

    public GameObject BottomContainer;
    public GameObject CenterContainer;

    /// <summary>
    /// Type 0 on Enter brings in only the centre, since the bottom container is animated in at the
    /// end of InitRewardItem; 1 on Resume brings in both plus the black fade; 2 before exit and 3
    /// before suspend slide both out, with only 2 fading the black overlay out.
    /// </summary>
    private void PlayAnim(int type)
    {
        //0   默认出现
        switch (type)
        {
            case 0:
                CenterContainer.animation.Play("UICenterIn2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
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
                break;
            default:
                break;
        }
        
    }


    public override void Enter(UIState state, params object[] objects)
    {
        
        NGUITools.SetActive(gameObject, true);
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        // Guide flags are recorded and Retry hidden only for a win.
        if (levelManager.CurrentLeveState == LevelManager.LevelState.Won)
        {
            GuiedJudge(levelManager.CurrentLevelData);
            RetryButtonParent.SetActiveRecursively(false);            
        }
        // StartCoroutine runs InitRewardItem up to its first yield before returning, so
        // levelManager.GetReward() and waitTime are done before InitState reads waitTime for its
        // dialog delays.
        StartCoroutine(InitRewardItem());
        
        
        
        InitState();
        PlayAnim(0);
        Adunion4Unity.Instance.ShowVideoIcon();
    }

    public void GuiedJudge(LevelData levelData)
    {
        // Each flag is set once, the first time the matching help level is won.
        if (!PlayerDataManager.GetRifleGuideState() && levelData.LevelName == PlayerDataManager.RifleHelpName)
        {
            PlayerDataManager.SetRifleGuideState(true);
        }
        if (!PlayerDataManager.GetThermalGuideState() && levelData.LevelName == PlayerDataManager.ThremalHelpName)
        {
            PlayerDataManager.SetThermalGuideState(true);
        }
    }


    public override void Resume(UIState state, params object[] objects)
    {

        NGUITools.SetActive(gameObject, true);
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;

        // Resume does not rebuild rows or rerun InitState; the rows and score labels from the
        // first Enter stay, and ResumeState only re-hides Retry and the star panel.
        ResumeState();
        PlayAnim(1);
        
    }

    public override void PreExit(UIState state, params object[] objects)
    {
        PlayAnim(2);
    }

    public override void PreSuspend(UIState state, params object[] objects)
    {
        PlayAnim(3);
    }

    public override void Suspend(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        // Unlike Suspend, Exit also hides the video icon shown by Enter.
        Adunion4Unity.Instance.HiddenVideoIcon();
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        // Buttons are told apart by the name of the GameObject that raised the event.
        string name = uiEvent.gameObject.name;
        switch (name)
        {
            case "game_over_next_button_bk":
                ClickContinueButton();
                break;
            case "game_over_retry_button_bk":
                ClickRetryButton();
                break;

        }   
    }

    IEnumerator InitRewardItem()
    {
        int count = 0;
        Vector3 pos =  Vector3.zero;
        GameObject res = Resources.Load("UI/GameOverItem") as GameObject;
        // Top menu input is off while rows animate and turned back on at the very end of this
        // coroutine.
        SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(false);
        levelManager.GetReward();
        // Five slots fit the most rows possible: the mission row plus brain, heart, lung and
        // quality.
        int[] reward1s = new int[5];
        int[] reward2s = new int[5];
        UIUnlockStartObject.SetActiveRecursively(false);
        // The mission row is always made, titled and iconed by win or loss; each later row is
        // stacked 60 units lower and only made when its reward is above zero.
        GameObject itemGobj1 = Instantiate(res) as GameObject;
        itemGobj1.transform.parent = UIItemRoot.transform;
        itemGobj1.transform.localPosition = pos;
        pos.y = pos.y - 60f;
        itemGobj1.transform.localEulerAngles = Vector3.zero;
        GameOverItem items = itemGobj1.GetComponent<GameOverItem>();
        ItemList.Add(items);
        if (levelManager.CurrentLeveState == LevelManager.LevelState.Won)
        {
            items.InitItem(name[0], levelManager.GetLevelReward(), 1, 0);
        }
        else
        {
            items.InitItem(name[1], levelManager.GetLevelReward(), 1, 1);
        }
        reward1s[count] = levelManager.GetLevelReward();
        // The total column doubles each reward while the double-cash state is on, e.g. 200 becomes
        // 400; the mission column keeps 200.
        reward2s[count] = reward1s[count] * (PlayerDataManager.GetDoubelCashState() ? 2 : 1);
        count++;
        if (levelManager.GetBrainReward() > 0)
        {
            GameObject itemGobj2 = Instantiate(res) as GameObject;
            itemGobj2.transform.parent = UIItemRoot.transform;
            itemGobj2.transform.localPosition = pos;
            pos.y = pos.y - 60f;
            itemGobj2.transform.localEulerAngles = Vector3.zero;
            items = itemGobj2.GetComponent<GameOverItem>();
            ItemList.Add(items);
            items.InitItem(name[2], levelManager.GetBrainReward(), 1, 2);
            reward1s[count] = levelManager.GetBrainReward();
            reward2s[count] = reward1s[count] * (PlayerDataManager.GetDoubelCashState() ? 2 : 1);
            count++;
        }
        if (levelManager.GetHeartReward() > 0)
        {
            GameObject itemGobj3 = Instantiate(res) as GameObject;
            itemGobj3.transform.parent = UIItemRoot.transform;
            itemGobj3.transform.localPosition = pos;
            pos.y = pos.y - 60f;
            itemGobj3.transform.localEulerAngles = Vector3.zero;
            items = itemGobj3.GetComponent<GameOverItem>();
            ItemList.Add(items);
            items.InitItem(name[3], levelManager.GetHeartReward(), 1, 3);
            reward1s[count] = levelManager.GetHeartReward();
            reward2s[count] = reward1s[count] * (PlayerDataManager.GetDoubelCashState() ? 2 : 1);
            count++;
        }
        if (levelManager.GetLungReward() > 0)
        {
            GameObject itemGobj4 = Instantiate(res) as GameObject;
            itemGobj4.transform.parent = UIItemRoot.transform;
            itemGobj4.transform.localPosition = pos;
            pos.y = pos.y - 60f;
            itemGobj4.transform.localEulerAngles = Vector3.zero;
            items = itemGobj4.GetComponent<GameOverItem>();
            ItemList.Add(items);
            items.InitItem(name[4], levelManager.GetLungReward(), 1, 4);
            reward1s[count] = levelManager.GetLungReward();
            reward2s[count] = reward1s[count] * (PlayerDataManager.GetDoubelCashState() ? 2 : 1);
            count++;
        }
        if (levelManager.GetQualityReward() > 0)
        {
            GameObject itemGobj4 = Instantiate(res) as GameObject;
            itemGobj4.transform.parent = UIItemRoot.transform;
            itemGobj4.transform.localPosition = pos;
            pos.y = pos.y - 60f;
            itemGobj4.transform.localEulerAngles = Vector3.zero;
            items = itemGobj4.GetComponent<GameOverItem>();
            ItemList.Add(items);
            items.InitItem(name[5], levelManager.GetQualityReward(), 1, 5);
            reward1s[count] = levelManager.GetQualityReward();
            reward2s[count] = reward1s[count] * (PlayerDataManager.GetDoubelCashState() ? 2 : 1);
            count++;
        }
        // Each row takes 0.2 + 0.32 s to reveal below; three rows give 3 × 0.51 + 1 = 2.53 s.
        waitTime = count * 0.51f + 1f;
        yield return new WaitForSeconds(0.4f);
        int index = 0;
        Hashtable ht = new Hashtable();
        Vector3 pos1 = Vector3.zero;
        do
        {
            // Per row: replay the flash line tweens, undim the row and play the fly sound, then
            // after 0.2 s add its reward to the targets Update counts toward.
            FlashLinePostion.ResetToBeginning();
            FlashLinePostion.PlayForward();
            FlashLineAlpha.ResetToBeginning();
            FlashLineAlpha.PlayForward();
            ItemList[index].SetItemAlpha();
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.ResultFly);
            yield return new WaitForSeconds(0.2f);
            // The per-frame step is half the reward, clamped to 1..3000: 500 steps by 250 and
            // lands in 2 frames, 1 gives 0 and is raised to 1, and 10000 steps by 3000 until
            // Update caps the fourth step at the target.
            speed1 = Mathf.Clamp(reward1s[index] / 2, 1, 3000);
            speed2 = Mathf.Clamp(reward2s[index] / 2, 1, 3000);
            targetValue1 += reward1s[index];
            targetValue2 += reward2s[index];

            // The scroll view moves up 60 units per revealed row, matching the row spacing, over
            // 0.3 s.
            pos1 += Vector3.up * 60f;
            ht.Clear();
            ht.Add("position", pos1);
            ht.Add("islocal", true);
            ht.Add("time", 0.3f);
            iTween.MoveTo(ScrolViewObject, ht);
            index++;
            yield return new WaitForSeconds(0.32f);
        }
        while (index < count);
        {
            // After the last row the view slides back to its start over 1 s; the 1.05 s wait lets
            // it finish before the bottom container animates in.
            ht.Clear();
            ht.Add("position", Vector3.zero);
            ht.Add("islocal", true);
            ht.Add("time", 1f);
            iTween.MoveTo(ScrolViewObject, ht);
        }
        if (count > 0)
        {
            yield return new WaitForSeconds(1.05f);
        }
        BottomContainer.animation.Play("UIBottomIn");
        uiscroView.enabled = true;
        // The star reward panel shows only for a win with a positive medal value.
        if (levelManager.CurrentLeveState == LevelManager.LevelState.Won
            && levelManager.CurrentLevelData.medalValue > 0)
        {
            UIUnlockStartObject.SetActiveRecursively(true);
            UIUnlockStartObject.animation.Play();
            UIUnlockStarLabel.text = levelManager.CurrentLevelData.medalValue.ToString();
        }

        // While the base guide is unfinished, the success or fail guide starts after 0.3 s;
        // otherwise the feature view shows for every level except the auto-shot one.
        if (!PlayerDataManager.GetBaseGuideState())
        {
            if (levelManager.CurrentLeveState == LevelManager.LevelState.Won)
            {
                MainGuideManager.Instance.StartGuide<MainGuideManager.BaseGuideSuccess>(0.3f);
            }
            else
            {
                MainGuideManager.Instance.StartGuide<MainGuideManager.BaseGuideFail>(0.3f);
            }
        }
        else
        {
            if (levelManager.CurrentLevelData.LevelName != PlayerDataManager.AutoShotName)
            {
                SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
            }
        }

        SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(true);
    }

    /// <summary>
    /// Reapplies the visibility rules of Enter and InitState: Retry hidden on a win, star panel
    /// hidden unless the level was won with a positive medal value.
    /// </summary>
    private void ResumeState()
    {
        if (levelManager.CurrentLeveState == LevelManager.LevelState.Won)
        {
            RetryButtonParent.SetActiveRecursively(false);
            if (levelManager.CurrentLevelData.medalValue > 0)
            {
            }
            else
            {
                UIUnlockStartObject.SetActiveRecursively(false);
            }
        }
        else
        {
            UIUnlockStartObject.SetActiveRecursively(false);
        }
    }

    void Update()
    {
        // The video icon area is checked every frame; a hit shows the rewarded video and sets
        // VideoCallback as its callback.
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            Adunion4Unity.Instance.ShowVideoAd("14");
            AdVedioCallBack.Instance.SetCallback(VideoCallback);
        }

        // Each frame the counters step toward their targets and clamp at them, so a label stops
        // changing once it shows the target.
        if (currentValue < targetValue1)
        {
            currentValue += speed1;
            if (currentValue > targetValue1)
            {
                currentValue = targetValue1;            
            }
            UIMissionScoreLabel.text = currentValue.ToString();
        }
        if (currentValue2 < targetValue2)
        {
            currentValue2 += speed2;
            if (currentValue2 > targetValue2)
            {
                currentValue2 = targetValue2;
            }
            UITotalScoreLabel.text = currentValue2.ToString();
        }
    }

    

    void InitState()
    {
        Adunion4Unity.Instance.GameEndAd();

        if (PlayerDataManager.GetDoubelCashState())
        {
            UIDoubleScoreLabel.text = "x1";
        }
        else
        {
            UIDoubleScoreLabel.text = "x0";
        }

        // gameTime counts results shown; from the second one, while five-star state 0 is false, a
        // full-screen ad shows and the count restarts, e.g. 1 → 2 shows the ad and resets to 0.
        PlayerDataManager.gameTime++;
        if (PlayerDataManager.gameTime >= 2 && !PlayerDataManager.GetShowFiveStarState(0))
        {
            SingletonDontDestoryUnity<GameManger>.Instance.ShowGameInFullScreen();

            PlayerDataManager.gameTime = 0;
        }
        // On a win the medal value is added to the region's star count, then player value is
        // added; a level-up opens LevelUpDialog after waitTime and logs the new level.
        if (levelManager.CurrentLeveState == LevelManager.LevelState.Won)
        {
            if (levelManager.CurrentLevelData.medalValue > 0)
            {
                PlayerDataManager.AddHaveStarCount(levelManager.CurrentLevelData.RegionName, levelManager.CurrentLevelData.medalValue);
            }
            else
            {
                UIUnlockStartObject.SetActiveRecursively(false);
            }


            if (PlayerDataManager.AddPlayerValue(levelManager.CurrentLevelData.playerValue))
            {
                StartCoroutine(StartDialog("LevelUpDialog", waitTime));
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPlayerLevelEvent, PlayerDataManager.GetPlayerLevel().ToString(), levelManager.CurrentLevelData.LevelName);
            }
            else
            {
                int currentrRegioni = PlayerDataManager.GetRegionLevelProgress(PlayerDataManager.GetCurrentRegionName() + LevelData.MissionMode.LevelMode);

                // The rate dialog needs progress in the current region's level mode, a non-zero
                // gameTime and five-star state 0 true, and is followed by SetShowFiveStarState(0).
                if (currentrRegioni > 0 && PlayerDataManager.gameTime != 0
                    && PlayerDataManager.GetShowFiveStarState(0))
                {
                    SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
                    StartCoroutine(StartDialog("RateUsDialog", waitTime));
                    PlayerDataManager.SetShowFiveStarState(0);
                }
            }
        }
        else
        {
            UIUnlockStartObject.SetActiveRecursively(false);
            // After a loss, YesOrNoDialog opens one second later than the other dialogs, with 1
            // and the failure type as arguments, when more than one failure is recorded, a failure
            // type is set and no guide is running.
            if (PlayerDataManager.GetGameFaiure() > 1 && levelManager.CurrentFailureType != LevelManager.FailureType.NULL && !MainGuideManager.Instance.isGuideIng)
            {
                StartCoroutine(StartDialog("YesOrNoDialog", waitTime + 1f, 1, levelManager.CurrentFailureType));
            }
        }
    }

    /// <summary>
    /// Holds the current state's Enable at false for the delay, then opens the named dialog with
    /// the given arguments and sets Enable back to true.
    /// </summary>
    IEnumerator StartDialog(string name, float time, params object[] objects)
    {
        getCurrentState().Enable = false;
        yield return new WaitForSeconds(time);
        SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog(name, null, null, objects);
        getCurrentState().Enable = true;
    }

    public void ClickContinueButton()
    {
        if (!PlayerDataManager.GetBaseGuideState())
        {
            MainGuideManager.Instance.EndGuide<MainGuideManager.BaseGuideSuccess>();
        }
        SingletonDontDestoryUnity<GameManger>.Instance.SetNext();
        Adunion4Unity.Instance.HiddenVideoIcon();
    }

    public void ClickRetryButton()
    {
        
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        // UsePlayerEnergy is first called with true, and only when that returns true is it called
        // again with false for the same cost before the retry begins.
        if (PlayerDataManager.UsePlayerEnergy(levelManager.CurrentLevelData.energyCost, true))
        {
            if (!PlayerDataManager.GetBaseGuideState())
            {
                MainGuideManager.Instance.EndGuide<MainGuideManager.BaseGuideFail>();
            }
            PlayerDataManager.UsePlayerEnergy(levelManager.CurrentLevelData.energyCost, false);
            SingletonDontDestoryUnity<GameManger>.Instance.SetGameStateNone();
            SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
            // With the first UI camera's event mask at 0 and the pass animation playing, RetryGame
            // runs 0.8 s later through Invoke, which needs the method name as a string.
            if (UICamera.list != null )
                UICamera.list[0].eventReceiverMask = 0;
            SingletonUnity<UITopMenuObject>.Instance.PlayHuntingPassAnim(levelManager.CurrentLevelData.energyCost);
            Invoke("RetryGame", 0.8f);
        }
        else
        {
            
            // Without enough energy, HuntingPassDialog opens with ClickOk as its callback, which
            // runs this method again, and the empty-energy event is logged.
            SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("HuntingPassDialog", ClickOk, null);
            SingletonDontDestoryUnity<GameManger>.Instance.
                FlurrySend(GameManger.FlurryEnergyEvents, GameManger.FlurryEnergyEmptyTips, PlayerDataManager.GetPlayerLevel().ToString());
        }
    }

    

    private void ClickOk(object t)
    {
        ClickRetryButton();
    }

    void VideoCallback()
    {
        // The state is read before UseAdsTimes, so it reports whether any ad uses remained before
        // this one: 1 if so, else 0.
        int state = PlayerDataManager.GetAdsTimes() > 0 ? 1 : 0;
        PlayerDataManager.UseAdsTimes();
        SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("UIVideoRewardDialog", null, null, state);
    }

    public void RetryGame()
    {
        UIRetryButton.isEnabled = false;
        // After resources are unloaded, the level's scene name is copied to
        // GameManger.NextScenceName and the retry is logged before Application.LoadLevel loads the
        // "Empty" scene.
        SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        string ScenceName = levelManager.CurrentLevelData.ScenceName;
        SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName = ScenceName;
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryLevelTitle, "level_retry", levelManager.CurrentLevelData.LevelName);
        Application.LoadLevel("Empty");
        Adunion4Unity.Instance.HiddenVideoIcon();
    }
}
