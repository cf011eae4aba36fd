/*
 * Holds one displayable message of any kind (text, quick, data, monitor, report, scene, film
 * strip, external file, media stream or transition) and converts it to and from XML, and into a
 * tabular DataMessage, a TextMessage or HTML. Serialize and Deserialize are the hub: the message
 * type decides which attributes and child elements are written and read. Copying one
 * DisplayMessage into another writes this message to an XML string and reads that string into the
 * target. Data-type messages pair a field list and row keys with a DataTable set through
 * ReferenceTable; CopyTo(DataMessage) and ToHTML walk that table, pick the rows the keys select,
 * format seconds and percentages, and color cells by field thresholds. Film strips hold their
 * scenes as references, which Deserialize resolves against a shared message pool.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using FontDescriptor;

namespace Vision.Data {
  /// <summary>
  /// Its XML form is one DisplayMessage element whose attributes and children vary with m_type.
  /// </summary>
  [Serializable]
  public class DisplayMessage : IMessage {

    /// <summary>
    /// TEXT_TYPE is also the element and attribute name for the message text, and TRANSITION_TYPE
    /// is the attribute that holds the transition mode as an integer.
    /// </summary>
    public const string TEXT_TYPE = "Text";
    public const string DATA_TYPE = "Data";
    public const string QUICK_TYPE = "Quick";
    public const string REPORT_TYPE = "Report";
    public const string FILM_STRIP_TYPE = "FilmStrip";
    public const string MONITOR_TYPE = "Monitor";
    public const string EXTERNAL_FILE_TYPE = "ExternalFile";
    public const string MEDIA_STREAM_TYPE = "MediaStream";
    public const string TRANSITION_TYPE = "Transition";

    /// <summary>
    /// Element name for each serialized message, including the scene references written inside a
    /// film strip's Scenes element.
    /// </summary>
    public const string XML_TAG = "DisplayMessage";
    /// <summary>
    /// Selects which attributes and children Serialize and Deserialize handle, and gates the
    /// DataRegions and Scenes setters.
    /// </summary>
    protected MessageTypes m_type;
    /// <summary>
    /// Plain message text, kept apart from the segments; written as a CDATA child for Text and
    /// Quick messages.
    /// </summary>
    protected string m_text;
    protected string m_name;
    protected DateTime m_modTime;
    /// <summary>
    /// Filled only from a Duration attribute in Deserialize; Serialize never writes it, so an XML
    /// copy keeps the target's own value.
    /// </summary>
    protected int m_dur;
    protected bool m_beep;
    protected bool m_fullSize;
    protected string m_effect;
    /// <summary>
    /// Identity written as UniqueID and used to match scene references against the message pool;
    /// each instance starts with a new GUID string.
    /// </summary>
    protected string m_guid;
    /// <summary>
    /// Formatted text segments; they supply the HTML for non-data messages and for
    /// CopyTo(TextMessage).
    /// </summary>
    protected SegmentList m_data;
    protected MsgFieldList m_fieldList;
    protected MsgSchedule m_sched;
    protected string m_tableName;
    protected string m_tableClass;
    /// <summary>
    /// Row selectors for data messages: each key's ID or Name is matched against table rows in
    /// CopyTo(DataMessage) and ToHTML.
    /// </summary>
    protected KeyList m_rowKeys;
    /// <summary>
    /// Backs both AlertTone and Beep; the value None means silent.
    /// </summary>
    protected string m_tone;
    /// <summary>
    /// Live table that the data conversions read. It is not written to XML, and CopyTo(DataMessage)
    /// locks on it while reading.
    /// </summary>
    protected DataTable m_tableRef;
    protected bool m_autoStart;
    /// <summary>
    /// Request parameters, written as Parameter elements for data, monitor and report messages.
    /// </summary>
    protected NameValueCollection m_params;
    protected bool m_hasTitle;
    protected bool m_hasTicker;
    protected bool m_slideShow;
    protected string m_template;
    protected RegionList m_dataRegions;
    protected DataViewModes m_viewMode;
    protected TransitionModes m_transition;
    /// <summary>
    /// Imported file used by ExternalFile messages and by film strips in slide-show mode.
    /// </summary>
    protected ImportFile m_externalFile;
    /// <summary>
    /// Scenes of a film strip, held as message references.
    /// </summary>
    protected MessageList m_scenes;
    protected bool m_displayBlock;
    protected FontDescriptor.FontDescriptor m_fontDescriptor;
    protected string m_style;
    protected string m_options;

    /// <summary>
    /// Starts as a Text message with a fresh GUID, a silent tone, table view, no transition, a
    /// schedule that never expires and empty collections, so the collection getters return non-null
    /// lists until a setter replaces them.
    /// </summary>
    public DisplayMessage() {
      m_type = MessageTypes.Text;
      m_text = null;
      m_dur = 0;
      m_beep = false;
      m_tone = "None";
      m_fullSize = false;
      m_effect = null;
      m_modTime = DateTime.Now;
      m_data = new SegmentList();
      m_tableName = null;
      m_tableClass = null;
      m_tableRef = null;
      m_autoStart = false;
      m_rowKeys = new KeyList();
      m_fieldList = new MsgFieldList();
      m_guid = Guid.NewGuid().ToString();
      m_sched = new MsgSchedule();
      m_sched.NeverExpires = true;
      m_viewMode = DataViewModes.TableView;
      m_transition = TransitionModes.None;
      m_hasTitle = false;
      m_hasTicker = false;
      m_slideShow = false;
      m_externalFile = null;
      m_template = String.Empty;
      m_dataRegions = new RegionList();
      m_scenes = new MessageList();
      m_params = new NameValueCollection();
      m_displayBlock = false;
      m_fontDescriptor = new FontDescriptor.FontDescriptor();
      Style = null;
      m_options = null;
    }

    /// <summary>
    /// Builds a Data message bound by name to the table. Every extended property of the table
    /// becomes a parameter, and fields are generated from the columns only when the table carries a
    /// FixedColumns property.
    /// </summary>
    public DisplayMessage(DataTable table) : this() {
      m_type = MessageTypes.Data;
      m_tableName = table.TableName;
      // A table outside a DataSet leaves TableClass null.
      if(table.DataSet != null) {
        m_tableClass = table.DataSet.DataSetName;
      }

      // Values are stored through ToString, so non-string properties end up as their text form.
      foreach(string key in table.ExtendedProperties.Keys) {
        Parameters.Add(key, table.ExtendedProperties[key].ToString());
      }

      // Columns marked Hidden get no field, so they drop out of the headers and rows built later.
      if(table.ExtendedProperties["FixedColumns"] != null) {
        foreach(DataColumn col in table.Columns) {
          if(col.ExtendedProperties["Hidden"] == null) {
            MsgField field = new MsgField(col);
            m_fieldList.Add(field);
          }
        }
      }
    }

    public FontDescriptor.FontDescriptor Font_Descriptor {
      get { return m_fontDescriptor; }
      set { m_fontDescriptor = value; }
    }

    public string Text {
      get { return m_text; }
      set { m_text = value; }
    }

    public MessageTypes MessageType {
      get { return m_type; }
      set { m_type = value; }
    }

    public int Duration {
      get { return m_dur; }
      set { m_dur = value; }
    }

    public bool Beep {
      // Beep is derived from the tone: any tone other than None counts as a beep. Setting Beep to
      // true replaces whatever tone was set with Single.
      get { return !m_tone.Equals("None"); }
      set {
        if(value)
          m_tone = "Single";
        else
          m_tone = "None";
      }
    }

    public string AlertTone {
      get { return m_tone; }
      set { m_tone = value; }
    }

    public bool FullSize {
      get { return m_fullSize; }
      set { m_fullSize = value; }
    }

    public string SpecialEffect {
      get { return m_effect; }
      set { m_effect = value; }
    }

    public SegmentList Segments {
      get { return m_data; }
      set { m_data = value; }
    }

    /// <summary>
    /// Exposes the field list's underlying ArrayList, which the XML copy clears before reading.
    /// </summary>
    public ArrayList Fields {
      get { return m_fieldList.List; }
      set { m_fieldList.List = value; }
    }

    public MsgFieldList FieldList {
      get { return m_fieldList; }
      set { m_fieldList = value; }
    }

    public string TableName {
      get { return m_tableName; }
      set { m_tableName = value; }
    }

    /// <summary>
    /// Not carried by XML; both Clone overloads give the copy the same table instance.
    /// </summary>
    public DataTable ReferenceTable {
      get { return m_tableRef; }
      set { m_tableRef = value; }
    }

    public string TableClass {
      get { return m_tableClass; }
      set { m_tableClass = value; }
    }

    public MsgSchedule Schedule {
      get { return m_sched; }
      set { m_sched = value; }
    }

    public bool AutoStart {
      get { return m_autoStart; }
      set { m_autoStart = value; }
    }

    public virtual DataViewModes View {
      get { return m_viewMode; }
      set { m_viewMode = value; }
    }

    public virtual TransitionModes TransitionEffect {
      get { return m_transition; }
      set { m_transition = value; }
    }

    public virtual ImportFile ExternalFile {
      get { return m_externalFile; }
      set { m_externalFile = value; }
    }

    public virtual bool HasTitle {
      get { return m_hasTitle; }
      set { m_hasTitle = value; }
    }

    public virtual bool HasTicker {
      get { return m_hasTicker; }
      set { m_hasTicker = value; }
    }

    public virtual bool IsDisplayBlock {
      get { return m_displayBlock; }
      set { m_displayBlock = value; }
    }

    public virtual bool IsSlideShow {
      get { return m_slideShow; }
      set { m_slideShow = value; }
    }

    public virtual string TemplateName {
      get { return m_template; }
      set { m_template = value; }
    }

    public virtual RegionList DataRegions { // Scene only
      get { return m_dataRegions; }
      // Assignments are ignored unless the message is already a Scene, so set MessageType before
      // this.
      set {
        if(m_type == MessageTypes.Scene)
          m_dataRegions = value;
      }
    }

    public virtual MessageList Scenes {  // FilmStrip only
      get { return m_scenes; }
      // Assignments are ignored unless the message is already a FilmStrip, so set MessageType
      // before this.
      set {
        if(m_type == MessageTypes.FilmStrip)
          m_scenes = value;
      }
    }

    public NameValueCollection Parameters {
      get { return m_params; }
      set { m_params = value; }
    }

    public KeyList RowKeys {
      get { return m_rowKeys; }
      set { m_rowKeys = value; }
    }

    public string Style {
      get { return m_style; }
      set { m_style = value; }
    }

    public string DisplayOptions {
      get { return m_options; }
      set { m_options = value; }
    }

    public void AddRowKey(RowKey key) {
      m_rowKeys.Add(key);
    }

    public int RowCount() {
      // Counts row keys, not table rows.
      return m_rowKeys.Count;
    }

    public RowKey GetRowKey(int idx) {
      // Out-of-range indexes, negatives included, return null rather than throwing.
      if(idx >= 0 && idx < m_rowKeys.Count) {
        return m_rowKeys[idx];
      }
      return null;
    }

    public MsgField GetField(DataColumn col) {
      // Looks the column up by name first and falls back to its caption, so a field saved under a
      // column's display caption still matches.
      MsgField field = m_fieldList.Find(col.ColumnName);
      if(field == null && !String.IsNullOrEmpty(col.Caption)) {
        field = m_fieldList.Find(col.Caption);
      }
      return field;
    }

    public MsgField GetField(string name) {
      return m_fieldList.Find(name);
    }

    public MsgField GetField(int idx) {
      return m_fieldList[idx];
    }

    public int FieldCount {
      get { return m_fieldList.Count; }
    }

    public void AddField(MsgField field) {
      m_fieldList.Add(field);
    }

    public void RemoveField(string name) {
      // Removing a name that isn't in the list does nothing.
      MsgField field = m_fieldList.Find(name);
      if(field != null) {
        m_fieldList.Remove(field);
      }
    }

    public void RemoveField(DataColumn col) {
      // Uses the same name-then-caption lookup as GetField(DataColumn).
      MsgField field = GetField(col);
      if(field != null) {
        m_fieldList.Remove(field);
      }
    }

    /// <summary>
    /// Writes a Fields element with one Field per entry, or nothing when the list is empty.
    /// </summary>
    protected void SerializeFields(XmlWriter writer) {
      if(m_fieldList.Count > 0) {
        ICollection fields = m_fieldList;
        writer.WriteStartElement("Fields");
        foreach(MsgField field in fields) {
          writer.WriteStartElement("Field");
          writer.WriteAttributeString("Moniker", field.Moniker);
          writer.WriteAttributeString("ColumnName", field.ColumnName);
          writer.WriteAttributeString("HeaderColor", field.HeaderColor);
          if(field.IsShared)
            writer.WriteAttributeString("Shared", bool.TrueString);
          if(field.EntityType != null && field.EntityType.Length > 0) {
            writer.WriteAttributeString("EntityType", field.EntityType);
          }

          // Without ThresholdOnColumn a field writes at most one threshold: DataThreshold if set,
          // otherwise the first in its list. With it, the attribute is written and every listed
          // threshold follows. DeserializeFields reverses this split.
          if(field.ThresholdOnColumn == null) {
            if(field.DataThreshold != null) {
              field.DataThreshold.Serialize(writer);
            } else if(field.ThresholdCount > 0) {
              Threshold thresh = field.GetThreshold(0);
              thresh.Serialize(writer);
            }
          } else {
            writer.WriteAttributeString("ThresholdOnColumn", field.ThresholdOnColumn);
            for(int i = 0; i < field.ThresholdCount; i++) {
              Threshold thresh = field.GetThreshold(i);
              thresh.Serialize(writer);
            }
          }
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Reads the children of the current Fields element until its end tag, or until the reader
    /// climbs above the starting depth. Each Field that has both Moniker and ColumnName is added.
    /// </summary>
    protected void DeserializeFields(XmlReader reader) {
      string elemName = reader.Name;
      string tmpStr;
      string colName;
      string entityType;
      string headerColor;
      string columnID;
      int parentDepth = reader.Depth;
      // Placeholder target, so a Threshold element that comes before any valid Field still has a
      // field to attach to. Threshold elements attach to the field most recently created in this
      // loop.
      MsgField field = new MsgField();
      while(reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(elemName)) {
        if(!reader.Read()) {
          return;
        }
        if(reader.Depth < parentDepth) {
          // Back up on the tree, bail out here
          return;
        }
        if(reader.NodeType == XmlNodeType.Element) {
          if(reader.Name.Equals("Field")) {
            string moniker = reader.GetAttribute("Moniker");
            colName = reader.GetAttribute("ColumnName");
            headerColor = reader.GetAttribute("HeaderColor");
            entityType = reader.GetAttribute("EntityType");
            columnID = reader.GetAttribute("ThresholdOnColumn");
            // A Field missing either attribute is not added, and any Threshold after it lands on
            // the previous field.
            if(moniker != null && colName != null) {
              field = new MsgField(moniker, colName, headerColor);
              if(entityType != null) {
                field.EntityType = entityType;
              }
              if(columnID != null) {
                field.ThresholdOnColumn = columnID;
              }

              // The field is added before Shared is parsed; the list holds the same object, so the
              // flag set afterwards still applies.
              AddField(field);

              tmpStr = reader.GetAttribute("Shared");
              // bool.Parse accepts only True or False, in any case, and throws on anything else;
              // that exception reaches the caller.
              if(tmpStr != null)
                field.IsShared = bool.Parse(tmpStr);
            } // For Moniker and Column Name
          } else if(reader.Name.Equals("Threshold")) {
            // Mirrors SerializeFields: a plain field reuses or creates its single DataThreshold,
            // while a column-bound field appends each Threshold to its list.
            if(field.ThresholdOnColumn == null) {
              if(field.DataThreshold == null)
                field.DataThreshold = new Threshold();
              field.DataThreshold.Deserialize(reader);
            } else {
              Threshold threshold = new Threshold();
              threshold.Deserialize(reader);
              field.AddThreshold(threshold);
            }
          } // Children
        } // Element Check
      } // Loop
    }

    /// <summary>
    /// Merges RowKey elements into the existing key list. A key whose ID already exists is updated
    /// in place; otherwise a new key is appended, so repeated IDs never produce duplicates.
    /// </summary>
    public void DeserializeKeys(XmlReader reader) {
      string elemName = reader.Name;
      int nstart = reader.Depth;
      bool isContinue = true;
      while(isContinue && reader.Read()) {
        if(reader.NodeType == XmlNodeType.Element) {
          if(reader.Name.Equals("RowKey")) {
            string id = reader.GetAttribute("Key");
            if(id != null) {
              string moniker, name;
              RowKey key = null;

              for(int i = 0; i < m_rowKeys.Count; i++) {
                if(m_rowKeys[i].ID.Equals(id)) {
                  key = m_rowKeys[i];
                  break;
                }
              }

              if(key == null) {
                key = new RowKey();
                key.ID = id;
                m_rowKeys.Add(key);
              }

              name = reader.GetAttribute("Name");
              moniker = reader.GetAttribute("Moniker");

              // Name and Moniker are overwritten even when the attributes are absent, which sets
              // them to null.
              key.Name = name;
              key.Moniker = moniker;
            }
          }
        } else if(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(elemName)) {
          // Stops at the closing tag of the element the reader started on, or, in the next branch,
          // once the reader is shallower than where it started.
          isContinue = false;
        } else if(nstart > reader.Depth) {
          isContinue = false;
        }
      }
    }

    /// <summary>
    /// The XML copy gets a new GUID, which is then replaced by this message's own, so the clone
    /// shares identity and table instance with the original.
    /// </summary>
    public DisplayMessage Clone(VisionData visData) {
      DisplayMessage copy = new DisplayMessage();
      CopyTo(copy, visData);
      copy.UniqueID = m_guid;
      copy.ReferenceTable = m_tableRef;
      return copy;
    }
    /// <summary>
    /// Also shares the font descriptor object and copies Text directly, because the XML round trip
    /// restores text only for Text-type messages.
    /// </summary>
    public DisplayMessage Clone() {
      DisplayMessage copy = new DisplayMessage();
      CopyTo(copy);
      copy.UniqueID = m_guid;
      copy.ReferenceTable = m_tableRef;
      copy.Font_Descriptor = m_fontDescriptor;
      copy.Text = m_text;
      return copy;
    }

    /// <summary>
    /// Writes this message to an XML string and reads it into the target with the given owner,
    /// whose message pool resolves film-strip scene references. Only what Serialize writes crosses
    /// over; members it skips keep the target's values.
    /// </summary>
    public void CopyTo(DisplayMessage copy, VisionData visData) {
      StringWriter sw = new StringWriter();
      XmlTextWriter writer = new XmlTextWriter(sw);
      Serialize(writer);
      writer.Flush();
      // Closing the writer flushes the element into the StringWriter before its text is taken.
      writer.Close();
      sw.Flush();
      sw.Close();

      copy.Fields.Clear();  // We want to copy overwritten fields as well, - no duplication
      copy.RowKeys.Clear();  // We want to copy overwritten fields as well, - no duplication
      string str = sw.ToString();
      StringReader reader = new StringReader(str);
      XmlTextReader xmlReader = new XmlTextReader(reader);
      copy.Deserialize(xmlReader, visData);
      xmlReader.Close();

      copy.UniqueID = System.Guid.NewGuid().ToString();    // Copy should have new guid
    }
    /// <summary>
    /// Same XML copy with no owner, so film-strip scenes come back as placeholders holding only ID,
    /// name and type.
    /// </summary>
    public void CopyTo(DisplayMessage copy) {
      StringWriter sw = new StringWriter();
      XmlTextWriter writer = new XmlTextWriter(sw);
      Serialize(writer);
      writer.Flush();
      writer.Close();
      sw.Flush();
      sw.Close();

      copy.Fields.Clear();  // We want to copy overwritten fields as well, - no duplication
      copy.RowKeys.Clear();  // We want to copy overwritten fields as well, - no duplication
      string str = sw.ToString();
      StringReader reader = new StringReader(str);
      XmlTextReader xmlReader = new XmlTextReader(reader);
      copy.Deserialize(xmlReader);
      xmlReader.Close();
      copy.UniqueID = System.Guid.NewGuid().ToString();    // Copy should have new guid
    }

    /// <summary>
    /// Fills a TextMessage with identity, schedule start, tone, a duration in seconds and the
    /// segments rendered as HTML; m_text is not used.
    /// </summary>
    public void CopyTo(TextMessage msg) {
      msg.UniqueID = this.UniqueID;
      msg.Name = this.Name;
      msg.Modified = this.Modified;
      msg.StartTime = m_sched.StartTime;
      msg.Tone = m_tone;
      // A schedule that never expires maps to duration 0. Otherwise the interval unit is converted
      // to seconds: 2 Minutes gives 120, and 1 Days gives 86400. An unrecognized unit leaves
      // msg.Duration as it was.
      if(m_sched.NeverExpires) {
        msg.Duration = 0;
      } else {
        if(m_sched.DisplayInterval.Equals("Seconds")) {
          msg.Duration = m_sched.Duration;
        } else if(m_sched.DisplayInterval.Equals("Minutes")) {
          msg.Duration = m_sched.Duration * 60;
        } else if(m_sched.DisplayInterval.Equals("Hours")) {
          msg.Duration = m_sched.Duration * 3600;
        } else if(m_sched.DisplayInterval.Equals("Days")) {
          msg.Duration = m_sched.Duration * 3600 * 24;
        }
      }
      msg.Text = m_data.ToHTML();
    }

    /// <summary>
    /// The defaults are no default color (Lime unless a threshold overrides it), a placeholder row
    /// when nothing matches, and formatted values.
    /// </summary>
    public void CopyTo(DataMessage msg) {
      CopyTo(msg, String.Empty, false, true);
    }

    public void CopyTo(DataMessage msg, string defColor) {
      CopyTo(msg, defColor, false, true);
    }

    public void CopyTo(DataMessage msg, string defColor, bool allowZeroRows) {
      CopyTo(msg, defColor, allowZeroRows, true);
    }

    /// <summary>
    /// Populates a DataMessage object from this DisplayMessage
    /// </summary>
    /// <param name="msg">The object into which to copy the data</param>
    /// <param name="ALLOW_ZERO_ROWS">If true, 0 row condition creates a message with no rows. 
    /// If false, 1 row is created with empty text in each column.</param>
    /// <param name="format">true to include markup in the data (i.e. % for percentages and m:s for times)</param>
    public void CopyTo(DataMessage msg, string defColor, bool ALLOW_ZERO_ROWS, bool format) {
      // Locks the reference table, or this message when there is no table, so this read is
      // serialized with any other code that locks the same object.
      lock((object) m_tableRef ?? this) {
        // Any exception is logged and swallowed, which can leave msg partly filled.
        try {
          msg.UniqueID = UniqueID;
          msg.Name = Name;
          msg.Modified = Modified;
          if(m_sched != null) {
            msg.DisplayTime = m_sched.HoldTime;
          }
          // msg is cleared first, so results from earlier calls don't accumulate.
          msg.Headers.Clear();
          msg.Rows.Clear();
          bool firstBlock = true;
          bool fixedRows = false;
          bool pivotHeader = false;
          bool isPercent = false;

          // With no fields the method returns before the placeholder-row step, leaving msg with no
          // headers and no rows whatever ALLOW_ZERO_ROWS says.
          if(m_fieldList.Count <= 0) {
            return;
          }
          if(m_tableRef != null) {
            // Pivot layout, used only when formatting, turns table rows into columns. The header
            // row starts with an empty corner cell, each later field becomes a row labelled by its
            // moniker, and the first field's value in each matching table row becomes a column
            // header. For fields Name, Calls and Wait and rows A and B: headers are blank, A, B;
            // then a Calls row holds A's and B's values, and a Wait row likewise.
            if(m_tableRef.ExtendedProperties["Pivot"] != null) {
              if(format) {
                pivotHeader = true;
                MsgHeader hCell = new MsgHeader();
                hCell.Text = string.Empty;
                msg.Headers.Add(hCell);
              }
            }
          }

          ICollection fields = m_fieldList;
          bool isFirstField = true;
          foreach(MsgField field in fields) {
            if(pivotHeader) {
              if(!isFirstField) {
                MsgRow row = new MsgRow();
                MsgCell cell = new MsgCell();
                if(format)
                  cell.Text = field.Moniker;
                else
                  cell.Text = field.ColumnName;

                // A color whose text has a bracketed part keeps only the bracket contents: Color
                // [Red] becomes Red. A '[' in the first position is not stripped, because the
                // check needs it past index 0.
                cell.Color = field.HeaderColor;
                int iStart = cell.Color.IndexOf('[');
                if(iStart > 0) {
                  int iStop = cell.Color.LastIndexOf(']');
                  if(iStop > 0)
                    cell.Color = field.HeaderColor.Substring(iStart + 1, iStop - iStart - 1);
                }
                row.Cells.Add(cell);
                msg.Rows.Add(row);
              }
              isFirstField = false;
            } else {
              // Normal layout: one header per field, carrying the field's single threshold
              // (DataThreshold, otherwise its first listed threshold).
              MsgHeader hCell = new MsgHeader();
              if(field.DataThreshold != null) {
                hCell.DataThreshold = field.DataThreshold;
              } else if(field.ThresholdCount > 0) {
                hCell.DataThreshold = field.GetThreshold(0);
              }
              hCell.Color = field.HeaderColor;
              int iStart = hCell.Color.IndexOf('[');
              if(iStart > 0) {
                int iStop = hCell.Color.LastIndexOf(']');
                if(iStop > 0)
                  hCell.Color = field.HeaderColor.Substring(iStart + 1, iStop - iStart - 1);
              }
              if(format)
                hCell.Text = field.Moniker;
              else
                hCell.Text = field.ColumnName;
              msg.Headers.Add(hCell);
            }
          }

          // FixedRows on the table means every table row is shown; otherwise rows appear only when
          // row keys are set and a table is bound.
          if(m_tableRef != null) {
            object fixedProp;
            fixedProp = m_tableRef.ExtendedProperties["FixedRows"];
            if(fixedProp != null) {
              fixedRows = true;
            }
          }

          if(fixedRows || (m_rowKeys.Count > 0 && m_tableRef != null)) {
            string key;
            string altKey;
            int idIndex = -1; // zero based

            // Finds the column named ID, ignoring case, whose value is matched against row key
            // IDs; -1 means there is none and leaves the id empty.
            foreach(DataColumn col in m_tableRef.Columns) {
              if(string.Compare(col.ColumnName, "ID", true) == 0) {
                idIndex = m_tableRef.Columns.IndexOf(col);
                break;
              }
            }

            // Rows are emitted in table order, not in row key order.
            for(int rowIndex = 0; rowIndex < m_tableRef.Rows.Count; rowIndex++) {
              DataRow row = m_tableRef.Rows[rowIndex];
              // The first column's text serves as the row's name, matched against row key Names.
              key = row[0].ToString();
              string id = String.Empty; // For threshold test
              if(idIndex >= 0) {
                id = row[idIndex].ToString();
              }
              MsgRow msgRow;
              string moniker = null;
              DataRow data = null;
              altKey = key;
              // Every row is taken and labelled by its own first column. A single-row table with a
              // single row key that has a moniker takes that moniker instead.
              if(fixedRows) {
                data = row;
                moniker = altKey;
                if(m_tableRef.Rows.Count == 1 && m_rowKeys.Count == 1 && m_rowKeys[0].Moniker != null) {
                  moniker = m_rowKeys[0].Moniker;
                  altKey = row[0].ToString();
                }
              } else {
                // Keys are tried in order. A key matches on ID against the ID column, or on Name
                // against the first column, both ignoring case. The matching key's moniker and
                // matched value stay in moniker and altKey, and rows that no key matches are
                // skipped.
                for(int i = 0; i < m_rowKeys.Count; i++) {
                  altKey = m_rowKeys[i].ID.ToString();
                  moniker = m_rowKeys[i].Moniker;
                  if(string.Compare(altKey, id, true) == 0) {
                    data = row;
                    break;
                  }
                  altKey = m_rowKeys[i].Name;
                  if(string.Compare(altKey, key, true) == 0) {
                    data = row;
                    break;
                  }
                }
              }
              if(data != null) {
                object objData = null;
                msgRow = null;
                if(!pivotHeader) {
                  msgRow = new MsgRow();
                }
                for(int j = 0; j < m_fieldList.Count; j++) {
                  isPercent = false;
                  // In pivot layout no new row is made; field j (j > 0) appends to the row created
                  // for it in the header pass, which sits at index j - 1.
                  if(pivotHeader && j > 0) {
                    // Already have the 'header' in row 0, get the row corresponding to this column
                    if(j <= msg.Rows.Count) {
                      msgRow = msg.Rows[j - 1];
                    } else {
                      msgRow = new MsgRow();
                      msg.Rows.Add(msgRow);
                      LogUtil.Log("DisplayMessage.CopyTo(): Bad Structure for Pivot");
                    }
                  }
                  // Loop through each column in the row
                  MsgField field = m_fieldList[j];
                  MsgCell cell = new MsgCell();
                  DataColumn col2 = null;
                  objData = null;
                  try {
                    // The column is found by name, else by caption ignoring case; a missing column
                    // leaves objData null, which shows N/A.
                    if(m_tableRef.Columns.Contains(field.ColumnName))
                      col2 = m_tableRef.Columns[field.ColumnName];
                    else {
                      foreach(DataColumn colTest in m_tableRef.Columns) {
                        if(string.Compare(field.ColumnName, colTest.Caption, true) == 0) {
                          col2 = colTest;
                          break;
                        }
                      }
                    }
                    if(col2 != null)
                      objData = data[col2.Ordinal];
                  } catch(Exception e) {
                    LogUtil.Log("Exception reading column " + m_tableName + "." + field.ColumnName + ": " + e.Message);
                    objData = null;
                    col2 = null;
                  }
                  // uint.MaxValue marks that no number has been parsed yet for the threshold test.
                  uint threshData = uint.MaxValue;
                  string txt;
                  if(objData == null) {
                    txt = "N/A";
                  } else {
                    // A DBNull value converts to an empty string, not N/A.
                    txt = Convert.ToString(objData);

                    // In the Name or ID field, or the first field, a value equal to the matched
                    // key is replaced with that key's moniker when the key has one.
                    if(field.ColumnName.Equals("Name") || field.ColumnName.Equals("ID") || j == 0) {
                      if(txt.Equals(altKey) && !String.IsNullOrEmpty(moniker)) {
                        txt = moniker;
                      }
                    }

                    // col2 is non-null here, because objData is only set when a column was found.
                    if(col2.ExtendedProperties["EntityType"] != null) {
                      if(txt.Equals("NaN"))
                        txt = "0";
                      if(col2.ExtendedProperties["EntityType"].Equals("Seconds") && (txt.Length > 0)) {
                        // interpret the value as seconds and reformat the display
                        // If the original value is empty, don't reformat
                        try {
                          // The value is parsed as a double and rounded to whole seconds; a
                          // negative or non-numeric value throws into the catch, which shows 0:00
                          // or 0. The number is kept in threshData so that threshold coloring
                          // compares seconds, not the formatted text.
                          double dtxt = Convert.ToDouble(txt);
                          uint dbl = Convert.ToUInt32(dtxt);
                          threshData = dbl;
                          // TimeSpan text is hh:mm:ss, or d.hh:mm:ss past a day. Under a day with
                          // zero hours the leading 00: is dropped, then one leading zero: 75 gives
                          // 00:01:15, then 01:15, then 1:15. 3725 gives 1:02:05, and 90000 stays
                          // 1.01:00:00.
                          if(format) {
                            TimeSpan ttime = TimeSpan.FromSeconds(dbl);
                            StringBuilder str = new StringBuilder(ttime.ToString());
                            if(str.ToString().IndexOf(".") == -1) {
                              if(ttime.Hours == 0) {
                                str.Remove(0, 3);
                              }
                            }

                            if(str[0] == '0') {
                              str.Remove(0, 1);
                            }
                            txt = str.ToString();
                          } else {
                            if(col2.ExtendedProperties["IgnoreZero"] != null) {
                              // For efficiency table builder includes extended property that 
                              // directs us to blank a 0 value. Used to keep <1 min data out of
                              // graph data.
                              txt = string.Empty;
                            } else {
                              // Unformatted, the rounded seconds are written as an integer, so
                              // 75.6 gives 76.
                              txt = threshData.ToString();
                            }
                          }
                        } catch(Exception e) {
                          LogUtil.Log("DisplayMessage.CopyTo() Time format exception: " + e.Message, false);
                          if(format) {
                            txt = "0:00";
                          } else {
                            txt = "0";
                          }
                        }
                      } else if(col2.ExtendedProperties["EntityType"].Equals("Percent")) {
                        // The % sign is appended only after threshold coloring, so the threshold
                        // parse sees the bare number.
                        if(format && txt.Length > 0) {
                          isPercent = true;
                        }
                      }
                    }
                  } // if objData != null

                  string defaultColor;
                  // The base color is the caller's defColor, else Lime. A threshold with
                  // ApplyDefault and a DefaultColor replaces it even when defColor was given.
                  if(defColor != null && defColor.Length > 0)
                    defaultColor = defColor;
                  else
                    defaultColor = "Lime";
                  if(field.DataThreshold != null) {
                    if(field.DataThreshold.ApplyDefault && !String.IsNullOrEmpty(field.DataThreshold.DefaultColor)) {
                      defaultColor = field.DataThreshold.DefaultColor;
                    }
                    uint threshDataTest;
                    try {
                      // Unless the seconds path already set threshData, the text is parsed as a
                      // number and rounded; text that won't parse, such as N/A or an empty string,
                      // counts as 0.
                      if(txt.Equals("NaN")) {
                        threshData = 0;
                      } else if(threshData == uint.MaxValue) {
                        double t = Convert.ToDouble(txt);
                        threshData = Convert.ToUInt32(t);
                      }
                    } catch(Exception e) {
                      LogUtil.Log("Threshold parse error for field " + field.ColumnName +
                        " for value " + txt + ": " + e.Message, true);
                      threshData = 0;
                    }

                    // If threshold is a greater than threshold
                    if(field.DataThreshold.TriggerOnGreaterThan) {
                      // Level2 is tested before Level1, so the stronger level wins. With Level1
                      // 60, Level2 120 and both applied, 150 gives Color2, 90 gives Color1, and 30
                      // falls to the default. In this direction DefaultColor is reapplied only
                      // when the caller passed no defColor.
                      if((threshDataTest = threshData) > field.DataThreshold.Level2
                        && field.DataThreshold.Apply2) {
                        defaultColor = field.DataThreshold.Color2;
                      } else if((threshDataTest = threshData) > field.DataThreshold.Level1
                        && field.DataThreshold.Apply1) {
                        defaultColor = field.DataThreshold.Color1;
                      } else if(field.DataThreshold.ApplyDefault && (defColor == null || defColor.Length == 0)) {
                        defaultColor = field.DataThreshold.DefaultColor;
                      }
                    } else { // if the threshold is a less than threshold
                      // Mirror for falling values: below Level2 gives Color2, else below Level1
                      // gives Color1. Here ApplyDefault always forces DefaultColor when neither
                      // level fires.
                      if((threshDataTest = threshData) < field.DataThreshold.Level2
                        && field.DataThreshold.Apply2) {
                        defaultColor = field.DataThreshold.Color2;
                      } else if((threshDataTest = threshData) < field.DataThreshold.Level1
                        && field.DataThreshold.Apply1) {
                        defaultColor = field.DataThreshold.Color1;
                      } else if(field.DataThreshold.ApplyDefault) {
                        defaultColor = field.DataThreshold.DefaultColor;
                      }
                    }
                  }

                  if(isPercent) {
                    if(format)
                      txt += "%";
                  }

                  // In pivot layout the first field's value becomes a column header, colored like
                  // a cell.
                  if(pivotHeader && j == 0) {
                    MsgHeader hCell = new MsgHeader();
                    hCell.Text = txt;
                    hCell.Color = defaultColor;
                    msg.Headers.Add(hCell);
                  } else {
                    cell.Color = defaultColor;
                    cell.Text = txt;
                    // Columns marked Shared show their value only in the first emitted row; later
                    // rows leave the cell blank.
                    if(!firstBlock && col2 != null && col2.ExtendedProperties["Shared"] != null) {
                      cell.Text = String.Empty;
                    }
                    msgRow.Cells.Add(cell);
                  }
                }
                if(!pivotHeader) {
                  msg.Rows.Add(msgRow);
                }

                firstBlock = false;
              }
            }
          }
          // When nothing matched and empty results are not allowed, one row of blank cells, one
          // per header, keeps the display from being empty.
          if(msg.Rows.Count == 0 && !ALLOW_ZERO_ROWS) {
            MsgRow row = new MsgRow();

            for(int i = 0; i < msg.Headers.Count; i++) {
              MsgCell cell = new MsgCell();
              cell.Text = String.Empty;
              row.Cells.Add(cell);
            }
            msg.Rows.Add(row);
          }
        } catch(Exception e) {
          LogUtil.Log("DisplayMessage.CopyTo Error: " + e.Message);
          LogUtil.Log(e.StackTrace);
        }
      }
    }

    /// <summary>
    /// Empties the collections that Deserialize refills. Scalar members are not reset and keep
    /// their values unless the XML supplies new ones.
    /// </summary>
    private void Reset() {
      if(m_fieldList != null)
        m_fieldList.Clear();
      if(m_rowKeys != null)
        m_rowKeys.Clear();
      if(m_params != null)
        m_params.Clear();
      if(m_data != null)
        m_data.Clear();
    }

    /// <summary>
    /// Handles one scene reference inside a Scenes element. Without a pool, a placeholder holding
    /// only ID, name and type is added. With a pool, a message with the same UniqueID is reused, so
    /// film strips share scene objects; an unknown ID gets a placeholder that is added to both the
    /// scenes and the pool.
    /// </summary>
    public virtual void DeserializeMessage(XmlReader reader, MessageList pool) {
      string guid = reader.GetAttribute("UniqueID");
      string type;

      if(pool == null) {
        // Special case for External Interface object list
        IMessage dMsg = new DisplayMessage();
        dMsg.UniqueID = guid;
        String name = reader.GetAttribute("Name");
        dMsg.Name = name;
        type = reader.GetAttribute("Type");
        dMsg.Type = type;
        m_scenes.Add(dMsg);
        return;
      }

      bool isNew = true;
      for(int i = 0; i < pool.Count; i++) {
        IMessage dMsg = pool[i];
        if(dMsg.UniqueID.Equals(guid)) {
          // This message is already in the pool
          // No need to deserialize any further
          m_scenes.Add(dMsg);
          isNew = false;
          break;
        }
      }

      if(isNew) {
        // This message is not in the pool, create a 
        // message that will be filled in by another thread
        IMessage dMsg = new DisplayMessage();
        dMsg.UniqueID = guid;
        String name = reader.GetAttribute("Name");
        dMsg.Name = name;
        type = reader.GetAttribute("Type");
        dMsg.Type = type;
        m_scenes.Add(dMsg);
        pool.Add(dMsg);
      }
    }

    /// <summary>
    /// The setter matches a type name exactly and case-sensitively; any other string becomes Text.
    /// It does not clear members that belonged to the previous type.
    /// </summary>
    public string Type {
      get { return m_type.ToString(); }
      set {
        if(value.Equals(MessageTypes.Data.ToString())) {
          m_type = MessageTypes.Data;
        } else if(value.Equals(MessageTypes.ExternalFile.ToString())) {
          m_type = MessageTypes.ExternalFile;
        } else if(value.Equals(MessageTypes.FilmStrip.ToString())) {
          m_type = MessageTypes.FilmStrip;
        } else if(value.Equals(MessageTypes.Scene.ToString())) {
          m_type = MessageTypes.Scene;
        } else if(value.Equals(MessageTypes.MediaStream.ToString())) {
          m_type = MessageTypes.MediaStream;
        } else if(value.Equals(MessageTypes.Monitor.ToString())) {
          m_type = MessageTypes.Monitor;
        } else if(value.Equals(MessageTypes.Quick.ToString())) {
          m_type = MessageTypes.Quick;
        } else if(value.Equals(MessageTypes.Report.ToString())) {
          m_type = MessageTypes.Report;
        } else if(value.Equals(MessageTypes.Transition.ToString())) {
          m_type = MessageTypes.Transition;
        } else {
          m_type = MessageTypes.Text;
        }
      }
    }

    public DateTime Modified {
      get { return m_modTime; }
      set { m_modTime = value; }
    }

    public string Name {
      get { return m_name; }
      set { m_name = value; }
    }

    public string UniqueID {
      get { return m_guid; }
      set { m_guid = value; }
    }

    /// <summary>
    /// Writes only the identifying attributes, the form that scene references take inside a film
    /// strip.
    /// </summary>
    public void SerializeReference(XmlWriter writer) {
      Serialize(writer, true);
    }

    public void Serialize(XmlWriter writer) {
      Serialize(writer, false);
    }

    /// <summary>
    /// With refOnly, output is limited to Name, Type, Modified, UniqueID and IsDisplayBlock.
    /// Otherwise the type chooses the further attributes and children, and schedule, font, style
    /// and options follow under their own conditions.
    /// </summary>
    public void Serialize(XmlWriter writer, bool refOnly) {
      // data element start
      writer.WriteStartElement(DisplayMessage.XML_TAG);

      // attributes
      writer.WriteAttributeString("Name", m_name);
      writer.WriteAttributeString("Type", m_type.ToString());
      // Modified is written to whole seconds with no time zone, so fractions of a second are lost
      // on reading back.
      writer.WriteAttributeString("Modified", m_modTime.ToString("yyyy-MM-ddTHH:mm:ss"));
      writer.WriteAttributeString("UniqueID", UniqueID);
      writer.WriteAttributeString("IsDisplayBlock", m_displayBlock.ToString());

      if(!refOnly) {
        writer.WriteAttributeString("AutoStart", Convert.ToString(m_autoStart));

        // standard message annotations
        if((m_type == MessageTypes.Text) || (m_type == MessageTypes.Quick)) {
          // Text and Quick messages carry tone, size, effect, segments and the plain text as a
          // CDATA child; Duration and Beep are not written.
          writer.WriteAttributeString("AlertTone", m_tone);
          writer.WriteAttributeString("FullSize", Convert.ToString(m_fullSize));
          if(m_effect != null)
            writer.WriteAttributeString("SpecialEffect", m_effect);
          if(m_data.Count > 0) {
            m_data.Serialize(writer);
          }
          if(!String.IsNullOrEmpty(m_text)) {
            writer.WriteStartElement(TEXT_TYPE);
            writer.WriteCData(m_text);
            writer.WriteEndElement();
          }
        } else if((m_type == MessageTypes.Data) || (m_type == MessageTypes.Monitor) ||
          (m_type == MessageTypes.Report)) {
          // Data, Monitor and Report messages carry the table binding, request parameters, row
          // keys and fields. DataView is written for Monitor only, and the transition only when it
          // isn't None.
          if(m_tableName != null)
            writer.WriteAttributeString("TableName", m_tableName);
          if(m_tableClass != null)
            writer.WriteAttributeString("TableClass", m_tableClass);
          if(m_type == MessageTypes.Monitor)
            writer.WriteAttributeString("DataView", m_viewMode.ToString());
          if(m_transition != TransitionModes.None) {
            writer.WriteAttributeString(DisplayMessage.TRANSITION_TYPE, 
              Convert.ToInt32(m_transition).ToString());
          }

          // Serialize any parameters related to the data request
          if(m_params.Count > 0) {
            // Each parameter becomes a Parameter element; a name holding several values writes
            // them comma-joined, as the NameValueCollection indexer returns them.
            IEnumerator keys = m_params.Keys.GetEnumerator();
            while(keys.MoveNext()) {
              string key = keys.Current.ToString();
              string val = m_params[key];

              writer.WriteStartElement("Parameter");
              writer.WriteAttributeString("Name", key);
              writer.WriteAttributeString("Value", val);
              writer.WriteEndElement();
            }
          }

          // Serialize the row keys to accept row
          if(m_rowKeys.Count > 0) {
            writer.WriteStartElement("RowKeys");
            for(int i = 0; i < m_rowKeys.Count; i++) {
              // Keys without an ID are skipped, since DeserializeKeys needs the Key attribute to
              // rebuild a key.
              if(m_rowKeys[i].ID != null) {
                writer.WriteStartElement("RowKey");
                writer.WriteAttributeString("Key", m_rowKeys[i].ID.ToString());
                if(m_rowKeys[i].Name != null)
                  writer.WriteAttributeString("Name", m_rowKeys[i].Name);
                if(m_rowKeys[i].Moniker != null)
                  writer.WriteAttributeString("Moniker", m_rowKeys[i].Moniker);
                writer.WriteEndElement();
              }
            }
            writer.WriteEndElement();
          }

          // Serialize the fields of interest
          SerializeFields(writer);
        } else if(m_type == MessageTypes.Scene) {
          // Scenes always write the transition, even None, along with their layout flags, template
          // and regions.
          writer.WriteAttributeString("HasTitle", m_hasTitle.ToString());
          writer.WriteAttributeString("HasTicker", m_hasTicker.ToString());
          if(m_template != null && m_template.Length > 0) {
            writer.WriteAttributeString("Template", m_template);
          }
          writer.WriteAttributeString(DisplayMessage.TRANSITION_TYPE,
            Convert.ToInt32(m_transition).ToString());
          if(m_dataRegions != null && m_dataRegions.Count > 0) {
            writer.WriteStartElement("DataRegions");
            foreach(DisplayRegion region in m_dataRegions) {
              region.Serialize(writer);
            }
            writer.WriteEndElement();
          }
        } else if(m_type == MessageTypes.FilmStrip) {
          // The import file is written for a film strip only in slide-show mode.
          writer.WriteAttributeString("IsSlideShow", m_slideShow.ToString());

          if(m_slideShow && m_externalFile != null) {
            writer.WriteStartElement("ImportFile");
            writer.WriteAttributeString("UniqueID", m_externalFile.UniqueID);
            writer.WriteAttributeString("OriginalName", m_externalFile.OriginalName);
            writer.WriteEndElement();
          }
          // list the references to the scenes in the film strip
          if(m_scenes.Count > 0) {
            writer.WriteStartElement("Scenes");
            for(int i = 0; i < m_scenes.Count; i++) {
              // Each scene is written as a reference only and is resolved through
              // DeserializeMessage on reading.
              DisplayMessage dispMsg = (DisplayMessage) m_scenes[i];
              dispMsg.SerializeReference(writer);
            }
            writer.WriteEndElement();
          } else {
            LogUtil.Log("No scenes for film strip " + m_name);
          }
        } else if(m_type == MessageTypes.ExternalFile) {
          // Write the transition effect as an integer
          writer.WriteAttributeString(DisplayMessage.TRANSITION_TYPE, 
            Convert.ToInt32(m_transition).ToString());

          if(m_externalFile != null) {
            writer.WriteStartElement("ImportFile");
            writer.WriteAttributeString("UniqueID", m_externalFile.UniqueID);
            writer.WriteAttributeString("OriginalName", m_externalFile.OriginalName);
            writer.WriteAttributeString("Modified", m_externalFile.ModTime.ToString("yyyy-MM-ddTHH:mm:ss"));
            writer.WriteEndElement();
          }
        } else if(m_type == MessageTypes.Transition) {
          if(m_effect != null) {
            writer.WriteAttributeString("SpecialEffect", m_effect);
          }
        }

        // extended message annotation
        if(m_sched != null && m_type != MessageTypes.FilmStrip) {
          // Film strips write no schedule; the font descriptor is written only for Text messages.
          m_sched.Serialize(writer);
        }
        if(m_fontDescriptor != null && m_type == MessageTypes.Text) {
          m_fontDescriptor.Serialize(writer);
        }
        if(Style != null) {
          writer.WriteElementString("TextStyle", Style);
        }
        if(DisplayOptions != null) {
          writer.WriteElementString("Options", DisplayOptions);
        }
      }

      // data element end
      writer.WriteEndElement();
    }

    public void Deserialize(XmlReader reader) {
      Deserialize(reader, null);
    }

    /// <summary>
    /// Reads one message element: skips to the first element, clears the collections, reads
    /// attributes by type, then walks the child elements until the matching end tag. A reader that
    /// hits end of input before any element leaves the message unchanged.
    /// </summary>
    public void Deserialize(XmlReader reader, VisionData owner) {
      string temp;

      // read until we find the open tag for the segment list in the reader
      while(reader.NodeType != XmlNodeType.Element) {
        if(!reader.Read()) {
          return; // error...element not found
        }
      }

      // Once Element is found, keep reading until the end of element is found
      string elemName = reader.Name;
      if(reader.NodeType == XmlNodeType.Element) {

        Reset();

        // attributes
        m_name = reader.GetAttribute("Name");
        // A missing Type means Text; an unknown name also becomes Text through the Type setter.
        temp = reader.GetAttribute("Type");
        if(temp == null) {
          m_type = MessageTypes.Text;
        } else {
          Type = temp;
        }
        temp = reader.GetAttribute("UniqueID");
        if(temp != null)
          m_guid = temp;
        temp = reader.GetAttribute("IsDisplayBlock");
        if(temp != null)
          m_displayBlock = Convert.ToBoolean(temp);

        temp = reader.GetAttribute("Modified");
        try {
          // On a failed parse, TryParse sets m_modTime to DateTime.MinValue rather than keeping
          // the previous value.
          if(!String.IsNullOrEmpty(temp) && !DateTime.TryParse(temp, out m_modTime)) {
            LogUtil.Log(String.Format("DisplayMessage.Deserialize({0}): Unable to parse mod time {1}", 
              m_name, temp));
          }

          // Transition is grouped with Text and Quick so that its SpecialEffect is read. AlertTone
          // is read after Beep, so an explicit tone wins.
          if((m_type == MessageTypes.Text) || (m_type == MessageTypes.Quick) ||
            (m_type == MessageTypes.Transition)) {
            temp = reader.GetAttribute("Beep");
            if(temp != null)
              Beep = Convert.ToBoolean(temp);
            temp = reader.GetAttribute("AlertTone");
            if(temp != null)
              m_tone = temp;
            temp = reader.GetAttribute("Duration");
            if(temp != null)
              m_dur = Convert.ToInt32(temp);
            temp = reader.GetAttribute("FullSize");
            if(temp != null)
              m_fullSize = Convert.ToBoolean(temp);
            temp = reader.GetAttribute("SpecialEffect");
            if(temp != null)
              m_effect = temp;
            temp = reader.GetAttribute(TEXT_TYPE);
            if(temp != null)
              m_text = temp;
          } else if((m_type == MessageTypes.Data) || (m_type == MessageTypes.Report) ||
            (m_type == MessageTypes.Monitor)) {
            temp = reader.GetAttribute("TableName");
            if(temp != null)
              m_tableName = temp;
            temp = reader.GetAttribute("TableClass");
            if(temp != null)
              m_tableClass = temp;
            // Keys are handled below
          } else { // Must check last to ensure Transition is read from Scene.
            temp = reader.GetAttribute(TRANSITION_TYPE);
            if(temp != null) {
              try {
                m_transition = (TransitionModes) int.Parse(temp);
              } catch { }
            }
          }
        } catch(Exception e) {
          // A conversion failure in this block is swallowed, but the attributes that follow the
          // failing one in the block are not read.
          temp = e.ToString();
        }
        // AutoStart is outside the try, so a value that Convert.ToBoolean can't parse throws to
        // the caller; the scene and film strip flags below swallow parse errors instead.
        temp = reader.GetAttribute("AutoStart");
        if(temp != null)
          m_autoStart = Convert.ToBoolean(temp);
        if(m_type == MessageTypes.Scene) {
          temp = reader.GetAttribute("Template");
          if(temp != null) {
            m_template = temp;
          }
          temp = reader.GetAttribute("HasTitle");
          if(temp != null) {
            try {
              m_hasTitle = bool.Parse(temp);
            } catch { }
          }
          temp = reader.GetAttribute("HasTicker");
          if(temp != null) {
            try {
              m_hasTicker = bool.Parse(temp);
            } catch { }
          }
        } else if(m_type == MessageTypes.FilmStrip) {
          temp = reader.GetAttribute("IsSlideShow");
          if(temp != null) {
            try {
              m_slideShow = bool.Parse(temp);
            } catch { }
          }
        }

        // Read for every type; any value other than ListView selects TableView.
        temp = reader.GetAttribute("DataView");
        if(temp != null) {
          if(DataViewModes.ListView.ToString().Equals(temp)) {
            m_viewMode = DataViewModes.ListView;
          } else {
            m_viewMode = DataViewModes.TableView;
          }
        }

        // Read for every type, so Data and ExternalFile messages get their transition here as
        // well.
        temp = reader.GetAttribute(TRANSITION_TYPE);
        if(temp != null) {
          try {
            m_transition = (TransitionModes) int.Parse(temp);
          } catch { }
        }

        // Reference-only entries are empty elements with no end tag, so reading children would run
        // past them.
        if(reader.IsEmptyElement) {
          return;
        }

        // normal children
        while(reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(elemName)) {
          if(!reader.Read()) {
            // error...end tag element not found
            return;
          }

          if(reader.NodeType == XmlNodeType.Element) {
            // Each child reader consumes its own element; the loop then continues until this
            // message's end tag.
            if(reader.Name.Equals("SegmentList")) {
              m_data.Deserialize(reader);
            } else if(reader.Name.Equals("Fields")) {
              DeserializeFields(reader);
            } else if(reader.Name.Equals("RowKeys")) {
              // An empty RowKeys element is skipped, so DeserializeKeys never starts on an element
              // that has no end tag.
              if(!reader.IsEmptyElement) {
                DeserializeKeys(reader);
              }
            } else if(reader.Name.Equals("MsgSchedule")) {
              if(m_sched == null) {
                m_sched = new MsgSchedule();
              }
              m_sched.Deserialize(reader);
            } else if(reader.Name.Equals("FontDescriptor")) {
              if(m_fontDescriptor == null)
                m_fontDescriptor = new FontDescriptor.FontDescriptor();
              m_fontDescriptor.Deserialize(reader);
            } else if(reader.Name.Equals("Parameter")) {
              temp = reader.GetAttribute("Name");
              if(temp != null && temp.Length > 0) {
                string value = reader.GetAttribute("Value");
                if(value != null && value.Length > 0) {
                  // Existing names are overwritten rather than added, since
                  // NameValueCollection.Add would join both values with a comma.
                  if(m_params[temp] != null)
                    m_params[temp] = value;
                  else
                    m_params.Add(temp, value);
                }
              }
            } else if(reader.Name.Equals("ImportFile")) {
              // An ImportFile without UniqueID is ignored and leaves any earlier file in place.
              temp = reader.GetAttribute("UniqueID");
              if(temp != null) {
                m_externalFile = new ImportFile();
                m_externalFile.UniqueID = temp;
                temp = reader.GetAttribute("OriginalName");
                if(temp != null) {
                  m_externalFile.OriginalName = temp;
                }
                temp = reader.GetAttribute("Modified");
                if(!String.IsNullOrEmpty(temp)) {
                  try {
                    m_externalFile.ModTime = DateTime.Parse(temp);
                  } catch { }
                }
              }
            } else if(reader.Name.Equals("DataRegions")) {
              // Regions are replaced, not merged, and the owner is passed on to the region reader.
              m_dataRegions = new RegionList();
              if(!reader.IsEmptyElement) {
                m_dataRegions.Deserialize(reader, owner);
              }
            } else if(reader.Name.Equals("Scenes")) {
              // Scenes are rebuilt from the references; when there is an owner, its message pool
              // lets references share existing messages.
              m_scenes = new MessageList();
              if(!reader.IsEmptyElement) {
                while(reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals("Scenes")) {
                  if(!reader.Read())
                    break;
                  if(reader.NodeType == XmlNodeType.Element) {
                    if(reader.Name.Equals(DisplayMessage.XML_TAG)) {
                      DeserializeMessage(reader, owner != null ? owner.MessagePool : null);
                    }
                  }
                }
              }
            } else if(reader.Name.Equals(TEXT_TYPE)) {
              // Text content is kept only for Text messages; for other types the element is
              // ignored.
              if(m_type == MessageTypes.Text) {
                m_text = reader.ReadString();
              }
            } else if(reader.Name.Equals("TextStyle")) {
              Style = reader.ReadString();
            } else if(reader.Name.Equals("Options")) {
              // ReadElementString moves past the Options end tag, unlike ReadString, which the
              // other text elements use.
              DisplayOptions = reader.ReadElementString();
            }
          } // Element Check
        } // Loop through element children
      }
    }

    /// <summary>
    /// Data messages render as an HTML table built from the field list and the reference table;
    /// every other type returns the segments' HTML.
    /// </summary>
    public string ToHTML() {
      string dest = null;

      if(m_type.Equals(MessageTypes.Data)) {
        StringWriter sw = new StringWriter();
        XmlTextWriter dsw = new XmlTextWriter(sw);
        dsw.WriteStartElement("TABLE");
        dsw.WriteAttributeString("name", m_name);
        dsw.WriteAttributeString("id", m_guid.ToString());
        dsw.WriteAttributeString("class", "TEXT");
        dsw.WriteStartElement("TBODY");
        dsw.WriteStartElement("TR");
        for(int i = 0; i < m_fieldList.Count; i++) {
          MsgField field = m_fieldList[i];
          dsw.WriteStartElement("TH");
          // The FONT element is closed before the moniker is written, so the header text sits
          // outside it.
          dsw.WriteStartElement("FONT");
          dsw.WriteAttributeString("Color", field.HeaderColor);
          dsw.WriteEndElement();
          dsw.WriteString(field.Moniker);
          dsw.WriteEndElement();
        }
        dsw.WriteEndElement();

        int rows = 0;
        if(m_tableRef != null) {
          // Rows follow row key order; with a table but no keys, only the header row is written.
          if(m_rowKeys.Count > 0) {
            for(int j = 0; j < m_rowKeys.Count; j++) {
              DataRow data = null;
              // A key is matched by Name, or by ID when Name is null, against the first column
              // using object equality, so the cell must be a string with the same case. The first
              // matching table row is used, and unmatched keys write nothing.
              string dKey = m_rowKeys[j].Name;
              if(dKey == null)
                dKey = m_rowKeys[j].ID.ToString();
              for(int i = 0; i < m_tableRef.Rows.Count; i++) {
                data = m_tableRef.Rows[i];
                object o = data[0];
                if(o != null && o.Equals(dKey)) {
                  break;
                }
                data = null;
              }

              if(data != null) {
                rows++;

                object objData = null;

                dsw.WriteStartElement("TR");
                dsw.WriteAttributeString("name", dKey);
                for(int i = 0; i < m_fieldList.Count; i++) {
                  MsgField field = m_fieldList[i];
                  // Columns are looked up by name only, unlike CopyTo(DataMessage), which also
                  // tries captions.
                  objData = data[field.ColumnName];
                  DataColumn col2 = m_tableRef.Columns[field.ColumnName];
                  uint threshData = uint.MaxValue;

                  string txt;
                  if(objData == null) {
                    txt = "N/A";
                  } else {
                    txt = Convert.ToString(objData);
                    if(col2.ExtendedProperties["EntityType"] != null) {
                      if(txt.Equals("NaN")) {
                        txt = "0";
                      }
                      if(col2.ExtendedProperties["EntityType"].Equals("Seconds")) {
                        // interpret the value as seconds and reformat the display
                        try {
                          // Only whole-number text converts; anything else is logged and left as
                          // it was. Formatting drops a 00: hours prefix but keeps the leading
                          // zero, so 75 renders as 01:15.
                          uint dbl = Convert.ToUInt32(txt);
                          threshData = dbl;
                          TimeSpan ttime = TimeSpan.FromSeconds(dbl);
                          StringBuilder str = new StringBuilder(ttime.ToString());
                          if(str.ToString().IndexOf(".") == -1) {
                            if(ttime.Hours == 0) {
                              str.Remove(0, 3);
                            }
                          }
                          txt = str.ToString();
                        } catch(Exception e) {
                          LogUtil.Log("DisplayMessage.ToHTML() Time format exception: " + e.Message);
                        }
                      }
                    }
                  }
                  dsw.WriteStartElement("TD");
                  // Cells default to Lime. Thresholds follow the same level order as
                  // CopyTo(DataMessage), but ApplyDefault wins in both directions when neither
                  // level fires.
                  string fldColor = "Lime";
                  if(field.DataThreshold != null) {
                    uint threshDataTest;
                    try {
                      if(txt.Equals("NaN")) {
                        threshData = 0;
                      } else if(threshData == uint.MaxValue) {
                        // Threshold parsing takes integers only; failures count as 0.
                        threshData = Convert.ToUInt32(txt);
                      }
                    } catch(Exception e) {
                      LogUtil.Log("DisplayMessage.ToHTML() Threshold test exception: " + e.Message);
                      threshData = 0;
                    }
                    // If threshold is a greater than threshold
                    if(field.DataThreshold.TriggerOnGreaterThan) {
                      if((threshDataTest = threshData) > field.DataThreshold.Level2
                        && field.DataThreshold.Apply2) {
                        fldColor = field.DataThreshold.Color2;
                      } else if((threshDataTest = threshData) > field.DataThreshold.Level1
                        && field.DataThreshold.Apply1) {
                        fldColor = field.DataThreshold.Color1;
                      } else if(field.DataThreshold.ApplyDefault) {
                        fldColor = field.DataThreshold.DefaultColor;
                      }
                    } else { // if the threshold is a less than threshold
                      if((threshDataTest = threshData) < field.DataThreshold.Level2
                        && field.DataThreshold.Apply2) {
                        fldColor = field.DataThreshold.Color2;
                      } else if((threshDataTest = threshData) < field.DataThreshold.Level1
                        && field.DataThreshold.Apply1) {
                        fldColor = field.DataThreshold.Color1;
                      } else if(field.DataThreshold.ApplyDefault) {
                        fldColor = field.DataThreshold.DefaultColor;
                      }
                    }
                  }
                  dsw.WriteStartElement("FONT");
                  dsw.WriteAttributeString("color", fldColor);
                  dsw.WriteString(txt);
                  dsw.WriteEndElement();
                  dsw.WriteEndElement();
                } // Loop for the fields
                dsw.WriteEndElement();
              }
            }
          }
        } else {
          // Without a reference table, a single NO DATA row is written.
          dsw.WriteStartElement("TR");
          dsw.WriteString("NO DATA");
          dsw.WriteEndElement();
        }

        dsw.WriteEndElement();
        dsw.WriteEndElement();
        dest = sw.ToString();
        // Logs how many row keys found a matching table row.
        LogUtil.Log("Data Row Count: " + rows);
      } else {
        dest = m_data.ToHTML();
      }

      return dest;
    }
  }
}
