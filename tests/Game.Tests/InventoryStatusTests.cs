using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.MainScreen;

namespace Game.Tests
{
	// Inventory, status, info, formation and AP/BP recovery, each from the main screen as the README's typed commands run them.
	public class InventoryStatusTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m_Game;

		// Each test starts on a fresh launch (the login data again) with the login bonus popup closed.
		public InventoryStatusTests(MainScreen game)
		{
			m_Game = game;
			m_Game.Launch();
			m_Game.ToMainScreen();
			m_Game.Run("send PopupLoginBonusUI OnClick", "frames 30");
		}

		// The text of the last active label whose path ends with the given one.
		static string Label(string path)
		{
			string text = null;
			foreach (GameObject go in Engine.Objects)
				if (go.activeInHierarchy && PathOf(go.transform).EndsWith("/" + path) && go.GetComponent<UILabel>() != null)
					text = go.GetComponent<UILabel>().text;
			return text;
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		void Inventory()
		{
			m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnInvenClick", "frames 30", "wait");
			Assert.Equal(Layer_Index.Inven, SYSceneManager.Instance.nowLayerIndex);
		}

		// Consumables tab, the AP potion used: AP refilled, one potion fewer; used again at full AP it is refused
		// before any request.
		[Fact]
		public void ItemUseRefillsApAndIsRefusedAtFullAp()
		{
			Inventory();
			m_Game.Run("send InvenUI_1 OnConsumeClick OnClick", "send itemList1 OnClick", "send InvenUI_1 OnItemUseClick", "wait");
			Assert.Equal("30", SYGameDataManager.Instance.getUserInfo("ap"));
			Assert.Equal(0, SYGameDataManager.Instance.getItemCount("APP000001"));
			Assert.Equal("0", Label("invenConsumeInfo/labelItemCount"));

			m_Game.Run("send itemList1 OnClick", "send InvenUI_1 OnItemUseClick", "wait");
			Assert.True(HasPopup<PopupCommon>());
			Assert.Equal(0, SYGameDataManager.Instance.getItemCount("APP000001"));
		}

		// A battle item taken off its quick slot (item_unmount) and put on again (item_mount); the equipment tab's sort
		// popup sets the sort shown.
		[Fact]
		public void ItemMountAndUnmountAndSort()
		{
			Inventory();
			m_Game.Run("send InvenUI_1 OnSortClick", "frames 30", "send ItemSortButton OnClick", "frames 30");
			Assert.Equal("Element", Label("InvenUI_1(Clone)/labelSortText"));

			// Login has the potion on quick slot 0: the first use takes it off, the second puts it back.
			m_Game.Run("send InvenUI_1 OnConsumeClick OnClick", "send itemList3 OnClick", "send InvenUI_1 OnItemUseClick", "wait");
			Assert.Equal("", SYGameDataManager.Instance.getItemMountList()[0]);
			Assert.Null(Label("invenConsumeInfo/consumeItemList0/lebelItemCount"));

			m_Game.Run("send itemList3 OnClick", "send InvenUI_1 OnItemUseClick", "wait");
			Assert.Equal("HPP000001", SYGameDataManager.Instance.getItemMountList()[0]);
			Assert.Equal("5", Label("invenConsumeInfo/consumeItemList0/lebelItemCount"));
		}

		// The potion taken off its quick slot and put on again, then the consumables tab left and opened again: the quick
		// slots are refilled from item_mount's five entries.
		[Fact]
		public void ItemMountThenConsumablesTabAgain()
		{
			Inventory();
			m_Game.Run("send InvenUI_1 OnConsumeClick OnClick", "send itemList3 OnClick", "send InvenUI_1 OnItemUseClick", "wait");
			m_Game.Run("send itemList3 OnClick", "send InvenUI_1 OnItemUseClick", "wait");
			m_Game.Run("send InvenUI_1 OnMaterialClick OnClick", "send InvenUI_1 OnConsumeClick OnClick");
			Assert.Equal("5", Label("invenConsumeInfo/consumeItemList0/lebelItemCount"));
			Assert.Null(Engine.LastException);
		}

		// Menu → Status lists the three characters, one row each with its stats; a row's tap opens the Info screen
		// on that character.
		[Fact]
		public void StatusListsTheCharactersAndARowOpensInfo()
		{
			m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnStatusClick", "frames 30", "wait");
			Assert.Equal(Layer_Index.Status, SYSceneManager.Instance.nowLayerIndex);
			ItemStatusInfoUI[] rows = Player.Program.FindObject("StatusUI").GetComponentsInChildren<ItemStatusInfoUI>();
			Assert.Equal(new[] { "CHARA0001", "CHARA0002", "CHARA0003" }, System.Array.ConvertAll(rows, r => r.getId));
			Assert.Equal("Priest", rows[1].labelName.text);
			Assert.Equal("90", rows[1].labelHp.text);

			m_Game.Run("send ItemStatusInfoUI OnCharacterInfoClick", "frames 30", "wait");
			Assert.Equal(Layer_Index.Info, SYSceneManager.Instance.nowLayerIndex);
			Assert.Equal("Thief", Label("charaInfo/labelCharaName"));
		}

		// Menu → Status → a row (the last: the thief) → Info, its first-visit help popup closed.
		void Info(string row = "ItemStatusInfoUI", string name = "Thief")
		{
			m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnStatusClick", "frames 30", "wait",
				"send " + row + " OnCharacterInfoClick", "frames 30", "wait", "send PopupTutorial_Ex_01 OnClick", "frames 30");
			Assert.Equal(name, Label("charaInfo/labelCharaName"));
		}

