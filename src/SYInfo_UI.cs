/*
 * Turns dictionary records (parsed server or master data) into typed objects for UI screens, and
 * holds NGUI widget groups that display them. Most constructors parse values with int.Parse or
 * float.Parse, then fill the rest by looking up master tables through SYGameInfoManager.Instance
 * and player state through SYGameDataManager.Instance, so both singletons must be loaded before
 * any of these objects is built. The slot classes wrap a shared ItemUIInfo or EquipUIInfo with
 * selection and mount flags. SlotAction runs a two-phase frame animation: StartAction once, then
 * UpdateAction every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 武器装備スキル表示情報クラス
/// </summary>
public class EquipSkillUIInfo
{
	/// <summary>
	/// 情報取得コンストラクタ
	/// </summary>
	/// <param name="_info">武器スキル情報</param>
	public EquipSkillUIInfo (Dictionary<string, object> _info)
	{
		// Only index and skill_id come from _info; every other field comes from the
		// weapon_skill_list master record keyed by skill_id. A missing key throws
		// KeyNotFoundException, and non-numeric text throws FormatException.
		index = int.Parse (_info ["index"].ToString ()); // 表示順用
		skillId = _info ["skill_id"].ToString ();
		Dictionary<string ,object> equipSkilldic = SYGameInfoManager.Instance.getInfoByEquipSkillID ("weapon_skill_list", skillId);
		skillName = equipSkilldic ["name"].ToString ();
		type = equipSkilldic ["type"].ToString ();
		value = float.Parse (equipSkilldic ["value"].ToString ());
		// Ten activation probabilities, one per skill level from 1 to 10. EquipUIInfo reads the
		// same table with a built key, so skill level 3 maps to "lv3_prob".
		lv1_prob = float.Parse (equipSkilldic ["lv1_prob"].ToString ());
		lv2_prob = float.Parse (equipSkilldic ["lv2_prob"].ToString ());
		lv3_prob = float.Parse (equipSkilldic ["lv3_prob"].ToString ());
		lv4_prob = float.Parse (equipSkilldic ["lv4_prob"].ToString ());
		lv5_prob = float.Parse (equipSkilldic ["lv5_prob"].ToString ());
		lv6_prob = float.Parse (equipSkilldic ["lv6_prob"].ToString ());
		lv7_prob = float.Parse (equipSkilldic ["lv7_prob"].ToString ());
		lv8_prob = float.Parse (equipSkilldic ["lv8_prob"].ToString ());
		lv9_prob = float.Parse (equipSkilldic ["lv9_prob"].ToString ());
		lv10_prob = float.Parse (equipSkilldic ["lv10_prob"].ToString ());
		description = equipSkilldic ["description"].ToString ();
	}
	public int index = 0;						// 表示用オーダー
	public string skillId = null;			// スキルのID
	public string skillName = null;		// スキルの名称
	public string type = null;				// スキルのタイプ
	public float value = 0;					// スキルのタイプ毎の増加値(発動確率以外を想定)
	public float lv1_prob = 0;					// スキルのLv1発動確率
	public float lv2_prob = 0;					// スキルのLv2発動確率
	public float lv3_prob = 0;					// スキルのLv3発動確率
	public float lv4_prob = 0;					// スキルのLv4発動確率
	public float lv5_prob = 0;					// スキルのLv5発動確率
	public float lv6_prob = 0;					// スキルのLv6発動確率
	public float lv7_prob = 0;					// スキルのLv7発動確率
	public float lv8_prob = 0;					// スキルのLv8発動確率
	public float lv9_prob = 0;					// スキルのLv9発動確率
	public float lv10_prob = 0;				// スキルのLv10発動確率
	public string description = null;		// スキルの説明
}

/// <summary>
/// 設定情報クラス
/// </summary>
public class SettingsUIInfo
{
	/// <summary>
	/// Copies the seven max_stack_* limits from a settings record. Every key must be present and
	/// hold integer text, or construction throws.
	/// </summary>
	public SettingsUIInfo (Dictionary<string, object> _info)
	{
		item = int.Parse (_info ["max_stack_item"].ToString ());
		equipment = int.Parse (_info ["max_stack_equipment"].ToString ());
		gold = int.Parse (_info ["max_stack_gold"].ToString ());
		cash = int.Parse (_info ["max_stack_cash"].ToString ());
		point = int.Parse (_info ["max_stack_point"].ToString ());
		medal_gold = int.Parse (_info ["max_stack_medal_gold"].ToString ());
		medal_silver = int.Parse (_info ["max_stack_medal_silver"].ToString ());
	}
	
	public int item = 0;							// アイテムの最大所持数 
	public int equipment = 0;					// 装備の最大所持数 
	public int gold = 0;							// ゴールドの最大所持数 
	public int cash = 0;							// キャッシュの最大所持数 
	public int point = 0;							// ポイントの最大所持数 
	public int medal_gold = 0;					// ゴールドメダルの最大所持数 
	public int medal_silver = 0;					// シルバーメダルの最大所持数 
}

/// <summary>
/// メールボックス情報クラス
/// </summary>
public class MailboxUIInfo
{
	public MailboxUIInfo (Dictionary<string, object> _info)
	{
		// idx, amount and expire_date must parse as integers. type and type_sub are kept as raw
		// strings for the screen to interpret.
		index = int.Parse (_info ["idx"].ToString ());
		subject = _info ["subject"].ToString ();
		type = _info ["type"].ToString ();		// "GOLD":ゴールド, "CASH":キャッシュ, "MEDAL": メダル, "EXP":エクスペリエンス, 
		typeSub = _info ["type_sub"].ToString ();	// 具体的なアイテムや経験値の量、付与キャッシュ額など
		amount = int.Parse (_info ["amount"].ToString ());
		expireDate = int.Parse (_info ["expire_date"].ToString ());
		// The record is not read for this field. Every new mail starts at 0 (unreceived in the
		// field's legend), and later states are assigned by callers.
		reward = 0;
	}
	
	public int index = 0;			//Index no
	public string subject = null;	//件名
	public string type;				//付与物の種類
	public string typeSub;			//付与物の詳細
	public int amount;				//数量
	public int expireDate;			//有効期限
	public int reward;				// 0:未受取 1:受取済み 2:失効
}

/// <summary>
/// Holds a quest definition plus its progress. The constructor converts category, type and reward
/// type strings to Defien_Quest enums and fills the static fields. SetProgress later overwrites the
/// progress fields from a player record.
/// </summary>
public class QusetUIInfo
{
	public QusetUIInfo (Dictionary<string, object> _info)
	{
		index = int.Parse (_info ["index"].ToString ());
		category = Defien_Quest.GetCategory (_info ["category"].ToString ());
		questId = _info ["quest_id"].ToString ();
		leadQuestId = _info ["lead_quest_id"].ToString ();
		name = _info ["name"].ToString ();
		tpye = Defien_Quest.GetQuserTpye (_info ["type"].ToString ());
		tpyeValue = _info ["type_value"].ToString ();
		rewardType = Defien_Quest.GetRewardTpye (_info ["reward_type"].ToString ());
		rewardId = _info ["reward_id"].ToString ();
		rewardValue = int.Parse (_info ["reward_value"].ToString ());

		// Only CHAR_LEVEL quests get nickname substitution; every other type keeps description
		// text as stored.
		if (tpye == Defien_Quest.eQuserTpye.CHAR_LEVEL) {
			string _txt = _info ["description"].ToString ();
			Dictionary<string,object> dacDic = SYGameDataManager.Instance.getUserInfo ();
			// The full-width percent form is normalised first so both spellings match the next
			// Replace. For example, "[％s1] reached Lv10" becomes "[%s1] reached Lv10" and then
			// "<nickname> reached Lv10".
			_txt = _txt.Replace ("[％s", "[%s");
			_txt = _txt.Replace ("[%s1]", dacDic ["nickname"].ToString ());
			description = _txt;
		} else {
			description = _info ["description"].ToString ();
		}

		// A newly built quest reads as not cleared until SetProgress supplies the real flag.
		clear = 0;
	}
	
	// クエストの進捗管理
	public void SetProgress (Dictionary<string,object> _info)
	{
		// Each call overwrites all five progress fields, so it can be repeated whenever fresh
		// progress arrives. Value conversion is left to the SYDefine helpers rather than
		// int.Parse.
		value = SYDefine.convertObjectToInt (_info, "value");					//					value			int		達成値
		valueMax = SYDefine.convertObjectToInt (_info, "value_max");		//					value_max	int		達成上限値
		clear = SYDefine.convertObjectToInt (_info, "clear");					//					clear			int		クリア判定フラグ
		reward = SYDefine.convertObjectToInt (_info, "reward");				//					reward		int		報酬受取判定フラグ
		insertDate = SYDefine.convertObjectToString (_info, "insert_date");	// 		insert_date	datetime	受領日時
	}

	public int index = 0;						// 表示用オーダー
	public Defien_Quest.eCategory category = Defien_Quest.eCategory.None;	// カテゴリ
	public string questId = null;		// 一意のクエストID
	public string leadQuestId = null;	// 先行クエストID
	public string name  = null;		// クエスト名称
	public Defien_Quest.eQuserTpye tpye = Defien_Quest.eQuserTpye.None;	// クエスト達成条件
	public string tpyeValue = null;							// typeの付随任意属性情報			
	public Defien_Quest.eRewardType rewardType = Defien_Quest.eRewardType.None;	//クエストクリア時の報酬
	public string rewardId = null;		// 報酬対象のID
	public int rewardValue = 0;				// 報酬量
	public string description = null;	// クエスト説明文

	public int value = 0;				// 					value			int		達成値
	public int valueMax = 0;			// 					value_max	int		達成上限値
	public int clear = 0;			//					clear			int		クリア判定フラグ
	public int reward = 0;			//					reward		int		報酬受取判定フラグ
    public string insertDate = null;
	private bool open = false;
}

/// <summary>
/// フレンド情報クラス
/// </summary>
public class FriendUIInfo
{
	/// <summary>
	/// Takes one user entry at a time. Most fields go through the SYDefine converters, while the
	/// two optional fields are checked with ContainsKey first.
	/// </summary>
	public FriendUIInfo (Dictionary<string,object> _info)
	{
		// friend.result.user_listの中身を一人ずつ渡すこと
		nickname = SYDefine.convertObjectToString (_info, "nickname");
		level = SYDefine.convertObjectToInt (_info, "level");
		job = SYDefine.convertObjectToString (_info, "job");
		jobLevel = SYDefine.convertObjectToInt (_info, "job_level");
		userId = SYDefine.convertObjectToString (_info, "userid");
		characterId = SYDefine.convertObjectToString (_info, "character_id");
		elapsedSec = SYDefine.convertObjectToInt (_info, "elapsed_sec");
		// 「フレンド連携」フレンドの表示対応
		// フレンドを追加・解除したら解る値
		// 0:フレンドを追加   		1:フレンドを解除
        crossFollow = (_info.ContainsKey ("cross_follow") ? (int.Parse (_info ["cross_follow"].ToString ()) == 0 ? false : true) : false);
		// フォローまたはフォロワーの時に表示されている情報であることを区別するための値
		// 0:フォロワーの表示  1:フォローの表示
		followTime = (_info.ContainsKey ("follow_time") ? SYDefine.convertObjectToInt (_info, "follow_time") : 0);
	}
	 
	public string nickname = null;	// ニックネーム
	public int level = 0;				// キャラのレベル
	public string job = null;			// 職業名
    public string characterId = null; // キャラクターID
    public int jobLevel = 0;			//  ジョブLV
	public string userId = null;		//　 ユーザID
	public int elapsedSec = 0;		//　最終ログインからの経過時間
	/// <summary>
	/// False when cross_follow is absent or parses to 0. Any other integer, such as "1", gives
	/// true; non-numeric text throws FormatException.
	/// </summary>
	public bool crossFollow = false;
	/// <summary>
	/// 0 when follow_time is absent; otherwise converted through SYDefine.convertObjectToInt.
	/// </summary>
	public int followTime = 0;		// フレンドになった時間を変えす
	
}
/// <summary>
/// アクティブスキル表示情報クラス
/// </summary>
public class ActiveSkillUIInfo
{
	/// <summary>
	/// 情報取得コンストラクタ
	/// </summary>
	/// <param name="_info">アクティブスキル情報</param>
	public ActiveSkillUIInfo (Dictionary<string, object> _info)
	{
		// Every field is read straight from the record, with no master-table lookup, so all seven
		// keys must be present.
		skillId = _info ["skill_id"].ToString ();
		skillName = _info ["skill_name"].ToString ();
		sp = int.Parse (_info ["use_sp"].ToString ());
		description = _info ["description"].ToString ();
		skillType = _info ["basic_type"].ToString ();
		target = _info ["target"].ToString ();
        element = int.Parse(_info ["element"].ToString ());
	}
	
	public string skillId = null;			// スキルのID
	public string skillName = null;		// スキルの名称
	public int sp = 0;						// スキルのSP消費数
	public string description = null;		// スキルの説明
	public string skillType = null;				// スキルその他属性
	public string target = null;			// 術対象(単体or全体)
    public int element = 0;                 // 術の属性
}

/// <summary>
/// Built by AreaInfo from the same record as the area, so that record must also carry dungeon_no,
/// dungeon_name and need_ap.
/// </summary>
public class DungeonInfo
{
	public DungeonInfo (Dictionary<string,object> _info)
	{
		dungeonNo = int.Parse (_info ["dungeon_no"].ToString ());
		dungeonNmae = _info ["dungeon_name"].ToString ();
		needAp = int.Parse (_info ["need_ap"].ToString ());
	}
	public int dungeonNo = 0;
	public string dungeonNmae = null;
	public string dungeonDescription = null;
	public int needAp = 0;
}

public class AreaInfo
{
	public AreaInfo (Dictionary<string,object> _info)
	{
		// Reads area fields, then decides whether the area is open. An open area immediately gets
		// one DungeonInfo from the same record.
		areaID = int.Parse (_info ["area_no"].ToString ());
		areaName = _info ["name"].ToString ();
		description = _info ["description"].ToString ();
		string _needMissionID = _info ["need_dungeon_id"].ToString ();
		type = _info ["type"].ToString ();
		
		bool _open = true;
		// An empty need_dungeon_id means no prerequisite, so the area stays open. Otherwise
		// checkOpenMission decides, with type parsed as an int, so type must hold integer text
		// whenever a prerequisite is set.
		if (_needMissionID != null && _needMissionID.Length > 0) {
			_open = SYGameDataManager.Instance.checkOpenMission (int.Parse (type), _needMissionID);		
		} 
		
		// When the area is closed, the dungeon list stays empty, and GetOpen reports that state.
		if (_open) AddDungeonInfo (_info);
		
	}
	
	/// <summary>
	/// Can be called after construction to add more dungeons to an area. Each call appends one
	/// entry built from the given record.
	/// </summary>
	public void AddDungeonInfo (Dictionary<string,object> _info)
	{
		dungeonInfo.Add (new DungeonInfo (_info));
	}
	
	/// <summary>
	/// Openness is derived from the list, not stored: an area counts as open once at least one
	/// dungeon has been added.
	/// </summary>
	public bool GetOpen ()
	{
		if (dungeonInfo.Count == 0) {
			return false;
		} else {
			return true;
		}
	}
    public int areaID = 0;
	public string areaName = null;
	public string description = null;
	public string type = null;
	public bool newDungeon = false;
	/// <summary>
	/// Private and starts empty, so only AddDungeonInfo changes it.
	/// </summary>
	List<DungeonInfo> dungeonInfo = new List<DungeonInfo> ();
}
public class ItemUICreatInfo
{
	public ItemUICreatInfo (Dictionary<string, object> _dic)
	{
		itemId = _dic ["item_id"].ToString ();
		itemName = _dic ["name"].ToString ();
		// The parsed integer is cast straight to the enum. C# allows any int here, even one with
		// no matching member.
		rarity = (DefineItem.eRarity)int.Parse(_dic ["rarity"].ToString ());		
		// Starts as an empty dictionary, so it is non-null even when the record has no
		// stuff_for_making key.
		stuffForMaking = new Dictionary<string, int> ();
		type = _dic ["type"].ToString ();
		stuffPrice = int.Parse(_dic ["stuff_price"].ToString ());
		// stuff_for_making is expected as an ArrayList of dictionaries that map material ID to
		// count. A different shape throws InvalidCastException.
		if (_dic.ContainsKey ("stuff_for_making")) {
			ArrayList _stuffForMakingList = (ArrayList)_dic ["stuff_for_making"];
			stuffForMaking = new Dictionary<string, int> ();
			foreach (object _g in _stuffForMakingList) {
				Dictionary<string, object> _tmpStuffForMaking = (Dictionary<string, object>)_g;
				foreach (KeyValuePair<string,object> _t in _tmpStuffForMaking) {
					if (stuffForMaking.ContainsKey (_t.Key)) {
						// Counts for the same material across entries are summed. For example,
						// [{"A":2},{"A":3,"B":1}] gives A=5 and B=1.
						stuffForMaking [_t.Key] += int.Parse (_t.Value.ToString ());
					} else {
						stuffForMaking.Add (_t.Key, int.Parse (_t.Value.ToString ()));
					}
				}
			}
		}
		description = _dic ["description"].ToString ();
	}
	public string itemId = null;
	public string itemName = null;
	public DefineItem.eRarity rarity = DefineItem.eRarity.N;
	public string type = null;
	public Dictionary<string, int> stuffForMaking = null;
	public int stuffPrice;
	public string description = null;
}

public class ItemUIBuyPotion
{
	/// <summary>
	/// Copies display and purchase fields straight from a shop record. Both price keys must hold
	/// integer text.
	/// </summary>
	public ItemUIBuyPotion (Dictionary<string, object> _dic)
	{
		itemId = _dic ["item_id"].ToString ();
		itemName = _dic ["name"].ToString ();
		rarity = (DefineItem.eRarity)int.Parse(_dic ["rarity"].ToString ());		
		type = _dic ["type"].ToString ();
		buyCashPrice = int.Parse (_dic ["buy_cash_price"].ToString ());
		buyPointPrice = int.Parse (_dic ["buy_point_price"].ToString ());
		description = _dic ["description"].ToString ();
	}
	public string itemId = null;
	public string itemName = null;
    public string type = null;
	public DefineItem.eRarity rarity = DefineItem.eRarity.N;
	public int buyCashPrice;
    public int buyPointPrice;
	public string description = null;
}
/// <summary>
/// 選択可能アイテムアイコン.
/// 　個数を覚えさせておくやつ
/// </summary>
public class ItemUIInfoSlot
{
	/// <summary>
	/// Pairs a display position with a shared ItemUIInfo. Both flags start false.
	/// </summary>
	public ItemUIInfoSlot (int _index, ItemUIInfo _equipInfo)
	{
		index = _index;
		equipInfo = _equipInfo;
		select = false;
		mount = false;
	}
	
	public void SetSelect (bool _select)
	{
		select = _select;
	}
	
	public void SetMount (bool _mount)
	{
		mount = _mount;
	}
	
	/// <summary>
	/// Changes the held count on the shared ItemUIInfo, so every holder of that object sees the new
	/// amount. Calls are meant to pair up: selecting with true and then false restores the count.
	/// The count is not clamped; an amount of 1 selected twice becomes -1.
	/// </summary>
	public void SelectItem (bool _select)
	{
		if (_select) {
			equipInfo.amount--;
		} else {
			equipInfo.amount++;
		}
	}
	public ItemUIInfo equipInfo = null;
	public int index = 0;
	public bool select = false;
	public bool mount = false;
}

/// <summary>
/// アイテム情報クラス
/// </summary>
public class ItemUIInfo
{
	/// <summary>
	/// 情報取得コンストラクタ
	/// </summary>
	/// <param name="_dic">情報</param>
	public ItemUIInfo (Dictionary<string,object> _dic)
	{
		// idx is -1 when the record has none, which marks an item without a server index.
		if (_dic.ContainsKey ("idx")) {
			idx = int.Parse (_dic ["idx"].ToString ());
		} else {
			idx = -1;
		}
		
		// item_id takes priority, and type_sub is the fallback used by reward-style records. If
		// neither key exists, itmeId stays null for the lookup below.
		if (_dic.ContainsKey ("item_id")) {
		    itmeId = _dic ["item_id"].ToString ();	// itme_id
		} else if (_dic.ContainsKey ("type_sub")) {
		    itmeId = _dic ["type_sub"].ToString ();	// アイテム特殊付与時
		}
	    // amount is required in both record shapes.
	    amount = int.Parse (_dic ["amount"].ToString ()); /** アイテム持ち数 */
		
	    // Display data such as name, rarity, prices and description comes from the item_list
	    // master record, not from _dic.
	    Dictionary<string ,object> itemDic = SYGameInfoManager.Instance.getInfoByItemID ("item_list", itmeId);
	    itmeNmae = itemDic ["name"].ToString (); /** 装備アイテム名 */
		rarity = (DefineItem.eRarity)int.Parse (itemDic ["rarity"].ToString ()); /** レアリティ */
		category = itemDic ["category"].ToString (); /** 装備カテゴリ */
	    type = itemDic ["type"].ToString (); /** 装備タイプ */
	    itemValue = int.Parse (itemDic ["value"].ToString ()); /** 効果値 */
	    buyCashPrice = int.Parse (itemDic ["buy_cash_price"].ToString ());/** 購入金額 */
	    sellPrice = int.Parse (itemDic ["sell_price"].ToString ());/** 売却金額 */
	    description = itemDic ["description"].ToString ();/** 説明 */
	}
	
	/// <summary>
	/// 情報取得コンストラクタ
	/// </summary>
	/// <param name="_itemId">アイテムID</param>
	/// <param name="_count">持ち数</param>
	public ItemUIInfo (string _itemId, int _count)
	{
		// Builds an item from an ID and count alone. idx stays 0 and description stays null on
		// this path, because neither is assigned here.
		itmeId = _itemId;
		amount = _count;
		 
		Dictionary<string ,object> itemDic = SYGameInfoManager.Instance.getInfoByItemID ("item_list", _itemId);
		itmeNmae = itemDic ["name"].ToString (); /** 装備アイテム名 */
		rarity = (DefineItem.eRarity)int.Parse (itemDic ["rarity"].ToString ()); /** レアリティ */
		category = itemDic ["category"].ToString (); /** 装備カテゴリ */
		type = itemDic ["type"].ToString (); /** 装備タイプ */
		itemValue = int.Parse (itemDic ["value"].ToString ()); /** 効果値 */
		buyCashPrice = int.Parse (itemDic ["buy_cash_price"].ToString ());/** 購入金額 */
		sellPrice = int.Parse (itemDic ["sell_price"].ToString ());/** 売却金額 */
	}
    public int idx = 0; 	// Index no
    public string itmeId = null; /** アイテムID */
    public string itmeNmae = null; /** 装備アイテム名 */
    public int amount = 0; /** アイテム持ち数 */
    public string category = null; /** 装備カテゴリ */
    public string type = null; /** 装備タイプ */
	public DefineItem.eRarity rarity = DefineItem.eRarity.NONE; /** レアリティ */
    public int itemValue = 0; /** 効果値 */
    public int buyCashPrice = 0; /** 購入金額 */
    public int sellPrice = 0; /** 売却金額 */
    public string description = null; /** 説明 */
}

