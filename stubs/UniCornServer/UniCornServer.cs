// Stand-in for the UniCorn UC presence server (a PBX-side server that can't be had here). It
// speaks the TCP framing UniCornClient (012 LorveTroLibrary) uses: a message is
// type(1) length(4) sequence(4) registration(4) IE count(1), then per information element
// id(1) size(4) content, all numbers big-endian; short texts are Shift-JIS bytes, kept as sent.
// It handles registration (checked against a user table), unregistration, the buddy list
// (get, add, delete), presence changes (answered, then notified to every logged-in user who has
// the changer as a buddy), call history (empty) and sends keep-alive requests at the interval the client asks for.
// Start: UniCornServer <port> <users file>; each line of the users file is "userID password".
// The listening port is printed on the first line of output (port 0 picks a free one).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UniCornServer
{
    public class Server
    {
        readonly Dictionary<string, string> users;
        readonly Dictionary<string, List<string>> buddies = new Dictionary<string, List<string>>();
        readonly List<Session> sessions = new List<Session>();
        TcpListener listener;
        uint nextRegistration = 1;

        public Server(Dictionary<string, string> users)
        {
            this.users = users;
        }

        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            listener.Stop();
            lock (sessions)
            {
                foreach (Session s in sessions) s.Client.Close();
                sessions.Clear();
            }
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    Session s = new Session(listener.AcceptTcpClient());
                    lock (sessions) sessions.Add(s);
                    new Thread(() => Serve(s)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }   // listener stopped
        }

        void Serve(Session s)
        {
            NetworkStream ns = s.Client.GetStream();
            try
            {
                while (true)
                {
                    byte[] head = ReadExact(ns, 5);
                    byte[] body = ReadExact(ns, (int)ReadUInt32(head, 1));
                    Message m = Message.Parse(head[0], body);
                    lock (sessions) Handle(s, m);
                }
            }
            catch (Exception) { }   // connection closed
            lock (sessions)
            {
                sessions.Remove(s);
                s.LoggedIn = false;
            }
            if (s.KeepAlive != null) s.KeepAlive.Dispose();
            s.Client.Close();
        }

        void Handle(Session s, Message m)
        {
            switch (m.Type)
            {
                case 0x01: Register(s, m); break;
                case 0x02:
                    s.LoggedIn = false;
                    s.Send(new Message(0x82, m.Sequence, s.Registration).Add(0x09, 1));
                    break;
                case 0x05: SendBuddyList(s, m); break;
                case 0x04: UpdateBuddyList(s, m); break;
                case 0x06: ChangePresence(s, m); break;
                case 0x08:  // call history: this server sees no calls, so the lists are empty
                    s.Send(new Message(0x88, m.Sequence, s.Registration).Add(0x09, (byte)(s.LoggedIn ? 1 : 0)));
                    break;
                case 0x89: break;   // keep-alive answer
                default:
                    Console.WriteLine("UniCornServer: message type 0x{0:X2} not handled", m.Type);
                    break;
            }
        }

        void Register(Session s, Message m)
        {
            string user = Text(m.Get(0x02));
            byte[] pwd = m.Get(0x05);
            string password;
            Message reply = new Message(0x81, m.Sequence, 0);
            if (!users.TryGetValue(user, out password) || password != (pwd == null ? "" : Text(pwd)))
            {
                s.Send(reply.Add(0x09, 0).Add(0x0A, 1));
                return;
            }
            s.User = user;
            s.SystemID = m.Get(0x03)[0];
            s.Extension = m.Get(0x04);
            s.ApplicationType = m.Get(0x01)[0];
            byte[] port = m.Get(0x0E);
            if (port != null) s.ImPort = port;
            s.Registration = reply.Registration = nextRegistration++;
            s.LoggedIn = true;
            // own presence: tel, app, short text length, IM port, the client's IP address
            List<byte> presence = new List<byte> { s.TelPresence, s.AppPresence, 0 };
            presence.AddRange(s.ImPort);
            presence.AddRange(s.Address);
            s.Send(reply.Add(0x09, 1).Add(0x0F, presence.ToArray()));
            byte[] timer = m.Get(0x06);
            if (timer != null)
            {
                int ms = (int)ReadUInt32(timer, 0) * 1000;
                uint seq = 0;
                s.KeepAlive = new Timer(o => { try { s.Send(new Message(0x09, ++seq, s.Registration)); } catch (Exception) { } }, null, ms, ms);
            }
        }

        List<string> BuddiesOf(string user)
        {
            List<string> list;
            if (!buddies.TryGetValue(user, out list)) buddies[user] = list = new List<string>();
            return list;
        }

        Session Online(string user)
        {
            return sessions.Find(x => x.LoggedIn && x.User == user);
        }

        // buddy entries: count(2), then per buddy user(16) system(1) extension(4) tel app line
        // presence(3) IP(4) application type(1) IM port(2) short text length(1) + text
        byte[] BuddyEntries(IList<string> ids)
        {
            List<byte> b = new List<byte>();
            b.AddRange(UInt16(ids.Count));
            foreach (string id in ids)
            {
                Session o = Online(id);
                b.AddRange(Fixed(id));
                if (o == null)
                {
                    b.AddRange(new byte[5]);
                    b.AddRange(new byte[] { 0, 1, 0 });  // application presence 1: offline
                    b.AddRange(new byte[8]);
                    continue;
                }
                b.Add(o.SystemID);
                b.AddRange(o.Extension);
                b.AddRange(new byte[] { o.TelPresence, o.AppPresence, 1 });  // line presence 1: signed in
                b.AddRange(o.Address);
                b.Add(o.ApplicationType);
                b.AddRange(o.ImPort);
                b.Add((byte)o.ShortText.Length);
                b.AddRange(o.ShortText);
            }
            return b.ToArray();
        }

        void SendBuddyList(Session s, Message m)
        {
            Message reply = new Message(0x85, m.Sequence, s.Registration);
            if (!s.LoggedIn) { s.Send(reply.Add(0x09, 0)); return; }
            List<string> list = BuddiesOf(s.User);
            reply.Add(0x09, 1);
            if (list.Count > 0) reply.Add(0x0C, BuddyEntries(list));
            s.Send(reply);
        }

        // request: operation (1 add, 2 delete), count, then user IDs of 16 bytes
        void UpdateBuddyList(Session s, Message m)
        {
            byte[] c = m.Get(0x18);
            Message reply = new Message(0x84, m.Sequence, s.Registration);
            if (!s.LoggedIn || c == null) { s.Send(reply.Add(0x09, 0).Add(0x1F, c == null ? (byte)0 : c[0])); return; }
            List<string> list = BuddiesOf(s.User);
            List<string> done = new List<string>();
            List<byte> failed = new List<byte>();
            int failures = 0;
            for (int i = 0; i < c[1]; i++)
            {
                string id = Text(c, 2 + i * 16, 16);
                bool ok = c[0] == 1 ? users.ContainsKey(id) && !list.Contains(id) : list.Remove(id);
                if (ok)
                {
                    if (c[0] == 1) list.Add(id);
                    done.Add(id);
                }
                else
                {
                    failures++;
                    failed.AddRange(Fixed(id));
                    failed.Add(1);
                }
            }
            reply.Add(0x09, 1).Add(0x1F, c[0]);
            if (done.Count > 0) reply.Add(0x0C, BuddyEntries(done));
            if (failures > 0)
            {
                failed.Insert(0, (byte)failures);
                reply.Add(0x19, failed.ToArray());
            }
            s.Send(reply);
        }

        // presence: tel, app, short text length + text, IM port(2), IP(4), CFW/DND status(2)
        void ChangePresence(Session s, Message m)
        {
            byte[] p = m.Get(0x0F);
            Message reply = new Message(0x86, m.Sequence, s.Registration);
            if (!s.LoggedIn || p == null) { s.Send(reply.Add(0x09, 0)); return; }
            int n = p[2];
            s.TelPresence = p[0];
            s.AppPresence = p[1];
            s.ShortText = Slice(p, 3, n);
            s.ImPort = Slice(p, 3 + n, 2);
            s.Status = Slice(p, 3 + n + 6, p.Length - (3 + n + 6));
            s.Send(reply.Add(0x09, 1));

            // notify: count(2), user(16) system(1) extension(4) tel app line(3), short text
            // length + text, IP(4), IM port(2), CFW/DND status
            List<byte> b = new List<byte>();
            b.AddRange(UInt16(1));
            b.AddRange(Fixed(s.User));
            b.Add(s.SystemID);
            b.AddRange(s.Extension);
            b.AddRange(new byte[] { s.TelPresence, s.AppPresence, 1, (byte)s.ShortText.Length });
            b.AddRange(s.ShortText);
            b.AddRange(s.Address);
            b.AddRange(s.ImPort);
            b.AddRange(s.Status);
            foreach (Session o in sessions)
            {
                if (o != s && o.LoggedIn && BuddiesOf(o.User).Contains(s.User))
                    o.Send(new Message(0x07, 0, o.Registration).Add(0x10, b.ToArray()));
            }
        }

        static byte[] ReadExact(Stream s, int n)
        {
            byte[] b = new byte[n];
            for (int got = 0; got < n; )
            {
                int r = s.Read(b, got, n - got);
                if (r <= 0) throw new EndOfStreamException();
                got += r;
            }
            return b;
        }

        internal static uint ReadUInt32(byte[] b, int at)
        {
            return (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]);
        }

        internal static byte[] UInt32(uint v)
        {
            return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        }

        static byte[] UInt16(int v)
        {
            return new byte[] { (byte)(v >> 8), (byte)v };
        }

        static byte[] Slice(byte[] b, int at, int n)
        {
            byte[] r = new byte[Math.Max(0, n)];
            Array.Copy(b, at, r, 0, r.Length);
            return r;
        }

        static byte[] Fixed(string id)
        {
            byte[] r = new byte[16];
            System.Text.Encoding.ASCII.GetBytes(id, 0, id.Length, r, 0);
            return r;
        }

        static string Text(byte[] b)
        {
            return Text(b, 0, b.Length);
        }

        static string Text(byte[] b, int at, int n)
        {
            return System.Text.Encoding.UTF8.GetString(b, at, n).TrimEnd('\0');
        }

        static void Main(string[] args)
        {
            Dictionary<string, string> users = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(args[1]))
            {
                string[] f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length > 0) users[f[0]] = f.Length > 1 ? f[1] : "";
            }
            Server server = new Server(users);
            Console.WriteLine(server.Start(int.Parse(args[0])));
            Console.ReadLine();
            server.Stop();
        }
    }

    class Session
    {
        public readonly TcpClient Client;
        public readonly byte[] Address;
        public string User;
        public uint Registration;
        public bool LoggedIn;
        public byte SystemID, ApplicationType, TelPresence, AppPresence;
        public byte[] Extension = new byte[4], ImPort = new byte[2], ShortText = new byte[0], Status = new byte[0];
        public Timer KeepAlive;

        public Session(TcpClient client)
        {
            Client = client;
            Address = ((IPEndPoint)client.Client.RemoteEndPoint).Address.MapToIPv4().GetAddressBytes();
        }

        public void Send(Message m)
        {
            byte[] b = m.ToBytes();
            lock (this) Client.GetStream().Write(b, 0, b.Length);
        }
    }

    class Message
    {
        public byte Type;
        public uint Sequence, Registration;
        public readonly List<KeyValuePair<byte, byte[]>> IEs = new List<KeyValuePair<byte, byte[]>>();

        public Message(byte type, uint sequence, uint registration)
        {
            Type = type;
            Sequence = sequence;
            Registration = registration;
        }

        public Message Add(byte id, params byte[] content)
        {
            IEs.Add(new KeyValuePair<byte, byte[]>(id, content));
            return this;
        }

        public byte[] Get(byte id)
        {
            foreach (KeyValuePair<byte, byte[]> ie in IEs)
                if (ie.Key == id) return ie.Value;
            return null;
        }

        public static Message Parse(byte type, byte[] body)
        {
            Message m = new Message(type, Server.ReadUInt32(body, 0), Server.ReadUInt32(body, 4));
            int at = 9;
            for (int i = 0; i < body[8]; i++)
            {
                int size = (int)Server.ReadUInt32(body, at + 1);
                byte[] c = new byte[size];
                Array.Copy(body, at + 5, c, 0, size);
                m.Add(body[at], c);
                at += 5 + size;
            }
            return m;
        }

        public byte[] ToBytes()
        {
            List<byte> body = new List<byte>();
            body.AddRange(Server.UInt32(Sequence));
            body.AddRange(Server.UInt32(Registration));
            body.Add((byte)IEs.Count);
            foreach (KeyValuePair<byte, byte[]> ie in IEs)
            {
                body.Add(ie.Key);
                body.AddRange(Server.UInt32((uint)ie.Value.Length));
                body.AddRange(ie.Value);
            }
            List<byte> all = new List<byte> { Type };
            all.AddRange(Server.UInt32((uint)body.Count));
            all.AddRange(body);
            return all.ToArray();
        }
    }
}
