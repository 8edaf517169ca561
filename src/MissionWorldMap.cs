/*
 * Builds the mission world map: area rows from SYGameInfoManager are grouped into AreaInfo
 * objects, each bound to one ItemMissionButton, and buttons and road sprites are revealed up to
 * the highest open area. The PlayerPrefs key "MissionIndex" remembers that area between visits, so
 * an area opened since the last visit is revealed with a road fade, a spinning effect and a popup
 * instead of appearing outright. The scroll map is then centred on the most recent mission's
 * button. The daily and event buttons get fixed labels, and the event list is cached under
 * "mission_event_list" and fetched from the server when absent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MissionWorldMap : SYLayer 
{
	public ScrollMap scrollMap;
	public List<ItemMissionButton> missionButtonList = new List<ItemMissionButton>();	// 미션 출발 버튼
	public List<UISprite> spriteRoadList = new List<UISprite>();						// 스프라이트 로드 리스트
	public List<UISprite> spriteEffectList = new List<UISprite>();						// spriteEffectList : 이펙트를 띄우기 위한 리스트
	/// <summary>
	/// Label, backing sprite and button for one fixed entry; a null name hides the label and
	/// disables the button, and the label parts are skipped when spriteTextBase is unset.
	/// </summary>
	[System.Serializable]
	public class MissionButton
	{
		public UIScaleButton buttonIcon;
		public UILabel labelText;		// labelText : 버튼의 이름
		public UISprite spriteTextBase;	// spriteTextBase : 배경 이미지
		
		public void SetMissionInfo(bool _open, string _areaName)
		{
			if (_areaName != null)
			{	
				if (spriteTextBase != null)
				{
					labelText.gameObject.SetActive(true);
					spriteTextBase.gameObject.SetActive(true);
					
					// 라벨과 배경이미지의 정보를 세팅해줌.
					labelText.text = _areaName;
					labelText.pivot = UIWidget.Pivot.Top;
					spriteTextBase.pivot = UIWidget.Pivot.Top;
					spriteTextBase.type = UISprite.Type.Sliced;
					spriteTextBase.SetDimensions(labelText.width + 15, labelText.height);
				}
				buttonIcon.enabled = _open;
			}
			else
			{
				if (spriteTextBase != null)
				{
					spriteTextBase.gameObject.SetActive(false);
					labelText.gameObject.SetActive(false);
				}
				buttonIcon.enabled = false;
			}
		}
	}
	public MissionButton buttonDaily;
	public MissionButton buttonEvent;                                
	private List<AreaInfo> areaInfoList = new List<AreaInfo>();
	
	/// <summary>
	/// 이펙트의 Scale을 0.4,0.4로 잡아줌
	/// 데이터를 셋팅하고, 미션 셋팅.
	/// </summary>
	public override void init()
	{
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);

		buttonDaily.SetMissionInfo(true, Define.GetSYServerText(10010));
		buttonEvent.SetMissionInfo(true, Define.GetSYServerText(10006));

		// 0.4 is the lower bound of the pulse in ActionRoad, so effects start at that size.
		Vector3 scaleTemp = new Vector3(0.4f, 0.4f, 1);
		for(int i=0; i<spriteEffectList.Count; i++)
		{
			spriteEffectList[i].transform.localScale = scaleTemp;
		}
		
		// initAreaInfo must run first, because initUI indexes areaInfoList.
		initAreaInfo();
		initUI();
		
		// 데일리 버튼 선물 이펙트.
		GameObject effectObj = SYResourceManager.loadAssetResourcesGameObject("ui_worldmap", "EffectDailyMission", buttonDaily.buttonIcon.transform);
	}

	/// <summary>
	/// A null cache starts a server request answered in result, an empty list does nothing, and a
	/// non-empty list attaches the event effect to the event button.
	/// </summary>
	private void CheckEventMission()
	{
		ArrayList list = (ArrayList)SYGameInfoManager.Instance.getData("mission_event_list");
		if (list == null) 
		{
			request ();
		}
		else if ( list.Count == 0)
		{
		}
		else
		{
			GameObject effectObj = SYResourceManager.loadAssetResourcesGameObject("ui_worldmap", "EffectEventMittion", buttonEvent.buttonIcon.transform);
		}

	}

	private void request()
	{
		WebObject web = new WebObject();
		
		web.WebEvent += result;
		
		web.setParam("command", "mission_event_list");
		
		WebConnector.Instance.request(web);
	}
	
	/// <summary>
	/// On an OK state the info array is cached under the reply's command name, then read back by
	/// the key "mission_event_list" to decide on the effect.
	/// </summary>
	public void result(Dictionary<string, object> result)
	{
		int state = int.Parse((string)result["state"]);
		if (state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList list = SYDefine.convertObjectToArray(result, "info");
			string key = result["command"].ToString();
			SYGameInfoManager.Instance.setData(key, list);

			ArrayList arrayList = (ArrayList)SYGameInfoManager.Instance.getData("mission_event_list");
			if (arrayList == null) 
			{

			}
			else if ( arrayList.Count == 0)
			{	
			}
			else
			{
				GameObject effectObj = SYResourceManager.loadAssetResourcesGameObject("ui_worldmap", "EffectEventMittion", buttonEvent.buttonIcon.transform);
			}

		}
	}
	
	// initAreaInfo : 구역 정보 초기화
	private void initAreaInfo()
	{
		// index counts the areas added so far, so it is also the 1-based number of the last one.
		int index = 0;
		ArrayList areaList = SYGameInfoManager.Instance.GetMissionUIInfo();
		string areaID = string.Empty;
		int newDungeonIndex = 0;
		
		// 구역정보 
		foreach(object data in areaList)
		{
			Dictionary<string, object> areaInfo = (Dictionary<string, object>)data;
			int type = int.Parse(areaInfo["type"].ToString());
			if (type == 1) // 메인 스토리
			{
				int areaNo = int.Parse(areaInfo["area_no"].ToString());
				// Rows must come in ascending area_no order. A row whose area_no exceeds index
				// only creates the next AreaInfo, and later rows with that area_no add dungeons to
				// it. For rows 1, 1, 2: the first makes area 1, the second adds a dungeon to
				// areaInfoList[0], and the third makes area 2.
				if (index == areaNo)
				{
					string needDungeonID = areaInfo["need_dungeon_id"].ToString();
					string dungeonID = areaInfo["dungeon_id"].ToString();
					
					bool open = true;

					// An empty need_dungeon_id leaves the dungeon open with no prerequisite check.
					if (needDungeonID != null && needDungeonID.Length > 0)
					{
						open = SYGameDataManager.Instance.checkOpenMission(1, needDungeonID);
					}
					if (open)
					{
						// After the loop these hold the area number and id of the last open
						// dungeon in row order.
						newDungeonIndex = index;
						areaID = dungeonID;												/////////////// id 셋팅 ///////////////
						areaInfoList[index-1].AddDungeonInfo(areaInfo);					/////////////// 던전 정보 셋팅 ///////////////
					}
				}
				if (index < int.Parse(areaInfo["area_no"].ToString()))
				{
					areaInfoList.Add(new AreaInfo(areaInfo));							/////////////// 구역 정보 셋팅 ///////////////
					index++;
				}
			}
		}
		// NEW 세팅처리
		bool newDungeon = SYGameDataManager.Instance.GetNewDungeon(1, areaID);
		// Converts the 1-based area number to a list index, clamped to 0 when no dungeon was open.
		newDungeonIndex = newDungeonIndex - 1 < 0 ? 0 : newDungeonIndex - 1;
		areaInfoList[newDungeonIndex].newDungeon = newDungeon;
	}
	
	private void initUI()
	{
		// Ends as the highest list index whose area is open, and stays 0 when no later area is
		// open.
		int openIndex = 0;
		
		for (int i = 0; i < missionButtonList.Count; ++i)
		{
			if (i < areaInfoList.Count)
			{
				missionButtonList[i].init(areaInfoList[i]);
				
				if (areaInfoList[i].GetOpen()) openIndex = i;
				missionButtonList[i].gameObject.SetActive(false);
			}
			else
			{
				missionButtonList[i].gameObject.SetActive(false);
			}
		}
		
		
		for (int i = 0; i < spriteEffectList.Count; ++i) spriteEffectList[i].gameObject.SetActive(false);
		for (int i = 0; i < spriteRoadList.Count; ++i) spriteRoadList[i].gameObject.SetActive(false);
		
		//! 오픈되어있는 버튼은 전부 보여줌.
		for (int i = 0; i < openIndex; i++)	missionButtonList[i].gameObject.SetActive(true);

		//! 오픈되어있는 로드는 전부 보여줌.
		for (int i = 0; i < openIndex - 1; i++)	spriteRoadList[i].gameObject.SetActive(true);
		
		// Buttons below openIndex and the roads leading to them are shown by this point, since
		// road k leads to button k+1. The branches below decide how button openIndex and its road
		// appear.
		if (openIndex == 0)
		{
			missionButtonList[openIndex].gameObject.SetActive(true);
		}
		else if (PlayerPrefs.GetString("MissionIndex").Length == 0)
		{
			// 한번도 들어오지 않았다면, episodeIndex를 그냥 사용해서 값을 저장해줌.
			PlayerPrefs.SetString("MissionIndex", openIndex.ToString());
			// On a first visit there is nothing to compare with, so the current area and its road
			// appear without animation.
			missionButtonList[openIndex].gameObject.SetActive(true);
			spriteRoadList[openIndex-1].gameObject.SetActive(true);
		}
		else
		{
			// 다음 스테이지가 열려있다면
			int checkIndex = int.Parse(PlayerPrefs.GetString("MissionIndex"));
			// A saved index below openIndex means an area opened since the last visit, which
			// ActionAreaOpen animates; otherwise the current button gets the point effect
			// directly.
			if (checkIndex < openIndex)
			{
				ActionAreaOpen(openIndex);
			}
			else
			{
				missionButtonList[openIndex].gameObject.SetActive(true);
				GameObject effectObj = SYResourceManager.loadAssetResourcesGameObject("ui_worldmap", "EffectMissionPoint", missionButtonList[openIndex].transform);
				spriteRoadList[openIndex-1].gameObject.SetActive(true);
			}
		}
		// Saved on every path, so the next visit compares against this one.
		PlayerPrefs.SetString("MissionIndex", openIndex.ToString());
		
		
		
		
		string DungeonNO = SYGameDataManager.Instance.GetRecentMission();
		// An empty recent mission is stored as 1 and read back before parsing.
		if (DungeonNO.Length == 0)
		{
			SYGameDataManager.Instance.SetRecentMission(1);				
			DungeonNO = SYGameDataManager.Instance.GetRecentMission();				
		}
		
		int nowDungeon = int.Parse(DungeonNO);
		// Recent mission numbers are 1-based: 3 centres on missionButtonList[2], while 0 falls
		// back to the second button.
		if (nowDungeon == 0)
		{
			scrollMap.init(missionButtonList[1].transform.localPosition);
		}
		else
		{
			scrollMap.init(missionButtonList[nowDungeon-1].transform.localPosition);
		}
	}
	
	/// <summary>
	/// 일일미션 클릭.
	/// </summary>
	private void OnDailyClick()
	{
		// The first click only shows the tutorial and sets the flag; the daily mission list opens
		// from the second click on.
		if(PlayerPrefs.GetString("MissionWorldMapFirst").Length == 0)
		{
			SYPopupManager.Instance.pushPopup(Popup_Index.Tutorial_Ex7);
			PlayerPrefs.SetString("MissionWorldMapFirst", "Y");
		}
		else
		{
			Dictionary<string, object> dataInfo = new Dictionary<string, object>();
	        dataInfo.Add("Daily", 1);				
	     	SYPopupManager.Instance.pushPopup(Popup_Index.Mission_List, dataInfo);
		}
	}
	
	/// <summary>
	/// 이벤트 클릭
	/// </summary>
	private void OnEvntClick()
	{
		SYSceneManager.Instance.pushLayer(Layer_Index.EventMissionUI);
	}
	
	/// <summary>
	/// 지역 오픈
	/// </summary>
	/// <param name='_openIndex'>
	/// _openIndex.
	/// </param>
	private void ActionAreaOpen(int _openIndex)
	{
		// Everything except the newest road and button is shown here; ActionRoad reveals those
		// two.
		for (int i = 0; i < _openIndex; ++i)
		{
			missionButtonList[i].gameObject.SetActive(true);
		}
		
		//! 오픈되어있는 로드는 전부 보여줌.
		for (int i = 0; i < _openIndex - 1; i++) 
			spriteRoadList[i].gameObject.SetActive(true);
		
		
		StartCoroutine(ActionRoad(_openIndex));
	}
	
	private IEnumerator ActionRoad(int _openIndex)
	{
		float startTime = Time.time;
		float endTime = 0.5f;
		
		// index selects the road leading to the new button at _openIndex, and also the matching
		// effect sprite.
		int index = _openIndex-1;
		
		spriteRoadList[index].gameObject.SetActive(true);

		endTime = 1f;
		missionButtonList[_openIndex].gameObject.SetActive(true);
		spriteEffectList[index].gameObject.SetActive(true);
		
		// ActionEffect runs alongside this loop and ends with the announcement popup.
		StartCoroutine(ActionEffect(spriteEffectList[index], missionButtonList[_openIndex].transform));
		
		// Only the last endTime, 2 seconds, governs the loop; the earlier values are overwritten
		// before use.
		startTime = Time.time;
		endTime = 2;

		// ScaleUpDown
		Vector3 sclaeUp = new Vector3(0.6f, 0.6f, 1);
		Vector3 sclaeDown = new Vector3(0.4f, 0.4f, 1);
		
		bool up = true;
		bool upDown = true;
		float startUpDownTime = Time.time;
		
		
		// Each frame applies ColorAction.ActionA to the road, the new icon and the effect.
		// Meanwhile the effect scales from 0.6 to 0.4 and back over 0.5 s per leg, and then stops
		// pulsing.
		while (true)
		{
			float time = Time.time - startTime;
			
			Define_Action.ColorAction.ActionA(spriteRoadList[index], time, endTime, 1, 0);
			Define_Action.ColorAction.ActionA(missionButtonList[_openIndex].spriteIcon, time, endTime, 1, 0);
			Define_Action.ColorAction.ActionA(spriteEffectList[index], time, endTime, 1, 0);
			if (upDown)
			{
				if (up)
				{
					time = Time.time - startUpDownTime;
					if (Define_Action.Scale.Action(spriteEffectList[index].transform, time, 0.5f, sclaeUp, sclaeDown) == false)
					{
						startUpDownTime = Time.time;
						up = false;
					}
				}
				if (!up)
				{
					time = Time.time - startUpDownTime;
					if (Define_Action.Scale.Action(spriteEffectList[index].transform, time, 0.5f, sclaeDown, sclaeUp) == false)
					{

						upDown = false;
					}
				}
			}
			// While pulsing, time holds the pulse clock, so the 2-second limit is measured from
			// startTime only after pulsing has ended.
			if (time > endTime) break;
			yield return null;
		}
		
	}
	
	private IEnumerator ActionEffect(UISprite _sprite, Transform _tran)
	{
		float  startTime = Time.time;
		float  endTime = 1;
		float  startRotTime = Time.time;
		float  ednRotTimt = 5;
		
		bool   end = false;
		
		// The sprite rotates with a 5-second cycle that restarts whenever ActionForward returns
		// false. After 1 s a 2-second ActionA phase begins, and the loop ends when that call
		// returns false.
		while(true)
		{
			float time = Time.time - startRotTime;
			if (Define_Action.Rotation.ActionForward(_sprite.transform, time, ednRotTimt, 360, 0) == false)
			{
				startRotTime = Time.time;
			}
			
			if (!end)
			{
				time = Time.time - startTime;
				if (time > endTime)
				{
					startTime = Time.time;
					endTime = 2;
					end = true;
				}
			}
			
			if (end)
			{
				time = Time.time - startTime;
				if (Define_Action.ColorAction.ActionA(_sprite, time, endTime, 0, 1) == false)
				{
					break;
				}
			}
			
			yield return null;
		}
		
		// When the effect finishes, the new button gets the point effect and a one-button popup
		// with server texts is shown.
		GameObject obj = SYResourceManager.loadAssetResourcesGameObject("ui_worldmap", "EffectMissionPoint", _tran);
		
		PopupCommon popupCommon = PopupCommon.show();
		popupCommon.setTitle(Define.GetSYServerText(10045));
		popupCommon.setMessage(Define.GetSYServerText(10035));
		popupCommon.addDoneButton(Define.GetSYServerText(10036), null);		
	}
}