/// <summary>
/// 選択可能装備アイコン
/// </summary>
public class EquipUIInfoSlot
{
	/// <summary>
	/// Pairs a list position with a shared EquipUIInfo. Only the selection flag is tracked here.
	/// </summary>
	public EquipUIInfoSlot (int _index, EquipUIInfo _equipInfo)
	{
		index = _index;
		equipInfo = _equipInfo;
		select = false;
	}
	
	public void SetSelect (bool _select)
	{
		select = _select;
	}
	
	public EquipUIInfo equipInfo = null;
	public int index = 0;
	public bool select = false;
	
}

/// <summary>
/// Adds smithy-specific flags. The base constructor sets index, equipInfo and select first, then
/// this one clears the two extra flags.
/// </summary>
public class EquipUIInfoSlot_Smithy : EquipUIInfoSlot
{
	public EquipUIInfoSlot_Smithy (int _index, EquipUIInfo _equipInfo) : base (_index, _equipInfo)
	{
		sourceSelect = false;
        action = false;
	}
	
	public void SetSourceSelect (bool _select)
	{
		sourceSelect = _select;
	}

    public void Action ( bool _action )
    {
        action = _action;
    }

    /// <summary>
    /// Not touched by the constructor, so it keeps its false initialiser until a caller sets it.
    /// </summary>
    public bool evolve = false;
	public bool sourceSelect = false;
    public bool action = false;
	
}
/// <summary>
/// 装備情報クラス
/// </summary>
public class EquipUIInfo
{
    /// <summary>
    /// 情報取得コンストラクタ
    /// </summary>
    /// <param name="_dic">情報</param>
    public EquipUIInfo(Dictionary<string, object> _dic)
    {
        // Computed from the raw player record before any field is filled, so it depends only on
        // _dic.
        equipValue = SYGameDataManager.Instance.getEquipmentItemValue(_dic);
        itemId = _dic["item_id"].ToString();
        if (_dic.ContainsKey("idx"))
        {
            idx = int.Parse(_dic["idx"].ToString());
        }

        // grade is required. The level, exp and skill_level keys that follow are optional, with
        // defaults of 1, 0 and 0.
        grade = int.Parse(_dic["grade"].ToString()); /** 装備グレード */
		
        // 装備レベル未設定時1固定
        if (_dic.ContainsKey("level"))
        {
            level = int.Parse(_dic["level"].ToString());
        }
        else
        {
            level = 1;
        }
        // 装備経験値未設定時0固定
        if (_dic.ContainsKey("exp"))
        {
            exp = int.Parse(_dic["exp"].ToString());
        }
        else
        {
            exp = 0;
        }
        if (_dic.ContainsKey("skill_level"))
        {
            skillLevel = int.Parse(_dic["skill_level"].ToString());
        }
        else
        {
            skillLevel = 0;
        }
        // 装備情報取得
        Dictionary<string, object> _equipDic = SYGameInfoManager.Instance.getInfoByEquipID("equipments_list", itemId);
        itemName = _equipDic["name"].ToString(); 	 /** 装備アイテム名 */
        itemType = _equipDic["type"].ToString(); 	 /** 装備タイプ */
        
		// レアリティはindexより取得
		if (_dic.ContainsKey ("rarity")) {
			// A rarity in the player record wins. Without one, the master rarity from
			// equipments_list is used.
			rarity = int.Parse (_dic ["rarity"].ToString ()); /** レアリティ */
		} else {
			// 確率合成前
			rarity = int.Parse (_equipDic ["rarity"].ToString ()); /** レアリティ */
		}
		
		/** 次のレベルに必要な経験値HashTableをListを生成 */
        Dictionary<string, object> _expDic = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("equipments_level_list");
        // The table is keyed by target level, so level 4 reads key "5". When the next level has no
        // entry, as at the top level, expNode keeps 0.
        if (_expDic.ContainsKey((level + 1).ToString()))
        {

            expNode = int.Parse(_expDic[(level + 1).ToString()].ToString()); /** 必要経験値 */
        }
		
		// Copies the level_max map into ints, one entry per key. A duplicate key cannot occur,
		// because the source is itself a dictionary.
		maxLevel = new Dictionary<string, int> ();
		Dictionary<string, object> _wMaxLevelDic = (Dictionary<string, object>)_equipDic ["level_max"];
		foreach (KeyValuePair<string, object> _l in _wMaxLevelDic) {
			maxLevel.Add (_l.Key, int.Parse (_l.Value.ToString ()));
		}

        valuesMin = 0;
        valuesMax = 0;
		Dictionary<string, object> _vDic = (Dictionary<string, object>)_equipDic ["values"];
		// A null or empty min or max becomes 0. Any other text must parse as an integer.
		if (_vDic ["min"] != null) {
			valuesMin = (_vDic ["min"].ToString ().Length > 0) ? int.Parse (_vDic ["min"].ToString ()) : 0;
		}
		if (_vDic ["max"] != null) {
			valuesMax = (_vDic ["max"].ToString ().Length > 0) ? int.Parse (_vDic ["max"].ToString ()) : 0;
		}
        equipLevel = int.Parse(_equipDic["equip_level"].ToString());/** 装備可能なレベル */
        element = int.Parse(_equipDic["element"].ToString());/** 属性無効 */
        sourceExp = int.Parse(_equipDic["exp"].ToString()); 	 /** 売却時の経験値 */
        sellPrice = int.Parse(_equipDic["sell_price"].ToString());/** 売却金額 */

        skill = _equipDic["skill"].ToString();
		// The string "0" means no skill: skillName is null and skillValues and skillDescription
		// keep their defaults. Otherwise the three fields come from weapon_skill_list.
		if (!skill.Equals ("0")) {
	        Dictionary<string, object> _skillDic = SYGameInfoManager.Instance.getInfoByEquipSkillID("weapon_skill_list", skill);
	        skillName = _skillDic["skill_name"].ToString();
	        // The probability key is built from the current skill level. For example, skillLevel 2
	        // reads "lv2_prob".
	        skillValues = SYDefine.convertObjectToFloat(_skillDic, "lv" + skillLevel + "_prob");
	        skillDescription = _skillDic["description"].ToString();
		} else {
			skillName = null;
		}

        library = int.Parse(_equipDic["library"].ToString()); /** 装備受け取り時の図鑑ナンバ */
        Dictionary<string, object> _effectDic = SYDefine.convertObjectToDictionary(_equipDic, "effect");
        // effectDic stays null when the master record has no effect map. Callers must null-check
        // it on this path.
        if (_effectDic != null)
        {
            effectDic = new Dictionary<string, int>();
            // Entries whose key is an empty string are skipped. Every remaining value must parse
            // as an integer.
            foreach (KeyValuePair<string, object> _kvp in _effectDic)
            {
				// キーがnullでないことを確認
				if (_kvp.Key.ToString ().Length > 0) {
	                effectDic.Add(_kvp.Key, int.Parse(_kvp.Value.ToString()));
				}
            }
        }
        mounting = false;
        // 装備しているか調査
        string wItemType = null;
        // Maps the equipment type to the slot key used in mount records. Any weapon type accepted
        // by DefineItem.WeaponType maps to "weapon". An unmatched type leaves wItemType null, so
        // the mount check is skipped and mounting stays false.
        if (DefineItem.WeaponType(itemType))
        {
            wItemType = "weapon";
        }
        else if (itemType == "SHIELD")
        {
            wItemType = "shield";
        }
        else if (itemType == "ARMOR")
        {
            wItemType = "armor";
        }
        else if (itemType == "HELMET")
        {
            wItemType = "helmet";
        }
        else if (itemType == "ACCESSORY")
        {
            wItemType = "accessory";
        }
        // Each element is one character's mount record, holding a slot index for each equipment
        // slot plus character_id.
        ArrayList _equipMountList = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentMountList();
		if (wItemType != null) {
	        foreach (object _obj in _equipMountList)
	        {
	            Dictionary<string, object> _tmpDic = (Dictionary<string, object>)_obj;

	            // Reads the index mounted in this item's slot for that character. Every record
	            // must contain the slot key with integer text.
	            int _checkIndex = int.Parse(_tmpDic [wItemType] .ToString());

	            // Stops at the first character found using this idx, so mountingCharaId and
	            // mountingCharaName describe that character only.
	            mounting = MountingCheck(_checkIndex, _tmpDic);
				if (mounting) {
					break;
				}
	        }
		}
    }

