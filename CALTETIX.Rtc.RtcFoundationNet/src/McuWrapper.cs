/*
 * Carries MCU group calls as length-prefixed frames over one TCP socket per connection, each
 * connection keyed by an IntPtr handle counted up from one. A descriptor first collects its
 * address and timeout. McuCreateConnection then binds a local port in the set range, connects,
 * registers the connection and starts a background thread that turns each incoming frame into a
 * callback. McuLogin or McuListen must follow on that handle, because McuSend refuses a connection
 * whose Channel is still zero; the channel they return is the connection handle itself. A close,
 * disposal or broken stream all end in that receive thread, which removes the connection and
 * reports the close, first reporting a disconnect logout if no logout was recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CALTETIX.Rtc.RtcLoggingNet;

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// The MCU group-communication calls of the transport, spoken over TCP to the meeting's
    /// session manager (stubs/native/rtcsvmgmnet.c). Each frame is a 4-byte big-endian length of
    /// the rest, a 1-byte type and its fields: LOGIN (user, password, server, group and media as
    /// NUL-ended UTF-8 strings, then the 4-byte channel), LOGIN_RESULT (4-byte status), SEND
    /// (2-byte count and names of the receivers, the same for the excepted users, then the data),
    /// RECEIVE (sender name, then the data), LOGOUT and LOGOUT_RESULT (4-byte status). A tool's
    /// server listens for its meeting and channel with LISTEN (server, group and media names, the
    /// channel) and LISTEN_RESULT; it is then told of each member's LOGIN_REQUEST (user, key) and
    /// LOGOUT_NOTIFY (user, status), and receives what members send to its server ID. Results
    /// come back through the McuCallbackInterface handed in, as the native library did.
    /// </summary>
    public class McuWrapper : IDisposable
    {
        /// <summary>
        /// Type codes, written as the byte after the length; ReceiveLoop ignores any type it has no
        /// case for, including the codes this side only sends.
        /// </summary>
        internal const byte FRAME_LOGIN = 1;
        internal const byte FRAME_LOGIN_RESULT = 2;
        internal const byte FRAME_SEND = 3;
        internal const byte FRAME_RECEIVE = 4;
        internal const byte FRAME_LOGOUT = 5;
        internal const byte FRAME_LOGOUT_RESULT = 6;
        internal const byte FRAME_LISTEN = 7;
        internal const byte FRAME_LISTEN_RESULT = 8;
        internal const byte FRAME_LOGIN_REQUEST = 9;
        internal const byte FRAME_LOGOUT_NOTIFY = 10;

        /// <summary>
        /// Handle doubles as the channel once a login or listen frame is built, and LoggedOut tells
        /// the receive thread whether a disconnect logout still needs reporting when the socket
        /// ends.
        /// </summary>
        private class Connection
        {
            public IntPtr Handle;
            public uint Descriptor;
            public TcpClient Client;
            public NetworkStream Stream;
            /// <summary>
            /// Stays zero until McuLogin or McuListen; McuSend and the disconnect logout in
            /// ReceiveLoop both test it.
            /// </summary>
            public IntPtr Channel = IntPtr.Zero;
            /// <summary>
            /// Set by McuCloseConnection, Dispose and a LOGOUT_RESULT frame, so a deliberate close
            /// or an answered logout does not also produce MCU_LOGOUT_DISCONNECT.
            /// </summary>
            public bool LoggedOut;
        }

        /// <summary>
        /// Defaults mean any local interface, local port 0 (the system picks one) and a 30000 ms
        /// connect timeout; Connect treats a timeout of 0 as waiting without limit.
        /// </summary>
        private class Address
        {
            public string LocalAddress;
            public uint LocalPortMin;
            public uint LocalPortMax;
            public string RemoteAddress;
            public uint RemotePort;
            public uint Timeout = 30000;
        }

        private readonly McuCallbackInterface callback;
        private readonly LoggingNet loggingNet;
        /// <summary>
        /// Created lazily by GetAddress and never removed, so a descriptor's settings outlive its
        /// connections and Dispose.
        /// </summary>
        private readonly Dictionary<uint, Address> addresses = new Dictionary<uint, Address>();
        /// <summary>
        /// Locked on every access, because receive threads remove entries while callers look them
        /// up.
        /// </summary>
        private readonly Dictionary<IntPtr, Connection> connections = new Dictionary<IntPtr, Connection>();
        /// <summary>
        /// Holds the connection of the Login/Logout pair only; a second Login replaces it.
        /// </summary>
        private Connection wrappedConnection;
        /// <summary>
        /// Interlocked.Increment from zero makes the first handle 1, keeping IntPtr.Zero free to
        /// mean failure.
        /// </summary>
        private int nextHandle;

        public McuWrapper(McuCallbackInterface callback, string logFileName)
        {
            this.callback = callback;
            this.loggingNet = new LoggingNet(logFileName);
            this.loggingNet.SetfunctionName("RtcFoundationNet");
            this.loggingNet.SetfileName("McuWrapper.cs");
        }

        public int LogLevel { set { loggingNet.SetoutLevel(value); } }

        public string LogFunctionName { set { loggingNet.SetfunctionName(value); } }

        /// <summary>
        /// Snapshots and clears under the lock, then closes outside it. Each close makes that
        /// connection's receive thread stop reading; the thread finds nothing left to remove and
        /// still calls OnMcuCloseConnection. LoggedOut is set first so no disconnect logout is
        /// reported.
        /// </summary>
        public void Dispose()
        {
            List<Connection> all;
            lock (connections)
            {
                all = new List<Connection>(connections.Values);
                connections.Clear();
            }
            foreach (Connection c in all)
            {
                c.LoggedOut = true;
                c.Client.Close();
            }
        }

        public int McuStartLogger(string logFileName, int outLevel, int expire, int fileSizeMax,
                                  int lineNoMax, bool logMode, int queueSizeMax, int retryMax)
        {
            // Only the output level is applied from the arguments; the result is always MCU_OK.
            loggingNet.SetoutLevel(outLevel);
            return RTCTransportAPIDefines.MCU_OK;
        }

        public int McuInitialize() { return RTCTransportAPIDefines.MCU_OK; }

        public int McuFinalize()
        {
            Dispose();
            return RTCTransportAPIDefines.MCU_OK;
        }

        /// <summary>
        /// Creates default settings on first use, so the setters and McuCreateConnection may come
        /// in any order; connecting before McuSetConnectionAddress leaves RemoteAddress null and
        /// Connect fails with WSAEDESTADDRREQ.
        /// </summary>
        private Address GetAddress(uint descriptor)
        {
            lock (addresses)
            {
                Address a;
                if (!addresses.TryGetValue(descriptor, out a))
                {
                    a = new Address();
                    addresses[descriptor] = a;
                }
                return a;
            }
        }

        public int McuSetConnectionTimeout(uint descriptor, uint timeout)
        {
            GetAddress(descriptor).Timeout = timeout;
            return RTCTransportAPIDefines.MCU_OK;
        }

        /// <summary>Only a direct connection is made; other proxy settings are refused.</summary>
        public int McuSetProxy(uint descriptor, int proxySetting, string proxyServer, string bypassList)
        {
            // Any setting other than direct returns MCU_NG and nothing is stored.
            return proxySetting == RTCTransportAPIDefines.MCU_PROXYSETTING_DIRECT ? RTCTransportAPIDefines.MCU_OK : RTCTransportAPIDefines.MCU_NG;
        }

        public int McuSetConnectionAddress(uint descriptor, string localAddress, uint localPortMin, uint localPortMax, string address, uint port)
        {
            Address a = GetAddress(descriptor);
            a.LocalAddress = localAddress;
            a.LocalPortMin = localPortMin;
            a.LocalPortMax = localPortMax;
            a.RemoteAddress = address;
            a.RemotePort = port;
            return RTCTransportAPIDefines.MCU_OK;
        }

        /// <summary>
        /// Connects to the address set for the descriptor; OnMcuCreateConnection tells the result
        /// (the socket error code on failure).
        /// </summary>
        public IntPtr McuCreateConnection(uint descriptor, uint reconnectCount, bool bNotify, uint disconnectOnReconnectCount)
        {
            Address a = GetAddress(descriptor);
            Connection c = new Connection();
            c.Descriptor = descriptor;
            // The handle is taken before connecting so the failure callback has one to report, but
            // on failure it is never registered and the method returns IntPtr.Zero.
            c.Handle = new IntPtr(Interlocked.Increment(ref nextHandle));
            try
            {
                c.Client = Connect(a);
                c.Stream = c.Client.GetStream();
            }
            catch (SocketException ex)
            {
                loggingNet.Error(string.Format("McuCreateConnection NG ({0}:{1}) {2}", a.RemoteAddress, a.RemotePort, ex.ErrorCode));
                callback.OnMcuCreateConnection(c.Handle, RTCTransportAPIDefines.MCU_NG, descriptor, ex.ErrorCode);
                return IntPtr.Zero;
            }
            // Registered before the thread starts, so a thread that ends at once still finds its
            // entry to remove.
            lock (connections)
            {
                connections[c.Handle] = c;
            }
            Thread t = new Thread(delegate() { ReceiveLoop(c); });
            t.IsBackground = true;
            t.Start();
            callback.OnMcuCreateConnection(c.Handle, RTCTransportAPIDefines.MCU_OK, descriptor, 0);
            return c.Handle;
        }

        /// <summary>
        /// Binds the first free local port in the range and then connects with the descriptor's
        /// timeout. For example, with range 5000 to 5002 and the first two ports taken, it binds
        /// 5002; if 5002 also fails, that bind error propagates to the caller.
        /// </summary>
        private static TcpClient Connect(Address a)
        {
            if (a.RemoteAddress == null)
            {
                throw new SocketException(RTCTransportAPIDefines.WSAEDESTADDRREQ);
            }
            TcpClient client = null;
            // The maximum is clamped up to the minimum, so a reversed range such as 6000 to 5000
            // tries only 6000.
            uint min = a.LocalPortMin, max = Math.Max(a.LocalPortMin, a.LocalPortMax);
            for (uint port = min; ; port++)
            {
                try
                {
                    IPAddress local = string.IsNullOrEmpty(a.LocalAddress) ? IPAddress.Any : IPAddress.Parse(a.LocalAddress);
                    client = new TcpClient(new IPEndPoint(local, (int)port));
                    break;
                }
                catch (SocketException)
                {
                    if (port >= max)
                    {
                        throw;
                    }
                }
            }
            IAsyncResult r = client.BeginConnect(a.RemoteAddress, (int)a.RemotePort, null, null);
            // On timeout the socket is closed and WSAETIMEDOUT is thrown, which
            // McuCreateConnection reports as the error code.
            if (!r.AsyncWaitHandle.WaitOne(a.Timeout == 0 ? Timeout.Infinite : (int)a.Timeout))
            {
                client.Close();
                throw new SocketException(RTCTransportAPIDefines.WSAETIMEDOUT);
            }
            // EndConnect throws the SocketException of a refused or failed connect, which reaches
            // the same failure path.
            client.EndConnect(r);
            return client;
        }

        public int McuCloseConnection(IntPtr connection, uint timeout)
        {
            // Closing the socket makes the receive thread's read end, and that thread removes the
            // connection and calls OnMcuCloseConnection; setting LoggedOut first keeps it from
            // also reporting a disconnect logout.
            Connection c = Find(connection);
            if (c == null)
            {
                return RTCTransportAPIDefines.MCU_NG;
            }
            c.LoggedOut = true;
            c.Client.Close();
            return RTCTransportAPIDefines.MCU_OK;
        }

        public uint McuGetUsingProtocol(IntPtr connection)
        {
            // Zero for an unknown or already closed handle, TCP otherwise.
            return Find(connection) == null ? 0 : RTCTransportAPIDefines.MCU_PROTOCOL_TCP_IP;
        }

        /// <summary>
        /// Asks the session manager to join userID to groupID on channelID; the answer comes in
        /// OnMcuLogin. Returns the channel, which is the connection's handle.
        /// </summary>
        public IntPtr McuLogin(string userID, string onetimePasswd, string serverID, string groupID,
                               uint channelID, string media, IntPtr connection, uint timeout)
        {
            Connection c = Find(connection);
            if (c == null)
            {
                return IntPtr.Zero;
            }
            // Field order must follow the LOGIN layout; WriteString sends a null string as an
            // empty one.
            MemoryStream ms = new MemoryStream();
            WriteString(ms, userID);
            WriteString(ms, onetimePasswd);
            WriteString(ms, serverID);
            WriteString(ms, groupID);
            WriteString(ms, media);
            WriteUInt(ms, channelID);
            // The channel is the handle itself, so calls given the channel find the same
            // connection through Find.
            c.Channel = c.Handle;
            return WriteFrame(c, FRAME_LOGIN, ms.ToArray()) ? c.Channel : IntPtr.Zero;
        }

        public int McuLogout(IntPtr channel)
        {
            Connection c = Find(channel);
            if (c == null)
            {
                return RTCTransportAPIDefines.MCU_NG;
            }
            // LOGOUT carries no fields. MCU_OK only means the frame was written, and OnMcuLogout
            // arrives later with LOGOUT_RESULT.
            return WriteFrame(c, FRAME_LOGOUT, new byte[0]) ? RTCTransportAPIDefines.MCU_OK : RTCTransportAPIDefines.MCU_NG;
        }

        /// <summary>Connection and login in one call, on the address set for descriptor.</summary>
        public int Login(uint descriptor, string userID, string onetimepasswd, string serverID,
                         string groupID, uint channelID, string media, uint timeout)
        {
            // Passes no reconnects and no notify flag, and keeps the connection so Logout can
            // reach it without a handle.
            IntPtr connection = McuCreateConnection(descriptor, 0, false, 0);
            if (connection == IntPtr.Zero)
            {
                return RTCTransportAPIDefines.MCU_NG;
            }
            wrappedConnection = Find(connection);
            return McuLogin(userID, onetimepasswd, serverID, groupID, channelID, media, connection, timeout) == IntPtr.Zero
                ? RTCTransportAPIDefines.MCU_NG : RTCTransportAPIDefines.MCU_OK;
        }

        public int Logout(uint timeout)
        {
            Connection c = wrappedConnection;
            if (c == null)
            {
                return RTCTransportAPIDefines.MCU_NG;
            }
            // Sends LOGOUT only; the socket stays open. wrappedConnection is cleared whatever the
            // result, so a second Logout returns MCU_NG.
            int result = McuLogout(c.Channel);
            wrappedConnection = null;
            return result;
        }

        /// <summary>
        /// Sends data to the users named in to (all other members of the group when to is null
        /// or empty), leaving out those in except.
        /// </summary>
        public int McuSend(IntPtr channel, string[] to, string[] except, uint dataSize, byte[] data)
        {
            Connection c = Find(channel);
            // A connection that has not yet logged in or listened has no channel and cannot send.
            if (c == null || c.Channel == IntPtr.Zero)
            {
                return RTCTransportAPIDefines.MCU_NG;
            }
            MemoryStream ms = new MemoryStream();
            WriteNames(ms, to);
            WriteNames(ms, except);
            // Sends the smaller of dataSize and the array length. A 60-byte array with dataSize
            // 100 sends 60 bytes, and with dataSize 10 sends the first 10.
            ms.Write(data, 0, (int)Math.Min(dataSize, (uint)data.Length));
            if (!WriteFrame(c, FRAME_SEND, ms.ToArray()))
            {
                // OnMcuSend runs on the caller's thread before returning, and a failed write is
                // reported as WSAENETDOWN.
                callback.OnMcuSend(channel, RTCTransportAPIDefines.MCU_NG, RTCTransportAPIDefines.MCU_ONMCUSEND_WSAENETDOWN);
                return RTCTransportAPIDefines.MCU_NG;
            }
            callback.OnMcuSend(channel, RTCTransportAPIDefines.MCU_OK, 0);
            return RTCTransportAPIDefines.MCU_OK;
        }

        /// <summary>
        /// The bandwidth and priority setters only check that the channel exists; the values are
        /// not stored or sent.
        /// </summary>
        public int McuSetRecvSessionBandwidth(int bandwidth, IntPtr channel) { return Find(channel) == null ? RTCTransportAPIDefines.MCU_NG : RTCTransportAPIDefines.MCU_OK; }
        public int McuSetChannelBandwidth(int bandwidth, IntPtr channel) { return Find(channel) == null ? RTCTransportAPIDefines.MCU_NG : RTCTransportAPIDefines.MCU_OK; }
        public int McuSetChannelPriority(uint priority, IntPtr channel) { return Find(channel) == null ? RTCTransportAPIDefines.MCU_NG : RTCTransportAPIDefines.MCU_OK; }

        /// <summary>
        /// Serves groupID's channelID as serverID; OnMcuListen tells the answer. Returns the
        /// channel, which is the connection's handle.
        /// </summary>
        public IntPtr McuListen(string serverID, string groupID, uint channelID, string media, IntPtr connection, uint timeout)
        {
            Connection c = Find(connection);
            if (c == null)
            {
                return IntPtr.Zero;
            }
            // Field order must follow the LISTEN layout; unlike LOGIN there is no user or
            // password.
            MemoryStream ms = new MemoryStream();
            WriteString(ms, serverID);
            WriteString(ms, groupID);
            WriteString(ms, media);
            WriteUInt(ms, channelID);
            // As in McuLogin, the handle becomes the channel so member frames and results are
            // reported on it.
            c.Channel = c.Handle;
            return WriteFrame(c, FRAME_LISTEN, ms.ToArray()) ? c.Channel : IntPtr.Zero;
        }

        /// <summary>
        /// The session manager has checked the member's key before the login request reaches
        /// the server, so accepting, aborting and answering a logout only need the channel.
        /// </summary>
        public int McuAccept(string userID, string circuitID, int status, IntPtr channel) { return Find(channel) == null ? RTCTransportAPIDefines.MCU_NG : RTCTransportAPIDefines.MCU_OK; }
        public int McuAbort(string userID, string circuitID, IntPtr channel) { return Find(channel) == null ? RTCTransportAPIDefines.MCU_NG : RTCTransportAPIDefines.MCU_OK; }
        public int McuLogoutAnswer(string userID, string circuitID, IntPtr channel) { return Find(channel) == null ? RTCTransportAPIDefines.MCU_NG : RTCTransportAPIDefines.MCU_OK; }

        /// <summary>
        /// Returns null for unknown or already removed handles, which each public call turns into
        /// MCU_NG or IntPtr.Zero.
        /// </summary>
        private Connection Find(IntPtr handle)
        {
            lock (connections)
            {
                Connection c;
                return connections.TryGetValue(handle, out c) ? c : null;
            }
        }

        /// <summary>
        /// Builds the whole frame first so it goes out in a single Write.
        /// </summary>
        private bool WriteFrame(Connection c, byte type, byte[] payload)
        {
            byte[] frame = new byte[5 + payload.Length];
            // The length counts the type byte plus the payload. An empty LOGOUT gives length 1, so
            // the bytes are 00 00 00 01 05.
            byte[] len = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(1 + payload.Length));
            Buffer.BlockCopy(len, 0, frame, 0, 4);
            frame[4] = type;
            Buffer.BlockCopy(payload, 0, frame, 5, payload.Length);
            try
            {
                // Locking the connection keeps frames from concurrent senders from interleaving on
                // the stream.
                lock (c)
                {
                    c.Stream.Write(frame, 0, frame.Length);
                }
                return true;
            }
            catch (Exception ex)
            {
                loggingNet.Error("WriteFrame NG " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs on the connection's own thread, reading a 4-byte length and then a body of that
        /// size until the stream ends. It dispatches on the body's first byte, and pos starts at 1
        /// to skip that byte.
        /// </summary>
        private void ReceiveLoop(Connection c)
        {
            int closeError = 0;
            try
            {
                byte[] head = new byte[4];
                while (ReadFull(c.Stream, head))
                {
                    int size = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(head, 0));
                    byte[] body = new byte[size];
                    // A zero length or a body cut short ends the loop the same way as a clean
                    // close, with closeError left at 0.
                    if (size < 1 || !ReadFull(c.Stream, body))
                    {
                        break;
                    }
                    int pos = 1;
                    switch (body[0])
                    {
                        case FRAME_LOGIN_RESULT:
                            // Reads the status as a 4-byte big-endian value after the type byte.
                            callback.OnMcuLogin(c.Channel, (int)ReadUInt(body, ref pos), 0);
                            break;
                        case FRAME_RECEIVE:
                            string from = ReadString(body, ref pos);
                            // The data is everything after the sender's NUL. For example, the body
                            // 04 61 00 78 79 gives the sender "a" and two data bytes.
                            byte[] data = new byte[body.Length - pos];
                            Buffer.BlockCopy(body, pos, data, 0, data.Length);
                            callback.OnMcuReceive(from, data, (uint)data.Length, 0);
                            break;
                        case FRAME_LOGOUT_RESULT:
                            // Marked before the callback so the later close does not add a
                            // disconnect logout.
                            c.LoggedOut = true;
                            callback.OnMcuLogout(c.Channel, (int)ReadUInt(body, ref pos), 0);
                            break;
                        case FRAME_LISTEN_RESULT:
                            callback.OnMcuListen(c.Channel, (int)ReadUInt(body, ref pos), 0);
                            break;
                        case FRAME_LOGIN_REQUEST:
                        {
                            string user = ReadString(body, ref pos);
                            // The user name fills both the user and circuit arguments, and the
                            // second string (the key) follows.
                            callback.OnMcuLoginRequest(c.Channel, user, user, ReadString(body, ref pos), 0);
                            break;
                        }
                        case FRAME_LOGOUT_NOTIFY:
                        {
                            string user = ReadString(body, ref pos);
                            callback.OnMcuLogoutNotification(c.Channel, user, user, (int)ReadUInt(body, ref pos), 0);
                            break;
                        }
                    }
                }
            }
            catch (IOException) { closeError = RTCTransportAPIDefines.MCU_ONMCUCLOSECONNECTION_WSAECONNRESET; }
            catch (ObjectDisposedException) { }
            // Reached on every way out of the loop except an exception type not caught above.
            lock (connections)
            {
                connections.Remove(c.Handle);
            }
            c.Client.Close();
            // A disconnect logout is reported only for a channel that was opened and never logged
            // out. closeError is WSAECONNRESET after an IOException and 0 after end of stream or
            // disposal.
            if (!c.LoggedOut && c.Channel != IntPtr.Zero)
            {
                callback.OnMcuLogout(c.Channel, RTCTransportAPIDefines.MCU_LOGOUT_DISCONNECT, closeError);
            }
            // Always the last callback for the connection, with MCU_OK whatever ended it.
            callback.OnMcuCloseConnection(c.Handle, RTCTransportAPIDefines.MCU_OK, closeError);
        }

        /// <summary>
        /// Returns false when the stream ends before the buffer fills, so a partial header or body
        /// counts as a close.
        /// </summary>
        private static bool ReadFull(Stream s, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = s.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>
        /// Each string ends in a zero byte. A value containing a zero byte would be cut there by
        /// the reader, since ReadString stops at the first zero.
        /// </summary>
        private static void WriteString(Stream s, string value)
        {
            byte[] b = Encoding.UTF8.GetBytes(value ?? string.Empty);
            s.Write(b, 0, b.Length);
            s.WriteByte(0);
        }

        private static void WriteUInt(Stream s, uint value)
        {
            // The cast keeps the bit pattern, so 0xFFFFFFFF goes out as FF FF FF FF.
            byte[] b = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)value));
            s.Write(b, 0, 4);
        }

        /// <summary>
        /// The count is two bytes big-endian, so three names give 00 03 and null gives 00 00 with
        /// no names. Only the low 16 bits of the count are written.
        /// </summary>
        private static void WriteNames(Stream s, string[] names)
        {
            int n = names == null ? 0 : names.Length;
            s.WriteByte((byte)(n >> 8));
            s.WriteByte((byte)n);
            for (int i = 0; i < n; i++)
            {
                WriteString(s, names[i]);
            }
        }

        private static string ReadString(byte[] b, ref int pos)
        {
            // A missing terminator reads to the end of the body.
            int end = Array.IndexOf(b, (byte)0, pos);
            if (end < 0)
            {
                end = b.Length;
            }
            string s = Encoding.UTF8.GetString(b, pos, end - pos);
            // pos is clamped to the body length, so after the last string it points past the data
            // rather than beyond the array.
            pos = Math.Min(end + 1, b.Length);
            return s;
        }

        /// <summary>
        /// Needs four bytes at pos and advances pos by four.
        /// </summary>
        private static uint ReadUInt(byte[] b, ref int pos)
        {
            uint v = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(b, pos));
            pos += 4;
            return v;
        }
    }
}
