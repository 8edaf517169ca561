/*
 * Fills one row of the PVP ranking list from a single rank-data dictionary. Nickname, level,
 * character id and job come from the top level of that dictionary, while win, lose, ranking, score
 * and class come from its nested "pvp" dictionary. The class number is matched against the "rank"
 * field of the "pvp_v2_rank_list" table to get the grade name, and the job id is looked up in
 * "job_list" to get the job name. The scroll view calls SetScrollInfo, which stores the row index
 * and forwards the data object to init.
 */
using UnityEngine;
using System.Collections.Generic;

/// ----------------------------------------------
/// 스크롤 아이템. PVP 랭킹 팝업
/// ----------------------------------------------
public class s_PVP_RANKING_POPUP_ITEM : ScrollUIItem {
	[Tooltip("플레이어 닉네임.")]
	public UILabel m_labelPlayerName;
	[Tooltip("계급명.")]
	public UILabel m_labelGradeName;
	[Tooltip("전적 승리횟수.")]
	public UILabel m_labelRecordWin;
	[Tooltip("전적 패배횟수.")]
	public UILabel m_labelRecordLose;
	[Tooltip("소지중인 포인트.")]
	public UILabel m_labelPlayerPoint;
	[Tooltip("레벨.")]
	public UILabel m_labelLevel;
	[Tooltip("직업.")]
	public UILabel m_labelJob;
	[Tooltip("현재 순위.")]
	public UILabel m_labelPlayerRanking;
	[Tooltip("플레이어 아이콘.")]
	public UITexture m_texturePlayerIcon;

	private Dictionary<string, object> m_rankData;
	
	public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj) {
		index = _index;
		// The data object is cast directly to a string-keyed dictionary, so the scroll list must
		// be filled with dictionaries.
		init((Dictionary<string,object>)_obj, _targetObj);
	}
	
	public void init(Dictionary<string,object> rankData, GameObject _targetObj){
		m_rankData = rankData;
		Dictionary<string, object> pvpInfo = SYDefine.convertObjectToDictionary(m_rankData, "pvp");

		m_labelRecordWin.text = Define.GetSYServerText(54658, SYDefine.convertObjectToString(pvpInfo, "win"));
		m_labelRecordLose.text = Define.GetSYServerText(54659, SYDefine.convertObjectToString(pvpInfo, "lose"));
		m_labelPlayerRanking.text = Define.GetSYServerText(54662, SYDefine.convertObjectToString(pvpInfo, "ranking"));

		int score = SYDefine.convertObjectToInt(pvpInfo, "score");
		int classNumber = SYDefine.convertObjectToInt(pvpInfo, "class");
		// The class number is turned into a string because the table is searched by the tier's
		// "rank" field value.
		Dictionary<string, object> classInfo = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("pvp_v2_rank_list", classNumber.ToString(), "rank");
		string className = SYDefine.convertObjectToString(classInfo, "name");
		m_labelGradeName.text = className;
		m_labelPlayerName.text = SYDefine.convertObjectToString(m_rankData, "nickname");
		m_labelPlayerPoint.text = Define.GetSYServerText(54660, score.ToString());
		
		int level = SYDefine.convertObjectToInt(m_rankData, "level");
		string characterID = SYDefine.convertObjectToString(m_rankData, "character_id");
		string jobID = SYDefine.convertObjectToString(m_rankData, "job");
		Dictionary<string, object> job_list = SYGameInfoManager.Instance.getInfoByJobID("job_list", jobID);
		m_labelLevel.text = Define.GetSYServerText(54661, level.ToString());
		m_labelJob.text = Define.GetSYServerText(54695, SYDefine.convertObjectToString(job_list, "name"));
		// The head icon is chosen from both the character id and the job id, so either one alone
		// is not enough.
		m_texturePlayerIcon.mainTexture = DefineIcon.GetCharacterHeadIcon(characterID, jobID);
	}
}
