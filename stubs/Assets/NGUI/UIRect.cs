// Stand-in for NGUI's UIRect (the NGUI asset is not available here): the base of widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// Local alpha of the rectangle (widget or panel).
	/// </summary>
	public abstract float alpha { get; set; }

	/// <summary>
	/// Alpha with the parent panels' alpha applied.
	/// </summary>
	public abstract float finalAlpha { get; }
}
