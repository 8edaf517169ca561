// Stand-in for 2D Toolkit's tk2dSprite: keeps the sprite name and colour set on it; nothing is drawn.
public class tk2dSprite : tk2dBaseSprite
{
	string mSpriteName;

	public void SetSprite(string spriteName)
	{
		mSpriteName = spriteName;
	}

	// There is no art to measure, so the sprite keeps its scale.
	public void MakePixelPerfect()
	{
	}
}
