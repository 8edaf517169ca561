// Stand-in for Sfs2X.Entities.Variables: a named value (int, string, bool, SFSObject or SFSArray) kept on a user or a room.
namespace Sfs2X.Entities.Variables
{
	using Sfs2X.Entities.Data;

	public interface UserVariable
	{
		string Name { get; }
		object Value { get; }
		int GetIntValue();
		string GetStringValue();
		bool GetBoolValue();
		ISFSObject GetSFSObjectValue();
		ISFSArray GetSFSArrayValue();
	}

	public interface RoomVariable : UserVariable
	{
	}

	public class SFSUserVariable : UserVariable
	{
		private readonly string m_name;
		private readonly object m_value;

		/// <summary>
		/// Any value is stored here without a type check; SmartFox's variables throw on a value of
		/// a type they do not support.
		/// </summary>
		public SFSUserVariable(string name, object value) { m_name = name; m_value = value; }

		public string Name { get { return m_name; } }
		public object Value { get { return m_value; } }
		public int GetIntValue() { return (int)m_value; }
		public string GetStringValue() { return (string)m_value; }
		public bool GetBoolValue() { return (bool)m_value; }
		public ISFSObject GetSFSObjectValue() { return (ISFSObject)m_value; }
		public ISFSArray GetSFSArrayValue() { return (ISFSArray)m_value; }
	}

	public class SFSRoomVariable : SFSUserVariable, RoomVariable
	{
		public SFSRoomVariable(string name, object value) : base(name, value) { }
	}
}
