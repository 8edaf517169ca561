/*
 * On Start, hides the shop background, main slot and source slots, then places the source slots
 * using the preset position list that matches soureItemCount. It then starts ActionGachaBg. Only
 * counts 1 through 5 have a preset list.
 */
using System.Collections.Generic;
using UnityEngine;
public class EffecExchange_tk2d: EffecExchange_base
{
    void Start()
    {
        objUIRemove.objShopBg.SetActive(false);
        mainEquipSlot.gameObject.SetActive(false);

        for (int i = 0; i < soureSlotList.Count; i++)
        {
            soureSlotList[i].gameObject.SetActive(false);
        }

        List<Vector3> soureTargetList = null;

        // Each count picks its own preset layout; for example, a count of 3 uses
        // item3SoureTargetPos, and slot i goes to entry i.
        if (soureItemCount == 1)
        {
            soureTargetList = item1SoureTargetPos;
        }
        else if (soureItemCount == 2)
        {
            soureTargetList = item2SoureTargetPos;
        }
        else if (soureItemCount == 3)
        {
            soureTargetList = item3SoureTargetPos;
        }
        else if (soureItemCount == 4)
        {
            soureTargetList = item4SoureTargetPos;
        }
        else if (soureItemCount == 5)
        {
            soureTargetList = item5SoureTargetPos;
        }

        for (int i = 0; i < soureTargetList.Count; i++)
        {
            soureSlotList[i].transform.localPosition = soureTargetList[i];
        }

        StartCoroutine(ActionGachaBg(objUIRemove));
    }
}
