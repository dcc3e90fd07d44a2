using UnityEngine;

/// <summary>
/// Button of the attack screen: shows after a delay; a press within its time wins, a time out loses.
/// </summary>
public class UIAttackButton : MonoBehaviour
{
    enum ButtonState
    {
        None,
        Wait,
        Show,
        Warn,
    }

    //the visible part of the button
    public GameObject ButtonObject;

    //time left
    public UISprite TimeSprite;

    private GameInAttackObject attackObject;

    private ButtonState state = ButtonState.None;

    private float time;

    private float showTime;

    private float warnTime;

    public void ShowDialog(Vector3 pos, float delay, float t1, float t2)
    {
        if (attackObject == null)
        {
            attackObject = NGUITools.FindInParents<GameInAttackObject>(gameObject);
        }
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(ButtonObject, false);
        transform.localPosition = pos;
        time = delay;
        showTime = t1;
        warnTime = t2;
        state = ButtonState.Wait;
    }

    public void CloseDialog()
    {
        state = ButtonState.None;
        NGUITools.SetActive(gameObject, false);
    }

    void Update()
    {
        if (state == ButtonState.None)
        {
            return;
        }
        time -= Time.deltaTime;
        switch (state)
        {
            case ButtonState.Wait:
                if (time <= 0)
                {
                    state = ButtonState.Show;
                    time = showTime;
                    NGUITools.SetActive(ButtonObject, true);
                    TimeSprite.color = Color.white;
                    TimeSprite.fillAmount = 1f;
                }
                break;
            case ButtonState.Show:
                TimeSprite.fillAmount = GetLeftRate(time + warnTime);
                if (time <= 0)
                {
                    state = ButtonState.Warn;
                    time = warnTime;
                    TimeSprite.color = Color.red;
                }
                break;
            case ButtonState.Warn:
                TimeSprite.fillAmount = GetLeftRate(time);
                //the attack guide waits for the press
                if (time <= 0 && PlayerDataManager.GetAttackGuideState())
                {
                    CloseDialog();
                    if (attackObject != null)
                    {
                        attackObject.AttackFailure();
                    }
                }
                break;
        }
    }

    float GetLeftRate(float left)
    {
        float all = showTime + warnTime;
        if (all <= 0)
        {
            return 0f;
        }
        return Mathf.Clamp01(left / all);
    }

    void OnClick()
    {
        if (state != ButtonState.Show && state != ButtonState.Warn)
        {
            return;
        }
        CloseDialog();
        if (attackObject != null)
        {
            attackObject.ButtonClick();
            attackObject.AttackSucceed();
        }
    }
}
