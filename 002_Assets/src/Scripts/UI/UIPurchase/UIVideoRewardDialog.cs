/*
 * Dialog that shows a video reward and grants it when it closes. The type in objects[0] chooses
 * the reward: type 1 gives 1 of coin two and any other value gives 25 of coin one. The label, icon
 * and grant follow the same choice. The reward is paid in CloseDialog, so every close grants it,
 * including the close that ClickYes triggers.
 */
using System;
using UnityEngine;

public class UIVideoRewardDialog : Dialog
{
    Action<object> TheYes;
    Action<object> TheCancel;
    Action<Dialog> TheClose;

    private int type;

    public UILabel NumLabel;

    public UISprite IconSprite;

    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes,
        Action<object> No, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        TheYes = Yes;
        TheCancel = No;
        TheClose = Close;

        // objects[0] must be a boxed int; the type is kept until CloseDialog so the grant matches
        // what was shown.
        type = (int)objects[0];
        if (type == 1)
        {
            NumLabel.text = "x" + 1.ToString();
            IconSprite.spriteName = "UI_LotteryIcon_Coins";
        }
        else
        {
            NumLabel.text = "x" + 25.ToString();
            IconSprite.spriteName = "UI_LotteryIcon_Cash";
        }
        // Resizes the sprite to the native size of the newly chosen icon.
        IconSprite.MakePixelPerfect();
    }

    public void ClickYes()
    {
        if (TheYes != null)
        {
            TheYes(0);
        }
        CloseDialog();
    }

    /// <summary>
    /// Pays the reward before running the close callback and hiding the dialog, so the callback
    /// sees the updated balance.
    /// </summary>
    public override void CloseDialog()
    {
        if (type == 1)
        {
            PlayerDataManager.AddConisTwo(1);
        }
        else
        {
            PlayerDataManager.AddCoinsOne(25);
        }
        if (TheClose != null)
        {
            TheClose(this);
        }
        NGUITools.SetActive(gameObject, false);

    }
}
