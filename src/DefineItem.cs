/*
 * Defines item and equipment categories, rarity and element enums, and static helpers that turn
 * type strings, effect strings and rarity/element values into display text or sprite names. The
 * type checks compare an input string against enum member names via ToString(), so callers pass
 * names such as "HP_POTION". The text helpers map each key to a numeric text id passed to
 * Define.GetSYServerText and return null for unknown keys, except the effect text, which falls
 * back to the raw name. Rarity values are grouped in tens, which the frame helpers rely on through
 * < comparisons, while the background helpers switch on exact values.
 */
using System;

public class DefineItem
{
	/// <summary>
	/// The string values, not the constant names, are what GetEquipTypeText and WeaponType match:
	/// SWORD1 holds "1SWORD" and SWORD2 holds "2SWORD".
	/// </summary>
	public struct EquipType
	{
		public const string SWORD1 = "1SWORD";

		public const string SWORD2 = "2SWORD";

		public const string DAGGER = "DAGGER";

		public const string SPEAR = "SPEAR";

		public const string AXE = "AXE";

		public const string BOW = "BOW";

		public const string STAFF = "STAFF";

		public const string SHIELD = "SHIELD";

		public const string ARMOR = "ARMOR";

		public const string HELMET = "HELMET";

		public const string ACCESSORY = "ACCESSORY";
	}

	/// <summary>
	/// Tiers start at 11, 21, 31 and 41, and the P and PP members auto-increment from each start
	/// (RP = 22, RPP = 23). From LGD on, values step by ten (51 to 91). Reordering members breaks
	/// the tier comparisons in the frame helpers.
	/// </summary>
	public enum eRarity
	{
		N = 11,
		NP,
		NPP,
		R = 21,
		RP,
		RPP,
		SR = 31,
		SRP,
		SRPP,
		SSR = 41,
		SSRP,
		SSRPP,
		LGD = 51,
		GOD = 61,
		NONE = 71,
		NONE2 = 81,
		EXTRA = 91
	}

	/// <summary>
	/// Every value equals its member name, and GetEquipEffectText switches on these same literals.
	/// </summary>
	public struct EquipEffectType
	{
		public const string NONE = "NONE";

		public const string MAX_HP_UP = "MAX_HP_UP";

		public const string STR_UP = "STR_UP";

		public const string VIT_UP = "VIT_UP";

		public const string INT_UP = "INT_UP";

		public const string MND_UP = "MND_UP";

		public const string DEX_UP = "DEX_UP";

		public const string SPD_UP = "SPD_UP";

		public const string HP_RECOVERY = "HP_RECOVERY";

		public const string SP_RECOVERY = "SP_RECOVERY";

		public const string GUTS = "GUTS";

		public const string RES_POISON_UP = "RES_POISON_UP";

		public const string RES_PANIC_UP = "RES_PANIC_UP";

		public const string RES_STONE_UP = "RES_STONE_UP";

		public const string RES_SHOCK_UP = "RES_SHOCK_UP";

		public const string RES_SILENCE_UP = "RES_SILENCE_UP";

		public const string RES_BLIND_UP = "RES_BLIND_UP";

		public const string RES_PINCH_UP = "RES_PINCH_UP";

		public const string RES_SLEEP_UP = "RES_SLEEP_UP";

		public const string RES_SLOW_UP = "RES_SLOW_UP";

		public const string RES_ATK_WEAK_UP = "RES_ATK_WEAK_UP";

		public const string RES_DEF_WEAK_UP = "RES_DEF_WEAK_UP";

		public const string MAX_HP_DOWN = "MAX_HP_DOWN";

		public const string STR_DOWN = "STR_DOWN";

		public const string VIT_DOWN = "VIT_DOWN";

		public const string INT_DOWN = "INT_DOWN";

		public const string MND_DOWN = "MND_DOWN";

		public const string DEX_DOWN = "DEX_DOWN";

		public const string SPD_DOWN = "SPD_DOWN";

		public const string RES_POISON_DOWN = "RES_POISON_DOWN";

