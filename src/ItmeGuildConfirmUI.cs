/*
 * Fills one row of a clan join-request list from either a GuildUI.ConfirmInfo or a raw server
 * dictionary, and lets the viewer accept or deny that request. Both init overloads store the
 * requester's id and the GameObject to notify, then show name, head icon, level and, when every
 * stat value is present, the computed attack and defense. The click handlers send a command
 * carrying the stored id through WebConnector. The response handlers show a popup and pass the
 * outcome to the stored target with SendMessage, so init must run before any click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItmeGuildConfirmUI : ScrollUIItem {

	public UILabel labelName;
	public UITexture spriteIcon;
	public UILabel labelLv;
	public UILabel labelAtk;
	public UILabel labelDef;
	public UILabel labelType;

	private string playerId;
	private bool invite;
	private GameObject clickToTarget;
	
	/// <summary>
	/// Copies the display values out of an already parsed ConfirmInfo; the dictionary overload
	/// below does the same steps on raw keys.
	/// </summary>
	public void init(GuildUI.ConfirmInfo _confirmInfo, GameObject _clickToTarget)
	{
		clickToTarget	= _clickToTarget;
		invite			= false;

		playerId			= _confirmInfo.userId;
		string jobId		= _confirmInfo.jobId;

		labelName.text				= _confirmInfo.userName;
		spriteIcon.mainTexture		= DefineIcon.GetCharacterHeadIcon(_confirmInfo.id, jobId);
		labelLv.text				= _confirmInfo.level.ToString();

		Dictionary<string, object>	sEuipMount	= _confirmInfo.equipMountInfo;
		ArrayList					sEquipList	= _confirmInfo.equips;

		Define_Equip				sDefEquip	= new Define_Equip();
		
		// Equipment is loaded only when both the mount info and the equipment list exist;
		// otherwise the totals below come from a Define_Equip with nothing set on it.
		if( ( sEuipMount != null ) &&
		    ( sEquipList != null ) ) {

			sDefEquip.setEquipItem( sEuipMount, sEquipList );
		}

		Dictionary<string, object>	statusDic	= _confirmInfo.stausInfo;
		
		// Any null or empty-string stat value turns statusCheck off and hides both labels; an
		// empty dictionary leaves it true, so the totals are still computed.
		bool statusCheck = true;
		foreach (KeyValuePair<string, object> item in statusDic)
		{
			if (item.Value == null) {
				statusCheck = false;
			} else if (item.Value.ToString().Length == 0) {
				statusCheck = false;
			}
		}
		
		if (statusCheck) {
			Define_Status	sStastus	= new Define_Status();
			
			sStastus.setStatus(statusDic);
			
			// N0 prints the total with group separators and no decimals, for example 12345 as
			// 12,345 under an English culture.
			labelAtk.text		= sDefEquip.getTotalAttack(sStastus).ToString("N0");
			labelDef.text		= sDefEquip.getTotalDefance(sStastus).ToString("N0");
		} else {
			labelAtk.gameObject.SetActive(false);
			labelDef.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Same steps as the ConfirmInfo overload, but each field is read by key from the server
	/// dictionary and converted with the SYDefine helpers.
	/// </summary>
	public void init(Dictionary<string, object> _dic , GameObject _clickToTarget)
	{
		clickToTarget	= _clickToTarget;
		invite			= false;

		playerId			= SYDefine.convertObjectToString(_dic["userid"]);
		string jobId		= SYDefine.convertObjectToString(_dic["job"]);

		labelName.text			= SYDefine.convertObjectToString(_dic[("nickname")]);
		spriteIcon.mainTexture	= DefineIcon.GetCharacterHeadIcon(SYDefine.convertObjectToString(_dic[("character_id")]),jobId);
		labelLv.text			= SYDefine.convertObjectToInt(       _dic[("level")]).ToString();

		Dictionary<string, object>	sEuipMount	= SYDefine.convertObjectToDictionary(_dic["equipment_mount_info"]);
		ArrayList					sEquipList	= SYDefine.convertObjectToArray(_dic["equipments"]);

		Define_Equip				sDefEquip	= new Define_Equip();
		
		if( ( sEuipMount != null ) &&
		    ( sEquipList != null ) ) {

			sDefEquip.setEquipItem( sEuipMount, sEquipList );
		}

		Dictionary<string, object>	statusDic	= SYDefine.convertObjectToDictionary(_dic["stat"]);
		
		bool statusCheck = true;
		foreach (KeyValuePair<string, object> item in statusDic)
		{
			if (item.Value == null)
			{
				statusCheck = false;
			}
			else if (item.Value.ToString().Length == 0)
			{
				statusCheck = false;
			}
		}
		
		if (statusCheck)
		{
			Define_Status	sStastus	= new Define_Status();
			
			sStastus.setStatus(statusDic);
			
			labelAtk.text		= sDefEquip.getTotalAttack(sStastus).ToString("N0");
			labelDef.text		= sDefEquip.getTotalDefance(sStastus).ToString("N0");
		}
		else
		{
			labelAtk.gameObject.SetActive(false);
			labelDef.gameObject.SetActive(false);
		}
	}

	void OnDenyClick()
	{
		RequestDeny();
	}
	
	void RequestDeny()
	{
		WebObject sObj = new WebObject();
		
		sObj.WebEvent += new WebObject.WebDelegate(resulDeny);
		
		// 보낸거 : 응답오면 대답하자
		sObj.setParam("command", "clan_join_request_deny");
		
		sObj.setParam("who", playerId);
		
		WebConnector.Instance.request(sObj);
	}
	
	private void resulDeny(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		if (state == (int)SYDefine.ServerState.success) {

			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText (31112));
			popup.setMessage(Define.GetSYServerText (31113));
			popup.addDoneButton(Define.GetSYServerText (31105));
		
			// The target gets the requester's id so it can drop this row; DontRequireReceiver
			// avoids an error when no method of that name exists.
			clickToTarget.SendMessage ("OnConfirmDenyClick", playerId, SendMessageOptions.DontRequireReceiver);		
		
		}
	}
	
	void OnAcceptClick()
	{
		RequestAccept();
	}
	
	void RequestAccept()
	{
		WebObject sObj = new WebObject();
		
		sObj.WebEvent += new WebObject.WebDelegate(resulAccept);
		
		// 여기까지 보낸거 : 응답오면 답하자
		sObj.setParam("command", "clan_join_request_accept");
		
		sObj.setParam("who", playerId);
		
		WebConnector.Instance.request(sObj);
	}
	
	/// <summary>
	/// A success reply forwards the requester and the server info, a unmatch_clan_grade reply only
	/// shows a popup, and any other state does nothing.
	/// </summary>
	private void resulAccept(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		if (state == (int)SYDefine.ServerState.success) {
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText (31116));
			popup.setMessage(Define.GetSYServerText (31117));
			popup.addDoneButton(Define.GetSYServerText (31105));

			// SendMessage carries a single argument, so the id and the server's info are packed
			// into one dictionary for OnConfirmAcceptClick.
			Dictionary<string, object>	members = new Dictionary<string, object> ();
			members.Add ("playerId", playerId);
			members.Add ("info", result["info"]);
	
			clickToTarget.SendMessage("OnConfirmAcceptClick",members, SendMessageOptions.DontRequireReceiver);
			
		} else if (state == (int)SYDefine.ServerState.unmatch_clan_grade) {
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText (31118));
			popup.setMessage(Define.GetSYServerText (31119));
			popup.addDoneButton(Define.GetSYServerText (31105));
			
		}
	}
}
