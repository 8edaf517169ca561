/*
 * Runs the raid boss encounter intro. init fills the level, HP, attack-count and timer labels from
 * getRaidData, loads the boss spine prefab and hides the boss and info rows. EffectStart fades out
 * a black sprite and plays the first encounter clip. After delayTime it slides in the boss and
 * springs in each info row 0.1 s apart. After holding 3 s it plays the second clip, slides
 * everything back and fades to black, then loads the Raid scene and closes all effects. Update
 * counts the timer label down meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectRaidInfo : SYLayer
{
	public UILabel labelRaidName;
	public UILabel labelLv;
	public UILabel labelTimeLimit;
	public UILabel labelRaidCount;
	public UILabel labelHp;

	public UISprite spriteBlack;
	
	public List<Transform> tranRaidInfoList = new List<Transform>();
	/// <summary>
	/// Parallel to tranRaidInfoList: index i gives the off-screen start and on-screen target of row
	/// i.
	/// </summary>
	public List<Vector3> raidInfoStartPos = new List<Vector3>();
	public List<Vector3> raidInfoTargePos = new List<Vector3>();
	
	public EffectRaidInfo_tk2d objTk2d;

	private int raidInfoIndex;
	private float remainedSec; // 레이드 보스 남은 시간.
	/// <summary>
	/// Set in SetRaidInfo; the countdown in UpdateTime measures from it.
	/// </summary>
	private float startTime;
	
	public float delayTime = 2.0f;
	
	public override void init(Dictionary<string, object> _dic)
	{
		objTk2d = null;
		objTk2d = ((GameObject)_dic["tk2dObjBottom"]).GetComponent<EffectRaidInfo_tk2d>();
		
		SetRaidInfo();
		
		Dictionary<string, object> attacker = SYGameDataManager.Instance.getRaidData();
		string monsterid = attacker["id"].ToString();
		int level = int.Parse(attacker["level"].ToString());
		
		string monster = GetMonsterId( monsterid );
		GameObject boss = SYResourceManager.loadAssetResourcesGameObject("spine_monster", monster, objTk2d.transform);
		
		remainedSec = float.Parse(attacker["remained_sec"].ToString());
		
		// Writes the full remaining time at once, before the first Update.
		SetTimeRemove(remainedSec);
		
		
		objTk2d.boss = boss.GetComponent<SYMonsterScript>();
		objTk2d.boss.initUI(monster, level);
		
		raidInfoIndex = 0;
		for(int i = 0; i < tranRaidInfoList.Count; i++)
		{
			tranRaidInfoList[i].gameObject.SetActive(false);
		}
		objTk2d.boss.gameObject.SetActive(false);
		
		StartCoroutine(EffectStart());
	}
	
	/// <summary>
	/// Also sets labelRaidName when the id matches; returns null and leaves the name unchanged when
	/// none does.
	/// </summary>
	private string GetMonsterId(string _raid_id)
	{
		ArrayList raidInfo = (ArrayList)SYGameInfoManager.Instance.getData("raid_boss_list");
		foreach(var info in raidInfo)
		{
			Dictionary<string, object> raidBossInfo = SYDefine.convertObjectToDictionary(info);
			string raidBossId = SYDefine.convertObjectToString(raidBossInfo["raidboss_id"]);
			string NAME = SYDefine.convertObjectToString(raidBossInfo["name"]);
			
			if(_raid_id.Equals(raidBossId))
			{
				labelRaidName.text = NAME;
				
				return SYDefine.convertObjectToString(raidBossInfo["monster_id"]);
			}
		}
		return null;
	}
	
	void SetRaidInfo()
	{
		Dictionary<string, object> attacker = SYGameDataManager.Instance.getRaidData();
		
		labelLv.text = Define.GetSYServerText(22002, attacker["level"].ToString());
		
		remainedSec = float.Parse(attacker["remained_sec"].ToString());
		startTime = Time.time;
		
		int DAMAGE = int.Parse(attacker["hp"].ToString());
		labelHp.text = DAMAGE.ToString("###,##0");

		int level = int.Parse(attacker["level"].ToString()); // 현재 단계
		int level_max = int.Parse(attacker["level_max"].ToString()); // 최고 단계
		// With level 3 and level_max 5 the label gets 5 - 3 + 1 = 3; at level equal to level_max
		// it gets "0".
		if(level_max > level)
		{
			int attacksLeft = level_max - level + 1;
			
			labelRaidCount.text = Define.GetSYServerText(22004, attacksLeft.ToString());
		}
		else
		{
			labelRaidCount.text = Define.GetSYServerText(22004, "0");
		}
	}

	void Update()
	{
		UpdateTime();
	}
	
	void UpdateTime()
	{
		float time = Time.time - startTime;
		
		// Once the elapsed time passes remainedSec the label stops updating and keeps its last
		// value.
		if(time > remainedSec)
		{
			return;
		}
		else
		{
			float remain = remainedSec - time;
			SetTimeRemove(remain);
		}
	}
	
	void SetTimeRemove(float _time)
	{
		// The cast applies before the division, so 125.7 becomes 125, giving minute 2, second 5
		// and "02:05".
		int minute = (int)_time / 60;
		int second = (int)_time - (60 * minute);
		
		labelTimeLimit.text = Define.GetSYServerText(22005, string.Format("{0,2}:{1,2}", minute.ToString("D2"), second.ToString("D2")));
	}

	IEnumerator EffectStart()
	{
		SoundManager.Instance.PlayJingleSound(18);
		
		spriteBlack.gameObject.SetActive(true);
		
		// This local hides the startTime field, so the countdown keeps its own start.
		float startTime = Time.time;
		float endTime = 0.5f;
		while(true)
		{
			float time = Time.time - startTime;
			// Loops until ActionA returns false, then hides the black sprite.
			if(Define_Action.ColorAction.ActionA(spriteBlack, time, endTime, 0, 1) == false)
			{
				spriteBlack.gameObject.SetActive(false);
				break;
				
			}
			yield return null;
		}

		objTk2d.RAID_BOSS_ENCOUNTER.Play("RAID_BOSS_ENCOUNTER_ani01");
		objTk2d.RAID_BOSS_ENCOUNTER["RAID_BOSS_ENCOUNTER_ani01"].speed = 3.0f;
		
		while(true)
		{
			if(objTk2d.RAID_BOSS_ENCOUNTER.isPlaying == false)
			{
				break;
			}
			yield return null;
		}
	
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			
			if(time > delayTime)
			{
				break;
			}
			
			yield return null;
		}
		
		// Slides the boss from x 800 to x 200 (target is passed first, start second), while the
		// rows below spring in one per 0.1 s.
		StartCoroutine(ActionMove(objTk2d.boss.transform, new Vector3(200, -200, - 100), new Vector3(800, -200, - 100)));
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 0.1f)
			{
				StartCoroutine(ActionSpringMove(tranRaidInfoList[raidInfoIndex], raidInfoTargePos[raidInfoIndex], raidInfoStartPos[raidInfoIndex]));
				// raidInfoIndex is a field, left at the row count after this loop.
				raidInfoIndex++;
				if(raidInfoIndex < tranRaidInfoList.Count)
				{
					startTime = Time.time;
				}
				else
				{
					break;
				}
			}
			yield return null;
		}
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			
			if(time > 3.0f)
			{
				break;
			}
			
			yield return null;
		}
		objTk2d.RAID_BOSS_ENCOUNTER.Play("RAID_BOSS_ENCOUNTER_ani02");
		objTk2d.RAID_BOSS_ENCOUNTER["RAID_BOSS_ENCOUNTER_ani02"].speed = 3.0f;
		
		StartCoroutine(ActionMove(objTk2d.boss.transform, new Vector3(800, -200, - 100), new Vector3(200, -200 , - 100)));
		
		for(int i = 0; i < tranRaidInfoList.Count; i++)
		{
			StartCoroutine(ActionMove(tranRaidInfoList[i], raidInfoStartPos[i], raidInfoTargePos[i]));
		}
		
		while(true)
		{
			if(objTk2d.RAID_BOSS_ENCOUNTER.isPlaying == false)
			{
				break;
			}
			yield return null;
		}
		
		spriteBlack.gameObject.SetActive(true);
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			// Reuses endTime 0.5 for the fade back to black, and leaves the sprite shown for the
			// scene change.
			if(Define_Action.ColorAction.ActionA(spriteBlack, time, endTime, 1, 0) == false)
			{
				break;
			}
			yield return null;
		}
		
		SYLoadingManager.Instance.runLoadingScene(Layer_Index.Raid);
		
		SYEffectManager.Instance.closeAll();
	}
	
	IEnumerator ActionMove(Transform _tran, Vector3 _targe, Vector3 _start)
	{
		_tran.gameObject.SetActive(true);
		float startTime = Time.time;
		float endMoveTime = 0.5f;
		
		Vector3 startPos = _start;
		Vector3 targePos = _targe;
		
		
		_tran.transform.localPosition = startPos;
		while(true)
		{
			float time = Time.time - startTime;
			if(Define_Action.Position.Action(_tran.transform, time, endMoveTime, targePos, startPos) == false)
			{
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Slides the row to its target over 0.2 s, overshoots 20 units right in 0.05 s and returns in
	/// 0.05 s; a target x of 100 goes 100 → 120 → 100.
	/// </summary>
	IEnumerator ActionSpringMove(Transform _tran, Vector3 _targe, Vector3 _start)
	{
		_tran.gameObject.SetActive(true);
		float startTime = Time.time;
		float endMoveTime = 0.2f;
		
		Vector3 startPos = _start;
		Vector3 targePos = _targe;
		
		_tran.transform.localPosition = startPos;
		
		while(true)
		{
			float time = Time.time - startTime;
			if(Define_Action.Position.Action(_tran.transform, time, endMoveTime, targePos, startPos) == false)
			{
				break;
			}
			yield return null;
		}
		
		startPos = targePos;
		targePos.x += 20;
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(Define_Action.Position.Action(_tran.transform, time, 0.05f, targePos, startPos) == false)
			{
				break;
			}
			yield return null;
		}
		
		startPos = targePos;
		targePos.x += -20;
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(Define_Action.Position.Action(_tran.transform, time, 0.05f, targePos, startPos) == false)
			{
				break;
			}
			yield return null;
		}
	}
}
