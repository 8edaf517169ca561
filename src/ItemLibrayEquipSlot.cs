/*
 * Shows one library entry as an equipment slot. An unlocked entry displays its item and a
 * new-reward badge, and a locked entry shows an empty, disabled slot. Clicking an unlocked slot
 * hides the badge and opens the library bonus popup with the entry, the reward flag and the target
 * object passed in by SetScrollInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemLibrayEquipSlot : ScrollUIItem_ScaleButton {

	public EquipSlotUIInfo	equipSlot;

	public UISprite	spritenew;

	LibraryUIInfo	ibraryUIInfo;

	bool			newEquip;

	int				index;

	GameObject		targetObj;

	public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj){
		
		//index는 전달안됌
		index = index;

		init((LibraryUIInfo)_obj);
		
		targetObj = _targetObj;
		
		base.SetScrollInfo(_index, _obj, _targetObj);
	}

	public void init(LibraryUIInfo _ibraryUIInfo){
		
		ibraryUIInfo = _ibraryUIInfo;
		
		if(ibraryUIInfo.open == true){
			
			disable = false;
			// The GetReward result is kept so the click can still pass it as the reward flag after
			// the badge is hidden.
			newEquip = ibraryUIInfo.GetReward();
			
			spritenew.gameObject.SetActive(newEquip);
			
			equipSlot.SetEquipItem(_ibraryUIInfo.element, _ibraryUIInfo.nowRarity, _ibraryUIInfo.itemType, _ibraryUIInfo.itemId, _ibraryUIInfo.grade, true);
		}else{
			
			disable = true;
			
			equipSlot.SetEquipItem((EquipUIInfo)null, true);
			spritenew.gameObject.SetActive(false);
		}
	}

	public override void OnScrollItemClick(){
		
		if(disable == true){
			return;
		}

		base.OnScrollItemClick();
		
		Dictionary<string, object> _popupInfo = new Dictionary<string, object>();
		_popupInfo.Add("equipInfo", ibraryUIInfo);
		_popupInfo.Add("reward", newEquip);
		_popupInfo.Add("gameObject", targetObj);
		
		spritenew.gameObject.SetActive(false);
		
		SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_LibratBounus, _popupInfo);
	}
}
