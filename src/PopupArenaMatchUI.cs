/*
 * Shows arena matchmaking progress. init replaces the SmartFox handlers with room-count and
 * disconnect handlers, connects to the server and runs a one-second countdown from m_matchingTime.
 * When the room's user count equals its maximum, the ArenaEnter popup opens. A countdown reaching
 * zero or a disconnect closes the popup with message 35011, and cancelling disconnects.
 */
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Util;
using System.Collections;
using UnityEngine;

public class PopupArenaMatchUI : SYLayer_Popup {
    [Tooltip("매칭 남은 시간.")]
    public UILabel m_labelMatchTime;

    /// <summary>
    /// Inspector value copied into matchingTime in init, so each opening restarts the full
    /// countdown.
    /// </summary>
    public int m_matchingTime = 1200;
    private int matchingTime = 1200;

    public override void init() {
        matchingTime = m_matchingTime;

        SYSmartFoxManager.Instance.clearEvent();
        SYSmartFoxManager.Instance.countRoomEvent += responseCountRoom;
        SYSmartFoxManager.Instance.disconnectEvent += responseDisConnect;

        // 서버 연결.
        SYSmartFoxManager.Instance.connectServer();
        // 시간 설정.
        SetTimeMatching(matchingTime);
        StartCoroutine(updateTimer());
    }
    private IEnumerator updateTimer() {
        while (true) {
            yield return new WaitForSeconds(1);
            // Each tick lowers the time by one and re-checks for timeout through SetTimeMatching.
            matchingTime--;
            SetTimeMatching(matchingTime);
        }
    }

    private void SetTimeMatching(int _time) {
        // Zero or below triggers the timeout exit instead of drawing; 75 would show as "01:15".
        if (_time <= 0) {
            exitRoom_TimeOver();
            return;
        }
        int minute = _time / 60;
        int second = _time - (60 * minute);
        m_labelMatchTime.text = string.Format("{0,2}:{1,2}", minute.ToString("D2"), second.ToString("D2"));
    }

    private void exitRoom_TimeOver() {
        // Closes, drops handlers and disconnects before showing message 35011.
        PopupClose();
        SYSmartFoxManager.Instance.clearEvent();
        SYSmartFoxManager.Instance.Disconnect();
        PopupCommon popup = PopupCommon.show();
        popup.setMessage(Define.GetSYServerText(35011));
        popup.addDoneButton(Define.GetSYServerText(30206), null);
    }

    private void responseCountRoom(BaseEvent evt) {
        Room room = (Room) evt.Params["room"];
        // Moves on only when the count equals MaxUsers exactly.
        if (room.UserList.Count == room.MaxUsers) {
            PopupNext(Popup_Index.ArenaEnter);
        }
    }

    private void responseDisConnect(BaseEvent evt) {
        PopupClose();

        PopupCommon popup = PopupCommon.show();
        popup.setMessage(Define.GetSYServerText(35011));
        popup.addDoneButton(Define.GetSYServerText(30206), null);
    }

    private void onBtnCancel() {
        // Cancels like the base class, then clears handlers before disconnecting, so the
        // disconnect handler is no longer subscribed.
        base.OnCancelClick();
        SYSmartFoxManager.Instance.clearEvent();
        SYSmartFoxManager.Instance.Disconnect();
    }

    // The back key cancels through OnCancelClick; it leaves the arena server as the cancel button does.
    public override void OnCancelClick() {
        onBtnCancel();
    }
}
