// Stand-in for NGUI's UISlider (the NGUI asset is not available here): a 0..1 value shown by the foreground widget's fill or size.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	[SerializeField] float mValue = 1f;
	[SerializeField] FillDirection mFill = FillDirection.LeftToRight;

	/// <summary>
	/// Number of steps the value snaps to (0 or 1: continuous).
	/// </summary>
	public int numberOfSteps = 0;

	UIWidget mFG;
	int mFullSize = 0;
	bool mStarted = false;

	public FillDirection fillDirection
	{
		get { return mFill; }
		set
		{
			mFill = value;
			ForceUpdate();
		}
	}

	public float value
	{
		get
		{
			if (numberOfSteps > 1)
			{
				return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			return mValue;
		}
		set
		{
			mValue = Mathf.Clamp01(value);
			ForceUpdate();
		}
	}

	protected virtual void Start()
	{
		mStarted = true;
		ForceUpdate();
	}

	/// <summary>
	/// Show the value on the foreground: a Filled sprite's fill amount, else the widget's width (or height)
	/// as a part of its size at the start.
	/// </summary>
	public void ForceUpdate()
	{
		if (mFG == null || !mStarted)
		{
			return;
		}
		float v = value;
		UISprite sp = mFG as UISprite;
		if (sp != null && sp.type == UISprite.Type.Filled)
		{
			sp.fillAmount = v;
			sp.invert = (mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom);
			return;
		}
		bool horizontal = (mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft);
		if (mFullSize == 0)
		{
			mFullSize = horizontal ? mFG.width : mFG.height;
		}
		int size = Mathf.RoundToInt(mFullSize * v);
		if (horizontal)
		{
			mFG.width = size;
		}
		else
		{
			mFG.height = size;
		}
	}
}
