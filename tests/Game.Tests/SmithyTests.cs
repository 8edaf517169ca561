using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.MainScreen;

namespace Game.Tests
{
	// The smithy's jobs as the README types them, each from a new launch (the player's data from login) through
	// Menu → Smith, against the server stand-in's replies.
	public class SmithyTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m_Game;

		public SmithyTests(MainScreen game)
		{
			m_Game = game;
		}

		// A new launch to the main screen, then Menu → Smith.
		string OpenSmithy(params string[] lines)
		{
			m_Game.Launch();
			m_Game.ToMainScreen();
			m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnSmithClick", "frames 60", "wait");
			Assert.Equal(Layer_Index.Smithy, SYSceneManager.Instance.nowLayerIndex);
			return m_Game.Run(lines);
		}

		static int EquipmentCount()
		{
			return SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentList().Count;
		}

		// Equipment gacha for cash: gacha_go's new piece joins the equipment, its price the cash, and the result popup
		// names it.
		[Fact]
		public void EquipmentGachaAddsThePieceAndShowsIt()
		{
			string shown = OpenSmithy("send SmithyUI OnGachaClick", "frames 30", "wait",
				"send PopupEquipGachaUI OnGachaClick", "wait", "frames 600", "show");

			Assert.NotNull(Popup<PopupEquipGachaResltUI>());
			Assert.Contains("labelEuqipName: Dagger", shown);
			Assert.Equal(9, EquipmentCount());
			Assert.Equal(95, SYGameDataManager.Instance.getUserCash());
		}

		// Gacha points below the point gacha's cost (cost_list): the notice, and no request.
		[Fact]
		public void PointGachaWithTooFewPointsShowsTheNotice()
		{
			OpenSmithy("send SmithyUI OnGachaClick", "frames 30", "wait",
				"send PopupEquipGachaUI OnManastoneGachaClick", "send PopupEquipGachaUI OnGachaClick", "frames 30", "wait");

			Assert.NotNull(Popup<PopupCommon>());
			Assert.NotNull(Popup<PopupEquipGachaUI>());
			Assert.Equal(8, EquipmentCount());
			Assert.Equal("200", SYGameDataManager.Instance.getUserInfo("gacha_point"));
		}

		// Item gacha on the alchemy page: gacha_item_go's items go into the player's items, its price into the gacha
		// points, and the result popup names the first item.
		[Fact]
		public void ItemGachaUpdatesTheItemsAndShowsThem()
		{
			string shown = OpenSmithy("send SmithyUI OnAlchemyTypeClick", "send SmithyUI OnAlchemyRandomClick", "frames 30", "wait",
				"send PopupAlchemyRandomUI OnGachaClick", "wait", "frames 600", "show");

			Assert.NotNull(Popup<PopupItemGachaResltUI>());
			Assert.Contains("labelItemName: AP Potion", shown);
			Assert.Equal("2", SYGameDataManager.Instance.getItemCount("APP000001").ToString());
			Assert.Equal("50", SYGameDataManager.Instance.getUserInfo("gacha_point"));
		}

		// A batch of item draws needs the points of two (settings' price 150, 200 points): the notice, and no request.
		[Fact]
		public void ItemGachaBatchWithTooFewPointsShowsTheNotice()
		{
			OpenSmithy("send SmithyUI OnAlchemyTypeClick", "send SmithyUI OnAlchemyRandomClick", "frames 30", "wait",
				"send PopupAlchemyRandomUI OnGachaContinuousClick", "frames 30", "wait");

			Assert.NotNull(Popup<PopupCommon>());
			Assert.Equal("200", SYGameDataManager.Instance.getUserInfo("gacha_point"));
		}

		// Equipment enchant: the Dagger (fifth of the newest-first grid) fed the unmounted Iron Spear and an Enchant
		// Stone. The popup's preview: 15 + 100 exp reach level 2 of equipments_level_list, at level 1 x 100 gold x 2
		// stuff; equipment_enhance's reply levels the Dagger, takes the stuff and sets the gold, and the result popup
		// shows the new level.
		[Fact]
		public void EquipmentEnchantPreviewsCostAndLevelThenAppliesTheReply()
		{
			string preview = OpenSmithy("send SmithyUI OnEquipEnchantTypeClick", "send SmithyUI OnEquipEnchantClick", "frames 30", "wait",
				"send itemList4#0 OnClick", "send PopupEquipEnchantUI_1 OnSelectSourceClick", "send itemList0#0 OnClick",
				"send PopupEquipEnchantUI_1 OnItemTabClick OnClick", "send itemList0#0 OnClick", "show");
			Assert.Contains("labelGoldCost: [-]200", preview);
			Assert.Contains("labelLevel: (2/10)", preview);

			string shown = m_Game.Run("send PopupEquipEnchantUI_1 OnEnchantOkClick", "wait", "frames 900", "show");
			Assert.NotNull(Popup<PopopEnchantResultUI>());
			Assert.Contains("labelEquipLevel: 2", shown);
			Assert.Equal("2", SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(4)["level"].ToString());
			Assert.Null(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(8));
			Assert.Equal(9, SYGameDataManager.Instance.getItemCount("ENS000001"));
			Assert.Equal("4800", SYGameDataManager.Instance.getUserInfo("gold"));
		}

