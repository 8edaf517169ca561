/*
 * Builds, queues and replays battle actions: each action is a list of per-target steps whose
 * damage, skill type, move place or turn order is worked out when the action is set. A set method
 * calls init, which appends a new SYActionList to the shared queue and makes it the current list,
 * and then adds SYActionObject steps to that list through makeActionObject. The play overloads
 * look up a queued list, send it to the room first during an arena battle when it was made
 * locally, and then hand it to SYGameLogicProcess. Attack and skill lists stay queued until
 * runDamage applies the stored results, while all other lists are removed as they play. Packets
 * received from peers are rebuilt into the same queue by responseServer, flagged IsServerPacket,
 * and can only be played through the server path.
 */
using UnityEngine;
using System.Collections.Generic;

using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

/// <summary>
/// Reached through the lazily created Instance, so every caller shares one queue (m_ActionsList)
/// and one current list (m_nowActionList).
/// </summary>
public class SYActionManager
{
	/// <summary>
	/// One step of an action: a source, an optional target and the outcome already worked out for
	/// them (value, int value, miss flag, triggered passive ids). Steps are serialized for network
	/// play and read back by play and runDamage.
	/// </summary>
	public class SYActionObject
	{
		private SYCharacterScript m_from;
		private SYCharacterScript m_target;
		private float m_action_Value;
		/// <summary>
		/// Holds the move place for Move actions and the skill type for Skill actions, because the
		/// SkillType property reads and writes this same field.
		/// </summary>
		private int m_action_IntValue;
		private bool m_is_miss;

		/// <summary>
		/// An empty id means no passive fired; play and runDamage test Length &gt; 0 to switch the
		/// ATTACK or DAMAGE passive on or off.
		/// </summary>
		private string m_from_passive_id = string.Empty;
		private string m_target_passive_id = string.Empty;
		private string m_action_id = string.Empty;
		private List<SYCharacterScript> m_turn_list = new List<SYCharacterScript>();
		private string m_message = string.Empty;

		public SYActionObject(SYCharacterScript from)
		{
			// Untargeted steps (move, defense, none, next turn, skip) keep a null target, and
			// convertActionToSFSObject then writes no "target" entry.
			init(from, null);
		}

		public SYActionObject(SYCharacterScript from, SYCharacterScript target)
		{
			init(from, target);
		}
		
		public SYCharacterScript From { get { return m_from; } }
		public SYCharacterScript Target { get { return m_target; } }

		public string From_PassiveID
		{
			get { return m_from_passive_id; }
			set { m_from_passive_id = value; }
		}
		public string Target_PassiveID
		{
			get { return m_target_passive_id; }
			set { m_target_passive_id = value; }
		}

		public string Action_ID
		{
			get { return m_action_id; }
			set { m_action_id = value; }
		}

		public float Action_Value
		{
			get { return m_action_Value; }
			set { m_action_Value = value; }
		}
		public int Action_IntValue
		{
			get { return m_action_IntValue; }
			set { m_action_IntValue = value; }
		}

		public bool IsMiss
		{
			get { return m_is_miss; }
			set { m_is_miss = value; }
		}

		public List<SYCharacterScript> TurnList { get { return m_turn_list; } }

		public string Message
		{
			set { m_message = value; }
			get { return m_message; }
		}

		/// <summary>
		/// Stored in Action_IntValue, so setting a skill type replaces any int value and is sent
		/// over the network as "int_value".
		/// </summary>
		public SYSkillManager.eSkillType SkillType
		{
			set { m_action_IntValue = (int)value; }
			get { return (SYSkillManager.eSkillType)m_action_IntValue; }
		}

		/// <summary>
		/// Clears source, target, ids, values, the miss flag and the turn list so a step starts
		/// from zero damage and no passives.
		/// </summary>
		public void init(SYCharacterScript from, SYCharacterScript target)
		{
			m_from = from;
			m_target = target;
			From_PassiveID = string.Empty;
			Target_PassiveID = string.Empty;
			Action_ID = string.Empty;
			Action_Value = 0;
			Action_IntValue = 0;
			IsMiss = false;
			m_turn_list.Clear();
		}

		/// <summary>
		/// May run several times on one step, because makeActionObject(target) returns the existing
		/// step when the same target is hit again; each call adds to the running total.
		/// </summary>
		public void initNormalAttack(float damageRate = 1f)
		{
			// Once the total has been marked a miss, later hits on this target add nothing.
			if (IsMiss) return;

			// Requires a target; addNormalAttack_addTarget never creates a normal attack step
			// without one.
			SYPassiveSkillItem from_passive = m_from.PassiveInfo.getActivePassive(eSYPassiveSkill_Kind.ATTACK);
			SYPassiveSkillItem target_passive = m_target.PassiveInfo.getActivePassive(eSYPassiveSkill_Kind.DAMAGE);

			if (from_passive != null) From_PassiveID = from_passive.skill_id;
			if (target_passive != null) Target_PassiveID = target_passive.skill_id;

			// The flag passed to getDamage is true only for the first hit on this target. Example:
			// a first hit of 40 gives 40; a later splash hit where getDamage returns 20 at rate
			// 0.15 adds 3, giving 43.
			Action_Value += From.getDamage(Target, Action_Value == 0f) * damageRate;
			// A total of zero or less counts as a miss.
			IsMiss = Action_Value <= 0f;
		}

