using Xunit;

namespace Game.Tests
{
	public class EngineJoinTests
	{
		[Fact]
		public void EncryptNumberKeepsItsValueThroughSetAndSum()
		{
			SYEncryptNumber gold = new SYEncryptNumber(120);
			gold.sumValue(-20);
			Assert.Equal(100, gold.intValue());
			gold.sumValue(2.5f);
			Assert.Equal(102.5f, gold.floatValue());
		}

		[Fact]
		public void SheetCacheFormZipThenEncryptReadsBackAsTheReply()
		{
			// SYGameInfoManager stores a sheet reply zipped then encrypted and reads it by decrypting then unzipping.
			string reply = "{\"command\":\"text_list\",\"info\":[{\"id\":1,\"text\":\"시작\"}]}";
			string stored = aesCrypt.Encrypt(Zipper.ZipString(reply));
			Assert.DoesNotContain("text_list", stored);
			Assert.Equal(reply, Zipper.UnzipString(aesCrypt.Decrypt(stored)));
		}
	}
}
