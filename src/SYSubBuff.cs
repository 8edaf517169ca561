/*
 * Holds one additional effect, or sub buff: a kind, up to three values and a turn count. Names
 * convert to the enum and back. An unknown string becomes NONE, and NONE converts to a null name.
 * setBuff passes the name and value1 to the base setData, then sets the turn count per kind, and
 * an effect a character applies to itself gets one extra turn.
 */
using UnityEngine;

public class SYSubBuff : SYBuffBase {
	public enum eSubBuffKind
	{
		NONE = 0,
		
		//! 물리 데미지 증가
		P_MULTIPLE_DAMAGE,
		
		P_ATTACK_AND_GUARD,
		
		P_DOUBLE_ATTACK,
		
		P_COUNTER_ATTACK,
		
		M_TURN_HEAL,
		
		M_BARRIER,
		
		//! 스킬 봉인
		M_SEAL_TURN,
		
		DRAIN_HP,
		
		DRAIN_SP,
		
		MON_DEF_IGNORE,
		
		MON_ELEMENT_BUFF,
	};
	
	public eSubBuffKind Kind;
	public float Value2;
	public float Value3;
	
	public SYSubBuff(SYCharacterScript target_from, SYCharacterScript target_to, string kind, float value1, float value2)
	{
		setBuff(target_from, target_to, kind, value1, value2);
	}
	
	public SYSubBuff(SYCharacterScript target_from, SYCharacterScript target_to, eSubBuffKind kind, float value1, float value2)
	{
		setBuff(target_from, target_to, kind, value1, value2);
	}
	
	/// <summary>
	/// Matching is exact and case-sensitive.
	/// </summary>
	public static eSubBuffKind convertStringToKind(string kind)
	{
		switch(kind)
		{
		case "P_MULTIPLE_DAMAGE":	return eSubBuffKind.P_MULTIPLE_DAMAGE;
		case "P_ATTACK_AND_GUARD":	return eSubBuffKind.P_ATTACK_AND_GUARD;
		case "P_DOUBLE_ATTACK":		return eSubBuffKind.P_DOUBLE_ATTACK;
		case "P_COUNTER_ATTACK":	return eSubBuffKind.P_COUNTER_ATTACK;
		case "M_TURN_HEAL":			return eSubBuffKind.M_TURN_HEAL;
		case "M_BARRIER":			return eSubBuffKind.M_BARRIER;
		case "M_SEAL_TURN":			return eSubBuffKind.M_SEAL_TURN;
		case "DRAIN_HP":			return eSubBuffKind.DRAIN_HP;
		case "DRAIN_SP":			return eSubBuffKind.DRAIN_SP;
		case "MON_DEF_IGNORE":			return eSubBuffKind.MON_DEF_IGNORE;
		case "MON_ELEMENT_BUFF":	return eSubBuffKind.MON_ELEMENT_BUFF;
		default:					return eSubBuffKind.NONE;
		}
	}
	
	public static string convertKindToString(eSubBuffKind kind)
	{
		switch(kind)
		{
		case eSubBuffKind.P_MULTIPLE_DAMAGE:	return "P_MULTIPLE_DAMAGE";
		case eSubBuffKind.P_ATTACK_AND_GUARD:	return "P_ATTACK_AND_GUARD";
		case eSubBuffKind.P_DOUBLE_ATTACK:		return "P_DOUBLE_ATTACK";
		case eSubBuffKind.P_COUNTER_ATTACK:		return "P_COUNTER_ATTACK";
		case eSubBuffKind.M_TURN_HEAL:			return "M_TURN_HEAL";
		case eSubBuffKind.M_BARRIER:			return "M_BARRIER";
		case eSubBuffKind.M_SEAL_TURN:			return "M_SEAL_TURN";
		case eSubBuffKind.DRAIN_HP:				return "DRAIN_HP";
		case eSubBuffKind.DRAIN_SP:				return "DRAIN_SP";
		case eSubBuffKind.MON_DEF_IGNORE:				return "MON_DEF_IGNORE";
		case eSubBuffKind.MON_ELEMENT_BUFF:		return "MON_ELEMENT_BUFF";
		default:								return null;
		}
	}
	
	public void setBuff(SYCharacterScript target_from, SYCharacterScript target_to, string kind, float value1, float value2)
	{
		setBuff(target_from, target_to, convertStringToKind(kind), value1, value2);
	}
	
	/// <summary>
	/// Turn counts are as follows. P_MULTIPLE_DAMAGE and P_ATTACK_AND_GUARD get 0. M_TURN_HEAL and
	/// MON_ELEMENT_BUFF take value2 truncated, so 2.7 gives 2. M_BARRIER gets 9999, and every other
	/// named kind gets 1. NONE leaves TurnCount untouched.
	/// </summary>
	public void setBuff(SYCharacterScript target_from, SYCharacterScript target_to, eSubBuffKind kind, float value1, float value2)
	{
		setData(target_from, target_to, convertKindToString(kind), value1);
		Kind = kind;
		Value2 = value2;
		// Value3 is cleared on every call, so an entry the manager reuses starts from 0.
		Value3 = 0;
		switch(Kind)
		{
		case eSubBuffKind.P_MULTIPLE_DAMAGE:
			TurnCount = 0;
			break;
		case eSubBuffKind.P_ATTACK_AND_GUARD:
			TurnCount = 0;
			break;
		case eSubBuffKind.P_DOUBLE_ATTACK:
			TurnCount = 1;
			break;
		case eSubBuffKind.P_COUNTER_ATTACK:
			TurnCount = 1;
			break;
		case eSubBuffKind.M_TURN_HEAL:
			TurnCount = (int)value2;
			break;
		case eSubBuffKind.M_BARRIER:
			TurnCount = 9999;
			break;
		case eSubBuffKind.M_SEAL_TURN:
			TurnCount = 1;
			break;
		case eSubBuffKind.DRAIN_HP:
			TurnCount = 1;
			break;
		case eSubBuffKind.DRAIN_SP:
			TurnCount = 1;
			break;
		case eSubBuffKind.MON_DEF_IGNORE:
			TurnCount = 1;
			break;
		case eSubBuffKind.MON_ELEMENT_BUFF:
			TurnCount = (int)value2;
			break;
		}
		// When the source and the target are the same character, the count grows by one. For
		// example, DRAIN_HP applied to oneself lasts 2 turns.
		if(Target_from.Equals(Target_to))
			TurnCount++;
	}
}
