using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Battle screen of a mission. SYGameLogicProcess drives the fight through it: it loads the party,
/// the monsters of each stage and the friend ally, and shows turn icons, gold, boxes, messages and
/// the command buttons.
/// </summary>
public class GameUI : SYLayer
{
	public List<UIScaleButton> buttonSkillList = new List<UIScaleButton>();
	public UIScaleButton buttonGuard;
	public UIScaleButton buttonMove;
	public UIScaleButton buttonItem;
	public UISprite spriteButtonIcon_Skill;
	public UISprite spriteButtonIcon_Guard;
	public UISprite spriteButtonIcon_Move;
	public UISprite spriteButtonIcon_Item;

	public GameObject buttonPause;
	public GameObject buttonCancel;
	public GameObject objMoveBox;

	public GameObject objMsg;
	public UILabel labelMsg;
	public UILabel labelGold;
	public UILabel labelBox;

	public GameObject baseCharacterArrow;
	public GameObject baseCharacterIcon;
	public List<UISprite> m_CharacterList = new List<UISprite>();	// turn order icons

	public override void init()
	{
		// Normal, daily and event missions (MissionType 1, 2, 3) are all the NormalMission that the result popup
		// builds its reward pages for; it tells an event mission by MissionType itself.
		SYGameDataManager.Instance.SetMission(SYGameDataManager.eMissionType.NormalMission);

		commonInit();

		// startGame clears the character lists, so the party is loaded after it. Returning from a
		// boss story puts each character back where it stood with the HP and MP it had.
		SYGameLogicProcess.Instance.startGame(this);

		loadPlayer();

		if (SYGameLogicProcess.Instance.IsBackupData())
		{
			SYGameLogicProcess.Instance.reloadBackupData();
		}
	}

	/// <summary>
	/// The battle screen starts with no message, no turn icons and the commands disabled until the
	/// battle logic hands a turn to the player.
	/// </summary>
	public void commonInit()
	{
		SetMessage(0);
		showCharacterIcon(false);
		showCancelButton(false);
		showMoveBox(false);
		showPauseButton(true);
		CommandButtonDisable(true);
	}

