/*
 * Shows a reusable yes/no dialog whose title, message, button labels and yes-button position
 * depend on an integer mode passed as the first open argument. Mode 0 is a download-retry prompt.
 * Mode 1 reads a LevelManager.FailureType from the second argument and shows a matching hint.
 * Either button calls the caller's callback with 0 and then closes, which fires the close callback
 * and hides the object. In mode 1, yes then queues a store or upgrade screen on the GameManger
 * singleton, passing a parameter list built from the stored failure type.
 */
using UnityEngine;
using System.Collections.Generic;

public class YesOrNoDialog : Dialog {
	public UILabel UITitleNameLabel;
	public UILabel UIOkNameLabel;
	public UILabel UICancelNameLabel;

	public UILabel UIInfoLabel;
	
	public GameObject CancelButtonObject;

	public GameObject YesButtonObject;


	private System.Action<object> TheYes;
	private System.Action<object> TheCancel;
	private System.Action<Dialog> TheClose;


	/// <summary>
	/// Starts at -1 until OpenDialog sets it; ClickYes only routes to another screen when it is 1.
	/// </summary>
	private int type=-1;
	
	/// <summary>
	/// Only assigned in mode 1, so it keeps a stale value otherwise, but ClickButton only reads it
	/// when type is 1.
	/// </summary>
	private LevelManager.FailureType failureType;


	public override void OpenDialog (System.Action<Dialog> Close, System.Action<object> Yes, System.Action<object> No, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);
		TheYes =Yes;
		TheCancel =No;
		TheClose=Close;
		
		// objects[0] must unbox to int: an empty array throws IndexOutOfRangeException and a
		// different boxed type throws InvalidCastException.
		type =(int)objects[0];
		
