/*
 * Plain state that forwards to the UI object named UILoading. Resume calls Enter and Suspend calls
 * Exit, so each resume restarts the loading timer and fetches the tip again, and each suspend
 * hides the screen.
 */
using Dorvotra.UI;
using UnityEngine;

public class UILoadingState : UINormalState {
    private string rootObjectName = "UILoading";

	public override string Key()
	{
		return "UILoading";
	}
	
	public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
	}
	
	public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
	}
	
	public override void Resume(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state,objects);
	}
	
	public override void Suspend(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
	}
	
	
}
