/*
 * Plays a zoom-in, a hold and a zoom-out on the character camera, then optionally notifies a
 * target object. moveCamera scales the timings to the game speed, clamps the focus point
 * vertically and starts C_ZoomInOut. C_ZoomInOut interpolates zoom and position over zoomTimer,
 * waits zoomDelay, interpolates back over zoomTimer and then restores the original state.
 */
using UnityEngine;
using System.Collections;

public class SYBaseLogicProcess : MonoBehaviour {	
	/// <summary>
	/// The callback target is shared by every running zoom, so a newer moveCamera call replaces the
	/// one that an earlier zoom will notify.
	/// </summary>
	private GameObject m_TargetGameObject;
	private string m_TargetFunctionName;

	public void moveCamera(Vector3 pos , float zoomFactor, float zoomTimer, float zoomDelay , GameObject target = null , string functionName = null)
	{
		m_TargetGameObject = target;
		m_TargetFunctionName = functionName;

		// Higher speeds shorten every phase; at speed 2, a 0.5 s zoom becomes 0.25 s. Speeds at or
		// below 1 leave the timings unchanged.
		if(SYGameLogicProcess.Instance.GameSpeed > 1.0f)
		{
			zoomTimer /= SYGameLogicProcess.Instance.GameSpeed;
			zoomDelay /= SYGameLogicProcess.Instance.GameSpeed;
		}

		// The vertical limit for the focus point in a view 640 units high. For zoomFactor 2 it is
		// (1280 - 640) / 2 / 2 = 160, so y is clamped to ±160.
		float positionYGap = ((640.0f * zoomFactor)-640.0f)/2/zoomFactor;
		
		if(pos.y < -positionYGap)
		{
			StartCoroutine(C_ZoomInOut(new Vector3(pos.x,-positionYGap,0.0f), zoomFactor, zoomTimer, zoomDelay));
		}
		else if(pos.y > positionYGap)
		{
			StartCoroutine(C_ZoomInOut(new Vector3(pos.x,positionYGap,0.0f), zoomFactor, zoomTimer, zoomDelay));
		}
		else
		{
			StartCoroutine(C_ZoomInOut(pos, zoomFactor, zoomTimer, zoomDelay));
		}
	}
	
	IEnumerator C_ZoomInOut(Vector3 movePosition , float zoomFactor , float zoomTimer, float zoomDelay)
	{
		tk2dCamera CharacterCamera = SYSceneManager.Instance.m_CharacterCamera;
		Vector3 originalPosition = CharacterCamera.transform.localPosition;

		// The zoom always starts from 1, whatever the camera's zoom was before.
		CharacterCamera.ZoomFactor = 1.0f;

		float zoomInOutTimer = 0.0f;
		while(true)
		{
			float dTime = Time.deltaTime;
			
			zoomInOutTimer += dTime;
			
			float zoomGap = zoomInOutTimer / zoomTimer;
			
			if(zoomGap > 1.0f) zoomGap = 1.0f;
			
			CharacterCamera.ZoomFactor = 1 + (zoomFactor - 1) * zoomGap;
			
			Vector3 fromPosition = originalPosition;
			Vector3 toPosition = movePosition;
			
			float posX = fromPosition.x + ((toPosition.x - fromPosition.x) * zoomGap);
			float posY = fromPosition.y + ((toPosition.y - fromPosition.y) * zoomGap);
			
			CharacterCamera.transform.localPosition = new Vector3(posX,posY,0.0f);
			
			if(zoomInOutTimer >= zoomTimer)
			{
				break;
			}
			yield return null;
		}

		CharacterCamera.ZoomFactor = zoomFactor;
		CharacterCamera.transform.localPosition = movePosition;
		

		zoomInOutTimer = 0.0f;
		while(true)
		{
			float dTime = Time.deltaTime;
			
			zoomInOutTimer += dTime;
			
			if(zoomInOutTimer >= zoomDelay)
			{
				break;
			}
			yield return null;
		}

		zoomInOutTimer = 0.0f;
		while(true)
		{
			float dTime = Time.deltaTime;
			
			zoomInOutTimer += dTime;
			
			float zoomGap = zoomInOutTimer / zoomTimer;
			
			// Unlike the zoom-in, this loop does not cap zoomGap, so the last frame may go
			// slightly past 1. The snap after the loop restores the exact values.
			CharacterCamera.ZoomFactor = zoomFactor - ((zoomFactor - 1) * zoomGap);			
			
			Vector3 fromPosition = movePosition;
			Vector3 toPosition = originalPosition;
			
			float posX = fromPosition.x + ((toPosition.x - fromPosition.x) * zoomGap);
			float posY = fromPosition.y + ((toPosition.y - fromPosition.y) * zoomGap);
			
			CharacterCamera.transform.localPosition = new Vector3(posX,posY,0.0f);					

			if(zoomInOutTimer >= zoomTimer)
			{
				break;
			}
			yield return null;
		}
		
		CharacterCamera.ZoomFactor = 1.0f;
		CharacterCamera.transform.localPosition = originalPosition;
		
		// The message is sent only when both a target object and a method name were given.
		if(m_TargetGameObject != null && m_TargetFunctionName != null)
		{
			m_TargetGameObject.SendMessage(m_TargetFunctionName);
		}
	}
}
