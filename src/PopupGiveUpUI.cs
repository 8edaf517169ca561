/*
 * Confirms giving up a mission that BattleStop paused. Both buttons resume the game logic: cancel
 * closes every popup and stays in battle, while OK leaves the battle.
 */
using UnityEngine;

public class PopupGiveUpUI : SYLayer_Popup 
{
    public override void init()
    {
        base.init();
    }

    public override void OnCancelClick()
    {
        // The inherited action flag blocks the handler while it is set, so a click during that
        // time does nothing.
        if(action)
            return;

        
        base.OnCancelClick();
        // Every popup is closed, including the battle stop popup beneath this one, before the
        // paused battle resumes.
        SYPopupManager.Instance.closeAll();
        SYGameLogicProcess.Instance.resume();
    }
    public override void OnOkClick( ) 
    {
        if(action)
            return;

        

        base.OnOkClick();
        // Mission type 3 returns to the event mission layer. Every other type runs the loading
        // scene into the world map layer.
        if (SYGameLogicProcess.Instance.MissionType == 3)
            SYSceneManager.Instance.pushLayer(Layer_Index.EventMissionMain);
        else
            SYLoadingManager.Instance.runLoadingScene(Layer_Index.WoldMap);

        
        SYGameLogicProcess.Instance.resume();
    }
}
