/*
 * Drives one character's panel on the battle result screen: name, element icon, leader or member
 * badge, stats, and an experience bar that animates from the old exp to the new.
 * SetCharacterInfoLevel is the entry point. It reads the character's exp table and its top level,
 * records current stats from the model, then reinitialises the model with old data to record and
 * show the old stats. CheckLevelUp then picks a multi-stage level-up animation, a direct bar set
 * at the cap, or a single fill within the level. The animations are coroutines that call Action
 * each frame, and after a level-up, Update spins the light sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemBattleCharacterInfo : ItemCharacterInfo 
{
    public UISlider sliderExp;              //EXP 바
    public GameObject sliderBar;            //EXP 바
    public UILabel labelExp;                //EXP %
    public UILabel labelLvUp;
    public UILabel labelAtkUp;
    public UILabel labelHpUp;
    public UILabel labelDefUp;
    public UISprite spriteLevel;
    public UISprite spriteEffectLight;

    /// <summary>
    /// Set when the level-up animation finishes; from then on, Update keeps spinning
    /// spriteEffectLight.
    /// </summary>
    bool levelUpCheck;
    /// <summary>
    /// Start time of the current light spin and its length in seconds; Update restarts the timer
    /// whenever a spin completes.
    /// </summary>
    float startEfffectTime;
    float endTime = 1.5f;

    CharacterUIInfo characterInfo;
    CharacterUIInfo characterOldInfo;
    GameObject targetObject;
    Dictionary<string, object> expInfo;
    /// <summary>
    /// exp_table maps level strings to exp thresholds. Progress within a level is (exp −
    /// table[level]) / (table[level+1] − table[level]).
    /// </summary>
    Dictionary<string, object> expDic;

    /// <summary>
    /// Stats read from the model after it was reinitialised with old data; SetCharacterLevelUpUI
    /// subtracts them from the current ones.
    /// </summary>
    int levelOld;
    int atkOld;
    int hpOld;
    int defOld;

    /// <summary>
    /// Current stats, read before the model is switched to old data.
    /// </summary>
    int atk;
    int hp;
    int def;

    /// <summary>
    /// Highest numeric key in the exp table, treated as the level cap; found in
    /// SetCharacterInfoLevel.
    /// </summary>
    int charaMaxLevel = 0;

    SYUserScript userScript;

    /// <summary>
    /// Order matters here. Current stats must be read from the model before it is reinitialised
    /// with old data, because afterwards getAttack, getDefense and HP report old values. level is
    /// an inherited member and holds the current level for the later level delta.
    /// </summary>
    public void SetCharacterInfoLevel(CharacterUIInfo _characterInfo, CharacterUIInfo _characterOldInfo, SYUserScript _userScript, GameObject _targetObject) {
        characterInfo = _characterInfo;
        characterOldInfo = _characterOldInfo;
        
        userScript = _userScript;
        targetObject = _targetObject;

        level = _characterInfo.level;
        atk = (int)_userScript.getAttack();
        def = (int)_userScript.getDefense();
        hp = _userScript.HP;


        expInfo = SYGameInfoManager.Instance.getInfoByCharacterID("character_exp_table_list", characterInfo.id);
        expDic = (Dictionary<string, object>)expInfo["exp_table"];
        // Every key is parsed as an integer, so a non-numeric key makes int.Parse throw.
        foreach(KeyValuePair<string, object> pair in expDic) {
            int levelData = int.Parse(pair.Key);
            if(levelData > charaMaxLevel) {
                charaMaxLevel = levelData;
            }
        }

        labelName.text = characterInfo.name;

        SetLevelUpOjbect(false);

        // A weaponIdx of 0 means no weapon and hides the element icon; otherwise the icon shows
        // the equipped weapon's element.
        if (_characterInfo.weaponIdx != 0) {
            EquipUIInfo equipInfo = new EquipUIInfo(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_characterInfo.weaponIdx));
            spriteAttribute.gameObject.SetActive (true);
            spriteAttribute.spriteName = DefineIcon.GetElementIcon_S((DefineItem.eElement)equipInfo.element);
            spriteAttribute.MakePixelPerfect ();
        }
        else {
            spriteAttribute.gameObject.SetActive (false);
        }
        // leader == 1 shows the leader badge; any other value shows the member badge.
        spriteMember.spriteName = _characterInfo.leader == 1 ? "icon_c_leader" : "icon_c_member";
        spriteMember.MakePixelPerfect();

        // With old data present, the bar animates from the old exp. Without it, the bar is set
        // directly to the current progress.
        if(characterOldInfo != null) {
            // Builds a character-info object from the old data plus the current equipment list and
            // mounts. The model is initialised against it instead of the data manager's live
            // object, so it reports old stats.
            Dictionary<string, object> sm_MemberCharInfo = SYGameDataManager.Instance.CharacterInfo.getOldCharacterData (_characterInfo.id);
            Dictionary<string, object> sm_MountCharInfo = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentMountInfo (_characterInfo.id);

            ArrayList sm_EquipList = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentList ();
            SYCharacterInfo oldCharaInfo = new SYCharacterInfo (sm_MemberCharInfo, new SYEquipmentInfo (sm_EquipList, sm_MountCharInfo));
            _userScript.initUI (_characterOldInfo.id, _characterOldInfo.jobId, _characterOldInfo.level, oldCharaInfo);

            levelOld = characterOldInfo.level;
            atkOld = (int)_userScript.getAttack();
            hpOld = _userScript.HP;
            defOld = (int)_userScript.getDefense();
            SetCharacterInfoUI(characterOldInfo.level, _userScript);
            CheckLevelUp();
        }
        else {
            SetCharacterInfoUI(characterInfo.level, _userScript);
            SetProgressBar();
        }
    }

    /// <summary>
    /// Three paths. A raised level runs ActionExpUp. The same level at the cap sets the bar to 0%
    /// without animation. Any other case runs ActionExp within the level. The looping exp sound
    /// starts for both animated paths and is stopped when they finish.
    /// </summary>
    private void CheckLevelUp() {
        if(characterInfo.level > characterOldInfo.level) {
            SoundManager.Instance.PlayEffectSoundLoop_Retain(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, true);
            StartCoroutine(ActionExpUp());
        }
        else if(characterInfo.level == charaMaxLevel) {
            SetProgressBar();
        }
        else {
            SoundManager.Instance.PlayEffectSoundLoop_Retain(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, true);
            StartCoroutine(ActionExp());
        }
    }

    /// <summary>
    /// ActionForward is called with the elapsed time, and when it returns false the timer restarts,
    /// so the turn repeats for as long as levelUpCheck is set.
    /// </summary>
    void Update() {
        if(levelUpCheck) {
            float time = Time.time - startEfffectTime;
            if(!Define_Action.Rotation.ActionForward(spriteEffectLight.transform, time, endTime, 360f, 0)) {
                startEfffectTime = Time.time;
            }
        }
    }

    /// <summary>
    /// 레벨업이 아닌경우에 사용되는 액션 함수
    /// </summary>
    private IEnumerator ActionExp() {
        int level = characterInfo.level;

        float startTime = Time.time;
        float endTime = 0.8f;

        // Example: table[5]=100, table[6]=200, old exp 130 and new exp 170 give a start of 0.3 and
        // a target of 0.7. The code reads table[level+1], which CheckLevelUp makes available by
        // routing the cap level elsewhere.
        int expNode = int.Parse(expDic[(level + 1).ToString()].ToString()) - int.Parse(expDic[level.ToString()].ToString());
        int exp = (int)characterOldInfo.exp - int.Parse(expDic[level.ToString()].ToString());
        float valueStart = (float)exp / (float)expNode;
        exp = (int)characterInfo.exp - int.Parse(expDic[level.ToString()].ToString());
        float value = (float)exp / (float)expNode;
        while (true)
        {
            float time = Time.time - startTime;
            // Action returns false once 0.8 s have passed, after snapping the bar to the target;
            // the loop then stops the sound.
            if (!Action(time, endTime, value, valueStart))
            {
                SoundManager.Instance.PlayEffectSoundLoop_Retain(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// 레벨업 액션 함수
    /// </summary>
    private IEnumerator ActionExpUp() {
        // Starts from the old level. The first stage fills from the old progress to 100%, with a
        // duration scaled by the remaining part so every stage fills at the speed of a full 0.8 s
        // bar.
        int level = characterOldInfo.level;

        float startTime = Time.time;
        float endTime = 0.8f;

        int expNode = int.Parse(expDic[(level + 1).ToString()].ToString()) - int.Parse(expDic[level.ToString()].ToString());
        int exp = (int)characterOldInfo.exp - int.Parse(expDic[level.ToString()].ToString());
        float value = (float)exp / (float)expNode;
        // Example: an old progress of 0.25 gives 0.75 × 0.8 = 0.6 s for the first stage.
        float actionTime = (1-value) * endTime;
        float start = value;
        float target = 1;

        bool end = false;

        while (true) {
            float time = Time.time - startTime;
            // Each time a stage finishes, the loop either ends (if the final stage has run) or
            // sets up the next stage and shows the new level number.
            if(!Action(time, actionTime, target, start)) {
                if(end) {
                    // After the final stage, the model is switched back to current data, the
                    // current stats and +deltas are shown, and the light spin begins.
                    levelUpCheck = true;
                    startEfffectTime = Time.time;
                    userScript.initUI (characterInfo.id, characterInfo.jobId, characterInfo.level, SYGameDataManager.Instance.CharacterInfo);
                    SetCharacterInfoUI (characterInfo.level, userScript);
                    SetCharacterLevelUpUI();
                    SoundManager.Instance.PlayEffectSoundLoop_Retain(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);
                    break;
                }

                startTime = Time.time;
                level++;
                // Intermediate levels below the new level each get a full 0→1 fill lasting 0.8 s.
                if(level < characterInfo.level) {
                    start = 0;
                    target = 1;
                    actionTime = endTime;
                }
                else {
                    // Final stage: fills from 0 to the progress inside the new level, or stays at
                    // 0 if the new level is the cap, where table[level+1] is not read. The
                    // duration scales with the target, so a target of 0 ends at once. Example: old
                    // level 3 at 0.5 and new level 5 at 0.25 run 0.5→1 in 0.4 s, level 4 0→1 in
                    // 0.8 s, and level 5 0→0.25 in 0.2 s.
                    start = 0;
                    target = 0;
                    if(level < charaMaxLevel) {
                        expNode = int.Parse(expDic[(level + 1).ToString()].ToString()) - int.Parse(expDic[level.ToString()].ToString());
                        exp = (int)characterInfo.exp - int.Parse(expDic[level.ToString()].ToString());
                        target = (float)exp / (float)expNode;
                    }
                    actionTime = target * endTime;
                    end = true;
                }
                labelLv.text = level.ToString();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Linear interpolation from _actionStar to _actionTarget by the elapsed fraction. It returns
    /// true while running, and false once the elapsed time reaches the play time, after setting the
    /// exact target; a play time of 0 goes straight to that branch without dividing. Example: time
    /// 0.4 of 0.8, start 0.2 and target 0.6 give 0.4, shown as 40%.
    /// </summary>
    public bool Action(float _time, float _actionPlayTime, float _actionTarget, float _actionStar) {
        if (_time < _actionPlayTime) {
            float gag =  _time / _actionPlayTime;
            float value = (gag * (_actionTarget - _actionStar)) + _actionStar;
            sliderExp.value = value;
            labelExp.text = (value * 100).ToString("N0") + "%";
            // The fill sprite is hidden whenever the value is 0 or below.
            sliderBar.SetActive(value <= 0? false : true);
            return true;
        }

        sliderExp.value = _actionTarget;
        labelExp.text = (_actionTarget * 100).ToString("N0") + "%";
        sliderBar.SetActive(_actionTarget <= 0? false : true);
        return false;
    }

    /// <summary>
    /// At the cap, the bar reads 0% and the level is shown; otherwise it shows progress within the
    /// current level, using the same formula as ActionExp. The exp sound is stopped in both cases.
    /// </summary>
    private void SetProgressBar() {
        if(characterInfo.level == charaMaxLevel) {
            sliderExp.value = 0;
            labelExp.text = "0%";
            labelLv.text = characterInfo.level.ToString();
        }
        else {
            int expNode = int.Parse(expDic[(characterInfo.level + 1).ToString()].ToString()) - int.Parse(expDic[characterInfo.level.ToString()].ToString());
            int exp = (int)characterInfo.exp - int.Parse(expDic[characterInfo.level.ToString()].ToString());
            float value = (float)exp / (float)expNode;
            sliderExp.value = value;
            labelExp.text = (value * 100).ToString("N0") + "%";
            sliderBar.SetActive(value <= 0? false : true);
        }

        SoundManager.Instance.PlayEffectSoundLoop_Retain(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);
    }

    private void SetLevelUpOjbect (bool _active){
        labelLvUp.gameObject.SetActive (_active);
        labelHpUp.gameObject.SetActive (_active);
        labelAtkUp.gameObject.SetActive (_active);
        labelDefUp.gameObject.SetActive (_active);
        spriteLevel.gameObject.SetActive (_active);
    }
    /// <summary>
    /// Reads HP, attack and defense from the model, so it shows whatever data the model was last
    /// initialised with; this is why SetCharacterInfoLevel calls it right after switching to old
    /// data.
    /// </summary>
    public void SetCharacterInfoUI(int _level, SYUserScript _characterInfo) {
        labelLv.text = _level.ToString();
        labelHp.text = _characterInfo.HP.ToString();
        labelAtk.text = _characterInfo.getAttack().ToString("N0");
        labelDef.text = _characterInfo.getDefense().ToString("N0");
    }

    /// <summary>
    /// Overload that takes the stats as numbers instead of reading them from a model.
    /// </summary>
    public void SetCharacterInfoUI(int _level, int _akt, int _def, int _hp) {
        labelLv.text = _level.ToString();
        labelHp.text = _hp.ToString("N0");
        labelAtk.text = _akt.ToString("N0");
        labelDef.text = _def.ToString("N0");
    }

    /// <summary>
    /// Differences between the current and old values, shown in red using NGUI colour markup.
    /// Example: old level 3 and new level 5 show (+2).
    /// </summary>
    private void SetCharacterLevelUpUI() {
        SetLevelUpOjbect (true);
        userScript.runWin ();
        labelLvUp.text = "[ff0000](+" + (level - levelOld) + ")";
        labelHpUp.text = "[ff0000](+" + (hp - hpOld) + ")";
        labelAtkUp.text = "[ff0000](+" + (atk - atkOld) + ")";
        labelDefUp.text = "[ff0000](+" + (def - defOld) + ")";
    }
}
