/*
 * Shows one raid row in a scroll list. SetScrollInfo unpacks the row's dictionary into Init, which
 * copies the raid fields and picks labels, button sprite and stamp from status: 0 is running with
 * a countdown, while 2 and 3 are ended variants. Init then looks up the boss's name, icon and HP
 * ratio. While status is 0, Update refreshes the mm:ss countdown and sets status to 2 when time
 * runs out. A click starts the raid when status is 0 and otherwise asks the click target to remove
 * the row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemRaidUI : ScrollUIItem
{
    public UILabel   labelName;
    public UILabel   labelDetector;
    public UILabel   labelImitTime;
    public UILabel   labelHp;
    public UISlider progressBarHp;
    public UITexture spriteIcon;
    public UILabel labelButton;
    public UISprite spriteButton;
    public GameObject objRaidEnd;
    public UISprite spriteStamp;
    
    private string bossId;
    private int bossLevel;
    private int hp;
    
    private string owner;
    
    private float remainedSec;
    private bool timeStart = false;

    private float startTime = 0f;
    
    private int itmeIndex;
    private GameObject clickRecvTarget;

    private RaidUIListInfo raidInfo;
    
    public override void SetScrollInfo(int _index, object _obj, GameObject _targetObj) 
    {
        // The payload must be a dictionary with RaidInfo and index keys; index is parsed from its
        // string form, so both an int and a numeric string work.
        Dictionary<string, object> item = (Dictionary<string, object>)_obj;
        Init((RaidUIListInfo)item["RaidInfo"], int.Parse(item["index"].ToString()), _targetObj);
    }

    public void Init(RaidUIListInfo _raidInfo, int _itmeIndex, GameObject _clickRecvTarget)
    {
        itmeIndex = _itmeIndex;
        clickRecvTarget = _clickRecvTarget;

        raidInfo = _raidInfo;

        if (_raidInfo != null)
        {
            bossId = _raidInfo.bossId;
            bossLevel = _raidInfo.bossLevel;
            hp = _raidInfo.hp;
            owner = _raidInfo.owner;
            remainedSec = _raidInfo.remainedSec;

            // The countdown is measured from this moment against remainedSec.
            startTime = Time.time;
            // Only status 0 starts the countdown; statuses other than 0, 2 and 3 keep the default
            // label and sprite set just below.
            timeStart = raidInfo.status == 0 ? true : false;
            labelDetector.text = Define.GetSYServerText(20005, _raidInfo.ownerName);
            labelButton.text = Define.GetSYServerText(20008);
            spriteButton.spriteName = "basebutton_01_l";

            if( timeStart )
            {
                SetTimeRemove( remainedSec );
                objRaidEnd.SetActive(false);
            }
            else if( raidInfo.status == 2 )
            {
                objRaidEnd.SetActive(true);
                // A dbeast value of 1 gets the stamp_02 ended look; any other value gets stamp_04.
                if(_raidInfo.dbeast == 1 )
                {
                    labelImitTime.text = Define.GetSYServerText(20009);
                    spriteButton.spriteName = "basebutton_02_l";
                    labelButton.text = Define.GetSYServerText(20009);
                    spriteStamp.spriteName = "stamp_02";
                }
                else
                {

                    labelImitTime.text = Define.GetSYServerText(20011);
                    spriteButton.spriteName = "basebutton_03_l";
                    labelButton.text = Define.GetSYServerText(20010);
                    spriteStamp.spriteName = "stamp_04";
                }
                spriteStamp.MakePixelPerfect();
            }
            else if( raidInfo.status == 3 )
            {
                labelImitTime.text = Define.GetSYServerText(20012);
                objRaidEnd.SetActive(true);
                spriteStamp.spriteName = "stamp_03";
                spriteStamp.MakePixelPerfect();
                spriteButton.spriteName = "basebutton_03_l";
                labelButton.text = Define.GetSYServerText(20010);
            }
            
            SetBossInfo();
        }
        else
        {
            timeStart = false;
        }
    }

    /// <summary>
    /// Finds the raid_boss_list row whose id and level match this raid, and loads its status to get
    /// max HP. spriteIcon is assigned on every row visited, so it ends on the matched boss, or on
    /// the last row when none matches.
    /// </summary>
    private void SetBossInfo()
    {
        Define_Status statusManager = new Define_Status();
        ArrayList bossList = (ArrayList)SYGameInfoManager.Instance.getData("raid_boss_list");
        foreach (object obj in bossList)
        {
            Dictionary<string, object> boss = SYDefine.convertObjectToDictionary(obj);

            string raidbossId = SYDefine.convertObjectToString(boss["raidboss_id"]);
            string monsterId = SYDefine.convertObjectToString(boss["monster_id"]);
            int level = SYDefine.convertObjectToInt(boss["level"]);
            string name = SYDefine.convertObjectToString(boss["name"]);
            spriteIcon.mainTexture = DefineIcon.GetMonsterHeadIcon(monsterId);
            if (raidbossId.Equals(bossId) && level == bossLevel)
            {
                statusManager.setStatus(boss);
                // An empty name falls back to the boss id, followed by " / LV." and the level.
                labelName.text = (name.Length ==0  ? raidbossId : name ) + " / LV." +  level.ToString();
                break;
            }
        }

        if( raidInfo.status == 2 )
        {
            progressBarHp.value = 0f;
            labelHp.text = "0%";
        }
        else
        {
            // HP is shown as a ratio of the status max; for example, hp 250 of 1000 gives 0.25 on
            // the slider and "25%" in the label, with N0 rounding to a whole number.
            progressBarHp.value = ((float)hp / (float)statusManager.HP);
            labelHp.text = ((float)hp / (float)statusManager.HP * 100f).ToString("N0") + "%";
        }
    }

    void Update()
    {
        if (timeStart)
        {
            UpdateTime();
        }
    }

    void UpdateTime()
    {
        float nowTime = Time.time - startTime;
        // Once elapsed time passes remainedSec, status becomes 2 on the shared raidInfo, so later
        // clicks take the remove path; the labels are not redrawn here.
        if (nowTime > remainedSec)
        {
            raidInfo.status = 2;
            timeStart = false;
        }
        else
        {
            float viewTime = remainedSec - nowTime;
            SetTimeRemove(viewTime);
        }
    }
    void SetTimeRemove(float _time)
    {
        // Minutes and seconds come from the truncated time, so 125.7 gives 2 and 5, formatted as
        // 02:05.
        int min = (int)_time / 60;
        int second = (int)_time - (60 * min);
        labelImitTime.text = Define.GetSYServerText(20007 , string.Format("{0,2}:{1,2}", min.ToString("D2"), second.ToString("D2")));
    }

    void OnRaidClick()
    {
        if( raidInfo.status == 0 )
        {
            SYGameDataManager.Instance.startRaid(raidInfo.bossId, raidInfo.owner );
        }
        else
        {
            // With DontRequireReceiver, nothing is raised if the target has no OnRaidRemove
            // handler.
            clickRecvTarget.SendMessage("OnRaidRemove", raidInfo.raidid, SendMessageOptions.DontRequireReceiver);
        }

    }
}
