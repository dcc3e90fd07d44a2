/*
 * Drives screen navigation as a singleton that holds the current UIState and resolves states by
 * key from uiStateDict, which a subclass fills in Init during Awake. Forward moves (GoNext) exit
 * the current state and then enter the next one. Backward moves (BackState) suspend the current
 * state and then resume the target. Parallel mode skips the outgoing step and switches at once.
 * Open dialogs are tracked in order so that Back deals with the newest dialog before any state
 * change, and Escape triggers Back unless the main guide is running.
 */
using Dorvotra.UI;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Dorvotra.UI
{
    /// <summary>
    /// UIManager负责界面导航处理
    /// </summary>
    public abstract class UIManager : SingletonUnity<UIManager> {

        /// <summary>
        /// Set to the new state's Key() before that state's Enter or Resume runs, so screens can
        /// read their own name during setup.
        /// </summary>
        public string currStateName;
        public UIState currentState;
        public Dictionary<string, UIState> uiStateDict;

        /// <summary>
        /// Kept in opening order, so the last element is the most recently opened dialog.
        /// </summary>
        protected List<Dialog> DialogList = new List<Dialog>();
        private GameObject ToastDialogObject;
        
        public abstract void Init();

        public virtual void OpenDialog(string dialogName, Action<System.Object> Yes = null, Action<System.Object> No = null , params System.Object[] objects)
        {
            Dialog dialog = SingletonUnity<UIOjectManager>.Instance.FindComponent<Dialog>(dialogName);
            // A dialog that is already open is not opened again, so repeated calls with the same
            // name have no effect.
            if (!DialogList.Contains(dialog))
            {
                // Passes CloseDialog as the close callback so that the dialog can take itself out
                // of DialogList.
                dialog.OpenDialog(CloseDialog, Yes, No,objects);
                DialogList.Add(dialog);
            }
        }

        public void Toast(string contents,float time)
        {
            // The toast object is created once from Resources, parented under this manager and
            // reused for every later toast.
            if (ToastDialogObject == null)
            {
                ToastDialogObject = Instantiate(Resources.Load("ToastDialog")) as GameObject;
                ToastDialogObject.transform.parent = transform;
                ToastDialogObject.transform.localScale = Vector3.one;
            }
            ToastDialogObject.SetActiveRecursively(true);
            ToastDialog toastDialog = ToastDialogObject.GetComponent<ToastDialog>();
            if (toastDialog != null)
            {
                toastDialog.Init(contents,time);
            }
        }

        public bool IsHaveDialog()
        {
            // True while any tracked dialog is open.
            return (DialogList.Count != 0);
        }

        public virtual void CloseDialog(Dialog dialog)
        {
            if (DialogList.Contains(dialog))
            {
                DialogList.Remove(dialog);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            
            // Init runs after the base singleton setup; until it fills uiStateDict, GetState
            // throws because TryGetValue is called on a null dictionary.
            Init();

        }

        public virtual UIState GetState(string key)
        {
            UIState state = null;
            // An unknown key yields null, and GoNext then does nothing because of its null checks.
            uiStateDict.TryGetValue(key,out state);
            return state;
        }

        public virtual void GoNext(string key,params object[] objects)
        {
            // These checks only write log lines; a null key throws here before any lookup happens.
            if (key.Equals("UIMoneyMenu"))
            {
                Debug.Log("+++ ui money menu");
            }
            if (key.Equals ("UIGoldMenu"))
            {
                Debug.Log("+++ ui gold menu");
            }
            UIState state = GetState(key);
            GoNext(state,objects);
        }

        public virtual void GoNext(string key, bool isParallel, params object[] objects)
        {
            UIState state = GetState(key);
            GoNext(state, isParallel, objects);
        }

        public virtual void GoNext(UIState uiNextState,bool isParallel, params object[] objects)
        {
            // The shorthand overloads pass null for all four callbacks.
            GoNext(uiNextState, isParallel, null, null, null, null, objects);
        }

        public virtual void GoNext(UIState uiNextState, params object[] objects)
        {
            GoNext(uiNextState, false, null, null, null, null, objects);
        }

        public virtual void Back(params object[] objects)
        {
            // Open dialogs take priority, so Back never changes state while a dialog is tracked.
            if (DialogList.Count == 0)
            {
                if (currentState != null && currentState.PreState != null)
                {
                    // Returns to the state recorded as PreState when the current one was entered,
                    // suspending the current state instead of exiting it.
                    BackState(currentState.PreState, false, objects);
                }
            }
            else
            {
                Dialog dialog = DialogList[DialogList.Count - 1];

                // Only SUGGEST dialogs close on Back; for other types the press is ignored and the
                // dialog stays open.
                if(dialog.dialogType == Dialog.DialogType.SUGGEST)
                   dialog.CloseDialog();
            }
        }

        public virtual void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !MainGuideManager.Instance.isGuideIng)
            {
                Back();
            }
        }

        public virtual void BackState(UIState uiNextState, bool isParallel, params object[] objects)
        {
            // Switching to the already current state is ignored.
            if (currentState == uiNextState)   //当某些UI回退时，不会直接强行返回上一个UI，会出现闪现
                return;
            // Enable is false while a state is inside a transition, so both the target and the
            // current state must be idle before another switch can start.
            if (uiNextState != null && uiNextState.Enable)
            {
                if (currentState == null || currentState.Enable)
                {
                    if (isParallel)
                    {
                        if (uiNextState != null)
                        {
                            UIState temp = currentState;
                            currStateName = uiNextState.Key();
                            currentState = uiNextState;
                            uiNextState.Resume(temp, null, null, objects);
                        }
                    }
                    else
                    {
                        if (currentState != null)
                        {
                            // The callback reads currentState when it runs, which is still the
                            // outgoing state, so the resumed state receives the state it came from
                            // as its previous state.
                            currentState.Suspend(uiNextState, null, () =>
                                {
                                    if (uiNextState != null)
                                    {
                                        UIState temp = currentState;
                                        currStateName = uiNextState.Key();
                                        currentState = uiNextState;
                                        uiNextState.Resume(temp, null, null, objects);
                                    }
                                }, objects);
                        }
                        else
                        {
                            if (uiNextState != null)
                            {
                                UIState temp = currentState;
                                currStateName = uiNextState.Key();
                                currentState = uiNextState;
                                uiNextState.Resume(temp, null, null, objects);
                            }
                        }
                    }
                }
            }
        }

        public virtual void GoNext(UIState uiNextState, bool isParallel, Action onPreStart, Action onPreFinish, Action onStart, Action onFinish, params object[] objects)
        {
            // Asking for the state that is already current is ignored.
            if (currentState == uiNextState)   //当某些UI回退时，不会直接强行返回上一个UI，会出现闪现
                return;
            if (uiNextState != null && uiNextState.Enable)
            {
                if (currentState == null || currentState.Enable)
                {
                    // In parallel mode the current state is not exited, and onPreStart and
                    // onPreFinish are never called.
                    if (isParallel)
                    {
                        if (uiNextState != null)
                        {
                            UIState temp = currentState;
                            currStateName = uiNextState.Key();
                            currentState = uiNextState;
                           
                            uiNextState.Enter(temp, onStart, onFinish, objects);
                            
                        }
                    }
                    else
                    {
                        if (currentState != null)
                        {
                            // The next state enters only from inside the exit callback. For
                            // example, going from Main to Money runs Main.Exit, then onPreFinish,
                            // then sets currentState to Money and calls Money.Enter with Main as
                            // the previous state.
                            currentState.Exit(uiNextState, onPreStart,() => 
                                {
                                    if (onPreFinish != null)
                                    {
                                        onPreFinish();
                                    }

                                    if (uiNextState != null)
                                    {
                                        UIState temp = currentState;
                                        currStateName = uiNextState.Key();
                                        currentState = uiNextState;
                                        uiNextState.Enter(temp, onStart, onFinish, objects);
                                    }
                                },  objects);
                        }
                        else
                        {
                            // With no current state there is nothing to exit, so the pre-callbacks
                            // are skipped and the next state enters at once.
                            if (uiNextState != null)
                            {
                                UIState temp = currentState;
                                currStateName = uiNextState.Key();
                                currentState = uiNextState;
                                uiNextState.Enter(temp, onStart, onFinish, objects);
                            }
                        }
                    }
                }
            }
        }
    }
}
