/*
 * Asks the player to rate the game. Opening logs an event and plays a sound. ClickOk calls Yes,
 * closes, stores five-star state 1, opens the market and logs the click. ClickCancel calls No and
 * closes.
 */
using UnityEngine;
using System;

public class RateUsDialog : Dialog {
	
	private Action<object> TheYes;
	private Action<object> TheCancel;
	private Action<Dialog> TheClose;
	
	private   int count = 0;
	private REWARDTYPE rewardType;
	
	public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
	{
		NGUITools.SetActive(gameObject, true);
		TheYes = Yes;
		TheCancel = No;
		TheClose = Close;

		SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryRateTips);
		
		SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.UILevelup);
	}
	
	public void ClickOk()
	{
		if (TheYes != null)
			TheYes(0);
		CloseDialog();

		// Stored before leaving for the market.
		PlayerDataManager.SetShowFiveStarState(1);
		
		SingletonDontDestoryUnity<GameManger>.Instance.DirectToMarket();

		SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryRateClick);
	}

	public void ClickCancel()
	{
		if (TheCancel != null)
			TheCancel(0);
		CloseDialog();
	}
	
	public override void CloseDialog()
	{
		if (TheClose != null)
			TheClose(this);
		NGUITools.SetActive(gameObject, false);
	}
}
