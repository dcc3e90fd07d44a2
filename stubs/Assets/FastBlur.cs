// Stand-in for the FastBlur image effect (the asset is not available here): only switched on and off; nothing is rendered.
using UnityEngine;

public class FastBlur : MonoBehaviour
{
}
