// Stand-in for the SmartFoxServer arena zone and its room extension, run by the game server stand-in's process: it
// listens on TCP (127.0.0.1) for the Sfs2X client stand-in's lines (stubs/Sfs2X/Wire.cs), holds rooms, users and
// their variables and answers the extension commands Enter, Ready, TalkToAll and Dead. Its timers run on real time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X;
using Sfs2X.Entities.Data;

public class ArenaServer
{
	/// <summary>Users an arena room (a lobby) holds; the room is full, and matching done, with this many.</summary>
	public int RoomUsers = 2;
	/// <summary>Seconds each player has to press Enter once the room is full.</summary>
	public int EnterWaitingTime = 30;
	/// <summary>Seconds between AllUserReady and GameStart (the clients load meanwhile).</summary>
	public float GameStartDelay = 3f;
	/// <summary>Seconds a dead user waits on its team's start point before it may move again (cooltime_for_revival).</summary>
	public int RevivalTime = 10;

	/// <summary>One client's connection: what the server tells it is written to it as lines.</summary>
	private class Client
	{
		public TcpClient Tcp;
		public StreamWriter Writer;

		public void Send(string verb, JsonObject body)
		{
			try { Writer.WriteLine(Wire.Line(verb, body)); } catch (IOException) { } catch (ObjectDisposedException) { }
		}

		public void OnLogin(UserData me, string zone, List<RoomData> rooms)
		{
			JsonArray list = new JsonArray();
			foreach (RoomData r in rooms) list.Add(Wire.Room(r));
			Send("login", new JsonObject { ["me"] = Wire.User(me), ["zone"] = zone, ["rooms"] = list });
		}
		public void OnLoginError(string message) { Send("loginError", new JsonObject { ["message"] = message }); }
		public void OnRoomAdd(RoomData room) { Send("roomAdd", new JsonObject { ["room"] = Wire.Room(room) }); }
		public void OnRoomJoin(RoomData room) { Send("roomJoin", new JsonObject { ["room"] = Wire.Room(room) }); }
		public void OnRoomJoinError(string message) { Send("roomJoinError", new JsonObject { ["message"] = message }); }
		public void OnRoomCreationError(string message) { Send("roomCreationError", new JsonObject { ["message"] = message }); }
		public void OnUserEnterRoom(int roomId, UserData user) { Send("userEnter", new JsonObject { ["room"] = roomId, ["user"] = Wire.User(user) }); }
		public void OnUserExitRoom(int roomId, int userId) { Send("userExit", new JsonObject { ["room"] = roomId, ["user"] = userId }); }
		public void OnUserCountChange(RoomData room) { Send("count", new JsonObject { ["room"] = Wire.Room(room) }); }
		public void OnUserVariables(UserData user, Dictionary<string, object> changed)
		{
			Send("userVars", new JsonObject { ["user"] = Wire.User(user), ["changed"] = Wire.Vars(changed) });
		}
		public void OnRoomVariables(int roomId, Dictionary<string, object> changed)
		{
			Send("roomVars", new JsonObject { ["room"] = roomId, ["changed"] = Wire.Vars(changed) });
		}
		public void OnExtension(string cmd, ISFSObject parameters, int roomId)
		{
			Send("ext", new JsonObject { ["cmd"] = cmd, ["params"] = Wire.Value(parameters), ["room"] = roomId });
		}
	}

	private class ServerUser
	{
		public int Id;
		public string Name;
		public Client Client;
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

	private int m_nextId = 1;
	private readonly List<ServerUser> m_users = new List<ServerUser>();
	private readonly List<ServerRoom> m_rooms = new List<ServerRoom>();
	private readonly List<Client> m_clients = new List<Client>();
	private readonly Stopwatch m_clock = Stopwatch.StartNew();
	private TcpListener m_listener;
	private Timer m_timer;

	public int Port { get; private set; }

	//===============================================
	//- the connections
	//===============================================

	/// <summary>Listens on 127.0.0.1:port (0 picks a free port; read it from Port).</summary>
	public static ArenaServer Start(int port)
	{
		ArenaServer server = new ArenaServer();
		server.m_listener = new TcpListener(IPAddress.Loopback, port);
		server.m_listener.Start();
		server.Port = ((IPEndPoint)server.m_listener.LocalEndpoint).Port;
		new Thread(server.Accept) { IsBackground = true, Name = "ArenaServer" }.Start();
		server.m_timer = new Timer(_ => { lock (server) server.Update(); }, null, 50, 50);
		return server;
	}

	public void Stop()
	{
		m_timer.Dispose();
		m_listener.Stop();
		lock (this) foreach (Client c in m_clients.ToArray()) c.Tcp.Dispose();
	}

