/*
 * Shows server text 22016 on a panel. The panel fades in over 0.2 s and holds 1.5 s, or less if
 * clicked, then fades out, closes all effects and re-enables the raid game layer's buttons.
 */
using UnityEngine;
using System.Collections;

public class EffectRaidRescueRequest : SYLayer
{
	public UIPanel panelInfo;
	public UILabel labelDamage;
	
	private float closeStartTime;
	private bool closeOn;
	private float closeTime = 1.5f;
	
	public override void init()
	{
		closeOn = false;
		
		labelDamage.text = Define.GetSYServerText(22016);
		
		StartCoroutine(ActionOpen());
	}
	
	void Update()
	{
		if(closeOn == true)
		{
			float time = Time.time - closeStartTime;
			
			if(time > closeTime)
			{
				closeOn = false;
				StartCoroutine(ActionClose());
			}
		}
	}

	IEnumerator ActionOpen()
	{
		float startTime = Time.time;
		float endAlphaTime = 0.2f;
		
		while(true)
		{
			float time = Time.time - startTime;
			
			panelInfo.alpha = Action(time, endAlphaTime, 1, 0);
			
			
			if(time > endAlphaTime)
			{
				break;
			}
			yield return null;
		}
		
		closeStartTime = Time.time;
		closeOn = true;
	}

	IEnumerator ActionClose()
	{
		float startTime = Time.time;
		float endAlphaTime = 0.2f;

		while(true)
		{
			float time = Time.time - startTime;
			panelInfo.alpha = Action(time, endAlphaTime, 0, 1);
			
			if(time > endAlphaTime)
			{
				break;
			}
			yield return null;
		}
		
		SYEffectManager.Instance.closeAll();

		// Re-enabled only after closeAll, so the buttons return once the effect is gone.
		SYRaidLogicProcess.Instance.GameLayer.buttonEnabled(true);
	}

	/// <summary>
	/// Ignored until the fade-in has finished; clearing closeOn keeps Update from starting a second
	/// close.
	/// </summary>
	public void OnClick()
	{
		if(closeOn == false)
		{
			return;
		}
		
		closeOn = false;
		StartCoroutine(ActionClose());
	}
	
	/// <summary>
	/// Same sine ease as EffectRaidDamage.Action: target exactly once _time reaches
	/// _actionPlayTime.
	/// </summary>
	float Action(float _time, float _actionPlayTime, float _actionTarget, float _actionStar)
	{
		if(_time < _actionPlayTime)
		{
			float value = Mathf.Sin(_time / _actionPlayTime * 1.57f);
		
			return value * (_actionTarget - _actionStar) + _actionStar;
		}
		
		return _actionTarget;
	}
}
