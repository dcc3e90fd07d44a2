/*
 * Shows or hides its panel on Enter and Exit, registering OnDoAction with UIEventHandler on entry
 * and removing it on exit; the handler takes no action for any event.
 */
using Dorvotra.UI;
using UnityEngine;

public class GameLastShowObject : UIObject
{
    public override void Enter(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {

    }
}
