/*
 * Opens a popup with base setup only; the passed dictionary and both labels are not touched here.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupGuildCheckUI : SYLayer_Popup
{
	public UILabel labelTitle;
	public UILabel labelex;

	public override void init(Dictionary<string, object> _dic)
	{
		base.init();
	}
}
