/*
 * Shows one medal-shop entry in a scroll list and buys it. init reads the player's gold and silver
 * medal balances and the entry's index, type, value, medal costs and monthly limit. It then lays
 * out the slot by type through SetEquip, SetItem or SetMoney. OnItemInfoClick checks the limit,
 * the balances and the held item count, then sends a medal_shop_buy request. Its reply goes to
 * result, which stores the new balances and items, raises buy_count and asks obj to reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemExchangeMedal : ScrollUIItem
{
    public UILabel labelName;
    public UILabel labelItemType;
    public UILabel labelMedal1;
    public UILabel labelMedal2;
    public GameObject objGrade;
    public UILabel labelGrade;
    public GameObject objLevel;
    public UILabel labelLevel;
    public GameObject objStatus;
    public UISprite spriteIcon;
    public UILabel labelStatus;
    public UISprite spriteJobIcon;
    public UILabel labelText;

    public GameObject equipSlot;
    public GameObject itemSlot;
    public UISprite spriteLine;
    public UISprite spriteBg;

    public UISprite spriteGrade;
    public UISprite spriteElement;
    public UITexture textureEquipIcon;

    public UITexture textureItemIcon;
    public UILabel labelItemCount;

    /// <summary>
    /// Player balances captured in init and compared against the costs in OnItemInfoClick.
    /// </summary>
    int medal_gold;
    int medal_silver;
    /// <summary>
    /// Costs read from need_cm and need_dm; labelMedal1 shows cm and labelMedal2 shows dm.
    /// </summary>
    int cm;
    int dm;
    /// <summary>
    /// type selects the slot layout, and value is its payload: an equipment or item id, an amount,
    /// or a sprite name for JOB.
    /// </summary>
    string type;
    string value;
    /// <summary>
    /// Receives the Relaod message after a successful purchase.
    /// </summary>
    GameObject obj;
    /// <summary>
    /// Purchases this month, passed in by the caller; the remaining count shown is monthly_limit
    /// minus buy_count.
    /// </summary>
    int buy_count;
    int monthly_limit;

    public void init(Dictionary<string, object> _info, GameObject _obj, int _buyCount)
    {
        Dictionary<string, object> info = SYGameDataManager.Instance.getUserInfo();
        // The dictionary indexer throws if the key is absent, and int.Parse throws on non-numeric
        // text.
        medal_gold = int.Parse(info ["medal_gold"].ToString());
        medal_silver = int.Parse(info ["medal_silver"].ToString());

        // index comes from ScrollUIItem and is sent as shop_code when buying.
        index = SYDefine.convertObjectToInt(_info,"index");
        type = SYDefine.convertObjectToString(_info,"type");
        value = SYDefine.convertObjectToString(_info,"value");
        cm = SYDefine.convertObjectToInt(_info,"need_cm");
        dm = SYDefine.convertObjectToInt(_info,"need_dm");
        obj = _obj;
        buy_count = _buyCount;
        monthly_limit = SYDefine.convertObjectToInt(_info,"monthly_limit");

        // This format groups thousands and always shows at least one digit, so 1500 reads 1,500
        // and 0 reads 0.
        labelMedal1.text = cm.ToString("###,##0");
        labelMedal2.text = dm.ToString("###,##0");

        // A type outside this chain leaves the slots and job icon as the prefab had them; only the
        // remaining-count label below is set.
        if (type.Equals("WEAPON"))
        {
            equipSlot.SetActive(true);
            itemSlot.SetActive(false);
            SetEquip(value);
            spriteJobIcon.gameObject.SetActive(false);
        }
        else if (type.Equals("ITEM"))
        {
            equipSlot.SetActive(false);
            itemSlot.SetActive(true);
            SetItem(value, 1);
            spriteJobIcon.gameObject.SetActive(false);
        }
        else if (type.Equals("GOLD"))
        {
            labelItemType.text = Define.GetSYServerText(51815);
            equipSlot.SetActive(false);
            itemSlot.SetActive(true);
            // For the currency types value must be a plain integer, or int.Parse throws.
            SetMoney("icon_G",int.Parse(value));
            spriteJobIcon.gameObject.SetActive(false);
        }
        else if (type.Equals("POINT"))
        {
            labelItemType.text = Define.GetSYServerText(51816);
            equipSlot.SetActive(false);
            itemSlot.SetActive(true);
            SetMoney("icon_MS",int.Parse(value));
            spriteJobIcon.gameObject.SetActive(false);
        }
        else if (type.Equals("CASH"))
        {
            labelItemType.text = Define.GetSYServerText(51814);
            equipSlot.SetActive(false);
            itemSlot.SetActive(true);
            SetMoney("icon_D",int.Parse(value));
            spriteJobIcon.gameObject.SetActive(false);
        }
        else if (type.Equals("JOB"))
        {
            equipSlot.SetActive(false);
            itemSlot.SetActive(false);
            // For JOB, value is used directly as a sprite name, and the grade, level and status
            // blocks are hidden.
            spriteJobIcon.spriteName = value;
            spriteJobIcon.MakePixelPerfect();
            objGrade.SetActive(false);
            objLevel.SetActive(false);
            objStatus.SetActive(false);
        }
        // Example: monthly_limit 5 and buy_count 2 pass 3 to the server text.
        labelText.text =  Define.GetSYServerText(51812,(monthly_limit - buy_count).ToString());
    }

    /// <summary>
    /// Currency layout: hides the name, grade, level, status, frame and background, and shows a
    /// 64x64 icon with the amount, unformatted.
    /// </summary>
    void SetMoney(string _sptieName, int _count)
    {
        labelName.gameObject.SetActive(false);
        objGrade.SetActive(false);
        objLevel.SetActive(false);
        objStatus.SetActive(false);

        textureItemIcon.mainTexture = DefineIcon.GetECTIconName(_sptieName);
        textureItemIcon.SetDimensions(64, 64);
        labelItemCount.text = _count.ToString();
        spriteLine.gameObject.SetActive(false);
        spriteBg.gameObject.SetActive(false);
        
    }

    /// <summary>
    /// Looks the id up in item_list, then sets the type text, name, grade, x80 icon and
    /// rarity-based frame and background.
    /// </summary>
    void SetItem(string _itemId, int _count)
    {
        objLevel.SetActive(false);
        objStatus.SetActive(false);

        Dictionary<string, object> info = SYGameInfoManager.Instance.getInfoByItemID("item_list", _itemId);

        DefineItem.eRarity rarity = (DefineItem.eRarity)SYDefine.convertObjectToInt(info, "rarity");
        string type = SYDefine.convertObjectToString(info,"type");

        labelItemType.text = DefineItem.GetItemTypeText(type);
        labelName.text = SYDefine.convertObjectToString(info, "name");

        // Each P in the rarity's enum name displays as +.
        labelGrade.text = rarity.ToString().Replace("P", "+");
        textureItemIcon.mainTexture = DefineIcon.GetItemIconName_x80(_itemId);
        spriteBg.spriteName = DefineItem.GetSlotItemBGName(rarity, true);
        spriteBg.MakePixelPerfect();
        spriteLine.spriteName = DefineItem.GetSlotItemFrameName(rarity);
        spriteLine.MakePixelPerfect();
        // init always passes 1 here.
        labelItemCount.text = _count.ToString("###,##0");
    }

    /// <summary>
    /// Equipment layout at level 1: looks the id up in equipments_list and hides the count label.
    /// Frame and background depend on whether DefineItem treats the type as a weapon, and only
    /// weapons show the element icon and a background chosen by element and rarity.
    /// </summary>
    void SetEquip(string _equipId)
    {
        Dictionary<string, object> info = SYGameInfoManager.Instance.getInfoByEquipID("equipments_list", _equipId);

        labelItemCount.gameObject.SetActive(false);

        int element = SYDefine.convertObjectToInt(info, "element");
        DefineItem.eElement elementEnum = (DefineItem.eElement)element;
        
        DefineItem.eRarity rarity = (DefineItem.eRarity)SYDefine.convertObjectToInt(info, "rarity");
        string type = SYDefine.convertObjectToString(info, "type");

        labelItemType.text = DefineItem.GetEquipTypeText(type);
        labelName.text = SYDefine.convertObjectToString(info, "name");
		
        // Shown as level 1, the same level used for the stat value below.
        labelLevel.text = "1";
        labelGrade.text = rarity.ToString().Replace("P", "+");
		
        if(DefineItem.WeaponType(type))
        {
            spriteElement.gameObject.SetActive(true);
            spriteLine.spriteName = DefineItem.GetSlotEquipFrameName(rarity);
            spriteBg.spriteName = DefineItem.GetSlotEquipBGName(elementEnum, rarity, true);
        }
        else
        {
            spriteElement.gameObject.SetActive(false);
            spriteLine.spriteName = DefineItem.GetSlotItemFrameName(rarity);
            spriteBg.spriteName = DefineItem.GetSlotItemBGName(rarity, true);
        }

        // A null sprite means this type has no stat to show, so spriteIcon and labelStatus keep
        // their prefab contents.
        string statusIcon = DefineIcon.EquipStatusSprite(type);
        if(null != statusIcon)
        {
            spriteIcon.spriteName = statusIcon;
            spriteIcon.MakePixelPerfect();
            // A minimal equipment record at grade 1, level 1 lets getEquipmentItemValue compute
            // the stat. N0 groups thousands and drops decimals.
            Dictionary<string, object> equipment = new Dictionary<string, object>();
            equipment.Add("item_id", _equipId);
            equipment.Add("grade", 1);
            equipment.Add("level", 1);
            labelStatus.text = SYGameDataManager.Instance.getEquipmentItemValue(equipment).ToString("N0");
        }
        
        spriteBg.MakePixelPerfect();
        spriteLine.MakePixelPerfect();
		
        spriteGrade.spriteName = DefineIcon.GetRarityIcon(rarity);
        spriteGrade.MakePixelPerfect();
        spriteElement.spriteName = DefineIcon.GetElementIcon_S(elementEnum);
        spriteElement.SetDimensions(24,24);
		
        textureEquipIcon.mainTexture = DefineIcon.GetEquipIconName_x80(type, _equipId, 1);
        // Shader.Find returns null if no shader by this name is available at runtime.
        textureEquipIcon.shader = Shader.Find("Unlit/Transparent Colored");
        textureEquipIcon.SetDimensions(80, 80);
    }

    /// <summary>
    /// Checks run in order and stop at the first failure with an error popup: monthly limit
    /// reached, gold below dm, silver below cm, then, for ITEM only, 99 or more already held.
    /// Nothing is deducted locally; the server reply decides.
    /// </summary>
    void OnItemInfoClick()
    {
        if (buy_count >= monthly_limit)
        {
            SYPopupManager.Instance.pushErrorPopup("더 이상 구매 할 수 없습니다. 덱스트 메시지 필요 합니다.");
            return;
        }

        if (medal_gold < dm)
        {
            SYPopupManager.Instance.pushErrorPopup("메달이 부족 합니다. 덱스트 메시지 필요 합니다.");
            return;
        }

        if (medal_silver < cm)
        {
            SYPopupManager.Instance.pushErrorPopup("메달이 부족 합니다. 덱스트 메시지 필요 합니다.");
            return;
        }

        if (type.Equals("ITEM"))
        {
            int count = SYGameDataManager.Instance.getItemCount(value);
            if (count >= 99)
            {
                SYPopupManager.Instance.pushErrorPopup("이미 최대 아이템 보유 수량 입니다. 덱스트 메시지 필요 합니다.");
                return;
            }
        }

        WebObject web = new WebObject();
        // The reply reaches result through WebEvent, and the shop entry is named by index sent as
        // shop_code.
        web.WebEvent += result;
        web.setParam("command", "medal_shop_buy");
        web.setParam("shop_code", index);
        WebConnector.Instance.request(web);

    }

    /// <summary>
    /// Applies a purchase reply. On OK it stores the medal balances, merges new and updated items
    /// and any equipment into local data, then raises buy_count, refreshes the remaining label and
    /// messages obj. Any other state shows the limit error popup.
    /// </summary>
    public void result(Dictionary<string, object> result)
    {
        // state must arrive as a string; a boxed number makes this cast throw.
        int state = int.Parse((string)result["state"]);
        if (state == (int)SYDefine.eRESULT.OK)
        {
            SYGameDataManager.Instance.setUserInfo ("medal_silver", result ["medal_silver"].ToString ());
            SYGameDataManager.Instance.setUserInfo ("medal_gold", result ["medal_gold"].ToString ());

            Dictionary<string, object> itemResult = SYDefine.convertObjectToDictionary(result, "item_result");
            if (itemResult != null)
            {
                // Both lists go through addItems, and either may be absent.
                ArrayList itemUpdateUrsArray = SYDefine.convertObjectToArray(itemResult, "update");
                ArrayList itemNewUrsArray = SYDefine.convertObjectToArray(itemResult, "new");

                if (itemNewUrsArray != null)
                {
                    SYGameDataManager.Instance.addItems(itemNewUrsArray);
                }

                if (itemUpdateUrsArray != null)
                {
                    SYGameDataManager.Instance.addItems(itemUpdateUrsArray);
                }
            }

            ArrayList equipmentUrsArray = SYDefine.convertObjectToArray(result, "equipment_result");
            if (null != equipmentUrsArray)
            {
                SYGameDataManager.Instance.CharacterInfo.EquipInfo.addEquipments(equipmentUrsArray);
            }
            string medalSilver = SYDefine.convertObjectToString(result, "medal_silver");
            string medalGold = SYDefine.convertObjectToString(result, "medal_gold");

            if (medalSilver != null)
            {
                SYGameDataManager.Instance.setUserInfo("medal_silver", result["medal_silver"].ToString());
            }

            if (medalGold != null)
            {
                SYGameDataManager.Instance.setUserInfo("medal_gold", result["medal_gold"].ToString());
            }
			
            buy_count++;
            labelText.text =  Define.GetSYServerText(51812,(monthly_limit - buy_count).ToString());
            // With DontRequireReceiver nothing happens if obj has no method of exactly this name.
            obj.SendMessage("Relaod",SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SYPopupManager.Instance.pushErrorPopup("더 이상 구매 할 수 없습니다. 덱스트 메시지 필요 합니다.");
        }
    }
}
