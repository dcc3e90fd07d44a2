/*
 * Shows an in-game purchase prompt for one of three consumables, paid with one of two currencies.
 * The state class below forwards its lifecycle calls to the UI object under the root name. That
 * object reads the product type from the first argument, hides the weapon and sets the pause time
 * scale through InitShow. A buy spends currency, grants one unit, schedules the matching use call
 * on the in-game UI and returns to the previous state. If the payment fails, it opens the top-up
 * menu for that currency instead.
 */
using UnityEngine;



public class UIGameInBuyObject : UIObject {

	/// <summary>
	/// Product shown: 0 is stun grenade, 1 is coolant and 2 is aim&amp;shoot; the initial -1 makes
	/// ClickBuy buy nothing and only go back.
	/// </summary>
	private int currentTyp = -1;


	public UISprite iconSprite;
	public UISprite moneyIconSprite;
	
	public UILabel showInfoLable;

	public UILabel showInfoDetailInfoLabel;

	public UILabel priceLabel;

	public UILabel titleLabel;

	/// <summary>
	/// Set by InitShow together with the price label, so the amount charged matches the price
	/// displayed.
	/// </summary>
	private int currentPrice;

	private int type;

	//sight相关
	private float sightAlpha;
	private bool visible;
		

	public override void Enter (Dorvotra.UI.UIState state, params object[] objects) {
		NGUITools.SetActive(gameObject, true);
		

		SetTopMenu(objects);
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		// With no arguments, the type from the previous opening is kept; the first argument must
		// be a boxed int.
		if(objects.Length > 0){
			type = (int)objects[0];
					}	
		InitShow(type);
		sightAlpha = SingletonDontDestoryUnity<GameManger>.Instance.Player.Weapon.CurrentSightReticle.Alpha;
		visible = SingletonDontDestoryUnity<GameManger>.Instance.Player.WeaponVisbile;
		// The weapon stays hidden while the prompt is shown; Exit and Suspend turn it back on when
		// returning to the in-game state.
		SingletonDontDestoryUnity<GameManger>.Instance.Player.SetWeaponVisual(false);

		SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
	}

	public override void Resume (Dorvotra.UI.UIState state, params object[] objects) {
		NGUITools.SetActive(gameObject,true);

		SetTopMenu(objects);
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		if(objects.Length > 0){
			type = (int)objects[0];
					}
	
		InitShow(type);

		sightAlpha = SingletonDontDestoryUnity<GameManger>.Instance.Player.Weapon.CurrentSightReticle.Alpha;
		visible = SingletonDontDestoryUnity<GameManger>.Instance.Player.WeaponVisbile;
		SingletonDontDestoryUnity<GameManger>.Instance.Player.SetWeaponVisual(false);

		SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
	}
	
	public override void Exit (Dorvotra.UI.UIState state, params object[] objects) {
		NGUITools.SetActive(gameObject,false);
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
		

		// Weapon visibility is restored only when leaving for the in-game state. With a scope-type
		// sight and the scope enabled it stays hidden, and the reticle alpha becomes 0 with the
		// scope enabled and 1 otherwise.
		if(state is GameInState){
			Player player = SingletonDontDestoryUnity<GameManger>.Instance.Player;

			if((player.Weapon.CurrentWeaponData.sightType == Sight.SightType.Scope) && player.Weapon.IsScopeEnable){

			}else{
				player.SetWeaponVisual(true);
			}
			if(player.Weapon.IsScopeEnable){
				player.SetWeaponSightReticleAlpha(0);
			}else{
				player.SetWeaponSightReticleAlpha(1);
			}
		}
	}
	
	public override void Suspend (Dorvotra.UI.UIState state, params object[] objects) {
		NGUITools.SetActive(gameObject,false);
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);