	/// <summary>
	/// 情報取得コンストラクタ
	/// </summary>
	/// <param name="_itemId">アイテムID</param>
	/// <param name="_grade">合成素材の装備グレード</param>
    public EquipUIInfo(string _itemId ,int _grade)
	{
		// Builds master-only data for a material of the given grade. Nothing is read from the
		// player's record, so idx, exp and skillLevel stay 0, mounting stays false, and skillName
		// stays null.
		itemId = _itemId;
        Dictionary<string, object> _equipDic = SYGameInfoManager.Instance.getInfoByEquipID("equipments_list", _itemId);
        itemName = _equipDic["name"].ToString(); 	 /** 装備アイテム名 */
        itemType = _equipDic["type"].ToString(); 	 /** 装備タイプ */
		grade = _grade;
        rarity = int.Parse(_equipDic["rarity"].ToString());

        /** 次のレベルに必要な経験値HashTableをListを生成 */
        Dictionary<string, object> _expDic = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("equipments_level_list");
        // level is still 0 here, so this always reads key "1". The key must exist, or the indexer
        // throws.
        expNode = int.Parse(_expDic[(level + 1).ToString()].ToString());/** 必要経験値 */
		
		maxLevel = new Dictionary<string, int> ();
		Dictionary<string, object> _wMaxLevelDic = (Dictionary<string, object>)_equipDic ["level_max"];
		foreach (KeyValuePair<string, object> _l in _wMaxLevelDic) {
			maxLevel.Add (_l.Key, int.Parse (_l.Value.ToString ()));
		}

        Dictionary<string, object> _vDic = (Dictionary<string, object>)_equipDic["values"];
		// Unlike the first constructor, min and max are parsed directly, so both must hold integer
		// text.
		valuesMin = int.Parse (_vDic ["min"].ToString ());
		valuesMax = int.Parse (_vDic ["max"].ToString ());
        equipLevel = int.Parse(_equipDic["equip_level"].ToString());	/** 装備可能なレベル */
        element = int.Parse(_equipDic["element"].ToString());/** 属性無効 */
        sourceExp = int.Parse(_equipDic["exp"].ToString());	/** 売却時の経験値 */
        sellPrice = int.Parse(_equipDic["sell_price"].ToString());/** 売却金額 */
        skill = _equipDic["skill"].ToString();
        library = int.Parse(_equipDic["library"].ToString()); /** 装備受け取り時の図鑑ナンバ */
        // Here effectDic is always non-null and is left empty when there is no effect map. Keys
        // are not filtered on this path.
        effectDic = new Dictionary<string, int>();
        Dictionary<string, object> _effectDic = SYDefine.convertObjectToDictionary(_equipDic, "effect");
        if (_effectDic != null)
        {
            foreach (KeyValuePair<string, object> _kvp in _effectDic)
            {
                effectDic.Add(_kvp.Key, int.Parse(_kvp.Value.ToString()));
            }
        }
	}

    
	/// <summary>
	/// 表示中キャラの装備index
	/// 　該当する装備のっケに装備しているか
	/// </summary>
	/// <param name="_index">キャラIndex</param>
	/// <param name="_equipInfoDic">装備情報</param>
    private bool MountingCheck(int _index, Dictionary<string,object> _equipInfoDic)
    {
        // Compares this item's idx with the index stored in the mount record. On a match, it
        // records the character ID and that character's name from character_list as a side effect.
        if (idx == _index)
        {
            mountingCharaId = _equipInfoDic["character_id"].ToString();
            Dictionary<string, object> _charaDic = SYGameInfoManager.Instance.getInfoByID("character_list", mountingCharaId);
            mountingCharaName = _charaDic["name"].ToString();
            return true;
        }
        return false;
    }
    /** 装備した時に{masterデータを保存しておくための変数} */
    public int idx = 0; 	// Index no
    public string itemId = null; /** 装備ID */
    public int grade = 0;   /** 装備グレード */
    public int level = 0; /** 装備レベル */
    public int exp = 0; /** 装備経験値 */
    public int expNode = 0;/** 次のレベルに必要な経験値 */
    public string itemName = null; /** 装備アイテム名 */
    public string itemType = null; /** 装備タイプ */
	public int rarity = 0; /** レアリティ */
	/// <summary>
	/// Copied per key from the master level_max map.
	/// </summary>
	public Dictionary<string, int> maxLevel = null;
    public int valuesMin = 0; /** 効果値 */
    public int valuesMax = 0; /** 効果値 */
    public int equipLevel = 0;/** 装備可能なレベル */
    public int element = 0;/** 属性無効 */
    public int sourceExp = 0;/** 売却時の経験値 */
    public int sellPrice = 0;/** 売却金額 */
    public string skill = null;/** 装備スキル(0～4)*/
    public string skillName = null;/** 装備スキル名称 */
    public float skillValues = 0f; /** 強化スキルの計算された効果値 */
    public int skillLevel = 0;/** スキルレベル */
    public string skillDescription = null;/** 強化スキルの説明 */
    public Dictionary<string, int> effectDic = null;/** 装備の追加効果 */
    public int library = 0; /** 装備受け取り時の図鑑ナンバ */
    public string mountingCharaId = null; /** 装備しているキャラのID「なければなし」*/
    public string mountingCharaName = null; /** 装備しているキャラの名前「なければなし」*/
    public bool mounting = false;  /** 装備しているかどうか*/
    /// <summary>
    /// Set only by the record-based constructor, so the ID-based constructor leaves it at 0.
    /// </summary>
    public float equipValue;

}

