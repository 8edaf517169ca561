/*
 * Represents one status ailment on a character, with its duration looked up in the poison_list
 * table by the kind's number. The manager creates or refreshes it through setPoison and reads
 * getColor and getEffectPath for display. Each turn the manager calls damagePoison, which only
 * deals damage for the POISON kind.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Poison.
/// </summary>
public class SYPoison : SYBuffBase
{
		/// <summary>
		/// The numbers are the poison_num keys looked up in poison_list, and
		/// SYPassiveSkillItem.PoisionKind reads passive IntValue codes through them. ALL makes
		/// SYPoisonManager apply or remove several kinds at once.
		/// </summary>
		public enum ePoisonKind
		{
				NONE = -1,
				ALL = 0,
				POISON = 1,
				PINCH = 2,
				PANIC = 3,
				STONE = 4,
				SHOCK = 5, // 무력
				SILENCE = 6,
				BLIND = 7,
				SLEEP = 8,
				DURABLE = 9,
		}

		//독종류
		public ePoisonKind Kind = ePoisonKind.NONE;

		public SYPoison (SYCharacterScript target_from, SYCharacterScript target_to, string skill_id, int kind)
		{
				setPoison (target_from, target_to, skill_id, kind);

		}

		public SYPoison (SYCharacterScript target_from, SYCharacterScript target_to, string skill_id, ePoisonKind kind)         
		{
				setPoison (target_from, target_to, skill_id, kind);
		}

		/// <summary>
		/// A plain cast with no range check, so an unlisted number yields an enum value with no
		/// named member.
		/// </summary>
		public static ePoisonKind convertKind (int kind)
		{
				return (ePoisonKind)kind;
		}

		public void setPoison (SYCharacterScript target_from, SYCharacterScript target_to, string skill_id, int kind)
		{
				setPoison (target_from, target_to, skill_id, convertKind (kind));
		}
    
		/// <summary>
		/// The value passed to setData is always 0 for ailments. Reapplying reloads TurnCount from
		/// the table, so an ailment that hits again restarts its full duration.
		/// </summary>
		public void setPoison (SYCharacterScript target_from, SYCharacterScript target_to, string skill_id, ePoisonKind kind)
		{
				setData (target_from, target_to, skill_id, 0);
				Kind = kind;

				Dictionary<string, object> poison_info = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey ("poison_list", ((int)Kind).ToString (), "poison_num");

				TurnCount = SYDefine.convertObjectToInt (poison_info, "turn_num");
				if (TurnCount == 0) {   // 전투 종료 전까지 지속
						TurnCount = 999999;
				}
		}

		/// <summary>
		/// 독타입의 Color을 가져온다.
		/// </summary>
		/// <returns>
		/// The color.
		/// </returns>
		public Color getColor ()
		{
				switch (Kind) {
				case ePoisonKind.POISON:
						return new Color (25, 212, 0);   //   19d400
				case ePoisonKind.PINCH:
						return new Color (255, 213, 0);  //  ffd500
				case ePoisonKind.PANIC:
						return new Color (25, 212, 0);   //   19d400
				case ePoisonKind.STONE:
						return new Color (171, 171, 169); //   ababa9
				case ePoisonKind.SHOCK:
						return new Color (255, 213, 0);  //  ffd500
				case ePoisonKind.SILENCE:
						return new Color (255, 30, 0);   // ff1e00
				case ePoisonKind.BLIND:
						return new Color (38, 38, 38);   // 262626
				case ePoisonKind.SLEEP:
						return new Color (38, 38, 38);   // 262626
				default:
						return new Color (255, 255, 255);
				}
		}

		/// <summary>
		/// 독타입의 Effect Path을 가져온다.
		/// </summary>
		/// <returns>
		/// The effect path.
		/// </returns>
		public string getEffectPath ()
		{
				// An empty path means no lingering effect; SYPoisonManager skips any path shorter
				// than two characters.
				switch (Kind) {
				case ePoisonKind.POISON:
						return "M_SKL_B_0025";
				case ePoisonKind.PINCH:
						return string.Empty;
				case ePoisonKind.PANIC:
						return "M_SKL_B_0029";
				case ePoisonKind.STONE:
						return string.Empty;
				case ePoisonKind.SHOCK:
						return "M_SKL_B_0031";
				case ePoisonKind.SILENCE:
						return "M_SKL_B_0033";
				case ePoisonKind.BLIND:
						return "M_SKL_B_0035";
				case ePoisonKind.SLEEP:
						return "M_SKL_B_0037";
				default:
						return string.Empty;
				}
		}

		/// <summary>
		/// 독이 있는 경우 독 데미지
		/// </summary>
		public void damagePoison ()
		{
				if (Kind != ePoisonKind.POISON)
						return;

				// 타겟이 죽은 경우 return;
				if (Target_to.IsDie) {
						return;
				}

				// Five percent of maximum HP, truncated. MaxHP 1234 gives 61, and any MaxHP below
				// 20 gives 0.
				int dam = (int)(Target_to.MaxHP * 0.05f);
				Target_to.runPoisonDamage (dam);
		}
}
