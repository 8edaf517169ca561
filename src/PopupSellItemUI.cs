/*
 * Drives a sell popup with two inventory tabs (equipment and materials) and two modes: single
 * sell, and mass sell into the massSlot entries. init sets default sort orders, loads user data
 * through initEquip, initItem and initMass, then picks the equipment tab and single-sell mode.
 * Clicks on list slots, tabs, sort choices and the sell button update shared state: the selected
 * index fields, the material count, the mass slots and labelGoldCost. A sale first checks that
 * current gold plus the sale total stays below the settings gold value, then sends a WebObject
 * request; its result handler updates stored data and calls Relode to rebuild the lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupSellItemUI : SYLayer_Popup {

	//스크롤 UI
	public ScrollUI scrollUI;

	//메인UI
	public TabButton buttonEquip;
	public TabButton buttonItem;

	public GameObject buttonSellType;
	public UILabel labelSellType;
	public UILabel labelEx;

	//소비금
	public UILabel labelCostText;
	public UILabel labelButtonSell;
	public UILabel labelGoldText;
	public GameObject objMass;
	public UILabel labelGoldCost;
	//존재하지 않을 때
	public UILabel labelSortText;
	public GameObject objChara;
	public UILabel labelCharaText;

	//인벤타입
	public enum eInvenType{
		None,
		Equip,
		Item,
	};
	/// <summary>
	/// Stays None until init calls TabChangeInven. That method returns early when the tab is
	/// already current, so this starting value lets the first switch to Equip run its full setup.
	/// </summary>
	private eInvenType invenType = eInvenType.None;

	//판매타입
	public enum eSellType{
		None,
		Sell,
		Mass,
	};
	/// <summary>
	/// OnSellTypelClick flips this between Sell and Mass, and every tab and click handler branches
	/// on it.
	/// </summary>
	private eSellType sellType = eSellType.None;

	//장착슬롯
	//정렬타입
	private SYSortUtility.SortType srotEquipType;

	//정렬의 정렬타입(올림,내림)
	private bool equipisHigh;
	/// <summary>
	/// Server text id shown on labelSortText for the current equipment sort. srotEquipType and
	/// equipisHigh hold the sort key and direction that SetEquipInfoList uses, and OnSetSort
	/// changes all three before reloading.
	/// </summary>
	private int sortTextEquipNum;

	//스크롤의 슬롯타입
	private List<EquipUIInfo> smithyEquipSlotList = new List<EquipUIInfo>();
	/// <summary>
	/// Display slots taken from every scroll row, in row order. Index i here shows entry i of
	/// smithyEquipSlotList, the sorted equipment data.
	/// </summary>
	private List<ItemSmithyEquip> smithyEquipList = new List<ItemSmithyEquip>();
	/// <summary>
	/// Index of the equipment selected for single sell, or -1 when none is selected.
	/// </summary>
	private int mainEquipIndex = -1;
	/// <summary>
	/// Equipment capacity. initEquip overwrites it from user info, and it sets both the shown
	/// capacity and the number of scroll rows.
	/// </summary>
	private int inventoryCountEquipments = 100;

	public GameObject objEquipInfo;
	public UILabel labelEuipCount;
	public ItemSmithyEquipInfo equipEnchant;

	public UILabel labelAddEffect;
	public UILabel labelSkill;

	//아이템슬롯
	//정렬타입
	private SYSortUtility.SortType srotItemType;
	//정렬의 정렬타입(올림,내림)
	private bool itemisHigh;
	private int sortTextItemNum;

	//스크롤의 슬롯타입
	private List<ItemUIInfo> smithyItemSlotList = new List<ItemUIInfo>();
	/// <summary>
	/// Display slots for materials; index i shows entry i of smithyItemSlotList.
	/// </summary>
	private List<ItemSmithyItem> smithyItemList = new List<ItemSmithyItem>();
	private int mainItemIndex = -1;
	/// <summary>
	/// Quantity of the selected material to sell. OnLeftClick and OnRightClick keep it between 1
	/// and the material's amount.
	/// </summary>
	private int mainItemCount = 0;
	/// <summary>
	/// Unit price of the selected material. It is multiplied by mainItemCount for the shown total
	/// and for the gold check.
	/// </summary>
	private int mainItemSellPrice = 0;

	public GameObject objItemInfo;
	public ItemSmithyItemInfo itemSlotInfo;
	public UILabel labelDescription;
	public UILabel labelItemCount;

	//대량판매슬롯
	public List<ItemSmithySource> massSlot = new List<ItemSmithySource>();

	//init
	public override void init() {
		// The sort defaults must be set before initEquip and initItem run, because both sort their
		// lists with these values.
		buttonEquip.SetIconName("icon_tap_arm_off","icon_tap_arm_on");
		buttonItem.SetIconName("icon_tap_mate_off","icon_tap_mate_on");

		labelGoldCost.text = string.Empty;
		scrollUI.Clear();

		smithyEquipList.Clear();
		smithyItemList.Clear();

		srotItemType = SYSortUtility.SortType.ItemType;
		itemisHigh = true;
		sortTextItemNum = 95002;
		srotEquipType = SYSortUtility.SortType.GetItem;
		equipisHigh = true;
		sortTextEquipNum= 95001;
		labelSortText.text = Define.GetSYServerText(sortTextEquipNum);

		initEquip();
		initItem();
		initMass();

		// sellType is still None here, so TabChangeInven takes its non-Sell branch and calls
		// SetMass, which does nothing while both selected indexes are -1. Setting Sell afterwards
		// and calling TabChangeSell then shows the single-sell panels.
		TabChangeInven(eInvenType.Equip);

  	sellType = eSellType.Sell;
		TabChangeSell();

		base.init();
	}

	/// <summary>
	/// A null text hides the character message object; any other text shows the object with that
	/// text.
	/// </summary>
	private void SetCharaText(string _text){
		if(_text == null){
			objChara.SetActive(false);
		}else{
			objChara.SetActive(true);
			labelCharaText.text = _text;
		}
	}

	public override void initUI() {
	}

	/// <summary>
	/// Rebuilds the popup after a sale or an empty mass request without changing the tab or mode.
	/// It re-reads user data, re-sorts both lists, reapplies the mode panels through TabChangeSell,
	/// then refills the scroll for the current tab. Unlike TabChangeInven, it leaves the sort label
	/// and the sell type button as they are.
	/// </summary>
	private void Relode(){
		initEquip();
		initItem();
		initMass();

		labelGoldCost.text = string.Empty;

		TabChangeSell();

		scrollUI.Clear();

		switch(invenType){
		case eInvenType.Equip:
			SetButtonDisable(true , false);

			labelEuipCount.gameObject.SetActive(true);
			objItemInfo.SetActive(false);
			labelEuipCount.gameObject.SetActive(true);
			// The two arguments are the number of owned equipment entries and the capacity.
			labelEuipCount.text = Define.GetSYServerText(41208 , smithyEquipSlotList.Count.ToString()  , inventoryCountEquipments.ToString());
			SetEquipSlotList();
			if(sellType == eSellType.Sell){
				objEquipInfo.SetActive(true);
				labelGoldText.text = Define.GetSYServerText(46023);
			}else{
				SetMass();
			}
			break;

		case eInvenType.Item:
			SetButtonDisable(false , true);

			objEquipInfo.SetActive(false);
			labelEuipCount.gameObject.SetActive(false);
			SetItemSlotList();
			if(sellType == eSellType.Sell){
				objItemInfo.SetActive(true);
				labelGoldText.text = Define.GetSYServerText(46038);
			}else{
				SetMass();
			}
			break;
		}
	}

	//탭 체인지 onTab
	private void TabChangeInven(eInvenType _invenType){

		// Choosing the tab already shown does nothing, so the current selection stays.
		if(invenType == _invenType){
			return;
		}

		invenType = _invenType;

		// Old selections are dropped because the scroll rows and the slot objects that the indexes
		// point into are rebuilt for the new tab.
		scrollUI.Clear();

		smithyEquipList.Clear();
		smithyItemList.Clear();

		mainEquipIndex = -1;
		mainItemIndex = -1;

		labelEx.gameObject.SetActive(false);

		switch(invenType){
		case eInvenType.Equip:
			SetButtonDisable(true , false);
			objItemInfo.SetActive(false);
			labelEuipCount.gameObject.SetActive(true);
			labelEuipCount.text = Define.GetSYServerText(41208 , smithyEquipSlotList.Count.ToString()  , inventoryCountEquipments.ToString());
			SetEquipSlotList();
			if(sellType == eSellType.Sell){
				objEquipInfo.SetActive(true);
				labelGoldText.text = Define.GetSYServerText(46023);
			}else{
				SetMass();
			}
			labelSortText.text = Define.GetSYServerText(sortTextEquipNum);
			buttonSellType.gameObject.SetActive(true);
			break;

		case eInvenType.Item:
			SetButtonDisable(false , true);

			objEquipInfo.SetActive(false);
			labelEuipCount.gameObject.SetActive(false);
			SetItemSlotList();
			if(sellType == eSellType.Sell){
				objItemInfo.SetActive(true);
				labelGoldText.text = Define.GetSYServerText(46038);
			}else{
				SetMass();
			}
			labelItemCount.text = string.Empty;
			labelSortText.text = Define.GetSYServerText(sortTextItemNum);
			// The mass toggle button is hidden on the materials tab, so mass mode can only be
			// entered from the equipment tab.
			buttonSellType.gameObject.SetActive(false);
			break;
		}

		labelGoldCost.text = "0";
	}

	//버튼 활성화
	private void SetButtonDisable(bool _equip, bool _item){
		// The button of the tab being shown gets true and the other gets false.
		buttonEquip.SetDisable(_equip);
		buttonItem.SetDisable(_item);

	}

	//판매,제련,강화에따른 ui설정
	private void TabChangeSell(){
		// Sell mode empties the mass slots and shows the single-sell panel for the current tab.
		// Mass mode clears any single selection through SetMass and shows the mass panel instead.
		// Both paths end with the total set to "0".
		switch(sellType){
		case eSellType.Sell:
			objMass.SetActive(false);

			if(invenType == eInvenType.Equip){
				objEquipInfo.SetActive(true);
				objItemInfo.SetActive(false);
				SetEquipSlotList();
			}else{
				objEquipInfo.SetActive(false);
				objItemInfo.SetActive(true);
				SetItemSlotList();
			}

			// Leaving mass mode clears every mass slot, so equipment queued for a mass sale is not
			// kept.
			for(int i=0;i<massSlot.Count;i++){
				massSlot[i].SetEquipInfo(-1,null);
			}

			labelSellType.text = Define.GetSYServerText(46012);
			// The "[ff0000]" prefix is an NGUI colour tag that draws labelEx in red. The label
			// stays hidden until equipment with rarity 21 or more is selected or queued.
			labelEx.text = "[ff0000]"+Define.GetSYServerText(46019);
			labelCostText.text = Define.GetSYServerText(46020);
			labelButtonSell.text = Define.GetSYServerText(46023);
			labelEx.gameObject.SetActive(false);
			break;

		case eSellType.Mass:

			SetMass();

			objMass.SetActive(true);
			objEquipInfo.SetActive(false);
			objItemInfo.SetActive(false);

			labelSellType.text = Define.GetSYServerText(46013);
			labelEx.text = "[ff0000]"+Define.GetSYServerText(46037);
			labelEx.gameObject.SetActive(false);
			labelCostText.text = Define.GetSYServerText(46038);
			labelButtonSell.text = Define.GetSYServerText(46041);
			break;

		}

		labelGoldCost.text = "0";
	}



#region 제련강화 UI 수정

	//장비아이템 tabClick
	private void OnEquipTabClick(UIButtonImage.eButtonState _state){
		// The tab changes only when OnButton returns true for this button state.
		if(buttonEquip.OnButton(_state)){
			TabChangeInven(eInvenType.Equip);
		}
	}

	//재료아이템 tabClick
	public void OnItemTabClick(UIButtonImage.eButtonState _state){
		// Material tab clicks are ignored during mass sell, because mass slots are filled from the
		// equipment list.
		if(sellType == eSellType.Mass){
			return;
		}

		if(buttonItem.OnButton(_state)){
			TabChangeInven(eInvenType.Item);
		}
	}

	//판매 버튼 클릭
	private void OnSellTypelClick(){
		// Each click flips between the two modes and reapplies the panels.
		sellType = (sellType == eSellType.Sell) ? eSellType.Mass : eSellType.Sell;

		TabChangeSell();

	}

	//판매 버튼 클릭
	private void OnSellClick(){
		// When current gold has already reached the settings gold value, only a message popup is
		// shown. Otherwise the sale for the current mode and tab runs.
		SettingsUIInfo settingInfo = new SettingsUIInfo((Dictionary<string, object>)(SYGameInfoManager.Instance.getData("settings")));
		int gold = int.Parse(SYGameDataManager.Instance.getUserInfo("gold"));

		if(gold >= settingInfo.gold){
			PopupCommon popup = PopupCommon.show();

			popup.setTitle(Define.GetSYServerText(97017));
			popup.setMessage(Define.GetSYServerText(46046));
			popup.addDoneButton(Define.GetSYServerText(46048), null);
		}else{
			sellItem();
		}
	}

	/// <summary>
	/// Passes straight to sellItem.
	/// </summary>
	private void responseSellBtnYes(PopupCommon popup){
		sellItem();
	}

	/// <summary>
	/// Mass mode goes to OnMass; Sell mode goes to the handler for the current tab.
	/// </summary>
	private void sellItem(){
		if(sellType == eSellType.Sell){
			switch(invenType){
			case eInvenType.Equip:
				OnSellEuqip();
				break;
			case eInvenType.Item:
				OnSellItem();
				break;
			}
		}else{
			OnMass();
		}
	}

	//정렬 세팅 팝업으로부터 받은 정렬 세팅값
	private void OnSetSort(Dictionary<string,object> _dic){
		// Expects the keys SortType, isHigh and TextNum. If the sort key and direction match the
		// current ones, it returns without reloading. Otherwise it stores the new values and label
		// text and calls Relode, which re-sorts both lists.
		if(invenType == eInvenType.Equip){
			if((SYSortUtility.SortType)_dic["SortType"] == srotEquipType
				&& equipisHigh == (bool)_dic["isHigh"]){
				return;
			}
			srotEquipType = (SYSortUtility.SortType)_dic["SortType"];
			equipisHigh = (bool)_dic["isHigh"];
			sortTextEquipNum = int.Parse(_dic["TextNum"].ToString());
			labelSortText.text = Define.GetSYServerText(sortTextEquipNum);
		}else{
			if((SYSortUtility.SortType)_dic["SortType"] == srotItemType
				&& itemisHigh == (bool)_dic["isHigh"]){
				return;
			}

			srotItemType = (SYSortUtility.SortType)_dic["SortType"];
			itemisHigh = (bool)_dic["isHigh"];
			sortTextItemNum = int.Parse(_dic["TextNum"].ToString());
			labelSortText.text = Define.GetSYServerText(sortTextItemNum);
		}
		Relode();
	}

	//정렬 click
	private void OnSortClick(){
		// The sort popup receives this object as targetObject, plus dicSort, which maps a server
		// text id string to a sort type for the current tab. Several ids share one sort type, for
		// example 95003 and 95004 both map to Rair.
		Dictionary<string,object> dic = new Dictionary<string, object>();
		dic.Add("targetObject",this.gameObject);

		Dictionary<string,object> sortDic = new Dictionary<string, object>();

		if(invenType == eInvenType.Equip){
			sortDic.Add("95001" , SYSortUtility.SortType.GetItem);
			sortDic.Add("95002" , SYSortUtility.SortType.WeaponType);
			sortDic.Add("95003" , SYSortUtility.SortType.Rair);
			sortDic.Add("95004" , SYSortUtility.SortType.Rair);
			sortDic.Add("95005" , SYSortUtility.SortType.Level);
			sortDic.Add("95006" , SYSortUtility.SortType.Level);
			sortDic.Add("95007" , SYSortUtility.SortType.Attack);
			sortDic.Add("95008" , SYSortUtility.SortType.Attack);
			sortDic.Add("95009" , SYSortUtility.SortType.SkillLevel);
			sortDic.Add("95010" , SYSortUtility.SortType.SkillLevel);
			sortDic.Add("95011" , SYSortUtility.SortType.Attribute);
		}else{
			sortDic.Add("95002" , SYSortUtility.SortType.ItemType);
			sortDic.Add("95003" , SYSortUtility.SortType.Rair);
			sortDic.Add("95004" , SYSortUtility.SortType.Rair);
			sortDic.Add("95012" , SYSortUtility.SortType.Amount);
		}
		dic.Add("dicSort" , sortDic);


		SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort , dic);
	}

#endregion

#region 장비아이템 스크롤

	//장비아이템 유저정보 초기화
	private void initEquip() {
		// The capacity is parsed from the string form of the user info value, so a missing key or
		// a non-numeric value throws.
		Dictionary<string, object> myInfo = SYGameDataManager.Instance.getUserInfo();
		inventoryCountEquipments = int.Parse(myInfo["inventory_count_equipments"].ToString());

		labelAddEffect.gameObject.SetActive(false);
		labelSkill.gameObject.SetActive(false);

		equipEnchant.init(this.gameObject , true);

		SetEquipInfoList();
	}

	//유저정보에서 장비리스트 정렬하여 배열로 저장
	private void SetEquipInfoList(){
		smithyEquipSlotList.Clear();

		// Sorts the character's equipment with the current equipment sort key and direction, and
		// wraps each returned dictionary in an EquipUIInfo.
		ArrayList _list = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo , srotEquipType, equipisHigh);

		foreach(object info in _list){
			EquipUIInfo equipUIInfo = new EquipUIInfo((Dictionary<string , object>)info);
			smithyEquipSlotList.Add(equipUIInfo);
		}
	}

	//장비리스트 스크롤에 추가
	private void SetEquipSlotList(){
		scrollUI.Clear();
		smithyEquipList.Clear();

		//스크롤에 칸수추가
		int _count = inventoryCountEquipments / 5;

		// The row count is capacity divided by 5 with the remainder dropped: a capacity of 100
		// gives 20 rows, and 103 also gives 20.
		for(int i=0;i<_count;i++){
			GameObject _obj = SYResourceManager.loadAssetResourcesGameObject("popup" ,"ItemSmithyEquipList");
			scrollUI.AddDragItem(_obj);
			ItemSmithyEquipList obj = _obj.GetComponent<ItemSmithyEquipList>();
			obj.init(this.gameObject);
			for(int ii=0;ii<obj.itemList.Count;ii++){
				smithyEquipList.Add(obj.itemList[ii]);
			}
		}

		// Each display slot i gets equipment i, or null past the end of the sorted list, so unused
		// capacity shows as empty slots.
		for(int i=0;i<smithyEquipList.Count;i++){
			smithyEquipList[i].SetEquipItem(i,smithyEquipSlotList.Count > i ? smithyEquipSlotList[i] : null);
		}

		SetCharaText(null);

		// After a rebuild in mass mode, slots whose equipment already sits in a mass slot are
		// marked selected again, using the list index stored in that mass slot.
		if(sellType == eSellType.Mass){
			for(int i=0;i<massSlot.Count;i++){
				if(massSlot[i].getEquipIndex > -1){
					smithyEquipList[massSlot[i].getEquipIndex].SetSelect(true);
				}
			}
		}

		// Clears the single-sell selection and its labels, then equipEnchant is set to show
		// nothing.
		OnMainEquipClick(mainEquipIndex);
		equipEnchant.SetItemInfo(-1 , null);
	}

	//장착아이템리스트 중 선택 클릭아이템 비활성화처리
	private void OnMainEquipClick(int _index){
		// Deselects the slot at the current mainEquipIndex, then resets the index, the skill and
		// effect labels, the total and the red label.
		if(mainEquipIndex > -1){
			smithyEquipList[mainEquipIndex].SetSelect(false);
		}

		mainEquipIndex = -1;

		labelSkill.gameObject.SetActive(false);
		labelAddEffect.gameObject.SetActive(false);
		labelGoldCost.text = string.Empty;
		labelEx.gameObject.SetActive(false);
	}

	//장비리스트 클릭처리
	private void OnEquipClick(GameObject _obj){
		ItemSmithyEquip obj = _obj.GetComponent<ItemSmithyEquip>();

		// Selection happens only in Sell mode on the equipment tab. In Mass mode the click queues
		// the equipment instead, and in any other case the slot is left deselected.
		if(sellType == eSellType.Sell && invenType == eInvenType.Equip){
			if(mainEquipIndex > -1){
				smithyEquipList[mainEquipIndex].SetSelect(false);
			}
			mainEquipIndex = obj.GetIndex();

			obj.SetSelect(true);

			EquipUIInfo _itemInfo = smithyEquipSlotList[mainEquipIndex];

			equipEnchant.SetItemInfo(mainEquipIndex , _itemInfo);

			// The format "###,##0" adds group separators and keeps at least one digit: 1234567
			// shows as "1,234,567" in an en-US culture, and 0 shows as "0".
			labelGoldCost.text = _itemInfo.sellPrice.ToString("###,##0");
			// Equipment with rarity 21 or more shows the red labelEx text.
			labelEx.gameObject.SetActive(_itemInfo.rarity >= 21 ? true : false);
			if(_itemInfo.skillName != null){
				labelSkill.text = _itemInfo.skillName + " : " + _itemInfo.skillDescription;
				labelSkill.gameObject.SetActive(true);
			}else{
				labelSkill.gameObject.SetActive(false);
			}
			if(_itemInfo.effectDic != null){
				labelAddEffect.gameObject.SetActive(true);
				// Each effect pair is shown in the label on its own line.
				string effectText = "";
				foreach(KeyValuePair<string, int> pair in _itemInfo.effectDic){
					effectText += (effectText.Length > 0 ? "\n" : "") + DefineItem.GetEquipEffectText(pair.Key, pair.Value);
				}
				labelAddEffect.text = effectText;
			}else{
				labelAddEffect.gameObject.SetActive(false);
			}
		}else if(sellType == eSellType.Mass){
			SetMassSlot(obj);
			OnMsaaGoldCost();
		}else{
			obj.SetSelect(false);
		}
	}

	//대량비율
	private bool SetMassSlot(ItemSmithyEquip _equipSlot){
		// Finds the first mass slot that holds neither equipment nor a material, fills it with
		// this list index and its equipment data, and marks the list slot selected. When every
		// mass slot is full, the list slot is deselected and false is returned.
		for(int i=0;i<massSlot.Count;i++){
			if(massSlot[i].getEquipIndex < 0
			&& massSlot[i].getItemIndex < 0){
				massSlot[i].SetEquipInfo(_equipSlot.GetIndex() , smithyEquipSlotList[_equipSlot.GetIndex()]);
				_equipSlot.SetSelect(true);
				return true;
			}
		}
		_equipSlot.SetSelect(false);
		return false;
	}
		

	//장비 판매처리
	private void OnSellEuqip(){
		// With no selection, only a message popup is shown and no request is sent.
		if(mainEquipIndex < 0){
			PopupCommon popup = PopupCommon.show();

			popup.setTitle(Define.GetSYServerText(46051));
			popup.setMessage(Define.GetSYServerText(46053));
			popup.addDoneButton(Define.GetSYServerText(46052), null);

			return;
		}

		SettingsUIInfo settingInfo = new SettingsUIInfo((Dictionary<string, object>)(SYGameInfoManager.Instance.getData("settings")));
		int gold = int.Parse(SYGameDataManager.Instance.getUserInfo("gold"));

		// The check uses gold after the sale. With 900 gold, a price of 150 and a settings value
		// of 1000, the result is 1050, which reaches the limit, so the sale is stopped.
		gold += smithyEquipSlotList[mainEquipIndex].sellPrice;
		if(gold >= settingInfo.gold){
			PopupCommon popup = PopupCommon.show();

			popup.setTitle(Define.GetSYServerText(46051));
			popup.setMessage(Define.GetSYServerText(46046));
			popup.addDoneButton(Define.GetSYServerText(46052), null);

			return;
		}


		WebObject obj = new WebObject();
		obj.WebEvent += new WebObject.WebDelegate(resultEquip);
		obj.setParam("command", "equipment_sell");

		//idx배열
		JSONObject _json = new JSONObject();
		// The request body is a JSON array holding one equipment idx as a string; resultEquip
		// handles the reply.
		_json.Add(smithyEquipSlotList[mainEquipIndex].idx.ToString());
		obj.setParam("equip_idxs", _json.print());

		WebConnector.Instance.request(obj);
	}

	//장비판매결과
	public void resultEquip(Dictionary<string , object> result){
		// Only a state string that parses to 1 counts as success, and any other value leaves local
		// data unchanged. On success, the ids in removed_items are removed from stored equipment,
		// Relode rebuilds the lists, and the returned gold is stored after that.
		string state = (string)result["state"];
		int stateNumber = int.Parse(state);
		if (stateNumber == 1) {
			ArrayList removedList = (ArrayList)result["removed_items"];
			foreach(object o in removedList){
				SYGameDataManager.Instance.CharacterInfo.EquipInfo.removeEquipment(int.Parse(o.ToString()));
			}
			Relode();

			//골드량 변경
			SYGameDataManager.Instance.setUserInfo("gold" , result["gold"].ToString());
		}
	}


#endregion

#region 재료아이템 스크롤

	//재료아이템 유저정보 초기화
	private void initItem(){


		itemSlotInfo.init(this.gameObject);

		SetItemInfoList();
		labelDescription.text = string.Empty;
	}

	//유저정보에서 아이템리스트 정렬하여 배열로 저장
	private void SetItemInfoList(){

		smithyItemSlotList.Clear();

		// Only materials with a sell price above zero are kept, so materials that cannot be sold
		// never get a display slot.
		ArrayList tempList = SYSortUtility.sortItem(srotItemType , itemisHigh);
		foreach (object itemInfo in tempList){
			ItemUIInfo item = new ItemUIInfo((Dictionary<string , object>)itemInfo);
			if(item.sellPrice > 0){
				smithyItemSlotList.Add(item);
			}
		}
	}

	//재료아이템리스트 중 선택 클릭아이템 비활성화처리
	private void OnMainItemClick(int _index){
		if(mainItemIndex > -1){
			smithyItemList[mainItemIndex].SetSelect(false);
		}

		mainItemIndex = -1;

		labelGoldCost.text = string.Empty;
		labelDescription.text = string.Empty;
		mainItemCount = 0;
		labelItemCount.text = mainItemCount.ToString();
	}

	//재료리스트 클릭처리
	private void OnItemClick(GameObject _obj){
		// Picking a material replaces the previous selection and always starts the quantity at 1,
		// so the total equals one unit price.
		ItemSmithyItem obj = _obj.GetComponent<ItemSmithyItem>();

		if(mainItemIndex > -1){
			smithyItemList[mainItemIndex].SetSelect(false);
		}
		mainItemIndex = obj.GetIndex();


		obj.SetSelect(true);

		mainItemSellPrice = smithyItemSlotList[mainItemIndex].sellPrice;
		labelGoldCost.text = mainItemSellPrice.ToString("###,##0");
		labelDescription.text = smithyItemSlotList[mainItemIndex].description;
		mainItemCount = 1;
		labelItemCount.text = mainItemCount.ToString();

		itemSlotInfo.SetItemInfo(mainItemIndex , smithyItemSlotList[mainItemIndex]);

	}

	//재료리스트 스크롤에 추가
	private void SetItemSlotList(){

		smithyItemList.Clear();

		//스크롤에 칸수추가
		int _count = smithyItemSlotList.Count / 5;
		// The row count rounds up so a partly filled last row still appears. Twelve materials give
		// 12 / 5 = 2 rows, plus one row for the remainder of 2, so 3 rows; ten materials give
		// exactly 2.
		_count = (smithyItemSlotList.Count % 5 != 0 ? _count + 1 : _count);
		for(int i=0;i<_count;i++){
			GameObject _obj = SYResourceManager.loadAssetResourcesGameObject("popup" ,"ItemSmithyItemList");
			scrollUI.AddDragItem(_obj);
			ItemSmithyItemList obj = _obj.GetComponent<ItemSmithyItemList>();
			obj.init(this.gameObject);
			for(int ii=0;ii<obj.itemList.Count;ii++){
				smithyItemList.Add(obj.itemList[ii]);
			}
		}

		if(smithyItemSlotList.Count != 0){
			SetCharaText(null);

			// Each display slot i gets material i, or null past the end of the list.
			for(int i=0;i<smithyItemList.Count;i++){
				smithyItemList[i].SetItemInfo(i,smithyItemSlotList.Count > i ? smithyItemSlotList[i] : null);
			}
		}else{
			SetCharaText(smithyItemSlotList.Count == 0 ? null :Define.GetSYServerText(46050));
		}

		OnMainItemClick(mainItemIndex);
		itemSlotInfo.SetItemInfo(-1,null);


	}

	//선택 아이템 카운트 값 -1처리
	private void OnLeftClick(){
		// Does nothing when no material is selected. The count never drops below 1: 2 becomes 1,
		// and 1 stays 1.
		if(mainItemIndex == -1){
			return;
		}
		mainItemCount = mainItemCount - 1 <= 1 ? 1 : mainItemCount - 1;
		labelItemCount.text = mainItemCount.ToString() ;
		labelGoldCost.text = (mainItemSellPrice * mainItemCount).ToString("###,##0");
	}

	//선택 아이템 카운트 값 +1처리
	private void OnRightClick(){
		if(mainItemIndex == -1){
			return;
		}
		// The count stops at the material's amount: with an amount of 5, a count of 4 or 5 both
		// become 5.
		mainItemCount = mainItemCount + 1 >= smithyItemSlotList[mainItemIndex].amount ? smithyItemSlotList[mainItemIndex].amount : mainItemCount + 1;
		labelItemCount.text = mainItemCount.ToString() ;
		labelGoldCost.text = (mainItemSellPrice * mainItemCount).ToString("###,##0");
	}

	//아이템 판매처리
	private void OnSellItem(){

		SettingsUIInfo settingInfo = new SettingsUIInfo((Dictionary<string, object>)(SYGameInfoManager.Instance.getData("settings")));
		int gold = int.Parse(SYGameDataManager.Instance.getUserInfo("gold"));

		// Adds unit price times count to current gold. Reaching the settings value shows a popup
		// and sends nothing.
		gold += mainItemSellPrice * mainItemCount;
		if(gold >= settingInfo.gold){
			PopupCommon popup = PopupCommon.show();

			popup.setTitle(Define.GetSYServerText(46051));
			popup.setMessage(Define.GetSYServerText(46046));
			popup.addDoneButton(Define.GetSYServerText(46052), null);

			return;
		}


		// With no selected material, only a message popup is shown.
		if(mainItemIndex < 0){
			PopupCommon popup = PopupCommon.show();

			popup.setTitle(Define.GetSYServerText(46051));
			popup.setMessage(Define.GetSYServerText(46053));
			popup.addDoneButton(Define.GetSYServerText(46052), null);

			return;
		}

		WebObject obj = new WebObject();
		obj.WebEvent += new WebObject.WebDelegate(resultItem);
		obj.setParam("command", "item_sell");

		//id , count배열
		JSONObject _json = new JSONObject();
		// The body is a JSON object with one field: the material idx is the key and the count is
		// the value. Idx 37 with count 3 gives {"37":3}.
		_json.AddField(smithyItemSlotList[mainItemIndex].idx.ToString(), mainItemCount );

		obj.setParam("item_object", _json.print());

		WebConnector.Instance.request(obj);
	}

	//아이템판매결과
	public void resultItem(Dictionary<string , object> result){
		string state = (string)result["state"];
		int stateNumber = int.Parse(state);
		if (stateNumber == 1) {

			// results may hold "delete", a list of ids to remove from stored items, and "update",
			// a list of item dictionaries to pass to updateItem. Either key may be absent. Here
			// gold is stored before Relode runs.
			Dictionary<string, object> results = (Dictionary<string, object>)result["results"];

			if(results.ContainsKey("delete")){
				ArrayList deleteList = (ArrayList)results["delete"];
				foreach(object o in deleteList){
					SYGameDataManager.Instance.removeItem(int.Parse(o.ToString()));
				}
			}

			if(results.ContainsKey("update")){
				ArrayList updateList = (ArrayList)results["update"];
				foreach(Dictionary<string, object> dic in updateList){
					SYGameDataManager.Instance.updateItem(dic);
				}
			}

			SYGameDataManager.Instance.setUserInfo("gold" , result["gold"].ToString());
			Relode();
		}
	}



#endregion

#region 대량판매스크롤

	//대량판매 유저정보 초기화
	private void initMass(){
		// Each mass slot is initialised with this object.
		for(int i=0;i<massSlot.Count;i++){
			massSlot[i].init(this.gameObject);
		}
	}

	//대량판매 미사용처리
	public void SetMass(){

		// Clears any single-sell selection on either tab, then rebuilds that tab's list so no slot
		// stays highlighted. The slot is deselected only when its index is still inside the
		// current slot list.
		if(mainEquipIndex >= 0){
			if(smithyEquipList.Count > mainEquipIndex){
				smithyEquipList[mainEquipIndex].SetSelect(false);
			}
			mainEquipIndex = -1;
			SetEquipSlotList();
		}

		if(mainItemIndex >= 0){
			if(smithyItemList.Count > mainItemIndex){
				smithyItemList[mainItemIndex].SetSelect(false);
			}
			mainItemIndex = -1;
			SetItemSlotList();
		}

	}

	//대량판매 제거
	private void OnRemoveEquipClick(GameObject _obj){
		// Uses the list index stored in the mass slot to deselect the matching list slot, clears
		// the mass slot, then recomputes the total.
		ItemSmithySource _equipSlot = _obj.GetComponent<ItemSmithySource>();

		smithyEquipList[_equipSlot.getEquipIndex].SetSelect(false);
		_equipSlot.SetEquipInfo(-1,null);

		OnMsaaGoldCost();
	}

	//대량판매 판매 골드 계산
	public void OnMsaaGoldCost(){
		// Sums sellPrice over the filled mass slots and shows labelEx when any of them has rarity
		// 21 or more. Prices of 1200 and 300 show as "1,500".
		int gold = 0;
		bool _bool = false;

		for(int i=0;i<massSlot.Count;i++){
			if(massSlot[i].getEquipInfo != null){
				gold += massSlot[i].getEquipInfo.sellPrice;
				_bool = (massSlot[i].getEquipInfo.rarity >= 21 ? true : _bool);
			}
		}
		labelEx.gameObject.SetActive(_bool);
		labelGoldCost.text = gold.ToString("###,##0");
	}


	//대량판매 판매처리
	public void OnMass(){

		// Collects equipment idxs and their total price from the filled mass slots, and the gold
		// check below covers that total.
		List<string> _equipIdxs = new List<string>();
		int goldValue = 0;

		for(int i=0;i<massSlot.Count;i++){
			if(massSlot[i].getEquipInfo != null){
				_equipIdxs.Add(massSlot[i].getEquipInfo.idx.ToString());
				goldValue += massSlot[i].getEquipInfo.sellPrice;
			}
		}

		SettingsUIInfo settingInfo = new SettingsUIInfo((Dictionary<string, object>)(SYGameInfoManager.Instance.getData("settings")));
		int gold = int.Parse(SYGameDataManager.Instance.getUserInfo("gold"));

		gold += goldValue;
		if(gold >= settingInfo.gold){
			PopupCommon popup = PopupCommon.show();

			popup.setTitle(Define.GetSYServerText(46051));
			popup.setMessage(Define.GetSYServerText(46046));
			popup.addDoneButton(Define.GetSYServerText(46052), null);

			return;
		}


		// Equipment in the mass slots is sent with equipment_sell. Only when there is no equipment
		// are materials in the slots sent, through RequestSellItem.
		if(_equipIdxs.Count > 0){
			WebObject obj = new WebObject();
			obj.WebEvent += new WebObject.WebDelegate(resultEquipMass);
			obj.setParam("command", "equipment_sell");

			JSONObject json = new JSONObject();
			for(int i=0;i<_equipIdxs.Count;i++){
				json.Add(_equipIdxs[i]);
			}
			obj.setParam("equip_idxs" , json.print());

			WebConnector.Instance.request(obj);
		}else{
			RequestSellItem();
		}
	}

	/// <summary>
	/// Groups the materials held in mass slots by idx and counts one per slot: two slots with idx
	/// 12 and one with idx 5 give {"12":2,"5":1}. With nothing to sell, a message popup is shown
	/// and the popup reloads.
	/// </summary>
	private void RequestSellItem(){
		//수량합친 id정리
		Dictionary<int, int> _itemIdxs = new Dictionary<int, int>();

		for(int i=0;i<massSlot.Count;i++){
			if(massSlot[i].getItemInfo != null){
				if(_itemIdxs.ContainsKey(massSlot[i].getItemInfo.idx)){
					_itemIdxs[massSlot[i].getItemInfo.idx] = _itemIdxs[massSlot[i].getItemInfo.idx] + 1;
				}else{
					_itemIdxs.Add(massSlot[i].getItemInfo.idx, 1);
				}
			}
		}

		if(_itemIdxs.Count > 0){
			WebObject obj = new WebObject();
			obj.WebEvent += new WebObject.WebDelegate(resultItemMass);
			obj.setParam("command", "item_sell");

			JSONObject json = new JSONObject();
			foreach(KeyValuePair<int,int> info in _itemIdxs){
				json.AddField(info.Key.ToString() , info.Value);
			}
			obj.setParam("item_object" , json.print());

			WebConnector.Instance.request(obj);
		}else{
			PopupCommon popup = PopupCommon.show();

			popup.setTitle(Define.GetSYServerText(46051));
			popup.setMessage(Define.GetSYServerText(46053));
			popup.addDoneButton(Define.GetSYServerText(46052), null);
			Relode();

		}

	}

	//장비판매결과
	public void resultEquipMass(Dictionary<string , object> result){
		// Handles a mass equipment sale the same way as resultEquip: ids in removed_items leave
		// stored equipment, Relode rebuilds the lists and mass slots, and then the returned gold
		// is stored.
		string state = (string)result["state"];
		int stateNumber = int.Parse(state);
		if (stateNumber == 1) {
			ArrayList removedList = (ArrayList)result["removed_items"];
			foreach(object o in removedList){
				SYGameDataManager.Instance.CharacterInfo.EquipInfo.removeEquipment(int.Parse(o.ToString()));
			}
			Relode();

			//골드량 변경
			SYGameDataManager.Instance.setUserInfo("gold" , result["gold"].ToString());
		}
	}

	//아이템판매결과
	public void resultItemMass(Dictionary<string , object> result){
		// Same result handling as resultItem, except that gold is stored after Relode instead of
		// before.
		string state = (string)result["state"];
		int stateNumber = int.Parse(state);
		if (stateNumber == 1) {

			Dictionary<string, object> results = (Dictionary<string, object>)result["results"];

			if(results.ContainsKey("delete")){
				ArrayList deleteList = (ArrayList)results["delete"];
				foreach(object o in deleteList){
					SYGameDataManager.Instance.removeItem(int.Parse(o.ToString()));
				}
			}

			if(results.ContainsKey("update")){
				ArrayList updateList = (ArrayList)results["update"];
				foreach(Dictionary<string, object> dic in updateList){
					SYGameDataManager.Instance.updateItem(dic);
				}
			}

			Relode();
			//골드량 변경
			SYGameDataManager.Instance.setUserInfo("gold" , result["gold"].ToString());
		}
	}


#endregion








}
