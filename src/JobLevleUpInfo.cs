/*
 * Reads a character's job level change from a result dictionary, then looks the job up in the
 * "job_list" game data to add its level-up type, level cap and skill table.
 */
using UnityEngine;
using System.Collections.Generic;

	public class JobLevleUpInfo
	{
		public string characterId;
		public int level;
		public int exp;
		public string jobId;
		public int levelOld;
		public int expOld;
		public int jobLevelMax;

		public int jobLevelUpType;

		public Dictionary<string, object> skillDic;

		public JobLevleUpInfo( Dictionary<string,object> _dic )
		{
			characterId = SYDefine.convertObjectToString( _dic, "character_id" );
			level = SYDefine.convertObjectToInt( _dic, "level" );
			jobId = SYDefine.convertObjectToString( _dic, "job_id" );
			levelOld = SYDefine.convertObjectToInt( _dic, "level_previous" );
			exp = SYDefine.convertObjectToInt( _dic, "exp" );
			expOld = SYDefine.convertObjectToInt( _dic, "exp_previous" );

			// The job must exist and carry "level_up_type", "skill" and "level_max"; "skill" must
			// already be a Dictionary<string, object>, or the cast throws.
			Dictionary<string, object> jobInfo = SYGameInfoManager.Instance.getInfoByJobID( "job_list", jobId );

			jobLevelUpType = int.Parse( jobInfo["level_up_type"].ToString() );
			skillDic = (Dictionary<string, object>)jobInfo["skill"];
			jobLevelMax = int.Parse( jobInfo["level_max"].ToString() );
		}
	}
