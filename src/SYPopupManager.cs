/*
 * Keeps a stack of open pop-up windows on a shared pop-up layer, with one backdrop object drawn
 * just beneath the top one. pushPopup loads the asset for a Popup_Index, gives its panel a depth
 * from the stack size, adds it to the layer and the list, initialises it and moves the backdrop
 * under it. close and close(SYLayer_Popup) remove entries and re-seat the backdrop under the new
 * top, and closeAll clears everything and hides the layer. The Escape key goes through CheckBack,
 * which cancels the top pop-up or runs a per-screen back action. pushErrorPopup stores its text in
 * a field that the Error case reads, so the text must be set before that push.
 */
using System.Collections.Generic;
using UnityEngine;

public class SYPopupManager : MonoBehaviour
{
    // Singleton
    private static SYPopupManager s_instance = null;
    /// <summary>
    /// Resolves the instance lazily: first any SYPopupManager already in the scene, otherwise a new
    /// GameObject named SYPopupManager with the component added. Start later overwrites s_instance
    /// with itself, so the scene copy takes the slot once it starts.
    /// </summary>
    public static SYPopupManager Instance {get{if (s_instance == null) {s_instance = FindObjectOfType(typeof(SYPopupManager)) as SYPopupManager; if (s_instance == null) {s_instance = new GameObject("SYPopupManager").AddComponent<SYPopupManager>();} } return s_instance;}}

    /// <summary>
    /// Parent layer for every pushed pop-up and for the backdrop. Start sets its UIPanel depth to
    /// m_PanelPopupDepth, pushPopup activates it and closeAll deactivates it.
    /// </summary>
    public SYLayer m_PopupLayer;
    /// <summary>
    /// Second layer that pushPopup and the close methods toggle and empty alongside the main layer.
    /// </summary>
    public SYLayer m_tk2dUIPopupLayer;
    /// <summary>
    /// Depth step between stacked pop-ups. Each pop-up gets (pop-ups already open) × this value, so
    /// with the default 50 the first three get 0, 50 and 100.
    /// </summary>
    public int m_PopupDepthUp = 50;
    /// <summary>
    /// Depth given in Start to the pop-up layer's own UIPanel, as distinct from the per-pop-up
    /// panel depths.
    /// </summary>
    public int m_PanelPopupDepth = 200;

    /// <summary>
    /// Shared backdrop instance. The first push creates it through PopupBlackLoadPath, later pushes
    /// re-use it until closeBackground destroys it, and SetSpriteBlackDepth puts it 10 below the
    /// top pop-up.
    /// </summary>
    public GameObject spriteBlack = null;

