using System;
using System.Collections;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class SYDefineTests
	{
		// A reply goes through JsonToDictionary and the converters: numbers given as text are parsed,
		// a missing key, a null value or a missing dictionary gives 0, "", false or null.
		[Fact]
		public void ConvertersReadParsedRepliesAndGiveDefaultsForMissingOrNull()
		{
			JSONObject json = new JSONObject("{\"state\":\"1\",\"rate\":\"0.5\",\"count\":7,\"flag\":\"1\",\"none\":null,"
				+ "\"list\":[{\"id\":\"a\"},{\"id\":\"b\"}],\"info\":{\"name\":\"x\"}}");
			Dictionary<string, object> result = SYDefine.JsonToDictionary(json);

			Assert.Equal(1, SYDefine.convertObjectToInt(result, "state"));
			Assert.Equal(0.5f, SYDefine.convertObjectToFloat(result, "rate"));
			Assert.Equal(7, SYDefine.convertObjectToInt(result["count"]));
			Assert.Equal("7", SYDefine.convertObjectToString(result, "count"));
			Assert.True(SYDefine.convertObjectToBool(result, "flag"));
			Assert.Equal("b", SYDefine.convertObjectToString(SYDefine.convertObjectToDictionary(SYDefine.convertObjectToArray(result, "list")[1]), "id"));
			Assert.Equal("x", SYDefine.convertObjectToString(SYDefine.convertObjectToDictionary(result, "info"), "name"));

			Assert.Equal(0, SYDefine.convertObjectToInt(result, "missing"));
			Assert.Equal(string.Empty, SYDefine.convertObjectToString(result, "none"));
			Assert.False(SYDefine.convertObjectToBool(result, "missing"));
			Assert.Null(SYDefine.convertObjectToArray(result, "missing"));
			Assert.Null(SYDefine.convertObjectToDictionary(result, "none"));
			Assert.Equal(0, SYDefine.convertObjectToInt(SYDefine.convertObjectToDictionary(result, "missing"), "status"));
		}

		// With the device clock one hour ahead of the server, the Japanese date is UTC - 1 h + 9 h,
		// and the reset at the hour that has already begun falls on the next day.
		[Fact]
		public void ServerDateUsesTheSyncOffsetAndResetTimerLooksAhead()
		{
			GameConfig.Language = (int)GameConfig.ELanguageType.JP;
			SYDefine.get_Server_SyncTime = 3600;
			try
			{
				DateTime now = SYDefine.getNowDateByLanguage();
				Assert.InRange((now - DateTime.UtcNow.AddHours(8)).TotalSeconds, -5, 5);

				DateTime reset = SYDefine.getCalcResetTimer(now.Hour);
				Assert.Equal(now.Hour, reset.Hour);
				Assert.Equal(0, reset.Minute);
				Assert.InRange((reset - now).TotalHours, 22, 24);
			}
			finally
			{
				SYDefine.get_Server_SyncTime = 0;
			}
		}
	}
}
