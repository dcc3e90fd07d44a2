/*
 * Shows one weapon entry in a store list: its name, an owned/equipped/discount badge, a selection
 * flag, and a particle effect for discounted weapons. InitWeaponItem stores the index, the data
 * and the UIStoreObject, then subscribes UpdateState and SelectIndex to the store's delegates;
 * OnDisable removes them. A click sends the index to FinishSelect, and the store's selectIndex
 * broadcast turns the flag on only for the matching item. LateUpdate plays the particles only
 * while isSpecialOffer is set and the effect is visible in the parent panel.
 */
using UnityEngine;
using System.Collections;

public class WeaponStoreItem : MonoBehaviour {

    private WeaponData currentWeaponData;
    private UIStoreObject uiStoreObectScript;
	
	public GameObject SelectFlagObject;
	public UILabel WeaponNameLabel;
	public UILabel WeaponStateLabel;
	public UISprite WeaponStateBkSprite;
	public UILabel WeaponAreaLabel;
	public ParticleSystem particleSystem;
	
	private int currentIndex=-1;
	
	private UIPanel clipPanel;
	
	private bool isSpecialOffer;
	
	public void InitWeaponItem(int index,WeaponData weaponData,UIStoreObject script)
    {
         currentIndex =index;
         currentWeaponData=weaponData;
         uiStoreObectScript =script;
        
		
		WeaponNameLabel.text=weaponData.weaponDisplayName;

		NGUITools.SetActive(SelectFlagObject,false);

		// A state above zero means owned, and owned wins over any discount.
		if(PlayerDataManager.GetWeaponState(weaponData.tableName)>0)
		{
			isSpecialOffer =false;
			if(PlayerDataManager.GetCurrentUseWeapon()==weaponData.tableName)
			{
				WeaponStateBkSprite.spriteName="EF_equiped";
				WeaponStateBkSprite.alpha=1;
				WeaponStateLabel.text="Equiped";
			}
			else
			{
				WeaponStateBkSprite.spriteName="EF_owned";
				WeaponStateBkSprite.alpha=1;
				WeaponStateLabel.text="Owned";
			} 
		}//已拥有
		else if(weaponData.discountType>-1)
		{
			isSpecialOffer =true;
			WeaponStateBkSprite.spriteName="EF_saleoff";
			WeaponStateBkSprite.alpha=1;
			// discountAmount is the fraction of the price paid: 0.7 gives 1-0.7 = 0.3, which p0
			// shows as about 30% (spacing follows the culture), followed by " OFF".
			WeaponStateLabel.text=(1-weaponData.discountAmount).ToString("p0")+" OFF";

			particleSystem.Play();
		}//打折
		else
		{
			isSpecialOffer =false;
			WeaponStateLabel.text=string.Empty;
			WeaponStateBkSprite.alpha=0.05f;
		}
		
        // The handlers are added on each call and removed only in OnDisable.
        uiStoreObectScript.updateShowState+=new UIStoreObject.UpdateShowState(UpdateState);
		uiStoreObectScript.selectIndex+=new UIStoreObject.SelectIndex(SelectIndex);
		NGUITools.MarkParentAsChanged(this.gameObject);
	
	}
	
	IEnumerator NextFrame()
	{
		yield return null;

		NGUITools.MarkParentAsChanged(WeaponStateBkSprite.gameObject);
		WeaponStateLabel.Invalidate(false);
		
		yield break;
	}
	
	/// <summary>
	/// Same three-way choice as InitWeaponItem, so the badge follows the saved state whenever the
	/// store invokes updateShowState.
	/// </summary>
	public void UpdateState()
	{
		if(PlayerDataManager.GetWeaponState(currentWeaponData.tableName)>0)
		{
			isSpecialOffer =false;
			if(PlayerDataManager.GetCurrentUseWeapon().Equals(currentWeaponData.tableName))
			{
				WeaponStateBkSprite.alpha=1;
				WeaponStateBkSprite.spriteName="EF_equiped";
				WeaponStateLabel.text="Equiped";
			}
			else
			{
				WeaponStateBkSprite.alpha=1;
				WeaponStateBkSprite.spriteName="EF_owned";
				WeaponStateLabel.text="Owned";
			} 
		}//已拥有
		else if(currentWeaponData.discountType>-1)
		{
			isSpecialOffer =true;
			WeaponStateLabel.text=(1-currentWeaponData.discountAmount).ToString("p0")+" OFF";
			WeaponStateBkSprite.alpha=1;
			WeaponStateBkSprite.spriteName="EF_saleoff";
			particleSystem.Play();
		}//打折
		else
		{
			isSpecialOffer =false;
			WeaponStateLabel.text=string.Empty;
			WeaponStateBkSprite.alpha=0.05f;
		}
		NGUITools.MarkParentAsChanged(this.gameObject);
	}
	
	
	void OnDisable()
	{
		if(uiStoreObectScript!=null)
		{
			uiStoreObectScript.updateShowState-=new UIStoreObject.UpdateShowState(UpdateState);
			uiStoreObectScript.selectIndex-=new UIStoreObject.SelectIndex(SelectIndex);
		}    
    }
	
	//是否需要播放糖果特效，是否需要设置根据当前武器运行状态所定
	//For Enable ParticalSystem Render Mode, especially for weapons's specialOffer
	public void SetPlayParticleSystem(bool enable)
	{
		// Disabling only clears the flag, and LateUpdate stops and clears the particles on its
		// next run. Enabling works the flag out again, so an owned weapon still gets no particles.
		if(enable==false)
		{
			isSpecialOffer=false;
		}
		else {
			UpdateState();
		}
	}
	
	void LateUpdate()
	{
		//仅仅在显示范围内的才会播放粒子系统
		//Play ParticleSystem for weapons existing in the ScrollView
		if(clipPanel==null)
		{
			// Found once and cached; a UIPanel must exist among the parents, or IsVisible below
			// has nothing to call on.
			clipPanel=NGUITools.FindInParents<UIPanel>(gameObject);
		}
		
		Vector3 weaponStatePos=particleSystem.transform.position;
		
		// Checks the effect's world position against the panel's visible area, so items scrolled
		// out of view stop their effect.
		if(clipPanel.IsVisible(weaponStatePos)&&isSpecialOffer)
		{
			if(particleSystem.isPlaying==false)
			{
				particleSystem.Play ();			
			}	
		}
		else {
			if(particleSystem.isPlaying==true)
			{
				particleSystem.Stop();
				particleSystem.Clear();
				
			}			
		}
	}
	void Update () {
	
	}
	
	void OnClick()
	{
		uiStoreObectScript.FinishSelect(currentIndex);
	}
	public void SelectIndex(int index)
	{
		// currentIndex stays -1 until InitWeaponItem runs, so it never matches a non-negative
		// index.
		if(index==currentIndex)
		{
			NGUITools.SetActive(SelectFlagObject,true);	
		}
		else
		{
			NGUITools.SetActive(SelectFlagObject,false);		
		}
	}
}
