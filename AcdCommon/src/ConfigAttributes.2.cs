namespace AcdCommon
{
    public class ConfigAttributes
    {

        // hv and agents
        public const string AgentWaitTime = "AgentWaitTime";
        public const string HoldTime = "HoldTime";
        public const string ForceGreeting = "ForceGreeting";
        public const string InterDigitWait = "InterDigitWait";
        public const string OperatorDN = "Operator";
        public const string ElriniaServiceAddress = "ElriniaServiceAddress";
        public const string ElriniaServicePort = "ElriniaServicePort";

        // selections
        public const string Selection = "Selection"; // also (super, agent)
        public const string Destination = "Destination"; // also (super, agent)
        public const string ID = "ID"; // also (super, agent)

        // agent, supervisors
        public const string Name = "Name"; // also (team)
        public const string LoginID = "LoginID";
        public const string Password = "Password";
        public const string SkillLevel = "SkillLevel";
        public const string PrefLevel = "PreferenceLevel";
        public const string Supervisor = "Supervisor";
        public const string AutoWrap = "AutoWrap";
        public const string AutoWrapTimeout = "AutoWrapTimeout";

        // team
        public const string NoAnswerAction = "NoAnswerAction";
        public const string DirectDial = "DirectDial";
        public const string Distribution = "Distribution";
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

        // agents and supervisors
        public const string DN = "DN"; // also trunk
        public const string LoginKey = "LoginKey";

        // LED
        public const string BlfPort = "BlfPort";
        public const string BlfNumber = "BlfNumber";

        // Trunk
        public const string TrunkNumber = "Number";
        public const string LedChannel = "LedChannel";
        public const string LedNumber = "LedNumber";
        public const string AnswerRings = "AnswerRings";
        public const string DefaultDest = "DefaultDestination";
        public const string TrunkRoute = "Route";

    }
}
