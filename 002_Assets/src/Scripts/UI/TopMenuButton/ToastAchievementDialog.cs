using UnityEngine;

/// <summary>
/// Tells that an achievement is reached, hides itself after its time.
/// </summary>
public class ToastAchievementDialog : MonoBehaviour
{
    public UILabel TitleLabel;

    public UILabel DescriptionLabel;

    private float hideTime;

    public void Init(AchievementData data, float time)
    {
        NGUITools.SetActive(gameObject, true);
        TitleLabel.text = data.title;
        DescriptionLabel.text = data.Description;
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
