/*
 * Collects every item of a remote list by calling one remote function page by page, 20 items at a
 * time. A bookmark is sent with each call to carry the position between calls. Each reply is
 * checked for a zero return value, and its items are appended through the supplied constructor.
 * The loop stops after a short page, and the bookmark is discarded only when the whole list has
 * been read.
 */
using System;
using System.Collections.Generic;
using BELNETIA.Network.Repartee.RPC;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    internal class RemoteSearchUtils
    {
        internal static List<ItemType> GetAllRemoteItems<ItemType>(RpcBytestream contextStream, Bookmark bookmark,
                                                                   UInt16 remoteFunctionID, RpcHelper rpcHelper,
                                                                   StreamUtils.Func<RpcBytestream, ItemType> ItemConstructor,
                                                                   String errorMessage)
        {
            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Entry method : RemoteSearchUtils.GetAllRemoteItems");
            }
            
            if (contextStream == null)
            {
                throw new ArgumentNullException();
            }
            
            if (bookmark == null)
            {
                throw new ArgumentNullException();
            }
            
            if (rpcHelper == null)
            {
                throw new ArgumentNullException();
            }
            
            if (ItemConstructor == null)
            {
                throw new ArgumentNullException();
            }

            if (errorMessage == null)
            {
                throw new ArgumentNullException();
            }

            List<ItemType> items = new List<ItemType>();
            Boolean loop = true;
            while (loop)
            {
                // Each page request is built from contextStream, followed by the bookmark bytes
                // and the page size 20.
                RpcBytestream getNextStream = new RpcBytestream(contextStream);
                getNextStream.Write(bookmark.Bytes);
                getNextStream.Write((UInt16)20);
                getNextStream.Write((UInt32)0);
                RpcBytestream returnStream = rpcHelper.CallRemoteProcedure(remoteFunctionID, getNextStream);
                if (returnStream != null)
                {
                    Int16 returnValue = StreamUtils.GetReturnValueFrom(returnStream);
                    if (returnValue == 0)
                    {
                        UInt16 actualRetrieved = StreamUtils.ReadList(returnStream, ItemConstructor, items);       
                        // A full page means more items may follow. For example, 45 items give
                        // pages of 20, 20 and 5 over three calls, while exactly 40 items need a
                        // fourth call that returns 0.
                        loop = (actualRetrieved == 20);
                    }
                    else
                    {
                        // A nonzero return value is treated like a missing reply, so both cases
                        // throw VmException and the items read so far are lost.
                        returnStream = null;
                        loop = false;
                    }
                }
                if (returnStream == null)
                {
                    throw new VmException(errorMessage);
                }
            }

            // This line is not reached on failure, since the exception leaves the loop first.
            bookmark.Discard();

            if (_log.IsDebugEnabled)
            {
                 _log.Debug("Exit method : RemoteSearchUtils.GetAllRemoteItems");
            }
            
            return items;
        }

        private static Logger _log = LogManager.GetCurrentClassLogger();
    }

}
