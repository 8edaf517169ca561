/*
 * On Start, hides the shop background, main slot and every source slot, then positions the source
 * slots from GetSoureItemPos(soureItemCount). It then starts ActionGachaBg.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectEnchantEquipSkill_tk2d : EffectEnchantEquipSkill_base
{
    void Start()
    {
        objUIRemove.objShopBg.SetActive(false);
        mainEquipSlot.gameObject.SetActive(false);

        for (int i = 0; i < soureSlotList.Count; i++)
        {
            soureSlotList[i].gameObject.SetActive(false);
        }
        List<Vector3> soureTargetList = GetSoureItemPos(soureItemCount);

        for (int i = 0; i < soureTargetList.Count; i++)
        {
            soureSlotList[i].transform.localPosition = soureTargetList[i];
        }
        StartCoroutine(ActionGachaBg(objUIRemove));
    }
}
