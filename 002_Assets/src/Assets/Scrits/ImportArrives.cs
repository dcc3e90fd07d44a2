/*
 * Tells the player an imported weapon has arrived. OpenDialog expects objects[0] to be an
 * UpdateWeaponInfo and shows its display name. ClickYes calls Yes, closes, then sends
 * "arrive_time_ok" with that info to the current UI state and moves to UIWeaponUpgrade with 4, the
 * table name and the index.
 */
using UnityEngine;
using System;
using System.Text;

public class ImportArrives : Dialog {

	public UILabel LabelTitlel;

	private Action<object> TheYes;
	private Action<object> TheCancel;
	private Action<Dialog> TheClose;

	private ImportUpdateManager.UpdateWeaponInfo currentInfo;

	private StringBuilder sb = new StringBuilder(256);

	public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
	{
		NGUITools.SetActive(gameObject, true);
		currentInfo = (ImportUpdateManager.UpdateWeaponInfo)objects[0];
		LabelTitlel.text = currentInfo.weaponDisplayName;
		TheYes = Yes;
		TheCancel = No;
		TheClose = Close;
	}


	public void ClickYes()
	{
		if (TheYes != null)
			TheYes(0);
		CloseDialog();
		
		// Sent before GoNextState, so the message reaches the state active before the switch.
		SingletonUnity<Dorvotra.UI.UIManager>.Instance.currentState.SendMyMessage("arrive_time_ok", currentInfo);

		GoNextState("UIWeaponUpgrade",4, currentInfo.TableName,currentInfo.Index);

	}
	
	public override void CloseDialog()
	{
		if (TheClose != null)
			TheClose(this);
		NGUITools.SetActive(gameObject, false);
	}
}
