/*
 * Runs the manastone item gacha popup. It reads the per-draw price from the server settings and
 * the player's gacha points, then shows how many single draws and ten-draw batches those points
 * allow. A draw button sends a gacha_item_go request. On an OK reply it stores the result, applies
 * the price change to the user info, pushes the item gacha effect and closes through OnOkClick.
 * ReLoad re-reads the points and refreshes the buttons but keeps the price read in init.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupAlchemyRandomUI : SYLayer_Popup {
	
	public UILabel labelManastoneEA;
	public UILabel labelManastoneCost;
	
	public UILabel 			labelGachaNum;
	public UISprite			spriteGachaNum;
	public UIScaleButton 	buttonGacha;
	
	public UILabel 			labelContinuousNum;
	public UISprite			spriteNnoticeiconLNum;
	public UIScaleButton 	buttonGachaContinuous;
	
	public UILabel			labelGachaContinuous;

	int gachaPoint;
	int manastoneGachaCost		= 5;
	int continuous				= 10;
	int costContinuous;
	int gachaLimit				= 999;
	
	public override void init(){
		
		base.init();
		
		Dictionary<string, object> settings = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings");

		// The price falls back to 5 points per draw when the setting is absent.
		if(settings.ContainsKey("gacha_item_price_point")){
			manastoneGachaCost = int.Parse(settings["gacha_item_price_point"].ToString());
		}else{
			manastoneGachaCost = 5;
		}

		Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();
		gachaPoint = int.Parse(userInfo["gacha_point"].ToString());
		
		SetGachaButton(manastoneGachaCost, gachaPoint);
		
		labelManastoneEA.text = gachaPoint.ToString("###,##0");
		labelManastoneCost.text = manastoneGachaCost.ToString();
	}
	
	void ReLoad(){
		
		Dictionary<string, object> userInfo = SYGameDataManager.Instance.getUserInfo();
		gachaPoint = int.Parse(userInfo["gacha_point"].ToString());
		
		SetGachaButton(manastoneGachaCost, gachaPoint);
	}
	
	/// <summary>
	/// With a cost of 5, 30 points shows 6 single draws, hides the ten-draw counter and sets
	/// costContinuous to 6. With 120 points it shows 24 single draws and 2 ten-draw batches. Both
	/// counts are capped at gachaLimit (999).
	/// </summary>
	void SetGachaButton(int _cost, int _gachaMoney){
		
		// Below the price of one draw, both counters are hidden and the continuous button text
		// shows 10.
		if(_gachaMoney < _cost){
			
			costContinuous = 0;
			
			labelGachaNum.gameObject.SetActive(false);
			spriteGachaNum.gameObject.SetActive(false);
			
			labelContinuousNum.gameObject.SetActive(false);
			spriteNnoticeiconLNum.gameObject.SetActive(false);
			
			labelGachaContinuous.text = Define.GetSYServerText(43609, "10");
		}else{
			labelGachaNum.gameObject.SetActive(true);
			spriteGachaNum.gameObject.SetActive(true);

			int gachaNum = _gachaMoney/_cost > gachaLimit ? gachaLimit : _gachaMoney/_cost;
			labelGachaNum.text = gachaNum.ToString();
			
			if(_gachaMoney >= _cost * continuous){
				
				costContinuous = continuous;
				
				labelContinuousNum.gameObject.SetActive(true);
				spriteNnoticeiconLNum.gameObject.SetActive(true);
				
				int gachaNum2 = _cost * continuous;
				int gachaNum3 = _gachaMoney/gachaNum2 > gachaLimit ? gachaLimit : _gachaMoney/gachaNum2;
				labelContinuousNum.text = gachaNum3.ToString();

				labelGachaContinuous.text = Define.GetSYServerText(43609, "10");
			}else{
				
				labelContinuousNum.gameObject.SetActive(false);
				spriteNnoticeiconLNum.gameObject.SetActive(false);
				
				costContinuous = _gachaMoney/_cost;
				
				labelGachaContinuous.text = Define.GetSYServerText(43609, costContinuous.ToString());
			}
		}
	}
	
	void OnGachaClick(){
		
		if(gachaPoint < manastoneGachaCost){
			PopupCommon p = PopupCommon.show();
			p.setTitle(Define.GetSYServerText(40239));
			p.setMessage(Define.GetSYServerText(40237));
			p.addDoneButton(Define.GetSYServerText(40216), null);
			return;
		}

		requestGacha(1);
	}
	
	void OnGachaContinuousClick(){
		
		// The continuous button needs at least twice the single price and requests a count of 2. A
		// shortfall on either button shows the same not-enough-points message.
		if(gachaPoint < manastoneGachaCost * 2){
			PopupCommon p = PopupCommon.show();
			p.setTitle(Define.GetSYServerText(40239));
			p.setMessage(Define.GetSYServerText(40237));
			p.addDoneButton(Define.GetSYServerText(40216), null);
			return;
		}

		requestGacha(2);
	}
	
	void requestGacha(int _continuous){
		WebObject wo = new WebObject();
		wo.WebEvent += resultGacha;
		wo.setParam("command", "gacha_item_go");
		wo.setParam("count", _continuous);
		WebConnector.Instance.request(wo);
	}
	
	public void resultGacha(Dictionary<string, object> result){
		
		// Only an OK state updates data and closes the popup; any other state leaves the popup
		// open with nothing changed.
		int state = int.Parse((string)result["state"]);
		if(state == (int)SYDefine.eRESULT.OK){
			
			SYGameDataManager.Instance.setResult(result);

			Dictionary<string, object> res_price = (Dictionary<string, object>)result["result_price"];
			SYGameDataManager.Instance.SetChangeUserInfo(res_price);
			
			SYEffectManager.Instance.pushEffect(Effect_Index.Smithy_GachaItem, result);

			OnOkClick();
		}
	}
}
