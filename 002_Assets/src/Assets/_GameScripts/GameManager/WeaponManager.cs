/// <summary>
/// 武器状态机用到的状态 id 与阶段参数
/// </summary>
public static class WeaponManager
{
    public enum WeaponState
    {
        None = 0,
        Idle = 1,
        Load = 2,
        Rechamber = 3,
        OneShot = 4,
        MoreShot = 5,
        In = 6,
        Walk = 7,
        Out = 8,
        ThrowGrenade = 9,
        NightVision = 10,
    }

    /// <summary>
    /// 换弹开始的方式（WeaponState.Load 的参数）
    /// </summary>
    public enum LoadStage
    {
        Start = 0,
        StartOut = 1,
    }

    /// <summary>
    /// 行走动画的阶段（WeaponState.Walk 的参数）
    /// </summary>
    public enum WalkStage
    {
        Start = 0,
        End = 1,
    }
}