/// <summary>
/// キャラクター情報クラス
/// </summary>
public class CharacterUIInfo
{
	/// <summary>
	/// 情報取得コンストラクタ
	/// </summary>
	/// <param name="_dic">情報</param>
	public CharacterUIInfo (Dictionary<string, object> _dic)
	{
		// Combines the player's character record with master character and job data and with
		// current mount state. Keys such as idx, exp, leader and stat must be present.
		id = _dic ["character_id"].ToString ();
		index = int.Parse (_dic ["idx"].ToString ());
		exp = float.Parse (_dic ["exp"].ToString ());
		jobId = _dic ["job"].ToString ();
		leader = int.Parse (_dic ["leader"].ToString ());
		status = new Define_Status ();
		// stat is passed as a dictionary to a fresh Define_Status, so STR, INT and the other
		// values later read by CharacteValueUI come from this step.
		status.setStatus ((Dictionary<string, object>)_dic ["stat"]);

        level = int.Parse(_dic["level"].ToString()); /** キャラレベル */

        Dictionary<string, object> _charaDic = SYGameInfoManager.Instance.getInfoByID("character_list", id);
		string _tmpName = Defien_Character.GetCharacrerName (id);
		// A name from Defien_Character.GetCharacrerName takes precedence, and the character_list
		// master name is used only when it returns null.
		name = ( _tmpName == null ) ?  _charaDic ["name"].ToString () : _tmpName;

        Dictionary<string, object> _jobDic = SYGameInfoManager.Instance.getInfoByJobID("job_list", jobId);
        jobName = _jobDic["name"].ToString(); /** 職業名 */

		
		// The current job level comes from the player's job record for this character and job. The
		// cap comes from the job_list master.
		Dictionary<string, object> _jobLvDic = SYGameDataManager.Instance.CharacterInfo.getJobWithName (id, jobId);
		jobLevel = int.Parse (_jobLvDic ["level"].ToString ());
		jobLevelMax = int.Parse (_jobDic ["level_max"].ToString ());
		
        Dictionary<string, object> _equipMountInfoList = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentMountInfo(id);
		equip = new Define_Equip ();
		// Define_Equip receives this character's mount info and the full equipment list. The five
		// slot indices below are read from the same mount info.
		equip.setEquipItem (_equipMountInfoList, SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentList ());
		weaponIdx = int.Parse (_equipMountInfoList ["weapon"].ToString ());
        shieldIdx = int.Parse(_equipMountInfoList["shield"].ToString());
        armorIdx = int.Parse(_equipMountInfoList["armor"].ToString());
        helmetIdx = int.Parse(_equipMountInfoList["helmet"].ToString());
        accessoryIdx = int.Parse(_equipMountInfoList["accessory"].ToString());
	}

