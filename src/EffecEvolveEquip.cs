/*
 * Plays the equipment evolution result and applies the server result to local data. init shows the
 * old equipment, writes results to the character's equipment and reads the evolved record back. It
 * then applies the updated and removed item lists and places those items in the source slots
 * before starting the fade chain. ActionResult plays an 8-second break effect and swaps in the
 * evolved equipment. It then shows the success banner, slides the slot left and opens the result
 * popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EffecEvolveEquip : EffecEvolveEquip_base
{
	EquipUIInfo						mainEquipInfo;
	EquipUIInfo						oldEquipInfo;
	/// <summary>
	/// Holds both updated and removed items; its count becomes soureItemCount.
	/// </summary>
	List<ItemUIInfo>				itemInfoList				= new List<ItemUIInfo>();

	#region 이펙트 초기화
	public override void init(Dictionary<string, object> _dic)
	{
		// 진화된 정보 갱신
		Dictionary<string, object> results	= (Dictionary<string, object>)_dic["results"];

		EquipUIInfo	equipInfo = (EquipUIInfo)_dic["mainEquipIndex"];
		oldEquipInfo	= equipInfo;
		// Set before updateEquipment so the slot shows the pre-evolution equipment until
		// ActionResult swaps it.
		mainEquipSlot.SetEquipItem( equipInfo );

		// 장비 변경 정보 갱신
		SYGameDataManager.Instance.CharacterInfo.EquipInfo.updateEquipment(results);

		// 변경된 장비 정보 갱신
		mainEquipInfo = new EquipUIInfo(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(equipInfo.idx));

		// 사용된 아이템 갱신
		Dictionary<string, object> dicItems = (Dictionary<string, object>)_dic["used_items"];

		// 아이템 추가
		ArrayList items = SYDefine.convertObjectToArray(dicItems, "updated");
		if(items != null)
		{
			SYGameDataManager.Instance.updateItems(items);
		}
		SetItemInfoList(items);
		// 아이템 소모
		ArrayList removeItems = SYDefine.convertObjectToArray(dicItems, "removed");
		if(removeItems != null)
		{
			SYGameDataManager.Instance.removeItems(removeItems);
		}
		SetItemInfoList(removeItems);
		// Must run after both SetItemInfoList calls so every used item gets a slot.
		SetEffectItemSot();
		
		initOjbect();
		StartCoroutine(ActionRemoveUI());
	}
	void SetItemInfoList(ArrayList _array)
	{
		if(_array != null)
		{
			foreach (object item in _array)
			{
				ItemUIInfo itemInfo = new ItemUIInfo((Dictionary<string, object>)item);
				itemInfoList.Add(itemInfo);
			}
		}
	}
	void SetEffectItemSot()
	{
		for(int i=0; i<itemInfoList.Count; ++i)
		{
			soureSlotList[i].SetSoure(itemInfoList[i]);
		}
		// A count of 0 leaves every slot untouched.
		soureItemCount = itemInfoList.Count;
	}
	#endregion

	#region 이펙트 연출
	// 이펙트 연출
	protected override IEnumerator ActionResult()
	{
		skip = true;
		float startTime = Time.time;

		SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.EquipEnchantGetItemClose);
		GameObject obj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_EVOLUTION_ITEM_BREAK");
		Vector3 Pos = obj.transform.localPosition;
		// The break effect is moved to z -50 relative to the slot.
		Pos.z = -50;
		obj.transform.localPosition = Pos;
		
		while(true)
		{
			float time = Time.time - startTime;
			
			// 연출 완료
			if(time > 8f)
			{
				// After 8 seconds the slot switches to the evolved equipment.
				mainEquipSlot.SetEquipItem( mainEquipInfo );
				DestroyImmediate(obj);
				break;
			}
			yield return null;
		}

		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			
			// 연출 완료
			if(time > 0.5f)
			{
				string language = string.Empty;
				switch ((GameConfig.ELanguageType)GameConfig.Language)
				{
				case GameConfig.ELanguageType.KO:		language = "_KR";		break;
				case GameConfig.ELanguageType.EN:		language = string.Empty;break;
				}

				SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_HIGHLIGHT");
				SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_PARTICLE");				
				// success 2 gives the GREAT banner and anything else gives the plain one; obj now
				// holds the banner so it can be destroyed after the slide.
				obj	= SlotEffectLoad(mainEquipSlot.transform, success == 2 ? "SHOP_ENCHANT_ITEM_SUCCESS_GREAT"+ language : "SHOP_ENCHANT_ITEM_SUCCESS"+ language);
			
				Pos		= new Vector3(0, 105, 0);
				obj.transform.localPosition	= Pos;

				break;
			}
			
			yield return null;
		}

		Vector3 startPos = mainEquipSlot.transform.localPosition;
		// Unlike the enchant slide, y and z go to 0 here along with x moving to -264.
		Vector3 infoPos = new Vector3(-264, 0 );
		startTime = Time.time;
		while(true)
		{
			float time = Time.time - startTime;
			
			Define_Action.Position.Action(mainEquipSlot.transform, time, 0.3f, infoPos, startPos);
			
			// 연출 완료
			if(time > 0.3f)
			{
				break;
			}
			yield return null;
		}

		DestroyImmediate(obj);
		OpenInfoPopup();
	}

	#endregion

	protected override void OpenInfoPopup()
	{
		Dictionary<string, object> @params = new Dictionary<string,object>();
		@params.Add("mainEquipInfo", mainEquipInfo);
		@params.Add("oldEquipInfo", oldEquipInfo);
		@params.Add("EffecEvolveEquip", gameObject);
		SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_EquipEvolveResult, @params);
	}
}
