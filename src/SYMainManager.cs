/*
 * Keeps one persistent manager object alive across scenes that ties the game to its web server,
 * the store and push notifications. Start loads the saved settings, sets the device ids as fixed
 * web request parameters, subscribes to store events and registers for push. Update then sends the
 * push token to the server once the user has logged in. A market purchase is reported to the
 * server as a cash purchase. The server's reply updates the cash balance, and local reminder
 * notifications are scheduled while the app is paused.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Soomla;
using Soomla.Store;

public class SYMainManager : MonoBehaviour
{
	/// <summary>
	/// Saved in PlayerPrefs as the string "on" or "off", not as a bool. Start reads it back with a
	/// default of "on".
	/// </summary>
	bool m_IsShowEffect = true;
	public bool IsShowEffect {
		get { return m_IsShowEffect; }
		set {
			m_IsShowEffect = value;
			PlayerPrefs.SetString("IsShowEffect", (m_IsShowEffect ? "on" : "off"));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Saved the same way as IsShowEffect. OnApplicationPause checks it before it schedules the
	/// AP-full reminder.
	/// </summary>
	bool m_IsPushAP = true;
	public bool IsPushAP {
		get { return m_IsPushAP; }
		set {
			m_IsPushAP = value;
			PlayerPrefs.SetString("IsPushAP", (m_IsPushAP ? "on" : "off"));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// This flag, IsPushArena and IsPushNotice are only kept in memory. They are not written to
	/// PlayerPrefs here, so each one starts as true on every launch.
	/// </summary>
	bool m_IsPushEvent = true;
	public bool IsPushEvent {
		get { return m_IsPushEvent; }
		set { m_IsPushEvent = value; }
	}
	
	bool m_IsPushArena = true;
	public bool IsPushArena {
		get { return m_IsPushArena; }
		set { m_IsPushArena = value; }
	}
	
	bool m_IsPushNotice = true;
	public bool IsPushNotice {
		get { return m_IsPushNotice; }
		set { m_IsPushNotice = value; }
	}
	
	/// <summary>
	/// Start replaces this default value. Setting the property also sets the web connector's
	/// "userid" parameter and the flag that lets Update send the push token.
	/// </summary>
	string m_userid = "100000000000000";
	public string userid {
		get { return m_userid; }
		set { 
			m_userid = value;
			WebConnector.Instance.setStaticParam( "userid", m_userid );
			m_isSetUserid = true;
		}
	}
	
	string m_subid = "0000000000";
	public string subid {
		get { return m_subid; }
		set { 
			m_subid = value;
			WebConnector.Instance.setStaticParam( "subid", m_subid );
		}
	}
	
	/// <summary>
	/// Update waits for m_isSetUserid to be true and then sets m_isTokenSent, so the device token
	/// is sent at most once per run.
	/// </summary>
	bool m_isSetUserid = false;
	bool m_isTokenSent = false;
	string GCM_RegistrationId = string.Empty;
	
	/// <summary>
	/// Filled by onMarketPurchase and read later by resultBuyCash, so it holds the item from the
	/// most recent market purchase.
	/// </summary>
	string m_buyItemID = string.Empty;
	
	private static SYMainManager s_instance = null;
	/// <summary>
	/// Finds the manager lazily. It first searches the scene, then creates a new GameObject if none
	/// exists. Unity's object truth test also treats a destroyed instance as missing.
	/// </summary>
	public static SYMainManager Instance {
		get {
			if( !s_instance )
			{
				s_instance = FindObjectOfType( typeof( SYMainManager ) ) as SYMainManager;
				
				if( !s_instance )
				{
					s_instance = new GameObject("SYMainManager").AddComponent<SYMainManager>();
				}
			}
			
			return s_instance;
		}
	}
	#region Unity Frame function

	void Start( )
	{
		// Setting the instance here means Instance returns this object even if it was placed in
		// the scene rather than created by the getter.
		s_instance = this;
		
		DontDestroyOnLoad( this );
	
		Screen.autorotateToLandscapeLeft	= true;
		Screen.autorotateToLandscapeRight	= true;
		Screen.autorotateToPortrait 		= false;
		Screen.autorotateToPortraitUpsideDown	= false;
		Screen.orientation = ScreenOrientation.AutoRotation;
		
		// Runs before updateServerInfo and before any request, so every web call carries the
		// device ids. This also sets m_isSetUserid, which allows Update to do its work.
		userid	= SYDefine.GetUniqueID();	
		subid	= SYDefine.GetSubID();
			
		updateServerInfo();
		
		WebConnector.Instance.setIsDebug( true );
		
		string isShowEffect = PlayerPrefs.GetString("IsShowEffect", "on");
		// Goes through the property setters, so the value just read is saved back to PlayerPrefs
		// right away.
		IsShowEffect = isShowEffect.Equals("on");
		
		string isPushAP = PlayerPrefs.GetString("IsPushAP", "on");
		IsPushAP = isPushAP.Equals("on");

		// Soomla
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnGoodEquipped += onGoodEquipped;
		StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
		StoreEvents.OnGoodUpgrade += onGoodUpgrade;
		StoreEvents.OnBillingSupported += onBillingSupported;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		
		// SOOMLA SDK initializations
		SoomlaStore.Initialize(new SYStoreAssets());
		
		// Must run before resultBuyCash can report payments.
		Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");
		
		GCM.Initialize();
        GCM.SetErrorCallback( (string errorId) => {
            GCM.ShowToast("GCM Error : " + errorId);
        });
		
        GCM.SetMessageCallback( (Dictionary<string, object> table) => {
        });
		
		// Keeps the id from the registration callback. Update, however, asks GCM directly for the
		// token each frame.
		GCM.SetRegisteredCallback( (string registrationId) =>
			{
				GCM_RegistrationId = registrationId;
			} );
		
        GCM.SetUnregisteredCallback( (string registrationId) => {
        });
		
	    GCM.SetDeleteMessagesCallback( (int total) => {
        });
		
		string[] senderIDs = { "YOUR_GCM_SENDER_ID" };
        GCM.Register( senderIDs );

	}

	/// <summary>
	/// Checks every frame until the token is sent. The token may not be ready at first, so an empty
	/// or null result just means it tries again on the next frame.
	/// </summary>
	void Update()
	{
		if( m_isSetUserid && !m_isTokenSent )
		{
			if( SYGameDataManager.Instance.IsUserLogin )
			{
				string token = GCM.GetRegistrationId();
				
				if( token != null && token.Length > 0 )
				{
					WebObject web = new WebObject();
					web.setParam("command", "devicetoken_update");
					web.setParam("devicetoken", token );
					WebConnector.Instance.request(web);
					
					m_isTokenSent = true;
				}
			}
		}
	}
	
	#region SOOMLA
	
	public void onSoomlaStoreInitialized()
	{
		//put any initialization you need here.
	}
	#endregion
	
	#region NotificationFunc
	
	/// <summary>
	/// Awake runs before Start, so notifications left over from an earlier session are cancelled
	/// before anything else happens.
	/// </summary>
	void Awake()
	{
		CleanNotification();
	}
	
	/// <summary>
	/// On pause, local reminders are scheduled. On resume, they are cleared, and a logged-in user
	/// gets a version check and a time sync.
	/// </summary>
	void OnApplicationPause( bool pauseStatus )
	{
		if( pauseStatus )
		{
			GCM.setNotificationsEnabled( true );
			
			int gameCount = PlayerPrefs.GetInt( "login_count", 0 );
			if( gameCount <= 1 )
			{
				// Only scheduled for players whose saved login count is 0 or 1.
				sendNotification( Define.GetSYServerText(96002) , 60 * 60 * 24 * 2 );		// 2일동안 접속안했을 경우
			}
			
			sendNotification( Define.GetSYServerText(96003), 60 * 60 * 24 * 7 );	// 1주 뒤에 아직 접속 안해 알림
		
			if( IsPushAP && SYGameDataManager.Instance.IsUserLogin )
			{
				// Refreshes the energy values first so the AP figures read below are current.
				SYGameDataManager.Instance.updateEnergy();
				int ap = int.Parse( SYGameDataManager.Instance.getUserInfo("ap") );
				int max_ap = int.Parse( SYGameDataManager.Instance.getUserInfo("ap_max") );
				int tick_AP =int.Parse( SYGameDataManager.Instance.getUserInfo("ap_tick") );
				int elapsedTimeAP = int.Parse( SYGameDataManager.Instance.getUserInfo("ap_elapsed_time") );
					
				
				if( ap < max_ap )
				{
					// Seconds until AP is full. It is the number of missing points times the
					// seconds per point, minus the time already spent on the current point.
					// Example: ap 10, max 30, tick 300, elapsed 120 gives 20 × 300 − 120 = 5880.
					int liftTime = (max_ap - ap) * tick_AP - elapsedTimeAP;
					sendNotification( Define.GetSYServerText(96004),  liftTime );
				}
			}
		}
		else
		{
			CleanNotification();
			
			if( SYGameDataManager.Instance.IsUserLogin )
			{
				requestVersionCheck();
				SYGameDataManager.Instance.requestTimeSync();
			}
		}
	}
	
	void OnApplicationFocus(bool focusStatus) 
	{
	}

	void requestVersionCheck()
	{
		if( !SYGameDataManager.Instance.IsUserLogin )
		{
			return;
		}
		// Skips the check while the player is in a mission, the tutorial, PVP, a story scene or
		// the arena.
		if(	SYSceneManager.Instance.nowLayerIndex == Layer_Index.Mission ||
			SYSceneManager.Instance.nowLayerIndex == Layer_Index.TutorialUI ||
			SYSceneManager.Instance.nowLayerIndex == Layer_Index.BattlePVP ||
			SYSceneManager.Instance.nowLayerIndex == Layer_Index.Story || 
			SYSceneManager.Instance.nowLayerIndex == Layer_Index.Arena
			)
		{
			return;
		}
		
		WebObject web = new WebObject();
		web.setParam( "command", "version_check" );
		WebConnector.Instance.request( web );
	}

	void sendNotification( string message, int secondsFromNow )
	{
		GCM.setLocalNotification( string.Empty , message, string.Empty, secondsFromNow);
	}

	/// <summary>
	/// Awake calls this, and so does OnApplicationPause when the app resumes. It also turns
	/// notifications off until the next pause turns them back on.
	/// </summary>
	void CleanNotification()
	{
		// 노티피케이션 텍스트를 클리어 시키는 함수
		GCM.cancelAllNotification();
		GCM.setNotificationsEnabled( false );
	}
	#endregion

	/// <summary>
	/// Sets the server URL and the fixed parameters that every later request carries. Call it again
	/// if GameConfig's server info changes.
	/// </summary>
	public void updateServerInfo()
	{
		WebConnector.Instance.setServerUrl( GameConfig.getServerInfo().WebURL );
		WebConnector.Instance.setStaticParam( "version", GameConfig.getServerInfo().ClientVersion );
		WebConnector.Instance.setStaticParam( "market", (int)GameConfig.Market );
		WebConnector.Instance.setStaticParam( "os", GameConfig.OS );
		WebConnector.Instance.setStaticParam( "language", GameConfig.Language );
	}
	#endregion
	/// <summary>
	/// The index is offset by 6 from the good list, so index 6 selects goodlist[0].
	/// onMarketPurchase uses the same mapping in reverse with i+6. The loading screen shown here is
	/// hidden by onMarketPurchaseStarted.
	/// </summary>
	public void buyItem( int index )
	{
		// SoomItems

		try{
			// 데이터 중복 요청 방지를 위해, 로딩 이미지를 출력
			SYLoadingManager.Instance.startLoading();
			
			VirtualGood[] goodlist = SYStoreAssets.GetGoodList();
			string itemId = goodlist[index -6].ItemId;
			StoreInventory.BuyItem(itemId);

		}catch(VirtualItemNotFoundException e){
			SoomlaUtils.LogError("SOOMLA ExampleEventHandler",e.Message);
		}
		
	}
	
	
	/// <summary>
	/// Handles the server's reply to the cost_buy_cash request that onMarketPurchase sends. The
	/// state arrives as a string and is parsed as a number.
	/// </summary>
	public void resultBuyCash( Dictionary<string, object> result )
	{
		int state = int.Parse((string)result["state"]);
		
		if( state == (int)COST_RESULT_ERROR.OK )
		{
			// Parti track
			// 현재까지는 보석구매만
			switch( m_buyItemID )
			{
				// These amounts are the prices reported for each diamond pack. Item ids not listed
				// here still update the cash balance but report no payment.
				case "diamond_1"	: Partytrack.sendPayment( m_buyItemID, 1, "JPY", 100 ); 	break;
				case "diamond_5"	: Partytrack.sendPayment( m_buyItemID, 1, "JPY", 500 ); 	break;
				case "diamond_10"	: Partytrack.sendPayment( m_buyItemID, 1, "JPY", 1000 ); 	break;
				case "diamond_25"	: Partytrack.sendPayment( m_buyItemID, 1, "JPY", 2400 ); 	break;
				case "diamond_55"	: Partytrack.sendPayment( m_buyItemID, 1, "JPY", 4800 ); 	break;
				case "diamond_125"	: Partytrack.sendPayment( m_buyItemID, 1, "JPY", 9800 ); 	break;
			}

			// Stores the cash value from the server as the user's new balance.
			SYGameDataManager.Instance.setUserInfo( "cash" , result["cash"].ToString() );	
		}
	}
	
	/// <summary>
	/// Looks up the purchased item's position in the good list and sends that position to the
	/// server as "idx". If no good matches, no idx is set and the request is still sent.
	/// </summary>
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{
		SoomlaUtils.LogDebug("log", "onMarketPurchase" );
		SoomlaUtils.LogDebug("log", "payload = "+ payload);
		SYDefine.Log( extra );
		
		WebObject web = new WebObject();
		web.WebEvent += resultBuyCash;
		web.setParam("command", "cost_buy_cash");
		
		VirtualGood[] goodlist = SYStoreAssets.GetGoodList();
		
		for (int i = 0; i < goodlist.Length; i++) 
		{
			VirtualGood good = goodlist[i];
			
			if( good.ItemId.Equals( pvi.ItemId ) )
			{
				web.setParam("idx", i+6);
				
				m_buyItemID = pvi.ItemId;
				
				break;
			}
		}
	
		// Adds the market's order id and purchase token to the request only when the market
		// supplied them in extra.
		if( extra.ContainsKey("orderId") )
		{
			web.setParam("orderid", extra["orderId"] );
		}
		if( extra.ContainsKey("purchaseToken") )
		{
			web.setParam("token", extra["purchaseToken"] );
		}
		
		WebConnector.Instance.request(web);
	}

	public void onMarketRefund(PurchasableVirtualItem pvi)
	{
		SoomlaUtils.LogDebug("log", "onMarketRefund : " + pvi.ItemId );
	}

	public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
	{
		SoomlaUtils.LogDebug("log", "onItemPurchased : " + pvi.ItemId );
	}

	public void onGoodEquipped(EquippableVG good)
	{
		SoomlaUtils.LogDebug("log", "onGoodEquipped");
	}

	public void onGoodUnequipped(EquippableVG good)
	{
		SoomlaUtils.LogDebug("log", "onGoodUnequipped");
	}

	public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
	{
		SoomlaUtils.LogDebug("log", "onGoodUpgrade");
	}

	public void onBillingSupported()
	{
		SoomlaUtils.LogDebug("log", "onBillingSupported");
	}

	public void onBillingNotSupported()
	{
		SoomlaUtils.LogDebug("log", "onBillingNotSupported");
	}

	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
	{
		SoomlaUtils.LogDebug("log", "onMarketPurchaseStarted : " + pvi.ItemId );
		// Hides the loading screen that buyItem started.
		SYLoadingManager.Instance.endLoading();		
		// google play 인경우 최초 호출 시 시간이 많이 걸려서 로딩 이미지를 지움
	}

	public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
	{
		SoomlaUtils.LogDebug("log", "onItemPurchaseStarted : " + pvi.ItemId );
	}

	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
	{
		SoomlaUtils.LogDebug("log", "onMarketPurchaseCancelled : " + pvi.ItemId );
	}

	public void onUnexpectedErrorInStore(string message)
	{
		SoomlaUtils.LogDebug("log", "onUnexpectedErrorInStore : " + message );
	}

	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
	{
		SoomlaUtils.LogDebug("log", "onCurrencyBalanceChanged");
	}

	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
	{
		SoomlaUtils.LogDebug("log", "onGoodBalanceChanged");
	}

	public void onRestoreTransactionsStarted()
	{
		SoomlaUtils.LogDebug("log", "onRestoreTransactionsStarted");
	}

	public void onRestoreTransactionsFinished(bool success)
	{
		SoomlaUtils.LogDebug("log", "onRestoreTransactionsFinished");
	}

	/// <summary>
	/// Not subscribed in Start, so this and onIabServiceStopped run only if another part of the
	/// program calls them.
	/// </summary>
	public void onIabServiceStarted()
	{
		SoomlaUtils.LogDebug("log", "onIabServiceStarted");
	}
	
	public void onIabServiceStopped()
	{
		SoomlaUtils.LogDebug("log", "onIabServiceStopped");
	}
		
		
}
