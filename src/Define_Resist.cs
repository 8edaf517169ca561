/*
 * Holds a character's eight ailment resistances as floats built up in two additive layers and
 * reads them back with buffs applied. The character constructor adds each equipment effect pair,
 * UP minus DOWN, scaled by 0.01. setResist or setResistWithID then adds the table's base values on
 * top. Each RES_ property multiplies the stored value by the character's current buff for that
 * resistance when a character is attached. Both layers add rather than assign, so calling
 * setResist twice counts the table values twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class Define_Resist : MonoBehaviour
{

    // ------------------------------
    private SYCharacterScript m_Character;
    /// <summary>
    /// All eight start at the float default of 0, so the parameterless constructor leaves every
    /// resistance at 0 until setResist adds to it.
    /// </summary>
    private float m_poison;
    private float m_pinch;
    private float m_panic;
    private float m_stone;
    private float m_shock;
    private float m_silence;
    private float m_blind;
    private float m_sleep;

    public Define_Resist()
    {
        m_Character = null;
    }

    public Define_Resist ( SYCharacterScript character )
    {
        m_Character = character;
        // Without character info no equipment effects are read, and every field stays at 0 here.
        if(m_Character != null && m_Character.CharacterInfo != null)
        {
            // Effect values are multiplied by 0.01. RES_POISON_UP 20 and RES_POISON_DOWN 5 leave
            // m_poison at 0.15 before the table values are added.
            m_poison += m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_POISON_UP") * 0.01f;
			m_panic  += m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_PANIC_UP" ) * 0.01f;
			m_stone  += m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_STONE_UP" ) * 0.01f;
			m_shock  += m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_SHOCK_UP" ) * 0.01f;
			m_silence+= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_SILENCE_UP")  * 0.01f;
			m_blind  += m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_BLIND_UP" ) * 0.01f;
			m_pinch  += m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_PINCH_UP" ) * 0.01f;
			m_sleep  += m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_SLEEP_UP" ) * 0.01f;
            m_poison -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_POISON_DOWN") * 0.01f;
			m_panic  -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_PANIC_DOWN" ) * 0.01f;
			m_stone  -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_STONE_DOWN" ) * 0.01f;
			m_shock  -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_SHOCK_DOWN" ) * 0.01f;
			m_silence-= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_SILENCE_DOWN")  * 0.01f;
			m_blind  -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_BLIND_DOWN" ) * 0.01f;
			m_pinch  -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_PINCH_DOWN" ) * 0.01f;
			m_sleep  -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "RES_SLEEP_DOWN" ) * 0.01f;
        }
    }

    public float RES_POISON
    {
        get
        {
            float ret = m_poison;
            // With no character there is no skill manager to ask, so the raw stored value is
            // returned. With one, 0.45 stored and a buff of 1.5 returns 0.675. The seven
            // properties below follow the same pattern.
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.RES_POISON );
            }
            return ret;
        }
    }
    public float RES_PINCH
    {
        get
        {
            float ret = m_pinch;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.RES_PINCH );
            }
            return ret;
        }
    }
    public float RES_PANIC
    {
        get
        {
            float ret = m_panic;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.RES_PANIC );
            }
            return ret;
        }
    }
    public float RES_STONE
    {
        get
        {
            float ret = m_stone;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.RES_STONE );
            }
            return ret;
        }
    }
    public float RES_SHOCK
    {
        get
        {
            float ret = m_shock;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.RES_SHOCK );
            }
            return ret;
        }
    }
    public float RES_SILENCE
    {
        get
        {
            float ret = m_silence;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.RES_SILENCE );
            }
            return ret;
        }
    }
    public float RES_BLIND
    {
        get
        {
            float ret = m_blind;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.RES_BLIND );
            }
            return ret;
        }
    }
    public float RES_SLEEP
    {
        get
        {
            float ret = m_sleep;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.RES_SLEEP );
            }
            return ret;
        }
    }

    public void setResist ( Dictionary<string, System.Object> res )
    {
        // Adds the table values for all eight resistances to the equipment adjustments made
        // in the constructor.
        m_poison += float.Parse ( res["poison"].ToString () );
        // Each key must exist and parse as a float. A missing key throws KeyNotFoundException and
        // a bad string throws FormatException, leaving the fields before it already increased.
        m_panic += float.Parse ( res["panic"].ToString () );
        m_stone += float.Parse ( res["stone"].ToString () );
        m_shock += float.Parse ( res["shock"].ToString () );
        m_silence += float.Parse ( res["silence"].ToString () );
        m_blind += float.Parse ( res["blind"].ToString () );
        m_pinch += float.Parse ( res["pinch"].ToString () );
        m_sleep += float.Parse ( res["sleep"].ToString () );
    }

    // ------------------------------
    public void setResistWithID ( string id, string table_name )
    {
        // Looks up the row for id in the named table and passes its nested res dictionary on. The
        // cast throws if res is not a string-keyed dictionary.
        Dictionary<string, System.Object> item = SYGameInfoManager.Instance.getInfoByID ( table_name, id );
        setResist ( ( Dictionary<string, System.Object> ) item["res"] );
    }

    // ------------------------------
    public void print ()
    {

    }
}
