// Stand-in for NGUI's UITexture: keeps its texture, material and shader with the widget values; nothing is drawn.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	Material mMaterial;
	Shader mShader;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	public Shader shader
	{
		get { return mShader; }
		set { mShader = value; }
	}
}
