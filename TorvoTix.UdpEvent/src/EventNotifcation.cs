using System;
namespace TorvoTix.UdpEvent
{
    /// <summary>
    /// Event notification type
    /// </summary>
    /// <param name="msg">
    /// Log Message string as an event argument
    /// </param>
    public delegate void EventNotifcation(String msg);
}
