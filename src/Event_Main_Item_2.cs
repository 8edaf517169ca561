/*
 * Fills one scroll-list row from an event dungeon dictionary and, when its button is pressed,
 * starts entry into that dungeon. SetScrollInfo hands the row's data to init, which stores it in
 * m_eventData, decides from the prerequisite dungeon whether this one is open, and switches
 * between the open and closed views. onBtnEnter later reads the same stored dictionary, so init
 * must run before the button can do anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class Event_Main_Item_2 : ScrollUIItem
{
	public GameObject m_objectOpen;
	public GameObject m_objectClose;
	public UILabel m_labelDungeonName;
    public UILabel m_labelNeedAP;
	public UILabel m_labelGetPoint;
	public UILabel m_labelCloseMessage;
    public UIScaleButton m_buttonEnter;
	public UISprite m_spriteBtnEnter;

	public GameObject m_objectClear;

	/// <summary>
	/// Row data kept from init so onBtnEnter can read it again.
	/// </summary>
	private Dictionary<string,object> m_eventData;

	//=========================================================
	public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj)
	{
		index = _index;
		init((Dictionary<string,object>)_obj, _targetObj);
	}

	//=========================================================
	public void init(Dictionary<string,object> eventData, GameObject _targetObj)
	{
		m_eventData = eventData;
        m_labelNeedAP.text = SYDefine.convertObjectToString(m_eventData, "need_ap");
		m_labelDungeonName.text = SYDefine.convertObjectToString(m_eventData, "dungeon_name");
		m_labelGetPoint.text = Define.GetSYServerText(14218, SYDefine.convertObjectToString(m_eventData, "event_reward_point_value"));

		string checkDungeonID = SYDefine.convertObjectToString(m_eventData, "dungeon_id");
		string needDungeonID = SYDefine.convertObjectToString(m_eventData, "need_dungeon_id");

		bool isOpen = false;
		// An empty need_dungeon_id means there is no prerequisite, so the row is open straight
		// away.
		if( needDungeonID.Length > 0 )
		{
			// 지역 하나만 해금이 되어도 다음 던전 오픈 (로비 진입용 버튼)
			for( int i=1; i<=3; ++i )
			{
				// The values 1 to 3 are each checked against the prerequisite, and the first one
				// that reports it open ends the search, so isOpen holds the last result checked.
				isOpen = SYGameDataManager.Instance.checkOpenMission( i, needDungeonID );
				if( isOpen )
					break;
			}
		}
		else
		{
			isOpen = true;
		}

		if( isOpen )
		{
			m_objectOpen.SetActive(true);
			m_objectClose.SetActive(false);
			// The clear marker is a separate check that uses value 3 with this row's own
			// dungeon_id rather than the prerequisite.
			m_objectClear.SetActive(SYGameDataManager.Instance.checkOpenMission( 3, checkDungeonID) );
			m_buttonEnter.enabled = true;
			m_spriteBtnEnter.spriteName = "basebutton_01_m";
		}
		else
		{
			// The closed message names the prerequisite, which is found in mission_list by
			// matching its dungeon_id.
			Dictionary<string,object> missionInfo = (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByAnyKey("mission_list", needDungeonID, "dungeon_id");
			m_labelCloseMessage.text = Define.GetSYServerText(14231, SYDefine.convertObjectToString(missionInfo, "name") );
			m_objectClose.SetActive(true);
			m_objectOpen.SetActive(false);
			// Disabling the button component stops presses while the row is locked; the sprite
			// change only alters the look.
			m_buttonEnter.enabled = false;
			m_spriteBtnEnter.spriteName = "basebutton_04_m";
		}
	}

	//=========================================================
	private void onBtnEnter()
	{
		int needAP = SYDefine.convertObjectToInt(m_eventData, "need_ap");

		Dictionary<string,object> userInfo = SYGameDataManager.Instance.getUserInfo();
		// Entry stops with an AP error popup only when need_ap is greater than the user's current
		// ap. Equal values pass, so a cost of 10 with 10 AP left still continues.
		if( needAP > int.Parse(userInfo["ap"].ToString()) )
		{
			PopupAPBPErrorUI uiObj =PopupAPBPErrorUI.show();
			uiObj.APError();
            return;
		}

		int area_no = SYDefine.convertObjectToInt(m_eventData, "area_no");
		int dungeon_no = SYDefine.convertObjectToInt(m_eventData, "dungeon_no");
		string name = SYDefine.convertObjectToString(m_eventData, "name");
		string dungeon_name = SYDefine.convertObjectToString(m_eventData, "dungeon_name");
		string dungeonId = SYDefine.convertObjectToString(m_eventData, "dungeon_id");
        int type = SYDefine.convertObjectToInt(m_eventData, "type");
        // The dungeon number is stored on the logic singleton before the scene loads, separately
        // from the history data.
        SYGameLogicProcess.Instance.DungeonNO = dungeon_no;

        Dictionary<string, object> historyData = new Dictionary<string, object>();
        historyData.Add("area_no", area_no);
        historyData.Add("dungeon_no", dungeon_no);
        historyData.Add("name", name);
        historyData.Add("dungeon_name", dungeon_name);
        historyData.Add("type", type);
		// dungeon_id is passed on under the key dungeonId.
		historyData.Add("dungeonId", dungeonId);
        SYLoadingManager.Instance.runLoadingPushSceneWithDictionary(Layer_Index.BattleEnterCheck, historyData);
	}
}
