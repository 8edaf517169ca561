/*
 * A revive prompt that shows the user's cash count. Giving up closes the prompt and pushes the
 * main layer; reviving closes it and requests revival, but only when cash is above zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupReviveUI : SYLayer_Popup
{
	public UILabel labelItemEa;

	public override void init ()
	{
		base.init ();
		
		Dictionary<string,object> userInfo = SYGameDataManager.Instance.getUserInfo();
		
		int itemEa = SYGameDataManager.Instance.getUserCash();

		labelItemEa.text = itemEa.ToString("N0");
	}
	
	private void OnGiveupClick()
	{
		base.OnCancelClick();
		
		SYSceneManager.Instance.pushLayer(Layer_Index.Main);
		
	}
	
	private void OnReviveClick()
	{
		Dictionary<string,object> userInfo = SYGameDataManager.Instance.getUserInfo();
		
		int itemEa = SYGameDataManager.Instance.getUserCash();
		
		// With zero cash the click does nothing and the popup stays open.
		if(itemEa > 0)
		{	
			base.OnCancelClick();
						
			SYGameDataManager.Instance.requestRevival();
		}
	}
}
