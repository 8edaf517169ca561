/*
 * Shows the player's mailbox gifts in a scroll list with All, Equipment and Item tabs, and claims
 * them in one run. init asks the server for the mailbox. The reply becomes MailboxUIInfo entries,
 * sorted by index from high to low, and the All tab is then built from them. Each tab change
 * rebuilds one ItemGiftInfo row per matching gift and points requestIndex at the last row.
 * Receive-all then walks the rows from that index down to zero, one server request at a time: each
 * successful reply updates local player data and starts the next request, while claimed or capped
 * gifts are skipped without a request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftUI : SYLayer
{
	/// <summary>
	/// None is the starting value of giftType, so the first TabChange call, for All, always builds
	/// the list.
	/// </summary>
	public enum eGiftType
	{
		None = 0,
		All,
		Equip,
		Item
	}

	public ScrollUI scrollUI;

	public TabButton buttonAll;

	public TabButton buttonEquip;

	public TabButton buttonItem;

	public GameObject objblack;

	private GiftUI.eGiftType giftType;

	/// <summary>
	/// Every gift from the mailbox reply, sorted by index descending; each tab filters its rows
	/// from this list.
	/// </summary>
	private List<MailboxUIInfo> mailboxUIInfoList = new List<MailboxUIInfo>();

	/// <summary>
	/// Rows of the shown tab in list order; requestIndex points into this list, so receive-all
	/// covers only the shown tab.
	/// </summary>
	private List<ItemGiftInfo> itemGiftInfoList = new List<ItemGiftInfo>();

	/// <summary>
	/// Row of the next gift to claim; -1 means none is left, and it only counts down until a tab
	/// change resets it.
	/// </summary>
	private int requestIndex;

	private SettingsUIInfo settingsInfo;

	private int receiveCount;

	public override void init()
	{
		this.objblack.SetActive(false);
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
		// Loaded before the request because each row and CheckReceive read their caps from it.
		this.settingsInfo = new SettingsUIInfo((Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings"));
		this.buttonAll.SetIconName("icon_tabbutton_all_off", "icon_tabbutton_all_on");
		this.buttonEquip.SetIconName("tabicon_W_off", "tabicon_W_on");
		this.buttonItem.SetIconName("tabicon_C_off", "tabicon_C_on");
		base.init();
		this.MailboxRequest();
	}

	private void MailboxRequest()
	{
		WebObject webObject = new WebObject();
		webObject.WebEvent += new WebObject.WebDelegate(this.MailboxResult);
		webObject.setParam("command", "mailbox_info");
		WebConnector.Instance.request(webObject);
	}

	private void MailboxResult(Dictionary<string, object> _result)
	{
		// state arrives as a string; any value but 1 leaves the list empty and builds no tab.
		int num = int.Parse((string)_result["state"]);
		if (num == 1)
		{
			ArrayList arrayList = SYDefine.convertObjectToArray(_result, "info");
			if (arrayList != null)
			{
				foreach (object current in arrayList)
				{
					Dictionary<string, object> info = (Dictionary<string, object>)current;
					this.mailboxUIInfoList.Add(new MailboxUIInfo(info));
				}
			}
			this.mailboxUIInfoList.Sort(new Comparison<MailboxUIInfo>(this.GuftListSort));
			this.TabChange(GiftUI.eGiftType.All);
		}
	}

	private void SetButtonDisable(bool _all, bool _equip, bool _item)
	{
		this.buttonAll.SetDisable(_all);
		this.buttonEquip.SetDisable(_equip);
		this.buttonItem.SetDisable(_item);
	}

	private void SetScrollListUI(string _type)
	{
		if (_type != null)
		{
			for (int i = 0; i < this.mailboxUIInfoList.Count; i++)
			{
				if (_type.CompareTo(this.mailboxUIInfoList[i].type) == 0)
				{
					this.LoadScrollItem(this.mailboxUIInfoList[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < this.mailboxUIInfoList.Count; j++)
			{
				this.LoadScrollItem(this.mailboxUIInfoList[j]);
			}
		}
		// Rows follow the descending sort, so the last row holds the lowest index and claiming
		// starts there; with no matching gifts this is -1 and receive-all does nothing.
		this.requestIndex = this.itemGiftInfoList.Count - 1;
	}

	private void LoadScrollItem(MailboxUIInfo _mailBoxInfo)
	{
		// Each row is a fresh instance of the ItemGiftInfo asset, added to the scroll area before
		// init fills it.
		GameObject giftRow = SYResourceManager.loadAssetResourcesGameObject("ui_etc", "ItemGiftInfo");
		this.scrollUI.AddDragItem(giftRow);
		ItemGiftInfo giftInfo = giftRow.GetComponent<ItemGiftInfo>();
		giftInfo.init(_mailBoxInfo, this.settingsInfo);
		this.itemGiftInfoList.Add(giftInfo);
	}

	private void TabChange(GiftUI.eGiftType _giftType)
	{
		// Clicking the tab already shown keeps both the rows and requestIndex as they are.
		if (this.giftType == _giftType)
		{
			return;
		}
		this.giftType = _giftType;
		// Rows and itemGiftInfoList are cleared together so each row index still matches its list
		// position.
		this.scrollUI.Clear();
		this.itemGiftInfoList.Clear();
		switch (this.giftType)
		{
		case GiftUI.eGiftType.All:
			this.SetButtonDisable(true, false, false);
			this.SetScrollListUI(null);
			break;
		case GiftUI.eGiftType.Equip:
			this.SetButtonDisable(false, true, false);
			this.SetScrollListUI("EQUIPMENT");
			break;
		case GiftUI.eGiftType.Item:
			this.SetButtonDisable(false, false, true);
			this.SetScrollListUI("ITEM");
			break;
		}
	}

	private void OnAllClick(UIButtonImage.eButtonState _state)
	{
		if (this.buttonAll.OnButton(_state))
		{
			this.TabChange(GiftUI.eGiftType.All);
		}
	}

	private void OnEquipClick(UIButtonImage.eButtonState _state)
	{
		if (this.buttonEquip.OnButton(_state))
		{
			this.TabChange(GiftUI.eGiftType.Equip);
		}
	}

	private void OnItemClick(UIButtonImage.eButtonState _state)
	{
		if (this.buttonItem.OnButton(_state))
		{
			this.TabChange(GiftUI.eGiftType.Item);
		}
	}

	private void OnAllReceiveClick()
	{
		this.receiveCount = 0;
		// After a finished run requestIndex is -1, so further clicks do nothing until a tab change
		// rebuilds the rows.
		if (this.requestIndex > -1)
		{
			this.AllReceiveRequest();
		}
	}

	private void AllReceiveRequest()
	{
		MailboxUIInfo mailboxUIInfo = this.itemGiftInfoList[this.requestIndex].GetMailboxUIInfo();
		this.objblack.SetActive(true);
		// A reward of 1 marks a gift already claimed; it is skipped without a request, recursing
		// to the next lower row.
		if (mailboxUIInfo.reward == 1)
		{
			this.requestIndex--;
			if (this.requestIndex > -1)
			{
				this.objblack.SetActive(false);
				this.AllReceiveRequest();
				return;
			}
			this.objblack.SetActive(false);
			return;
		}
		if (!this.CheckReceive(mailboxUIInfo))
		{
			this.requestIndex--;
			if (this.requestIndex > -1)
			{
				this.objblack.SetActive(false);
				this.AllReceiveRequest();
				return;
			}
			this.objblack.SetActive(false);
			return;
		}
		// The overlay stays active while this request is open; AllReceiveResult continues the
		// chain.
		WebObject webObject = new WebObject();
		webObject.WebEvent += new WebObject.WebDelegate(this.AllReceiveResult);
		webObject.setParam("command", "mailbox_receive");
		webObject.setParam("idx", mailboxUIInfo.index);
		WebConnector.Instance.request(webObject);
	}

	/// <summary>
	/// Returns false when a claim would reach a cap, using strict less-than: with 98 of an item,
	/// amount 2 and an item cap of 100, 98 + 2 = 100 is not below 100, so the gift is skipped.
	/// Equipment compares only the current count with inventory size, ignoring amount; both medal
	/// types use the point cap; any other type passes.
	/// </summary>
	public bool CheckReceive(MailboxUIInfo _mailboxUIInfo)
	{
		string type = _mailboxUIInfo.type;
		switch (type)
		{
		case "ITEM":
		{
			int itemCountAfter = SYGameDataManager.Instance.getItemCount(_mailboxUIInfo.typeSub) + _mailboxUIInfo.amount;
			return itemCountAfter < this.settingsInfo.item;
		}
		case "EQUIPMENT":
		{
			int count = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentList().Count;
			Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();
			int equipCapacity = int.Parse(userInfo["inventory_count_equipments"].ToString());
			return count < equipCapacity;
		}
		case "GOLD":
		{
			Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();
			int goldAfter = int.Parse(userInfo["gold"].ToString()) + _mailboxUIInfo.amount;
			return goldAfter < this.settingsInfo.gold;
		}
		case "CASH":
		{
			int cashAfter = SYGameDataManager.Instance.getUserCash() + _mailboxUIInfo.amount;
			return cashAfter < this.settingsInfo.cash;
		}
		case "POINT":
		{
			Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();
			int pointAfter = int.Parse(userInfo["gacha_point"].ToString()) + _mailboxUIInfo.amount;
			return pointAfter < this.settingsInfo.point;
		}
		case "MEDAL_GOLD":
		{
			Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();
			int medalGoldAfter = int.Parse(userInfo["medal_gold"].ToString()) + _mailboxUIInfo.amount;
			return medalGoldAfter < this.settingsInfo.point;
		}
		case "MEDAL_SILVER":
		{
			Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();
			int medalSilverAfter = int.Parse(userInfo["medal_silver"].ToString()) + _mailboxUIInfo.amount;
			return medalSilverAfter < this.settingsInfo.point;
		}
		}
		return true;
	}

	public void AllReceiveResult(Dictionary<string, object> _result)
	{
		// A failed state hides the overlay and stops the chain with requestIndex unchanged, so a
		// later receive-all click retries the same gift.
		int num = int.Parse((string)_result["state"]);
		if (num == 1)
		{
			this.receiveCount++;
			MailboxUIInfo mailboxUIInfo = this.itemGiftInfoList[this.requestIndex].GetMailboxUIInfo();
			string type = mailboxUIInfo.type;
			switch (type)
			{
			case "ITEM":
			{
				// Item replies carry a result dictionary whose update and new arrays both go
				// through updateItems.
				Dictionary<string, object> reply = (Dictionary<string, object>)_result["result"];
				ArrayList updated = SYDefine.convertObjectToArray(reply, "update");
				ArrayList added = SYDefine.convertObjectToArray(reply, "new");
				if (updated != null)
				{
					SYGameDataManager.Instance.updateItems(updated);
				}
				if (added != null)
				{
					SYGameDataManager.Instance.updateItems(added);
				}
				break;
			}
			case "EQUIPMENT":
			{
				// Equipment replies carry result as an array of new equipment.
				ArrayList equipments = SYDefine.convertObjectToArray(_result, "result");
				if (equipments != null)
				{
					SYGameDataManager.Instance.CharacterInfo.EquipInfo.addEquipments(equipments);
				}
				break;
			}
			case "GOLD":
			{
				// Currency-type replies carry result as a dictionary of changed user fields.
				Dictionary<string, object> reply = SYDefine.convertObjectToDictionary(_result, "result");
				if (reply != null)
				{
					SYGameDataManager.Instance.SetChangeUserInfo(reply);
				}
				break;
			}
			case "CASH":
			{
				Dictionary<string, object> reply = SYDefine.convertObjectToDictionary(_result, "result");
				if (reply != null)
				{
					SYGameDataManager.Instance.SetChangeUserInfo(reply);
				}
				break;
			}
			case "POINT":
			{
				Dictionary<string, object> reply = SYDefine.convertObjectToDictionary(_result, "result");
				if (reply != null)
				{
					SYGameDataManager.Instance.SetChangeUserInfo(reply);
				}
				break;
			}
			case "MEDAL_GOLD":
			{
				Dictionary<string, object> reply = SYDefine.convertObjectToDictionary(_result, "result");
				if (reply != null)
				{
					SYGameDataManager.Instance.SetChangeUserInfo(reply);
				}
				break;
			}
			case "MEDAL_SILVER":
			{
				Dictionary<string, object> reply = SYDefine.convertObjectToDictionary(_result, "result");
				if (reply != null)
				{
					SYGameDataManager.Instance.SetChangeUserInfo(reply);
				}
				break;
			}
			}
			// Marks the row claimed so a later run skips it through its reward check.
			this.itemGiftInfoList[this.requestIndex].SetReceive();
			this.requestIndex--;
			if (this.requestIndex > -1)
			{
				this.objblack.SetActive(false);
				this.AllReceiveRequest();
			}
			else
			{
				// The receive effect plays only when the chain ends on a successful claim; a run
				// ending on a skip plays nothing.
				SYEffectManager.Instance.pushEffect(Effect_Index.EffectGiftreceive);
				this.objblack.SetActive(false);
			}
		}
		else
		{
			this.objblack.SetActive(false);
		}
	}

	/// <summary>
	/// Orders by index descending: indexes 3, 7, 5 come out as 7, 5, 3.
	/// </summary>
	private int GuftListSort(MailboxUIInfo _qusetInfo1, MailboxUIInfo _qusetInfo2)
	{
		int num = _qusetInfo1.index.CompareTo(_qusetInfo2.index);
		if (num != 0)
		{
			return -num;
		}
		return 0;
	}
}
