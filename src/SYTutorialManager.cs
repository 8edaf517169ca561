/*
 * Runs a scripted tutorial from a list of step dictionaries, one step at a time. startTutorialGame
 * loads the list and calls next(), which reads the current step's scene_type and begin_effect,
 * finds or spawns the acting character into m_NowPlayer and plays its entrance. StartAction,
 * called directly or after C_delayAction, then applies facing, expression and motion and shows the
 * speech text. When the text box declines, StartBranch shows choices, or nextTutorial hands
 * control back to next(). m_TutorialData (the current step) and m_NowPlayer are shared by every
 * method, and the TutorialLayer setter must run before any step that stages characters or UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SYTutorialManager : MonoBehaviour
{
	private string m_TutorialName = string.Empty;						// 튜토리얼용 UI 이름
	/// <summary>
	/// Holds the current step's dictionary; the getters at the end of the class and StartAction all
	/// read from it.
	/// </summary>
	private Dictionary<string, object> m_TutorialData;					// 튜토리얼 조건 데이터
	/// <summary>
	/// Character acted on by the current step; the NPC type and unknown types leave it as the
	/// previous step's character.
	/// </summary>
	private SYCharacterScript m_NowPlayer;								// 연출 대상자
	public eTutorialDebugStep m_DebugStep;								// 튜토리얼 실행 모드
	
	// UI 요청 횟수
	private Dictionary<string, int> m_TutorialProgressList = new Dictionary<string, int>();	// key name, 현재 프로그래스 값

	private bool m_IsTutorial;
	private int m_TutorialIndex;
	private ArrayList m_TutorialList;
	private TutorialUI m_TutorialLayer;

	private SYTutorialUI m_TutorialUI;

	private string m_Branch_ID = string.Empty;
	
	// Singleton
	private static SYTutorialManager s_instance = null;
	
	public bool IsTutorial { get { return m_IsTutorial; } set { m_IsTutorial = value; } }

	public Dictionary<string, object> TutorialData { get { return m_TutorialData; } }
	public SYCharacterScript NowPlayer { get { return m_NowPlayer; } }
	
	/// <summary>
	/// Also caches the SYTutorialUI component from the same object, so TutorialUI stays in step
	/// with the layer.
	/// </summary>
	public TutorialUI TutorialLayer { set { m_TutorialLayer = value; m_TutorialUI = m_TutorialLayer.GetComponent<SYTutorialUI>(); } }
	public SYTutorialUI TutorialUI { get { return m_TutorialUI; } }

	public enum eTutorialDebugStep
	{
		none = 0,			// 튜토리얼
		mission,			// 미션
		smith				// 대장간
	}

	public static SYTutorialManager Instance
    {
        get
        {
            // Lazy lookup: uses an existing scene instance if one exists, and otherwise creates a
            // new GameObject carrying this component.
            if(null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(SYTutorialManager)) as SYTutorialManager;
                if(null == s_instance)
                {
                    s_instance = new GameObject("SYTutorialManager").AddComponent<SYTutorialManager>();
                }
            }
            return s_instance;
        }
    }
	// Use this for initialization
	void Start () {
		// Overrides whatever Instance found, so the object that actually started is the singleton,
		// and keeps it alive across scene loads.
		s_instance = this;

		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Linear search of the game's player list by m_ID; returns the first match, or null when none
	/// matches.
	/// </summary>
	public SYCharacterScript findPlayer(string character_id)
	{
		List<SYCharacterScript> list_character = SYGameLogicProcess.Instance.Players;
		foreach(SYCharacterScript character in list_character)
		{
			if(character.m_ID.Equals(character_id) == true)
			{
				return character;
			}
		}
		return null;
	}
	public SYCharacterScript findRandomPlayer()
	{
		List<SYCharacterScript> list_character = SYGameLogicProcess.Instance.Players;
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1;
		// an empty list makes the index access throw.
		return list_character[UnityEngine.Random.Range(0, list_character.Count)];
	}

	public SYCharacterScript findMonster(string character_id)
	{
		List<SYCharacterScript> list_character = SYGameLogicProcess.Instance.Monsters;
		foreach(SYCharacterScript character in list_character)
		{
			if(character.m_ID.Equals(character_id) == true)
			{
				return character;
			}
		}
		return null;
	}
	public SYCharacterScript findRandomMonster()
	{
		List<SYCharacterScript> list_character = SYGameLogicProcess.Instance.Monsters;
		return list_character[UnityEngine.Random.Range(0, list_character.Count)];
	}

	/// <summary>
	/// Returns a per-name call counter: the first call for a name gives 0, the next gives 1, and so
	/// on. Outside a tutorial it returns 0 and counts nothing.
	/// </summary>
	public int setTutorialUI(string name)
	{
		if(m_IsTutorial == false)
		{
			return 0;
		}
		m_TutorialName = name;
		if(m_TutorialProgressList.ContainsKey(name) == true)
		{
			m_TutorialProgressList[name] ++;
		}
		else
		{
			// 최초 요청시 튜토리얼 index(0, 1, 2, 3...)
			m_TutorialProgressList[name] = 0;
		}
		return m_TutorialProgressList[name];
	}

	public int getSubIndex(string name)
	{
		if(m_IsTutorial == false)
		{
			return 0;
		}
		// Reads the counter for the name most recently passed to setTutorialUI.
		return m_TutorialProgressList[m_TutorialName];
	}
	
	public void startTutorialGame()
	{
		Dictionary<string, object> tutorial_list = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("tutorial_mission_list");
		string first_character = SYGameDataManager.Instance.getStoryValue("first_character");
		m_TutorialList = SYDefine.convertObjectToArray(tutorial_list, first_character);
		
		// Starts at -1 because next() increments before reading, so the first step shown is index
		// 0.
		m_TutorialIndex = -1;
		m_IsTutorial = true;
		
		next();
	}
	
	public string getBeginEffect()
	{
		string begin_effect = SYDefine.convertObjectToString(m_TutorialData, "begin_effect");
		return begin_effect;
	}

	public void end()
	{
		// Sets the index to the list length, so the next call to next() runs past the end and
		// loads the Smithy scene.
		m_TutorialIndex = m_TutorialList.Count;
	}

	public void next()
	{
		if(m_IsTutorial == false)
		{
			return;
		}

		// Every call moves one step forward; once the index reaches the list length the tutorial
		// leaves through the Smithy loading scene.
		m_TutorialIndex += 1;
		if(m_TutorialList.Count <= m_TutorialIndex)
		{
			SYLoadingManager.Instance.runLoadingScene(Layer_Index.Smithy);
			return;
		}

		if(m_TutorialLayer)
			m_TutorialLayer.objDRAGDROP.gameObject.SetActive(false);

		m_TutorialData = (Dictionary<string, object>)m_TutorialList[m_TutorialIndex];
		Dictionary<string, object> next_tutorial_data = null;
		// Looks ahead one step so the COME_L and COME_R entrances can chain into a following step
		// with the same effect.
		if(m_TutorialList.Count > m_TutorialIndex + 1)
		{
			next_tutorial_data = (Dictionary<string, object>)m_TutorialList[m_TutorialIndex + 1];
		}
		string scene_type = SYDefine.convertObjectToString(m_TutorialData, "scene_type");
		switch(scene_type)
		{
		case "BLACKSPEECH":
			// 블랙스피치
			SYSceneManager.Instance.replaceLayer(Layer_Index.TutorialBlackSpeech);
			break;
		case "MISSION":
			// 튜토리얼 미션
			if(SYSceneManager.Instance.nowLayerIndex != Layer_Index.TutorialUI)
			{
				// Example: next() moves the index from 3 to 4 and finds a MISSION step outside the
				// TutorialUI layer; the index is set back to 3, so the next() call after loading
				// lands on step 4 again.
				m_TutorialIndex -= 1;	// 미션으로 이동 후 튜토리얼 이동하기 때문에 리로딩 후 현재 튜토리얼 다시 로드해야함.
				SYLoadingManager.Instance.runLoadingScene(Layer_Index.TutorialUI);
				return;
			}
			break;
		case "NEXTSTAGE":
			// 다음 스테이지
			SYGameLogicProcess.Instance.stageClear();
			return;
		case "ELEMENT":
			// 속성 튜토리얼
			SYPopupManager.Instance.pushPopup(Popup_Index.Tutorial_Elementmap);
			return;
		case "RESULT":
			// 튜토리얼 결과 화면
			// 프리미엄 던전 정보 얻고 결과 화면으로 넘어간다.
			SYGameDataManager.Instance.requestTutorialMission();
			return;
		}
		
		string active_character_type = SYDefine.convertObjectToString(m_TutorialData, "active_character_type");
		string active_character_id = SYDefine.convertObjectToString(m_TutorialData, "active_character_id");
		// IDs of zero or one character count as "no actor", and the step ends here.
		if(active_character_id.Length <= 1)
		{
			// 유저 대사로 자동으로 애니메이션 다음 으로 넘어감.
			return;
		}
		string attack_target_id = SYDefine.convertObjectToString(m_TutorialData, "attack_target_id");
		string resource_id = SYDefine.convertObjectToString(m_TutorialData, "active_character_resource_id");
		int boss_flag = SYDefine.convertObjectToInt(m_TutorialData, "boss_flag");
		int hp = SYDefine.convertObjectToInt(m_TutorialData, "maxhp");
		int sp = SYDefine.convertObjectToInt(m_TutorialData, "sp");
		int max_sp = SYDefine.convertObjectToInt(m_TutorialData, "maxsp");
		string begin_effect = SYDefine.convertObjectToString(m_TutorialData, "begin_effect");
		switch(active_character_type)
		{
		case "USER":
			m_NowPlayer = findPlayer(active_character_id);
			if(m_NowPlayer == null)
			{
				switch(begin_effect)
				{
				case "SET":
				case "COME_L":
				case "COME_R":
				case "WARP":
					// Spawns the user character only for entrance effects; with maxhp of 0 or
					// less, its HP/SP bar and element icon are hidden instead of filled.
					m_NowPlayer = m_TutorialLayer.loadPlayer(active_character_id, resource_id);
					if(hp > 0)
					{
						m_NowPlayer.setMaxHP(hp);
						m_NowPlayer.setHP(hp);
						m_NowPlayer.setMaxMP(max_sp);
						m_NowPlayer.setMP(sp);
					}
					else
					{
						m_NowPlayer.m_BaseHPSP.SetActive(false);
						m_NowPlayer.m_CharacterElement.gameObject.SetActive(false);
					}
					break;
				}
				if(m_NowPlayer == null)
				{
					// Fallback: if the ID neither matched nor spawned, a random existing player
					// acts instead.
					m_NowPlayer = findRandomPlayer();
				}
			}
			break;
		case "MONSTER":
			m_NowPlayer = findMonster(active_character_id);
			if(m_NowPlayer == null)
			{
				switch(begin_effect)
				{
				case "SET":
				case "COME_L":
				case "COME_R":
				case "WARP":
					// Unlike the USER case, monster stats are set from the step even when maxhp is
					// 0.
					m_NowPlayer = m_TutorialLayer.loadMonster(active_character_id, resource_id, boss_flag);
					m_NowPlayer.setMaxHP(hp);
					m_NowPlayer.setHP(hp);
					m_NowPlayer.setMaxMP(max_sp);
					m_NowPlayer.setMP(sp);
					break;
				}
				if(m_NowPlayer == null)
				{
					m_NowPlayer = findRandomMonster();
				}
			}
			break;
		case "NPC":
			break;
		}
		
		// Only a boss_flag of exactly 1 switches to the Raid track and plays the boss encounter
		// effect; SET and the COME entrances also wait an extra 2.5 seconds for it.
		if(boss_flag == 1)
		{
			SoundManager.Instance.PlayBgm(SoundManager.SoundBGM.Raid);

			// 보스 등장!!
			SYEffectManager.Instance.pushEffect(Effect_Index.BossEncounter);
		}
		// are you ready~ 방어자세를 취하는것을 방지함.
		m_NowPlayer.DefenseStop();
		// clear screen
		clearScreen();
		
		int base_index = SYDefine.convertObjectToInt(m_TutorialData, "base");
		switch(begin_effect)
		{
		// Hides the HP/SP bars and element icons of every player and monster, then starts the
		// action at once with no delay.
		case "CLEAR_SCREEN":
			// clear screen
			m_TutorialLayer.hideAllScreen();
			
			List<SYCharacterScript> list_player = SYGameLogicProcess.Instance.Players;
			foreach(SYCharacterScript player in list_player)
			{
				player.m_BaseHPSP.SetActive(false);
				player.m_CharacterElement.gameObject.SetActive(false);
			}
			List<SYCharacterScript> list_monster = SYGameLogicProcess.Instance.Monsters;
			foreach(SYCharacterScript monster in list_monster)
			{
				monster.m_BaseHPSP.SetActive(false);
				monster.m_CharacterElement.gameObject.SetActive(false);
			}
			
			StartAction();
			break;
		case "SET":
			m_NowPlayer.setTutorialPosition(base_index);
			if(boss_flag == 1)
			{
				// 보스 등장일때는 조금 더 텀을둔다...
				StartCoroutine(C_delayAction(2.5f));
			}
			else
			{
				StartAction();
			}
			break;
		case "COME_L":
			// ~ 에서 등장하는 연출
			m_NowPlayer.setTutorialPosition(base_index);
			m_NowPlayer.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, true);

			if(next_tutorial_data != null)
			{
				string next_begin = SYDefine.convertObjectToString(next_tutorial_data, "begin_effect");
				// Consecutive entrances run together. If steps 3, 4 and 5 are all COME_L, steps 3
				// and 4 recurse into next() right away, and only step 5 schedules StartAction,
				// after m_ShowMonsterDuration (plus 2.5 seconds for a boss).
				if(next_begin.Equals(begin_effect) == true)
				{
					next();
					break;	// 다음 대상자도 같은 연출효과면 바로 다음으로 넘어감.
				}
			}

			if(boss_flag == 1)
			{
				// 보스 등장일때는 조금 더 텀을둔다...
				StartCoroutine(C_delayAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration + 2.5f));
			}
			else
			{
				StartCoroutine(C_delayAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration));
			}
			break;
		case "COME_R":
			// ~ 에서 등장하는 연출
			m_NowPlayer.setTutorialPosition(base_index);
			m_NowPlayer.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, false);
			
			if(next_tutorial_data != null)
			{
				string next_begin = SYDefine.convertObjectToString(next_tutorial_data, "begin_effect");
				if(next_begin.Equals(begin_effect) == true)
				{
					next();
					break;	// 다음 대상자도 같은 연출효과면 바로 다음으로 넘어감.
				}
			}
			
			if(boss_flag == 1)
			{
				// 보스 등장일때는 조금 더 텀을둔다...
				StartCoroutine(C_delayAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration + 2.5f));
			}
			else
			{
				StartCoroutine(C_delayAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration));
			}
			break;
		case "WARP":
			// ~ 에서 워프해서 등장하는 연출
			m_NowPlayer.setTutorialPosition(base_index);
			m_NowPlayer.runFadeIn(SYGameLogicProcess.Instance.m_ShowMonsterDuration);
			StartCoroutine(C_delayAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration));
			break;
		case "MOVE":
			// 기존에 위치하고 있던 곳에서 새로운 포지션으로 이동
			Vector3 move_pos = m_NowPlayer.convertTutorialPosition(base_index, true);
			m_NowPlayer.moveAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, move_pos);
			StartCoroutine(C_delayAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration));
			break;
		case "ATTACK":
			if(attack_target_id.Length > 1)
			{
				SYCharacterScript enemy = null;
				// Targets the opposing side: an enemy actor attacks a player, and anyone else
				// attacks a monster, with a random one used when the ID is not found. This case
				// never calls StartAction itself.
				if(m_NowPlayer.IsEnemy == true)
				{
					enemy = findPlayer(attack_target_id);
				}
				else
				{
					enemy = findMonster(attack_target_id);
				}
				if(enemy == null)
				{
					if(m_NowPlayer.IsEnemy == true)
					{
						enemy = findRandomPlayer();
					}
					else
					{
						enemy = findRandomMonster();
					}
				}
				if(enemy)
				{
					SYGameLogicProcess.Instance.attack(m_NowPlayer, enemy);
				}
			}
			else
			{
				// 공격 대상이 지정되지 않은 경우는 스킬 발동 전 - are you ready? 상태...
				SYGameLogicProcess.Instance.setStatus(Player_Status.Ready);
				SYGameLogicProcess.Instance.showDarkScreen(m_NowPlayer);
			}
			break;
		case "BUTTON_SKILL":
			// 버튼 보이기 SKILL 버튼을 보여주고 나머지 리젝트 버튼으로 만듦.
			m_TutorialLayer.m_TextBox.gameObject.SetActive(true);
			SYGameLogicProcess.Instance.setStatus(Player_Status.Ready);
			// The BUTTON_ steps share one setup: show the text box, enter Ready status, pass false
			// to CommandButtonDisable, and register exactly one button with the tutorial UI.
			// nextTutorial then waits for that button instead of advancing.
			m_TutorialLayer.CommandButtonDisable(false);		// 비 활성화 - 튜토리얼 대상 버튼만 활성화함.
			m_TutorialUI.addTutorialButton(m_TutorialLayer.buttonSkillList[0].gameObject);
			
			// 튜토리얼 UI의 DRAGDROP 보여준다...
			m_TutorialLayer.objDRAGDROP.gameObject.SetActive(true);
			m_TutorialLayer.objDRAGDROP.StartAction();

			break;
		case "BUTTON_ITEM":
			// 버튼 보이기 ITEM 버튼을 보여주고 나머지 리젝트 버튼으로 만듦.
			m_TutorialLayer.m_TextBox.gameObject.SetActive(true);
			SYGameLogicProcess.Instance.setStatus(Player_Status.Ready);
			m_TutorialLayer.CommandButtonDisable(false);		// 비 활성화 - 튜토리얼 대상 버튼만 활성화함.
			m_TutorialUI.addTutorialButton(m_TutorialLayer.buttonItem.gameObject);
			break;
		case "BUTTON_GUARD":
			// 버튼 보이기 GUARD 버튼을 보여주고 나머지 리젝트 버튼으로 만듦.
			m_TutorialLayer.m_TextBox.gameObject.SetActive(true);
			SYGameLogicProcess.Instance.setStatus(Player_Status.Ready);
			m_TutorialLayer.CommandButtonDisable(false);		// 비 활성화 - 튜토리얼 대상 버튼만 활성화함.
			m_TutorialUI.addTutorialButton(m_TutorialLayer.buttonGuard.gameObject);
			break;
		case "BUTTON_MOVE":
			// 버튼 보이기 MOVE 버튼을 보여주고 나머지 리젝트 버튼으로 만듦.
			m_TutorialLayer.m_TextBox.gameObject.SetActive(true);
			SYGameLogicProcess.Instance.setStatus(Player_Status.Ready);
			m_TutorialLayer.CommandButtonDisable(false);		// 비 활성화 - 튜토리얼 대상 버튼만 활성화함.
			m_TutorialUI.addTutorialButton(m_TutorialLayer.buttonMove.gameObject);
			break;
		case "BUTTON_MOVE_2":
			// Only points the arrow at the base position; no button is registered and StartAction
			// is not called.
			updateArrowPosition();
			break;
		case "NONE":
			StartAction();
			break;
		}
	}

	/// <summary>
	/// Reads m_TutorialData only after the wait, so it acts on whatever step is current when the
	/// delay ends.
	/// </summary>
	IEnumerator C_delayAction(float duration)
	{
		yield return new WaitForSeconds(duration);
		
		StartAction();
	}

	public void StartAction()
	{
		string direction = SYDefine.convertObjectToString(m_TutorialData, "direction");
		// Direction is mirrored by side. For a user character, "L" sets IsFlipX to true; for any
		// other type, "L" sets it to false. Other values leave the facing unchanged.
		if(m_NowPlayer.CharacterType == Character_Type.User)
		{
			switch(direction)
			{
			case "L":
				m_NowPlayer.IsFlipX = true;
				break;
			case "R":
				m_NowPlayer.IsFlipX = false;
				break;
			}
		}
		else
		{
			switch(direction)
			{
			case "L":
				m_NowPlayer.IsFlipX = false;
				break;
			case "R":
				m_NowPlayer.IsFlipX = true;
				break;
			}
		}
		int expression = SYDefine.convertObjectToInt(m_TutorialData, "expression");
		m_NowPlayer.Expression = expression;
		int motion = SYDefine.convertObjectToInt(m_TutorialData, "motion");
		setMotion(motion);
		
		string speech_text = SYDefine.convertObjectToString(m_TutorialData, "speech_text");
		speech_text = SYDefine.convertStringNewLine(speech_text);

		string nickname = SYDefine.convertObjectToString(SYGameDataManager.Instance.getUserInfo(), "nickname");
		// Turns the full-width percent sign into an ASCII one first, so both spellings of the
		// [%s1] placeholder are replaced by the player's nickname.
		speech_text = speech_text.Replace("[％s", "[%s");
		speech_text = speech_text.Replace("[%s1]", nickname);
		
		bool is_right = false;
		// A tutorial place of 7 or higher shows the speech bubble on the right side.
		if(m_NowPlayer.TutorialPlace >= 7)
		{
			is_right = true;
		}
		// A false return from setText means no speech bubble was shown, and the step moves on
		// through StartBranch.
		bool is_view_text = m_TutorialLayer.m_TextBox.setText(speech_text, m_NowPlayer.transform.localPosition, is_right);
		if(is_view_text == true)
		{
			// 말주머니 이모티콘 처리
			int emotion = SYDefine.convertObjectToInt(m_TutorialData, "emotion");
			m_TutorialLayer.m_TextBox.setEmoticon(emotion);
		}
		else
		{
			// 분기점
			StartBranch();
		}
	}
	
	/// <summary>
	/// Maps motion codes 1 to 7 to character animations; any other code, including 0, leaves the
	/// current animation playing.
	/// </summary>
	private void setMotion(int motion)
	{
		// index에 따른 모션 출력
		switch(motion)
		{
		case 1:
			m_NowPlayer.runIdleNoWapon();
			break;
		case 2:
			m_NowPlayer.runPinch();
			break;
		case 3:
			m_NowPlayer.runIdle();
			break;
		case 4:
			m_NowPlayer.runAttackOnce_M();
			break;
		case 5:
			m_NowPlayer.runDie();
			break;
		case 6:
			m_NowPlayer.runWin();
			break;
		case 7:
			m_NowPlayer.runAttackOnce_A();
			break;
		}
	}

	/// <summary>
	/// Button steps return without advancing, because the highlighted button drives progress. Every
	/// other step hides the speech box and moves on through next().
	/// </summary>
	void nextTutorial()
	{
		string begin_effect = SYDefine.convertObjectToString(m_TutorialData, "begin_effect");
		switch(begin_effect)
		{
		case "BUTTON_SKILL":
		case "BUTTON_ITEM":
		case "BUTTON_GUARD":
		case "BUTTON_MOVE":
		case "BUTTON_MOVE_2":
			break;
		default:
			//
			// 말풍선을 벗어나는 버튼...
			//
			m_TutorialLayer.m_TextBox.gameObject.SetActive(false);
			next();
			break;
		}
	}

	public void StartBranch()
	{
		string branch1_text = SYDefine.convertObjectToString(m_TutorialData, "branch1_text");
		string branch2_text = SYDefine.convertObjectToString(m_TutorialData, "branch2_text");
		// The branch UI appears if either label is present; a missing label leaves that button's
		// text unchanged.
		if(branch1_text.Length > 0 || branch2_text.Length > 0)
		{
			string character_name = SYDefine.convertObjectToString(m_TutorialData, "character_name");
			string speech_text = SYDefine.convertObjectToString(m_TutorialData, "speech_text");
			speech_text = SYDefine.convertStringNewLine(speech_text);
			m_TutorialLayer.m_TopTextBox.setTextCenter(speech_text, false);
			
			if(branch1_text.Length > 0)
			{
				m_TutorialLayer.m_buttonYes.setText(branch1_text);
			}
			if(branch2_text.Length > 0)
			{
				m_TutorialLayer.m_buttonNo.setText(branch2_text);
			}
		}
		else
		{
			nextTutorial();
		}
	}
	
	public void btnBranch(bool isYes)
	{
		string branch1_id = SYDefine.convertObjectToString(m_TutorialData, "branch1_id");
		string branch2_id = SYDefine.convertObjectToString(m_TutorialData, "branch2_id");
		if(isYes == true)
		{
			m_Branch_ID = branch1_id;
		}
		else
		{
			m_Branch_ID = branch2_id;
		}
		
		// Jumps to the first step whose tutorial_id matches the chosen branch ID. Example: a match
		// at index 12 sets the index to 11, and next() then lands on 12. If nothing matches, the
		// index stays where it was.
		for(int i=0; i<m_TutorialList.Count; i++)
		{
			Dictionary<string, object> tutorial_data = (Dictionary<string, object>)m_TutorialList[i];
			string tutorial_id = SYDefine.convertObjectToString(tutorial_data, "tutorial_id");
			if(tutorial_id.Equals(m_Branch_ID) == true)
			{
				m_TutorialIndex = i - 1; // next 함수에서 다음으로 넘기기 때문에 - 1로 돌림.
				next();
				break;
			}
		}
	}
	
	/// <summary>
	/// Undoes the button-step setup: resets the tutorial UI, passes true to CommandButtonDisable
	/// (the button steps pass false) and hides the arrow.
	/// </summary>
	public void clearScreen()
	{
		// UI 초기화
		m_TutorialUI.resetTutorialUI();

		m_TutorialLayer.CommandButtonDisable(true);
		m_TutorialLayer.hideArrowImage();
	}
	
	public void updateArrowPosition()
	{
		int base_index = SYDefine.convertObjectToInt(m_TutorialData, "base");
		Vector3 position = m_NowPlayer.convertTutorialPosition(base_index, false);
		m_TutorialLayer.setArrowImage(position);
	}
	
	/// <summary>
	/// These getters read fields of the current step only, so their results change whenever next()
	/// or btnBranch moves to another step.
	/// </summary>
	public int getBase()
	{
		int base_index = SYDefine.convertObjectToInt(m_TutorialData, "base");
		return base_index;
	}

	public int getAttackDamage()
	{
		int attack_damage = SYDefine.convertObjectToInt(m_TutorialData, "attack_damage");
		return attack_damage;
	}

	public string getPassiveID()
	{
		string attack_passive_id = SYDefine.convertObjectToString(m_TutorialData, "attack_passive_id");
		return attack_passive_id;
	}
	
	public string getSkillID()
	{
		string skill_id = SYDefine.convertObjectToString(m_TutorialData, "skill_id");
		return skill_id;
	}

	public string getItemID()
	{
		string item_id = SYDefine.convertObjectToString(m_TutorialData, "item_id");
		return item_id;
	}

	public bool getIsItemDrop()
	{
		bool drop_item = SYDefine.convertObjectToBool(m_TutorialData, "drop_item");
		return drop_item;
	}
}
