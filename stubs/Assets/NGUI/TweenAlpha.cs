// Stand-in for NGUI's TweenAlpha (the NGUI asset is not available here): tweens the alpha of the widget or panel on the object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;

	public UIRect cachedRect
	{
		get
		{
			if (mRect == null)
			{
				mRect = GetComponent<UIRect>();
			}
			return mRect;
		}
	}

	public float value
	{
		get { return (cachedRect != null) ? cachedRect.alpha : 0f; }
		set
		{
			if (cachedRect != null)
			{
				cachedRect.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
