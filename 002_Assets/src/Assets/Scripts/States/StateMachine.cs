using UnityEngine;

/// <summary>
/// 有限状态机：按 id 保存状态，切换时先退出旧状态再进入新状态
/// </summary>
public class StateMachine<T>
{
    private T mOwner;
    private FSMState<T>[] mStates;

    /// <summary>
    /// 当前状态 id，未进入任何状态时为 -1
    /// </summary>
    public int mCurrentId = -1;

    public StateMachine(T owner, int count)
    {
        mOwner = owner;
        mStates = new FSMState<T>[count];
    }

    public FSMState<T> CurrentState
    {
        get
        {
            if (mCurrentId < 0 || mCurrentId >= mStates.Length)
            {
                return null;
            }
            return mStates[mCurrentId];
        }
    }

    public int CurrentStateId
    {
        get { return mCurrentId; }
    }

    public void AddState(FSMState<T> state, int id)
    {
        if (id < 0 || id >= mStates.Length)
        {
            Debug.LogError("StateMachine: state id out of range " + id);
            return;
        }
        mStates[id] = state;
        state.StateMachine = this;
    }

    public void SetState(int id)
    {
        FSMState<T> next = GetState(id);
        if (next == null)
        {
            return;
        }
        int previous = ExitCurrent(id);
        next.Enter(previous);
    }

    public void SetState(int id, params object[] list)
    {
        FSMState<T> next = GetState(id);
        if (next == null)
        {
            return;
        }
        int previous = ExitCurrent(id);
        next.Enter(previous, list);
    }

    public void Notify(int messageID, params object[] messageParams)
    {
        FSMState<T> state = CurrentState;
        if (state != null)
        {
            state.Notify(messageID, messageParams);
        }
    }

    public void Update()
    {
        FSMState<T> state = CurrentState;
        if (state != null)
        {
            state.Update();
        }
    }

    private FSMState<T> GetState(int id)
    {
        if (id < 0 || id >= mStates.Length || mStates[id] == null)
        {
            Debug.LogError("StateMachine: no state " + id + " in " + typeof(T).Name);
            return null;
        }
        return mStates[id];
    }

    // 退出当前状态并记下新 id（新状态的 Enter 里还可以再切换），返回旧 id
    private int ExitCurrent(int next)
    {
        int previous = mCurrentId;
        FSMState<T> current = CurrentState;
        if (current != null)
        {
            current.Exit(next);
        }
        mCurrentId = next;
        return previous;
    }
}
