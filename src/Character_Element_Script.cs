/*
 * Drives a per-character overlay of tk2d sprites: an element badge, an effectiveness arrow, a boss
 * marker, and rotating buff and debuff icons with a fading text sprite. init hides everything, and
 * setCharacter must run before showArrow or any buff method, since they all read the stored
 * character. Update advances two independent two-second timers, and when one expires nextBuff or
 * nextDeBuff shows the next entry of the character's buff or debuff list, wrapping to the start
 * and hiding the icon when the list is empty. showBuff and showDebuff jump the rotation to a given
 * index and start a fade coroutine on the shared text sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Character_Element_Script : MonoBehaviour 
{	
	public tk2dSprite m_Arrow;
	public tk2dSprite m_Element;
	public tk2dSprite m_Boss;

    public tk2dSprite m_BuffText;
    public tk2dSprite m_BuffIcon;
    public tk2dSprite m_DeBuffIcon;

    private SYCharacterScript m_Character;

    /// <summary>
    /// Seconds since the buff icon last changed; nextBuff resets it to 0.
    /// </summary>
    private float m_buffTimer = 0;
    private float m_debuffTimer = 0;
    /// <summary>
    /// Index of the next buff to show. nextBuff increments it after showing, so it points one past
    /// the entry on screen.
    /// </summary>
    private int m_BuffIndex = 0;
    private int m_DeBuffIndex = 0;

    #region Unity CallStackState Function

    // Update is called once per frame
    void Update()
    {
        // BUFF처리
        m_buffTimer += Time.deltaTime;
        // Each icon stays for two seconds. Because the timer is reset to 0 rather than reduced by
        // 2, one long frame still advances only a single entry.
        if (2.0f <= m_buffTimer)
        {
            nextBuff();
        }

        // DEBUFF처리
        m_debuffTimer += Time.deltaTime;
        if (2.0f <= m_debuffTimer)
        {
            nextDeBuff();
        }      
    }

	#endregion
	
	#region Public Function

	/// <summary>
	/// Hides every sprite. The text sprite is shown again only by the fade coroutine.
	/// </summary>
	public void init() 
	{
		hideArrow();
		hideElement();
		hideBoss();
        m_BuffText.gameObject.SetActive(false);
        m_BuffIcon.gameObject.SetActive(false);
        m_DeBuffIcon.gameObject.SetActive(false);
	}

    /// <summary>
    /// Stores the character that every later list lookup reads, then picks its element badge. Any
    /// element not listed falls back to the default sprite.
    /// </summary>
    public void setCharacter(SYCharacterScript character)
    {
        m_Character = character;
		m_Element.gameObject.SetActive(true);
        switch (character.Element)
		{
            case DefineItem.eElement.DARK:	m_Element.SetSprite("dark_2_s");		break;
            case DefineItem.eElement.FIRE:	m_Element.SetSprite("fire_2_s");		break;
            case DefineItem.eElement.LIGHT:	m_Element.SetSprite("light_2_s");		break;
            case DefineItem.eElement.EARTH: m_Element.SetSprite("tree_2_s");		break;
		    case DefineItem.eElement.WATER: m_Element.SetSprite("water_2_s");		break;
            default:				m_Element.SetSprite("no_4_s");			break;
        }
    }

    public void hideElement()
    {
		m_Element.gameObject.SetActive(false);
    }

    public void hideArrow()
    {
		m_Arrow.gameObject.SetActive(false);
    }

	/// <summary>
	/// Gets a factor from the attacker's getElement against this card's character. It uses
	/// skill_element unless it is the -1 sentinel, and otherwise the attacker's own element. A
	/// factor below 1 picks the "b" arrow, above 1 the "y" arrow, and exactly 1 the "g" arrow.
	/// </summary>
	public void showArrow(SYCharacterScript from_character, int skill_element = -1)
	{
		m_Arrow.gameObject.SetActive(true);
		float factor = 1;
		if(-1 != skill_element)
		{
			factor = from_character.getElement(m_Character, (DefineItem.eElement)skill_element);
		}
		else
		{
			factor = from_character.getElement(m_Character, from_character.Element);
		}
		if(factor < 1)
		{
			m_Arrow.SetSprite("icon_arow_b");
		}
		else if(factor > 1)
		{
			m_Arrow.SetSprite("icon_arow_y");
		}
		else
		{
			m_Arrow.SetSprite("icon_arow_g");
		}
	}
	
	public void hideBoss()
    {
		m_Boss.gameObject.SetActive(false);
    }
	
	public void showBoss()
    {
		m_Boss.gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// If the buff list is empty, the icon is hidden and no text fades. Otherwise nextBuff shows
    /// the entry at index, wrapping to 0 if index is past the end, and moves on. The direct lookup
    /// below does not wrap, so index must be in range.
    /// </summary>
    public void showBuff(int index)
    {
        List<SYBuff> buffList = m_Character.SkillManager.BuffManager.BuffList;

        if (buffList.Count > 0)
        {
            m_BuffIcon.gameObject.SetActive(true);

            m_BuffIndex = index;
            // In this branch the buff list is non-empty, so the debuff icon is placed 28 units
            // below the buff icon.
            rePositionDeBuff(m_Character.SkillManager.BuffManager.BuffList.Count == 0);
            nextBuff();
        }
        else
        {
            m_BuffIcon.gameObject.SetActive(false);
            return;
        }

        SYBuff buff = buffList[index];
        // The text uses the "_1_" sprite series and the rotating icon uses "_2_". For example, an
        // SPD buff gives "BUFF_ICON_1_06".
        string targetSpriteName = "BUFF_ICON_1_" + getBuffImageIndex(buff.Kind);

        m_BuffText.SetSprite(targetSpriteName);
        StartCoroutine(C_FadeInOut(m_BuffText, 0.6f, 0.4f));
    }

    public void showDebuff(int index)
    {
        List<SYBuff> buffList = m_Character.SkillManager.DeBuffManager.BuffList;

        if (buffList.Count > 0)
        {
            m_DeBuffIcon.gameObject.SetActive(true);
            m_DeBuffIndex = index;
            // The argument is true only when there are no buffs, so the debuff icon takes over the
            // buff icon's slot. Otherwise it sits below it.
            rePositionDeBuff(m_Character.SkillManager.BuffManager.BuffList.Count == 0);
            nextDeBuff();
        }
        else
        {
            m_DeBuffIcon.gameObject.SetActive(false);
            return;
        }

        SYBuff buff = buffList[index];
        string targetSpriteName = "DEBUFF_ICON_1_" + getBuffImageIndex(buff.Kind);

        // Debuffs fade the same text sprite that showBuff uses.
        m_BuffText.SetSprite(targetSpriteName);
        StartCoroutine(C_FadeInOut(m_BuffText, 0.6f, 0.4f));
    }

    /// <summary>
    /// The buff index points one past the shown entry. So only when the list has shrunk to that
    /// index or below does this advance at once, which wraps to 0 or hides the icon if the list is
    /// empty. Otherwise the timer picks up the change.
    /// </summary>
    public void removeBuff()
    {
        List<SYBuff> buffList = m_Character.SkillManager.BuffManager.BuffList;
        if (buffList.Count <= m_BuffIndex)
        {
            nextBuff();
        }
    }

    public void removeDeBuff()
    {
        List<SYBuff> buffList = m_Character.SkillManager.DeBuffManager.BuffList;
        if (buffList.Count <= m_DeBuffIndex)
        {
            nextDeBuff();
        }
    }

    #region Private Function

    /// <summary>
    /// When isSameBuffPos is true, the debuff icon goes to the buff icon's local x and y. Otherwise
    /// it goes 28 units lower. The two-argument Vector3 sets z to 0.
    /// </summary>
    void rePositionDeBuff(bool isSameBuffPos)
    {
        List<SYBuff> buffList = m_Character.SkillManager.BuffManager.BuffList;

        Transform bufficonObj = m_BuffIcon.transform;

        if (isSameBuffPos == true)
        {
            m_DeBuffIcon.transform.localPosition = new Vector3(bufficonObj.localPosition.x, bufficonObj.localPosition.y);
        }
        else
        {
            m_DeBuffIcon.transform.localPosition = new Vector3(bufficonObj.localPosition.x, bufficonObj.localPosition.y - 28.0f);
        }
    }

    /// <summary>
    /// Maps a kind to a two-digit sprite suffix. All eight RES_ kinds share "07", and any kind not
    /// listed falls back to "01", the same as STR.
    /// </summary>
    string getBuffImageIndex(SYBuff.eBuffKind kind)
    {
        switch (kind)
        {
            case SYBuff.eBuffKind.STR: return "01";
            case SYBuff.eBuffKind.VIT: return "02";
            case SYBuff.eBuffKind.INT: return "03";
            case SYBuff.eBuffKind.MND: return "04";
            case SYBuff.eBuffKind.DEX: return "05";
            case SYBuff.eBuffKind.SPD: return "06";
            case SYBuff.eBuffKind.RES_POISON:
            case SYBuff.eBuffKind.RES_PINCH:
            case SYBuff.eBuffKind.RES_PANIC:
            case SYBuff.eBuffKind.RES_STONE:
            case SYBuff.eBuffKind.RES_SHOCK:
            case SYBuff.eBuffKind.RES_SILENCE:
            case SYBuff.eBuffKind.RES_BLIND:
            case SYBuff.eBuffKind.RES_SLEEP:
                return "07";
            case SYBuff.eBuffKind.P_ATK: return "08";
            case SYBuff.eBuffKind.P_DEF: return "09";

            case SYBuff.eBuffKind.M_ATK: return "10";
            case SYBuff.eBuffKind.M_DEF: return "11";
            case SYBuff.eBuffKind.HIT_RATE: return "12";
            case SYBuff.eBuffKind.P_SKILL_RATE: return "13";
        }

        return "01";
    }

    /// <summary>
    /// The timer resets first, so an empty list also restarts the two-second wait. Example: with 3
    /// buffs and index 3, the index wraps to 0, entry 0 is shown, and the index becomes 1.
    /// </summary>
    private void nextBuff()
    {
        m_buffTimer = 0;

        List<SYBuff> buffList = m_Character.SkillManager.BuffManager.BuffList;

        if (0 == buffList.Count)
        {
            m_BuffIcon.gameObject.SetActive(false);
            return;
        }

        if (buffList.Count <= m_BuffIndex)
        {
            m_BuffIndex = 0;
        }

        SYBuff buff = buffList[m_BuffIndex];
        string targetSpriteName = "BUFF_ICON_2_" + getBuffImageIndex(buff.Kind);

        m_BuffIcon.SetSprite(targetSpriteName);

        m_BuffIndex++;
    }

    private void nextDeBuff()
    {
        m_debuffTimer = 0;

        List<SYBuff> buffList = m_Character.SkillManager.DeBuffManager.BuffList;

        if (0 == buffList.Count)
        {
            m_DeBuffIcon.gameObject.SetActive(false);
            return;
        }

        if (buffList.Count <= m_DeBuffIndex)
        {
            m_DeBuffIndex = 0;
        }

        SYBuff buff = buffList[m_DeBuffIndex];
        string targetSpriteName = "DEBUFF_ICON_2_" + getBuffImageIndex(buff.Kind);

        m_DeBuffIcon.SetSprite(targetSpriteName);

        m_DeBuffIndex++;
    }

    /// <summary>
    /// Alpha rises linearly from 0 to 1 over duration, holds at full for delay, and falls back over
    /// duration, then the object is deactivated. With 0.6 and 0.4 the text is visible for about 1.6
    /// seconds. Time.time and WaitForSeconds both follow the time scale.
    /// </summary>
    private IEnumerator C_FadeInOut(tk2dSprite spriteObj, float duration, float delay)
    {
        spriteObj.gameObject.SetActive(true);
        spriteObj.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        float startTime = Time.time;

        while (true)
        {
            float progressTime = Time.time - startTime;

            // The last frame of each phase snaps alpha to exactly 1, or to 0 in the second loop,
            // instead of leaving a fractional value.
            if (duration <= progressTime)
            {
                spriteObj.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                break;
            }

            // For example, 0.3 seconds into a 0.6-second phase gives alpha 0.5.
            float gap = progressTime / duration;

            spriteObj.color = new Color(1.0f, 1.0f, 1.0f, gap);

            yield return null;
        }

        yield return new WaitForSeconds(delay);

        startTime = Time.time;

        while (true)
        {
            float progressTime = Time.time - startTime;

            if (duration <= progressTime)
            {
                spriteObj.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                break;
            }

            float gap = progressTime / duration;

            spriteObj.color = new Color(1.0f, 1.0f, 1.0f, 1.0f - gap);

            yield return null;
        }

        spriteObj.gameObject.SetActive(false);
    }

    #endregion
}
