// Stand-in for NGUI's RealTime (the NGUI asset is not available here): time that ignores Time.timeScale.
using UnityEngine;

public class RealTime
{
	static int mFrame = -1;
	static float mLastTime = 0f;
	static float mDelta = 0f;

	/// <summary>
	/// Real time since startup.
	/// </summary>
	static public float time
	{
		get { return Time.realtimeSinceStartup; }
	}

	/// <summary>
	/// Real time between this frame and the last one.
	/// </summary>
	static public float deltaTime
	{
		get
		{
			Refresh();
			return mDelta;
		}
	}

	static void Refresh()
	{
		int frame = Time.frameCount;
		if (frame == mFrame)
		{
			return;
		}
		float now = Time.realtimeSinceStartup;
		if (mFrame < 0 || frame < mFrame || now < mLastTime)
		{
			// First use (or the clock was reset).
			mDelta = 0f;
		}
		else
		{
			// Averaged over the frames nobody asked in between.
			mDelta = Mathf.Clamp((now - mLastTime) / (frame - mFrame), 0f, 1f);
		}
		mFrame = frame;
		mLastTime = now;
	}
}