	public string GetCharaName (int _num)
	{
		// _num is the display length limit. Any value of 3 or less means no limit.
		if (_num <= 3) {
			return name;
		} else {
			// A name longer than _num is cut to _num - 3 characters plus "...", so the result has
			// exactly _num characters. For example, "Alexander" with _num 6 becomes "Ale...".
			return (name.Length <= _num) ? name : (name.Substring (0, _num - 3) + "...");
		}
	}
	
	public string GetCharaName ()
	{
		// Passing 0 falls into the no-limit branch, so this always returns the full name.
		return GetCharaName (0);
	}

    public string id = null; /** キャラID */
    public string name = null; /** キャラ名 */
    public int level = 0; /** キャラレベル */
    public float exp = 0; /** Exp*/
    public int index = 0; /** ユーザの[所持]している、キャラクターIndex */
    public string jobId = null;/** 職業ID */
    public string jobName = null;/** 職業名。 */
    public int jobLevel = 0; /** ジョブレベル */
    public int jobLevelMax = 0; /** ジョブレベル上限 */
    public int leader = 0; /** リーダー設定判定　1：リーダー 0：その他*/
    public Define_Status status = null;/** 現在のステータス*/
    public Define_Equip equip = null; /** 装備データ */
    public int weaponIdx = 0;/** 武器装備のインデックス */
    public int shieldIdx = 0; /** 盾装備のインデックス */
    public int armorIdx = 0;/** 防具装備のインデックス */
    public int helmetIdx = 0;/** 頭装備のインデックス */
    public int accessoryIdx = 0;/** アクセサリ装備のインデックス */

}


