/*
 * Quantity picker for selling an item. It starts at the full stack, the arrows move the count
 * between 0 and the stack size, and on OK it sends the count to the caller's GameObject as
 * SetItemInfoCallBack before closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupSellItemCountUI : SYLayer_Popup 
{
	public ItemSlotUIInfo itemInfo;
	public UILabel labelItemCount;
	public UILabel labelItemSellCount;

	GameObject targetObject;
	int sellCount;
	ItemUIInfo item;
	public override void init( Dictionary<string,object> _dic )
	{
		item = (ItemUIInfo)_dic["item"];
		targetObject = (GameObject)_dic["gameObject"];
		
		itemInfo.SetItemInfo(item);
		labelItemCount.text = item.amount.ToString();
		sellCount = item.amount;
		labelItemSellCount.text = sellCount.ToString();
		
		base.init(_dic);
	}
	
	/// <summary>
	/// With 3 held: the count starts at 3, Left gives 2, and Right twice gives 3 and then stays at
	/// 3.
	/// </summary>
	void OnRightClick()
	{
		if(sellCount >= item.amount)
		{
			sellCount = item.amount;
		}
		else
		{
			sellCount++;
		}
		labelItemSellCount.text = sellCount.ToString();
	}
	
	void OnLeftClick()
	{
		if(sellCount <= 0)
		{
			sellCount = 0;
		}
		else
		{
			sellCount--;
		}
		
		labelItemSellCount.text = sellCount.ToString();
	}
	
	public override void OnOkClick()
	{
		targetObject.SendMessage("SetItemInfoCallBack",sellCount,SendMessageOptions.DontRequireReceiver);
		base.OnOkClick();
	}
}
