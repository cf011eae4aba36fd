using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Net;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using NLog;
using static BELNETIA.Network.Common.CommsTypes;

namespace BELNETIA.Network.XDPP
{
    /// <summary>
    /// provides an object dictionary to hold data to be 
    /// serialized into the Internal Standard MarkUp Language
    /// </summary>
    [Serializable]
    public class DataPacket : ICloneable, IDisposable
    {
        #region data
        /// <summary>
        /// Inner Class
        /// </summary>
        internal class Consts
        {
            /// <summary>
            /// Element names used when the packet is written as XML; "pkt" is the root element.
            /// </summary>
            public const String Packet = "pkt";
            public const String Service = "Service";
            public const String Function = "Function";
            public const String Source = "Source";
            public const String Target = "Target";
            public const String PID = "PID";
        }


        [NonSerialized]
        protected static Logger _log = LogManager.GetCurrentClassLogger();
         
        /// <summary>
        /// A static for creating the PacketID
        /// </summary>
        static private int _packetID = 0;

            
        /// <summary>
        /// Used to Synchronize the creation packet ids 
        /// unintentionally recieving duplicates
        /// </summary>
        static private object SynchCreateID = new object();



        /// <summary>
        /// Holds the collection of values
        /// </summary>
        private ListDictionary _dictionary = new ListDictionary();

        /// <summary>
        /// Used to hold any illegal chars for the XML tags.
        /// </summary>
        private static char[] _badChars = new char[]
                {'\"', '!', '@', '#', '$', '%', '^', '&', '*', ';', '(', 
                ')', '-', '+', '|', '}', '{', '[', ']', '\'', ':', '?', 
                '/', '.', ',', '<', '>'};
        #endregion





        #region constructor/destructor 
        /// <summary>
        /// Initializes an instance of a packet
        /// </summary>
        public DataPacket()
        { 
            // Every packet carries a PID, Source, Target, Service and Function entry, so the
            // getters never fail on a new packet.
            _dictionary[Consts.PID] = CreatePacketID();
            // Source and Target default to the loopback address with port zero.
            _dictionary[Consts.Source] = new IPEndPoint(IPAddress.Loopback, 0).ToString();
            _dictionary[Consts.Target] = new IPEndPoint(IPAddress.Loopback, 0).ToString();
            _dictionary[Consts.Service] = string.Empty;
            _dictionary[Consts.Function] = string.Empty;
        }


        /// <summary>
        /// Guarantees deterministic cleanup for stronger memory hygene.
        /// </summary>
        public void Dispose()
        {
            // After Dispose, any member that touches the dictionary throws NullReferenceException.
            _dictionary.Clear();
            _dictionary = null;
        }
        #endregion





        #region properties
        /// <summary>
        /// Service Property
        /// </summary>
        public String Service
        {
            get
            {
                return this.GetString(Consts.Service);
            }

            set
            {
                this.Set(Consts.Service, value);
            }
        }


        /// <summary>
        /// Function Property
        /// </summary>
        public String Function
        {
            get
            {
                return this.GetString(Consts.Function);
            }
            set
            {
                this.Set(Consts.Function, value);
            }
        }


        /// <summary>
        /// Source Property
        /// </summary>
        public String Source
        {
            get
            {
                return this.GetString(Consts.Source);
            }
            set
            {
                this.Set(Consts.Source, value);
            }
        }


        /// <summary>
        /// Target Property
        /// </summary>
        public String Target
        {
            get
            {
                return this.GetString(Consts.Target);
            }
            set
            {
                this.Set(Consts.Target, value);
            }
        }

        
        /// <summary>
        /// Gets the packet id
        /// </summary>
        public int PID
        {
            get
            {
                return this.GetInt(Consts.PID);
            }
        }


        /// <summary>
        /// Gets or Sets a string value in the dictionary
        /// </summary>
        public Object this[Object key]
        {
            get
            {
                return this.Get(key);
            }

            set
            {
                this.Set(key, value);
            }
        }


        /// <summary>
        /// Gets or Sets an indexed value in the dictionary.  A convience
        /// method for easily manipulating an indexed value.
        /// </summary>
        public Object this[String key, int index]
        {
            get
            {
                // Reads the key with the index appended, e.g. ("Item", 3) reads "Item3".
                return this.GetIndexed(index, key);
            }

            set
            {
                this.SetIndexed(index, key, value);
            }
        }