		// Enchant with the grid sorted by level (the sort popup) and no stuff chosen for a piece below its cap: the notice,
		// and no request.
		[Fact]
		public void EquipmentEnchantWithoutStuffShowsTheNotice()
		{
			string shown = OpenSmithy("send SmithyUI OnEquipEnchantTypeClick", "send SmithyUI OnEquipEnchantClick", "frames 30", "wait",
				"send PopupEquipEnchantUI_1 OnSortClick", "frames 30", "send ItemSortButton#4 OnClick", "frames 30",
				"send itemList1#0 OnClick", "send PopupEquipEnchantUI_1 OnSelectSourceClick", "send PopupEquipEnchantUI_1 OnEnchantOkClick",
				"frames 30", "wait", "show");

			Assert.Contains("labelSortText: Level (high)", shown);
			Assert.NotNull(Popup<PopupCommon>());
			Assert.Equal("5000", SYGameDataManager.Instance.getUserInfo("gold"));
			Assert.Equal(8, EquipmentCount());
		}

		// Equipment evolve: the Rune Spear at its grade's cap, two Evolve Stones owned as equipment_evolution_stuff_list
		// asks; equipment_evolution's reply raises the grade and takes the stones, and the result popup shows the new cap.
		[Fact]
		public void EquipmentEvolveRaisesTheGradeAndShowsIt()
		{
			string preview = OpenSmithy("send SmithyUI OnEquipEnchantTypeClick", "send SmithyUI OnEquipEvolutionClick", "frames 30", "wait",
				"send itemList1#0 OnClick", "send PopupEquipEvolveUI_1 OnSelectSourceClick", "show");
			Assert.Contains("labelGoldCost: 1,000", preview);

			string shown = m_Game.Run("send PopupEquipEvolveUI_1 OnOkClick", "wait", "frames 900", "show");
			Assert.NotNull(Popup<PopopEvolveResultUI>());
			Assert.Contains("labelLevelMax: 20", shown);
			Assert.Equal("2", SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(7)["grade"].ToString());
			Assert.Equal(0, SYGameDataManager.Instance.getItemCount("EVS000001"));
			Assert.Equal("4000", SYGameDataManager.Instance.getUserInfo("gold"));
		}

		// Evolving a piece below its grade's cap (the Iron Spear at level 1, first in the grid): the notice, and no
		// request.
		[Fact]
		public void EquipmentEvolveBelowTheCapShowsTheNotice()
		{
			OpenSmithy("send SmithyUI OnEquipEnchantTypeClick", "send SmithyUI OnEquipEvolutionClick", "frames 30", "wait",
				"send itemList0#0 OnClick", "send PopupEquipEvolveUI_1 OnSelectSourceClick", "send PopupEquipEvolveUI_1 OnOkClick",
				"frames 30", "wait");

			Assert.NotNull(Popup<PopupCommon>());
			Assert.Equal("1", SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(8)["grade"].ToString());
			Assert.Equal(2, SYGameDataManager.Instance.getItemCount("EVS000001"));
		}

		// Weapon skill enchant: the Rune Spear's skill (weapon_skill_list) fed a Skill Stone; the preview's odds are the
		// stone's 30 x 80% of weapon_skill_level_list, the cost skill level 1 x 1000; weapon_skill_enhance's reply raises
		// the skill level and takes the stone, and the result popup shows the new level.
		[Fact]
		public void WeaponSkillEnchantRaisesTheSkillLevelAndShowsIt()
		{
			string preview = OpenSmithy("send SmithyUI OnEquipEnchantTypeClick", "send SmithyUI OnEquipSkillEnchantClick", "frames 30", "wait",
				"send itemList1#0 OnClick", "send PopupSkillEnchantUI_1 OnSelectSourceClick", "send itemList0#0 OnClick", "show");
			Assert.Contains("labelProbability: 24%", preview);
			Assert.Contains("labelGoldCost: 1,000", preview);

			string shown = m_Game.Run("send PopupSkillEnchantUI_1 OnEnchantOkClick", "wait", "frames 900", "show");
			Assert.NotNull(Popup<PopopSkillEnchantResultUI>());
			Assert.Contains("labelSkillLevel: 2", shown);
			Assert.Equal("2", SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(7)["skill_level"].ToString());
			Assert.Equal(1, SYGameDataManager.Instance.getItemCount("PSS000001"));
			Assert.Equal("4000", SYGameDataManager.Instance.getUserInfo("gold"));
		}

