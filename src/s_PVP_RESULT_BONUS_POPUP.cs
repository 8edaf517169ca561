/*
 * Popup that lists the daily win-count and lose-count rewards under two tabs, with tab 0 for wins
 * and tab 1 for losses. init sets up the scroll prefab and selects the win tab. setTabIndex does
 * nothing when the current tab is chosen again. Otherwise it disables the chosen tab's button,
 * swaps both sprites and reloads the list. loadScrollData reads "pvp_v2_result_bonus_list", stamps
 * each entry with today's win and lose counts from the cached "pvp_today_quest" data, and keeps
 * only the entries whose result_type matches the tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// ------------------------------------------------------
///  PVP 결과 보상 팝업
/// ------------------------------------------------------
public class s_PVP_RESULT_BONUS_POPUP : SYLayer_Popup {
	[Tooltip("스크롤 UI.")]
	public ScrollableAreaUIInfo m_scrollUI;
	[Tooltip("승리 보상 탭버튼.")]
	public UIScaleButton m_buttonTabWinReward;
	[Tooltip("승리 보상 탭버튼 이미지.")]
	public UISprite m_spriteTabWinReward;
	[Tooltip("패배 보상 탭버튼")]
	public UIScaleButton m_buttonTabLoseReward;
	[Tooltip("패배 보상 탭버튼 이미지.")]
	public UISprite m_spriteTabLoseReward;

	/// <summary>
	/// Starts at -1 so that the first setTabIndex(0) call from init is not skipped as a repeat.
	/// </summary>
	private int m_tabIndex = -1;
	
	/// 초기화.
	public override void init(Dictionary<string, object> _dic){
		base.init(_dic);
		
		m_scrollUI.init("ui_pvp", "PVP_RESULT_BONUS_POPUP_ITEM");

		setTabIndex(0);
	}

	/// 탭인덱스 설정.
	private void setTabIndex(int index){
		if(m_tabIndex == index){
			return;
		}
		m_tabIndex = index;
		
		// 승리.
		if(m_tabIndex == 0){
			// The selected tab's button is disabled so it cannot be pressed again, while the other
			// tab stays clickable.
			m_buttonTabLoseReward.enabled = true;
			m_spriteTabLoseReward.spriteName = "basebutton_02_m";
			m_buttonTabWinReward.enabled = false;
			m_spriteTabWinReward.spriteName = "basebutton_03_m";
		} else {
			m_buttonTabWinReward.enabled = true;
			m_spriteTabWinReward.spriteName = "basebutton_02_m";
			m_buttonTabLoseReward.enabled = false;
			m_spriteTabLoseReward.spriteName = "basebutton_03_m";

		}

		loadScrollData();
	}
	
	/// 스크롤 데이터 불러오기.
	private void loadScrollData(){
		ArrayList list = (ArrayList)SYGameInfoManager.Instance.getData("pvp_v2_result_bonus_list");
		if(list == null){
			list = new ArrayList();
		}
		
		// 오늘의 퀘스트 정보.
		// win_today, lose_today가 어느쪽이 빠진지 모르니까 일단은 이렇게 처리한다.
		Dictionary<string, object> todayQuestInfo = SYGameDataManager.Instance.getCachingDataToDictionary("pvp_today_quest", true);
		int win_today = 0;
		int lose_today = 0;
		// If the cached quest data is missing, both counts stay 0, and every row then shows as not
		// yet done.
		if(todayQuestInfo != null){
			win_today = SYDefine.convertObjectToInt(todayQuestInfo, "win_today");
			lose_today = SYDefine.convertObjectToInt(todayQuestInfo, "lose_today");
		}
		
		// 여기에서 보상 없는거 거른다.
		List<object> allList = new List<object>();
		foreach (Dictionary<string, object> info in list){
			// Both counts are written as strings onto every entry, so each row item can read the
			// one its own type needs.
			info["win_today"] = win_today.ToString();
			info["lose_today"] = lose_today.ToString();
			string result_type = SYDefine.convertObjectToString(info, "result_type");
			if(m_tabIndex == 0){
				// Equals is an exact, case-sensitive match, so an entry of any other type appears
				// in neither tab.
				if(result_type.Equals("WIN")){
					allList.Add(info);
				}
			} else {
				if(result_type.Equals("LOSE")){
					allList.Add(info);
				}
			}
		}
		
		// 스크롤 리셋해주기.
		m_scrollUI.ResetScrollInfo(allList, gameObject);
	}



	// 승리 탭.
	private void onBtnTabWinReward(){
		// 0번은 승리..
		setTabIndex(0);
	}
	// 패배 탭.
	private void onBtnTabLoseReward(){
		// Index 1 is the lose tab; setTabIndex and loadScrollData treat any index other than 0 as
		// lose.
		setTabIndex(1);
	}
}
