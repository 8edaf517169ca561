/*
 * Drives a four-tab inventory screen for equipment, consumables, materials and dbeast entries,
 * with one shared ScrollUI and one detail panel per tab. init reads capacity and mounted item ids
 * from SYGameDataManager, builds every tab's info list (sorted through SYSortUtility where it
 * applies), then opens the equipment tab. TabChange fills the scroll view with slot prefabs, and
 * clicks on slots set the shared selectIndex and fill the detail panel. Sort popup results come
 * back through OnSetSort, which rebuilds only the current tab. Using, mounting and unmounting
 * consumables sends WebConnector requests, and their callbacks update the data manager and redraw
 * the consumable tab.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InvenUI : SYLayer
{
	/// <summary>
	/// Tab currently shown. invenType starts at None, so the first TabChange(EquipInfo) in init is
	/// not skipped by TabChange's same-tab check.
	/// </summary>
	public enum eInvenType
	{ 
		None,
		EquipInfo,
		ConsumeInfo,
		MaterialInfo,
		BossInfo
	};
	/// <summary>
	/// Widgets of the equipment detail panel, filled or hidden as one group by SetEquipInfo.
	/// labelItemCount is not written here; SetEquipsItemInfoList writes it.
	/// </summary>
	[Serializable]
	public class InvenEquipInfo
	{
		public UILabel labelKind;
		public UILabel labelName;
		public EquipSlotUIInfo equipSlot;
		public UILabel labelLv;
		public UILabel labelStat;
		public UISprite spriteStat;
		public UILabel labelAddEeefct;
		public UILabel labelSkill;
		public UILabel labelItemCount;
		/// <summary>
		/// equipSlot gets the value even when it is null. Every other widget is shown and filled
		/// for a non-null item and hidden for null, so calling this with null clears the panel.
		/// </summary>
		public void SetEquipInfo(EquipUIInfo _equipUIInfo)
		{
			equipSlot.SetEquipItem(_equipUIInfo, true);
			if(_equipUIInfo != null)
			{
				labelKind.gameObject.SetActive(true);
				labelName.gameObject.SetActive(true);
				labelLv.gameObject.SetActive(true);
	
				labelKind.text = DefineItem.GetEquipTypeText(_equipUIInfo.itemType);
				labelName.text = _equipUIInfo.itemName;
				labelLv.text = _equipUIInfo.level.ToString();
				// The skill line is shown only when skillName is non-null and reads "name(level) :
				// description"; for example a skill at level 2 gives "name(2) : description".
				if(_equipUIInfo.skillName != null)
				{
					labelSkill.text = _equipUIInfo.skillName + "(" + _equipUIInfo.skillLevel + ") : " +  _equipUIInfo.skillDescription;
					labelSkill.gameObject.SetActive(true);
				}
				else
				{
					labelSkill.gameObject.SetActive(false);
				}
				
				if(_equipUIInfo.effectDic != null)
				{
					labelAddEeefct.gameObject.SetActive(true);	
					// Each effect is shown on its own line.
					string effectText = "";
					foreach (KeyValuePair<string, int> pair in _equipUIInfo.effectDic)
					{
						// effectText starts empty, so the first effect has no leading newline; two
						// effects A and B give "A\nB".
						effectText += (effectText.Length > 0 ? "\n" : "") + DefineItem.GetEquipEffectText(pair.Key, pair.Value);
					}
					labelAddEeefct.text = effectText;
				}
				else
				{
					labelAddEeefct.gameObject.SetActive(false);	

				}
				
				// The stat row depends on the itemType string. ACCESSORY hides it, ARMOR, HELMET
				// and SHIELD show the "text_def" sprite, and any other type shows "text_atk".
				// Every shown case looks up the equipment dictionary by idx and formats the value
				// with "N0", which groups thousands and has no decimals, so 12345 becomes
				// "12,345".
				if(_equipUIInfo.itemType.CompareTo("ACCESSORY") == 0)
				{
					labelStat.gameObject.SetActive(false);
					spriteStat.gameObject.SetActive(false);
				}
				else if(_equipUIInfo.itemType.CompareTo("ARMOR") == 0)
				{
					spriteStat.gameObject.SetActive(true);
					spriteStat.spriteName = "text_def";
					spriteStat.MakePixelPerfect();
					// Looks up the character's equipment entry by the item's idx and passes it to
					// getEquipmentItemValue for the number shown beside the sprite.
					Dictionary<string, object> obj = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipUIInfo.idx);
					labelStat.gameObject.SetActive(true);
					labelStat.text = SYGameDataManager.Instance.getEquipmentItemValue(obj).ToString("N0");
				}
				else if(_equipUIInfo.itemType.CompareTo("HELMET") == 0)
				{
					spriteStat.gameObject.SetActive(true);
					spriteStat.spriteName = "text_def";
					spriteStat.MakePixelPerfect();
					Dictionary<string, object> obj = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipUIInfo.idx);
					labelStat.gameObject.SetActive(true);
					labelStat.text = SYGameDataManager.Instance.getEquipmentItemValue(obj).ToString("N0");
				}
				else if(_equipUIInfo.itemType.CompareTo("SHIELD") == 0)
				{
					spriteStat.gameObject.SetActive(true);
					spriteStat.spriteName = "text_def";
					spriteStat.MakePixelPerfect();
					Dictionary<string, object> obj = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipUIInfo.idx);
					labelStat.gameObject.SetActive(true);
					labelStat.text = SYGameDataManager.Instance.getEquipmentItemValue(obj).ToString("N0");
				}
				else
				{
					spriteStat.gameObject.SetActive(true);
					spriteStat.spriteName = "text_atk";
					spriteStat.MakePixelPerfect();
					Dictionary<string, object> obj = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipUIInfo.idx);
					labelStat.gameObject.SetActive(true);
					labelStat.text = SYGameDataManager.Instance.getEquipmentItemValue(obj).ToString("N0");
				}
			}
			else
			{
				labelKind.gameObject.SetActive(false);
				labelName.gameObject.SetActive(false);
				labelLv.gameObject.SetActive(false);
				labelAddEeefct.gameObject.SetActive(false);
				labelSkill.gameObject.SetActive(false);
				labelStat.gameObject.SetActive(false);
				spriteStat.gameObject.SetActive(false);
			}
		}
	};
	/// <summary>
	/// Detail panel used by two instances, one for consumables and one for materials. It keeps the
	/// id of the item it shows so resulItemsUse can show the same item again after a refresh.
	/// </summary>
	[Serializable]
	public class InvenItemInfo
	{
		public UILabel labelName;
		public UILabel labelKind;
		public UILabel labelItemCount;
		public UITexture spriteIcon;
		public UISprite spriteLine;
		public UISprite spriteBg;
		public UILabel labelAddEeefct;
		/// <summary>
		/// Mount widgets of the consumable panel. init calls init on each one, SetConsumeMountList
		/// indexes them in step with InvenUI.consumeItemList, and resulItemMount reads entries 0 to
		/// 4.
		/// </summary>
		public List<InvenUI_ConsumeItem> consumeItemList = new List<InvenUI_ConsumeItem>();
		
		public UIScaleButton button;
		public UILabel labelButtonText;
		
		/// <summary>
		/// Set from the shown item and reset to null when the panel is hidden; resulItemsUse reads
		/// it through getItemId.
		/// </summary>
		private string itemId;
		public string getItemId
		{
			get { return itemId; }
		}
		public void SetItemInfo(ItemUIInfo _itemInfo)
		{
			if(_itemInfo != null)
			{
				itemId = _itemInfo.itmeId;
				
				labelName.gameObject.SetActive(true);
				labelKind.gameObject.SetActive(true);
				labelItemCount.gameObject.SetActive(true);
				spriteIcon.gameObject.SetActive(true);
				spriteBg.gameObject.SetActive(true);
				spriteLine.gameObject.SetActive(true);
				labelAddEeefct.gameObject.SetActive(true);

				labelName.text = _itemInfo.itmeNmae;
				labelKind.text = DefineItem.GetItemTypeText(_itemInfo.type);
				labelItemCount.text = _itemInfo.amount.ToString();
				spriteIcon.mainTexture = DefineIcon.GetItemIconName_x80(_itemInfo.itmeId);
				spriteBg.spriteName = DefineItem.GetSlotItemBGName(_itemInfo.rarity, true);
				spriteBg.MakePixelPerfect();
				labelAddEeefct.text = _itemInfo.description;
				spriteLine.spriteName = DefineItem.GetSlotItemFrameName(_itemInfo.rarity);
				spriteLine.MakePixelPerfect();
				
				// The show branch tests labelButtonText before activating the button, while the
				// hide branch tests button itself.
				if(labelButtonText != null)
				{
					button.gameObject.SetActive(true);
				}
			}
			else
			{
				itemId = null;
				labelName.gameObject.SetActive(false);
				labelKind.gameObject.SetActive(false);
				labelItemCount.gameObject.SetActive(false);
				spriteIcon.gameObject.SetActive(false);
				labelAddEeefct.gameObject.SetActive(false);
				spriteBg.gameObject.SetActive(false);
				spriteLine.gameObject.SetActive(false);
				if( button != null)
				{
					button.gameObject.SetActive(false);
				}
			}
		}
	};
	
	/// <summary>
	/// Detail panel of the dbeast tab, using the same pattern: fill and show for a non-null entry,
	/// hide everything and forget the id for null.
	/// </summary>
	[Serializable]
	public class DbeastInfo
	{
		public UITexture textureDbeastIcon;
		public UILabel labelDbeastName;                   
		public UILabel labelLevel;
		public UILabel labelHp; 
		public UILabel labelDescription;
		public UILabel labelAddEffect;
		
		private string dbeastId;
		public string getDbeastId
		{
			get { return dbeastId; }
		}
		
		public void SetDbeastInfo(DbeastUIInfo _dbeastInfo)
		{
			if(_dbeastInfo != null )
			{
				dbeastId = _dbeastInfo.dbeastId;
				textureDbeastIcon.gameObject.SetActive(true);
				labelDbeastName.gameObject.SetActive(true);
				labelLevel.gameObject.SetActive(true);
				labelHp.gameObject.SetActive(true);
				labelDescription.gameObject.SetActive(true);
				labelAddEffect.gameObject.SetActive(true);
				
				textureDbeastIcon.mainTexture = DefineIcon.GetdbeastIcon_x80(_dbeastInfo.monsterId);
				labelDbeastName.text = _dbeastInfo.dbeastName;                   
				labelLevel.text = _dbeastInfo.deastLevel.ToString();
				// "###,##0" always prints at least one digit and groups thousands with commas, so
				// 0 gives "0" and 12345 gives "12,345".
				labelHp.text =  _dbeastInfo.deastHp.ToString("###,##0"); 
				labelDescription.text = _dbeastInfo.dbeastDescription;
				labelAddEffect.text = _dbeastInfo.dbeastAddEffect;
			}
			else
			{
				dbeastId = null;
				textureDbeastIcon.gameObject.SetActive(false);
				labelDbeastName.gameObject.SetActive(false);                   
				labelLevel.gameObject.SetActive(false);
				labelHp.gameObject.SetActive(false); 
				labelDescription.gameObject.SetActive(false);
				labelAddEffect.gameObject.SetActive(false);
			}
			
		}
	};
	
	/// <summary>
	/// Each tab has a root object plus a panel group. TabChange shows only the root of the current
	/// tab.
	/// </summary>
	public GameObject objEquipInfo;
	public InvenEquipInfo invenEquipInfo;
	
	public GameObject objConsumeInfo;
	public InvenItemInfo invenConsumeInfo;
	
	public GameObject objMaterialInfo;
	public InvenItemInfo invenMaterialInfo;
	
	public GameObject objBossInfo;
	public DbeastInfo dbeastInfo;

	/// <summary>
	/// One scroll view is shared by all tabs, and every list builder clears it before adding rows.
	/// </summary>
	public ScrollUI scrollUI;
	
	public UIButtonImage buttonEquip;
	public UISprite spriteEquipIcon;
	public UIButtonImage buttonConsume;
	public UISprite spriteConsumeIcon;
	public UIButtonImage buttonMaterial;
	public UISprite spriteMaterialIcon;
	public UIButtonImage buttonBoss;
	public UISprite spriteBossIcon;
	public UILabel labelSortText;
	
	public GameObject objChara;
	public UILabel labelCharaText;

	
	/// <summary>
	/// TabChange compares against this value to skip a switch to the tab already shown, and
	/// InitInfo uses it to pick which selection to clear.
	/// </summary>
	private InvenUI.eInvenType invenType = eInvenType.None;
	
	/// <summary>
	/// Entry shown in each tab's detail panel. InitInfo resets all four to null.
	/// </summary>
	private EquipUIInfo equipUIInfo;
	private ItemUIInfo consumeUIInfo;
	private ItemUIInfo materialUIInfo;
	private DbeastUIInfo dbeastUIInfo;
	/// <summary>
	/// Sort type and direction chosen in the sort popup. The equipment tab uses them directly. The
	/// item tabs replace None with Rair.
	/// </summary>
	private SYSortUtility.SortType srotEquipType;
	private bool equipisHigh;
	
	/// <summary>
	/// Info lists are built from game data, and slot lists hold the widgets in the scroll view.
	/// itemList is shared by the consumable and material tabs and holds whichever tab built it
	/// last, so indexes into it match that tab's info list only.
	/// </summary>
	private List<EquipUIInfo> equipSlotList = new List<EquipUIInfo>();
	List<ItemEquipSlot> equipList = new List<ItemEquipSlot>();
	private List<ItemUIInfo> consumeSlotList = new List<ItemUIInfo>();
	private List<ItemUIInfo> materialSlotList = new List<ItemUIInfo>();
	List<ItemItemSlot> itemList = new List<ItemItemSlot>();
	private List<DbeastUIInfo> dbeasSlottList = new List<DbeastUIInfo>();
	List<ItemDbeastSlot> dbeastList = new List<ItemDbeastSlot>();
	
	/// <summary>
	/// Equipment capacity. init overwrites this default with the user's inventory_count_equipments
	/// value.
	/// </summary>
	private int inventoryCountEquipments = 100;
	
	/// <summary>
	/// Position of the selected slot in the current tab's lists, or -1 when nothing is selected.
	/// The same field is used by every tab, so it is reset whenever lists are rebuilt or the tab
	/// changes.
	/// </summary>
	private int selectIndex = -1;
	private int sortTextNum;
	/// <summary>
	/// Mounted item ids as strings, in the order received from SYGameDataManager.
	/// SetConsumeMountList treats an empty string as an empty mount slot.
	/// </summary>
	private List<string> consumeItemList = new List<string>();

	/// <summary>
	/// The order matters. Mount ids must be loaded before the consumable tab draws its mount
	/// widgets, and all info lists must exist before TabChange builds the equipment slots.
	/// int.Parse throws if the capacity value is not numeric, and the indexer throws if the key is
	/// missing.
	/// </summary>
	public override void init() 
    {
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
        Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();
    	inventoryCountEquipments = int.Parse(userInfo["inventory_count_equipments"].ToString());
		
		//착용스킬
		for(int i =0 ; i < invenConsumeInfo.consumeItemList.Count; i++)
		{
			invenConsumeInfo.consumeItemList[i].init(this.gameObject, 0);
		}
		
		invenEquipInfo.SetEquipInfo(null);
		invenConsumeInfo.SetItemInfo(null);
		invenMaterialInfo.SetItemInfo(null);
		dbeastInfo.SetDbeastInfo(null);
		
		// Only the info lists are built here. Each tab's slots are created when TabChange opens
		// it.
		SetItemMountList();
		SetEquipsItemInfoList();
		SetConsumeItemInfoList();
		SetMaterialItemInfoList();
		SetDbeastInfoList();
		TabChange(eInvenType.EquipInfo);
	}
	/// <summary>
	/// Clears the selection and the panel, then rebuilds only the current tab's info list and
	/// slots. The other tabs keep the info lists built earlier, and TabChange reuses those without
	/// sorting them again.
	/// </summary>
	private void Relode()
	{
		selectIndex = -1;
		switch(invenType)
		{
		case eInvenType.EquipInfo:
			invenEquipInfo.SetEquipInfo(null);
			SetEquipsItemInfoList();
			SetEquipsItemList();
			break;
		case eInvenType.ConsumeInfo:
			invenConsumeInfo.SetItemInfo(null);
			SetConsumeItemInfoList();
			SetConsumeItemList();
			SetConsumeMountList();
			break;
		case eInvenType.MaterialInfo:
			invenMaterialInfo.SetItemInfo(null);
			SetMaterialItemInfoList();
			SetMaterialItemList();
			break;
		case eInvenType.BossInfo:
			dbeastInfo.SetDbeastInfo(null);
			SetDbeastInfoList();
			SetDbeastList();
			break;
		}
	}
	/// <summary>
	/// Replaces the mounted id list. Null entries are skipped, and every other entry is stored
	/// through ToString.
	/// </summary>
	private void SetItemMountList()
	{
		consumeItemList.Clear();
		ArrayList items = SYGameDataManager.Instance.getItemMountList();
		foreach(object obj in items)
		{
			if(obj != null)
			{
				
				consumeItemList.Add(obj.ToString());
			}
		}
	}
	/// <summary>
	/// A null text hides the character message box; any other text shows it. The list builders use
	/// it to show a message for an empty tab.
	/// </summary>
	private void SetCharaText(string _text)
	{
		if(_text == null)
		{
			objChara.SetActive(false);
		}
		else
		{
			objChara.SetActive(true);
			labelCharaText.text = _text;
		}
	}
	#region Equip

	/// <summary>
	/// Rebuilds the equipment info list from the sorted equipment data and writes the count label;
	/// with 37 items and capacity 100, text 41208 is formatted with "37" and "100".
	/// </summary>
	private void SetEquipsItemInfoList()
	{
		
		equipSlotList.Clear();
		ArrayList arr = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, srotEquipType, equipisHigh);
	
		foreach(object obj in arr)
		{
			EquipUIInfo equipInfo = new EquipUIInfo((Dictionary<string, object>) obj);
			equipSlotList.Add(equipInfo);
		}
		invenEquipInfo.labelItemCount.text = Define.GetSYServerText(41208, equipSlotList.Count.ToString(), inventoryCountEquipments.ToString());
	}
	/// <summary>
	/// Creates capacity / 5 rows using integer division, so capacity 100 gives 20 rows and 103 also
	/// gives 20. Slots past the item count receive null and appear empty, and items past the slot
	/// count get no slot.
	/// </summary>
	private void SetEquipsItemList()
	{
		scrollUI.Clear();
		equipList.Clear();
		
		int allCount = inventoryCountEquipments / 5;
		for(int j=0; j<allCount; j++)
		{    
			GameObject ob = SYResourceManager.loadAssetResourcesGameObject("ui_inven", "ItemEquipSlotList");
			scrollUI.AddDragItem(ob);
			// This local shadows the equipSlotList field inside the loop only; the next loop again
			// reads the field's EquipUIInfo list.
			ItemEquipSlotList equipSlotList = ob.GetComponent<ItemEquipSlotList>();
			equipSlotList.init(this.gameObject);
			for(int i = 0; i < equipSlotList.itemList.Count ; i++)
			{
				equipList.Add(equipSlotList.itemList[i]);
			}
		}
		for(int i = 0; i < equipList.Count ; i++)
		{
			// Each slot is given its own position, which OnEquipClick reads back through GetIndex
			// to find the matching info.
			equipList[i].SetEquipItem(i, equipSlotList.Count > i ? equipSlotList[i] : null);
		}
		SetCharaText(null);
	}
	#endregion

	
	#region Consume
	
	/// <summary>
	/// Returns the position of the first consumable whose id compares equal to _id, or -1 if there
	/// is none; resulItemsUse relies on the -1 after an item disappears.
	/// </summary>
	private int CheckConsumeItemList(string _id)
	{
		for(int i = 0; i<consumeSlotList.Count; i++)
		{
			if(consumeSlotList[i].itmeId.CompareTo(_id) == 0)
			{
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// For each mounted id i: when the id is in consumeSlotList, mount widget i gets that position
	/// and info, and the matching scroll slot is marked mounted. A non-empty id that is not found
	/// is passed to the widget as a string with 0. An empty id clears the widget. itemList must
	/// already hold the consumable slots, so SetConsumeItemList has to run first.
	/// </summary>
	private void SetConsumeMountList()
	{
		for(int i =0; i<consumeItemList.Count;i++)
		{
			int checkConsume = CheckConsumeItemList(consumeItemList[i]);
			if(checkConsume >= 0)
			{
				invenConsumeInfo.consumeItemList[i].SetItem(checkConsume, consumeSlotList[checkConsume]);
				itemList[checkConsume].SetMount(true);
			}
			else if(consumeItemList[i].Length != 0)
			{
				invenConsumeInfo.consumeItemList[i].SetItem(consumeItemList[i],0);
			}
			else
			{
				invenConsumeInfo.consumeItemList[i].SetItem(0, (ItemUIInfo)null);
			}
		}
	}
	
	private void SetConsumeItemInfoList()
	{
		consumeSlotList.Clear();
		// Consumables and materials come from one sorted item list and are split by
		// ItemStyffType: false goes to this tab, true to materials.
		ArrayList arr = SYSortUtility.sortItem(srotEquipType == SYSortUtility.SortType.None ? SYSortUtility.SortType.Rair : srotEquipType, equipisHigh);
		foreach(object obj in arr)
		{
			ItemUIInfo itemInfo = new ItemUIInfo((Dictionary<string, object>) obj);
			if(DefineItem.ItemStyffType(itemInfo.type) == false)
			{
				consumeSlotList.Add(itemInfo);
			}
		}
	}
	/// <summary>
	/// Row count is the item count divided by five, rounded up; 12 items give 2 plus 1 for the
	/// remainder, so 3 rows. Zero items give no rows, and message 3825 is shown instead.
	/// </summary>
	private void SetConsumeItemList()
	{
		scrollUI.Clear();
		itemList.Clear();
		
		int allCount = consumeSlotList.Count / 5;
		allCount = consumeSlotList.Count % 5 != 0 ? allCount + 1 : allCount;
		for(int j=0; j<allCount; j++)
		{    
			GameObject ob = SYResourceManager.loadAssetResourcesGameObject("ui_inven", "ItemItemSlotList");
			scrollUI.AddDragItem(ob);
			ItemItemSlotList itmeSlotList = ob.GetComponent<ItemItemSlotList>();
			itmeSlotList.init(this.gameObject);
			for(int i = 0; i < itmeSlotList.itemList.Count ; i++)
			{
				itemList.Add(itmeSlotList.itemList[i]);
			}
		}
		if(consumeSlotList.Count != 0)
		{
			SetCharaText(null);
			for(int i = 0; i < itemList.Count ; i++)
			{
				itemList[i].SetItemInfo(i, consumeSlotList.Count > i ? consumeSlotList[i] : null);
			}
		}
		else
		{
			SetCharaText(Define.GetSYServerText(3825));
		}
	}
	/// <summary>
	/// Finds a consumable by id with String.Equals, returning null when none matches; a null _id
	/// never matches, so the panel is hidden when it is passed to SetItemInfo.
	/// </summary>
	private ItemUIInfo GetConsumeItem(string _id)
	{
		for(int i = 0; i< consumeSlotList.Count; i++)
		{
			if(consumeSlotList[i].itmeId.Equals(_id))
			{
				return consumeSlotList[i];
			}
		}
		return null;
	}
	#endregion
	#region Material
	/// <summary>
	/// Uses the same sorted fetch as the consumable list but keeps only entries for which
	/// ItemStyffType is true.
	/// </summary>
	private void SetMaterialItemInfoList()
	{
		materialSlotList.Clear();
		ArrayList arr = SYSortUtility.sortItem(srotEquipType == SYSortUtility.SortType.None ? SYSortUtility.SortType.Rair : srotEquipType, equipisHigh);
		foreach(object obj in arr)
		{
			ItemUIInfo itemInfo = new ItemUIInfo((Dictionary<string, object>) obj);
			if(DefineItem.ItemStyffType(itemInfo.type))
			{
				materialSlotList.Add(itemInfo);
			}
		}
	}
	/// <summary>
	/// Same row rounding as the consumable tab. Testing itemList.Count is equivalent here, because
	/// zero materials create zero rows, and that case shows message 4215.
	/// </summary>
	private void SetMaterialItemList()
	{
		scrollUI.Clear();
		itemList.Clear();
		
		int allCount = materialSlotList.Count / 5;
		allCount = materialSlotList.Count % 5 != 0 ? allCount + 1 : allCount;
		for(int j=0; j<allCount; j++)
		{    
			GameObject ob = SYResourceManager.loadAssetResourcesGameObject("ui_inven", "ItemItemSlotList");
			scrollUI.AddDragItem(ob);
			ItemItemSlotList itmeSlotList = ob.GetComponent<ItemItemSlotList>();
			itmeSlotList.init(this.gameObject);
			for(int i = 0; i < itmeSlotList.itemList.Count ; i++)
			{
				itemList.Add(itmeSlotList.itemList[i]);
			}
		}
		if(itemList.Count != 0)
		{
			SetCharaText(null);
			for(int i = 0; i < itemList.Count ; i++)
			{
				itemList[i].SetItemInfo(i, materialSlotList.Count > i ? materialSlotList[i] : null);
			}
		}
		else
		{
			SetCharaText(Define.GetSYServerText(4215));
		}
	}
	#endregion
	
	#region dbeast
	/// <summary>
	/// Each entry of the data manager's dbeastList is turned into an id string and wrapped in a
	/// DbeastUIInfo. This list is not sorted.
	/// </summary>
	private void SetDbeastInfoList()
	{
		dbeasSlottList.Clear();
		ArrayList arr = SYGameDataManager.Instance.dbeastList;
		foreach(object obj in arr)
		{
			string dbeastId = obj.ToString();
			DbeastUIInfo itemInfo = new DbeastUIInfo(dbeastId);
			dbeasSlottList.Add(itemInfo);
		}
	}
	
	/// <summary>
	/// Rounds the row count up in the same way; an empty list shows message 4625 instead of slots.
	/// </summary>
	private void SetDbeastList()
	{
		scrollUI.Clear();
		dbeastList.Clear();
		
		int allCount = dbeasSlottList.Count / 5;
		allCount = dbeasSlottList.Count % 5 != 0 ? allCount + 1 : allCount;
		for(int j=0; j<allCount; j++)
		{    
			GameObject ob = SYResourceManager.loadAssetResourcesGameObject("ui_inven", "ItemDbeastSlotList");
			scrollUI.AddDragItem(ob);
			ItemDbeastSlotList dbeastSlotList = ob.GetComponent<ItemDbeastSlotList>();
			dbeastSlotList.init(this.gameObject);
			for(int i = 0; i < dbeastSlotList.dbeastList.Count ; i++)
			{
				dbeastList.Add(dbeastSlotList.dbeastList[i]);
			}
		}
		if(dbeastList.Count != 0)
		{
			SetCharaText(null);
			for(int i = 0; i < dbeastList.Count ; i++)
			{
				dbeastList[i].SetItemInfo(i, dbeasSlottList.Count > i ? dbeasSlottList[i] : null);
			}
		}
		else
		{
			SetCharaText(Define.GetSYServerText(4625));
		}
	}
	
	
	#endregion
	
	#region EquipClick
	/// <summary>
	/// Called with a slot's object. A click on the already selected slot returns at once. Otherwise
	/// the previous slot is deselected and the new one is selected, and the panel shows
	/// equipSlotList at the slot's index.
	/// </summary>
	void OnEquipClick(GameObject _obj)
	{
		ItemEquipSlot obj = _obj.GetComponent<ItemEquipSlot>();

		if(selectIndex == obj.GetIndex())
		{
			return;
		}
		else if(selectIndex >=0)
		{
			equipList[selectIndex].SetSelect(false);
		}
		obj.SetSelect(true);
		selectIndex = obj.GetIndex();
		equipUIInfo = equipSlotList[selectIndex];
		invenEquipInfo.SetEquipInfo(equipUIInfo);
	}
	/// <summary>
	/// Shared by the consumable and material slots, since both use ItemItemSlot; invenType decides
	/// which info list the index reads. For consumables the category sets the action button: NONE
	/// hides it, MISSION shows text 3819 if the slot is mounted and 3818 if not, MYPAGE shows text
	/// 3815, and other categories keep whatever SetItemInfo left.
	/// </summary>
	void OnItemClick(GameObject _obj)
	{
		ItemItemSlot obj = _obj.GetComponent<ItemItemSlot>();
		if(selectIndex == obj.GetIndex())
		{
			return;
		}
		else if(selectIndex >=0)
		{
			itemList[selectIndex].SetSelect(false);
		}
		obj.SetSelect(true);
		selectIndex = obj.GetIndex();
		switch(invenType)
		{
		case eInvenType.EquipInfo:
			break;
		case eInvenType.ConsumeInfo:
			consumeUIInfo = consumeSlotList[selectIndex];
			invenConsumeInfo.SetItemInfo(consumeUIInfo);
			if(consumeUIInfo.category.Equals("NONE"))
			{
				invenConsumeInfo.button.gameObject.SetActive(false);
			}
			else if(consumeUIInfo.category.Equals("MISSION"))
			{
				string mission = Define.GetSYServerText(obj.GetMount() ? 3819 : 3818);
				invenConsumeInfo.labelButtonText.text = mission;
				invenConsumeInfo.button.gameObject.SetActive(true);
			}
			else if(consumeUIInfo.category.Equals("MYPAGE"))
			{
				invenConsumeInfo.labelButtonText.text = Define.GetSYServerText(3815);
				invenConsumeInfo.button.gameObject.SetActive(true);
			}
			break;
		case eInvenType.MaterialInfo:
			materialUIInfo = materialSlotList[selectIndex];
			invenMaterialInfo.SetItemInfo(materialUIInfo);
			break;
		case eInvenType.BossInfo:
			break;
		}
	}
	/// <summary>
	/// Must run while invenType still names the tab being left, because it deselects the slot in
	/// that tab's list. The Count checks prevent indexing a slot list that is already empty.
	/// </summary>
	void InitInfo()
	{
		equipUIInfo = null;
		consumeUIInfo = null;
		materialUIInfo = null;
        dbeastUIInfo = null;
		switch(invenType)
		{
		case eInvenType.EquipInfo:
			invenEquipInfo.SetEquipInfo(null);
			if(selectIndex >=0 && equipList.Count >0)
			{
				equipList[selectIndex].SetSelect(false);
			}
			selectIndex = -1;
			break;
		case eInvenType.ConsumeInfo:
			invenConsumeInfo.SetItemInfo(null);
			if(selectIndex >=0 && itemList.Count >0)
			{
				itemList[selectIndex].SetSelect(false);
			}
			selectIndex = -1;
			break;
		case eInvenType.MaterialInfo:
			invenMaterialInfo.SetItemInfo(null);
			if(selectIndex >=0 && itemList.Count >0)
			{
				itemList[selectIndex].SetSelect(false);
			}
			selectIndex = -1;
			break;
		case eInvenType.BossInfo:
			dbeastInfo.SetDbeastInfo(null);
			if(selectIndex >=0 && dbeastList.Count >0)
			{
				dbeastList[selectIndex].SetSelect(false);
			}
            selectIndex = -1;
			break;
		}
	}

	#endregion
	
	/// <summary>
	/// Repeated clicks on the current tab return before anything is rebuilt. Otherwise the old
	/// selection is cleared, the slot lists are emptied, and the new tab's root, tab icons, slots
	/// and page title are set. The consumable tab draws its mount widgets after its slots, because
	/// SetConsumeMountList indexes itemList.
	/// </summary>
	void TabChange(eInvenType _invenType)
	{
		if(invenType == _invenType)
		{
			return;
		}
		InitInfo();
		invenType = _invenType;
		scrollUI.Clear();
		equipList.Clear();
		itemList.Clear();
		
		switch(invenType)
		{
		case eInvenType.EquipInfo:
			objEquipInfo.SetActive(true);
			objConsumeInfo.SetActive(false);
			objMaterialInfo.SetActive(false);
			objBossInfo.SetActive(false);
			SetButtonDisable(true, false, false, false);
			SetEquipsItemList();
			SYSceneManager.Instance.SetPageTitle(3401);
			break;
		case eInvenType.ConsumeInfo:
			objEquipInfo.SetActive(false);
			objConsumeInfo.SetActive(true);
			objMaterialInfo.SetActive(false);
			objBossInfo.SetActive(false);
			SetButtonDisable(false, true, false, false);
			SetConsumeItemList();
			SetConsumeMountList();
			SYSceneManager.Instance.SetPageTitle(3801);
			break;
		case eInvenType.MaterialInfo:
			objEquipInfo.SetActive(false);
			objConsumeInfo.SetActive(false);
			objMaterialInfo.SetActive(true);
			objBossInfo.SetActive(false);
			SetButtonDisable(false, false, true, false);
			SetMaterialItemList();
			SYSceneManager.Instance.SetPageTitle(4201);
			break;
		case eInvenType.BossInfo:
			objEquipInfo.SetActive(false);
			objConsumeInfo.SetActive(false);
			objMaterialInfo.SetActive(false);
			objBossInfo.SetActive(true);
			SetButtonDisable(false, false, false, true);
			SetDbeastList();
			SYSceneManager.Instance.SetPageTitle(4601);
			break;
		}
	}
	/// <summary>
	/// The flag for each tab is passed to that tab button's SetDisable and also picks its "_on" or
	/// "_off" icon. TabChange passes true only for the tab being opened.
	/// </summary>
	void SetButtonDisable(bool _equip, bool _consume, bool _material, bool _boss)
	{
		buttonEquip.SetDisable(_equip);
		spriteEquipIcon.spriteName = _equip? "tabicon_E_on" : "tabicon_E_off";
		spriteEquipIcon.MakePixelPerfect();
		buttonConsume.SetDisable(_consume);
		spriteConsumeIcon.spriteName = _consume? "tabicon_C_on" : "tabicon_C_off";
		spriteConsumeIcon.MakePixelPerfect();
		buttonMaterial.SetDisable(_material);
		spriteMaterialIcon.spriteName = _material? "tabicon_M_on" : "tabicon_M_off";
		spriteMaterialIcon.MakePixelPerfect();
		buttonBoss.SetDisable(_boss);
		spriteBossIcon.spriteName = _boss? "tabicon_B_on" : "tabicon_B_off";
		spriteBossIcon.MakePixelPerfect();
	}
	/// <summary>
	/// Tab button handler, separate from the slot handler of the same name because its parameter is
	/// a button state. Pressing and releasing swap the icon, and a click opens the equipment tab.
	/// </summary>
	void OnEquipClick(UIButtonImage.eButtonState _state)
	{
		switch(_state)
		{
		case UIButtonImage.eButtonState.OnPressTrue:
			spriteEquipIcon.spriteName = "tabicon_E_on";
			spriteEquipIcon.MakePixelPerfect();
			break;
		case UIButtonImage.eButtonState.OnPressFalse:
			spriteEquipIcon.spriteName = "tabicon_E_off";
			spriteEquipIcon.MakePixelPerfect();
			break;
		case UIButtonImage.eButtonState.OnClick:
			TabChange(eInvenType.EquipInfo);
			break;
		}
	}
	/// <summary>
	/// Same pattern for the consumable tab button.
	/// </summary>
	void OnConsumeClick(UIButtonImage.eButtonState _state)
	{
		switch(_state)
		{
		case UIButtonImage.eButtonState.OnPressTrue:
			spriteConsumeIcon.spriteName = "tabicon_C_on";
			spriteConsumeIcon.MakePixelPerfect();
			break;
		case UIButtonImage.eButtonState.OnPressFalse:
			spriteConsumeIcon.spriteName = "tabicon_C_off";
			spriteConsumeIcon.MakePixelPerfect();
			break;
		case UIButtonImage.eButtonState.OnClick:
			TabChange(eInvenType.ConsumeInfo);
			break;
		}
	}
	/// <summary>
	/// Same pattern for the material tab button.
	/// </summary>
	void OnMaterialClick(UIButtonImage.eButtonState _state)
	{
		switch(_state)
		{
		case UIButtonImage.eButtonState.OnPressTrue:
			spriteMaterialIcon.spriteName = "tabicon_M_on";
			spriteMaterialIcon.MakePixelPerfect();
			break;
		case UIButtonImage.eButtonState.OnPressFalse:
			spriteMaterialIcon.spriteName = "tabicon_M_off";
			spriteMaterialIcon.MakePixelPerfect();
			break;
		case UIButtonImage.eButtonState.OnClick:
			TabChange(eInvenType.MaterialInfo);
			break;
		}
	}
	/// <summary>
	/// Same pattern for the dbeast tab button.
	/// </summary>
	void OnBossClick(UIButtonImage.eButtonState _state)
	{
		switch(_state)
		{
		case UIButtonImage.eButtonState.OnPressTrue:
			spriteBossIcon.spriteName = "tabicon_B_on";
			spriteBossIcon.MakePixelPerfect();
			break;
		case UIButtonImage.eButtonState.OnPressFalse:
			spriteBossIcon.spriteName = "tabicon_B_off";
			spriteBossIcon.MakePixelPerfect();
			break;
		case UIButtonImage.eButtonState.OnClick:
			TabChange(eInvenType.BossInfo);
			break;
		}
	}
	private void OnSetSort(Dictionary<string, object> _dic)
	{
		// An unchanged sort choice skips the reload. The item tabs sort by rarity until a sort is
		// chosen.
		if((SYSortUtility.SortType) _dic["SortType"] == srotEquipType && equipisHigh == (bool) _dic["isHigh"])
			return;

		// The popup's values are cast directly, so SortType and isHigh must hold those exact
		// types. TextNum is parsed from its string form, so either a number or a string works.
		srotEquipType = (SYSortUtility.SortType) _dic["SortType"];
		equipisHigh = (bool) _dic["isHigh"];
		sortTextNum = int.Parse(_dic["TextNum"].ToString());
        labelSortText.text = Define.GetSYServerText(sortTextNum); 
		
		Relode();
	}
	/// <summary>
	/// Builds the data for the sort popup: the gameObject to reply to, plus a dictionary from text
	/// ids to sort types. Several ids map to the same type. The dbeast tab sends an empty
	/// dictionary.
	/// </summary>
	void OnSortClick()
	{
        Dictionary<string, object> sortPopInfo = new Dictionary<string, object>();
        sortPopInfo.Add("targetObject", gameObject);
		
		Dictionary<string, object> dic = new Dictionary<string, object>();
		switch(invenType)
		{
		case eInvenType.EquipInfo:
			dic.Add("95001", SYSortUtility.SortType.GetItem);
			dic.Add("95002", SYSortUtility.SortType.WeaponType);
			dic.Add("95003", SYSortUtility.SortType.Rair);
			dic.Add("95004", SYSortUtility.SortType.Rair);
			dic.Add("95005", SYSortUtility.SortType.Level);
			dic.Add("95006", SYSortUtility.SortType.Level);
			dic.Add("95007", SYSortUtility.SortType.Attack);
			dic.Add("95008", SYSortUtility.SortType.Attack);
			dic.Add("95009", SYSortUtility.SortType.SkillLevel);
			dic.Add("95010", SYSortUtility.SortType.SkillLevel);
			dic.Add("95011", SYSortUtility.SortType.Attribute);
			break;
		case eInvenType.ConsumeInfo:
			dic.Add("95001", SYSortUtility.SortType.GetItem);
			dic.Add("95003", SYSortUtility.SortType.Rair);
			dic.Add("95004", SYSortUtility.SortType.Rair);
			break;
		case eInvenType.MaterialInfo:
			dic.Add("95001", SYSortUtility.SortType.GetItem);
			dic.Add("95003", SYSortUtility.SortType.Rair);
			dic.Add("95004", SYSortUtility.SortType.Rair);
			break;
		case eInvenType.BossInfo:
			break;
		}
        sortPopInfo.Add("dicSort", dic);
	    SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort, sortPopInfo);
	}

	/// <summary>
	/// With a selection, a MYPAGE consumable is used, unless it is an AP_POTION while ap &gt;=
	/// ap_max or a BP_POTION while bp &gt;= 3; for example, bp 3 shows a popup and sends no
	/// request. Other consumables toggle mounting: an unmounted item is mounted only if at least
	/// one mount widget is empty, and a mounted item is unmounted. With no selection, the item
	/// shown in the panel is unmounted.
	/// </summary>
	void OnItemUseClick()
	{
		if(selectIndex > -1)
		{
			if(consumeSlotList[selectIndex].category.Equals("MYPAGE"))
			{
				itemList[selectIndex].SetSelect(false);
				Dictionary<string, object> dic = SYGameDataManager.Instance.getUserInfo();
				if(consumeSlotList[selectIndex].type.Equals("AP_POTION"))
				{
					int ap_max = int.Parse(dic["ap_max"].ToString());
					int ap = int.Parse(dic["ap"].ToString());
					if(ap >= ap_max)
					{
						PopupCommon popup = PopupCommon.show();
						popup.setTitle(Define.GetSYServerText(3820));
						popup.setMessage(Define.GetSYServerText(3821));
						popup.addDoneButton(Define.GetSYServerText(3822), null);
						return;
					}
				}
                else if (consumeSlotList[selectIndex].type.Equals("BP_POTION"))
				{
					int bp = int.Parse(dic["bp"].ToString());
					if(bp >= 3)
					{
						PopupCommon popup = PopupCommon.show();
						popup.setTitle(Define.GetSYServerText(3820));
						popup.setMessage(Define.GetSYServerText(3823));
						popup.addDoneButton(Define.GetSYServerText(3824), null);
						return;
					}
				}
				RequestItemsUse(selectIndex);
			}
			else
			{
                //Mount 설정

				if(!itemList[selectIndex].GetMount())
				{
					itemList[selectIndex].SetSelect(false);
					// Counts mount widgets whose getItemUIInfo is null, which marks them as empty.
					int activeIndex = 0;
					for(int i = 0; i< invenConsumeInfo.consumeItemList.Count; i++)
					{
						if(invenConsumeInfo.consumeItemList[i].getItemUIInfo == null)
						{
							activeIndex++;
						}
					}
					if(activeIndex>0)
					{
						RequestItemMount(consumeSlotList[selectIndex].itmeId);
						
					}
				}
				else
				{
					RequestItemUnmount(consumeSlotList[selectIndex].itmeId);
				}
			}
		}
		else
		{
			RequestItemUnmount(consumeUIInfo.itmeId);	
		}
		
	}
	/// <summary>
	/// Sends the items_use command with a JSON object whose key is the id at
	/// consumeSlotList[selectIndex] and whose value is "1".
	/// </summary>
	void RequestItemsUse(int _index)
	{
		WebObject web = new WebObject();
		web.WebEvent += resulItemsUse;
		web.setParam("command", "items_use");
		
		
		JSONObject jsonObj2 = new JSONObject();
		jsonObj2.AddField(consumeSlotList[selectIndex].itmeId, "1"); 
		web.setParam("item_object", jsonObj2.print());

		WebConnector.Instance.request(web);
	}
	/// <summary>
	/// Only the OK state is handled. Updated and removed items go to the data manager, then bp or
	/// ap values are copied into user info, with bp checked first. The consumable tab is rebuilt in
	/// order (info list, slots, mount widgets), and the panel looks up its previous id again; an id
	/// no longer present gives a null panel and selectIndex -1.
	/// </summary>
	void resulItemsUse(Dictionary<string, object> _result)
	{
		
		int state = int.Parse((string)_result["state"]); 
		
		if(state == (int)SYDefine.eRESULT.OK)
		{
			Dictionary<string, object> results = (Dictionary<string, object>)_result["results"];
			ArrayList lstUpdata = SYDefine.convertObjectToArray(results, "updated");
			ArrayList lstRemoved = SYDefine.convertObjectToArray(results, "removed");
			if(lstUpdata != null)
			{
				SYGameDataManager.Instance.updateItems(lstUpdata);
			}
			
			if(lstRemoved != null)
			{
				SYGameDataManager.Instance.removeItems(lstRemoved);	
			}
			if(_result.ContainsKey("bp"))
			{
				string bp = _result["bp"].ToString();
				string bp_charge_date = _result["bp_charge_date"].ToString();
				string bp_elapsed_time = _result["bp_elapsed_time"].ToString();
				
				SYGameDataManager.Instance.setUserInfo("bp", bp);
				SYGameDataManager.Instance.setUserInfo("bp_charge_date", bp_charge_date);
				SYGameDataManager.Instance.setUserInfo("bp_elapsed_time", bp_elapsed_time);
			}
			else if(_result.ContainsKey("ap"))
			{
				string ap = _result["ap"].ToString();
				string ap_charge_date = _result["ap_charge_date"].ToString();
				string ap_elapsed_time = _result["ap_elapsed_time"].ToString();
			
				SYGameDataManager.Instance.setUserInfo("ap", ap);
				SYGameDataManager.Instance.setUserInfo("ap_charge_date", ap_charge_date);
				SYGameDataManager.Instance.setUserInfo("ap_elapsed_time", ap_elapsed_time);
			}
			
			SetConsumeItemInfoList();
			SetConsumeItemList();
			SetConsumeMountList();
			invenConsumeInfo.SetItemInfo(GetConsumeItem(invenConsumeInfo.getItemId));
			selectIndex = CheckConsumeItemList(invenConsumeInfo.getItemId);
		}
	}
	
	/// <summary>
	/// Sends the item_unmount command for one item id; resulItemUnmount handles the reply.
	/// </summary>
	void RequestItemUnmount(string _id)
	{
		WebObject web = new WebObject();
		web.WebEvent += resulItemUnmount;
		web.setParam("command", "item_unmount");
		web.setParam("item_id", _id);
		
		WebConnector.Instance.request(web);
	}
	/// <summary>
	/// The results array replaces the data manager's mount list and is reloaded into
	/// consumeItemList. The selected slot, if any, loses its mount and selection marks. The panel
	/// is cleared and the mount widgets are redrawn from the new ids.
	/// </summary>
	void resulItemUnmount(Dictionary<string, object> result)
	{
		int state = int.Parse((string)result["state"]); 

		if(state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList results = (ArrayList)result["results"];
			SYGameDataManager.Instance.updateItemMountList(results);
			SetItemMountList();
			if(selectIndex > -1)
			{
				itemList[selectIndex].SetMount(false);
				itemList[selectIndex].SetSelect(false);
			}
			selectIndex = -1;
			consumeUIInfo = null;
			invenConsumeInfo.SetItemInfo(null);
			SetConsumeMountList();
		}
	}
	/// <summary>
	/// Sends the item_mount command for one item id; resulItemMount handles the reply.
	/// </summary>
	void RequestItemMount(string _id)
	{
		WebObject web = new WebObject();
		web.WebEvent += resulItemMount;
		web.setParam("command", "item_mount");
		web.setParam("item_id", _id);
		WebConnector.Instance.request(web);
	}
	
	/// <summary>
	/// After storing the new mount list, the selected consumable is placed in the first empty mount
	/// widget, checking 0 through 4 in order, and its slot is marked mounted. If all five are
	/// filled, nothing is placed. The selection and panel are then cleared.
	/// </summary>
	public void resulItemMount(Dictionary<string, object> result)
	{
		int state = int.Parse((string)result["state"]); 

		if(state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList results = (ArrayList)result["results"];
			SYGameDataManager.Instance.updateItemMountList(results);
			SetItemMountList();
			//Mount설정
			if(invenConsumeInfo.consumeItemList[0].getItemUIInfo == null)
			{
				invenConsumeInfo.consumeItemList[0].SetItem(selectIndex, consumeSlotList[selectIndex]);
				itemList[selectIndex].SetMount(true);
			}
			else if(invenConsumeInfo.consumeItemList[1].getItemUIInfo == null)
			{
				invenConsumeInfo.consumeItemList[1].SetItem(selectIndex, consumeSlotList[selectIndex]);
				itemList[selectIndex].SetMount(true);
			}
			else if(invenConsumeInfo.consumeItemList[2].getItemUIInfo == null)
			{
				invenConsumeInfo.consumeItemList[2].SetItem(selectIndex, consumeSlotList[selectIndex]);
				itemList[selectIndex].SetMount(true);
			}
			else if(invenConsumeInfo.consumeItemList[3].getItemUIInfo == null)
			{
				invenConsumeInfo.consumeItemList[3].SetItem(selectIndex, consumeSlotList[selectIndex]);
				itemList[selectIndex].SetMount(true);
			}
			else if(invenConsumeInfo.consumeItemList[4].getItemUIInfo == null)
			{
				invenConsumeInfo.consumeItemList[4].SetItem(selectIndex, consumeSlotList[selectIndex]);
				itemList[selectIndex].SetMount(true);
			}
		
			//초기화
			selectIndex = -1;
			consumeUIInfo = null;
			invenConsumeInfo.SetItemInfo(null);
		}
	}
	
	
	#region drag    
	
	//장착 해제
	void OnConsumeItemClick(GameObject _obj)
	{
		if(selectIndex >=0)
		{
			itemList[selectIndex].SetSelect(false);
		}
		InvenUI_ConsumeItem invenConsumeItem = _obj.GetComponent<InvenUI_ConsumeItem>();
		selectIndex = invenConsumeItem.getIndex;
		if(selectIndex > -1)
		{
			consumeUIInfo = consumeSlotList[selectIndex];
			invenConsumeInfo.SetItemInfo(consumeUIInfo);
		}
		else
		{
			consumeUIInfo = invenConsumeItem.getItemUIInfo;
			invenConsumeInfo.SetItemInfo(consumeUIInfo);
		}
	
		string mission = Define.GetSYServerText(3819);
		invenConsumeInfo.labelButtonText.text = mission;
	}
	//보스 클릭
	void OnDbeastClick(GameObject _obj)
	{
		if(selectIndex >=0)
		{
			dbeastList[selectIndex].SetSelect(false);
		}
		ItemDbeastSlot dbeastObj = _obj.GetComponent<ItemDbeastSlot>();
		selectIndex = dbeastObj.GetIndex();
		dbeastUIInfo = dbeastObj.getDbeastInfo;
		dbeastInfo.SetDbeastInfo(dbeastUIInfo);
	}
	
	#endregion
	  

}
