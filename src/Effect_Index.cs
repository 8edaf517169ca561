/*
 * Effect identifiers grouped under battle, raid, smithy, PVP and common headings, with None fixed
 * at 0 and every later member numbered implicitly by its position. Because the numbers follow
 * declaration order, inserting or reordering a member shifts the value of each member after it, so
 * any stored integer would then map to a different effect.
 */
using UnityEngine;

public enum Effect_Index
{
	None = 0,

//------------------------------------------------
//	Battle
//------------------------------------------------
	Battle_Lose,
	/// <summary>
	/// Battle_Lose, just above, takes 1 after None, so this member is 2.
	/// </summary>
	Battle_MissionTitle,
	Battle_State,
	Battle_Start,
	Battle_Win,
	BossEncounter,

//------------------------------------------------
//	Raid
//------------------------------------------------
	Raid,
	Raid_Failure,
	Riad_RaidRescueRequest,
	Raid_Win,
	Raid_BossKill,

//------------------------------------------------
//	Smity
//------------------------------------------------
	Smithy_EquipGacha,
	Smithy_GachaItem,
	Smithy_EquipEnchant,
	Smithy_EquipEvolve,
	Smithy_Exchange,
	Smithy_JobEnchant,
	Smithy_EnchantEquipSkill,

//------------------------------------------------
//	PVP
//------------------------------------------------
	PVP_Result,
	PVP_Win,
	PVP_Lose,

//------------------------------------------------
//	Common
//------------------------------------------------
	EffectBlack,
	EffectWhite,
	DbaestOpen,
	EffectGiftreceive,
	EffectCommonMessage,
}
