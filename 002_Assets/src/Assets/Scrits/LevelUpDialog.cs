/*
 * Announces a level-up, showing the player's level and reward and playing the level-up sound.
 * ClickOk, also run on any press, calls Yes, closes, then adds the reward coins and full energy.
 */
using UnityEngine;
using System;

public class LevelUpDialog : Dialog {

	public UILabel ShowRewardInfo;
	public UILabel ShowInfo;
	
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

		ShowInfo.text = "You  Upgrade to Level " + PlayerDataManager.GetPlayerLevel().ToString() +" !";
		ShowRewardInfo.text = "You got  " + PlayerDataManager.GetPlayerLevelupReward().ToString();
		SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.UILevelup);
	}
	
	public void ClickOk()
	{
		if (TheYes != null)
			TheYes(0);
		CloseDialog();

		// The reward is read again here, at click time, not taken from the text shown at open.
		PlayerDataManager.AddConisTwo(PlayerDataManager.GetPlayerLevelupReward());
		PlayerDataManager.AddFullEnergy();
	}
	
	public override void CloseDialog()
	{
		if (TheClose != null)
			TheClose(this);
		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// Runs for press and release alike, because the pressed flag is ignored.
	/// </summary>
	void OnPress(bool pressed)
	{
		ClickOk();
	}

}