/// <summary>
/// ジョブ情報クラス
/// </summary>
public class JobUIInfo
{
	/// <summary>
	/// 情報取得コンストラクタ
	/// </summary>
	/// <param name="_dic">情報</param>
	public JobUIInfo (Dictionary<string,object> _dic)
	{
		// The one-argument form treats the job as opened.
		SetJobInfo (_dic, true);
	}

	public JobUIInfo (Dictionary<string,object> _dic, bool _open)
	{
		SetJobInfo (_dic, _open);
	}
	
	private void SetJobInfo (Dictionary<string,object> _dic, bool _open)
	{
		open = _open;
        jobId = _dic["job_id"].ToString(); /** キャラID */
		
		// Level and exp are read only for an opened job whose record has level; otherwise both
		// stay 0. When level is present, exp must be present too.
		if (_open && _dic.ContainsKey ("level")) {
	        jobLevel = int.Parse (_dic ["level"].ToString ()); /** キャラLV */
	        jobExp = int.Parse (_dic ["exp"].ToString ()); /** キャラExp */
		}
        Dictionary<string, object> _jobDic = SYGameInfoManager.Instance.getInfoByJobID("job_list", jobId);
        jobName = _jobDic["name"].ToString(); /** 職業名 */
		jobLevelMax = int.Parse (_jobDic ["level_max"].ToString ()); /** ジョブレベル上限 */
        jobType = _jobDic["type"].ToString(); /** ジョブタイプ */
		jobLevelUpType = int.Parse (_jobDic ["level_up_type"].ToString ());
		// Stores the dictionary object held in the job record from getInfoByJobID without copying
		// it. skillDic and mountableInfo below are kept the same way.
		statDic = (Dictionary<string,object>)_jobDic ["stat_multiple"];
        jobCode = int.Parse(_jobDic["code"].ToString()); /** ジョブのコード */
        jobGrade = int.Parse(_jobDic["grade"].ToString()); /** ジョブランク */
        /** 次のレベルに必要な経験値HashTableをListを生成 */
		jobExpNode = (jobLevel < 20) ? GetExpNode (jobLevelUpType, jobLevel) : 0;
        Dictionary<string, object> _skillDic = (Dictionary<string, object>)_jobDic["skill"];
        skillDic = _skillDic; /** スキル情報 */
        // pre_job is a list of job IDs, and each is turned into a job name through job_list.
        // preJobList stays null when the key's value is null.
        ArrayList _prejobList = (ArrayList)_jobDic["pre_job"];
        if (_prejobList != null)
        {
            preJobList = new List<string>();
            foreach (object _o in _prejobList)
            {
                Dictionary<string, object> _premasterjobdic = SYGameInfoManager.Instance.getInfoByJobID("job_list", _o.ToString());
                preJobList.Add(_premasterjobdic["name"].ToString()); /** 上記パラメータの前提職業 */
            }
        }
        mountableInfo = (Dictionary<string, object>)_jobDic ["mountable_info"]; /** 装備可能物情報 */
        description = _jobDic["description"].ToString(); /** 説明 */
	}
	
	
	/// <summary>
	/// 各レベルに必要な経験値
	/// </summary>
	/// <returns>各レベルに必要な経験値</returns>
	/// <param name="_levelType">ジョブの成長タイプ</param>
	/// <param name="_level">現在のレベル</param>
	int GetExpNode (int _levelType, int _level)
	{
		// Returns the experience needed to go from _level to _level + 1. It scans job_level_list
		// for the first entry with a matching level_up_type and reads its exp_table by target
		// level, so level 5 reads key "6". It returns 0 when no entry matches.
		ArrayList _jobLevelList = (ArrayList)SYGameInfoManager.Instance.getData ("job_level_list");
        foreach (object _o in _jobLevelList)
        {
            Dictionary<string, object> _tmpLevelDic = (Dictionary<string, object>)_o;
            int _tmpLevelType = int.Parse(_tmpLevelDic["level_up_type"].ToString());
            if (_levelType == _tmpLevelType)
            {
                // 同量経験値テーブルを使用
                Dictionary<string, object> _expTable = (Dictionary<string, object>)_tmpLevelDic ["exp_table"];
                // Once a type matches, the key must exist in that entry's table, or the indexer
                // throws.
                return int.Parse (_expTable [(_level + 1).ToString ()].ToString ());
            }
        }
        
        return 0;
	}

