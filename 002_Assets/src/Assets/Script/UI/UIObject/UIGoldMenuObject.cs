/*
 * Runs the gold-coin store screen. On entering or resuming it activates its containers, blurs the
 * scene behind through the show camera, registers for button events and fills the coin amount
 * labels. Each of the four lifecycle phases plays its own slide animation pair together with the
 * top menu and the black fade. Button presses start an in-app purchase by item index, and Escape
 * outside the main scene steps the UI manager back.
 */
using UnityEngine;

public class UIGoldMenuObject : UIObject {

	/// <summary>
	/// Label i shows DiamondCoinsItems[i], so that array needs at least as many entries as there
	/// are labels.
	/// </summary>
	public UILabel[] GoldNumLable;
	public GameObject BottomContainer;
	
	public GameObject CenterContainer;
	
	private bool isNeedPlay = false;

	public VideoAdsMoneyControl videoAdsMoneyControl;

	/// <summary>
	/// Type 0 is entering, 1 resuming, 2 before exit and 3 before suspend. Types 0 and 3 use the
	/// second centre clip variants. Types 0 and 1 fade the top menu and black mask in, while 2 and
	/// 3 fade them out.
	/// </summary>
	private void PlayAnim(int type){
		if(type == 0){
			BottomContainer.animation.Play("UIBottomIn");
			CenterContainer.animation.Play("UICenterIn2");
			SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
			SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);

		}
		else if(type == 1){
			BottomContainer.animation.Play("UIBottomIn");
			CenterContainer.animation.Play("UICenterIn");
			SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
			SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
		}
		else if(type == 2){
			BottomContainer.animation.Play("UIBottomOut");
			CenterContainer.animation.Play("UICenterOut");
			SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
			SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
		}
		else if(type == 3){	
			BottomContainer.animation.Play("UIBottomOut");
			CenterContainer.animation.Play("UICenterOut2");
			SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
			SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
		}
	}

	private void UpdateAdsState(){
		if(videoAdsMoneyControl != null){
			// Tells the video-ads control to use type 1 for this screen; with no control assigned,
			// nothing happens.
			videoAdsMoneyControl.SetCurrentType(1);
		}
	}

    public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(CenterContainer, true);
		SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);		
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        InitGoldNum();
		isNeedPlay = SingletonUnity<BlackAnimFadeInOutControl>.Exists;
		PlayAnim(0);

		SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);

		UpdateAdsState();
    }

    public override void Resume(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(CenterContainer, true);
		SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);		
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        InitGoldNum();
		isNeedPlay = SingletonUnity<BlackAnimFadeInOutControl>.Exists;
		PlayAnim(1);

		SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
		UpdateAdsState();
    }

	/// <summary>
	/// Called by the coroutine state before its wait, so the out animation plays before Exit
	/// deactivates the object.
	/// </summary>
	public override void PreExit(Dorvotra.UI.UIState state, params object[] objects) {
  		PlayAnim(2);
    }

	public override void PreSuspend(Dorvotra.UI.UIState state, params object[] objects) {
  		PlayAnim(3);
    }


    /// <summary>
    /// Deactivates the screen and removes the blur and the button handler; the out animation has
    /// already run in PreSuspend.
    /// </summary>
    public override void Suspend(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent,string eventValue)
    {
        if (uiEvent == null)
            return;

        string eventName = uiEvent.gameObject.name;

        switch (eventName)
        {
            // Buttons 1 to 6 map to purchase indices 6 to 11 (index = button number + 5). Each
            // index is passed both to Purchase and, as its IapItem entry, to TestPurcase.
            case "gold_button_item1":
                {
                    // 购买第一个商品
                    SingletonDontDestoryUnity<GameManger>.Instance.Purchase(6);
					SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[6]);

                }
                break;
            case "gold_button_item2":
                {
                    // 购买第二个
					SingletonDontDestoryUnity<GameManger>.Instance.Purchase(7);
					SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[7]);

                }
                break;
            case "gold_button_item3":
                {
                    // 购买第三个
					SingletonDontDestoryUnity<GameManger>.Instance.Purchase(8);
				
					SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[8]);
                }
                break;
            case "gold_button_item4":
                {
                    // 购买第四个
					SingletonDontDestoryUnity<GameManger>.Instance.Purchase(9);
				
					SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[9]);
                }
                break;
			 case "gold_button_item5":
			 	{
					SingletonDontDestoryUnity<GameManger>.Instance.Purchase(10);
					SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[10]);
			 	}
			 	break;
			case "gold_button_item6":
			 	{
					SingletonDontDestoryUnity<GameManger>.Instance.Purchase(11);
					
					SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[11]);
			 	}
			 	break;
		}
    }


    private void InitGoldNum()
    {
        for (int i = 0; i < GoldNumLable.Length; i++)
        {
            // N0 formats with group separators and no decimals; for example, 12000 becomes 12,000
            // under a culture that uses commas.
            GoldNumLable[i].text = PlayerDataManager.DiamondCoinsItems[i].ToString("N0");
        }
    }


    void Update()
    {
        // Escape steps back only outside the main scene; the check runs on every frame while the
        // object is active.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameManger.isMainScence())
        {
            SingletonUnity<Dorvotra.UI.UIManager>.Instance.Back();
        }
    }
}
