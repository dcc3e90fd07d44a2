/*
 * Base component for screen roots that states drive. Subclasses must implement Enter and Exit and
 * may override the empty pre-step, resume, suspend, action and reset hooks. Helper methods forward
 * navigation and current-state queries to the UIManager singleton, so a screen can move to another
 * screen by key without holding state references.
 */
using Dorvotra.UI;
using UnityEngine;

public abstract class UIObject : MonoBehaviour {
	/// <summary>
	/// Set only through SetGuideEvent; no shown code reads it.
	/// </summary>
	protected bool isGuideEnabel;//主界面新手指导
    /// <summary>
    /// 进入状态
    /// </summary>
	public abstract void Enter(UIState state, params System.Object[] objects);

    /// <summary>
    /// 退出之前
    /// </summary>
    public virtual void PreExit(UIState state, params System.Object[] objects){}

    /// <summary>
    /// 进入之前
    /// </summary>
	public virtual void PreEnter(UIState state, params System.Object[] objects){}

    /// <summary>
    /// 退出状态
    /// </summary>
	public abstract void Exit(UIState state, params System.Object[] objects);

    /// <summary>
    /// 恢复状态
    /// </summary>
    public virtual void Resume(UIState state, params System.Object[] objects){}

    /// <summary>
    /// 暂停之前
    /// </summary>
    public virtual void PreSuspend(UIState state, params System.Object[] objects){}

    /// <summary>
    /// 暂停状态
    /// </summary>
    public virtual void Suspend(UIState state, params System.Object[] objects){}

    /// <summary>
    /// 执行操作
    /// </summary>
    /// <param name="uiEvent"></param>
    public virtual void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue){}

    /// <summary>
    /// 重置状态
    /// </summary>
    /// <param name="isEnable"></param>
	public virtual void Reset(bool isEnable){}

    /// <summary>
    /// 发送给此界面的消息
    /// </summary>
    /// <param name="obejcts"></param>
	public virtual void SendMessage(params System.Object[] obejcts)
    {
		
	}
	public virtual void SetGuideEvent(bool isEnable)//主界面新手指导
    {
		this.isGuideEnabel = isEnable;
	}
	
    /// <summary>
    /// Go to Next ,Is UIManager(Server)
    /// </summary>
    /// <param name="name"></param>
    public virtual void GoNextState(string name,params System.Object[] objects)
    {
        // The name is resolved through UIManager.GetState, so an unknown key leaves the current
        // screen unchanged.
        SingletonUnity<Dorvotra.UI.UIManager>.Instance.GoNext(name, objects);
    }

    public virtual void GoNextState(string name, bool isParallel, params System.Object[] objects)
    {
        SingletonUnity<Dorvotra.UI.UIManager>.Instance.GoNext(name, isParallel, objects);
    }

    public virtual void BackState(params System.Object[] objects)
    {
        // Back closes the newest SUGGEST dialog first and only changes state when no dialog is
        // open.
        SingletonUnity<Dorvotra.UI.UIManager>.Instance.Back(objects);
    }
    
    /// <summary>
    /// 获得当前的状态
    /// </summary>
    /// <returns></returns>
    public virtual Dorvotra.UI.UIState getCurrentState()
    {
        return SingletonUnity<Dorvotra.UI.UIManager>.Instance.currentState;
    }

    /// <summary>
    /// 获得当前状态的状态名
    /// </summary>
    /// <returns></returns>
    public string getCurrentStateName()
    {
        return SingletonUnity<Dorvotra.UI.UIManager>.Instance.currStateName;
    }

    public void SetTopMenu(params System.Object[] objects)
    {
        // Uses the manager's current state name, so the top menu matches whichever state the
        // manager has already switched to.
        SingletonUnity<UITopMenuObject>.Instance.Enter(getCurrentStateName(), objects);
    }

    public void SetAmbientColor(bool open)
    {
        // Does nothing when no LightCullMask singleton exists.
        if (SingletonUnity<LightCullMask>.Exists)
            SingletonUnity<LightCullMask>.Instance.SetAmbientColor(open);
    }
}
