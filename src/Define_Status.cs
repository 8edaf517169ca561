/*
 * Keeps a character's seven base stats and exposes them with buffs and passive skills multiplied
 * in. Values come either from setStatusWithID or from setStatus. setStatusWithID interpolates
 * between a table row's base and max stats by level. setStatus takes a ready dictionary, adds
 * equipment effects and clamps each stat to at least 1. Both paths end in TruncateValue, so the
 * stored fields hold whole numbers, while the getters can return fractions after multiplying.
 * Without an attached character the getters return the stored values unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Define_Status : MonoBehaviour
{

    // ------------------------------
    private SYCharacterScript m_Character;
    /// <summary>
    /// These defaults hold until setStatus or setStatusWithID runs, and each of those overwrites
    /// all seven.
    /// </summary>
    private float m_hp = 100;
    private float m_str = 24;
    private float m_vit = 22;
    private float m_int = 17;
    private float m_mnd = 10;
    private float m_dex = 21;
    private float m_spd = 17;

    public Define_Status()
    {
        m_Character = null;
    }

    public Define_Status ( SYCharacterScript character )
    {
        m_Character = character;
    }

    /// <summary>
    /// HP is the only stat returned as stored, with no buff or passive multiplier.
    /// </summary>
    public float HP { get { return m_hp; } }
    public float STR
    {
        get
        {
            float ret = m_str;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.STR );
                // Index 0 is applied in each of the six multiplied getters and index 1 only here,
                // so STR gets a shared factor and its own. Base 24 with buff 1.2, passive 1.1 and
                // 1.0 returns 31.68.
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 0 );
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 1 );
            }
            return ret;
        }
    }
    public float VIT
    {
        get
        {
            float ret = m_vit;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.VIT );
                // Index 2 here, and 3 to 6 in INT, MND, DEX and SPD, pairs each stat with its own
                // passive slot beside the shared index 0.
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 0 );
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 2 );
            }
            return ret;
        }
    }
    public float INT
    {
        get
        {
            float ret = m_int;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.INT );
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 0 );
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 3 );
            }
            return ret;
        }
    }
    public float MND
    {
        get
        {
            float ret = m_mnd;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.MND );
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 0 );
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 4 );
            }
            return ret;
        }
    }
    public float DEX
    {
        get
        {
            float ret = m_dex;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.DEX );
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 0 );
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 5 );
            }
            return ret;
        }
    }
    public float SPD
    {
        get
        {
            float ret = m_spd;
            if ( m_Character != null )
            {
                ret *= m_Character.SkillManager.getBuffValue ( SYBuff.eBuffKind.SPD );
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 0 );
                ret *= SYGameLogicProcess.Instance.findPassiveValue ( m_Character.IsEnemy, eSYPassiveSkill_Type.STATUS_UP, 6 );
            }
            return ret;
        }
    }

    /// <summary>
    /// Math.Truncate rounds toward zero, so 70.8 becomes 70 and -3.7 becomes -3.
    /// </summary>
    private void TruncateValue ()
    {
        m_hp = ( float ) System.Math.Truncate ( m_hp );
        m_str = ( float ) System.Math.Truncate ( m_str );
        m_vit = ( float ) System.Math.Truncate ( m_vit );
        m_int = ( float ) System.Math.Truncate ( m_int );
        m_mnd = ( float ) System.Math.Truncate ( m_mnd );
        m_dex = ( float ) System.Math.Truncate ( m_dex );
        m_spd = ( float ) System.Math.Truncate ( m_spd );
    }

    public void setStatus ( Dictionary<string, System.Object> stat )
    {
        // Each key must exist and parse as a float, or the call throws part-way with the earlier
        // fields already overwritten.
        m_hp = float.Parse ( stat["hp"].ToString () );
        m_str = float.Parse ( stat["str"].ToString () );
        m_vit = float.Parse ( stat["vit"].ToString () );
        m_int = float.Parse ( stat["int"].ToString () );
        m_mnd = float.Parse ( stat["mnd"].ToString () );
        m_dex = float.Parse ( stat["dex"].ToString () );
        m_spd = float.Parse ( stat["spd"].ToString () );

        // ------------------------------
        if ( m_Character != null && m_Character.CharacterInfo != null )
        {
            // take the effect from the equipment
            m_hp += m_Character.CharacterInfo.EquipInfo.getEffectValue ( m_Character.m_ID, "MAX_HP_UP" );
            m_str += m_Character.CharacterInfo.EquipInfo.getEffectValue ( m_Character.m_ID, "STR_UP" );
            m_vit += m_Character.CharacterInfo.EquipInfo.getEffectValue ( m_Character.m_ID, "VIT_UP" );
            m_int += m_Character.CharacterInfo.EquipInfo.getEffectValue ( m_Character.m_ID, "INT_UP" );
            m_mnd += m_Character.CharacterInfo.EquipInfo.getEffectValue ( m_Character.m_ID, "MND_UP" );
            m_dex += m_Character.CharacterInfo.EquipInfo.getEffectValue ( m_Character.m_ID, "DEX_UP" );
            m_spd += m_Character.CharacterInfo.EquipInfo.getEffectValue ( m_Character.m_ID, "SPD_UP" );
            // Unlike the resistances, these effect values are used without the 0.01 scale.
            // MAX_HP_UP 50 and MAX_HP_DOWN 20 raise hp by 30.
            m_hp -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "MAX_HP_DOWN");
            m_str -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "STR_DOWN");
            m_vit -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "VIT_DOWN");
            m_int -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "INT_DOWN");
            m_mnd -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "MND_DOWN");
            m_dex -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "DEX_DOWN");
            m_spd -= m_Character.CharacterInfo.EquipInfo.getEffectValue(m_Character.m_ID, "SPD_DOWN");
        }
        
        // The floor of 1 is applied after the equipment effects, so DOWN effects cannot leave a
        // stat below 1. str 5 with STR_DOWN 10 ends at 1.
        m_hp = Mathf.Max ( 1, m_hp );
        m_str = Mathf.Max ( 1, m_str );
        m_vit = Mathf.Max ( 1, m_vit );
        m_int = Mathf.Max ( 1, m_int );
        m_mnd = Mathf.Max ( 1, m_mnd );
        m_dex = Mathf.Max ( 1, m_dex );
        m_spd = Mathf.Max ( 1, m_spd );

        TruncateValue();
    }

    public void setStatusWithID ( int level, string id, string table_name )
    {
        // Only the table row and the level are used here. No equipment effects are added and no
        // floor of 1 is applied.
        Dictionary<string, System.Object> item = SYGameInfoManager.Instance.getInfoByID ( table_name, id );

        float lv_max;
        float hp = 0, hp_max = 0;
        float str = 0, str_max = 0;
        float vit = 0, vit_max = 0;
        float _int = 0, int_max = 0;
        float mnd = 0, mnd_max = 0;
        float dex = 0, dex_max = 0;
        float spd = 0, spd_max = 0;

        lv_max = float.Parse ( item["level_max"].ToString () );

        hp = float.Parse ( item["hp"].ToString () );
        hp_max = float.Parse ( item["hp_max"].ToString () );

        str = float.Parse ( item["str"].ToString () );
        str_max = float.Parse ( item["str_max"].ToString () );

        vit = float.Parse ( item["vit"].ToString () );
        vit_max = float.Parse ( item["vit_max"].ToString () );

        _int = float.Parse ( item["int"].ToString () );
        int_max = float.Parse ( item["int_max"].ToString () );

        mnd = float.Parse ( item["mnd"].ToString () );
        mnd_max = float.Parse ( item["mnd_max"].ToString () );

        dex = float.Parse ( item["dex"].ToString () );
        dex_max = float.Parse ( item["dex_max"].ToString () );

        spd = float.Parse ( item["spd"].ToString () );
        spd_max = float.Parse ( item["spd_max"].ToString () );

        float rate = 0.0f;

        // reset
        m_hp = hp;
        m_str = str;
        m_vit = vit;
        m_int = _int;
        m_mnd = mnd;
        m_dex = dex;
        m_spd = spd;

        // Level 1 or below keeps the base values. Above that, each stat moves toward its max by
        // level / lv_max. Level 50 of 100 with str 20 and str_max 120 gives 20 + 100 * 0.5 = 70,
        // and a level above lv_max goes past the max.
        if ( level > 1 )
        {
            rate = level / lv_max;

            m_hp += ( hp_max - hp ) * rate;
            m_str += ( str_max - str ) * rate;
            m_vit += ( vit_max - vit ) * rate;
            m_int += ( int_max - _int ) * rate;
            m_mnd += ( mnd_max - mnd ) * rate;
            m_dex += ( dex_max - dex ) * rate;
            m_spd += ( spd_max - spd ) * rate;
        }

        TruncateValue();
    }
}
