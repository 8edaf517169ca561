/*
 * Manages the ailments on one character: adding, refreshing, expiring and removing SYPoison
 * entries. It also keeps one effect object per displayed kind in step with the list. Stone is
 * handled apart from the rest: it first clears every other ailment, then freezes the character and
 * strips its buffs, and removing it restores the tint and the idle animation. updateSkill runs
 * each turn, applying poison damage before it ages each entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Poison manager.
/// </summary>
public class SYPoisonManager
{
		public SYCharacterScript Target_to;
		public List <SYPoison> PoisonList = new List <SYPoison> ();

		/// <summary>
		/// Maps each ailment kind to the effect object shown for it; kinds with an empty effect
		/// path never get an entry.
		/// </summary>
		private Dictionary<SYPoison.ePoisonKind, GameObject> m_PoisonEffectList = new Dictionary<SYPoison.ePoisonKind, GameObject> ();

		public SYPoisonManager (SYCharacterScript target_to)
		{
				Target_to = target_to;
				
		}

		/// <summary>
		/// ALL applies seven kinds and leaves out STONE and DURABLE. STONE first calls
		/// removeAllPoison, which also runs stopStone, and then adds the stone entry, which starts
		/// the stone state again.
		/// </summary>
		public void addPoison (SYSkillManager.eSkillType skill_type, SYCharacterScript target_from, Dictionary<string, object> skill_info, SYPoison.ePoisonKind kind)
		{
				string skill_id = skill_info ["skill_id"].ToString ();

				switch (kind) {
				case SYPoison.ePoisonKind.ALL:
						updatePoison (skill_type, target_from, skill_info, SYPoison.ePoisonKind.POISON);
						updatePoison (skill_type, target_from, skill_info, SYPoison.ePoisonKind.PINCH);
						updatePoison (skill_type, target_from, skill_info, SYPoison.ePoisonKind.PANIC);
						updatePoison (skill_type, target_from, skill_info, SYPoison.ePoisonKind.SHOCK);
						updatePoison (skill_type, target_from, skill_info, SYPoison.ePoisonKind.SILENCE);
						updatePoison (skill_type, target_from, skill_info, SYPoison.ePoisonKind.BLIND);
						updatePoison (skill_type, target_from, skill_info, SYPoison.ePoisonKind.SLEEP);
						break;
				case SYPoison.ePoisonKind.STONE:
						removeAllPoison ();
						updatePoison (skill_type, target_from, skill_info, kind);
						break;
				default:
						updatePoison (skill_type, target_from, skill_info, kind);
						break;
				}

		}

		/// <summary>
		/// Adds the poison passive.
		/// </summary>
		/// <param name="target_from">Target from.</param>
		/// <param name="kind">Kind.</param>
		public void addPoisonPassive (SYCharacterScript target_from, SYPoison.ePoisonKind kind)
		{
				// Every passive-applied ailment uses the skill id passive, so a second passive hit
				// of the same kind refreshes the existing entry instead of stacking.
				Dictionary<string, object> skill_info = new Dictionary<string, object> () { 
						{ "skill_id", "passive" }
				};

				addPoison (SYSkillManager.eSkillType.MAIN, target_from, skill_info, kind);
		}

		/// <summary>
		/// An entry with the same kind and skill id is refreshed and the method returns early, so
		/// neither updateEffect nor startStone runs again. The same kind from a different skill
		/// adds a second entry.
		/// </summary>
		private void updatePoison (SYSkillManager.eSkillType skill_type, SYCharacterScript target_from, Dictionary<string, object> skill_info, SYPoison.ePoisonKind kind)
		{
				string skill_id = skill_info ["skill_id"].ToString ();

				foreach (SYPoison poison in PoisonList) { 
						if (poison.Kind == kind && poison.Skill_ID.Equals (skill_id)) { 
								poison.setPoison (target_from, Target_to, skill_id, kind);
								return;
						}
				}
				PoisonList.Add (new SYPoison (target_from, Target_to, skill_id, kind)); 
				updateEffect ();



				if (kind == SYPoison.ePoisonKind.STONE) {
						startStone ();
				}
		}

		/// <summary>
		/// Is the posion.
		/// </summary>
		/// <returns><c>true</c>, if posion was used, <c>false</c> otherwise.</returns>
		/// <param name="kind">Kind.</param>
		public bool IsPosion (SYPoison.ePoisonKind kind)
		{
				foreach (SYPoison poison in PoisonList) {
						if (poison.Kind == kind) {
								return true;
						}
				}
				return false;
		}

		/// <summary>
		/// Is the any posion.
		/// </summary>
		/// <returns><c>true</c>, if any posion was used, <c>false</c> otherwise.</returns>
		public bool IsAnyPosion ()
		{
				if (PoisonList.Count > 0) {
						return true;
				}
				return false;
		}

		private void startStone ()
		{
		
				// Buffs, debuffs and sub-buffs are all cleared, and each colour channel of the
				// skeleton is set to 80/255 (about 0.31) before the animation stops.
				Target_to.DefenseStop ();

				Target_to.SkillManager.BuffManager.removeAllBuff ();
				Target_to.SkillManager.DeBuffManager.removeAllBuff ();
				Target_to.SkillManager.SubBuffManager.removeAllSubBuff ();       

				Target_to.m_character.skeleton.R = 80f / 255f;
				Target_to.m_character.skeleton.G = 80f / 255f;
				Target_to.m_character.skeleton.B = 80f / 255f;

				Target_to.stopAnimation ();
		}

		/// <summary>
		/// Restores the full white tint and the idle animation; removeAllPoison calls it even when
		/// there was no stone entry.
		/// </summary>
		private void stopStone ()
		{
				Target_to.m_character.skeleton.R = 255f / 255f;
				Target_to.m_character.skeleton.G = 255f / 255f;
				Target_to.m_character.skeleton.B = 255f / 255f;

				Target_to.runIdle ();
		}

		/// <summary>
		/// Removes all poison.
		/// </summary>
		public void removeAllPoison ()
		{
				PoisonList.Clear ();
				updateEffect ();

				stopStone ();
		}

		/// <summary>
		/// Removes the poison.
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
		public void removePoison (SYSkillManager.eSkillType skill_type, SYCharacterScript target_from, Dictionary<string, object> skill_info, SYPoison.ePoisonKind kind)
		{
				if (kind == SYPoison.ePoisonKind.ALL) {
						removeAllPoison ();
						return;
				}

				removePoison (kind);
				
		}

		public void removePoison (SYPoison.ePoisonKind kind)
		{

				// Walks backwards so RemoveAt does not skip entries; every entry of the kind is
				// removed, whichever skill applied it.
				for (int ii = PoisonList.Count - 1; ii >= 0; ii--) { 
						SYPoison poison = PoisonList [ii];
						if (poison.Kind == kind) {          
								PoisonList.RemoveAt (ii);
						}
				}
				
				updateEffect ();

				if (kind == SYPoison.ePoisonKind.STONE) {
						stopStone ();
				}
		}

		/// <summary>
		/// Iterates backwards so expired entries can be removed in place. Damage comes before the
		/// turn check, so a poison still deals its damage on the turn it expires.
		/// </summary>
		public void updateSkill ()
		{
				bool changed = false;
				for (int ii = PoisonList.Count - 1; ii  >= 0; ii--) { 
						SYPoison poison = PoisonList [ii];

						// 독상태일 경우 데미지
						poison.damagePoison ();

						// 타겟이 죽은 경우 return;
						if (poison.Target_to.IsDie || PoisonList.Count == 0) {
								return;
						}
						
						if (!poison.checkNextTurn ()) {
								changed = true;
								PoisonList.RemoveAt (ii);
								if (poison.Kind == SYPoison.ePoisonKind.STONE) {
										stopStone ();
								}
						}
       
				}

				if (changed) {
						updateEffect ();
				}
		}

		/// <summary>
		/// Brings m_PoisonEffectList into line with PoisonList in two passes. The keys are copied
		/// to a list first so entries can be removed from the dictionary inside the loop.
		/// </summary>
		public void updateEffect ()
		{

				List<SYPoison.ePoisonKind> removeList = new List<SYPoison.ePoisonKind> (m_PoisonEffectList.Keys);

				foreach (SYPoison.ePoisonKind pKind in removeList) {
						// isRemove is set when a poison of this kind is still present; the effect
						// is detached only when it stays false.
						bool isRemove = false;

						foreach (SYPoison poison in PoisonList) {
								if (poison.Kind == pKind) {
										isRemove = true;
										break;
								}
						}

						if (!isRemove) {
								GameObject oldEffect = m_PoisonEffectList [pKind];
								Target_to.removeChild (oldEffect);
								m_PoisonEffectList.Remove (pKind);
						}
				}

				foreach (SYPoison poison in PoisonList) {
						// Each newly present kind gets a single effect even when several entries
						// share it; kinds with an empty path are skipped and checked again on
						// every call.
						if (!m_PoisonEffectList.ContainsKey (poison.Kind)) {
								string effectPath = poison.getEffectPath ();
								if (effectPath.Length < 2) {
										continue;
								}

								GameObject effect = Target_to.runEffectAutoFlipX (effectPath, -1f, string.Empty, true);
								m_PoisonEffectList [poison.Kind] = effect;
						}
				}
		}
}
