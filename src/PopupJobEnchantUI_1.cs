/*
 * Shows the same job enchant popup, drawing the item grid through a ScrollableAreaUIInfo that
 * receives row data. init reads the job's exp table once into equipLevelList, derives the
 * displayed maximum level from its largest key, draws the current experience bar and opens the
 * Main tab. On the Source tab each owned JOB_EXP_STUFF item is wrapped in an ItemUIInfoSlot,
 * grouped into rows of slotWidth and handed to the scroll area. Selecting or removing material
 * refreshes only the affected row through UpdateScrollItem and reruns SetEnchantResult. Confirming
 * sends the chosen item ids and counts to the server, and resultEnchant stores the returned item
 * and job data and closes the popup.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PopupJobEnchantUI_1 : SYLayer_Popup
{
	/// <summary>
	/// Items per grid row, used both to build rows and to find the row of a given item index.
	/// </summary>
	private const int slotWidth = 5;
	
	public ScrollableAreaUIInfo scrollUI;
	public GameObject objEquipMain;
	public GameObject objSoureItem;
	
	public UILabel labelItemCount;

	public UILabel labelCharaName;
	public UILabel labelJobName;
	public UITexture textureJobIcon;
	public UILabel labelJobLeve;
	public UISlider progressBarExp;
	public UILabel labelProgressExp;

	public UILabel labelLvResult;
	public UILabel labelLv;
	public UISlider progressBarResult;
	public UILabel labelprogressBar;

	public GameObject objChara;
	public UILabel labelCharaText;

	JobUIInfo jobUIInfo;
	string characterId;

	public List<ItemSmithySource> materialList = new List<ItemSmithySource>();
	/// <summary>
	/// Starts as None, so init's switch to Main is not skipped by the same-tab check.
	/// </summary>
	private eEnchantType enchantType;
	
	/// <summary>
	/// Exp table for this job's level-up type, loaded once in init and reused by SetEnchantResult.
	/// </summary>
	Dictionary<string, object> equipLevelList;
	List<ItemUIInfo> smithyItemSlotList = new List<ItemUIInfo>();
	/// <summary>
	/// One ItemUIInfoSlot per owned item, in the same order as smithyItemSlotList, so one item
	/// index addresses both lists.
	/// </summary>
	List<ItemUIInfoSlot> smithyItemList = new List<ItemUIInfoSlot>();
	/// <summary>
	/// Level cap used by the preview, the Source-tab check and the enchant request; init shows its
	/// own maximum computed from the table.
	/// </summary>
	private int maxLevel = 20;
	
	public enum eEnchantType
	{
		None,
		Main,
		Source,
    }
	
	public override void init(Dictionary<string, object> _dic)
	{
		// The dictionary must hold a CharacterId entry, or the indexer throws.
		characterId = _dic["CharacterId"].ToString();
		
		Dictionary<string, object> dicCharacter = SYGameDataManager.Instance.CharacterInfo.getCharacterData(characterId);
		Dictionary<string, object> characterInfo = SYGameInfoManager.Instance.getInfoByID("character_list", characterId);

		labelCharaName.text = characterInfo["name"].ToString();
		jobUIInfo = new JobUIInfo(SYGameDataManager.Instance.CharacterInfo.getJobWithCharacterId(characterId));
		
		equipLevelList = GetExpInfo(jobUIInfo.jobLevelUpType);
		
		// The displayed maximum is the largest level key in the table and never below 20; with
		// keys up to 25 the label reads (level/25).
		int max = 20;
		foreach(KeyValuePair<string, object> pair in equipLevelList)
		{
			int value = int.Parse(pair.Key);
			
			if(max < value)
				max = value;
		}
		
		textureJobIcon.mainTexture = DefineIcon.GetJobIconName_x250(jobUIInfo.jobId);
		SetItemInfoList();

		labelJobName.text = jobUIInfo.jobName;
		labelJobLeve.text = "(" + jobUIInfo.jobLevel.ToString() + "/" + max + ")";

		// At or above that maximum the bar is full; otherwise the exp table is read again and
		// progress is measured from the current level's cumulative threshold.
		if(jobUIInfo.jobLevel >= max)
		{
			progressBarExp.value = 1;
			labelProgressExp.text = "100%";
		}
		else
		{
			progressBarExp.gameObject.SetActive(true);
			labelProgressExp.gameObject.SetActive(true);
			
			Dictionary<string, object> levelInfo = GetExpInfo(jobUIInfo.jobLevelUpType);
			int nextLevelExp = int.Parse(levelInfo[(jobUIInfo.jobLevel + 1).ToString()].ToString());
			int currentLevelExp = int.Parse(levelInfo[(jobUIInfo.jobLevel).ToString()].ToString());
			
			// This local maxLevel is the experience span of the current level, not the level cap.
			// Example: thresholds 200 and 300 with jobExp 250 give 50 of 100, shown as 50%.
			int maxLevel = nextLevelExp - currentLevelExp;
			int currentLevel = jobUIInfo.jobExp - currentLevelExp;
			
			float exp = (float)currentLevel / (float)maxLevel;
			progressBarExp.value = exp;
			labelProgressExp.text = (exp * 100).ToString("N0") + "%";
		}
		
		for(int i = 0; i < materialList.Count; i++)
		{
			materialList[i].init(this.gameObject);
		}

		SetItemInfoList();
		TabEnchantChange(eEnchantType.Main);

        base.init();
	}


	/// <summary>
	/// Rebuilds the row holding the given item index and pushes it to the scroll area. Example:
	/// index 7 with five per row is row 1, covering slots 5 to 9, cut short at the end of
	/// smithyItemList.
	/// </summary>
	void UpdateScrollItem(int _index)
	{
		int lineIndex = _index / slotWidth;
		ArrayList tempList = new ArrayList();
		
		for(int i = 0; i < slotWidth; ++i)
		{
			int slotIndex = lineIndex*slotWidth+i;
			
			if(smithyItemList.Count <= slotIndex)
				break;
			
			tempList.Add(smithyItemList[slotIndex]);
		}
		
		scrollUI.UpdateInfoList(lineIndex, tempList);
	}
	
	void SetCharaText(string _text)
	{
		if(_text == null)
			objChara.SetActive(false);
		else
		{
			objChara.SetActive(true);
			labelCharaText.text = _text;
		}
	}



	public override void initUI() { }

	/// <summary>
	/// Returns the exp_table of the first job_level_list entry whose level_up_type matches, or null
	/// when none matches; init uses the result directly, so a match is expected.
	/// </summary>
	private Dictionary<string, object> GetExpInfo(int _levelUpType)
	{
		ArrayList jobLevelList = (ArrayList)SYGameInfoManager.Instance.getData("job_level_list");
		foreach(object data in jobLevelList)
		{
			Dictionary<string, object> levelInfo = (Dictionary<string, object>)data;
			int levelUpType = int.Parse(levelInfo["level_up_type"].ToString());

			if(levelUpType == _levelUpType)
				return (Dictionary<string, object>)levelInfo["exp_table"];
		}

		return null;
	}

	void TabEnchantChange(eEnchantType _enchantType)
	{
		// Selecting the current tab does nothing, so Source data is rebuilt only on an actual
		// switch.
		if(enchantType == _enchantType)
			return;
		
		enchantType = _enchantType;
		switch(enchantType)
		{
		case eEnchantType.Main:
			{
				objEquipMain.SetActive(true);
				objSoureItem.SetActive(false);
			}break;
			
		case eEnchantType.Source:
			{
				objEquipMain.SetActive(false);
				objSoureItem.SetActive(true);
				// Entering Source rebuilds the grid and the preview so both reflect the current
				// slots.
				SetItemSlotList();
				SetEnchantResult();
			}break;
		}
	}
	
	void SetItemInfoList()
	{
		// Rebuilt from the game data's item list on each call, keeping only items of type
		// JOB_EXP_STUFF.
		smithyItemSlotList.Clear();
		
		ArrayList arrayItemList = SYGameDataManager.Instance.getItemList();
		
		foreach(object objData in arrayItemList)
		{
			ItemUIInfo data = new ItemUIInfo((Dictionary<string, object>)objData);
			
			if(data.type.CompareTo(DefineItem.eItemType.JOB_EXP_STUFF.ToString()) != 0)
				continue;
			
			smithyItemSlotList.Add(data);
		}
		
		SetItemSlotList();
	}

    void SetItemSlotList()
	{
		smithyItemList.Clear();
		// The scroll area is re-initialised with the row prefab before the row data is built.
		scrollUI.init("popup", "ItemSmithyItemList");
		
		// Rows of slotWidth, rounded up: 12 items give 3 rows, the last holding 2.
		int itemLineCount = smithyItemSlotList.Count / slotWidth;
		itemLineCount = (smithyItemSlotList.Count % slotWidth != 0) ? itemLineCount + 1 : itemLineCount;
		
		List<object> infoList = new List<object>();
		
		for(int i = 0; i < itemLineCount; ++i)
		{
			ArrayList slotInfoList = new ArrayList();
			
			for(int j = 0; j < slotWidth; ++j)
			{
				int index = i * slotWidth + j;
				if(smithyItemSlotList.Count <= index)
					break;
				
				// Each wrapper keeps its item index so clicks and UpdateScrollItem can find it
				// again; the same object goes into both smithyItemList and its row.
				smithyItemList.Add(new ItemUIInfoSlot(index, smithyItemSlotList[index]));
				slotInfoList.Add(smithyItemList[smithyItemList.Count-1]);
			}
			
			infoList.Add(slotInfoList);
		}
		
		scrollUI.ResetScrollInfo(infoList, this.gameObject);
		
		// With no items a server message is shown in the character text; otherwise that text is
		// hidden.
		SetCharaText(smithyItemSlotList.Count == 0 ? Define.GetSYServerText(4215) : null);
	}

	public void SetEnchantResult()
	{
		// Starts from the cumulative job experience and adds the itemValue of each filled material
		// slot.
		float exp = jobUIInfo.jobExp;
		
		for(int i = 0; i < materialList.Count; i++)
		{
			if(materialList[i].getItemInfo != null)
			{
				float itemExp = materialList[i].getItemInfo.itemValue;
				exp += itemExp;
			}
		}

		labelLv.text = "("+jobUIInfo.jobLevel+"/"+maxLevel+")";
		labelLvResult.text = "(??/"+maxLevel+")";
		
		// Level Up
		if(exp != 0)
		{
			int levelUpNum = 0;
			int nextLevelExp = 0;
			int previousLevelExp = 0;

			int currentLevelExp = 0;
			
			// Uses the cached table: levels up to the current one are skipped and each reached
			// threshold adds a level, relying on ascending enumeration. Example: level 3,
			// thresholds 4:300 and 5:400, total 450 passes both, leaves nextLevelExp 0 and
			// previews level 5 at 100%.
			foreach(KeyValuePair<string, object> pair in equipLevelList)
			{
				int level = int.Parse(pair.Key.ToString());
				previousLevelExp = currentLevelExp;
				currentLevelExp = int.Parse(pair.Value.ToString());

				if(jobUIInfo.jobLevel >= level)
					continue;
				
				if(exp < currentLevelExp)
				{
					nextLevelExp = currentLevelExp;
					break;
				}
				
				levelUpNum++;
			}

			progressBarResult.foregroundWidget.gameObject.SetActive(true);
			labelprogressBar.gameObject.SetActive(true);
			
			// The preview level is clamped to maxLevel.
			int resultLv = ((jobUIInfo.jobLevel + levelUpNum) > maxLevel)?maxLevel:(jobUIInfo.jobLevel + levelUpNum);
			labelLvResult.text = "("+resultLv+"/"+maxLevel+")";
			
			if(nextLevelExp == 0)
			{
				progressBarResult.value = 1;
				labelprogressBar.text = "100%";
			}
			else
			{
				// Progress is measured from the preview level's threshold to the first unreached
				// one, so both values are shifted down by that threshold.
				int prev = int.Parse(equipLevelList[resultLv.ToString()].ToString());
				nextLevelExp -= prev;
				exp -= prev;

				float progress = (float)exp / (float)nextLevelExp;
				
				progressBarResult.value = progress;
				labelprogressBar.text = (progress * 100).ToString("N0") + "%";
			}
		}
		// 0
		else
		{
			progressBarResult.value = 0;
			labelprogressBar.text = "0%";
		}
	}
	
	void OnSelectSourceClick()
	{
		// At the cap a notice popup is shown and the Source tab is not opened.
		if(jobUIInfo.jobLevel >= maxLevel)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(41630));
			popup.setMessage(Define.GetSYServerText(45042));
			popup.addDoneButton(Define.GetSYServerText(41628));
			return;

		}

		TabEnchantChange(eEnchantType.Source);
	}
	
	void OnRemoveItemClick(GameObject _obj)
	{
		ItemSmithySource source = _obj.GetComponent<ItemSmithySource>();
		// The index is read before SetItemInfo(-1, null) clears the source. The later
		// UpdateScrollItem call uses this saved index.
		int index = source.getItemIndex;
		
		source.SetItemInfo(-1, null);
		
		// The wrapper is cleared first, then marked selected again if another material slot still
		// holds an item with the same idx, so a cell stays highlighted while any slot uses it.
		smithyItemList[index].SelectItem(false);
		smithyItemList[index].SetSelect(false);
		
		for(int i = 0; i < materialList.Count; ++i)
			if(materialList[i].getItemInfo != null && materialList[i].getItemInfo.idx == smithyItemList[index].equipInfo.idx)
			{
				smithyItemList[index].SetSelect(true);
				break;
			}
			
		// Only the affected row is redrawn before the preview is recalculated.
		UpdateScrollItem(index);
					
		SetEnchantResult();
	}
	
	void OnItemClick(GameObject _obj)
	{
		ItemSmithyItem items = _obj.GetComponent<ItemSmithyItem>();
		
		// Clicks outside the Source tab are ignored.
		if(enchantType == eEnchantType.Source)
		{
			// Fills the first slot whose equip and item indices are both negative, marks the
			// matching wrapper selected, redraws its row and recalculates; with all five filled
			// the click does nothing.
			if(materialList[0].getEquipIndex < 0 && materialList[0].getItemIndex < 0)
			{
				materialList[0].SetItemInfo(items.GetIndex(), smithyItemSlotList[items.GetIndex()]);
				
				smithyItemList[items.GetIndex()].SelectItem(true);
				smithyItemList[items.GetIndex()].SetSelect(true);
				UpdateScrollItem(items.GetIndex());
					
				SetEnchantResult();
			}
			else if(materialList[1].getEquipIndex < 0 && materialList[1].getItemIndex < 0)
			{
				materialList[1].SetItemInfo(items.GetIndex(), smithyItemSlotList[items.GetIndex()]);
				
				smithyItemList[items.GetIndex()].SelectItem(true);
				smithyItemList[items.GetIndex()].SetSelect(true);
				UpdateScrollItem(items.GetIndex());
					
				SetEnchantResult();
			}
			else if(materialList[2].getEquipIndex < 0 && materialList[2].getItemIndex < 0)
			{
				materialList[2].SetItemInfo(items.GetIndex(), smithyItemSlotList[items.GetIndex()]);
				
				smithyItemList[items.GetIndex()].SelectItem(true);
				smithyItemList[items.GetIndex()].SetSelect(true);
				UpdateScrollItem(items.GetIndex());
					
				SetEnchantResult();
			}
			else if(materialList[3].getEquipIndex < 0 && materialList[3].getItemIndex < 0)
			{
				materialList[3].SetItemInfo(items.GetIndex(), smithyItemSlotList[items.GetIndex()]);

				smithyItemList[items.GetIndex()].SelectItem(true);
				smithyItemList[items.GetIndex()].SetSelect(true);
				UpdateScrollItem(items.GetIndex());
					
				SetEnchantResult();
			}
			else if(materialList[4].getEquipIndex < 0 && materialList[4].getItemIndex < 0)
			{
				materialList[4].SetItemInfo(items.GetIndex(), smithyItemSlotList[items.GetIndex()]);
				smithyItemList[items.GetIndex()].SelectItem(true);

				smithyItemList[items.GetIndex()].SetSelect(true);
				UpdateScrollItem(items.GetIndex());
					
				SetEnchantResult();
			}
		}
    }

    void OnResetClick()
    {
		if(smithyItemList.Count != 0)
		{
			// Each filled slot's wrapper is unselected and the slot emptied before returning to
			// Main.
			for(int i = 0; i < materialList.Count; i++)
			{
				if(materialList[i].getItemIndex > -1)
				{
					smithyItemList[materialList[i].getItemIndex].SelectItem(false);
					materialList[i].SetItemInfo(-1, null);
				}
			}
		}
		
		TabEnchantChange(eEnchantType.Main);
    }
    
    void OnEnchantOkClick()
	{
		// Nothing is sent at the cap, and when every slot is empty a notice popup is shown instead
		// of a request.
		if(jobUIInfo.jobLevel >= maxLevel)
			return;


		int count = 0;
		for(int i = 0; i < materialList.Count; i++)
		{
			if(materialList[i].getItemIndex == -1)
				count ++;
		}

		if(count == materialList.Count)
		{
			PopupCommon popup = PopupCommon.show();
			popup.setTitle(Define.GetSYServerText(45043));
			popup.setMessage(Define.GetSYServerText(45044)+"\n"+Define.GetSYServerText(45045));
			popup.addDoneButton(Define.GetSYServerText(40216));
			return;
		}
		
		
		WebObject web = new WebObject();
		// resultEnchant is registered as the response handler before the request goes out.
		web.WebEvent += new WebObject.WebDelegate(resultEnchant);

		web.setParam("command", "job_enhance");
		web.setParam("character", characterId);
		web.setParam("job", jobUIInfo.jobId);

		JSONObject jsonObject = new JSONObject();

		// Selected items are counted by item id, so two slots holding the same id are sent as one
		// field with value 2.
		Dictionary<string, int> select = new Dictionary<string, int>();
		for(int i = 0; i < materialList.Count; i++)
		{
			if(materialList[i].getItemIndex > -1)
			{
				if(select.ContainsKey(materialList[i].getItemInfo.itmeId))
					select[materialList[i].getItemInfo.itmeId] ++;
				else
					select.Add(materialList[i].getItemInfo.itmeId, 1);
			}
		}

		if(select.Count != 0)
		{
			foreach(KeyValuePair<string, int> pair in select)
				jsonObject.AddField(pair.Key, pair.Value);
			
			// stuff_items is sent as a JSON object of item id to count.
			web.setParam("stuff_items", jsonObject.print());
		}
		
		WebConnector.Instance.request(web);
	}
	
	
	
	public void resultEnchant(Dictionary<string, object> _result)
	{
		// Only state 1 is handled; any other state leaves the popup open and the data unchanged.
		int ret = int.Parse((string)_result["state"]);
		
		if(ret == 1)
		{
			// Item update || remove
			Dictionary<string, object> itemResult = (Dictionary<string, object>)_result["item_results"];
			// Inventory changes are applied first: updated items, then removed ones.
			SYGameDataManager.Instance.updateItems(SYDefine.convertObjectToArray(itemResult, "updated"));
			SYGameDataManager.Instance.removeItems(SYDefine.convertObjectToArray(itemResult, "removed"));
			
			Dictionary<string, object> dicResult = (Dictionary<string, object>)_result["job_results"];

			ArrayList list = (ArrayList)dicResult["list"];
			// The first entry of job_results.list is taken as the updated job and tagged with
			// characterId before it is stored; entries under new are added as further jobs.
			Dictionary<string, object> jobInfo = (Dictionary<string, object>)list[0];
			jobInfo.Add("characterId", characterId);

			SYGameDataManager.Instance.CharacterInfo.setJobData(jobInfo);

			ArrayList reList = SYDefine.convertObjectToArray(dicResult, "new");
			foreach(Dictionary<string, object> data in reList)
				SYGameDataManager.Instance.CharacterInfo.addJobData(data);
			
			// The popup closes through the base OK handler before the enchant effect is queued
			// with the full server result.
			base.OnOkClick();
			
			SYEffectManager.Instance.pushEffect(Effect_Index.Smithy_JobEnchant, _result);
		}
	}
}
