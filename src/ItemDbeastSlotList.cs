/*
 * One scroll row that holds a fixed set of creature slots. It spreads an ArrayList of entries
 * across the slots in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemDbeastSlotList : ScrollUIItem {
    public List<ItemDbeastSlot> dbeastList = new List<ItemDbeastSlot>();

    private GameObject clickRecvTarget;

    /// <summary>
    /// Slot i gets entry i, or null when the list is shorter. With 5 slots and 3 entries, slots 3
    /// and 4 are cleared. The row index comes from _index, and each slot's own index comes from its
    /// entry.
    /// </summary>
    public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj) {
        init(_targetObj);
        index = _index;

        ArrayList _arrayEquip = (ArrayList)_obj;

        for(int i = 0; i < dbeastList.Count; i++) {
            dbeastList[i].SetScrollInfo(0, i < _arrayEquip.Count ? _arrayEquip[i] : null);
        }
    }

    public void init(GameObject _clickRecvTarget) {
        // The row's collider is off while the slots are initialized and is turned back on
        // afterward.
        BoxCollider _boxCollider = gameObject.GetComponent<BoxCollider>();
        _boxCollider.enabled = false;

        for(int i = 0; i < dbeastList.Count; i++) {
            dbeastList[i].init(_clickRecvTarget, parentScrollUI);
        }

        _boxCollider.enabled = true;
    }

    public override void OnScrollItemClick() {

    }
}
