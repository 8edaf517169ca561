// Stand-in for NGUI's UIAtlas: holds no sprites; keeps the atlas that replaces it.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	UIAtlas mReplacement;

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set { mReplacement = value; }
	}
}
