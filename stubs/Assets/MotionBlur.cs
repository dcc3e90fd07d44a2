// Stand-in for the MotionBlur image effect (Unity's standard asset, not available here): holds its settings; nothing is rendered.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
	public Shader shader;
	public float blurAmount = 0.8f;
}
