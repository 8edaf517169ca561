using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.MainScreen;

namespace Game.Tests
{
	// Story scenes, quests and event missions with their shop, from the main screen as the README's typed commands play them.
	public class StoryTutorialQuestEventTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m_Game;

		public StoryTutorialQuestEventTests(MainScreen game)
		{
			m_Game = game;
			m_Game.Launch();
			m_Game.ToMainScreen();
			m_Game.Run("send PopupLoginBonusUI OnClick", "frames 30");
		}

		// Misty Lake's mission_start carries a story: its lines advance on taps, the branch's choice is sent with
		// story_update (marry_flag), the chosen branch's line follows and then the mission goes on.
		[Fact]
		public void StoryBranchIsSentWithStoryUpdateAndTheMissionGoesOn()
		{
			m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnMissionClick", "frames 60", "wait",
				"send missionButtonList2 OnScrollItemClick", "frames 30", "send ItemMissionInfo OnMissionClick", "frames 60", "wait",
				"send MissionEnterCheckUI OnOkClick", "frames 60", "wait", "frames 100");
			Assert.Contains("m_labelDescription: The lake is full of slimes.", m_Game.Run("show"));
			string branch = m_Game.Run("tap", "frames 10", "tap", "frames 60", "tap", "frames 10", "tap", "frames 60", "show");
			Assert.Contains("m_buttonYes/m_label: Yes", branch);
			Assert.Contains("m_buttonNo/m_label: No", branch);

			string chosen = m_Game.Run("send StoryUI OnYesClick", "wait", "frames 60", "show");
			Assert.Contains("m_labelDescription: Thank you! Be careful down there.", chosen);
			Assert.Equal("1", m_Game.Server.Received["story_update"]["value"]);
			Assert.Equal("1", SYGameDataManager.Instance.getStoryValue("marry_flag"));

