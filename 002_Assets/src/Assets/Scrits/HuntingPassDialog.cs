/*
 * Offers an energy refill for 45 coins. OpenDialog shows either the "already full" panel or the
 * refill panel, depending on PlayerDataManager.isFullEnergy(). The type field records which panel
 * is showing. Each frame, Update redraws the refill countdown and switches to the full panel once
 * energy fills. ClickYes spends the coins: when the purchase succeeds it grants full energy and
 * calls the Yes callback; when UseCoinsTwo returns a negative value it cancels and moves to the
 * gold menu instead.
 */
using UnityEngine;
using System;
using System.Text;

public class HuntingPassDialog : Dialog {

	public GameObject PassFullObject;
	public GameObject PassRefillObject;
	public UILabel RefillTimeLabel;
	public UILabel RefillPriceLabel;
	private Action<object> TheYes;
	private Action<object> TheCancel;
	private Action<Dialog> TheClose;
	/// <summary>
	/// 0 while the full panel is showing, 1 while the refill panel is; Update switches panels only
	/// when this is 1.
	/// </summary>
	private int type = 0;
	private StringBuilder sb = new StringBuilder(256);

	public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
	{
		NGUITools.SetActive(gameObject, true);
		TheYes = Yes;
		TheCancel = No;
		TheClose = Close;

		if(PlayerDataManager.isFullEnergy())
		{
			NGUITools.SetActive(PassRefillObject, false);
			NGUITools.SetActive(PassFullObject, true);
			type = 0;
		}
		else
		{
			NGUITools.SetActive(PassRefillObject, true);
			NGUITools.SetActive(PassFullObject, false);
			RefillPriceLabel.text = 45.ToString();
			type = 1;
		}
	}

	public void ClickCancel()
	{
		if (TheCancel != null)
			TheCancel(0);
		CloseDialog();
	}

	public void ClickYes()
	{
		int result = PlayerDataManager.UseCoinsTwo(45);
		
		SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryEnergyEvents, GameManger.FlurryClickBuyEnergy, PlayerDataManager.GetPlayerLevel().ToString());
		
		if(result < 0)
		{
			// Calls the No callback and closes this dialog before moving to the gold menu.
			ClickCancel();
			// The negated result is passed, so the gold menu gets a positive number.
			GoNextState("UIGoldMenu", -result);
			
			SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "hunting_pass");
		}
		else
		{
			PlayerDataManager.AddFullEnergy();
			
			CloseDialog();
			if (TheYes != null)
				TheYes(result);
			
			SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryEnergyEvents, GameManger.FlurryBuyOkEnergy, PlayerDataManager.GetPlayerLevel().ToString());
		}
	}

	public override void CloseDialog()
	{
		if (TheClose != null)
			TheClose(this);
		NGUITools.SetActive(gameObject, false);
	}


	void Update()
	{
		if(!PlayerDataManager.isFullEnergy())
		{
			long nextTime = PlayerDataManager.GetNexRecordTimeOk();
			
			// A non-positive time leaves the label at its last text.
			if(nextTime <= 0)
				return;
			
			// The long is read as ticks of 100 nanoseconds, and only hours, minutes and seconds
			// are formatted below.
			TimeSpan ts1 = new TimeSpan(nextTime);
			
			sb.Length = 0;
			sb.AppendFormat("{0:D2}:{1:D2}:{2:D2}", ts1.Hours, ts1.Minutes, ts1.Seconds);
			RefillTimeLabel.text = sb.ToString();
		}
		else
		{
			if(type == 1)
			{
				NGUITools.SetActive(PassRefillObject, false);
				NGUITools.SetActive(PassFullObject, true);
				type = 0;
			}
		}
	}
}
