/*
 * Turns game identifiers into sprite names, localized text or loaded textures. The identifiers are
 * beast, item, equipment, job, character and monster ids, quest, skill and equipment type codes,
 * and rarity and element enums. String-returning methods give a name for the caller to resolve.
 * Texture-returning methods build an asset name and pass it, with a group name such as "icon_item"
 * or "icon_head", to SYResourceManager.loadAssetTexture. The _x80 and _x250 wrappers only fix the
 * eIconSize argument, and the size becomes a digit in the asset name. No state is kept, so calls
 * can come in any order.
 */
using UnityEngine;

public class DefineIcon
{
	public static Texture GetdbeastIcon_x80(string _Id)
	{
		return GetdbeastIcon(_Id, DefineIcon.eIconSize.X80);
	}

	public static Texture GetdbeastIcon_x250(string _Id)
	{
		return GetdbeastIcon(_Id, DefineIcon.eIconSize.X250);
	}

	/// <summary>
	/// The size becomes a digit after "_ICON": X250 gives "1", and every other value, None
	/// included, gives "2". For example ("D001", X80) loads "D001_ICON2" from "icon_dbeast".
	/// </summary>
	public static Texture GetdbeastIcon(string _Id, DefineIcon.eIconSize _iconSize)
	{
		return SYResourceManager.loadAssetTexture( "icon_dbeast",  _Id + "_ICON" + (_iconSize == DefineIcon.eIconSize.X250 ? "1" : "2"));
	}

	/// <summary>
	/// Uses the same group as the icons but the "_IMG" suffix with no size digit, so ("D001") loads
	/// "D001_IMG".
	/// </summary>
	public static Texture GetdbeastImg(string _Id)
	{
		 return SYResourceManager.loadAssetTexture( "icon_dbeast",  _Id + "_IMG"); 
	}

	/// <summary>
	/// Several types share one icon; GACHA, ENCHANT, EVOLUTION and the CHANGE_ types all give
	/// "icon_quest_03". Matching is exact and case-sensitive, and any unlisted code, or null,
	/// reaches the final return null, so callers must handle a missing icon.
	/// </summary>
	public static string GetQuestIcon(string _type)
	{
		switch (_type)
		{
			case "MISSION_CLEAR":

		return "icon_quest_01";
			
			case "GACHA":

		return "icon_quest_03";
			
			case "BUY_ITEM":

		return "icon_quest_05";
			
			case "ENCHANT":

		return "icon_quest_03";
			
			case "RAID_ASSIST":

		return "icon_quest_07";
			
			case "PVP":

		return "icon_quest_08";
			
			case "PVP_WIN":

		return "icon_quest_08";
			
			case "DAILY_LOGIN":

		return "icon_quest_01";
			
			case "AREA_CLEAR":

		return "icon_quest_01";
			
			case "CHAR_LEVEL":

		return "icon_quest_04";
			
			case "JOB_MASTER":

		return "icon_quest_04";
			
			case "MAKE_FRIEND":

		return "icon_quest_09";
			
			case "GET_BOSS":

		return "icon_quest_07";
			
			case "CHANGE_WEAPON":

		return "icon_quest_03";
			
			case "CHANGE_ARMOR":

		return "icon_quest_03";
			
			case "EVOLUTION":

		return "icon_quest_03";
			
			case "ITEM_GACHA":

		return "icon_quest_05";
			
			case "MAKE_ITEM":

		return "icon_quest_05";
			
			case "P_SKILL_ENCHANT":

		return "icon_quest_03";
			
			case "FRIEND_ASSIST":

		return "icon_quest_09";
			
			case "JOIN_CLAN":

		return "icon_quest_10";

		case "JOIN_BATTLE_ARENA":

			return "icon_quest_10";
		}
		return null;
	}

