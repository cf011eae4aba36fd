/*
 * Holds fixed key strings, sorted into regions by the kind of item they describe, with no state or
 * methods, so they can be used in any order. Because each member is const, its value is copied
 * into callers when they are built, so changing a value means rebuilding every assembly that uses
 * it.
 */
namespace AcdCommon
{
    public class ConfigAttributes
    {
#region Global constants
        public const string AgentWaitTime = "AgentWaitTime";
        public const string HoldTime = "HoldTime";
        public const string ForceGreeting = "ForceGreeting";
        public const string InterDigitWait = "InterDigitWait";
        /// <summary>
        /// The value is Operator, not OperatorDN, so code matching on this key sees text that
        /// differs from the member name.
        /// </summary>
        public const string OperatorDN = "Operator";
        public const string ElriniaServiceAddress = "ElriniaServiceAddress";
        public const string ElriniaServicePort = "ElriniaServicePort";
#endregion
#region AA Constants
        public const string Selection = "Selection";
        public const string Destination = "Destination";
#endregion
#region Agent Constants
        /// <summary>
        /// ID and Name are plain, generic texts; all values in the class differ from one another,
        /// so no two members stand for the same key.
        /// </summary>
        public const string ID = "ID";
        public const string Name = "Name";
        public const string LoginID = "LoginID";
        public const string Password = "Password";
        public const string SkillLevel = "SkillLevel";
        /// <summary>
        /// The value spells out PreferenceLevel in full, unlike the shortened member name.
        /// </summary>
        public const string PrefLevel = "PreferenceLevel";
        public const string Supervisor = "Supervisor";
        public const string AutoWrap = "AutoWrap";
        public const string AutoWrapTimeout = "AutoWrapTimeout";
#endregion
#region Group Constants
        public const string NoAnswerAction = "NoAnswerAction";
        public const string DirectDial = "DirectDial";
        public const string Distribution = "Distribution";
        /// <summary>
        /// As with OverflowDest and DefaultDest, the value uses the full word Destination.
        /// </summary>
        public const string NightDest = "NightDestination";
        public const string NightDial = "NightDial";
        public const string NightGlobal = "NightGlobal";
        public const string HoldMsg = "HoldMsg";
        public const string RefreshMsg1 = "RefreshMsg1";
        public const string RefreshMsg2 = "RefreshMsg2";
        public const string HeaderMsg = "HeaderMsg";
        public const string TrailerMsg = "TrailerMsg";
        public const string NightMsg = "NightMsg";
        public const string OverflowDest = "OverflowDestination";
        public const string OverflowType = "OverflowType";
        public const string OverflowValue = "OverflowValue";
#endregion
#region Terminal Constants
        public const string DN = "DN";
        public const string LoginKey = "LoginKey";
        public const string BlfPort = "BlfPort";
        public const string BlfNumber = "BlfNumber";
#endregion
#region Trunk Constants
        /// <summary>
        /// The value is the bare word Number, and TrunkRoute's is Route; renaming a member leaves
        /// these key texts unchanged.
        /// </summary>
        public const string TrunkNumber = "Number";
        public const string LedChannel = "LedChannel";
        public const string LedNumber = "LedNumber";
        public const string AnswerRings = "AnswerRings";
        public const string DefaultDest = "DefaultDestination";
        public const string TrunkRoute = "Route";
#endregion
    }

}