		static Dictionary<string, object> Mount(string characterId)
		{
			foreach (Dictionary<string, object> row in SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentMountList())
				if (row["character_id"].ToString() == characterId) return row;
			return null;
		}

		// The weapon slot's popup takes the dagger off (equipment_unmount); best equip puts on the free armor and cap and
		// the dagger again (equipment_mount, one request each). A piece another character wears opens without its button.
		[Fact]
		public void EquipmentUnmountAndBestEquip()
		{
			Info();
			m_Game.Run("send Status_InfoUI OnWeaponInfoClick", "frames 30", "send PopupEquipInfoUI OnEquipClick", "wait", "frames 30");
			Assert.Equal("0", Mount("CHARA0003")["weapon"].ToString());
			Assert.Equal("10", Label("charaValue/labelAtk"));

			m_Game.Run("send Status_InfoUI OnBestEquipClick", "wait", "frames 10");
			Assert.Equal(new[] { "4", "5", "6" }, new[] { Mount("CHARA0003")["weapon"].ToString(), Mount("CHARA0003")["armor"].ToString(), Mount("CHARA0003")["helmet"].ToString() });
			Assert.Equal("19", Label("charaValue/labelAtk"));
			Assert.Equal("18", Label("charaValue/labelDef"));

			m_Game.Run("send ItemEquipUI OnItemInfoClick", "frames 30");
			Assert.Equal("Short Sword", Label("PopupEquipInfoUI(Clone)/labelEquipName"));
			Assert.False(Player.Program.FindObject("PopupEquipInfoUI").GetComponent<PopupEquipInfoUI>().buttonEquip.activeSelf);
		}

