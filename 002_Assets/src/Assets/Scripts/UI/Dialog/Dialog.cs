/*
 * Abstract base for dialogs. Subclasses implement OpenDialog, which receives close, yes and no
 * callbacks plus free-form arguments, and CloseDialog. The helpers forward to the UIManager's
 * current state, to the top menu keyed by this object's name, and to UIManager state transitions.
 */
using System;
using UnityEngine;

public abstract class Dialog : MonoBehaviour 
{
    public enum DialogType
    {
        FORCE,//必须做选择
        SUGGEST//建议
    }

    public DialogType dialogType = DialogType.SUGGEST;

    public abstract void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects);

    public abstract void CloseDialog();

    
    public virtual void Reset(bool isEnable)
    {
        SingletonUnity<Dorvotra.UI.UIManager>.Instance.currentState.Reset(isEnable);
    }

    public  void SetTopMenu(params object[] objects)
    {
        SingletonUnity<UITopMenuObject>.Instance.Enter(gameObject.name, objects);
    }

    public virtual  void GoNextState(string name, params object[] objects)
    {
        SingletonUnity<Dorvotra.UI.UIManager>.Instance.GoNext(name, objects);
    }

}
