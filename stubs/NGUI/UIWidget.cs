// Stand-in for NGUI's UIWidget: keeps colour, alpha, depth, pivot and size set on it; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopRight,
		Top,
		Right,
		Center,
	}

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	int mDepth;
	int mWidth = 100;
	int mHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	// The widget's alpha is its colour's alpha.
	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	// There is no art to measure, so the widget keeps its current size.
	public virtual void MakePixelPerfect()
	{
	}
}
