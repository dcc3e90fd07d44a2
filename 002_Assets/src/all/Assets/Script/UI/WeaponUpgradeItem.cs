/*
 * One row in a weapon upgrade list, with a name and a selection flag. InitItem stores the index
 * and the UIWeaponUpgradeObject and subscribes SelectIndex to its selectIndex delegate. A click
 * sends the index to FinishSelect, and the broadcast shows the flag only on the matching row.
 * OnDisable removes the subscription.
 */
using UnityEngine;

public class WeaponUpgradeItem : MonoBehaviour {

	public UILabel UpdateValueLabel;
	public UILabel TargetValueLabel;	
	public UILabel ItemNameLabel;
	
	public GameObject SelectFlagObject;
	
	private UIWeaponUpgradeObject uiWeaponUpgradeObjectScript;
	
	private int currentIndex=-1;
	// Use this for initialization
	public void InitItem(int index,string name,UIWeaponUpgradeObject script)
	{
		currentIndex=index;
		ItemNameLabel.text=name;
		
		NGUITools.SetActive(SelectFlagObject,false);  
		
		uiWeaponUpgradeObjectScript =script;
		uiWeaponUpgradeObjectScript.selectIndex+=new UIWeaponUpgradeObject.SelectIndex(SelectIndex);

	}
	public void SelectIndex(int index)
	{
		// Each subscribed row gets the same index, so at most one row shows its flag.
		if(currentIndex==index)
		{
			NGUITools.SetActive(SelectFlagObject,true);	
		}
		else
		{
			NGUITools.SetActive(SelectFlagObject,false);		
		}
	}
	void Start () {
		
	}
	
	void OnDisable()
	{
		if(uiWeaponUpgradeObjectScript!=null)
		{
			uiWeaponUpgradeObjectScript.selectIndex-=new UIWeaponUpgradeObject.SelectIndex(SelectIndex);
		}
			
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		uiWeaponUpgradeObjectScript.FinishSelect(currentIndex);
	}
}
