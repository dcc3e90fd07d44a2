/*
 * Forwards this UI element's event type and value to the shared UIEventHandler singleton.
 */
using UnityEngine;
using Dorvotra.UI;

public class UIEvent : MonoBehaviour
{
	public UIEventType eventType;
    public string eventValue;

    public void DoAction()
    {
        SingletonUnity<UIEventHandler>.Instance.DoAction(eventType, this, eventValue);
    }
}
