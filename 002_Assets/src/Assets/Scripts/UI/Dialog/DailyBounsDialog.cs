/*
 * Shows a received reward: an icon chosen by reward type, the amount, and one of two titles chosen
 * by a type code. OpenDialog reads the type, the reward type and the count from the extra
 * arguments, sets a half-second input guard and plays a sound. Any press on the object after the
 * guard calls ClickOk, which runs the yes callback and closes. Closing runs the close callback and
 * hides the object so it can be reused.
 */
using UnityEngine;
using System.Text;
using System;

public class DailyBounsDialog : Dialog
{
    private Action<object> TheYes;
    private Action<object> TheCancel;
    private Action<Dialog> TheClose;

    StringBuilder sb = new StringBuilder(256);

    public UISprite RewardIcon;

    public UILabel RewardLabel;

    public UILabel TitleLabel;

    int count = 0;
    REWARDTYPE rewardType;

    /// <summary>
    /// 0 selects the ordinary title and any other value selects the lucky one. The value persists
    /// between opens when no extra arguments are given.
    /// </summary>
    int type=0;

    /// <summary>
    /// Presses before this realtime stamp are ignored. Because realtimeSinceStartup does not follow
    /// Time.timeScale, the delay holds even while game time is slowed or paused.
    /// </summary>
    float openTime;

    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        TheYes = Yes;
        TheCancel = No;
        TheClose = Close;

        // With no extra arguments, the icon, count and type keep their previous values. When
        // arguments are given, there must be at least three boxed ints, in the order type, reward
        // type, count.
        if (objects.Length>0)
        {
            type = ((int)objects[0]);
            rewardType = (REWARDTYPE)((int)objects[1]);
            count = ((int)objects[2]);
            InitType();
        }

        if (type==0)
        {
            TitleLabel.text = "You have received rewards as follow:";
        }
        else
        {
            TitleLabel.text = "Lucky guy! Your rewards as follow:";
        }

        // Example: a dialog opened at realtime 10.0 accepts presses only after 10.5.
        openTime = Time.realtimeSinceStartup +0.5f;

        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.GetItem);
    }

    void InitType()
    {
        // Reward types not listed keep the previous sprite name. MakePixelPerfect then resizes the
        // sprite to its native size.
        switch (rewardType)
        {
            case REWARDTYPE.MOENY:
                RewardIcon.spriteName = "UI_LotteryIcon_Cash";
                break;
            case REWARDTYPE.GOLD:
                RewardIcon.spriteName = "UI_LotteryIcon_Coins";
                break;
            case REWARDTYPE.ANESTHETIC:
                RewardIcon.spriteName = "UI_LotteryIcon_Anesthetic";
                break;
            case REWARDTYPE.RELIVE:
                RewardIcon.spriteName = "UI_LotteryIcon_Relive";
                break;
            case REWARDTYPE.HUNTINGPASS:
                RewardIcon.spriteName = "UI_LotteryIcon_Energy";
                break;
            case REWARDTYPE.COOLANT:
                RewardIcon.spriteName = "UI_LotteryIcon_Coolant";
                break;
            case REWARDTYPE.AUTOSHOT:
                RewardIcon.spriteName = "UI_LotteryIcon_aim_shoot";
                break;           
            default:
                break;
        }

        RewardIcon.MakePixelPerfect();
        RewardLabel.text = count.ToString();
    }
    
    public void ClickOk()
    {
        if (TheYes != null)
        {
            TheYes(0);
        }
        CloseDialog();
    }


    public override void CloseDialog()
    {
        if (TheClose != null)
        {
            TheClose(this);
        }
        NGUITools.SetActive(gameObject, false);

    }

    /// <summary>
    /// NGUI sends this on both press and release and the flag is not checked, so the first press or
    /// release after the guard closes the dialog.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (openTime<Time.realtimeSinceStartup)
        {
          ClickOk();
        }
    }
}
