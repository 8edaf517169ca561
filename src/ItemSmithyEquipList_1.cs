/*
 * One scroll row of ItemSmithyEquip_1 slots, the row the skill enchant popup loads for its weapon
 * list. Every slot gets the click receiver and parent scroll, then slot i shows entry i of the
 * row's ArrayList or is emptied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemSmithyEquipList_1 : ScrollUIItem {

	GameObject clickRecvTarget;
	
	public List<ItemSmithyEquip_1> itemList = new List<ItemSmithyEquip_1>();
	
	public override void SetScrollInfo (int _index, object _obj, GameObject _targetObj){
		init(_targetObj);
		index = _index;
		
		ArrayList _list = (ArrayList)_obj;		
		for (int i=0; i<itemList.Count; i++) {
			itemList[i].SetScrollInfo(0, i < _list.Count ? _list[i] : null);
		}
	}
	
	public void init(GameObject _clickRecvTarget)
	{		
		for (int i = 0; i<itemList.Count; i++) {
			itemList[i].init(_clickRecvTarget, this.parentScrollUI);
		}
	}
	
	public override void OnScrollItemClick ()
	{
	}
}
