/*
 * Tints a widget during the flash sweep. It blends toward the highlight colour over the first
 * fifth of t and back over the last fifth, leaving the colour unchanged in between.
 */
using UnityEngine;

public class ButtonFlashColorControl :  ButtonFlashControl
{
    public UIWidget ChanageColorWidget;

    public override void UpdateT(float t)
    {
        if (ChanageColorWidget!=null)
        {
            if (t < 0.2f)
            {
                // Example: t 0.1 gives a blend of 0.5, and t 0.9 gives (1 - 0.9) * 5 = 0.5 on the
                // way back.
                ChanageColorWidget.color = Color.Lerp(MyColor.normalColor,MyColor.hightColor,t*5);
            }
            if (t > 0.8f)
            {
                ChanageColorWidget.color = Color.Lerp(MyColor.normalColor, MyColor.hightColor, (1-t) * 5);
            }
        }
    }
}
