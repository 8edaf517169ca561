/*
 * Runs the arena ready lobby over a SmartFox room: init starts a 30-minute countdown, fades the
 * info panel out, attaches this layer's SmartFox handlers, publishes the leader character as user
 * variables and fills the teammate slots. Each incoming user-variable update goes through
 * SetPlayerInfo, which ignores the own user and other-team users and otherwise refreshes or claims
 * an ArenaPlayerInfo slot. Picking a character republishes it. Pressing ready, or the countdown
 * running out, sends a "Ready" extension request, and the server's "AllUserReady" command pushes
 * the arena main layer. User-removal or disconnect events pop the layer and show a popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

public class Arena_Ready : SYLayer_Chara
{

	public UILabel labelTeamName;
	public UILabel labelReadyTime;

	public List<ArenaPlayerInfo> playerInfoList = new List<ArenaPlayerInfo>();
	public ArenaPlayerInfo userInfo;

	public UIPanel panelInfo;
	public UILabel labelText;

	/// <summary>
	/// Countdown length in seconds; SetTimeReady shows 1800 as "30:00".
	/// </summary>
	float readyTime = 1800; // 30m

	/// <summary>
	/// Set by init; Update counts down only while timeStart is true, measuring from startTime.
	/// </summary>
	bool timeStart = false;
	float startTime = 0;

	public override void init(Dictionary<string, object> _dic)
	{
		timeStart = true;
		startTime = Time.time;
		// Shows the full time at once, before the first Update runs.
		SetTimeReady(readyTime);

		scrollCountWidth = 3;
		scrollWidth = 640;

		type = "ui_arena";
		itemObjectPath = "ItemCharacterInfoList";
		itemObjectPath_tk2d = "ItemCharacterInfoList_tk2d";

		base.init(_dic);

		// Each slot must be reset here before SetPlayerInfo runs below, because AddPlayer and
		// GetPlayer read getPlayerId, which stays null until init sets it to empty.
		for (int i = 0; i < playerInfoList.Count; i ++)
		{
			playerInfoList[i].init();
		}

		// Applies the "arena_frame_B" frames for now; the real team is applied further down once
		// MyTeam is known.
		SetArenaTeam(false);

		labelText.text = Define.GetSYServerText(35106);

		StartCoroutine(ActionPanelInfo(true));

		SYSmartFoxManager.Instance.clearEvent();
		SYSmartFoxManager.Instance.removeUserEvent += responseRemoveUser;
		SYSmartFoxManager.Instance.extensionEvent += responseExtension;
		SYSmartFoxManager.Instance.varsUserEvent += responseUserVars;
		SYSmartFoxManager.Instance.varsRoomEvent += responseRoomVars;
		SYSmartFoxManager.Instance.disconnectEvent += responseDisConnect;


		SYArenaLogicProcess.Instance.startArea();

		Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();
		string nickname = userInfo["nickname"].ToString();

		// Every character entry reports clicks back here through OnCharaInfoClick; the entry with
		// getLeader 1 becomes the initial pick and is published to the room as user variables.
		for (int i = 0; i < m_characterList.Count; i++)
		{
			m_characterList[i].SetClickToObject(this.gameObject);

			if (m_characterList[i].getLeader == 1)
			{
				setMyCharacterInfo(SYMainManager.Instance.userid, nickname, m_characterList[i].getId, m_characterList[i].getJob, m_characterList[i].getLevel);
			}
		}

		// Fills teammate slots from users already known to the arena logic; SetPlayerInfo skips
		// incomplete, own and other-team users.
		foreach (SYArenaCharacter character in SYArenaLogicProcess.Instance.CharacterList_Ally)
		{
			SetPlayerInfo(character.UserData);
		}

		// Team 0 gets the "arena_frame_R" frames, any other team "arena_frame_B".
		SetArenaTeam(SYArenaLogicProcess.Instance.MyTeam == 0);

		Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
		// The label reads the room variable named after the team number, e.g. "team_name_1" when
		// MyTeam is 1.
		SetTeamName(((UserVariable)room.GetVariable("team_name_" + SYArenaLogicProcess.Instance.MyTeam.ToString())).GetStringValue());
	}

	public void ArenaStart()
	{
		SYSceneManager.Instance.pushLayer(Layer_Index.ArenaMain);
	}

	#region userInfo
	/// <summary>
	/// Fills the own slot and publishes all four values as SmartFox user variables;
	/// SetPlayerInfo(User) accepts a user only once all four are present.
	/// </summary>
	void setMyCharacterInfo(string userid, string nickname, string characterid, string job, int level)
	{
		userInfo.SetPlayerInfo(userid, nickname);
		userInfo.SetCharaInfo(characterid, job, level);

		List<UserVariable> vars = new List<UserVariable>();

		vars.Add(new SFSUserVariable("nickname", nickname));
		vars.Add(new SFSUserVariable("characterid", characterid));
		vars.Add(new SFSUserVariable("job", job));
		vars.Add(new SFSUserVariable("level", level));

		SYSmartFoxManager.Instance.SFS.Send(new SetUserVariablesRequest(vars));
	}

	/// <summary>
	/// Called when the player picks another character. It returns early when the id matches the
	/// current one, so no duplicate variable update is sent. The nickname is not resent because
	/// init already published it.
	/// </summary>
	public void setMyCharacterInfo(string characterid, string job, int level)
	{
		if (characterid.Equals(userInfo.getCharaId))
		{
			return;
		}

		userInfo.SetCharaInfo(characterid, job, level);

		List<UserVariable> vars = new List<UserVariable>();

		vars.Add(new SFSUserVariable("characterid", characterid));
		vars.Add(new SFSUserVariable("job", job));
		vars.Add(new SFSUserVariable("level", level));

		SYSmartFoxManager.Instance.SFS.Send(new SetUserVariablesRequest(vars));
	}
	#endregion userInfo

	public void SetTeamName(string _teamName)
	{
		labelTeamName.text = _teamName;
	}

	#region time
	void Update()
	{
		if (timeStart)
		{
			UpdateTime();
		}
	}

	void UpdateTime()
	{
		// Elapsed seconds since init; e.g. at 1795 s elapsed, 5 s remain and the label shows
		// "00:05".
		float time = Time.time - startTime;

		if (time > readyTime)
		{
			// Clearing timeStart first makes the automatic ready run only once, even if
			// OnReadyClick returns early because no character is set.
			timeStart = false;
			OnReadyClick();
		}
		else
		{
			float remainTime = readyTime - time;
			SetTimeReady(remainTime);
		}
	}

	void SetTimeReady(float _time)
	{
		// The cast binds before the division, so 125.7 gives minutes 125/60 = 2 and seconds
		// (int)5.7 = 5, shown as "02:05".
		int minutes = (int)_time / 60;
		int seconds = (int)(_time - 60 * minutes);

		labelReadyTime.text = string.Format("{0,2}:{1,2}", minutes.ToString("D2"), seconds.ToString("D2"));
	}
	#endregion time

	#region info Action
	/// <summary>
	/// With _on true, the panel fades from alpha 1 to 0 over 3 seconds and is then hidden; with
	/// false, it fades from 0 to 1 and stays active. The local startTime shadows the countdown
	/// field of the same name.
	/// </summary>
	IEnumerator ActionPanelInfo(bool _on)
	{
		float startTime = Time.time;
		float endTime = 3f;
		float startVaule = 0;
		float targetVaule = 0;

		if (_on)
		{
			startVaule = 1;
			targetVaule = 0;
		}
		else
		{
			startVaule = 0;
			targetVaule = 1;
		}

		panelInfo.gameObject.SetActive(true);

		while (true)
		{
			float time = Time.time - startTime;

			panelInfo.alpha = ActionFloat(time, endTime, targetVaule, startVaule);

			// On the frame that passes 3 s, the alpha is already the target, since ActionFloat
			// clamps once time reaches the duration.
			if (time > endTime)
			{
				if (_on)
				{
					panelInfo.gameObject.SetActive(false);
				}
					
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Linear interpolation from _actionStar to _actionTarget over _actionPlayTime, clamped to the
	/// target afterwards; e.g. time 1.5 of 3 going from 1 to 0 gives 0.5*(0-1)+1 = 0.5.
	/// </summary>
	protected float ActionFloat(float _time, float _actionPlayTime, float _actionTarget, float _actionStar)
	{
		if (_time < _actionPlayTime)
		{
			float rate = _time / _actionPlayTime;
			float result = (rate * (_actionTarget - _actionStar)) + _actionStar;

			return result;
		}
		else
		{
			return _actionTarget;
		}
	}
	#endregion info Action

	public void SetArenaTeam(bool _tramR)
	{
		userInfo.SetTeame(_tramR);

		for (int i = 0; i < playerInfoList.Count; i ++)
		{
			playerInfoList[i].SetTeame(_tramR);
		}
	}
	#region ArenaPlayerInfo
	/// <summary>
	/// One lobby slot bound to inspector widgets; a slot counts as free while its playerId is
	/// empty.
	/// </summary>
	[System.Serializable]
	public class ArenaPlayerInfo
	{
		public UILabel labelPlayerName;
		public UISprite spriteCharaIcon;
		public UISprite spriteJobIcon;
		public UILabel labelCharaLevel;

		public UISprite spriteTeamBG;

		string playerId;
		string charaId;

		public string getPlayerId
		{
			get { return playerId;}
		}

		public string getCharaId
		{
			get { return charaId;}
		}

		/// <summary>
		/// Frees the slot by emptying playerId and hides the icons and level; charaId and the name
		/// label keep their previous values.
		/// </summary>
		public void init()
		{
			playerId = string.Empty;

			spriteCharaIcon.gameObject.SetActive(false);
			spriteJobIcon.gameObject.SetActive(false);
			labelCharaLevel.gameObject.SetActive(false);
		}

		public void SetTeame(bool _tramR)
		{
			spriteTeamBG.spriteName = _tramR ? "arena_frame_R" : "arena_frame_B";
			spriteTeamBG.MakePixelPerfect();
		}

		public void SetInfo(string _playerId, string _playerName, string _charaId, string _jobId, int _level)
		{
			SetPlayerInfo(_playerId, _playerName);
			SetCharaInfo(_charaId, _jobId, _level);
		}

		public void SetPlayerInfo(string _playerId, string _playerName)
		{
			labelPlayerName.gameObject.SetActive(true);

			playerId = _playerId;
			labelPlayerName.text = _playerName;
		}

		public void SetCharaInfo(string _charaId, string _jobId, int _level)
		{
			charaId = _charaId;

			spriteCharaIcon.gameObject.SetActive(true);
			spriteJobIcon.gameObject.SetActive(true);
			labelCharaLevel.gameObject.SetActive(true);

			// The head icon depends on both character and job; the job icon is forced to 25x25
			// after the sprite swap.
			spriteCharaIcon.spriteName = DefineIcon.GetCharaHeadIcon(_charaId, _jobId);
			spriteCharaIcon.MakePixelPerfect();
			spriteJobIcon.spriteName = DefineIcon.GetJobIconName_x80(_jobId);
			spriteJobIcon.SetDimensions(25, 25);
			labelCharaLevel.text = _level.ToString();
		}

		/// <summary>
		/// Removing a player only resets the slot through init.
		/// </summary>
		public void Remove()
		{
			init();
		}
	}
	#endregion ArenaPlayerInfo

	#region userInfo
	/// <summary>
	/// Ignores users that have not yet published all four variables. The own user is handed to the
	/// arena logic instead of a slot, and users whose "team" variable differs from MyTeam are
	/// skipped; the rest are keyed by user.Name.
	/// </summary>
	void SetPlayerInfo(User user)
	{
		if (!user.ContainsVariable("nickname") || !user.ContainsVariable("characterid") || !user.ContainsVariable("job") || !user.ContainsVariable("level"))
		{
			return;
		}

		if (user.IsItMe)
		{
			SYArenaLogicProcess.Instance.setCharacterDefaultInfo(user);
			return;
		}

		int team = user.GetVariable("team").GetIntValue();

		if (SYArenaLogicProcess.Instance.MyTeam != team)
		{
			return;
		}

		string playerId = user.Name;
		string nickname = user.GetVariable("nickname").GetStringValue();
		string characterid = user.GetVariable("characterid").GetStringValue();
		string job = user.GetVariable("job").GetStringValue();
		int level = user.GetVariable("level").GetIntValue();

		SetPlayerInfo(playerId, nickname, characterid, job, level);
	}

	/// <summary>
	/// Updates the slot already holding this player id, otherwise claims a free one.
	/// </summary>
	void SetPlayerInfo(string _playerId, string _playerName, string _charaId, string _jobId, int _level)
	{
		ArenaPlayerInfo playerInfo = GetPlayer(_playerId);

		if (playerInfo != null)
		{
			playerInfo.SetInfo(_playerId, _playerName, _charaId, _jobId, _level);
		}
		else
		{
			AddPlayer(_playerId, _playerName, _charaId, _jobId, _level);
		}
	}

	/// <summary>
	/// Takes the first slot whose playerId is empty; when every slot is taken, the player is not
	/// shown.
	/// </summary>
	void AddPlayer(string _playerId, string _playerName, string _charaId, string _jobId, int _level)
	{
		for (int i = 0; i < playerInfoList.Count; i ++)
		{
			if (playerInfoList[i].getPlayerId.Length == 0)
			{
				playerInfoList[i].SetInfo(_playerId, _playerName, _charaId, _jobId, _level);
				return;
			}
		}
	}

	/// <summary>
	/// Linear search by player id; returns null when no slot matches.
	/// </summary>
	public ArenaPlayerInfo GetPlayer(string _playerId)
	{
		for (int i = 0; i < playerInfoList.Count; i ++)
		{
			if (playerInfoList[i].getPlayerId.Equals(_playerId))
			{
				return playerInfoList[i];
			}
		}

		return null;
	}

	public void RemovePlayer(string _playerId)
	{
		ArenaPlayerInfo playerInfo = GetPlayer(_playerId);

		if (playerInfo != null)
		{
			playerInfo.Remove();
		}
	}
	#endregion userInfo

	#region UI Event
	/// <summary>
	/// Reached through SendMessage from ItemArenaCharaInfoUI with the clicked entry's GameObject,
	/// which must carry an ItemArenaCharaInfoUI component.
	/// </summary>
	void OnCharaInfoClick(GameObject _obj)
	{
		ItemArenaCharaInfoUI itemArenaCharaInfoUI = _obj.GetComponent<ItemArenaCharaInfoUI>();

		setMyCharacterInfo(itemArenaCharaInfoUI.getId, itemArenaCharaInfoUI.getJob, itemArenaCharaInfoUI.getLevel);
	}

	void OnHelpClick()
	{

	}


	/// <summary>
	/// Disconnects from SmartFox before leaving the layer.
	/// </summary>
	void OnCloseClick()
	{
		SYSmartFoxManager.Instance.Disconnect();
			
		SYSceneManager.Instance.popLayer();
	}

	/// <summary>
	/// Does nothing until a character is set on the own slot. Otherwise it fades the info panel
	/// back in with the waiting text, hands the character to the arena logic and sends an empty
	/// "Ready" extension request to the last joined room; the game starts when "AllUserReady"
	/// arrives in responseExtension.
	/// </summary>
	void OnReadyClick()
	{
		if (userInfo.getCharaId.Length == 0)
		{
			return;
		}

		labelText.text = Define.GetSYServerText(35107);

		StartCoroutine(ActionPanelInfo(false));

		SYArenaLogicProcess.Instance.setMyCharacter(userInfo.getCharaId);

		Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;

		SYSmartFoxManager.Instance.SFS.Send(new ExtensionRequest("Ready", SFSObject.NewInstance(), room));
	}
	#endregion UI Event

	#region responseEvent
	/// <summary>
	/// Any user-removal event ends the lobby: the connection is closed, the layer is popped and a
	/// message popup is shown.
	/// </summary>
	void responseRemoveUser(BaseEvent evt)
	{
		SYSmartFoxManager.Instance.Disconnect();
		SYSceneManager.Instance.popLayer();

		PopupCommon popup = PopupCommon.show();
		popup.setMessage(Define.GetSYServerText(35115));
		popup.addDoneButton(Define.GetSYServerText(30206), null);
	}

	/// <summary>
	/// Same exit as a user removal, but with no Disconnect call.
	/// </summary>
	void responseDisConnect(BaseEvent evt)
	{
		SYSceneManager.Instance.popLayer();

		PopupCommon popup = PopupCommon.show();
		popup.setMessage(Define.GetSYServerText(97003));
		popup.addDoneButton(Define.GetSYServerText(30206), null);
	}

	void responseUserVars(BaseEvent evt)
	{
		// The event's "user" parameter is the user whose variables changed; SetPlayerInfo filters
		// it.
		User user = (User)evt.Params["user"];

		SetPlayerInfo(user);
	}

	void responseRoomVars(BaseEvent evt)
	{

	}

	void responseExtension(BaseEvent evt)
	{
		// Only "AllUserReady" is acted on; other commands fall through the switch.
		string cmd = (string)evt.Params["cmd"];

		switch (cmd)
		{
			case "AllUserReady" :
				{
					ArenaStart();
				}
				break;
		}
	}
	#endregion responseEvent
}
