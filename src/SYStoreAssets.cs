/*
 * Defines the in-app store catalogue handed to the Soomla store through IStoreAssets: one virtual
 * currency and six single-use goods. Each good is bought through the platform market under a
 * product ID equal to its item ID. The instances are static, so every getter returns the same
 * objects. The version is fixed at 0, and there are no currency packs or categories.
 */
using Soomla;
using Soomla.Store;
public class SYStoreAssets : IStoreAssets
{
    /// <summary>
    /// Item ID of the only currency, which GetCurrencies registers.
    /// </summary>
    public const string DIAMOND_CURRENCY_ITEM_ID = "currency_diamond";

    public const string DIAMOND_1 = "diamond_1";
    public const string DIAMOND_5 = "diamond_5";
    public const string DIAMOND_10 = "diamond_10";
    public const string DIAMOND_25 = "diamond_25";
    public const string DIAMOND_55 = "diamond_55";
    public const string DIAMOND_125 = "diamond_125";

    public static VirtualCurrency ITEM_DIAMOND_1 =
        new VirtualCurrency("Diamond", string.Empty, DIAMOND_CURRENCY_ITEM_ID);

    /// <summary>
    /// Each good's name and description are display text, and the PurchaseWithMarket price is the
    /// market price, for example 0.99 for DIAMOND_1.
    /// </summary>
    public static VirtualGood GOODS_DIAMOND_1 =
        new SingleUseVG("1 Diamon", "buy 1 Diamond",
        DIAMOND_1, new PurchaseWithMarket(DIAMOND_1, 0.99));

    public static VirtualGood GOODS_DIAMOND_5 =
        new SingleUseVG("5 Diamond", "buy 5 Diamond",
        DIAMOND_5, new PurchaseWithMarket(DIAMOND_5, 4.99));

    public static VirtualGood GOODS_DIAMOND_10 = 
        new SingleUseVG("10 Diamond", "buy 10 Diamond",
        DIAMOND_10, new PurchaseWithMarket(DIAMOND_10, 9.99));

    public static VirtualGood GOODS_DIAMOND_25 = 
        new SingleUseVG("25 Diamond", "buy 25 Diamond", 
        DIAMOND_25, new PurchaseWithMarket(DIAMOND_25, 23.99));

    public static VirtualGood GOODS_DIAMOND_55 = 
        new SingleUseVG("55 Diamond", "buy 55 Diamond",
        DIAMOND_55, new PurchaseWithMarket(DIAMOND_55, 47.99));

    public static VirtualGood GOODS_DIAMOND_125 =
        new SingleUseVG("125 Diamond", "buy 125 Diamond",
        DIAMOND_125, new PurchaseWithMarket(DIAMOND_125, 99.99));
    /// <summary>
    /// 버전
    /// </summary>
    /// <returns>버전</returns>
    public int GetVersion()
    {
        return 0;
    }

    /// <summary>
    /// 게임내 화폐리스트
    /// </summary>
    /// <returns>화폐리스트</returns>
    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { ITEM_DIAMOND_1 };
    }

    /// <summary>
    ///  상품리스트
    /// </summary>
    /// <returns>상품리스트</returns>
    public VirtualGood[] GetGoods()
    {
        // Builds a new array on each call, but its elements are the shared static goods in
        // ascending pack size.
        return new VirtualGood[] 
        { 
            GOODS_DIAMOND_1, 
            GOODS_DIAMOND_5, 
            GOODS_DIAMOND_10, 
            GOODS_DIAMOND_25, 
            GOODS_DIAMOND_55, 
            GOODS_DIAMOND_125 
        };
    }

    /// <summary>
    /// Static version of GetGoods for code that holds no store-assets instance; the two lists must
    /// keep the same contents and order.
    /// </summary>
    public static VirtualGood[] GetGoodList()
    {
        return new VirtualGood[] 
        { 
            GOODS_DIAMOND_1, 
            GOODS_DIAMOND_5, 
            GOODS_DIAMOND_10, 
            GOODS_DIAMOND_25, 
            GOODS_DIAMOND_55, 
            GOODS_DIAMOND_125 
        };
    }
    /// <summary>
    /// 게임 화폐 패키지 정보
    /// </summary>
    /// <returns>게임 화폐 패키지 정보</returns>
    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        // Returns an empty array rather than null, so the store receives no packs.
        return new VirtualCurrencyPack[] { };
    }

    /// <summary>
    /// 상품별 카테고리 분류
    /// </summary>
    /// <returns></returns>
    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[] { };
    }
}
