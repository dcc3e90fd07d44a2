/*
 * Builds the table of UI states keyed by name, opens the game-in preview state on Start, and
 * listens for UI messages that show or hide a black mask overlay. Because the handler is
 * registered in OnEnable and removed in OnDisable, it is attached only while this manager is
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI程序管理器
/// </summary>
public class UIGameManager : Dorvotra.UI.UIManager {

	public GameObject AllTest;
	public GameObject BlackMaskObject;
	
	
	public static string BlackMaskEvent ="blackMaskEvent";
	public override void Init()
	{	
		// Start below reaches the preview state through its key here, so a key and the names its
		// callers pass must match exactly.
		uiStateDict = new Dictionary<string, Dorvotra.UI.UIState>();
		uiStateDict.Add("UIGoldMenu", new UIGoldMenuState());
		uiStateDict.Add("UIMoneyMenu", new UIMoneyMenuState());

		uiStateDict.Add("GameInPreviewObject", new GameInPreviewState());
		uiStateDict.Add("GameInObject", new GameInState());



		uiStateDict.Add("UIPause", new UIPausestate());
		
		uiStateDict.Add("GameLastShowObject", new GameLastShowState());

		uiStateDict.Add("UIUseSummoner", new UIUseSummonerState());

		uiStateDict.Add("GameOver", new GameOverState());
		
		uiStateDict.Add("GamInAttackObject", new GameInAttackState());

		
		uiStateDict.Add("UIGameInBuy", new UIGameInBuyState());
	}



	protected override void Awake()
	{	
		base.Awake();

		NGUITools.SetActive(AllTest, false);
		AllTest.active = true;
	}


	private void OnEnable(){
		SingletonUnity<UIEventHandler>.Instance.RegisterMessage(ProccessMessage);
	}
	
	private void OnDisable(){
		SingletonUnity<UIEventHandler>.Instance.UnRegisterMessage(ProccessMessage);
	}


	private void ProccessMessage(string messageType, params object[] obejcts){
		switch(messageType){
		case "blackMaskEvent":
			// The first argument must be a bool: true shows the mask and false hides it, and with
			// no mask object assigned the message is ignored.
			bool visible = (bool)obejcts[0];
			if(BlackMaskObject!=null){
				NGUITools.SetActive(BlackMaskObject,visible);
			}
			break;
		}
	}
	
	//start	
	void Start () {	
		GoNext("GameInPreviewObject");
	}
	
	public override void Update()
	{
	}
}
