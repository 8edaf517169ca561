using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Story scene shown before a mission, at a boss and after it. SYStoryLogicProcess plays the story
/// through it: the speakers, the speech boxes and the two branch buttons.
/// </summary>
public class StoryUI : GameUI
{
	public SYTextBox m_TextBox;
	public SYTextBox m_TopTextBox;
	public SYAutoResizeLabelSprite m_buttonYes;
	public SYAutoResizeLabelSprite m_buttonNo;

	public override void init()
	{
		SYGameDataManager.Instance.SetMission(SYGameDataManager.eMissionType.StoryMission);

		hideBranch();
		m_TextBox.gameObject.SetActive(false);
		m_TextBox.FinishEvent += finishTextBox;

		SYStoryLogicProcess.Instance.startGame(this);
	}

	/// <summary>
	/// Builds the speaker of a story entry at its story place ("base") and registers it with the
	/// story. Characters of the player's party are built from the party data, monster_list ids as
	/// monsters, anything else as an NPC.
	/// </summary>
	public SYCharacterScript loadPlayer(Dictionary<string, object> _storyData)
	{
		string character_id = SYDefine.convertObjectToString(_storyData, "character_id");
		int place = SYDefine.convertObjectToInt(_storyData, "base");

		SYCharacterScript player = null;
		SYCharacterInfo characterInfo = SYGameDataManager.Instance.CharacterInfo;
		Dictionary<string, object> characterData = characterInfo.getCharacterData(character_id);
		Dictionary<string, object> monsterInfo = SYGameInfoManager.Instance.getInfoByID("monster_list", character_id);

		if (characterData != null)
		{
			GameObject prefab = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");
			SYUserScript user = SYSceneManager.Instance.m_CharacterLayer.addChild(prefab, 0).GetComponent<SYUserScript>();
			user.initStory(character_id, characterData["job"].ToString(), int.Parse(characterData["level"].ToString()), characterInfo);
			player = user;
		}
		else if (monsterInfo != null)
		{
			GameObject prefab = SYResourceManager.loadAssetGameObject("spine_monster", monsterInfo["resource_id"].ToString());
			SYMonsterScript monster = SYSceneManager.Instance.m_CharacterLayer.addChild(prefab, 0).GetComponent<SYMonsterScript>();
			monster.initUI(character_id, 1);
			player = monster;
		}
		else
		{
			GameObject prefab = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");
			SYUserScript npc = SYSceneManager.Instance.m_CharacterLayer.addChild(prefab, 0).GetComponent<SYUserScript>();
			npc.initNPC(character_id, string.Empty, 1);
			player = npc;
		}

		player.transform.localPosition = player.convertStoryPosition(place);

		SYStoryLogicProcess.Instance.addPlayer(player);

		return player;
	}

	/// <summary>
	/// A tap after the speech is fully shown ends the entry once.
	/// </summary>
	private void finishTextBox(SYTextBox textBox)
	{
		if (SYStoryLogicProcess.Instance.ProcessType != SYStoryLogicProcess.eStoryProcessType.Speech)
			return;

		SYStoryLogicProcess.Instance.ProcessType = SYStoryLogicProcess.eStoryProcessType.Done;
		SYStoryLogicProcess.Instance.StartEndEffect();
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
		SYStoryLogicProcess.Instance.btnBranch(true);
	}

	public void OnNoClick()
	{
		hideBranch();
		SYStoryLogicProcess.Instance.btnBranch(false);
	}
}
