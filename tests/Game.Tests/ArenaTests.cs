using System.Collections.Generic;
using System.Threading;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Xunit;

namespace Game.Tests
{
	// The main screen plus the arena server stand-in (as the game server's process runs it) on a free port, with a short
	// wait before GameStart.
	public class ArenaScreen : MainScreen, System.IDisposable
	{
		public ArenaServer Arena { get; private set; }

		public ArenaScreen()
		{
			Arena = ArenaServer.Start(0);
			Arena.GameStartDelay = 0.1f;
			Player.Settings.SmartFoxPort = Arena.Port;
		}

		// The arena battles' actions are left in SYActionManager (a plain static singleton), as they would be until the
		// app's process ends; they go with it here so that later battles start clean.
		public new void Dispose()
		{
			SYActionManager.Instance.clearAll();
			Player.Settings.SmartFoxPort = 0;
			Arena.Stop();
			base.Dispose();
		}
	}

	// The realtime arena as the README plays it with two players. Two game clients cannot share one process's static
	// engine, so the second player here is a plain Sfs2X client (the stand-in's SmartFox class) that sends what the
	// other game would send: login, join, Enter, its user variables, Ready, a move, an attack.
	public class ArenaTests : IClassFixture<ArenaScreen>
	{
		readonly ArenaScreen m_Game;
		readonly SmartFox m_Rival = new SmartFox();
		readonly List<BaseEvent> m_RivalExtensions = new List<BaseEvent>();

		public ArenaTests(ArenaScreen game)
		{
			m_Game = game;
			m_Rival.AddEventListener(SFSEvent.EXTENSION_RESPONSE, evt => m_RivalExtensions.Add(evt));
		}

		public void Dispose()
		{
		}

		// Typed commands, then the rival takes in what the server told it.
		string Run(params string[] lines)
		{
			string shown = m_Game.Run(lines);
			m_Rival.ProcessEvents();
			return shown;
		}

		// A fresh launch, the login bonus closed, the arena opened from the main screen.
		void OpenArena()
		{
			// The last test's arena connection ends, as the app's process would.
			if (SYSmartFoxManager.Instance != null) SYSmartFoxManager.Instance.Disconnect();
			m_Game.Launch();
			m_Game.ToMainScreen();
			Run("send PopupLoginBonusUI OnClick", "frames 30", "send MainUI OnArenaClick", "frames 10");
		}

		// The rival joins the player's room (it fills), both press Enter, set their character and press Ready; GameStart
		// follows and the arena map opens. With rivalFirst the rival takes a free room first (team 0) and the player
		// joins it (team 1).
		void ToArenaMain(bool rivalFirst = false)
		{
			if (!rivalFirst) OpenArena();
			// The last test's arena connection ends first, so the rival finds no room of it.
			else if (SYSmartFoxManager.Instance != null) SYSmartFoxManager.Instance.Disconnect();
			m_Rival.Connect("127.0.0.1", m_Game.Arena.Port);
			m_Rival.Send(new LoginRequest("rival" + System.Guid.NewGuid().ToString("N"), string.Empty, "Arena"));
			m_Rival.ProcessEvents();
			Room arena = m_Rival.RoomList.Find(r => r.GroupId == "arena" && (!rivalFirst || r.UserCount < r.MaxUsers));
			if (arena != null) m_Rival.Send(new JoinRoomRequest(arena.Name));
			else m_Rival.Send(new CreateRoomRequest(new RoomSettings("arena_" + m_Rival.MySelf.Name) { GroupId = "arena", MaxUsers = 2 }, true));
			if (rivalFirst) { m_Rival.ProcessEvents(); OpenArena(); }
			Run("frames 30");
			Assert.NotNull(Player.Program.FindObject("PopupArenaEnterUI_1"));

			m_Rival.Send(new ExtensionRequest("Enter", new SFSObject(), m_Rival.LastJoinedRoom));
			Assert.Contains("screen ArenaReady", Run("send PopupArenaEnterUI_1 OnOkClick", "frames 30", "show"));

			// The rival plays the player's own leader character, with the variables the player's Ready set.
			Run("send Arena_Ready_2 OnReadyClick", "frames 10");
			User me = SYArenaLogicProcess.Instance.MyUser;
			List<UserVariable> vars = new List<UserVariable>();
			foreach (string name in new[] { "nickname", "characterid", "job", "level", "hp", "hp_max", "sp", "sp_max", "mp", "mp_max", "stat" })
				vars.Add(new SFSUserVariable(name, me.GetVariable(name).Value));
			m_Rival.Send(new SetUserVariablesRequest(vars));
			m_Rival.Send(new ExtensionRequest("Ready", new SFSObject(), m_Rival.LastJoinedRoom));
			Run("frames 10");
			Thread.Sleep(300);
			Run("frames 60");
		}

