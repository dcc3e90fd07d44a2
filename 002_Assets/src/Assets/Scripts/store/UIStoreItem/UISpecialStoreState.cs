using Dorvotra.UI;

/// <summary>
/// Synchronous state whose key "UISpecialStore" differs from the object it drives, "UIStore". The
/// key and the object name must be kept apart when looking things up.
/// </summary>
public class UISpecialStoreState : UINormalState
{
    private string rootObjectName = "UIStore";

    /// <summary>
    ///     Get the key of the layer.
    /// </summary>
    /// <returns>
    ///     UISpecialStoreState key.
    /// </returns>
    public override string Key()
    {
        return "UISpecialStore";
    }

    public override void Enter(UIState state, params object[] objects)
    {
        // No out animation or wait here, so each call takes effect at once.
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
    }

    /// <summary>
    ///     Do the action when exit the layer.
    /// </summary>
    /// <param name="state">
    ///     State of the layer be pushed on the stacks.
    /// </param>
    /// <param name="objects">
    ///     Arguments.
    /// </param>
    public override void Exit(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    /// <summary>
    ///     Do the action when resume the layer.
    /// </summary>
    /// <param name="state">
    ///     State of the layer be pushed on the stacks.
    /// </param>
    /// <param name="objects">
    ///     Arguments.
    /// </param>
    public override void Resume(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state, objects);
    }

    /// <summary>
    ///     Do the action when suspend the layer.
    /// </summary>
    /// <param name="state">
    ///     Last state.
    /// </param>
    /// <param name="objects">
    ///     Arguments, passed from other layers.
    /// </param>
    public override void Suspend(UIState state, params object[] objects)
    {
        // Suspend calls the object's Exit, so suspending this layer tears the object down the same
        // way as leaving it.
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }
}
