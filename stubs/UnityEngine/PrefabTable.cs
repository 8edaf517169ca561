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
			{ "CHARACTER", "SYUserScript" },
			// monster_list resource_id -> the monster's battle script
			{ "SLIME", "SYMonsterScript" },
			{ "WOLF", "SYMonsterScript" },
			{ "OGRE", "SYMonsterScript" },
			// the smithy screen of the current menu (PopupMenuUI_1) is the _1 version
			{ "SmithyUI", "SmithyUI_1" },
			// the world map's daily mission tip, whose tap opens the daily list
			{ "PopupTutorial_Ex_07", "PopupTutorial_Ex7" },
			{ "Character_Element", "Character_Element_Script" },
			{ "tk2dNumerFontdata", "tk2dFontData" },
			{ "sprite_Damage", "tk2dSprite" },
			{ "ItemButtonItemlInfo", "ItemButtonItemInfo" },
			// popup backdrops: a sprite on a panel of its own
			{ "sprite_black", "UIPanel" },
			{ "PopupMainBlurBG", "UIPanel" },
			{ "PopupShopBlurBG", "UIPanel" },
			{ "PopupGuildBlurBG", "UIPanel" },
		};

		// class (or a base class) or asset name -> the component its objects always carry beside it: every layer is an
		// NGUI panel.
		internal static readonly Dictionary<string, string> With = new Dictionary<string, string>
		{
			{ "SYLayer", "UIPanel" },
			// the black backdrop's sprite, whose colour the effects set
			{ "sprite_black", "UISprite" },
			// scroll rows and world map buttons are tapped through their collider, whose size lays them out
			{ "ScrollUIItem", "BoxCollider" },
			{ "ItemMissionButton", "BoxCollider" },
			// battle characters move (dash, return, shake) through an SYObjectMove on them and on their skeleton
			{ "SYCharacterScript", "SYObjectMove" },
			{ "SkeletonAnimation", "SYObjectMove" },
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

		// "Class.field" -> how many elements that serialized list or array holds in the prefab.
		internal static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
		{
			{ "PopupLoginBonusUI.dayUIInfoList", 31 },
			{ "PopupArenaEnterUI.spriteCharaList", 10 },
			{ "PopupArenaEnterUI_1.spriteCharaList", 10 },
			{ "Arena_Ready.playerInfoList", 10 },
			{ "Arena_Ready_2.playerInfoList", 10 },
			{ "PopupLibratBounusUI.spriteAtkrangeList", 7 },
			{ "MissionWorldMap.missionButtonList", 5 },
			{ "MissionWorldMap.spriteRoadList", 4 },
			{ "MissionWorldMap.spriteEffectList", 4 },
			{ "MissionEnterCheckUI.characterInfoList", 5 },
			{ "MissionEnterCheckUI_tk2d.tranList", 5 },
			{ "MissionEnterCheckUI.consumeItemInfoList", 4 },
			{ "GameBG.m_BackGround_Near_List", 2 },
			{ "GameBG.m_BackGround_Second_List", 2 },
			{ "GameBG.m_BackGround_Follow_List", 2 },
			{ "BattleResultUI.characterInfoList", 5 },
			{ "BattleResultUI_tk2d.tranList", 5 },
			{ "PopupBattleResultItemUI.restlutrSlotList", 5 },
		};
	}
}
