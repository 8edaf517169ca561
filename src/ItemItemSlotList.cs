/*
 * One scroll row that holds a fixed set of inventory item slots. It spreads an ArrayList of
 * entries across the slots in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemItemSlotList : ScrollUIItem {
    public List<ItemItemSlot> itemList = new List<ItemItemSlot>();

    private GameObject clickRecvTarget;

    public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj) {
        init(_targetObj);
        index = _index;

        ArrayList _arrayEquip = (ArrayList)_obj;

        // Slot i gets entry i, or null when the list is shorter. With 5 slots and 1 entry, only
        // slot 0 shows an item.
        for(int i = 0; i < itemList.Count; i++) {
            itemList[i].SetScrollInfo(0, i < _arrayEquip.Count ? _arrayEquip[i] : null);
        }
    }

    public void init(GameObject _clickRecvTarget) {
        BoxCollider _boxCollider = gameObject.GetComponent<BoxCollider>();
        _boxCollider.enabled = false;

        // Each slot receives the click receiver and this row's parentScrollUI.
        for(int i = 0; i < itemList.Count; i++) {
            itemList[i].init(_clickRecvTarget, parentScrollUI);
        }
    }

    public override void OnScrollItemClick() {

    }
}
