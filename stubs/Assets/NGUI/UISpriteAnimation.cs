// Stand-in for NGUI's UISpriteAnimation (the NGUI asset is not available here): steps the sprite through the atlas sprites named with the prefix.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] protected int mFPS = 30;
	[SerializeField] protected string mPrefix = "";
	[SerializeField] protected bool mLoop = true;
	[SerializeField] protected bool mSnap = true;

	protected UISprite mSprite;
	protected float mDelta = 0f;
	protected int mIndex = 0;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();

	public int frames
	{
		get { return mSpriteNames.Count; }
	}

	public bool loop
	{
		get { return mLoop; }
		set { mLoop = value; }
	}

	public bool isPlaying
	{
		get { return mActive; }
	}

	protected virtual void Start()
	{
		RebuildSpriteList();
	}

	protected virtual void Update()
	{
		if (mActive && mSpriteNames.Count > 1 && mFPS > 0)
		{
			mDelta += RealTime.deltaTime;
			float rate = 1f / mFPS;
			while (rate < mDelta)
			{
				mDelta = (rate > 0f) ? mDelta - rate : 0f;
				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					mActive = mLoop;
				}
				if (mActive)
				{
					ShowFrame();
				}
			}
		}
	}

	/// <summary>
	/// The sprites of the atlas whose names start with the prefix, sorted by name.
	/// </summary>
	public void RebuildSpriteList()
	{
		if (mSprite == null)
		{
			mSprite = GetComponent<UISprite>();
		}
		mSpriteNames.Clear();
		if (mSprite != null && mSprite.atlas != null)
		{
			List<string> sprites = mSprite.atlas.GetListOfSprites();
			for (int i = 0; i < sprites.Count; ++i)
			{
				if (string.IsNullOrEmpty(mPrefix) || sprites[i].StartsWith(mPrefix))
				{
					mSpriteNames.Add(sprites[i]);
				}
			}
			mSpriteNames.Sort(string.CompareOrdinal);
		}
	}

	public void Play()
	{
		mActive = true;
	}

	public void Pause()
	{
		mActive = false;
	}

	/// <summary>
	/// Back to the first frame.
	/// </summary>
	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		ShowFrame();
	}

	/// <summary>
	/// Not in NGUI: the game calls it each time it shows the animation again; it reads the atlas's
	/// frames anew and plays from the first frame.
	/// </summary>
	public void MyReset()
	{
		RebuildSpriteList();
		ResetToBeginning();
	}

	void ShowFrame()
	{
		if (mSprite != null && mIndex < mSpriteNames.Count)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
			if (mSnap)
			{
				mSprite.MakePixelPerfect();
			}
		}
	}
}
