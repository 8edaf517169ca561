/*
 * Drives a character status screen. init spawns the character model, builds the character list
 * from game data, selects the requested character, and then either enters tutorial mode or opens
 * the equip tab. Left and right clicks move characterIndex with wraparound, and each move redraws
 * the portrait, stats, equipment slots and active tab from characterInfoList[characterIndex].
 * Best-equip picks one item per slot, queues the indices that differ from what is equipped, and
 * sends them to the server one request per response, calling Reload after the last. A leader
 * change is also a server request, and on success it rebuilds the list and redraws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Status_InfoUI : SYLayer
{
	public enum eInfoType
	{
		None = 0,
		Equip,
		Job,
		Skill
	}

	public CharacterInfoUI charaInfo;

	public CharacteValueUI charaValue;

	public UILabel labelCharaJobInfo;

	public EquipSlotUIInfo equipWeaponInfo;

	public EquipSlotUIInfo equipCasqueInfo;

	public EquipSlotUIInfo equipArmorInfo;

	public EquipSlotUIInfo equipShieldInfo;

	public EquipSlotUIInfo equipAccessoriesInfo;

	public UIScaleButton buttonWeaponInfo;

	public UIScaleButton buttonCasqueInfo;

	public UIScaleButton buttonArmorInfo;

	public UIScaleButton buttonShieldInfo;

	public UIScaleButton buttonAccessoriesInfo;

	public UIScaleButton buttonLeader;

	public UIButtonImage buttonEquip;

	public UIButtonImage buttonJob;

	public UIButtonImage buttonSkill;

	public Status_Info_EquipUI equipInfo;

	public Status_Info_JobUI jobInfo;

	public GameObject objTutorial;

	public SYTutorialUI tutorialUI;

	public UITexture spriteChara;

	public SYTextBox textBox;

	public GameObject objIconNew;

	/// <summary>
	/// Two server text ids shown in order during the tutorial. SetTutorial may overwrite both,
	/// using the id of a character whose leader flag is nonzero.
	/// </summary>
	private int[] tutorialTextIndexList = new int[2] { 75501, 75601 };

	/// <summary>
	/// Position in tutorialTextIndexList, advanced each time a tutorial text is shown. Once it
	/// reaches the list length, the next tutorial click opens the completion layer instead.
	/// </summary>
	private int tutorialTextIndex;

	/// <summary>
	/// True while a tutorial text is on screen. It makes OnTutorialClick ignore clicks until
	/// finishTextBox clears it.
	/// </summary>
	private bool textOn;

	private List<CharacterUIInfo> characterInfoList = new List<CharacterUIInfo>();

	/// <summary>
	/// Model component created in init. SetCharacterInfoUI re-inits it per character and then reads
	/// attack, HP and defense from it.
	/// </summary>
	private SYUserScript character;

	/// <summary>
	/// Index into characterInfoList of the displayed character. Every handler reads the current
	/// character through it, so it must stay within 0..Count-1.
	/// </summary>
	private int characterIndex;

	private eInfoType infoType = eInfoType.None;

	/// <summary>
	/// Equipment indices still to be sent during a best-equip run. requestEquip removes each index
	/// as it is sent, and the field is null when no run is active.
	/// </summary>
	private List<int> bestEuqipIndexList;

	public override void init(Dictionary<string, object> _dic)
	{
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
		// The dictionary must contain CharacterId and tk2dObj; a missing key throws
		// KeyNotFoundException.
		string characterId = _dic["CharacterId"].ToString();
		GameObject obj = (GameObject)_dic["tk2dObj"];
		Status_InfoUI_tk2d status_InfoUI_tk2d = obj.GetComponent<Status_InfoUI_tk2d>();
		GameObject characterObject = SYResourceManager.loadAssetResourcesGameObject("spine_character", "CHARACTER");
		characterObject.transform.parent = status_InfoUI_tk2d.tran;
		characterObject.transform.localPosition = Vector3.zero;
		characterObject.transform.localScale = Vector3.one;
		SYUserScript userScript = characterObject.GetComponent<SYUserScript>();
		// The same model component is stored on the tk2d helper and in the character field.
		character = (status_InfoUI_tk2d.userScript = userScript);
		// InitCharacterInfo resets characterIndex to 0, so if no id matches below, the first
		// character is shown. The loop does not break, so a later match overrides an earlier one.
		InitCharacterInfo();
		for (int i = 0; i < characterInfoList.Count; i++)
		{
			if (characterInfoList[i].id.CompareTo(characterId) == 0)
			{
				characterIndex = i;
			}
		}
		// Both sub-panels receive this layer's GameObject before any tab is applied.
		equipInfo.init(base.gameObject);
		jobInfo.init(base.gameObject);
		objTutorial.SetActive(false);
		// Tutorial mode skips the first-visit popup and the default tab; SetTutorial configures
		// the screen instead.
		if (SYTutorialManager.Instance.IsTutorial)
		{
			SetTutorial(_dic);
			return;
		}
		// An empty stored string marks the first visit. The popup shows once, and the written flag
		// suppresses it on later visits.
		if (PlayerPrefs.GetString("StatusUIFirst").Length == 0)
		{
			SYPopupManager.Instance.pushPopup(Popup_Index.Tutorial_Ex1);
			PlayerPrefs.SetString("StatusUIFirst", "Y");
		}
		objTutorial.SetActive(false);
		// The equip tab is the default. SetCharacterInfo fills the UI and then applies this tab.
		infoType = eInfoType.Equip;
		SetCharacterInfo();
	}

	/// <summary>
	/// Fills the character UI, hooks the text box end event, and gives the equip panel the tutorial
	/// EquipUIInfo from the init dictionary instead of calling TabChange. As a result infoType
	/// stays None.
	/// </summary>
	private void SetTutorial(Dictionary<string, object> _dic)
	{
		SetCharacterInfoUI();
		EquipUIInfo equipUIInfo = (EquipUIInfo)_dic["EquipUIInfo"];
		textBox.FinishEvent += finishTextBox;
		ArrayList characterList = SYGameDataManager.Instance.CharacterInfo.getCharacterList();
		// A character with leader 0 sets the portrait texture, and the last such character wins.
		// Any other character's id picks the tutorial text pair: for example CHARA0003 gives 75503
		// then 75603. Ids not listed keep the defaults.
		foreach (object item in characterList)
		{
			Dictionary<string, object> item2 = SYDefine.convertObjectToDictionary(item);
			int num = SYDefine.convertObjectToInt(item2, "leader");
			if (num == 0)
			{
				string character_id = SYDefine.convertObjectToString(item2, "character_id");
				spriteChara.mainTexture = Defien_Character.GetCharaImg(character_id);
				spriteChara.MakePixelPerfect();
				continue;
			}
			string playerPrefsKey = SYDefine.convertObjectToString(item2, "character_id");
			switch (playerPrefsKey)
			{
			case "CHARA0001":
				tutorialTextIndexList[0] = 75501;
				tutorialTextIndexList[1] = 75601;
				break;
			case "CHARA0002":
				tutorialTextIndexList[0] = 75502;
				tutorialTextIndexList[1] = 75602;
				break;
			case "CHARA0003":
				tutorialTextIndexList[0] = 75503;
				tutorialTextIndexList[1] = 75603;
				break;
			case "CHARA0004":
				tutorialTextIndexList[0] = 75504;
				tutorialTextIndexList[1] = 75604;
				break;
			}
		}
		SetButtonDisable(_equip: true, _job: false, _skill: false);
		equipInfo.gameObject.SetActive(true);
		equipInfo.TutorialSetEquipList(equipUIInfo, characterInfoList[characterIndex]);
		jobInfo.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clearing textOn lets the next OnTutorialClick advance.
	/// </summary>
	public void finishTextBox(SYTextBox textbox)
	{
		textOn = false;
	}

	/// <summary>
	/// Each click made while no text is showing displays the next tutorial text. After the list is
	/// used up, a click pushes the TutorialCompletion layer. Reload shows a text itself and
	/// advances the index, so clicks may start from index 1.
	/// </summary>
	private void OnTutorialClick()
	{
		if (!textOn)
		{
			textOn = true;
			if (tutorialTextIndex < tutorialTextIndexList.Length)
			{
				textBox.setText(Define.GetSYServerText(tutorialTextIndexList[tutorialTextIndex++]));
			}
			else
			{
				SYSceneManager.Instance.pushLayer(Layer_Index.TutorialCompletion);
			}
		}
	}

	private void SetTutorialButton(GameObject _obj)
	{
		tutorialUI.addTutorialButton(_obj);
	}

	/// <summary>
	/// Runs after the last best-equip response. It rebuilds the list from game data while keeping
	/// characterIndex, then refreshes the equip panel and the status UI. In the tutorial it also
	/// shows the overlay and the next text, and sets textOn so clicks wait for that text to finish.
	/// </summary>
	private void Reload()
	{
		SetCharacterDate();
		equipInfo.Reload();
		SetStatusUI();
		if (SYTutorialManager.Instance.IsTutorial)
		{
			objTutorial.SetActive(true);
			tutorialUI.addTutorialButton(objTutorial);
			textBox.setText(Define.GetSYServerText(tutorialTextIndexList[tutorialTextIndex++]));
			textOn = true;
		}
	}

	/// <summary>
	/// Unlike SetCharacterDate alone, this also resets the selection to the first entry. It is used
	/// at init and after a leader change.
	/// </summary>
	private void InitCharacterInfo()
	{
		SetCharacterDate();
		characterIndex = 0;
	}

	/// <summary>
	/// Clearing first keeps repeated calls from duplicating entries. Each raw entry must be a
	/// Dictionary&lt;string, object&gt;, or the cast throws.
	/// </summary>
	private void SetCharacterDate()
	{
		characterInfoList.Clear();
		ArrayList characterList = SYGameDataManager.Instance.CharacterInfo.getCharacterList();
		foreach (object item in characterList)
		{
			Dictionary<string, object> obj = (Dictionary<string, object>)item;
			characterInfoList.Add(new CharacterUIInfo(obj));
		}
	}

	private void SetStatusUI()
	{
		SetCharacterInfo();
		TabChange(infoType);
	}

	private void SetCharacterInfo()
	{
		SetCharacterInfoUI();
		TabChange(infoType);
	}

	/// <summary>
	/// initUI must run before the model's getAttack, HP and getDefense are read. The job label
	/// formats server text 2409 with the current and max job level. The leader button is shown only
	/// when the leader flag is 0.
	/// </summary>
	private void SetCharacterInfoUI()
	{
		CharacterUIInfo characterUIInfo = characterInfoList[characterIndex];
		character.initUI(characterUIInfo.id, characterUIInfo.jobId, characterUIInfo.level, SYGameDataManager.Instance.CharacterInfo);
		string newValue = Define.GetSYServerText(2409, characterUIInfo.jobLevel.ToString(), characterUIInfo.jobLevelMax.ToString());
		labelCharaJobInfo.text = characterUIInfo.jobName + " " + newValue;
		charaInfo.SetCharacterInfo(characterUIInfo);
		charaValue.SetCharacterInfo(characterUIInfo, character.getAttack(), character.HP, character.getDefense());
		buttonLeader.gameObject.SetActive((characterUIInfo.leader == 0) ? true : false);
		// Each slot looks up its item by stored index. A lookup that returns null leaves that
		// slot's info button disabled.
		equipWeaponInfo.SetEquipItemDic(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterUIInfo.weaponIdx), true);
		equipCasqueInfo.SetEquipItemDic(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterUIInfo.helmetIdx), true);
		equipArmorInfo.SetEquipItemDic(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterUIInfo.armorIdx), true);
		equipShieldInfo.SetEquipItemDic(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterUIInfo.shieldIdx), true);
		equipAccessoriesInfo.SetEquipItemDic(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterUIInfo.accessoryIdx), true);
		buttonWeaponInfo.enabled = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterUIInfo.weaponIdx) != null;
		buttonCasqueInfo.enabled = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterUIInfo.helmetIdx) != null;
		buttonArmorInfo.enabled = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterUIInfo.armorIdx) != null;
		buttonShieldInfo.enabled = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterUIInfo.shieldIdx) != null;
		buttonAccessoriesInfo.enabled = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(characterUIInfo.accessoryIdx) != null;
		// flag becomes true if GetCharacterJobInfo returns true for any of the character's job
		// ids; it drives the new icon.
		bool flag = false;
		ArrayList jobList = SYGameDataManager.Instance.CharacterInfo.getJobList(characterUIInfo.id);
		foreach (object item in jobList)
		{
			Dictionary<string, object> dictionary = (Dictionary<string, object>)item;
			string currentValue = dictionary["job_id"].ToString();
			if (SYGameDataManager.Instance.GetCharacterJobInfo(characterUIInfo.id, currentValue))
			{
				flag = true;
			}
		}
		// For this one id the new icon stays hidden, and SetCharacterJobInfo is called at once
		// when flag is set. For every other id the icon simply mirrors flag.
		if (characterUIInfo.id.Equals("CHARA0007"))
		{
			objIconNew.SetActive(false);
			if (flag)
			{
				SYGameDataManager.Instance.SetCharacterJobInfo(characterUIInfo.id);
			}
		}
		else
		{
			objIconNew.SetActive(flag);
		}
	}

	/// <summary>
	/// Stores the tab and toggles the panels, disabling the button of the active tab. The Job tab
	/// also calls SetCharacterJobInfo for the current character. The Skill tab hides both panels.
	/// </summary>
	private void TabChange(eInfoType _infoType)
	{
		infoType = _infoType;
		switch (infoType)
		{
		case eInfoType.Equip:
			SetButtonDisable(_equip: true, _job: false, _skill: false);
			equipInfo.gameObject.SetActive(true);
			equipInfo.SetEquipInfo(characterInfoList[characterIndex]);
			jobInfo.gameObject.SetActive(false);
			break;
		case eInfoType.Job:
			SetButtonDisable(_equip: false, _job: true, _skill: false);
			equipInfo.gameObject.SetActive(false);
			jobInfo.gameObject.SetActive(true);
			jobInfo.SetJobInfo(characterInfoList[characterIndex]);
			SYGameDataManager.Instance.SetCharacterJobInfo(characterInfoList[characterIndex].id);
			break;
		case eInfoType.Skill:
			SetButtonDisable(_equip: false, _job: false, _skill: true);
			equipInfo.gameObject.SetActive(false);
			jobInfo.gameObject.SetActive(false);
			break;
		}
	}

	private void SetButtonDisable(bool _equip, bool _job, bool _skill)
	{
		buttonEquip.SetDisable(_equip);
		buttonJob.SetDisable(_job);
		buttonSkill.SetDisable(_skill);
	}

	/// <summary>
	/// Wraps forward: with 3 characters, index 2 becomes 3 and then wraps to 0.
	/// </summary>
	public void OnRightClick()
	{
		characterIndex++;
		characterIndex = ((characterIndex > characterInfoList.Count - 1) ? 0 : characterIndex);
		SetStatusUI();
	}

	/// <summary>
	/// Wraps backward: index 0 becomes -1 and then Count-1, for example 2 with 3 characters.
	/// </summary>
	public void OnLeftClick()
	{
		characterIndex--;
		characterIndex = ((characterIndex < 0) ? (characterInfoList.Count - 1) : characterIndex);
		SetStatusUI();
	}

	/// <summary>
	/// Opens the equipment popup for the item at a slot's stored index, passing the current
	/// character and this layer as targetObj.
	/// </summary>
	private void OnEquipInfo(int _equipIndex)
	{
		Dictionary<string, object> equipmentIdx = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipIndex);
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("equipInfo", new EquipUIInfo(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipIndex)));
		dictionary.Add("characterInfo", characterInfoList[characterIndex]);
		dictionary.Add("targetObj", base.gameObject);
		dictionary.Add("equip_mounting", true);
		dictionary.Add("lockEquip", true);
		SYPopupManager.Instance.pushPopup(Popup_Index.Main_Equip, dictionary);
	}

	private void OnWeaponInfoClick()
	{
		OnEquipInfo(characterInfoList[characterIndex].weaponIdx);
	}

	private void OnCasqueInfoClick()
	{
		OnEquipInfo(characterInfoList[characterIndex].helmetIdx);
	}

	private void OnArmorInfoClick()
	{
		OnEquipInfo(characterInfoList[characterIndex].armorIdx);
	}

	private void OnShieldInfoClick()
	{
		OnEquipInfo(characterInfoList[characterIndex].shieldIdx);
	}

	private void OnAccessoriesInfoClick()
	{
		OnEquipInfo(characterInfoList[characterIndex].accessoryIdx);
	}

	/// <summary>
	/// The request is skipped when the current character already has leader flag 1.
	/// </summary>
	private void OnCharacterLeaderClick()
	{
		if (characterInfoList[characterIndex].leader != 1)
		{
			requestLeader(characterInfoList[characterIndex].id);
		}
	}

	private void requestLeader(string leader_character_id)
	{
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultLeader;
		webObject.setParam("command", "character_leader_change");
		webObject.setParam("leader", leader_character_id);
		WebConnector.Instance.request(webObject);
	}

	/// <summary>
	/// State "1" means success. On success the local leader is updated, the list is rebuilt, and
	/// the selection resets to index 0 before the redraw. Any other state changes nothing.
	/// </summary>
	private void resultLeader(Dictionary<string, object> result)
	{
		int num = int.Parse((string)result["state"]);
		if (num == 1)
		{
			SYGameDataManager.Instance.CharacterInfo.setCharacterLeader(characterInfoList[characterIndex].id);
			InitCharacterInfo();
			SetCharacterInfo();
		}
	}

	/// <summary>
	/// Clicking the tab that is already active does nothing, so the panel is not re-initialized.
	/// </summary>
	public void OnEquipClick()
	{
		if (infoType != eInfoType.Equip)
		{
			TabChange(eInfoType.Equip);
		}
	}

	public void OnJobClick()
	{
		if (infoType != eInfoType.Job)
		{
			TabChange(eInfoType.Job);
		}
	}

	public void OnSkillClick()
	{
	}

	private void OnBestEquipClick()
	{
		GetBestEquipMounting();
	}

	/// <summary>
	/// Each slot's candidate starts as the currently equipped item, then is challenged by inventory
	/// items in the order returned by sortEquipment. The job type from job_list chooses the
	/// preferred stats and weapon. Slots whose final pick differs from the equipped item are sent
	/// to the server.
	/// </summary>
	private void GetBestEquipMounting()
	{
		CharacterUIInfo characterUIInfo = characterInfoList[characterIndex];
		Dictionary<string, object> infoByJobID = SYGameInfoManager.Instance.getInfoByJobID("job_list", characterUIInfo.jobId);
		string jType = infoByJobID["type"].ToString();
		Dictionary<string, object> mountableDic = (Dictionary<string, object>)infoByJobID["mountable_info"];
		EquipUIInfo bestAccessory = equipAccessoriesInfo.getEquipInfo;
		EquipUIInfo bestArmor = equipArmorInfo.getEquipInfo;
		EquipUIInfo bestHelmet = equipCasqueInfo.getEquipInfo;
		EquipUIInfo bestShield = equipShieldInfo.getEquipInfo;
		EquipUIInfo bestWeapon = equipWeaponInfo.getEquipInfo;
		ArrayList sortedEquipments = SYSortUtility.sortEquipment(SYGameDataManager.Instance.CharacterInfo.EquipInfo, SYSortUtility.SortType.Rair, true);
		string primaryEffect = string.Empty;
		string secondaryEffect = string.Empty;
		string preferredWeaponType = string.Empty;
		// The shield is allowed by mountable_info, but the next branch forces it off for MAGICIAN
		// and CLERIC.
		bool canMountShield = CheckMount("SHIELD", mountableDic);
		// Magic jobs prefer INT_UP accessories, then VIT_UP, and STAFF weapons. All others prefer
		// STR_UP, then MND_UP. Only ARCHER has a preferred weapon type (BOW); other jobs keep it
		// empty.
		if (jType.Equals("MAGICIAN") || jType.Equals("CLERIC"))
		{
			primaryEffect = "INT_UP";
			secondaryEffect = "VIT_UP";
			preferredWeaponType = "STAFF";
			canMountShield = false;
		}
		else
		{
			primaryEffect = "STR_UP";
			secondaryEffect = "MND_UP";
			if (jType.Equals("ARCHER"))
			{
				preferredWeaponType = "BOW";
			}
		}
		List<EquipUIInfo> primaryAccessories = new List<EquipUIInfo>();
		List<EquipUIInfo> secondaryAccessories = new List<EquipUIInfo>();
		List<EquipUIInfo> otherAccessories = new List<EquipUIInfo>();
		List<EquipUIInfo> preferredWeapons = new List<EquipUIInfo>();
		List<EquipUIInfo> otherWeapons = new List<EquipUIInfo>();
		// CheckMounting drops items mounted on another character. Accessories are bucketed by
		// their first effect key, while armor, helmet and shield are compared at once. Any other
		// type counts as a weapon only if the job's mountable_info allows it, so unknown types are
		// dropped.
		foreach (object item in sortedEquipments)
		{
			EquipUIInfo candidate = new EquipUIInfo((Dictionary<string, object>)item);
			if (!CheckMounting(candidate, characterUIInfo.id))
			{
				continue;
			}
			if (candidate.itemType.Equals("ACCESSORY"))
			{
				if (GetAccType(candidate).Equals(primaryEffect))
				{
					primaryAccessories.Add(candidate);
				}
				else if (GetAccType(candidate).Equals(secondaryEffect))
				{
					secondaryAccessories.Add(candidate);
				}
				else
				{
					otherAccessories.Add(candidate);
				}
			}
			else if (candidate.itemType.Equals("ARMOR"))
			{
				bestArmor = GetEquip(characterUIInfo.id, bestArmor, candidate);
			}
			else if (candidate.itemType.Equals("HELMET"))
			{
				bestHelmet = GetEquip(characterUIInfo.id, bestHelmet, candidate);
			}
			else if (candidate.itemType.Equals("SHIELD"))
			{
				if (canMountShield)
				{
					bestShield = GetEquip(characterUIInfo.id, bestShield, candidate);
				}
			}
			else if (CheckMount(candidate.itemType, mountableDic))
			{
				if (preferredWeaponType.Equals(candidate.itemType))
				{
					preferredWeapons.Add(candidate);
				}
				else
				{
					otherWeapons.Add(candidate);
				}
			}
		}
		// Only the highest nonempty accessory tier is compared. The primary and secondary tiers
		// seed from their own first item, so the equipped accessory is not a rival there; the last
		// tier compares against it. For a cleric with any INT_UP accessory, VIT_UP ones are never
		// considered.
		if (primaryAccessories.Count != 0)
		{
			bestAccessory = primaryAccessories[0];
			for (int i = 0; i < primaryAccessories.Count; i++)
			{
				bestAccessory = GetAccessory(characterUIInfo.id, bestAccessory, primaryAccessories[i]);
			}
		}
		else if (secondaryAccessories.Count != 0)
		{
			bestAccessory = secondaryAccessories[0];
			for (int j = 0; j < secondaryAccessories.Count; j++)
			{
				bestAccessory = GetAccessory(characterUIInfo.id, bestAccessory, secondaryAccessories[j]);
			}
		}
		else
		{
			for (int k = 0; k < otherAccessories.Count; k++)
			{
				bestAccessory = GetAccessory(characterUIInfo.id, bestAccessory, otherAccessories[k]);
			}
		}
		// Weapons of the job's preferred type (STAFF or BOW) win over all other mountable weapons
		// when any exist. For other jobs the preferred type stays empty, so every weapon lands in
		// otherWeapons.
		if (preferredWeapons.Count != 0)
		{
			for (int l = 0; l < preferredWeapons.Count; l++)
			{
				bestWeapon = GetEquip(characterUIInfo.id, bestWeapon, preferredWeapons[l]);
			}
		}
		else
		{
			for (int m = 0; m < otherWeapons.Count; m++)
			{
				bestWeapon = GetEquip(characterUIInfo.id, bestWeapon, otherWeapons[m]);
			}
		}
		// Runs even when no weapon qualified, so bestWeapon may be null here; it starts
		// from the equipped weapon slot. Any weapon other than 1SWORD or DAGGER drops the shield
		// from the result.
		if (bestWeapon != null && !bestWeapon.itemType.Equals("1SWORD") && !bestWeapon.itemType.Equals("DAGGER"))
		{
			bestShield = null;
		}
		// A slot is queued only if it is empty or its pick has a different idx, in the order
		// accessory, armor, helmet, shield, weapon.
		bestEuqipIndexList = new List<int>();
		if (bestAccessory != null)
		{
			if (equipAccessoriesInfo.getEquipInfo == null)
			{
				bestEuqipIndexList.Add(bestAccessory.idx);
			}
			else if (equipAccessoriesInfo.getEquipInfo.idx != bestAccessory.idx)
			{
				bestEuqipIndexList.Add(bestAccessory.idx);
			}
		}
		if (bestArmor != null)
		{
			if (equipArmorInfo.getEquipInfo == null)
			{
				bestEuqipIndexList.Add(bestArmor.idx);
			}
			else if (equipArmorInfo.getEquipInfo.idx != bestArmor.idx)
			{
				bestEuqipIndexList.Add(bestArmor.idx);
			}
		}
		if (bestHelmet != null)
		{
			if (equipCasqueInfo.getEquipInfo == null)
			{
				bestEuqipIndexList.Add(bestHelmet.idx);
			}
			else if (equipCasqueInfo.getEquipInfo.idx != bestHelmet.idx)
			{
				bestEuqipIndexList.Add(bestHelmet.idx);
			}
		}
		if (bestShield != null)
		{
			if (equipShieldInfo.getEquipInfo == null)
			{
				bestEuqipIndexList.Add(bestShield.idx);
			}
			else if (equipShieldInfo.getEquipInfo.idx != bestShield.idx)
			{
				bestEuqipIndexList.Add(bestShield.idx);
			}
		}
		if (bestWeapon != null)
		{
			if (equipWeaponInfo.getEquipInfo == null)
			{
				bestEuqipIndexList.Add(bestWeapon.idx);
			}
			else if (equipWeaponInfo.getEquipInfo.idx != bestWeapon.idx)
			{
				bestEuqipIndexList.Add(bestWeapon.idx);
			}
		}
		// Only the first index is sent here; resultItemsInfo sends the rest one per response. With
		// nothing to change, the queue resets to null and no request is made.
		if (bestEuqipIndexList.Count != 0)
		{
			requestEquip(bestEuqipIndexList[0]);
		}
		else
		{
			bestEuqipIndexList = null;
		}
	}

	/// <summary>
	/// An item passes if it is unmounted or is mounted on character _id.
	/// </summary>
	private bool CheckMounting(EquipUIInfo _equipInfo, string _id)
	{
		if (_equipInfo.mounting)
		{
			if (_equipInfo.mountingCharaId.Equals(_id))
			{
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the first key that effectDic enumerates, or an empty string when the dictionary is
	/// null or empty.
	/// </summary>
	private string GetAccType(EquipUIInfo _equip)
	{
		if (_equip.effectDic != null)
		{
			foreach (KeyValuePair<string, int> effect in _equip.effectDic)
			{
				return effect.Key;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// A mounted candidate (after CheckMounting, one already on this character) keeps the old pick.
	/// With no old pick, the candidate is taken. Otherwise getEquipmentItemValue decides, and the
	/// candidate must be strictly greater, so a tie of 120 against 120 keeps the old item.
	/// </summary>
	private EquipUIInfo GetEquip(string _charid, EquipUIInfo _oldEquip, EquipUIInfo _equip)
	{
		if (_equip.mounting)
		{
			return _oldEquip;
		}
		if (_oldEquip == null)
		{
			return (!_equip.mounting) ? _equip : null;
		}
		if (_equip.mountingCharaId != null && _charid.Equals(_equip.mountingCharaId))
		{
			return _oldEquip;
		}
		float equipmentItemValue = SYGameDataManager.Instance.getEquipmentItemValue(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_oldEquip.idx));
		float equipmentItemValue2 = SYGameDataManager.Instance.getEquipmentItemValue(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equip.idx));
		return (equipmentItemValue < equipmentItemValue2) ? _equip : _oldEquip;
	}

	/// <summary>
	/// Same flow as GetEquip but ranked by rarity. For example, old rarity 3 against candidate
	/// rarity 4 picks the candidate, while equal rarity keeps the old one.
	/// </summary>
	private EquipUIInfo GetAccessory(string _charid, EquipUIInfo _oldEquip, EquipUIInfo _equip)
	{
		if (_equip.mounting)
		{
			return _oldEquip;
		}
		if (_oldEquip == null)
		{
			return (!_equip.mounting) ? _equip : null;
		}
		if (_charid.Equals(_equip.mountingCharaId))
		{
			return _oldEquip;
		}
		return (_oldEquip.rarity < _equip.rarity) ? _equip : _oldEquip;
	}

	/// <summary>
	/// Maps an item type to its mountable_info key, where a value of 1 means allowed. A missing key
	/// throws, and types not listed return false.
	/// </summary>
	private bool CheckMount(string _type, Dictionary<string, object> _mountableDic)
	{
		switch (_type)
		{
		case "1SWORD":
			return (int.Parse(_mountableDic["1sword"].ToString()) == 1) ? true : false;
		case "2SWORD":
			return (int.Parse(_mountableDic["2sword"].ToString()) == 1) ? true : false;
		case "DAGGER":
			return (int.Parse(_mountableDic["dagger"].ToString()) == 1) ? true : false;
		case "AXE":
			return (int.Parse(_mountableDic["axe"].ToString()) == 1) ? true : false;
		case "BOW":
			return (int.Parse(_mountableDic["bow"].ToString()) == 1) ? true : false;
		case "STAFF":
			return (int.Parse(_mountableDic["staff"].ToString()) == 1) ? true : false;
		case "SPEAR":
			return (int.Parse(_mountableDic["spear"].ToString()) == 1) ? true : false;
		case "SHIELD":
			return (int.Parse(_mountableDic["shield"].ToString()) == 1) ? true : false;
		default:
			return false;
		}
	}

	/// <summary>
	/// The index is removed from the queue right after sending, so the list holds only pending
	/// indices; Remove drops the first matching entry.
	/// </summary>
	private void requestEquip(int _idx)
	{
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultItemsInfo;
		webObject.setParam("command", "equipment_mount");
		webObject.setParam("character_id", characterInfoList[characterIndex].id.ToString());
		webObject.setParam("equipment_idx", _idx.ToString());
		WebConnector.Instance.request(webObject);
		bestEuqipIndexList.Remove(_idx);
	}

	/// <summary>
	/// On success this stores the new equipment for the current character and sends the next queued
	/// index. When the queue is empty it clears the queue and calls Reload. Any state other than 1
	/// ends the chain and leaves the remaining indices queued.
	/// </summary>
	private void resultItemsInfo(Dictionary<string, object> result)
	{
		int num = int.Parse((string)result["state"]);
		if (num == 1)
		{
			Dictionary<string, object> response = (Dictionary<string, object>)result["results"];
			SYGameDataManager.Instance.CharacterInfo.EquipInfo.setEquip(characterInfoList[characterIndex].id.ToString(), response);
			if (bestEuqipIndexList.Count != 0)
			{
				requestEquip(bestEuqipIndexList[0]);
			}
			else
			{
				bestEuqipIndexList = null;
				Reload();
			}
		}
	}
}
