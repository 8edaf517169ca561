/*
 * Exit confirmation raised to panel depth 700; OK closes it, then quits.
 */
using UnityEngine;

public class PopupGameExitUI : SYLayer_Popup 
{
	public override void init()
	{
		base.init();
		
		UIPanel panel = this.gameObject.GetComponent<UIPanel>();
		panel.depth = 700;
	}
	 

	public override void OnOkClick()
	{
		base.OnCancelClick();
		Application.Quit();
	}
}
