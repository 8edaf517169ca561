/*
 * Shows the post-battle result screen. For every character the data manager reports as placed, it
 * loads a character model into the matching tk2d anchor, fills the matching
 * ItemBattleCharacterInfo panel with new and old data, and queues each character whose level rose.
 * init must run first, because it fetches the tk2d companion and hides every panel before
 * SetLoadChara reveals only the used ones. ActionPopupClose blocks clicks for two seconds. After
 * that, OnClick either advances the tutorial, opens a level-up popup, or pushes the reward popup,
 * and OnLevelUpClick steps through the rest of the level-up queue one entry per call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleResultUI : SYLayer {

    /// <summary>
    /// Hidden while clicks are blocked and shown once ActionPopupClose finishes; every use is
    /// null-checked, so it may be left unassigned.
    /// </summary>
    public GameObject objtts;

    /// <summary>
    /// Panels indexed by placement order. SetLoadChara fills index 0, 1, 2 in turn, so this list
    /// and tk2dObj.tranList each need at least as many entries as there are placed characters.
    /// </summary>
    public List<ItemBattleCharacterInfo> characterInfoList = new List<ItemBattleCharacterInfo>();

    /// <summary>
    /// Queue of characters whose level is above their old data, consumed from the front by
    /// OnLevelUp and OnLevelUpClick.
    /// </summary>
    List<CharacterUIInfo> characterLevelUpList = new List<CharacterUIInfo>();
    ItemBattleLevelUpUI itemBattleLevelUpUI;

    BattleResultUI_tk2d tk2dObj;

    #region mcode

    /// <summary>
    /// True while clicks are ignored: set during the two-second wait in ActionPopupClose, and set
    /// again by OnClick so that a click is handled only once.
    /// </summary>
    protected bool nextButton;

    #endregion

    public override void init(Dictionary<string, object> _dic)
    {
        if (objtts != null)
            objtts.gameObject.SetActive(false);

        // The dictionary must hold a GameObject under "tk2dObj" with a BattleResultUI_tk2d
        // component; SetLoadChara parents the models to its transforms.
        tk2dObj = ((GameObject)_dic["tk2dObj"]).GetComponent<BattleResultUI_tk2d>();

        // Every panel starts hidden, and SetLoadChara shows only the ones it fills.
        for (int i = 0; i < characterInfoList.Count; i++) {
            characterInfoList[i].gameObject.SetActive(false);
        }

        SetLoadChara();
        StartCoroutine(ActionPopupClose());
    }

    public void SetLoadChara (){
        ArrayList positionList = SYGameDataManager.Instance.CharacterInfo.getCharacterPositions ();

        int positionCount = 0;
        List<CharacterUIInfo> saveCharacterList = new List<CharacterUIInfo> ();
        ArrayList charaList = SYGameDataManager.Instance.CharacterInfo.getCharacterList ();

        // Walks the full character list and keeps only placed characters. positionCount counts
        // placed characters rather than reading their stored position, so slots fill in list
        // order. Example: for a list of A (unplaced), B and C, B goes to slot 0 and C goes to slot
        // 1.
        foreach (object pos in charaList) {
            Dictionary<string, object> positionInfo = (Dictionary<string, object>)pos;
            string id = positionInfo["character_id"].ToString ();

            // -1 marks a character with no position; such a character gets no panel or model.
            if (SYGameDataManager.Instance.CharacterInfo.getCharacterPosition (id) == -1) {
                continue;
            }
            Dictionary<string, object> charaInfo = SYGameDataManager.Instance.CharacterInfo.getCharacterData (id);
            CharacterUIInfo characterInfo = new CharacterUIInfo (charaInfo);
            saveCharacterList.Add (characterInfo);

            Dictionary<string, object> oldCharaInfo = SYGameDataManager.Instance.CharacterInfo.getOldCharacterData (id);
            CharacterUIInfo oldCharacterInfo = new CharacterUIInfo (oldCharaInfo);
            // Only a strictly higher level queues a level-up; the same level with more exp does
            // not.
            if(characterInfo.level > oldCharacterInfo.level) {
                characterLevelUpList.Add (characterInfo);
            }
            GameObject itemObject = SYResourceManager.loadAssetResourcesGameObject ("spine_character", "CHARACTER");
            itemObject.transform.parent = tk2dObj.tranList[positionCount];
            itemObject.transform.localPosition = Vector3.zero;
            itemObject.transform.localScale = Vector3.one;
            SYUserScript userScript = itemObject.GetComponent<SYUserScript> ();
            userScript.initUI (characterInfo.id, characterInfo.jobId, characterInfo.level, SYGameDataManager.Instance.CharacterInfo);

            characterInfoList[positionCount].gameObject.SetActive(true);
            // The panel also receives the model. It reinitialises the model with old data and,
            // after a level-up animation, switches it back to current data.
            characterInfoList[positionCount].SetCharacterInfoLevel(characterInfo, oldCharacterInfo, userScript, gameObject);
            positionCount++;
        }
    }

    /// <summary>
    /// Creates the level-up popup under this layer for the first queued character and removes that
    /// entry, so the next OnLevelUpClick starts from the second. The queue must not be empty;
    /// OnClick checks this before calling.
    /// </summary>
    private void OnLevelUp() {
        GameObject itemObject = SYResourceManager.loadAssetResourcesGameObject ("ui_game", "ItemBattleLevelUpUI");
        itemObject.transform.parent = transform;
        itemObject.transform.localPosition = Vector3.zero;
        itemObject.transform.localScale = Vector3.one;
        itemBattleLevelUpUI = itemObject.GetComponent<ItemBattleLevelUpUI> ();
        itemBattleLevelUpUI.init (characterLevelUpList[0].id, gameObject);
        characterLevelUpList.Remove (characterLevelUpList[0]);
    }

    private void OnLevelUpClick () {
        SoundManager.Instance.PlayEffectSoundLoopStop(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);
        // While entries remain, the same popup is reused for the next one; once the queue is
        // empty, the popup is destroyed and the reward popup is pushed. Example: with two
        // level-ups, OnClick shows the first, the first OnLevelUpClick shows the second, and the
        // second closes the popup.
        if (characterLevelUpList.Count > 0) {
            itemBattleLevelUpUI.SetLevelUI (characterLevelUpList[0].id);
            characterLevelUpList.Remove (characterLevelUpList[0]);
        }
        else {
            DestroyImmediate (itemBattleLevelUpUI.gameObject);
            SYPopupManager.Instance.pushPopup(Popup_Index.Mission_RewardItem);
        }
    }

    /// <summary>
    /// Started from init: blocks OnClick for two seconds while objtts is hidden, then unblocks
    /// clicks and shows it.
    /// </summary>
    public IEnumerator ActionPopupClose()
    {
        nextButton = true;
        if (objtts != null)
            objtts.gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);
        nextButton = false;
        if (objtts != null)
            objtts.gameObject.SetActive(true);
    }

    public void OnClick()
    {
        // This class does not clear the flag after the wait, so only the first click after the
        // wait takes effect.
        if (nextButton) return;
        nextButton = true;

        // The tutorial takes precedence over level-up and reward handling.
        if (SYTutorialManager.Instance.IsTutorial) {
            SoundManager.Instance.PlayEffectSoundLoopStop(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);
            SYTutorialManager.Instance.next();
        }
        else if (characterLevelUpList.Count > 0) {

            OnLevelUp();
        }
        else {
            SoundManager.Instance.PlayEffectSoundLoopStop(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);
            SYPopupManager.Instance.pushPopup(Popup_Index.Mission_RewardItem);
        }
    }
}
