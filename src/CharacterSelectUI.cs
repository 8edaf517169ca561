/*
 * Drives the first-character creation screen in three tabs: choosing one of four fixed characters,
 * previewing it, then entering a nickname. init takes the tk2d companion from the "tk2dObj" entry,
 * builds a small level-1 equipment list from game data, and fills the four slots and the
 * banned-word list. Selecting a slot builds a preview character, with weapon and shield indices
 * taken from that equipment list, and renders it through the tk2d companion. OK validates the name
 * and posts a "user_first_choice" web request; an OK state logs the user in, while states 32 and 9
 * show popups.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterSelectUI : SYLayer
{
	public List<CharacterSelectInfoUI> characterSelectInfo;
	/// <summary>
	/// Banned substrings for nicknames, taken from the nickname slang list followed by the general
	/// slang list; null disables the check.
	/// </summary>
	public List<string> slangList;

	public UILabel labelCharaName;
	public UILabel labelText;
	public UIInput inputName;
	public UIInput inputCode;

	public GameObject objCharaSelect;
	public GameObject objCharaInfo;
	public GameObject objInputName;

	public GameObject spriteradebox;

	/// <summary>
	/// Character id sent to the server; set by SetInputName and cleared whenever the select tab is
	/// shown.
	/// </summary>
	string selectId;

	/// <summary>
	/// Synthesized equipment records with sequential idx values, referenced by idx from the mount
	/// dictionaries.
	/// </summary>
	private System.Collections.ArrayList equipList;

	private CharacterSelectUI_tk2d tk2dObj;

	/// <summary>
	/// Starts at None so the first TabChange call in InitInfo is not skipped as a repeat.
	/// </summary>
	eCharacterSelectType characterSelectType = eCharacterSelectType.None;

	public enum eCharacterSelectType
	{
		None = 0,
		CharacterSelect,
		CharaInfo,
		InputName,
	}

	/// <summary>
	/// One selectable character: its id, server-text indices for its name and description, its job,
	/// and weapon and shield ids (shield may be null).
	/// </summary>
	[System.Serializable]
	public class CharacterSelectInfoUI
	{
		public UILabel labelName;
		public UISprite spriteCharacter;

		string id;
		public string getId
		{
			get { return id; }
		}

		/// <summary>
		/// Index of the name text; getTextIndex above returns textIndex, the description index, not
		/// this field.
		/// </summary>
		int textNameIndex;
		public int getTextIndex
		{
			get { return textIndex; }
		}

		public int getNameIndex
		{
			get { return textNameIndex; }
		}

		int textIndex;

		string job;
		public string getJob
		{
			get { return job; }
		}

		string weapon;
		public string getWeapon
		{
			get { return weapon; }
		}

		string shield;
		public string getShield
		{
			get { return shield; }
		}

		public void SetCharaInfo(string _id, int _textNameIndex, int _index, string _job, string _weapon, string _shield)
		{
			id = _id;
			textNameIndex = _textNameIndex;
			textIndex = _index;
			job = _job;
			weapon = _weapon;
			shield = _shield;

			// The shown label comes from the "name" field of the character_list data, not from
			// textNameIndex.
			var characterInfo = SYGameInfoManager.Instance.getInfoByID("character_list", _id);
			labelName.text = SYDefine.convertObjectToString(characterInfo, "name");
		}
	}

	public override void init(System.Collections.Generic.Dictionary<string, object> _dic)
	{
		// _dic must hold a "tk2dObj" GameObject with a CharacterSelectUI_tk2d component;
		// InitInfo's TabChange already uses it, so it is resolved first.
		tk2dObj = ((GameObject)_dic["tk2dObj"]).GetComponent<CharacterSelectUI_tk2d>();

		// invite friend code
		if (SYGameInfoManager.Instance.IsHidePromotionCode)
		{
			inputCode.gameObject.SetActive(false);
		}

		// InitEquipInfo must precede any selection, since GetEquipIndex reads equipList.
		InitEquipInfo();
		InitInfo();
	}

	/// <summary>
	/// Copies only entries whose weapon_id is one of the five starter ids, each as a level-1
	/// record. idx counts matches from 1 in data order, e.g. if STF300003 comes first it gets idx
	/// 1. A weapon id listed twice is added twice.
	/// </summary>
	void InitEquipInfo()
	{
		System.Collections.ArrayList equip_list = (System.Collections.ArrayList)SYGameInfoManager.Instance.getData("equipments_list");
		equipList = new System.Collections.ArrayList();

		int idx = 1;

		foreach (object obj in equip_list)
		{
			Dictionary<string, object> dic = SYDefine.convertObjectToDictionary(obj);

			if (CheckItem("2SD300004", dic, idx))
			{
				idx++;
			}
			else if (CheckItem("STF300003", dic, idx))
			{
				idx++;
			}
			else if (CheckItem("DGR300003", dic, idx))
			{
				idx++;
			}
			else if (CheckItem("SLD200009", dic, idx))
			{
				idx++;
			}
			else if (CheckItem("STF400003", dic, idx))
			{
				idx++;
			}
		}
	}

	/// <summary>
	/// Adds a record and returns true only on an exact weapon_id match; an entry lacking
	/// "weapon_id" throws KeyNotFoundException.
	/// </summary>
	bool CheckItem(string value, Dictionary<string, object> dic, int idx)
	{
		if (dic["weapon_id"].ToString().Equals(value))
		{
			Dictionary<string, object> def
			= new System.Collections.Generic.Dictionary<string, object>();
			def.Add("idx",idx);
			def.Add("item_id",dic["weapon_id"]);
			def.Add("grade",1);
			def.Add("rarity",dic["rarity"]);
			def.Add("level",1);
			def.Add("exp",0);
			def.Add("skill_level",1);
			equipList.Add(def);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the idx of the first record with this item id; a null id (slots without a shield) or
	/// an id not in equipList gives 0.
	/// </summary>
	int GetEquipIndex(string _id)
	{
		if (_id != null)
		{
			foreach (System.Object obj in equipList)
			{
				Dictionary<string, object> dic = SYDefine.convertObjectToDictionary(obj);
				string item_id = dic["item_id"].ToString();
				if (item_id.Equals(_id))
				{
					return int.Parse(dic["idx"].ToString());
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Mount dictionary for the preview: weapon and shield hold equipList idx values, while helmet,
	/// armor and accessory are 0.
	/// </summary>
	Dictionary<string, object> SetCharaUIInfo(string _charaId, int _weapon, int _shield)
	{
		Dictionary<string, object> _equipment_mount_info = new System.Collections.Generic.Dictionary<string, object>();
		_equipment_mount_info.Add("character_id", _charaId);
		_equipment_mount_info.Add("weapon", _weapon);
		_equipment_mount_info.Add("shield", _shield);
		_equipment_mount_info.Add("helmet", 0);
		_equipment_mount_info.Add("armor",0);
		_equipment_mount_info.Add("accessory",0);

		return _equipment_mount_info;
	}

	void InitInfo()
	{
		// Each call passes id, name text index, description text index, job, weapon id and shield
		// id; only the third character has a shield.
		characterSelectInfo[0].SetCharaInfo("CHARA0001", 70702, 70802, "KNT", "2SD300004", null);
		characterSelectInfo[1].SetCharaInfo("CHARA0002", 70703, 70803, "WRK", "STF300003", null);
		characterSelectInfo[2].SetCharaInfo("CHARA0003", 70704, 70804, "RGU", "DGR300003", "SLD200009");
		characterSelectInfo[3].SetCharaInfo("CHARA0004", 70705, 70805, "BSP", "STF400003", null);

		inputName.label.text = Define.GetSYServerText(70901);

		TabChange(eCharacterSelectType.CharacterSelect);

		// The nickname slang list, when present, replaces slangList, and the general slang list is
		// then appended. Null entries are skipped. If neither list exists, slangList keeps its
		// earlier value.
		System.Collections.ArrayList stringList = SYDefine.convertObjectToArray(SYGameInfoManager.Instance.getData("slang_nickname_list"));
		if (stringList != null)
		{
			slangList = new List<string>();
			foreach (object _object in stringList)
			{
				string _string = SYDefine.convertObjectToString(_object);

				if (_string != null)
				{
					slangList.Add(_string);
				}
			}
		}

		stringList = SYDefine.convertObjectToArray(SYGameInfoManager.Instance.getData("slang_list"));

		if (stringList != null)
		{
			if (slangList == null)
			{
				slangList = new List<string>();
			}

			foreach (object _object in stringList)
			{
				string _string = SYDefine.convertObjectToString(_object);

				if (_string != null)
				{
					slangList.Add(_string);
				}
			}
		}
	}

	/// <summary>
	/// Minimal level-1 character record with every stat set to 1 and fixed userid and nickname
	/// strings, used only to build the preview.
	/// </summary>
	Dictionary<string, object> GetcharaDicInfo(string id, string _job)
	{
		Dictionary<string, object> charaInfo = new System.Collections.Generic.Dictionary<string, object>();
		charaInfo.Add("userid", "user");
		charaInfo.Add("nickname", "nickname");
		charaInfo.Add("character_id", id);
		charaInfo.Add("level", 1);
		charaInfo.Add("job", _job);
		charaInfo.Add("job_level", 1);

		Dictionary<string, object> charaStat = new System.Collections.Generic.Dictionary<string, object>();
		charaStat.Add("hp", 1);
		charaStat.Add("str", 1);
		charaStat.Add("vit", 1);
		charaStat.Add("int", 1);
		charaStat.Add("mnd", 1);
		charaStat.Add("dex", 1);
		charaStat.Add("spd", 1);
		charaInfo.Add("stat", charaStat);

		return charaInfo;
	}

	void SetInputName(string _id, int _indexCharaName, int _index, string _job, Dictionary<string, object> _equipment_mount_info)
	{
		// Renderer.materials returns this renderer's own material instances; the texture is set on
		// the first one as well as on the sprite.
		tk2dObj.spriteChara.texture = Defien_Character.GetCharaImg(_id);
		MeshRenderer mr = tk2dObj.spriteChara.gameObject.GetComponent<MeshRenderer>();
		mr.materials[0].mainTexture = tk2dObj.spriteChara.texture;

		tk2dSprite body = tk2dObj.spriteChara.gameObject.GetComponent<tk2dSprite>();

		selectId = _id;

		// Combines the level-1 record with equipList and the mount dictionary for initUI.
		SYCharacterInfo _charaInfo = new SYCharacterInfo(GetcharaDicInfo (_id, _job), new SYEquipmentInfo(equipList, _equipment_mount_info));

		tk2dObj.chara.initUI(_id, _job, 1, _charaInfo);

		labelCharaName.text = Define.GetSYServerText(_indexCharaName);
		labelText.text = Define.GetSYServerText(_index);
	}

	/// <summary>
	/// Ignores a request for the current tab. Each tab toggles the same four objects; switching to
	/// CharacterSelect also clears selectId, so a later OK needs a fresh selection.
	/// </summary>
	void TabChange(eCharacterSelectType _characterSelectType)
	{
		if (characterSelectType == _characterSelectType) {
			return;
		}

		characterSelectType = _characterSelectType;

		switch (characterSelectType)
		{
		case eCharacterSelectType.CharacterSelect:
			selectId = null;
			objCharaSelect.SetActive (true);
			objCharaInfo.SetActive (false);
			tk2dObj.objInput.SetActive (false);
			objInputName.SetActive (false);
			break;
		case eCharacterSelectType.CharaInfo:
			objCharaSelect.SetActive (false);
			objCharaInfo.SetActive (true);
			tk2dObj.objInput.SetActive (true);
			objInputName.SetActive (false);
			break;
		case eCharacterSelectType.InputName:
			objCharaSelect.SetActive (false);
			objCharaInfo.SetActive (false);
			tk2dObj.objInput.SetActive (true);

			// spriteradebox is visible only while the name field is empty; OnInputChange keeps it
			// in sync while typing.
			spriteradebox.SetActive (inputName.value.Length == 0);

			objInputName.SetActive (true);
			break;
		}
	}

	/// <summary>
	/// _index 0 to 3 picks one of the four slots filled by InitInfo; its weapon and shield ids
	/// become equipList indices through GetEquipIndex.
	/// </summary>
	void OnSelectClick(int _index)
	{
		TabChange(eCharacterSelectType.CharaInfo);

		Dictionary<string, object> _equipment_mount_info = SetCharaUIInfo(characterSelectInfo[_index].getId, GetEquipIndex (characterSelectInfo[_index].getWeapon), GetEquipIndex (characterSelectInfo[_index].getShield));

		SetInputName (characterSelectInfo[_index].getId, characterSelectInfo[_index].getNameIndex, characterSelectInfo[_index].getTextIndex, characterSelectInfo[_index].getJob, _equipment_mount_info);
	}

	void OnSelect1Click()
	{
		OnSelectClick(0);
	}

	void OnSelect2Click()
	{
		OnSelectClick(1);
	}

	void OnSelect3Click()
	{
		OnSelectClick(2);
	}

	void OnSelect4Click()
	{
		OnSelectClick(3);
	}

	/// <summary>
	/// Steps back one tab; on the select tab it does nothing.
	/// </summary>
	void OnBackClick()
	{
		if (characterSelectType == eCharacterSelectType.CharaInfo)
			TabChange(eCharacterSelectType.CharacterSelect);
		else if (characterSelectType == eCharacterSelectType.InputName)
			TabChange(eCharacterSelectType.CharaInfo);
	}

	void OnNextClick()
	{
		TabChange(eCharacterSelectType.InputName);
	}

	public void OnInputChange()
	{
		spriteradebox.SetActive(inputName.value.Length == 0);
	}

	void OnOkClick()
	{
		if (!InputNameCheck())
		{
			return;
		}

		userFirstChoice ();
	}

	bool InputNameCheck()
	{
		// Accepts 1 to 10 characters by string Length; e.g. 11 characters or an empty field shows
		// text 70905.
		if (inputName.value.Length > 10 || inputName.value.Length == 0)
		{
			PopupCommon popup = PopupCommon.show();
			popup.addDoneButton(Define.GetSYServerText(603), null);
			popup.setMessage(Define.GetSYServerText(70905));

			return false;
		}
		// A non-empty name made only of whitespace, such as two spaces, is refused with text
		// 97013.
		if (inputName.value.Length >= 1 && inputName.value.Trim().Length == 0)
		{
			PopupCommon popup = PopupCommon.show();
			popup.addDoneButton(Define.GetSYServerText(603), null);
			popup.setMessage(Define.GetSYServerText(97013));

			return false;
		}
		if (slangList != null)
		{
			for (int i = 0; i < slangList.Count; i++)
			{
				// Case-sensitive substring match: any name containing a listed word anywhere is
				// refused with 97011.
				if (inputName.value.Contains(slangList[i]))
				{
					PopupCommon popup = PopupCommon.show();
					popup.addDoneButton(Define.GetSYServerText(603), null);
					popup.setMessage(Define.GetSYServerText(97011));

					return false;
				}
			}
		}

		return true;
	}

	#region network
	/// <summary>
	/// friend_code is sent only when the code field is not empty; the nickname is sent untrimmed,
	/// as typed.
	/// </summary>
	public void userFirstChoice()
	{
		WebObject network = new WebObject();
		network.WebEvent += resultUserFirstChoice;
		network.setParam("command", "user_first_choice");
		network.setParam("nickname", inputName.value);
		network.setParam("character_id", selectId);

		if (inputCode.value.Length != 0)
		{
			network.setParam("friend_code", inputCode.value);
		}

		WebConnector.Instance.request(network);
	}

	public void resultUserFirstChoice(Dictionary<string,object> result)
	{
		// state arrives as a string and is parsed; int.Parse throws if it is not numeric. States
		// other than OK, 32 and 9 leave the screen as it is.
		int state = int.Parse((string)result["state"]);

		if (state == (int)SYDefine.eRESULT.OK)
		{
			SYGameDataManager.Instance.login();
		}
		else if (state == 32)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setMessage(Define.GetSYServerText(70909));
			popup.addCancelButton("Cancel", null);
		}
		else if (state == 9)
		{
			PopupCommon popup = PopupCommon.show();
			popup.addDoneButton(Define.GetSYServerText(603), null);
			popup.setMessage(Define.GetSYServerText(97011));
		}
	}
	#endregion network
}
