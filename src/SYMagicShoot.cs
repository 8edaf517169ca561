/*
 * Moves a spell projectile in a straight line from the caster to the target. On arrival it raises
 * MagicEvent so a listener can apply the stored skill info and damage. The five-argument Shoot
 * records the skill data and hands off to the two-argument Shoot. That overload drives an
 * SYObjectMove tween whose end callback is endShoot.
 */
using UnityEngine;
using System.Collections.Generic;

public class SYMagicShoot : MonoBehaviour {

    public delegate void MagicDelegate ( SYMagicShoot magic );
    public event MagicDelegate MagicEvent;

    public SYCharacterScript m_From;
    public SYCharacterScript m_Target;

    public Dictionary<string, System.Object> m_SkillInfo;
    public SYSkillManager.eSkillType m_SkillType;
    public float m_MagicDamage;

    public float m_Duration = 0.5f;

    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    // ------------------------------
    public void Shoot ( SYCharacterScript from, SYCharacterScript target
                      , SYSkillManager.eSkillType skill_type
                      , Dictionary<string, System.Object> skillInfo
                      , float damage
	                )
    {
		m_SkillInfo = skillInfo;
        m_SkillType = skill_type;
        m_MagicDamage = damage;
        Shoot ( from, target );
    }

    /// <summary>
    /// Called on its own, this overload keeps m_SkillInfo, m_SkillType and m_MagicDamage from any
    /// earlier shot.
    /// </summary>
    public void Shoot ( SYCharacterScript from, SYCharacterScript target )
    {
        m_From = from;
        m_Target = target;

        // The target's z is set to 0, while the start keeps the caster's z.
        Vector3 target_pos = new Vector3 ( m_Target.transform.localPosition.x, m_Target.transform.localPosition.y, 0 );

        SYObjectMove my_move = GetComponent<SYObjectMove> ();
        // Reuses an existing mover and adds one only when the object has none.
        if ( my_move == null ) {
            my_move = gameObject.AddComponent<SYObjectMove> ();
        }

        my_move.Curve = AnimationCurve.Linear ( 0.0f, 0.0f, 1.0f, 1.0f );
        my_move.Type = SYObjectMove.types.Once;

        my_move.from = from.transform.localPosition;
        my_move.to = target_pos;

        my_move.duration = m_Duration;
        my_move.Start ();
        my_move.EndCallObject = gameObject;
        my_move.EndCallFunction = "endShoot";
    }

    public void endShoot ( GameObject obj )
    {
        // With no subscriber nothing is raised, and the projectile just stays at the target.
        if ( MagicEvent != null )
        {
            MagicEvent ( this );
        }
    }

}