		public void initSkill(SYSkillManager.eSkillType skill_type, string skill_id)
		{
			// Looks up the skill row in the "active_skill_list" table by its "skill_id" column.
			Dictionary<string, object> skill_info = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("active_skill_list", skill_id, "skill_id");
			initSkill(skill_type, skill_info);
		}
		public void initSkill(SYSkillManager.eSkillType skill_type, Dictionary<string, object> skill_info)
		{
			Action_ID = SYDefine.convertObjectToString(skill_info, "skill_id");
			SkillType = skill_type;

			// The skill manager returns -1 for a miss, and that -1 is also kept as the step's
			// value.
			int damage = From.SkillManager.getDamage(skill_type, Target, skill_info);

			Action_Value = damage;
			IsMiss = damage == -1;
		}

		public void initMove(int place)
		{
			Action_IntValue = place;
		}

		public void initItem(string item_id)
		{
			Action_ID = item_id;
		}

		public void initNexturn(List<SYCharacterScript> turn_list)
		{
			// Copies the caller's entries into this step's own list, which init has already
			// emptied.
			m_turn_list.AddRange(turn_list.ToArray());
		}

		public void initSkip(float delay, string message)
		{
			// For a skip, Action_Value carries the delay that is passed on to actionTurnSkip.
			Action_Value = delay;
			Message = message;
		}
	}
	/// <summary>
	/// Values travel as ints in packets ("type"), so both peers need the same member order.
	/// </summary>
	public enum eActionType
	{
		normalAttack,
		Skill,
		Move,
		Defense,
		Item,

		None,
		NextTurn,
		Skip
	}
	/// <summary>
	/// One queued action from one character: the action type, its ordered steps, and whether it was
	/// rebuilt from a received packet.
	/// </summary>
	public class SYActionList
	{
		private eActionType m_action_type;
		private SYCharacterScript m_from;
		private bool m_isServerPacket;
		
		private List<SYActionObject> m_ActionList = new List<SYActionObject>();

		public SYActionList(SYCharacterScript from, eActionType actionType)
		{
			m_from = from;
			m_action_type = actionType;
		}

		public eActionType ActionType
		{
			get { return m_action_type; }
		}

		public SYCharacterScript From { get { return m_from; } }

		public List<SYActionObject> ActionList
		{
			get { return m_ActionList; }
		}

		public bool IsServerPacket
		{
			get { return m_isServerPacket; }
			set { m_isServerPacket = value; }
		}

		/// <summary>
		/// True until the first step is added, which marks the target being handled as the primary
		/// one.
		/// </summary>
		public bool isDefaultTarget()
		{
			return m_ActionList.Count == 0;
		}

		public void addAction(SYActionObject action)
		{
			m_ActionList.Add(action);
		}

		/// <summary>
		/// With isDuplication false, a target that already has a step gets that step back, so hits
		/// on it add up; with true a new step is always appended, so one target can hold several
		/// entries. Both paths compare targets with Equals on each existing step's target.
		/// </summary>
		public SYActionObject makeActionObject(SYCharacterScript target, bool isDuplication)
		{
			if (!isDuplication)
			{
				foreach (SYActionObject obj in m_ActionList)
				{
					if (obj.Target.Equals(target))
					{
						return obj;
					}
				}
			}
			
			SYActionObject new_action = new SYActionObject(m_from, target);
			addAction(new_action);
			return new_action;
		}
	    /// <summary>
	    /// Creates an untargeted step for actions that only need the source.
	    /// </summary>
	    public SYActionObject makeActionObject()
		{
			SYActionObject new_action = new SYActionObject(m_from);
			addAction(new_action);
			return new_action;
		}
	}

	/// <summary>
	/// The list the private makeActionObject helpers write into; init sets it, so each set method
	/// must call init before adding steps.
	/// </summary>
	private SYActionList m_nowActionList;
	/// <summary>
	/// Queue in insertion order; playFirstAction and the findFirst helpers return the earliest
	/// match.
	/// </summary>
	private List<SYActionList> m_ActionsList = new List<SYActionList>();
	public SYActionManager()
	{
		clearAll();
	}

	/// <summary>
	/// Valid only after init has set a current list.
	/// </summary>
	public SYCharacterScript From { get { return m_nowActionList.From; } }
	public eActionType ActionType { get { return m_nowActionList.ActionType; } }

	private static SYActionManager s_instance = null;
	public static SYActionManager Instance
	{
		get
		{
			// Created on first access and reused afterwards.
			if (s_instance == null)
			{
				s_instance = new SYActionManager();
			}
			return s_instance;
		}
	}

	#region 초기화
	/// <summary> 액션 전체 초기화 </summary>
	public void clearAll()
	{
		// Empties the queue only; m_nowActionList still points at the last list that was built.
		m_ActionsList.Clear();
	}
	/// <summary> 첫번째 요소 초기화(캐릭터 기준) </summary>
	public void clearFirstFrom(SYCharacterScript from)
	{
		// Removes only the earliest list queued for that character, without playing it.
		SYActionList action = findFirstFrom(from);
		if(action != null)
		{
			m_ActionsList.Remove(action);
		}
	}
	#endregion

