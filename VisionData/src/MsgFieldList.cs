using System;
using System.Xml;
using System.Collections;




using System.Net.NetworkInformation;
using System.Drawing;

namespace Vision.Data
{
    /// <summary>
    /// This class is used to keep a collection of message fields.
    /// 
    /// By using this wrapper for the ICollection interface, can iterate through the entire collection using a specifically written method
    /// or use a foreach with the class and access the MsgField properties that way.
    /// </summary>
	[Serializable()]
    public class MsgFieldList : System.Collections.ICollection{
		protected ArrayList m_list;
		
        /// <summary>
        /// Initializes a new instance of the <see cref="T:MsgFieldList"/> class.
        /// </summary>
		public MsgFieldList(){
			m_list = new ArrayList();
		}
		
        /// <summary>
        /// Gets or sets the list.
        /// </summary>
        /// <value>The list.</value>
		public ArrayList List{
			get{return m_list;}
			// Setting List replaces the storage outright; a null value makes Count and every other
			// member throw NullReferenceException.
			set{m_list = value;}
		}
		
        /// <summary>
        /// Clears this instance.
        /// </summary>
		public void Clear(){
			m_list.Clear();
		}
		
        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
		public void Add(MsgField key){
			m_list.Add(key);
		}
		
        /// <summary>
        /// Removes at.
        /// </summary>
        /// <param name="index">The index.</param>
		public void RemoveAt(int index){
			// The range check is done here so callers get IndexOutOfRangeException, not the
			// ArgumentOutOfRangeException that ArrayList.RemoveAt would throw.
			if(index >= this.Count || index < 0){
				throw new IndexOutOfRangeException("The supplied index is out of range");
			}
			m_list.RemoveAt(index);
		}
		
        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
		public void Remove(MsgField key){
			m_list.Remove(key);
		}
		
        /// <summary>
        /// Finds the specified column name.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
		public MsgField Find(string columnName){
			MsgField msgField = null;
			MsgField temp = null;
			for(int i=0; i < this.Count; i++){
				temp = this[i];
				// The comparison is case-sensitive and ordinal, and the first match wins if
				// several fields share a column name. A null columnName throws
				// NullReferenceException on the first entry, though an empty list returns null
				// without error.
				if(columnName.Equals(temp.ColumnName)){
					msgField = temp;
                    break;
				}
			}
			// Returns null when no field matches, so callers must check for it.
			return msgField;
		}
		
        /// <summary>
        /// Gets the <see cref="T:MsgField"/> at the specified index.
        /// </summary>
		public MsgField this[int index]{
			get{
				if(index >= this.Count || index < 0){
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}
				// The list can be replaced through the List setter with an ArrayList holding other
				// types; the cast then throws InvalidCastException here.
				return (MsgField)m_list[index];
			}
		}
		
        /// <summary>
        /// Inserts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="key">The key.</param>
		public void Insert(int index, MsgField key){
			// Insert has no range check of its own, so a bad index raises ArrayList's
			// ArgumentOutOfRangeException instead of the IndexOutOfRangeException used elsewhere.
			m_list.Insert(index, key);
		}

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="index">The index.</param>
		public void CopyTo(Array array, int index){
			m_list.CopyTo(array, index);
		}
		
        /// <summary>
        /// Indexes the of.
        /// </summary>
        /// <param name="key">The key.</param>
		public int IndexOf(MsgField key){
			return m_list.IndexOf(key);
		}
		
        /// <summary>
        /// Gets the count.
        /// </summary>
		public int Count{
			get{return m_list.Count;}
		}
		
        /// <summary>
        /// Gets the sync root.
        /// </summary>
		public object SyncRoot{
			// SyncRoot is the wrapper itself and IsSynchronized is false, so callers that share a
			// list across threads must lock on SyncRoot themselves.
			get{return this;}
		}
		
        /// <summary>
        /// Gets a value indicating whether this instance is synchronized.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is synchronized; otherwise, <c>false</c>.
        /// </value>
		public bool IsSynchronized{
			get{return false;}
		}
		
        /// <summary>
        /// Gets the enumerator.
        /// </summary>
		public System.Collections.IEnumerator GetEnumerator(){
			return m_list.GetEnumerator();
		}
    }
    
    /// <summary>
    /// This class holds a single log message and whether it is written to the log file only.
    /// </summary>
    
    public class LogMsg{
        private string m_msg;
        private bool m_fileOnly;
        
        public LogMsg(string msg, bool fileOnly){
            m_msg = msg;
            m_fileOnly = fileOnly;
        }
        
        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message{
            get{return m_msg;}
        }
        
