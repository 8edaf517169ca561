/*
 * Shows the total raid damage, plus the gacha reward when nonzero, on a panel. The panel fades in
 * over 0.2 s and holds 1.5 s, or less if clicked, then fades out and pushes the RaidJobResult
 * layer.
 */
using UnityEngine;
using System.Collections;

public class EffectRaidDamage : SYLayer
{
	public UIPanel panelInfo;
	public UILabel labelDamage;
	
	private float closeStartTime;
	private bool closeOn;
	private float closeTime = 1.5f;
	
	public override void init()
	{
		SYGameDataManager.Instance.getRaidAttackResult();
		if( SYRaidLogicProcess.Instance.raid_gacha_point_reward == 0 )
		{
			labelDamage.text = Define.GetSYServerText(22018, SYRaidLogicProcess.Instance.getTotalDamage().ToString("###,##0"));
		}
		else
		{
			labelDamage.text = (Define.GetSYServerText(22018,  SYRaidLogicProcess.Instance.getTotalDamage().ToString("###,##0")) + "\r\n" 
								+ Define.GetSYServerText(22044, SYRaidLogicProcess.Instance.raid_gacha_point_reward.ToString()) );
		}
		
		closeOn = false;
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
		
		// 결과 화면으로 변한다.
		
		SYSceneManager.Instance.pushLayer(Layer_Index.RaidJobResult);
	}

	/// <summary>
	/// Skips the rest of the hold; ignored until the fade-in has set closeOn, and clearing closeOn
	/// stops Update from closing a second time.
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
	/// Sine ease-out, where 1.57 is about π/2: at _time 0.1 of 0.2, sin(0.785) ≈ 0.707, so a fade
	/// from 0 to 1 returns 0.707. At or past the duration it returns the target exactly.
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
