/*
 * Drives an equipment evolution popup in two variants that follow the same flow. The player's
 * non-accessory equipment is sorted and laid out in rows of five slots, with the row count taken
 * from inventory capacity, and one piece is picked as the main item. Picking it fills the level
 * and grade-cap labels and checks the matching evolution material list against owned items, which
 * sets the evlve and isMaxLevel flags that OnSelectSourceClick and OnOkClick test later. OK sends
 * an equipment_evolution request, and resultEnchant plays the effect and stores the returned gold.
 * mainEquipIndex (-1 for none) indexes both the data list and the slot list, and while it is -1
 * the slot frame animations tick every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEquipEvolveUI : SYLayer_Popup
{
	/// <summary>
	/// Tab state: None only before the first TabEvolveChange, Main shows the equipment picker, and
	/// Source shows the objSoureItem panel with the player's gold.
	/// </summary>
	public enum eEvolveType
	{
		None,
		Main,
		Source,
	}

	public ScrollUI scrollUI;
	public UILabel labelItemCount;
	public TabButton buttonEquip;
	public TabButton buttonItem;

	public UILabel labelSortText;

	public ItemSmithyEquipInfo equipEnchant;

	/// <summary>
	/// Material slots; SetMainEquip fills one per entry of the matched material list and blanks the
	/// rest.
	/// </summary>
	public List<ItemSlotUIInfo>		spriteMaterialList	= new List<ItemSlotUIInfo>();
	public GameObject				objEquipMain;

	public UISprite spriteGrade;
	public UILabel labelLv;
	public UILabel labelLvNew;
	public UILabel labelLvMax;

	public GameObject objSoureItem;
	public UILabel labelGold;
	public UILabel labelGoldCost;
	public UIScaleButton buttonOk;


	/// <summary>
	/// Equipment capacity; it stays 100 until initUserInfo replaces it from user info, and divided
	/// by five it gives the number of slot rows.
	/// </summary>
	int inventoryCountEquipments = 100;
	int userGold;
	/// <summary>
	/// Gold cost of the matched evolution entry, set in SetMainEquip and compared with userGold in
	/// OnOkClick.
	/// </summary>
	int costGold;

	/// <summary>
	/// Sorted non-accessory equipment data; entry i here is shown in slot i of smithyEquipList,
	/// which is why mainEquipIndex can index both lists.
	/// </summary>
	List<EquipUIInfo> smithyEquipSlotList = new List<EquipUIInfo>();
	List<ItemSmithyEquip> smithyEquipList = new List<ItemSmithyEquip>();

	/// <summary>
	/// True only when the selected equipment's required materials are all owned in sufficient
	/// number; SetMainEquip clears it when nothing is selected.
	/// </summary>
	bool evlve;
	/// <summary>
	/// Set when the selected equipment has no further grade cap; it blocks the switch to the Source
	/// tab.
	/// </summary>
	bool isMaxLevel;

	SYSortUtility.SortType srotEquipType;
	bool equipisHigh;
	int sortTextNum;

	public List<SlotAction> slotActionList = new List<SlotAction>();
	public GameObject BaseEquipLevel;
	public GameObject BaseEquipNot;
	eEvolveType evolveType = eEvolveType.None;

	/// <summary>
	/// Shows each slot's frame and starts its animation, passing the slot's position in the list.
	/// </summary>
	void StartAction()
	{
		for(int i =0; i< slotActionList.Count; i++)
		{
			slotActionList[i].spriteFrameBox1.gameObject.SetActive(true);
			slotActionList[i].StartAction(i);
		}
	}
	void EndAction()
	{
		for(int i =0; i< slotActionList.Count; i++)
		{
			slotActionList[i].spriteFrameBox1.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// -1 means no main equipment is chosen; otherwise it is an index into both smithyEquipSlotList
	/// and smithyEquipList.
	/// </summary>
	int mainEquipIndex = -1;
	/// <summary>
	/// Slot animations advance only while no main equipment is selected; choosing one also calls
	/// EndAction to hide the frames.
	/// </summary>
	void Update()
	{
		if(mainEquipIndex == -1)
		{
			for(int i =0; i< slotActionList.Count; i++)
			{
				slotActionList[i].UpdateAction();
			}
		}
	}

	/// <summary>
	/// Order matters here. User info must be read before the rows are built, because the row count
	/// comes from inventory capacity, and the equipment data must be sorted before the slots are
	/// filled from it.
	/// </summary>
	public override void init()
	{
		buttonEquip.SetIconName( "icon_tap_arm_off",		"icon_tap_arm_on");
		buttonItem.SetIconName( "icon_tap_mate_off",		"icon_tap_mate_on");


		initSortButton();
		initUserInfo();
		SetEquipInfoList();
		SetEquipItemList();

		equipEnchant.init(gameObject, false);


		for(int i = 0; i<spriteMaterialList.Count; i++)
		{
			spriteMaterialList[i].SetItemInfo(null);
		}

		// Moves the tab from None to Main and fills the count label; the second call below does
		// nothing, because TabEvolveChange returns when the tab is unchanged.
		TabEvolveChange(eEvolveType.Main);

		// mainEquipIndex is still -1 here, so this shows the "??" placeholders.
		SetMainEquip();
		StartAction ();
		if (BaseEquipNot != null)
		{
			BaseEquipNot.SetActive(false);
		}

		TabEvolveChange (eEvolveType.Main);

		base.init();
	}

	public override void initUI ()
	{
	}
	/// <summary>
	/// Rebuilds both lists after a sort change and clears any selection, returning to the animated
	/// no-selection state.
	/// </summary>
	public void Relode()
	{
		scrollUI.Clear();
		SetEquipInfoList();
		SetEquipItemList();
		mainEquipIndex = -1;
		StartAction();
		equipEnchant.init(gameObject, false);

		for(int i = 0; i<spriteMaterialList.Count; i++)
		{
			spriteMaterialList[i].SetItemInfo(null);
		}
		SetMainEquip();
	}

	void initSortButton()
	{

		// Default sort is GetItem, high first, with label text 95001, which matches the first
		// entry offered by OnSortClick.
		srotEquipType = SYSortUtility.SortType.GetItem;
		equipisHigh = true;
		sortTextNum = 95001;

		labelSortText.text = Define.GetSYServerText(sortTextNum);
	}
	void initUserInfo()
	{
		Dictionary<string, object> temp = SYGameDataManager.Instance.getUserInfo();

		// Both values are stored as objects, converted to strings and parsed, so a missing key or
		// non-numeric value throws here.
		inventoryCountEquipments = int.Parse(temp["inventory_count_equipments"].ToString());

		userGold = int.Parse(temp["gold"].ToString());

	}

	void SetEquipInfoList()
	{
		smithyEquipSlotList.Clear();

		ArrayList tempArray = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, srotEquipType, equipisHigh);

		foreach (object item in tempArray)
		{
			EquipUIInfo size= new EquipUIInfo((Dictionary<string,object>)item);
			// Accessories are left out; every other item keeps its sorted order.
			if (size.itemType.CompareTo("ACCESSORY") != 0)
				smithyEquipSlotList.Add(size);

		}
	}

	void SetEquipItemList()
	{
		scrollUI.Clear();
		smithyEquipList.Clear();

		// Integer division, so a capacity of 100 gives 20 rows and 103 also gives 20.
		int lrowCount = inventoryCountEquipments/5;

		for(int i=0; i<lrowCount; i++)
		{
			GameObject obj = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemSmithyEquipList");
			scrollUI.AddDragItem(obj);

			ItemSmithyEquipList temp = obj.GetComponent<ItemSmithyEquipList>();
			temp.init(gameObject);

			for(int j = 0; j < temp.itemList.Count; j ++)
			{
				smithyEquipList.Add(temp.itemList[j]);
			}
		}

		// Slot i gets equipment i, or null once i passes the owned count, so trailing slots are
		// shown empty.
		for(int i = 0; i < smithyEquipList.Count; i ++)
		{
			smithyEquipList[i].SetEquipItem(i, (smithyEquipSlotList.Count > i) ? smithyEquipSlotList[i] : null, true);
		}
	}
	/// <summary>
	/// Switching to the current tab does nothing, so the count and gold labels refresh only on an
	/// actual change.
	/// </summary>
	void TabEvolveChange(eEvolveType _evolveType)
	{
		if (evolveType == _evolveType)
			return;

		evolveType = _evolveType;

		switch(evolveType)
		{
			case eEvolveType.Main:
			{

				labelItemCount.text = Define.GetSYServerText(41208, smithyEquipSlotList.Count.ToString(), inventoryCountEquipments.ToString());

				objEquipMain.SetActive(true);
				objSoureItem.SetActive(false);
			}
			break;
			case eEvolveType.Source:
			{
				objEquipMain.SetActive(false);
				objSoureItem.SetActive(true);
				// The "###,##0" format groups thousands, so 1234567 becomes 1,234,567 and 0 stays
				// 0.
				labelGold.text = userGold.ToString("###,##0");
			}
			break;
		}


	}
	void SetMainEquip()
	{
		isMaxLevel = false;
		BaseEquipNot.SetActive (false);
		BaseEquipLevel.SetActive (true);
		if(mainEquipIndex > -1)
		{
			EquipUIInfo equipInfo = smithyEquipSlotList[mainEquipIndex];

			equipEnchant.SetItemInfo(mainEquipIndex, equipInfo);

			spriteGrade.gameObject.SetActive(true);
			spriteGrade.spriteName = DefineIcon.GetRarityIcon((DefineItem.eRarity)equipInfo.rarity);
			spriteGrade.MakePixelPerfect();

			int equipGrade = equipInfo.grade;

			// maxLevel maps a grade, as a string key, to that grade's level cap.
			int equipLvMax = equipInfo.maxLevel[equipGrade.ToString()];

			labelLvMax.text = equipLvMax.ToString();
			// The level gets a color tag while it is below the current cap, the same condition
			// OnOkClick rejects.
			labelLv.text = ((equipInfo.level < equipLvMax) ? "[ff1919]" : string.Empty) + equipInfo.level.ToString();

			// Evolution needs a next-grade cap that exists and is non-zero; otherwise the item
			// counts as max level and BaseEquipNot replaces BaseEquipLevel.
			if(equipGrade < smithyEquipSlotList[mainEquipIndex].maxLevel.Count)
			{
				if(smithyEquipSlotList[mainEquipIndex].maxLevel[(equipGrade+1).ToString()] != 0)
				{
					labelLvNew.text = smithyEquipSlotList[mainEquipIndex].maxLevel[(equipGrade + 1).ToString()].ToString();

					Dictionary<string, object> dicStuffList = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("equipment_evolution_stuff_list");
					List<string> strMaterialList = new List<string>();

					costGold = 0;

					// Finds the stuff-list entry with the same rarity and element. costGold is
					// overwritten for each entry visited, so at the break it holds that entry's
					// gold.
					foreach(KeyValuePair<string, object> _pair in dicStuffList)
					{
						Dictionary<string, object>dic1 = (Dictionary<string, object>)_pair.Value;

						int lrarity = int.Parse(dic1["rarity"].ToString());
						int lelement = int.Parse(dic1["element"].ToString());

						costGold = int.Parse(dic1["gold"].ToString());

						if(smithyEquipSlotList[mainEquipIndex].rarity == lrarity &&
						   smithyEquipSlotList[mainEquipIndex].element == lelement)
						{
							ArrayList _materialList = (ArrayList)dic1["material"];

							foreach(object item in _materialList)
							{
								strMaterialList.Add(item.ToString());
							}
							break;
						}
					}

					labelGoldCost.text = ((userGold < costGold) ? "[ff1919]" : string.Empty) + costGold.ToString("###,##0");
					evlve = true;

					// Counts how often each material name has appeared so far, so a repeated
					// material needs that many in stock. With materials A, A, B and one A owned,
					// slot 0 needs 1 A and passes, slot 1 needs 2 A and fails, which makes evlve
					// false, and slot 2 checks B.
					Dictionary<string , int> stuffCount = new Dictionary<string, int>();

					for(int i = 0; i < spriteMaterialList.Count; i ++)
					{
						if(i < strMaterialList.Count)
						{
							string itemName = strMaterialList[i];

							if(stuffCount.ContainsKey(itemName))
								stuffCount[itemName]  += 1;
							else
								stuffCount[itemName]  = 1;

							int itemNum = stuffCount[itemName];

							int owndItemCount = SYGameDataManager.Instance.getItemCount(strMaterialList[i]);

							// Once a shortfall is found, evlve stays false; the remaining slots
							// are still drawn with their own owned-or-not state.
							if(evlve)
							{
								evlve = owndItemCount < itemNum ? false : true;
							}

							spriteMaterialList[i].SetSprite(strMaterialList[i], owndItemCount >= itemNum);
						}
						else
						{
							// Slots beyond the material list are blanked; materials beyond the
							// slot count are never checked.
							spriteMaterialList[i].SetItemInfo(null);
						}
					}
				}else
				{
					isMaxLevel =true;
					BaseEquipNot.SetActive(true);
					BaseEquipLevel.SetActive (false);
				}
			}else
			{
				isMaxLevel =true;
				BaseEquipNot.SetActive(true);
				BaseEquipLevel.SetActive (false);
			}


		}else
		{
			// No selection: placeholders are shown and evlve is cleared, so OnOkClick stops at its
			// material check before it indexes the lists.
			labelLv.text = "??";
			spriteGrade.gameObject.SetActive(false);

			labelLvMax.text = "??";
			labelLvNew.text = "??";

			evlve = false;
		}
	}

	/// <summary>
	/// In the Main tab a click replaces the selection: the old slot is deselected, the animation
	/// stops and the info panel is rebuilt for the new index. In the Source tab the clicked slot is
	/// only deselected.
	/// </summary>
	void OnEquipClick(GameObject _obj)
	{
		ItemEquipSlot temp = _obj.GetComponent<ItemEquipSlot>();

		if(evolveType == eEvolveType.Main)
		{
			if(mainEquipIndex > -1)
			{
				smithyEquipList[mainEquipIndex].SetSelect(false);
			}

			mainEquipIndex = temp.GetIndex();
			EndAction();
			temp.SetSelect(true);

			SetMainEquip();
		}
		else
		{
			temp.SetSelect(false);
		}
	}

	/// <summary>
	/// Deselects the current main slot, resets the index to -1 and returns to the animated,
	/// placeholder state.
	/// </summary>
	void OnMainEquipClick(int _index)
	{
		smithyEquipList[mainEquipIndex].SetSelect(false);

		mainEquipIndex = -1;
		StartAction();
		SetMainEquip();
	}
	/// <summary>
	/// The Source tab can only be entered with a selected equipment that is not at max level; each
	/// failed condition shows a common popup instead.
	/// </summary>
	void OnSelectSourceClick()
	{
		if(mainEquipIndex < 0)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(41635));
			popup.addDoneButton(Define.GetSYServerText(41628));
			return;
		}

		if(isMaxLevel)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(41627));
			popup.addDoneButton(Define.GetSYServerText(41628));
		}else
		{
			TabEvolveChange(eEvolveType.Source);
		}
	}
	//	정렬
	void OnSetSort(Dictionary<string, object> _dic)
	{
		// Returns early when both the sort type and the direction are unchanged. Otherwise it
		// stores them and the label text id, and Relode rebuilds the lists, which also drops the
		// selection.
		if((int)_dic["SortType"] == (int)srotEquipType && equipisHigh == (bool)_dic["isHigh"]) return;

		srotEquipType 		= (SYSortUtility.SortType)(int)	_dic["SortType"];
		equipisHigh 		= (bool)_dic["isHigh"];

		sortTextNum			= int.Parse(_dic["TextNum"].ToString());

		labelSortText.text = Define.GetSYServerText(sortTextNum);


		Relode();
	}
	/// <summary>
	/// Builds the option table for the sort popup. The keys are server text ids and the values are
	/// the sort type each one selects, with several types listed under two ids. This popup's game
	/// object goes under targetObject.
	/// </summary>
	void OnSortClick()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();

		dic.Add("targetObject"			, base.gameObject);


		Dictionary<string, object> dicSort = new Dictionary<string, object>();

		dicSort.Add("95001"					, SYSortUtility.SortType.GetItem);
		dicSort.Add("95002"					, SYSortUtility.SortType.WeaponType);
		dicSort.Add("95003"					, SYSortUtility.SortType.Rair);
		dicSort.Add("95004"					, SYSortUtility.SortType.Rair);
		dicSort.Add("95005"					, SYSortUtility.SortType.Level);
		dicSort.Add("95006"					, SYSortUtility.SortType.Level);
		dicSort.Add("95007"					, SYSortUtility.SortType.Attack);
		dicSort.Add("95008"					, SYSortUtility.SortType.Attack);
		dicSort.Add("95009"					, SYSortUtility.SortType.SkillLevel);
		dicSort.Add("95010"					, SYSortUtility.SortType.SkillLevel);
		dicSort.Add("95011"					, SYSortUtility.SortType.Attribute);



		dic.Add("dicSort"					, dicSort);


		SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort, dic);

	}
	void OnResetClick()
	{
		TabEvolveChange(eEvolveType.Main);
	}

	/// <summary>
	/// Checks run in order: enough gold, all materials owned, and current level at the current
	/// grade cap. The first failure shows its popup and nothing is sent. Only when all three pass
	/// is equipment_evolution requested with the item's idx, and the answer goes to resultEnchant.
	/// </summary>
	public override void OnOkClick()
	{
		if(costGold > userGold)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(41633));
			popup.addDoneButton(Define.GetSYServerText(41628));
			return;
		}

		if(!evlve)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(41634));
			popup.addDoneButton(Define.GetSYServerText(41628));
			return;
		}

		EquipUIInfo equipInfo = smithyEquipSlotList[mainEquipIndex];

		int equipLvMax = equipInfo.maxLevel[equipInfo.grade.ToString()];

		if(equipInfo.level < equipLvMax)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(41629));
			popup.addDoneButton(Define.GetSYServerText(41628));

			return;
		}

		WebObject web = new WebObject();
		web.WebEvent +=  new WebObject.WebDelegate(resultEnchant);
		web.setParam("command", "equipment_evolution");
		web.setParam("item_idx", smithyEquipSlotList[mainEquipIndex].idx);

		WebConnector.Instance.request(web);

	}

	/// <summary>
	/// Parses state from the response. On OK it passes the results, the evolved EquipUIInfo under
	/// the key mainEquipIndex, and the used items to the evolve effect, stores the returned gold
	/// and calls the base OnOkClick. Any other state does nothing here.
	/// </summary>
	public void resultEnchant(Dictionary<string, object> result)
	{
		int  state = int.Parse((string)result["state"]);

		if(state == (int)SYDefine.eRESULT.OK)
		{
			Dictionary<string, object> dataContainer = new Dictionary<string, object>();

			dataContainer.Add("results", result["results"]);
			dataContainer.Add("mainEquipIndex", smithyEquipSlotList[mainEquipIndex]);
			dataContainer.Add("used_items",result["used_items"]);

			SYEffectManager.Instance.pushEffect(Effect_Index.Smithy_EquipEvolve, dataContainer);

			SYGameDataManager.Instance.setUserInfo("gold", result["gold"].ToString());
			base.OnOkClick();
		}
	}
}

/// <summary>
/// Same flow as PopupEquipEvolveUI, but the slots are EquipUIInfoSlot_Smithy data handed in rows to
/// a ScrollableAreaUIInfo, so a selection change must redraw the affected row through
/// UpdateScrollEquip.
/// </summary>
public class PopupEquipEvolveUI_1 : SYLayer_Popup
{
	public enum eEvolveType
	{
		None,
		Main,
		Source,
	}
	/// <summary>
	/// Slots per row, used both to build rows and to find the row of a flat index.
	/// </summary>
	const int slotWidth = 5;

	public ScrollableAreaUIInfo scrollUI;
	public UILabel labelItemCount;
	public TabButton buttonEquip;
	public TabButton buttonItem;

	public UILabel labelSortText;

	public ItemSmithyEquipInfo equipEnchant;

	public List<ItemSlotUIInfo>		spriteMaterialList	= new List<ItemSlotUIInfo>();
	public GameObject				objEquipMain;

	public UISprite spriteGrade;
	public UILabel labelLv;
	public UILabel labelLvNew;
	public UILabel labelLvMax;

	public GameObject objSoureItem;
	public UILabel labelGold;
	public UILabel labelGoldCost;
	public UIScaleButton buttonOk;


	int inventoryCountEquipments = 100;
	int userGold;
	int costGold;

	List<EquipUIInfo> smithyEquipSlotList = new List<EquipUIInfo>();
	List<EquipUIInfoSlot_Smithy> smithyEquipList = new List<EquipUIInfoSlot_Smithy>();

	bool evlve;
	bool isMaxLevel;

	SYSortUtility.SortType srotEquipType;
	bool equipisHigh;
	int sortTextNum;

	public List<SlotAction> slotActionList = new List<SlotAction>();
	public GameObject BaseEquipLevel;
	public GameObject BaseEquipNot;
	eEvolveType evolveType = eEvolveType.None;

	void StartAction()
	{
		for(int i =0; i< slotActionList.Count; i++)
		{
			slotActionList[i].spriteFrameBox1.gameObject.SetActive(true);
			slotActionList[i].StartAction(i);
		}
	}
	/// <summary>
	/// Redraws the row holding _index. Index 7 gives row 1 and indices 5 to 9, keeping only those
	/// below smithyEquipList.Count, so a last row with two items sends two.
	/// </summary>
	void UpdateScrollEquip(int _index)
	{
		int lstartIndex = _index/slotWidth;

		ArrayList _array= new ArrayList();

		for(int i = 0; i<slotWidth; i++ )
		{
			int lindex = lstartIndex*slotWidth+i;
			
			if(smithyEquipList.Count>lindex)
				_array.Add(smithyEquipList[lindex]);
		}

		scrollUI.UpdateInfoList(lstartIndex, _array);
	}
	void EndAction()
	{
		for(int i =0; i< slotActionList.Count; i++)
		{
			slotActionList[i].spriteFrameBox1.gameObject.SetActive(false);
		}
	}
	int mainEquipIndex = -1;
	void Update()
	{
		if(mainEquipIndex == -1)
		{
			for(int i =0; i< slotActionList.Count; i++)
			{
				slotActionList[i].UpdateAction();
			}
				
		}
	}

	/// <summary>
	/// Same order rules as the other class: capacity and sorted data must exist before
	/// SetEquipItemList builds the rows.
	/// </summary>
	public override void init()
	{
		buttonEquip.SetIconName( "icon_tap_arm_off",		"icon_tap_arm_on");
		buttonItem.SetIconName( "icon_tap_mate_off",		"icon_tap_mate_on");


		initSortButton();
		initUserInfo();
		SetEquipInfoList();
		SetEquipItemList();

		equipEnchant.init(gameObject, false);
		

		for(int i = 0; i<spriteMaterialList.Count; i++)
		{
			spriteMaterialList[i].SetItemInfo(null);
		}

		TabEvolveChange(eEvolveType.Main);

		SetMainEquip();
		StartAction ();
		if (BaseEquipNot != null)
		{
			BaseEquipNot.SetActive(false);
		}

		TabEvolveChange (eEvolveType.Main);

		base.init();
	}

	public override void initUI ()
	{
	}
	/// <summary>
	/// There is no scroll clear here, because SetEquipItemList re-inits the scroll area itself.
	/// mainEquipIndex is reset after the rebuild, which drops any selection restored during it.
	/// </summary>
	public void Relode()
	{
		SetEquipInfoList();
		SetEquipItemList();
		mainEquipIndex = -1;
		StartAction();
		equipEnchant.init(gameObject, false);
		
		for(int i = 0; i<spriteMaterialList.Count; i++)
		{
			spriteMaterialList[i].SetItemInfo(null);
		}
		SetMainEquip();
	}

	void initSortButton()
	{

		srotEquipType = SYSortUtility.SortType.GetItem;
		equipisHigh = true;
		sortTextNum = 95001;
		
		labelSortText.text = Define.GetSYServerText(sortTextNum);
	}
	void initUserInfo()
	{		
		Dictionary<string, object> temp = SYGameDataManager.Instance.getUserInfo();

		inventoryCountEquipments = int.Parse(temp["inventory_count_equipments"].ToString());

		userGold = int.Parse(temp["gold"].ToString());

	}

	void SetEquipInfoList()
	{
		smithyEquipSlotList.Clear();
		
		ArrayList tempArray = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, srotEquipType, equipisHigh);
		
		foreach (object item in tempArray)
		{
			EquipUIInfo size= new EquipUIInfo((Dictionary<string,object>)item);
			if (size.itemType.CompareTo("ACCESSORY") != 0)
				smithyEquipSlotList.Add(size);
			
		}
	}
	
	/// <summary>
	/// Builds one ArrayList per row, with the row count taken from capacity, so rows past the owned
	/// equipment stay empty. With 7 items and capacity 100 there are 20 rows: five slots, then two,
	/// then 18 empty rows.
	/// </summary>
	void SetEquipItemList()
	{
		smithyEquipList.Clear();
		
		scrollUI.init("popup", "ItemSmithyEquipList_1");

		int lrowCount = inventoryCountEquipments/slotWidth;
		int _indexEquip = -1;

		// If the info panel still holds an item, its idx is matched against the rebuilt list to
		// restore the selection at its new sorted position.
		if(equipEnchant.getSmithyItemSlot != null)
			_indexEquip = equipEnchant.getSmithyItemSlot.idx;

		List<object> _array = new List<object>();
		for(int i=0; i<lrowCount; i++)
		{
			ArrayList _slotArray = new ArrayList();
			for(int j=0; j<slotWidth; j++)
			{
				int lindex = i*slotWidth+j;
				if(smithyEquipSlotList.Count > lindex)
				{
					smithyEquipList.Add(new EquipUIInfoSlot_Smithy(lindex,  smithyEquipSlotList[lindex]));
					if(smithyEquipSlotList[lindex].idx == _indexEquip)
					{
						mainEquipIndex = lindex;
						smithyEquipList[lindex].SetSelect(true);
					}
					
					// The slot just added is flagged for evolution and placed in the current row.
					smithyEquipList[smithyEquipList.Count-1].evolve = true;
					_slotArray.Add(smithyEquipList[smithyEquipList.Count-1]);
				}
			}
			_array.Add(_slotArray);
		}
		scrollUI.ResetScrollInfo(_array, gameObject);
	}
	void TabEvolveChange(eEvolveType _evolveType)
	{
		if (evolveType == _evolveType)
			return;

		evolveType = _evolveType;

		switch(evolveType)
		{
			case eEvolveType.Main:
			{

				labelItemCount.text = Define.GetSYServerText(41208, smithyEquipSlotList.Count.ToString(), inventoryCountEquipments.ToString());

				objEquipMain.SetActive(true);
				objSoureItem.SetActive(false);			
			}
			break;
			case eEvolveType.Source:
			{
				objEquipMain.SetActive(false);
				objSoureItem.SetActive(true);
				labelGold.text = userGold.ToString("###,##0");
			}
			break;
		}


	}
	void SetMainEquip()
	{
		isMaxLevel = false;
		BaseEquipNot.SetActive (false);
		BaseEquipLevel.SetActive (true);
		if(mainEquipIndex > -1)
		{
			EquipUIInfo equipInfo = smithyEquipSlotList[mainEquipIndex];

			equipEnchant.SetItemInfo(mainEquipIndex, equipInfo);

			spriteGrade.gameObject.SetActive(true);
			spriteGrade.spriteName = DefineIcon.GetRarityIcon((DefineItem.eRarity)equipInfo.rarity);
			spriteGrade.MakePixelPerfect();

			int equipGrade = equipInfo.grade;

			int equipLvMax = equipInfo.maxLevel[equipGrade.ToString()];

			labelLvMax.text = equipLvMax.ToString();
			labelLv.text = ((equipInfo.level < equipLvMax) ? "[ff1919]" : string.Empty) + equipInfo.level.ToString();	

			if(equipGrade < smithyEquipSlotList[mainEquipIndex].maxLevel.Count)
			{
				if(smithyEquipSlotList[mainEquipIndex].maxLevel[(equipGrade+1).ToString()] != 0)
				{
					labelLvNew.text = smithyEquipSlotList[mainEquipIndex].maxLevel[(equipGrade + 1).ToString()].ToString();

					Dictionary<string, object> dicStuffList = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("equipment_evolution_stuff_list");
					List<string> strMaterialList = new List<string>();

					costGold = 0;

					foreach(KeyValuePair<string, object> _pair in dicStuffList)
					{
						Dictionary<string, object>dic1 = (Dictionary<string, object>)_pair.Value;

						int lrarity = int.Parse(dic1["rarity"].ToString());
						int lelement = int.Parse(dic1["element"].ToString());

						costGold = int.Parse(dic1["gold"].ToString());

						if(smithyEquipSlotList[mainEquipIndex].rarity == lrarity && 
						   smithyEquipSlotList[mainEquipIndex].element == lelement)
						{
							ArrayList _materialList = (ArrayList)dic1["material"];

							foreach(object item in _materialList)
							{
								strMaterialList.Add(item.ToString());
							}
							break;
						}
					}

					labelGoldCost.text = ((userGold < costGold) ? "[ff1919]" : string.Empty) + costGold.ToString("###,##0");
					evlve = true;

					Dictionary<string , int> stuffCount = new Dictionary<string, int>();

					for(int i = 0; i < spriteMaterialList.Count; i ++)
					{
						if(i < strMaterialList.Count)
						{
							string itemName = strMaterialList[i];

							if(stuffCount.ContainsKey(itemName))
								stuffCount[itemName]  += 1;
							else
								stuffCount[itemName]  = 1;
							
							int itemNum = stuffCount[itemName];
							
							int owndItemCount = SYGameDataManager.Instance.getItemCount(strMaterialList[i]);

							if(evlve)
							{
								evlve = owndItemCount < itemNum ? false : true;
							}
							
							spriteMaterialList[i].SetSprite(strMaterialList[i], owndItemCount >= itemNum);
						}
						else
						{
							spriteMaterialList[i].SetItemInfo(null);
						}
					}
				}else
				{
					isMaxLevel =true;
					BaseEquipNot.SetActive(true);
					BaseEquipLevel.SetActive (false);
				}
			}else
			{
				isMaxLevel =true;
				BaseEquipNot.SetActive(true);
				BaseEquipLevel.SetActive (false);
			}


		}else
		{
			labelLv.text = "??";
			spriteGrade.gameObject.SetActive(false);
			
			labelLvMax.text = "??";
			labelLvNew.text = "??";
			
			evlve = false;
		}
	}

	/// <summary>
	/// Clicking the selected slot again toggles it off: the info panel is cleared and
	/// OnMainEquipClick resets the state. Otherwise the old slot is deselected and its row redrawn,
	/// the new data slot is marked selected, and its row is redrawn so the widget shows it. Clicks
	/// in the Source tab are ignored.
	/// </summary>
	void OnEquipClick(GameObject _obj)
	{		
		ItemEquipSlot temp = _obj.GetComponent<ItemEquipSlot>();
		
		if(evolveType == eEvolveType.Main)
		{
			if(temp.GetIndex() == mainEquipIndex)
			{
				equipEnchant.SetItemInfo(-1, null);
				OnMainEquipClick(mainEquipIndex);
				return;
			}


			if(mainEquipIndex > -1)
			{
				smithyEquipList[mainEquipIndex].SetSelect(false);
				UpdateScrollEquip(mainEquipIndex);
			}

			mainEquipIndex = temp.GetIndex();
			EndAction();
			smithyEquipList[mainEquipIndex].SetSelect(true);

			UpdateScrollEquip(mainEquipIndex);
			
			SetMainEquip();
		}

	}

	/// <summary>
	/// Deselects and redraws before clearing mainEquipIndex, because UpdateScrollEquip needs the
	/// old index to find the row.
	/// </summary>
	void OnMainEquipClick(int _index)
	{
		smithyEquipList[mainEquipIndex].SetSelect(false);
		UpdateScrollEquip(mainEquipIndex);
		
		mainEquipIndex = -1;
		StartAction();
		SetMainEquip();
	}
	void OnSelectSourceClick()
	{
		if(mainEquipIndex < 0)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(41635));
			popup.addDoneButton(Define.GetSYServerText(41628));
			return;
		}

		if(isMaxLevel)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(41627));
			popup.addDoneButton(Define.GetSYServerText(41628));
		}else
		{
			TabEvolveChange(eEvolveType.Source);
		}
	}
	//	정렬
	void OnSetSort(Dictionary<string, object> _dic)
	{
		// Unlike the other class, only the lists are rebuilt here, so SetEquipItemList can carry
		// the selection over through the info panel's item idx.
		if((int)_dic["SortType"] == (int)srotEquipType && equipisHigh == (bool)_dic["isHigh"]) return;

		srotEquipType 		= (SYSortUtility.SortType)(int)	_dic["SortType"];
		equipisHigh 		= (bool)_dic["isHigh"];

		sortTextNum			= int.Parse(_dic["TextNum"].ToString());

		labelSortText.text = Define.GetSYServerText(sortTextNum);


		SetEquipInfoList();
		SetEquipItemList();
	}
	void OnSortClick()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();

		dic.Add("targetObject"			, base.gameObject);


		Dictionary<string, object> dicSort = new Dictionary<string, object>();

		dicSort.Add("95001"					, SYSortUtility.SortType.GetItem);
		dicSort.Add("95002"					, SYSortUtility.SortType.WeaponType);
		dicSort.Add("95003"					, SYSortUtility.SortType.Rair);
		dicSort.Add("95004"					, SYSortUtility.SortType.Rair);
		dicSort.Add("95005"					, SYSortUtility.SortType.Level);
		dicSort.Add("95006"					, SYSortUtility.SortType.Level);
		dicSort.Add("95007"					, SYSortUtility.SortType.Attack);
		dicSort.Add("95008"					, SYSortUtility.SortType.Attack);
		dicSort.Add("95009"					, SYSortUtility.SortType.SkillLevel);
		dicSort.Add("95010"					, SYSortUtility.SortType.SkillLevel);
		dicSort.Add("95011"					, SYSortUtility.SortType.Attribute);



		dic.Add("dicSort"					, dicSort);

		
		SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort, dic);

	}
	void OnResetClick()
	{
		TabEvolveChange(eEvolveType.Main);
	}

	/// <summary>
	/// Same three checks as the other class (gold, materials, and level at the current cap) before
	/// the equipment_evolution request.
	/// </summary>
	public override void OnOkClick()
	{
		if(costGold > userGold)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(41633));
			popup.addDoneButton(Define.GetSYServerText(41628));
			return;
		}

		if(!evlve)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(41634));
			popup.addDoneButton(Define.GetSYServerText(41628));
			return;
		}

		EquipUIInfo equipInfo = smithyEquipSlotList[mainEquipIndex];

		int equipLvMax = equipInfo.maxLevel[equipInfo.grade.ToString()];
		
		if(equipInfo.level < equipLvMax)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(41629));
			popup.addDoneButton(Define.GetSYServerText(41628));
			
			return;
		}

		WebObject web = new WebObject();
		web.WebEvent +=  new WebObject.WebDelegate(resultEnchant);
		web.setParam("command", "equipment_evolution");
		web.setParam("item_idx", smithyEquipSlotList[mainEquipIndex].idx);

		WebConnector.Instance.request(web);

	}

	/// <summary>
	/// Same result handling as the other class: on OK it plays the evolve effect, stores the new
	/// gold and calls the base OK handler.
	/// </summary>
	public void resultEnchant(Dictionary<string, object> result)
	{
		int  state = int.Parse((string)result["state"]);
		
		if(state == (int)SYDefine.eRESULT.OK)
		{
			Dictionary<string, object> dataContainer = new Dictionary<string, object>();
			
			dataContainer.Add("results", result["results"]);
			dataContainer.Add("mainEquipIndex", smithyEquipSlotList[mainEquipIndex]);
			dataContainer.Add("used_items",result["used_items"]);
			
			SYEffectManager.Instance.pushEffect(Effect_Index.Smithy_EquipEvolve, dataContainer);
			
			SYGameDataManager.Instance.setUserInfo("gold", result["gold"].ToString());			
			base.OnOkClick();
		}
	}
}
