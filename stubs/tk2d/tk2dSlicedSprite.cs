// Stand-in for 2D Toolkit's tk2dSlicedSprite: keeps its size and colour; nothing is drawn.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	Vector2 mDimensions = new Vector2(50, 50);

	public Vector2 dimensions
	{
		get { return mDimensions; }
		set { mDimensions = value; }
	}
}
