// Stand-in for NGUI's SpringPanel (the NGUI asset is not available here): springs a scroll view's content to a local position over frames.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	/// <summary>
	/// Start springing the object (the scroll view's panel) to the local position.
	/// </summary>
	static public SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected virtual void Update()
	{
		float delta = RealTime.deltaTime;
		Transform trans = transform;
		Vector3 before = trans.localPosition;
		Vector3 after = Vector3.Lerp(before, target, SpringLerp(strength, delta));
		bool finished = false;

		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			finished = true;
		}

		Vector3 offset = after - before;
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null)
		{
			sv.MoveRelative(offset);
		}
		else
		{
			trans.localPosition = after;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null)
			{
				Vector2 co = p.clipOffset;
				co.x -= offset.x;
				co.y -= offset.y;
				p.clipOffset = co;
			}
		}

		if (finished)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}

	/// <summary>
	/// NGUI's spring: the fraction of the way covered in deltaTime (1 ms steps of strength/1000 each).
	/// </summary>
	static public float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f)
		{
			deltaTime = 1f;
		}
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float step = Mathf.Clamp01(0.001f * strength);
		return 1f - Mathf.Pow(1f - step, ms);
	}
}
