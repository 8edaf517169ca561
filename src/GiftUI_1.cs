/*
 * Shows mailbox gifts in a reusable scroll area with All, Equipment and Item tabs, and claims them
 * in one run. The mailbox reply is cached in JHUIDataManager with its fetch time, so reopening the
 * screen reuses it until it is older than its update time or empty. Gifts are kept as
 * MailboxUIInfo entries sorted by index from high to low. Each tab hands its filtered entries to
 * the scroll area and keeps them as scrollInfoList. Receive-all walks the whole gift list from the
 * last entry down, one server request at a time, and marks each claimed gift both in the list and
 * in any visible row, so every tab stays in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftUI_1 : SYLayer
{
	/// <summary>
	/// None is the starting value of giftType, so the first TabChange call, for All, always fills
	/// the scroll area.
	/// </summary>
	public enum eGiftType
	{
		None = 0,
		All,
		Equip,
		Item
	}

	public ScrollableAreaUIInfo scrollUI;

	public TabButton buttonAll;

	public TabButton buttonEquip;

	public TabButton buttonItem;

	public GameObject objblack;

	private GiftUI_1.eGiftType giftType;

	/// <summary>
	/// Every gift from the cached reply, sorted by index descending; receive-all reads this list,
	/// not the shown tab.
	/// </summary>
	private List<MailboxUIInfo> mailboxUIInfoList = new List<MailboxUIInfo>();

	/// <summary>
	/// Set to the last gift of the full list on every tab build, so receive-all covers gifts of all
	/// types whichever tab is shown.
	/// </summary>
	private int requestIndex;

	/// <summary>
	/// Entries given to the scroll area for the shown tab; a gift's position here is its row index
	/// there.
	/// </summary>
	private List<object> scrollInfoList;

	private SettingsUIInfo settingsInfo;

	private int receiveCount;

	public override void init()
	{
		this.objblack.SetActive(false);
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
		this.settingsInfo = new SettingsUIInfo((Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings"));
		this.buttonAll.SetIconName("icon_tabbutton_all_off", "icon_tabbutton_all_on");
		this.buttonEquip.SetIconName("tabicon_W_off", "tabicon_W_on");
		this.buttonItem.SetIconName("tabicon_C_off", "tabicon_C_on");
		// The scroll area gets its row asset before UpdateGift can hand it entries.
		this.scrollUI.init("ui_etc", "ItemGiftInfo");
		this.UpdateGift();
	}

	private void UpdateGift()
	{
		// Seconds since the cached mailbox_info reply was stored.
		float num = Time.time - JHUIDataManager.Instance.GetDataTime("mailbox_info");
		float dataUpdateTime = JHUIDataManager.Instance.GetDataUpdateTime("mailbox_info");
		object data = JHUIDataManager.Instance.GetData("mailbox_info");
		ArrayList arrayList = SYDefine.convertObjectToArray(data);
		// Refetches when WebConnector.IsSendPacket is set, when the cache age passes its update
		// time, or when the cached list is empty; otherwise the cached reply is shown at once.
		if (WebConnector.Instance.IsSendPacket || num > dataUpdateTime || arrayList.Count == 0)
		{
			this.MailboxRequest();
		}
		else
		{
			this.SetMailBox(arrayList);
		}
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
		// state arrives as a string; any value but 1 leaves the cache and list untouched.
		int num = int.Parse((string)_result["state"]);
		if (num == 1)
		{
			// The reply is cached under its command name with the current time, then read back so
			// both paths into SetMailBox use the same cached data.
			string text = _result["command"].ToString();
			JHUIDataManager.Instance.SetUIData(text, _result["info"]);
			JHUIDataManager.Instance.SetDataTime(text, Time.time);
			object data = JHUIDataManager.Instance.GetData("mailbox_info");
			ArrayList arrayList = SYDefine.convertObjectToArray(data);
			this.SetMailBox(arrayList);
		}
	}

	private void SetMailBox(ArrayList _array)
	{
		if (_array != null)
		{
			foreach (object current in _array)
			{
				Dictionary<string, object> info = (Dictionary<string, object>)current;
				this.mailboxUIInfoList.Add(new MailboxUIInfo(info));
			}
		}
		// Sorting here keeps requestIndex walking from the lowest index upward, whichever path
		// supplied the data.
		this.mailboxUIInfoList.Sort(new Comparison<MailboxUIInfo>(this.GuftListSort));
		this.TabChange(GiftUI_1.eGiftType.All);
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
			// The filtered list holds the same MailboxUIInfo objects as the full list, so setting
			// reward on one shows in the other.
			List<object> list = new List<object>();
			for (int i = 0; i < this.mailboxUIInfoList.Count; i++)
			{
				if (_type.CompareTo(this.mailboxUIInfoList[i].type) == 0)
				{
					list.Add(this.mailboxUIInfoList[i]);
				}
			}
			this.scrollInfoList = list;
			this.scrollUI.ResetScrollInfo(list, base.gameObject);
		}
		else
		{
			List<object> list2 = new List<object>();
			for (int j = 0; j < this.mailboxUIInfoList.Count; j++)
			{
				list2.Add(this.mailboxUIInfoList[j]);
			}
			this.scrollInfoList = list2;
			this.scrollUI.ResetScrollInfo(list2, base.gameObject);
		}
		// Uses the full list's length, not the shown tab's, which is why the claim loop indexes
		// mailboxUIInfoList.
		this.requestIndex = this.mailboxUIInfoList.Count - 1;
	}

	/// <summary>
	/// Redraws a received row of the scroll area, by its index in the shown tab; its gift is the
	/// list's own, already marked received.
	/// </summary>
	private void OnReceive(GameObject _obj)
	{
		ItemGiftInfo giftInfo = _obj.GetComponent<ItemGiftInfo>();
		this.scrollUI.UpdateInfoList(giftInfo.index, giftInfo.GetMailboxUIInfo());
	}

	private void LoadScrollItem(MailboxUIInfo _mailBoxInfo)
	{
	}

	private void TabChange(GiftUI_1.eGiftType _giftType)
	{
		// Clicking the tab already shown leaves the scroll area and requestIndex as they are.
		if (this.giftType == _giftType)
		{
			return;
		}
		this.giftType = _giftType;
		switch (this.giftType)
		{
		case GiftUI_1.eGiftType.All:
			this.SetButtonDisable(true, false, false);
			this.SetScrollListUI(null);
			break;
		case GiftUI_1.eGiftType.Equip:
			this.SetButtonDisable(false, true, false);
			this.SetScrollListUI("EQUIPMENT");
			break;
		case GiftUI_1.eGiftType.Item:
			this.SetButtonDisable(false, false, true);
			this.SetScrollListUI("ITEM");
			break;
		}
	}

	private void OnAllClick(UIButtonImage.eButtonState _state)
	{
		if (this.buttonAll.OnButton(_state))
		{
			this.TabChange(GiftUI_1.eGiftType.All);
		}
	}

	private void OnEquipClick(UIButtonImage.eButtonState _state)
	{
		if (this.buttonEquip.OnButton(_state))
		{
			this.TabChange(GiftUI_1.eGiftType.Equip);
		}
	}

	private void OnItemClick(UIButtonImage.eButtonState _state)
	{
		if (this.buttonItem.OnButton(_state))
		{
			this.TabChange(GiftUI_1.eGiftType.Item);
		}
	}

	private void OnAllReceiveClick()
	{
		this.receiveCount = 0;
		// After a finished run requestIndex is -1, so further clicks do nothing until a tab change
		// resets it.
		if (this.requestIndex > -1)
		{
			this.AllReceiveRequest();
		}
	}

	private void AllReceiveRequest()
	{
		// Read from the full list, so gifts outside the shown tab are claimed as well.
		MailboxUIInfo mailboxUIInfo = this.mailboxUIInfoList[this.requestIndex];
		this.objblack.SetActive(true);
		// A reward of 1 marks a gift already claimed; it is skipped without a request, recursing
		// to the next lower gift.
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
	/// Returns false when a claim would reach a cap, using strict less-than: with 900 gold, amount
	/// 100 and a gold cap of 1000, 900 + 100 = 1000 is not below 1000, so the gift is skipped.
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
			MailboxUIInfo mailboxUIInfo = this.mailboxUIInfoList[this.requestIndex];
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
			// Marked as claimed in both the list and the scroll row (the gift's place in the shown
			// tab, if it is there), so a later run skips it.
			this.mailboxUIInfoList[this.requestIndex].reward = 1;
			int scrollIndex = this.scrollInfoList.IndexOf(this.mailboxUIInfoList[this.requestIndex]);
			if (scrollIndex > -1)
			{
				this.scrollUI.UpdateInfoList(scrollIndex, this.mailboxUIInfoList[this.requestIndex]);
			}
			// Moves to the next lower gift; the chain continues only through successful replies.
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
