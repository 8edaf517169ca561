/*
 * Shows the result of an equipment evolve by comparing rarity icons and level caps before and
 * after. The caller passes the evolved item as "mainEquipInfo" and the earlier state as
 * "oldEquipInfo". After the widgets are filled, the base ActionInfo coroutine runs, and closing
 * reopens the evolve popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopopEvolveResultUI : PopupSmithyResultUI_Base
{
    public UISprite spriteEquipType;
    public UILabel labelEuqipType;
    public UILabel labelEuqipName;
    public UISprite labelRareOld;
    public UISprite labelRare;
    public UILabel labelLevel;
    public UILabel labelLevelMax;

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
        // The int rarity is cast to the enum so that the icon lookup can map it to a sprite name.
        DefineItem.eRarity eRare = (DefineItem.eRarity)oldEquipInfo.rarity;
        labelRareOld.spriteName = DefineIcon.GetRarityIcon(eRare);
        labelRareOld.MakePixelPerfect();
        eRare = (DefineItem.eRarity)mainEquipInfo.rarity;
        labelRare.spriteName = DefineIcon.GetRarityIcon(eRare);
        labelRare.MakePixelPerfect();
        labelEuqipName.text = mainEquipInfo.itemName;
        // maxLevel is a map keyed by grade string. The old level cap is read from the evolved
        // item's own map at the old grade, so both caps come from the same table.
        labelLevel.text = mainEquipInfo.maxLevel[oldEquipInfo.grade.ToString()].ToString();
        labelLevelMax.text = mainEquipInfo.maxLevel[mainEquipInfo.grade.ToString()].ToString();
        StartCoroutine(ActionInfo());
    }

    /// <summary>
    /// Closes the effect and this popup, then pushes the equipment evolve popup.
    /// </summary>
    protected override void PopupClose()
    {
        SYEffectManager.Instance.close();
        SYPopupManager.Instance.close();
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_EquipEvolve);
    }

    private void OnClick()
    {
        StartCoroutine(ActionUIOn());
    }

}
