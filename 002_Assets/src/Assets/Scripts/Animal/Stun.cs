using System;
using UnityEngine;

/// <summary>
/// 被麻醉弹击中：原地昏迷 PlayerDataManager.stunTime 秒，醒来后逃跑
/// </summary>
public class Stun : FSMState<Animal>
{
    float endTime;

    public Stun(Animal animal)
    {
        BaseObject = animal;
    }

    public override void Enter(int previous)
    {
        BaseObject.IsStop = true;
        BaseObject.IsNeedDecc = false;
        BaseObject.IsNeedUpdateSpeed = false;
        if (BaseObject.HasAnim(AnimationType.Stun))
        {
            BaseObject.PlayAnim(AnimationType.Stun, WrapMode.Loop, 0.2f);
        }
        else
        {
            BaseObject.PlayAnim(AnimationType.Idle1, WrapMode.Loop, 0.2f);
        }
        endTime = Time.time + PlayerDataManager.stunTime;
    }

    public override void Update()
    {
        if (Time.time >= endTime)
        {
            SetState((int)Animal.AnimalState.Flee);
        }
    }

    public override void Notify(int messageID, params object[] messageParams)
    {
        // 昏迷中听不到枪声，也不会因中弹逃跑；再中一颗麻醉弹重新计时
        if (messageID == Animal.CatchByBait)
        {
            endTime = Time.time + PlayerDataManager.stunTime;
        }
    }
}