    #region Index
    /// <summary>
    /// Type of the most recent push. CheckBack reads it so it does not stack a second GameExit or
    /// Mission_Stop. It returns to None only through closeAll or when close(SYLayer_Popup) empties
    /// the stack, not on every close.
    /// </summary>
    private Popup_Index m_now_popup_index; public Popup_Index NowPopupIndex {  get { return m_now_popup_index; } }
    /// <summary>
    /// Open pop-ups in push order, with the last entry on top. It is null until the first push and
    /// is set back to null by closeAll.
    /// </summary>
    private List<GameObject> m_now_layer_PopupList; public List<GameObject> getNow_layer_PopupList { get { return m_now_layer_PopupList; } }
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // Claims the singleton slot even if the Instance getter already created a fallback object,
        // and keeps this object across scene loads.
        s_instance = this;
        DontDestroyOnLoad(this);
        // Empties both layers at startup, so no child placed on them in the scene starts out open.
        m_PopupLayer.removeAllChild();
        m_tk2dUIPopupLayer.removeAllChild();
        // Sets the whole layer's panel to m_PanelPopupDepth (200 by default). The depths set in
        // pushPopup go on each pop-up's own panel instead.
        UIPanel panel = m_PopupLayer.GetComponent<UIPanel>();
        panel.depth = m_PanelPopupDepth;
    }

    // Update is called once per frame
    void Update()
    {
        // Unity also reports the Android back button as Escape, so both reach CheckBack.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CheckBack();
        }
    }

    /// <summary>
    /// Handles the back key. The top open pop-up gets OnCancelClick, as from its cancel button (one
    /// without that handler stays); otherwise the screen's own action runs when the effect manager
    /// reports that it closed nothing. A tutorial blocks the back key entirely.
    /// </summary>
    void CheckBack()
    {
        // 튜토리얼이면 빽 안됨
        if (SYTutorialManager.Instance.IsTutorial)
            return;

        // A null list means nothing has been pushed since startup or since the last closeAll.
        if (m_now_layer_PopupList != null && m_now_layer_PopupList.Count > 0)
        {
            m_now_layer_PopupList[m_now_layer_PopupList.Count - 1].SendMessage("OnCancelClick", SendMessageOptions.DontRequireReceiver);
        }
        else if (SYEffectManager.Instance.EffectClose() == true)
        {
            // Main opens the exit prompt and Mission opens the stop prompt (except in the tutorial
            // mission). The listed screens ignore the key, and every other screen goes back one
            // layer.
            switch (SYSceneManager.Instance.nowLayerIndex)
            {
                case Layer_Index.Main:
                    // Checks the last pushed type so that repeated presses do not stack exit
                    // prompts.
                    if (m_now_popup_index != Popup_Index.GameExit)
                    {
                        pushPopup(Popup_Index.GameExit);
                    }
                    break;
                case Layer_Index.Mission:
                    // Tutorial missions get no stop prompt on back.
                    if (SYGameDataManager.Instance.GetMissionType() != SYGameDataManager.eMissionType.TutorialMission)
                    {
                        if (m_now_popup_index != Popup_Index.Mission_Stop)
                        {
                            pushPopup(Popup_Index.Mission_Stop);
                        }
                    }
                    break;
                // These screens take no back action at all.
                case Layer_Index.ChoiceServerUI:
                case Layer_Index.LanguageUI:
                case Layer_Index.LogoUI:
                case Layer_Index.First_Loading:
                case Layer_Index.Loading:
                case Layer_Index.CharacterSelectUI:
                case Layer_Index.BattleResult:
                case Layer_Index.Story:
                case Layer_Index.PvpResult:
                case Layer_Index.BattlePVP:
                case Layer_Index.TutorialCompletion:
                case Layer_Index.TutorialBlackSpeech:
                case Layer_Index.TutorialUI:
                case Layer_Index.ArenaReady:
                case Layer_Index.ArenaMain:
                case Layer_Index.Arena:
                case Layer_Index.RaidJobResult:
                    break;
                default:
                    // Every screen not named above returns to the previous layer.
                    SYSceneManager.Instance.popLayer();
                    break;
            }
        }
    }

    /// <summary>
    /// Instantiates a backdrop that suits the current screen under the pop-up layer, at local
    /// origin and unit scale. The main-menu family gets the main blur background, Smithy the shop
    /// blur, Clan and Exchange the guild blur, and any other screen the plain black sprite. It runs
    /// only while spriteBlack is null, so the backdrop chosen at the first push stays, even if the
    /// screen changes, until closeBackground destroys it.
    /// </summary>
    GameObject PopupBlackLoadPath()
    {
        switch (SYSceneManager.Instance.nowLayerIndex)
        {
            case Layer_Index.Loading:
            case Layer_Index.Info:
            case Layer_Index.Inven:
            case Layer_Index.Status:
            case Layer_Index.Quest:
                case Layer_Index.RaidList:
                case Layer_Index.Raid_BeastUI:
            case Layer_Index.Friends:
            case Layer_Index.Invite:
            case Layer_Index.Gift:
            case Layer_Index.Story:
                return SYResourceManager.loadAssetResourcesGameObject("popup", "PopupMainBlurBG", m_PopupLayer.transform, Vector3.zero, Vector3.one);
            case Layer_Index.Main:
                return SYResourceManager.loadAssetResourcesGameObject("popup", "PopupMainBlurBG", m_PopupLayer.transform, Vector3.zero, Vector3.one);
            case Layer_Index.Smithy:
                return SYResourceManager.loadAssetResourcesGameObject("popup", "PopupShopBlurBG", m_PopupLayer.transform, Vector3.zero, Vector3.one);
            case Layer_Index.Clan:
            case Layer_Index.Exchange:
                return SYResourceManager.loadAssetResourcesGameObject("popup", "PopupGuildBlurBG", m_PopupLayer.transform, Vector3.zero, Vector3.one);
            default:
                // The fallback for every unlisted screen, Mission included, is loaded by a
                // Resources-style path rather than by bundle ID and name.
                return Define.Load("prefab_first/sprite_black", m_PopupLayer.transform, Vector3.zero, Vector3.one);
        }
    }

    /// <summary>
    /// Pushes with no init data, so the pop-up's parameterless init() runs.
    /// </summary>
    public GameObject pushPopup(Popup_Index index)
    {
        return pushPopup(index, null);
    }

    /// <summary>
    /// Steps run in this order: show the layer, ensure a visible backdrop, pick the asset for
    /// index, record index, set the asset's panel depth from the current stack size, add it to the
    /// layer, append the added object to the list, call init with or without _dic, then put the
    /// backdrop 10 below it. Returns the object that addChild produced.
    /// </summary>
    public GameObject pushPopup(Popup_Index index, Dictionary<string, object> _dic)
    {
        m_PopupLayer.gameObject.SetActive(true);

        if (spriteBlack == null)
        {
            // The backdrop is created once and re-used. closeBackground nulls it, and the next
            // push then rebuilds it for the screen current at that time.
            spriteBlack = PopupBlackLoadPath();
        }
        // Shown again on every push because the result cases below hide it.
        spriteBlack.SetActive(true);
        if (m_now_layer_PopupList == null)
        {
            m_now_layer_PopupList = new List<GameObject>();
        }

        GameObject popup = null;
        GameObject popup_tk2dUI = null;
        bool IS_popupTk2dUI = false;

        // Hides the effect manager's top effect while a pop-up is up. closeAll turns it back on.
        SYEffectManager.Instance.TopEffectSetActive(false);
        // Each case only picks the asset. Most come from bundles through loadAssetGameObject,
        // which returns the cached asset itself. A few come from Resources through load.
        switch (index)
        {
            case Popup_Index.GameExit:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupGameExitUI");
                break;
            case Popup_Index.Mission_Result:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupBattleResultUI");
                break;
            case Popup_Index.Mission_List:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupMissionListUI");
                break;
            case Popup_Index.Mission_Stop:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupBattleStopUI");
                break;
            case Popup_Index.Mission_GiveUp:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupGiveUpUI");
                break;
            case Popup_Index.Mission_EnterCheck:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupEnterCheck");
                break;
            case Popup_Index.Mission_SkillInfo:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupBattleSkillUI");
                break;
            case Popup_Index.Mission_ItemInfo:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupBattleItemUI");
                break;
            case Popup_Index.Mission_Revive:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupReviveUI");
                break;
            case Popup_Index.Mission_RewardItem:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupBattleResultItemUI");
                break;

            case Popup_Index.Error:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupErrorUI");
                // Reads the text stored in msg by pushErrorPopup. Pushing Error directly shows
                // whatever text was stored last.
                PopupErrorUI pui = popup.GetComponent<PopupErrorUI>();
                pui.SetErrorMsg(msg);
                break;

            case Popup_Index.Main_Sort:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupSortUI");
                break;
            case Popup_Index.Main_Equip:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupEquipInfoUI");
                break;
            case Popup_Index.Main_Job:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupJobInfoUI");
                break;

            case Popup_Index.Smithy_Gacha:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupEquipGachaUI");
                break;
            case Popup_Index.Smithy_EquipGachaReslt:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupEquipGachaResltUI");
                // Result pop-ups hide the backdrop that was just made visible, so they appear over
                // the screen without it.
                spriteBlack.gameObject.SetActive(false);
                break;
            case Popup_Index.Smithy_EquipEnchant:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupEquipEnchantUI_1");
                break;
            case Popup_Index.Smithy_EquipEnchantResult:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopopEnchantResultUI");
                spriteBlack.gameObject.SetActive(false);
                break;
            case Popup_Index.Smithy_AlchemyRandom:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupAlchemyRandomUI");
                break;
            case Popup_Index.Smithy_ItemGachaReslt:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupItemGachaResltUI");
                spriteBlack.gameObject.SetActive(false);
                break;
            case Popup_Index.Smithy_SellItem:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupSellItemUI_2");
                break;
            case Popup_Index.SellItemCount:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupSellItemCountUI");
                break;
            case Popup_Index.Smithy_EquipEvolve:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupEquipEvolveUI_1");
                break;
            case Popup_Index.Smithy_EquipEvolveResult:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopopEvolveResultUI");
                spriteBlack.gameObject.SetActive(false);
                break;
            case Popup_Index.Smithy_ExchangeCreat:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupExchangeCreatUI");
                break;
            case Popup_Index.Smithy_ExchangeResult:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupExchangeResltUI");
                spriteBlack.gameObject.SetActive(false);
                break;
            case Popup_Index.Smithy_Library:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupLibraryUI");
                break;
            case Popup_Index.Smithy_LibratBounus:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupLibratBounusUI");
                break;
            case Popup_Index.Smithy_JobEnchant:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupJobEnchantUI_1");
                break;
            case Popup_Index.Smithy_JobEnchantResult:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupJobLevelUpResultUI");
                spriteBlack.gameObject.SetActive(false);
                break;
            case Popup_Index.Smithy_SkillEnchant:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupSkillEnchantUI_1");
                break;
            case Popup_Index.Smithy_SkillEnchantResult:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopopSkillEnchantResultUI");
                spriteBlack.gameObject.SetActive(false);
                break;
            case Popup_Index.Guild_InputName:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupGuildInputNameUI");
                break;
            case Popup_Index.Guild_Windows:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupWindowsUI");
                break;
            case Popup_Index.Guild_Sort:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupGuildSortUI");
                break;
            case Popup_Index.Guild_Help:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupGuildHelpUI");
                break;
            case Popup_Index.Etc_Menu:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupMenuUI_1");
                break;
            case Popup_Index.Etc_Option:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupOptionUI");
                break;
            case Popup_Index.Etc_ErrorGift:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupErrorGiftUI");
                break;
            case Popup_Index.Etc_Common:
                // Etc_Common, PopupWeb, TermsUI and two ChangeMachines pop-ups load from Resources
                // under prefab_first, not from a bundle.
                popup = SYResourceManager.load("prefab_first/PopupCommon");
                break;
            case Popup_Index.Etc_Campeign:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupCampeignUI");
                break;
            case Popup_Index.LoginBonus:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupLoginBonusUI");
                break;
            case Popup_Index.TutorialEquipGacha:
                // The tutorial pop-ups come from the ui_tutorial bundle.
                popup = SYResourceManager.loadAssetGameObject("ui_tutorial", "PopupEquipGachaTutorial");
                break;

            case Popup_Index.Tutorial_Elementmap:
                popup = SYResourceManager.loadAssetGameObject("ui_tutorial", "PopupTutorial_Elementmap");
                break;
            case Popup_Index.Tutorial_Ex1:
                popup = SYResourceManager.loadAssetGameObject("ui_tutorial", "PopupTutorial_Ex_01");
                break;
            case Popup_Index.Tutorial_Ex2:
                popup = SYResourceManager.loadAssetGameObject("ui_tutorial", "PopupTutorial_Ex_02");
                break;
            case Popup_Index.Tutorial_Ex3:
                popup = SYResourceManager.loadAssetGameObject("ui_tutorial", "PopupTutorial_Ex_03");
                break;
            case Popup_Index.Tutorial_Ex4:
                popup = SYResourceManager.loadAssetGameObject("ui_tutorial", "PopupTutorial_Ex_04");
                break;
            case Popup_Index.Tutorial_Ex5:
                popup = SYResourceManager.loadAssetGameObject("ui_tutorial", "PopupTutorial_Ex_05");
                break;
            case Popup_Index.Tutorial_Ex6:
                popup = SYResourceManager.loadAssetGameObject("ui_tutorial", "PopupTutorial_Ex_06");
                break;
            case Popup_Index.Tutorial_Ex7:
                popup = SYResourceManager.loadAssetGameObject("ui_tutorial", "PopupTutorial_Ex_07");
                break;
            case Popup_Index.Tutorial_Weapon:
                popup = SYResourceManager.loadAssetGameObject("ui_tutorial", "PopupTutorial_Weapon");
                break;

            case Popup_Index.ArenaEnter:
                // ui_arena is in SYResourceManager's local list, so this loads through
                // Resources.Load rather than from a downloaded bundle. ArenaMatch below does the
                // same.
                popup = SYResourceManager.loadAssetGameObject("ui_arena", "PopupArenaEnterUI_1");
                break;
            case Popup_Index.ArenaChat:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupArenaChatUI");
                break;
            case Popup_Index.ArenaOugi:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupArenaOugiUI");
                break;
            case Popup_Index.ArenaResult1:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupArenaCloseResultUI");
                break;
            case Popup_Index.ArenaResult2:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupArenaResultUI");
                break;
            case Popup_Index.ArenaMatch:
                popup = SYResourceManager.loadAssetGameObject("ui_arena", "PopupArenaMatchUI");
                break;
            case Popup_Index.PopupWeb:
                popup = SYResourceManager.load("prefab_first/PopupWebUI");
                break;

            case Popup_Index.ChangeMachines:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupChangeMachinesUI");
                break;
            case Popup_Index.ChangeMachinesCode:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupChangeMachinesCodeUI");
                break;
            case Popup_Index.ChangeMachinesCodeInpunt:
                popup = SYResourceManager.load("prefab_first/PopupChangeMachinesCodeInpuntUI");
                break;
            case Popup_Index.ChangeMachinesError:
                popup = SYResourceManager.load("prefab_first/PopupChangeMachinesErrorUI");
                break;
            case Popup_Index.AddDbeast:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupAddDbeastUI");
                break;
            case Popup_Index.APBPErrorUI:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupAPBPErrorUI");
                break;
            case Popup_Index.BuyCash:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupBuyCashUI");
                break;
            case Popup_Index.TermsUI:
                popup = SYResourceManager.load("prefab_first/TermsUI");
                break;
            case Popup_Index.PopupAddMountItemUI:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupAddMountItemUI_1");
                break;
            case Popup_Index.PopupFriendsSortUI:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupFriendsSortUI");
                break;
            case Popup_Index.PopupMessageUI:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupMessageUI");
                break;
            case Popup_Index.PopupEventMissionRewardItem:
                popup = SYResourceManager.loadAssetGameObject("popup", "PopupEventMissionRewardItem_1");
                break;
            case Popup_Index.PopupEventBuy:
                popup = SYResourceManager.loadAssetGameObject("ui_event", "Event_Shop_Popup_1");
                break;
            
            case Popup_Index.PopupPVPDailyReward:
                popup = SYResourceManager.loadAssetGameObject("ui_pvp", "PVP_RESULT_BONUS_POPUP");
                break;

            case Popup_Index.PopupPVPGradeReward:
                popup = SYResourceManager.loadAssetGameObject("ui_pvp", "PVP_RANK_BONUS_POPUP");
                break;

            case Popup_Index.PopupPVPRankInfo:
                popup = SYResourceManager.loadAssetGameObject("ui_pvp", "PVP_RANKING_POPUP");
                break;


            default:
                break;
        }

        // Only the latest push's type is remembered. The types of the pop-ups below it are not
        // tracked.
        m_now_popup_index = index;

        m_tk2dUIPopupLayer.gameObject.SetActive(IS_popupTk2dUI);

        if (IS_popupTk2dUI == true)
        {
            m_tk2dUIPopupLayer.gameObject.SetActive(true);
            popup_tk2dUI = m_tk2dUIPopupLayer.addChild(popup_tk2dUI);
            popup_tk2dUI.GetComponent<SYLayer>().init();
        }
        else
        {
            m_tk2dUIPopupLayer.removeAllChild();
            m_tk2dUIPopupLayer.gameObject.SetActive(false);
        }

        // Depth uses the count before this pop-up is listed: with step 50, the first push gets 0,
        // the second 50 and the third 100. It is written onto the picked asset before addChild.
        int popupLayerDepth = PopupDepth();
        UIPanel popupPanel = popup.GetComponent<UIPanel>();
        popupPanel.depth = popupLayerDepth;

        GameObject popupObj = m_PopupLayer.addChild(popup);
        // Listed before init, so code run by init already sees this pop-up as the list's last
        // entry.
        m_now_layer_PopupList.Add(popupObj);
        SYLayer popup_layer = popupObj.GetComponent<SYLayer>();

        // _dic is passed only when given. Otherwise the parameterless init runs.
        if (_dic != null)
        {
            popup_layer.init(_dic);
        }
        else
        {
            popup_layer.init();
        }

        // Reads the depth from the added object's own panel and puts the backdrop 10 below it,
        // e.g. 40 under a pop-up at 50.
        if (popup_layer != null)
        {
            popupPanel = popup_layer.gameObject.GetComponent<UIPanel>();
            SetSpriteBlackDepth(popupPanel.depth);
        }
        return popupObj;
    }

    /// <summary>
    /// Returns the open count times m_PopupDepthUp. With 3 pop-ups open and a step of 50, the next
    /// one gets 150.
    /// </summary>
    int PopupDepth()
    {
        return m_now_layer_PopupList.Count * m_PopupDepthUp;
    }

    /// <summary>
    /// With the default step, the backdrop lands between the top pop-up and the one below it: a top
    /// at 100 puts it at 90, over the pop-up at 50. A lone pop-up at 0 puts it at -10.
    /// </summary>
    void SetSpriteBlackDepth(int _popupLayerDepth)
    {
        UIPanel backPanel = spriteBlack.GetComponent<UIPanel>();
        backPanel.depth = _popupLayerDepth - 10;
    }

    /// <summary>
    /// Returns to the no-pop-up state. It empties both layers, drops the list to null so the next
    /// push starts a new one, resets the type to None, hides the layer and restores the top effect.
    /// </summary>
    public void closeAll()
    {
        m_PopupLayer.removeAllChild();
        m_tk2dUIPopupLayer.removeAllChild();
        if (m_now_layer_PopupList != null)
        {
            m_now_layer_PopupList.Clear();
            m_now_layer_PopupList = null;
        }

        m_now_popup_index = Popup_Index.None;

        m_PopupLayer.gameObject.SetActive(false);
        SYEffectManager.Instance.TopEffectSetActive(true);
    }

    /// <summary>
    /// Pops the last-listed pop-up. If one remains, the backdrop moves under the new top. If the
    /// stack is now empty, or was empty already, closeAll resets everything. Either way, the second
    /// layer is emptied at the end.
    /// </summary>
    public void close()
    {
        if (m_now_layer_PopupList.Count > 0)
        {
            GameObject popupObj = m_now_layer_PopupList[m_now_layer_PopupList.Count - 1];
            m_now_layer_PopupList.Remove(m_now_layer_PopupList[m_now_layer_PopupList.Count - 1]);
            popupObj.GetComponent<SYLayer>().removeChildFromParent();

            // 다음 팝업 뎁스를 받아와서 배경 스프라이트 뎁스를 수정한다

            if (m_now_layer_PopupList.Count > 0)
            {
                // Reads the new top's panel depth directly. Popping the third pop-up (depth 100)
                // leaves the second at 50, so the backdrop goes to 40.
                int popupDepth = m_now_layer_PopupList[m_now_layer_PopupList.Count - 1].GetComponent<UIPanel>().depth;
                SetSpriteBlackDepth(popupDepth);
            }
            else
            {
                closeAll();
                SYEffectManager.Instance.TopEffectSetActive(true);
            }
        }
        else
        {
            closeAll();
            SYEffectManager.Instance.TopEffectSetActive(true);
        }
        m_tk2dUIPopupLayer.removeAllChild();
    }

    /// <summary>
    /// Destroys the backdrop at once and clears the reference, so the next push or
    /// close(SYLayer_Popup) builds a new one for the current screen.
    /// </summary>
    void closeBackground()
    {
        if (spriteBlack != null)
        {

            DestroyImmediate(spriteBlack.gameObject);
        }
        spriteBlack = null;
    }

    /// <summary>
    /// Closes a specific pop-up, which need not be on top. Unlike close(), emptying the stack here
    /// destroys the backdrop and clears the pop-up type but keeps the list non-null and the layer
    /// active.
    /// </summary>
    public void close(SYLayer_Popup popup)
    {
        if (m_now_layer_PopupList.Count > 0)
        {
            // Removes by object, so a pop-up below the top can be taken out. The others keep their
            // depths, which leaves a gap in the 0, 50, 100 sequence.
            m_now_layer_PopupList.Remove(popup.gameObject);
        }

        popup.removeChildFromParent();

        if (m_now_layer_PopupList.Count == 0)
        {
            closeBackground();
            m_now_popup_index = Popup_Index.None;
        }
        else
        {
            // A backdrop is rebuilt if it was destroyed while pop-ups remain.
            if (spriteBlack == null)
            {
                spriteBlack = PopupBlackLoadPath();
            }
        }

        // Once the stack is empty, closeBackground has already nulled spriteBlack, so this only
        // runs while a pop-up remains. The backdrop then goes under the last-listed one.
        if (spriteBlack != null)
        {
            // 다음 팝업 뎁스를 받아온다
            GameObject nextPopup = m_now_layer_PopupList[m_now_layer_PopupList.Count - 1];
            UIPanel nextPopupPanel = nextPopup.gameObject.GetComponent<UIPanel>();
            SetSpriteBlackDepth(nextPopupPanel.depth);
        }
    }

    /// <summary>
    /// The text is stored first because the Error case in pushPopup reads the msg field, not init
    /// data.
    /// </summary>
    public void pushErrorPopup(string _msg)
    {
        msg = _msg;
        pushPopup(Popup_Index.Error);
    }

    /// <summary>
    /// Holds the latest error text between pushErrorPopup and the Error case. Nothing clears it.
    /// </summary>
    private string msg;
}