		[Fact]
		public void TwoPlayersReachGameStartAndTheArenaMap()
		{
			ToArenaMain();
			Assert.Contains("screen ArenaMain", Run("show"));
			Assert.True(SYArenaLogicProcess.Instance.IsStartGame);
			Assert.Single(SYArenaLogicProcess.Instance.CharacterList_Enemy);
			Assert.Contains(m_RivalExtensions, e => (string)e.Params["cmd"] == "GameStart");
			m_Rival.Disconnect();
		}

		// Player and rival meet on a map point: the battle opens.
		void ToBattle()
		{
			ToArenaMain();
			Run("send Arena_MainUI_2 MoveButton 2-0", "frames 10");
			m_Rival.Send(new SetUserVariablesRequest(new List<UserVariable> { new SFSUserVariable("position", "2-0") }));
			m_Rival.Send(new JoinRoomRequest(SYArenaLogicProcess.Instance.LobbyName + "_2-0", null, -1));
			Run("frames 10");
		}

		[Fact]
		public void AnActionOfThePlayerIsRelayedToTheRival()
		{
			ToBattle();
			Assert.Contains("screen Arena\n", Run("show"));
			Run("frames 100", "send Arena_GameUI OnAutoClick", "frames 300");
			BaseEvent talk = m_RivalExtensions.Find(e => (string)e.Params["cmd"] == "TalkToAll");
			Assert.NotNull(talk);
			Assert.Equal("action", ((ISFSObject)talk.Params["params"]).GetUtfString("cmd"));
			m_Rival.Disconnect();
		}

		// A user's character as an action names it.
		static SFSObject Character(string userid)
		{
			SFSObject character = new SFSObject();
			character.PutInt("type", (int)Character_Type.User);
			character.PutUtfString("id", userid);
			return character;
		}

		// The rival's attack, as its game relays it (TalkToAll), takes all the HP of the player's character: the player
		// sends Dead, the server puts it back on its team's start point with a revival wait that counts down and ends the
		// game with the rival's win; the player's arena map shows both result popups and stays when the rival leaves.
		[Fact]
		public void ThePlayerKilledByTheRivalsAttackIsBackOnItsStartPointAndLoses()
		{
			ToBattle();
			Run("frames 100");
			SYCharacterScript mine = SYArenaLogicProcess.Instance.findCharacter_Ally(SYMainManager.Instance.userid).CharacterScript;
			SFSObject attack = new SFSObject(), action = new SFSObject(), talk = new SFSObject();
			attack.PutSFSObject("from", Character(m_Rival.MySelf.Name));
			attack.PutSFSObject("target", Character(SYMainManager.Instance.userid));
			attack.PutFloat("value", mine.HP);
			action.PutInt("type", (int)SYActionManager.eActionType.normalAttack);
			action.PutSFSObject("from", Character(m_Rival.MySelf.Name));
			SFSArray list = new SFSArray();
			list.AddSFSObject(attack);
			talk.PutUtfString("cmd", "action");
			talk.PutSFSObject("action", action);
			talk.PutSFSArray("action_list", list);
			m_Rival.Send(new ExtensionRequest("TalkToAll", talk, m_Rival.LastJoinedRoom));
			string shown = Run("frames 300", "show");
			Assert.Contains("screen ArenaMain", shown);
			Assert.Contains("popup PopupArenaCloseResultUI(Clone)", shown);
			Assert.Equal("lose", SYArenaLogicProcess.Instance.Result);
			User user = SYArenaLogicProcess.Instance.MyUser;
			Assert.Equal(SYArenaLogicProcess.Instance.MyTeam.ToString(), user.GetVariable("position").GetStringValue());
			int wait = user.GetVariable("cooltime_for_revival").GetIntValue();
			Assert.InRange(wait, 1, m_Game.Arena.RevivalTime);
			Thread.Sleep(1100);
			Run("frames 10");
			Assert.True(user.GetVariable("cooltime_for_revival").GetIntValue() < wait);
			Assert.Contains("popup PopupArenaResultUI(Clone)", Run("send PopupArenaCloseResultUI OnCancelClick", "frames 30", "show"));
			m_Rival.Disconnect();
			Assert.Contains("screen ArenaMain", Run("frames 60", "show"));
		}