	/// <summary>
	/// Builds a head-icon name without loading it. The "DRK" job wins over any character id, then
	/// "CHARA0007" gives "CHARA0007_BSP" whatever the job. Every other pair joins id, underscore
	/// and job, so ("CHARA0001", "FTR") gives "CHARA0001_FTR". A null _job throws because Equals is
	/// called on it, and a null _charaId throws unless the job is "DRK".
	/// </summary>
	public static string GetCharaHeadIcon(string _charaId, string _job)
	{
		if (_job.Equals("DRK"))
		{
			return "DRK";
		}
		else
		{
			if (_charaId.Equals("CHARA0007"))
			{
				return "CHARA0007_BSP";
			}
			else
			{
				return _charaId+ "_" + _job;
			}
		}
	}

	/// <summary>
	/// Appends "-ICON" with a hyphen, unlike the underscore suffixes used for characters.
	/// </summary>
	public static Texture GetMonsterHeadIcon(string _monsterIcon)
	{
		 return SYResourceManager.loadAssetTexture( "icon_head",  _monsterIcon + "-ICON"); 
	}

	/// <summary>
	/// Same branch order as GetCharaHeadIcon, but it loads from "icon_head" and uses the "_CLR"
	/// suffix for "CHARA0007" rather than "_BSP". The name from GetCharaHeadIcon and the texture
	/// loaded here can therefore differ for that character. The "DRK" case loads the bare job code.
	/// </summary>
	public static Texture GetCharacterHeadIcon(string _charaId, string _job)
	{
		if (_job.Equals("DRK"))
		{
			return SYResourceManager.loadAssetTexture("icon_head", _job);
		}
		else
		{
			if (_charaId.Equals("CHARA0007"))
			{

				return SYResourceManager.loadAssetTexture("icon_head", _charaId + "_CLR");
			}
			else
			{
				return SYResourceManager.loadAssetTexture("icon_head", _charaId + "_" + _job);
			}
		}
	}

	/// <summary>
	/// The letter after "icon_" puts all the weapon types under "r", while SHIELD, ARMOR, ACCESSORY
	/// and HELMET each get their own letter. Unknown codes or null return null.
	/// </summary>
	public static string GetEquipTypeIcon(string _type)
	{
		switch (_type)
		{
			case "1SWORD":

		return "icon_r_01";
			
			case "SHIELD":

		return "icon_b_01";
			
			case "DAGGER":

		return "icon_r_03";
			
			case "2SWORD":

		return "icon_r_02";
			
			case "AXE":

		return "icon_r_05";
			
			case "STAFF":

		return "icon_r_07";
			
			case "SPEAR":

		return "icon_r_04";
			
			case "BOW":

		return "icon_r_06";
			
			case "ARMOR":

		return "icon_g_01";
			
			case "ACCESSORY":

		return "icon_p_01";
			
			case "HELMET":

		return "icon_y_01";
		}
		return null;
	}

	/// <summary>
	/// Unlike the other string lookups this never returns null. The default branch, which a null or
	/// unknown type also reaches, gives "skillicon_07", the same name most listed cases return
	/// explicitly. Only the buff, debuff, poison and two damage types, plus those mapped to
	/// "skillicon_03", get other names.
	/// </summary>
	public static string GetSkillIcon(string _type)
	{
		switch (_type)
		{
			case "M_BUFF":
				return "skillicon_04";
			
			case "M_DEBUFF":

		return "skillicon_05";
			
			case "M_HEAL":

		return "skillicon_03";
			
			case "M_RECOVERY":

		return "skillicon_03";
			
			case "M_POISON":

		return "skillicon_06";
			
			case "M_UNPOISON":

		return "skillicon_03";
			
			case "P_DAMAGE":

		return "skillicon_01";
			
			case "M_DAMAGE":

		return "skillicon_02";

		case "P_MULTIPLE_DAMAGE":

			return "skillicon_07";
		case "P_ATTACK_AND_GUARD":
			
			return "skillicon_07";
		case "P_DOUBLE_ATTACK":
			
			return "skillicon_07";
		case "P_COUNTER_ATTACK":
			
			return "skillicon_07";
		case "M_DISPELL":
			
			return "skillicon_07";
		case "M_TURN_HEAL":
			
			return "skillicon_03";
		case "M_BARRIER":
			
			return "skillicon_07";
		case "M_SEAL_TURN":
			
			return "skillicon_07";
		case "M_SP_DAMAGE":
			
			return "skillicon_07";
		case "M_TENTION_DAMAGE":
			
			return "skillicon_07";
		case "MON_SUMMON":
		return "skillicon_07";
		case "MON_SACRIFICE":
		return "skillicon_07";
		case "MON_DEF_IGNORE":
		return "skillicon_07";
		case "MON_ELEMENT_CHANGE":
		return "skillicon_07";
		case "MON_SEAT_CHANGE":
		return "skillicon_07";
		case "MON_ELEMENT_BUFF":
		return "skillicon_07";
		
			default:
				return "skillicon_07";
		}
	}

