/*
 * Popup for entering a guild name. init merges the "slang_nickname_list" and "slang_list" data
 * into one banned-word list and stores the caller object, server command and callback name from
 * its dictionary. On OK the name is checked locally, then sent with that command as "clan_name"; a
 * successful reply is forwarded to the caller's callback before the popup closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupGuildInputNameUI : SYLayer_Popup
{
	public UILabel labelTitle;
	public UILabel labelText;
	public UILabel labelButton;
	public UILabel labelButton1;
	public UIInput inputName;

	bool creatGuild;

	public List<string> slangList;

	string command;				
	GameObject sendMsg;			
	string funcName;

	public override void init(Dictionary<string, object> _dic)
	{				
		// 비속어 리스트
		ArrayList arrStr = SYDefine.convertObjectToArray(SYGameInfoManager.Instance.getData("slang_nickname_list"));
		
		// slangList stays null when both arrays are missing, and the banned-word check in
		// InputNameCheck is then skipped.
		if(arrStr != null)
		{
			slangList = new List<string>();
			
			foreach(var item in arrStr)
			{
				string message = SYDefine.convertObjectToString(item);
				
				if(message != null)
				{
					slangList.Add(message);
				}
			}
		}
		
		arrStr = SYDefine.convertObjectToArray(SYGameInfoManager.Instance.getData("slang_list"));
		
		if(arrStr != null)
		{
			if(slangList == null)
			{
				slangList = new List<string>();
			}
			
			foreach(var item in arrStr)
			{
				string message = SYDefine.convertObjectToString(item);
				
				if(message != null)
				{
					slangList.Add(message);
				}
			}
		}

		// Each of these keys must be present with the right type, or init throws before the labels
		// are set.
		sendMsg	= (GameObject)_dic["gameobject"];	
		command	= _dic["command"].ToString();	
		funcName= _dic["funcName"].ToString();
		creatGuild = (bool)_dic["creatGuild"];

		labelTitle.text = Define.GetSYServerText(30203);
		labelText.text = Define.GetSYServerText(30202);
		labelButton.text = Define.GetSYServerText(30603);
		labelButton1.text = Define.GetSYServerText(30604);

		base.init();
	}	

	public override void OnOkClick()
	{			
		// 길드 가입/수정 요청

		if(!InputNameCheck()) return;
				
		// Each click builds a new request; the reply arrives through result.
		WebObject webObject = new WebObject();
		
		webObject.WebEvent += result;
		
		webObject.setParam("command", command);
		webObject.setParam("clan_name", inputName.value);
		
		WebConnector.Instance.request(webObject);
	}

	void result(Dictionary<string, object> result) 
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		if (state == (int)SYDefine.eRESULT.OK)
		{
			// The whole server result goes to funcName on the caller; DontRequireReceiver means no
			// error if nothing handles it.
			sendMsg.SendMessage(funcName, result, SendMessageOptions.DontRequireReceiver);		
			base.OnOkClick();
		}
		else if(state == 65)
		{
			// This branch does not call close before its popup; the state 9 branch below does.
			PopupCommon pop = PopupCommon.show();
			pop.setTitle(Define.GetSYServerText(30207));
			pop.setMessage(Define.GetSYServerText(30208));
			pop.addDoneButton(Define.GetSYServerText(30206),null);
		}
		// 비속어 체크
		else if (state == 9)
		{
			SYPopupManager.Instance.close();
			
			PopupCommon pop = PopupCommon.show();
			pop.setTitle( Define.GetSYServerText(30207) );
			pop.setMessage( Define.GetSYServerText(30211) );
			pop.addDoneButton(Define.GetSYServerText(30212) ,null);
		}
	}

	private bool InputNameCheck()
	{
		// Allowed length is 1 to 10 characters, so an 11-character name is rejected.
		if (inputName.value.Length > 10 || inputName.value.Length == 0)
		{
			SYPopupManager.Instance.close();
			
			PopupCommon pop = PopupCommon.show();
			pop.setTitle( Define.GetSYServerText(30207) );
			pop.setMessage( Define.GetSYServerText(30205) );
			pop.addDoneButton(Define.GetSYServerText(30206) ,null);
			
			return false;
		}

		// 스페이스 체크
		if (inputName.value.Length >= 1 &&
				inputName.value.Trim().Length == 0)
		{
			SYPopupManager.Instance.close();
			
			PopupCommon pop = PopupCommon.show();
			pop.setTitle( Define.GetSYServerText(30207) );
			pop.setMessage( Define.GetSYServerText(30205) );
			pop.addDoneButton(Define.GetSYServerText(30206) ,null);
			
			return false;
		}
		
		// 비속어
		if(slangList != null)
		{
			for(int i=0; i<slangList.Count; i++)
			{
				// Plain case-sensitive substring match: a banned word "ab" rejects the name
				// "xaby".
				if(inputName.value.Contains(slangList[i]))
				{
					SYPopupManager.Instance.close();
					
					PopupCommon pop = PopupCommon.show();
					pop.setTitle( Define.GetSYServerText(30207) );
					pop.setMessage( Define.GetSYServerText(30211) );
					pop.addDoneButton(Define.GetSYServerText(30212) ,null);
					
					return false;
				}
			}
		}
		return true;
	}
}
