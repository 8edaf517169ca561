// Stand-in for NGUI's UIWidgetContainer: the base of the progress bar and slider.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
