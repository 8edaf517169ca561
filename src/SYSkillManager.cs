/*
 * Resolves skills for one character. It finds the grid cells a skill hits, rolls success and
 * computes amounts in getDamage, applies effects in actionSkill, and plays visual effects and
 * delayed damage through coroutines. The key set read from a skill dictionary depends on which
 * part is being resolved (self penalty, main or sub effect). Both getDamage and actionSkill load
 * those values into the shared m_value fields before branching on the effect type. Target_from
 * must be set before use, because its setter creates the four managers that updateSkill ticks each
 * turn. initSkillAction resets the per-skill effect state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SYSkillManager : MonoBehaviour
{
    //플레이어의 기술 타입
    public enum eSkillType
    {
        SELF = 0,
        MAIN,
        SUB
    }

    //버프 매니져들
    public SYBuffManager BuffManager;
    public SYBuffManager DeBuffManager;
    public SYPoisonManager PoisonManager;
    public SYSubBuffManager SubBuffManager;

    /// <summary>
    /// 기술 시전자 [private]
    /// </summary>
    SYCharacterScript m_target_from;
    /// <summary>
    /// Each manager is created only while it is null, so it stays bound to the first character
    /// assigned here; assigning Target_from again does not rebuild it.
    /// </summary>
    public SYCharacterScript Target_from
    {
        get { return m_target_from; }
        set
        {
            m_target_from = value;

            if(BuffManager == null)
            {
                BuffManager = new SYBuffManager(m_target_from, SYBuffManager.eBuffType.Buff);
            }
            if (DeBuffManager == null)
            {
                DeBuffManager = new SYBuffManager(m_target_from, SYBuffManager.eBuffType.Debuff);
            }
            if (PoisonManager == null)
            {
                PoisonManager = new SYPoisonManager(m_target_from);
            }
            if (SubBuffManager == null)
            {
                SubBuffManager = new SYSubBuffManager(m_target_from);
            }
            
        }
    }

    /// <summary>
    /// 사용한 기술
    /// </summary>
    public Dictionary<string, object> Skill_info;

    /// <summary>
    /// Scratch copies of a skill's value columns, overwritten at the start of every getDamage and
    /// actionSkill call.
    /// </summary>
    string m_value1_data = string.Empty;
    string m_value2_data = string.Empty;
    string m_value3_data = string.Empty;

    /// <summary>
    /// Field initializers run before this body, so the list already exists. ENEMY_COLUMN visits
    /// rows in the order 1, 0, 2.
    /// </summary>
    public SYSkillManager()
    {
        Y_PLUS_ONE.Add(1);
        Y_PLUS_ONE.Add(0);
        Y_PLUS_ONE.Add(2);
    }

    private void Start()
    {
    }

    /// <summary>
    /// The shared result of getTargetList. It is cleared and refilled on each call, so a caller
    /// that keeps the returned list sees it change on the next call.
    /// </summary>
    List<SYCharacterScript> m_target_list = new List<SYCharacterScript>();
    private void addTargetList(Dictionary<string, object> skill_info, SYCharacterScript target)
    {
        // Null lookups are ignored, so callers can pass empty grid cells straight in.
        if (target != null)
        {

            bool isStone = false;
            // Petrified targets are left out unless the skill's basic_type is M_UNPOISON and its
            // basic_value_1 is 0 or 4.
            if (target.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE))
            {
                isStone = true;

                string basic_type = skill_info["basic_type"].ToString();
                if (basic_type.Equals("M_UNPOISON"))
                {
                    int red_value = SYDefine.convertObjectToInt(skill_info, "basic_value_1");
                    if (red_value == 0 || red_value == 4) isStone = false;
                }

            }

            if (isStone) { return; }

            // Contains keeps each character once, even when several cells resolve to the same
            // character.
            if (!m_target_list.Contains(target))
            {
                m_target_list.Add(target);
            }
        }
    }

    List<int> Y_PLUS_ONE = new List<int>();
    public List<SYCharacterScript> getTargetList(Dictionary<string, object> skill_info, int pos_x, int pos_y)
    {
        m_target_list.Clear();

        // Only M_RECOVERY skills set this flag, and it is passed to every character lookup below.
        bool ret_one = false;
        string basic_type = skill_info["basic_type"].ToString();
        if(basic_type.Equals("M_RECOVERY"))
        {
            ret_one = true;
        }


        string target_type = skill_info["target"].ToString();
        // Target types with no case leave the list empty.
        switch (target_type)
        {
            case "SELF":
                addTargetList(skill_info, Target_from);
                break;
            case "ALLY_ONE":
                SYCharacterScript ally_one = SYGameLogicProcess.Instance.findCharacter(Target_from.IsEnemy, pos_x, pos_y, ret_one);
                addTargetList(skill_info, ally_one);
                break;
            case "ENEMY_ONE":
                SYCharacterScript enemy_one = SYGameLogicProcess.Instance.findCharacter(!Target_from.IsEnemy, pos_x, pos_y, ret_one);
                addTargetList(skill_info, enemy_one);
                break;
            case "ALLY_ALL":
                List<SYCharacterScript> ally_all = SYGameLogicProcess.Instance.getAllCharacters(Target_from.IsEnemy, ret_one);
                foreach (SYCharacterScript sck in ally_all)
                {
                    addTargetList(skill_info, sck);
                }
                break;
            case "ENEMY_ALL":
                List<SYCharacterScript> enemy_all = SYGameLogicProcess.Instance.getAllCharacters(!Target_from.IsEnemy, ret_one);
                foreach (SYCharacterScript sck in enemy_all)
                {
                    addTargetList(skill_info, sck);
                }
                break;
            case "ENEMY_ROW":
                // Scans x from 0 to 3 on the given row and ignores pos_x.
                for (int i = 0; i < 4; i++)
                {
                    SYCharacterScript enemy_row = SYGameLogicProcess.Instance.findCharacter(!Target_from.IsEnemy, i, pos_y, ret_one);
                    addTargetList(skill_info, enemy_row);
                }
                break;
            case "ENEMY_COLUMN":
                foreach(int y in Y_PLUS_ONE)
                {
                    //일단 0,1,2 모두 추가
                    SYCharacterScript enemy_column = SYGameLogicProcess.Instance.findCharacter(!Target_from.IsEnemy, pos_x, y, ret_one);
                    addTargetList(skill_info, enemy_column);
                }
                break;
            case "ENEMY_CROSS":
                // Takes the row cells x-1 to x+1 first. For (2,1) the full cross is (1,1), (2,1),
                // (3,1), (2,0) and (2,2).
                for (int i = pos_x - 1; i <= pos_x + 1; i++)
                {
                    SYCharacterScript enemy_row = SYGameLogicProcess.Instance.findCharacter(!Target_from.IsEnemy, i, pos_y, ret_one);
                    addTargetList(skill_info, enemy_row);
                }
                // Stepping by 2 visits only pos_y-1 and pos_y+1, because the row loop already
                // added the centre.
                for (int i = pos_y - 1; i <= pos_y + 1; i += 2)
                {
                    SYCharacterScript enemy_column = SYGameLogicProcess.Instance.findCharacter(!Target_from.IsEnemy, pos_x, i, ret_one);
                    addTargetList(skill_info, enemy_column);
                }
                break;
        }

        return m_target_list;
    }

    /// <summary>
    /// 기술 사용 관련 내용들 초기화
    /// </summary>
    public void initSkillAction()
    {
        // Must run before each new skill, because C_runSkillEffect spawns a shared effect and
        // calls endMagicAction only while this flag is false.
        m_IsShowSkillEffect = false;
        m_EffectScript = null;
    }

    /// <summary>
    /// 기술에 해당하는 데미지를 반환함. 성공 판정에 실패하면 -1을 반환함.
    /// </summary>
    public int getDamage(eSkillType skill_type, SYCharacterScript target_to, Dictionary<string, object> skill_info)
    {
        // Cleared first so that a SELF penalty, which reads no third value, never reuses a value
        // left over from an earlier call.
        m_value1_data = string.Empty;
        m_value2_data = string.Empty;
        m_value3_data = string.Empty;

        string basic_type = String.Empty;

        switch (skill_type)
        {
            case eSkillType.SELF: //자기 자신 디버프는 계산에서 제외
                basic_type = SYDefine.convertObjectToString(skill_info, "self_penalty_type");
                m_value1_data = SYDefine.convertObjectToString(skill_info, "self_panalty_value1");
                m_value2_data = SYDefine.convertObjectToString(skill_info, "self_panalty_value2");
                break;
            case eSkillType.MAIN:
                basic_type = SYDefine.convertObjectToString(skill_info, "basic_type");
                m_value1_data = SYDefine.convertObjectToString(skill_info, "basic_value_1");
                m_value2_data = SYDefine.convertObjectToString(skill_info, "basic_value_2");
                m_value3_data = SYDefine.convertObjectToString(skill_info, "basic_value_3");
                break;
            case eSkillType.SUB:
                basic_type = SYDefine.convertObjectToString(skill_info, "sub_type");
                m_value1_data = SYDefine.convertObjectToString(skill_info, "sub_value_1");
                m_value2_data = SYDefine.convertObjectToString(skill_info, "sub_value_2");
                m_value3_data = SYDefine.convertObjectToString(skill_info, "sub_value_3");
                break;
        }

        // Types with no case, and checks that pass, fall out to return 0. So 0 means success with
        // no amount, and -1 means the roll failed.
        switch (basic_type)
        {
            case "M_DEBUFF":
                string kind_data = m_value1_data;
                // Value 2 is parsed before the SELF check, so it must be numeric even for a self
                // penalty, which skips the roll and returns 0.
                float debuff_kind = float.Parse(m_value2_data);

                if (skill_type == eSkillType.SELF) break;

                float debuff_rate = float.Parse(m_value3_data); //약화 성공률 결과값
                // Example: rate 60, caster INT 90 and target MND 30 give 60 + 3 - 1 = 62.
                // Random.Range(0, 100) yields 0 to 99, so rolls 0 to 61 succeed, 62 chances in
                // 100.
                float debuff_success_rate = debuff_rate + (Target_from.Status.INT / 30) - (target_to.Status.MND / 30);

                int debuff_random_success_value = UnityEngine.Random.Range(0, 100);

                //디버프가 실패했다면
                if (debuff_random_success_value >= debuff_success_rate) return -1;
                break;
            case "M_POISON":
                int poison_kind = int.Parse(m_value1_data);
                SYPoison.ePoisonKind poisonKind = SYPoison.convertKind(poison_kind);
                float property_point = float.Parse(m_value2_data);
                

                if (skill_type == eSkillType.SELF) break;

                float add_rate_mdp = 0;
                // Kinds with no case keep a resistance of 0, so their chance equals the property
                // point.
                switch(poisonKind)
                {
                    #region 독부과
                    case SYPoison.ePoisonKind.POISON:
                        add_rate_mdp = target_to.Resist.RES_POISON;
                        break;
                    case SYPoison.ePoisonKind.PINCH:
                        add_rate_mdp = target_to.Resist.RES_PINCH;
                        break;
                    case SYPoison.ePoisonKind.PANIC:
                        add_rate_mdp = target_to.Resist.RES_PANIC;
                        break;
                    case SYPoison.ePoisonKind.STONE:
                        add_rate_mdp = target_to.Resist.RES_STONE;
                        break; 
                    case SYPoison.ePoisonKind.SHOCK:
                        add_rate_mdp = target_to.Resist.RES_SHOCK;
                        break;
                    case SYPoison.ePoisonKind.SILENCE:
                        add_rate_mdp = target_to.Resist.RES_SILENCE;
                        break;
                    case SYPoison.ePoisonKind.BLIND:
                        add_rate_mdp = target_to.Resist.RES_BLIND;
                        break;
                    case SYPoison.ePoisonKind.SLEEP:
                        add_rate_mdp = target_to.Resist.RES_SLEEP;
                        break;
                        #endregion
                }

                // The property point is scaled by the share not resisted: resistance 0.25 and
                // point 80 give 60, so rolls below 60 succeed.
                add_rate_mdp = (1 - add_rate_mdp) * property_point;

                int poison_random_success_value = UnityEngine.Random.Range(0, 100);

                //독부여에 실패했다면
                if (poison_random_success_value >= add_rate_mdp) return -1;
                break;
            case "M_SEAL_TURN":
                // Seal and SP damage use the same formula, and neither skips the roll for a SELF
                // part. INT 100 and MND 40 give 80 + 10 - 2 = 88.
                float magic_seal_rate = (80) + (Target_from.Status.INT / 10) - (target_to.Status.MND / 20);

                int magic_seal_random_success_value = UnityEngine.Random.Range(0, 100);

                //봉인에 실패했다면
                if (magic_seal_random_success_value >= magic_seal_rate) return -1;
                break;
            case "M_SP_DAMAGE":
                float sp_damage_rate = (80) + (Target_from.Status.INT/10) - (target_to.Status.MND / 20);

                int sp_damage_value = UnityEngine.Random.Range(0, 100);

                //명중에 실패했다면
                if (sp_damage_value >= sp_damage_rate) return -1;
                break;
            case "M_HEAL":
            case "M_RECOVERY":
                // Heal and revive return their amount directly: value 100 with caster MND 599
                // gives 100 * (1 + 1) = 200.
                float damage_mdp = float.Parse(m_value1_data);

                //데미지 계산
                return (int) (damage_mdp * (1 + (Target_from.Status.MND / 599)));
                
            case "P_DAMAGE":
                // The caster's physical damage against this target is scaled by value 2 and
                // truncated; for example 150 * 1.5 gives 225.
                int damage = Target_from.getDamage(target_to, true);
                float skill_mdp = float.Parse(m_value2_data);

                //데미지 계산
                damage = (int)(damage * skill_mdp);

                return damage;
                
            case "M_DAMAGE":
            case "MON_SACRIFICE":
                // MON_SACRIFICE shares this path. In actionSkill, both types apply the result
                // through runSkillDamage, which waits for the effect's damage time.
                float magic_mdp = float.Parse(m_value1_data);

                //데미지 계산
                float magic_damage = Target_from.getDamageMagic(target_to);
                int m_damage = (int) (magic_damage * magic_mdp);


                return m_damage;
                
        }

        return 0;
    }

    public void actionSkill(eSkillType skill_type, SYCharacterScript target_to, Dictionary<string, object> skill_info, int damage)
    {
        // Reloads the value columns the same way getDamage does. The damage argument is only read
        // by M_HEAL, M_RECOVERY, P_DAMAGE, M_DAMAGE and MON_SACRIFICE, the types whose amounts
        // getDamage returns.
        m_value1_data = string.Empty;
        m_value2_data = string.Empty;
        m_value3_data = string.Empty;

        string basic_type = String.Empty;

        switch(skill_type)
        {
            case eSkillType.SELF:
                basic_type =  SYDefine.convertObjectToString(skill_info, "self_penalty_type");
                m_value1_data = SYDefine.convertObjectToString(skill_info, "self_panalty_value1");
                m_value2_data = SYDefine.convertObjectToString(skill_info, "self_panalty_value2");
                break;
            case eSkillType.MAIN:
                basic_type = SYDefine.convertObjectToString(skill_info, "basic_type");
                m_value1_data = SYDefine.convertObjectToString(skill_info, "basic_value_1");
                m_value2_data = SYDefine.convertObjectToString(skill_info, "basic_value_2");
                m_value3_data = SYDefine.convertObjectToString(skill_info, "basic_value_3");
                break;
            case eSkillType.SUB:
                basic_type = SYDefine.convertObjectToString(skill_info, "sub_type");
                m_value1_data = SYDefine.convertObjectToString(skill_info, "sub_value_1");
                m_value2_data = SYDefine.convertObjectToString(skill_info, "sub_value_2");
                m_value3_data = SYDefine.convertObjectToString(skill_info, "sub_value_3");
                break;
        }

        switch (basic_type)
        {
            // Buffs and debuffs go to the target's own managers, with the kind parsed from value 1
            // and the strength from value 2.
            case "M_BUFF": //버프기술
                string kind_data = m_value1_data;
                float value_data = float.Parse(m_value2_data);

                string skill_id = skill_info["skill_id"].ToString();

                target_to.SkillManager.BuffManager.addBuff(skill_type, Target_from, skill_info, value_data, SYBuff.convertStringToKind(kind_data));

                SoundManager.Instance.PlayEffectSound(40);
                break;
            case "M_DEBUFF": //약화기술
                string kind_data2 = m_value1_data;
                float value_data2 = float.Parse(m_value2_data);

                string skill_id2 = skill_info["skill_id"].ToString();

                target_to.SkillManager.DeBuffManager.addBuff(skill_type, Target_from, skill_info, value_data2, SYBuff.convertStringToKind(kind_data2));

                SoundManager.Instance.PlayEffectSound(41);
                break;
            case "NEXT_TURN": //다음 턴으로 넘김(특수 효과 전용)
                break;
            case "HP_DOWN": //HP를 일정치로 차감
                // Value 1 is the percentage of current HP the target keeps: 500 HP with value 20
                // becomes 100, truncated.
                float value_data3 = float.Parse(m_value1_data) * 0.01f;

                target_to.setOnlyHP((int)(target_to.HP * value_data3));
                break;
            case "HP_ONE": //HP를 1로 하락
                target_to.setOnlyHP(1);
                break;
            case "M_HEAL": //HP를 일정치로 회복
                int heal_damage = damage;
                target_to.runHeal(Target_from, heal_damage, skill_type, skill_info);
                break;
            case "M_RECOVERY": //부활 후 HP를 일정치로 회복
                int revive_damage = damage;
                // The character is revived first, then given the amount from getDamage as HP, then
                // switched to idle.
                SYGameLogicProcess.Instance.reviveCharacter(target_to);
                target_to.setOnlyHP(revive_damage);

                target_to.runIdle();

                break;
            case "M_POISON":
                int poison_kind = int.Parse(m_value1_data);
                SYPoison.ePoisonKind poisonKind = SYPoison.convertKind(poison_kind);
                float property_point = float.Parse(m_value2_data);
                // Self penalties never add poison. For other parts, the success roll happens in
                // getDamage, which returns -1 when it fails.
                if (skill_type != eSkillType.SELF)
                {
                    float add_rate_mdp = 0;
                    switch (poisonKind)
                    {
                        #region 독부과
                        case SYPoison.ePoisonKind.POISON:
                            add_rate_mdp = target_to.Resist.RES_POISON;
                            break;
                        case SYPoison.ePoisonKind.PINCH:
                            add_rate_mdp = target_to.Resist.RES_PINCH;
                            break;
                        case SYPoison.ePoisonKind.PANIC:
                            add_rate_mdp = target_to.Resist.RES_PANIC;
                            break;
                        case SYPoison.ePoisonKind.STONE:
                            add_rate_mdp = target_to.Resist.RES_STONE;
                            break;
                        case SYPoison.ePoisonKind.SHOCK:
                            add_rate_mdp = target_to.Resist.RES_SHOCK;
                            break;
                        case SYPoison.ePoisonKind.SILENCE:
                            add_rate_mdp = target_to.Resist.RES_SILENCE;
                            break;
                        case SYPoison.ePoisonKind.BLIND:
                            add_rate_mdp = target_to.Resist.RES_BLIND;
                            break;
                        case SYPoison.ePoisonKind.SLEEP:
                            add_rate_mdp = target_to.Resist.RES_SLEEP;
                            break;
                            #endregion
                    }

                    string skill_id_p = skill_info["skill_id"].ToString();

                    target_to.SkillManager.PoisonManager.addPoison(skill_type, Target_from, skill_info, poisonKind);
                }
                break;
            case "M_UNPOISON":
                int unpoison_kind = int.Parse(m_value1_data);

                SYPoison.ePoisonKind unpoisonKind = SYPoison.convertKind(unpoison_kind);

                // Value 1 selects which poison kind is removed. When that basic_value_1 is 0 or 4,
                // addTargetList also lets the skill reach petrified targets.
                target_to.SkillManager.PoisonManager.removePoison(skill_type, Target_from, skill_info, unpoisonKind);
                break;
            case "P_DAMAGE":
                // Physical damage is applied at once, unlike M_DAMAGE, which waits for the
                // effect's damage time.
                target_to.runSkillDamage(Target_from, damage, skill_type, skill_info);
                target_to.effectDamageSkill(Target_from);
                break;
            case "M_DAMAGE":
                int damage_1 = damage;
                runSkillDamage(Target_from, target_to, damage_1, skill_type, skill_info);
                break;
            case "P_MULTIPLE_DAMAGE": //연타기
                float chance_data = float.Parse(m_value1_data);
                int count_data = int.Parse(m_value2_data);

                // Values 1 and 2 become the two parameters of a sub-buff on the target's manager.
                target_to.SkillManager.SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), chance_data, count_data);
                break;
            case "DRAIN_HP": //HP흡수

                float hp_plus_data = float.Parse(m_value1_data);

                // DRAIN_HP, DRAIN_SP, P_ATTACK_AND_GUARD, MON_DEF_IGNORE and MON_ELEMENT_BUFF go
                // on this manager's own SubBuffManager, the one built for Target_from, not on the
                // target's.
                SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), hp_plus_data, 0);
                break;
            case "DRAIN_SP": //SP흡수

                float sp_plus_data = float.Parse(m_value1_data);

                SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), sp_plus_data, 0);
                break;
            case "P_ATTACK_AND_GUARD": //방어일 경우 반격
                SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), 0, 0);
                break;
            case "M_DISPELL": //버프제거
                // Only the target's buffs are cleared; its debuffs, poisons and sub-buffs stay.
                target_to.SkillManager.BuffManager.removeAllBuff();
                break;
            case "M_TURN_HEAL": //지속치료
                float healParam = float.Parse(m_value1_data);
                int healTurn = int.Parse(m_value2_data);

                // Values 1 and 2 become the sub-buff's two parameters on the target.
                target_to.SkillManager.SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), healParam, healTurn);
                break;
            case "P_COUNTER_ATTACK": //반격
                float counterParam = float.Parse(m_value1_data);

                target_to.SkillManager.SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), counterParam, 0);
                break;
            case "P_DOUBLE_ATTACK":
                target_to.SkillManager.SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), 0, 0);
                break;
            case "M_BARRIER": //결계
                target_to.SkillManager.SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), 0, 0);
                break;
            case "M_SEAL_TURN": //마법봉인
                target_to.SkillManager.SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), 0, 0);
                break;
            case "M_SP_DAMAGE": //SP마법

                // The SP amount is value 1 used as a raw integer; its hit roll happens in
                // getDamage.
                int sp_damage = int.Parse(m_value1_data);

                target_to.runDamage_SP(Target_from, sp_damage, skill_type, skill_info);
                break;
            case "M_TENTION_DAMAGE": //텐션 역전스킬 (공백스킬)
                break;

                #region 몬스터 스킬 부분
            case "MON_SUMMON": //몬스터 자동 참전 스킬
                String summon_monster_id = m_value1_data;
                int level = int.Parse(m_value2_data);
                // Value 1 is the monster ID and value 2 its level; the monster's size decides
                // which empty slot findEmptyMonster must find.
                Dictionary<string, object> monster_info = SYGameInfoManager.Instance.getInfoByID("monster_list", summon_monster_id);
                int size = int.Parse(monster_info["size"].ToString());
                SYTurnObject empty = SYGameLogicProcess.Instance.findEmptyMonster(size);
                // Nothing is summoned when no slot fits, or in PvP missions.
                if (empty != null && SYGameDataManager.Instance.GetMissionType() != SYGameDataManager.eMissionType.PvpMission)
                {
                    SYGameLogicProcess.Instance.GameLayer.loadMonster(summon_monster_id, level, empty.PosX, empty.PosY, null, false);
                }
                break;
            case "MON_SACRIFICE": //기연속박
                int sacrice_damage = damage;
                runSkillDamage(Target_from, target_to, sacrice_damage, skill_type, skill_info);
                break;
            case "MON_DEF_IGNORE": //건곤일척
                SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), 0, 0);
                break;
            case "MON_ELEMENT_CHANGE": //진용염

                int element_value = int.Parse(m_value1_data);
                
                // A value of 0 picks a random element from 1 to 5 (Random.Range excludes 6) that
                // differs from the current one. Any other value is cast straight to the element.
                if (element_value == 0)
                {
                    while(true)
                    {
                        DefineItem.eElement new_element = (DefineItem.eElement)UnityEngine.Random.Range(1, 6);

                        //다른거라면 적용
                        if (target_to.Element != new_element)
                        {
                            target_to.Element = new_element;
                            break;
                        }
                    }
                }
                else
                {
                    target_to.Element = (DefineItem.eElement)element_value;
                }

                break;
            case "MON_SEAT_CHANGE": //혈명음 & 정답무형검

                int posX = target_to.PosX;
                int posY = target_to.PosY;
                // A character larger than one cell standing on row 0 is treated as being on row 1
                // when neighbours are looked up.
                if(target_to.CharacterSize > 1 && posY == 0)
                {
                    posY++;
                }

                // Neighbours are tried left, then right. For players, dead players on either side
                // are tried only after living ones.
                SYCharacterScript seat_character = null;
                //1번만에 교체
                if(target_to.IsEnemy)
                {
                    //왼쪽 혹은 오른쪽의 적을 가져옴
                    seat_character = SYGameLogicProcess.Instance.findMonsterSize(posX - 1, posY);
                    if (seat_character == null)
                    {
                        seat_character = SYGameLogicProcess.Instance.findMonsterSize(posX + 1, posY);
                    }
                }
                else
                {
                    //왼쪽 혹은 오른쪽의 캐릭터를 가져옴
                    seat_character = SYGameLogicProcess.Instance.findPlayer(posX - 1, posY);
                    if (seat_character == null)
                    {
                        seat_character = SYGameLogicProcess.Instance.findPlayer(posX + 1, posY);
                    }
                    if (seat_character == null)
                    {
                        seat_character = SYGameLogicProcess.Instance.findDiePlayer(posX - 1, posY);
                    }
                    if (seat_character == null)
                    {
                        seat_character = SYGameLogicProcess.Instance.findDiePlayer(posX + 1, posY);
                    }
                }

                if (seat_character != null) //왼쪽 혹은 오른쪽의 캐릭터가 있었다면
                {
                    //가져온 캐릭터와 위치 변경
                    target_to.setPosition(seat_character.PosX, seat_character.PosY);
                    seat_character.setPosition(posX, posY);
                }
                else //캐릭터가 없으면
                {
                    //포지션에 따라 위치 변경
                    if (posX == 0)
                    {
                        // With no neighbour, the target steps right from column 0 and left from
                        // any other column; for example x 3 moves to x 2.
                        target_to.setPosition(posX + 1, posY);
                    }
                    else
                    {
                        target_to.setPosition(posX - 1, posY);
                    }
                }
                break;
            case "MON_ELEMENT_BUFF": //무형검 버프

                int type_value = int.Parse(m_value1_data);
                int element_buff_value = int.Parse(m_value2_data);

                // Values 1 and 2 become the sub-buff's parameters on this manager's own
                // SubBuffManager.
                SubBuffManager.addSubBuff(skill_type, Target_from, SYSubBuff.convertStringToKind(basic_type), type_value, element_buff_value);
                break;
                #endregion
        }
        
    }


    /// <summary>
    /// 이펙트 종료 시간 리턴
    /// </summary>
    /// <returns></returns>
    float getEndTimer()
    {
        // Skipping removes every wait; with no effect, a one-second wait is used.
        if (SYGameLogicProcess.Instance.IsSkip())
        {
            return 0;
        }

        if (m_EffectScript == null)
        {
            return 1;
        }

        return m_EffectScript.endTimer;
    }

    float getDamageTimer()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
        {
            return 0;
        }

        // Unlike getEndTimer, a missing effect means no damage delay.
        if (m_EffectScript == null) return 0;
        return m_EffectScript.damageTimer;
    }


    /// <summary>
    /// Marks that this skill's effect and end wait have already started; only initSkillAction
    /// clears it.
    /// </summary>
    bool m_IsShowSkillEffect = false;

    public void runSkillEffect(SYCharacterScript target, eSkillType skill_type, Dictionary<string, object> skill_info)
    {
        // Only the main part of a skill shows an effect.
        if (skill_type != eSkillType.MAIN) return;

        StartCoroutine(C_runSkillEffect(target, skill_type, skill_info));
    }

    EffectScript m_EffectScript = null;
    IEnumerator C_runSkillEffect(SYCharacterScript target, eSkillType skill_type, Dictionary<string, object> skill_info)
    {
        int effect_fs_flag = int.Parse(skill_info["effect_fs_flag"].ToString());
        // Flag 0 and unlisted values spawn an effect on every target; flags 1 to 3 spawn one only
        // for the first target of the skill.
        switch (effect_fs_flag)
        {
            case 0:

                m_EffectScript = target.runSkill_DamageEffect(skill_type, skill_info, true);

                break;
            case 1:
            case 2:
            case 3:

                if(!m_IsShowSkillEffect)
                {
                    m_EffectScript = target.runSkill_DamageEffect(skill_type, skill_info, false);
                }

                break;
            default:
                m_EffectScript = target.runSkill_DamageEffect(skill_type, skill_info, true);
                break;
        }

        // StartCoroutine runs this coroutine at once up to its first yield, so the flag is set
        // before the next target's call. Only that first call waits the end time and calls
        // endMagicAction.
        if(!m_IsShowSkillEffect)
        { 
            m_IsShowSkillEffect = true;

            yield return new WaitForSeconds(getEndTimer());

            Target_from.endMagicAction();
        }
    }
    

    /// <summary>
    /// 데미지 경과 시간 후 실제 데미지
    /// </summary>
    public void runSkillDamage(SYCharacterScript from, SYCharacterScript target, float damage, eSkillType skill_type, Dictionary<string, object> skill_info)
    {
        StartCoroutine(C_runSkillDamage(from, target, damage, skill_type, skill_info));
    }
    IEnumerator C_runSkillDamage(SYCharacterScript from, SYCharacterScript target, float damage, eSkillType skill_type, Dictionary<string, object> skill_info)
    {
        // Reads the effect stored by C_runSkillEffect, so damage lands at once when there is no
        // effect or when skipping.
        float damageTimer = getDamageTimer();
        if (damageTimer > 0)
        {
            yield return new WaitForSeconds(getDamageTimer());
        }

        // The damage is truncated to an int here and applied with Target_from as its source.
        target.runSkillDamage(Target_from, (int)damage, skill_type, skill_info);
    }

    public float getBuffValue(SYBuff.eBuffKind kind)
    {
        // Buff and debuff values combine by multiplication: 1.2 from buffs and 0.8 from debuffs
        // give 0.96.
        return BuffManager.getBuffValue(kind) * DeBuffManager.getBuffValue(kind);
    }

    public void updateSkill()
    {
        // A dead character's effects are left as they are. Otherwise buffs, debuffs, poisons and
        // sub-buffs are ticked in that order.
        if (Target_from.IsDie)
        {
            return;
        }

        //버프 매니저의 버프 갱신
        BuffManager.updateSkill();

        //디버프 매니저의 버프 갱신
        DeBuffManager.updateSkill();

        //독 갱신
        PoisonManager.updateSkill();

        //서브 버프 갱신
        SubBuffManager.updateSkill();
    }
}
