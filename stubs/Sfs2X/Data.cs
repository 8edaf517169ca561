// Stand-in for Sfs2X.Entities.Data (SFSObject, SFSArray): keyed and listed values kept in memory; Wire.cs writes them for the arena server.
using System.Collections;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// Only two getters are declared here; the Sfs2X ISFSObject interface has a getter and a putter
	/// for every data type.
	/// </summary>
	public interface ISFSObject
	{
		ISFSArray GetSFSArray(string key);
		string GetUtfString(string key);
	}

	/// <summary>
	/// This ISFSArray offers nothing beyond enumeration; the Sfs2X interface also has Size and
	/// typed getters by index.
	/// </summary>
	public interface ISFSArray : IEnumerable
	{
	}

	public class SFSObject : ISFSObject
	{
		private readonly Dictionary<string, object> m_data = new Dictionary<string, object>();

		public static SFSObject NewInstance() { return new SFSObject(); }

		public bool ContainsKey(string key) { return m_data.ContainsKey(key); }

		public bool GetBool(string key) { return (bool)m_data[key]; }
		public byte GetByte(string key) { return (byte)m_data[key]; }
		public float GetFloat(string key) { return (float)m_data[key]; }
		public int GetInt(string key) { return (int)m_data[key]; }
		public string GetUtfString(string key) { return (string)m_data[key]; }
		public ISFSArray GetSFSArray(string key) { return (ISFSArray)m_data[key]; }
		public ISFSObject GetSFSObject(string key) { return (ISFSObject)m_data[key]; }

		public void PutBool(string key, bool value) { m_data[key] = value; }
		public void PutByte(string key, byte value) { m_data[key] = value; }
		public void PutFloat(string key, float value) { m_data[key] = value; }
		public void PutInt(string key, int value) { m_data[key] = value; }
		public void PutUtfString(string key, string value) { m_data[key] = value; }
		public void PutSFSArray(string key, ISFSArray value) { m_data[key] = value; }
		public void PutSFSObject(string key, ISFSObject value) { m_data[key] = value; }

		internal IEnumerable<KeyValuePair<string, object>> Items { get { return m_data; } }
		internal void Put(string key, object value) { m_data[key] = value; }
	}

	/// <summary>Enumerating yields the elements themselves (objects, strings ...).</summary>
	public class SFSArray : ISFSArray
	{
		private readonly List<object> m_items = new List<object>();

		public static SFSArray NewInstance() { return new SFSArray(); }

		public void AddSFSObject(ISFSObject value) { m_items.Add(value); }
		public void AddUtfString(string value) { m_items.Add(value); }
		internal void Add(object value) { m_items.Add(value); }

		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
	}
}
