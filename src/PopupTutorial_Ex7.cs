/*
 * A popup whose click opens the mission list and passes Daily = 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupTutorial_Ex7 : SYLayer_Popup {

    void OnClick () {


        Dictionary<string, object> popupDic = new Dictionary<string, object>();
        popupDic.Add("Daily", 1);
        PopupNext(Popup_Index.Mission_List, popupDic);
    }
}
