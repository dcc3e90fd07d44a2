/*
 * Runs the lottery wheel screen. On enter or resume it shows either the free-spin panel or the
 * paid-spin panel. A press of the spin button pays with a free spin or 10 of the second coin,
 * picks a prize by weighted chance, and asks the turntable to rotate to that prize's sector. The
 * turntable then calls TurnEnd, which shows the prize dialog, grants the reward and unlocks input,
 * and the dialog's OK refreshes the panels. The fields type and index carry the payment mode and
 * the chosen prize between these steps, while three parallel seven-entry arrays hold each sector's
 * reward kind, amount and weight.
 */
using UnityEngine;
using Dorvotra.UI;

public class UILotteryObject : UIObject 
{
	public TurnTableControl turnTableControl;
	public UILabel NextFreeTimesLabel;
	public GameObject FreeTurnObject;
	public GameObject NeedBuyTurnObject;
	public UILabel BuyConisLabel;
	public UIButton TurnButton;
	
	/// <summary>
	/// Payment mode for the next spin: 0 uses a free spin and 1 charges coins. UpdateState sets it,
	/// and StartTurn also sets it when the free spins run out.
	/// </summary>
	private int type = 0;
	/// <summary>
	/// Prize sector chosen by StartTurn and read later by TurnEnd and AddBouns.
	/// </summary>
	private int index = 0;
	
	public UIWidget[] PointLights;
	public ParticleSystem PlayParticlesSystem;
	/// <summary>
	/// Sector order on the wheel: entry i here, in rewardInfo and in Prob all describe the same
	/// sector, and GetAngel divides the circle by this array's length.
	/// </summary>
	private REWARDTYPE[] rewardType = new REWARDTYPE[] {REWARDTYPE.ANESTHETIC,REWARDTYPE.RELIVE,REWARDTYPE.GOLD,
		REWARDTYPE.ANESTHETIC,REWARDTYPE.MOENY,REWARDTYPE.AUTOSHOT,REWARDTYPE.COOLANT};
	/// <summary>
	/// Amount granted for each sector; for example, index 4 grants 420000 of REWARDTYPE.MOENY.
	/// </summary>
	private int[] rewardInfo = new int[7]{3,2,2,5,420000,2,3};
	/// <summary>
	/// Weights out of 100 (they sum to 100), so each entry is that sector's percent chance in
	/// getRandomIndex.
	/// </summary>
	private int[] Prob = new int[7] {10,10,20,10,20,10,20};
	
	public GameObject CenterContainer;
	
	/// <summary>
	/// Cases 0 and 1 slide the panel in (used by Enter and Resume), and cases 2 and 3 slide it out
	/// (used by PreExit and PreSuspend); each case also toggles the top menu and the black fade to
	/// match.
	/// </summary>
	private void PlayAnim(int type)
	{
		switch (type)
		{
		case 0:    // set in
			CenterContainer.animation.Play("UICenterIn2");
			SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
			SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
			break;
		case 1:
			CenterContainer.animation.Play("UICenterIn");
			SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
			SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
			break;
		case 2:    // set out
			CenterContainer.animation.Play("UICenterOut");
			SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
			SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
			break;
		case 3:
			CenterContainer.animation.Play("UICenterOut2");
			SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
			SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
			break;
		}
	}
	
	
	public override void Enter(UIState state, params object[] objects)
	{
		NGUITools.SetActive (this.gameObject, true);
		SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
		SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
		
		SetTopMenu(objects);
		
		SingletonUnity<UIEventHandler>.Instance.RegisterAction (this.OnDoAction);
		
		Random.seed = (int)Time.time;
		
		// Free-spin data is refreshed before UpdateState so the panel reflects the current free
		// count.
		PlayerDataManager.GetFreeDataTimes();
		
		UpdateState ();
		PlayParticle(false);
		
		PlayAnim (0);

		SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
	}
	
