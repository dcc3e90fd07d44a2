/*
 * Spins this transform about z by a requested angle over a requested time, shaped by
 * CurveAngelLerp, while a looping lottery sound plays. StartTurn is ignored while a spin runs
 * (type 1). Update counts turnTime down and sets the angle from the curve. With about 4 s left, it
 * starts the sound fading. At the end it snaps to the exact final angle and invokes the callback.
 */
using UnityEngine;

public class TurnTableControl : MonoBehaviour {
    public AnimationCurve CurveAngelLerp;

    float turnAngel;
    float turnToTalAngel;
    float turnTime;
    float turnTotalTime;
    public delegate void TurnEnd();
    public TurnEnd turnEndEvent;

    int type = 0;

    float startAngel;

    AudioSource audioSource;
    bool isFadeOut;

    public float CurrentAngel {
        get {
            return transform.localEulerAngles.z;
        }
    }
    public void StartTurn(float angel, float time, TurnEnd turnEnd) {
        if (type == 0) {
            turnToTalAngel = turnAngel = angel;
            turnTotalTime = turnTime = time;
            turnEndEvent = turnEnd;
            // The spin is relative to the current z angle, so consecutive spins accumulate.
            startAngel = CurrentAngel;
            type = 1;
            audioSource= SingletonDontDestoryUnity<AudioManager>.Instance.PlaySoundR(AudioManager.UILottery, true, 0f, 0f, 0f);
            isFadeOut = false;
        }
    }

    void Update() {
        if (type == 1) {
            turnTime -= Time.deltaTime;
            if (turnTime < 0f) {
                transform.localEulerAngles = new Vector3(0f, 0f, startAngel + turnToTalAngel);
                type = 0;
                if (turnEndEvent != null) {
                    turnEndEvent();
                }
            }
            else {
                // The curve is evaluated at the remaining fraction, which runs from 1 down to 0,
                // and then inverted into progress. For example, with 7.5 of 10 s left, the curve
                // is read at 0.75. A curve value of 0.75 gives t = 0.25, which is 25% of the
                // angle.
                float t = CurveAngelLerp.Evaluate(turnTime / turnTotalTime);

                t = 1f - Mathf.Clamp01(t);

                transform.localEulerAngles = new Vector3(0f, 0f, startAngel + turnAngel * t);

                if (!isFadeOut) {
                    // Fires once. A spin of 4 s or less starts the fade on its first frame, and
                    // the fade lasts the remaining time.
                    if (turnTime <= 4f) {
                        isFadeOut = true;
                        SingletonDontDestoryUnity<AudioManager>.Instance.Stop(AudioManager.UILottery, turnTime);
                    }
                }
            }
        }
    }

}
