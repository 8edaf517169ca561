
/// <summary>
/// Ids of server texts (text_list) named by their use.
/// </summary>
public class SYServerTextID
{
	public const int STR_DLG_PRODUCT_089 = 1805;	// cash
	public const int STR_DLG_PRODUCT_090 = 1806;	// gold
	public const int STR_DLG_PRODUCT_091 = 1807;	// medal point
	public const int STR_ACTION_POINT_HEAL = 1820;
	public const int STR_BATTLE_POINT_HEAL = 1821;
	public const int STR_SUMMON_STONE = 1822;
}
