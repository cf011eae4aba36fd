/*
 * Persists a call log as an XML file of Entry elements under a CallLog root, with one attribute
 * per field and notes kept in CDATA. load reads the whole file into memory and streams it through
 * XmlTextReader, handing element, end-element and CDATA nodes to a LogHandler that builds LogEntry
 * objects into the CallLog. If an element fails or the parse throws, load starts over on a fresh
 * log with stray ampersands escaped by Prescan, then rewrites the file with whatever it recovered.
 * save rewrites the whole file after trimming to MAX_ROWS, while addEntry appends a single entry
 * in place by overwriting the closing root tag and falls back to save otherwise. save and
 * entryToXml format entries the same way, and both use WriteNotes so the CDATA stays well formed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using TorvoTix.UdpEvent;

namespace ElriNia
{
    /// <summary>
    /// Call log provider that stores the log in an XML file.
    /// </summary>
    public class LogProviderXml : LogProvider
    {
        /// <summary>
        /// Number of parse passes load makes: the first on the raw file text, the second on the
        /// text after Prescan.
        /// </summary>
        internal const int MAX_ATTEMPT = 2;
        /// <summary>
        /// Upper bound on stored entries: save drops entries from the front of the list until the
        /// count is at most this, and addEntry appends in place only while the log holds fewer.
        /// </summary>
        internal const int MAX_ROWS = 5000;

        /// <summary>
        /// Element names. The root tag is written by save and addEntry, but the reader acts only on
        /// Entry elements.
        /// </summary>
        internal const string LOG_ENTRY_TAG = "Entry";
        internal const string LOG_TAG = "CallLog";

        /// <summary>
        /// Attribute names as they appear on disk; renaming one stops existing files from being
        /// read back into that field.
        /// </summary>
        internal const string DIRECTION = "Direction";
        internal const string USER = "User";
        /// <summary>
        /// Read only: startElement accepts a numeric TimeStamp, but both writers emit the DateTime
        /// attribute instead.
        /// </summary>
        internal const string TIMESTAMP = "TimeStamp";
        internal const string DATETIME = "DateTime";
        internal const string NAME = "Name";
        internal const string NUMBER = "Number";
        internal const string DURATION = "Duration";
        internal const string LINE = "Line";
        internal const string NOTES_TAG = "Notes";
        internal const string AUDIO = "AudioFile";

        internal const string CDATA_TOKEN = "CDATA";
        internal const string EMPTY_STRING = "";
        /// <summary>
        /// Direction values. On reading, only an exact "Outbound" match sets Outbound, so any other
        /// value, including "outbound", loads as inbound.
        /// </summary>
        internal const string INBOUND = "Inbound";
        internal const string OUTBOUND = "Outbound";

        /// <summary>
        /// Parsing state for one pass of load. curEntry is the entry created most recently, and it
        /// takes CDATA text as its notes until its end tag is seen.
        /// </summary>
        internal class LogHandler
        {
            private void InitBlock(LogProviderXml enclosingInstance)
            {
                this.enclosingInstance = enclosingInstance;
            }
            public LogProviderXml Enclosing_Instance
            {
                get
                {
                    return enclosingInstance;
                }

            }
            private LogProviderXml enclosingInstance;

            /// <summary>
            /// Target log; entries are added to it in document order through putEntry.
            /// </summary>
            internal CallLog curLog;
            internal LogEntry curEntry;


            internal LogHandler(LogProviderXml enclosingInstance, CallLog log)
            {
                InitBlock(enclosingInstance);
                curLog = log;
                curEntry = null;
            }

            /// <summary>
            /// Handles one element node. Non-Entry elements such as the root are accepted
            /// unchanged. For an Entry it resolves a date, copies the other attributes into a new
            /// LogEntry and adds it to curLog. An entry without a usable date is logged and dropped
            /// but still counts as success. Returns false only when an exception is caught, which
            /// makes load treat the pass as corrupt.
            /// </summary>
            public bool startElement(XmlTextReader reader)
            {
                string localName = reader.Name;
                string name = null;
                string sdate = null, sduration = null, number = null, line = null, audioFile = null,
                    user = null, dir = null;
                LogEntry rec = null;

                string sTime = null;
                long lTime = -1;
                DateTime dtDate = DateTime.MinValue;

                bool res = true;

                try
                {
                    if (localName.Equals(LOG_ENTRY_TAG))
                    {
                        // Clears any entry still open, so notes that follow this element can never
                        // attach to the previous entry.
                        if (curEntry != null)
                        {
                            //need to signal end of element, should not happen
                            curEntry = null;
                        }
                        try
                        {
                            name = reader.GetAttribute(NAME);
                        }
                        catch (Exception e)
                        {
                            LogUtil.Log("LogProvider.StartElement Read Name Error: {0}", e.Message);
                            res = false;
                        }

                        // A TimeStamp that parses as a long is taken as ticks, and values below
                        // the threshold are read as milliseconds added to it. Example: "5000"
                        // becomes 5000 * 10000 + 621355968000000000 = 621355968050000000 ticks.
                        // Text that isn't a number is kept in sTime as a fallback.
                        sdate = reader.GetAttribute(TIMESTAMP);
                        if (!string.IsNullOrEmpty(sdate))
                        {
                            try
                            {
                                if (long.TryParse(sdate, out lTime))
                                {
                                    if (lTime < 621355968000000000)
                                    {   // Ticks in .NET 1.0
                                        lTime *= 10000;
                                        lTime += 621355968000000000;
                                    }
                                    dtDate = new DateTime(lTime);
                                    sdate = null;
                                }
                                else
                                {
                                    sTime = sdate;
                                }
                            }
                            catch
                            {
                                // DateTime's constructor throws for tick counts outside its range,
                                // for example from a negative TimeStamp. The raw text is then kept
                                // and retried with DateTime.TryParse below.
                                sTime = sdate;
                            }
                        }
                        // A value still at MinValue means TimeStamp was absent or unusable.
                        // DateTime is preferred, and the unparsed TimeStamp text is tried only
                        // when DateTime is missing or empty. Parsing uses the current culture, as
                        // the writers format dates with the current culture.
                        if (dtDate == DateTime.MinValue)
                        {
                            sdate = reader.GetAttribute(DATETIME);
                            if (string.IsNullOrEmpty(sdate))
                            {
                                sdate = sTime;
                            }
                            if (!string.IsNullOrEmpty(sdate))
                            {
                                if (!DateTime.TryParse(sdate, out dtDate))
                                {
                                    LogUtil.Log("LogProvider.startElement:  Unable to parse time {0}", sdate);
                                }
                            }
                        }

                        user = reader.GetAttribute(USER);
                        sduration = reader.GetAttribute(DURATION);
                        number = reader.GetAttribute(NUMBER);
                        line = reader.GetAttribute(LINE);
                        audioFile = reader.GetAttribute(AUDIO);
                        dir = reader.GetAttribute(DIRECTION);

                        // MinValue doubles as the "no date" marker, so a date that resolves to
                        // exactly MinValue is also dropped.
                        if (dtDate > DateTime.MinValue)
                        {
                            rec = new LogEntry();
                            rec.Date = dtDate;
                            // A missing User becomes an empty string, whereas other absent
                            // attributes leave the LogEntry's own defaults in place.
                            if (user == null)
                                rec.User = string.Empty;
                            else
                                rec.User = user;
                            if (name != null)
                                rec.Name = name;
                            if (number != null)
                                rec.Number = number;
                            if (line != null)
                                rec.Line = line;
                            if (audioFile != null)
                                rec.AudioFile = audioFile;

                            // A non-integer Duration is ignored and the default kept, so one bad
                            // attribute doesn't discard the entry or mark the file corrupt.
                            if (sduration != null)
                            {
                                try
                                {
                                    rec.Duration = Int32.Parse(sduration);
                                }
                                catch
                                {
                                }
                            }
                            if (dir != null)
                            {
                                try
                                {
                                    rec.Outbound = dir.Equals(OUTBOUND);
                                }
                                catch
                                {
                                }
                            }
                            curLog.putEntry(rec);
                            // Making the entry current means the CDATA text that follows is stored
                            // as its notes.
                            curEntry = rec;
                        }
                        else
                        {
                            LogUtil.Log("Ignore call log entry " + number);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("LogProvider.StartElement Error: {0}", e.Message);
                    res = false;
                }
                return res;
            }


            /// <summary>
            /// Closing an Entry ends note collection; other end tags are ignored.
            /// </summary>
            public void endElement(string name)
            {
                if (name.Equals(LOG_ENTRY_TAG))
                {
                    curEntry = null;
                }
            }

            /// <summary>
            /// Receives the text load collects with ReadString, which joins adjacent CDATA
            /// sections, so notes split by WriteNotes come back as one string. Text is trimmed and
            /// whitespace-only text is ignored. A later call replaces earlier notes instead of
            /// appending to them.
            /// </summary>
            public void characters(string text)
            {
                if (curEntry != null)
                {
                    string notes = text.Trim();
                    if (notes.Length > 0)
                        curEntry.Notes = notes;
                }
            }

        }

        /// <summary>
        /// Terminator of a CDATA section; WriteNotes splits notes around it.
        /// </summary>
        internal const string CDATA_END = "]]>";
        internal const string CDATA_START = "<![CDATA[";
        internal const string INDENT = "    ";

        /// <summary>
        /// Constructor
        /// </summary>
        public LogProviderXml()
            : base()
        {
        }



        /// <summary>
        /// Marks the current load pass as failed; it is reset at the start of load and again at the
        /// start of each pass.
        /// </summary>
        bool _corrupt = false;

        /// <summary>
        /// CreateDB - for compatibility only
        /// </summary>
        public bool CreateDB(string path)
        {
            return (true);
        }

        /// <summary>
        /// Add a list of entries to the log and save it
        /// </summary>
        /// <param name="log"></param>
        /// <param name="entries"></param>
        public int BulkInsert(CallLog log, List<LogEntry> entries)
        {
            // Adds each entry through the log's own addEntry, then rewrites the whole file once at
            // log.Moniker. The count returned is the input count, not how many entries remain
            // after trimming to MAX_ROWS.
            foreach (LogEntry entry in entries)
            {
                log.addEntry(entry);
            }
            save(log, log.Moniker);
            return entries.Count;
        }

        /// <summary>
        /// Create a new DB record set
        /// </summary>
        /// <param name="moniker">URL to create</param>
        /// <returns>CallLog of the created log</returns>
        public CallLog newCallLog(string moniker)
        {
            // Binds the new log to this provider and moniker; no file is created until something
            // is saved.
            CallLog log = new CallLog(this, moniker);
            return log;
        }


        /// <summary>
        /// Load a new call log
        /// </summary>
        /// <param name="url">URL to load</param>
        /// <returns>CallLog of the loaded log</returns>
        public CallLog load(string url)
        {
            // Create a new empty log to start with in case anything goes wrong
            CallLog log = new CallLog(this, url); ;
            TextReader reader = null;
            XmlTextReader t = null;
            // Counts failed passes. It also decides after the loop whether the file must be
            // rewritten.
            int Pass = 0;
            bool successful = false;
            bool writeError = false;
            _corrupt = false;

            try
            {
                FileInfo fi = new FileInfo(url);
                // A missing file returns the empty log without saving it, since neither _corrupt
                // nor Pass changes.
                if (File.Exists(fi.FullName))
                {
                    // The file is read once; the retry reuses this text after Prescan instead of
                    // reading the disk again.
                    string text = File.ReadAllText(url, Encoding.UTF8);

                    while (!successful && Pass < MAX_ATTEMPT)
                    {
                        if (Pass > 0)
                        {
                            // Only a retry runs Prescan, which escapes ampersands that have no ';'
                            // before the closing quote of their attribute value.
                            text = Prescan(text);
                        }
                        try
                        {
                            reader = new StringReader(text);
                            t = new XmlTextReader(reader);
                            // With no resolver set, the reader doesn't fetch external DTDs or
                            // entities that the file references.
                            t.XmlResolver = null;
                            LogUtil.Log("LogProvider.load Parsing " + url);

                            LogHandler handler = new LogHandler(this, log);
                            // Dividing Ticks by 10000 gives milliseconds, so the logged parse time
                            // is in ms.
                            long start = DateTime.Now.Ticks / 10000;
                            _corrupt = false;
                            while (t.Read())
                            {
                                if (t.NodeType == XmlNodeType.Element)
                                {
                                    // A false result marks the pass corrupt, but parsing continues
                                    // so later entries are still loaded into log.
                                    bool res = handler.startElement(t);
                                    if (!res)
                                    {
                                        _corrupt = true;
                                    }
                                }
                                else if (t.NodeType == XmlNodeType.EndElement)
                                {
                                    handler.endElement(t.Name);
                                }
                                else if (t.NodeType == XmlNodeType.CDATA)
                                {
                                    // ReadString collects this node and any adjacent text or CDATA
                                    // nodes, and leaves the reader on the node after them.
                                    handler.characters(t.ReadString());
                                }
                            }
                            t.Close();
                            reader.Close();
                            successful = !_corrupt;
                            LogUtil.Log("CallLog Parse Time = " + (DateTime.Now.Ticks / 10000 - start));
                        }
                        catch (Exception e)
                        {
                            // Malformed XML makes XmlTextReader throw here. The readers are closed
                            // and the pass counts as corrupt, and entries parsed before the error
                            // stay in log.
                            LogUtil.Log("Call Log Parse Exception: " + e.Message);
                            LogUtil.Log(e.StackTrace);
                            if (t != null)
                            {
                                t.Close();
                                t = null;
                            }
                            if (reader != null)
                            {
                                reader.Close();
                                reader = null;
                            }
                            _corrupt = true;
                        }
                        if (_corrupt)
                        {
                            // After the first failed pass, the partly filled log is swapped for an
                            // empty one before the retry. After the final failed pass it is kept,
                            // so its partial entries are returned and saved.
                            Pass++;
                            if (Pass < MAX_ATTEMPT)
                            {
                                LogUtil.Log("LogProvider.Load Reset call log");
                                log = new CallLog(this, url);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("LogProvider.load Error: {0}", e.Message);
                _corrupt = true;
            }

            //Save the file if there were problems loading
            if (_corrupt || Pass > 0)
            {
                LogUtil.Log("Overwrite corrupt call log {0}", url);
                save(log, url);
            }
            return log;
        }


        /// <summary>
        /// Rewrites the file from scratch, deleting the old file first, so an empty log leaves no
        /// file at all. Errors are logged and not rethrown.
        /// </summary>
        public void save(CallLog log, string url)
        {
            try
            {
                FileInfo fi = new FileInfo(url);
                if (File.Exists(fi.FullName))
                {
                    File.Delete(fi.FullName);
                }
                // Cap the Number of entries to 5000
                while (log.NumEntries > MAX_ROWS)
                {
                    // Removes index 0 until NumEntries is at most MAX_ROWS. Example: a log of 5003
                    // entries loses its first three.
                    log.LogEntries.RemoveAt(0);
                }

                if (log.LogEntries.Count > 0)
                {
                    // Writes UTF-8, which load reads back with Encoding.UTF8.
                    XmlTextWriter xtw = new XmlTextWriter(fi.FullName, Encoding.UTF8);
                    xtw.Formatting = Formatting.Indented;
                    xtw.WriteStartDocument();
                    xtw.WriteStartElement(LOG_TAG);

                    List<LogEntry> entries = log.LogEntries;
                    if (entries.Count == 0)
                    {
                        return;
                    }

                    for (int ii = 0; ii < entries.Count; ii++)
                    {
                        LogEntry rec = entries[ii];
                        xtw.WriteStartElement(LOG_ENTRY_TAG);
                        if (rec.Outbound)
                            xtw.WriteAttributeString(DIRECTION, OUTBOUND);
                        else
                            xtw.WriteAttributeString(DIRECTION, INBOUND);
                        // The date goes out under DateTime in the current culture's default
                        // format, and load parses it back with DateTime.TryParse.
                        xtw.WriteAttributeString(DATETIME, rec.Date.ToString());
                        if (!string.IsNullOrEmpty(rec.User))
                            xtw.WriteAttributeString(USER, rec.User);
                        if (!string.IsNullOrEmpty(rec.Name))
                            xtw.WriteAttributeString(NAME, rec.Name.Trim());
                        if (!string.IsNullOrEmpty(rec.Number))
                        {
                            // WinCE 4.2 fix.  Data has random zeroes in the text!
                            while (rec.Number.Length > 0 && rec.Number[rec.Number.Length - 1] == 0)
                            {
                                if (rec.Number.Length > 1)
                                    rec.Number = rec.Number.Substring(0, rec.Number.Length - 1);
                                else
                                    rec.Number = string.Empty;
                            }
                            xtw.WriteAttributeString(NUMBER, rec.Number);
                        }
                        // Duration is always written, even when it is zero.
                        xtw.WriteAttributeString(DURATION, Convert.ToString(rec.Duration));
                        if (!string.IsNullOrEmpty(rec.Line))
                            xtw.WriteAttributeString(LINE, rec.Line);
                        if (!string.IsNullOrEmpty(rec.AudioFile))
                            xtw.WriteAttributeString(AUDIO, rec.AudioFile);
                        if (!string.IsNullOrEmpty(rec.Notes))
                            WriteNotes(xtw, rec.Notes);
                        xtw.WriteEndElement();
                    }
                    xtw.WriteEndElement();
                    xtw.WriteEndDocument();
                    xtw.Flush();
                    xtw.Close();
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("LogProvider.Save Error: {0}", e.Message);
                LogUtil.Log(e.StackTrace);
            }
        }

        /// <summary>
        /// Writes notes as one or more adjacent CDATA sections, splitting wherever the CDATA end
        /// marker occurs.
        /// </summary>
        private static void WriteNotes(XmlTextWriter writer, string notes)
        {
            int idx;
            // Each split ends one section after "]]" and starts the next with ">", so no section
            // contains the terminator. Example: "a]]>b" is written as CDATA "a]]" followed by
            // CDATA ">b", which load reads back as "a]]>b".
            while ((idx = notes.IndexOf(CDATA_END, StringComparison.Ordinal)) >= 0)
            {
                writer.WriteCData(notes.Substring(0, idx + 2));
                notes = notes.Substring(idx + 2);
            }
            writer.WriteCData(notes);
        }

        //Fast save of a single entry
        public void addEntry(CallLog log, LogEntry entry)
        {
            // Appends in place only when the file exists and the log holds fewer than MAX_ROWS.
            // Otherwise save rewrites the whole log, which also trims it. Errors are logged and
            // swallowed.
            try
            {
                FileInfo fi = new FileInfo(log.Moniker);
                if (File.Exists(fi.FullName) && log.NumEntries < MAX_ROWS)
                {
                    FileStream f = new FileStream(log.Moniker, FileMode.Open);
                    // Starts 13 bytes before the end (the 7-character root name plus 6) and scans
                    // forward to the first '<', which is taken as the start of the closing root
                    // tag. If no '<' is found, pos reaches the file length and the entry lands at
                    // the end. A file shorter than 13 bytes makes Seek throw, and that exception
                    // is logged.
                    long pos = f.Length - (LOG_TAG.Length + 6);
                    f.Seek(pos, SeekOrigin.Begin);
                    char c = (char)f.ReadByte();
                    while (c != '<' && pos < f.Length)
                    {
                        pos++;
                        c = (char)f.ReadByte();
                    }
                    f.Seek(pos, SeekOrigin.Begin);
                    // entryToXml yields a lone Entry element with no XML declaration, so it can be
                    // spliced into the existing document.
                    string s = this.entryToXml(entry);
                    StreamWriter w = new StreamWriter(f);
                    w.Write("  ");
                    w.Write(s);
                    // Re-creates the closing root tag that the write overwrote. The bytes written
                    // are longer than the tail they replace, so none of the old tail remains after
                    // them.
                    w.Write("\r\n</");
                    w.Write(LOG_TAG);
                    w.Write(">\r\n");
                    w.Close();
                    f.Close();
                }
                else
                {
                    save(log, log.Moniker);
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("LogProviderXml.Save Error: {0}", e.Message);
                LogUtil.Log(e.StackTrace);
            }
        }

        public void removeEntry(CallLog log, LogEntry entry)
        {
        }

        public void updateEntry(CallLog log, LogEntry entry)
        {
        }

        /// <summary>
        /// Escapes ampersands that cannot start an entity inside an attribute value. For each
        /// '&amp;' it finds the next ';' and the next '"'; when the quote comes first, or no ';'
        /// follows, the '&amp;' becomes "&amp;amp;". Example: Name="A &amp; B" becomes Name="A
        /// &amp;amp; B", while "&amp;lt;" ahead of the quote is left alone. The input is returned
        /// unchanged when nothing needed escaping or an error occurs.
        /// </summary>
        internal string Prescan(string text)
        {
            string newText = text;
            bool foundNeedEscape = false;
            try
            {
                int pos = text.IndexOf('&');
                if (pos > 0)
                {
                    StringBuilder buf = new StringBuilder(text.Length);
                    int end, next;
                    int begin = 0;
                    while (pos > 0)
                    {
                        pos++;
                        end = text.IndexOf(';', pos);
                        next = text.IndexOf('\"', pos);
                        if (next > 0)
                        {
                            if (end < 0 || end > next)
                            {
                                //Parsable marker not found, escape it
                                buf.Append(text.Substring(begin, pos - begin));
                                foundNeedEscape = true;
                                buf.Append("amp;");
                                begin = pos;
                            }
                        }
                        pos = text.IndexOf('&', pos);
                    }
                    if (foundNeedEscape)
                    {
                        buf.Append(text.Substring(begin));
                        newText = buf.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("LogProvider.Prescan error: {0}", e.Message);
            }
            return (newText);
        }

        /// <summary>
        /// Formats one entry the way save does, as a standalone element for addEntry. If writing
        /// throws, the stack trace goes to the console and EMPTY_STRING is returned.
        /// </summary>
        protected internal virtual string entryToXml(LogEntry entry)
        {
            StringWriter w;
            XmlTextWriter xt;

            try
            {
                w = new StringWriter();
                xt = new XmlTextWriter(w);
                xt.WriteStartElement(LOG_ENTRY_TAG);
                if (entry.Outbound)
                    xt.WriteAttributeString(DIRECTION, OUTBOUND);
                else
                    xt.WriteAttributeString(DIRECTION, INBOUND);
                xt.WriteAttributeString(DATETIME, entry.Date.ToString());
                if (!string.IsNullOrEmpty(entry.User))
                    xt.WriteAttributeString(USER, entry.User);
                if (!string.IsNullOrEmpty(entry.Name))
                    xt.WriteAttributeString(NAME, entry.Name.Trim());
                if (!string.IsNullOrEmpty(entry.Number))
                    xt.WriteAttributeString(NUMBER, entry.Number);
                xt.WriteAttributeString(DURATION, entry.Duration.ToString());
                if (!string.IsNullOrEmpty(entry.Line))
                    xt.WriteAttributeString(LINE, entry.Line);
                if (!string.IsNullOrEmpty(entry.AudioFile))
                    xt.WriteAttributeString(AUDIO, entry.AudioFile);
                if (!string.IsNullOrEmpty(entry.Notes))
                    WriteNotes(xt, entry.Notes);
                xt.WriteEndElement();
                return w.ToString();
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.StackTrace);
            }

            return EMPTY_STRING;
        }
    }
}
