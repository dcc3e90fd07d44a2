/*
 * Drives the top bar shared by the menus: coin, level, energy and special-offer countdown labels,
 * plus the back button and title. Start fills the labels once and registers OnDoAction with
 * UIEventHandler. Update then calls UpdateEnergy, UpdateCoins and UpdateShowTime every frame, so
 * each label follows PlayerDataManager. Enter is called with a screen name to choose which parts
 * are visible and which title is shown, and it ends by rebuilding the offer countdown. A single
 * StringBuilder is shared by every label method and cleared with Length = 0 before each use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public partial class UITopMenuObject : SingletonUnity<UITopMenuObject>
{

    public GameObject BackButtonObject;

    public GameObject BackButtonIconObject;

    public UIButton BackButton;

    public GameObject SpecialOfferObject;

    public GameObject MenuInfoStateObject;

    public GameObject OptionObject;

    public GameObject MenuShowObject;

    public GameObject HuntingPasssObject;

    public UILabel HuntingCostLabel;

    public UILabel MenuInfoStateLabel;

    public UILabel UICoinsOneLabel;

    public UILabel UICoinsTwoLabel;

    public UILabel UILevelLabel;

    public UISprite UILevelProgressSprite;

    public UILabel UIEnergyTimeLabel;

    public UILabel UIEnerguLabel;

    public UIAnchor HuntingPassLabelAnchor;

    /// <summary>
    /// The coin-one value currently shown; UpdateCoins moves it toward the real balance a step at a
    /// time.
    /// </summary>
    private int preCoins1;

    /// <summary>
    /// The coin-two value currently shown, stepped the same way as preCoins1.
    /// </summary>
    private int preCoins2;

    /// <summary>
    /// The last energy value written to UIEnerguLabel, so that the label is rebuilt only when
    /// energy changes.
    /// </summary>
    private int preValue;

    /// <summary>
    /// Step size per frame for the coin-one count-up, recomputed only when PlayerDataManager.speed1
    /// is raised.
    /// </summary>
    private int speed1;

    /// <summary>
    /// Step size per frame for the coin-two count-up, recomputed only when PlayerDataManager.speed2
    /// is raised.
    /// </summary>
    private int speed2;

    /// <summary>
    /// Shared buffer for every label text in this class; each method clears it before appending.
    /// </summary>
    StringBuilder sb;

    /// <summary>
    /// Anchor offset for the hunting-pass label while energy is not full.
    /// </summary>
    Vector2 relativeOffset1;

    /// <summary>
    /// Anchor offset for the hunting-pass label once energy is full.
    /// </summary>
    Vector2 relativeOffset2;

    protected override void Awake()
    {
        base.Awake();
    }

    public void SetEnableEvent(bool isEnable)
    {
        isEnableEvent = isEnable;
    }

    /// <summary>
    /// Writes the cost as a negative number, e.g. count 3 gives "-3", then plays the default
    /// animation on the hunting-pass object.
    /// </summary>
    public void PlayHuntingPassAnim(int count)
    {
        HuntingCostLabel.text = "-" + count.ToString();
        HuntingPasssObject.animation.Play();
    }


    #region ShowAchievement

    public GameObject LeftTimeObject;

    public UILabel LimitTimeLabel;

    /// <summary>
    /// True while some package has a time limit; UpdateShowTime draws the countdown only while it
    /// is set.
    /// </summary>
    bool isShowTime;

    /// <summary>
    /// The finish time shown by the countdown; InitSpecialOffer replaces it only with an earlier
    /// time.
    /// </summary>
    DateTime finishTime;

    /// <summary>
    /// Only written through SetEnableEvent.
    /// </summary>
    public bool isEnableEvent;

    GameObject ToastAchievementDialogObject;

    /// <summary>
    /// The toast dialog is created from Resources on the first call, placed under the first UIRoot
    /// with unit scale, and reused after that. Each call reactivates it and passes the data and
    /// display time to its ToastAchievementDialog component, if it has one.
    /// </summary>
    public void Toast(AchievementData data,float time)
    {
        if (ToastAchievementDialogObject == null)
        {
            ToastAchievementDialogObject = Instantiate(Resources.Load("ToastAchievementDialog")) as GameObject;
            ToastAchievementDialogObject.transform.parent = UIRoot.list[0].transform;
            ToastAchievementDialogObject.transform.localScale = Vector3.one;
        }
        ToastAchievementDialogObject.SetActiveRecursively(true);
        var toastDig = ToastAchievementDialogObject.GetComponent<ToastAchievementDialog>();
        if (toastDig != null)
        {
            toastDig.Init(data,time);
        }
    }

    /// <summary>
    /// The animation speed is set to 1 / Time.timeScale so the slide runs at real-time pace while
    /// the game is slowed down; for example, a timeScale of 0.5 gives a speed of 2.
    /// </summary>
    public void PlayAnim(bool isIn)
    {
        if(isIn)
        {
            animation.Play("UITopIn");
            animation["UITopIn"].speed = 1f / Time.timeScale;
        }
        else
        {
            animation.Play("UITopOut");
            animation["UITopOut"].speed = 1f / Time.timeScale;
        }
    }

    public void SetTopeMenuPos(Vector3 localPos)
    {
        transform.localPosition = localPos;
    }
    #endregion
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Rebuilds the countdown state from the package list and shows or hides LeftTimeObject to
    /// match. If SpecialOfferObject is inactive, the method returns with isShowTime false, which
    /// stops the countdown but leaves LeftTimeObject as it was.
    /// </summary>
    void InitSpecialOffer()
    {
        isShowTime = false;

        if (!SpecialOfferObject.active)
        {
            return;
        }
        List<PackageData> packages = DataManager.GetPackageDataList();
        // Every package with a positive limitTime turns the countdown on. Its finish time is taken
        // from PlayerDataManager.GetFirstStartGameTime and is kept only if it is earlier than the
        // stored one.
        for (int i = 0; i < packages.Count; i++)
        {
            if (packages[i].limitTime > 0)
            {
                isShowTime = true;
                DateTime newFinishTime = PlayerDataManager.GetFirstStartGameTime(packages[i].limitTime);
                if (newFinishTime < finishTime)
                {
                    finishTime = newFinishTime;
                }
            }
        }
        if (!isShowTime)
        {
            LeftTimeObject.SetActiveRecursively(false);
        }
        else
        {
            LeftTimeObject.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Runs every frame. Whole days are folded into the hour field, so 1 day 3 h 5 m 9 s is passed
    /// as 27, 5, 9 to the formate string. Once the finish time has passed, the offer state is
    /// rebuilt instead of drawing a negative time.
    /// </summary>
    void UpdateShowTime()
    {
        if (isShowTime)
        {
            TimeSpan leftTime = TimeSpan.Zero;
            if (finishTime >= DateTime.UtcNow)
            {
                leftTime = finishTime - DateTime.UtcNow;
                sb.Length = 0;
                LimitTimeLabel.text = sb.AppendFormat(formate, leftTime.Hours + leftTime.Days * 24,
                    leftTime.Minutes, leftTime.Seconds).ToString();
            }
            else
            {
                InitSpecialOffer();
            }
        }
    }

    /// <summary>
    /// Registers the click handler, then writes each label once; ShowConisOne and ShowConisTwo also
    /// set preCoins1 and preCoins2, so UpdateCoins does not count up from zero on the first frame.
    /// </summary>
    void Start()
    {
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        ShowConisOne();
        ShowConisTwo();
        ShowPlayerLevel();
        ShowPlayerLevelProgress();
        UpdateEnergy();
    }


    /// <summary>
    /// Runs every frame; the coin and energy labels follow PlayerDataManager through these calls
    /// rather than through events.
    /// </summary>
    void Update()
    {
        UpdateEnergy();
        UpdateCoins();
        UpdateShowTime();
    }



    /// <summary>
    /// Tells Adunion4Unity about the screen, then sets the bar for that screen name. The in-game
    /// screens hide the whole bar. The other named screens show the bar and set a title, and any
    /// unknown name shows the bar without changing the title. GameOver turns the back button off;
    /// the gold and money shops turn it back on. Every case then ends with InitSpecialOffer, which
    /// reads SpecialOfferObject as this switch left it.
    /// </summary>
    public void Enter(string name, params object[] objects)
    {
        Adunion4Unity.Instance.Enter(name);
        switch (name)
        {
            case "UIMainMenu":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, false);
                    NGUITools.SetActive(MenuInfoStateObject, false);
                    NGUITools.SetActive(SpecialOfferObject, true);
                    NGUITools.SetActive(MenuShowObject, false);
                    break;
                }
            case "UIDailyBouns":
            case "UISetting":
            case "GameInObject":
            case "GameInPreviewObject":
            case "UIPause":
            case "GameLastShowObject":
            case "UIGameInBuy":
            case "UIShootObject":
            case "GamInAttackObject":
                {
                    NGUITools.SetActive(gameObject, false);
                    break;
                }
            // GameOver does not change BackButtonObject's visibility; it only disables the button
            // and hides its icon through SetBackEnable.
            case "GameOver":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    SetBackEnable(false);
                    MenuInfoStateLabel.text = "MISSION RESULT";
                    break;
                }
            case "UIMainMission":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "MISSION";
                    break;
                }
            case "UIChosseWeapon":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "ARMORY";
                    break;
                }
            case "UIEquipitemRequest":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "ITEM";
                    break;
                }
            case "UIWeaponUpgrade":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "UPGRADE";
                    break;
                }
            case "UIStore":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "STORE";
                    break;
                }
            // Both shop screens share one title and are the only named screens that explicitly
            // turn the back button back on.
            case "UIGoldMenu":
            case "UIMoneyMenu":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "SHOP";
                    SetBackEnable(true);
                    Debug.Log("+++ shop");
                    break;
                }
            case "UILottery":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "LOTTERY";
                    break;
                }
            case "UISpecialStore":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "DISCOUNTER";
                    break;
                }
            case "UIAchievement":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "ACHIEVEMENT";
                    break;
                }
            case "UIStoreIndexMenu":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "CATEGORY";
                    break;
                }
            case "UISpecialMenu":
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "SPECIAL OFFER";
                    break;
                }
            // Screens that disable the back button themselves, such as the summoner screen, do so
            // after this method has set up the bar.
            case "UIUseSummoner":
                {
                	NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    MenuInfoStateLabel.text = "HUNT CONTINUES";
                	break;
                }
            // Unknown screen names show the bar and the back button but keep whatever title text
            // was set before.
            default:
                {
                    NGUITools.SetActive(gameObject, true);
                    NGUITools.SetActive(BackButtonObject, true);
                    NGUITools.SetActive(MenuInfoStateObject, true);
                    NGUITools.SetActive(SpecialOfferObject, false);
                    NGUITools.SetActive(OptionObject, false);
                    break;
                }

        }
        // Runs after every case, so the countdown is rebuilt only when SpecialOfferObject was left
        // active.
        InitSpecialOffer();
    }

    /// <summary>
    /// Turns off the button's input and its icon while BackButtonObject itself stays visible.
    /// </summary>
    public void SetBackEnable(bool isEnable)
    {
        BackButton.isEnabled = isEnable;
        NGUITools.SetActive(BackButtonIconObject, isEnable);
    }

    /// <summary>
    /// Snaps the coin-one label to the real balance and sets preCoins1 to it, so UpdateCoins has no
    /// difference left to animate.
    /// </summary>
    public void ShowConisOne()
    {
        sb.Length = 0;
        preCoins1 = PlayerDataManager.GetCurrentCoinsOne();
        sb.AppendFormat("{0}", PlayerDataManager.GetCurrentCoinsOne());
        UICoinsOneLabel.text = sb.ToString();
    }

    /// <summary>
    /// Snaps the coin-two label and preCoins2 to the real balance, the same way as ShowConisOne.
    /// </summary>
    public void ShowConisTwo()
    {
        sb.Length = 0;
        preCoins2 = PlayerDataManager.GetCurrentCoinsTwo();
        sb.AppendFormat("{0}", PlayerDataManager.GetCurrentCoinsTwo());
        UICoinsTwoLabel.text = sb.ToString();
    }

    public void ShowPlayerLevel()
    {
        sb.Length = 0;
        sb.AppendFormat("Level {0}", PlayerDataManager.GetPlayerLevel());

        UILevelLabel.text = sb.ToString();
    }

    /// <summary>
    /// The progress value is used directly as the sprite's fill amount, so 0.4 fills 40% of the
    /// bar.
    /// </summary>
    public void ShowPlayerLevelProgress()
    {
        float progress = PlayerDataManager.GetPlayerLevelProgress();

        UILevelProgressSprite.fillAmount = progress;
    }

    /// <summary>
    /// Lets PlayerDataManager update energy, then sets the timer label and the hunting-pass label
    /// position. While energy is not full, the label uses relativeOffset1 and shows the time until
    /// the next point. When energy is full, the timer text is cleared and the label uses
    /// relativeOffset2. The anchor is only reassigned and re-enabled when its y offset actually
    /// differs.
    /// </summary>
    public void UpdateEnergy()
    {
        PlayerDataManager.UpdatePlayerEnergy();

        if (!PlayerDataManager.isFullEnergy())
        {
            if (Mathf.Abs(HuntingPassLabelAnchor.relativeOffset.y - relativeOffset1.y) > float.Epsilon)
            {
                HuntingPassLabelAnchor.relativeOffset = relativeOffset1;
                HuntingPassLabelAnchor.enabled = true;
            }
            // The value is read as TimeSpan ticks; 36,000,000,000 ticks is one hour and shows as
            // "01:00:00". Only the Hours, Minutes and Seconds components are shown.
            long timenum = PlayerDataManager.GetNexRecordTimeOk();

            // On a value of zero or less the method returns here, which keeps the old timer text
            // and skips the energy-count refresh below for this frame.
            if (timenum <= 0)
            {
                return;
            }

            TimeSpan time = new TimeSpan(timenum);

            sb.Length = 0;
            sb.AppendFormat("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);

            UIEnergyTimeLabel.text = sb.ToString();
        }
        else
        {
            if (!string.IsNullOrEmpty(UIEnergyTimeLabel.text))
            {
                UIEnergyTimeLabel.text = string.Empty;
            }
            if (Mathf.Abs(HuntingPassLabelAnchor.relativeOffset.y - relativeOffset2.y) > float.Epsilon)
            {
                HuntingPassLabelAnchor.relativeOffset = relativeOffset2;
                HuntingPassLabelAnchor.enabled = true;
            }
        }

        // With energy 7 the label reads "7/15". It is only rebuilt when the value differs from
        // preValue.
        if (preValue != PlayerDataManager.GetPlayerEnergy())
        {
            preValue = PlayerDataManager.GetPlayerEnergy();
            sb.Length = 0;
            sb.AppendFormat("{0}/{1}", preValue, 15f);
            UIEnerguLabel.text = sb.ToString();
        }
    }

    /// <summary>
    /// Counts each displayed balance toward the real one by a fixed step per frame and clamps it at
    /// the target so it never overshoots. When the speed flag in PlayerDataManager is raised, the
    /// step is recomputed as the difference divided by 20, at least 50 for coin one and at least 10
    /// for coin two, and the flag is cleared. For example, going from 1000 to 3000 gives a step of
    /// 100, so it takes 20 frames. Going from 1000 to 1400 gives 20, which is raised to 50, so it
    /// takes 8 frames. While the flag is not raised, the last computed step is reused.
    /// </summary>
    public void UpdateCoins()
    {
        if (preCoins1 != PlayerDataManager.GetCurrentCoinsOne())
        {
            if (PlayerDataManager.speed1)
            {
                speed1 = Mathf.Clamp(Mathf.Abs(preCoins1 - PlayerDataManager.GetCurrentCoinsOne()) / 20, 50, int.MaxValue);
                PlayerDataManager.speed1 = false;
            }



            if (preCoins1 > PlayerDataManager.GetCurrentCoinsOne())
            {
                preCoins1 -= speed1;
                if (preCoins1 < PlayerDataManager.GetCurrentCoinsOne())
                {
                    preCoins1 = PlayerDataManager.GetCurrentCoinsOne();
                }
            }
            else
            {
                preCoins1 += speed1;
                if (preCoins1 > PlayerDataManager.GetCurrentCoinsOne())
                {
                    preCoins1 = PlayerDataManager.GetCurrentCoinsOne();
                }
            }

            sb.Length = 0;
            sb.AppendFormat("{0}", preCoins1);
            UICoinsOneLabel.text = sb.ToString();
        }

        if (preCoins2 != PlayerDataManager.GetCurrentCoinsTwo())
        {
            if (PlayerDataManager.speed2)
            {
                // For coin two, a difference of 100 gives 100 / 20 = 5, which is raised to 10, so
                // the count takes 10 frames.
                speed2 = Mathf.Clamp(Mathf.Abs(preCoins2 - PlayerDataManager.GetCurrentCoinsTwo()) / 20, 10, int.MaxValue);
                PlayerDataManager.speed2 = false;
            }


            if (preCoins2 > PlayerDataManager.GetCurrentCoinsTwo())
            {
                preCoins2 -= speed2;
                if (preCoins2 < PlayerDataManager.GetCurrentCoinsTwo())
                {
                    preCoins2 = PlayerDataManager.GetCurrentCoinsTwo();
                }
            }
            else
            {
                preCoins2 += speed2;
                if (preCoins2 > PlayerDataManager.GetCurrentCoinsTwo())
                {
                    preCoins2 = PlayerDataManager.GetCurrentCoinsTwo();
                }
            }

            sb.Length = 0;
            sb.AppendFormat("{0}", preCoins2);
            UICoinsTwoLabel.text = sb.ToString();
        }
    }

    /// <summary>
    /// Format string for the offer countdown; it receives total hours, minutes and seconds as
    /// arguments 0, 1 and 2.
    /// </summary>
    string formate;
}
