/*
 * Routes the "GameLastShowObject" state's transitions to the UIObject of that name, fetched from
 * UIOjectManager each time; Enter and Resume both call the object's Enter, and Exit and Suspend
 * both call its Exit, so the object never sees a separate resume or suspend.
 */
using UnityEngine;
using Dorvotra.UI;

public class GameLastShowState : UINormalState
{
    private string rootObjectName = "GameLastShowObject";

    public override string Key()
    {
        return "GameLastShowObject";
    }

    public override void Enter(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    public override void Resume(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
    }

    public override void Suspend(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

}
