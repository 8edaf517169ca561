using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	// The main screen, then the Meadow mission up to the first player turn: the party and the monsters the rules act on.
	public class BattleScreen : MainScreen
	{
		public BattleScreen()
		{
			Run("send PopupLoginBonusUI OnClick", "frames 30", "send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnMissionClick",
				"frames 60", "wait", "send missionButtonList0 OnScrollItemClick", "frames 30", "send ItemMissionInfo OnMissionClick", "frames 60",
				"wait", "send MissionEnterCheckUI OnOkClick", "frames 60", "wait");
			for (int i = 0; i < 30 && SYGameLogicProcess.Instance.Status != Player_Status.Ready; i++)
				Run("frames 30");
		}
	}

	// Damage, buff, poison and monster AI rules of the battle classes, on the characters of a started mission.
	public class BattleRulesTests : IClassFixture<BattleScreen>
	{
		public BattleRulesTests(BattleScreen battle)
		{
			Assert.Equal(2, SYGameLogicProcess.Instance.Monsters.Count);
		}

		static SYCharacterScript Find(string id)
		{
			SYCharacterScript c = SYGameLogicProcess.Instance.Players.Find(p => p.m_ID == id);
			return c != null ? c : SYGameLogicProcess.Instance.Monsters.Find(m => m.m_ID == id);
		}

		static Dictionary<string, object> Skill(string id)
		{
			return (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("active_skill_list", id, "skill_id");
		}

		[Fact]
		public void ElementRateIsReadForTheTargetsElementAgainstTheAttackers()
		{
			SYCharacterScript knight = Find("CHARA0001"), slime = Find("MON001"), wolf = Find("MON002");
			// The slime is water, the wolf fire (monster_list element).
			Assert.Equal(0.7f, knight.getElementDamage(slime, (int)DefineItem.eElement.FIRE));
			Assert.Equal(1.3f, knight.getElementDamage(slime, (int)DefineItem.eElement.EARTH));
			Assert.Equal(1.3f, knight.getElementDamage(wolf, (int)DefineItem.eElement.WATER));
			Assert.Equal(0.7f, knight.getElementDamage(wolf, (int)DefineItem.eElement.EARTH));
			Assert.Equal(1f, knight.getElementDamage(wolf, (int)DefineItem.eElement.NONE));
		}

		[Fact]
		public void ABuffCastOnAnotherLastsOneTurnLessThanTheCastersMndGives()
		{
			SYCharacterScript priest = Find("CHARA0002"), knight = Find("CHARA0001");
			float defense = knight.getDefense();
			// Protect: P_DEF x1.5 for MND/100 + 4 turns (MND 12: 4), one less on another character: 3.
			priest.SkillManager.actionSkill(SYSkillManager.eSkillType.MAIN, knight, Skill("SKL201"), 0);
			Assert.Equal(defense * 1.5f, knight.getDefense());
			knight.SkillManager.BuffManager.updateSkill();
			knight.SkillManager.BuffManager.updateSkill();
			Assert.Equal(defense * 1.5f, knight.getDefense());
			knight.SkillManager.BuffManager.updateSkill();
			Assert.Equal(defense, knight.getDefense());
			Assert.Empty(knight.SkillManager.BuffManager.BuffList);
		}

		[Fact]
		public void PoisonTakesATwentiethOfMaxHpEachTurnForTheTurnsOfPoisonList()
		{
			SYCharacterScript thief = Find("CHARA0003"), priest = Find("CHARA0002");
			priest.setHP(priest.MaxHP);
			thief.SkillManager.actionSkill(SYSkillManager.eSkillType.MAIN, priest, Skill("SKL301"), 0);
			Assert.True(priest.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.POISON));
			// poison_list: kind 1 lasts 3 turns; each tick is (int)(MaxHP x 0.05) = 4 of 90, the last turn included.
			for (int turn = 1; turn <= 3; turn++)
			{
				priest.SkillManager.PoisonManager.updateSkill();
				Assert.Equal(priest.MaxHP - 4 * turn, priest.HP);
			}
			Assert.False(priest.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.POISON));
			priest.SkillManager.PoisonManager.updateSkill();
			Assert.Equal(priest.MaxHP - 12, priest.HP);
		}

		[Fact]
		public void ALowHpMonsterAttacksTheFrontCharacterWithTheLeastHp()
		{
			SYCharacterScript wolf = Find("MON002");
			Assert.Equal(SYMonsterAIManager.eMONSTER_AI_TYPE.LowHP, ((SYMonsterScript)wolf).MonsterAI.Target_AI);
			Find("CHARA0001").setHP(100);
			Find("CHARA0002").setHP(60);
			Find("CHARA0003").setHP(50);
			SYGameLogicProcess.Instance.monsterAttack(wolf);
			Assert.Equal("CHARA0003", wolf.Target.m_ID);
		}
	}
}
