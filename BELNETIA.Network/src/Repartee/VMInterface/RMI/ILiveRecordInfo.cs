/*
 * Exposes live-record file extensions as strings and a maximum live-record time.
 */
using System.Collections.Generic;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    public interface ILiveRecordInfo
    {
        List<string> LiveRecordExtensions { get;}
        int MaxLiveRecordTime { get;}
    }
}
