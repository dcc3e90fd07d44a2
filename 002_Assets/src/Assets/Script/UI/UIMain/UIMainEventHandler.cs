/*
 * Empty MonoBehaviour for the main menu that adds no behaviour of its own.
 */
using UnityEngine;

using Dorvotra.UI;

public class UIMainEventHandler : MonoBehaviour
{
}
