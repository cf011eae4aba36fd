/*
 * Defines the string tokens shared by the ACD and its clients, grouped by role: admin commands,
 * message types, message attribute names, state element names, call-record event names,
 * auto-attendant actions and night modes. Each is a public const string, so the compiler copies
 * its value into every assembly that uses it, and changing a value means rebuilding those
 * assemblies. These classes hold only constants.
 */
using System;
using System.Data.SqlClient;

namespace AcdCommon
{
	/// <summary>
	/// Client/ACD command tokens.
	/// </summary>
	public class AdminCommands
	{
		// Other, less frequently, generated events. 
		public const	string	Clear = "CLEAR";
		public const	string	AcdExit =	"EXIT";
		public const	string	GetTime = "GET_TIME";
		public const	string	HardStop = "HARD_STOP";
		public const	string	NewConfig = "NEW_CONFIG";
		public const	string	SetTime = "SET_TIME";
		/// <summary>
		/// Has the same text as MsgAttributes.State, so the two can be told apart only by the class
		/// a caller names, not by their values.
		/// </summary>
		public const	string	State = "STATE";
		public const	string	SoftStop = "SOFT_STOP";
		public const	string	Version = "VERSION";
		
	}   // End of AdminCommands

	public class AcdMsgTypes
	{
	    public const	string	Admin = "ADMIN";
	    public const	string	AgentClient = "AGENT_CLIENT";
	    public const	string	Debug = "DEBUG";
	    public const	string	CallRecord = "CALL_RECORD";
	}   // End of AcdMsgTypes
	
	public class MsgAttributes
	{
	    public const	string	Command = "COMMAND";
	    public const	string	Response = "RESPONSE"; // acd->client
	    public const	string	MsgType = "TYPE";
		/// <summary>
		/// "AGENT" is also the value of StateElements.Agent, so the bare string alone does not show
		/// which set it came from.
		/// </summary>
		public const	string	Agent = "AGENT";
	    public const	string	State = "STATE";
	    public const	string	DateTime = "DATETIME"; 
		public const	string	Group = "GROUP";
		public const	string	Trunk = "TRUNK";
		public const	string	ID = "ID";
		public const	string	Destination = "DESTINATION";
		public const	string	Action = "ACTION";
        /// <summary>
        /// Named AAOption, but its value is "OPTION".
        /// </summary>
        public const	string	AAOption = "OPTION";
        public const	string	CallerID = "CALLER_ID";
        public const	string	CallerName = "CALLER_NAME";
        public const	string	DNIS = "DNIS";
	}   // End of MsgAttributes
	 
	public class StateElements
	{
	    public const    string  Agent = "AGENT";
	    public const    string  Agents = "AGENTS";
	    public const    string  Group = "GROUP";
	    public const    string  Groups = "GROUPS";
	    public const    string  Terminal = "TERMINAL";
	    public const    string  Terminals = "TERMINALS";
	    public const    string  Trunk = "TRUNK";
	    public const    string  Trunks = "TRUNKS";
        /// <summary>
        /// Has the same value as CallRecordTokens.AutoAttendant.
        /// </summary>
        public const	string	AutoAttendant = "AUTO_ATTENDANT";
	} // End of StateElements

	public class CallRecordTokens
	{
		// Call Record Messages - a subset of CallRecord Events
        public const	string	AgentAnswer = "AGENT_ANSWER";
        public const	string	AgentDone = "AGENT_DONE";
        public const    string  AgentHold = "AGENT_HOLD";
        public const	string	AgentLogin = "AGENT_LOGIN";
        public const	string	AgentRinging = "AGENT_RINGING";
        public const	string	AgentState = "AGENT_STATE";
        public const	string	AgentTransfer = "AGENT_TRANSFER";
        public const    string  AgentUnhold = "AGENT_UNHOLD";
        public const	string	AllTrunksBusy = "ALL_TRUNKS_BUSY";
        public const	string	AutoAttendant = "AUTO_ATTENDANT";
		public const	string	CallAbandoned = "CALL_ABANDONED";
        public const	string	CallAnswered = "CALL_ANSWERED";
        public const	string	CallDirect = "CALL_DIRECT";
        public const	string	CallOverflow = "CALL_OVERFLOW";
        public const	string	CallPickup = "CALL_PICKUP";
        public const	string	CallReturned = "CALL_RETURNED";
		public const	string	CallRinging = "CALL_RINGING";
        public const	string	CallQueued = "CALL_QUEUED";
		public const	string	CarRinging = "CAR_RINGING";
        public const	string	NightMode = "NIGHT_MODE";

	}   // End of CallRecordTokens

	public class AutoAttendActions
	{
	    public const	string	DefaultAction = "DEFAULT";
	    public const	string	Direct = "DIRECT";
		public const	string	AASelect = "SELECT";          
	}   // End of AutoAttendActions

	public class NightModes
	{
	    public const string	Day = "DAY";
		public const string Night = "NIGHT";
	}   // End of NightModes

} // End of namespace AcdCommon
