/*
 * Layer with an MP label, slider and scroll list; init does nothing and cancel closes every popup.
 */
using UnityEngine;

public class PopupArenaOugiUI : SYLayer
{
	public UILabel		labelMp;
	public UISlider		sliderMp;
	public ScrollUI		scrollUI;

	override public void init ()
	{
	}

	void OnCancelClick()
	{
		SYPopupManager.Instance.closeAll();
	}
}
