/*
 * Fills one row of the tier rewards popup from a single tier entry of "pvp_v2_rank_list". The tier
 * name is used as the title and is also passed into the description text. The reward type, id and
 * value go to the item icon, which then supplies the item name. The player's current class from
 * getPvpInfo is compared with the tier's rank, so that exactly one of three markers shows:
 * completed, in progress, or later.
 */
using UnityEngine;
using System.Collections.Generic;

/// -------------------------------------------------
/// 스크롤 아이템. PVP 랭크 보상 팝업 
/// -------------------------------------------------
public class s_PVP_RANK_BONUS_POPUP_ITEM : ScrollUIItem {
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
		init((Dictionary<string, object>)_obj, _targetObj);
	}
	
	public void init(Dictionary<string, object> rewardData, GameObject _targetObj){
		m_rewardData = rewardData;
		
		// 보상 정보.
		string name = SYDefine.convertObjectToString(m_rewardData, "name");
		int rank = SYDefine.convertObjectToInt(m_rewardData, "rank");
		m_labelTitle.text = name;
		m_labelDesc.text = Define.GetSYServerText(54652, name);
		
		// 보상 아이콘 및 정보.
		string rewardType = SYDefine.convertObjectToString(m_rewardData, "reward_type");
		string rewardID = SYDefine.convertObjectToString(m_rewardData, "reward_id");
		int rewardValue = SYDefine.convertObjectToInt(m_rewardData, "reward_value");
		m_ItemIcon.setData(rewardType, rewardID, rewardValue, 1.0f);
		// ItemName is read from the icon, so setData must run before this line.
		m_labelItemName.text = Define.GetSYServerText(54654, m_ItemIcon.ItemName);
		m_labelItemCount.text = Define.GetSYServerText(54653, rewardValue.ToString());
		
		// 진행중인지 여부.
		Dictionary<string, object> pvpInfo = SYGameDataManager.Instance.getPvpInfo();
		int classNumber = SYDefine.convertObjectToInt(pvpInfo, "class");

		// All three markers are switched off first, so that exactly one stays on whatever state
		// the objects held before.
		m_objectComplete.SetActive(false);
		m_objectNow.SetActive(false);
		m_objectNext.SetActive(false);
		
		// Example: at class 3, tiers with rank 1 to 3 show complete, rank 4 shows now, and rank 5
		// and above show next.
		if(classNumber >= rank){
			m_objectComplete.SetActive(true);
		} else if(classNumber + 1 == rank){
			m_objectNow.SetActive(true);
		} else {
			m_objectNext.SetActive(true);
		}
	}

}
