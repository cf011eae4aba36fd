// Stand-in for the BELNETIA/Repartee voicemail server that 001 BELNETIA.Network and
// 024 PelraVio.Network talk to. It listens on 127.0.0.1 and speaks their RPC framing: a 2-byte
// size, then a packed header (type, bytes, id, wParam = function id, lParam) and the arguments.
// It answers the identify handshake, runs the calls the clients make (RCI and RMI mailbox
// sessions, the message store, greetings, the VM-TAPI outbound call, the remote file functions)
// against the folder of MailStore, and calls back into the clients for notifications
// (function 183) and TAPI line events (function 182).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace VoicemailServer
{
    public class VoicemailServer
    {
        // Packet header types.
        private const short RH_CALL = 1, RH_RETURN = 2, RH_IDENTIFY = 3, RH_IDENTRESP = 4, RH_CALL_NORETURN = 5;
        private const int HeaderSize = 14;

        // Return codes (RCIERR_* / RMIERR_*).
        private const short OK = 0, NOTFOUND = 8, INVALPASSWORD = 10, INVALSESSION = 1, MSGLOCKED = 12;

        // Client functions the server calls.
        private const ushort FN_TapiCallback = 182, FN_PostMessage = 183;

        private const ushort TYPE_MESSAGE = 256, TYPE_SUBSCRIBER = 9;

        private readonly MailStore _store;
        private TcpListener _listener;
        private Thread _acceptThread;
        private volatile bool _running;
        private readonly List<Connection> _connections = new List<Connection>();

        private readonly object _lock = new object();
        private int _nextId = 1;
        private readonly Dictionary<int, Session> _sessions = new Dictionary<int, Session>();
        private readonly Dictionary<string, int> _messageLocks = new Dictionary<string, int>();
        private readonly Dictionary<int, FileStream> _files = new Dictionary<int, FileStream>();
        private readonly Dictionary<uint, Connection> _lines = new Dictionary<uint, Connection>();
        private readonly Dictionary<uint, uint> _callLines = new Dictionary<uint, uint>();

        internal VoicemailServer(MailStore store)
        {
            _store = store;
        }

        /// <summary>Starts a server on 127.0.0.1 over the given folder; port 0 picks a free port.</summary>
        public static VoicemailServer Start(string folder, int port)
        {
            VoicemailServer server = new VoicemailServer(new MailStore(folder));
            server.Start(port);
            return server;
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        internal void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            _running = true;
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "VoicemailServer accept" };
            _acceptThread.Start();
        }

        public void Stop()
        {
            _running = false;
            _listener.Stop();
            lock (_connections)
            {
                foreach (Connection c in _connections) c.Close();
                _connections.Clear();
            }
            lock (_lock)
            {
                foreach (FileStream f in _files.Values) f.Dispose();
                _files.Clear();
            }
        }

        private void AcceptLoop()
        {
            while (_running)
            {
                Socket socket;
                try { socket = _listener.AcceptSocket(); }
                catch (Exception) { return; }
                Connection connection = new Connection(socket);
                lock (_connections) _connections.Add(connection);
                new Thread(() => Serve(connection)) { IsBackground = true, Name = "VoicemailServer connection" }.Start();
            }
        }

        #region Connection and framing

        private class Connection
        {
            private readonly Socket _socket;
            private readonly NetworkStream _stream;
            private readonly object _writeLock = new object();
            private int _nextCallId = 1;

            public Connection(Socket socket)
            {
                _socket = socket;
                _stream = new NetworkStream(socket, true);
            }

            /// <summary>Reads one packet; null when the client has gone.</summary>
            public byte[] ReadPacket()
            {
                byte[] size = ReadExactly(2);
                if (size == null) return null;
                int length = BitConverter.ToInt16(size, 0);
                return length < HeaderSize ? null : ReadExactly(length);
            }

            private byte[] ReadExactly(int count)
            {
                byte[] buffer = new byte[count];
                int done = 0;
                while (done < count)
                {
                    int n;
                    try { n = _stream.Read(buffer, done, count - done); }
                    catch (Exception) { return null; }
                    if (n <= 0) return null;
                    done += n;
                }
                return buffer;
            }

            public void Send(short type, int id, ushort wParam, int lParam, byte[] data)
            {
                data = data ?? new byte[0];
                short length = (short)(HeaderSize + data.Length);
                MemoryStream packet = new MemoryStream();
                BinaryWriter w = new BinaryWriter(packet);
                w.Write(length);
                w.Write(type); w.Write(length); w.Write(id); w.Write(wParam); w.Write(lParam);
                w.Write(data);
                w.Flush();
                lock (_writeLock)
                {
                    byte[] bytes = packet.ToArray();
                    _stream.Write(bytes, 0, bytes.Length);
                }
            }

            /// <summary>Calls a function the client registered; no return is awaited.</summary>
            public void CallClient(ushort function, byte[] data)
            {
                Send(RH_CALL_NORETURN, Interlocked.Increment(ref _nextCallId), function, 0, data);
            }

            public void Close()
            {
                try { _socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
                _stream.Dispose();
            }
        }

        private void Serve(Connection connection)
        {
            try
            {
                byte[] packet;
                while ((packet = connection.ReadPacket()) != null)
                {
                    short type = BitConverter.ToInt16(packet, 0);
                    int id = BitConverter.ToInt32(packet, 4);
                    ushort wParam = BitConverter.ToUInt16(packet, 8);
                    int lParam = BitConverter.ToInt32(packet, 10);
                    byte[] data = new byte[packet.Length - HeaderSize];
                    Array.Copy(packet, HeaderSize, data, 0, data.Length);

                    if (type == RH_IDENTIFY)
                    {
                        connection.Send(RH_IDENTRESP, 0, wParam, lParam, null);
                    }
                    else if (type == RH_CALL || type == RH_CALL_NORETURN)
                    {
                        List<Action> after = new List<Action>();
                        byte[] reply;
                        try { reply = Dispatch(connection, wParam, new Request(data), after); }
                        catch (Exception ex) when (ex is EndOfStreamException || ex is IOException || ex is FormatException || ex is ArgumentException)
                        {
                            reply = Code(3); // invalid parameter: arguments too short or not understood
                        }
                        if (type == RH_CALL) connection.Send(RH_RETURN, id, 0, 0, reply);
                        // The line's events follow a moment after the reply, as a line takes time to
                        // answer, so the client has taken the reply in before they arrive.
                        if (after.Count > 0)
                            System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                            {
                                System.Threading.Thread.Sleep(500);
                                // By then the client may have gone, as in Serve below.
                                try { foreach (Action action in after) action(); }
                                catch (IOException) { }
                                catch (ObjectDisposedException) { }
                            });
                    }
                    // RH_RETURN and RH_IDENTRESP from the client need no answer.
                }
            }
            catch (IOException)
            {
                // The client went away while a reply or callback was being written.
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                connection.Close();
                lock (_connections) _connections.Remove(connection);
                lock (_lock)
                {
                    foreach (int id in _sessions.Where(s => s.Value.Connection == connection).Select(s => s.Key).ToList())
                        EndSession(id);
                    foreach (uint line in _lines.Where(l => l.Value == connection).Select(l => l.Key).ToList())
                        _lines.Remove(line);
                }
            }
        }

        #endregion

        #region Sessions

        private class Session
        {
            public int Id;
            public bool Rmi;
            public Mailbox Box;
            public Connection Connection;
            public ushort NotifyId;
            public int MessageCursor;
            public readonly Dictionary<string, int> GreetingCursor = new Dictionary<string, int>();
            public readonly HashSet<string> BoxLinks = new HashSet<string>();
            public short TransferDelay;
            public short[] PromptPolicies;
        }

        /// <summary>Reads the session header (version, session id) that every session call begins with.</summary>
        private Session SessionOf(Request request)
        {
            request.Short();
            int id = request.Int();
            lock (_lock)
            {
                Session session;
                return _sessions.TryGetValue(id, out session) ? session : null;
            }
        }

        private byte[] OpenSession(Connection connection, string id, string password, bool rmi, out int sessionId)
        {
            sessionId = 0;
            Mailbox box = _store.FindMailbox(id);
            if (box == null) return Code(NOTFOUND);
            if (box.Get("password") != password) return Code(INVALPASSWORD);
            lock (_lock)
            {
                sessionId = _nextId++;
                _sessions[sessionId] = new Session { Id = sessionId, Rmi = rmi, Box = box, Connection = connection };
            }
            return null;
        }

        private void EndSession(int id)
        {
            _sessions.Remove(id);
            foreach (string key in _messageLocks.Where(l => l.Value == id).Select(l => l.Key).ToList())
                _messageLocks.Remove(key);
        }

        private static byte[] Code(short code)
        {
            return new Reply().Short(code).ToArray();
        }

        #endregion

        private byte[] Dispatch(Connection connection, ushort function, Request r, List<Action> after)
        {
            switch (function)
            {
                // Remote files.
                case 1: return FileOpen(r);
                case 2: return FileClose(r);
                case 3: return FileRead(r);
                case 4: return FileWrite(r);
                case 5: return FileSeek(r);
                case 6: return FileTell(r);
                case 7: return FileChangeSize(r);
                case 10: return FileDelete(r);
                case 11: return FileMakeDirectory(r);
                case 12: return FileRename(r);

                // RMI: mailbox session and message store.
                case 50: return RmiOpen(connection, r);
                case 51: return CloseSession(r);
                case 52: return Notify(r);
                case 53: return RmiUserInfo(r);
                case 54: return LockMessage(r, true);
                case 55: return LockMessage(r, false);
                case 57: return DeleteMessage(r);
                case 58: return NextMessage(r, true);
                case 59: return NextMessage(r, false);
                case 60: return PutMessage(r);
                case 61: return GetMessage(r);
                case 62: return MessageCount(r);
                case 73: case 212: return DateAndTime(r);
                case 279: return GetUserGreeting(r);
                case 280: return SetUserGreeting(r);

                // VM-TAPI outbound call.
                case 100: return OpenLine(connection, r);
                case 101: return CloseLine(r);
                case 102: return CompleteTransfer(r);
                case 103: return SetupTransfer(r);
                case 104: return Dial(r, after);
                case 105: return MakeCall(r, after);
                case 106: return DropCall(r);

                // RCI: mailbox session, box links, greetings.
                case 200: return RciOpen(connection, r);
                case 201: return CloseSession(r);
                case 202: return Notify(r);
                case 203: return BoxLink(r, true);
                case 204: return BoxLink(r, false);
                case 209: return RciUserInfo(r);
                case 211: return SetPromptPolicies(r);
                case 214: return NextGreeting(r, true);
                case 215: return NextGreeting(r, false);
                case 216: return SetTransferDelay(r);

                default: return Code(5); // operation unavailable
            }
        }

        #region RCI and RMI sessions

        private byte[] RciOpen(Connection connection, Request r)
        {
            r.Short();
            string id = r.Fixed(11);
            string password = r.Fixed(11);
            int sessionId;
            byte[] error = OpenSession(connection, id, password, false, out sessionId);
            short code = error == null ? OK : BitConverter.ToInt16(error, 0);
            // Server version, mail server type and subscriber info, then the session id.
            return new Reply().Short(code).Short(4).Short(0).Short(0).Int(sessionId).ToArray();
        }

        private byte[] RmiOpen(Connection connection, Request r)
        {
            r.Short();
            string id = r.Fixed(11);
            string password = r.Fixed(11);
            int sessionId;
            byte[] error = OpenSession(connection, id, password, true, out sessionId);
            return error ?? new Reply().Short(OK).Int(sessionId).ToArray();
        }

        private byte[] CloseSession(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            lock (_lock) EndSession(s.Id);
            return Code(OK);
        }

        private byte[] Notify(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            s.NotifyId = r.UShort();
            return Code(OK);
        }

        private byte[] RciUserInfo(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            return new Reply().Short(OK).Fixed(s.Box.Get("name"), 128).Fixed(s.Box.Get("phone"), 64).Fixed(s.Box.Id, 64).ToArray();
        }

        private byte[] BoxLink(Request r, bool open)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            string pmb = r.Fixed(11);
            if (pmb != s.Box.Id) return Code(NOTFOUND);
            if (open) s.BoxLinks.Add(pmb); else s.BoxLinks.Remove(pmb);
            return Code(OK);
        }

        private byte[] SetPromptPolicies(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            string pmb = r.Str();
            s.PromptPolicies = new[] { r.Short(), r.Short(), r.Short() };
            return Code(pmb == s.Box.Id ? OK : NOTFOUND);
        }

        private byte[] SetTransferDelay(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            s.TransferDelay = r.Short();
            return Code(OK);
        }

        private byte[] DateAndTime(Request r)
        {
            if (SessionOf(r) == null) return Code(INVALSESSION);
            return new Reply().Short(OK).Time(DateTime.Now).ToArray();
        }

        /// <summary>
        /// The greetings of one box, first then next; an empty box name lists none. Each is a
        /// 260-byte record (name, file, flags) sent run-length compressed.
        /// </summary>
        private byte[] NextGreeting(Request r, bool first)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            string box = r.Str();
            List<string[]> greetings = box == s.Box.Id ? _store.Greetings(s.Box) : new List<string[]>();
            int index;
            s.GreetingCursor.TryGetValue(box, out index);
            index = first ? 0 : index + 1;
            s.GreetingCursor[box] = index;
            if (index >= greetings.Count) return Code(NOTFOUND);
            string[] g = greetings[index];
            byte[] record = new Reply().Fixed(g[0], 128).Fixed(g.Length > 1 ? g[1] : "", 128)
                .UInt(g.Length > 2 ? uint.Parse(g[2]) : 0u).ToArray();
            return new Reply().Short(OK).RleCompressed(record).ToArray();
        }

        private byte[] GetUserGreeting(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            short id;
            return short.TryParse(s.Box.Get("greeting"), out id) ? new Reply().Short(OK).Short(id).ToArray() : Code(NOTFOUND);
        }

        private byte[] SetUserGreeting(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            short id = r.Short();
            _store.SetMailboxValue(s.Box, "greeting", id.ToString());
            return new Reply().Short(OK).Short(0).ToArray();
        }

        private byte[] RmiUserInfo(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            Reply reply = new Reply().Short(OK);
            WriteEntity(reply, s.Box.Get("name"), s.Box.Get("phone"), s.Box.Id, uint.Parse(s.Box.Id.All(char.IsDigit) ? s.Box.Id : "0"));
            // Archive days, maximum message length, e-mail user (post office, name, password, six flags), flags.
            reply.Short(0).Short(300).Fixed("", 25).Fixed("", 25).Fixed("", 25).Bytes(new byte[6]).UInt(0).UInt(0);
            return reply.ToArray();
        }

        private static void WriteEntity(Reply reply, string name, string phone, string box, uint record)
        {
            reply.Fixed(name, 128).Fixed(phone, 64).Fixed(box, 128).Fixed(box, 11)
                .UShort(TYPE_SUBSCRIBER).UInt(record).UShort(0).UInt(0)
                .Bytes(BitConverter.GetBytes((long)record)).UInt(0);
        }

        #endregion

        #region Message store

        // Offsets in the 1565-byte message record: three entities (355 each) and three times (6 each) come first.
        private const int MessageIdOffset = 3 * 355 + 3 * 6;
        private const int AttributesOffset = MessageIdOffset + 6 + 8;
        private const int SubjectOffset = AttributesOffset + 4 + 2;

        private byte[] MessageRecord(Session s, StoredMessage m)
        {
            DateTime time = MailStore.ParseTime(m.Get("time"));
            uint attributes;
            uint.TryParse(m.Get("attributes"), out attributes);
            Reply reply = new Reply();
            WriteEntity(reply, m.Get("from"), m.Get("phone"), string.Empty, 0);
            WriteEntity(reply, s.Box.Get("name"), s.Box.Get("phone"), s.Box.Id, 0);
            WriteEntity(reply, string.Empty, string.Empty, string.Empty, 0);
            reply.Time(time).Time(time).Time(DateTime.MinValue);
            reply.UShort(TYPE_MESSAGE).UInt(m.Number).Bytes(BitConverter.GetBytes((long)m.Number));
            reply.UInt(attributes).UShort(0).Fixed(m.Get("subject"), 128).Fixed(m.VoiceFile, 128)
                .UInt((uint)(m.VoiceBytes / 400))         // deciseconds of 4-bit audio at 8000 samples a second
                .Fixed("", 128).UShort(0).Fixed("", 64).UShort(0).UShort(0).UInt(0);
            return reply.ToArray();
        }

        private static uint MessageNumberIn(byte[] recordOrId)
        {
            int offset = recordOrId.Length >= MessageIdOffset + 6 ? MessageIdOffset : 0;
            return BitConverter.ToUInt32(recordOrId, offset + 2);
        }

        private byte[] NextMessage(Request r, bool first)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            List<StoredMessage> messages = _store.Messages(s.Box);
            s.MessageCursor = first ? 0 : s.MessageCursor + 1;
            if (s.MessageCursor >= messages.Count) return Code(NOTFOUND);
            return new Reply().Short(OK).Bytes(MessageRecord(s, messages[s.MessageCursor])).ToArray();
        }

        private byte[] GetMessage(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            StoredMessage m = _store.FindMessage(s.Box, MessageNumberIn(r.Bytes(6)));
            return m == null ? Code(NOTFOUND) : new Reply().Short(OK).Bytes(MessageRecord(s, m)).ToArray();
        }

        private byte[] MessageCount(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            return new Reply().Short(OK).UShort((ushort)_store.Messages(s.Box).Count).ToArray();
        }

        private byte[] LockMessage(Request r, bool lockIt)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            uint number = MessageNumberIn(r.Bytes(r.Remaining));
            if (_store.FindMessage(s.Box, number) == null) return Code(NOTFOUND);
            string key = s.Box.Id + "/" + number;
            lock (_lock)
            {
                int holder;
                bool held = _messageLocks.TryGetValue(key, out holder);
                if (lockIt)
                {
                    if (held) return Code(MSGLOCKED);
                    _messageLocks[key] = s.Id;
                }
                else
                {
                    if (held && holder != s.Id) return Code(MSGLOCKED);
                    _messageLocks.Remove(key);
                }
            }
            return Code(OK);
        }

        private bool LockedByOther(Session s, uint number)
        {
            lock (_lock)
            {
                int holder;
                return _messageLocks.TryGetValue(s.Box.Id + "/" + number, out holder) && holder != s.Id;
            }
        }

        /// <summary>Stores the attributes and subject of the record sent back, tells the box's notified sessions (RMI_MSG_MODIFIED) and returns the stored message.</summary>
        private byte[] PutMessage(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            byte[] record = r.Bytes(r.Remaining);
            if (record.Length < SubjectOffset + 128) return Code(3);
            StoredMessage m = _store.FindMessage(s.Box, MessageNumberIn(record));
            if (m == null) return Code(NOTFOUND);
            if (LockedByOther(s, m.Number)) return Code(MSGLOCKED);
            // A message the client has opened (MSGATTOPEN 0x80) is no longer new (MSGATTNEW 1).
            uint attributes = BitConverter.ToUInt32(record, AttributesOffset);
            m.Fields["attributes"] = ((attributes & 0x80) != 0 ? attributes & ~1u : attributes).ToString();
            m.Fields["subject"] = new Request(record.Skip(SubjectOffset).Take(128).ToArray()).Fixed(128);
            _store.SaveMessage(s.Box, m);
            NotifyBox(s, 5, m.Number);
            return new Reply().Short(OK).Bytes(MessageRecord(s, m)).ToArray();
        }

        /// <summary>Deletes the message and tells the box's notified sessions (RMI_MSG_DELETED).</summary>
        private byte[] DeleteMessage(Request r)
        {
            Session s = SessionOf(r);
            if (s == null) return Code(INVALSESSION);
            uint number = MessageNumberIn(r.Bytes(6));
            if (LockedByOther(s, number)) return Code(MSGLOCKED);
            if (!_store.DeleteMessage(s.Box, number)) return Code(NOTFOUND);
            lock (_lock) _messageLocks.Remove(s.Box.Id + "/" + number);
            NotifyBox(s, 1, number);
            return Code(OK);
        }

        /// <summary>Tells the RMI sessions of s's box that asked for notifications of a message event (WM_USER + messageEvent).</summary>
        private void NotifyBox(Session s, ushort messageEvent, uint number)
        {
            List<Session> notified;
            lock (_lock) notified = _sessions.Values.Where(o => o.Rmi && o.NotifyId != 0 && o.Box.Id == s.Box.Id).ToList();
            foreach (Session o in notified)
            {
                try
                {
                    o.Connection.CallClient(FN_PostMessage,
                        new Reply().UShort(o.NotifyId).UShort(messageEvent).UShort(TYPE_MESSAGE).Int((int)number).ToArray());
                }
                catch (Exception) { }
            }
        }

        #endregion

        #region Remote files

        private FileStream FileOf(Request r)
        {
            int handle = r.Int();
            lock (_lock)
            {
                FileStream f;
                return _files.TryGetValue(handle, out f) ? f : null;
            }
        }

        /// <summary>Opens a file by C fopen mode ("rb", "wb", "ab", "r+b", ...); the handle is 0 on failure.</summary>
        private byte[] FileOpen(Request r)
        {
            string path = _store.LocalPath(r.Str());
            string mode = r.Str().Replace("b", "");
            FileStream file = null;
            try
            {
                if (path != null)
                {
                    switch (mode)
                    {
                        case "r": file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete); break;
                        case "r+": file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete); break;
                        case "w": case "w+": file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete); break;
                        case "a": case "a+":
                            file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
                            file.Seek(0, SeekOrigin.End);
                            break;
                    }
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            if (file == null) return new Reply().Int(0).ToArray();
            lock (_lock)
            {
                int handle = _nextId++;
                _files[handle] = file;
                return new Reply().Int(handle).ToArray();
            }
        }

        private byte[] FileClose(Request r)
        {
            int handle = r.Int();
            FileStream f;
            lock (_lock)
            {
                if (!_files.TryGetValue(handle, out f)) return Code(-1);
                _files.Remove(handle);
            }
            f.Dispose();
            return Code(OK);
        }

        private byte[] FileRead(Request r)
        {
            FileStream f = FileOf(r);
            short wanted = r.Short();
            if (f == null) return Code(0);
            byte[] buffer = new byte[Math.Max((int)wanted, 0)];
            int got = f.Read(buffer, 0, buffer.Length);
            return new Reply().Short((short)got).Bytes(buffer.Take(got).ToArray()).ToArray();
        }

        private byte[] FileWrite(Request r)
        {
            FileStream f = FileOf(r);
            short count = r.Short();
            byte[] data = r.Bytes(count);
            if (f == null) return Code(-1);
            f.Write(data, 0, data.Length);
            f.Flush();
            return Code((short)data.Length);
        }

        private byte[] FileSeek(Request r)
        {
            FileStream f = FileOf(r);
            int offset = r.Int();
            short origin = r.Short();
            if (f == null) return new Reply().Int(-1).ToArray();
            f.Seek(offset, origin == 1 ? SeekOrigin.Current : origin == 2 ? SeekOrigin.End : SeekOrigin.Begin);
            return new Reply().Int(0).ToArray();
        }

        private byte[] FileTell(Request r)
        {
            FileStream f = FileOf(r);
            return new Reply().Int(f == null ? -1 : (int)f.Position).ToArray();
        }

        private byte[] FileChangeSize(Request r)
        {
            FileStream f = FileOf(r);
            int size = r.Int();
            if (f == null) return new Reply().Int(-1).ToArray();
            f.SetLength(size);
            return new Reply().Int((int)f.Length).ToArray();
        }

        private byte[] FileDelete(Request r)
        {
            string path = _store.LocalPath(r.Str());
            if (path == null || !File.Exists(path)) return new Reply().Int(-1).ToArray();
            File.Delete(path);
            return new Reply().Int(0).ToArray();
        }

        private byte[] FileMakeDirectory(Request r)
        {
            string path = _store.LocalPath(r.Str());
            if (path == null) return new Reply().Int(-1).ToArray();
            Directory.CreateDirectory(path);
            return new Reply().Int(0).ToArray();
        }

        private byte[] FileRename(Request r)
        {
            string from = _store.LocalPath(r.Str());
            string to = _store.LocalPath(r.Str());
            if (from == null || to == null || !File.Exists(from) || File.Exists(to)) return new Reply().Int(-1).ToArray();
            File.Move(from, to);
            return new Reply().Int(0).ToArray();
        }

        #endregion

        #region VM-TAPI outbound call

        // TAPI line messages and call states sent to the client's line callback.
        private const ushort LINE_CALLINFO = 4097, LINE_CALLSTATE = 4098, LINE_REPLY = 4110;
        private const uint LINECALLSTATE_DIALING = 0x10, LINECALLSTATE_CONNECTED = 0x100;

        private void LineEvent(uint call, ushort message, uint state)
        {
            Connection connection;
            lock (_lock)
            {
                uint line;
                if (!_callLines.TryGetValue(call, out line) || !_lines.TryGetValue(line, out connection)) return;
            }
            // Callback id 1 (line callback), token, message, instance, param1, param2.
            connection.CallClient(FN_TapiCallback, new Reply().UInt(1).UInt(0).UShort(message).UInt(0).UInt(state).UInt(0).ToArray());
        }

        private byte[] OpenLine(Connection connection, Request r)
        {
            lock (_lock)
            {
                uint line = (uint)_nextId++;
                _lines[line] = connection;
                return new Reply().Int(0).UInt(line).ToArray();
            }
        }

        private byte[] CloseLine(Request r)
        {
            uint line = r.UInt();
            lock (_lock)
            {
                foreach (uint call in _callLines.Where(c => c.Value == line).Select(c => c.Key).ToList()) _callLines.Remove(call);
                return new Reply().Int(_lines.Remove(line) ? 0 : -1).ToArray();
            }
        }

        private uint NewCall(uint line)
        {
            lock (_lock)
            {
                uint call = (uint)_nextId++;
                _callLines[call] = line;
                return call;
            }
        }

        /// <summary>Calls the subscriber's phone; the phone answers at once (LINECALLSTATE_CONNECTED).</summary>
        private byte[] MakeCall(Request r, List<Action> after)
        {
            uint line = r.UInt();
            lock (_lock) if (!_lines.ContainsKey(line)) return new Reply().Int(-1).ToArray();
            uint call = NewCall(line);
            after.Add(() => LineEvent(call, LINE_CALLSTATE, LINECALLSTATE_CONNECTED));
            return new Reply().Int(0).UInt(call).ToArray();
        }

        private byte[] SetupTransfer(Request r)
        {
            uint call = r.UInt();
            uint line;
            lock (_lock) if (!_callLines.TryGetValue(call, out line)) return new Reply().Int(-1).ToArray();
            return new Reply().Int(0).UInt(NewCall(line)).ToArray();
        }

        /// <summary>Dials the transfer target: the line reports dialing, the call information and the reply to the dial.</summary>
        private byte[] Dial(Request r, List<Action> after)
        {
            uint call = r.UInt();
            string number = r.Str();
            lock (_lock) if (!_callLines.ContainsKey(call) || number.Length == 0) return new Reply().Int(-1).ToArray();
            after.Add(() => LineEvent(call, LINE_CALLSTATE, LINECALLSTATE_DIALING));
            after.Add(() => LineEvent(call, LINE_CALLINFO, 0));
            after.Add(() => LineEvent(call, LINE_REPLY, 0));
            return new Reply().Int(0).ToArray();
        }

        private byte[] CompleteTransfer(Request r)
        {
            uint call = r.UInt();
            uint transfer = r.UInt();
            // The transfer joins the two parties; the client still drops its own call handle afterwards.
            lock (_lock)
                return new Reply().Int(_callLines.ContainsKey(call) && _callLines.ContainsKey(transfer) ? 0 : -1).ToArray();
        }

        private byte[] DropCall(Request r)
        {
            uint call = r.UInt();
            lock (_lock) return new Reply().Int(_callLines.Remove(call) ? 0 : -1).ToArray();
        }

        #endregion
    }
}
