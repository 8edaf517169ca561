/*
 * Arena result popup. init shows the player's "score" user variable as both the silver total and
 * the reward, then clears SmartFox events and disconnects. The setters format values with group
 * separators, and a click closes the popup and opens the clan layer.
 */
using UnityEngine;
using Sfs2X.Entities;

public class PopupArenaResultUI : SYLayer_Popup
{
	public UISprite spriteWinLoseIcon;		// 승리패배 이미지

	public UILabel labelWinLosePoint;		// 승리 / 패배 점수
	public UILabel labelMxpName;			// mvp 캐릭명
	public UILabel labelMvpPoint;			// mvp 점수
	public UILabel labelEnemyPoint;			// 적군보스해치우기 점수
	public UILabel labelSkillPoint;
	public UILabel labelSillverTotalPoint;	// 은화 - 전체점수
	public UILabel labelRewardPoint;		// 보상 - 은화와 동일

	override public void init ()
	{
		base.init();
		// The score is read from the arena user before the disconnect below.
		User myUser = SYArenaLogicProcess.Instance.MyUser;
		int score = myUser.GetVariable("score").GetIntValue();

		labelSillverTotalPoint.text = score.ToString();
		labelRewardPoint.text = score.ToString();

		SYSmartFoxManager.Instance.clearEvent();
		// Disconnects after the score is read, since it comes from a SmartFox user variable.
		SYSmartFoxManager.Instance.SFS.Disconnect();
	}

	public void SetWinLosePoint(bool _win, int _point)
	{
		spriteWinLoseIcon.spriteName = (_win) ? "icon_text_win" : "icon_text_lose";
		spriteWinLoseIcon.MakePixelPerfect();
		// "###,##0" groups thousands and always keeps one digit, e.g. 1234567 → "1,234,567" and 0
		// → "0".
		labelWinLosePoint.text = _point.ToString("###,##0");
	}
	public void SetMvpPoint( string _mvpName, int _point )
	{
		labelMxpName.text = _mvpName;
		labelMvpPoint.text = _point.ToString("###,##0");
	}

	public void SetEnemyPoint( int _point )
	{
		labelEnemyPoint.text = _point.ToString("###,##0");
	}

	public void SetSkillPoint( int _point )
	{
		labelSkillPoint.text = _point.ToString("###,##0");
	}

	public void SetSillverTotal( int _point )
	{
		labelSillverTotalPoint.text = _point.ToString("###,##0");
	}

	public void SetRewardPoint( int _point )
	{
		// Unlike init, this setter appends "Pt" to the reward.
		labelRewardPoint.text = _point.ToString("###,##0") + "Pt";
	}

	void OnClick()
	{
		// Closes through the base cancel handler before pushing the clan layer.
		base.OnCancelClick();
		SYSceneManager.Instance.pushLayer(Layer_Index.Clan);
	}
}
