/*
 * Runs the raid battle screen. init reads the current raid from game data and sets the name,
 * level, remaining wins and button states. It then starts SYRaidLogicProcess with this layer and
 * spawns the player characters and the boss. Update refreshes the BP icons and countdown every
 * frame. Attack, power attack and escape clicks hand off to SYRaidLogicProcess and disable the
 * buttons, and a rescue click sends raid_help_me.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class RaidUI : SYLayer
{
	public UIScaleButton	buttonEscape;
	public UIScaleButton	buttonNormalAttack;
	public UIScaleButton	buttonRescueRequest;
	public UISprite			spriteEscape;
	public UISprite			spriteNormalAttack;
	public UISprite			spriteNormalAttackText;
	public UISprite			spriteRescueRequest;
	
	public UILabel			labelRaidName;
	public UILabel			labelLv;
	public UILabel			labelRaidWinCount;
	public UILabel			labelTimeLimit;
	public UILabel			labelHp;
	
	public UISlider			progressBarHp;
	
	public GameObject		objMsg;
	public UILabel			labelMsg;
	
	public List<UISprite>	spriteBpList = new List<UISprite>();
	
	private float remainedSec;
	private float startTime;
	private int first_attack = 0;
	private string owner;

	void Update()
	{
		SetInfoUI();
		
		UpdateTime();
	}
	
	/// <summary>
	/// Counts from startTime, set in init. With remainedSec 125, five seconds later the label shows
	/// 02:00; once elapsed time passes remainedSec, the label stops updating and keeps its last
	/// value.
	/// </summary>
	private void UpdateTime()
	{
		float timeGap = Time.time - startTime;
		
		if (timeGap <= remainedSec)
		{
			float gapSec = remainedSec - timeGap;
			
			SetTimeRemove(gapSec);
		}
	}

	public override void init()
	{
		// 기본 메세지
		SetMessage(0);
		
		SYGameDataManager.Instance.SetMission(SYGameDataManager.eMissionType.RaidMission);
		
		Dictionary<string, object> raid_info = SYGameDataManager.Instance.getRaidData();

		labelRaidName.text = raid_info["id"].ToString();
		labelLv.text = "Lv."+raid_info["level"].ToString();

		int level = int.Parse(raid_info["level"].ToString());
		int levelMax = int.Parse(raid_info["level_max"].ToString());

		owner = raid_info["owner"].ToString();

		// 닷또하지 않았으면 1로 온다.
		first_attack = 1;
		
		// first_attack and helped default to 1 when the raid data lacks them. The owner's rescue
		// button is enabled only when both are 0, and a non-owner with first_attack 1 sees the
		// text_attack0 sprite.
		int helped = 1;
		
		if(raid_info.ContainsKey("helped"))
		{
			helped = int.Parse(raid_info["helped"].ToString());
		}
		
		if(raid_info.ContainsKey("first_attack"))
		{
			first_attack = int.Parse(raid_info["first_attack"].ToString());
		}

		// Owner가 나인경우
		if(owner.Equals(SYMainManager.Instance.userid))
		{
			// Bt Attack
			spriteNormalAttackText.spriteName = "text_attack";
			spriteNormalAttackText.MakePixelPerfect();

			if(first_attack == 0 && helped == 0)
			{
				RescueRequestEnabled(true);
			}
			else
			{
				RescueRequestEnabled(false);
			}
		}
		else
		{
			// Bt Attack
			spriteNormalAttackText.spriteName = first_attack==1 ? "text_attack0" : "text_attack";
			spriteNormalAttackText.MakePixelPerfect();

			RescueRequestEnabled(false);
		}
		
		// Remaining wins include the current level: level 3 of 5 gives 5 - 3 + 1 = 3. At or above
		// levelMax the label shows 0, not 1.
		if(levelMax > level)
		{
			int count = levelMax - level + 1; // 자기자신
			labelRaidWinCount.text = Define.GetSYServerText(22004, count.ToString());
		}
		else
		{
			labelRaidWinCount.text = Define.GetSYServerText(22004, "0");
		}
		
		// Replaces the raw id on labelRaidName with the matching boss name; without a match the id
		// stays.
		GetMonsterId(raid_info["id"].ToString());
		
		// Update measures the countdown from this moment, so remainedSec is read relative to the
		// end of init.
		remainedSec = float.Parse(raid_info["remained_sec"].ToString());
		startTime = Time.time;

		SYRaidLogicProcess.Instance.startGame(this);

		loadPlayer();

		loadStage();
		
		// 상태에 대한 게시를 요청한다.
		SetInfoUI();
	}
	
	void GetMonsterId(string _raid_id)
	{
		ArrayList list = (ArrayList)SYGameInfoManager.Instance.getData("raid_boss_list");
		
		foreach (object raidboss in list)
		{
			Dictionary<string,object> dic = SYDefine.convertObjectToDictionary(raidboss);
			
			string raidboss_id = SYDefine.convertObjectToString(dic["raidboss_id"]);
			string name = SYDefine.convertObjectToString(dic["name"]);

			if(_raid_id.Equals(raidboss_id))
			{
				labelRaidName.text = name;
				return;
			}
			
		}
	}

	/// <summary>
	/// Splits the seconds into whole minutes and leftover seconds, both truncated: 119.7 gives min
	/// 1 and sec 59, shown as 01:59.
	/// </summary>
	void SetTimeRemove(float _time)
	{
		int min = (int)((_time)/60);
		int sec = (int)(_time - (60 * min));
		
		// Limited Time : mm:ss
		labelTimeLimit.text = Define.GetSYServerText(20007, string.Format ("{0,2}:{1,2}", min.ToString("D2"), sec.ToString("D2")));
	}

	/// <summary>
	/// Shows the first bp icons and hides the rest: bp 2 with three icons shows two, and bp at or
	/// above the icon count shows all.
	/// </summary>
	public void SetInfoUI()
	{
		Dictionary<string, object> user_info = SYGameDataManager.Instance.getUserInfo();
		
		int bp = int.Parse(user_info["bp"].ToString());
		
		for(int i = 0; i < spriteBpList.Count; i ++)
		{
			spriteBpList[i].gameObject.SetActive(bp > i ? true : false);
		}
	}

	/// <summary>
	/// resetPlayer runs before any addPlayer. Each listed position with character data spawns a
	/// character placed by SYCharacterPlace, unless backup data for that character supplies X and
	/// Y. Positions whose data is null are skipped.
	/// </summary>
	private void loadPlayer()
	{
		SYRaidLogicProcess.Instance.resetPlayer();

		SYCharacterPlace character_Place = new SYCharacterPlace(1);

		ArrayList character_pos_list = SYGameDataManager.Instance.CharacterInfo.getCharacterPositions();

		foreach( object place_data in character_pos_list )
		{
			Dictionary<string, object> dic = (Dictionary<string, object>)place_data;

			string character_id = dic["character_id"].ToString();
			int position = int.Parse(dic["position"].ToString());
			Dictionary<string, object> characterInfo = SYGameDataManager.Instance.CharacterInfo.getCharacterData(character_id);
			
			if( characterInfo == null )
				continue;
			
			GameObject prefab = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");
			GameObject character = SYSceneManager.Instance.m_CharacterLayer.addChild(prefab, 0);
			SYUserScript user_script = character.GetComponent<SYUserScript>();
			
			int lv = int.Parse(characterInfo["level"].ToString());
			string job = characterInfo["job"].ToString();
			
			character_Place.setPlace(position);
			
			int nX = character_Place.x;
			int nY = character_Place.y;
			
			// 사용자에 맞는 배치 정보가 존재하면,
			SYBackupPlayer backupData = SYGameLogicProcess.Instance.getBackupData(character_id);
			if( backupData != null )
			{
				nX = backupData.X;
				nY = backupData.Y;
			}
			
			user_script.init(character_id, job, lv, nX, nY, SYGameDataManager.Instance.CharacterInfo, false);
			user_script.showAction( SYGameLogicProcess.Instance.m_ShowMonsterDuration, true );
			
			SYRaidLogicProcess.Instance.addPlayer(user_script);
		}
	}
	
	/// <summary>
	/// The boss entry must match both raidboss_id and level, since entries carry a level; without a
	/// match monsterId and bossName stay empty.
	/// </summary>
	public void loadStage()
	{
		Dictionary<string, object> rdata = SYGameDataManager.Instance.getRaidData();
		string id = rdata["id"].ToString();
		int level = int.Parse(rdata["level"].ToString());
		
		string monsterId = string.Empty;
		string bossName = string.Empty;
		
		ArrayList list = (ArrayList)SYGameInfoManager.Instance.getData("raid_boss_list");
		
		foreach (object raidboss in list)
		{
			Dictionary<string,object> dic = (Dictionary<string,object>)raidboss;
			
			string raidboss_id = dic["raidboss_id"].ToString();
			int raidboss_level = int.Parse(dic["level"].ToString());

			if( raidboss_id.Equals(id)
			   && raidboss_level == level )
			{
				monsterId = dic["monster_id"].ToString();
				bossName = dic["name"].ToString();
				break;
			}
		}
		
		GameObject bossPrefab = SYResourceManager.loadAssetGameObject("spine_monster", monsterId);
		
		GameObject monsterObj = SYSceneManager.Instance.m_CharacterLayer.addChild(bossPrefab, 0);
		
		SYMonsterScript monsterSc = monsterObj.GetComponent<SYMonsterScript>();
		
		monsterSc.initRaidBoss(id, level, bossName, 0, 0, 3);
		
		monsterSc.m_ResourceID = monsterId;
		
		monsterSc.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, false);
		monsterSc.setShowSelectBox(true);
		
		// The boss's own HP and MP bars and element icon are hidden on this screen.
		monsterSc.m_Bar_HP.gameObject.SetActive(false);
		monsterSc.m_Bar_MP.gameObject.SetActive(false);
		monsterSc.m_CharacterElement.gameObject.SetActive(false);
		
		SYRaidLogicProcess.Instance.setBossMonster(monsterSc);
	}
	
	public void setHP( int hp, int maxhp)
	{
		// Negative hp is clamped to 0: hp -5 with maxhp 100 shows HP 0 / 100.
		if( hp < 0 )
		{
			hp = 0;
		}
		
		labelHp.text = "HP "+hp+" / "+maxhp;
	}
	
	/// <summary>
	/// Toggles escape and normal attack together; when disabled, both use the runaway sprite.
	/// </summary>
	public void buttonEnabled(bool _enabled)
	{
		buttonEscape.enabled = _enabled;
		buttonNormalAttack.enabled = _enabled;
		
		if(_enabled)
		{
			spriteEscape.spriteName = "button_half_on";
			spriteEscape.MakePixelPerfect();
			
			spriteNormalAttack.spriteName = "button_attack";
			spriteNormalAttack.MakePixelPerfect();
		}
		else
		{
			spriteEscape.spriteName = "button_runaway";
			spriteEscape.MakePixelPerfect();
			
			spriteNormalAttack.spriteName = "button_runaway";
			spriteNormalAttack.MakePixelPerfect();
		}
	}
	
	public void RescueRequestEnabled(bool _enabled)
	{
		buttonRescueRequest.enabled = _enabled;
		spriteRescueRequest.spriteName = _enabled ? "button_fullpowerattack" : "button_runaway";
		spriteRescueRequest.MakePixelPerfect();
	}

	void OnEscapeClick()
	{
		buttonEnabled(false);
		
		SYRaidLogicProcess.Instance.runGiveUp();
	}

	void OnNormalAttackClick()
	{
		// A non-owner whose first_attack is 1 attacks with no BP check. Every other attack needs
		// bp of at least 1; otherwise the BP error popup shows and no attack runs.
		if(!owner.Equals(SYMainManager.Instance.userid)
		   && first_attack == 1)
		{
			SYRaidLogicProcess.Instance.runNormalAttack();
			
			buttonEnabled(false);
		}
		else
		{
			Dictionary<string, object> user_info = SYGameDataManager.Instance.getUserInfo();

			if(1 > int.Parse(user_info["bp"].ToString()))
			{
				PopupAPBPErrorUI popup = PopupAPBPErrorUI.show();
				popup.BPError();
			}
			else
			{
				SYRaidLogicProcess.Instance.runNormalAttack();
				
				buttonEnabled(false);
			}
		}
	}

	void OnPowerAttackClick()
	{
		Dictionary<string, object> user_info = SYGameDataManager.Instance.getUserInfo();
		// Power attack needs bp of at least 3; below that only an error popup appears and the
		// buttons stay enabled.
		if(3 > int.Parse(user_info["bp"].ToString()))
		{
			SYPopupManager.Instance.pushErrorPopup("Lack of BP");
		}
		else
		{
			SYRaidLogicProcess.Instance.runPowerAttack();
			
			buttonEnabled(false);
		}
	}
	
	void OnRescueRequestClick()
	{
		// The button is disabled before the request and resultHelp does not re-enable it, whatever
		// the reply.
		RescueRequestEnabled(false);
		requestHelp();
	}

	void requestHelp()
	{
		WebObject webObject = new WebObject();
		
		webObject.WebEvent +=delegate(Dictionary<string, object> result){
			resultHelp(result);
		};
		
		webObject.setParam("command", "raid_help_me");
		
		WebConnector.Instance.request(webObject);
	}
	
	void resultHelp(Dictionary<string, object> result)
	{
		int resultInt = int.Parse((string)result["state"]);


		// State 1 plays the rescue effect, state 41 shows a popup with a close button, and any
		// other state does nothing.
		if( resultInt == 1 )
		{
			SYEffectManager.Instance.pushEffect(Effect_Index.Riad_RaidRescueRequest);
		}
		else if(resultInt == 41)
		{
			PopupCommon popup = PopupCommon.show();

			// 구조 신호 보내기
			popup.setTitle(Define.GetSYServerText(97017));
			
			// 닫기
			popup.addDoneButton(Define.GetSYServerText(22026), null);
			
			// 보냈으니까 레이드를 하세요
			string message = Define.GetSYServerText(22038);
			
			popup.setMessage(message);
		}
	}

	public void SetMessage(int _msgIdx)
	{
		SetMessage(Define.GetSYServerText(_msgIdx));
	}

	public void SetMessage(string _msg)
	{
		// A null message hides the message box; any other string shows it with that text.
		if(_msg == null)
		{
			objMsg.SetActive(false);
		}
		else
		{
			objMsg.SetActive(true);

			labelMsg.text = _msg;
		}
	}
}
