/*
 * Shows the outcome of a device-change attempt from the result dictionary it is pushed with. Its
 * "state" entry chooses between the success texts and the failure texts.
 */
using UnityEngine;
using System.Collections.Generic;
public class PopupChangeMachinesErrorUI : SYLayer_Popup
{
	public UILabel labelTitle;

	public UILabel labelMessage1;

	public UILabel labelMessage2;

	int state;

	public override void init (Dictionary<string, object> _dic)
	{
		base.init (_dic);
		state = int.Parse((string)_dic ["state"]);
		if (state == (int)SYDefine.eRESULT.OK) {
						labelTitle.text = Define.GetSYServerText (1421);
						labelMessage1.text = Define.GetSYServerText (1422);
						labelMessage2.text = Define.GetSYServerText (1423);
				} else {
			labelTitle.text = Define.GetSYServerText (1441);
			labelMessage1.text = Define.GetSYServerText (1442);
			labelMessage2.text = Define.GetSYServerText (1443);
			// The failure case uses only two lines, so the third label is filled and then hidden.
			labelMessage2.gameObject.SetActive(false);
				}
	}

	public override void OnOkClick ()
	{
		base.OnOkClick ();
	}

}
