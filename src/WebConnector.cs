/*
 * A singleton that sends web requests one at a time from a first-in, first-out queue. request
 * queues a WebObject and starts the coroutine only if nothing is in flight. Each request posts the
 * static parameters plus the object's own parameters, AES-encrypted as one "param" field when
 * m_isCrypt is set. A reply is decrypted and parsed into a dictionary. Server messages and notices
 * are then shown as chained popups while the result waits. checkResult handles error states, and
 * the result then reaches the object's WebEvent before the next queued request starts. Network
 * failures show a retry popup that resends the queue head.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WebConnector : MonoBehaviour {

	private bool m_isDebug = false;
	/// <summary>
	/// When true, only the encrypted "param" field is posted. When false, each field is added
	/// escaped.
	/// </summary>
	private bool m_isCrypt = true;

	/// <summary>
	/// The last decrypted reply text, cleared when each request starts.
	/// </summary>
	private string m_json_result = string.Empty;
	public string JsonResult
	{
		get { return m_json_result; }
	}

	private bool m_IsSendPacket = false;
	public bool IsSendPacket
	{
		// Read-and-reset: returns true once after a non-"alert" reply passes checkResult, then
		// false until the next such reply.
		get 
		{ 
			bool _IsSendPacket = m_IsSendPacket;
			m_IsSendPacket = false;
			return _IsSendPacket;
		}
	}


	/// <summary>
	/// Index 0 is the request in flight. It is removed only by nextRequest, so a retry can resend
	/// it.
	/// </summary>
	private List<WebObject> m_request_list = new List<WebObject>();

	private static WebConnector s_Instance=null;

	public static WebConnector Instance
	{
		get
		{
			if(s_Instance == null)//최초 생성
			{
				//싱글톤 오브젝트를 생성한다.
				s_Instance = ( new GameObject("WebConnector") ).AddComponent<WebConnector>() ;
				// init marks the object DontDestroyOnLoad, so the instance survives scene changes.
				s_Instance.init();
			}
			return s_Instance;
		}
	}

	public void OnApplicationQuit()
	{
		s_Instance = null;		
	}

	private void init()
	{
		DontDestroyOnLoad(this);
		m_request_list.Clear ();
	}

	private Dictionary<string,string> staticParams = new Dictionary<string, string>();
	private string SERVER_URL=string.Empty;

	#region LayerEvent
	public void setServerUrl(string url)
	{
		SERVER_URL = url;
	}
	public void setIsDebug(bool isdebug)
	{
		m_isDebug = isdebug;
	}
	public void setStaticParam(string key,string value)
	{
		// Setting an existing key replaces its value. These parameters go before each request's
		// own parameters.
		staticParams[key] = value;
	}
	public void setStaticParam(string key,int value)
	{
		staticParams[key] = value.ToString();	
	}
	public string descript()
	{
		string result=string.Empty;
		foreach(string key in staticParams.Keys)
		{
			string value = staticParams[key].ToString();
			result += "staticParam : " + "key = " +key +" value = " + value +"\n";
		}
		return result;
	}
	#endregion

	
	// Update is called once per frame
	void Update () {
	
	}

	public void request(WebObject obj)
	{
		m_request_list.Add (obj);
		// Only a request that finds the queue empty starts at once. Three calls in a row start
		// only the first; nextRequest starts the others in turn.
		if(m_request_list.Count == 1)
		{
			StartCoroutine (requestWithWebObject (obj));		
		}
	}

	private void nextRequest()
	{

		// Drops the finished head and then starts the new head, if there is one.
		if (m_request_list.Count > 0)
		{
			m_request_list.RemoveAt (0);
		}
		if(m_request_list.Count>0)
		{
			WebObject obj = m_request_list[0];
			StartCoroutine (requestWithWebObject (obj));		
		}
	}

	private void reTryRequest()
	{
		// Resends the head without removing it, so the queue must not be empty.
		WebObject obj = m_request_list[0];
		StartCoroutine (requestWithWebObject (obj));		
	}

	private IEnumerator requestWithWebObject(WebObject obj)
	{
		SYLoadingManager.Instance.startLoading();
		WWWForm wf = new WWWForm();
		m_json_result = string.Empty;

		string param = string.Empty;
		
		// Static a=1 plus command=idiom_list gives "a=1&command=idiom_list". Values are
		// URL-escaped; keys are not.
		foreach(string key in staticParams.Keys)
		{
			string value = staticParams[key].ToString();

			if(param.Length == 0)
				param = key + "=" + WWW.EscapeURL(value);
			else
				param = param + "&" + key + "=" + WWW.EscapeURL(value);
			if(m_isCrypt == false){
				wf.AddField(key, WWW.EscapeURL(value));
			}
		}
		
		Dictionary<string,string> Params = obj.getParam();
		
		foreach(string key in Params.Keys)
		{
			string value = Params[key].ToString();
			
			if(param.Length == 0)
				param = key + "=" + WWW.EscapeURL(value);
			else
				param = param + "&" + key + "=" + WWW.EscapeURL(value);
			if(m_isCrypt == false){
				wf.AddField(key, WWW.EscapeURL(value));
			}
		}

		string crypt_param = aesCrypt.Encrypt(param);
		if(m_isCrypt){
			wf.AddField("param",crypt_param); //암호화된 패킷으로 보낼경우.
		}

		using (WWW www = new WWW(SERVER_URL, wf))
		{
			yield return www;
			// On an error or an empty body, the head stays queued and the retry popup offers to
			// resend it.
			if(!string.IsNullOrEmpty(www.error))
			{	
				showReTryPopup(popupReTry);
			}
			else if( string.IsNullOrEmpty(www.text) )
			{
				showReTryPopup(popupReTry);
			}
			else
			{
				string result = www.text;
				if(m_isCrypt){
					result = aesCrypt.Decrypt(result);
				}
				m_json_result = result;
				JSONObject json_result = new JSONObject(result);
				Dictionary<string,object> dic_result = SYDefine.JsonToDictionary(json_result);
				// The result is stored first because checkEvent, checkResult and sendResult all
				// read obj.Result.
				obj.setResult(dic_result);
				
				// Messages, then notices, take priority; while they show, the result is parked in
				// waitingWebObject and endEvent completes it later.
				if(checkEvent(obj)==false && checkResult(obj))
				{
					// If checkResult fails, neither delivery nor nextRequest happens here, and
					// checkResult has already emptied the queue.
					obj.sendResult();
					SYLoadingManager.Instance.endLoading();
					
					nextRequest();
				}
			}
		}  
	}

	/// <summary>
	/// Returns true when there is no "state" key. Any command except "alert" sets the IsSendPacket
	/// flag and calls RemoveData. State 0 closes every popup, empties the queue, shows a restart
	/// popup and returns false. State 6 saves the reported server version.
	/// </summary>
	private bool checkResult(WebObject obj)
	{
		Dictionary<string,object> result = obj.Result;
		if(result.ContainsKey("state") == false) return true;

		
		int state = SYDefine.convertObjectToInt(result,"state");
		string command = SYDefine.convertObjectToString(result,"command");
		if(command.Equals ("alert") == false)
		{
			m_IsSendPacket = true;
			JHUIDataManager.Instance.RemoveData();
		}
		if (command.Equals ("account_check") == false) 
		{//신규유저 처리 불능일 경우의 예외처리
			// For a command such as "login", this state is handled like 0 and shows the restart
			// popup. For "account_check" it passes through to the caller.
			if(state == (int)SYDefine.eRESULT.ACCOUNT_CHECK_RELOAD_USERIF_UID)
			{
				state = 0;
			}
		}
		if(state == 0)
		{
			SYPopupManager.Instance.closeAll();
			m_request_list.Clear();//에러시 페이로드 캔슬해야됨;;;;
			SYLoadingManager.Instance.endLoading();
			PopupCommon popup = PopupCommon.show();

			string text = Define.GetSYServerText(97001);
			string button = Define.GetSYServerText(97002);

			popup.setMessage(text);
			popup.addDoneButton(button,restartAPP);
			return false;
		}
		else if(state==6)
		{
			if(result.ContainsKey("server_version"))
			{
				string server_version = SYDefine.convertObjectToString(result,"server_version");
				GameConfig.getServerInfo().setVersion(server_version);
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns true and parks obj in waitingWebObject when the reply carries messages or notices to
	/// show. Messages come first, and endEvent delivers the result after the last notice.
	/// </summary>
	private bool checkEvent(WebObject obj)
	{
		Dictionary<string,object> result = obj.Result;
		if(result.ContainsKey("message"))//메세지가 여러개 존재 가능.
		{
			string command = SYDefine.convertObjectToString(result,"command");
			if(command.Equals ("version_check")) //버전체크는 2개 일수가 없음.
			{
				// A version_check reply that arrives while messages are still pending returns
				// false here. Its notices are skipped too, and it goes straight to checkResult.
				if(messageList.Count>0)return false;
			}
			messageList = SYDefine.convertObjectToArray(result,"message");
			// The same reply's notices show after its messages.
			if(result.ContainsKey("notice")) noticeList = SYDefine.convertObjectToArray(result,"notice");
			if(messageList.Count>0)
			{
				waitingWebObject = obj;
				waitingWebObject.setResult(result);
				SYLoadingManager.Instance.endLoading();			
				nextMessage();
				return true;
			}
		}
		// Reached when there is no "message" key or the message array was empty.
		if(result.ContainsKey("notice"))//메세지가 여러개 존재 가능.
		{
			noticeList = SYDefine.convertObjectToArray(result,"notice");
			if(noticeList.Count>0)
			{
				waitingWebObject = obj;
				waitingWebObject.setResult(result);
				SYLoadingManager.Instance.endLoading();			
				nextNotice();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Pending message dictionaries, with the one on screen at index 0. noticeList holds web-page
	/// paths.
	/// </summary>
	private System.Collections.ArrayList messageList = new System.Collections.ArrayList();
	private System.Collections.ArrayList noticeList = new System.Collections.ArrayList();
	
	private WebObject waitingWebObject;
	
	/// <summary>
	/// Runs after the last notice. When checkResult fails it has already emptied the queue, so
	/// nextRequest starts nothing.
	/// </summary>
	private void endEvent()
	{
		if(waitingWebObject!=null && checkResult(waitingWebObject))
		{
			waitingWebObject.sendResult();
		}
		nextRequest();
	}

	/// <summary>
	/// Shows the next notice as a web popup and takes it off the list. Closing that popup calls
	/// this method again, and an empty list ends in endEvent.
	/// </summary>
	private void nextNotice()
	{
		if(noticeList.Count==0)
		{
			endEvent();
			return;
		}

		string webPath = noticeList[0].ToString();
		noticeList.RemoveAt(0);

		webPath = SYDefine.convertStringURL(webPath);

		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add("webPath",webPath);
		GameObject popup = SYPopupManager.Instance.pushPopup(Popup_Index.PopupWeb,param);//팝업을 띄우고
		PopupWebUI popupWeb = popup.GetComponent<PopupWebUI>();
		popupWeb.CloseEvent += nextNotice;//해당 팝업 닫힘에 대한 delegate설정
	}
	
	/// <summary>
	/// Shows the head message without removing it; checkPopupButton removes it. A yes-only message
	/// gets a done button and a no-only message a cancel button. A message with both gets yes and
	/// no. A message with neither gets no button.
	/// </summary>
	private void nextMessage()
	{
		if(messageList.Count==0)
		{
			nextNotice();
			return;
		}

		Dictionary<string,object> message = (Dictionary<string,object>)messageList[0];

		string title = SYDefine.convertObjectToString(message,"title");
		string text = SYDefine.convertObjectToString(message,"text");
		Dictionary<string,object> button = SYDefine.convertObjectToDictionary(message,"button");
		Dictionary<string,object> yes = SYDefine.convertObjectToDictionary(button,"yes");
		Dictionary<string,object> no = SYDefine.convertObjectToDictionary(button,"no");

		PopupCommon popup = PopupCommon.show();
		if(title.Length>0)popup.setTitle(title);
		
		text = SYDefine.convertStringNewLine(text);
		popup.setMessage(text);

		string yesText=string.Empty;
		string noText=string.Empty;
		
		if(yes != null) yesText =SYDefine.convertObjectToString(yes,"text");
		if(no != null) noText =SYDefine.convertObjectToString(no,"text");

		if(yes != null && no==null)
		{
			popup.addDoneButton(yesText,buttonYES);
		}
		else if(no != null && yes==null)
		{
			popup.addCancelButton(noText,buttonNO);
		}	
		else if(yes != null && no != null)
		{
			popup.addYesButton(yesText,buttonYES);
			popup.addNoButton(noText,buttonNO);
		}
	}

	/// <summary>
	/// Runs the yes action, then hooks nextMessage to the popup's close event so the next message
	/// appears afterwards.
	/// </summary>
	private void buttonYES(PopupCommon popup)
	{
		Dictionary<string,object> message = (Dictionary<string,object>)messageList[0];
		Dictionary<string,object> button = SYDefine.convertObjectToDictionary(message,"button");
		Dictionary<string,object> yes = SYDefine.convertObjectToDictionary(button,"yes");
		checkPopupButton(yes);
		popup.CloseEvent += nextMessage;
	}
	private void buttonNO(PopupCommon popup)
	{
		Dictionary<string,object> message = (Dictionary<string,object>)messageList[0];
		Dictionary<string,object> button = SYDefine.convertObjectToDictionary(message,"button");
		Dictionary<string,object> no = SYDefine.convertObjectToDictionary(button,"no");
		checkPopupButton(no);
		popup.CloseEvent += nextMessage;
	}

	/*
	 * 아무것도 넘어오지 않으면 그냥 팝업 리스트에서 메세지 삭제
	 * url이 넘어오면 해당 웹페이지 보여줌
	 * scene이 넘어오면 씬 변경
	 * popup이 넘어오면 팝업 변경.
	*/
	private void checkPopupButton(Dictionary<string,object> button)
	{
		string url = SYDefine.convertObjectToString(button,"url");
		string webPath = SYDefine.convertObjectToString(button,"popup_url");
		int scene = SYDefine.convertObjectToInt(button,"scene");
		int popup = SYDefine.convertObjectToInt(button,"popup");

		//팝업이 삭제가 되므로 메세지 앞에 메세지가 팝업이되는 효과
		if(webPath.Length > 0)
		{
			webPath = SYDefine.convertStringURL(webPath);		
			Dictionary<string,object> param = new Dictionary<string,object>();
			param.Add("webPath",webPath);
			GameObject popupObj = SYPopupManager.Instance.pushPopup(Popup_Index.PopupWeb,param);
			PopupWebUI popupWeb = popupObj.GetComponent<PopupWebUI>();
		}
		else if(url.Length > 0)
		{
			// Turns escaped "\/" sequences into plain "/".
			url = url.Replace("\\/","/");
			Application.OpenURL(url);
		}
		else if(scene > 0)
		{
			//현재 메세지 삭제 해야되는데
			//이미 팝업이 통쨰로 날라간 상태이므로 popup.close할 필요가 없음.
			messageList.RemoveAt(0);
			SYSceneManager.Instance.replaceLayer((Layer_Index)scene);
		}
		else if(popup > 0)
		{
			messageList.RemoveAt(0);
			SYPopupManager.Instance.pushPopup((Popup_Index)popup);
		}
		else
		{
			messageList.RemoveAt(0);
		}
	}

	#region ReTry/Restart Event

	/// <summary>
	/// Uses server texts 97003 and 97004. If either is missing, the built-in text is used for
	/// Language 0 or 2; other languages keep what was returned.
	/// </summary>
	private void showReTryPopup(PopupCommon.popupDelegate _delegate)
	{
		PopupCommon popup = PopupCommon.show();
		string text = Define.GetSYServerText(97003);
		string button = Define.GetSYServerText(97004); 
		
		if(text == null || button == null || text.Length == 0 || button.Length == 0)
		{
			switch(GameConfig.Language)
			{
			case 0: text = "서버와의 통신에 실패했습니다"; 		button= "재시도"; 			break;
			case 2: text = "サーバーとの通信に失敗しました。"; 	button= "リトライ";			break;
			}
		}	
		
		popup.setMessage(text);
		popup.addDoneButton(button,_delegate);
		
		// Ends the loading indicator that requestWithWebObject started.
		SYLoadingManager.Instance.endLoading();
	}
	private void popupReTry(PopupCommon popup)
	{
		reTryRequest();
	}

	private void restartAPP(PopupCommon popup)
	{
		// Sends the app back to the First_Loading layer.
		SYSceneManager.Instance.replaceLayer(Layer_Index.First_Loading);
	}
	#endregion
}





/// <summary>
/// Holds one request's parameters and its parsed reply. sendResult calls WebEvent only when both a
/// handler and a result are set.
/// </summary>
public class WebObject
{

	private Dictionary<string,string> Params = new Dictionary<string, string>();
	public Dictionary<string, object> Result;

	public WebObject(){}
	public WebObject(WebDelegate selector)
	{
		WebEvent = selector;
	}

	public event WebDelegate WebEvent;
	public delegate void WebDelegate(Dictionary<string, object> result);

	public void setParam(string key,string value)
	{
		Params[key] = value;
	}
	public void setParam(string key,int value)
	{
		Params[key] = value.ToString();
	}
	public Dictionary<string,string> getParam()
	{
		// Returns the live dictionary, so later setParam calls show up in it.
		return Params;
	}

	public void setResult(Dictionary<string,object> result)
	{
		Result = result;
	}
	
	public void sendResult()
	{
		if( (WebEvent != null) && (Result != null) )
		{
			WebEvent( Result );
		}
	}
}
