/*
 * Sets scene lighting once at Start, and only in the main scene: the culling mask on an attached
 * Light, the ambient color, and fog with the set color and mode only at High performance.
 * SetAmbientColor(false) puts back that main-scene ambient; true applies orginaAmbientColor.
 */
using UnityEngine;

public class LightCullMask : SingletonUnity<LightCullMask> {
	/// <summary>
	/// -1 sets every bit, so by default the light reaches all layers.
	/// </summary>
	public LayerMask mainSceneMask = -1;
	public Color ambientcolor;

	public Color orginaAmbientColor; // recore the origan color

	public Color fogColor = Color.white;
	public FogMode fogMode = FogMode.Exponential;
	
		// Use this for initialization
	void Start () {
		if (GameManger.isMainScence()) {

			Light workLight = GetComponent<Light>();
		
			if ( workLight != null ){
				workLight.cullingMask = mainSceneMask;
			}

			RenderSettings.ambientLight = ambientcolor;
			if(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() == PerformanceManager.PerformanceLevel.High)
			{
				RenderSettings.fog = true;
				RenderSettings.fogColor = fogColor;
				RenderSettings.fogMode = fogMode;
			}
		}
	}

	public void SetAmbientColor(bool open)
	{
		if(!open)
		{
			RenderSettings.ambientLight = ambientcolor;
		}
		else
		{
			RenderSettings.ambientLight = orginaAmbientColor;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
