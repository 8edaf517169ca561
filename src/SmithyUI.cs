/*
 * Drives the smithy screen. init sets up the job enchant and library panels, switches to the main
 * screen, runs the tutorial check and pushes a black screen effect. All screen switches go through
 * ChangeType, which stores the mode, sets the page title and activates only the matching panel.
 * Click handlers and the header back button choose the next mode from the stored one. During the
 * tutorial a text box plays a line chosen by the leader character, and textOn blocks the gacha
 * button until it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmithyUI : SYLayer
{
    public GameObject objChara;         // 이팩트때문에 명시
    public UITexture spriteChara;
    public UISprite spriteIconSpeechbubble;

    public SYTextBox textBox;

    public UILabel labelEx;



    public GameObject objSmithyMain;
    public GameObject objEnchant;
    public GameObject objAlchemy;

    public SmithyUI_Exchange exchange;

    public Smithy_JobEnchantSelect jobEnchantSelect;
    public Smithy_Library objLibrary;

    /// <summary>
    /// The screens the smithy can show. ChangeType has no case for None, so passing it changes only
    /// the stored value.
    /// </summary>
    public enum eSmithyType
    {
        None,
        Main,
        Enchant,
        Alchemy,
        Alchemy_Exchange,
        JobEnchantSelect,
        Library
    }

    /// <summary>
    /// The current screen. ChangeType writes it, and the back button and click handlers read it.
    /// </summary>
    private eSmithyType smithyType;
    /// <summary>
    /// True while the tutorial text is playing. It blocks the gacha button until finishTextBox
    /// clears it.
    /// </summary>
    private bool textOn = false;

    public override void init(Dictionary<string, object> _dic)
    {

        // The sub-panels are initialized before ChangeType toggles them, and the black screen
        // effect is pushed last.
        textOn = false;

        jobEnchantSelect.init(_dic);
        
        objLibrary.init();

        smithyType = eSmithyType.Main;
        ChangeType(smithyType);

        CheckTutorial();

        SYEffectManager.Instance.pushEffect( Effect_Index.EffectBlack );
    }


   

    void CheckTutorial()
    {

        // In the tutorial, the text box replaces the explanation label and the speech bubble.
        if (SYTutorialManager.Instance.IsTutorial)
        {
            textBox.gameObject.SetActive(true);
            labelEx.gameObject.SetActive(false);
            spriteIconSpeechbubble.gameObject.SetActive(false);
            ArrayList aryChara = SYGameDataManager.Instance.CharacterInfo.getCharacterList();
            // The default line, kept when no leader is found or the leader's id is not one of the
            // four listed below.
            int id1 = 74601;
            foreach (object aryTmp in aryChara)
            {
                Dictionary<string, object> chara = SYDefine.convertObjectToDictionary(aryTmp);
                int leader = SYDefine.convertObjectToInt(chara, "leader");

                // Every non-leader character overwrites the portrait, so the last one in the list
                // is the one shown.
                if (leader == 0)
                {
                    string characterID = SYDefine.convertObjectToString(chara, "character_id");
                    spriteChara.mainTexture = Defien_Character.GetCharaImg(characterID);
                    spriteChara.MakePixelPerfect();
                }
                else if (leader == 1)
                {
                    string characterID = SYDefine.convertObjectToString(chara, "character_id");
                    // Each known leader id has its own tutorial line; for example, CHARA0003 uses
                    // text 74603.
                    switch (characterID)
                    {
                        case "CHARA0001":
                            id1 = 74601;
                            break;
                        case "CHARA0002":
                            id1 = 74602;
                            break;
                        case "CHARA0003":
                            id1 = 74603;
                            break;
                        case "CHARA0004":
                            id1 = 74604;
                            break;
                    }
                    
                }
            }
            
            // The handler is added on each tutorial init. finishTextBox clears textOn once the
            // text ends.
            textBox.FinishEvent += new SYTextBox.FinishDelegate(finishTextBox);
            textBox.setText(Define.GetSYServerText(id1));
            textOn = true;

        }
        else
        {
            // GetString returns an empty string for a missing key. So the tutorial popup appears
            // only on the first non-tutorial visit, and the stored Y suppresses it afterwards.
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
    /// Each case sets the page title and activates only the chosen panel, plus the character on
    /// most screens. The first four screens also set the explanation text.
    /// </summary>
    private void ChangeType(eSmithyType _smithyType){


        smithyType = _smithyType;

        switch(_smithyType){

            case eSmithyType.Main:
                SYSceneManager.Instance.NowLayer_Top.GetComponent<TopUserInfoUI>().SetPageTitle(Define.GetSYServerText(40001));
                labelEx.text = Define.GetSYServerText(40016);
                objSmithyMain.SetActive(true);
                objEnchant.SetActive(false);
                objAlchemy.SetActive(false);
                exchange.gameObject.SetActive(false);
                objChara.SetActive(true);
                jobEnchantSelect.tk2dObj.gameObject.SetActive(false);
                jobEnchantSelect.gameObject.SetActive(false);
                objLibrary.gameObject.SetActive(false);
                break;

            case eSmithyType.Enchant:
                SYSceneManager.Instance.NowLayer_Top.GetComponent<TopUserInfoUI>().SetPageTitle(Define.GetSYServerText(41001));
                labelEx.text = Define.GetSYServerText(41009);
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
                labelEx.text = Define.GetSYServerText(43007);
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
                labelEx.text = Define.GetSYServerText(43211);
                objSmithyMain.SetActive(false);
                objEnchant.SetActive(false);
                objAlchemy.SetActive(false);
                exchange.gameObject.SetActive(true);
                // exchange.init runs every time this screen is entered, including through Refresh.
                exchange.init();
                objChara.SetActive(true);
                jobEnchantSelect.tk2dObj.gameObject.SetActive(false);
                jobEnchantSelect.gameObject.SetActive(false);
                objLibrary.gameObject.SetActive(false);
                break;

            // Job enchant select hides the character and leaves the previous explanation text in
            // place.
            case eSmithyType.JobEnchantSelect:
                SYSceneManager.Instance.NowLayer_Top.GetComponent<TopUserInfoUI>().SetPageTitle(Define.GetSYServerText(45001));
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
                // The library is rebuilt on every entry, including through Refresh.
                objLibrary.SetLibrary();
                break;
        }

    }

    /// <summary>
    /// Re-applies the current screen, which re-runs per-screen setup such as exchange.init or
    /// SetLibrary.
    /// </summary>
    public void Refresh(){
        ChangeType(smithyType);
    }
    

    override public bool OnHeaderBtnClick()
    {
        // Back navigation goes from exchange to alchemy and from any other non-main screen to
        // main, returning false. Only on Main does it return true.
        if(smithyType != eSmithyType.Main){

            if(smithyType == eSmithyType.Alchemy_Exchange){
                smithyType = eSmithyType.Alchemy;
            }
            else{
                smithyType = eSmithyType.Main;
            }

            ChangeType(smithyType);
            return false;
        }
        else
        {
            return true;
        }
    }



    /// Main
    // 뽑기
    private void OnGachaClick()
    {
        // Ignored while the tutorial text is playing.
        if(!textOn)
            SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_Gacha);
    }


    // 장비강화
    private void OnEquipEnchantTypeClick(){
        // Re-selecting the current screen is ignored, so its panel setup is not redone.
        if(smithyType == eSmithyType.Enchant){
            return;
        }

        smithyType = eSmithyType.Enchant;
        ChangeType(smithyType);
    }




    // 연금술
    private void OnAlchemyTypeClick(){
        if(smithyType == eSmithyType.Alchemy){
            return;
        }

        smithyType = eSmithyType.Alchemy;
        ChangeType(smithyType);
    }


// jobEnchantSelectClick
private void OnJobEnchantClick()
    {
        if (smithyType == eSmithyType.JobEnchantSelect)
        {
            return;
        }

        smithyType = eSmithyType.JobEnchantSelect;
        ChangeType(smithyType);

    }


    private void OnLibraryClick()
    {
        if (smithyType == eSmithyType.Library)
        {
            return;
        }

        smithyType = eSmithyType.Library;
        ChangeType(smithyType);

    }



    #region _Equip

    // 판매
    private void OnSellClick()
    {

        // Sell, enchant, evolve and skill enchant each only open their popup and leave the current
        // screen unchanged.
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_SellItem);

    }


    // 강화 - 장비
    private void OnEquipEnchantClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_EquipEnchant);

    }


    // 진화 - 장비
    private void OnEquipEvolutionClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_EquipEvolve);

    }


    // 강화 - 스킬
    private void OnEquipSkillEnchantClick()
    {
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_SkillEnchant);
    }

    #endregion

    #region _Item


    /// <summary>
    /// Opens the random alchemy popup without changing the screen.
    /// </summary>
    private void OnAlchemyRandomClick(){
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_AlchemyRandom);
    }


    // 재료교환
    private void OnExchangeClick(){
        // Entering the exchange from here triggers exchange.init inside ChangeType. Pressing it
        // again while already on that screen does nothing.
        if(smithyType == eSmithyType.Alchemy_Exchange){
            return;
        }

        smithyType = eSmithyType.Alchemy_Exchange;
        ChangeType(smithyType);
    }

    #endregion

}
