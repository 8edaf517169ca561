/*
 * Keeps the list of buffs or of debuffs on one character and drives the character's indicator when
 * entries are added or removed. addBuff merges a new effect into the list by kind and skill id
 * through updateBuff. getBuffValue folds every entry of a kind into one multiplier, and
 * updateSkill ages entries each turn and drops expired ones. The BuffType given at construction
 * decides which show and remove calls go to m_CharacterElement.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buff manager.
/// </summary>
public class SYBuffManager
{
		public enum eBuffType
		{
				Buff = 0,
				Debuff,
		}

		public SYCharacterScript Target_to;
		public List<SYBuff> BuffList = new List<SYBuff> ();

		public eBuffType BuffType = eBuffType.Buff;

		public SYBuffManager (SYCharacterScript target_to, eBuffType type)
		{
				Target_to = target_to;
				BuffType = type;
		}

		/// <summary>
		/// Combined kinds are split: P_ATK_DEF stores separate P_ATK and P_DEF entries and
		/// M_ATK_DEF stores M_ATK and M_DEF, so getBuffValue only ever sees the single kinds.
		/// buff_cnt is the list index of the first stored entry, and that index is what the
		/// indicator call receives.
		/// </summary>
		public void addBuff (SYSkillManager.eSkillType skill_type, SYCharacterScript target_from, Dictionary<string, object> skill_info, float value, SYBuff.eBuffKind kind)
		{
				int buff_cnt = 0;

				string skill_id = skill_info ["skill_id"].ToString ();

				switch (kind) {
				case SYBuff.eBuffKind.P_ATK_DEF:
						buff_cnt = updateBuff (skill_type, target_from, skill_info, value, SYBuff.eBuffKind.P_ATK);
						updateBuff (skill_type, target_from, skill_info, value, SYBuff.eBuffKind.P_DEF);
						break;
				case SYBuff.eBuffKind.M_ATK_DEF:
						buff_cnt = updateBuff (skill_type, target_from, skill_info, value, SYBuff.eBuffKind.M_ATK);
						updateBuff (skill_type, target_from, skill_info, value, SYBuff.eBuffKind.M_DEF);
						break;
				default:
						buff_cnt = updateBuff (skill_type, target_from, skill_info, value, kind);
						break;
				}

				switch (BuffType) {
				case eBuffType.Buff:
						Target_to.m_CharacterElement.showBuff (buff_cnt);
						break;
				case eBuffType.Debuff:
						Target_to.m_CharacterElement.showDebuff (buff_cnt);
						break;
				}

				
		}

		/// <summary>
		/// An entry is identified by kind plus skill id. A match is refreshed in place, which
		/// resets its value and turns; otherwise a new entry is appended. Either way the entry's
		/// index is returned, e.g. 2 when appending to a list of two.
		/// </summary>
		private int updateBuff (SYSkillManager.eSkillType skill_type, SYCharacterScript target_from, Dictionary<string, object> skill_info, float value, SYBuff.eBuffKind kind)
		{
				string skill_id = skill_info ["skill_id"].ToString ();

				for (int ii = 0; ii < BuffList.Count; ii++) {
						SYBuff buff = BuffList [ii];
						if (buff.Kind == kind && buff.Skill_ID.Equals (skill_id)) {
								buff.setBuff (target_from, Target_to, skill_id, value, kind);
								return ii;
						}
				}
				BuffList.Add (new SYBuff (target_from, Target_to, skill_id, value, kind));
				return BuffList.Count - 1;
		}

		/// <summary>
		/// Multiplies the values of all entries of this kind, so the result is 1 when there are
		/// none. Two P_ATK entries of 1.2 and 1.1 give 1.32.
		/// </summary>
		public float getBuffValue (SYBuff.eBuffKind kind)
		{
				float result = 1;

				foreach (SYBuff buff in BuffList) {
						if (buff.Kind == kind) {
								result *= buff.Value;
						}
				}

				return result;
		}

		/// <summary>
		/// Removes all buff.
		/// </summary>
		public void removeAllBuff ()
		{
				BuffList.Clear ();

				switch (BuffType) {
				case eBuffType.Buff:
						Target_to.m_CharacterElement.removeBuff ();
						break;
				case eBuffType.Debuff:
						Target_to.m_CharacterElement.removeDeBuff ();
						break;
				}
		}

		/// <summary>
		/// Removes the buff.
		/// </summary>
		/// <param name="skill_type">
		/// 스킬타입.
		/// </param>
		/// <param name="target_from">
		/// 해당 효과를 사용하는 타겟.
		/// </param>
		/// <param name="skill_info">
		/// 현재 사용하는 스킬.
		/// </param>
		/// <param name="kind">
		/// 종류.
		/// </param>
		public void removeBuff (SYSkillManager.eSkillType skill_type, SYCharacterScript target_from, Dictionary<string, object> skill_info, SYBuff.eBuffKind kind)
		{
				// Walks backwards so RemoveAt does not shift entries not yet visited; every entry
				// of the kind goes, whichever skill placed it.
				for (int ii = BuffList.Count - 1; ii >= 0; ii--) {
						SYBuff buff = BuffList [ii];
						if (buff.Kind == kind) {
								BuffList.RemoveAt (ii);
						}
				}

				switch (BuffType) {
				case eBuffType.Buff:
						Target_to.m_CharacterElement.removeBuff ();
						break;
				case eBuffType.Debuff:
						Target_to.m_CharacterElement.removeDeBuff ();
						break;
				}

		}

		/// <summary>
		/// Updates the skill.
		/// </summary>
		public void updateSkill ()
		{
				// Entries whose checkNextTurn returns false are dropped; this path does not call
				// the indicator.
				for (int ii = BuffList.Count - 1; ii >= 0; ii--) {
						SYBuff buff = BuffList [ii];
						if (!buff.checkNextTurn ()) {
								BuffList.RemoveAt (ii);
						}
				}
		}
}
