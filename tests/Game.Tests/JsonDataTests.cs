using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class JsonDataTests
	{
		static Dictionary<string, object> Row(params string[] pairs)
		{
			Dictionary<string, object> row = new Dictionary<string, object>();
			for (int i = 0; i < pairs.Length; i += 2)
				row[pairs[i]] = pairs[i + 1];
			return row;
		}

		// The "new job" marker: the character/job list is kept in PlayerPrefs as JSON text. The
		// first look stores what the player has; a job gained later reads as new (and so does an
		// unknown character) until the status screen stores the character's list again.
		[Fact]
		public void JobGainedAfterStoringIsNewUntilStoredAgain()
		{
			Engine.Reset();
			PlayerPrefs.DeleteKey("charaInfoList");
			// Marks the one-time cache wipe done, so the patch step leaves the data folder alone.
			PlayerPrefs.SetInt("Caching_Clean", 1);
			SYGameInfoManager.Instance.setData("job_list", new ArrayList {
				Row("job_id", "1", "code", "1"), Row("job_id", "2", "code", "2") });
			// Sheet lookups answer once the patch step has begun.
			SYGameInfoManager.Instance.startPatch();

			SYGameDataManager data = SYGameDataManager.Instance;
			Dictionary<string, object> chara = Row("character_id", "101", "idx", "1", "leader", "1", "job", "1");
			chara["job_info"] = new ArrayList { Row("character_id", "101", "job_id", "1") };
			data.CharacterInfo.setCharacterData(chara);

			Assert.False(data.GetCharacterJobInfo("101", "1"));

			data.CharacterInfo.addJobData(Row("character_id", "101", "job_id", "2"));
			Assert.True(data.GetCharacterJobInfo("101", "2"));
			Assert.False(data.GetCharacterJobInfo("101", "1"));
			Assert.True(data.GetCharacterJobInfo("102", null));

			data.SetCharacterJobInfo("101");
			Assert.False(data.GetCharacterJobInfo("101", "2"));
		}
	}
}
