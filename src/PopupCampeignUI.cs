/*
 * Lets the player enter a serial code for an event and shows the server's answer. init must run
 * before OnOkClick, because init stores the event id from the "arg1" entry that the request later
 * sends as event_id. OnOkClick posts the code with the "serial_input" command and registers result
 * as the callback. result parses "state" and opens a PopupCommon dialog whose title and message
 * depend on that value.
 */
using UnityEngine;
using System.Collections.Generic;


public class PopupCampeignUI : SYLayer_Popup
{
	public UILabel labeltext;
	public UIInput inputCode;
	public UITexture texture;
	
	string arg1;

	public override void init (Dictionary<string, object> _dic)
	{

		// A missing "arg1" key throws here, before the popup's base init runs.
		arg1 = _dic["arg1"].ToString();
		texture.material = Define.SetTexture((Texture)_dic["imageList2"]);
		inputCode.label.text = Define.GetSYServerText(54202);
		labeltext.text =Define.GetSYServerText(54204);
		base.init ();
	}

	public override void OnOkClick(){
		// An empty code sends no request and leaves the popup open.
		if (inputCode.value.Length == 0) {
			return;
		}
		WebObject webObject = new WebObject ();
		webObject.WebEvent += result;
		webObject.setParam ("command", "serial_input");
		webObject.setParam ("serial_code", inputCode.value);
		webObject.setParam ("event_id", arg1);
		WebConnector.Instance.request (webObject);
	}

	public void result(Dictionary<string,object> result){
		// The state arrives as a string, and a non-numeric value makes int.Parse throw. A state
		// that matches none of the branches below shows no dialog.
		int state = int.Parse((string)result ["state"]);
		if (state == 70) {

			PopupCommon popup = PopupCommon.show();
			popup.setTitle( Define.GetSYServerText(54212));
			popup.setMessage(Define.GetSYServerText(54207));
			popup.addDoneButton(Define.GetSYServerText(51621), null);
			
		}
		if (state == 71) {
			
			PopupCommon popup = PopupCommon.show();
			popup.setTitle( Define.GetSYServerText(54212));
			popup.setMessage(Define.GetSYServerText(54207));
			popup.addDoneButton(Define.GetSYServerText(51621), null);
			
		}

		if (state == 72) {
			
			PopupCommon popup = PopupCommon.show();
			popup.setTitle( Define.GetSYServerText(54212));
			popup.setMessage(Define.GetSYServerText(54207));
			popup.addDoneButton(Define.GetSYServerText(51621), null);
			
		}

		if (state == 73) {
			
			PopupCommon popup = PopupCommon.show();
			popup.setTitle( Define.GetSYServerText(54212));
			popup.setMessage(Define.GetSYServerText(54209));
			popup.addDoneButton(Define.GetSYServerText(51621), null);
			
		}
		if (state == (int)SYDefine.eRESULT.OK) {
			PopupCommon popup = PopupCommon.show();
			popup.setTitle( Define.GetSYServerText(54211));
			popup.setMessage(Define.GetSYServerText(54205));
			popup.addDoneButton(Define.GetSYServerText(51621), null);
			
		}
	}


}
