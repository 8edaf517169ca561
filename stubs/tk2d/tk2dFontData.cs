// Stand-in for 2D Toolkit's tk2dFontData: a font asset without glyphs.
using UnityEngine;

public class tk2dFontData : MonoBehaviour
{
}
