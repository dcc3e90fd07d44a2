// Stand-in for Adunion4Unity, the ad and billing SDK (its Android side is not available here).
// No ad is shown and no payment is taken: the calls are logged and nothing calls back, so a purchase stays
// unpaid and no video completes. The Android side would answer through AdPayCallback.handleResult and
// AdVedioCallBack.handleResult (UnitySendMessage); only a caller that plays that part (a test) does so here.
using System;
using UnityEngine;

public class Adunion4Unity
{
	static Adunion4Unity mInstance;

	public static Adunion4Unity Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new Adunion4Unity();
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Set by the SDK when the app was paused (it then shows an ad on return); nothing pauses it here.
	/// </summary>
	public bool isPaused = false;

	static void Log(string call)
	{
		Debug.Log("Adunion4Unity." + call + ": no ad SDK here");
	}

	public void ShowBanner(string id)
	{
		Log("ShowBanner(" + id + ")");
	}

	public void CloseBanner()
	{
		Log("CloseBanner()");
	}

	public void ShowFullScreenAd(string id)
	{
		Log("ShowFullScreenAd(" + id + ")");
	}

	public void FullScreenAd(string id)
	{
		Log("FullScreenAd(" + id + ")");
	}

	public void GameEndAd()
	{
		Log("GameEndAd()");
	}

	public void ShowPauseAd()
	{
		Log("ShowPauseAd()");
	}

	public void HidePauseAd()
	{
		Log("HidePauseAd()");
	}

	/// <summary>
	/// No video is played, so AdVedioCallBack.handleResult is never called from here.
	/// </summary>
	public void ShowVideoAd(string id)
	{
		Log("ShowVideoAd(" + id + ")");
	}

	/// <summary>
	/// Where the SDK draws its video icon (screen pixels from the bottom left), while shown.
	/// </summary>
	public static Rect VideoIconArea = new Rect(700f, 380f, 100f, 100f);

	public bool VideoIconShown
	{
		get { return mVideoIconShown; }
	}

	bool mVideoIconShown;

	public void ShowVideoIcon()
	{
		Log("ShowVideoIcon()");
		mVideoIconShown = true;
	}

	public void HiddenVideoIcon()
	{
		Log("HiddenVideoIcon()");
		mVideoIconShown = false;
	}

	/// <summary>
	/// Whether the player touched the SDK's video icon in this frame.
	/// </summary>
	public bool CheckInVideoIconArea()
	{
		return mVideoIconShown && Input.GetMouseButtonDown(0) && VideoIconArea.Contains(Input.mousePosition);
	}

	/// <summary>
	/// The SDK hides its own parts of the screen (e.g. a "more games" button) by channel; nothing to hide here.
	/// </summary>
	public void HideObj(GameObject obj)
	{
		Log("HideObj(" + (obj != null ? obj.name : "null") + ")");
	}

	public void MoreGame()
	{
		Log("MoreGame()");
	}

	/// <summary>
	/// The SDK is told which screen the player enters.
	/// </summary>
	public void Enter(string name)
	{
		Log("Enter(" + name + ")");
	}

	/// <summary>
	/// No payment is taken, so AdPayCallback.handleResult is never called from here.
	/// </summary>
	public void Pay(int id)
	{
		Log("Pay(" + id + ")");
	}

	/// <summary>
	/// Unix time in seconds, from the clock.
	/// </summary>
	public long GetServerTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}
}