        /// <summary>
        /// Gets a value indicating whether [file only].
        /// </summary>
        /// <value><c>true</c> if [file only]; otherwise, <c>false</c>.</value>
        public bool FileOnly{
            get{return m_fileOnly;}
        }

    }


    /// <summary>
    /// This class is used for storing information about an AudioDevice configured in Vision.
    /// </summary>
	[Serializable()]
    public class AudioDevice{
        internal string m_name;
        internal int m_id;
        internal string m_location;
        internal bool m_server;
        
        
        /// <summary>
        /// Initializes a new instance of the <see cref="T:AudioDevice"/> class.
        /// </summary>
        public AudioDevice(){
            // -1 marks a device whose ID has not been set; Serialize writes it as is.
            m_id = -1;
            m_name = null;
			m_location = string.Empty;
			// Devices count as on the server unless told otherwise, both here and when the
			// OnServer attribute is missing from XML.
			m_server = true;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="T:AudioDevice"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="id">The id.</param>
		public AudioDevice(string name, int id){
			m_name = name;
			m_id = id;
			m_location = string.Empty;
			m_server = true;
		}
			
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
		public string Name{
			get{return m_name;}
			set{m_name = value;}
        }

        /// <summary>
        /// Gets or sets the device ID.
        /// </summary>
        /// <value>The device ID.</value>
		public int DeviceID{
			get{return m_id;}
			set{m_id = value;}
        }

        /// <summary>
        /// Gets or sets a value indicating whether [on server].
        /// </summary>
        /// <value><c>true</c> if [on server]; otherwise, <c>false</c>.</value>
        public bool OnServer{
			get{return m_server;}
			set{m_server = value;}
        }
        
        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public string Location{
			get{return m_location;}
			set{m_location = value;}
        }
    }

    /// <summary>
    /// This class is used to keep a collection of all of the AudioDevices configured in Vision.
    /// 
    /// By using this wrapper for the ICollection interface, can iterate through the entire collection using a specifically written method
    /// or use a foreach with the class and access the AudioDevice properties that way.
    /// </summary>
	[Serializable()]
    public class AudioDeviceList : System.Collections.ICollection{
		protected ArrayList m_list;
		
        /// <summary>
        /// Initializes a new instance of the <see cref="T:AudioDeviceList"/> class.
        /// </summary>
		public AudioDeviceList(){
			m_list = new ArrayList();
		}
		
        /// <summary>
        /// Gets or sets the list.
        /// </summary>
        /// <value>The list.</value>
		public System.Collections.ArrayList List{
			get{return m_list;}
			set{m_list = value;}
		}
		
        /// <summary>
        /// Clears this instance.
        /// </summary>
		public void Clear(){
			m_list.Clear();
		}
		
        /// <summary>
        /// Adds the specified dev.
        /// </summary>
        /// <param name="dev">The dev.</param>
		public void Add(AudioDevice dev){
			m_list.Add(dev);
		}
		
        /// <summary>
        /// Removes at.
        /// </summary>
        /// <param name="index">The index.</param>
		public void RemoveAt(int index){
			if(index >= this.Count || index < 0){
				throw new IndexOutOfRangeException("The supplied index is out of range");
			}
			m_list.RemoveAt(index);
		}
		
        /// <summary>
        /// Removes the specified dev.
        /// </summary>
        /// <param name="dev">The dev.</param>
		public void Remove(AudioDevice dev){
			m_list.Remove(dev);
		}
		
        /// <summary>
        /// Gets the <see cref="T:AudioDevice"/> at the specified index.
        /// </summary>
		public AudioDevice this[int index]{
			get{
				if(index >= this.Count || index < 0){
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}
				return (AudioDevice)m_list[index];
			}
		}
		
        /// <summary>
        /// Inserts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="dev">The dev.</param>
		public void Insert(int index, AudioDevice dev){
			m_list.Insert(index, dev);
		}

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="index">The index.</param>
		public void CopyTo(System.Array array, int index){
			m_list.CopyTo(array, index);
		}
		
        /// <summary>
        /// Indexes the of.
        /// </summary>
        /// <param name="dev">The dev.</param>
		public int IndexOf(AudioDevice dev){
			return m_list.IndexOf(dev);
		}
		
        /// <summary>
        /// Gets the count.
        /// </summary>
		public int Count{
			get{return m_list.Count;}
		}
		
        /// <summary>
        /// Gets the sync root.
        /// </summary>
		public object SyncRoot{
			get{return this;}
		}
		
