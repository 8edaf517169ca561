// Stand-in for 2D Toolkit's tk2dUIBaseItemControl: the base of its UI controls.
using UnityEngine;

public abstract class tk2dUIBaseItemControl : MonoBehaviour
{
}
