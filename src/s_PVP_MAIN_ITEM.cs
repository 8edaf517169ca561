/*
 * Draws one row of the PvP opponent list. The scroll UI calls SetScrollInfo with the row index and
 * the opponent's dictionary. init fills name, level, head icon, record, points per win and grade,
 * sets the ticket cost from the player's own streak, and disables the battle button while the
 * opponent's ttl is positive. onBtnBattle compares the player's tickets with that cost, then
 * either shows an error popup or stores the target name and requests that opponent's PvP data.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @brief 대전 시스템 UIItem
 * @remarks 대전 시스템 UIItem 스크립트 
 */
public class s_PVP_MAIN_ITEM : ScrollUIItem {
	#region Inspector Property Field
	[Tooltip("플레이어 닉네임.")]
	public UILabel m_labelPlayerName = null;
	[Tooltip("계급명.")]
	public UILabel m_labelGradeName = null;
	[Tooltip("전적 승리횟수.")]
	public UILabel m_labelRecordWin = null;
	[Tooltip("전적 패배횟수.")]
	public UILabel m_labelRecordLose = null;
	[Tooltip("승리시 획득 포인트.")]
	public UILabel m_labelTakePoint = null;
	[Tooltip("플레이어 레벨.")]
	public UILabel m_labelPlayerLevel = null;
	[Tooltip("대전에 필요한 티켓 개수.")]
	public UILabel m_labelNeedTicket = null;
	[Tooltip("대전하기 버튼.")]
	public UIScaleButton m_buttonPlay = null;
	[Tooltip("대전하기 이미지.")]
	public UISprite m_spritePlay = null;
	[Tooltip("플레이어 아이콘.")]
	public UITexture m_texturePlayerIcon = null;
	#endregion

	/// <summary>
	/// Set by init and read by onBtnBattle when the button is pressed.
	/// </summary>
	public int m_needTicket = 0;						// 필요 티켓 수량..
	private Dictionary<string, object> m_pvpData;		// PVP 데이터.	

	public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj)
	{
		index		= _index;
		// Each object in the scroll list must be a Dictionary<string, object>, or this cast
		// throws.
		init ((Dictionary<string, object>)_obj, _targetObj);
	}

	/**
	 * @brief PvP 유저 데이터로 UIItem 을 초기화시킨다.
	 * @param pvpData		UIItem의 PvP 유저 데이터
	 * @param _targetObj	스크롤UI를 사용하는 오브젝트
	 */
	public void init(Dictionary<string, object> pvpData, GameObject _targetObj) {

		m_pvpData	= pvpData;

		//--------- 플레이어 정보 ---------
		m_labelPlayerName.text	= SYDefine.convertObjectToString(m_pvpData, "nickname");
		m_labelPlayerLevel.text	= SYDefine.convertObjectToString(m_pvpData, "level");

		string player_character_id	= SYDefine.convertObjectToString(m_pvpData, "character_id");
		string player_job			= SYDefine.convertObjectToString(m_pvpData, "job");
		m_texturePlayerIcon.mainTexture		= DefineIcon.GetCharacterHeadIcon(player_character_id, player_job);

		//--------- 플레이어 대전 정보 ---------
		Dictionary<string, object> playerPVPInfo	= SYDefine.convertObjectToDictionary(m_pvpData, "pvp");
		m_labelRecordWin.text	= Define.GetSYServerText(54628, SYDefine.convertObjectToString(playerPVPInfo, "win"));
		m_labelRecordLose.text	= Define.GetSYServerText(54629, SYDefine.convertObjectToString(playerPVPInfo, "lose"));
		m_labelTakePoint.text	= Define.GetSYServerText(54636, SYDefine.convertObjectToString(playerPVPInfo, "score_of_win"));
		// 계급 정보.
		int player_class			= SYDefine.convertObjectToInt(playerPVPInfo, "class");
		Dictionary<string, object> classInfo	= (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByAnyKey( "pvp_v2_rank_list", player_class.ToString(), "rank" );
		string class_text			= SYDefine.convertObjectToString(classInfo, "name");
		m_labelGradeName.text	= class_text;

		// 가격 정보.
		Dictionary<string, object> myPvpInfo = SYGameDataManager.Instance.getPvpInfo ();
		int straightWin				= SYDefine.convertObjectToInt(myPvpInfo, "straight_win");	// 썬 횟수.

		// The cost depends on the player's own streak, not the opponent. A multiple of 10,
		// including 0, costs one ticket; anything else is free. Example: 0 and 10 cost 1, 7 costs
		// 0.
		if ((straightWin % 10) == 0)
		{
			m_needTicket = 1;
		}
		else
		{
			m_needTicket = 0;
		}
		m_labelNeedTicket.text		= Define.GetSYServerText(54642, m_needTicket.ToString());

		// 버튼 비활성화 상태.
		int ttl						= SYDefine.convertObjectToInt(m_pvpData, "ttl");
		// A ttl above zero disables the button and swaps in the other button sprite. Zero or less
		// enables it.
		if (ttl > 0)
		{
			m_buttonPlay.enabled		= false;
			m_spritePlay.spriteName		= "basebutton_04_m";
		}
		else
		{
			m_buttonPlay.enabled		= true;
			m_spritePlay.spriteName		= "basebutton_01_m";
		}
	}

	private void onBtnBattle()
	{
		// Tickets are read when the button is pressed, so the check uses the current count rather
		// than the count at init.
		Dictionary<string, object> pvpTicket	= SYGameDataManager.Instance.getPvpTicket ();
		int ticketCurrentCount	= SYDefine.convertObjectToInt (pvpTicket, "ticket");

		if (m_needTicket > ticketCurrentCount)
		{
			PopupAPBPErrorUI APErrorUI = PopupAPBPErrorUI.show();
			APErrorUI.BSError();
		}
		else
		{
			string userid				= SYDefine.convertObjectToString(m_pvpData, "userid");
			string nickname				= SYDefine.convertObjectToString(m_pvpData, "nickname");

			// The target's nickname is stored on the data manager before that opponent's data is
			// requested.
			SYGameDataManager.Instance.PVPTargetName 	= nickname;
			SYGameDataManager.Instance.requestPvpInfo (userid);
		}
	}
}
