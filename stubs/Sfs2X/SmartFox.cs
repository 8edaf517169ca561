// Stand-in for Sfs2X.SmartFox, the client: talks to the arena server stand-in (stubs/GameServer/ArenaServer.cs) over
// TCP at the given host:port in Wire.cs's lines and keeps what the server tells it in a queue; ProcessEvents applies
// each message to its rooms and users and raises the event. Each ProcessEvents first asks the server for a "synced"
// mark, so everything the server sent before it (the replies to this client's requests and what other clients' requests
// and the server's timers told it) is delivered on that frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

namespace Sfs2X
{
	public class SmartFox
	{
		/// <summary>How long ProcessEvents and Disconnect wait for the server's answer.</summary>
		private const int WaitMs = 5000;

		private readonly Dictionary<string, EventListenerDelegate> m_listeners = new Dictionary<string, EventListenerDelegate>();
		private readonly Queue<Func<BaseEvent>> m_queue = new Queue<Func<BaseEvent>>();
		private readonly List<Room> m_roomList = new List<Room>();
		private readonly List<Room> m_joinedRooms = new List<Room>();
		private readonly Dictionary<int, SFSUser> m_users = new Dictionary<int, SFSUser>();
		private readonly SFSUserManager m_userManager = new SFSUserManager();
		private int m_myId = -1;

		// The connection; the reader thread fills the inbox with the server's lines (null at the end of the stream).
		private TcpClient m_tcp;
		private StreamWriter m_writer;
		private Thread m_reader;
		private readonly List<string> m_inbox = new List<string>();
		private int m_syncsSent;
		private int m_syncsDone;

		public bool IsConnected { get { return m_tcp != null; } }
		public User MySelf { get; private set; }
		public Room LastJoinedRoom { get; private set; }
		public List<Room> JoinedRooms { get { return new List<Room>(m_joinedRooms); } }
		public List<Room> RoomList { get { return new List<Room>(m_roomList); } }
		public IUserManager UserManager { get { return m_userManager; } }

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			EventListenerDelegate old;
			m_listeners.TryGetValue(eventType, out old);
			m_listeners[eventType] = old + listener;
		}

		public void RemoveAllEventListeners() { m_listeners.Clear(); }

		/// <summary>Opens the connection; CONNECTION (success true or false) follows on the next ProcessEvents.</summary>
		public void Connect(string host, int port)
		{
			TcpClient tcp = new TcpClient();
			// The connect runs on the calling thread and blocks until the socket opens or fails,
			// while SmartFox's Connect returns at once and connects in the background.
			try { tcp.Connect(host, port); }
			catch (SocketException e)
			{
				tcp.Dispose();
				Post(() => new SFSEvent(SFSEvent.CONNECTION, new Hashtable { { "success", false }, { "errorMessage", e.Message } }));
				return;
			}
			tcp.NoDelay = true;
			m_tcp = tcp;
			m_writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
			StreamReader reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
			m_reader = new Thread(() => Read(reader)) { IsBackground = true, Name = "SmartFox" };
			m_reader.Start();
			Post(() => new SFSEvent(SFSEvent.CONNECTION, new Hashtable { { "success", true } }));
		}

		private void Read(StreamReader reader)
		{
			string line;
			try { line = reader.ReadLine(); } catch (IOException) { line = null; } catch (ObjectDisposedException) { line = null; }
			while (true)
			{
				lock (m_inbox)
				{
					if (line == "synced") m_syncsDone++;
					else m_inbox.Add(line);
					Monitor.PulseAll(m_inbox);
				}
				if (line == null) return;
				try { line = reader.ReadLine(); } catch (IOException) { line = null; } catch (ObjectDisposedException) { line = null; }
			}
		}

