/*
 * Takes a comma-separated result string and, when its first field is "1", passes the second field
 * as an integer to a one-shot handler and stores the AD_Free flag in PlayerPrefs.
 */
using System;
using UnityEngine;

public class AdPayCallback : MonoBehaviour
{
    private Action<int> callback;
    /// <summary>
    /// Set by Awake, so it holds whichever instance woke last and is null before any has.
    /// </summary>
    private static AdPayCallback mInstance = null;

    public static AdPayCallback Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        //绑定到静态实例，方便要调用的地方直接取用。
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    /*
     * 处理Android给Unity3D的回调
    */
    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            string[] arr = result.Split(',');
            // A leading "1" needs at least three fields; for "1,5,x" the handler gets 5, and the
            // third field is only logged.
            if (arr[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + arr[1]);
                Debug.Log("+++AdPayCallback payStr : " + arr[2]);

                if (callback != null)
                {
                    callback(int.Parse(arr[1]));
                    // Clearing the handler after one call keeps a repeated result from invoking it
                    // again.
                    callback = null;
                }
                // The flag is stored even when no handler is registered.
                PlayerPrefs.SetInt("AD_Free", 1);
            }
        }
    }

    /// <summary>
    /// Replaces any pending handler, which stays until a result starting with "1" arrives.
    /// </summary>
    public void SetCallback(Action<int> action)
    {
        callback = action;
    }
}
