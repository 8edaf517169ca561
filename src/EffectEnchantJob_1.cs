/*
 * Plays the job-level enchant animation with a character spawned at runtime. It shows the consumed
 * source items, animates the experience bar through each gained level, then slides the character
 * aside and opens the job result popup. init first loads a spine character prefab and takes its
 * SYUserScript as the character, then reads the first job result and item results and starts the
 * base class's ActionRemoveUI. ActionExpUp is the full animation, SkipJobInfo jumps to its end
 * state, and OnStopAllCoroutinesClick chooses between them when the user skips. The level field
 * counts from the old level up to levelUp as levels are shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EffectEnchantJob_1 : EffectEnchantJob_base 
{
    public tk2dTextMesh textMeshLv;


    public JobLevleUpInfo jobLevleUpInfo;

    public List<ItemUIInfo> itemInfoList = new List<ItemUIInfo>();




    public override void init(Dictionary<string,object> _dic)
    {

        // The character must exist before initUI is called below, so it is loaded under tranChara
        // at (-147, -80) before anything else.
        GameObject tempGameObj = SYResourceManager.loadAssetResourcesGameObject("spine_character" ,"CHARACTER", tranChara , new Vector3(-147f,-80f), Vector3.one);
        character = tempGameObj.GetComponent<SYUserScript>();
      




        Dictionary<string, object> jobResult = SYDefine.convertObjectToDictionary(_dic, "job_results");

        ArrayList list = SYDefine.convertObjectToArray(jobResult, "list");


        // Only the first entry of "job_results"/"list" is used.
        jobLevleUpInfo = new JobLevleUpInfo(SYDefine.convertObjectToDictionary(list[0]));

        // level starts at the old level and is advanced in ActionExpUp until it reaches levelUp.
        level = jobLevleUpInfo.levelOld;
        levelUp = jobLevleUpInfo.level;

        var itemResult = (Dictionary<string, object>)_dic["item_results"];

        ArrayList updatedArray = SYDefine.convertObjectToArray(itemResult,"updated");
        ArrayList removedArray = SYDefine.convertObjectToArray(itemResult,"removed");

        SetItemInfoList(updatedArray);
        SetItemInfoList(removedArray);

        Dictionary<string,object> tempCharData = SYGameDataManager.Instance.CharacterInfo.getCharacterData(jobLevleUpInfo.characterId);
        // The level passed to initUI comes from the stored character data, not from the job
        // result.
        int characterLv = int.Parse(tempCharData["level"].ToString());
        character.initUI(jobLevleUpInfo.characterId , jobLevleUpInfo.jobId , characterLv , SYGameDataManager.Instance.CharacterInfo);

        initObject();

        // 소스 아이템 배치        
        soureItemCount = itemInfoList.Count;
        SetEffectItemSot();

        // The loop indexes soureSlotList by position, so there must be at least as many slots as
        // positions.
        List<Vector3> posList = GetSoureItemPos(soureItemCount);
        for (int i = 0; i < posList.Count; i++ )
        {
            soureSlotList[i].transform.localPosition = posList[i];
        }



        StartCoroutine(ActionRemoveUI());
    }



    /// <summary>
    /// A null array, such as a missing key, adds nothing. Each element must be a
    /// Dictionary&lt;string, object&gt;.
    /// </summary>
    private void SetItemInfoList(ArrayList _array)
    {
        if (_array != null)
        {
            foreach (object item in _array)
            {
                ItemUIInfo tempItemInfo = new ItemUIInfo((Dictionary<string, object>)item);
                itemInfoList.Add(tempItemInfo);
            }
        }
    }



    /// <summary>
    /// Slot i shows item i, so there must be at least as many slots as items.
    /// </summary>
    private void SetEffectItemSot()
    {
        for(int i = 0 ; i <  itemInfoList.Count; i++)
        {
            soureSlotList[i].SetSoure(itemInfoList[i]);
        }
    }


    /// <summary>
    /// If levels were gained, it fills the bar once per level and then animates to the fraction
    /// within the new level. Otherwise it animates from the old fraction to the new one, but only
    /// below maxLevel. Then it waits levelUpDelayTime, slides the character to x = -146 and opens
    /// the popup.
    /// </summary>
    protected override IEnumerator ActionExpUp()
    {
        isLevelAction = true;

        progressBarExp.gameObject.SetActive(true);



        float startTime = Time.time;
        Transform tempEffect = SlotEffectLoad(tranChara ,"SHOP_GACHA_EF_ITEM_BACKLIGHT").transform;
        Vector3 tempLocalPos = tempEffect.localPosition;
        tempLocalPos.z = 30;
        tempEffect.localPosition = tempLocalPos;

        objLevleUp.SetActive(true);

        Dictionary<string,object> expInfo = GetExpInfo(jobLevleUpInfo.jobLevelUpType);

        // The cap is the largest numeric key in the experience table, with 20 as the floor. A
        // non-numeric key would make int.Parse throw.
        int maxLevel = 20;

        foreach(KeyValuePair<string , object> item in expInfo)
        {
       
            int levelList = int.Parse(item.Key);
            if(maxLevel < levelList){
                maxLevel = levelList;
            }
        }

       
        // False means at least one level was gained. The loop uses the flag as a two-state switch
        // between filling and the one-frame level-up step.
        bool Level_UP_GAUGE = levelUp > level ? false : true;
        textMeshLv.text = level.ToString();


        if(Level_UP_GAUGE == false)
        {   
            while(true)
            {
                float time = Time.time - startTime;

                if(Level_UP_GAUGE == false)
                {

                    // Each fill goes from 0 to 1 over levelUpSeepdTime. At the end it triggers
                    // jingle 5, the gauge and level-up effects and the win motion.
                    progressBarExp.Value = ActionExp(time,levelUpSeepdTime,1.0f,0f);

                    if(time > levelUpSeepdTime)
                    {
                        Level_UP_GAUGE = true;
                        startTime = Time.time;
                        SoundManager.Instance.PlayJingleSound(5);
                        tempEffect =  SlotEffectLoad(progressBarExp.transform,"Level_UP_GAUGE").transform;


                        StartCoroutine(ActionObjectDestroyImmediate(SlotEffectLoad(objLevleUp.transform, "Level_UP")));


                        character.runWin();
                    }
                } else {
                    // For example, going from level 3 to level 5 takes two fills. After the
                    // second, level equals levelUp, the text shows 5, the bar resets to 0 and the
                    // loop ends.
                    DestroyImmediate(tempEffect.gameObject);
                    Level_UP_GAUGE = false;

                    level ++;

                    if(levelUp > level)
                    {
                        textMeshLv.text = level.ToString();
                        startTime = Time.time;
                    }
                    else if(levelUp == level)
                    {
                        textMeshLv.text = level.ToString();
                        progressBarExp.Value = 0;
                         break;
                    }
                    else{
                        break;
                    }
                }
                
                yield return null;
           }
           if(jobLevleUpInfo.level < maxLevel)
           {
                // Fraction = (exp - table[level]) / (table[level+1] - table[level]). For example,
                // with entries 1000 and 1500 and exp 1200, it is 0.4.
                int levelUpExp = int.Parse( expInfo[(jobLevleUpInfo.level + 1).ToString()].ToString());
                int levelExp = int.Parse( expInfo[jobLevleUpInfo.level.ToString()].ToString());


                int expNode = levelUpExp - levelExp;
                int exp = jobLevleUpInfo.exp - levelExp;

                float value = (float)exp / (float)expNode;

                startTime = Time.time;
                while(true)
                {
                    float time = Time.time - startTime;
                    progressBarExp.Value = ActionExp(time,levelUpSeepdTime,value,0f);

                    if(time > levelUpSeepdTime)
                    {
                        break;
                    }
                    yield return null;
                }

           }
        } else 
        {

            // At the top level there is no next level in the table, so the bar keeps its value.
            if(jobLevleUpInfo.level < maxLevel)
            {
            int levelUpExp = int.Parse( expInfo[(jobLevleUpInfo.level + 1).ToString()].ToString());
            int levelExp = int.Parse( expInfo[jobLevleUpInfo.level.ToString()].ToString());


            int expNode = levelUpExp - levelExp;
            int exp = jobLevleUpInfo.exp - levelExp;


            // The start uses the pre-enchant experience. For example, expOld 1100 and exp 1300
            // over 1000–1500 animate the bar from 0.2 to 0.6.
            int startExp = jobLevleUpInfo.expOld - levelExp;


            float startValue = (float)startExp / (float)expNode;
            float value = (float)exp / (float)expNode;

            while(true)
            {
                float time = Time.time - startTime;
                progressBarExp.Value = ActionExp(time,levelUpSeepdTime,value,startValue);

                if(time > levelUpSeepdTime)
                {
                    // Only this branch switches the character back to idle.
                    character.runIdle();
                    break;
                }
                yield return null;
            }
            }
        }
        startTime = Time.time;

        while(true)
        {
            float time = Time.time - startTime;
            if(time > levelUpDelayTime)
            {
  
                break;

            }
            yield return null;
        }

        //현재 위치 
        startTime = Time.time;
        Vector3 startPos = character.transform.localPosition;
        Vector3 infoPos = character.transform.localPosition;

        // Only x moves; y and z keep the character's current values.
        infoPos.x = -146f;

        while(true)
        {
            float time = Time.time - startTime;
            Define_Action.Position.Action(character.transform, time, 0.3f, infoPos, startPos);
            if(time > 0.3f)
            {
                break;
            }
            yield return null;
        }


        OpenInfoPopup();



    }



    /// <summary>
    /// Returns the "exp_table" of the first "job_level_list" entry with a matching "level_up_type",
    /// or null. Callers iterate the result directly, so the type must be listed.
    /// </summary>
    private Dictionary<string,object> GetExpInfo(int _levelUpType)
    {
        ArrayList  jobList =  (ArrayList)SYGameInfoManager.Instance.getData("job_level_list");

        foreach (object item in jobList)
        {
            Dictionary<string,object> tempJob = (Dictionary<string, object>)item;
            int levelUpType = int.Parse(tempJob["level_up_type"].ToString());
            if (levelUpType == _levelUpType )
            {
                return (Dictionary<string,object>)tempJob["exp_table"];
               
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the final state without animation: the new level text and the final bar fraction when
    /// below maxLevel. It then slides the character 0.3 s to x = -146 and opens the popup.
    /// </summary>
    protected override IEnumerator SkipJobInfo()
    {
        isLevelAction = true;

        progressBarExp.gameObject.SetActive(true);

        textMeshLv.text = jobLevleUpInfo.level.ToString();

        Dictionary<string,object> expInfo = GetExpInfo(jobLevleUpInfo.jobLevelUpType);
        int maxLevel = 20;
        foreach(KeyValuePair<string , object> item in expInfo)
        {
            int levelList = int.Parse(item.Key);
            if(maxLevel < levelList){
                maxLevel = levelList;
            }
        }
        if(jobLevleUpInfo.level < maxLevel)
        {

            int levelUpExp = int.Parse( expInfo[(jobLevleUpInfo.level + 1).ToString()].ToString());
            int levelExp = int.Parse( expInfo[jobLevleUpInfo.level.ToString()].ToString());
            int expNode = levelUpExp - levelExp;
            int exp = jobLevleUpInfo.exp - levelExp;


            progressBarExp.Value = (float)exp / (float)expNode;
        }

        float startTime = Time.time;
        Vector3 startPos = character.transform.localPosition;
        Vector3 infoPos = character.transform.localPosition;

        infoPos.x = -146f;

        while(true)
        {
            float time = Time.time - startTime;
            Define_Action.Position.Action(character.transform, time, 0.3f, infoPos, startPos);
            if(time > 0.3f)
            {
                break;
            }
            yield return null;
        }

        OpenInfoPopup();

    }




    /// <summary>
    /// Runs once because of the skip flag. It hides the slots and places the character at
    /// characterTargetPos before choosing how to continue.
    /// </summary>
    public override void OnStopAllCoroutinesClick()
    {
        if(skip) return;
        skip = true;

        for(int i = 0 ; i < soureSlotList.Count; i++)
        {
            soureSlotList[i].gameObject.SetActive(false);
        }


        character.transform.localPosition = characterTargetPos;
        character.gameObject.SetActive(true);
        sprite_white_chara.dimensions = new Vector2(1200,240);
        sprite_white_chara.gameObject.SetActive(true);


        // Before any light or level animation, it restarts at ActionResult. During the level
        // animation, it jumps to SkipJobInfo. With only isLight set, the running coroutine is left
        // to finish.
        if (isLight == false && isLevelAction == false)
        {
            StopAllCoroutines();
            character.runIdle();
            SetUIPanel(0f);
            StartCoroutine(ActionResult());
        } else if (isLevelAction == true) {
            StopAllCoroutines();
            character.runIdle();
            SetUIPanel(0f);

            StartCoroutine(SkipJobInfo());
        }
    }

    /// <summary>
    /// This GameObject is passed under "EffectEnchantJob" along with the job result.
    /// </summary>
    protected override void OpenInfoPopup()
    {
        Dictionary<string,object> popupParam = new Dictionary<string,object>();
        popupParam.Add("JobLevleUpInfo",jobLevleUpInfo);

        popupParam.Add("EffectEnchantJob",gameObject);
        SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_JobEnchantResult, popupParam);
    }
}
