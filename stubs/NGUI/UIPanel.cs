// Stand-in for NGUI's UIPanel: keeps its alpha and depth; its view is the whole screen (no clipping).
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	int mDepth;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector2 GetViewSize()
	{
		return new Vector2(Screen.width, Screen.height);
	}
}