		// Info on the knight (the first row): his shield taken off (equipment_unmount names only the piece) and best equip
		// (armor, cap, the shield again) each answer with his own slots, so the thief keeps his and the next character opens.
		[Fact]
		public void EquipmentOnAnotherCharacter()
		{
			Info("ItemStatusInfoUI#0", "Player");
			m_Game.Run("send Status_InfoUI OnShieldInfoClick", "frames 30", "send PopupEquipInfoUI OnEquipClick", "wait", "frames 30");
			Assert.Equal(new[] { "1", "0" }, new[] { Mount("CHARA0001")["weapon"].ToString(), Mount("CHARA0001")["shield"].ToString() });
			Assert.Equal("4", Mount("CHARA0003")["weapon"].ToString());

			m_Game.Run("send Status_InfoUI OnBestEquipClick", "wait", "frames 10");
			Assert.Equal(new[] { "2", "5", "6" }, new[] { Mount("CHARA0001")["shield"].ToString(), Mount("CHARA0001")["armor"].ToString(), Mount("CHARA0001")["helmet"].ToString() });
			Assert.Equal("27", Label("charaValue/labelDef"));

			m_Game.Run("send Status_InfoUI OnRightClick", "frames 30");
			Assert.Equal("Priest", Label("charaInfo/labelCharaName"));
			Assert.Null(Engine.LastException);
		}

		// The priest's job list: the mage job (owned) changes her job (character_job_change); the thief's locked mage job
		// opens without the change button.
		[Fact]
		public void JobChange()
		{
			Info();
			m_Game.Run("send Status_InfoUI OnJobClick", "send ItemJobUI OnJobInfoClick", "frames 30");
			Assert.Equal("Mage", Label("PopupJobInfoUI(Clone)/labelJobName"));
			Assert.False(Player.Program.FindObject("PopupJobInfoUI").GetComponent<PopupJobInfoUI>().buttonChange.gameObject.activeSelf);

			m_Game.Run("send PopupJobInfoUI OnCancelClick", "frames 30", "send Status_InfoUI OnLeftClick", "send ItemJobUI OnJobInfoClick", "frames 30",
				"send PopupJobInfoUI OnChangeClick", "wait", "frames 30");
			Assert.Equal("MGC", SYGameDataManager.Instance.CharacterInfo.getCharacterData("CHARA0002")["job"].ToString());
			Assert.StartsWith("Mage", Label("labelCharaJobInfo"));
		}

		// The priest made leader (character_leader_change): Info starts again from her as the first character; asking
		// again for the leader she already is sends nothing.
		[Fact]
		public void LeaderChange()
		{
			Info();
			m_Game.Run("send Status_InfoUI OnLeftClick", "send Status_InfoUI OnCharacterLeaderClick", "wait");
			Assert.Equal("1", SYGameDataManager.Instance.CharacterInfo.getCharacterData("CHARA0002")["leader"].ToString());
			Assert.Equal("0", SYGameDataManager.Instance.CharacterInfo.getCharacterData("CHARA0001")["leader"].ToString());
			Assert.Equal("Priest", Label("charaInfo/labelCharaName"));

			Assert.True(WebConnector.Instance.IsSendPacket);
			m_Game.Run("send Status_InfoUI OnCharacterLeaderClick", "wait");
			Assert.False(WebConnector.Instance.IsSendPacket);
		}

