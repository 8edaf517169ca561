/*
 * Shows a job level result: the skill held at the new level, the skill unlocked at the next
 * five-level step if there is one, and an old-to-new level display with a spinning effect when the
 * level rose. Skill ids come from the job's skill table, keyed by the tier thresholds 1, 5, 10, 15
 * and 20. A click runs the base closing fade.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupJobLevelUpResultUI : PopupSmithyResultUI_Base {

	public GameObject	objLevelUpEffect;

	public UISprite		spriteEffect;

	public UILabel		labelSkillUpDesc;
	public UILabel		labelJobLevel;
	public UISprite		spriteArrow;
	public UISprite		spriteLvUp;
	public UILabel		labelJobLevelUp;

	public UISprite		spriteSkillIcon;
	public UILabel		labelSkillName;
	public UILabel		labelSkillDescription;

	public UILabel		labelNextSkill;
	public UISprite		spriteSkillNextIcon;
	public UILabel		labelSkillNextName;
	public UILabel		labelSkillNextDescription;

	bool	levelUpCheck		= false;
	float	startTime			= 0.0f;
	float	endTime				= 1.5f;

	JobLevleUpInfo jobLevleUpInfo;

	public override void init(Dictionary<string, object> _dic){
		jobLevleUpInfo = (JobLevleUpInfo)_dic["JobLevleUpInfo"];

		int level = jobLevleUpInfo.level;
		int oldLevel = jobLevleUpInfo.levelOld;

		// Levels in the same five-level tier get text 12058, and a tier change gets 45038. For
		// example, 6 to 9 stays in tier 1, while 9 to 10 moves from tier 1 to tier 2.
		if(level / 5 == oldLevel / 5){
			labelSkillUpDesc.text = Define.GetSYServerText(12058);
		}else{
			labelSkillUpDesc.text = Define.GetSYServerText(45038);
		}

		Dictionary<string, object> jobInfo = SYGameInfoManager.Instance.getInfoByJobID("job_list", jobLevleUpInfo.jobId);
		Dictionary<string, object> jobInfoskill = (Dictionary<string, object>)jobInfo["skill"];

		string skillId = GetSkill(jobLevleUpInfo.level, jobInfoskill);
		
		Dictionary<string, object> skillInfo = SYGameInfoManager.Instance.getInfoByActiveSkillID("active_skill_list", skillId);
		ActiveSkillUIInfo skillUIInfo = new ActiveSkillUIInfo(skillInfo);
		
		labelSkillName.text = skillUIInfo.skillName;
		
		spriteSkillIcon.spriteName = DefineIcon.GetSkillIcon(skillUIInfo.skillType);
		spriteSkillIcon.MakePixelPerfect();
		
		labelSkillDescription.text = skillUIInfo.description;

		// The next tier's skill is looked up at level + 5 and shown only below the job's maximum
		// level. Its label gives the next multiple of five, so level 7 gives (12/5)*5 = 10.
		string skillId2 = GetSkill(jobLevleUpInfo.level + 5, jobInfoskill);
		
		if(skillId2 != null && jobLevleUpInfo.level < jobLevleUpInfo.jobLevelMax)
		{
			Dictionary<string, object> skillInfo2 = SYGameInfoManager.Instance.getInfoByActiveSkillID("active_skill_list", skillId2);
			ActiveSkillUIInfo skillUIInfo2 = new ActiveSkillUIInfo(skillInfo2);
			
			labelNextSkill.text = Define.GetSYServerText(45040, ((level + 5) / 5 * 5).ToString());
			
			labelSkillNextName.text = skillUIInfo2.skillName;
			
			spriteSkillNextIcon.spriteName = DefineIcon.GetSkillIcon(skillUIInfo2.skillType);
			spriteSkillNextIcon.MakePixelPerfect();
			
			labelSkillNextDescription.text = skillUIInfo2.description;
		}else{
			labelNextSkill.gameObject.SetActive(false);
			labelSkillNextName.gameObject.SetActive(false);
			spriteSkillNextIcon.gameObject.SetActive(false);
			labelSkillNextDescription.gameObject.SetActive(false);
		}


		// An equal or lower level hides the arrow, the level-up marks and the spinning effect and
		// shows just the current level.
		if(level > oldLevel){
			levelUpCheck = true;
			startTime = Time.time;
			SetLevelUI(level, oldLevel);
		}else{
			objLevelUpEffect.gameObject.SetActive(false);
			labelJobLevel.text = level.ToString();
			spriteArrow.gameObject.SetActive(false);
			spriteLvUp.gameObject.SetActive(false);
			labelJobLevelUp.gameObject.SetActive(false);
		}
		StartCoroutine(ActionInfo());
	}

	/// <summary>
	/// Maps a level to its tier key: 1–4 gives "1", 5–9 gives "5", and so on up to "20" for level
	/// 20 and above. Levels below 1 return null.
	/// </summary>
	string GetSkill(int _level, Dictionary<string, object> _jobInfoSkill){

		if(_level >= 1 && _level < 5){
			return _jobInfoSkill["1"].ToString();
		}else if(_level >= 5 &&_level < 10){
			return _jobInfoSkill["5"].ToString();
		}else if(_level >= 10 &&_level < 15){
			return _jobInfoSkill["10"].ToString();
		}else if(_level >= 15 &&_level < 20){
			return _jobInfoSkill["15"].ToString();
		}else if(_level >= 20){
			return _jobInfoSkill["20"].ToString();
		}

		return null;
	}

	public void SetLevelUI(int _level, int _oldLevel){
		labelJobLevelUp.text = _level.ToString();
		labelJobLevel.text = _oldLevel.ToString();
	}


	void Update(){
		
		if(levelUpCheck == true){

			float time = Time.time - startTime;

			// When ActionForward returns false, the start time resets, so the 1.5-second rotation
			// begins again.
			if(Define_Action.Rotation.ActionForward(spriteEffect.transform, time, endTime, 360, 0) == false){
				startTime = Time.time;
			}
		}
	}

	protected override void PopupClose(){
		SYEffectManager.Instance.close();
		SYPopupManager.Instance.close();
	}

	void OnClick(){
		StartCoroutine(ActionUIOn());
	}
	
}
