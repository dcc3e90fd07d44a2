/*
 * On Awake, attaches the view and infrared components when outside the main scene. Unless
 * performance is Low, it also instantiates the "weaponHouse" prefab under this transform at zero
 * local position and rotation, then attaches the components. On Low it clears lightmaps and turns
 * fog off.
 */
using UnityEngine;

public class MainUIControl : MonoBehaviour {

	string LoadSceneName = "weaponHouse";

	void Awake()
	{
		if(!GameManger.isMainScence())
		{
			LoadScrits();
		}

		if(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() != PerformanceManager.PerformanceLevel.Low)
		{
			GameObject houseObj = Resources.Load(LoadSceneName) as GameObject;
			if(houseObj != null)
			{
				GameObject temp = Instantiate(houseObj) as GameObject;
				temp.transform.parent = transform;
				temp.transform.localPosition = Vector3.zero;
				temp.transform.localEulerAngles = Vector3.zero;

				LoadScrits();
			}
		}
		else
		{
			LightmapSettings.lightmaps = new LightmapData[0];
			if(RenderSettings.fog)
			RenderSettings.fog = false;
		}

	}

	 /// <summary>
	 /// Gets or adds each component, so a second call in the same Awake adds no duplicates; the
	 /// shader type is set again each time.
	 /// </summary>
	 public void LoadScrits()
	 {
		ViewManager mViewManager = gameObject.GetComponent<ViewManager>();
		if (mViewManager == null)
			mViewManager = gameObject.AddComponent<ViewManager>(); // add view manager

		InfraredManager  mInfraredManager = gameObject.GetComponent<InfraredManager>();
		if (mInfraredManager == null)
			mInfraredManager = gameObject.AddComponent<InfraredManager>();
		
		mInfraredManager.mCurrentShader = InfraredManager.ShaderType.Environment;

	 }
}
