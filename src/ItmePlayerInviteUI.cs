/*
 * Fills one player row in an invite list and sends a clan invitation to that player. init shows
 * the name, icon, level and, when every stat value is present, attack and defense, and stores the
 * player id, the target and the invite flag. With invite false, pressing the button first
 * withdraws the viewer from the current clan, clears the cached clan info and tells the target,
 * and only then sends the invitation. The invitation reply either confirms with a popup and
 * notifies the target, or is handed to ServerState for a matching error popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItmePlayerInviteUI : ScrollUIItem {
	
	public UILabel labelName;
	public UITexture spriteIcon;
	public UILabel labelLv;
	public UILabel labelAtk;
	public UILabel labelDef;
	
	private string playerId;
	private GameObject targetObj;
	private bool invite;
	
	public void init(GuildUI.ClanMemberInfo _member, GameObject _targetObj, bool _invite)
	{
		invite = _invite;
		targetObj		= _targetObj;
		playerId		= _member.memberId;
		string jobId	= _member.charaInfo.jobId;
		
		labelName.text	= _member.memberName;
		
		spriteIcon.mainTexture = DefineIcon.GetCharacterHeadIcon(_member.charaInfo.id,jobId);
		
		
		labelLv.text 	= SYDefine.convertObjectToInt(_member.charaInfo.level).ToString();
		
		
		Dictionary<string, object> EuipMount = SYDefine.convertObjectToDictionary(_member.charaInfo.equipMountInfo);
		ArrayList equipList = SYDefine.convertObjectToArray(_member.charaInfo.equips);
		
		Define_Equip sDefEquip = new Define_Equip();
		
		// Equipment is set only when both the mount info and the list convert to non-null values.
		if( (EuipMount != null) &&
		   (equipList != null)   )
		{
			sDefEquip.setEquipItem(EuipMount,equipList);
		}
		Dictionary<string,object> statusDic = SYDefine.convertObjectToDictionary(_member.charaInfo.stausInfo);
		
		bool statusCheck = true;
		// A null or empty-string stat value turns statusCheck off; an empty dictionary leaves it
		// on.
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
	
	/// <summary>
	/// invite true sends the invitation at once; false chains a withdrawal first, and the
	/// invitation goes out only if that withdrawal succeeds.
	/// </summary>
	void OnInviteClick()
	{
		if(invite)
		{
			RequestInvite ();
		}
		else
			RequestWithdraw ();
	}
	
	void RequestWithdraw()
	{
		WebObject sObj = new WebObject();
		
		sObj.WebEvent += new WebObject.WebDelegate( resultWithdraw );
		
		// 여기까지 보낸거 : 응답오면 답하자
		sObj.setParam("command", "clan_withdraw");
		
		WebConnector.Instance.request(sObj);
	}
	
	private void resultWithdraw(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		if (state == (int)SYDefine.ServerState.success) {

			// The cached clan and the target are both updated before the invitation is sent, so a
			// failed invitation still leaves the viewer out of the clan.
			SYGameDataManager.Instance.setClanInfo(null);

			targetObj.SendMessage ("ClanInfoRemove", SendMessageOptions.DontRequireReceiver);

			RequestInvite ();
		}
	}
	
	void RequestInvite()
	{
		WebObject sObj = new WebObject();
		
		sObj.WebEvent += new WebObject.WebDelegate( resultInvite );
		
		// 여기까지 보낸거 : 응답오면 답하자
		sObj.setParam("command", "clan_invite");
		
		sObj.setParam("who", playerId);
		
		WebConnector.Instance.request(sObj);
	}
	
	private void resultInvite(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		if (state == (int)SYDefine.ServerState.success) {
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText (31135));
			popup.setMessage(Define.GetSYServerText (31136));
			popup.addDoneButton(Define.GetSYServerText (31105));
			
			// The target receives the invited player's id.
			targetObj.SendMessage ("OnPlayerInviteClick", playerId, SendMessageOptions.DontRequireReceiver);
			
		}else{
			ServerState(state);
		}
	}
	
	/// <summary>
	/// Maps each known failure state to its own popup, all closed with text 30206; states not
	/// listed here show nothing, and withdrawal failures never reach this method.
	/// </summary>
	void ServerState(int _state)
	{

		switch (_state) {
		
		// 이미길드에가입되어있습니다.
		case (int)SYDefine.ServerState.already_has_clan:
			{
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText (30733));
				popup.setMessage(Define.GetSYServerText (30725));
				popup.addDoneButton(Define.GetSYServerText (30206));
				break;
			}
		// 거절
		case (int)SYDefine.ServerState.invite_count_max_over:
			{
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText (30732));
				popup.setMessage(Define.GetSYServerText (30726));
				popup.addDoneButton(Define.GetSYServerText (30206));
				break;
			}
		// 오류
		case (int)SYDefine.ServerState.not_found_target:
			{
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText (30732));
				popup.setMessage(Define.GetSYServerText (30727));
				popup.addDoneButton(Define.GetSYServerText (30206));
				break;
			}
		// 초대실패\n 인원이 부족합니다.
		case (int)SYDefine.ServerState.member_count_max_over:
			{
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText (30733));
				popup.setMessage(Define.GetSYServerText (30728));
				popup.addDoneButton(Define.GetSYServerText (30206));
				break;
			}
		//'해당길드에 초대할수 없습니다.',
		case (int)SYDefine.ServerState.low_clan_level:
			{
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText (30732));
				popup.setMessage(Define.GetSYServerText (30729));
				popup.addDoneButton(Define.GetSYServerText (30206));
				break;
			}
		// This state uses its own title text 30207 instead of 30732 or 30733.
		case (int)SYDefine.ServerState.already_gave_invitation:
			{
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText (30207));
				popup.setMessage(Define.GetSYServerText (30730));
				popup.addDoneButton(Define.GetSYServerText (30206));
				break;
			}
		
			
		case (int)SYDefine.ServerState.not_appropriate_state:
			{
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText (30732));
				popup.setMessage(Define.GetSYServerText (30731));
				popup.addDoneButton(Define.GetSYServerText (30206));
				break;
			}
		}
	}
}