		public const string RES_PANIC_DOWN = "RES_PANIC_DOWN";

		public const string RES_STONE_DOWN = "RES_STONE_DOWN";

		public const string RES_SHOCK_DOWN = "RES_SHOCK_DOWN";

		public const string RES_SILENCE_DOWN = "RES_SILENCE_DOWN";

		public const string RES_BLIND_DOWN = "RES_BLIND_DOWN";

		public const string RES_SLOW_DOWN = "RES_SLOW_DOWN";

		public const string RES_PINCH_DOWN = "RES_PINCH_DOWN";

		public const string RES_SLEEP_DOWN = "RES_SLEEP_DOWN";

		public const string RES_ATK_WEAK_DOWN = "RES_ATK_WEAK_DOWN";

		public const string RES_DEF_WEAK_DOWN = "RES_DEF_WEAK_DOWN";
	}

	/// <summary>
	/// Members are compared as text through ToString(), so renaming one changes which input strings
	/// ItemPotionType, ItemStyffType and GetItemTypeText accept.
	/// </summary>
	public enum eItemType
	{
		ENCHANT_STUFF,
		EVOLVE_STUFF,
		P_SKILL_STUFF,
		AP_POTION,
		BP_POTION,
		HP_POTION,
		SP_POTION,
		BS_POTION,
		UNPOISON_POTION,
		JOB_EXP_STUFF
	}

	/// <summary>
	/// Numeric values run 0 to 5. GetSlotEquipBGName remaps them to sprite digits rather than using
	/// them directly.
	/// </summary>
	public enum eElement
	{
		NONE,
		FIRE,
		WATER,
		EARTH,
		LIGHT,
		DARK
	}

	/// <summary>
	/// Holds all 17 eRarity values in declaration order. GetNowRarityIndex returns positions in
	/// this array, so adding a rarity means updating both the enum and this list.
	/// </summary>
	public static int[] RarityList = new int[17]
	{
		11, 12, 13, 21, 22, 23, 31, 32, 33, 41,
		42, 43, 51, 61, 71, 81, 91
	};

