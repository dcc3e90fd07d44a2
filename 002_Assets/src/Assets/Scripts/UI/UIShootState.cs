/*
 * A coroutine UI state keyed "UIShootObject" that forwards its transitions to the UIObject of that
 * name, found through UIOjectManager. Enter runs PreEnter, waits one second for the camera tween,
 * then calls Enter. Exit and Suspend both wait a frame before calling Exit.
 */
using Dorvotra.UI;
using System.Collections;

public class UIShootState : UICoroutineState
{
    private string rootObjectName = "UIShootObject";

    public UIShootState()
        : base()
    { 
    }

    public override string Key()
    {
        return "UIShootObject";
    }

    public override IEnumerator Enter(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreEnter(state, objects);
        yield return new UnityEngine.WaitForSeconds(1f);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
    }

    public override IEnumerator Exit(UIState state, params object[] objects)
    {
        yield return null;
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
		
    }

    /// <summary>
    /// Resume skips PreEnter, so the camera is placed directly without the opening tween.
    /// </summary>
    public override IEnumerator Resume(UIState state, params object[] objects)
    {
        yield return null;
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);

    }

    public override IEnumerator Suspend(UIState state, params object[] objects)
    {
        yield return null;
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);

		
    }
}
