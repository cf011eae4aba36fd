// Part of the voicemail server stand-in: the mailboxes and messages, kept in a folder.
//   <folder>/<mailbox id>/mailbox.txt       password=, name=, phone=, greeting= (key=value lines)
//   <folder>/<mailbox id>/greetings.txt     one greeting a line: name|file|flags
//   <folder>/<mailbox id>/messages/<n>.txt  from=, phone=, subject=, time=yyyy-MM-dd HH:mm:ss, attributes=
//   <folder>/<mailbox id>/messages/<n>.vox  the message audio (4-bit VOX, 8 kHz)
// Remote file names (the file client and the messages' voice file) are relative to <folder>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace VoicemailServer
{
    internal class Mailbox
    {
        public string Id;
        public string Folder;
        public Dictionary<string, string> Settings;

        public string Get(string key) { string v; return Settings.TryGetValue(key, out v) ? v : string.Empty; }
    }

    internal class StoredMessage
    {
        public uint Number;
        public Dictionary<string, string> Fields;
        public string VoiceFile;      // remote name, relative to the store folder
        public long VoiceBytes;

        public string Get(string key) { string v; return Fields.TryGetValue(key, out v) ? v : string.Empty; }
    }

    internal class MailStore
    {
        private readonly string _root;
        private readonly object _lock = new object();

        public MailStore(string folder)
        {
            _root = Path.GetFullPath(folder);
            Directory.CreateDirectory(_root);
        }

        public string Root { get { return _root; } }

        public Mailbox FindMailbox(string id)
        {
            if (string.IsNullOrEmpty(id) || id.IndexOfAny(new[] { '/', '\\', '.' }) >= 0) return null;
            string folder = Path.Combine(_root, id);
            string file = Path.Combine(folder, "mailbox.txt");
            lock (_lock)
            {
                if (!File.Exists(file)) return null;
                return new Mailbox { Id = id, Folder = folder, Settings = ReadKeyValues(file) };
            }
        }

        public void SetMailboxValue(Mailbox box, string key, string value)
        {
            lock (_lock)
            {
                box.Settings[key] = value;
                WriteKeyValues(Path.Combine(box.Folder, "mailbox.txt"), box.Settings);
            }
        }

        public List<string[]> Greetings(Mailbox box)
        {
            string file = Path.Combine(box.Folder, "greetings.txt");
            lock (_lock)
            {
                if (!File.Exists(file)) return new List<string[]>();
                return File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Split('|')).ToList();
            }
        }

        public List<StoredMessage> Messages(Mailbox box)
        {
            string folder = Path.Combine(box.Folder, "messages");
            lock (_lock)
            {
                List<StoredMessage> list = new List<StoredMessage>();
                if (!Directory.Exists(folder)) return list;
                foreach (string file in Directory.GetFiles(folder, "*.txt"))
                {
                    uint number;
                    if (!uint.TryParse(Path.GetFileNameWithoutExtension(file), out number)) continue;
                    string vox = Path.ChangeExtension(file, ".vox");
                    list.Add(new StoredMessage
                    {
                        Number = number,
                        Fields = ReadKeyValues(file),
                        VoiceFile = box.Id + "\\messages\\" + number + ".vox",
                        VoiceBytes = File.Exists(vox) ? new FileInfo(vox).Length : 0
                    });
                }
                return list.OrderBy(m => m.Number).ToList();
            }
        }

        public StoredMessage FindMessage(Mailbox box, uint number)
        {
            return Messages(box).FirstOrDefault(m => m.Number == number);
        }

        public void SaveMessage(Mailbox box, StoredMessage message)
        {
            lock (_lock)
            {
                WriteKeyValues(Path.Combine(box.Folder, "messages", message.Number + ".txt"), message.Fields);
            }
        }

        public bool DeleteMessage(Mailbox box, uint number)
        {
            string txt = Path.Combine(box.Folder, "messages", number + ".txt");
            lock (_lock)
            {
                if (!File.Exists(txt)) return false;
                File.Delete(txt);
                File.Delete(Path.ChangeExtension(txt, ".vox"));
                return true;
            }
        }

        /// <summary>Maps a remote name (either slash) to a path inside the store; null if it leaves it.</summary>
        public string LocalPath(string remoteName)
        {
            if (string.IsNullOrEmpty(remoteName)) return null;
            string relative = remoteName.Replace('\\', '/').TrimStart('/');
            string full = Path.GetFullPath(Path.Combine(_root, relative));
            return full.StartsWith(_root + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? full : null;
        }

        private static Dictionary<string, string> ReadKeyValues(string file)
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return values;
        }

        private static void WriteKeyValues(string file, Dictionary<string, string> values)
        {
            File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value).ToArray());
        }

        public static DateTime ParseTime(string text)
        {
            DateTime time;
            return DateTime.TryParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                ? time : DateTime.MinValue;
        }
    }
}
