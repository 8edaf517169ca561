/*
 * Shows an equipment detail popup with its level, exp progress, stat, skill, effects and weapon
 * attack range, plus a button to mount or unmount it. The caller supplies the item, the character,
 * the object to reload, whether the item is mounted and whether it is locked. The button sends an
 * equipment_mount or equipment_unmount request. The reply updates the character's equipment data,
 * tells targetObj to "Reload" and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupEquipInfoUI : SYLayer_Popup
{
    public EquipSlotUIInfo equipSlot;

    public UILabel labelTitle;
    public UILabel labelKind;
    public UILabel labelEquipName;
    public UISprite spriteRarity;
    public UILabel labelLv;
    public UISlider progressBarExp;
    public UILabel labelexp;
    public UILabel labelStatText;
    public UILabel labelStat;
    public UILabel labelEquipButton;
    public UISprite spriteSkillIcon;
    public UILabel labelEffect;
    public UILabel labelSkillContents;

    public List<UISprite> spriteAtkrangeList = new List<UISprite>();
    public GameObject objArrackRangeBase;
    public GameObject objArrackRangeInfo;
    public GameObject objArrackRangeText;
    public GameObject buttonEquip;

    private EquipUIInfo equipInfo;
    private CharacterUIInfo characterInfo;
    private GameObject targetObj;
    /// <summary>
    /// True when the item is currently mounted. It picks the button caption and which server
    /// command OnEquipClick sends.
    /// </summary>
    private bool equip_mounting;
    private bool lockEquip;

    public override void init(Dictionary<string, object> _dic)
    {
        equipInfo = (EquipUIInfo)_dic["equipInfo"];
        characterInfo = (CharacterUIInfo)_dic["characterInfo"];
        targetObj = (GameObject)_dic["targetObj"];
        equip_mounting = (bool)_dic["equip_mounting"];
        lockEquip = (bool)_dic["lockEquip"];

        // The button is shown for a mounted item so it can be unmounted. For an unmounted item it
        // is shown only when the item is not locked.
        if (equip_mounting)
        {
            buttonEquip.SetActive(true);
        }
        else
        {
            if (lockEquip)
            {
                buttonEquip.SetActive(false);
            }
            else
            {
                buttonEquip.SetActive(true);
            }
        }
        labelTitle.text = Define.GetSYServerText(2628, equipInfo.equipLevel.ToString());
        labelKind.text = DefineItem.GetEquipTypeText(equipInfo.itemType);
        labelEquipName.text = equipInfo.itemName;
        labelLv.text = Define.GetSYServerText(2629, equipInfo.level.ToString());

        labelEffect.gameObject.SetActive(false);
        // A skill id of "0" means the item has no skill, so the skill line is hidden. Otherwise
        // the line shows name, skill level and description from "weapon_skill_list".
        if (equipInfo.skill.CompareTo("0") != 0)
        {
            Dictionary<string, object> dicSkill = SYGameInfoManager.Instance.getInfoByEquipSkillID("weapon_skill_list", equipInfo.skill);
            labelSkillContents.text = dicSkill["skill_name"].ToString() + " Lv.(" + equipInfo.skillLevel + ") : " + dicSkill["description"].ToString();
        }
        else
        {
            labelSkillContents.gameObject.SetActive(false);
        }

        
        Dictionary<string, object> expDic = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("equipments_level_list");
        int maxLevel = GetEquipMaxLevel(expDic);

        // The progress uses the same cumulative level-to-exp table as the enchant result. For
        // example, with "3" mapped to 100, "4" mapped to 250 and exp 175, the bar is 0.5 and shows
        // "50%". Here the value is not clamped above 1.
        if (maxLevel > equipInfo.level)
        {
            progressBarExp.foregroundWidget.gameObject.SetActive(true);
            labelexp.gameObject.SetActive(true);

            int levelUpCost = int.Parse(expDic[(equipInfo.level + 1).ToString()].ToString());
            int levelCost = int.Parse(expDic[equipInfo.level.ToString()].ToString());
            int levelMax = levelUpCost - levelCost;
            int levelExp = equipInfo.exp - levelCost;
            float progressBar = (float)levelExp / (float)levelMax;
            progressBarExp.value = progressBar;
            labelexp.text = (progressBar * 100).ToString("N0") + "%";
        }
        else
        {
            // At the top level of the table, the bar's fill widget is hidden and the label shows
            // "0%".
            progressBarExp.foregroundWidget.gameObject.SetActive(false);
            labelexp.text = "0%";
        }
        // All attack range widgets start hidden. Only the weapon branch turns them back on through
        // SetAttackRange.
        objArrackRangeBase.gameObject.SetActive(false);
        objArrackRangeInfo.gameObject.SetActive(false);
        objArrackRangeText.gameObject.SetActive(false);
        if (equipInfo.itemType.Equals("ACCESSORY"))
        {
            labelStatText.gameObject.SetActive(false);
            labelStat.gameObject.SetActive(false);
        }
        else if (equipInfo.itemType.Equals("ARMOR"))
        {
            SetEquipValue(2631);
        }
        else if (equipInfo.itemType.Equals("HELMET"))
        {
            SetEquipValue(2631);
        }
        else if (equipInfo.itemType.Equals("SHIELD"))
        {
            SetEquipValue(2631);
        }
        else if (DefineItem.WeaponType(equipInfo.itemType))
        {
            SetEquipValue(2630);
            SetAttackRange(equipInfo.itemType);
        }
        // The caption uses server text 2642 when the item is mounted and 2635 when it is not, in
        // line with the command OnEquipClick will send.
        labelEquipButton.text = Define.GetSYServerText((equip_mounting ? 2642 : 2635));

        // Each effect in the dictionary is shown in the label on its own line.
        if (equipInfo.effectDic != null)
        {
            labelEffect.gameObject.SetActive(true);
            string effectText = "";
            foreach (var item in equipInfo.effectDic)
            {
                effectText += (effectText.Length > 0 ? "\n" : "") + DefineItem.GetEquipEffectText(item.Key, item.Value);
            }
            labelEffect.text = effectText;
        }

        spriteRarity.spriteName = DefineIcon.GetRarityIcon((DefineItem.eRarity)equipInfo.rarity);
        spriteRarity.MakePixelPerfect();
        // base.init runs last, after every widget has been filled.
        equipSlot.SetEquipItem(equipInfo, false);
        base.init();
    }

    /// <summary>
    /// Returns the largest integer key in the level table, or 0 when it is empty. A non-numeric key
    /// makes int.Parse throw.
    /// </summary>
    private int GetEquipMaxLevel(Dictionary<string, object> expInfo)
    {
        int must = 0;

        foreach (var exp in expInfo)
        {
            int expInt = int.Parse(exp.Key);
            must = must < expInt ? expInt : must;
        }

        return must;
    }

    /// <summary>
    /// The shown stat is not read from equipInfo. The item is fetched again by idx from the
    /// character's equipment data, and the data manager computes its value.
    /// </summary>
    private void SetEquipValue(int _index)
    {
        labelStatText.gameObject.SetActive(true);
        labelStatText.text = Define.GetSYServerText(_index);
        Dictionary<string, object> result = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(equipInfo.idx);
        labelStat.gameObject.SetActive(true);
        labelStat.text = SYGameDataManager.Instance.getEquipmentItemValue(result).ToString("N0");
    }

    /// <summary>
    /// Clears every cell of the range grid, then lights the cells for the given weapon type. The
    /// list must hold at least seven sprites, because 2SWORD and AXE use index 6. BOW replaces the
    /// grid with the text object. Any other type leaves the base visible with no cells lit.
    /// </summary>
    private void SetAttackRange(string _type)
    {
        objArrackRangeBase.gameObject.SetActive(true);
        for (int i = 0; i < spriteAtkrangeList.Count; i++)
        {
            spriteAtkrangeList[i].gameObject.SetActive(false);
        }
        switch (_type)
        {
            case "1SWORD":
                objArrackRangeInfo.gameObject.SetActive(true);
                objArrackRangeText.gameObject.SetActive(false);
                spriteAtkrangeList[3].gameObject.SetActive(true);
                spriteAtkrangeList[4].gameObject.SetActive(true);
                break;
            case "DAGGER":
                objArrackRangeInfo.gameObject.SetActive(true);
                objArrackRangeText.gameObject.SetActive(false);
                spriteAtkrangeList[3].gameObject.SetActive(true);
                break;
            case "STAFF":
                objArrackRangeInfo.gameObject.SetActive(true);
                objArrackRangeText.gameObject.SetActive(false);
                spriteAtkrangeList[3].gameObject.SetActive(true);
                break;
            case "2SWORD":
                objArrackRangeInfo.gameObject.SetActive(true);
                objArrackRangeText.gameObject.SetActive(false);
                spriteAtkrangeList[0].gameObject.SetActive(true);
                spriteAtkrangeList[3].gameObject.SetActive(true);
                spriteAtkrangeList[6].gameObject.SetActive(true);
                break;
            case "SPEAR":
                objArrackRangeInfo.gameObject.SetActive(true);
                objArrackRangeText.gameObject.SetActive(false);
                spriteAtkrangeList[3].gameObject.SetActive(true);
                spriteAtkrangeList[4].gameObject.SetActive(true);
                spriteAtkrangeList[5].gameObject.SetActive(true);
                break;
            case "AXE":
                objArrackRangeInfo.gameObject.SetActive(true);
                objArrackRangeText.gameObject.SetActive(false);
                spriteAtkrangeList[0].gameObject.SetActive(true);
                spriteAtkrangeList[3].gameObject.SetActive(true);
                spriteAtkrangeList[6].gameObject.SetActive(true);
                spriteAtkrangeList[4].gameObject.SetActive(true);
                break;
            case "BOW":
                objArrackRangeBase.gameObject.SetActive(false);
                objArrackRangeInfo.gameObject.SetActive(false);
                objArrackRangeText.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// An unmounted item is mounted on characterInfo's character. A mounted item is unmounted by
    /// its idx alone. Both replies go to resultItemsInfo.
    /// </summary>
    private void OnEquipClick()
    {
        if (!equip_mounting)
        {
            WebObject web = new WebObject();
            web.WebEvent += new WebObject.WebDelegate(resultItemsInfo);
            web.setParam("command", "equipment_mount");
            web.setParam("character_id", characterInfo.id.ToString());
            web.setParam("equipment_idx", equipInfo.idx.ToString());
            WebConnector.Instance.request(web);
        }
        else
        {
            WebObject web = new WebObject();
            web.WebEvent += new WebObject.WebDelegate(resultItemsInfo);
            web.setParam("command", "equipment_unmount");
            web.setParam("equipment_idx", equipInfo.idx.ToString());
            WebConnector.Instance.request(web);
        }
    }
    private void resultItemsInfo(Dictionary<string, object> result)
    {
        // "state" arrives as a string and is compared with the OK value of SYDefine.eRESULT.
        int state = int.Parse((string)result["state"]);

        if (state == (int)SYDefine.eRESULT.OK)
        {
            Dictionary<string, object> dicResult = (Dictionary<string, object>)result["results"];
            // On success, the character's equipment is replaced from the reply's "results" entry.
            // targetObj then gets a "Reload" message, and no receiver is required.
            SYGameDataManager.Instance.CharacterInfo.EquipInfo.setEquip(characterInfo.id.ToString(), dicResult);
            targetObj.SendMessage("Reload", SendMessageOptions.DontRequireReceiver);
        }
       // The popup closes whether or not the request succeeded.
       OnCancelClick();
    }
}
