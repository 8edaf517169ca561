/*
 * Fills the PvP main screen and loads the opponent list. init reads the player's nickname, default
 * win and lose rewards, grade, progress toward the next grade, win streak, record, ranking and
 * next streak reward from game data tables. The opponent list comes from the "pvp_v2_info" cache,
 * or from a server request when the cache is empty or on refresh. The request's handler caches the
 * list until the next reset time and starts C_resetList to reload afterwards. Update redraws the
 * ticket count and regeneration countdown every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/**
 * @brief 대전 시스템 UI
 * @remarks 대전 시스템 UI 스크립트 
 */
public class s_PVP_MAIN : SYLayer {

	#region Inspector Property Field
	[Tooltip("스크롤 UI.")]
	public ScrollableAreaUIInfo m_scrollUI = null;
	[Tooltip("나의 닉네임.")]
	public UILabel m_labelNickname = null;
	[Tooltip("현재 보유중인 티겟수.")]
	public UILabel m_labelTicket = null;
	[Tooltip("현재 보유중인 티겟 타이머.")]
	public UILabel m_labelTicketTimer = null;
	[Tooltip("현재 나의 등급.")]
	public UILabel m_labelMyGrade = null;
	[Tooltip("현재 나의 총 경험치..")]
	public UILabel m_labelMyTotalExp = null;
	[Tooltip("현재 나의 등급 경험치.")]
	public UILabel m_labelMyGradeExp = null;
	[Tooltip("다음 계급까지 남은 포인트.")]
	public UILabel m_labelNextGrade = null;
	[Tooltip("연승 횟수.")]
	public UILabel m_labelContinueWin = null;
	[Tooltip("전적 승리.")]
	public UILabel m_labelRecordWin = null;
	[Tooltip("전적 패배.")]
	public UILabel m_labelRecordLose = null;
	[Tooltip("현재 나의 순위.")]
	public UILabel m_labelMyRank = null;
	[Tooltip("승리시 기본 획득 보상.")]
	public UILabel m_labelDefaultRewardWin = null;
	[Tooltip("패배시 기본 획득 보상.")]
	public UILabel m_labelDefaultRewardLose = null;
	[Tooltip("다음 연승시 획득보상 제목.")]
	public UILabel m_labelTitleNextWin = null;
	[Tooltip("다음 승리시 획득보상 설명.")]
	public UILabel m_labelDescNextWin = null;
	[Tooltip("현재 등급 경험치 프로그레스 바.")]
	public UIProgressBar m_progressMyGradeExp = null;
	[Tooltip("연승 아이템 아이콘.")]
	public SYItemIcon m_ItemIcon = null;
	[Tooltip("연승 아이템 아이콘의 상위 오브젝트.")]
	public GameObject m_objectItemIcon = null;
	#endregion

	// Update is called once per frame
	void Update ()
	{
		Dictionary<string, object> pvpTicket = SYGameDataManager.Instance.getPvpTicket ();

		if(pvpTicket != null)
		{
			// updateEnergy runs before the ticket fields are read each frame.
			SYGameDataManager.Instance.updateEnergy();

			int ticketCurrentCount	= SYDefine.convertObjectToInt(pvpTicket, "ticket");
			int ticketMaximumCount	= SYDefine.convertObjectToInt(pvpTicket, "ticket_max");

			m_labelTicket.text		= Define.GetSYServerText(54619, ticketCurrentCount.ToString(), ticketMaximumCount.ToString());
			if (ticketCurrentCount < ticketMaximumCount)
			{
				int nextTimer	= SYDefine.convertObjectToInt(pvpTicket, "ticket_tick");
				int elaspTimer	= SYDefine.convertObjectToInt(pvpTicket, "ticket_elapsed_time");

				// Remaining seconds are ticket_tick minus ticket_elapsed_time. Example: 600 - 125
				// = 475 s shows "07" and "55". Minutes are the floored total, so 4500 s shows 75
				// minutes rather than wrapping into hours.
				TimeSpan ticketTimer = TimeSpan.FromSeconds(nextTimer - elaspTimer);
				m_labelTicketTimer.text		= Define.GetSYServerText(54620, Math.Floor (ticketTimer.TotalMinutes).ToString ("00"), ticketTimer.Seconds.ToString("00"));
			}
			else
			{
				// At full tickets the countdown shows zero.
				m_labelTicketTimer.text		= Define.GetSYServerText(54620, "00", "00");
			}
		}
	}

