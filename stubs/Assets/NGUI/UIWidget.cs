// Stand-in for NGUI's UIWidget (the NGUI asset is not available here): a rectangle with color, size, pivot and depth; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	protected UIPanel mPanel;

	public Color color
	{
		get { return mColor; }
		set
		{
			mColor = value;
			MarkAsChanged();
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			color = c;
		}
	}

	public override float finalAlpha
	{
		get
		{
			UIPanel p = panel;
			return (p != null) ? mColor.a * p.finalAlpha : mColor.a;
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			mPivot = value;
			MarkAsChanged();
		}
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = Mathf.Max(2, value);
			MarkAsChanged();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = Mathf.Max(2, value);
			MarkAsChanged();
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			mDepth = value;
			MarkAsChanged();
		}
	}

	/// <summary>
	/// The panel this widget belongs to (the closest one up the hierarchy).
	/// </summary>
	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			}
			return mPanel;
		}
	}

	/// <summary>
	/// Whether the widget would be seen: active, enabled and not fully transparent.
	/// </summary>
	public bool isVisible
	{
		get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; }
	}

	/// <summary>
	/// Pivot as a fraction of the size: (0, 0) is bottom-left, (1, 1) top-right.
	/// </summary>
	public Vector2 pivotOffset
	{
		get { return GetPivotOffset(mPivot); }
	}

	/// <summary>
	/// Corners in local space: bottom-left, top-left, top-right, bottom-right.
	/// </summary>
	public Vector3[] localCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	/// <summary>
	/// Corners in world space, in the order of localCorners.
	/// </summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			Transform t = transform;
			for (int i = 0; i < 4; ++i)
			{
				corners[i] = t.TransformPoint(corners[i]);
			}
			return corners;
		}
	}

	// Nothing is drawn here, so there is nothing to redraw.
	public virtual void MarkAsChanged()
	{
	}

	/// <summary>
	/// The parent changed: look the panel up again.
	/// </summary>
	public void ParentHasChanged()
	{
		mPanel = null;
		MarkAsChanged();
	}

	/// <summary>
	/// Snap the position to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		transform.localPosition = pos;
	}

	protected virtual void OnEnable()
	{
		mPanel = null;
	}

	static public Vector2 GetPivotOffset(Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == Pivot.Top || pv == Pivot.Center || pv == Pivot.Bottom)
		{
			v.x = 0.5f;
		}
		else if (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight)
		{
			v.x = 1f;
		}
		if (pv == Pivot.Left || pv == Pivot.Center || pv == Pivot.Right)
		{
			v.y = 0.5f;
		}
		else if (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight)
		{
			v.y = 1f;
		}
		return v;
	}
}
