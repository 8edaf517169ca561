using UnityEngine;

/// <summary>
/// Main screen; its buttons open the screens that the menu popup does not name. The handlers are
/// wired by name from the UI.
/// </summary>
public class MainUI : SYLayer
{
	// The event banner carousel, whose page opens that event's main screen.
	public Event_Page_1 eventPage;

	public override void init()
	{
		eventPage.init();
	}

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
