/*
 * Fills one boss card from a BossInfo. It finds the highest-numbered dungeon in the boss's
 * required area. If checkOpenMission reports that dungeon open, the card shows level, reward, raid
 * count, summon-stone cost and icon with the button enabled; otherwise it shows the locked layout
 * with the button disabled. A click compares the card's stone cost with the user's stock and
 * either loads the raid or opens a popup whose yes choice pushes the PVP layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemBossInfoUI : MonoBehaviour 
{
    public UILabel	labelName;
    public UITexture textureIcon;
    public GameObject objNonIcon;
    public UISprite  spriteButton;
    public UILabel  labelButton;
    public UIScaleButton button;
    public UILabel  labelLevel;
    public UILabel  labelRaidCount;
    public UILabel  labelReward;
    public UILabel  labelBp;
    public GameObject objOpen;
    public UILabel  labelText;
    public GameObject objNot;

    private string bossId;
    private int  summonBP;
    private int  summonStone;
    
    public void init( BossInfo _bossInfo  )
    {
        labelName.text = _bossInfo.name;
        bossId = _bossInfo.raidbossId;

        summonBP = _bossInfo.summonBP;
        summonStone = _bossInfo.summonStone;

        int dungeon_no = 0;
        string dungeon_id = string.Empty;

        // Keeps the entry with the highest dungeon_no among rows whose area_id matches needArea;
        // for example, matching rows numbered 1, 3 and 2 leave row 3's id and name. A row numbered
        // 0 or below never wins, and with no match dungeon_id stays empty.
        ArrayList dataList = (ArrayList)SYGameInfoManager.Instance.getData("mission_list");
        foreach( Dictionary<string,object>  data in dataList )
        {
            string area_id = SYDefine.convertObjectToString( data, "area_id" );
            if( !area_id.Equals(_bossInfo.needArea ) )
            {
                continue;
            }
            
            int dungeonNo = SYDefine.convertObjectToInt( data, "dungeon_no" );

            if( dungeon_no < dungeonNo )
            {
                dungeon_no = dungeonNo;
                dungeon_id = SYDefine.convertObjectToString( data, "dungeon_id" );
                labelText.text = Define.GetSYServerText(21006, SYDefine.convertObjectToString( data, "name" ));
            }
        }

        if( SYGameDataManager.Instance.checkOpenMission( 1, dungeon_id ) )
        {
            objOpen.SetActive(true);
            objNot.SetActive(false);

            labelLevel.text = _bossInfo.level.ToString();
            labelReward.text = _bossInfo.exp.ToString();
            button.enabled = true;
            int raidCount = 0 ;

            // The raid count covers every level from the current one up to maxLevel inclusive, so
            // level 3 with maxLevel 5 gives 3. When maxLevel is not above level, the count stays
            // 0.
            if( _bossInfo.maxLevel > _bossInfo.level )
            {
                raidCount = _bossInfo.maxLevel - _bossInfo.level + 1;
            }

            // A boss for which getIsDbeast returns true shows 0.
            raidCount = SYGameDataManager.Instance.getIsDbeast( _bossInfo.dbeastId ) ? 0 : raidCount;
            labelRaidCount.text = raidCount.ToString();
            labelReward.text = _bossInfo.exp.ToString();

            spriteButton.spriteName = "button_pvp_on";
            spriteButton.MakePixelPerfect();

            // The cost label shows summonStone, prefixed with NGUI's yellow colour tag.
            labelBp.text = "[ffff00]" + Define.GetSYServerText(21011, _bossInfo.summonStone.ToString());
            labelButton.text = Define.GetSYServerText(21008);

            textureIcon.mainTexture = DefineIcon.GetdbeastImg( _bossInfo.monsterId );
            objNonIcon.SetActive( false );
        }
        else
        {
            // Locked layout: the icon object is hidden rather than cleared, and the placeholder is
            // shown in its place.
            textureIcon.gameObject.SetActive(false);
            objNonIcon.SetActive( true );


            labelButton.text = Define.GetSYServerText(21008);

            objOpen.SetActive(false);
            objNot.SetActive(true);
            button.enabled = false;
            spriteButton.spriteName = "button_half_off";
            spriteButton.MakePixelPerfect();

            Dictionary<string ,object> missionData = SYGameInfoManager.Instance.getInfoByMissionID(_bossInfo.needArea);
        }
    }

    private void OnBossClick()
    {
        int userStone = SYGameDataManager.Instance.getUserInfoToInt("summon_stone");
        // Only the stone cost is compared; when it exceeds the user's summon_stone, the popup
        // offers a move to the PVP layer instead of loading the raid.
        if( summonStone > userStone )
        {
            PopupCommon popup = PopupCommon.show();
            popup.setTitle(Define.GetSYServerText(21012));
            popup.setMessage(Define.GetSYServerText(21013));
            popup.addYesButton(Define.GetSYServerText(21014), onBtnYesPVP);
            popup.addNoButton(Define.GetSYServerText(21015), null);
        }
        else
        {
            SYGameDataManager.Instance.loadRaid(bossId, null);
        }
    }
    private void onBtnYesPVP( PopupCommon popup )
    {
        SYSceneManager.Instance.pushLayer(Layer_Index.Pvp);
    }

    private void popupPotionBP(PopupCommon popup)
    {
        
    }
}
