using UnityEngine;

public class PlayAnimSpeedControl : MonoBehaviour {

	// Use this for initialization
	void Start () {

		foreach(AnimationState animState in animation)
		{
			// Dividing by timeScale keeps clips at real-time speed: timeScale 0.5 gives speed 2.
			// Set once in Start only.
			animState.speed = 1.0f/Time.timeScale;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
