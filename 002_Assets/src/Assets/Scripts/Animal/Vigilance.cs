using System;
using UnityEngine;

/// <summary>
/// 受惊：停下张望，随后逃跑
/// </summary>
public class Vigilance : FSMState<Animal>
{
    public Vigilance(Animal animal)
    {
        BaseObject = animal;
    }

    public override void Enter(int previous)
    {
        BaseObject.IsStop = true;
        BaseObject.IsNeedUpdateSpeed = false;
        if (BaseObject.HasAnim(AnimationType.Vigilance))
        {
            BaseObject.PlayAnim(AnimationType.Vigilance, WrapMode.ClampForever, 0.2f);
        }
        else
        {
            BaseObject.PlayAnim(AnimationType.Idle1, WrapMode.ClampForever, 0.2f);
        }
    }

    public override void Update()
    {
        if (BaseObject.IsAnimDone())
        {
            SetState((int)Animal.AnimalState.Flee);
        }
    }

    public override void Notify(int messageID, params object[] messageParams)
    {
        switch (messageID)
        {
            case 0:
                SetState((int)Animal.AnimalState.Flee);
                break;
            case 1:
                SetState((int)Animal.AnimalState.Hit);
                break;
            case Animal.CatchByBait:
                SetState((int)Animal.AnimalState.Stun);
                break;
        }
    }
}
