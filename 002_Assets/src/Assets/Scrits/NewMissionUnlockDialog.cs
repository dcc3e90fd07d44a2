/*
 * Shows the preview image of a newly unlocked region. OpenDialog expects the region name in
 * objects[0]. UpdateTexture builds the asset name, for example "forest" → "forest_scence_show",
 * loads the asset if needed, takes the texture of that name, then unloads. ClickYes, or any press,
 * confirms and closes.
 */
using UnityEngine;
using System;

public class NewMissionUnlockDialog : Dialog {
	
	public UITexture textureObj;
	
	private Action<object> TheYes;
	private Action<object> TheCancel;
	private Action<Dialog> TheClose;
	
	private string regionName = string.Empty;
	private string regionSuffixName = "_scence_show";
	
	void UpdateTexture()
	{
		string loadScenceShow = regionName + regionSuffixName;
		AssetBase ab = SingletonDontDestoryUnity<AssetManager>.Instance.GetAsset(loadScenceShow);
		// When no asset matches, the texture from the last opening stays.
		if(ab != null)
		{
			if(!ab.IsLoad)
				ab.Load();
			
			Texture temptex = ab.LoadAsset(loadScenceShow) as Texture;
			textureObj.mainTexture = temptex;
			
			ab.UnLoad(false);
		}
	}
	
	public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
	{
		NGUITools.SetActive(gameObject, true);
		TheYes = Yes;
		TheCancel = No;
		TheClose = Close;
		
		regionName = (string)objects[0];
		UpdateTexture();
	}
	
	public void ClickYes()
	{
		if (TheYes != null)
			TheYes(0);
		CloseDialog();
	}
	
	public override void CloseDialog()
	{
		if (TheClose != null)
			TheClose(this);
		NGUITools.SetActive(gameObject, false);
	}
	
	void OnPress(bool pressed)
	{
		ClickYes();
	}
}
