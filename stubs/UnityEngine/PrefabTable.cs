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
			// the smithy's 2D Toolkit effects hold the version that takes the reply (init with a dictionary)
			{ "EffectGachaEquip_tk2d", "EffectGachaEquip" },
			{ "EffectGachaItem_tk2d", "EffectGachaItem" },
			{ "EffectEnchantEquip_tk2d", "EffecEnchantEquip" },
			{ "EffectEvolveEquip_tk2d", "EffecEvolveEquip" },
			{ "EffectExchange_tk2d", "EffecExchange" },
			{ "EffectEnchantJob_tk2d_1", "EffectEnchantJob_1" },
			{ "EffectEnchantEquipSkill_tk2d", "EffectEnchantEquipSkill" },
			// the alchemy cube effect plays its clips
			{ "SHOP_ALCHEMY_CUBE", "Animation" },
			// the smithy's character cards open the job enchant popup
			{ "ItemCharacterInfoList.charaList", "ItemSmithyInfoUI" },
			// the arena ready screen's character pages
			{ "Arena_Ready_tk2d", "SYLayer_Chara_tk2d" },
			// the formation's 2D Toolkit part drags with the DragUI that drops through the 2D Toolkit camera
			{ "MainUI_Position_tk2d.dragUI", "DragUI_tk2d" },
		};

		// class (or a base class) -> the component its objects always carry beside it: every layer is an NGUI panel;
		// also an asset name, or "Class.field", -> a further component of that prefab or of that field's object.
		internal static readonly Dictionary<string, string> With = new Dictionary<string, string>
		{
			{ "SYLayer", "UIPanel" },
			// a scroll page: ScrollUI.AddDragItem sizes it by its collider
			{ "ItemSerialBannerList", "BoxCollider" },
			{ "ItemPageIdiom", "BoxCollider" },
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
			// the smithy slot's selection frame is animated
			{ "ItemEquipSlot.spriteSelect", "UISpriteAnimation" },
			// the tutorial battle's screen raises its taught buttons through the SYTutorialUI beside it
			{ "TutorialUI", "SYTutorialUI" },
			// a 2D Toolkit camera draws through the Camera beside it
			{ "tk2dCamera", "Camera" },
			// a formation place takes a dropped character through its collider
			{ "DragUISlotPosition", "BoxCollider" },
			// an event shop row lays its slots out on its own layer
			{ "Event_Shop_Item_1", "SYLayer" },
		};

		// The layer of the 2D Toolkit camera's objects, and the classes whose objects lie on it: the formation's places
		// are hit by the ray of DragUI_tk2d's camera, not by NGUI's (TouchDefine.CheckNguiPick does not see them).
		internal const int Tk2dLayer = 8;
		internal static readonly HashSet<string> OnTk2dLayer = new HashSet<string>
		{
			"DragUISlotPosition",
		};

		// "Class.field" of a serialized list -> how far apart its elements stand (element i at i times this).
		internal static readonly Dictionary<string, Vector3> Steps = new Dictionary<string, Vector3>
		{
			// the formation's places, a collider's width apart
			{ "MainUI_Position.dragUISlotList", new Vector3(1f, 0f, 0f) },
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

		// "Class.field.member" -> the value the prefab gives a plain member (number, enum) of the component in Class.field
		// ("Class.field<i>.member": of the list's element i).
		internal static readonly Dictionary<string, object> Values = new Dictionary<string, object>
		{
			// the raid list scrolls down, one row each 120 units
			{ "RaidListUI_1.scrollUI.dragDir", eScrolUIDragDir.Vertical },
			{ "RaidListUI_1.scrollUI.scrollItemHeight", 120f },
			// the event shop's tabs: gold shop (the enum's default), event shop, event rewards, rank rewards
			{ "Event_Shop_1.m_listEventTabItem1.m_enumTabType", Event_Shop_1.eEventTabButtonType.ShopEvent },
			{ "Event_Shop_1.m_listEventTabItem2.m_enumTabType", Event_Shop_1.eEventTabButtonType.RewardEvent },
			{ "Event_Shop_1.m_listEventTabItem3.m_enumTabType", Event_Shop_1.eEventTabButtonType.RewardRank },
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
			// the tutorial steps a screen raises buttons in (Status_InfoUI in the tutorial: its second)
			{ "SYTutorialUI.m_ListTutorialObject", 2 },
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
			// the friends screen's rows
			{ "FriendsUI.labelNameList", 5 },
			{ "FriendsUI.labelLevelList", 5 },
			{ "FriendsUI.labelLoginList", 5 },
			{ "FriendsUI.buttonMessageList", 5 },
			// smithy grid rows: five slots each
			{ "ItemSmithyEquipList_1.itemList", 5 },
			{ "ItemSmithyEquipList.itemList", 5 },
			{ "ItemSmithyItemList.itemList", 5 },
			{ "ItemLibrayEquipSlotList.librayEquipSlotList", 5 },
			// the library bonus popup's five grade buttons
			{ "PopupLibratBounusUI.libraryBounusInfoList", 5 },
			// five stuff slots in the enchant, skill and job enchant popups, five materials in the evolve popup
			{ "PopupEquipEnchantUI_1.materialList", 5 },
			{ "PopupSkillEnchantUI_1.materialList", 5 },
			{ "PopupJobEnchantUI_1.materialList", 5 },
			{ "PopupEquipEvolveUI_1.spriteMaterialList", 5 },
			// the craft popup shows up to five materials; the craft effect's places and order for one material
			{ "PopupExchangeCreatUI.itemSlotUIInfoList", 5 },
			{ "EffecExchange_base.item1SoureTargetPos", 1 },
			{ "EffecExchange_base.moveIndex1", 1 },
			// the smithy effects show up to five stuff pieces
			{ "EffecEnchantEquip_base.soureSlotList", 5 },
			{ "EffecEvolveEquip_base.soureSlotList", 5 },
			{ "EffecExchange_base.soureSlotList", 5 },
			{ "EffectEnchantEquipSkill_base.soureSlotList", 5 },
			{ "EffectEnchantJob_base.soureSlotList", 5 },
			// the job enchant page: four characters a page
			{ "ItemCharacterInfoList.charaList", 4 },
			{ "ItemCharacterInfoList_tk2d.objList", 4 },
			{ "ItemCharacterInfoList_tk2d.characterList", 4 },
			// the gacha effects show up to 11 pieces, each list of target places holding one place per piece
			{ "EffectGachaBase.spriteMoneyIconList", 11 },
			{ "EffectGachaBase.itemSlotList", 11 },
			{ "classMoneyMoveValue.startPos", 1 },
			{ "EffectGachaBase.item2OpenTargetPos", 2 },
			{ "EffectGachaBase.item3OpenTargetPos", 3 },
			{ "EffectGachaBase.item4OpenTargetPos", 4 },
			{ "EffectGachaBase.item5OpenTargetPos", 5 },
			{ "EffectGachaBase.item6OpenTargetPos", 6 },
			{ "EffectGachaBase.item7OpenTargetPos", 7 },
			{ "EffectGachaBase.item8OpenTargetPos", 8 },
			{ "EffectGachaBase.item9OpenTargetPos", 9 },
			{ "EffectGachaBase.item10OpenTargetPos", 10 },
			{ "EffectGachaBase.item11OpenTargetPos", 11 },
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
			{ "Event_Shop_1.m_listEventTabItem", 4 },
			// the arena chat: nine phrases a page
			{ "ItemPageIdiom.labelList", 9 },
			// the sell popup's bulk sale tray: two rows of five
			{ "PopupSellItemUI.massSlot", 10 },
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

		// "Class.field" of a [Serializable] group of widgets, or of one widget in such a group, or "Class" for all of that
		// group's widgets, -> the GameObject field whose object holds them in the prefab (so hiding that panel hides them).
		internal static readonly Dictionary<string, string> Under = new Dictionary<string, string>
		{
			// an item slot's widgets lie in its mainObject, which SetItemInfo(null) hides
			{ "ItemSlotUIInfo", "mainObject" },
			// the sell popup's gear and item previews lie in the panels TabChangeSell shows one at a time
			{ "PopupSellItemUI.equipEnchant", "objEquipInfo" },
			{ "PopupSellItemUI.itemSlotInfo", "objItemInfo" },
			// an event shop tab's list lies in its page, which only the chosen tab shows
			{ "EventShopItem.m_scrollUI", "m_mainGameObject" },
			{ "GuildUI.guildInfo", "objGuilInfo" },
			{ "GuildUI.joinGuild", "objJoinGuild" },
			{ "GuildUI.guildMeun", "objGuildMenu" },
			{ "GuildUI.guildInvite", "objGuildInvite" },
			{ "GuildUI.guildConfirm", "objGuildConfirm" },
			{ "GuildUI.guildOutDelegate", "objGuildMenuOut_Delegate" },
		};
	}
}
