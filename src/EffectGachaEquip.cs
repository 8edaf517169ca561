/*
 * Plays the reveal effect for an equipment gacha pull and hands the results to a popup. init reads
 * the pulled equipment from the payload, derives a display tier from the highest rarity, fills the
 * inherited slot list and starts the base class's removal animation. The reveal coroutines grow a
 * slot into view and slide it aside, then advance the shared itemOpenIndex and open the result
 * popup. SetItem cross-fades from one shown slot to another. rarity, moneyType, itemCount and
 * itemSlotList are state shared with EffectGachaBase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectGachaEquip : EffectGachaBase
{

    /// <summary>
    /// Filled once by init in payload order. Slot i shows entry i, and the whole list is handed to
    /// the result popup.
    /// </summary>
    private List<EquipUIInfo> equipInfoList = new List<EquipUIInfo>();

    public override void init(Dictionary<string, object> _dic)
    {
        
        // The payload must hold an ArrayList of per-item dictionaries under new_items. A missing
        // key throws KeyNotFoundException and any other type throws InvalidCastException.
        ArrayList aryEquip = (ArrayList)_dic["new_items"];

        // The highest rarity across all pulled items decides the effect tier. An empty list leaves
        // it at 0, which maps to tier 0.
        int maxRarity = 0;
        foreach( Dictionary<string,object> itemInfo in aryEquip ){
            EquipUIInfo equipInfo = new EquipUIInfo(itemInfo);
            equipInfoList.Add(equipInfo);

            if(maxRarity < equipInfo.rarity){
                maxRarity = equipInfo.rarity; 
            }
            
        }


        // Tier mapping: below 21 gives 0, 21 to 50 gives 1, and 51 and up gives 2. For example,
        // items of rarity 12 and 35 give a maximum of 35 and so tier 1.
        if(maxRarity < 21){
            rarity = 0;
        }
        else if(maxRarity < 51){
            rarity = 1;
        }        
        else if(maxRarity >= 51){
            rarity = 2;
        }


        // moneyType arrives as a plain object and is parsed through its string form, so a
        // non-numeric value throws FormatException.
        moneyType = int.Parse(_dic["moneyType"].ToString());


        itemCount = equipInfoList.Count;

        // Only the first min(slot count, item count) slots get a source. Extra slots keep what
        // they held, and items beyond the slot count get no slot.
        for(int i = 0; i < itemSlotList.Count; i++){
            if( i < equipInfoList.Count ){
                itemSlotList[i].SetSoure(equipInfoList[i]);
            }   
        }


        // initObject and ActionRemoveUI come from the base class and start only after every field
        // above has been filled.
        initObject();
        StartCoroutine(ActionRemoveUI());
    }



    // 아이템 오픈하기~~
    protected override IEnumerator ActionItem1Open(SoureSlot_tk2d _equipSlot_tk2d){
        

        // Reset the slot to its launch state so a reused slot starts clean: active, at
        // item1OpenStartPos, zero scale and opaque white.
        _equipSlot_tk2d.gameObject.SetActive( true );
        _equipSlot_tk2d.transform.localPosition = item1OpenStartPos;
        _equipSlot_tk2d.transform.localScale = Vector3.zero;
        _equipSlot_tk2d.SetColor( Color.white );
        
        // Phase one moves and scales the slot between the start and target positions over
        // itemOpen1Time, timed with Time.time.
        float startTime = Time.time;
        
        while(true){
            float time = Time.time - startTime;
            Define_Action.Position.Action(_equipSlot_tk2d.transform, time, itemOpen1Time, item1OpenTargetPos, item1OpenStartPos);
            Define_Action.Scale.Action(_equipSlot_tk2d.transform, time, itemOpen1Time, Vector3.one, Vector3.zero);

            // The check runs after that frame's Action calls, so the slot is drawn at or past
            // itemOpen1Time before the light is attached.
            if( time > itemOpen1Time ){

                // The light effect is parented under the slot so it moves with it. It sits at
                // local (1,1,1) with unit scale.
                GameObject objLight = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_ENCHANT_ITEM_LIGHT");
                
                objLight.transform.parent = _equipSlot_tk2d.transform;
                Vector3 localPositionLight = Vector3.one;

                objLight.transform.localPosition = localPositionLight;
                objLight.transform.localScale = Vector3.one;

                break;
            }

            yield return null;
        }


        // Phase two slides the slot over 0.3 seconds from item1OpenTargetPos to (-264, 0), the
        // same spot the SetItem cross-fade uses.
        Vector3 infoPos = new Vector3(-264f, 0f);
        startTime = Time.time;
        while(true){
            float time = Time.time - startTime;
            Define_Action.Position.Action(_equipSlot_tk2d.transform, time, 0.3f, infoPos, item1OpenTargetPos);
            if(time > 0.3f){
                break;
            }
            yield return null;            
        }


        // itemOpenIndex is advanced before the popup opens, so the shared counter already counts
        // this reveal.
        itemOpenIndex++;
        OpenInfoPopup();
    }


    // 이미 뽑은 아이템 변경
    protected override IEnumerator ActionItemRunResult(SoureSlot_tk2d _equipSlot_tk2d){
        
        // Same launch reset and grow phase as ActionItem1Open, but no light effect is attached.
        _equipSlot_tk2d.gameObject.SetActive( true );
        _equipSlot_tk2d.transform.localPosition = item1OpenStartPos;
        _equipSlot_tk2d.transform.localScale = Vector3.zero;
        _equipSlot_tk2d.SetColor( Color.white );


        Color color = new Color(1, 1, 1, 0);

        float startTime = Time.time;
        
        while(true){
            float time = Time.time - startTime;

            Define_Action.Position.Action(_equipSlot_tk2d.transform, time, itemOpen1Time, item1OpenTargetPos, item1OpenStartPos);
            Define_Action.Scale.Action(_equipSlot_tk2d.transform, time, itemOpen1Time, Vector3.one, Vector3.zero);

            if( time > itemOpen1Time ){
                break;
            }
            
            yield return null;
        }


        startTime = Time.time;

        Vector3 infoPos = new Vector3(-264f, 0f);
        startTime = Time.time;
        while(true){
            float time = Time.time - startTime;
            Define_Action.Position.Action(_equipSlot_tk2d.transform, time, 0.3f, infoPos, item1OpenTargetPos);
            if(time > 0.3f){
                break;
            }
            yield return null;            
        }

        itemOpenIndex++;
        OpenInfoPopup();
    }


    /// <summary>
    /// Starts the cross-fade from the slot at _indexOld to the slot at _index. Both must be valid
    /// indices into itemSlotList.
    /// </summary>
    public void SetItem(int _indexOld, int _index){
        StartCoroutine(ActionItemRunResult(_indexOld, _index));
    }


    // 보여지고 있는 아이템 변경
    private IEnumerator ActionItemRunResult(int _indexOld, int _index){
        
        float startTime = Time.time;
        float endTime = 0.3f;

        Color targetColor = new Color(1, 1, 1, 1);
        Color starColor = new Color(1, 1, 1, 0);

        // The incoming slot is placed at (-264, 0) at full scale before any fading, matching where
        // a revealed slot ends up.
        itemSlotList[_index].transform.localPosition = new Vector3(-264f, 0f);
        itemSlotList[_index].transform.localScale = Vector3.one;       

        // The outgoing slot is recolored every frame. The loop stops after endTime (0.3 s), while
        // itemOpenRunTime is the duration given to the color function, and the old slot is then
        // hidden.
        while(true){
            float time = Time.time - startTime;

            Color color = Define_Action.ColorAction.CommonAction(time, itemOpenRunTime, starColor, targetColor);
            itemSlotList[_indexOld].SetColor(color);

            if(time > endTime){
                itemSlotList[_indexOld].gameObject.SetActive(false);
                break;
            }


            yield return null;
        }


        // The new slot is activated only once the old one is hidden. It is then recolored with the
        // reversed color pair for another 0.3 s.
        itemSlotList[_index].gameObject.SetActive(true);

        startTime = Time.time;
        while(true){
            float time = Time.time - startTime;

            Color color = Define_Action.ColorAction.CommonAction(time, itemOpenRunTime, targetColor, starColor);
            itemSlotList[_index].SetColor(color);

            if(time > endTime){
                break;
            }


            yield return null;
        }


    }



    /// <summary>
    /// After the base step, the popup receives the full equip list and this GameObject, which gives
    /// it a handle back to this effect.
    /// </summary>
    protected override void OpenInfoPopup(){
        base.OpenInfoPopup();

        Dictionary<string , object> dic = new Dictionary<string, object>();
        dic.Add("equipInfoList", equipInfoList);
        dic.Add("EffectGachaEquip", gameObject);

        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_EquipGachaReslt, dic);
    }




}
