using System;
using System.Collections.Generic;
using UnityEngine;

public class Walk : FSMState<Animal>
{
    // 走得太久（被挡住等）也停下来
    const float maxWalkTime = 12f;

    float startTime;
    WalkNavigation navigation;

    public Walk(Animal animal)
    {
        BaseObject = animal;
    }

    public override void Enter(int previous, params object[] list)
    {
        WalkNavigation walkNavigation = null;
        if (list != null && list.Length > 0)
        {
            walkNavigation = list[0] as WalkNavigation;
        }
        if (walkNavigation == null)
        {
            walkNavigation = new WalkNavigation(BaseObject);
        }
        StartWalk(walkNavigation);
    }

    public override void Enter(int previous)
    {
        StartWalk(new WalkNavigation(BaseObject));
    }

    void StartWalk(WalkNavigation walkNavigation)
    {
        navigation = walkNavigation;
        BaseObject.SettingMovePar(1, navigation);

        Adjustor nodeAdjustor = null;
        if (BaseObject.CurrentNode != null)
        {
            nodeAdjustor = new NodeEdgeReturn(BaseObject.CurrentNode, BaseObject.Radius);
        }
        ObjectAdjustor adjustor = new ObjectAdjustor(BaseObject.WidthRadius * 2, ListedUnity<Animal>.ALL);
        BaseObject.SetAdjustor(new Adjustor[] {
                    nodeAdjustor,
                    adjustor,
                    null
                });

        BaseObject.IsNeedDecc = false;
        BaseObject.IsNeedUpdateSpeed = true;
        BaseObject.PlayAnim(BaseObject.IsWound ? AnimationType.WoundWalk : AnimationType.Walk, WrapMode.Loop, 0.3f);
        startTime = Time.time;
    }

    public override void Update()
    {
        float walkTime = Time.time - startTime;
        if (!BaseObject.IsNeedDecc && (navigation.IsArrived(BaseObject) || walkTime > maxWalkTime))
        {
            BaseObject.IsNeedDecc = true;
        }

        if (BaseObject.IsStop || (BaseObject.IsNeedDecc && BaseObject.Speed <= 0) || walkTime > maxWalkTime + 3f)
        {
            SetState((int)Animal.AnimalState.Idle);
        }
    }

    public override void Notify(int messageID, params object[] messageParams)
    {
        switch (messageID)
        {
            case 0:
                SetState((int)Animal.AnimalState.Alert);
                break;
            case 1:
                SetState((int)Animal.AnimalState.Hit);
                break;
            case Animal.CatchByBait:
                SetState((int)Animal.AnimalState.Stun);
                break;
        }
    }

    public override void Exit(int next)
    {
        BaseObject.IsStop = true;
        BaseObject.IsNeedDecc = false;
        BaseObject.IsNeedUpdateSpeed = false;
        BaseObject.SetAdjustorNull();
    }
}
