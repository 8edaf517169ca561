/*
 * A popup that closes itself on any click.
 */
using UnityEngine;

public class PopupTutorial_Ex : SYLayer_Popup {

    void OnClick () {
        OnCancelClick();
    }
}