		// A player of team 1 (the rival took the room first) finds its own team's name and result in the first panel of the
		// close result popup: the rival leaves the game, so the player's team wins.
		[Fact]
		public void TheCloseResultShowsTheOwnTeamFirstForAPlayerOfTeamOne()
		{
			ToArenaMain(true);
			Assert.Equal(1, SYArenaLogicProcess.Instance.MyTeam);
			m_Rival.Disconnect();
			Run("frames 60");
			PopupArenaCloseResultUI result = MainScreen.Popup<PopupArenaCloseResultUI>();
			Assert.Equal("BLUE", result.labelTramName1.text);
			Assert.Equal("icon_text_win", result.spriteIconTextWinLose1.spriteName);
		}

		// A point of the top lane holds a monster (room variable monster_1-1): the player who walks onto it is its master
		// and fights it; killed, the map comes back.
		[Fact]
		public void AMonsterOnAMapPointIsFoughtAndKilled()
		{
			ToArenaMain();
			Assert.Contains("screen Arena\n", Run("send Arena_MainUI_2 MoveButton 0-0", "frames 30", "show"));
			Assert.Single(SYGameLogicProcess.Instance.Monsters);
			Run("frames 100", "send SLIME#0 OnMouseDown", "frames 200", "send SLIME#0 OnMouseDown", "frames 200");
			Assert.Contains("screen ArenaMain", Run("show"));
			m_Rival.Disconnect();
		}

		// The arena map's chat button opens the chat popup with idiom_list's phrases; a phrase's tap puts it into the
		// input; the button closes the popup again.
		[Fact]
		public void TheChatButtonOpensThePhrasesAndClosesThem()
		{
			ToArenaMain();
			Assert.Contains("labelList1: Follow me!", Run("send Arena_MainUI_2 OnChatClick", "wait", "show"));
			Run("send ItemPageIdiom OnIdiom2Click");
			Assert.Equal("Follow me!", MainScreen.Popup<PopupArenaChatUI>().inputText.value);
			Run("send Arena_MainUI_2 OnChatClick", "frames 10");
			Assert.False(MainScreen.HasPopup<PopupArenaChatUI>());
			m_Rival.Disconnect();
		}

		// Nobody else comes: when the match timer (1200 one-second waits, each a frame over its second) runs out the popup closes with the timeout message.
		[Fact]
		public void TheMatchTimerRunningOutWithNobodyElseShowsTheTimeoutMessage()
		{
			OpenArena();
			Assert.NotNull(Player.Program.FindObject("PopupArenaMatchUI"));
			string shown = Run("frames 37500", "show");
			Assert.DoesNotContain("PopupArenaMatchUI", shown);
			Assert.Contains("popup PopupCommon(Clone)", shown);
			Assert.Contains(Define.GetSYServerText(35011), shown);
			Assert.False(SYSmartFoxManager.Instance.SFS.IsConnected);
		}
	}
}
