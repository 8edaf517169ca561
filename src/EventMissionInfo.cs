/*
 * Shows the detail screen for one event mission area. It takes the area dictionary passed under
 * "areaInfo", finds the matching "setting_event_mission" entry by area_id, and fills in the name,
 * description, event period, boss image and open state. When "event_point" is also passed, init
 * first works out which point rewards the new total has just reached, plays a message and a reward
 * popup through the Action coroutine, and then stores the new points. The reward list is built
 * from cached event points, or from an "event_point_info" request when the cached value is
 * negative, in which case result finishes the list. The button handlers rely on open and
 * settingEventMission, which InitUIInfo sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventMissionInfo : SYLayer {

	private string bannerName;
	private string area_id;
	
	/// <summary>
	/// Area dictionary from the caller; InitUIInfo reads it and OnMissionStartClick hands it
	/// unchanged to the mission list popup.
	/// </summary>
	private Dictionary<string, object> areaInfo;
	/// <summary>
	/// Matching "setting_event_mission" entry, set by InitUIInfo and read again by OnHelpClick.
	/// </summary>
	private Dictionary<string, object> settingEventMission;
	
	private string reward_point_id;
	/// <summary>
	/// Player's points for reward_point_id. Each reward row compares its threshold with this value,
	/// so it must be set before SetRewardList runs.
	/// </summary>
	private int reward_point;
	
	public UILabel labelEventTime;
	public UILabel labelMissionName;
	public UILabel labelDescription;
	public UILabel labelPoint;
	
	public ScrollUI scrollUI;
    public UITexture texture;

	public UISprite spriteStamp05;

	/// <summary>
	/// True while the server-adjusted current time is before the area's end_date; it decides what
	/// OnMissionStartClick does.
	/// </summary>
	[SerializeField]
	private bool open;

	/// <summary>
	/// Requires _dic to hold "areaInfo". "event_point" is optional and must carry id, point and
	/// add_point.
	/// </summary>
	public override void init(Dictionary<string, object> _dic)
	{
		base.init();

		scrollUI.Clear();

		areaInfo = (Dictionary<string, object>)_dic["areaInfo"];

		if( _dic.ContainsKey( "event_point" ) )
		{
			Dictionary<string, object> eventPoint = (Dictionary<string, object>)_dic["event_point"];
			string pointID = eventPoint["id"].ToString();
			
			int point = int.Parse( eventPoint["point"].ToString() );
			
			// Reads the points stored before this update; this must happen before SetEventPoint
			// below overwrites them.
			int p = SYGameDataManager.Instance.GetEventPoint( pointID );
			
			ArrayList pointList = (ArrayList)SYGameInfoManager.Instance.getData( "event_point_reward_list" );
			
			ArrayList rewardItemArray = new ArrayList();
			
			// Collects each reward of this point id whose threshold lies above the old value and
			// at or below the new one. With p = 80, point = 150 and thresholds 100 and 200, only
			// the 100 entry is added.
			foreach( Dictionary<string, object> dic in pointList )
			{
				string id = dic["point_id"].ToString();
				
				if( id.Equals( pointID ) )
				{
					int pointCniditionValue = int.Parse( dic["point_value"].ToString() );
					
					if( p < pointCniditionValue )
					{
						
						if( pointCniditionValue <= point )
						{
							rewardItemArray.Add(dic);
						}
					}
				}
			}
			
			// add_point is used only in the message text; the reached check uses point.
			int addPoint = int.Parse( eventPoint["add_point"].ToString() );
			// The array is complete now, but the message and popup appear later from the
			// coroutine.
			StartCoroutine( Action( Define.GetSYServerText( 14215, addPoint), rewardItemArray ) );
			
			// Overwrites the stored points only after the old value was compared, and InitUIInfo
			// runs afterwards so it reads the updated cache.
			SYGameDataManager.Instance.SetEventPoint( eventPoint );
        }

		InitUIInfo();
	}

	/// <summary>
	/// Waits 0.5 s, shows the message, waits another 0.5 s, then opens the reward popup only when
	/// at least one reward was newly reached.
	/// </summary>
	private IEnumerator Action( string _text, ArrayList _array )
	{
		yield return new WaitForSeconds( 0.5f );

		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "text", _text );
		SYEffectManager.Instance.pushEffect( Effect_Index.EffectCommonMessage, dic ); 

		yield return new WaitForSeconds( 0.5f );
		
		if( _array.Count != 0 )
		{
			Dictionary<string, object> rewardItemDic = new Dictionary<string, object>();
			rewardItemDic.Add( "info", _array );
			SYPopupManager.Instance.pushPopup( Popup_Index.PopupEventMissionRewardItem, rewardItemDic );
		}
	}
	
	private void InitUIInfo()
	{
		labelMissionName.text = areaInfo["name"].ToString();
		
		string description = areaInfo["description"].ToString();
		// Turns literal backslash-n sequences from the data into real line breaks.
		description = description.Replace( "\\n", System.Environment.NewLine );
		labelDescription.text = description;
		
		area_id = SYDefine.convertObjectToString( areaInfo, "area_id" );
		
		// Returns null when no entry has this area_id.
		settingEventMission = GetSettingEventMission( area_id );
		
		int startTime = int.Parse( settingEventMission["start_date"].ToString() );
		int endTime = int.Parse( settingEventMission["end_date"].ToString() );

		SetEventTime( startTime, endTime );
		SetBossImg( (Dictionary<string, object>)settingEventMission["images"] );
		
		int end_date = SYDefine.convertObjectToInt( areaInfo, "end_date" );
		System.DateTime d_day_time = DefineTime.GetD_Day( end_date, (int)SYGameDataManager.Instance.get_Server_SyncTime );

		string d_day_text = string.Empty;
		// Device time corrected by the server sync offset, so the open check follows server time
		// rather than the local clock.
		System.DateTime myDateTime = DefineTime.Timestamp2DateTime( DefineTime.GetTimestamp() - (int)SYGameDataManager.Instance.get_Server_SyncTime );
		System.DateTime end_date_time = DefineTime.Timestamp2DateTime( end_date );
		
		// The area stays open until the moment end_date is reached, and spriteStamp05 is shown
		// only after that.
		if( myDateTime < end_date_time )
		{
			open = true;
			spriteStamp05.gameObject.SetActive( false );
		} else
		{
			open = false;
			spriteStamp05.gameObject.SetActive( true );
		}
		
		reward_point_id = settingEventMission["reward_point_id"].ToString();
		reward_point = SYGameDataManager.Instance.GetEventPoint( reward_point_id );
		// When the cached value is negative, request() is sent instead, and result fills in the
		// points and the list.
		if( reward_point > -1 )
		{
			labelPoint.text = Define.GetSYServerText( 14202, reward_point );
			
			reward_point_id = settingEventMission["reward_point_id"].ToString();
			
			SetRewardList( reward_point_id );
		} else
		{
			request();
		}
	}
	
	/**
	 * 이벤트 포인트 받아오기 
	 */
	private void request()
	{
		WebObject web = new WebObject();
		web.WebEvent += result;
		web.setParam( "command", "event_point_info" );
		WebConnector.Instance.request( web );
	}
	
	/// <summary>
	/// Handles the "event_point_info" reply, and on any state other than OK nothing is shown. It
	/// reads reward_point_id, which InitUIInfo set before sending the request.
	/// </summary>
	public void result( Dictionary<string, object> result )
	{
		int state = int.Parse( (string)result["state"] );
		
		if( state == (int)SYDefine.eRESULT.OK )
		{
			ArrayList info = SYDefine.convertObjectToArray( result, "info" );
			
			if( info != null )
			{
				// Stores the fetched points so GetEventPoint below can return them.
				SYGameDataManager.Instance.SetEventPointInfo( info );
			}
			
			reward_point = SYGameDataManager.Instance.GetEventPoint( reward_point_id );
			
			labelPoint.text = Define.GetSYServerText( 14202, reward_point );
			
			SetRewardList( reward_point_id );
		}
	}
	
	/// <summary>
	/// Adds a row for every entry in "event_point_reward_list" with this point id, in list order.
	/// </summary>
	private void SetRewardList( string _rewardPointId )
	{
		ArrayList rewardArray = (ArrayList)SYGameInfoManager.Instance.getData( "event_point_reward_list" );
		
		foreach( Dictionary<string, object> dic in rewardArray )
		{
			string pointId = dic["point_id"].ToString();
			
			if( pointId.Equals( _rewardPointId ) )
			{
				AddScrollItem( dic );
			}
		}
	}
	
	/// <summary>
	/// Loads a new reward row, adds it to the scroll and passes it the current reward_point for its
	/// reached check.
	/// </summary>
	private void AddScrollItem( Dictionary<string, object> info )
	{
		GameObject item = SYResourceManager.loadAssetResourcesGameObject( "ui_game", "ItemEventMissionReward" );
		scrollUI.AddDragItem( item );
		ItemEventMissionReward reward = item.GetComponent<ItemEventMissionReward>();
		reward.init( info, reward_point );
	}
	
	
	/**
	 * setting_event_mission 내 정보 받아오기 
	 */
	private Dictionary<string, object> GetSettingEventMission( string _areaId )
	{
		// The first entry whose area_id string equals _areaId wins, and null is returned when none
		// match.
		ArrayList eventArray = (ArrayList)SYGameInfoManager.Instance.getData( "setting_event_mission" );
		
		foreach( Dictionary<string, object> info in eventArray )
		{
			string areaID = info["area_id"].ToString();
			
			if( _areaId.Equals( areaID ) )
			{
				return info;
			}
		}
		
		return null;
	}
	
	/*
	 * 이벤트 기간 
	 */
	private void SetEventTime( int _startTime, int _endTime )
	{
		// Month and day are unpadded, while hour and minute get two digits: month 3, day 5 at 9:07
		// becomes "3/5/09:07".
		System.DateTime startTime = DefineTime.Timestamp2DateTime( _startTime );
		System.DateTime endTime = DefineTime.Timestamp2DateTime( _endTime );
		
		string start = startTime.Month + "/" + startTime.Day + "/" + startTime.Hour.ToString("00") + ":" + startTime.Minute.ToString("00");
		string end = endTime.Month + "/" + endTime.Day + "/" + endTime.Hour.ToString("00") + ":" + endTime.Minute.ToString("00");
		
		labelEventTime.text = Define.GetSYServerText( 14201 ) + "  [F8A908]" + start + " ~ " + end;
	}
	/*
	 * 보스 이미지 세팅
	 */
	private void SetBossImg( Dictionary<string, object> _images )
	{
		bannerName = _images["boss"].ToString();
		
		Dictionary<string, object> settings = (Dictionary<string, object>)SYGameInfoManager.Instance.getData( "settings" );
		// Backslashes are stripped from the configured base URL before a slash and the boss image
		// name are appended.
		string url = SYDefine.convertObjectToString( settings, "event_image_url" ).Replace( "\\", string.Empty );
		
		url = url + "/" + bannerName;

		// The image name also serves as the lookup key, and SetTexture receives the resulting
		// texture.
		JHBannerManager.Instance.CheckTexture( bannerName, url, SetTexture, null );
	}

	private void SetTexture( Texture _texture )
	{
		SetBanner( _texture );
	}

	private void SetBanner( Texture _texture )
	{
		texture.material = Define.SetTexture(_texture);
		// MakePixelPerfect resizes the widget to the new texture's native size.
		texture.MakePixelPerfect();
	}
	
	/// <summary>
	/// Depends on open from InitUIInfo. An open area opens the mission list popup with Event = 1
	/// and the area data, and a closed one only shows message 14212.
	/// </summary>
	private void OnMissionStartClick()
	{		
		if( open )
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add( "Event", 1 );

			dic.Add( "areaInfo", areaInfo );
			SYPopupManager.Instance.pushPopup( Popup_Index.Mission_List, dic ); 
		} else
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add( "text", Define.GetSYServerText( 14212 ) );
			SYEffectManager.Instance.pushEffect( Effect_Index.EffectCommonMessage, dic );
		}
	}
	
	private void OnHowToPlayClick()
	{
		Dictionary<string, object> settings = (Dictionary<string, object>)SYGameInfoManager.Instance.getData( "settings" );
		Dictionary<string, object> urls = (Dictionary<string, object>)settings["urls"];
		
		string webPath = urls["event"].ToString().Replace( "\\", string.Empty );
		
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "webPath", webPath );
	}

	private void OnHelpClick()
	{
		// Opens the web popup with the help URL of the matched setting entry, with backslashes
		// removed.
		string webPath = settingEventMission["url"].ToString().Replace( "\\", string.Empty );
		
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "webPath", webPath );

		SYPopupManager.Instance.pushPopup( Popup_Index.PopupWeb, dic );
	}
}
