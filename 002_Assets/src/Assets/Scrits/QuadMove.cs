/*
 * Moves the object clockwise around the sprite's four local corners at speed units per second.
 * Start begins at corners[1], then it goes right to [2], down to [3], left to [0] and up to [1].
 * type holds the current leg.
 */
using UnityEngine;

public class QuadMove : MonoBehaviour {

	Vector3[] corners;
	int type = 0;
	Vector3 currentPos;

	public UISprite spriteParent;
	public float speed = 100;

	public void InitPos(Vector3[] fourPos)
	{
		corners = fourPos;
		currentPos = corners[1];
	}
	// Use this for initialization
	void Start () {

		InitPos(spriteParent.localCorners);

	}
	
	// Update is called once per frame
	void Update () {
	
		switch(type)
		{
		case 0:
			currentPos.x += Time.deltaTime * speed;
			if(currentPos.x > corners[2].x)
			{
				// An overshoot snaps to the corner exactly, so drift never builds up over laps.
				currentPos = corners[2];
				type++;
			}
			break;
		case 1:
			currentPos.y -= Time.deltaTime * speed;
			if(currentPos.y < corners[3].y)
			{
				currentPos = corners[3];
				type++;
			}
			break;
		case 2:
			currentPos.x -= Time.deltaTime * speed;
			if(currentPos.x < corners[0].x)
			{
				currentPos = corners[0];
				type++;
			}
			break;
		case 3:
			currentPos.y += Time.deltaTime * speed;
			if(currentPos.y > corners[1].y)
			{
				currentPos = corners[1];
				type = 0;
			}
			break;
		}

		transform.localPosition = currentPos;
	}
}
