/*
 * Runs an event shop screen whose tabs are each typed by eEventTabButtonType. init reads the event
 * data, gives each tab its shop id from the event, enables only the tabs that have an id, and
 * loads a shared point icon, after which it fills the tab's scroll list. Before filling a list it
 * first fetches server data when the cached gold list has expired or the buy history is missing.
 * Server results arrive through callbacks that resume loading for the tab remembered in
 * requestShopItem_1 or requestShopItem_2. setTabIndex shows one tab and hides the rest, while a
 * coroutine on the gold tab counts down to the next list refresh.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Event_Shop_1 : SYLayer
{
	/// <summary>
	/// Per-tab bundle of inspector references plus runtime state: m_isEnable records whether the
	/// tab has a shop id, and m_isActive records whether it is the tab being shown.
	/// </summary>
	[System.Serializable]
	public class EventShopItem
	{
		public GameObject m_mainGameObject;
		public UIScaleButton m_buttonTab;
		public UISprite m_spriteTabButton;
		public ScrollableAreaUIInfo m_scrollUI;
		public UILabel m_labelTitle;
		public UITexture m_textureMyPoint;
		public UILabel m_labelMyPoint;
		public eEventTabButtonType m_enumTabType;

		private bool m_isEnable = true;
		private bool m_isActive = false;
		private string m_event_id = null;
		private string m_shop_id = null;

		public string EventID
		{
			get
			{
				return m_event_id;
			}
			set
			{
				m_event_id = value;
			}
		}

		public string ShopID
		{
			get
			{
				return m_shop_id;
			}
			set
			{
				m_shop_id = value;
			}
		}

		public bool IsEnable
		{
			get
			{
				return m_isEnable;
			}
		}

		public bool IsActive
		{
			get
			{
				return m_isActive;
			}
		}

		/// <summary>
		/// A disabled tab gets its own sprite and a disabled button, and setActive leaves that look
		/// unchanged afterwards.
		/// </summary>
		public void setEnable(bool isEnable)
		{
			m_isEnable = isEnable;
			m_buttonTab.enabled = isEnable;
			if( isEnable )
			{
				m_spriteTabButton.spriteName = "basebutton_03_m";
			}
			else
			{
				m_spriteTabButton.spriteName = "basebutton_04_m";
			}
		}

		public void setActive(bool isActive)
		{
			m_isActive = isActive;
			m_mainGameObject.SetActive( isActive );

			if( !m_isEnable )
			{
				return;
			}

			// The shown tab's button is disabled so it cannot be chosen again, while hidden tabs
			// that are enabled get their button back.
			m_buttonTab.enabled = !isActive;
			if( isActive )
			{
				m_spriteTabButton.spriteName = "basebutton_02_m";
			}
			else
			{
				m_spriteTabButton.spriteName = "basebutton_03_m";
			}
		}

		public void setIconTexture(Texture texture)
		{
			// The icon, point label and title are optional per tab, so each setter and getter
			// checks for a missing reference first.
			if( m_textureMyPoint != null )
			{
				m_textureMyPoint.mainTexture = texture;
			}
		}

		public Texture getIconTexture()
		{
			if( m_textureMyPoint == null )
				return null;
			return m_textureMyPoint.mainTexture;
		}

		public void setPointText(string text)
		{
			if( m_labelMyPoint == null )
			{
				return;
			}
			m_labelMyPoint.text = text;
		}

		public void setTitle(string text)
		{
			if( m_labelTitle == null )
			{
				return;
			}
			m_labelTitle.text = text;
		}
	}

	public enum eEventTabButtonType {
		ShopGold = 0,
		ShopEvent = 1,
		RewardEvent = 2,
		RewardRank = 3
	};

	public UILabel m_labelTitle;

	public List<EventShopItem> m_listEventTabItem;

	private Dictionary<string, object> m_dataEvent;

	private EventShopItem requestShopItem_1 = null;
	private EventShopItem requestShopItem_2 = null;

	private int m_indexTab = 0;


	public override void init ()
	{
		base.init ();

		// If the layer opens without history data for EventMissionShop, it closes itself instead
		// of building tabs.
		Dictionary<string, object> data = SYSceneManager.Instance.getHistoryData( Layer_Index.EventMissionShop );

		if( data == null )
		{
			SYSceneManager.Instance.popLayer();
			return;
		}

		init(data);
	}


	public override void init (Dictionary<string, object> _dic)
	{
		base.init (_dic);

		m_dataEvent = _dic;

		string eventID = SYDefine.convertObjectToString( m_dataEvent, "id" );

		// Each tab type takes its shop id from a separate event field, and an empty value leaves
		// that tab disabled below.
		string tabShopGoldID  = SYDefine.convertObjectToString( m_dataEvent, "gp_shop" );
		string tabShopEventID = SYDefine.convertObjectToString( m_dataEvent, "ep_shop" );
		string tabEventRewardID = SYDefine.convertObjectToString( m_dataEvent, "ap_reward" );
		string tabRankRewardID = SYDefine.convertObjectToString( m_dataEvent, "rank_reward" );

		Dictionary<string,object> settingsData = (Dictionary<string,object>)SYGameInfoManager.Instance.getData("settings");

		// 탭별 아이템 정의
		foreach( EventShopItem item in m_listEventTabItem )
		{
			item.EventID = eventID;

			// 상점 ID 정의
			switch( item.m_enumTabType )
			{
			case eEventTabButtonType.ShopGold:
				item.ShopID = tabShopGoldID;
				if( item.ShopID.Length > 0 )
				{
					// The countdown starts only for a gold tab that has a shop id, and it loops
					// for as long as the coroutine keeps running.
					StartCoroutine( C_GoldShopTimer( item ) );
				}
				break;
			case eEventTabButtonType.ShopEvent:
				item.ShopID = tabShopEventID;
				break;
			case eEventTabButtonType.RewardEvent:
				item.ShopID = tabEventRewardID;
				break;
			case eEventTabButtonType.RewardRank:
				item.ShopID = tabRankRewardID;
				break;
			}

			// 유효한 정보가 없다면 탭을 활성화 시키지 않는다 (버튼 비 활성화)
			item.setEnable( item.ShopID.Length > 0 );

			// 스크롤 리스트 등록 및 아이콘 데이터 정의 (텍스처 다운로드 까지)
			if(item.m_scrollUI != null)
			{
				item.m_scrollUI.init("ui_event", "Event_Shop_Item_1");
			}


			// Every tab downloads the same point_image. The tab's list loads after the icon
			// arrives, or directly when there is no file.
			string imageFile = SYDefine.convertObjectToString(m_dataEvent, "point_image");
			string imageURL = SYDefine.convertObjectToString(settingsData, "event_image_url");

			loadIconImage( item, imageURL, imageFile );
		}

		// 활성화되는 탭을 자동 정의함
		for( int i=0; i<m_listEventTabItem.Count; ++i )
		{
			// The first enabled tab in list order is shown; if none is enabled, no tab is set
			// active here.
			EventShopItem item = m_listEventTabItem[i];
			if( item.IsEnable )
			{
				setTabIndex( i );
				break;
			}
		}
	}

	private void loadIconImage(EventShopItem shopItem, string eventURL, string filename)
	{
		// A name of one character or fewer counts as no icon, so the list loads without one.
		if( filename.Length <= 1 )
		{
			loadShopItem( shopItem );
			return;
		}

		// The tab is sent along as request data so that AddImage can tell which tab the texture
		// belongs to.
		JHBannerManager.Instance.CheckTexture( filename, eventURL +"/"+ filename, string.Empty, new JHBannerManager.LoadPictureCallback( AddImage ), shopItem );
	}

	private void AddImage(Texture _texture)
	{
		// The callback carries only the texture, so the tab is recovered from the manager's
		// current request object.
		JHBannerManager.RequestMIG reqObj = JHBannerManager.Instance.getRequstObject();

		EventShopItem shopItem = (EventShopItem)reqObj.Data;

		shopItem.setIconTexture( _texture );

		loadShopItem( shopItem );
	}

	public void loadShopItem(EventShopItem shopItem)
	{
		if( !shopItem.IsEnable )
		{
			return;
		}

		string eventID = SYDefine.convertObjectToString( m_dataEvent, "id" );

		switch( shopItem.m_enumTabType )
		{
		case eEventTabButtonType.ShopGold:
			// The cached gold list is reused until the refresh timestamp passes. A missing or
			// expired list triggers a server request whose result calls back into this method.
			if( SYGameDataManager.Instance.EventGoldShopList == null
			   || SYDefine.getNowTimeStamp(0) > SYGameDataManager.Instance.EventGoldRefreshTimeStamp )
			{
				requestEventGoldShopList( shopItem, false );
				return;
			}

			setScrollItem( shopItem, string.Empty, string.Empty,SYGameDataManager.Instance.EventGoldShopList );
			break;
		case eEventTabButtonType.ShopEvent:
			// The event point shop waits until the buy history has been loaded once; after that
			// the history is read from the data manager.
			if( SYGameDataManager.Instance.EventBuyHistory == null )
			{
				requestEventBuyHistory( shopItem );
				return;
			}

			string pointID = SYDefine.convertObjectToString(m_dataEvent, "point_id");
			int eventPoint = SYGameDataManager.Instance.getEventPoint( pointID );
			shopItem.setPointText( "X " + eventPoint.ToString( "N0" ) );

			setScrollItem( shopItem, "id", "shop_id", (ArrayList)SYGameInfoManager.Instance.getData("event_mission_point_shop_list") );
			break;
		case eEventTabButtonType.RewardEvent:
			string rewardPointID = SYDefine.convertObjectToString(m_dataEvent, "point_id");
			int rewardPoint = SYGameDataManager.Instance.getEventPoint( rewardPointID );
			shopItem.setPointText( "X " + rewardPoint.ToString( "N0" ) );

			setScrollItem( shopItem, "id", "reward_id", (ArrayList)SYGameInfoManager.Instance.getData("event_mission_point_reward_list") );
			break;
		// Rank reward tabs get no list from this method.
		case eEventTabButtonType.RewardRank:
			break;
		}
	}

	private void setScrollItem(EventShopItem shopItem, string event_id_key, string shop_id_key, ArrayList item_list)
	{
		string eventID = SYDefine.convertObjectToString(m_dataEvent, "id");
		string pointID = SYDefine.convertObjectToString(m_dataEvent, "point_id");

		List<object> dataList = new List<object>();
		List<object> dataTable = new List<object>();

		int count = 0;
		// Entries in item_list are modified in place: each kept entry gets references to this
		// layer and its tab, plus the extra fields that the row cells read.
		foreach( Dictionary<string,object> dataItem in item_list )
		{
			string data_event_id = SYDefine.convertObjectToString( dataItem, event_id_key );
			string data_shop_id = SYDefine.convertObjectToString( dataItem, shop_id_key );

			// The match test applies only when both looked-up id values are non-empty; otherwise
			// the entry is kept for whichever tab this call fills.
			if( data_event_id.Length > 0 && data_shop_id.Length > 0 )
			{
				// 입력 받은 상점 ID 와 이벤트ID 가 다르면 상점 타입이 다르거나 이벤트가 다른 항목이 된다.
				if( !shopItem.ShopID.Equals(data_shop_id) || !eventID.Equals(data_event_id) )
				{
					continue;
				}
			}

			dataItem["mainUI"] = this;
			dataItem["shopItem"] = shopItem;
			dataItem["shop_index"] = SYDefine.convertObjectToInt( dataItem, "index" );
			dataItem["event_type"] = shopItem.m_enumTabType;
			dataItem["event_id"] = eventID;
			dataItem["shop_id"] = shopItem.ShopID;
			// A gold shop item keeps its own price currency (none is gold); the other tabs' items are
			// priced in the event's points.
			if( shopItem.m_enumTabType != eEventTabButtonType.ShopGold )
			{
				dataItem["point_id"] = pointID;
			}
			dataItem["icon_texture"] = shopItem.getIconTexture();

			dataTable.Add( dataItem );

			++count;
			// Entries are grouped into rows of five for Event_Shop_Item_1. For example, 12 kept
			// entries make rows of 5, 5 and 2, with the last row added after the loop.
			if( count % 5 == 0 )
			{
				if( dataTable.Count > 0)
				{
					dataList.Add( dataTable );
				}

				dataTable = new List<object>();
			}
		}
		
		if( dataTable.Count > 0)
		{
			dataList.Add( dataTable );
		}

		shopItem.m_scrollUI.ResetScrollInfo(dataList, gameObject);
	}

	private void setTabIndex(int index)
	{
		EventShopItem item = m_listEventTabItem[index];
		// Choosing a disabled tab does nothing, so the current tab and title stay as they are.
		if( !item.IsEnable )
		{
			return;
		}

		// m_indexTab records the shown tab so the refresh popup can use it.
		m_indexTab = index;
		for( int i=0; i<m_listEventTabItem.Count; i++ )
		{
			if( i == index )
			{
				continue;
			}

			m_listEventTabItem[i].setActive( false );
		}

		item.setActive( true );

		switch( item.m_enumTabType )
		{
		case eEventTabButtonType.ShopGold:
			m_labelTitle.text = Define.GetSYServerText(14234);
			break;
		case eEventTabButtonType.ShopEvent:
			m_labelTitle.text = Define.GetSYServerText(14235);
			break;
		case eEventTabButtonType.RewardEvent:
			m_labelTitle.text = Define.GetSYServerText(14237);
			break;
		case eEventTabButtonType.RewardRank:
			m_labelTitle.text = Define.GetSYServerText(14238);
			break;
		}

	}

	private IEnumerator C_GoldShopTimer(EventShopItem shopItem)
	{
		while(true)
		{
			// While a gold list request is pending the timestamp is 0, so the label is not updated
			// until the response sets a new deadline.
			if( SYGameDataManager.Instance.EventGoldRefreshTimeStamp <= 0)
			{
				yield return null;
			}
			else
			{
				// This is the number of seconds left before the refresh deadline. Once it goes
				// negative, a new list is requested and the label shows zero.
				int remainTimer = (int)(SYGameDataManager.Instance.EventGoldRefreshTimeStamp - SYDefine.getNowTimeStamp(0) );
				if( remainTimer < 0 )
				{
					requestEventGoldShopList( shopItem, false );
					remainTimer = 0;
				}

				TimeSpan span = TimeSpan.FromSeconds(remainTimer);
				// Hours come from TotalHours, so spans longer than a day keep counting up. For
				// example, 3725 s shows 01, 02 and 05.
				shopItem.setPointText( Define.GetSYServerText(14249, new List<string>
				       {
						((int)span.TotalHours).ToString("00"),
						span.Minutes.ToString("00"),
						span.Seconds.ToString("00")
					})
				);
			}

			// Each pass ends with a one-second wait, so the label updates about once a second.
			yield return new WaitForSeconds(1.0f);
		}
	}

	// 획득한 포인트로 이벤트 상점에 구입한 정보
	public void requestEventBuyHistory(EventShopItem shopItem)
	{
		// Only one pending tab is remembered, and a second call made before the reply replaces it.
		requestShopItem_1 = shopItem;

		WebObject wo = new WebObject();
		wo.WebEvent += new WebObject.WebDelegate(resultEventBuyHistory);
		wo.setParam("command", "event_mission_point_shop_history_info");
		WebConnector.Instance.request(wo);
	}

	private void resultEventBuyHistory(Dictionary<string,object> result)
	{
		int state = int.Parse((string)result["state"]);
		// For any other state nothing is stored, and the pending tab is left as it was.
		if(state == (int)SYDefine.eRESULT.OK)
		{
			SYGameDataManager.Instance.EventBuyHistory = SYDefine.convertObjectToArray(result, "info");

			loadShopItem(requestShopItem_1);

			requestShopItem_1 = null;
		}
	}

	// 골드 상점 리스트 정보가 없다면 업데이트 해온다 
	// 골드 상점 리스트( 우편 교환소 처럼 하루 몇개 까지 이다. )
	// 골드 상점은 타임 아웃이되면 재 호출 되어야한다.
	public void requestEventGoldShopList(EventShopItem shopItem, bool isRefresh)
	{
		requestShopItem_2 = shopItem;

		// Setting the timestamp to 0 tells the countdown coroutine that a request is in flight.
		SYGameDataManager.Instance.EventGoldRefreshTimeStamp = 0;

		WebObject wo = new WebObject();
		wo.WebEvent += new WebObject.WebDelegate(resultEventGoldShopList);
		wo.setParam("command", "event_mission_gold_shop_list_info");
		wo.setParam("event_id", shopItem.EventID);
		wo.setParam("shop_id", shopItem.ShopID);
		// refresh is "1" only when the call comes from the paid refresh popup; automatic reloads
		// send "0".
		wo.setParam("refresh", isRefresh ? "1" : "0" );
		WebConnector.Instance.request(wo);
	}

	private void resultEventGoldShopList(Dictionary<string,object> result)
	{
		int state = int.Parse((string)result["state"]);
		if(state == (int)SYDefine.eRESULT.OK)
		{
			SYGameDataManager.Instance.EventGoldShopList = SYDefine.convertObjectToArray(result, "info");

			int ttl = SYDefine.convertObjectToInt(result, "ttl");
			// ttl is a number of seconds added to the current timestamp, so a ttl of 600 sets the
			// next refresh ten minutes ahead.
			SYGameDataManager.Instance.EventGoldRefreshTimeStamp = SYDefine.getNowTimeStamp(0) + ttl;

			// The response may carry updated cash balances, which replace the user's stored
			// values.
			if( result.ContainsKey("cash") )
			{
				SYGameDataManager.Instance.setUserInfo("cash", SYDefine.convertObjectToString(result, "cash"));
			}

			if( result.ContainsKey("cash_gift") )
			{
				SYGameDataManager.Instance.setUserInfo("cash_gift", SYDefine.convertObjectToString(result, "cash_gift"));
			}

			loadShopItem( requestShopItem_2 );

			requestShopItem_2 = null;
		}
	}

	private void onBtnRefresh()
	{
		// The refresh cost is looked up in cost_list by its category and shown in the confirmation
		// popup before any request is made.
		Dictionary<string,object> costInfo = (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByAnyKey("cost_list", "EV_GP_SHOP_RE", "category" );

		int cost = SYDefine.convertObjectToInt( costInfo, "need_value" );

		PopupCommon uiObj = PopupCommon.show();
		uiObj.setTitle(Define.GetSYServerText(14251));
		uiObj.setMessage(Define.GetSYServerText(14252, cost.ToString("N0")));
		uiObj.addYesButton(Define.GetSYServerText(14253), popupBtnRefresh);
		uiObj.addNoButton(Define.GetSYServerText(14254), null);
	}

	private void popupBtnRefresh(PopupCommon popup)
	{
		// The refresh is sent for whichever tab is currently shown.
		EventShopItem shopItem = m_listEventTabItem[m_indexTab];

		requestEventGoldShopList( shopItem, true );
	}

	private void onBtnShopGold()
	{
		// Each tab button picks the first tab of its type, and setTabIndex then ignores that tab
		// if it is disabled.
		for( int i=0; i<m_listEventTabItem.Count; i++ )
		{
			EventShopItem item = m_listEventTabItem[i];

			if( item.m_enumTabType == eEventTabButtonType.ShopGold )
			{
				setTabIndex(i);
				break;
			}
		}
	}

	private void onBtnShopEvent()
	{
		for( int i=0; i<m_listEventTabItem.Count; i++ )
		{
			EventShopItem item = m_listEventTabItem[i];
			
			if( item.m_enumTabType == eEventTabButtonType.ShopEvent )
			{
				setTabIndex(i);
				break;
			}
		}
	}

	private void onBtnRewardEvent()
	{
		for( int i=0; i<m_listEventTabItem.Count; i++ )
		{
			EventShopItem item = m_listEventTabItem[i];
			
			if( item.m_enumTabType == eEventTabButtonType.RewardEvent )
			{
				setTabIndex(i);
				break;
			}
		}
	}

	private void onBtnRewardRank()
	{
		for( int i=0; i<m_listEventTabItem.Count; i++ )
		{
			EventShopItem item = m_listEventTabItem[i];
			
			if( item.m_enumTabType == eEventTabButtonType.RewardRank )
			{
				setTabIndex(i);
				break;
			}
		}
	}
}
