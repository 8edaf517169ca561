/*
 * Holds the shared data of one buff: caster, receiver, source skill ID, effect value and remaining
 * turns. Derived types fill the first four through setData, and callers tick TurnCount down with
 * checkNextTurn.
 */
using UnityEngine;

/// <summary>
/// 버프 기본 정보
/// </summary>
public class SYBuffBase
{
    public SYCharacterScript Target_from;
    public SYCharacterScript Target_to;
    public string Skill_ID = string.Empty;

    public float Value = 0;
    
    /// <summary>
    /// 턴카운트 [public]
    /// </summary>
    public int TurnCount = 0;


    public SYBuffBase() { }

    protected void setData(SYCharacterScript target_from, SYCharacterScript target_to, string skill_id, float value)
    {
        this.Target_from = target_from;
        this.Target_to = target_to;
        this.Skill_ID = skill_id;
        this.Value = value;
    }

    /// <summary>
    /// 턴카운트가 0이라면 false 반환
    /// </summary>
    public bool checkNextTurn()
    {
        // The decrement comes before the check, so a buff set to 3 turns reports true, true, then
        // false on the third call.
        TurnCount--;

        if (TurnCount <= 0)
        {
            return false;
        }

        return true;
    }

    public void print()
    {
    }
}
