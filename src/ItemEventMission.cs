/*
 * One row of the event mission list. init shows the time left until the area's end_date or an
 * ended state, then loads the area's banner image. A click opens the EventMissionInfo layer with
 * the same area data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemEventMission : ScrollUIItem {
	
	public UITexture textureBanner;
	public UILabel labelTextInfo;
	public UISprite spriteWhite;
	
	private string bannerName;
	private string area_id;
	
	private Dictionary<string, object> areaInfo;
	
	public void init( Dictionary<string, object> _infoDic )
	{		
		areaInfo = _infoDic;
		
		int end_date = SYDefine.convertObjectToInt( _infoDic, "end_date" );
		string area_id = SYDefine.convertObjectToString( _infoDic, "area_id" );
		
		System.DateTime d_day_time = DefineTime.GetD_Day( end_date, (int)SYGameDataManager.Instance.get_Server_SyncTime );

		string d_day_text = string.Empty;
		// Device time corrected by the server sync offset.
		System.DateTime myDateTime = DefineTime.Timestamp2DateTime( DefineTime.GetTimestamp() - (int)SYGameDataManager.Instance.get_Server_SyncTime );
		System.DateTime end_date_time = DefineTime.Timestamp2DateTime( end_date );
		
		 if ( myDateTime < end_date_time )
		{
			System.TimeSpan remain = end_date_time - myDateTime;
			// Uses the largest nonzero unit: 2 days 5 hours shows the days text with 2, and 0 days
			// 3 hours shows the hours text with 3. With less than a minute left, d_day_text stays
			// empty.
			if( remain.Days > 0 )
			{
				d_day_text = Define.GetSYServerText( 14005, remain.Days.ToString() );				
			} else if( remain.Hours > 0 )
			{
				d_day_text = Define.GetSYServerText( 14006, remain.Hours.ToString() );	
			} else if( remain.Minutes > 0 )
			{
                d_day_text = Define.GetSYServerText( 14007, remain.Minutes.ToString() );	
			}
			
			labelTextInfo.text = Define.GetSYServerText( 14002, d_day_text );
		} else 
		{
			// An ended area gets the white overlay and the end text.
			spriteWhite.gameObject.SetActive( true );
			
			labelTextInfo.text = Define.GetSYServerText( 14004 );
		}		
		
		Dictionary<string, object> settingEventMission = GetSettingEventMission( area_id );
		
		// Without a "banner" key, bannerName keeps its earlier value.
		if( settingEventMission.ContainsKey( "banner" ) )
		{
			bannerName = settingEventMission["banner"].ToString();
		}
		

		Dictionary<string, object> settings = (Dictionary<string, object>)SYGameInfoManager.Instance.getData( "settings" );
		string url = SYDefine.convertObjectToString( settings, "event_image_url" ).Replace( "\\", string.Empty );
		url = url + "/" + bannerName;

		JHBannerManager.Instance.CheckTexture( bannerName, url, SetTexture, null );
	}
	
	/// <summary>
	/// Unlike the method in EventMissionInfo, this returns the entry's "images" sub-dictionary
	/// rather than the whole entry, and null when no area_id matches.
	/// </summary>
	private Dictionary<string, object> GetSettingEventMission( string _areaId ) 
	{
		ArrayList eventArray = (ArrayList)SYGameInfoManager.Instance.getData( "setting_event_mission" );
		
		foreach( Dictionary<string, object> info in eventArray )
		{
			string areaId = info["area_id"].ToString();
			
			if( _areaId.Equals( areaId ) )
			{
				return (Dictionary<string, object>)info["images"];
			}			
		}

		return null;
	}	

	private void SetTexture( Texture _texture )
	{
		SetBanner( _texture );
	}

	private void SetBanner( Texture _texture )
	{
		textureBanner.material = Define.SetTexture(_texture);
		textureBanner.MakePixelPerfect();
	}

	public override void OnScrollItemClick ()
	{
		base.OnScrollItemClick ();
		
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "areaInfo", areaInfo );
		
		// EventMissionInfo.init reads the "areaInfo" key of this dictionary.
		SYSceneManager.Instance.pushLayer( Layer_Index.EventMissionInfo, dic );
	}
}
