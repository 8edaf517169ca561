// Stand-in for Soomla's StoreInventory: no market here, so a purchase is cancelled (unpaid) unless a test has set TestPaid.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		// Set only by a test's own call; it pays the next BuyItem and is then cleared.
		public static bool TestPaid;

		// Raises OnMarketPurchaseStarted, then OnMarketPurchaseCancelled; when TestPaid is set, OnMarketPurchase
		// with a fake order id and purchase token instead, then OnItemPurchased.
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = null;
			if (SoomlaStore.Assets != null)
			{
				foreach (VirtualGood good in SoomlaStore.Assets.GetGoods())
				{
					if (good.ItemId == itemId)
						item = good;
				}
			}
			if (item == null)
				throw new VirtualItemNotFoundException(itemId);

			if (StoreEvents.OnMarketPurchaseStarted != null)
				StoreEvents.OnMarketPurchaseStarted(item);

			if (!TestPaid)
			{
				if (StoreEvents.OnMarketPurchaseCancelled != null)
					StoreEvents.OnMarketPurchaseCancelled(item);
				return;
			}
			TestPaid = false;
			Dictionary<string, string> extra = new Dictionary<string, string>();
			extra["orderId"] = "test-order-" + itemId;
			extra["purchaseToken"] = "test-token-" + itemId;
			if (StoreEvents.OnMarketPurchase != null)
				StoreEvents.OnMarketPurchase(item, string.Empty, extra);
			if (StoreEvents.OnItemPurchased != null)
				StoreEvents.OnItemPurchased(item, string.Empty);
		}
	}
}
