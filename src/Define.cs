/*
 * Shared helpers for the UI layer. There are string constants for Resources prefab paths and NGUI
 * colour codes, overloads that instantiate a prefab and attach it under a parent, text lookup from
 * the "text_list" game data with placeholder substitution, and small texture and material
 * builders. Every Load overload builds on the single-argument Load, and every GetSYServerText
 * overload builds on the single-argument lookup, which is where a null result starts.
 */
using UnityEngine;
using SimpleJSON;

using System.Collections.Generic;

public class Define
{
	/// <summary>
	/// Inline colour tags for label text: "[-]" restores the previous colour instead of setting a
	/// hex value, and the others set six-digit hex RGB.
	/// </summary>
	public struct FontColor
	{
		public const string White = "[-]";
		public const string Black = "[000000]";
		public const string Red = "[ff1919]";
	}

	/// <summary>
	/// Paths are relative to a Resources folder and have no extension, the form Resources.Load
	/// takes; the _tk2d variants are separate prefabs alongside the plain ones.
	/// </summary>
	public struct eEffectPath
	{
		public const string BattleStart = "prefab/battle/Effect/EffectBattleStart_tk2d";
		public const string EffectBlack = "prefab/battle/Effect/EffectBlack";
		public const string EffectWhite = "prefab/battle/Effect/EffectWhite";

		public const string BossEncounter = "prefab/battle/Effect/EffectBossEncounter";

		public const string EffectRaidInfo = "prefab/UI/Raid/Effect/EffectRaidInfo";
		public const string EffectRaidInfo_tk2d = "prefab/UI/Raid/Effect/EffectRaidInfo_tk2d";
		public const string EffectRaidDamage = "prefab/UI/Raid/Effect/EffectRaidDamage";
		public const string EffectRaidRescueRequest = "prefab/UI/Raid/Effect/EffectRaidRescueRequest";

		public const string EffectRaidBossKill = "prefab/UI/Raid/Effect/EffectRaidBossKill";
		public const string EffectRaidBossKill_tk2d = "prefab/UI/Raid/Effect/EffectRaidBossKill_tk2d";
		public const string EffectRaidWin = "prefab/UI/Raid/Effect/EffectRaidWin";
		public const string EffectRaidOpen = "prefab/UI/Raid/Effect/EffectRaidOpen";

		public const string SmithyEquipGacha = "prefab/smithy/Effect/EffectGachaEquip_tk2d";
		public const string SmithyGachaItem = "prefab/smithy/Effect/EffectGachaItem_tk2d";
		public const string SmithyExchange = "prefab/smithy/Effect/EffectExchange_tk2d";
		public const string SmithyJobEnchant = "prefab/smithy/Effect/EffectEnchantJob_tk2d";
		public const string SmithyEnchantEquipSkill = "prefab/smithy/Effect/EffectEnchantEquipSkill_tk2d";
		public const string EvolveEquip = "prefab/smithy/Effect/EffectEvolveEquip_tk2d";
		public const string EnchantEquip = "prefab/smithy/Effect/EffectEnchantEquip_tk2d";
		public const string EffectSmithy = "prefab/smithy/Effect/EffectSmithy";
		public const string EffectBattleWin_tk2d = "prefab/battle/Effect/EffectBattleWin_tk2d";
		public const string EffectBattleLose_tk2d = "prefab/battle/Effect/EffectBattleLose_tk2d";
		public const string EffectPvpWin = "prefab/UI/Pvp/Effect/EffectPvpWin";
		public const string EffectPvpLose = "prefab/UI/Pvp/Effect/EffectPvpLose";

		public const string EffectGiftreceive = "prefab/ETC/Gift/EffectGiftreceive";
	}

	/// <summary>
	/// Popup prefab paths for Load; each value must match the asset path exactly, spelling
	/// included, or loading finds nothing.
	/// </summary>
	public struct ePopupUIPath
	{
		public const string BattleSkill = "prefab/Popup/Battle/PopupBattleSkillUI";
		public const string BattleItem = "prefab/Popup/Battle/PopupBattleItemUI";
		public const string SellItemCount = "prefab/Popup/Common/PopupSellItemCountUI";
		public const string GuildInputName = "prefab/Popup/Guild/PopupGuildInputNameUI";
		public const string WindowsUI = "prefab/Popup/Guild/PopupWindowsUI";
		public const string GuildSort = "prefab/Popup/Guild/PopupGuildSortUI";
		public const string GuildHelp = "prefab/Popup/Guild/PopupGuildHelpUI";
		public const string LoginBonus = "prefab/Popup/ETC/LoginBouns/PopupLoginBonusUI";

