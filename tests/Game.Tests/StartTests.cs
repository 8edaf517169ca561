using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.MainScreen;

namespace Game.Tests
{
	// The start as the player runs it: the first scene, the typed commands, the server stand-in in-process.
	public class StartTests : IDisposable
	{
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
		GameServer m_Server;

		public void Dispose()
		{
			if (m_Server != null) m_Server.Stop();
			Engine.Reset();
		}

		// Launch, server choice, language, logo, sheets, terms, touch to start, account check, login: the main screen with the player's
		// data from login and the login bonus popup. A second launch on the same prefs takes the sheets from the cache
		// and shows no terms popup.
		[Fact]
		public void LaunchReachesTheMainScreenWithTheLoginData()
		{
			m_Server = GameServer.Start(0, null);
			Launch(m_Dir, m_Server.Port);
			RunLines("frames 5", "send ChoiceServerUI btnReal", "send LanguageUI btnEN", "frames 100", "wait");
			Assert.Equal(Layer_Index.First_Loading, SYSceneManager.Instance.nowLayerIndex);
			Assert.True(HasPopup<TermsUI>());
			RunLines("frames 30", "send TermsUI OnOkClick", "frames 20", "send First_Loading OnClick", "wait");

			Assert.Equal(Layer_Index.Main, SYSceneManager.Instance.nowLayerIndex);
			Assert.Equal("5000", SYGameDataManager.Instance.getUserInfo("gold"));
			Assert.Equal(3, SYGameDataManager.Instance.CharacterInfo.getCharacterList().Count);
			Assert.True(HasPopup<PopupLoginBonusUI>());
			Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("SHEET_text_list")));

			Launch(m_Dir, m_Server.Port);
			RunLines("frames 5", "send ChoiceServerUI btnReal", "send LanguageUI btnEN", "frames 100", "wait");
			Assert.Equal(Layer_Index.First_Loading, SYSceneManager.Instance.nowLayerIndex);
			Assert.False(HasPopup<TermsUI>());
			Assert.NotNull(SYGameInfoManager.Instance.getData("text_list"));
		}

		// With no server, the first request shows the retry popup and the queue waits; Retry sends it again once the
		// server is there, and the start goes on.
		[Fact]
		public void RequestWithoutServerShowsRetryAndRetrySendsAgain()
		{
			System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			free.Start();
			int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Launch(m_Dir, port);
			RunLines("frames 5", "send ChoiceServerUI btnReal", "send LanguageUI btnEN", "frames 100", "wait");
			Assert.True(HasPopup<PopupCommon>());
			Assert.Null(SYGameInfoManager.Instance.getData("text_list"));

			m_Server = GameServer.Start(port, null);
			SYPopupManager.Instance.m_PopupLayer.GetComponentInChildren<PopupCommon>().SendMessage("OnButtonDone");
			RunLines("frames 20", "wait");
			Assert.Equal(Layer_Index.First_Loading, SYSceneManager.Instance.nowLayerIndex);
			Assert.True(HasPopup<TermsUI>());
		}
	}
}
