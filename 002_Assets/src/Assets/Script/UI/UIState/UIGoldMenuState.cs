/*
 * Coroutine state for the gold menu that forwards each phase to the UI object named UIGoldMenu.
 * Exiting and suspending first run the object's out animation, wait, and only then deactivate it.
 */
using System.Collections;
using Dorvotra.UI;
using UnityEngine;

/// <summary>
/// UI Menu命令处理对象
/// </summary>
public class UIGoldMenuState : UICoroutineState {
    
    string rootObjectName = "UIGoldMenu";

	public override string Key()
	{
		return "UIGoldMenu";
	}
	
	public override IEnumerator Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
		yield return null;
	}
	
	public override IEnumerator Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
        // 退出动画
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state, objects);
		// WaitForSeconds counts scaled time, so multiplying by timeScale keeps the real wait close
		// to animTime. For example, animTime 0.4 at scale 0.5 waits 0.2 scaled seconds, which is
		// 0.4 real seconds.
		yield return new WaitForSeconds(this.animTime * Time.timeScale);

		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
	}
	
	public override IEnumerator Resume(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state, objects);
		yield return null;
	}
	
	public override IEnumerator Suspend(Dorvotra.UI.UIState state, params object[] objects)
	{
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state, objects);
		yield return new WaitForSeconds(this.animTime * Time.timeScale);

		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);
	}
	

}
