/*
 * Shows a character's job-level result. It draws labels and skill icons at the old level, then
 * animates the exp bar from oldExp to exp. The job's exp_table maps each level string to the total
 * exp needed to reach that level. When the level rose, ActionExpUp fills the bar once per gained
 * level, then updates the level label, starts the spinning light in Update and flashes newly
 * reached skills. A looping CHARLIST_EXP sound plays while the bar moves and is stopped when it
 * finishes. SetCharacterInfo is the entry point and sets the fields the coroutines read.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemCharacterInfo_JobLevel : MonoBehaviour 
{
	public UILabel labelJobLevel;
	public UILabel labelJobLevelUp;
	public UILabel labelJobName;
	public UILabel labelName;
	public UISprite spriteAttribute;
	public UISprite spriteMember;
	public UISlider sliderExp;
	public GameObject sliderBar;
	public UILabel labelExp;
	public UISprite spriteLevel;

	public UISprite spriteEffectLight;

	/// <summary>
	/// Set when the level-up animation ends. While it is set, Update turns spriteEffectLight one
	/// full turn per 1.5 s; nothing here clears it.
	/// </summary>
	private bool levelUpCheck;
	private float endTime = 1.5f;
	private float startEfffectTime;

	/// <summary>
	/// Inspector slots filled in the order of the job's skillDic, so there must be at least as many
	/// slots as skills or SetSkillUI indexes past the end.
	/// </summary>
	public List<SkillUIInfo> skillInfoUIList = new List<SkillUIInfo>();

    protected string id;
    protected int level;
    protected int leader;
    protected string jobId;


    CharacterUIInfo characterUIInfo;

	private JobLevelUp jobLevelUp;
	JobUIInfo jobinfo;
	private Dictionary<string, object> expDic;
	private List<ActiveSkillUIInfo> skillInfoList = new List<ActiveSkillUIInfo>();

    public string getId { get { return id; } }
    public int getLeader { get { return leader; } }
    public string getJob { get { return jobId; } }
    public int getLevel { get { return level; } }

    public virtual void SetCharacterInfo(CharacterUIInfo _characterUIInfo, JobLevelUp _jobLevelUp)
    {
		// Stays hidden until SetCharacterLevelUpUI runs at the end of ActionExpUp.
		labelJobLevelUp.gameObject.SetActive(false);

		characterUIInfo = _characterUIInfo;
		jobLevelUp = _jobLevelUp;
        id = _characterUIInfo.id;
        leader = _characterUIInfo.leader;
        jobId = _characterUIInfo.jobId;

		labelName.text = _characterUIInfo.name;
		
		level = _characterUIInfo.level;

		Dictionary<string, object> job = SYGameInfoManager.Instance.getInfoByJobID("job_list", jobId);
		jobinfo = new JobUIInfo(job);
		labelJobName.text = jobinfo.jobName;
		
		// Shows the old level; the new one appears only after the bar animation.
		labelJobLevel.text = _jobLevelUp.oldLevel.ToString();


		if (_characterUIInfo.weaponIdx != 0)
		{
			EquipUIInfo equipUIInfo = new EquipUIInfo(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_characterUIInfo.weaponIdx));
			spriteAttribute.gameObject.SetActive(true);
			spriteAttribute.spriteName = DefineIcon.GetElementIcon_S((DefineItem.eElement)equipUIInfo.element);
			spriteAttribute.MakePixelPerfect();
		}
		else
		{
			spriteAttribute.gameObject.SetActive(false);
		}
		
		spriteMember.spriteName = (_characterUIInfo.leader == 1) ? "icon_c_leader" : "icon_c_member";
		spriteMember.MakePixelPerfect();

		// Skills are drawn for the old level so those unlocked by this level-up start closed and
		// can be animated by SetOpenSkill.
		SetSkillUI(jobinfo, _jobLevelUp.oldLevel);
		expDic = GetExpInfo(jobinfo.jobLevelUpType);
		CheckLevelUp();
    }

	/// <summary>
	/// skillDic keys are unlock levels, and a skill is open when its key is at most the given
	/// level. With keys "1", "5" and "10" at level 7, the first two are open and the third gets the
	/// "_off" icon. Every white overlay is hidden.
	/// </summary>
	private void SetSkillUI(JobUIInfo _jobInfo, int _level)
	{
		int index = 0;
		foreach (KeyValuePair<string, object> data in _jobInfo.skillDic)
		{
			Dictionary<string, object> activeSkill = SYGameInfoManager.Instance.getInfoByActiveSkillID("active_skill_list", data.Value.ToString());

			skillInfoUIList[index].spriteWhite.gameObject.SetActive(false);
			skillInfoUIList[index].SetSprite(DefineIcon.GetSkillIcon(activeSkill["basic_type"].ToString()), int.Parse(data.Key) <= (_level), int.Parse(data.Key));
			index++;
		}
	}

	/// <summary>
	/// Starts a flash only for slots still closed whose unlock level has been reached; open slots
	/// are skipped.
	/// </summary>
	private void SetOpenSkill(int _level)
	{
		for (int i = 0; i < skillInfoUIList.Count; i++)
		{
			if (skillInfoUIList[i].getOpen == false && skillInfoUIList[i].getOpenLevel <= _level)
			{
				StartCoroutine(ActionSkillOpen(skillInfoUIList[i]));
			}
		}
	}

	/// <summary>
	/// Waits 1 s, runs the white overlay's ActionA from 0 toward 1 for 0.3 s, swaps to the open
	/// icon, then runs it back toward 0.
	/// </summary>
	IEnumerator ActionSkillOpen(SkillUIInfo _skillUIInfo)
	{
		float startTime = Time.time;
		float endTime = 0.3f;
		while (true)
		{
			float time = Time.time - startTime;

			if (time > 1f)
				break;

			yield return null;
		}

		startTime = Time.time;
		_skillUIInfo.spriteWhite.gameObject.SetActive(true);
		while (true)
		{
			float time = Time.time - startTime;

			if (!Define_Action.ColorAction.ActionA(_skillUIInfo.spriteWhite, time, endTime, 1f, 0f))
				break;
			
			yield return null;
		}
		

		
		_skillUIInfo.SkillOpen();
		startTime = Time.time;
		while (true)
		{
			float time = Time.time - startTime;
			
			if (!Define_Action.ColorAction.ActionA(_skillUIInfo.spriteWhite, time, endTime, 0f, 1f))
				break;
			
			yield return null;
		}
	}
	[Serializable]
	public class SkillUIInfo
	{
		public bool getOpen { get { return open;} }
		public int getOpenLevel { get { return openLevel; } }
		public UISprite spriteSkillIcon;
		public UISprite spriteWhite;
		private string spriteName;
		private bool open;
		private int openLevel;

		public void SetSprite(string _spriteName, bool _open, int _openLevel)
		{
			spriteName = _spriteName;
			open = _open;
			openLevel = _openLevel;
			// A closed skill uses the name with "_off" appended, for example "icon" becomes
			// "icon_off".
			spriteSkillIcon.spriteName = spriteName + (open ? string.Empty : "_off");
		}

		public void SkillOpen()
		{
			open = true;
			spriteSkillIcon.spriteName = spriteName;
		}
	}
	/// <summary>
	/// Returns the exp_table of the first job_level_list entry with a matching level_up_type, or
	/// null if none matches.
	/// </summary>
	private Dictionary<string, object> GetExpInfo(int _levelUpType)
	{
		ArrayList jobLevelList = (ArrayList)SYGameInfoManager.Instance.getData("job_level_list");
		foreach (object value in jobLevelList)
		{
			Dictionary<string, object> data = (Dictionary<string, object>)value;
			int levelUpType = int.Parse(data["level_up_type"].ToString());
			if (levelUpType == _levelUpType)
			{
				return (Dictionary<string, object>)data["exp_table"];
			}
		}
		return null;
	}
	
	private void CheckLevelUp()
	{
		// If the level rose, the multi-level fill plays. Otherwise the bar moves within the
		// current level, but only below level 20.
		if (jobLevelUp.level > jobLevelUp.oldLevel)
		{
            SoundManager.Instance.PlayEffectSoundLoop_Retain(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, true);
			StartCoroutine(ActionExpUp());
		}
		else
		{
			if (jobLevelUp.level < 20)
			{
                SoundManager.Instance.PlayEffectSoundLoop_Retain(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, true);
				StartCoroutine(ActionExp());
			}
			spriteLevel.gameObject.SetActive(false);
			labelJobLevelUp.gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		if (levelUpCheck)
		{
			float time = Time.time - startEfffectTime;
			if (!Define_Action.Rotation.ActionForward(spriteEffectLight.transform, time, endTime, 360, 0f))
				startEfffectTime = Time.time;
			
		}
	}
	
	IEnumerator ActionExp()
	{
		
		int level = jobLevelUp.level;
		float startTime = Time.time;
		float endTime = 0.8f;
		// Example: exp_table "3"=100 and "4"=200, with oldExp 130 and exp 170. Then expNode is
		// 100, and the bar moves from 0.3 to 0.7 over 0.8 s.
		int expNode = int.Parse(expDic[(level + 1).ToString()].ToString()) - int.Parse(expDic[level.ToString()].ToString());
		int exp = (jobLevelUp.oldExp - int.Parse(expDic[level.ToString()].ToString()));
		float valueStart = (float)exp / (float)expNode;
		
		exp = (jobLevelUp.exp - int.Parse(expDic[level.ToString()].ToString()));;
		
		float value = (float)exp / (float)expNode;
		while (true)
		{
			float time = Time.time - startTime;
			
			
			if (!Action(time, endTime, value, valueStart))
            {
                SoundManager.Instance.PlayEffectSoundLoop_Retain(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);
				
                break;

            }
		
			yield return null;
		}
		
	}
	/// <summary>
	/// Linear interpolation that writes the slider, a rounded percentage label (0.456 shows "46%")
	/// and hides the bar at zero. Once time reaches the play time it snaps to the target and
	/// returns false.
	/// </summary>
	public bool Action(float _time ,float _actionPlayTime, float _actionTarget, float _actionStar)
	{
		if (_time < _actionPlayTime)
		{
			float value = _time / _actionPlayTime;
			
			float result = value * (_actionTarget - _actionStar) + _actionStar;
			
			sliderExp.value = result;
			labelExp.text = (result * 100).ToString("N0") + "%";
			sliderBar.SetActive(result <= 0 ? false : true);
			return true;
		}
		sliderExp.value = _actionTarget;
		labelExp.text = (_actionTarget * 100).ToString("N0") + "%";
		sliderBar.SetActive(_actionTarget <= 0 ? false : true);
		return false;
		
	}

	/// <summary>
	/// The first segment runs from the current fraction to 1 in (1 − value) × 0.8 s, so the fill
	/// speed matches a full 0.8 s level. For example, oldLevel 3 at 0.75 takes 0.2 s.
	/// </summary>
	IEnumerator ActionExpUp()
	{
		int level = jobLevelUp.oldLevel;
		float startTime = Time.time;
		float endTime = 0.8f;
		int expNode = int.Parse(expDic[(level + 1).ToString()].ToString()) - int.Parse(expDic[level.ToString()].ToString());
		int exp = (jobLevelUp.oldExp - int.Parse(expDic[level.ToString()].ToString()));

		float value = (float)exp / (float)expNode;
		float actionTime = (1f - value) * endTime;
		float start = value;
		float target = 1f;
		bool end = false;
		while (true)
		{
			float time = Time.time - startTime;
			
			
			if (!Action(time, actionTime, target, start))
			{
				if (end)
				{
					levelUpCheck = true;
					startEfffectTime = Time.time;
					
					SetCharacterLevelUpUI();
					SetOpenSkill(jobLevelUp.level);

                    SoundManager.Instance.PlayEffectSoundLoop_Retain(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);
                    break;
				}

				startTime = Time.time;

				level++;

				// Each intermediate level fills 0→1 in 0.8 s. The last level fills 0→target in
				// target × 0.8 s, and if its next-level key is missing, target and actionTime keep
				// their previous values.
				if (level < jobLevelUp.level)
				{
					start = 0f;
					target = 1f;
					actionTime = endTime;
				}
				else
				{
					start = 0f;
					if (expDic.ContainsKey((level + 1).ToString()))
					{


						expNode = int.Parse(expDic[(level + 1).ToString()].ToString()) - int.Parse(expDic[level.ToString()].ToString());

						exp = (jobLevelUp.exp - int.Parse(expDic[level.ToString()].ToString()));

						target = (float)exp / (float)expNode;
						actionTime = target * endTime;
					}

					// Marks the final segment. When it completes, the level-up UI, skill flashes
					// and sound stop run, and the loop ends.
					end = true;
				}
			}
			
			yield return null;
		}
		
	}

	private void SetProgressBar()
	{
		int expNode = int.Parse(expDic[(jobLevelUp.level + 1).ToString()].ToString()) - int.Parse(expDic[jobLevelUp.level.ToString()].ToString());
		int exp = (jobLevelUp.exp - int.Parse(expDic[jobLevelUp.level.ToString()].ToString()));
		
		float value = (float)exp / (float)expNode;

		sliderExp.value = value;
		labelExp.text = (value * 100).ToString("N0") + "%";
		sliderBar.SetActive(value <= 0 ? false : true);
	}

	private void SetCharacterLevelUpUI()
	{
		labelJobLevelUp.gameObject.SetActive(true);
		// [ff0000] is an NGUI colour tag for red, so old level 3 and new level 5 show "(+2)" in
		// red.
		labelJobLevelUp.text = "[ff0000](+" + (jobLevelUp.level - jobLevelUp.oldLevel) + ")";
		labelJobLevel.text = jobLevelUp.level.ToString();
		// Redrawing at the old level keeps new skills closed for the SetOpenSkill call that
		// follows.
		SetSkillUI(jobinfo, jobLevelUp.oldLevel);
	}
}
