/*
 * Builds and runs the screen for an arena battle that is played through a SmartFox room. init
 * works out from the room's "master" variable whether the local user is the room master. It then
 * replaces the SmartFox event handlers and, after a 0.2 second delay, spawns a character for every
 * user in the room. Monsters are spawned from room variables only when no user in the room is on
 * another team. Each spawned script is registered with SYGameLogicProcess as a player or a monster
 * and linked back to its SYArenaCharacter. Later server events add characters, fade them out,
 * rebuild the layer, or pass a "Result" command to SYArenaLogicProcess.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Util;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;

public class ArenaUI : SYLayer
{
	//--------------------------------------------------------------
    // member variable
    //--------------------------------------------------------------
    public UISprite spriteTramMe;
    public UISprite spriteTramEnemy;
    public UILabel labelArenaTime;
    public ArenaUserInfo userInfo;
	public UIScaleButton buttonSkill;
	public UIScaleButton buttonGuard;
	public UIScaleButton buttonMove;
	public UIScaleButton buttonItem;
	public UISprite spriteButtonIcon_Skill;
	public UISprite spriteButtonIcon_Guard;
	public UISprite spriteButtonIcon_Move;
	public UISprite spriteButtonIcon_Item;
	public GameObject objMsg;
	public UILabel labelMsg;
    public GameObject baseCharacterArrow;
    public GameObject baseCharacterIcon;
	public List<UISprite> m_CharacterList = new List<UISprite>();
    
    //--------------------------------------------------------------
    // Debug variable
    //--------------------------------------------------------------
    public GameObject m_DebugBaseLabel;
    public UILabel m_DebugPlayerLabel;
    public UILabel m_DebugMonsterLabel;
    
    //--------------------------------------------------------------
    // init
    //--------------------------------------------------------------
    public override void init()
    {
		// Text index 0 goes through Define.GetSYServerText, and the message box stays visible only
		// if that lookup returns a non-null string.
		SetMessage(0);
		// Turn-order icons stay hidden and the four command buttons stay locked until later calls
		// turn them on.
		showCharacterIcon(false);
		CommandButtonDisable(true);

		SYGameDataManager.Instance.SetMission(SYGameDataManager.eMissionType.ArenaBattleMission);

        // ------------
        // 맴버 캐클 셋팅
        Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
        // Master status is a plain string comparison of the room's "master" value with the local
        // userid, so any mismatch makes this client a non-master.
        string masterId = ((UserVariable)room.GetVariable("master")).GetStringValue();
        if (masterId.Equals(SYMainManager.Instance.userid))
        {
            // 내가 방장 
            SYArenaLogicProcess.Instance.IsMaster = true;
        }
        else
        {
            // 방장 아님
            SYArenaLogicProcess.Instance.IsMaster = false;
        }
        // Handlers are attached with +=, so every init call adds them again; clearEvent is called
        // on the shared manager before the seven subscriptions.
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
    
    private IEnumerator C_init()
    {
        yield return new WaitForSeconds(0.2f);
        // loadPlayer returns false only when every user in the room is on MyTeam, so monsters are
        // loaded only for an all-ally room. A room with an enemy player is fought player against
        // player.
        if (!loadPlayer())
        {
            // 몬스트 데이터 셋팅
            loadMonster();
        }
    }

    /// <summary>
    /// 캐릭터의 컨트롤러 관련 아이콘의 visible처리
    /// </summary>
    /// <param name="visible"> </param>
    public void showCharacterIcon(bool visible)
    {
        baseCharacterArrow.SetActive(visible);
        baseCharacterIcon.SetActive(visible);
    }

    /// <summary>
    /// 아군 및 적군의 캐릭터 데이터를 셋팅.
    /// </summary>
    /// <returns></returns>
    private bool loadPlayer()
    {
        // result turns true at the first user whose team differs from MyTeam and stays true after
        // that.
        bool result = false;

        int index = 0;
        // Clearing every CharacterScript makes the Contains checks in loadPlayer(User) miss, so
        // each user gets a fresh spawn instead of being skipped as already loaded.
        foreach (SYArenaCharacter character in SYArenaLogicProcess.Instance.CharacterList_Ally)
        {
            character.CharacterScript = null;
        }
        foreach (SYArenaCharacter character in SYArenaLogicProcess.Instance.CharacterList_Enemy)
        {
            character.CharacterScript = null;
        }

        // 플레이어 로딩
        SYCharacterPlace p = new SYCharacterPlace(1);
        List<User> userList = SYSmartFoxManager.Instance.SFS.LastJoinedRoom.UserList;
        foreach (User user in userList)
        {
            // Example: users on teams 1, 1 and 2 with MyTeam 1 return true, true and false, so
            // result is true and loadMonster is skipped.
            if (!loadPlayer(user))
            {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Spawns one user's character and returns whether that user is on the local team; the return
    /// value is the same whether or not a spawn happened.
    /// </summary>
    private bool loadPlayer(User user)
    {
        int teamValue = user.GetVariable("team").GetIntValue();
        bool is_ally = SYArenaLogicProcess.Instance.MyTeam == teamValue;
        
        SYCharacterPlace p = new SYCharacterPlace(1);
        
        SYArenaCharacter character = SYArenaLogicProcess.Instance.findCharacter(user);

        // If the linked script is already registered as a player or a monster, nothing is spawned,
        // so a repeated add-user event for the same user does not create a duplicate.
        if (SYGameLogicProcess.Instance.Players.Contains(character.CharacterScript) == true)
        {
            return is_ally;
        }
        else if (SYGameLogicProcess.Instance.Monsters.Contains(character.CharacterScript) == true)
        {
            return is_ally;
        }
        // Stats come from the user's server variables, and the "sp" values feed the MP setters.
        int position = user.GetVariable("battle_position").GetIntValue();
        int hp = user.GetVariable("hp").GetIntValue();
        int hp_max = user.GetVariable("hp_max").GetIntValue();
        int mp = user.GetVariable("sp").GetIntValue();
        int mp_max = user.GetVariable("sp_max").GetIntValue();

        GameObject resource = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");
        GameObject obj = SYSceneManager.Instance.m_CharacterLayer.addChild(resource, 0);
        SYUserScript script = obj.GetComponent<SYUserScript>();
        
        // setPlace turns the server's battle_position into the grid x and y that initArena uses.
        p.setPlace(position);
        int loc_x = p.x;
        int loc_y = p.y;

        SYCharacterInfo characterInfo = null;
        // The local user's own stored CharacterInfo is used, while every other user's info is
        // rebuilt from their user variables.
        if (character.IsItMe == true)
        {
            characterInfo = SYGameDataManager.Instance.CharacterInfo;
        }
        else
        {
            characterInfo = makeCharacterInfo(character);
        }

        // The fourth argument is true for enemies, so the script knows which side it is on.
        script.initArena(character.CharacterID, character.Job, character.Level, is_ally == false, loc_x, loc_y, characterInfo);
        script.setMaxHP(hp_max);
        script.setHP(hp);
        script.setMaxMP(mp_max);
        script.setMP(mp);
        // Allies go into the Players list; enemies go into the Monsters list and are flipped on X,
        // which lets the Monsters-based checks elsewhere treat them as opponents.
        if (is_ally)
        {
            script.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, true);
            SYGameLogicProcess.Instance.addPlayer(script);
        }
        else
        {
            script.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, false);
            SYGameLogicProcess.Instance.addMonster(script);
            script.IsFlipX = true;
        }

        // Storing the script lets later Contains checks and responseRemoveUser find this character
        // again.
        character.CharacterScript = script;

        return is_ally;
    }
    
    /// <summary>
    /// Rebuilds, from a remote user's variables, the dictionaries that SYCharacterInfo and
    /// SYEquipmentInfo take as input.
    /// </summary>
    private SYCharacterInfo makeCharacterInfo(SYArenaCharacter character)
    {
        User user = character.UserData;
        
        Dictionary<string, object>  characterInfo = new Dictionary<string, object>();
        characterInfo["character_id"]               = character.CharacterID;
        characterInfo["job"]                        = character.Job;
        characterInfo["level"]                      = character.Level.ToString();

        // --------------------------------------
        List<string> list = new List<string>();
        // List order sets the slot index: weapon 1, shield 2, helmet 3, armor 4, accessory 5.
        list.Add("weapon");
        list.Add("shield");
        list.Add("helmet");
        list.Add("armor");
        list.Add("accessory");
        
        ArrayList equipments = new ArrayList();
        for (int i = 0; i < list.Count; i++)
        {
            string part = list[i];
            // A slot with no variable is skipped, but idx keeps the slot number. For example, a
            // user with no shield yields items with idx 1, 3, 4 and 5.
            if (!user.ContainsVariable(part))
                continue;

            Dictionary<string, object> item = new Dictionary<string, object>();
            SFSObject itemInfo = (SFSObject)user.GetVariable(part).GetSFSObjectValue();
            
            item["idx"] = (i + 1).ToString();
            item["item_id"]         = (itemInfo.GetUtfString("item_id"));
            // Byte fields are turned into strings to match the string-valued dictionary format
            // used for level.
            item["grade"]           = (itemInfo.GetByte("grade").ToString());
            item["level"]           = (itemInfo.GetByte("level").ToString());
            item["skill_level"]     = (itemInfo.GetByte("skill_level").ToString());
            
            equipments.Add(item);
        }
        
        Dictionary<string, object> equippedItemLocation = new Dictionary<string, object>();
        equippedItemLocation["character_id"] = character.CharacterID;
        // (요청으로 수정) 장비를 입지않아 장비 정보(SFSObject)가 없는경우도 item_location은 받아와서 추후 서버에서 기능이 생겼을때 에러가 터져서 게임내에서 테스트하지 못하게 되는 상황 방지
        for(int i = 0 ; i < list.Count ; ++i)
        {
            // The location map gets every slot whatever is equipped, so
            // equippedItemLocation["armor"] is "4" even with no armor variable.
            equippedItemLocation[list[i]] = (i + 1).ToString();
        }

        return new SYCharacterInfo(characterInfo, new SYEquipmentInfo(equipments, equippedItemLocation));
    }

	/// <summary>
	/// Toggles the four command buttons together and swaps each icon between its "_off" and "_on"
	/// sprite. MakePixelPerfect then resizes each sprite to the new image.
	/// </summary>
	public void CommandButtonDisable(bool _disable)
	{
		buttonSkill.enabled = !_disable;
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

    public SYUserScript loadFriendAlly()
    {
        // With no friend data there is no ally to spawn, so null is returned.
        if (SYGameDataManager.Instance.FriendInfo == null)
        {
            return null;
        }

        ArrayList userCharacterList = SYGameDataManager.Instance.FriendInfo.getCharacterList();
        // Only the first character in the friend's list is used.
        Dictionary<string, object> character = (Dictionary<string, object>) userCharacterList[0];
        GameObject resource = SYResourceManager.loadAssetGameObject("spine_character", "CHARACTER");
        GameObject obj = SYSceneManager.Instance.m_CharacterLayer.addChild(resource, 0);
        SYUserScript script = obj.GetComponent<SYUserScript>();

        string characterId = character["character_id"].ToString();
        int level = int.Parse(character["level"].ToString());
        string job = character["job"].ToString();

        // Placement comes from findEmptyPlayer, not from a server position. Unlike loadPlayer,
        // this method does not call addPlayer; the caller gets the script back.
        SYCharacterPlace place = SYGameLogicProcess.Instance.findEmptyPlayer();

        script.initAllyFriend(characterId, job, level, place.x, place.y, SYGameDataManager.Instance.FriendInfo);
        script.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration/2, true);

        return script;
    }

    public bool loadMonster()
    {
        // Existing monsters are reset before the grid is read again.
        SYGameLogicProcess.Instance.resetMonster();
        
        Room room = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
        
        // Scans a 3 by 3 grid of room variables. For example, key "monster_1-2" means row 1,
        // column 2, and loadMonster receives pos_x 2 and pos_y 1.
        for (int row = 0; row < 3; row++)
        {
            for (int col = 0; col < 3; col++)
            {
                string key = "monster_" + row + "-" + col;
                if (!room.ContainsVariable(key))
                {
                    continue;
                }

                SFSObject monsterData  = (SFSObject) ((UserVariable) room.GetVariable(key)).GetSFSObjectValue();

                // A cell is skipped if it has no monster_id, an empty id, or hp of zero or less,
                // so defeated monsters are not spawned again.
                if(monsterData.ContainsKey("monster_id") == false)  continue;
                string monster_id       = monsterData.GetUtfString("monster_id");
                if(monster_id.Length <= 0) continue;

                int boss_flag           = monsterData.GetInt("boss_flag");
                int monster_level       = monsterData.GetInt("level");
                int monster_hp          = monsterData.GetInt("hp");
                if (monster_hp <= 0) continue;

                Dictionary<string, object> data = new Dictionary<string, object>();
                data["key"]                = key;
                data["id"]                 = monster_id;
                data["boss_flag"]          = boss_flag;
                data["level"]              = monster_level.ToString();
                data["reward_exp"]         = "0";
                data["reward_gold"]        = "0";

                // HP is set after spawning so that the server's current hp replaces whatever init
                // gave the script.
                SYMonsterScript script = loadMonster(monster_id, monster_level, col, row, data, true);
                script.setHP(monster_hp);
            }
        }
        
        // Returns true in every case, including when no cell held a monster.
        return true;
    }
    
    public SYMonsterScript loadMonster(string id, int level, int pos_x, int pos_y, Dictionary<string, object> data, bool isShowAction)
    {
        // When no data is passed, a default dictionary is built with zero rewards and boss_flag
        // "0".
        if (data == null)
        {
            data = new Dictionary<string, object>();
            data["id"]             = id;
            data["boss_flag"]      = "0";
            data["level"]          = level.ToString();
            data["reward_exp"]     = "0";
            data["reward_gold"]    = "0";
        }    

        // The monster_list entry supplies resource_id, which picks the prefab path under
        // prefab/character/monster/, and size.
        Dictionary<string, object> monsterInfo = SYGameInfoManager.Instance.getInfoByID("monster_list", id);
        string resource_id = monsterInfo["resource_id"].ToString();
        int monsterSize = int.Parse(monsterInfo["size"].ToString());
        GameObject monsterPrefab = SYResourceManager.load("prefab/character/monster/" + resource_id, string.Empty);
        GameObject obj = SYSceneManager.Instance.m_CharacterLayer.addChild(monsterPrefab, 0);
        SYMonsterScript script = obj.GetComponent<SYMonsterScript>();
        script.init(id, level, pos_x, pos_y, data, monsterSize);
        // m_ResourceID is what updateScreen_Icon later uses to name the turn icon.
        script.m_ResourceID = resource_id;

        if(isShowAction)
            script.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, false);

        SYGameLogicProcess.Instance.addMonster(script);
        
        return script;
    }

	/// <summary>
	/// Fills up to six turn-order icon slots from turn_list, so m_CharacterList needs at least
	/// min(6, count) sprites. An empty list leaves the icons' visibility as it was.
	/// </summary>
	public void updateScreen_Icon(List<SYCharacterScript> turn_list)
	{
        if (turn_list.Count > 0)
        {
            showCharacterIcon(true);
        }

		for (int i = 0; i < 6; ++i)
		{
			if (turn_list.Count <= i)
			{
				break;
			}

			SYCharacterScript characterScript = turn_list[i];
			UISprite charaImg = m_CharacterList[i];
            
			// A null entry leaves that slot's previous sprite in place.
			if (characterScript == null)
			{
				continue;
			}

			if (characterScript.CharacterType == Character_Type.User)
			{
				charaImg.spriteName = DefineIcon.GetCharaHeadIcon(characterScript.m_ID, characterScript.m_JOB);
			}
			else
			{
				// Non-user characters use their resource id with "-ICON" added. For example,
				// resource id "m01" shows sprite "m01-ICON".
				charaImg.spriteName = characterScript.m_ResourceID + "-ICON";
			}
		}
	}

	/// <summary>
	/// Skill and move only change the SYGameLogicProcess status; item and give-up open popups;
	/// defense acts at once through Defense.
	/// </summary>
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

    private void OnGiveUpClick()
    {
		SYPopupManager.Instance.pushPopup(Popup_Index.Mission_Stop);
    }
   
	public void SetMessage(int _msgIdx)
	{
		SetMessage(Define.GetSYServerText(_msgIdx));
	}

	/// <summary>
	/// A null message hides the message object; any other string, empty included, shows it.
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

    private void responseJoinRoom(BaseEvent evt)
    {
        Room room = (Room) evt.Params["room"];
    }

    /// <summary>
    /// A joining user on the local team is spawned as an ally. An enemy-team join while the first
    /// monster is not a user means a monster battle, so the Arena layer is rebuilt; otherwise the
    /// user is spawned as an enemy player.
    /// </summary>
    private void responseAddUser(BaseEvent evt)
    {
        Room room = (Room) evt.Params["room"];
        User user = (User) evt.Params["user"];
        int teamValue = user.GetVariable("team").GetIntValue();

        if (SYArenaLogicProcess.Instance.MyTeam == teamValue)
        {
            // 나와 같은 팀에 (아군) 특정 플레이어가 추가되었을때 (들어왔을때)
            loadPlayer(user);
            return;
        }
        else
        {
			if (SYGameLogicProcess.Instance.Monsters.Count > 0 &&
				SYGameLogicProcess.Instance.Monsters[0].CharacterType != Character_Type.User)
			{

				// 나와 다른 팀에 (적군) 특정 플레이어가 추가되었을때 (들어왔을때)
				// 몬스터 모드인 경우에는 들어왔을때가 아니라 재접속을 하치는 경우 밖에 없기 때문에 현재 씬 처리를 다시 시작한다.
				SYSceneManager.Instance.replaceLayer(Layer_Index.Arena);
			}
			else
			{
				loadPlayer(user);
			}
			return;
        }
    }

    private void responseRemoveUser(BaseEvent evt)
    {
        Room room = (Room) evt.Params["room"];
        User user = (User) evt.Params["user"];
        
        // The local user's own removal is ignored. For others, a script is faded over 0.6 seconds
        // and taken out of the game logic only if one was ever spawned.
        if (!user.IsItMe)
        {
            SYArenaCharacter character = SYArenaLogicProcess.Instance.findCharacter(user);
            if (character.CharacterScript != null)
            {
                character.CharacterScript.runFadeOut(0.6f, true);
                SYGameLogicProcess.Instance.removeCharacter(character.CharacterScript);
            }
        }
    }

    private void responseDisConnect(BaseEvent evt)
    {
        // The arena layer is popped before the notice is shown, which uses server text ids for the
        // message and the done button; the done button has no callback.
        SYSceneManager.Instance.popLayer();
        PopupCommon popupCommon = PopupCommon.show();
        popupCommon.setMessage(Define.GetSYServerText(97003));
        popupCommon.addDoneButton(Define.GetSYServerText(30206), null);
    }

    private void responseUserVars(BaseEvent evt)
    {
        ArrayList changedVars = (ArrayList) evt.Params["changedVars"];
        User user = (User) evt.Params["user"];
    }

    private void responseRoomVars(BaseEvent evt)
    {
    }

    private void responseExtension(BaseEvent evt)
    {
        string cmd = (string) evt.Params["cmd"];
        // Only the "Result" command is handled; any other cmd falls through with no effect, and
        // the "result" string goes to showResult.
        switch (cmd)
        {
            case "Result":
            {
                ISFSObject response = (SFSObject) evt.Params["params"];
                string result = response.GetUtfString("result");
                SYArenaLogicProcess.Instance.showResult(result);
            }
                break;
        }
    }

}
