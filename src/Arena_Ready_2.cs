/*
 * Runs the arena ready room: a countdown, the player's own slot and slots for teammates. init sets
 * scroll and item-path fields before base.init, resets the slots, fades out an info panel,
 * replaces the SmartFox handlers with this screen's own and starts the arena logic. It then fills
 * the own slot from the leader character and teammate slots from ally users. Character picks are
 * published as SmartFox user variables, and other users' variable updates reach free slots through
 * SetPlayerInfo. "Ready" goes out from the button or when the 1800-second countdown ends, and an
 * "AllUserReady" extension pushes the loading layer.
 */
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Arena_Ready_2 : SYLayer_Chara {
    public UILabel labelTeamName;

    public UILabel labelReadyTime;

    public UILabel labelText;

    public ArenaPlayerInfo userInfo;
    public List<ArenaPlayerInfo> playerInfoList = new List<ArenaPlayerInfo>();

    /// <summary>
    /// Countdown length in seconds, measured against Time.time; 1800 shows as 30:00.
    /// </summary>
    private float readyTime = 1800;

    /// <summary>
    /// One on-screen player slot; an empty playerId marks the slot as free for AddPlayer.
    /// </summary>
    [System.Serializable]
    public class ArenaPlayerInfo {
        public UILabel labelPlayerName;

        public UITexture textureCharaIcon;
        public UISprite spriteJobIcon;
        public UILabel labelCharaLevel;

        public UISprite spriteTeamBG;

        private string playerId;
        private string charaId;

        public string getPlayerId { get { return playerId; } }
        public string getCharaId { get { return charaId; } }

        /// <summary>
        /// Only playerId is cleared here; charaId and the name label keep their previous values.
        /// </summary>
        public void init() {
            playerId = string.Empty;
            textureCharaIcon.gameObject.SetActive(false);
            spriteJobIcon.gameObject.SetActive(false);
            labelCharaLevel.gameObject.SetActive(false);
        }

        /// <summary>
        /// True picks the "_R" frame and false the "_B" frame; MakePixelPerfect then resizes the
        /// sprite to that frame.
        /// </summary>
        public void SetTeame(bool _tramR) {
            spriteTeamBG.spriteName = _tramR ? "arena_frame_R" : "arena_frame_B";
            spriteTeamBG.MakePixelPerfect();
        }

        /**
		 * 캐릭터 정보 설정.
		 */
        public void SetInfo(string _playerId, string _playerName, string _charaId, string _jobId, int _level) {
            SetPlayerInfo(_playerId, _playerName);
            SetCharaInfo(_charaId, _jobId, _level);
        }

        /**
		 * 플레이어 정보 설정.
		 */
        public void SetPlayerInfo(string _playerId, string _playerName) {
            labelPlayerName.gameObject.SetActive(true);
            playerId = _playerId;
            labelPlayerName.text = _playerName;
        }

        /**
		 * 캐릭터 정보 설정.
		 */
        public void SetCharaInfo(string _charaId, string _jobId, int _level) {
            // The job icon comes from the x80 sprite set but is drawn at 25 by 25.
            charaId = _charaId;
            textureCharaIcon.gameObject.SetActive(true);
            spriteJobIcon.gameObject.SetActive(true);
            labelCharaLevel.gameObject.SetActive(true);

            textureCharaIcon.mainTexture = DefineIcon.GetCharacterHeadIcon(_charaId, _jobId);
            spriteJobIcon.spriteName = DefineIcon.GetJobIconName_x80(_jobId);
            spriteJobIcon.SetDimensions(25, 25);

            labelCharaLevel.text = _level.ToString();
        }

        /// <summary>
        /// Clearing the id through init frees the slot for the next AddPlayer.
        /// </summary>
        public void Remove() {
            init();
        }
    }

    public override void init(Dictionary<string, object> _dic) {
        timeStart = true;
        startTime = Time.time;
        // Shows the full 30:00 at once, before the first Update tick.
        SetTimeReady(readyTime);

        scrollCountWidth = 3;
        scrollWidth = 640.0f;

        // These layout and path fields are assigned before base.init runs.
        type = "ui_arena";
        itemObjectPath = "ItemCharacterInfoList";
        itemObjectPath_tk2d = "ItemCharacterInfoList_tk2d";
        base.init(_dic);

        for (int i = 0; i < playerInfoList.Count; i++) {
            playerInfoList[i].init();
        }

        SetArenaTeam(false);

        // 텍스트 설정.
        labelText.text = Define.GetSYServerText(35106);
        // 화면 등장 연출.
        StartCoroutine(ActionPanelInfo(true));

        // Earlier handlers are cleared before this screen subscribes its own responses.
        SYSmartFoxManager.Instance.clearEvent();
        SYSmartFoxManager.Instance.removeUserEvent += responseRemoveUser;
        SYSmartFoxManager.Instance.extensionEvent += responseExtension;
        SYSmartFoxManager.Instance.varsUserEvent += responseUserVars;
        SYSmartFoxManager.Instance.varsRoomEvent += responseRoomVars;
        SYSmartFoxManager.Instance.disconnectEvent += responseDisConnect;

        SYArenaLogicProcess.Instance.startArea();

        Dictionary<string, object> userDic = SYGameDataManager.Instance.getUserInfo();
        string nickname = userDic["nickname"].ToString();
        // Every listed character gets this object as its click target; any character with leader 1
        // fills the own slot and sends its variables, so with several leaders the last one stays
        // shown.
        for (int i = 0; i < m_characterList.Count; i++) {
            m_characterList[i].SetClickToObject(gameObject);

            if (m_characterList[i].getLeader == 1) {
                setMyCharacterInfo(SYMainManager.Instance.userid, nickname, m_characterList[i].getId, m_characterList[i].getJob, m_characterList[i].getLevel);

            }
        }

        // Ally users go through SetPlayerInfo(User), which skips users lacking the four variables
        // and hands the own user to the logic process.
        foreach (SYArenaCharacter c in SYArenaLogicProcess.Instance.CharacterList_Ally) {
            SetPlayerInfo(c.UserData);
        }

        // Team 0 gets the "_R" frames, any other team the "_B" frames.
        SetArenaTeam(SYArenaLogicProcess.Instance.MyTeam == 0);

        // 팀 이름 가져옴.
        Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
        // Team 1, for example, reads the room variable "team_name_1".
        SetTeamName(room.GetVariable("team_name_" + SYArenaLogicProcess.Instance.MyTeam).GetStringValue());
    }

    public void ArenaStart() {
        SYSceneManager.Instance.pushLayer(Layer_Index.ArenaLoading);
    }

    /**
	 * 자신 캐릭터 정보 설정.
	 */
    private void setMyCharacterInfo(string userid, string nickname, string characterid, string job, int level) {
        userInfo.SetPlayerInfo(userid, nickname);
        userInfo.SetCharaInfo(characterid, job, level);

        List<UserVariable> uv = new List<UserVariable>();
        uv.Add(new SFSUserVariable("nickname", nickname));
        uv.Add(new SFSUserVariable("characterid", characterid));
        uv.Add(new SFSUserVariable("job", job));
        uv.Add(new SFSUserVariable("level", level));
        SYSmartFoxManager.Instance.SFS.Send(new SetUserVariablesRequest(uv));
    }
    /**
	 * 자신 캐릭터 정보 설정.
	 */
    public void setMyCharacterInfo(string characterid, string job, int level) {
        // Re-picking the shown character returns early, so no duplicate request is sent; the
        // nickname is not resent here.
        if (characterid.Equals(userInfo.getCharaId)) return;
        userInfo.SetCharaInfo(characterid, job, level);

        List<UserVariable> uv = new List<UserVariable>();
        uv.Add(new SFSUserVariable("characterid", characterid));
        uv.Add(new SFSUserVariable("job", job));
        uv.Add(new SFSUserVariable("level", level));
        SYSmartFoxManager.Instance.SFS.Send(new SetUserVariablesRequest(uv));
    }

    /**
	 * 팀 이름 설정.
	 */
    public void SetTeamName(string _teamName) {
        labelTeamName.text = _teamName;
    }

    // Update is called once per frame
    private void Update() {
        // The countdown only advances while timeStart is set, from init until it expires.
        if (timeStart) {
            UpdateTime();
        }
    }

    private bool timeStart;
    private float startTime;
    /**
	 * 시간 갱신.
	 */
    private void UpdateTime() {
        float time = Time.time - startTime;
        if (time > readyTime) {
            timeStart = false;
            OnReadyClick();
        } else {
            float nextTime = readyTime - time;
            SetTimeReady(nextTime);
        }
    }

    /// <summary>
    /// Truncates to whole seconds: 125.7 gives minute 2 and second 5, shown as "02:05".
    /// </summary>
    private void SetTimeReady(float _time) {
        int minute = (int)_time / 60;
        int second = (int)_time - (60 * minute);
        labelReadyTime.text = string.Format("{0,2}:{1,2}", minute.ToString("D2"), second.ToString("D2"));
    }

    public UIPanel panelInfo;
    /**
	 * 화면 연출.
	 */
    private IEnumerator ActionPanelInfo(bool _on) {
        float startTime = Time.time;
        float endTime = 3f;
        float startVaule = 0f;
        float targetVaule = 0f;

        if (_on) {
            startVaule = 1f;
            targetVaule = 0f;
        } else {
            startVaule = 0f;
            targetVaule = 1f;
        }

        panelInfo.gameObject.SetActive(true);

        while (true) {
            float time = Time.time - startTime;

            panelInfo.alpha = ActionFloat(time, endTime, targetVaule, startVaule);

            if (time > endTime) {
                if (_on) {
                    panelInfo.gameObject.SetActive(false);
                }
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Linear interpolation from _actionStar to _actionTarget: at 1.5 of 3 s, from 1 to 0, it
    /// returns 0.5. At or past the play time it returns the target exactly.
    /// </summary>
    protected float ActionFloat(float _time, float _actionPlayTime, float _actionTarget, float _actionStar) {
        if (_time < _actionPlayTime) {
            float value = _time / _actionPlayTime;
            float plusValue = (value * (_actionTarget - _actionStar)) + _actionStar;

            return plusValue;
        } else {
            return _actionTarget;
        }
    }

    /**
	 * 팀 설정.
	 */
    public void SetArenaTeam(bool _tramR) {
        userInfo.SetTeame(_tramR);
        for (int i = 0; i < playerInfoList.Count; i++) {
            playerInfoList[i].SetTeame(_tramR);
        }
    }


    /// <summary>
    /// Users missing any of the four variables are ignored. The own user only updates the logic
    /// process, and other users need the same "team" value as MyTeam.
    /// </summary>
    private void SetPlayerInfo(User user) {
        if (!user.ContainsVariable("nickname")
            || !user.ContainsVariable("characterid")
            || !user.ContainsVariable("job")
            || !user.ContainsVariable("level")) {
            return;
        }

        if (user.IsItMe) {
            SYArenaLogicProcess.Instance.setCharacterDefaultInfo(user);   // 내 캐릭터 정보 설정.
            return;
        } else {
            int userTeam = user.GetVariable("team").GetIntValue();
            if (SYArenaLogicProcess.Instance.MyTeam != userTeam) {
                return;
            }
        }
        
        string userid = user.Name;
        string nickname = user.GetVariable("nickname").GetStringValue();
        string charaid = user.GetVariable("characterid").GetStringValue();
        string job = user.GetVariable("job").GetStringValue();
        int level = user.GetVariable("level").GetIntValue();

        // 플레이어 정보 갱신.
        SetPlayerInfo(userid, nickname, charaid, job, level);
    }

    /**
	 * 플레이어 정보 갱신.
	 */
    private void SetPlayerInfo(string _playerId, string _playerName, string _charaId, string _jobId, int _level) {
        // An id already in a slot updates that slot; otherwise the player takes a free one.
        ArenaPlayerInfo player = GetPlayer(_playerId);
        if (player != null) {
            player.SetInfo(_playerId, _playerName, _charaId, _jobId, _level);
        } else {
            AddPlayer(_playerId, _playerName, _charaId, _jobId, _level);
        }
    }
    /**
	 * 플레이어 정보 추가.
	 */
    private void AddPlayer(string _playerId, string _playerName, string _charaId, string _jobId, int _level) {
        // Takes the first slot with an empty id; when every slot is taken, the player is not
        // shown.
        for (int i = 0; i < playerInfoList.Count; i++) {
            if (playerInfoList[i].getPlayerId.Length == 0) {
                playerInfoList[i].SetInfo(_playerId, _playerName, _charaId, _jobId, _level);
                return;
            }
        }
    }

    /**
	 * 해당 플레이어 정보 찾음.
	 */
    public ArenaPlayerInfo GetPlayer(string _playerId) {
        // Linear search by exact id; returns null when no slot holds it.
        for (int i = 0; i < playerInfoList.Count; i++) {
            if (playerInfoList[i].getPlayerId.Equals(_playerId)) {
                return playerInfoList[i];
            }
        }
        return null;
    }

    /**
	 * 해당 플레이어 정보 제거.
	 */
    public void RemovePlayer(string _playerId) {
        ArenaPlayerInfo player = GetPlayer(_playerId);
        if (player != null) {
            player.Remove();
        }
    }

    /// <summary>
    /// The clicked item's character becomes the own choice through the public overload, which also
    /// ignores a repeat pick.
    /// </summary>
    private void OnCharaInfoClick(GameObject _obj) {
        ItemArenaCharaInfoUI item_arena_chara_info = _obj.GetComponent<ItemArenaCharaInfoUI>();
        setMyCharacterInfo(item_arena_chara_info.getId, item_arena_chara_info.getJob, item_arena_chara_info.getLevel);
    }

        /**
     * 아레나 도움말
     */
    private void OnHelpClick() {
    }

    /**
	 * 아이템 장착/변경 등록 버튼 클릭.
	 */
    private void OnItemSettingClick() {
        SYPopupManager.Instance.pushPopup(Popup_Index.PopupAddMountItemUI);
    }

    /**
	 * 레디버튼 클릭.
	 */
    private void OnReadyClick() {
        // Without a chosen character, ready is not sent.
        if (userInfo.getCharaId.Length == 0) return;

        labelText.text = Define.GetSYServerText(35107);
        // 화면 등장 연출.
        StartCoroutine(ActionPanelInfo(false));

        SYArenaLogicProcess.Instance.setMyCharacter(userInfo.getCharaId);

        Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
        // Sends "Ready" with an empty SFSObject to the last joined room; responseExtension handles
        // the later "AllUserReady".
        SYSmartFoxManager.Instance.SFS.Send(new ExtensionRequest("Ready", new SFSObject(), room));
    }

    private void responseRemoveUser(BaseEvent evt) {
        // Any user-removal event ends the session: disconnect, leave this layer and show message
        // 35115.
        SYSmartFoxManager.Instance.Disconnect();
        SYSceneManager.Instance.popLayer();

        PopupCommon popup = PopupCommon.show();
        popup.setMessage(Define.GetSYServerText(35115));
        popup.addDoneButton(Define.GetSYServerText(30206), null);
    }

    private void responseDisConnect(BaseEvent evt) {
        // On disconnect the layer is popped and message 97003 shown; Disconnect is not called
        // again.
        SYSceneManager.Instance.popLayer();

        PopupCommon popup = PopupCommon.show();
        popup.setMessage(Define.GetSYServerText(97003));
        popup.addDoneButton(Define.GetSYServerText(30206), null);
    }

    private void responseUserVars(BaseEvent evt) {
        // Each user-variable change re-runs the slot update for that user.
        User user = (User)evt.Params["user"];

        SetPlayerInfo(user);
    }
    private void responseRoomVars(BaseEvent evt) {
        
    }

    private void responseExtension(BaseEvent evt) {
        string cmd = (string)evt.Params["cmd"];

        // Only "AllUserReady" is handled; other commands are ignored.
        switch (cmd) {
            case "AllUserReady":                // 레디.
                ArenaStart();
                break;
            default:
                break;

        }
    }
}
