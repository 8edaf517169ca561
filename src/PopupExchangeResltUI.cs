/*
 * Shows the name and type of the single item produced by an exchange and fades it in. The first
 * click runs the closing fade, which ends by closing the effect and popup layers.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupExchangeResltUI : PopupSmithyResultUI_Base {
	
	public UILabel	labelItemName;
	public UILabel	labelItemType;
	
	EffecExchange	effecExchange;
	
	int index = 0;
	
	ItemUIInfo itemInfo;

	public override void init(Dictionary<string, object> _dic){
		
		itemInfo = (ItemUIInfo)_dic["mainSlot"];

		effecExchange = ((GameObject)_dic["EffecExchange"]).GetComponent<EffecExchange>();
		
		SetEuqipInfo(itemInfo);
		StartCoroutine(ActionInfo());
	}

	protected override void PopupClose(){
		SYEffectManager.Instance.close();
		SYPopupManager.Instance.close();
	}

	public void SetEuqipInfo(ItemUIInfo _itemInfo){
		
		labelItemType.text = DefineItem.GetItemTypeText(_itemInfo.type);
		labelItemName.text = _itemInfo.itmeNmae;
	}
	
	void OnClick(){
		StartCoroutine(ActionUIOn());
	}

}
