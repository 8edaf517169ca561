/*
 * Level-up popup for a raid character. init fills the character image, the old and new level
 * labels, and the skill for the new level. Below level_max it also shows the skill reached at the
 * next multiple of five, then scales the popup in. action blocks clicks while a scale animation
 * runs. A click after opening scales the popup out and sends OnLevelUpClick to the object given to
 * init. Update spins spriteEffect continuously, one turn per 1.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemRaidLevelUpUI : MonoBehaviour
{
	public Transform tran;
	public UISprite spriteEffect;
	public LabelTextGroup labelLevel;
	public UILabel labelSkillUpDesc;
	public UITexture spriteRaid;
	public UILabel labelSkillStatUp;
	public UISprite spriteSkillIcon;
	public UILabel labelSkillName;
	public UILabel labelSkillDescription;
	
	//skill next
	public UILabel labelNextSkill;
	public UISprite spriteSkillNextIcon;
	public UILabel labelSkillNextName;
	public UILabel labelSkillNextDescription;
	
	
	private bool levelUpCheck;
	private float endTime = 1.5f;
	private float startTime;

	private GameObject clickRecvTarget;
	public GameObject NextSkillInfo;
	private bool action;
	
	
	[System.Serializable]
	public class LabelTextGroup
	{
		public UILabel labelOld;
		public UILabel labelUp;
	}

	public void init(string _id, int _level, int _oldLevel, string _charid, GameObject _clickRecvTarget)
	{
		// Blocks OnClick until ActionPopupOpen finishes.
		action = true;
		spriteRaid.mainTexture = Defien_Character.GetCharaImg(_charid);
		spriteRaid.MakePixelPerfect();
		levelUpCheck = true;
		startTime = Time.time;
		
		clickRecvTarget = _clickRecvTarget;
		// Equal integer quotients mean no five-level tier was crossed. For example, 6→8 gives 1
		// and 1, while 4→5 gives 0 and 1 and selects the other texts.
		if (_level / 5 == _oldLevel / 5)
		{
			labelSkillUpDesc.text = Define.GetSYServerText(12058);
			labelSkillStatUp.text = Define.GetSYServerText(22040);
		}
		else
		{
			labelSkillUpDesc.text = Define.GetSYServerText(45038);
			labelSkillStatUp.text = Define.GetSYServerText(22030);
		}
		
		Dictionary<string, object> job = SYGameInfoManager.Instance.getInfoByJobID("job_list", _id);
		int levelMax = int.Parse(job["level_max"].ToString());
		Dictionary<string, object> skillList = (Dictionary<string, object>)job["skill"];
		string skill = GetSkill(_level, skillList);
		Dictionary<string, object> skillInfo = SYGameInfoManager.Instance.getInfoByActiveSkillID("active_skill_list", skill);
		ActiveSkillUIInfo activeSKillInfo = new ActiveSkillUIInfo(skillInfo);
		labelSkillName.text = activeSKillInfo.skillName;
		spriteSkillIcon.spriteName = DefineIcon.GetSkillIcon(activeSKillInfo.skillType);
		spriteSkillIcon.MakePixelPerfect();
		labelSkillDescription.text = activeSKillInfo.description;

		// _level + 5 lands in the next tier. Level 7 looks up 12, which maps to the "10" skill,
		// and the label shows (12/5)×5 = 10.
		string skillNext = GetSkill(_level + 5, skillList);
		NextSkillInfo.SetActive(true);
		// GetSkill still returns the "20" skill at 20 and above, so level_max decides whether the
		// next-skill block is shown.
		if (skillNext != null && _level < levelMax)
		{
			Dictionary<string, object> skillInfoNext = SYGameInfoManager.Instance.getInfoByActiveSkillID("active_skill_list", skillNext);
			ActiveSkillUIInfo activeSKillInfoNext = new ActiveSkillUIInfo(skillInfoNext);
			labelNextSkill.text = Define.GetSYServerText(45040, ((_level + 5)/5 * 5).ToString());
			
			labelSkillNextName.text = activeSKillInfoNext.skillName;
			spriteSkillNextIcon.spriteName = DefineIcon.GetSkillIcon(activeSKillInfoNext.skillType);
			spriteSkillNextIcon.MakePixelPerfect();
			labelSkillNextDescription.text = activeSKillInfoNext.description;
			NextSkillInfo.SetActive(true);
		}
		else
		{
			NextSkillInfo.SetActive(false);
		}
		
		SetLevelUI(_level, _oldLevel);
		
		StartCoroutine(ActionPopupOpen());
	}
	public void SetLevelUI(int _level, int _oldLevel)
	{
		
		labelLevel.labelUp.text = _level.ToString();
		labelLevel.labelOld.text = _oldLevel.ToString();
	}
	void Update()
	{
		float time = Time.time - startTime;
		if (!Define_Action.Rotation.ActionForward(spriteEffect.transform, time, endTime, 360, 0f))
			startTime = Time.time;
		
	}
	
	
	/// <summary>
	/// Buckets of five: 1–4 map to "1", 5–9 to "5", and so on, with 20 and above mapping to "20".
	/// Levels below 1 return null. A missing key throws from the indexer.
	/// </summary>
	private string GetSkill(int _level, Dictionary<string, object> _jobInfoSkill)
	{
		if (_level >= 1 && _level < 5)
		{
			return _jobInfoSkill["1"].ToString();
		}
		else if (_level >= 5 && _level < 10)
		{
			return _jobInfoSkill["5"].ToString();
		}
		else if (_level >= 10 && _level < 15)
		{
			return _jobInfoSkill["10"].ToString();
		}
		else if (_level >= 15 && _level < 20)
		{
			return _jobInfoSkill["15"].ToString();
		}
		else if (_level >= 20)
		{
			return _jobInfoSkill["20"].ToString();
		}
		return null;
	}
	public IEnumerator ActionPopupOpen()
	{
		float startTime = Time.time;
		float endTime =  0.3f;
		while (true)
		{
			float time = Time.time - startTime;
			Define_Action.Scale.Action(tran, time, endTime, Vector3.one, Vector3.zero);

			if (time > endTime)
			{
				break;
			}
			
			yield return null;
		}
		action = false;
	}
	/// <summary>
	/// action is left true, so no further clicks start a second close. DontRequireReceiver avoids
	/// an error if the target has no handler.
	/// </summary>
	public IEnumerator ActionPopupClose()
	{
		float startTime = Time.time;
		float endTime =  0.3f;
		while (true)
		{
			float time = Time.time - startTime;
			Define_Action.Scale.Action(tran, time, endTime, Vector3.zero, Vector3.one);
			
			if (time > endTime)
			{
				action = true;
				clickRecvTarget.SendMessage("OnLevelUpClick", SendMessageOptions.DontRequireReceiver);
				break;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Ignored while opening or after a close has started.
	/// </summary>
	private void OnClick()
	{
		if (action)
			return;
		
		action = true;
		
		StartCoroutine(ActionPopupClose());
	}
}
