// Stand-in for NGUI's UIAnchor (the NGUI asset is not available here): holds where the object is anchored; nothing is laid out on a screen here.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Side side = Side.Center;
	public bool runOnlyOnce = true;

	/// <summary>
	/// Offset as a fraction of the container's (or screen's) size.
	/// </summary>
	public Vector2 relativeOffset = Vector2.zero;

	Camera mCamera;
	GameObject mContainer;

	public Camera uiCamera
	{
		get { return mCamera; }
		set { mCamera = value; }
	}

	/// <summary>
	/// The object anchored to (null: the screen).
	/// </summary>
	public GameObject container
	{
		get { return mContainer; }
		set { mContainer = value; }
	}
}
