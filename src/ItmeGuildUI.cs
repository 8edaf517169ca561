/*
 * Fills one row of a clan list and runs the action that row's button stands for: sending or
 * cancelling a join request, or accepting or refusing an invitation. Each init overload copies the
 * clan id, the leader id and the target GameObject, sets the labels, and sets the request and
 * invite flags that OnJoinClick uses to pick the server command. Join requests and their
 * cancellation share resultJoin, which tells them apart by the command echoed in the response;
 * invitation replies go to resultAllow and resultDeny. Each handler shows a popup and notifies the
 * target only for the states it checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItmeGuildUI : ScrollUIItem {
	public UILabel labelGuildName;
	public UILabel labelGuildLevel;
	public UILabel labelGuildLeader;
	
	public UITexture spriteicon;
	public UILabel labelGuildMember;
	public UILabel labelAuto;
	public UILabel labelButton;

	public GameObject objguild;
	public UILabel labelObjGuld;

	public GameObject objInvite;

	private GameObject targetObj;
	private bool invite;
	private string clanId;
	private string playerId;
	private bool request;
	private int type;
	
	/// <summary>
	/// Builds a row for an invitation or a clan listing; _invite true shows the invitation buttons
	/// and hides the join block, false does the reverse.
	/// </summary>
	public void init(GuildUI.InvitedGuildInfo _clan, GameObject _targetObj, bool _invite)
	{
		request = false;

		invite = _invite;
		
		if (labelObjGuld != null)
			labelObjGuld.text = Define.GetSYServerText (30109);

		targetObj		= _targetObj;
		clanId			= _clan.clanId;
		playerId		= _clan.leaberId;
		
		labelGuildName.text		= _clan.name;
		labelGuildLevel.text	= _clan.level.ToString ();

		labelGuildLeader.text	= _clan.leaderName;

		labelGuildMember.text	= _clan.memberCount + "/" + _clan.memberCountMax;
		spriteicon.mainTexture	= DefineIcon.GetCharacterHeadIcon(_clan.GetLeaber().charaInfo.id, _clan.GetLeaber ().charaInfo.jobId);
		
		// autoAccept picks both the status text, 30107 or 30108, and the button text, 30110 or
		// 30109.
		labelAuto.text	= Define.GetSYServerText (_clan.autoAccept ? 30107 : 30108);
		
		labelButton.text = Define.GetSYServerText (_clan.autoAccept ? 30110 : 30109);
		
		if (_invite) {
			objguild.SetActive (false);
			objInvite.SetActive (true);
		} else {
			objguild.SetActive (true);
			objInvite.SetActive (false);
		}
	}

	/// <summary>
	/// Same as the InvitedGuildInfo overload, but the leader's icon comes from the id and job
	/// stored directly on JoinGuildInfo.
	/// </summary>
	public void init(GuildUI.JoinGuildInfo _clan, GameObject _targetObj, bool _invite)
	{
		invite = _invite;
		request = false;
		targetObj = _targetObj;
		clanId = _clan.clanId;
		playerId		= _clan.leaberId;
		
		labelGuildName.text = _clan.name;
		labelGuildLevel.text = _clan.level.ToString();
		
		labelGuildLeader.text = _clan.leaderName;
		
		labelGuildMember.text = _clan.memberCount + "/" + _clan.memberCountMax;
		spriteicon.mainTexture	= DefineIcon.GetCharacterHeadIcon(_clan.leaderCharacterId, _clan.leaderJob);

		labelAuto.text = Define.GetSYServerText (_clan.autoAccept ? 30107 : 30108);

		labelButton.text = Define.GetSYServerText(_clan.autoAccept ? 30110 : 30109);
		
		
		if (_invite) {
			objguild.SetActive (false);
			objInvite.SetActive (true);
		} else {
			objguild.SetActive (true);
			objInvite.SetActive (false);
		}

	}

	/// <summary>
	/// Builds a row for a join request already sent: request is set true so the button cancels it,
	/// and the invitation buttons always stay hidden.
	/// </summary>
	public void init(GuildUI.JoinGuildInfo _clan, GameObject _targetObj,int _type)
	{
		type = _type;
		request = true;
		targetObj = _targetObj;
		clanId = _clan.clanId;
		playerId		= _clan.leaberId;
		
		labelGuildName.text = _clan.name;
		labelGuildLevel.text = _clan.level.ToString();
		
		labelGuildLeader.text = _clan.leaderName;
		
		labelGuildMember.text = _clan.memberCount + "/" + _clan.memberCountMax;
		spriteicon.mainTexture	= DefineIcon.GetCharacterHeadIcon(_clan.leaderCharacterId, _clan.leaderJob);

		labelAuto.text = Define.GetSYServerText (_clan.autoAccept ? 30107 : 30108);

		labelButton.text = Define.GetSYServerText (31137);

		if (labelObjGuld != null)
			labelObjGuld.text = Define.GetSYServerText (31137);
		objguild.SetActive (true);
		objInvite.SetActive (false);
	}

	/// <summary>
	/// request is checked first, so a row from the int overload cancels its request, an invitation
	/// row accepts, and any other row sends a new join request.
	/// </summary>
	public void OnJoinClick()
	{
		if (request) {
			RequestjoinDeny ();
		} else if (invite) {
			RequestAllow();
		} else {
			RequestJoin();
		}
	}

	/// <summary>
	/// Always refuses the invitation from the stored leader id, whatever request and invite hold.
	/// </summary>
	public void OnDenyClick()
	{		
			RequestDeny();
	}
	
	void RequestjoinDeny()
	{
		WebObject sObj = new WebObject();
		
		sObj.WebEvent += new WebObject.WebDelegate(resultJoin);
		
		sObj.setParam("command", "clan_join_request_cancel");
		// Join and cancel are both addressed by clan id, while invitation replies use the leader's
		// id.
		sObj.setParam("clan_id",clanId);
		
		WebConnector.Instance.request(sObj);
	}

	void RequestJoin()
	{
		WebObject sObj = new WebObject();
		
		sObj.WebEvent += new WebObject.WebDelegate(resultJoin);
		
		// 여기까지 보낸거 : 응답오면 답하자
		sObj.setParam("command", "clan_join_request");
		
		// 클랜아이디 보내고 있음
		sObj.setParam("clan_id",clanId);
		
		WebConnector.Instance.request(sObj);
	}
	
	/// <summary>
	/// Shared by join and cancel replies; the command field in the response chooses which popup
	/// text is shown.
	/// </summary>
	private void resultJoin(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		if (state == (int)SYDefine.ServerState.success) {
			
			string command = SYDefine.convertObjectToString(result,"command");

			if(command.Equals("clan_join_request")){
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText (31106));
				popup.setMessage(Define.GetSYServerText (31107));
				popup.addDoneButton(Define.GetSYServerText (31105));
			}else if(command.Equals("clan_join_request_cancel")){
				PopupCommon popup = PopupCommon.show();
				popup.setTitle(Define.GetSYServerText (31114));
				popup.setMessage(Define.GetSYServerText (31115));
				popup.addDoneButton(Define.GetSYServerText (31105));
			}



			// If the response carries an info dictionary the target gets it through
			// OnJoinClanAllowClick; otherwise it gets the clan id through OnJoinClanRequestClick,
			// which also happens after a successful cancel.
			if(SYDefine.convertObjectToDictionary(result,"info") != null){
				targetObj.SendMessage ("OnJoinClanAllowClick",SYDefine.convertObjectToDictionary(result["info"]) ,SendMessageOptions.DontRequireReceiver);
			}else{
				targetObj.SendMessage ("OnJoinClanRequestClick",clanId ,SendMessageOptions.DontRequireReceiver);
			}


		} else if (state == (int)SYDefine.ServerState.low_clan_level) {

			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText (31108));
			popup.setMessage(Define.GetSYServerText (31109));
			popup.addDoneButton(Define.GetSYServerText (31105));
			
		}
	}

	void RequestAllow()
	{
		WebObject sObj = new WebObject();
		
		sObj.WebEvent += new WebObject.WebDelegate( resultAllow );
		
		// 여기까지 보낸거 : 응답오면 답하자
		sObj.setParam("command", "clan_invite_allow");
		
		sObj.setParam("who", playerId);
		
		WebConnector.Instance.request(sObj);
	}

	private void resultAllow(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		if (state == (int)SYDefine.ServerState.success) {
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText (31110));
			popup.setMessage(Define.GetSYServerText (31111));
			popup.addDoneButton(Define.GetSYServerText (31105));

			// On success the target receives the server's info dictionary, the same message a join
			// reply with info produces.
			targetObj.SendMessage ("OnJoinClanAllowClick", SYDefine.convertObjectToDictionary(result["info"]), SendMessageOptions.DontRequireReceiver);

		}
	}

	void RequestDeny()
	{
		WebObject sObj = new WebObject();
		
		sObj.WebEvent += new WebObject.WebDelegate( resultDeny );

		sObj.setParam("command", "clan_invite_deny");

		sObj.setParam("who", playerId);
		
		WebConnector.Instance.request(sObj);
	}

	private void resultDeny(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		if (state == (int)SYDefine.ServerState.success) {

			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText (31112));
			popup.setMessage(Define.GetSYServerText (31113));
			popup.addDoneButton(Define.GetSYServerText (31105));

			// The target is told the clan id, not the leader id, so it can remove this clan's row.
			targetObj.SendMessage ("OnJoinClanDenyClick", clanId, SendMessageOptions.DontRequireReceiver);		

		}
	}
}