		/// <summary>Leaves the server (it takes the user out of its rooms); CONNECTION_LOST follows on the next ProcessEvents.</summary>
		public void Disconnect()
		{
			if (m_tcp == null) return;
			Write("bye");
			// The server closes the connection once the user is gone.
			m_reader.Join(WaitMs);
			Close();
			m_queue.Enqueue(() => new SFSEvent(SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", "manual" } }));
		}

		private void Close()
		{
			m_tcp.Dispose();
			m_tcp = null;
			lock (m_inbox) m_inbox.Clear();
			m_queue.Clear();
			m_roomList.Clear();
			m_joinedRooms.Clear();
			m_users.Clear();
			m_userManager.Clear();
			MySelf = null;
			LastJoinedRoom = null;
			m_myId = -1;
		}

		private void Write(string line)
		{
			try { m_writer.WriteLine(line); } catch (IOException) { } catch (ObjectDisposedException) { }
		}

		public void Send(IRequest request)
		{
			if (m_tcp == null) return;
			string verb;
			JsonObject body = new JsonObject();
			if (request is LoginRequest)
			{
				LoginRequest r = (LoginRequest)request;
				verb = "login"; body["user"] = r.UserName; body["zone"] = r.ZoneName;
			}
			else if (request is CreateRoomRequest)
			{
				CreateRoomRequest r = (CreateRoomRequest)request;
				verb = "create"; body["name"] = r.Settings.Name; body["group"] = r.Settings.GroupId; body["max"] = r.Settings.MaxUsers; body["autojoin"] = r.AutoJoin;
			}
			else if (request is JoinRoomRequest)
			{
				JoinRoomRequest r = (JoinRoomRequest)request;
				verb = "join"; body["room"] = Wire.Value(r.Id); body["leave"] = r.RoomIdToLeave;
			}
			else if (request is LeaveRoomRequest) verb = "leave";
			else if (request is SetUserVariablesRequest)
			{
				List<KeyValuePair<string, object>> vars = new List<KeyValuePair<string, object>>();
				foreach (UserVariable v in ((SetUserVariablesRequest)request).Variables) vars.Add(new KeyValuePair<string, object>(v.Name, v.Value));
				verb = "uservars"; body["vars"] = Wire.Vars(vars);
			}
			else if (request is SetRoomVariablesRequest)
			{
				List<KeyValuePair<string, object>> vars = new List<KeyValuePair<string, object>>();
				foreach (RoomVariable v in ((SetRoomVariablesRequest)request).Variables) vars.Add(new KeyValuePair<string, object>(v.Name, v.Value));
				verb = "roomvars"; body["vars"] = Wire.Vars(vars);
			}
			else
			{
				// Any request type not matched above is cast to ExtensionRequest here and throws
				// InvalidCastException; SmartFox sends every request type.
				ExtensionRequest r = (ExtensionRequest)request;
				verb = "ext"; body["cmd"] = r.Command; body["room"] = r.Room == null ? -1 : r.Room.Id; body["params"] = Wire.Value(r.Parameters);
			}
			Write(Wire.Line(verb, body));
		}

		public Room GetRoomByName(string name) { return m_roomList.Find(r => r.Name == name); }

		/// <summary>Takes in what the server sent up to now, then delivers the queued events in order.</summary>
		public void ProcessEvents()
		{
			// SmartFox's ProcessEvents only hands out events already received, while this one
			// sends a sync to the server and blocks for up to WaitMs until it answers.
			if (m_tcp != null)
			{
				List<string> lines;
				lock (m_inbox)
				{
					int mark = ++m_syncsSent;
					Write("sync");
					while (m_syncsDone < mark && !m_inbox.Contains(null))
						if (!Monitor.Wait(m_inbox, WaitMs)) break;
					lines = new List<string>(m_inbox);
					m_inbox.Clear();
				}
				foreach (string line in lines)
				{
					if (line == null)
					{
						// The server went away.
						Close();
						m_queue.Enqueue(() => new SFSEvent(SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", "unknown" } }));
						break;
					}
					Dispatch(line);
				}
			}
			int count = m_queue.Count;
			for (int i = 0; i < count && m_queue.Count > 0; i++)
			{
				BaseEvent evt = m_queue.Dequeue()();
				EventListenerDelegate listener;
				if (evt != null && m_listeners.TryGetValue(evt.Type, out listener) && listener != null) listener(evt);
			}
		}

		/// <summary>A server line becomes the message it names.</summary>
		private void Dispatch(string line)
		{
			JsonObject b;
			switch (Wire.Parse(line, out b))
			{
				case "login":
					List<RoomData> rooms = new List<RoomData>();
					foreach (JsonNode r in b["rooms"].AsArray()) rooms.Add(Wire.Room(r));
					OnLogin(Wire.User(b["me"]), (string)b["zone"], rooms);
					break;
				case "loginError": OnLoginError((string)b["message"]); break;
				case "roomAdd": OnRoomAdd(Wire.Room(b["room"])); break;
				case "roomJoin": OnRoomJoin(Wire.Room(b["room"])); break;
				case "roomJoinError": OnRoomJoinError((string)b["message"]); break;
				case "roomCreationError": OnRoomCreationError((string)b["message"]); break;
				case "userEnter": OnUserEnterRoom((int)b["room"], Wire.User(b["user"])); break;
				case "userExit": OnUserExitRoom((int)b["room"], (int)b["user"]); break;
				case "count": OnUserCountChange(Wire.Room(b["room"])); break;
				case "userVars": OnUserVariables(Wire.User(b["user"]), Wire.Vars(b["changed"])); break;
				case "roomVars": OnRoomVariables((int)b["room"], Wire.Vars(b["changed"])); break;
				case "ext": OnExtension((string)b["cmd"], (ISFSObject)Wire.Value(b["params"]), (int)b["room"]); break;
			}
		}

		private void Post(Func<BaseEvent> message) { m_queue.Enqueue(message); }

		//===============================================
		//- messages from the server
		//===============================================

		private void OnLogin(UserData me, string zone, List<RoomData> rooms)
		{
			Post(() =>
			{
				m_myId = me.Id;
				MySelf = Apply(me);
				m_userManager.Add(MySelf);
				foreach (RoomData r in rooms) Apply(r);
				// The event has no "data" entry here, so Params["data"] is null; SmartFox's LOGIN
				// also passes the server's custom data under that key.
				return new SFSEvent(SFSEvent.LOGIN, new Hashtable { { "user", MySelf }, { "zone", zone } });
			});
		}

		private void OnLoginError(string message)
		{
			Post(() => new SFSEvent(SFSEvent.LOGIN_ERROR, new Hashtable { { "errorMessage", message } }));
		}

		private void OnRoomAdd(RoomData data)
		{
			Post(() => new SFSEvent(SFSEvent.ROOM_ADD, new Hashtable { { "room", Apply(data) } }));
		}

		private void OnRoomJoin(RoomData data)
		{
			Post(() =>
			{
				SFSRoom room = Apply(data);
				room.UserList.Clear();
				foreach (UserData u in data.Users)
				{
					SFSUser user = Apply(u);
					room.UserList.Add(user);
					m_userManager.Add(user);
				}
				m_joinedRooms.Remove(room);
				m_joinedRooms.Add(room);
				room.IsJoined = true;
				LastJoinedRoom = room;
				return new SFSEvent(SFSEvent.ROOM_JOIN, new Hashtable { { "room", room } });
			});
		}

		private void OnRoomJoinError(string message)
		{
			Post(() => new SFSEvent(SFSEvent.ROOM_JOIN_ERROR, new Hashtable { { "errorMessage", message } }));
		}

		private void OnRoomCreationError(string message)
		{
			Post(() => new SFSEvent(SFSEvent.ROOM_CREATION_ERROR, new Hashtable { { "errorMessage", message } }));
		}

		private void OnUserEnterRoom(int roomId, UserData data)
		{
			Post(() =>
			{
				SFSRoom room = FindRoom(roomId);
				SFSUser user = Apply(data);
				if (!room.UserList.Contains(user)) room.UserList.Add(user);
				m_userManager.Add(user);
				return new SFSEvent(SFSEvent.USER_ENTER_ROOM, new Hashtable { { "room", room }, { "user", user } });
			});
		}

		private void OnUserExitRoom(int roomId, int userId)
		{
			Post(() =>
			{
				SFSRoom room = FindRoom(roomId);
				SFSUser user = m_users[userId];
				room.UserList.Remove(user);
				if (userId == m_myId)
				{
					m_joinedRooms.Remove(room);
					room.IsJoined = false;
					room.UserList.Clear();
					LastJoinedRoom = m_joinedRooms.Count > 0 ? m_joinedRooms[m_joinedRooms.Count - 1] : null;
				}
				else if (!m_joinedRooms.Exists(r => r.UserList.Contains(user)))
				{
					m_userManager.Remove(user);
				}
				return new SFSEvent(SFSEvent.USER_EXIT_ROOM, new Hashtable { { "room", room }, { "user", user } });
			});
		}

		private void OnUserCountChange(RoomData data)
		{
			Post(() =>
			{
				SFSRoom room = Apply(data);
				// sCount is always 0 here; SmartFox reports the room's spectator count in it.
				return new SFSEvent(SFSEvent.USER_COUNT_CHANGE, new Hashtable { { "room", room }, { "uCount", data.UserCount }, { "sCount", 0 } });
			});
		}

		private void OnUserVariables(UserData data, Dictionary<string, object> changed)
		{
			Post(() =>
			{
				SFSUser user = Apply(data, changed);
				return new SFSEvent(SFSEvent.USER_VARIABLES_UPDATE, new Hashtable { { "user", user }, { "changedVars", new ArrayList(changed.Keys) } });
			});
		}

		private void OnRoomVariables(int roomId, Dictionary<string, object> changed)
		{
			Post(() =>
			{
				SFSRoom room = FindRoom(roomId);
				if (room == null) return null;
				foreach (KeyValuePair<string, object> v in changed) room.SetVariable(new SFSRoomVariable(v.Key, v.Value));
				return new SFSEvent(SFSEvent.ROOM_VARIABLES_UPDATE, new Hashtable { { "room", room }, { "changedVars", new ArrayList(changed.Keys) } });
			});
		}

		private void OnExtension(string cmd, ISFSObject parameters, int roomId)
		{
			Post(() => new SFSEvent(SFSEvent.EXTENSION_RESPONSE, new Hashtable { { "cmd", cmd }, { "params", parameters }, { "sourceRoom", roomId } }));
		}

		//===============================================
		//- local copies
		//===============================================

		private SFSRoom FindRoom(int id) { return (SFSRoom)m_roomList.Find(r => r.Id == id); }

		private SFSRoom Apply(RoomData data)
		{
			SFSRoom room = FindRoom(data.Id);
			if (room == null)
			{
				room = new SFSRoom(data.Id, data.Name, data.GroupId, data.MaxUsers);
				m_roomList.Add(room);
			}
			room.UserCount = data.UserCount;
			foreach (KeyValuePair<string, object> v in data.Vars) room.SetVariable(new SFSRoomVariable(v.Key, v.Value));
			return room;
		}

		/// <summary>The user's copy with the given variables (all of them when none are named).</summary>
		private SFSUser Apply(UserData data, Dictionary<string, object> vars = null)
		{
			SFSUser user;
			if (!m_users.TryGetValue(data.Id, out user))
			{
				user = new SFSUser(data.Id, data.Name, data.Id == m_myId);
				m_users[data.Id] = user;
			}
			foreach (KeyValuePair<string, object> v in vars ?? data.Vars) user.SetVariable(new SFSUserVariable(v.Key, v.Value));
			return user;
		}
	}
}
