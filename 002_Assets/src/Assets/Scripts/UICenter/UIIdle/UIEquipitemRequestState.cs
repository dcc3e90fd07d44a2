/*
 * Wraps the UIEquipitemRequest UIObject in the coroutine state machine. Enter and Resume forward
 * at once, while Exit and Suspend start the object's slide-out, wait animTime, and only then hide
 * it. The object is looked up by name through UIOjectManager on each call.
 */
using System.Collections;
using Dorvotra.UI;
using UnityEngine;

public class UIEquipitemRequestState : UICoroutineState
{
    string rootObjectName = "UIEquipitemRequest";
    public override string Key()
    {
        return "UIEquipitemRequest";
    }

    public override IEnumerator Enter(Dorvotra.UI.UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);

        yield return null;
    }

    public override IEnumerator Exit(Dorvotra.UI.UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state, objects);


        // The wait lets the PreExit animation play before Exit deactivates the object.
        yield return new WaitForSeconds(animTime);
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

        // The PreSuspend animation plays during this wait, and Suspend then hides the object and
        // unhooks its click handler.
        yield return new WaitForSeconds(animTime);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);
    }
}
