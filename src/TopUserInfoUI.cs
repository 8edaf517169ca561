/*
 * The top bar that shows gold, cash, BP pips and an AP bar, plus a page title and a logo/back
 * button. Energy is updated and every label redrawn on each frame from the cached user info.
 */
using System.Collections.Generic;
using UnityEngine;

public class TopUserInfoUI : SYLayer {
    public UIScaleButton buttonLogo;
    public UISprite spriteLogoText;

    public UILabel labelPageTitle;

    public UILabel labelAP;
    public UISlider progressBarAP;
    public UILabel labelGold;
    public UILabel labelCahe;
    public List<UISprite> sptireBpList = new List<UISprite>();

    /// <summary>
    /// Runs every frame. The displayed values follow cached data without any explicit refresh call.
    /// </summary>
    private void Update() {
        SYGameDataManager.Instance.updateEnergy();
        SetInfoUI();
    }

    public override void init() {
        base.init();
        SetInfoUI();
    }

    public void SetInfoUI() {

        Dictionary<string, object> _userInfo = SYGameDataManager.Instance.getUserInfo();
        int _gold = int.Parse(_userInfo["gold"].ToString());
        int _cash = SYGameDataManager.Instance.getUserCash();

        // Formats with thousands separators, so 1500 becomes "1,500".
        labelGold.text = _gold.ToString("###,##0");
        labelCahe.text = _cash.ToString("###,##0");
        int _bp = int.Parse(_userInfo["bp"].ToString());
        for(int i = 0; i < sptireBpList.Count; i++) {
            // Shows pip i only when bp is greater than i. With bp = 3 and 5 pips, the first three
            // are visible.
            sptireBpList[i].gameObject.SetActive(_bp > i ? true : false);
        }

        int _ap = int.Parse(_userInfo["ap"].ToString());
        int _ap_max = int.Parse(_userInfo["ap_max"].ToString());

        labelAP.text = _ap + "/" + _ap_max;
        // Float division, so an ap_max of 0 yields Infinity or NaN rather than throwing.
        progressBarAP.value = (float)_ap / (float)_ap_max;
    }

    public void SetPageTitle(string _pageTitle) {
        labelPageTitle.text = _pageTitle;
    }

    public void SetLogoButtonDisabled(bool _disabled) {
        buttonLogo.enabled = !_disabled;
        // When disabled, the logo sprite is shown and the button stops responding. When enabled,
        // the back icon is shown.
        spriteLogoText.spriteName = !_disabled ? "icon_back" : "icon_logo";
        spriteLogoText.MakePixelPerfect();
    }

    public void OnLogoClick() {
        // 이전 화면으로 이동 
        SYSceneManager.Instance.popLayer();
    }

    public void OnMenuClick() {
        SYPopupManager.Instance.pushPopup(Popup_Index.Etc_Menu);
    }
}
