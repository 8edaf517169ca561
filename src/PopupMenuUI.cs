/*
 * Main menu popup whose handlers either switch scenes through SceneNext or open other popups. The
 * FAQ and terms entries read their address from the "urls" table of the settings data and open it
 * in the PopupWeb popup. The support entry builds its address from the server page URL plus the
 * URL-escaped user id, nickname and friend code.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupMenuUI : SYLayer_Popup
{
	public override void init ()
	{
		base.init ();
	}

	void OnMyPageClick()
	{
		base.SceneNext (Layer_Index.Main);
	}

	void OnMissionClick()
	{
		base.SceneNext (Layer_Index.WoldMap);
	}

	void OnTheKnightsClick()
	{
		base.SceneNext (Layer_Index.Clan);
	}

	void OnMockBattleClick()
	{
		base.SceneNext (Layer_Index.Pvp);
	}

	void OnSmithClick()
	{
		base.SceneNext (Layer_Index.Smithy);
	}

	void OnStatusClick()
	{
		base.SceneNext (Layer_Index.Status);
	}

	void OnInvenClick()
	{
		base.SceneNext (Layer_Index.Inven);
	}

	void OnStoreClick()
	{
		base.SceneNext (Layer_Index.Store);
	}

	void OnCoinExchangeClick()
	{
		PopupCommon popup = PopupCommon.show();
		popup.setTitle( Define.GetSYServerText(97021) );
		popup.setMessage(Define.GetSYServerText(97022));
		// Coin exchange only shows a notice with a single Done button and no callback.
		popup.addDoneButton(Define.GetSYServerText(40216));
	}

	void OnInvitationClick()
	{
		base.SceneNext (Layer_Index.Friends);
	}

	void OnFAQClick()
	{
		Dictionary<string, object> settings = (Dictionary<string, object>)SYGameInfoManager.Instance.getData( "settings" );
		Dictionary<string, object> urls = (Dictionary<string, object>)settings["urls"];
		//faq 주소 
		string path = urls["faq"].ToString().Replace("\\", string.Empty);
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("webPath", path);
		SYPopupManager.Instance.pushPopup (Popup_Index.PopupWeb , dic);
	}

	void OnSupportClick()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		string userid = SYMainManager.Instance.userid;
		string nickname = SYGameDataManager.Instance.getUserInfo( "nickname" );
		string friendCode = SYGameDataManager.Instance.getUserInfo( "friend_code" );

		string url = "nf_web/cs/?";
		// Escaping stops characters such as spaces or & in the values from breaking the query
		// string.
		url += "userid="+WWW.EscapeURL(userid);
		url += "&character_name="+WWW.EscapeURL(nickname);
		url += "&friend_code="+WWW.EscapeURL(friendCode);

		// The final address is PageURL followed directly by the relative path and its query.
		dic.Add("webPath", GameConfig.getServerInfo().PageURL + url);
		SYPopupManager.Instance.pushPopup (Popup_Index.PopupWeb , dic);
	}

	void OnVariousTermsClick()
	{
		Dictionary<string, object> settings = (Dictionary<string, object>)SYGameInfoManager.Instance.getData( "settings" );
		Dictionary<string, object> urls = (Dictionary<string, object>)settings["urls"];
		//약관 주소 
		string path = urls["terms"].ToString().Replace("\\", string.Empty);
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("webPath", path);
		SYPopupManager.Instance.pushPopup (Popup_Index.PopupWeb, dic);
	}
	
	void OnSettingClick()
	{
		SYPopupManager.Instance.pushPopup (Popup_Index.Etc_Option);
	}

	void OnCampeignClick()
	{	SceneNext(Layer_Index.SerialUI);
	}

	void OnInviteClick()
	{
		base.SceneNext(Layer_Index.Invite);
	}

	void OnChangeMachinesClick()
	{
		// Opens the device-change flow, which continues to the code popup from that popup's OK
		// button.
		PopupNext(Popup_Index.ChangeMachines);
	}
}
