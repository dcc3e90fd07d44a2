/*
 * Runs the game's tutorial as a chain of small steps. MainGuideManager is a GuideManager kept
 * reachable through the static Instance, and Init registers one object of each of the twenty-five
 * nested Guide classes in guides. Each step overrides IsDone, OnStart and OnEnd. OnStart shows
 * text, highlights a sprite or points an arrow at a UI object found through UIOjectManager. It
 * then waits for a trigger: a weapon or kill message, a UIEventHandler action matched by the
 * clicked object's name, or a DelayHandle callback. That trigger calls EndGuide. OnEnd removes the
 * display and subscriptions and often calls StartGuide for the next step, giving chains such as
 * TargetShow, FingerMove, ShotTarget, ShotNextTarget. Steps share state through Instance, its
 * isGuideIng and currentGuide fields, and the base, second and rifle guide flags in
 * PlayerDataManager, which some OnEnd methods set to close a phase.
 */
#define RELEASE
using UnityEngine;
using Dorvotra.Guide;
using Dorvotra.UI;
public class MainGuideManager : GuideManager
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. Every nested step dereferences it without a null
    /// check, so steps may only start or end while this component is alive.
    /// </summary>
    public static MainGuideManager Instance;

    /// <summary>
    /// Reports whether the given level has to be won because it hosts an unfinished rifle or
    /// thermal tutorial. Example: if GetRifleGuideState() is false and levelData.LevelName equals
    /// RifleHelpName, the result is true. Once the rifle flag becomes true, the same level gives
    /// false.
    /// </summary>
    public bool MustSuccess(LevelData levelData)
    {
        // Null input gives false before LevelName is read, so callers can pass a missing level
        // without a null check.
        if (levelData == null) {
            return false;
        }

        if (!PlayerDataManager.GetRifleGuideState() && levelData.LevelName == PlayerDataManager.RifleHelpName) {
            return true;
        }
        // This check runs independently of the rifle check. Example: with the rifle flag true and
        // the thermal flag false, a level named ThremalHelpName still returns true.
        if (!PlayerDataManager.GetThermalGuideState() && levelData.LevelName == PlayerDataManager.ThremalHelpName) {
            return true;
        }


        return false;
    }
    /// <summary>
    /// base.Awake runs before Instance is published, so the base setup is done before any step can
    /// reach the manager.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }
    void OnDestroy()
    {
        // Clearing the static prevents a destroyed manager from being reached through Instance
        // after the scene unloads.
        Instance = null;
    }

    /// <summary>
    /// There is exactly one object per step class. Per-step fields, such as isBuy in
    /// RifleGuideBuyTips and uiMainMissionObject in SelectBountyHuntingTips, therefore live on that
    /// single object and keep their values between runs of the step.
    /// </summary>
    public override void Init()
    {
        this.guides.Add(new WaitStart());
        this.guides.Add(new TargetShow());
        this.guides.Add(new FingerMove());
        this.guides.Add(new ShotTarget());
        this.guides.Add(new ShotNextTarget());
        this.guides.Add(new BaseGuideSuccess());
        this.guides.Add(new BaseGuideFail());
        this.guides.Add(new SecondStart());
        this.guides.Add(new SecondShowMission());
        this.guides.Add(new UpgradeWeaponTips());
        this.guides.Add(new UpgradeWeapon());
        this.guides.Add(new UpgradeWeaponBack());
        this.guides.Add(new ShowMissionGoodLuck());
        this.guides.Add(new SecondGoHunting());
        this.guides.Add(new AutoShotingGuide());
        this.guides.Add(new RifleGuideBuyTips());
        this.guides.Add(new BuyRifle());
        this.guides.Add(new EquipRifle());
        this.guides.Add(new RifleSight());
        this.guides.Add(new UseThermalVision());
        this.guides.Add(new OpenSight());
        this.guides.Add(new AttackGuide());
        this.guides.Add(new AnestheticTips());
        this.guides.Add(new BatteryUseTips());
        this.guides.Add(new SelectBountyHuntingTips());
    }

    /// <summary>
    /// Welcome to the Trials of Hunter
    /// </summary>
    public class WaitStart : Guide
    {
        /// <summary>
        /// The getter reads only the base-guide flag from PlayerDataManager. A value written
        /// through the setter goes to base.IsDone and does not change what this getter returns. The
        /// same pattern repeats in every step below, with a different flag or a constant false.
        /// </summary>
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetBaseGuideState();
            }
            
            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // The result is dereferenced below without a check, so the "UIMainMenu" object must be
            // present whenever this step starts.
            UIMainMenuObject uiMainMenuObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIMainMenuObject>("UIMainMenu");
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Welcome to tutorial! Are you ready for your hunting safari? You need constant improve on your abilities to hunt more scarce animals!");
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(uiMainMenuObject.PlayButtonParentObject, 15);
            SingletonUnity<UIGuideManager>.Instance.ShowGirl();
        }

        public override void OnEnd()
        {
            // Loads the current LevelMode mission of the current region and hands it to SetLevel,
            // so ending the welcome step enters the first hunt directly.
            LevelData levelData = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.GetCurrentMissionByMode(PlayerDataManager.GetCurrentRegionName(), LevelData.MissionMode.LevelMode);
            SingletonDontDestoryUnity<GameManger>.Instance.SetLevel(levelData, 0.001f, 0.001f);
            //开局的状态
            SingletonUnity<UIGuideManager>.Instance.HideGirl();
        }

        /// <summary>
        /// Compares the clicked object's name with a fixed button name. On a match it performs the
        /// same level load that OnEnd performs.
        /// </summary>
        public void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
        {
            // A null event is ignored before uiEvent.gameObject is read.
            if (uiEvent == null)
                return;
            Debug.Log(uiEvent.gameObject.name);
            string name = uiEvent.gameObject.name;
            switch (name)
            {
                case "main_menu_play_button_bk":
                    LevelData levelData = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.GetCurrentMissionByMode(PlayerDataManager.GetCurrentRegionName(), LevelData.MissionMode.LevelMode);
                    SingletonDontDestoryUnity<GameManger>.Instance.SetLevel(levelData, 0.001f, 0.001f);
                    break;
            }
        }
    }

    public class TargetShow : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetBaseGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Recently, we heard that someone is planning to take over the Gemsboks. Come on show me your skills and bring it back.");
            GameInPreviewObject gameInPreviewObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInPreviewObject>("GameInPreviewObject");
            // The arrow target is the TouchEventObject's localPosition, which is relative to its
            // parent rather than a world position.
            SingletonUnity<UIGuideManager>.Instance.ShowArrow(gameInPreviewObject.TouchEventObject.transform.localPosition);
            SingletonUnity<UIGuideManager>.Instance.ShowGirl();
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            // Hands off to FingerMove through StartGuide with 0.2f as its argument, after this
            // step's arrow, text and helper figure have been hidden.
            MainGuideManager.Instance.StartGuide<FingerMove>(0.2f);
            SingletonUnity<UIGuideManager>.Instance.HideGirl();
        }
    }
    /// <summary>
    /// 前期指引
    /// </summary>
    public class FingerMove : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetBaseGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // The in-game steps call this ShowContent overload with a screen vector and 1. The
            // menu steps use the text-only form.
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Move your finger on the screen.Try to find your target.", new Vector2(0.18f, 0.25f), 1);
            SingletonUnity<UIGuideManager>.Instance.ShowArrow(new Vector2(0, 0.1f));
            SingletonUnity<UIGuideManager>.Instance.PlayFingerMove();
            // In-game steps pass false to SetBlackEnable instead of highlighting a sprite, as the
            // menu steps do.
            SingletonUnity<UIGuideManager>.Instance.SetBlackEnable(false);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            // Starts ShotTarget with no extra argument, unlike the 0.2f passed when FingerMove
            // itself was started.
            MainGuideManager.Instance.StartGuide<ShotTarget>();
        }
    }

    public class ShotTarget : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetBaseGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // The text depends on three flags. Example: base false shows the aim text. Base and
            // rifle true with thermal false shows the lung text. With all three true, no text is
            // shown, but the shot button and arrow below still appear.
            if (!PlayerDataManager.GetBaseGuideState() || !PlayerDataManager.GetRifleGuideState())
            {
                SingletonUnity<UIGuideManager>.Instance.ShowContent("Aim and shot when you are ready!", new Vector2(0, -0.35f), 1);
            }
            else if (!PlayerDataManager.GetThermalGuideState())
            {
                SingletonUnity<UIGuideManager>.Instance.ShowContent("Aim at the [65ea37]Lung[-], get a one shot kill.", new Vector2(0, -0.35f), 1);
            }
            
            GameInObject gameInObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
            // The shot button is activated before the arrow is scheduled, so the arrow has a
            // visible target.
            NGUITools.SetActive(gameInObject.ShotButtonGameObject,true);
            SingletonUnity<UIGuideManager>.Instance.DelayShowArrow(gameInObject.ShotButtonGameObject,0.5f);
            SingletonUnity<UIGuideManager>.Instance.SetBlackEnable(false);
            // Any weapon effect message now ends this step through OnShot. OnEnd removes the
            // handler again.
            Messager.OnWeaponEffectAction += OnShot;
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            // The handler is removed before the early return. Without this order, a finished
            // tutorial would leave OnShot subscribed and every later shot would call EndGuide.
            Messager.OnWeaponEffectAction -= OnShot;
            // Once the base flag is set, this step ends the chain. A later reuse of ShotTarget,
            // for example in the rifle or thermal flow, therefore does not start ShotNextTarget.
            if (PlayerDataManager.GetBaseGuideState())
            {
                return;
            }
            MainGuideManager.Instance.StartGuide<ShotNextTarget>();
        }

        /// <summary>
        /// The weapon, last-shot flag and end position are ignored. The first effect of any kind is
        /// enough to end the step.
        /// </summary>
        public void OnShot(Weapon weapon,bool isLastShow,Vector3 endPosition)
        {
            MainGuideManager.Instance.EndGuide<ShotTarget>();
        }
    }

    public class ShotNextTarget : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetBaseGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // Waits for the first animal kill. OnEnd removes this handler.
            Messager.onAnimalKilledAction += onAnimalKilled;
        }

        public override void OnEnd()
        {
            // Hides the "Well done" text that onAnimalKilled shows just before ending the step,
            // passing 1f to HideContent.
            SingletonUnity<UIGuideManager>.Instance.HideContent(1f);
            Messager.onAnimalKilledAction -= onAnimalKilled;
        }

        public void onAnimalKilled(Animal animal)
        {
            // The text is shown first, and EndGuide then runs OnEnd, which unsubscribes this
            // handler and hides the text through HideContent(1f).
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Well done! You need to hunt one more Gemsbok.", new Vector2(0, 0.25f), 1);
            SingletonUnity<UIGuideManager>.Instance.SetBlackEnable(false);
            // Removing a handler from a C# delegate while it is being invoked does not disturb the
            // call in progress, because the invocation list is fixed when the call starts.
            MainGuideManager.Instance.EndGuide<ShotNextTarget>();
        }
    }

    public class BaseGuideSuccess : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetBaseGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // If the kill-waiting step may still be open, it is ended here so that its
            // onAnimalKilled subscription is removed before the result screen takes over.
            if (MainGuideManager.Instance.isRuning())
            {
                MainGuideManager.Instance.EndGuide<ShotNextTarget>();
            }


            GameOverObject gameOverObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameOverObject>("GameOver");
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Hmm, seems like you have a hunter's potential. In Trials of Hunter, you will receive Medals. They are important passport to unlock Blasted Grasslands.");
            // Highlights the game-over screen's next button as the single action the player is
            // directed to.
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(gameOverObject.NextButtonParent, 15);
            SingletonUnity<UIGuideManager>.Instance.SetBlackAlpha(0.3f);
            SingletonUnity<UIGuideManager>.Instance.ShowGirl();
            //完成指引
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            // Setting the base flag makes IsDone true at once for all seven steps that read it,
            // from WaitStart through BaseGuideFail.
            PlayerDataManager.SetBaseGuideState(true);
            SingletonUnity<UIGuideManager>.Instance.HideGirl();
            // Marks the manager as no longer guiding, which ends the first tutorial phase.
            MainGuideManager.Instance.isGuideIng = false;
        }
    }

    public class BaseGuideFail : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetBaseGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // Like the success step, this closes a still-open ShotNextTarget. It does not set the
            // base flag, so the base steps stay not done and the tutorial can run again after a
            // retry.
            if (MainGuideManager.Instance.isRuning())
            {
                MainGuideManager.Instance.EndGuide<ShotNextTarget>();
            }

            GameOverObject gameOverObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameOverObject>("GameOver");
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Oh, what a shame, you've almost succeeded! Come on. Get ready for another try!");
            // Points the player at the retry button rather than the next button.
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(gameOverObject.RetryButtonParent, 15);
            SingletonUnity<UIGuideManager>.Instance.SetBlackAlpha(0.3f);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideContent();
        }
    }

    public class SecondStart : Guide
    {
        public override bool IsDone
        {
            get
            {
                // This and the second-phase steps that follow read the second-guide flag, which
                // only SecondGoHunting sets.
                return PlayerDataManager.GetSecondGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            UIMainMenuObject uiMainMenuObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIMainMenuObject>("UIMainMenu");
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Welcome back to Tutorial, let us continue your journey of hunting safari.");
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(uiMainMenuObject.PlayButtonParentObject, 15);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
        }
    }

    public class SecondShowMission : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetSecondGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            UIMainMissionObject uiMainMissionObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIMainMissionObject>("UIMainMission");
            SingletonUnity<UIGuideManager>.Instance.ShowContent("It is time to test what you have learnt. You will complete a task on your own!");
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(uiMainMissionObject.NextButtonParent, 15);
        }

        public override void OnEnd()
        {
            
        }
    }

    public class UpgradeWeaponTips : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetSecondGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            UIChosseWeaponObject uiChosseWeaponObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIChosseWeaponObject>("UIChosseWeapon");
            // The vector shifts the text box slightly left, away from the highlighted upgrade
            // button.
            SingletonUnity<UIGuideManager>.Instance.ShowContent("If you upgrade your gear ahead of this step, you will hunt much easier.", new Vector2(-0.1f, 0));
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(uiChosseWeaponObject.UpgradeButtonParent, 15);
        }

        public override void OnEnd()
        {
            // This step only starts UpgradeWeapon with 0.2f and leaves its own text visible.
            // UpgradeWeapon.OnStart calls HideContent first for that reason.
            MainGuideManager.Instance.StartGuide<UpgradeWeapon>(0.2f);
        }
    }

    public class UpgradeWeapon : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetSecondGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // Clears the text left over from UpgradeWeaponTips before showing this step's own
            // text.
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            UIWeaponUpgradeObject uiWeaponUpgradeObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIWeaponUpgradeObject>("UIWeaponUpgrade");
            SingletonUnity<UIGuideManager>.Instance.SetBlackAlpha(0.3f);
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Upgrade your weapon according to Gears Require as it is the most reasonable upgrading path.");
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(uiWeaponUpgradeObject.UpgradeButtonParent, 15);
            // Registers the name-matching handler. The click on the upgrade button is what ends
            // this step.
            SingletonUnity<UIEventHandler>.Instance.RegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
        }

        public override void OnEnd()
        {
            // A delegate built from the same method on the same object compares equal in C#, so
            // this fresh delegate matches the one registered in OnStart.
            SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            // After an upgrade, the player is sent to the back button through UpgradeWeaponBack.
            MainGuideManager.Instance.StartGuide<UpgradeWeaponBack>();
        }

        public void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
        {
            if (uiEvent == null)
                return;
            Debug.Log(uiEvent.gameObject.name);
            string name = uiEvent.gameObject.name;
            switch (name)
            {
                // Only this button name ends the step. Clicks on anything else pass through the
                // switch without effect.
                case "weapon_upgrade_one_button_bk":
                    MainGuideManager.Instance.EndGuide<UpgradeWeapon>();
                    break;
            }
        }
    }

    public class UpgradeWeaponBack : Guide
    {
        public override bool IsDone
        {
            get
            {
                // This getter returns false unconditionally, so the step never reports done,
                // whatever the saved flags are.
                return false;
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            GameObject backButton = SingletonUnity<UITopMenuObject>.Instance.BackButtonObject;
            SingletonUnity<UIGuideManager>.Instance.SetBlackAlpha(0.3f);
            // Only the top menu's back button is highlighted, with the overlay alpha set to 0.3.
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(backButton, 15);
        }

        public override void OnEnd()
        {
            // Ending this step removes the guide panel and starts no further step, so the chain
            // pauses here until another step is started.
            SingletonUnity<UIGuideManager>.Instance.RemovePanel();
        }
    }

    public class ShowMissionGoodLuck : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetSecondGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            UIChosseWeaponObject uiChosseWeaponObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIChosseWeaponObject>("UIChosseWeapon");
            // Uses the ShowContent overload with text and 1 and no position vector.
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Best of luck on your safari!", 1);
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(uiChosseWeaponObject.GoHuntingButtonParent, 15);
            // The step ends only when the play button named in OnDoAction is clicked.
            SingletonUnity<UIEventHandler>.Instance.RegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
            // Continues to SecondGoHunting after the text is hidden and the handler is removed.
            MainGuideManager.Instance.StartGuide<SecondGoHunting>();
        }

        public void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
        {
            if (uiEvent == null)
                return;
            Debug.Log(uiEvent.gameObject.name);
            string name = uiEvent.gameObject.name;
            switch (name)
            {
                case "choose_weapon_play_button_bk":
                    MainGuideManager.Instance.EndGuide<ShowMissionGoodLuck>();
                    break;
            }
        }
    }

    public class SecondGoHunting : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetSecondGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            UIEquipitemRequestObject uiEquipitemRequestObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIEquipitemRequestObject>("UIEquipitemRequest");
            SingletonUnity<UIGuideManager>.Instance.SetBlackAlpha(0.3f);
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(uiEquipitemRequestObject.EquipRequestContinueObject, 15);
            SingletonUnity<UIEventHandler>.Instance.RegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
        }

        public override void OnEnd()
        {
            SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            // Setting the second flag makes every step that reads it report done. That covers
            // SecondStart through SecondGoHunting as well as AutoShotingGuide, BatteryUseTips and
            // AnestheticTips.
            PlayerDataManager.SetSecondGuideState(true);
        }

        public void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
        {
            if (uiEvent == null)
                return;
            Debug.Log(uiEvent.gameObject.name);
            string name = uiEvent.gameObject.name;
            switch (name)
            {
                case "equip_request_continue_button_bk":
                    MainGuideManager.Instance.EndGuide<SecondGoHunting>();
                    break;
            }
        }
    }
    /// <summary>
    /// 自动射击指引
    /// </summary>
    public class AutoShotingGuide : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetSecondGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Kudu is running off, try to use Aim&Shoot to shoot it.", new Vector2(0, 0.2f), 1);
            GameInObject gameInObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
            // The auto-shot button is activated before the arrow is scheduled, as in ShotTarget.
            NGUITools.SetActive(gameInObject.AutoShotingGameObject, true);
            SingletonUnity<UIGuideManager>.Instance.DelayShowArrow(gameInObject.AutoShotingGameObject, 0.5f);
            SingletonUnity<UIGuideManager>.Instance.SetBlackEnable(false);
            // Schedules an automatic end with 5 as the DelayHandle argument. The GuideState check
            // keeps the callback from ending the step a second time if it has already closed.
            SingletonUnity<UIEventHandler>.Instance.DelayHandle(() =>
            {
                if (MainGuideManager.Instance.GuideState<AutoShotingGuide>())
                {
                    MainGuideManager.Instance.EndGuide<AutoShotingGuide>();
                }
            },5);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            // Sets its own auto-shot flag in addition to releasing the manager. It does not touch
            // the second-guide flag.
            PlayerDataManager.SetAutoShotGuideState(true);
            MainGuideManager.Instance.isGuideIng = false;
        }
    }
    /// <summary>
    /// Battery使用指引
    /// </summary>
    public class BatteryUseTips : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetSecondGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            SingletonUnity<UIGuideManager>.Instance.ShowContent("You've almost done it. Try to use Coolant to for more time on using Thermal Vision Goggles.", new Vector2(0, 0.2f));
            GameInObject gameInObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
            // The arrow targets the battery UI object.
            SingletonUnity<UIGuideManager>.Instance.DelayShowArrow(gameInObject.UIBatteryGameObject, 0.5f);
            SingletonUnity<UIGuideManager>.Instance.SetBlackEnable(false);
            // The battery flag is set as soon as the tip is shown, not when it ends, so the tip
            // counts as seen even if it closes early.
            PlayerDataManager.SetBatteryGuideState(true);
            // Same timed self-end as AutoShotingGuide, also with 5.
            SingletonUnity<UIEventHandler>.Instance.DelayHandle(() =>
            {
                if (MainGuideManager.Instance.GuideState<BatteryUseTips>())
                {
                    MainGuideManager.Instance.EndGuide<BatteryUseTips>();
                }
            }, 5);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            MainGuideManager.Instance.isGuideIng = false;
        }
    }
    /// <summary>
    /// 强制喝药
    /// </summary>
    public class AnestheticTips : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetSecondGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // The tip text is placed with a vertical offset of 0.2.
            SingletonUnity<UIGuideManager>.Instance.ShowContent("You can use Anesthetic Projectile make animals numbness in a period time.", new Vector2(0, 0.2f),1);
            GameInObject gameInObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
            // Points at the drink button object, UIDrinkGameObject.
            SingletonUnity<UIGuideManager>.Instance.DelayShowArrow(gameInObject.UIDrinkGameObject, 0.5f);
            SingletonUnity<UIGuideManager>.Instance.SetBlackEnable(false);
            // Uses 8 rather than the 5 used by the other timed tips, leaving the tip up longer if
            // DelayHandle treats its argument as a delay.
            SingletonUnity<UIEventHandler>.Instance.DelayHandle(() =>
            {
                if (MainGuideManager.Instance.GuideState<AnestheticTips>())
                {
                    MainGuideManager.Instance.EndGuide<AnestheticTips>();
                }
            }, 8);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            MainGuideManager.Instance.isGuideIng = false;
            // The drink flag is set only in OnEnd, after the timed or other end, unlike
            // BatteryUseTips, which sets its flag in OnStart.
            PlayerDataManager.SetDrinkGuideState(true);
        }
    }

    public class RifleGuideBuyTips : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetRifleGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        /// <summary>
        /// Chosen in OnStart and read in OnEnd to pick the next step. It is true only when the
        /// current weapon is not a rifle and rifleFirstName has no positive state.
        /// </summary>
        private bool isBuy;

        public override void OnStart()
        {
            // Looks up the table data of the weapon in use, to check whether a rifle is already
            // equipped.
            WeaponData weaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon()).BaseData;
            // With a rifle equipped, nothing is shown and isBuy stays false, so ending this step
            // leads to ShowMissionGoodLuck.
            if (weaponData.weaponType == WeaponData.WeaponType.Rifle)
            {
                isBuy = false;
                
            }
            else
            {
                // Example: a state of 0 selects the reward text and isBuy = true, leading to
                // BuyRifle. A positive state selects the plain text and ShowMissionGoodLuck.
                if (PlayerDataManager.GetWeaponState(PlayerDataManager.rifleFirstName) > 0)
                {
                    isBuy = false;
                    SingletonUnity<UIGuideManager>.Instance.ShowContent("I am so surprised. You are growing fast! You need new gears to try out different ways of safari!", new Vector2(-0.1f, 0));
                }
                else
                {
                    isBuy = true;
                    SingletonUnity<UIGuideManager>.Instance.ShowContent("I am so surprised. You are growing fast! This rifle is rewarded for your hard work. You need new gears to try out different ways of safari!", new Vector2(-0.1f, 0));
                }
                SingletonUnity<UIGuideManager>.Instance.SetBlackAlpha(0.3f);
                UIChosseWeaponObject uiChosseWeaponObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIChosseWeaponObject>("UIChosseWeapon");
                SingletonUnity<UIGuideManager>.Instance.HightLightSprite(uiChosseWeaponObject.UpgradeButtonParent, 15);
            }
           
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            // Branches on isBuy from the most recent OnStart. The field is not reset here, so each
            // run depends on OnStart having set it.
            if (!isBuy)
            {
                MainGuideManager.Instance.StartGuide<ShowMissionGoodLuck>();
            }
            else
            {
                // Opens the rifle purchase step with 0.3f as its argument.
                MainGuideManager.Instance.StartGuide<BuyRifle>(0.3f);
            }
            
        }

        public void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
        {
            if (uiEvent == null)
                return;
            string name = uiEvent.gameObject.name;
            switch (name)
            {
                case "choose_weapon_require_button_bk":
                    break;
            }
        }
    }

    public class BuyRifle : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetRifleGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // The handler is registered before the store lookup, so the buy-button click is caught
            // as soon as the step starts.
            SingletonUnity<UIEventHandler>.Instance.RegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
            UIStoreObject uiStoreObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIStoreObject>("UIStore");
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Use Rifle to hunt animals at rest. Aim at specific organ and give it a fatal shot through Thermal Vision Goggles.");
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(uiStoreObject.BuyWeaponButtonParentObject, 15);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            SingletonUnity<UIGuideManager>.Instance.HideContent();
        }

        public void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
        {
            if (uiEvent == null)
                return;
            string name = uiEvent.gameObject.name;
            switch (name)
            {
                // A click on this store button ends the step. OnEnd unregisters the handler and
                // hides the arrow and text.
                case "weapon_store_buy_two_button_bk":
                    MainGuideManager.Instance.EndGuide<BuyRifle>();
                    break;
            }
        }
    }

    /// <summary>
    /// 装备步枪
    /// </summary>
    public class EquipRifle : Guide
    {
        public override bool IsDone
        {
            get
            {
                return PlayerDataManager.GetRifleGuideState();
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // Same registration pattern as BuyRifle, now waiting for the equip button.
            SingletonUnity<UIEventHandler>.Instance.RegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
            UIStoreObject uiStoreObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIStoreObject>("UIStore");
            SingletonUnity<UIGuideManager>.Instance.ShowContent("That's an awesome weapon. Equip it now and finish your task!");
            SingletonUnity<UIGuideManager>.Instance.HightLightSprite(uiStoreObject.EquipButtonParentObject, 15);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            // After equipping, the flow reuses UpgradeWeaponBack, so the player is led back
            // through the top menu.
            MainGuideManager.Instance.StartGuide<UpgradeWeaponBack>();
        }

        public void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
        {
            if (uiEvent == null)
                return;
            string name = uiEvent.gameObject.name;
            switch (name)
            {
                case "weapon_store_equip_button_bk":
                    MainGuideManager.Instance.EndGuide<EquipRifle>();
                    break;
            }
        }
    }

    /// <summary>
    /// 使用星镜
    /// </summary>
    public class RifleSight : Guide
    {
        public override bool IsDone
        {
            get
            {
                return false;
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            // Text and arrow point at the sight button. This step never reports done and starts no
            // follow-up step on its own.
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Tap here to bring up your sight.It will make it easier to target.", new Vector2(-0.2f, -0.1f), 1);
            GameInObject gameInObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
            SingletonUnity<UIGuideManager>.Instance.DelayShowArrow(gameInObject.SightButtonGameObject, 0.5f);
            SingletonUnity<UIGuideManager>.Instance.SetBlackEnable(false);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            SingletonUnity<UIGuideManager>.Instance.HideContent();
        }
    }

    /// <summary>
    /// 识别心肺
    /// </summary>
    public class UseThermalVision : Guide
    {
        public override bool IsDone
        {
            get
            {
                return false;
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            SingletonUnity<UIGuideManager>.Instance.ShowContent("You need Thermal Vision Goggles in this level. Use it to target the lung and give a fatal shot.",new Vector2(0,0.25f));
            GameInObject gameInObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
            // Points at the infrared, or thermal vision, UI object.
            SingletonUnity<UIGuideManager>.Instance.DelayShowArrow(gameInObject.UIInfraredGameObject, 0.5f);
            SingletonUnity<UIGuideManager>.Instance.SetBlackEnable(false);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            // Continues to OpenSight with 0.15f as its argument once the thermal tip closes.
            MainGuideManager.Instance.StartGuide<OpenSight>(0.15f);
        }
    }

    public class OpenSight : Guide
    {
        public override bool IsDone
        {
            get
            {
                return false;
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            GameInObject gameInObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
            // The sight button is activated before the arrow is scheduled, so the arrow has a
            // visible target.
            NGUITools.SetActive(gameInObject.SightButtonGameObject, true);
            SingletonUnity<UIGuideManager>.Instance.DelayShowArrow(gameInObject.SightButtonGameObject, 0.5f);
            SingletonUnity<UIGuideManager>.Instance.SetBlackEnable(false);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            SingletonUnity<UIGuideManager>.Instance.HideContent();
        }
    }
    /// <summary>
    /// 狙击指引
    /// </summary>
    public class AttackGuide : Guide
    {
        public override bool IsDone
        {
            get
            {
                return false;
            }

            set
            {
                base.IsDone = value;
            }
        }

        public override void OnStart()
        {
            SingletonUnity<UIGuideManager>.Instance.ShowContent("Tap the button at proper timing to eliminate your target.", new Vector2(0, -0.15f),1);
            // The result is used unchecked. uiAttackButtons must hold at least one element,
            // because index 0 is read next.
            GameInAttackObject gameObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInAttackObject>("GamInAttackObject");
            // Uses 0.1f for the arrow, shorter than the 0.5f that the other in-game steps use.
            SingletonUnity<UIGuideManager>.Instance.DelayShowArrow(gameObject.uiAttackButtons[0].gameObject, 0.1f);
            SingletonUnity<UIGuideManager>.Instance.SetBlackEnable(false);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            SingletonUnity<UIGuideManager>.Instance.HideContent();
        }
    }


    /// <summary>
    /// 引导 赏金狩猎
    /// </summary>
    public class SelectBountyHuntingTips : Guide
    {
        public override bool IsDone
        {
            get
            {
                return false;
            }

            set
            {
                base.IsDone = value;
            }
        }
        /// <summary>
        /// Kept in a field so that OnEnd can reactivate the next button hidden in OnStart.
        /// </summary>
        UIMainMissionObject uiMainMissionObject;
        public override void OnStart()
        {
            SingletonUnity<UIGuideManager>.Instance.ShowContent("New mode unlock. You can earn cash in Bounty Hunting. More modes will unlock in level 3. Just try it!", new Vector2(0,-0.1f));
            uiMainMissionObject = SingletonUnity<UIOjectManager>.Instance.FindComponent<UIMainMissionObject>("UIMainMission");
            // The arrow goes to a fixed screen position rather than to a found UI object.
            SingletonUnity<UIGuideManager>.Instance.ShowArrow(new Vector2(0,0.22f));
            // Hides the mission screen's next button while the tip is up.
            NGUITools.SetActive(uiMainMissionObject.NextButtonParent, false);
            // OnStart turns off the overlay collider and top-menu events, and OnEnd turns both
            // back on with true. The two calls must stay paired or input remains blocked.
            SingletonUnity<UIGuideManager>.Instance.SetBlackCollider(false);
            SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(false);
        }

        public override void OnEnd()
        {
            SingletonUnity<UIGuideManager>.Instance.HideArrow();
            SingletonUnity<UIGuideManager>.Instance.HideContent();
            SingletonUnity<UIGuideManager>.Instance.SetBlackCollider(true);
            // Sets the overlay alpha to 0 before the step releases the manager.
            SingletonUnity<UIGuideManager>.Instance.SetBlackAlpha(0);
            SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(true);
            // Guards against FindComponent having returned null, or OnStart never having run on
            // this object.
            if (uiMainMissionObject != null)
            {
                NGUITools.SetActive(uiMainMissionObject.NextButtonParent, true);
            }
            // Records that the bounty tip has been shown.
            PlayerDataManager.SetSelectBoundyTips();
            MainGuideManager.Instance.isGuideIng = false;
            // Unlike the other closing steps, which only reset isGuideIng, this one also clears
            // currentGuide.
            MainGuideManager.Instance.currentGuide = null;
        }
    }
}