		// A weapon without a skill (the Iron Spear, first in the grid) cannot take skill stuff: the notice, and the stuff list stays closed.
		[Fact]
		public void WeaponSkillEnchantOfAWeaponWithoutSkillShowsTheNotice()
		{
			OpenSmithy("send SmithyUI OnEquipEnchantTypeClick", "send SmithyUI OnEquipSkillEnchantClick", "frames 30", "wait",
				"send itemList0#0 OnClick", "send PopupSkillEnchantUI_1 OnSelectSourceClick", "frames 30");

			Assert.NotNull(Popup<PopupCommon>());
			Assert.Null(Player.Program.FindObject("ItemSmithyItemList"));
			Assert.Equal(2, SYGameDataManager.Instance.getItemCount("PSS000001"));
		}

		// Skill enchant confirmed with no weapon chosen: the pick-a-weapon notice, and no request.
		[Fact]
		public void WeaponSkillEnchantWithoutAWeaponShowsTheNotice()
		{
			OpenSmithy("send SmithyUI OnEquipEnchantTypeClick", "send SmithyUI OnEquipSkillEnchantClick", "frames 30", "wait",
				"send PopupSkillEnchantUI_1 OnEnchantOkClick", "frames 30", "wait");

			Assert.NotNull(Popup<PopupCommon>());
			Assert.Equal(Define.GetSYServerText(42033), Popup<PopupCommon>().label_Message.text);
			Assert.Equal("5000", SYGameDataManager.Instance.getUserInfo("gold"));
		}

		// The chosen weapon (the Rune Spear) tapped in the display while the stuff list shows lets it go: its skill labels
		// clear.
		[Fact]
		public void WeaponSkillEnchantLetsTheWeaponGoFromTheStuffList()
		{
			string shown = OpenSmithy("send SmithyUI OnEquipEnchantTypeClick", "send SmithyUI OnEquipSkillEnchantClick", "frames 30", "wait",
				"send itemList1#0 OnClick", "send PopupSkillEnchantUI_1 OnSelectSourceClick", "send equipEnchant OnClick", "show");

			Assert.Contains("labelSkillName: ??", shown);
		}

		// Job enchant: the first character card opens the Knight's Swordsman job, fed a Job Scroll; the preview's 60 exp
		// reach level 2 of job_level_list, 10% of the way to 3; job_enhance's reply raises the job level and takes the
		// scroll, and the level-up popup shows the new level and the job's skill. The second card, the priest, gets her own
		// Cleric job's reply, whose popup reads her skills at levels 1 and 5 of job_list.
		[Fact]
		public void JobEnchantRaisesTheJobLevelAndShowsIt()
		{
			string preview = OpenSmithy("send SmithyUI OnJobEnchantClick", "frames 30", "send charaList0#0 OnCharacterInfoClick", "frames 30",
				"send PopupJobEnchantUI_1 OnSelectSourceClick", "send itemList0#0 OnClick", "show");
			Assert.Contains("labelLvResult: (2/20)", preview);
			Assert.Contains("labelprogressBar: 10%", preview);

			string shown = m_Game.Run("send PopupJobEnchantUI_1 OnEnchantOkClick", "wait", "frames 900", "show");
			Assert.NotNull(Popup<PopupJobLevelUpResultUI>());
			Assert.Contains("labelJobLevelUp: 2", shown);
			Assert.Contains("labelSkillName: Power Slash", shown);
			Assert.Equal("2", SYGameDataManager.Instance.CharacterInfo.getJobWithName("CHARA0001", "SDM")["level"].ToString());
			Assert.Equal(1, SYGameDataManager.Instance.getItemCount("JES000001"));

			shown = m_Game.Run("send PopupJobLevelUpResultUI OnClick", "frames 120", "send charaList1 OnCharacterInfoClick", "frames 30",
				"send PopupJobEnchantUI_1 OnSelectSourceClick", "send itemList0#0 OnClick", "send PopupJobEnchantUI_1 OnEnchantOkClick", "wait", "frames 900", "show");
			Assert.Contains("labelSkillName: Protect", shown);
			Assert.Contains("labelSkillNextName: Slash", shown);
			Assert.Equal("2", SYGameDataManager.Instance.CharacterInfo.getJobWithName("CHARA0002", "CLR")["level"].ToString());
		}

