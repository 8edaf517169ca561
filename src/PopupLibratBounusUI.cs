/*
 * Shows one catalogued equipment item in a popup: its kind, name, stat value, effects, skill,
 * rarity and attack range, plus a row of grade buttons for previewing each grade. init reads the
 * item and an optional caller object from the dictionary, looks up the item's table row, builds
 * the grade buttons, then either fills the details directly or first asks the server for the
 * catalog reward. When the reward reply arrives, Result marks the rewards as received, shows a
 * banner with the total amount for two seconds, notifies the caller object, and then fills the
 * details. Clicking a grade button moves the highlight and redraws the stat, rarity icon and slot
 * for the grade and rarity that button stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The click handlers index libraryBounusInfoList up to 4, and SetAttackRange indexes
/// spriteAtkrangeList up to 6, so the inspector lists must be at least that long.
/// </summary>
public class PopupLibratBounusUI : SYLayer_Popup {

	public EquipSlotUIInfo equipSlot;
	public UILabel		labelTitle;
	public UILabel		labelKind;
	public UILabel		labelEquipName;
	public UISprite		spriteRarity;
	public UILabel		labelStatText;
	public UILabel 		labelStat;
	public UILabel		labelEffect;
	public UILabel		labelSkillContents;
	public GameObject	objArrackRangeBase;
	public GameObject	objArrackRangeInfo;
	public GameObject	objArrackRangeText;
	public GameObject	objLibratBounus;
	public UILabel		labelLiratName;
	public UILabel		labelrewardCount;

	public List<UISprite>	spriteAtkrangeList = new List<UISprite>();
	public List<LibraryBounusInfo>	libraryBounusInfoList = new List<LibraryBounusInfo>();
	/// <summary>
	/// Index of the highlighted grade button. It starts at grade minus one and changes only through
	/// the click handlers.
	/// </summary>
	int buttonIndex;

	/// <summary>
	/// Item being shown, taken from the "equipInfo" entry of the init dictionary. Its rewardDic is
	/// changed in place after a reward reply.
	/// </summary>
	LibraryUIInfo ibraryUIInfo;

	/// <summary>
	/// Row for the item from "equipments_list", read for equip_level, level_max, effect and skill.
	/// </summary>
	Dictionary<string, object>	equipInfo;
	/// <summary>
	/// Optional receiver of OnLibrayReward. It stays null when init gets no "gameObject" entry.
	/// </summary>
	GameObject					_targetObj = null;

	#region EquipInfo

	/// <summary>
	/// One grade button with its slot preview and selection marker. Grade and rarity are stored
	/// only when the button is opened, and the click handlers read them back to redraw.
	/// </summary>
	[Serializable]
	public class LibraryBounusInfo
	{
		public UIScaleButton button;
		public GameObject spriteNoneIcon;
		public GameObject spriteIconNoinfo;
		public EquipSlotUIInfo equipSlot;
		public GameObject spriteSelect;

		private int grade;
		private int rarity;

		public int getRarity{
			get{ return rarity; }
		}

		public int getGrade{
			get{ return grade; }
		}

		/// <summary>
		/// An open button is enabled, shows the item at the given grade and rarity, and remembers
		/// both. A closed button is disabled, shows an empty slot, and leaves grade and rarity
		/// unchanged (0 on a fresh instance).
		/// </summary>
		public void init(int _element, int _rarity, string _type, string _id, int _grade, bool _open)
		{
			spriteNoneIcon.gameObject.SetActive (false);
			spriteSelect.gameObject.SetActive (false);

			if (_open) {

				button.enabled = true;

				equipSlot.SetEquipItem (_element, _rarity, _type, _id, _grade, true);
				grade = _grade;
				rarity = _rarity;
			} else {

				button.enabled = false;
				equipSlot.SetEquipItem ((EquipUIInfo)null, true);
			}

		}

		/// <summary>
		/// Clears a button beyond the item's maxGrade: it is disabled, has no marker and shows an
		/// empty slot.
		/// </summary>
		public void init()
		{
			button.enabled = false;
			spriteIconNoinfo.gameObject.SetActive (false);
			spriteSelect.gameObject.SetActive (false);
			equipSlot.SetEquipItem ((EquipUIInfo)null, true);
		}
	}
	#endregion

	static Dictionary<string, int> pp;

	/// <summary>
	/// The "equipInfo" and "reward" keys are required, and the casts throw if either is missing or
	/// has the wrong type. The banner is hidden here so it appears only after a successful reward
	/// reply.
	/// </summary>
	public override void init(Dictionary<string, object> _dic)
	{
		ibraryUIInfo = (LibraryUIInfo)_dic ["equipInfo"];
		bool	isReward = (bool)_dic ["reward"];

		if (_dic.ContainsKey ("gameObject")) {
			_targetObj = (GameObject)_dic ["gameObject"];
		}

		objLibratBounus.gameObject.SetActive (false);

		equipInfo = SYGameInfoManager.Instance.getInfoByEquipID ("equipments_list", ibraryUIInfo.itemId);

		initButton ();

		if (isReward == true) {
			Request ();
		} else {
			SetMainEquipInfo ();
		}

		// The base popup init runs only after the content has been set up.
		base.init ();
	}

	void initButton()
	{
		int	_rarity = ibraryUIInfo.rarity;

		//grade에 맞는 버튼
		buttonIndex = ibraryUIInfo.grade - 1;

		for (int i = 0; i < libraryBounusInfoList.Count; i++) {
			//maxgrade에 맞는 버튼
			if (ibraryUIInfo.maxGrade > i) {
				// Each further grade steps one entry along DefineItem.RarityList from the item's
				// base rarity. For example, with maxGrade 3, grade 2 and five buttons: buttons 0
				// and 1 are open, button 2 gets the rarity two steps up but is locked, and buttons
				// 3 and 4 are cleared.
				int rarityIndex = DefineItem.GetNowRarityIndex (_rarity) + i;
				int rarity = DefineItem.RarityList [rarityIndex];

				//갯수에 맞는 버튼
				libraryBounusInfoList[i].init (ibraryUIInfo.element, rarity, ibraryUIInfo.itemType, ibraryUIInfo.itemId, i + 1, (i + 1 <= ibraryUIInfo.grade) ? true : false);
			} else {
				libraryBounusInfoList[i].init ();
			}
		}

		// Requires grade to be between 1 and the list count; otherwise the index is out of range.
		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (true);
	}

	/// <summary>
	/// Sends, as a JSON array in "catalog_idx", only the rewardDic keys whose value is 0. The reply
	/// is handled by Result.
	/// </summary>
	void Request()
	{
		WebObject web = new WebObject ();

		web.WebEvent += new WebObject.WebDelegate (Result);
		web.setParam ("command", "catalog_reward_get");

		JSONObject	_idx = new JSONObject ();

		foreach (var item in ibraryUIInfo.rewardDic) {

			if (item.Value == 0)
			{
				_idx.Add (item.Key.ToString ());
			}
		}

		web.setParam ("catalog_idx", _idx.print ());

		WebConnector.Instance.request (web);
	}

	void Result(Dictionary<string, object> _result)
	{
		// Whatever the state, the caller object is notified and the details are filled; only the
		// reward banner depends on OK.
		int _state = int.Parse ((string)_result ["state"]);

		if (_state == (int)SYDefine.eRESULT.OK) {

			ArrayList aList = SYDefine.convertObjectToArray (_result, "mailbox");

			int	rewardCount = 0;

			foreach (var item in aList) {

				Dictionary<string, object>	_arrayitem = (Dictionary<string, object>)item;

				// The keys are copied into a list first because assigning to a Dictionary while
				// enumerating it throws InvalidOperationException. For each mailbox entry, every
				// key is set to 1; an empty mailbox leaves rewardDic unchanged and shows "x0".
				List<int>	keyList = new List<int> ();

				foreach (var item2 in ibraryUIInfo.rewardDic) {

					keyList.Add (item2.Key);
				}

				for (int i = 0; i < keyList.Count; i++) {

					ibraryUIInfo.rewardDic[keyList[i]] = 1;
				}

				// For example, two entries with amounts 3 and 5 give the label "x8".
				rewardCount += int.Parse (_arrayitem ["amount"].ToString ());
			}

			objLibratBounus.gameObject.SetActive (true);

			labelLiratName.text = ibraryUIInfo.itemName;
			labelrewardCount.text = "x" + rewardCount.ToString ();

			StartCoroutine (LibrartBounus ());
		}

		if (_targetObj != null) {
			_targetObj.SendMessage ("OnLibrayReward", ibraryUIInfo, SendMessageOptions.DontRequireReceiver);
		}

		SetMainEquipInfo ();
	}

	/// <summary>
	/// Hides the reward banner two seconds after Result shows it.
	/// </summary>
	IEnumerator LibrartBounus()
	{
		yield return new WaitForSeconds (2f);

		objLibratBounus.gameObject.SetActive (false);
	}

	void SetMainEquipInfo()
	{
		labelKind.text = DefineItem.GetEquipTypeText (ibraryUIInfo.itemType);
		labelEquipName.text = ibraryUIInfo.itemName;
		labelTitle.text = Define.GetSYServerText (2628, equipInfo ["equip_level"].ToString ());
		// All three attack-range objects are reset first, so only the weapon branch, through
		// SetAttackRange, can show them again. A type that matches no branch keeps the stat labels
		// as they were.
		objArrackRangeBase.gameObject.SetActive (false);
		objArrackRangeInfo.gameObject.SetActive(false);
		objArrackRangeText.gameObject.SetActive(false);

		//아이템의 타입이 방어구인지 무기인지 구분해서 텍스트 표시
		if (ibraryUIInfo.itemType.Equals("ACCESSORY"))
		{
			labelStatText.gameObject.SetActive (false);
			labelStat.gameObject.SetActive (false);
		}
		else if(ibraryUIInfo.itemType.Equals("ARMOR"))
		{
			labelStatText.gameObject.SetActive(true);
			labelStatText.text = Define.GetSYServerText(2631);
			labelStat.gameObject.SetActive(true);
		}
		else if (ibraryUIInfo.itemType.Equals ("HELMET")) {
			labelStatText.gameObject.SetActive(true);
			labelStatText.text = Define.GetSYServerText(2631);
			labelStat.gameObject.SetActive(true);
		}
		else if (ibraryUIInfo.itemType.Equals ("SHIELD")) {
			labelStatText.gameObject.SetActive(true);
			labelStatText.text = Define.GetSYServerText(2631);
			labelStat.gameObject.SetActive(true);
		}
		else if (DefineItem.WeaponType (ibraryUIInfo.itemType))
		{
			labelStatText.gameObject.SetActive(true);
			labelStatText.text = Define.GetSYServerText(2630);
			labelStat.gameObject.SetActive(true);
			SetAttackRange (ibraryUIInfo.itemType);
		}

		SetEquipEffect ();
		SetEquipSkill ();
		// The first draw uses the item's own grade and nowRarity; the buttons redraw later with
		// their stored values.
		SetEquipInfo (ibraryUIInfo.grade, ibraryUIInfo.nowRarity);
	}

	/// <summary>
	/// Shared by the first draw and the grade buttons, so the stat, rarity icon and slot always
	/// change together.
	/// </summary>
	void SetEquipInfo(int _grade, int _rarity)
	{
		SetEquipValue (_grade);

		spriteRarity.spriteName = DefineIcon.GetRarityIcon((DefineItem.eRarity)_rarity);
		spriteRarity.MakePixelPerfect ();

		equipSlot.SetEquipItem (ibraryUIInfo.element, _rarity, ibraryUIInfo.itemType, ibraryUIInfo.itemId, _grade, false);
	}

	void SetEquipValue(int _grade)
	{
		Dictionary<string, object>	itemdata = new Dictionary<string, object>();
		Dictionary<string, object>	itemlevel = (Dictionary<string, object>)equipInfo ["level_max"];

		itemdata.Add("item_id", ibraryUIInfo.itemId);
		itemdata.Add("grade", _grade);

		// level_max is keyed by grade minus one as a string; for example, grade 3 reads key "2". A
		// missing key falls back to level 1.
		itemdata.Add("level", itemlevel.ContainsKey ((_grade - 1).ToString())?itemlevel[(_grade - 1).ToString()]:1);

		labelStat.text = SYGameDataManager.Instance.getEquipmentItemValue(itemdata).ToString ("N0");
	}

	void SetEquipEffect()
	{
		Dictionary<string, object>	resultDic = SYDefine.convertObjectToDictionary (equipInfo, "effect");

		if (resultDic != null) {
			// Each entry of the effect table is shown on its own line.
			string effectText = "";
			foreach (var item in resultDic) {
				// A newline is added only between entries, so a single effect has no line break.
				effectText += (effectText.Length > 0 ? "\n" : "") + DefineItem.GetEquipEffectText (item.Key, int.Parse (item.Value.ToString ()));
			}
			labelEffect.text = effectText;
		} else {
			labelEffect.gameObject.SetActive (false);
		}
	}

	void SetEquipSkill()
	{
		// A skill id of "0" means there is no skill, and the label is hidden.
		string	skillID = equipInfo ["skill"].ToString ();

		if (skillID.Equals ("0") == false)
		{
			Dictionary<string, object> _dic = SYGameInfoManager.Instance.getInfoByEquipSkillID ("weapon_skill_list", skillID);

			labelSkillContents.text = _dic ["skill_name"].ToString () + " : " + _dic ["description"].ToString ();
		}
		else
		{
			labelSkillContents.gameObject.SetActive (false);
		}
	}

	void SetAttackRange(string _type)
	{
		objArrackRangeBase.gameObject.SetActive(true);
		// Every range sprite is hidden first so cells from an earlier state do not remain. Each
		// case then shows the indices named in its comment.
		for (int i = 0; i < spriteAtkrangeList.Count; i++) {

			spriteAtkrangeList[i].gameObject.SetActive (false);
		}

		switch (_type)
		{
		case "1SWORD":			//3, 4
			objArrackRangeInfo.gameObject.SetActive(true);
			objArrackRangeText.gameObject.SetActive(false);
			spriteAtkrangeList [3].gameObject.SetActive (true);
			spriteAtkrangeList [4].gameObject.SetActive (true);
			break;

		case "DAGGER":			//3
			objArrackRangeInfo.gameObject.SetActive(true);
			objArrackRangeText.gameObject.SetActive(false);
			spriteAtkrangeList [3].gameObject.SetActive (true);
			break;

		case "STAFF":			//3
			objArrackRangeInfo.gameObject.SetActive(true);
			objArrackRangeText.gameObject.SetActive(false);
			spriteAtkrangeList [3].gameObject.SetActive (true);
			break;

		case "2SWORD":			//0, 3, 6
			objArrackRangeInfo.gameObject.SetActive(true);
			objArrackRangeText.gameObject.SetActive(false);
			spriteAtkrangeList [0].gameObject.SetActive (true);
			spriteAtkrangeList [3].gameObject.SetActive (true);
			spriteAtkrangeList [6].gameObject.SetActive (true);
			break;

		case "SPEAR":			//3, 4, 5
			objArrackRangeInfo.gameObject.SetActive(true);
			objArrackRangeText.gameObject.SetActive(false);
			spriteAtkrangeList [3].gameObject.SetActive (true);
			spriteAtkrangeList [4].gameObject.SetActive (true);
			spriteAtkrangeList [5].gameObject.SetActive (true);
			break;

		case "AXE":			//0, 3, 4, 6
			objArrackRangeInfo.gameObject.SetActive(true);
			objArrackRangeText.gameObject.SetActive(false);
			spriteAtkrangeList [0].gameObject.SetActive (true);
			spriteAtkrangeList [3].gameObject.SetActive (true);
			spriteAtkrangeList [6].gameObject.SetActive (true);
			spriteAtkrangeList [4].gameObject.SetActive (true);
			break;

		// A bow shows the text object instead of the range grid. A weapon type with no case keeps
		// the base shown with no cells and with the info and text hidden.
		case "BOW":
			objArrackRangeBase.gameObject.SetActive(false);
			objArrackRangeInfo.gameObject.SetActive(false);
			objArrackRangeText.gameObject.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Looks up the row by weapon_id and interpolates linearly from min to max over level_max["1"]
	/// levels. Because level is fixed at 1, the result is min whenever maxlevel is above 1; for
	/// example, min 10, max 50 and maxlevel 5 give 10 + 40 / 4 × 0 = 10. A maxlevel of 1 or less
	/// returns 0 before dividing.
	/// </summary>
	float GetEquipValue(string _equipId)
	{
		Dictionary<string,object>	_dic = (Dictionary<string, object>)SYGameInfoManager.Instance.getInfoByAnyKey ("equipments_list", _equipId, "weapon_id");

		Dictionary<string, object>	level_max = (Dictionary<string, object>)_dic ["level_max"];
		Dictionary<string, object>	values = (Dictionary<string, object>)_dic ["values"];

		float	min = float.Parse (values["min"].ToString());
		float	max = float.Parse (values["max"].ToString());

		float	maxlevel = float.Parse (level_max["1"].ToString());
		float	level = 1;

		if (maxlevel <= 1) {

			return 0;
		}
		return min + (max - min) / (maxlevel - 1) * (level - 1);
	}

	/// <summary>
	/// A click on the button that is already highlighted does nothing. Otherwise the old marker is
	/// hidden, the view is redrawn from the new button's stored grade and rarity, and the new
	/// marker is shown.
	/// </summary>
	void OnEquipInfo1Click()
	{
		if (buttonIndex == 0) {
			return;
		}

		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (false);

		buttonIndex = 0;

		SetEquipInfo (libraryBounusInfoList [buttonIndex].getGrade, libraryBounusInfoList [buttonIndex].getRarity);

		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (true);
	}

	/// <summary>
	/// Same steps for button index 1.
	/// </summary>
	void OnEquipInfo2Click()
	{
		if (buttonIndex == 1) {
			return;
		}

		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (false);

		buttonIndex = 1;

		SetEquipInfo (libraryBounusInfoList [buttonIndex].getGrade, libraryBounusInfoList [buttonIndex].getRarity);

		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (true);
	}

	/// <summary>
	/// Same steps for button index 2.
	/// </summary>
	void OnEquipInfo3Click()
	{
		if (buttonIndex == 2) {
			return;
		}

		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (false);

		buttonIndex = 2;

		SetEquipInfo (libraryBounusInfoList [buttonIndex].getGrade, libraryBounusInfoList [buttonIndex].getRarity);

		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (true);
	}

	/// <summary>
	/// Same steps for button index 3.
	/// </summary>
	void OnEquipInfo4Click()
	{
		if (buttonIndex == 3) {
			return;
		}

		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (false);

		buttonIndex = 3;

		SetEquipInfo (libraryBounusInfoList [buttonIndex].getGrade, libraryBounusInfoList [buttonIndex].getRarity);

		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (true);
	}

	/// <summary>
	/// Same steps for button index 4, the highest index any handler uses.
	/// </summary>
	void OnEquipInfo5Click()
	{
		if (buttonIndex == 4) {
			return;
		}

		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (false);

		buttonIndex = 4;

		SetEquipInfo (libraryBounusInfoList [buttonIndex].getGrade, libraryBounusInfoList [buttonIndex].getRarity);

		libraryBounusInfoList [buttonIndex].spriteSelect.gameObject.SetActive (true);
	}
}
