/*
 * Slides a texture's UV rect from startPosition to endPosition over duratime seconds, then waits
 * waittime seconds and repeats. On each flashing frame it calls the overridable UpdateT with
 * progress from 0 to 1. Awake starts the cycle when isAwakeStart is set and disables it when no
 * texture is assigned. The type field holds the current phase.
 */
using UnityEngine;

public class ButtonFlashControl : MonoBehaviour {

    /// <summary>
    /// Copy of the texture's UV rect taken in Awake. Only x is changed afterwards, so y, width and
    /// height stay as authored.
    /// </summary>
    private Rect orgialRect;

	// Use this for initialization
	void Awake ()
	{
        if (isAwakeStart)
        {
            type = 0;
        }
	    // A missing texture overrides isAwakeStart, so Update never touches flashTexture while it
	    // is null.
	    if (flashTexture==null)
	    {
	        type = -1;
	    }
        else
	    {
            orgialRect =  flashTexture.uvRect;
	    }

	}

    public virtual void UpdateT(float t)
    {

    }
    /// <summary>
    /// 图片的资源路径
    /// </summary>
	public UITexture flashTexture;

    /// <summary>
    /// 图片开始位置
    /// </summary>
    public float startPosition = 1;
	/// <summary>
    /// 图片结束位置
    /// </summary>
    public float endPosition = -1;

    public float duratime = 0.5f;

    /// <summary>
    /// 每次等待时间
    /// </summary>
    public float waittime = 1.5f;

    /// <summary>
    /// 当前经过时间
    /// </summary>
	float currentTime = 0;
    float nextTime = 0;

    public bool isAwakeStart = true;
    /// <summary>
    /// -1 什么都不做
    /// 0 flash 
    /// 1 waiting 
    /// </summary>
    int type = -1;

	void Start () 
	{        
	}

    void Update()
    {
        switch (type)
        {
            case 0:
                currentTime += Time.deltaTime;
                // Time is clamped so the last frame lands exactly on endPosition with t = 1 before
                // switching to waiting.
                if (currentTime > duratime)
                {
                    currentTime = duratime;
                    // Waiting uses Time.time and flashing uses deltaTime, so both phases follow
                    // the time scale.
                    nextTime = Time.time + waittime;
                    type = 1;
                }
                float t = currentTime / duratime;
                // Example with the defaults 1 to -1 over 0.5 s: after 0.25 s, t is 0.5 and x is 0.
                orgialRect.x = Mathf.Lerp(startPosition, endPosition, t);
                flashTexture.uvRect = orgialRect;
                UpdateT(t);
                break;
            case 1:

                if (Time.time > nextTime)
                {
                    type = 0;
                    currentTime = 0;
                }

                break;
            default:
                break;
        }
    }
}
