/*
 * Plays scripted story scenes built from a list of dialogue entries. Each entry names a character,
 * how it enters, what it says and how it leaves. A scene-persistent singleton stores up to three
 * story IDs for a mission: its start, meeting the boss, and clearing the boss. haveStory picks one
 * of them, startGame loads its entries, and nextStory steps through them. For each entry,
 * nextStory brings the character on stage, StartAction poses it and shows the speech,
 * StartEndEffect plays the exit, and C_NextEndEffect finishes it. StartBranch then either offers
 * two choices, which btnBranch handles, or moves on. After the last entry, the game goes to the
 * world map or the mission layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SYStoryLogicProcess : MonoBehaviour {

    private StoryUI		m_StoryLayer;
    /// <summary>
    /// Characters currently on stage, looked up by m_ID when an entry names one. The WARP, LOST,
    /// LEAVE and REFRESH end effects remove characters from this list.
    /// </summary>
    private List<SYCharacterScript> m_Players = new List<SYCharacterScript>();

    public  enum eStoryProcessType
    {
        None,
        Setting,
        Action,
        Speech,
        Done,
    }
    /// <summary>
    /// This class sets it to Setting, Action and Speech; ProcessType lets other code read or change
    /// it.
    /// </summary>
    private eStoryProcessType m_ProcessType;

    public enum eStoryShowType
    {
        None,
        StartMission,
        MeetBoss,
        ClearBoss,
    }

    public float	m_endDuration = 0.2f;
    
    /// <summary>
    /// Entries of the story being played. m_StoryIndex is -1 before the first nextStory call.
    /// </summary>
    private ArrayList m_StoryList;
    private Dictionary<string, object> m_StoryData;
    private int m_StoryIndex;

    /// <summary>
    /// Selected by haveStory and read by startGame, getStoryID and C_delayEndStory. While it is
    /// None, nextStory does nothing.
    /// </summary>
    private eStoryShowType  m_storyShowType;
    private string m_StartAres_ID = string.Empty;
    private string m_MeetBoss_ID = string.Empty;
    private string m_ClearBoss_ID = string.Empty;
    /// <summary>
    /// Extra wait set by the FADE_REFRESH and FLASH_REFRESH end effects, used once by the next
    /// entry whose begin_effect is NONE.
    /// </summary>
    private float m_IsRefreshTimer = 0;
    private SYCharacterScript m_NowPlayer;

    #region Instance
    private static SYStoryLogicProcess s_instance = null;
    public static SYStoryLogicProcess Instance {
        get {
            if (!s_instance)
            {
                s_instance = FindObjectOfType(typeof(SYStoryLogicProcess)) as SYStoryLogicProcess;
                if (!s_instance)
                {
                    GameObject obj = new GameObject("SYStoryLogicProcess");
                    s_instance = obj.AddComponent<SYStoryLogicProcess>();
                }
            }
            return s_instance;
        }
    }
    #endregion


    public StoryUI StoryLayer
    {
        get {return m_StoryLayer;}
    }

    public eStoryProcessType ProcessType
    {
        get {return m_ProcessType;}
        set {m_ProcessType = value;}
    }

    void Start () {
        s_instance = this;
        DontDestroyOnLoad(this);
    }


    public void settingStory(Dictionary<string, object> story_info)
    {
        m_ProcessType = eStoryProcessType.Setting;
        // IDs are replaced only while no story is selected. After haveStory picks a type, new info
        // is ignored until the story ends, so the IDs cannot change mid-story.
        if(m_storyShowType == eStoryShowType.None)
        {
            if (story_info == null)
            {
                m_StartAres_ID = string.Empty;
                m_MeetBoss_ID = string.Empty;
                m_ClearBoss_ID = string.Empty;
            }
            else
            {
                m_StartAres_ID = SYDefine.convertObjectToString(story_info, "start");
                m_MeetBoss_ID = SYDefine.convertObjectToString(story_info, "boss");
                m_ClearBoss_ID = SYDefine.convertObjectToString(story_info, "boss_clear");
            }
        }
    }

    public bool haveStory(eStoryShowType type)
    {
        bool have_story = false;
        switch (type)
        {
            case eStoryShowType.StartMission:
                // An empty ID or the literal "NONE" means there is no story for that type.
                if (m_StartAres_ID.Length > 0 && !m_StartAres_ID.Equals("NONE"))
                    have_story = true;
                break;
            case eStoryShowType.MeetBoss:
                if (m_MeetBoss_ID.Length > 0 && !m_MeetBoss_ID.Equals("NONE"))
                    have_story = true;
                break;
            case eStoryShowType.ClearBoss:
                if (m_ClearBoss_ID.Length > 0 && !m_ClearBoss_ID.Equals("NONE"))
                    have_story = true;
                break;
        }

        // Records the type as a side effect. A false result resets it to None, so checking a type
        // that has no story cancels a type selected earlier.
        if(have_story)
        {
            m_storyShowType = type;
            return true;
        }
        else
        {
            m_storyShowType = eStoryShowType.None;
            return false;
        }
    }

    public string getStoryID()
    {
        switch(m_storyShowType)
        {
            case eStoryShowType.StartMission:   return m_StartAres_ID;
            case eStoryShowType.MeetBoss:       return m_MeetBoss_ID;
            case eStoryShowType.ClearBoss:      return m_ClearBoss_ID;
        }
        return string.Empty;
    }

    public void startGame(StoryUI storyLayer)
    {
        m_StoryLayer = storyLayer;
        Dictionary<string, object> story_info = null;
        switch (m_storyShowType)
        {
            case eStoryShowType.StartMission:
                story_info = SYGameInfoManager.Instance.getInfoByStoryID(m_StartAres_ID);
                // The ID is cleared once loaded, so the story does not play again unless
                // settingStory supplies it again.
                m_StartAres_ID = string.Empty;
                break;
            case eStoryShowType.MeetBoss:
                story_info = SYGameInfoManager.Instance.getInfoByStoryID(m_MeetBoss_ID);
                m_MeetBoss_ID = string.Empty;
                break;
            case eStoryShowType.ClearBoss:
                story_info = SYGameInfoManager.Instance.getInfoByStoryID(m_ClearBoss_ID);
                m_ClearBoss_ID = string.Empty;
                break;
        }

        // If no type is selected, or the lookup returns null, nothing starts.
        if (story_info != null)
        {
            m_Players.Clear();
            m_StoryList = SYDefine.convertObjectToArray(story_info, "info");
            // Starting at -1 makes the first nextStory call advance to entry 0, 0.2 s after the
            // black screen effect.
            m_StoryIndex = -1;

            SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
            delayNextStory(0.2f);
        }
    }

    public void addPlayer(SYCharacterScript player)
    {
        m_Players.Add(player);
    }

    public SYCharacterScript findPlayer(string character_id)
    {
        foreach (SYCharacterScript player in m_Players)
        {
            if (player.m_ID.Equals(character_id))
            {
                return player;
            }
        }
        return null;
    }

    public void removePlayer(SYCharacterScript player)
    {
        m_Players.Remove(player);
    }

    public void removeAllPlayer()
    {
        foreach (SYCharacterScript player in m_Players)
        {
            player.removeChild(player.gameObject);
        }
        m_Players.Clear();
    }

    public void delayNextStory(float delay)
    {
        StartCoroutine(C_delayNextStory(delay));
    }

    IEnumerator C_delayNextStory(float delay)
    {
        yield return new WaitForSeconds(delay);
        nextStory();
    }

    void delayEndStory(float delay)
    {
        StartCoroutine(C_delayEndStory(delay));
    }

    IEnumerator C_delayEndStory(float delay)
    {
        yield return new WaitForSeconds(delay);
        if(m_storyShowType == eStoryShowType.ClearBoss)
        {
            m_storyShowType = eStoryShowType.None;
            SYLoadingManager.Instance.runLoadingScene(Layer_Index.WoldMap);
        }
        else
        {
            m_storyShowType = eStoryShowType.None;
            SYSceneManager.Instance.replaceLayer(Layer_Index.Mission);
        }
    }

    /// <summary>
    /// nextStory
    /// </summary>
    public void nextStory()
    {
        // Makes stray calls harmless after a story has ended.
        if(m_storyShowType == eStoryShowType.None)
        {
            return;
        }
        
        ++m_StoryIndex;
        // Past the last entry: fade to black and leave the story 0.2 s later.
        if(m_StoryList.Count <= m_StoryIndex)
        {
            SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
            delayEndStory(0.2f);
            return;
        }

        m_ProcessType = eStoryProcessType.Action;
        m_StoryData = (Dictionary<string, object>)m_StoryList [m_StoryIndex];
        int marry_flag = SYDefine.convertObjectToInt(m_StoryData, "marry_flag");
        // A positive marry_flag makes the entry conditional. For example, an entry with flag 2 and
        // a saved value of "1" is skipped by recursing to the next entry, while an empty saved
        // value lets it play. int.Parse throws if the saved value is not a number.
        if (marry_flag > 0)
        {
            string save_marry_flag = SYGameDataManager.Instance.getStoryValue("marry_flag");
            if(save_marry_flag.Length > 0 && marry_flag != int.Parse(save_marry_flag))
            {
                nextStory();
                return;
            }
        }

        string character_id = SYDefine.convertObjectToString(m_StoryData, "character_id");
        m_NowPlayer = findPlayer(character_id);
        // If the character is not on stage yet, the story layer loads it from this entry's data.
        if (m_NowPlayer == null)
        {
            m_NowPlayer = m_StoryLayer.loadPlayer(m_StoryData);
        }

        string begin_effect = SYDefine.convertObjectToString(m_StoryData, "begin_effect");
        // Each handled begin effect ends in StartAction, either at once or after
        // SYGameLogicProcess's m_ShowMonsterDuration. COME_L and COME_R differ only in the side
        // flag passed to showAction. Any other value never calls StartAction.
        switch (begin_effect)
        {
            case "SET":
                StartAction();
                break;
            case "COME_L":
                m_NowPlayer.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, true);
                StartCoroutine(C_delayAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration));
                break;
            case "COME_R":
                m_NowPlayer.showAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, false);
                StartCoroutine(C_delayAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration));
                break;
            case "WARP":
                m_NowPlayer.runFadeIn(SYGameLogicProcess.Instance.m_ShowMonsterDuration);
                StartCoroutine(C_delayAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration));
                break;
            case "NONE":
                // A NONE entry that follows a REFRESH end effect waits 0.2 s first, then clears
                // the timer so later entries start at once.
                if(m_IsRefreshTimer > 0)
                {
                    StartCoroutine(C_delayAction(m_IsRefreshTimer));
                    m_IsRefreshTimer = 0;
                }
                else
                {
                    StartAction();
                }
                break;
        }
    }

    IEnumerator C_delayAction(float duration)
    {
        yield return new WaitForSeconds(duration);
        StartAction();
    }

    public void StartAction()
    {
        m_ProcessType = eStoryProcessType.Speech;
        string direction = SYDefine.convertObjectToString(m_StoryData, "direction");
        // The flip rule is inverted between kinds: "L" sets IsFlipX for User characters but clears
        // it for every other type.
        switch (m_NowPlayer.CharacterType)
        {
            case Character_Type.User:
                switch (direction)
                {
                    case "L":
                        m_NowPlayer.IsFlipX = true;
                        break;
                    case "R":
                        m_NowPlayer.IsFlipX = false;
                        break;
                }
                break;
            default:
                switch (direction)
                {
                    case "L":
                        m_NowPlayer.IsFlipX = false;
                        break;
                    case "R":
                        m_NowPlayer.IsFlipX = true;
                        break;
                }
                break;
        }

        int expression = SYDefine.convertObjectToInt(m_StoryData, "expression");
		m_NowPlayer.Expression = expression;

        int motion = SYDefine.convertObjectToInt(m_StoryData, "motion");
        setMotion(motion);

        string nickname = SYDefine.convertObjectToString( SYGameDataManager.Instance.getUserInfo(),"nickname");

        string character_name = SYDefine.convertObjectToString(m_StoryData, "character_name");
        // Normalizes the full-width "[％s" to "[%s", then puts the player's nickname in place of
        // "[%s1]". The two-character sequence backslash-n becomes a real line break.
        character_name = character_name.Replace("[％s", "[%s");
        character_name = character_name.Replace("[%s1]", nickname);
        character_name = character_name.Replace("\\n", System.Environment.NewLine);

        string speech = SYDefine.convertObjectToString(m_StoryData, "speech");
        speech = speech.Replace("[％s", "[%s");
        speech = speech.Replace("[%s1]", nickname);
        speech = SYDefine.convertStringNewLine(speech);

        bool is40Place = false;
        int basePosType = SYDefine.convertObjectToInt(m_StoryData, "base");

        // A StoryPlace above 6 sets the is40Place flag for the text box.
        if (m_NowPlayer.StoryPlace > 6)
        {
            is40Place = true;
        }

        string fullName = '【' + character_name + '】';

        // If setText shows a speech, the entry's emoticon is added. If it shows nothing, the entry
        // goes straight to its end effect.
        bool isSpeech = m_StoryLayer.m_TextBox.setText(fullName, speech, m_NowPlayer.transform.localPosition, is40Place);
        if (isSpeech)
        {
            int emoticon = SYDefine.convertObjectToInt(m_StoryData, "emotion");
            m_StoryLayer.m_TextBox.setEmoticon(emoticon);
        }
        else
        {
			StartEndEffect();
        }
    }

    private void setMotion(int motion)
    {
        // Motion codes 2 and 6 play their special animation only for User characters and fall back
        // to idle otherwise. Codes outside 1 to 7 leave the current animation unchanged.
        switch(motion)
        {
            case 1: m_NowPlayer.runIdleNoWapon(); break;
            case 2:
                if (m_NowPlayer.CharacterType == Character_Type.User )
                    m_NowPlayer.runPinch();
                else
                    m_NowPlayer.runIdle();

                break;
            case 3: m_NowPlayer.runIdle(); break;
            case 4: m_NowPlayer.runAttackOnce_M(); break;
            case 5: m_NowPlayer.runDie(); break;
            case 6:
                if (m_NowPlayer.CharacterType == Character_Type.User )
                    m_NowPlayer.runWin();
                else
                    m_NowPlayer.runIdle();

                break;
            case 7: m_NowPlayer.runAttackOnce_A(); break;
        }
    }

    public void StartEndEffect()
    {
        string end_effect = SYDefine.convertObjectToString(m_StoryData, "end_effect");

        // Every handled end effect leads to C_NextEndEffect, either directly or, for the LEAVE
        // effects, through the move_removePlayer callback.
        switch (end_effect)
        {
            // WARP and LOST act the same: the character fades out and is removed from the list
            // right away, while the fade is still playing.
            case "WARP":
                m_NowPlayer.runFadeOut(SYGameLogicProcess.Instance.m_FadeOutMonsterDuration, true);
				NextEndEffect(SYGameLogicProcess.Instance.m_FadeOutMonsterDuration);
                removePlayer(m_NowPlayer);
                break;
            case "LEAVE_L":
                // Passes this GameObject and the name move_removePlayer so that hideAction can
                // call back when the exit finishes; the character is removed there.
                m_NowPlayer.hideAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, true, this.gameObject, "move_removePlayer");
                break;
            case "LEAVE_R":
                m_NowPlayer.hideAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, false, this.gameObject, "move_removePlayer");
                break;
            case "FADE":
                SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
                NextEndEffect(0.4f);
                break;
            case "LOST":
                m_NowPlayer.runFadeOut(SYGameLogicProcess.Instance.m_FadeOutMonsterDuration, true);
                NextEndEffect(SYGameLogicProcess.Instance.m_FadeOutMonsterDuration);
                removePlayer(m_NowPlayer);
                break;
            case "FLASH":
                SYEffectManager.Instance.pushEffect(Effect_Index.EffectWhite);
                NextEndEffect(0.4f);
                break;
            case "FADE_REFRESH":
                SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
                // Stores a 0.2 s wait for the next NONE entry. All characters are cleared later,
                // in C_NextEndEffect.
                m_IsRefreshTimer = 0.2f;
                NextEndEffect(m_IsRefreshTimer);
                break;
            case "FLASH_REFRESH":
                SYEffectManager.Instance.pushEffect(Effect_Index.EffectWhite);
                m_IsRefreshTimer = 0.2f;
                NextEndEffect(m_IsRefreshTimer);
                break;
            default:
                if(end_effect.StartsWith("MOVE"))
                {
                    // Reads the target place from the character at index 5 and the facing from
                    // index 6. For example, "MOVE_3L" moves to place 3 and then faces L. A shorter
                    // string makes Substring throw.
                    int story_place = int.Parse(end_effect.Substring(5,1));
                    Vector3 move_position = m_NowPlayer.convertStoryPosition(story_place);
                    m_NowPlayer.moveAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, move_position);
                    NextEndEffect(SYGameLogicProcess.Instance.m_ShowMonsterDuration);
                }
                else
                {
                    NextEndEffect(0);
                }
                break;
        }
    }

    public void move_removePlayer()
    {
        removePlayer(m_NowPlayer);
        // Destroys the object immediately rather than at the end of the frame.
        DestroyImmediate(m_NowPlayer.gameObject);
        NextEndEffect(0);
    }

    public void NextEndEffect(float duration)
    {
        StartCoroutine(C_NextEndEffect(duration));
    }

    IEnumerator C_NextEndEffect(float duration)
    {
		if (duration > 0) {
			// Waits only half the effect's duration, so 0.4 becomes 0.2 s and the next step starts
			// halfway through the screen effect. A duration of 0 skips the wait entirely.
			yield return new WaitForSeconds (duration / 2);
		}

        int sound_file = SYDefine.convertObjectToInt(m_StoryData, "sound_file");
        if( sound_file > 0)
        {
            SoundManager.Instance.PlayEffectSound(sound_file);
        }

        string end_effect = SYDefine.convertObjectToString(m_StoryData, "end_effect");
        switch (end_effect)
        {
            case "FADE_REFRESH":
                // REFRESH effects clear the stage while the screen is covered, so the next entries
                // load their characters fresh.
                removeAllPlayer();
                break;
            case "FLASH_REFRESH":
                removeAllPlayer();
                break;
        }

        // After a move, sets the facing from index 6 using the same inverted rule as StartAction.
        if (end_effect.StartsWith("MOVE"))
        {
            string direction = end_effect.Substring(6, 1);
            switch (m_NowPlayer.CharacterType)
            {
                case Character_Type.User:
                    switch (direction)
                    {
                        case "L":
                            m_NowPlayer.IsFlipX = true;
                            break;
                        case "R":
                            m_NowPlayer.IsFlipX = false;
                            break;
                    }
                    break;
                default:
                    switch (direction)
                    {
                        case "L":
                            m_NowPlayer.IsFlipX = false;
                            break;
                        case "R":
                            m_NowPlayer.IsFlipX = true;
                            break;
                    }
                    break;
            }
        }

        StartBranch();
    }
    
    public void StartBranch()
    {
        // Hides the speech box whether a choice follows or the story goes on to the next entry.
        m_StoryLayer.m_TextBox.gameObject.SetActive(false);
        string branch1_text = SYDefine.convertObjectToString(m_StoryData, "branch1_text");
        string branch2_text = SYDefine.convertObjectToString(m_StoryData, "branch2_text");
        // If either branch text is set, the choice is shown and the story waits for btnBranch.
        // Otherwise it advances at once.
        if ( branch1_text.Length > 0 || branch2_text.Length > 0 )
        {
            string nickname = SYDefine.convertObjectToString(SYGameDataManager.Instance.getUserInfo(), "nickname");

            string character_name = SYDefine.convertObjectToString(m_StoryData, "character_name");
            character_name = character_name.Replace("[％s", "[%s");
            character_name = character_name.Replace("[%s1]", nickname);
            character_name = SYDefine.convertStringNewLine(character_name);

            string speech = SYDefine.convertObjectToString(m_StoryData, "speech");
            speech = speech.Replace("[％s", "[%s");
            speech = speech.Replace("[%s1]", nickname);
            speech = SYDefine.convertStringNewLine(speech);

            m_StoryLayer.m_TopTextBox.setTextCenter(character_name, speech, false);

			if (branch1_text.Length > 0)
				m_StoryLayer.m_buttonYes.setText(branch1_text);
			if (branch2_text.Length > 0)
				m_StoryLayer.m_buttonNo.setText(branch2_text);
        }
        else
        {
            nextStory();
        }
    }

    public void btnBranch(bool isYes)
    {
        string branch1_id = SYDefine.convertObjectToString(m_StoryData, "branch1_id");
        string branch2_id = SYDefine.convertObjectToString(m_StoryData, "branch2_id");
		string nextId = string.Empty;
		int storyFlag = 0;

        if (isYes) {
			nextId = branch1_id;
			storyFlag = SYDefine.convertObjectToInt(m_StoryData, "branch1_flag");
		} else {
			nextId = branch2_id;
			storyFlag = SYDefine.convertObjectToInt(m_StoryData, "branch2_flag");
		}

        // A flag from 1 to 9 is saved as marry_flag, which nextStory later uses to filter entries.
        // A flag of 10 or more is saved as job_flag, and 0 or less saves nothing.
        if (storyFlag > 0)
        {
            if(storyFlag < 10)
                SYGameDataManager.Instance.requestStoryUpdate("marry_flag", storyFlag.ToString());
            else
                SYGameDataManager.Instance.requestStoryUpdate("job_flag", storyFlag.ToString());
        }

		Dictionary<string, object> nextInfo = SYGameInfoManager.Instance.getInfoByStoryID(nextId);
        // Replaces the current entry list with the chosen branch's story, dropping the entries
        // that remained, and restarts at its first entry.
        m_StoryList = SYDefine.convertObjectToArray(nextInfo,"info");
        m_StoryIndex = -1;

		nextStory();
    }
}
