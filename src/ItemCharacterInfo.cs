/*
 * Fills one character row's labels from a CharacterUIInfo and the matching SYUserScript stats. It
 * keeps the id, leader flag, job and level for callers through the get properties.
 * SetClickToObject is an empty virtual hook for subclasses.
 */
using UnityEngine;

public class ItemCharacterInfo : MonoBehaviour
{
	public UILabel labelLv;
	public UILabel labelHp;
	public UILabel labelAtk;
	public UILabel labelDef;
	public UILabel labelName;
	public UISprite spriteAttribute;
	public UISprite spriteMember;

    protected string id;
    protected int level;
    protected int leader;
    protected string jobId;

    public string getId { get { return id; } }
    public int getLeader { get { return leader; } }
    public string getJob { get { return jobId; } }
    public int getLevel { get { return level; } }

    public virtual void SetCharacterInfo(CharacterUIInfo _characterUIInfo, SYUserScript _user)
    {
        id = _characterUIInfo.id;
        leader = _characterUIInfo.leader;
        jobId = _characterUIInfo.jobId;

		labelName.text = _characterUIInfo.name;
		
		level = _characterUIInfo.level;
        labelLv.text = _characterUIInfo.level.ToString();
        // "N0" gives whole numbers with group separators, for example 12345 as "12,345" under a
        // comma-grouping culture.
        labelHp.text = _user.HP.ToString("N0");
        labelAtk.text = _user.getAttack().ToString("N0");
        labelDef.text = _user.getDefense().ToString("N0");
        // A weaponIdx of 0 means no weapon, and the attribute icon is hidden. Otherwise the icon
        // shows the element of the equipped weapon.
        if (_characterUIInfo.weaponIdx != 0)
        {
            EquipUIInfo equipUIInfo = new EquipUIInfo(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_characterUIInfo.weaponIdx));
            spriteAttribute.gameObject.SetActive(true);
            spriteAttribute.spriteName = DefineIcon.GetElementIcon_S((DefineItem.eElement)equipUIInfo.element);
			spriteAttribute.MakePixelPerfect();
        }
        else
        {
            spriteAttribute.gameObject.SetActive(false);
        }

        // Only a leader value of 1 shows the leader icon; any other value shows the member icon.
        spriteMember.spriteName = (_characterUIInfo.leader == 1) ? "icon_c_leader" : "icon_c_member";
        spriteMember.MakePixelPerfect();


    }

    public virtual void SetClickToObject(GameObject _clickToObject)
    {

    }
}