	#region 찾기
	/// <summary> 가입되어있는 캐릭터로 액션 정보를 찾는다. </summary>
	private SYActionList findFirstFrom(SYCharacterScript from)
	{
		foreach (SYActionList action in m_ActionsList)
		{
			if (action.From.Equals(from))
			{
				return action;
			}
		}
		return null;
	}
	/// <summary> 2개의 대상을 참조하여 가장 첫번째 행동을 찾는다. </summary>
	private SYActionList findFirstFrom(SYCharacterScript from, eActionType actionType)
	{
		foreach (SYActionList action in m_ActionsList)
		{
			if (action.From.Equals(from) && action.ActionType == actionType)
			{
				return action;
			}
		}
		return null;
	}
	private SYActionList findFirstActionType(eActionType actionType)
	{
		foreach (SYActionList action in m_ActionsList)
		{
			if (action.ActionType == actionType)
			{
				return action;
			}
		}
		return null;
	}
	/// <summary>
	/// Front of the queue, or null when nothing is queued.
	/// </summary>
	private SYActionList findFirstAction()
	{
		if (m_ActionsList.Count > 0)
		{
			return m_ActionsList[0];
		}
		return null;
	}
	#endregion

	#region 추가
	private void addObject(SYActionList actionObj)
	{
		m_ActionsList.Add(actionObj);
	}

	private SYActionObject makeActionObject(SYCharacterScript target, bool isDuplication = false)
	{
		return m_nowActionList.makeActionObject(target, isDuplication);
	}
	private SYActionObject makeActionObject()
	{
		return m_nowActionList.makeActionObject();
	}
	#endregion

	/// <summary> 초기화 함수 설정한 데이터에 진행되는 행동 리스트 생성 </summary>
	private SYActionList init(SYCharacterScript from, eActionType actionType)
	{
		// Always appends, even when the character already has a list queued; lists from one
		// character then play in the order they were set.
		m_nowActionList = new SYActionList(from, actionType);
		m_ActionsList.Add(m_nowActionList);
		return m_nowActionList;
	}

	/// <summary> 기본 공격 전용 액션 대상자 추가 </summary>
	private void addNormalAttack_addTarget(int px, int py, float damageRate)
	{
		SYCharacterScript target = null;
		// PANIC swaps sides: an attacker under it looks up cells on its own side, so a player
		// (IsEnemy false) searches the players' grid.
		bool isEnemy = From.IsEnemy;
		if (From.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.PANIC))
		{
			isEnemy = !isEnemy;
		}

		if (isEnemy)
		{
			// Grid lookups can return null for an empty cell; the overload below ignores null
			// targets.
			target = SYGameLogicProcess.Instance.findPlayer(px, py);
		}
		else
		{
			target = SYGameLogicProcess.Instance.findMonsterSize(px, py);
		}

