// Stand-in for 2D Toolkit's tk2dSpriteFromTexture: keeps the texture it builds its sprite from; nothing is drawn.
using UnityEngine;

public class tk2dSpriteFromTexture : MonoBehaviour
{
	Texture mTexture;

	public Texture texture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	// The size and anchor only shape the drawn mesh, so only the texture is kept.
	public void Create(tk2dSpriteCollectionSize spriteCollectionSize, Texture texture, tk2dBaseSprite.Anchor anchor)
	{
		mTexture = texture;
	}
}
