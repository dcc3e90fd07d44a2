/*
 * Hub between widgets and screens. UIEvent components call DoAction, which broadcasts to every
 * handler added through RegisterAction. Send broadcasts string messages to RegisterMessage
 * subscribers. DelayHandle runs an action after a delay.
 */
using System;
using System.Collections;
using Dorvotra.UI;
using UnityEngine;

public class UIEventHandler : SingletonUnity<UIEventHandler>
{
    //for change main uistate.
    public delegate void SendMyMessage(string messagetype, params object[] objects);

    //for uiobject action.
    public delegate void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue);

    public event SendMyMessage sendMyMessage;
    public event OnDoAction onDoAction;

    public void RegisterMessage(SendMyMessage message)
    {
        sendMyMessage += message;
    }

    public void UnRegisterMessage(SendMyMessage message)
    {
        sendMyMessage -= message;
    }
    public void Send(string messagetype, params object[] objects)
    {
        if (sendMyMessage != null)
            sendMyMessage(messagetype, objects);
    }
    public void RegisterAction(OnDoAction action)
    {
        onDoAction += action;
    }

    public void UnRegisterAction(OnDoAction action)
    {
        onDoAction -= action;
    }

    protected override void Awake()
    {
        base.Awake();
        
    }

    /// <summary>
    /// Each registered handler receives every event and filters for itself. With no subscribers,
    /// the call does nothing.
    /// </summary>
    public void DoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {

        if (onDoAction != null)
        {
            onDoAction(eventType, uiEvent, eventValue);
        }
    }

    /// <summary>
    /// Runs on this component's coroutines, so the delayed call is dropped if this object is
    /// disabled or destroyed first. A null fuc throws only when the delay ends.
    /// </summary>
    public void DelayHandle(System.Action fuc, float time)
    {
        StartCoroutine(DelayHandleC(fuc, time));
    }

    IEnumerator DelayHandleC(System.Action fuc, float time)
    {
        yield return new WaitForSeconds(time);
        fuc.Invoke();
    }
}
