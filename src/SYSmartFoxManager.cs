using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

/// <summary>
/// SmartFox connection of the realtime arena. connectServer logs in with the player's user id and
/// joins a free arena room, or makes one. The screens subscribe to the events below; clearEvent
/// drops every subscriber, so each screen clears the previous screen's handlers first.
/// </summary>
public class SYSmartFoxManager : MonoBehaviour
{
	//===============================================
	//- 싱글톤
	//===============================================
	private static SYSmartFoxManager s_instance = null;
	public static SYSmartFoxManager Instance { get { return s_instance; } }

	void Start()
	{
		s_instance = this;
		DontDestroyOnLoad(this);
	}

	[Tooltip("SmartFox 존 이름.")]
	public string m_zoneName = "Arena";
	[Tooltip("아레나 방 그룹.")]
	public string m_roomGroup = "arena";
	/// <summary>
	/// Players per arena room. Matching completes when a room holds exactly this many.
	/// </summary>
	[Tooltip("아레나 방 인원.")]
	public int m_roomMaxUsers = 2;

	private SmartFox m_sfs = null;
	public SmartFox SFS { get { return m_sfs; } }

	/// <summary>
	/// Set once this connection has asked for its own room, so a failed join after that gives up
	/// instead of asking again.
	/// </summary>
	private bool m_isRoomCreated = false;

	//===============================================
	//- 이벤트
	//===============================================
	public event Action<BaseEvent> addUserEvent;
	public event Action<BaseEvent> removeUserEvent;
	public event Action<BaseEvent> joinRoomEvent;
	public event Action<BaseEvent> extensionEvent;
	public event Action<BaseEvent> varsUserEvent;
	public event Action<BaseEvent> varsRoomEvent;
	public event Action<BaseEvent> countRoomEvent;
	public event Action<BaseEvent> disconnectEvent;

	public void clearEvent()
	{
		addUserEvent = null;
		removeUserEvent = null;
		joinRoomEvent = null;
		extensionEvent = null;
		varsUserEvent = null;
		varsRoomEvent = null;
		countRoomEvent = null;
		disconnectEvent = null;
	}

	/// <summary>
	/// Events arrive only here: the client delivers what the server sent once per frame.
	/// </summary>
	void Update()
	{
		if (m_sfs != null)
			m_sfs.ProcessEvents();
	}

	//===============================================
	//- 연결
	//===============================================
	public void connectServer()
	{
		// An earlier connection is dropped without telling the screens.
		if (m_sfs != null)
		{
			m_sfs.RemoveAllEventListeners();
			m_sfs.Disconnect();
		}

		m_isRoomCreated = false;
		m_sfs = new SmartFox();
		m_sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		m_sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
		m_sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
		m_sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
		m_sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
		m_sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinRoomError);
		m_sfs.AddEventListener(SFSEvent.ROOM_CREATION_ERROR, OnJoinRoomError);
		m_sfs.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
		m_sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
		m_sfs.AddEventListener(SFSEvent.USER_COUNT_CHANGE, OnUserCountChange);
		m_sfs.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVariablesUpdate);
		m_sfs.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVariablesUpdate);
		m_sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

		GameConfig.ServerInfo info = GameConfig.getServerInfo();
		m_sfs.Connect(info.SmartFoxHost, info.SmartFoxPort);
	}

	/// <summary>
	/// The disconnect event follows on the next frame, to whoever is still subscribed.
	/// </summary>
	public void Disconnect()
	{
		if (m_sfs != null && m_sfs.IsConnected)
			m_sfs.Disconnect();
	}

	/// <summary>
	/// Publishes the leader character's level as the "level" user variable.
	/// </summary>
	public void setCharacterLevel()
	{
		ArrayList characters = SYGameDataManager.Instance.CharacterInfo.getCharacterList();
		if (characters.Count == 0) return;

		// getCharacterList sorts the leader to the front.
		Dictionary<string, object> leader = (Dictionary<string, object>)characters[0];
		List<UserVariable> vars = new List<UserVariable>();
		vars.Add(new SFSUserVariable("level", SYDefine.convertObjectToInt(leader, "level")));
		m_sfs.Send(new SetUserVariablesRequest(vars));
	}

	/// <summary>
	/// The first arena room with a free place is joined; with none, this player makes one.
	/// </summary>
	private void joinArenaRoom()
	{
		foreach (Room room in m_sfs.RoomList)
		{
			if (room.GroupId == m_roomGroup && room.UserCount < room.MaxUsers)
			{
				m_sfs.Send(new JoinRoomRequest(room.Name));
				return;
			}
		}
		createArenaRoom();
	}

	private void createArenaRoom()
	{
		m_isRoomCreated = true;
		RoomSettings settings = new RoomSettings("arena_" + SYMainManager.Instance.userid);
		settings.GroupId = m_roomGroup;
		settings.MaxUsers = m_roomMaxUsers;
		m_sfs.Send(new CreateRoomRequest(settings, true));
	}

	//===============================================
	//- SmartFox 이벤트
	//===============================================
	/// <summary>
	/// The user name is the player's user id: the screens compare user names and the room's
	/// "master" with SYMainManager.Instance.userid.
	/// </summary>
	private void OnConnection(BaseEvent evt)
	{
		m_sfs.Send(new LoginRequest(SYMainManager.Instance.userid, string.Empty, m_zoneName));
	}

	private void OnConnectionLost(BaseEvent evt)
	{
		if (disconnectEvent != null) disconnectEvent(evt);
	}

	private void OnLogin(BaseEvent evt)
	{
		joinArenaRoom();
	}

	private void OnLoginError(BaseEvent evt)
	{
		Debug.Log("SmartFox login error: " + evt.Params["errorMessage"]);
		Disconnect();
	}

	private void OnJoinRoom(BaseEvent evt)
	{
		if (joinRoomEvent != null) joinRoomEvent(evt);
	}

	/// <summary>
	/// While matching (no room joined yet) a failed join falls back to a room of our own; a
	/// failure after that (also a refused room creation) ends the connection. Failed joins on the arena map are left to the screen.
	/// </summary>
	private void OnJoinRoomError(BaseEvent evt)
	{
		Debug.Log("SmartFox join error: " + evt.Params["errorMessage"]);
		if (m_sfs.JoinedRooms.Count > 0) return;

		if (m_isRoomCreated)
			Disconnect();
		else
			createArenaRoom();
	}

	private void OnUserEnterRoom(BaseEvent evt)
	{
		if (addUserEvent != null) addUserEvent(evt);
	}

	private void OnUserExitRoom(BaseEvent evt)
	{
		// Also raised for our own leaving; the screens check IsItMe.
		if (removeUserEvent != null) removeUserEvent(evt);
	}

	private void OnUserCountChange(BaseEvent evt)
	{
		if (countRoomEvent != null) countRoomEvent(evt);
	}

	private void OnUserVariablesUpdate(BaseEvent evt)
	{
		if (varsUserEvent != null) varsUserEvent(evt);
	}

	private void OnRoomVariablesUpdate(BaseEvent evt)
	{
		if (varsRoomEvent != null) varsRoomEvent(evt);
	}

	private void OnExtensionResponse(BaseEvent evt)
	{
		if (extensionEvent != null) extensionEvent(evt);
	}
}
