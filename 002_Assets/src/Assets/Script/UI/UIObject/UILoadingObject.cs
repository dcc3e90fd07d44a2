/*
 * Shows a loading screen whose tip label is filled on Enter and whose tips texture slides and
 * fades in a loop on every frame.
 */
using UnityEngine;

public class UILoadingObject : UIObject {
	
	private float time = 0f;
	

	
	private float startTime = 0;
	
	
	public UIAnchor currentAnchor;

	public UITexture LoadTipsTexture;
	

	public UILabel helpTipsLable;	//帮助提示
	
		
	private void ShowDownLoading(){
		// Time advances at half real speed, so one slide cycle lasts 2 real seconds. The offset
		// runs from -0.33 to 0.33. Alpha rises over the first fifth of the cycle and falls over
		// the last; for example, f 0.1 gives alpha 0.5.
		time += (Time.realtimeSinceStartup-startTime)*0.5f;
		startTime = Time.realtimeSinceStartup;
		Vector2 anchorVec = currentAnchor.relativeOffset;
		float f = Mathf.Repeat(time,1);
		anchorVec.x= Mathf.Lerp(-0.33f, 0.33f,f);
		currentAnchor.relativeOffset = anchorVec;
		if(f<= 0.2f){
			LoadTipsTexture.alpha = f*5;
		}
		
		else if(f >= 0.8f){
			LoadTipsTexture.alpha = (1-f)*5;
		}
	}
	
	void Update () {
		ShowDownLoading();
	}
	
	public override void Enter (Dorvotra.UI.UIState state, params object[] objects) {
		NGUITools.SetActive(gameObject, true);
		time = 0;
		startTime = PlayerDataManager.loadingStartTime;

		TipsData data = DataManager.GetTipsData(true);
		
 
		helpTipsLable.text = data.Content;
	}
	
	public override void Exit (Dorvotra.UI.UIState state, params object[] objects) {
		NGUITools.SetActive(gameObject, false);
		
		Screen.sleepTimeout = 60;
	}
}