	/// <summary>
	/// Returns true for exactly the six potion names. The STUFF names return false. The match is
	/// ordinal and case-sensitive, and a null argument throws because Equals is called on it.
	/// </summary>
	public static bool ItemPotionType(string _tpye)
	{
		if (_tpye.Equals(eItemType.AP_POTION.ToString()) || _tpye.Equals(eItemType.BP_POTION.ToString()) || _tpye.Equals(eItemType.HP_POTION.ToString()) || _tpye.Equals(eItemType.UNPOISON_POTION.ToString()) || _tpye.Equals(eItemType.SP_POTION.ToString()) || _tpye.Equals(eItemType.BS_POTION.ToString()))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Membership test for the four STUFF names, counting a CompareTo result of 0 as a match.
	/// Potion names return false.
	/// </summary>
	public static bool ItemStyffType(string _tpye)
	{
		if (_tpye.CompareTo(eItemType.ENCHANT_STUFF.ToString()) == 0 || _tpye.CompareTo(eItemType.EVOLVE_STUFF.ToString()) == 0 || _tpye.CompareTo(eItemType.P_SKILL_STUFF.ToString()) == 0 || _tpye.CompareTo(eItemType.JOB_EXP_STUFF.ToString()) == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Maps an effect name to a text id. The slow and attack/defence-weak resistances, along with
	/// any name not listed, leave num at 0 and take the fallback below.
	/// </summary>
	public static string GetEquipEffectText(string _effectType, int _value)
	{
		int num = 0;
		switch (_effectType)
		{
		case "NONE":
			num = 94501;
			break;
		case "MAX_HP_UP":
			num = 94502;
			break;
		case "STR_UP":
			num = 94503;
			break;
		case "VIT_UP":
			num = 94504;
			break;
		case "INT_UP":
			num = 94505;
			break;
		case "MND_UP":
			num = 94506;
			break;
		case "DEX_UP":
			num = 94507;
			break;
		case "SPD_UP":
			num = 94508;
			break;
		case "HP_RECOVERY":
			num = 94509;
			break;
		case "SP_RECOVERY":
			num = 94510;
			break;
		case "GUTS":
			num = 94511;
			break;
		case "RES_POISON_UP":
			num = 94512;
			break;
		case "RES_PANIC_UP":
			num = 94513;
			break;
		case "RES_STONE_UP":
			num = 94514;
			break;
		case "RES_SHOCK_UP":
			num = 94515;
			break;
		case "RES_SILENCE_UP":
			num = 94516;
			break;
		case "RES_BLIND_UP":
			num = 94517;
			break;
		case "RES_PINCH_UP":
			num = 94518;
			break;
		case "RES_SLEEP_UP":
			num = 94519;
			break;
		case "RES_SLOW_UP":
			num = 0;
			break;
		case "RES_ATK_WEAK_UP":
			num = 0;
			break;
		case "RES_DEF_WEAK_UP":
			num = 0;
			break;
		case "MAX_HP_DOWN":
			num = 94520;
			break;
		case "STR_DOWN":
			num = 94521;
			break;
		case "VIT_DOWN":
			num = 94522;
			break;
		case "INT_DOWN":
			num = 94523;
			break;
		case "MND_DOWN":
			num = 94524;
			break;
		case "DEX_DOWN":
			num = 94525;
			break;
		case "SPD_DOWN":
			num = 94526;
			break;
		case "RES_POISON_DOWN":
			num = 94527;
			break;
		case "RES_PANIC_DOWN":
			num = 94528;
			break;
		case "RES_STONE_DOWN":
			num = 94529;
			break;
		case "RES_SHOCK_DOWN":
			num = 94530;
			break;
		case "RES_SILENCE_DOWN":
			num = 94531;
			break;
		case "RES_BLIND_DOWN":
			num = 94532;
			break;
		case "RES_SLOW_DOWN":
			num = 0;
			break;
		case "RES_PINCH_DOWN":
			num = 94533;
			break;
		case "RES_SLEEP_DOWN":
			num = 94534;
			break;
		case "RES_ATK_WEAK_DOWN":
			num = 0;
			break;
		case "RES_DEF_WEAK_DOWN":
			num = 0;
			break;
		}
		// Example: ("STR_UP", 1500) gives the text for 94503 plus " : 1,500". ("RES_SLOW_UP",
		// 1500) gives "RES_SLOW_UP, value : 1,500".
		if (num == 0)
		{
			// The format "###,##0" always prints at least one digit and inserts group separators
			// (0 gives "0", 1234567 gives "1,234,567"). Negative values keep their minus sign.
			return _effectType + ", value : " + _value.ToString("###,##0");
		}
		return Define.GetSYServerText(num) + " : " + _value.ToString("###,##0");
	}

	/// <summary>
	/// Returns null for any string outside the EquipType values, including other casings, so
	/// callers must handle null.
	/// </summary>
	public static string GetEquipTypeText(string _type)
	{
		switch (_type)
		{
		case "1SWORD":
			return Define.GetSYServerText(90001);
		case "2SWORD":
			return Define.GetSYServerText(90002);
		case "DAGGER":
			return Define.GetSYServerText(90003);
		case "SPEAR":
			return Define.GetSYServerText(90004);
		case "AXE":
			return Define.GetSYServerText(90005);
		case "BOW":
			return Define.GetSYServerText(90006);
		case "STAFF":
			return Define.GetSYServerText(90007);
		case "SHIELD":
			return Define.GetSYServerText(90008);
		case "ARMOR":
			return Define.GetSYServerText(90009);
		case "HELMET":
			return Define.GetSYServerText(90010);
		case "ACCESSORY":
			return Define.GetSYServerText(90011);
		default:
			return null;
		}
	}

	/// <summary>
	/// Checked in sequence with ordinal Equals. BS_POTION maps to 93006 and UNPOISON_POTION to
	/// 93005, not in enum order. Unknown names return null, and a null argument throws.
	/// </summary>
	public static string GetItemTypeText(string _type)
	{
		if (_type.Equals(eItemType.ENCHANT_STUFF.ToString()))
		{
			return Define.GetSYServerText(94001);
		}
		if (_type.Equals(eItemType.EVOLVE_STUFF.ToString()))
		{
			return Define.GetSYServerText(94002);
		}
		if (_type.Equals(eItemType.P_SKILL_STUFF.ToString()))
		{
			return Define.GetSYServerText(94003);
		}
		if (_type.Equals(eItemType.JOB_EXP_STUFF.ToString()))
		{
			return Define.GetSYServerText(94004);
		}
		if (_type.Equals(eItemType.AP_POTION.ToString()))
		{
			return Define.GetSYServerText(93001);
		}
		if (_type.Equals(eItemType.BP_POTION.ToString()))
		{
			return Define.GetSYServerText(93002);
		}
		if (_type.Equals(eItemType.HP_POTION.ToString()))
		{
			return Define.GetSYServerText(93003);
		}
		if (_type.Equals(eItemType.SP_POTION.ToString()))
		{
			return Define.GetSYServerText(93004);
		}
		if (_type.Equals(eItemType.BS_POTION.ToString()))
		{
			return Define.GetSYServerText(93006);
		}
		if (_type.Equals(eItemType.UNPOISON_POTION.ToString()))
		{
			return Define.GetSYServerText(93005);
		}
		return null;
	}

	/// <summary>
	/// Linear search over RarityList. An unmatched value returns 0, the same as N, so callers
	/// cannot tell "not found" from N. Example: 22 (RP) gives 4, and 50 gives 0.
	/// </summary>
	public static int GetNowRarityIndex(int _Rarity)
	{
		for (int i = 0; i < RarityList.Length; i++)
		{
			if (RarityList[i] == _Rarity)
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Only the seven weapon kinds match. SHIELD, ARMOR, HELMET and ACCESSORY return false, and
	/// calling ToString() on a literal yields the same string.
	/// </summary>
	public static bool WeaponType(string _tpye)
	{
		if (_tpye.CompareTo("1SWORD".ToString()) == 0 || _tpye.CompareTo("2SWORD".ToString()) == 0 || _tpye.CompareTo("DAGGER".ToString()) == 0 || _tpye.CompareTo("SPEAR".ToString()) == 0 || _tpye.CompareTo("AXE".ToString()) == 0 || _tpye.CompareTo("BOW".ToString()) == 0 || _tpye.CompareTo("STAFF".ToString()) == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Defaults to the large variant, whose name ends in 2.
	/// </summary>
	public static string GetSlotEquipFrameName(eRarity _rarity)
	{
		return GetSlotEquipFrameName(_rarity, true);
	}

	/// <summary>
	/// The tier is chosen by comparing against tier starts. Anything below 21 (N, NP, NPP) gets the
	/// N frame, and anything from 51 up, including GOD, NONE, NONE2 and EXTRA, gets the LGD frame.
	/// The suffix is 2 when _sizeX80 is true and 1 otherwise. Example: SRP (32) gives
	/// "F2_SR_ICON2".
	/// </summary>
	public static string GetSlotEquipFrameName(eRarity _rarity, bool _sizeX80)
	{
		if (_rarity < eRarity.R)
		{
			return "F2_N_ICON" + (_sizeX80 ? 2 : 1);
		}
		if (_rarity < eRarity.SR)
		{
			return "F2_R_ICON" + (_sizeX80 ? 2 : 1);
		}
		if (_rarity < eRarity.SSR)
		{
			return "F2_SR_ICON" + (_sizeX80 ? 2 : 1);
		}
		if (_rarity < eRarity.LGD)
		{
			return "F2_SSR_ICON" + (_sizeX80 ? 2 : 1);
		}
		return "F2_LGD_ICON" + (_sizeX80 ? 2 : 1);
	}

	public static string GetSlotItemFrameName(eRarity _rarity)
	{
		return GetSlotItemFrameName(_rarity, true);
	}

	/// <summary>
	/// Uses the same tiering as GetSlotEquipFrameName but with the F1 prefix. For example, SSRPP
	/// (43) with false gives "F1_SSR_ICON1".
	/// </summary>
	public static string GetSlotItemFrameName(eRarity _rarity, bool _sizeX80)
	{
		if (_rarity < eRarity.R)
		{
			return "F1_N_ICON" + (_sizeX80 ? 2 : 1);
		}
		if (_rarity < eRarity.SR)
		{
			return "F1_R_ICON" + (_sizeX80 ? 2 : 1);
		}
		if (_rarity < eRarity.SSR)
		{
			return "F1_SR_ICON" + (_sizeX80 ? 2 : 1);
		}
		if (_rarity < eRarity.LGD)
		{
			return "F1_SSR_ICON" + (_sizeX80 ? 2 : 1);
		}
		return "F1_LGD_ICON" + (_sizeX80 ? 2 : 1);
	}

	/// <summary>
	/// Matches each rarity exactly rather than by tier, so P and PP get their own names. NONE,
	/// NONE2, EXTRA and undefined values return null.
	/// </summary>
	public static string GetSlotItemBGName(eRarity _rarity, bool _sizeX80)
	{
		switch (_rarity)
		{
		case eRarity.N:
			return "BG_I_N_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.NP:
			return "BG_I_NP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.NPP:
			return "BG_I_NPP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.R:
			return "BG_I_R_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.RP:
			return "BG_I_RP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.RPP:
			return "BG_I_RPP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SR:
			return "BG_I_SR_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SRP:
			return "BG_I_SRP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SRPP:
			return "BG_I_SRPP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SSR:
			return "BG_I_SSR_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SSRP:
			return "BG_I_SSRP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SSRPP:
			return "BG_I_SSRPP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.LGD:
			return "BG_I_LGD_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.GOD:
			return "BG_I_GOD_ICON" + (_sizeX80 ? 2 : 1);
		default:
			return null;
		}
	}

	public static string GetSlotEquipBGName(eElement _element, eRarity _rarity, bool _sizeX80)
	{
		// The raw numeric value is only a default. Every defined element is overwritten below, so
		// only an out-of-range cast keeps its own number.
		string path = ((int)_element).ToString();
		switch (_element)
		{
		// NONE maps to "6", and FIRE through DARK map to "1" through "5".
		case eElement.NONE:
			path = "6";
			break;
		case eElement.FIRE:
			path = "1";
			break;
		case eElement.WATER:
			path = "2";
			break;
		case eElement.EARTH:
			path = "3";
			break;
		case eElement.LIGHT:
			path = "4";
			break;
		case eElement.DARK:
			path = "5";
			break;
		}
		// Only the step within a tier picks the suffix: a base tier gets _D, P gets _DP and PP
		// gets _DPP, while LGD and GOD both use _DPP. Example: WATER, SRP, true gives
		// "BG_2_DP_ICON2". NONE, NONE2 and EXTRA return null.
		switch (_rarity)
		{
		case eRarity.N:
			return "BG_" + path + "_D_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.NP:
			return "BG_" + path + "_DP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.NPP:
			return "BG_" + path + "_DPP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.R:
			return "BG_" + path + "_D_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.RP:
			return "BG_" + path + "_DP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.RPP:
			return "BG_" + path + "_DPP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SR:
			return "BG_" + path + "_D_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SRP:
			return "BG_" + path + "_DP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SRPP:
			return "BG_" + path + "_DPP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SSR:
			return "BG_" + path + "_D_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SSRP:
			return "BG_" + path + "_DP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.SSRPP:
			return "BG_" + path + "_DPP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.LGD:
			return "BG_" + path + "_DPP_ICON" + (_sizeX80 ? 2 : 1);
		case eRarity.GOD:
			return "BG_" + path + "_DPP_ICON" + (_sizeX80 ? 2 : 1);
		default:
			return null;
		}
	}
}
