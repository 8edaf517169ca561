/*
 * Holds one character's job level change, filled either from explicit values or from a result
 * dictionary holding the current and previous level and experience.
 */
using UnityEngine;
using System.Collections.Generic;

public class JobLevelUp
{
	public string jobId;
	public int level;
	public int exp;

	public int oldExp;
	public int oldLevel;

	public string charaId;

	/// <summary>
	/// This constructor sets no experience values, so exp and oldExp stay 0.
	/// </summary>
	public JobLevelUp (string _jobId, int _level, int _oldLevel, string _charaIdList )
	{
		jobId = _jobId;
		level = _level;
		oldLevel = _oldLevel;
		charaId = _charaIdList;
	}

	public JobLevelUp ( Dictionary<string, object> _info )
	{
		jobId = SYDefine.convertObjectToString( _info, "job_id" );
		level = SYDefine.convertObjectToInt( _info, "level" );
		exp = SYDefine.convertObjectToInt( _info, "exp" );
		charaId = SYDefine.convertObjectToString( _info, "character_id" );

		oldLevel = SYDefine.convertObjectToInt( _info, "level_previous" );
		oldExp = SYDefine.convertObjectToInt( _info, "exp_previous" );
	}

}
