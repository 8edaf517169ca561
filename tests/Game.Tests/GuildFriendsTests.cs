using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.MainScreen;

namespace Game.Tests
{
	// Guild (menu → TheKnights), its chat, friends (menu → Invitation) and their messages.
	public class GuildFriendsTests : IClassFixture<MainScreen>
	{
		readonly MainScreen m;

		public GuildFriendsTests(MainScreen screen)
		{
			m = screen;
		}

		// A new launch (login: no guild), then menu → TheKnights; the guild tutorial page is closed if it shows.
		void ToGuild()
		{
			m.Launch();
			m.ToMainScreen();
			m.Run("send PopupLoginBonusUI OnClick", "frames 20", "send TopUserInfoUI OnMenuClick", "frames 20",
				"send PopupMenuUI_1 OnTheKnightsClick", "frames 30", "wait");
			if (Player.Program.FindObject("PopupTutorial_Ex_06") != null) m.Run("send PopupTutorial_Ex_06 OnClick", "frames 20");
		}

		string MakeGuild(string name)
		{
			m.Run("send GuildUI OnCreatGuildClick", "frames 20");
			if (name != null) m.Run("input inputName " + name);
			return m.RunWithConsole("send PopupGuildInputNameUI OnOkClick", "wait", "frames 20");
		}

		// Make a guild: an empty name and a slang word show the message and send nothing; a good name sends clan_make
		// and the guild opens from clan_info, its level's progress from clan_level_list.
		[Fact]
		public void MakeAGuild()
		{
			ToGuild();
			Assert.Equal(Layer_Index.Clan, SYSceneManager.Instance.nowLayerIndex);
			Assert.Contains("labelPageTitle: " + Define.GetSYServerText(30001), m.Run("show"));

			Assert.DoesNotContain("command=clan_make", MakeGuild(null));
			Assert.NotNull(Popup<PopupCommon>());
			Assert.Null(Popup<PopupGuildInputNameUI>());
			m.Run("send PopupCommon OnButtonDone", "frames 20");
			Assert.DoesNotContain("command=clan_make", MakeGuild("a fool"));
			Assert.NotNull(Popup<PopupCommon>());
			Assert.Null(SYGameDataManager.Instance.getClanInfo());
			m.Run("send PopupCommon OnButtonDone", "frames 20");

			string printed = MakeGuild("Knights");
			Assert.Contains("command=clan_make", printed);
			Assert.Contains("command=clan_info", printed);
			Assert.Equal("Knights", SYGameDataManager.Instance.getClanInfo()["clan_id"].ToString());
			string shown = m.Run("show");
			Assert.Contains("guildInfo/labelGuildName: Knights", shown);
			Assert.Contains("guildInfo/labelGuildLeaderName: Player", shown);
			Assert.Contains("guildInfo/labelGuildExp: 19%", shown);
			Assert.Contains("guildInfo/labelMemberCount: 3/10", shown);
		}

		// Without a guild, search and ask to join: the asked guild leaves the list; the other answers state 64, whose
		// message shows and the row stays.
		[Fact]
		public void JoinRequest()
		{
			ToGuild();
			m.Run("send GuildUI OnJoinGuildClick", "wait");
			Assert.Equal(new[] { "Dusk", "Dawn" }, Rows<ItmeGuildUI>().ConvertAll(r => r.labelGuildName.text));

			Assert.Contains("command=clan_join_request", m.RunWithConsole("send ItmeGuildUI OnJoinClick", "wait"));
			Assert.Equal(Define.GetSYServerText(31106), Popup<PopupCommon>().label_Title.text);
			Assert.Equal(new[] { "Dusk" }, Rows<ItmeGuildUI>().ConvertAll(r => r.labelGuildName.text));
			m.Run("send PopupCommon OnButtonDone", "frames 20");

			m.Run("send ItmeGuildUI OnJoinClick", "wait");
			Assert.Equal(Define.GetSYServerText(31109), Popup<PopupCommon>().label_Message.text);
			Assert.Single(Rows<ItmeGuildUI>());
			Assert.Null(SYGameDataManager.Instance.getClanInfo());
		}

