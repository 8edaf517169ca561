/*
 * Screen layer indices with None fixed at 0 and every other member numbered by position, so
 * ChoiceServerUI is 1 and LanguageUI is 2; inserting a member shifts all later values.
 */
using UnityEngine;

public enum Layer_Index
{
	None = 0,

	ChoiceServerUI,
	LanguageUI,
	LogoUI,
	First_Loading,
	Loading,
	CharacterSelectUI,
	Main,
	Info,
	Inven,
	Status,
	Mission,
	Quest,
	RaidList,
	Raid_BeastUI,
	Raid,
	WoldMap,
	BattleEnterCheck,
	BattleResult,
	Position,
	Smithy,
	Friends,
	Invite,
	Gift,
	Story,
	Clan,
	Pvp,
	PvpResult,
	BattlePVP,
	TutorialCompletion,
	TutorialBlackSpeech,
	TutorialUI,
	ArenaReady ,
	ArenaMain ,
	Arena,

	Store,
	Exchange,
	RaidJobResult,

	EventMissionUI ,
	EventMissionInfo ,
	EventMissionMain ,
	EventMissionShop ,
	SerialUI,
	PvpRankResult,
	ArenaLoading,
}
