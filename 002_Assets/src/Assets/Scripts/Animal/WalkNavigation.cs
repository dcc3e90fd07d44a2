using UnityEngine;

/// <summary>
/// 在所在格子里走到一个空位（不在格子里时就在身边随便走几步）
/// </summary>
public class WalkNavigation : Navigation
{
    private Vector3 mTargetPosition;
    private float mArriveRadius;

    public WalkNavigation(Animal animal)
    {
        VectorXZ target;
        Node node = animal.CurrentNode;
        if (node != null)
        {
            target = node.GetRandomEmptyPosition(animal.Radius);
        }
        else
        {
            float angle = UnityEngine.Random.Range(0f, 360f);
            float distance = animal.Radius * UnityEngine.Random.Range(2f, 4f);
            target = (VectorXZ)animal.Position + (VectorXZ)(MathUtil.HeadingToVector3(angle) * distance);
        }
        mTargetPosition = target.toVector3(animal.Position.y);
        mArriveRadius = Mathf.Max(animal.Radius * 0.5f, 0.3f);
    }

    public Vector3 TargetPosition
    {
        get { return mTargetPosition; }
    }

    public Vector3 CurrentPoint
    {
        get { return mTargetPosition; }
    }

    /// <summary>
    /// 散步没有终点格子
    /// </summary>
    public Node GoalNode
    {
        get { return null; }
    }

    public bool IsArrived(Animal animal)
    {
        return VectorXZ.SqrMagnitude(mTargetPosition - animal.Position) < mArriveRadius * mArriveRadius;
    }

    public VectorXZ CalculateDirection(Animal animal)
    {
        VectorXZ offset = mTargetPosition - animal.Position;
        if (offset.sqrMagnitude < mArriveRadius * mArriveRadius)
        {
            return animal.Forward;
        }
        return offset.normalized;
    }
}