	private void Accept()
	{
		while (true)
		{
			TcpClient tcp;
			try { tcp = m_listener.AcceptTcpClient(); }
			catch (SocketException) { return; }
			catch (ObjectDisposedException) { return; }
			tcp.NoDelay = true;
			Client client = new Client { Tcp = tcp, Writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" } };
			lock (this) m_clients.Add(client);
			new Thread(() => Serve(client)) { IsBackground = true, Name = "ArenaClient" }.Start();
		}
	}

	/// <summary>Reads the client's lines until it says bye or goes away; its user then leaves.</summary>
	private void Serve(Client client)
	{
		StreamReader reader = new StreamReader(client.Tcp.GetStream(), Encoding.UTF8);
		while (true)
		{
			string line;
			try { line = reader.ReadLine(); } catch (IOException) { line = null; } catch (ObjectDisposedException) { line = null; }
			lock (this)
			{
				if (line != null && line != "bye")
				{
					try { Handle(client, line); }
					catch (Exception e) { Console.WriteLine("arena: " + e.Message + " in " + line); }
					continue;
				}
				Disconnect(client);
				m_clients.Remove(client);
				client.Tcp.Dispose();
				return;
			}
		}
	}

	//===============================================
	//- requests
	//===============================================

	private void Handle(Client client, string line)
	{
		JsonObject b;
		string verb = Wire.Parse(line, out b);
		if (verb == "sync") { client.Writer.WriteLine("synced"); return; }
		if (verb == "login")
		{
			Login(client, (string)b["user"], (string)b["zone"]);
			return;
		}
		ServerUser user = m_users.Find(u => u.Client == client);
		if (user == null) return;

		switch (verb)
		{
			case "create": CreateRoom(user, (string)b["name"], (string)b["group"], (bool)b["autojoin"]); break;
			case "join": JoinRoom(user, Wire.Value(b["room"]), (int?)b["leave"]); break;
			case "leave": if (user.Rooms.Count > 0) Leave(user, user.Rooms[user.Rooms.Count - 1]); break;
			case "uservars": SetUserVariables(user, Wire.Vars(b["vars"])); break;
			case "roomvars": SetRoomVariables(user, Wire.Vars(b["vars"])); break;
			case "ext": Extension(user, (string)b["cmd"], (int)b["room"], (ISFSObject)Wire.Value(b["params"])); break;
		}
	}

	private void Disconnect(Client client)
	{
		ServerUser user = m_users.Find(u => u.Client == client);
		if (user == null) return;
		foreach (ServerRoom room in user.Rooms.ToArray()) Leave(user, room);
		m_users.Remove(user);
	}

	private void Login(Client client, string name, string zone)
	{
		if (m_users.Exists(u => u.Name == name))
		{
			client.OnLoginError("User already logged in: " + name);
			return;
		}
		ServerUser user = new ServerUser { Id = m_nextId++, Name = name, Client = client };
		m_users.Add(user);
		List<RoomData> rooms = new List<RoomData>();
		// Every room is listed at login, whatever its group; SmartFoxServer lists only the rooms
		// of the groups the client subscribes to.
		foreach (ServerRoom room in m_rooms) rooms.Add(Data(room, false));
		client.OnLogin(Data(user), zone, rooms);
	}

	/// <summary>An arena room holds the server's RoomUsers, whatever size the client asks for.</summary>
	private void CreateRoom(ServerUser user, string name, string groupId, bool autoJoin)
	{
		if (m_rooms.Exists(r => r.Name == name))
		{
			user.Client.OnRoomCreationError("Room name already in use: " + name);
			return;
		}
		ServerRoom room = NewRoom(name, groupId, RoomUsers, null);
		ResetLobby(room);
		// Every logged-in user hears of the new room, whatever its group; in SmartFoxServer only
		// clients subscribed to the room's group get this event.
		foreach (ServerUser u in m_users) u.Client.OnRoomAdd(Data(room, false));
		if (autoJoin) Join(user, room, null);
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

	private void JoinRoom(ServerUser user, object id, int? roomIdToLeave)
	{
		ServerRoom room = id is int
			? m_rooms.Find(r => r.Id == (int)id)
			: m_rooms.Find(r => r.Name == (string)id);
		// The map points of a running arena are rooms named <arena room>_<position>, made on first use.
		if (room == null && id is string)
		{
			ServerRoom lobby = user.Rooms.Find(r => r.Lobby == null && r.Started && ((string)id).StartsWith(r.Name + "_"));
			if (lobby != null)
			{
				room = NewRoom((string)id, lobby.GroupId + "_point", lobby.MaxUsers, lobby);
				room.Vars["room_idx"] = room.Name.Substring(lobby.Name.Length + 1);
				room.Vars["team_flag"] = -1;
				// The top lane's points (0-N) each hold a monster, in the middle of the battle's grid (goal 1, lane 1).
				if (room.Vars["room_idx"].ToString().StartsWith("0-"))
				{
					SFSObject monster = new SFSObject();
					monster.PutUtfString("monster_id", "MON001");
					monster.PutInt("boss_flag", 0);
					monster.PutInt("level", 1);
					monster.PutInt("hp", 16);
					room.Vars["monster_1-1"] = monster;
				}
				foreach (ServerUser u in m_users) u.Client.OnRoomAdd(Data(room, false));
			}
		}
		if (room == null) { user.Client.OnRoomJoinError("Room not found: " + id); return; }
		if (room.Users.Contains(user)) { user.Client.OnRoomJoinError("Already joined: " + room.Name); return; }
		if (room.Users.Count >= room.MaxUsers || (room.Lobby == null && room.Started))
		{
			user.Client.OnRoomJoinError("Room is full or playing: " + room.Name);
			return;
		}

		ServerRoom toLeave = null;
		if (roomIdToLeave == null) { if (user.Rooms.Count > 0) toLeave = user.Rooms[user.Rooms.Count - 1]; }
		else toLeave = user.Rooms.Find(r => r.Id == roomIdToLeave.Value);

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
			// An emptied arena room is kept, reset and left in the room list; SmartFoxServer by
			// default removes a user-created room once it is empty and its creator has gone.
			if (room.Users.Count == 0) ResetLobby(room);
			else if (!room.AllEntered)
			{
				// The enter countdown starts again when the room is full again.
				room.NextTick = -1f;
				room.Vars["enter_waiting_time"] = EnterWaitingTime;
			}
			else if (room.Started && !room.Ended)
			{
				// A team whose players all left the game has lost.
				for (int team = 0; team < 2; team++)
					if (!room.Users.Exists(u => (int)u.Vars["team"] == team)) { EndGame(room, 1 - team); break; }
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
		// The new count goes to every logged-in user, not only to the clients subscribed to the
		// room's group as in SmartFoxServer.
		foreach (ServerUser u in m_users) u.Client.OnUserCountChange(Data(room, false));
	}

	private void SetUserVariables(ServerUser user, Dictionary<string, object> vars)
	{
		List<string> names = new List<string>();
		foreach (KeyValuePair<string, object> v in vars)
		{
			user.Vars[v.Key] = v.Value;
			names.Add(v.Key);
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

	private void SetRoomVariables(ServerUser user, Dictionary<string, object> vars)
	{
		if (user.Rooms.Count == 0) return;
		ServerRoom room = user.Rooms[user.Rooms.Count - 1];
		List<string> names = new List<string>();
		foreach (KeyValuePair<string, object> v in vars)
		{
			room.Vars[v.Key] = v.Value;
			names.Add(v.Key);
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

	private void Extension(ServerUser user, string command, int roomId, ISFSObject parameters)
	{
		ServerRoom room = m_rooms.Find(r => r.Id == roomId);
		if (room == null || !room.Users.Contains(user)) return;
		ServerRoom lobby = room.Lobby ?? room;
		Console.WriteLine("arena: " + room.Name + " " + user.Name + " " + command);

		switch (command)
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
				// The other players in the room play the sender's action; the sender has played it already.
				foreach (ServerUser u in room.Users)
					if (u != user) u.Client.OnExtension("TalkToAll", parameters, room.Id);
				break;

			case "Dead":
				if (!lobby.Started || lobby.Ended) return;
				lobby.Dead.Add(user.Name);
				// The dead user is back on its team's start point and waits out its revival time there.
				user.Vars["position"] = user.Vars["team"].ToString();
				user.Vars["cooltime_for_revival"] = RevivalTime;
				AnnounceUser(user, "position", "cooltime_for_revival");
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
		Console.WriteLine("arena: " + lobby.Name + " GameEnd, team " + winner + " won");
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

	/// <summary>Server time: real seconds since the server started.</summary>
	private float Now() { return (float)m_clock.Elapsed.TotalSeconds; }

	/// <summary>Runs the room timers: the enter countdown of a full room, the delayed GameStart and the revival countdown.</summary>
	private void Update()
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

			// A dead user's revival time counts down once a second.
			if (room.Started && now >= room.NextTick)
			{
				room.NextTick = now + 1f;
				foreach (ServerUser u in room.Users)
					if ((int)u.Vars["cooltime_for_revival"] > 0)
					{
						u.Vars["cooltime_for_revival"] = (int)u.Vars["cooltime_for_revival"] - 1;
						AnnounceUser(u, "cooltime_for_revival");
					}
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
