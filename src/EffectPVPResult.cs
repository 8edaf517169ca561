/*
 * Shows the PVP result overlay: win or failure visuals are chosen from Is_PVP_Win, then job
 * level-ups are shown one at a time in a child popup, then the info panel appears, whose Next
 * button leaves for the main layer. FadeIn, Delay and FadeOut are base-class hooks; FadeIn starts
 * the rotation timer and the delay coroutine, and Delay runs the level-up check. Update spins the
 * win effect while it is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectPVPResult : EffectBattleUI
{
	/// <summary>
	/// One pending job level-up: job id, new and previous level, and the owning character id.
	/// </summary>
	public class JobLevelUp
	{
		public string id;
		public int level;
		public int oldLevel;
		public string charaId;
		public JobLevelUp(string _id, int _level, int _oldLevel, string _charaIdList)
		{
			id = _id;
			level = _level;
			oldLevel = _oldLevel;
			charaId = _charaIdList;
		}
	}
	
	public GameObject objInfo;
	
	public UISprite m_WinText;
	public UISprite m_WinEffect;
	public UISprite m_WinBG;
	public UISprite m_FailureText;
	
	/// <summary>
	/// Set by FadeIn, so Update rotates the win effect only after the fade-in.
	/// </summary>
	private bool check = false;
	private float startTime;
	
	private ItemRaidLevelUpUI itemBattleLevelUpUI;

	private float endTime = 1.5f;
	
	/// <summary>
	/// Queue of level-ups still to show; the head entry is removed each time it is handed to the
	/// popup.
	/// </summary>
	private List<JobLevelUp> characterLevelUpList = new List<JobLevelUp>();
	
	public override void init()
	{
		base.init();
		
		objInfo.SetActive(false);

		if (SYGameLogicProcess.Instance.Is_PVP_Win)
		{
			m_FailureText.gameObject.SetActive(false);
		}
		else
		{
			m_WinText.gameObject.SetActive(false);
			m_WinEffect.gameObject.SetActive(false);
			m_WinBG.gameObject.SetActive(false);
		}

		StartCoroutine(ActionFadeIn());
	}
	
	protected override void FadeIn()
	{
		check = true;
		startTime = Time.time;
		StartCoroutine(ActionDelay());
	}
	
	protected override void Delay()
	{
		CheckJobLevelUp();
	}
	
	protected override void FadeOut()
	{
		SoundManager.Instance.PlayEffectSoundLoopStop(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);

		SYEffectManager.Instance.closeAll();
		SYSceneManager.Instance.pushLayer(Layer_Index.Main);
	}
	
	private void CheckJobLevelUp()
	{
		// jobList and charaList are filled in the same iteration, so index i in both refers to the
		// same joined character.
		List<string> jobList = new List<string>();
		List<string> charaList = new List<string>();
		
		foreach (string item in SYGameLogicProcess.Instance.JoinPlayes)
		{
			Dictionary<string, object> charaInfo = SYGameDataManager.Instance.CharacterInfo.getCharacterData(item);
			jobList.Add(charaInfo["job"].ToString());
			charaList.Add(charaInfo["character_id"].ToString());
		}
		
		for (int i = 0; i < jobList.Count; ++i)
		{
			Dictionary<string, object> jobInfo = SYGameDataManager.Instance.CharacterInfo.getJobWithName(charaList[i], jobList[i]);
			int level = int.Parse(jobInfo["level"].ToString());
			
			int levelPrevious = int.Parse(jobInfo["level_previous"].ToString());
			
			// Only a real rise counts: level 5 with level_previous 4 is queued, while equal levels
			// are not.
			if (level > levelPrevious)
			{
				characterLevelUpList.Add(new JobLevelUp(jobList[i], level, levelPrevious, charaList[i]));
			}
		}
		
		// The popup is created once and reused by OnLevelUpClick for the rest of the queue; with
		// no level-ups the info panel appears at once.
		if (characterLevelUpList.Count > 0)
		{
			GameObject prefabLevelUp = SYResourceManager.loadAssetResourcesGameObject("ui_game", "ItemRaidLevelUpUI");
			prefabLevelUp.transform.parent = transform;
			prefabLevelUp.transform.localPosition = Vector3.zero;
			prefabLevelUp.transform.localScale = Vector3.one;
			
			itemBattleLevelUpUI = prefabLevelUp.GetComponent<ItemRaidLevelUpUI>();
			itemBattleLevelUpUI.init(characterLevelUpList[0].id, characterLevelUpList[0].level, characterLevelUpList[0].oldLevel, characterLevelUpList[0].charaId, this.gameObject);
			
			UIPanel panel = prefabLevelUp.GetComponent<UIPanel>();
			panel.depth = this.gameObject.GetComponent<UIPanel>().depth + 20; // 열린팝업 + 20

			characterLevelUpList.Remove(characterLevelUpList[0]);
		}
		else
		{
			objInfo.SetActive(true);
		}
	}
	
	private void OnNextClick()
	{
		objInfo.SetActive(false);
		StartCoroutine(ActionFadeOut());
	}
	
	private void OnLevelUpClick()
	{
		SoundManager.Instance.PlayEffectSoundLoopStop(SoundEffectPlayInfo.Effect_sound.CHARLIST_EXP, false);

		// Each click shows the next queued level-up in the same popup; when the queue is empty the
		// popup is destroyed and the info panel appears.
		if (characterLevelUpList.Count > 0)
		{
			itemBattleLevelUpUI.init(characterLevelUpList[0].id, characterLevelUpList[0].level, characterLevelUpList[0].oldLevel, characterLevelUpList[0].charaId, this.gameObject);
			characterLevelUpList.Remove(characterLevelUpList[0]);
		}
		else
		{
			DestroyImmediate(itemBattleLevelUpUI.gameObject);
			objInfo.SetActive(true);
		}
	}
	
	private void Update()
	{
		if (m_WinEffect.gameObject.activeSelf && check)
		{
			float toTime = Time.time - startTime;
			// When ActionForward returns false the timer restarts at zero, so the 360-degree turn
			// starts over.
			if (!Define_Action.Rotation.ActionForward(m_WinEffect.transform, toTime, endTime, 360, 0)) startTime = Time.time;
		}
	}
}
