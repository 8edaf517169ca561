// Stand-in for NGUI's UISprite: keeps its atlas and sprite name with the widget values; nothing is drawn.
public class UISprite : UIBasicSprite
{
	// NGUI's smallest widget side; there are no sprite borders to add.
	const int MinSize = 2;

	UIAtlas mAtlas;
	string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public int minWidth
	{
		get { return MinSize; }
	}

	public int minHeight
	{
		get { return MinSize; }
	}
}
