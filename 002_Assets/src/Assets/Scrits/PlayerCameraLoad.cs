/*
 * In the main scene it copies its Skybox material into RenderSettings and destroys itself;
 * elsewhere it instantiates "UI Root" and destroys that when it is itself destroyed.
 */
using UnityEngine;

public class PlayerCameraLoad : MonoBehaviour {

	private GameObject obj;

	void Awake()
	{
		if(GameManger.isMainScence())
		{
			gameObject.active = false;
			Skybox skyboxObj = gameObject.GetComponent<Skybox>();
			if( skyboxObj != null)
			{
				RenderSettings.skybox = skyboxObj.material;
			}
			Destroy(gameObject);
		}
		else
		{
			obj = Instantiate(Resources.Load("UI Root")) as GameObject;
		}
	}

	void OnDestroy()
	{
		if(obj != null)
			Destroy(obj);
	}
}
