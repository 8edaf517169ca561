/*
 * Skill enchant popup for weapons, run as two tabs. The Main tab lists weapons; clicking one makes
 * mainEquipIndex its position in both smithyEquipSlotList and smithyEquipList, shows it in
 * equipEnchant and stops the idle slot animation. OnSelectSourceClick then opens the Source tab,
 * where P_SKILL_STUFF items fill up to five materialList slots and sourceItemIndexList, and
 * SetEnchantResult recomputes probability and gold cost. OnEnchantOkClick sends a
 * weapon_skill_enhance request, and resultEnchant writes the returned level, gold and used items
 * back to local data before closing and playing the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupSkillEnchantUI_1 : SYLayer_Popup
{
	public enum eInvenType{
		None
		,Equip
		,Item
	}
	
	public enum eEnchantType
	{
		None
		,Main
		,Source
	}
	/// <summary>
	/// Slots per scroll row; a flat list position p sits in row p/slotWidth.
	/// </summary>
	const int slotWidth = 5;
	
	public ScrollableAreaUIInfo scrollUI;
	public UILabel labelItemCount;
	public TabButton buttonEquip;
	public TabButton buttonItem;
	public UILabel labelSortText;
	public GameObject buttonSort;
	
	public ItemSmithyEquipInfo equipEnchant;
	public List<ItemSmithySource> materialList = new List<ItemSmithySource>();
	
	public GameObject objEquipMain;
	
	public UILabel labelSkillName;
	public UILabel labelSkillLevel;
	
	public GameObject objSoureItem;
	public UILabel labelProbability;
	public UILabel labelGold;
	public UILabel labelGoldCost;
	public GameObject objChara;
	public UILabel labelCharaText;
	
	eInvenType invenType;
	eEnchantType enchantType;
	
	/// <summary>
	/// Equipment inventory capacity, replaced by initUserInfo; SetEquipItemList sizes its rows by
	/// this value, not by the number of weapons.
	/// </summary>
	int inventoryCountEquipments = 100;
		
	int userGold;
	int costGold;
	
	/// <summary>
	/// Current equipment sort settings, changed by OnSetSort; sortTextNum is the server text id
	/// shown on the sort label.
	/// </summary>
	SYSortUtility.SortType srotEquipType;
	bool equipisHigh;
	int sortTextNum;
	
	/// <summary>
	/// Weapons after sorting and filtering; smithyEquipList below wraps these one-to-one, so the
	/// same position indexes both.
	/// </summary>
	List<EquipUIInfo> smithyEquipSlotList = new List<EquipUIInfo>();
	List<EquipUIInfoSlot_Smithy> smithyEquipList = new List<EquipUIInfoSlot_Smithy>();
	/// <summary>
	/// Position of the chosen weapon in both lists, or -1 when none is chosen.
	/// </summary>
	int mainEquipIndex = -1;
	
	List<ItemUIInfo> smithyItemSlotList = new List<ItemUIInfo>();
	
	List<ItemUIInfoSlot> smithyItemList = new List<ItemUIInfoSlot>();
	/// <summary>
	/// Positions in smithyItemSlotList of the materials placed in materialList, in the order they
	/// were added.
	/// </summary>
	List<int> sourceItemIndexList = new List<int>();
	
	Dictionary<string,object> equipLevelList;
	/// <summary>
	/// Raised in init to the largest numeric key of equipments_level_list; it never drops below
	/// this starting 5.
	/// </summary>
	int skillMaxLevel = 5;
	
	public List<SlotAction> slotActionList = new List<SlotAction>();
	
	/// <summary>
	/// StartAction and EndAction show or hide every idle frame box; StartAction also restarts each
	/// action with its position, and Update advances them only while no weapon is chosen.
	/// </summary>
	void StartAction()
	{
		for(int i = 0; i<slotActionList.Count; i++)
		{
			slotActionList[i].spriteFrameBox1.gameObject.SetActive(true);
			slotActionList[i].StartAction(i);
		}
	}
	
	void EndAction()
	{
		for(int i = 0; i<slotActionList.Count; i++)
		{		
			slotActionList[i].spriteFrameBox1.gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		if(mainEquipIndex == -1)
		{
			for(int i = 0; i<slotActionList.Count; i++)
			{
				slotActionList[i].UpdateAction();				
			}
		}
	}
	
	void SetCharaText(string _text)
	{
		// A null text hides the character bubble entirely.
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
	
	/// <summary>
	/// Order matters: the sort settings and user info must be set before the lists are built.
	/// enchantType and invenType start at their default None, so the TabEnchantChange(Main) call
	/// below passes both same-tab guards and builds the weapon list.
	/// </summary>
	public override void init ()
	{		
		buttonEquip.SetIconName("icon_tap_arm_off","icon_tap_arm_on");
		buttonItem.SetIconName("icon_tap_mate_off","icon_tap_mate_on");
		
		initSortButton();
		initUserInfo();
		SetEquipInfoList();
		SetItemInfoList();
		
		equipEnchant.init(gameObject, false);	
		
		labelSkillName.text = "??";
		labelSkillLevel.text = "??";
		
		for(int i=0;i<materialList.Count;i++)
		{
			materialList[i].init(gameObject);
		}
		
		// Each key goes through int.Parse, so a non-numeric key throws; for example, keys 1 to 10
		// give skillMaxLevel 10, while keys 1 to 3 leave it at 5.
		equipLevelList = (Dictionary<string,object>)SYGameInfoManager.Instance.getData("equipments_level_list");
		foreach(KeyValuePair<string, object> list in equipLevelList)
		{
			int level = int.Parse(list.Key);
			
			if(skillMaxLevel < level)
			{
				 skillMaxLevel = level;
			}
		}
		
		StartAction();
		TabEnchantChange(eEnchantType.Main);
		
		base.init ();
	}
	
	void UpdateScrollEquip(int _index)
	{
		// Refreshes only the row holding _index: for example, _index 7 gives row 1, which is
		// rebuilt from whichever of entries 5 to 9 exist and passed to the scroll.
		int index=_index/slotWidth;

		ArrayList list = new ArrayList();
		
		for(int i=0; i<slotWidth; i++)
		{
			int s_index=index*slotWidth+i;

			if(smithyEquipList.Count > s_index)
			{
				list.Add(smithyEquipList[s_index]);			
			}			
		}
		
		scrollUI.UpdateInfoList(index, list);	
	}
	
	void UpdateScrollItem(int _index)
	{
		int index=_index/slotWidth;

		ArrayList list = new ArrayList();
		
		for(int i=0; i<slotWidth; i++)
		{
			int s_index=index*slotWidth+i;

			if(smithyItemList.Count > s_index)
			{
				list.Add(smithyItemList[s_index]);			
			}			
		}
		
		scrollUI.UpdateInfoList(index, list);	
	}
		
	public override void initUI ()
	{
	}
	
	/// <summary>
	/// Rebuilds the lists of whichever inventory tab is showing, then clears the chosen weapon and
	/// every material and restarts the idle animation.
	/// </summary>
	public void Relode()
	{
		if(invenType == eInvenType.Equip)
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
		sourceItemIndexList.Clear();
		StartAction();
		
		for(int i=0;i<materialList.Count;i++)
		{
			materialList[i].init(gameObject);
		}
	}
	
	#region Init
	void initSortButton()
	{
		// These defaults match the first entry of the OnSortClick table: text 95001 with GetItem,
		// and equipisHigh true.
		srotEquipType = SYSortUtility.SortType.GetItem;
		equipisHigh = true;
		sortTextNum = 95001;
		labelSortText.text = Define.GetSYServerText(sortTextNum);
	}
	
	void initUserInfo()
	{
		Dictionary<string, object> user_info = SYGameDataManager.Instance.getUserInfo();
		// Both values are read through ToString and int.Parse, so a missing key or a non-numeric
		// value throws.
		inventoryCountEquipments = int.Parse(user_info["inventory_count_equipments"].ToString());
		userGold = int.Parse(user_info["gold"].ToString());
	}
	
	void SetEquipInfoList()
	{
		smithyEquipSlotList.Clear();
				
		ArrayList list = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, srotEquipType, equipisHigh);
		
		//smithy에서 사용 아이템 리스트 갯수
		foreach(object obj in list)
		{
			EquipUIInfo equipInfoSlot = new EquipUIInfo((Dictionary<string, object>)obj);
					
			if(DefineItem.WeaponType(equipInfoSlot.itemType))
			{
				smithyEquipSlotList.Add(equipInfoSlot);
			}
		}
		
	}
	
	void SetItemInfoList()
	{
		smithyItemSlotList.Clear();
		
		ArrayList list = SYSortUtility.sortItem(SYSortUtility.SortType.Rair, false);
		
		foreach(object obj in list)
		{
			ItemUIInfo itemInfoSlot = new ItemUIInfo((Dictionary<string, object>)obj);
			
			if(itemInfoSlot.type.CompareTo(DefineItem.eItemType.P_SKILL_STUFF.ToString()) == 0)
			{
				smithyItemSlotList.Add(itemInfoSlot);
			}
		}
	}
	
	void SetEquipItemList()
	{
		smithyEquipList.Clear();
		
		//사용 무기 리스트		
		scrollUI.init("popup", "ItemSmithyEquipList_1");
							
		// The row count comes from inventory capacity: 100 gives 20 rows. Rows past the weapons
		// stay empty, and weapons past rows times slotWidth are not listed.
		int uiCount = inventoryCountEquipments/slotWidth ;
		
		int selectIdx = -1;
		
		// Keeps the weapon that equipEnchant currently holds selected across rebuilds, such as
		// after a re-sort.
		if(equipEnchant.getSmithyItemSlot != null)
		{
			selectIdx = equipEnchant.getSmithyItemSlot.idx;
		}
		
		List<object> AllRank = new List<object>();
		for(int k=0;k<uiCount;k++)
		{
			ArrayList info = new ArrayList();
			for(int i=0;i<slotWidth;i++)
			{	
				//슬롯 번호 => 색인에 있는 무기 번호로 처리 하기 때문..
				int idx = k*slotWidth+i;
				
				////데이터에 있는 아이템 만큼
				if(smithyEquipSlotList.Count>idx)
				{
					// Entries are appended in idx order, so smithyEquipList[idx] below is the
					// entry just added.
					smithyEquipList.Add(new EquipUIInfoSlot_Smithy(idx, smithyEquipSlotList[idx]));
										
					if(smithyEquipSlotList[idx].idx == selectIdx)
					{
						mainEquipIndex = idx;
						smithyEquipList[idx].SetSelect(true);
					}
					
					info.Add(smithyEquipList[smithyEquipList.Count-1]);
				}
			}
			
			AllRank.Add(info);			
		}
									
		scrollUI.ResetScrollInfo(AllRank, this.gameObject);
		SetCharaText(null);	
	}
	
	void SetStuffItemList()
	{
		smithyItemList.Clear();
		
		scrollUI.init("popup", "ItemSmithyItemList");
							
		// Rows round up: 12 items give 2, then 3 because 12 % 5 is 2; 10 items give exactly 2; no
		// items give 0 rows and show text 4215.
		int uiCount = smithyItemSlotList.Count/slotWidth;
		uiCount = smithyItemSlotList.Count%slotWidth == 0 ? uiCount : uiCount+1;
		
		List<object> AllRank = new List<object>();
		for(int k=0;k<uiCount;k++)
		{
			ArrayList info = new ArrayList();
			for(int i=0;i<slotWidth;i++)
			{	
				int idx = k*slotWidth+i;
				
				////데이터에 있는 아이템 만큼
				if(smithyItemSlotList.Count>idx)
				{
					smithyItemList.Add(new ItemUIInfoSlot(idx, smithyItemSlotList[idx]));					
					info.Add(smithyItemList[smithyItemList.Count-1]);
				}
			}
			
			AllRank.Add(info);			
		}
									
		scrollUI.ResetScrollInfo(AllRank, this.gameObject);
		SetCharaText(smithyItemSlotList.Count == 0 ? Define.GetSYServerText(4215) : null);		
	}
	
	public void SetEnchantResult()
	{
		if(mainEquipIndex < 0)
		{
			return;
		}
		
		labelGoldCost.gameObject.SetActive(false);
						
		float gradeTotal = 0;
		
		// Sums the itemValue of every placed material.
		for(int i=0;i<sourceItemIndexList.Count;i++)
		{
			int index = sourceItemIndexList[i];
			float tmpValue = smithyItemSlotList[index].itemValue;
			gradeTotal = gradeTotal + tmpValue;
		}
		
		if(gradeTotal!=0)
		{
			// The skill table entry is picked by the weapon's rarity; its levels array holds a
			// percent for each skill level.
			Dictionary<string,object> data = GetWeaponSkill(smithyEquipSlotList[mainEquipIndex].rarity, smithyEquipSlotList[mainEquipIndex].skillLevel);
						
			if(data!=null)
			{								
				// levels is indexed from zero by skillLevel-1. For example, gradeTotal 40 with a
				// levels entry of 50 gives 40*50*0.01 = 20, shown as 20%; any result of 100 or
				// more shows 100%.
				int evolveIndex = smithyEquipSlotList[mainEquipIndex].skillLevel-1;				
				ArrayList propArray = SYDefine.convertObjectToArray(data, "levels");

				gradeTotal = gradeTotal * float.Parse(propArray[evolveIndex].ToString())*0.01f;										
				
				gradeTotal = gradeTotal >= 100 ? 100 : gradeTotal;
				labelProbability.text = gradeTotal.ToString("N0")+"%";											
				
				labelGoldCost.text = "??";
			}
			else
			{		
				labelGoldCost.text = "??";
				labelProbability.text = "??";
			}
			
			// Cost is skillLevel times 1000 per material, so level 2 with three materials costs
			// 6,000; OnEnchantOkClick compares this with userGold.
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
	/// Returns the last entry, in list order, whose rarity is at most _rarity, or null when none
	/// qualifies; for example, entries with rarity 1, 3, 5 and _rarity 4 give the rarity 3 entry.
	/// </summary>
	Dictionary<string,object> GetWeaponSkill(int _rarity, int _level)
	{
		ArrayList grdeProbList = (ArrayList)SYGameInfoManager.Instance.getData("weapon_skill_level_list");
		
		Dictionary<string,object> returnData = null;
				
		foreach(object obj in grdeProbList)
		{
			Dictionary<string,object> data = SYDefine.convertObjectToDictionary(obj);			
			int rarity = int.Parse(data["rarity"].ToString());
			
			if(_rarity >= rarity)
			{
				returnData = data;
			}
		}
		
		return returnData;
	}
	
	#endregion
	
	#region Events
	/// <summary>
	/// Receives the OnEquipClick message from weapon slots, which pass their own GameObject.
	/// </summary>
	void OnEquipClick(GameObject _obj)
	{
		ItemEquipSlot item = _obj.GetComponent<ItemEquipSlot>();
		
		//다른 아이템을 선택했을 때에도 이미 선택된 아이템을 클릭 했을 때
		if(item.GetIndex() == mainEquipIndex)
		{
			// Clicking the chosen weapon again clears equipEnchant and deselects it.
			equipEnchant.SetItemInfo(-1, null);
			OnMainEquipClick(mainEquipIndex);			
			
			labelSkillName.text = "??";
			labelSkillLevel.text = "??";
			
			return;
			
		}

		// The old row must be deselected and redrawn before mainEquipIndex moves, because
		// UpdateScrollEquip redraws the row of the index it is given.
		if(mainEquipIndex > -1)
		{		
			smithyEquipList[mainEquipIndex].SetSelect(false);
			UpdateScrollEquip(mainEquipIndex);
		}
		
		mainEquipIndex = item.GetIndex();							
						
		EndAction();
		
		smithyEquipList[mainEquipIndex].SetSelect(true);
		UpdateScrollEquip(mainEquipIndex);
		
		equipEnchant.SetItemInfo(mainEquipIndex, smithyEquipSlotList[mainEquipIndex]);
		
		// A skill id of "0" is treated as no skill, here and in OnSelectSourceClick; otherwise the
		// name is shown with the level, such as Lv.(3).
		if(smithyEquipSlotList[mainEquipIndex].skill.CompareTo("0") != 0)
		{
			Dictionary<string,object> data = SYGameInfoManager.Instance.getInfoByEquipSkillID("weapon_skill_list",smithyEquipSlotList[mainEquipIndex].skill);

			labelSkillName.text = data["skill_name"].ToString() + " Lv.("+smithyEquipSlotList[mainEquipIndex].skillLevel+")";
			labelSkillLevel.text = smithyEquipSlotList[mainEquipIndex].skillDescription;
		}
		else
		{
			labelSkillName.text = "??";
			labelSkillLevel.text = "??";
		}
	}

	void OnItemClick(GameObject _obj)
	{
		// Acts only in the Source tab. The clicked item goes into the first of materialList[0] to
		// [4] whose equip and item indexes are both negative; when all five are filled, the click
		// is ignored.
		if(enchantType == eEnchantType.Source)
		{
			ItemSmithyItem item = _obj.GetComponent<ItemSmithyItem>();
			
			if(materialList[0].getEquipIndex<0 && materialList[0].getItemIndex<0)
			{
				// Each branch marks the item, records its position, redraws its row and recomputes
				// probability and cost.
				materialList[0].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				smithyItemList[item.GetIndex()].SelectItem(true);
				smithyItemList[item.GetIndex()].SetSelect(true);
				sourceItemIndexList.Add(item.GetIndex());
				
				UpdateScrollItem(item.GetIndex());
				
				SetEnchantResult();							
			}
			else if(materialList[1].getEquipIndex<0 && materialList[1].getItemIndex<0)
			{
				materialList[1].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				smithyItemList[item.GetIndex()].SelectItem(true);
				smithyItemList[item.GetIndex()].SetSelect(true);
				sourceItemIndexList.Add(item.GetIndex());
				
				UpdateScrollItem(item.GetIndex());
				
				SetEnchantResult();								
			}
			else if(materialList[2].getEquipIndex<0 && materialList[2].getItemIndex<0)
			{
				materialList[2].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				smithyItemList[item.GetIndex()].SelectItem(true);
				smithyItemList[item.GetIndex()].SetSelect(true);
				sourceItemIndexList.Add(item.GetIndex());
				
				UpdateScrollItem(item.GetIndex());
				
				SetEnchantResult();								
			}
			else if(materialList[3].getEquipIndex<0 && materialList[3].getItemIndex<0)
			{
				materialList[3].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				smithyItemList[item.GetIndex()].SelectItem(true);
				smithyItemList[item.GetIndex()].SetSelect(true);
				sourceItemIndexList.Add(item.GetIndex());
				
				UpdateScrollItem(item.GetIndex());
				
				SetEnchantResult();								
			}
			else if(materialList[4].getEquipIndex<0 && materialList[4].getItemIndex<0)
			{
				materialList[4].SetItemInfo(item.GetIndex(), smithyItemSlotList[item.GetIndex()]);
				smithyItemList[item.GetIndex()].SelectItem(true);
				smithyItemList[item.GetIndex()].SetSelect(true);
				sourceItemIndexList.Add(item.GetIndex());
				
				UpdateScrollItem(item.GetIndex());
				
				SetEnchantResult();								
			}
		}
	}
	
	/// <summary>
	/// Clears the current mainEquipIndex, redraws its row only when the weapon tab is showing, and
	/// restarts the idle animation.
	/// </summary>
	void OnMainEquipClick(int _index)
	{
		if(invenType == eInvenType.Equip)
		{
			smithyEquipList[mainEquipIndex].SetSelect(false);
			UpdateScrollEquip(mainEquipIndex);
		}
		mainEquipIndex = -1;
		
		StartAction();		
		
		labelSkillName.text = "??";
		labelSkillLevel.text = "??";
	}
	
	void OnRemoveItemClick(GameObject _obj)
	{
		ItemSmithySource item = _obj.GetComponent<ItemSmithySource>();
				
		int index = item.getItemIndex;
		// List.Remove drops only the first matching position.
		sourceItemIndexList.Remove(index);
		item.SetItemInfo(-1, null);
		
		if(invenType == eInvenType.Item)
		{
			smithyItemList[index].SelectItem(false);
			smithyItemList[index].SetSelect(false);
			
			// If another material slot still holds an item with the same idx, the list entry stays
			// marked as selected.
			for(int i=0; i<materialList.Count; i++)
			{
				if(materialList[i].getItemInfo != null && materialList[i].getItemInfo.idx == smithyItemList[index].equipInfo.idx)
				{
					smithyItemList[index].SetSelect(true);
					break;
				}
			}
			
	
			
			UpdateScrollItem(index);
		}
		
		SetEnchantResult();
	}
	
	void OnSelectSourceClick()
	{		
		// The checks run in order: no weapon chosen (42033), no skill (42032), skill already at
		// skillMaxLevel (42031); only a weapon that passes all three opens the Source tab.
		if(mainEquipIndex<0)
		{
			PopupCommon pc = PopupCommon.show();
			pc.setTitle(Define.GetSYServerText(42030));
			pc.setMessage(Define.GetSYServerText(42033));
			pc.addDoneButton(Define.GetSYServerText(42035), null);
			
			return;
		}

		if(smithyEquipSlotList[mainEquipIndex].skill.CompareTo("0")==0)
		{
			PopupCommon pc = PopupCommon.show();
			pc.setTitle(Define.GetSYServerText(42030));
			pc.setMessage(Define.GetSYServerText(42032));
			pc.addDoneButton(Define.GetSYServerText(42035), null);
			
			return;
		}
		
		if(smithyEquipSlotList[mainEquipIndex].skillLevel == skillMaxLevel)
		{
			PopupCommon pc = PopupCommon.show();
			pc.setTitle(Define.GetSYServerText(42030));
			pc.setMessage(Define.GetSYServerText(42031));
			pc.addDoneButton(Define.GetSYServerText(42035), null);
			
			return;
		}
		
		TabEnchantChange(eEnchantType.Source);
	}
	#endregion	
		
	#region Mothed
	//탭을 변경하여야 아이템 리스트 호출 할 수 있다.
	void TabEnchantChange(eEnchantType _enchantType)
	{
		// Selecting the current tab again does nothing, so the lists are not rebuilt.
		if(enchantType == _enchantType)
		{
			return;
		}
		
		enchantType = _enchantType;
		
		switch(enchantType)
		{			
		case eEnchantType.Main:
			objEquipMain.SetActive(true);
			objSoureItem.SetActive(false);
			
			TabInvenChange(eInvenType.Equip);
			break;
		case eEnchantType.Source:
			objEquipMain.SetActive(false);
			objSoureItem.SetActive(true);
			
			// Gold is shown before the item list is built; SetEnchantResult runs afterwards so the
			// cost reflects any placed materials.
			labelGold.text = userGold.ToString("###,##0");
			
			TabInvenChange(eInvenType.Item);
			
			SetEnchantResult();
			break;
		}
	}
	
	void TabInvenChange(eInvenType _invenType)
	{
		if(invenType == _invenType)
		{
			return;
		}
		
		invenType = _invenType;
		
		// Both display lists are cleared before the new one is built, so only the list of the
		// shown tab has entries.
		smithyEquipList.Clear();
		smithyItemList.Clear();
		
		switch(invenType)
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
	
	void OnSetSort(Dictionary<string, object> _dic)
	{
		// An unchanged sort type and direction is ignored; otherwise the weapon data is re-sorted
		// and the list rebuilt, and the weapon held by equipEnchant stays selected.
		if((int)_dic["SortType"] == (int)srotEquipType && equipisHigh == (bool)_dic["isHigh"])
			return;
		
		srotEquipType = (SYSortUtility.SortType)(int)_dic["SortType"];
		equipisHigh = (bool)_dic["isHigh"];
		sortTextNum = int.Parse(_dic["TextNum"].ToString());
		
		labelSortText.text = Define.GetSYServerText(sortTextNum);
		
		SetEquipInfoList();
		
		SetEquipItemList();
	}
	
	void OnSortClick()
	{
		if(invenType == eInvenType.Item)
		{
			return;
		}
		
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("targetObject", gameObject);
		
		// Keys are server text ids for the sort options; several ids map to the same sort type.
		Dictionary<string, object> dicSort = new Dictionary<string, object>();
		dicSort.Add("95001",SYSortUtility.SortType.GetItem);
		dicSort.Add("95002",SYSortUtility.SortType.WeaponType);
		dicSort.Add("95003",SYSortUtility.SortType.Rair);
		dicSort.Add("95004",SYSortUtility.SortType.Rair);
		dicSort.Add("95005",SYSortUtility.SortType.Level);
		dicSort.Add("95006",SYSortUtility.SortType.Level);
		dicSort.Add("95007",SYSortUtility.SortType.Attack);
		dicSort.Add("95008",SYSortUtility.SortType.Attack);
		dicSort.Add("95009",SYSortUtility.SortType.SkillLevel);
		dicSort.Add("95010",SYSortUtility.SortType.SkillLevel);
		dicSort.Add("95011",SYSortUtility.SortType.Attribute);
		
		param.Add("dicSort",dicSort);
		
		// The sort popup gets this GameObject as its target, along with the option table.
		SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort, param);
	}
	
	void OnResetClick()
	{
		// Unmarks the list entry of each filled material and empties its slot, then returns to the
		// Main tab.
		for(int i=0;i<materialList.Count;i++)
		{
			if(materialList[i].getItemIndex > -1)
			{
				smithyItemList[materialList[i].getItemIndex].SelectItem(false);
				materialList[i].SetItemInfo(-1, null);
			}
		}
		
		TabEnchantChange(eEnchantType.Main);
		sourceItemIndexList.Clear();
	}
	
	void OnEnchantOkClick()
	{
		// mainEquipIndex is only read here when a weapon is chosen; a missing weapon is handled further down.
		if(mainEquipIndex >= 0 && smithyEquipSlotList[mainEquipIndex].skillLevel >= skillMaxLevel)
		{			
			PopupCommon pc = PopupCommon.show();
			pc.setTitle(Define.GetSYServerText(42030));
			pc.setMessage(Define.GetSYServerText(42031));
			pc.addDoneButton(Define.GetSYServerText(41628), null);
			
			return;
		}
		
		if(costGold > userGold)
		{	
			PopupCommon pc = PopupCommon.show();
			pc.setTitle(Define.GetSYServerText(42030));
			pc.setMessage(Define.GetSYServerText(42029));
			pc.addDoneButton(Define.GetSYServerText(42035), null);
			
			return;
		}
		
		if(mainEquipIndex < 0 || sourceItemIndexList.Count == 0)
		{			
			PopupCommon pc = PopupCommon.show();
			pc.setTitle(Define.GetSYServerText(42030));
			pc.setMessage(Define.GetSYServerText(42033));
			pc.addDoneButton(Define.GetSYServerText(41628), null);
			
			return;
		}
		
		WebObject web = new WebObject();
		web.WebEvent += resultEnchant;
		
		web.setParam("command", "weapon_skill_enhance");
		web.setParam("equip_idx", smithyEquipSlotList[mainEquipIndex].idx);

		JSONObject js = new JSONObject();
		
		// Counts materials per item id: positions holding ids 301, 301 and 305 give stuff_items
		// {"301":2,"305":1}.
		Dictionary<string, int> itemname = new Dictionary<string, int>();
		
		for(int i=0; i<sourceItemIndexList.Count; i++)
		{
			int index = sourceItemIndexList[i];
			
			if(itemname.ContainsKey(smithyItemSlotList[index].itmeId.ToString()))
			{
				itemname[smithyItemSlotList[index].itmeId.ToString()]++;
			}
			else
			{
				itemname.Add(smithyItemSlotList[index].itmeId.ToString(), 1);
			}
		}
		
		// Always true here, since the check above requires at least one material.
		if(itemname.Count != 0)
		{
			foreach(KeyValuePair<string, int> item in itemname)
			{
				js.AddField(item.Key, item.Value);
			}
			
			web.setParam("stuff_items", js.print());
		}
		
		WebConnector.Instance.request(web);
	}
	
	public void resultEnchant(Dictionary<string, object> _result)
	{
		// Only an OK state is handled. The rest reads smithyEquipSlotList[mainEquipIndex], so the
		// chosen weapon must not change while the request is pending.
		int resultState = int.Parse((string)_result["state"]);
		
		if(resultState == (int)SYDefine.eRESULT.OK)
		{
			// A result of 0 is a failed enchant; any other value is a success, and result_level
			// becomes the weapon's new skill level.
			bool isSuccess = int.Parse(_result["result"].ToString()) == 0 ? false : true;
			
			if(isSuccess)
			{
				int resultLevel = int.Parse(_result["result_level"].ToString());
				
				Dictionary<string, object> changeParam = new Dictionary<string, object>();
				changeParam.Add("idx", smithyEquipSlotList[mainEquipIndex].idx);
				changeParam.Add("skill_level", resultLevel);
							
				SYGameDataManager.Instance.CharacterInfo.EquipInfo.updateEquipment(changeParam);
			}		
			
			if(_result.ContainsKey("gold"))
			{
				SYGameDataManager.Instance.setUserInfo("gold", _result["gold"].ToString());
			}
			
			// Used materials are applied on success and failure alike.
			Dictionary<string, object> use_items = (Dictionary<string, object>)_result["use_items"];
			SYGameDataManager.Instance.updateItems(SYDefine.convertObjectToArray(use_items, "updated"));
			SYGameDataManager.Instance.removeItems(SYDefine.convertObjectToArray(use_items, "removed"));
			
			Dictionary<string, object> effectparam = new Dictionary<string, object>();
			effectparam.Add("equipIndex", smithyEquipSlotList[mainEquipIndex].idx);
			effectparam.Add("result", _result);
								
			// Closes through the base OK handler, then plays the result effect with the equipment
			// idx and the raw response.
			base.OnOkClick();
			
			SYEffectManager.Instance.pushEffect(Effect_Index.Smithy_EnchantEquipSkill, effectparam);
		}
	}
	#endregion
}
