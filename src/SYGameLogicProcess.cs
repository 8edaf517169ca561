/*
 * Runs the turn-based battle for several mission kinds (PVP, arena, tutorial and the default
 * stage-by-stage mission) as one MonoBehaviour reached through the static Instance. The start
 * methods reset the shared lists and launch C_runGame, which hands control to nextTurn; nextTurn
 * refills the turn queue and passes it to SYActionManager as a NextTurn action. actionNextTurn
 * then takes the prepared queue, checks the front character's status effects, and has it act
 * automatically or wait for touch input that leads to attack, skill, move, defense or item use.
 * Characters move between the live lists (m_Player, m_Monsters) and the dead lists through
 * removeCharacter and the revive methods. checkStageClear ends a fight through stageClear or
 * gameOver, which lead to missionClear or missionFailed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

// 게임 로직 프로세스 클래스
public class SYGameLogicProcess : SYBaseLogicProcess
{
	public int m_MaxTick = 99;
	public float m_AttackMoveDuration = 0.2f;
	/// <summary>
	/// Update counts this in scaled time through Time.deltaTime, so while auto mode has
	/// Time.timeScale at 1.5 the run-back phase ends sooner in real seconds.
	/// </summary>
	public float m_MoveTimer = 1.2f;			// 스테이지 클리어 후 다음 스테이지로 넘어가는 타이머 초기값
	/// <summary>
	/// Base delay reused by C_runGame, C_runNextStage and C_removeFriend, so changing it stretches
	/// every entrance wait and the friend fade-out together.
	/// </summary>
	public float m_ShowMonsterDuration = 0.6f;
	public float m_FadeOutMonsterDuration = 0.6f;

	/// <summary>
	/// Fixed scan order for refreshTurnCharacter, one entry per grid cell as (side, PosX, PosY).
	/// User entries cover columns 0 to 2 of the 3x3 player grid and Monster entries cover columns 0
	/// to 3 of the 4x3 enemy grid, interleaved column by column so the sides alternate in groups of
	/// three. The entry type chooses which side's list is searched, not the character type of
	/// whoever stands there.
	/// </summary>
	private List<SYTurnObject> m_player_turnlist = new List<SYTurnObject>()
	{
		new SYTurnObject(Character_Type.User, 0, 0),
		new SYTurnObject(Character_Type.User, 0, 1),
		new SYTurnObject(Character_Type.User, 0, 2),
		
		new SYTurnObject(Character_Type.Monster, 0, 0),
		new SYTurnObject(Character_Type.Monster, 0, 1),
		new SYTurnObject(Character_Type.Monster, 0, 2),
		
		new SYTurnObject(Character_Type.Monster, 1, 0),
		new SYTurnObject(Character_Type.Monster, 1, 1),
		new SYTurnObject(Character_Type.Monster, 1, 2),
		
		new SYTurnObject(Character_Type.User, 1, 0),
		new SYTurnObject(Character_Type.User, 1, 1),
		new SYTurnObject(Character_Type.User, 1, 2),
		
		
		new SYTurnObject(Character_Type.Monster, 2, 0),
		new SYTurnObject(Character_Type.Monster, 2, 1),
		new SYTurnObject(Character_Type.Monster, 2, 2),
		
		new SYTurnObject(Character_Type.User, 2, 0),
		new SYTurnObject(Character_Type.User, 2, 1),
		new SYTurnObject(Character_Type.User, 2, 2),
		
		new SYTurnObject(Character_Type.Monster, 3, 0),
		new SYTurnObject(Character_Type.Monster, 3, 1),
		new SYTurnObject(Character_Type.Monster, 3, 2),
	};
	/// <summary>
	/// Set only in Start, so Instance stays null until this component's Start has run; the many
	/// other callers in this file go through it.
	/// </summary>
	private static SYGameLogicProcess s_instance = null;
	public static SYGameLogicProcess Instance { get { return s_instance; } }
	
	// ---------------------------------------
	// 인스턴스 멤버
	// ---------------------------------------
	private GameUI			m_GameLayer = null;
	public GameUI GameLayer { get { return m_GameLayer; } }
	/// <summary>
	/// Assigned only by startPvpGame; the PVP-only paths (turnOver, updatePVP_HP, updateScreen,
	/// setMessage) dereference it.
	/// </summary>
	private Pvp_BattleUI	m_PvpLayer = null;
	public Pvp_BattleUI PvpLayer { get { return m_PvpLayer; } }
	private GameBG			m_BgLayer = null;
	/// <summary>
	/// Gatekeeper for input: setStatus, touchMonster, touchPlayer and touchMoveUser each check it
	/// before acting, and missionClear and missionFailed use it to run only once.
	/// </summary>
	private Player_Status	m_Status = Player_Status.None;
	public Player_Status Status { set { m_Status = value; } get { return m_Status; } }

	private List<SYCharacterScript> 	m_Player = new List<SYCharacterScript>();
	public List<SYCharacterScript> Players { get { return m_Player; } }
	private List<SYCharacterScript> 	m_Monsters = new List<SYCharacterScript>();
	public List<SYCharacterScript> 	Monsters { get { return m_Monsters; } }

	/// <summary>
	/// Per item id use counts for the current run; resetAll clears this dictionary but does not
	/// touch the copy that useItem writes to PlayerPrefs.
	/// </summary>
	private Dictionary<string, int>	m_UseItemList = new Dictionary<string, int>();
	public Dictionary<string, int> UseItemList { get { return m_UseItemList; } }
	/// <summary>
	/// Increments the count for the item, or starts it at 1, then writes the whole dictionary as
	/// one JSON object with a field per item id and saves PlayerPrefs at once. Example: using item
	/// a twice and item b once leaves fields a = 2 and b = 1 in the stored string.
	/// </summary>
	private void useItem(string item_id)
	{
		// 사용한 아이템 기록
		if ( m_UseItemList.ContainsKey(item_id) )
			m_UseItemList[item_id]++;
		else
			m_UseItemList[item_id] = 1;
		
		// The JSON is rebuilt from the full dictionary each call, so the stored string always
		// holds every count used so far in this run.
		JSONObject jsonData = new JSONObject();
		foreach ( KeyValuePair<string, int> pairs in m_UseItemList )
		{
			jsonData.AddField(pairs.Key, pairs.Value);
		}
		
		string use_item_json_data = jsonData.print();
		PlayerPrefs.SetString(SYDefine.KEY_USEITEM, use_item_json_data);
		PlayerPrefs.Save();
	
	}
	/// <summary>
	/// Ids of every character that joined through addPlayer, kept without duplicates; removePlayer
	/// leaves them in, so characters that died still count as having taken part.
	/// </summary>
	private List<string>	m_JoinPlayers = new List<string>();
	public List<string> JoinPlayes { get { return m_JoinPlayers; } }

	// 힐러 특수 스킬(체력이 변경되었을 경우 체력을 원상복구하고 턴을 날림)
	private Dictionary<string, SYBackupPlayer> m_BackupPlayers = new Dictionary<string, SYBackupPlayer>();
	/// <summary>
	/// True between saveNowData and reloadBackupData; startGame reads it to keep the reward totals
	/// when resuming after a boss story scene.
	/// </summary>
	private bool m_IsBackupData = false;

	// 죽은 플레이어들
	private List<SYCharacterScript> 	m_Die_Player = new List<SYCharacterScript>();
	// 죽은 몬스터들
	private List<SYCharacterScript> 	m_Die_Monster = new List<SYCharacterScript>();
	
	// 공격 타겟 플레이어들(임시 배열)
	private List<SYCharacterScript> 	m_Target_Player = new List<SYCharacterScript>();
	
	// 턴목록
	private List<SYCharacterScript> 	m_turn_list = new List<SYCharacterScript>();
	// 대쉬공격할때 공격하는 캐릭터를 저장
	private SYCharacterScript 		m_target_from = null;
	
	// 스킬정보를 저장할 변수
	private Dictionary<string, object>		m_SkillInfo = null;

	// 아이템정보
	private Dictionary<string, object>		m_ItemInfo = null;

	/// <summary>
	/// Clearing these forces the next skill or item path to look its data up again; actionNextTurn
	/// clears m_SkillInfo at the start of every turn.
	/// </summary>
	public void resetSkillInfo() { m_SkillInfo = null; }
	public void resetItemInfo() { m_ItemInfo = null; }
	
	// 공격모션 진행중ㅇㅈ
	private bool m_is_attack = false;
	
	// 전투 관련 코루틴이 실행중인지 여부.
	private bool m_is_Running = false;

	/// <summary>
	/// While true, Update advances m_timer_move toward m_MoveTimer, and setStatus, touchMonster and
	/// touchPlayer ignore input.
	/// </summary>
	private bool m_is_stage_clear_move = false;		// 스테이지 클리어 후 다음 스테이지로 갈 때에 캐릭터들 뒤로 뛰는 상태
	private float m_timer_move = 0f;				// 스테이지 클리어 후 타이머 증가값
	private bool m_is_stage_first_move = false;
	
	// 최종적으로 보상받을 골드
	private int m_total_reward_exp = 0;
	/// <summary>
	/// Reward totals are added to by die and responseEffectItem and are zeroed in startGame only
	/// when there is no backup snapshot.
	/// </summary>
	private int m_total_reward_gold = 0;
	private int m_total_reward_item = 0;
	public int TotalRewardExp { get { return m_total_reward_exp; } }
	public int TotalRewardGold { get { return m_total_reward_gold; } }
	public int TotalRewardItem { get { return m_total_reward_item; } }
	
	// PVP 전투에서 승리했나?
	private bool m_Is_PVP_Win = false;
	public bool Is_PVP_Win { get { return m_Is_PVP_Win; } }

	// PVP 전투에서 남은 턴 
	private int m_TurnCount = 99;
	/// <summary>
	/// Remaining PVP turns; actionNextTurn lowers it once per turn and checkStageClear calls
	/// turnOver when it reaches zero or less.
	/// </summary>
	public int TurnCount { get { return m_TurnCount; } }
	
	private int m_SkipCount = 0;
	/// <summary>
	/// Sets the skip counter to the remaining turn count, so IsSkip stays true while nextSkip
	/// lowers it once per actionNextTurn. Example: with 40 turns left, the next 40 turns run
	/// without the delays in C_nextTurnDelay and C_doubleAttack and without most highlight and
	/// message updates. Does nothing when either side is empty.
	/// </summary>
	public void PvpSkip() { if ( m_Player.Count > 0 && m_Monsters.Count > 0 ) m_SkipCount = m_TurnCount; }
	/// <summary>
	/// Many display helpers return early while this is true, which is what makes skipping fast.
	/// </summary>
	public bool IsSkip() { return m_SkipCount > 0 ? true : false; }
	public void nextSkip() { if ( m_SkipCount > 0 ) m_SkipCount--; }
	public void resetSkip() { m_SkipCount = 0; }
	
	
	// 오토 판단용 카운트
	private int m_AutoTurnCount = 0;
	public int AutoTurnCount { get { return m_AutoTurnCount; } }
	/// <summary>
	/// Auto stays on while turns remain in the counter set by startAuto.
	/// </summary>
	public bool IsAuto { get { return m_AutoTurnCount > 0; } }
	
	// 이펙트 보이기
	private bool m_IsShowEffect = true;
	public bool IsShowEffect { get { return m_IsShowEffect; } }
	
	// 게임 속도
	private float m_GameSpeed = 1f;
	public float GameSpeed { get { return m_GameSpeed; } }
	
	// 일시 정지
	private float pauseTimeScale = 1f;
	
	// PVP 점수 보상 체크
	public enum ePVP_Bonus_Point
	{
		All_Saving			= 0,	// 전원 생존
		Have_Turn			= 1,	// 1턴 이상 보유하여 승리
		Difficult_Win		= 2,	// 아군 HP가 5% 이하 남은 상태에서 승리
		Use_ActiveSkill		= 3,	// 액티브 스킬 사용
		Use_PassiveSkill	= 4,	// 패시브 스킬 사용

		Count				= 5,	// 카운트
	};
	private Dictionary<ePVP_Bonus_Point, bool> m_PVP_Bonus_Point_IsDone = new Dictionary<ePVP_Bonus_Point, bool>();
	/// <summary>
	/// Sums fixed bonuses for each flag that was set: 10, 5, 10, 5 and 10, so the most a win can
	/// add is 40. Each flag is read with the indexer, so all five keys must exist, which
	/// startPvpGame guarantees by setting each to false.
	/// </summary>
	public int getAddPVPPoint()
	{
		// 점수 판정.
		int point = 0;
		// Example: a win with turns left and an active skill used gives 5 + 5 = 10.
		if ( m_PVP_Bonus_Point_IsDone[ePVP_Bonus_Point.All_Saving] ) point += 10;
		if ( m_PVP_Bonus_Point_IsDone[ePVP_Bonus_Point.Have_Turn] ) point += 5;
		if ( m_PVP_Bonus_Point_IsDone[ePVP_Bonus_Point.Difficult_Win] ) point += 10;
		if ( m_PVP_Bonus_Point_IsDone[ePVP_Bonus_Point.Use_ActiveSkill] ) point += 5;
		if ( m_PVP_Bonus_Point_IsDone[ePVP_Bonus_Point.Use_PassiveSkill] ) point += 10;
		
		return point;
	}
	
	/// <summary>
	/// Outside PVP missions the flag is left untouched, so other modes can call this freely from
	/// shared skill code.
	/// </summary>
	public void setPVPPoint(ePVP_Bonus_Point type)
	{
		if ( SYGameDataManager.Instance.GetMissionType() != SYGameDataManager.eMissionType.PvpMission ) return;
		m_PVP_Bonus_Point_IsDone[type] = true;
	}
	
	// 캐릭터 위치 체크
	private SYCharacterScript[,] characterPos = new SYCharacterScript[4, 3];
	
	// 연속공격 캐릭터 리스트
	private List<SYCharacterScript>		m_double_attack_list = new List<SYCharacterScript>();
	/// <summary>
	/// The character whose attack started a follow-up chain; nextTurn uses it as the finishing
	/// character and clears it, and checkDoubleAttack will not start another chain while it is set.
	/// </summary>
	private SYCharacterScript			m_double_attack_character = null;

	//////////////////////////////////////////////////////////////////////////
	// 일반 변수 
	//////////////////////////////////////////////////////////////////////////
	private int m_MissionType = 1;				// 미션 타입
	public int MissionType { get { return m_MissionType; } set { m_MissionType = value; } }
	private int m_AreaNO;						// 지역 번호(1 ~ 4)
	public int AreaNO { get { return m_AreaNO; } set { m_AreaNO = value; } }
	private int m_DungeonNO;					// 던전 번호(1 ~ 5)
	public int DungeonNO { get { return m_DungeonNO; } set { m_DungeonNO = value; } }
	private string missionBg	= "1_1";		// 해당 맵의 배경 이미지
	public string MissionBg { get { return missionBg; } set { missionBg = value; } }
	private string m_dungeonID = string.Empty;	// 해당 던전의 id
	public string DungeonID { get { return m_dungeonID; } set { m_dungeonID = value; } }
	
	//////////////////////////////////////////////////////////////////////////
	// 스테이지 표현
	//////////////////////////////////////////////////////////////////////////
	private int m_nowStage = 0;				// 현재 스테이지 번호
	public int NowStage { get { return m_nowStage; } set { m_nowStage = value; } }

	/// <summary>
	/// ResetStage starts at 0 so the first stageClear call moves into stage 1 through
	/// m_GameLayer.nextStage.
	/// </summary>
	public void ResetStage() { m_nowStage = 0; }
	/// <summary>
	/// NextStage undoes the BeforeStage step taken before a boss story, which keeps the stage
	/// number right when startGame resumes.
	/// </summary>
	public int NextStage() { return ++m_nowStage; }
	public void BeforeStage() { m_nowStage--; }
	
	private int m_maxStage = 1;				// 전체 스테이지 개수
	public int MaxStage { get { return m_maxStage; } set { m_maxStage = value; } }

	/// <summary>
	/// Registers the singleton here rather than in Awake, so other components must not reach
	/// Instance before this Start runs.
	/// </summary>
	void Start()
	{
		s_instance = this;
		// Keeps the object alive across scene loads, so the state saved before a story scene is
		// still there when startGame runs again.
		DontDestroyOnLoad(this);
	} // end start
	
	// ---------------------------------------
	// init
	// ---------------------------------------
	void Update()
	{
		// Only the post-clear run animation is timed here; all other battle timing runs through
		// coroutines.
		if(m_is_stage_clear_move)
		{
			float delta_time = Time.deltaTime;
			m_timer_move += delta_time;
			if( m_timer_move >= m_MoveTimer )
			{
				// stageNext clears m_is_stage_clear_move first, so this fires once per clear even
				// though Update keeps running.
				stageNext();
			} // end if
		} // end if
	} // end update

	/// <summary>
	/// Only clears the lists; the character objects themselves are not destroyed here.
	/// </summary>
	public void resetPlayer()
	{
		// 플레이어를 초기화한다.
		m_Player.Clear();
		
		// 죽어있는 캐릭터들도 초기화한다.
		m_Die_Player.Clear();
		
		// 플레이 했던 캐릭터를 초기화한다.
		m_JoinPlayers.Clear();
	} // end resetPlayer
	
	/// <summary>
	/// Dead monsters are detached from their parent through removeChild before the list is cleared;
	/// live monsters are only dropped from m_Monsters.
	/// </summary>
	public void resetMonster()
	{
		// 몬스터를 초기화한다.
		m_Monsters.Clear();
		
		// 턴 목록도 초기화한다.
		m_turn_list.Clear();
		
		// 죽어있는 몬스터도 초기화한다.
		foreach ( SYCharacterScript monster in m_Die_Monster )
		{
			// Unity null check, so entries whose objects were already destroyed are skipped.
			if ( monster != null )
				monster.removeChild(monster.gameObject);
		} // end for
		m_Die_Monster.Clear();
	} // end resetMonster
	
	/// <summary>
	/// Full reset used by every start method; m_BackupPlayers is not cleared here, which is how
	/// startGame can still see a saved snapshot.
	/// </summary>
	public void resetAll()
	{
		resetPlayer();
		resetMonster();
		
		m_UseItemList.Clear();
		// resetEND runs resetSkip before hideDarkScreen, so the highlight reset is not suppressed
		// by a leftover skip count.
		resetEND();
	}

	/// <summary>
	/// Pushes m_GameSpeed into each live character's animation time scale; dead characters are not
	/// updated.
	/// </summary>
	public void updateCharacterSpeed(){
		foreach( SYCharacterScript player in Players )
		{
			player.m_character.timeScale = GameSpeed;
		}
		foreach( SYCharacterScript monster in Monsters )
		{
			monster.m_character.timeScale = GameSpeed;
		}
	} // updateCharacterSpeed

	/// <summary>
	/// Turns auto off and puts Time.timeScale back to 1, which also undoes the 1.5 set by startAuto
	/// and any pause in effect.
	/// </summary>
	public void resetAuto()
	{
		m_AutoTurnCount = 0;

		m_GameSpeed = 1f;
		// Effect visibility comes back from the main manager's setting each time.
		Time.timeScale = 1f;
		m_IsShowEffect = SYMainManager.Instance.IsShowEffect;
		updateCharacterSpeed();
	} // end resetAuto

	public void resetEND()
	{
		resetAuto();
		
		resetSkip();
		hideDarkScreen();
	} // end resetEND
	
	/// <summary>
	/// Grants six automatic turns and speeds the whole game to 1.5 via Time.timeScale.
	/// </summary>
	public void startAuto()
	{
		m_AutoTurnCount = 6;
		Time.timeScale = 1.5f;
		// Ready means the current character is waiting for input, so the auto action starts now;
		// otherwise the next actionNextTurn picks it up through nextAuto.
		if ( m_Status == Player_Status.Ready )
			nextAuto(getTurnCharacter());
	}

	/// <summary>
	/// The scale in effect is kept in pauseTimeScale so resume can restore it, including the 1.5 of
	/// auto mode.
	/// </summary>
	public void pause()
	{
		// 현재 게임 속도를 저장하고 일시정지
		pauseTimeScale = Time.timeScale;
		// A time scale of 0 freezes WaitForSeconds and the Update timer, so every battle coroutine
		// halts until resume.
		Time.timeScale = 0f;
	}
	public void resume()
	{
		// 저장된 게임속도로 복귀
		Time.timeScale = pauseTimeScale;
	}

	/// <summary>
	/// Performs one automatic normal attack for the turn character and returns true when it did;
	/// returns false when the mission kind forbids auto or the count is used up.
	/// </summary>
	private bool nextAuto(SYCharacterScript turn_character)
	{
		//---------------------------------
		// 특수 배틀에서는 오토가 진행되지 않게
		//---------------------------------
		switch( SYGameDataManager.Instance.GetMissionType() )
		{
			// These mission kinds return false before the counter is touched, so auto never
			// consumes turns there.
			case SYGameDataManager.eMissionType.RaidMission:
			case SYGameDataManager.eMissionType.PvpMission:
			case SYGameDataManager.eMissionType.StoryMission:
			case SYGameDataManager.eMissionType.TutorialMission:
			case SYGameDataManager.eMissionType.ArenaBattleMission:
				return false;
		} // end switch
		//---------------------------------
		
		if ( m_AutoTurnCount > 0 )
		{
			// Each automatic turn uses one count. Example: after startAuto, six turns act on their
			// own and the seventh call resets auto and returns false, handing control back to the
			// buttons.
			m_AutoTurnCount--;
			updateDisableButton(true);
			SYCharacterScript target_character = null;
			// The Ally finder searches the player-side grid and the Enemy finder searches the
			// enemy-side grid, so each character targets the opposite side.
			if ( turn_character.IsEnemy )
				target_character = findRandomTarget_Ally(turn_character);
			else
				target_character = findRandomTarget_Enemy(turn_character);
			attack(turn_character, target_character);
			return true;
		} // end if
		else resetAuto();
		return false;
	} // end nextAuto

	/// <summary>
	/// Snapshots HP, MP and grid position of each live player, keyed by m_ID, replacing any earlier
	/// snapshot.
	/// </summary>
	public void saveNowData()
	{
		m_BackupPlayers.Clear();
		foreach ( SYCharacterScript player in m_Player )
		{
			// Duplicate ids would overwrite each other here, leaving one snapshot per id.
			m_BackupPlayers[player.m_ID] = new SYBackupPlayer(player.HP, player.MP, player.PosX, player.PosY);
		} // end for
		
		m_IsBackupData = true;
	} // end saveNowData
	
	/// <summary>
	/// Restores HP and MP from the snapshot for players whose id was saved; positions are stored
	/// but not applied here, and players without a snapshot are left alone.
	/// </summary>
	public void reloadBackupData()
	{
		foreach ( SYCharacterScript player in m_Player )
		{
			if ( !m_BackupPlayers.ContainsKey(player.m_ID) )
				continue;
			
			// 백업된 데이터로 체력과 MP를 복구한다.
			SYBackupPlayer backupData = m_BackupPlayers[player.m_ID];
			// Stored HP and MP are set directly, so damage taken after the snapshot is undone.
			player.setHP(backupData.HP);
			player.setMP(backupData.MP);
		} // end for
		
		// Clearing the snapshot together with the flag makes a second call a no-op apart from
		// updateScreen.
		m_BackupPlayers.Clear();
		
		m_IsBackupData = false;
		updateScreen();
	} // end reloadBackupData
	
	/// <summary>
	/// Returns null instead of throwing when no snapshot exists for that id.
	/// </summary>
	public SYBackupPlayer getBackupData(string character_id)
	{
		if ( !m_BackupPlayers.ContainsKey(character_id) ) return null;
		return m_BackupPlayers[character_id];
	} // end getBackupData

	public bool IsBackupData() { return m_IsBackupData; } 

	/// <summary>
	/// Entry point for normal missions; resetAll empties the character lists, so characters must be
	/// registered through addPlayer and addMonster after this call.
	/// </summary>
	public void startGame(GameUI GameLayer)
	{
		m_GameLayer = GameLayer;
		
		// m_BackupPlayers survives resetAll, so the branch below can tell a resumed run from a
		// fresh one.
		resetAll();
		
		// Reward totals carry over only when returning from a boss story.
		if( !IsBackupData() )
		{
			m_total_reward_exp = 0;
			m_total_reward_gold = 0;
			m_total_reward_item = 0;
			updateScreen();
		} // end if

		// A snapshot means the boss story scene has finished: NextStage reverses the BeforeStage
		// done in C_runNextStage and the same stage is loaded again.
		if( m_BackupPlayers.Count > 0 )
		{
			// loadStage returning false means the layer does not want the stage to start yet, so
			// runNextStage is not called.
			NextStage();
			// 불러와서, 해당 스테이지에서 보스에 대해 추가 스토리가 있으면 그 스토리로 보내고, 없으면 바로 시작해야함
			if( m_GameLayer.loadStage() ) runNextStage();
		} // end if
		else
		{
			// Fresh start: stage counter goes to 0 and runGame's default branch later calls
			// stageClear, which moves the party into stage 1.
			ResetStage();
			SYEffectManager.Instance.pushEffect(Effect_Index.Battle_MissionTitle);

			// With no monsters yet, C_stageClear skips its one second wait and stageClear2 goes
			// straight to advancing the stage.
			runGame();
		} // end else
	} // end start_game
	
	/// <summary>
	/// PVP entry: after resetAll, the five bonus flags are all set to false and the turn limit is
	/// set to 99 and shown on the PVP layer.
	/// </summary>
	public void startPvpGame(Pvp_BattleUI pvpLayer)
	{
		m_PvpLayer = pvpLayer;
		resetAll ();
		
		// PVP 추가 보상 판정 초기화.
		for ( int i=0; i<(int)ePVP_Bonus_Point.Count; ++i ) m_PVP_Bonus_Point_IsDone[(ePVP_Bonus_Point)i] = false;
		
		// PVP턴 세팅
		m_TurnCount = 99;
		// Shows the starting count before any turn has run.
		m_PvpLayer.SetTurn(m_TurnCount.ToString());
		
		runGame();
	} // end found_pvp_battle
	
	/// <summary>
	/// Tutorial UI is stored as the game layer, so every m_GameLayer call below also reaches it.
	/// </summary>
	public void startTutorialGame(TutorialUI tutorialLayer)
	{
		m_GameLayer = tutorialLayer;
		resetAll();
		runGame();
	} // end startTutorialGame

	/// <summary>
	/// Arena entry: status is forced to None so input is ignored until C_runGame sets it to Ready.
	/// </summary>
	public void startArenaBattleGame(GameUI arenaLayer)
	{
		m_GameLayer = arenaLayer;
		
		resetAll();

		// C_runGame sets Ready for arena before the first nextTurn.
		m_Status = Player_Status.None;

		runGame();
	} // end startArenaGame

	public void setGameBG(GameBG BgLayer) { m_BgLayer = BgLayer; }
	public void runGame() { StartCoroutine(C_runGame()); }
	/// <summary>
	/// Marks the battle as running, which attack, setStatus, touchMonster, touchPlayer,
	/// missionClear and missionFailed all require, then waits for the entrance before starting.
	/// </summary>
	IEnumerator C_runGame()
	{
		// Set before the first yield, so input checks pass even while the entrance delay is still
		// running.
		m_is_Running = true;

		switch( SYGameDataManager.Instance.GetMissionType() )
		{
			// PVP and arena start turns directly after m_ShowMonsterDuration plus 1.2 seconds.
			case SYGameDataManager.eMissionType.PvpMission:
				yield return new WaitForSeconds( m_ShowMonsterDuration+1.2f );
				nextTurn(null,1,true);
				break;
			case SYGameDataManager.eMissionType.ArenaBattleMission:
				yield return new WaitForSeconds( m_ShowMonsterDuration+1.2f );
				m_Status = Player_Status.Ready;
				nextTurn(null,1,true);
				break;
			// The tutorial only waits; its manager drives the following steps.
			case SYGameDataManager.eMissionType.TutorialMission:
				yield return new WaitForSeconds( m_ShowMonsterDuration+1.2f );
				break;
			default:
				// Default missions wait 1.4 seconds longer, then use stageClear to run the party
				// into the first stage.
				yield return new WaitForSeconds( m_ShowMonsterDuration+2.6f );
				stageClear();
				break;
		} // end switch
	} // end run_game
	
	// 스킬쓰는걸 검토해서 리스트를 반환해 준다.
	private ArrayList getListUseSkill(string character_id, string job_id, SYCharacterInfo characterInfo, bool IsIncludeSelf)
	{
		// Builds the usable active skills for a character: the job's skill table is keyed by
		// unlock level, and each skill whose key is at or below the current job level is included.
		// Example: job level 3 with keys 1, 3 and 5 keeps the first two. Skills whose target is
		// SELF are left out unless IsIncludeSelf is true. Returns the active skill info
		// dictionaries.
		Dictionary<string, object> characterData = characterInfo.getCharacterData(character_id);
		Dictionary<string, object> jobInfo = characterInfo.getJobInfo(characterData);
		
		// Level and keys are parsed with int.Parse, so a non-numeric value throws FormatException.
		int job_level = int.Parse(jobInfo["level"].ToString());
		
		Dictionary<string, object> jobData = SYGameInfoManager.Instance.getInfoByJobID("job_list", job_id);

		Dictionary<string, object> skillInfo = (Dictionary<string, object>)jobData["skill"];
		
		ArrayList use_skill_list = new ArrayList();
		foreach ( KeyValuePair<string, object> pairs in skillInfo )
		{
			// 레벨 체크
			if ( int.Parse(pairs.Key) > job_level ) continue;
			
			// ID로 찾기
			string skill_id = pairs.Value.ToString();
			
			// 정보만 보고 사용되는 스킬인지 판단.
			// 미니언의 경우 자기 자신에게 사용되는 스킬을 가지므로 판단 필요
			Dictionary<string, object> activeSkillInfo = SYGameInfoManager.Instance.getInfoByActiveSkillID("active_skill_list", skill_id);
			string targetType = SYDefine.convertObjectToString(activeSkillInfo, "target");
			// Self-targeted skills are dropped for the friend character, which passes false, but
			// kept for playerAttack, which passes true.
			if ( targetType.Equals("SELF") && !IsIncludeSelf ) continue;
			
			// 사용하는 스킬을 리스트에 넣어라
			use_skill_list.Add(activeSkillInfo);
		} // end foreach
		// The list may be empty when no skill is unlocked yet.
		return use_skill_list;
	}

	/// <summary>
	/// Optional delay is added on top of the entrance wait; stageNext passes 1 for boss stages.
	/// </summary>
	public void runNextStage(float delay = 0f) { StartCoroutine(C_runNextStage(delay)); }
	IEnumerator C_runNextStage(float delay)
	{
		// Waits for the monsters' entrance animation before anything acts.
		yield return new WaitForSeconds( m_ShowMonsterDuration + 0.2f + delay );

		bool isBossStory = false;
		// 다음 장에서 보스에 대한 스토리가 있으면
		if( m_GameLayer.IsBossStage() && SYStoryLogicProcess.Instance.haveStory(SYStoryLogicProcess.eStoryShowType.MeetBoss) )
		{
			// Before showing the boss story: snapshot players, step the stage counter back and
			// load the story scene; startGame later resumes from the snapshot.
			saveNowData();
			BeforeStage();
			SYLoadingManager.Instance.runLoadingScene(Layer_Index.Story);
			isBossStory = true;
		} // end if

		// Without a story the stage starts here, either with the friend's opening skill or with
		// the first turn.
		if( !isBossStory )
		{
			// 캐릭터가 들어오면서 적이 등장한다.
			m_is_Running = true;

			// A friend character, when loaded, fires one opening skill after a short wait instead
			// of the first normal turn.
			SYUserScript friendCharacter = m_GameLayer.loadFriendAlly();
			if ( friendCharacter != null )
			{
				// Half the entrance time plus 0.1 seconds, so the skill starts while the entrance
				// is still finishing.
				yield return new WaitForSeconds( m_ShowMonsterDuration / 2f + 0.1f );

				// Self-targeted skills are excluded for the friend, so its opening skill always
				// has a target on some side.
				ArrayList use_skill_list = getListUseSkill(friendCharacter.m_ID, friendCharacter.m_JOB, SYGameDataManager.Instance.FriendInfo, false);
				
				// SP가 가장 높은 것들끼리만 골라냄.
				int high_sp = 0;
				// First pass finds the highest SP cost. Example: costs 10, 25 and 25 give high_sp
				// 25.
				foreach ( Dictionary<string, object> skill_data in use_skill_list )
				{
					int use_sp = int.Parse(skill_data["use_sp"].ToString());
					if ( high_sp < use_sp ) high_sp = use_sp;
				} // end foreach
				
				// Second pass keeps every skill at that cost, here two, and one is picked at
				// random.
				List<string> high_skill_list = new List<string>();
				foreach ( Dictionary<string, object> skill_data in use_skill_list )
				{
					int use_sp = int.Parse(skill_data["use_sp"].ToString());
					if ( high_sp == use_sp )
						high_skill_list.Add(skill_data["skill_id"].ToString());
				} // end foreach

				// The chosen skill is run with an automatic target through the same path the AI
				// uses.
				runSkill_AutoTarget(friendCharacter, high_skill_list[ UnityEngine.Random.Range(0, high_skill_list.Count) ]);
			} // end if
			else
				nextTurn(null,1,true);
		} // end if
	} // end rung_nextStage
	
	/// <summary>
	/// Wrapper so callers can end a stage without waiting on the coroutine.
	/// </summary>
	public void stageClear() { StartCoroutine(C_stageClear()); }
	IEnumerator C_stageClear()
	{
		// 남은 적이 있으면 몬스터 체력 0
		bool isHaveMonster = Monsters.Count > 0;
		// Iterates a copy so the loop is unaffected if setting HP to zero leads to removeMonster
		// changing m_Monsters.
		foreach ( SYCharacterScript monster in Monsters.ToArray() )
		{
			monster.setHP(0);
		} // end foreach
		
		// 적이 남아있으면 딜레이 필요
		if ( isHaveMonster )
			yield return new WaitForSeconds( 1f );

		// Runs after the one second death delay when monsters remained, otherwise at once.
		stageClear2();
		yield break;
	} // end stageClear
	
	
	// ---------------------------------------
	// 몬스터를 전부 공격해서 죽었는가
	// ---------------------------------------
	public void stageClear2()
	{
		//---------------------------------------
		// PVP
		//---------------------------------------
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission )
		{
			// PVP win bonuses: Have_Turn when turns remain, and All_Saving when at least four
			// players are alive.
			if ( m_TurnCount > 0 ) setPVPPoint(ePVP_Bonus_Point.Have_Turn);
			// Counts only characters still in m_Player; dead ones were moved to m_Die_Player.
			if ( m_Player.Count >= 4 ) setPVPPoint(ePVP_Bonus_Point.All_Saving);
			
			// Difficult_Win uses the combined HP ratio of surviving players. Example: 30 of 800 HP
			// left is 0.0375, which is at most 0.05, so the bonus is set.
			float total_HP = 0;
			float total_maxHP = 0;
			foreach ( SYCharacterScript player in m_Player )
			{
				total_HP += player.HP;
				total_maxHP += player.MaxHP;
			}
			// If every survivor has zero MaxHP the ratio is not a number and the comparison fails,
			// so no bonus is set.
			if ( total_HP / total_maxHP <= 0.05f ) setPVPPoint(ePVP_Bonus_Point.Difficult_Win);
			
			// Auto and skip are reset before the win is flagged so the result screen runs at
			// normal speed.
			resetEND();
			m_Is_PVP_Win = true;
			
			// Dead opposing characters play their death animation again for the result.
			foreach ( SYCharacterScript character in m_Die_Monster )
				character.runDie();

			missionClear();
			return;
		} // end if stage_PVP
		
		//---------------------------------------
		// Arena
		//---------------------------------------
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.ArenaBattleMission )
		{
			// Arena ends the mission at once with no stage progression or rewards handled here.
			resetEND();
			missionClear();
			return;
		} // end if stage_PVP
		
		//---------------------------------------
		// 튜토리얼
		//---------------------------------------
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
		{
			((TutorialUI)m_GameLayer).nextStage();
			
			// Tutorial clears run the same run-back animation as normal stages, and stageNext then
			// hands control to the tutorial manager.
			m_Status = Player_Status.Next_Move;
			m_timer_move = 0;
			m_is_stage_clear_move = true;
			// Scrolling background plus each player running forms the walk to the next stage.
			m_BgLayer.run();
			
			foreach ( SYCharacterScript player in m_Player )
			{
				player.runRun();
			} // end foreach
			return;
		} // end if
		

		// Default missions: auto ends at every stage clear, and defense and petrification are
		// removed from survivors.
		resetAuto();
		// Petrification is removed because it would otherwise make checkStageClear count the
		// character as inactive in the next stage.
		foreach ( SYCharacterScript player in Players ) 
		{
			// 방어 중이었다면 풀고
			player.DefenseStop();
			// 석화 상태 제거 ( 미션이 끝낫으므로 )
			player.SkillManager.PoisonManager.removePoison(SYPoison.ePoisonKind.STONE);
		} // end foreach
		
		// Turn icons are hidden during the transition.
		m_GameLayer.showCharacterIcon(false);
		// nextStage returning false means there is no stage left, so the mission is won.
		if(!m_GameLayer.nextStage()){
			resetEND();
			missionClear();
		}else{
			// Next_Move status blocks all commands during the walk.
			m_Status = Player_Status.Next_Move;
			// Dead players come back before the next stage starts.
			revivePlayers();
			m_timer_move = 0;
			// Update takes over from here and calls stageNext after m_MoveTimer seconds.
			m_is_stage_clear_move = true;
			m_BgLayer.run();
			foreach ( SYCharacterScript player in m_Player ) 
			{
				player.runRun();
			} // end foreach
		}
	} // end stageClear
	
	/// <summary>
	/// Stops the walk, returns players to idle and loads the next stage; tutorials advance the
	/// tutorial instead.
	/// </summary>
	private void stageNext()
	{
		// Cleared first so Update stops calling this every frame.
		m_is_stage_clear_move = false;
		m_BgLayer.stop();
		foreach ( SYCharacterScript player in m_Player ) 
		{
			player.runIdle();
		} // end foreach
		
		// 튜토리얼인 경우 다음 스텝으로.
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
		{
			SYTutorialManager.Instance.next();
			return;
		} // end if

		// loadStage returning false leaves the stage unstarted, as in startGame.
		if ( m_GameLayer.loadStage() )
		{
			// Boss stages get one extra second before the first action.
			if( m_GameLayer.IsBossStage() ) runNextStage(1f);
			else runNextStage();
		} // end if
	} // end missionNext
	
	/// <summary>
	/// Runs the loss sequence once: repeated calls or calls after the battle stopped return early.
	/// </summary>
	private void missionFailed()
	{
		// m_is_Running becomes false so attack and input calls stop after the loss.
		if ( m_Status == Player_Status.Mission_Failed ) return;
		// Also blocks a loss from being reported after a win was already recorded.
		if ( !m_is_Running ) return;
		m_is_Running = false;

		m_Status = Player_Status.Mission_Failed;
		StartCoroutine(C_missionFailed());
	}
	IEnumerator C_missionFailed()
	{
		// Only user-type characters on the opposing side play the win animation, which covers PVP
		// opponents.
		foreach ( SYCharacterScript player in m_Monsters )
		{
			if ( player.CharacterType != Character_Type.User ) continue;
			player.runWin();
		} // end foreach
		
		// One second of win animation before the result.
		yield return new WaitForSeconds( 1f );

		// PVP의 경우 팝업 넣기로...
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission )
			SYGameDataManager.Instance.requestPvpEnd(-1);
		else
		{
			SYEffectManager.Instance.pushEffect(Effect_Index.Battle_Lose);
		} // end else
		
		// Main menu music returns for every mission kind.
		SoundManager.Instance.PlayBgm (SoundManager.SoundBGM.Main);
	} // end C_missionFailed
	
	// --------------------
	// 미션 성공
	// --------------------
	private void missionClear()
	{
		// Mirrors missionFailed: one run only, and the battle stops accepting input.
		if ( m_Status == Player_Status.Mission_Clear ) return;
		if ( !m_is_Running ) return;
		m_is_Running = false;

		m_Status = Player_Status.Mission_Clear;
		StartCoroutine(C_missionClear());
	}
	IEnumerator C_missionClear()
	{
		// 캐릭터들이 승리 모션을 하게 한다.
		foreach ( SYCharacterScript player in m_Player )
		{
			if ( player.CharacterType != Character_Type.User ) continue;
			player.runWin();
		} // end foreach
		
		yield return new WaitForSeconds( 1f );

		// PVP의 경우 팝업 넣기로...
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission )
		{
			SYGameDataManager.Instance.requestPvpEnd(1);
		}
		else if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.ArenaBattleMission )
		{
			// In arena, only the room master writes team_flag as a SmartFox room variable, then
			// every client returns to the arena main layer.
			if ( SYArenaLogicProcess.Instance.IsMaster )
			{
				List<RoomVariable> roomVars = new List<RoomVariable>();
				// The value is this client's team, read from the arena process.
				roomVars.Add(new SFSRoomVariable("team_flag", SYArenaLogicProcess.Instance.MyTeam));
				SYSmartFoxManager.Instance.SFS.Send(new SetRoomVariablesRequest(roomVars));
			}
			// The layer switch happens on each client, master or not.
			SYSceneManager.Instance.replaceLayer( Layer_Index.ArenaMain );
		}
		else
		{
			// Normal missions disable commands and the pause button before the clear is reported
			// to the data manager.
			updateDisableButton(true);
			
			m_GameLayer.showPauseButton(false);
			// Reward handling beyond the totals kept here happens in the data manager.
			SYGameDataManager.Instance.clearMission();
		} // end else
		
		SoundManager.Instance.PlayBgm (SoundManager.SoundBGM.Main);
	} // end missionClear
	
	/// <summary>
	/// Decides a PVP match that ran out of turns by comparing HP ratios; ties count as a loss.
	/// Example: allies at 300 of 1000 (0.3) against enemies at 250 of 1000 (0.25) calls stageClear.
	/// </summary>
	private void turnOver()
	{
		//--------------------------
		// 현재 체력 비율을 구한다.
		//--------------------------
		int total_ally_hp = 0;
		int total_enemy_hp = 0;
		
		foreach ( SYCharacterScript player in m_Player )
		{
			total_ally_hp += player.HP;
		} // end foreach
		foreach ( SYCharacterScript player in m_Monsters )
		{
			total_enemy_hp += player.HP;
		} // end foreach
		
		// Totals of MaxHP come from the PVP layer, not from the surviving characters, so dead
		// characters lower the ratio.
		float ally_hp_percent = ((float)total_ally_hp / (float)m_PvpLayer.TotalMaxHP_Ally);
		float enemy_hp_pervent = ((float)total_enemy_hp / (float)m_PvpLayer.TotalMaxHP_Enemy);
		
		//--------------------------
		// 비교를 해서 승리, 패배를 판단한다
		//--------------------------
		if ( ally_hp_percent > enemy_hp_pervent )
		{
			// A win by HP goes through stageClear, which zeroes any remaining monsters first.
			stageClear();
		}
		else
		{
			gameOver();
		} // end else
	} // end turnOver
	
	/// <summary>
	/// Handles a lost battle: PVP goes through missionFailed, arena returns with no action, and
	/// other missions only show the loss effect.
	/// </summary>
	private void gameOver()
	{
		resetEND();
		
		// m_Is_PVP_Win is cleared before missionFailed, and dead players replay their death
		// animation.
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission )
		{
			m_Is_PVP_Win = false;

			foreach ( SYCharacterScript character in m_Die_Player )
				character.runDie();

			missionFailed();
			return;
		}
		else if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.ArenaBattleMission )
		{
			// Arena loss is left to whatever drives the arena flow.
			return;
		} // end if
		else
		{
			// Non-PVP losses only show the effect; m_is_Running is not cleared here.
			SYEffectManager.Instance.pushEffect(Effect_Index.Battle_Lose);
		} // end else
	} // end gameOver
	
	// ---------------------------------------
	// 플레이어들 전부 부활
	// ---------------------------------------
	public void revivePlayers()
	{
		// Only players still flagged dead are revived and re-added; the whole dead list is emptied
		// either way.
		foreach ( SYCharacterScript player in m_Die_Player )
		{
			// Players revived earlier by other means are skipped so they are not added twice.
			if ( !player.IsDie ) continue;
			
			player.revive();
			addPlayer(player);
		}
		// After this, m_Die_Player is empty, so item and recovery targeting find no dead players.
		m_Die_Player.Clear();
	} // end revivePlayers

	// 캐릭터들 전부 HP MP 최대로
	public void fillPlayer()
	{
		// Restores each live player to full HP and MP and strips defense, buffs, debuffs, poisons
		// and sub-buffs.
		foreach ( SYCharacterScript player in m_Player )
		{
			player.setHP(player.MaxHP);
			player.setMP(player.MaxMP);

			player.DefenseStop();
			// All four status managers are emptied, so nothing carries over from earlier fights.
			player.SkillManager.BuffManager.removeAllBuff();
			player.SkillManager.DeBuffManager.removeAllBuff();
			player.SkillManager.PoisonManager.removeAllPoison();
			player.SkillManager.SubBuffManager.removeAllSubBuff();
		} // end foreach
	} // end recoverPlayers

	
	// ---------------------------------------
	// 플레이어를 부활시킨다.
	// 캐릭터를 인자로 받아서 부활시킴.
	// ---------------------------------------
	public void reviveCharacter(SYCharacterScript character)
	{
		// Finds the character in its side's dead list by Equals, revives it if still dead, and
		// always removes it from the dead list.
		if ( !character.IsEnemy )
		{
			foreach ( SYCharacterScript player in m_Die_Player )
			{
				// Matching uses Equals, so the reference passed in must be the same character
				// object stored when it died.
				if ( player.Equals(character) )
				{
					if ( player.IsDie )
					{
						player.revive();
						addPlayer(player);
					}
					// Removal happens before the break, so changing the list during the foreach
					// does not throw.
					m_Die_Player.Remove(player);
					break;
				} // end if
			}
		} // end if
		else
		{
			// Monsters follow the same steps, but are also re-attached to the character layer.
			foreach ( SYCharacterScript monster in m_Die_Monster )
			{
				if ( monster.Equals(character) )
				{
					
					if ( monster.IsDie )
					{
						monster.revive();
						// Dead monsters may have been detached from the scene, so the object is
						// added back to the character layer before it is listed.
						SYSceneManager.Instance.m_CharacterLayer.addChildObject(monster.gameObject);
						addMonster(monster);
					}
					// Breaking right after Remove keeps the foreach from continuing over a changed
					// list.
					m_Die_Monster.Remove(monster);
					break;
				} // end if
			}
		} // end else
	} // end revivePlayer
	
	// ---------------------------------------
	// 위치로 찾아서 캐릭터를 반환한다.
	// ---------------------------------------
	public SYCharacterScript findCharacter(bool is_enemy, int x, int y, bool isDie = false)
	{
		// Dead characters are matched only at their anchor position.
		if ( isDie )
		{
			if ( is_enemy ) return findDieMonster(x, y);
			return findDiePlayer(x, y);
		} // end if
		
		// Living enemies go through the size grid, so a large monster is found from any cell it
		// covers.
		if ( is_enemy ) return findMonsterSize(x, y);
		return findPlayer(x, y);
	}
	
	/// <summary>
	/// Returns a new list each call, so callers can remove entries without changing the battle
	/// lists.
	/// </summary>
	public List<SYCharacterScript> getAllCharacters(bool is_enemy, bool isDie = false)
	{
		List<SYCharacterScript> characters = new List<SYCharacterScript>();
		if ( isDie )
		{
			if ( is_enemy ) characters.AddRange(m_Die_Monster);
			else characters.AddRange(m_Die_Player);
		} // end if
		else
		{
			// Copies of the live lists, same as the dead-list branch.
			if ( is_enemy ) characters.AddRange(Monsters.ToArray());
			else characters.AddRange(Players.ToArray());
		}

		return characters;
	} // end getAllCharacters
	
	/// <summary>
	/// Finds the live player at a cell; a player still listed but flagged dead returns null.
	/// </summary>
	public SYCharacterScript findPlayer(int x, int y)
	{
		foreach ( SYCharacterScript player in m_Player )
		{
			if ( player.PosX == x && player.PosY == y )
			{
				// Returns null at once instead of looking for another player at the same cell.
				if ( player.IsDie ) return null;
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Multiplies the Chance of every active passive of the given type across one side, dead
	/// characters included.
	/// </summary>
	public float findPassiveValue( bool isEnemy, eSYPassiveSkill_Type pType, int pValue = 0 )
	{
		// Starting at 1 means no matching passive yields a neutral multiplier. Example: passives
		// with 1.2 and 1.1 give 1.32.
		float value = 1f;
		List<SYCharacterScript> targets = new List<SYCharacterScript>();
		if ( isEnemy )
		{
			// Dead characters count too, so their passives still apply.
			targets.AddRange(m_Monsters.ToArray());
			targets.AddRange(m_Die_Monster.ToArray());
		}
		else
		{
			targets.AddRange(m_Player.ToArray());
			targets.AddRange(m_Die_Player.ToArray());
		} // end else
		
		foreach ( SYCharacterScript target in targets )
		{
			List<SYPassiveSkillItem> list = target.PassiveInfo.getActivePassiveList( pType, pValue );
			if ( list.Count == 0 ) continue;
			else
			{
				// 찾아서 곱한다
				foreach ( SYPassiveSkillItem skill in list )
				{
					// Values are multiplied, not added, so two chances of 0.5 give 0.25.
					value *= skill.Chance;
				} // end foreach
			} // end else
		}
		
		return value;
	} // end findPassiveValue
	
	/// <summary>
	/// Dead players are matched at their stored position without checking IsDie.
	/// </summary>
	public SYCharacterScript findDiePlayer(int x, int y)
	{
		foreach ( SYCharacterScript player in m_Die_Player )
		{
			if ( player.PosX == x && player.PosY == y )
				return player;
		}
		return null;
	}
	
	/// <summary>
	/// Anchor-only lookup: a large monster is found only at its own PosX and PosY, which gives it
	/// one turn slot in refreshTurnCharacter.
	/// </summary>
	public SYCharacterScript findMonster(int x, int y)
	{
		foreach ( SYCharacterScript monster in m_Monsters )
		{
			if ( monster.PosX == x && monster.PosY == y )
			{
				// Like findPlayer, a listed monster flagged dead hides the cell.
				if ( monster.IsDie ) return null;
				return monster;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Matches dead monsters at their anchor position only.
	/// </summary>
	public SYCharacterScript findDieMonster(int x, int y)
	{
		foreach ( SYCharacterScript monster in m_Die_Monster )
		{
			if ( monster.PosX == x && monster.PosY == y )
				return monster;
		}
		return null;
	}

	/// <summary>
	/// Rebuilds the 4x3 occupancy grid from every live enemy-side character and its CharacterSize.
	/// </summary>
	private void setMonsterSizeArray()
	{
		// The grid is cleared first so cells freed by deaths or moves read as empty.
		for ( int i=0; i<4; ++i ) for ( int j=0; j<3; ++j ) characterPos[i, j] = null;

		// Later monsters overwrite earlier ones where squares overlap.
		for ( int i=0; i<m_Monsters.Count; ++i )
		{
			SYCharacterScript monster = m_Monsters[i];
			int targetPx = monster.PosX;
			int targetPy = monster.PosY;
			
			//캐릭터의 사이즈만큼 확인하고 아니면 continue한다
			for (int xcount = 0; xcount < monster.CharacterSize; xcount++)
			{
				// Cells beyond the grid are clipped. Example: a size 2 monster at (3, 2) fills
				// only (3, 2); at (2, 1) it fills (2,1), (3,1), (2,2) and (3,2).
				if((targetPx + xcount) >= 4){
					continue;
				} // end if
				for (int ycount = 0; ycount < monster.CharacterSize; ycount++)
				{
					if ((targetPy + ycount) >= 3){
						continue;
					} // end if
					
					// Every cell of the square points to the same monster object.
					characterPos[targetPx + xcount, targetPy + ycount] = monster;
				} // end for
			} // end for
		} // end for
	} // end setMonsterSizeArray

	/// <summary>
	/// Finds the enemy covering a cell, rebuilding the grid on each call so it always matches the
	/// current monster list.
	/// </summary>
	public SYCharacterScript findMonsterSize(int px, int py)
	{
		// Out-of-range cells return null before the rebuild, which lets callers scan past the edge
		// safely.
		if ( px >= 4 || py >= 3 || px < 0 || py < 0) return null;
		// Rebuilding here costs a full pass over m_Monsters per lookup.
		setMonsterSizeArray();
		return characterPos[px, py];
	} // end findMonsterSize		

	/// <summary>
	/// Picks a random anchor where a size x size square fits inside the grid and every covered cell
	/// is empty; returns null if there is none.
	/// </summary>
	public SYTurnObject findEmptyMonster(int size)
	{
		// Grid rebuilt first so the check sees current positions.
		setMonsterSizeArray();
		
		List<SYTurnObject> ativeArray = new List<SYTurnObject>();
		
		for ( int i=0; i<4; ++i )
		{
			for ( int j=0; j<3; ++j )
			{
				bool isTrue = true;
				
				//캐릭터의 사이즈만큼 확인하고 아니면 continue한다
				for (int xcount = 0; xcount < size; xcount++)
				{
					// Squares crossing the edge are rejected. Example: size 2 allows anchors with
					// i up to 2 and j up to 1, six in all.
					if((i + xcount) >= 4){
						isTrue = false;
					} // end if
					if(!isTrue){
						break;
					} // end if
					for (int ycount = 0; ycount < size; ycount++)
					{
						if ((j + ycount) >= 3){
							isTrue = false;
						} // end if
						if(!isTrue){
							break;
						} // end if
						
						// One occupied cell rejects the whole anchor.
						if ( characterPos[i + xcount, j + ycount] != null )
						{
							isTrue = false;
							break;
						} // end if
					} // end for
				} // end for
				
				// A size of 0 or less runs no checks, so every cell becomes a candidate.
				if ( isTrue )
					ativeArray.Add(new SYTurnObject(Character_Type.Monster, i, j));
			} // end for
		} // end for
		// Each valid anchor has the same chance of being chosen.
		if ( ativeArray.Count == 0 ) return null;
		return ativeArray[UnityEngine.Random.Range(0, ativeArray.Count)];
	} // end findEmptyMonster	

	/// <summary>
	/// Picks a random free cell on the 3x3 player grid, or null when all nine are taken.
	/// </summary>
	public SYCharacterPlace findEmptyPlayer()
	{
		List<SYCharacterPlace> ativeArray = new List<SYCharacterPlace>();
		for ( int i=0; i<3; ++i )
		{
			for ( int j=0; j<3; ++j )
			{
				// Cells holding a listed player flagged dead count as free, since findPlayer
				// returns null for them.
				if ( findPlayer(i, j) == null )
					ativeArray.Add(new SYCharacterPlace(i, j));
			} // end for
		} // end for
		if ( ativeArray.Count == 0 ) return null;
		return ativeArray[UnityEngine.Random.Range(0, ativeArray.Count)];
	} // end findEmptyPlayer

	// 해당 위치에 죽은 플레이어가 있는지 판단
	public bool checkDiePlayer(int x, int y)
	{
		// Returns true only for a dead player at that cell still flagged dead; touchMoveUser uses
		// it to block moving onto that cell.
		foreach ( SYCharacterScript player in m_Die_Player )
		{
			if ( player.PosX == x && player.PosY == y )
			{
				// The first dead player at the cell decides the result.
				if ( player.IsDie ) return true;
				return false;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Empties the queue and drops entries from the front until a player-side character leads, so
	/// the next turn belongs to the player.
	/// </summary>
	public void resetTurnFirstAlly()
	{
		// Without players, the loop would never find one, so it returns early.
		if ( Players.Count == 0 ) return;
		m_turn_list.Clear(); // 턴 deque 초기화
		SYCharacterScript character;
		// Each getTurnCharacter call refills the queue, so removing the front does not leave it
		// empty while characters exist.
		while ( true )
		{
			character = getTurnCharacter();
			if ( !character.IsEnemy ) break;
			// Removing the front character lets the refill continue with the next scan.
			m_turn_list.RemoveAt(0);
		} // end while
	} // end resetTurnFirstAlly
	
	/// <summary>
	/// Pushes a character to the front without touching the rest, giving it the very next turn.
	/// </summary>
	public void addTurnFirst(SYCharacterScript character)
	{
		m_turn_list.Insert(0, character);
	}
	
	/// <summary>
	/// Replaces the queue with a copy of the given list and redraws the turn icons.
	/// </summary>
	public void setTurnList(List<SYCharacterScript> turn_list)
	{
		m_turn_list.Clear();
		m_turn_list.AddRange(turn_list.ToArray ());
		
		updateScreen();
	} // end setTurnList
	
	public List<SYCharacterScript> getTurnList()
	{
		return m_turn_list;
	} // end getTurnList
	
	/// <summary>
	/// Returns a new queue: a copy of the current one with removeTurnCount entries dropped from the
	/// front, refilled by scanning m_player_turnlist until it holds at least six.
	/// </summary>
	public List<SYCharacterScript> refreshTurnCharacter(int removeTurnCount = 1)
	{
		List<SYCharacterScript> turn_list = new List<SYCharacterScript>();
		// Works on a copy, so m_turn_list itself changes only when callers assign the result.
		turn_list.AddRange(m_turn_list.ToArray());

		// Removing more entries than exist simply empties the copy.
		for ( int i=0; i<removeTurnCount; ++i )
		{
			if ( turn_list.Count > 0 )
				turn_list.RemoveAt(0);
		} // end for

		// A full scan pass is appended each time, so the result can exceed six. Example: five
		// entries plus a pass yielding three gives eight.
		while ( turn_list.Count < 6 )
		{
			// Stops when both sides are empty; with characters present, the loop keeps scanning
			// until updateTick lets enough of them in.
			if ( m_Player.Count == 0 && m_Monsters.Count == 0 ) break;
			// updateTick is called for each character found in each pass, so repeated refreshes
			// advance whatever state it keeps.
			foreach ( SYTurnObject turn in m_player_turnlist )
			{
				SYCharacterScript character = null;
				if ( turn.Type == Character_Type.User)
					character = findPlayer(turn.PosX, turn.PosY);
				else
					character = findMonster(turn.PosX, turn.PosY);
				
				// 캐릭터가 없으면 넘어가고 아니라면 
				if ( character && character.updateTick() )
				{
					// A character can appear more than once in the queue when updateTick returns
					// true in more than one pass.
					turn_list.Add(character);
				}
			}
		} // end while
		return turn_list;
	}
	
	/// <summary>
	/// Returns the front of the turn queue after refilling it, or null when nothing can act;
	/// tutorials take the current character from the tutorial manager instead.
	/// </summary>
	public SYCharacterScript getTurnCharacter()
	{
		// 튜토리얼
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
		{
			// Tutorial turns skip the queue entirely.
			return SYTutorialManager.Instance.NowPlayer;
		} // end if
			
		// Passing 0 only refills; the front is kept, so repeated calls return the same character
		// until nextTurn removes it.
		m_turn_list = refreshTurnCharacter( 0 );
		if ( m_turn_list.Count > 0 )
		{
			return m_turn_list[0];
		}
		return null;
	} // end get_turn_character
	
	/// <summary>
	/// Returns true when the battle ends now and has already called turnOver, gameOver or
	/// stageClear.
	/// </summary>
	private bool checkStageClear()
	{
		// PVP checks its turn limit before counting survivors.
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission )
		{
			if ( m_TurnCount<=0 )
			{
				turnOver();
				return true;
			}
		} // end if
		
		// Petrified characters are not counted, so a side made only of stoned characters is
		// treated as defeated.
		int ally_active = 0;
		int enemy_active = 0;
		
		foreach ( SYCharacterScript player in m_Player )
		{
			// Example: three players all stoned gives 0 active, and gameOver runs though all three
			// are alive.
			if ( !player.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE) )
				ally_active++;
		} // end foreach
		foreach ( SYCharacterScript player in m_Monsters )
		{
			if ( !player.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE) )
				enemy_active++;
		} // end foreach
		
		// The player side is checked first, so if both sides have no active characters the result
		// is a loss.
		if ( ally_active == 0 )
		{
			gameOver();
			return true;
		}
		// Enemy side with no active characters ends the stage as a win.
		if ( enemy_active == 0 )
		{
			stageClear();
			return true;
		}
		return false;
	} // end checkStageClear
	
	/// <summary>
	/// Starts the next turn after a wait; the wait shrinks when game speed is above 1, for example
	/// 1 second at speed 2 becomes 0.5.
	/// </summary>
	public void nextTurnDelay(SYCharacterScript before_character, float t = 1f, bool checkBeforeAction = true)
	{
		m_Status = Player_Status.NextTurn_Delay;
		// Speeds below 1 leave the wait unchanged.
		if ( GameSpeed > 1f ) t /= GameSpeed;
		StartCoroutine(C_nextTurnDelay(before_character, t, checkBeforeAction));
	} // end nextTurnDelay
	
	/// <summary>
	/// Status stays NextTurn_Delay until nextTurn runs.
	/// </summary>
	IEnumerator C_nextTurnDelay(SYCharacterScript before_character, float t, bool checkBeforeAction)
	{
		// 넘기기 버튼이 눌러졌을 경우 딜레이 없이 넘어가도록..
		if ( !IsSkip() )
			yield return new WaitForSeconds(t);
		
		// Always removes exactly one entry from the queue front.
		nextTurn(before_character, 1, checkBeforeAction);
	} // end C_nextTurnDelay
	
	/// <summary>
	/// Ends the previous character's turn and prepares the next one. The turn character is found
	/// before the queue is advanced, then both are handed to SYActionManager.
	/// </summary>
	public void nextTurn(SYCharacterScript before_character, int removeTurnCount = 1, bool checkBeforeAction = true )
	{
		// When a double-attack chain ran, the end-of-turn work below applies to the attacker who
		// started it, not to the last follow-up attacker.
		if ( m_double_attack_character != null )
		{
			before_character = m_double_attack_character;
			m_double_attack_character = null;
		} // end if
		
		// 이전 턴의 턴 종료시 실행해야할 내용
		if ( before_character )
		{
			//-------------------------------------
			// 흡영보서를 얻은 상태에서 방어버프가 걸렸으면 원래대로 돌림.
			//-------------------------------------
			if ( before_character.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.P_ATTACK_AND_GUARD) != null ) before_character.DefenseStart();
			
			// 친구 캐릭터는 턴이 끝나면 제거한다.
			if ( before_character.CharacterType == Character_Type.User )
			{
				// Friend characters on the player side are removed after their single turn.
				SYUserScript friend = (SYUserScript)before_character;
				if ( friend.IsFriend )
					StartCoroutine(C_removeFriend(friend));
			}
			// Counterattacks do not advance skill durations, so a counter does not cost an extra
			// tick.
			if ( !before_character.Is_CounterAttack )
				before_character.SkillManager.updateSkill();
		} // end if

		// 현재 턴인 캐릭터를 기다리는 행동이 있는지 판단
		SYCharacterScript turn_character = getTurnCharacter();
		// If a queued action waits for this character, it is played and the turn flow stops here
		// until that action calls back.
		if ( checkBeforeAction && SYActionManager.Instance.play(turn_character, true) ) return;
		
		// Ready is set before the queue is advanced, so the turn is marked as ready before the
		// next character acts.
		m_Status = Player_Status.Ready;
		
		// 다음 행동을 제일 앞에 지우고 리턴
		List<SYCharacterScript> next_turn_characters = refreshTurnCharacter(removeTurnCount);

		// 행동 설정하기
		SYActionManager.Instance.setNextTurn(turn_character, next_turn_characters);
		// The NextTurn action carries on with the refreshed queue.
		SYActionManager.Instance.play(SYActionManager.eActionType.NextTurn, false);
	} // end nextTurn
	
	/// <summary>
	/// Takes over the queue prepared by nextTurn and starts the front character's turn, passing it
	/// on when it cannot act.
	/// </summary>
	public void actionNextTurn(List<SYCharacterScript> turn_list)
	{
		m_turn_list.Clear();
		m_turn_list.AddRange(turn_list.ToArray());
		// Message index 0 is used here to clear the message line.
		setMessage(0, 0f);
		
		// 튜토리얼
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
		{
			// 다음 튜토리얼 단계로.
			SYTutorialManager.Instance.next();
			return;
		} // end if

		// Forgets the previous turn's skill so no stale data reaches runSkill_Position.
		m_SkillInfo = null;

		m_Status = Player_Status.Ready;
		
		hideSelectBox_AllPlayer();
		hideSelectBox_AllMonster();
		
		// 턴 표시
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission )
		{
			// Each PVP turn uses one count, checked by checkStageClear below. Example: at 1, it
			// drops to 0 and turnOver decides the match.
			m_TurnCount--;
		} // end if
		
		// Skip mode also counts down once per turn.
		nextSkip();
		SYCharacterScript turn_character = getTurnCharacter();
		// A null character means both sides are empty; nothing more happens.
		if ( turn_character == null )
		{
			return;
		} // end if
		// A dead character at the front is passed over at once.
		if ( turn_character.IsDie )
			nextTurn(null,1,true); // 턴에 멈춰있는 애는 계속 넘기고 정지하지 않음
		else
		{

			// 현재 턴 캐릭터가 아래에 해당될 경우 턴을 넘김
			if ( !checkStageClear() )
			{
				// Screen refresh happens only when the battle continues.
				updateScreen();

				// 캐릭터가 공격모션을 수행했을 경우 방어를 푼다
				turn_character.DefenseStop();

				// 기절, 정지 상태일 경우 턴이 넘어감
				// SubBuff. 마비
				if ( turn_character.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.M_SEAL_TURN) != null )
				{
					// Turn seal passes the turn without recovery.
					nextTurn(turn_character,1,true);
					return;
				} // end if

				// 석화 또는 수면일 경우 턴이 넘어감
				if ( turn_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE) || 
				     turn_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SLEEP) )
				{
					// Stone and sleep also pass the turn before any recovery is applied.
					nextTurn(turn_character,1,true);
					return;
				} // end if

				// 회복처리
				if ( turn_character.HP_Recovery > 0 ) turn_character.addHP(turn_character.HP_Recovery);
				// Per-turn recovery applies only when the rate is positive.
				if ( turn_character.SP_Recovery > 0 ) turn_character.addMP(turn_character.SP_Recovery);
				
				// SubBuff. 턴 시작시 회복
				SYSubBuff turnHeal = turn_character.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.M_TURN_HEAL);
				// Turn heal scales with the caster's MND. Example: Value 100 and MND 599 give 100
				// * 2 = 200; MND 0 gives 100.
				if ( turnHeal != null )
				{
					// The cast to int truncates, so 100 * 1.5 gives 150 but fractions are dropped.
					int heal_value = (int)(turnHeal.Value * (1f + (turnHeal.Target_from.Status.MND / 599f)));
					turn_character.runHeal(turnHeal.Target_from, heal_value, SYSkillManager.eSkillType.SUB, null);
				} // end if
				
				
				// Queued actions for this character take priority over normal action.
				if ( SYActionManager.Instance.play(turn_character, true) ) return;     // 액션이 존재 할 경우 액션을 실행한다 
				// A second check handles ordinary queued moves.
				if ( SYActionManager.Instance.play(turn_character, false) ) return;    // 일반 이동 여부 검토함
				
				// Panic: the character either loses the turn or attacks its own side.
				if ( turn_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.PANIC) )
				{
					int ally_active = 0;
					
					if ( turn_character.IsEnemy )
					{
						foreach ( SYCharacterScript player in m_Monsters )
						{
							if ( !player.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE) )
								ally_active++;
						} // end foreach
					} // end if
					else
					{
						foreach ( SYCharacterScript player in m_Player )
						{
							if ( !player.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE) )
								ally_active++;
						} // end foreach
					} // end else
					
					// Half the time, or whenever one or fewer non-stoned characters remain on its
					// side, the turn passes; otherwise it attacks an ally.
					if ( UnityEngine.Random.Range(0, 100) >= 50 || ally_active <= 1 )
					{
						nextTurn(turn_character,1,true);
						return;
					}
					else
					{
						// The cross call is deliberate: monsterAttack on a user-type character and
						// playerAttack on a monster-type character both pick a target from the
						// character's own side.
						if ( turn_character.CharacterType == Character_Type.User )
							monsterAttack(turn_character);
						else
							playerAttack(turn_character);
						return;
					} // end else
				} // end if
				
				// 유저 캐릭터인가
				if ( turn_character.CharacterType == Character_Type.User )
				{
					// BG를 어둡게 만든다
					showDarkScreen(turn_character);

					// Auto mode acts first; otherwise the character's own auto flag; otherwise the
					// command buttons are enabled for the player.
					if ( nextAuto(turn_character) ) {}
					// Auto 상태이면 스스로 전투
					else if ( turn_character.Is_auto )
					{
						// Buttons stay disabled while an automatic action plays.
						updateDisableButton(true);
						playerAttack(turn_character);
					}
					// Manual 모드라면 버튼을 활성화
					else
						updateDisableButton(false);
				} // end if
				else {
					monsterAttack(turn_character);
				} // end else
				
			} // end if checkStageClear
		} // end else if ( turn_character.IsDie )
	} // end actionNextTurn
	
	/// <summary>
	/// Clears the friend info, fades the friend out, and destroys it after the fade plus 0.1
	/// seconds.
	/// </summary>
	private IEnumerator C_removeFriend(SYUserScript character)
	{
		// Friend info is cleared first, so the same friend is not loaded again.
		SYGameDataManager.Instance.resetFriendInfo();
		character.hideAction(Instance.m_ShowMonsterDuration, true);
		yield return new WaitForSeconds( Instance.m_ShowMonsterDuration + 0.1f );
		// DestroyImmediate removes the object within the frame instead of at the end of it.
		DestroyImmediate( character.gameObject );
	} // end C_removeFriend
	
	/// <summary>
	/// Randomly picks one skill whose basic_type equals the given type, or with IsIgnore one whose
	/// type differs; returns null if none qualifies.
	/// </summary>
	private Dictionary<string, object> findUseSkill(ArrayList use_skill_list, string find_basic_type, bool IsIgnore)
	{
		ArrayList ativeArray = new ArrayList();
		foreach ( Dictionary<string, object> skill_data in use_skill_list )
		{
			string basic_type = SYDefine.convertObjectToString(skill_data, "basic_type");
			// IsIgnore flips the filter, which callers use to try the other kind of skill next.
			if ( IsIgnore )
			{
				if ( !basic_type.Equals(find_basic_type) ) ativeArray.Add(skill_data);
			} // end if
			else
			{
				if ( basic_type.Equals(find_basic_type) ) ativeArray.Add(skill_data);
			} // end else
		} // end foreach
		
		// Null tells callers to fall back to another type or a normal attack.
		if ( ativeArray.Count == 0 ) return null;
		return (Dictionary<string, object>)ativeArray[ UnityEngine.Random.Range(0, ativeArray.Count) ];
	} // end find_userskill

	/// <summary>
	/// Automatic action for player-side AI: monster-type characters attack their own side, other
	/// characters sometimes pick a skill by job type and otherwise attack the other side.
	/// </summary>
	public void playerAttack(SYCharacterScript turn_character, bool useSkill = true)
	{
		// A finished battle stops the action before anything is queued.
		if ( checkStageClear() ) return;
		
		// Monster-type characters here follow panic rules: enemies attack the enemy side and
		// allies attack the player side.
		if ( turn_character.CharacterType == Character_Type.Monster )
		{
			if ( turn_character.IsEnemy ) attack( turn_character, findRandomTarget_Enemy(turn_character) );
			else attack( turn_character, findRandomTarget_Ally(turn_character) );
		}
		else
		{
			// Null means no skill was chosen and a normal attack follows.
			Dictionary<string, object> find_data = null;

			// 75 이상의 확률이면 스킬을 사용함.
			if ( UnityEngine.Random.Range(0,100) >= 75 && useSkill && !turn_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SILENCE) )
			{
				// Skill use chance is 25%: Range(0,100) returns 0 to 99 and only 75 or more
				// passes; silenced characters never try.
				ArrayList use_skill_list = getListUseSkill(turn_character.m_ID, turn_character.m_JOB, turn_character.CharacterInfo, true);
				
				// 캐릭터가 지불할 SP가 부족하면 리스트에서 제외.
				SYCharacterScript target_character = null;
				// Iterates a copy so skills can be removed from the list inside the loop.
				foreach ( Dictionary<string, object> skill_data in use_skill_list.ToArray() )
				{
					int use_sp = int.Parse(skill_data["use_sp"].ToString());
					// Skills costing more SP than the character has are dropped.
					if ( turn_character.MP < use_sp ) { use_skill_list.Remove(skill_data); continue; }

					// 타겟 검사해서 대상이 없으면 리스트에서 제외.
					if ( !checkSkill_Possible(turn_character, skill_data, ref target_character) )
						use_skill_list.Remove(skill_data);
				} // end foreach

				// 캐릭터의 타입을 통해 각 형태의 공격을 하도록한다.
				Dictionary<string, object> jobData = SYGameInfoManager.Instance.getInfoByJobID("job_list", turn_character.m_JOB);
				// Job type chooses which basic_type to prefer.
				string job_type = SYDefine.convertObjectToString(jobData, "type");
				switch ( job_type )
				{
					case "SWORDMAN":// 검사
					case "THIEF":	// 도적
					case "ARCHER":	// 궁수
						// Physical jobs pick a damage skill 85% of the time and another kind 15%
						// of the time, each falling back to the other choice if none exists.
						if ( UnityEngine.Random.Range(0,100) < 85 )
						{
							find_data = findUseSkill(use_skill_list, "P_DAMAGE", false);
							if ( find_data == null ) find_data = findUseSkill(use_skill_list, "P_DAMAGE", true);
						}
						else
						{
							find_data = findUseSkill(use_skill_list, "P_DAMAGE", true);
							if ( find_data == null ) find_data = findUseSkill(use_skill_list, "P_DAMAGE", false);
						} // end else
						break;
					case "MAGICIAN":// 마법사
						// Magicians use the same 85 to 15 split with magic damage.
						if ( UnityEngine.Random.Range(0,100) < 85 )
						{
							find_data = findUseSkill(use_skill_list, "M_DAMAGE", false);
							if ( find_data == null ) find_data = findUseSkill(use_skill_list, "M_DAMAGE", true);
						} // end if
						else
						{
							find_data = findUseSkill(use_skill_list, "M_DAMAGE", true);
							if ( find_data == null ) find_data = findUseSkill(use_skill_list, "M_DAMAGE", false);
						} // end else
						break;
					// Clerics try revive, then cure, then heal, returning as soon as one succeeds,
					// and finally choose a magic damage skill.
					case "CLERIC":// 성직자
						// 회복
						find_data = findUseSkill(use_skill_list, "M_RECOVERY", false);
						if ( find_data != null )
						{
							string skill_id = SYDefine.convertObjectToString(find_data, "skill_id");
							// If auto-targeting fails, the next priority is tried.
							if ( runSkill_AutoTarget(turn_character, skill_id) ) return;
						} // end if
						
						// 디버프 해제
						find_data = findUseSkill(use_skill_list, "M_UNPOISON", false);
						if ( find_data != null )
						{
							string skill_id = SYDefine.convertObjectToString(find_data, "skill_id");
							if ( runSkill_AutoTarget(turn_character, skill_id) ) return;
						} // end if
						
						// 치유
						find_data = findUseSkill(use_skill_list, "M_HEAL", false);
						if ( find_data != null )
						{
							string skill_id = SYDefine.convertObjectToString(find_data, "skill_id");
							if ( runSkill_AutoTarget(turn_character, skill_id) ) return;
						} // end if
						
						// 마법공격
						find_data = findUseSkill(use_skill_list, "M_DAMAGE", false);
						// This last choice still has to pass runSkill_AutoTarget below.
						break;
				} // end switch
			} // end if
			
			// 실행 할 수 있는 스킬이 있으면? 실행한다.
			if ( find_data != null )
			{
				// A skill that cannot find a target falls back to a normal attack.
				string skill_id = SYDefine.convertObjectToString(find_data, "skill_id");
				// 타겟 흐름이 실행 되지 않았을 경우 직접공격을 한다.
				if ( !runSkill_AutoTarget(turn_character, skill_id) ) find_data = null;
			} // end if
			
			// 스킬을 사용 할 수 없는 경우에만 공격을 함
			if ( find_data == null )
			{
				// Targets the opposite side of the turn character.
				SYCharacterScript target_to = null;
				if ( turn_character.IsEnemy ) target_to = findRandomTarget_Ally(turn_character);
				else target_to = findRandomTarget_Enemy(turn_character);
				
				// attack passes the turn when the target is null.
				attack(turn_character, target_to);
			} // end if
		}
	}
	
	/// <summary>
	/// Collects candidate targets on the player grid and returns a random one, or null. With
	/// isFirst each row contributes only its first eligible character by lowest PosX; bow users and
	/// panicked characters may hit any cell.
	/// </summary>
	public SYCharacterScript findRandomTarget_Ally(SYCharacterScript turn_character, bool isFirst = true, bool includeMe = false )
	{
		// Bow and panic both remove the front-row rule.
		if ( turn_character.m_WeaponType.Equals("BOW") ) isFirst = false;
		
		// 판타즘으로 공포에 사로 잡혀있는 경우 기본공격을 해도
		// 전열부터 가는것이 아니라 뒤쪽열도 노리게 한다.
		else if ( turn_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.PANIC) ) isFirst = false;
		
		// Shares m_Target_Player with the enemy finder and monsterAttack, which reads it after
		// this call.
		m_Target_Player.Clear();
		for ( int i=0; i<3; ++i )
		{
			for ( int j=0; j<3; ++j )
			{
				// Rows are scanned by i as PosY and columns by j as PosX, so breaking ends the row
				// at its first eligible character.
				SYCharacterScript target_character = findPlayer(j, i);
				if ( target_character )
				{
					if ( includeMe || !turn_character.Equals(target_character) ) // 본인 제외
					{
						if ( !target_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE) )
						{
							m_Target_Player.Add(target_character);
							// Example: in row 0 with players at x 1 and x 2, only the one at x 1
							// is a candidate.
							if ( isFirst ) break;
						} // end if
					} // end if
				}
			} // end for
		} // end for
		// Null covers an empty side and sides made only of stoned characters.
		if ( m_Target_Player.Count == 0 ) return null;
		return m_Target_Player[UnityEngine.Random.Range(0, m_Target_Player.Count)];
	}
	
	// 몬스터가 공격할 대상을 검색하며 앞쪽에 우선으로 찾는다.
	public SYCharacterScript findRandomTarget_Enemy(SYCharacterScript turn_character, bool isFirst = true, bool includeMe = false)
	{
		// Same rules on the 4x3 enemy grid, resolved through the size grid.
		if ( turn_character.m_WeaponType.Equals("BOW") ) isFirst = false;

		// 위와 동일
		else if ( turn_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.PANIC) ) isFirst = false;
		
		m_Target_Player.Clear();
		for ( int i=0; i<3; ++i )
		{
			for ( int j=0; j<4; ++j )
			{
				// Without the front rule, a large monster is added once for each cell it covers,
				// raising its chance. Example: a size 2 monster covering four cells gets four
				// entries.
				SYCharacterScript target_character = findMonsterSize(j, i);
				if ( target_character )
				{
					if ( includeMe || !turn_character.Equals(target_character) ) // 본인 제외
					{
						if ( !target_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE) )
						{
							m_Target_Player.Add(target_character);
							// With the front rule, a large monster blocks the rest of each row it
							// covers.
							if ( isFirst ) break;
						} // end if
					} // end if
				} // end if
			} // end for
		} // end for
		if ( m_Target_Player.Count == 0 ) return null;

		// Each entry has an equal chance, so duplicates weigh the pick.
		int rand = UnityEngine.Random.Range(0, m_Target_Player.Count);
		return m_Target_Player[rand];
	}
	
	/// <summary>
	/// Dispatch helper: isEnemy true searches the enemy grid.
	/// </summary>
	public SYCharacterScript findRandomTarget(bool isEnemy, SYCharacterScript turn_character, bool isFirst = true, bool includeMe = false)
	{
		if ( isEnemy ) return findRandomTarget_Enemy( turn_character, isFirst, includeMe );
		return findRandomTarget_Ally( turn_character, isFirst, includeMe );
	}
	
	// 몬스터 공격
	public void monsterAttack(SYCharacterScript turn_character, bool useSkill = true)
	{
		// Ends the turn flow if the battle is already over.
		if ( checkStageClear() ) return;
		
		// ------------------
		// 입력이 일반 캐릭터일 경우
		// ------------------
		if ( turn_character.CharacterType == Character_Type.User )
		{
			// User-type characters here are panicked and attack their own side.
			if ( turn_character.IsEnemy ) attack( turn_character, findRandomTarget_Enemy(turn_character) );
			else attack( turn_character, findRandomTarget_Ally(turn_character) );
		}
		else
		{
			// 스킬을 쓰지 않을 경우 일반 공격
			if ( !useSkill )
			{
				// No-skill mode attacks the opposite side directly.
				if ( turn_character.IsEnemy ) attack( turn_character, findRandomTarget_Ally(turn_character) );
				else attack( turn_character, findRandomTarget_Enemy(turn_character) );
				return;
			} // end if
			
			
			// ------------------
			// 입력이 몬스터일 경우
			// ------------------
			SYCharacterScript target_character = turn_character.IsEnemy ? findRandomTarget_Ally(turn_character) : findRandomTarget_Enemy(turn_character);
			
			// AI에서 다음에 쓸 스킬을 지정해준다 있으면 쓰고 없으면 일반공격
			SYMonsterScript monsterScript = (SYMonsterScript)turn_character;
			
			// 스킬 랜덤을돌린다.
			monsterScript.MonsterAI.updateTurnAI();

			// The AI action decides: DEF defends, NONE idles, a skill action tries that skill, and
			// ATK or a failed skill falls through to a targeted normal attack.
			if ( monsterScript.MonsterAI.NowAction == SYMonsterAIManager.eMONSTER_AI_ACTION.DEF )
			{
				// 디버프로 정지 상태 돌입시 
				if ( monsterScript.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SHOCK) && UnityEngine.Random.Range(0,100) >= 60 )
				{
					// Shock stops the defense 40% of the time: Range returns 0 to 99 and 60 or
					// more skips.
					SYActionManager.Instance.setSkip(monsterScript, 1f, Define.GetSYServerText(12079, monsterScript.m_CharacterName));
					SYActionManager.Instance.play(monsterScript, false);
					return;
				} // end if
				
				// Defense and skip are queued as actions and played at once.
				SYActionManager.Instance.setDefense(monsterScript);
				SYActionManager.Instance.play(monsterScript, false);
				return;
			} // end if
			else if ( monsterScript.MonsterAI.NowAction == SYMonsterAIManager.eMONSTER_AI_ACTION.NONE )
			{
				// NONE queues an idle action for the monster.
				SYActionManager.Instance.setMonsterNone(monsterScript);
				SYActionManager.Instance.play(monsterScript, false);
				return;
			} // end if
			else if ( monsterScript.MonsterAI.NowAction != SYMonsterAIManager.eMONSTER_AI_ACTION.ATK && !turn_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SILENCE) )
			{
				// Silenced monsters skip this and make a normal attack.
				string skill_id = monsterScript.MonsterAI.convertSkillToID(monsterScript.MonsterAI.NowAction);
				if ( runSkill_AutoTarget(turn_character, skill_id) ) return;
			} // end if
			
			// Targets come from m_Target_Player, which the finder call above filled. Example:
			// LowHP with HP 50, 20 and 20 picks index 1, since only strictly lower values replace
			// the current choice.
			int rand = 0;
			switch ( monsterScript.MonsterAI.Target_AI )
			{
				case SYMonsterAIManager.eMONSTER_AI_TYPE.RandomTarget:
					rand = UnityEngine.Random.Range(0, m_Target_Player.Count);
					break;
				case SYMonsterAIManager.eMONSTER_AI_TYPE.LowHP:
					// These branches read the first entry without checking the count.
					int min_hp = m_Target_Player[0].HP;
					for ( int i=1 ; i<m_Target_Player.Count ; ++i )
					{
						// Ties keep the earlier candidate.
						if ( min_hp > m_Target_Player[i].HP ) {rand = i; min_hp = m_Target_Player[i].HP;}
					} // end foreach
					break;
				case SYMonsterAIManager.eMONSTER_AI_TYPE.Low_P_Defense:
					float min_p_def = m_Target_Player[0].getDefense();
					for ( int i=1 ; i<m_Target_Player.Count ; ++i )
					{
						if ( min_p_def > m_Target_Player[i].getDefense() ) { rand = i; min_p_def = m_Target_Player[i].getDefense(); }
					} // end foreach
					break;
				case SYMonsterAIManager.eMONSTER_AI_TYPE.Low_MND:
					float min_mnd = m_Target_Player[0].Status.MND;
					for ( int i=1 ; i<m_Target_Player.Count ; ++i )
					{
						if ( min_mnd > m_Target_Player[i].Status.MND ) { rand = i; min_mnd = m_Target_Player[i].Status.MND; }
					} // end foreach
					break;
				case SYMonsterAIManager.eMONSTER_AI_TYPE.High_SPD:
					float max_spd = m_Target_Player[0].Status.SPD;
					for ( int i=1 ; i<m_Target_Player.Count ; ++i )
					{
						if ( max_spd < m_Target_Player[i].Status.SPD ) { rand = i; max_spd = m_Target_Player[i].Status.SPD; }
					} // end foreach
					break;
			} // end switch

			// RandomTarget and any other AI type use the index computed above.
			target_character = m_Target_Player[rand];
			attack( turn_character, target_character );
		} // end else
	} // end monsterAttack
	
	// ---------------------------------------
	// 캐릭터 선택시 BG 어둡게 만들기
	// ---------------------------------------
	public void showDarkScreen(SYCharacterScript turn_character)
	{
		// Highlights valid targets for the current command, either potion targets or attack
		// targets; does nothing in skip mode.
		if ( IsSkip() ) return;
		
		hideSelectBox_AllPlayer();
		hideSelectBox_AllMonster();

		// Item targeting marks player-side characters that can use the selected item.
		if ( m_Status == Player_Status.Item_Ally_Target )
		{
			string type = SYDefine.convertObjectToString(m_ItemInfo, "type");
			int value = SYDefine.convertObjectToInt(m_ItemInfo, "value");
			string name = SYDefine.convertObjectToString(m_ItemInfo, "name");
			
			// Stays false when no character qualifies, which sends the flow back to normal
			// targeting.
			bool isOK = false;
			switch ( type )
			{
				case "HP_POTION":
					// HP potions are offered only to damaged players, SP potions only to players
					// below full MP.
					foreach ( SYCharacterScript player in m_Player ) if ( player.HP < player.MaxHP ) { player.IsFront = true; isOK = true; } break;
				case "SP_POTION":
					foreach ( SYCharacterScript player in m_Player ) if ( player.MP < player.MaxMP ) { player.IsFront = true; isOK = true; } break;
				case "UNPOISON_POTION":
					switch ( value )
					{
						case 1: // POISON
							foreach ( SYCharacterScript player in m_Player ) { if ( player.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.POISON) ) { player.IsFront = true; isOK = true; } } break;
						case 2: // STONE
							// Stoned players use IsIgnoreFront, as do the all-cure case and dead
							// players.
							foreach ( SYCharacterScript player in m_Player ) { if ( player.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE) ) { player.IsIgnoreFront = true; isOK = true; } } break;
						case 3: // PANIC
							foreach ( SYCharacterScript player in m_Player ) { if ( player.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.PANIC) ) { player.IsFront = true; isOK = true; } } break;
						case 4: // SILENCE
							foreach ( SYCharacterScript player in m_Player ) { if ( player.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SILENCE) ) { player.IsFront = true; isOK = true; } } break;
						case 5: // BLIND
							foreach ( SYCharacterScript player in m_Player ) { if ( player.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.BLIND) ) { player.IsFront = true; isOK = true; } } break;
						// Revive marks dead players and is valid when any exist.
						case 6: if ( m_Die_Player.Count > 0 ) isOK = true; showSelectBox_AllDiePlayer();break;
						case 0:
							// Value 0 cures any poison, so it offers every poisoned player.
							foreach ( SYCharacterScript player in m_Player ) { if ( player.SkillManager.PoisonManager.IsAnyPosion() ) { player.IsIgnoreFront = true; isOK = true; } } break;
					}
					break;
			} // end switch
			
			// 사용할 수 있는 대상이 없다
			if ( !isOK )
			{
				// No valid target: message 12077 for half a second, status back to Ready, and the
				// recursive call shows normal attack targets.
				setMessage(12077, 0.5f);
				m_Status = Player_Status.Ready;
				// Status is Ready by now, so the recursion takes the else branch once.
				showDarkScreen(turn_character);
				return;
			} // end if
			// Cancel button is shown only while item targeting is active.
			showCancelButton(true);
		} // end if
		else
		{
			// Normal turn: the acting character is highlighted, then bow users may pick any enemy
			// and others only the front of each row.
			turn_character.IsFront = true;
			if ( turn_character.m_WeaponType.Equals("BOW") ) showSelectBox_AllMonster();
			else showSelectBox_FirstMonster();
			
			// Element arrows show type advantage against every enemy.
			showElementArrow_AllMonster(turn_character);

		} // end else
	} // end showDarkScreen
	
	/// <summary>
	/// Clears every highlight, arrow and color change on both sides, dead players included; skipped
	/// in skip mode.
	/// </summary>
	public void hideDarkScreen()
	{
		// Skip mode leaves the display as it is.
		if ( IsSkip() ) return;
		showCancelButton(false);

		hideSelectBox_AllPlayer();
		hideSelectBox_AllMonster();
		hideElementArrow_AllMonster();

		foreach ( SYCharacterScript target_character in Players )
		{
			target_character.setColor(false);
		} // end foreach
		
		// Dead players have their color reset too, since item targeting can highlight them.
		foreach (SYCharacterScript target_character in m_Die_Player)
		{
			target_character.setColor(false);
		}
		
		foreach ( SYCharacterScript target_character in Monsters )
		{
			target_character.setColor(false);
		} // end foreach
	} // end hideDarkScreen

	/// <summary>
	/// Marks every live player as selectable.
	/// </summary>
	private void showSelectBox_AllPlayer()
	{
		foreach ( SYCharacterScript target_character in m_Player )
		{
			target_character.IsFront = true;
		} // end foreach
	} // end showSelectBox_AllPlayer

	/// <summary>
	/// Dead players use IsIgnoreFront instead of IsFront.
	/// </summary>
	private void showSelectBox_AllDiePlayer()
	{
		foreach ( SYCharacterScript target_character in m_Die_Player )
		{
			target_character.IsIgnoreFront = true;
		} // end foreach
	} // end showSelectBox_AllDiePlayer
	
	/// <summary>
	/// Dead players are cleared as well.
	/// </summary>
	private void hideSelectBox_AllPlayer()
	{
		foreach ( SYCharacterScript target_character in m_Player )
		{
			target_character.IsFront = false;
		} // end foreach
		
		foreach ( SYCharacterScript target_character in m_Die_Player )
		{
			target_character.IsFront = false;
		} // end foreach
	} // end hideSelectBox_AllPlayer
	
	/// <summary>
	/// Marks the frontmost enemy in each row as selectable, through the size grid.
	/// </summary>
	private void showSelectBox_FirstMonster()
	{
		if ( IsSkip() ) return;
		for ( int i=0; i<3; ++i )
		{
			for ( int j=0; j<4; ++j )
			{
				// Rows are i as PosY and columns j as PosX, matching findRandomTarget_Enemy.
				SYCharacterScript target_character = findMonsterSize(j, i);
				if ( target_character )
				{
					target_character.IsFront = true;
					// The flag was just set, so the loop always stops at the first enemy found in
					// the row.
					if ( target_character.IsFront ) break;
				} // end if
			} // end for
		} // end for
	} // end showSelectBox_FirstMonster
	
	/// <summary>
	/// Bow users can pick any live enemy.
	/// </summary>
	private void showSelectBox_AllMonster()
	{
		if ( IsSkip() ) return;
		foreach ( SYCharacterScript target_character in m_Monsters )
		{
			target_character.IsFront = true;
		} // end foreach
	} // end showSelectBox_AllMonster

	private void hideSelectBox_AllMonster()
	{
		if ( IsSkip() ) return;
		foreach ( SYCharacterScript target_character in m_Monsters )
		{
			target_character.IsFront = false;
		} // end foreach
	} // end hideSelectBox_AllMonster

	/// <summary>
	/// Each enemy draws its own element arrow against the acting character; -1 is the default
	/// element value passed on.
	/// </summary>
	public void showElementArrow_AllMonster(SYCharacterScript turn_character, int skill_element = -1)
	{
		if ( IsSkip() ) return;
		foreach ( SYCharacterScript target_character in m_Monsters )
		{
			target_character.updateElementArrow(turn_character, skill_element);
		} // end foreach
	} // end showElementArrow_AllMonster

	private void hideElementArrow_AllMonster()
	{
		if ( IsSkip() ) return;
		foreach ( SYCharacterScript target_character in m_Monsters )
		{
			target_character.hideElementArrow();
		} // end foreach
	} // end hideElementArrow_AllMonster

	

	
	// 아이콘 정보, 트로피, 골드 정보를 갱신함.
	public void updateScreen()
	{
		// Refreshes the top-bar display for the mission kind: turn count in PVP, turn icons in
		// arena, gold and boxes in tutorials, and all of these in other missions.
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission )
		{
			m_PvpLayer.SetTurn(m_TurnCount.ToString());
		}
		else if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.ArenaBattleMission )
		{
			// Arena shows the turn queue but no reward totals.
			m_GameLayer.updateScreen_Icon( m_turn_list );
		}
		else if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
		{
			// Tutorial shows rewards but no turn icons.
			m_GameLayer.SetGoldInfo(m_total_reward_gold);
			m_GameLayer.SetBoxInfo(m_total_reward_item);
		}
		else
		{
			m_GameLayer.updateScreen_Icon( m_turn_list );

			m_GameLayer.SetGoldInfo(m_total_reward_gold);
			m_GameLayer.SetBoxInfo(m_total_reward_item);
		}
	} // end updateScreen

	/// <summary>
	/// PVP has no command buttons to change.
	/// </summary>
	public void updateDisableButton(bool disable)
	{
		// Other missions forward the flag to the game layer.
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission )
		{
			// pvp 에서는 BG가 나오고	
		}
		else
			m_GameLayer.CommandButtonDisable(disable);
	}

	/// <summary>
	/// Move grid is shown only outside PVP, raid and story missions.
	/// </summary>
	public void showMoveBox(bool show)
	{
		if ( IsSkip() ) return;
		switch( SYGameDataManager.Instance.GetMissionType() )
		{
			case SYGameDataManager.eMissionType.PvpMission:
			case SYGameDataManager.eMissionType.RaidMission:
			case SYGameDataManager.eMissionType.StoryMission:
				break;
			default:
				m_GameLayer.showMoveBox(show);
				break;
		}
	} // end showMoveBox

	/// <summary>
	/// Cancel button exists only in missions outside PVP, arena, raid and story.
	/// </summary>
	public void showCancelButton(bool show)
	{
		if ( IsSkip() ) return;
		switch( SYGameDataManager.Instance.GetMissionType() )
		{
			case SYGameDataManager.eMissionType.PvpMission:
			case SYGameDataManager.eMissionType.ArenaBattleMission:
			case SYGameDataManager.eMissionType.RaidMission:
			case SYGameDataManager.eMissionType.StoryMission:
				break;
			default:
				m_GameLayer.showCancelButton(show);
				break;
		}
	} // end showCancelButton

	// PVP모드일때 HP UI를 갱신한다
	public void updatePVP_HP()
	{
		//--------------------------
		// 현재 체력 비율을 구한다.
		//--------------------------
		int total_ally_hp = 0;
		// Same HP ratio math as turnOver, used here only to update the two gauges.
		int total_enemy_hp = 0;
		
		foreach ( SYCharacterScript player in m_Player )
		{
			total_ally_hp += player.HP;
		} // end foreach
		foreach ( SYCharacterScript player in m_Monsters )
		{
			total_enemy_hp += player.HP;
		} // end foreach
		
		// MaxHP totals come from the PVP layer, so dead characters lower the gauge.
		float ally_hp_percent = ((float)total_ally_hp / (float)m_PvpLayer.TotalMaxHP_Ally);
		float enemy_hp_pervent = ((float)total_enemy_hp / (float)m_PvpLayer.TotalMaxHP_Enemy);
		
		m_PvpLayer.SetGaugeMe(ally_hp_percent);
		m_PvpLayer.SetGaugeEnemy(enemy_hp_pervent);
	} // end updatePVP_HP

	// ---------------------------------------
	// message 입력
	// ---------------------------------------
	public void setMessage(string message, float delay = 0f)
	{
		// Shows a message and, when delay is positive, clears it after that many seconds; skip
		// mode shows nothing.
		if ( IsSkip() ) return;
		switch( SYGameDataManager.Instance.GetMissionType() )
		{
			case SYGameDataManager.eMissionType.PvpMission:
				// PVP messages return before the timer logic, so they are not cleared
				// automatically.
				m_PvpLayer.SetMessage(message);
				return;
			case SYGameDataManager.eMissionType.RaidMission:
				break;
			default:
				m_GameLayer.SetMessage(message);
				break;
		}
		
		// Stopping by name cancels a pending clear, so a new message is not wiped by an older
		// timer.
		StopCoroutine("C_setMessageEnd");
		// A delay of 0 leaves the message up until something replaces it.
		if ( delay > 0f )
		{
			StartCoroutine("C_setMessageEnd", delay);
		} // end if
	}
	/// <summary>
	/// Same flow for an index into server text.
	/// </summary>
	public void setMessage(int index, float delay = 0f)
	{
		if ( IsSkip() ) return;
		switch( SYGameDataManager.Instance.GetMissionType() )
		{
			case SYGameDataManager.eMissionType.PvpMission:
				m_PvpLayer.SetMessage(index);
				return;
			case SYGameDataManager.eMissionType.RaidMission:
				break;
			default:
				m_GameLayer.SetMessage(index);
				break;
		}
		
		StopCoroutine("C_setMessageEnd");
		if ( delay > 0f )
		{
			StartCoroutine("C_setMessageEnd", delay);
		} // end if
	}
	/// <summary>
	/// Started by name so StopCoroutine with the same name can cancel it.
	/// </summary>
	IEnumerator C_setMessageEnd(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Index 0 clears the message line.
		setMessage(0,0f);
	} // end set_message_end

	// 마우스를 클릭 하지않아도 강제로 상태를 변경시킴
	public void setStatus(Player_Status status)
	{
		// Changes the command state from UI buttons, applying it only while the battle runs,
		// outside the stage walk, and on a player-side character's turn.
		if ( !m_is_Running ) return;
		// Commands are blocked during the walk between stages.
		if ( m_is_stage_clear_move ) return;
		
		// Only user-type turn characters accept commands.
		SYCharacterScript turn_character = getTurnCharacter();
		if ( turn_character.CharacterType != Character_Type.User ) return;
		
		// If neither the current nor the requested status is Ready, only Move to Move is let
		// through. Example: requesting Skill_Popup during item targeting is ignored.
		if ( m_Status != Player_Status.Ready && status != Player_Status.Ready)
			if ( status != Player_Status.Move || m_Status != Player_Status.Move ) return;

		// 튜토리얼 관련
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
			SYTutorialManager.Instance.clearScreen();
		
		// Skill_Popup and Use do not change m_Status.
		switch ( status )
		{
			case Player_Status.None: break;
			case Player_Status.Ready:
				m_Status = status;
				break;
			case Player_Status.Skill_Popup:
				// Silenced characters cannot open the skill popup.
				if ( turn_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SILENCE) ) return;
				SYPopupManager.Instance.pushPopup( Popup_Index.Mission_SkillInfo );
				break;
			// Item targeting sets the status, shows message 12076 and highlights targets.
			case Player_Status.Item_Ally_Target:
				m_Status = status;
				setMessage(12076, 0f);
				showDarkScreen(turn_character);
				break;
			case Player_Status.Use:
				break;
			case Player_Status.Move:
				//-----------------------------------
				// 튜토리얼 메뉴버튼의 코스트를 위해 조작하지 않아도 move로 바뀔수 있도록
				//-----------------------------------
				if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
				{
					// Tutorial Move is one-way and advances the tutorial step.
					m_Status = Player_Status.Move;
					showMoveBox(true);
					SYTutorialManager.Instance.next();
					return;
				}
				
				// A second Move request closes the move grid and returns to Ready.
				if ( m_Status == Player_Status.Move )
				{
					m_Status = Player_Status.Ready;
					showMoveBox(false);
				} // end if
				else
				{
					m_Status = Player_Status.Move;
					showMoveBox(true);
				} // end else
				break;
		}
		
	}
	
	/// <summary>
	/// Adds the player to the live list and records its id in the join list once.
	/// </summary>
	public void addPlayer(SYCharacterScript player)
	{
		m_Player.Add(player);
		// Ids are kept unique even if the same character is added again.
		if ( !m_JoinPlayers.Contains(player.m_ID) )
			m_JoinPlayers.Add(player.m_ID);
	} // end addPlayer
	
	/// <summary>
	/// Removes every queue entry for the character and refills the queue at once.
	/// </summary>
	public void removeTurnList(SYCharacterScript character)
	{
		// Backward loop so RemoveAt does not skip entries.
		for ( int i=m_turn_list.Count-1; i>=0; i-- )
		{
			if ( m_turn_list[i] == character )
				m_turn_list.RemoveAt(i);
		}
		// Result ignored; the call refills m_turn_list as a side effect.
		getTurnCharacter();
	} // end removeTurnList
	
	/// <summary>
	/// Moves a player from the live list to the dead list and clears its turns.
	/// </summary>
	public void removePlayer(SYCharacterScript player)
	{
		removeTurnList(player);
		// Added to the dead list before leaving the live list, so it is findable there for revival
		// at once.
		m_Die_Player.Add(player);
		
		// Removes every copy, backward so the indexes stay right.
		for ( int i=m_Player.Count-1; i>=0; i-- )
		{
			if ( m_Player[i] == player )
				m_Player.RemoveAt(i);
		}
	} // end removePlayer
	
	/// <summary>
	/// No duplicate check; adding twice gives the monster two entries.
	/// </summary>
	public void addMonster(SYCharacterScript monster)
	{
		m_Monsters.Add(monster);
	} // end addMonster
	
	/// <summary>
	/// Same as removePlayer for the enemy side.
	/// </summary>
	public void removeMonster(SYCharacterScript monster)
	{
		removeTurnList(monster);
		m_Die_Monster.Add(monster);
		
		for ( int i=m_Monsters.Count-1; i>=0; i-- )
		{
			if ( m_Monsters[i] == monster )
				m_Monsters.RemoveAt(i);
		}
	} // end removeMonster
	
	/// <summary>
	/// Chooses the side list by IsEnemy, not by character type.
	/// </summary>
	public void removeCharacter(SYCharacterScript character)
	{
		if ( character.IsEnemy )
			removeMonster(character);
		else
			removePlayer(character);
	}
	
	// ---------------------------------------
	// 18. 방어
	// ---------------------------------------
	public void Defense()
	{
		// Queues a defense for the turn character, or a lost turn when shock triggers.
		SYCharacterScript turn_character = getTurnCharacter();
		// Shock stops the action 40% of the time, the same roll used in attack and skill paths.
		if ( turn_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SHOCK) && UnityEngine.Random.Range(0,100) >= 60 )
		{
			SYActionManager.Instance.setSkip(turn_character, 1f, Define.GetSYServerText(12079, turn_character.m_CharacterName));
			SYActionManager.Instance.play(turn_character, false);
			return;
		} // end if
		// The action layer later runs actionDefense.
		SYActionManager.Instance.setDefense(turn_character);
		SYActionManager.Instance.play(turn_character, false);
	} // end Defense

	/// <summary>
	/// Starts the defense and ends the turn.
	/// </summary>
	public void actionDefense(SYCharacterScript turn_character)
	{
		hideDarkScreen();
		turn_character.DefenseStart();

		// nextTurn with the defender as the previous character runs its end-of-turn work.
		nextTurn(turn_character);
	} // end actionDefense

	// ---------------------------------------
	// 13. 이동
	// ---------------------------------------
	public bool touchMoveUser(int place)
	{
		// Handles a touch on a move cell; returns false when the move is refused so the UI can
		// react.
		if ( m_Status != Player_Status.Move ) return false;
		
		// The turn character is read before the tutorial branch because both paths move it.
		SYCharacterScript turn_character = getTurnCharacter();

		//-----------------------------------
		// 튜토리얼인 경우
		//-----------------------------------
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
		{
			// 현재 페이즈
			int tutorial_mode = SYTutorialManager.Instance.getBase();
			// Tutorial allows moves only in phases 1 to 6.
			if ( tutorial_mode < 1 || tutorial_mode > 6 ) return false;
			
			// Movement is accepted only at the tutorial step whose begin_effect is BUTTON_MOVE_2.
			string begin_effect = SYDefine.convertObjectToString(SYTutorialManager.Instance.TutorialData, "begin_effect");
			
			// 이동 단계가 아니면 넘어간다.
			if ( !begin_effect.Equals("BUTTON_MOVE_2") ) return false;
			
			
			// Each phase demands one cell: phases 1 to 3 need cells 4 to 6, phases 4 to 6 need
			// cells 1 to 3.
			switch ( tutorial_mode )
			{
				// Wrong cells return false and the tutorial waits.
				case 1: if ( place != 4 ) return false; break;
				case 2: if ( place != 5 ) return false; break;
				case 3: if ( place != 6 ) return false; break;
				case 4: if ( place != 1 ) return false; break;
				case 5: if ( place != 2 ) return false; break;
				case 6: if ( place != 3 ) return false; break;
			}
			
			// 위치 변경
			turn_character.setTutorialPosition(tutorial_mode);
			
			// Tutorial moves bypass the action manager and end the turn at once.
			showMoveBox(false);
			hideDarkScreen();
			updateDisableButton(true);
			nextTurn(turn_character);
			return true;
		}
	
		
		// Shock wastes the turn 40% of the time, and true is returned since the touch was used.
		if ( turn_character.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SHOCK) && UnityEngine.Random.Range(0,100) >= 60 )
		{
			SYActionManager.Instance.setSkip(turn_character, 1f, Define.GetSYServerText(12079, turn_character.m_CharacterName));
			SYActionManager.Instance.play(turn_character, false);
			return true;
		} // end if
		
		// 현재 캐릭터의 위치와 같을 경우
		SYCharacterPlace target_position = new SYCharacterPlace(place);
		// Moving to one's own cell is refused.
		if ( turn_character.PosX == target_position.x && turn_character.PosY == target_position.y ) return false;
		// 이동할 칸에 죽은 캐릭터가 있으면
		if ( checkDiePlayer(target_position.x, target_position.y) ) return false;
		
		// 액션을 설정하고
		SYActionManager.Instance.setMove(turn_character, place);
		// 실행하라.
		SYActionManager.Instance.play(turn_character, false);
		
		// The move itself is done later by actionMoveUser.
		return true;
	} // end touchMoveUser

	/// <summary>
	/// Moves the character to the cell, swapping with any player already there, then ends the turn.
	/// </summary>
	public void actionMoveUser(SYCharacterScript turn_character, int place)
	{
		SYCharacterPlace target_position = new SYCharacterPlace(place);
		
		// Dead-flagged players are not found here, so they are not swapped.
		SYCharacterScript target_character = findPlayer(target_position.x, target_position.y);
		// The occupant takes the mover's old cell first, before the mover's position changes.
		if ( target_character ) target_character.setPosition( turn_character.PosX, turn_character.PosY);
		
		// 위치 변경은 대상을 변경함.
		turn_character.setPosition( target_position.x, target_position.y);
		// Move grid, highlights and buttons are reset before the next turn.
		showMoveBox(false);
		hideDarkScreen();
		updateDisableButton(true);
		nextTurn(turn_character);
	} // end actionMoveUser


	// ---------------------------------------
	// 15. 몬스터 선택
	// ---------------------------------------
	public void touchMonster(SYMonsterScript monster)
	{
		// Attacks a touched enemy if the battle runs, no walk is active, the status is Ready, the
		// enemy is highlighted and not stoned.
		if ( !m_is_Running ) return;
		if ( m_is_stage_clear_move ) return;
		if ( m_Status != Player_Status.Ready ) return;
		// Only highlighted targets are accepted, so melee users cannot pick back rows.
		if ( !monster.IsFront ) return;
		// Stoned enemies cannot be chosen.
		if ( monster.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE) ) return;

		SYCharacterScript turn_character = getTurnCharacter();
		
		// Enemy turns ignore touches.
		if ( turn_character.CharacterType != Character_Type.User ) return;
		
		// Buttons are disabled before the attack so a second touch cannot queue another.
		updateDisableButton(true);
		attack(turn_character, monster);
	} // end touchMonster



	// ---------------------------------------
	// 15. 아군 선택
	// ---------------------------------------
	public void touchPlayer(SYUserScript player)
	{
		if ( !m_is_Running ) return;
		if ( m_is_stage_clear_move ) return;
		if ( !player.IsFront ) return;

		SYCharacterScript turn_character = getTurnCharacter();
		if ( turn_character.CharacterType != Character_Type.User ) return;

		// The status decides what a touch on a player does: use the pending item on it, or attack
		// it when it is on the other side.
		switch ( m_Status )
		{
			// Item targeting uses the item on the touched character.
			case Player_Status.Item_Ally_Target:
				//포션을 ALLY에게 사용
				runUseItem_Target(turn_character, player);
				updateDisableButton(true);
				showCancelButton(false);
				break;
				
			default:
				// Same-side touches are ignored outside item targeting.
				if ( turn_character.IsEnemy == player.IsEnemy ) return;
				attack( turn_character, player );
				updateDisableButton(true);
				break;
		} // end switch
	} // end findAlly

	
	/// <summary>
	/// Checks whether a skill has a valid target and returns one through target_character. The
	/// target kind picks the candidate list, stoned characters are removed, a random candidate is
	/// chosen, and the basic type may add limits or choose differently. Returns false when the
	/// skill cannot be used.
	/// </summary>
	public bool checkSkill_Possible(SYCharacterScript character, Dictionary<string, object> skill_info, ref SYCharacterScript target_character)
	{
		List<SYCharacterScript> target_characters = new List<SYCharacterScript>();
		
		// Both keys are read with the indexer, so skill data without target or basic_type throws.
		string target_kind = skill_info["target"].ToString();
		
		string basic_type = skill_info["basic_type"].ToString();
		
		// Revive skills search the dead list instead of the live one.
		bool SearchDie = false;
		if ( basic_type.Equals("M_RECOVERY") )
			SearchDie = true;

		// 해당 타겟이 누구일지?
		switch ( target_kind )
		{
			// Self skills start with only the caster.
			case "SELF":
				target_characters.Add(character);
				break;
			case "ALLY_ALL" :
			case "ALLY_ONE" :
				// Ally kinds use the caster's own side.
				target_characters = Instance.getAllCharacters(character.IsEnemy, SearchDie);
				break;
			case "ENEMY_ALL" :
			case "ENEMY_ONE" :
			case "ENEMY_ROW" :
			case "ENEMY_CROSS" :
			case "ENEMY_COLUMN" :
				// Enemy kinds use the other side.
				target_characters = Instance.getAllCharacters(!character.IsEnemy, SearchDie);
				// The caster is removed in case it appears on the other side's list.
				if ( target_characters.Contains(character) )
					target_characters.Remove(character);
				break;
		} // end switch
		
		// 석화가 적용된 경우 리스트에서 제외한다.
		foreach ( SYCharacterScript player in target_characters.ToArray() )
		{
			// Stone makes a character untargetable for every skill type.
			if ( player.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE) )
				target_characters.Remove(player);
		} // end foreach
		
		// 타겟이 1이다
		if ( target_characters.Count > 0 )
			target_character = target_characters[ UnityEngine.Random.Range(0, target_characters.Count) ];
		
		//---------------------------
		// 스킬 타입에 따라 캐릭터를 고른다
		//---------------------------
		switch ( basic_type )
		{
			// Summon needs free space for the summoned monster's size on the caster's side.
			case "MON_SUMMON":	// 몬스터 소환류
				// 빈공간이 남아 있나?
				string monster_id = skill_info["basic_value_1"].ToString();
				// The monster id is read from basic_value_1.
				Dictionary<string, object> monsterData = SYGameInfoManager.Instance.getInfoByID("monster_list", monster_id);
				// Enemy summons check the 4x3 grid with the monster's size; player-side summons
				// only need one free cell.
				int size = int.Parse(monsterData["size"].ToString());
				
				// IsEnemy chooses which grid to test.
				if ( character.IsEnemy )
				{
					if ( Instance.findEmptyMonster(size) == null ) return false;
				}
				else
				{
					if ( Instance.findEmptyPlayer() == null ) return false;
				} // end else
				break;
				
			// Sacrifice is allowed only at or below 30% HP and with at least one other character
			// on the side.
			case "MON_SACRIFICE":// 몬스터 희생류
				// 체력이 30%이하면
				float hp_percent = (float)character.HP / (float)character.MaxHP;
				// Example: 25 of 100 HP is 0.25, which passes; 31 of 100 fails.
				if ( hp_percent > 0.3f ) return false;
				
				// 남은 캐릭터가 1마리면
				if ( character.IsEnemy )
				{
					if ( Monsters.Count <= 1 ) return false;
				}
				else
				{
					if ( Players.Count <= 1 ) return false;
				} // end else
				break;
				
			// Element change targets the first candidate whose element differs from the skill's.
			case "MON_ELEMENT_CHANGE":// 몬스터 속성변경류
				// basic_value_1 holds the element as an integer matching the Element enum.
				int skill_element = int.Parse( skill_info["basic_value_1"].ToString() );
				// The random pick above is discarded, so the first matching candidate in list
				// order wins.
				target_character = null;
				foreach ( SYCharacterScript target in target_characters )
				{
					if ( (int)target.Element != skill_element )
					{
						target_character = target;
						break;
					} // end if
				} // end foreach
				if ( target_character == null ) return false;
				break;

			// Revive needs at least one dead, non-stoned character on the side.
			case "M_RECOVERY":// 부활류
				if ( target_characters.Count == 0 ) return false;
				break;
				
			// Heals target the candidate with the lowest HP ratio below 50%.
			case "M_HEAL":// 치유류
			case "M_TURN_HEAL":// 턴 치유류
				// Cleared so the candidate chosen above cannot be used when nobody is hurt enough.
				target_character = null;
				// Example: targets at 40% and 30% pick the 30% one; targets at 60% and 80% make
				// the skill unusable.
				float hp_percent_value = 0.5f;
				foreach ( SYCharacterScript target in target_characters )
				{
					// Zero MaxHP gives a ratio that is not a number, which never passes this test.
					float targetHpPercent = (float)target.HP / (float)target.MaxHP;
					if ( hp_percent_value > targetHpPercent )
					{
						target_character = target;
						hp_percent_value = targetHpPercent;
					} // end if
				} // end foreach
				if ( target_character == null ) return false;
				break;
			
			// Cure skills need a candidate with the matching poison, or any poison when the kind
			// converts to NONE.
			case "M_UNPOISON":	// 치료류
				// 치료가 필요한 대상이 있나?
				int poisonIndex = int.Parse( skill_info["basic_value_1"].ToString() );
				// basic_value_1 holds the poison index converted by SYPoison.
				SYPoison.ePoisonKind poisonKind = SYPoison.convertKind(poisonIndex);
				foreach ( SYCharacterScript target in target_characters.ToArray() )
				{
					// NONE means the skill removes every poison, so any poisoned candidate counts.
					if ( poisonKind == SYPoison.ePoisonKind.NONE )
					{
						// 전체 버프가 하나도 없으면 리스트에서 삭제
						if ( target.SkillManager.PoisonManager.PoisonList.Count == 0 )
							target_characters.Remove(target);
					} // end if
					else {
						// 해당 버프가 없으면 리스트에서 삭제
						if ( !target.SkillManager.PoisonManager.IsPosion(poisonKind) )
							target_characters.Remove(target);
					} // end else
				} // end foreach
				
				// A new random pick is taken from the filtered list.
				if ( target_characters.Count == 0 ) return false;
				target_character = target_characters[ UnityEngine.Random.Range(0, target_characters.Count) ];
				
				break;

			// Dispel needs a candidate with at least one buff.
			case "M_DISPELL":	// 버프 해제류
				// 버프가 있나 없나. 버프가 있는 사람을 리스트로
				foreach ( SYCharacterScript target in target_characters.ToArray() )
				{
					// Iterating a copy lets the loop remove entries.
					if ( target.SkillManager.BuffManager.BuffList.Count == 0 )
						target_characters.Remove(target);
				} // end foreach
				
				if ( target_characters.Count == 0 ) return false;
				target_character = target_characters[ UnityEngine.Random.Range(0, target_characters.Count) ];
				break;
		} // end switch
		
		// Other basic types keep the random pick from the target kind.
		return true;
	} // end CheckSkill_Possible

	// 기능 스킬을 발동해야 함 (대상이 자동 결정되어져 연출)
	public bool runSkill_AutoTarget(SYCharacterScript character, string skill_id)
	{
		// Loads the skill into m_SkillInfo, which runSkill_Position reads next, so the order of
		// these calls matters.
		m_SkillInfo = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("active_skill_list", skill_id, "skill_id");
		SYCharacterScript target_character = null;
		// Without a valid target nothing is run and false lets callers fall back.
		if ( !checkSkill_Possible(character, m_SkillInfo, ref target_character) ) return false;
		
		// A null target makes runSkill_Target use the caster's own cell.
		bool is_ok = runSkill_Target( character, target_character );
		// Active skill use counts for the PVP bonus only when the skill ran.
		if ( is_ok ) setPVPPoint(ePVP_Bonus_Point.Use_ActiveSkill);
		return is_ok;
	} // end runSkill_AutoTarget

	
	// ---------------------------------------
	// 몬스터의 턴이 넘어갈 때 몬스터 정지 상태 검토
	// ---------------------------------------
	public void actionMonsterTurnSkip(SYCharacterScript turn_character)
	{
		// Shows message 12075 with the monster's name, moves the camera to it, and passes its turn
		// after the default delay.
		hideDarkScreen();
		setMessage( Define.GetSYServerText(12075, turn_character.m_CharacterName), 0f);
		// Camera values are passed through to moveCamera as they are.
		moveCamera(turn_character.transform.localPosition, 1.3f, 0.2f, 0.4f);
		
		// Uses the default one-second delay with the queued-action check on.
		nextTurnDelay(turn_character);
	} // end actionMonsterTurnSkip
	
	/// <summary>
	/// Lost turn from shock or similar: optional message, then the next turn without checking
	/// queued actions.
	/// </summary>
	public void actionTurnSkip(SYCharacterScript turn_character, float delay, string message)
	{
		hideDarkScreen();
		
		// Empty messages are not shown, keeping the previous one.
		if ( message.Length > 0 )
			setMessage( message, 0f );

		// false skips the queued-action check, so the skipped character's pending action does not
		// run now.
		nextTurnDelay(turn_character, delay, false);
	} // end actionTurnSkip
	
	
	// ---------------------------------------
	// 아이템 사용 상태로 진입한다
	// ---------------------------------------
	public void runUseItem(string item_id)
	{
		// Loads the item, then enters item targeting through setStatus, which applies its own
		// checks.
		m_ItemInfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", item_id);
		// setStatus may refuse, which leaves m_ItemInfo loaded with no targeting shown.
		setStatus(Player_Status.Item_Ally_Target);
	} // end runUseItem
	
	// ---------------------------------------
	// 아이템을 사용함. 액션을 등록하고 사용한 아이템을 기록한다
	// ---------------------------------------
	public void runUseItem_Target(SYCharacterScript from_target, SYCharacterScript to_target)
	{
		//포션을 ALLY에게 사용
		// 액션 리스트에 추가한다.
		string itemID = SYDefine.convertObjectToString(m_ItemInfo, "item_id");
		// The item id comes from the loaded item info, not from the touch.
		SYActionManager.Instance.setUseItem(from_target, to_target, itemID);
		// The effect runs later through actionUseItem_Target.
		SYActionManager.Instance.play(from_target, false);
		
		// 사용한 아이템을 기록한다.
		useItem(itemID);
	} // end runUseItem_Target
	
	/// <summary>
	/// Applies the item to its target, plays the effect and sound, shows the item name and starts
	/// the next turn after 0.6 seconds.
	/// </summary>
	public void actionUseItem_Target(SYCharacterScript from_target, SYCharacterScript to_target, string item_id)
	{
		// The item is loaded again from the id passed in, so the result does not depend on earlier
		// state.
		m_ItemInfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", item_id);
		
		string type = SYDefine.convertObjectToString(m_ItemInfo, "type");
		int value = SYDefine.convertObjectToInt(m_ItemInfo, "value");
		string name = SYDefine.convertObjectToString(m_ItemInfo, "name");
		
		//--------------------------------
		switch ( type )
		{
			case "HP_POTION":
				// HP potions are boosted by the target's healing passive. Example: value 100 with
				// a 1.2 multiplier heals 120; the cast drops fractions.
				value = (int)( value * to_target.PassiveInfo.getActiveMultiChance(eSYPassiveSkill_Type.HEAL_HP_UP) );
				to_target.addHP(value);
				to_target.runEffectAutoFlipX("M_SKL_B_0042",0.6f, string.Empty, true);
				
				SoundManager.Instance.PlayEffectSound(42);
				setMessage(name);

				// The next turn starts from the target, so end-of-turn work in nextTurn applies to
				// the target rather than the user.
				nextTurnDelay( to_target, 0.6f );
				break;
			
			case "SP_POTION":
				// SP potions are not boosted by passives.
				to_target.addMP(value);
				to_target.runEffectAutoFlipX("M_SKL_B_0043",0.6f, string.Empty, true);
				
				SoundManager.Instance.PlayEffectSound(42);
				setMessage(name);

				nextTurnDelay(to_target, 0.6f );
				break;
			
			case "UNPOISON_POTION":
				// Value picks the cure: 1 to 5 remove one poison each, 6 revives, 0 removes all.
				switch ( value )
				{
					case 1: to_target.SkillManager.PoisonManager.removePoison(SYPoison.ePoisonKind.POISON); break;
					case 2: to_target.SkillManager.PoisonManager.removePoison(SYPoison.ePoisonKind.STONE); break;
					case 3: to_target.SkillManager.PoisonManager.removePoison(SYPoison.ePoisonKind.PANIC); break;
					case 4: to_target.SkillManager.PoisonManager.removePoison(SYPoison.ePoisonKind.SILENCE); break;
					case 5: to_target.SkillManager.PoisonManager.removePoison(SYPoison.ePoisonKind.BLIND); break;
					// Revive restores 10% of MaxHP using integer division. Example: MaxHP 95 gives
					// 9 HP.
					case 6: reviveCharacter(to_target); to_target.setHP(to_target.MaxHP/10); break;
					case 0: to_target.SkillManager.PoisonManager.removeAllPoison(); break;
				} // end switch
				to_target.runEffectAutoFlipX("M_SKL_B_0044",0.6f, string.Empty, true);

				SoundManager.Instance.PlayEffectSound(42);
				setMessage(name);
				
				// All cure kinds share the same effect and delay.
				nextTurnDelay( to_target, 0.6f );
				break;
		} // end switch
	} // end actionUseItem_Target
	
	// ---------------------------------------
	// 3 해당 타겟 스킬 시작
	// ---------------------------------------
	public void runSkill(int pos_x, int pos_y, string skill_id)
	{
		// Runs a skill chosen by the player at a target cell; tutorials replace the skill id with
		// the one from the tutorial data.
		SYCharacterScript turn_character = getTurnCharacter();
		
		// 튜토리얼 미션일때는 튜토리얼 데이터에 저장되어져 있는 스킬로 변경
		if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
		{
			// The chosen skill id is ignored in tutorials.
			skill_id = SYTutorialManager.Instance.getSkillID();
		} // end if

		// m_SkillInfo must be set before runSkill_Position reads it.
		m_SkillInfo = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("active_skill_list", skill_id, "skill_id");
		
		// On success, element arrows switch to the skill's element and buttons are disabled.
		if ( runSkill_Position( turn_character, pos_x, pos_y ) )
		{
			if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
				SYTutorialManager.Instance.TutorialUI.clearScreen();
				
			// The element value is parsed with int.Parse, so the skill data must hold a number
			// there.
			showElementArrow_AllMonster(turn_character, int.Parse(m_SkillInfo["element"].ToString()));
			updateDisableButton(true);
		} // end if
		
		// 튜토리얼이고, 스킬을 쓸 수 없는 경우 타겟팅 화면으로 돌아감.
		else if ( SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission )
		{
			// A failed tutorial skill restores the tutorial targeting screen.
			SYTutorialUI tutorialUI = m_GameLayer.GetComponent<SYTutorialUI>();
			if ( tutorialUI )
			{
				tutorialUI.setting();
			}
		}
	} // end runSkill
	
	// 연속 공격을 실행함. 실행된 경우 리턴 true
	public bool checkDoubleAttack(SYCharacterScript from_target, SYCharacterScript to_target)
	{
		// Follow-ups apply only to attacks on the other side.
		if ( from_target.IsEnemy == to_target.IsEnemy ) return false;
		
		// One chain at a time: while a chain runs, its own attacks cannot start another.
		if ( m_double_attack_character != null ) return false;
		
		// Gathers every other character on the attacker's side that has the double attack
		// sub-buff.
		m_double_attack_list.Clear();
		// 같은 팀수 중에 확률적으로 실행가능한 캐릭터들 검색함.
		if ( from_target.IsEnemy )
		{
			foreach ( SYCharacterScript character in m_Monsters )
			{
				if ( from_target.Equals(character) ) continue; // 자기자신
				if ( character.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.P_DOUBLE_ATTACK) != null )
					m_double_attack_list.Add(character);
			} // end foreach
		}
		else
		{
			foreach ( SYCharacterScript character in m_Player )
			{
				if ( from_target.Equals(character) ) continue; // 자기자신
				if ( character.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.P_DOUBLE_ATTACK) != null )
					m_double_attack_list.Add(character);
			} // end foreach
		} // end else
		
		// 연속공격이 가능한가
		if ( m_double_attack_list.Count > 0 )
		{
			// The attacker is saved so nextTurn ends the chain with its end-of-turn work.
			m_double_attack_character = from_target;
			// The follow-ups run in a coroutine against the same target.
			StartCoroutine(C_doubleAttack(to_target));
			return true;
		}
		
		return false;
	} // end checkDoubleAttack
	
	/// <summary>
	/// Each follow-up waits 0.4 seconds unless skipping; every attacker but the last has
	/// Is_NextTurn cleared, so only the last attack passes the turn on.
	/// </summary>
	private IEnumerator C_doubleAttack(SYCharacterScript to_target)
	{
		for ( int i=0; i<m_double_attack_list.Count; ++i )
		{
			// Skip mode runs all follow-ups without waits.
			if ( !IsSkip() )
				yield return new WaitForSeconds(0.4f);
			
			// 연발 판단
			SYCharacterScript character = m_double_attack_list[i];
			// Example: three followers; the first two do not pass the turn and the third does.
			if ( i+1 < m_double_attack_list.Count )
				character.Is_NextTurn = false;
			
			// attack returns without acting if the battle stopped, and shock may still skip a
			// follow-up.
			attack(character, to_target);
		} // end foreach
	} // end C_doubleAttack
	
	// ---------------------------------------
	// 스킬을 실행하기 위한 대상의 정보를 검토.
	// ---------------------------------------
	public bool runSkill_Target(SYCharacterScript from_target, SYCharacterScript to_target = null)
	{
		// Targets the target's cell, or the caster's own cell when no target is given.
		int find_px = from_target.PosX;
		int find_py = from_target.PosY;
		// Unity null check, so a destroyed target counts as none.
		if ( to_target )
		{
			find_px = to_target.PosX;
			find_py = to_target.PosY;
		}
		// The actual cast happens in runSkill_Position.
		return runSkill_Position( from_target, find_px, find_py );
	} // end runSkill_Target
	
	/// <summary>
	/// Casts m_SkillInfo at a cell; shock may replace the cast with a lost turn.
	/// </summary>
	public bool runSkill_Position( SYCharacterScript from_target, int pos_x, int pos_y)
	{
		// 디버프로 정지 상태 돌입시 
		if ( from_target.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SHOCK) && UnityEngine.Random.Range(0,100) >= 60 )
		{
			// A shock skip returns true since the turn was used.
			SYActionManager.Instance.setSkip(from_target, 1f, Define.GetSYServerText(12079, from_target.m_CharacterName));
			SYActionManager.Instance.play(from_target, false);
			return true;
		} // end if
		// runSkill_Attack returns whether the skill went ahead.
		bool is_next = from_target.runSkill_Attack( m_SkillInfo, pos_x, pos_y);
		// A refused skill resets the caster's skill info and returns status to Ready so the player
		// can choose again.
		if ( !is_next )
		{
			from_target.SkillInfo = null;
			m_Status = Player_Status.Ready;
			
			// The message is cleared only when skill data was loaded.
			if ( m_SkillInfo != null )
				setMessage(0, 0f);
		}
		return is_next;
	} // end runSkill_Position

	
	// ---------------------------------------
	// 공격하기 위한 대상만 지정해줌. 
	//	그 다음에 공속에 따른 처리를 해야함.
	// ---------------------------------------
	public void attack( SYCharacterScript target_from, SYCharacterScript target_to )
	{
		// Queues a normal attack, or ends the turn when there is no target.
		if(!m_is_Running) return;

		// 디버프로 정지 상태 돌입시 
		if ( target_from.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SHOCK) && UnityEngine.Random.Range(0,100) >= 60 )
		{
			SYActionManager.Instance.setSkip(target_from, 1f, Define.GetSYServerText(12079, target_from.m_CharacterName));
			SYActionManager.Instance.play(target_from, false);
			return;
		} // end if
		
		// 없으면 턴을 넘김
		if ( target_to == null ) { nextTurn(target_from); return; }
			
		// The hit is carried out later through actionAttack.
		SYActionManager.Instance.setNormalAttack(target_from, target_to);
		SYActionManager.Instance.play(target_from, false);
	} // end attack
	
	/// <summary>
	/// Starts the attack animation and tries to start a double-attack chain.
	/// </summary>
	public void actionAttack(SYCharacterScript target_from, SYCharacterScript target_to)
	{
		// Attack status blocks other commands until the next turn.
		m_Status = Player_Status.Attack;
		hideDarkScreen();
		// startAttack receives the target before the chain check, so the first hit comes before
		// the follow-ups.
		target_from.startAttack(target_to);
		
		// 공격하면서 연속뎀이 가능한지 판단
		if ( checkDoubleAttack(target_from, target_to) )
			target_from.Is_NextTurn = false;
	} // end actionAttack
	
	
	// ---------------------------------------
	// 죽는 대상을 지운다
	// ---------------------------------------
	public void die(SYCharacterScript character)
	{
		// Adds rewards when an enemy-side monster dies; other characters give nothing.
		switch( character.CharacterType )
		{
			case Character_Type.Monster:
				// Player-side monsters such as summons give no reward.
				if ( !character.IsEnemy ) return;
				
				SYMonsterScript monster = (SYMonsterScript)character;
				
				// Experience and gold are added at once; item rewards are counted when their
				// effect reports back.
				m_total_reward_exp += monster.Reward_Exp;
				m_total_reward_gold += monster.Reward_Gold;
				
				// A reward item spawns a flying effect at the monster's position on the top layer,
				// which calls responseEffectItem when done.
				if ( monster.Reward_Item != null )
				{
					GameObject obj = SYResourceManager.loadAssetGameObject("ui_game", "EffectMissionItem");
					int zorder = SYSceneManager.Instance.m_MainLayer.findTopDepth();
					GameObject child = SYSceneManager.Instance.m_MainLayer.addChild(obj, zorder);
					EffectMissionItem item_effect = child.GetComponent<EffectMissionItem>();
					// The callback runs when the effect signals it, which may be after more turns
					// have passed.
					item_effect.init(monster.transform.localPosition, monster.Reward_Item, responseEffectItem);
				} // end if
				
				// Gold total is redrawn right away.
				updateScreen();
				break;
		} // end switch
	} // end die
	
	/// <summary>
	/// Counts each finished reward effect toward the item total, and adds point rewards to the
	/// user's gacha_point.
	/// </summary>
	private void responseEffectItem(EffectMissionItem sender)
	{
		// Both keys are read with the indexer, so reward data without type or value throws.
		string type = sender.RewardItem["type"].ToString();
		string value = sender.RewardItem["value"].ToString();
		
		switch ( type )
		{
		case "ITEM":
		case "WEAPON":
			// Items, weapons, points and gold all add one to the box count; other types add
			// nothing.
			m_total_reward_item ++;
			break;
			
		case "POINT":
			m_total_reward_item ++;
			// Value is parsed with int.Parse and added through the data manager.
			SYGameDataManager.Instance.sumUserInfo("gacha_point", int.Parse(value));
			break;
			
		case "GOLD":
			m_total_reward_item++;
			break;
		}
		
		// Redraws the box count after each reward.
		updateScreen();
	}
}