		/************************************************************/
		/*********        Smithy       **********/
		/************************************************************/
		public const string EquipGachaReslt = "prefab/Popup/Smithy/Effect/PopupEquipGachaResltUI";
		public const string ItemGachaReslt = "prefab/Popup/Smithy/Effect/PopupItemGachaResltUI";
		public const string ExchangeResult = "prefab/Popup/Smithy/Effect/PopupExchangeResltUI";
		public const string JobEnchantResult = "prefab/Popup/Smithy/Effect/PopupJobLevelUpResultUI";
		public const string SkillEnchantResult = "prefab/Popup/Smithy/Effect/PopopSkillEnchantResultUI";
		public const string EquipEnchantResult = "prefab/Popup/Smithy/Effect/PopopEnchantResultUI";
		public const string EvolveResult = "prefab/Popup/Smithy/Effect/PopopEvolveResultUI";

		/************************************************************/
		/*********        E.튜토리얼       **********/
		/************************************************************/
		public const string TutorialEquipGacha = "prefab/Popup/Tutorial/PopupEquipGachaTutorial";
		public const string TutorialElementmap = "prefab/Popup/Tutorial/PopupTutorial_Elementmap";
		public const string TutorialWeapon = "prefab/Popup/Tutorial/PopupTutorial_Weapon";
		public const string TutorialEX1 = "prefab/Popup/Tutorial/PopupTutorial_Ex_01";
		public const string TutorialEX2 = "prefab/Popup/Tutorial/PopupTutorial_Ex_02";
		public const string TutorialEX3 = "prefab/Popup/Tutorial/PopupTutorial_Ex_03";
		public const string TutorialEX4 = "prefab/Popup/Tutorial/PopupTutorial_Ex_04";
		public const string TutorialEX5 = "prefab/Popup/Tutorial/PopupTutorial_Ex_05";
		public const string TutorialEX6 = "prefab/Popup/Tutorial/PopupTutorial_Ex_06";
		public const string TutorialEX7 = "prefab/Popup/Tutorial/PopupTutorial_Ex_07";

		public const string ArenaEnter = "prefab/Popup/Arena/PopupArenaEnterUI";
		public const string ArenaChat = "prefab/Popup/Arena/PopupArenaChatUI";
		public const string ArenaOugi = "prefab/Popup/Arena/PopupArenaOugiUI";
		public const string ArenaResult1 = "prefab/Popup/Arena/PopupArenaCloseResultUI";
		public const string ArenaResult2 = "prefab/Popup/Arena/PopupArenaResultUI";

		public const string Web = "prefab/Popup/Common/PopupWebUI";

		public const string ChangeMachines = "prefab/Popup/ETC/PopupChangeMachinesUI";
		public const string ChangeMachinesCode = "prefab/Popup/ETC/PopupChangeMachinesCodeUI";
		public const string ChangeMachinesCodeInpunt = "prefab/Popup/ETC/PopupChangeMachinesCodeInpuntUI";
		public const string ChangeMachinesError = "prefab/Popup/ETC/PopupChangeMachinesErrorUI";
		public const string AddDbeast = "prefab/Popup/Raid/PopupAddDbeastUI";

		public const string PopupAPBPErrorUI = "prefab/Popup/Common/PopupAPBPErrorUI";
		public const string PopupBuyCashUI = "prefab/Popup/Common/PopupBuyCashUI";

		public const string TermsUI = "prefab/UI/TermsUI";

		public const string PopupAddMountItemUI = "prefab/Popup/Battle/PopupAddMountItemUI";
		public const string PopupFriendsSortUI = "prefab/Popup/ETC/PopupFriendsSortUI";
	}
		
