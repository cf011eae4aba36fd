/*
 * Reads three signed 16-bit version numbers from an RPC stream when constructed and writes them
 * back out on demand; only the constructor assigns the fields, so an instance always reports
 * exactly what it read.
 */
using System;
using BELNETIA.Network.Repartee.RPC;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface
{
    /// <summary>
    /// Three 16-bit version fields, read and written in the order major, minor, Q.
    /// </summary>
    public class VersionInfo
    {
        internal VersionInfo(RpcBytestream versionInfoStream)
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : VersionInfo.VersionInfo");
            }
            
            // A null stream is rejected before any read; the three reads then consume consecutive
            // values from the caller's stream.
            if (versionInfoStream == null)
            {
                throw new ArgumentNullException();
            }
            
            // Read order must match the write order in Bytes, or the fields are swapped.
            versionInfoStream.Read(out _major);
            versionInfoStream.Read(out _minor);
            versionInfoStream.Read(out _q);
            
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : VersionInfo.VersionInfo");
            }
            
        }

        public Int16 Major
        {
            get { return _major; }
        }


        public Int16 Minor
        {
            get { return _minor; }
        }


        public Int16 Q
        {
            get { return _q; }
        }


        public Byte[] Bytes
        {
            get
            {
                // A new stream holds only these three values in constructor order, so passing the
                // result to the constructor restores the same numbers.
                RpcBytestream result = new RpcBytestream();
                result.Write(_major);
                result.Write(_minor);
                result.Write(_q);
                return result.Bytes;
            }
        }

        Int16 _major = 0;
        Int16 _minor = 0;
        Int16 _q = 0;
        private static Logger _log = LogManager.GetCurrentClassLogger();
    }

}
