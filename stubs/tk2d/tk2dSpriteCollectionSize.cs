// Stand-in for 2D Toolkit's tk2dSpriteCollectionSize: keeps the pixels-per-meter scale of a built sprite.
public class tk2dSpriteCollectionSize
{
	public float pixelsPerMeter { get; set; }
}
