/*
 * Plays the result animation for enchanting an equipment skill and then opens the result popup.
 * init reads the server result: the success code, the source items consumed and the equipment
 * slot. It fills the source slots, hides the slot UI and starts the base class's ActionRemoveUI
 * coroutine. ActionFail and ActionResult are timed coroutines that stage effects under the main
 * equipment slot. Each ends in OpenInfoPopup, which hands the equipment, this effect object and
 * the success code to the skill-enchant result popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class EffectEnchantEquipSkill : EffectEnchantEquipSkill_base
{
    /// <summary>
    /// Built in init from the equipment at the index the caller passes. It is shown in the main
    /// slot and passed to the result popup.
    /// </summary>
    private EquipUIInfo equipInfo;

    /// <summary>
    /// Holds the updated items first and then the removed ones, in server order. Slot i shows item
    /// i.
    /// </summary>
    private List<ItemUIInfo> soureItemList = new List<ItemUIInfo>();

  

    /// <summary>
    /// Needs a "result" entry holding "result" and "use_items", plus a top-level "equipIndex". The
    /// items must be collected before soureItemCount is set and before the slots and positions are
    /// assigned.
    /// </summary>
    public override void init(Dictionary<string,object> _dic)
    {
        Dictionary<string, object> _resultDic = SYDefine.convertObjectToDictionary(_dic,"result");
        // Drives the animation: ActionResult shows the "GREAT" banner only when this is 2, and
        // removes its banner only when it is above 0.
        success = int.Parse(_resultDic["result"].ToString());

        var _itemResult = (Dictionary<string, object>)_resultDic["use_items"];

        SetItemInfoList(SYDefine.convertObjectToArray(_itemResult, "updated"));
        SetItemInfoList(SYDefine.convertObjectToArray(_itemResult, "removed"));

        soureItemCount = soureItemList.Count;
        SetEffectItemSot();

        int equipIndex = int.Parse(_dic["equipIndex"].ToString());
        equipInfo = new EquipUIInfo(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(equipIndex));

        mainEquipSlot.SetEquipItem(equipInfo);

        // All slot visuals start hidden.
        objUIRemove.objShopBg.SetActive(false);
        mainEquipSlot.gameObject.SetActive(false);
        for (int i = 0; i<soureSlotList.Count; i++)
        {
            soureSlotList[i].gameObject.SetActive(false);
        }
        // Lays out the positions for this item count. The loop indexes soureSlotList by position,
        // so there must be at least as many slots as positions.
        List<Vector3> posList = GetSoureItemPos(soureItemCount);
        for (int i = 0; i < posList.Count; i++ )
        {
            soureSlotList[i].transform.localPosition = posList[i];
        }
        StartCoroutine(ActionRemoveUI());
    }

    /// <summary>
    /// A null array, such as a missing "updated" or "removed" key, adds nothing. Each element must
    /// be a Dictionary&lt;string, object&gt;.
    /// </summary>
    private void SetItemInfoList(ArrayList _array)
    {
        if (_array != null)
        {
            foreach (object item in _array)
            {
                ItemUIInfo tempItemInfo = new ItemUIInfo((Dictionary<string, object>)item);
                soureItemList.Add(tempItemInfo);
            }
        }
    }


    /// <summary>
    /// Walks the item list by index, so it needs at least as many slots as items.
    /// </summary>
    private void SetEffectItemSot()
    {
        for(int i = 0 ; i <  soureItemList.Count; i++)
        {
            soureSlotList[i].SetSoure(soureItemList[i]);
        }
    }

    protected override IEnumerator ActionFail()
    {
        // Setting skip right away marks the sequence as started.
        skip = true;
        float startTime = Time.time;

        GameObject effectObj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_GACHA_EF_OPEN_LIGHT");
        effectObj.transform.localPosition = new Vector3(0f,0f,-50f);

        bool destroy = false;
        while(true)
        {
            float time = Time.time - startTime;

            // The destroy flag makes the pulse and light objects go away once, on the first frame
            // past 1.5 s, while the opening light stays until 3.0 s.
            if(time > 1.5f && destroy == false)
            {
                destroy = true;
                DestroyImmediate(SHOP_ENCHANT_ITEM_PULSE);
                DestroyImmediate(SHOP_ENCHANT_ITEM_LIGHT);
            }

            if(time > 3.0f)
            {
                DestroyImmediate(effectObj);
                break;
            }
            yield return null;
        }

        SoundManager.Instance.PlayJingleSound(9);
        effectObj = SlotEffectLoad(mainEquipSlot.transform, "ENCHANT_SKILL_FAIL");
        effectObj.transform.localPosition = new Vector3(0f,0f,-50f);

        startTime = Time.time;
        while(true)
        {
            float time = Time.time - startTime;
            if(time > 1.5f)
            {
                // Languages other than KO and EN also keep the empty suffix. For example, KO loads
                // "SHOP_ENCHANT_ITEM_FAIL_KR".
                string language = string.Empty;
                switch(GameConfig.Language)
                {
                    case (int)GameConfig.ELanguageType.KO: language = "_KR"; break;
                    case (int)GameConfig.ELanguageType.EN: language = string.Empty; break;
                }
                // The fail effect and this banner are left in place; only the opening light is
                // destroyed in this coroutine.
                effectObj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_FAIL"+language);


                effectObj.transform.localPosition = new Vector3(0f,143f,-60f);

                break;
            }
            yield return null;
        }

        OpenInfoPopup();
    }


    /// <summary>
    /// Timeline: opening light for 3 s, then jingle 8. After 0.5 s come the highlight, particle and
    /// banner effects. After another 1.5 s the slot slides to (-264, 0) over 0.3 s, and then the
    /// popup opens.
    /// </summary>
    protected override IEnumerator ActionResult()
    {       
        skip = true;
        float startTime = Time.time;

        GameObject effectObj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_GACHA_EF_OPEN_LIGHT");
        effectObj.transform.localPosition = new Vector3(0f,0f,-50f);
        while(true)
        {
            float time = Time.time - startTime;
            if(time > 3.0f)
            {
                DestroyImmediate(effectObj);
                break;
            }
            yield return null;
        }

        // sound play 
        SoundManager.Instance.PlayJingleSound(8);
        
        startTime = Time.time;
        while(true)
        {
            float time = Time.time - startTime;
            if(time > 0.5f)
            {
                string language = string.Empty;
                switch(GameConfig.Language)
                {
                    case (int)GameConfig.ELanguageType.KO: language = "_KR"; break;
                    case (int)GameConfig.ELanguageType.EN: language = string.Empty; break;
                }
                SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_HIGHLIGHT");
                SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_PARTICLE");
                // success 2 picks the GREAT banner; any other value picks the plain one. The
                // language suffix is added to either.
                effectObj =  SlotEffectLoad(mainEquipSlot.transform, success == 2 ? "SHOP_ENCHANT_ITEM_SUCCESS_GREAT"+language : "SHOP_ENCHANT_ITEM_SUCCESS"+language);


                Vector3 tempLocalPos = new Vector3(0f,105f,0f);

                effectObj.transform.localPosition = tempLocalPos;
                break;
            }
            yield return null;
        }

        startTime = Time.time;
        while(true)
        {
            float time = Time.time - startTime;
            if(time > 1.5f)
            {
                break;
            }
            yield return null;
        }


        Vector3 startPos = mainEquipSlot.transform.localPosition;
        Vector3 infoPos = new Vector3(-264,0);
        

        startTime = Time.time;
        while(true)
        {
            float time = Time.time - startTime;
            // Called every frame with the elapsed time, the 0.3 s span, the target and the start
            // position. The loop exits on the first frame past 0.3 s.
            Define_Action.Position.Action(mainEquipSlot.transform, time, 0.3f, infoPos, startPos);
            if(time > 0.3f)
            {
                break;
            }
            yield return null;
        }
        
        if(success > 0)
        {
            DestroyImmediate(effectObj);
        }
        OpenInfoPopup();
    }


    /// <summary>
    /// The popup receives this GameObject under "EffecExchange", so it can reach the effect after
    /// the animation.
    /// </summary>
    protected override void OpenInfoPopup()
    {
        Dictionary<string,object> popupParam = new Dictionary<string,object>();
        popupParam.Add("equipInfo",equipInfo);
        popupParam.Add("EffecExchange",gameObject);
        popupParam.Add("success",success);
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_SkillEnchantResult, popupParam);
    }
}
