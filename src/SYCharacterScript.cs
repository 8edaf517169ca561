/*
 * Drives one battle character built on a Spine skeleton. It loads stats, equipment, weapon type
 * and slot attachments from game tables, places the character on a battle grid, and plays
 * animations whose completion and hit events feed back into the turn flow. A melee action runs
 * startAttack, then an SYObjectMove approach, endMoveAttack, the attack or skill animation,
 * attackTarget (from the Spine ATTACK event or from endAttack), the return move, endDefaultAttack
 * and finally endAllAction, which hands the turn to SYGameLogicProcess or SYRaidLogicProcess. HP
 * and SP changes go through setHP and setMP, which update the bars, sync values over SmartFox in
 * arena battles and run the death sequence. m_SkillInfo decides between the skill and basic-attack
 * paths, and m_EndCallObject with m_EndCallFunction hold a one-shot callback for the current
 * animation. setCharacterType must run first, because it creates the skill manager, status,
 * resist, equipment and passive objects that the other methods use.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Spine;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Sfs2X.Protocol;
using Sfs2X.Exceptions;
using Sfs2X.Entities.Variables;

public class SYCharacterScript : SYLayer
{
    /// <summary>
    /// Animation names for each action. For user characters setSlotList rebuilds them as weapon
    /// type plus action plus a motion number; for example, weapon "DAGGER" with an idle motion of 3
    /// gives "DAGGER_IDLE_3".
    /// </summary>
    public string m_Animation_IDLE;
    public string m_Animation_DAMAGE;
    public string m_Animation_ATTACK;
    public string m_Animation_A_SKILL;
    public string m_Animation_M_SKILL;
    public string m_Animation_DASH;
    public string m_Animation_RUN;
    public string m_Animation_DIE;
    public string m_Animation_WIN;
    public string m_Animation_GUARD;
    public string m_Animation_PINCH;
    public string m_Animation_BACKSTEP;
    
    /// <summary>
    /// Idle name for the pose without a weapon. Only setSlotList fills it, and runIdleNoWapon falls
    /// back to runIdle while it is still empty.
    /// </summary>
    string m_Animation_IDLE_NOWAPON = string.Empty;
    
    public SkeletonAnimation m_character;
    /// <summary>
    /// Grid origin that convertPosition uses outside arena missions. Its z is the base depth in
    /// every mission.
    /// </summary>
    public Vector3 m_start_position;
	
	/// <summary>
	/// Space kept around this character when it is the target of an approach. startAttack adds it
	/// to the attacker's m_Attack_Gap, so with the defaults the attacker stops 150 + 60 = 210 units
	/// from the target's x.
	/// </summary>
	public int m_Default_Gap = 60;
	
	public int m_Attack_Gap = 150;
    
    public float m_DieTimer = 1f;
    
    /// <summary>
    /// m_ID keys the character, equipment, monster and boss tables. m_ResourceID picks the
    /// animation slot table in setSlotList, and m_JOB selects the slot rows and the default weapon.
    /// </summary>
    public string m_ID = "CHARA0001";
    public string m_ResourceID = "CHARA0001";
    public string m_JOB = "SDM";
    public string m_Gender = "M";
    public string m_CharacterName = string.Empty;
    public string m_WeaponType = "1SWORD";
    /// <summary>
    /// Maps a skeleton slot name to an attachment path. runReset applies every entry to a user
    /// character's skeleton each time a new animation starts, so a change here shows from the next
    /// animation on.
    /// </summary>
    public Dictionary<string, string> m_SlotList = new Dictionary<string, string>();
    
    /// <summary>
    /// HP, SP and their maximums are held in SYEncryptNumber objects and are only read or written
    /// through the int properties below.
    /// </summary>
    private SYEncryptNumber m_MaxHP = new SYEncryptNumber(100);
    private SYEncryptNumber m_MaxMP = new SYEncryptNumber(0);
    private SYEncryptNumber m_HP = new SYEncryptNumber(100);
    private SYEncryptNumber m_MP = new SYEncryptNumber(0);
    
    /// <summary>
    /// Passes straight through to the SkeletonAnimation. runAnimationAllAction sets it to start an
    /// animation, and IsAnimationName compares against it.
    /// </summary>
    public string AnimationName
    {
        get
        {
            return m_character.AnimationName;
        }
        set
        {
            m_character.AnimationName = value; 
        }       
    }
    
    public bool AnimationLoop
    {
        get
        {
            return m_character.loop;
        }
        set
        {
            m_character.loop = value; 
        }   
    }
    
    /// <summary>
    /// A raw assignment with no clamping, bar update or death check. Gameplay paths go through
    /// setHP, damageHP or addHP instead.
    /// </summary>
    public int HP
    {
        get
        {
            return this.m_HP.intValue();
        }
        set
        {
            this.m_HP.setValue(value);
        }
    }
    
    public int MP
    {
        get
        {
            return this.m_MP.intValue();
        }
        set
        {
            this.m_MP.setValue(value);
        }
    }
    
    public int MaxHP
    {
        get
        {
            return this.m_MaxHP.intValue();
        }
        set
        {
            this.m_MaxHP.setValue(value);
        }
    }
    
    public int MaxMP
    {
        get
        {
            return this.m_MaxMP.intValue();
        }
        set
        {
            this.m_MaxMP.setValue(value);
        }
    }
    
    /// <summary>
    /// Source of per-user character and equipment data. Only the setCharacterType overload that
    /// takes it sets this field, and loadCharacter's User branch reads it.
    /// </summary>
    private SYCharacterInfo m_CharacterInfo;
    
    private Character_Type m_CharacterType;
    
    public Character_Type CharacterType
    {
        get
        {
            return this.m_CharacterType;
        }
        set
        {
            this.m_CharacterType = value;
        }
    }
    
    /// <summary>
    /// Cells the character spans on the grid (1, 2 or 3). setPosition and convertTutorialPosition
    /// move larger characters diagonally by this amount.
    /// </summary>
    public int CharacterSize
    {
        get
        {
            return this.m_CharacterSize;
        }
        set
        {
            this.m_CharacterSize = value;
        }
    }
    
    private bool m_IsEnemy;
    
    public bool IsEnemy
    {
        get
        {
            return this.m_IsEnemy;
        }
        set
        {
            this.m_IsEnemy = value;
        }
    }
    
    private Define_Status m_Status;
    private Define_Resist m_Resist;
    private Define_Equip m_Equip;
    
    public Define_Status Status
    {
        get
        {
            return this.m_Status;
        }
    }
    
    public Define_Resist Resist
    {
        get
        {
            return this.m_Resist;
        }
    }
    
    public Define_Equip Equip
    {
        get
        {
            return this.m_Equip;
        }
    }
    
    /// <summary>
    /// Either Normal or Defense. DefenseStart and DefenseStop switch it, and runDamage, runIdle,
    /// runPinch and setHP's death path branch on it.
    /// </summary>
    private Character_Option m_CharacterOption;
	
    /// <summary>
    /// Turn counter advanced by updateTick. loadCharacter seeds it with a random value from 0 to
    /// 49, so characters with equal speed start from different points.
    /// </summary>
    private int m_Tick;
    
    /// <summary>
    /// Set by setHP when HP reaches 0 and cleared only by revive. While it is true, runIdle,
    /// runDamage, runHeal and the other damage handlers return early.
    /// </summary>
    private bool m_is_die = false;
    public bool IsDie
    {
        get
        {
            return m_is_die;
        }
    }
    
    /// <summary>
    /// One-shot callback target and method name. They are fired with SendMessage and then cleared,
    /// either by OnComplete or by runReset when a new animation replaces the current one.
    /// </summary>
    private GameObject m_EndCallObject;
    private string m_EndCallFunction;
    
    /// <summary>
    /// Grid cell of the character, written by setPosition, convertStoryPosition and
    /// convertTutorialPosition. PosX 1 is the column where non-bow attacks deal half damage and
    /// user characters take half damage.
    /// </summary>
    protected int m_Position_X = 0;
    protected int m_Position_Y = 0;
    /// <summary>
    /// Cell width and height in local units for convertPosition and convertTutorialPosition. Arena
    /// missions replace them with fixed values inside convertPosition.
    /// </summary>
    public int m_width_size = 134;
    public int m_height_size = 136;
    
    public int PosX
    {
        get
        { 
            return this.m_Position_X;
        }
    }
    
    public int PosY
    {
        get
        {
            return this.m_Position_Y;
        }
    }
    
    private SYCharacterScript m_target;
    /// <summary>
    /// Set on the target when it strikes back. getDamage multiplies by the P_COUNTER_ATTACK
    /// sub-buff only while this is true, and endAllAction clears it.
    /// </summary>
    private bool m_is_counter_attack;
    private int m_CharacterSize = 1;
    
    public SYCharacterScript Target
    {
        get {return this.m_target;}
        set {this.m_target = value;}
    }
    
    public bool Is_CounterAttack
    {
        get {return this.m_is_counter_attack;}
        set {this.m_is_counter_attack = value;}
    }
    
    /// <summary>
    /// When false, the next endAllAction skips advancing the turn once and then sets the flag back
    /// to true.
    /// </summary>
    private bool m_is_next_turn = true;
    public bool Is_NextTurn
    {
        get {return this.m_is_next_turn;}
        set {this.m_is_next_turn = value;}
    }
    
    /// <summary>
    /// Non-null while a skill is being used. getAttack, getDamage, getElementDamage, attackTarget
    /// and endMoveAttack take their skill branches on it; endAllAction, endDefaultAttack and
    /// endMagicAction clear it.
    /// </summary>
    private Dictionary<string, object> m_SkillInfo;
    
    public Dictionary<string, object> SkillInfo
    {
        get { return this.m_SkillInfo; }
        set { this.m_SkillInfo = value; }
    }
    
    /// <summary>
    /// Motion row for this job, weapon type and gender. It supplies motion numbers, effect names
    /// and sound ids; the built-in default names apply when it is null.
    /// </summary>
    private Dictionary<string, object> m_motion_info;
    
    private SYPassiveSkillInfo m_PassiveInfo;
    
    public SYPassiveSkillInfo PassiveInfo
    {
        get { return m_PassiveInfo; }
    }
    
    /// <summary>
    /// UI characters get no battle bars or element indicator, skip the job-default weapon branch in
    /// setSlotList, and never enter pinch from runIdle.
    /// </summary>
    private bool m_is_UI = false;
    
    private bool m_is_auto = false;
    
    public GameObject m_SelectBox;
    public GameObject m_temp_Skill;
	
    public tk2dUIProgressBar m_Bar_HP;
    public tk2dUIProgressBar m_Bar_MP;
    public GameObject m_BaseHPSP;
    
    public bool m_Is_Visble_HP;
    public bool m_Is_Visble_MP;
    
    private bool m_leader;
    
    private SYSkillManager m_SkillManager;
    
    public SYSkillManager SkillManager
    {
    	get
    	{
    		return m_SkillManager;
    	}
    }
    
    public bool Is_UI
    {
        set
        {
            this.m_is_UI = value;
        }
    }
    
    public bool Is_auto
    {
    	get { return this.m_is_auto; }
    	set { this.m_is_auto = value; }
    }
    
    private bool m_is_flipX = false;
    /// <summary>
    /// Setting the flag reapplies the scale at once. updateFlipX(bool) turns the character
    /// temporarily without touching the stored flag, and updateFlipX() restores the stored
    /// direction.
    /// </summary>
    public bool IsFlipX
    {
        get {return this.m_is_flipX;}
        set
        {
            this.m_is_flipX = value;
            this.updateFlipX();
        }
    }
    
    public void updateFlipX()
    {
        this.updateFlipX(this.m_is_flipX);
    }
    
    /// <summary>
    /// Mirrors by setting the x scale to -1 instead of flipping the skeleton. The same scale goes
    /// to the HP/SP base and, when it exists, the element indicator.
    /// </summary>
    public void updateFlipX(bool isFlipX)
    {
        if(isFlipX)
        {
            this.transform.localScale = new Vector3(-1, 1, 1);
            this.m_BaseHPSP.transform.localScale = new Vector3(-1, 1, 1);
            if(this.m_CharacterElement != null)
            {
                this.m_CharacterElement.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        else
        {
            this.transform.localScale = new Vector3(1, 1, 1);
            this.m_BaseHPSP.transform.localScale = new Vector3(1, 1, 1);  
            if(this.m_CharacterElement != null)
            {
                this.m_CharacterElement.transform.localScale = new Vector3(1, 1, 1);
            }            
        }  
    }
    
    public SYCharacterInfo CharacterInfo
    {
        get
        {
            return m_CharacterInfo;
        }
    }
    
    public Dictionary<string, object> CharacterSheetInfo
    {
        get
        {
            return m_character_info;    
        }
        set
        {
            m_character_info = value;   
        }     
    }
    
    /// <summary>
    /// Starts true, so attackTarget does nothing until startAttack clears it. attackTarget sets it
    /// again, so one attack applies its hit once even though the Spine ATTACK event and endAttack
    /// both call it.
    /// </summary>
    private bool m_is_attack = true;
	
    private Dictionary<string, object> m_character_info;
    private Dictionary<string, object> m_equip_info;
    private Dictionary<string, object> m_equip_weapon;
    private Dictionary<string, object> m_equip_shield;
    private Dictionary<string, object> m_equip_helmet;
    private Dictionary<string, object> m_equip_armor;
    private Dictionary<string, object> m_equip_accessory;
    
    /// <summary>
    /// Recovery amounts read from equipment effects in the setCharacterType overload that takes
    /// character info. They stay 0 for characters set up without that info.
    /// </summary>
    private int m_HP_Recovery;

    public int HP_Recovery
    {
        get { return m_HP_Recovery; }
    }
    
    private int m_SP_Recovery;

    public int SP_Recovery
    {
        get { return m_SP_Recovery; }
    }
    
    /// <summary>
    /// m_IsPossibleGuts is rolled once in setCharacterType. m_IsGuts records that damageHP has used
    /// the survive-at-1 effect, and no method shown here clears it.
    /// </summary>
    private bool m_IsPossibleGuts;
    private bool m_IsGuts;

	private SYObjectMove m_moveObject = null;
	
	/// <summary>
	/// 1-based FACE slot that runReset keeps visible; the other four face slots are cleared. The
	/// setter ignores 0 and negative values.
	/// </summary>
	private int m_expression = 1;
	
	public int Expression
	{
		set
		{
            if(value > 0)
            {
                m_expression = value;
            }
		}
	}
    
    private DefineItem.eElement m_Element = DefineItem.eElement.NONE;

    [NonSerialized]
    public Character_Element_Script m_CharacterElement = null;
    
    /// <summary>
    /// The setter calls the element indicator, so it needs m_CharacterElement. setCharacterType
    /// creates the indicator only for non-UI, non-NPC characters.
    /// </summary>
    public DefineItem.eElement Element
    {
        get { return m_Element; }
        set
        {
            m_Element = value;
            m_CharacterElement.setCharacter(this);
        }
    }
    
    private bool m_IsFront = false;
    
    public bool IsFront
    {
        get
        {
            return m_IsFront;
        }

        // Dead or stoned characters ignore front changes, which keeps their marker and tint as
        // they are.
        set
        {
            if (IsDie)
                return;
			
            if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE))
				return;
            
            setShowSelectBox(value);
            m_IsFront = value;
            this.updateColor();
        }
    }
    
    /// <summary>
    /// Same steps as the IsFront setter but without the dead and stone checks, for callers that
    /// must change the front state regardless.
    /// </summary>
    public bool IsIgnoreFront
    {
        set
        {
            setShowSelectBox(value);
            m_IsFront = value;
            this.updateColor();
        }
    }
    
    /// <summary>
    /// The front character gets full color; every other character is darkened.
    /// </summary>
    public void updateColor()
    {
        if(m_IsFront)
        {
            setColor(false);
        } 
        else
        {
            setColor(true);
        }
    }
    
    /// <summary>
    /// Darkening sets the skeleton tint to 0.4 on each color channel, and 1 restores it. Dead or
    /// stoned characters keep their current tint.
    /// </summary>
    public void setColor(bool isDark)
    {
        if (IsDie)
            return;

        if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE))
			return;
        
        if(isDark)
        {
            m_character.skeleton.R = 0.4f;
            m_character.skeleton.G = 0.4f;
            m_character.skeleton.B = 0.4f;
        }
        else
        {
            m_character.skeleton.R = 1f;
            m_character.skeleton.G = 1f;
            m_character.skeleton.B = 1f;
        }
    }

    // Use this for initialization
    void Start()
    {
    }
    
    /// <summary>
    /// The order of steps matters: the skill manager and the stat objects must exist before
    /// loadCharacter fills them, loadCharacter must run before setSlotList reads the equipment
    /// fields, and runIdle comes last so the first animation uses the final names and slots.
    /// </summary>
    protected void setCharacterType(Character_Type type, int level, int size = 1)
    {
        // Reuses an SYSkillManager already on the object, or adds one, and points it back at this
        // character.
        this.m_SkillManager = this.gameObject.GetComponent(typeof(SYSkillManager)) as SYSkillManager;
        if(!this.m_SkillManager)
        {
            this.m_SkillManager = this.gameObject.AddComponent<SYSkillManager>();
        }
        this.m_SkillManager.Target_from = this;
        
        // Status, resist, equipment and passive containers all take this character and are
        // replaced on each call, so any earlier state is dropped.
        this.m_Status = new Define_Status(this);
        this.m_Resist = new Define_Resist(this);
        this.m_Equip = new Define_Equip(this);
		this.m_PassiveInfo = new SYPassiveSkillInfo(this);
		
        this.m_moveObject = this.GetComponent<SYObjectMove>();
        
        // The select box starts hidden. Its z is set to 30, the same depth setShowSelectBox gives
        // the blue marker.
        this.m_SelectBox.SetActive(false);
        
        Vector3 nowPosition = this.m_SelectBox.transform.localPosition;
        nowPosition.z = 30;
        this.m_SelectBox.transform.localPosition = nowPosition;

        this.m_CharacterType = type;
        this.m_level = level;
        this.m_CharacterSize = size;
        
        // SP starts at 0. loadCharacter's User branch then sets the maximum and starting SP.
        this.MaxMP = 0;
        this.MP = 0;     
        
        this.m_character.Reset();
        
        this.loadCharacter();            
        
        // setSlotList reads m_motion_info, so the motion lookup comes before it. For users the
        // lookup uses job, weapon type and gender, and it is repeated once if the first result is
        // null.
        if(this.m_CharacterType == Character_Type.User)
        {
            this.m_motion_info = SYGameInfoManager.Instance.getInfoByMotion(this.m_JOB, this.m_WeaponType, this.m_Gender);
            this.setSlotList();
            
            if(this.m_motion_info == null)
            {
                this.m_motion_info = SYGameInfoManager.Instance.getInfoByMotion(this.m_JOB, this.m_WeaponType, this.m_Gender);
                if (this.m_motion_info != null)
                {
                    this.setSlotList();
                }
            }
        }
        else
        {
            // Non-user characters look up motion rows by weapon type alone and never call
            // setSlotList, so their animation names stay as set on the component.
            this.m_motion_info = SYGameInfoManager.Instance.getInfoByMotion(string.Empty, this.m_WeaponType, string.Empty);
        }
        
        // Only battle characters (not UI, not NPC) get the HP/SP bars and an element indicator.
        // The HP/SP base is pushed to z -11.
        if (!this.m_is_UI && this.m_CharacterType != Character_Type.NPC)
        {
            this.m_BaseHPSP.gameObject.transform.localPosition = new Vector3(this.m_BaseHPSP.gameObject.transform.localPosition.x, this.m_BaseHPSP.gameObject.transform.localPosition.y, -11.0f);
            this.m_Bar_HP.gameObject.SetActive(this.m_Is_Visble_HP);
            this.m_Bar_MP.gameObject.SetActive(this.m_Is_Visble_MP);
            // The element indicator prefab is added under this character at the HP/SP base
            // position and linked back to this character.
            GameObject effectObject = this.addChild(SYResourceManager.loadAssetGameObject("effect_battle", "Character_Element"), 0);
            this.m_CharacterElement = effectObject.GetComponent<Character_Element_Script>();
            this.m_CharacterElement.transform.localPosition = this.m_BaseHPSP.transform.localPosition;
            this.m_CharacterElement.init();
            this.m_CharacterElement.setCharacter(this);
            
            // Story missions hide the element indicator and both bars even though they were
            // created.
            if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.StoryMission)
            {
                this.m_CharacterElement.gameObject.SetActive(false);
                this.m_Bar_HP.gameObject.SetActive(false);
                this.m_Bar_MP.gameObject.SetActive(false);
            }       
        }
        else
        {
            this.m_Bar_HP.gameObject.SetActive(false);
            this.m_Bar_MP.gameObject.SetActive(false);
        }
        
        this.runIdle();  
    }
    
    /// <summary>
    /// User characters must use this overload, because loadCharacter's User branch reads
    /// m_CharacterInfo. It reads the recovery effects and rolls guts before running the main setup
    /// with size 1.
    /// </summary>
    protected void setCharacterType(Character_Type type, int level, SYCharacterInfo characterInfo)
    {
        this.m_CharacterInfo = characterInfo;
		
		m_HP_Recovery = (int)m_CharacterInfo.EquipInfo.getEffectValue(m_ID, "HP_RECOVERY");
        m_SP_Recovery = (int)m_CharacterInfo.EquipInfo.getEffectValue(m_ID, "SP_RECOVERY");
		
		
		// The highest GUTS value works as a percent chance. Random.Range(0, 100) gives 0 to 99, so
		// a GUTS value of 30 succeeds on 30 of 100 rolls, and 0 never succeeds.
		int GutsResult = m_CharacterInfo.EquipInfo.getEffectHighValue(m_ID, "GUTS");
        int GutsRand = UnityEngine.Random.Range(0, 100);

        if (GutsRand < GutsResult)
        {
            m_IsPossibleGuts = true;
        }
        
        setCharacterType(type, level, 1);
    }
    
    /// <summary>
    /// Fills stats, HP and SP by character type. Monsters read the monster table and their sheet
    /// info, users read character data and mounted equipment, bosses read the raid boss table and
    /// the shared raid HP, and NPCs are left unchanged. All types then get a random starting tick.
    /// </summary>
    private void loadCharacter()
    {
        switch (this.m_CharacterType)
        {
        case Character_Type.Monster:
            // Monsters need CharacterSheetInfo set beforehand. In tutorials the monster table is
            // not read, so status and resist keep whatever Define_Status and Define_Resist start
            // with.
            Dictionary<string, object> info = this.CharacterSheetInfo;
            if (!SYTutorialManager.Instance.IsTutorial)
            {
                this.m_Status.setStatusWithID(this.m_level, this.m_ID, "monster_list");
                this.m_Resist.setResistWithID(this.m_ID, "monster_list");
            }

            // The element is written to the field directly, which skips the Element setter's call
            // to the indicator; the indicator does not exist yet at this point.
            this.m_Element = (DefineItem.eElement)int.Parse(info["element"].ToString());
            int attackArea = int.Parse(info["attack_area"].ToString());
            // Maps attack_area codes 1 to 7 to weapon types, and any other code keeps the current
            // m_WeaponType. For example, code 5 gives "STAFF", so getDamageMagic keeps its full
            // factor for this monster.
            switch (attackArea)
            {
            case 1:
                m_WeaponType = "1SWORD";
                break;
            case 2:
                m_WeaponType = "DAGGER";
                break;
            case 3:
                m_WeaponType = "2SWORD";
                break;
            case 4:
                m_WeaponType = "AXE";
                break;
            case 5:
                m_WeaponType = "STAFF";
                break;
            case 6:
                m_WeaponType = "SPEAR";
                break;
            case 7:
                m_WeaponType = "BOW";
                break;
            default: break;
            }
            
            // Monsters start at full HP taken from their status and have no SP.
            this.setMaxHP((int) this.m_Status.HP);
            this.setHP((int) this.m_Status.HP);
            
            this.MaxMP = 0;
            this.MP = 0;
            break;
        case Character_Type.User:
            
            // Users take stats from the character's "stat" entry when present, and their equipment
            // from the mount info.
            this.m_character_info = m_CharacterInfo.getCharacterData(this.m_ID);
            if (this.m_character_info.ContainsKey("stat"))
            {
                this.m_Status.setStatus((Dictionary<string, object>)this.m_character_info["stat"]);
            }
            
            this.m_equip_info = m_CharacterInfo.EquipInfo.getEquipmentMountInfo(this.m_ID);

            // Without a mount record the equipment fields stay null, and setSlotList later gives
            // the character its job's default weapon.
            if (this.m_equip_info != null)
            {
                this.m_Equip.setEquipItem(this.m_equip_info, m_CharacterInfo.EquipInfo.getEquipmentList());
                
                this.m_equip_weapon = m_CharacterInfo.EquipInfo.getEquipmentItem(this.m_equip_info, "weapon");
                this.m_equip_shield = m_CharacterInfo.EquipInfo.getEquipmentItem(this.m_equip_info, "shield");
                this.m_equip_helmet = m_CharacterInfo.EquipInfo.getEquipmentItem(this.m_equip_info, "helmet");
                this.m_equip_armor = m_CharacterInfo.EquipInfo.getEquipmentItem(this.m_equip_info, "armor");
                this.m_equip_accessory = m_CharacterInfo.EquipInfo.getEquipmentItem(this.m_equip_info, "accessory");
                
                // A user's weapon type and element come from the equipped weapon's row in
                // equipments_list, so an unarmed user keeps the default weapon type and element.
                if (this.m_equip_weapon != null)
                {
                    string weapon_id = this.m_equip_weapon["item_id"].ToString();
                    Dictionary<string, object> weapon_info = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("equipments_list", weapon_id, "weapon_id");
                    this.m_WeaponType = weapon_info["type"].ToString();
                    this.m_Element = (DefineItem.eElement)int.Parse(weapon_info["element"].ToString());
                }
				
				// Each equipment slot's passives are registered, including slots that hold
				// nothing.
				PassiveInfo.addEquipInfo(m_equip_weapon);
				PassiveInfo.addEquipInfo(m_equip_shield);
				PassiveInfo.addEquipInfo(m_equip_helmet);
				PassiveInfo.addEquipInfo(m_equip_armor);
				PassiveInfo.addEquipInfo(m_equip_accessory);
            }

            this.setMaxHP((int)(this.m_Status.HP));
            this.setHP((int)(this.m_Status.HP));

            // SP limits start at 300 maximum and 100 initial, plus passive bonuses. For example,
            // MAX_SP_UP totalling 50 and DEFAULT_SP_UP totalling 20 give a maximum of 350 and a
            // start of 120. The maximum is set first so setMP's clamp uses the new value.
            int inc_max_sp = 300;
            int inc_default_sp = 100;
			
			inc_max_sp = (int)(inc_max_sp + PassiveInfo.getActiveSumChance(eSYPassiveSkill_Type.MAX_SP_UP));
			inc_default_sp = (int)(inc_default_sp + PassiveInfo.getActiveSumChance(eSYPassiveSkill_Type.DEFAULT_SP_UP));
			
            this.setMaxMP(inc_max_sp);
            this.setMP(inc_default_sp);
            break;

        case Character_Type.NPC:
            break;
        case Character_Type.Boss:
            // Takes status from the first raid boss row whose id and level both match. If no row
            // matches, the status is left as it was.
            ArrayList bossList = (ArrayList)SYGameInfoManager.Instance.getData("raid_boss_list");
            foreach (var item in bossList)
            {

                Dictionary<string, object> bossInfo = (Dictionary<string, object>)item;                
                string bossID = bossInfo["raidboss_id"].ToString();
                int bossLevel = int.Parse(bossInfo["level"].ToString());
                if (bossID.Equals(this.m_ID) && bossLevel == m_level)
                {   
                    this.m_Status.setStatus(bossInfo);
                    break;
                }

            }

            // Maximum HP comes from status, but current HP comes from the shared raid data, so a
            // boss can enter the fight already damaged.
            Dictionary<string, object> RaidData = SYGameDataManager.Instance.getRaidData();
            int nowHP = int.Parse(RaidData["hp"].ToString());

            this.setMaxHP((int)(this.m_Status.HP));
            this.setHP(nowHP);

            this.MaxMP = 0;
            this.MP = 0;
            break;
        }
        
        // Random.Range with ints excludes the upper bound, so the tick starts at 0 to 49.
        m_Tick = UnityEngine.Random.Range(0, 50);
    }
    
    /// <summary>
    /// Builds a user's slot attachments and animation names in layers. First the slot table for
    /// this resource and job, then no-weapon names from the job, then weapon and shield art with
    /// motion variants from the equipment loadCharacter stored, and finally, in battle only, a job
    /// default weapon when nothing is equipped.
    /// </summary>
    private void setSlotList()
    {
        m_SlotList.Clear();

        string slot_list = string.Empty;
        // Each known resource id has its own slot table.
        switch(m_ResourceID)
        {
        case "CHARA0001":
            slot_list = "animation_slot_character01_list";
            break;
        case "CHARA0002":
            slot_list = "animation_slot_character02_list";
            break;
        case "CHARA0003":
            slot_list = "animation_slot_character03_list";
            break;
        case "CHARA0004":
            slot_list = "animation_slot_character04_list";
            break;
        case "CHARA0005":
            slot_list = "animation_slot_character05_list";
            break;
        case "CHARA0006":
            slot_list = "animation_slot_character06_list";
            break;
        case "CHARA0007":
            slot_list = "animation_slot_character07_list";
            break;
        }
        
        // Each row maps a slot to an attachment path. Escaped "\/" sequences are turned into "/";
        // for example, "hair\/h01" becomes "hair/h01".
        ArrayList slot_list_array = (ArrayList)SYGameInfoManager.Instance.getInfoByKey(slot_list, m_JOB);
        foreach (Dictionary<string, object> obj in slot_list_array)
        {
			
            string slot = obj["slot"].ToString();
            string attachment = obj["attachment"].ToString();            
            attachment = attachment.Replace("\\/", "/");
            
            m_SlotList[slot] = attachment;
        }

        //idle 모션 초기화
        string weaponType = "1SWORD";

        // Picks a weapon type from the job for the no-weapon and default names. For example, "THF"
        // gives "DAGGER_NOWEAPON_1" as the idle name, and unlisted jobs keep "1SWORD".
        switch (m_JOB)
        {
            case "SDM":
                weaponType = "1SWORD";
                break;

            case "FTR":
            case "GLA":
            case "BAT":
            case "KNT":
            case "HLK":
            case "DRK":
                weaponType = "2SWORD";
                break;

            case "THF":
            case "RGU":
            case "ASS":
            case "ACM":
            case "SMN":
                weaponType = "DAGGER";
                break;

            case "LAC":
            case "CSD":
                weaponType = "SPEAR";
                break;

            case "PIR":
            case "CTN":
                weaponType = "AXE";
                break;
            case "ARC":
            case "HNT":
            case "SNP":
                weaponType = "BOW";
                break;
            case "MGC":
            case "WZD":
            case "WRK":
            case "CST":
            case "NCM":
            case "CLR":
            case "BSP":
            case "ABS":
                weaponType = "STAFF";
                break;
            default: break;
        }

        // The idle name starts as the no-weapon pose. The equipped-weapon and battle no-weapon
        // branches below replace it.
        m_Animation_IDLE = weaponType + "_NOWEAPON_1";
        m_Animation_IDLE_NOWAPON = weaponType + "_NOWEAPON_1";


        m_Animation_WIN = weaponType + "_VICTORY_1";
        m_Animation_RUN = weaponType + "_RUN_1";
        m_Animation_DAMAGE = weaponType + "_DAMAGE_1";
        m_Animation_ATTACK = weaponType + "_ATTACK_1";
        m_Animation_A_SKILL = weaponType + "_A_SKILL_1";
        m_Animation_M_SKILL = weaponType + "_M_SKILL_1";
        m_Animation_DASH = weaponType + "_DASH_1";
        m_Animation_DIE = weaponType + "_DEAD_1";
        m_Animation_GUARD = weaponType + "_GUARD_1";
        m_Animation_PINCH = weaponType + "_PINCH_1";
        m_Animation_BACKSTEP = weaponType + "_BACKSTEP_1";

        // Gender and display name come from character_list. The character whose id matches the
        // story value "first_character" shows the user's nickname instead of the table name.
        Dictionary<string, object> info = SYGameInfoManager.Instance.getInfoByID("character_list", m_ID);    

        m_Gender = info["gender"].ToString();

        string isAewonUseName = SYGameDataManager.Instance.getStoryValue("first_character");

        if (m_ID.Equals(isAewonUseName))
            m_CharacterName = SYDefine.convertObjectToString(SYGameDataManager.Instance.getUserInfo(), "nickname");
        else
            m_CharacterName = SYDefine.convertObjectToString(info, "name");		


        // These equipment fields were filled by loadCharacter, so they are still null for
        // characters set up without equipment.
        if (m_equip_info != null)
        {
            if (m_equip_weapon != null)
            {
				
                string weapon_id = m_equip_weapon["item_id"].ToString();
                int grade = int.Parse(m_equip_weapon["grade"].ToString());              
                // Attachment rows for the equipped weapon's type, searched below for the exact
                // weapon id and grade.
                ArrayList weaponAnimation = (ArrayList) SYGameInfoManager.Instance.getInfoByKey("animation_slot_weapon_list", m_WeaponType);
				
                //motion 정보가 있을 경우 변경
                if(m_motion_info != null)
                {
                    this.m_Animation_IDLE = this.m_WeaponType + "_IDLE_" + m_motion_info["idle"].ToString();
                    this.m_Animation_DAMAGE = this.m_WeaponType + "_DAMAGE_" + m_motion_info["damage"].ToString();
                    this.m_Animation_ATTACK = this.m_WeaponType + "_ATTACK_" + m_motion_info["attack"].ToString();
                    this.m_Animation_A_SKILL = this.m_WeaponType + "_A_SKILL_" + m_motion_info["a_skill"].ToString();
                    this.m_Animation_M_SKILL = this.m_WeaponType + "_M_SKILL_" + m_motion_info["m_skill"].ToString();
                    this.m_Animation_DASH = this.m_WeaponType + "_DASH_" + m_motion_info["dash"].ToString();
                    this.m_Animation_RUN = this.m_WeaponType + "_RUN_" + m_motion_info["run"].ToString();
                    this.m_Animation_DIE = this.m_WeaponType + "_DEAD_" + m_motion_info["dead"].ToString();
                    this.m_Animation_WIN = this.m_WeaponType + "_VICTORY_" + m_motion_info["victory"].ToString();    
                    this.m_Animation_GUARD = this.m_WeaponType + "_GUARD_" + m_motion_info["guard"].ToString();    
                    this.m_Animation_PINCH = this.m_WeaponType + "_PINCH_" + m_motion_info["pinch"].ToString();
                }

                // Default weapon art per type, used unless the table has a row for this exact
                // weapon id and grade.
                switch (this.m_WeaponType)
                {
                    case "1SWORD":
                        this.m_SlotList["W_R"] = "weapon/1sword/1SD300005_1";
                        break;
                    case "2SWORD":
                        this.m_SlotList["W_L"] = "weapon/2sword/2SD300004_1";
                        break;
                    case "AXE":
                        this.m_SlotList["W_L"] = "weapon/axe/AXE100001_1";
                        break;
                    case "DAGGER":
                        this.m_SlotList["W_R"] = "weapon/dagger/DGR200005_1";
                        break;
                    case "BOW":
                        this.m_SlotList["W_L"] = "weapon/bow/BOW100001_1";
                        break;
                    case "SPEAR":
                        this.m_SlotList["W_L"] = "weapon/spear/SPR200007";
                        break;
                    case "STAFF":
                        this.m_SlotList["W_L"] = "weapon/staff/STF100001_1";
                        break;
                    default: break;
                }
                
                // Only the first row matching weapon id and grade is used. An attachment longer
                // than one character replaces the default, and a shorter one keeps it.
                foreach (Dictionary<string, object> obj in weaponAnimation)
                {
                    string _weapon_id = obj["weapon_id"].ToString();
                    int _evolution = int.Parse(obj["evolution"].ToString());
                    if (weapon_id.Equals(_weapon_id) && _evolution == grade)
                    {
                        string slot = obj["slot"].ToString();
                        string attachment = obj["attachment"].ToString();                        
                        attachment = attachment.Replace("\\/", "/");
                        if(attachment.Length > 1)
                        {
                            m_SlotList[slot] = attachment;
                        }
                        break;
                    }
                }
            }
            
            // A shield puts default art on W_L and W_L01 and then looks each slot up separately by
            // shield id and grade. Several weapon types attach to W_L, so for those types the
            // shield art replaces the weapon art.
            if (m_equip_shield != null)
            {
                string weapon_id = m_equip_shield["item_id"].ToString();
                int grade = int.Parse(m_equip_shield["grade"].ToString());
                Dictionary<string, object> weapon_info = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey("equipments_list", weapon_id, "weapon_id");
                ArrayList armorAnimation = (ArrayList) SYGameInfoManager.Instance.getInfoByKey("animation_slot_weapon_list", "SHILED");
				
                m_SlotList["W_L"] = "weapon/shild/SLD100001_1";
                m_SlotList["W_L01"] = "weapon/shild/SLD100001_b";
                
                foreach (Dictionary<string, object> obj in armorAnimation)
                {
                    string _weapon_id = obj["weapon_id"].ToString();
                    string slot = obj["slot"].ToString();
                    int _evolution = int.Parse(obj["evolution"].ToString());
                    
                    if (weapon_id.Equals(_weapon_id) && _evolution == grade && slot.Equals("W_L"))
                    {  
                        string attachment = obj["attachment"].ToString();                        
                        attachment = attachment.Replace("\\/", "/");                        
                        if(attachment.Length > 1)
                        {
                            m_SlotList[slot] = attachment;
                        }
                        break;
                    }
                }
                
                foreach (Dictionary<string, object> obj in armorAnimation)
                {
                    string _weapon_id = obj["weapon_id"].ToString();
                    string slot = obj["slot"].ToString();
                    int _evolution = int.Parse(obj["evolution"].ToString());
                    
                    if (weapon_id.Equals(_weapon_id) && _evolution == grade && slot.Equals("W_L01"))
                    {  
                        string attachment = obj["attachment"].ToString();                        
                        attachment = attachment.Replace("\\/", "/");                        
                        if(attachment.Length > 1)
                        {
                            m_SlotList[slot] = attachment;
                        }
                        break;
                    }
                }
                
                // A shield without a weapon sets the idle name "1SWORD_IDLE_1". In battle the
                // no-weapon branch below then replaces all the names.
                if(m_equip_weapon == null)
                {
                    m_Animation_IDLE = "1SWORD_IDLE_1";
                }
            }
        }
        
        // In battle, an unarmed user gets the job's default weapon type, its attachment and the
        // motion-1 names for every action except backstep. Jobs not listed keep the current
        // m_WeaponType.
        if (!m_is_UI)
        {
            if (m_equip_info == null || m_equip_weapon == null)
            {
                switch (this.m_JOB)
                {
                    //1sword
                    case "SDM":
                    case "KNT":
                    case "LAC":
                    case "BAT":
                    case "GLA":
                    case "CSD":
                    case "HLK":
                    case "DRK":
                        this.m_WeaponType = "1SWORD";
                        this.m_SlotList["W_R"] = "weapon/1sword/1SD100001_1";
                        break;

                    //2sword
                    case "FTR":
                        this.m_WeaponType = "2SWORD";
                        this.m_SlotList["W_L"] = "weapon/2sword/2SD100001_1";
                        break;

                    //dagger
                    case "THF":
                    case "RGU":
                    case "ASS":
                    case "PIR":
                    case "CTN":
                    m_WeaponType = "DAGGER";
                    m_SlotList["W_R"] = "weapon/dagger/DGR100003_1";
                    break;

                    //bow
                    case "ARC":
                    case "HNT":
                    case "SNP":
                    m_WeaponType = "BOW";
                    m_SlotList["W_L"] = "weapon/bow/BOW100001_1";
                    break;

                    //staff
                    case "MGC":
                    case "WZD":
                    case "WRK":
                    case "NCM":
                    case "CST":
                    case "CLR":
                    case "ACM":
                    case "SMN":
                    case "BSP":
                    case "ABS":
                    m_WeaponType = "STAFF";
                    m_SlotList["W_L"] = "weapon/staff/STF100001_1";
                    break;
                    default:
                        break;


                }

                this.m_Animation_IDLE = this.m_WeaponType + "_IDLE_1";
                this.m_Animation_DAMAGE = this.m_WeaponType + "_DAMAGE_1";
                this.m_Animation_ATTACK = this.m_WeaponType + "_ATTACK_1";
                this.m_Animation_A_SKILL = this.m_WeaponType + "_A_SKILL_1";
                this.m_Animation_M_SKILL = this.m_WeaponType + "_M_SKILL_1";
                this.m_Animation_DASH = this.m_WeaponType + "_DASH_1";
                this.m_Animation_RUN = this.m_WeaponType + "_RUN_1";
                this.m_Animation_DIE = this.m_WeaponType + "_DEAD_1";
                this.m_Animation_WIN = this.m_WeaponType + "_VICTORY_1";    
                this.m_Animation_GUARD = this.m_WeaponType + "_GUARD_1";
                this.m_Animation_PINCH = this.m_WeaponType + "_PINCH_1";
            }
        }
    }   

    /// <summary>
    /// Adds 1 + SPD/50 per call (truncated), resets to 0 and returns true once the total reaches
    /// m_MaxTick; any excess is dropped. For example, SPD 120 adds 3 per call, so from 0 against a
    /// maximum of 60 the character acts on the 20th call.
    /// </summary>
    public bool updateTick()
    {

        this.m_Tick += (int) (1 + this.m_Status.SPD / 50);


        int tick = SYGameLogicProcess.Instance.m_MaxTick;

        if (this.m_Tick >= tick)
        {
            this.m_Tick = 0;
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Turns a grid cell into a local position. For example, an arena user at (1, 2) has base x
    /// -190 + 122 = -68 and width -122, which gives x = -68 - 122 - 92 = -282, y = 60 - 264 = -204
    /// and z = start z + 100 + 1.
    /// </summary>
    private Vector3 convertPosition(int pos_x, int pos_y)
    {
        float base_x = m_start_position.x;
        float base_y = m_start_position.y;
        float width_size = m_width_size;
        float height_size = m_height_size;
        
        if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.ArenaBattleMission)
        {
            base_x = -190;
            base_y = 165 - 105;
            width_size = 122;
            height_size = 132;
        }
        
        // User columns run in the opposite x direction, starting one cell further along the base.
        if (this.m_CharacterType == Character_Type.User)
        {
            base_x += width_size;
            width_size = -width_size;
        }
        
        // Each row moves 46 units left and one cell height down, and z drops by 100 per row. Row 0
        // gets the largest z offset (300), and the column number adds 0 to 2 more.
        return new Vector3(
            (base_x + width_size * pos_x) - 46 * pos_y,
             base_y - height_size * pos_y,
             m_start_position.z + (3 - pos_y) * 100 + pos_x);
    }
    
    /// <summary>
    /// Returns the midpoint of two points, used to center a size-2 character across its 2x2 cells.
    /// </summary>
    private Vector3 convertCenterPosition(Vector3 o, Vector3 d)
    {
        Vector3 dis = new Vector3(d.x - o.x, d.y - o.y, d.z - o.z);
        return new Vector3(
            o.x + (dis.x / 2),
            o.y + (dis.y / 2),
            o.z + (dis.z / 2));
    }
    
    /// <summary>
    /// Stores the cell, converts it to a position, applies the mission and side offsets, adjusts
    /// for size, lowers high HP bars, and records the result as the move origin.
    /// </summary>
    public void setPosition(int pos_x, int pos_y)
    {        
        m_Position_X = pos_x;
        m_Position_Y = pos_y;
        
        Vector3 pos = this.convertPosition(pos_x, pos_y);
        
        // Arena enemies are shifted 330 units right. In other missions, user characters on the
        // enemy side are mirrored around x 0.
        if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.ArenaBattleMission)
        {
            if (this.IsEnemy)
            {
                pos = new Vector3(pos.x + 330, pos.y, pos.z);
            }
        }
        else
        {
            if (this.IsEnemy && this.m_CharacterType == Character_Type.User)
            {
                pos = new Vector3(-pos.x, pos.y, pos.z);
            }
        }
        
        // PvP missions lower every character by 50 units.
        if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission)
        {
            pos = new Vector3(pos.x, pos.y - 50, pos.z);
        }
        
        // Size 2 takes the midpoint with the diagonal cell, and size 3 uses the cell two steps
        // diagonal. These recomputed cells do not include the arena shift, mirror or PvP drop
        // applied above.
        switch (this.m_CharacterSize)
        {
        case 2:
            Vector3 temp = this.convertPosition(pos_x + 1, pos_y + 1);
            pos = this.convertCenterPosition(pos, temp);
            break;
        case 3:
            pos = this.convertPosition(pos_x + 2, pos_y + 2);
            break;
        }

        this.transform.localPosition = pos;
        
        // For non-users, lowers the HP/SP base so its top is at most 228 in the parent's space.
        // For example, a character at y 180 with the base at 70 reaches 250, so the base moves to
        // 48. The element indicator follows the base.
        if (this.CharacterType != Character_Type.User)
            if (this.transform.localPosition.y + this.m_BaseHPSP.transform.localPosition.y > 228)
            {
                this.m_BaseHPSP.transform.localPosition = new Vector3(this.m_BaseHPSP.transform.localPosition.x, 228 - this.transform.localPosition.y, this.m_BaseHPSP.transform.localPosition.z);

                if (this.m_CharacterElement != null)
                {
                    this.m_CharacterElement.transform.localPosition = this.m_BaseHPSP.transform.localPosition;
                }
            }
        
        // The move component's origin becomes the placed position, so later returns and reversals
        // come back here.
        this.GetComponent<SYObjectMove>().from = this.transform.localPosition;
    }

    private int m_storyPlace;
    
    public int StoryPlace
    {
        get { return m_storyPlace; }
    }

    /// <summary>
    /// Story places 1 to 12 map to cells: 1–3 are column 0, rows 0–2; 4–9 are column 1; 10–12 are
    /// column 0. Other values leave the stored cell unchanged. Columns here are 1.5 cell widths
    /// apart.
    /// </summary>
    public Vector3 convertStoryPosition(int place)
    {
        m_storyPlace = place;

        float base_x = -318;
        float base_y = 60;
        float position_z = 11;

        float width_size = 122;
        float height_size = 132; 

        switch (place)
        {
            case 1:
                m_Position_X = 0;
                m_Position_Y = 0;
                break;
            case 2:
                m_Position_X = 0;
                m_Position_Y = 1;
                break;
            case 3:
                m_Position_X = 0;
                m_Position_Y = 2;
                break;

            case 4:
                m_Position_X = 1;
                m_Position_Y = 0;
                break;
            case 5:
                m_Position_X = 1;
                m_Position_Y = 1;
                break;
            case 6:
                m_Position_X = 1;
                m_Position_Y = 2;
                break;
            case 7:
                m_Position_X = 1;
                m_Position_Y = 0;
                break;
            case 8:
                m_Position_X = 1;
                m_Position_Y = 1;
                break;
            case 9:
                m_Position_X = 1;
                m_Position_Y = 2;
                break;
            case 10:
                m_Position_X = 0;
                m_Position_Y = 0;
                break;
            case 11:
                m_Position_X = 0;
                m_Position_Y = 1;
                break;
            case 12:
                m_Position_X = 0;
                m_Position_Y = 2;
                break;
        }

        // For example, place 5 (cell 1, 1) gives x = -318 + 183 - 46 = -181, y = 60 - 132 = -72
        // and z = 11 + 200 = 211.
        Vector3 position = new Vector3((base_x + width_size * 1.5f * m_Position_X) - 46 * m_Position_Y, base_y - height_size * m_Position_Y, position_z + (3 - m_Position_Y) * 100);
        // Places above 6 are mirrored in x, so place 8 lands at x 181.
        if (place > 6)
        {
            position = new Vector3(-position.x, position.y, position.z);
        }

        return position;
    }

    public void setStoryPosition(int place)
    {
        Vector3 pos = this.convertStoryPosition(place);

        this.transform.localPosition = pos;
        this.GetComponent<SYObjectMove>().from = this.transform.localPosition;
    }

    private int m_tutorialPlace;

    public int TutorialPlace
    {
        get { return m_tutorialPlace; }
    }

    /// <summary>
    /// Places 7 to 12 are reduced by 6 and use a second base point. Places 1 to 6 flip the column
    /// to 1 - x and, for users, run the column in the negative x direction. Size then moves the
    /// cell diagonally, and the final cell is stored as the grid position.
    /// </summary>
    public Vector3 convertTutorialPosition(int place, bool isChangePosition = true)
    {
        m_tutorialPlace = place;
        SYCharacterPlace tutorialPlace = new SYCharacterPlace(place);
        
        float base_x = -318;
        float base_y = 60;
        float position_z = 11;
        
        float width_size = this.m_width_size;

        if (place > 6)
        {
            tutorialPlace.setPlace(place - 6);
            base_x = 12;
            base_y = 62;
        }
        else
        {
            tutorialPlace.setPlace(1 - tutorialPlace.x, tutorialPlace.y);

            if (this.m_CharacterType == Character_Type.User)
            {
                base_x += this.m_width_size;
                width_size = -this.m_width_size;
            }
        }
        
        switch (this.m_CharacterSize)
        {
        case 2:
            tutorialPlace.setPlace(tutorialPlace.x + 1, tutorialPlace.y + 1);
            break;
        case 3:
            tutorialPlace.setPlace(tutorialPlace.x + 2, tutorialPlace.y + 2);
            break;
        }

        this.m_Position_X = tutorialPlace.x;
        this.m_Position_Y = tutorialPlace.y;

        return new Vector3((base_x + width_size * tutorialPlace.x) - 46 * tutorialPlace.y, base_y - this.m_height_size * tutorialPlace.y, position_z + (3 - tutorialPlace.y) * 100);
    }

    /// <summary>
    /// Places the character at its tutorial position; the position is also written to the log.
    /// </summary>
    public void setTutorialPosition(int place)
    {
        m_tutorialPlace = place;
        Vector3 pos = this.convertTutorialPosition(place);
        SYDefine.Log("setTutorialPosition", pos);
        this.transform.localPosition = pos;
    }

    /// <summary>
    /// Starts the fade-out coroutine. By default the character is moved to the hidden layer when
    /// the fade ends.
    /// </summary>
    public void runFadeOut(float duration, bool isRemove = true)
    {
        this.StartCoroutine(C_FadeOut(duration, isRemove));
    }

    public void runFadeIn(float duration)
    {
        this.StartCoroutine(C_FadeIn(duration));
    }
    
    /// <summary>
    /// Alpha falls linearly with elapsed time. For example, with a 0.5 s duration the alpha is 0.6
    /// after 0.2 s, and it reaches 0 once the duration has passed.
    /// </summary>
    private IEnumerator C_FadeOut(float duration, bool isRemove = false)
    {
        this.m_character.skeleton.A = 1.0f;

        float startTime = Time.time;

        while (true)
        {
            float progressTime = Time.time - startTime;

            if (duration <= progressTime)
            {
                this.m_character.skeleton.A = 0.0f;
                break;
            }

            float gap = (progressTime / duration);
            this.m_character.skeleton.A = 1.0f - gap;

            yield return null;
        }

        // When removing, the object is moved under the hidden character layer and its alpha goes
        // back to 1.
        if (isRemove)
        {
            SYSceneManager.Instance.m_HideCharacterLayer.addChildObject(this.gameObject);
            this.m_character.skeleton.A = 1.0f;
        }
    }

    /// <summary>
    /// Raises alpha linearly from 0 to 1 over the duration, the reverse of C_FadeOut.
    /// </summary>
    private IEnumerator C_FadeIn(float duration)
    {
        this.m_character.skeleton.A = 0.0f;

        float startTime = Time.time;

        while (true)
        {
            float progressTime = Time.time - startTime;

            if (duration <= progressTime)
            {
                this.m_character.skeleton.A = 1.0f;
                break;
            }

            float gap = (progressTime / duration);
            this.m_character.skeleton.A = gap;

            yield return null;
        }
    }
    
    /// <summary>
    /// Makes the character enter from off screen. It faces the direction of travel, starts at x
    /// -640 (from the left) or 640 units to the right of its place, and runs or dashes back to
    /// where it stood.
    /// </summary>
    public void showAction(float duration, bool isLeft = true)
    {
        Vector3 endPosition = this.transform.localPosition;
        Vector3 startPosition = endPosition;
        
        if(isLeft)
        {
            if (this.m_CharacterType == Character_Type.User)
            {
                this.IsFlipX = false;
            }
            else
            {
                this.IsFlipX = true;
            }
            // The two-argument Vector3 sets z to 0 for the left start point.
            startPosition = new Vector3(-640, endPosition.y);
        }
        else
        {
            if (this.m_CharacterType == Character_Type.User)
            {
                this.IsFlipX = true;   
            }
            else
            {
                this.IsFlipX = false;
            }
            startPosition = endPosition + new Vector3(640, 0);
        }
        
        this.transform.localPosition = startPosition;
        
        // Friendly user characters dash in; everyone else runs.
        if (this.m_CharacterType == Character_Type.User)
        {
            if (((SYUserScript)this).IsFriend)
            {
                runDash();
            }
            else
            {
                runRun();
            }
        }
        else
        {
            runRun();
        }
        
        // When the move ends, Show_endMove switches the character back to idle.
        SYObjectMove moveObject = this.GetComponent<SYObjectMove>();        
        moveObject.Type = SYObjectMove.types.Once;
        moveObject.duration = duration;
        moveObject.from = this.transform.localPosition;
        moveObject.to = endPosition;
        moveObject.Start();
        moveObject.EndCallObject = this.gameObject;
		moveObject.EndCallFunction = "Show_endMove";
    }
    
    /// <summary>
    /// Runs to a given point. The character turns only when moving toward smaller x; a move to the
    /// right keeps the current facing.
    /// </summary>
    public void moveAction(float duration, Vector3 position)
    {
        if (this.transform.localPosition.x > position.x)
        {
            if (this.m_CharacterType == Character_Type.User)
            {
                this.IsFlipX = true;
            }
            else
            {
                this.IsFlipX = false;
            }
        }
        
        runRun();
        
        SYObjectMove moveObject = this.GetComponent<SYObjectMove>();        
        moveObject.Type = SYObjectMove.types.Once;
        moveObject.duration = duration;
        moveObject.from = this.transform.localPosition;
        moveObject.to = position;
        moveObject.Start();
        moveObject.EndCallObject = this.gameObject;
        moveObject.EndCallFunction = "Show_endMove";
    }
    
    public void Show_endMove()
    {
        runIdle();
    }
    
    /// <summary>
    /// Sends the character off screen to x -640 or 640. Friendly users leaving left face forward
    /// and backstep out in half of m_ShowMonsterDuration; everyone else turns and runs out over the
    /// full duration.
    /// </summary>
    public void hideAction(float duration, bool isLeft = true, GameObject Target = null, string Selector = null)
    {
        bool isUser = false;      

        if (this.CharacterType == Character_Type.User && ((SYUserScript)this).IsFriend)
        {
            isUser = true;
        }
        
        if (isUser && isLeft)
        {            
            this.IsFlipX = false;            
        }
        else if (isLeft)
        {
            if (this.m_CharacterType == Character_Type.User)
            {
                this.IsFlipX = true;           
            }
            else
            {
                this.IsFlipX = false;                
            }
        }
        else
        {
            if (this.m_CharacterType == Character_Type.User)
            {                
                this.IsFlipX = false;                
            }
            else
            {
                this.IsFlipX = true;
            }
        }
        
        Vector3 startPosition = this.transform.localPosition;
        Vector3 endPosition = startPosition - new Vector3(480, 0);
        
        if (isLeft)
        {
            endPosition = new Vector3(-640, startPosition.y);
        }
        else
        {
            endPosition = new Vector3(640, startPosition.y);
        }
        
        if (isUser)
        {
            this.runBackStep();
        }
        else
        {
            this.runRun();
        }
        
        SYObjectMove moveObject = this.GetComponent<SYObjectMove>();        
        moveObject.Type = SYObjectMove.types.Once;
        if (isUser)
        {
            moveObject.duration = SYGameLogicProcess.Instance.m_ShowMonsterDuration / 2;
        }
        else
        {
            moveObject.duration = SYGameLogicProcess.Instance.m_ShowMonsterDuration;
        }
        moveObject.from = startPosition;
        moveObject.to = endPosition;
        moveObject.Start();
        // When the move ends, the caller's target and method receive the callback.
        moveObject.EndCallObject = Target;
        moveObject.EndCallFunction = Selector;        
    }
    
    /// <summary>
    /// Both element-arrow methods need the element indicator, which exists only for battle
    /// characters.
    /// </summary>
    public void updateElementArrow(SYCharacterScript turn_character, int skill_element = -1)
    {
        this.m_CharacterElement.showArrow(turn_character, skill_element);
    }
    
    public void hideElementArrow()
    {
        this.m_CharacterElement.hideArrow();
    }
    
    private GameObject m_SelectBoxBlue;
    
    /// <summary>
    /// The blue target marker is loaded once on the first show and placed at z 30; hiding removes
    /// it through removeChild.
    /// </summary>
    public void setShowSelectBox(bool show)
    {
        if (show)
        {
            if (this.m_SelectBoxBlue == null)
            {
                this.m_SelectBoxBlue = this.addChild(SYResourceManager.loadAssetGameObject("character", "ETC_TARGET_01"), 0);
                this.m_SelectBoxBlue.transform.localPosition = new Vector3(0, 0, 30);
            }
        }
        else
        {
            this.removeChild(this.m_SelectBoxBlue);
        }
    }

    /// <summary>
    /// Subtracts damage and applies guts. When guts was rolled and not yet used, a hit taken at
    /// half HP or more that would kill leaves 1 HP instead. For example, 600 of 1000 HP hit for 900
    /// ends at 1, while 400 of 1000 HP takes the full hit.
    /// </summary>
    public void damageHP(int damage)
    {
        int newHP = this.HP - damage;

        if (m_IsPossibleGuts)
        {
            if (m_IsGuts == false)
            {
                float ratef = (float)this.HP / (float)this.MaxHP;

                if (ratef >= 0.5f)
                {
                    if (newHP <= 0)
                    {
                        newHP = 1;
                        m_IsGuts = true;
                    }
                }
            }
        }
        this.setHP(newHP);
    }

    public void setMaxHP(int maxhp)
    {
        this.MaxHP = maxhp;
    }

    private void setProgressHP()
    {
        float rate = (float)this.HP / (float)this.MaxHP;

        if (rate < 0)
            rate = 0;

        this.m_Bar_HP.Value = rate;
    }

    /// <summary>
    /// Sets HP and the HP bar without the pinch and death handling. In arena battles a changed
    /// value is also sent to the server.
    /// </summary>
    public void setOnlyHP(int hp)
    {
        if (this.HP != hp)
        {
            if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.ArenaBattleMission)
            {
                
                // Only the local player's own character sends its "hp" user variable, so each
                // client reports only the character it controls.
                if (CharacterType == Character_Type.User)
                {
                    SYArenaCharacter myCharacter = SYArenaLogicProcess.Instance.findCharacter_Ally(SYMainManager.Instance.userid);
                    if (myCharacter != null)
                        if (myCharacter.CharacterScript != null)
                        {
                            if (myCharacter.CharacterScript == this)
                            {
                                List<UserVariable> userVariables = new List<UserVariable>();
                                userVariables.Add(new SFSUserVariable("hp", hp));
                                SYSmartFoxManager.Instance.SFS.Send(new SetUserVariablesRequest(userVariables));
                            }
                        }
                }
                else
                {
                    // Only the room master writes monster HP. It reads the monster's room variable
                    // by MonsterKey, changes "hp" and sends the whole object back.
                    if (SYArenaLogicProcess.Instance.IsMaster)
                    {
                        Room arenaRoom = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
                        SYMonsterScript myMonster = (SYMonsterScript)this;
                        SFSObject sfsobject = (SFSObject)((UserVariable)arenaRoom.GetVariable(myMonster.MonsterKey)).GetSFSObjectValue();
                        sfsobject.PutInt("hp", hp);

                        List<RoomVariable> roomVariables = new List<RoomVariable>();
                        roomVariables.Add(new SFSRoomVariable(myMonster.MonsterKey, sfsobject));
                        SYSmartFoxManager.Instance.SFS.Send(new SetRoomVariablesRequest(roomVariables));
                    }
                }

            }
        }

        // The bar value is HP divided by maximum HP and floored at 0; for example, -30 of 500
        // shows an empty bar.
        this.HP = hp;

        float rate = (float)this.HP / (float)this.MaxHP;

        if (rate < 0)
            rate = 0;

        this.m_Bar_HP.Value = rate;
    }
    
    /// <summary>
    /// Wraps setOnlyHP with pinch transitions, the raid boss display and the death sequence.
    /// </summary>
    public void setHP(int hp)
    {
        // Pinch state is read before HP changes, so the checks below compare the old animation
        // with the new HP.
        bool isPinch = false;
        if(IsAnimationName(m_Animation_PINCH))
            isPinch = true;
        
        this.setOnlyHP(hp);
        
        float rate = (float)this.HP / (float)this.MaxHP;

        // The pinch threshold is 20% for users. With 500 maximum HP, going to 120 (0.24) leaves
        // pinch and resets the face, while going to 90 (0.18) enters pinch.
        if(isPinch && this.CharacterType == Character_Type.User && rate >= 0.2f)
        {
            m_expression = 1;
            runIdle();
        }
        if(isPinch == false && this.CharacterType == Character_Type.User && rate < 0.2f)
        {
            runPinch();
        }

        // Once dead, later calls only change the value and the bar.
        if (this.m_is_die) return;

        // A raid boss also updates the raid HP display, and its bar foreground is hidden at 0.
        if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.RaidMission &&
            this.CharacterType == Character_Type.Boss)
        {
            SYRaidLogicProcess.Instance.GameLayer.setHP(HP, MaxHP);
            SYRaidLogicProcess.Instance.GameLayer.progressBarHp.value = rate;
            if(HP <= 0)
                SYRaidLogicProcess.Instance.GameLayer.progressBarHp.foregroundWidget.alpha = 0;

        }


        // Death hides the HP fill and the marker, ends guarding, removes every buff, debuff,
        // poison and sub-buff, sets the dead flag and reports the death. Outside raids the
        // character is also removed from the battle.
        if (this.HP <= 0)
        {
            this.m_Bar_HP.slicedSpriteBar.gameObject.SetActive(false);
            this.setShowSelectBox(false);
            this.DefenseStop();
			
			SkillManager.BuffManager.removeAllBuff();
			SkillManager.DeBuffManager.removeAllBuff();
			SkillManager.PoisonManager.removeAllPoison();
			SkillManager.SubBuffManager.removeAllSubBuff();

            this.m_is_die = true;
            SYGameLogicProcess.Instance.die(this);
            if (SYGameDataManager.Instance.GetMissionType() != SYGameDataManager.eMissionType.RaidMission)
                SYGameLogicProcess.Instance.removeCharacter(this);

            // Outside the arena a dead user is set back to 1 HP; that nested setHP stops at the
            // dead check, so the death steps do not repeat. In the arena the death also fades the
            // character and leaves the room.
            if (this.CharacterType == Character_Type.User)
            {
                if (SYGameDataManager.Instance.GetMissionType() != SYGameDataManager.eMissionType.ArenaBattleMission)
                {
                    setHP(1);
                }

                this.runDie();
                this.arenaDie();
            }
            else
            {
                // Monsters fade out and move to the hidden layer; bosses stay visible.
                if (this.CharacterType != Character_Type.Boss)
                {
                    this.runFadeOut(SYGameLogicProcess.Instance.m_FadeOutMonsterDuration);
                }
            }
        }
    }
    
    private void arenaDie()
    {
        if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.ArenaBattleMission)
        {
            this.StartCoroutine(C_arenaDie());
        }
    }
    
    /// <summary>
    /// Fades the character without moving it to the hidden layer. If it is the local player's own
    /// character, it sends the "Dead" extension request, leaves the room, waits one second and
    /// switches to the arena main layer.
    /// </summary>
    private IEnumerator C_arenaDie()
    {        
        this.runFadeOut(SYGameLogicProcess.Instance.m_FadeOutMonsterDuration, false);
        
        SYArenaCharacter myCharacter = SYArenaLogicProcess.Instance.findCharacter_Ally(SYMainManager.Instance.userid);
        if (myCharacter != null)
            if (myCharacter.CharacterScript != null)
        {
            if (myCharacter.CharacterScript == this)
            {
                Room arena = SYSmartFoxManager.Instance.SFS.LastJoinedRoom;
                SYSmartFoxManager.Instance.SFS.Send(new ExtensionRequest("Dead", new SFSObject(), arena));
                SYSmartFoxManager.Instance.SFS.Send(new LeaveRoomRequest());
                yield return new WaitForSeconds(1.0f);
                SYSceneManager.Instance.replaceLayer(Layer_Index.ArenaMain);
            }
        }
    }

    /// <summary>
    /// Heals up to maximum HP; for example, 450 of 500 plus 100 gives 500. A negative amount lowers
    /// HP through setHP with no floor.
    /// </summary>
    public void addHP(int hp)
    {
        this.setHP(Mathf.Min(this.MaxHP, this.HP + hp));
    }
	
	private int m_level = 1;
    
    /// <summary>
    /// Changes only the maximum; the current SP is not clamped until the next setMP.
    /// </summary>
    public void setMaxMP(int maxmp)
    {
        this.MaxMP = maxmp;
    }
    
    /// <summary>
    /// Clamps SP to the range 0 to the maximum; for example, with a maximum of 300, a request of
    /// 350 stores 300 and a request of -20 stores 0. In arena battles the local player's own
    /// character sends a changed value as its "sp" user variable.
    /// </summary>
    public void setMP(int mp)
    {
        if (mp > this.MaxMP)
            mp = this.MaxMP;

        if (mp < 0)
            mp = 0;


        if (this.MP != mp)
        {
            if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.ArenaBattleMission)
            {
                if (CharacterType == Character_Type.User)
                {
                    SYArenaCharacter myCharacter = SYArenaLogicProcess.Instance.findCharacter_Ally(SYMainManager.Instance.userid);
                    if (myCharacter != null)
                        if (myCharacter.CharacterScript != null)
                        {
                            if (myCharacter.CharacterScript == this)
                            {
                                List<UserVariable> userVariables = new List<UserVariable>();
                                userVariables.Add(new SFSUserVariable("sp", mp));
                                SYSmartFoxManager.Instance.SFS.Send(new SetUserVariablesRequest(userVariables));
                            }
                        }
                }
            }
        }


        this.MP = mp;


        float rate = (float)this.MP / (float)this.MaxMP;

        this.m_Bar_MP.Value = rate;
    }
    
    public void addMP(int mp)
    {
        this.setMP(this.MP + mp);
    }
    
    /// <summary>
    /// Only non-friend user characters pay SP. Friends and all non-user characters succeed without
    /// spending anything; a user with too little SP gets false and keeps their SP.
    /// </summary>
    public bool useMP(int mp)
    {
        if(this.CharacterType == Character_Type.User)
        {
            if (((SYUserScript)this).IsFriend)
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        

        if (this.MP < mp)
        {
            return false;
        }

        this.setMP(this.MP - mp);
        return true;
    }
    
    /// <summary>
    /// Clears the dead flag, guarding and all status effects, shows the HP fill and returns to idle
    /// with the first face. HP itself is not changed here.
    /// </summary>
    public void revive()
    {
        if (this.m_is_die)
        {
            this.m_is_die = false;
            this.DefenseStop();
			
			SkillManager.BuffManager.removeAllBuff();
			SkillManager.DeBuffManager.removeAllBuff();
			SkillManager.PoisonManager.removeAllPoison();
			SkillManager.SubBuffManager.removeAllSubBuff();
			
            this.m_Bar_HP.slicedSpriteBar.gameObject.SetActive(true);
            m_expression = 1;
            this.runIdle();
        }
    }
    
    private GameObject DefenseEffect;
    
    /// <summary>
    /// The guard effect is created with a removal delay of -1, so it stays until DefenseStop
    /// destroys it.
    /// </summary>
    public void DefenseStart()
    {
        m_CharacterOption = Character_Option.Defense;
        DefenseEffect = runEffectAutoFlipX("GRD_0002", -1f);
        SoundManager.Instance.PlayEffectSound(42);
        runGuard();
    }
    
    /// <summary>
    /// Does nothing unless the character is defending, so it can be called on every death, revive
    /// and hit without checks.
    /// </summary>
    public void DefenseStop()
    {
        if (m_CharacterOption == Character_Option.Defense)
        {
            DestroyImmediate(DefenseEffect);
            m_CharacterOption = Character_Option.Normal;
            runIdle();
        }
    }
    
    private int m_raidDamage = 0;

    /// <summary>
    /// The raid hit amount is fixed before the attack starts; attackTarget shows a miss when it is
    /// 0.
    /// </summary>
    public void startRaidAttack(SYCharacterScript target, int damage)
    {
        m_raidDamage = damage;
        startAttack(target);

    }
    
    /// <summary>
    /// Clears m_is_attack so the coming hit can land once, then moves toward the target. The move's
    /// end calls endMoveAttack.
    /// </summary>
    public void startAttack(SYCharacterScript target)
    {
        this.Target = target;
        m_is_attack = false;
        
        // In skip mode the hit and the end of the action happen at once, with no movement or
        // animation.
        if (SYGameLogicProcess.Instance.IsSkip())
        {
            this.attackTarget();
            this.endAllAction();
            return;
        }

        // The stop point is the attacker's gap plus the target's gap on the near side of the
        // target. For example, an attacker at x -200 facing a target at 150 stops at 150 - 210 =
        // -60, one unit lower in z than the target.
        int gap = this.m_Attack_Gap;
        gap += this.m_target.m_Default_Gap;

        float postion_x = this.m_target.transform.localPosition.x;

        if (this.transform.localPosition.x < this.m_target.transform.localPosition.x)
        {
            postion_x -= gap;

        }
        else
        {
            postion_x += gap;
        }

        Vector3 position = new Vector3(postion_x, this.m_target.transform.localPosition.y, this.m_target.transform.localPosition.z - 1);
        
        // Non-bow users dash with the configured move duration, which is divided by game speed
        // above 1x (0.3 s at 2x becomes 0.15 s). Bow users and non-users move with duration 0.
        this.m_moveObject.Type = SYObjectMove.types.Once;
        
        if (this.CharacterType == Character_Type.User && 
            this.m_WeaponType.Equals("BOW") == false)
        {
            if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.RaidMission)
            { 
                this.m_moveObject.duration = SYRaidLogicProcess.Instance.m_AttackMoveDuration;
            }
            else
            {
                this.m_moveObject.duration = SYGameLogicProcess.Instance.m_AttackMoveDuration;
            }

            if (SYGameLogicProcess.Instance.GameSpeed > 1.0f)
            {
                this.m_moveObject.duration = this.m_moveObject.duration / SYGameLogicProcess.Instance.GameSpeed;
            }

            this.runDash();
        }
        else
        {
            this.m_moveObject.duration = 0.0f;
        }
        this.m_moveObject.from = this.transform.localPosition;
        this.m_moveObject.to = position;
        this.m_moveObject.EndCallObject = this.gameObject;
        this.m_moveObject.EndCallFunction = "endMoveAttack";
        this.m_moveObject.Start();
    }
    
    /// <summary>
    /// When attacker and target are on the same side, they temporarily face each other. Then a
    /// skill or basic animation plays with endAttack as its completion callback.
    /// </summary>
    public void endMoveAttack()
    {
        if (this.IsEnemy == this.Target.IsEnemy)
        {
            if (this.transform.localPosition.x < this.Target.transform.localPosition.x)
            {
                this.updateFlipX(false);
                this.Target.updateFlipX(true);
            }
            else
            {
                this.updateFlipX(true);
                this.Target.updateFlipX(false);
            }
        }
        
        if (this.m_SkillInfo != null)
        {
            this.isPSkill = true;
            this.runSkill(this.gameObject, "endAttack");
        }
        else
        {
            this.isPSkill = false;
            this.runAttack(this.gameObject, "endAttack");
        }
        
    }
    
    private bool isPSkill = false;
    
    /// <summary>
    /// Restores the stored facing, applies the hit if the animation event has not already done so,
    /// and reverses the move back to the start. The return ends in endDefaultAttack.
    /// </summary>
    public void endAttack()
    {
        if (this.IsEnemy == this.Target.IsEnemy)
        {
            this.Target.updateFlipX();
            this.updateFlipX();
        }

        this.attackTarget();
        
        SYObjectMove moveObject = this.GetComponent<SYObjectMove>();
        moveObject.Type = SYObjectMove.types.Once;
        moveObject.EndCallObject = this.gameObject;
        moveObject.EndCallFunction = "endDefaultAttack";
        moveObject.Reverse();
    }
    
    
    /// <summary>
    /// After returning, checks in order for a repeat hit, a counterattack from the target's
    /// sub-buff, and a counterattack from the target's passive. Only when none applies does a basic
    /// attack end the action.
    /// </summary>
    public void endDefaultAttack()
    {
        SYSubBuff subBuff = this.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.P_MULTIPLE_DAMAGE);
        // Repeats continue while Value3 is below Value2, and Value3 goes up by one per repeat.
        // Skill info is reset first, so every repeat is a basic attack.
        if (subBuff != null && subBuff.Value3 < subBuff.Value2)
        {
            SYGameLogicProcess.Instance.resetSkillInfo();
            m_SkillInfo = null;
            if (this.CharacterType == Character_Type.User)
            {
                SYGameLogicProcess.Instance.playerAttack(this, false);

            }
            else
            {
                SYGameLogicProcess.Instance.monsterAttack(this, false);
            }
            subBuff.Value3++;
            return;
        }
		
		subBuff = this.Target.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.P_COUNTER_ATTACK);
		
		if (subBuff != null)
		{
            // A counterattack makes the target attack this character. This character's Is_NextTurn
            // is set to true.
            m_SkillInfo = null;
            this.Target.Is_CounterAttack = true;
            SYGameLogicProcess.Instance.attack(this.Target, this);
            this.Is_NextTurn = true;
			return;
		}
		
		if (this.Target.PassiveInfo.getIsActive(eSYPassiveSkill_Type.COUNTER_ATTACK) == true)
        {
            this.Target.Is_CounterAttack = true;
            SYGameLogicProcess.Instance.attack(this.Target, this);
            this.Is_NextTurn = true;
            return;
        }
        
        // A physical skill does not end the action here.
        if (this.isPSkill == false)
        {
            this.endAllAction();
        }
    }
    
    /// <summary>
    /// Clears the skill, advances the turn unless Is_NextTurn was false (in which case it only
    /// rearms the flag), clears the counter flag and resets the passives of both sides.
    /// </summary>
    public void endAllAction()
    {
        this.m_SkillInfo = null;
        if (this.Is_NextTurn)
        {
            if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.RaidMission)
            {
                SYRaidLogicProcess.Instance.nextTurn(this);
            }
            else
            {
                SYGameLogicProcess.Instance.nextTurn(this, 1, true);
            }
        }
        else
        {
            this.Is_NextTurn = true;
        }

        this.Is_CounterAttack = false;
        
        this.PassiveInfo.reset();
        if(this.Target != null)
        {
            this.Target.PassiveInfo.reset();
        }
    }
    
    /// <summary>
    /// A basic attack uses equipment attack with status, multiplied by the P_ATK buff. A skill uses
    /// equipment attack plus the stat named by basic_value_1 at a rate of 1, with no buff. An
    /// unknown stat name leaves the value at 1.
    /// </summary>
    public float getAttack()
    {
		float attack = 1.0f;
		
		float skillRate = 1.0f;
		
		if(this.m_SkillInfo == null)
        {
			attack = this.Equip.getTotalAttack(this.Status);
			attack *= this.SkillManager.getBuffValue(SYBuff.eBuffKind.P_ATK);			
		}
        else
		{
			string basic_value_1 = this.m_SkillInfo["basic_value_1"].ToString();
			switch (basic_value_1)
			{
			case "STR":
			case "P_ATK":		
				attack = this.Equip.getTotalAttack() + (this.Status.STR * skillRate);			
				break;
			case "VIT":
				attack = this.Equip.getTotalAttack() + (this.Status.VIT * skillRate);
				break;
			case "INT":
				attack = this.Equip.getTotalAttack() + (this.Status.INT * skillRate);
				break;
			case "MND":
				attack = this.Equip.getTotalAttack() + (this.Status.MND * skillRate);
				break;
			case "DEX":
				attack = this.Equip.getTotalAttack() + (this.Status.DEX * skillRate);
				break;
			case "SPD":
				attack = this.Equip.getTotalAttack() + (this.Status.SPD * skillRate);
				break;				
			}
		}
		
		return attack;
    }
    
    public float getDefense()
    {
        float attack = this.Equip.getTotalDefance(this.Status);
		attack *= this.SkillManager.getBuffValue(SYBuff.eBuffKind.P_DEF);
        return attack;
    }
    
    /// <summary>
    /// Looks up the table with the target's element as the row and the attacker's as the column;
    /// rows follow the order of the row comments. For example, target row 1 and attacker column 2
    /// give 1.3, while row 2 and column 1 give 0.7.
    /// </summary>
    public float getElement(SYCharacterScript target, DefineItem.eElement myElement)
    {
        float normal = 1.0f;
        float bonus = 1.3f;
        float none = 0.7f;
        float[,] element_attack = new float[6, 6]{   
            {normal, normal, normal, normal, normal, normal}, //none
            {normal, normal, bonus, none, normal, normal},        //fire
            {normal, none, normal, bonus, normal, normal},        //grass
            {normal, bonus, none, normal, normal, normal},        //ice
            {normal, normal, normal, normal, normal, bonus},      //light
            {normal, normal, normal, normal, bonus, normal}};     //darkness

        int index_my = (int)myElement;
        float rate = element_attack[(int)target.m_Element, index_my];

        return rate;
    }
    
    /// <summary>
    /// The attacking element is, in order of priority, an explicit skill element, the active
    /// skill's element, or the character's own. The passives then scale the result; for example,
    /// 1.3 × ELEMENT_UP 1.2 × target ELEMENT_DOWN 0.8 = 1.248.
    /// </summary>
    public float getElementDamage(SYCharacterScript target, int skill_element = -1)
    {
        int attack_element = (int)this.m_Element;

        if (skill_element != -1)
        {
            attack_element = skill_element;
        }
        else if (this.m_SkillInfo != null)
        {
            attack_element = int.Parse(this.m_SkillInfo["element"].ToString());
        }

        float rate = this.getElement(target, (DefineItem.eElement)attack_element);

        rate *= this.PassiveInfo.getActiveMultiChance(eSYPassiveSkill_Type.ELEMENT_UP, attack_element);
        rate *= target.PassiveInfo.getActiveMultiChance(eSYPassiveSkill_Type.ELEMENT_DOWN, attack_element);

        return rate;
    }
    
    /// <summary>
    /// Computes the damage of one hit. Tutorials take the scripted damage with the attack passive;
    /// other missions roll a hit chance for basic attacks and then apply attack, defense, element,
    /// random spread and passives. All missions finish with the back-row, pinch, repeat-hit and
    /// counter multipliers and a minimum of 1.
    /// </summary>
    public int getDamage(SYCharacterScript target, bool isCheckRate = true)
    {
        float damage = 0.0f;
		
		if(SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.TutorialMission)
		{
			damage = SYTutorialManager.Instance.getAttackDamage();
			
			// A tutorial amount of 0 or less returns 0 at once, before the minimum of 1 at the
			// end.
			if(damage <= 0)
				return 0;
            
            SYPassiveSkillItem attack_skill = this.PassiveInfo.getActivePassive(eSYPassiveSkill_Kind.ATTACK);
            if (attack_skill != null)
			{
				damage = (int)(damage * attack_skill.Value);
			}
            
            if(this.m_WeaponType.Equals("BOW") == false && this.PosX == 1)
                damage /= 2;
            
            return (int)damage;
		}
        else
        {
            // Only basic attacks roll for a hit, and only when isCheckRate is true; Is_NoMiss
            // skips the roll. With a rate of 95, rolls from 95 to 99 miss and return 0.
            if (this.m_SkillInfo == null && isCheckRate)
            {
                float attackRate = this.getRate(target);

                if (UnityEngine.Random.Range(0, 100) >= attackRate && m_PassiveInfo.Is_NoMiss == false)
                {                    
                    return 0;
                }
            }
            
            // Attack starts at half of getAttack. Monsters hitting users raise it to the power
            // 1.33; for example, 50 becomes about 181.8.
            float attack = this.getAttack() / 2;
            
            if (this.CharacterType == Character_Type.Monster && target.CharacterType == Character_Type.User)
            {
                attack = Mathf.Pow(attack, 1.33f);
            }
            
            bool Is_PassiveIgnoreDef = false;

            if (this.PassiveInfo.getIsActive(eSYPassiveSkill_Type.IGNORE_DEF) == true)
            {
                Is_PassiveIgnoreDef = true;
            }

            if (this.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.MON_DEF_IGNORE) != null)
            {
                Is_PassiveIgnoreDef = true;
            }

            // Unless defense is ignored, a quarter of the target's defense is subtracted, or, for
            // monsters hitting users, its square root divides the attack. For example, defense 64
            // gives 16 and then 4, so 181.8 becomes 45.4; monster hits on users then lose 17 more,
            // giving 28.4.
            if (Is_PassiveIgnoreDef == false)
            {
                float defense = target.getDefense() / 4;

                if (this.CharacterType == Character_Type.Monster && target.CharacterType == Character_Type.User)
                {
                    defense = Mathf.Pow(defense, 0.5f);
                    attack /= defense;
                }
                else
                {
                    attack -= defense;
                }
            }
            
            if (this.CharacterType == Character_Type.Monster && target.CharacterType == Character_Type.User)
            {
                attack -= 17;
            }
            
            attack *= this.getElementDamage(target);

            if (attack < 0)
            {
                attack = 0;
            }
            
            // Random.Range(0, 140) gives 0 to 139, so the spread runs from -7% to +6.9% of the
            // attack; a roll of 100 adds 3%.
            float randomRate = ((UnityEngine.Random.Range(0, 140) - 70) * 0.001f);
            float randValue = attack * randomRate;
            
            damage = attack + randValue;
            
            // DMG_UP scales the damage, and against non-users with sheet info, MON_TYPE_DMG_UP
            // scales it again by the target's category. Each step truncates to a whole number.
            damage = (int)(damage * PassiveInfo.getActiveMultiValue(eSYPassiveSkill_Type.DMG_UP));
			
			if (target.CharacterType != Character_Type.User && target.CharacterSheetInfo != null)
			{
				int cate = SYDefine.convertObjectToInt(target.CharacterSheetInfo, "category");
				damage = (int)(damage * PassiveInfo.getActiveMultiChance(eSYPassiveSkill_Type.MON_TYPE_DMG_UP, cate));
			}
        }
        
        // The shown code halves damage for non-bow attackers in column 1 and doubles it against a
        // target with PINCH poison.
        if(this.m_WeaponType.Equals("BOW") == false && this.PosX == 1)
            damage /= 2;
        
        if (target.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.PINCH))
            damage *= 2;

        SYSubBuff subBuff = this.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.P_MULTIPLE_DAMAGE);
        if (subBuff != null)
        {
            damage *= subBuff.Value;            
        }

        subBuff = this.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.P_COUNTER_ATTACK);
        if (subBuff != null && m_is_counter_attack == true)
        {
            damage *= subBuff.Value;            
        }

        // A hit that was not a miss always deals at least 1.
        if (damage < 1)
            damage = 1;   
        
        return (int)damage;
    }
    
    /// <summary>
    /// Builds a magic multiplier. The INT gap sets the level rate, clamped between 0.33 and 2
    /// (equal INT gives 1.165). Equipment attack adds a rate of at least 1 (370 gives about 1.10).
    /// Element applies next, non-staff users get half, and the M_ATK buff and target's M_DEF buff
    /// scale it.
    /// </summary>
    public float getDamageMagic(SYCharacterScript target)
    {
        float LevelRate = (float) (0.835 * ((this.Status.INT - target.Status.INT) + 100) + 33) / 100f;
        
        if (LevelRate < 0.33f)
            LevelRate = 0.33f;
        
        if (LevelRate > 2f)
            LevelRate = 2f;
        float AttackRate = ((0.00031347963f * (this.Equip.getTotalAttack() - 50) + 1));

        if (AttackRate < 1)
            AttackRate = 1;
        
        float ElementRate = this.getElementDamage(target);
        
        float k = 1;

        if (this.m_WeaponType.Equals("STAFF") == false)
            k = 0.5f;
        
        float damage = LevelRate * AttackRate * ElementRate * k;

        damage *= this.SkillManager.getBuffValue(SYBuff.eBuffKind.M_ATK);
        damage /= target.SkillManager.getBuffValue(SYBuff.eBuffKind.M_DEF);

        if (target.SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.PINCH))
            damage *= 2;
        
        return damage;
    } 
    
    public float getAttackRate()
    {
        return this.Status.DEX;
    }
    
    public float getDefenseRate()
    {
        return this.Status.SPD;
    }    
    /// <summary>
    /// Hit chance starts at 90, plus 10 if the target's SPD is 0 or less, plus 10 × DEX / target
    /// SPD when DEX is positive. The HIT_RATE buff scales it and blind halves it, and the result is
    /// clamped to 10–100. For example, DEX 50 against SPD 100 gives 95.
    /// </summary>
    public float getRate(SYCharacterScript target)
    {
        float result = 90;
		
        if (target.getDefenseRate() <= 0)
        {
            result += 10;
        }
		
        if (this.getAttackRate() > 0)
        {
            result += 10.0f * (this.getAttackRate() / target.getDefenseRate());
        }
		
        result *= this.SkillManager.getBuffValue(SYBuff.eBuffKind.HIT_RATE);
		
		if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.BLIND))
			result *= 0.5f;
        
        if (result < 10)
            result = 10;
        
        if (result > 100)
            result = 100;
        
        return result;
    }
    
    /// <summary>
    /// Rolls a hit here. When no skill is set, getDamage rolls a second time.
    /// </summary>
    public int getRaidAttack(SYCharacterScript target)
    {
        float attackRate = this.getRate(target);

        if (UnityEngine.Random.Range(0, 100) >= attackRate)
        {
            return 0;
        }

        return this.getDamage(target, true);
    }
    
    /// <summary>
    /// The sound id is read from the row, and "0" or an empty value plays nothing.
    /// </summary>
    public void playSkillSound(Dictionary<string, object> skill_info, string key)
    {
        string sound = SYDefine.convertObjectToString(skill_info, key);
        if (!sound.Equals("0") && sound.Length > 0)
        {
            SoundManager.Instance.PlayEffectSound(int.Parse(sound));
        }
    }
    
    /// <summary>
    /// Logs the key when the character has no motion row.
    /// </summary>
    public void playMotionSound(string key)
    {
        if (m_motion_info == null)
        {
            DebugX.Log(key);
        }
        string sound = SYDefine.convertObjectToString(m_motion_info, key);
        if (!sound.Equals("0") && sound.Length > 0)
        {
            SoundManager.Instance.PlayEffectSound(int.Parse(sound));
        }
    }
    
    public void playMonsterAttackSound()
    {
        string sound = SYDefine.convertObjectToString(this.CharacterSheetInfo, "se_attack");
        if (!sound.Equals("0") && sound.Length > 0)
        {
            SoundManager.Instance.PlayEffectSound(int.Parse(sound));
        }
    }

    /// <summary>
    /// Applies one hit per attack. Skills go to SYActionManager as a skill. In raids a basic attack
    /// shows the precomputed damage or a miss. Elsewhere a user gains SP, its attack passive may
    /// change that gain, poison the target or add an extra turn, and then the hit goes to
    /// SYActionManager.
    /// </summary>
    public void attackTarget()
    {
        if (m_is_attack)
            return;
        
        m_is_attack = true;
        
        SYCharacterScript target = this.Target;
        
        if (this.m_SkillInfo != null)
        {
            SYActionManager.Instance.runDamage(this, SYActionManager.eActionType.Skill);
            this.playMotionSound("se_a_skill");
        }
        else
        {
            if (this.CharacterType == Character_Type.User)
            {
                this.playMotionSound("se_attack");
            }
            else
            {
                this.playMonsterAttackSound();
            }

            if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.RaidMission)
            {
                if (m_raidDamage == 0)
                {
                    target.runMiss();
                }
                else
                {
                    target.runRaidDamage(this, m_raidDamage);
                }
            }

            else
            {
                if (this.CharacterType == Character_Type.User)
                {
                     // A user's basic attack restores 10 SP, or 20 with a staff. An SP_UP passive
                     // with Value 1.5 turns 20 into 30.
                     int HP_UP_SP = 10;   
	
                    if(this.m_WeaponType.Equals("STAFF"))
                        HP_UP_SP = 20;
                    
                    SYPassiveSkillItem passive = this.PassiveInfo.getActivePassive(eSYPassiveSkill_Kind.ATTACK);
                    
                    if (passive != null)
                    {
                        SoundManager.Instance.PlayEffectSound(18);
                        if (passive.Type == eSYPassiveSkill_Type.HEAL_SP_UP)
                        {
                            HP_UP_SP = (int)(HP_UP_SP * passive.Chance);
                        }
                        if (passive.Type == eSYPassiveSkill_Type.SP_UP)
                        {
                            HP_UP_SP = (int)(HP_UP_SP * passive.Value);
                        }
                        else if (passive.Type == eSYPassiveSkill_Type.POISION)
                        {
                            target.SkillManager.PoisonManager.addPoisonPassive(this, passive.PoisionKind);
                        }
                        else if (passive.Type == eSYPassiveSkill_Type.MORE_TURN)
                        {
                            SYGameLogicProcess.Instance.addTurnFirst(this);
                        }
                    }
                    
		            addMP(HP_UP_SP);
                }
                
                SYActionManager.Instance.runDamage(this, SYActionManager.eActionType.normalAttack);
            }
        }
    }
    
    /// <summary>
    /// Plays the swing effect named in the motion row, or "ATK_0001" when there is no row, and
    /// removes it after 1.2 s.
    /// </summary>
    private void effectAttack()
    {
        string effect = "ATK_0001";
        
        if(m_motion_info != null)
        {
            string attack = SYDefine.convertObjectToString(m_motion_info, "effect_attack");
            effect = attack;
        }
        
        runEffectAutoFlipX(effect, 1.2f);
    }    
    
    private void effectAttackSkill()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;
        
        string effect = "M_SKL_A_0029";
        
        if(m_motion_info != null)
        {
            string attack = SYDefine.convertObjectToString(m_motion_info, "effect_a_skill");
            effect = attack;
        }
        
        runEffectAutoFlipX(effect, 1.2f);
    }
    
    public void effectDamageSkill(SYCharacterScript from_target)
    {
        string effect = "M_SKL_B_0046";
        
        if(m_motion_info != null)
        {
            string attack = SYDefine.convertObjectToString(m_motion_info, "effect_a_damage");
            effect = attack;
        }
        
        runEffectAutoFlipX(effect, 1.2f);
    }
    
    /// <summary>
    /// Plays effect_s_1 and effect_s_2 from the skill row when their names are longer than one
    /// character, each for 5 s, followed by the skill's "se_s" sound.
    /// </summary>
    private void effectAttackMagic()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;

        for (int i = 0; i < 2; i++)
        {
            string effect_s = "effect_s_" + (i + 1);
            string effect = m_SkillInfo[effect_s].ToString();
            if (effect.Length > 1)
            {
                runEffectAutoFlipX(effect, 5.0f);
            }
        }
        
        playSkillSound(this.m_SkillInfo, "se_s");
    }
    
    /// <summary>
    /// Dead characters show no hit effect. The effect name comes from the motion row, or "DMG_0001"
    /// when there is none.
    /// </summary>
    private void effectDamage_Monster(SYCharacterScript from_target)
    {
        if (this.IsDie)
            return;

        string effect = "DMG_0001";
        
        if(m_motion_info != null)
        {
            string attack = SYDefine.convertObjectToString(m_motion_info, "effect_damage");
            effect = attack;
        }
        
        runEffectAutoFlipX(effect, 1.2f);
    }
    
    private void effectGuard()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;

        runEffectAutoFlipX("GRD_0001", 0.6f);
        SoundManager.Instance.PlayEffectSound(17);
    }
    
    /// <summary>
    /// Only main skills show impact effects, and only when effects are on and not skipped. Up to
    /// three effect_e entries are played, and the one with the longest endTimer is returned, or
    /// null when none has an EffectScript.
    /// </summary>
    public EffectScript runSkill_DamageEffect(SYSkillManager.eSkillType skill_type, Dictionary<string, object> skill_info, bool isCharacter = true)
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return null;

        if (!SYGameLogicProcess.Instance.IsShowEffect)
        {
            return null;
        }
        
        if (skill_info == null)
            return null;
        
        if (skill_type != SYSkillManager.eSkillType.MAIN)
            return null;
        
        this.playSkillSound(skill_info, "se_e");
        
        EffectScript result = null;
        for (int i = 0; i < 3; i++)
        {
            string effect_s = "effect_e_" + (i + 1);
            string effect = skill_info[effect_s].ToString();
            if (effect.Length > 1)
            {
                GameObject effectObject = this.runEffect(effect, isCharacter ? this : SYSceneManager.Instance.m_HighEffectLayer, !this.m_IsEnemy, 10);

                // For ally casters, an effect_fs_flag of 2 or 3 mirrors the effect's x position.
                if (!this.m_IsEnemy)
                {
                    int flag = int.Parse(skill_info["effect_fs_flag"].ToString());
                    switch (flag)
                    {
                        case 2:
                        case 3:
                            effectObject.transform.localPosition = new Vector3(-effectObject.transform.localPosition.x, effectObject.transform.localPosition.y, effectObject.transform.localPosition.z);
                            break;
                    }
                }

                EffectScript temp = effectObject.GetComponent<EffectScript>();

                if (temp != null)
                {
                    if (result == null)
                    {
                        result = temp;
                    }
                    else
                    {
                        if (result.endTimer < temp.endTimer)
                        {
                            result = temp;
                        }
                    }
                }
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// Spawns a battle effect facing the character's side. A prefab with an "_F" suffix is used
    /// when one exists; otherwise the effect is mirrored through runEffectFlipX. A negative removal
    /// delay keeps the effect until it is removed by hand.
    /// </summary>
    public GameObject runEffectAutoFlipX(string prefabName, float remove_delay, string default_prefabName = "", bool isCharacter = true)
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return null;

        bool isFlipX = SYResourceManager.findAssetFile("effect_battle", prefabName + "_F", typeof(GameObject));
        
        if (!SYGameLogicProcess.Instance.IsShowEffect)
        {
            return null;
        }
        
        GameObject prefab = null;
        // Flipping applies when the enemy flag equals isCharacter, that is, to enemies for effects
        // on the character and to allies for effects on the high effect layer.
        if (this.m_IsEnemy == isCharacter && isFlipX)
        {
            prefab = SYResourceManager.loadAssetGameObject("effect_battle", prefabName + "_F");
        }
        else
        {
            prefab = SYResourceManager.loadAssetGameObject("effect_battle", prefabName); 
        }
        
        if(prefab == null)
            return null;
        
        GameObject effect = null;
        if(isCharacter)
        {
            effect = this.addChild(prefab, 0);
            if(remove_delay >= 0.0f)
                this.removeChildDelay(remove_delay, effect);
        }        
        else
        {
            effect = SYSceneManager.Instance.m_HighEffectLayer.addChild(prefab, 0);
            if(remove_delay >= 0.0f)
                SYSceneManager.Instance.m_HighEffectLayer.removeChildDelay(remove_delay, effect);
        }

        if (this.m_IsEnemy == isCharacter && !isFlipX)
        {
            runEffectFlipX(effect);
        }    
        
        return effect;
    }
    
    /// <summary>
    /// Works like runEffectAutoFlipX, but the caller chooses the parent layer and whether to flip.
    /// </summary>
    public GameObject runEffect(string prefabName, SYLayer parentLayer, bool isFlipX, float remove_delay)
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return null;

        bool _isFlipX = SYResourceManager.findAssetFile("effect_battle", prefabName + "_F", typeof(GameObject));
        
        if (!SYGameLogicProcess.Instance.IsShowEffect)
        {
            return null;
        }
        
        GameObject prefab = null;
        if (isFlipX && _isFlipX)
        {
            prefab = SYResourceManager.loadAssetGameObject("effect_battle", prefabName + "_F");
        }
        else
        {
            prefab = SYResourceManager.loadAssetGameObject("effect_battle", prefabName); 
        }
        
        if(prefab == null)
            return null;
        
        GameObject effect = parentLayer.addChild(prefab, 0);

        if (remove_delay >= 0.0f)
            parentLayer.removeChildDelay(remove_delay, effect);
        
        if (isFlipX && !_isFlipX)
        {
            runEffectFlipX(effect);
        }
        
        return effect;
    }
    
    /// <summary>
    /// Flips only effects that have an EffectScript. The scale is set to -1 only while this
    /// character is unflipped, so a flipped parent does not cancel the mirror.
    /// </summary>
    public void runEffectFlipX(GameObject effect)
    {
        EffectScript effectScript = effect.GetComponent<EffectScript>();
        if (effectScript != null)
        {
            if (this.transform.localScale.x > 0)
            {
                effect.transform.localScale = new Vector3(-1, 1, 1);
            }  
            effectScript.Flip(EffectScript.eDirection.True);
            
        }       
    }

    /// <summary>
    /// Prepares the skeleton for a new animation. It unhooks both Spine handlers (a new delegate
    /// still removes the old one, since delegate equality compares target and method), sends any
    /// pending end callback so it is not lost, restores the setup pose and, for users, rebuilds
    /// attachments, faces and speed.
    /// </summary>
    public void runReset()
    {
        this.m_character.state.Complete -= new Spine.AnimationState.CompleteDelegate(OnComplete);
        this.m_character.state.Event -= new Spine.AnimationState.EventDelegate(Event);

        if (m_EndCallObject != null && m_EndCallFunction != null)
        {
            m_EndCallObject.SendMessage(m_EndCallFunction, this);
            m_EndCallObject = null;
            m_EndCallFunction = null;
        }
        
        this.m_character.skeleton.SetToSetupPose();
        
        if (this.CharacterType != Character_Type.User)
            return;
        
        // reset_slot
        Skeleton skeleton = this.m_character.skeleton;
        // All slots are emptied first, so only the entries in m_SlotList remain visible, each at
        // full alpha.
        foreach (Slot slot in skeleton.Slots)
        {
            slot.Attachment = null;
        }

        // set_slot
        foreach (KeyValuePair<string, string> tt in m_SlotList)
        {
            skeleton.SetAttachment(tt.Key, tt.Value);
            Slot slot = skeleton.FindSlot(tt.Key);

            slot.A = 1.0f;
        }

        //hideFace
        for (int i = 0; i < 5; i++)
        {
            if(!m_JOB.Equals("DRK"))
                if(i == m_expression - 1)
                    continue;

            skeleton.SetAttachment("FACE" + (i + 1).ToString("00"), null);
        }
        
        //속도 리셋
        this.m_character.timeScale = SYGameLogicProcess.Instance.GameSpeed;
    }

    /// <summary>
    /// These overloads choose whether the completion and Spine event handlers are attached, and
    /// whether a callback is stored.
    /// </summary>
    public void runAnimation(string animationName, bool loop)
    {
        runAnimationAllAction(animationName, loop, false, false, null, String.Empty);
    }

    public void runAnimationCompleteAction(string animationName, bool loop)
    {
        runAnimationAllAction(animationName, loop, true, false, null, String.Empty);
    }
    
    public void runAnimationCompleteAction(string animationName, bool loop, GameObject completeTarget, string completeFunction)
    {
        runAnimationAllAction(animationName, loop, true, false, completeTarget, completeFunction);
    }
    
    public void runAnimationEventAction(string animationName, bool loop)
    {
        runAnimationAllAction(animationName, loop, false, true, null, String.Empty);
    }

    public void runAnimationAllAction(string animationName, bool loop, GameObject completeTarget, string completeFunction)
    {
        runAnimationAllAction(animationName, loop, true, true, completeTarget, completeFunction);
    }

    /// <summary>
    /// Nothing happens in skip mode, while stoned, or when the same animation is already playing.
    /// Otherwise it resets, stores the callback only when both target and name are given, attaches
    /// the chosen handlers and starts the animation.
    /// </summary>
    public void runAnimationAllAction(string animationName, bool loop, bool isCompleteAction, bool isEventAction, GameObject completeTarget, string completeFunction)
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;

		if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE))
			return;

        if (IsAnimationName(animationName))
        {
            return;
        }

        this.runReset();

        if (completeTarget != null && completeFunction.Length > 0)
        {
            this.m_EndCallObject = completeTarget;
            this.m_EndCallFunction = completeFunction;
        }
        
        if (isCompleteAction)
        {
            this.m_character.state.Complete += new Spine.AnimationState.CompleteDelegate(OnComplete);
        }
        
        if (isEventAction)
        {
            this.m_character.state.Event += new Spine.AnimationState.EventDelegate(Event);
        }

        this.AnimationLoop = loop;
        // The name is cleared before it is set, so the setter always sees a change.
        this.AnimationName = null;
        this.AnimationName = animationName;
    }

    /// <summary>
    /// Clears the animation name, so the next runAnimation plays whatever name it is given.
    /// </summary>
    public void stopAnimation()
    {
        this.runReset();
        this.AnimationLoop = false;
        this.AnimationName = null;
    }
    
    /// <summary>
    /// SP cost is the skill's use_sp times REDUCE_SP; for example, 100 × 0.8 = 80.
    /// </summary>
    private int getSkillUseSP(Dictionary<string, object> skill_info)
    {
        int use_rage = int.Parse(this.m_SkillInfo["use_sp"].ToString());
        use_rage = (int)(use_rage * this.PassiveInfo.getActiveMultiChance(eSYPassiveSkill_Type.REDUCE_SP));
		return use_rage;
	}

    /// <summary>
    /// Checks a skill before queueing it. It returns false when there are no targets, a SELF
    /// skill's cell does not hold this character, a user lacks SP, a sacrifice would leave no
    /// teammate, or a revive has no dead target. On success it hands the skill to SYActionManager.
    /// SP is not spent here.
    /// </summary>
    public bool runSkill_Attack(Dictionary<string, object> skill_info, int pos_x, int pos_y)
    {
        List<SYCharacterScript> target_list = m_SkillManager.getTargetList(skill_info, pos_x, pos_y);
		
		if(target_list.Count <= 0)
			return false;
		
        this.m_SkillInfo = skill_info;
        
        string target_type = SYDefine.convertObjectToString(this.m_SkillInfo, "target");
        switch(target_type)
        {
            case "SELF":
            this.Target = SYGameLogicProcess.Instance.findCharacter(this.IsEnemy, pos_x, pos_y, false);
            if (Target == null || !(this.Equals(Target)))
                return false;
            break;
            case "ALLY_ONE":
            case "ALLY_ALL":
            this.Target = SYGameLogicProcess.Instance.findCharacter(this.IsEnemy, pos_x, pos_y, false);
            break;
            case "ENEMY_ONE":
            case "ENEMY_ALL":
            case "ENEMY_ROW":
            case "ENEMY_COLUMN":
            case "ENEMY_CROSS":
            this.Target = SYGameLogicProcess.Instance.findCharacter(!this.IsEnemy, pos_x, pos_y, false);
            break;
        }
        int get_sp = getSkillUseSP(m_SkillInfo);
		
        if (this.CharacterType == Character_Type.User)
        {
            if (this.MP < get_sp)
            {
                return false;
            }
        }
		
		string basic_type = m_SkillInfo["basic_type"].ToString();
        
        switch(basic_type)
        {
        case "MON_SACRIFICE":
            if(this.IsEnemy && SYGameLogicProcess.Instance.Monsters.Count <= 1)
            {
                return false;
            }

            if (this.IsEnemy == false && SYGameLogicProcess.Instance.Players.Count <= 1)
            {
                return false;
            }
            break;
        case "M_RECOVERY":
            bool isDieCharacter = false;
            foreach (SYCharacterScript character in target_list)
            {
                if (character.IsDie)
                {
                    isDieCharacter = true;
                    break;
                }
            }
            if (!isDieCharacter)
                return false;

            break;
        }
        
        SYActionManager.Instance.setSkill(this, skill_info, pos_x, pos_y);
        SYActionManager.Instance.play(this, false);
        return true;
    }
    /// <summary>
    /// Runs a queued skill: user characters pay SP, the skill name is shown and the battle status
    /// is set to Skill. P_DAMAGE skills use the melee approach; all others run the magic coroutine.
    /// </summary>
    public bool actionSkill_Attack(Dictionary<string, object> skill_info, SYCharacterScript target)
    {
        this.m_SkillInfo = skill_info;
        
        int get_sp = getSkillUseSP(m_SkillInfo);
		
        if (this.CharacterType == Character_Type.User)
        {
            this.useMP(get_sp);
        }
		
		SYGameLogicProcess.Instance.setMessage(skill_info["skill_name"].ToString(), 0);
		
        SYGameLogicProcess.Instance.Status = Player_Status.Skill;


        SYGameLogicProcess.Instance.hideDarkScreen();

        string basic_type = skill_info["basic_type"].ToString();
        if (basic_type.Equals("P_DAMAGE"))
        {
            this.startAttack(target);
        }
        else
        {
            StartCoroutine(C_runSkill_Magic());
        }

        return true;
    }
    /// <summary>
    /// Plays the cast animation and effects, waits 0.4 s divided by game speed (0.2 s at 2x) unless
    /// skipping, and then applies the skill damage.
    /// </summary>
    private IEnumerator C_runSkill_Magic()
    {
        if (!SYGameLogicProcess.Instance.IsSkip())
            this.runSkill(null, null);

        this.effectAttackMagic();

        if (!SYGameLogicProcess.Instance.IsSkip())
            yield return new WaitForSeconds(0.4f / SYGameLogicProcess.Instance.GameSpeed);

        SYActionManager.Instance.runDamage(this, SYActionManager.eActionType.Skill);
    }
    
    /// <summary>
    /// Ends a magic action. A repeat-hit sub-buff goes through endDefaultAttack. An
    /// attack-and-guard or ignore-defense sub-buff follows up with a basic attack. Otherwise a
    /// sacrifice skill kills the caster before the action ends. With none of these and no skill
    /// set, nothing happens here.
    /// </summary>
    public void endMagicAction()
    {
        SYSubBuff multipleDamageBuff = this.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.P_MULTIPLE_DAMAGE);
        SYSubBuff attackAndGuardBuff = this.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.P_ATTACK_AND_GUARD);
        SYSubBuff ignoreDefBuff = this.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.MON_DEF_IGNORE);

        if (multipleDamageBuff != null)
        {
            endDefaultAttack();
        }
        else if (attackAndGuardBuff != null || ignoreDefBuff != null)
        {
            SYGameLogicProcess.Instance.resetSkillInfo();
            this.m_SkillInfo = null;
            SYGameLogicProcess.Instance.attack(this, this.Target);
        }
        else if (this.m_SkillInfo != null)
        {
            string basic_type = this.m_SkillInfo["basic_type"].ToString();
            switch (basic_type)
            {
            case "MON_SACRIFICE":
                this.setHP(0);
                break;
            }
            endAllAction();
        }
    }
    
    /// <summary>
    /// Does nothing while the attack animation is already playing. Users also get the swing effect,
    /// and the given callback fires when the animation completes.
    /// </summary>
    public void runAttack(GameObject target = null, string function = null)
    {
        if (IsAnimationName(m_Animation_ATTACK))
        {
            return;
        }

        if (this.CharacterType == Character_Type.User)
            effectAttack();
        
        runAnimationAllAction(m_Animation_ATTACK, false, target, function);
    }
    /// <summary>
    /// Plays the skill animation once, with no callback or hit event.
    /// </summary>
    public void runAttackOnce_M()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;

        runAnimation(m_Animation_M_SKILL, false);
    }
    /// <summary>
    /// Returns false while no animation name is set.
    /// </summary>
    public bool IsAnimationName(string animationName)
    {
        if (this.AnimationName == null)
            return false;

        return this.AnimationName.Equals(animationName);
    }
    public void runAttackOnce_A()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;

        runAnimation(m_Animation_A_SKILL, false);
    }
    
    /// <summary>
    /// Does nothing while either skill animation is playing. P_DAMAGE skills play the A-skill
    /// animation with the hit event and completion callback; other skills play the M-skill
    /// animation with the callback only.
    /// </summary>
    public void runSkill(GameObject target = null, string function = null)
    {
        if (IsAnimationName(m_Animation_A_SKILL) ||
            IsAnimationName(m_Animation_M_SKILL))
        {
            return;
        }
        
        string basic_type = this.m_SkillInfo["basic_type"].ToString();
        if (basic_type.Equals("P_DAMAGE"))
        {
            if (this.CharacterType == Character_Type.User)
                this.effectAttackSkill();
            
            runAnimationAllAction(m_Animation_A_SKILL, false, true, true, target, function);
        }
        else
        {
            runAnimationCompleteAction(m_Animation_M_SKILL, false, target, function);
        }
    }
    
    public void runDash()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;
        
        runAnimation(m_Animation_DASH, false);
    }
    
    public void runBackStep()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;
        
        runAnimation(m_Animation_BACKSTEP, false);
    }
    
    /// <summary>
    /// Only users have a guard animation; other characters go back to idle.
    /// </summary>
    public void runGuard()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;
        
        if (this.CharacterType != Character_Type.User)
        {
            this.runIdle();
            return;
        }
        
        this.runAnimation(m_Animation_GUARD, false);
    }
    
    /// <summary>
    /// Defending characters stay out of pinch. The pinch animation loops until another animation
    /// replaces it.
    /// </summary>
    public void runPinch()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;

        if (this.m_CharacterOption == Character_Option.Defense)
            return;
        
        this.runAnimation(m_Animation_PINCH, true);
    }
    
    /// <summary>
    /// The damage text is parented to the HP/SP base, so it appears where that base is. An amount
    /// of 0 or less shows a miss.
    /// </summary>
    void LoadBattleDamage(int damage, BattleDamage.eDamgeFontType fontColor = BattleDamage.eDamgeFontType.Black)
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;

        GameObject damageObject = this.addChild(SYResourceManager.loadAssetGameObject("ui_game", "BattleDamage"), 0);
        damageObject.transform.parent = this.m_BaseHPSP.transform;
        damageObject.transform.localPosition = Vector3.zero;
        damageObject.transform.localScale = Vector3.one;
        BattleDamage dam = damageObject.GetComponent<BattleDamage>();

        if (damage <= 0)
        {
            dam.SetMiss();
        }
        else
        {
            dam.SetDamage(fontColor, damage);
        }
    }

    public void runMiss()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;

        if (this.IsDie)
            return;

        LoadBattleDamage(0);
    }

    /// <summary>
    /// Shows the amount and removes that much SP; setMP stops SP at 0.
    /// </summary>
    public void runDamage_SP(SYCharacterScript from_target, int damage, SYSkillManager.eSkillType skill_type, Dictionary<string, object> skill_info)
    {
		if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE))
			return;

        if (this.IsDie)
            return;

        LoadBattleDamage(damage);
        this.addMP(-damage);
    }

    /// <summary>
    /// HEAL_HP_UP scales the heal before it is shown and applied; for example, 200 × 1.2 = 240,
    /// capped at maximum HP by addHP.
    /// </summary>
    public void runHeal(SYCharacterScript from_target, int heal, SYSkillManager.eSkillType skill_type, Dictionary<string, object> skill_info)
    {
        if (this.IsDie)
            return;

		if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE))
			return;

        heal = (int)(heal * PassiveInfo.getActiveMultiChance(eSYPassiveSkill_Type.HEAL_HP_UP));

        LoadBattleDamage(heal, BattleDamage.eDamgeFontType.Blue);
        this.addHP(heal);
        
        if (!SYGameLogicProcess.Instance.IsSkip())
            SoundManager.Instance.PlayEffectSound(42);
        
        if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission)
        {
            SYGameLogicProcess.Instance.updatePVP_HP();
        }
    }
    
    /// <summary>
    /// Applies a basic hit in order: a miss for 0 or less, then AVOID, waking from sleep, stone
    /// immunity, a barrier that absorbs the whole hit once, user back-row halving with an SP gain,
    /// guard, the element sub-buff, clamping to 1–9999, and drain. HP is lowered last.
    /// </summary>
    public void runDamage(SYCharacterScript from_target, int damage, bool isDefaultTarget = false)
    {
        if (this.IsDie)
            return;

        if (damage <= 0)
        {
            this.runMiss();
            return;
        }
		
		SYPassiveSkillItem passive = this.PassiveInfo.getActivePassive(eSYPassiveSkill_Kind.DAMAGE);
		if (passive != null)
		{
            SYGameLogicProcess.Instance.setMessage(passive.skill_name, 1.0f);
			if (passive.Type == eSYPassiveSkill_Type.AVOID)
			{
				this.runMiss();
				return;
			}
		}
        
        if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SLEEP))
        {
            SkillManager.PoisonManager.removePoison(SYPoison.ePoisonKind.SLEEP);
        }
        
        if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE))
			return;
        
        SYSubBuff barrier = this.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.M_BARRIER);
        if (barrier != null)
        {
            this.SkillManager.SubBuffManager.removeSubBuff(SYSubBuff.eSubBuffKind.M_BARRIER);
            return;
        }

        // A user in column 1 takes half damage and gains 10 SP, scaled by HEAL_SP_UP.
        if (this.CharacterType == Character_Type.User)
        {
            if (this.PosX == 1)
                damage /= 2;  
            
            this.addMP((int)(10 * this.PassiveInfo.getActiveMultiChance(eSYPassiveSkill_Type.HEAL_SP_UP)));
        }

        // Guarding keeps 0.5 × GUARD_UP of the hit; for example, 400 becomes 200 with a GUARD_UP
        // of 1.
        if (m_CharacterOption == Character_Option.Defense)
        {
            float defRate = 0.5f;
            defRate *= this.PassiveInfo.getActiveMultiChance(eSYPassiveSkill_Type.GUARD_UP);
            
            damage = (int)(damage * defRate);
            this.effectGuard();
        }
        else
        {
            if (!SYGameLogicProcess.Instance.IsSkip())
                this.runAnimationCompleteAction(m_Animation_DAMAGE, false);
        }
        
        SYSubBuff subBuff = this.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.MON_ELEMENT_BUFF);
        
        // With the element sub-buff, only an attacker of that element deals full damage. Every
        // other hit, and every hit when the buff's element is NONE, is cut to 1.
        if (subBuff != null)
        {
            DefineItem.eElement subElement = (DefineItem.eElement)((int)subBuff.Value);
            if (subElement == DefineItem.eElement.NONE || subElement != from_target.Element)
            {
                damage = 1;
            }
        }
        
        if(damage < 1)
            damage = 1;
        
        if(damage > 9999)
            damage = 9999;
        
        // The DRAIN_HP passive value is a percent; for example, 20 on a 500 hit heals the attacker
        // 100. The DRAIN_HP and DRAIN_SP sub-buffs multiply the damage directly.
        if (from_target.PassiveInfo.getIsActive(eSYPassiveSkill_Type.DRAIN_HP) == true)
        {
            int drain_hp = (int)(damage * (from_target.PassiveInfo.getActiveMultiValue(eSYPassiveSkill_Type.DRAIN_HP) * 0.01f));
            from_target.LoadBattleDamage(drain_hp, BattleDamage.eDamgeFontType.Blue);
            from_target.addHP(drain_hp);
        }

        subBuff = from_target.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.DRAIN_HP);

        if (subBuff != null)
        {
            int hp = (int)(damage * subBuff.Value);

            from_target.addHP(hp);
        }

        subBuff = from_target.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.DRAIN_SP);

        if (subBuff != null)
        {
            int sp = (int)(damage * subBuff.Value);

            from_target.addMP(sp);
        }
        
        if (from_target)
            this.effectDamage_Monster(from_target);

        // Defending non-users stop their animation; every other character shakes.
        if (!SYGameLogicProcess.Instance.IsSkip())
        {
            if (this.CharacterType != Character_Type.User && this.m_CharacterOption == Character_Option.Defense)
            {
                this.stopAnimation();
            }
            else
            {
                StartCoroutine(runShake());   
            }

            LoadBattleDamage(damage, BattleDamage.eDamgeFontType.Yellow);
        }
        
        this.damageHP(damage);

        if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission)
        {
            SYGameLogicProcess.Instance.updatePVP_HP();
        }
    }

    /// <summary>
    /// Raid hits skip every check except the 1–9999 clamp. The GP effect count is the raid reward
    /// divided by the number of players, at most 5; for example, 12 over 4 players gives 3.
    /// </summary>
    public void runRaidDamage(SYCharacterScript from_target, int damage)
    {
        if (!SYGameLogicProcess.Instance.IsSkip())
            this.runAnimationCompleteAction(m_Animation_DAMAGE, false);

        if (damage < 1) damage = 1;

        if (damage > 9999) damage = 9999;

        if (from_target)
            this.effectDamage_Monster(from_target);

        if (!SYGameLogicProcess.Instance.IsSkip())
        {
            StartCoroutine(runShake());
            LoadBattleDamage(damage, BattleDamage.eDamgeFontType.Yellow);
            int joinCnt = SYRaidLogicProcess.Instance.JoinPlayes.Count;
            int spawnCnt = SYRaidLogicProcess.Instance.raid_gacha_point_reward / joinCnt;
            
            for (int i = 0; i < Mathf.Min(5, spawnCnt); i++)
                addChild(SYResourceManager.loadAssetGameObject("ui_game", "GP_Effect"), 0);
        }
        
        this.damageHP(damage);
    }
    
    /// <summary>
    /// Applies skill damage. P_DAMAGE skills get user back-row halving, the element sub-buff check
    /// against the skill's element, and the attacker's drain sub-buffs; magic damage gets only the
    /// clamp.
    /// </summary>
    public void runSkillDamage(SYCharacterScript from_target, int damage, SYSkillManager.eSkillType skill_type, Dictionary<string, object> skill_info)
    {
        if (this.IsDie)
            return;

        if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SLEEP))
        {
            SkillManager.PoisonManager.removePoison(SYPoison.ePoisonKind.SLEEP);
        }
        
        if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE))
			return;
        
        string basic_type = skill_info["basic_type"].ToString();
        if (basic_type.Equals("P_DAMAGE"))
        {
            if (this.CharacterType == Character_Type.User && this.PosX == 1)
                damage /= 2;  
            
            SYSubBuff subBuff = this.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.MON_ELEMENT_BUFF);
            if (subBuff != null)
            {
                DefineItem.eElement subElement = (DefineItem.eElement)((int)subBuff.Value);
                DefineItem.eElement skillElement = (DefineItem.eElement)int.Parse(skill_info["element"].ToString());
                if (subElement == DefineItem.eElement.NONE || subElement != skillElement)
                {
                    damage = 1;
                }
            }
        }
        
        if(damage < 1)
            damage = 1;
        
        if(damage > 9999)
            damage = 9999;
        
        if (!SYGameLogicProcess.Instance.IsSkip())
        {
            this.runAnimationCompleteAction(m_Animation_DAMAGE, false);

            LoadBattleDamage(damage, BattleDamage.eDamgeFontType.Yellow);
        }

        this.damageHP(damage);
        
        if (basic_type.Equals("P_DAMAGE"))
        {
            SYSubBuff subBuff = from_target.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.DRAIN_HP);

            if (subBuff != null)
            {
                int hp = (int)(damage * subBuff.Value);

                from_target.addHP(hp);
            }

            subBuff = from_target.SkillManager.SubBuffManager.getSubBuff(SYSubBuff.eSubBuffKind.DRAIN_SP);

            if (subBuff != null)
            {
                int sp = (int)(damage * subBuff.Value);
                from_target.addMP(sp);
            }
        }

        if (!SYGameLogicProcess.Instance.IsSkip())
        {
            StartCoroutine(runShake());
        }
        
        if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission)
        {
            SYGameLogicProcess.Instance.updatePVP_HP();
        }
    }
    
    /// <summary>
    /// Poison damage wakes the target, skips stoned targets, is clamped to 1–9999 and shows in the
    /// default font.
    /// </summary>
    public void runPoisonDamage(int damage)
    {
        if (this.IsDie)
            return;

        if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.SLEEP))
        {
            SkillManager.PoisonManager.removePoison(SYPoison.ePoisonKind.SLEEP);
        }
        
        if(SkillManager.PoisonManager.IsPosion(SYPoison.ePoisonKind.STONE))
			return;
        
        if(damage < 1)
            damage = 1;
        
        if(damage > 9999)
            damage = 9999;
        
        if (!SYGameLogicProcess.Instance.IsSkip())
        {
            this.runAnimationCompleteAction(m_Animation_DAMAGE, false);

            LoadBattleDamage(damage);
        }

        this.damageHP(damage);
        
        if (!SYGameLogicProcess.Instance.IsSkip())
            StartCoroutine(runShake());
        
        if (SYGameDataManager.Instance.GetMissionType() == SYGameDataManager.eMissionType.PvpMission)
        {
            SYGameLogicProcess.Instance.updatePVP_HP();
        }
    }

    /// <summary>
    /// Shakes only the skeleton child between +15 and -15 x for 0.4 s, then puts it back at its
    /// saved position.
    /// </summary>
    private IEnumerator runShake()
    {
        Transform trans = this.m_character.transform;

        nowPosition = trans.localPosition;

        SYObjectMove moveObject = this.m_character.GetComponent<SYObjectMove>();
        moveObject.duration = 0.1f;
        moveObject.Type = SYObjectMove.types.Pingpong;
        moveObject.from = trans.localPosition - new Vector3(-15, 0, 0);
        moveObject.to = trans.localPosition - new Vector3(15, 0, 0);

        moveObject.Start();
        moveObject.EndCallObject = null;

        yield return new WaitForSeconds(0.4f);

        moveObject.Stop();
        trans.localPosition = nowPosition;
    }

    Vector3 nowPosition;

    public void runRun()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;
        
        runAnimation(m_Animation_RUN, true);
    }

    private IEnumerator C_runIdle(float t)
    {
        yield return new WaitForSeconds(t);

        this.runIdle();
    }

    /// <summary>
    /// Picks the resting animation: pinch for non-UI users below 20% HP who are not defending,
    /// nothing for defending non-users, and the looping idle for everyone else. Dead characters and
    /// skip mode are left as they are.
    /// </summary>
    public void runIdle()
    {
        if (this.m_is_die)
            return;

        if (SYGameLogicProcess.Instance.IsSkip())
            return;

        float rate = (float)(this.HP) / (float)(this.MaxHP);

        if (this.m_is_UI == false && this.CharacterType == Character_Type.User && rate < 0.2 && m_CharacterOption != Character_Option.Defense)
        {
            this.runPinch();
        }
        else
        {
            if (this.CharacterType != Character_Type.User && this.m_CharacterOption == Character_Option.Defense)
            {
                this.stopAnimation();
            }
            else
            {
                this.runAnimation(m_Animation_IDLE, true);
            }
        }
    }
    
    /// <summary>
    /// The weapon slots are cleared after the animation starts, because runReset inside
    /// runAnimation puts the m_SlotList weapons back on.
    /// </summary>
    public void runIdleNoWapon()
    {
        if(this.m_Animation_IDLE_NOWAPON.Length == 0)
        {
            runIdle();
            return;
        }
        
        this.runAnimation(m_Animation_IDLE_NOWAPON, true);     
        Skeleton skeleton = this.m_character.skeleton;
        Slot slot = skeleton.FindSlot("W_R");
        slot.Attachment = null;

        slot = skeleton.FindSlot("W_L");
        slot.Attachment = null;        

        slot = skeleton.FindSlot("W_L01");
        slot.Attachment = null;        
    }

    /// <summary>
    /// Sets expression 2, so the reset inside runAnimation keeps FACE02, then plays the death
    /// animation once.
    /// </summary>
    public void runDie()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;

        this.m_expression = 2;
        
        runAnimation(m_Animation_DIE, false);
    }
    
    public void runWin()
    {
        if (SYGameLogicProcess.Instance.IsSkip())
            return;

        runAnimationCompleteAction(m_Animation_WIN, false);
    }

    /// <summary>
    /// Returns to idle, then sends the stored callback if it is still pending. Usually runIdle's
    /// reset has already sent and cleared it; this branch covers cases where runIdle starts no new
    /// animation, such as death, skip mode, stone, or idle already playing.
    /// </summary>
    public void OnComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        this.runIdle();
        
        if (m_EndCallObject && m_EndCallFunction != null)
        {
            m_EndCallObject.SendMessage(m_EndCallFunction, this);
            m_EndCallObject = null;
            m_EndCallFunction = null;            
        }
    }

    /// <summary>
    /// Unhooks itself after the first event of the animation. An event whose string form is
    /// "ATTACK" or "ATTACK_1" applies the hit, and m_is_attack keeps the later endAttack call from
    /// applying it twice.
    /// </summary>
    public void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        
        this.m_character.state.Event -= new Spine.AnimationState.EventDelegate(Event);
        
        if (e.ToString().Equals("ATTACK") || e.ToString().Equals("ATTACK_1"))
        {

            this.attackTarget();
        }

    }
}
