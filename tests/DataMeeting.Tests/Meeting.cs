/*
 * Runs meetings on the native rtcsvmgmnet session manager for the meeting tests. EnsureStarted
 * registers the callback and starts the manager once per process. Start serializes an RtcTable of
 * meeting ID, tools and participants, calls MeetingStart, and reads each user's key from the
 * matching callback. Join logs a client in with that key and waits for Boot or Error. Native
 * callbacks queue in events, and WaitEvent consumes each one only once.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CALTETIX.Rtc.RtcApSdk;
using CALTETIX.Softphone.DataMeeting.Common;

namespace DataMeeting.Tests
{
    /// <summary>
    /// A meeting on the session-manager stand-in (bin/librtcsvmgmnet.so), started as 007's
    /// SessionManagerConnection starts it: MGMStart, then MeetingStart with an RtcTable.
    /// </summary>
    internal static class Meeting
    {
        public delegate void CallBack(int resCommand, int status, [MarshalAs(UnmanagedType.LPStr)] string param);

        [DllImport("rtcsvmgmnet")] static extern int SetCallBack(CallBack cb);
        [DllImport("rtcsvmgmnet")] static extern int MGMStart(StringBuilder log, int level, int size, int count, StringBuilder ip, int min, int max, StringBuilder tmp);
        [DllImport("rtcsvmgmnet")] public static extern int MeetingStart(StringBuilder param);
        [DllImport("rtcsvmgmnet")] public static extern int MeetingStop(StringBuilder param);

        /// <summary>
        /// A static field keeps the delegate passed to SetCallBack from being collected while
        /// native code may still call it.
        /// </summary>
        static readonly CallBack keep = OnCallBack;
        static readonly List<KeyValuePair<int, string>> events = new List<KeyValuePair<int, string>>();
        public static int Port;

        static void OnCallBack(int cmd, int status, string param)
        {
            // Adds the event under the lock and wakes WaitEvent; the status is not kept.
            lock (events) { events.Add(new KeyValuePair<int, string>(cmd, param)); Monitor.PulseAll(events); }
        }

        public static string WaitEvent(int cmd, Func<string, bool> match = null)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            lock (events)
            {
                while (true)
                {
                    foreach (var e in events)
                        if (e.Key == cmd && (match == null || match(e.Value))) { events.Remove(e); return e.Value; }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero) throw new TimeoutException("callback " + cmd);
                    // Waits only for what is left of ten seconds and releases the lock, so
                    // callbacks can add events meanwhile.
                    Monitor.Wait(events, left);
                }
            }
        }

        static readonly object startLock = new object();

        public static void EnsureStarted()
        {
            lock (startLock)
            {
                // A nonzero Port means the manager is already running, so MGMStart runs at most
                // once per process.
                if (Port != 0) return;
                TcpListener l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                int port = ((IPEndPoint)l.LocalEndpoint).Port;
                // The listener only finds a free port; the manager gets the range from that port
                // to port + 20.
                l.Stop();
                SetCallBack(keep);
                if (MGMStart(new StringBuilder("."), 5, 0, 0, new StringBuilder("127.0.0.1"), port, port + 20, new StringBuilder(".")) != 0)
                    throw new InvalidOperationException("MGMStart");
                Port = port;
            }
        }

        /// <summary>Starts meeting gid for users and returns each user's one-time key.</summary>
        public static Dictionary<string, string> Start(string gid, params string[] users)
        {
            return Start(gid, new string[0], users);
        }

        /// <summary>Starts meeting gid with the tools (SLAP IDs) booted for it.</summary>
        public static Dictionary<string, string> Start(string gid, string[] tools, params string[] users)
        {
            EnsureStarted();
            RtcTable table = new RtcTable();
            List<object> items = new List<object>();
            RtcTableCommunicationInfo info = new RtcTableCommunicationInfo();
            info.CommunicationID = gid;
            items.Add(info);
            foreach (string tool in tools)
            {
                // Each tool ID fills the SLAP, inner SLAP and channel fields, with BootFlag "1".
                items.Add(new RtcTableCommunicationSLAP { InnerSLAPID = tool, SLAPID = tool, ChannelID = tool, BootFlag = "1" });
            }
            foreach (string u in users)
            {
                RtcTableParticipant p = new RtcTableParticipant();
                p.UserID = u;
                p.UserName = u;
                items.Add(p);
            }
            table.Items = items.ToArray();
            if (MeetingStart(new StringBuilder(table.Serialize())) != 0) throw new InvalidOperationException("MeetingStart");
            // Several meetings can be started in one process, so the callback is matched on this
            // GID.
            string xml = WaitEvent(3201, x => x.Contains("<GID>" + gid + "</GID>"));
            var keys = new Dictionary<string, string>();
            // Each USERID directly followed by its CommunicationKey gives one entry;
            // "<USERID>bob</USERID><CommunicationKey>k</CommunicationKey>" maps bob to k.
            foreach (Match m in Regex.Matches(xml, "<USERID>(.*?)</USERID><CommunicationKey>(.*?)</CommunicationKey>"))
                keys[m.Groups[1].Value] = m.Groups[2].Value;
            return keys;
        }

        /// <summary>Logs client in as user on channel and waits for Boot.</summary>
        public static void Join(RtcApSdkClient client, string gid, string user, string key, uint channel)
        {
            ManualResetEvent booted = new ManualResetEvent(false);
            int error = 0;
            client.Boot += delegate { booted.Set(); };
            // An error also ends the wait, so a refused login fails fast; BootCompleted then tells
            // success from failure, and the message carries the error code.
            client.Error += delegate(object s, ClientErrorEventArgs e) { error = e.ErrorCode; booted.Set(); };
            client.Start("127.0.0.1", (uint)Port, user, "RtcServer", gid, key, channel);
            if (!booted.WaitOne(10000)) throw new TimeoutException("boot " + user);
            if (!client.BootCompleted) throw new InvalidOperationException("login refused: " + error);
        }
    }
}
