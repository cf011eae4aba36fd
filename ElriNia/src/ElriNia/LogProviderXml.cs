/*
 * Stores a CallLog as one XML file: a CallLog root holds one Entry element per call. Attributes
 * carry direction, time, user, name, number, duration, line and audio file, and notes go in CDATA.
 * load parses the file through the nested LogHandler, which adds entries with putEntry; a failed
 * pass is retried once after Prescan escapes stray ampersands, and a file needing repair is
 * rewritten. save rewrites the whole file, keeping at most MAX_ROWS entries, while addEntry
 * appends one entry in place before the closing tag. Removing, updating and reloading leave the
 * file as it is.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using TorvoTix.UdpEvent;
using System.Xml;
using ElriNia;

namespace ElriNia
{
  public class LogProviderXml: LogProvider
  {
    #region statics
    /// <summary>
    /// This is the number of parse passes load makes: the text as read, then once more after
    /// Prescan.
    /// </summary>
    internal const int      MAX_ATTEMPT = 2;
    /// <summary>
    /// This is the upper bound on stored entries. save drops the earliest-added entries beyond it,
    /// and addEntry falls back to a full save once the log holds this many.
    /// </summary>
    internal const int      MAX_ROWS      = 5000;

    internal const string LOG_ENTRY_TAG = "Entry";
    internal const string LOG_TAG       = "CallLog";
    internal const string DIRECTION     = "Direction";
    internal const string USER          = "User";
    internal const string TIMESTAMP     = "TimeStamp";
    internal const string DATETIME      = "DateTime";
    internal const string NAME          = "Name";
    internal const string NUMBER        = "Number";
    internal const string DURATION      = "Duration";
    internal const string LINE          = "Line";
    internal const string NOTES_TAG     = "Notes";
    internal const string AUDIO         = "AudioFile";
    internal const string CDATA_TOKEN   = "CDATA";
    internal const string EMPTY_STRING   = "";
    internal const string INBOUND       = "Inbound";
    internal const string OUTBOUND      = "Outbound";
    internal const string CDATA_END     = "]]>";
    internal const string CDATA_START   = "<![CDATA[";
    internal const string INDENT        = "    ";
    #endregion

    #region private_stuff    
    /// <summary>
    /// Set when a pass throws or any Entry element reports an error. The field belongs to the
    /// instance, so it is reset at the start of each load and each pass.
    /// </summary>
    private bool    _corrupt = false;
    #endregion

    public LogProviderXml()
    {}

    /// <summary>
    /// A flat file needs nothing prepared, so this always returns true.
    /// </summary>
    public Boolean CreateDB(string path)
    {
      return true;
    }

    /// <summary>
    /// Each log.addEntry adds the entry to memory and goes through the log's own provider. A full
    /// save then rewrites the file at the log's location. The return is the count passed in, not
    /// the count kept after trimming.
    /// </summary>
    public int BulkInsert(CallLog log, List<LogEntry> entries)
    {
        foreach (LogEntry entry in entries)
        {
            log.addEntry(entry);
        }

        save(log, log.Moniker);

        return entries.Count;
    }

    public CallLog newCallLog(string moniker)
    {
      return new CallLog(this, moniker);
    }

    /// <summary>
    /// Returns an empty log without writing anything when the file does not exist. Otherwise it
    /// reads the whole file as UTF-8 and parses from memory, so a retry can reuse the text.
    /// Example: if the first pass fails on an unescaped '&amp;', attempt becomes 1, the log is
    /// replaced by an empty one, and the second pass parses the Prescan output.
    /// </summary>
    public CallLog load(string url)
    {
      CallLog log = new CallLog(this, url);

      TextReader  reader = null;
      XmlTextReader xreader = null;
      int         attempt = 0;
      bool        done = false;

      _corrupt = false;
      try
      {
        FileInfo fi = new FileInfo(url);
        if (File.Exists(fi.FullName))
        {
            string text = System.IO.File.ReadAllText(url, Encoding.UTF8);

            while (!done && attempt < MAX_ATTEMPT)
            {
                // Only the retry pass rewrites the text; the first pass parses the file exactly as
                // read.
                if (attempt > 0)
                {
                    text = this.Prescan(text);
                }

                try
                {
                    reader = new StringReader(text);

                    xreader = new XmlTextReader(reader);
                    // With no resolver, external resources referenced by the file are not fetched.
                    xreader.XmlResolver = null;

                    LogUtil.Log("LogProvider.load Parsing " + url);

                    LogHandler handler = new LogHandler(log);

                    // Ticks divided by 10000 gives milliseconds, used only for the parse-time log
                    // line.
                    long start = DateTime.Now.Ticks/10000L;
                    _corrupt = false;
                    while (xreader.Read())
                    {
                        if (xreader.NodeType == XmlNodeType.Element)
                        {
                            // A false result marks this pass as corrupt, but reading continues, so
                            // the rest of the file still fills the log.
                            if (!handler.startElement(xreader))
                            {
                                 _corrupt = true;
                            }
                        }
                        else if (xreader.NodeType == XmlNodeType.EndElement)
                        {
                            handler.endElement(xreader.Name);
                        }
                        else if (xreader.NodeType == XmlNodeType.CDATA)
                        {
                            handler.characters(xreader.ReadString());
                        }
                    }
                    xreader.Close();
                    reader.Close();
                    reader.Dispose();
                    done = !_corrupt;
                    LogUtil.Log("CallLog Parse Time = " + (DateTime.Now.Ticks / 10000L - start));
                    // The handler asks for this when a date lacked the 'T' separator. Rewriting on
                    // a pool thread puts the file in save's format without holding up load.
                    if (handler.SaveNeeded)
                    {
                        ThreadPool.QueueUserWorkItem(ForceSave, log);
                    }
                }
                catch (Exception  err)
                {
                    LogUtil.Log("Call Log Parse Exception: " + err.Message);
                    LogUtil.Log(err.StackTrace);
                    if (xreader != null)
                    {
                        xreader.Close();
                        xreader = null;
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
                    attempt++;
                    // The log is reset only when another pass follows. When the last pass fails,
                    // the entries it did read are kept and written out below.
                    if (attempt < MAX_ATTEMPT)
                    {
                        LogUtil.Log("LogProvider.Load Reset call log");
                        log = new CallLog(this, url);
                    }
                }
              } // End: while (!done && attempt < MAX_ATTEMPT)
        }
      }
      catch (Exception err)
      {
          LogUtil.Log("LogProvider.load Error: {0}", err.Message);
          _corrupt = true;
      }
      // Any retry or failure rewrites the file from the surviving log, so the repaired entries, or
      // the partial ones, replace the original text.
      if (_corrupt || attempt > 0)
      {
          LogUtil.Log("Overwrite corrupt call log {0}", url);
          save(log, url);
      }
      return log;
    } // end: load(string url)

    /// <summary>
    /// Runs on the pool thread queued by load. Errors are logged here, so an exception does not
    /// escape that thread.
    /// </summary>
    private void ForceSave(object state)
    {
        try
        {
            CallLog log = state as CallLog;
            LogUtil.Log("LogProviderXml.load: Force save due to formatting change of {0}", log.Moniker);
            save(log, log.Moniker);
        }
        catch (Exception err)
        {
            LogUtil.Log("LogProviderXml.ForceSave Error: {0}", err.Message);
        }
    }

    /// <summary>
    /// Rewrites the full file from memory. The existing file is deleted first, so a log with no
    /// entries ends with no file at all. Exceptions are logged and swallowed.
    /// </summary>
    public void save(CallLog  log, string url)
    {
      try
      {
        FileInfo fi = new FileInfo(url);

        if (File.Exists(fi.FullName))
        {
          File.Delete(fi.FullName);
        }

        // Removes from index 0 directly on the live list, with no removeEntry, events or audio
        // cleanup. For example, 5003 entries lose the first three added.
        while (log.NumEntries > MAX_ROWS)
        {
            log.LogEntries.RemoveAt(0);
        }
        if (log.LogEntries.Count > 0)
        {
            XmlTextWriter writer = new XmlTextWriter(fi.FullName, Encoding.UTF8);

            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement(LOG_TAG);

            List<LogEntry> entries = log.LogEntries;
            if (entries.Count == 0) return;
            for (int i = 0; i < entries.Count; i++)
            {
                LogEntry entry = entries[i];
                writer.WriteStartElement(LOG_ENTRY_TAG);
                writer.WriteAttributeString(DIRECTION, entry.Direction.ToString());
                // The literal 'T' in this format is what LogHandler checks to decide whether a
                // loaded file needs rewriting.
                writer.WriteAttributeString(DATETIME, entry.Date.ToString("yyyy-MM-ddTHH:mm:ss"));
                if (!String.IsNullOrEmpty(entry.User))
                {
                    writer.WriteAttributeString(USER, entry.User);
                }
                if (!String.IsNullOrEmpty(entry.Name))
                    writer.WriteAttributeString(NAME, entry.Name.Trim());
                if (!String.IsNullOrEmpty(entry.Number))
                {
                    // Strips trailing '\0' characters and stores the result back on the entry, so
                    // "5551234\0\0" becomes "5551234". A number made only of nulls becomes empty,
                    // but the attribute is still written.
                    while (entry.Number.Length > 0 && entry.Number[entry.Number.Length - 1] == '\0')
                    {
                        if (entry.Number.Length > 1)
                            entry.Number = entry.Number.Substring(0, entry.Number.Length - 1);
                        else
                            entry.Number = String.Empty;
                    }
                    writer.WriteAttributeString(NUMBER, entry.Number);
                }
                writer.WriteAttributeString(DURATION, Convert.ToString(entry.Duration));
                if (!String.IsNullOrEmpty(entry.Line))
                    writer.WriteAttributeString(LINE, entry.Line);
                if (!String.IsNullOrEmpty(entry.AudioFile))
                    writer.WriteAttributeString(AUDIO, entry.AudioFile);
                if (!String.IsNullOrEmpty(entry.Notes))
                {
                    WriteNotes(writer, entry.Notes);
                }
                writer.WriteEndElement();
            } // End: for

            // end array of entries
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }
      }
      catch (Exception err)
      {
          LogUtil.Log("LogProvider.Save Error: {0}", err.Message);
          LogUtil.Log(err.StackTrace);
      }
    }

    /// <summary>
    /// Writes notes as one or more adjacent CDATA sections, splitting wherever the CDATA end
    /// marker occurs.
    /// </summary>
    private static void WriteNotes(XmlTextWriter writer, string notes)
    {
        int idx;
        while ((idx = notes.IndexOf(CDATA_END, StringComparison.Ordinal)) >= 0)
        {
            // Ends the section after "]]" and starts the next one with ">". So "a]]>b" becomes
            // CDATA "a]]" followed by CDATA ">b", and the end marker never appears inside one
            // section.
            writer.WriteCData(notes.Substring(0, idx + 2));
            notes = notes.Substring(idx + 2);
        }
        writer.WriteCData(notes);
    }

    // Inserts the entry before the "</CallLog>" token
    public Boolean addEntry(CallLog log, LogEntry entry)
    {
        Boolean result = true;
        try
        {
            FileInfo fi = new FileInfo(log.Moniker);
            // The in-place append runs only when the file exists and the log, which already holds
            // the new entry, has fewer than MAX_ROWS entries. Otherwise a full save writes or
            // trims the file.
            if (File.Exists(fi.FullName) && log.NumEntries < LogProviderXml.MAX_ROWS)
            {
                FileStream fs = new FileStream(log.Moniker, FileMode.Open);

                // Starts LOG_TAG.Length + 6 = 13 bytes before the end and scans forward to the
                // first '<'. With the "\r\n</CallLog>\r\n" tail this method writes, the start
                // lands on '\n' and one step reaches '<'.
                long offset = fs.Length - (LogProviderXml.LOG_TAG.Length + 6);
                fs.Seek(offset, SeekOrigin.Begin);
                char c = (char)fs.ReadByte();
                while (c != '<' && offset < fs.Length)
                {
                    offset++;
                    c = (char)fs.ReadByte();
                }
                // Writing from the '<' overwrites the old closing tag. The new text is longer, so
                // the file grows and ends with a fresh closing tag.
                fs.Seek(offset, SeekOrigin.Begin);

                string entTxt = this.entryToXml(entry);

                StreamWriter writer = new StreamWriter(fs);

                writer.Write("  ");
                writer.Write(entTxt);
                writer.Write("\r\n</");
                writer.Write(LOG_TAG);
                writer.Write(">\r\n");
                writer.Close();
                fs.Close();
            }
            else
                save(log, log.Moniker);
        }
        catch (Exception err)
        {
            // Errors return false and the entry stays in memory, so it reaches disk only with a
            // later full save.
            LogUtil.Log("LogProviderXml.Save Error: {0}", err.Message);
            LogUtil.Log(err.StackTrace);
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Returns true without touching the file; the removed entry leaves the file at the next full
    /// save.
    /// </summary>
    public bool removeEntry(CallLog log, LogEntry entry)
    {
        return true;
    }

    public bool updateEntry(CallLog log, LogEntry entry)
    {
        return true;
    }

    /// <summary>
    /// Always reports that no reload happened.
    /// </summary>
    public bool Reload(string url)
    {
        return false;
    }

    /// <summary>
    /// This removes references to urls with html codes
    /// like: href="http://blah/myimage.gif?min=1&size=big"
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    internal string Prescan(string text)
    {
        string txt = text;
        bool inserted = false;
        try
        {
            int idx = text.IndexOf('&');
            if (idx > 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
                int s;
                int q;
                int p = 0;
                // Each '&' followed by a double quote before any ';' gets "amp;" inserted after
                // it: 'x=1&size=big"' becomes 'x=1&amp;size=big"'. An '&' with a ';' before the
                // next quote, such as an existing entity, is left as it is.
                for (; idx > 0; idx = text.IndexOf('&', idx))
                {
                    idx++;
                    s = text.IndexOf(';', idx);
                    q = text.IndexOf('"', idx);
                    // An '&' with no later double quote is left alone.
                    if (q > 0)
                    {
                        if (s < 0 || s > q)
                        {
                            // Copies the text since the last insertion up to and including the
                            // '&', then the inserted text. Copying resumes just after the '&'.
                            sb.Append(text.Substring(p, idx - p));
                            inserted = true;
                            sb.Append("amp;");
                            p = idx;
                        }
                    }
                }
                // When nothing was inserted, or an exception occurs, the original text is returned
                // unchanged.
                if (inserted)
                {
                    sb.Append(text.Substring(p));
                    txt = sb.ToString();
                }
            }
      }
      catch (Exception err)
      {
          LogUtil.Log("LogProvider.Prescan error: {0}", err.Message);
      }
        return txt;
    }

    /// <summary>
    /// Builds the same Entry element as save for one entry, for addEntry, but leaves trailing '\0'
    /// characters in the number. On an error it prints the stack trace and returns an empty string,
    /// so addEntry then writes only the indent and closing tag.
    /// </summary>
    protected internal virtual string entryToXml(LogEntry entry)
    {
      try
      {
        StringWriter buff = new StringWriter();
        
        XmlTextWriter writer = new XmlTextWriter(buff);
        writer.WriteStartElement(LOG_ENTRY_TAG);
        writer.WriteAttributeString(DIRECTION, entry.Direction.ToString());
        writer.WriteAttributeString(DATETIME, entry.Date.ToString("yyyy-MM-ddTHH:mm:ss"));
        if (!String.IsNullOrEmpty(entry.User))
        {
            writer.WriteAttributeString(USER, entry.User);
        }
        if (!String.IsNullOrEmpty(entry.Name))
        {
            writer.WriteAttributeString(NAME, entry.Name.Trim());
        }
        if (!String.IsNullOrEmpty(entry.Number))
            writer.WriteAttributeString(NUMBER, entry.Number);
        writer.WriteAttributeString(DURATION, (entry.Duration).ToString());
        if (!String.IsNullOrEmpty(entry.Line))
            writer.WriteAttributeString(LINE, entry.Line);
        if (!String.IsNullOrEmpty(entry.AudioFile))
            writer.WriteAttributeString(AUDIO, entry.AudioFile);
        if (!String.IsNullOrEmpty(entry.Notes))
        {
            WriteNotes(writer, entry.Notes);
        }    
        writer.WriteEndElement();

        return buff.ToString();
      }
      catch (Exception E)
      {
          System.Console.WriteLine(E.StackTrace);
      }
      return "";
    }

    /// <summary>
    /// Receives element events from load's read loop and turns each Entry element into a LogEntry
    /// on curLog. curEntry holds the entry whose CDATA notes may follow, until its end tag arrives.
    /// </summary>
    internal class LogHandler
    {
        internal CallLog curLog;
        internal LogEntry curEntry;
        internal Boolean SaveNeeded = false;

        internal LogHandler(CallLog log)
        {
            this.SaveNeeded = false;
            this.curLog = log;
            this.curEntry = null;
        }

        /// <summary>
        /// Returns false only on an exception, including one while reading the Name attribute. An
        /// entry without a usable time is logged and skipped but still returns true, and non-Entry
        /// elements are ignored.
        /// </summary>
        public Boolean startElement(XmlTextReader reader)
        {
            string name = reader.Name;
            string nameAtr = null;
            string idAtr = null;
            string durAtr = null;
            string numAtr = null;
            string lineAtr = null;
            string userAtr = null;
            string audioAtr = null;
            LogEntry entry = null;
            string timeVal = null;
            long timeLong = -1;
            DateTime stamp = DateTime.MinValue;
            string directionAtr = null;
            DirectionFlags dirFlags = DirectionFlags.Inbound;
            Boolean result = true;

            try
            {
                if (name.Equals(LogProviderXml.LOG_ENTRY_TAG))
                {
                    if (curEntry != null)
                    {
                        curEntry = null;
                    }
                    try
                    {
                        nameAtr = reader.GetAttribute(LogProviderXml.NAME);
                    }
                    catch(Exception err)
                    {
                        LogUtil.Log("LogProvider.StartElement Read Name Error: {0}", err.Message);
                        result = false;
                    }
                    idAtr = reader.GetAttribute(LogProviderXml.TIMESTAMP);
                    // A numeric TimeStamp below the constant is multiplied by 10000 and the
                    // constant is added, so 1000 becomes 621355968010000000 ticks. Larger numbers
                    // are used as ticks directly. Non-numeric text is kept in timeVal as a
                    // fallback.
                    if (!String.IsNullOrEmpty(idAtr))
                    {
                        try
                        {
                            if (long.TryParse(idAtr, out timeLong))
                            {
                                if (timeLong < 621355968000000000)
                                {
                                    timeLong *= 10000L;
                                    timeLong += 621355968000000000L;
                                }
                                stamp = new DateTime(timeLong);
                                idAtr = null;
                            }
                            else
                            {
                                timeVal = idAtr;
                            }
                        }
                        catch
                        {
                            timeVal = idAtr;
                        }
                    }
                    // DateTime is read only when TimeStamp gave no time. If DateTime is absent,
                    // the non-numeric TimeStamp text is used instead.
                    if (stamp == DateTime.MinValue)
                    {
                        idAtr = reader.GetAttribute(LogProviderXml.DATETIME);
                        if (string.IsNullOrEmpty(idAtr))
                        {
                            idAtr = timeVal;
                        }
                        if (!String.IsNullOrEmpty(idAtr))
                        {
                            if (!this.SaveNeeded)
                            {
                                // A date without 'T' is not in the layout save writes, so load
                                // rewrites the file afterwards.
                                if (idAtr.IndexOf('T') < 0)
                                {
                                    this.SaveNeeded = true;
                                }
                            }
                            if (!DateTime.TryParse(idAtr, out stamp))
                            {
                                LogUtil.Log("LogProvider.startElement:  Unable to parse time {0}", idAtr);
                            }
                        }
                    }
                    userAtr = reader.GetAttribute(LogProviderXml.USER);
                    durAtr = reader.GetAttribute(LogProviderXml.DURATION);
                    numAtr = reader.GetAttribute(LogProviderXml.NUMBER);
                    lineAtr = reader.GetAttribute(LogProviderXml.LINE);
                    audioAtr = reader.GetAttribute(LogProviderXml.AUDIO);
                    directionAtr = reader.GetAttribute(LogProviderXml.DIRECTION);
                    // A stamp still at MinValue, from a missing or unparsable time, drops the
                    // whole entry.
                    if (stamp > DateTime.MinValue)
                    {
                        entry = new LogEntry();

                        entry.Date = stamp;
                        if (userAtr == null)
                        {
                            entry.User = string.Empty;
                        }
                        else
                        {
                            entry.User = userAtr;
                        }
                        if (nameAtr != null)
                            entry.Name = nameAtr;
                        if (numAtr != null)
                            entry.Number = numAtr;
                        if (lineAtr != null)
                            entry.Line = lineAtr;
                        if (audioAtr != null)
                            entry.AudioFile = audioAtr;
                        if (durAtr != null)
                        {
                            try
                            {
                                // A non-numeric duration is ignored, leaving the entry's default.
                                entry.Duration = Int32.Parse(durAtr);
                            }
                            catch
                            {
                            }
                        }
                        if (directionAtr != null)
                        {
                            // The value must parse as a DirectionFlags name, as save writes with
                            // Direction.ToString(). Anything else keeps the entry's default
                            // direction.
                            if (Enum.TryParse<DirectionFlags>(directionAtr, out dirFlags))
                            {
                                entry.Direction = dirFlags;
                            }
                        }

                        // putEntry is used rather than addEntry, so loading does not call this
                        // provider back and append to the file being read.
                        curLog.putEntry(entry);
                        this.curEntry = entry;
                    }
                    else
                    {
                        LogUtil.Log("Ignore call log entry " + numAtr);
                    }
                }
            }
            catch (Exception err)
            {
                LogUtil.Log("LogProvider.StartElement Error: {0}", err.Message);
                result = false;
            }
            return result;
        }

        public void endElement(string name)
        {
            if (name.Equals(LogProviderXml.LOG_ENTRY_TAG))
            {
                // Clearing this means text after the element's end is not taken as its notes.
                this.curEntry = null;
            }
        }

        public void characters(string text)
        {
            // Only text inside an entry counts. It is trimmed, whitespace-only text is ignored,
            // and a later call replaces earlier notes.
            if (this.curEntry != null)
            {
                string value = text.Trim();
                if (value.Length > 0)
                {
                    this.curEntry.Notes = value;
                }
            }
        }
    }

  }
}
