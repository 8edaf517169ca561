/*
 * Shows the PVP result screen by comparing the PVP info from before the match with the current
 * info. The score difference is the points gained, and a higher class number sets the rank-up
 * flag. A positive gain shows the win panel with its daily, grade and win-streak rewards taken
 * from cached reward data. Otherwise that panel is hidden and the exp gauge is moved to its
 * parent's origin. The gauge is first drawn at the old score, then C_ExpProgress moves it to the
 * new score by calling setScore every frame. Only when that animation ends do the touch prompt
 * appear and OnClick start to accept a tap, which pushes the Pvp layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// ------------------------------------------------------
///  PVP 결과 화면을 보여주는 UI
/// ------------------------------------------------------
public class s_PVP_RESULT : SYLayer {
	[Tooltip("터치 더 스크린.")]
	public GameObject m_objectTouchScreen;
	[Tooltip("계급 상승.")]
	public GameObject m_objectRankUP;
	[Tooltip("일일보상.")]
	public GameObject m_objectYesDailyReward;
	[Tooltip("일일보상.")]
	public GameObject m_objectNoDailyReward;
	[Tooltip("계급달성 보상.")]
	public GameObject m_objectYesGradeReward;
	[Tooltip("계급달성 보상.")]
	public GameObject m_objectNoGradeReward;
	[Tooltip("연승 보상.")]
	public GameObject m_objectYesStraightReward;
	[Tooltip("연승 보상.")]
	public GameObject m_objectNoStraightReward;
	[Tooltip("현재 등급 경험치 프로그레스 바.")]
	public UIProgressBar m_progressMyGradeExp;
	[Tooltip("현재 나의 등급.")]
	public UILabel m_labelMyGrade;
	[Tooltip("현재 나의 등급 경험치.")]
	public UILabel m_labelMyGradeExp;
	[Tooltip("획득 포인트.")]
	public UILabel m_labelTakePoint;
	[Tooltip("연승 횟수.")]
	public UILabel m_labelStraightWin;

	[Tooltip("아이템 아이콘.")]
	public SYItemIcon m_ItemIconDaily;
	[Tooltip("아이템 이름.")]
	public UILabel m_labelItemNameDaily;
	[Tooltip("아이템 보상 개수")]
	public UILabel m_labelItemCountDaily;
	
	[Tooltip("아이템 아이콘.")]
	public SYItemIcon m_ItemIconGrade;
	[Tooltip("아이템 이름.")]
	public UILabel m_labelItemNameGrade;
	[Tooltip("아이템 보상 개수")]
	public UILabel m_labelItemCountGrade;
	
	[Tooltip("아이템 아이콘.")]
	public SYItemIcon m_ItemIconStraight;
	[Tooltip("아이템 이름.")]
	public UILabel m_labelItemNameStraight;
	[Tooltip("아이템 보상 개수")]
	public UILabel m_labelItemCountStraight;

	[Tooltip("승리인 경우만 보여주는 UI")]
	public GameObject m_objectWinUI;
	[Tooltip("상단의 경험치 게이지가 있는 UI")]
	public GameObject m_objectExpUI;

	/// <summary>
	/// Set in init when the class number rose, and never cleared here; setScore shows the rank-up
	/// marker only while this is true.
	/// </summary>
	private bool m_isRankUp;
	/// <summary>
	/// Stays false until the gauge animation ends, so OnClick ignores taps before then and again
	/// after the first accepted one.
	/// </summary>
	private bool m_isTouch;

	/////////////////////////////////////////////////////////////
	// 초기화.
	public override void init() {
		base.init();
		
		m_objectTouchScreen.SetActive(false);
		m_objectRankUP.SetActive(false);

		// 이전 레벨.
		Dictionary<string, object> beforeInfo = SYGameDataManager.Instance.getPvpInfoBefore();
		int score = SYDefine.convertObjectToInt(beforeInfo, "score");
		int classNumber = SYDefine.convertObjectToInt(beforeInfo, "class");
		
		// 현재 포인트. 경험치.
		Dictionary<string, object> pvpInfo = SYGameDataManager.Instance.getPvpInfo();
		int straightWin = SYDefine.convertObjectToInt(pvpInfo, "straight_win");
		int nowScore = SYDefine.convertObjectToInt(pvpInfo, "score");
		int nowClassNumber = SYDefine.convertObjectToInt(pvpInfo, "class");
		
		// 획득 포인트 계산.
		int takePoint = nowScore - score;
		
		// 등급이 올라갔는가..
		if(classNumber < nowClassNumber){
			m_isRankUp = true;
		}
		
		// 획득 포인트.
		m_labelTakePoint.text = Define.GetSYServerText(54665, (takePoint > 0 ? "+" : string.Empty) + takePoint.ToString("N0"));
		
		// 연승.
		if(straightWin > 1){
			m_labelStraightWin.gameObject.SetActive(true);
			m_labelStraightWin.text = Define.GetSYServerText(54668, straightWin.ToString());
		} else {
			m_labelStraightWin.gameObject.SetActive(false);
		}

		// Any positive gain is treated as a win here; a gain of zero or below hides the reward
		// panel.
		if(takePoint > 0){
			m_objectWinUI.SetActive(true);

			// 보상 UI 세팅하기.
			Dictionary<string, object> win_reward = SYGameDataManager.Instance.getCachingDataToDictionary("reward_result_win", false);
			Dictionary<string, object> lose_reward = SYGameDataManager.Instance.getCachingDataToDictionary("reward_result_lose", false);
			Dictionary<string, object> grade_reward = SYGameDataManager.Instance.getCachingDataToDictionary("reward_class_up", false);
			Dictionary<string, object> straight_reward = SYGameDataManager.Instance.getCachingDataToDictionary("reward_straight_win", false);

			// Each reward slot starts in its has-reward state and is switched to its no-reward
			// state when setItemIcon finds nothing.
			m_objectYesDailyReward.SetActive(true);
			m_objectNoDailyReward.SetActive(false);
			m_objectYesGradeReward.SetActive(true);
			m_objectNoGradeReward.SetActive(false);
			m_objectYesStraightReward.SetActive(true);
			m_objectNoStraightReward.SetActive(false);
			
			// The daily slot tries the win reward first and falls back to the lose reward; only
			// when both fail does it show the no-reward object.
			if(!setItemIcon(m_ItemIconDaily, win_reward, m_labelItemNameDaily, m_labelItemCountDaily)){
				if(!setItemIcon(m_ItemIconDaily, lose_reward, m_labelItemNameDaily, m_labelItemCountDaily)){
					m_objectYesDailyReward.SetActive(false);
					m_objectNoDailyReward.SetActive(true);
				}
			}
			if(!setItemIcon(m_ItemIconGrade, grade_reward, m_labelItemNameGrade, m_labelItemCountGrade)){
				m_objectYesGradeReward.SetActive(false);
				m_objectNoGradeReward.SetActive(true);
			}
			if(!setItemIcon(m_ItemIconStraight, straight_reward, m_labelItemNameStraight, m_labelItemCountStraight)){
				m_objectYesStraightReward.SetActive(false);
				m_objectNoStraightReward.SetActive(true);
			}
		} else {
			m_objectWinUI.SetActive(false);
			// With the win panel hidden, the exp gauge UI is placed at its parent's local origin.
			m_objectExpUI.transform.localPosition = new Vector3(0, 0, 0);
		}
		
		// 우선 스코어만 변경되었다고 알려줌. 계급 올라갔다, 내려갔다만 알려줌.
		setScore(score);
		
		// 0.4 is the duration in seconds; the setScore call just above has already drawn the
		// starting state.
		StartCoroutine(C_ExpProgress(score, nowScore, 0.4f));
	}

	/// 있으면 여부.
	public bool setItemIcon(SYItemIcon itemIcon, Dictionary<string, object> itemData, UILabel labelName, UILabel labelCount){
		// Returns false and leaves the icon and labels unchanged when the data is null or its type
		// has one character or fewer; otherwise it fills them and returns true.
		if(itemData == null){
			return false;
		}
		string rewardType = SYDefine.convertObjectToString(itemData, "type");
		if(rewardType.Length <= 1){
			return false;
		}
		
		string rewardID = SYDefine.convertObjectToString(itemData, "id");
		int rewardValue = SYDefine.convertObjectToInt(itemData, "value");
		itemIcon.setData(rewardType, rewardID, rewardValue, 1.0f);
		labelName.text = itemIcon.ItemName;
		labelCount.text = Define.GetSYServerText(54672, rewardValue.ToString());
		return true;
	}

	// 경험치 셋팅하기.
	private void setScore(int score){
		// This assumes pvp_v2_rank_list is sorted by ascending "point". The current tier is the
		// entry before the first one whose point is above the score, or the last entry if none is.
		Dictionary<string, object> beforeInfo = null;
		Dictionary<string, object> nowInfo = null;
		ArrayList list = SYGameInfoManager.Instance.getDataToArray("pvp_v2_rank_list");
		
		for(int i = 0; i < list.Count; i++){
			Dictionary<string, object> rank_info = (Dictionary<string, object>)list[i];
			int score_point = SYDefine.convertObjectToInt(rank_info, "point");
			// Example with tier points 0, 100 and 300 and a score of 150: the loop stops at i=2
			// with nowInfo as the 300 tier and beforeInfo as the 100 tier.
			if(i >= 1){
				beforeInfo = (Dictionary<string, object>)list[i - 1];
			}
			// 현재보다 크면 끝낸다.
			if(score < score_point){
				nowInfo = rank_info;
				break;
			}
		}
		// With no break (for example a score of 400), nowInfo stays null and the last tier becomes
		// the current one.
		if(nowInfo == null && list.Count > 0){
			beforeInfo = (Dictionary<string, object>)list[list.Count - 1];
		}
		// 계급.
		if(beforeInfo == null){
			// This is reached when the list is empty or when the score is below the first tier's
			// point, and then nothing is updated.
			return;
		}
		
		// 현재 스코어.
		int now_score_point = SYDefine.convertObjectToInt(beforeInfo, "point");
		// The grade name is read from the tier before the first one whose point is above the
		// score, or from the last tier if none is.
		string gradeName = SYDefine.convertObjectToString(beforeInfo, "name");
		int gradeClassNumber = SYDefine.convertObjectToInt(beforeInfo, "rank");
		m_labelMyGrade.text = gradeName;
		
		// 계급 상승했는가.
		if(m_isRankUp){
			Dictionary<string, object> beforeClass = SYGameDataManager.Instance.getPvpInfoBefore();
			int class_number = SYDefine.convertObjectToInt(beforeClass, "class");
			// 계급 상승.
			if(gradeClassNumber > class_number){
				m_objectRankUP.SetActive(true);
			}
		}

		// These defaults cover the top tier: with no next tier the bar is full and the label shows
		// the score against itself.
		float percent = 1f;
		int nextScorePoint = score;
		int subScore = score;
		int setScore = score;
		
		if(nowInfo != null){
			nextScorePoint = SYDefine.convertObjectToInt(nowInfo, "point");
			// Example: with a current tier at 100, a next tier at 300 and a score of 150, subScore
			// is 200, setScore is 50 and percent is 0.25.
			subScore = nextScorePoint - now_score_point;
			setScore = score - now_score_point;
			if(setScore < 0){
				setScore = 0;
			}
			
			// 0을 향해로 나누기하면 무한대가 되서. (프로그레스바 볼륨 100,000) * Infinity가 되버림. Mathf.PosInfinity
			percent = (float)setScore / (float)subScore;
		}
		
		m_progressMyGradeExp.value = percent;
		m_labelMyGradeExp.text = Define.GetSYServerText(54663, setScore.ToString(), subScore.ToString());
	}

	/// 경험치 그라데이션.
	private IEnumerator C_ExpProgress(int now_score, int end_score, float duration){
		float timer = 0f;
		// The distance is negative after a loss, so the gauge then runs backward.
		float distance = end_score - now_score;
		 
		while(true){
			float delta_time = Time.deltaTime;
			timer += delta_time;
			if(timer >= duration){
				break;
			}
			// 결과값.
			float score = now_score + (distance * (timer / duration));
			// The int cast truncates, so an intermediate frame may fall short of the true value;
			// the exact end score is drawn after the loop.
			setScore((int)score);
			yield return null;
		}

		setScore(end_score);

		// Taps are accepted only from this point on.
		m_isTouch = true;
		m_objectTouchScreen.SetActive(true);
	}
	
	/// 클릭.
	public void OnClick(){
		if(!m_isTouch){
			return;
		}
		m_isTouch = false;
		// m_isTouch is cleared first, so a second tap cannot push the layer again.
		SYSceneManager.Instance.pushLayer(Layer_Index.Pvp);
	}
}
