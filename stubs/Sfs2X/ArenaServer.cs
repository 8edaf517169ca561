// Stand-in for the SmartFoxServer arena zone and its room extension: one in-process server per host:port, holding
// rooms, users and their variables and answering the extension commands Enter, Ready, TalkToAll and Dead.
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
	/// <summary>Copy of a user as the server sends it.</summary>
	internal class UserData
	{
		public int Id;
		public string Name;
		public Dictionary<string, object> Vars;
	}

	/// <summary>Copy of a room as the server sends it; Users is filled only for a room being joined.</summary>
	internal class RoomData
	{
		public int Id;
		public string Name;
		public string GroupId;
		public int MaxUsers;
		public int UserCount;
		public Dictionary<string, object> Vars;
		public List<UserData> Users;
	}

	internal class ArenaServer
	{
		/// <summary>Seconds each player has to press Enter once the room is full.</summary>
		public const int EnterWaitingTime = 30;
		/// <summary>Seconds between AllUserReady and GameStart (the clients load meanwhile).</summary>
		public const float GameStartDelay = 3f;

		private class ServerUser
		{
			public int Id;
			public string Name;
			public SmartFox Client;
			public Dictionary<string, object> Vars = new Dictionary<string, object>();
			public List<ServerRoom> Rooms = new List<ServerRoom>();
		}

		private class ServerRoom
		{
			public int Id;
			public string Name;
			public string GroupId;
			public int MaxUsers;
			public Dictionary<string, object> Vars = new Dictionary<string, object>();
			public List<ServerUser> Users = new List<ServerUser>();
			public ServerRoom Lobby;		// set on the map point rooms
			public HashSet<string> Entered = new HashSet<string>();
			public HashSet<string> Ready = new HashSet<string>();
			public HashSet<string> Dead = new HashSet<string>();
			public bool AllEntered;
			public bool Started;
			public bool Ended;
			public float NextTick = -1f;
			public float StartAt = -1f;
		}

		private static readonly Dictionary<string, ArenaServer> s_servers = new Dictionary<string, ArenaServer>();

		public static ArenaServer At(string host, int port)
		{
			string key = host + ":" + port;
			ArenaServer server;
			if (!s_servers.TryGetValue(key, out server))
			{
				server = new ArenaServer();
				s_servers[key] = server;
			}
			return server;
		}

		private int m_nextId = 1;
		private readonly List<ServerUser> m_users = new List<ServerUser>();
		private readonly List<ServerRoom> m_rooms = new List<ServerRoom>();

		//===============================================
		//- requests
		//===============================================

		public void Handle(SmartFox client, IRequest request)
		{
			if (request is LoginRequest)
			{
				Login(client, (LoginRequest)request);
				return;
			}
			ServerUser user = m_users.Find(u => u.Client == client);
			if (user == null) return;

			if (request is CreateRoomRequest) CreateRoom(user, (CreateRoomRequest)request);
			else if (request is JoinRoomRequest) JoinRoom(user, (JoinRoomRequest)request);
			else if (request is LeaveRoomRequest) { if (user.Rooms.Count > 0) Leave(user, user.Rooms[user.Rooms.Count - 1]); }
			else if (request is SetUserVariablesRequest) SetUserVariables(user, (SetUserVariablesRequest)request);
			else if (request is SetRoomVariablesRequest) SetRoomVariables(user, (SetRoomVariablesRequest)request);
			else if (request is ExtensionRequest) Extension(user, (ExtensionRequest)request);
		}

		public void Disconnect(SmartFox client)
		{
			ServerUser user = m_users.Find(u => u.Client == client);
			if (user == null) return;
			foreach (ServerRoom room in user.Rooms.ToArray()) Leave(user, room);
			m_users.Remove(user);
		}

		private void Login(SmartFox client, LoginRequest request)
		{
			if (m_users.Exists(u => u.Name == request.UserName))
			{
				client.OnLoginError("User already logged in: " + request.UserName);
				return;
			}
			ServerUser user = new ServerUser { Id = m_nextId++, Name = request.UserName, Client = client };
			m_users.Add(user);
			List<RoomData> rooms = new List<RoomData>();
			foreach (ServerRoom room in m_rooms) rooms.Add(Data(room, false));
			client.OnLogin(Data(user), request.ZoneName, rooms);
		}

		private void CreateRoom(ServerUser user, CreateRoomRequest request)
		{
			if (m_rooms.Exists(r => r.Name == request.Settings.Name))
			{
				user.Client.OnRoomCreationError("Room name already in use: " + request.Settings.Name);
				return;
			}
			ServerRoom room = NewRoom(request.Settings.Name, request.Settings.GroupId, request.Settings.MaxUsers, null);
			ResetLobby(room);
			foreach (ServerUser u in m_users) u.Client.OnRoomAdd(Data(room, false));
			if (request.AutoJoin) Join(user, room, null);
		}

		private ServerRoom NewRoom(string name, string groupId, int maxUsers, ServerRoom lobby)
		{
			ServerRoom room = new ServerRoom { Id = m_nextId++, Name = name, GroupId = groupId, MaxUsers = maxUsers, Lobby = lobby };
			m_rooms.Add(room);
			return room;
		}

		/// <summary>A lobby (the arena room) starts over: no one entered, countdown and team names set, no map points.</summary>
		private void ResetLobby(ServerRoom room)
		{
			m_rooms.RemoveAll(r => r.Lobby == room);
			room.Entered.Clear();
			room.Ready.Clear();
			room.Dead.Clear();
			room.AllEntered = room.Started = room.Ended = false;
			room.NextTick = room.StartAt = -1f;
			room.Vars.Clear();
			room.Vars["enter_waiting_time"] = EnterWaitingTime;
			room.Vars["team_name_0"] = "RED";
			room.Vars["team_name_1"] = "BLUE";
		}

		private void JoinRoom(ServerUser user, JoinRoomRequest request)
		{
			ServerRoom room = request.Id is int
				? m_rooms.Find(r => r.Id == (int)request.Id)
				: m_rooms.Find(r => r.Name == (string)request.Id);
			// The map points of a running arena are rooms named <arena room>_<position>, made on first use.
			if (room == null && request.Id is string)
			{
				ServerRoom lobby = user.Rooms.Find(r => r.Lobby == null && r.Started && ((string)request.Id).StartsWith(r.Name + "_"));
				if (lobby != null)
				{
					room = NewRoom((string)request.Id, lobby.GroupId + "_point", lobby.MaxUsers, lobby);
					room.Vars["room_idx"] = room.Name.Substring(lobby.Name.Length + 1);
					room.Vars["team_flag"] = -1;
					foreach (ServerUser u in m_users) u.Client.OnRoomAdd(Data(room, false));
				}
			}
			if (room == null) { user.Client.OnRoomJoinError("Room not found: " + request.Id); return; }
			if (room.Users.Contains(user)) { user.Client.OnRoomJoinError("Already joined: " + room.Name); return; }
			if (room.Users.Count >= room.MaxUsers || (room.Lobby == null && room.Started))
			{
				user.Client.OnRoomJoinError("Room is full or playing: " + room.Name);
				return;
			}

			ServerRoom toLeave = null;
			if (request.RoomIdToLeave == null) { if (user.Rooms.Count > 0) toLeave = user.Rooms[user.Rooms.Count - 1]; }
			else toLeave = user.Rooms.Find(r => r.Id == request.RoomIdToLeave.Value);

			Join(user, room, toLeave);
		}

		private void Join(ServerUser user, ServerRoom room, ServerRoom toLeave)
		{
			if (room.Lobby == null)
			{
				// Teams are kept even: the new user goes to the smaller one, after its last member.
				int team0 = room.Users.FindAll(u => (int)u.Vars["team"] == 0).Count;
				int team = team0 <= room.Users.Count - team0 ? 0 : 1;
				user.Vars["team"] = team;
				user.Vars["battle_position"] = team == 0 ? team0 : room.Users.Count - team0;
				user.Vars["enter"] = false;
			}
			else if (!room.Vars.ContainsKey("master") || ((string)room.Vars["master"]).Length == 0)
			{
				// The first player on a map point runs its battle.
				room.Vars["master"] = user.Name;
				foreach (ServerUser u in room.Users) u.Client.OnRoomVariables(room.Id, Changed(room.Vars, "master"));
			}

			room.Users.Add(user);
			user.Rooms.Add(room);
			user.Client.OnRoomJoin(Data(room, true));
			foreach (ServerUser u in room.Users)
				if (u != user) u.Client.OnUserEnterRoom(room.Id, Data(user));
			CountChanged(room);

			if (toLeave != null && toLeave != room) Leave(user, toLeave);
		}

		private void Leave(ServerUser user, ServerRoom room)
		{
			if (!room.Users.Remove(user)) return;
			user.Rooms.Remove(room);
			user.Client.OnUserExitRoom(room.Id, user.Id);
			foreach (ServerUser u in room.Users) u.Client.OnUserExitRoom(room.Id, user.Id);
			CountChanged(room);

			if (room.Lobby == null)
			{
				room.Entered.Remove(user.Name);
				room.Ready.Remove(user.Name);
				if (room.Users.Count == 0) ResetLobby(room);
				else if (!room.AllEntered)
				{
					// The enter countdown starts again when the room is full again.
					room.NextTick = -1f;
					room.Vars["enter_waiting_time"] = EnterWaitingTime;
				}
			}
			else if (room.Vars.ContainsKey("master") && (string)room.Vars["master"] == user.Name)
			{
				room.Vars["master"] = room.Users.Count > 0 ? room.Users[0].Name : string.Empty;
				foreach (ServerUser u in room.Users) u.Client.OnRoomVariables(room.Id, Changed(room.Vars, "master"));
			}
		}

		private void CountChanged(ServerRoom room)
		{
			foreach (ServerUser u in m_users) u.Client.OnUserCountChange(Data(room, false));
		}

		private void SetUserVariables(ServerUser user, SetUserVariablesRequest request)
		{
			List<string> names = new List<string>();
			foreach (Sfs2X.Entities.Variables.UserVariable v in request.Variables)
			{
				user.Vars[v.Name] = v.Value;
				names.Add(v.Name);
			}
			AnnounceUser(user, names.ToArray());
		}

		/// <summary>The user and everyone sharing a room with it hear about the change.</summary>
		private void AnnounceUser(ServerUser user, params string[] names)
		{
			UserData data = Data(user);
			Dictionary<string, object> changed = Changed(user.Vars, names);
			List<ServerUser> told = new List<ServerUser> { user };
			foreach (ServerRoom room in user.Rooms)
				foreach (ServerUser u in room.Users)
					if (!told.Contains(u)) told.Add(u);
			foreach (ServerUser u in told) u.Client.OnUserVariables(data, changed);
		}

		private void SetRoomVariables(ServerUser user, SetRoomVariablesRequest request)
		{
			if (user.Rooms.Count == 0) return;
			ServerRoom room = user.Rooms[user.Rooms.Count - 1];
			List<string> names = new List<string>();
			foreach (Sfs2X.Entities.Variables.RoomVariable v in request.Variables)
			{
				room.Vars[v.Name] = v.Value;
				names.Add(v.Name);
			}
			AnnounceRoom(room, names.ToArray());
		}

		private void AnnounceRoom(ServerRoom room, params string[] names)
		{
			Dictionary<string, object> changed = Changed(room.Vars, names);
			foreach (ServerUser u in room.Users) u.Client.OnRoomVariables(room.Id, changed);
		}

		//===============================================
		//- the arena extension
		//===============================================

		private void Extension(ServerUser user, ExtensionRequest request)
		{
			ServerRoom room = request.Room == null ? null : m_rooms.Find(r => r.Id == request.Room.Id);
			if (room == null || !room.Users.Contains(user)) return;
			ServerRoom lobby = room.Lobby ?? room;

			switch (request.Command)
			{
				case "Enter":
					if (room.Lobby != null || room.AllEntered) return;
					room.Entered.Add(user.Name);
					user.Vars["enter"] = true;
					AnnounceUser(user, "enter");
					if (room.Users.Count == room.MaxUsers && room.Users.TrueForAll(u => room.Entered.Contains(u.Name)))
					{
						room.AllEntered = true;
						Tell(room, "AllUserEntered", new SFSObject());
					}
					break;

				case "Ready":
					if (room.Lobby != null || !room.AllEntered || room.StartAt >= 0f) return;
					room.Ready.Add(user.Name);
					if (room.Users.TrueForAll(u => room.Ready.Contains(u.Name)))
					{
						Tell(room, "AllUserReady", new SFSObject());
						room.StartAt = Now() + GameStartDelay;
					}
					break;

				case "TalkToAll":
					Tell(room, "TalkToAll", request.Parameters);
					break;

				case "Dead":
					if (!lobby.Started || lobby.Ended) return;
					lobby.Dead.Add(user.Name);
					for (int team = 0; team < 2; team++)
					{
						List<ServerUser> members = lobby.Users.FindAll(u => (int)u.Vars["team"] == team);
						if (members.TrueForAll(u => lobby.Dead.Contains(u.Name)))
						{
							EndGame(lobby, 1 - team);
							break;
						}
					}
					break;
			}
		}

		private void EndGame(ServerRoom lobby, int winner)
		{
			lobby.Ended = true;
			lobby.Vars["team_of_win"] = winner;
			AnnounceRoom(lobby, "team_of_win");
			Tell(lobby, "GameEnd", new SFSObject());
			foreach (ServerUser u in lobby.Users)
			{
				SFSObject result = new SFSObject();
				result.PutUtfString("result", (int)u.Vars["team"] == winner ? "win" : "lose");
				u.Client.OnExtension("Result", result, lobby.Id);
			}
		}

		private void Tell(ServerRoom room, string cmd, ISFSObject parameters)
		{
			foreach (ServerUser u in room.Users) u.Client.OnExtension(cmd, parameters, room.Id);
		}

		/// <summary>Server time, the engine's clock (the game's frame loop moves it).</summary>
		private static float Now() { return UnityEngine.Time.time; }

		/// <summary>Runs the room timers: the enter countdown of a full room and the delayed GameStart.</summary>
		public void Update()
		{
			float now = Now();
			foreach (ServerRoom room in m_rooms.ToArray())
			{
				if (room.Lobby != null) continue;

				if (!room.AllEntered && room.Users.Count == room.MaxUsers)
				{
					if (room.NextTick < 0f) room.NextTick = now + 1f;
					while (room.NextTick >= 0f && now >= room.NextTick)
					{
						room.NextTick += 1f;
						int left = (int)room.Vars["enter_waiting_time"] - 1;
						if (left > 0)
						{
							room.Vars["enter_waiting_time"] = left;
							AnnounceRoom(room, "enter_waiting_time");
							continue;
						}
						// Time is up: the users who did not press Enter are named; everyone starts over.
						SFSArray names = new SFSArray();
						foreach (ServerUser u in room.Users)
							if (!room.Entered.Contains(u.Name)) names.AddUtfString(u.Name);
						SFSObject info = new SFSObject();
						info.PutSFSArray("info", names);
						Tell(room, "NotEnteredUsers", info);
						room.Entered.Clear();
						room.Vars["enter_waiting_time"] = EnterWaitingTime;
						AnnounceRoom(room, "enter_waiting_time");
						foreach (ServerUser u in room.Users)
						{
							u.Vars["enter"] = false;
							AnnounceUser(u, "enter");
						}
					}
				}

				if (room.StartAt >= 0f && !room.Started && now >= room.StartAt)
				{
					room.Started = true;
					foreach (ServerUser u in room.Users)
					{
						u.Vars["position"] = u.Vars["team"].ToString();
						u.Vars["cooltime_for_revival"] = 0;
						u.Vars["score"] = 0;
						AnnounceUser(u, "position", "cooltime_for_revival", "score");
					}
					Tell(room, "GameStart", new SFSObject());
				}
			}
		}

		//===============================================
		//- copies sent to the clients
		//===============================================

		private static Dictionary<string, object> Changed(Dictionary<string, object> vars, params string[] names)
		{
			Dictionary<string, object> changed = new Dictionary<string, object>();
			foreach (string name in names) changed[name] = vars[name];
			return changed;
		}

		private static UserData Data(ServerUser user)
		{
			return new UserData { Id = user.Id, Name = user.Name, Vars = new Dictionary<string, object>(user.Vars) };
		}

		private static RoomData Data(ServerRoom room, bool withUsers)
		{
			RoomData data = new RoomData { Id = room.Id, Name = room.Name, GroupId = room.GroupId, MaxUsers = room.MaxUsers,
				UserCount = room.Users.Count, Vars = new Dictionary<string, object>(room.Vars) };
			if (withUsers)
			{
				data.Users = new List<UserData>();
				foreach (ServerUser u in room.Users) data.Users.Add(Data(u));
			}
			return data;
		}
	}
}
