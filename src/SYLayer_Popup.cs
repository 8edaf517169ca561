/*
 * Popup layer that fades its UIPanel alpha over 0.3 s on open and on close. Fades are timed with
 * Time.unscaledTime, so they still run when the time scale is zero. The action flag is set while a
 * fade runs and makes every close or next request return early. Each close fade asks
 * SYPopupManager to close this popup, optionally pushes the next popup or scene layer, and then
 * raises CloseEvent; opening raises OpenEvent before fading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SYLayer_Popup : SYLayer {
	public delegate void layerDelegate();
	
	/// <summary>
	/// True from the start of any fade. Close fades never reset it, so once one finishes, later
	/// close requests on this instance are ignored.
	/// </summary>
	protected bool action;
	public SYLayer_Popup()
	{
	}

	public event layerDelegate OpenEvent;
	public event layerDelegate CloseEvent;
		
	public override void init(Dictionary<string, object> _dic)
	{
		// Both init overloads ignore their arguments and only start the open fade.
		PopupOpen();
	}
	
	public override void init()
	{
		PopupOpen();
	}
	
	public virtual void initUI()
	{
		if(OpenEvent != null)
			OpenEvent();
	}
	
	public virtual void closeUI()
	{
		if(CloseEvent != null)
			CloseEvent();
	}
	
	public virtual IEnumerator ActionPopupOpen()
	{
		initUI();
		
		float startTime		= Time.unscaledTime;
		float endTime		= 0.3f;
		
		UIPanel panel = GetComponent<UIPanel>();
		
		action = true;
		
		while(true)
		{
			float time	= Time.unscaledTime - startTime;
			panel.alpha = Define_Action.ActionFloat(time, endTime, 1, 0);
			
			if(time > endTime)
			{
				action = false;
				break;
			}
			
			yield return null;
		}
	}

	public virtual IEnumerator ActionPopupClose()
	{
		float startTime		= Time.unscaledTime;
		float endTime		= 0.3f;
		
		action = true;
		
		UIPanel panel = GetComponent<UIPanel>();
		
		while(true)
		{
			float time	= Time.unscaledTime - startTime;
			panel.alpha = Define_Action.ActionFloat(time, endTime, 0, 1);
			
			if(time > endTime)
			{
				// The manager's close runs before closeUI, so CloseEvent handlers fire after it.
				SYPopupManager.Instance.close(this);
				break;
			}
			
			yield return null;
		}
		
		closeUI();
	}
	
	public virtual IEnumerator ActionPopupClose(Popup_Index _popupIndex, Dictionary<string, object> _dic)
	{
		float startTime		= Time.unscaledTime;
		float endTime		= 0.3f;
		
		action = true;
		
		UIPanel panel = GetComponent<UIPanel>();
		
		while(true)
		{
			float time	= Time.unscaledTime - startTime;
			panel.alpha = Define_Action.ActionFloat(time, endTime, 0, 1);
			
			if(time > endTime)
			{
				 SYPopupManager.Instance.close(this);
				 // The next popup is pushed only after this one is closed, with the given
				 // dictionary passed through, possibly null.
				 SYPopupManager.Instance.pushPopup(_popupIndex, _dic);
				break;
			}
			
			yield return null;
		}
		
		closeUI();
	}

	public virtual IEnumerator ActionPopupClose(Layer_Index _layer_Index, Dictionary<string, object> _dic)
	{
		float startTime		= Time.unscaledTime;
		float endTime		= 0.3f;
		
		action = true;
		
		UIPanel panel = GetComponent<UIPanel>();
		
		while(true)
		{
			float time	= Time.unscaledTime - startTime;
			panel.alpha = Define_Action.ActionFloat(time, endTime, 0, 1);
			
			if(time > endTime)
			{
				SYPopupManager.Instance.close(this);
				SYSceneManager.Instance.pushLayer(_layer_Index, _dic);
				break;
			}
			
			yield return null;
		}
		
		closeUI();
	}
	
	public virtual void PopupOpen()
	{
		action = false;
		
		StartCoroutine(ActionPopupOpen());
	}

	public virtual void PopupClose()
	{
		if(action)
			return;
		
		StartCoroutine(ActionPopupClose());
	}

	public virtual void SceneNext(Layer_Index _layer_Index)
	{
		if(action)
			return;
		
		// Passes null data; the overload below forwards the caller's dictionary.
		StartCoroutine(ActionPopupClose(_layer_Index, null));
	}
	
	public virtual void SceneNext(Layer_Index _layer_Index, Dictionary<string, object> _dic)
	{
		if(action)
			return;
		
		StartCoroutine(ActionPopupClose(_layer_Index, _dic));
	}
	
	public virtual void PopupNext(Popup_Index _popupIndex)
	{
		if(action)
			return;
		
		StartCoroutine(ActionPopupClose(_popupIndex, null));
	}

	public virtual void PopupNext(Popup_Index _popupIndex, Dictionary<string, object> _dic)
	{
		if(action)
			return;
		
		StartCoroutine(ActionPopupClose(_popupIndex, _dic));
	}
	
	public virtual void OnCancelClick()
	{
		if(action)
			return;
		
		StartCoroutine(ActionPopupClose());
	}
	
	public virtual void OnOkClick()
	{
		if(action)
			return;
		
		StartCoroutine(ActionPopupClose());
	}
}
