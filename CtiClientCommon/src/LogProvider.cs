/*
 * Stores CallLog contents as an XML file of Entry elements under a CallLog root; LogProvider is
 * the contract CallLog calls back into, and LogProviderXml implements it. load walks the file with
 * XmlTextReader and hands each node to a LogHandler that builds entries into a new CallLog. If a
 * pass reports damage, load retries once on a Prescan-repaired copy and rewrites the file from
 * what it parsed. save rewrites the whole file, while addEntry appends one entry by overwriting
 * the closing tag in place.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using TorvoTix.UdpEvent;

namespace   CtiClientCommon
{
  public abstract class LogProvider
  {
    /// <summary>
    /// Type codes for getProvider(int); only TYPE_XML yields a provider there.
    /// </summary>
    public const int TYPE_XML = 1;
    public const int TYPE_JDBC = 2;

    /// <summary>
    /// Builds a new LogProviderXml on every read; instances aren't shared.
    /// </summary>
    public static LogProvider    DefaultProvider
    {
      get
      {
        return getProvider(TYPE_XML);
      }

    }

    /// <summary>
    /// Takes a type name as Type.GetType resolves it and needs a public parameterless constructor;
    /// an unknown name, a failing constructor or a type that isn't a LogProvider is logged and
    /// yields null.
    /// </summary>
    public static LogProvider    getProvider(string className)
    {
      LogProvider provider = null;
      try
      {
        Type c = Type.GetType(className);
        Object o = System.Activator.CreateInstance(c);
        provider = (LogProvider) o;
      }
      catch (System.Exception e)
      {
        Console.Error.WriteLine("LogProvider.getProvider() Exception: " + e.Message);
      }
      return provider;
    }

    /// <summary>
    /// Any type other than TYPE_XML returns null.
    /// </summary>
    public static LogProvider    getProvider(int type)
    {
      LogProvider provider = null;
      if (type == TYPE_XML) 
      {
        provider = new LogProviderXml();
      }
      return provider;
    }

    /// <summary>
    /// CallLog calls addEntry after listing an entry, removeEntry after unlisting one, and save at
    /// the end of an archive.
    /// </summary>
    public abstract    CallLog newCallLog(string moniker);

    public abstract    CallLog load(string url);

    public abstract    void  save(CallLog log, string url);

    public abstract    void  addEntry(CallLog log, LogEntry entry);

    public abstract    void  removeEntry(CallLog log, LogEntry entry);

    public abstract    void  updateEntry(CallLog log, LogEntry entry);

    protected LogProvider()
    {
    }
  }

  public class LogProviderXml : LogProvider
  {
    /// <summary>
    /// Number of parse passes load makes: the file as read, then one Prescan-repaired copy.
    /// </summary>
    internal const int MAX_ATTEMPT = 2;
    internal const string LOG_ENTRY_TAG = "Entry";
    internal const string LOG_TAG = "CallLog";
    internal const string DIRECTION = "Direction";
    internal const string USER = "User";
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
    internal const string INBOUND = "Inbound";
    internal const string OUTBOUND = "Outbound";
    internal const string CDATA_END = "]]>";
    internal const string CDATA_START = "<![CDATA[";
    internal const string INDENT = "    ";
    /// <summary>
    /// Set by load when a handler fails or parsing throws, and reset at the start of each pass.
    /// </summary>
    private bool _corrupt;

    /// <summary>
    /// Turns reader nodes into LogEntry objects for one CallLog, remembering the entry whose
    /// element is open so CDATA text inside it becomes its notes.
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
      internal CallLog curLog;
      internal LogEntry curEntry;

      internal LogHandler(LogProviderXml enclosingInstance, CallLog log)
      {
        InitBlock(enclosingInstance);
        curLog = log;
        curEntry = null;
      }

      public bool startElement(XmlTextReader reader)
      {
        string name, stringTime, user, duration, number, line, audio, direction;
        LogEntry entry= null;
        string parseTime = null;
        long lTime = -1;
        DateTime start = DateTime.MinValue;
        string pushedname = null;
        bool status = true;

        name = reader.Name;

        try
        {
          // Only Entry elements are handled; any other element returns true unchanged. The result
          // is false only when reading Name or building the entry throws, so an entry skipped for
          // lack of a time still counts as good.
          if (name.Equals(LOG_ENTRY_TAG))
          {
            // Cleared first so notes can't attach to an earlier entry whose element was
            // self-closing or skipped.
            if (curEntry != null)
            {
              curEntry = null;
            }
            try
            {
              pushedname = reader.GetAttribute(NAME);
            }
            catch (Exception e)
            {
              LogUtil.Log("LogProvider.StartElement Read Name Error: {0}", e.Message);
              status = false;
            }

            stringTime = reader.GetAttribute(TIMESTAMP);
            if (!string.IsNullOrEmpty(stringTime))
            {
              try
              {
                // A numeric TimeStamp of at least 621355968000000000 is taken as ticks; smaller
                // values count milliseconds added to that base, e.g. 1000 becomes
                // 621355968010000000 ticks. save only ever writes DateTime, never this attribute.
                if (Int64.TryParse(stringTime, out lTime))
                {
                  if (lTime < 621355968000000000)
                  {
                    lTime = lTime * 10000 + 621355968000000000;
                  }
                  start = new DateTime(lTime);
                  stringTime = null;
                }
                else
                {
                  // A non-numeric TimeStamp is kept as a text fallback for when DateTime is
                  // absent.
                  parseTime = stringTime;
                }
              }
              catch (Exception)
              {
                parseTime = stringTime;
              }
            }
            if (start == DateTime.MinValue)
            {
              stringTime = reader.GetAttribute(DATETIME);
              if (string.IsNullOrEmpty(stringTime))
              {
                stringTime = parseTime;
              }
              if (!string.IsNullOrEmpty(stringTime))
              {
                // Uses the current culture, as save does when it writes Date.ToString().
                if (!DateTime.TryParse(stringTime, out start))
                {
                  LogUtil.Log("LogProvider.startElement:  Unable to parse time {0}", stringTime);
                }
              }
            }
            user = reader.GetAttribute(USER);
            duration = reader.GetAttribute(DURATION);
            number = reader.GetAttribute(NUMBER);
            line = reader.GetAttribute(LINE);
            audio = reader.GetAttribute(AUDIO);

            direction = reader.GetAttribute(DIRECTION);

            // An entry whose time couldn't be read is logged and left out of the log.
            if (start > DateTime.MinValue)
            {
              entry = new LogEntry();
              entry.Date = start;
              if (user == null)
              {
                entry.User = string.Empty;
              }
              else
              {
                entry.User = user;
              }
              if (pushedname != null)
              {
                entry.Name = pushedname;
              }
              if (number != null)
              {
                entry.Number = number;
              }
              if (line != null)
              {
                entry.Line = line;
              }
              if (audio != null)
              {
                entry.AudioFile = audio;
              }
              if (duration != null)
              {
                try
                {
                  // A duration that isn't an integer leaves the entry's default value.
                  entry.Duration = Int32.Parse(duration);
                }
                catch
                {
                }
              }
              if (direction != null)
              {
                try
                {
                  // Any value other than exactly Outbound, Inbound included, makes the entry
                  // inbound.
                  entry.Outbound = direction.Equals(OUTBOUND);
                }
                catch
                {
                }
              }
              // Goes through putEntry so the provider isn't called back while reading its own
              // file.
              curLog.putEntry(entry);
              curEntry = entry;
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
          status = false;
        }
        return status;
      }

      public void endElement(string name)
      {
        if (name.Equals(LOG_ENTRY_TAG))
        {
          curEntry = null;
        }
      }

      public void characters(string text)
      {
        // Only text met between an Entry start and its end tag is kept, trimmed; blank text is
        // ignored and a later CDATA section replaces an earlier one.
        if (curEntry != null)
        {
          String str = text.Trim();
          if (str.Length > 0)
          {
            curEntry.Notes = str;
          }
        }
      }
    }

    public LogProviderXml()
    {
    }

    /// <summary>
    /// Creates an empty log bound to this provider; nothing is written until entries are added or
    /// the log is saved.
    /// </summary>
    public override CallLog    newCallLog(string moniker)
    {
      return new CallLog(this, moniker);
    }

    public override CallLog    load(string url)
    {
      CallLog log = new CallLog(this, url);
      System.IO.TextReader stream = null;
      XmlTextReader reader = null;
      int i = 0;
      _corrupt = false;
      bool status = false;
      try
      {
        System.IO.FileInfo file = new System.IO.FileInfo(url);
        if (File.Exists(file.FullName))
        {
          // The whole file is read as UTF-8 so the second pass can reparse a repaired copy without
          // touching the disk; a missing file yields an empty log and no write.
          string data = System.IO.File.ReadAllText(url, System.Text.Encoding.UTF8);
          while (!status && i < MAX_ATTEMPT)
          {
            // Only the retry runs Prescan, which escapes stray ampersands that make the reader
            // throw.
            if (i > 0)
            {
              data = Prescan(data);
            }
            try
            {
              stream = new StringReader(data);
              reader = new XmlTextReader(stream);
              // With no resolver, external entities and DTDs aren't fetched.
              reader.XmlResolver = null;
              LogUtil.Log("LogProvider.load Parsing " + url);
              LogHandler handler = new LogHandler(this, log);
              long startTime = DateTime.Now.Ticks / 10000;
              _corrupt = false;
              while (reader.Read()) 
              {
                if (reader.NodeType == XmlNodeType.Element)
                {
                  if (!handler.startElement(reader))
                  {
                    _corrupt = true;
                  }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                  handler.endElement(reader.Name);
                }
                else if (reader.NodeType == XmlNodeType.CDATA)
                {
                  // ReadString returns the CDATA text joined with any text or CDATA that directly
                  // follows it.
                  handler.characters(reader.ReadString());
                }
              }
              reader.Close();
              stream.Close();
              // A pass counts as good only if no element handler failed.
              status = !_corrupt;

              long endTime = DateTime.Now.Ticks / 10000;
              LogUtil.Log("CallLog Parse Time = " + (endTime - startTime));
            }
            catch (Exception e)
            {
              LogUtil.Log("Call Log Parse Exception: " + e.Message);
              LogUtil.Log(e.StackTrace);
              if (reader != null)
              {
                reader.Close();
                reader = null;
              }
              if (stream != null)
              {
                stream.Close();
                stream = null;
              }
              _corrupt = true;
            }
            if (_corrupt) 
            {
              // Each failed pass uses up an attempt; before the retry the log is replaced so
              // entries from the failed pass aren't kept twice, while after the last attempt the
              // partly filled log is kept.
              i++;
              if (i < MAX_ATTEMPT)
              {
                LogUtil.Log("LogProvider.Load Reset call log");
                //  Start with a fresh call log instance.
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

      //  if the log file has been corrupted overwrite it with whatever we have parsed as good
      if (_corrupt || i > 0)
      {
        // Also reached when the retry succeeded (i is 1), so the repaired content replaces the
        // damaged file.
        LogUtil.Log("Overwrite corrupt call log {0}", url);
        save(log, url);
      }
      return log;
    }

    public override void  save(CallLog log, string url)
    {
      try
      {
        // The old file is deleted first, so an empty log leaves no file at all.
        System.IO.FileInfo file = new System.IO.FileInfo(url);
        if (File.Exists(file.FullName))
        {
          //  delete it because a reload is a complete replace of all properties.
          File.Delete(file.FullName);
        }
        if (log.LogEntries.Count > 0)
        {
          // Indented UTF-8 output; optional attributes are left out when empty.
          XmlTextWriter w = new XmlTextWriter(file.FullName, Encoding.UTF8);
          w.Formatting = Formatting.Indented;
          w.WriteStartDocument();                 //  <?xml version="1.0" encoding="UTF-8"?>
          w.WriteStartElement(LOG_TAG);           //  <CallLog>

          List<LogEntry> entries = log.LogEntries;
          if (entries.Count == 0)
          {
            return;
          }

          for (int i = 0; i < entries.Count; i++)
          {
            LogEntry entry = (LogEntry) entries[i];
            w.WriteStartElement(LOG_ENTRY_TAG);   //  <Entry>
            if (entry.Outbound)
            {
              w.WriteAttributeString(DIRECTION, OUTBOUND);   // Direction="Outbound">
            }
            else
            {
              w.WriteAttributeString(DIRECTION, INBOUND);   // Direction="Inbound">
            }
            // Only DateTime is written, never TimeStamp.
            w.WriteAttributeString(DATETIME, entry.Date.ToString());  // DateTime="dt"
            if (!string.IsNullOrEmpty(entry.User))
            {
              w.WriteAttributeString(USER, entry.User);     // User="someone" 
            }
            if (!string.IsNullOrEmpty(entry.Name))
            {
              w.WriteAttributeString(NAME, entry.Name.Trim());        //  Name="name"
            }
            if (!string.IsNullOrEmpty(entry.Number))
            {
              // Strips trailing NUL characters and stores the trimmed number back on the entry,
              // e.g. "555\0\0" becomes "555"; a number made only of NULs becomes empty, but the
              // attribute is still written.
              while (entry.Number.Length > 0 && entry.Number[entry.Number.Length - 1] == 0)
              {
                if (entry.Number.Length > 1)
                {
                  entry.Number = entry.Number.Substring(0, entry.Number.Length-1);
                }
                else
                {
                  entry.Number = string.Empty;
                }
              }
              w.WriteAttributeString(NUMBER, entry.Number);   // Number="number" 
            }
            // Duration is always written, even when zero.
            w.WriteAttributeString(DURATION, Convert.ToString(entry.Duration));
            if (!string.IsNullOrEmpty(entry.Line))
            {
              w.WriteAttributeString(LINE, entry.Line);       // Line="Main"
            }
            if (!string.IsNullOrEmpty(entry.AudioFile))
            {
              w.WriteAttributeString(AUDIO, entry.AudioFile);
            }
            if (!string.IsNullOrEmpty(entry.Notes))
            {
              WriteNotes(w, entry.Notes);
            }
            w.WriteEndElement();          //  </Entry>
          }
          w.WriteEndElement();          //  </CallLog>
          w.WriteEndDocument();
          w.Flush();
          w.Close();
        }
      }
      catch (System.Exception e)
      {
        LogUtil.Log("LogProvider.Save Error: {0}", e.Message);
        LogUtil.Log(e.StackTrace);
      }
    }

    public override void  addEntry(CallLog log, LogEntry entry)
    {
      try
      {
        //  Opening an XmlTextWriter for appending doesn't do what we want, it writes junk after the
        //  close tag. Instead we save this entry as a string and insert it backwards from the call
        //  log end tag.
        System.IO.FileInfo file = new System.IO.FileInfo(log.Moniker);
        if (File.Exists(file.FullName))
        {
          // Opened for read and write without truncation so the end tag can be overwritten in
          // place.
          FileStream f = new FileStream(log.Moniker, FileMode.Open);
          //  step back over the end tag
          int l = LOG_TAG.Length+6;
          // 13 bytes back covers "</CallLog>" (10 bytes) plus a trailing line break, so the scan
          // starts before the closing '<'.
          long p = f.Length - l;
          long i;
          char c;
          //  Find the '<' that starts the end tag
          f.Seek(p, SeekOrigin.Begin);
          // Reads forward to the '<' of the end tag; if none is found, i stops at the file length
          // and the entry goes at the very end.
          for (i = p, c = (Char) f.ReadByte(); c != '<' && i < f.Length; i++, c = (Char) f.ReadByte())
          {
          }
          f.Seek(i, SeekOrigin.Begin);

          string xmlEntry = entryToXml(entry);

          // Writing from that point replaces the old end tag with the entry and a fresh end tag;
          // the new text is longer than the at most 13 bytes it overwrites, so nothing of the old
          // tail survives.
          StreamWriter writer = new StreamWriter(f);
          writer.Write("  ");
          writer.Write(xmlEntry);
          writer.Write("\r\n</");
          writer.Write(LOG_TAG);
          writer.Write(">\r\n");
          writer.Close();
          f.Close();
        }
        else
        {
          // With no file yet, a full save writes the log, which already holds the new entry
          // because CallLog lists it before calling here.
          save(log, log.Moniker);
        }
      }
      catch (Exception e)
      {
        LogUtil.Log("LogProviderXml.Save Error: {0}", e.Message);

        LogUtil.Log(e.StackTrace);
      }
    }

    public override void    removeEntry(CallLog log, LogEntry entry)
    {
    }

    public override void    updateEntry(CallLog log, LogEntry entry)
    {
    }

    internal string Prescan(string text)
    {
      string buf = text;
      bool status = false;
      try
      {
        //  pre-filter the file
        int amp = text.IndexOf('&');
        if (amp > 0)
        {
          //  Avoid buffer copies just duplicate the buffer only when we find text to change.
          StringBuilder work = new StringBuilder(text.Length);
          int semi;
          int quote;
          int lastPos = 0;
          //  Find the first possible replacement priori to parsing
          for ( ; amp > 0; amp = text.IndexOf('&', amp))
          {
            // amp now points just past the '&'. The '&' counts as bare when a '"' follows with no
            // ';' before it, as in Name="Party&", which becomes Name="Party&amp;"; an entity such
            // as &lt; has its ';' first and is left alone.
            amp++;
            //  Check for a trailing semi colon. If there is one we don't need to do the replacement.
            semi = text.IndexOf(';', amp);
            quote = text.IndexOf('"', amp);
            //  Always check for 
            //      & followed by " as in Party&"
            if (quote > 0)
            {
              //  Make sure a ";" belongs to this particular '&' character and not
              //  some later tag or value.
              if (semi < 0 || semi > quote)
              {
                // Copies everything up to and including this '&', then adds amp; so the pair reads
                // &amp;.
                work.Append(text.Substring(lastPos, amp - lastPos));
                status = true;
                work.Append("amp;");
                lastPos = amp;
              }
            }
          }
          // When nothing needed escaping, or scanning threw, the original string is returned
          // unchanged.
          if (status) 
          {
            work.Append(text.Substring(lastPos));
            buf = work.ToString();
          }
        }
      }
      catch (Exception e)
      {
        LogUtil.Log("LogProvider.Prescan error: {0}", e.Message);
      }
      return buf;
    }

    protected internal virtual string    entryToXml(LogEntry entry)
    {
      try
      {
        // Writes the same attributes and notes as save, but leaves NULs in the number; any
        // exception yields an empty string, so addEntry then writes only a new end tag.
        System.IO.StringWriter stream = new System.IO.StringWriter();
        XmlTextWriter writer = new XmlTextWriter(stream);
        writer.WriteStartElement(LOG_ENTRY_TAG);              //  <Entry
        if (entry.Outbound)
        {
          writer.WriteAttributeString(DIRECTION, OUTBOUND);   // Direction="Outbound"
        }
        else
        {
          writer.WriteAttributeString(DIRECTION, INBOUND);   // Direction="Inbound"
        }
        writer.WriteAttributeString(DATETIME, entry.Date.ToString());
        if (!string.IsNullOrEmpty(entry.User))
        {
          writer.WriteAttributeString(USER, entry.User);    // User="someone"
        }
        if (!string.IsNullOrEmpty(entry.Name))
        {
          writer.WriteAttributeString(NAME, entry.Name.Trim());      // Name="name"
        }
        if (!string.IsNullOrEmpty(entry.Number))
        {
          writer.WriteAttributeString(NUMBER, entry.Number);  // Number="number"
        }
        writer.WriteAttributeString(DURATION, entry.Duration.ToString());
        if (!string.IsNullOrEmpty(entry.Line))
        {
          writer.WriteAttributeString(LINE, entry.Line);      // Line="Main"
        }
        if (!string.IsNullOrEmpty(entry.AudioFile))
        {
          writer.WriteAttributeString(AUDIO, entry.AudioFile);      // AudioFile="filename.mp3"
        }
        if (!string.IsNullOrEmpty(entry.Notes))
        {
          WriteNotes(writer, entry.Notes);
        }
        writer.WriteEndElement(); //  End of Entry
        return stream.ToString();
      }
      catch (Exception e)
      {
        Console.WriteLine(e.StackTrace);
        return "";
      }
    }

    /// <summary>
    /// Writes notes as CDATA; a "]]>" inside them is split over two adjacent sections, which load
    /// joins again.
    /// </summary>
    private static void WriteNotes(XmlTextWriter writer, string notes)
    {
      // e.g. notes a]]>b are written as <![CDATA[a]]]]><![CDATA[>b]]>, two sections holding a]]
      // and >b.
      writer.WriteRaw(CDATA_START + notes.Replace(CDATA_END, "]]" + CDATA_END + CDATA_START + ">") + CDATA_END);
    }
  }
}
