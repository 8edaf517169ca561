/*
 * Tracks the passive weapon skills of one character and answers whether any is active for a given
 * kind or type. addEquipInfo resolves an equipped item to its equipment row,
 * SYPassiveSkillItem.setInfo loads the linked weapon skill row, and the item is kept in
 * m_PassiveList. updateChance rerolls every item of the requested kind. The queries that follow
 * read the flags those rolls left until reset clears them. Items of kind EQUIP ignore the flag and
 * count as active whenever their type is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class SYPassiveSkillInfo
{
	private SYCharacterScript m_Character = null;

	private List <SYPassiveSkillItem> m_PassiveList = new List<SYPassiveSkillItem> ();

	public SYPassiveSkillInfo (SYCharacterScript character)
	{
		m_Character = character;
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void reset ()
	{
		// Only the stored flag is cleared; EQUIP items still report active afterwards because
		// Is_Active bypasses the flag for them.
		foreach (SYPassiveSkillItem item in m_PassiveList) {
			item.Is_Active = false;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is no miss.
	/// </summary>
	/// <value><c>true</c> if this instance is no miss; otherwise, <c>false</c>.</value>
	public bool Is_NoMiss {
		get {
			// True as soon as any ATTACK-kind item is active from its last roll.
			foreach (SYPassiveSkillItem item in m_PassiveList) {
				if (item.getIsActive (eSYPassiveSkill_Kind.ATTACK)) {
					return true;
				}
			}
			return false;
		}
	}

	public SYPassiveSkillItem getActivePassive (eSYPassiveSkill_Kind passiveKind)
	{
		foreach (SYPassiveSkillItem item in m_PassiveList) {
			if (item.getIsActive (passiveKind)) {
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Only the first item of the kind is changed because of the break; later items of the same
	/// kind keep their flags.
	/// </summary>
	public void setActive (eSYPassiveSkill_Kind passiveKind, bool isActive)
	{
		foreach (SYPassiveSkillItem item in m_PassiveList) {
			if (item.Kind == passiveKind) {
				item.Is_Active = isActive;
				break;
			}
		}
	}

	public bool getIsActive (eSYPassiveSkill_Kind passiveKind)
	{		
		foreach (SYPassiveSkillItem item in m_PassiveList) {
			if (item.getIsActive (passiveKind)) {
				return true;
			}
		}
		return false;
	}

	public bool getIsActive (eSYPassiveSkill_Type passiveType)
	{
		
		foreach (SYPassiveSkillItem item in m_PassiveList) {
			if (item.getIsActive (passiveType)) {
				return true;
			}
		}
		return false;
	}

	public bool getIsActive (eSYPassiveSkill_Type passiveType, int intValue)
	{
		
		foreach (SYPassiveSkillItem item in m_PassiveList) {
			if (item.getIsActive (passiveType) && item.IntValue == intValue) {
				return true;
			}
		}
		return false;
	}

	public List<SYPassiveSkillItem> getActivePassiveList (eSYPassiveSkill_Type passiveType)
	{
		List<SYPassiveSkillItem> actives = new List<SYPassiveSkillItem> ();

		foreach (SYPassiveSkillItem item in m_PassiveList) {
			if (item.getIsActive (passiveType)) {
				actives.Add (item);
			}
		}
		
		return actives;
	}
	
	public List<SYPassiveSkillItem> getActivePassiveList (eSYPassiveSkill_Type passiveType, int intValue)
	{
		List<SYPassiveSkillItem> actives = new List<SYPassiveSkillItem> ();
		
		foreach (SYPassiveSkillItem item in m_PassiveList) {
			if (item.getIsActive (passiveType) && item.IntValue == intValue) {
				actives.Add (item);
			}
		}
		
		return actives;
	}

	/// <summary>
	/// Product of Chance over the active items of the type; with no active item the result is 1.
	/// </summary>
	public float getActiveMultiChance (eSYPassiveSkill_Type passiveType)
	{
		float result = 1;

		List<SYPassiveSkillItem> actives = getActivePassiveList (passiveType);

		foreach (SYPassiveSkillItem item in actives) {
			result *= item.Chance;	
		}
		
		return result;
	}

	/// <summary>
	/// Sum of Chance over the active items of the type, 0 when none is active.
	/// </summary>
	public float getActiveSumChance (eSYPassiveSkill_Type passiveType)
	{
		float result = 0;
		
		List<SYPassiveSkillItem> actives = getActivePassiveList (passiveType);
		
		foreach (SYPassiveSkillItem item in actives) {
			result += item.Chance;	
		}
		
		return result;
	}

	public float getActiveMultiChance (eSYPassiveSkill_Type passiveType, int intValue)
	{
		float result = 1;
		
		List<SYPassiveSkillItem> actives = getActivePassiveList (passiveType, intValue);
		
		foreach (SYPassiveSkillItem item in actives) {
			result *= item.Chance;	
		}
		
		return result;
	}

	public float getActiveMultiValue (eSYPassiveSkill_Type passiveType)
	{
		float result = 1;

		List<SYPassiveSkillItem> actives = getActivePassiveList (passiveType);

		foreach (SYPassiveSkillItem item in actives) {
			result *= item.Value;	
		}

		return result;
	}

	/// <summary>
	/// A null row adds nothing. Otherwise the item is added even if its skill row is missing, and
	/// in that case it keeps type NONE and never reports active.
	/// </summary>
	public void addEquipmentInfo (Dictionary<string, object> equipment_info, int skill_level)
	{
		if (equipment_info == null)
			return;
		SYPassiveSkillItem skillInfo = new SYPassiveSkillItem (m_Character);
		skillInfo.setInfo (equipment_info, skill_level);

		m_PassiveList.Add (skillInfo);
	}

	/// <summary>
	/// The equipment row is found by matching the item's item_id against the weapon_id column of
	/// equipments_list; skill_level comes from the equipped item itself.
	/// </summary>
	public void addEquipInfo (Dictionary<string, object> equip_info)
	{
		if (equip_info == null)
			return;

		string weapon_id = SYDefine.convertObjectToString (equip_info, "item_id");
		int skill_level = SYDefine.convertObjectToInt (equip_info, "skill_level");

		Dictionary<string, object> data = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey ("equipments_list", weapon_id, "weapon_id");
		addEquipmentInfo (data, skill_level);
	}

	/// <summary>
	/// Silence blocks every passive roll and leaves all flags as they were. Otherwise every item is
	/// asked to roll with no early exit, so each item of the kind gets a fresh result. The return
	/// is true if at least one roll succeeded.
	/// </summary>
	public bool updateChance (eSYPassiveSkill_Kind passiveKind)
	{
		if (m_Character.SkillManager.PoisonManager.IsPosion (SYPoison.ePoisonKind.SILENCE)) {
			return false;
		}
		bool result = false;
		foreach (SYPassiveSkillItem item in m_PassiveList) {
			if (item.updateChance (passiveKind)) {
				result = true;
			}
		}
		return result;
	}
}

/// <summary>
/// One passive skill built from a weapon skill row. Type, Kind, Value, IntValue and Chance are
/// filled by setPassiveInfo; until then Type and Kind stay NONE.
/// </summary>
public class SYPassiveSkillItem
{
	private SYCharacterScript m_Character = null;

	public int index;
	public string skill_id = string.Empty;
	public string skill_name = string.Empty;
	public string description = string.Empty;
	public int Skill_level = 1;
	
	public eSYPassiveSkill_Type Type = eSYPassiveSkill_Type.NONE;
	public eSYPassiveSkill_Kind Kind = eSYPassiveSkill_Kind.NONE;
	
	public float Value;
	public int IntValue;
	public float Chance;
	
	private Dictionary<string, object> Passiveinfo;

	public SYPassiveSkillItem (SYCharacterScript character)
	{
		m_Character = character;
		Type = eSYPassiveSkill_Type.NONE;
		Kind = eSYPassiveSkill_Kind.NONE;
	}

	/// <summary>
	/// Reads IntValue as a poison kind, e.g. IntValue 6 gives SILENCE and 1 gives POISON.
	/// </summary>
	public SYPoison.ePoisonKind PoisionKind {
		get {
			return (SYPoison.ePoisonKind)IntValue;
		}
	}

	private bool is_active = false;

	/// <summary>
	/// Type or Kind NONE always reads false and EQUIP always reads true. Only ATTACK and DAMAGE
	/// items depend on the flag set by rolls, setActive or reset.
	/// </summary>
	public bool Is_Active {
		get {
			if (Type == eSYPassiveSkill_Type.NONE) {
				return false;
			}
			if (Kind == eSYPassiveSkill_Kind.NONE) {
				return false;
			}
			if (Kind == eSYPassiveSkill_Kind.EQUIP) {
				return true;
			}
			return is_active;
		}
		set {
			is_active = value;
		}
	}

	public bool getIsActive (eSYPassiveSkill_Kind passiveKind)
	{
		if (Kind != passiveKind) {
			return false;
		}
		return Is_Active;
	}
	
	public bool getIsActive (eSYPassiveSkill_Type passiveType)
	{
		if (Type != passiveType) {
			return false;
		}
		return Is_Active;
	}
	
	/// <summary>
	/// The equipment row's skill column names the weapon skill. The level is stored before
	/// setPassiveInfo runs because it selects which probability column is read.
	/// </summary>
	public void setInfo (Dictionary<string, object> weapon_info, int skill_level)
	{
		skill_id = weapon_info ["skill"].ToString ();
		Skill_level = skill_level;
		setPassiveInfo ((Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey ("weapon_skill_list", skill_id, "skill_id"));
	}

	/// <summary>
	/// Only EQUIP items count as active without a roll. NONE or an unlisted type gives kind NONE,
	/// which keeps the item inactive.
	/// </summary>
	public eSYPassiveSkill_Kind getKind (eSYPassiveSkill_Type type)
	{
		switch (type) {
		case eSYPassiveSkill_Type.DMG_UP:
		case eSYPassiveSkill_Type.SP_UP:
		case eSYPassiveSkill_Type.POISION:
		case eSYPassiveSkill_Type.ALL_ATTACK:
		case eSYPassiveSkill_Type.DRAIN_HP:
		case eSYPassiveSkill_Type.MORE_TURN:
		case eSYPassiveSkill_Type.IGNORE_DEF:
			return eSYPassiveSkill_Kind.ATTACK;
		case eSYPassiveSkill_Type.COUNTER_ATTACK:
		case eSYPassiveSkill_Type.AVOID:
			return eSYPassiveSkill_Kind.DAMAGE;
		case eSYPassiveSkill_Type.ELEMENT_UP:
		case eSYPassiveSkill_Type.ELEMENT_DOWN:
		case eSYPassiveSkill_Type.HEAL_HP_UP:
		case eSYPassiveSkill_Type.HEAL_SP_UP:
		case eSYPassiveSkill_Type.REDUCE_SP:
		case eSYPassiveSkill_Type.GUARD_UP:
		case eSYPassiveSkill_Type.DEFAULT_SP_UP:
		case eSYPassiveSkill_Type.P_SKILL_PROB_UP:
		case eSYPassiveSkill_Type.MON_TYPE_DMG_UP:
		case eSYPassiveSkill_Type.STATUS_UP:
		case eSYPassiveSkill_Type.MAX_SP_UP:
			return eSYPassiveSkill_Kind.EQUIP;
		default:
			return eSYPassiveSkill_Kind.NONE;
		}
	}

	/// <summary>
	/// An unrecognised type string gives NONE, so the item never becomes active.
	/// </summary>
	public eSYPassiveSkill_Type convertStringToPassiveID (string passiveStr)
	{
		switch (passiveStr) {
		case "DMG_UP":
			return eSYPassiveSkill_Type.DMG_UP;
		case "SP_UP":
			return eSYPassiveSkill_Type.SP_UP;
		case "POISION":
			return eSYPassiveSkill_Type.POISION;
		case "ALL_ATTACK":
			return eSYPassiveSkill_Type.ALL_ATTACK;
		case "DRAIN_HP":
			return eSYPassiveSkill_Type.DRAIN_HP;
		case "MORE_TURN":
			return eSYPassiveSkill_Type.MORE_TURN;
		case "IGNORE_DEF":
			return eSYPassiveSkill_Type.IGNORE_DEF;
		case "COUNTER_ATTACK":
			return eSYPassiveSkill_Type.COUNTER_ATTACK;
		case "AVOID":
			return eSYPassiveSkill_Type.AVOID;
		case "ELEMENT_UP":
			return eSYPassiveSkill_Type.ELEMENT_UP;
		case "ELEMENT_DOWN":
			return eSYPassiveSkill_Type.ELEMENT_DOWN;
		case "HEAL_HP_UP":
			return eSYPassiveSkill_Type.HEAL_HP_UP;
		case "HEAL_SP_UP":
			return eSYPassiveSkill_Type.HEAL_SP_UP;
		case "REDUCE_SP":
			return eSYPassiveSkill_Type.REDUCE_SP;
		case "GUARD_UP":
			return eSYPassiveSkill_Type.GUARD_UP;
		case "DEFAULT_SP_UP":
			return eSYPassiveSkill_Type.DEFAULT_SP_UP;
		case "P_SKILL_PROB_UP":
			return eSYPassiveSkill_Type.P_SKILL_PROB_UP;
		case "MON_TYPE_DMG_UP":
			return eSYPassiveSkill_Type.MON_TYPE_DMG_UP;
		case "STATUS_UP":
			return eSYPassiveSkill_Type.STATUS_UP;
		case "MAX_SP_UP":
			return eSYPassiveSkill_Type.MAX_SP_UP;
		default:
			return eSYPassiveSkill_Type.NONE;
		}
	}

	public string getTypeToString ()
	{
		return SYDefine.convertObjectToString (Passiveinfo, "type");
	}

	/// <summary>
	/// A null row leaves the item unchanged. The value column is read twice: IntValue through
	/// convertObjectToInt, and Value as a float that falls back to IntValue when the text is not a
	/// float. Chance comes from the level's column, e.g. Skill_level 3 reads lv3_prob. Kind is
	/// derived last, from the parsed Type.
	/// </summary>
	private void setPassiveInfo (Dictionary<string, object> info)
	{
		if (info == null)
			return;
		
		Passiveinfo = info;

		index = int.Parse (info ["index"].ToString ());

		skill_id = info ["skill_id"].ToString ();
		skill_name = info ["skill_name"].ToString ();
		description = info ["description"].ToString ();
		
		Type = convertStringToPassiveID (info ["type"].ToString ());
		
		IntValue = SYDefine.convertObjectToInt (info, "value");

		if (!float.TryParse (info ["value"].ToString (), out Value)) {
			Value = IntValue;
		}
		
		Chance = float.Parse (info ["lv" + Skill_level + "_prob"].ToString ());

		Kind = getKind (Type);
	}

	/// <summary>
	/// In a tutorial mission no roll happens. The item is overwritten with the tutorial's passive
	/// row and made active whenever that id is longer than one character, regardless of
	/// passiveKind.
	/// </summary>
	public bool updateChance (eSYPassiveSkill_Kind passiveKind)
	{
		if (SYGameDataManager.Instance.GetMissionType () == SYGameDataManager.eMissionType.TutorialMission) {
			string passiveID = SYTutorialManager.Instance.getPassiveID ();
			if (passiveID.Length > 1) {
				setPassiveInfo ((Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey ("weapon_skill_list", passiveID, "skill_id"));
				is_active = true;
			} else {
				is_active = false;
			}
			return is_active;
		}
		if (Kind != passiveKind) {
			return false;
		}
		
		if (Type == eSYPassiveSkill_Type.NONE) {
			return false;
		}

		// Chance works as a percentage and is scaled by the P_SKILL_RATE buff product and by the
		// P_SKILL_PROB_UP factor from findPassiveValue. Range(0, 1000) yields 0 to 999, and the
		// roll succeeds when it is at most currChance * 10. Example: Chance 30 with both factors
		// at 1 succeeds on rolls 0 to 300, which is 301 of 1000.
		float currChance = Chance;
		currChance *= m_Character.SkillManager.getBuffValue (SYBuff.eBuffKind.P_SKILL_RATE);
		currChance *= SYGameLogicProcess.Instance.findPassiveValue (m_Character.IsEnemy, eSYPassiveSkill_Type.P_SKILL_PROB_UP, 0);
		int rand_Chance = UnityEngine.Random.Range (0, 1000);

		is_active = (rand_Chance <= (currChance * 10f));

		// Only a successful roll reports the PVP bonus for using a passive skill.
		if (is_active) {
			SYGameLogicProcess.Instance.setPVPPoint (SYGameLogicProcess.ePVP_Bonus_Point.Use_PassiveSkill);	
		}
		
		return is_active;
	}
}
