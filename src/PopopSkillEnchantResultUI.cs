/*
 * Shows the outcome of a skill enchant. _dic["success"] decides between filling in the item's
 * skill details and hiding the result content. ActionInfo runs in both cases, and closing reopens
 * the skill enchant popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopopSkillEnchantResultUI : PopupSmithyResultUI_Base
{
    public GameObject obj;
    public UISprite spriteEquipType;
    public UILabel labelEquipType;
    public UILabel labelName;
    public UILabel labelSkillLevelOld;
    public UILabel labelSkillLevel;
    public UILabel labelSkillDescription;
    public UISprite spriteEquipIcon;

    public override void init(Dictionary<string, object> _dic)
    {

        // "success" is parsed from its string form, so any value above zero counts as success. A
        // value that is not numeric makes int.Parse throw.
        int success = int.Parse(_dic["success"].ToString());
        if (success > 0)
        {
            EquipUIInfo equipInfo = (EquipUIInfo)_dic["equipInfo"];

            spriteEquipType.spriteName = DefineIcon.GetEquipTypeIcon(equipInfo.itemType);
            spriteEquipType.MakePixelPerfect();
            labelEquipType.text = DefineItem.GetEquipTypeText(equipInfo.itemType);
            labelName.text = equipInfo.itemName;
            // The previous level is derived as one less than the current level. For example,
            // skillLevel 4 shows "3" as the old level and "4" as the new one.
            labelSkillLevelOld.text = (equipInfo.skillLevel-1).ToString();
            labelName.text = equipInfo.itemName;
            labelSkillLevel.text = equipInfo.skillLevel.ToString();

            // The skill's row is looked up by the item's skill id in the "weapon_skill_list"
            // table, and its "description" entry fills the label.
            Dictionary<string, object> dicSkill = SYGameInfoManager.Instance.getInfoByEquipSkillID("weapon_skill_list", equipInfo.skill);

            labelSkillDescription.text = dicSkill["description"].ToString();
            spriteEquipIcon.spriteName = DefineIcon.GetEquipTypeIcon(equipInfo.itemType);
            spriteEquipIcon.MakePixelPerfect();
        }
        else
        {
            // On failure, both the result panel and the inherited itemInfo object are hidden, so
            // only the base animation content remains.
            obj.gameObject.SetActive(false);
            itemInfo.gameObject.SetActive(false);
        }

        StartCoroutine(ActionInfo());
    }

    /// <summary>
    /// Closes the effect and this popup, then pushes the skill enchant popup.
    /// </summary>
    protected override void PopupClose()
    {
        SYEffectManager.Instance.close();
        SYPopupManager.Instance.close();
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_SkillEnchant);
    }

    private void OnClick()
    {
        StartCoroutine(ActionUIOn());
    }
}
