using UnityEngine;

public class ScaleUI : MonoBehaviour {

	void Awake()
	{
		// Scale follows aspect ratio: 1920x1080 gives about 1.067 on each axis.
		transform.localScale = Vector3.one * ((float)Screen.width/(float)Screen.height) * 0.6f;
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
