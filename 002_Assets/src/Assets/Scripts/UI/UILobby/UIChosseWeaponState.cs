/*
 * Wraps the UIChosseWeapon screen object as a coroutine UI state and forwards each lifecycle call
 * to the component found under rootObjectName. Enter and Resume forward at once; Exit and Suspend
 * first start the out-animation and then hide the object.
 */
using UnityEngine;
using System.Collections;
using Dorvotra.UI;
using System.Collections.Generic;

public class UIChosseWeaponState : UICoroutineState {
	#region Constant Fields

	string rootObjectName = "UIChosseWeapon";
	
	#endregion
	
	#region Methods
	
	public override string Key ()
	{
		return "UIChosseWeapon";
	}
	
	public override IEnumerator Enter (UIState state, params object[] objects)
	{
		// The component is looked up by name on every call instead of being cached.
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject> (rootObjectName).Enter(state, objects);
		yield return null;
	}
	
	public override IEnumerator Exit (UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state, objects);
		// Waiting animTime lets the out-animation finish before the object is deactivated.
		yield return new WaitForSeconds(animTime);
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject> (rootObjectName).Exit(state, objects);
	}
	
	public override IEnumerator Resume (UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject> (rootObjectName).Resume (state, objects);
		yield return null;
	}
	
	public override IEnumerator Suspend (UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state, objects);
		yield return new WaitForSeconds(animTime);
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject> (rootObjectName).Suspend (state, objects);
	}

	#endregion
}
