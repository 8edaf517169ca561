/*
 * Prepares the enchant effect on Start by hiding the shop background, exp bar, level-up object,
 * main slot and source slots. It then places source slots at positions from
 * GetSoureItemPos(soureItemCount) and starts ActionGachaBg. soureSlotList must hold as many
 * entries as positions returned.
 */
using System.Collections.Generic;
using UnityEngine;
public class EffecEnchantEquip_tk2d : EffecEnchantEquip_base
{
    void Start()
    {
        objUIRemove.objShopBg.SetActive(false);
        progressBarExp.gameObject.SetActive(false);
        objLevleUp.SetActive(false);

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