	/// <summary>
	/// キャラ詳細での、攻撃と防御のテキスト
	/// </summary>
	public static string EquipStatusSprite(string _type)
	{
		// string.CompareTo compares using the current culture and returns 0 on a match; a null
		// _type throws here. ACCESSORY has no stat label, so callers get null.
		if(_type.CompareTo("ACCESSORY") == 0){
			return null;
		}
		if(_type.CompareTo("ARMOR") == 0){
			return "text_def";
		}		
		if(_type.CompareTo("HELMET") == 0){
			return "text_def";
		}		
		if(_type.CompareTo("SHIELD") == 0){
			return "text_def";
		}		
		// Any type not matched above, weapon types and unknown codes alike, falls back to the
		// attack label.
		return "text_atk";		
	}

	/// <summary>
	/// Each listed rarity returns "icon_" plus the enum member's name, so SRP gives "icon_SRP". A
	/// value outside these fourteen cases returns null.
	/// </summary>
	public static string GetRarityIcon(DefineItem.eRarity _rarity)
	{
		switch (_rarity)
		{
			case DefineItem.eRarity.N:

		return "icon_N";
			
			case DefineItem.eRarity.NP:

		return "icon_NP";
			
			case DefineItem.eRarity.NPP:

		return "icon_NPP";
			
			case DefineItem.eRarity.R:

		return "icon_R";
			
			case DefineItem.eRarity.RP:

		return "icon_RP";
			
			case DefineItem.eRarity.RPP:

		return "icon_RPP";
			
			case DefineItem.eRarity.SR:

		return "icon_SR";
			
			case DefineItem.eRarity.SRP:

		return "icon_SRP";
			
			case DefineItem.eRarity.SRPP:

		return "icon_SRPP";
			
			case DefineItem.eRarity.SSR:

		return "icon_SSR";
			
			case DefineItem.eRarity.SSRP:

		return "icon_SSRP";
			
			case DefineItem.eRarity.SSRPP:

		return "icon_SSRPP";
			
			case DefineItem.eRarity.LGD:

		return "icon_LGD";
			
			case DefineItem.eRarity.GOD:

		return "icon_GOD";
		}
		return null;
	}

	public static string GetElementIcon_S(DefineItem.eElement _element)
	{
		return GetElementIcon(_element, "_s");
	}

	public static string GetElementIcon_M(DefineItem.eElement _element)
	{
		return GetElementIcon(_element, "_m");
	}

	public static string GetElementIcon(DefineItem.eElement _element)
	{
		return GetElementIcon(_element, string.Empty);
	}

