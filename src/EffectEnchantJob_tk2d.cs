/*
 * On Start, calls initObject, places the source slots at the positions from
 * GetSoureItemPos(soureItemCount), then starts ActionGachaBg.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectEnchantJob_tk2d : EffectEnchantJob_base
{
    void Start()
    {
        initObject();
        List<Vector3> soureTargetList = GetSoureItemPos(soureItemCount);

        for (int i = 0; i < soureTargetList.Count; i++)
        {
            soureSlotList[i].transform.localPosition = soureTargetList[i];
        }
        StartCoroutine(ActionGachaBg(objUIRemove));
    }
}
