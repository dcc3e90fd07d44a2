// Stand-in for NGUI's UIDrawCall (the NGUI asset is not available here): only its Clipping enum; nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		AlphaClip = 2,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}
}