	/// <summary>
	/// Appends _iconSize verbatim to the base name: FIRE with "_s" gives "fire_2_s", and with
	/// string.Empty gives "fire_2". EARTH maps to the "tree_2" base and NONE to "no_4". A value
	/// outside the six cases returns null whatever the suffix.
	/// </summary>
	public static string GetElementIcon(DefineItem.eElement _element, string _iconSize)
	{
		switch (_element)
		{
			case DefineItem.eElement.NONE:

		return "no_4" + _iconSize;
			
			case DefineItem.eElement.FIRE:

		return "fire_2" + _iconSize;
			
			case DefineItem.eElement.WATER:

		return "water_2" + _iconSize;
			
			case DefineItem.eElement.EARTH:

		return "tree_2" + _iconSize;
			
			case DefineItem.eElement.LIGHT:

		return "light_2" + _iconSize;
			
			case DefineItem.eElement.DARK:

		return "dark_2" + _iconSize;
		}
		return null;
	}

	/// <summary>
	/// Loads _path unchanged from "icon_item", so the caller supplies the full asset name.
	/// </summary>
	public static Texture GetECTIconName(string _path)
	{
		return SYResourceManager.loadAssetTexture("icon_item", _path);
	}

	public static Texture GetItemIconName_x80(string _id)
	{
		return GetItemIconName(_id, DefineIcon.eIconSize.X80);
	}

	public static Texture GetItemIconName_x250(string _id)
	{
		return GetItemIconName(_id, DefineIcon.eIconSize.X250);
	}

	/// <summary>
	/// The size test runs the other way round from GetdbeastIcon: X80 gives "2", and every other
	/// size, None included, gives "1". For example ("I010", X250) loads "I010_ICON1".
	/// </summary>
	public static Texture GetItemIconName(string _id, DefineIcon.eIconSize _iconSize)
	{
		string path = _id + "_ICON" + (_iconSize == DefineIcon.eIconSize.X80 ? "2" : "1");
		return SYResourceManager.loadAssetTexture("icon_item", path);
	}

	public static Texture GetEquipIconName_x80(string _tpye, string _id, int _grade)
	{
		return GetEquipIconName(_tpye, _id, _grade, DefineIcon.eIconSize.X80);
	}

	public static Texture GetEquipIconName_x250(string _tpye, string _id, int _grade)
	{
		return GetEquipIconName(_tpye, _id, _grade, DefineIcon.eIconSize.X250);
	}

	/// <summary>
	/// Adds a grade suffix after the size digit, so ("1SWORD", "W001", 3, X80) loads "W001_ICON2_3"
	/// from "icon_weapon". Accessories ignore _grade and always use "_1", so ("ACCESSORY", "A001",
	/// 5, X250) loads "A001_ICON1_1". A null _tpye throws on CompareTo.
	/// </summary>
	public static Texture GetEquipIconName(string _tpye, string _id, int _grade, DefineIcon.eIconSize _iconSize)
	{
		string path = _id + "_ICON" + (_iconSize == DefineIcon.eIconSize.X80 ? "2" : "1") + "_" + (_tpye.CompareTo("ACCESSORY") != 0 ? _grade.ToString() : "1");
		return SYResourceManager.loadAssetTexture("icon_weapon", path);
	}

	/// <summary>
	/// Returns only the name, while the x250 variant below loads the texture from "icon_job"
	/// itself.
	/// </summary>
	public static string GetJobIconName_x80(string _jobId)
	{
		return GetJobIconName(_jobId, DefineIcon.eIconSize.X80);
	}

	public static Texture GetJobIconName_x250(string _jobId)
	{
		string path = GetJobIconName(_jobId, DefineIcon.eIconSize.X250);
		return SYResourceManager.loadAssetTexture("icon_job", path);
	}

