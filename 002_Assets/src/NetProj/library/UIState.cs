/*
 * Declares the abstract base for UI layers. Subclasses supply a Key and the Enter, Exit, Resume
 * and Suspend steps, each of which takes the other state plus start and finish callbacks. The base
 * holds an animation duration, an enabled flag, links to the next and previous states, and a
 * push-or-delete type. The flag and the links are exposed through virtual properties that only
 * read and write the fields.
 */
namespace Dorvotra.UI
{
    using System;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public abstract class UIState
    {
        /// <summary>
        /// Animation duration in seconds, 0.3 by default.
        /// </summary>
        protected float animTime = 0.3f;
        protected bool isEnable = true;
        protected UIState nextState = null;
        protected UIState preState = null;
        /// <summary>
        /// New states start as DELETS rather than PUSH.
        /// </summary>
        protected StateType stateType = StateType.DELETS;

        protected UIState()
        {
        }

        public abstract void Enter(UIState state, Action onStart, Action onFinsih, params object[] objects);
        public abstract void Exit(UIState state, Action onStart, Action onFinsih, params object[] objects);
        public abstract string Key();
        /// <summary>
        /// Reset and SendMyMessage are empty hooks, so a subclass that doesn't override them
        /// ignores the call.
        /// </summary>
        public virtual void Reset(bool isEnable)
        {
        }

        public abstract void Resume(UIState state, Action onStart, Action onFinsih, params object[] objects);
        public virtual void SendMyMessage(params object[] objects)
        {
        }

        public abstract void Suspend(UIState state, Action onStart, Action onFinsih, params object[] objects);

        /// <summary>
        /// The link properties make no checks, and assigning null clears a link.
        /// </summary>
        public virtual UIState NextState
        {
            get
            {
                return this.nextState;
            }
            set
            {
                this.nextState = value;
            }
        }

        public virtual UIState PreState
        {
            get
            {
                return this.preState;
            }
            set
            {
                this.preState = value;
            }
        }

        public virtual bool Enable
        {
            get
            {
                return this.isEnable;
            }
            set
            {
                this.isEnable = value;
            }
        }

        public enum StateType
        {
            PUSH,
            DELETS
        }
    }
}
