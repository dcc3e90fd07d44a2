/// <summary>
/// 攻击中的动物（猎手）所用的状态 id，对应 Animal.AnimalState
/// </summary>
public enum HunterState
{
    Run = (int)Animal.AnimalState.Flee,         // 放弃攻击，逃跑
    Throw = (int)Animal.AnimalState.Attack,     // 扑向玩家
    Aimming = (int)Animal.AnimalState.Stun,     // 冲锋中被麻醉弹击中
}
