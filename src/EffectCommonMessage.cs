/*
 * Shows a message that fades in over 0.2 s, stays for closeTime (1.5 s), then fades out and closes
 * every effect through SYEffectManager. closeOn is the shared flag. ActionOpen sets it when the
 * fade-in ends, and either Update's timeout or OnClick clears it before starting ActionClose, so
 * the close runs once.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectCommonMessage : SYLayer
{
	/// <summary>
	/// variable 
	/// </summary>
	/// 
	public UIPanel panelInfo;
	public UILabel labelDamage;
	private float closeStartTime;
	private bool closeOn = false;
	private float closeTime = 1.5f;

	/// <summary>
	/// flow 
	/// </summary>
	/// 
	
	public override void init (Dictionary<string, object> _dic)
	{
		closeOn = false;
		StartCoroutine(ActionOpen());
		// The dictionary must contain "text", or the indexer throws.
		labelDamage.text = _dic["text"].ToString();
	}
	void Update()
	{
		if (closeOn)
		{
			float time = Time.time - closeStartTime;
			if (time > closeTime)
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
		while (true)
		{
			float time = Time.time - startTime;
			
			panelInfo.alpha = Action(time, endAlphaTime, 1f, 0f);
			
			if (time > endAlphaTime)
				break;
			
			yield return null;
		}
		closeStartTime = Time.time;
		closeOn = true;
	}
	
	IEnumerator ActionClose()
	{
		float startTime = Time.time;
		float endAlphaTime = 0.2f;
		while (true)
		{
			float time = Time.time - startTime;
			
			panelInfo.alpha =  Action(time, endAlphaTime, 0f, 1f);

			
			
			if (time > endAlphaTime)
				break;
			
			yield return null;
		}


		SYEffectManager.Instance.closeAll();
	}
	
	
	
	
	/// <summary>
	/// btn 
	/// </summary>
	public void OnClick()
	{
		// Clicks during the fade-in, or after closing has begun, are ignored.
		if (closeOn == false)
			return;
		
		closeOn = false;
		StartCoroutine(ActionClose());
	}
	/// <summary>
	/// 단축 
	/// </summary>
    private float Action(float _time ,float _actionPlayTime, float _actionTarget, float _actionStar)
    {
        if (_time < _actionPlayTime)
        {
            float value = Mathf.Sin((_time/ _actionPlayTime) * 1.57f);

            return value * (_actionTarget - _actionStar) + _actionStar;
        }

        return _actionTarget;
	}


}
