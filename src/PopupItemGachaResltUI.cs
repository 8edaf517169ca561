/*
 * Steps through the items won from the manastone gacha, one per click, in the same way as the
 * equipment gacha result. After the last item, the closing fade closes the effect and popup layers
 * and then reopens the manastone gacha popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupItemGachaResltUI : PopupSmithyResultUI_Base {

	public UILabel	labelItemName;
	public UILabel	labelItemType;

	EffectGachaItem	effectGachaItem;

	int index = 0;

	List<ItemUIInfo> itemInfoList;

	public override void init(Dictionary<string, object> _dic){
		
		itemInfoList = (List<ItemUIInfo>)_dic["itemInfoList"];

		effectGachaItem = ((GameObject)_dic["EffectGachaItem"]).GetComponent<EffectGachaItem>();

		SetEuqipInfo(itemInfoList[index]);
		StartCoroutine(ActionInfo());
	}

	protected override void PopupClose(){
		SYEffectManager.Instance.close();
		SYPopupManager.Instance.close();
		SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_AlchemyRandom);
	}

	public void SetEuqipInfo(ItemUIInfo _itemInfo){
		labelItemName.text = _itemInfo.itmeNmae;
		labelItemType.text = DefineItem.GetItemTypeText(_itemInfo.type);
	}
	
	void OnClick(){
		index++;
		if(itemInfoList.Count > index){
			
			effectGachaItem.SetItem(index - 1, index);
			
			SetEuqipInfo(itemInfoList[index]);
			StartCoroutine(ActionInfo());
		}else{
			StartCoroutine(ActionUIOn());
		}
	}
	
}
