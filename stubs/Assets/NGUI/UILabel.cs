// Stand-in for NGUI's UILabel (the NGUI asset is not available here): holds the text and how it would be printed.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] bool mApplyGradient = false;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text
	{
		get { return mText; }
		set
		{
			mText = (value != null) ? value : "";
			MarkAsChanged();
		}
	}

	/// <summary>
	/// The text as it would be printed (no markup handling here).
	/// </summary>
	public string processedText
	{
		get { return mText; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			mFontSize = value;
			MarkAsChanged();
		}
	}

	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set
		{
			mMaxLineCount = value;
			MarkAsChanged();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			mOverflow = value;
			MarkAsChanged();
		}
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set
		{
			mEffectStyle = value;
			MarkAsChanged();
		}
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set
		{
			mEffectColor = value;
			MarkAsChanged();
		}
	}

	public bool applyGradient
	{
		get { return mApplyGradient; }
		set
		{
			mApplyGradient = value;
			MarkAsChanged();
		}
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set
		{
			mGradientTop = value;
			MarkAsChanged();
		}
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set
		{
			mGradientBottom = value;
			MarkAsChanged();
		}
	}

	/// <summary>
	/// Have the label (and, if asked, its child labels) printed again: nothing is printed here.
	/// </summary>
	public void Invalidate(bool includeChildren)
	{
		MarkAsChanged();
	}
}
