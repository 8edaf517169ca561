/*
 * Equipment tab panel for a character's status screen: owned equipment is sorted once into five
 * per-slot lists, and the active tab draws one of them as a scroll of ItemEquipUI rows. init sets
 * the default sort and builds the lists but draws nothing; SetEquipInfo supplies the character and
 * draws, and the tab clicks, Reload and OnSetSort redraw from the same lists. A sort change
 * rebuilds every list before redrawing, so all tabs share one sort order and direction.
 * TutorialSetEquipList is a separate path that fills only the weapon list with a given item pinned
 * first and hands the first row's button to targetObj.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Status_Info_EquipUI : MonoBehaviour {
    /// <summary>
    /// Filled by SetEquipList in sorted order; weaponInfoList also takes every item whose type
    /// matches none of the other four slots.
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
    public ScrollUI scrollUI;		//스크롤 UI

    public enum eEquipUIType {			// 버튼 Index
        None,
        Weapon,
        Shield,
        Casque,
        Armor,
        Accessories
    }
    /// <summary>
    /// Starts as None, the enum default; TabChange stores the drawn tab here so Reload and
    /// OnSetSort can redraw the same tab.
    /// </summary>
    private eEquipUIType equipUIType;   // 해당 버튼 Index
    private CharacterUIInfo characterInfo;  //화면 변경시 바뀌는 캐릭터 정보
    /// <summary>
    /// Set by SetScrollUI to the listed entry whose idx equals the character's equipped idx, or
    /// null when none matches or the idx is 0.
    /// </summary>
    private EquipUIInfo characterEquip;		// 호출되는 캐릭터의 무기 장착정 보
    private GameObject targetObj;       //버튼 터치시 반응하는 Target Object

    private SYSortUtility.SortType srotEquipType;   // 장비 정렬(No, Type, 레벨...)
    private bool equipisHigh;           //  ASC, DESC 정렬
    private int sortTextNum;            //  정렬버튼 Text

    /// <summary>
    /// Only prepares state, and nothing reaches scrollUI yet. TabChange reads characterInfo, so
    /// SetEquipInfo must run before any tab is drawn.
    /// </summary>
    public void init(GameObject _targetObj) //초기화
    {
        targetObj = _targetObj;
        //탭버튼 초기화
        buttonWeapon.SetIconName("tabicon_W_off", "tabicon_W_on");
        buttonShield.SetIconName("tabicon_S_off", "tabicon_S_on");
        buttonCasque.SetIconName("tabicon_H_off", "tabicon_H_on");
        buttonArmor.SetIconName("tabicon_A_off", "tabicon_A_on");
        buttonAccessories.SetIconName("tabicon_J_off", "tabicon_J_on");

        //정렬 초기화
        srotEquipType = SYSortUtility.SortType.GetItem;
        // The default sort is GetItem with equipisHigh true, and 95001 is the label text id paired
        // with GetItem in OnSortClick.
        equipisHigh = true;
        sortTextNum = 95001;
        labelSortText.text = Define.GetSYServerText(sortTextNum);

        targetObj = _targetObj;//터치 이벤트 받을 UI Object

        SetEquipList();//장비리스트 초기화
    }

    /// <summary>
    /// Rebuilds the lists from current data and redraws the current tab; while equipUIType is still
    /// None nothing is drawn, because TabChange has no None case.
    /// </summary>
    public void Reload()
    {
        SetEquipList();//장비리스트 초기화
        TabChange(equipUIType);
    }


    /// <summary>
    /// Rebuilds only weaponInfoList, leaving the other lists as they were, and places _equip first
    /// no matter where the sort would put it.
    /// </summary>
    public void TutorialSetEquipList(EquipUIInfo _equip, CharacterUIInfo _characterInfo)
    {
        characterInfo = _characterInfo;
        weaponInfoList.Clear();
        //스크롤 하고 버튼 비활성
        weaponInfoList.Add(_equip);

        // Every sorted weapon with the same itemId as _equip is skipped, not just one, so _equip
        // is listed once at index 0 ahead of the sorted rest.
        ArrayList tmpWeapon = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, srotEquipType, equipisHigh);

        foreach (Dictionary<string, object> dic in tmpWeapon)
        {
            EquipUIInfo equipInfo = new EquipUIInfo(dic);
            if (DefineItem.WeaponType(equipInfo.itemType))
            {
                if (!_equip.itemId.Equals(equipInfo.itemId))
                    weaponInfoList.Add(equipInfo);
            }
        }
        equipUIType = eEquipUIType.Weapon;

        SetButtonDisable(true, false, false, false, false);
        scrollUI.Clear();

        characterEquip = null;
        // This is the same equipped-item lookup as SetScrollUI: a weaponIdx of 0 never matches,
        // and if several entries share the idx the last one wins.
        for (int i = 0; i < weaponInfoList.Count; i++ )
        {
            if(characterInfo.weaponIdx != 0 && characterInfo.weaponIdx == weaponInfoList[i].idx)
                characterEquip = weaponInfoList[i];
        }
        GameObject itemObj = SYResourceManager.loadAssetResourcesGameObject("ui_status", "ItemEquipUI");
        scrollUI.AddDragItem(itemObj);
        ItemEquipUI item = itemObj.GetComponent<ItemEquipUI>();
        // weaponInfoList always holds at least _equip, so index 0 exists; this first row is kept
        // in item for the SetTutorialButton message.
        item.init(weaponInfoList[0], characterInfo, characterEquip, targetObj);

        for (int i = 1; i < weaponInfoList.Count; i++)
        {
            GameObject itemObj1 = SYResourceManager.loadAssetResourcesGameObject("ui_status", "ItemEquipUI");
            scrollUI.AddDragItem(itemObj1);
            ItemEquipUI item1 = itemObj1.GetComponent<ItemEquipUI>();
            item1.init(weaponInfoList[i], characterInfo, characterEquip, targetObj);
        }

        // DontRequireReceiver lets the message pass without error when targetObj has no
        // SetTutorialButton method.
        targetObj.SendMessage("SetTutorialButton", item.buttonItemInfo, SendMessageOptions.DontRequireReceiver);
    }

    void SetEquipList()//장비리스트 초기화
    {
        weaponInfoList.Clear();
        shieldInfoList.Clear();
        casqueInfoList.Clear();
        armorInfoList.Clear();
        accessoriesInfoList.Clear();

        // Reads the current sort fields, so callers must update srotEquipType and equipisHigh
        // before calling this.
        ArrayList tmpWeapon = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, srotEquipType, equipisHigh);
        
        foreach (Dictionary<string, object> dic in tmpWeapon)
        {
            EquipUIInfo equipInfo = new EquipUIInfo(dic);

            // Type strings are compared whole; any type other than these four ends in
            // weaponInfoList.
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

    /// <summary>
    /// Stores the character shown now and redraws. A first call, while equipUIType is still None,
    /// opens the Weapon tab, and later calls keep the tab the user chose.
    /// </summary>
    public void SetEquipInfo(CharacterUIInfo _characterInfo)
    {
        characterInfo = _characterInfo;
        if (equipUIType == eEquipUIType.None)
            TabChange(eEquipUIType.Weapon);
        else
            TabChange(equipUIType);
    }

    /// <summary>
    /// Rebuilds the scroll from scratch: after Clear, one ItemEquipUI prefab is loaded and added
    /// per entry, and every row gets the same characterEquip. For example, an _equipIdx of 0 leaves
    /// characterEquip null for all rows.
    /// </summary>
    void SetScrollUI(List<EquipUIInfo> _equipInfoList, int _equipIdx)
    {
        scrollUI.Clear();

        characterEquip = null;
        for (int i = 0; i < _equipInfoList.Count; i++)
        {
            if (_equipIdx != 0 && _equipIdx == _equipInfoList[i].idx)
                characterEquip = _equipInfoList[i];
        }

        for (int i = 0; i < _equipInfoList.Count; i++)
        {
            GameObject itemObj = SYResourceManager.loadAssetResourcesGameObject("ui_status", "ItemEquipUI");
            scrollUI.AddDragItem(itemObj);
            ItemEquipUI item = itemObj.GetComponent<ItemEquipUI>();
            item.init(_equipInfoList[i], characterInfo, characterEquip, targetObj);
        }
    }

    /// <summary>
    /// Each case disables its own tab button and draws its list with the matching equipped idx from
    /// characterInfo; None matches no case, so only equipUIType changes.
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
    /// The tab being shown is the one passed true; every call in this class passes true to exactly
    /// one of the five.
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
        // Switches tabs only when OnButton returns true for this button state.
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
    /// <summary>
    /// Returns early when neither the sort type nor the direction changed, so nothing is rebuilt.
    /// SortType and isHigh must hold a boxed SortType and bool or the casts throw, while TextNum
    /// only needs a ToString that parses as an int.
    /// </summary>
    void OnSetSort(Dictionary<string, object> _dic)//정렬이 변하여 다시 Setting
    {
        if ((SYSortUtility.SortType)_dic["SortType"] == srotEquipType && equipisHigh == (bool)_dic["isHigh"])
            return;

        srotEquipType = (SYSortUtility.SortType)_dic["SortType"];
        equipisHigh = (bool)_dic["isHigh"];
        sortTextNum = int.Parse(_dic["TextNum"].ToString());
        labelSortText.text = Define.GetSYServerText(sortTextNum);

        // Order matters: SetEquipList reads the fields set above, and TabChange then redraws the
        // tab the user is on.
        SetEquipList();
        TabChange(equipUIType);
    }

    void OnSortClick()//SortType 체인지
    {
        Dictionary<string, object> closeData = new Dictionary<string, object>();
        // targetObject carries this panel's GameObject to the Main_Sort popup together with the
        // sort choices.
        closeData.Add("targetObject", gameObject);

        Dictionary<string, object> dic = new Dictionary<string, object>();
        // The Weapon tab offers 11 entries; the other tabs get 7, without WeaponType, SkillLevel
        // and Attribute. Rair, Level and Attack, and on weapons SkillLevel, each appear under two
        // consecutive keys.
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
