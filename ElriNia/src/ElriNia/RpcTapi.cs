/*
 * Declares TSP command codes, a switch type list and RegSAM, a set of registry access masks that
 * match the Win32 REGSAM bit values.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;

using TorvoTix;
using TorvoTix.UdpEvent;

namespace ElriNia
{
    public enum TspCommands
    {
        MakeCall, Dial, Drop, Answer, Hold, Unhold, BlindTransfer, SetupTransfer,
        SetupConference, CompleteTransfer, AddToConference, PrepareAddToConference,
        /// <summary>
        /// None = 999 sits far above 0 to 11, the values the other commands take by position.
        /// </summary>
        None = 999
    }

    public enum SwitchType { Unknown, Japan, AspireUS, IPK }

    public enum RegSAM
    {
        QueryValue = 0x0001,
        SetValue = 0x0002,
        CreateSubKey = 0x0004,
        EnumerateSubKeys = 0x0008,
        Notify = 0x0010,
        CreateLink = 0x0020,
        WOW64_64Key = 0x0100,
        WOW64_32Key = 0x0200,
        WOW64_Res = 0x0300,
        /// <summary>
        /// Read = 0x20000 | 0x1 | 0x8 | 0x10 = 0x20019. Execute adds 0x1, which is already present,
        /// so it equals Read, and AllAccess works out to 0xF003F.
        /// </summary>
        Read = 0x00020000 | QueryValue | EnumerateSubKeys | Notify,
        Write = 0x00020000 | SetValue | CreateSubKey,
        Execute = 0x00020000 | Read | 0x00000001,
        AllAccess = 0x000f0000 | Read | Write | Execute | CreateLink
    }
}