		addNormalAttack_addTarget(target, damageRate);
	}

	/// <summary> 기본 전체 공격 액션 대상자 추가 </summary>
	private void addNormalAttack_addAllTarget(float damageRate, SYCharacterScript defaultCharacter)
	{
		bool isEnemy = From.IsEnemy;
		// The given character is added first, so it becomes the primary target, rolls its DAMAGE
		// passive and is ActionList[0], which play animates.
		addNormalAttack_addTarget(defaultCharacter, damageRate);

		if (From.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.PANIC))
		{
			isEnemy = !isEnemy;
		}

		if (isEnemy)
		{
			foreach (SYCharacterScript target in SYGameLogicProcess.Instance.Players)
			{
				// Skipped here because it already received its hit above.
				if (defaultCharacter.Equals(target)) continue;
				addNormalAttack_addTarget(target, damageRate);
			}
		}
		else
		{
			foreach (SYCharacterScript target in SYGameLogicProcess.Instance.Monsters)
			{
				if (defaultCharacter.Equals(target)) continue;
				addNormalAttack_addTarget(target, damageRate);
			}
		}
	}

	/// <summary> 기본 공격 전용 액션 대상자 추가 </summary>
	private void addNormalAttack_addTarget(SYCharacterScript target, float damageRate)
	{
		if (target == null) return;

		// Skips self-hits, which can happen under PANIC or when a splash cell is the attacker's
		// own.
		if (target.Equals(From)) return;

		// Only the primary target rolls its DAMAGE passive chance. For later targets both passive
		// states are reset before the hit is computed; the primary step has already stored its
		// passive ids, so it keeps them.
		if (m_nowActionList.isDefaultTarget())
		{
			target.PassiveInfo.updateChance(eSYPassiveSkill_Kind.DAMAGE);
		}
		else
		{
			From.PassiveInfo.reset();
			target.PassiveInfo.reset();
		}

		makeActionObject(target).initNormalAttack(damageRate);
	}

	/// <summary> 기본 공격 액션 설정(범위 스킬 내부에서도 호출 됨 데이터에 대해서 가공해야함) </summary>
	public void setNormalAttack(SYCharacterScript from, SYCharacterScript target)
	{
		// The ATTACK passive chance is rolled once per attack, before any target is processed.
		init(from, eActionType.normalAttack);
		from.PassiveInfo.updateChance(eSYPassiveSkill_Kind.ATTACK);

		int tx = target.PosX;
		int ty = target.PosY;
		// For a larger target standing on row 0 the row is moved to 1 for the splash offsets.
		// Example: a size-2 target at (3,0) gives ty = 1, so a 2SWORD also tries cells (3,0) and
		// (3,2).
		if(target.CharacterSize > 1 && ty == 0)
		{
			ty++;
		}

		# region 패시브 스킬로 [전체 공격]이 발동되었는지 확인
		// A triggered ALL_ATTACK passive replaces the weapon pattern: every character on the
		// target side is hit at the passive's multiplier.
		if (from.PassiveInfo.getIsActive(eSYPassiveSkill_Type.ALL_ATTACK))
		{
			addNormalAttack_addAllTarget(from.PassiveInfo.getActiveMultiValue(eSYPassiveSkill_Type.ALL_ATTACK), target);
		}
		# endregion
		# region 튜토리얼은 별도 비율 적용
		else if(SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission)
		{
			// Tutorial rates split the hit across cells, e.g. SPEAR gives 0.5 to the target and
			// 0.2 each to the two cells behind it, 0.9 in total.
			switch (from.m_WeaponType)
			{
				case "1SWORD": // 한손검(범위 0.9, 옆칸 0.35)
					addNormalAttack_addTarget(target, 0.9f);
					addNormalAttack_addTarget(tx + 1, ty, 0.35f);
					break;
				case "DAGGER":case "STAFF":case "BOW": // 핵심 타격
					addNormalAttack_addTarget(target, 1f);
					break;
				case "2SWORD": //이도류는 상/하 일격 추가
					addNormalAttack_addTarget(target, 0.6f);
					addNormalAttack_addTarget(tx, ty - 1, 0.2f);
					addNormalAttack_addTarget(tx, ty + 1, 0.2f);
					break;
				case "SPEAR": //창은 관통 2회
					addNormalAttack_addTarget(target, 0.5f);
					addNormalAttack_addTarget(tx + 1, ty, 0.2f);
					addNormalAttack_addTarget(tx + 2, ty, 0.2f);
					break;
				case "AXE": //도끼는 다방향 1회씩
					addNormalAttack_addTarget(target, 0.55f);
					addNormalAttack_addTarget(tx, ty - 1, 0.15f);
					addNormalAttack_addTarget(tx, ty + 1, 0.15f);
					addNormalAttack_addTarget(tx + 1, ty, 0.15f);
					break;
				default:
					addNormalAttack_addTarget(target, 1f);
					break;
			}
		}
		# endregion
		else
		{
			// Outside the tutorial the primary target always takes the full rate and splash cells
			// get extra hits. A splash cell that resolves to a character already hit adds to that
			// character's existing step.
			switch (from.m_WeaponType)
			{
				case "1SWORD": // 한손검(범위 1, 옆칸 0.15)
					addNormalAttack_addTarget(target, 1f);
					addNormalAttack_addTarget(tx + 1, ty, 0.15f);
					break;
				case "DAGGER": case "STAFF": case "BOW": // 핵심 타격
					addNormalAttack_addTarget(target, 1f);
					break;
				case "2SWORD": //이도류는 상/하 일격 추가
					addNormalAttack_addTarget(target, 1f);
					addNormalAttack_addTarget(tx, ty - 1, 0.15f);
					addNormalAttack_addTarget(tx, ty + 1, 0.15f);
					break;
				case "SPEAR": //창은 관통 2회
					addNormalAttack_addTarget(target, 1f);
					addNormalAttack_addTarget(tx + 1, ty, 0.2f);
					addNormalAttack_addTarget(tx + 2, ty, 0.1f);
					break;
				case "AXE": //도끼는 다방향 1회씩
					addNormalAttack_addTarget(target, 1f);
					addNormalAttack_addTarget(tx, ty - 1, 0.1f);
					addNormalAttack_addTarget(tx, ty + 1, 0.1f);
					addNormalAttack_addTarget(tx + 1, ty, 0.1f);
					break;
				default:
					addNormalAttack_addTarget(target, 1f);
					break;
			}
		}
	}

	/// <summary> 스킬 전용 액션 대상자 추가 </summary>
	private void addSkill_addTarget(SYSkillManager.eSkillType skill_type, SYCharacterScript target, Dictionary<string, object> skill_info)
	{
		// Duplication is forced so one target can carry separate SELF, MAIN and SUB steps.
		makeActionObject(target, true).initSkill(skill_type, skill_info);
	}

	/// <summary> 스킬 사용 액션 설정 </summary>
	public void setSkill(SYCharacterScript from, string skill_id, int posX, int posY)
	{
		Dictionary<string, object> skill_info = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("active_skill_list", skill_id, "skill_id");
		setSkill(from, skill_info, posX, posY);
	}
	/// <summary> 스킬 사용 액션 설정 </summary>
	public void setSkill(SYCharacterScript from, Dictionary<string, object> skill_info, int posX, int posY)
	{
		// Indexes the row directly, so a row without "self_penalty_type" or "basic_type" throws
		// KeyNotFoundException.
		string self_penalty_type = skill_info["self_penalty_type"].ToString();
		if (self_penalty_type.Equals("NEXT_TURN"))
		{
			// A NEXT_TURN penalty queues a skip with delay 1 ahead of the skill list, so lookups
			// by queue position or by character reach the skip first.
			setSkip(from, 1, string.Empty);
		}

		// Called after setSkip, so the skill steps go into the new list and not into the skip
		// list.
		init(from, eActionType.Skill);

		string basic_type = skill_info["basic_type"].ToString();
		switch (basic_type)
		{
			case "MON_SUMMON": // 몬스터 소환 스킬
				// A summon gets a single MAIN step that targets the caster.
				addSkill_addTarget(SYSkillManager.eSkillType.MAIN, from, skill_info);
				break;
			default: // 나머지
				// The caster's SELF step is ActionList[0]; play and runDamage take the skill id
				// from it.
				addSkill_addTarget(SYSkillManager.eSkillType.SELF, from, skill_info);
				List<SYCharacterScript> targets = From.SkillManager.getTargetList(skill_info, posX, posY);
				foreach (SYCharacterScript target in targets)
				{
					// Each target gets a MAIN step and then a SUB step; play animates only the
					// first MAIN step.
					addSkill_addTarget(SYSkillManager.eSkillType.MAIN, target, skill_info);
					addSkill_addTarget(SYSkillManager.eSkillType.SUB, target, skill_info);
				}
				break;
		}
	}

	/// <summary> 이동  액션 설정 </summary>
	public void setMove(SYCharacterScript from, int place)
	{
		init(from, eActionType.Move);
		makeActionObject().initMove(place);
	}

	/// <summary> 방어  액션 설정 </summary>
	public void setDefense(SYCharacterScript from)
	{
		init(from, eActionType.Defense);
		// An empty step is added so play can read ActionList[0].From.
		makeActionObject();
	}

	/// <summary> 아이템 사용  액션 설정 </summary>
	public void setUseItem(SYCharacterScript from, SYCharacterScript target, string item_id)
	{
		init(from, eActionType.Item);
		makeActionObject(target).initItem(item_id);
	}

	/// <summary> 몬스터 턴을 넘김 액션 설정 </summary>
	public void setMonsterNone(SYCharacterScript from)
	{
		init(from, eActionType.None);
		makeActionObject();
	}

	/// <summary> 턴리셋 액션 설정 </summary>
	public void setNextTurn(SYCharacterScript from, List<SYCharacterScript> turn_list)
	{
		init(from, eActionType.NextTurn);
		makeActionObject().initNexturn(turn_list);
	}

	/// <summary> 턴을 넘김 액션 설정 </summary>
	public void setSkip(SYCharacterScript from, float delay = 0, string message = "")
	{
		init(from, eActionType.Skip);
		makeActionObject().initSkip(delay, message);
	}

	#region 저장한 액션 대상로 액션 실행 순서 정리
	/// <summary> 첫번째 액션을 실행한다. </summary>
	public bool playFirstAction()
	{
		SYActionList action = findFirstAction();
		if (action == null) return false;

		// Passes the list's own flag, so the server-packet check in play always matches.
		return play(action, action.IsServerPacket);
	}
	/// <summary> 공격 타입으로 등록된 액션 리스트를 실행한다. </summary>
	public bool play(eActionType actionType, bool isServerPacket = false)
	{
		SYActionList action = findFirstActionType(actionType);
		return play(action, isServerPacket);
	}
	/// <summary> 첫번째 행동순서를 실행한다. </summary>
	public bool play(SYCharacterScript from, bool isServerPacket = false)
	{
		SYActionList action = findFirstFrom(from);
		return play(action, isServerPacket);
	}
	/// <summary> 액션 리스트를 보고 필요한 실행을 수행한다. </summary>
	public bool play(SYActionList actionList, bool isServerPacket = false)
	{
		if (actionList == null) return false;

		SYCharacterScript from = actionList.From;

		// Local calls play only local lists and server calls only received lists; on a mismatch
		// false is returned and the list stays queued.
		if (actionList.IsServerPacket != isServerPacket) return false;

		// In an arena battle a locally made list this peer may not send is dropped from the queue;
		// one it may send is broadcast and then also played here.
		if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.ArenaBattleMission && !isServerPacket)
		{
			if (!IsPossibleSendServer(actionList))
			{
				m_ActionsList.Remove(actionList);
				return false;
			}
		    sendServer(actionList);
		}

		// Lists built by the set methods always hold at least one step.
		SYActionObject action = actionList.ActionList[0];

        switch (actionList.ActionType)
        {
            case eActionType.normalAttack:
				// Restores the passive states recorded in the primary step, so a received attack
				// shows the same passives the sender computed. The list stays queued for
				// runDamage.
				action.From.PassiveInfo.setActive(eSYPassiveSkill_Kind.ATTACK, action.From_PassiveID.Length > 0);
				action.Target.PassiveInfo.setActive(eSYPassiveSkill_Kind.DAMAGE, action.Target_PassiveID.Length > 0);

				SYPassiveSkillItem passive = action.From.PassiveInfo.getActivePassive(eSYPassiveSkill_Kind.ATTACK);
				if (passive != null)
				{
					SYGameLogicProcess.Instance.setMessage(passive.skill_name, 0);
				}

				SYGameLogicProcess.Instance.actionAttack(action.From, action.Target);
				break;
			case eActionType.Skill:
				// The skill row is taken from the first step's id, which is the caster's SELF step
				// or the summon's MAIN step.
				Dictionary<string, object> skill_info = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("active_skill_list", action.Action_ID, "skill_id");
				foreach (SYActionObject action_info in actionList.ActionList)
				{
					// Animates the first MAIN step and returns, keeping the list queued for
					// runDamage; with no targets this loop finds nothing and the SELF step is used
					// below.
					if (action_info.SkillType == SYSkillManager.eSkillType.MAIN)
					{
						action_info.From.actionSkill_Attack(skill_info, action_info.Target);
						return true;
					}
				}
				action.From.actionSkill_Attack(skill_info, action.Target);
				break;
			case eActionType.Move:
				// Removed before dispatch, so any lookup made during the game-logic call no longer
				// finds it.
				m_ActionsList.Remove(actionList);
				SYGameLogicProcess.Instance.actionMoveUser(action.From, action.Action_IntValue);
				break;
         	case eActionType.Defense:
				m_ActionsList.Remove(actionList);
				SYGameLogicProcess.Instance.actionDefense(action.From);
				break;
			case eActionType.Item:
				m_ActionsList.Remove(actionList);
				SYGameLogicProcess.Instance.actionUseItem_Target(action.From, action.Target, action.Action_ID);
				break;
			case eActionType.None:
				m_ActionsList.Remove(actionList);
				SYGameLogicProcess.Instance.actionMonsterTurnSkip(action.From);
				break;

			# region 네트워크 대전에 사용하는 명령들
			// These types are also produced by received packets during network play.
			case eActionType.NextTurn:
				m_ActionsList.Remove(actionList);
				SYGameLogicProcess.Instance.actionNextTurn(action.TurnList);
				break;
			case eActionType.Skip:
				m_ActionsList.Remove(actionList);
				SYGameLogicProcess.Instance.actionTurnSkip(action.From, action.Action_Value, action.Message);
				break;
			#endregion
        }

		return true;
	}
	#endregion

	#region 네트워크 대전용 데이터 분석,변환 기능
	/// <summary>
	/// Encodes a character as its type plus an id: the arena character's Name for users, the
	/// MonsterKey otherwise.
	/// </summary>
	private SFSObject convertCharacterToSFSObject(SYCharacterScript character)
	{
		SFSObject sendObj = new SFSObject();
		sendObj.PutInt("type", (int)character.CharacterType);
		
		if (character.CharacterType == Character_Type.User)
		{
			SYArenaCharacter arena_character = SYArenaLogicProcess.Instance.findCharacter(character);
			sendObj.PutUtfString("id", arena_character.Name);
		}
		else
		{
			SYMonsterScript mon_character = (SYMonsterScript)character;
			sendObj.PutUtfString("id", mon_character.MonsterKey);
		}

		return sendObj;
	}
	/// <summary>
	/// Reverses the encoding through SYArenaLogicProcess, using the same type and id keys.
	/// </summary>
	public SYCharacterScript convertSFSObjectToCharacter(SFSObject obj)
	{
		int type = obj.GetInt("type");
		string id = obj.GetUtfString("id");
		return SYArenaLogicProcess.Instance.convertIDToCharacter((Character_Type)type, id);
	}
	/// <summary>
	/// Optional keys are written only when they hold a non-default value; addActionList leaves
	/// defaults when a key is missing, so empty ids and zero values still round-trip. "ismiss" is
	/// always written.
	/// </summary>
	private SFSObject convertActionToSFSObject(SYActionObject action)
	{
		SFSObject object_action = new SFSObject();
		# region 기본 정보 First/Second
		SFSObject object_from = convertCharacterToSFSObject(action.From);
		if (action.From_PassiveID.Length > 0) object_from.PutUtfString("passive_id", action.From_PassiveID);
		object_action.PutSFSObject("from", object_from);

		if(action.Target != null)
		{
			SFSObject object_target = convertCharacterToSFSObject(action.Target);
			if (action.Target_PassiveID.Length > 0) object_target.PutUtfString("passive_id", action.Target_PassiveID);
			object_action.PutSFSObject("target", object_target);
		}
		#endregion

		if (action.Action_ID.Length > 0) object_action.PutUtfString("id", action.Action_ID);
		if (action.Message.Length > 0) object_action.PutUtfString("msg", action.Message);

		if (action.Action_Value != 0) object_action.PutFloat("value", action.Action_Value);
		if (action.Action_IntValue != 0) object_action.PutInt("int_value", action.Action_IntValue);
		object_action.PutBool("ismiss", action.IsMiss);

		if (action.TurnList.Count > 0)
		{
			SFSArray turn_list = new SFSArray();
			foreach (SYCharacterScript character in action.TurnList)
			{
				turn_list.AddSFSObject(convertCharacterToSFSObject(character));
			}
			object_action.PutSFSArray("turn_list", turn_list);
		}

		return object_action;
	}
	private SFSObject convertActionListToSFSObject(SYActionList actionList)
	{
		/*
		 {
			cmd: "action"
			action:
			{
			type:int					// 액션 타입
			from:
			{
				type:int				// pc : 0, monster : 1
				id:String				// pc : uid, monster : key
			}
			}
			action_list:
			[
				{		// 1스텝
				from
				{
					type:... id:...    // 누가
				}
				target
				{
					type:... id:...	   // 때릴 대상
				}
				id:string				// 스킬 id
				value:float				// 스킬 값
				int_value:int			// 스킬 값	: 공격 스킬 타입이나 이동의 경우 이동할 Place : Int
				ismiss:boolean			// 미스인지 아닌지 여부
				turn_list:				//  넥스트 턴이 발생한 경우 그 리스트 정보
				[
					{type:... id:...},
					{type:... id:...},
				]
				},
				{...}					// 2스텝
				{...}					// 3스텝
				{...}					// 4스텝
			]
		 }
		 */
		SFSObject sendObj = new SFSObject();
		sendObj.PutUtfString("cmd", "action");

		#region 싼단 출동 대상
		SFSObject object_action = new SFSObject();
		// The action type is sent as the enum's int value.
		object_action.PutInt("type", (int)actionList.ActionType);
		object_action.PutSFSObject("from", convertCharacterToSFSObject(actionList.From));
		sendObj.PutSFSObject("action", object_action);
		#endregion

		#region 전체 행동 리스트
		SFSArray object_action_list = new SFSArray();

		foreach (SYActionObject action in actionList.ActionList)
		{
			object_action_list.AddSFSObject(convertActionToSFSObject(action));
		}
		sendObj.PutSFSArray("action_list", object_action_list);
		#endregion

		return sendObj;
	}
	/// <summary>
	/// init appends the rebuilt list to the queue and makes it current, so the makeActionObject
	/// calls below write into it in packet order.
	/// </summary>
	private SYActionList addActionList(SFSObject extensionObject)
	{
		SFSObject object_action = (SFSObject)extensionObject.GetSFSObject("action");
		eActionType actionType = (eActionType)object_action.GetInt("type");
		SYCharacterScript from_character = convertSFSObjectToCharacter((SFSObject)object_action.GetSFSObject("from"));

		m_nowActionList = init(from_character, actionType);

		SFSArray object_action_list = (SFSArray)extensionObject.GetSFSArray("action_list");
		foreach (SFSObject action in object_action_list)
		{
			SYActionObject new_action = null;

			SFSObject object_from = (SFSObject)action.GetSFSObject("from");
			SYCharacterScript from_action_character = convertSFSObjectToCharacter(object_from);

			if (action.ContainsKey("target"))
			{
				SFSObject object_target = (SFSObject)action.GetSFSObject("target");
				SYCharacterScript target_action_character = convertSFSObjectToCharacter(object_target);
				// Duplication is forced so the same number and order of steps per target as the
				// sender's is kept.
				new_action = makeActionObject(target_action_character, true);
				if (object_target.ContainsKey("passive_id")) new_action.Target_PassiveID = object_target.GetUtfString("passive_id");
			}
			else
			{
				new_action = makeActionObject();
			}

			if (object_from.ContainsKey("passive_id")) new_action.From_PassiveID = object_from.GetUtfString("passive_id");

			if(action.ContainsKey("id")) new_action.Action_ID = action.GetUtfString("id");
			if(action.ContainsKey("value")) new_action.Action_Value = action.GetFloat("value");
			// For skills this restores SkillType too, since it shares the int value.
			if(action.ContainsKey("int_value")) new_action.Action_IntValue = action.GetInt("int_value");
			if (action.ContainsKey("ismiss")) new_action.IsMiss = action.GetBool("ismiss");
			if (action.ContainsKey("msg")) new_action.Message = action.GetUtfString("msg");
			if (action.ContainsKey("turn_list"))
			{
				SFSArray object_turn_list = (SFSArray)action.GetSFSArray("turn_list");
				foreach (SFSObject turn_obj in object_turn_list)
				{
					new_action.TurnList.Add(convertSFSObjectToCharacter(turn_obj));	
				}
			}
		}

		return m_nowActionList;
	}
	#endregion

	#region [추가]여기서 부터 대전용 추가
	/// <summary>
	/// Only arena battles send. NextTurn is sent only by the master. The master sends monster
	/// actions and its own user's actions; a client sends only actions of its own user.
	/// </summary>
	private bool IsPossibleSendServer(SYActionList actionList)
	{
		SYCharacterScript from = actionList.From;
		if (SYGameDataManager.Instance.GetMissionType() != SYGameDataManager.eMissionType.ArenaBattleMission) return false;

		if (actionList.ActionType == eActionType.NextTurn) return SYArenaLogicProcess.Instance.IsMaster;

		if (SYArenaLogicProcess.Instance.IsMaster)
		{
			// 호스트가 나인 경우 본인캐릭터의 패킷만 보낼 수 있다. 원격 캐릭터는 주체가 될 수 없다.
			if (from.CharacterType == Character_Type.User)
			{
				SYArenaCharacter arena_character = SYArenaLogicProcess.Instance.findCharacter(from);
				if (arena_character == null || !arena_character.IsItMe) return false;
			}
		}
		else
		{
			// 클라이언트가 나인 경우 본인 캐릭터의 패킷만 보낼 수 있다. 원격 캐릭터를 조종할 수 없다.
			if (from.CharacterType != Character_Type.User) return false;

			SYArenaCharacter arena_character = SYArenaLogicProcess.Instance.findCharacter(from);
			if (arena_character == null || !arena_character.IsItMe) return false;
		}

		return true;
	}

	#region 이펙트 결과에 대해서 Server Data Convert
	/// <summary>
	/// Broadcasts the list through the "TalkToAll" extension to the last joined room; for NextTurn
	/// the turn order is first also stored as the room variable "turn_list".
	/// </summary>
	private void sendServer(SYActionList actionList)
	{
		SFSObject sendObj = convertActionListToSFSObject(actionList);

		# region 넥스트 턴의 경우에는 턴 정보에 대해서 방에 세팅한다면...
		if (actionList.ActionType == eActionType.NextTurn)
		{
			SYActionObject action = actionList.ActionList[0];
			if (action.TurnList.Count > 0)
			{
				SFSArray sfsArray = SFSArray.NewInstance();

				foreach (SYCharacterScript character in action.TurnList)
				{
					sfsArray.AddSFSObject(convertCharacterToSFSObject(character));
				}

				List<RoomVariable> roomVars = new List<RoomVariable>();
				roomVars.Add(new SFSRoomVariable("turn_list", sfsArray));
				SYSmartFoxManager.Instance.SFS.Send(new SetRoomVariablesRequest(roomVars));
			}
		}
		# endregion

		SYSmartFoxManager.Instance.SFS.Send(new ExtensionRequest("TalkToAll", sendObj, SYSmartFoxManager.Instance.SFS.LastJoinedRoom));
	}
	#endregion
	#region 만일에 서버에서 데이터에 대해서 반응하는 경우
	/// <summary>
	/// Queues the received action as a server packet. It plays at once only when turns exist, its
	/// sender is the current turn character and the game status is Ready; otherwise it waits in the
	/// queue for a later play call with isServerPacket true.
	/// </summary>
	public void responseServer(SFSObject extensionObject)
	{
		m_nowActionList = addActionList(extensionObject);
		m_nowActionList.IsServerPacket = true;

		if (SYGameLogicProcess.Instance.getTurnList().Count == 0) return;
		SYCharacterScript turnCharacter = SYGameLogicProcess.Instance.getTurnCharacter();
		if (m_nowActionList.From.Equals(turnCharacter) && SYGameLogicProcess.Instance.Status == Player_Status.Ready)
		{
			// play(from, true) takes the earliest list queued for that character, which may be an
			// older one than the one just received.
			play(m_nowActionList.From, true);
		}
	}

	/// <summary> 이펙트 결과에 대해서 공격시 시각 효과 실행 </summary>
	public void runDamage(SYCharacterScript from, eActionType actionType)
	{
		// Finds the earliest list for this character and type; nothing happens if none exists or
		// it has no steps.
		SYActionManager.SYActionList actionList = findFirstFrom(from, actionType);
		if (actionList == null) return;
		if (actionList.ActionList.Count == 0) return;

		switch (actionList.ActionType)
		{
			case SYActionManager.eActionType.normalAttack:
				foreach (SYActionObject action_info in actionList.ActionList)
				{
					// Misses only play the miss effect; hits restore the recorded passive states
					// and apply the value cut to an int, e.g. 43.7 becomes 43.
					if (action_info.IsMiss)
					{
						action_info.Target.runMiss();
					}
					else
					{
						action_info.From.PassiveInfo.setActive(eSYPassiveSkill_Kind.ATTACK, action_info.From_PassiveID.Length > 0);
						action_info.Target.PassiveInfo.setActive(eSYPassiveSkill_Kind.DAMAGE, action_info.Target_PassiveID.Length > 0);
						action_info.Target.runDamage(action_info.From, (int)action_info.Action_Value, false);
					}
				}
				m_ActionsList.Remove(actionList);
				break;
			case SYActionManager.eActionType.Skill:
				SYActionObject action = actionList.ActionList[0];
				Dictionary<string, object> skill_info = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("active_skill_list", action.Action_ID, "skill_id");
				// Skill action state is prepared once before any step is applied.
				action.From.SkillManager.initSkillAction();
				foreach (SYActionObject action_info in actionList.ActionList)
				{
					// The effect runs for every step, misses included, before the hit or miss
					// result is applied.
					action_info.From.SkillManager.runSkillEffect(action_info.Target, action_info.SkillType, skill_info);
					if (action_info.IsMiss)
					{
						action_info.Target.runMiss();
					}
					else
					{
						// The stored value is cut to an int in the same way as for normal attacks
						// before it is applied.
						action_info.From.SkillManager.actionSkill(action_info.SkillType, action_info.Target, skill_info, (int)action_info.Action_Value);
					}
				}
				m_ActionsList.Remove(actionList);
				break;
		}
	}
	#endregion
	#endregion
}
