/*
 * Shows the player's friend code and lets them share it. init reads the code from user info, and
 * each click handler either builds a share message around the code and opens a share or mail URL,
 * or copies the code to the clipboard. init must run before any click, because every handler reads
 * userCode.
 */
using System.Collections.Generic;
using UnityEngine;

public class InviteUI : SYLayer
{
	public UILabel labelUserCode;
	public BannerScript banner;

	string userCode;
	string url = "http://game-site.example";


	public override void init()
	{
		base.init();
		banner.init("invite_event");
		var uUserInfo = SYGameDataManager.Instance.getUserInfo();
		userCode = uUserInfo["friend_code"].ToString();
		labelUserCode.text = Define.GetSYServerText(52217) + userCode;

		url = Define.GetSYServerText(52214);
	}

	void OnLineClick()
	{		
		string shareMsg = Define.GetSYServerText(52212, userCode);
		string lineUrl = "http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(shareMsg);
		Application.OpenURL(lineUrl);
	}

	void OnTwitterClick()
	{	
		string shareMsg = Define.GetSYServerText(52213, userCode);
		string twitterUrl = "https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(shareMsg) + "&url=" + WWW.EscapeURL(url);
		Application.OpenURL(twitterUrl);
	}
	string MyEscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	void OnMailClick()
	{
		string Sybject = Define.GetSYServerText(52215);
		string shareMsg = Define.GetSYServerText(52212, userCode);

		string recipient = "me@example.com";
		string Strsubject = MyEscapeURL(Sybject);
		string body = MyEscapeURL(shareMsg);
	
		Application.OpenURL("mailto:" + recipient + 
				    "?subject=" + Strsubject + 
				    "&body=" + body);
	}

	void OnClipboarClick()
	{
		ClipboardHelper.ExportString(userCode);
		Dictionary<string, object> m_dic = new Dictionary<string, object>();
		m_dic.Add("text", Define.GetSYServerText(51628));
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectCommonMessage, m_dic);	
	}
}
