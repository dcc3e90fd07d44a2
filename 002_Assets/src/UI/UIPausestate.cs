/*
 * Synchronous state for the "UIPause" object. Resume and Suspend call the object's Enter and Exit,
 * so resuming runs the full pause setup again, including the ad and the time-scale freeze. No step
 * waits for an animation.
 */
using Dorvotra.UI;

public class UIPausestate : UINormalState
{

    private string rootObjectName = "UIPause";

    public override string Key()
    {
        return "UIPause";
    }

    public override void Enter(UIState state, params System.Object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
    }

    public override void Exit(UIState state, params System.Object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    public override void Resume(UIState state, params System.Object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
    }

    public override void Suspend(UIState state, params System.Object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }
}