		// Job enchant with no scroll chosen: the notice, and no request.
		[Fact]
		public void JobEnchantWithoutStuffShowsTheNotice()
		{
			OpenSmithy("send SmithyUI OnJobEnchantClick", "frames 30", "send charaList0#0 OnCharacterInfoClick", "frames 30",
				"send PopupJobEnchantUI_1 OnSelectSourceClick", "send PopupJobEnchantUI_1 OnEnchantOkClick", "frames 30", "wait");

			Assert.NotNull(Popup<PopupCommon>());
			Assert.Equal("1", SYGameDataManager.Instance.CharacterInfo.getJobWithName("CHARA0001", "SDM")["level"].ToString());
			Assert.Equal(2, SYGameDataManager.Instance.getItemCount("JES000001"));
		}

		// Alchemy craft: the exchange page's material tab lists the craftable items (stuff_price in item_list); the
		// Enchant Stone's popup costs 300 gold and one Skill Stone; item_make's reply takes the stone, adds the craft and
		// sets the gold, and the result popup names it.
		[Fact]
		public void AlchemyCraftMakesTheItemAndShowsIt()
		{
			string preview = OpenSmithy("send SmithyUI OnAlchemyTypeClick", "send SmithyUI OnExchangeClick", "frames 30",
				"send exchange OnMaterialClick OnClick", "send ItemExchang#0 OnOkClick", "frames 30", "show");
			Assert.Contains("ItemExchang(Clone)/labelName: Evolve Stone", preview);
			Assert.Contains("PopupExchangeCreatUI(Clone)/labelGoldCost: 300", preview);

			string shown = m_Game.Run("send PopupExchangeCreatUI OnOkClick", "wait", "frames 900", "show");
			Assert.NotNull(Popup<PopupExchangeResltUI>());
			Assert.Contains("labelItemName: Enchant Stone", shown);
			Assert.Equal(11, SYGameDataManager.Instance.getItemCount("ENS000001"));
			Assert.Equal(1, SYGameDataManager.Instance.getItemCount("PSS000001"));
			Assert.Equal("4700", SYGameDataManager.Instance.getUserInfo("gold"));
		}

		// Crafting an Evolve Stone needs twenty Enchant Stones (ten owned): the notice, and no request.
		[Fact]
		public void AlchemyCraftWithoutTheMaterialsShowsTheNotice()
		{
			OpenSmithy("send SmithyUI OnAlchemyTypeClick", "send SmithyUI OnExchangeClick", "frames 30",
				"send exchange OnMaterialClick OnClick", "send ItemExchang#1 OnOkClick", "frames 30",
				"send PopupExchangeCreatUI OnOkClick", "frames 30", "wait");

			Assert.NotNull(Popup<PopupCommon>());
			Assert.Equal(2, SYGameDataManager.Instance.getItemCount("EVS000001"));
			Assert.Equal("5000", SYGameDataManager.Instance.getUserInfo("gold"));
		}

		// Library: catalog_info opens the Short Sword (reward unclaimed) and the Dagger; the Short Sword's bonus popup
		// claims with catalog_reward_get and shows the reward; opened again it has nothing left to claim.
		[Fact]
		public void LibraryClaimsTheCatalogReward()
		{
			string shown = OpenSmithy("send SmithyUI OnLibraryClick", "wait", "frames 30",
				"send librayEquipSlotList0#0 OnScrollItemClick", "wait", "frames 30", "show");
			Assert.NotNull(Popup<PopupLibratBounusUI>());
			Assert.Contains("labelEquipName: Short Sword", shown);
			Assert.Contains("labelrewardCount: x1000", shown);

			string again = m_Game.Run("send PopupLibratBounusUI OnCancelClick", "frames 30",
				"send librayEquipSlotList0#0 OnScrollItemClick", "wait", "frames 30", "show");
			Assert.Contains("labelEquipName: Short Sword", again);
			Assert.DoesNotContain("labelrewardCount", again);
		}

		// A piece not yet in the catalog (the Oak Staff) opens nothing.
		[Fact]
		public void LibraryPieceNotCollectedOpensNothing()
		{
			OpenSmithy("send SmithyUI OnLibraryClick", "wait", "frames 30",
				"send librayEquipSlotList1#0 OnScrollItemClick", "frames 30", "wait");

			Assert.Null(Popup<PopupLibratBounusUI>());
		}