	public struct eSceneUIPath
	{
		public const string TopUserInfoUI = "prefab/UI/Common/TopUserInfoUI";
		public const string CharacterSelectUI = "prefab/UI/CharacterSelect/CharacterSelectUI";
		public const string CharacterSelectUI_tk2d = "prefab/UI/CharacterSelect/CharacterSelectUI_tk2d";
		public const string MainUI = "prefab/UI/Main/MainUI";
		public const string MainBG = "prefab/UI/Main/MainBG";
		public const string InvenUI = "prefab/UI/Inven/InvenUI";
		public const string Status_InfoUI = "prefab/UI/Status/Info/Status_InfoUI";
		public const string Status_InfoUI_tk2d = "prefab/UI/Status/Info/Status_InfoUI_tk2d";
		public const string StatusUI = "prefab/UI/Status/StatusUI";
		public const string StatusUI_tk2d = "prefab/UI/Status/StatusUI_tk2d";
		public const string GameUI = "prefab/UI/Game/GameUI";
		/// <summary>
		/// GameBG ends in an underscore, so it is a prefix that needs a suffix appended before it
		/// names a loadable prefab.
		/// </summary>
		public const string GameBG = "prefab/UI/Game/GameBG_";
		public const string StoryUI = "prefab/UI/Story/StoryUI";
		public const string MissionWorldMap = "prefab/UI/WorldMap/MissionWorldMap";
		public const string MissionEnterCheckUI = "prefab/UI/Mission/MissionEnterCheckUI";
		public const string MissionEnterCheckUI_tk2d = "prefab/UI/Mission/MissionEnterCheckUI_tk2d";
		public const string BattleResultUI = "prefab/UI/Mission/BattleResultUI";
		public const string BattleResultUI_tk2d = "prefab/UI/Mission/BattleResultUI_tk2d";
		public const string GuildUI = "prefab/UI/Guild/GuildUI";
		public const string GuildUI_tk2d = "prefab/UI/Guild/GuildUI_tk2d";
		public const string GuildBG = "prefab/UI/Guild/GuildBG";
		public const string PvpUI = "prefab/UI/Pvp/PvpUI";
		public const string PvpUI_tk2d = "prefab/UI/Pvp/PvpUI_tk2d";
		public const string Pvp_BattleUI = "prefab/UI/Pvp/Pvp_BattleUI";
		public const string RaidListUI = "prefab/UI/Raid/RaidListUI";
		public const string Raid_BeastUI = "prefab/UI/Raid/Raid_BeastUI";
		public const string RaidUI = "prefab/UI/Raid/RaidUI";
		public const string RaidBG = "prefab/UI/Raid/RaidBG";
		public const string TutorialCompletion = "prefab/UI/Tutorial/Tutorial_CompletionUI";
		public const string TutorialBlackSpeech = "prefab/UI/Tutorial/Tutorial_BlackSpeechUI";
		public const string TutorialUI = "prefab/UI/Tutorial/TutorialUI";

		public const string SmithyUI = "prefab/smithy/SmithyUI";
		public const string SmithyUI_tk2d = "prefab/smithy/SmithyUI_tk2d";
		public const string SmithyBG = "prefab/smithy/SmithyBG";

		public const string ArenaReady = "prefab/UI/Arena/Arena_Ready";
		public const string ArenaReady_tk2d = "prefab/UI/Arena/Arena_Ready_tk2d";
		public const string ArenaMain = "prefab/UI/Arena/Arena_MainUI";
		public const string ArenaMain_tk2d = "prefab/UI/Arena/Arena_MainUI_tk2d";
		public const string Arena = "prefab/UI/Arena/ArenaUI";
		public const string ArenaBG = "prefab/UI/Arena/ArenaBG";

		public const string Store = "prefab/ETC/StoreUI";
		public const string Exchange = "prefab/ETC/ExchangeUI";
		public const string Invite = "prefab/ETC/InviteUI";

		public const string ResultUI_Job = "prefab/UI/Common/ResultUI_Job";
		public const string ResultUI_Jobtk2d = "prefab/UI/Common/ResultUI_Jobtk2d";
		public const string RaidJobResult = "prefab/UI/Raid/RaidResultUI";
		public const string PvpResultUI = "prefab/UI/Pvp/PvpResultUI";
	}

	public struct eTopEffectPath
	{
		public const string RaidOn = "prefab/Effect/UI/MainUI/MainRaid_ONEffect";
	}

	/**
	 * 파일 로드.
	 */
	public static GameObject Load( string _path, Transform _parent, Vector3 _pos )
	{
		// Instantiates the prefab, then reparents it at the given local position. The prefab's own
		// scale is read before reparenting and written back afterwards, because assigning
		// transform.parent keeps the world transform and would otherwise change the local scale.
		GameObject go= Load( _path );
		
		Vector3 scale = go.transform.localScale;
		go.transform.parent = _parent;			
		go.transform.localPosition = _pos;
		go.transform.localScale = scale;
				
		return go;
	}

	/// <summary>
	/// Variant without a position: the prefab's local position and local scale are both saved and
	/// restored around the reparent, so the object sits under _parent exactly as laid out in the
	/// prefab.
	/// </summary>
	public static GameObject Load( string _path, Transform _parent )
	{
		GameObject go = Load( _path );

		Vector3 pos = go.transform.localPosition;
		Vector3 scale = go.transform.localScale;

		go.transform.parent = _parent;
		go.transform.localPosition = pos;
		go.transform.localScale = scale;

		return go;
	}

	/// <summary>
	/// Variant that overwrites both local position and scale with the caller's values after
	/// reparenting.
	/// </summary>
	public static GameObject Load( string _path, Transform _parent, Vector3 _pos, Vector3 _scale )
	{
		GameObject go = Load( _path );

		go.transform.parent = _parent;
		go.transform.localPosition = _pos;
		go.transform.localScale = _scale;

		return go;
	}

	/// <summary>
	/// Base of every Load overload: it instantiates what Resources.Load returns for the path and
	/// casts the result. If that asset is not a GameObject, the cast yields null and the overloads
	/// above throw on go.transform.
	/// </summary>
	public static GameObject Load( string _path )
	{
		GameObject go = Object.Instantiate( Resources.Load( _path ) ) as GameObject;
		return go;
	}

