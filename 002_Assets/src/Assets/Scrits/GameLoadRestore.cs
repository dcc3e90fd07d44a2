/*
 * Plays the "GameOver" UI root object through the UI state machine by handing each transition to
 * the UIObject registered under that name. Enter and Resume forward straight away and yield one
 * frame. Exit and Suspend call the Pre- hook first, wait for the inherited animTime, then call the
 * final hook, so the outgoing animation can play before the object is closed or hidden.
 */
using UnityEngine;
using System.Collections;
using Dorvotra.UI;

public class GameOverState : UICoroutineState
{
    private string rootObjectName = "GameOver";

    #region implemented abstract members of UIState

    public override string Key()
    {
        return "GameOver";
    }

    public override IEnumerator Enter(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
        yield return null;
    }

    public override IEnumerator Exit(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state, objects);
        // WaitForSeconds counts scaled time, so multiplying by Time.timeScale keeps the real wait
        // near animTime; at timeScale 0.5 it waits 0.5×animTime game seconds, which is about
        // animTime real seconds.
        yield return new WaitForSeconds(animTime * Time.timeScale);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    public override IEnumerator Resume(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state, objects);
        yield return null;
    }

    public override IEnumerator Suspend(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state, objects);
        yield return new WaitForSeconds(animTime * Time.timeScale);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);
    }

    #endregion
}
