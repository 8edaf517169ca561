using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The raid jobs from the main screen's raid button, on the server stand-in's data (raid_info lists two open raids of
	// others, the player's own finished raid with its beast and a finished raid to remove).
	public class RaidTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m_Game;

		public RaidTests(MainScreen game)
		{
			m_Game = game;
			m_Game.Launch();
			m_Game.ToMainScreen();
			m_Game.Run("send MainUI OnRaidClick", "wait");
		}

		static List<ItemRaidUI> Rows()
		{
			return Object.FindObjectsOfType(typeof(ItemRaidUI)).Cast<ItemRaidUI>().Where(r => r.gameObject.activeInHierarchy).ToList();
		}

		// A tap on the open (or finished) raid row of that boss and owner.
		void TapRaid(string boss, string owner, bool open = true)
		{
			ItemRaidUI row = Rows().Single(r => r.labelName.text.StartsWith(boss) && r.labelDetector.text.EndsWith(owner)
				&& r.objRaidEnd.activeSelf != open);
			row.gameObject.SendMessage("OnRaidClick");
			m_Game.Run("wait");
		}

		// Into the raid of the owner named, through the intro, on the raid screen.
		void JoinRaid(string boss, string owner)
		{
			TapRaid(boss, owner);
			m_Game.Run("frames 600", "wait");
			Assert.Equal(Layer_Index.Raid, SYSceneManager.Instance.nowLayerIndex);
		}

		[Fact]
		public void TheListShowsTheRaidsFromRaidInfo()
		{
			string shown = m_Game.Run("show");

			Assert.Equal(Layer_Index.RaidList, SYSceneManager.Instance.nowLayerIndex);
			Assert.Equal(new[] { "Fire Drake / LV.1", "Stone Golem / LV.1", "Stone Golem / LV.2", "Fire Drake / LV.1" },
				Rows().Select(r => r.labelName.text));
			Assert.Equal(new[] { false, false, true, true }, Rows().Select(r => r.objRaidEnd.activeSelf));
			Assert.Contains("ItemRaidUI(Clone)/labelHp: 50%", shown);
		}

		[Fact]
		public void AFinishedRaidIsRemoved()
		{
			TapRaid("Fire Drake", "Friend", false);

			Assert.Equal("14", m_Game.Server.Received["raid_remove"]["raid_id"]);
			Assert.Equal(3, Rows().Count);
		}

		[Fact]
		public void ANormalAttackReportsTheDamageTheCodeComputed()
		{
			JoinRaid("Fire Drake / LV.1", "Friend");
			m_Game.Run("send RaidUI OnNormalAttackClick", "wait");

			Dictionary<string, string> sent = m_Game.Server.Received["raid_clear_v2"];
			Assert.Equal(SYRaidLogicProcess.Instance.getTotalDamage().ToString(), sent["damage"]);
			Assert.Equal("1", sent["bp"]);
			Assert.Equal("RAID0002", sent["boss_id"]);
			Assert.Equal("[\"CHARA0001\",\"CHARA0002\",\"CHARA0003\"]", sent["characters"]);
			Assert.Equal("0", SYGameDataManager.Instance.getUserInfo("bp"));
			Assert.Equal("230", SYGameDataManager.Instance.getUserInfo("gacha_point"));
			Assert.Equal("2", SYGameDataManager.Instance.CharacterInfo.getJobWithName("CHARA0001", "SDM")["level"].ToString());

			m_Game.Run("frames 600", "send RaidResultUI OnClick", "frames 100", "send RaidResultUI OnLevelUpClick", "wait");
			Assert.Equal(Layer_Index.RaidList, SYSceneManager.Instance.nowLayerIndex);
		}

		// With no BP left the attack opens the BP popup, whose OK uses a BP potion (items_use): BP is 3 again and the
		// attack goes.
		[Fact]
		public void AnAttackWithoutBpShowsTheBpPopupWhosePotionRestoresBp()
		{
			JoinRaid("Fire Drake / LV.1", "Friend");
			m_Game.Run("send RaidUI OnNormalAttackClick", "wait", "frames 600", "send RaidResultUI OnClick", "frames 100",
				"send RaidResultUI OnLevelUpClick", "wait");
			m_Game.Server.Received.Clear();

			JoinRaid("Fire Drake / LV.1", "Friend");
			m_Game.Run("send RaidUI OnNormalAttackClick", "wait");

			Assert.NotNull(SYPopupManager.Instance.m_PopupLayer.GetComponentInChildren<PopupAPBPErrorUI>());
			Assert.False(m_Game.Server.Received.ContainsKey("raid_clear_v2"));
			Assert.Equal(Layer_Index.Raid, SYSceneManager.Instance.nowLayerIndex);

			m_Game.Run("send PopupAPBPErrorUI OnOkClick", "wait", "frames 30");
			Assert.Equal("{\"BPP000001\":\"1\"}", m_Game.Server.Received["items_use"]["item_object"]);
			Assert.Equal("3", SYGameDataManager.Instance.getUserInfo("bp"));
			Assert.Equal(1, SYGameDataManager.Instance.getItemCount("BPP000001"));
			m_Game.Run("send RaidUI OnNormalAttackClick", "wait");
			Assert.True(m_Game.Server.Received.ContainsKey("raid_clear_v2"));
		}

		// The server's answer to an attack on a raid whose time ran out (data/raid_clear_v2@owner=U0000002.json).
		[Fact]
		public void AnAttackOnATimedOutRaidShowsItsMessage()
		{
			JoinRaid("Stone Golem / LV.1", "Ally");
			m_Game.Run("send RaidUI OnNormalAttackClick", "wait");

			PopupCommon popup = SYPopupManager.Instance.m_PopupLayer.GetComponentInChildren<PopupCommon>();
			Assert.Equal(Define.GetSYServerText(22037), popup.label_Message.text);
			Assert.Equal("U0000002", m_Game.Server.Received["raid_clear_v2"]["owner"]);

			m_Game.Run("send PopupCommon OnButtonDone", "wait");
			Assert.Equal(Layer_Index.RaidList, SYSceneManager.Instance.nowLayerIndex);
		}

		// The player's own raid, spawned from the boss list, asks for rescue; escape leaves it.
		[Fact]
		public void TheOwnRaidAsksForRescueAndEscapes()
		{
			m_Game.Run("send RaidListUI_1 OnCreateClick", "wait", "send bossInfoUIList1 OnBossClick", "wait", "frames 600", "wait");
			Assert.Equal(Layer_Index.Raid, SYSceneManager.Instance.nowLayerIndex);
			Assert.Equal("RAID0002", m_Game.Server.Received["raid_boss_spawn_v2"]["boss_id"]);
			Assert.Equal(SYMainManager.Instance.userid, SYGameDataManager.Instance.getRaidData()["owner"].ToString());

			m_Game.Run("send RaidUI OnRescueRequestClick", "wait");
			Assert.True(m_Game.Server.Received.ContainsKey("raid_help_me"));
			Assert.NotNull(Player.Program.FindObject("EffectRaidRescueRequest"));
			Assert.False(SYRaidLogicProcess.Instance.GameLayer.buttonRescueRequest.enabled);

			m_Game.Run("frames 200", "send RaidUI OnEscapeClick", "frames 200", "wait");
			Assert.Equal(Layer_Index.RaidList, SYSceneManager.Instance.nowLayerIndex);
		}

		// A power attack (3 BP) is reported as bp 2 with the damage the code computed at its power rate.
		[Fact]
		public void APowerAttackIsReportedAsBp2()
		{
			JoinRaid("Fire Drake / LV.1", "Friend");
			m_Game.Run("send RaidUI OnPowerAttackClick", "wait");

			Dictionary<string, string> sent = m_Game.Server.Received["raid_clear_v2"];
			Assert.Equal("2", sent["bp"]);
			Assert.Equal(SYRaidLogicProcess.Instance.getTotalDamage().ToString(), sent["damage"]);
		}
	}
}
