/*
 * Dialog shown while an ad is being prepared: it closes through ClickYes once an ad can be shown,
 * or on its own after 5 seconds. Both times come from Time.realtimeSinceStartup, so a paused or
 * slowed timeScale does not delay the deadline.
 */
using System;
using UnityEngine;

public class UIVideoWaitDialog : Dialog
{
    Action<object> TheYes;
    Action<object> TheCancel;
    Action<Dialog> TheClose;

    private float time;

    private float time1;

    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes,
        Action<object> No, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        TheYes = Yes;
        TheCancel = No;
        TheClose = Close;

        // time is the time of the last ad check and time1 is the deadline five seconds after
        // opening.
        time1 = time = Time.realtimeSinceStartup;
        time1 += 5;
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

    /// <summary>
    /// After the deadline, the dialog closes without an ad. Before it, while time plus half a
    /// second is still ahead of now, time is moved to now and GameManger is asked whether an ad can
    /// be shown. If it can, the dialog is closed first and the ad is then shown.
    /// </summary>
    void Update()
    {
        if (time1 < Time.realtimeSinceStartup)
        {
            ClickYes();
        }
        else if(time + 0.5f > Time.realtimeSinceStartup)
        {
            time = Time.realtimeSinceStartup;
            if (SingletonDontDestoryUnity<GameManger>.Instance.CanShowUnityAds())
            {
                ClickYes();
                SingletonDontDestoryUnity<GameManger>.Instance.ShowUnityAds();
            }
        }
    }
}
