/*
 * A popup for enhancing a weapon's skill. The player picks a main weapon from an equipment grid,
 * then fills up to five material slots with skill-material items. The chosen materials drive a
 * success-percentage and gold-cost preview. On OK, a "weapon_skill_enhance" request is sent, and
 * its response updates the local equipment and item data. enchantType (Main/Source) decides which
 * panel is shown and calls TabInvenChange, which rebuilds the scroll grid for equipment or for
 * materials. Grid widgets and data entries share indexes, so slot i in a grid always shows entry i
 * of the matching data list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupSkillEnchantUI : SYLayer_Popup
{
	public enum eInvenType
	{
		None = 0,
		Equip,
		Item,
	}

	public enum eEnchantType
	{
		None = 0,
		Main,
		Source,
	}

	/// <summary>
	/// Equipment capacity, read from user info in initUserInfo. The equipment grid builds capacity
	/// / 5 rows, so 100 gives 20 rows.
	/// </summary>
	private int inventoryCountEquipments = 100;

	public ScrollUI scrollUI;

	public UILabel labelItemCount;
	public TabButton buttonEquip;
	public TabButton buttonItem;
	public UILabel labelSortText;
	public GameObject buttonSort;

	private eInvenType invenType;
	private eEnchantType enchantType;

	/// <summary>
	/// Highlight animations on slots. They are restarted by StartAction, hidden by EndAction, and
	/// ticked in Update only while no main weapon is chosen.
	/// </summary>
	public List<SlotAction> slotActionList = new List<SlotAction>();
	private List<EquipUIInfo> smithyEquipSlotList = new List<EquipUIInfo>();
	private List<ItemSmithyEquip> smithyEquipList = new List<ItemSmithyEquip>();
	/// <summary>
	/// -1 means no main weapon is chosen. Otherwise it indexes both smithyEquipSlotList (data) and
	/// smithyEquipList (slot widgets), because SetEquipItemList gives widget i the i-th data entry.
	/// </summary>
	private int mainEquipIndex = -1;

	private List<ItemUIInfo> smithyItemSlotList = new List<ItemUIInfo>();
	private List<ItemSmithyItem> smithyItemList = new List<ItemSmithyItem>();

	/// <summary>
	/// Current equipment sort order and its label text id. These change only through OnSetSort.
	/// </summary>
	private SYSortUtility.SortType srotEquipType;
	private bool equipisHigh;
	private int sortTextNum;

	public ItemSmithyEquipInfo equipEnchant;
	public GameObject objEquipMain;
	public UILabel labelSkillName;
	public UILabel labelSkillLevel;

	/// <summary>
	/// Indexes into smithyItemSlotList, one for each filled material slot. The count sets the gold
	/// cost, and the entries become the request's stuff_items.
	/// </summary>
	private List<int> sourceItemIndexList = new List<int>();
	/// <summary>
	/// A weapon whose skill is already at this level cannot be given materials in
	/// OnSelectSourceClick.
	/// </summary>
	private int skillMaxLevel = 5;
	public GameObject objSoureItem;
	public List<ItemSmithySource> materialList = new List<ItemSmithySource>();
	public UILabel labelProbability;
	public UILabel labelGold;
	public UILabel labelGoldCost;
	private int userGold;
	private int costGold;
	private Dictionary<string, object> equipLevelList;

	public GameObject objChara;
	public UILabel labelCharaText;

	private void StartAction()
	{
		// Each action is re-enabled and restarted with its position in the list.
		for (int i=0; i<slotActionList.Count; ++i)
		{
			slotActionList[i].spriteFrameBox1.gameObject.SetActive(true);
			slotActionList[i].StartAction(i);
		}
	}

	private void EndAction()
	{
		for (int i=0; i<slotActionList.Count; ++i)
		{
			slotActionList[i].spriteFrameBox1.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		// Animations advance only while nothing is selected; OnEquipClick calls EndAction to hide
		// them.
		if (mainEquipIndex == -1)
		{
			for (int i=0; i<slotActionList.Count; ++i)
			{
				slotActionList[i].UpdateAction();
			}
		}
	}

	private void SetCharaText(string _text)
	{
		// Null hides the character balloon. Any other string, even an empty one, shows it.
		if (_text != null)
		{
			objChara.SetActive(true);
			labelCharaText.text = _text;
		}
		else
		{
			objChara.SetActive(false);
		}
	}

	public override void init()
	{
		// Order matters here. initUserInfo sets the capacity used for the grid size, and both data
		// lists must be filled before TabEnchantChange(Main) builds the equipment grid. Because
		// enchantType and invenType start at None, that call and its nested TabInvenChange(Equip)
		// are not skipped.
		buttonEquip.SetIconName("icon_tap_arm_off", "icon_tap_arm_on");
		buttonItem.SetIconName("icon_tap_mate_off", "icon_tap_mate_on");

		initSortButton();
		initUserInfo();
		SetEquipInfoList();
		SetItemInfoList();

		equipEnchant.init(gameObject, false);
		labelSkillName.text = "??";
		labelSkillLevel.text = "??";

		for (int i=0; i<materialList.Count; ++i)
		{
			materialList[i].init(gameObject);
		}

		equipLevelList = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("equipments_level_list");

		StartAction();
		TabEnchantChange(eEnchantType.Main);

		base.init();
	}

	public override void initUI()
	{
	}

	/// <summary>
	/// Rebuilds the current tab's data and grid, for example after a new sort. It also clears the
	/// main selection, resets the material slots and restarts the highlight animations.
	/// </summary>
	public void Relode()
	{
		scrollUI.Clear();
		if (invenType == eInvenType.Equip)
		{
			SetEquipInfoList();
			SetEquipItemList();
		}
		else
		{
			SetItemInfoList();
			SetStuffItemList();
		}
		equipEnchant.init(gameObject, false);
		mainEquipIndex = -1;
		StartAction();

		for (int i=0; i<materialList.Count; ++i)
		{
			materialList[i].init(gameObject);
		}
	}

	private void initSortButton()
	{
		srotEquipType = SYSortUtility.SortType.GetItem;
		equipisHigh = true;
		sortTextNum = 95001;
		labelSortText.text = Define.GetSYServerText(sortTextNum);
	}

	private void initUserInfo()
	{
		Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();
		// Values arrive as objects and are parsed from their string form; a missing key or a
		// non-numeric value throws.
		inventoryCountEquipments = int.Parse(userInfo["inventory_count_equipments"].ToString());
		userGold = int.Parse(userInfo["gold"].ToString());
	}

	private void SetEquipInfoList()
	{
		smithyEquipSlotList.Clear();
		// The list is sorted by the current sort settings, and only weapon types are kept, so
		// equipment indexes count weapons only.
		ArrayList arrSort = SYSortUtility.sortEquipment (SYGameDataManager.Instance.CharacterInfo.EquipInfo, srotEquipType, equipisHigh);
		foreach (object equipInfo in arrSort)
		{
			EquipUIInfo _uiInfo = new EquipUIInfo((Dictionary<string, object>)equipInfo);
			if (DefineItem.WeaponType(_uiInfo.itemType))
			{
				smithyEquipSlotList.Add(_uiInfo);
			}
		}
	}

	private void SetItemInfoList()
	{
		smithyItemSlotList.Clear();
		// Items are sorted by rarity, and only entries whose type equals P_SKILL_STUFF are kept.
		ArrayList arrSort = SYSortUtility.sortItem(SYSortUtility.SortType.Rair, false);
		foreach (object item in arrSort)
		{
			ItemUIInfo _uiInfo = new ItemUIInfo((Dictionary<string, object>)item);
			string type = _uiInfo.type;
			if (type.CompareTo(DefineItem.eItemType.P_SKILL_STUFF.ToString()) == 0)
			{
				smithyItemSlotList.Add (_uiInfo);
			}
		}
	}

	private void SetEquipItemList()
	{
		smithyEquipList.Clear();

		// The grid size comes from capacity, not from the weapon count. With capacity 100 and 7
		// weapons, 20 rows are built, and every slot past index 6 gets null.
		int count = inventoryCountEquipments / 5;
		for (int i=0; i<count; ++i)
		{
			GameObject _equipObject = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemSmithyEquipList");
			scrollUI.AddDragItem(_equipObject);

			ItemSmithyEquipList _equipListComponent = _equipObject.GetComponent<ItemSmithyEquipList>();
			_equipListComponent.init(gameObject);

			for (int j=0; j<_equipListComponent.itemList.Count; ++j)
			{
				smithyEquipList.Add(_equipListComponent.itemList[j]);
			}
		}

		for (int i=0; i<smithyEquipList.Count; ++i)
		{
			smithyEquipList[i].SetEquipItem(i, (smithyEquipSlotList.Count > i) ? smithyEquipSlotList[i] : null);
		}

		SetCharaText(null);
	}

	private void SetStuffItemList()
	{
		smithyItemList.Clear();
		// This rounds up to whole rows of five. 12 materials give 2 + 1 = 3 rows, 10 give 2 rows,
		// and 0 give no rows plus text 4215 in the balloon.
		int count = smithyItemSlotList.Count / 5;
		count = (smithyItemSlotList.Count % 5 != 0) ? count+1 : count;
		for (int i=0; i<count; ++i)
		{
			GameObject _equipObject = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemSmithyItemList");
			scrollUI.AddDragItem(_equipObject);

			ItemSmithyItemList _itemListComponent = _equipObject.GetComponent<ItemSmithyItemList>();
			_itemListComponent.init(gameObject);

			for (int j=0; j<_itemListComponent.itemList.Count; ++j)
			{
				smithyItemList.Add(_itemListComponent.itemList[j]);
			}
		}

		if (smithyItemSlotList.Count != 0)
		{
			SetCharaText(null);
			for (int i=0; i<smithyItemList.Count; ++i)
			{
				smithyItemList[i].SetItemInfo(i, (smithyItemSlotList.Count > i) ? smithyItemSlotList[i] : null);
			}
		}
		else
		{
			SetCharaText(Define.GetSYServerText(4215));
		}
	}

	/// <summary>
	/// Sums the itemValue of each chosen material, scales it by the weapon-skill table's percentage
	/// for the current skill level, and caps the result at 100. For example, two materials of 30
	/// each give 60; a level entry of 50 gives 60 * 50 * 0.01 = 30, shown as "30%". Nothing happens
	/// until a main weapon is chosen.
	/// </summary>
	public void SetEnchantResult()
	{
		if (mainEquipIndex < 0)
			return;

		labelGoldCost.gameObject.SetActive(false);
		float sourcePoint = 0.0f;

		for (int i=0; i<sourceItemIndexList.Count; ++i)
		{
			int selectIndex = sourceItemIndexList[i];
			float point = smithyItemSlotList[selectIndex].itemValue;
			sourcePoint += point;
		}

		if (sourcePoint != 0.0f)
		{
			Dictionary<string, object> currSkillInfo =
				GetWeaponSkill(smithyEquipSlotList[mainEquipIndex].rarity,
				               smithyEquipSlotList[mainEquipIndex].skillLevel);

			if (currSkillInfo != null)
			{
				// The levels array is zero-based, so skill level 1 reads the first entry.
				int levelIndex = smithyEquipSlotList[mainEquipIndex].skillLevel-1;
				ArrayList arraySkillLevels = SYDefine.convertObjectToArray(currSkillInfo, "levels");
				sourcePoint = sourcePoint * float.Parse(arraySkillLevels[levelIndex].ToString()) * 0.01f;

				// Format "N0" rounds to a whole number with group separators.
				sourcePoint = (sourcePoint >= 100.0f) ? 100.0f : sourcePoint;
				labelProbability.text = sourcePoint.ToString("N0") + "%";

				labelGoldCost.text = "??";
			}
			else
			{
				labelGoldCost.text = "??";
				labelProbability.text = "??";
			}

			// The cost is skillLevel * 1000 per material: level 2 with 3 materials gives 6000,
			// shown as "6,000". It is computed even when the table lookup found no entry.
			costGold = smithyEquipSlotList[mainEquipIndex].skillLevel * 1000 * sourceItemIndexList.Count;

			labelGoldCost.gameObject.SetActive(true);
			labelGoldCost.text = costGold.ToString("###,##0");
		}
		else
		{
			labelGoldCost.text = "??";
			labelProbability.text = "??";
		}
	}

	/// <summary>
	/// Walks the whole weapon_skill_level_list and keeps the last entry in list order whose rarity
	/// does not exceed _rarity. It returns null when no entry qualifies, for example when _rarity
	/// is below every entry's rarity.
	/// </summary>
	private Dictionary<string, object> GetWeaponSkill(int _rarity, int _level)
	{
		ArrayList equipLevel = (ArrayList)SYGameInfoManager.Instance.getData("weapon_skill_level_list");
		Dictionary<string, object> skillLists= null;
		foreach (object equipSkill in equipLevel)
		{
			Dictionary<string, object> dicValue = SYDefine.convertObjectToDictionary(equipSkill);
			int rarity = int.Parse(dicValue["rarity"].ToString());
			
			if (_rarity >= rarity)
			{
				skillLists = dicValue;
			}
		}
		
		return skillLists;
	}

	/// <summary>
	/// Moves the selection from the previous slot to the clicked one, stops the highlight
	/// animations, and shows the weapon in the main panel. A skill id of "0" means the weapon has
	/// no skill, so placeholders are shown.
	/// </summary>
	private void OnEquipClick(GameObject _obj)
	{
		ItemEquipSlot itemEquip = _obj.GetComponent<ItemEquipSlot>();

		if (mainEquipIndex > -1)
		{
			smithyEquipList[mainEquipIndex].SetSelect(false);
		}
		mainEquipIndex = itemEquip.GetIndex();

		EndAction();
		itemEquip.SetSelect(true);

		equipEnchant.SetItemInfo(mainEquipIndex, smithyEquipSlotList[mainEquipIndex]);
		
		if (smithyEquipSlotList[mainEquipIndex].skill.CompareTo("0") != 0)
		{
			Dictionary<string, object> equipSkillInfo =
				SYGameInfoManager.Instance.getInfoByEquipSkillID("weapon_skill_list",
				                                                 smithyEquipSlotList[mainEquipIndex].skill);

			labelSkillName.text = equipSkillInfo["skill_name"].ToString() + " Lv.(" + smithyEquipSlotList[mainEquipIndex].skillLevel + ")";
			labelSkillLevel.text = smithyEquipSlotList[mainEquipIndex].skillDescription;
		}
		else
		{
			labelSkillName.text = "??";
			labelSkillLevel.text = "??";
		}
	}

	/// <summary>
	/// Clicks do nothing in Main mode. In Source mode, the clicked material fills the first of the
	/// five slots whose equip and item indexes are both negative, and the preview is recomputed.
	/// When all five are filled, the click has no effect.
	/// </summary>
	private void OnItemClick(GameObject _obj)
	{
		switch (enchantType)
		{
		case eEnchantType.Main:
			break;
		case eEnchantType.Source:
			ItemSmithyItem item = _obj.GetComponent<ItemSmithyItem>();
			if (materialList[0].getEquipIndex < 0 && materialList[0].getItemIndex < 0)
			{
				materialList[0].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				item.SelectItem (true);
				sourceItemIndexList.Add(item.GetIndex());
				SetEnchantResult();
			}
			else if (materialList[1].getEquipIndex < 0 && materialList[1].getItemIndex < 0)
			{
				materialList[1].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				item.SelectItem (true);
				sourceItemIndexList.Add(item.GetIndex());
				SetEnchantResult();
			}
			else if (materialList[2].getEquipIndex < 0 && materialList[2].getItemIndex < 0)
			{
				materialList[2].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				item.SelectItem (true);
				sourceItemIndexList.Add(item.GetIndex());
				SetEnchantResult();
			}
			else if (materialList[3].getEquipIndex < 0 && materialList[3].getItemIndex < 0)
			{
				materialList[3].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				item.SelectItem (true);
				sourceItemIndexList.Add(item.GetIndex());
				SetEnchantResult();
			}
			else if (materialList[4].getEquipIndex < 0 && materialList[4].getItemIndex < 0)
			{
				materialList[4].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				item.SelectItem (true);
				sourceItemIndexList.Add(item.GetIndex());
				SetEnchantResult();
			}
			break;
		}
	}

	/// <summary>
	/// The grid slot is deselected only on the equipment tab, because TabInvenChange empties
	/// smithyEquipList when materials are showing.
	/// </summary>
	private void OnMainEquipClick(int _index)
	{
		if (invenType == eInvenType.Equip)
		{
			smithyEquipList[mainEquipIndex].SetSelect(false);
		}
		mainEquipIndex = -1;
		StartAction();
		labelSkillName.text = "??";
		labelSkillLevel.text = "??";
	}

	private void OnRemoveItemClick(GameObject _obj)
	{
		ItemSmithySource itemSource = _obj.GetComponent<ItemSmithySource>();

		// smithyItemList holds widgets only while the material tab is showing, so the grid item is
		// unselected only then.
		if (invenType == eInvenType.Item)
		{
			smithyItemList[itemSource.getItemIndex].SelectItem(false);
		}

		// List.Remove drops the first entry equal to this index. The slot is then emptied and the
		// preview recomputed.
		sourceItemIndexList.Remove(itemSource.getItemIndex);
		itemSource.SetItemInfo(-1, null);
		SetEnchantResult();
	}

	/// <summary>
	/// Source mode opens only if a main weapon is chosen, that weapon has a skill, and its skill
	/// level is below skillMaxLevel. Each failed check shows its own message popup.
	/// </summary>
	private void OnSelectSourceClick()
	{
		if (mainEquipIndex < 0)
		{
			PopupCommon _popup = PopupCommon.show();
			_popup.setTitle(Define.GetSYServerText(43231));
			_popup.setMessage(Define.GetSYServerText(43227));
			_popup.addDoneButton(Define.GetSYServerText(43228));
			return;
		}

		if (smithyEquipSlotList[mainEquipIndex].skill.CompareTo("0") == 0)
		{
			//ui popup
			PopupCommon _popup = PopupCommon.show();
			_popup.setTitle(Define.GetSYServerText(42030));
			_popup.setMessage(Define.GetSYServerText(42032));
			_popup.addDoneButton(Define.GetSYServerText(42035));
			return;
		}

		if (smithyEquipSlotList[mainEquipIndex].skillLevel == skillMaxLevel)
		{
			//ui popup
			PopupCommon _popup = PopupCommon.show();
			_popup.setTitle(Define.GetSYServerText(42030));
			_popup.setMessage(Define.GetSYServerText(42031));
			_popup.addDoneButton(Define.GetSYServerText(42035));
			return;
		}

		TabEnchantChange(eEnchantType.Source);
	}


	private void TabEnchantChange(eEnchantType _enchantType)
	{
		// Returns early when the mode is unchanged, so repeated clicks don't rebuild the grid.
		if (enchantType == _enchantType)
		{
			return;
		}

		enchantType = _enchantType;

		switch (enchantType)
		{
		case eEnchantType.Main:
			objEquipMain.SetActive(true);
			objSoureItem.SetActive(false);
			TabInvenChange(eInvenType.Equip);
			break;
		case eEnchantType.Source:
			objEquipMain.SetActive(false);
			objSoureItem.SetActive(true);
			// The gold label shows userGold as read in init; the balance is not refetched here.
			labelGold.text = userGold.ToString("###,##0");
			TabInvenChange(eInvenType.Item);
			SetEnchantResult();
			break;
		}
	}

	private void TabInvenChange(eInvenType _invenType)
	{
		if (invenType == _invenType)
		{
			return;
		}
		invenType = _invenType;

		// Both widget lists and the scroll contents are emptied before the new grid is built, so
		// only the visible tab's list holds slots.
		smithyEquipList.Clear();
		smithyItemList.Clear();
		scrollUI.Clear();
		switch (invenType)
		{
		case eInvenType.Equip:
			labelItemCount.gameObject.SetActive(true);
			labelItemCount.text = Define.GetSYServerText(41208, smithyEquipSlotList.Count.ToString(), inventoryCountEquipments.ToString());
			buttonEquip.SetDisable(true);
			buttonItem.SetDisable(false);
			SetEquipItemList();

			labelSortText.text = Define.GetSYServerText(sortTextNum);
			buttonSort.SetActive(true);
			break;
		case eInvenType.Item:
			labelItemCount.gameObject.SetActive(false);
			buttonEquip.SetDisable(false);
			buttonItem.SetDisable(true);
			SetStuffItemList();
			labelSortText.text = Define.GetSYServerText(95004);
			buttonSort.SetActive(false);
			break;
		}
	}

	private void OnSetSort(Dictionary<string, object> _dic)
	{
		// A callback from the sort popup with SortType (a boxed int), isHigh and TextNum. An
		// unchanged sort is ignored; otherwise the new settings are stored and the grid is rebuilt
		// via Relode.
		if ((SYSortUtility.SortType)(int)_dic["SortType"] == srotEquipType &&
			(bool)_dic["isHigh"] == equipisHigh)
		{
			return;
		}
		srotEquipType = (SYSortUtility.SortType)(int)_dic["SortType"];
		equipisHigh = (bool)_dic["isHigh"];
		sortTextNum = int.Parse(_dic["TextNum"].ToString());
		labelSortText.text = Define.GetSYServerText(sortTextNum);

		Relode();
	}

	private void OnSortClick()
	{
		if (invenType == eInvenType.Item)
		{
			return;
		}

		// Gives the sort popup this gameObject as its callback target and a map from text ids to
		// sort types. Some pairs of ids share one sort type, such as 95003 and 95004.
		Dictionary<string, object> sortInfo = new Dictionary<string, object>();
		sortInfo.Add("targetObject", gameObject);
		
		Dictionary<string, object> sortDic = new Dictionary<string, object>();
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
		sortInfo.Add("dicSort", sortDic);
		
		SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort, sortInfo);
	}

	private void OnResetClick()
	{
		// Empties each filled material slot and unselects its grid item. It then returns to Main
		// mode, which rebuilds the equipment grid, and clears the chosen indexes.
		for (int i=0; i<materialList.Count; ++i)
		{
			if (materialList[i].getItemIndex > -1)
			{
				smithyItemList[materialList[i].getItemIndex].SelectItem(false);
				materialList[i].SetItemInfo(-1, null);
			}
		}

		TabEnchantChange(eEnchantType.Main);
		sourceItemIndexList.Clear();
	}

	/// <summary>
	/// Checks run in this order: skill level at 5, gold cost above the user's gold, then no main
	/// weapon or no materials. Only when all pass is the request sent, and resultEnchant handles
	/// the reply.
	/// </summary>
	private void OnEnchantOkClick()
	{
		if (mainEquipIndex >= 0 && smithyEquipSlotList[mainEquipIndex].skillLevel >= 5)
		{
			PopupCommon _popup = PopupCommon.show();
			_popup.setTitle(Define.GetSYServerText(42030));
			_popup.setMessage(Define.GetSYServerText(42031));
			_popup.addDoneButton(Define.GetSYServerText(41628));
		}
		else if (costGold > userGold)
		{
			PopupCommon _popup = PopupCommon.show();
			_popup.setTitle(Define.GetSYServerText(42030));
			_popup.setMessage(Define.GetSYServerText(42029));
			_popup.addDoneButton(Define.GetSYServerText(42035));
		}
		else if (mainEquipIndex < 0 || sourceItemIndexList.Count == 0)
		{
			PopupCommon _popup = PopupCommon.show();
			_popup.setTitle(Define.GetSYServerText(42030));
			_popup.setMessage(Define.GetSYServerText(42033));
			_popup.addDoneButton(Define.GetSYServerText(41628));
		}
		else
		{
			WebObject webObject = new WebObject();
			webObject.WebEvent+= resultEnchant;
			
			webObject.setParam("command", "weapon_skill_enhance");
			webObject.setParam("equip_idx", smithyEquipSlotList[mainEquipIndex].idx);

			
			JSONObject json = new JSONObject();
			// Counts chosen materials per item id. Picking the same id twice gives one JSON field
			// with value 2, sent as a string in stuff_items.
			Dictionary<string, int> stuffItems = new Dictionary<string, int>();
			for (int i=0; i<sourceItemIndexList.Count; ++i)
			{
				int selectIndex = sourceItemIndexList[i];

				if (stuffItems.ContainsKey(smithyItemSlotList[selectIndex].itmeId.ToString()))
				{
					stuffItems[smithyItemSlotList[selectIndex].itmeId.ToString()]++;
				}
				else
				{
					stuffItems.Add(smithyItemSlotList[selectIndex].itmeId.ToString(), 1);
				}
			}
			
			if (stuffItems.Count != 0)
			{
				foreach (KeyValuePair<string, int> stuff in stuffItems)
				{
					json.AddField(stuff.Key, stuff.Value);
				}
				webObject.setParam("stuff_items", json.print());
			}
			
			WebConnector.Instance.request(webObject);
		}
	}

	/// <summary>
	/// State "1" means the request was handled. A non-zero result means the skill rose, so the
	/// local equipment gets result_level. Used items are updated or removed whether the enhancement
	/// succeeded or not. The popup then closes, and the effect receives the weapon idx and the raw
	/// response. Other state values do nothing.
	/// </summary>
	public void resultEnchant(Dictionary<string, object> _result)
	{
		int responseCode = int.Parse((string)_result["state"]);
		
		if (responseCode == 1)
		{
			bool boolEnchant;
			if (int.Parse(_result["result"].ToString()) == 0)
				boolEnchant = false;
			else 
				boolEnchant = true;
			
			if (boolEnchant)
			{
				int resultLevel = int.Parse(_result["result_level"].ToString());
				Dictionary<string, object> sendInfo = new Dictionary<string, object>();
				sendInfo.Add("idx", smithyEquipSlotList[mainEquipIndex].idx);
				sendInfo.Add("skill_level", resultLevel);
				SYGameDataManager.Instance.CharacterInfo.EquipInfo.updateEquipment(sendInfo);
			}
			
			Dictionary<string, object> useItems = (Dictionary<string, object>)_result["use_items"];
			
			SYGameDataManager.Instance.updateItems(SYDefine.convertObjectToArray(useItems, "updated"));
			SYGameDataManager.Instance.removeItems(SYDefine.convertObjectToArray(useItems, "removed"));
			
			Dictionary<string, object> _effectInfo = new Dictionary<string, object>();
			_effectInfo.Add("equipIndex", smithyEquipSlotList[mainEquipIndex].idx);
			_effectInfo.Add("result", _result);
			base.OnOkClick();
			
			SYEffectManager.Instance.pushEffect(Effect_Index.Smithy_EnchantEquipSkill, _effectInfo);
		}
	}
}
