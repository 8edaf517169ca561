using UnityEngine;
using Xunit;
using static Game.Tests.MainScreen;

namespace Game.Tests
{
	// The main screen and its menu: every screen the menu and the main screen's buttons open, and the back key.
	public class MenuTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m_Game;

		public MenuTests(MainScreen game) { m_Game = game; }

		static int PopupCount()
		{
			return SYPopupManager.Instance.getNow_layer_PopupList == null ? 0 : SYPopupManager.Instance.getNow_layer_PopupList.Count;
		}

		// Back to the main screen as a user does: the back key closes the top popup, then leaves the screen.
		void BackToMain()
		{
			for (int i = 0; i < 4 && (PopupCount() > 0 || SYSceneManager.Instance.nowLayerIndex != Layer_Index.Main); i++)
				m_Game.Run("key Escape", "frames 30");
			Assert.Equal(Layer_Index.Main, SYSceneManager.Instance.nowLayerIndex);
			Assert.Equal(0, PopupCount());
		}

		void Menu(string handler)
		{
			m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 " + handler, "frames 30");
			if (handler == "OnMockBattleClick") m_Game.Run("wait");
		}

		// Each menu button and each main screen button reaches its screen (or popup) with no exception; the top bar's
		// logo leaves it again.
		[Fact]
		public void MenuAndMainButtonsReachTheirScreens()
		{
			if (Player.Program.FindObject("PopupLoginBonusUI") != null)
			{
				m_Game.Run("send PopupLoginBonusUI OnClick", "frames 30");
				Assert.False(HasPopup<PopupLoginBonusUI>());
			}
			BackToMain();

			string[] handlers = { "OnMissionClick", "OnTheKnightsClick", "OnMockBattleClick", "OnSmithClick", "OnStatusClick",
				"OnInvenClick", "OnStoreClick", "OnInvitationClick", "OnCampeignClick", "OnInviteClick" };
			Layer_Index[] screens = { Layer_Index.WoldMap, Layer_Index.Clan, Layer_Index.Pvp, Layer_Index.Smithy, Layer_Index.Status,
				Layer_Index.Inven, Layer_Index.Store, Layer_Index.Friends, Layer_Index.SerialUI, Layer_Index.Invite };
			for (int i = 0; i < handlers.Length; i++)
			{
				Menu(handlers[i]);
				Assert.Equal(screens[i], SYSceneManager.Instance.nowLayerIndex);
				Assert.Null(Engine.LastException);
				if (screens[i] == Layer_Index.Status)
					Assert.Equal(SYGameDataManager.Instance.CharacterInfo.getCharacterList().Count,
						SYSceneManager.Instance.m_MainLayer.GetComponentsInChildren<ItemStatusInfoUI>().Length);
				for (int k = 0; k < 3 && PopupCount() > 0; k++) m_Game.Run("key Escape", "frames 30");
				m_Game.Run("send TopUserInfoUI OnLogoClick", "frames 30");
				Assert.Equal(Layer_Index.Main, SYSceneManager.Instance.nowLayerIndex);
			}

			Menu("OnCoinExchangeClick");
			Assert.Contains("Coming soon.", m_Game.Run("show"));
			BackToMain();
			foreach (string handler in new[] { "OnFAQClick", "OnSupportClick", "OnVariousTermsClick" })
			{
				Menu(handler);
				Assert.True(HasPopup<PopupWebUI>());
				BackToMain();
			}
			Menu("OnSettingClick");
			Assert.True(HasPopup<PopupOptionUI>());
			BackToMain();
			Menu("OnChangeMachinesClick");
			Assert.True(HasPopup<PopupChangeMachinesUI>());
			BackToMain();
			Menu("OnMyPageClick");
			Assert.Equal(Layer_Index.Main, SYSceneManager.Instance.nowLayerIndex);

			string[] mainHandlers = { "OnQuestClick", "OnGiftClick", "OnRaidClick", "OnMedalShopClick" };
			Layer_Index[] mainScreens = { Layer_Index.Quest, Layer_Index.Gift, Layer_Index.RaidList, Layer_Index.Exchange };
			for (int i = 0; i < mainHandlers.Length; i++)
			{
				m_Game.Run("send MainUI " + mainHandlers[i], "frames 30", "wait");
				Assert.Equal(mainScreens[i], SYSceneManager.Instance.nowLayerIndex);
				Assert.Null(Engine.LastException);
				if (mainScreens[i] == Layer_Index.Exchange)
					Assert.Equal(2, SYSceneManager.Instance.m_MainLayer.GetComponentsInChildren<ItemExchangeMedal>().Length);
				BackToMain();
			}
			m_Game.Run("send MainUI OnArenaClick", "frames 30");
			Assert.True(HasPopup<PopupArenaMatchUI>());
			Assert.Null(Engine.LastException);
			BackToMain();
		}

		// The back key closes the top popup; on the main screen with none it asks to quit, a second press cancels
		// that, a third asks again, and OK ends the player.
		[Fact]
		public void BackKeyClosesPopupsThenAsksToQuit()
		{
			int popups = PopupCount();
			m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30");
			Assert.Equal(popups + 1, PopupCount());
			m_Game.Run("key Escape", "frames 30");
			Assert.False(HasPopup<PopupMenuUI_1>());
			Assert.Equal(popups, PopupCount());
			BackToMain();

			m_Game.Run("key Escape", "frames 30");
			Assert.True(HasPopup<PopupGameExitUI>());
			m_Game.Run("key Escape", "frames 30");
			Assert.False(HasPopup<PopupGameExitUI>());
			m_Game.Run("key Escape", "frames 30");
			Assert.True(HasPopup<PopupGameExitUI>());
			Assert.False(Engine.QuitRequested);
			m_Game.Run("send PopupGameExitUI OnOkClick");
			Assert.True(Engine.QuitRequested);
			Assert.Equal(Layer_Index.Main, SYSceneManager.Instance.nowLayerIndex);
			Assert.Null(Engine.LastException);

			// A new launch for the other tests of the class.
			m_Game.Launch();
			m_Game.ToMainScreen();
		}
	}
}
