/*
 * Guild chat popup. init loads the banned-word list, clears the list and requests the first page
 * of history as "clan_talk_info"; each returned entry becomes an ItemGuildCaht row from its
 * nickname, note and time, and the view jumps to the end. Sending checks the input locally, posts
 * "clan_talk", and on success appends the entry the server returns under "info".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupWindowsUI : SYLayer_Popup
{
	public ScrollUI scrollUI;
	public UIInput input;

	// 비속어
	List<string> slangList;

	// 초기화
	public override void init()
	{	
		// 비속어 리스트
		ArrayList arrStr = SYDefine.convertObjectToArray(SYGameInfoManager.Instance.getData("slang_list"));
		
		// slangList stays null when "slang_list" is missing, and OnSendMsgClick then skips the
		// check.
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

		scrollUI.Clear();
		RequestTalkInfo();
				
		base.init();
	}
		
	// 대화내용 조회 요청
	void RequestTalkInfo()
	{
		WebObject webObject = new WebObject();
		
		webObject.WebEvent += resulTalkInfo;
		webObject.setParam("command", "clan_talk_info");
		// Only page 1 is requested; no other page is asked for here.
		webObject.setParam("page", 1);
		
		WebConnector.Instance.request(webObject);
	}
	
	// 대화내용 조회 결과처리
	void resulTalkInfo(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		// 결과 처리
		if(state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList info = SYDefine.convertObjectToArray(result,"info");
			foreach (object obj in info)
			{
				LoadScrollItem(SYDefine.convertObjectToDictionary(obj));
			}

			// Scrolls to the last row once, after all rows are added.
			scrollUI.endPos();
		}
	}

	// 스크롤 아이템 만들기
	void LoadScrollItem(Dictionary<string,object> _dic)
	{		
		string nickname = SYDefine.convertObjectToString(_dic,"nickname");
		string note = SYDefine.convertObjectToString(_dic,"note");
		string time = SYDefine.convertObjectToString(_dic,"time");

		GameObject obj = SYResourceManager.loadAssetResourcesGameObject("popup","ItemGuildCaht");
		ItemGuildCaht item = obj.GetComponent<ItemGuildCaht>();
		item.init(nickname,note,time);
		scrollUI.AddDragItem(obj);
	}
	
	// 대화 보내기


	void OnSendMsgClick()
	{
		if(input.value.Length == 0)
			return;

		// 비속어 검색
		if(slangList != null)
		{
			for(int i=0; i<slangList.Count; i++)
			{
				// Case-sensitive substring match, so a banned word inside a longer message also
				// blocks it.
				if(input.value.Contains(slangList[i]))
				{
					PopupCommon pop = PopupCommon.show();
					pop.setTitle(Define.GetSYServerText(31411));
					pop.setMessage(Define.GetSYServerText(31412));
					pop.addDoneButton(Define.GetSYServerText(31413), null);

					return;
				}
			}
		}

		RequestTalk(input.value);
	}

	// 대화 보내기 요청
	void RequestTalk(string _note)
	{
		WebObject webObject = new WebObject();
		
		webObject.WebEvent += resulTalk;
		
		webObject.setParam("command", "clan_talk");
		webObject.setParam("note", _note);
		
		WebConnector.Instance.request(webObject);
	}

	// 대화 보내기 결과처리
	void resulTalk(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		// 결과 처리
		if(state == (int)SYDefine.eRESULT.OK)
		{
			// The appended row is built from the server's "info" entry rather than the local
			// input.
			LoadScrollItem(SYDefine.convertObjectToDictionary(result,"info"));
			scrollUI.endPos();
		}
		else if (state == 9)
		{
			// Unlike the local check, this branch calls SYPopupManager close before showing the
			// same message.
			SYPopupManager.Instance.close();
			
			PopupCommon pop = PopupCommon.show();
			pop.setTitle( Define.GetSYServerText(31411) );
			pop.setMessage( Define.GetSYServerText(31412) );
			pop.addDoneButton(Define.GetSYServerText(31413) ,null);
		}
	}
}
