/*
 * Fills one row of the result bonus popup from an entry of "pvp_v2_result_bonus_list", which the
 * popup has stamped with win_today and lose_today. The result_type chooses between the win and
 * lose texts, and chooses which daily count is compared with result_count. That comparison marks
 * the reward as completed, as the next one to earn, or as later. The reward icon, item name and
 * count are filled whatever the type is.
 */
using UnityEngine;
using System.Collections.Generic;

/// -------------------------------------------------
/// 스크롤 아이템. PVP 결과 보상 팝업 
/// -------------------------------------------------
public class s_PVP_RESULT_BONUS_POPUP_ITEM : ScrollUIItem {
	[Tooltip("보상 제목.")]
	public UILabel m_labelTitle;
	[Tooltip("보상 설명.")]
	public UILabel m_labelDesc;
	[Tooltip("아이템 이름.")]
	public UILabel m_labelItemName;
	[Tooltip("아이템 보상 개수")]
	public UILabel m_labelItemCount;
	[Tooltip("완료된 보상.")]
	public GameObject m_objectComplete;
	[Tooltip("현재 진행중인 보상.")]
	public GameObject m_objectNow;
	[Tooltip("현재 진행중이 아닌 다음 보상.")]
	public GameObject m_objectNext;
	[Tooltip("아이템 아이콘.")]
	public SYItemIcon m_ItemIcon;

	private Dictionary<string, object> m_rewardData;

	// 리스트 아이템 초기화. 스크롤 뷰 클라스에서 호출.
	public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj) {
		index = _index;
		// The data object is cast directly to a dictionary, so the scroll list must hold
		// dictionaries.
		init((Dictionary<string, object>)_obj, _targetObj);
	}
	
	public void init(Dictionary<string, object> rewardData, GameObject _targetObj){
		m_rewardData = rewardData;
		
		// 보상 정보.
		string resultType = SYDefine.convertObjectToString(m_rewardData, "result_type");
		int resultCount = SYDefine.convertObjectToInt(m_rewardData, "result_count");

		string rewardType = SYDefine.convertObjectToString(m_rewardData, "reward_type");
		string rewardID = SYDefine.convertObjectToString(m_rewardData, "reward_id");
		int rewardValue = SYDefine.convertObjectToInt(m_rewardData, "reward_value");

		int win_today = SYDefine.convertObjectToInt(m_rewardData, "win_today");
		int lose_today = SYDefine.convertObjectToInt(m_rewardData, "lose_today");

		// All markers are cleared first; if result_type is neither WIN nor LOSE, all three stay
		// hidden and the title and description keep their earlier text.
		m_objectComplete.SetActive(false);
		m_objectNow.SetActive(false);
		m_objectNext.SetActive(false);

		if(resultType.Equals("WIN")){
			// 보상 제목.
			m_labelTitle.text = Define.GetSYServerText(54647, resultCount.ToString());
			m_labelDesc.text = Define.GetSYServerText(54648, resultCount.ToString());
			
			// 진행중인지 여부.
			if(win_today >= resultCount){
				m_objectComplete.SetActive(true);
			} else if(win_today + 1 == resultCount){
				m_objectNow.SetActive(true);
			} else {
				m_objectNext.SetActive(true);
			}
		} else if(resultType.Equals("LOSE")){
			// 보상 제목.
			m_labelTitle.text = Define.GetSYServerText(54649, resultCount.ToString());
			m_labelDesc.text = Define.GetSYServerText(54650, resultCount.ToString());

			// 진행중인지 여부.
			if(lose_today >= resultCount){
				m_objectComplete.SetActive(true);
			} else if(lose_today + 1 == resultCount){
				m_objectNow.SetActive(true);
			} else {
				m_objectNext.SetActive(true);
			}
		}

		// 보상 아이콘 및 정보.
		m_ItemIcon.setData(rewardType, rewardID, rewardValue, 1.0f);
		// ItemName is read from the icon, so it depends on the setData call just above.
		m_labelItemName.text = Define.GetSYServerText(54654, m_ItemIcon.ItemName);
		m_labelItemCount.text = Define.GetSYServerText(54653, rewardValue.ToString());
	}
}