    public string jobId = null; /** 職業ID */
    public string jobName = null; /** 職業名 */
    public int jobLevel = 0; /** ジョブレベル */
    public int jobLevelMax = 0; /** ジョブレベル上限 */
    public string jobType = null; /** 職業タイプ */
    public int jobGrade = 0; /** ジョブランク */
    public int jobCode = 0; /** ジョブのコード */
	public int jobLevelUpType = 0;
	public int jobExp = 0; /** キャラExp */
    /// <summary>
    /// Filled only while jobLevel is below 20, through GetExpNode; at level 20 or above it is 0.
    /// </summary>
    public int jobExpNode = 0; /** 次のレベルに必要な経験値 */
    public Dictionary<string, object> statDic = null; /** 職業毎のステ補正用Dictionary */
    public Dictionary<string, object> skillDic = null; /** スキル情報 */
    public List<string> preJobList = null; /** 習うのに必要なパラメータの前提職業 */
    public Dictionary<string, object> mountableInfo = null; /** 装備可能物情報 */
    public string description = null; /** 説明 */
	public bool open = false; //	開放判定
}



/// <summary>
/// Holds a frame sprite assigned in the Inspector and loops it through two animation phases. Both
/// phases are timed from startTime against Time.time.
/// </summary>
[System.Serializable]
public class SlotAction
{
	public UISprite spriteFrameBox1;
	/// <summary>
	/// Time.time when the current phase began. UpdateAction measures elapsed time from it.
	/// </summary>
	float startTime = 0; 		
	/// <summary>
	/// 0 is the scale phase and 1 is the blink phase. Any other value makes UpdateAction do
	/// nothing.
	/// </summary>
	int slotActionType = 0;
	/// <summary>
	/// Used as the duration of both the scale phase and the blink phase.
	/// </summary>
	float endScaleTime = 0.6f;		// 拡大、縮小 拡大時間
	float endAlphaTime = 0.1f;		// 点滅 表示、消去時間
	/// <summary>
	/// Scale used at the start of the scale phase, paired with Vector3.one in
	/// Define_Action.Scale.Action.
	/// </summary>
	Vector3 startScale = new Vector3 (1.3f, 1.3f);
	public SlotAction ()
	{
		
	}

