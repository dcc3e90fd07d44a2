// Stand-in for NGUI's UIScrollView (the NGUI asset is not available here): moves its panel's content and offsets the clip region back, as NGUI does; no dragging here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public Movement movement = Movement.Horizontal;
	public float momentumAmount = 35f;

	/// <summary>
	/// Where the content rests after ResetPosition.
	/// </summary>
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	/// <summary>
	/// Momentum of the last drag (there is no dragging here, so it only changes when set).
	/// </summary>
	public Vector3 currentMomentum = Vector3.zero;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	public bool canMoveHorizontally
	{
		get
		{
			return movement == Movement.Horizontal || movement == Movement.Unrestricted;
		}
	}

	public bool canMoveVertically
	{
		get
		{
			return movement == Movement.Vertical || movement == Movement.Unrestricted;
		}
	}

	/// <summary>
	/// Bounds of the content (the active widgets under the scroll view; without widgets, the active
	/// child objects' positions) in the scroll view's local space.
	/// </summary>
	public void GetContentBounds(out Vector3 min, out Vector3 max)
	{
		min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		Transform trans = transform;
		bool found = false;

		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!w.enabled)
			{
				continue;
			}
			Vector3[] corners = w.worldCorners;
			for (int j = 0; j < 4; ++j)
			{
				Encapsulate(trans.InverseTransformPoint(corners[j]), ref min, ref max);
			}
			found = true;
		}

		if (!found)
		{
			Transform[] children = GetComponentsInChildren<Transform>();
			for (int i = 0; i < children.Length; ++i)
			{
				if (children[i] != trans)
				{
					Encapsulate(trans.InverseTransformPoint(children[i].position), ref min, ref max);
					found = true;
				}
			}
		}

		if (!found)
		{
			min = Vector3.zero;
			max = Vector3.zero;
		}
	}

	static void Encapsulate(Vector3 p, ref Vector3 min, ref Vector3 max)
	{
		min = Vector3.Min(min, p);
		max = Vector3.Max(max, p);
	}

	/// <summary>
	/// Move the content so that the given part of it (0..1 from the left, 0..1 from the top)
	/// lines up with the same part of the visible area.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null)
		{
			return;
		}
		DisableSpring();

		Vector3 bMin, bMax;
		GetContentBounds(out bMin, out bMax);

		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = bMin.x + hx;
		float right = bMax.x - hx;
		float bottom = bMin.y + hy;
		float top = bMax.y - hy;

		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x;
			right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y;
			top += p.clipSoftness.y;
		}

		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);
		bool moveX = canMoveHorizontally && bMin.x != bMax.x;
		bool moveY = canMoveVertically && bMin.y != bMax.y;

		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (moveX)
			{
				pos.x += clip.x - ox;
			}
			if (moveY)
			{
				pos.y += clip.y - oy;
			}
			transform.localPosition = pos;
		}

		if (moveX)
		{
			clip.x = ox;
		}
		if (moveY)
		{
			clip.y = oy;
		}

		Vector4 cr = p.baseClipRegion;
		p.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
	}

	/// <summary>
	/// Put the content back at its start (the content pivot's corner of the visible area).
	/// </summary>
	public void ResetPosition()
	{
		if (NGUITools.GetActive(this))
		{
			Vector2 pv = UIWidget.GetPivotOffset(contentPivot);
			SetDragAmount(pv.x, 1f - pv.y, false);
			SetDragAmount(pv.x, 1f - pv.y, true);
		}
	}

	/// <summary>
	/// Move the content by the offset in local space (the visible area stays where it is).
	/// </summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
	}

	/// <summary>
	/// Move the content by the offset in world space.
	/// </summary>
	public void MoveAbsolute(Vector3 absolute)
	{
		Transform trans = transform;
		Vector3 a = trans.InverseTransformPoint(absolute);
		Vector3 b = trans.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>
	/// Stop a spring (UICenterOnChild's) moving the content.
	/// </summary>
	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null)
		{
			sp.enabled = false;
		}
	}
}
