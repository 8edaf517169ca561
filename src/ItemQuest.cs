/*
 * Shows one quest as a reusable scroll-list row. SetScrollInfo passes the row data to init, which
 * first resets the reward widgets and then fills the title, stamp, state text, progress count and
 * a reward display chosen by rewardType. Clicking a cleared, unclaimed row sends a
 * quest_get_reward web request. When the request succeeds, the handler marks the quest claimed,
 * asks targetObj to re-sort and redraw through ReSetQuestInfoList, and shows a common message
 * effect. Because rows are reused, init must turn off anything an earlier quest turned on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemQuest : ScrollUIItem
{
    public UILabel labelTitle;
    public UILabel labelContent;
    public UILabel labelReward;
    public UILabel labelState;
    public UILabel labelQuestCount;
    public GameObject spriteBlack;
    public GameObject spriteStamp;

    public EquipSlotUIInfo equipSlot;
    public ItemSlotUIInfo itemSlot;
    public UITexture spriteIconMoney;
    public UISprite spriteQuestIcon;

    public UISprite spriteInbox;
    
    /// <summary>
    /// Kept after init so the click check and the reward result handler use the same quest data the
    /// row was drawn from.
    /// </summary>
    QusetUIInfo qusetUIInfo;
    GameObject targetObj;

    public override void SetScrollInfo( int _index, object _obj, GameObject _targetObj )
    {
        index = _index;
        init( (QusetUIInfo)_obj, _targetObj );
    }

    public void init( QusetUIInfo _qusetUIInfo, GameObject _targetObj )
    {
        targetObj = _targetObj;
        qusetUIInfo = _qusetUIInfo;
        labelTitle.text = _qusetUIInfo.name;
        labelContent.text = _qusetUIInfo.description;

        // The stamp shows once the quest is cleared, and the dark overlay shows once it is
        // claimed. The highlighted inbox sprite is used only in the cleared-but-unclaimed state.
        spriteStamp.SetActive( qusetUIInfo.clear == 1 ? true : false ); 
        spriteBlack.SetActive( qusetUIInfo.reward == 1 ? true : false ); 
        spriteInbox.spriteName = qusetUIInfo.clear == 1 && qusetUIInfo.reward == 0 ? "popup_inbox2" : "popup_inbox";

        spriteQuestIcon.spriteName = DefineIcon.GetQuestIcon( _qusetUIInfo.tpye.ToString() );
        spriteQuestIcon.MakePixelPerfect();
        
        // Hides both reward slots, clears their contents and hides the money icon, so a reused row
        // starts from one known state before a reward branch turns parts back on.
        equipSlot.obj.SetActive( false );
        itemSlot.obj.SetActive( false );
        equipSlot.SetEquipItem( null, true );
        itemSlot.SetItemInfo( null );
        spriteIconMoney.gameObject.SetActive( false );
        labelReward.gameObject.SetActive( true );

        // State text IDs: 1811 for cleared and unclaimed, 1812 for cleared and claimed; an
        // uncleared quest gets 1809 with no progress and 1810 with some.
        if( qusetUIInfo.clear == 1 && qusetUIInfo.reward == 0 )
        {
            labelState.text = Define.GetSYServerText(1811);
        }
        else if( qusetUIInfo.clear == 1 && qusetUIInfo.reward == 1 )
        {
            labelState.text = Define.GetSYServerText(1812);
        }
        else
        {
            if( _qusetUIInfo.value == 0 )
            {
                labelState.text = Define.GetSYServerText(1809);
            }
            else
            {
                labelState.text = Define.GetSYServerText(1810);
            }
        }

        // A quest with zero progress shows 【 1/1 】 when cleared and hides the count otherwise. Any
        // other value shows value/valueMax; for example, 3 and 5 give 【 3/5 】.
        if( _qusetUIInfo.value == 0 )
        {
            if( qusetUIInfo.clear == 1 )
            {
                labelQuestCount.text = "【 1/1 】";
            }
            else
            {
                labelState.text = Define.GetSYServerText(1809);
                labelQuestCount.gameObject.SetActive( false );
            }
        }
        else
        {
            labelQuestCount.gameObject.SetActive( true );
            labelQuestCount.text = "【 " + _qusetUIInfo.value + "/" + _qusetUIInfo.valueMax + " 】";
        }

        // The three currency reward types share RewardMoney and differ only by icon name and
        // server text.
        if( qusetUIInfo.rewardType == Defien_Quest.eRewardType.GOLD )
        {
            RewardMoney( "icon_G", Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_090) );
        }
        else if( qusetUIInfo.rewardType == Defien_Quest.eRewardType.POINT )
        {
            RewardMoney( "icon_MS", Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_091) );
        }
        else if( qusetUIInfo.rewardType == Defien_Quest.eRewardType.CASH )
        {
            RewardMoney( "icon_D", Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_089) );
        }
        else if( qusetUIInfo.rewardType == Defien_Quest.eRewardType.ITEM )
        {
            equipSlot.obj.SetActive( false );
            itemSlot.obj.SetActive( true );
            itemSlot.spriteLien.gameObject.SetActive( true );
            itemSlot.spriteBg.gameObject.SetActive( true );
            itemSlot.textureItemIcon.gameObject.SetActive( true );
            spriteIconMoney.gameObject.SetActive( false );
            
            // The item icon comes from rewardId. The rarity is read as a string from the item_list
            // entry, parsed to an int and cast to the rarity enum, which then picks the frame and
            // background sprites.
            itemSlot.textureItemIcon.mainTexture = DefineIcon.GetItemIconName_x80( qusetUIInfo.rewardId );
            Dictionary<string, object> item_info = SYGameInfoManager.Instance.getInfoByItemID( "item_list", qusetUIInfo.rewardId );
            DefineItem.eRarity rarity = (DefineItem.eRarity)int.Parse(item_info["rarity"].ToString());
            itemSlot.spriteLien.spriteName = DefineItem.GetSlotItemFrameName( rarity );
            itemSlot.spriteLien.MakePixelPerfect();
            itemSlot.spriteBg.spriteName = DefineItem.GetSlotItemBGName( rarity, true );
            itemSlot.spriteBg.MakePixelPerfect();
                    
            labelReward.text = "x" + qusetUIInfo.rewardValue;
        }
        else if( qusetUIInfo.rewardType == Defien_Quest.eRewardType.WEAPON )
        {
            equipSlot.obj.SetActive( true );
            itemSlot.obj.SetActive( false );
            spriteIconMoney.gameObject.SetActive( false );
            
            Dictionary<string, object> equip_info = SYGameInfoManager.Instance.getInfoByEquipID( "equipments_list", qusetUIInfo.rewardId );
            
            // The equipment type, rarity, element and name are all read as strings from the
            // equipments_list entry; the numeric ones are parsed and cast to their enums.
            string type = equip_info["type"].ToString();
            int rarity = int.Parse( equip_info["rarity"].ToString() );
            DefineItem.eRarity equipRarity = (DefineItem.eRarity)rarity;
            DefineItem.eElement element = (DefineItem.eElement)int.Parse( equip_info["element"].ToString() );
            string name = equip_info["name"].ToString();
            
            // The icon lookup takes the raw rarity int, while the frame and grade sprites take the
            // enum form of the same value.
            equipSlot.textureEquipIcon.mainTexture = DefineIcon.GetEquipIconName_x80( type, qusetUIInfo.rewardId, rarity );
            equipSlot.textureEquipIcon.shader = Shader.Find("Unlit/Transparent Colored");
            equipSlot.spriteLine.spriteName = DefineItem.GetSlotEquipFrameName( equipRarity );
            equipSlot.spriteLine.MakePixelPerfect();
            equipSlot.spriteGrade.spriteName = DefineIcon.GetRarityIcon( equipRarity );
            equipSlot.spriteGrade.MakePixelPerfect();
            equipSlot.spriteElement.spriteName = DefineIcon.GetElementIcon_S( element );
            equipSlot.spriteElement.SetDimensions( 24, 24 ) ;
            // This hides labelReward; the reset at the top of init turns it back on for a
            // reused row.
            labelReward.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the money texture at 64x64 in place of an item icon. The item slot's frame stays
    /// visible while its own icon is hidden, and the label shows the reward amount, for example
    /// x500.
    /// </summary>
    void RewardMoney( string _iconName, string _money )
    {
        equipSlot.obj.SetActive( false );
        spriteIconMoney.gameObject.SetActive( true );
        spriteIconMoney.mainTexture = DefineIcon.GetECTIconName( _iconName );
        spriteIconMoney.SetDimensions(64, 64);
        itemSlot.obj.SetActive( true );
        itemSlot.textureItemIcon.gameObject.SetActive( false );
        labelReward.text = "x" + qusetUIInfo.rewardValue;
    }

    /// <summary>
    /// Only a cleared, still unclaimed quest sends a claim request; every other click returns
    /// early.
    /// </summary>
    public override void OnScrollItemClick()
    {
        if( qusetUIInfo.clear == 0 )
            return;
        if( qusetUIInfo.reward == 1 )
            return;

        QuestRequest();
    }

    void QuestRequest()
    {
        WebObject paramObj = new WebObject();
        // The result handler is subscribed before the request is sent, so the response always has
        // somewhere to go.
        paramObj.WebEvent += QuestInfoResult;
        paramObj.setParam("command", "quest_get_reward");
        paramObj.setParam("quest_id", qusetUIInfo.questId);
        WebConnector.Instance.request( paramObj );
    }

    void QuestInfoResult( Dictionary<string, object> _result )
    {
        // Any state other than OK does nothing, so the quest stays unclaimed and the row can be
        // clicked again.
        int state = int.Parse( (string)_result["state"] );
        if( state == (int)SYDefine.eRESULT.OK )
        {
            // The quest is marked claimed before the list is re-sorted, so QusetSort moves it into
            // the claimed group.
            qusetUIInfo.reward = 1;
            targetObj.SendMessage("ReSetQuestInfoList", SendMessageOptions.DontRequireReceiver);
            Dictionary<string, object> dataDic = new Dictionary<string, object>();
            dataDic.Add("text", Define.GetSYServerText(1813) );
            SYEffectManager.Instance.pushEffect(Effect_Index.EffectCommonMessage, dataDic);
        }
    }
}
