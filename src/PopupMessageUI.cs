/*
 * One-to-one chat with a friend. init clears the list, stores friend_id, titles the popup with the
 * nickname, requests the history as "friend_talk_info" and loads the banned-word list. History
 * entries become ItemTalkBox rows, placed on the own side when their userid matches the signed-in
 * user; sending checks the input locally, posts "friend_talk" and appends the bubble only after
 * the server accepts it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupMessageUI : SYLayer_Popup
{
	public ScrollUI scrollUI;
	public UILabel labelTitle;
	public UIInput input;

	string friend_id;

	/// <summary>
	/// Created with the instance, so the banned-word check never meets null here; a missing
	/// "slang_list" just leaves it empty.
	/// </summary>
	List<string> slangList = new List<string>();

	public override void init( Dictionary<string,object> _dic )
	{
		scrollUI.Clear();

		friend_id = _dic["friend_id"].ToString();
		labelTitle.text = _dic["nickname"].ToString();
		
		// 대화내용 조회
		RequestTalkInfo();

		// 비속어 리스트
		ArrayList arrStr = SYDefine.convertObjectToArray(SYGameInfoManager.Instance.getData("slang_list"));
		
		if(arrStr != null)
		{
			foreach(var item in arrStr)
			{
				string message = SYDefine.convertObjectToString(item);
				
				if(message != null)
				{
					slangList.Add(message);
				}
			}
		}

		base.init();
	}

	// 1:1 대화 조회 요청
	void RequestTalkInfo()
	{
		WebObject webObject = new WebObject();
		
		webObject.WebEvent += resulTalkInfo;
		
		webObject.setParam("command", "friend_talk_info");
		webObject.setParam("friend_id", friend_id);
		
		WebConnector.Instance.request(webObject);
	}
	
	// 1:1 대화 조회 결과처리
	void resulTalkInfo(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		// 결과 처리
		if(state == (int)SYDefine.eRESULT.OK)
		{
			ArrayList info = SYDefine.convertObjectToArray(result,"info");
			// Rows are added in the order the server returns them; no scroll to the end follows
			// here.
			foreach (object obj in info)
			{
				LoadScrollItem(SYDefine.convertObjectToDictionary(obj));
			}
		}
	}
	
	// 스크롤 아이템 만들기
	void LoadScrollItem(Dictionary<string,object> _dic)
	{
		string note = SYDefine.convertObjectToString(_dic,"note");
		string user_id = SYDefine.convertObjectToString(_dic,"userid");
		
		GameObject obj = SYResourceManager.loadAssetResourcesGameObject("popup","ItemTalkBox");
		ItemTalkBox item = obj.GetComponent<ItemTalkBox>();

		//나라면
		if (user_id.Equals(SYMainManager.Instance.userid))
		{
			// Passing null for one side hides that side's bubble in ItemTalkBox.
			item.init(note, null);
		}
		//상대편
		else
		{
			item.init(null, note);
		}

		scrollUI.AddDragItem(obj);
	}

	void OnSendMsgClick()
	{
		// Empty input sends nothing; whitespace-only input is not filtered here.
		if(input.value.Length == 0)
			return;

		// 비속어 검색
		if(slangList != null)
		{
			for(int i=0; i<slangList.Count; i++)
			{
				if(input.value.Contains(slangList[i]))
				{
					PopupCommon pop = PopupCommon.show();
					pop.addDoneButton(Define.GetSYServerText(603), null);
					pop.setMessage(Define.GetSYServerText(97011));

					return;
				}
			}
		}
		// 1:1대화 요청
		RequestTalk(input.value);
		
	}
	
	// 1:1 대화 요청
	void RequestTalk(string _note)
	{
		WebObject webObject = new WebObject();
		
		webObject.WebEvent += resulTalk;
		
		webObject.setParam("command", "friend_talk");
		webObject.setParam("friend_id", friend_id);
		webObject.setParam("note", _note);
		
		WebConnector.Instance.request(webObject);
	}
	
	// 1:1 대화 결과처리
	void resulTalk(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		
		// 결과 처리
		if(state == (int)SYDefine.eRESULT.OK)
		{
			GameObject obj = SYResourceManager.loadAssetResourcesGameObject("popup","ItemTalkBox");
			ItemTalkBox item = obj.GetComponent<ItemTalkBox>();
			// The new bubble is built locally from the input text; the history is not fetched
			// again.
			item.init(input.value, null);
			scrollUI.AddDragItem(obj);
		}
		//비속어
		else if(state == 9)
		{
			// Same message as the local banned-word check; any state other than OK and 9 shows
			// nothing.
			PopupCommon pop = PopupCommon.show();
			pop.addDoneButton(Define.GetSYServerText(603), null);
			pop.setMessage(Define.GetSYServerText(97011));
		}
	}
}
