/*
 * A UI state that passes each lifecycle call on to the UIObject registered under rootObjectName,
 * which it looks up again through UIOjectManager.Instance on every call. Enter and Resume pass the
 * call on at once and then yield one frame. Exit and Suspend first send the Pre step, wait
 * animTime seconds, and then send the final step.
 */
using UnityEngine;
using System.Collections;
using Dorvotra.UI;

public class  UIWeaponUpgradeState: UICoroutineState
{
	/// <summary>
	/// Name used for every lookup of the root UIObject; it is the same string that Key() returns.
	/// </summary>
	string rootObjectName="UIWeaponUpgrade";
	public UIWeaponUpgradeState ()
	{
	}
	
	public override string Key ()
	{
		return "UIWeaponUpgrade";
	}
	
	public override void SendMyMessage (params object[] objects)
	{
		UIOjectManager.Instance.FindComponent<UIObject> (rootObjectName).SendMessage (objects);
	}
	
#region state methods
	
	public override IEnumerator Enter (UIState state, params object[] objects)
	{	
		UIOjectManager.Instance.FindComponent<UIObject> (rootObjectName).Enter (state, objects);
		yield return  null;
	}
	
	public override IEnumerator Exit (UIState state, params object[] objects)
	{
		UIOjectManager.Instance.FindComponent<UIObject> (rootObjectName).PreExit (state, objects);
		// The wait gives PreExit animTime seconds to run before Exit is sent; without it both
		// would happen in the same frame.
		yield return  new WaitForSeconds (animTime);
		UIOjectManager.Instance.FindComponent<UIObject> (rootObjectName).Exit (state, objects);
	}
	
	public override IEnumerator Resume (UIState state, params object[] objects)
	{
		UIOjectManager.Instance.FindComponent<UIObject> (rootObjectName).Resume (state, objects);
		
		yield return null;
	}

	public override IEnumerator Suspend (UIState state, params object[] objects)
	{
		UIOjectManager.Instance.FindComponent<UIObject> (rootObjectName).PreSuspend (state, objects);
		
		yield return new WaitForSeconds (animTime);
		UIOjectManager.Instance.FindComponent<UIObject> (rootObjectName).Suspend (state, objects);
	}
#endregion
}
