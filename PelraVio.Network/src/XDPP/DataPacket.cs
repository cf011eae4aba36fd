using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;

using NLog;

namespace PelraVio.Network.XDPP
{
    /// <summary>
    /// The DataPacket is the "payload" that is transmitted using the XDPP protocol.
    /// </summary>
    /// <remarks>
    /// Values set in the packet are case sensitive.
    /// </remarks>
    [Serializable]
    public class DataPacket : ICloneable, IDisposable
    {
        /// <summary>
        /// NLog logger
        /// </summary>
        [NonSerialized]
        protected static Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Container for the data being sent and receieved.
        /// </summary>
        private ListDictionary _dictionary = new ListDictionary();

        /// <summary>
        /// Set packet ID.
        /// </summary>
        private static int _packetID = 0;

        /// <summary>
        /// Synchronization object for packet ID creation.
        /// </summary>
        private static object SynchCreateID = new object();

        /// <summary>
        /// Characters that cannot be used when creating keys.
        /// </summary>
        private static readonly char[] _badChars = new char[]{
            '"', 
            '!',
	        '@',
	        '#',
	        '$',
	        '%',
	        '^',
	        '&',
	        '*',
	        ';',
	        '(',
	        ')',
	        '-',
	        '+',
	        '|',
	        '}',
	        '{',
	        '[',
	        ']',
	        '\'',
	        ':',
	        '?',
	        '/',
	        '.',
	        ',',
	        '<',
	        '>'
        };

        /// <summary>
        /// Helper class that holds constants
        /// </summary>
        /// <remarks>
        /// These constants are also used when passing information over the network.  
        /// Do not change or you will break compatibility with other programs.
        /// </remarks>
        internal class Consts
        {
            /// <summary>
            /// These strings become element names in the serialized XML, so they must remain legal
            /// element names and must not change.
            /// </summary>
            public const string Packet = "pkt";
            public const string Service = "Service";
            public const string Function = "Function";
            public const string Source = "Source";
            public const string Target = "Target";
            public const string PID = "PID";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DataPacket()
        {
            // Written straight to the dictionary because Set refuses the PID key. Every new packet
            // starts with these five entries, so Count is 5.
            _dictionary[Consts.PID] = CreatePacketID();
            _dictionary[Consts.Source] = new IPEndPoint(IPAddress.Loopback, 0).ToString();
            _dictionary[Consts.Target] = new IPEndPoint(IPAddress.Loopback, 0).ToString();
            _dictionary[Consts.Service] = string.Empty;
            _dictionary[Consts.Function] = string.Empty;
        }

        #region ICloneable Members

