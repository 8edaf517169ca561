/*
 * Display data for one raid list row, read from a server raid entry. It carries an ownership flag
 * for the current user and a dbeast flag that is cleared when the player's game data already
 * reports that dbeast.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaidUIListInfo
{
	public string raidid;
	public string bossId;
	public int bossLevel;		//묘스터 레벨
	public int hp;				//묘스터 체력
	public string owner;
	public string ownerName;
	public float remainedSec;	//남은 시간
	public int status;

	public bool user;

	public int dbeast;
	public string dbeast_id;

	public RaidUIListInfo(Dictionary<string,object> result)
	{
		raidid = result["raid_id"].ToString();
		bossId = SYDefine.convertObjectToString( result, "id" );
		bossLevel = SYDefine.convertObjectToInt( result, "level" );
		hp = SYDefine.convertObjectToInt( result, "hp" );
		owner = SYDefine.convertObjectToString( result, "owner" );
		remainedSec = float.Parse(result["remained_sec"].ToString());
		// Ownership is an exact match between the logged-in user id and "owner".
		user = SYMainManager.Instance.userid.Equals(owner);
		status = SYDefine.convertObjectToInt(result["status"]);
		dbeast = SYDefine.convertObjectToInt(result, "dbeast" );
		dbeast_id = SYDefine.convertObjectToString( result, "dbeast_id" );
		ownerName = SYDefine.convertObjectToString( result, "owner_nickname" );

		if ( dbeast == 1 ) {
			dbeast = SYGameDataManager.Instance.getIsDbeast( dbeast_id ) == true ? 0 : dbeast;
		}
	}

	/// <summary>
	/// Repeats the constructor's check so the flag can be refreshed after game data changes; it
	/// only lowers 1 to 0 and never sets it back.
	/// </summary>
	public void ReSetDbeast()
	{
		if ( dbeast == 1 ) {
			dbeast = SYGameDataManager.Instance.getIsDbeast( dbeast_id ) == true ? 0 : dbeast;
		}
	}
}
