using System;
using System.Collections.Generic;

using BELNETIA.Network.Common;

using NLog;

namespace BELNETIA.Network.Repartee.RPC
{
    //
    // This class is used to store return data for remote calls that 
    // return data (not necessarily native types - they would be stored serialized)
    //
    internal class RpcReturnValue : Disposable
    {
        // Default constructor
        internal RpcReturnValue()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcReturnValue.RpcReturnValue");
            }

            // Allocate ID
            _ID = GetNewConnectionID();

            // get on globals list
            lock (_allRpcReturnValues)
            {
                // Registering by ID lets the receive side find this object through GetObjectWithID
                // when the reply arrives on another thread.
                _allRpcReturnValues[ID] = this;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcReturnValue.RpcReturnValue");
            }
        }

        // Free any memory associated with an instance
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcReturnValue.Free");
            }

            // Remove from the global list first
            lock (_allRpcReturnValues)
            {
                // Removing the entry before base cleanup means a late reply can no longer find a
                // half-freed object.
                _allRpcReturnValues.Remove(ID);
            }

            base.Free(disposedByUser);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcReturnValue.Free");
            }
        }

        // Call this to wait (synchronously) on the return data
        // Returns null in failure or no data
        internal byte[] WaitForReturnedData()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcReturnValue.WaitForReturnedData");
            }

            // Wait (1 minute max) on return data
            try
            {
                // WaitOne with exitContext false blocks for at most 60000 ms; a timeout is
                // reported as a null return, the same as a reply that carried no data.
                bool dataWasSet = _dataReceivedEvent.WaitOne(60000, false);
                if (!dataWasSet)
                {
                    // Didn't get any data in 1 minute - return null
                    _data = null;
                }
            }
            catch (Exception e)
            {
                // The stored data is cleared before rethrowing so a later wait cannot hand back a
                // stale buffer.
                _data = null;
                throw new RPCException("Error occurred while waiting for returned data", e);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcReturnValue.WaitForReturnedData");
            }
            return _data;
        }
        // Call this to copy the returned data (called from another thread) to enable
        // WaitForReturnData()
        internal void SetReturnedData(byte[] data)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcReturnValue.SetReturnedData");
            }

            // Save length
            try
            {
                // A null reply allocates nothing but still signals the event below, so the waiter
                // wakes and returns whatever _data holds.
                if (data != null)
                {
                    // Alloc buffer
                    _data = new byte[data.Length];

                    // Do copy
                    lock (_data)
                    {
                        // The caller's array is copied, so the sender may reuse its buffer once
                        // this returns.
                        Array.Copy(data, _data, data.Length);
                    }
                }
            }
            catch (Exception e)
            {
                throw new RPCException("Error copying returned data", e);
            }

            // Signal that the data is received
            _dataReceivedEvent.Set();

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcReturnValue.SetReturnedData");
            }
        }

        // This static method allocates a new ID (called at construction)
        private static ushort GetNewConnectionID()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcReturnValue.GetNewConnectionID");
            }

            ushort id;
            lock (_idMutex)
            {
                id = _nextID;
                // The ushort counter wraps from 65535 back to 0, so IDs repeat after 65536
                // allocations; a live entry with a reused ID is overwritten in the global table.
                _nextID = (ushort)(_nextID + 1);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcReturnValue.GetNewConnectionID");
            }
            return id;
        }

        // This static method looks up a returnValue object based on its objectID
        // if objectID is not found, returns null
        internal static RpcReturnValue GetObjectWithID(int objectID)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcReturnValue.GetObjectWithID");
            }

            RpcReturnValue returnValue = null;
            lock (_allRpcReturnValues)
            {
                // The table key is long while the ID is an int, so the lookup widens the argument;
                // an unknown ID yields null rather than throwing.
                if (_allRpcReturnValues.ContainsKey(objectID))
                {
                    returnValue = _allRpcReturnValues[objectID];
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcReturnValue.GetObjectWithID");
            }

            return returnValue;
        }

        internal int ID
        {
            get
            {
                return _ID;
            }
        }

        // Data members
        private static ushort _nextID = 0;
        private static object _idMutex = new object();
        private int _ID;
        private byte[] _data;
        /// <summary>
        /// AutoResetEvent releases one waiter and then resets, so each set of returned data wakes a
        /// single WaitForReturnedData call.
        /// </summary>
        private System.Threading.AutoResetEvent _dataReceivedEvent = new System.Threading.AutoResetEvent(false);
        private static Dictionary<long, RpcReturnValue> _allRpcReturnValues = new Dictionary<long, RpcReturnValue>();
        private static Logger _log = LogManager.GetCurrentClassLogger();
    }
}
