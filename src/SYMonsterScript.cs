/*
 * Sets up a monster-side character through one of four entry points: normal battle, raid boss, UI
 * display or tutorial. Each looks up its row in the "monster_list" sheet and sets ids, flags and
 * character type before any position. The reward properties read the dictionary passed to init or
 * initTutorial. initRaidBoss sets it to null and initUI leaves it unset, so reading rewards on
 * those monsters would fail. A tap is forwarded to the game logic unless an NGUI element was
 * picked or the monster is dead.
 */
using UnityEngine;
using System.Collections.Generic;

public class SYMonsterScript : SYCharacterScript {
	
	private Dictionary<string, object> MonsterData;
    private SYMonsterAIManager m_MonsterAI;
	
	/// <summary>
	/// Going through ToString lets the value be stored as a number or a string. A missing key
	/// throws KeyNotFoundException, and a non-integer value throws FormatException.
	/// </summary>
	public int Reward_Exp{
		get{ 
			return int.Parse(MonsterData["reward_exp"].ToString()); 
		}	
	}
	
	public int Reward_Gold{
		get{
			return int.Parse(MonsterData["reward_gold"].ToString()); 
		}
	}	
	
	/// <summary>
	/// In tutorial missions MonsterData is ignored. The result is null unless the tutorial manager
	/// allows a drop, in which case it is a fixed dictionary with type "ITEM" and value "0".
	/// Otherwise it is the "reward_item" entry cast to a dictionary, or null when that entry is
	/// absent.
	/// </summary>
	public Dictionary<string,object> Reward_Item{
		get{ 
			if(SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission)
			{
				if(!SYTutorialManager.Instance.getIsItemDrop())
				{	return null;	}
				
				Dictionary<string, object> item = new Dictionary<string, object>();
				item["type"] = "ITEM";
				item["value"] = "0";
				
				return item;
			}
			
			if(MonsterData.ContainsKey ("reward_item"))
				return (Dictionary<string,object>)MonsterData["reward_item"];
			return null;
		}	
	}
	
	public string MonsterKey{
		get{ 
			return SYDefine.convertObjectToString(MonsterData, "key"); 
		}	
	}

    public SYMonsterAIManager MonsterAI
    {
        get { return m_MonsterAI; }
        set { m_MonsterAI = value; }
    }
	
	// Use this for initialization
	void Start () 
	{
	}

	/// <summary>
	/// The boss marker shows only when boss_flag equals exactly 1. The AI manager is built last,
	/// from the sheet row loaded above.
	/// </summary>
	public void init(string id, int level, int pos_x, int pos_y, Dictionary<string, object> dic, int size = 1)
	{
		MonsterData = dic;
		CharacterSheetInfo = SYGameInfoManager.Instance.getInfoByID("monster_list", id);

		m_ID = id;
		m_ResourceID = id;		
		Is_UI = false;
		IsEnemy = true;
		
		setCharacterType(Character_Type.Monster, level, size);
		setPosition(pos_x, pos_y);	
		
		int boss_flag = SYDefine.convertObjectToInt(dic, "boss_flag");
		if(boss_flag == 1)
		{
			m_CharacterElement.showBoss();
		}
		
		m_CharacterName = CharacterSheetInfo["name"].ToString();
		Is_auto = true;

        m_MonsterAI = new SYMonsterAIManager(this, CharacterSheetInfo);
	}

	/// <summary>
	/// The display name comes from the caller rather than the sheet. The type is Boss, the default
	/// size is 3, and no AI manager is created here.
	/// </summary>
	public void initRaidBoss(string id, int level, string name, int pos_x, int pos_y, int size = 3)
	{
        MonsterData = null;
		CharacterSheetInfo = SYGameInfoManager.Instance.getInfoByID("monster_list", id);
		
		m_ID = id;
		m_ResourceID = id;
		Is_UI = false;
		IsEnemy = true;
		
		setCharacterType(Character_Type.Boss, level, size);
		setPosition(pos_x, pos_y);
		
		m_CharacterName = name;
		Is_auto = true;
	}

	public void initUI(string id, int level)
	{
		CharacterSheetInfo = SYGameInfoManager.Instance.getInfoByID("monster_list", id);
		
		m_ID = id;
		m_ResourceID = id;		
		Is_UI = true;
		
		m_CharacterName = CharacterSheetInfo["name"].ToString();
		setCharacterType(Character_Type.Monster, level, 1);
	}
	
	
	
	/// <summary>
	/// id is stored as the character id, real_id selects the sheet row, and resource_id is kept
	/// separately. The level is fixed at 1 and no position is set.
	/// </summary>
	public void initTutorial(string id, string real_id, string resource_id, string name, Dictionary<string,object> dic, int size)
	{
		MonsterData = dic;
		CharacterSheetInfo = SYGameInfoManager.Instance.getInfoByID ("monster_list", real_id);
		
		m_ID = id;
		m_ResourceID = resource_id;
		Is_UI = false;
		IsEnemy = true;
		m_CharacterName = name;
	
		setCharacterType(Character_Type.Monster, 1, size);
		
		int boss_flag = SYDefine.convertObjectToInt(dic, "boss_flag");
		if(boss_flag == 1)
		{
			m_CharacterElement.showBoss();
		}
	}
	
	
	public void OnMouseDown()
	{
		if(TouchDefine.CheckNguiPick()) {
			return;
		}
		
		// 사망시에 선택 자체가 안되도록...
		if(!IsDie)
		{
			SYGameLogicProcess.Instance.touchMonster(this);
		}
	}
}
