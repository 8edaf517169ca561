using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.MainScreen;

namespace Game.Tests
{
	// The menu's own jobs (PopupMenuUI_1): options, web pages, invite, serial code, notices and banners.
	public class MenuJobsTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m;

		public MenuJobsTests(MainScreen screen)
		{
			m = screen;
			// Each job starts from the menu, opened over whatever the last one left.
			SYPopupManager.Instance.closeAll();
			m.Run("send TopUserInfoUI OnMenuClick", "frames 20");
		}

		// Typed commands with what they printed, including what the player and the in-process server write to the console
		// Setting: the sliders set the volumes and, on close, PlayerPrefs; effect off is kept at once; a changed push
		// flag is sent with push_on_off.
		[Fact]
		public void OptionsSetVolumesEffectAndPush()
		{
			m.Run("send PopupMenuUI_1 OnSettingClick", "frames 20", "input sliderBgm 0.25", "input sliderEffect 0",
				"send PopupOptionUI OnEffectOffClick", "send PopupOptionUI OnEventsOffClick");
			Assert.Equal(0.25f, SoundManager.Instance.GetBgmVolume());
			Assert.False(SYMainManager.Instance.IsShowEffect);
			Assert.Equal("off", PlayerPrefs.GetString("IsShowEffect"));

			string printed = m.RunWithConsole("send PopupOptionUI OnCancelClick", "wait");
			Assert.Contains("command=push_on_off", printed);
			Assert.False(SYMainManager.Instance.IsPushEvent);
			Assert.True(SYMainManager.Instance.IsPushArena);
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("Option_BGMVolume"));
			Assert.Equal("N", PlayerPrefs.GetString("SoundEffect"));
			Assert.Null(Popup<PopupOptionUI>());
		}

		// FAQ and terms open the settings sheet's addresses, support the PageURL page with the player's ids.
		[Fact]
		public void WebPagesOpenTheirAddresses()
		{
			string page = GameConfig.getServerInfo().PageURL;
			Assert.Contains("webview " + page + "nf_web/faq/", m.Run("send PopupMenuUI_1 OnFAQClick", "frames 5", "show"));
			m.Run("send PopupWebUI OnCancelClick", "frames 20");
			Assert.Contains("webview " + page + "nf_web/cs/?userid=" + SYMainManager.Instance.userid + "&character_name=Player&friend_code=F0000001",
				m.Run("send PopupMenuUI_1 OnSupportClick", "frames 5", "show"));
			m.Run("send PopupWebUI OnCancelClick", "frames 20");
			Assert.Contains("webview " + page + "nf_web/terms/", m.Run("send PopupMenuUI_1 OnVariousTermsClick", "frames 5", "show"));
		}

		// Invite: the friend code from login, the share addresses, the code on the clipboard.
		[Fact]
		public void InviteSharesTheFriendCode()
		{
			m.Run("send PopupMenuUI_1 OnInviteClick", "wait");
			Assert.Contains("labelUserCode: " + Define.GetSYServerText(52217) + "F0000001", m.Run("show"));
			string printed = m.RunWithConsole("send InviteUI OnLineClick", "send InviteUI OnTwitterClick", "send InviteUI OnMailClick");
			Assert.Contains("OpenURL http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(Define.GetSYServerText(52212, "F0000001")), printed);
			Assert.Contains("OpenURL https://twitter.com/intent/tweet?text=", printed);
			Assert.Contains("OpenURL mailto:me@example.com?subject=", printed);

			m.Run("send InviteUI OnClipboarClick");
			Assert.Equal("F0000001", GUIUtility.systemCopyBuffer);
		}

		// Serial code: an empty code sends nothing; a code is sent for the banner's event and the result shown.
		[Fact]
		public void SerialCodeIsSentAndItsResultShown()
		{
			m.Run("send PopupMenuUI_1 OnCampeignClick", "wait", "send serialBannerList0 OnScrollItemClick", "frames 20");
			Assert.NotNull(Popup<PopupCampeignUI>());

			Assert.DoesNotContain("command=serial_input", m.RunWithConsole("send PopupCampeignUI OnOkClick", "wait"));
			Assert.Null(Popup<PopupCommon>());

			Assert.Contains("command=serial_input", m.RunWithConsole("input inputCode ABCD-1234", "send PopupCampeignUI OnOkClick", "wait"));
			Assert.Equal(Define.GetSYServerText(54205), Popup<PopupCommon>().label_Message.text);
		}

		// A reply's notices open one web view after another; after the last the reply's own result is shown.
		[Fact]
		public void NoticesOfAReplyOpenOneAfterAnother()
		{
			string page = GameConfig.getServerInfo().PageURL;
			m.Run("send PopupMenuUI_1 OnCampeignClick", "wait", "send serialBannerList1 OnScrollItemClick", "frames 20",
				"input inputCode ABCD-1234", "send PopupCampeignUI OnOkClick", "wait");
			Assert.Contains("webview " + page + "nf_web/notice/?id=1", m.Run("show"));
			Assert.Null(Popup<PopupCommon>());
			Assert.Contains("webview " + page + "nf_web/notice/?id=2", m.Run("send PopupWebUI OnCancelClick", "frames 20", "show"));
			m.Run("send PopupWebUI OnCancelClick", "wait");
			Assert.Null(Popup<PopupWebUI>());
			Assert.NotNull(Popup<PopupCommon>());
		}

		// The invite screen's banner: its images downloaded, cached under the data folder by md5, shown; a tap opens the
		// screen whose number it holds.
		[Fact]
		public void BannerImagesAreCachedAndATapOpensItsScreen()
		{
			m.Run("send PopupMenuUI_1 OnInviteClick", "wait");
			BannerScript banner = ((InviteUI)UnityEngine.Object.FindObjectOfType(typeof(InviteUI))).banner;
			Assert.NotNull(banner.textureBanner.material.mainTexture);
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "invite_2.png")));
			Assert.Equal("91e42db1c66c0b276abf6234dc50b2eb", PlayerPrefs.GetString("BannerImage_invite_2.png"));

			m.Run("send banner OnBannerClick", "wait");
			Assert.Equal(Layer_Index.SerialUI, SYSceneManager.Instance.nowLayerIndex);
		}
	}
}
