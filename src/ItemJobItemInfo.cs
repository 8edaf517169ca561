/*
 * Shows one active skill's name and icon, looked up by skill id in the "active_skill_list" data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemJobItemInfo : ScrollUIItem
{
	public UILabel labelSkillName;
	public UISprite spriteSkillIcon;
	
	public void init(string _skillId)
	{
		Dictionary<string, object> activeSkillDic = SYGameInfoManager.Instance.getInfoByActiveSkillID("active_skill_list", _skillId);
		labelSkillName.text	    = activeSkillDic ["skill_name"].ToString();

		ActiveSkillUIInfo skillInfo = new ActiveSkillUIInfo(activeSkillDic);
		// The icon is chosen from the skill type that ActiveSkillUIInfo derives from the same data
		// row.
		spriteSkillIcon.spriteName = DefineIcon.GetSkillIcon (skillInfo.skillType);
	}
}
