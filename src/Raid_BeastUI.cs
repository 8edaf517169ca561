/*
 * Builds the raid boss pages. init requests raid_boss_status_info, and the response maps each boss
 * id to its current level. SetBossInfoList folds the static raid_boss_list rows into one BossInfo
 * per run of the same id. SetLoadBossSlot then creates one page prefab per four bosses, placed 860
 * units apart. Left and right clicks change pageIndex within range and slide tranPage over 0.5 s.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class Raid_BeastUI : SYLayer
{
    public Transform tranPage;
    private int pageCount;
    private int pageIndex;
    
    private Dictionary<string,int> bossStatusInfo;

    private const int scrollCountWidth = 4;
    private const float scrollWidth = 860f;
    private List<BossInfo> bossInfoList = new List<BossInfo>();
    public override void init()
    {
        SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
        RequestRaidList();
    }
    private void RequestRaidList()
    {
        WebObject param = new WebObject();
        param.WebEvent += result;
        param.setParam("command", "raid_boss_status_info");
        WebConnector.Instance.request(param);
    }
    public void result(Dictionary<string, object> _result)
    {
        // Only an OK state builds the pages; any other state does nothing further.
        int state = int.Parse((string)_result["state"]);
        if( state == (int)SYDefine.eRESULT.OK )
        {
            ArrayList statusList = SYDefine.convertObjectToArray(_result, "info" );
            // When info is missing, bossStatusInfo stays null and GetBossStatusInfo treats every
            // boss as level 1.
            if( statusList != null )
            {
                bossStatusInfo = new Dictionary<string, int>();
                foreach( Dictionary<string, object> raidInfo in statusList )
                {
                    string raidbossId = SYDefine.convertObjectToString( raidInfo, "boss_id" );
                    int bossLevel = SYDefine.convertObjectToInt( raidInfo, "level" );
                    // Dictionary.Add throws on a repeated key, so each boss_id must appear only
                    // once in info.
                    bossStatusInfo.Add( raidbossId, bossLevel );
                }
            }
            SetBossInfoList();
            SetLoadBossSlot();
        }
    }

    /// <summary>
    /// Rows are expected to be grouped by raidboss_id. A row with a new id starts a BossInfo, and
    /// each following row with the same id sets maxLevel to its level; when that level matches the
    /// server's level, the row also refreshes the BossInfo. Example: rows A1, A2, A3, B1 with A at
    /// level 2 give A with maxLevel 3 loaded from A2, then B.
    /// </summary>
    private void SetBossInfoList()
    {
        ArrayList raidBossList = (ArrayList)SYGameInfoManager.Instance.getData("raid_boss_list");

        foreach( object bossObj in raidBossList )
        {
            Dictionary<string, object> bossData = SYDefine.convertObjectToDictionary( bossObj );
            string raidbossId = SYDefine.convertObjectToString( bossData, "raidboss_id" );
            int bossLevel = SYDefine.convertObjectToInt( bossData, "level" );
            
            if( bossInfoList.Count == 0 )
            {
                bossInfoList.Add( new BossInfo( bossData ) );
            }
            else if( !raidbossId.Equals( bossInfoList[bossInfoList.Count-1].raidbossId ) )
            {
                bossInfoList.Add( new BossInfo( bossData ) );
            }
            else
            {
                bossInfoList[bossInfoList.Count-1].maxLevel = bossLevel;
                int level = GetBossStatusInfo( raidbossId );
                if( level == bossLevel ) 
                {
                    bossInfoList[bossInfoList.Count-1].SetBossInfo( bossData );
                }
            }
        }
    }
    private int GetBossStatusInfo( string _raidbossId )
    {
        if( bossStatusInfo != null && bossStatusInfo.ContainsKey(_raidbossId) )
        {
            return bossStatusInfo[_raidbossId];
        }
        else
        {
            // Default when the server sent no level for this boss.
            return 1;
        }
    }

    public void SetLoadBossSlot()
    {
        // The page count is the ceiling of bosses divided by 4: 9 bosses give 2 full pages plus 1,
        // so 3.
        int loopCount = (bossInfoList.Count % scrollCountWidth) == 0 ? 0 : 1;
        
        int pageCount = loopCount + (bossInfoList.Count/ scrollCountWidth);
        this.pageCount = pageCount;
        for(int i = 0;i < pageCount;i++)
        {
            GameObject obj = SYResourceManager.loadAssetResourcesGameObject("ui_game", "ItemBossInfoUIList", tranPage);
            
            Vector3 targetPos = new Vector3(scrollWidth*i,0f,0f);
            obj.transform.localPosition = targetPos;

            ItemBossInfoUIList itemList = obj.GetComponent<ItemBossInfoUIList>();

            for(int j = 0;j < itemList.bossInfoUIList.Count;j++)
            {
                // Slot j of page i shows boss i*4+j; slots past the end of the list are hidden.
                int dataIndex = i*scrollCountWidth+j;
                if(dataIndex < bossInfoList.Count)
                {
                    itemList.bossInfoUIList[j].init( bossInfoList[dataIndex] );    
                }
                else
                {
                    itemList.bossInfoUIList[j].gameObject.SetActive(false);
                }
            }
        }
    }

    private void MoveObject( int _index )
    {
        // Asking for the current page starts no animation.
        if(pageIndex == _index)
            return;
        
        pageIndex = _index;
        
        Vector3 targetPos = Vector3.zero;
        // Pages sit at +860*i, so shifting the container by -860*index brings that page to the
        // origin.
        targetPos.x= -(scrollWidth *pageIndex);

        StartCoroutine( ActionMoveObject(targetPos));
    }

    protected IEnumerator ActionMoveObject(Vector3 _pos)
    {
        float startTime = Time.time;
        float endTime = 0.5f;

        
        Vector3 startPos = tranPage.localPosition;

        while( true )
        {
            float time = Time.time - startTime;

            Define_Action.Position.Action( tranPage, time, endTime, _pos, startPos );
            
            if( time > endTime ) {
                break;
            }
            yield return null;
        }
    }
    private void OnLeftClick()
    {
        // Clamped at the first page; OnRightClick clamps at pageCount-1 in the same way.
        int index = pageIndex-1 < 0 ? 0 : pageIndex-1;
        
        MoveObject( index);
    }
    private void OnRightClick()
    {
        int index = pageIndex+1 > (pageCount-1) ? (pageCount-1) : pageIndex+1;
        
        MoveObject( index);
    }
}
