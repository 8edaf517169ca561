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
			{ "tk2dNumerFontdata", "tk2dFontData" },
			// one digit of a battle damage number
			{ "sprite_Damage", "tk2dSprite" },
			// popup backdrops: a sprite on a panel of its own
			{ "sprite_black", "UIPanel" },
			{ "PopupMainBlurBG", "UIPanel" },
			{ "PopupShopBlurBG", "UIPanel" },
			{ "PopupGuildBlurBG", "UIPanel" },
			// a page of the serial screen's banner scroll
			{ "ItemBanner", "ItemSerialBannerList" },
			// the arena ready screen's character pages
			{ "Arena_Ready_tk2d", "SYLayer_Chara_tk2d" },
		};

		// class (or a base class) -> the component its objects always carry beside it: every layer is an NGUI panel.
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
			// the arena ready screen: three characters a page
			{ "ItemCharacterInfoList.charaList", 3 },
			{ "ItemCharacterInfoList_tk2d.objList", 3 },
			{ "ItemCharacterInfoList_tk2d.characterList", 3 },
			// the arena: five players a team; the map's start points and its three lanes of 15, 6 and 10 points
			{ "Arena_Loading.RedPlayerInfoList", 5 },
			{ "Arena_Loading.BluePlayerInfoList", 5 },
			{ "Arena_MainUI_2.playerInfoList", 4 },
			{ "Arena_MainUI_tk2d_1.textureAllyList", 4 },
			{ "Arena_MainUI_tk2d_1.textureEnemyList", 5 },
			{ "Arena_MainUI_2.btuuonStartList", 2 },
			{ "Arena_MainUI_2.btuuonTopPointList", 15 },
			{ "Arena_MainUI_tk2d_1.sptireTopPointList", 15 },
			{ "Arena_MainUI_2.btuuonMiddlePointList", 6 },
			{ "Arena_MainUI_tk2d_1.sptireMiddlePointList", 6 },
			{ "Arena_MainUI_2.btuuonBottomPointList", 10 },
			{ "Arena_MainUI_tk2d_1.sptireBottomPointList", 10 },
			{ "PopupArenaCloseResultUI.playerInfo1List", 5 },
			{ "PopupArenaCloseResultUI.playerInfo2List", 5 },
		};

		// "Class.field" of a number -> the value the prefab sets in the inspector.
		internal static readonly Dictionary<string, float> Numbers = new Dictionary<string, float>
		{
			// the row size of the scroll lists (the pvp opponents, ranking and reward lists)
			{ "ScrollableAreaUIInfo.scrollItemWidth", 200 },
			{ "ScrollableAreaUIInfo.scrollItemHeight", 100 },
		};
	}
}
