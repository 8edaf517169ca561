// Stand-in for 2D Toolkit's tk2dBaseSprite: the common base of its sprites; keeps the colour set on it.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor
	{
		MiddleCenter,
	}

	Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}
}
