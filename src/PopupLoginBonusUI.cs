/*
 * Shows this month's login bonus calendar and stamps the days already reached. init keeps only the
 * login_bonus_list entries whose "month" matches the current year and month, and fills one
 * DayUIInfo slot per entry in list order. It then stamps earlier days at once and animates today's
 * stamp. DayUIInfo picks an equipment or an item/currency display by reward type and records the
 * display name used in the speech text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupLoginBonusUI : SYLayer_Popup
{
	//보상 타이틀
	public UILabel labelTitle;
	//출석 멘트
	public UILabel labelSpeech;

	//출석날
	int day;
	//UI
	[System.Serializable]
	public class DayUIInfo
	{
		public UILabel labelDay;
		public GameObject equipSlot;
		public GameObject itemSlot;
		public UISprite spriteLine;
		public UISprite spriteBg;
		public UISprite spriteGrade;
		public UISprite spriteElement;
		public UITexture textureEquipIcon;
		public UITexture spriteItemIcon;
		public UILabel labelCount;
		public UISprite spriteStamp;
		/// <summary>
		/// Set only by the branches that fill a reward; a type with no branch leaves it as it was.
		/// </summary>
		string itemName;

		public string getItemName { get { return itemName; } }

		/// <summary>
		/// Types are matched exactly: WEAPON uses the equipment slot and the other four use the
		/// item slot. Any other type leaves both slots as they were, with the stamp hidden.
		/// </summary>
		public void SetDayUIInfo(LoginBounsInfo _loginBounsInfo, int day)
		{
			spriteStamp.gameObject.SetActive (false);

			if (_loginBounsInfo.type.Equals ("WEAPON")) 
			{
				equipSlot.SetActive(true);
				itemSlot.SetActive(false);
				SetEquip(_loginBounsInfo.rewardId);
			}
			else if (_loginBounsInfo.type.Equals ("ITEM")) 
			{
				equipSlot.SetActive(false);
				itemSlot.SetActive(true);
				SetItem(_loginBounsInfo.rewardId, _loginBounsInfo.rewardValue);
			}
			//돈
			else if (_loginBounsInfo.type.Equals ("GOLD"))
			{
				equipSlot.SetActive(false);
				itemSlot.SetActive(true);
				SetMoney("icon_G", _loginBounsInfo.rewardValue);
				// A reward value of 500 gives the currency name followed by " x500".
				itemName = Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_090) + " x" + _loginBounsInfo.rewardValue;
			}
			else if (_loginBounsInfo.type.Equals ("POINT"))
			{
				equipSlot.SetActive(false);
				itemSlot.SetActive(true);
				SetMoney("icon_MS", _loginBounsInfo.rewardValue);
				itemName = Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_091) + " x" + _loginBounsInfo.rewardValue;
			}
			else if (_loginBounsInfo.type.Equals ("CASH"))
			{
				equipSlot.SetActive(false);
				itemSlot.SetActive(true);
				SetMoney("icon_D", _loginBounsInfo.rewardValue);
				itemName = Define.GetSYServerText(SYServerTextID.STR_DLG_PRODUCT_089) + " x" + _loginBounsInfo.rewardValue;
			}
		}

		void SetMoney( string _sptieName, int _count)
		{
			spriteItemIcon.mainTexture = DefineIcon.GetECTIconName(_sptieName);
			// Currency icons are forced to 64x64 and shown without the rarity frame or background.
			spriteItemIcon.SetDimensions(64, 64);
			labelCount.text = _count.ToString();
			spriteLine.gameObject.SetActive (false);
			spriteBg.gameObject.SetActive (false);
		}

		void SetItem(string _itemId, int _count)
		{
			Dictionary<string, object> dicItemInfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", _itemId);
			itemName = SYDefine.convertObjectToString(dicItemInfo, "name") + " x" + _count;
			DefineItem.eRarity rarity = (DefineItem.eRarity)SYDefine.convertObjectToInt(dicItemInfo, "rarity");
		
			spriteItemIcon.mainTexture = DefineIcon.GetItemIconName_x80(_itemId);
			spriteBg.spriteName = DefineItem.GetSlotItemBGName(rarity, true);
			spriteBg.MakePixelPerfect();
			spriteLine.spriteName = DefineItem.GetSlotItemFrameName(rarity);
			spriteLine.MakePixelPerfect();
			// The format adds thousands separators, so 12000 shows as 12,000 and 0 shows as 0.
			labelCount.text =  _count.ToString("###,##0");

		}

		void SetEquip(string _equipId)
		{
			Dictionary<string, object> dicItemInfo = SYGameInfoManager.Instance.getInfoByEquipID("equipments_list", _equipId);

			// The "element" value is read into elementValue and cast to the element enum.
			int elementValue = SYDefine.convertObjectToInt(dicItemInfo, "element");
			DefineItem.eElement element = (DefineItem.eElement)elementValue;
			DefineItem.eRarity rarity = (DefineItem.eRarity)SYDefine.convertObjectToInt(dicItemInfo, "rarity");
				itemName = SYDefine.convertObjectToString(dicItemInfo, "name");
		
			string type = SYDefine.convertObjectToString(dicItemInfo, "type");

			// Weapons get an element-based background and a visible element icon. Other equipment
			// uses the item frame and background and hides the element icon.
			if(DefineItem.WeaponType(type) == true){
				spriteElement.gameObject.SetActive (true );
				spriteLine.spriteName = DefineItem.GetSlotEquipFrameName(rarity);
				spriteBg.spriteName = DefineItem.GetSlotEquipBGName(element , rarity , true);
			} else {
				spriteElement.gameObject.SetActive (false );
				spriteLine.spriteName = DefineItem.GetSlotItemFrameName(rarity);
				spriteBg.spriteName = DefineItem.GetSlotItemBGName(rarity , true);
			}
			spriteBg.MakePixelPerfect();
			spriteLine.MakePixelPerfect();
			spriteGrade.spriteName = DefineIcon.GetRarityIcon(rarity);
			spriteGrade.MakePixelPerfect();
			spriteElement.spriteName = DefineIcon.GetElementIcon_S(element);
			spriteElement.SetDimensions(24,24);
			textureEquipIcon.mainTexture = DefineIcon.GetEquipIconName_x80(type, _equipId, 1);
			// The icon gets the unlit transparent shader and a fixed 80x80 size whatever the
			// source image is.
			textureEquipIcon.shader = Shader.Find("Unlit/Transparent Colored");
			textureEquipIcon.SetDimensions(80,80);
		}

		public void SetStamp()
		{			
			spriteStamp.gameObject.SetActive (true);
		}
	}
	public List<DayUIInfo> dayUIInfoList = new List<DayUIInfo>();

	//출석 정보
	public class LoginBounsInfo
	{
		public string month;
		public int day;
		public string type;
		public string rewardId;
		public int rewardValue;

		public LoginBounsInfo(Dictionary<string, object> _info)
		{
			month = SYDefine.convertObjectToString(_info, "month");
			day = SYDefine.convertObjectToInt(_info, "day");
			type = SYDefine.convertObjectToString(_info, "reward_type");
			rewardId = SYDefine.convertObjectToString(_info, "reward_id");
			rewardValue = SYDefine.convertObjectToInt(_info, "reward_value");
		}
	}

	List<LoginBounsInfo> loginBounsList = new List<LoginBounsInfo>();

	//최초 Init
	public override void init ( Dictionary<string, object> _dic )
	{
		// day is the 1-based login day; SetStamp receives day-1 as the index of today's slot.
		day = SYDefine.convertObjectToInt (_dic, "day");
		ArrayList info = (ArrayList)SYGameInfoManager.Instance.getData("login_bonus_list");
		
		DateTime now = DateTime.Now;
		labelTitle.text = Define.GetSYServerText(50202, now.Month.ToString());

		foreach(var item in info)
		{
			Dictionary<string, object> dicItem = SYDefine.convertObjectToDictionary(item);
			// The first four characters are compared with the current year, and the rest is parsed
			// as a month number, so a leading zero in the month does not matter.
			string year = SYDefine.convertObjectToString(dicItem, "month").Substring(0,4);
			string month = SYDefine.convertObjectToString(dicItem, "month").Substring(4);
			
			int monthTemp = int.Parse(month);

			if(year.Equals(now.Year.ToString()) && monthTemp == now.Month)
			{
				loginBounsList.Add(new LoginBounsInfo(dicItem));
			}
		}

		// Entries fill slots in data order, so dayUIInfoList needs at least as many slots as there
		// are matching entries.
		for (int i = 0; i < loginBounsList.Count; i++)
		{
			dayUIInfoList[i].SetDayUIInfo(loginBounsList[i], now.Day );
		}

		SetStamp (day-1);
			
		base.init ();
		
		SYEffectManager.Instance.TopEffectSetActive (false);
	}
	
	//초기화
	public override void initUI ()
	{

	}

	/// <summary>
	/// _count is both the number of earlier slots stamped at once and the index of today's slot.
	/// For example, day 3 passes 2: slots 0 and 1 are stamped, and slot 2 is animated and supplies
	/// the item name for the speech text.
	/// </summary>
	void SetStamp (int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			dayUIInfoList [i].SetStamp();
		}

		labelSpeech.text = Define.GetSYServerText (50235, dayUIInfoList[_count].getItemName) ;
		StartCoroutine(ActionStamp(dayUIInfoList[_count].spriteStamp.transform));
	}
	
	/// <summary>
	/// The stamp starts at 1.5x scale. Define_Action.Scale.Action then drives it between 1.5x and
	/// normal size over 0.4 s, then twice between normal and 1.05x over 0.2 s each. Each loop ends
	/// on the first frame past its duration.
	/// </summary>
	IEnumerator ActionStamp(Transform _tran)
	{
		_tran.gameObject.SetActive (true);
		float startTime = Time.time;
		float endTime = 0.4f;
		Vector3 scale = new Vector3 (1.5f,1.5f,1f);
		_tran.localScale = scale;
		
		while (true) {
			float time = Time.time - startTime;
			
			Define_Action.Scale.Action (_tran, time , endTime , Vector3.one, scale);
			
			if(time > endTime)
				break;
			
			yield return null;
		}

		endTime = 0.2f;
		startTime = Time.time;
		scale = new Vector3 (1.05f,1.05f,1F);
		while (true) {
			float time = Time.time - startTime;
			
			Define_Action.Scale.Action (_tran, time , endTime , scale , Vector3.one);
			
			if(time > endTime)
				break;
			
			yield return null;
		}

		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;
			
			Define_Action.Scale.Action (_tran, time , endTime , Vector3.one , scale);
			
			if(time > endTime)
				break;
			
			yield return null;
		}
		
	}
	void OnClick ()
	{
		base.OnCancelClick ();
	}
}
