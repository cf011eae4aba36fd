using System.Runtime.InteropServices;
namespace CrmPlugin
{
    /// <summary>
    /// State of a call as CallEventArgs.State reports it to COM clients. The values are the phone
    /// client's own (ElriNia.CallStates).
    /// </summary>
    [ComVisible(true)]
    public enum CallStates
    {
        Idle = 0x01,
        Offering = 0x02,
        Dialtone = 0x08,
        Ringback = 0x20,
        Busy = 0x40,
        Connected = 0x100,
        Proceeding = 0x200,
        OnHold = 0x400,
        Conferenced = 0x800,
        Disconnected = 0x4000,
        Unknown = 0x8000,
    }

    /// <summary>
    /// Which side placed a call.
    /// </summary>
    [ComVisible(true)]
    public enum Direction
    {
        Incoming,
        Outgoing,
    }
}
