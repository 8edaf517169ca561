/*
 * One scroll row that holds a fixed set of equipment slots. It spreads an ArrayList of entries
 * across the slots in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemEquipSlotList : ScrollUIItem {
    public List<ItemEquipSlot> itemList = new List<ItemEquipSlot>();

    private GameObject clickRecvTarget;

    public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj) {
        init(_targetObj);
        index = _index;
        ArrayList _arrayEquip = (ArrayList)_obj;

        // Slot i gets entry i, or null when the list is shorter. With 4 slots and 2 entries, slots
        // 2 and 3 are cleared. Each slot takes its index from its own entry, not from the 0 passed
        // here.
        for(int i = 0; i < itemList.Count; i++) {
            itemList[i].SetScrollInfo(0, i < _arrayEquip.Count ? _arrayEquip[i] : null);
        }
    }

    public void init(GameObject _clickRecvTarget) {
        // The row's collider is off while the slots are initialized and is turned back on
        // afterward.
        BoxCollider _boxCollider = gameObject.GetComponent<BoxCollider>();
        _boxCollider.enabled = false;

        for(int i = 0; i < itemList.Count; i++) {
            itemList[i].init(_clickRecvTarget, parentScrollUI);
        }
        
        _boxCollider.enabled = true;
    }

    public override void OnScrollItemClick() {

    }
}
