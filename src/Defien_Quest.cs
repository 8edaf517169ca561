/*
 * Turns quest data strings into enum values for quest category, quest type and reward type. Each
 * parser compares the input with each member's name in turn through Define.StringCheck and returns
 * the first exact match, falling back to None. Text is recognised only when it spells a member
 * name exactly, in the same case.
 */
using UnityEngine;
using SimpleJSON;


public class Defien_Quest
{
	/// <summary>
	/// None comes first, so it is the default value (0) and also the result for any unrecognised
	/// category.
	/// </summary>
	public enum eCategory
	{
		None,
		DAILY,
		SPECIAL,
	}

	/// <summary>
	/// The member names double as the accepted input strings, so renaming a member changes which
	/// text GetQuserTpye accepts.
	/// </summary>
	public enum eQuserTpye
	{
		None,
		MISSION_CLEAR,
		GACHA,
		BUY_ITEM,
		RAID_ASSIST,    // 공격대 지원
		PVP_WIN,
		DAILY_LOGIN,
		AREA_CLEAR,
		CHAR_LEVEL,
		JOB_MASTER,
		MAKE_FRIEND,
		GET_BOSS,    // 드볼획득
		CHANGE_WEAPON,
		CHANGE_ARMOR,
		EVOLUTION,
		ITEM_GACHA,
		MAKE_ITEM,
		P_SKILL_ENCHANT,    // 패시브 스킬 인챈트
		FRIEND_ASSIST,      // 친구 도움
		JOIN_CLAN,
		JOIN_BATTLE_ARENA,  // 투기장
		PVP,
		ENCHANT,             // 인챈트에 성안하였다.
	}

	public enum eRewardType
	{
		None,
		GOLD,
		POINT,
		CASH,
		WEAPON,
		ITEM,
	}


	/// <summary>
	/// "DAILY" gives DAILY but "daily" gives None, because the comparison is case-sensitive; a null
	/// argument throws inside StringCheck instead of returning None.
	/// </summary>
	public static eCategory GetCategory( string _category )
	{
		if ( Define.StringCheck( _category, eCategory.DAILY.ToString() ) ) {
			return eCategory.DAILY;
		} else if ( Define.StringCheck( _category, eCategory.SPECIAL.ToString() ) ) {
			return eCategory.SPECIAL;
		}

		return eCategory.None;
	}

	/// <summary>
	/// Matches are exact, so "PVP_WIN" returns PVP_WIN and never PVP, even though PVP is also
	/// checked; a new enum member needs its own branch here or it parses as None.
	/// </summary>
	public static eQuserTpye GetQuserTpye( string _quserTpye )
	{
		if ( Define.StringCheck( _quserTpye, eQuserTpye.MISSION_CLEAR.ToString() ) ) {
			return eQuserTpye.MISSION_CLEAR;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.GACHA.ToString() ) ) {
			return eQuserTpye.GACHA;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.BUY_ITEM.ToString() ) ) {
			return eQuserTpye.BUY_ITEM;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.RAID_ASSIST.ToString() ) ) {
			return eQuserTpye.RAID_ASSIST;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.PVP_WIN.ToString() ) ) {
			return eQuserTpye.PVP_WIN;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.DAILY_LOGIN.ToString() ) ) {
			return eQuserTpye.DAILY_LOGIN;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.AREA_CLEAR.ToString() ) ) {
			return eQuserTpye.AREA_CLEAR;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.CHAR_LEVEL.ToString() ) ) {
			return eQuserTpye.CHAR_LEVEL;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.JOB_MASTER.ToString() ) ) {
			return eQuserTpye.JOB_MASTER;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.MAKE_FRIEND.ToString() ) ) {
			return eQuserTpye.MAKE_FRIEND;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.GET_BOSS.ToString() ) ) {
			return eQuserTpye.GET_BOSS;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.CHANGE_WEAPON.ToString() ) ) {
			return eQuserTpye.CHANGE_WEAPON;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.CHANGE_ARMOR.ToString() ) ) {
			return eQuserTpye.CHANGE_ARMOR;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.EVOLUTION.ToString() ) ) {
			return eQuserTpye.EVOLUTION;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.ITEM_GACHA.ToString() ) ) {
			return eQuserTpye.ITEM_GACHA;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.MAKE_ITEM.ToString() ) ) {
			return eQuserTpye.MAKE_ITEM;
		} else if ( Define.StringCheck( _quserTpye, eQuserTpye.P_SKILL_ENCHANT.ToString() ) ) {
			return eQuserTpye.P_SKILL_ENCHANT;
		} else if(Define.StringCheck(_quserTpye, eQuserTpye.FRIEND_ASSIST.ToString()))
		{
			return eQuserTpye.FRIEND_ASSIST;
		} else if(Define.StringCheck(_quserTpye, eQuserTpye.JOIN_CLAN.ToString()))
		{
			return eQuserTpye.JOIN_CLAN;
		}
		else if (Define.StringCheck(_quserTpye, eQuserTpye.JOIN_BATTLE_ARENA.ToString()))
		{
			return eQuserTpye.JOIN_BATTLE_ARENA;
		} else if(Define.StringCheck(_quserTpye, eQuserTpye.PVP.ToString()))
		{
			return eQuserTpye.PVP;
		} else if(Define.StringCheck(_quserTpye, eQuserTpye.ENCHANT.ToString()))
		{
			return eQuserTpye.ENCHANT;
		}

		return eQuserTpye.None;
	}

	/// <summary>
	/// Same pattern for rewards: "CASH" gives CASH, while the text "None" or any unknown value
	/// falls through to None.
	/// </summary>
	public static eRewardType GetRewardTpye( string _rewardTpye )
	{
		if ( Define.StringCheck( _rewardTpye, eRewardType.GOLD.ToString() ) ) {
			return eRewardType.GOLD;
		} else if ( Define.StringCheck( _rewardTpye, eRewardType.POINT.ToString() ) ) {
			return eRewardType.POINT;
		} else if ( Define.StringCheck( _rewardTpye, eRewardType.CASH.ToString() ) ) {
			return eRewardType.CASH;
		} else if ( Define.StringCheck( _rewardTpye, eRewardType.WEAPON.ToString() ) ) {
			return eRewardType.WEAPON;
		} else if ( Define.StringCheck( _rewardTpye, eRewardType.ITEM.ToString() ) ) {
			return eRewardType.ITEM;
		}

		return eRewardType.None;
	}

}
