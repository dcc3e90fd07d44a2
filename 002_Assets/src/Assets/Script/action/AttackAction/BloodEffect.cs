using UnityEngine;

/// <summary>
/// 玩家被动物扑倒时满屏的血：按四个时间点淡入、保持、淡出
/// </summary>
public class BloodEffect : MonoBehaviour
{
    public Color bloodColor = new Color(0.6f, 0f, 0f, 1f);

    private float startTime;
    private float fullTime;
    private float fadeTime;
    private float endTime;
    private float time;
    private bool isPlaying = false;
    private Renderer[] renderers;

    /// <summary>
    /// start 开始淡入，full 完全显示，fade 开始淡出，end 消失（秒，从调用时算起）
    /// </summary>
    public void SetTime(float start, float full, float fade, float end)
    {
        startTime = start;
        fullTime = Mathf.Max(full, start);
        fadeTime = Mathf.Max(fade, fullTime);
        endTime = Mathf.Max(end, fadeTime);
        time = 0f;
        isPlaying = true;
        renderers = GetComponentsInChildren<Renderer>();
        SetAlpha(0f);
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        time += Time.deltaTime;
        SetAlpha(GetAlpha(time));
        if (time >= endTime)
        {
            isPlaying = false;
        }
    }

    float GetAlpha(float t)
    {
        if (t <= startTime || t >= endTime)
        {
            return 0f;
        }
        if (t < fullTime)
        {
            return (t - startTime) / (fullTime - startTime);
        }
        if (t <= fadeTime)
        {
            return 1f;
        }
        return 1f - (t - fadeTime) / (endTime - fadeTime);
    }

    void SetAlpha(float alpha)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
            {
                renderers[i].material.SetColor("_TintColor", new Color(bloodColor.r, bloodColor.g, bloodColor.b, alpha));
            }
        }
    }
}
