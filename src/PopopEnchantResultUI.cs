/*
 * Shows the result of an equipment enchant: the item's type, name, level, progress toward the next
 * level and, when the level rose, its old and new stat values side by side. The caller must pass
 * an EquipUIInfo for the item after the enchant under "mainEquipInfo" and one for before it under
 * "oldEquipInfo". init fills the widgets, picks the "level rose" or "level unchanged" layout, and
 * then starts the base class's ActionInfo coroutine. Closing goes back to the enchant popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopopEnchantResultUI : PopupSmithyResultUI_Base
{
    public UISprite spriteEquipType;
    public UILabel labelEuqipType;
    public UILabel labelEuqipName;
    public UISprite spriteIconJeLV;
    public UISprite spriteIconArrowLevel;
    public UILabel labelEquipLevelOld;
    public UILabel labelEquipLevel;
    public UISlider sliderExp;
    public UILabel labelExp;
    public UISprite spriteIconArrowStaus;
    public UILabel labelEquipStausOld;
    public UILabel labelEquipStaus;
    public UILabel labelEquipStausText;

    /// <summary>
    /// Both are set only in init. EquipInfoStaus reads oldEquipInfo, so init must store it before
    /// SetEuqipInfo is called.
    /// </summary>
    private EquipUIInfo mainEquipInfo;
    private EquipUIInfo oldEquipInfo;
    public override void init(Dictionary<string, object> _dic)
    {
        mainEquipInfo = (EquipUIInfo)_dic["mainEquipInfo"];
        oldEquipInfo = (EquipUIInfo)_dic["oldEquipInfo"];

        spriteEquipType.spriteName = DefineIcon.GetEquipTypeIcon(mainEquipInfo.itemType);
        spriteEquipType.MakePixelPerfect();
        labelEuqipType.text = DefineItem.GetEquipTypeText(mainEquipInfo.itemType);
        labelEuqipName.text = mainEquipInfo.itemName;

        // The table maps a level, as a string key, to the exp needed to reach it. The progress
        // math below relies on that mapping.
        Dictionary<string, object> expDic = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("equipments_level_list");
        int maxLevel = GetEquipMaxLevel(expDic);

        // An item already at the top level of the table has no next threshold to measure against,
        // so the bar falls through to 0%.
        if (maxLevel > mainEquipInfo.level)
        {
            // The bar shows the share of the current level's span that has been filled. For
            // example, with "3" mapped to 100, "4" mapped to 250 and exp 175: span 150, earned 75,
            // bar 0.5 and label "50%".
            int levelUpCost = int.Parse(expDic[(mainEquipInfo.level + 1).ToString()].ToString());
            int levelCost = int.Parse(expDic[mainEquipInfo.level.ToString()].ToString());
            int levelMax = levelUpCost - levelCost;
            int levelExp = mainEquipInfo.exp - levelCost;
            float progressBar = (float)levelExp / (float)levelMax;
            // A ratio above 1 means exp has passed the next threshold. The bar and label are then
            // reset to zero rather than overfilled.
            if (progressBar <= 1.0f)
            {
                sliderExp.value = progressBar;
                labelExp.text = (progressBar * 100).ToString("N0") + "%";
            }
            else
            {
                sliderExp.value = 0;
                labelExp.text = "0%";
            }
        }
        else
        {
            sliderExp.value = 0;
            labelExp.text = "0%";
        }

        labelEquipLevel.text = mainEquipInfo.level.ToString();

        // The level rose. The left-hand labels show the old item, and labelEquipStaus is shown
        // with the new stat value.
        if (mainEquipInfo.level > oldEquipInfo.level)
        {
            SetEuqipInfo(oldEquipInfo);

            if (mainEquipInfo.itemType.Equals("ACCESSORY"))
            {
                labelEquipStausText.gameObject.SetActive(false);
                labelEquipStausOld.gameObject.SetActive(false);
                labelEquipStaus.gameObject.SetActive(false);
                spriteIconArrowLevel.gameObject.SetActive(false);
            }

            labelEquipStaus.gameObject.SetActive(true);
            labelEquipStaus.text = mainEquipInfo.equipValue.ToString("N0");

        }
        else
        {
            // The level did not change, so there is no comparison. The current item's values fill
            // the single column, and the status arrow and new stat label are hidden.
            SetEuqipInfo(mainEquipInfo);
            spriteIconArrowStaus.gameObject.SetActive(false);
            labelEquipLevel.gameObject.SetActive(true);
            labelEquipStaus.gameObject.SetActive(false);
            spriteIconArrowLevel.gameObject.SetActive(true);
            labelEquipLevel.text = mainEquipInfo.level.ToString();

        }
        StartCoroutine(ActionInfo());
    }

    /// <summary>
    /// Returns the largest level key in the table, or 0 if the table is empty. Every key must parse
    /// as an int, or int.Parse throws.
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
    /// Writes the given item's level into the "old" level label. It then either hides the stat
    /// widgets for accessories or shows a stat caption: server text 2631 for armor, helmet and
    /// shield, and 2630 for every other type. It also resets the type icon to this item's type.
    /// </summary>
    public void SetEuqipInfo(EquipUIInfo _equipInfo)
    {
        labelEquipLevelOld.text = _equipInfo.level.ToString();
        if (_equipInfo.itemType.Equals("ACCESSORY"))
        {
            labelEquipStausText.gameObject.SetActive(false);
            labelEquipStausOld.gameObject.SetActive(false);
            labelEquipStaus.gameObject.SetActive(false);
            spriteIconArrowLevel.gameObject.SetActive(false);
        }
        else if (_equipInfo.itemType.Equals("ARMOR"))
        {
            EquipInfoStaus(2631, _equipInfo.idx);
        }
        else if (_equipInfo.itemType.Equals("HELMET"))
        {
            EquipInfoStaus(2631, _equipInfo.idx);
        }
        else if (_equipInfo.itemType.Equals("SHIELD"))
        {
            EquipInfoStaus(2631, _equipInfo.idx);
        }
        else
        {
            EquipInfoStaus(2630, _equipInfo.idx);
        }
        spriteEquipType.spriteName = DefineIcon.GetEquipTypeIcon(_equipInfo.itemType);
        spriteEquipType.MakePixelPerfect();
    }

    /// <summary>
    /// Shows the stat caption from the given server text index. The "old" stat label is always
    /// filled from oldEquipInfo, whichever item SetEuqipInfo was called with.
    /// </summary>
    private void EquipInfoStaus(int _textIndex, int _equipIdx)
    {
        labelEquipStausText.gameObject.SetActive(true);
        labelEquipStausText.text = Define.GetSYServerText(_textIndex);

        labelEquipStausOld.gameObject.SetActive(true);
        labelEquipStausOld.text = oldEquipInfo.equipValue.ToString("N0");

    }
    /// <summary>
    /// Closes the effect and this popup, then reopens the equipment enchant popup so the player
    /// lands back where the enchant began.
    /// </summary>
    protected override void PopupClose()
    {
        SYEffectManager.Instance.close();
        SYPopupManager.Instance.close();
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_EquipEnchant);
    }

    /// <summary>
    /// Replays the base class's ActionUIOn coroutine when the popup is clicked.
    /// </summary>
    private void OnClick()
    {
        StartCoroutine(ActionUIOn());
    }
}
