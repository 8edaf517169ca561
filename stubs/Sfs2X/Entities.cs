// Stand-in for Sfs2X.Entities (Room, User, IUserManager): the client's own copies of the rooms and users it knows, kept up to date by the events it processes.
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
	public interface User
	{
		int Id { get; }
		string Name { get; }
		bool IsItMe { get; }
		UserVariable GetVariable(string name);
		bool ContainsVariable(string name);
		void SetVariable(UserVariable variable);
	}

	public interface Room
	{
		int Id { get; }
		string Name { get; }
		string GroupId { get; }
		int MaxUsers { get; }
		int UserCount { get; }
		bool IsJoined { get; }
		List<User> UserList { get; }
		User GetUserByName(string name);
		RoomVariable GetVariable(string name);
		bool ContainsVariable(string name);
		List<RoomVariable> GetVariables();
	}

	internal class SFSUser : User
	{
		private readonly Dictionary<string, UserVariable> m_vars = new Dictionary<string, UserVariable>();

		public SFSUser(int id, string name, bool isItMe) { Id = id; Name = name; IsItMe = isItMe; }

		public int Id { get; private set; }
		public string Name { get; private set; }
		public bool IsItMe { get; private set; }

		public UserVariable GetVariable(string name)
		{
			UserVariable v;
			return m_vars.TryGetValue(name, out v) ? v : null;
		}

		public bool ContainsVariable(string name) { return m_vars.ContainsKey(name); }

		/// <summary>A variable set to null is deleted, as SmartFox deletes a user variable.</summary>
		public void SetVariable(UserVariable variable) { if (variable.Value == null) m_vars.Remove(variable.Name); else m_vars[variable.Name] = variable; }
	}

	internal class SFSRoom : Room
	{
		private readonly Dictionary<string, RoomVariable> m_vars = new Dictionary<string, RoomVariable>();
		private readonly List<User> m_users = new List<User>();

		public SFSRoom(int id, string name, string groupId, int maxUsers) { Id = id; Name = name; GroupId = groupId; MaxUsers = maxUsers; }

		public int Id { get; private set; }
		public string Name { get; private set; }
		public string GroupId { get; private set; }
		public int MaxUsers { get; private set; }

		/// <summary>Users in the room as last announced (also for rooms not joined).</summary>
		public int UserCount { get; internal set; }

		public bool IsJoined { get; internal set; }

		/// <summary>Filled only while the room is joined.</summary>
		public List<User> UserList { get { return m_users; } }

		public User GetUserByName(string name) { return m_users.Find(u => u.Name == name); }

		public RoomVariable GetVariable(string name)
		{
			RoomVariable v;
			return m_vars.TryGetValue(name, out v) ? v : null;
		}

		public bool ContainsVariable(string name) { return m_vars.ContainsKey(name); }

		public List<RoomVariable> GetVariables() { return new List<RoomVariable>(m_vars.Values); }

		internal void SetVariable(RoomVariable variable) { m_vars[variable.Name] = variable; }
	}
}

namespace Sfs2X.Entities.Managers
{
	public interface IUserManager
	{
		User GetUserByName(string name);
		List<User> GetUserList();
	}

	/// <summary>The users this client knows: itself and those in its joined rooms.</summary>
	internal class SFSUserManager : IUserManager
	{
		private readonly List<User> m_users = new List<User>();

		public User GetUserByName(string name) { return m_users.Find(u => u.Name == name); }

		public List<User> GetUserList() { return new List<User>(m_users); }

		internal void Add(User user) { if (!m_users.Contains(user)) m_users.Add(user); }

		internal void Remove(User user) { m_users.Remove(user); }

		internal void Clear() { m_users.Clear(); }
	}
}
