/*
 * Introductory device-change popup whose OK button moves on to the ChangeMachinesCode popup.
 */
using UnityEngine;

public class PopupChangeMachinesUI : SYLayer_Popup
{

	public UILabel lableInfo;

	public override void init ()
	{
		base.init ();
	}

	public override void OnOkClick ()
	{
		base.PopupNext (Popup_Index.ChangeMachinesCode);
	}


}
