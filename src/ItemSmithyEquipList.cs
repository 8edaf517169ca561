/*
 * One scroll row of ItemSmithyEquip slots. SetScrollInfo first hands every slot the click receiver
 * and parent scroll, then fills slot i with entry i of the row's ArrayList and empties the slots
 * past its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemSmithyEquipList : ScrollUIItem {

	GameObject clickRecvTarget;
	
	public List<ItemSmithyEquip> itemList = new List<ItemSmithyEquip>();
	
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
