using UnityEngine;

public class RotationFlash : MonoBehaviour {
	
	public float speed = -180.0f;
	private Transform tempTransform;

	// Use this for initialization
	void Start () {
		tempTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
			// Turns speed degrees per second about z; the default -180 is half a turn per second.
			tempTransform.Rotate(Vector3.forward * Time.deltaTime * speed);
	}
}