        /// <summary>
        /// Clone the packet.
        /// </summary>
        /// <returns>Exact copy of this packet.</returns>
        public Object Clone()
        {
            // Deep copy via BinaryFormatter, so every stored value must be serializable or this
            // throws. Deserialization does not run the constructor, so the clone keeps this
            // packet's PID instead of taking a new one.
            if (_log.IsTraceEnabled) _log.Trace("Clone enter");

            Object theClone = null;

            //
            // Create a temporary in-memory stream
            MemoryStream tmpStream = new MemoryStream();

            //
            // Create a binary formatter which will
            // serialize to the in-memory stream
            BinaryFormatter binaryFormatter = new BinaryFormatter();

            //
            // Serialize the object into the stream.
            binaryFormatter.Serialize(tmpStream, this);

            //
            // Rewind the tmp stream to the beginning.
            tmpStream.Seek(0, SeekOrigin.Begin);

            //
            // Create new object from the serialized data held on the stream.
            theClone = binaryFormatter.Deserialize(tmpStream);

            if (_log.IsTraceEnabled) _log.Trace("Clone exit");

            return theClone;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Deallocate any data being held in this instance.
        /// </summary>
        public void Dispose()
        {
            // After this the dictionary is null, so any further use of the packet throws.
            _dictionary.Clear();
            _dictionary = null;
        }		

        #endregion

        #region Properties

        /// <summary>
        /// Service to access with this request.
        /// </summary>
        public string Service
        {
            get { return GetString(Consts.Service); }
            set { Set(Consts.Service, value); }
        }

        /// <summary>
        /// Function to invoke on the service.
        /// </summary>
        public string Function
        {
            get { return GetString(Consts.Function); }
            set { Set(Consts.Function, value); }
        }

        /// <summary>
        /// Address of the sender of this packet.
        /// </summary>
        public string Source
        {
            get { return GetString(Consts.Source); }
            set { Set(Consts.Source, value); }
        }

        /// <summary>
        /// Address of who this packet is being sent to.
        /// </summary>
        public string Target
        {
            get { return GetString(Consts.Target); }
            set { Set(Consts.Target, value); }
        }

        /// <summary>
        /// A unique ID for this packet.
        /// </summary>
        public int PID
        {
            // Read-only because Set refuses the PID key. After Deserialize it holds whatever value
            // the sender wrote.
            get { return GetInt(Consts.PID); }
        }

        /// <summary>
        /// Direct access to the data.
        /// </summary>
        /// <param name="key">The key of the data to get/set.</param>
        /// <returns>The data related to the key.</returns>
        public object this[object key]
        {
            // A missing key throws DataPacketKeyNotFoundException instead of returning null.
            get { return Get(key); }
            set { Set(key, value); }
        }

        /// <summary>
        /// Direct indexed access to the data.
        /// </summary>
        /// <param name="key">Key to get/set.</param>
        /// <param name="index">Indicates which instance of an indexed element to get/set.</param>
        /// <returns>The property at the requested index.</returns>
        public object this[string key, int index]
        {
            // The index is appended to the key, so ["Box", 2] reads the entry "Box2".
            get { return GetIndexed(index, key); }
            set { SetIndexed(index, key, value); }
        }

        /// <summary>
        /// The number of elements in the packet.
        /// </summary>
        public int Count
        {
            get { return _dictionary.Count; }
        }

        /// <summary>
        /// Collection of keys used to access the data in this packet.
        /// </summary>
        public ICollection Keys
        {
            get { return _dictionary.Keys; }
        }

        /// <summary>
        /// Get all of the keys available in the packet.
        /// </summary>
        public string[] AllKeys
        {
            // Every key is cast to string here, so a non-string key added through Set makes this
            // getter throw.
            get
            {
                List<string> result = new List<string>();

                foreach (string key in _dictionary.Keys)
                {
                    result.Add(key);
                }

                //
                // Convert the list into an array of strings.
                return result.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// Indicates if the packet contains the key.
        /// </summary>
        /// <param name="key">The key to search for.</param>
        /// <returns>
        /// true - key is contained within the packet.
        /// false - key is not contained within the packet.
        /// </returns>
        public bool Contains(object key)
        {
            if (key == null)
                throw new ArgumentNullException("Argument [key] can not be null");

            return _dictionary.Contains(key);
        }

        /// <summary>
        /// Set a value in the packet.
        /// </summary>
        /// <param name="key">The key to set.</param>
        /// <param name="value">The value to associate with the key.</param>
        public void Set(object key, object value)
        {
            if (key == null)
                throw new ArgumentNullException("Argument [key] can not be null");

            // Null values are refused, which lets Get treat a null lookup as a missing key.
            if (value == null)
                throw new ArgumentNullException("Argument [value] can not be null");

            //
            // Can not overwrite the packet id.
            if (key.Equals(Consts.PID) == true)
            {
                throw new ArgumentException("Argument [PID] can not be overwritten");
            }

            //
            // Validate the key before setting the value.
            ValidateKey(key);

            // Replacing an existing key keeps its original position in the ListDictionary, and
            // that position fixes the element order in Serialize.
            _dictionary[key] = value;
        }

        /// <summary>
        /// Set a value at an indexed location in the packet.
        /// </summary>
        /// <param name="index">The index to add the value to.</param>
        /// <param name="key">The key to the value set.</param>
        /// <param name="value">The value to associate with the key at the provided index.</param>
        public void SetIndexed(int index, string key, object value)
        {
            // For example, key "Box" with index 2 gives "Box2". A negative index gives "Box-1",
            // which ValidateKey rejects for the '-'.
            string newKey = string.Format("{0}{1}", key, index);
            Set(newKey, value);
        }

        /// <summary>
        /// Get a value from the packet.
        /// </summary>
        /// <param name="key">The key to get the associated value for.</param>
        /// <returns>The value associated with the key.</returns>
        public object Get(object key)
        {
            if (key == null)
                throw new ArgumentNullException("Argument [key] can not be null");

            // ListDictionary returns null for an absent key. Set never stores null, so null here
            // always means the key is missing.
            object value = _dictionary[key];
            if (value == null)
                throw new DataPacketKeyNotFoundException(string.Format("The key [{0}] was not found.", key));

            return value;
        }

        /// <summary>
        /// Get the datum at the requested index.
        /// </summary>
        /// <param name="index">The index of the element to retrieve.</param>
        /// <param name="key">The key used to store the datum.</param>
        /// <returns>The value associated with the index and key.</returns>
        public object GetIndexed(int index, string key)
        {
            return Get(string.Format("{0}{1}", key, index));
        }

        /// <summary>
        /// Get the requested packet data as a string
        /// </summary>
        /// <param name="key">The key to get the associated value for.</param>
        /// <returns>The value gotten as a string.</returns>
        public string GetString(object key)
        {
            // Never returns null; a missing key throws DataPacketKeyNotFoundException.
            return Get(key).ToString();
        }

        /// <summary>
        /// Get the requested data as an int
        /// </summary>
        /// <param name="key">The key used to get the value.</param>
        /// <returns>The value associated with the key, gotten as an int.</returns>
        public int GetInt(object key)
        {
            // Convert.ToInt32 accepts numeric types and numeric strings; anything else throws
            // FormatException or InvalidCastException.
            return Convert.ToInt32(Get(key));
        }

        /// <summary>
        /// Remove a value from the packet based on the key.
        /// </summary>
        public void Remove(object key)
        {
            if (key == null)
                throw new ArgumentNullException("Argument [key] can not be null");

            // Removing an absent key does nothing. PID, Source and Target can also be removed,
            // after which their getters and ToString throw.
            _dictionary.Remove(key);
        }

        /// <summary>
        /// Clear all stored data in the packet.
        /// </summary>
        public void Clear()
        {
            // This also removes the default entries, including PID.
            if (_dictionary.Count > 0)
            {
                _dictionary.Clear();
            }
        }

        /// <summary>
        /// Creates a unique ID for the packet.
        /// </summary>
        /// <returns>An ID for the packet.</returns>
        protected int CreatePacketID()
        {
            // IDs cycle 1 to 254 and then 0, because the counter is replaced by its remainder mod
            // 255. After 254 comes 255 % 255 = 0, then 1 again. The counter is shared by all
            // packets, so the lock makes the increment and the wrap a single step.
            int pid = 0;

            lock (SynchCreateID)
            {
                _packetID++;
                pid = _packetID % 255;
                _packetID = pid;
            }

            return pid;
        }

        /// <summary>
        /// Serialize the packet into an array of bytes.
        /// </summary>
        /// <param name="packet">Packet to serialize.</param>
        /// <returns>The packet serialized into an array of bytes.</returns>
        /// <exception cref="DataPacketSerializationException"/>
        public static byte[] Serialize(DataPacket packet)
        {
            // Writes <pkt> with one child element per entry. Each child is named by its key and
            // carries the value's full type name in a type attribute, so Deserialize can rebuild
            // the same type. Keys must therefore be legal XML element names.
            if (_log.IsTraceEnabled) _log.Trace("Serialize enter");

            if (packet == null)
                throw new ArgumentNullException("Argument [packet] can not be null");

            byte[] results = null;
            try
            {
                using (MemoryStream msWriter = new MemoryStream(128))
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(msWriter))
                    {
                        //
                        // Write the beginning element.
                        xmlWriter.WriteStartElement(Consts.Packet);

                        //
                        // Add each element of the dictionary to the output stream.
                        foreach (DictionaryEntry pair in packet._dictionary)
                        {
                            xmlWriter.WriteStartElement(pair.Key.ToString());
                            xmlWriter.WriteAttributeString("type", pair.Value.GetType().FullName);
                            // WriteValue accepts only types XmlWriter can convert. Other values
                            // throw here and surface as DataPacketSerializationException.
                            xmlWriter.WriteValue(pair.Value);
                            xmlWriter.WriteEndElement();
                        }

                        //
                        // Packet finished.
                        xmlWriter.WriteEndElement();

                        //
                        // Push all data down the pipe.
                        xmlWriter.Flush();

                        //
                        // Put the serialized packet data in the results.
                        results = new byte[msWriter.Length];
                        // After writing, the position is at the end, so rewind before copying out
                        // exactly Length bytes.
                        msWriter.Seek(0, SeekOrigin.Begin);
                        msWriter.Read(results, 0, (int)msWriter.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("Deserialize.Exception: {0} - {1}", ex.Message, ex);
                throw new DataPacketSerializationException(ex.Message, ex);
            }

            if (_log.IsTraceEnabled) _log.Trace("Serialize exit");

            return results;
        }

        /// <summary>
        /// Deserialize the packet from an array of bytes.
        /// </summary>
        /// <param name="data">Data of a packet to be deserialized.</param>
        /// <returns>Packet that was serialized.</returns>
        /// <exception cref="DataPacketSerializationException"/>
        public static DataPacket Deserialize(byte[] data)
        {
            // Builds a fresh packet, so it starts with its own defaults, and each element read
            // replaces the matching entry, PID included. Empty elements are skipped, so those keys
            // keep their local defaults.
            if (_log.IsTraceEnabled) _log.Trace("Deserialize enter");

            if (data == null)
                throw new ArgumentNullException("Argument [data] can not be null");

            DataPacket resultPacket = null;

            try
            {
                using (MemoryStream msReader = new MemoryStream(data))
                {
                    // DTDs are prohibited and no resolver is set, so the input cannot pull in
                    // external entities.
                    using (XmlReader xmlReader = new XmlTextReader(msReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                    {
                        resultPacket = new DataPacket();

                        //
                        // Loop through all nodes in the document.
                        while (xmlReader.Read())
                        {
                            //
                            // If we find the 'pkt' in the xml, start deserializing the packet.
                            if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == Consts.Packet)
                            {
                                //
                                // Read until we hit the end of the packet.
                                while (xmlReader.Read())
                                {
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        string key = xmlReader.Name;
                                        // The type name must resolve through Type.GetType in this
                                        // process. An unknown name gives null, Convert.ChangeType
                                        // then throws, and the whole packet fails.
                                        string type = xmlReader.GetAttribute("type");

                                        if (xmlReader.IsEmptyElement == false)
                                        {
                                            // Step onto the text node, then convert its content to
                                            // the recorded type; for example, "42" with
                                            // System.Int32 becomes the int 42.
                                            xmlReader.Read();
                                            object value = xmlReader.ReadContentAsObject();

                                            //
                                            // Here, we're talking directly to the dictionary.  Bypass the process of checking the keys for 
                                            // bad characters.
                                            resultPacket._dictionary[key] = Convert.ChangeType(value, Type.GetType(type), CultureInfo.InvariantCulture);
                                        }
                                    }
                                }

                            }
                        }
                    }// using xmlReader
                }// using msReader
            }
            catch (Exception ex)
            {
                _log.Error("Deserialize.Exception: {0} - {1}", ex.Message, ex);
                throw new DataPacketSerializationException(ex.Message, ex);
            }

            if (_log.IsTraceEnabled) _log.Trace("Deserialize exit");

            return resultPacket;
        }

        /// <summary>
        /// Check the key to ensure that it is a valid key for a .Net object.
        /// </summary>
        /// <param name="key">The key to validate.</param>
        /// <exception cref="ArgumentException"/>
        private void ValidateKey(object key)
        {
            string keyAsString = key.ToString();

            // A leading digit is refused because the key becomes an XML element name in Serialize,
            // and such names cannot start with a digit. Indexed keys put their digits at the end,
            // so they still pass.
            if (keyAsString.IndexOfAny(_badChars, 0, keyAsString.Length) != -1 || char.IsDigit(keyAsString[0]))
            {
                throw new ArgumentException(string.Format("Argument [key={0}] contains invalid characters or begins with a digit. Invalid chars=!@#$%^&*()_+=-{{}}|\\][;:'\"/.,<>? ", keyAsString));
            }
        }// ValidateKey

        public override string ToString()
        {
            // Throws DataPacketKeyNotFoundException if PID, Source or Target has been removed.
            return string.Format("PID[{0}] Source[{1}] Target[{2}]", PID, Source, Target);
        }

    }// DataPacket

    /// <summary>
    /// Exception raised when a key is asked for that is not in the packet.
    /// </summary>
    public class DataPacketKeyNotFoundException : Exception
    {
        public DataPacketKeyNotFoundException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// Exception raised when something goes wrong while serializing/deserializing.
    /// </summary>
    public class DataPacketSerializationException : Exception
    {
        public DataPacketSerializationException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
