// Stand-in for NGUI's UICenterOnChild (the NGUI asset is not available here): springs the scroll view so that a child of this object is centered.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	/// <summary>
	/// Called when the spring has arrived.
	/// </summary>
	public SpringPanel.OnFinished onFinished;

	UIScrollView mScrollView;
	GameObject mCenteredObject;

	protected virtual void OnEnable()
	{
		Recenter();
	}

	bool FindScrollView()
	{
		if (mScrollView == null)
		{
			mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			if (mScrollView == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work");
				enabled = false;
				return false;
			}
		}
		return mScrollView.panel != null;
	}

	/// <summary>
	/// Center on the active child closest to the middle of the visible area.
	/// </summary>
	public void Recenter()
	{
		if (!FindScrollView())
		{
			return;
		}

		Vector3[] corners = mScrollView.panel.worldCorners;
		Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
		Vector3 pickingPoint = panelCenter - mScrollView.currentMomentum * (mScrollView.momentumAmount * 0.1f);
		mScrollView.currentMomentum = Vector3.zero;

		float min = float.MaxValue;
		Transform closest = null;
		Transform trans = transform;

		for (int i = 0, imax = trans.childCount; i < imax; ++i)
		{
			Transform t = trans.GetChild(i);
			if (!t.gameObject.activeInHierarchy)
			{
				continue;
			}
			float sqrDist = Vector3.SqrMagnitude(t.position - pickingPoint);
			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
			}
		}

		CenterOn(closest, panelCenter);
	}

	/// <summary>
	/// Center the scroll view on the target.
	/// </summary>
	public void CenterOn(Transform target)
	{
		if (FindScrollView())
		{
			Vector3[] corners = mScrollView.panel.worldCorners;
			Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
			CenterOn(target, panelCenter);
		}
	}

	void CenterOn(Transform target, Vector3 panelCenter)
	{
		if (target == null || mScrollView == null || mScrollView.panel == null)
		{
			mCenteredObject = null;
			return;
		}
		Transform panelTrans = mScrollView.panel.transform;
		mCenteredObject = target.gameObject;

		Vector3 cp = panelTrans.InverseTransformPoint(target.position);
		Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
		Vector3 localOffset = cp - cc;

		if (!mScrollView.canMoveHorizontally)
		{
			localOffset.x = 0f;
		}
		if (!mScrollView.canMoveVertically)
		{
			localOffset.y = 0f;
		}
		localOffset.z = 0f;

		SpringPanel.Begin(mScrollView.panel.gameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
	}

	/// <summary>
	/// Not in NGUI: the game's variant of CenterOn for a list read from the left: springs the scroll view
	/// so that the target, a cell of the given width, is the first cell at the left edge of the visible area
	/// (its center half a cell from the edge). Only the horizontal position changes.
	/// </summary>
	public void LeftOn(Transform target, float width)
	{
		if (target == null || !FindScrollView())
		{
			mCenteredObject = null;
			return;
		}
		UIPanel panel = mScrollView.panel;
		Transform panelTrans = panel.transform;
		mCenteredObject = target.gameObject;

		Vector4 clip = panel.finalClipRegion;
		float left = clip.x - 0.5f * clip.z;
		Vector3 cp = panelTrans.InverseTransformPoint(target.position);
		Vector3 localOffset = new Vector3(cp.x - (left + 0.5f * width), 0f, 0f);

		if (!mScrollView.canMoveHorizontally)
		{
			localOffset.x = 0f;
		}

		SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
	}
}
