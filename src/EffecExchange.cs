/*
 * Plays the item exchange result. ChangeInfo applies the server response to local data and picks
 * the item shown in the main slot. SetEffectItemSot then fills the source slots with the spent
 * items. After that InitObject runs and ActionRemoveUI starts the fade chain. OpenInfoPopup hands
 * the resulting item to the exchange popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 장비 교환 이펙트
/// </summary>

public class EffecExchange : EffecExchange_base
{
	ItemUIInfo							mainSlot;
	List<ItemUIInfo>					soureItemList		= new List<ItemUIInfo>();

	#region 이펙트 초기화
	public override void init(Dictionary<string, object> _dic)
	{
		ChangeInfo(_dic);
		SetEffectItemSot();
		InitObject();
		StartCoroutine(ActionRemoveUI());
	}

	// 변경 정보 얻기.
	private	void ChangeInfo(Dictionary<string, object> _dic)
	{
		Dictionary<string, object> dicResults	= SYDefine.convertObjectToDictionary(_dic, "results");

		Dictionary<string, object> dicUse		= SYDefine.convertObjectToDictionary(dicResults, "use");
		// Spent items: both update and remove entries become source slots and together set
		// soureItemCount.
		ArrayList update	= SYDefine.convertObjectToArray(dicUse, "update");
		ArrayList remove	= SYDefine.convertObjectToArray(dicUse, "remove");
		SetItemInfoList(update);
		SetItemInfoList(remove);
		soureItemCount	= soureItemList.Count;

		if(update != null)
		{
			SYGameDataManager.Instance.updateItems(update);
		}

		if(remove != null)
		{
			SYGameDataManager.Instance.removeItems(remove);
		}
		
		Dictionary<string, object> dicNew		= SYDefine.convertObjectToDictionary(dicResults, "new");
		
		ArrayList updateNew		= SYDefine.convertObjectToArray(dicNew, "update");
		ArrayList mailNew		= SYDefine.convertObjectToArray(dicNew, "mail");
		ArrayList newNew		= SYDefine.convertObjectToArray(dicNew, "new");

		// Each non-empty list replaces mainSlot with its first entry, so when several are present,
		// mail wins over new and new wins over update.
		if(updateNew != null && updateNew.Count > 0)
		{
			SYGameDataManager.Instance.updateItems(updateNew);
			mainSlot	= null;
			mainSlot	= new ItemUIInfo(SYDefine.convertObjectToDictionary(updateNew[0]));

			mainEquipSlot.SetSoure(mainSlot);
		}
		if(newNew != null && newNew.Count > 0)
		{
			SYGameDataManager.Instance.addItems(newNew);
			mainSlot	= null;
			mainSlot	= new ItemUIInfo(SYDefine.convertObjectToDictionary(newNew[0]));
			mainEquipSlot.SetSoure(mainSlot);
		}
		
		// Mail entries are only shown; unlike update and new entries, they are not written into
		// the item data.
		if(mailNew != null && mailNew.Count > 0)
		{
			mainSlot	= null;
			mainSlot	= new ItemUIInfo(SYDefine.convertObjectToDictionary(mailNew[0]));
			
			mainEquipSlot.SetSoure(mainSlot);
		}
		
		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		// Gold comes from the top level of the response, not from results.
		userInfo.Add("gold", _dic["gold"]);

		SYGameDataManager.Instance.SetChangeUserInfo(userInfo);
	}

	void SetItemInfoList(ArrayList _array)
	{
		if(_array != null)
		{
			foreach (object item in _array)
			{
				ItemUIInfo itemInfo = new ItemUIInfo((Dictionary<string, object>)item);
				soureItemList.Add(itemInfo);
			}
		}
	}
	void SetEffectItemSot()
	{
		for(int i=0; i<soureItemList.Count; ++i)
		{
			// soureSlotList must have at least as many entries as soureItemList.
			soureSlotList[i].SetSoure(soureItemList[i]);
		}
	}
	#endregion

	#region 이펙트 연출

	protected override void OpenInfoPopup()
	{
		Dictionary<string, object> @params = new Dictionary<string,object>();
		@params.Add("mainSlot", mainSlot);
		@params.Add("EffecExchange", gameObject);
		SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_ExchangeResult, @params);
	}
	#endregion
}
