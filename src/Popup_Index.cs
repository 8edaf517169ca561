/*
 * Popup identifiers grouped by heading (mission, smithy, etc, item, tutorial, arena, web, PVP),
 * with None fixed at 0 and each later member numbered implicitly by position. Since values follow
 * declaration order, any insertion or reordering changes the numbers of everything below it, so
 * integer values saved elsewhere would then name different popups.
 */
using UnityEngine;

public enum Popup_Index
{
	None = 0,

	//--------------------------------------------
	//	Mission
	//--------------------------------------------
	Mission_Result,
	Mission_List,
	Mission_GiveUp,
	Mission_Stop,
	Mission_EnterCheck,
	Mission_SkillInfo,
	Mission_ItemInfo,
	Mission_Revive,
	Mission_RewardItem,
	/// <summary>
	/// Error and the Main_ members sit under the Mission heading and continue its numbering: Error
	/// is 10 and Main_Job is 13.
	/// </summary>
	Error,
	Main_Equip,
	Main_Sort,
	Main_Job,

	//--------------------------------------------
	//	Smithy
	//--------------------------------------------
	Smithy_Gacha,
	Smithy_EquipGachaReslt,
	Smithy_EquipEnchant,
	Smithy_EquipEnchantResult,
	Smithy_AlchemyRandom,
	Smithy_ItemGachaReslt,
	Smithy_SellItem,
	Smithy_EquipEvolve,
	Smithy_EquipEvolveResult,
	Smithy_ExchangeCreat,
	Smithy_ExchangeResult,
	Smithy_Library,
	Smithy_LibratBounus,
	Smithy_JobEnchant,
	Smithy_JobEnchantResult,
	Smithy_SkillEnchant,
	Smithy_SkillEnchantResult,

	//--------------------------------------------
	//	Etc
	//--------------------------------------------
	Etc_Menu,
	Etc_Option,
	Etc_ErrorGift,
	Etc_Common,
	Etc_Campeign,
	LoginBonus,

	/// <summary>
	/// The Guild_ members follow under the Etc heading with no heading of their own;
	/// Guild_InputName takes 37.
	/// </summary>
	Guild_InputName,
	Guild_Windows,
	Guild_Sort,
	Guild_Help,

	//--------------------------------------------
	// Item
	//--------------------------------------------
	SellItemCount,
	GameExit,
	
	//--------------------------------------------
	// Tutorial
	//--------------------------------------------	
	TutorialEquipGacha,
	
	Tutorial_Elementmap,
	Tutorial_Weapon,
	Tutorial_Ex1,
	Tutorial_Ex2,
	Tutorial_Ex3,
	Tutorial_Ex4,
	Tutorial_Ex5,
	Tutorial_Ex6,
	Tutorial_Ex7,

	ArenaEnter ,
	ArenaOugi ,
	ArenaChat ,
	ArenaResult1 ,
	ArenaResult2 ,
	
	// web
	PopupWeb,
	ChangeMachines,
	ChangeMachinesCode,
	ChangeMachinesCodeInpunt,
	ChangeMachinesError,
	AddDbeast,
	APBPErrorUI,
	BuyCash,
	TermsUI,
	PopupAddMountItemUI,
	PopupFriendsSortUI,
	PopupMessageUI,
	PopupEventMissionRewardItem,
	PopupEventBuy,

	PopupPVPDailyReward,
	PopupPVPGradeReward,
	PopupPVPRankInfo,

	/// <summary>
	/// ArenaMatch is last, so a member added after it leaves existing values unchanged, while one
	/// inserted above shifts them.
	/// </summary>
	ArenaMatch,
}
