/*
 * A battle skill row. init looks up an active skill by id, wraps it in an ActiveSkillUIInfo, and
 * shows its name, SP cost, description and type icon. The cost is compared with the current turn
 * character's MP; if it exceeds MP the row is disabled and shown with the off frame. Clicking an
 * enabled row closes all popups and runs the skill with automatic targeting for the turn
 * character.
 */
using UnityEngine;
using System.Collections.Generic;


public class ItemButtonSkillInfo : ScrollUIItem_ScaleButton
{
	public UILabel labelSkillName, labelSkillSp, labelDescription;

	public UISprite spritebattlepopuplistfame, spriteSkillIcon, spriteIconCant;

	private string skillId;

	private ActiveSkillUIInfo skillinfo;

	public void init(string _skillId)
	{
		skillId = _skillId;

		Dictionary<string,object> skillinfoObj = SYGameInfoManager.Instance.getInfoByActiveSkillID("active_skill_list", skillId);

		foreach(KeyValuePair<string,object> pair in skillinfoObj)
		{
		}

		skillinfo = new ActiveSkillUIInfo(skillinfoObj);

		labelSkillName.text = skillinfo.skillName;

		// The turn character is read once here and used for the MP check below, so it must be
		// non-null when the row is built.
		SYCharacterScript charScript = SYGameLogicProcess.Instance.getTurnCharacter();

		labelSkillSp.text = Define.GetSYServerText(12014) + " : " + skillinfo.sp.ToString();

		labelDescription.text = skillinfo.description;

		spriteSkillIcon.spriteName = DefineIcon.GetSkillIcon(skillinfo.skillType);

		spriteSkillIcon.MakePixelPerfect();

		// Only a cost strictly above MP disables the row: cost 5 with MP 5 stays enabled, and cost
		// 6 with MP 5 is disabled.
		if(skillinfo.sp > charScript.MP)
		{
			disable = true;
			
			spriteIconCant.spriteName = "icon_cant";
			
			spriteIconCant.MakePixelPerfect();
			
			spritebattlepopuplistfame.spriteName = "battle_popup_listframe_off";
			
			spritebattlepopuplistfame.MakePixelPerfect();
		}
		else
		{
			disable = false;
			
			spritebattlepopuplistfame.spriteName = "battle_popup_listframe_on";
			
			spritebattlepopuplistfame.MakePixelPerfect();
			
			spriteIconCant.spriteName = "icon_can";
			
			spriteIconCant.MakePixelPerfect();
		}
	}
	
	public override void OnScrollItemClick ()
	{
		if(disable)
		{
			return;
		}
		
		SYPopupManager.Instance.closeAll();

		SYGameLogicProcess.Instance.runSkill_AutoTarget(SYGameLogicProcess.Instance.getTurnCharacter(), skillId);
	}
}
