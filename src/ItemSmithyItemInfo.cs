/*
 * Holds one material item in a smithy slot and notifies the receiver through SetMainItem whenever
 * an item is placed. When clicked, it sends OnMainItemClick with its index and then empties
 * itself. init must run first, because both messages go to the GameObject it stores.
 */
using UnityEngine;

public class ItemSmithyItemInfo : MonoBehaviour {
	
	public ItemInfoDefault 	itemInfo;
	
	int						index;
	
	ItemUIInfo				smithyItemSlot;
	
	GameObject				clickRecvTarget;
	
	int						itemCount;
	
	public ItemUIInfo getSmithyItemSlot{get{return smithyItemSlot;}}
	
	public void init(GameObject _clickRecvTarget){
		
		clickRecvTarget = _clickRecvTarget;
		
		SetItemInfo(0, null);
		itemCount = 0;
	}
	
	public void SetItemInfo(int _index, ItemUIInfo _smithyItemSlot){
		
		index = _smithyItemSlot != null ? _index : -1;
		smithyItemSlot = _smithyItemSlot;

		if(smithyItemSlot != null){
			
			itemInfo.SetItemInfo(_smithyItemSlot);
			
			clickRecvTarget.SendMessage("SetMainItem", gameObject, SendMessageOptions.DontRequireReceiver);
		}else{
			itemInfo.SetItemInfo(null);
			// Emptying the slot resets itemCount to 0.
			itemCount = 0;
		}
	}

	public int GetItemCount(){
		return itemCount;
	}

	public int GetIndex(){
		return index;
	}
	void OnClick(){
		
		if(smithyItemSlot == null){
			return;
		}

		clickRecvTarget.SendMessage("OnMainItemClick", index, SendMessageOptions.DontRequireReceiver);
		SetItemInfo(-1, null);
	}
}
