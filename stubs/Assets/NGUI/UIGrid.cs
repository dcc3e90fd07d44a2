// Stand-in for NGUI's UIGrid (the NGUI asset is not available here): lays out the active children in cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;

	/// <summary>
	/// Cells per line before starting a new one (0: one line).
	/// </summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>
	/// Lay the children out in the order of their names.
	/// </summary>
	public bool sorted = false;
	public bool hideInactive = true;

	/// <summary>
	/// Set to lay the children out on the next Update.
	/// </summary>
	public bool repositionNow = false;

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// Place the children: along the arrangement's direction cellWidth (cellHeight) apart, growing right and down.
	/// </summary>
	public void Reposition()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || NGUITools.GetActive(t.gameObject))
			{
				list.Add(t);
			}
		}
		if (sorted)
		{
			list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
		}

		int x = 0;
		int y = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
