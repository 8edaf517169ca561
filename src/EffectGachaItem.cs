/*
 * Plays the reveal effect for a consumable item gacha pull. init first applies the updated and new
 * items to the game data. It then expands the pulled id-to-count map into one entry per unit,
 * fills and hides the inherited slots, and starts the base class's removal animation. Each reveal
 * grows a slot into view, holds for two seconds, then advances itemOpenIndex and opens the item
 * result popup. SetItem cross-fades between two slots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EffectGachaItem : EffectGachaBase
{

    /// <summary>
    /// One entry per pulled unit, built by SetItemInfoList and passed whole to the result popup.
    /// </summary>
    private List<ItemUIInfo> itemInfoList = new List<ItemUIInfo>();

    public override void init(Dictionary<string, object> _dic)
    {
        
        // Here new_items is a dictionary rather than a list. Its update and new arrays reach the
        // game data before anything is shown.
        Dictionary<string, object> newItemInfo = (Dictionary<string, object>)_dic["new_items"];
        ArrayList updateItems = SYDefine.convertObjectToArray(newItemInfo, "update");
        ArrayList newItems = SYDefine.convertObjectToArray(newItemInfo, "new");
        // Either array may be absent, and a null result simply skips that step.
        if (updateItems != null)
        {
            SYGameDataManager.Instance.updateItems(updateItems);
        }

        if (newItems != null)
        {
            SYGameDataManager.Instance.addItems(newItems);
        }

        // gacha_items maps item ids to counts. If it is missing, the list stays empty and
        // itemCount is 0.
        Dictionary<string, object> itemList = SYDefine.convertObjectToDictionary(_dic, "gacha_items");


        SetItemInfoList(itemList);
        // Item pulls use a fixed tier 0 and money type 1 instead of values read from the payload.
        rarity = 0;


        moneyType = 1;


        itemCount = itemInfoList.Count;


        // The shop backgrounds are hidden. Every money icon is set to moneyIconName[1] but left
        // inactive.
        objUIRemove.objShopBg.SetActive(false);
        objZoomIn.objShopBg.SetActive(false);
        for(int i = 0; i < spriteMoneyIconList.Count; i++){
            spriteMoneyIconList[i].SetSprite( moneyIconName[moneyType] );
            spriteMoneyIconList[i].gameObject.SetActive(false);
        }


        // Every slot is deactivated. Only the first itemInfoList.Count slots receive a source, for
        // the reveal coroutines to show later.
        for(int i = 0; i < itemSlotList.Count; i++){
            if( i < itemInfoList.Count ){
                itemSlotList[i].SetSoure(itemInfoList[i]);
            }
            itemSlotList[i].gameObject.SetActive(false);
        }


        StartCoroutine(ActionRemoveUI());
    }


    /// <summary>
    /// Expands counts into one entry per unit, so {A: 3, B: 1} gives A, A, A, B, each with quantity
    /// 1. A count of zero or less adds nothing, and a value whose string form is not an integer
    /// throws FormatException. A null dictionary leaves the list unchanged.
    /// </summary>
    private void SetItemInfoList(Dictionary<string , object> _dic){
        if(_dic != null){
            foreach(KeyValuePair<string, object> kvp in _dic){

                int itemEa = int.Parse( kvp.Value.ToString() );
                for(int i = 0; i < itemEa; i++){
                    ItemUIInfo itemInfo = new ItemUIInfo(kvp.Key, 1);
                    itemInfoList.Add(itemInfo);
                }
            }
        }
    }


    // 아이템 오픈하기~~
    protected override IEnumerator ActionItem1Open(SoureSlot_tk2d _equipSlot_tk2d){
        

        // Reset the slot to its launch state: active, at item1OpenStartPos, zero scale, opaque
        // white.
        _equipSlot_tk2d.gameObject.SetActive( true );
        _equipSlot_tk2d.transform.localPosition = item1OpenStartPos;
        _equipSlot_tk2d.transform.localScale = Vector3.zero;
        _equipSlot_tk2d.SetColor( Color.white );
        
        float startTime = Time.time;
        
        while(true){
            float time = Time.time - startTime;
            // Phase one matches the equip reveal: position and scale animate over itemOpen1Time,
            // then a light effect is parented under the slot.
            Define_Action.Position.Action(_equipSlot_tk2d.transform, time, itemOpen1Time, item1OpenTargetPos, item1OpenStartPos);
            Define_Action.Scale.Action(_equipSlot_tk2d.transform, time, itemOpen1Time, Vector3.one, Vector3.zero);

            if( time > itemOpen1Time ){

                GameObject objLight = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_ENCHANT_ITEM_LIGHT");
                
                objLight.transform.parent = _equipSlot_tk2d.transform;
                Vector3 localPositionLight = Vector3.one;

                objLight.transform.localPosition = localPositionLight;
                objLight.transform.localScale = Vector3.one;

                break;
            }

            yield return null;
        }


        // Instead of sliding aside, the revealed item stays where phase one left it for a 2 second
        // hold before the popup opens.
        startTime = Time.time;
        while(true){
            float time = Time.time - startTime;
            if(time > 2.0f){
                break;
            }
            yield return null;            
        }


        // The counter is advanced before the popup opens, so it already includes this reveal.
        itemOpenIndex++;
        OpenInfoPopup();
    }



    // 이미 뽑은 아이템 변경
    protected override IEnumerator ActionItemRunResult(SoureSlot_tk2d _equipSlot_tk2d){
        
        // Same grow phase as ActionItem1Open, without the light effect.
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


        // Same 2 second hold as the first reveal before the counter advances and the popup opens.
        startTime = Time.time;
          while(true){
            float time = Time.time - startTime;
            if(time > 2.0f){
                break;
            }
            yield return null;            
        }


        itemOpenIndex++;
        OpenInfoPopup();
    }



    /// <summary>
    /// Starts the cross-fade between two slots. Both indices must be valid in itemSlotList.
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

        // Unlike the equip effect, the incoming slot is placed at the origin rather than at (-264,
        // 0).
        itemSlotList[_index].transform.localPosition = new Vector3(0f, 0f);
        itemSlotList[_index].transform.localScale = Vector3.one;   

        // The outgoing slot is recolored until endTime (0.3 s) passes and is then hidden.
        // itemOpenRunTime is only the duration handed to the color function.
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


        // The new slot appears only after the old one is hidden, then takes the reversed color
        // pair for 0.3 s.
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
    /// The popup receives the full item list and this GameObject, which gives it a handle back to
    /// this effect.
    /// </summary>
    protected override void OpenInfoPopup(){
        base.OpenInfoPopup();

        Dictionary<string , object> dic = new Dictionary<string, object>();
        dic.Add("itemInfoList", itemInfoList);
        dic.Add("EffectGachaItem", gameObject);

        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_ItemGachaReslt, dic);
    }


  


}
