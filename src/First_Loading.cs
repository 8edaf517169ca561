/*
 * Drives the first loading screen. init shows the client version, picks a localized logo and
 * starts SYGameInfoManager, whose progress, download, cache and check events go to the handlers
 * below, each of which rewrites labelText. When resultGameInfo runs, it hides the loading widgets
 * and queues the terms popup if no terms entry is stored. It then shows the info and
 * machine-change controls and sets m_isLoading. Only after that does a click call next, which
 * hands over to the account check.
 */
using UnityEngine;
public class First_Loading : SYLayer {
    public UISprite spriteLoadingBar;
    public UISprite logo_starduststory;
    public UILabel labelText;
    public UILabel labelVersion;
    public GameObject objChangeMachines;
    public UILabel labelChangeMachines;
    public UILabel labelTextInfo;
    public GameObject spritetts;
    public GameObject loadingObject;

    /// <summary>
    /// Set only by resultGameInfo; until then OnClick ignores every click.
    /// </summary>
    private bool m_isLoading = false;
    public override void init() {
        labelVersion.text = "1.0.0";
        labelVersion.pivot = UIWidget.Pivot.Right;
        labelVersion.text = GameConfig.getServerInfo().ClientVersion;
        

        SYGameInfoManager.Instance.m_Target = gameObject;
        SYGameInfoManager.Instance.m_Function = "resultGameInfo";
        SYGameInfoManager.Instance.startGetInfo();
        SYGameInfoManager.Instance.ProgressEvent = progressCount;
        SYGameInfoManager.Instance.DownloadEvent = downloadPercent;
        SYGameInfoManager.Instance.CacheEvent = cachePercent;
        SYGameInfoManager.Instance.CheckEvent = responseCheck;
        // Languages other than KO and JP keep whatever sprite name the widget already has.
        switch(GameConfig.Language) {
            case (int)GameConfig.ELanguageType.KO:
                logo_starduststory.spriteName = "logo_starduststory_t_kr";
                break;
            case (int)GameConfig.ELanguageType.JP:
                logo_starduststory.spriteName = "logo_starduststory_t_je";
                break;
            default:
                break;
        }
    }
    
    private void progressCount(int nowCount, int totalCount) {
        // While data is counting up, the label shows the count, e.g. 3 of 10 gives "Loading
        // Data... (3/10)". Once nowCount reaches totalCount, the bar is shown and the text
        // switches to caching.
        if(nowCount<totalCount)
        {
            loadingObject.SetActive(true);
            labelText.text = string.Format("Loading Data... ({0}/{1})", nowCount, totalCount);
        }
        else
        {
            loadingObject.SetActive(true);
            spriteLoadingBar.gameObject.SetActive(true);
            labelText.text = "Caching Data...";
        }
        
    }

    private void responseCheck()
    {
        loadingObject.SetActive(true);
        spriteLoadingBar.gameObject.SetActive(true);
        labelText.text = "Check Resource...";
    }

    private void downloadPercent(float percent)
    {
        // percent is a fraction of one, and the int cast truncates, so 0.456 shows as 45%.
        labelText.text = "Downloading... (" + (int)(percent*100f) + "%)";
    }

    private void cachePercent(float percent)
    {
        labelText.text = "Resource Loading... (" + (int)(percent*100f) + "%)";
    }
    private void resultGameInfo() {
        loadingObject.SetActive(false);
        // An absent or empty Terms_of_Use entry pushes the terms popup before the rest of the
        // screen is enabled.
        if(PlayerPrefs.GetString("Terms_of_Use", string.Empty).Length == 0) {
            SYPopupManager.Instance.pushPopup(Popup_Index.TermsUI);
        }

        spriteLoadingBar.gameObject.SetActive(false);
        spritetts.gameObject.SetActive(true);
        labelTextInfo.gameObject.SetActive(true);
        labelTextInfo.text = Define.GetSYServerText(4);
        labelChangeMachines.text = Define.GetSYServerText(50018);
        objChangeMachines.SetActive(true);
        m_isLoading = true;
	}
    private void OnClick()
    {
        if(m_isLoading)
        {
            next();
        }
    }
    private void OnChangeMachinesClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.ChangeMachinesCodeInpunt);
    }
    private void next()
    {
        SYGameDataManager.Instance.accountCheck();
    }
}
