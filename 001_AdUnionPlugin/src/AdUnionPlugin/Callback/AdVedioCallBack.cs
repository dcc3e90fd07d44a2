/*
 * Acts as a persistent singleton that receives string results from the native side and, on the
 * value 1, runs one stored action and then clears it. It also shows full-screen ads, either after
 * a 0.5 second coroutine delay or from Update once the paused flag has held for at least 5
 * server-time units past _time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{
    private Action callback;
    /// <summary>
    /// Stays null until Awake runs, so reading Instance earlier returns null.
    /// </summary>
    private static AdVedioCallBack mInstance = null;
    public long _time = 0;
    public static AdVedioCallBack Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        //绑定到静态实例，方便要调用的地方直接取用。
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    /*
     * 处理Android给Unity3D的回调
    */
    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            // int.Parse throws on non-numeric text, and only empty or null text is skipped before
            // it.
            int num = int.Parse(result);
            if (num == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
                {
                    callback();
                    // Clearing the action makes each SetCallback fire at most once.
                    callback = null;
                }
            }
        }
    }
    public void SetCallback(Action action)
    {
        callback = action;
    }

    public void DelayFullAd(string type)
    {
        StartCoroutine(IFullAd(type));
    }

    IEnumerator IFullAd(string type)
    {
        yield return new WaitForSeconds(0.5f);
        Adunion4Unity.Instance.FullScreenAd(type);
    }

    void Update()
    {
        if (Adunion4Unity.Instance.isPaused)
        {
            // For example, with _time at 100, a server time of 105 passes this check.
            if (Adunion4Unity.Instance.GetServerTime() - _time >= 5)
            {
                Adunion4Unity.Instance.FullScreenAd("12");
                Debug.Log("+++ FullScreenAd: ");
                // Resetting the flag keeps later frames from requesting the ad again.
                Adunion4Unity.Instance.isPaused = false;
                _time = 0;
            }
        }
    }
}
