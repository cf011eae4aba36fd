/*
 * COM-visible, read-only carrier of a connection flag and a monitor identifier; only code in the
 * same assembly can set its internal fields.
 */
using Microsoft.VisualBasic;
using System;
using System.Runtime.InteropServices;
namespace CrmPlugin
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("c5c57030-aea8-4f5c-b353-c3a9309a03b1")]
    [ComClass( "c5c57030-aea8-4f5c-b353-c3a9309a03b1",  "81ade2e7-210f-4338-9f00-160e4006515a",  "c92e630f-2ffe-4642-88c9-03ae15c2bb2c")]
    public class ConnectionStateArgs : ConnectionStateArgs._ConnectionStateArgs
    {
        public const string ClassId = "c5c57030-aea8-4f5c-b353-c3a9309a03b1";
        public const string InterfaceId = "81ade2e7-210f-4338-9f00-160e4006515a";
        public const string EventsId = "c92e630f-2ffe-4642-88c9-03ae15c2bb2c";
        [Guid("81ade2e7-210f-4338-9f00-160e4006515a")]
        [ComVisible(true)]
        public interface _ConnectionStateArgs
        {
            [DispId(1)]
            bool IsConnected { get; }
            [DispId(2)]
            string MonitorID { get; }
        }

        internal bool m_connected;
        internal string m_monitorId;
        /// <summary>
        /// The empty constructor leaves IsConnected false and MonitorID null until those fields are
        /// assigned.
        /// </summary>
        public ConnectionStateArgs()
        {
        }
        public bool IsConnected
        {
            get
            {
                return m_connected;
            }
        }
        public string MonitorID
        {
            get
            {
                return m_monitorId;
            }
        }
    }
}