	/**
	 * @brief 레이어 세팅을 초기화한다.
	 * @remarks 레이어를 초기화시 PvP유저들 정보 외 나의 정보들을 불러온다.
	 */
	public override void init ()
	{
		base.init();
		
		// The scroll UI gets its bundle and item prefab before loadPlayerList can call
		// ResetScrollInfo on it.
		m_scrollUI.init("ui_pvp", "PVP_MAIN_ITEM");

		m_labelNickname.text		= SYGameDataManager.Instance.getUserInfo( "nickname" );

		// 기본 보상 정보
		Dictionary<string, object> defaultRewardCount = SYGameInfoManager.Instance.getDataToDictionary ("pvp_v2_play_reward_list");
		m_labelDefaultRewardWin.text	= Define.GetSYServerText(54639, SYDefine.convertObjectToString(defaultRewardCount, "WIN"));
		m_labelDefaultRewardLose.text	= Define.GetSYServerText(54640, SYDefine.convertObjectToString(defaultRewardCount, "LOSE"));
		
		// 나의 정보
		Dictionary<string, object> pvpInfo = SYGameDataManager.Instance.getPvpInfo ();

		int straightWin				= SYDefine.convertObjectToInt(pvpInfo, "straight_win");	// 썬 횟수.
		int win						= SYDefine.convertObjectToInt(pvpInfo, "win");				// 승리.
		int lose					= SYDefine.convertObjectToInt(pvpInfo, "lose");				// 패배.
		int score					= SYDefine.convertObjectToInt(pvpInfo, "score");			// 나의 포인트.
		int plyaerClass				= SYDefine.convertObjectToInt(pvpInfo, "class");			// 플레이어 계급.
		int ranking					= SYDefine.convertObjectToInt(pvpInfo, "ranking");			// 내 랭킹.

		// 리스트 정보
		Dictionary<string, object> classInfo = (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByAnyKey( "pvp_v2_rank_list", plyaerClass.ToString(), "rank" );

		// 현재 계급의 경험치 퍼센테이지
		int currentLevelOffsetExp	= SYDefine.convertObjectToInt(classInfo, "point");	
		m_labelMyGrade.text			= SYDefine.convertObjectToString(classInfo, "name");
		m_labelMyTotalExp.text		= Define.GetSYServerText(54660, score.ToString("N0"));

		//set gauge
		Dictionary<string, object> nextLevelInfo	= (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByAnyKey( "pvp_v2_rank_list", (plyaerClass+1).ToString(), "rank" );

		// Defaults for the top grade: a full gauge, "score / score" as progress, and 0 points to
		// the next grade.
		float gaugeRatio			= 1.0f;
		int nextLevelOffset			= score;
		int nextLevelPoint			= score;
		int nextLevelRatio			= score;	// 기존의 점수.

		// 만렙이 아니면...
		if (nextLevelInfo != null)
		{
			nextLevelOffset			= SYDefine.convertObjectToInt(nextLevelInfo, "point");	// 다음 레벨 오프셋.
			// Example: the current grade starts at 1000 and the next at 1500, with score 1200.
			// Then 500 points are needed, progress is 200, the gauge is 0.4 and 300 points remain.
			nextLevelPoint			= nextLevelOffset - currentLevelOffsetExp;				// 다음 레벨까지 필요 경험치.
			nextLevelRatio			= score - currentLevelOffsetExp;

			// 넘기지 못하게 처리.
			if (nextLevelRatio < 0) {
				nextLevelRatio = 0;
			}

			gaugeRatio			= (float)nextLevelRatio / (float)nextLevelPoint;
		}

		m_progressMyGradeExp.value	= gaugeRatio;		// 경험치 반영 
		m_labelMyGradeExp.text		= Define.GetSYServerText(54623, nextLevelRatio.ToString(), nextLevelPoint.ToString());

		m_labelNextGrade.text 	= Define.GetSYServerText(54624, (nextLevelOffset - score).ToString ());

		//--------------------- '연승' ---------------------
		int straightMax = 0;
		// straightMax becomes the largest straight_count in the streak bonus table.
		ArrayList straightList = SYGameInfoManager.Instance.getDataToArray("pvp_v2_straight_bonus_list");
		foreach(Dictionary<string, object> straightObject in straightList)
		{
			int straightCount = SYDefine.convertObjectToInt(straightObject, "straight_count");
			if(straightMax < straightCount)
			{
				straightMax = straightCount;
			}
		}
		// The streak wraps at straightMax. Example: max 10 and 13 wins show 3, and the reward for
		// streak 4 is looked up. The label shows the wrapped value.
		straightWin %= straightMax;
		int straightCurrent = straightWin+1;
		m_labelContinueWin.text = Define.GetSYServerText(54626, straightWin.ToString());
		//--------------------- '연승' ---------------------

		m_labelRecordWin.text	= Define.GetSYServerText(54628, win.ToString());
		m_labelRecordLose.text	= Define.GetSYServerText(54629, lose.ToString());
		m_labelMyRank.text		= Define.GetSYServerText(54631, ranking.ToString());

		// 다음 연승 보상 정보
		Dictionary<string, object> nextStraightBonus = null;
		// The first bonus row whose straight_count equals the next streak number is taken.
		foreach(Dictionary<string, object> straightObject in straightList)
		{
			int straightCount = SYDefine.convertObjectToInt(straightObject, "straight_count");
			if(straightCurrent == straightCount)
			{
				nextStraightBonus = straightObject;
				break;
			}
		}
		
		if(nextStraightBonus != null)
		{
			string rewardType	= SYDefine.convertObjectToString(nextStraightBonus, "reward_type");
			// A reward_type of zero or one character counts as no reward.
			if(rewardType.Length <= 1)
			{
				nextStraightBonus = null;
			}
		}

		if(nextStraightBonus != null)
		{
			string rewardType	= SYDefine.convertObjectToString(nextStraightBonus, "reward_type");	//  보상 타입.
			string rewardId		= SYDefine.convertObjectToString(nextStraightBonus, "reward_id");	// 보상 ID.
			int rewardValue		= SYDefine.convertObjectToInt(nextStraightBonus, "reward_value");	// 보상 값.

			m_ItemIcon.setData(rewardType, rewardId, rewardValue, 1.0f);

			m_labelDescNextWin.text = Define.GetSYServerText(54638, m_ItemIcon.ItemName, rewardValue.ToString());
		}
		else
		{
			// Without a next reward, the icon is hidden and a fixed text is shown.
			m_objectItemIcon.SetActive(false);
			m_labelDescNextWin.text = Define.GetSYServerText(54678);
		}
		m_labelTitleNextWin.text	= Define.GetSYServerText(54633, straightCurrent);

		loadPlayerList(false);
	}

	/**
	 * @brief PvP유저들의 리스트를 불러온다.
	 * @remarks 캐시를 체크하여 PvP유저 정보를 요청할지 설정한다.
	 */	
	private void loadPlayerList(bool isRefresh)
	{
		// Refresh always asks the server with refresh=1; otherwise the cached list is used when
		// present.
		if (isRefresh)
		{
			requestPvpInfo(true);
		}
		else
		{
			// 캐시 있는지 체크
			ArrayList uiPVPListCached	= SYGameDataManager.Instance.getCachingDataToArray("pvp_v2_info", true);	// UI용 리스트 캐싱 
			
			// 캐쉬 없으면 리스트 요청.
			if(uiPVPListCached == null)
			{
				requestPvpInfo(false);
			}
			else
			{
				List<object> listCached = new List<object>();
				// The cached ArrayList is copied into a List<object>, the type ResetScrollInfo
				// takes.
				listCached.AddRange(uiPVPListCached.ToArray());
				m_scrollUI.ResetScrollInfo(listCached, this.gameObject);
			}
		}
	}

	/**
	 * @brief PvP유저들의 정보를 요청한다.
	 */	
	private void requestPvpInfo(bool isRefresh)
	{
		//pvp_v2_info
		WebObject web = new WebObject();
		web.WebEvent += resultPvpInfo;		
		web.setParam("command", "pvp_v2_info");
		web.setParam("refresh", isRefresh ? "1" : "0");
		WebConnector.Instance.request( web );

	}

	/**
	 * @brief PvP유저들의 정보 요청의 결과 함수
	 * @remarks 다음 리셋 시간까지를 캐싱시간으로 하여 캐시로 저장시킨다.
	 */	
	private void resultPvpInfo( Dictionary<string,object> result )
	{
		// Non-OK results are ignored, which leaves the cache and list unchanged.
		int state = int.Parse((string)result["state"]);

		if(state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList list = SYDefine.convertObjectToArray( result ,"info");
			Dictionary<string, object> settings	= (Dictionary<string, object>) SYGameInfoManager.Instance.getData("settings");
			int hour = SYDefine.convertObjectToInt(settings, "pvp_user_refresh_hour");
			
			// todayDate is the reset time for the configured hour; it serves both as the cache
			// expiry and as the timer target.
			DateTime todayDate = SYDefine.getCalcResetTimer (hour);
			
			// 캐싱시간 계산.
			StopCoroutine("C_resetList");
			TimeSpan span = todayDate - SYDefine.getNowDateByLanguage();
			StartCoroutine("C_resetList", span.TotalSeconds);

			// A missing "info" is cached as an empty list rather than null.
			if(list == null)
                list = new ArrayList();
			// 캐쉬 넣기.
			SYGameDataManager.Instance.setCachingData("pvp_v2_info", (object)list, todayDate);
			
			// 리스트 로드
			loadPlayerList(false);

		}
	}
	
	/**
	 * @brief 캐싱시간 타이머 추가 코루틴 
	 * @remarks 캐싱시간이 끝나면 리스트를 요청하도록 유도한다.
	 */	
	private IEnumerator C_resetList(double resetTimer)
	{
		// Whole seconds plus one, so the wait ends at or after the expiry. Example: 3599.7 s waits
		// 3600 s. A negative span makes the wait finish almost at once.
		yield return new WaitForSeconds((float)((int)resetTimer + 1));
		
		loadPlayerList(false);
	}
	
	private void onBtnHowToPlay()
	{
		Dictionary<string, object> TicketInfo	= (Dictionary<string, object>) SYGameInfoManager.Instance.getData ("pvp_v2_ticket_list");
		string webPath	= SYDefine.convertObjectToString(TicketInfo, "howto_url");
		// The how-to URL from "pvp_v2_ticket_list" is converted, then passed to the web popup as
		// "webPath".
		webPath	= SYDefine.convertStringURL(webPath);
		
		Dictionary<string, object> _dic = new Dictionary<string, object>();
		_dic.Add("webPath", webPath);
		
		GameObject obj = SYPopupManager.Instance.pushPopup(Popup_Index.PopupWeb, _dic);
	}

	//-------------------------------------------------------------
	// 보상 정보
	private void onBtnDailyReward()
	{
		// The reward and rank popups take no parameters, so each gets an empty dictionary.
		Dictionary<string, object> _dic = new Dictionary<string, object>();
		SYPopupManager.Instance.pushPopup(Popup_Index.PopupPVPDailyReward, _dic);
	}

	private void onBtnGradeReward()
	{
		Dictionary<string, object> _dic = new Dictionary<string, object>();
		SYPopupManager.Instance.pushPopup(Popup_Index.PopupPVPGradeReward, _dic);
	}
	
	private void onBtnChangePosition()
	{
		SYSceneManager.Instance.pushLayer(Layer_Index.Position);
	}

	private void onBtnRefresh()
	{
		// Bypasses the cache and asks the server for a refreshed list.
		loadPlayerList(true);
	}

	private void onBtnRankInfo()
	{
		Dictionary<string, object> _dic = new Dictionary<string, object>();
		SYPopupManager.Instance.pushPopup(Popup_Index.PopupPVPRankInfo, _dic);
	}
}
