using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle screen of the tutorial. SYTutorialManager plays the steps through it: it brings in the
/// characters, shows the speech and branch boxes, points at the taught button and runs the
/// drag-and-drop hint.
/// </summary>
public class TutorialUI : GameUI
{
	public SYTextBox m_TextBox;
	public SYTextBox m_TopTextBox;
	public SYAutoResizeLabelSprite m_buttonYes;
	public SYAutoResizeLabelSprite m_buttonNo;
	public TutorialDragDrop objDRAGDROP;
	public GameObject objArrow;

	/// <summary>
	/// The manager steps back before loading this screen, so next() replays the MISSION step here.
	/// </summary>
	public override void init()
	{
		SYGameDataManager.Instance.SetMission(SYGameDataManager.eMissionType.TutorialMission);

		commonInit();
		hideBranch();
		hideArrowImage();
		m_TextBox.gameObject.SetActive(false);
		m_TextBox.FinishEvent += finishTextBox;

		SYTutorialManager.Instance.TutorialLayer = this;
		SYGameLogicProcess.Instance.startTutorialGame(this);
		SYTutorialManager.Instance.next();
	}

	/// <summary>
	/// Builds a level-1 party character from the tutorial's starting data; the manager places it.
	/// </summary>
	public SYCharacterScript loadPlayer(string _id, string _resource_id)
	{
		SYCharacterInfo characterInfo = new SYCharacterInfo(_id);
		Dictionary<string, object> characterData = characterInfo.getCharacterData(_id);

		GameObject prefab = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");
		SYUserScript user = SYSceneManager.Instance.m_CharacterLayer.addChild(prefab, 0).GetComponent<SYUserScript>();
		user.init(_id, SYDefine.convertObjectToString(characterData, "job"), 1, -1, -1, characterInfo, false);
		if (_resource_id.Length > 0)
			user.m_ResourceID = _resource_id;

		SYGameLogicProcess.Instance.addPlayer(user);

		return user;
	}

	/// <summary>
	/// Builds a tutorial monster: stats and name come from its monster_list row, the look from
	/// _resource_id.
	/// </summary>
	public SYCharacterScript loadMonster(string _id, string _resource_id, int _boss_flag)
	{
		Dictionary<string, object> monsterInfo = SYGameInfoManager.Instance.getInfoByID("monster_list", _id);
		int size = int.Parse(monsterInfo["size"].ToString());

		Dictionary<string, object> data = new Dictionary<string, object>();
		data["id"] = _id;
		data["boss_flag"] = _boss_flag.ToString();
		data["level"] = "1";
		data["reward_exp"] = "0";
		data["reward_gold"] = "0";

		GameObject prefab = SYResourceManager.loadAssetGameObject("spine_monster", _resource_id);
		SYMonsterScript monster = SYSceneManager.Instance.m_CharacterLayer.addChild(prefab, 0).GetComponent<SYMonsterScript>();
		monster.initTutorial(_id, _id, _resource_id, monsterInfo["name"].ToString(), data, size);

		SYGameLogicProcess.Instance.addMonster(monster);

		return monster;
	}

	/// <summary>
	/// The tutorial's stages come from its steps, not from mission data, so there is always a next
	/// stage.
	/// </summary>
	public override bool nextStage()
	{
		SYGameLogicProcess.Instance.NextStage();
		return true;
	}

	/// <summary>
	/// Hides the battle display for a CLEAR_SCREEN step.
	/// </summary>
	public void hideAllScreen()
	{
		SetMessage((string)null);
		showCharacterIcon(false);
		showPauseButton(false);
		showCancelButton(false);
		showMoveBox(false);
		hideArrowImage();
	}

	public void setArrowImage(Vector3 _position)
	{
		objArrow.SetActive(true);
		objArrow.transform.localPosition = _position;
	}

	public void hideArrowImage()
	{
		objArrow.SetActive(false);
	}

	private void finishTextBox(SYTextBox textBox)
	{
		SYTutorialManager.Instance.StartBranch();
	}

	private void hideBranch()
	{
		m_TopTextBox.gameObject.SetActive(false);
		m_buttonYes.gameObject.SetActive(false);
		m_buttonNo.gameObject.SetActive(false);
	}

	public void OnYesClick()
	{
		hideBranch();
		SYTutorialManager.Instance.btnBranch(true);
	}

	public void OnNoClick()
	{
		hideBranch();
		SYTutorialManager.Instance.btnBranch(false);
	}
}
