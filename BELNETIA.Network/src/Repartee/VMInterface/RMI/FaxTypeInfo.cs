using System;
using BELNETIA.Network.Repartee.RPC;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    /// <summary>
    /// <para>Repartee FAX Type Information Class</para>
    /// <para>This class is used to manage type information for objects of Repartee FAX types.</para>
    /// </summary>
    internal class FaxTypeInfo : IStreamable
    {
        /// <summary>
        /// The size in bytes of the message component (ie. payload only) in the message containing this object.
        /// </summary>
        private uint _parentSizeInBytes;

        /// <summary>
        /// The fax tag of the message containing this object.
        /// </summary>
        private uint _parentTag;

        /// <summary>
        /// The fax version of the message containing this object.
        /// </summary>
        private uint _parentVersion;

        /// <summary>
        /// <para>Default constructor.</para>
        /// </summary>
        /// <param name="tag">The tag of the message we are wrapping.</param>
        /// <param name="version">The version of the message we are wrapping.</param>
        /// <param name="parentSizeInBytes">The size in bytes of the marshalled message component (ie. payload only) of the message we are wrapping.</param>
        internal FaxTypeInfo(uint tag, uint version, uint parentSizeInBytes)
        {
            _log.Debug("Entry method : FaxTypeInfo.FaxTypeInfo");
            _parentSizeInBytes = parentSizeInBytes;
            _parentTag = tag;
            _parentVersion = version;
            _log.Debug("Exit method : FaxTypeInfo.FaxTypeInfo");
        }

        /// <summary>
        /// <para>Constructor that reads the parent tag, version, and size in bytes from the given data stream.</para>
        /// </summary>
        /// <param name="faxTypeStream">The data stream containing the tag, version and size in bytes of the sent message.</param>
        internal FaxTypeInfo(RpcBytestream faxTypeStream)
        {
            _log.Debug("Entry method : FaxTypeInfo.FaxTypeInfo");
            if (faxTypeStream == null)
            {
                throw new System.ArgumentNullException();
            }

            // The read order (size, tag, version) must match the write order in Bytes, or the
            // fields come back swapped.
            faxTypeStream.Read(out _parentSizeInBytes);
            faxTypeStream.Read(out _parentTag);
            faxTypeStream.Read(out _parentVersion);
            _log.Debug("Exit method : FaxTypeInfo.FaxTypeInfo");
        }

        //
        // IStreamable interface
        //

        /// <summary>  
        /// <para>The marshalled version of this object to stream into the Fax Type Information of a Packet.</para>
        /// <para>This is a required member of IStreamable.</para>  
        /// </summary>  
        /// <returns>A byte array containing a marshalled version of this object.</returns>
        public byte[] Bytes
        {
            get
            {
                // A new stream is built on every get, so each access allocates; the result holds
                // the three uint fields in wire order: size, tag, version.
                RpcBytestream stream = new RpcBytestream();
                stream.Write(_parentSizeInBytes);
                stream.Write(_parentTag);
                stream.Write(_parentVersion);
                return stream.Bytes;
            }
        }

        //
        // Internal Accessors
        //

        /// <summary>
        /// <para>The number of bytes in the marshalled message component (ie. payload only) in the message
        /// containing this object.</para>
        /// </summary>
        internal UInt32 ParentSizeInBytes
        {
            get
            {
                return (_parentSizeInBytes);
            }
        }

        /// <summary>
        /// <para>The fax tag of the message containing this object.</para>
        /// </summary>
        internal uint ParentTag
        {
            get
            {
                return (_parentTag);
            }
        }

        /// <summary>
        /// <para>The fax version of the message containing this object.</para>
        /// </summary>
        internal uint ParentVersion
        {
            get
            {
                return (_parentVersion);
            }
        }

        /// <summary>
        /// <para>The size of the marshalled representation of this object.</para>
        /// </summary>
        internal uint SizeInBytes
        {
            get
            {
                // Marshals the whole object again just to measure it; the value is the length of
                // the encoded size, tag and version as RpcBytestream writes them.
                return ((uint)Bytes.Length);
            }
        }
        private static NLog.Logger _log =  NLog.LogManager.GetCurrentClassLogger();
    }
}