			m_Game.Run("tap", "frames 10", "tap", "frames 200");
			Assert.Equal(Layer_Index.Mission, SYSceneManager.Instance.nowLayerIndex);
			Assert.Null(UnityEngine.Engine.LastException);
		}

		// The quest screen lists the daily quests; an unfinished one's tap sends nothing; the special tab's finished
		// quest is received through quest_get_reward and shown as received.
		[Fact]
		public void FinishedQuestGivesItsReward()
		{
			string daily = m_Game.Run("send MainUI OnQuestClick", "frames 30", "wait", "send PopupTutorial_Ex_02 OnClick", "frames 20", "show");
			Assert.Contains("labelTitle: Daily login", daily);
			Assert.Contains("labelQuestCount: 【 1/3 】", daily);
			m_Game.Server.Received.TryRemove("quest_get_reward", out _);
			m_Game.Run("send ItemQuest OnScrollItemClick", "wait");
			Assert.False(m_Game.Server.Received.ContainsKey("quest_get_reward"));

			string special = m_Game.Run("send MainUI_Quest_1 OnSpecialClick OnClick", "frames 10", "send ItemQuest OnScrollItemClick", "wait", "frames 10", "show");
			Assert.Equal("QUEST0002", m_Game.Server.Received["quest_get_reward"]["quest_id"]);
			Assert.Contains("labelState: Received", special);
			Assert.Contains("EffectCommonMessage(Clone)/labelDamage: Reward received.", special);
		}

		// The world map's event button lists the events (mission_event_list); the open one's page shows the points of
		// event_point_info and its point rewards; its mission starts with its story, then the battle.
		[Fact]
		public void EventMissionListShowsItsPointsAndPlaysLikeAStoryMission()
		{
			string list = m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnMissionClick", "frames 60", "wait",
				"send MissionWorldMap OnEvntClick", "frames 30", "wait", "frames 30", "show");
			Assert.Contains("screen EventMissionUI", list);
			Assert.Contains("labelTextInfo: Ended", list);
			Assert.Contains("labelTextInfo: Ends in", list);

			string info = m_Game.Run("send ItemEventMission OnScrollItemClick", "frames 30", "wait", "frames 30", "show");
			Assert.Contains("labelMissionName: Harvest Festival", info);
			Assert.Contains("labelPoint: 120 pt", info);
			Assert.Contains("labelRewardItem: Diamonds(x10)", info);
			Assert.Equal(120, SYGameDataManager.Instance.GetEventPoint("EP01"));

			m_Game.Run("send EventMissionInfo OnMissionStartClick", "frames 30", "send ItemMissionInfo OnMissionClick", "frames 60", "wait",
				"send MissionEnterCheckUI OnOkClick", "frames 60", "wait", "frames 100");
			Assert.Equal("3", m_Game.Server.Received["mission_start"]["type"]);
			Assert.Contains("m_labelDescription: My pumpkins are running wild!", m_Game.Run("show"));
			m_Game.Run("tap", "frames 10", "tap", "frames 200");
			Assert.Equal(Layer_Index.Mission, SYSceneManager.Instance.nowLayerIndex);
		}
	}

	// A new player's tutorial (the new player's data set), from login as the README's typed commands play it.
	public class TutorialTests : NewPlayerGame
	{
		// The black speech, the tutorial battle's lines on taps, its end sent as story_update (tutorial step1) with
		// the battle's result, then the smithy step, whose gacha waits until its speech is read, the tutorial draw, Info,
		// the completion screen and the main screen.
		[Fact]
		public void TutorialRunsFromLoginToTheMainScreen()
		{
			ToCharacterChoice();
			RunLines("send CharacterSelectUI OnSelect1Click", "send CharacterSelectUI OnNextClick", "input inputName Hero",
				"send CharacterSelectUI OnOkClick", "wait");
			Assert.Equal(Layer_Index.TutorialBlackSpeech, SYSceneManager.Instance.nowLayerIndex);

			string battle = RunLines("send Tutorial_BlackSpeechUI OnClick", "frames 100", "wait", "frames 60", "show");
			Assert.Contains("screen TutorialUI", battle);
			Assert.Contains("m_TextBox/m_labelDescription: Where am I?", battle);
			Assert.Contains("m_labelDescription: Grr!", RunLines("tap", "frames 10", "tap", "frames 100", "show"));

			RunLines("tap", "frames 10", "tap", "frames 100", "wait", "frames 100");
			Assert.Equal("step1", m_Server.Received["story_update"]["value"]);
			Assert.Equal("1100", SYGameDataManager.Instance.getUserInfo()["gold"].ToString());
			string smithy = RunLines("send EffectBattleWin OnClick", "frames 100", "send BattleResultUI OnClick", "frames 100", "wait", "frames 60",
				"send SmithyUI OnGachaClick", "frames 30", "show");
			Assert.Contains("screen Smithy", smithy);
			Assert.Contains("textBox/m_labelDescription: Welcome to the smithy.", smithy);
			Assert.DoesNotContain("PopupEquipGachaUI", smithy);
			Assert.Contains("popup PopupEquipGachaUI", RunLines("tap", "frames 30", "send SmithyUI OnGachaClick", "frames 30", "show"));
			Assert.True(SYTutorialManager.Instance.IsTutorial);

			// The tutorial draw (gacha_go group tutorial), its item talked over, then Info: the item mounted, its lines read.
			RunLines("send PopupEquipGachaUI OnGachaClick", "wait", "frames 200", "send PopupEquipGachaResltUI OnClick", "frames 100");
			Assert.Equal("tutorial", m_Server.Received["gacha_go"]["group"]);
			for (int i = 0; i < 5; i++)
				RunLines("tap", "frames 10", "send PopupEquipGachaTutorial OnClick", "frames 60");
			string info = RunLines("wait", "frames 100", "send ItemEquipUI#0 OnItemInfoClick", "frames 30", "send PopupEquipInfoUI OnEquipClick",
				"wait", "frames 30", "show");
			Assert.Contains("screen Info", info);
			Assert.Contains("textBox/m_labelDescription: This is the status screen.", info);
			RunLines("tap", "frames 10", "send Status_InfoUI OnTutorialClick", "frames 30", "tap", "frames 10", "send Status_InfoUI OnTutorialClick", "frames 30");
			Assert.Equal(Layer_Index.TutorialCompletion, SYSceneManager.Instance.nowLayerIndex);

			// Its tap records the tutorial as done and ends at the main screen with the login bonus.
			string main = RunLines("send Tutorial_CompletionUI OnClick", "frames 100", "wait", "frames 60", "show");
			Assert.Contains("screen Main", main);
			Assert.Contains("popup PopupLoginBonusUI", main);
			Assert.Equal("step2", m_Server.Received["story_update"]["value"]);
			Assert.Equal("step2", SYGameDataManager.Instance.getStoryValue("tutorial"));
			Assert.False(SYTutorialManager.Instance.IsTutorial);
			Assert.Null(Engine.LastException);
		}
	}
}