        /// <summary>
        /// Gets the number of key/value pairs contained in the dictionary
        /// </summary>
        public int Count
        {
            get
            {
                return _dictionary.Count;
            }
        }


        /// <summary>
        /// Gets a collection of of keys that are present in the dictionary.
        /// </summary>
        public ICollection Keys
        {
            get
            {
                return _dictionary.Keys;
            }
        }


        /// <summary>
        /// Retrieves an array of the contained keys
        /// </summary>
        public String[] AllKeys
        {
            get
            {
                System.Collections.Generic.List<String> result = 
                    new System.Collections.Generic.List<String>();
                
                foreach(Object key in _dictionary.Keys)
                {
                    result.Add( (String)key);
                }

                return result.ToArray();
            }
        }
        #endregion





        #region methods
        /// <summary>
        /// Indicates if the specified key is in the dictionary.
        /// </summary>
        public Boolean Contains(Object key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("Argument [key] can not be null");
            }

            return _dictionary.Contains(key);
        }


        /// <summary>
        /// Sets a value by the specified key in the dictionary.  If 
        /// the key does not exist it will be added.
        /// </summary>
        public void Set(Object key, Object value)
        {
            // Validate the data
            if (key == null)
            {
                throw new ArgumentNullException("Argument [key] can not be null");
            }

            if (value == null)
            {
                throw new ArgumentNullException("Argument [value] can not be null");
            }

            // The PID is set only in the constructor or by Deserialize, which write to the
            // dictionary directly.
            if (key.Equals(Consts.PID))
            {
                throw new ArgumentException("Argument [PID] can not be overwritten");
            }

            // Validate the tag and add it to the dictionary
            ValidateKey(key);
            _dictionary[key] = value;
        }


        /// <summary>
        /// A convience method for easily setting a value in the dictionary
        /// by using a key and an index to generate a key.
        /// </summary>
        public void SetIndexed(int index, String key, Object value)
        {
            this.Set(String.Format("{0}{1}", key, index), value);
        }


        /// <summary>
        /// Gets the stored object by the specified key.  Throw an
        /// ArguementNullException if the key is not present or found.
        /// </summary>
        public Object Get(Object key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("Argument [key] can not be null");
            }

            // ListDictionary returns null for a missing key, and null values cannot be stored, so
            // null here always means the key is absent.
            Object result = _dictionary[key];
            if (result == null)
            {
                throw new DataPacketKeyNotFoundException(
                    String.Format("The key [{0}] was not found.", key));
            }