	public override void Resume(UIState state, params object[] objects)
	{
		NGUITools.SetActive (this.gameObject, true);
		SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
		SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
		
		SetTopMenu(objects);
		
		SingletonUnity<UIEventHandler>.Instance.RegisterAction (this.OnDoAction);
		
		Random.seed = (int)Time.time;
		
		PlayerDataManager.GetFreeDataTimes();
		
		UpdateState ();
		PlayParticle(false);
		
		PlayAnim (1);
		
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
	}
	
	public override void PreExit(UIState state, params object[] objects)
	{
		PlayAnim (2);
	}
	
	public override void PreSuspend(UIState state, params object[] objects)
	{
		PlayAnim (3);
	}

	public override void Suspend(UIState state, params object[] objects)
	{
		NGUITools.SetActive (this.gameObject, false);
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(this.OnDoAction);
	}

	public override void Exit (UIState state, params object[] objects)
	{
		NGUITools.SetActive (this.gameObject, false);
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(this.OnDoAction);
		Adunion4Unity.Instance.CloseBanner();
	}
	
	private void PlayParticle(bool isEnable)
	{
		if(PlayParticlesSystem != null)
		{
			if(isEnable)
			{
				PlayParticlesSystem.Play();
			}
			else
			{
				PlayParticlesSystem.Stop();
			}
		}
	}
	
	private void PlayPointLight(bool isEnable)
	{
		// Setting the style to Once lets each light tween finish its current pass and stop instead
		// of looping; the tweens are not disabled outright.
		if(!isEnable)
		{
			for(int i = 0 ; i < PointLights.Length ; i++)
			{
				TweenAlpha tweener = PointLights[i].gameObject.GetComponent<TweenAlpha>();
				
				tweener.style = UITweener.Style.Once;
			}
		}
		else
		{
			for(int i = 0 ; i < PointLights.Length ; i++)
			{
				TweenAlpha tweener = PointLights[i].gameObject.GetComponent<TweenAlpha>();
				tweener.enabled = true;
				tweener.style = UITweener.Style.Loop;
				// All lights restart from the beginning in the same call, so they start the spin
				// together.
				tweener.ResetToBeginning();
			}
		}
	}
	
	private void UpdateState()
	{
		if(PlayerDataManager.GetCurrentFreeTimes() > 0 )
		{
			type = 0;
			NGUITools.SetActive(FreeTurnObject,true);
			NGUITools.SetActive(NeedBuyTurnObject,false);
		}
		else
		{
			NGUITools.SetActive(FreeTurnObject,false);
			NGUITools.SetActive(NeedBuyTurnObject,true);
			
			
			// The price shown here matches the 10 coins that StartTurn charges through
			// UseCoinsTwo.
			BuyConisLabel.text = 10.ToString();
			type = 1;
		}
	}
	
	void TurnEnd()
	{
		// The dialog receives the prize kind and amount for the sector picked in StartTurn, and
		// ClickOk refreshes the panels once it is dismissed.
		SingletonUnity<UIManager>.Instance.OpenDialog("BounsDialog",this.ClickOk,null,1,rewardType[index],rewardInfo[index]);
		
		TurnButton.isEnabled = true;
		
		AddBouns();
		
		// Undoes the locks StartTurn placed on the state, the back button and the spin button.
		getCurrentState().Enable = true;
		SingletonUnity<UITopMenuObject>.Instance.SetBackEnable(true);
		PlayPointLight(false);
		PlayParticle(false);
	}
	
	void ClickOk(object t)
	{
		UpdateState();
	}
	
