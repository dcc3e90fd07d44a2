using Dorvotra.UI;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIStoreIndexMenuObject : UIObject
{
    public GameObject BottomContainer;
    public GameObject CenterContainer;



    private void PlayAnim(int type)
    {
        switch (type)
        {
            //Enter
            case 0:
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            //Resume
            case 1:
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            //PreSuspend
            case 3:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;

            //PreExit
            case 2:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
        }
    }

    public override void Enter(UIState state, params object[] objects)
    {
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);

        NGUITools.SetActive(this.gameObject, true);
        SetTopMenu(objects);
       SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

       PlayAnim(0);
       
#if UNITY3D_MOBILE
       SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(FeatureType.FEATURE_ADD_STORE);
#endif

    }

    public override void Resume(UIState state, params object[] objects)
    {

        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);

        NGUITools.SetActive(this.gameObject, true);
        SetTopMenu(objects);

        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        PlayAnim(1);


#if UNITY3D_MOBILE
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
#endif

    }

    public override void PreSuspend(UIState state, params object[] objects)
    {
        PlayAnim(3);
    }

    public override void PreExit(UIState state, params object[] objects)
    {
        PlayAnim(2);
    }

    public override void Suspend(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);

#if UNITY3D_MOBILE
        Adunion4Unity.Instance.CloseBanner();
#endif
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }

        string name = uiEvent.gameObject.name;
        switch (name)
        {
            //步枪btn
            case "rifle_button_bk":
                GoNextState("UIStore", new object[] { 0 });
                break;
            //霰弹枪btn
            case "shotgun_button_bk":
                GoNextState("UIStore", new object[] { 1 });
                break;
            //突击步枪btn
            case "assaultRifle_button_bk":
                GoNextState("UIStore", new object[] { 2 });
                break;
            //机枪btn
            case "pistols_button_bk":
                GoNextState("UIStore", new object[] { 3 });
                break;
            //角色btn
            case "special_button_bk":
                GoNextState("UIStore", new object[] { 7 });
                break;
            case "tvg_button_bk":
                GoNextState("UIStore", new object[] { 4 });
                break;
            case "orv_button_bk":
                GoNextState("UIStore", new object[] { 5 });
                break;

            default:
                break;
        }
    }
}