		// In a guild, the join requests: an accept makes the player a member (the kick list shows them); the other
		// answers state 67, whose message shows, and is then denied.
		[Fact]
		public void AcceptAJoinRequest()
		{
			ToGuild();
			MakeGuild("Knights");
			m.Run("send GuildUI OnMenuClick", "send GuildUI OnApprovedClick", "wait");
			Assert.Equal(new[] { "Hale", "Gale" }, Rows<ItmeGuildConfirmUI>().ConvertAll(r => r.labelName.text));

			Assert.Contains("command=clan_join_request_accept", m.RunWithConsole("send ItmeGuildConfirmUI OnAcceptClick", "wait"));
			Assert.Equal(new[] { "Hale" }, Rows<ItmeGuildConfirmUI>().ConvertAll(r => r.labelName.text));
			Assert.Equal("4", SYGameDataManager.Instance.getClanInfo()["member_count"].ToString());
			m.Run("send PopupCommon OnButtonDone", "frames 20");

			m.Run("send ItmeGuildConfirmUI OnAcceptClick", "wait");
			Assert.Equal(Define.GetSYServerText(31118), Popup<PopupCommon>().label_Title.text);
			m.Run("send PopupCommon OnButtonDone", "frames 20", "send ItmeGuildConfirmUI OnDenyClick", "wait", "send PopupCommon OnButtonDone", "frames 20");
			Assert.Empty(Rows<ItmeGuildConfirmUI>());

			m.Run("send GuildUI OnHeaderBtnClick", "send GuildUI OnExpulsionClick");
			Assert.Contains("Gale", Rows<ItmeOut_DelegateUI>().ConvertAll(r => r.labelName.text));
			Assert.Contains("guildOutDelegate/labelMember: 4/10", m.Run("show"));
		}

		// The leader's leave opens the handover; backed out of, a later handover from the menu sends clan_delegate only
		// and the player stays in the guild.
		[Fact]
		public void AHandoverAfterABackedOutLeaveKeepsTheGuild()
		{
			ToGuild();
			MakeGuild("Knights");
			m.Run("send GuildUI OnMenuClick", "send GuildUI OnWithdrawalClick", "send GuildUI OnHeaderBtnClick", "send GuildUI OnReaderClick");

			string printed = m.RunWithConsole("send ItmeOut_DelegateUI OnOkClick", "wait");
			Assert.Contains("command=clan_delegate", printed);
			Assert.DoesNotContain("command=clan_withdraw", printed);
			Assert.NotNull(SYGameDataManager.Instance.getClanInfo());
		}

		// In a guild, kick a member out: clan_kick_out, the member leaves the list.
		[Fact]
		public void KickAMemberOut()
		{
			ToGuild();
			MakeGuild("Knights");
			m.Run("send GuildUI OnMenuClick", "send GuildUI OnExpulsionClick");
			Assert.Equal(new[] { "Aria", "Bram" }, Rows<ItmeOut_DelegateUI>().ConvertAll(r => r.labelName.text));

			Assert.Contains("command=clan_kick_out", m.RunWithConsole("send ItmeOut_DelegateUI OnOkClick", "wait"));
			Assert.Equal(Define.GetSYServerText(31122), Popup<PopupCommon>().label_Title.text);
			Assert.Equal(new[] { "Aria" }, Rows<ItmeOut_DelegateUI>().ConvertAll(r => r.labelName.text));
			Assert.Contains("guildOutDelegate/labelMember: 2/10", m.Run("show"));
		}