            return result;
        }


        /// <summary>
        /// A convience method for easily getting an indexed value that
        /// is typically store in the dictionary.
        /// </summary>
        public Object GetIndexed(int index, String key)
        {
            return this.Get(String.Format("{0}{1}", key, index));
        }


        /// <summary>
        /// Gets the stored object by the specified key
        /// </summary>
        public String GetString(Object key)
        {
            return this.Get(key).ToString();
        }


        /// <summary>
        /// Gets the stored object by the specified key
        /// </summary>
        public int GetInt(Object key)
        {
            return Convert.ToInt32(this.Get(key));
        }

        
        /// <summary>
        /// Remove the specified key from the dictionary.
        /// </summary>
        public void Remove(Object key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("Argument [key] can not be null");
            }

            _dictionary.Remove(key);
        }


        /// <summary>
        /// Clears the dictionary.
        /// </summary>
        public void Clear()
        {
            // ListDictionary search is linear, so packets are meant to hold few entries.
            if (_dictionary.Count > 0)
            {
                _dictionary.Clear();
            }
        }


        /// <summary>
        /// Creates an ever increasing packetID validating it
        /// to make sure it fits within the range 0 - 254
        /// </summary>
        protected int CreatePacketID()
        {
            int result = 0;
            lock(DataPacket.SynchCreateID)
            {
                _packetID++;
                result = _packetID % 255;
                _packetID = result;
            }
            return result;
        }


        /// <summary>
        /// Serializes this object to a byte array using XML.
        /// </summary>
        public static Byte[] Serialize(DataPacket packet)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("Serialize enter");
            }
            if (packet == null)
            {
                throw new ArgumentNullException("Argument [packet] can not be null");
            }
            
            Byte[] buffer = null;
            try
            {
              
                // Write the DataPacket to a byte array 
                using (MemoryStream memory = new MemoryStream(128))
                {
                    using (XmlWriter writer = XmlWriter.Create(memory))
                    {
                        // Write the packet start
                        writer.WriteStartElement(DataPacket.Consts.Packet);
                        
                        // Write all the key/values pairs
                        foreach (DictionaryEntry entry in packet._dictionary)
                        {
                            writer.WriteStartElement(entry.Key.ToString());
                            // The runtime type name is stored so Deserialize can restore the
                            // value's type.
                            writer.WriteAttributeString("type", entry.Value.GetType().FullName);
                            writer.WriteValue(entry.Value);
                            writer.WriteEndElement();
                        }

                        //  Write the packet close
                        writer.WriteEndElement();
                        writer.Flush();
                        // The writer must be flushed first, or the stream would be missing
                        // buffered output.
                        buffer = new Byte[memory.Length];
                        memory.Seek(0, SeekOrigin.Begin);
                        memory.Read(buffer, 0, (int)memory.Length);
                    }
                }
            }
            catch (Exception e)
            {
                // The log text says Deserialize even though this is the serializer.
                _log.Error("Deserialize.Exception: {0} - {1}", e.Message, e);
                throw new DataPacketSerializationException( e.Message, e);
            }

            // Return the xml string bytes
            if (_log.IsTraceEnabled)
            {
                _log.Trace("Serialize exit");
            }
            return buffer;
        }


        /// <summary>
        /// DeSerializes this object from a byte array using XML.
        /// </summary>
        public static DataPacket Deserialize(Byte[] data)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("Deserialize enter");
            }
            if (data == null)
            {
                throw new ArgumentNullException("Argument [data] can not be null");
            }
            
            DataPacket result =  null;
            try
            {
                using (MemoryStream memory = new MemoryStream(data))
                {
                    // DTDs are rejected and no resolver is set, so external entities are never
                    // fetched.
                    using (XmlReader reader = new XmlTextReader(memory) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                    {
                        // The constructor assigns a new PID, and that PID is replaced if the XML
                        // carries a PID element.
                        result = new DataPacket();
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element &&
                                reader.Name == DataPacket.Consts.Packet)
                            {
                                while (reader.Read())
                                {
                                    if (reader.NodeType == XmlNodeType.Element)
                                    {
                                        string name = reader.Name;
                                        string type = reader.GetAttribute("type");
                                        // An empty element of string type stores an empty string;
                                        // other empty elements store nothing.
                                        if (reader.IsEmptyElement)
                                        {
                                            if (Type.GetType(type) == typeof(string))
                                            {
                                                result._dictionary[name] = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            reader.Read();
                                            object value = reader.ReadContentAsObject();
                                            // Type.GetType uses the name written by Serialize; an
                                            // unknown name makes this throw, which is wrapped
                                            // below.
                                            result._dictionary[name] = Convert.ChangeType(value, Type.GetType(type), CultureInfo.InvariantCulture);
                                        }
                                    }
                                }
                            }    
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error("Deserialize.Exception: {0} - {1}", e.Message, e);
                throw new DataPacketSerializationException(e.Message, e);
            }
            
            if (_log.IsTraceEnabled)
            {
                _log.Trace("Deserialize exit");
            }
            return result;
        }


        /// <summary>
        /// Creates a copy of the packet.
        /// </summary>
        public object Clone()
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("Clone enter");
            }
            
            object clone = null;

            // Make a copy of the packet
            DataPacket copy = (DataPacket)this.MemberwiseClone();
            if (_dictionary != null)
            {
                // The dictionary is copied entry by entry, so the clone gets its own key set but
                // shares the value objects.
                copy._dictionary = new ListDictionary();
                foreach (DictionaryEntry entry in _dictionary)
                {
                    copy._dictionary[entry.Key] = entry.Value;
                }
            }

            // Build the clone
            clone = copy;

            if (_log.IsTraceEnabled)
            {
                _log.Trace("Clone exit");
            }
            return clone;
        }


        /// <summary>
        /// Checks to see if the key conforms to XML tag standards
        /// </summary>
        private void ValidateKey(Object key)
        {
            String validationString = key.ToString();
            if ((validationString.IndexOfAny(_badChars, 0, validationString.Length) != -1) ||
                (Char.IsDigit(validationString[0])))
            {
                throw new ArgumentException(String.Format(
                            "Argument [key={0}] contains invalid characters or begins with a digit. " +
                            "Invalid chars={1}", validationString, "!@#$%^&*()_+=-{}|\\][;:'\"/.,<>? "));
            }
        }


        public override string ToString()
        {
            return string.Format("PID[{0}] Source[{1}] Target[{2}]", this.PID, this.Source, this.Target);
        }
        #endregion
    }
}
