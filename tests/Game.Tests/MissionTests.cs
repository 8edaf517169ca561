using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Story missions from the main screen: the world map and its lists, the mission start, the battle computed by the
	// game's own classes, items, revive and the clear to the result, as the README's typed commands play them.
	public class MissionTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m_Game;

		public MissionTests(MainScreen game)
		{
			m_Game = game;
		}

		static SYGameLogicProcess Logic { get { return SYGameLogicProcess.Instance; } }

		// A new launch on the same prefs, from the main screen through the menu to the world map.
		string ToWorldMap()
		{
			m_Game.Launch();
			m_Game.ToMainScreen();
			return m_Game.Run("send PopupLoginBonusUI OnClick", "frames 30", "send TopUserInfoUI OnMenuClick", "frames 30",
				"send PopupMenuUI_1 OnMissionClick", "frames 60", "wait", "show");
		}

		// The area's list, its first dungeon, the enter check and OK: mission_start and the Mission layer.
		string StartMission(int area)
		{
			return m_Game.Run("send missionButtonList" + (area - 1) + " OnScrollItemClick", "frames 30", "send ItemMissionInfo OnMissionClick",
				"frames 60", "wait", "show", "send MissionEnterCheckUI OnOkClick", "frames 60", "wait");
		}

		// Frames until a player character waits for a command (at most about 15 s of game time).
		void ToPlayerTurn()
		{
			for (int i = 0; i < 30 && !(Logic.Status == Player_Status.Ready && Logic.getTurnCharacter().CharacterType == Character_Type.User); i++)
				m_Game.Run("frames 30");
			Assert.Equal(Player_Status.Ready, Logic.Status);
		}

		static SYCharacterScript Monster(string id)
		{
			return Logic.Monsters.Find(m => m.m_ID == id);
		}

		[Fact]
		public void WorldMapShowsTheOpenAreasAndAnAreaListsItsDungeons()
		{
			string map = ToWorldMap();
			Assert.Contains("screen WoldMap", map);
			Assert.Contains("missionButtonList0/labelText: Green Plains", map);
			// Dark Forest needs D0101, which login's mission_clear_history holds.
			Assert.Contains("missionButtonList1/labelText: Dark Forest", map);

			string list = m_Game.Run("send missionButtonList0 OnScrollItemClick", "frames 30", "show");
			Assert.Contains("PopupMissionListUI(Clone)/labelname: Green Plains", list);
			Assert.Contains("labelMissionName: Meadow", list);
			Assert.Contains("labelMissionName: Old Well", list);

			// The daily list comes from mission_daily_list (after the one-time tip); its Dragon Den costs more AP than the
			// player has, which the row checks before anything is sent.
			string daily = m_Game.Run("send PopupMissionListUI OnCancelClick", "frames 30", "send MissionWorldMap OnDailyClick", "frames 20",
				"send PopupTutorial_Ex_07 OnClick", "frames 30", "wait", "show");
			Assert.Contains("labelMissionName: Gold Cave", daily);
			Assert.Contains("labelMissionName: Crystal Cave", daily);
			string error = m_Game.Run("send ItemMissionInfo#0 OnMissionClick", "frames 30", "show");
			Assert.Contains("popup PopupAPBPErrorUI", error);
			Assert.Contains("screen WoldMap", error);
		}

		// A daily dungeon (Gold Cave: mission_start type 2 dungeon 1, its own mission of mission_daily_list) plays to its
		// result, which goes back to the world map.
		[Fact]
		public void ADailyMissionPlaysToItsResultAndBackToTheWorldMap()
		{
			ToWorldMap();
			m_Game.Run("send MissionWorldMap OnDailyClick", "frames 20", "send PopupTutorial_Ex_07 OnClick", "frames 30", "wait",
				"send ItemMissionInfo#2 OnMissionClick", "frames 60", "wait", "send MissionEnterCheckUI OnOkClick", "frames 60", "wait");
			Assert.Equal("2", m_Game.Server.Received["mission_start"]["type"]);
			ToPlayerTurn();
			Assert.Equal("DD0901", Logic.DungeonID);
			m_Game.AutoBattleUntilWon();

			string rewards = m_Game.Run("frames 200", "send EffectBattleWin OnClick", "frames 100", "send BattleResultUI OnClick", "frames 30",
				"send BattleResultUI OnLevelUpClick", "frames 100", "show");
			Assert.Contains("restlutrSlotList0/itemSlot/mainObject/labelItemName: AP Potion", rewards);
			Assert.Equal("2", m_Game.Server.Received["mission_clear"]["type"]);
			Assert.Contains("screen WoldMap", m_Game.Run("send PopupBattleResultItemUI OnClick", "frames 100", "wait", "show"));
			Assert.Equal("5260", SYGameDataManager.Instance.getUserInfo()["gold"].ToString());
		}

		[Fact]
		public void MissionStartReachesTheFirstPlayerTurn()
		{
			ToWorldMap();
			string check = StartMission(1);
			Assert.Contains("MissionEnterCheckUI(Clone)/labelname: Green Plains - Meadow", check);
			Assert.Contains("characterInfoList2/labelName: Thief", check);

			ToPlayerTurn();
			Assert.Contains("screen Mission", m_Game.Run("show"));
			// mission_start's AP, its monsters of stage 1 from monster_list, the party of three.
			Assert.Equal("25", SYGameDataManager.Instance.getUserInfo()["ap"].ToString());
			Assert.Equal(1, Logic.NowStage);
			Assert.Equal(3, Logic.Players.Count);
			Assert.Equal(16, Monster("MON001").MaxHP);
			Assert.Equal(20, Monster("MON002").MaxHP);
		}

		[Fact]
		public void PowerSlashDealsTheDamageTheSheetsGive()
		{
			ToWorldMap();
			StartMission(1);
			ToPlayerTurn();
			// The Knight's turn (the others attack the front monster until then).
			for (int i = 0; i < 3 && Logic.getTurnCharacter().m_ID != "CHARA0001"; i++)
			{
				m_Game.Run("send SLIME OnMouseDown", "frames 30");
				ToPlayerTurn();
			}
			SYCharacterScript knight = Logic.getTurnCharacter();
			Assert.Equal("CHARA0001", knight.m_ID);
			// Both monsters get room for the blow, so the HP lost is the damage dealt.
			SYCharacterScript slime = Monster("MON001"), wolf = Monster("MON002");
			foreach (SYCharacterScript m in new[] { slime, wolf }) { m.setMaxHP(500); m.setHP(500); }
			int mpBefore = knight.MP;

			string popup = m_Game.Run("send GameUI OnSkillClick", "frames 30", "show");
			Assert.Contains("ItemButtonSkillInfo(Clone)/labelSkillName: Power Slash", popup);
			m_Game.Run("send ItemButtonSkillInfo OnScrollItemClick", "frames 120");

			// A skill always hits: (attack/2 - defense/4) x element +-7%, then x1.5 (basic_value_2); the attack is the
			// weapon's plus the stat basic_value_1 names (STR). Power Slash is fire: 0.7 on the water slime, 1.0 on the fire wolf.
			SYCharacterScript target = slime.HP < 500 ? slime : wolf;
			int dealt = 500 - target.HP;
			float baseDamage = ((knight.Equip.getTotalAttack() + knight.Status.STR) / 2 - target.getDefense() / 4) * (target == slime ? 0.7f : 1f);
			Assert.InRange(dealt, (int)((int)(baseDamage * 0.93f) * 1.5f), (int)((int)(baseDamage * 1.07f) * 1.5f) + 1);
			Assert.Equal(mpBefore - 50, knight.MP);
		}

		[Fact]
		public void AHealingPotionCarriedIntoTheBattleHealsAndIsKeptForMissionClear()
		{
			ToWorldMap();
			StartMission(1);
			ToPlayerTurn();
			// The potion targets only a hurt character; the party's third character object (the thief) is the one tapped
			// (the helper, who joins after the party, may still be leaving).
			SYCharacterScript target = Player.Program.FindObject("CHARACTER#2").GetComponent<SYCharacterScript>();
			target.setHP(target.MaxHP - 60);
			string popup = m_Game.Run("send GameUI OnItemClick", "frames 30", "show");
			Assert.Contains("ItemButtonItemlInfo(Clone)/labelItemName: Healing Potion", popup);
			m_Game.Run("send ItemButtonItemlInfo OnScrollItemClick", "frames 10");
			Assert.Equal(Player_Status.Item_Ally_Target, Logic.Status);
			m_Game.Run("send CHARACTER#2 OnMouseDown", "frames 60");
			Assert.Equal(target.MaxHP - 10, target.HP);
			Assert.Equal("{\"HPP000001\":1}", PlayerPrefs.GetString(SYDefine.KEY_USEITEM));
		}

		[Fact]
		public void ThePartyFallsAndARevivalFillsItAgain()
		{
			ToWorldMap();
			StartMission(2);
			ToPlayerTurn();
			for (int i = 0; i < 6 && Player.Program.FindObject("EffectBattleLose") == null; i++)
				m_Game.Run("send GameUI OnAutoClick", "frames 150");
			Assert.Empty(Logic.Players);

			string revive = m_Game.Run("frames 90", "send EffectBattleLose OnResurrectionClick", "frames 30", "show");
			Assert.Contains("popup PopupReviveUI", revive);
			Assert.Contains("labelItemEa: 100", revive);
			m_Game.Run("send PopupReviveUI OnReviveClick", "frames 30", "wait", "frames 30");
			Assert.Equal(90, SYGameDataManager.Instance.getUserCash());
			Assert.Equal(3, Logic.Players.Count);
			Assert.All(Logic.Players, p => Assert.Equal(p.MaxHP, p.HP));
			Assert.True(Logic.Status != Player_Status.Mission_Failed);
		}

		[Fact]
		public void ClearingTheLastStageShowsTheResultAndUpdatesTheGold()
		{
			ToWorldMap();
			StartMission(1);
			ToPlayerTurn();
			// A potion on a hurt ally: its use goes out with mission_clear, whose reply gives the count left.
			SYCharacterScript hurt = Player.Program.FindObject("CHARACTER#2").GetComponent<SYCharacterScript>();
			hurt.setHP(hurt.MaxHP - 60);
			m_Game.Run("send GameUI OnItemClick", "frames 30", "send ItemButtonItemlInfo OnScrollItemClick", "frames 10", "send CHARACTER#2 OnMouseDown", "frames 60");
			Assert.Equal("{\"HPP000001\":1}", PlayerPrefs.GetString(SYDefine.KEY_USEITEM));
			m_Game.AutoBattleUntilWon();
			Assert.Equal(2, Logic.NowStage);

			string result = m_Game.Run("frames 200", "send EffectBattleWin OnClick", "frames 100", "show");
			Assert.Contains("screen BattleResult", result);
			Assert.Contains("characterInfoList0/labelLv: 2", result);
			Assert.Contains("characterInfoList0/labelLvUp: [ff0000](+1)", result);
			Assert.Equal("5260", SYGameDataManager.Instance.getUserInfo()["gold"].ToString());
			Assert.Equal(2, SYGameDataManager.Instance.getItemCount("APP000001"));
			Assert.Equal(2, SYGameDataManager.Instance.getItemCount("HPP000001"));
			Assert.Equal("", PlayerPrefs.GetString(SYDefine.KEY_USEITEM));

			string rewards = m_Game.Run("send BattleResultUI OnClick", "frames 30", "send BattleResultUI OnLevelUpClick", "frames 100", "show");
			Assert.Contains("restlutrSlotList0/itemSlot/mainObject/labelItemName: AP Potion", rewards);
			string map = m_Game.Run("send PopupBattleResultItemUI OnClick", "frames 100", "wait", "show");
			Assert.Contains("screen WoldMap", map);
			Assert.Contains("labelGold: 5,260", map);
		}
	}
}
