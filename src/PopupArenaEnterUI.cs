/*
 * Runs arena matchmaking over a SmartFox connection in three phases held in m_matchingStatus. In
 * MatchingWaiting, a local 1 s timer counts down, and one icon is shown per room user until the
 * room reaches MaxUsers. The popup then moves to EnterWaiting, where the OK button is enabled and
 * the countdown comes from the room variable "enter_waiting_time". Pressing OK moves it to
 * ReadyWaiting and sends "Enter". The server reply "AllUserEntered" opens the arena-ready layer,
 * while "NotEnteredUsers" either removes this player or restarts matching. A disconnect, or a
 * missing last-joined room, closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Entities.Variables;
using Sfs2X.Core;

public class PopupArenaEnterUI : SYLayer_Popup
{
	public UILabel labelTitle;
	public UILabel labelMatchingTime;
	public UILabel labelDescription;
	public UIScaleButton buttonOk;
	eMatchingStatus m_matchingStatus;

	/// <summary>
	/// Countdown in seconds; 1200 is 20 minutes, and startMatching resets it to the same value.
	/// </summary>
	float matchingTime = 1200;

	public List<UISprite> spriteCharaList = new List<UISprite>();

	static Dictionary<string, int> pk;
	/// <summary>
	/// Keyed by user name: users whose "enter" turned true, plus users who left during
	/// confirmation, kept with "enter" set to false.
	/// </summary>
	Dictionary<string, User> m_EnterUserList = new Dictionary<string, User>();

	public override void init()
	{
		startMatching();
		labelDescription.text = Define.GetSYServerText(35005);

		// Handlers are attached after clearEvent and before connectServer, so the events from this
		// connection reach this popup.
		SYSmartFoxManager.Instance.clearEvent();
		SYSmartFoxManager.Instance.joinRoomEvent += responseJoinRoom;
		SYSmartFoxManager.Instance.addUserEvent += responseAddUser;
		SYSmartFoxManager.Instance.removeUserEvent += responseRemoveUser;
		SYSmartFoxManager.Instance.extensionEvent += responseExtension;
		SYSmartFoxManager.Instance.varsUserEvent += responseUserVars;
		SYSmartFoxManager.Instance.varsRoomEvent += responseRoomVars;
		SYSmartFoxManager.Instance.countRoomEvent += responseCountRoom;
		SYSmartFoxManager.Instance.disconnectEvent += responseDisConnect;

		SYSmartFoxManager.Instance.connectServer();

		StartCoroutine(updateTimer());
	}

	void Update()
	{
	}

	void startMatching()
	{
		// 20 * 60 = 1200 seconds.
		matchingTime = 20 * 60;
		m_EnterUserList.Clear();

		clearUserIcon();

		SetTimeMatching(matchingTime);
		m_matchingStatus = eMatchingStatus.MatchingWaiting;
		// OK stays disabled until the room is full and C_matchingDone enables it.
		buttonOk.enabled = false;
		labelTitle.text = Define.GetSYServerText(35002);
	}

	void UpdateTime()
	{
	}



	/// <summary>
	/// Runs on resume only. In the confirmation phases the countdown is resynced from the room
	/// variable, while the matching phase keeps its local count; with no joined room the popup
	/// exits.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus == false) {
			Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;

			if (room == null) {
				exitRoom();
				return;
			}

			switch (m_matchingStatus) {
			case eMatchingStatus.MatchingWaiting:
				break;
			case eMatchingStatus.EnterWaiting:
			case eMatchingStatus.ReadyWaiting:
				if ( room.ContainsVariable("enter_waiting_time") ) {
					// The room value is reduced by one before display, e.g. 30 shows as 00:29.
					matchingTime = room.GetVariable("enter_waiting_time").GetIntValue() -1;
					SetTimeMatching(matchingTime);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Ticks once a second but decrements only while matching; in the other phases, room-variable
	/// updates set the time.
	/// </summary>
	IEnumerator updateTimer()
	{
		while ( true ) {
			yield return new WaitForSeconds(1);
			if ( m_matchingStatus == eMatchingStatus.MatchingWaiting )
			{
				matchingTime--;
				SetTimeMatching(matchingTime);
			}
		}

	}
	void SetTimeMatching(float _time) {
		// Negative times are skipped, so the label keeps its last text.
		if ( _time < 0 )
		{
			return;
		}
		// E.g. 125 s → minute 2, second 5 → "02:05", which is passed into server text 35004.
		int minute = (int)_time/60;
		int second = (int)_time - 60*minute;

		labelMatchingTime.text = Define.GetSYServerText(35004, string.Format("{0,2}:{1,2}", minute.ToString("D2"), second.ToString("D2")));
	}

	void clearUserIcon() {
		for (int i = 0; i < spriteCharaList.Count; i++) {
			spriteCharaList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Redraws the player icons for the current phase. Icon "image_sil_B" marks a present or
	/// entered player, and "image_sil_R" marks one who has not entered.
	/// </summary>
	void setAllUserIcon() {
		Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
		switch (m_matchingStatus) {
		case eMatchingStatus.MatchingWaiting:
			if (room == null) {
				exitRoom();
				return;
			}

			// Uses the first 10 icons, so spriteCharaList needs at least 10 entries; icons past
			// the room's user count are hidden.
			for (int i = 0; i < 10; i++)
			{
				UISprite icon = spriteCharaList[i];
				if (room.UserList.Count > i)
				{
					icon.gameObject.SetActive(true);
					icon.spriteName = "image_sil_B";
				}
				else
				{
					icon.gameObject.SetActive(false);
				}
			}
			break;
		case eMatchingStatus.EnterWaiting:
		case eMatchingStatus.ReadyWaiting:
			List<string> keys = new List<string>(m_EnterUserList.Keys);
			// The loop runs only over the keys, so icons past the key count keep their state;
			// C_matchingDone hides all icons when this phase begins.
			for (int i = 0; i < keys.Count; i++)
			{
				UISprite icon = spriteCharaList[i];
				if ( keys.Count > i )
				{
					User user = m_EnterUserList[keys[i]];

					bool isEnter = user.GetVariable("enter").GetBoolValue();
					if ( isEnter )
					{
						icon.spriteName = "image_sil_B";
					}
					else
					{
						icon.spriteName = "image_sil_R";
					}
					icon.gameObject.SetActive(true);
				}
				else
				{
					icon.gameObject.SetActive(false);
				}
			}
			break;
		}
	}

	// ok: 입장, 재확인, 마지막확인
	public override void OnOkClick()
	{
		// Switching to ReadyWaiting and disabling OK means one press sends one "Enter" request,
		// with empty parameters, to the last joined room.
		m_matchingStatus = eMatchingStatus.ReadyWaiting;
		buttonOk.enabled = false;
		labelDescription.text = Define.GetSYServerText(35010);

		Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
		SYSmartFoxManager.Instance.SFS.Send( new ExtensionRequest("Enter", new SFSObject(), room) );
	}

	// cancel: 건너뛰기
	public override void OnCancelClick()
	{
		base.OnCancelClick();

		// Unsubscribes before disconnecting, so this deliberate disconnect does not also run
		// exitRoom through responseDisConnect.
		SYSmartFoxManager.Instance.disconnectEvent -= responseDisConnect;
		SYSmartFoxManager.Instance.Disconnect();
	}

	void matchingDone()
	{
		StartCoroutine(C_matchingDone());
	}

	/// <summary>
	/// Waits one second before switching phase, then reads "enter_waiting_time", which assumes the
	/// room and that variable exist.
	/// </summary>
	IEnumerator C_matchingDone()
	{
		yield return new WaitForSeconds(1);
		m_matchingStatus = eMatchingStatus.EnterWaiting;
		Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
		matchingTime = room.GetVariable("enter_waiting_time").GetIntValue() -1;
		SetTimeMatching(matchingTime);

		clearUserIcon();
		buttonOk.enabled = true;
		labelTitle.text = Define.GetSYServerText(35003);
		labelDescription.text = Define.GetSYServerText(35006);
	}

	void checkRoomMax()
	{
		Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;

		if (room == null) {
			exitRoom();
			return;
		}

		// Fires on room-count events; the phase changes only when the user count equals MaxUsers.
		if ( room.UserList.Count == room.MaxUsers )
		{
			matchingDone();
		}
	}

	/// <summary>
	/// Closes the popup first, then drops the disconnect handler before disconnecting, so exitRoom
	/// does not run again.
	/// </summary>
	void exitRoom()
	{
		SYPopupManager.Instance.close();
		SYSmartFoxManager.Instance.disconnectEvent -= responseDisConnect;
		SYSmartFoxManager.Instance.Disconnect();
	}



	/// <summary>
	/// After the 0.3 s scale, closes this popup and shows a common message (text 35011) with a done
	/// button that has no callback.
	/// </summary>
	public override IEnumerator ActionPopupClose()
	{
		float startTime = Time.time;
		float endTime = 0.3f;
		while (true)
		{
			float time = Time.time - startTime;
			Define_Action.Scale.Action(transform, time, endTime, Vector3.zero, Vector3.one);
			if ( time > endTime )
			{
				SYPopupManager.Instance.close();
				PopupCommon popup = PopupCommon.show();
				popup.setMessage(Define.GetSYServerText(35011));
				popup.addDoneButton(Define.GetSYServerText(30206), null);
				break;
			}
			yield return null;
		}
	}

	#region messageEvent
	/// <summary>
	/// Refreshes the icons for the joined room and reports the character level to the server.
	/// </summary>
	void responseJoinRoom( BaseEvent evt )
	{
		Room room = (Room)evt.Params["room"];
		setAllUserIcon();
		SYSmartFoxManager.Instance.setCharacterLevel();
	}

	void responseCountRoom( BaseEvent evt )
	{
		Room room = (Room)evt.Params["room"];
		checkRoomMax();
	}

	void responseUserVars( BaseEvent evt )
	{																
		var changedVars = (ArrayList)evt.Params["changedVars"];			//- 변화된 변수들
		User evtUser = (User)evt.Params["user"];											//- 유저
		
		// Only a change of "enter" to true is recorded here.
		if (changedVars.Contains("enter")) {
			bool isEnter = evtUser.GetVariable("enter").GetBoolValue();
			if ( isEnter ) {
				m_EnterUserList[evtUser.Name] = evtUser;
				setAllUserIcon();
			}
		}								
	}

	void responseRoomVars( BaseEvent evt )
	{																
		var changedVars = (ArrayList)evt.Params["changedVars"];	//- 변화된 변수들
		Room evtRoom = (Room)evt.Params["room"];						//- 방

		switch (m_matchingStatus) {
		case eMatchingStatus.MatchingWaiting:
			break;
		case eMatchingStatus.EnterWaiting:
		case eMatchingStatus.ReadyWaiting:
			if ( changedVars.Contains("enter_waiting_time")) {
				matchingTime = evtRoom.GetVariable("enter_waiting_time").GetIntValue() -1;
				SetTimeMatching(matchingTime);
			}
			break;
		}
	}

	/// <summary>
	/// Drops any entry kept for a user who joins, so the icons no longer count that earlier entry.
	/// </summary>
	void responseAddUser( BaseEvent evt )
	{
		User user = (User)evt.Params["user"];
		if (m_EnterUserList.ContainsKey(user.Name)) {
			m_EnterUserList.Remove(user.Name);
		}
		setAllUserIcon();
	}

	/// <summary>
	/// During confirmation, a leaving user is kept in the list with "enter" set false locally, so
	/// their icon turns to "image_sil_R" instead of disappearing.
	/// </summary>
	void responseRemoveUser( BaseEvent evt )
	{
		switch (m_matchingStatus) {
		case eMatchingStatus.MatchingWaiting:
			break;
		case eMatchingStatus.EnterWaiting:
		case eMatchingStatus.ReadyWaiting:
			User user = (User)evt.Params["user"];
			user.SetVariable(new SFSUserVariable("enter", false));
			m_EnterUserList[user.Name] = user;
			break;
		}
		setAllUserIcon();
	}

	void responseDisConnect( BaseEvent evt )
	{
		exitRoom();
	}

	void responseExtension( BaseEvent evt )
	{
		// 데이터 파싱
		string cmd = (string)evt.Params["cmd"];
		switch( cmd ) {
		case "AllUserEntered": {
			// Pushes the arena-ready layer before closing this popup.
			SYSceneManager.Instance.pushLayer(Layer_Index.ArenaReady);
			SYPopupManager.Instance.close();
			break;
		}
		case "NotEnteredUsers":{
			// "info" holds user ids that did not enter; if this player is listed, they leave.
			// Otherwise matching restarts, which also clears the entered list.
			ISFSObject dataObj = (SFSObject)evt.Params["params"];
			ISFSArray userlist = dataObj.GetSFSArray("info");
			foreach ( string userId in userlist ) {
				if ( userId.Equals(SYMainManager.Instance.userid) ) {
					exitRoom();
					return;
				}
			}

			startMatching();
			labelDescription.text = Define.GetSYServerText(35007);
			setAllUserIcon();
			break;
		}
		}
	}
	#endregion

	public enum eMatchingStatus
	{
		MatchingWaiting = 0,
		EnterWaiting = 1,
		ReadyWaiting = 2,
	}
}
