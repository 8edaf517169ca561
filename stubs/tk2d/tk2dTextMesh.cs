// Stand-in for 2D Toolkit's tk2dTextMesh: keeps its text, font and colour; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	string mText = "";
	tk2dFontData mFont;
	Color mColor = Color.white;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public tk2dFontData font
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}
}
