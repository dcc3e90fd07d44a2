// Stand-in for NGUI's UIStretch (the NGUI asset is not available here): holds how the object is stretched; nothing is laid out on a screen here.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
		BasedOnHeight,
		FillKeepingRatio,
		FitInternalKeepingRatio,
	}

	public Style style = Style.None;
	public bool runOnlyOnce = true;

	/// <summary>
	/// Size as a fraction of the container's (or screen's) size.
	/// </summary>
	public Vector2 relativeSize = Vector2.one;

	Camera mCamera;
	GameObject mContainer;

	public Camera uiCamera
	{
		get { return mCamera; }
		set { mCamera = value; }
	}

	public GameObject container
	{
		get { return mContainer; }
		set { mContainer = value; }
	}
}
