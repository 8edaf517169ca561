// Stand-in for the prefab files of the game's project: asset names whose component class has another name.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PrefabTable
	{
		// asset name (last path segment) -> class name. Without an entry the class is the one named like the asset,
		// or, if none is, the one named like the asset without its trailing "_<digits>" parts.
		internal static readonly Dictionary<string, string> Classes = new Dictionary<string, string>
		{
			{ "PopupSellItemUI_2", "PopupSellItemUI" },
			{ "LogoUI", "EffectLogo" },
			{ "ResultUI_Jobtk2d", "BattleResultUI_tk2d" },
			{ "PVP_RESULT", "s_PVP_RESULT" },
			{ "PVP_MAIN_ITEM", "s_PVP_MAIN_ITEM" },
			{ "PVP_RANKING_POPUP", "s_PVP_RANKING_POPUP" },
			{ "PVP_RANKING_POPUP_ITEM", "s_PVP_RANKING_POPUP_ITEM" },
			{ "PVP_RANK_BONUS_POPUP", "s_PVP_RANK_BONUS_POPUP" },
			{ "PVP_RANK_BONUS_POPUP_ITEM", "s_PVP_RANK_BONUS_POPUP_ITEM" },
			{ "PVP_RESULT_BONUS_POPUP", "s_PVP_RESULT_BONUS_POPUP" },
			{ "PVP_RESULT_BONUS_POPUP_ITEM", "s_PVP_RESULT_BONUS_POPUP_ITEM" },
			{ "CHARACTER", "SYUserScript" },
			// the smithy screen of the current menu (PopupMenuUI_1) is the _1 version
			{ "SmithyUI", "SmithyUI_1" },
			// the mock battle screen of the current menu is the v2 one (pvp_v2_info); PvpUI is the old one
			{ "PvpUI", "s_PVP_MAIN" },
			{ "Character_Element", "Character_Element_Script" },
			{ "sprite_Damage", "tk2dSprite" },
			// spine_monster prefabs are named after the monster id
			{ "MON0001", "SYMonsterScript" },
			{ "MON0002", "SYMonsterScript" },
			// the gift box's "received" effect is an animation on a plain layer, with no script of its own
			{ "EffectGiftreceive", "SYLayer" },
			{ "tk2dNumerFontdata", "tk2dFontData" },
			// popup backdrops: a sprite on a panel of its own
			{ "sprite_black", "UIPanel" },
			{ "PopupMainBlurBG", "UIPanel" },
			{ "PopupShopBlurBG", "UIPanel" },
			{ "PopupGuildBlurBG", "UIPanel" },
			// a page of the serial screen's banner scroll
			{ "ItemBanner", "ItemSerialBannerList" },
			// monster_list resource_id -> the monster's battle script
			{ "SLIME", "SYMonsterScript" },
			{ "WOLF", "SYMonsterScript" },
			{ "OGRE", "SYMonsterScript" },
			// the world map's daily mission tip, whose tap opens the daily list
			{ "PopupTutorial_Ex_07", "PopupTutorial_Ex7" },
			{ "ItemButtonItemlInfo", "ItemButtonItemInfo" },
		};

		// class (or a base class) -> the component its objects always carry beside it: every layer is an NGUI panel;
		// also an asset name, or "Class.field", -> a further component of that prefab or of that field's object.
		internal static readonly Dictionary<string, string> With = new Dictionary<string, string>
		{
			{ "SYLayer", "UIPanel" },
			// a scroll page: ScrollUI.AddDragItem sizes it by its collider
			{ "ItemSerialBannerList", "BoxCollider" },
			// a texture sprite is a tk2d sprite, drawn by the mesh renderer every tk2d sprite requires
			{ "tk2dSpriteFromTexture", "tk2dSprite" },
			{ "tk2dBaseSprite", "MeshRenderer" },
			// a battle character and its body (shaken when hit) move by the SYObjectMove beside them
			{ "SYCharacterScript", "SYObjectMove" },
			{ "SkeletonAnimation", "SYObjectMove" },
			// scroll list and map items are tapped and laid out through their collider
			{ "ScrollUIItem", "BoxCollider" },
			{ "ScrollMapItem", "BoxCollider" },
			{ "sprite_black", "UISprite" },
			// a battle character moves by its own mover
			{ "SYCharacterScript.m_character", "SYObjectMove" },
			{ "ItemRaidLevelUpUI", "UIPanel" },
			// the raid intro's scrolling bands are textured quads
			{ "EffectRaidInfo_tk2d.tranUp", "MeshRenderer" },
			{ "EffectRaidInfo_tk2d.tranDown", "MeshRenderer" },
			{ "ItemMissionButton", "BoxCollider" },
			// the tutorial battle's screen raises its taught buttons through the SYTutorialUI beside it
			{ "TutorialUI", "SYTutorialUI" },
		};

		// "Class.field" of component or GameObject type that the prefab leaves empty (the code fills it when needed).
		internal static readonly HashSet<string> Empty = new HashSet<string>
		{
			"SYPopupManager.spriteBlack",
		};

		// "Class.field" of an input or slider -> the method of that class its onChange list calls (set in the inspector).
		internal static readonly Dictionary<string, string> OnChange = new Dictionary<string, string>
		{
			{ "CharacterSelectUI.inputName", "OnInputChange" },
			{ "PopupChangeMachinesCodeInpuntUI.inputCode", "OnInputChange" },
			{ "PopupOptionUI.sliderBgm", "OnValueChangeBGM" },
			{ "PopupOptionUI.sliderEffect", "OnValueChangeEFFECT" },
		};

		// "Class.field.member" -> the value the prefab gives a plain member (number, enum) of the component in Class.field.
		internal static readonly Dictionary<string, object> Values = new Dictionary<string, object>
		{
			// the raid list scrolls down, one row each 120 units
			{ "RaidListUI_1.scrollUI.dragDir", eScrolUIDragDir.Vertical },
			{ "RaidListUI_1.scrollUI.scrollItemHeight", 120f },
		};

		// "Class.field" -> how many elements that serialized list or array holds in the prefab.
		internal static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
		{
			{ "PopupLoginBonusUI.dayUIInfoList", 31 },
			{ "PopupArenaEnterUI.spriteCharaList", 10 },
			{ "PopupArenaEnterUI_1.spriteCharaList", 10 },
			{ "Arena_Ready.playerInfoList", 10 },
			{ "Arena_Ready_2.playerInfoList", 10 },
			{ "PopupLibratBounusUI.spriteAtkrangeList", 7 },
			{ "ItemSerialBannerList.serialBannerList", 2 },
			{ "CharacterSelectUI.characterSelectInfo", 4 },
			// the job result screen after a pvp battle: one slot per party member
			{ "ResultUI_Job.characterInfoList", 5 },
			{ "BattleResultUI_tk2d.tranList", 5 },
			// the formation screen: the 4x3 grid of places, and six characters a page in its list
			{ "MainUI_Position.dragUISlotList", 12 },
			{ "MainUI_Position_tk2d.dragUISlotList", 12 },
			{ "ItemSlotCharacterList.slotCharaList", 6 },
			{ "ItemSlotCharacterList_tk2d.tranCharaLsit", 6 },
			{ "MissionWorldMap.missionButtonList", 10 },
			{ "MissionWorldMap.spriteRoadList", 9 },
			{ "MissionWorldMap.spriteEffectList", 10 },
			// inventory grid rows: five slots each; five quick slots for mounted consumables
			{ "ItemEquipSlotList.itemList", 5 },
			{ "ItemItemSlotList.itemList", 5 },
			{ "ItemDbeastSlotList.dbeastList", 5 },
			{ "InvenItemInfo.consumeItemList", 5 },
			{ "PopupEquipInfoUI.spriteAtkrangeList", 7 },
			// attack, defence, HP, STR, VIT, INT, MND, DEX, SPD
			{ "PopupJobInfoUI.jobStatus", 9 },
			{ "ItemBossInfoUIList.bossInfoUIList", 4 },
			{ "EffectRaidInfo.tranRaidInfoList", 4 },
			{ "GP_Effect.m_MoveEndPositions", 1 },
			{ "ItemCharacterInfo_JobLevel.skillInfoUIList", 5 },
			{ "EffectRaidInfo.raidInfoStartPos", 4 },
			{ "EffectRaidInfo.raidInfoTargePos", 4 },
			{ "MissionEnterCheckUI.characterInfoList", 5 },
			{ "MissionEnterCheckUI_tk2d.tranList", 5 },
			{ "MissionEnterCheckUI.consumeItemInfoList", 4 },
			{ "GameBG.m_BackGround_Near_List", 2 },
			{ "GameBG.m_BackGround_Second_List", 2 },
			{ "GameBG.m_BackGround_Follow_List", 2 },
			{ "BattleResultUI.characterInfoList", 5 },
			{ "PopupBattleResultItemUI.restlutrSlotList", 5 },
		};

		// "Class.field" of a number -> the value the prefab sets in the inspector.
		internal static readonly Dictionary<string, float> Numbers = new Dictionary<string, float>
		{
			// the row stride of the scroll lists (0 would leave every list without rows)
			{ "ScrollableAreaUIInfo.scrollItemWidth", 200 },
			{ "ScrollableAreaUIInfo.scrollItemHeight", 100 },
		};

		// "Class.field" of string type -> the text the inspector holds (without an entry: "").
		// A monster's animation names are set on its prefab; a user character's are set by the code from its job and weapon.
		internal static readonly Dictionary<string, string> Strings = new Dictionary<string, string>
		{
			{ "SYCharacterScript.m_Animation_IDLE", "IDLE" },
			{ "SYCharacterScript.m_Animation_DAMAGE", "DAMAGE" },
			{ "SYCharacterScript.m_Animation_ATTACK", "ATTACK" },
			{ "SYCharacterScript.m_Animation_A_SKILL", "A_SKILL" },
			{ "SYCharacterScript.m_Animation_M_SKILL", "M_SKILL" },
			{ "SYCharacterScript.m_Animation_DASH", "DASH" },
			{ "SYCharacterScript.m_Animation_RUN", "RUN" },
			{ "SYCharacterScript.m_Animation_DIE", "DEAD" },
			{ "SYCharacterScript.m_Animation_WIN", "VICTORY" },
			{ "SYCharacterScript.m_Animation_GUARD", "GUARD" },
			{ "SYCharacterScript.m_Animation_PINCH", "PINCH" },
			{ "SYCharacterScript.m_Animation_BACKSTEP", "BACKSTEP" },
		};

		// "Class.field" of AnimationCurve type -> the curve the inspector holds (without an entry: an empty curve)
		internal static readonly Dictionary<string, AnimationCurve> Curves = new Dictionary<string, AnimationCurve>
		{
			{ "SYObjectMove.Curve", AnimationCurve.Linear(0f, 0f, 1f, 1f) },
		};

		// classes whose component the prefabs hold disabled, so it does not run on its own (the code enables it to run)
		internal static readonly HashSet<string> Disabled = new HashSet<string>
		{
			"SYObjectMove",
		};
	}
}