	void AddBouns()
	{
		switch(rewardType[index])
		{
		case REWARDTYPE.ANESTHETIC:
			PlayerDataManager.AddDrink(rewardInfo[index]);
			break;
		case REWARDTYPE.MOENY:
			PlayerDataManager.AddCoinsOne(rewardInfo[index]);
			break;
		case REWARDTYPE.GOLD:
			PlayerDataManager.AddConisTwo(rewardInfo[index]);
			break;
		case REWARDTYPE.COOLANT:
			PlayerDataManager.AddBattery(rewardInfo[index]);
			break;
		case REWARDTYPE.RELIVE:
			PlayerDataManager.AddSummoner(rewardInfo[index]);
			break;
		case REWARDTYPE.HUNTINGPASS:
			PlayerDataManager.AddEnergy(rewardInfo[index]);
			break;
		case REWARDTYPE.AUTOSHOT:
			PlayerDataManager.AddAutoShot(rewardInfo[index]);
			break;
		}
	}
	
	float GetAngel(int index)
	{
		// With 7 sectors each spans about 51.43 degrees, and the random offset keeps the target at
		// least 5 degrees inside the sector's edges. For index 2 with an offset of 17 the target
		// is 120; if the table sits at 30, the distance is 90 and the result is 1800 + 90 = 1890,
		// which is five extra full turns before settling.
		float sector = 360f / rewardType.Length;
		float tempAngel = index*sector + Random.Range(5f, sector - 5f);
		float tempDistance = tempAngel-turnTableControl.CurrentAngel;
		float endAngel = 3600 - 1800+tempDistance;
		
		return endAngel;
	}
	
	void StartTurn()
	{
		if(type == 1)
		{
			// A negative code means the charge failed, and its negation is passed to the gold menu
			// state.
			int errCode = PlayerDataManager.UseCoinsTwo(10);
			if(errCode < 0)
			{
				GoNextState("UIGoldMenu",-errCode);
				
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent,"gold","lottery");
				
				return;
			}
			
			SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(
				GameManger.FlurryLotteryEvent,
					GameManger.FlurryLotteryJoin,"TRUE");
		}
		else
		{
			// When a free spin uses up the last one, the free-spin data is saved and type switches
			// to paid, so the next press charges coins even before UpdateState runs.
			PlayerDataManager.UseFreeTimes();
			if(PlayerDataManager.GetCurrentFreeTimes() < 1)
			{
				PlayerDataManager.SaveFreeDataTimes();
				type = 1;
			}
		}
		
		SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(
				GameManger.FlurryLotteryEvent,
					GameManger.FlurryLotteryJoin,"FALSE");
		
		// The prize is decided here, before the spin starts; the wheel is only animated toward it.
		index = getRandomIndex();
		// Input stays locked until the turntable calls TurnEnd, which is the only place that
		// unlocks it again.
		TurnButton.isEnabled = false;
		getCurrentState().Enable = false;
		SingletonUnity<UITopMenuObject>.Instance.SetBackEnable(false);

		turnTableControl.StartTurn(GetAngel(index), 8.0f,this.TurnEnd);
		
		PlayPointLight(true);
		PlayParticle(true);
	}
	
	int getRandomIndex()
	{
		// Walks the weights, subtracting each one until the roll falls inside a sector. A roll of
		// 35 becomes 25 after index 0 and 15 after index 1, and since 15 < 20 it selects index 2
		// (2 GOLD).
		int tempSeek = Random.Range(0,100);
		
		int i = 0 ;
		for( i= 0 ; i < Prob.Length ; ++i)
		{
			if(tempSeek < Prob[i])
			{
				break;
			}
			else
			{
				tempSeek -= Prob[i];
			}
		}
		
		// Clamps to the last sector if the roll outlasted every weight; with weights totalling 100
		// and rolls of 0 to 99, this cannot happen.
		if(i == Prob.Length)
			--i;
		

		return i;
	}
	
	public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue)
	{
		if(uiEvent == null)
		{
			return;
		}

		// Only the object named lottery_button_bk reacts; other names are ignored, and so is a
		// null uiEvent.
		switch(uiEvent.gameObject.name)
		{
		case "lottery_button_bk":
			StartTurn();
			break;
		}
	}
}
