/*
 * Synchronous UIState base. Each four-argument lifecycle method calls onStart, clears Enable, runs
 * the subclass's short overload, sets Enable again and calls onFinish, all within the same call.
 * Because Enable is false only while the subclass code runs, UIManager rejects any transition
 * started from inside that code. A finish callback such as UIManager's exit continuation therefore
 * runs before the method returns.
 */
using System;
using Dorvotra.UI;

namespace Dorvotra.UI
{
    /// <summary>
    /// 常规处理
    /// </summary>
    public abstract class UINormalState : UIState
    {

        public abstract void Enter(UIState state, params System.Object[] objects);

        public abstract void Exit(UIState state, params System.Object[] objects);

        public abstract void Resume(UIState state, params System.Object[] objects);

        public abstract void Suspend(UIState state, params System.Object[] objects);

        public override void Enter(UIState state, System.Action onStart, System.Action onFinsih, params object[] objects)
        {
            if (onStart != null)
            {
                onStart();
            }
            
            Enable = false;

            // Records the caller as PreState unless the caller's own PreState is this state, which
            // prevents two states from pointing at each other. For example, Main entering Pause
            // sets Pause.preState to Main; if Pause later enters Main, Main keeps its old
            // PreState. Resume does not record a PreState, and a null caller leaves it unchanged.
            if (state != null && state.PreState != this)
            {
                preState = state;
            }
            Enter(state, objects);
            Enable = true;

            if (onFinsih != null)
            {
                onFinsih();
            }
        }

        public override void Exit(UIState state, System.Action onStart, System.Action onFinsih, params object[] objects)
        {
            
            if (onStart != null)
            {
                onStart();
            }

            // Blocks UIManager from starting another switch while the subclass exit runs.
            Enable = false;
            
            Exit(state, objects);

            Enable = true;


            if (onFinsih != null)
            {
                onFinsih();
            }
        }

        public override void Resume(UIState state, System.Action onStart, System.Action onFinsih, params object[] objects)
        {
            if (onStart != null)
            {
                onStart();
            }

            Enable = false;
            Resume(state, objects);
            Enable = true;

            if (onFinsih != null)
            {
                onFinsih();
            }
        }

        public override void Suspend(UIState state,System.Action onStart, System.Action onFinsih, params object[] objects)
        {
            if (onStart != null)
            {
                onStart();
            }

            Enable = false;
            Suspend(state, objects);
            Enable = true;

            if (onFinsih != null)
            {
                onFinsih();
            }
        }
    }
}
