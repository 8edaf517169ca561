/// <summary>
/// String constants for mailbox gift kinds; each constant's value is the same text as its own name.
/// </summary>
public struct eGift_MailboxType
{
	public const string ITEM = "ITEM";
	public const string EQUIPMENT = "EQUIPMENT";
	public const string GOLD = "GOLD";
	public const string CASH = "CASH";
	public const string POINT = "POINT";
	public const string MEDAL_GOLD = "MEDAL_GOLD";
	public const string MEDAL_SILVER = "MEDAL_SILVER";
}
