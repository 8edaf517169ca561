/*
 * Sets up a player-side character through entry points for normal and story battles, friends, PvP,
 * arena, NPC and UI. Each sets ids, job and the enemy flag, then the character type with level and
 * character info. init places the character only when neither coordinate is -1, and turns on auto
 * control in PvP missions. A tap is forwarded to touchPlayer unless an NGUI element was picked.
 */
using UnityEngine;

public class SYUserScript : SYCharacterScript {

	private bool m_IsFriend = false;
	public bool IsFriend {
		get {return m_IsFriend;}
		set {m_IsFriend = value;}
	}

	public void init(string id, string job, int level, int pos_x, int pos_y, SYCharacterInfo characterInfo, bool isfriend = false)
	{
		m_IsFriend = isfriend;
		m_ID = id;
		m_ResourceID = id;
		m_JOB = job;
		IsEnemy = false;
	
		setCharacterType(Character_Type.User, level, characterInfo);
		// -1 is the "no position" sentinel, and initStory passes it for both coordinates.
		if(-1 != pos_x && -1 != pos_y)
		{
			setPosition(pos_x, pos_y);
		}
		
		if(SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission)
		{
			Is_auto = true;
		}
	}

	public void initPVP(string id, string job, int level, bool is_enemy, int pos_x, int pos_y, SYCharacterInfo characterInfo)
	{
		m_ID = id;
		m_ResourceID = id;
		m_JOB = job;
		IsEnemy = is_enemy;
	
		setCharacterType(Character_Type.User, level, characterInfo);
		setPosition(pos_x, pos_y);
		Is_auto = true;
	}
	
	/// <summary>
	/// Does the same as initPVP but leaves auto control unset.
	/// </summary>
	public void initArena(string id, string job, int level, bool is_enemy, int pos_x, int pos_y, SYCharacterInfo characterInfo)
	{
		m_ID = id;
		m_ResourceID = id;
		m_JOB = job;
		IsEnemy = is_enemy;
	
		setCharacterType(Character_Type.User, level, characterInfo);
		setPosition(pos_x, pos_y);
	}

	public void initAllyFriend(string id, string job, int level, int pos_x, int pos_y, SYCharacterInfo characterInfo)
	{
		init (id, job, level, pos_x, pos_y, characterInfo, true);
	}

	public void initStory(string id, string job, int level, SYCharacterInfo characterInfo)
	{
		init(id, job, level, -1, -1, characterInfo, false);
	}
	
	/// <summary>
	/// Uses the size overload with 1 instead of character info, and marks the character as UI.
	/// </summary>
	public void initNPC(string id, string job, int level)
	{
		m_ID = id;
		m_ResourceID = id;
		m_JOB = job;
		Is_UI = true;
		IsEnemy = false;
		setCharacterType(Character_Type.NPC, level, 1);
	}

	public void initUI(string id, string job, int level, SYCharacterInfo characterInfo)
	{
		m_ID = id;
		m_ResourceID = id;
		m_JOB = job;
		IsEnemy = false;
		Is_UI = true;
		// Animation is stopped before the type is set for this display-only copy.
		stopAnimation();
		setCharacterType(Character_Type.User, level, characterInfo);
	}

	public void OnMouseDown()
	{
		if(TouchDefine.CheckNguiPick()) {
			return;
		}
		
		SYGameLogicProcess.Instance.touchPlayer(this);
	}
}
