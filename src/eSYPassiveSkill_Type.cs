///<summary>
/// Editor Data Information
/// 스킬 데이터 파일의 Passive Type 개체와 일치해야 합니다.
///</summary>
public enum eSYPassiveSkill_Type
{
	/// <summary>
	/// Types are numbered by position; inserting one shifts all later values.
	/// </summary>
	NONE,
	DMG_UP,
	SP_UP,	
	POISION,
	ALL_ATTACK,
	DRAIN_HP,
	MORE_TURN,
	IGNORE_DEF,
	COUNTER_ATTACK,
	AVOID,
	ELEMENT_UP,
	ELEMENT_DOWN,
	HEAL_HP_UP,
	HEAL_SP_UP,
	REDUCE_SP,
	GUARD_UP,
	DEFAULT_SP_UP,
	P_SKILL_PROB_UP,
	MON_TYPE_DMG_UP,
	STATUS_UP,
	MAX_SP_UP,
}
