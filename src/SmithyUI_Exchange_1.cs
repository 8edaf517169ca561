/*
 * Shows exchangeable items in a potion tab and a material tab through a ScrollableAreaUIInfo that
 * is given the "ItemExchang" prefab to build rows from. init sorts the "item_list" game data into
 * buy-priced and stuff-priced lists. Each tab switch hands the scroll area a list of one-entry
 * dictionaries, keyed "BuyPotion" or "CreatItem", together with this object. The gacha point label
 * is refreshed in init and again on every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmithyUI_Exchange_1 : MonoBehaviour
{
    public ScrollableAreaUIInfo scrollUI;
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

    List<ItemUICreatInfo> itemCreatInfoList = new List<ItemUICreatInfo>();
    List<ItemUIBuyPotion> itemUIBuyPotion = new List<ItemUIBuyPotion>();

    public void init()
    {
        // Names the row prefab for the scroll area. It comes before TabChange, which fills that
        // area.
        scrollUI.init("ui_smithy", "ItemExchang");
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
        labelMsCount.text = gachaItem.ToString("###,##0");
    }

    public void Update()
    {
        // Runs every frame, so the label follows changes to gacha_point without an explicit
        // reload; it re-reads and re-parses the user info each time.
        SetPoint();
    }

    void ReLoad()
    {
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
        ArrayList itemList = (ArrayList)SYGameInfoManager.Instance.getData("item_list");
        itemUIBuyPotion.Clear();
        itemCreatInfoList.Clear();

        foreach (var data in itemList)
        {
            Dictionary<string, object> dataInfo = (Dictionary<string, object>)data;

            int stuff = int.Parse(dataInfo["stuff_price"].ToString());
            int cash = int.Parse(dataInfo["buy_cash_price"].ToString());
            int point = int.Parse(dataInfo["buy_point_price"].ToString());

            // An item with both a stuff price and a cash or point price is added to both lists.
            if (stuff != 0)
                itemCreatInfoList.Add(new ItemUICreatInfo(dataInfo));

            if (cash != 0 || point != 0)
                itemUIBuyPotion.Add(new ItemUIBuyPotion(dataInfo));
        }
    }

    void SetCreatItemPotionList()
    {
        // Each row is a one-entry dictionary whose key, "BuyPotion" here and "CreatItem" for
        // materials, names the kind of info it carries.
        List<object> itemExchangeDics = new List<object>();

        for (int i = 0; i < itemUIBuyPotion.Count; i++)
        {
            if (DefineItem.ItemPotionType(itemUIBuyPotion[i].type))
            {
                Dictionary<string, object> itemDictionary = new Dictionary<string, object>();
                itemDictionary.Add("BuyPotion", itemUIBuyPotion[i]);
                itemExchangeDics.Add(itemDictionary);
            }
        }
        // Replaces the scroll contents with this list, and passes this object along with it.
        scrollUI.ResetScrollInfo(itemExchangeDics, gameObject);
    }
    void LoadItemPotionInfo(ItemUIBuyPotion _itemCreatInfo)
    {
    }

    void SetCreatItemMaterialList()
    {
        List<object> itemExchangeMaterial = new List<object>();

        for (int i = 0; i < itemCreatInfoList.Count; i++)
        {
            // Material rows are stuff-priced items that are not potion type.
            if (!DefineItem.ItemPotionType(itemCreatInfoList[i].type))
            {
                Dictionary<string, object> itemDictionary = new Dictionary<string, object>();
                itemDictionary.Add("CreatItem", itemCreatInfoList[i]);
                itemExchangeMaterial.Add(itemDictionary);
            }
        }
        scrollUI.ResetScrollInfo(itemExchangeMaterial, gameObject);
    }


    void LoadItemMaterialInfo(ItemUICreatInfo _itemCreatInfo)
    {
    }

    void TabChange(eExchangeType _exchangeType)
    {
        exchangeType = _exchangeType;

        // There is no clear step here; the ResetScrollInfo call inside each list builder replaces
        // the contents.
        switch (exchangeType)
        {
            case eExchangeType.PotionView:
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
        // Each tab handler switches only when its button's OnButton accepts the state and that tab
        // is not already open.
        if (buttonPotion.OnButton(_state))
        {
            if (exchangeType == eExchangeType.PotionView)
                return;

            TabChange(eExchangeType.PotionView);
        }

    }

    void OnMaterialClick(UIButtonImage.eButtonState _state)
    {
        if (buttonMaterial.OnButton(_state))
        {
            if (exchangeType == eExchangeType.MaterialView)
                return;

            TabChange(eExchangeType.MaterialView);
        }
    }
}
