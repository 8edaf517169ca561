/*
 * A mission-list row that shows a dungeon's name, AP cost, status badge and lock state, and opens
 * the battle-entry scene when clicked. SetMissionInfo treats types "2" and "3" as gated. A gated
 * mission is open when no required dungeon is given, or when that dungeon is cleared under mission
 * type 1, 2 or 3. Open and ungated rows show a clear badge, a new badge, or none; locked rows hide
 * the badge and name the required dungeon through GetLockOpenName. OnMissionClick uses the fields
 * that SetMissionInfo stored, so it must run afterwards; OnScrollItemClick does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemMissionInfo : ScrollUIItem
{
	public UISprite spriteMissionNew;

	public UILabel labelMissionName;
	
	public UILabel labelAp;

	public GameObject objMissionInfo;
	
	public GameObject objLock;
	
	public UILabel labelLockText;

	public UILabel labelRewardPt;
    
    private string dungeonId;

	private int area;

	private int dungeon;

	private string areaName;

	private string dungeonNmae;

	private int ap;

	private string type;
	
	private bool open;
	
	public void SetMissionInfo(int _area, string _areaName, string _dungeonId, int _dungeon, string _dungeonNmae, int _needAp, string _type, string _needDungeonId, int _rewradPt)
	{
		// The lock, badge and reward label are reset first, and the branches below then decide
		// what to show.
		objLock.SetActive(false);
		
		spriteMissionNew.gameObject.SetActive(true);
		
		dungeonId = _dungeonId;
		
		if(labelRewardPt != null)
			labelRewardPt.gameObject.SetActive(false);
		
		type = _type;
		
		// open is only recomputed for types "2" and "3"; for other types it keeps its previous
		// value, and OnMissionClick does not check it for them.
		if(_type.Equals("2") || _type.Equals("3"))
		{
			open = false;
			
			if(_needDungeonId.Length != 0)
			{
				// A clear of the required dungeon under mission type 1, 2 or 3 opens this mission;
				// the loop stops at the first type that reports it.
				for(int i = 1; i <= 3; i++)
				{
					open = SYGameDataManager.Instance.checkOpenMission(i, _needDungeonId);
					
					if(open)
						break;
				}
			}
			else
			{
				open = true;
			}
			
			objLock.SetActive(!open);
			
			if(open)
			{
				// The clear badge depends on this dungeon's own id under its own type; int.Parse
				// throws if the type string is not numeric.
				if(SYGameDataManager.Instance.checkOpenMission(int.Parse(_type), _dungeonId) == true)
				{
					spriteMissionNew.spriteName = "icon_clear";
					
					spriteMissionNew.MakePixelPerfect();
				}
				else
				{
					bool newDungeon = SYGameDataManager.Instance.GetNewDungeon(int.Parse(_type), _dungeonId);
					
					if(newDungeon == true)
					{
						spriteMissionNew.spriteName = "icon_new";
						
						spriteMissionNew.MakePixelPerfect();
					}
					else
					{
						spriteMissionNew.gameObject.SetActive(false);
					}
				}
				
				// Only event missions (type "3") that are open show the reward-point label.
				if(_type.Equals("3") == true && labelRewardPt != null)
				{
					labelRewardPt.gameObject.SetActive(true);
					
					labelRewardPt.text = Define.GetSYServerText(14401, _rewradPt);
				}
			}
			else
			{
				spriteMissionNew.gameObject.SetActive(false);
				
				if(labelLockText != null)
				{
					// The lock text names the required dungeon; GetLockOpenName returns null when
					// that id is in none of the lists it searches.
					labelLockText.text = Define.GetSYServerText(10019, GetLockOpenName(_needDungeonId));
				}
			}
		}
		else//일반 미션인 경우 미션 오픈 체크
		{			
			// Ungated types use the same clear, new or hidden badge logic, with no lock check.
			if(SYGameDataManager.Instance.checkOpenMission(int.Parse(_type), _dungeonId) == true)
			{
				spriteMissionNew.spriteName = "icon_clear";
				
				spriteMissionNew.MakePixelPerfect();
			}
			else
			{
				bool newDungeon = SYGameDataManager.Instance.GetNewDungeon(int.Parse(_type), _dungeonId);
				
				if(newDungeon == true)
				{
					spriteMissionNew.spriteName = "icon_new";
					
					spriteMissionNew.MakePixelPerfect();
				}
				else
				{
					spriteMissionNew.gameObject.SetActive(false);
				}
			}
		}
		
		area = _area;
		
		dungeon = _dungeon;
		
		areaName = _areaName;
		
		dungeonNmae = _dungeonNmae;

		ap = _needAp;

		labelMissionName.text = _dungeonNmae;
		
		type = _type;
		
		labelAp.text = ap.ToString();
		
		objMissionInfo.SetActive(true);
	}
	
	/// <summary>
	/// Searches for the required dungeon id in the mission UI list, then in the daily list for type
	/// "2" or the event list for type "3", and returns the first matching name or null. It reads
	/// the type field, which SetMissionInfo sets before calling here. The write to dungeonNmae is
	/// overwritten later in SetMissionInfo, so the stored name ends up as the row's own dungeon
	/// name.
	/// </summary>
	private string GetLockOpenName(string _id) //시고시 현재 잠겨있는 던전의 필요한 던전 이름 표시
	{
		ArrayList arr =  SYGameInfoManager.Instance.GetMissionUIInfo();
		
		foreach(object obj in arr)
		{
			Dictionary<string,object> refDT = (Dictionary<string,object>)obj;
			
			string lockID = refDT["dungeon_id"].ToString();
			
			if(lockID.Equals(_id))
			{
				string name = refDT["name"].ToString();
				
				dungeonNmae = name;
				
				return name;
			}
		}
		
		if(type.Equals("2")) //Daily
		{
			arr = (ArrayList)SYGameInfoManager.Instance.getData("mission_daily_list");
			
			foreach(object obj in arr)
			{
				Dictionary<string,object> refDT = (Dictionary<string,object>)obj;
				
				string lockID = refDT["dungeon_id"].ToString();
				
				if(lockID.Equals(_id))
				{
					string name = refDT["name"].ToString();
					
					dungeonNmae = name;
					
					return name;
				}
			}
		}
		else if(type.Equals("3"))
		{
			arr = (ArrayList)SYGameInfoManager.Instance.getData("mission_event_list");
			
			if(arr != null)
			{
				foreach(object obj in arr)
				{
					Dictionary<string,object> refDT = (Dictionary<string,object>)obj;
					
					string lockID = refDT["dungeon_id"].ToString();
					
					if(lockID.Equals(_id))
					{
						string name = refDT["name"].ToString();
						
						dungeonNmae = name;
						
						return name;
					}
				}
			}
		}
		
		return null;
	}
	
	private void OnMissionClick()
	{	
		// Locked daily and event missions ignore the click; every other type goes on whatever open
		// holds.
		if(type.Equals("2") && open == false)
		{
			return;
		}
		
		if(type.Equals("3") && open == false)
		{
			return;
		}

		Dictionary<string,object> userInfo = SYGameDataManager.Instance.getUserInfo();

		// The AP error popup appears only when the cost exceeds the user's AP: cost 10 with 8 AP
		// fails, and cost 8 with 8 AP proceeds.
		if(ap > int.Parse(userInfo["ap"].ToString()))
		{
			PopupAPBPErrorUI popup = PopupAPBPErrorUI.show();
			
			popup.APError();
		}
		else
		{
			// DungeonNO is set before the popups close and the scene is pushed; inData passes the
			// stored area, dungeon, names, type and id on to the BattleEnterCheck layer.
			SYGameLogicProcess.Instance.DungeonNO = dungeon;

			SYPopupManager.Instance.closeAll();
			
			Dictionary<string, object> inData = new Dictionary<string, object>();
			
			inData.Add("area_no", area);
			
			inData.Add("dungeon_no", dungeon);

			inData.Add("name", areaName);
			
			inData.Add("dungeon_name", dungeonNmae);
			
			inData.Add("type", type);

			inData.Add("dungeonId", dungeonId);
			
			SYLoadingManager.Instance.runLoadingPushSceneWithDictionary(Layer_Index.BattleEnterCheck, inData);
		}
	}
	
	public override void OnScrollItemClick ()
	{
	}
}
