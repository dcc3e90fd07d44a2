/*
 * A plain UI state keyed "UISetting" that forwards every transition to the UIObject of that name.
 * Resume calls Enter, so handlers re-register and switches repaint on return. Suspend calls Exit,
 * so the panel hides and stops listening while another state is on top.
 */
using Dorvotra.UI;

public class UISettingState : UINormalState
{
    private string rootObjectName = "UISetting";

    public UISettingState()
        : base()
    { 
    }

    public override string Key()
    {
        return "UISetting";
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
