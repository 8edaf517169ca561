/*
 * Provides the fade sequences shared by the smithy result popups. ActionInfo raises the popup
 * panel depth and fades the info panel in over 0.3 s, then hides the effect layer. ActionUIOn
 * pushes a black effect and animates the black sprite. It fades the main and top layers in while
 * the info panel fades out, then calls the subclass PopupClose and shows a notice if the stored
 * result lists mail.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupSmithyResultUI_Base : SYLayer_Popup {

	public UIPanel	itemInfo;

	#region 연출 로직
	
	protected IEnumerator ActionInfo(){
		
		//팝업 옵젝
		UIPanel panelOjb = this.gameObject.GetComponent<UIPanel>();
		panelOjb.depth = 400;
		
		// 팝업 연출 시작
		float startTime = Time.time;
		float playColorTime = 0.3f;
		
		while(true){
			float time = Time.time - startTime;
			
			itemInfo.alpha = Action(time, playColorTime, 1, 0);

			if(time > playColorTime)	break;
			
			yield return null;
		}
		// 팝업 연출 끝

		SYEffectManager.Instance.m_EffectLayer.gameObject.SetActive(false);
	}

	protected IEnumerator ActionUIOn(){
		
		Dictionary<string, object> _dicEffect = new Dictionary<string, object>();
		_dicEffect.Add("endTime", 0.2);
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack, _dicEffect);

		// 연출 시작
		float startTime = Time.time;
		float playColorTime = 0.3f;
		
		UIPanel mainPanel = SYSceneManager.Instance.m_MainLayer.gameObject.GetComponent<UIPanel>();
		UIPanel topPanel = SYSceneManager.Instance.m_TopLayer.gameObject.GetComponent<UIPanel>();
		UISprite sprite = SYPopupManager.Instance.spriteBlack.gameObject.GetComponent<UISprite>();

		if(sprite != null)	sprite.gameObject.SetActive(true);
		
		while(true){
			float time = Time.time - startTime;
			
			//Color
			if(sprite != null)	Define_Action.ColorAction.ActionA(sprite, time, playColorTime, 1, 0);

			mainPanel.alpha = Action(time, playColorTime, 1, 0);
			topPanel.alpha = Action(time, playColorTime, 1, 0);

			itemInfo.alpha = Action(time, playColorTime, 0, 1);

			if(time > playColorTime)	break;
			
			yield return null;
		}
		// 연출 끝
		
		PopupClose();

		checkMailBox();
	}

	void checkMailBox(){
		
		Dictionary<string, object> _result = SYGameDataManager.Instance.getResult();
		
		if(_result != null){
			if(_result.ContainsKey("mailbox")){
				ArrayList _mailbox = SYDefine.convertObjectToArray(_result, "mailbox");
				if(_mailbox.Count > 0){
					PopupCommon p = PopupCommon.show();
					p.setTitle(Define.GetSYServerText(40238));
					p.setMessage(Define.GetSYServerText(43618));
					p.addDoneButton(Define.GetSYServerText(41628), null);
				}
			}
			// The stored result is cleared once it has been checked, so the mail notice appears at
			// most once per result.
			SYGameDataManager.Instance.setResult(null);
		}
	}
	
	protected virtual void PopupClose(){
		
	}

	/// <summary>
	/// Eases from _actionStar to _actionTarget along a quarter sine wave. Halfway through 0.3 s,
	/// sin(0.785) ≈ 0.71, so a 0-to-1 fade gives alpha 0.71. At or after the play time it returns
	/// the target exactly.
	/// </summary>
	protected float Action(float _time, float _actionPlayTime, float _actionTarget, float _actionStar){
		
		if(_time < _actionPlayTime){
			
			float start = Mathf.Sin(_time / _actionPlayTime * 1.57f);
			return start * (_actionTarget - _actionStar) + _actionStar;
		}
		return _actionTarget;
	}

	#endregion
}
