/*
 * Runs the arena world-map screen: init binds each map button to the position of its tk2d sprite,
 * subscribes to SmartFox events and fills the local player's panel. startGame then fills the ally
 * and enemy icons and places everyone; init calls it when the game has already started, otherwise
 * the "GameStart" extension command does. Positions are strings: "0" and "1" are the two start
 * bases, and "a-b" is point b of a lane. MoveButton sends a new "position" user variable, and the
 * server's echo drives MoveDone, which joins that point's room and re-lays the icons. The room
 * variables team_flag and master set the point flag icons and switch to the Arena battle layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Logging;

public class Arena_MainUI : SYLayer
{
	//---------------------------------------------------------------------
	//	변수.
	//---------------------------------------------------------------------
	public ScrollMap			scrollMap				= null;
	/// <summary>
	/// Teammate panels, indexed by character.Index-1 in updateUserInfo, so the panel order must
	/// follow the team slot order.
	/// </summary>
	public List<ArenaPlayerInfo> playerInfoList			= new List<ArenaPlayerInfo>();
	public UILabel				labelTeamR				= null;
	public UILabel				labelTeamB				= null;
	public UILabel				labelArenaTime			= null;
	/// <summary>
	/// Panel for the local player only; teammates use playerInfoList.
	/// </summary>
	public ArenaUserInfo		userInfo				= null;
	
	/// <summary>
	/// Each button list is paired by index with a tk2d sprite list in init, and GetPoint returns
	/// these buttons' positions. Start index 0 and 1 match the base positions "0" and "1".
	/// </summary>
	public List<ItemArenaButton> btuuonStartList 		= new List<ItemArenaButton>();
	public List<ItemArenaButton> btuuonTopPointList 	= new List<ItemArenaButton>();
	public List<ItemArenaButton> btuuonMiddlePointList 	= new List<ItemArenaButton>();
	public List<ItemArenaButton> btuuonBottomPointList 	= new List<ItemArenaButton>();
	
	/// <summary>
	/// Set only in init from the passed dictionary; every other method here dereferences it, so
	/// init must run first.
	/// </summary>
	private Arena_MainUI_tk2d 	tk2dObj				= null;
	

	
	/// <summary>
	/// SetRoomFlag reaches these values as team_flag + 1, so team 0 is TramR, team 1 is TramB and a
	/// flag of 2 becomes War.
	/// </summary>
	public enum eTramType
	{
		None = 0,
		TramR = 1,
		TramB = 2,
		War = 3,
	}
	
	/// <summary>
	/// Map lanes. convertStringToPosition maps the "0-" prefix to Top, "1-" to Bottom and "2-" to
	/// Middle.
	/// </summary>
	public enum ePointTpye
	{
		None = 0,
		Start = 1,
		Top = 2,
		Middle = 3,
		Bottom = 4,
	}
	
	/// <summary>
	/// One teammate's frame, name, head icon and HP/MP bars.
	/// </summary>
	[System.Serializable]
	public class ArenaPlayerInfo
	{
		public UISprite spriteArenaFrame	= null;
		public UILabel labelPlayerName		= null;
		public UISprite spritePlayerHead	= null;
		
		public UISlider sliderHp			= null;
		public UISlider sliderMp			= null;
		
		/// <summary>
		/// Stays empty until SetCharaInfo runs, so findUserInfo cannot match an unfilled panel.
		/// </summary>
		private string playerId = string.Empty;
		private string charaId = string.Empty;
		
		public string getPlayerId
		{
			get { return playerId; }
		}
		
		public string getCharaId
		{
			get { return charaId; }
		}
		
		/// <summary>
		/// Picks the red or blue frame sprite, then resizes the sprite to match it.
		/// </summary>
		public void SetTeame( bool _tramR)
		{
			spriteArenaFrame.spriteName = _tramR ? "arena_frame_R" : "arena_frame_B";
			spriteArenaFrame.MakePixelPerfect();
		}
		
		/// <summary>
		/// Shows the character with full bars (1f, 1f).
		/// </summary>
		public void SetCharaInfo( string _playrtId, string _playerName, string _charaId, string _jobId )
		{
			SetCharaInfo( _playrtId, _playerName, _charaId, _jobId, 1f, 1f );
		}
		
		/// <summary>
		/// _hp and _mp are fractions already computed by the caller, for example 30 of 120 HP gives
		/// 0.25. They go straight into the slider values.
		/// </summary>
		public void SetCharaInfo( string _playrtId, string _playerName, string _charaId, string _jobId , float _hp, float _mp )
		{
			playerId = _playrtId;
			charaId = _charaId;
			labelPlayerName.text = _playerName;
			spritePlayerHead.gameObject.SetActive (true);
			spritePlayerHead.spriteName = DefineIcon.GetCharaHeadIcon( _charaId, _jobId );
			spritePlayerHead.MakePixelPerfect();
			SetHpMp( _hp, _mp );
		}
		
		public void SetHpMp( float _hp, float _mp )
		{
			SetHp( _hp );
			SetMp( _mp );
		}
		
		public void SetHp( float _hp )
		{
			sliderHp.value = _hp;
		}
		
		public void SetMp( float _mp )
		{
			sliderMp.value = _mp;
		}
	}

	/// <summary>
	/// A lane and an index within it. Together they identify one map button.
	/// </summary>
	public class PlayerPoint
	{
		public ePointTpye pointType;
		public int pointIndex;
	}
	
	/// <summary>
	/// The local player's current point, set by SetUserPoint(type, index). The other overload
	/// compares against it to choose a wider icon layout when teammates share the local player's
	/// point.
	/// </summary>
	private PlayerPoint userPoint = new PlayerPoint();
	/// <summary>
	/// Keyed by user Name and filled in startGame. SetUserPoint(User, ...) indexes these with no
	/// check, so a user missing from both dictionaries throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string,PlayerPoint> allyList = new Dictionary<string, PlayerPoint>();
	private Dictionary<string,PlayerPoint> enemyList = new Dictionary<string, PlayerPoint>();
		
	/// <summary>
	/// Adjacency graph for checkPossibleMove, and every link appears in both directions. Bases "0"
	/// and "1" join the three lanes. "0-0".."0-14" form one chain. "1-x" and "2-x" cross-link, for
	/// example "1-1" reaches "1-0", "1-2" and "2-0". Reaching every key needs at least 15 Top, 10
	/// Bottom and 6 Middle buttons.
	/// </summary>
	private Dictionary<string, List<string> > m_MoveList = new Dictionary<string, List<string> >
	{
        {"0", 					new List<string>{"0-0","1-0","2-0"}},
		{"1", 					new List<string>{"0-14","1-9","2-5"} },
		
		{"0-0", 				new List<string>{"0", 			"0-1"}},
		{"0-1", 				new List<string>{"0-0", 		"0-2"}},
		{"0-2", 				new List<string>{"0-1", 		"0-3"}},
		{"0-3", 				new List<string>{"0-2", 		"0-4"}},
		{"0-4", 				new List<string>{"0-3", 		"0-5"}},
		{"0-5", 				new List<string>{"0-4", 		"0-6"}},
		{"0-6", 				new List<string>{"0-5", 		"0-7"}},
		{"0-7", 				new List<string>{"0-6", 		"0-8"}},
		{"0-8", 				new List<string>{"0-7", 		"0-9"}},
		{"0-9", 				new List<string>{"0-8", 		"0-10"}},
		{"0-10", 				new List<string>{"0-9", 		"0-11"}},
		{"0-11", 				new List<string>{"0-10", 		"0-12"}},
		{"0-12", 				new List<string>{"0-11", 		"0-13"}},
		{"0-13", 				new List<string>{"0-12", 		"0-14"}},
		{"0-14", 				new List<string>{"0-13", 		"1"}},
		
		{"1-0", 				new List<string>{"0", 			"1-1"}},
		{"1-1", 				new List<string>{"1-0",			"1-2",		"2-0"}},
		{"1-2", 				new List<string>{"1-1",			"1-3",		"2-1"}},
		{"1-3", 				new List<string>{"1-2",			"1-4",		"2-2"}},
		{"1-4", 				new List<string>{"1-3",			"1-5"}},
		{"1-5", 				new List<string>{"1-4",			"1-6"}},
		{"1-6", 				new List<string>{"1-5",			"1-7",		"2-3"}},
		{"1-7", 				new List<string>{"1-6",			"1-8",		"2-4"}},
		{"1-8", 				new List<string>{"1-7",			"1-9",		"2-5"}},
		{"1-9", 				new List<string>{"1-8",			"1"}},
		
		{"2-0", 				new List<string>{"0",			"2-1",		"1-1"}},
		{"2-1", 				new List<string>{"2-0",			"2-2",		"1-2"}},
		{"2-2", 				new List<string>{"2-1",			"2-3",		"1-3"}},
		{"2-3", 				new List<string>{"2-2",			"2-4",		"1-6"}},
		{"2-4", 				new List<string>{"2-3",			"2-5",		"1-7"}},
		{"2-5", 				new List<string>{"2-4",			"1",		"1-8"}},
	};
	
	/// <summary>
	/// The position held just before the last MoveButton send. MoveDone uses its length to tell a
	/// move from a base apart from a move along a lane.
	/// </summary>
	private string	m_lastPosition	= string.Empty;
	
	
	//---------------------------------------------------------------------
	//	함수.
	//---------------------------------------------------------------------


	//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///////				아레나  초기화 		//////////////////////////	
	public override void init (Dictionary<string, object> _dic)
	{
		// Throws if the dictionary has no "tk2dObj" entry or it is not a GameObject.
		tk2dObj = ((GameObject)_dic["tk2dObj"]).GetComponent<Arena_MainUI_tk2d>();

		// Start button 0 gets the red base icon and button 1 the blue one. The lane buttons start
		// neutral.
		initButton( btuuonStartList[0], tk2dObj.spriteStart1.gameObject, eTramType.TramR );
		initButton( btuuonStartList[1], tk2dObj.spriteStart2.gameObject, eTramType.TramB );
		
		// Each tk2d sprite list must be at least as long as its button list, or indexing throws.
		for( int i = 0; i < btuuonTopPointList.Count ; ++i )
			initButton( btuuonTopPointList[i], tk2dObj.sptireTopPointList[i].gameObject, eTramType.None );
		
		for( int i = 0; i < btuuonMiddlePointList.Count ; ++i )
			initButton( btuuonMiddlePointList[i], tk2dObj.sptireMiddlePointList[i].gameObject, eTramType.None );

		for( int i = 0; i < btuuonBottomPointList.Count ; ++i )
			initButton( btuuonBottomPointList[i], tk2dObj.sptireBottomPointList[i].gameObject, eTramType.None );
		
		
		scrollMap.init(Vector3.zero, tk2dObj.scrollMap);
	
		// 클리어 이벤트
		SYSmartFoxManager.Instance.clearEvent();

		// 스마트폭스. 이벤트 리스너 정의
		SYSmartFoxManager.Instance.addUserEvent 			+= responseAddUser;
		SYSmartFoxManager.Instance.joinRoomEvent 			+= responseJoinRoom;
		SYSmartFoxManager.Instance.removeUserEvent 			+= responseRemoveUser;
		SYSmartFoxManager.Instance.extensionEvent 			+= responseExtension;
		SYSmartFoxManager.Instance.varsUserEvent 			+= responseUserVars;
		SYSmartFoxManager.Instance.varsRoomEvent 			+= responseRoomVars;
		SYSmartFoxManager.Instance.disconnectEvent 			+= responseDisConnect;
		SYSmartFoxManager.Instance.countRoomEvent 			+= responseCountRoom;

		// This loading screen ends only in startGame. When the game has not started, it stays
		// until "GameStart" arrives.
		SYLoadingManager.Instance.startLoading ();
		
		User user = SYArenaLogicProcess.Instance.MyUser;
		string 	characterid 					= user.GetVariable ("characterid").GetStringValue ();
        string 	job 							= user.GetVariable ("job").GetStringValue ();
        int		level							= user.GetVariable ("level").GetIntValue ();
	
		// Fills the local panel's model from the user's server-side variables.
		tk2dObj.userScript.initUI( characterid, job, level, SYGameDataManager.Instance.CharacterInfo );
		updateMyUserInfo();

		// A game already in progress is built at once. Otherwise responseExtension calls startGame
		// on "GameStart".
		if( SYArenaLogicProcess.Instance.IsStartGame )
		{
			startGame();
		}
	}

	/// <summary>
	/// Fills icons, team colours, user positions and point flags from the logic process and the
	/// SmartFox client, then ends the loading started in init.
	/// </summary>
	private void startGame()
	{
		// Runs only when the logic process does not yet mark the game as started, which is the
		// path where "GameStart" called this method.
		if ( SYArenaLogicProcess.Instance.IsStartGame == false )
		{
			SYArenaLogicProcess.Instance.startAreaWorldMap();
		}

		foreach ( SYArenaCharacter character in SYArenaLogicProcess.Instance.CharacterList_Ally )
		{
			// The local player has its own panel, filled by updateMyUserInfo.
			if( character.IsItMe )	continue;
			
			updateUserInfo( character );
			
			allyList[character.Name] = new PlayerPoint();
			string path = DefineIcon.GetCharaHeadIcon (character.CharacterID, character.Job);
			// Ally sprite slots are offset by one from character.Index, but enemy slots are not.
			// SetUserPoint(User, ...) uses the same offsets.
			tk2dSprite ally_sprite = tk2dObj.spriteAllyList[character.Index-1];
			ally_sprite.SetSprite( path );
			ally_sprite.gameObject.SetActive (true);
		}
		
		foreach ( SYArenaCharacter character in SYArenaLogicProcess.Instance.CharacterList_Enemy)
		{
			enemyList[character.Name] = new PlayerPoint();
			string path = DefineIcon.GetCharaHeadIcon (character.CharacterID, character.Job);
			tk2dSprite enemy_sprite = tk2dObj.spriteEnemyList[character.Index];
			enemy_sprite.SetSprite( path );
			enemy_sprite.gameObject.SetActive (true);
		}

		// MyTeam 0 shows red frames, and any other team blue.
		SetArenaTeam (SYArenaLogicProcess.Instance.MyTeam == 0);

		List<User> userList = SYSmartFoxManager.Instance.SFS.UserManager.GetUserList();
		// MoveDone places each user's icon. For the local player it can also join or leave the
		// room for that position.
		foreach( User user in userList )
		{
			MoveDone(user);
		}

		initRoomFlag ();

		SYLoadingManager.Instance.endLoading ();
	}
	
	/// <summary>
	/// Copies the sprite's local position onto the button so the two overlap. GetPoint later treats
	/// the button position as the map point.
	/// </summary>
	private void initButton(ItemArenaButton _button, GameObject _obj, eTramType _tramType )
	{
		_button.init(_obj);
		_button.transform.localPosition = _obj.transform.localPosition;
		_button.SetIcon( GetPointTpye(_tramType) );
	}
	
	// ********************************************************
	//	이벤트 함수. 				
	// ********************************************************
	
	
	//---------------------------------------------------------------------
	///							
	///							아레나 팀세팅	
	//---------------------------------------------------------------------
	public void SetArenaTeam( bool _tramR)
	{
		// Every panel gets the same colour, since the panels show only the local player's team.
		userInfo.SetTeame ( _tramR );
		
		for( int i = 0 ; i < playerInfoList.Count ; ++i )
		{
			playerInfoList[i].SetTeame ( _tramR );
		}
	}

	//---------------------------------------------------------------------
	///							
	///							내 정보 갱신 	
	//---------------------------------------------------------------------
	
	private void updateMyUserInfo()
	{
		// Each bar is value / max in float division. For example, hp 30 and hp_max 120 give 0.25,
		// and a max of 0 gives Infinity or NaN instead of throwing.
		User user = SYArenaLogicProcess.Instance.MyUser;
		
		int   	teamCharacterIndex				= user.GetVariable ("team").GetIntValue ();
		string 	characterid 					= user.GetVariable ("characterid").GetStringValue ();
        string 	job 							= user.GetVariable ("job").GetStringValue ();
        int		level							= user.GetVariable ("level").GetIntValue ();
		int		hp 								= user.GetVariable ("hp").GetIntValue ();
		int		hp_max 							= user.GetVariable ("hp_max").GetIntValue ();
		int		sp 								= user.GetVariable ("sp").GetIntValue ();
		int		sp_max 							= user.GetVariable ("sp_max").GetIntValue ();
		int		mp 								= user.GetVariable ("mp").GetIntValue ();
		int		mp_max 							= user.GetVariable ("mp_max").GetIntValue ();

		float fHp 	= ((float)hp/(float)hp_max);
		float fSp 	= ((float)sp/(float)sp_max);
		float fMp 	= ((float)mp/(float)mp_max);
		
		userInfo.SetCharaInfo( characterid, job, fHp, fMp, fSp );
	}
	
	//---------------------------------------------------------------------
	///							
	///							팀원 정보 갱신	
	//---------------------------------------------------------------------	
	
	private void updateUserInfo( SYArenaCharacter character )
	{
		// The local player is skipped, so only other teammates' panels are written.
		if( character.IsItMe )	
			return;
		
		// The panel is chosen by team slot, so two characters with the same Index overwrite one
		// panel.
		ArenaPlayerInfo playerInfo = playerInfoList[character.Index-1];
		
		float fHp 	= ((float)character.HP/(float)character.MaxHP);
		float fMp 	= ((float)character.MP/(float)character.MaxMP);
		
		playerInfo.SetCharaInfo( character.Name, character.Nickname, character.CharacterID, character.Job, fHp, fMp );
	}
	
	/// <summary>
	/// Linear search by the player id stored through SetCharaInfo; returns null when no panel
	/// matches.
	/// </summary>
	private ArenaPlayerInfo findUserInfo( string userid )
	{
		foreach ( ArenaPlayerInfo info in playerInfoList )
		{
			if( info.getPlayerId.Equals( userid ) )
			{
				return info;
			}
		}
		
		return null;
	}

	
	/// <summary>
	/// Returns the icon sprite name for a team, and null for War or any other value.
	/// </summary>
	private string GetPointTpye( eTramType _tramType )
	{
	    switch ( _tramType )
		{
		case eTramType.None :			return "my_G";
		case eTramType.TramR :			return "my_R";
		case eTramType.TramB :			return "my_B";
		default:						return null;
		}
	}

	//---------------------------------------------------------------------
	///							
	///							이동 버튼		
	//---------------------------------------------------------------------	
	
		private bool checkPossibleMove( string strPosition )
	{   
		// The current position comes from the server-side "position" variable. A value that is not
		// a key of m_MoveList throws KeyNotFoundException. Example: from "0-14", "1" is allowed
		// and "0-12" is not.
		User   user		  		= SYArenaLogicProcess.Instance.MyUser;
		string strCurPosition 	= user.GetVariable("position").GetStringValue();		
		
		List<string> list 		= m_MoveList[strCurPosition];
		if ( list.Contains ( strPosition ) ) 
		{
			return true;
		}
		
		return false;
	}	
	

	
	/// <summary>
	/// A pending revival cooltime shows a popup and stops the move, and a move to a non-adjacent
	/// point is silently ignored. A valid move shows loading, which responseUserVars ends when the
	/// local position update arrives.
	/// </summary>
	public void MoveButton( string strPosition )
	{
		User   user 		= SYArenaLogicProcess.Instance.MyUser;
		int    cooltime 	= user.GetVariable("cooltime_for_revival").GetIntValue ();		
		if ( cooltime > 0 )
		{
			PopupCommon popup = PopupCommon.show ();
			popup.setMessage( "wait revival (" + cooltime + "sec)" );
			popup.addDoneButton ("ok", null );
			return;
		}
		
		if( checkPossibleMove( strPosition ) == false )
		{
			return;	
		}
		
		SYLoadingManager.Instance.startLoading ();		

		// Saved before the send, because the local variable changes only when the server echoes
		// it.
		m_lastPosition = SYArenaLogicProcess.Instance.MyUser.GetVariable("position").GetStringValue();

		List<UserVariable> userVariables = new List<UserVariable> ();
		userVariables.Add (new SFSUserVariable ("position", strPosition));
		// Nothing moves here. MoveDone runs from responseUserVars once the server confirms the
		// variable.
		SYSmartFoxManager.Instance.SFS.Send(new SetUserVariablesRequest (userVariables));
	}
	
	/// <summary>
	/// Applies a confirmed position change for any user. The local player also changes SmartFox
	/// rooms, and the icons are re-laid.
	/// </summary>
	private void MoveDone( User user )
	{

		
		string 	position 					= user.GetVariable ("position").GetStringValue ();

		
		if( user.IsItMe )
		{
			Room lastRoom               = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
			// Lane points such as "0-3" are longer than one character, and bases "0"/"1" are not.
			// Each lane point has a room named LobbyName + "_" + position.
			if( position.Length > 1 )
			{
				string roomName = SYArenaLogicProcess.Instance.LobbyName + "_" + position;
				if( lastRoom.Name.Equals(roomName) == false )
				{
					// Coming from a lane point, the default join leaves the last joined room.
					// Coming from a base, roomIdToLeave -1 keeps the current rooms.
					if( m_lastPosition.Length > 1 )
						SYSmartFoxManager.Instance.SFS.Send(new JoinRoomRequest(roomName));
					else
						SYSmartFoxManager.Instance.SFS.Send(new JoinRoomRequest(roomName,null,-1));
				}
				
			}
			else if( SYSmartFoxManager.Instance.SFS.JoinedRooms.Count > 1 )
				SYSmartFoxManager.Instance.SFS.Send(new LeaveRoomRequest());
		}
		
		// Start/0 is kept if convertStringToPosition does not set a value, for example for an
		// unknown lane prefix.
		ePointTpye 	pointType	= ePointTpye.Start;
		int 		pointIndex 	= 0;
		convertStringToPosition( position, ref pointType, ref pointIndex );
		
		// SetUserPoint also calls updateAllPosition, so both branches end with every other user
		// re-laid.
		if( user.IsItMe )
			SetUserPoint( pointType, pointIndex );
		else
			updateAllPosition();
	}
	
	
	/// <summary>
	/// "0" and "1" give Start with index 0 or 1. Otherwise the text after "-" is the index and the
	/// prefix picks the lane, for example "2-4" gives Middle, 4. A string with no "-" throws on
	/// split[1], and a non-numeric index throws FormatException.
	/// </summary>
	private void convertStringToPosition( string position, ref ePointTpye pointType, ref int pointIndex )
	{
		switch ( position  )
		{
		case "0" :
			pointType 	= ePointTpye.Start;
			pointIndex 	= int.Parse( position );
			break;
		case "1" :
			pointType 	= ePointTpye.Start; 
			pointIndex 	= int.Parse( position );
			break; 
		default :
			string[] split 	= position.Split("-".ToCharArray());
			pointIndex 		= int.Parse( split[1] );
			
			switch ( split[0] )
			{
			case "0" :
				pointType 	= ePointTpye.Top;
				break;
				
			case "1" : 
				pointType 	= ePointTpye.Bottom;
				break;
			case "2" :
				pointType 	= ePointTpye.Middle;
				break;
			}
			break;
		}
	}
	
	/// <summary>
	/// Records the local point, moves the local marker and the scroll map there, then re-lays the
	/// others, whose layout depends on userPoint.
	/// </summary>
	private void SetUserPoint( ePointTpye _pointTpye, int _pointIndex )
	{
		userPoint.pointType = _pointTpye;
		userPoint.pointIndex = _pointIndex;
		
		Vector3 pos = GetPoint( _pointTpye, _pointIndex );
		
		tk2dObj.userScript.transform.localPosition = pos;
		
		scrollMap.SetPoint( pos );
		
		
		updateAllPosition();
	}
	
	/// <summary>
	/// The index must lie within the chosen button list. An unknown type returns the origin.
	/// </summary>
	private Vector3 GetPoint( ePointTpye _pointTpye, int _pointIndex )
	{
		switch( _pointTpye )
		{
		case ePointTpye.Start :			return btuuonStartList[_pointIndex].getLocalPosition;
		case ePointTpye.Top :			return btuuonTopPointList[_pointIndex].getLocalPosition;
		case ePointTpye.Middle :		return btuuonMiddlePointList[_pointIndex].getLocalPosition;
		case ePointTpye.Bottom :		return btuuonBottomPointList[_pointIndex].getLocalPosition;
			
		default :		return Vector3.zero;
		}
	}

	/// <summary>
	/// Refreshes flags for every room the client knows, not only joined rooms.
	/// </summary>
	public void initRoomFlag()
	{
		List<Room> roomList = SYSmartFoxManager.Instance.SFS.RoomList;
		
		foreach( Room room in roomList )
		{
			SetRoomFlag(room);
		}
	}
	
	/// <summary>
	/// Sets one button's icon. War gives a null sprite name, and an unknown type changes nothing.
	/// </summary>
	private void setRoomFlag( ePointTpye pointType, int pointIndex , eTramType tramType )
	{
		switch ( pointType  )
		{
		case ePointTpye.Start:
			btuuonStartList[pointIndex].SetIcon( GetPointTpye( tramType ) );		
			break;
		case ePointTpye.Top :
			btuuonTopPointList[pointIndex].SetIcon( GetPointTpye( tramType ) );
			break;

		case ePointTpye.Middle :
			btuuonMiddlePointList[pointIndex].SetIcon( GetPointTpye( tramType ) );
			break;

		case ePointTpye.Bottom :
			btuuonBottomPointList[pointIndex].SetIcon( GetPointTpye( tramType ) );
			break;
		}
	}
	
	/// <summary>
	/// Rooms without room_idx are skipped. room_idx is parsed like a user position, so it must have
	/// the same "0"/"1"/"a-b" format.
	/// </summary>
	public void SetRoomFlag( Room room )
	{
		List<RoomVariable> varList = room.GetVariables();
		
		if ( room.ContainsVariable("room_idx") == false )
			return;
		
		string 	roomName 				= ((UserVariable)room.GetVariable("room_idx")).GetStringValue();
		
		ePointTpye      pointType	= ePointTpye.Start;
		int 			pointIndex 	= 0;
		convertStringToPosition( roomName, ref pointType, ref pointIndex );
		
		// No team_flag means no team holds the point, so it shows the neutral icon.
		if ( room.ContainsVariable("team_flag") == false )
		{
			setRoomFlag( pointType, pointIndex, eTramType.None );
			return;
		}
			
		
		int 			flag 				= ((UserVariable)room.GetVariable("team_flag")).GetIntValue();
		// Example: flag 1 gives TramB and the blue icon. Flag 2 gives War, which leaves the icon
		// unchanged and only re-lays the icons.
		eTramType tramType 	= (eTramType)( flag + 1 );
			

		
		if( tramType == eTramType.War )
		{
			updateAllPosition ();
			return;
		}
		
		setRoomFlag( pointType, pointIndex, tramType );
	}
	
	/// <summary>
	/// Records the user's point in that user's team dictionary, gathers that team's members
	/// standing on the same point in dictionary order, and offsets each icon by its slot i.
	/// </summary>
	private void SetUserPoint( User user,ePointTpye _pointType, int _pointIndex )
	{

		int   	teamCharacterIndex				= user.GetVariable ("team").GetIntValue ();
		string 	position 						= user.GetVariable ("position").GetStringValue ();
		
		
		// These locals are from the moved user's side: for an enemy user the two dictionaries
		// swap. The local enemyList hides the field of the same name.
		Dictionary<string,PlayerPoint> myList 		= allyList;
		Dictionary<string,PlayerPoint> enemyList 	= this.enemyList;
		
		if ( SYArenaLogicProcess.Instance.MyTeam != teamCharacterIndex )
		{
			myList 		= this.enemyList;
			enemyList 	= allyList;
		}

		myList[user.Name].pointType 	= _pointType;
		myList[user.Name].pointIndex 	= _pointIndex;
				
		List<string> cuList = new List<string>();
		
		foreach( var pair in myList )
		{
			if( _pointType == pair.Value.pointType && _pointIndex == pair.Value.pointIndex )
			{
				cuList.Add( pair.Key );
			}
		}

		Vector3 point = GetPoint( _pointType, _pointIndex );
		for ( int i = 0 ; i < cuList.Count ; ++i )
		{
			tk2dSprite 	tkSprite		= null;
			
			SYArenaCharacter character = null;
			
			if ( SYArenaLogicProcess.Instance.MyTeam == teamCharacterIndex )
			{
				character 		= SYArenaLogicProcess.Instance.findCharacter_Ally( cuList[i] );
				int index 		= character.Index-1;
				tkSprite 		= tk2dObj.spriteAllyList[index];
			}
			else
			{
				character 		= SYArenaLogicProcess.Instance.findCharacter_Enemy( cuList[i] );
				int index 		= character.Index;
				tkSprite 		= tk2dObj.spriteEnemyList[index];
			}
			
			// When the local player stands on this point, icons go to four slots around the
			// marker: i=0 (80,130), i=1 (-80,130), i=2 (80,50), i=3 (-80,50).
			if ( userPoint.pointType == _pointType && userPoint.pointIndex == _pointIndex )
			{
				tkSprite.transform.localPosition = point + new Vector3( i%2==0?80:-80, i<2?130f:50f );
			}
			else 
			{
				// Otherwise the layout follows the group size; for three users i=0..2 sit at x
				// -70, 0, 70 and y 60. Groups larger than five keep their old positions.
				switch ( cuList.Count )
				{
				case 1:
					tkSprite.transform.localPosition = point + new Vector3( 0, 30f );
					break;
				case 2:
					tkSprite.transform.localPosition = point + new Vector3( i==0?-35:35, 30f );
					break;
				case 3:
					tkSprite.transform.localPosition = point + new Vector3( -70+(i*70), 60f );
					break;
				case 4:
					tkSprite.transform.localPosition = point + new Vector3( i==0?-35:35, i<2?50f:-20f);
					break;
				case 5:
					tkSprite.transform.localPosition = point + new Vector3( i<2?i==0?-35:35:-70+(i*70), i<2?50f:-20f );
					break;
				}

			}
			
			string roomName = SYArenaLogicProcess.Instance.LobbyName + "_" + position;
			Room room = SYSmartFoxManager.Instance.SFS.GetRoomByName( roomName );			
			if ( room != null )
			{
				if ( room.ContainsVariable("team_flag") )
				{
				}
			}
		}
	}	
	
	/// <summary>
	/// Re-lays every user except the local one from each user's current "position" variable.
	/// </summary>
	private void updateAllPosition()
	{
		List<User> userList = SYSmartFoxManager.Instance.SFS.UserManager.GetUserList();
		foreach( User user in userList )
		{
			if( user.IsItMe ) continue;

			string 	position 						= user.GetVariable ("position").GetStringValue ();			
			
			ePointTpye 	pointType	= ePointTpye.Start;
			int 		pointIndex 	= 0;
			convertStringToPosition( position, ref pointType, ref pointIndex );
			
			SetUserPoint( user, pointType, pointIndex );
		}
	}


	//---------------------------------------------------------------------
	///							
	///							스킬 창 클릭		
	//---------------------------------------------------------------------
	private void OnOugiClick()
	{
	}

	//---------------------------------------------------------------------
	///							
	///							채팅창 토글 버튼		
	//---------------------------------------------------------------------
	private void OnChatClick()
	{
	}

	//---------------------------------------------------------------------
	///							
	///							전투 유저가 있다.		
	//---------------------------------------------------------------------
	private bool checkBattleUser( Room room )
	{
		// Any occupant on another team counts as a pending battle.
		foreach ( User user in room.UserList )
		{
			int teamCharacterIndex = user.GetVariable ("team").GetIntValue ();
			if( teamCharacterIndex != SYArenaLogicProcess.Instance.MyTeam )
			{
				return true;
			}
		}

		return false;
	}

	//---------------------------------------------------------------------
	///							
	///							전투 몬스터	가 있다.
	//---------------------------------------------------------------------
	private bool checkBattleMonster( Room room )
	{
		// Room variables whose names start with "monster" hold an SFSObject with "hp". Any monster
		// with hp above 0 counts, and names shorter than 7 are skipped so Substring cannot throw.
		List<RoomVariable> roomVariables = room.GetVariables();

		foreach ( RoomVariable roomVar in roomVariables )
		{
			if( roomVar.Name.Length < 7 ) 					continue;
			if( roomVar.Name.Substring(0, 7).Equals("monster") == false ) 	continue;
			
			SFSObject  obj	  = (SFSObject)roomVar.GetSFSObjectValue();
			int		  nHp	  = obj.GetInt ("hp");
			
			if( nHp > 0 )
			{
				return true;
			}
		}
		
		return false;
	}
	
	//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///////				이벤트 			//////////////////////////	
	private void responseJoinRoom(BaseEvent evt)
	{
		// After joining a point's room: an enemy there starts battle, and living monsters start
		// battle only once the room has a non-empty master.
		Room room		  = (Room)	evt.Params["room"];
		User user  		  = SYArenaLogicProcess.Instance.MyUser;
		
		// 전투가 남았으면
		if( checkBattleUser( room ) )
		{
			SYSceneManager.Instance.replaceLayer( Layer_Index.Arena );
		}
		else
		{
			if ( checkBattleMonster( room ) )
			{
				if ( room.ContainsVariable("master") )
				{
					string master = ((UserVariable)room.GetVariable("master")).GetStringValue();
					if( master.Length > 0 )
					{
						SYSceneManager.Instance.replaceLayer( Layer_Index.Arena );
					}
				}
			}
			else
			{
				// With no enemies or living monsters, the point is claimed by writing this team
				// into team_flag, which is also written when the room has no team_flag yet.
				bool hasFlag = room.ContainsVariable("team_flag");
				int flag = hasFlag ? ((UserVariable)room.GetVariable("team_flag")).GetIntValue() : 0;
				
				if( hasFlag == false || flag != SYArenaLogicProcess.Instance.MyTeam )
				{
					List<RoomVariable> roomVars = new List<RoomVariable>();
					roomVars.Add( new SFSRoomVariable("team_flag", SYArenaLogicProcess.Instance.MyTeam) );
					SYSmartFoxManager.Instance.SFS.Send(new SetRoomVariablesRequest(roomVars));
				}
			}
		}
	}
	
	private void responseAddUser(BaseEvent evt)
	{
		// Any user from another team entering a joined room switches to the Arena battle layer.
		Room room		  = (Room)	evt.Params["room"];
		User user  		  = (User) 	evt.Params["user"];
		
		
		bool isEnemy = false;
		
		// 팀 체크
		int teamCharacterIndex = user.GetVariable ("team").GetIntValue ();
		if( teamCharacterIndex != SYArenaLogicProcess.Instance.MyTeam )
		{
			isEnemy = true;
		}

		
		if( isEnemy )
		{
			SYSceneManager.Instance.replaceLayer( Layer_Index.Arena );
		}
	}
	
	private void responseCountRoom(BaseEvent evt)
	{
		Room room		  = (Room)	evt.Params["room"];		
	}

	private void responseRemoveUser(BaseEvent evt)
	{
	}

	
	private void responseDisConnect(BaseEvent evt)
	{
		// Leaves this layer before showing the server-text message popup.
		SYSceneManager.Instance.popLayer();

		PopupCommon popup = PopupCommon.show ();
		popup.setMessage( Define.GetSYServerText(97003) );
		popup.addDoneButton ( Define.GetSYServerText(30206), null );
	}

	private void responseUserVars(BaseEvent evt)
	{
		// Only "position" changes act here. For the local user this is where the loading started
		// in MoveButton ends.
		ArrayList changedVs = (ArrayList)evt.Params["changedVars"];
		User user           = (User) evt.Params["user"];

		if ( changedVs.Contains("position") )
		{
			MoveDone ( user );
			
			if( user.IsItMe )
			{
				SYLoadingManager.Instance.endLoading ();
			}
		}
		
		if ( changedVs.Contains("hp") )
		{
		}
	}
	
	private void responseRoomVars(BaseEvent evt)
	{
		// A team_flag change redraws that point's icon. A master set later in a joined room with
		// living monsters starts battle, as responseJoinRoom does at join time.
		ArrayList changedVs	= (ArrayList)evt.Params["changedVars"];
		Room room           = (Room) evt.Params["room"];
		
		if ( changedVs.Contains("team_flag") )
		{
			SetRoomFlag( room );
		}
		
		if ( changedVs.Contains("master") && room.IsJoined && room.ContainsVariable("master") )
		{
			if( ((UserVariable)room.GetVariable("master")).GetStringValue().Length > 0 && checkBattleMonster( room ) )
			{
				SYSceneManager.Instance.replaceLayer( Layer_Index.Arena );
			}
		}
	}
	
	private void responseExtension(BaseEvent evt)
	{	
		// "GameStart" builds the map, and "Result" passes the "result" string to showResult. Other
		// commands are ignored.
		string cmd = (string)evt.Params ["cmd"];

		switch (cmd)
		{
		case "GameStart" :
			{
				startGame();
			}
			break;
		case "GameEnd" :
			break;
		case "Result":
			{
				SFSObject data = (SFSObject)evt.Params["params"];
				
				string result = data.GetUtfString("result");
				SYArenaLogicProcess.Instance.showResult( result );
			}
			break;
		default :
			return;
		}
	}
}
