/*
 * Shows the equipment won from a gacha one item at a time. init displays the first entry. Each
 * click advances the index, moves the effect from the previous item to the next and fades the info
 * in again. The click after the last item runs the closing fade from the base class. Closing
 * restores the background music for the current layer and reopens the gacha popup, or, while the
 * tutorial runs, the tutorial gacha popup with the first item.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupEquipGachaResltUI : PopupSmithyResultUI_Base {

	public UISprite	spriteEquipType;

	public UILabel	labelEuqipType;
	public UILabel	labelEuqipName;
	public UILabel	labelEquipLevel;
	public UILabel	labelEquipStaus;
	public UILabel	labelEquipStausText;

	List<EquipUIInfo>	equipInfoList;

	EffectGachaEquip	effectGachaEquip;

	int index = 0;

	public override void init(Dictionary<string, object> _dic){
		
		equipInfoList = (List<EquipUIInfo>)_dic["equipInfoList"];

		effectGachaEquip = ((GameObject)_dic["EffectGachaEquip"]).GetComponent<EffectGachaEquip>();
		
		SetEuqipInfo(equipInfoList[index]);
		StartCoroutine(ActionInfo());
	}
	
	public void SetEuqipInfo(EquipUIInfo _equipInfo){
		labelEuqipName.text = _equipInfo.itemName;
		labelEuqipType.text = DefineItem.GetEquipTypeText(_equipInfo.itemType);
		labelEquipLevel.text = _equipInfo.level.ToString();

		// Accessories show no stat line. Armor, helmets and shields use text 2631, and every other
		// type uses 2630, each with the value computed from the equipment entry found by idx.
		if(_equipInfo.itemType.Equals("ACCESSORY")){
			labelEquipStausText.gameObject.SetActive(false);
			labelEquipStaus.gameObject.SetActive(false);
		}else if(_equipInfo.itemType.Equals("ARMOR")){
			EquipInfoStaus(2631, _equipInfo.idx);
		}else if(_equipInfo.itemType.Equals("HELMET")){
			EquipInfoStaus(2631, _equipInfo.idx);
		}else if(_equipInfo.itemType.Equals("SHIELD")){
			EquipInfoStaus(2631, _equipInfo.idx);
		}else{
			EquipInfoStaus(2630, _equipInfo.idx);
		}

		spriteEquipType.spriteName = DefineIcon.GetEquipTypeIcon(_equipInfo.itemType);
		spriteEquipType.MakePixelPerfect();
	}

	void EquipInfoStaus(int _textIndex, int _equipIdx){
		labelEquipStausText.gameObject.SetActive(true);
		labelEquipStausText.text = Define.GetSYServerText(_textIndex);
		
		Dictionary<string, object> itemValue = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipIdx);
		labelEquipStaus.gameObject.SetActive(true);
		labelEquipStaus.text = SYGameDataManager.Instance.getEquipmentItemValue(itemValue).ToString("N0");
	}

	protected override void PopupClose(){
		SYEffectManager.Instance.close();
		SYPopupManager.Instance.close();
		if(SYSceneManager.Instance.nowLayerIndex == Layer_Index.Main){
			SoundManager.Instance.PlayBgm(SoundManager.SoundBGM.Main);
		}else{
			SoundManager.Instance.PlayBgm(SoundManager.SoundBGM.BlackSmith);
		}

		if(SYTutorialManager.Instance.IsTutorial == false){
			SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_Gacha);
		}else{

			Dictionary<string, object> _popupInfo = new Dictionary<string, object>();
			_popupInfo.Add("EquipUIInfo", equipInfoList[0]);
			SYPopupManager.Instance.pushPopup(Popup_Index.TutorialEquipGacha, _popupInfo);
		}

	}

	void OnClick(){
		// With three items, the first and second clicks show items 1 and 2, and the third click
		// starts the close.
		index++;
		if(equipInfoList.Count > index){
			effectGachaEquip.SetItem(index - 1, index);
			SetEuqipInfo(equipInfoList[index]);
			StartCoroutine(ActionInfo());
		}else{
			StartCoroutine(ActionUIOn());
		}
	}
	
}
