/*
 * Renders one mailbox gift row in a scroll list and claims its reward. SetScrollInfo binds a mail
 * entry, and init switches between an item slot and an equipment slot by reward type, filling
 * icon, frame and label. A click first checks the player's inventory or currency caps and shows an
 * error popup if the claim would exceed them; otherwise it sends a claim request. MailboxResult
 * applies the server's reply to the local game data, then SetReceive marks the row claimed and
 * notifies the list owner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemGiftInfo : ScrollUIItem
{
	public UILabel labelName;
	public UILabel labelSubject;
	public EquipSlotUIInfo equipSlot;
	public ItemSlotUI itemSlot;
	public UISprite spriteblack;
	public UILabel labelTime;

	[System.Serializable]
	public class ItemSlotUI
	{
		public GameObject objSlot;
		public UISprite spriteBg;
		public UISprite spriteLine;
		public UITexture textureIcon;
	}

	MailboxUIInfo mailboxUIInfo;
	/// <summary>
	/// Built once from the settings data on first bind and reused afterwards. Its caps limit what
	/// OnScrollItemClick lets the player claim.
	/// </summary>
	SettingsUIInfo settingsInfo;
	/// <summary>
	/// Receives the OnReceive message after a successful claim. It may be null, in which case no
	/// one is notified.
	/// </summary>
	GameObject targetObj;
	/// <summary>
	/// Called when the list binds a mail entry to this row: stores the index and target, lets the
	/// base class bind, then fills the row through init. _obj must be a MailboxUIInfo, or the cast
	/// throws.
	/// </summary>
	public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj)
	{
		index = _index;
		if (settingsInfo == null)
		{
			var dic = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings");
			settingsInfo = new SettingsUIInfo(dic);
		}

		targetObj = _targetObj;
		base.SetScrollInfo(_index, _obj, _targetObj);
		init((MailboxUIInfo)_obj, settingsInfo);
	
	}
	public void init(MailboxUIInfo _mailboxUIInfo, SettingsUIInfo _settingsInfo)
	{
		settingsInfo = _settingsInfo;
		mailboxUIInfo = _mailboxUIInfo;
		labelSubject.text = _mailboxUIInfo.subject;
		// A reward of 1 marks the mail as already claimed. The dark overlay is shown for that case
		// and hidden otherwise, so a reused row does not keep the previous entry's overlay.
		spriteblack.gameObject.SetActive((_mailboxUIInfo.reward == 1) ? true : false);
		SetTime(_mailboxUIInfo.expireDate);
		// Each reward type turns one slot layout on and the other off. An unknown type leaves both
		// slots and the name label as they were.
		switch (_mailboxUIInfo.type)
		{
			case "ITEM":
				equipSlot.obj.SetActive(false);
				itemSlot.objSlot.SetActive(true);
				itemSlot.spriteLine.gameObject.SetActive(true);
				itemSlot.spriteBg.gameObject.SetActive(true);
				// typeSub holds the item ID. If the ID is not in the item list, the method returns
				// with the slot active but its icon, frames and name not updated.
				var itemInfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", _mailboxUIInfo.typeSub);
				if (itemInfo == null)
					return;
				string itemName = itemInfo["name"].ToString();
				int grade = int.Parse(itemInfo["rarity"].ToString());
				DefineItem.eRarity itemRarity = (DefineItem.eRarity)grade;

				itemSlot.textureIcon.mainTexture = DefineIcon.GetItemIconName_x80(itemInfo["item_id"].ToString());
				itemSlot.textureIcon.MakePixelPerfect();
				itemSlot.spriteLine.spriteName = DefineItem.GetSlotItemFrameName(itemRarity);
				itemSlot.spriteLine.MakePixelPerfect();
				itemSlot.spriteBg.spriteName = DefineItem.GetSlotItemBGName(itemRarity, true);
				itemSlot.spriteBg.MakePixelPerfect();

				// For a name Potion and an amount of 3, this gives Potion(<rarity enum name>) x3.
				labelName.text = itemName + "(" + itemRarity.ToString() + ") x" + _mailboxUIInfo.amount;

				break;
			case "EQUIPMENT":
				equipSlot.obj.SetActive(true);
				itemSlot.objSlot.SetActive(false);

				// For equipment, typeSub is the equipment ID. A missing entry returns early, as in
				// the item case.
				var equipInfo = SYGameInfoManager.Instance.getInfoByEquipID("equipments_list", _mailboxUIInfo.typeSub);
				if (equipInfo == null)
					return;
				string equipType = equipInfo["type"].ToString();
				int equipGrade = int.Parse(equipInfo["rarity"].ToString());
				DefineItem.eRarity rarity = (DefineItem.eRarity)equipGrade;
				// The element is stored as an integer and cast to the element enum. It selects the
				// background and, for weapons, the small element icon.
				DefineItem.eElement element = (DefineItem.eElement)(int.Parse(equipInfo["element"].ToString()));
				string equipName = equipInfo["name"].ToString();
				equipSlot.textureEquipIcon.mainTexture = DefineIcon.GetEquipIconName_x80(equipType, _mailboxUIInfo.typeSub, 1);
				equipSlot.textureEquipIcon.shader = Shader.Find("Unlit/Transparent Colored");

				equipSlot.spriteBg.spriteName = DefineItem.GetSlotEquipBGName(element, rarity, true);
				equipSlot.spriteBg.MakePixelPerfect();

				// Weapons get the equipment frame and a 24 by 24 element icon; other equipment
				// uses the item frame.
				if (DefineItem.WeaponType(equipType))
				{
					equipSlot.spriteLine.spriteName = DefineItem.GetSlotEquipFrameName(rarity);
					equipSlot.spriteLine.MakePixelPerfect();
					equipSlot.spriteElement.gameObject.SetActive(true);
					equipSlot.spriteElement.spriteName = DefineIcon.GetElementIcon_S(element);
					equipSlot.spriteElement.SetDimensions(24, 24);
				}
				else
				{
					equipSlot.spriteLine.spriteName = DefineItem.GetSlotItemFrameName(rarity);
					equipSlot.spriteLine.MakePixelPerfect();
					// This hides the element icon; the weapon branch shows it again on reuse.
					equipSlot.spriteElement.gameObject.SetActive(false);
				}

				equipSlot.spriteGrade.spriteName = DefineIcon.GetRarityIcon(rarity);
				equipSlot.spriteGrade.MakePixelPerfect();
				labelName.text = equipName + "(" + rarity.ToString() + ")";
				break;
			// The currency cases differ only in icon and label text. Each one uses the item slot
			// without its frame or background.
			case "GOLD":
				equipSlot.obj.SetActive(false);
				itemSlot.objSlot.SetActive(true);
				// Currency rewards hide the rarity frame and background; the item case shows them
				// again on reuse.
				itemSlot.spriteLine.gameObject.SetActive(false);
				itemSlot.spriteBg.gameObject.SetActive(false);

				itemSlot.textureIcon.mainTexture = DefineIcon.GetECTIconName("icon_G");
				itemSlot.textureIcon.MakePixelPerfect();
				labelName.text = Define.GetSYServerText(55408) + " x" + _mailboxUIInfo.amount;
				break;
			case "CASH":
				equipSlot.obj.SetActive(false);
				itemSlot.objSlot.SetActive(true);
				itemSlot.spriteLine.gameObject.SetActive(false);
				itemSlot.spriteBg.gameObject.SetActive(false);

				itemSlot.textureIcon.mainTexture = DefineIcon.GetECTIconName("icon_D");
				itemSlot.textureIcon.MakePixelPerfect();
				labelName.text = Define.GetSYServerText(55407) + " x" + _mailboxUIInfo.amount;
				break;
			case "POINT":
				equipSlot.obj.SetActive(false);
				itemSlot.objSlot.SetActive(true);
				itemSlot.spriteLine.gameObject.SetActive(false);
				itemSlot.spriteBg.gameObject.SetActive(false);

				itemSlot.textureIcon.mainTexture = DefineIcon.GetECTIconName("icon_MS");
				itemSlot.textureIcon.MakePixelPerfect();
				labelName.text = Define.GetSYServerText(55409) + " x" + _mailboxUIInfo.amount;
				break;
			case "MEDAL_GOLD":
				equipSlot.obj.SetActive(false);
				itemSlot.objSlot.SetActive(true);
				itemSlot.spriteLine.gameObject.SetActive(false);
				itemSlot.spriteBg.gameObject.SetActive(false);

				itemSlot.textureIcon.mainTexture = DefineIcon.GetECTIconName("icon_golden");
				itemSlot.textureIcon.MakePixelPerfect();
				labelName.text = "MEDAL_GOLD" + " x" + _mailboxUIInfo.amount;
				break;
			case "MEDAL_SILVER":
				equipSlot.obj.SetActive(false);
				itemSlot.objSlot.SetActive(true);
				itemSlot.spriteLine.gameObject.SetActive(false);
				itemSlot.spriteBg.gameObject.SetActive(false);

				itemSlot.textureIcon.mainTexture = DefineIcon.GetECTIconName("icon_sillver");
				itemSlot.textureIcon.MakePixelPerfect();
				labelName.text = "MEDAL_SILVER" + " x" + _mailboxUIInfo.amount;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// GetD_Day combines the expiry with the server sync value, and subtracting the epoch DateTime
	/// turns the result into a remaining span. The label shows the largest nonzero unit: 1 day 5
	/// hours shows 1 through the days text, 3 hours 20 minutes shows 3 through the hours text, and
	/// 45 minutes shows 45. A span that is zero or negative falls through to the minutes text.
	/// </summary>
	void SetTime(int _time)
	{
		System.DateTime datetime = DefineTime.GetD_Day(_time, (int)(SYGameDataManager.Instance.get_Server_SyncTime));
		System.TimeSpan remain = datetime - DefineTime.Timestamp2DateTime(0);
		if (remain.Days > 0)
			labelTime.text = Define.GetSYServerText(55427, remain.Days.ToString());
		else if (remain.Hours > 0)
			labelTime.text = Define.GetSYServerText(55428, remain.Hours.ToString());
		else
			labelTime.text = Define.GetSYServerText(55429, remain.Minutes.ToString());
	}

	/// <summary>
	/// Marks the bound mail entry as claimed and shows the overlay, so later clicks return at once.
	/// It then tells targetObj through SendMessage; DontRequireReceiver means no error is raised if
	/// nothing handles OnReceive.
	/// </summary>
	public void SetReceive()
	{
		mailboxUIInfo.reward = 1;
		spriteblack.gameObject.SetActive(true);
		if (targetObj != null)
		{
			targetObj.SendMessage("OnReceive", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}



	public MailboxUIInfo GetMailboxUIInfo()
	{
		return mailboxUIInfo;
	}
	/// <summary>
	/// Claimed mail ignores clicks. Otherwise each type checks its cap: if the check fails, the
	/// method pushes the error-gift popup with the type and stops; if it passes, execution falls
	/// through to the claim request.
	/// </summary>
	public override void OnScrollItemClick()
	{
		if (mailboxUIInfo.reward == 1)
			return;

		switch (mailboxUIInfo.type)
		{
			case "ITEM":
				// Items are blocked only when the new total strictly exceeds the cap. With 95
				// held, 5 incoming and a cap of 100, the total is 100, which is not greater than
				// 100, so the claim is allowed.
				int itemsCount = SYGameDataManager.Instance.getItemCount(mailboxUIInfo.typeSub) + mailboxUIInfo.amount;
				if (itemsCount > settingsInfo.item)
				{
					Dictionary<string, object> dicInfo = new Dictionary<string, object>();
					dicInfo.Add("type", mailboxUIInfo.type);

					SYPopupManager.Instance.pushPopup(Popup_Index.Etc_ErrorGift, dicInfo);
					return;
				}
				break;
			case "EQUIPMENT":
				// Equipment ignores the mail amount and compares the current equipment count with
				// the user's inventory size, so the claim is blocked only when the inventory is
				// already full.
				int equipsCount = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentList().Count;
				var userInfo = SYGameDataManager.Instance.getUserInfo();
				int maxEquips = int.Parse(userInfo["inventory_count_equipments"].ToString());
				if (equipsCount >= maxEquips)
				{
					Dictionary<string, object> dicInfo = new Dictionary<string, object>();
					dicInfo.Add("type", mailboxUIInfo.type);

					SYPopupManager.Instance.pushPopup(Popup_Index.Etc_ErrorGift, dicInfo);
					return;
				}
				break;
			case "GOLD":
				var uUserInfo = SYGameDataManager.Instance.getUserInfo();
				int gold = int.Parse(uUserInfo["gold"].ToString()) + mailboxUIInfo.amount;
				// Currencies block when the total reaches the cap. With 900 gold, 100 incoming and
				// a cap of 1000, the total 1000 is not below 1000, so the popup is shown.
				if (gold >= settingsInfo.gold)
				{
					Dictionary<string, object> dicInfo = new Dictionary<string, object>();
					dicInfo.Add("type", mailboxUIInfo.type);

					SYPopupManager.Instance.pushPopup(Popup_Index.Etc_ErrorGift, dicInfo);
					return;
				}
				break;
			case "CASH":
				int cash = SYGameDataManager.Instance.getUserCash() + mailboxUIInfo.amount;
				if (cash >= settingsInfo.cash)
				{
					Dictionary<string, object> dicInfo = new Dictionary<string, object>();
					dicInfo.Add("type", mailboxUIInfo.type);

					SYPopupManager.Instance.pushPopup(Popup_Index.Etc_ErrorGift, dicInfo);
					return;
				}
				break;
			case "POINT":
				var uUserInfoPoint = SYGameDataManager.Instance.getUserInfo();
				int point = int.Parse(uUserInfoPoint["gacha_point"].ToString()) + mailboxUIInfo.amount;
				if (point >= settingsInfo.point)
				{
					Dictionary<string, object> dicInfo = new Dictionary<string, object>();
					dicInfo.Add("type", mailboxUIInfo.type);

					SYPopupManager.Instance.pushPopup(Popup_Index.Etc_ErrorGift, dicInfo);
					return;
				}
				break;
			case "MEDAL_GOLD":
				var uUserInfoMedalGold = SYGameDataManager.Instance.getUserInfo();
				int medalGold = int.Parse(uUserInfoMedalGold["medal_gold"].ToString()) + mailboxUIInfo.amount;
				if (medalGold >= settingsInfo.point)
				{
					Dictionary<string, object> dicInfo = new Dictionary<string, object>();
					dicInfo.Add("type", mailboxUIInfo.type);

					SYPopupManager.Instance.pushPopup(Popup_Index.Etc_ErrorGift, dicInfo);
					return;
				}
				break;
			case "MEDAL_SILVER":
				var uUserInfoMedalSilver = SYGameDataManager.Instance.getUserInfo();
				int medalSilver = int.Parse(uUserInfoMedalSilver["medal_silver"].ToString()) + mailboxUIInfo.amount;
				if (medalSilver >= settingsInfo.point)
				{
					Dictionary<string, object> dicInfo = new Dictionary<string, object>();
					dicInfo.Add("type", mailboxUIInfo.type);

					SYPopupManager.Instance.pushPopup(Popup_Index.Etc_ErrorGift, dicInfo);
					return;
				}
				break;
			// Unknown types skip every check and go straight to the request.
			default:
				
				break;
		}

		// The claim is sent as command mailbox_receive with the mail's index. The reply arrives
		// asynchronously in MailboxResult.
		WebObject webObj = new WebObject();
		webObj.WebEvent += new WebObject.WebDelegate(MailboxResult);
		webObj.setParam("command", "mailbox_receive");
		webObj.setParam("idx", mailboxUIInfo.index);
		WebConnector.Instance.request(webObj);
	}

	/// <summary>
	/// Only an OK state changes anything; any other state leaves the row claimable. The shape of
	/// the reply depends on the reward type, so the cast in each case must match what the server
	/// sends for that type.
	/// </summary>
	public void MailboxResult(Dictionary<string, object> _result)
	{
		int state = int.Parse((string)_result["state"]);
		if (state == (int)SYDefine.eRESULT.OK)
		{
			switch (mailboxUIInfo.type)
			{
			case "ITEM":
				// Item replies hold a dictionary whose update list changes existing stacks and
				// whose new list adds items. Either list may be absent.
				var itemResult = (Dictionary<string, object>)_result["result"];
				var updateItems = SYDefine.convertObjectToArray(itemResult, "update");
				var newItems = SYDefine.convertObjectToArray(itemResult, "new");

				if (updateItems != null)
				{
					SYGameDataManager.Instance.updateItems(updateItems);
				}
				if (newItems != null)
				{
					SYGameDataManager.Instance.addItems(newItems);
				}
				break;
			case "EQUIPMENT":
				// Equipment replies hold a plain list of new equipment rather than a dictionary.
				var equipResult = (ArrayList)_result["result"];
				SYGameDataManager.Instance.CharacterInfo.EquipInfo.addEquipments(equipResult);
				break;
			case "GOLD":
				// Currency replies hold the changed user fields, which SetChangeUserInfo merges
				// into user info.
				var goldResult = (Dictionary<string, object>)_result["result"];
				SYGameDataManager.Instance.SetChangeUserInfo(goldResult);
				break;
			case "CASH":
				var cashResult = (Dictionary<string, object>)_result["result"];	
				SYGameDataManager.Instance.SetChangeUserInfo(cashResult);
				break;
			case "POINT":
				var pointResult = (Dictionary<string, object>)_result["result"];
				SYGameDataManager.Instance.SetChangeUserInfo(pointResult);
				break;
			case "MEDAL_GOLD":
				var medalGoldResult = (Dictionary<string, object>)_result["result"];
				SYGameDataManager.Instance.SetChangeUserInfo(medalGoldResult);
				break;
			case "MEDAL_SILVER":
				var medalSilverResult = (Dictionary<string, object>)_result["result"];
				SYGameDataManager.Instance.SetChangeUserInfo(medalSilverResult);
				break;
			}

			// This runs for every OK reply, including types with no case above, so the row is
			// marked claimed whenever the server accepts the claim.
			SYEffectManager.Instance.pushEffect(Effect_Index.EffectGiftreceive);
			SetReceive();
		}
	}
}
