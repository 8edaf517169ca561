/*
 * Equipment tab panel that sorts owned equipment once into five per-slot lists and shows the
 * active tab's list through a ScrollableAreaUIInfo, which receives one dictionary of row data per
 * entry rather than ready-made rows. init points the scroll area at the ItemEquipUI asset and sets
 * the default sort. SetEquipInfo supplies the character and draws, and the tab clicks, Reload and
 * OnSetSort redraw from the stored lists. A sort change rebuilds all lists, so every tab shares
 * one sort, while TutorialSetEquipList fills only the weapon list with a given item pinned first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Status_Info_EquipUI_1 : MonoBehaviour {
	
	public enum eEquipUIType {			// 버튼 Index
		None,
		Weapon,
		Shield,
		Casque,
		Armor,
		Accessories
	}

	
	/// <summary>
	/// Filled by SetEquipList in sorted order; items whose type is none of ACCESSORY, ARMOR, HELMET
	/// or SHIELD land in weaponInfoList.
	/// </summary>
	private List<EquipUIInfo> weaponInfoList = new List<EquipUIInfo>();
	private List<EquipUIInfo> shieldInfoList = new List<EquipUIInfo>();
	private List<EquipUIInfo> casqueInfoList = new List<EquipUIInfo>();
	private List<EquipUIInfo> armorInfoList = new List<EquipUIInfo>();
	private List<EquipUIInfo> accessoriesInfoList = new List<EquipUIInfo>();

	public TabButton buttonWeapon;
	public TabButton buttonShield;
	public TabButton buttonCasque;
	public TabButton buttonArmor;
	public TabButton buttonAccessories;

	public UILabel labelSortText;
	public ScrollableAreaUIInfo scrollUI;		//스크롤 UI

	/// <summary>
	/// None until TabChange first runs; Reload and OnSetSort redraw whatever tab is stored here.
	/// </summary>
	private eEquipUIType equipUIType;   // 해당 버튼 Index
	private CharacterUIInfo characterInfo;  //화면 변경시 바뀌는 캐릭터 정보
	private EquipUIInfo characterEquip;		// 호출되는 캐릭터의 무기 장착정 보
	private GameObject targetObj;       //버튼 터치시 반응하는 Target Object

	private SYSortUtility.SortType srotEquipType;   // 장비 정렬(No, Type, 레벨...)
	private bool equipisHigh;           //  ASC, DESC 정렬
	private int sortTextNum;            //  정렬버튼 Text

	/// <summary>
	/// Prepares state only, and nothing is shown until TabChange runs. TabChange reads
	/// characterInfo, so SetEquipInfo must come before any tab is drawn.
	/// </summary>
	public void init(GameObject _targetObj) //초기화
	{
		targetObj = _targetObj;
		scrollUI.init("ui_status", "ItemEquipUI");

		//탭버튼 초기화
		buttonWeapon.SetIconName("tabicon_W_off", "tabicon_W_on");
		buttonShield.SetIconName("tabicon_S_off", "tabicon_S_on");
		buttonCasque.SetIconName("tabicon_H_off", "tabicon_H_on");
		buttonArmor.SetIconName("tabicon_A_off", "tabicon_A_on");
		buttonAccessories.SetIconName("tabicon_J_off", "tabicon_J_on");

		//정렬 초기화
		srotEquipType = SYSortUtility.SortType.GetItem;
		// The sort starts on GetItem with equipisHigh true; 95001 is the label text id paired with
		// GetItem in OnSortClick.
		equipisHigh = true;
		sortTextNum = 95001;
		labelSortText.text = Define.GetSYServerText(sortTextNum);

		targetObj = _targetObj;//터치 이벤트 받을 UI Object

		SetEquipList();//장비리스트 초기화
	}

	public void Reload()
	{
		SetEquipList();//장비리스트 초기화
		TabChange(equipUIType);
	}
	
	
	/// <summary>
	/// Calls scrollUI.init itself, so this path does not depend on init having set up the scroll
	/// area; the non-weapon lists keep their earlier contents.
	/// </summary>
	public void TutorialSetEquipList(EquipUIInfo _equip, CharacterUIInfo _characterInfo)
	{
		scrollUI.init("ui_status", "ItemEquipUI");
		characterInfo = _characterInfo;
		weaponInfoList.Clear();
		//스크롤 하고 버튼 비활성
		weaponInfoList.Add(_equip);
		
		ArrayList tmpWeapon = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, srotEquipType, equipisHigh);
		
		foreach (Dictionary<string, object> dic in tmpWeapon)
		{
			EquipUIInfo equipInfo = new EquipUIInfo(dic);
			if (DefineItem.WeaponType(equipInfo.itemType))
			{
				// Every sorted weapon with _equip's itemId is skipped, not just one, so _equip
				// appears once and stays at index 0.
				if (!_equip.itemId.Equals(equipInfo.itemId))
					weaponInfoList.Add(equipInfo);
			}
		}
		equipUIType = eEquipUIType.Weapon;
		
		SetButtonDisable(true, false, false, false, false);
		
		// Equipped-item lookup: a weaponIdx of 0 leaves characterEquip null, and when several
		// entries match, the last one wins.
		characterEquip = null;
		for (int i = 0; i < weaponInfoList.Count; i++)
		{
			if(characterInfo.weaponIdx != 0 && characterInfo.weaponIdx == weaponInfoList[i].idx)
				characterEquip = weaponInfoList[i];
		}
		List<System.Object> equipList = new List<System.Object>();
		Dictionary<string, System.Object> equipInfoList = new Dictionary<string, System.Object>();
		// weaponInfoList holds at least _equip, so index 0 exists.
		equipInfoList.Add("equipInfo", weaponInfoList[0]);
		equipInfoList.Add("characterInfo", characterInfo);
		equipInfoList.Add("characterEquip", characterEquip);
		equipList.Add(equipInfoList);

		for (int i = 1; i < weaponInfoList.Count; i++)
		{
			Dictionary<string, System.Object> equipInfoList1 = new Dictionary<string, System.Object>();
			
			equipInfoList1.Add("equipInfo", weaponInfoList[i]);
			equipInfoList1.Add("characterInfo", characterInfo);
			equipInfoList1.Add("characterEquip", characterEquip);
			equipList.Add(equipInfoList1);
		}
		scrollUI.ResetScrollInfo(equipList, targetObj);
		// Row 0 is the pinned _equip, and its button is what SetTutorialButton receives.
		// DontRequireReceiver keeps the message silent if targetObj has no such method.
		ItemEquipUI item = scrollUI.GetScrollObject(0).gameObject.GetComponent<ItemEquipUI>();

		
		targetObj.SendMessage("SetTutorialButton", item.buttonItemInfo, SendMessageOptions.DontRequireReceiver);
	}
	
	void SetEquipList()//장비리스트 초기화
	{
		weaponInfoList.Clear();
		shieldInfoList.Clear();
		casqueInfoList.Clear();
		armorInfoList.Clear();
		accessoriesInfoList.Clear();
		
		// Uses the current sort fields, which OnSetSort updates before calling.
		ArrayList tmpWeapon = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, srotEquipType, equipisHigh);
		
		foreach (Dictionary<string, object> dic in tmpWeapon)
		{
			EquipUIInfo equipInfo = new EquipUIInfo(dic);
			
			if (equipInfo.itemType.CompareTo("ACCESSORY") == 0)
				accessoriesInfoList.Add(equipInfo);
			else if (equipInfo.itemType.CompareTo("ARMOR") == 0)
				armorInfoList.Add(equipInfo);
			else if (equipInfo.itemType.CompareTo("HELMET") == 0)
				casqueInfoList.Add(equipInfo);
			else if (equipInfo.itemType.CompareTo("SHIELD") == 0)
				shieldInfoList.Add(equipInfo);
			else
				weaponInfoList.Add(equipInfo);
		}
	}
	
	public void SetEquipInfo(CharacterUIInfo _characterInfo)
	{
		characterInfo = _characterInfo;
		if (equipUIType == eEquipUIType.None)
			TabChange(eEquipUIType.Weapon);
		else
			TabChange(equipUIType);
	}
	
	/// <summary>
	/// Finds the equipped entry, then packs each entry with the character and that same
	/// characterEquip into a dictionary keyed equipInfo, characterInfo and characterEquip.
	/// ResetScrollInfo takes the whole list at once, so there is no Clear here. For example, an
	/// _equipIdx of 0 gives every row a null characterEquip.
	/// </summary>
	void SetScrollUI(List<EquipUIInfo> _equipInfoList, int _equipIdx)
	{

		characterEquip = null;
		for (int i = 0; i < _equipInfoList.Count; i++)
		{
			if (_equipIdx != 0 && _equipIdx == _equipInfoList[i].idx)
				characterEquip = _equipInfoList[i];
		}
		List<System.Object> equipList = new List<System.Object>();
		for (int i = 0; i < _equipInfoList.Count; i++)
		{
			Dictionary<string, System.Object> equipInfoList = new Dictionary<string, System.Object>();
			equipInfoList.Add("equipInfo", _equipInfoList[i]);
			equipInfoList.Add("characterInfo", characterInfo);
			equipInfoList.Add("characterEquip", characterEquip);
			equipList.Add(equipInfoList);
		}
		scrollUI.ResetScrollInfo(equipList, targetObj);
	}
	
	/// <summary>
	/// Each case marks its own tab and draws its list with the equipped idx from characterInfo;
	/// None matches nothing, so only the stored tab changes.
	/// </summary>
	void TabChange(eEquipUIType _equipUIType)//탭버튼 번호에 따른 스위치
	{
		equipUIType = _equipUIType;
		switch (equipUIType)
		{
		case eEquipUIType.Weapon:
			SetButtonDisable(true, false, false, false, false);
			SetScrollUI(weaponInfoList, characterInfo.weaponIdx);
			break;
		case eEquipUIType.Shield:
			SetButtonDisable(false, true, false, false, false);
			SetScrollUI(shieldInfoList, characterInfo.shieldIdx);
			break;
		case eEquipUIType.Casque:
			SetButtonDisable(false, false, true, false, false);
			SetScrollUI(casqueInfoList, characterInfo.helmetIdx);
			break;
		case eEquipUIType.Armor:
			SetButtonDisable(false, false, false, true, false);
			SetScrollUI(armorInfoList, characterInfo.armorIdx);
			break;
		case eEquipUIType.Accessories:
			SetButtonDisable(false, false, false, false, true);
			SetScrollUI(accessoriesInfoList, characterInfo.accessoryIdx);
			break;
		}
	}
	
	#region UI_Button
	/// <summary>
	/// The shown tab's button is the one passed true.
	/// </summary>
	void SetButtonDisable(bool _weapon, bool _shield, bool _casque, bool _armor, bool _accessories)
	{
		buttonWeapon.SetDisable(_weapon);
		buttonShield.SetDisable(_shield);
		buttonCasque.SetDisable(_casque);
		buttonArmor.SetDisable(_armor);
		buttonAccessories.SetDisable(_accessories);
	}
	
	// 버튼 클릭시 TabChange 함수로
	public void OnWeaponClick(UIButtonImage.eButtonState _state)//탭버튼 : 무기
	{
		// Switches tabs only when OnButton returns true for this state.
		if (buttonWeapon.OnButton(_state))
			TabChange(eEquipUIType.Weapon);
	}
	
	void OnShieldClick(UIButtonImage.eButtonState _state)//탭버튼 : 방패
	{
		if (buttonShield.OnButton(_state))
			TabChange(eEquipUIType.Shield);
	}
	
	public void OnCasqueClick(UIButtonImage.eButtonState _state)//탭 버튼 : 투구
	{
		if (buttonCasque.OnButton(_state))
			TabChange(eEquipUIType.Casque);
	}
	
	public void OnArmorClick(UIButtonImage.eButtonState _state)//탭버튼 : 갑옷
	{
		if (buttonArmor.OnButton(_state))
			TabChange(eEquipUIType.Armor);
	}
	
	public void OnAccessoriesClick(UIButtonImage.eButtonState _state)//탭버튼 : 악세서리
	{
		if (buttonAccessories.OnButton(_state))
			TabChange(eEquipUIType.Accessories);
	}
	#endregion
	
	#region 정렬(Sort)
	void OnSetSort(Dictionary<string, object> _dic)//정렬이 변하여 다시 Setting
	{
		// Returns early when neither type nor direction changed. SortType and isHigh must hold a
		// boxed SortType and bool or the casts throw, while TextNum only needs a ToString that
		// parses as an int.
		if ((SYSortUtility.SortType)_dic["SortType"] == srotEquipType && equipisHigh == (bool)_dic["isHigh"])
			return;
		
		srotEquipType = (SYSortUtility.SortType)_dic["SortType"];
		equipisHigh = (bool)_dic["isHigh"];
		sortTextNum = int.Parse(_dic["TextNum"].ToString());
		labelSortText.text = Define.GetSYServerText(sortTextNum);
		
		// Rebuilds after the fields change, since SetEquipList reads them, then redraws the
		// current tab.
		SetEquipList();
		TabChange(equipUIType);
	}
	
	void OnSortClick()//SortType 체인지
	{
		Dictionary<string, object> closeData = new Dictionary<string, object>();
		closeData.Add("targetObject", gameObject);
		
		Dictionary<string, object> dic = new Dictionary<string, object>();
		// Weapons get 11 choices; other tabs get 7, lacking WeaponType, SkillLevel and Attribute,
		// and several sort types appear under two consecutive keys.
		if (equipUIType == eEquipUIType.Weapon)
		{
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
		}
		else
		{
			dic.Add("95001", SYSortUtility.SortType.GetItem);
			dic.Add("95003", SYSortUtility.SortType.Rair);
			dic.Add("95004", SYSortUtility.SortType.Rair);
			dic.Add("95005", SYSortUtility.SortType.Level);
			dic.Add("95006", SYSortUtility.SortType.Level);
			dic.Add("95007", SYSortUtility.SortType.Attack);
			dic.Add("95008", SYSortUtility.SortType.Attack);
		}
		closeData.Add("dicSort", dic);
		SYPopupManager.Instance.pushPopup(Popup_Index.Main_Sort, closeData);
	}
	#endregion
}
