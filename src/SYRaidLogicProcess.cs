/*
 * Runs a raid battle in which every joined player attacks a single boss. A scene-persistent
 * singleton holds the player list, the boss and the damage for each player. startGame clears the
 * players and starts the run. runAttack computes all damage up front and reports the total and the
 * participants to the data manager, and startAttack then plays the stored attacks one after
 * another. nextTurn counts finished attacks down and, after the last one, shows a boss-kill or
 * failure effect. runGiveUp hides the players and closes the layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SYRaidLogicProcess : MonoBehaviour {

    private RaidUI		m_GameLayer;
    private GameBG		m_BgLayer;
    private List<SYUserScript>	m_Player = new List<SYUserScript>();
    /// <summary>
    /// IDs of every player ever added. removePlayer does not drop IDs from this list, so a removed
    /// player is still included in the runAttack request.
    /// </summary>
    private List<string> m_JoinPlayers = new List<string>();
    private Player_Status	m_Status;
    private SYMonsterScript	m_BossMonster;
    private bool		m_is_Running;
    private int m_TotalDamage;
    private int m_raid_gacha_point_reward;

    private enum AttackType
    {
        Normal,
        Power,
        Count,
    }

    public float	m_AttackMoveDuration = 0.2f;
    public float	m_ShowMonsterDuration = 0.6f;
    public float	m_FadeOutMonsterDuration = 0.6f;

    public RaidUI GameLayer
    {
        get {return m_GameLayer;}
    }

    public List<string> JoinPlayes
    {
        get { return m_JoinPlayers; }
    }

    public int raid_gacha_point_reward
    {
        get { return m_raid_gacha_point_reward; }
        set { m_raid_gacha_point_reward = value; }
    }


    /// <summary>
    /// Damage per player ID. runAttack writes it and startAttackPlayer reads it.
    /// </summary>
    private Dictionary<string, SYEncryptNumber> m_DamageList = new Dictionary<string, SYEncryptNumber>();
    /// <summary>
    /// Number of attacks started and not yet reported finished. C_startAttack raises it and
    /// C_nextTurn lowers it.
    /// </summary>
    private int		m_AttackPlayerIndex;
    

    private static SYRaidLogicProcess s_instance = null;

    /// <summary>
    /// Instance
    /// </summary>
    public static SYRaidLogicProcess Instance
    {
        get
        {
            // Uses an existing scene object if there is one; otherwise creates a new GameObject
            // carrying this component.
            if (!s_instance)
            {
                s_instance = FindObjectOfType(typeof(SYRaidLogicProcess)) as SYRaidLogicProcess;
                if (!s_instance)
                {
                    GameObject obj = new GameObject("SYRaidLogicProcess");
                    s_instance = obj.AddComponent<SYRaidLogicProcess>();
                }
            }
            return s_instance;
        }
    }

    void Start()
    {
        s_instance = this;
        // Keeps the object across scene loads, and makes this component the instance.
        DontDestroyOnLoad(this);
    }

    void Update()
    {

    }


    /// <summary>
    /// startGame
    /// </summary>
    public void startGame(RaidUI GameLayer)
    {
        resetAll();
        m_GameLayer = GameLayer;
        runGame();
    }

    public void runGame()
    {
        StartCoroutine(C_runGame());
    }

    IEnumerator C_runGame()
    {
        // With the default m_ShowMonsterDuration of 0.6, m_is_Running turns true after 1.2 s.
        yield return new WaitForSeconds(m_ShowMonsterDuration + 0.6f);
	    m_is_Running = true;
    }

    public void setGameBG(GameBG BgLayer)
    {
        m_BgLayer = BgLayer;
    }

    public void resetPlayer()
    {
        m_Player.Clear();
        m_JoinPlayers.Clear();
    }

    public void resetAll()
    {
        resetPlayer();
    }

    public void addPlayer(SYUserScript player)
    {
        m_Player.Add(player);
        m_JoinPlayers.Add(player.m_ID);
    }

    public void removePlayer(SYUserScript player)
    {
        for (int ii = m_Player.Count - 1; ii >= 0; --ii)
        {
            if(m_Player[ii] == player)
            {
                m_Player.RemoveAt(ii);
            }
        }
    }

    public void setBossMonster(SYMonsterScript monster)
    {
        m_BossMonster = monster;
    }

    public SYMonsterScript getBossMonster()
    {
        return m_BossMonster;
    }

    public List<SYUserScript> getPlayer()
    {
        return m_Player;
    }

    public SYCharacterScript findPlayer(int x, int y)
    {
        foreach (SYUserScript player in m_Player)
        {
            if (player.PosX == x && player.PosY == y)
            {
                // Only the first player at the position is checked, so a dead player there yields
                // null.
                if (player.IsDie)
                {
                    return null;
                }
                return player;
            }
        }
        return null;
    }

    public void runNormalAttack()
    {
        runAttack(AttackType.Normal);
    }

    public void runPowerAttack()
    {
        runAttack(AttackType.Power);
    }


    public int getTotalDamage()
    {
        return m_TotalDamage;
    }

    private void runAttack(AttackType type)
    {
        m_AttackPlayerIndex = 0;

        float Rate = 1.0f;
        int type_int = 1;
        // A power attack multiplies raid damage by 2.5 and is reported as type 2; a normal attack
        // is reported as type 1.
        if (type == AttackType.Power)
        {
            Rate = 2.5f;
            type_int = 2;
        }
        int TotalDamage = 0;

        foreach (SYUserScript player in m_Player)
        {
            string player_key = player.m_ID;
            float attack = player.getAttack();
            
            // The cast truncates, for example 37 * 2.5 = 92.5 becomes 92. A repeated ID overwrites
            // its stored entry, but both amounts still add to the total.
            int damage = (int)(player.getRaidAttack(m_BossMonster) * Rate) ;
            m_DamageList[player_key] = new SYEncryptNumber(damage);
            TotalDamage += damage;
        }

        m_TotalDamage = TotalDamage;
        
        JSONObject ja = new JSONObject();

        foreach (string player_id in m_JoinPlayers)
        {
            ja.Add(player_id);
        }

        // Sends the joined IDs as a JSON array, together with the attack type, the total damage
        // and the boss ID.
        SYGameDataManager.Instance.requestClearRaid(ja.print(), type_int, TotalDamage, m_BossMonster.m_ID);
    }

    public void startAttack()
    {
        StartCoroutine(C_startAttack());
    }

    IEnumerator C_startAttack()
    {
        // Starts the attacks 0.6 s apart, with no wait after the last one.
        for (int ii = 0; ii < m_Player.Count; ++ii)
        {
            startAttackPlayer(ii);
            m_AttackPlayerIndex++;
            if (ii < m_Player.Count - 1)
            {
                yield return new WaitForSeconds(0.6f);
            }
        }
    }

    public void startAttackPlayer(int index)
    {
        SYUserScript user = m_Player [index];
        // The dictionary indexer throws if runAttack has not stored an entry for this ID, so
        // runAttack must come first.
        int damage = m_DamageList[user.m_ID].intValue();
        user.startRaidAttack(m_BossMonster, damage);
    }

    public void nextTurn(SYCharacterScript before_character)
    {
        before_character.SkillManager.updateSkill();
        StartCoroutine(C_nextTurn());
    }

    IEnumerator C_nextTurn()
    {
        yield return new WaitForSeconds(0.2f);
        // Reaching zero means every started attack has reported back. On failure, the rescue
        // request is also enabled.
        m_AttackPlayerIndex--;
        if(m_AttackPlayerIndex <= 0)
        {
            if (m_BossMonster.IsDie)
            {
                SYEffectManager.Instance.pushEffect(Effect_Index.Raid_BossKill);
            }
            else
            {
                SYEffectManager.Instance.pushEffect(Effect_Index.Raid_Failure);
                m_GameLayer.RescueRequestEnabled(true);
            }
        }
    }

    public void runGiveUp()
    {
        StartCoroutine(C_runGiveUp());
    }

    IEnumerator C_runGiveUp()
    {
        foreach (SYUserScript player in m_Player)
        {
            // The hide animation uses SYGameLogicProcess's show duration, but the wait before
            // popping the layer uses this class's own m_ShowMonsterDuration plus 0.1 s.
            player.hideAction(SYGameLogicProcess.Instance.m_ShowMonsterDuration, true, null, null);
        }
        yield return new WaitForSeconds(Instance.m_ShowMonsterDuration + 0.1f);
        SYSceneManager.Instance.popLayer();
    }
}
