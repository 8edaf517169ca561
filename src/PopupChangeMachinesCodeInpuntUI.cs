/*
 * Sends a device-change code typed by the player to the server. On success it stores the returned
 * user id and sub id both locally and on SYMainManager. spriteradebox is shown while the input is
 * empty, and OnInputChange keeps it in step. The popup closes through base.OnOkClick only after
 * the player confirms the success dialog; on failure the raw server result is handed to the
 * ChangeMachinesError popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupChangeMachinesCodeInpuntUI : SYLayer_Popup
{

	public UIInput inputCode;

	public GameObject spriteradebox;


	
	public override void initUI ()
	{

		base.initUI ();
		spriteradebox.gameObject.SetActive(true);
		
		inputCode.label.text = Define.GetSYServerText(1402);

	}

	
	public override void OnOkClick ()
	{
		// Only codes of 1 to 8 characters are sent; empty or longer input does nothing.
		if (inputCode.value.Length > 0 && inputCode.value.Length < 9) {
			WebObject webObject = new WebObject();
			webObject.WebEvent += result;
			webObject.setParam ("command", "device_change_input_code");
			webObject.setParam ("code", inputCode.value);
			WebConnector.Instance.request (webObject);
		}
	}

	public void result(Dictionary<string,object> result){
		int state = int.Parse((string)result ["state"]);
		if (state == (int)SYDefine.eRESULT.OK) {
			var info = SYDefine.convertObjectToDictionary(result,"info");
			var sub_id = SYDefine.convertObjectToString(info,"subid");
			var uuid = SYDefine.convertObjectToString(info,"userid");
			SYDefine.SetUniqueID(uuid);
			SYDefine.SetSubID(sub_id);
			SYMainManager.Instance.userid = uuid;
			SYMainManager.Instance.subid = sub_id;

			PopupCommon popup1 = PopupCommon.show();
			popup1.setTitle(Define.GetSYServerText(1421));
			popup1.setMessage(Define.GetSYServerText(1422));
			popup1.addDoneButton(Define.GetSYServerText(1424), resultDeviceChange);
		} else {
			SYPopupManager.Instance.pushPopup(Popup_Index.ChangeMachinesError, result);
		}

	}

	public void OnInputChange(){
		spriteradebox.SetActive(inputCode.value.Length == 0 ? true : false );
	}

	void resultDeviceChange (PopupCommon popup)
	{
		base.OnOkClick();
	}
}
