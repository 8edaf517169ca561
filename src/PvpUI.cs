/*
 * Shows the PVP opponent list: init attaches each slot to a tk2d transform, sets the win and lose
 * labels from server text, and sends a pvp_info request. The reply builds one PlayerInfoLeader for
 * each opponent in info and fills the matching slot, with battle_info giving each opponent's
 * result state keyed by user id. A battle button picks an opponent by index, stores its name and
 * requests that player's PVP data. The first visit, tracked in PlayerPrefs, also opens a tutorial
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvpUI : SYLayer
{
	/// <summary>
	/// Parsed opponent record; builds an SYCharacterInfo from the same dictionary plus its
	/// equipment, so that the model can be initialised from it.
	/// </summary>
	public class PlayerInfoLeader
	{
		public string playerId;
		public string playerName;
		public string charaId;
		public int level;
		public string job;
		public int jobLevel;
		public int element;
		
		public SYCharacterInfo CharacterInfo
		{
			get { return m_CharacterInfo; }
		}

		private SYCharacterInfo m_CharacterInfo;
		
		public PlayerInfoLeader(Dictionary<string, object> _info)
		{
			playerId = SYDefine.convertObjectToString(_info, "userid");
			playerName = SYDefine.convertObjectToString(_info["nickname"]);
			job = SYDefine.convertObjectToString(_info["job"]);
			charaId = SYDefine.convertObjectToString(_info["character_id"]);
			level = SYDefine.convertObjectToInt(_info["level"]);
			jobLevel = SYDefine.convertObjectToInt(_info["job_level"]);
			
			Dictionary<string, object> mountInfo = SYDefine.convertObjectToDictionary(_info, "equipment_mount_info");
			ArrayList equipsInfo = SYDefine.convertObjectToArray(_info, "equipments");
			m_CharacterInfo = new SYCharacterInfo(_info, new SYEquipmentInfo(equipsInfo, mountInfo));
			
			element = GetWeaponElement(equipsInfo);
		}
		
		/// <summary>
		/// Returns the element of the first equipment whose type DefineItem.WeaponType accepts, or
		/// 0 for a null list or when no weapon is found.
		/// </summary>
		public int GetWeaponElement(ArrayList _equipsInfo)
		{
			if (_equipsInfo == null) return 0;
			foreach (object item in _equipsInfo)
			{
				Dictionary<string, object> itemInfo = SYDefine.convertObjectToDictionary(item);
				string id = SYDefine.convertObjectToString(itemInfo, "item_id");
				Dictionary<string, object> equipInfo = SYGameInfoManager.Instance.getInfoByEquipID("equipments_list", id);
				
				string equipType = equipInfo["type"].ToString();
				if (DefineItem.WeaponType(equipType))
				{
					return int.Parse(equipInfo["element"].ToString());
				}
			}
			return 0;
		}
	}

	[System.Serializable]
	public class PlayerInfo
	{
		public UILabel labelName;
		public CharacterInfoUI_Def charaInfo;
		public UIScaleButton button;
		public UISprite spriteButton;
		public UISprite spriteIconText;

		public Transform tran;

		public SYUserScript userScript;

		/// <summary>
		/// _info is the opponent's battle_info value: 0 leaves the battle button enabled, and any
		/// other value disables it and shows a win icon for 1 or a lose icon otherwise, for example
		/// for 2.
		/// </summary>
		public void SetPlayerInfo(PlayerInfoLeader _playerInfo, int _info)
		{
			GameObject spine = SYResourceManager.loadAssetResourcesGameObject("spine_character", "CHARACTER");
			spine.transform.parent = tran;
			spine.transform.localPosition = Vector3.zero;
			spine.transform.localScale = Vector3.one;
			
			userScript = spine.GetComponent<SYUserScript>();
			userScript.initUI(_playerInfo.charaId, _playerInfo.job, _playerInfo.level, _playerInfo.CharacterInfo);

			labelName.text = _playerInfo.playerName;
			charaInfo.labelLevel.text = _playerInfo.level.ToString();
			// N0 formats with group separators and no decimals, such as 12345 as 12,345 under an
			// English culture.
			charaInfo.labelHp.text = userScript.HP.ToString("N0");
			charaInfo.labelAtk.text = userScript.getAttack().ToString("N0");
			charaInfo.labelDef.text = userScript.getDefense().ToString("N0");
			
			charaInfo.spriteElements.spriteName = DefineIcon.GetElementIcon_S((DefineItem.eElement)_playerInfo.element);
			charaInfo.spriteElements.MakePixelPerfect();

			if (_info == 0)
			{
				button.enabled = true;
				spriteButton.spriteName = "button_pvp_on";
				spriteButton.MakePixelPerfect();
				spriteIconText.gameObject.SetActive(false);
			}
			else
			{
				button.enabled = false;
				spriteButton.spriteName = "button_half_off";
				spriteButton.MakePixelPerfect();
				spriteIconText.gameObject.SetActive(true);
				spriteIconText.spriteName = _info == 1 ? "icon_text_win" : "icon_text_lose";
				spriteIconText.MakePixelPerfect();
			}
		}
	}

	
	public UILabel labelWind;
	public UILabel labelLose;

	public List<PlayerInfo> playerInfoList = new List<PlayerInfo>();

	private Dictionary<string, object> battleInfo;

	private List<PlayerInfoLeader> playerInfoLeaderList = new List<PlayerInfoLeader>();
	
	public override void init(Dictionary<string, object> _dic)
	{
		
		SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);
		
		PvpUI_tk2d tk2dObj = ((GameObject)_dic["tk2dObj"]).GetComponent<PvpUI_tk2d>();
		
		for (int i = 0; i < playerInfoList.Count; ++i)
		{
			playerInfoList[i].tran = tk2dObj.tranList[i];
		}
		
		labelWind.text = Define.GetSYServerText(54609);
		labelLose.text = Define.GetSYServerText(54611);

		RequestPvpInfo();

		// GetString returns an empty string when the key is missing, so the tutorial shows only
		// until the key has been saved.
		if (PlayerPrefs.GetString("PvpUIFirst").Length == 0)
		{
			SYPopupManager.Instance.pushPopup(Popup_Index.Tutorial_Ex4);
			PlayerPrefs.SetString("PvpUIFirst", "Y");
		}
	}

	private void RequestPvpInfo()
	{
		WebObject webObj = new WebObject();
		webObj.WebEvent += new WebObject.WebDelegate(resulPvpInfo);
		webObj.setParam("command", "pvp_info");
		WebConnector.Instance.request(webObj);
	}

	private void resulPvpInfo(Dictionary<string, object> result)
	{
		// Any state other than OK is ignored and the slots stay empty.
		int state = int.Parse((string)result["state"]);

		if (state == (int)SYDefine.eRESULT.OK)
		{
			battleInfo = SYDefine.convertObjectToDictionary(result["battle_info"]);
			ArrayList info = SYDefine.convertObjectToArray(result["info"]);

			foreach (object item in info)
			{
				playerInfoLeaderList.Add(new PlayerInfoLeader(SYDefine.convertObjectToDictionary(item)));
			}

			SetEnemyInfo();
		}
	}

	private void SetEnemyInfo()
	{
		for (int i = 0; i < playerInfoLeaderList.Count; ++i)
		{
			string userId = playerInfoLeaderList[i].playerId;
			// Slot i shows leader i, so playerInfoList needs one slot for each opponent, and
			// battle_info must have an entry under every opponent's userid.
			playerInfoList[i].SetPlayerInfo(playerInfoLeaderList[i], int.Parse(battleInfo[userId].ToString()));
		}
	}
	
	/// <summary>
	/// The target name is stored before the request because Pvp_BattleUI reads PVPTargetName when
	/// it sets the enemy label.
	/// </summary>
	private void OnBatlleClick(int _index)
	{
		SYGameDataManager.Instance.PVPTargetName = playerInfoLeaderList[_index].playerName;
		SYGameDataManager.Instance.requestPvpInfo(playerInfoLeaderList[_index].playerId);
	}

	/// <summary>
	/// The four handlers map the battle buttons to opponent indices 0 through 3.
	/// </summary>
	private void OnBattle1Click()
	{
		OnBatlleClick(0);
	}
	
	private void OnBattle2Click()
	{
		OnBatlleClick(1);
	}
	
	private void OnBattle3Click()
	{
		OnBatlleClick(2);
	}
	
	private void OnBattle4Click()
	{
		OnBatlleClick(3);
	}
}
