// Stand-in for Sfs2X.Core (BaseEvent, SFSEvent): event names and the event object handed to listeners.
using System.Collections;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public BaseEvent(string type, Hashtable args) { Type = type; Params = args ?? new Hashtable(); }

		public string Type { get; private set; }
		public Hashtable Params { get; private set; }
	}

	/// <summary>
	/// Only these fourteen event names are defined; the Sfs2X SFSEvent class has more, such as
	/// ROOM_REMOVE and PUBLIC_MESSAGE.
	/// </summary>
	public class SFSEvent : BaseEvent
	{
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string ROOM_ADD = "roomAdd";
		public const string ROOM_JOIN = "roomJoin";
		public const string ROOM_JOIN_ERROR = "roomJoinError";
		public const string ROOM_CREATION_ERROR = "roomCreationError";
		public const string USER_ENTER_ROOM = "userEnterRoom";
		public const string USER_EXIT_ROOM = "userExitRoom";
		public const string USER_COUNT_CHANGE = "userCountChange";
		public const string USER_VARIABLES_UPDATE = "userVariablesUpdate";
		public const string ROOM_VARIABLES_UPDATE = "roomVariablesUpdate";
		public const string EXTENSION_RESPONSE = "extensionResponse";

		public SFSEvent(string type, Hashtable args) : base(type, args) { }
	}
}
