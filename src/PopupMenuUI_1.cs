/*
 * Main menu popup whose click handlers each either switch scene through SceneNext or open another
 * popup; the FAQ and terms pages take their address from the "settings" data, and support builds
 * its own query from the current user's id, nickname and friend code.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupMenuUI_1 : SYLayer_Popup
{
	public List<GameObject> hideObjects;

	public override void init()
	{
		base.init();

		// When promotion codes are hidden, every object in hideObjects is deactivated after base
		// setup.
		if ( true == SYGameInfoManager.Instance.IsHidePromotionCode )
		{
			foreach( var obj in hideObjects )
			{
				obj.SetActive(false);
			}
		}
	}

	void OnMyPageClick()
	{
		SceneNext(Layer_Index.Main);
	}

	void OnMissionClick()
	{
		SceneNext(Layer_Index.WoldMap);
	}

	void OnTheKnightsClick()
	{
		SceneNext(Layer_Index.Clan);
	}

	void OnMockBattleClick()
	{
		SceneNext(Layer_Index.Pvp);
	}

	void OnSmithClick()
	{
		SceneNext(Layer_Index.Smithy);
	}

	void OnStatusClick()
	{
		SceneNext(Layer_Index.Status);
	}
	
	void OnInvenClick()
	{
		SceneNext(Layer_Index.Inven);
	}

	void OnStoreClick()
	{
		SceneNext(Layer_Index.Store);
	}

	void OnCoinExchangeClick()
	{
		// Coin exchange only shows a message popup; it navigates nowhere.
		PopupCommon pop = PopupCommon.show();
		pop.setTitle(Define.GetSYServerText(97021));
		pop.setMessage(Define.GetSYServerText(97022));
		pop.addDoneButton(Define.GetSYServerText(40216),null);
	}

	void OnInvitationClick()
	{
		SceneNext(Layer_Index.Friends);
	}

	void OnFAQClick()
	{
		Dictionary<string, object> _data = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings");
		
		// The casts and lookups throw if "settings" is not a dictionary or lacks "urls" or "faq".
		Dictionary<string, object> _urlData = (Dictionary<string, object>)_data["urls"];
		
		string faqUrl = _urlData["faq"].ToString();
		// Every backslash is removed, so an escaped path such as a\/b becomes a/b.
		faqUrl = faqUrl.Replace("\\", string.Empty);

		Dictionary<string, object> param = new Dictionary<string, object>();

		param.Add("webPath", faqUrl);

		SYPopupManager.Instance.pushPopup(Popup_Index.PopupWeb, param);
	}

	void OnSupportClick()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		
		string userid = SYMainManager.Instance.userid;
		string char_name = SYGameDataManager.Instance.getUserInfo("nickname");
		string friendCode = SYGameDataManager.Instance.getUserInfo("friend_code");
		
		string webpath = "nf_web/cs/?";
		// Each value is URL-escaped so characters like & stay inside their parameter, e.g. a
		// nickname A&B becomes A%26B.
		webpath += "userid=" + WWW.EscapeURL(userid);
		webpath += "&character_name=" + WWW.EscapeURL(char_name);
		webpath += "&friend_code=" + WWW.EscapeURL(friendCode);

		// The relative path is joined to the configured server's PageURL.
		param.Add("webPath", GameConfig.getServerInfo().PageURL + webpath );
		
		SYPopupManager.Instance.pushPopup(Popup_Index.PopupWeb,param);
	}

	void OnVariousTermsClick()
	{
		Dictionary<string, object> _data = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings");
		
		Dictionary<string, object> _urlData = (Dictionary<string, object>)_data["urls"];
		
		string termsUrl = _urlData["terms"].ToString();
		termsUrl = termsUrl.Replace("\\", string.Empty);
		
		Dictionary<string, object> param = new Dictionary<string, object>();
		
		param.Add("webPath", termsUrl);
		
		SYPopupManager.Instance.pushPopup(Popup_Index.PopupWeb, param);
	}

	// 설정
	void OnSettingClick() 
	{
		SYPopupManager.Instance.pushPopup(Popup_Index.Etc_Option);
	}

	void OnCampeignClick()
	{
		SceneNext(Layer_Index.SerialUI);
	}

	void OnInviteClick()
	{
		SceneNext(Layer_Index.Invite);
	}

	void OnChangeMachinesClick()
	{
		// Opens through PopupNext, unlike the settings, FAQ and support handlers, which push
		// through SYPopupManager.
		PopupNext (Popup_Index.ChangeMachines);
	}
}