		// Sell: the unmounted Iron Spear (price 100) with equipment_sell, which takes that piece and no other, then one of
		// the two Job Scrolls (20) and a Healing Potion (10) with item_sell; each reply takes the piece sold and sets the
		// gold the top bar shows, and the item preview empties.
		[Fact]
		public void SellEquipmentAndItemsForGold()
		{
			string preview = OpenSmithy("send SmithyUI OnSellClick", "frames 30", "send itemList0#0 OnClick", "show");
			Assert.Contains("PopupSellItemUI_2(Clone)/labelGoldCost: 100", preview);

			m_Game.Run("send PopupSellItemUI_2 OnSellClick", "wait");
			Assert.Null(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(8));
			Assert.NotNull(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(7));
			Assert.Equal("5100", SYGameDataManager.Instance.getUserInfo("gold"));

			string shown = m_Game.Run("send PopupSellItemUI_2 OnItemTabClick OnClick", "frames 10", "send itemList0#0 OnClick",
				"send PopupSellItemUI_2 OnSellClick", "wait", "frames 10", "show");
			Assert.Equal(1, SYGameDataManager.Instance.getItemCount("JES000001"));
			Assert.Equal("5020", SYGameDataManager.Instance.getUserInfo("gold"));
			Assert.Contains("labelGold: 5,020", shown);
			Assert.DoesNotContain("labelItemName: Job Scroll", shown);

			m_Game.Run("send itemList1#0 OnClick", "send PopupSellItemUI_2 OnSellClick", "wait");
			Assert.Equal(4, SYGameDataManager.Instance.getItemCount("HPP000001"));
			Assert.Equal("5010", SYGameDataManager.Instance.getUserInfo("gold"));
		}

		// Bulk sale: the unmounted pieces tapped go in the tray (the mounted Dagger does not), one taken back out leaves
		// the total, and the tray goes in one equipment_sell whose reply removes both; an empty tray shows the notice.
		[Fact]
		public void BulkSaleSellsTheTrayInOneRequest()
		{
			string tray = OpenSmithy("send SmithyUI OnSellClick", "frames 30", "send PopupSellItemUI_2 OnSellTypelClick",
				"send itemList0#0 OnClick", "send itemList1#0 OnClick", "send itemList2#0 OnClick", "send itemList4#0 OnClick", "show");
			Assert.Contains("labelGoldCost: 350", tray);
			Assert.Contains("labelGoldCost: 200", m_Game.Run("send massSlot1 OnClick", "show"));

			m_Game.Run("send PopupSellItemUI_2 OnSellClick", "wait");
			Assert.Equal("[\"8\",\"6\"]", m_Game.Server.Received["equipment_sell"]["equip_idxs"]);
			Assert.Null(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(8));
			Assert.Null(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(6));
			Assert.NotNull(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(7));
			Assert.Equal("5200", SYGameDataManager.Instance.getUserInfo("gold"));

			m_Game.Run("send PopupSellItemUI_2 OnSellClick", "frames 10");
			Assert.Equal(Define.GetSYServerText(46053), Popup<PopupCommon>().label_Message.text);
		}

		// A bulk sale that would take the gold to its cap (settings' max_stack_gold) shows the notice and sends nothing.
		[Fact]
		public void BulkSalePastTheGoldCapShowsTheNotice()
		{
			OpenSmithy("send SmithyUI OnSellClick", "frames 30", "send PopupSellItemUI_2 OnSellTypelClick", "send itemList0#0 OnClick",
				"send itemList2#0 OnClick");
			SYGameDataManager.Instance.setUserInfo("gold", "99999800");

			Assert.DoesNotContain("command=equipment_sell", m_Game.RunWithConsole("send PopupSellItemUI_2 OnSellClick", "wait"));
			Assert.Equal(Define.GetSYServerText(46046), Popup<PopupCommon>().label_Message.text);
			Assert.NotNull(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(8));
		}

		// A mounted piece (the Dagger, fifth in the grid) cannot be chosen for sale: selling then shows the nothing-chosen notice, and no
		// request.
		[Fact]
		public void SellingAMountedPieceShowsTheNotice()
		{
			OpenSmithy("send SmithyUI OnSellClick", "frames 30", "send itemList4#0 OnClick", "send PopupSellItemUI_2 OnSellClick",
				"frames 30", "wait");

			Assert.NotNull(Popup<PopupCommon>());
			Assert.NotNull(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(4));
			Assert.Equal("5000", SYGameDataManager.Instance.getUserInfo("gold"));
		}
	}
}
