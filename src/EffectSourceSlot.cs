/*
 * Shows one pulled source in a slot that has both an equip view and an item view, clearing the
 * other view with null.
 */
using UnityEngine;

public class EffectSourceSlot : MonoBehaviour
{
    public EquipSlotUIInfo equipSlot;
    public ItemSlotUIInfo itemSlot;


    public void SetEquipSlot(EquipUIInfo _equipInfo){
        itemSlot.SetItemInfo(null);

        equipSlot.SetEquipItem(_equipInfo, false);
    }


    public void SetItemSlot(ItemUIInfo _itemSlot){
        equipSlot.SetEquipItem(null, false);

        itemSlot.SetItemInfo(_itemSlot);
    }


}
