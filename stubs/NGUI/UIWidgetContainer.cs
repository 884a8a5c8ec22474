// Stand-in for NGUI's UIWidgetContainer: the marker base class of NGUI's interactive scripts
// (buttons, toggles, sliders) and of the game's own (Rocker).
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
