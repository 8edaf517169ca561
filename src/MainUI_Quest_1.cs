/*
 * Runs a quest screen with Daily and Special tabs. init shows a tutorial popup once, prepares the
 * scroll list and builds both lists from the static quest_list data. QuestUpdate then applies
 * progress from cached quest_info data, or from a new quest_info web request. SetQuseInfo merges
 * that progress into the lists, sorts both, opens the Daily tab and updates the claimable-reward
 * badges. After a claim, rows call ReSetQuestInfoList by SendMessage to re-sort the current tab.
 * SetQusetList must run before progress arrives, because progress only updates quests already in
 * the lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainUI_Quest_1 : SYLayer
{
    public enum eQusetType
    {
        None,
        Daily,
        Special,
    }

    public UIButtonImage buttonDaily;
    public UISprite spriteDailyIcon;
    public UIButtonImage buttonSpecial;
    public UISprite spriteSpecialIcon;
    
    public ScrollableAreaUIInfo scrollUI;
    public GameObject objDaily;
    public UILabel labelDailyNum;
    public GameObject objSpecial;
    public UILabel labelSpecialNum;

    /// <summary>
    /// Starts as None so that the first TabChange to Daily is not skipped by its same-tab check.
    /// </summary>
    eQusetType qusetType = eQusetType.None;
    SettingsUIInfo settingsInfo;
    
    List<QusetUIInfo> qusetDailyInfoList = new List<QusetUIInfo>();
    List<QusetUIInfo> qusetSpecialInfoList = new List<QusetUIInfo>();

    public override void init()
    {
        base.init();
        
        // The popup is pushed only while the stored QusetUIFirst string is empty; storing Y
        // afterwards keeps it from showing again.
        if( PlayerPrefs.GetString("QusetUIFirst").Length == 0 )
        {
            SYPopupManager.Instance.pushPopup(Popup_Index.Tutorial_Ex2); //TutorialEx_2
            PlayerPrefs.SetString("QusetUIFirst", "Y");
        }
        
        scrollUI.init("ui_quest", "ItemQuest" );

        // Both badges stay hidden until the progress data has been applied.
        SetNum( 0, 0 );

        SetQusetList();
        QuestUpdate();
    }

    //────────────────────────────────────────────────────────────────────────────────
    void SetNum( int _daily, int _special )
    {
        // A count of zero hides the badge; any other count shows it with that number.
        if( _daily == 0 )
        {
            objDaily.SetActive( false );
        }
        else
        {
            objDaily.SetActive( true );
            labelDailyNum.text = _daily.ToString();
        }

        if( _special == 0 )
        {
            objSpecial.SetActive( false );
        }
        else
        {
            objSpecial.SetActive( true );
            labelSpecialNum.text = _special.ToString();
        }
    }
    
    public int GetDailyRewardCount()
    {
        // Counts quests that are cleared but still unclaimed, which is what the Daily badge shows.
        int rewardCount = 0;
        for( int i = 0; i < qusetDailyInfoList.Count; i++ )
        {
            if( qusetDailyInfoList[i].reward == 0 && qusetDailyInfoList[i].clear == 1 )
            {
                rewardCount++;
            }
        }

        return rewardCount;
    }

    public int GetSpecialRewardCount()
    {
        int rewardCount = 0;
        for( int i = 0; i < qusetSpecialInfoList.Count; i++ )
        {
            if( qusetSpecialInfoList[i].reward == 0 && qusetSpecialInfoList[i].clear == 1 )
            {
                rewardCount++;
            }
        }
        
        return rewardCount;
    }

    void ReSetQuestInfoList()
    {
        // With the tab still None nothing is redrawn, but the badge counts below are still
        // refreshed.
        switch( qusetType )
        {
            case eQusetType.Daily:
                qusetDailyInfoList.Sort(QusetSort);
                SetScrollListUI( qusetDailyInfoList );
            break;
            case eQusetType.Special:
                qusetSpecialInfoList.Sort(QusetSort);
                SetScrollListUI( qusetSpecialInfoList );
            break;
        }
        
        SetNum( GetDailyRewardCount(), GetSpecialRewardCount() );
    }
    
    //────────────────────────────────────────────────────────────────────────────────
    void SetScrollListUI( List<QusetUIInfo> _qusetInfoList )
    {
        List<object> listObj = new List<object>();
        for( int i = 0; i < _qusetInfoList.Count; i++ )
        {
            // A leadQuestId of "0" means the quest has no lead and is always listed. Any other
            // quest is listed only once GetQusetOpen finds its lead quest cleared.
            if( _qusetInfoList[i].leadQuestId.CompareTo("0") == 0 )
            {
                listObj.Add( _qusetInfoList[i] );
            }
            else
            {
                if( GetQusetOpen( _qusetInfoList[i].leadQuestId ) )
                {
                    listObj.Add( _qusetInfoList[i] );
                }
            }
        }

        scrollUI.ResetScrollInfo( listObj, gameObject );
    }

    void LoadScrollItem( QusetUIInfo _qusetUIInfo )
    {
    }

    public void SetQusetList()
    {
        qusetSpecialInfoList.Clear();
        qusetDailyInfoList.Clear();

        ArrayList qusetInfo = (ArrayList)SYGameInfoManager.Instance.getData("quest_list");
        foreach( object _questInfo in qusetInfo )
        {
            Dictionary<string, object> info = (Dictionary<string, object>)_questInfo;
            // Only the category DAILY goes to the daily list; every other category goes to the
            // special list.
            if( info["category"].ToString().CompareTo("DAILY") == 0 )
            {
                qusetDailyInfoList.Add( new QusetUIInfo( info ) );
            }
            else
            {
                qusetSpecialInfoList.Add( new QusetUIInfo( info ) );
            }
        }
    }
    
    //────────────────────────────────────────────────────────────────────────────────
    public void QuestUpdate()
    {
        object result = JHUIDataManager.Instance.GetData("quest_info");
        ArrayList resultArray = SYDefine.convertObjectToArray( result );
        
        // Asks the server when a packet is already being sent or when no cached progress exists;
        // otherwise it uses the cached quest_info data.
        if( WebConnector.Instance.IsSendPacket || resultArray.Count == 0 )  
        {
            QuestRequest();
        }
        else
        {
            SetQuseInfo( resultArray );
        }
    }

    void QuestRequest()
    {
        WebObject paramObj = new WebObject();
        paramObj.WebEvent += QuestInfoResult;
        paramObj.setParam("command", "quest_info");
        WebConnector.Instance.request( paramObj );
    }

    //────────────────────────────────────────────────────────────────────────────────
    void QuestInfoResult( Dictionary<string, object> _result )
    {
        int state = int.Parse( (string)_result["state"] );
        if( state == (int)SYDefine.eRESULT.OK )
        {
            string commnad = _result["command"].ToString();
            // Stores the info under the response's command name, then reads it back as quest_info,
            // which is the command this screen requested.
            JHUIDataManager.Instance.SetUIData( commnad, _result["info"] );
            object info = JHUIDataManager.Instance.GetData("quest_info");
            ArrayList resultArray = SYDefine.convertObjectToArray( info );
            
            SetQuseInfo( resultArray );
        }
    }

    void SetQuseInfo( ArrayList _arrayInfo )
    {
        
        if( _arrayInfo != null )
        {
            // Each progress entry is matched in the special list first, then the daily list; IDs
            // found in neither list are skipped.
            foreach( Dictionary<string, object> info in _arrayInfo  )
            {
                QusetUIInfo qusetInfo = GetQusetSpecialInfo( info["quest_id"].ToString() );
                if( qusetInfo != null )
                {
                    qusetInfo.SetProgress( info );
                }
                else
                {
                    qusetInfo = GetQusetDailyInfo( info["quest_id"].ToString() );
                    if( qusetInfo != null )
                    {
                        qusetInfo.SetProgress( info );
                    }
                }
            }
        }

        qusetSpecialInfoList.Sort(QusetSort);
        qusetDailyInfoList.Sort(QusetSort);

        // If Daily is already the current tab, TabChange returns without redrawing the scroll
        // list.
        TabChange( eQusetType.Daily );
        
        SetNum( GetDailyRewardCount(), GetSpecialRewardCount() );
    }
    
    //────────────────────────────────────────────────────────────────────────────────
    bool GetQusetOpen( string _questId )
    {
        // Looks for the lead quest in the special list and then the daily list. A lead found in
        // neither list counts as not open, so its dependent quest stays hidden.
        for( int i = 0; i < qusetSpecialInfoList.Count; i++ )
        {
            if( _questId.CompareTo( qusetSpecialInfoList[i].questId ) == 0 )
            {
                return qusetSpecialInfoList[i].clear == 1 ? true : false;
            }
        }
        QusetUIInfo dailyInfo = GetQusetDailyInfo( _questId );
        if( dailyInfo != null )
        {
            return dailyInfo.clear == 1 ? true : false;
        }
        return false;
    }

    QusetUIInfo GetQusetSpecialInfo( string _questId )
    {
        for( int i = 0; i < qusetSpecialInfoList.Count; i++ )
        {
            if( _questId.CompareTo( qusetSpecialInfoList[i].questId ) == 0 )
            {
                return qusetSpecialInfoList[i];
            }
        }
        return null;
    }

    QusetUIInfo GetQusetDailyInfo( string _questId )
    {
        for( int i = 0; i < qusetDailyInfoList.Count; i++ )
        {
            if( _questId.CompareTo( qusetDailyInfoList[i].questId ) == 0 )
            {
                return qusetDailyInfoList[i];
            }
        }
        return null;
    }
    
    //────────────────────────────────────────────────────────────────────────────────
    void TabChange( eQusetType _qusetType )
    {
        // Selecting the tab that is already current does nothing.
        if( qusetType == _qusetType )
            return;
            
        qusetType = _qusetType;
        
        switch( qusetType )
        {
            case eQusetType.Daily:
                SetScrollListUI( qusetDailyInfoList );
                // The active tab's button is disabled and shows its on icon, while the other tab
                // shows its off icon.
                SetButtonDisable( true, false );
            break;

            case eQusetType.Special:
                SetScrollListUI( qusetSpecialInfoList );
                SetButtonDisable( false, true );
            break;
        }
    }

    void SetButtonDisable( bool _daily, bool _spectal )
    {
        buttonDaily.SetDisable( _daily );
        spriteDailyIcon.spriteName = _daily ? "icon_DQ_on" : "tabicon_DQ_off";
        spriteDailyIcon.MakePixelPerfect();
        
        buttonSpecial.SetDisable( _spectal );
        spriteSpecialIcon.spriteName = _spectal ? "icon_SQ_on" : "tabicon_SQ_off";
        spriteSpecialIcon.MakePixelPerfect();
    }
    
    //────────────────────────────────────────────────────────────────────────────────
    void OnDailyClick( UIButtonImage.eButtonState _state )
    {
        switch( _state )
        {
            // Press and release only swap the tab icon; only a full click changes the tab.
            case UIButtonImage.eButtonState.OnPressTrue:
                spriteDailyIcon.spriteName = "icon_DQ_on";
                spriteDailyIcon.MakePixelPerfect();
            break;
            
            case UIButtonImage.eButtonState.OnPressFalse:
                spriteDailyIcon.spriteName = "tabicon_DQ_off";
                spriteDailyIcon.MakePixelPerfect();
            break;

            case UIButtonImage.eButtonState.OnClick:          
                TabChange(eQusetType.Daily);
            break;
        }
    }

    void OnSpecialClick( UIButtonImage.eButtonState _state )
    {
        switch( _state )
        {
            case UIButtonImage.eButtonState.OnPressTrue:
                spriteSpecialIcon.spriteName = "icon_SQ_on";
                                spriteSpecialIcon.MakePixelPerfect();
            break;
            
            case UIButtonImage.eButtonState.OnPressFalse:
                spriteSpecialIcon.spriteName = "tabicon_SQ_off";
                spriteSpecialIcon.MakePixelPerfect();
            break;
            
            case UIButtonImage.eButtonState.OnClick:          
                TabChange(eQusetType.Special);
            break;
        }
    }
    
    //────────────────────────────────────────────────────────────────────────────────
    //clear == 1 && reward == 0 ==> 보상수령 가능
    //clear == 1 && reward == 1 ==> 보상수령 완료
    //clear == 0 && reward == 0 ==> 완료중
    int QusetSort( QusetUIInfo _qusetInfo1, QusetUIInfo _qusetInfo2 )
    {
        // Groups quests by rank: claimable 1, in progress 0, claimed -1. Negating each CompareTo
        // sorts in descending order, so claimable quests come first, then those in progress, then
        // claimed ones. Ties go to higher value, then higher index. For example, with A claimable
        // and B claimed, 1.CompareTo(-1) is 1, the method returns -1, and A comes first.
        int clear1 = 0;
        int clear2 = 0;

        if( _qusetInfo1.clear == 1 )
        {
           clear1 = (_qusetInfo1.reward == 0) ? 1 : -1;
        }
        
        if( _qusetInfo2.clear == 1 )
        {
            clear2 = (_qusetInfo2.reward == 0) ? 1 : -1;
        }
        
        int res = clear1.CompareTo( clear2 );
        if( res != 0 ) 
            return -res;
        
        res = _qusetInfo1.value.CompareTo( _qusetInfo2.value );
        if( res != 0 ) 
            return -res;
                                        
        res = _qusetInfo1.index.CompareTo( _qusetInfo2.index );
        if( res != 0 ) 
            return -res;
        
        return 0;
    }
}
