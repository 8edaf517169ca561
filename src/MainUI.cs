using UnityEngine;

/// <summary>
/// Main screen; its buttons open the screens that the menu popup does not name. The handlers are
/// wired by name from the UI.
/// </summary>
public class MainUI : SYLayer
{
	void OnQuestClick()
	{
		SYSceneManager.Instance.pushLayer(Layer_Index.Quest);
	}

	void OnGiftClick()
	{
		SYSceneManager.Instance.pushLayer(Layer_Index.Gift);
	}

	void OnRaidClick()
	{
		SYSceneManager.Instance.pushLayer(Layer_Index.RaidList);
	}

	void OnMedalShopClick()
	{
		SYSceneManager.Instance.pushLayer(Layer_Index.Exchange);
	}

	void OnArenaClick()
	{
		SYPopupManager.Instance.pushPopup(Popup_Index.ArenaMatch);
	}
}
