/*
 * Shows a popup where a character's job gains experience by consuming job-experience items. init
 * loads the character and job, draws the current experience bar, gathers every owned item of the
 * JOB_EXP_STUFF type and opens the Main tab. Switching to the Source tab lays those items out in
 * rows of five. Clicking an item puts it in the first free material slot, and each change to the
 * slots reruns SetEnchantResult to preview the resulting level and progress. Confirming sends the
 * chosen items, counted by id, to the server, and resultEnchant writes the returned item and job
 * data back and closes the popup.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PopupJobEnchantUI : SYLayer_Popup
{
	public ScrollUI scrollUI;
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

	/// <summary>
	/// Material slots assigned in the scene; OnItemClick addresses entries 0 to 4 directly, so the
	/// list needs at least five.
	/// </summary>
	public List<ItemSmithySource> materialList = new List<ItemSmithySource>();
	/// <summary>
	/// Starts as None, so the first TabEnchantChange call in init is not skipped by its same-tab
	/// check.
	/// </summary>
	private eEnchantType enchantType;
	
	/// <summary>
	/// Owned job-experience items in inventory order; a grid index from an ItemSmithyItem or a
	/// slot's getItemIndex points into this list.
	/// </summary>
	List<ItemUIInfo> smithyItemSlotList = new List<ItemUIInfo>();
	/// <summary>
	/// Grid cells collected from every loaded row in row order, so cell i belongs to item i; the
	/// last row can hold more cells than there are items.
	/// </summary>
	List<ItemSmithyItem> smithyItemList = new List<ItemSmithyItem>();
	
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
		
		textureJobIcon.mainTexture = DefineIcon.GetJobIconName_x250(jobUIInfo.jobId);
		SetItemInfoList();

		labelJobName.text = jobUIInfo.jobName;
		labelJobLeve.text = "(" + jobUIInfo.jobLevel.ToString() + "/20)";

		// Level 20 is treated as the cap here and in the rest of this class.
		if(jobUIInfo.jobLevel >= 20)
		{
			progressBarExp.value = 1;
			labelProgressExp.text = "100%";
		}
		else
		{
			progressBarExp.gameObject.SetActive(true);
			labelProgressExp.gameObject.SetActive(true);
			
			// The exp table maps level strings to cumulative experience, and jobExp is cumulative
			// too, so progress is measured from the current level's threshold. Example: thresholds
			// 200 for level 3 and 300 for level 4 with jobExp 250 give 50 of 100, shown as 50%.
			Dictionary<string, object> levelInfo = GetExpInfo(jobUIInfo.jobLevelUpType);
			int nextLevelExp = int.Parse(levelInfo[(jobUIInfo.jobLevel + 1).ToString()].ToString());
			int currentLevelExp = int.Parse(levelInfo[(jobUIInfo.jobLevel).ToString()].ToString());
			
			int max = nextLevelExp - currentLevelExp;
			int current = jobUIInfo.jobExp - currentLevelExp;
			
			float exp = (float)current / (float)max;
			progressBarExp.value = exp;
			labelProgressExp.text = (exp * 100).ToString("N0") + "%";
		}
		
		for(int i = 0; i < materialList.Count; i++)
		{
			materialList[i].init(this.gameObject);
		}

		SetItemInfoList();
		// Opens on the Main tab; the item grid is already built but stays in the hidden Source
		// object.
		TabEnchantChange(eEnchantType.Main);

        base.init();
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
	/// when none matches; callers use the result directly, so a match is expected.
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
		// Old rows and cells are dropped before new rows are loaded.
		scrollUI.Clear();
		smithyItemList.Clear();
		
		// Rows of five, rounded up: 12 items give 2 full rows plus one partial row, so 3 rows.
		int count = smithyItemSlotList.Count / 5;
		count = (smithyItemSlotList.Count % 5 != 0) ? count + 1 : count;
		
		for(int i = 0; i < count; i++)
		{
			GameObject obj = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemSmithyItemList");
			scrollUI.AddDragItem(obj);
			ItemSmithyItemList listObject = obj.GetComponent<ItemSmithyItemList>();
			listObject.init(this.gameObject);
			
			for(int j = 0; j < listObject.itemList.Count; j++)
				smithyItemList.Add(listObject.itemList[j]);
		}
		
		// With no items, the character text shows a server message instead of the grid notice
		// being hidden.
		if(smithyItemSlotList.Count != 0)
		{
			SetCharaText(null);
			// Cells past the last item are given null.
			for(int i = 0; i < smithyItemList.Count; i++)
				smithyItemList[i].SetItemInfo(i, (smithyItemSlotList.Count > i)?smithyItemSlotList[i]:null);
		}

		else
			SetCharaText(Define.GetSYServerText(4215));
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

		labelLv.text = "("+jobUIInfo.jobLevel+"/"+20+")";
		labelLvResult.text = "(??/"+20+")";
		
		// 레벨업 계산
		if(exp != 0)
		{
			// Walks the exp table, skipping levels up to the current one, and counts each later
			// level whose threshold the total reaches; the first unreached threshold becomes
			// nextLevelExp. This relies on the table enumerating in ascending level order.
			// Example: level 3, thresholds 4:300 and 5:400, total 350 counts level 4, stops at
			// 400, and previews level 4 at (350-300)/(400-300) = 50%.
			int levelUpNum = 0;
			int nextLevelExp = 0;
			int previousLevelExp = 0;

			int currentLevelExp = 0;
			Dictionary<string, object> dicLevelExp = GetExpInfo(jobUIInfo.jobLevelUpType);
			
			foreach(KeyValuePair<string, object> pair in dicLevelExp)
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
			
			// The preview level is clamped to 20.
			int resultLv = ((jobUIInfo.jobLevel + levelUpNum) > 20)?20:(jobUIInfo.jobLevel + levelUpNum);
			labelLvResult.text = "("+resultLv+"/"+20+")";
			
			// nextLevelExp stays 0 when the total reaches every threshold in the table, so the bar
			// is shown full.
			if(nextLevelExp == 0)
			{
				progressBarResult.value = 1;
				labelprogressBar.text = "100%";
			}
			else
			{
				int prev = int.Parse(dicLevelExp[resultLv.ToString()].ToString());
				nextLevelExp -= prev;
				exp -= prev;

				float progress = (float)exp / (float)nextLevelExp;
				
				progressBarResult.value = progress;
				labelprogressBar.text = (progress * 100).ToString("N0") + "%";
			}
		}
		// 0일때
		else
		{
			progressBarResult.value = 0;
			labelprogressBar.text = "0%";
		}
	}
	
	void OnSelectSourceClick()
	{
		// At the cap a notice popup is shown and the Source tab is not opened.
		if(jobUIInfo.jobLevel >= 20)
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
		// The slot's item index is read before SetItemInfo(-1, null) clears it, so the matching
		// grid cell is unselected first.
		smithyItemList[source.getItemIndex].SelectItem(false);
		
		source.SetItemInfo(-1, null);
		
		SetEnchantResult();
	}
	
	void OnItemClick(GameObject _obj)
	{
		ItemSmithyItem items = _obj.GetComponent<ItemSmithyItem>();

		// Clicks outside the Source tab are ignored. Otherwise the first slot whose equip and item
		// indices are both negative is filled; with all five filled the click does nothing.
		if(enchantType == eEnchantType.Source)
		{
			if(materialList[0].getEquipIndex < 0 && materialList[0].getItemIndex < 0)
			{
				materialList[0].SetItemInfo(items.GetIndex(), smithyItemSlotList[items.GetIndex()]);
				items.SelectItem(true);
				SetEnchantResult();
			}
			else if(materialList[1].getEquipIndex < 0 && materialList[1].getItemIndex < 0)
			{
				materialList[1].SetItemInfo(items.GetIndex(), smithyItemSlotList[items.GetIndex()]);
				items.SelectItem(true);
				SetEnchantResult();
			}
			else if(materialList[2].getEquipIndex < 0 && materialList[2].getItemIndex < 0)
			{
				materialList[2].SetItemInfo(items.GetIndex(), smithyItemSlotList[items.GetIndex()]);
				items.SelectItem(true);
				SetEnchantResult();
			}
			else if(materialList[3].getEquipIndex < 0 && materialList[3].getItemIndex < 0)
			{
				materialList[3].SetItemInfo(items.GetIndex(), smithyItemSlotList[items.GetIndex()]);
				items.SelectItem(true);
				SetEnchantResult();
			}
			else if(materialList[4].getEquipIndex < 0 && materialList[4].getItemIndex < 0)
			{
				materialList[4].SetItemInfo(items.GetIndex(), smithyItemSlotList[items.GetIndex()]);
				items.SelectItem(true);
				SetEnchantResult();
			}
		}
    }

    void OnResetClick()
    {
		if(smithyItemList.Count != 0)
		{
			// Each filled slot's grid cell is unselected and the slot emptied before returning to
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
		if(jobUIInfo.jobLevel >= 20)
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