		InitDialog(type,objects);
	}
	private void InitDialog(int type,params object[] objects)
	{
			// Re-enabled on every open because some failure types hide the cancel button and the
			// same object is reused.
			CancelButtonObject.SetActiveRecursively(true);
			switch(type)
			{
				case 0:
					UITitleNameLabel.text="DOWNLOAD FAILED";
					// Two-button layouts put the yes button at local x 117.1, while single-button
					// layouts centre it at x 0; only x changes, y and z are kept.
					Vector3 localpostion=YesButtonObject.transform.localPosition;
					localpostion.x=117.1f;
					YesButtonObject.transform.localPosition =localpostion;
				
					UIInfoLabel.text="Download failed due to network error.Please check your Internet connection and retry.";
					UIOkNameLabel.text="Retry";
					UICancelNameLabel.text="Cancel";	
					break;
				case 1:
					// objects[1] is unboxed to int before the enum cast, so callers pass the
					// failure type as an int (or a boxed enum with an int underlying type).
					failureType =(LevelManager.FailureType)(int)objects[1];
		
					InitFaulureType(failureType);
					break;
	
			}	
	}
	
	//初始化失败弹出框显示
	private void InitFaulureType(LevelManager.FailureType type)
	{
		switch(type)
		{
			case LevelManager.FailureType.WEAPON_TYPE:
				UITitleNameLabel.text="Notice!";
				Vector3 localpostion=YesButtonObject.transform.localPosition;
				localpostion.x=117.1f;
				YesButtonObject.transform.localPosition =localpostion;
				
				UIInfoLabel.text="Oops, seems like your gear is not suitalbe for this hunt. Try to change your gear!";
				UIOkNameLabel.text="New Weapon";
				UICancelNameLabel.text="NO";	
				break;
			case LevelManager.FailureType.WEAPON_UPGRADE:
				UITitleNameLabel.text="Notice!";
				localpostion=YesButtonObject.transform.localPosition;
				localpostion.x=117.1f;
				YesButtonObject.transform.localPosition =localpostion;
			
				UIInfoLabel.text="Oops, your gun is short of fire. Upgrade gear to optimize for perfomance and get passed easily.";
				UIOkNameLabel.text="Weapon Upgrade";
				UICancelNameLabel.text="NO";
				break;
			case LevelManager.FailureType.VISION_TYPE:
				UITitleNameLabel.text="Notice!";
				localpostion=YesButtonObject.transform.localPosition;
				localpostion.x=117.1f;
				YesButtonObject.transform.localPosition =localpostion;
			
				UIInfoLabel.text="Hunter, seems like the old TVG is not suitable for your hunting safari, come and see our new supplies.";
				UIOkNameLabel.text="New Goggles";
				UICancelNameLabel.text="NO";
				break;
			case LevelManager.FailureType.VISION_UPGRADE:
				UITitleNameLabel.text="Notice!";
				localpostion=YesButtonObject.transform.localPosition;
				localpostion.x=117.1f;
				YesButtonObject.transform.localPosition =localpostion;
			
				UIInfoLabel.text="Oh, your goggles seems to be under demanding. Go for an update!";
				UIOkNameLabel.text="Goggles Upgrade";
				UICancelNameLabel.text="No";
				break;
			case LevelManager.FailureType.SHOOT_TARGET:
				// SHOOT_TARGET, SHOOT_POSITION and ABILITY hide cancel and centre yes, leaving a
				// single OK button.
				CancelButtonObject.SetActiveRecursively(false);
				UITitleNameLabel.text="Notice!";
				localpostion=YesButtonObject.transform.localPosition;
				localpostion.x=0;
				YesButtonObject.transform.localPosition =localpostion;
	
				UIInfoLabel.text="Um, you are not aiming for what we need. Seek for your objective more carefully and fire with a fatal shot!";
				UIOkNameLabel.text="OK";
				UICancelNameLabel.text="OK";
				break;
			case LevelManager.FailureType.SHOOT_POSITION:
				CancelButtonObject.SetActiveRecursively(false);
				UITitleNameLabel.text="Notice!";
			
				localpostion=YesButtonObject.transform.localPosition;
				localpostion.x=0;
				YesButtonObject.transform.localPosition =localpostion;
				LevelData data=SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
				// Needs the current level's organ name to build the message.
				if(!string.IsNullOrEmpty(data.OrgameName))
				{
					string desc= "Oh, read the mission request more carefully. You are aiming for the "+data.OrgameName+" of your prey.";
					UIInfoLabel.text=desc;
					UIOkNameLabel.text="OK"; 
					UICancelNameLabel.text="OK";
				}
				else
				{
					// With no organ name the dialog dismisses itself at once, calling the no
					// callback and the close callback before OpenDialog returns.
					ClickCancel();
				}
				break;
			case LevelManager.FailureType.ABILITY:
				CancelButtonObject.SetActiveRecursively(false);
				UITitleNameLabel.text="Notice!";
	
				localpostion=YesButtonObject.transform.localPosition;
				localpostion.x=0;
				YesButtonObject.transform.localPosition =localpostion;
	
				UIInfoLabel.text="Hmm, why not try to use props? Your hunt will be easier with Anesthetic Projectile , Coolant and Aim&Shoot.";
				UIOkNameLabel.text="OK";
				UICancelNameLabel.text="OK";
				break;
			case LevelManager.FailureType.CAR_UPGRADE:
				UITitleNameLabel.text="Notice!";
				localpostion=YesButtonObject.transform.localPosition;
				localpostion.x=117.1f;
				YesButtonObject.transform.localPosition =localpostion;
			
				UIInfoLabel.text="Hmm, a vehicle with optimized performance could be a better parter.Try to upgrade the auto parts.";
				UIOkNameLabel.text="Truck Upgrade";
				UICancelNameLabel.text="NO";
				break;
		}
	}
	
	/// <summary>
	/// Maps the failure type to a screen: WEAPON_TYPE and VISION_TYPE open UIStore with the
	/// required class and rank ids, while WEAPON_UPGRADE, VISION_UPGRADE and CAR_UPGRADE open
	/// UIWeaponUpgrade with 0, 1 or 2 followed by the current level data. Other types schedule
	/// nothing.
	/// </summary>
	private void ClickButton()
	{
		List<object> list=new List<object>();
		LevelManager manager=SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
		switch(failureType)
		{
			case LevelManager.FailureType.WEAPON_TYPE:		
				list.Add(manager.NeedWeaponClassId);
				list.Add(manager.NeedWeaponClassRankId);
					
				SingletonDontDestoryUnity<GameManger>.Instance.SetNext("UIStore",list);
				break;
			case LevelManager.FailureType.WEAPON_UPGRADE:		
				list.Add(0);
				list.Add((object)manager.CurrentLevelData);				
				SingletonDontDestoryUnity<GameManger>.Instance.SetNext("UIWeaponUpgrade",list);
				break;
			case LevelManager.FailureType.VISION_TYPE:				
				list.Add(manager.NeedWeaponClassId);
				list.Add(manager.NeedWeaponClassRankId);
				SingletonDontDestoryUnity<GameManger>.Instance.SetNext("UIStore",list);
				break;
			case LevelManager.FailureType.VISION_UPGRADE:			
				list.Add(1);
				list.Add((object)manager.CurrentLevelData);		
				SingletonDontDestoryUnity<GameManger>.Instance.SetNext("UIWeaponUpgrade",list);
				break;
			case LevelManager.FailureType.CAR_UPGRADE:				
				list.Add(2);
				list.Add((object)manager.CurrentLevelData);
				SingletonDontDestoryUnity<GameManger>.Instance.SetNext("UIWeaponUpgrade",list);
				break;	
		}
	}
	
	public void ClickCancel()
	{
		// Both buttons pass 0 as the callback argument, whichever button was pressed.
		if(TheCancel!=null)
			TheCancel(0);
		CloseDialog();
	}
	public void ClickYes()
	{
		if(TheYes!=null)
			TheYes(0);
		CloseDialog();
		// Runs after CloseDialog, so the close callback has already fired before the next screen
		// is set.
		if(type==1)
		{
			ClickButton();
		}
	}
	/// <summary>
	/// Calls the close callback with this dialog before hiding it, so the callback still sees the
	/// object active.
	/// </summary>
	public override void CloseDialog ()
	{ 
		if(TheClose!=null)
			TheClose(this);
	  	NGUITools.SetActive(this.gameObject,false);   
	}
}