		// Guild chat: the talk so far from clan_talk_info; a slang word shows the message and sends nothing; a message is
		// sent with clan_talk and its row added.
		[Fact]
		public void GuildChatSend()
		{
			ToGuild();
			MakeGuild("Knights");
			m.Run("send GuildUI OnCommunityClick", "wait");
			Assert.Equal(new[] { "Raid tonight?", "Count me in." }, Rows<ItemGuildCaht>().ConvertAll(r => r.labelText.text));

			m.Run("input input you fool");
			Assert.DoesNotContain("command=clan_talk", m.RunWithConsole("send PopupWindowsUI OnSendMsgClick", "wait"));
			Assert.Equal(Define.GetSYServerText(31412), Popup<PopupCommon>().label_Message.text);
			m.Run("send PopupCommon OnButtonDone", "frames 20", "input input Hello");
			Assert.Contains("command=clan_talk", m.RunWithConsole("send PopupWindowsUI OnSendMsgClick", "wait"));
			Assert.Equal(new[] { "Raid tonight?", "Count me in.", "Hello" }, Rows<ItemGuildCaht>().ConvertAll(r => r.labelText.text));
		}
			// Menu → Invitation: the friends screen, one friend_list per kind; the sort popup's last-login button re-orders
		// the rows.
		[Fact]
		public void FriendsListWithASort()
		{
			SYPopupManager.Instance.closeAll();
			m.Run("send TopUserInfoUI OnMenuClick", "frames 20");
			Assert.Contains("command=friend_list", m.RunWithConsole("send PopupMenuUI_1 OnInvitationClick", "frames 30", "wait"));
			Assert.Equal(Layer_Index.Friends, SYSceneManager.Instance.nowLayerIndex);
			FriendsUI friends = SYSceneManager.Instance.NowLayer_UI.GetComponent<FriendsUI>();
			Assert.Equal(new[] { "Aria", "Bram", "Cyra", "", "" }, friends.labelNameList.ConvertAll(l => l.text));
			Assert.False(friends.buttonMessageList[3].activeSelf);

			m.Run("send FriendsUI OnFollowersClick", "wait");
			Assert.Equal(new[] { "Elin", "Finn", "", "", "" }, friends.labelNameList.ConvertAll(l => l.text));

			m.Run("send FriendsUI OnFollowingClick", "wait", "send FriendsUI OnSortClick", "frames 20");
			Assert.Equal(new[] { "Level", "Last login" }, Rows<ItemSortButton>().ConvertAll(b => b.labelButtonText.text));
			m.Run("send ItemSortButton OnClick", "frames 20");
			Assert.Null(Popup<PopupFriendsSortUI>());
			Assert.Equal(new[] { "Bram", "Aria", "Cyra", "", "" }, friends.labelNameList.ConvertAll(l => l.text));
		}

		// A row's message button: the talk with that friend from friend_talk_info; an empty message and a slang word send
		// nothing; a message is sent with friend_talk and shows on the player's side.
		[Fact]
		public void FriendMessageSent()
		{
			SYPopupManager.Instance.closeAll();
			m.Run("send TopUserInfoUI OnMenuClick", "frames 20", "send PopupMenuUI_1 OnInvitationClick", "frames 30", "wait");
			Assert.Contains("command=friend_talk_info", m.RunWithConsole("send FriendsUI OnMessageClick buttonMessageList0", "wait"));
			PopupMessageUI talk = Popup<PopupMessageUI>();
			Assert.Equal("Aria", talk.labelTitle.text);
			// The friend's line on the friend's side, the player's own on the player's.
			Assert.Equal("Thanks for the help!", Rows<ItemTalkBox>()[0].labelMessageHe.text);
			Assert.Equal("Raid again tomorrow?", Rows<ItemTalkBox>()[1].labelMessageMe.text);

			Assert.DoesNotContain("command=friend_talk", m.RunWithConsole("send PopupMessageUI OnSendMsgClick", "wait"));
			Assert.Null(Popup<PopupCommon>());
			m.Run("input input you fool");
			Assert.DoesNotContain("command=friend_talk", m.RunWithConsole("send PopupMessageUI OnSendMsgClick", "wait"));
			Assert.Equal(Define.GetSYServerText(97011), Popup<PopupCommon>().label_Message.text);
			m.Run("send PopupCommon OnButtonDone", "frames 20", "input input See you there");
			Assert.Contains("command=friend_talk", m.RunWithConsole("send PopupMessageUI OnSendMsgClick", "wait"));
			Assert.Equal("See you there", Rows<ItemTalkBox>()[2].labelMessageMe.text);
		}
	}
}
