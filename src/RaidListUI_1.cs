/*
 * Drives the same raid list screen through a ScrollableAreaUIInfo: init gives it the ItemRaidUI
 * prefab, and each redraw hands it one dictionary per raid. The raid_info reply fills three lists:
 * the user's own active raids, other users' active raids and nonzero-status raids. The removal
 * handlers edit those lists, send raid_remove or raid_get_dbeast, and redraw. Before every redraw,
 * ReSetDbeast runs on the nonzero-status raids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaidListUI_1 : SYLayer
{
	public ScrollableAreaUIInfo scrollUI;
	public UISprite	spriteButton;
	public UIScaleButton objButtonCreate;
	public GameObject objInfoCreate;
	public UILabel labelTextInfo;

	List<RaidUIListInfo> raidInfoList = new List<RaidUIListInfo>();
	List<RaidUIListInfo> myRaidInfoList = new List<RaidUIListInfo>();
	List<RaidUIListInfo> removeRaidInfoList = new List<RaidUIListInfo>();

	bool userRard;

	public override void init()
	{
		// Effect
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);

		labelTextInfo.text = Define.GetSYServerText(20018) + "\n" + Define.GetSYServerText(20019);

		base.init();

		// The scroll area gets the bundle and prefab name once here; ResetScrollInfo later
		// receives only the row data.
		scrollUI.init("ui_game", "ItemRaidUI");

		RequestRaidList();
		
		if(PlayerPrefs.GetString("RaidListUIFirst").Length == 0)
		{
			SYPopupManager.Instance.pushPopup(Popup_Index.Tutorial_Ex5);
			
			PlayerPrefs.SetString("RaidListUIFirst", "Y");
		}
	}

	void RequestRaidList()
	{
		WebObject webObject = new WebObject();
		
		webObject.WebEvent += new WebObject.WebDelegate(result);
		
		webObject.setParam("command", "raid_info");
		
		WebConnector.Instance.request(webObject);
	}

	public void result(Dictionary<string, object> result)
	{
		int resultInt = int.Parse((string)result["state"]);
		
		if( resultInt == 1 )
		{
			ArrayList list = SYDefine.convertObjectToArray(result, "info");
			
			if( list!=null )
			{
				Dictionary<string, object> user_info = SYGameDataManager.Instance.getUserInfo();

				raidInfoList = new List<RaidUIListInfo>();
				myRaidInfoList = new List<RaidUIListInfo>();
				removeRaidInfoList = new List<RaidUIListInfo>();

				foreach (Dictionary<string, object> characterInfo in list)
				{
					RaidUIListInfo raidInfo = new RaidUIListInfo(characterInfo);
					
					if(raidInfo.status != 0)
					{
						removeRaidInfoList.Add(raidInfo);
						continue;
					}
					
					if(user_info["id"].ToString().Equals(raidInfo.owner))
					{
						myRaidInfoList.Add(raidInfo);
						
						if(myRaidInfoList[myRaidInfoList.Count-1].status == 0)
						{
							userRard = true;
						}
					}
					else
					{
						raidInfoList.Add(raidInfo);
					}
				}
			}
		}
		
		LoadScrollItemList();
	}

	/// <summary>
	/// Each row is a dictionary holding "index", its position within its own list, and "RaidInfo".
	/// Rows run own, then other, then nonzero-status raids, so 1 own and 2 other raids give indexes
	/// 0, 0, 1.
	/// </summary>
	void LoadScrollItemList()
	{
		List<object> dicScrollList = new List<object>();

		// Runs before the rows are built, so every nonzero-status raid the scroll area receives
		// has already had ReSetDbeast applied.
		CheckDbaest();

		for(int i = 0; i < myRaidInfoList.Count; i++)
		{
			Dictionary<string,object> dicScroll = new Dictionary<string, object>();

			dicScroll.Add("index", i);
			dicScroll.Add("RaidInfo", myRaidInfoList[i]);
			
			dicScrollList.Add(dicScroll);
		}

		for(int i = 0; i < raidInfoList.Count; i++)
		{
			Dictionary<string,object> dicScroll = new Dictionary<string, object>();
			
			dicScroll.Add("index", i);
			dicScroll.Add("RaidInfo", raidInfoList[i]);

			dicScrollList.Add(dicScroll);
		}

		for(int i = 0; i < removeRaidInfoList.Count; i++)
		{
			Dictionary<string,object> dicScroll = new Dictionary<string, object>();
			
			dicScroll.Add("index", i);
			dicScroll.Add("RaidInfo", removeRaidInfoList[i]);

			dicScrollList.Add(dicScroll);
		}

		scrollUI.ResetScrollInfo(dicScrollList, gameObject);

		int viewCount = myRaidInfoList.Count + raidInfoList.Count + removeRaidInfoList.Count;
		objInfoCreate.SetActive(viewCount==0? true : false);
		
		if(myRaidInfoList.Count == 0)
		{
			objButtonCreate.enabled = true;
			spriteButton.spriteName = "basebutton_01_l"; // 확인
			spriteButton.MakePixelPerfect();
		}
		else
		{
			objButtonCreate.enabled = false;
			spriteButton.spriteName = "basebutton_04_l";
			spriteButton.MakePixelPerfect();
		}
	}

	void LoadScrollItem(RaidUIListInfo _raidInfo, int _index)
	{
		GameObject resourceObj = SYResourceManager.loadAssetResourcesGameObject("ui_game","ItemRaidUI");
		
		// 스크립트에 데이터 전달
		ItemRaidUI item = resourceObj.GetComponent<ItemRaidUI>();
		item.Init(_raidInfo, _index, gameObject);
	}

	/// <summary>
	/// Removing an own raid here does not rerun ReSetDbeast on the remaining own raids; the redraw
	/// reruns it only on nonzero-status raids. A negative index skips removal but still redraws.
	/// </summary>
	void OnItemMyRaidRemove(int _index)
	{
		if (_index >= 0)
		{
			myRaidInfoList.Remove(myRaidInfoList[_index]);
		}
		
		LoadScrollItemList();
	}
	
	void OnItemRaidRemove(int _index)
	{
		if (_index >= 0)
		{
			raidInfoList.Remove(raidInfoList[_index]);
		}
		
		LoadScrollItemList();
	}
	
	/// <summary>
	/// Searches own, then other, then nonzero-status raids and returns the first raidid match, or
	/// null when none matches.
	/// </summary>
	RaidUIListInfo GetRaidInfo(string _raidid)
	{
		for(int i = 0; i < myRaidInfoList.Count; i++)
		{
			if(myRaidInfoList[i].raidid.Equals(_raidid))
			{
				return myRaidInfoList[i];
			}
		}
		for(int i = 0; i < raidInfoList.Count; i++)
		{
			if(raidInfoList[i].raidid.Equals(_raidid))
			{
				return raidInfoList[i];
			}
		}
		for(int i = 0; i < removeRaidInfoList.Count; i++)
		{
			if(removeRaidInfoList[i].raidid.Equals(_raidid))
			{
				return removeRaidInfoList[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Removes only the first match, searching in the same order as GetRaidInfo, and stops there.
	/// </summary>
	void RaidRemove(string _raidid)
	{
		for(int i = 0; i < myRaidInfoList.Count; i++)
		{
			if(myRaidInfoList[i].raidid.Equals(_raidid))
			{
				myRaidInfoList.Remove(myRaidInfoList[i]);	
				return;
			}
		}
		for(int i = 0; i < raidInfoList.Count; i++)
		{
			if(raidInfoList[i].raidid.Equals(_raidid))
			{
				raidInfoList.Remove(raidInfoList[i]);
				return;
			}
		}
		
		for(int i = 0; i < removeRaidInfoList.Count; i++)
		{
			if(removeRaidInfoList[i].raidid.Equals(_raidid))
			{
				removeRaidInfoList.Remove(removeRaidInfoList[i]);
				return;
			}
		}
	}

	void CheckDbaest()
	{
		for(int i = 0; i < removeRaidInfoList.Count; i++)
		{
			removeRaidInfoList[i].ReSetDbeast();
		}
	}

	/// <summary>
	/// _raidid must be in one of the lists, since a null info throws at info.dbeast. The local
	/// RaidRemove runs right after the request call, not in the reply handler, so the raid is gone
	/// locally whatever the server answers.
	/// </summary>
	void OnRaidRemove(string _raidid)
	{
		RaidUIListInfo info = GetRaidInfo(_raidid);
		
		if(info.dbeast == 1)
		{
			WebObject webObject = new WebObject();
			
			webObject.WebEvent +=delegate(Dictionary<string, object> result){
				dbeastresult(result);
			};
			
			webObject.setParam("command", "raid_get_dbeast");
			webObject.setParam("raid_id", info.raidid);
			
			WebConnector.Instance.request(webObject);
		}
		else
		{
			WebObject webObject = new WebObject();
			
			webObject.WebEvent +=delegate(Dictionary<string, object> result){
				RemoveResult(result);
			};
			
			webObject.setParam("command", "raid_remove");
			webObject.setParam("raid_id", info.raidid);
			
			WebConnector.Instance.request(webObject);
		}
		
		RaidRemove(_raidid);
	}

	/// <summary>
	/// On state 1 the info string is stored via AddDbeast and the AddDbeast popup receives the
	/// whole reply; the list redraws on every state.
	/// </summary>
	public void dbeastresult(Dictionary<string, object> result)
	{
		int resultInt = int.Parse((string)result["state"]);
		
		if( resultInt == 1 )
		{
			string temp = SYDefine.convertObjectToString(result, "info");
			
			SYGameDataManager.Instance.AddDbeast(temp);
			
			SYPopupManager.Instance.pushPopup(Popup_Index.AddDbeast, result);
		}
		
		LoadScrollItemList();
	}
	
	public void RemoveResult(Dictionary<string, object> result)
	{
		int resultInt = int.Parse((string)result["state"]);
		
		LoadScrollItemList();
	}
	
	public void OnCreateClick()
	{
		SYSceneManager.Instance.pushLayer(Layer_Index.Raid_BeastUI);
	}
	
	/// <summary>
	/// Sends raid_remove for one raid and drops it locally; DeleteResult then starts the next
	/// deletion, so only one of these requests is outstanding at a time.
	/// </summary>
	void RaidnDelete(string _raidid)
	{
		RaidUIListInfo info = GetRaidInfo(_raidid);
		
		WebObject webObject = new WebObject();
		
		webObject.WebEvent +=delegate(Dictionary<string, object> result){
			DeleteResult(result);
		};
		
		webObject.setParam("command", "raid_remove");
		webObject.setParam("raid_id", info.raidid);
		
		WebConnector.Instance.request(webObject);
		
		RaidRemove(_raidid);
	}

	/// <summary>
	/// Keeps taking removeRaidInfoList[0] until the list is empty and redraws only then; 2 entries
	/// mean two raid_remove requests in turn and one redraw.
	/// </summary>
	public void DeleteResult(Dictionary<string, object> result)
	{
		int resultInt = int.Parse((string)result["state"]);

		if(removeRaidInfoList.Count > 0)
		{
			RaidnDelete(removeRaidInfoList[0].raidid);
		}
		else
		{
			LoadScrollItemList();
		}
	}
}
