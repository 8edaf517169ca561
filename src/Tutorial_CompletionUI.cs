using UnityEngine;

/// <summary>
/// Screen that closes the tutorial after the Info step. A tap records the tutorial as done with
/// story_update (any value but "step1" sends the next login to the main screen), leaves tutorial
/// mode and loads the main screen with the login bonus, as a login past the tutorial does. Once.
/// </summary>
public class Tutorial_CompletionUI : SYLayer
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
		SYGameDataManager.Instance.requestStoryUpdate("tutorial", "step2");
		SYTutorialManager.Instance.IsTutorial = false;
		SYLoadingManager.Instance.runLoadingScene(Layer_Index.Main);
		SYGameDataManager.Instance.RequestLoginBonus();
	}
}
