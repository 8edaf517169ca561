/*
 * Pauses a battle and shows the stage progress and rewards collected so far. Cancel resumes play;
 * OK opens the give-up confirmation, leaving the game paused until that popup resolves it.
 */
using UnityEngine;


public class PopupBattleStopUI : SYLayer_Popup 
{
    public UILabel labelTitle;
    public UILabel labelExp;
    public UILabel labelGold;
    public UILabel labelBox;

    public override void init() 
    {
        // Server text 12020 is filled with the current stage and the maximum stage as its two
        // arguments.
        labelTitle.text = Define.GetSYServerText(12020, SYGameLogicProcess.Instance.NowStage.ToString(),SYGameLogicProcess.Instance.MaxStage.ToString());
        // The "###,##0" format groups thousands and still prints "0" for a zero total.
        labelExp.text = SYGameLogicProcess.Instance.TotalRewardExp.ToString("###,##0");
        labelGold.text = SYGameLogicProcess.Instance.TotalRewardGold.ToString("###,##0");
        labelBox.text = SYGameLogicProcess.Instance.TotalRewardItem.ToString("###,##0");
        base.init();
        // The game is paused after the popup is set up. OnCancelClick's resume, or the give-up
        // popup's own handlers, undo this pause.
        SYGameLogicProcess.Instance.pause();
    }

    public override void OnOkClick( ) 
    {
        base.PopupNext(Popup_Index.Mission_GiveUp);
    }

    public override void OnCancelClick() 
    {
        base.OnCancelClick();
        SYGameLogicProcess.Instance.resume();
    }
}
