/*
 * Holds one equipment item in a smithy slot. When the filled slot is clicked, it sends
 * OnMainEquipClick with its index to the receiver given to init, then empties itself.
 */
using UnityEngine;

public class ItemSmithyEquipInfo : MonoBehaviour {
	
	public EquipInfoDefault		equipInfo;
	
	int						index;
	
	EquipUIInfo				smithyItemSlot;
	
	GameObject				clickRecvTarget;
	
	bool					size;

	public EquipUIInfo getSmithyItemSlot{get{return smithyItemSlot;}}
	
	public void init(GameObject _clickRecvTarget, bool _size){
		
		size = _size;

		clickRecvTarget = _clickRecvTarget;
		
		SetItemInfo(0, null);
	}
	
	public void SetItemInfo(int _index, EquipUIInfo _smithyItemSlot){
		
		// An empty slot always keeps index -1, whatever index is passed.
		index = _smithyItemSlot != null ? _index : -1;
		smithyItemSlot = _smithyItemSlot;

		equipInfo.SetEquipInfo(_smithyItemSlot, size);
	}
	
	void OnClick(){
		
		if(smithyItemSlot == null){
			return;
		}

		clickRecvTarget.SendMessage("OnMainEquipClick", index, SendMessageOptions.DontRequireReceiver);
		SetItemInfo(-1, null);
	}
}
