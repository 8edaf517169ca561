/*
 * Holds one raid boss entry read from a string-keyed dictionary, converting each field with
 * SYDefine helpers; the constructor fills the whole record and SetBossInfo later refreshes part of
 * it in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossInfo
{
	public string raidbossId;
	public string monsterId;
	public string name;
	public int level;
	public string dbeastId;
	public int exp;
	public string needArea;
	public int summonBP;
	public int summonStone;
	public int maxLevel;
	
	/// <summary>
	/// Keys read with the indexer must be present or a KeyNotFoundException is thrown; summon_bp,
	/// summon_stone and dbeast_id go through the overload that takes the dictionary and the key.
	/// </summary>
	public BossInfo(Dictionary<string, object> _info)
	{
		raidbossId = SYDefine.convertObjectToString(_info["raidboss_id"]);
		name = SYDefine.convertObjectToString(_info["name"]);
		level = SYDefine.convertObjectToInt(_info["level"]);
		monsterId = SYDefine.convertObjectToString(_info["monster_id"]);
		exp = SYDefine.convertObjectToInt(_info["exp"]);
		needArea = SYDefine.convertObjectToString(_info["need_area"]);

		summonBP = SYDefine.convertObjectToInt(_info, "summon_bp");
		summonStone = SYDefine.convertObjectToInt(_info, "summon_stone");
		
		dbeastId = SYDefine.convertObjectToString(_info, "dbeast_id");
	}
	
	public void SetBossInfo(Dictionary<string, object> _info)
	{
		raidbossId = SYDefine.convertObjectToString(_info["raidboss_id"]);
		name = SYDefine.convertObjectToString(_info["name"]);
		level = SYDefine.convertObjectToInt(_info["level"]);
		exp = SYDefine.convertObjectToInt(_info["exp"]);
		summonBP = SYDefine.convertObjectToInt(_info, "summon_bp");
		summonStone = SYDefine.convertObjectToInt(_info, "summon_stone");
	}
}
