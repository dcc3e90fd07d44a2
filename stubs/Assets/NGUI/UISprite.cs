// Stand-in for NGUI's UISprite (the NGUI asset is not available here): holds the atlas, sprite name and fill; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced,
	}

	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] float mFillAmount = 1f;
	[SerializeField] bool mInvert = false;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			mAtlas = value;
			MarkAsChanged();
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			mSpriteName = (value != null) ? value : "";
			MarkAsChanged();
		}
	}

	public Type type
	{
		get { return mType; }
		set
		{
			mType = value;
			MarkAsChanged();
		}
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set
		{
			mFillDirection = value;
			MarkAsChanged();
		}
	}

	/// <summary>
	/// How much of a Filled sprite is shown, 0 to 1.
	/// </summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			mFillAmount = Mathf.Clamp01(value);
			MarkAsChanged();
		}
	}

	public bool invert
	{
		get { return mInvert; }
		set
		{
			mInvert = value;
			MarkAsChanged();
		}
	}

	/// <summary>
	/// The atlas entry of the current sprite, or null.
	/// </summary>
	public UISpriteData GetAtlasSprite()
	{
		return (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>
	/// Take the size of the sprite in the atlas, when the atlas knows it.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && sp.width > 0 && sp.height > 0 && (mType == Type.Simple || mType == Type.Filled))
		{
			width = sp.width;
			height = sp.height;
		}
	}
}
