using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static Game.Tests.MainScreen;

namespace Game.Tests
{
	// The shops and the gift box: the diamond store (Soomla), inventory expansion, the medal shop, the item shop and the
	// gift box.
	public class StoreTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m;

		public StoreTests(MainScreen screen)
		{
			m = screen;
			// Each job starts from the main screen, with no popup open.
			SYPopupManager.Instance.closeAll();
			SYSceneManager.Instance.pushLayer(Layer_Index.Main);
			m.Run("frames 20");
		}

		static string UserInfo(string key)
		{
			return SYGameDataManager.Instance.getUserInfo()[key].ToString();
		}

		void ToStore()
		{
			m.Run("send TopUserInfoUI OnMenuClick", "frames 20", "send PopupMenuUI_1 OnStoreClick", "wait", "frames 20");
		}

		// The store stand-in answers unpaid: the purchase is cancelled, nothing is sent and the cash stays.
		[Fact]
		public void UnpaidPurchaseSendsNothing()
		{
			ToStore();
			Assert.Contains("labelInfo: 9,800", m.Run("show"));
			string cash = UserInfo("cash");
			Assert.DoesNotContain("command=cost_buy_cash", m.RunWithConsole("send ItemStore OnOkClick", "wait"));
			Assert.Equal(cash, UserInfo("cash"));
		}

