/*
 * Singleton full-screen black overlay. PlayAnim activates it and plays a fade clip, SetActive
 * shows it at half alpha or hides it at zero alpha, and StopAnim halts the clip. On devices above
 * the lowest performance level, Awake makes the loading label invisible.
 */
using UnityEngine;

public class BlackAnimFadeInOutControl : SingletonUnity<BlackAnimFadeInOutControl>
{

    public UILabel labelLoading;

    protected override void Awake()
    {
        base.Awake();
      if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel()>PerformanceManager.PerformanceLevel.Lowest&&labelLoading!=null)
      {
          labelLoading.alpha = 0;
      }
    }


    public void PlayAnim(bool isIn)
    {
        NGUITools.SetActive(gameObject, true);
        if (animation != null)
        {
            AnimationState temp = null;
            // isIn true plays "BlackFadeOut" and false plays "BlackFadeIn".
            if (!isIn)
            {
                animation.Play("BlackFadeIn");
                temp = animation["BlackFadeIn"];
            }
            else
            {
                animation.Play("BlackFadeOut");
                temp = animation["BlackFadeOut"];
            }

            if (temp != null)
            {
                // Dividing by timeScale keeps the fade at real-time speed. For example, at
                // timeScale 0.5 the clip runs at speed 2.
                temp.speed = 1/Time.timeScale;
            }
            
        }

    }

    public void StopAnim()
    {
        animation.Stop();
    }

    public void SetAlpha(float t)
    {
        GetComponent<UISprite>().alpha = t;
    }

    public void SetActive(bool enable)
    {

        NGUITools.SetActive(gameObject, enable);
        if (enable)
        {
            SetAlpha(0.5f);
        }
        else
        {
            SetAlpha(0);
        }
    }
}
