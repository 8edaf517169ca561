// Stand-in for Sfs2X.SmartFox, the client: sends requests to the in-process arena server of its host:port and keeps
// what the server tells it in a queue; ProcessEvents applies each message to its rooms and users and raises the event.
using System;
using System.Collections;
using System.Collections.Generic;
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
		private readonly Dictionary<string, EventListenerDelegate> m_listeners = new Dictionary<string, EventListenerDelegate>();
		private readonly Queue<Func<BaseEvent>> m_queue = new Queue<Func<BaseEvent>>();
		private readonly List<Room> m_roomList = new List<Room>();
		private readonly List<Room> m_joinedRooms = new List<Room>();
		private readonly Dictionary<int, SFSUser> m_users = new Dictionary<int, SFSUser>();
		private readonly SFSUserManager m_userManager = new SFSUserManager();
		private ArenaServer m_server;
		private int m_myId = -1;

		public bool IsConnected { get { return m_server != null; } }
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

		public void Connect(string host, int port)
		{
			m_server = ArenaServer.At(host, port);
			Post(() => new SFSEvent(SFSEvent.CONNECTION, new Hashtable { { "success", true } }));
		}

		/// <summary>Leaves the server; CONNECTION_LOST follows on the next ProcessEvents.</summary>
		public void Disconnect()
		{
			if (m_server == null) return;
			m_server.Disconnect(this);
			m_server = null;
			m_queue.Clear();
			m_roomList.Clear();
			m_joinedRooms.Clear();
			m_users.Clear();
			m_userManager.Clear();
			MySelf = null;
			LastJoinedRoom = null;
			m_myId = -1;
			m_queue.Enqueue(() => new SFSEvent(SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", "manual" } }));
		}

		public void Send(IRequest request)
		{
			if (m_server != null) m_server.Handle(this, request);
		}

		public Room GetRoomByName(string name) { return m_roomList.Find(r => r.Name == name); }

		/// <summary>Runs the server's timers, then delivers the queued events in order.</summary>
		public void ProcessEvents()
		{
			if (m_server != null) m_server.Update();
			int count = m_queue.Count;
			for (int i = 0; i < count && m_queue.Count > 0; i++)
			{
				BaseEvent evt = m_queue.Dequeue()();
				EventListenerDelegate listener;
				if (evt != null && m_listeners.TryGetValue(evt.Type, out listener) && listener != null) listener(evt);
			}
		}

		private void Post(Func<BaseEvent> message) { m_queue.Enqueue(message); }

		//===============================================
		//- messages from the server
		//===============================================

		internal void OnLogin(UserData me, string zone, List<RoomData> rooms)
		{
			Post(() =>
			{
				m_myId = me.Id;
				MySelf = Apply(me);
				m_userManager.Add(MySelf);
				foreach (RoomData r in rooms) Apply(r);
				return new SFSEvent(SFSEvent.LOGIN, new Hashtable { { "user", MySelf }, { "zone", zone } });
			});
		}

		internal void OnLoginError(string message)
		{
			Post(() => new SFSEvent(SFSEvent.LOGIN_ERROR, new Hashtable { { "errorMessage", message } }));
		}

		internal void OnRoomAdd(RoomData data)
		{
			Post(() => new SFSEvent(SFSEvent.ROOM_ADD, new Hashtable { { "room", Apply(data) } }));
		}

		internal void OnRoomJoin(RoomData data)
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
				LastJoinedRoom = room;
				return new SFSEvent(SFSEvent.ROOM_JOIN, new Hashtable { { "room", room } });
			});
		}

		internal void OnRoomJoinError(string message)
		{
			Post(() => new SFSEvent(SFSEvent.ROOM_JOIN_ERROR, new Hashtable { { "errorMessage", message } }));
		}

		internal void OnRoomCreationError(string message)
		{
			Post(() => new SFSEvent(SFSEvent.ROOM_CREATION_ERROR, new Hashtable { { "errorMessage", message } }));
		}

		internal void OnUserEnterRoom(int roomId, UserData data)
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

		internal void OnUserExitRoom(int roomId, int userId)
		{
			Post(() =>
			{
				SFSRoom room = FindRoom(roomId);
				SFSUser user = m_users[userId];
				room.UserList.Remove(user);
				if (userId == m_myId)
				{
					m_joinedRooms.Remove(room);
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

		internal void OnUserCountChange(RoomData data)
		{
			Post(() =>
			{
				SFSRoom room = Apply(data);
				return new SFSEvent(SFSEvent.USER_COUNT_CHANGE, new Hashtable { { "room", room }, { "uCount", data.UserCount }, { "sCount", 0 } });
			});
		}

		internal void OnUserVariables(UserData data, Dictionary<string, object> changed)
		{
			Post(() =>
			{
				SFSUser user = Apply(data, changed);
				return new SFSEvent(SFSEvent.USER_VARIABLES_UPDATE, new Hashtable { { "user", user }, { "changedVars", new ArrayList(changed.Keys) } });
			});
		}

		internal void OnRoomVariables(int roomId, Dictionary<string, object> changed)
		{
			Post(() =>
			{
				SFSRoom room = FindRoom(roomId);
				if (room == null) return null;
				foreach (KeyValuePair<string, object> v in changed) room.SetVariable(new SFSRoomVariable(v.Key, v.Value));
				return new SFSEvent(SFSEvent.ROOM_VARIABLES_UPDATE, new Hashtable { { "room", room }, { "changedVars", new ArrayList(changed.Keys) } });
			});
		}

		internal void OnExtension(string cmd, ISFSObject parameters, int roomId)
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
