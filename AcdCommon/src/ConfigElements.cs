/*
 * Holds fixed element name strings, mostly plural and singular pairs such as Agents and Agent, all
 * with distinct values.
 */
namespace AcdCommon
{
    public class ConfigElements
    {
        public const string Configuration = "Configuration";
        public const string AutoAttendant = "AutoAttendant";
        public const string Agents = "Agents";
        public const string Agent = "Agent";
        public const string Groups = "Groups";
        public const string Group = "Group";
        public const string Trunks = "Trunks";
        public const string Trunk = "Trunk";
        public const string Terminals = "Terminals";
        public const string Terminal = "Terminal";
        /// <summary>
        /// The value is just Option, without the AA in the member name.
        /// </summary>
        public const string AAOption = "Option";
        public const string CAR = "CAR";
    }
}
