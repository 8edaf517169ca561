/*
 * Lists exchangeable items in two tabs: potions with a cash or point price, and non-potion items
 * with a stuff price. init sorts the "item_list" game data into two lists, shows the user's gacha
 * point count and opens the potion tab. Each tab change clears the scroll area and adds one
 * ItemExchang prefab per matching item from that tab's list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmithyUI_Exchange : MonoBehaviour
{
    public ScrollUI scrollUI;
    eExchangeType exchangeType;
    public TabButton buttonPotion;
    public TabButton buttonMaterial;
    public UILabel labelMsCount;

    public enum eExchangeType
    {
        None,
        PotionView,
        MaterialView,
    }

    /// <summary>
    /// Items with a non-zero stuff_price; the material tab draws its rows from here.
    /// </summary>
    List<ItemUICreatInfo> itemCreatInfoList = new List<ItemUICreatInfo>();
    /// <summary>
    /// Items with a non-zero cash or point price; the potion tab draws its rows from here.
    /// </summary>
    List <ItemUIBuyPotion> itemUIBuyPotion = new List<ItemUIBuyPotion>();

    public void init()
    {
        scrollUI.Clear();
        buttonPotion.SetIconName("icon_tap_kusuri_off", "icon_tap_kusuri_on");
        buttonMaterial.SetIconName("icon_tap_gousei_off", "icon_tap_gousei_on");
        SetCreatItemInfo();
        SetPoint();
        TabChange(eExchangeType.PotionView);
    }

    void SetPoint()
    {
        Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();

        int gachaItem = int.Parse(userInfo["gacha_point"].ToString());
        // The format groups thousands and keeps at least one digit: 1234567 shows as "1,234,567"
        // and 0 shows as "0".
        labelMsCount.text = gachaItem.ToString("###,##0");
    }

    void ReLoad()
    {
        scrollUI.Clear();
        switch (exchangeType)
        {
            case eExchangeType.PotionView:
                SetCreatItemPotionList();
                break;
            case eExchangeType.MaterialView:
                SetCreatItemMaterialList();
                break;
        }
        SetPoint();
    }

    //아이템 생성에 필요한 아이템 정보 얻음
    void SetCreatItemInfo()
    {
        // Each entry is cast to a dictionary, and its three price fields are parsed with
        // int.Parse, which throws if a value is not an integer.
        ArrayList itemList = (ArrayList)SYGameInfoManager.Instance.getData("item_list");
        itemUIBuyPotion.Clear();
        itemCreatInfoList.Clear();

        foreach (var data in itemList)
        {
            Dictionary<string, object> dataInfo = (Dictionary<string, object>)data;

            int stuff = int.Parse(dataInfo["stuff_price"].ToString());
            int cash = int.Parse(dataInfo["buy_cash_price"].ToString());
            int point = int.Parse(dataInfo["buy_point_price"].ToString());

            // An item can go into both lists; for example, one with stuff_price 5 and
            // buy_point_price 100 is added to each.
            if (stuff != 0)
                itemCreatInfoList.Add(new ItemUICreatInfo(dataInfo));

            if (cash != 0||point!=0)
                itemUIBuyPotion.Add(new ItemUIBuyPotion(dataInfo));
        }
    }

    void SetCreatItemPotionList()
    {
        for (int i = 0; i < itemUIBuyPotion.Count; i++)
        {
            // Only potion-type items from the buyable list become rows.
            if (DefineItem.ItemPotionType(itemUIBuyPotion[i].type))
                LoadItemPotionInfo(itemUIBuyPotion[i]);
        }
    }
    void LoadItemPotionInfo(ItemUIBuyPotion _itemCreatInfo)
    {
        // Loads a fresh prefab instance for each item. TabChange clears the scroll area before
        // each refill, so rows from earlier fills do not pile up.
        GameObject itemExchang = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "ItemExchang");
        scrollUI.AddDragItem(itemExchang);

        ItemExchang item = itemExchang.GetComponent<ItemExchang>();
        // Potion rows also receive this exchange object; material rows are initialised with the
        // item info alone.
        item.init(_itemCreatInfo,gameObject);
    }

    void SetCreatItemMaterialList()
    {
        for (int i = 0; i < itemCreatInfoList.Count; i++)
        {
            if (!DefineItem.ItemPotionType(itemCreatInfoList[i].type))
                LoadItemMaterialInfo(itemCreatInfoList[i]);
        }
    }


    void LoadItemMaterialInfo(ItemUICreatInfo _itemCreatInfo)
    {
        GameObject itemExchang = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "ItemExchang");
        scrollUI.AddDragItem(itemExchang);

        ItemExchang item = itemExchang.GetComponent<ItemExchang>();
        item.init(_itemCreatInfo);
    }

    void TabChange(eExchangeType _exchangeType)
    {
        exchangeType = _exchangeType;
        // Clearing first removes the previous tab's rows.
        scrollUI.Clear();

        switch (exchangeType)
        {
            case eExchangeType.PotionView:
                // The selected tab's button gets SetDisable(true) and the other gets
                // SetDisable(false).
                buttonPotion.SetDisable(true);
                buttonMaterial.SetDisable(false);
                SetCreatItemPotionList();
                break;

            case eExchangeType.MaterialView:
                buttonPotion.SetDisable(false);
                buttonMaterial.SetDisable(true);
                SetCreatItemMaterialList();
                break;
        }
    }

    void OnPotionClick(UIButtonImage.eButtonState _state)
    {
        // Switches only when OnButton accepts the state and the potion tab is not already open.
        if (buttonPotion.OnButton(_state))
        {
            if (exchangeType == eExchangeType.PotionView)
                return;
        
            TabChange(eExchangeType.PotionView);
        }

    }

    void OnMaterialClick(UIButtonImage.eButtonState _state)
    {
        // Does not consult buttonMaterial.OnButton; any call switches to materials unless they are
        // already shown.
        if ( exchangeType == eExchangeType.MaterialView)
            return;

        TabChange(eExchangeType.MaterialView);
    }
}
