/*
 * Shows a two-button dialog whose title, message and button captions are chosen by an integer code
 * passed as the first extra argument to OpenDialog. OpenDialog stores the three callbacks and
 * activates the object. ClickYes and ClickCancel each invoke their own callback with 0 and then
 * call CloseDialog. CloseDialog invokes the close callback with this dialog and then deactivates
 * the object, so the same instance can be reopened with new callbacks.
 */
using UnityEngine;
using System.Text;
using System;

public class CommonDialog : Dialog
{
    private Action<object> TheYes;
    private Action<object> TheCancel;
    private Action<Dialog> TheClose;

    StringBuilder sb = new StringBuilder(256);

    public UILabel UITitleNameLabel;

    public UILabel UIOkNameLabel;

    public UILabel UICancelNameLabel;

    public UILabel UIInfoLabel;

    /// <summary>
    /// Holds the code from the latest OpenDialog call; it is -1 until the dialog is first opened.
    /// </summary>
    int type = -1;

    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        TheYes = Yes;
        TheCancel = No;
        TheClose = Close;

        // objects[0] must be a boxed int. An empty array or a different boxed type throws here,
        // before any label changes.
        type = ((int)objects[0]);
        InitDialog(type);
    }

    void InitDialog(int type)
    {
        // Codes 0, 1, 3 and 4 set all four labels. Code 5 or any other code leaves the labels with
        // the text they held from the previous open.
        switch (type)
        {
            case 0:
                UITitleNameLabel.text = "Network Error";
                UIInfoLabel.text = "Download failed due to network error.Please check your Internet connection and retry.";
                UIOkNameLabel.text = "Retry";
                UICancelNameLabel.text = "Cancel";

                break;
            case 1:
                UITitleNameLabel.text = "New Missions Unlocked";
                UIInfoLabel.text = "Congratulations! You've passed all the Trials of Hunter.Sharpen your skills in new missions now!";


                UIOkNameLabel.text = "OK";
                UICancelNameLabel.text = "Cancel";
                
                break;
            case 3:
                UITitleNameLabel.text = "Notification";
                UIInfoLabel.text = "Would you like to receive notification when your Hunting Pass is full?";


                UIOkNameLabel.text = "Yes";
                UICancelNameLabel.text = "No";

                break;
            case 4:
                UITitleNameLabel.text = "Notification";
                UIInfoLabel.text = "Would you like to receive notification when upgrade finished?";


                UIOkNameLabel.text = "Yes";
                UICancelNameLabel.text = "No";

                break;
            case 5:
                break;
            default:
                break;
        }
    }

    public void ClickCancel()
    {
        if (TheCancel != null)
        {
            // The argument is always 0, so only which callback runs tells the caller which button
            // was pressed.
            TheCancel(0);
        }
        CloseDialog();
    }

    public void ClickYes()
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
}
