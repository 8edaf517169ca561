/*
 * Keeps the sub buffs on one target character. addSubBuff keeps at most one entry per kind: adding
 * a kind that is already present overwrites that entry in place, including its source, values and
 * turn count. updateSkill drops every entry whose checkNextTurn returns false.
 */
using UnityEngine;
using System.Collections.Generic;

// -----------------------------------------------------------------
// SYSubBuff
//      추가효과
// -----------------------------------------------------------------
public class SYSubBuffManager {
    public SYCharacterScript Target_to;
	public List<SYSubBuff> SubBuffList = new List<SYSubBuff>();
	
	public SYSubBuffManager(SYCharacterScript target_to)
	{
        Target_to = target_to;
	}
	
	public void addSubBuff(SYSkillManager.eSkillType skill_type, SYCharacterScript target_from, SYSubBuff.eSubBuffKind kind, float value1, float value2)
	{
		updateSubBuff(skill_type, target_from, kind, value1, value2);
	}
	
	// skill 정보 갱신
	void updateSubBuff(SYSkillManager.eSkillType skill_type, SYCharacterScript target_from, SYSubBuff.eSubBuffKind kind, float value1, float value2)
	{
		// The first entry of the same kind is reset through setBuff, which also recomputes its
		// turn count.
		for(int i=0;i < SubBuffList.Count;i++)
		{
			SYSubBuff subbuff = SubBuffList[i];
			if(subbuff.Kind == kind)
			{
				subbuff.setBuff(target_from, Target_to, kind, value1, value2);
				return;
			}
		}
		
		SubBuffList.Add(new SYSubBuff(target_from, Target_to, kind, value1, value2));
	}
	
	/// <summary>
	/// Returns the first entry of that kind, or null if there is none.
	/// </summary>
	public SYSubBuff getSubBuff(SYSubBuff.eSubBuffKind kind)
	{
		for(int i=0;i < SubBuffList.Count;i++)
		{
			SYSubBuff SubBuff = SubBuffList[i];
			if(SubBuff.Kind == kind)
			{
				return SubBuff;
            }
		}
		
		return null;
	}
	
    public void removeAllSubBuff()
    {
        SubBuffList.Clear();
    }
  
	/// <summary>
	/// Iterating backwards keeps RemoveAt from skipping the element that shifts into the freed
	/// slot. Every entry of that kind is removed.
	/// </summary>
	public void removeSubBuff(SYSubBuff.eSubBuffKind kind)
	{
		for(int i = SubBuffList.Count - 1; 0 <= i ; i--)
		{
			SYSubBuff subBuff = SubBuffList[i];
			if(subBuff.Kind == kind)
			{
				SubBuffList.RemoveAt(i);
			}
		}
	}
	
	public void updateSkill()
	{
		// The loop runs backwards for the same reason, so removing an expired entry does not skip
		// the next one.
		for(int i = SubBuffList.Count - 1; 0 <= i ; i--)
		{
			SYSubBuff subBuff = SubBuffList[i];
			
			if(!subBuff.checkNextTurn())
				SubBuffList.RemoveAt(i);
		}
	}
}
