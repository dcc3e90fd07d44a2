/*
 * Runs the "UIMainMission" root object as a coroutine-driven state and forwards every lifecycle
 * step to the component looked up or loaded through UIOjectManager. Exit and Suspend call the
 * object's pre-step, wait animTime so the outgoing animation can play, and only then call Exit or
 * Suspend. Enter and Resume forward at once and yield one frame.
 */
using System.Collections;
using Dorvotra.UI;
using UnityEngine;

public class UIMainmissionState : UICoroutineState
{
    /// <summary>
    /// Used both as the lookup key and as the Resources path suffix under "UI/", so renaming it
    /// also needs a matching prefab.
    /// </summary>
    private string rootObjectName = "UIMainMission";

    public override string Key()
    {
        return "UIMainMission";
    }

    public override IEnumerator Enter(UIState state, params System.Object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
        yield return null;
    }

    public override IEnumerator Exit(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state, objects);
        yield return new WaitForSeconds(animTime);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    public override void Reset(bool isEnable)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Reset(isEnable);
    }

    public override IEnumerator Resume(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state, objects);
        yield return null;
    }

    public override IEnumerator Suspend(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state, objects);
        yield return new WaitForSeconds(animTime);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);
    }
}
