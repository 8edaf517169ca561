/*
 * When the popup opens it requests a device-change code from the server, then shows the code and
 * its expiry date.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupChangeMachinesCodeUI : SYLayer_Popup
{
	public UILabel lableInfo;

	public UILabel lableCode;

	public override void init ()
	{
		base.init ();
		WebObject webObject = new WebObject();
		webObject.WebEvent += result;
		webObject.setParam ("command", "device_change_get_code");
		WebConnector.Instance.request (webObject);
	}

	public void result(Dictionary<string,object> result){
		int state = int.Parse((string)result ["state"]);
		if (state == (int)SYDefine.eRESULT.OK) {
			var info = (Dictionary<string, object>)result["info"];
			lableCode.text = info["code"].ToString();
			int expire_day = int.Parse(info["expire_day"].ToString());

			// Adds expire_day days of 86400 seconds each to DefineTime.GetTimestamp(), so 3 days
			// adds 259200. Only the date is shown, without zero padding.
			int def = 86400 * expire_day;
			int time = def + DefineTime.GetTimestamp();
			DateTime mod = DefineTime.Timestamp2DateTime(time);

			lableInfo.text = Define.GetSYServerText(57023 , mod.Year+"/"+mod.Month+"/" +mod.Day );
		}
	}

}
