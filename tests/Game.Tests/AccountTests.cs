using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.MainScreen;

namespace Game.Tests
{
	// Account jobs on the default data: server choice, device change both ways, resume.
	public class AccountTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m_Game;

		public AccountTests(MainScreen game)
		{
			m_Game = game;
		}

		// The main screen, launched anew when an earlier test left it.
		void AtMain()
		{
			if (SYSceneManager.Instance.nowLayerIndex != Layer_Index.Main)
			{
				m_Game.Launch();
				m_Game.ToMainScreen();
			}
		}

		// From launch to the loading screen's "Touch to start" (the terms popup accepted on a first launch).
		void ToTouchToStart()
		{
			m_Game.Launch();
			MainScreen.ToTouchToStart();
		}

		// The first screen is the server choice; the chosen server's addresses (host and port from the player's
		// setting) take the requests that follow, and the start goes on to the loading screen.
		[Fact]
		public void ServerChoiceSendsTheRequestsToThatServer()
		{
			m_Game.Launch();
			m_Game.Run("frames 5");
			Assert.Equal(Layer_Index.ChoiceServerUI, SYSceneManager.Instance.nowLayerIndex);

			m_Game.Run("send ChoiceServerUI btnDev");
			Assert.Equal(Layer_Index.LanguageUI, SYSceneManager.Instance.nowLayerIndex);
			Assert.Equal("http://127.0.0.1:" + m_Game.Server.Port + "/dev/api/", GameConfig.getServerInfo().WebURL);

			m_Game.Run("send LanguageUI btnEN", "frames 100", "wait");
			Assert.Equal(Layer_Index.First_Loading, SYSceneManager.Instance.nowLayerIndex);
			Assert.NotNull(SYGameInfoManager.Instance.getData("text_list"));
		}

		// Menu, change device, OK: the code popup shows the code the server gave.
		[Fact]
		public void DeviceChangeGiveShowsTheCode()
		{
			AtMain();
			m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnChangeMachinesClick", "frames 30",
				"send PopupChangeMachinesUI OnOkClick", "wait");

			Assert.Equal("K7Q2M9XA", Popup<PopupChangeMachinesCodeUI>().lableCode.text);
		}

		// On the loading screen: a wrong code shows the error popup and keeps the ids; the code the other device was
		// given takes that account's ids, which the next request (account check, login) carries.
		[Fact]
		public void DeviceChangeTakeKeepsTheNewIdsAndAWrongCodeShowsTheError()
		{
			ToTouchToStart();
			string userid = SYMainManager.Instance.userid;
			m_Game.Run("send First_Loading OnChangeMachinesClick", "frames 20", "input inputCode WRONG1",
				"send PopupChangeMachinesCodeInpuntUI OnOkClick", "wait");
			Assert.NotNull(Popup<PopupChangeMachinesErrorUI>());
			Assert.Equal(userid, SYMainManager.Instance.userid);

			m_Game.Run("send PopupChangeMachinesErrorUI OnOkClick", "frames 20", "input inputCode K7Q2M9XA",
				"send PopupChangeMachinesCodeInpuntUI OnOkClick", "wait", "send PopupCommon OnButtonDone", "frames 20");
			Assert.Null(Popup<PopupChangeMachinesCodeInpuntUI>());
			Assert.Equal("200000000000001", SYMainManager.Instance.userid);
			Assert.Equal("2000000001", SYDefine.GetSubID());

			m_Game.Run("send First_Loading OnClick", "wait");
			Assert.Equal(Layer_Index.Main, SYSceneManager.Instance.nowLayerIndex);
			Assert.Equal("200000000000001", SYDefine.GetUniqueID());
		}

		// Pause schedules the reminders, resume clears them and checks the version: its message's button opens the
		// quest screen, then its notice shows in the web popup, and the time sync follows when that closes.
		[Fact]
		public void ResumeShowsTheVersionMessageAndNotice()
		{
			AtMain();
			m_Game.Run("pause");
			Assert.Contains(Define.GetSYServerText(96003), GCM.LocalNotifications);

			m_Game.Run("resume", "wait");
			Assert.Empty(GCM.LocalNotifications);
			Assert.Equal("The quest event has begun.", Popup<PopupCommon>().label_Message.text);

			m_Game.Run("send PopupCommon OnButtonDone", "frames 30", "wait");
			Assert.Equal(Layer_Index.Quest, SYSceneManager.Instance.nowLayerIndex);
			Assert.Equal("http://127.0.0.1/notice/1", Popup<PopupWebUI>().GetComponent<UniWebView>().url);

			m_Game.Run("send PopupWebUI OnCancelClick", "frames 30", "wait");
			Assert.Null(Popup<PopupWebUI>());
			Assert.Null(Engine.LastException);
		}
	}

	// A new player (the server stand-in's data_newplayer set over its data): character choice, then the tutorial.
	public class NewPlayerTests : NewPlayerGame
	{
		// The account check sends a new player to the character choice; an empty name or a slang word shows the
		// message and sends nothing; a good name sends the choice, logs in and starts the tutorial.
		[Fact]
		public void NewPlayerChoosesACharacterAndReachesTheTutorial()
		{
			ToCharacterChoice();
			Assert.Equal(Layer_Index.CharacterSelectUI, SYSceneManager.Instance.nowLayerIndex);

			string shown = RunLines("send CharacterSelectUI OnSelect1Click", "send CharacterSelectUI OnNextClick",
				"input inputName a fool", "send CharacterSelectUI OnOkClick", "frames 20", "show");
			Assert.Contains("labelCharaName: Knight", shown);
			Assert.Contains("popup PopupCommon", shown);
			Assert.False(SYGameDataManager.Instance.IsUserLogin);

			RunLines("send PopupCommon OnButtonDone", "frames 20", "input inputName Hero", "send CharacterSelectUI OnOkClick", "wait");
			Assert.Equal(Layer_Index.TutorialBlackSpeech, SYSceneManager.Instance.nowLayerIndex);
			Assert.True(SYGameDataManager.Instance.IsUserLogin);
			Assert.True(SYTutorialManager.Instance.IsTutorial);
			Assert.Null(Engine.LastException);
		}
	}
}
