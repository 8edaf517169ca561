/*
 * Draws one event shop slot from a dictionary, and a buy press opens PopupEventBuy with the same
 * data. init hides every optional marker and resets the buy button, reads the slot's ids, price
 * and price texture, then switches on event_type. The two shop tabs show a buy button and the
 * remaining purchase count, the reward tab shows loop or completed markers, and the rank tab shows
 * nothing. onBtnBuy forwards the slot state and the item resolved by m_ItemIcon to
 * Event_Shop_Popup_1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Event_Shop_Item_Slot_1 : MonoBehaviour {

	private Dictionary<string, object> m_ItemData;

	private Event_Shop_1 m_mainUI;
	private Event_Shop_1.EventShopItem m_shopItem;
	private int m_shop_index;
	private int m_myPoint;
	private string m_event_id;
	private string m_shop_id;
	private string m_point_id;
	private Texture m_icon_texture;
	private int m_price;
	private Event_Shop_1.eEventTabButtonType m_event_type;

	public UITexture m_texturePriceIcon;
	public UIScaleButton m_buttonBuy;
	public UISprite m_spritePriceIcon;
	public UISprite m_spriteBtnBuy;
	public UISprite m_spriteCount;
	public UISprite m_spriteSoldOut;
	public UISprite m_spriteComplete;
	public UILabel m_labelItemName;
	public UILabel m_labelCount;
	public UILabel m_labelPrice;
	public GameObject m_objectLoop;
	public SYItemIcon m_ItemIcon;

	public void init( Dictionary<string, object> itemData )
	{
		m_ItemData = itemData;

		// Every call starts from the same hidden, enabled state, so markers from an earlier call
		// don't remain.
		m_spritePriceIcon.gameObject.SetActive( false );
		m_buttonBuy.gameObject.SetActive( false );
		m_spriteCount.gameObject.SetActive( false );
		m_spriteSoldOut.gameObject.SetActive( false );
		m_spriteComplete.gameObject.SetActive( false );
		m_objectLoop.gameObject.SetActive( false );
		m_buttonBuy.enabled = true;
		m_spriteBtnBuy.spriteName = "basebutton_02_m";

		m_mainUI = (Event_Shop_1)m_ItemData["mainUI"];
		m_shopItem = (Event_Shop_1.EventShopItem)m_ItemData["shopItem"];
		m_shop_index = SYDefine.convertObjectToInt( itemData, "shop_index" );
		m_event_id = SYDefine.convertObjectToString( m_ItemData, "event_id" );
		m_shop_id = SYDefine.convertObjectToString( m_ItemData, "shop_id" );
		m_point_id = SYDefine.convertObjectToString( m_ItemData, "point_id" );
		m_icon_texture = (Texture)m_ItemData["icon_texture"];
		if( m_icon_texture != null ) {
			m_texturePriceIcon.mainTexture = m_icon_texture;
		}

		m_price = SYDefine.convertObjectToInt( itemData, "point_value" );
		// "N0" groups thousands, so 12000 is shown as "X 12,000" with the current culture's
		// separator.
		m_labelPrice.text = "X " + m_price.ToString( "N0" );

		// Read before the ShopGold fallback below changes m_point_id; only the RewardEvent case
		// uses it.
		m_myPoint = SYGameDataManager.Instance.getEventPoint( m_point_id );

		m_event_type = (Event_Shop_1.eEventTabButtonType)( (int)m_ItemData["event_type"] );
		switch( m_event_type )
		{
		case Event_Shop_1.eEventTabButtonType.ShopGold:
			// An empty point id is treated as a gold price.
			if( m_point_id.Length == 0 )
			{
				m_point_id = "GOLD";
			}

			m_buttonBuy.gameObject.SetActive( true );
			m_spritePriceIcon.gameObject.SetActive( true );

			m_ItemIcon.setData( SYDefine.convertObjectToString( itemData, "reward_type" ), SYDefine.convertObjectToString( itemData, "reward_id" ), SYDefine.convertObjectToInt( itemData, "reward_value" ), 1.5f );
			m_labelItemName.text = m_ItemIcon.ItemName;

			// Point ids other than GOLD and CASH keep the sprite's current name.
			if( m_point_id.Equals( "GOLD" ) )
			{
				m_spritePriceIcon.spriteName = "icon_G";
			} else if( m_point_id.Equals( "CASH" ) )
			{
				m_spritePriceIcon.spriteName = "icon_D";
			}

			int count = SYDefine.convertObjectToInt( itemData, "buy_count" );
			int count_max = SYDefine.convertObjectToInt( itemData, "buy_count_max" );
			// A buy_count_max of 5 with a buy_count of 5 leaves 0, which marks the slot sold out
			// and disables the button.
			int remainCount = count_max - count;
			m_spriteCount.gameObject.SetActive( true );
			m_labelCount.text = remainCount.ToString();
			if( remainCount <= 0 )
			{
				m_spriteSoldOut.gameObject.SetActive( true );
				m_buttonBuy.enabled = false;
				m_spriteBtnBuy.spriteName = "basebutton_04_m";
			}
			break;
		case Event_Shop_1.eEventTabButtonType.ShopEvent:
			m_buttonBuy.gameObject.SetActive( true );

			m_ItemIcon.setData( SYDefine.convertObjectToString( itemData, "reward_type" ), SYDefine.convertObjectToString( itemData, "reward_id" ), SYDefine.convertObjectToInt( itemData, "reward_value" ), 1.5f );
			m_labelItemName.text = m_ItemIcon.ItemName;

			int totalCount = SYDefine.convertObjectToInt( itemData, "reward_count" );
			// The bought count comes from game data rather than from the slot dictionary.
			int buyCount = SYGameDataManager.Instance.getEventBuyCount( m_event_id, m_shop_id, m_shop_index );

			int remain = totalCount - buyCount;
			m_spriteCount.gameObject.SetActive( true );
			m_labelCount.text = remain.ToString();
			// A reward_count of 0 or less never marks the slot sold out, so the button stays
			// usable whatever the count label shows.
			if( remain <= 0 && totalCount > 0 )
			{
				m_spriteSoldOut.gameObject.SetActive( true );
				m_buttonBuy.enabled = false;
				m_spriteBtnBuy.spriteName = "basebutton_04_m";
			}
			break;
		case Event_Shop_1.eEventTabButtonType.RewardEvent:
			int loop = SYDefine.convertObjectToInt( itemData, "point_loop" );
			// A looping reward never shows the completed mark. Otherwise the mark appears once
			// points reach the price, for example 500 points against a price of 500.
			if( loop == 1 )
			{
				m_objectLoop.SetActive( true );
			} else if(  m_myPoint >= m_price)
			{
				m_spriteComplete.gameObject.SetActive( true );
			}

			// The reward tab reads the point_reward_* keys instead of reward_*, and its buy button
			// stays hidden.
			m_ItemIcon.setData( SYDefine.convertObjectToString( itemData, "point_reward_type" ), SYDefine.convertObjectToString( itemData, "point_reward_id" ), SYDefine.convertObjectToInt( itemData, "point_reward_value" ), 1.5f );
			m_labelItemName.text = m_ItemIcon.ItemName;
			break;
		case Event_Shop_1.eEventTabButtonType.RewardRank:
			break;
		}
	}

	/// <summary>
	/// The keys here must match those read by Event_Shop_Popup_1.init; point_id holds the value
	/// after the GOLD fallback.
	/// </summary>
	private void onBtnBuy()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "mainUI", m_mainUI );
		dic.Add( "shopItem", m_shopItem );
		dic.Add( "shop_index", m_shop_index );
		dic.Add( "event_id", m_event_id );
		dic.Add( "shop_id", m_shop_id );
		dic.Add( "icon_texture", m_icon_texture );
		dic.Add( "price", m_price );
		dic.Add( "point_id", m_point_id );

		dic.Add( "item_type", m_ItemIcon.ItemType );
		dic.Add( "item_id", m_ItemIcon.ItemID );
		dic.Add( "item_value", m_ItemIcon.ItemValue );

		SYPopupManager.Instance.pushPopup( Popup_Index.PopupEventBuy, dic );
	}
}
