/*
 * Runs the arena entry confirmation popup. init calls startMatching, which resets state and at
 * once moves to EnterWaiting through matchingDone, taking the countdown from room variable
 * "enter_waiting_time". It then subscribes SmartFox handlers and starts a one-second timer. OK
 * sends an "Enter" extension request and moves to ReadyWaiting, while users whose "enter" variable
 * becomes true are stored in m_EnterUserList and drawn as icons. "AllUserEntered" moves to the
 * ArenaReady layer; a removed user, a disconnect or a missing room ends the popup with a message.
 */
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PopupArenaEnterUI_1 : SYLayer_Popup {
    public UILabel labelTitle;
    public UILabel labelMatchingTime;
    public UILabel labelDescription;

    public List<UISprite> spriteCharaList = new List<UISprite>();

    [Tooltip("매칭 완류후 입장 버튼.")]
    public UIScaleButton buttonOk;
    [Tooltip("취소 버튼.")]
    public UIScaleButton buttonCancel;

    /// <summary>
    /// Remaining seconds; 1200 shows as 20:00 but is replaced by the room value in matchingDone.
    /// </summary>
    private float matchingTime = 1200;
    
    /// <summary>
    /// Keyed by user name; holds only users whose "enter" variable turned true.
    /// </summary>
    private Dictionary<string, User> m_EnterUserList = new Dictionary<string, User>();

    /// <summary>
    /// Chooses whether the timer coroutine counts down and how icons are drawn.
    /// </summary>
    private eMatchingStatus m_matchingStatus;
    public enum eMatchingStatus {
        MatchingWaiting,                // 매칭 대기중.
        EnterWaiting,                   // 입장 대기중.
        ReadyWaiting,                   // 준비 대기중.
    }

    public override void init() {
        startMatching();

        SYSmartFoxManager.Instance.clearEvent();
        SYSmartFoxManager.Instance.joinRoomEvent += responseJoinRoom;        // 방 입장 이벤트.
        SYSmartFoxManager.Instance.addUserEvent += responseAddUser;
        SYSmartFoxManager.Instance.removeUserEvent += responseRemoveUser;
        SYSmartFoxManager.Instance.extensionEvent += responseExtension;
        SYSmartFoxManager.Instance.varsUserEvent += responseUserVars;
        SYSmartFoxManager.Instance.varsRoomEvent += responseRoomVars;
        SYSmartFoxManager.Instance.countRoomEvent += responseCountRoom;
        SYSmartFoxManager.Instance.disconnectEvent += responseDisConnect;

        StartCoroutine(updateTimer());
    }

    void Update () {
	
	}

    private void startMatching() {
        // The 1200-second reset is shown only until matchingDone, called at the end, overwrites
        // it.
        matchingTime = 1200;
        m_EnterUserList.Clear();
        clearUserIcon();
        SetTimeMatching(matchingTime);

        m_matchingStatus = eMatchingStatus.MatchingWaiting;
        buttonOk.enabled = false;
        labelTitle.text = Define.GetSYServerText(35002);

        matchingDone();
    }

    /// <summary>
    /// On resume, the Enter and Ready states re-read the countdown from the room, because
    /// updateTimer does not tick in those states. A missing room ends the popup.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus == false) {
            Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
            if (room == null) { exitRoom(); return; }

            switch (m_matchingStatus) {
                case eMatchingStatus.MatchingWaiting:
                    break;

                case eMatchingStatus.EnterWaiting:
                case eMatchingStatus.ReadyWaiting:
                    if (room.ContainsVariable("enter_waiting_time")) {
                        // The room value minus one is shown: 30 becomes 29, displayed as "00:29".
                        matchingTime = room.GetVariable("enter_waiting_time").GetIntValue() - 1;
                        SetTimeMatching(matchingTime);
                    }
                    break;
            }
        }
    }

    /**
    * 매칭 타이머.
    */
    private IEnumerator updateTimer() {
        // Decrements only in MatchingWaiting; in the other states the countdown follows
        // room-variable updates.
        while (true) {
            yield return new WaitForSeconds(1);

            switch (m_matchingStatus) {
                case eMatchingStatus.MatchingWaiting:
                    matchingTime--;
                    SetTimeMatching(matchingTime);
                    break;
            }
        }
    }

    /**
   * 대기 남은 시간을 갱신합니다.
   */
    private void SetTimeMatching(float _time) {
        // Negative times leave the last label unchanged; otherwise text 35004 receives the time
        // formatted as mm:ss.
        if (_time < 0) { return; }
        int minute = (int)_time / 60;
        int second = (int)_time - (60 * minute);
        labelMatchingTime.text = Define.GetSYServerText(35004, string.Format("{0,2}:{1,2}", minute.ToString("D2"), second.ToString("D2")));
    }

    /**
     * 모든 유저 아이콘을 가립니다.
     */
    private void clearUserIcon() {
        for (int i = 0; i < spriteCharaList.Count; i++) {
            spriteCharaList[i].gameObject.SetActive(false);
        }
    }

    /**
     * 유저 수 만큼 아이콘을 표시합니다.
     */
    private void setAllUserIcon() {
        // MatchingWaiting shows one "_B" silhouette per room user over the first ten entries, so
        // spriteCharaList needs at least ten. The Enter and Ready states show one icon per stored
        // user: "_B" when "enter" is true, "_R" otherwise.
        switch (m_matchingStatus) {
            case eMatchingStatus.MatchingWaiting:
                Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
                if (room == null) { exitRoom();  return; }

                for (int i = 0; i < 10; i++) {
                    UISprite sprite = spriteCharaList[i];
                    if (room.UserList.Count > i) {
                        sprite.gameObject.SetActive(true);
                        sprite.spriteName = "image_sil_B";
                    } else {
                        sprite.gameObject.SetActive(false);
                    }
                }
                break;

            case eMatchingStatus.EnterWaiting:
            case eMatchingStatus.ReadyWaiting:
                // Icon order follows the dictionary's key enumeration.
                List<string> userName = new List<string>(m_EnterUserList.Keys);
                for (int i = 0; i < userName.Count; i++) {
                    UISprite sprite = spriteCharaList[i];
                    if (userName.Count > i) {
                        User user = m_EnterUserList[userName[i]];
                        bool isEnter = user.GetVariable("enter").GetBoolValue();
                        if (isEnter) {
                            sprite.spriteName = "image_sil_B";
                        } else {
                            sprite.spriteName = "image_sil_R";
                        }
                        sprite.gameObject.SetActive(true);
                    } else {
                        sprite.gameObject.SetActive(false);
                    }
                }
                break;
        }
    }

    public override void OnOkClick() {
        // Both buttons are disabled, so the player cannot cancel after confirming entry.
        m_matchingStatus = eMatchingStatus.ReadyWaiting;
        buttonOk.enabled = false;
        buttonCancel.enabled = false;
        labelDescription.text = Define.GetSYServerText(35010);

        Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
        // Sends "Enter" with empty parameters to the last joined room.
        SYSmartFoxManager.Instance.SFS.Send(new ExtensionRequest("Enter", new SFSObject(), room));
    }

    public override void OnCancelClick() {
        // Handlers are cleared before Disconnect, so this popup's disconnect handler is no longer
        // subscribed when the disconnect occurs.
        base.OnCancelClick();
        SYSmartFoxManager.Instance.clearEvent();
        SYSmartFoxManager.Instance.Disconnect();
    }

    /**
     * 매칭 완료.
     */
    private void matchingDone() {
        // Reads "enter_waiting_time" from the last joined room and enables OK. Icons are cleared
        // and come back as "enter" updates arrive.
        m_matchingStatus = eMatchingStatus.EnterWaiting;

        Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
        matchingTime = room.GetVariable("enter_waiting_time").GetIntValue() - 1;
        SetTimeMatching(matchingTime);
        clearUserIcon();
        buttonOk.enabled = true;
        labelTitle.text = Define.GetSYServerText(35003);
        labelDescription.text = Define.GetSYServerText(35006);
    }
    /**
     * 방 인원수를 검사후 매칭이 완료됐을 시의 처리를 작성합니다.
     */
    private void checkRoomMax() {
        Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
        // 타임아웃 객체 파괴시 OnCancel의 이벤트를 연쇄적으로 호출해 검은색 화면이 옅게 그려지는 문제 발생.
        if (room == null) { exitRoom(); return; }
        // Only an exact count equal to MaxUsers starts the entry phase.
        if (room.UserList.Count == room.MaxUsers) { matchingDone(); }
    }

    /**
     * 입장할 때 문제 발생시 처리.
     */
    private void exitRoom() {
        // Closes the popup, drops all handlers, disconnects and shows message 35011.
        PopupClose();
        SYSmartFoxManager.Instance.clearEvent();
        SYSmartFoxManager.Instance.Disconnect();

        PopupCommon popup = PopupCommon.show();
        popup.setMessage(Define.GetSYServerText(35011));
        popup.addDoneButton(Define.GetSYServerText(30206), null);
    }

    private void responseJoinRoom(BaseEvent evt) {
        Room room = (Room)evt.Params["room"];
        // Refreshes the icons and calls setCharacterLevel on joining.
        setAllUserIcon();
        SYSmartFoxManager.Instance.setCharacterLevel();
    }

    private void responseCountRoom(BaseEvent evt) {
        Room room = (Room)evt.Params["room"];
        checkRoomMax();
    }

    private void responseUserVars(BaseEvent evt) {
        ArrayList changedVars = (ArrayList)evt.Params["changedVars"];
        User user = (User)evt.Params["user"];
        // Only a change that includes "enter" with the value true adds the user; false values do
        // not remove anyone here.
        if (changedVars.Contains("enter")) {
            bool isEnter = user.GetVariable("enter").GetBoolValue();
            if (isEnter) {
                m_EnterUserList[user.Name] = user;
                setAllUserIcon();
            }
        }
    }

    private void responseRoomVars(BaseEvent evt) {
        ArrayList changedVars = (ArrayList)evt.Params["changedVars"];
        Room room = (Room) evt.Params["room"];
        // While waiting for entry or ready, the shown countdown follows each server update of
        // "enter_waiting_time".
        switch (m_matchingStatus) {
            case eMatchingStatus.MatchingWaiting:
                break;
            case eMatchingStatus.EnterWaiting:
            case eMatchingStatus.ReadyWaiting:
                if (changedVars.Contains("enter_waiting_time")) {
                    matchingTime = room.GetVariable("enter_waiting_time").GetIntValue() - 1;
                    SetTimeMatching(matchingTime);
                }
                break;
            default:
                break;
        }
    }

    private void responseAddUser(BaseEvent evt) {
        User user = (User)evt.Params["user"];
        // A newly added user is dropped from the entered list and must set "enter" again to be
        // counted.
        if (m_EnterUserList.ContainsKey(user.Name)) {
            m_EnterUserList.Remove(user.Name);
        }
        setAllUserIcon();
    }

    private void responseRemoveUser(BaseEvent evt) {
        // Any removal ends the session; the done button calls reMatch, which opens the ArenaMatch
        // popup.
        SYSmartFoxManager.Instance.clearEvent();
        SYSmartFoxManager.Instance.Disconnect();
        PopupCommon popup = PopupCommon.show();
        popup.setMessage(Define.GetSYServerText(35007));
        popup.addDoneButton(Define.GetSYServerText(30206), reMatch);
    }

    private void responseDisConnect(BaseEvent evt) {
        // Closes with message 97003 without clearing handlers.
        PopupClose();

        PopupCommon popup = PopupCommon.show();
        popup.setMessage(Define.GetSYServerText(97003));
        popup.addDoneButton(Define.GetSYServerText(30206), null);
    }

    private void responseExtension(BaseEvent evt) {
        string cmd = (string)evt.Params["cmd"];

        switch (cmd) {
            case "AllUserEntered":          // 입장 가능.
                // "AllUserEntered" moves to the ArenaReady layer; other commands are ignored.
                SceneNext(Layer_Index.ArenaReady);
                break;
            default:
                break;
        }
    }

    private void reMatch(PopupCommon popup) {
        PopupNext(Popup_Index.ArenaMatch);
    }
}
