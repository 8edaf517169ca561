/*
 * Two reward popups, each with a nested serializable ItemInfo slot that draws one reward from a
 * dictionary chosen by "reward_type". GOLD, POINT and CASH show a currency icon with the
 * "reward_value" count. WEAPON shows an equipment slot with a count of 1. ITEM shows an item slot
 * with the given count. Any other type leaves the slot as it was. PopupEventMissionRewardItem
 * shows exactly one reward. PopupEventMissionRewardItem_1 takes an "info" list and uses its fixed
 * slot for a single entry or a scroll list for several. Both popups then write the slot's name and
 * count into labelText.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEventMissionRewardItem: SYLayer_Popup {
	public UILabel labelText;

	[System.Serializable]
	public class ItemInfo
	{
		public GameObject equipSlot;
		public GameObject itemSlot;
		public UISprite spriteLine;
		public UISprite spriteBg;
		public UISprite spriteGrade;
		public UISprite spriteElement;
		public UITexture textureEquipIcon;
		public UITexture spriteItemIcon;
		
		string itemName;
		public string getItemName
		{
			get { return itemName; }
		}
		
		int itemCount;
		public int getItemCount
		{
			get { return itemCount; }
		}
		
		/// <summary>
		/// For the three currency types, "reward_value" goes through int.Parse, which throws on a
		/// non-integer string. WEAPON reads only "reward_id".
		/// </summary>
		public void SetItemInfo(Dictionary<string, object> _infoDic)
		{
			string reward_type = _infoDic ["reward_type"].ToString();
			
			switch(reward_type)
			{
			case "GOLD":
			{
				int value = int.Parse(_infoDic["reward_value"].ToString());
				
				this.equipSlot.SetActive (false);
				this.itemSlot.SetActive (true);
				this.SetMoney (Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_090), "icon_G", value);
			}
				break;
			case "POINT":
			{
				int value = int.Parse(_infoDic["reward_value"].ToString());
				
				this.equipSlot.SetActive (false);
				this.itemSlot.SetActive (true);
				this.SetMoney (Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_091), "icon_MS", value);
			}
				break;
			case "CASH":
			{
				int value = int.Parse(_infoDic["reward_value"].ToString());
				
				this.equipSlot.SetActive (false);
				this.itemSlot.SetActive (true);
				this.SetMoney (Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_089), "icon_D", value);
			}
				break;
			case "WEAPON":
			{
				string id = _infoDic["reward_id"].ToString();

				this.equipSlot.SetActive (true);
				this.itemSlot.SetActive (false);
				this.SetEquip (id);
			}
				break;
			case "ITEM":
			{
				string id = _infoDic["reward_id"].ToString();
				int value = int.Parse(_infoDic["reward_value"].ToString());
				Dictionary<string,object> dicItemInfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", id);

				this.equipSlot.SetActive (false);
				this.itemSlot.SetActive (true);
				this.SetItem (id, value);
			}
				break;
			}
		}

		/// <summary>
		/// Currency rewards have no rarity, so the frame and background sprites are hidden and the
		/// icon is fixed at 64x64.
		/// </summary>
		void SetMoney(string _name, string _sptieName, int _count)
		{
			this.itemName = _name;
			
			this.spriteItemIcon.mainTexture = DefineIcon.GetECTIconName(_sptieName);
			this.spriteItemIcon.SetDimensions(64, 64);
			this.itemCount = _count;
			
			this.spriteLine.gameObject.SetActive (false);
			this.spriteBg.gameObject.SetActive (false);
		}
		
		/// <summary>
		/// Rarity comes from the "item_list" entry and selects both the slot background and the
		/// frame.
		/// </summary>
		void SetItem(string _itemId, int _count)
		{
			Dictionary<string, object> dicItem = SYGameInfoManager.Instance.getInfoByItemID ("item_list", _itemId);
			this.itemName = SYDefine.convertObjectToString (dicItem, "name");
			DefineItem.eRarity rarity = (DefineItem.eRarity)SYDefine.convertObjectToInt (dicItem, "rarity");
			
			this.spriteItemIcon.mainTexture = DefineIcon.GetItemIconName_x80 (_itemId); 
			this.spriteBg.spriteName = DefineItem.GetSlotItemBGName(rarity, true);
			this.spriteBg.MakePixelPerfect ();
			this.spriteLine.spriteName = DefineItem.GetSlotItemFrameName(rarity);
			this.spriteLine.MakePixelPerfect ();
			
			this.itemCount = _count;
		}

		/// <summary>
		/// Equipment always counts as one. The element and rarity are read as integers and cast to
		/// their enums.
		/// </summary>
		void SetEquip(string _equipId)
		{
			this.itemCount = 1;

			Dictionary<string, object> dicEquip = SYGameInfoManager.Instance.getInfoByEquipID ("equipments_list", _equipId);
			int eleInt = SYDefine.convertObjectToInt (dicEquip, "element");
			DefineItem.eElement element = (DefineItem.eElement)eleInt;
			DefineItem.eRarity rarity = (DefineItem.eRarity)SYDefine.convertObjectToInt (dicEquip, "rarity");
			
			this.itemName = SYDefine.convertObjectToString (dicEquip, "name");

			string equip_type = SYDefine.convertObjectToString (dicEquip, "type");

			// Weapon types use the equipment frame and a background keyed by element and rarity,
			// and they show the element icon. Other equipment uses the item frame and background
			// and hides the element icon.
			if (DefineItem.WeaponType (equip_type)) 
			{
				this.spriteElement.gameObject.SetActive (true);

				this.spriteLine.spriteName = DefineItem.GetSlotEquipFrameName (rarity);
				this.spriteBg.spriteName = DefineItem.GetSlotEquipBGName (element, rarity, true);
			} else {
				this.spriteElement.gameObject.SetActive (false);
				
				this.spriteLine.spriteName = DefineItem.GetSlotItemFrameName (rarity);
				this.spriteBg.spriteName = DefineItem.GetSlotItemBGName (rarity, true);
			}


			this.spriteBg.MakePixelPerfect ();
			this.spriteLine.MakePixelPerfect ();

			// The grade sprite and element sprite name are set for both branches; for non-weapons
			// the element sprite is hidden.
			this.spriteGrade.spriteName = DefineIcon.GetRarityIcon (rarity);
			this.spriteGrade.MakePixelPerfect ();

			this.spriteElement.spriteName = DefineIcon.GetElementIcon_S (element);
			this.spriteElement.SetDimensions (24,24);

			this.textureEquipIcon.mainTexture = DefineIcon.GetEquipIconName_x80 (equip_type, _equipId, 1);

			// Shader.Find returns null if the shader is not available at run time.
			this.textureEquipIcon.shader = Shader.Find ("Unlit/Transparent Colored");
			this.textureEquipIcon.SetDimensions (80, 80);
		}
	}

	public PopupEventMissionRewardItem.ItemInfo itemInfo;
	
	/// <summary>
	/// Calls base.init without the dictionary and passes the dictionary straight to the slot as a
	/// single reward.
	/// </summary>
	public override void init (Dictionary<string,object> _dic)
	{
		base.init ();

		this.itemInfo.SetItemInfo (_dic);

		// Text 14406 gets the name and count that SetItemInfo stored on the slot.
		this.labelText.text = Define.GetSYServerText (14406, this.itemInfo.getItemName, this.itemInfo.getItemCount.ToString ());
	}
}

public class PopupEventMissionRewardItem_1: SYLayer_Popup {
	public UILabel labelText;

	[System.Serializable]
	public class ItemInfo
	{
		public GameObject objItem;

		public GameObject equipSlot;
		public GameObject itemSlot;
		public UISprite spriteLine;
		public UISprite spriteBg;
		public UISprite spriteGrade;
		public UISprite spriteElement;
		public UITexture textureEquipIcon;
		public UITexture spriteItemIcon;
		
		string itemName;
		public string getItemName
		{
			get { return itemName; }
		}
		
		int itemCount;
		public int getItemCount
		{
			get { return itemCount; }
		}
		
		/// <summary>
		/// Same reward dispatch as the single-reward popup's slot. objItem is the container that
		/// the list popup hides when it uses the scroll area.
		/// </summary>
		public void SetItemInfo(Dictionary<string, object> _infoDic)
		{
			string reward_type = _infoDic ["reward_type"].ToString();
			
			switch(reward_type)
			{
			case "GOLD":
			{
				int value = int.Parse(_infoDic["reward_value"].ToString());
				
				this.equipSlot.SetActive (false);
				this.itemSlot.SetActive (true);
				this.SetMoney (Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_090), "icon_G", value);
			}
				break;
			case "POINT":
			{
				int value = int.Parse(_infoDic["reward_value"].ToString());
				
				this.equipSlot.SetActive (false);
				this.itemSlot.SetActive (true);
				this.SetMoney (Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_091), "icon_MS", value);
			}
				break;
			case "CASH":
			{
				int value = int.Parse(_infoDic["reward_value"].ToString());
				
				this.equipSlot.SetActive (false);
				this.itemSlot.SetActive (true);
				this.SetMoney (Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_089), "icon_D", value);
			}
				break;
			case "WEAPON":
			{
				string id = _infoDic["reward_id"].ToString();
				
				this.equipSlot.SetActive (true);
				this.itemSlot.SetActive (false);
				this.SetEquip (id);
			}
				break;
			case "ITEM":
			{
				string id = _infoDic["reward_id"].ToString();
				int value = int.Parse(_infoDic["reward_value"].ToString());
				Dictionary<string,object> dicItemInfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", id);
				
				this.equipSlot.SetActive (false);
				this.itemSlot.SetActive (true);
				this.SetItem (id, value);
			}
				break;
			}
		}
		
		void SetMoney(string _name, string _sptieName, int _count)
		{
			this.itemName = _name;
			
			this.spriteItemIcon.mainTexture = DefineIcon.GetECTIconName(_sptieName);
			this.spriteItemIcon.SetDimensions(64, 64);
			
			this.itemCount = _count;

			this.spriteLine.gameObject.SetActive (false);
			this.spriteBg.gameObject.SetActive (false);
		}

		void SetItem(string _itemId, int _count)
		{
			Dictionary<string, object> dicItem = SYGameInfoManager.Instance.getInfoByItemID ("item_list", _itemId);
			this.itemName = SYDefine.convertObjectToString (dicItem, "name");
			DefineItem.eRarity rarity = (DefineItem.eRarity)SYDefine.convertObjectToInt (dicItem, "rarity");
			
			this.spriteItemIcon.mainTexture = DefineIcon.GetItemIconName_x80 (_itemId); 
			this.spriteBg.spriteName = DefineItem.GetSlotItemBGName(rarity, true);
			this.spriteBg.MakePixelPerfect ();
			this.spriteLine.spriteName = DefineItem.GetSlotItemFrameName(rarity);
			this.spriteLine.MakePixelPerfect ();
			
			this.itemCount = _count;
		}
		
		void SetEquip(string _equipId)
		{
			this.itemCount = 1;
			
			Dictionary<string, object> dicEquip = SYGameInfoManager.Instance.getInfoByEquipID ("equipments_list", _equipId);
			int eleInt = SYDefine.convertObjectToInt (dicEquip, "element");
			DefineItem.eElement element = (DefineItem.eElement)eleInt;
			DefineItem.eRarity rarity = (DefineItem.eRarity)SYDefine.convertObjectToInt (dicEquip, "rarity");
			
			this.itemName = SYDefine.convertObjectToString (dicEquip, "name");
			
			string equip_type = SYDefine.convertObjectToString (dicEquip, "type");
			
			if (DefineItem.WeaponType (equip_type)) 
			{
				this.spriteElement.gameObject.SetActive (true);
				
				this.spriteLine.spriteName = DefineItem.GetSlotEquipFrameName (rarity);
				this.spriteBg.spriteName = DefineItem.GetSlotEquipBGName (element, rarity, true);
			} else {
				this.spriteElement.gameObject.SetActive (false);
				
				this.spriteLine.spriteName = DefineItem.GetSlotItemFrameName (rarity);
				this.spriteBg.spriteName = DefineItem.GetSlotItemBGName (rarity, true);
			}
			
			
			this.spriteBg.MakePixelPerfect ();
			this.spriteLine.MakePixelPerfect ();
			
			this.spriteGrade.spriteName = DefineIcon.GetRarityIcon (rarity);
			this.spriteGrade.MakePixelPerfect ();
			
			this.spriteElement.spriteName = DefineIcon.GetElementIcon_S (element);
			this.spriteElement.SetDimensions (24,24);
			
			this.textureEquipIcon.mainTexture = DefineIcon.GetEquipIconName_x80 (equip_type, _equipId, 1);
			
			this.textureEquipIcon.shader = Shader.Find ("Unlit/Transparent Colored");
			this.textureEquipIcon.SetDimensions (80, 80);
		}
	}
	
	public PopupEventMissionRewardItem_1.ItemInfo itemInfo;
	public ScrollableAreaUIInfo scrollUI;
	
	public override void init (Dictionary<string,object> _dic)
	{
		base.init ();

		// "info" must be an ArrayList of reward dictionaries. The cast throws otherwise.
		ArrayList itemInfoList = (ArrayList)_dic ["info"];

		// With one entry, the fixed slot shows it and the scroll area is hidden. With more than
		// one, the slot is hidden and every entry becomes a scroll row. With zero, neither branch
		// runs and the popup keeps its prefab state.
		if (itemInfoList.Count == 1) {
			foreach (Dictionary<string,object> eachItem in itemInfoList)	{
				this.itemInfo.SetItemInfo (eachItem);
			}

			this.labelText.text = Define.GetSYServerText (14406, this.itemInfo.getItemName, this.itemInfo.getItemCount.ToString ());
			this.scrollUI.gameObject.SetActive (false);
		} else if (itemInfoList.Count > 1) {
			// The scroll area is set up with "popup" and "ItemEventRewardItem" before rows are
			// supplied.
			this.scrollUI.init ("popup", "ItemEventRewardItem");
			this.itemInfo.objItem.SetActive (false);

			List<object> listEvents = new List<object>();
			foreach (Dictionary<string,object> eachItem in itemInfoList)
			{
				listEvents.Add(eachItem);
			}
			this.scrollUI.ResetScrollInfo(listEvents);
		}
	}
}
