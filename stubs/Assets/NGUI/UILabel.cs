// Stand-in for NGUI's UILabel (the NGUI asset is not available here): holds the text and how it would be printed.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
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
