/*
 * Holds one stat or resistance modifier that a skill places on a character, built from either a
 * kind string or the enum. Its lifetime in turns comes from the caster's MND. The constructors and
 * the string overload of setBuff all lead into the enum overload of setBuff, which also runs again
 * when an existing buff is refreshed.
 */
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Buff.
/// </summary>
public class SYBuff : SYBuffBase
{
		public enum eBuffKind
		{
			NONE = 0,
			STR,
			VIT,
			INT,
			MND,
			DEX,
			SPD,
			RES_POISON,
			RES_PINCH,
			RES_PANIC,
			RES_STONE,
			RES_SHOCK,
			RES_SILENCE,
			RES_BLIND,
			RES_SLEEP,
			P_ATK,
			P_DEF,
			P_ATK_DEF,
			M_ATK,
			M_DEF,
			M_ATK_DEF,
			HIT_RATE,
			P_SKILL_RATE,
		}

		/// <summary>
		/// Stays STR until setBuff assigns the kind; an unrecognised kind string ends up as NONE.
		/// </summary>
		public eBuffKind Kind = eBuffKind.STR;

		public SYBuff (SYCharacterScript target_from, SYCharacterScript target_to, string skill_id, float value, string kind)
		{
				setBuff (target_from, target_to, skill_id, value, kind);
		}

		public SYBuff (SYCharacterScript target_from, SYCharacterScript target_to, string skill_id, float value, eBuffKind kind)
		{
				setBuff (target_from, target_to, skill_id, value, kind);
		}

		/// <summary>
		/// Unknown strings map to NONE.
		/// </summary>
		public static eBuffKind convertStringToKind (string kind)
		{
				switch (kind) {
				case "STR":
						return eBuffKind.STR;
				case "VIT":
						return eBuffKind.VIT;
				case "INT":
						return eBuffKind.INT;
				case "MND":
						return eBuffKind.MND;
				case "DEX":
						return eBuffKind.DEX;
				case "SPD":
						return eBuffKind.SPD;
				case "RES_POISON":
						return eBuffKind.RES_POISON;
				case "RES_PINCH":
						return eBuffKind.RES_PINCH;
				case "RES_PANIC":
						return eBuffKind.RES_PANIC;
				case "RES_STONE":
						return eBuffKind.RES_STONE;
				case "RES_SHOCK":
						return eBuffKind.RES_SHOCK;
				case "RES_SILENCE":
						return eBuffKind.RES_SILENCE;
				case "RES_BLIND":
						return eBuffKind.RES_BLIND;
				case "RES_SLEEP":
						return eBuffKind.RES_SLEEP;
				case "P_ATK":
						return eBuffKind.P_ATK;
				case "P_DEF":
						return eBuffKind.P_DEF;
				case "P_ATK_DEF":
						return eBuffKind.P_ATK_DEF;
				case "M_ATK":
						return eBuffKind.M_ATK;
				case "M_DEF":
						return eBuffKind.M_DEF;
				case "M_ATK_DEF":
						return eBuffKind.M_ATK_DEF;
				case "HIT_RATE":
						return eBuffKind.HIT_RATE;
				case "P_SKILL_RATE":
						return eBuffKind.P_SKILL_RATE;
				default:
						return eBuffKind.NONE;
				}
		}

		public void setBuff (SYCharacterScript target_from, SYCharacterScript target_to, string skill_id, float value, string kind)
		{
				setBuff (target_from, target_to, skill_id, value, convertStringToKind (kind));
		}

		/// <summary>
		/// setData is called with the new caster first, and the turn count is then read from
		/// Target_from. Example: MND 250 gives (int)(2.5 + 4) = 6 turns. A buff placed on someone
		/// other than the caster loses one turn and lasts 5, while a self-buff keeps 6.
		/// </summary>
		public void setBuff (SYCharacterScript target_from, SYCharacterScript target_to, string skill_id, float value, eBuffKind kind)
		{
				setData (target_from, target_to, skill_id, value);
				Kind = kind;
				// The cast truncates, so any MND from 0 to 99 gives 4 turns.
				TurnCount = (int)(Target_from.Status.MND / 100f + 4f);
				if (!Target_from.Equals (Target_to))
						TurnCount--;
		}
}
