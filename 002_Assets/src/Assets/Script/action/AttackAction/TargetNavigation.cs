using UnityEngine;

/// <summary>
/// 直奔玩家（摄像机）所在位置
/// </summary>
public class TargetNavigation : Navigation
{
    private Transform mTarget;
    private Vector3 mLastPosition;

    public TargetNavigation(Animal animal)
    {
        if (SingletonUnity<PlayerCamera>.Exists)
        {
            mTarget = SingletonUnity<PlayerCamera>.Instance.transform;
            mLastPosition = mTarget.position;
        }
        else
        {
            mLastPosition = animal.Position;
        }
    }

    public Vector3 TargetPosition
    {
        get
        {
            if (mTarget != null)
            {
                mLastPosition = mTarget.position;
            }
            return mLastPosition;
        }
    }

    public Vector3 CurrentPoint
    {
        get { return TargetPosition; }
    }

    public Node GoalNode
    {
        get { return null; }
    }

    public VectorXZ CalculateDirection(Animal animal)
    {
        VectorXZ offset = TargetPosition - animal.Position;
        if (offset.sqrMagnitude < 0.01f)
        {
            return animal.Forward;
        }
        return offset.normalized;
    }
}
