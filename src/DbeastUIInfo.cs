/*
 * Builds the display data for one dbeast by id. It scans "dbeast_list" for the name, descriptions
 * and monster id, then scans "raid_boss_list" for the matching raid boss and reads its level and
 * HP. The id must exist in both lists, because the constructor indexes both results directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class DbeastUIInfo
{
	public string dbeastId;
	public string monsterId;
	public string dbeastName;
	public string dbeastDescription;
	public string dbeastAddEffect;
	public int deastLevel;
	public int deastHp;
	
	public DbeastUIInfo( string _dbeastId )
	{
		dbeastId = _dbeastId;

		Dictionary<string, object> dbeastInfo = GetDbeastInfo( dbeastId );

		dbeastName = dbeastInfo["name"].ToString();
		dbeastDescription = dbeastInfo["description"].ToString();
		dbeastAddEffect = dbeastInfo["summon_description"].ToString();
		monsterId = dbeastInfo["monster_id"].ToString();

		Dictionary<string, object> raidBossInfo = GetRaidBossInfo( dbeastId );
		Define_Status monsterStatus = new Define_Status();

		monsterStatus.setStatus( raidBossInfo );

		// Level comes straight from the raid boss entry, while HP is whatever Define_Status works
		// out after setStatus reads that same entry.
		deastLevel = int.Parse( raidBossInfo["level"].ToString() );
		deastHp = (int)monsterStatus.HP;
	}

	/// <summary>
	/// Linear scan that returns the first entry whose "dbeast_id" equals the id exactly, or null
	/// when none does.
	/// </summary>
	private Dictionary<string, object> GetRaidBossInfo( string _dbeastId )
	{
		ArrayList arrayList = (ArrayList)SYGameInfoManager.Instance.getData( "raid_boss_list" );
		
		foreach ( object boss in arrayList )
		{
			Dictionary<string,object> raidBoss = SYDefine.convertObjectToDictionary(boss);
			string entryDbeastId = raidBoss["dbeast_id"].ToString();
			if( entryDbeastId.Equals( _dbeastId ) )
			{
				return raidBoss;
			}	
		}
		
		return null;
	}

	private Dictionary<string, object> GetDbeastInfo( string _dbeastId )
	{
		ArrayList arrayList = (ArrayList)SYGameInfoManager.Instance.getData( "dbeast_list" );
		
		foreach ( object boss in arrayList )
		{
			Dictionary<string,object> raidBoss = SYDefine.convertObjectToDictionary(boss);
			string entryDbeastId = raidBoss["dbeast_id"].ToString();
			if( entryDbeastId.Equals( _dbeastId ) )
			{
				return raidBoss;
			}	
		}
		
		return null;
	}
}
