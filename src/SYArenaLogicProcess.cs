/*
 * Keeps the client-side roster of an arena match on a SmartFox room. Users are split into ally and
 * enemy lists by comparing each user's "team" variable with the local user's. startArea builds the
 * lists from the joined room, and startAreaWorldMap later lets each entry read its user and drops
 * entries that have no Job. The find methods look up entries by user name or by SYCharacterScript.
 * setMyCharacter loads the local character's stats and equipment and publishes them as user
 * variables in one request. The convert methods map between network ids and character scripts for
 * both users and monsters.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using System;

public class SYArenaLogicProcess : MonoBehaviour
{
	//===============================================
	//- 싱글톤
	//===============================================
	private static SYArenaLogicProcess s_instance = null;
	/// <summary>
	/// This is null until Start runs, and after that the object survives scene loads.
	/// </summary>
	public static SYArenaLogicProcess Instance { get { return s_instance; } }

	void Start ()
	{
		s_instance = this;
		DontDestroyOnLoad( this );
	}

	//===============================================
	//- 양 팀 변수
	//===============================================
	private int m_MyTeam = 0;

	/// <summary>
	/// The local user's team, read in startArea. Every ally or enemy decision in this class
	/// compares against it.
	/// </summary>
	public int MyTeam { get { return m_MyTeam; } }

	public User MyUser { get { return SYSmartFoxManager.Instance.SFS.MySelf; } }

	private string m_LobbyName = string.Empty;

	private List<SYArenaCharacter> m_CharacterList_Ally = new List<SYArenaCharacter>();

	private List<SYArenaCharacter> m_CharacterList_Enemy = new List<SYArenaCharacter>();

	public string LobbyName { get { return m_LobbyName; } }

	public List<SYArenaCharacter> CharacterList_Ally { get { return m_CharacterList_Ally; } }

	public List<SYArenaCharacter> CharacterList_Enemy { get { return m_CharacterList_Enemy; } }

	//===============================================
	//- 캐릭터 정보
	//===============================================
	private Dictionary<string, object> m_CharacterData = null;

	private Define_Status m_Status = null;

	/// <summary>
	/// Filled by setMyCharacter. Each slot field below holds that slot's item dictionary, or null.
	/// </summary>
	private Dictionary<string, object> m_equip_info = null;

	private Dictionary<string, object> m_equip_weapon = null;

	private Dictionary<string, object> m_equip_shield = null;

	private Dictionary<string, object> m_equip_helmet = null;

	private Dictionary<string, object> m_equip_armor = null;

	private Dictionary<string, object> m_equip_accessory = null;

	public Dictionary<string, object> CharacterData { get { return m_CharacterData; } }


	public Define_Status Status { get { return m_Status; } }

	//===============================================
	//- 게임 정보
	//===============================================

	private bool m_IsMaster = false;

	public bool IsMaster { get { return m_IsMaster; } set { m_IsMaster = value; } }

	private bool m_IsStartGame = false;

	public bool IsStartGame { get { return m_IsStartGame; } }

	//===============================================
	//- 결과
	//===============================================
	private string m_Result = string.Empty;

	public string Result { get { return m_Result; } }

	/// <summary>
	/// The result string is stored before the popup is pushed, so Result is already set when the
	/// popup appears.
	/// </summary>
	public void showResult(string result)
	{
		m_Result = result;

		SYPopupManager.Instance.pushPopup(Popup_Index.ArenaResult1);
	}

	public void clearResult()
	{
		m_Result = string.Empty;
	}

	//===============================================
	//- 시작
	//===============================================

	public void startArea()
	{
		// Clears the previous match state so the lists are rebuilt only from the current room.
		m_IsStartGame = false;
		m_CharacterList_Ally.Clear();
		m_CharacterList_Enemy.Clear();

		Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
		m_LobbyName = room.Name;

		m_MyTeam = MyUser.GetVariable("team").GetIntValue();

		// The local user is added first, so it gets index 0 in the ally list. The loop below skips
		// it so that it is not added twice.
		addCharacter(MyUser);

		List<User> userList = SYSmartFoxManager.Instance.SFS.UserManager.GetUserList();

		foreach (User user in userList)
		{
			if (user.IsItMe)
			{
				continue;
			}

			addCharacter(user);
		}
	}

	public void startAreaWorldMap()
	{
		m_IsStartGame = true;

		List<User> userList = SYSmartFoxManager.Instance.SFS.UserManager.GetUserList();

		foreach (User user in userList)
		{
			setCharacter(user);
		}

		// The loop goes over a copy, because removing from a list while enumerating that same list
		// throws.
		foreach (SYArenaCharacter character in m_CharacterList_Ally.ToArray())
		{
			if (character.Job == null)
			{
				m_CharacterList_Ally.Remove(character);
			}
		}

		foreach (SYArenaCharacter character in m_CharacterList_Enemy.ToArray())
		{
			if (character.Job == null)
			{
				m_CharacterList_Enemy.Remove(character);
			}
		}
	}

	public void addCharacter(User user)
	{
		int team = user.GetVariable("team").GetIntValue();

		if (m_MyTeam == team)
		{
			addCharacter_Ally(user);
		}
		else
		{
			addCharacter_Enemy(user);
		}
	}

	public void addCharacter_Ally(User user)
	{
		// Each character gets the list's current count as its index, so indices follow the order
		// of insertion: 0, 1, 2 and so on.
		SYArenaCharacter character = new SYArenaCharacter(m_CharacterList_Ally.Count, user);
		m_CharacterList_Ally.Add(character);
	}

	public void addCharacter_Enemy(User user)
	{
		SYArenaCharacter character = new SYArenaCharacter(m_CharacterList_Enemy.Count, user);
		m_CharacterList_Enemy.Add(character);
	}

	//===============================================
	//- 유저에 의한 찾기.
	//===============================================

	public SYArenaCharacter findCharacter(User user)
	{
		int team = user.GetVariable("team").GetIntValue();

		if (MyTeam == team)
		{
			return findCharacter_Ally(user.Name);
		}

		return findCharacter_Enemy(user.Name);
	}

	public SYArenaCharacter findCharacter_Ally(string user_id)
	{
		// A linear scan by user name that returns the first match, or null when no entry matches.
		foreach (SYArenaCharacter character in m_CharacterList_Ally)
		{
			if (character.Name.Equals(user_id) == false)
			{
				continue;
			}
			return character;
		}

		return null;
	}

	public SYArenaCharacter findCharacter_Enemy(string user_id)
	{
		foreach (SYArenaCharacter character in m_CharacterList_Enemy)
		{
			if (character.Name.Equals(user_id) == false)
			{
				continue;
			}
			return character;
		}

		return null;
	}

	//===============================================
	//- 캐릭터에 의한 찾기.
	//===============================================

	public SYArenaCharacter findCharacter(SYCharacterScript characterScript)
	{
		if (characterScript.IsEnemy)
		{
			return findCharacter_Enemy(characterScript);
		}

		return findCharacter_Ally(characterScript);
	}

	public SYArenaCharacter findCharacter_Ally(SYCharacterScript characterScript)
	{
		foreach (SYArenaCharacter character in m_CharacterList_Ally)
		{
			// Entries whose script has not been assigned are skipped.
			if (character.CharacterScript == null)
			{
				continue;
			}

			if (character.CharacterScript.Equals(characterScript) == false)
			{
				continue;
			}
			return character;
		}

		return null;
	}

	public SYArenaCharacter findCharacter_Enemy(SYCharacterScript characterScript)
	{
		foreach (SYArenaCharacter character in m_CharacterList_Enemy)
		{
			if (character.CharacterScript == null)
			{
				continue;
			}

			if (character.CharacterScript.Equals(characterScript) == false)
			{
				continue;
			}
			return character;
		}

		return null;
	}

	//===============================================
	//- 캐릭터 처리.
	//===============================================

	public void setMyCharacter(string character_id)
	{
		SYCharacterInfo characterInfo = SYGameDataManager.Instance.CharacterInfo;


		// character_id must already have data in CharacterInfo. The result becomes the local
		// user's server-side variables.
		m_CharacterData = characterInfo.getCharacterData(character_id);

		Dictionary<string, object> dic_stat = SYDefine.convertObjectToDictionary(m_CharacterData, "stat");

		m_Status = new Define_Status();
		m_Status.setStatus(dic_stat);


		//---------------------------------------------------------
		//- 장비 정보
		//---------------------------------------------------------
		m_equip_info = characterInfo.EquipInfo.getEquipmentMountInfo(character_id);

		// When no mount info exists, the slot fields are cleared.
		if (m_equip_info != null)
		{
			m_equip_weapon = characterInfo.EquipInfo.getEquipmentItem(m_equip_info, "weapon");
			m_equip_shield = characterInfo.EquipInfo.getEquipmentItem(m_equip_info, "shield");
			m_equip_helmet = characterInfo.EquipInfo.getEquipmentItem(m_equip_info, "helmet");
			m_equip_armor = characterInfo.EquipInfo.getEquipmentItem(m_equip_info, "armor");
			m_equip_accessory = characterInfo.EquipInfo.getEquipmentItem(m_equip_info, "accessory");
		}
		else
		{
			m_equip_weapon = null;
			m_equip_shield = null;
			m_equip_helmet = null;
			m_equip_armor = null;
			m_equip_accessory = null;
		}


		List<UserVariable> list = new List<UserVariable>();
		// hp and hp_max both start at the status HP. The float stats are truncated to int, so
		// 152.9 becomes 152.
		list.Add(new SFSUserVariable("hp", (int)m_Status.HP));
		list.Add(new SFSUserVariable("hp_max", (int)m_Status.HP));
		list.Add(new SFSUserVariable("sp", SYCharacterDefault.StartSP));
		list.Add(new SFSUserVariable("sp_max", SYCharacterDefault.StartMaxSP));
		list.Add(new SFSUserVariable("mp", SYCharacterDefault.StartMP));
		list.Add(new SFSUserVariable("mp_max", SYCharacterDefault.StartMaxMP));

		SFSObject statObj = new SFSObject();
		statObj.PutInt("hp", (int)m_Status.HP);
		statObj.PutInt("str", (int)m_Status.STR);
		statObj.PutInt("vit", (int)m_Status.VIT);
		statObj.PutInt("int", (int)m_Status.INT);
		statObj.PutInt("mnd", (int)m_Status.MND);
		statObj.PutInt("dex", (int)m_Status.DEX);
		statObj.PutInt("spd", (int)m_Status.SPD);
		list.Add(new SFSUserVariable("stat", statObj));
		//---------------------------------------------------------
		//- 장비 정보
		//---------------------------------------------------------
		Dictionary<string, object> equipDic  = new Dictionary<string, object>(){
			{ "weapon" , m_equip_weapon},
			{ "shield" , m_equip_shield},
			{ "helmet" , m_equip_helmet},
			{ "armor" , m_equip_armor},
			{ "accessory" , m_equip_accessory},
		};
		// Empty slots are sent as null, which removes those variables.
		foreach (KeyValuePair<string, object> equip in equipDic)
		{
			if (equip.Value == null)
			{
				list.Add(new SFSUserVariable(equip.Key, null));
				continue;
			}

			Dictionary<string, object> itemDic = (Dictionary<string, object>)equip.Value;

			SFSObject item = new SFSObject();
			item.PutUtfString("item_id", SYDefine.convertObjectToString(itemDic, "item_id"));
			// The byte casts keep only the low 8 bits, so values above 255 wrap; for example, 300
			// becomes 44.
			item.PutByte("grade", (byte)SYDefine.convertObjectToInt(itemDic, "grade"));
			item.PutByte("level", (byte)SYDefine.convertObjectToInt(itemDic, "level"));
			item.PutByte("skill_level", (byte)SYDefine.convertObjectToInt(itemDic, "skill_level"));

			list.Add(new SFSUserVariable(equip.Key, item));
		}

		// All variables, including the null slots, are sent in a single SetUserVariablesRequest.
		SYSmartFoxManager.Instance.SFS.Send(new SetUserVariablesRequest(list));
	}

	/// <summary>
	/// 캐릭터의 기본 정보를 세팅한다.
	/// </summary>
	public void setCharacterDefaultInfo(User user)
	{
		int team = user.GetVariable("team").GetIntValue();

		//---------------------------------------------------------
		//- 캐릭터 찾기.
		//---------------------------------------------------------
		SYArenaCharacter character = null;

		// The user must already be in a list (added by startArea or addCharacter), because the
		// found entry is dereferenced directly.
		if (team == MyTeam)
		{
			character = findCharacter_Ally(user.Name);
		}
		else
		{
			character = findCharacter_Enemy(user.Name);
		}

		character.setCharacterDefaultInfo(user);
	}

	/// <summary>
	/// 전투 캐릭터 생성
	/// </summary>
	public void setCharacter(User user)
	{
		int team = user.GetVariable("team").GetIntValue();

		//---------------------------------------------------------
		//- 캐릭터 찾기.
		//---------------------------------------------------------
		SYArenaCharacter character = null;

		if (team == MyTeam)
		{
			character = findCharacter_Ally(user.Name);
		}
		else
		{
			character = findCharacter_Enemy(user.Name);
		}

		// As in setCharacterDefaultInfo, the user must already have an entry in the ally or enemy
		// list.
		character.setCharacter(user);
	}

	public SYCharacterScript convertIDToCharacter(Character_Type type, string id)
	{
		// A user id is a user name in the last joined room, so a name that is not in the room maps
		// to null.
		Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;

		if (type == Character_Type.User)
		{
			User user = room.GetUserByName(id);
			if (user == null)
				return null;
			int team = user.GetVariable("team").GetIntValue();

			SYArenaCharacter character = null;

			if (team == Instance.MyTeam)
			{
				character = findCharacter_Ally(id);
			}
			else
			{
				character = findCharacter_Enemy(id);
			}

			return character.CharacterScript;
		}

		//- 몬스터

		foreach (SYCharacterScript c in SYGameLogicProcess.Instance.Monsters)
		{
			SYMonsterScript m = (SYMonsterScript)c;

			if (id.Equals(m.MonsterKey) == false)
			{
				continue;
			}

			return c;
		}

		return null;
	}

	public string convertCharacterToID(SYCharacterScript character)
	{
		// This is the inverse of convertIDToCharacter. A user gives its arena name, or an empty
		// string when it is in neither list. Any other type is cast to SYMonsterScript and gives
		// its MonsterKey.
		if (character.CharacterType == Character_Type.User)
		{
			SYArenaCharacter m = findCharacter(character);

			if (m == null)
			{
				return string.Empty;
			}

			return m.Name;
		}

		SYMonsterScript mm = (SYMonsterScript)character;
		return mm.MonsterKey;
	}

}
