/*
 * Plays the raid boss defeat sequence on a panel and effect objects borrowed from an
 * EffectRaidBossKill_tk2d layer. init fills the damage label and starts ActionOpen. ActionOpen
 * fades the panel in and sets closeOn. Update then waits closeTime before ActionClose fades the
 * panel out and starts ActionObject, which pops the hit effects one after another while
 * ActionMonste shakes the boss. BossKillEnd then branches on the attack result. Either the boss
 * fades out, or a soul flies to the first player before ActionEnd pushes the Raid_Win effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectRaidBossKill : SYLayer
{
	public SYMonsterScript monster;
	public GameObject objEffect1;
	public GameObject objEffect2;
	/// <summary>
	/// init repoints this at the tk2d component's list, so both components share one list instance.
	/// </summary>
	public List<GameObject> objEffectList = new List<GameObject>();
	public GameObject objEffect10;
	public GameObject objDbaestSoul;
	public GameObject objDbaestLight;
	private EffectRaidBossKill_tk2d objTk2d;
	
	public UIPanel panelInfo;
	public UILabel labelDamage;
	
	private float closeStartTime;
	/// <summary>
	/// Hand-off flag between ActionOpen, which sets it once the fade-in ends, and Update, which
	/// clears it before starting ActionClose, so the close runs once.
	/// </summary>
	private bool closeOn;
	private float closeTime = 1.5f;
	
	public override void init(Dictionary<string, object> _dic)
	{
		objTk2d = null;
		// _dic must hold a GameObject under "tk2dObjBottom" carrying EffectRaidBossKill_tk2d; a
		// missing key throws from the dictionary indexer.
		objTk2d = ((GameObject)_dic["tk2dObjBottom"]).GetComponent<EffectRaidBossKill_tk2d>();
		
		monster = SYRaidLogicProcess.Instance.getBossMonster();
		objEffect1 = objTk2d.objEffect1;
		objEffect2 = objTk2d.objEffect2;
		objEffectList = objTk2d.objEffectList;
		objEffect10 = objTk2d.objEffect10;
		objDbaestSoul = objTk2d.objDbaestSoul;
		objDbaestLight = objTk2d.objDbaestLight;
		
		// All effects start hidden so ActionObject can reveal them one at a time later.
		DbaestObjEffectSetSetActive(false);
		ObjEffectSetActive(false);
		
		// The damage is formatted with "###,##0", so 1234567 shows as "1,234,567" and 0 as "0";
		// the reward line is added after a CRLF only when the gacha point reward is nonzero.
		if( SYRaidLogicProcess.Instance.raid_gacha_point_reward == 0 )
		{
			labelDamage.text = Define.GetSYServerText(22018, SYRaidLogicProcess.Instance.getTotalDamage().ToString("###,##0"));
		}
		else
		{
			labelDamage.text = (Define.GetSYServerText(22018,  SYRaidLogicProcess.Instance.getTotalDamage().ToString("###,##0")) + "\r\n" 
								+ Define.GetSYServerText(22044, SYRaidLogicProcess.Instance.raid_gacha_point_reward.ToString()) );
		}
		closeOn = false;
		StartCoroutine(ActionOpen());
	}
	
	void Update()
	{
		if(closeOn == true)
		{
			float time = Time.time - closeStartTime;
			
			if(time > closeTime)
			{
				closeOn = false;
				StartCoroutine(ActionClose());
			}
		}
	}

	IEnumerator ActionOpen()
	{
		float startTime = Time.time;
		float endAlphaTime = 0.2f;
		
		while(true)
		{
			float time = Time.time - startTime;
			
			// Passes 1 as the target and 0 as the start over 0.2 s; ActionClose swaps them to fade
			// back out.
			panelInfo.alpha = Define_Action.ActionFloat(time, endAlphaTime, 1, 0);
			
			
			if(time > endAlphaTime)
			{
				break;
			}
			yield return null;
		}
		
		// The 1.5 s hold that Update measures counts from the end of the fade-in, not from init.
		closeStartTime = Time.time;
		closeOn = true;
	}

	IEnumerator ActionClose()
	{
		float startTime = Time.time;
		float endAlphaTime = 0.2f;

		while(true)
		{
			float time = Time.time - startTime;
			panelInfo.alpha = Define_Action.ActionFloat(time, endAlphaTime, 0, 1);
			
			if(time > endAlphaTime)
			{
				break;
			}
			yield return null;
		}
		
		StartCoroutine(ActionObject());
	}

	public void DbaestObjEffectSetSetActive(bool _active)
	{
		objDbaestSoul.SetActive(_active);
		objDbaestLight.SetActive(_active);
	}

	void ObjEffectSetActive(bool _active)
	{
		objEffect1.SetActive(_active);
		objEffect2.SetActive(_active);
		for(int i = 0; i < objEffectList.Count ; i++)
		{
			objEffectList[i].SetActive(_active);
		}
		objEffect10.SetActive(_active);
	}
	
	/// <summary>
	/// Opens objEffect1, waits 0.5 s, opens objEffect2, waits 0.3 s, then opens the list effects in
	/// random order 0.1 s apart, waits 0.3 s and opens objEffect10. Each open also shakes the boss
	/// through OpenEffect.
	/// </summary>
	IEnumerator ActionObject()
	{
		float startTime = Time.time;
		float endTime = 0.2f;
		
		int objectIndex = 0;
		float endTime1 = 0.5f;
		float endTime2 = 0.3f;
		float endTime10 = 0.3f;
		
		// Indexed by objectIndex - 1 while objectIndex runs from 1 up to objEffectList.Count - 1,
		// so the list may hold at most seven effects.
		float[] endTimeList = {0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f};
	
		// Pool of list indices not yet shown; each pick is removed so no list effect opens twice.
		List<int> indexList = new List<int>();
		for(int i = 0; i < objEffectList.Count ; i++)
		{
			indexList.Add(i);
		}
		
		OpenEffect(objEffect1, 0.05f, 5);

		while(true)
		{
			float time = Time.time - startTime;
			if(time > endTime1)
			{
				break;
			}
			yield return null;
		}
		OpenEffect(objEffect2, 0.05f, 5);
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > endTime2)
			{
				break;
			}
			yield return null;
		}
			// The first list effect opens at its stored position; only the later picks are
			// jittered through RandomPosition.
			int randomIndex = Random.Range(0, indexList.Count);
			int random = indexList[randomIndex];
			indexList.Remove(indexList[randomIndex]);
			OpenEffect(objEffectList[random], 0.05f, 5);
			objectIndex++;
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			// With four list effects, picks happen at objectIndex 1, 2 and 3, and the loop breaks
			// once objectIndex reaches 4.
			if(time  > endTimeList[objectIndex - 1])
			{
				randomIndex = Random.Range(0, indexList.Count);
				random = indexList[randomIndex];
				indexList.Remove(indexList[randomIndex]);
				
				Vector3 effectPosition = objEffectList[random].transform.localPosition;
				// The jittered position is written back to the transform, so the next jitter
				// starts from it.
				objEffectList[random].transform.localPosition = RandomPosition(effectPosition);

				OpenEffect(objEffectList[random], 0.05f, 5);
				objectIndex++;
				if(objectIndex < objEffectList.Count)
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
				if(time > endTime10)
				{
					break;
				}
				yield return null;
			}
		// The last effect gets a longer 0.2 s shake, against 0.05 s for the others.
		OpenEffect(objEffect10,0.2f, 5);
		
		BossKillEnd();
	}
	
	void BossKillEnd()
	{
		// Expects the "attack_result" dictionary to carry "level", "level_max", "id" and "owner".
		Dictionary<string, object> result = (Dictionary<string, object>)SYGameDataManager.Instance.getResult("attack_result");
		
		int boss_level = int.Parse(result["level"].ToString());
		int boss_level_max = int.Parse(result["level_max"].ToString());
		
		string raidbossId = result["id"].ToString();
		string owner = result["owner"].ToString();
		
		Dictionary<string, object> obj = GetDbeastInfo(raidbossId);
		// && short-circuits, so obj is indexed only when the boss is at its top level and the
		// local user owns it. The soul path runs only if the user does not already have that
		// dbeast.
		if( boss_level == boss_level_max && owner.Equals(SYMainManager.Instance.userid) && SYGameDataManager.Instance.getIsDbeast(obj["dbeast_id"].ToString()) == false )
		{
			StartCoroutine(ActionDbaestOpen());
		}
		else
		{
			StartCoroutine(ActionBossKill());
		}
	}
	
	/// <summary>
	/// Linear search of "raid_boss_list" comparing raidboss_id; returns null when no entry matches.
	/// </summary>
	Dictionary<string, object> GetDbeastInfo(string _raidBossId)
	{
		ArrayList raidInfo = (ArrayList)SYGameInfoManager.Instance.getData("raid_boss_list");
		foreach(var info in raidInfo)
		{
			Dictionary<string, object> raidBossInfo = SYDefine.convertObjectToDictionary(info);
			string raidBossId = SYDefine.convertObjectToString(raidBossInfo["raidboss_id"]);
			if(raidBossId.Equals(_raidBossId))
			{
				return raidBossInfo;
			}
		}
		return null;
	}
	
	void ActionEnd()
	{
		// Ends both branches, pushed from ActionBossKill or from the end of ActionDbaestSoulMove.
		SYEffectManager.Instance.pushEffect(Effect_Index.Raid_Win);
	}
	
	/// <summary>
	/// Waits 0.5 s, fades the boss skeleton alpha over 0.5 s, then hides the boss and pushes the
	/// win effect.
	/// </summary>
	IEnumerator ActionBossKill()
	{
		float startTime = Time.time;
		float endTime = 0.5f;
		
		while(true)
		{
			float time = Time.time - startTime;
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			monster.m_character.skeleton.A = Define_Action.ActionFloat(time, endTime, 0, 1);
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		monster.gameObject.SetActive(false);
		ActionEnd();
	}
	
	/// <summary>
	/// Waits 0.5 s, hides the hit effects, starts the soul flight in parallel and fades out the
	/// boss. ActionEnd is left to ActionDbaestSoulMove, so the win effect waits for the soul.
	/// </summary>
	IEnumerator ActionDbaestOpen()
	{
		float startTime = Time.time;
		float endTime = 0.5f;
		
		while(true)
		{
			float time = Time.time - startTime;
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		ObjEffectSetActive(false);

		// 몬스터 떼흐(캐릭터에게 날아감)
		StartCoroutine(ActionDbaestSoulOpen());
		
		startTime = Time.time;
		endTime = 0.5f;
		while(true)
		{
			float time = Time.time - startTime;
			monster.m_character.skeleton.A = Define_Action.ActionFloat(time, endTime, 0, 1);
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		monster.gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays sound 31, places the soul at (188, -215) and raises it to y 23 over 1.2 s. After a 0.5
	/// s pause it dips to -13 and settles at 13, then hands off to ActionDbaestSoulMove.
	/// </summary>
	IEnumerator ActionDbaestSoulOpen()
	{
		SoundManager.Instance.PlayEffectSound(31);
		
		Vector3 soulPos = new Vector3(188f, -215f, 0);
		
		float endPosY1 = 23f;
		float endPosY2 = -13f;
		float endPosY3 = 13f;
		
		float startTime = Time.time;
		float endTime = 1.2f;
		
		objDbaestSoul.SetActive(true);
		objDbaestSoul.transform.localPosition = soulPos;
		while(true)
		{
			float time = Time.time - startTime;
			Define_Action.Position.ActionY(objDbaestSoul.transform, time, endTime, endPosY1, soulPos.y);
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		
		startTime = Time.time;
		// This 0.5 s is reused as the duration of both following moves.
		endTime = 0.5f;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			Define_Action.Position.ActionY(objDbaestSoul.transform, time, endTime, endPosY2, endPosY1);
			
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		
		
		
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			Define_Action.Position.ActionY(objDbaestSoul.transform, time, endTime, endPosY3, endPosY2);
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		
		StartCoroutine(ActionDbaestSoulMove());
	}
	
	/// <summary>
	/// Moves the soul through two fixed points in 0.1 s legs, pauses 0.4 s, then darts 0.1 s to 80
	/// units above the first player. It shows the light 70 units below the soul, hides the soul
	/// after 0.2 s and calls ActionEnd 0.2 s later.
	/// </summary>
	IEnumerator ActionDbaestSoulMove()
	{
		Vector3 soulStartPos = objDbaestSoul.transform.localPosition;
		
		
		Vector3 soulPos1 = new Vector3(-88f, -154f, 0f);
		Vector3 soulPos2 = new Vector3(69f, 165f, 0f);
		// Needs getPlayer() to return at least one player.
		Vector3 soulPos3 = SYRaidLogicProcess.Instance.getPlayer()[0].transform.localPosition;
		soulPos3.y += 80f;
		
		float startTime = Time.time;
		float endTime = 0.1f;
		while(true)
		{
			float time = Time.time - startTime;
			
			Define_Action.Position.Action(objDbaestSoul.transform, time, endTime, soulPos1, soulStartPos);
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		
		startTime = Time.time;
		endTime = 0.1f;
		while(true)
		{
			float time = Time.time - startTime;
			
			Define_Action.Position.Action(objDbaestSoul.transform, time, endTime, soulPos2, soulPos1);
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		
		startTime = Time.time;
		endTime = 0.4f;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		
		startTime = Time.time;
		endTime = 0.1f;
		while(true)
		{
			float time = Time.time - startTime;
			
			Define_Action.Position.Action(objDbaestSoul.transform, time, endTime, soulPos3, soulPos2);
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		
		Vector3 lightPos = objDbaestSoul.transform.localPosition;
		lightPos.y -= 70f;
		objDbaestLight.transform.localPosition = lightPos;
		objDbaestLight.SetActive(true);
		
		startTime = Time.time;
		endTime = 0.2f;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		objDbaestSoul.SetActive(false);
	
		startTime = Time.time;
		endTime = 0.2f;
		while(true)
		{
			float time = Time.time - startTime;
			if(time > endTime)
			{
				break;
			}
			yield return null;
		}
		
		ActionEnd();
	}
	
	/// <summary>
	/// Picks a point within ±20 on x and ±15 on y of the input; (100, 50) yields x in [80, 120] and
	/// y in [35, 65], z unchanged.
	/// </summary>
	Vector3 RandomPosition(Vector3 _loaclPosition)
	{
		Vector3 position = _loaclPosition;
		
		float posX_min = position.x - 20;
		float posX_max = position.x + 20;
		float posY_min = position.y - 15;
		float posY_max = position.y + 15;
		
		position.x = Random.Range(posX_min, posX_max);
		position.y = Random.Range(posY_min, posY_max);
		
		return position;
	}
	
	/// <summary>
	/// Each effect reveal plays sound 28 and starts a separate shake coroutine, so shakes can
	/// overlap if reveals come faster than _endTime.
	/// </summary>
	void OpenEffect(GameObject _obj, float _endTime, int _ran)
	{
		SoundManager.Instance.PlayEffectSound(28);
		
		_obj.SetActive(true);
		StartCoroutine(ActionMonste(_endTime, _ran));
	}
	
	/// <summary>
	/// Zeroes the skeleton's G and B channels for the duration of the shake and resets both to 1
	/// afterwards.
	/// </summary>
	IEnumerator ActionMonste(float _endTime, int _ran)
	{
		monster.m_character.skeleton.G = 0;
		monster.m_character.skeleton.B = 0;
		Vector3 startPos = monster.transform.localPosition;
		Vector3 localPosition = startPos;
		
		float startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			
			float posX_min = localPosition.x - _ran;
			float posX_max = localPosition.x + _ran;
			float posY_min = localPosition.y - _ran;
			float posY_max = localPosition.y + _ran;
			
			// Each frame steps up to ±_ran from the previous frame's position, a random walk.
			// Restoring startPos afterwards cancels the drift.
			localPosition.x = Random.Range(posX_min, posX_max);
			localPosition.y = Random.Range(posY_min, posY_max);
			
			monster.transform.localPosition = localPosition;
			
			if(time > _endTime)
			{
				break;
			}
			yield return null;
		}
		monster.transform.localPosition = startPos;
		monster.m_character.skeleton.G = 1;
		monster.m_character.skeleton.B = 1;
	}
	
	
	void LoadEffect()
	{
		LoadEffect("M_SKL_B_0069_UP");
	}
	
	/// <summary>
	/// Loads the named prefab from the "ui_game" bundle and destroys it after about one second.
	/// </summary>
	void LoadEffect(string _effect)
	{
		GameObject effect = SYResourceManager.loadAssetGameObject("ui_game", _effect);
		StartCoroutine( ActionObjectDestroyImmediate(effect) );
	}
	
	/// <summary>
	/// Polls each frame and calls DestroyImmediate once more than one second has passed.
	/// </summary>
	protected IEnumerator ActionObjectDestroyImmediate(GameObject _obj)
	{
		float startTime = Time.time; 
		while(true)
		{
			float time = Time.time - startTime;
			if(time > 1f)
			{
				DestroyImmediate(_obj);
				break;
			}
			yield return null;
		}
	}
}