	/// <summary>
	/// Each of the 27 job codes has a fixed three-digit index. The size digit is "2" for X80 and
	/// "1" otherwise, so ("KNT", X80) gives "JOB_ICON2_006" and ("KNT", X250) gives
	/// "JOB_ICON1_006". Unknown codes or null return null.
	/// </summary>
	public static string GetJobIconName(string _jobId, DefineIcon.eIconSize _size)
	{
		string result;
		switch (_jobId)
		{
			case "SDM":

		result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_001";
				return result;
			
			case "FTR":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_002";
				return result;
			
			case "LAC":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_003";
				return result;
			
			case "GLA":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_004";
				return result;
			
			case "BAT":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_005";
				return result;
			
			case "KNT":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_006";
				return result;
			
			case "THF":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_007";
				return result;
			
			case "RGU":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_008";
				return result;
			
			case "ASS":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_009";
				return result;
			
			case "PIR":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_010";
				return result;
			
			case "CTN":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_011";
				return result;
			
			case "ARC":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_012";
				return result;
			
			case "HNT":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_013";
				return result;
			
			case "SNP":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_014";
				return result;
			
			case "MGC":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_015";
				return result;
			
			case "WZD":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_016";
				return result;
			
			case "WRK":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_017";
				return result;
			
			case "CST":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_018";
				return result;
			
			case "NCM":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_019";
				return result;
			
			case "CLR":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_020";
				return result;
			
			case "BSP":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_021";
				return result;
			
			case "ACM":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_022";
				return result;
			
			case "CSD":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_023";
				return result;
			
			case "ABS":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_024";
				return result;
			
			case "SMN":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_025";
				return result;
			
			case "HLK":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_026";
				return result;
			
			case "DRK":
				result = "JOB_ICON" + ((_size != DefineIcon.eIconSize.X80) ? "1" : "2") + "_027";
				return result;
		}
		result = null;
		return result;
	}

	/// <summary>
	/// Covers the same 27 job codes in the same order as GetJobIconName, passing ids 110001 through
	/// 110027 to Define.GetSYServerText. An unknown code or null returns null without calling it.
	/// </summary>
	public static string GetJobName(string _jobId)
	{
		switch (_jobId)
		{
			case "SDM":

		return Define.GetSYServerText(110001);
			
			case "FTR":

		return Define.GetSYServerText(110002);
			
			case "LAC":

		return Define.GetSYServerText(110003);

		case "GLA":
		
			return Define.GetSYServerText(110004);
		case "BAT":
			
			return Define.GetSYServerText(110005);
		case "KNT":
			
			return Define.GetSYServerText(110006);
		case "THF":
			
			return Define.GetSYServerText(110007);
		case "RGU":
			
			return Define.GetSYServerText(110008);
		case "ASS":
			
			return Define.GetSYServerText(110009);
		case "PIR":
			
			return Define.GetSYServerText(110010);
		case "CTN":
			
			return Define.GetSYServerText(110011);
		case "ARC":
			
			return Define.GetSYServerText(110012);
		case "HNT":
			
			return Define.GetSYServerText(110013);
		case "SNP":
			
			return Define.GetSYServerText(110014);
		case "MGC":
			
			return Define.GetSYServerText(110015);
		case "WZD":
			
			return Define.GetSYServerText(110016);
		case "WRK":
			
			return Define.GetSYServerText(110017);
		case "CST":
			
			return Define.GetSYServerText(110018);
		case "NCM":
			
			return Define.GetSYServerText(110019);
		case "CLR":
			
			return Define.GetSYServerText(110020);
		case "BSP":
			
			return Define.GetSYServerText(110021);
		case "ACM":
			
			return Define.GetSYServerText(110022);
		case "CSD":
			
			return Define.GetSYServerText(110023);
		case "ABS":
			
			return Define.GetSYServerText(110024);
		case "SMN":
			
			return Define.GetSYServerText(110025);
		case "HLK":
			
			return Define.GetSYServerText(110026);
		case "DRK":
			
			return Define.GetSYServerText(110027);
		}
		return null;
	}

	/// <summary>
	/// None is the enum's default value and is never special-cased. It takes whichever branch a
	/// method's size test leaves for non-matching sizes.
	/// </summary>
	public enum eIconSize
	{
		None,
		X80,
		X250
	}
}
