/*
 * Popup shown when the player runs short of a resource. After show(), one of APError, BPError or
 * BSError picks the texts, the item to spend and the cash purchase index, and SetUI then chooses
 * between a held-item panel and a buy panel. The OK button either spends one held item, buys with
 * cash through the server, or sends the player to the cash shop. Both server replies copy the
 * returned values into SYGameDataManager and close the popup only on an OK state, so a failed
 * request leaves it open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupAPBPErrorUI : SYLayer_Popup 
{
    public UILabel labelTitle;
    public UILabel labelText;
    public ItemSlotUIInfo itemSlot;
    public UILabel labelContent;
    public UILabel labelEa;
    public GameObject apbpInfo;
    public GameObject buyInfo;
    public UILabel labelOk;
    public UILabel labelCancel;

    /// <summary>
    /// Read only when the held count is zero, which is also the only case in which SetUI fills it.
    /// </summary>
    private int userCash; 
    /// <summary>
    /// Index sent with potion_use_by_cash; SetUI and RequestItemsUse treat -1 as having no cash
    /// purchase, while the three setters here use 12, 13 and 15.
    /// </summary>
    private int buyIndex;
    /// <summary>
    /// These defaults are what OnOkClick acts on if it runs before any of the three setters.
    /// </summary>
    private string itemId = "APP000001";
    private int itemCount = 1;

    
    /// <summary>
    /// Pushes the popup through the manager and returns its component so the caller can pick an
    /// error setter next.
    /// </summary>
    public static PopupAPBPErrorUI show()
    {
        GameObject popup =  SYPopupManager.Instance.pushPopup(Popup_Index.APBPErrorUI);
        return popup.GetComponent<PopupAPBPErrorUI>();
    }

    public override void init()
    {
        base.init();
    }

    /// <summary>
    /// The texts must be set before SetUI, because SetUI overwrites the OK and cancel labels when
    /// it picks the buy panel.
    /// </summary>
    public void APError()
    {
        labelTitle.text = Define.GetSYServerText(55010);
        labelText.text = Define.GetSYServerText(55001);
        labelContent.text = Define.GetSYServerText(55008);
        labelOk.text = Define.GetSYServerText(55006);
        labelCancel.text = Define.GetSYServerText(55007);
        buyIndex = 12;

        SetUI("APP000001");
        
    }

    public void BPError()
    {
        labelTitle.text = Define.GetSYServerText(55210);
        labelText.text = Define.GetSYServerText(55201);
        labelContent.text = Define.GetSYServerText(55208);
        labelOk.text = Define.GetSYServerText(55203);
        labelCancel.text = Define.GetSYServerText(55204);
        buyIndex = 13;
        SetUI("BPP000001");
    }

    public void BSError()
    {
        labelTitle.text = Define.GetSYServerText(54679);
        labelText.text = Define.GetSYServerText(54682);
        labelContent.text = Define.GetSYServerText(54699);
        labelOk.text = Define.GetSYServerText(54683);
        labelCancel.text = Define.GetSYServerText(54684);
        buyIndex = 15;
        SetUI("BSP000001");
    }

    void SetUI(string _itemId)
    {
        itemId = _itemId;
        itemCount = SYGameDataManager.Instance.getItemCount(itemId);

        // Example: with 2 items held, the slot shows the item with count 2; with 0 held and
        // buyIndex 12, the buy panel shows the user's cash instead.
        if (itemCount > 0 || buyIndex == -1)
        {
            apbpInfo.SetActive(true);
            buyInfo.SetActive(false);
            itemSlot.SetSprite(itemId, itemCount.ToString());
        }
        else
        {
            apbpInfo.SetActive(false);
            buyInfo.SetActive(true);
            userCash = SYGameDataManager.Instance.getUserCash();

            labelEa.text = userCash.ToString();
            // Zero cash gets a different OK text, matching RequestItemsUse, which opens the cash
            // shop in that case instead of buying.
            if (userCash == 0)
            {
                labelOk.text = Define.GetSYServerText(55212);
                labelCancel.text = Define.GetSYServerText(55204);
            }
            else
            {
                labelOk.text = Define.GetSYServerText(55211);
                labelCancel.text = Define.GetSYServerText(55204);
            }
            itemSlot.SetItemInfo(null);
        }
    }
	
	public override void OnOkClick()
	{
        RequestItemsUse();
	}
	
	public override void OnCancelClick()
	{
		base.OnCancelClick();
	}

    /// <summary>
    /// The order of checks matters: a held item is spent before any cash purchase is tried, and the
    /// cash shop opens only when no item is held and cash is zero.
    /// </summary>
    private void RequestItemsUse()
    {
        if(itemCount > 0)
        {
            WebObject webObject = new WebObject();
            webObject.WebEvent += resulItemsUse;
            webObject.setParam("command", "items_use");
            
            // The request body maps the item ID to the string "1", so each click uses exactly one
            // item.
            JSONObject itemObject = new JSONObject();
            itemObject.AddField(itemId, "1");
            webObject.setParam("item_object", itemObject.print());
            WebConnector.Instance.request(webObject);
        }
        else if (buyIndex == -1)
        {
            // Closes this popup first, then pushes the message effect.
            base.OnOkClick();
            Dictionary<string, object> _dic = new Dictionary<string, object>();
            _dic.Add("text", Define.GetSYServerText(54685));
            SYEffectManager.Instance.pushEffect(Effect_Index.EffectCommonMessage, _dic);
        }
        else if (userCash == 0)
        {
            base.PopupNext(Popup_Index.BuyCash);
        }
        else
        {
            WebObject webObject = new WebObject();
            webObject.WebEvent += resulBuyCash;
            webObject.setParam("command", "potion_use_by_cash");
            webObject.setParam("idx", buyIndex);
            WebConnector.Instance.request(webObject);
        }
    }

    /// <summary>
    /// Reply to potion_use_by_cash: on an OK state it stores the new cash and any gift cash, then
    /// whichever of bp or ap came back, then any PvP ticket data, and closes the popup.
    /// </summary>
    private void resulBuyCash(Dictionary<string, object> _result)
    {
        int state = int.Parse((string)_result["state"]);

        if (state == (int)SYDefine.eRESULT.OK)
        {
            SYGameDataManager.Instance.setUserInfo("cash", _result["cash"].ToString());
            if (_result.ContainsKey("cash_gift"))
            {
                SYGameDataManager.Instance.setUserInfo("cash_gift", _result["cash_gift"].ToString());
            }
            // bp takes precedence over ap: if both keys came back, only the bp values would be
            // stored, and each branch expects its charge date and elapsed time keys alongside.
            if (_result.ContainsKey("bp"))
            {
                string bp = _result["bp"].ToString();
                string bp_charge_date = _result["bp_charge_date"].ToString();
                string bp_elapsed_time = _result["bp_elapsed_time"].ToString();

                SYGameDataManager.Instance.setUserInfo("bp", bp);
                SYGameDataManager.Instance.setUserInfo("bp_charge_date", bp_charge_date);
                SYGameDataManager.Instance.setUserInfo("bp_elapsed_time", bp_elapsed_time);
            }
            else if (_result.ContainsKey("ap"))
            {
                string ap = _result["ap"].ToString();
                string ap_charge_date = _result["ap_charge_date"].ToString();
                string ap_elapsed_time = _result["ap_elapsed_time"].ToString();

                SYGameDataManager.Instance.setUserInfo("ap", ap);
                SYGameDataManager.Instance.setUserInfo("ap_charge_date", ap_charge_date);
                SYGameDataManager.Instance.setUserInfo("ap_elapsed_time", ap_elapsed_time);
            }

            if (_result.ContainsKey("pvp_ticket"))
            {
                SYGameDataManager.Instance.setPvpTicket(SYDefine.convertObjectToDictionary(_result, "pvp_ticket"));
            }

            base.OnOkClick();
        }
    }

	/// <summary>
	/// Reply to items_use: applies the updated and removed item lists to the local inventory before
	/// refreshing bp or ap in the same way as the cash reply.
	/// </summary>
	private void resulItemsUse( Dictionary<string,object> _result )
	{
		int state = int.Parse((string)_result["state"]);
		
		if(state == (int)SYDefine.eRESULT.OK)
		{
            // A results dictionary is expected on success, but either list may be absent, and the
            // null checks skip it.
            Dictionary<string, object> results = (Dictionary<string, object>)_result["results"];
			ArrayList updateItems = SYDefine.convertObjectToArray(results,"updated");
			ArrayList deleteItems = SYDefine.convertObjectToArray(results,"removed");
			
			if(updateItems != null)
			{
				SYGameDataManager.Instance.updateItems(updateItems);
			}
			
			if(deleteItems != null)
			{
				SYGameDataManager.Instance.removeItems(deleteItems);
			}

            if (_result.ContainsKey("bp"))
            {
                string bp = _result["bp"].ToString();
                string bp_charge_date = _result["bp_charge_date"].ToString();
                string bp_elapsed_time = _result["bp_elapsed_time"].ToString();

                SYGameDataManager.Instance.setUserInfo("bp", bp);
                SYGameDataManager.Instance.setUserInfo("bp_charge_date", bp_charge_date);
                SYGameDataManager.Instance.setUserInfo("bp_elapsed_time", bp_elapsed_time);
            }
            else if (_result.ContainsKey("ap"))
            {
                string ap = _result["ap"].ToString();
                string ap_charge_date = _result["ap_charge_date"].ToString();
                string ap_elapsed_time = _result["ap_elapsed_time"].ToString();

                SYGameDataManager.Instance.setUserInfo("ap", ap);
                SYGameDataManager.Instance.setUserInfo("ap_charge_date", ap_charge_date);
                SYGameDataManager.Instance.setUserInfo("ap_elapsed_time", ap_elapsed_time);
            }

            if (_result.ContainsKey("pvp_ticket"))
            {
                SYGameDataManager.Instance.setPvpTicket(SYDefine.convertObjectToDictionary(_result, "pvp_ticket"));
            }

            // Because the popup closes only here, a non-OK state leaves it open with no message.
            base.OnOkClick();
		}
	}
}
