/*
 * Holds shared defaults, XML tag and key names, and display text arrays that are indexed by the
 * numeric values of the enums in Enums.cs.
 */
using Microsoft.VisualBasic;

namespace AcdCommon
{
    /// <summary>
    /// As a Visual Basic standard module, its members are used without an instance, as shared
    /// members.
    /// </summary>
    [Microsoft.VisualBasic.CompilerServices.StandardModule()]
    public sealed class Constants
    {
        internal const int DEFAULT_DIALPLAN_LENGTH = 3;
        internal const bool DEFAULT_AA_DIRECT_DIAL = false;
        /// <summary>
        /// 0 matches AgentTypes.Agent.
        /// </summary>
        internal const int DEFAULT_AGENT_TYPE = 0; // agent;
        internal const int DEFAULT_AGENT_WAIT_TIME = 30;
        internal const int DEFAULT_AUTO_WRAP_TIMEOUT = 30;
        internal const bool DEFAULT_GROUP_DIRECT_DIAL = false;
        internal const int DEFAULT_GROUP_DISTRIBUTION = 0;
        internal const bool DEFAULT_GROUP_HEADER_MSG = true;
        internal const bool DEFAULT_GROUP_HOLD_MSG = false;
        internal const bool DEFAULT_GROUP_LOGOUT = false;
        internal const bool DEFAULT_GROUP_NIGHT_DIAL = false;
        internal const bool DEFAULT_GROUP_NIGHT_GLOBAL = true;
        internal const bool DEFAULT_GROUP_NIGHT_MSG = true;
        internal const int DEFAULT_GROUP_OVERFLOW_TYPE = 1;
        internal const int DEFAULT_GROUP_OVERFLOW_VALUE = 0;
        internal const bool DEFAULT_GROUP_REFRESH_MSG1 = true;
        internal const bool DEFAULT_GROUP_REFRESH_MSG2 = true;
        internal const bool DEFAULT_GROUP_TRAILER_MSG = true;
        internal const int DEFAULT_HOLD_TIME = 30;
        internal const bool DEFAULT_IMMEDIATE_TRANSFER = true;
        internal const int DEFAULT_INTER_DIGIT_WAIT_TIME = 5;
        internal const string DEFAULT_OPERATOR_DN = "0";
        internal const string DEFAULT_ELRINIA_SERVER_ADDRESS = "";
        internal const int DEFAULT_ELRINIA_SERVER_PORT = 0;
        internal const int DEFAULT_TRUNK_ANSWER_RINGS = 1;
        internal const string DEFAULT_TRUNK_ROUTE = "AutoAttendant";
        internal const string DEFAULT_TRUNK_SEIZURE = "61";
        internal const string DEFAULT_PICKUP = "67";
        internal const string NULL_STRING = "";
        internal const string CONFIG_FILENAME = "config.xml";

        // XML Data Parameters
        public static string[] XmlKeyNames = new[] { "ADMIN", "AgentName", AGENT_TAG, "Agents", "AnswerRings", "CallsInQueue", "CAR", "DefaultDest", DEST_TAG, "DirectDial", "Distribution", DN_TAG, GROUP_TAG, "GroupName", "HeaderMsg", "HoldMsg", "ID", "Item", "Logout", "LongestHoldTime", "Message", "Name", "NightDest", "NightDial", "NightGlobal", "NightMsg", "Number", "OvDest", "OvType", "OvValue", "Password", "QSTAT", "RefreshMsg1", "RefreshMsg2", "Route", "Selection", "TrailerMsg", TYPE_TAG, "Value" };

        public enum XmlKeys
        {
            KEY_ADMIN = 0,
            KEY_AGENT_NAME,
            KEY_AGENT,
            KEY_AGENTS,
            KEY_ANSWER_RINGS,
            KEY_CALLS_IN_QUEUE,
            KEY_CAR,
            KEY_DEFAULT_DEST,
            KEY_DESTINATION,
            KEY_DIRECT_DIAL,
            KEY_DISTRIBUTION,
            KEY_DN,
            KEY_GROUP,
            KEY_GROUP_NAME,
            KEY_HEADER_MSG,
            KEY_HOLD_MSG,
            KEY_ID,
            KEY_ITEM,
            KEY_LOGOUT,
            KEY_LONGEST_HOLD_TIME,
            KEY_MESSAGE,
            KEY_NAME,
            KEY_NIGHT_DEST,
            KEY_NIGHT_DIAL,
            KEY_NIGHT_GLOBAL,
            KEY_NIGHT_MSG,
            KEY_NUMBER,
            KEY_OV_DEST,
            KEY_OV_TYPE,
            KEY_OV_VALUE,
            KEY_PASSWORD,
            KEY_QSTAT,
            KEY_REFRESH_MSG1,
            KEY_REFRESH_MSG2,
            KEY_ROUTE,
            KEY_SELECTION,
            KEY_TRAILER_MSG,
            KEY_TYPE,
            KEY_VALUE
        }

        /// <summary>
        /// Tag constants are const, so XmlKeyNames and RecordTypeNames can use them even though
        /// they are declared later in the class.
        /// </summary>
        public const string TRUNK_TAG = "Trunk";
        public const string GROUP_TAG = "Group";
        public const string AGENT_TAG = "Agent";
        public const string TIME_TAG = "Time";
        public const string STATE_TAG = "State";
        public const string TYPE_TAG = "Type";
        public const string MEMBER_TAG = "Membership";
        public const string CALLREC_TAG = "CallRecord";
        public const string NIGHT_TAG = "NightMode";
        public const string DEST_TAG = "Destination";
        public const string DN_TAG = "DN";
        public const string DNIS_TAG = "DNIS";
        public const string SUPER_TAG = "Supervisor";
        public const string NO_ANSWER_TAG = "NoAnswer";
        /// <summary>
        /// One name per CallRecordTypes member in the same order, each equal to that member's name;
        /// for example, index 8 is NO_ANSWER_TAG, "NoAnswer".
        /// </summary>
        public static string[] RecordTypeNames = new[]
        {
            "Ringing",
            "AnswerACD",
            "DoneACD",
            "Queued",
            "Abandon",
            "Login",
            "AgentState",
            "NonACD",
            NO_ANSWER_TAG,
            "Night",
            "Overflow",
            DEFAULT_TRUNK_ROUTE
        };

        /// <summary>
        /// Covers AgentStates values 0 (AgentAvailable, "Idle") through 14 (AgentEmergency);
        /// AllStates at -1 and AgentAcdPickup at 15 have no entry.
        /// </summary>
        public static string[] AgentStateText = new[]
        {
            "Idle",
            "Rest",
            "ACD",
            "Non-ACD",
            "Out",
            "Ringing",
            "Wrap",
            "No Answer",
            "Monitor",
            "Break-In",
            "Split",
            "Waiting",
            "Monitoring",
            "Breaking In",
            "Emergency"
        };

        /// <summary>
        /// Covers CallStates values 0 (CallIdle, "End Call") through 14 (CallEmergency); the later
        /// CallStates members have no text here.
        /// </summary>
        public static string[] CallStateText = new[]
        {
            "End Call",
            "Answer",
            "Hold",
            "Ringing",
            "In Queue",
            "Overflow",
            "Abandon",
            "Unanswered",
            "Night",
            "Dial Out",
            "Auto Attendant",
            "EMG Monitor",
            "EMG Break-In",
            "EMG Split",
            "Emergency"
        };
    }
}
