/*
 * Drives the smithy screen as a set of pages, of which one page's panels are shown at a time. init
 * prepares the job-enchant and library panels, opens the Main page, then sets up either the
 * tutorial speech text or the normal help label. Navigation goes through ChangeType, which records
 * the page in smithyType, titles the top bar, sets the help text and toggles the panels; the click
 * handlers and the header back button only choose the next page. textOn is true while the tutorial
 * text box is still running and blocks the gacha popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SmithyUI_1 : SYLayer
{
    //캐릭터
    public GameObject objChara;
    public UITexture spriteChara;
    //학원장 대화
    public UISprite spriteIconSpeechbubble;
    public SYTextBox textBox;
    public UILabel labelEx;
    //페이지
    public GameObject objSmithyMain;    //대장간 메인(상점)
    public GameObject objEnchant;       //대장간 장비 강화 타입
    public GameObject objAlchemy;       //대장간 연금 타입
    public SmithyUI_Exchange_1 exchange;           //연금 타입_교환
    public Smithy_JobEnchantSelect jobEnchantSelect; //스킬 강화
    public Smithy_Library_1 objLibrary;
    /// <summary>
    /// Current page. ChangeType writes it, and Refresh and the back button read it to redraw or
    /// step back.
    /// </summary>
    eSmithyType smithyType = eSmithyType.Main;

    /// <summary>
    /// Set by CheckTutorial when the tutorial text starts and cleared by finishTextBox; while it is
    /// true, OnGachaClick opens nothing.
    /// </summary>
    bool textOn = false;

    public enum eSmithyType
    {
        None,
        Main,           //메인,(상점)
        Enchant,        //장비 강화 타입
        Alchemy,        //연금 타입
        Alchemy_Exchange,//교환
        JobEnchantSelect,
        Library
    }

    public override void init(Dictionary<string, object> _dic)
    {

        textOn = false;
        // Runs before ChangeType because it assigns jobEnchantSelect.tk2dObj from the "tk2dObj"
        // entry of _dic, and every ChangeType case dereferences that field.
        jobEnchantSelect.init(_dic);
        objLibrary.init();
        smithyType=eSmithyType.Main;
        ChangeType(smithyType);
        // Runs after ChangeType, so the visibility it sets for the help label, text box and bubble
        // icon is the final state.
        CheckTutorial();

        SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
    }

	/// <summary>
	/// In tutorial mode it swaps the help label for the text box and picks the spoken line from the
	/// character data; otherwise it shows the help label and, on the first visit, a tutorial popup.
	/// </summary>
	void CheckTutorial()
	{
		if (SYTutorialManager.Instance.IsTutorial)
		{
			textBox.gameObject.SetActive(true);
			labelEx.gameObject.SetActive(false);
			spriteIconSpeechbubble.gameObject.SetActive(false);

            ArrayList list = SYGameDataManager.Instance.CharacterInfo.getCharacterList();

			// Default text id, kept when no leader-1 character has one of the four listed ids.
			int serverTextid = 74601;

            // Each leader-0 entry overwrites the portrait, so the last one in the list wins. A
            // leader-1 entry with an id such as "CHARA0003" switches the text id to 74603.
            foreach (object data in list)
            {
                Dictionary<string, object> UserData = SYDefine.convertObjectToDictionary(data);
                int leader = SYDefine.convertObjectToInt(UserData, "leader");

                if (leader == 0)
                {
                    string charaId = SYDefine.convertObjectToString(UserData, "character_id");
                    spriteChara.mainTexture = Defien_Character.GetCharaImg(charaId);
                    spriteChara.MakePixelPerfect();
                }
                else if (leader == 1)
                {
                    string charaId = SYDefine.convertObjectToString(UserData, "character_id");
                    switch (charaId)
                    {
                        case "CHARA0001":
                            serverTextid = 74601;
                            break;

                        case "CHARA0002":
                            serverTextid = 74602;
                            break;

                        case "CHARA0003":
                            serverTextid = 74603;
                            break;

                        case "CHARA0004":
                            serverTextid = 74604;
                            break;
                    }
                }
            }
			// The handler clears textOn when the text box reports that it has finished, which
			// re-enables the gacha popup.
			textBox.FinishEvent += finishTextBox;

			textBox.setText(Define.GetSYServerText(serverTextid));

            textOn = true;
		}
		else
		{
			// The popup appears only while the "SmithyUIFirst" preference holds no stored text.
			// Writing "Y" right after means it shows only once.
			if (PlayerPrefs.GetString("SmithyUIFirst").Length == 0)
			{
				SYPopupManager.Instance.pushPopup(Popup_Index.Tutorial_Ex3);
				PlayerPrefs.SetString("SmithyUIFirst", "Y");
			}
			labelEx.gameObject.SetActive(true);
			textBox.gameObject.SetActive(false);
			spriteIconSpeechbubble.gameObject.SetActive(true);
		}
	}

    public void finishTextBox(SYTextBox textbox)
    {
        textOn = false;
    }

    /// <summary>
    /// Each case sets every page panel, so only the chosen page's panels stay active. Some cases
    /// also re-run that page's setup, such as exchange.init or objLibrary.SetLibrary. None has no
    /// case and changes nothing except smithyType.
    /// </summary>
    void ChangeType(eSmithyType _smithyType)
    {
        smithyType=_smithyType;
        switch (_smithyType)
        {
            case eSmithyType.Main:
                SYSceneManager.Instance.NowLayer_Top.GetComponent<TopUserInfoUI>().SetPageTitle(Define.GetSYServerText(40001));
                labelEx.text=Define.GetSYServerText(40016);
                objSmithyMain.SetActive(true);
                objEnchant.SetActive(false);
                objAlchemy.SetActive(false);
                exchange.gameObject.SetActive(false);
                objChara.SetActive(true);
                // Character pages also have a separate tk2d layer, and it must be hidden together
                // with the panel.
                jobEnchantSelect.tk2dObj.gameObject.SetActive(false);
                jobEnchantSelect.gameObject.SetActive(false);
                objLibrary.gameObject.SetActive(false);
                break;
            case eSmithyType.Enchant:
                SYSceneManager.Instance.NowLayer_Top.GetComponent<TopUserInfoUI>().SetPageTitle(Define.GetSYServerText(41001));
                labelEx.text=Define.GetSYServerText(41009);
                objSmithyMain.SetActive(false);
                objEnchant.SetActive(true);
                objAlchemy.SetActive(false);
                exchange.gameObject.SetActive(false);
                objChara.SetActive(true);
                jobEnchantSelect.tk2dObj.gameObject.SetActive(false);
                jobEnchantSelect.gameObject.SetActive(false);
                objLibrary.gameObject.SetActive(false);
             
                break;
            case eSmithyType.Alchemy:
                SYSceneManager.Instance.NowLayer_Top.GetComponent<TopUserInfoUI>().SetPageTitle(Define.GetSYServerText(43009));
                labelEx.text=Define.GetSYServerText(43007);
                objSmithyMain.SetActive(false);
                objEnchant.SetActive(false);
                objAlchemy.SetActive(true);
                exchange.gameObject.SetActive(false);
                objChara.SetActive(true);
                jobEnchantSelect.tk2dObj.gameObject.SetActive(false);
                jobEnchantSelect.gameObject.SetActive(false);
                objLibrary.gameObject.SetActive(false);
             
                break;
            case eSmithyType.Alchemy_Exchange:
                SYSceneManager.Instance.NowLayer_Top.GetComponent<TopUserInfoUI>().SetPageTitle(Define.GetSYServerText(43009));
                labelEx.text=Define.GetSYServerText(43211);
                objSmithyMain.SetActive(false);
                objEnchant.SetActive(false);
                objAlchemy.SetActive(false);
                exchange.gameObject.SetActive(true);
                // Called on every entry, so the exchange lists are rebuilt from the item data each
                // time this page opens.
                exchange.init();
                objChara.SetActive(true);
                jobEnchantSelect.tk2dObj.gameObject.SetActive(false);
                jobEnchantSelect.gameObject.SetActive(false);
                objLibrary.gameObject.SetActive(false);
               
                break;
            case eSmithyType.JobEnchantSelect:
                SYSceneManager.Instance.NowLayer_Top.GetComponent<TopUserInfoUI>().SetPageTitle(Define.GetSYServerText(45001));
                // This case hides objChara and shows the tk2d character layer. It leaves
                // labelEx.text as the previous page set it.
                objSmithyMain.SetActive(false);
                objEnchant.SetActive(false);
                objAlchemy.SetActive(false);
                exchange.gameObject.SetActive(false);
                objChara.SetActive(false);
                jobEnchantSelect.tk2dObj.gameObject.SetActive(true);
                jobEnchantSelect.gameObject.SetActive(true);
                objLibrary.gameObject.SetActive(false);
                break;
            case eSmithyType.Library:
                SYSceneManager.Instance.NowLayer_Top.GetComponent<TopUserInfoUI>().SetPageTitle(Define.GetSYServerText(47001));
                objSmithyMain.SetActive(false);
                objEnchant.SetActive(false);
                objAlchemy.SetActive(false);
                exchange.gameObject.SetActive(false);
                objChara.SetActive(true);
                jobEnchantSelect.tk2dObj.gameObject.SetActive(false);
                jobEnchantSelect.gameObject.SetActive(false);
                objLibrary.gameObject.SetActive(true);
                // Called after the panel is activated, on every entry to this page.
                objLibrary.SetLibrary();
                break;
        }
    }

    /// <summary>
    /// Re-applies the current page, which also re-runs the exchange or library setup when one of
    /// those pages is open.
    /// </summary>
    public void Refresh()
    {
        ChangeType(smithyType);
    }

    /// <summary>
    /// 하단 헤더 뒤로가기 버튼 클릭
    /// </summary>
    public override bool OnHeaderBtnClick()
    {
         // Returning false means the press was handled here. Alchemy_Exchange steps back to
         // Alchemy, while Enchant, Alchemy, JobEnchantSelect, Library and None go to Main. Only
         // the Main page returns true.
         if (smithyType != eSmithyType.Main)
          {
             if (smithyType == eSmithyType.Alchemy_Exchange)
             {
                  smithyType = eSmithyType.Alchemy;
              }
              else
              {
                 smithyType = eSmithyType.Main;

              }
             ChangeType(smithyType);
             return false;
         }


        return true;
    }

    void OnGachaClick()
    {
        // Blocked while the tutorial text is still playing.
        if (!textOn)
            SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_Gacha);
    }

    void OnEquipEnchantTypeClick()
    {
        // Skips ChangeType when this page is already open, so the panels and page setup are not
        // reset again.
        if (smithyType == eSmithyType.Enchant)
            return;

        smithyType = eSmithyType.Enchant;
        ChangeType(smithyType);
    }

    void OnAlchemyTypeClick()
    {
        if (smithyType == eSmithyType.Alchemy)
            return;

        smithyType = eSmithyType.Alchemy;
        ChangeType(smithyType);
    }

    void OnJobEnchantClick()
    {

        if (smithyType == eSmithyType.JobEnchantSelect)
            return;

        smithyType = eSmithyType.JobEnchantSelect;
        ChangeType(smithyType);
    }

    void OnLibraryClick()
    {
        if (smithyType == eSmithyType.Library)
            return;

        smithyType = eSmithyType.Library;
        ChangeType(smithyType);
    }

    /// <summary>
    /// These popup handlers leave smithyType unchanged, so the same page stays underneath the
    /// popup.
    /// </summary>
    void OnSellClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_SellItem);
    }

    void OnEquipEnchantClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_EquipEnchant);
    }

    void OnEquipEvolutionClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_EquipEvolve);
    }

    void OnEquipSkillEnchantClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_SkillEnchant);
    }

    void OnAlchemyRandomClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_AlchemyRandom);
    }

    /// <summary>
    /// From this page the back button returns to Alchemy rather than to Main.
    /// </summary>
    void OnExchangeClick()
    {
        if (smithyType == eSmithyType.Alchemy_Exchange)
            return;

        smithyType = eSmithyType.Alchemy_Exchange;
        ChangeType(smithyType);
    }
}
