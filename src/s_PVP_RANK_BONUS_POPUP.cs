/*
 * Opens the tier rewards popup by setting up a scroll list with the "PVP_RANK_BONUS_POPUP_ITEM"
 * row prefab from "ui_pvp". It then fills the list from the "pvp_v2_rank_list" table. A missing
 * table is treated as empty, and only tiers that carry a reward become rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// ------------------------------------------------------
/// pvp 계급 보상 팝업
/// ------------------------------------------------------
public class s_PVP_RANK_BONUS_POPUP : SYLayer_Popup {
	[Tooltip("스크롤 UI.")]
	public ScrollableAreaUIInfo m_scrollUI;
	
	/// 초기화.
	public override void init(Dictionary<string, object> _dic){
		base.init(_dic);
		
		m_scrollUI.init("ui_pvp", "PVP_RANK_BONUS_POPUP_ITEM");
		
		loadScrollData();
	}

	/// 스크롤 데이터 불러오기.
	private void loadScrollData(){
		ArrayList list = (ArrayList)SYGameInfoManager.Instance.getData("pvp_v2_rank_list");
		if(list == null){
			list = new ArrayList();
		}
		
		// 여기에서 보상 없는거 거른다.
		List<object> allList = new List<object>();
		foreach (Dictionary<string, object> info in list){
			// reward_type이 있을 때만 리스트에 추가.
			string rewardType = SYDefine.convertObjectToString(info, "reward_type");
			// A reward_type of one character or fewer counts as no reward, so that tier gets no
			// row.
			if(rewardType.Length > 1){
				allList.Add(info);
			}
		}

		// 스크롤 리셋해주기.
		m_scrollUI.ResetScrollInfo(allList, gameObject);
	}
}
