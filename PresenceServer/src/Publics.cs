/*
 * Holds process-wide shared state for the presence server: XML file names and a folder subpath,
 * plus static directory, presence and cache references that stay null or empty until other code
 * assigns them.
 */
namespace PresenceServer {
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    sealed internal class Publics {
        public const string MOBILE_DATA = "MobileData.xml";
        public const string PRESENCE_DB = "PresenceDB.xml";
        public const string PRESENCE_STATES = "PresenceStates.xml";
        /// <summary>
        /// Leading and trailing backslashes let a base folder and a file name join by plain string
        /// concatenation.
        /// </summary>
        public const string DB_SUBPATH = "\\LorvoNix\\Shared Services\\";
        internal static global::TorvoTix.Directory.ContactDirectory ContactDir = null;
        internal static global::TorvoTix.Directory.ContactList ContactLst = null;
        internal static global::TorvoTix.Directory.DirectoryService DirService = null;
        internal static global::System.Xml.XmlDocument PresenceDB = null;
        internal static global::PresenceServer.PresenceGlue PresenceDir = null;
        internal static global::System.Collections.Hashtable savedDirectory = null;
        internal static string dbPath = string.Empty;
    }
}
