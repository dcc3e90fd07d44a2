using UnityEngine;

/// <summary>
/// A short message that hides itself after its time.
/// </summary>
public class ToastDialog : MonoBehaviour
{
    public UILabel ContentLabel;

    private float hideTime;

    public void Init(string contents, float time)
    {
        NGUITools.SetActive(gameObject, true);
        ContentLabel.text = contents;
        //real time: a toast may show while the game is paused
        hideTime = Time.realtimeSinceStartup + time;
    }

    void Update()
    {
        if (hideTime <= Time.realtimeSinceStartup)
        {
            NGUITools.SetActive(gameObject, false);
        }
    }
}
