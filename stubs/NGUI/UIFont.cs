// Stand-in for NGUI's UIFont: holds no glyphs; keeps the font that replaces it.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	UIFont mReplacement;

	public UIFont replacement
	{
		get { return mReplacement; }
		set { mReplacement = value; }
	}
}
