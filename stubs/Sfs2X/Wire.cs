// Stand-in for SmartFox's binary protocol: the arena server stand-in (stubs/GameServer/ArenaServer.cs) and the client
// (SmartFox.cs) talk over TCP in lines of their own, "<verb> <json>", one message a line. A value keeps its type as a
// one-key object: {"i":int} {"b":byte} {"f":float} {"z":bool} {"s":string} {"o":{key:value}} {"a":[value]}.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Sfs2X.Entities.Data;

namespace Sfs2X
{
	/// <summary>Copy of a user as the server sends it.</summary>
	public class UserData
	{
		public int Id;
		public string Name;
		public Dictionary<string, object> Vars;
	}

	/// <summary>Copy of a room as the server sends it; Users is filled only for a room being joined.</summary>
	public class RoomData
	{
		public int Id;
		public string Name;
		public string GroupId;
		public int MaxUsers;
		public int UserCount;
		public Dictionary<string, object> Vars;
		public List<UserData> Users;
	}

	public static class Wire
	{
		public static string Line(string verb, JsonObject body) { return verb + " " + body.ToJsonString(); }

		/// <summary>Splits a line into its verb and body.</summary>
		public static string Parse(string line, out JsonObject body)
		{
			int space = line.IndexOf(' ');
			body = space < 0 ? new JsonObject() : JsonNode.Parse(line.Substring(space + 1)).AsObject();
			return space < 0 ? line : line.Substring(0, space);
		}

		public static JsonNode Value(object value)
		{
			if (value is int) return new JsonObject { ["i"] = (int)value };
			if (value is byte) return new JsonObject { ["b"] = (byte)value };
			if (value is float) return new JsonObject { ["f"] = (float)value };
			if (value is bool) return new JsonObject { ["z"] = (bool)value };
			if (value is string) return new JsonObject { ["s"] = (string)value };
			if (value is SFSObject) return new JsonObject { ["o"] = Vars(((SFSObject)value).Items) };
			if (value is SFSArray)
			{
				JsonArray list = new JsonArray();
				foreach (object item in (SFSArray)value) list.Add(Value(item));
				return new JsonObject { ["a"] = list };
			}
			if (value == null) return null;
			// Only these seven types can be sent here. SmartFox's protocol also carries types such
			// as long, double, short and typed arrays, which throw ArgumentException in this stub.
			throw new ArgumentException("no wire form for " + value.GetType());
		}

		public static object Value(JsonNode node)
		{
			if (node == null) return null;
			foreach (KeyValuePair<string, JsonNode> p in node.AsObject())
			{
				switch (p.Key)
				{
					case "i": return p.Value.GetValue<int>();
					case "b": return p.Value.GetValue<byte>();
					case "f": return p.Value.GetValue<float>();
					case "z": return p.Value.GetValue<bool>();
					case "s": return p.Value.GetValue<string>();
					case "o":
						SFSObject obj = new SFSObject();
						foreach (KeyValuePair<string, object> v in Vars(p.Value)) obj.Put(v.Key, v.Value);
						return obj;
					case "a":
						SFSArray array = new SFSArray();
						foreach (JsonNode item in p.Value.AsArray()) array.Add(Value(item));
						return array;
				}
			}
			return null;
		}

		public static JsonObject Vars(IEnumerable<KeyValuePair<string, object>> vars)
		{
			JsonObject obj = new JsonObject();
			foreach (KeyValuePair<string, object> v in vars) obj[v.Key] = Value(v.Value);
			return obj;
		}

		public static Dictionary<string, object> Vars(JsonNode node)
		{
			Dictionary<string, object> vars = new Dictionary<string, object>();
			foreach (KeyValuePair<string, JsonNode> p in node.AsObject()) vars[p.Key] = Value(p.Value);
			return vars;
		}

		public static JsonObject User(UserData user)
		{
			return new JsonObject { ["id"] = user.Id, ["name"] = user.Name, ["vars"] = Vars(user.Vars) };
		}

		public static UserData User(JsonNode node)
		{
			return new UserData { Id = node["id"].GetValue<int>(), Name = node["name"].GetValue<string>(), Vars = Vars(node["vars"]) };
		}

		public static JsonObject Room(RoomData room)
		{
			JsonObject obj = new JsonObject { ["id"] = room.Id, ["name"] = room.Name, ["group"] = room.GroupId, ["max"] = room.MaxUsers,
				["count"] = room.UserCount, ["vars"] = Vars(room.Vars) };
			if (room.Users != null)
			{
				JsonArray users = new JsonArray();
				foreach (UserData u in room.Users) users.Add(User(u));
				obj["users"] = users;
			}
			return obj;
		}

		public static RoomData Room(JsonNode node)
		{
			RoomData room = new RoomData { Id = node["id"].GetValue<int>(), Name = node["name"].GetValue<string>(),
				GroupId = node["group"].GetValue<string>(), MaxUsers = node["max"].GetValue<int>(),
				UserCount = node["count"].GetValue<int>(), Vars = Vars(node["vars"]) };
			if (node["users"] != null)
			{
				room.Users = new List<UserData>();
				foreach (JsonNode u in node["users"].AsArray()) room.Users.Add(User(u));
			}
			return room;
		}
	}
}
