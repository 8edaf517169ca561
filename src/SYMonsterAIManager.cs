/*
 * Picks a monster's action each turn from rules read out of its monster data. The rules are a
 * periodic turn action, a one-shot action when HP falls to a percentage, an action while a given
 * poison kind is active, and otherwise a random pick from an action list. The constructor loads
 * skill IDs before the AI table so that skill actions can fall back to ATK. updateTurnAI stores
 * its choice in NowAction, and convertSkillToID turns a chosen SKL action into the matching skill
 * ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 몬스터 AI 타입
/// </summary>
public class SYMonsterAIManager
{
    public enum eMONSTER_AI_TYPE
    {
        RandomTarget,   //1-1 대상 무작위 공격
        LowHP,          //1-2 대상 낮은 HP
        Low_P_Defense,  //1-3 물리 방어력 낮은 대상
        Low_MND,        //1-4 자력 낮은 대상
        High_SPD,       //1-5 속도 높은 대상
    }

    public enum eMONSTER_AI_ACTION
    {
        ATK,        //2-1 일반 공격
        DEF,        //2-2 방어
        NONE,       //2-3 무행동
        SKL1,       //2-4 스킬1
        SKL2,       //2-5 스킬2
        SKL3,       //2-6 스킬3
    }

    private eMONSTER_AI_TYPE m_Target_AI;
    private int m_Turn_Condition;
    private eMONSTER_AI_ACTION m_Turn_Action;
    private float m_HP_Condition;
    private eMONSTER_AI_ACTION m_HP_Action;
    private SYPoison.ePoisonKind m_Poison_Condition = SYPoison.ePoisonKind.NONE;
    private eMONSTER_AI_ACTION m_Poison_Action;
    private List<eMONSTER_AI_ACTION> m_ActionList = new List<eMONSTER_AI_ACTION>();
    

    private SYCharacterScript m_Character;

    //내 몬스터의 기술 아이디
    private List<string> m_A_SkillID = new List<string>();

    public SYMonsterAIManager(SYCharacterScript character, Dictionary<string, object> monster_info = null)
    {
        m_Character = character;

        // When no data is passed in, the monster's row is looked up in monster_list by the
        // character's m_ID.
        if(monster_info == null) monster_info = SYGameInfoManager.Instance.getInfoByID("monster_list", character.m_ID);

        //스킬 정보 가져오기
        ArrayList array = SYDefine.convertObjectToArray(monster_info, "skill");
        // Skill IDs must be loaded before any action string is converted, because
        // convertStringToAction turns SKL1 to SKL3 into ATK when this list is too short.
        if(array != null)
        foreach(string skill_id in array)
        {
            m_A_SkillID.Add(skill_id);
        }

        //AI 정보 가져오기
        Dictionary<string, object> ai_info = (Dictionary<string, object>) monster_info["ai"];
        
        // The integer is cast straight to the enum, so 0 is RandomTarget and 4 is High_SPD.
        m_Target_AI = (eMONSTER_AI_TYPE) (int.Parse(ai_info["target"].ToString()));
        // A value of 0 or less turns off the periodic turn action in updateTurnAI.
        m_Turn_Condition = int.Parse(ai_info["turn_condition"].ToString());
        m_Turn_Action = convertStringToAction(ai_info["turn_action"].ToString());

        // A percentage of max HP; 0 or less turns off the HP-triggered action.
        m_HP_Condition = float.Parse(ai_info["hp_condition"].ToString());
        m_HP_Action = convertStringToAction(ai_info["hp_action"].ToString());
        m_Poison_Condition = SYPoison.convertKind(int.Parse(ai_info["poison_condition"].ToString()));
        m_Poison_Action = convertStringToAction(ai_info["poison_action"].ToString());

        // Every entry goes through the same conversion, so unknown strings become ATK, and an
        // action listed twice is twice as likely in the random pick.
        ArrayList actions = (ArrayList) ai_info["action"];
        foreach(string action in actions)
        {
            m_ActionList.Add(convertStringToAction(action));
        }
    }

    public eMONSTER_AI_TYPE Target_AI
    {
        get { return m_Target_AI; }
        set { m_Target_AI = value; }
    }

    
    int m_TurnCount;
    eMONSTER_AI_ACTION m_NowAction;
    public eMONSTER_AI_ACTION NowAction
    {
        get { return m_NowAction; }
        set { m_NowAction = value; }
    }


    /// <summary>
    /// 문자열을 이용하여 타입 변환
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    eMONSTER_AI_ACTION convertStringToAction(string action)
    {
        // Strings with no case fall through the switch and keep this ATK default.
        eMONSTER_AI_ACTION re = eMONSTER_AI_ACTION.ATK;

        switch(action)
        {
            case "ATK":
                re = eMONSTER_AI_ACTION.ATK;
                break;
            case "DEF":
                re = eMONSTER_AI_ACTION.DEF;
                break;
            case "NONE":
                re = eMONSTER_AI_ACTION.NONE;
                break;
            case "SKL1":
                // A monster with fewer skills than the slot number attacks instead; for example
                // "SKL2" with one skill ID becomes ATK.
                if(m_A_SkillID.Count < 1)
                {
                    re = eMONSTER_AI_ACTION.ATK;
                }
                else
                {
                    re = eMONSTER_AI_ACTION.SKL1;
                }
                break;
            case "SKL2":
                if (m_A_SkillID.Count < 2)
                {
                    re = eMONSTER_AI_ACTION.ATK;
                }
                else
                {
                    re = eMONSTER_AI_ACTION.SKL2;
                }
                break;
            case "SKL3":
                if (m_A_SkillID.Count < 3)
                {
                    re = eMONSTER_AI_ACTION.ATK;
                }
                else
                {
                    re = eMONSTER_AI_ACTION.SKL3;
                }
                break;
        }

        return re;
    }

    /// <summary>
    /// Maps SKL1, SKL2 and SKL3 to the first, second and third loaded skill ID; every other action
    /// returns null.
    /// </summary>
    public string convertSkillToID(eMONSTER_AI_ACTION action)
    {
        switch(action)
        {
            case eMONSTER_AI_ACTION.SKL1:
                return m_A_SkillID[0];
            case eMONSTER_AI_ACTION.SKL2:
                return m_A_SkillID[1];
            case eMONSTER_AI_ACTION.SKL3:
                return m_A_SkillID[2];
        }

        return null;
    }

    

    public void updateTurnAI()
    {
        //턴 카운트 플러스
        m_TurnCount++;

        //현재의 HP 비율
        float now_hp_value = (((float)m_Character.HP / m_Character.MaxHP) * 100);

        // Re-arms the one-shot HP action once HP climbs back above the threshold, so it can fire
        // again on a later drop.
        if(m_IsHPAction && m_HP_Condition > 0 && m_HP_Condition < now_hp_value)
        {
            m_IsHPAction = false;
        }

        // Rules are checked in priority order and only the first match is used. With a turn
        // condition of 3, the turn action fires on turns 3, 6 and 9, and on those turns the HP and
        // poison checks are skipped.
        if (m_Turn_Condition > 0 && (m_TurnCount % m_Turn_Condition == 0))
        {
            NowAction = m_Turn_Action;
        }
        else if (!m_IsHPAction && m_HP_Condition > 0 && (m_HP_Condition >= now_hp_value))
        {
            // Setting the flag makes this fire once per drop: with a 30 threshold and HP at 25%,
            // it triggers this turn, then stays off until the reset above.
            m_IsHPAction = true;
            NowAction = m_HP_Action;
        }
        else if (m_Poison_Condition != SYPoison.ePoisonKind.NONE 
                && m_Poison_Condition != SYPoison.ePoisonKind.DURABLE 
                && m_Character.SkillManager.PoisonManager.IsPosion(m_Poison_Condition))
        {
            // NONE and DURABLE never trigger this rule; for other kinds, the action is taken on
            // every turn the monster carries that poison.
            NowAction = m_Poison_Action;
        }
        else
        {
            //지정된 턴이 아니라면 일반행동
            int index = UnityEngine.Random.Range(0, m_ActionList.Count);
            // Random.Range with integer bounds excludes the upper bound, so each list index has an
            // equal chance.
            NowAction = m_ActionList[index];
        }

    }


    /// <summary>
    /// 1회성 HP 행동
    /// </summary>
    bool m_IsHPAction = false;
    
}
