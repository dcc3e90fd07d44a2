// Stand-in for the CameraPath asset (not available here): a curve the camera moves along.
// A Catmull-Rom curve through the object's children (its control points, in child order), evaluated by the
// fraction of its length; the rotation blends the control points' rotations.
using System.Collections.Generic;
using UnityEngine;

public class CameraPath : MonoBehaviour
{
	const int SamplesPerSegment = 20;

	/// <summary>
	/// How far the player may turn the view from the path's rotation, in degrees (the look angles
	/// Evaluate gives: left, right, up, down).
	/// </summary>
	public float lookLeft = 60f;
	public float lookRight = 60f;
	public float lookUp = 20f;
	public float lookDown = 20f;

	List<Transform> mPoints = new List<Transform>();
	// Arc length at each sample, and the samples' curve parameter (segment index + fraction).
	List<float> mLengths = new List<float>();
	List<float> mParams = new List<float>();
	float mPathLength = 0f;
	bool mInitialized = false;

	/// <summary>
	/// Length of the curve (after InitCurve).
	/// </summary>
	public float PathLength
	{
		get
		{
			if (!mInitialized)
			{
				InitCurve(true);
			}
			return mPathLength;
		}
	}

	/// <summary>
	/// Read the control points (the children) and measure the curve. With force false an already
	/// measured curve is kept.
	/// </summary>
	public void InitCurve(bool force)
	{
		if (mInitialized && !force)
		{
			return;
		}
		mInitialized = true;
		mPoints.Clear();
		Transform trans = transform;
		for (int i = 0; i < trans.childCount; ++i)
		{
			mPoints.Add(trans.GetChild(i));
		}

		mLengths.Clear();
		mParams.Clear();
		mPathLength = 0f;
		int segments = Mathf.Max(0, mPoints.Count - 1);
		Vector3 prev = PointAt(0f);
		mLengths.Add(0f);
		mParams.Add(0f);
		for (int s = 0; s < segments; ++s)
		{
			for (int k = 1; k <= SamplesPerSegment; ++k)
			{
				float u = s + (float)k / SamplesPerSegment;
				Vector3 p = PointAt(u);
				mPathLength += Vector3.Distance(prev, p);
				mLengths.Add(mPathLength);
				mParams.Add(u);
				prev = p;
			}
		}
	}

	/// <summary>
	/// Position and rotation at the fraction t (0 to 1) of the path's length.
	/// </summary>
	public void Evaluate(float t, ref Vector3 position, ref Quaternion rotation)
	{
		float u = ParamAt(t);
		position = PointAt(u);
		rotation = RotationAt(u);
	}

	/// <summary>
	/// Also the look angles: left, right, up, down.
	/// </summary>
	public void Evaluate(float t, ref Vector3 position, ref Quaternion rotation, ref float[] lookAngles)
	{
		Evaluate(t, ref position, ref rotation);
		if (lookAngles == null || lookAngles.Length < 4)
		{
			lookAngles = new float[4];
		}
		lookAngles[0] = lookLeft;
		lookAngles[1] = lookRight;
		lookAngles[2] = lookUp;
		lookAngles[3] = lookDown;
	}

	// Curve parameter (segment index + fraction) at the fraction t of the length.
	float ParamAt(float t)
	{
		if (!mInitialized)
		{
			InitCurve(true);
		}
		if (mPathLength <= 0f || mLengths.Count < 2)
		{
			return 0f;
		}
		float d = Mathf.Clamp01(t) * mPathLength;
		int i = mLengths.BinarySearch(d);
		if (i >= 0)
		{
			return mParams[i];
		}
		i = ~i;
		if (i <= 0)
		{
			return mParams[0];
		}
		if (i >= mLengths.Count)
		{
			return mParams[mParams.Count - 1];
		}
		float span = mLengths[i] - mLengths[i - 1];
		float f = (span > 0f) ? (d - mLengths[i - 1]) / span : 0f;
		return Mathf.Lerp(mParams[i - 1], mParams[i], f);
	}

	Vector3 PointAt(float u)
	{
		int count = mPoints.Count;
		if (count == 0)
		{
			return transform.position;
		}
		if (count == 1)
		{
			return mPoints[0].position;
		}
		int s = Mathf.Clamp(Mathf.FloorToInt(u), 0, count - 2);
		float f = Mathf.Clamp01(u - s);
		Vector3 p0 = mPoints[Mathf.Max(s - 1, 0)].position;
		Vector3 p1 = mPoints[s].position;
		Vector3 p2 = mPoints[s + 1].position;
		Vector3 p3 = mPoints[Mathf.Min(s + 2, count - 1)].position;
		return CatmullRom(p0, p1, p2, p3, f);
	}

	Quaternion RotationAt(float u)
	{
		int count = mPoints.Count;
		if (count == 0)
		{
			return transform.rotation;
		}
		if (count == 1)
		{
			return mPoints[0].rotation;
		}
		int s = Mathf.Clamp(Mathf.FloorToInt(u), 0, count - 2);
		float f = Mathf.Clamp01(u - s);
		return Quaternion.Slerp(mPoints[s].rotation, mPoints[s + 1].rotation, f);
	}

	static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
	}
}

/// <summary>
/// The scripts call Evaluate with out arguments too; C# can't overload on ref against out, so that form is here.
/// </summary>
public static class CameraPathExtensions
{
	public static void Evaluate(this CameraPath path, float t, out Vector3 position, out Quaternion rotation)
	{
		position = Vector3.zero;
		rotation = Quaternion.identity;
		path.Evaluate(t, ref position, ref rotation);
	}
}
