/*
 * Fills a character row with level, name, HP and attack and defense figures, and opens the
 * job-enchant popup for that character on click. Both detailed overloads write the same labels.
 * The parameter-based overload also sets a leader or member icon, while the CharacterUIInfo
 * overload shows an element icon taken from the equipped weapon. The stored id is the only state
 * the click handler reads, so a row filled through the id-less overload pushes the popup with a
 * null CharacterId.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemJobEnchant : MonoBehaviour {
	
	public UILabel	labelLv;
	
	public UILabel	labelHp;
	public UILabel	labelAtk;
	public UILabel	labelDef;
	
	public UILabel	labelName;
	
	public UISprite	spriteAttribute;
	public UISprite	spriteMember;
	
	string id;
	
	public void SetCharacterInfo(int _level, string _name, int troops, Define_Status _status){
		SetCharacterInfo(null, _level, _name, troops, _status);
	}

	public void SetCharacterInfo(string _id, int _level, string _name, int troops, Define_Status _status){
		
		id = _id;

		labelName.text = _name;
		
		// Attack and defense are shown as ten times STR and VIT, so STR 12 displays as 120; the N0
		// format adds group separators.
		float buff_STR = (_status.STR * 10);
		float buff_VIT = (_status.VIT * 10);
		
		labelLv.text = _level.ToString();
		labelHp.text = _status.HP.ToString("N0");
		labelAtk.text = buff_STR.ToString("N0");
		labelDef.text = buff_VIT.ToString("N0");
		
		if(spriteMember != null){
			// A troops value of exactly 1 marks the leader; any other value gets the member icon.
			spriteMember.spriteName = troops == 1 ? "icon_leader" : "icon_member";
			spriteMember.MakePixelPerfect();
		}

	}
	
	public void SetCharacterInfo(CharacterUIInfo _characterUIInfo){

		id = _characterUIInfo.id;

		labelName.text = _characterUIInfo.name;
		
		float buff_STR = (_characterUIInfo.status.STR * 10);
		float buff_VIT = (_characterUIInfo.status.VIT * 10);
		
		labelLv.text = _characterUIInfo.level.ToString();
		labelHp.text = _characterUIInfo.status.HP.ToString("N0");
		labelAtk.text = buff_STR.ToString("N0");
		labelDef.text = buff_VIT.ToString("N0");

		// A weaponIdx of 0 means no weapon, so the element icon is hidden; otherwise the element
		// comes from the equipment entry looked up by that index.
		if(_characterUIInfo.weaponIdx != 0){
			EquipUIInfo quipInfo = new EquipUIInfo(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_characterUIInfo.weaponIdx));
			
			spriteAttribute.gameObject.SetActive(true);
			spriteAttribute.spriteName = DefineIcon.GetElementIcon_S((DefineItem.eElement)quipInfo.element);
			spriteAttribute.MakePixelPerfect();
		}else{
			spriteAttribute.gameObject.SetActive(false);
		}
	}
	void OnCharacterInfoClick(){
		
		// The current popup is closed before the enchant popup is pushed with the stored id.
		SYPopupManager.Instance.close();
		
		Dictionary<string, object> _popupInfo = new Dictionary<string, object>();
		_popupInfo.Add("CharacterId", id);
		
		SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_JobEnchant, _popupInfo);
	}
}
