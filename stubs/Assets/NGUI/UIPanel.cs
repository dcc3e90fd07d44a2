// Stand-in for NGUI's UIPanel (the NGUI asset is not available here): alpha, depth and the clip region; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	/// <summary>
	/// Enabled panels.
	/// </summary>
	static public List<UIPanel> list = new List<UIPanel>();

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public override float finalAlpha
	{
		get
		{
			Transform parent = transform.parent;
			UIPanel p = (parent != null) ? NGUITools.FindInParents<UIPanel>(parent.gameObject) : null;
			return (p != null) ? mAlpha * p.finalAlpha : mAlpha;
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>
	/// Clip region in the panel's local space: x, y = center, z = width, w = height.
	/// </summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>
	/// Offset of the clip region (the scroll view moves the panel and offsets its region back).
	/// </summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	/// <summary>
	/// The clip region with the offset applied, in the panel's local space.
	/// </summary>
	public Vector4 finalClipRegion
	{
		get
		{
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	/// <summary>
	/// Corners of the clip region in world space: bottom-left, top-left, top-right, bottom-right.
	/// </summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z;
			float y0 = cr.y - 0.5f * cr.w;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	bool clips
	{
		get { return mClipping != UIDrawCall.Clipping.None && mClipping != UIDrawCall.Clipping.ConstrainButDontClip; }
	}

	/// <summary>
	/// Whether the world position is inside the panel's visible area.
	/// </summary>
	public bool IsVisible(Vector3 worldPos)
	{
		if (mAlpha < 0.001f)
		{
			return false;
		}
		if (!clips)
		{
			return true;
		}
		Vector3 pos = transform.InverseTransformPoint(worldPos);
		Vector4 cr = finalClipRegion;
		float hx = 0.5f * cr.z;
		float hy = 0.5f * cr.w;
		return pos.x >= cr.x - hx && pos.x <= cr.x + hx && pos.y >= cr.y - hy && pos.y <= cr.y + hy;
	}

	/// <summary>
	/// Not in NGUI: the game asks it about an item of a scrolled list that is not visible, to know which
	/// way the visible items lie. True when the point lies before the visible area in the list's order:
	/// above its top edge, or left of its left edge (the items after it, by index, are then the nearer ones).
	/// The scroll view's movement, if any, says which edge counts.
	/// </summary>
	public bool IsPanelUp(Vector3 worldPos)
	{
		Vector3 pos = transform.InverseTransformPoint(worldPos);
		Vector4 cr = finalClipRegion;
		bool above = pos.y > cr.y + 0.5f * cr.w;
		bool left = pos.x < cr.x - 0.5f * cr.z;
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null && sv.movement == UIScrollView.Movement.Horizontal)
		{
			return left;
		}
		if (sv != null && sv.movement == UIScrollView.Movement.Vertical)
		{
			return above;
		}
		return above || left;
	}

	// Nothing is drawn here, so there are no draw calls to rebuild.
	public void RebuildAllDrawCalls()
	{
	}

	public void SetDirty()
	{
	}

	public void Refresh()
	{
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
}
