/*
 * Runs the PVP battle screen: init marks the mission as PVP, sets both player names, starts the
 * battle in SYGameLogicProcess with this layer, then spawns the player's and the target's
 * positioned characters as players and monsters. The max HP of each side is summed while spawning.
 * Public setters update the gauges, the turn text and the message panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pvp_BattleUI : SYLayer
{
	public UILabel labelTurn;
	public UISlider sliderGaugeMe;
	public UISlider sliderGaugeEnemy;
	public UILabel labelNameMe;
	public UILabel labelNameEnemy;
	
	public GameObject objMsg;
	public UILabel labelMsg;
	
	private int m_TotalMaxHP_Ally;
	/// <summary>
	/// Sum of MaxHP over every ally spawned by loadPlayer.
	/// </summary>
	public int TotalMaxHP_Ally
	{
		get { return m_TotalMaxHP_Ally; }
	}

	private int m_TotalMaxHP_Enemy;
	/// <summary>
	/// Sum of MaxHP over every enemy spawned by loadEnemyPlayer.
	/// </summary>
	public int TotalMaxHP_Enemy
	{
		get { return m_TotalMaxHP_Enemy; }
	}
	
	public override void init()
	{
		SetMessage(0);
		
		SYGameDataManager.Instance.SetMission(SYGameDataManager.eMissionType.PvpMission);
		
		Dictionary<string, object> info = SYGameDataManager.Instance.getUserInfo();
		SetPlayerName(SYDefine.convertObjectToString(info, "nickname"), SYGameDataManager.Instance.PVPTargetName);
		
		SYGameLogicProcess.Instance.startPvpGame(this);
		
		loadPlayer();
		loadEnemyPlayer();
	}
	
	public void SetPlayerName(string _me, string _enemy)
	{
		labelNameMe.text = _me;
		labelNameEnemy.text = _enemy;
	}
	
	public void SetGaugeMe(float _value)
	{
		// An exact 0 hides the gauge; any other value shows it, so 0.35 sets the slider to 0.35.
		if (_value == 0)
		{
			sliderGaugeMe.gameObject.SetActive(false);
		}
		else
		{
			sliderGaugeMe.gameObject.SetActive(true);
			sliderGaugeMe.value = _value;
		}
	}
	
	public void SetGaugeEnemy(float _value)
	{
		if (_value == 0)
		{
			sliderGaugeEnemy.gameObject.SetActive(false);
		}
		else
		{
			sliderGaugeEnemy.gameObject.SetActive(true);
			sliderGaugeEnemy.value = _value;
		}
	}
	
	public void SetTurn(string _turn)
	{
		labelTurn.text = _turn;
	}

	private void OnSkipClick()
	{
		SYGameLogicProcess.Instance.PvpSkip();
	}

	private void loadPlayer()
	{
		// Clears the logic's player list before this layer adds its own characters.
		SYGameLogicProcess.Instance.resetPlayer();

		SYCharacterInfo characterInfo = SYGameDataManager.Instance.CharacterInfo;
		SYCharacterPlace place = new SYCharacterPlace(1);
		ArrayList posArray = characterInfo.getCharacterPositions();

		foreach (Dictionary<string, object> item in posArray)
		{
			string id = item["character_id"].ToString();
			int pos = int.Parse(item["position"].ToString());

			Dictionary<string, object> charaInfo = characterInfo.getCharacterData(id);
			// Position entries without character data are skipped and add nothing to the HP total.
			if (charaInfo == null) { continue; }

			GameObject prefab = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");

			GameObject character = SYSceneManager.Instance.m_CharacterLayer.addChild(prefab);

			SYUserScript charaScript = character.GetComponent<SYUserScript>();

			int level = int.Parse(charaInfo["level"].ToString());
			string job = charaInfo["job"].ToString();

			// setPlace turns the slot number into x and y, which are passed to initPVP as scaleX
			// and scaleY.
			place.setPlace(pos);
			int scaleX = place.x;
			int scaleY = place.y;
			
			// false marks an ally here; loadEnemyPlayer passes true, together with the target's
			// SYCharacterInfo from PVPTargetInfo.
			charaScript.initPVP(id, job, level, false, scaleX, scaleY, characterInfo);
			charaScript.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration,true);
			SYGameLogicProcess.Instance.addPlayer(charaScript);
			
			m_TotalMaxHP_Ally += charaScript.MaxHP;
		}
	}

	private void loadEnemyPlayer()
	{
		// Mirrors loadPlayer, but fills the monster side.
		SYGameLogicProcess.Instance.resetMonster();
		
		SYCharacterInfo characterInfo = SYGameDataManager.Instance.PVPTargetInfo;
		SYCharacterPlace place = new SYCharacterPlace(1);
		ArrayList posArray = characterInfo.getCharacterPositions();
		
		foreach (Dictionary<string, object> item in posArray)
		{
			string id = item["character_id"].ToString();
			int pos = int.Parse(item["position"].ToString());
			
			Dictionary<string, object> charaInfo = characterInfo.getCharacterData(id);
			if (charaInfo == null) { continue; }
			
			GameObject prefab = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");
			
			GameObject character = SYSceneManager.Instance.m_CharacterLayer.addChild(prefab);
			
			SYUserScript charaScript = character.GetComponent<SYUserScript>();
			
			int level = int.Parse(charaInfo["level"].ToString());
			string job = charaInfo["job"].ToString();
			
			place.setPlace(pos);
			int scaleX = place.x;
			int scaleY = place.y;
			
			charaScript.initPVP(id, job, level, true, scaleX, scaleY, characterInfo);
			charaScript.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, false);
			SYGameLogicProcess.Instance.addMonster(charaScript);
			
			m_TotalMaxHP_Enemy += charaScript.MaxHP;
		}
	}

	public void SetMessage(int _msgIdx)
	{
		SetMessage(Define.GetSYServerText(_msgIdx));
	}

	public void SetMessage(string _msg)
	{
		// A null message hides the panel; SetMessage(int) first looks the text up by server text
		// id.
		if (_msg == null)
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
