namespace CtiClientCommon
{
    /// <summary>
    /// The mod globals.
    /// </summary>
    public sealed class modGlobals
    {
        /// <summary>
        /// These static fields are shared by the whole process and are not synchronized, so reads
        /// and writes from several threads are not coordinated.
        /// </summary>
        public static bool ACTignore = false;

        /// <summary>
        /// The upgraded.
        /// </summary>
        public static bool upgraded;

        /// <summary>
        /// The serial no.
        /// </summary>
        public static string serialNo;

        /// <summary>
        /// The act code.
        /// </summary>
        public static string actCode;

        /// <summary>
        /// The contact server.
        /// </summary>
        public static string contactServer;
    }
}
