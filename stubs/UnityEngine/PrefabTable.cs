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
			// the smithy screen of the current menu (PopupMenuUI_1) is the _1 version
			{ "SmithyUI", "SmithyUI_1" },
			{ "Character_Element", "Character_Element_Script" },
			{ "tk2dNumerFontdata", "tk2dFontData" },
			// popup backdrops: a sprite on a panel of its own
			{ "sprite_black", "UIPanel" },
			{ "PopupMainBlurBG", "UIPanel" },
			{ "PopupShopBlurBG", "UIPanel" },
			{ "PopupGuildBlurBG", "UIPanel" },
			// a page of the serial screen's banner scroll
			{ "ItemBanner", "ItemSerialBannerList" },
		};

		// class (or a base class) -> the component its objects always carry beside it: every layer is an NGUI panel.
		internal static readonly Dictionary<string, string> With = new Dictionary<string, string>
		{
			{ "SYLayer", "UIPanel" },
			// a scroll page: ScrollUI.AddDragItem sizes it by its collider
			{ "ItemSerialBannerList", "BoxCollider" },
			// every scroll row: ScrollUI.AddDragItem lays it out by its collider
			{ "ScrollUIItem", "BoxCollider" },
			// a texture sprite is a tk2d sprite, drawn by the mesh renderer every tk2d sprite requires
			{ "tk2dSpriteFromTexture", "tk2dSprite" },
			{ "tk2dBaseSprite", "MeshRenderer" },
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

		// "Class.field" of a [Serializable] group of widgets -> the GameObject field whose object holds them in the prefab
		// (so hiding that panel hides them).
		internal static readonly Dictionary<string, string> Under = new Dictionary<string, string>
		{
			{ "GuildUI.guildInfo", "objGuilInfo" },
			{ "GuildUI.joinGuild", "objJoinGuild" },
			{ "GuildUI.guildMeun", "objGuildMenu" },
			{ "GuildUI.guildInvite", "objGuildInvite" },
			{ "GuildUI.guildConfirm", "objGuildConfirm" },
			{ "GuildUI.guildOutDelegate", "objGuildMenuOut_Delegate" },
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
			// the friends screen's rows
			{ "FriendsUI.labelNameList", 5 },
			{ "FriendsUI.labelLevelList", 5 },
			{ "FriendsUI.labelLoginList", 5 },
			{ "FriendsUI.buttonMessageList", 5 },
		};
	}
}
