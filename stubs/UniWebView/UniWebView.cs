// Stand-in for the UniWebView plugin's web view component: keeps its URL, insets and visibility, reports a load as complete a frame later; nothing is shown or fetched.
using System;
using System.Collections;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public event Action<UniWebView, UniWebViewMessage> OnReceivedMessage;
	public event Action<UniWebView, bool, string> OnLoadComplete;
	public event Func<UniWebView, bool> OnWebViewShouldClose;
	public event Action<UniWebView, string> OnEvalJavaScriptFinished;
	public event Func<UniWebView, UniWebViewOrientation, UniWebViewEdgeInsets> InsetsForScreenOreitation;

	public string url;
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

	private bool m_shown;

	// Nothing is fetched: the page counts as loaded on the next frame.
	public void Load()
	{
		StartCoroutine(RaiseLoadComplete());
	}

	private IEnumerator RaiseLoadComplete()
	{
		yield return null;
		if (OnLoadComplete != null)
			OnLoadComplete(this, true, null);
	}

	public void Show()
	{
		m_shown = true;
	}

	public void Hide()
	{
		m_shown = false;
	}

	// No page runs the script, so no result comes back.
	public void EvaluatingJavaScript(string javaScript)
	{
	}
}