        /// <summary>
        /// Gets a value indicating whether this instance is synchronized.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is synchronized; otherwise, <c>false</c>.
        /// </value>
		public bool IsSynchronized{
			get{return false;}
		}
		
        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }
        

        /// <summary>
        /// Link this object to its XML representation which is in a xml writer
        /// </summary>
        /// <param name="writer">XML Writer used to create an XML file representing the class</param>
        public void Serialize(XmlWriter writer)
        {
            // The element name defaults to "AudioList"; Deserialize does not check the name, it
            // only relies on finding the matching end tag.
            Serialize(writer, "AudioList");
        }

        /// <summary>
        /// Link this object to its XML representation which is in a xml writer
        /// </summary>
        /// <param name="writer">XML Writer used to create an XML file representing the class</param>
        public void Serialize(XmlWriter writer, string elementName)
        {
            // Writes one start element per list, with one AudioDevice child per device in list
            // order; Deserialize reads back the same attribute names, so both methods must change
            // together.
            writer.WriteStartElement(elementName);
            {
                AudioDevice adev;
                for (int i = 0; i < Count; i++)
                {
                    adev = this[i];
                    writer.WriteStartElement("AudioDevice");
                    // DeviceID is written with the current culture's integer format and read back
                    // with int.Parse; a default device writes Number="-1".
                    writer.WriteAttributeString("Number", adev.DeviceID.ToString());
                    // WriteAttributeString with a null Name writes an empty attribute, so a null
                    // name comes back from Deserialize as an empty string, not null.
                    writer.WriteAttributeString("Name", adev.Name);
                    writer.WriteAttributeString("OnServer", adev.OnServer.ToString());
                    // An empty Location is left out on purpose, so a round trip keeps string.Empty
                    // rather than writing Location="".
                    if (adev.Location != null && adev.Location.Length > 0)
                    {
                        writer.WriteAttributeString("Location", adev.Location);
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Assigns all element attributes to this object by reading the attributes 
        /// from the XmlReader
        /// </summary>
        /// <param name="reader">XmlReader object that was used to read the XML file</param>
        public void Deserialize(XmlReader reader)
        {
            // Deserialize expects the reader positioned on the list's own element; its name is
            // saved so the loop knows which end tag finishes the list.
            bool retval = true;
            string name, cnt;
            AudioDevice adev;
            string myname = reader.Name;

            // Clear out the list
            Clear();
            // The first Read moves past the list's start tag. If the list element is empty
            // (<AudioList/>), no end tag follows, so the list is left empty without reading on.
            if (reader.IsEmptyElement)
            {
                return;
            }
            retval = reader.Read();
            while (retval == true)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    name = reader.Name;

                    // Only AudioDevice children are accepted; the first element with any other
                    // name stops the loop and leaves the reader on that element for the caller.
                    if (name.Equals("AudioDevice"))
                    {
                        adev = new AudioDevice();

                        cnt = reader.GetAttribute("Number");

                        try
                        {
                            // A device without a Number attribute is skipped entirely, because Add
                            // is only reached inside this branch.
                            if (cnt != null)
                            {
                                // int.Parse and Boolean.Parse throw on malformed text; the empty
                                // catch below then drops that one device and reading carries on
                                // with the next node.
                                adev.DeviceID = int.Parse(cnt);

                                cnt = reader.GetAttribute("Name");
                                // Name is copied as read, so a missing Name attribute leaves the
                                // device name null.
                                adev.Name = cnt;

                                cnt = reader.GetAttribute("OnServer");
                                // OnServer stays at the constructor default of true when the
                                // attribute is absent. Boolean.Parse accepts "True"/"False" in any
                                // case, which matches what Serialize writes with bool.ToString().
                                if (cnt != null)
                                {
                                    adev.OnServer = Boolean.Parse(cnt);
                                }

                                cnt = reader.GetAttribute("Location");
                                // Location stays string.Empty when absent, matching Serialize,
                                // which leaves the attribute out for an empty location.
                                if (cnt != null)
                                {
                                    adev.Location = cnt;
                                }

                                Add(adev);
                            }
                        }
                        catch
                        {
                        }
                        // Reading on after a device steps into its attributes-only element's end
                        // or into the next sibling; the EndElement check below only stops on the
                        // list's own closing tag.
                        retval = reader.Read();
                    }
                    else
                    {
                        retval = false;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(myname))
                {
                    retval = false;
                }
                else
                {
                    retval = reader.Read();
                }
            }
        }
    }

    /// <summary>
    /// This class is used to keep all of the information about all of the different themes we support for
    /// the jukebox.  Provides basis colors and fonts for all forms in the jukebox.
    /// </summary>
    public class Themes{

        /// <summary>
        /// The m_header fore color
        /// </summary>
        protected Color[] m_headerForeColor;
        /// <summary>
        /// The m_header back color
        /// </summary>
        protected Color[] m_headerBackColor;
        /// <summary>
        /// The m_body fore color
        /// </summary>
        protected Color[] m_bodyForeColor;
        /// <summary>
        /// The m_row fore color
        /// </summary>
        protected Color[] m_rowForeColor;
        /// <summary>
        /// The m_background
        /// </summary>
        protected string[] m_background;
        /// <summary>
        /// The PNL back color
        /// </summary>
        public Color pnlBackColor;

        /// <summary>
        /// The m_back color1
        /// </summary>
        protected Color[] m_backColor1;
        /// <summary>
        /// The m_back color2
        /// </summary>
        protected Color[] m_backColor2;

        /// <summary>
        /// The m_body font
        /// </summary>
        protected Font[] m_bodyFont;
        /// <summary>
        /// The m_row font
        /// </summary>
        protected Font[] m_rowFont;
        /// <summary>
        /// The m_header font
        /// </summary>
        protected Font[] m_headerFont;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Themes"/> class.
        /// </summary>
        public Themes(){

            // All per-theme arrays hold seven entries, and the theme number is the index: 0 Blue,
            // 1 Gold, 2 Green, 3 Purple, 4 Red, 5 Silver, 6 Baby Blue. Adding a theme means
            // growing every array and filling every slot, or readers get null fonts and paths or
            // empty colours.
            m_headerForeColor = new Color[7];
            m_headerBackColor = new Color[7];
            m_bodyForeColor = new Color[7];
            m_rowForeColor = new Color[7];
            m_background = new string[7];

            // This White value is overwritten with Black at the end of the constructor, so Black
            // is what callers see.
            pnlBackColor = Color.White;
            m_backColor1 = new Color[7];
            m_backColor2 = new Color[7];
            
            m_rowFont = new Font[7];
            m_bodyFont = new Font[7];
            m_headerFont = new Font[7];

            m_headerForeColor[0] = Color.FromArgb(240, 184, 101);                           // Blue Theme Settings
            m_headerBackColor[0] = Color.FromArgb(37, 90, 121);
            m_rowForeColor[0] = Color.White;
            m_bodyForeColor[0] = Color.White;
            // The background paths are built from the working directory at the moment the object
            // is created, so a later change of directory does not update them, and starting from
            // another folder points at missing images.
            m_background[0] = Environment.CurrentDirectory + @"\Themes\Blue-Theme.jpg";
            // Each theme gets its own Font objects; they are never disposed here, so every Themes
            // instance keeps 21 GDI font handles alive.
            m_headerFont[0] = new Font("Arial", 9, FontStyle.Bold);
            m_rowFont[0] = new Font("Arial", 9, FontStyle.Bold);
            m_bodyFont[0] = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
            m_backColor1[0] = Color.FromArgb(107, 160, 191);
            m_backColor2[0] = Color.FromArgb(36, 89, 120);

            m_headerForeColor[1] = Color.White;                                             // Gold Theme Settings
            m_headerBackColor[1] = Color.FromArgb(127, 90, 1);
            m_rowForeColor[1] = Color.FromArgb(240, 184, 101);
            m_bodyForeColor[1] = Color.White;
            m_background[1] = Environment.CurrentDirectory + @"\Themes\Gold-Theme.jpg";
            m_headerFont[1] = new Font("Arial", 9, FontStyle.Bold);
            m_rowFont[1] = new Font("Arial", 9, FontStyle.Bold);
            m_bodyFont[1] = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
            m_backColor1[1] = Color.FromArgb(200, 144, 7);
            m_backColor2[1] = Color.FromArgb(127, 90, 1);

            m_headerForeColor[2] = Color.White;                                     // Green Theme Settings
            m_headerBackColor[2] = Color.FromArgb(57, 93, 49);
            m_rowForeColor[2] = Color.FromArgb(240, 184, 101);
            m_bodyForeColor[2] = Color.White;
            m_background[2] = Environment.CurrentDirectory + @"\Themes\Green-Theme.jpg";
            m_headerFont[2] = new Font("Arial", 9, FontStyle.Bold);
            m_rowFont[2] = new Font("Arial", 9, FontStyle.Bold);
            m_bodyFont[2] = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
            m_backColor1[2] = Color.FromArgb(128, 165, 121);
            m_backColor2[2] = Color.FromArgb(57, 93, 49);

            m_headerForeColor[3] = Color.White;                                                     // Purple Theme Settings
            m_headerBackColor[3] = Color.FromArgb(21, 10, 86);
            m_rowForeColor[3] = Color.FromArgb(240, 184, 101);
            m_bodyForeColor[3] = Color.White;
            m_background[3] = Environment.CurrentDirectory + @"\Themes\Purple-Theme.jpg";
            m_headerFont[3] = new Font("Arial", 9, FontStyle.Bold);
            m_rowFont[3] = new Font("Arial", 9, FontStyle.Bold);
            m_bodyFont[3] = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
            m_backColor1[3] = Color.FromArgb(123, 120, 140);
            m_backColor2[3] = Color.FromArgb(21, 10, 86);

            m_headerForeColor[4] = Color.FromArgb(49, 225, 70);                                        // Red Theme Settings
            m_headerBackColor[4] = Color.FromArgb(146, 0, 0);
            m_rowForeColor[4] = Color.White;
            m_bodyForeColor[4] = Color.White;
            m_background[4] = Environment.CurrentDirectory + @"\Themes\Red-Theme.jpg";
            m_headerFont[4] = new Font("Arial", 9, FontStyle.Bold);
            m_rowFont[4] = new Font("Arial", 9, FontStyle.Bold);
            m_bodyFont[4] = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
            m_backColor1[4] = Color.FromArgb(214, 0, 0);
            m_backColor2[4] = Color.FromArgb(122, 0, 0);

            m_headerForeColor[5] = Color.FromArgb(240, 184, 101);                                        // Silver Theme Settings
            m_headerBackColor[5] = Color.FromArgb(135, 135, 137);
            m_rowForeColor[5] = Color.White;
            m_bodyForeColor[5] = Color.White;
            m_background[5] = Environment.CurrentDirectory + @"\Themes\Silver-Theme.jpg";
            m_headerFont[5] = new Font("Arial", 9, FontStyle.Bold);
            m_rowFont[5] = new Font("Arial", 9, FontStyle.Bold);
            m_bodyFont[5] = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
            m_backColor1[5] = Color.FromArgb(213, 213, 215);
            m_backColor2[5] = Color.FromArgb(135, 135, 137);
            
            m_headerForeColor[6] = Color.White;                                                     // Baby Blue Theme Settings
            m_headerBackColor[6] = Color.FromArgb(139, 189, 240);
            m_rowForeColor[6] = Color.White;
            m_bodyForeColor[6] = Color.White;
            m_background[6] = Environment.CurrentDirectory + @"\Themes\BabyBlue-Theme.jpg";
            m_headerFont[6] = new Font("Arial", 9, FontStyle.Bold);
            m_rowFont[6] = new Font("Arial", 9, FontStyle.Bold);
            m_bodyFont[6] = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
            m_backColor1[6] = Color.FromArgb(118, 165, 211);
            m_backColor2[6] = Color.FromArgb(82, 128, 180);

            pnlBackColor = Color.Black;
        }

        /// <summary>
        /// The getters hand out the arrays themselves, so a caller that writes into an element
        /// changes the theme for every user of this instance.
        /// </summary>
        public Color[] BackColor1{
            get{return m_backColor1;}
        }
        
        public Color[] BackColor2{
            get{return m_backColor2;}
        }

        public Font[] HeaderFont{
            get{return m_headerFont;}
        }
        
        public Font[] RowFont{
            get{return m_rowFont;}
        }
        
        public Font[] BodyFont{
            get{return m_bodyFont;}
        }

        public Color[] HeaderBackColor{
            get{return m_headerBackColor;}
        }
        
        public Color[] RowForeColor{
            get{return m_rowForeColor;}
        }
        
        public string[] Background{
            get{return m_background;}
        }
        
        public Color[] HeaderForeColor{
            get{return m_headerForeColor;}
        }

        public Color[] BodyForeColor{
            get{return m_bodyForeColor;}
        }
    
        /// <summary>
        /// These title strings are fixed values and are not indexed by theme number; their names do
        /// not line up one-for-one with the seven themes above.
        /// </summary>
        public string TitleBlue{
            get{return "Animate:[Blue]";}
        }
        
        public string TitleGold{
            get{return "Animate:[Gold]";}
        }
        
        public string TitleGray{
            get{return "Animate:[Gray]";}
        }

        public string TitleGreen{
            get{return "Animate:[Green]";}
        }

        public string TitleRed{
            get{return "Animate:[Red]";}
        }

        public string TitleTurquoise{
            get{return "Animate:[Turquoise]";}
        }
        
        public string TitleStJohn{
            get{return "Animate:[StJohn1]";}
        }
    }
}
