/*
 * Represents one fax record exchanged with a remote service over RPC byte streams. An instance is
 * either read from a reply stream or built empty from a session. When read, the base class takes
 * its part first, then InitializePrivateData reads the fax library info, a 6-wide ID, a 41-wide
 * name and a message, in that order. Bytes writes the same fields in the same order after the base
 * bytes, so the reading and writing sides must change together. Delete and Put call remote
 * functions through the base class, and SendFaxes sends this object with a Faxes list and
 * refreshes both from the reply.
 */
using System;
using System.Reflection;
using BELNETIA.Network.Repartee.RPC;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    public class FaxInfo : FaxObjectBase
    {
        /// <summary>
        /// The base constructor consumes its part of faxStream first, so the private fields read
        /// next start where the base part ends.
        /// </summary>
        internal FaxInfo(RpcBytestream faxStream, RmiSession session, RpcHelper rpcHelper)
            : base(faxStream, session, rpcHelper)
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : FaxInfo.FaxInfo");
            }
            
            InitializePrivateData(faxStream);
            
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : FaxInfo.FaxInfo");
            }
            
        }

        /// <summary>
        /// Builds a default object through the session constructor, then replaces only the ID; a
        /// null faxID throws before the ID is assigned.
        /// </summary>
        internal FaxInfo(String faxID, RmiSession session, RpcHelper rpcHelper)
            : this(session, rpcHelper)
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : FaxInfo.FaxInfo");
            }
            
            if (faxID == null)
            {
                throw new ArgumentNullException();
            }

            _ID = faxID;
            
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : FaxInfo.FaxInfo");
            }
            
        }

        /// <summary>
        /// Fills every field with an empty string or a new default child object, so Bytes can
        /// serialize without meeting a null.
        /// </summary>
        internal FaxInfo(RmiSession session, RpcHelper rpcHelper)
            : base(session, rpcHelper)
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : FaxInfo.FaxInfo");
            }
            
            _faxLibInfo = new FaxLibInfo(session, rpcHelper);
            _ID = String.Empty;
            _name = String.Empty;
            _message = new Message(session, rpcHelper);
            // Type info is registered once every field is set, as the SizeInBytes it reads
            // serializes them all.
            InitTypeInfo();

            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : FaxInfo.FaxInfo");
            }
            
        }

        /// <summary>
        /// Drops the child objects and strings before the base release; Bytes dereferences these
        /// fields, so it must not be read after Free.
        /// </summary>
        protected override void Free(Boolean disposedByUser)
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : FaxInfo.Free");
            }
            
            _faxLibInfo = null;
            _ID = null;
            _name = null;
            _message = null;
            base.Free(disposedByUser);

            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : FaxInfo.Free");
            }
            
        }

        /// <summary>
        /// Re-reads this object in place, base part first and fax fields second, matching the
        /// layout Bytes writes; SendFaxes relies on this to refresh from a reply.
        /// </summary>
        protected override void InitializeFromStream(RpcBytestream faxStream)
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : FaxInfo.InitializeFromStream");
            }

            base.InitializeFromStream(faxStream);
            InitializePrivateData(faxStream);
            
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : FaxInfo.InitializeFromStream");
            }
            
        }

        private void InitTypeInfo()
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : FaxInfo.InitTypeInfo");
            }

            // SizeInBytes builds the whole byte image each time it is read, so this call
            // serializes the object; the header it writes first is set up before that.
            InitTypeInfo(925206796u, 1u, 0u);
            InitTypeInfo(925206796u,
                         1u,
                         SizeInBytes);
            
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : FaxInfo.InitTypeInfo");
            }
            
        }

        /// <summary>
        /// Each read advances faxStream, so reordering these lines would shift every later field;
        /// the widths 6 and 41 must match the ones used in Bytes.
        /// </summary>
        protected void InitializePrivateData(RpcBytestream faxStream)
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : FaxInfo.InitializePrivateData");
            }
            
            if (faxStream == null)
            {
                throw new ArgumentNullException();
            }
            _faxLibInfo = new FaxLibInfo(faxStream, Session, RPCHelper);
            faxStream.Read(out _ID, 6, true);
            faxStream.Read(out _name, 41, true);
            _message = new Message(faxStream, Session, RPCHelper);
            
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : FaxInfo.InitializePrivateData");
            }
            
        }

        /// <summary>
        /// Delete and Put differ only in the remote function id and the error text handed to the
        /// shared base call.
        /// </summary>
        public void Delete()
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : FaxInfo.Delete");
            }
            
            CallRemoteFunction(RPC.Defs.Consts.FN_RmiDeleteFax, "Error deleting fax");
            
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : FaxInfo.Delete");
            }
            
        }

        public void Put()
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : FaxInfo.Put");
            }
            
            CallRemoteFunction(RPC.Defs.Consts.FN_RmiPutFax, "Error putting fax");
            
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : FaxInfo.Put");
            }
            
        }

        /// <summary>
        /// On success, faxes is replaced by a new instance read from the reply, so the caller's
        /// variable changes; on failure it is left as passed and VmException is thrown.
        /// </summary>
        public void SendFaxes(ref Faxes faxes)
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : FaxInfo.SendFaxes");
            }
            
            if (faxes == null)
            {
                throw new ArgumentNullException();
            }

            // The request is this object's base stream followed by the serialized faxes.
            RpcBytestream faxStream = CreateFaxObjectStream();
            faxStream.Write(faxes.Bytes);
            RpcBytestream returnStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiSendFax,
                                                                       faxStream);
            if (returnStream != null)
            {
                Int16 returnValue = StreamUtils.GetReturnValueFrom(returnStream);
                // A return value of 0 means success; any other value is folded into the
                // null-stream case below, so both failures share one warning and one exception.
                if (returnValue == 0)
                {
                    // This object is read from the reply before the faxes because both read the
                    // same stream in sequence.
                    InitializeFromStream(returnStream);
                    faxes = new Faxes(returnStream, Session, RPCHelper);
                }
                else
                {
                    returnStream = null;
                }
            }
            if (returnStream == null)
            {
                if (_log.IsWarnEnabled)
                {
                     _log.Warn("Error sending faxes : " + MethodBase.GetCurrentMethod().Name);
                }
                
                throw new VmException("Error sending faxes");
            }
            
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : FaxInfo.SendFaxes");
            }
            
        }

        public FaxLibInfo FaxLibInfo
        {
            get { return _faxLibInfo; }
        }

        public String ID
        {
            get { return _ID; }
        }

        public String Name
        {
            get { return _name; }
        }

        public Message Message
        {
            get { return _message; }
        }

        /// <summary>
        /// Serialization starts from a stream seeded with the base bytes; the field order here is
        /// the one InitializePrivateData reads back.
        /// </summary>
        public override Byte[] Bytes
        {
            get
            {
                RpcBytestream infoStream = new RpcBytestream(base.Bytes);
                infoStream.Write(_faxLibInfo.Bytes);
                infoStream.Write(_ID, 6, true);
                infoStream.Write(_name, 41, true);
                infoStream.Write(_message.Bytes);
                return infoStream.Bytes;
            }
        }

        /// <summary>
        /// InitTypeInfo uses this value to record the encoded size.
        /// </summary>
        internal UInt32 SizeInBytes
        {
            get { return (UInt32)Bytes.Length; }
        }

        private FaxLibInfo _faxLibInfo = null;
        private String _ID = null;
        private String _name = null;
        private Message _message = null;
        private static Logger _log = LogManager.GetCurrentClassLogger();
    }

}
