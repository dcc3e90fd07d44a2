// Stand-in for NGUI's UIRoot (the NGUI asset is not available here): scales the UI so one unit is one virtual pixel.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	/// <summary>
	/// Enabled roots.
	/// </summary>
	static public List<UIRoot> list = new List<UIRoot>();

	public enum Scaling
	{
		PixelPerfect,
		FixedSize,
		FixedSizeOnMobiles,
	}

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>
	/// The height of the UI in virtual pixels.
	/// </summary>
	public int activeHeight
	{
		get
		{
			int height = Mathf.Max(2, Screen.height);
			if (scalingStyle == Scaling.FixedSize)
			{
				return manualHeight;
			}
			if (scalingStyle == Scaling.FixedSizeOnMobiles &&
				(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
			{
				return manualHeight;
			}
			if (height < minimumHeight)
			{
				return minimumHeight;
			}
			if (height > maximumHeight)
			{
				return maximumHeight;
			}
			return height;
		}
	}

	/// <summary>
	/// Virtual pixels per screen pixel.
	/// </summary>
	public float pixelSizeAdjustment
	{
		get { return GetPixelSizeAdjustment(Screen.height); }
	}

	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		if (scalingStyle == Scaling.FixedSize)
		{
			return (float)manualHeight / height;
		}
		if (height < minimumHeight)
		{
			return (float)minimumHeight / height;
		}
		if (height > maximumHeight)
		{
			return (float)maximumHeight / height;
		}
		return 1f;
	}

	static public float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return (root != null) ? root.pixelSizeAdjustment : 1f;
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	protected virtual void Start()
	{
		UpdateScale();
	}

	protected virtual void Update()
	{
		UpdateScale();
	}

	/// <summary>
	/// As NGUI: the UI camera sees 2 units from bottom to top, the root fits activeHeight pixels in them.
	/// </summary>
	void UpdateScale()
	{
		float size = 2f / activeHeight;
		Vector3 ls = transform.localScale;
		if (Mathf.Abs(ls.x - size) > float.Epsilon || Mathf.Abs(ls.y - size) > float.Epsilon || Mathf.Abs(ls.z - size) > float.Epsilon)
		{
			transform.localScale = new Vector3(size, size, size);
		}
	}
}