	private void loadPlayer()
	{
		SYCharacterPlace character_Place = new SYCharacterPlace(1);

		ArrayList character_pos_list = SYGameDataManager.Instance.CharacterInfo.getCharacterPositions();

		foreach (object place_data in character_pos_list)
		{
			Dictionary<string, object> dic = (Dictionary<string, object>)place_data;

			string character_id = dic["character_id"].ToString();
			int position = int.Parse(dic["position"].ToString());
			Dictionary<string, object> characterInfo = SYGameDataManager.Instance.CharacterInfo.getCharacterData(character_id);

			if (characterInfo == null)
				continue;

			GameObject prefab = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");
			GameObject character = SYSceneManager.Instance.m_CharacterLayer.addChild(prefab, 0);
			SYUserScript user_script = character.GetComponent<SYUserScript>();

			int lv = int.Parse(characterInfo["level"].ToString());
			string job = characterInfo["job"].ToString();

			character_Place.setPlace(position);

			int nX = character_Place.x;
			int nY = character_Place.y;

			SYBackupPlayer backupData = SYGameLogicProcess.Instance.getBackupData(character_id);
			if (backupData != null)
			{
				nX = backupData.X;
				nY = backupData.Y;
			}

			user_script.init(character_id, job, lv, nX, nY, SYGameDataManager.Instance.CharacterInfo, false);
			user_script.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, true);

			SYGameLogicProcess.Instance.addPlayer(user_script);
		}
	}

	/// <summary>
	/// Loads the monsters of the current stage from the mission data, columns 0 to 3 and rows 0 to
	/// 2. Returns false when the mission has no such stage.
	/// </summary>
	public bool loadStage()
	{
		int stage = SYGameLogicProcess.Instance.NowStage;

		if (!SYGameDataManager.Instance.checkMissionData(stage))
			return false;

		// Clears the monsters of the previous stage, the dead ones included.
		SYGameLogicProcess.Instance.resetMonster();

		for (int col = 0; col < 4; ++col)
		{
			for (int row = 0; row < 3; ++row)
			{
				Dictionary<string, object> data = SYGameDataManager.Instance.getMissionData(stage, col, row);
				string monster_id = SYDefine.convertObjectToString(data, "id");

				if (monster_id.Length == 0)
					continue;

				int level = SYDefine.convertObjectToInt(data, "level");

				loadMonster(monster_id, level, col, row, data, true);
			}
		}

		SYEffectManager.Instance.pushEffect(IsBossStage() ? Effect_Index.BossEncounter : Effect_Index.Battle_State);

		return true;
	}

	/// <summary>
	/// Moves on to the next stage. Returns false when the current stage was the last one.
	/// </summary>
	public virtual bool nextStage()
	{
		if (!SYGameDataManager.Instance.checkMissionData(SYGameLogicProcess.Instance.NowStage + 1))
			return false;

		SYGameLogicProcess.Instance.NextStage();
		return true;
	}

	/// <summary>
	/// A stage is a boss stage when one of its monsters has boss_flag 1.
	/// </summary>
	public bool IsBossStage()
	{
		int stage = SYGameLogicProcess.Instance.NowStage;

		for (int col = 0; col < 4; ++col)
		{
			for (int row = 0; row < 3; ++row)
			{
				Dictionary<string, object> data = SYGameDataManager.Instance.getMissionData(stage, col, row);

				if (SYDefine.convertObjectToInt(data, "boss_flag") == 1)
					return true;
			}
		}
		return false;
	}

	public SYUserScript loadFriendAlly()
	{
		if (SYGameDataManager.Instance.FriendInfo == null)
		{
			return null;
		}

		ArrayList userCharacterList = SYGameDataManager.Instance.FriendInfo.getCharacterList();
		// Only the first character in the friend's list is used.
		Dictionary<string, object> character = (Dictionary<string, object>)userCharacterList[0];
		GameObject resource = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");
		GameObject obj = SYSceneManager.Instance.m_CharacterLayer.addChild(resource, 0);
		SYUserScript script = obj.GetComponent<SYUserScript>();

		string characterId = character["character_id"].ToString();
		int level = int.Parse(character["level"].ToString());
		string job = character["job"].ToString();

		// The friend takes one of the player places that are still free.
		SYCharacterPlace place = SYGameLogicProcess.Instance.findEmptyPlayer();

		script.initAllyFriend(characterId, job, level, place.x, place.y, SYGameDataManager.Instance.FriendInfo);
		script.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration / 2, true);

		return script;
	}

	/// <summary>
	/// Places one monster at (pos_x, pos_y) and adds it to the battle. Null data (a summoned
	/// monster) means not a boss and no rewards.
	/// </summary>
	public SYMonsterScript loadMonster(string id, int level, int pos_x, int pos_y, Dictionary<string, object> data, bool isShowAction)
	{
		if (data == null)
		{
			data = new Dictionary<string, object>();
			data["id"] = id;
			data["boss_flag"] = "0";
			data["level"] = level.ToString();
			data["reward_exp"] = "0";
			data["reward_gold"] = "0";
		}

		// The monster_list row names the prefab and the number of cells the monster takes.
		Dictionary<string, object> monsterInfo = SYGameInfoManager.Instance.getInfoByID("monster_list", id);
		string resource_id = monsterInfo["resource_id"].ToString();
		int monsterSize = int.Parse(monsterInfo["size"].ToString());

		GameObject monsterPrefab = SYResourceManager.loadAssetGameObject("spine_monster", resource_id);
		GameObject obj = SYSceneManager.Instance.m_CharacterLayer.addChild(monsterPrefab, 0);
		SYMonsterScript script = obj.GetComponent<SYMonsterScript>();
		script.init(id, level, pos_x, pos_y, data, monsterSize);
		// Kept so updateScreen_Icon can build the turn icon name from it.
		script.m_ResourceID = resource_id;

		if (isShowAction)
			script.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, false);

		SYGameLogicProcess.Instance.addMonster(script);

		return script;
	}

	/// <summary>
	/// Shows the coming turns, one icon per slot: a head icon for the player's characters, the
	/// resource id plus "-ICON" for the others. An empty list leaves the icons as they are.
	/// </summary>
	public void updateScreen_Icon(List<SYCharacterScript> turn_list)
	{
		if (turn_list.Count > 0)
		{
			showCharacterIcon(true);
		}

		for (int i = 0; i < m_CharacterList.Count && i < turn_list.Count; ++i)
		{
			SYCharacterScript characterScript = turn_list[i];

			if (characterScript == null)
				continue;

			if (characterScript.CharacterType == Character_Type.User)
				m_CharacterList[i].spriteName = DefineIcon.GetCharaHeadIcon(characterScript.m_ID, characterScript.m_JOB);
			else
				m_CharacterList[i].spriteName = characterScript.m_ResourceID + "-ICON";
		}
	}

	public void showCharacterIcon(bool visible)
	{
		baseCharacterArrow.SetActive(visible);
		baseCharacterIcon.SetActive(visible);
	}

	public void SetGoldInfo(int _gold)
	{
		labelGold.text = _gold.ToString();
	}

	public void SetBoxInfo(int _box)
	{
		labelBox.text = _box.ToString();
	}

	public void SetMessage(int _msgIdx)
	{
		SetMessage(Define.GetSYServerText(_msgIdx));
	}

	/// <summary>
	/// A null message hides the message box instead of showing empty text.
	/// </summary>
	public void SetMessage(string _msg)
	{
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

	/// <summary>
	/// True disables every command button and swaps each icon to its "_off" sprite; false enables
	/// them with "_on".
	/// </summary>
	public void CommandButtonDisable(bool _disable)
	{
		foreach (UIScaleButton button in buttonSkillList)
		{
			button.enabled = !_disable;
		}
		buttonGuard.enabled = !_disable;
		buttonMove.enabled = !_disable;
		buttonItem.enabled = !_disable;

		spriteButtonIcon_Skill.spriteName = (_disable) ? "mission_button_skill_off" : "mission_button_skill_on";
		spriteButtonIcon_Skill.MakePixelPerfect();
		spriteButtonIcon_Guard.spriteName = (_disable) ? "mission_button_defence_off" : "mission_button_defence_on";
		spriteButtonIcon_Guard.MakePixelPerfect();
		spriteButtonIcon_Move.spriteName = (_disable) ? "mission_button_move_off" : "mission_button_move_on";
		spriteButtonIcon_Move.MakePixelPerfect();
		spriteButtonIcon_Item.spriteName = (_disable) ? "mission_button_item_off" : "mission_button_item_on";
		spriteButtonIcon_Item.MakePixelPerfect();
	}

	public void showCancelButton(bool show)
	{
		buttonCancel.SetActive(show);
	}

	public void showMoveBox(bool show)
	{
		objMoveBox.SetActive(show);
	}

	public void showPauseButton(bool show)
	{
		buttonPause.SetActive(show);
	}

	public void OnSkillClick()
	{
		SYGameLogicProcess.Instance.setStatus(Player_Status.Skill_Popup);
	}

	public void OnItemClick()
	{
		SYPopupManager.Instance.pushPopup(Popup_Index.Mission_ItemInfo);
	}

	public void OnDefenseClick()
	{
		SYGameLogicProcess.Instance.Defense();
	}

	public void OnMoveClick()
	{
		SYGameLogicProcess.Instance.setStatus(Player_Status.Move);
	}

	/// <summary>
	/// A cell of the move box, by its place number (SYCharacterPlace), while the turn is in Move.
	/// </summary>
	public void OnMovePlaceClick(int place)
	{
		SYGameLogicProcess.Instance.touchMoveUser(place);
	}

	public void OnAutoClick()
	{
		SYGameLogicProcess.Instance.startAuto();
	}

	/// <summary>
	/// Leaves target choice for an item: the turn goes back to Ready and the usual targets are
	/// shown again.
	/// </summary>
	public void OnCancelClick()
	{
		SYGameLogicProcess.Instance.setStatus(Player_Status.Ready);
		SYGameLogicProcess.Instance.showDarkScreen(SYGameLogicProcess.Instance.getTurnCharacter());
	}

	public void OnPauseClick()
	{
		SYPopupManager.Instance.pushPopup(Popup_Index.Mission_Stop);
	}
}