	/// <summary>
	/// Equality through CompareTo, which compares by the current culture and is case-sensitive. A
	/// null _str1 throws; a null _str2 gives false, because any string compares greater than null.
	/// </summary>
	public static bool StringCheck( string _str1, string _str2 )
	{
		return _str1.CompareTo( _str2 ) == 0 ? true : false;
	}

	/// <summary>
	/// Returns null when nothing at the path loads as a Texture.
	/// </summary>
	public static Texture LoadTexture( string _path )
	{
		Texture tex = Resources.Load( _path ) as Texture;
		return tex;
	}


	/// <summary>
	/// Index 0 counts as no text and returns null without a lookup. Otherwise the entry is fetched
	/// from "text_list" by its decimal key and passed through SYDefine.convertStringNewLine; a
	/// missing entry gives null.
	/// </summary>
	public static string GetSYServerText( int _textIdex )
	{
		if(_textIdex !=  0){
			if ( SYGameInfoManager.Instance.getInfoByKey( "text_list", _textIdex.ToString() ) != null ) {
				string textMsg = SYGameInfoManager.Instance.getInfoByKey( "text_list", _textIdex.ToString() ).ToString();
				textMsg = SYDefine.convertStringNewLine(textMsg);
				return textMsg;
			}
		}
		return null;
	}

	/// <summary>
	/// Formats the number with ToString and hands it to the string overload, so 50 fills [%s1] as
	/// "50".
	/// </summary>
	public static string GetSYServerText( int _textIdex, int _s1 )
	{
		return GetSYServerText( _textIdex, _s1.ToString() );
	}

	/// <summary>
	/// Turns the full-width placeholder start "[％s" into ASCII "[%s" first, so both forms in the
	/// server text get replaced. For example, "Get [%s1] gold" with "50" becomes "Get 50 gold".
	/// Every occurrence of [%s1] is replaced, and a null lookup stays null.
	/// </summary>
	public static string GetSYServerText( int _textIdex, string _s1 )
	{
		string textMsg = GetSYServerText( _textIdex );

		if(textMsg != null)
		{
			textMsg = textMsg.Replace("[％s", "[%s");
			textMsg = textMsg.Replace( "[%s1]", string.Empty + _s1 );
			return textMsg;
		}

		return null;
	}
	
	/// <summary>
	/// Fills [%s1] and [%s2]; a placeholder that is absent is simply skipped, and a null argument
	/// removes its placeholder, since String.Replace treats a null replacement as empty.
	/// </summary>
	public static string GetSYServerText( int _textIdex, string _s1, string _s2 )
	{
		string textMsg = GetSYServerText( _textIdex );

		if(textMsg != null)
		{
			textMsg = textMsg.Replace( "[％s", "[%s" );
			textMsg = textMsg.Replace( "[%s1]", _s1 );
			textMsg = textMsg.Replace( "[%s2]", _s2 );

			//ie에서 이게 안되나요?? ; "[％s1]"
			textMsg = textMsg.Replace( "[％s1]", _s1 );
			textMsg = textMsg.Replace( "[％s2]", _s2 );

			return textMsg;
		}

		return null;
	}

	/// <summary>
	/// Placeholders are numbered from 1, so list item i fills [%s(i+1)]: ["a","b"] turns "[%s1] to
	/// [%s2]" into "a to b". Placeholders beyond the list's count stay in the text, and an empty
	/// list only applies the full-width normalisation.
	/// </summary>
	public static string GetSYServerText( int _textIdex, List<string> _replaceText )
	{
		string textMsg = GetSYServerText( _textIdex );
		
		if(textMsg != null)
		{
			textMsg = textMsg.Replace( "[％s", "[%s" );
			for ( int i = 0; i < _replaceText.Count; ++i )
				textMsg = textMsg.Replace( "[%s" + ( 1 + i ) + "]", _replaceText[i] );


			return textMsg;
		}
		
		return null;
	}

	/// <summary>
	/// Each call creates a new Material on the shader found by the name "Unlit/Transparent Colored"
	/// and sets its main texture; nothing here caches or destroys the material.
	/// </summary>
	public static Material SetTexture(Texture _texture)
	{
		Material mate = new Material(Shader.Find("Unlit/Transparent Colored"));

		mate.mainTexture = _texture;

		return mate;
	}
	
	/// <summary>
	/// Same as SetTexture, but it loads the texture by Resources path first; a path that loads no
	/// Texture leaves the main texture null.
	/// </summary>
	public static Material MaterialTexture(string _textureName)
	{
		
    	Material mate = new Material(Shader.Find("Unlit/Transparent Colored"));

		mate.mainTexture = LoadTexture(_textureName);
		
		return mate;
	}
}
