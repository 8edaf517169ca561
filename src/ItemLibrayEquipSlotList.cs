/*
 * Lays out one scroll row of several library slots, handing each slot one element of the row's
 * ArrayList along with the shared parent scroll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemLibrayEquipSlotList : ScrollUIItem {

	public List<ItemLibrayEquipSlot>	librayEquipSlotList = new List<ItemLibrayEquipSlot>();

	public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj){
		index = _index;
		
		ArrayList _listItem = (ArrayList)_obj;
		
		for(int i=0; i<librayEquipSlotList.Count; i++){
			
			librayEquipSlotList[i].parentScrollUI = parentScrollUI;
			
			// Slots beyond the list length are hidden, so a row of four slots given three entries
			// hides the last slot.
			if(i < _listItem.Count){
				librayEquipSlotList[i].gameObject.SetActive(true);
				librayEquipSlotList[i].SetScrollInfo(0, _listItem[i], _targetObj);
			}else{
				librayEquipSlotList[i].gameObject.SetActive(false);
			}
		}
	}

	public void init(){
		BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
		
		for(int i=0; i<librayEquipSlotList.Count; i++){
			librayEquipSlotList[i].parentScrollUI = parentScrollUI;
		}
	}

	/// <summary>
	/// The row takes no action on a click; each slot handles its own.
	/// </summary>
	public override void OnScrollItemClick(){
		
	}
}
