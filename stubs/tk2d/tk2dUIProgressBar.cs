// Stand-in for 2D Toolkit's tk2dUIProgressBar: keeps its value (0 to 1) and its bar sprite.
using UnityEngine;

public class tk2dUIProgressBar : tk2dUIBaseItemControl
{
	public tk2dSlicedSprite slicedSpriteBar;

	float mValue;

	public float Value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
