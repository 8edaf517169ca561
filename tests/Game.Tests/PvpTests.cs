/*
 * Plays mock PvP through typed commands on the shared MainScreen fixture and checks the screens,
 * labels and cached replies left behind. ToPvp relaunches and walks from the main screen to the
 * PvP layer, so each test starts from the same state; PlayBattle adds a skipped battle on top of
 * that. NoTicketScreen copies the data folder into a new temp folder, sets login's PvP ticket
 * count to 0 there and hands that folder to the base fixture. Only PvpNoTicketTests runs on that
 * copy.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// PvP (mock battle) as the README plays it: the menu's MockBattle, the v2 screen's opponents, a battle to its result,
	// the ranking popup.
	public class PvpTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m_Game;

		public PvpTests(MainScreen game)
		{
			m_Game = game;
		}

		// A fresh launch (no pvp caches), the login bonus closed, then menu -> MockBattle: s_PVP_MAIN with the opponents from pvp_v2_info.
		internal static void ToPvp(MainScreen game)
		{
			game.Launch();
			game.ToMainScreen();
			game.Run("frames 60", "send PopupLoginBonusUI OnClick", "frames 30", "send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnMockBattleClick", "frames 60", "wait", "frames 5");
		}

		/// <summary>
		/// Reads the named field of each T by reflection as a UILabel and returns the texts sorted,
		/// so assertions do not depend on row order. The field must be a public instance UILabel
		/// field of T; otherwise GetField gives null or the cast fails, and the call throws.
		/// </summary>
		static List<string> Labels<T>(string field) where T : Component
		{
			// Rows whose object is inactive in the hierarchy are left out, so only the visible
			// rows count.
			return Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.gameObject.activeInHierarchy)
				.Select(c => ((UILabel)typeof(T).GetField(field).GetValue(c)).text).OrderBy(s => s).ToList();
		}

		// The opponent's battle button, skip, the battle's end reported to pvp_v2_battle_end.
		void PlayBattle()
		{
			ToPvp(m_Game);
			// The outcome is not forced. The tests that follow read it from Is_PVP_Win after the
			// skip and the 400 frames.
			m_Game.Run("send PVP_MAIN_ITEM onBtnBattle", "wait", "frames 100", "send Pvp_BattleUI OnSkipClick", "frames 400", "wait", "frames 100");
		}

		[Fact]
		public void MockBattleShowsTheOpponents()
		{
			ToPvp(m_Game);

			Assert.Equal(Layer_Index.Pvp, SYSceneManager.Instance.nowLayerIndex);
			s_PVP_MAIN main = SYSceneManager.Instance.NowLayer_UI.GetComponent<s_PVP_MAIN>();
			Assert.Equal("Recruit", main.m_labelMyGrade.text);
			Assert.Equal(new List<string> { "Rival", "Stranger" }, Labels<s_PVP_MAIN_ITEM>("m_labelPlayerName"));
			Assert.Equal(2, SYGameDataManager.Instance.getCachingDataToArray("pvp_v2_info", true).Count);
			Assert.Null(Engine.LastException);
		}

		[Fact]
		public void BattleEndsWithTheResultTheCodeDecided()
		{
			PlayBattle();

			// The stand-in answers the battle_result sent: its "win" count tells which one the battle reported.
			bool win = SYGameLogicProcess.Instance.Is_PVP_Win;
			// A win must be reported as 1 and a loss as 0, so this ties the reported result to the
			// result the logic decided.
			Assert.Equal(win ? "1" : "0", SYGameDataManager.Instance.getPvpInfo()["win"].ToString());
			if (win) Assert.Empty(SYGameLogicProcess.Instance.Monsters);
			Assert.NotNull(Player.Program.FindObject(win ? "EffectPvpWin" : "EffectPvpLose"));
			Assert.Null(Engine.LastException);
		}

		[Fact]
		public void ResultShowsTheRewardsAndKeepsTheNewTicketsAndMoney()
		{
			PlayBattle();
			// Checks for a win first, so a lost battle fails here rather than at the reward labels
			// below.
			Assert.True(SYGameLogicProcess.Instance.Is_PVP_Win);
			m_Game.Run("send EffectPvpWin OnClick", "frames 150", "send PvpResultUI OnClick", "frames 60");

			Assert.Equal(Layer_Index.PvpRankResult, SYSceneManager.Instance.nowLayerIndex);
			s_PVP_RESULT result = SYSceneManager.Instance.NowLayer_UI.GetComponent<s_PVP_RESULT>();
			Assert.Equal("+130 pt", result.m_labelTakePoint.text);
			Assert.Equal("Soldier", result.m_labelMyGrade.text);
			Assert.Equal("x200", result.m_labelItemCountDaily.text);
			Assert.Equal("x10", result.m_labelItemCountGrade.text);
			Assert.Equal("x100", result.m_labelItemCountStraight.text);
			Assert.Equal("5300", SYGameDataManager.Instance.getUserInfo("gold"));
			Assert.Equal("110", SYGameDataManager.Instance.getUserInfo("cash"));
			Assert.Equal("4", SYGameDataManager.Instance.getPvpTicket()["ticket"].ToString());

			// A tap goes back to the PvP screen, which asks for the opponents again.
			m_Game.Run("send PVP_RESULT OnClick", "frames 30", "wait");
			Assert.Equal(Layer_Index.Pvp, SYSceneManager.Instance.nowLayerIndex);
			// The total equals the 130 points just taken, which shows the reloaded opponents
			// screen carries the result's points.
			Assert.Equal("130 pt", SYSceneManager.Instance.NowLayer_UI.GetComponent<s_PVP_MAIN>().m_labelMyTotalExp.text);
			Assert.Null(Engine.LastException);
		}

		[Fact]
		public void RankingPopupListsTheRankingAndTheGradeRewards()
		{
			ToPvp(m_Game);
			m_Game.Run("send PvpUI onBtnRankInfo", "wait", "frames 30");

			Assert.Equal(new List<string> { "Champion", "Rival" }, Labels<s_PVP_RANKING_POPUP_ITEM>("m_labelPlayerName"));
			Assert.Equal(2, SYGameDataManager.Instance.getCachingDataToArray("pvp_v2_ranking_info", true).Count);

			m_Game.Run("send PVP_RANKING_POPUP OnCancelClick", "frames 30", "send PvpUI onBtnGradeReward", "frames 30");
			Assert.Equal(new List<string> { "Knight", "Soldier" }, Labels<s_PVP_RANK_BONUS_POPUP_ITEM>("m_labelTitle"));
			Assert.Null(Engine.LastException);
		}
	}

	// The default data with no PvP ticket left at login.
	public class NoTicketScreen : MainScreen
	{
		/// <summary>
		/// The base fixture runs on the copied folder, not on the shipped data.
		/// </summary>
		public NoTicketScreen() : base(NoTicketData()) { }

		static string NoTicketData()
		{
			string from = Path.Combine(System.AppContext.BaseDirectory, "data");
			// Each fixture instance gets its own GUID-named folder. The folder is new, so
			// File.Copy never meets an existing file.
			string to = Path.Combine(Path.GetTempPath(), "pvp-noticket-" + System.Guid.NewGuid().ToString("N"));
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				// Keeps each file's path relative to the data folder, so subfolders are rebuilt
				// under the copy.
				string target = Path.Combine(to, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
			string login = Path.Combine(to, "login.json");
			// This is an exact text match. If login.json spells the ticket entry differently,
			// nothing is replaced and the copy keeps its tickets; the assertion on the ticket
			// count then catches it.
			File.WriteAllText(login, File.ReadAllText(login).Replace("\"pvp_ticket\":{\"ticket\":\"5\"", "\"pvp_ticket\":{\"ticket\":\"0\""));
			return to;
		}
	}

	public class PvpNoTicketTests : IClassFixture<NoTicketScreen>
	{
		readonly NoTicketScreen m_Game;

		public PvpNoTicketTests(NoTicketScreen game)
		{
			m_Game = game;
		}

		// A battle that costs a ticket with none left: the BS error popup, no battle.
		[Fact]
		public void BattleWithoutATicketShowsTheError()
		{
			PvpTests.ToPvp(m_Game);
			// Confirms the rewritten login reached the game before the button is tried.
			Assert.Equal("0", SYGameDataManager.Instance.getPvpTicket()["ticket"].ToString());
			m_Game.Run("send PVP_MAIN_ITEM onBtnBattle", "frames 30", "wait");

			Assert.NotNull(SYPopupManager.Instance.m_PopupLayer.GetComponentInChildren<PopupAPBPErrorUI>());
			Assert.Equal(Layer_Index.Pvp, SYSceneManager.Instance.nowLayerIndex);
			// The target info stays null, so no opponent was set for a battle.
			Assert.Null(SYGameDataManager.Instance.PVPTargetInfo);
			Assert.Null(Engine.LastException);
		}
	}
}
