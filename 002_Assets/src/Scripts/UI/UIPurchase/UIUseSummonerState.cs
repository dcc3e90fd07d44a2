/*
 * Forwards the UI state machine's transitions to the screen object registered as "UIUseSummoner".
 * Suspend calls the object's Exit rather than a suspend step, so a suspended screen is hidden and
 * its click handler unregistered. Resume then runs the object's full setup again.
 */
using Dorvotra.UI;

public class UIUseSummonerState : UINormalState
{
    private string rootObjectName = "UIUseSummoner";
    public override string Key()
    {
        return "UIUseSummoner";
    }

    public override void Enter(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName)
            .Enter(state, objects);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName)
            .Exit(state, objects);
    }

    public override void Resume(UIState state, params object[] objects)
    {

        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName)
            .Resume(state, objects);
    }

    public override void Suspend(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName)
            .Exit(state,objects);
    }
}
