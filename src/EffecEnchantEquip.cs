/*
 * Plays the equipment enchant result sequence and applies the server result to local data. init
 * reads the response and keeps the pre-enchant equipment. It then updates the character's
 * equipment and items, fills the source slots and lays them out on a ring, hides everything, and
 * starts ActionRemoveUI. ActionResult reveals the upgraded equipment and then runs either
 * ActionExpUp or SkipEquipInfo, depending on the skip flag. Both of those end by sliding the main
 * slot left and calling OpenInfoPopup. The isLight and isLevelAction flags record how far the
 * sequence has got, so OnStopAllCoroutinesClick knows which coroutine to restart.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 장비 강화 완료 이펙트
/// </summary>

public class EffecEnchantEquip : EffecEnchantEquip_base
{
	/// <summary>
	/// Snapshot read back from the character's equipment after updateEquipment, while oldEquipInfo
	/// keeps the instance passed in; the two are the before and after states compared in
	/// ActionExpUp.
	/// </summary>
	EquipUIInfo						mainEquipInfo;
	EquipUIInfo						oldEquipInfo;
	/// <summary>
	/// Consumed equipment and items; their combined count sets soureItemCount and the number of
	/// source slots filled.
	/// </summary>
	List<EquipUIInfo>				equipInfoList	= new List<EquipUIInfo>();
	List<ItemUIInfo>				itemInfoList	= new List<ItemUIInfo>();

	public tk2dTextMesh textMeshLv;
	GameObject						SHOP_ENCHANT_ITEM_SUCCESS;

	#region 이펙트 초기화
	public override void init(Dictionary<string, object> _dic)
	{
		// 강화된 정보 갱신
		Dictionary<string, object> results	= (Dictionary<string, object>)_dic["results"];
		// Read before lucky is removed from results below; in ActionResult a value of 2 or 1 picks
		// a different success banner, and any other value picks the plain one.
		success	= int.Parse(results["lucky"].ToString());

		EquipUIInfo	equipInfo = (EquipUIInfo)_dic["mainEquipIndex"];
		oldEquipInfo	= equipInfo;
		// level starts at the old level and is stepped up toward levelUp in ActionExpUp.
		level			= oldEquipInfo.level;

		// The slot shows the pre-enchant equipment until ActionResult swaps in mainEquipInfo after
		// the light effect.
		mainEquipSlot.SetEquipItem( equipInfo );

		// results is reshaped into an equipment record before it goes to updateEquipment: idx is
		// added, and status and lucky are dropped. Add throws if results already holds an idx key.
		results.Add("idx", equipInfo.idx);
		results.Remove("status");
		results.Remove("lucky");

		// 장비 변경 정보 갱신
		SYGameDataManager.Instance.CharacterInfo.EquipInfo.updateEquipment(results);

		// 변경된 장비 정보 갱신
		mainEquipInfo = new EquipUIInfo(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(equipInfo.idx));
		levelUp = mainEquipInfo.level;

		// 소명장비
		ArrayList equipments = SYDefine.convertObjectToArray(_dic, "removed_equips_idx");
		if(equipments != null)
		{
			foreach (object item in equipments)
			{
				int idx = int.Parse(item.ToString());
				// The display info is built while the equipment is still in the character's list,
				// before removeEquipment drops it.
				equipInfoList.Add(new EquipUIInfo(SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(idx)));
				SYGameDataManager.Instance.CharacterInfo.EquipInfo.removeEquipment(idx);
			}
		}
		// 소명아이템
		Dictionary<string, object> dicItems = (Dictionary<string, object>)_dic["use_items"];
		ArrayList items = SYDefine.convertObjectToArray(dicItems["updated"]);
		// The updated and removed item lists both go into itemInfoList, so every used item appears
		// as a source slot.
		SetItemInfoList(items);
		if(items != null)
		{
			foreach (object item in items)
			{
				SYGameDataManager.Instance.updateItem((Dictionary<string, object>)item);
			}
		}

		ArrayList removeItems = SYDefine.convertObjectToArray(dicItems["removed"]);
		SetItemInfoList(removeItems);
		SYGameDataManager.Instance.removeItems(removeItems);
		
		// Slots are filled with equipment first, then items, with slotIndex carrying on; for 2
		// equipments and 3 items, slots 0-1 get equipment and slots 2-4 get items. soureSlotList
		// must hold at least this many entries.
		soureItemCount	= equipInfoList.Count + itemInfoList.Count;
		int	slotIndex = 0;
		for(int i=0; i<equipInfoList.Count; ++slotIndex, ++i)
		{
			soureSlotList[slotIndex].SetSoure(equipInfoList[i]);
		}
		
		for(int i=0; i<itemInfoList.Count; ++slotIndex, ++i)
		{
			soureSlotList[slotIndex].SetSoure(itemInfoList[i]);
		}

		objUIRemove.objShopBg.SetActive( false );
		progressBarExp.gameObject.SetActive(false);
		objLevleUp.SetActive( false );
		mainEquipSlot.gameObject.SetActive( false );
		for(int i=0; i<soureSlotList.Count; ++i)
			soureSlotList[i].gameObject.SetActive( false );

		// Only the first soureItemCount slots are placed on the ring; with 0 sources the list is
		// empty and nothing moves.
		List<Vector3> itemPos = GetSoureItemPos(soureItemCount);
		for(int i=0; i<itemPos.Count; ++i)
		{
			soureSlotList[i].transform.localPosition = itemPos[i];
		}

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
	/// <summary>
	/// Places itemInfoList from slot 0, without the equipment offset that init applies.
	/// </summary>
	void SetEffectItemSot()
	{
		for(int i=0; i<itemInfoList.Count; ++i)
		{
			soureSlotList[i].SetSoure(itemInfoList[i]);
		}
	}
	#endregion

	#region 이펙트 연출
	// 이펙트 연출
	protected override IEnumerator ActionResult()
	{
		// Marks that the reveal has begun, so a skip click lets this coroutine run on instead of
		// restarting it.
		isLight = true;

		float startTime = Time.time;
		GameObject lightObj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_GACHA_EF_OPEN_LIGHT");
		while(true)
		{
			float time = Time.time - startTime;
			
			// 연출 완료
			if(time > 3f)
			{
				// After 3 seconds the slot switches to the upgraded equipment and the light effect
				// is destroyed.
				mainEquipSlot.SetEquipItem( mainEquipInfo );
				DestroyImmediate(lightObj);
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
				GameObject HIGHLIGHT = SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_HIGHLIGHT");
				GameObject PARTICLE = SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_PARTICLE");

				string language = string.Empty;
				// Korean adds the _KR suffix to the banner name; English and any other language
				// use the base name.
				switch ((GameConfig.ELanguageType)GameConfig.Language)
				{
				case GameConfig.ELanguageType.KO:		language = "_KR";		break;
				case GameConfig.ELanguageType.EN:		language = string.Empty;break;
				}
				if( success == 2 )
				{
					SHOP_ENCHANT_ITEM_SUCCESS = SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_SUCCESS_GOOD"+ language);
				}
				else if( success == 1 )
				{
					SHOP_ENCHANT_ITEM_SUCCESS = SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_SUCCESS_GREAT"+ language);
				}
				else
				{
					SHOP_ENCHANT_ITEM_SUCCESS = SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_SUCCESS"+ language);
				}

				Vector3 SHOP_ENCHANT_ITEM_SUCCESSPos		= new Vector3(0, 105, 0);
				// The banner is kept in a field so ActionExpUp or SkipEquipInfo can destroy it
				// later.
				SHOP_ENCHANT_ITEM_SUCCESS.transform.localPosition	= SHOP_ENCHANT_ITEM_SUCCESSPos;

				break;
			}
			
			yield return null;
		}

		// skip may have been set by OnStopAllCoroutinesClick while the waits above ran; in that
		// case the gauge is set at once instead of animated.
		if(!skip)
		{
			StartCoroutine(ActionExpUp());
		}
		else if(skip)
		{
			StartCoroutine(SkipEquipInfo());
		}
	}

	// 경험치 진행
	protected override IEnumerator ActionExpUp()
	{
		// From here on, a skip click stops this coroutine and runs SkipEquipInfo.
		isLevelAction = true;
		progressBarExp.gameObject.SetActive(true);
		
		
		float startTime = Time.time;
		SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_PULSE");
		Transform SHOP_GACHA_EF_ITEM_BACKLIGHT = SlotEffectLoad(mainEquipSlot.transform, "SHOP_GACHA_EF_ITEM_BACKLIGHT").transform;
		Vector3 lightPos	= SHOP_GACHA_EF_ITEM_BACKLIGHT.localPosition;
		lightPos.z		= 30;
		SHOP_GACHA_EF_ITEM_BACKLIGHT.localPosition = lightPos;

		objLevleUp.SetActive(true);
		
		// 게이지 계산
		Dictionary<string, object> expInfo = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("equipments_level_list");
		// true means the level did not change, so the gauge only slides from the old exp to the
		// new exp; false runs the level-up loop first.
		bool Level_UP_GAUGE = mainEquipInfo.level > oldEquipInfo.level ? false : true;
		
		textMeshLv.text = oldEquipInfo.level.ToString();

		int maxLevel = GetEquipMaxLevel(expInfo);

		if(!Level_UP_GAUGE)
		{
			// The loop alternates between filling the gauge from 0 to 1 over levelUpSeepdTime and,
			// on the next frame, incrementing level. Going from level 3 to 5, it fills, shows 4,
			// fills again, shows 5 and stops with a full bar.
			while(true)
			{
				float time = Time.time - startTime;
				if(!Level_UP_GAUGE)
				{
					progressBarExp.Value = ActionExp(time, levelUpSeepdTime, 1f, 0f);
					// 레벨업
					if(time > levelUpSeepdTime)
					{
						Level_UP_GAUGE = true;
						startTime = Time.time;	

						SoundManager.Instance.PlayJingleSound(5);
						StartCoroutine(ActionObjectDestroyImmediate(SlotEffectLoad(progressBarExp.transform, "Level_UP_GAUGE")));
						StartCoroutine(ActionObjectDestroyImmediate(SlotEffectLoad(objLevleUp.transform, "Level_UP")));
					}
				}
				else
				{
					Level_UP_GAUGE = false;
					level++;
					if(levelUp > level)
					{
						textMeshLv.text = level.ToString();
						startTime = Time.time;
					}
					else if(levelUp == level)
					{
						textMeshLv.text = level.ToString();
						progressBarExp.Value = 1;
						break;
					}
					else
						break;
				}
				yield return null;
			}

			startTime = Time.time;
			
			if (mainEquipInfo.level < maxLevel)
			{
				// The gauge fraction is the exp within the current level. If the table gives 100
				// for the current level and 160 for the next, exp 130 gives (130-100)/60 = 0.5.
				// The next level must exist as a key in the table.
				int levelUpExp = mainEquipInfo.level < maxLevel ? int.Parse(expInfo[(mainEquipInfo.level+1).ToString()].ToString()) : 0;
				int levelExp = int.Parse(expInfo[mainEquipInfo.level.ToString()].ToString());
				int expNode = levelUpExp - levelExp;
				
				int exp = mainEquipInfo.exp - levelExp;
				float value = ((float)exp) / ((float) expNode);
				
					
				while(true)
				{
					float time = Time.time - startTime;
					
					progressBarExp.Value = ActionExp(time, levelUpSeepdTime, value, 0f);
					if(time > levelUpSeepdTime)
						break;
					
					yield return null;
				}
			}
			// 레벨업 완료
			else
			{
				// At the highest level in the table the gauge is emptied.
				progressBarExp.Value = 0;
			}
		}
		else if (mainEquipInfo.level < maxLevel)
		{
			int levelUpExp = mainEquipInfo.level < maxLevel ? int.Parse(expInfo[(mainEquipInfo.level+1).ToString()].ToString()) : 0;
			int levelExp = int.Parse(expInfo[mainEquipInfo.level.ToString()].ToString());
			int expNode = levelUpExp - levelExp;
			
			int exp = mainEquipInfo.exp - levelExp;
			// Without a level change, the bar animates from the old exp fraction to the new one,
			// both measured from the same level threshold.
			int startExp = oldEquipInfo.exp - levelExp;
			
			float startValue = ((float)startExp) / ((float) expNode);
			float value = ((float)exp) / ((float) expNode);
			
			while(true)
			{
				float time = Time.time - startTime;
				
				progressBarExp.Value = ActionExp(time, levelUpSeepdTime, value, startValue);
				if(time > levelUpSeepdTime)
					break;
				
				yield return null;
			}
		}
		// 레벨업 완료
		else
		{
			progressBarExp.Value = 0;
		}
		
		startTime = Time.time;
		Vector3 startPos = mainEquipSlot.transform.localPosition;
		Vector3 infoPos = mainEquipSlot.transform.localPosition;
		// Only x changes, so the slot slides left and keeps its y and z.
		infoPos.x = -264;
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
		
		DestroyImmediate(SHOP_GACHA_EF_ITEM_BACKLIGHT.gameObject);
		DestroyImmediate(SHOP_ENCHANT_ITEM_SUCCESS);
		OpenInfoPopup();
	}
	#endregion

	/// <summary>
	/// Returns the highest numeric key in the level table; every key must parse as an integer, and
	/// an empty table gives 0.
	/// </summary>
	private int GetEquipMaxLevel(Dictionary<string, object> expInfo)
	{
		int maxLevel = 0;
		foreach (KeyValuePair<string, object> item in expInfo)
		{
			int level = int.Parse(item.Key);
			maxLevel = maxLevel < level ? level : maxLevel;
		}

		return maxLevel;
	}

	// 스킵 연출
	IEnumerator SkipEquipInfo()
	{
		// Shows the final level and gauge at once, then performs the same slide and popup as
		// ActionExpUp.
		isLevelAction = true;
		progressBarExp.gameObject.SetActive(true);
		
		textMeshLv.text = mainEquipInfo.level.ToString();
		
		Dictionary<string, object> expInfo = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("equipments_level_list");
		int maxLevel = GetEquipMaxLevel(expInfo);

		if (mainEquipInfo.level < maxLevel)
		{
			int levelUpExp = mainEquipInfo.level < maxLevel ? int.Parse(expInfo[(mainEquipInfo.level+1).ToString()].ToString()) : 0;
			int levelExp = int.Parse(expInfo[mainEquipInfo.level.ToString()].ToString());
			int expNode = levelUpExp - levelExp;
			
			int exp = mainEquipInfo.exp - levelExp;
			float value = ((float)exp) / ((float) expNode);
			
			progressBarExp.Value = value;
			
		}
		// 레벨업 완료
		else
		{
			progressBarExp.Value = 0;
		}
		
		// The banner exists only once ActionResult has passed its second wait.
		if(SHOP_ENCHANT_ITEM_SUCCESS != null)
		{
			DestroyImmediate(SHOP_ENCHANT_ITEM_SUCCESS);
		}
		
		float startTime = Time.time;
		Vector3 startPos = mainEquipSlot.transform.localPosition;
		Vector3 infoPos = mainEquipSlot.transform.localPosition;
		infoPos.x = -264;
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
		OpenInfoPopup();
	}

	#region 게임 스킵

	// 스킵 하기
	public virtual void OnStopAllCoroutinesClick()
	{
		// A second click does nothing.
		if(skip)
			return;

		skip = true;
		SetUIPanel(0);
		
		for(int i=0; i<soureSlotList.Count; ++i)
			soureSlotList[i].gameObject.SetActive( false );

		mainEquipSlot.transform.localScale	= Vector3.one;
		mainEquipSlot.transform.localPosition	= Vector3.zero;
		
		mainEquipSlot.gameObject.SetActive(true);
		mainEquipSlot.SetColor( Color.white );

		// If the reveal has not started, ActionResult is restarted and, with skip set, ends in
		// SkipEquipInfo. Once the level action has started, control jumps straight to
		// SkipEquipInfo. While only the reveal is running, nothing is restarted: ActionResult
		// continues and takes the skip branch at its end.
		if (!this.isLight && !this.isLevelAction)
		{
			StopAllCoroutines();
			StartCoroutine(ActionResult());
		}
		else if (this.isLevelAction)
		{
			StopAllCoroutines();
			StartCoroutine(SkipEquipInfo());
		}
	}

	#endregion

	/// <summary>
	/// The popup receives both equipment states and this effect's game object under the
	/// EffecEnchantEquip key.
	/// </summary>
	protected override void OpenInfoPopup()
	{
		Dictionary<string, object> @params = new Dictionary<string,object>();
		@params.Add("mainEquipInfo", mainEquipInfo);
		@params.Add("oldEquipInfo", oldEquipInfo);
		@params.Add("EffecEnchantEquip", gameObject);
		SYPopupManager.Instance.pushPopup(Popup_Index.Smithy_EquipEnchantResult, @params);
	}
}
