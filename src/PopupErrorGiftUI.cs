/*
 * Message popup for a gift, configured by the "type" entry of its init dictionary. init chooses
 * which of the three buttons are visible and which server texts they and the message show; only
 * EQUIPMENT shows buttons 1 and 2. The button 1 and 2 handlers switch on the same giftType to open
 * smithy popups through PopupNext. Button 3 just closes the popup through base.OnOkClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupErrorGiftUI : SYLayer_Popup
{
	public UILabel labelMessage;


	public UIScaleButton button1;
	public UILabel labelButton1;

	public UIScaleButton button2;
	public UILabel labelButton2;

	public UIScaleButton button3;
	public UILabel labelButton3;

	public string giftType;
	
	public override void init (Dictionary<string, object> _dic)
	{
		// A type outside the listed cases leaves the buttons and labels as they are in the prefab.
		giftType = _dic ["type"].ToString ();

		switch (giftType) {
		case "EQUIPMENT":
			button1.gameObject.SetActive(true);
			button2.gameObject.SetActive(true);
			button3.gameObject.SetActive(true);
			labelButton1.text =Define.GetSYServerText(56402);
			labelButton2.text =Define.GetSYServerText(56403);
			labelButton3.text =Define.GetSYServerText(56419);
			labelMessage.text = Define.GetSYServerText(56401);
			break;
		case "ITEM":
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(false);
			button3.gameObject.SetActive(true);
			labelButton3.text =Define.GetSYServerText(56419);
			labelMessage.text = Define.GetSYServerText(56405);
			break;
		case "CASH":
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(false);
			button3.gameObject.SetActive(true);
			labelButton3.text =Define.GetSYServerText(56419);
			labelMessage.text = Define.GetSYServerText(56408);
			break;
		case "POINT":
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(false);
			button3.gameObject.SetActive(true);
			labelMessage.text = Define.GetSYServerText(56410);
			labelButton3.text =Define.GetSYServerText(56419);
			break;
		case "GOLD":
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(false);
			button3.gameObject.SetActive(true);
			labelButton3.text =Define.GetSYServerText(56419);
			labelMessage.text = Define.GetSYServerText(56415);
			break;
		case "MEDAL_GOLD":
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(false);
			button3.gameObject.SetActive(true);
			labelButton3.text =Define.GetSYServerText(56419);
			labelMessage.text = Define.GetSYServerText(56416);
			break;
			case "MEDAL_SILVER":
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(false);
				button3.gameObject.SetActive(true);
			labelButton3.text =Define.GetSYServerText(56419);
			labelMessage.text = Define.GetSYServerText(56416);
			break;
		}
		
		base.init ();
	}

	/// <summary>
	/// The PopupNext calls hand over to the named smithy popup; the remaining cases do nothing.
	/// </summary>
	void OnButton1Click()//분해
	{
		switch (giftType) {
		case "EQUIPMENT":
			break;
		case "ITEM":
			base.PopupNext(Popup_Index.Smithy_SellItem);
			break;
		case "CASH":

			break;
		case "POINT":
			break;
		case "GOLD":
			
			break;
		case "MEDAL_GOLD":
			
			base.PopupNext(Popup_Index.Smithy_EquipEnchant);
			break;
		case "MEDAL_SILVER":
			break;
		}
	}
	
	/// <summary>
	/// For EQUIPMENT, the only type for which init shows this button, this opens the enchant popup.
	/// </summary>
	void OnButton2Click()//강화
	{
		switch (giftType) {
		case "EQUIPMENT":
			//강화소로 이동

			base.PopupNext(Popup_Index.Smithy_EquipEnchant);
			break;
		case "ITEM":
			
			break;
		case "CASH":
			base.PopupNext(Popup_Index.Smithy_Gacha);
			break;
		case "POINT":
			base.PopupNext(Popup_Index.Smithy_Gacha);
			break;
		case "GOLD":
			
			break;
		case "MEDAL_GOLD":
			
			break;
			case "MEDAL_SILVER":
			break;
		}
	}

	/// <summary>
	/// init shows button 3 for every listed type, and it only closes the popup.
	/// </summary>
	void OnButton3Click()//확인
	{
		base.OnOkClick ();
	}
}
