/*
 * Runs the coin shop screen. Enter and Resume activate it, blur the scene camera, register the
 * click handler, fill the coin labels and play the incoming animation. PreExit and PreSuspend only
 * start the outgoing animation. Exit and Suspend deactivate the screen, unregister the handler and
 * remove the blur. Clicks on the six item buttons are mapped by object name to purchase indices 0
 * to 5.
 */
using Dorvotra.UI;
using UnityEngine;

public class UIMoneyMenuObject : UIObject
{
    #region Fields

    /// <summary>
    /// Filled in parallel with PlayerDataManager.MoneyCoinsItems, so that array needs at least as
    /// many entries as there are labels.
    /// </summary>
    public UILabel[] MoneyNumLabel;

    public GameObject BottomContainer;
    public GameObject CenterContainer;
    bool isNeedPlay;
    public VideoAdsMoneyControl videoAdsMoneyControl;
    #endregion

    #region Methods

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="type">0 进场， 1 恢复场景 ， 2 退出 3  暂停界面</param>
    private void PlayAnim(int type)
    {
        // The bottom clip is the same for enter and resume and the same for exit and suspend; only
        // the center clip differs by case. Any other value plays nothing.
        switch(type)
        {
            case 0:
                    BottomContainer.animation.Play("UIBottomIn");
                    CenterContainer.animation.Play("UICenterIn2");
                    // The top menu and the black fade animate in or out together with this screen,
                    // using the same direction flag.
                    SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                    SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 1:
                    BottomContainer.animation.Play("UIBottomIn");
                    CenterContainer.animation.Play("UICenterIn");
                    SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                    SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 2:
                    BottomContainer.animation.Play("UIBottomOut");
                    CenterContainer.animation.Play("UICenterOut");
                    SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                    SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
            case 3:
                    BottomContainer.animation.Play("UIBottomOut");
                    CenterContainer.animation.Play("UICenterOut2");
                    SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                    SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
        }
    }

    /// <summary>
    /// 设置广告按钮状态
    /// </summary>
    private void UpdateAdsState()
    {
        // The ad button is only updated when a control is assigned in the inspector.
        if (videoAdsMoneyControl != null)
        {
            videoAdsMoneyControl.SetCurrentType(2);
        }
    }

    public override void Enter(UIState state, params System.Object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(CenterContainer, true);

        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);

        // SetTopMenu reads UIManager.currStateName, which the manager has already set to this
        // screen's key before Enter runs.
        SetTopMenu(objects);
        // Registered on Enter and Resume and unregistered on Exit and Suspend, so clicks reach
        // OnDoAction only while the screen is shown.
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        InitMoneyNum();

        // 播放动画
        PlayAnim(0);
        // featureView
        
        SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
        UpdateAdsState();
    }

    public override void Resume(UIState state, params System.Object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(CenterContainer, true);
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);

        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        InitMoneyNum();

        // 播放动画
        PlayAnim(1);
        // featureView

        SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
        UpdateAdsState();
    }

    public override void PreExit(UIState state, params System.Object[] objects)
    {
        // Only starts the outgoing animation; the owning state waits animTime before Exit
        // deactivates the object.
        PlayAnim(2);
    }

    public override void PreSuspend(UIState state, params System.Object[] objects)
    {
        PlayAnim(3);
    }

    public override void Suspend(UIState state, params System.Object[] objects)
    {
        NGUITools.SetActive(gameObject, false);

        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
    }

    public override void Exit(UIState state, params System.Object[] objects)
    {
        NGUITools.SetActive(gameObject, false);

        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        // Events without a UIEvent are ignored.
        if (uiEvent == null)
        {
            return;
        }
        string name = uiEvent.gameObject.name;
        // Dispatch is by the clicked GameObject's name. Button itemN maps to index N-1, so
        // "money_button_item3" calls Purchase(2) and uses IapItem[2]. Unknown names are ignored.
        switch (name)
        {
            case("money_button_item1"):
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(0);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[0]);
                // 点击购买
                break;
            case("money_button_item2"):
                // 点击购买
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(1);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[1]);
                break;
            case("money_button_item3"):
                // 点击购买
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(2);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[2]);
                break;
            case("money_button_item4"):
                // 点击购买
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(3);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[3]);
                break;
            case("money_button_item5"):
                // 点击购买
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(4);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[4]);
                break;
            case("money_button_item6"):
                // 点击购买
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(5);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[5]);
                break;
        }
    }

    private void InitMoneyNum()
    {
        for (int i = 0; i < MoneyNumLabel.Length; i++)
        {
            // "N0" adds group separators and drops decimals; for example 12500 becomes "12,500"
            // under an English culture.
            MoneyNumLabel[i].text = PlayerDataManager.MoneyCoinsItems[i].ToString("N0");
        }
    }

    #endregion

    #region MonoBehaviour
    void Update()
    {
        // Escape goes back here only outside the main scene.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameManger.isMainScence())
        {
            SingletonUnity<Dorvotra.UI.UIManager>.Instance.Back();
        }
    }
    #endregion
}
