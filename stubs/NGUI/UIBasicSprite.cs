// Stand-in for NGUI's UIBasicSprite: the common base of UISprite and UITexture; keeps its draw type.
public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
	}

	Type mType = Type.Simple;

	public Type type
	{
		get { return mType; }
		set { mType = value; }
	}
}
