/*
 * Shows a crafting popup for one item: its details, the materials it needs with owned counts, and
 * a quantity picker whose gold cost follows the chosen amount. init reads an ItemUICreatInfo from
 * the passed dictionary, fills the labels, lays out one slot per material and computes maxCreat,
 * the largest quantity the materials and the 99-item cap allow. The left and right buttons move
 * itemCountCreat between 1 and maxCreat, and OnOkClick checks gold, materials and the settings
 * item limit before posting an item_make request. result applies the server's gold and item
 * changes, refreshes the smithy layer underneath and plays the exchange effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupExchangeCreatUI : SYLayer_Popup
{
	public UILabel labelName;
	public UILabel labelItemCount;
	public UILabel labelItemKind;
	public UILabel labelDescription;
	public UISprite spriteItemLien;
	public UITexture spriteItemIcon;
	public UISprite spriteBg;
	
	public UILabel labelUserGold;
	public UILabel labelGoldCost;
	public UILabel labelItemCreatCount;
	
	public UIScaleButton buttonOk;
	public UIScaleButton buttonLeft;
	public UIScaleButton buttonRight;
	
	private int userGold;
	private int itemCount;
	
	private int itemCountCreat;
	/// <summary>
	/// Upper bound of the quantity picker; starts at 10 and is lowered in init by materials and the
	/// item cap.
	/// </summary>
	private int maxCreat = 10;
	
	public List<ItemSlotUIInfo> itemSlotUIInfoList = new List<ItemSlotUIInfo>();
	
	private ItemUICreatInfo itemCreatInfo;

	/// <summary>
	/// Item count cap used to limit maxCreat by what is already owned.
	/// </summary>
	private int slotMax = 99;

	private GameObject snedObj;
	
	/// <summary>
	/// The ItemUICreatInfo key is indexed directly and must be present; GameObject is optional.
	/// </summary>
	public override void init( Dictionary<string, object> _dic )
	{
		base.init( _dic );
		
		// All slots are reset first, so slots beyond the material count stay empty.
		for( int i = 0; i < itemSlotUIInfoList.Count; i++ )
		{
			itemSlotUIInfoList[i].SetItemInfo( null );
		}
		
		itemCreatInfo = ( ItemUICreatInfo )_dic[ "ItemUICreatInfo" ];

		if( _dic.ContainsKey( "GameObject" ))
		{
			snedObj = ( GameObject )_dic[ "GameObject" ];
		}

		Dictionary<string, object> _userInfo = SYGameDataManager.Instance.getUserInfo();
		userGold = int.Parse( _userInfo[ "gold" ].ToString() );
		
		itemCount = SYGameDataManager.Instance.getItemCount( itemCreatInfo.itemId );
		
		itemCountCreat = 1;
		
		labelName.text = itemCreatInfo.itemName;
		labelItemKind.text = DefineItem.GetItemTypeText( itemCreatInfo.type );
		labelDescription.text = itemCreatInfo.description;
		labelItemCount.text = itemCount.ToString( "###,##0" );
		labelItemCreatCount.text = itemCountCreat.ToString();

		labelUserGold.text = userGold.ToString( "###,##0" );
		labelGoldCost.text = ( itemCreatInfo.stuffPrice * itemCountCreat ).ToString( "###,##0" );
		
		spriteItemIcon.mainTexture = DefineIcon.GetItemIconName_x250( itemCreatInfo.itemId );
		spriteItemIcon.SetDimensions( 250, 250 );
		
		spriteItemLien.spriteName = DefineItem.GetSlotItemFrameName( itemCreatInfo.rarity );
		spriteItemLien.MakePixelPerfect();

		spriteBg.spriteName = DefineItem.GetSlotItemBGName( itemCreatInfo.rarity, true );
		spriteBg.MakePixelPerfect();
		
		int _slotIndex = 0;
		// Each material lowers maxCreat to owned divided by needed; needing 3 with 10 owned gives
		// 3, needing 2 with 20 owned gives 10, so maxCreat ends at 3. Any shortfall sets it to 0,
		// and the min keeps it there.
		foreach( KeyValuePair<string, int> _object in itemCreatInfo.stuffForMaking )
		{
			int _itemCount = SYGameDataManager.Instance.getItemCount( _object.Key );

			string _itemCount2;
			if( _object.Value > _itemCount )
			{
				maxCreat = 0;
				// NGUI color tags: red for a shortfall, default color otherwise, shown as
				// needed/owned.
				_itemCount2 = "[ff0000]" + _object.Value + "/" + _itemCount;
			}
			else
			{
				int _maxNum = _itemCount / _object.Value;
				maxCreat = maxCreat > _maxNum? _maxNum: maxCreat;
				_itemCount2 = "[-]" + _object.Value + "/" + _itemCount;
			}
			// Material i goes into slot i, so the slot list needs at least as many entries as
			// there are materials.
			itemSlotUIInfoList[ _slotIndex ].SetSprite( _object.Key, _itemCount2 );
			_slotIndex ++;
		}
		
		refreshPosition();

		// Caps by room left under slotMax: owning 95 caps at 4, and owning more than 99 goes
		// negative and is clamped to 0.
		maxCreat = slotMax - itemCount < maxCreat ? slotMax - itemCount : maxCreat;
		maxCreat = maxCreat < 0 ? 0 : maxCreat;

		// Labels show 0 while itemCountCreat stays 1.
		if( maxCreat == 0 )
		{
			labelItemCreatCount.text = "0";
			labelGoldCost.text = "0";
		}
		
		base.init();
	}
	
	/// <summary>
	/// Fixed layouts for one to five materials; any other count leaves the slot positions as they
	/// were.
	/// </summary>
	private void refreshPosition()
	{
		switch( itemCreatInfo.stuffForMaking.Count )
		{
		case 1:
			itemSlotUIInfoList[0].setPosition( new Vector3( 178, 190 ) );
			break;
		case 2:
			itemSlotUIInfoList[0].setPosition( new Vector3( 125, 190 ) );
			itemSlotUIInfoList[1].setPosition( new Vector3( 231, 190 ) );
			break;
		case 3:
			itemSlotUIInfoList[0].setPosition( new Vector3( 125, 232 ) );
			itemSlotUIInfoList[1].setPosition( new Vector3( 231, 232 ) );
			itemSlotUIInfoList[2].setPosition( new Vector3( 178, 148 ) );
			break;
		case 4:
			itemSlotUIInfoList[0].setPosition( new Vector3( 125, 232 ) );
			itemSlotUIInfoList[1].setPosition( new Vector3( 231, 232 ) );
			itemSlotUIInfoList[2].setPosition( new Vector3( 125, 148 ) );
			itemSlotUIInfoList[3].setPosition( new Vector3( 231, 148 ) );
			break;
		case 5:
			itemSlotUIInfoList[0].setPosition( new Vector3( 77, 232 ) );
			itemSlotUIInfoList[1].setPosition( new Vector3( 178, 232 ) );
			itemSlotUIInfoList[2].setPosition( new Vector3( 281, 232 ) );
			itemSlotUIInfoList[3].setPosition( new Vector3( 125, 148 ) );
			itemSlotUIInfoList[4].setPosition( new Vector3( 231, 148 ) );
			break;
		}
	}

	/// <summary>
	/// Recomputes the count and gold labels from the current quantity.
	/// </summary>
	private void CreatItemCost()
	{
		labelItemCreatCount.text = itemCountCreat.ToString();
		labelGoldCost.text = ( itemCreatInfo.stuffPrice * itemCountCreat ).ToString( "###,##0" );
	}

	private void OnLeftClick()
	{
		if( maxCreat == 0 )
		{
			return;
		}
		// The quantity never goes below 1.
		itemCountCreat = itemCountCreat - 1 < 1? 1: itemCountCreat - 1;
		CreatItemCost();
	}

	private void OnRightClick()
	{
		if( maxCreat == 0 )
		{
			return;
		}
		// The quantity stops at maxCreat; with maxCreat 3, 2 becomes 3 and 3 stays 3.
		itemCountCreat = itemCountCreat + 1 >= maxCreat? maxCreat: itemCountCreat + 1;	
		CreatItemCost();
	}
	
	/// <summary>
	/// Checks run in order: gold, materials, item limit, then the server request.
	/// </summary>
	public override void OnOkClick()
	{
		if( itemCountCreat < 0 )
		{
			return;
		}
		
		// When maxCreat is 0 the quantity is still 1, so a shortage of gold for one item is
		// reported before the material message.
		if( itemCreatInfo.stuffPrice * itemCountCreat > userGold )
		{
			PopupCommon _popup = PopupCommon.show();
			_popup.setTitle( Define.GetSYServerText( 43230 ) );
			_popup.setMessage( Define.GetSYServerText( 43233 ) );
			_popup.addDoneButton( Define.GetSYServerText( 43228 ) , null );
			return;
		}
		
		if( maxCreat == 0 )
		{
			PopupCommon _popup = PopupCommon.show();
			_popup.setTitle( Define.GetSYServerText( 43230 ) );
			_popup.setMessage( Define.GetSYServerText( 43237 ) );
			_popup.addDoneButton( Define.GetSYServerText( 43228 ) , null );
			return;
		}
		
		// Reads the owned count at click time rather than the value cached in init.
		int _itemCount = SYGameDataManager.Instance.getItemCount( itemCreatInfo.itemId );
		SettingsUIInfo _settingsUIInfo = new SettingsUIInfo( ( Dictionary<string, object> )SYGameInfoManager.Instance.getData( "settings" ) );
		// Compares against the chosen quantity, so only a craft that would exceed the inventory
		// limit is stopped.
		if( _itemCount + itemCountCreat > _settingsUIInfo.item )
		{
			PopupCommon _popup = PopupCommon.show();
			_popup.setTitle( Define.GetSYServerText( 43230 ) );
			_popup.setMessage( Define.GetSYServerText( 43229 ) );
			_popup.addDoneButton( Define.GetSYServerText( 43228 ) , null );
			return;
		}
		
		// The server reply is handled by result.
		WebObject _webObject = new WebObject();
		_webObject.WebEvent += result;
		_webObject.setParam( "command", "item_make" );
		_webObject.setParam( "item_id", itemCreatInfo.itemId );
		_webObject.setParam( "amount", itemCountCreat );
		WebConnector.Instance.request( _webObject );
	}
	
	/// <summary>
	/// On OK it applies changes; state 11 shows the same message as the local item-limit check;
	/// other states do nothing.
	/// </summary>
	public void result( Dictionary<string, object> _result )
	{
		int msg = int.Parse( ( string )_result[ "state" ] );

		if( msg == (int)SYDefine.eRESULT.OK )
		{
			// Gold is updated only when the reply carries it.
			if( _result.ContainsKey( "gold" ) )
			{
				SYGameDataManager.Instance.setUserInfo( "gold", _result[ "gold" ].ToString() );
			}
			// The use section updates or removes the spent materials; the new section then updates
			// stacks and adds new items.
			Dictionary<string, object> _results         = SYDefine.convertObjectToDictionary( _result,   "results" );
			Dictionary<string, object> _ResultUse       = SYDefine.convertObjectToDictionary( _results,  "use" );
			SYGameDataManager.Instance.updateItems( SYDefine.convertObjectToArray( _ResultUse,   "update" ) );
			SYGameDataManager.Instance.removeItems( SYDefine.convertObjectToArray( _ResultUse,   "remove" ) );
			
			Dictionary<string, object> _ResultNew       = SYDefine.convertObjectToDictionary( _results,    "new" );
			SYGameDataManager.Instance.updateItems( SYDefine.convertObjectToArray( _ResultNew,   "update" ) );
			SYGameDataManager.Instance.addItems( SYDefine.convertObjectToArray( _ResultNew,   "new" ) );
			
			// Refreshes whichever smithy screen, SmithyUI or SmithyUI_1, is on the current layer.
			SmithyUI _smithyUI = SYSceneManager.Instance.NowLayer_UI.GetComponent<SmithyUI>();
			if ( _smithyUI != null )
			{
				_smithyUI.Refresh();
			}else{
				SmithyUI_1 _smithyUI_1 = SYSceneManager.Instance.NowLayer_UI.GetComponent<SmithyUI_1>();
				if ( _smithyUI_1 != null )
				{
					_smithyUI_1.Refresh();	
				}
			}
			
			// The effect receives the whole server reply.
			SYEffectManager.Instance.pushEffect( Effect_Index.Smithy_Exchange,  _result );
			base.OnOkClick();
		}
		else if( msg == 11 )
		{
			PopupCommon _popup = PopupCommon.show();
			_popup.setTitle( Define.GetSYServerText( 43230 ) );
			_popup.setMessage( Define.GetSYServerText( 43229 ) );
			_popup.addDoneButton( Define.GetSYServerText( 43228 ) , null );
		}
	}
}