	/// <summary>
	/// Resets the timer and colour, then sets the starting scale for the chosen phase. Type 1
	/// starts at Vector3.one and any other value starts at startScale.
	/// </summary>
	public void StartAction (int _actionType)
	{
		startTime = Time.time;
		slotActionType = _actionType;
		spriteFrameBox1.color = Color.white;
		spriteFrameBox1.transform.localScale = (slotActionType == 1) ? Vector3.one : startScale;
	}
	
	/// <summary>
	/// Must be called every frame after StartAction. When the current phase's helper returns false,
	/// the phase is swapped and the timer reset, so the animation alternates scale, blink, scale
	/// without end.
	/// </summary>
	public void UpdateAction ()
	{
		float _diff = Time.time - startTime;
		if (slotActionType == 0) {
			// 拡大
			if (!Define_Action.Scale.Action (spriteFrameBox1.transform, _diff, endScaleTime, Vector3.one, startScale)) {
				startTime = Time.time;
				slotActionType = 1;
			}
		} else if (slotActionType == 1) {
			// 点滅
			if (!Define_Action.ColorAction.ActionA (spriteFrameBox1, _diff, endScaleTime, 0, 1)) {
				startTime = Time.time;
				slotActionType = 0;
				// Restores full colour after blinking, so the scale phase starts from a fully
				// visible sprite.
				spriteFrameBox1.color = Color.white;
			}
		}
	}
}

/// <summary>
/// Holds Inspector-assigned NGUI widgets for one arena participant and writes team frame, head icon
/// and gauge values to them.
/// </summary>
[System.Serializable]
public class ArenaUserInfo
{
	public UISprite spriteArenaFrame;
	public UISprite spritePlayerHead;
	public UISlider sliderHp;
	public UISlider sliderSp;
	public UISlider sliderMp;
	
	public ArenaUserInfo ()
	{
		
	}
	
	public void SetTeame (bool _tramR)
	{
		// true selects the R frame sprite and false the B one. MakePixelPerfect then resizes the
		// sprite to the new image's native size.
		spriteArenaFrame.spriteName = (_tramR) ? "arena_frame_R" : "arena_frame_B";
		spriteArenaFrame.MakePixelPerfect ();
	}
	
	public void SetCharaInfo (string _charaId, string _jobId)
	{
		// Shorthand that sets the head icon and fills all three gauges with 1.
		SetCharaInfo (_charaId, _jobId, 1, 1, 1);
	}
	
	public void SetCharaInfo (string _charaId, string _jobId, float _hp, float _mp, float _sp)
	{
		// Activates the head sprite before setting its icon, so a previously hidden head becomes
		// visible.
		spritePlayerHead.gameObject.SetActive (true);
		spritePlayerHead.spriteName = DefineIcon.GetCharaHeadIcon (_charaId, _jobId);
		spritePlayerHead.MakePixelPerfect ();
		
		SetHpMp (_hp, _mp);
		SetSp (_sp);
	}
	
	public void SetHpMp (float _hp, float _mp)
	{
		SetHp (_hp);
		SetMp (_mp);
	}

	public void SetHp (float _hp)
	{
		// Each setter writes straight to its slider, with no clamping or conversion here.
		sliderHp.value = _hp;
	}
	
	public void SetMp (float _mp)
	{
		sliderMp.value = _mp;
	}

	public void SetSp (float _sp)
	{
		sliderSp.value = _sp;
	}
}

/// <summary>
/// Widget references only, to be assigned in the Inspector; nothing here writes to them.
/// </summary>
[System.Serializable]
public class CharacterInfoUI_Def
{
	public UILabel labelLevel;
	public UILabel labelHp;
	public UILabel labelAtk;
	public UILabel labelDef;
	public UISprite spriteElements;

	public CharacterInfoUI_Def ()
	{
	}
}

/// <summary>
/// Writes a character's level and stats into Inspector-assigned labels.
/// </summary>
[System.Serializable]
public class CharacteValueUI
{
	public UILabel labelLevel;
	public UILabel labelAtk;
	public UILabel labelStr;
	public UILabel labelInt;
	public UILabel labelDex;
	public UILabel labelHp;
	public UILabel labelDef;
	public UILabel labelVit;
	public UILabel labelMnd;
	public UILabel labelSpd;
	
	public CharacteValueUI ()
	{
	}
	
	/// <summary>
	/// Attack, HP and defence are passed in as values the caller has already computed. Strength,
	/// intelligence, dexterity, vitality, mind and speed are read from the character's
	/// Define_Status.
	/// </summary>
	public void SetCharacterInfo (CharacterUIInfo _charaInfo, float _akt, float _hp, float _def)
	{
		labelLevel.text = _charaInfo.level.ToString ();
		// "N0" rounds to a whole number with group separators in the current culture, so 12345.6
		// shows as "12,346" under an English culture.
		labelAtk.text = _akt.ToString ("N0");
		
		// ステータス固定値
		labelStr.text     = _charaInfo.status.STR.ToString ("N0");
		labelInt.text     = _charaInfo.status.INT.ToString ("N0");
		labelDex.text     = _charaInfo.status.DEX.ToString ("N0");
		
		// ステータス計算値
		labelHp.text      = _hp.ToString ("N0");
		// HP and defence use the caller's computed values, unlike the fixed status values read
		// from _charaInfo.status.
		labelDef.text     = _def.ToString ("N0");
		labelVit.text    = _charaInfo.status.VIT.ToString ("N0");
		labelMnd.text    = _charaInfo.status.MND.ToString ("N0");
		labelSpd.text    = _charaInfo.status.SPD.ToString ("N0");
		
	}
}
