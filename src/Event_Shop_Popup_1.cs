/*
 * Confirms one event shop purchase. init reads the dictionary built by
 * Event_Shop_Item_Slot_1.onBtnBuy and shows the price with a gold or cash sprite on the gold tab,
 * or with the event point texture otherwise. OnOkClick checks the player's current points against
 * the price, then either shows a shortage message or sends a gold-shop or point-shop buy request.
 * resultBuyEventItem applies the returned items, equipment, currencies, event points and purchase
 * history to SYGameDataManager and has the main shop reload the tab, or shows a message for known
 * failure states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Event_Shop_Popup_1 : SYLayer_Popup {

	private Event_Shop_1 m_mainUI;
	private Event_Shop_1.EventShopItem m_shopItem;
	private string m_event_id;
	private string m_shop_id;
	/// <summary>
	/// Kept as a string because it is only sent as the "index" request parameter.
	/// </summary>
	private string m_shop_index;
	private string m_point_id;
	private int m_price;

	public UISprite m_spritePriceIcon;
	public UITexture m_texturePriceIcon;
	public UILabel m_labelPrice;
	public UILabel m_labelItemName;
	public SYItemIcon m_ItemIcon;

	public override void init( Dictionary<string, object> _dic)
	{
		base.init(_dic);

		m_mainUI = (Event_Shop_1)_dic["mainUI"];
		m_shopItem = (Event_Shop_1.EventShopItem)_dic["shopItem"];
		m_shop_index = SYDefine.convertObjectToString( _dic, "shop_index" );
		m_event_id = SYDefine.convertObjectToString( _dic, "event_id" );
		m_shop_id = SYDefine.convertObjectToString( _dic, "shop_id" );
		m_point_id = SYDefine.convertObjectToString( _dic, "point_id" );
		Texture icon_texture = (Texture)_dic["icon_texture"];
		m_price = SYDefine.convertObjectToInt( _dic, "price" );

		string item_type = SYDefine.convertObjectToString( _dic, "item_type" );
		string item_id = SYDefine.convertObjectToString( _dic, "item_id" );
		int item_value = SYDefine.convertObjectToInt( _dic, "item_value" );

		// The gold tab uses the GOLD or CASH sprite and leaves it unchanged for other point ids.
		// Other tabs hide the sprite and show the passed texture.
		if( m_shopItem.m_enumTabType == Event_Shop_1.eEventTabButtonType.ShopGold )
		{
			m_texturePriceIcon.gameObject.SetActive( false );

			if( m_point_id.Equals( "GOLD" ) )
			{
				m_spritePriceIcon.spriteName = "icon_G";
			} else if( m_point_id.Equals( "CASH" ) )
			{
				m_spritePriceIcon.spriteName = "icon_D";
			}
		}
		else
		{
			m_spritePriceIcon.gameObject.SetActive( false );
			m_texturePriceIcon.mainTexture = icon_texture;
		}

		m_labelPrice.text = "X " + m_price.ToString( "N0" );

		m_ItemIcon.setData( item_type, item_id, item_value, 1.3f );
		m_labelItemName.text = m_ItemIcon.ItemName;
	}

	public override void OnOkClick ()
	{
		// base.OnOkClick runs before the point check, whichever branch follows.
		base.OnOkClick ();

		int myPoint = SYGameDataManager.Instance.getEventPoint( m_point_id );

		// Equal points are enough. With a price of 300, 300 points send the request, while 250
		// points show a message and send nothing.
		if( m_price > myPoint )
		{
			// GOLD and CASH use shortage text 14257, and every other point id uses 14258.
			if( m_point_id.Equals( "GOLD" ) || m_point_id.Equals( "CASH" ) )
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add( "text", Define.GetSYServerText(14257) );
				SYEffectManager.Instance.pushEffect( Effect_Index.EffectCommonMessage, dic );
			} else
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add( "text", Define.GetSYServerText(14258) );
				SYEffectManager.Instance.pushEffect( Effect_Index.EffectCommonMessage, dic );
			}
		} else
		{
			// Both requests carry the same parameters and buy exactly one unit; only the command
			// differs.
			if( m_point_id.Equals( "GOLD" ) || m_point_id.Equals( "CASH" ) )
			{
				WebObject web = new WebObject ();
				web.WebEvent += resultBuyEventItem;
				web.setParam( "command", "event_mission_gold_shop_buy" );
				web.setParam( "event_id", m_event_id );
				web.setParam( "shop_id", m_shop_id );
				web.setParam( "index", m_shop_index );
				web.setParam( "amount", "1" );
				WebConnector.Instance.request (web);
			} else 
			{
				WebObject web = new WebObject ();
				web.WebEvent += resultBuyEventItem;
				web.setParam( "command", "event_mission_point_shop_buy" );
				web.setParam( "event_id", m_event_id );
				web.setParam( "shop_id", m_shop_id );
				web.setParam( "index", m_shop_index );
				web.setParam( "amount", "1" );
				WebConnector.Instance.request( web );
			}
		}
	}

	/// <summary>
	/// Handles the buy reply. On OK, values from the nested "result" dictionary are applied first
	/// and top-level ones after, so a top-level cash, cash_gift or gold replaces the nested value
	/// when both are present.
	/// </summary>
	public void resultBuyEventItem( Dictionary<string, object> result )
	{
		int state = int.Parse( (string)result["state"] );

		if( state == (int)SYDefine.eRESULT.OK )
		{
			Dictionary<string, object> result_item_list = SYDefine.convertObjectToDictionary( result, "result" );

			if( result_item_list.ContainsKey( "items" ) )
			{
				Dictionary<string, object> items = SYDefine.convertObjectToDictionary( result_item_list, "items" );

				if( items != null )
				{
					ArrayList updateItems = SYDefine.convertObjectToArray( items, "update" );
					ArrayList newItems = SYDefine.convertObjectToArray( items, "new" );

					// Both the updated and the new item lists go through addItems.
					SYGameDataManager.Instance.addItems( updateItems );
					SYGameDataManager.Instance.addItems( newItems );
				}
			}

			if( result_item_list.ContainsKey( "equipments" ) )
			{
				ArrayList equipments = SYDefine.convertObjectToArray( result_item_list, "equipments" );

				SYGameDataManager.Instance.CharacterInfo.EquipInfo.addEquipments( equipments );
			}

			if( result_item_list.ContainsKey( "cash" ) )
			{
				SYGameDataManager.Instance.setUserInfo( "cash", SYDefine.convertObjectToString( result_item_list, "cash" ) );
			}

			if( result_item_list.ContainsKey( "cash_gift" ) )
			{
				SYGameDataManager.Instance.setUserInfo( "cash_gift", SYDefine.convertObjectToString( result_item_list, "cash_gift" ) );
			}

			if( result_item_list.ContainsKey( "gold" ) )
			{
				SYGameDataManager.Instance.setUserInfo( "gold", SYDefine.convertObjectToString( result_item_list, "gold" ) );
			}

			if( result_item_list.ContainsKey( "gacha_point" ) )
			{
				SYGameDataManager.Instance.setUserInfo( "gacha_point", SYDefine.convertObjectToString( result_item_list, "gacha_point" ) );
			}

			if( result.ContainsKey( "cash" ) )
			{
				SYGameDataManager.Instance.setUserInfo( "cash", SYDefine.convertObjectToString( result, "cash" ) );
			}
			
			if( result.ContainsKey( "cash_gift" ) )
			{
				SYGameDataManager.Instance.setUserInfo( "cash_gift", SYDefine.convertObjectToString( result, "cash_gift" ) );
			}
			
			if( result.ContainsKey( "gold" ) )
			{
				SYGameDataManager.Instance.setUserInfo( "gold", SYDefine.convertObjectToString( result, "gold" ) );
			}
			
			if( result.ContainsKey( "summon_stone" ) )
			{
				SYGameDataManager.Instance.setUserInfo( "summon_stone", SYDefine.convertObjectToString( result, "summon_stone" ) );
			}

			if( result.ContainsKey( "result_point" ) )
			{
				Dictionary<string, object> resultPoint = SYDefine.convertObjectToDictionary( result, "result_point" );
				// Stores the new point total and coin value for the spent point id.
				SYGameDataManager.Instance.setEventPoint(
					SYDefine.convertObjectToString( resultPoint, "point_id" ),
					SYDefine.convertObjectToInt( resultPoint, "point" ),
					SYDefine.convertObjectToInt( resultPoint, "coin" ) );
			}

			if( result.ContainsKey( "result_history" ) )
			{
				Dictionary<string, object> history = SYDefine.convertObjectToDictionary( result, "result_history" );
				// Records the new purchase count for this event, shop and index, which
				// Event_Shop_Item_Slot_1 reads for the ShopEvent remaining count.
				SYGameDataManager.Instance.setEventBuyCount(
					SYDefine.convertObjectToString( history, "event_id" ),
					SYDefine.convertObjectToString( history, "shop_id" ),
					SYDefine.convertObjectToInt( history, "shop_index" ),
					SYDefine.convertObjectToInt( history, "count" ) );
			}

			if( result.ContainsKey( "result_gold_history" ) )
			{
				Dictionary<string, object> goldhistory = SYDefine.convertObjectToDictionary( result, "result_gold_history" );
				SYGameDataManager.Instance.setEventGoldBuyCount( SYDefine.convertObjectToInt( goldhistory, "shop_index" ), SYDefine.convertObjectToInt( goldhistory, "count" ) );
			}

			// Reloads the tab so its slots are rebuilt from the updated counts and points.
			m_mainUI.loadShopItem( m_shopItem );
		} else
		{
			Dictionary<string, object> Dic = new Dictionary<string, object>();

			// Only states 10 to 14 have a message, and any other failure shows nothing.
			switch( state )
			{
				case 10:
					Dic.Add( "text", Define.GetSYServerText(14414) );
					break;
				case 11:
					Dic.Add( "text", Define.GetSYServerText(14259) );
					break;
				case 12:
					Dic.Add( "text", Define.GetSYServerText(14415) );
					break;
				case 13:
					Dic.Add( "text", Define.GetSYServerText(14416) );
					break;
				case 14:
					Dic.Add( "text", Define.GetSYServerText(14417) );
					break;
			}

			if( Dic.ContainsKey( "text" ) )
			{
				SYEffectManager.Instance.pushEffect( Effect_Index.EffectCommonMessage, Dic );
			}
		}
	}
}
