/*
 * Shows the raid list layer. init clears the scroll view and sends a raid_info request. Its reply,
 * in result, sorts raids into three lists: the user's own active raids, other users' active raids,
 * and raids with a nonzero status. LoadScrollItemList then rebuilds one scroll item per raid in
 * that order. Removal handlers drop a raid from the lists, send raid_remove or raid_get_dbeast,
 * and redraw when the reply arrives. Each redraw clears the scroll view and rebuilds it from the
 * three lists, which are the only state the handlers share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaidListUI : SYLayer
{
	public ScrollUI scrollUI;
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

		scrollUI.Clear();

		RequestRaidList();

		// PlayerPrefs.GetString returns an empty string for a missing key, so the tutorial popup
		// appears only on the first init on this device; storing "Y" makes later inits skip it.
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

	/// <summary>
	/// state must be a string holding an integer, or the cast or int.Parse throws. The lists are
	/// replaced only when state is 1 and info converts to a list; otherwise the previous lists stay
	/// and are redrawn unchanged.
	/// </summary>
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

					// Any raid whose status is not 0 goes to removeRaidInfoList whoever owns it;
					// only status-0 raids are split by whether owner equals the user's id.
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

	void LoadScrollItemList()
	{
		scrollUI.Clear();

		// Each of the three loops restarts the index at 0, so an index points into its item's own
		// list only. With 2 own raids and 1 other, the items get 0, 1 and 0, matching how
		// OnItemMyRaidRemove and OnItemRaidRemove each index a single list.
		for(int i = 0; i < myRaidInfoList.Count; i++)
		{
			LoadScrollItem(myRaidInfoList[i], i);
		}

		for(int i = 0; i < raidInfoList.Count; i++)
		{
			LoadScrollItem(raidInfoList[i], i);
		}

		for(int i = 0; i < removeRaidInfoList.Count; i++)
		{
			LoadScrollItem(removeRaidInfoList[i], i);
		}

		int viewCount = myRaidInfoList.Count + raidInfoList.Count + removeRaidInfoList.Count;
		objInfoCreate.SetActive(viewCount==0? true : false);

		// Creating a raid is allowed only while the user has no own active raid; with one entry in
		// myRaidInfoList the button is disabled and shows the other sprite.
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
		
		// 스크롤 뷰에 넣어 주어진다				
		scrollUI.AddDragItem(resourceObj);
		
		// 스크립트에 데이터 전달
		ItemRaidUI item = resourceObj.GetComponent<ItemRaidUI>();
		item.Init(_raidInfo, _index, gameObject);
	}

	/// <summary>
	/// A negative index removes nothing but still redraws, and an index at or past the count
	/// throws. After an own raid is removed, CheckDbaest reruns ReSetDbeast on every remaining own
	/// raid.
	/// </summary>
	void OnItemMyRaidRemove(int _index)
	{
		scrollUI.Clear();
		
		if (_index >= 0)
		{
			myRaidInfoList.Remove(myRaidInfoList[_index]);
			
			CheckDbaest();
		}
		
		LoadScrollItemList();
	}

	void OnItemRaidRemove(int _index)
	{
		scrollUI.Clear();
		
		if (_index >= 0)
		{
			raidInfoList.Remove(raidInfoList[_index]);
		}
		
		LoadScrollItemList();
	}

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

	void RaidRemove(string _raidid)
	{
		for(int i = 0; i < myRaidInfoList.Count; i++)
		{
			if(myRaidInfoList[i].raidid.Equals(_raidid))
			{
				myRaidInfoList.Remove(myRaidInfoList[i]);

				CheckDbaest();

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

	/// <summary>
	/// _raidid must be in one of the lists, since a null from GetRaidInfo makes info.dbeast throw.
	/// dbeast 1 sends raid_get_dbeast, answered in dbeastresult; anything else sends raid_remove,
	/// answered in RemoveResult. RaidRemove runs right after the request call rather than in a
	/// callback, so the raid leaves the local lists whatever state the server returns.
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

	void CheckDbaest()
	{
		for(int i = 0; i < myRaidInfoList.Count; i++)
		{
			myRaidInfoList[i].ReSetDbeast();
		}
	}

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
	/// Each reply deletes removeRaidInfoList[0] until the list is empty and only then redraws. With
	/// 3 entries, three raid_remove requests go out one after another and one redraw follows the
	/// last reply. The chain advances because RaidRemove takes that entry out of
	/// removeRaidInfoList, provided no own or other raid shares its raidid.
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