		// Smithy → job enchant → arrange opens the formation with the saved places (the three characters on places 1-3).
		MainUI_Position Formation()
		{
			m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnSmithClick", "frames 30", "wait",
				"send PopupTutorial_Ex_03 OnClick", "frames 30", "send SmithyUI OnJobEnchantClick", "frames 30",
				"send jobEnchantSelect OnArrangeClick", "frames 30", "wait");
			Assert.Equal(Layer_Index.Position, SYSceneManager.Instance.nowLayerIndex);
			return Player.Program.FindObject("MainUI_Position").GetComponent<MainUI_Position>();
		}

		static string PlacedOn(MainUI_Position position, int place)
		{
			Transform item = position.dragUISlotList[place].GetItem();
			return item == null ? null : item.GetComponent<SYUserScript>().m_ID;
		}

		// Pressing a placed character shows its stats; OK with the formation unchanged goes back without a request.
		[Fact]
		public void FormationShowsThePlacesAndOkWithoutChangeGoesBack()
		{
			MainUI_Position position = Formation();
			Assert.Equal("CHARA0002", PlacedOn(position, 1));
			Assert.Null(PlacedOn(position, 3));

			m_Game.Run("send dragUISlotList1 OnPress True", "send dragUISlotList1 OnPress False");
			Assert.Equal("Priest", Label("MainUI_Position(Clone)/labelName"));
			Assert.Equal("90", Label("MainUI_Position(Clone)/labelHp"));

			_ = WebConnector.Instance.IsSendPacket;	// reading it clears the flag of the last reply
			m_Game.Run("send MainUI_Position OnOkClick", "frames 30", "wait");
			Assert.False(WebConnector.Instance.IsSendPacket);
			Assert.Equal(Layer_Index.Smithy, SYSceneManager.Instance.nowLayerIndex);
		}

		// A character dropped on an occupied place swaps with it, and Revert puts back the saved places; dropped on an empty
		// place and confirmed, the new places are sent (character_position_change) and kept, and the screen closes.
		[Fact]
		public void FormationDragIsUndoneByRevertAndSavedByOk()
		{
			MainUI_Position position = Formation();
			m_Game.Run("drag dragUISlotList0 dragUISlotList1");
			Assert.Equal("CHARA0002", PlacedOn(position, 0));
			Assert.Equal("CHARA0001", PlacedOn(position, 1));
			m_Game.Run("send MainUI_Position OnRevertClick");
			Assert.Equal("CHARA0001", PlacedOn(position, 0));
			Assert.Equal("CHARA0002", PlacedOn(position, 1));

			m_Game.Run("drag dragUISlotList1 dragUISlotList3", "send MainUI_Position OnOkClick", "wait", "frames 30");
			Assert.Equal("{\"CHARA0001\":1,\"CHARA0003\":3,\"CHARA0002\":4}", m_Game.Server.Received["character_position_change"]["positions"]);
			Assert.Equal(4, SYGameDataManager.Instance.CharacterInfo.getCharacterPosition("CHARA0002"));
			Assert.Equal(Layer_Index.Smithy, SYSceneManager.Instance.nowLayerIndex);
		}

		// The daily list's Dragon Den needs more AP than the player can hold, so each start opens the AP error popup
		// (ItemMissionInfo.OnMissionClick). OK uses the one AP potion (items_use); with none left it spends diamonds
		// (potion_use_by_cash, the AP refill's idx 12); with no diamonds left it opens the diamond shop.
		[Fact]
		public void ApRecoveryUsesAPotionThenDiamonds()
		{
			m_Game.Run("send TopUserInfoUI OnMenuClick", "frames 30", "send PopupMenuUI_1 OnMissionClick", "frames 60", "wait",
				"send MissionWorldMap OnDailyClick", "frames 20", "send PopupTutorial_Ex_07 OnClick", "frames 30", "wait",
				"send ItemMissionInfo#0 OnMissionClick", "frames 30");
			Assert.True(HasPopup<PopupAPBPErrorUI>());

			m_Game.Run("send PopupAPBPErrorUI OnOkClick", "wait", "frames 30");
			Assert.Equal("30", SYGameDataManager.Instance.getUserInfo("ap"));
			Assert.Equal(0, SYGameDataManager.Instance.getItemCount("APP000001"));
			Assert.False(HasPopup<PopupAPBPErrorUI>());
			Assert.Equal("30/30", Label("TopUserInfoUI(Clone)/labelAP"));

			string shown = m_Game.Run("send ItemMissionInfo#0 OnMissionClick", "frames 30", "show");
			Assert.Contains("labelOk: Use diamonds", shown);
			m_Game.Run("send PopupAPBPErrorUI OnOkClick", "wait", "frames 30");
			Assert.Equal("12", m_Game.Server.Received["potion_use_by_cash"]["idx"]);
			Assert.Equal(0, SYGameDataManager.Instance.getUserCash());
			Assert.False(HasPopup<PopupAPBPErrorUI>());

			m_Game.Run("send ItemMissionInfo#0 OnMissionClick", "frames 30", "send PopupAPBPErrorUI OnOkClick", "frames 30");
			Assert.True(HasPopup<PopupBuyCashUI>());
		}
	}
}
