/*
 * Runs the arena battle screen. It marks the mission, decides whether the local user is room
 * master, registers SmartFox handlers and, after a short delay, spawns every room user as a
 * character. Users on the local team become players and users on other teams become monsters. When
 * no other-team user is present, the enemy side is filled from the room's monster slot variables
 * instead. Later server events add or fade out users, pass action and result messages to the logic
 * managers, and close the layer on disconnect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class Arena_GameUI : GameUI 
{
	public UISprite spriteTramMe;
	public UISprite spriteTramEnemy;
	public UILabel  labelArenaTime; 
	public ArenaUserInfo userInfo;

	/// <summary>
	/// Order matters: the mission type and commonInit come first, then the master flag. The event
	/// handlers are registered before the coroutine, so room changes during its delay are already
	/// handled.
	/// </summary>
	public override void init()
    {
		SYGameDataManager.Instance.SetMission(SYGameDataManager.eMissionType.ArenaBattleMission);

		commonInit();

		Room lastRoom = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;

		string master_id = ((UserVariable)lastRoom.GetVariable("master")).GetStringValue();
		// The local user is master only when the room's "master" variable equals this client's
		// user id.
		if(master_id.Equals(SYMainManager.Instance.userid))
			SYArenaLogicProcess.Instance.IsMaster = true;
		else
			SYArenaLogicProcess.Instance.IsMaster = false;

		// Clears the manager's events before this layer registers its own handlers below.
		SYSmartFoxManager.Instance.clearEvent();

		SYSmartFoxManager.Instance.addUserEvent += responseAddUser;
		SYSmartFoxManager.Instance.joinRoomEvent += responseJoinRoom;
		SYSmartFoxManager.Instance.removeUserEvent += responseRemoveUser;
		SYSmartFoxManager.Instance.extensionEvent += responseExtension;
		SYSmartFoxManager.Instance.varsUserEvent += responseUserVars;
		SYSmartFoxManager.Instance.varsRoomEvent += responseRoomVars;
		SYSmartFoxManager.Instance.disconnectEvent += responseDisConnect;

		StartCoroutine(C_init());
	}

	/// <summary>
	/// The turn list is read before the 0.2 second wait and applied only after the characters are
	/// created. Converting its entries needs those characters to be present.
	/// </summary>
	private IEnumerator C_init()
    {
		Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
		
		SFSArray SFS_turn_list = null;
		// Without a "turn_list" room variable, setTurnList is never called here.
		if(room.ContainsVariable("turn_list") == true)
        {
			SFS_turn_list = (SFSArray)((UserVariable)room.GetVariable("turn_list")).GetSFSArrayValue();
		}
		
		yield return new WaitForSeconds(0.2f);
		
		SYGameLogicProcess.Instance.startArenaBattleGame(this);
			
		// False means no user in the room belongs to a team other than MyTeam, so room monster
		// slots provide the opponents.
		if(loadPlayer() == false)
			loadMonster();

		if(SFS_turn_list != null)
        {
			List<SYCharacterScript> turn_list = new List<SYCharacterScript>();
			
			foreach(SFSObject turn in SFS_turn_list)
            {
				turn_list.Add(SYActionManager.Instance.convertSFSObjectToCharacter(turn));
			}
	
			SYGameLogicProcess.Instance.setTurnList(turn_list);
		}
	}

	public void showCharacterIcon(bool visible)
    {
		baseCharacterArrow.SetActive(visible);
		baseCharacterIcon.SetActive(visible);
	}

	/// <summary>
	/// Returns true as soon as any room user is on another team. Every CharacterScript is nulled
	/// first so the duplicate check in loadPlayer(user) does not match a script from an earlier
	/// load.
	/// </summary>
	private bool loadPlayer()
    {
		bool isStart = false;

		foreach(SYArenaCharacter _character in SYArenaLogicProcess.Instance.CharacterList_Ally)
        {
			_character.CharacterScript = null;
		}
			
		foreach(SYArenaCharacter _character in SYArenaLogicProcess.Instance.CharacterList_Enemy)
        {
			_character.CharacterScript = null;
		}
		
		SYCharacterPlace characterPlace = new SYCharacterPlace(1);
		
		List<User> userList = SYSmartFoxManager.Instance.SFS.LastJoinedRoom.UserList;

		foreach(User user in userList)
        {
			if( loadPlayer(user) == false )
				isStart = true;
		}
		
		return isStart;
	}

	/// <summary>
	/// Returns whether the user is on the local team. A user whose script is already registered as
	/// a player or monster is skipped. Otherwise a spine character is spawned and placed from
	/// "battle_position", then filled with HP and SP from user variables.
	/// </summary>
	private bool loadPlayer(User user)
    {
		int user_team = user.GetVariable("team").GetIntValue();
		bool isStart = (SYArenaLogicProcess.Instance.MyTeam == user_team);
		
		SYCharacterPlace characterPlace = new SYCharacterPlace(1);
		SYArenaCharacter arenaCharacter = SYArenaLogicProcess.Instance.findCharacter(user);

		if(SYGameLogicProcess.Instance.Players.Contains(arenaCharacter.CharacterScript) == true)
			return isStart;
		if(SYGameLogicProcess.Instance.Monsters.Contains(arenaCharacter.CharacterScript) == true)
			return isStart;
		
		int place = user.GetVariable("battle_position").GetIntValue();
		int hp = user.GetVariable("hp").GetIntValue();
		int hp_max = user.GetVariable("hp_max").GetIntValue();
		// The "sp" variables feed the script's MP values.
		int mp = user.GetVariable("sp").GetIntValue();
		int mp_max = user.GetVariable("sp_max").GetIntValue();
		
		GameObject spine_character = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");
		GameObject _character = SYSceneManager.Instance.m_CharacterLayer.addChild(spine_character, 0);
		SYUserScript userScript = _character.GetComponent<SYUserScript>();
		characterPlace.setPlace(place);
		int x = characterPlace.x;
		int y = characterPlace.y;
		
        SYCharacterInfo charInfo = null;
		
		// The local user's own stored info is used. Every other user's info is built from its
		// arena data.
		if(arenaCharacter.IsItMe == true)
			charInfo = SYGameDataManager.Instance.CharacterInfo;
		else
			charInfo = arenaCharacter.makeCharacterInfo();
		
		userScript.initArena(arenaCharacter.CharacterID, arenaCharacter.Job, arenaCharacter.Level, (isStart==false), x, y, charInfo);
		userScript.setMaxHP(hp_max);
		userScript.setHP(hp);
		userScript.setMaxMP(mp_max);
		userScript.setMP(mp);
		
		// Teammates are added as players. Opponents are added as monsters and flipped
		// horizontally, and initArena also receives true as its flag for them.
		if(isStart == true)
        {
			userScript.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, true);
			SYGameLogicProcess.Instance.addPlayer(userScript);
		}
        else
        {
			userScript.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, false);
			SYGameLogicProcess.Instance.addMonster(userScript);
			userScript.IsFlipX = true;
		}
		
		// Stored so that later loads and responseRemoveUser can find this script.
		arenaCharacter.CharacterScript = userScript;

		return isStart;
	}

	/// <summary>
	/// Scans a 3 by 3 grid of room variables named by goal and lane; for example, goal 1 and lane 2
	/// give "monster_1-2". A slot is skipped when the variable or "monster_id" is missing, the id
	/// is empty, or hp is 0 or less. Always returns true.
	/// </summary>
	public bool loadMonster()
    {
		SYGameLogicProcess.Instance.resetMonster();
		
		Room lastRoom = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;

		for(int goal=0; goal<3; ++goal)
        {
			for(int lane=0; lane<3; ++lane)
            {
				string monster_slot_name = "monster_" + goal + "-" + lane;
			
				if(lastRoom.ContainsVariable(monster_slot_name) == false)
					continue;
			
				SFSObject monster = (SFSObject)((UserVariable)lastRoom.GetVariable(monster_slot_name)).GetSFSObjectValue();
			
				if(monster.ContainsKey("monster_id") == false)
					continue;
			
				string monster_id = monster.GetUtfString("monster_id");

				if(monster_id.Length <= 0)
					continue;

				int boss_flag = monster.GetInt("boss_flag");
				int level = monster.GetInt("level");
				int hp = monster.GetInt("hp");

				if(hp <= 0)
					continue;

				// Exp and gold rewards are fixed at "0" for arena monsters, and level is passed as
				// a string.
				Dictionary<string, object> data = new Dictionary<string, object>();
				data["key"] = monster_slot_name;
				data["id"] = monster_id;
				data["boss_flag"] = boss_flag;
				data["level"] = level.ToString();
				data["reward_exp"] = "0";
				data["reward_gold"] = "0";

				SYMonsterScript script = base.loadMonster(monster_id, level, lane, goal, data, true);
				// Applies the room's current HP after loading, so a damaged monster keeps its
				// remaining HP.
				script.setHP(hp);
			}
		}
		
		return true;
	}

	private void responseJoinRoom(BaseEvent evt)
    {
		Room room = (Room)evt.Params["room"];
	}

	/// <summary>
	/// Teammates are loaded directly. When an opponent joins while the first monster is not a User,
	/// the enemy side is still room monsters, so the Arena layer is replaced. If there are no
	/// monsters or the first monster is a User, the opponent is loaded in place.
	/// </summary>
	private void responseAddUser(BaseEvent evt)
    {
		Room room = (Room)evt.Params["room"];
		User user = (User)evt.Params["user"];

		int user_team = user.GetVariable("team").GetIntValue();

		if(SYArenaLogicProcess.Instance.MyTeam == user_team)
			loadPlayer(user);
		else
        {
			if(SYGameLogicProcess.Instance.Monsters.Count > 0 && SYGameLogicProcess.Instance.Monsters[0].CharacterType != Character_Type.User)
				SYSceneManager.Instance.replaceLayer(Layer_Index.Arena);
			else
				loadPlayer(user);
		}
	}

	private void responseRemoveUser(BaseEvent evt)
    {
		Room room = (Room)evt.Params["room"];
		User user = (User)evt.Params["user"];
		
		// The local user's own removal is ignored. Another user only fades out over 0.6 seconds
		// and leaves the battle logic if a script was created for them.
		if(user.IsItMe == false)
        {
			SYArenaCharacter arena_character = SYArenaLogicProcess.Instance.findCharacter(user);

			if(arena_character.CharacterScript != null)
            {				
				arena_character.CharacterScript.runFadeOut (0.6f, true);
				SYGameLogicProcess.Instance.removeCharacter (arena_character.CharacterScript);
			}
		}
	}
	
	/// <summary>
	/// Pops the battle layer, then shows a popup with server text 97003 and a done button labelled
	/// with text 30206.
	/// </summary>
	private void responseDisConnect(BaseEvent evt)
    {
		SYSceneManager.Instance.popLayer();
		PopupCommon popup = PopupCommon.show();
		popup.setMessage(Define.GetSYServerText(97003));
		popup.addDoneButton(Define.GetSYServerText(30206), null);
	}

	private void responseUserVars(BaseEvent evt)
    {
		ArrayList changedVars = (ArrayList)evt.Params["changedVars"];
		User user = (User)evt.Params["user"];
	}

	private void responseRoomVars(BaseEvent evt)
    {
	}

	/// <summary>
	/// "Result" passes the result string to the arena logic. "TalkToAll" is forwarded only when its
	/// inner "cmd" is "action". Any other command is ignored.
	/// </summary>
	private void responseExtension(BaseEvent evt)
    {
		string cmd = (string)evt.Params["cmd"];
		
		switch(cmd)
        {
			case "Result":
				SFSObject paramObj = (SFSObject)evt.Params["params"];
				string str = paramObj.GetUtfString("result");
				SYArenaLogicProcess.Instance.showResult(str);
				break;
			case "TalkToAll":
				SFSObject talkParamObj = (SFSObject)evt.Params["params"];

				if(talkParamObj.GetUtfString("cmd").Equals("action") == true)
					SYActionManager.Instance.responseServer(talkParamObj);
				break;
		}
	}
}
