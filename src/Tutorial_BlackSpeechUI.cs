using UnityEngine;

/// <summary>
/// Black screen of a BLACKSPEECH tutorial step. The manager waits while it is shown; a tap moves
/// the tutorial on to its next step, once.
/// </summary>
public class Tutorial_BlackSpeechUI : SYLayer
{
	private bool m_IsNext = false;

	public override void init()
	{
		m_IsNext = false;
	}

	void OnClick()
	{
		if (m_IsNext)
			return;

		m_IsNext = true;
		SYTutorialManager.Instance.next();
	}
}
