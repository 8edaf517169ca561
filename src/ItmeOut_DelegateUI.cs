/*
 * Fills one clan member row and, depending on a flag set in init, either kicks that member out or
 * hands them the clan leadership when the button is pressed. init shows the name, icon, level, an
 * elapsed time built from elapsed_sec, and attack and defense when every stat value is present.
 * OnOkClick sends clan_kick_out or clan_delegate with the stored member id. The matching handler
 * shows a popup and passes that id to the target on success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItmeOut_DelegateUI : ScrollUIItem
{
	
	public UILabel			labelName;
	public UITexture		spriteIcon;
	public UILabel			labelLv;
	public UILabel			labelAtk;
	public UILabel			labelDef;
	public UILabel			labelType;
	public UILabel			labelButton;
	
	private string			playerId;
	private bool			memberOut;
	private GameObject		clickToTarget;
	
	public void init(GuildUI.ClanMemberInfo _member, GameObject _clickToTarget, bool _out)
	{
		clickToTarget			= _clickToTarget;
		memberOut				= _out;
		
		// memberOut selects button text 30912 for kicking and 31012 for delegating.
		labelButton.text		= Define.GetSYServerText(memberOut ? 30912 : 31012) ;
		
		playerId				= _member.memberId;
		string jobId			= _member.charaInfo.jobId;
		
		labelName.text			= _member.memberName;
		spriteIcon.mainTexture	= DefineIcon.GetCharacterHeadIcon(_member.charaInfo.id,jobId);
		
		labelLv.text 			= _member.charaInfo.level.ToString();
		
		Dictionary<string, object> EuipMount = SYDefine.convertObjectToDictionary(_member.charaInfo.equipMountInfo);
		ArrayList equipList = SYDefine.convertObjectToArray(_member.charaInfo.equips);
		
		Define_Equip sDefEquip = new Define_Equip();
		
		if( (EuipMount != null) &&
		   (equipList != null)   )
		{
			sDefEquip.setEquipItem(EuipMount,equipList);
		}
		
		// 초단위
		int limitMiniute	= _member.elapsed_sec / 60;
		
		// For example, elapsed_sec 90061 gives 1501 minutes, so minute 1, hour 25 % 24 = 1 and day
		// 1, and the day text is shown with 1; 3000 seconds gives 50 minutes and the minute text.
		int miniute			=  limitMiniute % 60;
		int hour			= (limitMiniute / 60) % 24;
		int day				=  limitMiniute / 60 / 24;
		
		if(day > 0)labelType.text = Define.GetSYServerText(31406, day.ToString());	
		else if(hour > 0) labelType.text = Define.GetSYServerText(31407, hour.ToString());
		else labelType.text = Define.GetSYServerText(31408, miniute.ToString());

		bool statusCheck = true;
		Dictionary<string,object> statusDic = SYDefine.convertObjectToDictionary(_member.charaInfo.stausInfo);

		// A null or empty stat value hides attack and defense; an empty dictionary still computes
		// them.
		foreach (KeyValuePair<string, object> item in statusDic) {
			if (item.Value == null) {
				statusCheck = false;
			}else if(item.Value.ToString().Length == 0){
				statusCheck = false;
			}
		}

		if(statusCheck)
		{
			Define_Status		sStastus		= new Define_Status();
		
			// status info
			sStastus.setStatus(statusDic);
		
			labelAtk.text	= sDefEquip.getTotalAttack(sStastus).ToString("N0");
			labelDef.text	= sDefEquip.getTotalDefance(sStastus).ToString("N0");
		}else{
			labelAtk.gameObject.SetActive(false);
			labelDef.gameObject.SetActive(false);
		}
	}
	
	void SetTimeRemove(float _time)
	{
		// The float is cast before dividing, so 125.7 seconds gives m 2 and s 5, shown as 02:05
		// inside text 20007.
		int m = (int)_time / 60;
		
		int s = (int)_time - 60 * m;
		
		labelType.text 		= Define.GetSYServerText(20007, string.Format ("{0,2}:{1,2}", m.ToString ("D2"), s.ToString ("D2")));
	}
	
	/// <summary>
	/// The memberOut flag stored by init decides whether the one button kicks or delegates.
	/// </summary>
	void OnOkClick()
	{
		if (memberOut)
			RequestOut ();
		else
			RequestDelegatet ();
	}
	
	void RequestOut()
	{
		WebObject sObj = new WebObject();
		
		sObj.WebEvent += new WebObject.WebDelegate(resulOut);
		
		// 보낸거 : 응답오면 대답하자
		sObj.setParam("command", "clan_kick_out");
		
		sObj.setParam("who", playerId);
		
		WebConnector.Instance.request(sObj);
	}
	
	private void resulOut(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		if (state == (int)SYDefine.ServerState.success) {
			
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText (31122));
			popup.setMessage(Define.GetSYServerText (31123));
			popup.addDoneButton(Define.GetSYServerText (31105));

			// The target receives the removed member's id; failure states show nothing here.
			clickToTarget.SendMessage ("OnOutClick", playerId, SendMessageOptions.DontRequireReceiver);
		}
		
		
	}
	
	void RequestDelegatet()
	{
		WebObject sObj = new WebObject();
		
		sObj.WebEvent += new WebObject.WebDelegate(resulDelegatet);
		
		// 보낸거 : 응답오면 대답하자
		sObj.setParam("command", "clan_delegate");
		
		sObj.setParam("who", playerId);
		
		WebConnector.Instance.request(sObj);
	}
	
	private void resulDelegatet(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		if (state == (int)SYDefine.ServerState.success) {
			
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText (31120));
			popup.setMessage(Define.GetSYServerText (31121));
			popup.addDoneButton(Define.GetSYServerText (31105));

			// The target receives the new leader's id; failure states show nothing here.
			clickToTarget.SendMessage ("OnDelegatetClick", playerId, SendMessageOptions.DontRequireReceiver);
		
		}
		
		
	}
}
