/*
 * Runs a Unity popup that enhances one piece of equipment by feeding it materials, which can be
 * other equipment or enchant-stuff items. Inventory lists are built from game data into five-wide
 * rows for a scrolling grid, and clicks on grid cells fill or empty the slots in materialList. The
 * popup has two modes: in Main mode the player picks the equipment to enhance, and in Source mode
 * the player adds materials. The two modes share mainEquipIndex, mainEquipItem and the select
 * flags on the slot wrappers. SetEnchantResult recomputes the level and gold preview after each
 * change. OnEnchantOkClick sends the enhance request, and resultEnchant handles the reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEquipEnchantUI_1 : SYLayer_Popup
{
	public enum eEnchantType
	{
		None,
		Main,
		Source,
	}

	public enum eInvenType
	{
		None,
		Equip,
		Item,
	}

	/// <summary>
	/// Number of cells per grid row; all row and index arithmetic below divides or multiplies by
	/// it.
	/// </summary>
	private const int slotWidth = 5;

	// Inventory
	public ScrollableAreaUIInfo scrollUI;
	public UILabel labelItemCount;
	public TabButton buttonEquip;
	public TabButton buttonItem;
	public UILabel labelSortText;
	public GameObject buttonSort;
	
	
	private eInvenType invenType = eInvenType.None;
	/// <summary>
	/// Replaced in initUserInfo by the user's equipment inventory capacity, which sets how many
	/// equipment rows are drawn.
	/// </summary>
	private int inventoryCountEquipments = 100;

	/// <summary>
	/// Filtered equipment data and its slot wrappers; both are filled in the same order, so a grid
	/// index reads the same entry from either list.
	/// </summary>
	private List<EquipUIInfo> smithyEquipSlotList = new List<EquipUIInfo>();
	private List<EquipUIInfoSlot_Smithy> smithyEquipList = new List<EquipUIInfoSlot_Smithy>();

	// Main
	public ItemSmithyEquipInfo equipEnchant;
	public GameObject objEquipMain;
	public GameObject objSoureItem;
	public UILabel labelGold;
	public UILabel labelGoldCost;
	public UILabel labelLevelOld;
	public UILabel labelLevel;
	public UISprite spriteInfo;
	public UILabel labelEquipInfoOld;
	public UILabel labelEquipInfo;

	/// <summary>
	/// Starts as None so the first TabEnchantChange(Main) in init gets past its same-type guard.
	/// </summary>
	private eEnchantType enchantType = eEnchantType.None;
	private int userGold = 0;
	private int costGold = 0;

	private SYSortUtility.SortType srotEquipType = SYSortUtility.SortType.GetItem;
	private bool equipisHigh = true;
	private int sortTextNum = 95001;
	/// <summary>
	/// Grid position of the equipment chosen for enhancement, or -1 when none is chosen; Update and
	/// several handlers branch on the -1 value.
	/// </summary>
	private int mainEquipIndex = -1;
	/// <summary>
	/// Level table read from game info; keys are levels and values are the experience compared
	/// against when SetEnchantResult counts level gains.
	/// </summary>
	private Dictionary<string, object> equipLevelList;
	private EquipUIInfo mainEquipItem;

	public List<UISprite> spriteFrameBox1 = new List<UISprite>();

	/// <summary>
	/// Material slots; the click handlers address entries 0 to 4 directly, so the list needs at
	/// least five entries.
	/// </summary>
	public List<ItemSmithySource> materialList = new List<ItemSmithySource>();

	/// <summary>
	/// Filtered enchant-stuff items and their slot wrappers, index-aligned in the same way as the
	/// equipment lists.
	/// </summary>
	private List<ItemUIInfo> smithyItemSlotList = new List<ItemUIInfo>();
	private List<ItemUIInfoSlot> smithyItemList = new List<ItemUIInfoSlot>();

	public List<SlotAction> slotActionList = new List<SlotAction>();
	
	/// <summary>
	/// Shows each slot's frame sprite and starts its action with its position, so the slots can
	/// animate while no main equipment is chosen.
	/// </summary>
	void StartAction()
	{
		for (int i = 0; i < slotActionList.Count; i++)
		{
			slotActionList[i].spriteFrameBox1.gameObject.SetActive(true);
			slotActionList[i].StartAction(i);
		}
	}

	/// <summary>
	/// Hides the frames again; OnEquipClick calls this once a main equipment is picked.
	/// </summary>
	void EndAction()
	{
		for (int i = 0; i < slotActionList.Count; i++)
		{
			slotActionList[i].spriteFrameBox1.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Drives the slot animations every frame, but only while no main equipment is selected.
	/// </summary>
	void Update()
	{
		if (mainEquipIndex == -1)
		{
			for (int i=0; i<slotActionList.Count; i++)
			{
				slotActionList[i].UpdateAction();
			}
		}
	}

	public GameObject objChara;
	public UILabel labelCharaText;
	/// <summary>
	/// A null text hides the character panel, and any other text shows the panel with that text.
	/// </summary>
	private void SetCharaText(string _text)
	{
		if (_text == null)
		{
			objChara.SetActive(false);
		}
		else
		{
			objChara.SetActive(true);
			this.labelCharaText.text = _text;
		}
	}

	/// <summary>
	/// Order matters here: user info and both data lists must exist before the tabs are switched,
	/// because TabInvenChange(Equip) builds the equipment grid from smithyEquipSlotList and
	/// inventoryCountEquipments.
	/// </summary>
	public override void init()
	{
		this.buttonEquip.SetIconName("icon_tap_arm_off", "icon_tap_arm_on");
		this.buttonItem.SetIconName("icon_tap_mate_off", "icon_tap_mate_on");

		StartAction();
		for (int i = 0; i < materialList.Count; i++)
		{
			materialList[i].init(this.gameObject);
		}

		initSortButton ();
		initUserInfo ();
		SetEquipInfoList ();
		SetItemInfoList ();
		TabEnchantChange(eEnchantType.Main);
		TabInvenChange(eInvenType.Equip);

		equipEnchant.init(gameObject, false);

		// The level table is loaded last because it is read only by SetEnchantResult, which the
		// Main tab setup above does not call.
		equipLevelList = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("equipments_level_list");

		base.init();
	}

	/// <summary>
	/// Redraws the single grid row that holds a cell; for example, index 7 gives row 1, which holds
	/// cells 5 to 9, and cells past the end of the list are left out.
	/// </summary>
	void UpdateScrollEquip(int _index)
	{
		int index = _index/slotWidth;
		ArrayList arrayList = new ArrayList();
		for(int i=0; i<slotWidth; ++i)
		{
			int idx = index * slotWidth + i;
			if(idx < smithyEquipList.Count)
			{
				arrayList.Add(smithyEquipList[idx]);
			}
		}
		scrollUI.UpdateInfoList(index, arrayList);
	}

	void UpdateScrollItem(int _index)
	{
		int index = _index/slotWidth;
		ArrayList arrayList = new ArrayList();
		for(int i=0; i<slotWidth; ++i)
		{
			int idx = index * slotWidth + i;
			if(idx < smithyItemList.Count)
			{
				arrayList.Add(smithyItemList[idx]);
			}
		}
		scrollUI.UpdateInfoList(index, arrayList);
	}

	/// <summary>
	/// Rebuilds the popup after a change, keeping the current inventory tab but going back to
	/// choosing a main equipment.
	/// </summary>
	public void Relode()
	{
		// Cleared before the lists are rebuilt, so SetEquipItemList sets it again only if
		// equipEnchant's held slot appears in the new list.
		mainEquipIndex = -1;
		StartAction();
		for (int i = 0; i < materialList.Count; i++)
		{
			materialList[i].init(gameObject);
		}
		
		if (invenType == eInvenType.Equip)
		{
			SetEquipInfoList ();
			SetEquipItemList ();
		}
		else
		{
			SetItemInfoList();
			SetStuffItemList();
		}
		// Does nothing when the popup is already in Main mode, because TabEnchantChange skips a
		// change to the same type.
		TabEnchantChange(eEnchantType.Main);
		equipEnchant.init(this.gameObject, false);
	}

	#region SetInvenInfo

	/// <summary>
	/// Resets the sort to its defaults: get-item order, the high flag set, and text id 95001 for
	/// the label.
	/// </summary>
	private void initSortButton() //정렬 기본값으로
	{
		this.srotEquipType = SYSortUtility.SortType.GetItem;
		this.equipisHigh = true;
		this.sortTextNum = 95001;
		this.labelSortText.text = Define.GetSYServerText(this.sortTextNum);
	}

	/// <summary>
	/// Reads the equipment capacity and the gold from the user info dictionary, converting each
	/// value to a string and then parsing it as an int.
	/// </summary>
	private void initUserInfo()
	{
		Dictionary<string, object> dicInfo = SYGameDataManager.Instance.getUserInfo();
		inventoryCountEquipments = int.Parse(dicInfo["inventory_count_equipments"].ToString());
		userGold = int.Parse(dicInfo["gold"].ToString());
	}

	/// <summary>
	/// Rebuilds the equipment data in the current sort order; only the data changes here, and the
	/// grid is rebuilt separately by SetEquipItemList.
	/// </summary>
	private void SetEquipInfoList()
	{
		this.smithyEquipSlotList.Clear();
		
		ArrayList equipArray = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, this.srotEquipType, this.equipisHigh);
		foreach (object data in equipArray)
		{
			EquipUIInfo equipInfo = new EquipUIInfo((Dictionary<string, object>)data);

			// Accessories are left out of the list, so they can be neither the main equipment nor
			// a material.
			if (equipInfo.itemType.CompareTo("ACCESSORY") != 0)
			{
				this.smithyEquipSlotList.Add(equipInfo);
			}
		}
	}

	/// <summary>
	/// Keeps only ENCHANT_STUFF items, sorted by the Rair sort type with the flag set to false;
	/// this list does not use the user's chosen sort.
	/// </summary>
	private void SetItemInfoList()
	{
		this.smithyItemSlotList.Clear();

		ArrayList inventoryArray = SYSortUtility.sortItem(SYSortUtility.SortType.Rair, false);
		foreach (object data in inventoryArray)
		{
			ItemUIInfo itemInfo = new ItemUIInfo((Dictionary<string, object>)data);
			if (itemInfo.type.CompareTo(DefineItem.eItemType.ENCHANT_STUFF.ToString()) == 0)
			{
				this.smithyItemSlotList.Add(itemInfo);
			}
		}
	}

	/// <summary>
	/// Builds the equipment grid: one row of up to five wrappers per capacity row, selection marks
	/// restored, and then the scroll view is reset.
	/// </summary>
	private void SetEquipItemList()
	{
		this.smithyEquipList.Clear();
		
		this.scrollUI.init("popup", "ItemSmithyEquipList_1");

		// Rows come from capacity, not from how many items are owned, so rows past the owned count
		// are added empty; a capacity of 100 gives 20 rows.
		int maxlist = inventoryCountEquipments/slotWidth;
			
		// Grid position is unreliable after a re-sort, so the equipment held by equipEnchant is
		// matched by its idx instead.
		int selectedIdx = -1;
		if (this.equipEnchant.getSmithyItemSlot != null)
		{
			selectedIdx = this.equipEnchant.getSmithyItemSlot.idx;
		}

		List<object> arrayList = new List<object>();
		for (int i=0; i<maxlist; ++i)
		{
			ArrayList list = new ArrayList();
			for (int j=0; j<slotWidth; ++j)
			{
				int idx = i * slotWidth + j;
				if(smithyEquipSlotList.Count > idx)
				{
					this.smithyEquipList.Add(new EquipUIInfoSlot_Smithy(idx, smithyEquipSlotList[idx]));
					// When the held equipment is found, its new grid position becomes
					// mainEquipIndex.
					if (this.smithyEquipSlotList[idx].idx == selectedIdx)
					{
						mainEquipIndex = idx;
						this.smithyEquipList[idx].SetSelect(true);
					}
					else
					{
						// Any other equipment is marked as a material if a material slot still
						// holds it.
						CheckSelectEquip(this.smithyEquipList[idx]);
					}

					// Adds the wrapper just created, which is the same object as
					// smithyEquipList[idx] because the list is filled in index order.
					list.Add(this.smithyEquipList[this.smithyEquipList.Count - 1]);
				}
			}
			arrayList.Add(list);
		}

		this.scrollUI.ResetScrollInfo(arrayList, this.gameObject);
		this.SetCharaText(null);
	}
	
	/// <summary>
	/// Matches by equipment idx and writes the new grid position back into the material slot, so
	/// that later removals still point at the right cell after a re-sort.
	/// </summary>
	private void CheckSelectEquip(EquipUIInfoSlot_Smithy _equipSlot)
	{
		for (int i = 0; i < materialList.Count; i++)
		{
			if (materialList[i].getEquipInfo != null && materialList[i].getEquipInfo.idx == _equipSlot.equipInfo.idx)
			{
				materialList[i].setEquipIndex = _equipSlot.index;
				_equipSlot.SetSourceSelect(true);
				return;
			}
		}
		_equipSlot.SetSelect(false);
	}

	/// <summary>
	/// Builds the enchant-stuff grid, using only as many rows as there are items.
	/// </summary>
	private void SetStuffItemList()
	{
		this.smithyItemList.Clear();

		this.scrollUI.init("popup", "ItemSmithyItemList");
		
		// Row count rounded up: 12 items give 12/5 = 2 rows plus 1 for the remainder, so 3 rows,
		// and 10 items give exactly 2.
		int maxlist = smithyItemSlotList.Count/slotWidth;
		maxlist = smithyItemSlotList.Count % slotWidth == 0 ? maxlist : ++maxlist;

		List<object> arrayList = new List<object>();
		for (int i=0; i<maxlist; ++i)
		{
			ArrayList list = new ArrayList();
			for (int j=0; j<slotWidth; ++j)
			{
				int idx = i * slotWidth + j;
				if(smithyItemSlotList.Count > idx)
				{
					this.smithyItemList.Add(new ItemUIInfoSlot(idx, smithyItemSlotList[idx]));

					// Restores the mark for an item that is already placed in a material slot.
					CheckSelectItem(this.smithyItemList[idx]);

					list.Add(this.smithyItemList[this.smithyItemList.Count - 1]);
				}
			}
			arrayList.Add(list);
		}
		this.scrollUI.ResetScrollInfo(arrayList, this.gameObject);
		// With no enchant-stuff items, the character panel shows server text 4215; otherwise it is
		// hidden.
		this.SetCharaText(smithyItemSlotList.Count == 0 ? Define.GetSYServerText(4215) : null);
	}

	/// <summary>
	/// Item slots are matched by grid position (getItemIndex), not by item id as equipment is.
	/// </summary>
	private void CheckSelectItem(ItemUIInfoSlot _equipSlot)
	{
		for (int i = 0; i < materialList.Count; i++)
		{
			if (materialList[i].getItemInfo != null && materialList[i].getItemIndex == _equipSlot.index)
			{
				_equipSlot.SetSelect(true);
				return;
			}
		}
		_equipSlot.SetSelect(false);
	}
	#endregion

	#region Main
	
	/// <summary>
	/// Recomputes the enhancement preview: the current level and value, the level reachable with
	/// the chosen materials, and the gold cost.
	/// </summary>
	public void SetEnchantResult()
	{
		// Nothing to preview without a main equipment.
		if (this.mainEquipIndex < 0)
		{
			return;
		}

		// The maximum level depends on grade, looked up by the grade as a string key.
		labelLevelOld.text = "(" + this.mainEquipItem.level + "/" + this.mainEquipItem.maxLevel[this.mainEquipItem.grade.ToString()] + ")";
		spriteInfo.gameObject.SetActive(true);
		spriteInfo.spriteName = DefineIcon.EquipStatusSprite(this.mainEquipItem.itemType);
		spriteInfo.MakePixelPerfect();

		// 현재값
		Dictionary<string, object> dicPrimaryInfo = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(mainEquipItem.idx);
		// The stored equipment data is copied into a new dictionary, so the later change of
		// "level" for the preview does not alter the dictionary that getEquipmentIdx returned.
		Dictionary<string, object> dicTempPrimaryInfo = new Dictionary<string, object>();
		foreach (KeyValuePair<string, object> data in dicPrimaryInfo)
		{
			dicTempPrimaryInfo.Add(data.Key, data.Value);
		}
		labelEquipInfoOld.text = SYGameDataManager.Instance.getEquipmentItemValue(dicTempPrimaryInfo).ToString("N0");

		// Equipment already at its maximum level shows "??" for the preview.
		if (mainEquipItem.level < mainEquipItem.maxLevel[this.mainEquipItem.grade.ToString()])
		{
			int currentLevel = mainEquipItem.level;
			float currentExp = mainEquipItem.exp;
			int stuffMaterialCount = 0;

			// Adds each slot's experience for the main equipment's element; only slots giving more
			// than zero count toward the cost.
			for (int i = 0; i < materialList.Count; i++)
			{
				float exp = materialList[i].GetExp((DefineItem.eElement)this.smithyEquipSlotList[this.mainEquipIndex].element);
				currentExp += exp;
				if (exp > 0)
				{
					stuffMaterialCount++;
				}
			}

			// With no experience gained, no preview can be shown and the labels fall back to "??".
			if (currentExp != 0.0f)
			{
				int levelUp = 0;
				int currenLevel = 0;
				// Levels at or below the current level are skipped; each higher level whose value
				// the total experience reaches adds one. For example, at level 2 with 150
				// experience and entries 3:100 and 4:200, level 3 counts and level 4 stops the
				// loop, so levelUp is 1.
				foreach(KeyValuePair<string, object> data in this.equipLevelList)
				{
					int level = int.Parse(data.Key.ToString());
					currenLevel = int.Parse(data.Value.ToString());
					if (currentLevel >= level)
					{
						continue;
					}
					else
					{
						if (currentExp < currenLevel)
						{
							break;
						}
						levelUp++;
					}
				}

				labelEquipInfo.gameObject.SetActive(true);
				labelLevel.gameObject.SetActive(true);
				labelGoldCost.gameObject.SetActive(true);

				// 강화시 옵션 표시
				int setLevel = mainEquipItem.level + levelUp > mainEquipItem.maxLevel[this.mainEquipItem.grade.ToString()] ? mainEquipItem.maxLevel[this.mainEquipItem.grade.ToString()] : mainEquipItem.level + levelUp;
				// The shown level is capped at the maximum for the grade, so level 9 plus 3 gains
				// with a maximum of 10 shows "(10/10)".
				labelLevel.text = "(" + setLevel + "/" + mainEquipItem.maxLevel[this.mainEquipItem.grade.ToString()] + ")";
				// Cost is level × 100 × number of contributing materials; level 3 with 2 materials
				// gives 600. The value is kept for the gold check in OnEnchantOkClick.
				costGold = mainEquipItem.level * 100 * stuffMaterialCount;
				// Uses the NGUI color tag to turn the cost red when the user's gold is below it.
				labelGoldCost.text = ((userGold < costGold) ? "[ff0000]" : "[-]") + costGold.ToString("###,##0");

				// 강화 후 결과값
				dicTempPrimaryInfo["level"] = setLevel;
				// The value after enhancement is computed from the copy with its level replaced by
				// the previewed level.
				this.labelEquipInfo.text = SYGameDataManager.Instance.getEquipmentItemValue(dicTempPrimaryInfo).ToString("N0");
			}
			else
			{
				this.labelEquipInfo.text = "??";
				this.labelLevel.text = "??";
				this.labelGoldCost.text = "??";
			}
		}
		else
		{
			this.labelEquipInfo.text = "??";
			this.labelLevel.text = "??";
			this.labelGoldCost.text = "??";
		}
	}

	// 슬롯 클릭
	void OnEquipClick(GameObject _obj)
	{
		// Clicks behave differently by mode: Main mode picks or drops the main equipment, and
		// Source mode adds or removes it as a material.
		ItemSmithyEquip_1 equip = _obj.GetComponent<ItemSmithyEquip_1>();
		if (this.enchantType == eEnchantType.Main)
		{
			// 장비 선택
			if (equip.GetIndex() == this.mainEquipIndex)
			{
				// Clicking the main equipment again clears it from equipEnchant, unmarks its cell
				// and restarts the slot animations.
				this.equipEnchant.SetItemInfo(-1, null);
				this.OnMainEquipClick(this.mainEquipIndex);
				return;
			}

			// 기존 선택되어있던 장비 해제
			if (this.mainEquipIndex > -1)
			{
				this.smithyEquipList[this.mainEquipIndex].SetSelect(false);
				UpdateScrollEquip(this.mainEquipIndex);
			}
			
			// The old selection is cleared and its row redrawn before the new index is stored, so
			// both rows show the right state.
			this.mainEquipIndex = equip.GetIndex();
			
			// Stops the idle slot animations that Update runs while nothing is selected.
			this.EndAction();
			this.smithyEquipList[this.mainEquipIndex].SetSelect(true);
			UpdateScrollEquip(this.mainEquipIndex);

			// Works because the slot list and data list share indices.
			this.mainEquipItem = this.smithyEquipSlotList[this.mainEquipIndex];
			
			this.equipEnchant.SetItemInfo(this.mainEquipIndex, this.mainEquipItem);
		}
		else if (this.enchantType == eEnchantType.Source)
		{
			// A cell marked select is the main equipment, which cannot also be a material.
			if (this.smithyEquipList[equip.GetIndex()].select)
			{
				// 메인 장비 이므로 아무 작업 수행 안 함
				return;
			}

			// A second click on equipment already used as a material takes it back out of its
			// slot.
			for(int i = 0; i < this.materialList.Count; i++)
			{
				if (this.materialList[i].getEquipInfo != null && this.materialList[i].getEquipInfo.idx == this.smithyEquipList[equip.GetIndex()].equipInfo.idx)
				{
					this.smithyEquipList[equip.GetIndex()].SetSourceSelect(false);
					UpdateScrollEquip(equip.GetIndex());

					this.materialList[i].SetEquipInfo(-1, null);

					this.SetEnchantResult();
					return;
				}
			}

			EquipUIInfo equipItem = this.smithyEquipSlotList[equip.GetIndex()];

			// Equipment currently mounted is not accepted as a material.
			if (equipItem != null && equipItem.mounting == true)
			{
				// 장착 장비이므로 클릭
				return;
			}

			// Fills the first of the five slots that holds neither equipment nor an item.
			if (materialList[0].getEquipIndex < 0 && materialList[0].getItemIndex < 0)
			{
				materialList[0].SetEquipInfo(equip.GetIndex(), equipItem);
				this.smithyEquipList[equip.GetIndex()].SetSourceSelect(true);
				this.SetEnchantResult();
			}
			else if (materialList[1].getEquipIndex < 0 && materialList[1].getItemIndex < 0)
			{
				materialList[1].SetEquipInfo(equip.GetIndex(), equipItem);
				this.smithyEquipList[equip.GetIndex()].SetSourceSelect(true);
				this.SetEnchantResult();
			}
			else if (materialList[2].getEquipIndex < 0 && materialList[2].getItemIndex < 0)
			{
				materialList[2].SetEquipInfo(equip.GetIndex(), equipItem);
				this.smithyEquipList[equip.GetIndex()].SetSourceSelect(true);
				this.SetEnchantResult();
			}
			else if (materialList[3].getEquipIndex < 0 && materialList[3].getItemIndex < 0)
			{
				materialList[3].SetEquipInfo(equip.GetIndex(), equipItem);
				this.smithyEquipList[equip.GetIndex()].SetSourceSelect(true);
				this.SetEnchantResult();
			}
			else if (materialList[4].getEquipIndex < 0 && materialList[4].getItemIndex < 0)
			{
				materialList[4].SetEquipInfo(equip.GetIndex(), equipItem);
				this.smithyEquipList[equip.GetIndex()].SetSourceSelect(true);
				this.SetEnchantResult();
			}
			else
			{
				// When all five slots are full, the cell's material mark is cleared.
				this.smithyEquipList[equip.GetIndex()].SetSourceSelect(false);
			}
			// Redraws the clicked cell's row in every case, so its mark matches the result.
			UpdateScrollEquip(equip.GetIndex());
		}
	}

	// 스텟재료 슬롯 클릭
	void OnItemClick(GameObject _obj)
	{
		// Items can only be added in Source mode; in Main mode the click is ignored.
		ItemSmithyItem item = _obj.GetComponent<ItemSmithyItem>();

		if (this.enchantType == eEnchantType.Source)
		{
			// Puts the item in the first empty slot; nothing stops the same item being placed
			// again in the next empty slot, and nothing happens when all slots are full.
			if (materialList[0].getEquipIndex < 0 && materialList[0].getItemIndex < 0)
			{
				materialList[0].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				smithyItemList[item.GetIndex()].SelectItem(true);
				smithyItemList[item.GetIndex()].SetSelect(true);
				this.UpdateScrollItem(item.GetIndex());
				this.SetEnchantResult();
			}
			else if (materialList[1].getEquipIndex < 0 && materialList[1].getItemIndex < 0)
			{
				materialList[1].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				smithyItemList[item.GetIndex()].SelectItem(true);
				smithyItemList[item.GetIndex()].SetSelect(true);
				this.UpdateScrollItem(item.GetIndex());
				this.SetEnchantResult();
			}
			else if (materialList[2].getEquipIndex < 0 && materialList[2].getItemIndex < 0)
			{
				materialList[2].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				smithyItemList[item.GetIndex()].SelectItem(true);
				smithyItemList[item.GetIndex()].SetSelect(true);
				this.UpdateScrollItem(item.GetIndex());
				this.SetEnchantResult();
			}
			else if (materialList[3].getEquipIndex < 0 && materialList[3].getItemIndex < 0)
			{
				materialList[3].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				smithyItemList[item.GetIndex()].SelectItem(true);
				smithyItemList[item.GetIndex()].SetSelect(true);
				this.UpdateScrollItem(item.GetIndex());
				this.SetEnchantResult();
			}
			else if (materialList[4].getEquipIndex < 0 && materialList[4].getItemIndex < 0)
			{
				materialList[4].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				smithyItemList[item.GetIndex()].SelectItem(true);
				smithyItemList[item.GetIndex()].SetSelect(true);
				this.UpdateScrollItem(item.GetIndex());
				this.SetEnchantResult();
			}
		}
	}

	// 슬롯 재료 선택 해제
	private void OnMainEquipClick(int _index)
	{
		// Used only when the current main equipment is clicked again; mainEquipIndex must still be
		// valid when this runs.
		smithyEquipList[mainEquipIndex].SetSelect(false);
		UpdateScrollEquip (mainEquipIndex);
		mainEquipIndex = -1;
		this.StartAction();
	}
	/// <summary>
	/// Empties one material slot that holds an item and unmarks that item in the grid.
	/// </summary>
	private void OnRemoveItemClick(GameObject _obj)
	{
		ItemSmithySource item = _obj.GetComponent<ItemSmithySource>();

		// The grid position is read before SetItemInfo clears it from the slot.
		int itemIdx = item.getItemIndex;
		item.SetItemInfo(-1, null);
		this.smithyItemList[itemIdx].SelectItem(false);
		this.smithyItemList[itemIdx].SetSelect(false);

		// 선택 창에서도 해제
		for (int i = 0; i < this.materialList.Count; i++)
		{
			// The same item may still sit in another slot, so its mark is set again if any slot
			// still holds an item with the same idx.
			if (this.materialList[i].getItemInfo != null && this.materialList[i].getItemInfo.idx == this.smithyItemList[itemIdx].equipInfo.idx)
			{ 
				this.smithyItemList[itemIdx].SetSelect(true);
				break;
			}
		}

		// 교체 이펙트
		if(this.invenType == eInvenType.Item)
			this.UpdateScrollItem(itemIdx);

		// The preview is recomputed after every removal.
		this.SetEnchantResult();
	}

	/// <summary>
	/// The grid mark is cleared only while the equipment tab is shown; the slot itself is emptied
	/// in either tab.
	/// </summary>
	private void OnRemoveEquipClick(GameObject _obj)
	{
		ItemSmithySource item = _obj.GetComponent<ItemSmithySource>();

		// 선택 창에서도 해제
		if (this.invenType == eInvenType.Equip)
		{
			// getEquipIndex is read before the slot is cleared below, because clearing makes it
			// unusable.
			this.smithyEquipList[item.getEquipIndex].SetSourceSelect(false);
			// 교체 이펙트
			this.UpdateScrollEquip(item.getEquipIndex);
		}

		item.SetEquipInfo(-1, null);

		this.SetEnchantResult();
	}

	/// <summary>
	/// Moves to Source mode only when a main equipment is selected and it is below its maximum
	/// level; otherwise a notice popup explains why.
	/// </summary>
	private void OnSelectSourceClick()
	{
		if (mainEquipIndex < 0)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41234));
			popup.setMessage(Define.GetSYServerText(41236));
			popup.addDoneButton(Define.GetSYServerText(41233), null);
			return;
		}

		if (this.mainEquipItem.level >= this.mainEquipItem.maxLevel[this.mainEquipItem.grade.ToString()])
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41234));
			popup.setMessage(Define.GetSYServerText(41232));
			popup.addDoneButton(Define.GetSYServerText(41628), null);
			return;
		}

		this.TabEnchantChange(eEnchantType.Source);
	}
	#endregion

	#region ButtonEvent
	/// <summary>
	/// Switches between picking the main equipment and adding materials; a switch to the mode
	/// already set does nothing.
	/// </summary>
	private void TabEnchantChange(eEnchantType _enchantType)
	{
		if (this.enchantType == _enchantType)
		{
			return;
		}
		this.enchantType = _enchantType;
		
		switch (enchantType)
		{
			case eEnchantType.Main:
				// 버튼위치, 상태 변경
				this.objEquipMain.SetActive(true);
				this.objSoureItem.SetActive(false);
				// 이전 선택해제
				if (this.mainEquipIndex > -1)
				{
					// Turns off the action on the main equipment's cell when going back to Main
					// mode.
					this.smithyEquipList[this.mainEquipIndex].Action(false);
					this.UpdateScrollEquip(this.mainEquipIndex);
				}
				break;
			case eEnchantType.Source:
				// 버튼위치, 상태 변경
				this.objEquipMain.SetActive(false);
				this.objSoureItem.SetActive(true);
				// The gold display is refreshed only on entering Source mode, from the value read
				// in initUserInfo.
				this.labelGold.text = this.userGold.ToString("###,##0");

				// The main equipment's cell is animated only while the equipment grid is the one
				// shown.
				if (this.mainEquipIndex > -1 && invenType == eInvenType.Equip)
				{
					this.smithyEquipList[this.mainEquipIndex].Action(true);
					this.UpdateScrollEquip(this.mainEquipIndex);
				}

				// Recomputes the preview each time Source mode is entered.
				this.SetEnchantResult();
				break;
		}
	}

	/// <summary>
	/// Switches the inventory grid between equipment and enchant stuff and rebuilds the chosen
	/// grid; choosing the tab already shown does nothing.
	/// </summary>
	private void TabInvenChange(eInvenType _invenType)
	{
		if (this.invenType == _invenType)
		{
			return;
		}
		this.invenType = _invenType;
		
		switch (this.invenType)
		{
			case eInvenType.Equip:
				this.labelItemCount.gameObject.SetActive(true);
				// Shows the owned count against capacity, both filled into server text 41208.
				this.labelItemCount.text = Define.GetSYServerText(41208, this.smithyEquipSlotList.Count.ToString(), this.inventoryCountEquipments.ToString());
				this.buttonEquip.SetDisable(true);
				this.buttonItem.SetDisable(false);
				this.SetEquipItemList();
				this.labelSortText.text = Define.GetSYServerText(this.sortTextNum);
				this.buttonSort.SetActive(true);
				break;
			case eInvenType.Item:
				this.labelItemCount.gameObject.SetActive(false);
				this.buttonEquip.SetDisable(false);
				this.buttonItem.SetDisable(true);
				// The item tab has no sorting, so the sort button is hidden and the label shows
				// fixed text 95004.
				this.SetStuffItemList();
				this.labelSortText.text = Define.GetSYServerText(95004);
				this.buttonSort.SetActive(false);
				break;
		}
	}

	private void OnEquipTabClick(UIButtonImage.eButtonState _state)
	{
		if (this.buttonEquip.OnButton(_state) == true)
		{
			this.TabInvenChange(eInvenType.Equip);
		}
	}

	/// <summary>
	/// The enchant-stuff tab opens only in Source mode, because items can only be materials.
	/// </summary>
	public void OnItemTabClick(UIButtonImage.eButtonState _state)
	{
		if (this.enchantType == eEnchantType.Main)
		{
			return;
		}

		if (this.buttonItem.OnButton(_state) == true)
		{
			this.TabInvenChange(eInvenType.Item);
		}
	}

	/// <summary>
	/// Applies a sort chosen in the sort popup; the dictionary must hold SortType, isHigh and
	/// TextNum. An unchanged sort returns early, and otherwise both the data and the grid are
	/// rebuilt.
	/// </summary>
	private void OnSetSort(Dictionary<string, object> _dic)
	{
		if ((SYSortUtility.SortType)_dic["SortType"] == this.srotEquipType && (bool)_dic["isHigh"] == this.equipisHigh)
		{
			return;
		}
		this.srotEquipType = (SYSortUtility.SortType)_dic["SortType"];
		this.equipisHigh = (bool)_dic["isHigh"];
		this.sortTextNum = int.Parse(_dic["TextNum"].ToString());
		this.labelSortText.text = Define.GetSYServerText(this.sortTextNum);

		// SetEquipItemList restores the marks by equipment idx, so selections survive the new
		// order.
		SetEquipInfoList();
		SetEquipItemList();
	}
	
	private void OnSortClick()
	{
		// Enchant-stuff items cannot be re-sorted, so the popup does not open on that tab.
		if (this.invenType == eInvenType.Item)
		{
			// 아이템은 정렬 불가
			return;
		}

		// The popup gets this object as targetObject and a map from server text id to sort type;
		// some ids share a sort type.
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("targetObject", this.gameObject);
		Dictionary<string, object> dicSort = new Dictionary<string, object>();
		dicSort.Add("95001", SYSortUtility.SortType.GetItem);
		dicSort.Add("95002", SYSortUtility.SortType.WeaponType);
		dicSort.Add("95003", SYSortUtility.SortType.Rair);
		dicSort.Add("95004", SYSortUtility.SortType.Rair);
		dicSort.Add("95005", SYSortUtility.SortType.Level);
		dicSort.Add("95006", SYSortUtility.SortType.Level);
		dicSort.Add("95007", SYSortUtility.SortType.Attack);
		dicSort.Add("95008", SYSortUtility.SortType.Attack);
		dicSort.Add("95009", SYSortUtility.SortType.SkillLevel);
		dicSort.Add("95010", SYSortUtility.SortType.SkillLevel);
		dicSort.Add("95011", SYSortUtility.SortType.Attribute);
		dic.Add("dicSort", dicSort);
		SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort, dic);
	}

	// 재료 리셋
	private void OnResetClick()
	{
		// Every material slot is emptied whatever the tab, but only the grid shown has its rows
		// redrawn.
		switch(this.invenType)
		{
		case eInvenType.Equip:
			for(int i = 0; i < this.materialList.Count; i++)
			{
				if (this.materialList[i].getEquipIndex > -1)
				{
					int index = this.materialList[i].getEquipIndex;
					this.smithyEquipList[index].SetSourceSelect(false);
					this.materialList[i].SetEquipInfo(-1, null);
					UpdateScrollEquip(index);
				}
				if (this.materialList[i].getItemIndex > -1)
				{
					this.smithyItemList[this.materialList[i].getItemIndex].SelectItem(false);
					this.materialList[i].SetItemInfo(-1, null);
				}

			}
				break;
			case eInvenType.Item:
				for(int i = 0; i < this.materialList.Count; i++)
				{
					if (this.materialList[i].getEquipIndex > -1)
					{
						this.smithyEquipList[this.materialList[i].getEquipIndex].SetSourceSelect(false);
						this.materialList[i].SetEquipInfo(-1, null);
					}
					if (this.materialList[i].getItemIndex > -1)
					{
						int index = this.materialList[i].getItemIndex;
						this.smithyItemList[this.materialList[i].getItemIndex].SelectItem(false);
						this.materialList[i].SetItemInfo(-1, null);
						UpdateScrollItem(index);
					}
				}
				break;
		}

		// Returns to the equipment tab and to Main mode; each call does nothing if that state is
		// already set.
		this.TabInvenChange(eInvenType.Equip);
		this.TabEnchantChange(eEnchantType.Main);
	}

	/// <summary>
	/// Checks gold and usable materials, then sends the enhance request with the main equipment and
	/// the chosen materials.
	/// </summary>
	private void OnEnchantOkClick()
	{
		if (this.costGold > this.userGold)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41234));
			popup.setMessage(Define.GetSYServerText(41237));
			popup.addDoneButton(Define.GetSYServerText(41233), null);
			return;
		}

		// Counts only materials that give experience for the main equipment's element, in the same
		// way as the preview.
		int usedMaterialCount = 0;
		for (int i = 0; i < this.materialList.Count; i++)
		{
			float exp = this.materialList[i].GetExp((DefineItem.eElement)this.mainEquipItem.element);
			if (exp > 0)
			{
				usedMaterialCount++;
			}
		}

		if (this.mainEquipItem == null || usedMaterialCount == 0)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41234));
			popup.setMessage(Define.GetSYServerText(41235));
			popup.addDoneButton(Define.GetSYServerText(41233), null);
			return;
		}

		// The server reply is passed to resultEnchant through WebEvent.
		WebObject web = new WebObject();
		web.WebEvent += new WebObject.WebDelegate(this.resultEnchant);
		web.setParam("command", "equipment_enhance");
		web.setParam("equip_idx", this.mainEquipItem.idx);
		
		JSONObject stuffEquipments = new JSONObject();	// 장비
		JSONObject stuffItems = new JSONObject();	// 아이템
		Dictionary<string, int> itemArray = new Dictionary<string, int>();

		// Equipment materials are sent as a list of equipment idx values; item materials are
		// grouped by item id with a count, so two slots with the same id give that id a count of
		// 2.
		for (int i = 0; i < this.materialList.Count; i++)
		{
			if (this.materialList[i].getEquipIndex > -1)
			{
				stuffEquipments.Add(this.materialList[i].getEquipInfo.idx.ToString());
			}
			else if (this.materialList[i].getItemIndex > -1)
			{
				if (itemArray.ContainsKey(this.materialList[i].getItemInfo.itmeId) == true)
				{
					itemArray[this.materialList[i].getItemInfo.itmeId]++;
				}
				else
				{
					itemArray.Add(this.materialList[i].getItemInfo.itmeId, 1);
				}
			}
		}
		web.setParam("stuff_equips", stuffEquipments.print());
		// stuff_items is sent only when at least one item material exists, while stuff_equips is
		// always sent, even when it is empty.
		if (itemArray.Count > 0)
		{
			foreach (KeyValuePair<string, int> data in itemArray)
			{
				stuffItems.AddField(data.Key, data.Value);
			}
			web.setParam("stuff_items", stuffItems.print());
		}
		WebConnector.Instance.request(web);
	}

	/// <summary>
	/// Acts only when the reply's state parses to 1: it plays the enchant effect with the results,
	/// the main item, the removed equipment and the used items, stores the new gold and closes the
	/// popup. Any other state leaves the popup open.
	/// </summary>
	public void resultEnchant(Dictionary<string, object> result)
	{
		int nResult = int.Parse((string)result["state"]);
		if (nResult == 1)
		{
			Dictionary<string, object> dataInfo = new Dictionary<string, object>();
			dataInfo.Add("results", result["results"]);
			dataInfo.Add("mainEquipIndex", this.mainEquipItem);
			dataInfo.Add("removed_equips_idx", result["removed_equips_idx"]);
			dataInfo.Add("use_items", result["use_items"]);
			SYEffectManager.Instance.pushEffect(Effect_Index.Smithy_EquipEnchant, dataInfo);
			SYGameDataManager.Instance.setUserInfo("gold", result["gold"].ToString());
			base.OnOkClick();
		}
	}

	#endregion
}
