/*
 * Shows the medal exchange shop. Opening it clears earlier rows and purchase counts, then asks the
 * server for the player's purchase count per shop entry. The shop list is built only when the
 * server reply reports success. Each row is built from the locally cached "medal_shop_list" and
 * receives its purchase count, so the reply must be stored in buyCountDic before any row is
 * created.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExchangeUI : SYLayer {
    public UILabel labelMedal1;
    public UILabel labelMedal2;
    public BannerScript banner;
    public ScrollUI scrollUI;

    /// <summary>
    /// Maps a shop entry's "index" to how many times the player has bought it. It is refilled from
    /// each server reply and read only by GetBuyCount.
    /// </summary>
    Dictionary<int, int> buyCountDic = new Dictionary<int, int>();
    /// <summary>
    /// Clears the scroll rows and counts first, so reopening the layer does not stack new rows on
    /// top of old ones. The list itself appears later, in result.
    /// </summary>
    public override void init() {
        banner.init("medal_shop");
        scrollUI.Clear();
        buyCountDic.Clear();

        initBuyCount();

        SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);

    }

    void initBuyCount() {
        WebObject _webObject = new WebObject();
        // result runs when the request completes. It is the only path into initScrollItem.
        _webObject.WebEvent += result;
        _webObject.setParam("command", "medal_shop_buy_count");
        WebConnector.Instance.request(_webObject);
    }

    /// <summary>
    /// If "state" is not OK, nothing is built and the scroll stays empty. int.Parse throws if
    /// "state" is not numeric text.
    /// </summary>
    public void result(Dictionary<string, object> result) {
        int state = int.Parse((string)result["state"]);

        if(state == (int)SYDefine.eRESULT.OK) {
           
            ArrayList infoList = SYDefine.convertObjectToArray(result, "info");
            if(infoList != null) {

                
                foreach(object obj in infoList) {
                    Dictionary<string, object> dic = SYDefine.convertObjectToDictionary(obj);
                    // Dictionary.Add throws ArgumentException if the reply holds the same "index"
                    // twice.
                    buyCountDic.Add(int.Parse(dic["index"].ToString()), int.Parse(dic["count"].ToString()));
                }
            }

            initScrollItem();
        }
       

    }

    /// <summary>
    /// Entries the server did not list count as 0 purchases.
    /// </summary>
    int GetBuyCount(int index) {
        if(buyCountDic.ContainsKey(index)) {
            return buyCountDic[index];
        }

        return 0;
    }

    private void initScrollItem() {
        Dictionary<string, object> _userInfo = SYGameDataManager.Instance.getUserInfo();
        // Formats with thousands separators, so 1234567 becomes "1,234,567" and 0 becomes "0".
        labelMedal2.text = int.Parse(_userInfo["medal_gold"].ToString()).ToString("###,##0");
        labelMedal1.text = int.Parse(_userInfo["medal_silver"].ToString()).ToString("###,##0");

        ArrayList _exchangeMedalList = (ArrayList)SYGameInfoManager.Instance.getData("medal_shop_list");
        foreach(object obj in _exchangeMedalList) {
            Dictionary<string, object> _exchangeMedal = SYDefine.convertObjectToDictionary(obj);
            GameObject _exchangeMedalObj = SYResourceManager.loadAssetResourcesGameObject("ui_etc", "ItemExchangeMedal");
            scrollUI.AddDragItem(_exchangeMedalObj);

            int buyCount = GetBuyCount(int.Parse(_exchangeMedal["index"].ToString()));

            ItemExchangeMedal _itemExchangeMedal = _exchangeMedalObj.GetComponent<ItemExchangeMedal>();
            // Passes this layer's GameObject so the row can send its messages back here.
            _itemExchangeMedal.init(_exchangeMedal, this.gameObject, buyCount);
        }
    }

    /// <summary>
    /// Refreshes only the two medal labels from cached user info. It does not rebuild the rows.
    /// </summary>
    private void Relaod() {
        // 보유제화 변경
        Dictionary<string, object> _userInfo = SYGameDataManager.Instance.getUserInfo();
        labelMedal2.text = int.Parse(_userInfo["medal_gold"].ToString()).ToString("###,##0");
        labelMedal1.text = int.Parse(_userInfo["medal_silver"].ToString()).ToString("###,##0");

    }
}
