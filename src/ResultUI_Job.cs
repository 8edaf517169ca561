/*
 * Shows job level results after a raid. It places each positioned character's model and info
 * panel, then walks through a queue of level-up popups before moving on to the raid list. Input is
 * blocked for two seconds after opening. Each accepted click either shows the next queued level-up
 * or leaves the screen. The tk2d object supplied in init provides the anchor for each character
 * model.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultUI_Job : SYLayer {
    public List<ItemCharacterInfo_JobLevel> characterInfoList = new List<ItemCharacterInfo_JobLevel>();
    public GameObject objtts;

    /// <summary>
    /// Job infos whose level rose. They are consumed from the front as popups are shown.
    /// </summary>
    private List<JobLevelUp> characterLevelUpList = new List<JobLevelUp>();
    private ItemRaidLevelUpUI itemBattleLevelUpUI;
    private BattleResultUI_tk2d tk2dObj;

    /// <summary>
    /// While true, OnClick ignores input.
    /// </summary>
    protected bool nextButton = false;

    public override void init(Dictionary<string, object> _dic) {
        if(objtts != null) {
            objtts.gameObject.SetActive(false);
        }

        SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);

        // _dic must contain "tk2dObj", a GameObject with BattleResultUI_tk2d. Otherwise this line
        // throws.
        tk2dObj = ((GameObject)_dic["tk2dObj"]).GetComponent<BattleResultUI_tk2d>();

        // 캐릭터 모습.
        for(int i = 0; i < characterInfoList.Count; i++) {
            characterInfoList[i].gameObject.SetActive(false);
        }
        // Must run after tk2dObj is set, because SetLoadChara parents models under its tranList.
        SetLoadChara();

        StartCoroutine(ActionPopupClose());
    }

    public void SetLoadChara() {
        // Counts only placed characters. It picks both the tranList anchor and the
        // characterInfoList entry, so both lists need at least as many elements as there are
        // positioned characters.
        int i = 0;

        ArrayList characterList = SYGameDataManager.Instance.CharacterInfo.getCharacterList();
        foreach(object obj in characterList) {
            Dictionary<string, object> cd = (Dictionary<string, object>)obj;
            string _charcterID = cd["character_id"].ToString();

            // Characters with position -1 are not in the party. They are skipped and do not
            // advance i.
            if(SYGameDataManager.Instance.CharacterInfo.getCharacterPosition(_charcterID) == -1) {
                continue;
            }

            Dictionary<string, object> _characterData = SYGameDataManager.Instance.CharacterInfo.getCharacterData(_charcterID);
            CharacterUIInfo _characterInfo = new CharacterUIInfo(_characterData);

            // 직업 정보 
            Dictionary<string, object> _jobInfo = SYGameDataManager.Instance.CharacterInfo.getJobWithName(_characterInfo.id, _characterInfo.jobId);
            JobLevelUp JobInfoUI = new JobLevelUp(_jobInfo);
            int level = int.Parse(_jobInfo["level"].ToString());
            int old = int.Parse(_jobInfo["level_previous"].ToString());

            // Only a real rise is queued. With level 5 and level_previous 4, the job is queued.
            // With 5 and 5, it is not.
            if(level > old) {
                characterLevelUpList.Add(JobInfoUI);
            }

            GameObject _charObj = SYResourceManager.loadAssetResourcesGameObject(
                                    "spine_character",
                                    "CHARACTER");

            _charObj.transform.parent = tk2dObj.tranList[i];
            _charObj.transform.localPosition = Vector3.zero;
            _charObj.transform.localScale = Vector3.one;

            SYUserScript _userScript = _charObj.GetComponent<SYUserScript>();
            _userScript.initUI(_characterInfo.id, _characterInfo.jobId, _characterInfo.level, SYGameDataManager.Instance.CharacterInfo);

            characterInfoList[i].gameObject.SetActive(true);
            characterInfoList[i].SetCharacterInfo(_characterInfo, JobInfoUI);

            i++;
        }
    }

    /// <summary>
    /// Reuses the popup that OnLevelUp created, so OnLevelUp must have run first. When the queue is
    /// empty, it leaves the screen.
    /// </summary>
    private void OnLevelUpClick() {
        if(characterLevelUpList.Count > 0) {
            itemBattleLevelUpUI.init(characterLevelUpList[0].jobId, characterLevelUpList[0].level, characterLevelUpList[0].oldLevel, characterLevelUpList[0].charaId, gameObject);
            characterLevelUpList.Remove(characterLevelUpList[0]);
        } else {
            NextScene();
        }
    }

    /// <summary>
    /// Creates the popup under this layer for the first queued level-up and passes this GameObject
    /// to it.
    /// </summary>
    private void OnLevelUp() {
        GameObject obj = SYResourceManager.loadAssetResourcesGameObject("ui_game", "ItemRaidLevelUpUI", transform, Vector3.zero, Vector3.one);
        itemBattleLevelUpUI = obj.GetComponent<ItemRaidLevelUpUI>();
        itemBattleLevelUpUI.init(characterLevelUpList[0].jobId, characterLevelUpList[0].level, characterLevelUpList[0].oldLevel, characterLevelUpList[0].charaId, gameObject);

        UIPanel panel = obj.GetComponent<UIPanel>();
        // Puts the popup 20 panel depths above this layer so it draws on top.
        panel.depth = gameObject.GetComponent<UIPanel>().depth + 20;
        characterLevelUpList.Remove(characterLevelUpList[0]);
    }

    /// <summary>
    /// Blocks clicks for two seconds after opening. objtts stays hidden until the wait ends.
    /// </summary>
    public IEnumerator ActionPopupClose() {
        nextButton = true;

        if(objtts != null) {
            objtts.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(2.0f);
        nextButton = false;
        
        if(objtts != null) {
            objtts.gameObject.SetActive(true);
        }
    }

    public void OnClick() {
        if(nextButton) {
            return;
        }
        // After one accepted click, later clicks are ignored; nothing in this class clears the
        // flag again.
        nextButton = true;

        SoundManager.Instance.PlayEffectSoundLoopStop(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);

        // With two queued level-ups, this click shows the first. The next two OnLevelUpClick calls
        // show the second and then leave the screen.
        if(characterLevelUpList.Count > 0) {
            OnLevelUp();
        } else {
            NextScene();
        }
    }

    /// <summary>
    /// Virtual, so subclasses can send the player to a different layer.
    /// </summary>
    public virtual void NextScene() {
        SYSceneManager.Instance.pushLayer(Layer_Index.RaidList);
    }
}
