/*
 * Runs a four-tab inventory screen for equipment, consumables, materials and dbeast entries, drawn
 * in one scroll view whose rows hold five slots each. init reads the equipment capacity, clears
 * every detail panel, builds the cached data lists from SYGameDataManager, then opens the
 * equipment tab. TabChange shows one panel and rebuilds the scroll rows for that tab. All tabs
 * share selectIndex, the slot lists and scrollUI, so a selection is cleared whenever those lists
 * are rebuilt. Consumables can be mounted into quick slots or used through server requests, and
 * the callbacks refresh the cached lists and redraw the affected rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; // Dictionary

public class InvenUI_1 : SYLayer
{
	/// <summary>
	/// Number of slots per scroll row, used both to build the rows and to find a slot's row as
	/// index / slotWidth. For example, slot 12 sits in row 2, which holds indices 10 to 14.
	/// </summary>
	const int slotWidth = 5;

	[System.Serializable]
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
		/// A null argument hides every field except labelItemCount, which holds the inventory count
		/// written by SetEquipsItemInfoList. The equipment slot is updated first in both cases,
		/// null included. The skill line and the effect block are shown only when their data is
		/// present. The stat row depends on itemType: ACCESSORY hides it, ARMOR, HELMET and SHIELD
		/// show the "text_def" sprite, and any other type shows "text_atk".
		/// </summary>
		public void SetEquipInfo(EquipUIInfo _equipUIInfo)
		{
			equipSlot.SetEquipItem(_equipUIInfo, true);

			if (_equipUIInfo != null)
			{
				labelKind.gameObject.SetActive(true);
				labelName.gameObject.SetActive(true);
				labelLv.gameObject.SetActive(true);

				labelKind.text = DefineItem.GetEquipTypeText(_equipUIInfo.itemType);
				labelName.text = _equipUIInfo.itemName;

				labelLv.text = _equipUIInfo.level.ToString();

                if (_equipUIInfo.skillName != null)
                {
                    // Builds a single line of the form name(level) : description, so a skill
                    // "Slash" at level 3 gives "Slash(3) : " followed by the description.
                    labelSkill.text = _equipUIInfo.skillName + "(" + _equipUIInfo.skillLevel + ") : " + _equipUIInfo.skillDescription;
                    labelSkill.gameObject.SetActive(true);
                }
                else
                {
                    labelSkill.gameObject.SetActive(false);
                }

				if (_equipUIInfo.effectDic != null)
				{
					labelAddEeefct.gameObject.SetActive(true);
					// Effects are joined with newlines, and the first one gets no prefix, so two
					// effects give "A\nB". An empty dictionary leaves the label shown with empty
					// text.
					string effectText = "";
					foreach (KeyValuePair<string, int> pair in _equipUIInfo.effectDic)
						effectText += (effectText.Length > 0 ? "\n" : "") + DefineItem.GetEquipEffectText(pair.Key, pair.Value);
					labelAddEeefct.text = effectText;
				}
				else
				{
					labelAddEeefct.gameObject.SetActive(false);
				}

				// 공격,방어력 체크
				if (_equipUIInfo.itemType.CompareTo("ACCESSORY") == 0)
				{
					// CompareTo returns 0 only when the strings are equal, so this branch and the
					// ones below pick the stat row by exact type name.
					labelStat.gameObject.SetActive(false);
					spriteStat.gameObject.SetActive(false);
				}
				else if (_equipUIInfo.itemType.CompareTo("ARMOR") == 0)
				{
					spriteStat.gameObject.SetActive(true);
					spriteStat.spriteName = "text_def";
					spriteStat.MakePixelPerfect();
					// The stat value is read from the raw equipment dictionary, looked up by idx,
					// and not from the EquipUIInfo. "N0" adds group separators and drops decimals,
					// so 12345 shows as "12,345" in cultures that group with commas.
					Dictionary<string, object> eqDic = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipUIInfo.idx);
					labelStat.gameObject.SetActive(true);
					labelStat.text = SYGameDataManager.Instance.getEquipmentItemValue(eqDic).ToString("N0");
				}
				else if (_equipUIInfo.itemType.CompareTo("HELMET") == 0)
				{
					spriteStat.gameObject.SetActive(true);
					spriteStat.spriteName = "text_def";
					spriteStat.MakePixelPerfect();
					Dictionary<string, object> eqDic = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipUIInfo.idx);
					labelStat.gameObject.SetActive(true);
					labelStat.text = SYGameDataManager.Instance.getEquipmentItemValue(eqDic).ToString("N0");
				}
				else if (_equipUIInfo.itemType.CompareTo("SHIELD") == 0)
				{
					spriteStat.gameObject.SetActive(true);
					spriteStat.spriteName = "text_def";
					spriteStat.MakePixelPerfect();
					Dictionary<string, object> eqDic = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipUIInfo.idx);
					labelStat.gameObject.SetActive(true);
					labelStat.text = SYGameDataManager.Instance.getEquipmentItemValue(eqDic).ToString("N0");
				}
				else
				{
					// Any type not matched above, weapons included, ends up here and shows the
					// attack sprite.
					spriteStat.gameObject.SetActive(true);
					spriteStat.spriteName = "text_atk";
					spriteStat.MakePixelPerfect();
					Dictionary<string, object> eqDic = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipUIInfo.idx);
					labelStat.gameObject.SetActive(true);
					labelStat.text = SYGameDataManager.Instance.getEquipmentItemValue(eqDic).ToString("N0");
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
	}

	[System.Serializable]
	public class InvenItemInfo
	{
		public UILabel labelName;
		public UILabel labelKind;
		public UILabel labelItemCount;

		public UITexture spriteIcon;
		public UISprite spriteLine;
		public UISprite spriteBg;

		public UILabel labelAddEeefct;

		public UIScaleButton button;
		public UILabel labelButtonText;

		/// <summary>
		/// Set by SetItemInfo so resulItemsUse can find the same item again by id after the lists
		/// are rebuilt.
		/// </summary>
		string itemId;

		public List<InvenUI_ConsumeItem> consumeItemList = new List<InvenUI_ConsumeItem>();

		public string getItemId
		{
			get { return itemId; }
		}

		/// <summary>
		/// A non-null item fills every field and remembers its id. Null hides the fields and sets
		/// the id to null, so getItemId returns null afterwards.
		/// </summary>
		public void SetItemInfo(ItemUIInfo _itemInfo)
		{
			if (_itemInfo != null)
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

				// The background and the frame sprite are both chosen from the item's rarity.
				// MakePixelPerfect resizes each widget to its new sprite.
				spriteBg.spriteName = DefineItem.GetSlotItemBGName(_itemInfo.rarity, true);
				spriteBg.MakePixelPerfect();

				labelAddEeefct.text = _itemInfo.description;

				spriteLine.spriteName = DefineItem.GetSlotItemFrameName(_itemInfo.rarity);
				spriteLine.MakePixelPerfect();

				// The button is shown here only when a button label is assigned. OnItemClick may
				// hide it or relabel it afterwards, depending on the item's category.
				if (labelButtonText != null)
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

				if (button != null)
				{
					button.gameObject.SetActive(false);
				}
			}
		}
	}

	[System.Serializable]
	public class DbeastInfo
	{
		public UITexture textureDbeastIcon;
		public UILabel labelDbeastName;
		public UILabel labelLevel;
		public UILabel labelHp;
		public UILabel labelDescription;
		public UILabel labelAddEffect;

		string dbeastId;

		public string getDbeastId
		{
			get { return dbeastId; }
		}

		public void SetDbeastInfo(DbeastUIInfo _dbeastInfo)
		{
			if (_dbeastInfo != null)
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
                // With this format, 0 shows as "0" and 1234567 shows as "1,234,567".
                labelHp.text = _dbeastInfo.deastHp.ToString("###,##0");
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
	}

	/// <summary>
	/// Each tab has a root object and a panel script. TabChange activates only one of the four
	/// roots at a time.
	/// </summary>
	public GameObject objEquipInfo;
	public InvenEquipInfo invenEquipInfo;

	public GameObject objConsumeInfo;
	public InvenItemInfo invenConsumeInfo;

	public GameObject objMaterialInfo;
	public InvenItemInfo invenMaterialInfo;

	public GameObject objBossInfo;
	public DbeastInfo dbeastInfo;

	public ScrollableAreaUIInfo scrollUI;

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
	/// Equipment capacity. The default of 100 is replaced in init by the user's
	/// inventory_count_equipments, and it sets how many equipment rows are drawn.
	/// </summary>
	int inventoryCountEquipments = 100;

	/// <summary>
	/// equipSlotList holds the sorted equipment data, and equipList holds the slot wrappers in the
	/// same order. Index i in both refers to the same item, which the click handlers rely on.
	/// </summary>
	List<EquipUIInfo> equipSlotList = new List<EquipUIInfo>();
	List<EquipUIInfoSlot> equipList = new List<EquipUIInfoSlot>();

	/// <summary>
	/// Consumables and materials are split from the same sorted item list. itemList is shared by
	/// both tabs, so it only matches the data list of whichever tab was built last.
	/// </summary>
	List<ItemUIInfo> consumeSlotList = new List<ItemUIInfo>();
	List<ItemUIInfo> materialSlotList = new List<ItemUIInfo>();
	List<ItemUIInfoSlot> itemList = new List<ItemUIInfoSlot>();

	/// <summary>
	/// Dbeast data in list order, with one slot wrapper per entry in dbeastList at the same index.
	/// </summary>
	List<DbeastUIInfo> dbeasSlottList = new List<DbeastUIInfo>();
	List<DbeastUIInfoSlot> dbeastList = new List<DbeastUIInfoSlot>();

	/// <summary>
	/// -1 means nothing is selected. Otherwise it indexes both the active tab's slot list and its
	/// data list.
	/// </summary>
	int selectIndex = -1;

	/// <summary>
	/// Starts as None so the TabChange(EquipInfo) call in init is not skipped by the same-tab
	/// check.
	/// </summary>
	eInvenType invenType = eInvenType.None;
	EquipUIInfo equipUIInfo;
	ItemUIInfo consumeUIInfo;
	ItemUIInfo materialUIInfo;
	DbeastUIInfo dbeastUIInfo;

	/// <summary>
	/// One set of sort settings is shared by every tab. The item tabs use Rair whenever this is
	/// None.
	/// </summary>
	SYSortUtility.SortType srotEquipType;
	bool equipisHigh = false;
	int sortTextNum;

	/// <summary>
	/// Ids of mounted consumables copied from the server's mount list. Position i is shown in quick
	/// slot i, and null entries are skipped when the list is copied.
	/// </summary>
	List<string> consumeItemList = new List<string>();

	public enum eInvenType
	{
		None = 0,

		EquipInfo = 1,
		ConsumeInfo,
		MaterialInfo,

		BossInfo
	}

	/// <summary>
	/// The order matters. The quick slots are initialised, the panels are cleared, and the mount
	/// ids and data lists are loaded before the first TabChange, because the tab builders read
	/// those lists. int.Parse throws if inventory_count_equipments is missing or not numeric.
	/// </summary>
	public override void init()
	{
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
		Dictionary<string, object> userDic = SYGameDataManager.Instance.getUserInfo();
		inventoryCountEquipments = int.Parse(userDic["inventory_count_equipments"].ToString());

		for (int i = 0; i < invenConsumeInfo.consumeItemList.Count; i++)
		{
			invenConsumeInfo.consumeItemList[i].init(this.gameObject, 0);
		}

		invenEquipInfo.SetEquipInfo(null);
		invenConsumeInfo.SetItemInfo(null);
		invenMaterialInfo.SetItemInfo(null);

		dbeastInfo.SetDbeastInfo(null);
		
		SetItemMountList();

		SetEquipsItemInfoList();
		SetConsumeItemInfoList();
		SetMaterialItemInfoList();

		SetDbeastInfoList();

		TabChange(eInvenType.EquipInfo);
	}

	/// <summary>
	/// Called after a sort change. Only the active tab's data list and rows are rebuilt, and the
	/// other tabs keep the order their lists had when they were last built.
	/// </summary>
	void Relode()
	{
		// The old index may point to a different item after re-sorting. The old slot objects are
		// replaced, so no deselect call is needed.
		selectIndex = -1;

		switch (invenType)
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

			// Mount flags are reapplied because the rebuilt ItemUIInfoSlot objects start without
			// them.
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
	/// Copies the server mount list into consumeItemList as strings. It runs before the quick slots
	/// are filled so positions match the current mount state.
	/// </summary>
	void SetItemMountList()
	{
		consumeItemList.Clear();

		ArrayList consumeList = SYGameDataManager.Instance.getItemMountList();
		foreach (object id in consumeList)
		{
			if (id != null)
				consumeItemList.Add(id.ToString());
		}
	}

	/// <summary>
	/// Null hides the message object. Any other string, even an empty one, shows it with that text.
	/// </summary>
	void SetCharaText(string _text)
	{
		if (_text == null)
		{
			objChara.SetActive(false);
		}
		else
		{
			objChara.SetActive(true);
			labelCharaText.text = _text;
		}
	}

	/// <summary>
	/// Rebuilds the equipment data in the current sort order. Each entry must be a
	/// Dictionary&lt;string, object&gt;, or the cast throws. The count label passes the item count
	/// and the capacity as text arguments, for example "37" and "100".
	/// </summary>
	void SetEquipsItemInfoList()
	{
		equipSlotList.Clear();

		ArrayList sortList = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, srotEquipType, equipisHigh);

		foreach (object equip in sortList)
		{
			// Idx에 맞게 아이템을 넣어준다.
			Dictionary<string, object> eqp = (Dictionary<string, object>)equip;
			EquipUIInfo _info = new EquipUIInfo (eqp);
			equipSlotList.Add(_info);
		}

		invenEquipInfo.labelItemCount.text = Define.GetSYServerText(41208, equipSlotList.Count.ToString(), inventoryCountEquipments.ToString());
	}

	/// <summary>
	/// Draws capacity / slotWidth rows, so a capacity of 100 gives 20 rows. Rows past the owned
	/// items are added empty so the grid shows the full capacity. With 37 items, rows 0 to 6 are
	/// full, row 7 holds indices 35 and 36, and rows 8 to 19 are empty.
	/// </summary>
	void SetEquipsItemList()
	{
		scrollUI.init("ui_inven", "ItemEquipSlotList");

		equipList.Clear();

		int count = inventoryCountEquipments / slotWidth;

		List<object> list = new List<object>();

		for (int row = 0; row < count; ++row)
		{
			ArrayList rowList = new ArrayList();
			for (int i = 0; i < slotWidth; i++)
			{
				int index = (row * slotWidth) + i;
				
				if (equipSlotList.Count > index)
				{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				// Each slot carries its own index, which the click handlers read back through
				// GetIndex to find the data and the row.
				equipList.Add(new EquipUIInfoSlot(index, equipSlotList[index]));
				rowList.Add(equipList[equipList.Count - 1]);
				}
			}
			list.Add(rowList);
		}

		scrollUI.ResetScrollInfo(list, this.gameObject);

		// The equipment tab never shows the empty-list message.
		SetCharaText(null);
	}

	/// <summary>
	/// Linear search of consumeSlotList by item id. It returns the first matching index, or -1 when
	/// the id is not present.
	/// </summary>
	int CheckConsumeItemList(string _id)
	{
		for (int i = 0; i < consumeSlotList.Count; i++)
		{
			if (consumeSlotList[i].itmeId.CompareTo(_id) == 0)
				return i;
		}

		return -1;
	}

	/// <summary>
	/// For each mounted id i, the item's position in consumeSlotList is looked up. If it is found,
	/// quick slot i shows that item and the grid slot is flagged as mounted. If not, a non-empty id
	/// is passed to the quick slot by id, and an empty id clears the slot. It must run after
	/// SetConsumeItemList, because it indexes itemList by consumeSlotList positions.
	/// </summary>
	void SetConsumeMountList()
	{
		for (int i = 0; i < consumeItemList.Count; i++)
		{
			int index = CheckConsumeItemList(consumeItemList[i]);

			if (index >= 0)
			{
				invenConsumeInfo.consumeItemList[i].SetItem(index, consumeSlotList[index]);
				itemList[index].SetMount(true);
			}
			else
			{
				if (consumeItemList[i].Length != 0)
					invenConsumeInfo.consumeItemList[i].SetItem(consumeItemList[i], 0);
				else
					invenConsumeInfo.consumeItemList[i].SetItem(0, null);
			}
		}
	}

	/// <summary>
	/// Items for which ItemStyffType returns false go to the consumable list, and
	/// SetMaterialItemInfoList takes the true ones, so each item lands in exactly one list.
	/// </summary>
	void SetConsumeItemInfoList()
	{
		consumeSlotList.Clear();

		ArrayList sortList = SYSortUtility.sortItem(srotEquipType == SYSortUtility.SortType.None ? SYSortUtility.SortType.Rair : srotEquipType, equipisHigh);
		foreach (object item in sortList)
		{
			ItemUIInfo _info = new ItemUIInfo((Dictionary<string, object>)item);
			if (!DefineItem.ItemStyffType(_info.type))
				consumeSlotList.Add(_info);
		}
	}

	/// <summary>
	/// Rows are the item count divided by five, rounded up. 12 items give 2 rows plus 1 for the
	/// remainder, 3 in total, with 2 items in the last row. With no items there are no rows, and
	/// the empty message is shown.
	/// </summary>
	void SetConsumeItemList()
	{
		itemList.Clear();

		scrollUI.init("ui_inven", "ItemItemSlotList");

		int count = consumeSlotList.Count / slotWidth;
		count = (consumeSlotList.Count % slotWidth) != 0 ? count + 1 : count;

		List<object> list = new List<object>();

		for (int row = 0; row < count; ++row)
		{
			ArrayList rowList = new ArrayList();
			for (int i = 0; i < slotWidth; i++)
			{
				int index = (row * slotWidth) + i;
				
				if (consumeSlotList.Count > index)
				{
					Dictionary<string, object> dic = new Dictionary<string, object>();
					itemList.Add(new ItemUIInfoSlot(index, consumeSlotList[index]));

					rowList.Add(itemList[itemList.Count - 1]);
				}
			}
			list.Add(rowList);
		}

		scrollUI.ResetScrollInfo(list, this.gameObject);

		if (list.Count == 0)
			SetCharaText(Define.GetSYServerText(3825));
		else
			SetCharaText(null);
	}

	/// <summary>
	/// Returns the first consumable whose id equals _id, or null if none does. resulItemsUse relies
	/// on the null case to hide the panel when the used item is gone.
	/// </summary>
	ItemUIInfo GetConsumeItem(string _id)
	{
		for (int i = 0; i < consumeSlotList.Count; i++)
		{
			if (consumeSlotList[i].itmeId.Equals(_id))
				return consumeSlotList[i];
		}

		return null;
	}

	/// <summary>
	/// Builds the material list from the same sort call as the consumable list, keeping only the
	/// items the consumable list leaves out.
	/// </summary>
	void SetMaterialItemInfoList()
	{
		materialSlotList.Clear();

		ArrayList sortList = SYSortUtility.sortItem(srotEquipType == SYSortUtility.SortType.None ? SYSortUtility.SortType.Rair : srotEquipType, equipisHigh);
		foreach (object item in sortList)
		{
			ItemUIInfo _info = new ItemUIInfo((Dictionary<string, object>)item);
			if (DefineItem.ItemStyffType(_info.type))
				materialSlotList.Add(_info);
		}
	}

	/// <summary>
	/// Same row layout as the consumable tab. It reuses itemList, so any consumable slots in it are
	/// discarded.
	/// </summary>
	void SetMaterialItemList()
	{
		itemList.Clear();
		scrollUI.init("ui_inven", "ItemItemSlotList");

		int count = materialSlotList.Count / slotWidth;
		count = (materialSlotList.Count % slotWidth) != 0 ? count + 1 : count;

		List<object> list = new List<object>();

		for (int row = 0; row < count; ++row)
		{
			ArrayList rowList = new ArrayList();
			for (int i = 0; i < slotWidth; i++)
			{
				int index = (row * slotWidth) + i;

				if (materialSlotList.Count > index)
				{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				itemList.Add(new ItemUIInfoSlot(index, materialSlotList[index]));

				rowList.Add(itemList[itemList.Count - 1]);
				}
			}
			list.Add(rowList);
		}

		scrollUI.ResetScrollInfo(list, this.gameObject);

		if (list.Count == 0)
			SetCharaText(Define.GetSYServerText(4215));
		else
			SetCharaText(null);
	}

	/// <summary>
	/// Each entry is turned into a string and parsed by DbeastUIInfo. The local dbeastList here is
	/// the data manager's ArrayList, not the slot field of the same name.
	/// </summary>
	void SetDbeastInfoList()
	{
		dbeasSlottList.Clear();

		ArrayList dbeastList = SYGameDataManager.Instance.dbeastList;

		foreach (var dbeast in dbeastList) 
		{
			string mailString = dbeast.ToString();
			dbeasSlottList.Add (new DbeastUIInfo (mailString));
		}
	}

	/// <summary>
	/// Same rounded-up row layout as the item tabs, filling the dbeastList field with slot
	/// wrappers.
	/// </summary>
	void SetDbeastList()
    {
		dbeastList.Clear();
		scrollUI.init("ui_inven", "ItemDbeastSlotList");

		int count = dbeasSlottList.Count / slotWidth;
        count = (dbeasSlottList.Count % slotWidth) != 0 ? count + 1 : count;
		List<object> list = new List<object>();

		for (int row = 0; row < count; ++row)
		{
			ArrayList rowList = new ArrayList();
			for (int i = 0; i < slotWidth; i++)
			{
				int index = (row * slotWidth) + i;

				if (dbeasSlottList.Count > index)
				{
					Dictionary<string, object> dic = new Dictionary<string, object>();
					dbeastList.Add(new DbeastUIInfoSlot(index, dbeasSlottList[index]));

					rowList.Add(dbeastList[dbeastList.Count - 1]);
				}
			}
			list.Add(rowList);
		}

		scrollUI.ResetScrollInfo(list, this.gameObject);

		if (list.Count == 0)
			SetCharaText(Define.GetSYServerText(4625));
		else
			SetCharaText(null);
	}

	/// <summary>
	/// Clicking the slot that is already selected does nothing. Otherwise the old slot is
	/// deselected and its row is rebuilt and redrawn through UpdateInfoList, then the new slot is
	/// selected and its row is redrawn. With selectIndex 12, row 2 is rebuilt from indices 10 to
	/// 14, limited to indices that exist.
	/// </summary>
	void OnEquipClick(GameObject _obj)
	{
		ItemEquipSlot temp = _obj.GetComponent<ItemEquipSlot>();

		if (selectIndex == temp.GetIndex ())
		{
			return;
		}

		if (selectIndex >= 0)
		{
			equipList[selectIndex].SetSelect(false);

			// 이전 index item 을 UPDATE
			int _rowIndex = selectIndex / slotWidth;
			ArrayList rowList = new ArrayList();
			for (int i=0; i<slotWidth; i++)
			{
				int index = (_rowIndex * slotWidth) + i;
				
				if (equipSlotList.Count > index)
				{
					rowList.Add(equipList[index]);
				}
			}
			scrollUI.UpdateInfoList(_rowIndex, rowList);
		}
		
		selectIndex = temp.GetIndex ();
		
		equipUIInfo = equipSlotList[selectIndex];
		invenEquipInfo.SetEquipInfo(equipUIInfo);
		equipList[selectIndex].SetSelect(true);

		int rowIndex = selectIndex / slotWidth;
		ArrayList selectlist = new ArrayList();
		for (int i=0; i<slotWidth; i++)
		{
			int index = (rowIndex * slotWidth) + i;
			
			if (equipSlotList.Count > index)
			{
				selectlist.Add(equipList[index]);
			}
		}
		scrollUI.UpdateInfoList(rowIndex, selectlist);
	}

	/// <summary>
	/// Shared by the consumable and material tabs, since both put ItemItemSlot objects in itemList.
	/// The row redraw works the same way as in OnEquipClick. For consumables, the action button
	/// follows the category: NONE hides it, MISSION shows mount or unmount text based on the slot's
	/// mount flag, and MYPAGE shows the use text. Any other category leaves the button as
	/// SetItemInfo left it.
	/// </summary>
	void OnItemClick(GameObject _obj)
	{
		ItemItemSlot temp = _obj.GetComponent<ItemItemSlot>();
		
		if (selectIndex == temp.GetIndex ())
		{
			return;
		}

		if (selectIndex >= 0)
		{
			itemList[selectIndex].SetSelect(false);
			
			// 이전 index item 을 UPDATE
			int _rowIndex = selectIndex / slotWidth;
			ArrayList rowList = new ArrayList();
			for (int i=0; i<slotWidth; i++)
			{
				int index = (_rowIndex * slotWidth) + i;
				
				if (itemList.Count > index)
				{
					rowList.Add(itemList[index]);
				}
			}
			scrollUI.UpdateInfoList(_rowIndex, rowList);
		}
		
		selectIndex = temp.GetIndex ();
		itemList[selectIndex].SetSelect(true);
		
		int rowIndex = selectIndex / slotWidth;
		ArrayList selectlist = new ArrayList();
		for (int i=0; i<slotWidth; i++)
		{
			int index = (rowIndex * slotWidth) + i;
			
			if (itemList.Count > index)
			{
				selectlist.Add(itemList[index]);
			}
		}
		scrollUI.UpdateInfoList(rowIndex, selectlist);
        switch (invenType)
        {
        case eInvenType.EquipInfo:
            break;

        case eInvenType.ConsumeInfo:
            consumeUIInfo = consumeSlotList[selectIndex];

            invenConsumeInfo.SetItemInfo(consumeUIInfo);

            if (consumeUIInfo.category.Equals("NONE"))
            {
                invenConsumeInfo.button.gameObject.SetActive(false);
            }
            else if (consumeUIInfo.category.Equals("MISSION"))
            {
                string text =Define.GetSYServerText(itemList[selectIndex].mount ? 3819 : 3818);
                invenConsumeInfo.labelButtonText.text = text;
                invenConsumeInfo.button.gameObject.SetActive(true);
            }
            else if (consumeUIInfo.category.Equals("MYPAGE"))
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
	/// Clears the cached selections and the detail panel of the current tab. It deselects the old
	/// slot only when the slot list is not empty.
	/// </summary>
	void InitInfo()
	{
		equipUIInfo = null;
		consumeUIInfo = null;
		materialUIInfo = null;
		dbeastUIInfo = null;

		switch (invenType)
		{
		case eInvenType.EquipInfo:
			invenEquipInfo.SetEquipInfo(null);

			if (selectIndex >= 0 && equipList.Count > 0)
				equipList[selectIndex].SetSelect(false);

			selectIndex = -1;
			break;

		case eInvenType.ConsumeInfo:
			invenConsumeInfo.SetItemInfo(null);

			if (selectIndex >= 0 && itemList.Count > 0)
				itemList[selectIndex].SetSelect(false);

			selectIndex = -1;
			break;

		case eInvenType.MaterialInfo:
			invenMaterialInfo.SetItemInfo(null);

			if (selectIndex >= 0 && itemList.Count > 0)
				itemList[selectIndex].SetSelect(false);

			selectIndex = -1;
			break;

		case eInvenType.BossInfo:
			dbeastInfo.SetDbeastInfo(null);
			
			if (selectIndex >= 0 && dbeastList.Count > 0)
				dbeastList[selectIndex].SetSelect(false);
			
			selectIndex = -1;
			break;
		}
	}

	/// <summary>
	/// Selecting the tab that is already open is ignored. InitInfo runs before invenType changes,
	/// so it clears the outgoing tab. Both slot lists are then emptied before the new tab builds
	/// its rows. The consumable tab applies mount flags after its rows exist, and each tab sets its
	/// page title.
	/// </summary>
	void TabChange(eInvenType _invenType)
	{
		if (invenType == _invenType)
			return;

		InitInfo();

		invenType = _invenType;

		equipList.Clear();
		itemList.Clear();

		switch (invenType)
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
	/// The true flag marks the active tab. Its button is disabled so it can't be pressed again, and
	/// its icon uses the "_on" sprite while the others use "_off".
	/// </summary>
	void SetButtonDisable(bool _equip, bool _consume, bool _material, bool _boss)
	{
		buttonEquip.SetDisable(_equip);
		spriteEquipIcon.spriteName = _equip ? "tabicon_E_on" : "tabicon_E_off";
		spriteEquipIcon.MakePixelPerfect();

		buttonConsume.SetDisable(_consume);
		spriteConsumeIcon.spriteName = _consume ? "tabicon_C_on" : "tabicon_C_off";
		spriteConsumeIcon.MakePixelPerfect();

		buttonMaterial.SetDisable(_material);
		spriteMaterialIcon.spriteName = _material ? "tabicon_M_on" : "tabicon_M_off";
		spriteMaterialIcon.MakePixelPerfect();

		buttonBoss.SetDisable(_boss);
		spriteBossIcon.spriteName = _boss ? "tabicon_B_on" : "tabicon_B_off";
		spriteBossIcon.MakePixelPerfect();
	}

	/// <summary>
	/// This overload handles the tab button. Pressing and releasing only swap the icon, and a click
	/// opens the tab.
	/// </summary>
	void OnEquipClick(UIButtonImage.eButtonState _state)
	{
		switch (_state)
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

	void OnConsumeClick(UIButtonImage.eButtonState _state)
	{
		switch (_state)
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

	void OnMaterialClick(UIButtonImage.eButtonState _state)
	{
		switch (_state)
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

	void OnBossClick(UIButtonImage.eButtonState _state)
	{
		switch (_state)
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

	/// <summary>
	/// The popup sends the sort type as a boxed int, the direction as a bool, and the label text
	/// id. If both the type and the direction are unchanged, nothing is rebuilt.
	/// </summary>
	void OnSetSort(Dictionary<string, object> _dic)
	{
		if ((SYSortUtility.SortType)(int)_dic["SortType"] == srotEquipType
		    && equipisHigh == (bool)_dic["isHigh"])
			return;

		srotEquipType = (SYSortUtility.SortType)(int)_dic["SortType"];
		equipisHigh = (bool)_dic["isHigh"];
		sortTextNum = int.Parse(_dic["TextNum"].ToString());

		labelSortText.text = Define.GetSYServerText(sortTextNum);

		Relode ();
	}

	/// <summary>
	/// Builds the sort popup parameters: this object as the target, and a map of string keys to
	/// sort types. Some sort types appear under two keys. The dbeast tab passes an empty map.
	/// </summary>
	void OnSortClick()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("targetObject", this.gameObject);
		Dictionary<string, object> sortDic = new Dictionary<string, object>();

		switch (invenType)
		{
		case eInvenType.EquipInfo:
			sortDic.Add("95001", SYSortUtility.SortType.GetItem);
			sortDic.Add("95002", SYSortUtility.SortType.WeaponType);
			sortDic.Add("95003", SYSortUtility.SortType.Rair);
			sortDic.Add("95004", SYSortUtility.SortType.Rair);
			sortDic.Add("95005", SYSortUtility.SortType.Level);
			sortDic.Add("95006", SYSortUtility.SortType.Level);
			sortDic.Add("95007", SYSortUtility.SortType.Attack);
			sortDic.Add("95008", SYSortUtility.SortType.Attack);
			sortDic.Add("95009", SYSortUtility.SortType.SkillLevel);
			sortDic.Add("95010", SYSortUtility.SortType.SkillLevel);
			sortDic.Add("95011", SYSortUtility.SortType.Attribute);
			break;
		case eInvenType.ConsumeInfo:
			sortDic.Add("95001", SYSortUtility.SortType.GetItem);
			sortDic.Add("95003", SYSortUtility.SortType.Rair);
			sortDic.Add("95004", SYSortUtility.SortType.Rair);
			break;
		case eInvenType.MaterialInfo:
			sortDic.Add("95001", SYSortUtility.SortType.GetItem);
			sortDic.Add("95003", SYSortUtility.SortType.Rair);
			sortDic.Add("95004", SYSortUtility.SortType.Rair);
			break;
		case eInvenType.BossInfo:
			break;
		}
		dic.Add("dicSort", sortDic);
		SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort, dic);
	}

	/// <summary>
	/// MYPAGE items are used through RequestItemsUse after their limit checks. Other consumables
	/// toggle between mount and unmount. The grid slot is deselected and redrawn before the checks,
	/// so a blocked use leaves it drawn as deselected while selectIndex still points to it.
	/// </summary>
	void OnItemUseClick()
	{
		if (selectIndex > -1)
		{
			if(consumeSlotList[selectIndex].category.Equals("MYPAGE"))
			{
				itemList[selectIndex].SetSelect(false);
				// 이전 index item 을 UPDATE
				int _rowIndex = selectIndex / slotWidth;
				ArrayList rowList = new ArrayList();
				for (int i=0; i<slotWidth; i++)
				{
					int index = (_rowIndex * slotWidth) + i;
					
					if (itemList.Count > index)
					{
						rowList.Add(itemList[index]);
					}
				}
				scrollUI.UpdateInfoList(_rowIndex, rowList);
				
				Dictionary<string, object> userDic = SYGameDataManager.Instance.getUserInfo();
				
				if (consumeSlotList[selectIndex].type.Equals("AP_POTION"))
				{
					int ap_max = int.Parse(userDic["ap_max"].ToString());
					int ap = int.Parse(userDic["ap"].ToString());
					
					// A blocked use shows a popup and sends no request: AP potions at ap >=
					// ap_max, BP potions at bp >= 3, and BS potions at ticket >= ticket_max. The
					// BS check is skipped when no ticket data exists.
					if(ap >= ap_max)
					{
						PopupCommon popCommon = PopupCommon.show();
						popCommon.setTitle(Define.GetSYServerText(3820));
						popCommon.setMessage(Define.GetSYServerText(3821));
						popCommon.addDoneButton(Define.GetSYServerText(3822), null);
						return;
					}
				}
				
				if (consumeSlotList[selectIndex].type.Equals("BP_POTION"))
				{
					int bp = int.Parse(userDic["bp"].ToString());
					
					if(bp >= 3)
					{			
						PopupCommon popCommon = PopupCommon.show();
						popCommon.setTitle(Define.GetSYServerText(3820));
						popCommon.setMessage(Define.GetSYServerText(3823));
						popCommon.addDoneButton(Define.GetSYServerText(3824), null);
						return;
					}
				}
				
				if (consumeSlotList[selectIndex].type.Equals("BS_POTION"))
				{
					Dictionary<string, object> ticketDic = SYGameDataManager.Instance.getPvpTicket();
					if (ticketDic != null)
					{
						int ticket = SYDefine.convertObjectToInt(ticketDic,"ticket");
						int ticket_max = SYDefine.convertObjectToInt(ticketDic,"ticket_max");
						
						if(ticket >= ticket_max)
						{
							PopupCommon popCommon = PopupCommon.show();
							popCommon.setTitle(Define.GetSYServerText(3820));
							popCommon.setMessage(Define.GetSYServerText(4216));
							popCommon.addDoneButton(Define.GetSYServerText(4217), null);
							return;
						}
					}
				}
				
				RequestItemsUse(selectIndex);
				return;
			}
			
			// A mount is requested only if at least one quick slot has no item. When every quick
			// slot is filled, nothing is sent.
			if (!itemList[selectIndex].mount)
			{
				itemList[selectIndex].SetSelect(false);
				// 이전 index item 을 UPDATE
				int _rowIndex = selectIndex / slotWidth;
				ArrayList rowList = new ArrayList();
				for (int i=0; i<slotWidth; i++)
				{
					int index = (_rowIndex * slotWidth) + i;
					
					if (itemList.Count > index)
					{
						rowList.Add(itemList[index]);
					}
				}
				scrollUI.UpdateInfoList(_rowIndex, rowList);
				
				int itemMount = 0;
				for (int i = 0; i < invenConsumeInfo.consumeItemList.Count; i++)
				{
					if (invenConsumeInfo.consumeItemList[i].getItemUIInfo == null)
						itemMount++;
				}
				
				if (itemMount > 0)
				{
					RequestItemMount(consumeSlotList[selectIndex].itmeId);
				}
			} 
			else
			{
				RequestItemUnmount(consumeSlotList[selectIndex].itmeId);
			}
		}
		else
		{
			// Reached when the selection came from a quick slot with index -1. The item shown in
			// the panel is unmounted.
			RequestItemUnmount(consumeUIInfo.itmeId);
		}		
	}

	/// <summary>
	/// The only caller passes selectIndex, which is what the body reads. item_object is a JSON
	/// object mapping the item id to "1".
	/// </summary>
	void RequestItemsUse(int _index)
	{
		WebObject webObject = new WebObject ();
		webObject.WebEvent += new WebObject.WebDelegate (resulItemsUse);
		webObject.setParam("command", "items_use");
		
		JSONObject items = new JSONObject();
		items.AddField(consumeSlotList[selectIndex].itmeId, "1");
		webObject.setParam("item_object", items.print());
		
		WebConnector.Instance.request(webObject);
	}
	
	/// <summary>
	/// state arrives as a string, and any result other than OK is ignored. When both bp and ap are
	/// present, only bp is applied. Afterwards the consumable lists and the mount list are rebuilt,
	/// and the panel is set again from the remembered id. If the item is gone, the panel hides and
	/// selectIndex becomes -1.
	/// </summary>
	void resulItemsUse(Dictionary<string, object> _result)
	{
		int state = int.Parse((string)_result["state"]);
		if(state == (int)SYDefine.eRESULT.OK)
		{
			Dictionary<string, object> _resultsDic = (Dictionary<string, object>)_result["results"];
			ArrayList updatedItems = SYDefine.convertObjectToArray(_resultsDic, "updated");
			ArrayList removedItems = SYDefine.convertObjectToArray(_resultsDic, "removed");
			
			if(updatedItems != null)
				SYGameDataManager.Instance.updateItems(updatedItems);
			if(removedItems != null)
				SYGameDataManager.Instance.removeItems(removedItems);
			
			if (_result.ContainsKey("bp"))
			{
				string bp = _result ["bp"].ToString ();
				string bp_charge_date = _result ["bp_charge_date"].ToString ();
				string bp_elapsed_time = _result ["bp_elapsed_time"].ToString ();
				
				SYGameDataManager.Instance.setUserInfo ("bp", bp);
				SYGameDataManager.Instance.setUserInfo ("bp_charge_date", bp_charge_date);
				SYGameDataManager.Instance.setUserInfo ("bp_elapsed_time", bp_elapsed_time);
			} 
			else if (_result.ContainsKey("ap"))
			{
				string ap = _result ["ap"].ToString ();
				string ap_charge_date = _result ["ap_charge_date"].ToString ();
				string ap_elapsed_time = _result ["ap_elapsed_time"].ToString ();
				
				SYGameDataManager.Instance.setUserInfo ("ap", ap);
				SYGameDataManager.Instance.setUserInfo ("ap_charge_date", ap_charge_date);
				SYGameDataManager.Instance.setUserInfo ("ap_elapsed_time", ap_elapsed_time);
			}
			
			if(_result.ContainsKey("pvp_ticket"))
			{
				SYGameDataManager.Instance.setPvpTicket (SYDefine.convertObjectToDictionary(_result, "pvp_ticket"));
			}
			
			SetConsumeItemInfoList();
			SetConsumeItemList();
			SetConsumeMountList();
			invenConsumeInfo.SetItemInfo(GetConsumeItem(invenConsumeInfo.getItemId));
			selectIndex = CheckConsumeItemList(invenConsumeInfo.getItemId);
		}
	}

	/// <summary>
	/// Sends item_unmount for one item id, with the result handled by resulItemUnmount.
	/// </summary>
	void RequestItemUnmount(string _id)
	{
		WebObject webObject = new WebObject ();
		webObject.WebEvent += new WebObject.WebDelegate (resulItemUnmount);
		webObject.setParam ("command", "item_unmount");
		webObject.setParam ("item_id", _id);
		WebConnector.Instance.request(webObject);
	}

	/// <summary>
	/// Stores the new mount list and reloads the local ids. The unmounted grid slot loses its mount
	/// flag and its selection, and its row is redrawn. The selection and panel are then cleared,
	/// and the quick slots are refilled from the new mount list.
	/// </summary>
	void resulItemUnmount(Dictionary<string, object> result)
	{
		int state = int.Parse((string)result["state"]);
		
		if(state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList _results = (ArrayList)result["results"];
			SYGameDataManager.Instance.updateItemMountList(_results);
			SetItemMountList();
			
			if (selectIndex > -1)
			{
				itemList[selectIndex].SetMount(false);

				itemList[selectIndex].SetSelect(false);
				// 이전 index item 을 UPDATE
				int _rowIndex = selectIndex / slotWidth;
				ArrayList rowList = new ArrayList();
				for (int i=0; i<slotWidth; i++)
				{
					int index = (_rowIndex * slotWidth) + i;
					
					if (itemList.Count > index)
					{
						rowList.Add(itemList[index]);
					}
				}
				scrollUI.UpdateInfoList(_rowIndex, rowList);
			}
			
			selectIndex = -1;
			consumeUIInfo = null;
			
			invenConsumeInfo.SetItemInfo(null);
			
			SetConsumeMountList();
		}
	}
	
	/// <summary>
	/// Sends item_mount for one item id, with the result handled by resulItemMount.
	/// </summary>
	void RequestItemMount(string _id)
	{
		WebObject webObject = new WebObject ();
		webObject.WebEvent += new WebObject.WebDelegate (resulItemMount);
		webObject.setParam ("command", "item_mount");
		webObject.setParam ("item_id", _id);
		WebConnector.Instance.request(webObject);
	}
	
	/// <summary>
	/// The selected item is put into the first empty quick slot, checked from 0 to 4 in order. If
	/// slots 0 and 1 are filled, it goes into slot 2. The slot's row is then redrawn and the
	/// selection and panel are cleared.
	/// </summary>
	public void resulItemMount(Dictionary<string, object> result)
	{
		int state = int.Parse((string)result["state"]);
		
		if(state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList _results = (ArrayList)result["results"];
			SYGameDataManager.Instance.updateItemMountList(_results);

			SetItemMountList();

			if (invenConsumeInfo.consumeItemList[0].getItemUIInfo == null)
			{
				invenConsumeInfo.consumeItemList[0].SetItem(selectIndex, consumeSlotList[selectIndex]);
				itemList[selectIndex].SetMount(true);
			}
			else if (invenConsumeInfo.consumeItemList[1].getItemUIInfo == null)
			{
				invenConsumeInfo.consumeItemList[1].SetItem(selectIndex, consumeSlotList[selectIndex]);
				itemList[selectIndex].SetMount(true);
			}
			else if (invenConsumeInfo.consumeItemList[2].getItemUIInfo == null)
			{
				invenConsumeInfo.consumeItemList[2].SetItem(selectIndex, consumeSlotList[selectIndex]);
				itemList[selectIndex].SetMount(true);
			}
			else if (invenConsumeInfo.consumeItemList[3].getItemUIInfo == null)
			{
				invenConsumeInfo.consumeItemList[3].SetItem(selectIndex, consumeSlotList[selectIndex]);
				itemList[selectIndex].SetMount(true);
			}
			else if (invenConsumeInfo.consumeItemList[4].getItemUIInfo == null)
			{
				invenConsumeInfo.consumeItemList[4].SetItem(selectIndex, consumeSlotList[selectIndex]);
				itemList[selectIndex].SetMount(true);
			}

			// 이전 index item 을 UPDATE
			int _rowIndex = selectIndex / slotWidth;

			itemList[selectIndex].SetSelect(false);

			ArrayList rowList = new ArrayList();
			for (int i=0; i<slotWidth; i++)
			{
				int index = (_rowIndex * slotWidth) + i;
				
				if (itemList.Count > index)
				{
					rowList.Add(itemList[index]);
				}
			}
			scrollUI.UpdateInfoList(_rowIndex, rowList);

			selectIndex = -1;
			consumeUIInfo = null;

			invenConsumeInfo.SetItemInfo(null);
		}
	}

	/// <summary>
	/// Handles a quick-slot click. The grid selection is deselected and redrawn, and selectIndex
	/// takes the quick slot's index. When that index is -1, the panel shows the quick slot's own
	/// ItemUIInfo, and OnItemUseClick later treats that case as an unmount.
	/// </summary>
	void OnConsumeItemClick(GameObject _obj)
	{
		if (selectIndex >= 0)
		{
			itemList[selectIndex].SetSelect(false);
			// 이전 index item 을 UPDATE
			int _rowIndex = selectIndex / slotWidth;
			ArrayList rowList = new ArrayList();
			for (int i=0; i<slotWidth; i++)
			{
				int index = (_rowIndex * slotWidth) + i;
				
				if (itemList.Count > index)
				{
					rowList.Add(itemList[index]);
				}
			}
			scrollUI.UpdateInfoList(_rowIndex, rowList);
		}
		
		InvenUI_ConsumeItem temp = _obj.GetComponent<InvenUI_ConsumeItem>();
		selectIndex = temp.getIndex;
		
		if (selectIndex > -1)
		{
			consumeUIInfo = consumeSlotList[selectIndex];
			invenConsumeInfo.SetItemInfo(consumeUIInfo);
		}
		else
		{
			consumeUIInfo = temp.getItemUIInfo;
			invenConsumeInfo.SetItemInfo(consumeUIInfo);
		}

		string text = Define.GetSYServerText(3819);
		invenConsumeInfo.labelButtonText.text = text;
	}

	/// <summary>
	/// Unlike OnEquipClick, a repeat click on the same slot is not ignored: it is deselected and
	/// then selected again. The panel data comes from the clicked slot's getDbeastInfo rather than
	/// from dbeasSlottList.
	/// </summary>
	void OnDbeastClick(GameObject _obj)
	{
		if (selectIndex >= 0)
		{
			dbeastList[selectIndex].SetSelect(false);
			int _rowIndex = selectIndex / slotWidth;
			ArrayList _rowList = new ArrayList();
			for (int i=0; i<slotWidth; i++)
			{
				int index = (_rowIndex * slotWidth) + i;
				
				if (dbeastList.Count > index)
				{
					_rowList.Add(dbeastList[index]);
				}
			}
			scrollUI.UpdateInfoList(_rowIndex, _rowList);
		}
		
		ItemDbeastSlot temp = _obj.GetComponent<ItemDbeastSlot>();
		selectIndex = temp.GetIndex();

		dbeastUIInfo = temp.getDbeastInfo;

		dbeastInfo.SetDbeastInfo(dbeastUIInfo);

		dbeastList[selectIndex].SetSelect(true);
		int _selectrowIndex = selectIndex / slotWidth;
		ArrayList selectlist = new ArrayList();
		for (int i=0; i<slotWidth; i++)
		{
			int index = (_selectrowIndex * slotWidth) + i;

			if (dbeastList.Count > index)
			{
				selectlist.Add(dbeastList[index]);
			}
		}
		scrollUI.UpdateInfoList(_selectrowIndex, selectlist);
	}
}
