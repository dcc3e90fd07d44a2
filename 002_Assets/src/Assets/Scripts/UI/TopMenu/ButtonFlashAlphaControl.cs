/*
 * Adds an alpha pulse to the base flash: each frame of the sweep sets the sprite's alpha to 0.5
 * plus half the curve value. A curve value of 1 gives alpha 1, and 0 gives 0.5.
 */
using UnityEngine;

public class ButtonFlashAlphaControl : ButtonFlashControl 
{
    public UISprite buttonFlashSprite;
    public AnimationCurve Curve;

    public override void UpdateT(float t)
    {
        if (buttonFlashSprite!=null)
        {
            buttonFlashSprite.alpha = 0.5f + Curve.Evaluate(t) * 0.5f ;
        }
        
    }
	
	
}
