/*
 * General-purpose dialog for other popups: callers get an instance from show(), then set the
 * title, the message and the buttons. init hides all four buttons, so only the ones added
 * afterwards appear. Yes and No can be shown together, while Done or Cancel each hide every other
 * button. Each button handler requests the close through base.OnCancelClick before raising its
 * event, so callbacks run after the close was requested.
 */
using UnityEngine;

public class PopupCommon : SYLayer_Popup
{

	// Called when submit button was pressed
	public delegate void popupDelegate(PopupCommon layer);
	public event popupDelegate YesEvent;
	public event popupDelegate NoEvent;
	public event popupDelegate DoneEvent;
	public event popupDelegate CancelEvent;

	public UILabel label_Title;

	public UILabel label_Message;

	public UIScaleButton button_Yes;
	public UIScaleButton button_No;
	public UIScaleButton button_Cancel;
	public UIScaleButton button_Done;
	
	public UILabel label_Yes;
	public UILabel label_No;
	public UILabel label_Cancel;
	public UILabel label_Done;
	
	public static PopupCommon show()
	{
		// Pushes the common popup prefab; the returned component is what the set and add calls act
		// on.
		GameObject obj = SYPopupManager.Instance.pushPopup (Popup_Index.Etc_Common);
		return obj.GetComponent<PopupCommon>();
	}
	
	public override void init ()
	{
		button_Yes.gameObject.SetActive(false);
		button_No.gameObject.SetActive(false);
		button_Cancel.gameObject.SetActive(false);
		button_Done.gameObject.SetActive(false);
		
		base.init ();
	}
	
	public void setTitle(string text)
	{
		label_Title.text = text;
	}
	
	public void setMessage(string text)
	{
		// This overload fixes the size at 24; use the two-argument overload for any other size.
		label_Message.fontSize = 24;
		label_Message.text = text;
	}

	public void setMessage(string text , int _fontSize)
	{
		label_Message.fontSize = _fontSize;
		label_Message.text = text;
	}

	public void addYesButton(string text, popupDelegate dele = null)
	{
		// Yes leaves No as it is, so the two can be shown together.
		button_Cancel.gameObject.SetActive(false);
		button_Done.gameObject.SetActive(false);
		button_Yes.gameObject.SetActive(true);
		label_Yes.text = text;
		
		// Assignment replaces any earlier handler rather than adding one. With a null handler, the
		// click only closes the popup.
		YesEvent = dele;
	}
	
	public void addNoButton(string text, popupDelegate dele = null)
	{
		button_Cancel.gameObject.SetActive(false);
		button_Done.gameObject.SetActive(false);
		button_No.gameObject.SetActive(true);
		label_No.text = text;
		
		NoEvent = dele;
	}
	
	public void addDoneButton(string text, popupDelegate dele = null)
	{
		button_Yes.gameObject.SetActive(false);
		button_No.gameObject.SetActive(false);
		button_Cancel.gameObject.SetActive(false);
		button_Done.gameObject.SetActive(true);
		label_Done.text = text;
		
		DoneEvent = dele;
	}
	
	public void addCancelButton(string text, popupDelegate dele = null)
	{
		button_Yes.gameObject.SetActive(false);
		button_No.gameObject.SetActive(false);
		button_Done.gameObject.SetActive(false);
		button_Cancel.gameObject.SetActive(true);
		label_Cancel.text = text;
		
		CancelEvent = dele;
	}
	
	public void OnButtonNo()
	{
		base.OnCancelClick();
		
		if (NoEvent != null)
			NoEvent(this);
	}
	
	public void OnButtonYes()
	{
		base.OnCancelClick();
		
		if (YesEvent != null)
			YesEvent(this);
	}
	
	public void OnButtonDone()
	{
		base.OnCancelClick();
		
		if (DoneEvent != null)
			DoneEvent(this);
	}

	public void OnButtonCancel()
	{
		base.OnCancelClick();

		if (CancelEvent != null)
			CancelEvent(this);
	}
}
