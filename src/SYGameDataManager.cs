/*
 * Keeps the player's client-side game state (user info, items, characters, mission clear history,
 * story flags, event points, PvP and raid data) and runs the server round-trips that fill and
 * update it. Each request method builds a WebObject with a "command" parameter, attaches a handler
 * to WebEvent and sends it through WebConnector. Each handler parses "state" and writes into the
 * fields only when it equals SYDefine.eRESULT.OK. resultLogin fills most fields, so the item,
 * story, user-info and event-point methods expect a successful login to have run first. Handlers
 * keep the latest response for getResult, and one-shot flags plus a keyed cache with optional
 * expiry let other screens pick up changes. Energy values (ap, bp and the PvP ticket) are
 * recharged locally by updateEnergy, using a stored offset between the client and server clocks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Singleton MonoBehaviour: callers reach it through Instance, and the same object outlives scene
/// changes because Start marks it DontDestroyOnLoad.
/// </summary>
public class SYGameDataManager : MonoBehaviour
{
	/// <summary>
	/// Only SetMission and GetMissionType use this enum; the integer mission type sent to the
	/// server lives in SYGameLogicProcess.MissionType instead.
	/// </summary>
	public enum eMissionType
	{
		None,
		NormalMission,
		EventMission,
		DailyMission,
		RaidMission,
		PvpMission,
		StoryMission,
		TutorialMission,
		ArenaBattleMission
	}
	
	private static SYGameDataManager s_instance = null;
	
	/// <summary>
	/// Lazily resolves the singleton. It first looks for an existing component in the scene and
	/// otherwise creates a new GameObject to host one, so it never returns null.
	/// </summary>
	public static SYGameDataManager Instance{
		get{
			// Unity's overloaded bool conversion treats a destroyed component as false, so a
			// destroyed instance is looked up or recreated again.
			if ( !s_instance ) {
				s_instance = FindObjectOfType( typeof( SYGameDataManager ) ) as SYGameDataManager;
				if ( !s_instance ) {
					GameObject obj = new GameObject( "SYGameDataManager" );
					s_instance = obj.AddComponent<SYGameDataManager>();
				}
			}
			return s_instance;
		}
	}
	
	/// <summary>
	/// Start runs after any earlier Instance access, so it re-points s_instance at this component
	/// and keeps the object alive across scene loads.
	/// </summary>
	void Start(){
		s_instance = this;
		DontDestroyOnLoad(this);
	}
	
	void Update(){
		
	}
	
	/// <summary>
	/// Created eagerly and refilled in place by init on login, so callers holding this reference
	/// still see the current data; the friend and PvP target infos stay null until their requests
	/// succeed.
	/// </summary>
	private SYCharacterInfo m_CharacterInfo = new SYCharacterInfo();
	private SYCharacterInfo m_FriendInfo;
	private SYCharacterInfo m_PVPTargetInfo;
	private string m_PVPTargetName = string.Empty;
	
	public SYCharacterInfo CharacterInfo { get { return m_CharacterInfo; }}
	public SYCharacterInfo FriendInfo { get { return m_FriendInfo; } }
	/// <summary>
	/// Clears the helper roster so a later mission without a helper does not reuse the previous
	/// one.
	/// </summary>
	public void resetFriendInfo(){
		m_FriendInfo = null;
	}
	public SYCharacterInfo PVPTargetInfo { get { return m_PVPTargetInfo; } }
	public void resetPVPInfo(){
		m_PVPTargetInfo = null;
	}
	
	/// <summary>
	/// Plain stored name; nothing in this class reads it back.
	/// </summary>
	public string PVPTargetName { get { return m_PVPTargetName; } set { m_PVPTargetName = value; } }
	
	// Mission
	public Dictionary<string,object> MissionInfo{get{return m_MissionInfo;}}
	public ArrayList StoryInfo{ get { return m_StoryInfo; } }
	public ArrayList EventPoint { get { return m_EventPoint; } }
	public ArrayList dbeastList { get { return m_dbeastList; } }
	// Rewards
	private Dictionary<string,object> m_mission_rewards;
	public Dictionary<string,object> Mission_rewards{ get { return m_mission_rewards; } }
	
	private bool m_CheckCharacter_Add_reload = false;
    private bool m_CheckCharacter_Remove_reload = false;
    /// <summary>
    /// Read-once flag: the getter returns true once after resultClearMission added characters, and
    /// clears the flag in the same read, so only the first reader sees the change.
    /// </summary>
    public bool CheckCharacter_Add_reload
	{
		get {
			if( m_CheckCharacter_Add_reload )
			{
				m_CheckCharacter_Add_reload = false;
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Same read-once behaviour as the add flag, set when a mission-clear response lists
	/// characters_removed.
	/// </summary>
	public bool CheckCharacter_Remove_reload
	{
		get {
			if( m_CheckCharacter_Remove_reload )
			{
				m_CheckCharacter_Remove_reload = false;
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Stores client time minus server time in a static on SYDefine. Subtracting it from the local
	/// timestamp estimates server time: client 1000 and server 990 give 10, so a later local 1100
	/// maps to server 1090.
	/// </summary>
	public long get_Server_SyncTime{
		get {
			return SYDefine.get_Server_SyncTime;
		}
		set {
			SYDefine.get_Server_SyncTime = value;
		}
	}
	
	/// <summary>
	/// Recharges ap, bp and the PvP ticket from elapsed time. All values live in the dictionaries
	/// as strings, so each is parsed, advanced by updateTick and written back as a string; max and
	/// tick values are only read.
	/// </summary>
	public void updateEnergy(){
		// Before login there is no user info to update, so the method exits without touching
		// anything.
		if ( m_UserInfo == null )
		{
			return;
		}
		
		// int.Parse throws if any of these keys is missing or not numeric, so the login and
		// mission responses must supply all ap and bp fields.
		int ap = int.Parse(m_UserInfo["ap"].ToString());
		int ap_max = int.Parse(m_UserInfo["ap_max"].ToString());
		int ap_tick = int.Parse(m_UserInfo["ap_tick"].ToString());
		int ap_elapsed_time = int.Parse(m_UserInfo["ap_elapsed_time"].ToString());
		long ap_charge_date = long.Parse(m_UserInfo["ap_charge_date"].ToString());
		
		
		int bp = int.Parse(m_UserInfo["bp"].ToString());
		int bp_max = int.Parse(m_UserInfo["bp_max"].ToString());
		int bp_tick = int.Parse(m_UserInfo["bp_tick"].ToString());
		int bp_elapsed_time = int.Parse(m_UserInfo["bp_elapsed_time"].ToString());
		long bp_charge_date = long.Parse(m_UserInfo["bp_charge_date"].ToString());
		
		updateTick( ref ap, ap_max, ap_tick, ref ap_elapsed_time, ref ap_charge_date );
		updateTick( ref bp, bp_max, bp_tick, ref bp_elapsed_time, ref bp_charge_date );
		
		m_UserInfo["ap"] = ap.ToString();
		m_UserInfo["ap_elapsed_time"] = ap_elapsed_time.ToString();
		m_UserInfo["ap_charge_date"] = ap_charge_date.ToString();
		
		m_UserInfo["bp"] = bp.ToString();
		m_UserInfo["bp_elapsed_time"] = bp_elapsed_time.ToString();
		m_UserInfo["bp_charge_date"] = bp_charge_date.ToString();
		
		// The ticket exists only once login or a PvP end response supplied "pvp_ticket", so it is
		// recharged only when present.
		if(m_PvpTicket != null)
		{
			int ticket = SYDefine.convertObjectToInt(m_PvpTicket, "ticket");
			int ticket_max = SYDefine.convertObjectToInt(m_PvpTicket, "ticket_max");
			int ticket_tick = SYDefine.convertObjectToInt(m_PvpTicket, "ticket_tick");
			int ticket_elapsed_time = SYDefine.convertObjectToInt(m_PvpTicket, "ticket_elapsed_time");
			
			// The charge date is parsed as a long through its string form because it is a
			// timestamp.
			long ticket_charge_date = long.Parse(SYDefine.convertObjectToString(m_PvpTicket, "ticket_charge_date"));
		
			updateTick( ref ticket, ticket_max, ticket_tick, ref ticket_elapsed_time, ref ticket_charge_date );
		
			m_PvpTicket["ticket"] = ticket.ToString();
			m_PvpTicket["ticket_elapsed_time"] = ticket_elapsed_time.ToString();
			m_PvpTicket["ticket_charge_date"] = ticket_charge_date.ToString();
		}
	}
	
	/// <summary>
	/// Adds one point for each whole tick elapsed since charge_date and clamps at max. It moves
	/// charge_date forward only by whole ticks so the remainder carries over. Example: val 3, max
	/// 5, tick 300, charge 1000, server now 1700 gives elapse 700, two points (val 5), elapsed_time
	/// 100 and charge 1600.
	/// </summary>
	private void updateTick( ref int val, int max, int tick, ref int elapsed_time, ref long charge_date ){
		// Already full means no recharge; elapsed_time and charge_date are left exactly as the
		// server last sent them.
		if ( val >= max )
		{
			return;
		}
		
		long t_charge = charge_date;
		// Converts the local clock to estimated server time so the difference is measured against
		// the server's charge_date.
		long t_now = SYDefine.getNowTimeStamp() - get_Server_SyncTime;
		
		// The difference is narrowed to int, and tick must be non-zero for the division and modulo
		// below.
		int t_elapse = (int)( t_now - t_charge );
		int t_val = t_elapse / tick;
		
		// The remainder is the progress toward the next point, kept even when no whole point was
		// earned.
		elapsed_time = t_elapse % tick;
		if ( t_val > 0 )
		{
			val = val + t_val;
			// Clamp to the cap; charge_date still advances by every elapsed tick, including ticks
			// beyond the cap.
			val = val > max ? max : val;
			charge_date = charge_date + t_val * tick;
		}
	}
	
	/*
	 *	 아이템  ( 휴대품 )
	 */
	private ArrayList m_items;
	/// <summary>
	/// Returns the mount list set at login or by updateItemMountList; the setter replaces the whole
	/// list rather than merging.
	/// </summary>
	public ArrayList getItemMountList(){ return m_item_mount_info; }
    private ArrayList m_item_mount_info;
	public void updateItemMountList( ArrayList _itemMountList ){m_item_mount_info = _itemMountList;}
	
	/*
	 *	clan info
	 */
	 
	 private Dictionary<string,object> m_clan_info;
	 
	 public Dictionary<string,object> getClanInfo(){
	 	return m_clan_info;
	 }
	 
	 /// <summary>
	 /// The first call adopts the passed dictionary itself. A null argument clears the stored info.
	 /// Otherwise the keys are merged in, overwriting matching keys and keeping the rest.
	 /// </summary>
	 public void setClanInfo( Dictionary<string,object> _clan_info ){
	 	if ( m_clan_info == null )
		{
			m_clan_info = _clan_info;
		}
		else if ( _clan_info == null )
		{
			m_clan_info = null;
		}
		else
		{
			// Merging mutates the dictionary first adopted, so anyone holding that reference sees
			// the new values.
			foreach( KeyValuePair<string, object> _info in _clan_info ){
				m_clan_info[_info.Key] = _info.Value;
			}
		}
	 }
	 
	 
	 /*
	  *
	  * 아이템
	 */
	public ArrayList getItemList(){
		// Returns the live list loaded at login, so changes made by callers affect this manager's
		// data.
		return m_items;
	}
	
    /// <summary>
    /// Sums "amount" over every stack whose item_id matches, so duplicate stacks of one item are
    /// added together; returns 0 when none match. Example: two stacks of "A" with amounts 3 and 4
    /// give 7.
    /// </summary>
    public int getItemCount(string _id){
		int _sum = 0;
		foreach( object _item in m_items ){
			Dictionary<string, object> _i = (Dictionary<string,object>)_item;
			string item_id = _i["item_id"].ToString();
			if ( item_id.CompareTo( _id ) == 0 )
			{
				_sum += int.Parse(_i["amount"].ToString());
			}
		}
		return _sum;
	}

	/// <summary>
	/// Finds the first entry whose "idx" equals the argument and returns that same dictionary, so
	/// edits to it change the stored list; null when absent.
	/// </summary>
	public Dictionary<string,object> getItemIdx( int idx ){
		foreach( object _item in m_items ){
			Dictionary<string,object> _i = (Dictionary<string,object>)_item;
			if ( int.Parse(_i["idx"].ToString()) == idx )
			{
				return _i;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Matches by "idx" and copies only "amount" from the update; other fields of the stored item
	/// stay as they were. Returns false when no entry has that idx, which addItem uses to decide to
	/// append.
	/// </summary>
	public bool updateItem( Dictionary<string,object> updateitem ){
		int idx = int.Parse(updateitem["idx"].ToString());
		foreach( Dictionary<string,object> _i in m_items ){
			int _idx = int.Parse(_i["idx"].ToString());
			if ( idx == _idx )
			{
				_i["amount"] = updateitem["amount"];
				return true;
			}
		}
		return false;
	}
	
	public void updateItems( ArrayList items ){
		foreach( Dictionary<string,object> _i in items ){
			updateItem( _i );
		}
	}
	
	/// <summary>
	/// Upsert: an existing idx only gets its amount replaced, while a new idx appends the caller's
	/// own dictionary to the list.
	/// </summary>
	public void addItem( Dictionary<string,object> additem ){
		if ( !updateItem( additem ) )
		{
			m_items.Add( additem );
		}
	}
	
	public void addItems( ArrayList additems ){
		foreach( Dictionary<string,object> _i in additems ){
			addItem( _i );
		}
	}
	
	
	
	/// <summary>
	/// Scans from the end and removes only the first match found, so one call removes at most one
	/// entry per idx; the backward scan keeps indices valid while removing.
	/// </summary>
	public void removeItem( Dictionary<string,object> removeItem ){
		int idx = int.Parse( removeItem["idx"].ToString() );
		
		for( int i = m_items.Count-1; i >= 0; --i )
		{
			Dictionary<string,object> _item = (Dictionary<string,object>)m_items[i];
			int _idx = int.Parse( _item["idx"].ToString() );
			if ( idx == _idx )
			{
				m_items.RemoveAt(i);
				break;
			}
		}
	}
	
	public void removeItems( ArrayList removeItems ){
		foreach( Dictionary<string,object> _i in removeItems ){
			removeItem( _i );
		}
	}
	
	/// <summary>
	/// Same removal as the dictionary overload, but given the idx directly.
	/// </summary>
	public void removeItem( int removeidx ){
		
		for( int i = m_items.Count-1; i >= 0; --i )
		{
			Dictionary<string,object> _item = (Dictionary<string,object>)m_items[i];
			int _idx = int.Parse( _item["idx"].ToString() );
			if ( removeidx == _idx )
			{
				m_items.RemoveAt(i);
				break;
			}
		}
	}
	/*
	 *
	 * 장비
	*/

	public float getEquipmentItemValue( Dictionary<string,object> item )
	{
		// Interpolates linearly between the equipment's min and max values across its levels.
		// Example: min 10, max 50 and a highest level_max of 5 give a step of 40/4 = 10, so level
		// 3 yields 10 + 10*2 = 30.
		string weapon_id = item["item_id"].ToString();
		string grade = item["grade"].ToString();
		Dictionary<string,object> equipment = (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByAnyKey( "equipments_list", weapon_id, "weapon_id" );
		Dictionary<string,object> level_max = (Dictionary<string,object>)equipment["level_max"];
		Dictionary<string,object> values = (Dictionary<string,object>)equipment["values"];
		float _min=0, _max=0;
		// An empty string for min or max counts as 0 instead of being parsed.
		if ( values["min"].ToString().Length > 0 )
		{
			_min = float.Parse(values["min"].ToString());
		}
		if ( values["max"].ToString().Length > 0 )
		{
			_max = float.Parse(values["max"].ToString());
		}

		// level_max may hold several entries; the highest of them is used as the top level.
		float _level_max = 0;
		foreach( KeyValuePair<string,object> lm in level_max )
		{
			float _max_level = float.Parse( lm.Value.ToString() );
			if ( _level_max < _max_level )
			{
				_level_max = _max_level;
			}
		}

		float _level = SYDefine.convertObjectToFloat( item, "level" );

		// With one level or none there is no range to spread over, and this guard also avoids
		// dividing by zero below.
		if ( _level_max <= 1 )
		{
			return 0;
		}

		return _min + ( ( _max - _min ) / ( _level_max - 1 ) ) * ( _level - 1 );
	}
	
	
	// 미션 정보
	private Dictionary<string,object> m_MissionInfo;
	private Dictionary<string,object> m_monsters;
	/// <summary>
	/// m_monsters maps a stage number (as a string) to a list of columns, and each column is a list
	/// of row entries. Returns null when there is no mission loaded, no such stage, or col or row
	/// lies past the end.
	/// </summary>
	public Dictionary<string,object> getMissionData( int stage, int col, int row ){
		if ( m_monsters ==
			null ){
			return null;
		}
		if ( !m_monsters.ContainsKey( stage.ToString() ) ){
			return null;
		}
		ArrayList col_info = m_monsters[stage.ToString()] as ArrayList;
		if ( col_info.Count <= col ){
			return null;
		}
		ArrayList row_info = col_info[col] as ArrayList;
		if ( row_info.Count <= row ){
			return null;
		}
		return (Dictionary<string,object>)row_info[row];
	}
	
	/// <summary>
	/// Reports whether the loaded mission has monster data for the stage, which can be checked
	/// before asking getMissionData for cells.
	/// </summary>
	public bool checkMissionData( int stage ){
		if ( !m_monsters.ContainsKey( stage.ToString() ) ){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Replaced by the "info" of each successful raid start or raid load response.
	/// </summary>
	private Dictionary<string,object> m_info_raid = new Dictionary<string,object>();
	public Dictionary<string,object> getRaidData(){
		return m_info_raid;
	}

	private Dictionary<string, object> m_UserInfo;
	public Dictionary<string, object> getUserInfo()
	{
		return m_UserInfo;
	}

	/// <summary>
	/// Set from login or PvP end responses, or directly through setPvpTicket; updateEnergy
	/// recharges it in place.
	/// </summary>
	private Dictionary<string, object> m_PvpTicket;
	
	private Dictionary<string, object> m_PvpInfo;
	public Dictionary<string, object> getPvpInfo()
	{
		return m_PvpInfo;
	}
	
	/// <summary>
	/// Holds the PvP info from before the last battle so the result screen can compare old and new
	/// values.
	/// </summary>
	private Dictionary<string, object> m_PvpInfoBefore;
	public Dictionary<string, object> getPvpInfoBefore()
	{
		return m_PvpInfoBefore;
	}
	
	public Dictionary<string, object> getPvpTicket()
	{
		return m_PvpTicket;
	}
	
	public void setPvpTicket( Dictionary<string, object> pvpTicket )
	{
		m_PvpTicket = pvpTicket;
	}
	
	/// <summary>
	/// Total spendable cash is paid cash plus gifted cash; for example 100 and 20 give 120.
	/// </summary>
	public int getUserCash()
	{
		int cash = SYDefine.convertObjectToInt(m_UserInfo,"cash");
		int cash_gift = SYDefine.convertObjectToInt(m_UserInfo,"cash_gift");
		return cash + cash_gift;
	}
	
	public string getUserInfo( string key )
	{
		return SYDefine.convertObjectToString( m_UserInfo, key );
	}
	
	
	public int getUserInfoToInt( string key )
	{
		return SYDefine.convertObjectToInt( m_UserInfo, key );
	}
	
	/// <summary>
	/// Values are stored as strings, in line with how the other fields of the user info are
	/// written.
	/// </summary>
	public void setUserInfo( string key, string value )
	{
		m_UserInfo[key] = value;
	}
	
	/// <summary>
	/// Parses the current string, adds the delta and stores the result back as a string: "50" plus
	/// 25 becomes "75". Throws if the key is missing or not numeric.
	/// </summary>
	public void sumUserInfo( string key, int value )
	{
		int val = int.Parse( m_UserInfo[key].ToString() );
		m_UserInfo[key] = (val + value).ToString();
	}
	
	public int getRaidAttackResult()
	{
		// Reads the attack result from the latest stored response, so it depends on a raid
		// response having been kept with setResult or a handler.
		Dictionary<string,object> attack_result = (Dictionary<string,object>)getResult("attack_result");
		return int.Parse( attack_result["status"].ToString() );
	}
	
	
	// 미션 정보
	private Dictionary<string,object> m_Mission_Clear_History = new Dictionary<string,object>();

	/// <summary>
	/// Clear history maps the mission type number (as a string) to the list of cleared dungeon ids.
	/// Contains compares objects, so ids must be stored as strings to match need_dungeon_id.
	/// </summary>
	public bool checkOpenMission( int type, string need_dungeon_id )
	{
		ArrayList dungeongs = SYDefine.convertObjectToArray( m_Mission_Clear_History, type.ToString() );
		return dungeongs.Contains( need_dungeon_id );
	}
	
	public Dictionary<string,object> GetMissionClearHistory(){
		return m_Mission_Clear_History;
	}
	
	/// <summary>
	/// True when the dungeon is not yet in the clear history for that type.
	/// </summary>
	public bool newDungeon( int _type, string _dungeonId )
	{
		if (!checkOpenMission(_type, _dungeonId )){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Remembers, per mission type, the last uncleared dungeon the player entered; dungeons already
	/// cleared are not recorded.
	/// </summary>
	public void SetAdmissionDungeon( int _type, string _dungeonId )
	{
		if (!checkOpenMission(_type, _dungeonId )){
			PlayerPrefs.SetString("AdmissionDungeon_"+_type, _dungeonId);
		}
	}
	
	/// <summary>
	/// True only for an uncleared dungeon that differs from the one saved by SetAdmissionDungeon.
	/// Example: after entering "D5", "D5" returns false while "D6" returns true.
	/// </summary>
	public bool GetNewDungeon( int _type, string _dungeonId )
	{
		if (!checkOpenMission(_type, _dungeonId ))
		{
			string dungeon = PlayerPrefs.GetString("AdmissionDungeon_"+_type);
			if(!_dungeonId.Equals(dungeon))
            {
                return true;
            }
		}
		return false;
	}
	
	/// <summary>
	/// Returns the saved dungeon for the type; the _dungeonId parameter is not used.
	/// </summary>
	public string AdmissionDungeonId(int _type, string _dungeonId)
	{
		return PlayerPrefs.GetString("AdmissionDungeon_"+_type);
	}
	
	// 스토리 정보
	private ArrayList m_StoryInfo;
	/// <summary>
	/// Returns the "value" of the first story entry with the given type, or an empty string when
	/// the list is unset or nothing matches.
	/// </summary>
	public string getStoryValue( string type )
	{
	    if ( m_StoryInfo == null )
		{
			return string.Empty;
		}
		foreach( Dictionary<string,object> story in m_StoryInfo )
		{
			if ( type.Equals( SYDefine.convertObjectToString( story, "type" ) ) )
			{
				return SYDefine.convertObjectToString( story, "value" );
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Returns the matching story dictionary itself, so requestStoryUpdate can change its value in
	/// place.
	/// </summary>
	public Dictionary<string,object> getStoryData( string type )
	{
		foreach( Dictionary<string,object> story in m_StoryInfo )
		{
			if ( type.Equals( SYDefine.convertObjectToString( story, "type" ) ) )
			{
				return story;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Only checks whether an entry of that type exists, whatever its value; login uses this to
	/// decide whether to start the tutorial.
	/// </summary>
	public bool getIsStory( string type )
	{
		foreach( Dictionary<string,object> story in m_StoryInfo )
		{
			if ( type.Equals( SYDefine.convertObjectToString( story, "type" ) ) )
			{
				return true;
			}
		}
		return false;
	}
	
	// dbeast info
	private ArrayList m_dbeastList;
	/// <summary>
	/// Linear search over owned beast ids; every entry is cast to string while iterating.
	/// </summary>
	public bool getIsDbeast( string dbeast_id )
	{
		foreach( string _dbeast_id in m_dbeastList )
		{
			if ( _dbeast_id.Equals( dbeast_id ) )
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Adds the id only if it is absent, so repeated calls do not create duplicates.
	/// </summary>
	public void AddDbeast( string dbeast_id )
	{
		if( !m_dbeastList.Contains(dbeast_id) ) {
			m_dbeastList.Add(dbeast_id);
		}
	}
	
	private ArrayList m_EventPoint;
	
	/// <summary>
	/// Upsert keyed by "point_id": an existing entry gets new point and coin values, otherwise a
	/// new entry is appended. Values are stored as ints here, while login data may hold strings, so
	/// readers use convertObjectToInt.
	/// </summary>
	public void setEventPoint( string id, int point, int coin )
	{
		foreach( Dictionary<string,object> story in m_EventPoint )
		{
			string point_id = SYDefine.convertObjectToString( story, "point_id" );
			if ( point_id.Equals( id ) )
			{
				story["point"] = point;
				story["coin"] = coin;
				return;
			}
		}
		
		m_EventPoint.Add( new Dictionary<string,object>(){
			{"point_id",id},
			{"point",point},
			{"coin",coin},
		});
	}
	/// <summary>
	/// "GOLD" and "CASH" are answered from user info (cash being paid plus gifted); any other id
	/// returns that event's "coin", or 0 when the event is not in the list.
	/// </summary>
	public int getEventPoint( string id )
	{
		if ( id.Equals("GOLD") )
		{
			return SYDefine.convertObjectToInt(m_UserInfo,"gold");
		}
		if ( id.Equals("CASH") )
		{
			return getUserCash();
		}
		
		foreach( Dictionary<string,object> story in m_EventPoint )
		{
			string point_id = SYDefine.convertObjectToString( story, "point_id" );
			if ( point_id.Equals( id ) )
			{
				return SYDefine.convertObjectToInt( story, "coin" );
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Unlike getEventPoint, this returns the accumulated "point" value rather than the coin
	/// balance.
	/// </summary>
	public int getEventSumPoint( string id )
	{
		
		foreach( Dictionary<string,object> story in m_EventPoint )
		{
			string point_id = SYDefine.convertObjectToString( story, "point_id" );
			if ( point_id.Equals( id ) )
			{
				return SYDefine.convertObjectToInt( story, "point" );
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Holds the whole response of the last mission start, mission clear or raid clear, so result
	/// screens can read fields that are not copied elsewhere.
	/// </summary>
	Dictionary<string,object> m_temp_result = null;
	public object getResult( string key ){
		if ( m_temp_result == null )
		{
			return null;
		}
		if ( !m_temp_result.ContainsKey( key ) )
		{
			return null;
		}
		return m_temp_result[key];
	}
	public void setResult( Dictionary<string,object> dic )
	{
		m_temp_result = dic;
	}
	public Dictionary<string,object> getResult()
	{
		return m_temp_result;
	}
	
	/*
	 *
	 * 유저 정보
	*/
	
	public void accountCheck(){
		// Asks the server to check the account; resultAccountCheck then decides whether to pick a
		// character, retry with new ids, or log in.
		WebObject obj = new WebObject();
		obj.WebEvent += resultAccountCheck;
		obj.setParam("command","account_check");
		WebConnector.Instance.request(obj);
	}
	public void resultAccountCheck(Dictionary<string,object> result){
		// The state is cast straight to string before parsing, so the response must carry it as a
		// string.
		int resultState = int.Parse((string)result["state"]);
		// The server wants a sub-account choice, so the character selection layer replaces the
		// current one and login waits.
		if ( resultState == (int)SYDefine.eRESULT.ACCOUNT_SUB_ID )
		{
			SYSceneManager.Instance.replaceLayer( Layer_Index.CharacterSelectUI );
			return;
		}
		// The server asks for fresh identifiers: new user and sub ids are generated and stored on
		// SYMainManager before login is retried with them.
		if ( resultState == (int)SYDefine.eRESULT.ACCOUNT_CHECK_RELOAD_USERIF_UID )
		{
			string userid = SYDefine.NewUniqueID();
			string subid = SYDefine.NewSubID();
			
			SYMainManager.Instance.userid = userid;
			SYMainManager.Instance.subid = subid;
			login();
			
			return;
		}
		
		// Any state other than the three handled here is ignored without feedback.
		if ( resultState == (int)SYDefine.eRESULT.OK )
		{
			login();
			return;
		}
	}
	
	//
	public void requestTimeSync()
	{
		// Requests the server clock so the client offset can be set before energy is recharged.
		WebObject obj = new WebObject();
		obj.WebEvent += resultTimeSync;
		obj.setParam("command","server_date");
		WebConnector.Instance.request(obj);
	}
	
	public void resultTimeSync(Dictionary<string,object> result)
	{
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			long server_time = long.Parse( result["date"].ToString() );
			long client_time = SYDefine.getNowTimeStamp();
			// Offset is client minus server: client 5000 and server 4990 give 10. Login recomputes
			// this from login_date, so whichever response arrives last wins.
			get_Server_SyncTime = client_time - server_time;
		}
	}
	
	
	/*
	 * called request account check
	 */
	
    private bool m_IsUserLogin = false;
    /// <summary>
    /// Becomes true only after a successful login response has filled the data and started scene
    /// loading.
    /// </summary>
    public bool IsUserLogin{
        get {
            return m_IsUserLogin;
        }
    }
    
    /// <summary>
    /// Sends the login command; every piece of session data is loaded by resultLogin.
    /// </summary>
    public void login()
	{
		WebObject obj = new WebObject();
		obj.WebEvent += resultLogin;
		obj.setParam("command","login");
		WebConnector.Instance.request(obj);
	}
	
	/// <summary>
	/// Handles the login response the same way as the account check for the sub-id and reload
	/// states. On OK it fills the user, PvP, character, item, clan, story, beast and event-point
	/// data, syncs the clock and then picks the first scene.
	/// </summary>
	public void resultLogin(Dictionary<string,object> result)
	{
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.ACCOUNT_SUB_ID )
		{
			SYSceneManager.Instance.replaceLayer( Layer_Index.CharacterSelectUI );
			return;
		}
		
		if ( resultState == (int)SYDefine.eRESULT.ACCOUNT_CHECK_RELOAD_USERIF_UID )
		{
			string userid = SYDefine.NewUniqueID();
			string subid = SYDefine.NewSubID();
			
			SYMainManager.Instance.userid = userid;
			SYMainManager.Instance.subid = subid;
			login();
			
			return;
		}
		
		if ( resultState == (int)SYDefine.eRESULT.OK ) 
		{
			// 푸시 스킴 설정목록 선언
			int login_count = PlayerPrefs.GetInt("login_count", 0);
			// Counts successful logins on this device; the count is saved immediately so it
			// survives a crash.
			PlayerPrefs.SetInt("login_count", login_count + 1);
			PlayerPrefs.Save();
			
			Dictionary<string, object> _dic_push = SYDefine.convertObjectToDictionary(result, "push");
			if (_dic_push != null)
			{
				// Each push setting is enabled only when its value is exactly 1.
				int _event = SYDefine.convertObjectToInt(_dic_push, "event");
				int _arena = SYDefine.convertObjectToInt(_dic_push, "arena");
				int _notice = SYDefine.convertObjectToInt(_dic_push, "notice");
				SYMainManager.Instance.IsPushEvent = (_event == 1 ? true : false);
				SYMainManager.Instance.IsPushArena = (_arena == 1 ? true : false);
				SYMainManager.Instance.IsPushNotice = (_notice == 1 ? true : false);
			}
		 
			// Replaces the whole user info, so values changed locally before this point are
			// discarded.
			m_UserInfo = SYDefine.convertObjectToDictionary( result, "info" );
			
			if ( result.ContainsKey("pvp_ticket"))
			{
				m_PvpTicket = SYDefine.convertObjectToDictionary( result, "pvp_ticket" );
			}
			
			// The PvP info must be set before updatePvpInfoToToday, which reads it to fill the
			// daily cache.
			m_PvpInfo = SYDefine.convertObjectToDictionary( result, "pvp_info" );
			updatePvpInfoToToday();
			
			ArrayList characters = SYDefine.convertObjectToArray(result,"characters");
			ArrayList positions = SYDefine.convertObjectToArray(result,"character_positions");
			ArrayList equipments = SYDefine.convertObjectToArray(result,"equipments");
			ArrayList equipment_mount = SYDefine.convertObjectToArray(result,"equipment_mount_info");
			
			// Refills the existing character info in place, building an equipment info from the
			// equipment list and mount data.
			m_CharacterInfo.init( characters, positions, new SYEquipmentInfo( equipments,equipment_mount ) );
			
			
			m_items = SYDefine.convertObjectToArray( result, "items" );
			
			m_item_mount_info = SYDefine.convertObjectToArray( result, "item_mount_info");
			
			// Sorts owned equipment by weapon type so equipment lists start in that order.
			SYSortUtility.sortEquipment( m_CharacterInfo.EquipInfo, SYSortUtility.SortType.WeaponType, false);
			
			Dictionary<string,object> mch = SYDefine.convertObjectToDictionary( result, "mission_clear_history" );
			
			// Null history entries become empty lists so later Contains and Add calls work. Keys
			// already held locally but missing from this response are kept.
			foreach( KeyValuePair<string,object> _mch in mch )
			{
				if ( _mch.Value == null )
				{
					m_Mission_Clear_History[_mch.Key] = new ArrayList();
				}
				else
				{
					m_Mission_Clear_History[_mch.Key] = _mch.Value;
				}
				
			}
			
			m_clan_info = SYDefine.convertObjectToDictionary( result, "clan_info" );
			
			// Server login_date gives the clock offset: local 2000 and login_date 1995 give 5.
			long login_date = long.Parse( m_UserInfo["login_date"].ToString() );
			long login_client_date = SYDefine.getNowTimeStamp();
			get_Server_SyncTime = login_client_date - login_date;
			
			m_StoryInfo = SYDefine.convertObjectToArray( result, "story_info" );
			m_dbeastList = SYDefine.convertObjectToArray( result, "dbeasts" );
			 m_EventPoint = SYDefine.convertObjectToArray( result, "event_point" );
			// A debug step set on the tutorial manager forces the mission or smithy tutorial
			// regardless of saved story progress.
			if(SYTutorialManager.Instance.m_DebugStep == SYTutorialManager.eTutorialDebugStep.mission)
            {
				SYTutorialManager.Instance.startTutorialGame();
			}
		    else if(SYTutorialManager.Instance.m_DebugStep == SYTutorialManager.eTutorialDebugStep.smith)
            {
                SYTutorialManager.Instance.IsTutorial = true;
			    SYLoadingManager.Instance.runLoadingScene( Layer_Index.Smithy );
			}
			else
			{
	            // Normal routing: with no "tutorial" story entry the tutorial game starts, "step1"
	            // resumes at the smithy, and any other value opens the main scene and asks for the
	            // login bonus.
	            if ( !getIsStory("tutorial") )
                {
	                SYTutorialManager.Instance.startTutorialGame();
	            }
	            else
                {
	                if ( getStoryValue( "tutorial" ).Equals( "step1" ) )
	                {
						SYTutorialManager.Instance.IsTutorial = true;
	                	SYLoadingManager.Instance.runLoadingScene( Layer_Index.Smithy );
		            }
		            else
		            {
			         	SYLoadingManager.Instance.runLoadingScene( Layer_Index.Main );
			         	
			         	RequestLoginBonus();
		            }
	            }
			}
		  
			// Set after scene loading has started, so code that checks IsUserLogin sees all login
			// data already filled.
			m_IsUserLogin = true;
		}else{
			
		}
	}
	
	/// <summary>
	/// Caches today's PvP win and lose counts under "pvp_today_quest", set to expire at the reset
	/// hour from the game settings. Reads made with the reset timer enabled then drop it after that
	/// time.
	/// </summary>
	public void updatePvpInfoToToday()
	{
		if(m_PvpInfo != null)
		{
			Dictionary<string, object> info = new Dictionary<string, object>()
			{
				{"win_today", SYDefine.convertObjectToString(m_PvpInfo, "win_today")},
				{"lose_today", SYDefine.convertObjectToString(m_PvpInfo, "lose_today")}
			};
			Dictionary<string, object> game_settings = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings");
			int pvp_hour = SYDefine.convertObjectToInt(game_settings, "pvp_result_reward_reset_hour");
			DateTime restTime = SYDefine.getCalcResetTimer(pvp_hour);
			setCachingData("pvp_today_quest", info, restTime);
		}
	}
	
	public void RequestLoginBonus()
	{
		// Only called from the normal login path into the main scene.
		WebObject webObject = new WebObject();
		webObject.WebEvent += resulLoginBonus;
		webObject.setParam("command", "login_bonus");
		WebConnector.Instance.request(webObject);
	}
	
	private void resulLoginBonus(Dictionary<string, object> _result)
	{
		int resultState = SYDefine.convertObjectToInt(_result["state"]);
		if(resultState == (int)SYDefine.eRESULT.OK)
		{
			ArrayList loginBonusInfo = SYDefine.convertObjectToArray(_result,"info");
			// The last entry of "info" is taken as today's bonus, so the list must not be empty.
			Dictionary<string, object> todayInfo = (Dictionary<string, object>)loginBonusInfo[loginBonusInfo.Count -1];
			Dictionary<string, object> todayBonus = SYDefine.convertObjectToDictionary(todayInfo, "reward");
			// The popup appears only when today's entry carries a "reward" dictionary.
			if(todayBonus != null)
			{
				SYPopupManager.Instance.pushPopup( Popup_Index.LoginBonus, todayInfo);	
			}
		}
	}
	
	
	
	/*
	 * called request load mission
	 */
	public void loadMission( int type, int area, int dungeon ){
		// Type, area and dungeon are stored on the game logic before the request, because
		// resultMission and clearMission read them back from there.
		SYGameLogicProcess.Instance.MissionType = type;
		SYGameLogicProcess.Instance.AreaNO = area;
		SYGameLogicProcess.Instance.DungeonNO = dungeon;
		WebObject obj = new WebObject();
		obj.WebEvent += resultMission;
		obj.setParam("command","mission_start");
		obj.setParam("type", type);
		obj.setParam("area", area);
		obj.setParam("dungeon", dungeon);
		WebConnector.Instance.request(obj);
	}

	
	/// <summary>
	/// On OK, keeps the response, looks up the mission definition, loads the monster grid and
	/// refreshes ap. It then either fetches helper data or goes straight to the story or mission
	/// scene.
	/// </summary>
	public void resultMission( Dictionary<string,object> result ){
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			m_temp_result = result;
			int _mission_code = SYDefine.convertObjectToInt( result, "mission_code" );
			// 미션 정보 얻음
			switch ( SYGameLogicProcess.Instance.MissionType )
			{
				// Types 1 and 3 read the normal mission list and type 2 the daily list; any other
				// type leaves m_MissionInfo as the previous mission set it.
				case 1:
					m_MissionInfo = (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByCode( "mission_list", _mission_code );
					break;
				case 2:
					m_MissionInfo = (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByCode( "mission_daily_list", _mission_code );
					break;
				case 3:
					m_MissionInfo = (Dictionary<string,object>)SYGameInfoManager.Instance.getInfoByCode( "mission_list", _mission_code );
					break;
			}
			SYGameLogicProcess.Instance.MissionBg = SYDefine.convertObjectToString( m_MissionInfo, "dungeon_bg" );
			SYGameLogicProcess.Instance.DungeonID = SYDefine.convertObjectToString( m_MissionInfo, "dungeon_id" );
			
			// Stage count is the number of stage keys in the monster map, used by getMissionData
			// and checkMissionData.
			m_monsters = SYDefine.convertObjectToDictionary( result, "monsters" );
			// 몬스터 정보 얻음
			SYGameLogicProcess.Instance.MaxStage = m_monsters.Count;
			
			// Starting a mission spends ap, so the server's ap fields overwrite the local ones.
			m_UserInfo["ap"] = result["ap"];
			m_UserInfo["ap_elapsed_time"] = result["ap_elapsed_time"];
			m_UserInfo["ap_charge_date"] = result["ap_charge_date"];
			m_mission_rewards = SYDefine.convertObjectToDictionary( result, "rewards" );
			
			Dictionary<string,object> story = SYDefine.convertObjectToDictionary( result, "story" );
			SYStoryLogicProcess.Instance.settingStory( story );
			
			string helper = SYDefine.convertObjectToString( result, "helper" );
			// With a helper, scene loading moves to resultHelperInfo, which runs once the helper's
			// roster arrives; without one the old friend roster is cleared first.
			if ( helper.Length > 0 )
			{
				requestHelperInfo( helper );
			}
			else
			{
				m_FriendInfo = null;
				if ( SYStoryLogicProcess.Instance.haveStory( SYStoryLogicProcess.eStoryShowType.StartMission ) )
				{
					SYLoadingManager.Instance.runLoadingScene( Layer_Index.Story );
				}
				else
				{
					SYLoadingManager.Instance.runLoadingPushScene( Layer_Index.Mission );
				}
			}
		}else{
			
		}
	}
	
	/// <summary>
	/// Fetches another user's characters and equipment at helper detail level.
	/// </summary>
	public void requestHelperInfo( string user_id )
	{
		WebObject obj = new WebObject();
		obj.WebEvent += resultHelperInfo;
		obj.setParam("command","user_info");
		obj.setParam("who", user_id);
		obj.setParam("detail_level","helper");
		WebConnector.Instance.request(obj);
	}
	
	/// <summary>
	/// Builds a new roster for the helper, then loads the story scene when the mission has a start
	/// story, otherwise the mission scene, exactly as resultMission does.
	/// </summary>
	public void resultHelperInfo( Dictionary<string,object> result )
	{
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			ArrayList characters = SYDefine.convertObjectToArray(result,"characters");
			ArrayList equipment_mount = SYDefine.convertObjectToArray(result,"equipment_mount_info");
			ArrayList equipments = SYDefine.convertObjectToArray(result,"equipments");
			m_FriendInfo = new SYCharacterInfo();
			m_FriendInfo.init( characters, new SYEquipmentInfo( equipments,equipment_mount ) );
			if ( SYStoryLogicProcess.Instance.haveStory( SYStoryLogicProcess.eStoryShowType.StartMission ) )
			{
				SYLoadingManager.Instance.runLoadingScene( Layer_Index.Story );
			}
			else
			{
				SYLoadingManager.Instance.runLoadingPushScene( Layer_Index.Mission );
			}
			
		}else{
			
		}
	}
	
	/*
	 * called request clear mission
	 */
	public void clearMission(){
		// Sends every joined player id as a JSON array together with the stored type, area and
		// dungeon of the mission being cleared.
		JSONObject json = new JSONObject( );
		foreach( string pid in SYGameLogicProcess.Instance.JoinPlayes )
		{
			json.Add( pid );
		}
		
		WebObject obj = new WebObject();
		obj.WebEvent += resultClearMission;
		obj.setParam("command","mission_clear");
		obj.setParam("type", SYGameLogicProcess.Instance.MissionType);
		obj.setParam("area", SYGameLogicProcess.Instance.AreaNO);
		obj.setParam("dungeon", SYGameLogicProcess.Instance.DungeonNO);
		obj.setParam("characters", json.print() );
		
		// Items used in battle are saved under KEY_USEITEM; the key is deleted only after a
		// successful clear, so a failed request keeps the record.
		string itemObj = PlayerPrefs.GetString( SYDefine.KEY_USEITEM , string.Empty );
		if ( itemObj.Length > 0 )
		{
			obj.setParam("used_item_object", itemObj);
		}
		
		WebConnector.Instance.request(obj);
	}
	
	/// <summary>
	/// Sends a story update marking the tutorial at "step1", but routes the response through
	/// resultClearMission, so it is processed like a mission clear.
	/// </summary>
	public void requestTutorialMission(){
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultClearMission;
		webObject.setParam("command", "story_update");
		webObject.setParam("type", "tutorial");
		webObject.setParam("value", "step1");
		WebConnector.Instance.request(webObject);
	}
	
	private int m_takeEventPoint=0;
	
	/// <summary>
	/// Read-once: returns the event points gained in the last clear and resets the stored value to
	/// 0.
	/// </summary>
	public int TakeEventPoint {
		get {
			int _temp = m_takeEventPoint;
			m_takeEventPoint = 0;
			return _temp;
		}
	}
	
	/// <summary>
	/// Applies a mission clear: used and reward items, character and equipment changes, currencies,
	/// ap, leader change, event points, the win effect and the clear history, in that order.
	/// </summary>
	public void resultClearMission( Dictionary<string,object> result ){
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			m_temp_result = result;
			// The server has consumed the recorded item usage, so the saved record is dropped to
			// avoid sending it again.
			PlayerPrefs.DeleteKey(SYDefine.KEY_USEITEM);
			
			Dictionary<string,object> used_item_results = SYDefine.convertObjectToDictionary(result, "used_item_results");
			if ( used_item_results != null )
			{
				Instance.updateItems( SYDefine.convertObjectToArray(used_item_results,"updated") );
				Instance.removeItems( SYDefine.convertObjectToArray(used_item_results,"removed") );
			}
			
			// 존재하는 캐릭터 null
			ArrayList chars = SYDefine.convertObjectToArray(result,"chars");
			// Old character data is cleared before the "chars" list is applied, so only the
			// returned characters carry fresh values.
			m_CharacterInfo.clearOldCharacter();
			foreach( Dictionary<string,object> _c in chars )
			{
				m_CharacterInfo.setCharacterData(_c);
			}
			
			
			// 보상 아이템 업데이트
			Dictionary<string,object> item_results = SYDefine.convertObjectToDictionary(result, "reward_item_results");
			if ( item_results != null ) {
				ArrayList updated_item = SYDefine.convertObjectToArray(item_results,"update");
				ArrayList new_item = SYDefine.convertObjectToArray(item_results,"new");
				// Both lists go through addItem, so updated stacks change amount by idx and new
				// stacks are appended.
				addItems( updated_item );
				addItems( new_item );
			}
			
			Dictionary<string,object> equipment_results = SYDefine.convertObjectToDictionary(result, "reward_equipment_results");
			if ( equipment_results != null ) {
				ArrayList new_equipment = SYDefine.convertObjectToArray(equipment_results,"new");
				m_CharacterInfo.EquipInfo.addEquipments( new_equipment );
			}
			
			// 보유 머니
			m_UserInfo["gold"] = SYDefine.convertObjectToInt(result, "gold").ToString();
			m_UserInfo["gacha_point"] = SYDefine.convertObjectToInt(result, "gacha_point").ToString();
			
			// ap fields are copied only when present, so a response without them leaves the local
			// energy alone.
			if ( result.ContainsKey("ap") ) {
				m_UserInfo["ap"] = result["ap"];
			}
			if ( result.ContainsKey("ap_elapsed_time") ) {
				m_UserInfo["ap_elapsed_time"] = result["ap_elapsed_time"];
			}
			if ( result.ContainsKey("ap_charge_date") ) {
				m_UserInfo["ap_charge_date"] = result["ap_charge_date"];
			}
			if ( result.ContainsKey("ap_max") ) {
				m_UserInfo["ap_max"] = result["ap_max"];
			}
			
			ArrayList characters = SYDefine.convertObjectToArray(result,"characters");
			// Each added character also raises the add flag, which a later
			// CheckCharacter_Add_reload read consumes.
			foreach( Dictionary<string,object> c in characters )
			{
				m_CharacterInfo.setCharacterData( c );
				m_CheckCharacter_Add_reload = true;
			}
			
			ArrayList mount = SYDefine.convertObjectToArray(result,"equipment_mount_info");
			foreach( Dictionary<string,object> c in mount )
			{
				m_CharacterInfo.EquipInfo.addEquip( c );
			}
			
			ArrayList equips = SYDefine.convertObjectToArray(result,"equipments");
			m_CharacterInfo.EquipInfo.addEquipments( equips );
			
			ArrayList chars_removed = SYDefine.convertObjectToArray(result,"characters_removed");
			// Removed ids drop both the character and its equipment mount, and raise the remove
			// flag.
			foreach( string c in chars_removed )
			{
				m_CharacterInfo.removeCharacterData( c );
				m_CharacterInfo.EquipInfo.removeEquip( c );
				m_CheckCharacter_Remove_reload = true;
			}
			
			string leader_changed = SYDefine.convertObjectToString( result, "leader_changed" );
			// Only a leader id longer than one character is applied; shorter values are treated as
			// no change.
			if ( leader_changed.Length > 1 )
			{
				CharacterInfo.setCharacterLeader( leader_changed );
			}
			
			if ( result.ContainsKey( "event_point" ) ) {
				Dictionary<string,object> event_point = SYDefine.convertObjectToDictionary( result, "event_point" );
				setEventPoint( SYDefine.convertObjectToString(event_point,"id"), SYDefine.convertObjectToInt(event_point,"point"), SYDefine.convertObjectToInt(event_point,"coin") );
				// The gain is kept separately for TakeEventPoint, while the totals go through
				// setEventPoint.
				m_takeEventPoint = SYDefine.convertObjectToInt(event_point,"add_point");
			}
			
			SYEffectManager.Instance.pushEffect(Effect_Index.Battle_Win);
			
			
			// 던전 클리어 처리
			string dungeonId = SYGameLogicProcess.Instance.DungeonID;
			// Adds the current dungeon to the cleared list for the current mission type unless it
			// is already there, so newDungeon reports it as cleared afterwards.
			ArrayList dungeons = SYDefine.convertObjectToArray( m_Mission_Clear_History, SYGameLogicProcess.Instance.MissionType.ToString() );
			if ( !dungeons.Contains( dungeonId ) ) {
				dungeons.Add( dungeonId );
			}
		}else{
			
		}
	}
	
	/// <summary>
	/// Sends items used outside a mission clear; nothing is sent when no usage was saved.
	/// </summary>
	public void requestUseItemList() {
		string itemObj = PlayerPrefs.GetString( SYDefine.KEY_USEITEM , string.Empty );
		
		if ( itemObj.Length == 0 ) {
			return;
		}
		
		WebObject webObject = new WebObject();
		webObject.WebEvent += responseUseItemList;
		webObject.setParam("command","items_use");
		webObject.setParam("item_object", itemObj);
		WebConnector.Instance.request(webObject);
	}
	
	private void responseUseItemList( Dictionary<string,object> result )
	{
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			// Same cleanup as a mission clear: the saved usage is deleted and the updated and
			// removed stacks are applied.
			PlayerPrefs.DeleteKey(SYDefine.KEY_USEITEM);
			
			Dictionary<string,object> used_item_results = SYDefine.convertObjectToDictionary(result, "results");
			if ( used_item_results != null )
			{
				Instance.updateItems( SYDefine.convertObjectToArray(used_item_results,"updated") );
				Instance.removeItems( SYDefine.convertObjectToArray(used_item_results,"removed") );
			}
		}
	}
	
	/// <summary>
	/// startRaid resets m_IsContinueRaid to false, so the flag is set only after that call for
	/// resultStartRaid to take the continue path.
	/// </summary>
	public void loadRaidContinue( string boss_id, string owner = null ){
		startRaid( boss_id, owner );
		m_IsContinueRaid = true;
	}
	
	/// <summary>
	/// The raid owner is kept from start or load until requestClearRaid sends it and then clears
	/// it.
	/// </summary>
	private string m_owner = null;
	private bool m_IsContinueRaid;
	/// <summary>
	/// Starts an attack on an existing raid boss, passing the owner only when one is given.
	/// </summary>
	public void startRaid( string boss_id, string owner = null ){
		
		m_owner = owner;
		
		m_IsContinueRaid = false;
		
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultStartRaid;
		webObject.setParam("command","raid_start");
		webObject.setParam("boss_id", boss_id);
		
		if ( owner != null ) {
			webObject.setParam("owner", owner);
		}
		
		WebConnector.Instance.request(webObject);
	}
	
	public void resultStartRaid( Dictionary<string,object> result ){
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			
			// The raid info is replaced outright; bp fields are copied only when present.
			m_info_raid = (Dictionary<string,object>)result["info"];
			
			if ( result.ContainsKey("bp") ) {
				m_UserInfo["bp"] = result["bp"];
			}
			if ( result.ContainsKey("bp_elapsed_time") ) {
				m_UserInfo["bp_elapsed_time"] = result["bp_elapsed_time"];
			}
			if ( result.ContainsKey("bp_charge_date") ) {
				m_UserInfo["bp_charge_date"] = result["bp_charge_date"];
			}
			
			// Effects and UI are closed before moving on, so the raid begins from a clean screen.
			SYEffectManager.Instance.close();
			SYSceneManager.Instance.removeAll_UI();
			
			// A continued raid loads the raid scene directly; a fresh raid plays the raid effect
			// instead.
			if ( m_IsContinueRaid )
			{
				SYLoadingManager.Instance.runLoadingScene( Layer_Index.Raid );
			}
			else
			{
				SYEffectManager.Instance.pushEffect( Effect_Index.Raid );
			}
		}else if ( resultState == (int)SYDefine.eRESULT.ERROR ) {
			// On ERROR the attack status picks the message, and the popup's confirm button returns
			// to the raid list.
			Dictionary<string,object> attack_result = SYDefine.convertObjectToDictionary(result, "attack_result");
			int status = SYDefine.convertObjectToInt( attack_result, "status" );
			
			PopupCommon popup = PopupCommon.show();
			popup.setTitle( Define.GetSYServerText(97017) );
			popup.addDoneButton( Define.GetSYServerText(22026), popupRaidFailed ); // 확인
			// Timeout and invalid data have their own texts; any other status shows a generic
			// system error.
			switch ( status )
			{
				case (int)SYDefine.eATTACK.TIMEOUT :
					string msg = Define.GetSYServerText(22037);
					popup.setMessage( msg );
					break;
				case (int)SYDefine.eATTACK.INVALID_DATA :
					popup.setMessage( Define.GetSYServerText(22025) );
					break;
				default :
					popup.setMessage("System Error!");
					break;
			}
		}else{
			
		}
	}
	
	/// <summary>
	/// Same flow as startRaid, but through the boss spawn command; its handler also refreshes
	/// summon_stone.
	/// </summary>
	public void loadRaid( string boss_id, string owner = null ){
		m_owner = owner;

		m_IsContinueRaid = false;
		
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultLoadRaid;
		webObject.setParam("command","raid_boss_spawn_v2");
		webObject.setParam("boss_id", boss_id);
		
		if ( owner != null ) {
			webObject.setParam("owner", owner);
		}
		
		WebConnector.Instance.request(webObject);
	}
	
	
	/// <summary>
	/// Mirrors resultStartRaid apart from the extra summon_stone update and having no error popup.
	/// </summary>
	public void resultLoadRaid( Dictionary<string,object> result ){
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			m_info_raid = (Dictionary<string,object>)result["info"];
			if ( result.ContainsKey("bp") ) {
				m_UserInfo["bp"] = result["bp"];
			}
			if ( result.ContainsKey("bp_elapsed_time") ) {
				m_UserInfo["bp_elapsed_time"] = result["bp_elapsed_time"];
			}
			if ( result.ContainsKey("bp_charge_date") ) {
				m_UserInfo["bp_charge_date"] = result["bp_charge_date"];
			}
			if ( result.ContainsKey("summon_stone") ) {
				m_UserInfo["summon_stone"] = result["summon_stone"];
			}
			
			
			SYEffectManager.Instance.close();
			SYSceneManager.Instance.removeAll_UI();
			
			if ( m_IsContinueRaid )
			{
				SYLoadingManager.Instance.runLoadingScene( Layer_Index.Raid );
			}
			else
			{
				SYEffectManager.Instance.pushEffect( Effect_Index.Raid );
			}
		}else{
			
		}
	}
	
	/*
	 * called clear mission
	 */
	public void requestClearRaid( string characters, int bp, int damage, string boss_id ){
		// Reports raid damage and bp spent; a stored owner is sent once and then cleared, so the
		// next raid starts without it.
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultClearRaid;
		webObject.setParam("command","raid_clear_v2");
		webObject.setParam("characters", characters);
		
		webObject.setParam("bp", bp);
		webObject.setParam("damage", damage);
		webObject.setParam("boss_id", boss_id);
		if ( m_owner != null ) {
			webObject.setParam("owner", m_owner);
			m_owner = null;
		}
		WebConnector.Instance.request(webObject);
	}
	
	/// <summary>
	/// Applies job level-ups (existing jobs updated, new jobs added), refreshes bp and gacha
	/// points, and records the gacha reward before the attack animation starts.
	/// </summary>
	public void resultClearRaid( Dictionary<string,object> result ){
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			m_temp_result = result;
			
			Dictionary<string,object> levelup_result = SYDefine.convertObjectToDictionary(result, "levelup_result");
			ArrayList levelup_result_list = SYDefine.convertObjectToArray( levelup_result, "list");
			foreach( Dictionary<string,object> _c in levelup_result_list )
			{
				m_CharacterInfo.setJobData(_c);
			}
			
			ArrayList levelup_result_new = SYDefine.convertObjectToArray( levelup_result, "new");
			foreach( Dictionary<string,object> _c in levelup_result_new )
			{
				m_CharacterInfo.addJobData(_c);
			}
			
			if ( result.ContainsKey("bp") ) {
				m_UserInfo["bp"] = result["bp"];
			}
			if ( result.ContainsKey("bp_elapsed_time") ) {
				m_UserInfo["bp_elapsed_time"] = result["bp_elapsed_time"];
			}
			if ( result.ContainsKey("bp_charge_date") ) {
				m_UserInfo["bp_charge_date"] = result["bp_charge_date"];
			}
			if ( result.ContainsKey("gacha_point") ) {
				m_UserInfo["gacha_point"] = result["gacha_point"];
			}
			
			// The reward falls back to 0 so a value from an earlier raid is not shown again.
			if ( result.ContainsKey("gacha_point_reward"))
			{
				SYRaidLogicProcess.Instance.raid_gacha_point_reward = SYDefine.convertObjectToInt(result, "gacha_point_reward");
			}
			else
			{
				SYRaidLogicProcess.Instance.raid_gacha_point_reward = 0;
			}
			
			// The attack starts only after the data is refreshed, so the result display sees the
			// new values.
			SYRaidLogicProcess.Instance.startAttack();
			
		}else if ( resultState == (int)SYDefine.eRESULT.ERROR ) {
				// Same error handling as a failed raid start, ending in the same popup and return
				// to the raid list.
				Dictionary<string,object> attack_result = SYDefine.convertObjectToDictionary(result, "attack_result");
				int status = SYDefine.convertObjectToInt( attack_result, "status" );
				
				PopupCommon popup = PopupCommon.show();
				popup.setTitle( Define.GetSYServerText(97017) );
				popup.addDoneButton( Define.GetSYServerText(22026), popupRaidFailed ); // 확인
				switch ( status )
				{
					case (int)SYDefine.eATTACK.TIMEOUT :
						string msg = Define.GetSYServerText(22037);
						popup.setMessage( msg );
						break;
					case (int)SYDefine.eATTACK.INVALID_DATA :
						popup.setMessage( Define.GetSYServerText(22025) );
						break;
					default :
						popup.setMessage("System Error!");
						break;
				}
		}else{
			
		}
	}
	
	private void popupRaidFailed( PopupCommon popup )
	{
		// 레이드 선택화면으로
		SYSceneManager.Instance.pushLayer( Layer_Index.RaidList );
	}
	
	/// <summary>
	/// On success the server returns the beast id in "info", and the handler appends it to the
	/// owned list without the duplicate check that AddDbeast makes.
	/// </summary>
	public void requestGetdbeast( string raid_id )
	{
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultGetdbeast;
		webObject.setParam("command","raid_get_dbeast");
		webObject.setParam("raid_id", raid_id);
		WebConnector.Instance.request(webObject);
	}
	
	private void resultGetdbeast( Dictionary<string,object> result )
	{
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			string dbeast_id = SYDefine.convertObjectToString(result, "info");
			m_dbeastList.Add( dbeast_id );
		}
	}
	
	/// <summary>
	/// Buys a revival in the current mission; the charge is taken from cash.
	/// </summary>
	public void requestRevival(){
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultRevival;
		webObject.setParam("command","mission_revival");
		WebConnector.Instance.request(webObject);
	}

	/// <summary>
	/// After the cash update, players are revived and refilled, the turn order restarts with the
	/// first ally, and the next turn begins.
	/// </summary>
	public void resultRevival( Dictionary<string,object> result ){
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			m_UserInfo["cash"] = result["cash"];
            m_UserInfo["cash_gift"] = result["cash_gift"];
			SYGameLogicProcess.Instance.revivePlayers();
			SYGameLogicProcess.Instance.fillPlayer();			
			SYGameLogicProcess.Instance.resetTurnFirstAlly();
			SYGameLogicProcess.Instance.nextTurn(null,0,true);
		}
	}
	
	/// <summary>
	/// Remembers the opponent chosen in requestPvpInfo, because requestPvpEnd sends it back as
	/// battle_user_id.
	/// </summary>
	private string m_pvp_userid = string.Empty;
	public void requestPvpInfo( string user_id ){
		m_pvp_userid = user_id;
		WebObject webObject = new WebObject();
		webObject.WebEvent += resulPvpInfo;
		webObject.setParam("command","user_info");
		webObject.setParam("who", m_pvp_userid);
		webObject.setParam("detail_level","pvp");
		WebConnector.Instance.request(webObject);
	}

	/// <summary>
	/// Builds the opponent's roster at PvP detail level and then loads the PvP battle scene.
	/// </summary>
	public void resulPvpInfo( Dictionary<string,object> result ){
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			
			ArrayList characters = SYDefine.convertObjectToArray(result,"characters");
			ArrayList positions = SYDefine.convertObjectToArray(result,"character_positions");
			ArrayList equipment_mount = SYDefine.convertObjectToArray(result,"equipment_mount_info");
			ArrayList equipments = SYDefine.convertObjectToArray(result,"equipments");
			
			m_PVPTargetInfo = new SYCharacterInfo( characters, positions, new SYEquipmentInfo( equipments,equipment_mount ) );
			SYLoadingManager.Instance.runLoadingScene( Layer_Index.BattlePVP );

		}else{
			
		}
	}
	
	
	/// <summary>
	/// Reports the battle result with the joined player ids and any bonus PvP points from the game
	/// logic.
	/// </summary>
	public void requestPvpEnd( int result ){
		JSONObject json = new JSONObject( );
		foreach( string pid in SYGameLogicProcess.Instance.JoinPlayes )
		{
			json.Add( pid );
		}

		
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultPvpEnd;
		webObject.setParam("command","pvp_v2_battle_end");
		webObject.setParam("battle_user_id", m_pvp_userid);
		webObject.setParam("battle_result", result);
		webObject.setParam("characters", json.print() );
		webObject.setParam( "bonus_point" , SYGameLogicProcess.Instance.getAddPVPPoint() );
		WebConnector.Instance.request(webObject);
	}
	
	
	
	/// <summary>
	/// Applies a PvP result: cached ranking data is dropped, job level-ups applied, currencies,
	/// energy, items, equipment and ticket refreshed, PvP info rotated, reward caches set, and the
	/// win or lose effect played.
	/// </summary>
	public void resultPvpEnd( Dictionary<string,object> result ){
		int resultState = int.Parse((string)result["state"]);
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
			
			// Removing the cached PvP info and ranking forces the screens to fetch them again
			// after the battle.
			SYGameDataManager.Instance.removeCachingData("pvp_v2_info");
			SYGameDataManager.Instance.removeCachingData("pvp_v2_ranking_info");
			
			Dictionary<string,object> levelup_result = SYDefine.convertObjectToDictionary(result, "levelup_result");
			ArrayList levelup_result_list = SYDefine.convertObjectToArray( levelup_result, "list");
			foreach( Dictionary<string,object> _c in levelup_result_list )
			{
				m_CharacterInfo.setJobData(_c);
			}
			
			ArrayList levelup_result_new = SYDefine.convertObjectToArray( levelup_result, "new");
			foreach( Dictionary<string,object> _c in levelup_result_new )
			{
				m_CharacterInfo.addJobData(_c);
			}
			
			if ( result.ContainsKey("cash") ) {
				m_UserInfo["cash"] = result["cash"];
			}
			if ( result.ContainsKey("cash_gift") ) {
				m_UserInfo["cash_gift"] = result["cash_gift"];
			}
			if ( result.ContainsKey("gold") ) {
				m_UserInfo["gold"] = result["gold"];
			}
			if ( result.ContainsKey("gacha_point") ) {
				m_UserInfo["gacha_point"] = result["gacha_point"];
			}
			if ( result.ContainsKey("summon_stone") ) {
				m_UserInfo["summon_stone"] = result["summon_stone"];
			}

			if ( result.ContainsKey("ap") ) {
				m_UserInfo["ap"] = result["ap"];
			}
			if ( result.ContainsKey("ap_elapsed_time") ) {
				m_UserInfo["ap_elapsed_time"] = result["ap_elapsed_time"];
			}
			if ( result.ContainsKey("ap_charge_date") ) {
				m_UserInfo["ap_charge_date"] = result["ap_charge_date"];
			}
			if ( result.ContainsKey("ap_max") ) {
				m_UserInfo["ap_max"] = result["ap_max"];
			}
			
			if ( result.ContainsKey("bp") ) {
				m_UserInfo["bp"] = result["bp"];
			}
			if ( result.ContainsKey("bp_elapsed_time") ) {
				m_UserInfo["bp_elapsed_time"] = result["bp_elapsed_time"];
			}
			if ( result.ContainsKey("bp_charge_date") ) {
				m_UserInfo["bp_charge_date"] = result["bp_charge_date"];
			}
			
			Dictionary<string,object> item_results = SYDefine.convertObjectToDictionary(result, "items");
			if ( item_results != null ) {
				ArrayList updated_item = SYDefine.convertObjectToArray(item_results,"update");
				ArrayList new_item = SYDefine.convertObjectToArray(item_results,"new");
				addItems( updated_item );
				addItems( new_item );
			}
			
			
			Dictionary<string,object> equipment_results = SYDefine.convertObjectToDictionary(result, "equipments");
			if ( equipment_results != null ) {
				ArrayList new_equipment = SYDefine.convertObjectToArray(equipment_results,"new");
				m_CharacterInfo.EquipInfo.addEquipments( new_equipment );
			}
			
			
			if ( result.ContainsKey("pvp_ticket") ) {
				m_PvpTicket = SYDefine.convertObjectToDictionary( result, "pvp_ticket" );
			}
			
			
			// The previous info moves to m_PvpInfoBefore before the new result replaces it, then
			// the daily cache is rebuilt from the new values.
			m_PvpInfoBefore = m_PvpInfo;
			m_PvpInfo = SYDefine.convertObjectToDictionary( result, "result" );
			updatePvpInfoToToday();
			
			
			
			// Each reward list caches only its last entry; an empty list removes the key, so an
			// old reward is not shown again.
			ArrayList reward_straight_win = SYDefine.convertObjectToArray(result, "reward_straight_win");
			if(reward_straight_win.Count > 0)
			{
				setCachingData("reward_straight_win", reward_straight_win[reward_straight_win.Count-1]);
			}
			else
			{
				removeCachingData("reward_straight_win");
			}
			
			ArrayList reward_result_win = SYDefine.convertObjectToArray(result, "reward_result_win");
			if(reward_result_win.Count > 0)
			{
				setCachingData("reward_result_win", reward_result_win[reward_result_win.Count-1]);
			}
			else
			{
				removeCachingData("reward_result_win");
			}
			
			ArrayList reward_result_lose = SYDefine.convertObjectToArray(result, "reward_result_lose");
			if(reward_result_lose.Count > 0)
			{
				setCachingData("reward_result_lose", reward_result_lose[reward_result_lose.Count-1]);
			}
			else
			{
				removeCachingData("reward_result_lose");
			}
			
			ArrayList reward_class_up = SYDefine.convertObjectToArray(result, "reward_class_up");
			if(reward_class_up.Count > 0)
			{
				setCachingData("reward_class_up", reward_class_up[reward_class_up.Count-1]);
			}
			else
			{
				removeCachingData("reward_class_up");
			}
			
			// The win or lose effect follows the game logic's own outcome flag, not the value sent
			// to the server.
			SYEffectManager.Instance.pushEffect( SYGameLogicProcess.Instance.Is_PVP_Win ? Effect_Index.PVP_Win : Effect_Index.PVP_Lose );
		}else{
			
		}
	}
	
	/*
	 * 스토리업데이트 <update>
	 * tutorial
	 * @param type
	 * @param value
	 */
	public void requestStoryUpdate( string type, string value ){
		
		// Updates the local story entry first, adding one if missing; an unchanged value returns
		// early without contacting the server.
		Dictionary<string,object> story_info = getStoryData( type );
		if ( story_info != null )
		{
			if ( value.Equals( SYDefine.convertObjectToString( story_info, "value" ) ) )
			{
				return ;
			}
			story_info["value"] = value;
		}
		else
		{
			m_StoryInfo.Add( new Dictionary<string,object>(){{"type",type},{"value",value}} );
		}
		
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultStoryUpdate;
		webObject.setParam("command","story_update");
		webObject.setParam("type", type);
		webObject.setParam("value", value);
		WebConnector.Instance.request(webObject);
	}
	
	private void resultStoryUpdate( Dictionary<string,object> result ){
		int resultState = int.Parse((string)result["state"]);
		// The response changes nothing, since the local value was already updated before the
		// request.
		if ( resultState == (int)SYDefine.eRESULT.OK ) {
		  
		}
	}
	
	// 이벤트 상점 변수 선언
	private ArrayList m_EventBuyHistory;
	public ArrayList EventBuyHistory { get { return m_EventBuyHistory; } set{ m_EventBuyHistory = value; } }
	/// <summary>
	/// Looks up a purchase count by the triple (event id, shop id, shop index); returns 0 when
	/// there is no record.
	/// </summary>
	public int getEventBuyCount( string event_id, string shop_id, int shop_index )
	{
		foreach ( Dictionary<string, object> _buyCount in m_EventBuyHistory )
		{
			string _id = SYDefine.convertObjectToString( _buyCount, "event_id" );
			string _shop_id = SYDefine.convertObjectToString( _buyCount, "shop_id" );
			int _shop_index = SYDefine.convertObjectToInt( _buyCount, "shop_index" );
			int _count = SYDefine.convertObjectToInt( _buyCount, "count" );
			
			if ( _id.Equals(event_id) && _shop_id.Equals(shop_id) && shop_index == _shop_index ) {
				return _count;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Adds to an existing count, stored as a string: "2" plus 3 becomes "5". With no record, a new
	/// entry is appended starting from buy_count.
	/// </summary>
	public void addEventBuyCount( string event_id, string shop_id, int shop_index, int buy_count )
	{
		foreach ( Dictionary<string, object> _buyCount in m_EventBuyHistory )
		{
			string _id = SYDefine.convertObjectToString( _buyCount, "event_id" );
			string _shop_id = SYDefine.convertObjectToString( _buyCount, "shop_id" );
			int _shop_index = SYDefine.convertObjectToInt( _buyCount, "shop_index" );
			int _count = SYDefine.convertObjectToInt( _buyCount, "count" );
			
			if ( _id.Equals(event_id) && _shop_id.Equals(shop_id) && shop_index == _shop_index ) {
				_buyCount["count"]=(_count + buy_count).ToString();
				return;
			}
		}
		
		m_EventBuyHistory.Add(new Dictionary<string,object>(){
			{"event_id",event_id},{"shop_id",shop_id},{"shop_index",shop_index.ToString()},{"count",buy_count.ToString()}
		});
	}
	
	/// <summary>
	/// Same matching as addEventBuyCount, but overwrites the count instead of adding to it.
	/// </summary>
	public void setEventBuyCount( string event_id, string shop_id, int shop_index, int count ){
		foreach ( Dictionary<string, object> _buyCount in m_EventBuyHistory )
		{
			string _id = SYDefine.convertObjectToString( _buyCount, "event_id" );
			string _shop_id = SYDefine.convertObjectToString( _buyCount, "shop_id" );
			int _shop_index = SYDefine.convertObjectToInt( _buyCount, "shop_index" );
			
			if ( _id.Equals(event_id) && _shop_id.Equals(shop_id) && shop_index == _shop_index ) {
				_buyCount["count"]=count.ToString();
				return;
			}
		}
		
		m_EventBuyHistory.Add(new Dictionary<string,object>(){
			{"event_id",event_id},{"shop_id",shop_id},{"shop_index",shop_index.ToString()},{"count",count.ToString()}
		});
	}
	
	// 골드 상적 변수 선언
	private long m_EventGoldRefreshTimeStamp;
	public long EventGoldRefreshTimeStamp { get { return m_EventGoldRefreshTimeStamp; } set { m_EventGoldRefreshTimeStamp = value; } }
	private ArrayList m_EventGoldShopList;
	public ArrayList EventGoldShopList { get { return m_EventGoldShopList; } set{ m_EventGoldShopList = value; } }

	/// <summary>
	/// Records the buy count for a gold shop item by its index, appending a new entry when none
	/// matches.
	/// </summary>
	public void setEventGoldBuyCount( int item_index, int count )
	{
		foreach ( Dictionary<string,object> item_info in EventGoldShopList )
		{
			int _item_index = SYDefine.convertObjectToInt( item_info, "index" );
			if ( item_index == _item_index ) {
				item_info["buy_count"] = count.ToString();
				return;
			}
		}
		
		EventGoldShopList.Add( new Dictionary<string,object>() {
			{"index",item_index.ToString()},
			{"buy_count",count.ToString()}
		} );

	}
	
	/// <summary>
	/// Set only through SetMission; starts as None.
	/// </summary>
	private eMissionType missionType = eMissionType.None;
    /*
     *		Custom data
     */ 
	#region 
	private Dictionary<string,object> m_CachingData = new Dictionary<string, object>();
	/// <summary>
	/// Cached values can have an optional expiry time in this second map; keys without an entry
	/// here never expire.
	/// </summary>
	private Dictionary<string,DateTime> m_CachingResetTimer = new Dictionary<string, DateTime>();
	
	/// <summary>
	/// Stores the value together with the time after which reads using the reset timer will drop
	/// it.
	/// </summary>
	public void setCachingData( string key, object value, DateTime removeTime ){
		m_CachingData[key] = value;
		m_CachingResetTimer[key] = removeTime;
	}
	
	/// <summary>
	/// Only the value is replaced; an expiry set earlier for this key stays in force.
	/// </summary>
	public void setCachingData( string key, object value ){
		m_CachingData[key] = value;
	}
	
	/// <summary>
	/// Removes both the value and its expiry, so a later set without a time has no expiry.
	/// </summary>
	public void removeCachingData( string key ){
		m_CachingData.Remove(key);
		m_CachingResetTimer.Remove(key);
	}
	
	/// <summary>
	/// Expiry is checked only when isUseResetTimer is true; an expired entry is removed and null
	/// returned, while reads with false still return it.
	/// </summary>
	public object getCachingData( string key, bool isUseResetTimer ){
		if ( m_CachingData.ContainsKey(key) ){
			if(m_CachingResetTimer.ContainsKey(key))
			{
			  DateTime currentTime = SYDefine.getNowDateByLanguage();
			  DateTime resetTime = m_CachingResetTimer[key];
			  if(isUseResetTimer && resetTime < currentTime) {
				  removeCachingData(key);
				  return null;
			  }
		    }
			return m_CachingData[key];
		}
		return null;
	}
	
	/// <summary>
	/// Returns null when the key is missing or expired; otherwise casts, which throws if the cached
	/// value is not an ArrayList.
	/// </summary>
	public ArrayList getCachingDataToArray( string key, bool isUseResetTimer ){
		object _v = getCachingData( key, isUseResetTimer );
		if ( _v != null ){
			return (ArrayList)_v;
		}
		return null;
	}
	
	/// <summary>
	/// Same as the ArrayList helper, but casts to a dictionary.
	/// </summary>
	public Dictionary<string,object> getCachingDataToDictionary( string key, bool isUseResetTimer ){
		object _v = getCachingData( key, isUseResetTimer );
		if ( _v != null ){
			return (Dictionary<string,object>)_v;
		}
		return null;
	}
	#endregion 

    /*
     *		Set method : User,Mission,CharacterJobInfo,RecentMission
     */
	#region
	public void SetChangeUserInfo( Dictionary<string,object> _result ){
		
		// Only keys already in the user info are updated; new keys in _result are ignored.
		foreach(KeyValuePair<string,object>_info in _result){
			if(m_UserInfo.ContainsKey(_info.Key)){
				m_UserInfo[_info.Key] = _info.Value;
			}
		}
	}
	
	public void SetMission( eMissionType _missionType ){
		missionType = _missionType;
	}
	
	public eMissionType GetMissionType(){
		return missionType;
	}

    public void SetCharacterJobInfo( string _charaId ){
		
		// PlayerPrefs "charaInfoList" holds JSON mapping each character id to the job ids already
		// seen for it. With nothing saved, the full snapshot is built instead.
		string getCharaInfo = PlayerPrefs.GetString("charaInfoList");
        if( getCharaInfo.Length == 0 ) {
        	SetCharacterJobInfo();
			return;
		} else {
		
			JSONObject charaJson = new JSONObject( getCharaInfo );
			Dictionary<string,object> charaDic = SYDefine.JsonToDictionary(charaJson);
			ArrayList jobList = new ArrayList();
		
			ArrayList jobIdList = Instance.CharacterInfo.getJobList(_charaId);
			foreach( object _job in jobIdList ){
				Dictionary<string,object> _j = (Dictionary<string,object>)_job;
				string _jobId = _j["job_id"].ToString();
				jobList.Add(_jobId);
			}
			
			// The character's job list is replaced with its current jobs, then the whole map is
			// written back as JSON.
			if(charaDic.ContainsKey(_charaId))
			{
				charaDic[_charaId] = jobList;
			}
			else
			{
				charaDic.Add(_charaId, jobList);
			}
			
			JSONObject list = new JSONObject();
			foreach( KeyValuePair<string, object> _charaInfo in charaDic )
			{
				ArrayList jobIdList2 = (ArrayList)_charaInfo.Value;
				JSONObject job = new JSONObject();
				foreach(object _job in jobIdList2)
				{
					job.Add(_job.ToString());
				}
				list.AddField(_charaInfo.Key, job);
			}
			string print = list.print();
			PlayerPrefs.SetString("charaInfoList", print);
        }
    }

    public void SetCharacterJobInfo(){
		
		// Rebuilds the snapshot from every owned character and its current job ids, overwriting
		// whatever was saved.
		ArrayList charaList = Instance.CharacterInfo.getCharacterList();
		JSONObject charaInfoList = new JSONObject();
		
		foreach( object _c in charaList ){
			Dictionary<string,object> _chara = (Dictionary<string,object>)_c;
			string _charaId = _chara["character_id"].ToString();
			ArrayList jobList = Instance.CharacterInfo.getJobList(_charaId);
			JSONObject job_id = new JSONObject();
			
			foreach( object _job in jobList ){
				Dictionary<string,object> _j = (Dictionary<string,object>)_job;
				string _jobId = _j["job_id"].ToString();
				job_id.Add(_jobId);
			}
			charaInfoList.AddField(_charaId, job_id);
		}
		string list = charaInfoList.print();
		PlayerPrefs.SetString("charaInfoList", list);
    }
    
    /// <summary>
    /// True when the character, or the given job of that character, is missing from the saved
    /// snapshot, so it counts as new. With nothing saved, it builds the snapshot and returns false;
    /// a null jobId checks only the character.
    /// </summary>
    public bool GetCharacterJobInfo( string _charaId, string jobId ){
		string charaInfoList = PlayerPrefs.GetString("charaInfoList");
		if( charaInfoList.Length == 0 ) {
			SetCharacterJobInfo();		
		} else {
			JSONObject charaJson = new JSONObject( charaInfoList );
			Dictionary<string, object> charaInfoDic = SYDefine.JsonToDictionary(charaJson);
			if(!charaInfoDic.ContainsKey(_charaId)){
				return true;
			}
			if(jobId != null){
				ArrayList charaJobList = (ArrayList) charaInfoDic[_charaId];
				if(!charaJobList.Contains(jobId)){
					return true;
				}
			}
		}
		return false;
    }
    
    /// <summary>
    /// Saves the area number as a string; GetRecentMission returns an empty string when nothing is
    /// stored.
    /// </summary>
    public void SetRecentMission( int _area ){
		PlayerPrefs.SetString("RecentMission",_area.ToString());
	}
	
	public string GetRecentMission(){
		return PlayerPrefs.GetString("RecentMission");
	}
    #endregion
    
    /*
     *		Main UI Time
     */
	#region
    private float m_MainUITime;
    /// <summary>
    /// Set only through SetMainUITime and exposed read-only for the main UI.
    /// </summary>
    public float get_MainUITime{
		get{
			return m_MainUITime;
		}
	}
	
	/// <summary>
	/// Starts at 300 and has no setter, so it stays at that value.
	/// </summary>
	private float m_MainUIUpdateTime = 300;
	public float get_MainUIUpdateTime{
		get{
			return m_MainUIUpdateTime;
		}
	}
	
	private Dictionary<string,object> m_AlertInfo;
	
	/// <summary>
	/// Stores the alert data as given, replacing any previous data.
	/// </summary>
	public void SetAlertInfo( Dictionary<string,object> alertInfo ) {
		m_AlertInfo = alertInfo;
	}
	
	public Dictionary<string,object> GetAlertInfo() {
		return m_AlertInfo;
	}
	
	public void SetMainUITime( float mainUITime ){
		m_MainUITime = mainUITime;
    }
	#endregion
    /*
     *		event point
     */
    #region
    private ArrayList m_eventPointInfo;
    
	/// <summary>
	/// Private accessor for the second event point list, kept apart from m_EventPoint, which login
	/// fills.
	/// </summary>
	private ArrayList get_eventPointInfo{
		get{
			return m_eventPointInfo;
		}
	}
	
	public void SetEventPointInfo( ArrayList _eventPointInfo ){
		m_eventPointInfo = _eventPointInfo;
	}
	
	/// <summary>
	/// Returns -1 when this list was never set, 0 when the id is absent, otherwise the parsed
	/// "point". Example: an entry with point "12" gives 12.
	/// </summary>
	public int GetEventPoint( string _eventPointId ){
		if(m_eventPointInfo != null){
			foreach( Dictionary<string,object> _eventPoint in m_eventPointInfo ){
				string _pointId = _eventPoint["point_id"].ToString();
				if( _pointId.Equals( _eventPointId ) ){
					return int.Parse( _eventPoint["point"].ToString() );
				}
			}
			return 0;
		}else{
			return -1;
		}
	}
	
	/// <summary>
	/// Reads the id from the "id" key and stores it under "point_id", updating the matching entry
	/// or appending a new one. Nothing happens when the list was never set.
	/// </summary>
	public void SetEventPoint( Dictionary<string,object> _info )
    {
		string _pointId = SYDefine.convertObjectToString(_info, "id");
		if(m_eventPointInfo != null)
        {
			foreach( Dictionary<string,object> _eventPoint in m_eventPointInfo )
			{
				string _pointId2 = _eventPoint["point_id"].ToString();
				if( _pointId2.Equals( _pointId ) )
				{
					_eventPoint["point_id"] = _pointId;
					_eventPoint["point"] = _info["point"].ToString();
					return;
				}
			}
              
		    Dictionary<string, object> _newDic = new Dictionary<string, object>();
			_newDic.Add("point_id", _pointId);
			_newDic.Add("point", _info["point"].ToString());
			m_eventPointInfo.Add(_newDic);
		 }
	}   
    #endregion
}
