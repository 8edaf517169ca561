/*
 * Popup that shows one error string set through SetErrorMsg.
 */
using UnityEngine;

public class PopupErrorUI : SYLayer_Popup 
{
	public UILabel labelError;
	public override void init()
	{
		base.init();
	}

    public void SetErrorMsg(string _msg)
    {
        labelError.text = _msg;
    }
}
