// Stand-in for NGUI's UIProgressBar: keeps its value (0 to 1) and calls its onChange list when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	[SerializeField] protected UIWidget mFG;

	// Filled like NGUI's inspector hook, e.g. new EventDelegate(popup, "OnValueChangeBGM").
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public UIWidget foregroundWidget
	{
		get { return mFG; }
	}

	// As in NGUI, the change callbacks run only while the control is enabled and active.
	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val)
				return;
			mValue = val;
			if (enabled && gameObject.activeInHierarchy)
				EventDelegate.Execute(onChange);
		}
	}
}
