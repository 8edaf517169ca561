// Stand-in for NGUI's UILabel: keeps the text, font size and widget values set on it; nothing is drawn.
public class UILabel : UIWidget
{
	string mText = "";
	int mFontSize = 16;

	// As in NGUI, a null text is kept as an empty one.
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}
}
