// Stand-in for Sfs2X.Requests: each request only carries its arguments; SmartFox.Send hands it to the in-process arena server.
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Requests
{
	public interface IRequest
	{
	}

	public class LoginRequest : IRequest
	{
		public LoginRequest(string userName, string password, string zoneName) { UserName = userName; Password = password; ZoneName = zoneName; }
		public string UserName { get; private set; }
		public string Password { get; private set; }
		public string ZoneName { get; private set; }
	}

	public class RoomSettings
	{
		public RoomSettings(string name) { Name = name; MaxUsers = 10; GroupId = "default"; }
		public string Name { get; set; }
		public int MaxUsers { get; set; }
		public string GroupId { get; set; }
	}

	public class CreateRoomRequest : IRequest
	{
		public CreateRoomRequest(RoomSettings settings, bool autoJoin) { Settings = settings; AutoJoin = autoJoin; }
		public RoomSettings Settings { get; private set; }
		public bool AutoJoin { get; private set; }
	}

	/// <summary>id is the room name or id. roomIdToLeave null leaves the last joined room, -1 leaves none.</summary>
	public class JoinRoomRequest : IRequest
	{
		public JoinRoomRequest(object id, string pass = null, int? roomIdToLeave = null) { Id = id; Pass = pass; RoomIdToLeave = roomIdToLeave; }
		public object Id { get; private set; }
		public string Pass { get; private set; }
		public int? RoomIdToLeave { get; private set; }
	}

	/// <summary>Leaves the last joined room.</summary>
	public class LeaveRoomRequest : IRequest
	{
	}

	public class ExtensionRequest : IRequest
	{
		public ExtensionRequest(string extCmd, ISFSObject parameters, Room room) { Command = extCmd; Parameters = parameters; Room = room; }
		public string Command { get; private set; }
		public ISFSObject Parameters { get; private set; }
		public Room Room { get; private set; }
	}

	public class SetUserVariablesRequest : IRequest
	{
		public SetUserVariablesRequest(List<UserVariable> userVariables) { Variables = userVariables; }
		public List<UserVariable> Variables { get; private set; }
	}

	/// <summary>Sets the variables on the last joined room.</summary>
	public class SetRoomVariablesRequest : IRequest
	{
		public SetRoomVariablesRequest(List<RoomVariable> roomVariables) { Variables = roomVariables; }
		public List<RoomVariable> Variables { get; private set; }
	}
}
