using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SmartFoxArenaTests
	{
		// SYSmartFoxManager logs in with the player's user id and, finding no free arena room,
		// makes one; a second player joins it through the same server address. The room is then
		// full, as PopupArenaMatchUI's countRoomEvent check wants, and once both have sent Enter
		// the manager's extensionEvent gets AllUserEntered (not before the player's own Enter).
		[Fact]
		public void ManagerMatchesASecondPlayerAndHearsAllUserEnteredAfterBothEnter()
		{
			// The arena server stand-in as the game server's process runs it, on a free port.
			ArenaServer server = ArenaServer.Start(0);
			Player.Settings.SmartFoxPort = server.Port;
			Engine.Reset();
			SYSmartFoxManager manager = new GameObject("SYSmartFoxManager").AddComponent<SYSmartFoxManager>();
			SYMainManager main = SYMainManager.Instance;
			Engine.Frame();
			string userid = main.userid;
			Assert.Same(manager, SYSmartFoxManager.Instance);

			Room fullRoom = null;
			List<string> commands = new List<string>();
			manager.countRoomEvent += evt =>
			{
				Room room = (Room)evt.Params["room"];
				if (room.UserList.Count == room.MaxUsers) fullRoom = room;
			};
			manager.extensionEvent += evt => commands.Add((string)evt.Params["cmd"]);

			manager.connectServer();
			for (int i = 0; i < 5; i++) Engine.Frame();
			Room arena = manager.SFS.LastJoinedRoom;
			Assert.NotNull(arena);
			Assert.Equal(userid, manager.SFS.MySelf.Name);
			Assert.Null(fullRoom);

			GameConfig.ServerInfo info = GameConfig.getServerInfo();
			SmartFox rival = new SmartFox();
			rival.Connect(info.SmartFoxHost, info.SmartFoxPort);
			rival.Send(new LoginRequest("rival", string.Empty, manager.m_zoneName));
			rival.ProcessEvents();
			Assert.Contains(rival.RoomList, r => r.Name == arena.Name);
			rival.Send(new JoinRoomRequest(arena.Name));
			rival.ProcessEvents();
			Engine.Frame();

			Assert.Same(arena, fullRoom);
			Assert.Equal(2, rival.LastJoinedRoom.UserList.Count);

			rival.Send(new ExtensionRequest("Enter", new SFSObject(), rival.LastJoinedRoom));
			rival.ProcessEvents();
			Engine.Frame();
			Assert.DoesNotContain("AllUserEntered", commands);

			manager.SFS.Send(new ExtensionRequest("Enter", new SFSObject(), manager.SFS.LastJoinedRoom));
			Engine.Frame();
			Assert.Equal(new List<string> { "AllUserEntered" }, commands);

			rival.Disconnect();
			manager.Disconnect();
			server.Stop();
			Player.Settings.SmartFoxPort = 0;
		}
	}
}
