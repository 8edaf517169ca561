/*
 * Confirms entry into a dungeon: init reads the area, dungeon, type, ids and names from the passed
 * dictionary, shows each positioned character as a model under a tk2d slot transform with an info
 * card, and fills the consumable item slots. OK fades spriteblack, then records the admission and
 * loads the mission; the button flag blocks Cancel and a second OK once the fade has begun.
 * OnReSetItem clears and redraws the item slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionEnterCheckUI : SYLayer
{
	public UILabel labelname;
	public UISprite spriteblack;

	private MissionEnterCheckUI_tk2d tk2dObj;

	private int area;
	private int dungeon;
	private int type;
	private string dungeonId;

	private bool button = false;
	
	[System.Serializable]
	public class ConsumeItemInfo
	{
		public UISprite spriteIcon;
		public UISprite spriteLine;
		public UISprite spriteBg;
		public UILabel labelItemCount;

		private int itemMaxCount = 9;

		public void init()
		{
			spriteIcon.gameObject.SetActive(false);
			spriteLine.gameObject.SetActive(false);
			labelItemCount.gameObject.SetActive(false);
			spriteBg.gameObject.SetActive(false);
		}

		public void SetItem(string _id, int _count, int _rarity)
		{
			itemMaxCount = 9;
			spriteIcon.gameObject.SetActive(true);
			spriteLine.gameObject.SetActive(true);
			labelItemCount.gameObject.SetActive(true);
			spriteBg.gameObject.SetActive(true);

			spriteIcon.spriteName = _id;
			spriteIcon.MakePixelPerfect();

			spriteBg.spriteName = DefineItem.GetSlotItemBGName((DefineItem.eRarity)_rarity, true);
			spriteBg.MakePixelPerfect();
			
			spriteLine.spriteName = DefineItem.GetSlotItemFrameName((DefineItem.eRarity)_rarity);
			spriteLine.MakePixelPerfect();
			
			// The display is capped at itemMaxCount: a count of 12 shows "9 / 9", and a count of 3
			// shows "3 / 9".
			labelItemCount.text = (_count > itemMaxCount ? itemMaxCount : _count) + " / " + itemMaxCount;
		}
	}

	public List<ItemCharacterInfo> characterInfoList = new List<ItemCharacterInfo>();
	public List<InvenUI_ConsumeItem> consumeItemInfoList = new List<InvenUI_ConsumeItem>();

	public override void init(Dictionary<string, object> _dic)
	{
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);

		// _dic must hold a GameObject under "tk2dObj" that carries MissionEnterCheckUI_tk2d; its
		// tranList supplies the parent transform for each character model.
		tk2dObj = ((GameObject)_dic["tk2dObj"]).GetComponent<MissionEnterCheckUI_tk2d>();

		for (int i = 0; i < consumeItemInfoList.Count; ++i)
		{
			consumeItemInfoList[i].init(gameObject, 1);
		}

		// These values are parsed from their string form, so each key must be present and hold
		// integer text; dungeonId is kept for SetAdmissionDungeon.
		area = int.Parse(_dic["area_no"].ToString());
		dungeon = int.Parse(_dic["dungeon_no"].ToString());
		type = int.Parse(_dic["type"].ToString());

		string name = _dic["name"].ToString();
		string dungeonName = _dic["dungeon_name"].ToString();

		dungeonId = _dic["dungeonId"].ToString();

		// All cards start hidden; SetLoadChara re-enables one card for each placed character.
		for (int i = 0; i < characterInfoList.Count; ++i)
		{
			characterInfoList[i].gameObject.SetActive(false);
		}

		labelname.text = name + " - " + dungeonName;
	
		SetLoadChara();
		SetConsumeItemInfoList();

		// Clears the lock set by OnOkClick.
		button = false;
	}

	public void OnReSetItem()
	{
		for (int i = 0; i < consumeItemInfoList.Count; ++i)
		{
			consumeItemInfoList[i].init(gameObject, 1);
		}

		SetConsumeItemInfoList();
	}

	private void SetConsumeItemInfoList()
	{
		// Null and empty ids are skipped, and each remaining id fills the next slot in order, so
		// there must be at least as many slots as non-empty mounted ids.
		int idx = 0;
		ArrayList itemMountList = SYGameDataManager.Instance.getItemMountList();
		foreach (object item in itemMountList)
		{
			if (item != null)
			{
				string id = item.ToString();
				if (id.Length != 0)
				{
					int count = SYGameDataManager.Instance.getItemCount(id);
					
					Dictionary<string, object> itemInfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", id);
					int rarity = SYDefine.convertObjectToInt(itemInfo, "rarity");
					consumeItemInfoList[idx++].SetItem(id, count, rarity);
				}
			}
		}
	}
	
	/// <summary>
	/// Passes this layer to the add-mount-item popup under "objSend".
	/// </summary>
	private void OnConsumeItemClick(GameObject _objet)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("objSend", gameObject);
		SYPopupManager.Instance.pushPopup(Popup_Index.PopupAddMountItemUI, param);
	}

	public void SetLoadChara()
	{
		// idx counts only placed characters, so models and cards fill the slots in character-list
		// order with no gaps; tranList and characterInfoList need one slot for each placed
		// character.
		int idx = 0;
		ArrayList arrayList = SYGameDataManager.Instance.CharacterInfo.getCharacterList();
		foreach (object item in arrayList)
		{
			Dictionary<string, object> dic = ((Dictionary<string, object>)item);
			string characterId = dic["character_id"].ToString();

			int characterPosition = SYGameDataManager.Instance.CharacterInfo.getCharacterPosition(characterId);

			// Characters whose position is -1 are left out.
			if (characterPosition == -1)
			{
				continue;
			}
			else
			{
				Dictionary<string, object> characterInfo = SYGameDataManager.Instance.CharacterInfo.getCharacterData(characterId);
				CharacterUIInfo charaInfo = new CharacterUIInfo(characterInfo);
				
				GameObject spine = SYResourceManager.loadAssetResourcesGameObject("spine_character", "CHARACTER");
				spine.transform.parent = tk2dObj.tranList[idx];
				spine.transform.localPosition = Vector3.zero;
				spine.transform.localScale = Vector3.one;
				
				SYUserScript charaScript = spine.GetComponent<SYUserScript>();
				charaScript.initUI(charaInfo.id, charaInfo.jobId, charaInfo.level, SYGameDataManager.Instance.CharacterInfo);

				characterInfoList[idx].gameObject.SetActive(true);
				characterInfoList[idx].SetCharacterInfo(charaInfo, charaScript);

				idx++;
			}
		}
	}

	private void OnCancelClick()
	{
		// Once OK has started the fade, Cancel is ignored.
		if (button) { return; }

		SYSceneManager.Instance.popLayer();
	}

	public void OnOkClick()
	{
		if (button) { return; }

		button = true;

		StartCoroutine(EffectStart());
	}

	private IEnumerator EffectStart()
	{
		spriteblack.gameObject.SetActive(true);
		float startTime = Time.time;
		float endTime = 0.5f;
		while (true)
		{
			float toTime = Time.time - startTime;
			// Drives spriteblack's alpha with the values 1.0 and 0.0 over endTime (0.5 seconds),
			// yielding one frame per step until ActionA returns false; only then is the mission
			// loaded.
			if (!Define_Action.ColorAction.ActionA(spriteblack, toTime, endTime, 1.0f, 0.0f)) break;
			yield return null;
		}

		SYGameDataManager.Instance.SetAdmissionDungeon(type, dungeonId);
		SYGameDataManager.Instance.loadMission(type, area, dungeon);
		// Only type 1 updates the recent mission, using the area number.
		if (type == 1)
			SYGameDataManager.Instance.SetRecentMission(area);
	}
}