		// A purchase the test sets paid sends cost_buy_cash with the pack's index, the order id and the token; the
		// reply's cash is kept.
		[Fact]
		public void PaidPurchaseSendsTheReceiptAndKeepsTheCash()
		{
			ToStore();
			StoreInventory.TestPaid = true;
			m.Run("send ItemStore OnOkClick");
			List<WebObject> queue = (List<WebObject>)typeof(WebConnector)
				.GetField("m_request_list", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(WebConnector.Instance);
			Dictionary<string, string> sent = queue[0].getParam();
			Assert.Equal("cost_buy_cash", sent["command"]);
			Assert.Equal("11", sent["idx"]);
			Assert.Equal("test-order-diamond_125", sent["orderid"]);
			Assert.Equal("test-token-diamond_125", sent["token"]);
			m.Run("wait");
			Assert.Equal("225", UserInfo("cash"));
		}

		// Inventory expansion raises the size for cash; with too little cash left it shows the notice and sends nothing.
		[Fact]
		public void InventoryExpansionThenTooLittleCash()
		{
			SYGameDataManager.Instance.setUserInfo("cash", "40");
			SYGameDataManager.Instance.setUserInfo("inventory_count_equipments", "50");
			ToStore();
			m.Run("send StoreUI OnInvenClick OnClick", "send StoreUI OnBuyInveClick", "wait");
			Assert.Equal("60", UserInfo("inventory_count_equipments"));
			Assert.Equal("10", UserInfo("cash"));
			Assert.Contains("labelInvenText3: " + Define.GetSYServerText(50613, "60"), m.Run("show"));

			m.Run("send PopupCommon OnButtonDone", "frames 20");
			Assert.DoesNotContain("command=inventory_expansion", m.RunWithConsole("send StoreUI OnBuyInveClick", "wait"));
			Assert.Equal(Define.GetSYServerText(50622), Popup<PopupCommon>().label_Message.text);
			Assert.Equal("60", UserInfo("inventory_count_equipments"));
		}

		// The medal shop's row is bought for medals: the item and the new medal count are kept; past its monthly limit
		// the row shows the error and sends nothing.
		[Fact]
		public void MedalShopBuyThenMonthlyLimit()
		{
			m.Run("send MainUI OnMedalShopClick", "wait", "frames 20");
			Assert.Contains("labelName: AP Potion", m.Run("show"));
			m.Run("send ItemExchangeMedal OnItemInfoClick", "wait");
			Assert.Equal(2, SYGameDataManager.Instance.getItemCount("APP000001"));
			Assert.Equal("20", UserInfo("medal_silver"));
			Assert.Contains("ExchangeUI(Clone)/labelMedal1: 20", m.Run("show"));

			Assert.DoesNotContain("command=medal_shop_buy", m.RunWithConsole("send ItemExchangeMedal OnItemInfoClick", "wait"));
			Assert.NotNull(Popup<PopupErrorUI>());
		}

		// The alchemy exchange's potion row is bought for cash: item_shop_buy's item and cash are kept; with less cash
		// than the price the notice offers the store, and its button opens it.
		[Fact]
		public void ItemShopBuyThenTooLittleCashOffersTheStore()
		{
			SYGameDataManager.Instance.setUserInfo("cash", "100");
			m.Run("send TopUserInfoUI OnMenuClick", "frames 20", "send PopupMenuUI_1 OnSmithClick", "wait", "frames 20");
			SYPopupManager.Instance.closeAll();
			m.Run("frames 20", "send SmithyUI OnAlchemyTypeClick", "send SmithyUI OnExchangeClick", "frames 5");
			Assert.Contains("ItemExchang(Clone)/labelName: BS Potion", m.Run("show"));

			m.Run("send ItemExchang OnOkClick", "wait");
			Assert.Equal(2, SYGameDataManager.Instance.getItemCount("BSP000001"));
			Assert.Equal(40, SYGameDataManager.Instance.getUserCash());
			Assert.Equal(Define.GetSYServerText(43227), Popup<PopupCommon>().label_Message.text);

			m.Run("send PopupCommon OnButtonDone", "frames 20");
			Assert.DoesNotContain("command=item_shop_buy", m.RunWithConsole("send ItemExchang OnOkClick", "wait"));
			Assert.Equal(Define.GetSYServerText(43234), Popup<PopupCommon>().label_Message.text);
			m.Run("send PopupCommon OnButtonDone", "frames 20");
			Assert.Equal(Layer_Index.Store, SYSceneManager.Instance.nowLayerIndex);
		}

		// The gift box's rows in their claimed state (the dark cover), by subject.
		static Dictionary<string, bool> GiftRowsClaimed()
		{
			Dictionary<string, bool> rows = new Dictionary<string, bool>();
			foreach (ItemGiftInfo row in UnityEngine.Object.FindObjectsOfType(typeof(ItemGiftInfo)))
				if (row.gameObject.activeInHierarchy) rows[row.labelSubject.text] = row.spriteblack.gameObject.activeSelf;
			return rows;
		}

		// Receive one: the gold gift's reply is kept and its row marked claimed; in the item tab the gift that would pass
		// the item limit shows the gift error popup and sends nothing.
		[Fact]
		public void GiftReceiveOneThenFullItemBox()
		{
			m.Run("send MainUI OnGiftClick", "wait", "frames 20");
			Assert.Equal(4, GiftRowsClaimed().Count);
			m.Run("send ItemGiftInfo OnScrollItemClick", "wait");
			Assert.Equal("6000", UserInfo("gold"));
			Assert.True(GiftRowsClaimed()["Login gift"]);
			Assert.False(GiftRowsClaimed()["Daily gift"]);

			m.Run("send GiftUI_1 OnItemClick OnClick", "frames 5");
			Dictionary<string, bool> items = GiftRowsClaimed();
			Assert.True(items.Count == 2 && items.ContainsKey("Daily gift") && items.ContainsKey("Event gift"));
			Assert.DoesNotContain("command=mailbox_receive", m.RunWithConsole("send ItemGiftInfo OnScrollItemClick", "frames 20"));
			Assert.NotNull(Popup<PopupErrorGiftUI>());
			Assert.Equal(Define.GetSYServerText(56405), Popup<PopupErrorGiftUI>().labelMessage.text);
		}

		// Receive all inside the item tab, after its potion gift was received there: every gift that fits is received
		// (gold, the dagger), the tab's rows keep their own gifts, and the All tab lists each gift once, claimed but the one
		// over the item limit.
		[Fact]
		public void GiftReceiveAll()
		{
			int equipments = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentList().Count;
			m.Run("send MainUI OnGiftClick", "wait", "frames 20", "send GiftUI_1 OnItemClick OnClick", "send ItemGiftInfo#0 OnScrollItemClick", "wait");
			Assert.Equal(3, SYGameDataManager.Instance.getItemCount("APP000001"));
			m.Run("send GiftUI_1 OnAllReceiveClick", "wait");
			Assert.Equal(equipments + 1, SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentList().Count);
			Assert.Equal("6000", UserInfo("gold"));
			Dictionary<string, bool> items = GiftRowsClaimed();
			Assert.True(items.Count == 2 && items["Daily gift"] && !items["Event gift"]);
			m.Run("send GiftUI_1 OnAllClick OnClick");
			Dictionary<string, bool> rows = GiftRowsClaimed();
			Assert.True(rows.Count == 4 && rows["Login gift"] && rows["Daily gift"] && rows["Welcome gift"]);
			Assert.False(rows["Event gift"]);
		}
	}
}