		// The same restoring steps as Exit, for when this prompt is covered by the in-game state.
		if (state is GameInState)
		{
			Player player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
			if ((player.Weapon.CurrentWeaponData.sightType == Sight.SightType.Scope) && player.Weapon.IsScopeEnable)
			{

			}
			else
			{
				player.SetWeaponVisual(true);
			}
			if (player.Weapon.IsScopeEnable)
			{
				player.SetWeaponSightReticleAlpha(0);
			}
			else
			{
				player.SetWeaponSightReticleAlpha(1);
			}
		}
	}

	public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue){
		if( uiEvent == null )
			return;
		
		// Buttons are matched by their GameObject name, so renaming a button in the scene
		// disconnects it from its handler.
		string eventName = uiEvent.gameObject.name;
		
		switch ( eventName ) {
			case "ButtonTwo_buy_use":
			{
				ClickBuy();
			}
			break;
			case "ButtonOne":                  // 退
			{
				GoNextState("GameInObject");
			}
			break;
			
		}
		
	}

	/// <summary>
	/// Types 0 and 1 are paid with UseCoinsOne (cash icon) and type 2 with UseCoinsTwo (gold-coin
	/// icon).
	/// </summary>
	public void ClickBuy(){
		LevelData data = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData; 
		if(currentTyp == 0){
			int result = PlayerDataManager.UseCoinsOne(currentPrice);
			// A negative result is treated as a failed payment, and its magnitude goes to the
			// top-up menu: for example, a result of -100 passes 100 to UIMoneyMenu, and the return
			// skips BackState.
			if(result < 0){
				GoNextState("UIMoneyMenu", -result);
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "money", "game_in_drink");
				return;
			}
					
			PlayerDataManager.AddDrink(1);

			
			// The use call is deferred by 0.1 seconds, so it runs after this method has added the
			// item and called BackState.
			SingletonUnity<UIEventHandler>.Instance.DelayHandle(() =>{
				GameInObject obj = 	SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
				obj.ClickUseDrink();
			},0.1f);
			
			SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryDrinkGameInBuy, data.LevelName);
						
		}
		else if(currentTyp == 1){
			int result = PlayerDataManager.UseCoinsOne(currentPrice);
			if(result < 0){
				GoNextState("UIMoneyMenu",-result);
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "money", "game_in_battery");

				return;
			}
			PlayerDataManager.AddBattery(1);

			
			SingletonUnity<UIEventHandler>.Instance.DelayHandle(() =>{
				GameInObject obj = 	SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
				obj.ClickUseBattery();
			},0.1f);
			
			
			
			SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryBatteryGameInBuy, data.LevelName);

			
		}
		else if(currentTyp == 2){
			int result = PlayerDataManager.UseCoinsTwo(currentPrice);
			if(result < 0){
				GoNextState("UIGoldMenu",-result);
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "game_in_autoshot");
				return;
			}

			// Here the use call is scheduled before AddAutoShot, but the delay still lets the add
			// and BackState run first.
			SingletonUnity<UIEventHandler>.Instance.DelayHandle(() =>{
				GameInObject obj = 	SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
				obj.ClickUseAutoShot();
			},0.1f);
			
			PlayerDataManager.AddAutoShot(1);
			SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryAutoShotingGameInBuy, data.LevelName);

			
		}		
		// Reached after a successful buy, or when no product type matched.
		BackState();
	}	
	
	
	/// <summary>
	/// Fills the prompt from data written into the code for each type. A type other than 0, 1 or 2
	/// leaves the labels as they were but still resizes the currency icon and changes the time
	/// scale.
	/// </summary>
	private void InitShow(int type){
		currentTyp = type;
		if(type == 0){
			moneyIconSprite.spriteName = "UI_Mainmenu_cash";
			titleLabel.text = "Stun Grenade";
			iconSprite.spriteName = "UI_icon_sleep";		
			currentPrice = 350;
			priceLabel.text = 350.ToString();
			showInfoLable.text = "You don't have any Stun Grenades left.";
			showInfoDetailInfoLabel.text = "Stun Grenade is designed to make a loud noise to make animals dizzy.";
		}
		else if(type == 1){
			moneyIconSprite.spriteName = "UI_Mainmenu_cash";	
			titleLabel.text = "Efficient Coolant";



			iconSprite.spriteName = "UI_icon_coolant";		
			currentPrice = 250;
			priceLabel.text = 250.ToString();
			showInfoLable.text = "You don't have any Efficient Coolant left.";
			showInfoDetailInfoLabel.text = "Efficient Coolant can instantly cool your overheated TVG and make Thermal Vision available immediately.";
		}
		else if(type == 2){
			moneyIconSprite.spriteName = "UI_Mainmenu_Goldcoin";		
			titleLabel.text = "Aim&Shoot";
			
			
			
			iconSprite.spriteName = "UI_icon_zidong";		
			currentPrice = 18;
			priceLabel.text = 18.ToString();
			showInfoLable.text = "You don't have any Aim&Shoot left.";
			showInfoDetailInfoLabel.text = "Automaticly lock the target, then shoot.";	
			
			
			
			
		}
		moneyIconSprite.MakePixelPerfect();
		
		// Sets the time scale to the game's pause scale each time a product is shown.
		Time.timeScale = GameManger.gamePauseScale;
	}
	
}


/// <summary>
/// Forwards state changes to the UI object named UIGameInBuy; Resume reuses Enter and Suspend
/// reuses Exit, so resuming reruns the full opening.
/// </summary>
public class UIGameInBuyState : Dorvotra.UI.UINormalState {
    private string rootObjectName = "UIGameInBuy";  
	public override string Key()
	{
		return "UIGameInBuy";
	}
	
	public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
	}
	
	public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
	}
	
	public override void Resume(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state,objects);
	}
	
	public override void Suspend(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
	}
}
