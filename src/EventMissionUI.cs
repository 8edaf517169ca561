/*
 * Lists the current event missions. init clears the scroll and sends "mission_event_list", and on
 * an OK reply result caches the list under the returned command name and builds one
 * ItemEventMission row per distinct area_id. A null or empty list loads the NotEventMission object
 * under this layer instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventMissionUI : SYLayer {
	
	public ScrollUI scrollUI;
	
	public override void init ()
	{
		// Clears before base.init and the request, so rows from an earlier call are gone before
		// new ones arrive.
		scrollUI.Clear();

		base.init ();

		request();
	}
	
	/*
	 * 이벤트 미션 리스트 
	 */
	private void request()
	{
		WebObject web = new WebObject();
		web.WebEvent += result;
		web.setParam( "command", "mission_event_list" );
		WebConnector.Instance.request( web );
	}

	public void result( Dictionary<string, object> result )
	{		
		int state = int.Parse( (string)result["state"] );
	

		if( state == (int)SYDefine.eRESULT.OK ) 
		{			
			ArrayList info = SYDefine.convertObjectToArray( result, "info" );

			string command = result["command"].ToString();
			
			// Other screens, such as EventMissionInfo, read "setting_event_mission"-style data
			// from this same cache by key.
			SYGameInfoManager.Instance.setData( command, info );
			
			SetEventList( info );
		}
	}

	private void SetEventList( ArrayList _eventMissionInfo )
	{
		if( _eventMissionInfo == null )
		{
			SYResourceManager.loadAssetResourcesGameObject( "ui_game", "NotEventMission", transform );
			return;
		}
		
		if( _eventMissionInfo.Count != 0 )
		{
			// Keeps only the first entry for each area_id, so entries for areas A, A, B give two
			// rows.
			Dictionary<string, object> tempArrayAreaID = new Dictionary<string, object>();
			
			foreach( Dictionary<string, object> dic in _eventMissionInfo )
			{
				if( !tempArrayAreaID.ContainsKey( dic["area_id"].ToString() ) )
				{
					tempArrayAreaID.Add( dic["area_id"].ToString(), dic );
				}
			}
			
			foreach( KeyValuePair<string, object> pair in tempArrayAreaID )
			{
				AddScrollItem( pair.Value );
			}
		} else
		{
			SYResourceManager.loadAssetResourcesGameObject( "ui_game", "NotEventMission", transform );
		}
	}
	

	/*
	 * 스크롤 리스트 추가
	 */
	private void AddScrollItem( object info )
	{
		GameObject item = SYResourceManager.loadAssetResourcesGameObject( "ui_game", "ItemEventMission" );
		scrollUI.AddDragItem( item );
		ItemEventMission eventMission = item.GetComponent<ItemEventMission>();
		eventMission.init( (Dictionary<string, object>)info );
	}
}
