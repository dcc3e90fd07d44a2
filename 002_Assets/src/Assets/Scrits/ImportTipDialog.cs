/*
 * Counts down an import and offers to finish it early for coins. OpenDialog reads the title, the
 * starting coin price and the seconds left from objects[0..2] (string, int, int) and fixes a UTC
 * finish time. Update shows the remaining time each frame and reprices through UpdateCoins. Once
 * the time has passed, it sets the price to zero and completes through ClickYes a single time. If
 * the player lacks coins, ClickYes opens the gold menu and cancels.
 */
using UnityEngine;
using System;
using System.Text;

public class ImportTipDialog : Dialog {

	public UILabel CostLabel;
	public UILabel ShowTimeLable;
	public UILabel LabelTitlel;

	private float time;
	private int speedCoins;
	
	private Action<object> TheYes;
	private Action<object> TheCancel;
	private Action<Dialog> TheClose;

	private DateTime finishTime;

	private StringBuilder sb = new StringBuilder(256);
	private int preCoins = -1;

	public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
	{
		NGUITools.SetActive(gameObject, true);
		LabelTitlel.text = (string)objects[0];
		speedCoins = (int)objects[1];
		CostLabel.text = speedCoins.ToString();
		// objects[2] must be a boxed int; it is unboxed, then widened to float.
		time = (int)objects[2];
		TheYes = Yes;
		TheCancel = No;
		TheClose = Close;

		finishTime = DateTime.UtcNow.AddSeconds(time);
	}

	public void ClickWaiting()
	{
		if (TheCancel != null)
			TheCancel(0);
		CloseDialog();
	}

	public void ClickAdsOk()
	{
		if (TheYes != null)
			TheYes(0);
		CloseDialog();
	}

	public void ClickYes()
	{
		int result = PlayerDataManager.UseCoinsTwo(speedCoins);
		
		if(result < 0)
		{
			GoNextState("UIGoldMenu", -result);

			ClickWaiting();

			SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "import_speed_up");
		}
		else
		{
			if (TheYes != null)
				TheYes(result);
			CloseDialog();
		}
	}

	public override void CloseDialog()
	{
		if (TheClose != null)
			TheClose(this);
		NGUITools.SetActive(gameObject, false);
	}

	public void UpdateCoins(float time)
	{
		// One coin per started minute: integer division of (seconds+60) by 60 gives 0–59 s → 1, 60
		// s → 2, 125 s → 3.
		preCoins = (Mathf.FloorToInt(time)+60)/60;

		// The label is rewritten only when the price changes, not on every frame.
		if(preCoins != speedCoins)
		{
			speedCoins = preCoins;
			sb.Length = 0;
			CostLabel.text = sb.AppendFormat("{0}", speedCoins).ToString();
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// A negative time stops the countdown; this also covers a dialog opened with negative
		// seconds.
		if(ShowTimeLable != null && time >= 0)
		{
			if(finishTime >= DateTime.UtcNow)
			{
				TimeSpan ts1 = finishTime - DateTime.UtcNow;

				sb.Length = 0;
				ShowTimeLable.text = sb.AppendFormat("ARRIVES IN {0:D2}:{1:D2}:{2:D2}", ts1.Hours, ts1.Minutes, ts1.Seconds).ToString();
				UpdateCoins((float)ts1.TotalSeconds);
			}
			else
			{
				// A zero price means the automatic completion spends no coins through ClickYes.
				speedCoins = 0;
				ClickYes();
				// Makes the guard above false, so the completion runs only once.
				time = -1;
				
				return;
			}
		}
	}
}
