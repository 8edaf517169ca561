/*
 * One scroll row showing a single reward, filled by SetScrollInfo with a reward dictionary.
 * SetItemInfo picks the currency, equipment or item layout by "reward_type", stores the display
 * name and count, and then writes them into labelText through text 14406. Unlike the popup slots,
 * the item and equipment paths turn the frame and background back on, because the money path hides
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemEventRewardItem : ScrollUIItem {
	public GameObject equipSlot;
	public GameObject itemSlot;
	public UISprite spriteLine;
	public UISprite spriteBg;
	public UISprite spriteGrade;
	public UISprite spriteElement;
	public UITexture textureEquipIcon;
	public UITexture spriteItemIcon;
	public UILabel labelText;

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
	/// Sets index, runs the base handling, and then casts the object to a reward dictionary. A
	/// non-dictionary object throws at the cast.
	/// </summary>
	public override void SetScrollInfo (int _index, object _obj)
	{
		this.index = _index;

		base.SetScrollInfo (_index, _obj);
		this.SetItemInfo ((Dictionary<string, object>)_obj);
	}

	/// <summary>
	/// Unknown reward types skip the switch, and the label then shows whatever name and count the
	/// row held before.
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

		// For example, a GOLD reward of 500 shows the gold text with the count "500". A WEAPON
		// reward always shows a count of 1.
		this.labelText.text = Define.GetSYServerText (14406, this.getItemName, this.getItemCount.ToString ());
	}

	/// <summary>
	/// A 64x64 currency icon with no frame or background.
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

	void SetItem(string _itemId, int _count)
	{
		// Re-enabled here so a row that earlier showed a currency reward gets its frame and
		// background back.
		this.spriteLine.gameObject.SetActive (true);
		this.spriteBg.gameObject.SetActive (true);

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
	/// Weapon types get the equipment frame and an element-keyed background with the element icon
	/// visible. Other equipment uses the item frame and background with the element icon hidden.
	/// The equipment icon is sized to 80x80.
	/// </summary>
	void SetEquip(string _equipId)
	{
		this.spriteLine.gameObject.SetActive (true);
		this.spriteBg.gameObject.SetActive (true);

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
