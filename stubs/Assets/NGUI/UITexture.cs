// Stand-in for NGUI's UITexture (the NGUI asset is not available here): holds the texture, material and shader; nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	Texture mTexture;
	Material mMat;
	Shader mShader;

	public Texture mainTexture
	{
		get
		{
			if (mTexture != null)
			{
				return mTexture;
			}
			return (mMat != null) ? mMat.mainTexture : null;
		}
		set
		{
			mTexture = value;
			MarkAsChanged();
		}
	}

	public Material material
	{
		get { return mMat; }
		set
		{
			mMat = value;
			MarkAsChanged();
		}
	}

	public Shader shader
	{
		get
		{
			if (mMat != null)
			{
				return mMat.shader;
			}
			if (mShader == null)
			{
				mShader = Shader.Find("Unlit/Transparent Colored");
			}
			return mShader;
		}
		set
		{
			mShader = value;
			if (mMat != null)
			{
				mMat.shader = value;
			}
			MarkAsChanged();
		}
	}

	/// <summary>
	/// The part of the texture shown, in UV space.
	/// </summary>
	public Rect uvRect
	{
		get { return mRect; }
		set
		{
			mRect = value;
			MarkAsChanged();
		}
	}

	/// <summary>
	/// Take the size of the texture.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex != null && tex.width > 0 && tex.height > 0)
		{
			width = Mathf.RoundToInt(tex.width * mRect.width);
			height = Mathf.RoundToInt(tex.height * mRect.height);
		}
	}
}
