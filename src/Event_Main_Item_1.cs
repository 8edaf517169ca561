/*
 * Fills one row of the event dungeon scroll list from a dungeon dictionary, showing it as open or
 * locked depending on a prerequisite dungeon. The enter button checks the player's AP and then
 * starts loading the battle-entry scene with this dungeon's values.
 */
using UnityEngine;
using System.Collections.Generic;

public class Event_Main_Item_1 : ScrollUIItem 
{
	
	Dictionary<string, object> m_eventData;
	
	public GameObject m_objectOpen;
	public GameObject m_objectClose;
	
	public UILabel m_labelDungeonName;
	public UILabel m_labelNeedAP;
	public UILabel m_labelGetPoint;
	public UILabel m_labelCloseMessage;
	
	public UIScaleButton m_buttonEnter;		// 던젼 입장 버턴
	public UISprite		m_spriteBtnEnter;	// 던젼 입장 버턴 스프라이트
	/// <summary>
	/// Caches the enter sprite's name the first time init runs, so a row that was shown as locked
	/// can get its original sprite back when it is refilled as open.
	/// </summary>
	private string		m_spriteBtnEnterName;
	
	public override void SetScrollInfo (int _index, object _obj, GameObject _targetObj)
	{
		this.index = _index;
		
		init ((Dictionary<string, object>)_obj, _targetObj);
	}
	public void init(Dictionary<string, object> eventData, GameObject _targetObj) 
	{
		m_eventData = eventData;
		
		if (m_spriteBtnEnterName == null) {
			m_spriteBtnEnterName = m_spriteBtnEnter.spriteName;
		}
		
		m_labelNeedAP.text = SYDefine.convertObjectToString(m_eventData, "need_ap");
		m_labelDungeonName.text = SYDefine.convertObjectToString(m_eventData, "name");
		m_labelGetPoint.text = Define.GetSYServerText(14218, SYDefine.convertObjectToString(m_eventData, "event_reward_point_value"));
		
		string need_dungeon_id = SYDefine.convertObjectToString(m_eventData, "need_dungeon_id");
		
		bool isOpen = false;
		// An empty prerequisite means the dungeon is open. Otherwise checkOpenMission is tried
		// with 1, 2 and 3 as its first argument, and the loop stops at the first true; the
		// assignment inside the condition keeps the last result.
		if(need_dungeon_id.Length > 0)
		{
			for(int i=1;i<=3;i++)
			{
				if(isOpen = SYGameDataManager.Instance.checkOpenMission(i,need_dungeon_id))
				{
					break;
				}
			}
		}
		else
		{
			isOpen = true;
		}
		
		// 해당던젼 오픈됐슴
		if (isOpen) {
			m_objectOpen.SetActive (true);
			m_objectClose.SetActive (false);
			
			m_buttonEnter.enabled = true;
			m_spriteBtnEnter.spriteName = m_spriteBtnEnterName;
		}
		else {
			// 해당던젼 잠김 
			
			Dictionary<string, object> need_dungeon_data = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("mission_list", need_dungeon_id, "dungeon_id");
			
			m_labelCloseMessage.text = Define.GetSYServerText(14231, SYDefine.convertObjectToString(need_dungeon_data, "name"));
			
			m_objectClose.SetActive (true);
			m_objectOpen.SetActive (false);
			
			// The enter button is disabled here and re-enabled when the row shows an open dungeon.
			m_buttonEnter.enabled = false;
			m_spriteBtnEnter.spriteName = "basebutton_04_m";
		}
	}
	
	void onBtnEnter() 
	{
		// 필요 AP 가 모자름..
		int needAP = SYDefine.convertObjectToInt(m_eventData,"need_ap");
		
		Dictionary<string,object> dicUserInfo = SYGameDataManager.Instance.getUserInfo();
		// int.Parse throws if the user's "ap" value is not an integer. Lacking AP shows the AP
		// error popup and stops entry.
		if (needAP > int.Parse(dicUserInfo["ap"].ToString())) {
			PopupAPBPErrorUI apbpError = PopupAPBPErrorUI.show();
			apbpError.APError();
			return;
		}
		
		// 해당던젼 전투 들어가기 
		
		int    area_no = SYDefine.convertObjectToInt(m_eventData,"area_no");
		int    dungeon_no = SYDefine.convertObjectToInt(m_eventData,"dungeon_no");
		
		string name = SYDefine.convertObjectToString(m_eventData,"name");
		string dungeon_name = SYDefine.convertObjectToString(m_eventData,"dungeon_name");
		string dungeonId = SYDefine.convertObjectToString(m_eventData,"dungeon_id");
		int type = SYDefine.convertObjectToInt(m_eventData,"type");
		
		// DungeonNO is set on the game logic singleton before loading starts. The same number also
		// travels in the dictionary.
		SYGameLogicProcess.Instance.DungeonNO = dungeon_no;
		
		Dictionary<string, object> inputValue = new Dictionary<string, object>();
		inputValue.Add("area_no", area_no);
		inputValue.Add("dungeon_no", dungeon_no);
		inputValue.Add("name",name);
		inputValue.Add("dungeon_name", dungeon_name);
		inputValue.Add("type",type);
		// The key here is "dungeonId", although the source field is "dungeon_id".
		inputValue.Add("dungeonId", dungeonId);

		SYLoadingManager.Instance.runLoadingPushSceneWithDictionary(Layer_Index.BattleEnterCheck, inputValue);
	}
}
