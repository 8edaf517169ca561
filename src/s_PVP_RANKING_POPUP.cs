/*
 * Shows the PvP ranking popup. init shows the player's grade, record, points and ranking from the
 * PvP info. Level, job and head icon come from the first character flagged as leader.
 * loadRankingData uses the cached ranking list when there is one, otherwise it asks the server.
 * The result handler caches the list for ten minutes and calls loadRankingData again, which then
 * reads it from the cache.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/**
 * @brief 대전 시스템 Popup
 * @remarks 대전 시스템 Popup 스크립트 
 */
public class s_PVP_RANKING_POPUP : SYLayer_Popup {
	#region Inspector Property Field
	[Tooltip("스크롤 UI.")]
	public ScrollableAreaUIInfo m_scrollUI = null;
	[Tooltip("플레이어 닉네임.")]
	public UILabel m_labelPlayerName = null;
	[Tooltip("계급명.")]
	public UILabel m_labelGradeName = null;
	[Tooltip("전적 승리횟수.")]
	public UILabel m_labelRecordWin = null;
	[Tooltip("전적 패배횟수.")]
	public UILabel m_labelRecordLose = null;
	[Tooltip("소지중인 포인트.")]
	public UILabel m_labelPlayerPoint = null;
	[Tooltip("레벨.")]
	public UILabel m_labelLevel = null;
	[Tooltip("직업.")]
	public UILabel m_labelJob = null;
	[Tooltip("현재 순위.")]
	public UILabel m_labelPlayerRanking = null;
	[Tooltip("플레이어 아이콘.")]
	public UITexture m_texturePlayerIcon = null;
	#endregion

	/**
	 * @brief 팝업 세팅을 초기화한다.
	 * @remarks 팝업 초기화시 서버 정보와 리스트를 로드한다.
	 */
	public override void init (Dictionary<string, object> _dic)
	{
		base.init(_dic);

		// 내 정보
		Dictionary<string, object> myPVPInfo	= SYGameDataManager.Instance.getPvpInfo ();

		int myWin					= SYDefine.convertObjectToInt(myPVPInfo, "win");			// 승리.
		int myLose					= SYDefine.convertObjectToInt(myPVPInfo, "lose");			// 패배.
		int myScore					= SYDefine.convertObjectToInt(myPVPInfo, "score");			// 나의 포인트.
		int myClass					= SYDefine.convertObjectToInt(myPVPInfo, "class");			// 플레이어 계급.
		int myRanking				= SYDefine.convertObjectToInt(myPVPInfo, "ranking");		// 내 랭킹.

		// The grade name comes from the rank list row whose rank equals the player's class.
		Dictionary<string, object> myClassInfo	= (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByAnyKey( "pvp_v2_rank_list", myClass.ToString(), "rank" );
		string class_text			= SYDefine.convertObjectToString(myClassInfo, "name");
		
		m_labelGradeName.text		= class_text;

		// Player 이름.
		Dictionary<string, object> myUserInfo	= SYGameDataManager.Instance.getUserInfo();
		m_labelPlayerName.text		= SYDefine.convertObjectToString(myUserInfo, "nickname");
		m_labelRecordWin.text		= Define.GetSYServerText(54658, myWin.ToString());
		m_labelRecordLose.text		= Define.GetSYServerText(54659, myLose.ToString());
		m_labelPlayerPoint.text		= Define.GetSYServerText(54660, myScore.ToString());
		m_labelPlayerRanking.text	= Define.GetSYServerText(54686, myRanking.ToString());

		ArrayList characterList		= SYGameDataManager.Instance.CharacterInfo.getCharacterList();
		// The loop stops at the first character with leader equal to 1. If none has it, the level,
		// job and icon keep their prefab values.
		foreach(Dictionary<string, object> tempCharacter in characterList)
		{
			int function_leader		= SYDefine.convertObjectToInt(tempCharacter, "leader");
			if (function_leader == 1)
			{
				int player_level	= SYDefine.convertObjectToInt(tempCharacter, "level");
				string player_character_id = SYDefine.convertObjectToString(tempCharacter, "character_id");
				string player_job			= SYDefine.convertObjectToString(tempCharacter, "job");
				// The job's display name is looked up in "job_list" by the character's job id.
				Dictionary<string, object> jobInfo = SYGameInfoManager.Instance.getInfoByJobID("job_list", player_job);

				m_labelLevel.text			= Define.GetSYServerText(54661, player_level.ToString());
				m_labelJob.text	= Define.GetSYServerText(54695, SYDefine.convertObjectToString(jobInfo, "name"));
				m_texturePlayerIcon.mainTexture		= DefineIcon.GetCharacterHeadIcon(player_character_id, player_job);
				break;
			}
		}

		// The scroll UI is set up before loadRankingData, because a cached list is pushed into it
		// at once.
		m_scrollUI.init("ui_pvp", "PVP_RANKING_POPUP_ITEM");

		loadRankingData();
	}

	/**
	 * @brief 서버에 요청하여 로드하거나 캐싱된 데이터를 이용한다.
	 */	
	private void loadRankingData()
	{
		ArrayList listRanking	= SYGameDataManager.Instance.getCachingDataToArray("pvp_v2_ranking_info", true);	// UI용 리스트 캐싱 ;
		if (listRanking == null)
		{
			requestPVPRanking ();
		}
		else
		{
			List<object> list = new List<object> ();

			for (int i = 0; i < listRanking.Count; ++i)
			{
				Dictionary<string, object> rankingData	= (Dictionary<string,object>)listRanking[i];
				string character_id		= SYDefine.convertObjectToString(rankingData, "character_id");
				// Entries with an empty character_id are left out of the displayed list.
				if (character_id.Length < 1)
				{
					continue;
				}

				list.Add (rankingData);
			}
			
			m_scrollUI.ResetScrollInfo(list, this.gameObject);
		}
	}

	/**
	 * @brief 랭킹 리스트를 요청한다.
	 */	
	private void requestPVPRanking()
	{
		//pvp_v2_ranking_info
		WebObject web = new WebObject();
		web.WebEvent += resultPVPRanking;		
		web.setParam("command", "pvp_v2_ranking_info");
		WebConnector.Instance.request( web );		
	}

	/**
	 * @brief 랭킹 정보 선언을 캐싱 시킨다.
	 * @remarks 10분동안 유지되는 PVP 랭킹 캐싱 데이터로 저장한다. 
	 */	
	private void resultPVPRanking( Dictionary<string,object> result )
	{
		// Non-OK results are ignored, so nothing is cached and the list stays as it was.
		int state = int.Parse((string)result["state"]);
		
		if(state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList list = SYDefine.convertObjectToArray( result ,"info");

			DateTime todayDate = SYDefine.getNowDateByLanguage ();
			// The ranking cache expires ten minutes after the current time.
			todayDate	= todayDate.AddMinutes(10);

			SYGameDataManager.Instance.setCachingData("pvp_v2_ranking_info", (object)list, todayDate);

			// The second call reads the list that was just cached and fills the scroll UI.
			loadRankingData();
		}
	}
}
