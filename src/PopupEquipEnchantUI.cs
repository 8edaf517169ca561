/*
 * Runs a smithy popup where the player picks one main equipment to enchant and up to five
 * materials, previews the result, and sends the enhancement request. Two equipment lists from game
 * data, one of non-accessory equipment and one of enchant-stuff items, are built into scroll rows.
 * The eInvenType tab decides which kind fills the scroll. eEnchantType switches between choosing
 * the main equipment and filling material slots, and each material change recomputes the preview
 * through SetEnchantResult. OnEnchantOkClick sends the chosen materials to the server, and
 * resultEnchant hands the response to an effect and updates the stored gold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupEquipEnchantUI : SYLayer_Popup {
	public enum eEnchantType {
		None = 0,
		Main,
		Source
	}

	public enum eInvenType {
		None = 0,
		Equip,
		Item
	}
	
	/// <summary>
	/// Both modes start at None so that the first TabInvenChange and TabEnchantChange calls in init
	/// pass their early "already selected" return and build the view.
	/// </summary>
	private eInvenType invenType = eInvenType.None;
	private eEnchantType enchantType = eEnchantType.None;

	public ScrollUI scrollUI = null;
	public UILabel labelItemCount = null;

	public TabButton buttonEquip = null;
	public TabButton buttonItem = null;

	public UILabel labelSortText = null;
	public GameObject buttonSort = null;
	
	public List<UISprite> spriteFrameBox1 = new List<UISprite>();

	/// <summary>
	/// Equipment inventory capacity, loaded from user info in initUserInfo; it fixes how many
	/// equipment rows are built and is shown in the item count label.
	/// </summary>
	private int inventoryCountEquipments = 100;

	private int userGold = 0;
	private int costGold = 0;

	private List< EquipUIInfo > smithyEquipSlotList = new List<EquipUIInfo>();
	private List< ItemSmithyEquip > smithyEquipList = new List< ItemSmithyEquip >();
	/// <summary>
	/// Index into smithyEquipSlotList and smithyEquipList of the equipment being enchanted; -1
	/// means none is chosen, and several handlers test that before indexing the lists.
	/// </summary>
	private int mainEquipIndex = -1;

	public ItemSmithyEquipInfo equipEnchant = null;

	private SYSortUtility.SortType srotEquipType = SYSortUtility.SortType.GetItem;
	private bool equipisHigh = true;
	/// <summary>
	/// Server text id shown on the sort label; initSortButton and OnSetSort keep it in step with
	/// srotEquipType and equipisHigh.
	/// </summary>
	private int sortTextNum = 95001;

	public GameObject objEquipMain = null;
	public GameObject objSoureItem = null;

	public UILabel labelGold = null;
	public UILabel labelGoldCost = null;

	public UILabel labelLevelOld = null;
	public UILabel labelLevel = null;

	public UISprite spriteInfo = null;
	public UILabel labelEquipInfoOld = null;
	public UILabel labelEquipInfo = null;

	public List< ItemSmithySource > materialList = new List< ItemSmithySource >();

	public GameObject objChara = null;
	public UILabel labelCharaText = null;
	
	private List< ItemUIInfo > smithyItemSlotList = new List< ItemUIInfo >();
	private List< ItemSmithyItem > smithyItemList = new List< ItemSmithyItem >();

	/// <summary>
	/// Table from game info whose keys parse as levels and whose values parse as exp thresholds;
	/// SetEnchantResult walks it to predict the reached level.
	/// </summary>
	private Dictionary< string , object > equipLevelList = null;

	private EquipUIInfo mainEquipItem = null;

	public List< SlotAction > slotActionList = new List< SlotAction >();

	/// <summary>
	/// Shows and starts the frame animation on every slot action, each started with its own list
	/// position; used whenever no main equipment is chosen.
	/// </summary>
	private void StartAction() {
		for( int i = 0 ; i < slotActionList.Count ; i++ ) {
			slotActionList[i].spriteFrameBox1.gameObject.SetActive( true );
			slotActionList[i].StartAction( i );
		}
	}
	private void EndAction() {
		for( int i = 0 ; i < slotActionList.Count ; i++ ) {
			slotActionList[i].spriteFrameBox1.gameObject.SetActive( false );
		}
	}
	/// <summary>
	/// Slot actions advance every frame only while no main equipment is selected, so choosing one
	/// in OnEquipClick freezes them until OnMainEquipClick or Relode resets the index to -1.
	/// </summary>
	private void Update() {
		if( mainEquipIndex != -1 ) {
			return;
		}

		for( int i = 0 ; i < slotActionList.Count ; i++ ) {
			slotActionList[i].UpdateAction();
		}
	}

	/// <summary>
	/// A null text hides the character panel; any other text shows it with that message, as
	/// SetStuffItemList does when no enchant items exist.
	/// </summary>
	private void SetCharaText( string _text ) {
		if( _text == null ) {
			objChara.SetActive( false );
		}
		else {
			objChara.SetActive( true );
			labelCharaText.text = _text;
		}
	}

	/// <summary>
	/// Both slot lists are filled before the tabs are chosen, because TabInvenChange reads the
	/// equipment count for its label and builds scroll rows from these lists.
	/// </summary>
	public override void init() {
		buttonEquip.SetIconName( "icon_tap_arm_off" , "icon_tap_arm_on" );
		buttonItem.SetIconName( "icon_tap_mate_off" , "icon_tap_mate_on" );

		StartAction();

		for( int i = 0 ; i < materialList.Count ; i++ ) {
			materialList[i].init(gameObject);
		}

		initSortButton();
		initUserInfo();

		SetEquipInfoList();
		SetItemInfoList();

		TabEnchantChange( eEnchantType.Main );
		TabInvenChange( eInvenType.Equip );

		equipEnchant.init( gameObject , false );

		// Loaded after TabEnchantChange(Main), which does not call SetEnchantResult, so the table
		// is present before the first preview in Source mode needs it.
		equipLevelList = (Dictionary<string, object>)SYGameInfoManager.Instance.getData( "equipments_level_list" );

		base.init();
	}

	/// <summary>
	/// Rebuilds the scroll after a sort change: it clears the main selection and resets every
	/// material slot, then rebuilds only the lists of the tab being shown. If the mode is already
	/// Main, TabEnchantChange returns at once and changes nothing.
	/// </summary>
	public void Relode() {
		scrollUI.Clear();
		mainEquipIndex = -1;
		StartAction();

		for( int i = 0 ; i < materialList.Count ; i++ ) {
			materialList[i].init(gameObject);
		}

		if( invenType == eInvenType.Equip ) {
			SetEquipInfoList();
			SetEquipItemList();
		}
		else {
			SetItemInfoList();
			SetStuffItemList();
		}
		
		TabEnchantChange( eEnchantType.Main );

		equipEnchant.init( gameObject , false );
	}

	private void initSortButton() {
		srotEquipType = SYSortUtility.SortType.GetItem;
		equipisHigh = true;
		sortTextNum = 95001;
		labelSortText.text = Define.GetSYServerText( sortTextNum );
	}

	/// <summary>
	/// Both values are parsed with int.Parse from the user info strings, so a missing key or
	/// non-numeric text throws here.
	/// </summary>
	private void initUserInfo() {
		Dictionary< string , object > userInfo = SYGameDataManager.Instance.getUserInfo();
		inventoryCountEquipments = int.Parse( userInfo[ "inventory_count_equipments" ].ToString() );
		userGold = int.Parse( userInfo[ "gold" ].ToString() );
	}

	/// <summary>
	/// Sorts the character's equipment by the current sort settings and keeps every entry whose
	/// item type is not "ACCESSORY"; the resulting positions are the indexes used by the slots and
	/// materials.
	/// </summary>
	private void SetEquipInfoList() {
		smithyEquipSlotList.Clear();

		ArrayList infoList = SYSortUtility.sortEquipment( SYGameDataManager.Instance.CharacterInfo.EquipInfo , srotEquipType , equipisHigh );
		foreach( Dictionary< string , object > dicTemp in infoList ) {
			EquipUIInfo item = new EquipUIInfo( dicTemp );
			if( item.itemType.CompareTo( "ACCESSORY" ) != 0 ) {
				smithyEquipSlotList.Add( item );
			}
		}
	}

	/// <summary>
	/// Keeps only items whose type equals the ENCHANT_STUFF name, in the order given by the Rair
	/// sort with its flag false.
	/// </summary>
	private void SetItemInfoList() {
		smithyItemSlotList.Clear();

		ArrayList infoList = SYSortUtility.sortItem( SYSortUtility.SortType.Rair , false );
		foreach( Dictionary< string , object > dicTemp in infoList ) {
			ItemUIInfo item = new ItemUIInfo( dicTemp );
			if( item.type.CompareTo( DefineItem.eItemType.ENCHANT_STUFF.ToString() ) == 0 ) {
				smithyItemSlotList.Add( item );
			}
		}
	}

	/// <summary>
	/// Builds rows for the whole capacity, not just owned equipment: with integer division a
	/// capacity of 100 gives 20 rows. Slots past the owned count get a null info so they show
	/// empty.
	/// </summary>
	private void SetEquipItemList() {
		smithyEquipList.Clear();
		int maxSlot = inventoryCountEquipments / 5;
		for( int i = 0 ; i < maxSlot ; i++ ) {
			GameObject tempObj = SYResourceManager.loadAssetResourcesGameObject( "popup" , "ItemSmithyEquipList" );
			scrollUI.AddDragItem( tempObj );
			ItemSmithyEquipList itemList = tempObj.GetComponent<ItemSmithyEquipList>();
			itemList.init( gameObject );

			for( int s = 0 ; s < itemList.itemList.Count ; s++ ) {
				smithyEquipList.Add( itemList.itemList[s] );
			}
		}

		SetCharaText( null );
		for( int i = 0 ; i < smithyEquipList.Count ; i++ ) {
			if( smithyEquipSlotList.Count > i ) {
				smithyEquipList[ i ].SetEquipItem( i , smithyEquipSlotList[ i ] );
				// The main equipment keeps its plain selection, while any other slot shows the
				// source mark only if a material slot holds its index.
				if( i == mainEquipIndex ) {
					smithyEquipList[i].SetSelect( true );
				}
				else {
					CheckSelectEquip( smithyEquipList[ i ] );
				}
			}
			else {
				smithyEquipList[ i ].SetEquipItem( i , ( EquipUIInfo )null );
			}
		}
	}

	/// <summary>
	/// Matches by slot index, so it relies on the material slots storing positions in the current
	/// smithyEquipSlotList order.
	/// </summary>
	private void CheckSelectEquip( ItemSmithyEquip _equipSlot ) {
		for( int i = 0 ; i < materialList.Count ; i++ ) {
			if( materialList[ i ].getEquipInfo != null ) {
				if( materialList[ i ].getEquipIndex == _equipSlot.GetIndex() ) {
					_equipSlot.SetSourceSelect( true );
					return;
				}
			}
		}

		_equipSlot.SetSelect( false );
	}

	private void SetStuffItemList() {
		smithyItemList.Clear();
		// Rounds the row count up: 12 items give 12/5 = 2, and since 12 % 5 is 2, one more row, so
		// 3 rows.
		int maxSlot = smithyItemSlotList.Count / 5;
		maxSlot = smithyItemSlotList.Count % 5 != 0 ? maxSlot+1 : maxSlot;

		for( int i = 0 ; i < maxSlot ; i++ ) {
			GameObject tempObj = SYResourceManager.loadAssetResourcesGameObject( "popup" , "ItemSmithyItemList" );
			scrollUI.AddDragItem( tempObj );
			ItemSmithyItemList itemList = tempObj.GetComponent<ItemSmithyItemList>();
			itemList.init( gameObject );

			for( int s = 0 ; s < itemList.itemList.Count ; s++ ) {
				smithyItemList.Add( itemList.itemList[s] );
			}
		}

		// With no enchant items, no slot gets info and the character text with server text 4215 is
		// shown instead.
		if( smithyItemSlotList.Count != 0 ) {
			SetCharaText( null );
			for( int i = 0 ; i < smithyItemList.Count ; i++ ) {
				if( smithyItemSlotList.Count > i ) {
					smithyItemList[ i ].SetItemInfo( i , smithyItemSlotList[ i ] );
					CheckSelectItem( smithyItemList[ i ] );
				}
				else {
					smithyItemList[ i ].SetItemInfo( i , ( ItemUIInfo )null );
				}
			}
		}
		else {
			SetCharaText( Define.GetSYServerText( 4215 ) );
		}
	}

	private void CheckSelectItem( ItemSmithyItem _equipSlot ) {
		for( int i = 0 ; i < materialList.Count ; i++ ) {
			if( materialList[ i ].getItemInfo != null ) {
				if( materialList[ i ].getItemIndex == _equipSlot.GetIndex() ) {
					_equipSlot.SetSelect( true );
					return;
				}
			}
		}
		
		_equipSlot.SetSelect( false );
	}

	/// <summary>
	/// Refreshes the preview for the main equipment: its current level and value, and, when
	/// materials add exp and the level is below the grade cap, the predicted level, value and gold
	/// cost. Otherwise the predicted fields show "??".
	/// </summary>
	public void SetEnchantResult() {
		if( mainEquipIndex < 0 ) {
			return;
		}

		labelLevelOld.text = "(" + mainEquipItem.level + "/" + mainEquipItem.maxLevel[ mainEquipItem.grade.ToString() ] + ")";
		spriteInfo.gameObject.SetActive( true );
		spriteInfo.spriteName = DefineIcon.EquipStatusSprite( mainEquipItem.itemType );
		spriteInfo.MakePixelPerfect();

		Dictionary<string,object> dicTemp = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx( mainEquipItem.idx );

		// The copy lets the "level" entry be overwritten below to price the predicted level
		// without changing the dictionary held in the equipment data.
		Dictionary<string,object> dicTemp1 = new Dictionary<string, object>();
		foreach( KeyValuePair<string,object> kv in dicTemp ) {
			dicTemp1.Add( kv.Key , kv.Value );
		}

		labelEquipInfoOld.text = SYGameDataManager.Instance.getEquipmentItemValue( dicTemp1 ).ToString( "N0" );

		if( mainEquipItem.level < mainEquipItem.maxLevel[ mainEquipItem.grade.ToString() ]) {
			int getLevel = mainEquipItem.level;
			float getExp = mainEquipItem.exp;
			int getMaterialCount = 0;
			// Exp of each material is asked for against the main equipment's element; only
			// materials giving positive exp count toward the cost.
			for( int i = 0 ; i < materialList.Count ; i ++ ) {
				float exp = materialList[ i ].GetExp( (DefineItem.eElement)smithyEquipSlotList[mainEquipIndex].element );
				getExp += exp;

				if( exp > 0 ) {
					getMaterialCount++;
				}
			}

			if( getExp != 0 ) {
				int levelCount = 0;
				int needExp = 0;
				int beforeExp = 0;
					
				// Entries at or below the current level are skipped; each later entry whose
				// threshold the exp total reaches adds one level, and the first one it misses
				// stops the walk. Example: level 2, exp 250, table {1:0,2:100,3:200,4:300} gives
				// one level, so level 3.
				foreach( KeyValuePair< string , object > kv in equipLevelList ) {
					int tempLevel = int.Parse( kv.Key.ToString() );

					beforeExp = needExp;
					needExp = int.Parse( kv.Value.ToString() );
						
					if( getLevel >= tempLevel ) {
						continue;
					}
					
					if( getExp < needExp ) {
						needExp = beforeExp;
						break;
					}
					levelCount++;
				}

				labelEquipInfo.gameObject.SetActive( true );
				labelLevel.gameObject.SetActive( true );
				labelGoldCost.gameObject.SetActive( true );
				// The predicted level is capped at the grade's max level, so surplus exp cannot
				// push the preview past the cap.
				int resultLevel = mainEquipItem.level + levelCount > mainEquipItem.maxLevel[mainEquipItem.grade.ToString()] ? mainEquipItem.maxLevel[mainEquipItem.grade.ToString()] : mainEquipItem.level + levelCount;
				labelLevel.text = "(" + resultLevel + "/" + mainEquipItem.maxLevel[ mainEquipItem.grade.ToString() ] + ")";
				// Cost is current level times 100 per counted material, e.g. level 5 with 3
				// materials costs 1,500; the red color tag marks a cost above the user's gold.
				costGold = mainEquipItem.level * 100 * getMaterialCount;
				labelGoldCost.text = ( userGold < costGold ? "[ff0000]" : "[-]" ) + costGold.ToString("###,##0");

				dicTemp1[ "level" ] = resultLevel;
				labelEquipInfo.text = SYGameDataManager.Instance.getEquipmentItemValue( dicTemp1 ).ToString( "N0" );
			}
			else {
				labelEquipInfo.text = "??";
				labelLevel.text = "??";
				labelGoldCost.text = "??";
			}
		}
		else {
			labelEquipInfo.text = "??";
			labelLevel.text = "??";
			labelGoldCost.text = "??";
		}
	}

	/// <summary>
	/// In Main mode the click replaces the main equipment and stops the slot animation. In Source
	/// mode it puts the equipment into the first of material slots 0 to 4 that holds neither
	/// equipment nor item.
	/// </summary>
	private void OnEquipClick( GameObject _obj ) {
		ItemSmithyEquip equipSlot = _obj.GetComponent<ItemSmithyEquip>();

		if( enchantType == eEnchantType.Main ) {
			if( mainEquipIndex > -1 ) {
				smithyEquipList[ mainEquipIndex ].SetSelect( false );
			}
			mainEquipIndex = equipSlot.GetIndex();
			EndAction();
			equipSlot.SetSelect( true );

			mainEquipItem = smithyEquipSlotList[ mainEquipIndex ];
			equipEnchant.SetItemInfo( mainEquipIndex , mainEquipItem );
		}
		else if( enchantType == eEnchantType.Source ) {
			EquipUIInfo equipItem = smithyEquipSlotList[ equipSlot.GetIndex() ];
			if( equipItem != null ) {
				// Equipment with the mounting flag set cannot be a material; its slot is
				// deselected and nothing is added.
				if( equipItem.mounting  ) {
					equipSlot.SetSelect( false );
					return;
				}
			}
			
			if( materialList[0].getEquipIndex < 0 && materialList[0].getItemIndex < 0 ) {
				materialList[0].SetEquipInfo( equipSlot.GetIndex() , equipItem );
				equipSlot.SetSourceSelect( true );
				SetEnchantResult();
			}
			else if( materialList[1].getEquipIndex < 0 && materialList[1].getItemIndex < 0 ) {
				materialList[1].SetEquipInfo( equipSlot.GetIndex() , equipItem );
				equipSlot.SetSourceSelect( true );
				SetEnchantResult();
			}
			else if( materialList[2].getEquipIndex < 0 && materialList[2].getItemIndex < 0 ) {
				materialList[2].SetEquipInfo( equipSlot.GetIndex() , equipItem );
				equipSlot.SetSourceSelect( true );
				SetEnchantResult();
			}
			else if( materialList[3].getEquipIndex < 0 && materialList[3].getItemIndex < 0 ) {
				materialList[3].SetEquipInfo( equipSlot.GetIndex() , equipItem );
				equipSlot.SetSourceSelect( true );
				SetEnchantResult();
			}
			else if( materialList[4].getEquipIndex < 0 && materialList[4].getItemIndex < 0 ) {
				materialList[4].SetEquipInfo( equipSlot.GetIndex() , equipItem );
				equipSlot.SetSourceSelect( true );
				SetEnchantResult();
			}
			else {
				equipSlot.SetSelect( false );
			}
		}
	}

	/// <summary>
	/// Item clicks act only in Source mode and fill the first empty material slot from 0 to 4, as
	/// equipment clicks do. When all five are full nothing happens.
	/// </summary>
	private void OnItemClick( GameObject _obj ) {
		ItemSmithyItem itemSlot = _obj.GetComponent<ItemSmithyItem>();
		if( enchantType == eEnchantType.Source ) {
			if( materialList[0].getEquipIndex < 0 && materialList[0].getItemIndex < 0 ) {
				materialList[0].SetItemInfo( itemSlot.GetIndex() , smithyItemSlotList[ itemSlot.GetIndex() ] );
				itemSlot.SelectItem( true );
				SetEnchantResult();
			}
			else if( materialList[1].getEquipIndex < 0 && materialList[1].getItemIndex < 0 ) {
				materialList[1].SetItemInfo( itemSlot.GetIndex() , smithyItemSlotList[ itemSlot.GetIndex() ] );
				itemSlot.SelectItem( true );
				SetEnchantResult();
			}
			else if( materialList[2].getEquipIndex < 0 && materialList[2].getItemIndex < 0 ) {
				materialList[2].SetItemInfo( itemSlot.GetIndex() , smithyItemSlotList[ itemSlot.GetIndex() ] );
				itemSlot.SelectItem( true );
				SetEnchantResult();
			}
			else if( materialList[3].getItemIndex < 0 && materialList[3].getEquipIndex < 0 ) {
				materialList[3].SetItemInfo( itemSlot.GetIndex() , smithyItemSlotList[ itemSlot.GetIndex() ] );
				itemSlot.SelectItem( true );
				SetEnchantResult();
			}
			else if( materialList[4].getEquipIndex < 0 && materialList[4].getItemIndex < 0 ) {
				materialList[4].SetItemInfo( itemSlot.GetIndex() , smithyItemSlotList[ itemSlot.GetIndex() ] );
				itemSlot.SelectItem( true );
				SetEnchantResult();
			}
		}
	}

	/// <summary>
	/// Clears the main equipment and restarts the slot animation. The equipment list is indexed
	/// only on the equipment tab because TabInvenChange empties it when the item tab is shown.
	/// </summary>
	private void OnMainEquipClick( int _index ) {
		if( invenType == eInvenType.Equip ) {
			smithyEquipList[ mainEquipIndex ].SetSelect( false );
		}
		mainEquipIndex = -1;
		mainEquipItem = null;
		StartAction();
	}

	/// <summary>
	/// The inventory slot is deselected only on the item tab; on the equipment tab smithyItemList
	/// is empty, so indexing it would fail.
	/// </summary>
	private void OnRemoveItemClick( GameObject _obj ) {
		ItemSmithySource itemSource = _obj.GetComponent<ItemSmithySource>();
		if( invenType == eInvenType.Item ) {
			smithyItemList[ itemSource.getItemIndex ].SelectItem( false );
		}
		itemSource.SetItemInfo( -1 , null );
		SetEnchantResult();
	}

	private void OnRemoveEquipClick( GameObject _obj ) {
		ItemSmithySource itemSource = _obj.GetComponent<ItemSmithySource>();
		if( invenType == eInvenType.Equip ) {
			smithyEquipList[ itemSource.getEquipIndex ].SetSelect( false );
		}
		itemSource.SetEquipInfo( -1 , null );
		SetEnchantResult();
	}

	/// <summary>
	/// Source mode is reached only with a main equipment chosen whose level is below the max level
	/// for its grade; otherwise a message popup is shown and the mode stays Main.
	/// </summary>
	private void OnSelectSourceClick() {
		if( mainEquipIndex < 0 ) {
			PopupCommon temp = PopupCommon.show ();
			temp.setTitle( Define.GetSYServerText( 41234 ) );
			temp.setMessage( Define.GetSYServerText( 41236 ) );
			temp.addDoneButton( Define.GetSYServerText( 41233 ) );
			return;
		}

		if( mainEquipItem.level >= mainEquipItem.maxLevel[ mainEquipItem.grade.ToString() ] ) {
			PopupCommon temp = PopupCommon.show ();
			temp.setTitle( Define.GetSYServerText( 41234 ) );
			temp.setMessage( Define.GetSYServerText( 41232 ) );
			temp.addDoneButton( Define.GetSYServerText( 41628 ) );
			return;
		}


		TabEnchantChange( eEnchantType.Source );
	}
	/// <summary>
	/// Does nothing when the mode is unchanged. Entering Source mode shows the user's gold, marks
	/// the main equipment slot on the equipment tab, and refreshes the preview.
	/// </summary>
	private void TabEnchantChange( eEnchantType _enchantType ) {
		if( enchantType == _enchantType ) {
			return;
		}

		enchantType = _enchantType;

		switch( enchantType ) {
			case eEnchantType.Main:
				objEquipMain.SetActive( true );
				objSoureItem.SetActive( false );
				
				if( mainEquipIndex > -1 ) {
					smithyEquipList[ mainEquipIndex ].Action( false );
				}
			break;
			case eEnchantType.Source:
				objEquipMain.SetActive( false );
				objSoureItem.SetActive( true );
				labelGold.text = userGold.ToString("###,##0");

				if( mainEquipIndex > -1 ) {
					if( invenType == eInvenType.Equip ) {
						smithyEquipList[ mainEquipIndex ].Action( true );
					}
				}

				SetEnchantResult();
			break;
		}
	}

	/// <summary>
	/// Both scroll-backed lists and the scroll are cleared on every real switch, so only the shown
	/// tab's slots exist and handlers must check invenType before indexing either list.
	/// </summary>
	private void TabInvenChange( eInvenType _invenType ) {
		if( invenType == _invenType ) {
			return;
		}
		invenType = _invenType;

		smithyEquipList.Clear();
		smithyItemList.Clear();
		scrollUI.Clear();

		switch( invenType ) {
			case eInvenType.Equip:
				labelItemCount.gameObject.SetActive( true );
				labelItemCount.text = Define.GetSYServerText( 41208 , smithyEquipSlotList.Count.ToString() , inventoryCountEquipments.ToString() );

				buttonEquip.SetDisable( true );
				buttonItem.SetDisable( false );
				SetEquipItemList();

				labelSortText.text = Define.GetSYServerText( sortTextNum );
				buttonSort.SetActive( true );
			break;
			case eInvenType.Item:
				labelItemCount.gameObject.SetActive( false );
				buttonEquip.SetDisable( false );
				buttonItem.SetDisable( true );
				
				SetStuffItemList();

				// The item tab always shows server text 95004 and hides the sort button, matching
				// OnSortClick ignoring clicks on that tab.
				labelSortText.text = Define.GetSYServerText( 95004 );
				buttonSort.SetActive( false );
			break;
		}
	}

	private void OnEquipTabClick( UIButtonImage.eButtonState _state ) {
		if( buttonEquip.OnButton( _state ) ) {
			TabInvenChange( eInvenType.Equip );
		}
	}	
	public void OnItemTabClick( UIButtonImage.eButtonState _state ) {
		if( buttonItem.OnButton( _state ) ) {
			TabInvenChange( eInvenType.Item );
		}
	}

	/// <summary>
	/// The values are cast straight from the dictionary, so "SortType" must hold a boxed int and
	/// "isHigh" a boxed bool; the same settings again skip the reload.
	/// </summary>
	private void OnSetSort( Dictionary<string, object> _dic ) {
		if( (SYSortUtility.SortType)( int )_dic[ "SortType" ] == srotEquipType && equipisHigh == (bool)_dic[ "isHigh" ] ) {
			return;
		}

		srotEquipType = (SYSortUtility.SortType)( int )_dic[ "SortType" ];
		equipisHigh = (bool)_dic[ "isHigh" ];
		sortTextNum = int.Parse( _dic[ "TextNum" ].ToString() );
		labelSortText.text = Define.GetSYServerText( sortTextNum );
		Relode();
	}

	/// <summary>
	/// Keys are server text ids for the sort labels, several pairs sharing one sort type; the sort
	/// popup gets this table with this popup's object as its target.
	/// </summary>
	private void OnSortClick() {
		if( invenType == eInvenType.Item ) {
			return;
		}
		
		Dictionary<string, object> dicTemp = new Dictionary<string, object>();
		dicTemp.Add( "targetObject" , gameObject );
		Dictionary<string, object> dicSort = new Dictionary<string, object>();
		dicSort.Add( "95001" , SYSortUtility.SortType.GetItem );
		dicSort.Add( "95002" , SYSortUtility.SortType.WeaponType );
		dicSort.Add( "95003" , SYSortUtility.SortType.Rair );
		dicSort.Add( "95004" , SYSortUtility.SortType.Rair );
		dicSort.Add( "95005" , SYSortUtility.SortType.Level );
		dicSort.Add( "95006" , SYSortUtility.SortType.Level );
		dicSort.Add( "95007" , SYSortUtility.SortType.Attack );
		dicSort.Add( "95008" , SYSortUtility.SortType.Attack );
		dicSort.Add( "95009" , SYSortUtility.SortType.SkillLevel );
		dicSort.Add( "95010" , SYSortUtility.SortType.SkillLevel );
		dicSort.Add( "95011" , SYSortUtility.SortType.Attribute );
		dicTemp.Add( "dicSort" , dicSort );
		
		SYPopupManager.Instance.pushPopup( Popup_Index.Main_Sort , dicTemp );
	}

	/// <summary>
	/// Frees every material slot of the shown kind and clears its inventory mark, then returns to
	/// the equipment tab and Main mode.
	/// </summary>
	private void OnResetClick() {
		switch( invenType ) {
			case eInvenType.Equip:
				for( int i = 0; i < materialList.Count; i++ ) {
					if( materialList[ i ].getEquipIndex > -1 ) {
						smithyEquipList[ materialList[ i ].getEquipIndex ].SetSelect( false );
						materialList[ i ].SetEquipInfo( -1 , null );
					}
				}
			break;
			case eInvenType.Item:
				for( int i = 0; i < materialList.Count; i++ ) {
					if( materialList[ i ].getItemIndex > -1 ) {
						smithyItemList[ materialList[ i ].getItemIndex ].SelectItem( false );
						materialList[ i ].SetItemInfo( -1 , null );
					}
				}
			break;
		}
		TabInvenChange( eInvenType.Equip );
		TabEnchantChange( eEnchantType.Main );
	}

	/// <summary>
	/// Sends the enhancement only when the user's gold covers the last computed cost, a main
	/// equipment is set, and at least one material gives positive exp for its element.
	/// </summary>
	private void OnEnchantOkClick() {
		if( costGold > userGold ) {
			PopupCommon temp = PopupCommon.show ();
			temp.setTitle( Define.GetSYServerText( 41234 ) );
			temp.setMessage( Define.GetSYServerText( 41237 ) );
			temp.addDoneButton( Define.GetSYServerText( 41233 ) );
			return;
		}

		int checkCount = 0;
		for( int i = 0 ; mainEquipItem != null && i < materialList.Count ; i++ ) {
			float exp = materialList[ i ].GetExp( (DefineItem.eElement)mainEquipItem.element );
			if( exp > 0 ) {
				checkCount++;
			}
		}

		if( mainEquipItem == null || checkCount == 0 ) {
			PopupCommon temp = PopupCommon.show ();
			temp.setTitle( Define.GetSYServerText( 41234 ) );
			temp.setMessage( Define.GetSYServerText( 41235 ) );
			temp.addDoneButton( Define.GetSYServerText( 41233 ) );
			return;
		}

		WebObject web = new WebObject ();
		web.WebEvent += new WebObject.WebDelegate ( resultEnchant );
		web.setParam( "command" , "equipment_enhance" );
		web.setParam( "equip_idx" , mainEquipItem.idx );

		JSONObject jsonEquip = new JSONObject();

		JSONObject jsonItem = new JSONObject();
		// Item materials are grouped by item id with a use count, e.g. two slots holding the same
		// id send that id with 2; equipment materials are sent as a list of their idx values.
		Dictionary< string , int > itemTemp = new Dictionary<string, int>();
		for( int i = 0 ; i < materialList.Count ; i++ ) {
			if( materialList[ i ].getEquipIndex > -1 ) {
				jsonEquip.Add( materialList[ i ].getEquipInfo.idx.ToString() );

			}
			else if( materialList[ i ].getItemIndex > -1 ) {
				if( itemTemp.ContainsKey( materialList[ i ].getItemInfo.itmeId ) ) {
					itemTemp[ materialList[ i ].getItemInfo.itmeId ]++;
				}
				else {
					itemTemp.Add( materialList[ i ].getItemInfo.itmeId , 1 );
				}
			}
		}
		web.setParam( "stuff_equips" , jsonEquip.print() );

		// "stuff_items" is sent only when any item material exists, while "stuff_equips" is always
		// sent, possibly as an empty list.
		if( itemTemp.Count > 0 ) {
			foreach( KeyValuePair< string , int > kv in itemTemp ) {
				jsonItem.AddField( kv.Key , kv.Value );
			}
			web.setParam( "stuff_items" , jsonItem.print() );
		}

		WebConnector.Instance.request ( web );
	}

	/// <summary>
	/// Only an OK state is handled: the response parts and the main equipment go to the enchant
	/// effect, the stored gold is updated from the response, and OnOkClick runs. Any other state
	/// makes no change here.
	/// </summary>
	public void resultEnchant( Dictionary<string, object> result ) {
		int state = int.Parse( ( string )result [ "state" ] );

		if( state == (int)SYDefine.eRESULT.OK ) {
			Dictionary< string ,object > dicTemp = new Dictionary< string , object >();
			dicTemp.Add( "results" , result[ "results" ] );
			dicTemp.Add( "mainEquipIndex" , mainEquipItem );
			dicTemp.Add( "removed_equips_idx" , result[ "removed_equips_idx" ] );
			dicTemp.Add( "use_items" , result[ "use_items" ] );
			SYEffectManager.Instance.pushEffect( Effect_Index.Smithy_EquipEnchant , dicTemp );
			SYGameDataManager.Instance.setUserInfo( "gold" , result[ "gold" ].ToString() );
			OnOkClick();
		}
	}
}
