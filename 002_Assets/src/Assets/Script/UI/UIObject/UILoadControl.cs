/*
 * Sets up a scene's rendering according to the device performance level when it awakes. Outside
 * the main scene it also spawns the shared game scripts prefab and attaches view and infrared
 * managers, reusing ones already present.
 */
using UnityEngine;

public class UILoadControl : MonoBehaviour {

	public PerformanceManager.PerformanceLevel NeedLevel = PerformanceManager.PerformanceLevel.Medium;
	public string currentSceneName = string.Empty;
	private string suffix = "_res";

	void Awake () {

		if(!GameManger.isMainScence()){
			LoadScrits();
		}

		// At a non-zero level, the scene's resource prefab is loaded from
		// SceneRes/<currentSceneName>_res and placed at this object's origin. At level zero,
		// lightmaps are cleared, fog is turned off and ambient light is doubled by adding it to
		// itself; for example, a grey of 0.2 becomes 0.4.
		if(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() != 0)
		{
			if(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() == PerformanceManager.PerformanceLevel.Low && RenderSettings.fog){
				RenderSettings.fog = false;
			}
			GameObject obj = Resources.Load( "SceneRes/"+currentSceneName+suffix ) as GameObject;
			if (obj != null)
			{
				
				
				GameObject prefab = Instantiate(obj) as GameObject;
				prefab.transform.parent = transform;
				prefab.transform.localPosition = Vector3.zero;
				prefab.transform.localEulerAngles = Vector3.zero;
				
				
				
			}
		}else{
			LightmapSettings.lightmaps = new LightmapData[]{};
			if(RenderSettings.fog){
				RenderSettings.fog = false;
			}

			RenderSettings.ambientLight += RenderSettings.ambientLight;
		}
		
	}
	
	public void LoadScrits(){
		GameObject gameScripts = null;
		if(gameScripts == null){
			gameScripts = Instantiate(Resources.Load("GameScripts")) as GameObject;
		}
		ViewManager vm = gameObject.GetComponent<ViewManager>();
		if(vm == null){
			vm = gameObject.AddComponent<ViewManager>();
		}

		InfraredManager infraredManager = gameObject.GetComponent<InfraredManager>();
		if(infraredManager == null){
			infraredManager = gameObject.AddComponent<InfraredManager>();
		}
		infraredManager.mCurrentShader = InfraredManager.ShaderType.Environment;
	}
}
