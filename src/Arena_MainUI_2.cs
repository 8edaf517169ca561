/*
 * Drives the arena world-map screen: it lays out clickable point buttons over the map sprites,
 * shows HUD panels for the player and teammates, and places head icons of other players on the
 * points they occupy. init subscribes to SmartFox events and starts a loading screen, and
 * startGame runs at once or on the GameStart extension command to fill the ally and enemy tables
 * and end loading. A move is sent as a change to the own "position" user variable, and the echoed
 * change calls MoveDone, which joins or leaves the point's room and redraws positions. Room joins,
 * user arrivals and room variable changes decide when to switch to the Arena battle layer and
 * which team flag each point shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;

public class Arena_MainUI_2 : SYLayer
{
    /// <summary>
    /// Map point families; convertStringToPosition maps position prefix "0" to Top, "1" to Bottom
    /// and "2" to Middle, while "0" and "1" alone are the two Start points.
    /// </summary>
    public enum ePointTpye
    {
        None = 0,
        Start,
        Top,
        Middle,
        Bottom
    }

    /// <summary>
    /// Team ownership of a point; SetRoomFlag derives it as team_flag + 1, so team 0 is TramR, team
    /// 1 is TramB and 2 is War, while None means no flag.
    /// </summary>
    public enum eTramType
    {
        None = 0,
        TramR,
        TramB,
        War
    }
    
    /// <summary>
    /// HUD panel for the local player; the sliders take fractions of maximum (0 to 1), not raw stat
    /// values.
    /// </summary>
    [Serializable]
    public class ArenaUserInfo
    {
        public UISprite spriteArenaFrame;
        public UITexture texturePlayerHead;
        public UISlider sliderHp;
        public UISlider sliderSp;
        public UISlider sliderMp;

        public void SetTeame(bool _tramR)
        {
            spriteArenaFrame.spriteName = _tramR ? "arena_frame_R" : "arena_frame_B";
            spriteArenaFrame.MakePixelPerfect();
        }

        public void SetCharaInfo(string _charaId, string _jobId)
        {
            // A full 1.0 on every bar, for when no stat values are known yet.
            SetCharaInfo(_charaId, _jobId, 1.0f, 1.0f, 1.0f);
        }

        public void SetCharaInfo(string _charaId, string _jobId, float _hp, float _mp, float _sp)
        {
            texturePlayerHead.gameObject.SetActive(true);
            texturePlayerHead.mainTexture = DefineIcon.GetCharacterHeadIcon(_charaId, _jobId);
            SetHpMp(_hp, _mp);
            SetSp(_sp);
        }

        public void SetHpMp(float _hp, float _mp)
        {
            SetHp(_hp);
            SetMp(_mp);
        }

        public void SetHp(float _hp)
        {
            sliderHp.value = _hp;
        }

        public void SetMp(float _mp)
        {
            sliderMp.value = _mp;
        }

        public void SetSp(float _sp)
        {
            sliderSp.value = _sp;
        }
    }
	
	/// <summary>
	/// Panel for a teammate, slotted by the teammate's Index - 1; it remembers the player and
	/// character ids so findUserInfo can look a panel up by player id.
	/// </summary>
	[Serializable]
    public class ArenaPlayerInfo
    {
        public UISprite spriteArenaFrame;
        public UILabel labelPlayerName;
        public UITexture texturePlayerHead;
        public UISlider sliderHp;
        public UISlider sliderMp;
        /// <summary>
        /// Stays empty until SetCharaInfo runs, so an unused slot matches no real player id in
        /// findUserInfo.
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

        public void SetTeame(bool _tramR)
        {
            spriteArenaFrame.spriteName = _tramR ? "arena_frame_R" : "arena_frame_B";
            spriteArenaFrame.MakePixelPerfect();
        }

        public void SetCharaInfo(string _playrtId, string _playerName, string _charaId, string _jobId)
        {
            SetCharaInfo(_playrtId, _playerName, _charaId, _jobId, 1.0f, 1.0f);
        }

        public void SetCharaInfo(string _playrtId, string _playerName, string _charaId, string _jobId, float _hp,
            float _mp)
        {
            playerId = _playrtId;
            charaId = _charaId;
            labelPlayerName.text = _playerName;
            texturePlayerHead.gameObject.SetActive(true);
            texturePlayerHead.mainTexture = DefineIcon.GetCharacterHeadIcon(_charaId, _jobId);
            SetHpMp(_hp, _mp);
        }

        public void SetHpMp(float _hp, float _mp)
        {
            SetHp(_hp);
            SetMp(_mp);
        }

        public void SetHp(float _hp)
        {
            sliderHp.value = _hp;
        }

        public void SetMp(float _mp)
        {
            sliderMp.value = _mp;
        }
    }

    public ScrollMap scrollMap;
    public UILabel labelTeamR;
    public UILabel labelTeamB;
    public UILabel labelArenaTime;
    public ArenaUserInfo userInfo;
    public List<ArenaPlayerInfo> playerInfoList = new List<ArenaPlayerInfo>();
    /// <summary>
    /// Buttons laid over the map; index 0 and 1 of the start list match positions "0" and "1", and
    /// the lane lists are indexed by the number after the dash.
    /// </summary>
    public List<ItemArenaButton> btuuonStartList = new List<ItemArenaButton>();
    public List<ItemArenaButton> btuuonTopPointList = new List<ItemArenaButton>();
    public List<ItemArenaButton> btuuonMiddlePointList = new List<ItemArenaButton>();
    public List<ItemArenaButton> btuuonBottomPointList = new List<ItemArenaButton>();

    /// <summary>
    /// A point on the map as family plus index, the parsed form of a position string such as "2-4".
    /// </summary>
    public class PlayerPoint
    {
        public ePointTpye pointType;
        public int pointIndex;
    }

    private Arena_MainUI_tk2d_1 tk2dObj;
    /// <summary>
    /// Where the local player stands; SetUserPoint(User, ...) compares it with each group's point
    /// to choose the crowded layout.
    /// </summary>
    private PlayerPoint userPoint = new PlayerPoint();
    /// <summary>
    /// Keyed by user name, filled in startGame; SetUserPoint(User, ...) needs the name to be
    /// present, as the dictionary indexer throws for a missing key.
    /// </summary>
    private Dictionary<string, PlayerPoint> allyList = new Dictionary<string, PlayerPoint>();
    private Dictionary<string, PlayerPoint> enemyList = new Dictionary<string, PlayerPoint>();

    /// <summary>
    /// Adjacency graph of the map: each key is a position string and its list holds the positions
    /// reachable in one move. Top ("0-n") runs from start "0" through 0-0..0-14 to start "1";
    /// bottom ("1-n") and middle ("2-n") run the same way and are cross-linked, such as 1-1 with
    /// 2-0 and 1-8 with 2-5.
    /// </summary>
    private Dictionary<string, List<string>> m_MoveList = new Dictionary<string, List<string>>()
    {
        // 시작
        {"0", new List<string>() {"0-0", "1-0", "2-0"}},
        {"1", new List<string>() {"0-14", "1-9", "2-5"}},

        // 위
        {"0-0", new List<string>() {"0", "0-1"}},
        {"0-1", new List<string>() {"0-0", "0-2"}},
        {"0-2", new List<string>() {"0-1", "0-3"}},
        {"0-3", new List<string>() {"0-2", "0-4"}},
        {"0-4", new List<string>() {"0-3", "0-5"}},
        {"0-5", new List<string>() {"0-4", "0-6"}},
        {"0-6", new List<string>() {"0-5", "0-7"}},
        {"0-7", new List<string>() {"0-6", "0-8"}},
        {"0-8", new List<string>() {"0-7", "0-9"}},
        {"0-9", new List<string>() {"0-8", "0-10"}},
        {"0-10", new List<string>() {"0-9", "0-11"}},
        {"0-11", new List<string>() {"0-10", "0-12"}},
        {"0-12", new List<string>() {"0-11", "0-13"}},
        {"0-13", new List<string>() {"0-12", "0-14"}},
        {"0-14", new List<string>() {"0-13", "1"}},

        // 아래
        {"1-0", new List<string>() {"0", "1-1"}},
        {"1-1", new List<string>() {"1-0", "1-2", "2-0"}},
        {"1-2", new List<string>() {"1-1", "1-3", "2-1"}},
        {"1-3", new List<string>() {"1-2", "1-4", "2-2"}},
        {"1-4", new List<string>() {"1-3", "1-5"}},
        {"1-5", new List<string>() {"1-4", "1-6"}},
        {"1-6", new List<string>() {"1-5", "1-7", "2-3"}},
        {"1-7", new List<string>() {"1-6", "1-8", "2-4"}},
        {"1-8", new List<string>() {"1-7", "1-9", "2-5"}},
        {"1-9", new List<string>() {"1-8", "1"}},

        // 중간
        {"2-0", new List<string>() {"0", "2-1", "1-1"}},
        {"2-1", new List<string>() {"2-0", "2-2", "1-2"}},
        {"2-2", new List<string>() {"2-1", "2-3", "1-3"}},
        {"2-3", new List<string>() {"2-2", "2-4", "1-6"}},
        {"2-4", new List<string>() {"2-3", "2-5", "1-7"}},
        {"2-5", new List<string>() {"2-4", "1", "1-8"}}
    };

    /// <summary>
    /// Own position before the latest move request, read by MoveDone to choose how to join the next
    /// room.
    /// </summary>
    private string m_lastPosition = string.Empty;

    public override void init(Dictionary<string, object> _dic)
    {
        // The tk2d map object arrives through the init dictionary under "tk2dObj"; all button
        // placement below reads sprite positions from it.
        tk2dObj = ((GameObject)_dic["tk2dObj"]).GetComponent<Arena_MainUI_tk2d_1>();
        
        //시작
        initButton(btuuonStartList[0], tk2dObj.spriteStart1.gameObject, eTramType.TramR);
        initButton(btuuonStartList[1], tk2dObj.spriteStart2.gameObject, eTramType.TramB);
        
        //상
        for (int i = 0; i < btuuonTopPointList.Count; i++)
            initButton(btuuonTopPointList[i], tk2dObj.sptireTopPointList[i].gameObject, eTramType.None);
        //중
        for (int i = 0; i < btuuonMiddlePointList.Count; i++)
            initButton(btuuonMiddlePointList[i], tk2dObj.sptireMiddlePointList[i].gameObject, eTramType.None);
        //하
        for (int i = 0; i < btuuonBottomPointList.Count; i++)
            initButton(btuuonBottomPointList[i], tk2dObj.sptireBottomPointList[i].gameObject, eTramType.None);

        // Scrolling starts at the origin, before SetUserPoint recenters it on the player.
        scrollMap.init(Vector3.zero, tk2dObj.scrollMap);

        // Clearing first drops handlers left by an earlier screen, so each SmartFox event reaches
        // only the handlers added below.
        SYSmartFoxManager.Instance.clearEvent();
        SYSmartFoxManager.Instance.addUserEvent += responseAddUser;
        SYSmartFoxManager.Instance.joinRoomEvent += responseJoinRoom;
        SYSmartFoxManager.Instance.removeUserEvent += responseRemoveUser;
        SYSmartFoxManager.Instance.extensionEvent += responseExtension;
        SYSmartFoxManager.Instance.varsUserEvent += responseUserVars;
        SYSmartFoxManager.Instance.varsRoomEvent += responseRoomVars;
        SYSmartFoxManager.Instance.disconnectEvent += responseDisConnect;
        SYSmartFoxManager.Instance.countRoomEvent += responseCountRoom;

        // The loading screen stays up until startGame ends it, which may wait for the GameStart
        // extension command.
        SYLoadingManager.Instance.startLoading();

        User user = SYArenaLogicProcess.Instance.MyUser;
        string characterid = user.GetVariable("characterid").GetStringValue();
        string job = user.GetVariable("job").GetStringValue();
        int level = user.GetVariable("level").GetIntValue();
        tk2dObj.userScript.initUI(characterid, job, level, SYGameDataManager.Instance.CharacterInfo);

        updateMyUserInfo();

        // If the game has not started yet, startGame is instead run by responseExtension on
        // "GameStart".
        if (SYArenaLogicProcess.Instance.IsStartGame)
            startGame();
    }

    void startGame()
    {
        // startGame can also be called when the game is already running (from init), and the world
        // map is only started when it is not.
        if (SYArenaLogicProcess.Instance.IsStartGame == false)
            SYArenaLogicProcess.Instance.startAreaWorldMap();

        // The ally list includes the local player, who has no panel or map icon and is skipped;
        // ally slots use Index - 1, so Index 1 fills slot 0.
        foreach (SYArenaCharacter ch in SYArenaLogicProcess.Instance.CharacterList_Ally)
        {
            if (ch.IsItMe)
                continue;

            updateUserInfo(ch);

            allyList[ch.Name] = new PlayerPoint();

            tk2dSpriteFromTexture texture = tk2dObj.textureAllyList[ch.Index - 1];
            tk2dSpriteCollectionSize size = new tk2dSpriteCollectionSize();
            size.pixelsPerMeter = 1;
            texture.Create(size, DefineIcon.GetCharacterHeadIcon(ch.CharacterID, ch.Job),
                tk2dBaseSprite.Anchor.MiddleCenter);

            texture.gameObject.SetActive(true);
        }

        // Enemy icons are indexed by Index directly, with no offset, unlike allies.
        foreach (SYArenaCharacter ch in SYArenaLogicProcess.Instance.CharacterList_Enemy)
        {
            enemyList[ch.Name] = new PlayerPoint();

            tk2dSpriteFromTexture texture = tk2dObj.textureEnemyList[ch.Index];
            tk2dSpriteCollectionSize size = new tk2dSpriteCollectionSize();
            size.pixelsPerMeter = 1;
            texture.Create(size, DefineIcon.GetCharacterHeadIcon(ch.CharacterID, ch.Job),
                tk2dBaseSprite.Anchor.MiddleCenter);

            texture.gameObject.SetActive(true);
        }

        // Team 0 gets red frames and any other team blue ones.
        SetArenaTeam(SYArenaLogicProcess.Instance.MyTeam == 0);

        // 초기화
        List<User> list = SYSmartFoxManager.Instance.SFS.UserManager.GetUserList();
        foreach (User u in list)
            MoveDone(u);

        initRoomFlag();

        SYLoadingManager.Instance.endLoading();
    }

    /// <summary>
    /// Puts a UI button exactly over its map sprite and gives it the icon of the given team.
    /// </summary>
    void initButton(ItemArenaButton _button, GameObject _obj, eTramType _tramType)
    {
        _button.init(_obj);
        _button.transform.localPosition = _obj.transform.localPosition;
        _button.SetIcon(GetPointTpye(_tramType));
    }

    public void SetArenaTeam(bool _tramR)
    {
        userInfo.SetTeame(_tramR);

        for (int n = 0; n < playerInfoList.Count; n++)
        {
            playerInfoList[n].SetTeame(_tramR);
        }
    }

    /// <summary>
    /// Reads raw stats from the own user variables and hands fractions to the HUD; for example hp
    /// 350 of hp_max 500 gives 0.7. Division is in float, so a zero maximum yields NaN or Infinity
    /// rather than an exception.
    /// </summary>
    void updateMyUserInfo()
    {
        User u = SYArenaLogicProcess.Instance.MyUser;

        int team = u.GetVariable("team").GetIntValue();
        string characterid = u.GetVariable("characterid").GetStringValue();
        string job = u.GetVariable("job").GetStringValue();
        int level = u.GetVariable("level").GetIntValue();
        int hp = u.GetVariable("hp").GetIntValue();
        int hp_max = u.GetVariable("hp_max").GetIntValue();
        int sp = u.GetVariable("sp").GetIntValue();
        int sp_max = u.GetVariable("sp_max").GetIntValue();
        int mp = u.GetVariable("mp").GetIntValue();
        int mp_max = u.GetVariable("mp_max").GetIntValue();

        float u_hp = hp / (float) hp_max;
        float u_sp = sp / (float) sp_max;
        float u_mp = mp / (float) mp_max;

        userInfo.SetCharaInfo(characterid, job, u_hp, u_mp, u_sp);
    }
    
    /// <summary>
    /// Teammate panels are slotted by Index - 1, the same offset as the ally map icons.
    /// </summary>
    void updateUserInfo(SYArenaCharacter character)
    {
        if (character.IsItMe)
            return;
            
        ArenaPlayerInfo playerInfo = playerInfoList[character.Index - 1];

        float u_hp = character.HP / (float) character.MaxHP;
        float u_mp = character.MP / (float) character.MaxMP;
        
        playerInfo.SetCharaInfo(character.Name, character.Nickname, character.CharacterID, character.Job, u_hp, u_mp);
    }

    /// <summary>
    /// Linear search by player id; returns null when no panel holds that id.
    /// </summary>
    ArenaPlayerInfo findUserInfo(string userid)
    {
        foreach (ArenaPlayerInfo info in playerInfoList)
            if (info.getPlayerId.Equals(userid))
                return info;

        return null;
    }

    /// <summary>
    /// Maps a team to a button icon name; War and any other value give null.
    /// </summary>
    string GetPointTpye(eTramType _tramType)
    {
        switch (_tramType)
        {
            case eTramType.None:
                return "my_G";
            case eTramType.TramR:
                return "my_R";
            case eTramType.TramB:
                return "my_B";
            default:
                return null;
        }
    }

    /// <summary>
    /// A move is allowed only to a neighbour of the current position in m_MoveList. Standing on
    /// "1-3", for example, allows "1-2", "1-4" and "2-2". A current position that is not a key
    /// makes the indexer throw.
    /// </summary>
    bool checkPossibleMove(string strPosition)
    {
        User user = SYArenaLogicProcess.Instance.MyUser;
        string strMyPosition = user.GetVariable("position").GetStringValue();

        List<string> moveList = m_MoveList[strMyPosition];
        if (moveList.Contains(strPosition))
            return true;

        return false;
    }

    // ● 이동 버튼 _ button.cs
    public void MoveButton(string strPosition)
    {
        User user = SYArenaLogicProcess.Instance.MyUser;
        // While the revival cooldown is above zero, only a message with the remaining seconds is
        // shown and nothing is sent.
        int cool_time = user.GetVariable("cooltime_for_revival").GetIntValue();
        if (cool_time > 0)
        {
            PopupCommon pu = PopupCommon.show();
            pu.setMessage("wait revival (" + cool_time + "sec)");
            pu.addDoneButton("ok", null);
            return;
        }
        
        if (checkPossibleMove(strPosition) == false)
            return;

        // Loading is ended in responseUserVars when the server echoes the own position change
        // back.
        SYLoadingManager.Instance.startLoading();
        m_lastPosition = SYArenaLogicProcess.Instance.MyUser.GetVariable("position").GetStringValue();
        // 포지션 저장...
        List<UserVariable> userVars = new List<UserVariable>();
        userVars.Add(new SFSUserVariable("position", strPosition));
        SYSmartFoxManager.Instance.SFS.Send(new SetUserVariablesRequest(userVars));
    }

    // ● 이동이 끝났을 때 호출
    void MoveDone(User user)
    {
        string strPosition = user.GetVariable("position").GetStringValue();

        if (user.IsItMe)
        {
            // 방이동
            Room lastRoom = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;

            // Lane positions always contain a dash and are longer than one character, so length
            // separates them from start points.
            if (strPosition.Length > 1)
            {
                string strNewRoom = SYArenaLogicProcess.Instance.LobbyName + "_" + strPosition;
                if (lastRoom.Name.Equals(strNewRoom) == false)
                {
                    // Coming from another lane point uses the plain join; coming from a start
                    // point uses the form with a null password and -1 as the room to leave.
                    if (m_lastPosition.Length > 1)
                        SYSmartFoxManager.Instance.SFS.Send(new JoinRoomRequest(strNewRoom));
                    else
                        SYSmartFoxManager.Instance.SFS.Send(new JoinRoomRequest(strNewRoom, null, -1));
                }
            }
            else
            {
                // At a start point the last joined room is left, but only while more than one room
                // is joined.
                if (SYSmartFoxManager.Instance.SFS.JoinedRooms.Count > 1)
                    SYSmartFoxManager.Instance.SFS.Send(new LeaveRoomRequest());
            }
        }

        ePointTpye pointType = ePointTpye.Start;
        int pointIndex = 0;

        // Callers preset Start and 0, which remain if the prefix is not 0, 1 or 2.
        convertStringToPosition(strPosition, ref pointType, ref pointIndex);
        if (user.IsItMe)
        {
            SetUserPoint(pointType, pointIndex);
        }
        else
        {
            updateAllPosition();
        }
    }

    /// <summary>
    /// Parses a position string into family and index: "0" or "1" give Start with that index, and
    /// "a-b" gives index b with the family chosen by a, so "2-4" is Middle 4.
    /// </summary>
    void convertStringToPosition(string position, ref ePointTpye pointType, ref int pointIndex)
    {
        switch (position)
        {
            case "0":
            case "1":
                pointType = ePointTpye.Start;
                pointIndex = int.Parse(position);
                break;
            default:
                string[] _split = position.Split("-".ToCharArray());
                pointIndex = int.Parse(_split[1]);
                switch (_split[0])
                {
                    case "0":
                        pointType = ePointTpye.Top;
                        break;
                    case "1":
                        pointType = ePointTpye.Bottom;
                        break;
                    case "2":
                        pointType = ePointTpye.Middle;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Moves the own avatar to the point's button position and scrolls the map there, then redraws
    /// everyone else, since the crowded layout depends on where the player stands.
    /// </summary>
    void SetUserPoint(ePointTpye _pointTpye, int _pointIndex)
    {
        userPoint.pointType = _pointTpye;
        userPoint.pointIndex = _pointIndex;

        Vector3 localPosition = GetPoint(_pointTpye, _pointIndex);
        tk2dObj.userScript.transform.localPosition = localPosition;

        scrollMap.SetPoint(localPosition);
        updateAllPosition();
    }

    /// <summary>
    /// Screen position of a point is taken from its button, which initButton placed over the
    /// matching map sprite.
    /// </summary>
    Vector3 GetPoint(ePointTpye _pointTpye, int _pointIndex)
    {
        switch (_pointTpye)
        {
            case ePointTpye.Start:
                return btuuonStartList[_pointIndex].getLocalPosition;
            case ePointTpye.Top:
                return btuuonTopPointList[_pointIndex].getLocalPosition;
            case ePointTpye.Middle:
                return btuuonMiddlePointList[_pointIndex].getLocalPosition;
            case ePointTpye.Bottom:
                return btuuonBottomPointList[_pointIndex].getLocalPosition;
            default:
                return Vector3.zero;
        }
    }

    public void initRoomFlag()
    {
        List<Room> roomList = SYSmartFoxManager.Instance.SFS.RoomList;
        foreach (Room room in roomList)
        {
            SetRoomFlag(room);
        }
    }

    /// <summary>
    /// Sets the icon of the point's button; a War team would give a null icon name, which
    /// SetRoomFlag avoids by not calling this for War.
    /// </summary>
    void setRoomFlag(ePointTpye pointType, int pointIndex, eTramType tramType)
    {
        switch (pointType)
        {
            case ePointTpye.Start:
                btuuonStartList[pointIndex].SetIcon(GetPointTpye(tramType));
                break;
            case ePointTpye.Top:
                btuuonTopPointList[pointIndex].SetIcon(GetPointTpye(tramType));
                break;
            case ePointTpye.Middle:
                btuuonMiddlePointList[pointIndex].SetIcon(GetPointTpye(tramType));
                break;
            case ePointTpye.Bottom:
                btuuonBottomPointList[pointIndex].SetIcon(GetPointTpye(tramType));
                break;
        }
    }

    /// <summary>
    /// Reads which point a room stands for from its "room_idx" variable and shows its owner. Rooms
    /// without room_idx are ignored, and rooms without team_flag show the neutral icon.
    /// </summary>
    public void SetRoomFlag(Room room)
    {
        List<RoomVariable> roomVariables = room.GetVariables();
        if (room.ContainsVariable("room_idx") == false)
            return;

        string idx = ((UserVariable) room.GetVariable("room_idx")).GetStringValue();
        ePointTpye pointType = ePointTpye.Start;
        int pointIndex = 0;

        convertStringToPosition(idx, ref pointType, ref pointIndex);

        if (room.ContainsVariable("team_flag") == false)
        {
            setRoomFlag(pointType, pointIndex, eTramType.None);
            return;
        }

        int iTeamFlag = ((UserVariable) room.GetVariable("team_flag")).GetIntValue();
        // For example team_flag 1 gives TramB and the blue icon, while team_flag 2 gives War,
        // which keeps the current icon and only redraws the players.
        eTramType tramType = (eTramType) (iTeamFlag + 1);
        if (tramType == eTramType.War)
        {
            updateAllPosition();
        }
        else
        {
            setRoomFlag(pointType, pointIndex, tramType);
        }
    }

    /// <summary>
    /// Places the map icons of one team's players on one point. It records the user's new point in
    /// the ally or enemy table, then repositions every member of that table standing on the same
    /// point, so the group is redrawn together.
    /// </summary>
    void SetUserPoint(User user, ePointTpye _pointType, int _pointIndex)
    {
        int team = user.GetVariable("team").GetIntValue();

        Dictionary<string, PlayerPoint> allyListTemp = allyList;
        if (SYArenaLogicProcess.Instance.MyTeam != team)
        {
            allyListTemp = enemyList;
        }

        allyListTemp[user.Name].pointType = _pointType;
        allyListTemp[user.Name].pointIndex = _pointIndex;

        List<string> tempList = new List<string>();
        foreach (KeyValuePair<string, PlayerPoint> point in allyListTemp)
        {
            if (_pointType == point.Value.pointType && _pointIndex == point.Value.pointIndex)
                tempList.Add(point.Key);
        }

        Vector3 pointPosition = GetPoint(_pointType, _pointIndex);

        for (int n = 0; n < tempList.Count; n++)
        {
            tk2dSpriteFromTexture texture;

            // Ally icons use Index - 1 and enemy icons Index, matching how startGame filled them.
            if (SYArenaLogicProcess.Instance.MyTeam == team)
            {
                SYArenaCharacter character = SYArenaLogicProcess.Instance.findCharacter_Ally(tempList[n]);
                int index = character.Index - 1;
                texture = tk2dObj.textureAllyList[index];
            }
            else
            {
                SYArenaCharacter character = SYArenaLogicProcess.Instance.findCharacter_Enemy(tempList[n]);
                int index = character.Index;
                texture = tk2dObj.textureEnemyList[index];
            }

            // When the player's own avatar is on the same point, icons fill two columns around it:
            // n 0 to 3 go to (80,130), (-80,130), (80,50) and (-80,50).
            if (userPoint.pointType == _pointType && userPoint.pointIndex == _pointIndex)
            {
                // 내가 있으면 + 위치
                texture.transform.localPosition = pointPosition + new Vector3(0 == n % 2 ? 80 : -80, n < 2 ? 130 : 50);
            }
            else
            {
                // Layouts for one to five icons; for three, x is -70 + n * 70, giving -70, 0 and
                // 70. With more than five no case matches and the icons keep their old positions.
                switch (tempList.Count)
                {
                    case 1:
                        texture.transform.localPosition = pointPosition + new Vector3(0, 30);
                        break;
                    case 2:
                        texture.transform.localPosition = pointPosition + new Vector3(0 == n ? -35 : 35, 30);
                        break;
                    case 3:
                        texture.transform.localPosition = pointPosition + new Vector3(-70 + n * 70, 60);
                        break;
                    case 4:
                        texture.transform.localPosition = pointPosition + new Vector3(0 == n % 2 ? -35 : 35, 0 == n / 2 ? 50 : -20);
                        break;
                    case 5:
                        texture.transform.localPosition = pointPosition + new Vector3(n < 2 ? (0 == n ? -35 : 35) : -70 + n * 70, n < 2 ? 50 : -20);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Redraws every other user from their current position variable; the local player is handled
    /// by SetUserPoint(type, index) instead.
    /// </summary>
    void updateAllPosition()
    {
        List<User> list = SYSmartFoxManager.Instance.SFS.UserManager.GetUserList();
        foreach (User user in list)
        {
            if (user.IsItMe)
                continue;

            string position = user.GetVariable("position").GetStringValue();

            ePointTpye pointType = ePointTpye.Start;
            int pointIndex = 0;

            convertStringToPosition(position, ref pointType, ref pointIndex);
            SetUserPoint(user, pointType, pointIndex);
        }
    }

    void OnOugiClick()
    {
    }

    /// <summary>
    /// Toggles the arena chat popup: closes it when it is the current popup, otherwise opens it.
    /// </summary>
    void OnChatClick()
    {
        if (SYPopupManager.Instance.NowPopupIndex == Popup_Index.ArenaChat)
            SYPopupManager.Instance.close();
        else
            SYPopupManager.Instance.pushPopup(Popup_Index.ArenaChat);
    }

    /// <summary>
    /// True when any user in the room has a team other than the player's, meaning an enemy shares
    /// the point.
    /// </summary>
    bool checkBattleUser(Room room)
    {
        foreach (User user in room.UserList)
        {
            int team = user.GetVariable("team").GetIntValue();
            if (team != SYArenaLogicProcess.Instance.MyTeam)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Room variables whose names begin with "monster" hold an object with an "hp" field; any with
    /// hp above zero counts as a live monster. The length test keeps Substring from throwing on
    /// shorter names.
    /// </summary>
    bool checkBattleMonster(Room room)
    {
        List<RoomVariable> roomVariables = room.GetVariables();
        foreach (RoomVariable roomVariable in roomVariables)
        {
            if (roomVariable.Name.Length >= 7 && roomVariable.Name.Substring(0, 7).Equals("monster"))
            {
                SFSObject monster = (SFSObject) roomVariable.GetSFSObjectValue();
                int hp = monster.GetInt("hp");
                if (hp > 0)
                    return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// After joining a point's room the checks go in order: an enemy player starts a battle at
    /// once, a live monster starts one only when the room has a non-empty master, and otherwise the
    /// room is claimed for the player's team.
    /// </summary>
    void responseJoinRoom(BaseEvent evt)
    {
        Room room = (Room) evt.Params["room"];
        User user = SYArenaLogicProcess.Instance.MyUser;
        
        if (checkBattleUser(room))
        {
            SYSceneManager.Instance.replaceLayer(Layer_Index.Arena);
        }
        else if (checkBattleMonster(room))
        {
            if (room.ContainsVariable("master"))
            {
                string v = ((UserVariable) room.GetVariable("master")).GetStringValue();
                if (v.Length > 0)
                {
                    SYSceneManager.Instance.replaceLayer(Layer_Index.Arena);
                }
            }
        }
        else
        {
            // A room without a team_flag variable is neutral and is claimed as well.
            if (room.ContainsVariable("team_flag") == false ||
                ((UserVariable) room.GetVariable("team_flag")).GetIntValue() != SYArenaLogicProcess.Instance.MyTeam)
            {
                List<RoomVariable> roomVars = new List<RoomVariable>();
                roomVars.Add(new SFSRoomVariable("team_flag", SYArenaLogicProcess.Instance.MyTeam));
                SYSmartFoxManager.Instance.SFS.Send(new SetRoomVariablesRequest(roomVars));
            }
        }
    }

    /// <summary>
    /// Any user arriving in a joined room from another team switches to the Arena battle layer.
    /// </summary>
    void responseAddUser(BaseEvent evt)
    {
        Room room = (Room) evt.Params["room"];
        User user = (User) evt.Params["user"];

        bool bBattle = false;
        int team = user.GetVariable("team").GetIntValue();
        if (team != SYArenaLogicProcess.Instance.MyTeam)
            bBattle = true;

        if (bBattle)
            SYSceneManager.Instance.replaceLayer(Layer_Index.Arena);
    }
    
    void responseCountRoom(BaseEvent evt)
    {
        Room room = (Room) evt.Params["room"];
    }

    void responseRemoveUser(BaseEvent evt)
    {
    }

    /// <summary>
    /// On disconnect the screen is closed and a message built from server text ids is shown.
    /// </summary>
    void responseDisConnect(BaseEvent evt)
    {
        SYSceneManager.Instance.popLayer();

        PopupCommon pu = PopupCommon.show();
        pu.setMessage(Define.GetSYServerText(97003));
        pu.addDoneButton(Define.GetSYServerText(35113), null);
    }

    void responseUserVars(BaseEvent evt)
    {
        // Only a change of "position" matters here; it is the echo of MoveButton's request or
        // another player's move.
        ArrayList changedVars = (ArrayList) evt.Params["changedVars"];
        User user = (User) evt.Params["user"];

        if (changedVars.Contains("position"))
        {
            MoveDone(user);
            // Ends the loading that MoveButton started for the player's own move.
            if(user.IsItMe)
                SYLoadingManager.Instance.endLoading();
        }
    }

    void responseRoomVars(BaseEvent evt)
    {
        ArrayList changedVars = (ArrayList) evt.Params["changedVars"];
        Room room = (Room) evt.Params["room"];

        // A point's owner changed, so its flag icon is redrawn.
        if (changedVars.Contains("team_flag"))
        {
            SetRoomFlag(room);
        }

        // A change to a non-empty master in a joined room with a live monster still present starts
        // the monster battle.
        if (changedVars.Contains("master") && room.IsJoined && room.ContainsVariable("master"))
        {
            if (((UserVariable) room.GetVariable("master")).GetStringValue().Length > 0 && checkBattleMonster(room))
            {
                SYSceneManager.Instance.replaceLayer(Layer_Index.Arena);
            }
        }
    }

    void responseExtension(BaseEvent evt)
    {
        // Server commands: "GameStart" runs startGame, "Result" passes the "result" string to
        // showResult, and "GameEnd" has no effect here.
        string cmd = (string) evt.Params["cmd"];

        switch (cmd)
        {
            case "GameStart":
                startGame();
                break;
            case "GameEnd":
                break;
            case "Result":
                SFSObject param = (SFSObject) evt.Params["params"];
                string result = param.GetUtfString("result");
                SYArenaLogicProcess.Instance.showResult(result);
                break;
        }
    }
}
