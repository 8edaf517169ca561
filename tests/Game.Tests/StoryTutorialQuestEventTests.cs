using System;
using System.Collections;
using System.Collections.Generic;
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

		// The carousel's Harvest Festival page: Event_Main_1 with that event.
		string ToEventMain()
		{
			return m_Game.Run("send Event_Page_Object_1#1 onBtnPage", "frames 30", "wait", "show");
		}

		// A daily window that runs past midnight ends with the event: Harvest Festival (close_date 2023-11-26 12:00) with
		// 11:00-02:00 windows shows closed at 20:00 on its last day.
		[Fact]
		public void OvernightWindowEndsWithTheEventOnItsLastDay()
		{
			foreach (object row in (ArrayList)SYGameInfoManager.Instance.getData("event_mission_schedule_list"))
			{
				Dictionary<string, object> schedule = (Dictionary<string, object>)row;
				if (schedule["id"].ToString() == "EV01") { schedule["open_time"] = "11:00:00"; schedule["close_time"] = "02:00:00"; }
			}
			SYDefine.get_Server_SyncTime = SYDefine.getNowTimeStamp() - new DateTimeOffset(2023, 11, 26, 20, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds();
			ToEventMain();
			Assert.True(((Event_Main_1)UnityEngine.Object.FindObjectOfType(typeof(Event_Main_1))).m_objectClose.activeSelf);
		}

		// The main screen's carousel opens an event's main screen, whose mission starts with its story, then the battle;
		// its result goes back to the event's main screen with the points it brought. The world map's event button lists
		// the events (mission_event_list); the open one's page shows the points of event_point_info and its point rewards,
		// and its mission's result goes back to that page.
		[Fact]
		public void EventMissionPlaysToItsResultAndBackToTheEventMainScreen()
		{
			void ToResult()
			{
				m_Game.AutoBattleUntilWon();
				m_Game.Run("frames 200", "send EffectBattleWin OnClick", "frames 100", "send BattleResultUI OnClick", "frames 30");
			}

			// The carousel shows the events event_mission_list displays now (Winter Fair's display has closed).
			string main = m_Game.Run("show");
			Assert.Contains("Event_Page_Object_1(Clone)/m_labelTitle: Moon Night", main);
			Assert.DoesNotContain("Winter Fair", main);
			string eventMain = ToEventMain();
			Assert.Contains("Event_Main_1(Clone)/m_labelTitle: Harvest Festival", eventMain);
			Assert.Contains("m_labelDungeonName: Scarecrow Hill", eventMain);
			Assert.Contains("m_labelCloseMessage: Clear Harvest Festival to open", eventMain);
			Assert.Contains("webview http://127.0.0.1:" + m_Game.Server.Port + "/event/ev01/help", m_Game.Run("send Event_Main_1 onBtnHelp", "frames 10", "show"));

			m_Game.Run("send PopupWebUI OnCancelClick", "frames 20", "send Event_Main_Item_2#0 onBtnEnter", "frames 60", "wait",
				"send MissionEnterCheckUI OnOkClick", "frames 60", "wait", "frames 100");
			Assert.Equal("3", m_Game.Server.Received["mission_start"]["type"]);
			Assert.Contains("m_labelDescription: My pumpkins are running wild!", m_Game.Run("show"));
			m_Game.Run("tap", "frames 10", "tap", "frames 200");
			Assert.Equal(Layer_Index.Mission, SYSceneManager.Instance.nowLayerIndex);

			ToResult();
			Assert.Contains("restlutrSlotList0/itemSlot/mainObject/labelItemName: AP Potion", m_Game.Run("send BattleResultUI OnLevelUpClick", "frames 100", "show"));
			string back = m_Game.Run("send PopupBattleResultItemUI OnClick", "frames 30", "show");
			Assert.Contains("screen EventMissionMain", back);
			Assert.Contains("labelDamage: +10 event points", back);
			Assert.DoesNotContain("m_labelCloseMessage", back);
			Assert.Equal(40, SYGameDataManager.Instance.getEventPoint("EP01"));

			// Now open, Scarecrow Hill plays its own mission, 1102 (E0102), back to the event's main screen with its own points.
			m_Game.Run("send Event_Main_Item_2#1 onBtnEnter", "frames 60", "wait", "send MissionEnterCheckUI OnOkClick", "frames 60", "wait", "frames 100");
			Assert.Equal("2", m_Game.Server.Received["mission_start"]["dungeon"]);
			Assert.Equal("E0102", SYGameLogicProcess.Instance.DungeonID);
			ToResult();
			string backFromHill = m_Game.Run("frames 100", "send PopupBattleResultItemUI OnClick", "frames 30", "show");
			Assert.Contains("screen EventMissionMain", backFromHill);
			Assert.Contains("labelDamage: +20 event points", backFromHill);

			// Back on the main screen, the world map's way.
			string list = m_Game.Run("send TopUserInfoUI OnLogoClick", "frames 30", "send TopUserInfoUI OnMenuClick", "frames 30",
				"send PopupMenuUI_1 OnMissionClick", "frames 60", "wait", "send MissionWorldMap OnEvntClick", "frames 30", "wait", "frames 30", "show");
			Assert.Contains("screen EventMissionUI", list);
			Assert.Contains("labelTextInfo: Ended", list);
			Assert.Contains("labelTextInfo: Ends in", list);

			string info = m_Game.Run("send ItemEventMission OnScrollItemClick", "frames 30", "wait", "frames 30", "show");
			Assert.Contains("labelMissionName: Harvest Festival", info);
			Assert.Contains("labelPoint: 120 pt", info);
			Assert.Contains("labelRewardItem: Diamonds(x10)", info);
			Assert.Equal(120, SYGameDataManager.Instance.GetEventPoint("EP01"));
			m_Game.Run("send EventMissionInfo OnMissionStartClick", "frames 30", "send ItemMissionInfo OnMissionClick", "frames 60", "wait",
				"send MissionEnterCheckUI OnOkClick", "frames 60", "wait", "frames 100", "tap", "frames 10", "tap", "frames 200");
			// No level-up this time: the result's tap opens the rewards.
			ToResult();
			string infoAgain = m_Game.Run("frames 100", "send PopupBattleResultItemUI OnClick", "frames 30", "wait", "tap", "frames 30", "show");
			Assert.Contains("screen EventMissionInfo", infoAgain);
			Assert.Contains("labelMissionName: Harvest Festival", infoAgain);
			Assert.Null(Engine.LastException);
		}

		// The event's shop: the gold tab's item bought with gold and the event tab's with the event's points (each count
		// left goes down), then one costing more points than are left, which sends nothing; the gold list's restock.
		[Fact]
		public void EventShopBuysWithGoldAndPointsAndRefusesTooFewPoints()
		{
			ToEventMain();
			m_Game.Run("send Event_Main_1 onBtnShop", "frames 30", "wait", "send Event_Shop_Item_Slot_1#0 onBtnBuy", "frames 30",
				"send Event_Shop_Popup_1 OnOkClick", "frames 30", "wait");
			Assert.Equal("1", m_Game.Server.Received["event_mission_gold_shop_buy"]["index"]);
			Assert.Equal("4500", SYGameDataManager.Instance.getUserInfo()["gold"].ToString());
			Assert.Equal(6, SYGameDataManager.Instance.getItemCount("HPP000001"));
			Assert.Equal(new[] { "Healing Potion 2", "Diamonds 1" }, Rows<Event_Shop_Item_Slot_1>().ConvertAll(r => r.m_labelItemName.text + " " + r.m_labelCount.text));

			string points = m_Game.Run("send Event_Shop_1 onBtnShopEvent", "frames 10", "send Event_Shop_Item_Slot_1#0 onBtnBuy", "frames 30",
				"send Event_Shop_Popup_1 OnOkClick", "frames 30", "wait", "show");
			Assert.Contains("m_listEventTabItem1/m_labelMyPoint: X 10", points);
			Assert.Contains("Event_Shop_Item_Slot_1(Clone)/m_labelCount: 4", points);
			Assert.Equal(10, SYGameDataManager.Instance.getEventPoint("EP01"));
			Assert.Equal(2, SYGameDataManager.Instance.getItemCount("APP000001"));

			m_Game.Server.Received.TryRemove("event_mission_point_shop_buy", out _);
			string refused = m_Game.Run("send Event_Shop_Item_Slot_1#1 onBtnBuy", "frames 30", "send Event_Shop_Popup_1 OnOkClick", "frames 10", "show");
			Assert.Contains("labelDamage: Not enough event points.", refused);
			Assert.False(m_Game.Server.Received.ContainsKey("event_mission_point_shop_buy"));

			string restocked = m_Game.Run("send Event_Shop_1 onBtnShopGold", "send Event_Shop_1 onBtnRefresh", "frames 20",
				"send PopupCommon OnButtonYes", "frames 20", "wait", "show");
			Assert.Equal("1", m_Game.Server.Received["event_mission_gold_shop_list_info"]["refresh"]);
			Assert.Contains("Event_Shop_Item_Slot_1(Clone)/m_labelItemName: BP Potion", restocked);
			Assert.Equal(95, SYGameDataManager.Instance.getUserCash());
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
			Assert.Equal(Layer_Index.Info, SYSceneManager.Instance.nowLayerIndex);
			RunLines("tap", "frames 10", "send Status_InfoUI OnTutorialClick", "frames 30");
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
