/*
 * Store layer with two tabs, one for diamond packages and one for inventory expansion. init reads
 * cost_list once through SetInfo, which puts BUY_DIAMOND entries in arrayBuyCash and keeps the
 * INVENTORY_EXPANSION entry as buyCash. init then opens the diamond tab. TabChange toggles the
 * buttons and panels and rebuilds the chosen tab. Purchases are web requests whose replies update
 * user info in result or resultBuyCash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreUI : SYLayer
{

    public ScrollUI scrollUI;
    public TabButton buttonBuyDia;
    public TabButton buttonInven;
    public UILabel labelInvenText1;
    public UILabel labelInvenText2;
    public UILabel labelInvenText3;
    public UILabel labelInvenText4;

    public GameObject objScrollUI;
    public GameObject objInven;

    /// <summary>
    /// The open tab; the click handlers compare against it so a click on the tab already open is
    /// ignored.
    /// </summary>
    eStoreType exchangeType = eStoreType.None;
    /// <summary>
    /// Equipment inventory size as last read; result shows it as the size before expansion.
    /// </summary>
    int inventory_count_equipments;

    ArrayList arrayBuyCash = new ArrayList();
    /// <summary>
    /// If cost_list holds several INVENTORY_EXPANSION entries, the last one read is kept.
    /// </summary>
    BuyCash buyCash;

    public enum eStoreType
    {
        None,
        BuyDia,
        Inven,
    }

    public override void init()
    {
        SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
        buttonBuyDia.SetIconName("icon_dia_off", "icon_dia_on");
        buttonInven.SetIconName("icon_inven_off", "icon_inven_on");

        SetInfo();
        TabChange(eStoreType.BuyDia);
    }

    void SetInfo()
    {
        scrollUI.Clear();
        ArrayList costList = (ArrayList)SYGameInfoManager.Instance.getData("cost_list");

        foreach (object o in costList)
        {
            Dictionary<string, object> info = (Dictionary<string, object>)o;
            string category = SYDefine.convertObjectToString(info, "category");
            if (category.Equals("INVENTORY_EXPANSION"))
            {
                buyCash = new BuyCash(info);
            }
            else if (category.Equals("BUY_DIAMOND"))
            {
                // Appended, not replaced; SetInfo runs once, from init.
                arrayBuyCash.Add(o);
            }
        }
    }

    void SetInven()
    {
        inventory_count_equipments = int.Parse(SYGameDataManager.Instance.getUserInfo()["inventory_count_equipments"].ToString());
        int cash = SYGameDataManager.Instance.getUserCash();

        labelInvenText1.text = Define.GetSYServerText(50611);
        labelInvenText2.text = "x" + buyCash.cost.ToString("###,##0");
        labelInvenText3.text = Define.GetSYServerText(50613, inventory_count_equipments.ToString());
        // Example: 100 slots and a buyValue of 10 show 100 now and 110 after expansion.
        labelInvenText4.text = Define.GetSYServerText(50614, (inventory_count_equipments + buyCash.buyValue).ToString());
    }

    /// <summary>
    /// Rows are rebuilt from arrayBuyCash every time the diamond tab opens.
    /// </summary>
    void SetScrollItem()
    {
        scrollUI.Clear();
        foreach (object o in arrayBuyCash)
        {
            Dictionary<string, object> info = (Dictionary<string, object>)o;
            LoadItem(info);
        }
    }

    void LoadItem(Dictionary<string, object> _info)
    {
        GameObject get = SYResourceManager.loadAssetResourcesGameObject("ui_etc", "ItemStore");
        scrollUI.AddDragItem(get);
        ItemStore itemExchange = get.GetComponent<ItemStore>();
        // Each row gets this layer's GameObject as its click receiver.
        itemExchange.init(_info, this.gameObject);
    }


    /// <summary>
    /// A value other than BuyDia or Inven only records the tab and changes no panel.
    /// </summary>
    void TabChange(eStoreType _exchangeType)
    {
        exchangeType = _exchangeType;
        switch (exchangeType)
        {
            case eStoreType.BuyDia:
                buttonBuyDia.SetDisable(true);
                buttonInven.SetDisable(false);
                objScrollUI.SetActive(true);
                objInven.SetActive(false);
                SetScrollItem();
                break;
            case eStoreType.Inven:
                buttonBuyDia.SetDisable(false);
                buttonInven.SetDisable(true);
                objScrollUI.SetActive(false);
                objInven.SetActive(true);
                SetInven();
                break;
        }
    }

    void OnBuyDiaClick(UIButtonImage.eButtonState _state)
    {
        // OnButton decides from the state whether this counts as a press; reopening the current
        // tab is skipped so it is not rebuilt.
        if (buttonBuyDia.OnButton(_state))
        {
            if (exchangeType == eStoreType.BuyDia)
            {
                return;
            }
            else
            {
                TabChange(eStoreType.BuyDia);
            }
        }
    }

    void OnInvenClick(UIButtonImage.eButtonState _state)
    {
        if (buttonInven.OnButton(_state))
        {
            if (exchangeType == eStoreType.Inven)
            {
                return;
            }
            else
            {
                TabChange(eStoreType.Inven);
            }
        }
    }

    /// <summary>
    /// Two checks, each ending in a popup: cash below the expansion cost, then a new size above the
    /// settings' equipment cap. Example: 100 slots, buyValue 10 and cap 105 is refused, while cap
    /// 110 passes because only a greater size is rejected.
    /// </summary>
    void OnBuyInveClick()
    {

        int cash = SYGameDataManager.Instance.getUserCash();
        if (cash < buyCash.cost)
        {
            PopupCommon popup1 = PopupCommon.show();
            popup1.setTitle(Define.GetSYServerText(50621));
            popup1.setMessage(Define.GetSYServerText(50622));
            popup1.addDoneButton(Define.GetSYServerText(50623), null);
            return;
        }

        // Re-read here so result can show the size from before the request.
        inventory_count_equipments = int.Parse(SYGameDataManager.Instance.getUserInfo()["inventory_count_equipments"].ToString());
        SettingsUIInfo settingsUIInfo = new SettingsUIInfo((Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings"));

        if (inventory_count_equipments + buyCash.buyValue > settingsUIInfo.equipment)
        {
            PopupCommon popup2 = PopupCommon.show();
            popup2.setTitle(Define.GetSYServerText(50624));
            popup2.setMessage(Define.GetSYServerText(50616));
            popup2.addDoneButton(Define.GetSYServerText(50623), null);
            return;
        }

        WebObject web = new WebObject();
        web.WebEvent += result;
        web.setParam("command", "inventory_expansion");
        WebConnector.Instance.request(web);

    }

    /// <summary>
    /// On OK it stores the new size and cash values and shows an old -&gt; new popup. The old size
    /// comes from the field saved before the request. SetInven then re-reads the size to refresh
    /// the panel. Other states show nothing.
    /// </summary>
    public void result(Dictionary<string, object> result)
    {
        int state = int.Parse((string)result["state"]);
        if (state == (int)SYDefine.eRESULT.OK)
        {

            SYGameDataManager.Instance.setUserInfo("inventory_count_equipments", result["inventory_count_equipments"].ToString());
            SYGameDataManager.Instance.setUserInfo("cash", result["cash"].ToString());
            SYGameDataManager.Instance.setUserInfo("cash_gift", result["cash_gift"].ToString());
            PopupCommon popup = PopupCommon.show();
            popup.setTitle(Define.GetSYServerText(50620));
            popup.setMessage(Define.GetSYServerText(50617) + "\n\n" + Define.GetSYServerText(50618) + inventory_count_equipments + " -> " + SYGameDataManager.Instance.getUserInfo()["inventory_count_equipments"].ToString());
            popup.addDoneButton(Define.GetSYServerText(50623), null);
            SYGameDataManager.Instance.setUserInfo("inventory_count_equipments", result["inventory_count_equipments"].ToString());
            SYGameDataManager.Instance.setUserInfo("cash", result["cash"].ToString());
            SYGameDataManager.Instance.setUserInfo("cash_gift", result["cash_gift"].ToString());
            SetInven();
        }
    }


    void OnBuyHelpClick()
    {
        Dictionary<string, object> settings = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings");
        Dictionary<string, object> urls = (Dictionary<string, object>)settings["urls"];

        // Backslashes are removed from the stored URL before the web popup opens it.
        string webPath = urls["commerce"].ToString().Replace("\\", string.Empty);

        Dictionary<string, object> argument = new Dictionary<string, object>();
        argument.Add("webPath", webPath);
        SYPopupManager.Instance.pushPopup(Popup_Index.PopupWeb, argument);
    }

    /// <summary>
    /// _index is sent as idx. The reply only updates cash, plus cash_gift when the reply has it.
    /// </summary>
    void OnBuyCashClick(int _index)
    {
        WebObject web = new WebObject();
        web.WebEvent += resultBuyCash;
        web.setParam("command", "cost_buy_cash");
        web.setParam("idx", _index);
        WebConnector.Instance.request(web);
    }

    public void resultBuyCash(Dictionary<string, object> result)
    {
        int state = int.Parse((string)result["state"]);
        if (state == (int)COST_RESULT_ERROR.OK)
        {
            SYGameDataManager.Instance.setUserInfo("cash", result["cash"].ToString());
            if (result.ContainsKey("cash_gift"))
            {
                SYGameDataManager.Instance.setUserInfo("cash_gift", result["cash_gift"].ToString());
            }
        }
    }

    /// <summary>
    /// A parsed cost_list entry: need_value is the cash cost and get_value the amount received,
    /// which for inventory expansion is the number of slots added.
    /// </summary>
    public class BuyCash
    {
        public int index;
        public int cost;
        public int buyValue;

        public BuyCash(Dictionary<string, object> _info)
        {
            index = SYDefine.convertObjectToInt(_info, "index");
            cost = SYDefine.convertObjectToInt(_info, "need_value");
            buyValue = SYDefine.convertObjectToInt(_info, "get_value");
        }
    }
}
