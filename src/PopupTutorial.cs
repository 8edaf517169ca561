/*
 * Handles clicks for a two-step tutorial popup chain.
 */
using UnityEngine;

public class PopupTutorial : SYLayer_Popup {

    public override void init()
    {
        base.init();

    }

	void OnClick () {
        // Clicks are ignored while action is set. From Elementmap the click moves to the Weapon
        // page, and from Weapon it closes and advances the tutorial.
        if (action) return;

        if (SYPopupManager.Instance.NowPopupIndex == Popup_Index.Tutorial_Elementmap)
        {
            PopupNext(Popup_Index.Tutorial_Weapon);
        }
        else if (SYPopupManager.Instance.NowPopupIndex == Popup_Index.Tutorial_Weapon)
        {
            OnCancelClick();
            SYTutorialManager.Instance.next();
        }
    }

}
