// Stand-in for NGUI's UIInput: keeps the typed value, shows it on its label and calls its onChange list.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	// Filled like NGUI's inspector hook, e.g. new EventDelegate(popup, "OnInputChange").
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";

	// The player's `input` command sets this; the callbacks run only while enabled and active.
	public string value
	{
		get { return mValue; }
		set
		{
			string val = value ?? "";
			if (mValue == val)
				return;
			mValue = val;
			if (label != null)
				label.text = val;
			if (enabled && gameObject.activeInHierarchy)
				EventDelegate.Execute(onChange);
		}
	}
}
