using System;
using System.Diagnostics;
using System.Runtime.Remoting.Channels;
using TorvoTix.CtiServer;
using TorvoTix.UdpEvent;

namespace DraroTix
{
    internal static partial class Utils
    {
        /// <summary>
        /// Writes to the service log, and to the event log for warnings and errors.
        /// </summary>
        internal static void Log(string s, EventLogEntryType type)
        {
            LogUtil.Log(s);
            if (type != EventLogEntryType.Information && Globals.EventLog1 != null)
            {
                try
                {
                    Globals.EventLog1.WriteEntry(s, type);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Stops what InitService started: the hosted servers, the voicemail handler, the CTI
        /// manager, the UDP event sender and the remoting channel.
        /// </summary>
        internal static void Shutdown()
        {
            RemoveHandlers();
            try
            {
                if (Globals.myPresenceServer != null)
                    Globals.myPresenceServer.Shutdown();
                if (Globals.myProfilesServer != null)
                    Globals.myProfilesServer.Shutdown();
                if (Globals.myVmHandler != null && !Globals.vmHandlerShutdownComplete)
                    Globals.myVmHandler.Shutdown();
                CtiManager.Shutdown();
                if (udpSender != null)
                {
                    udpSender.Shutdown();
                    udpSender = null;
                }
                foreach (IChannel channel in ChannelServices.RegisteredChannels)
                    ChannelServices.UnregisterChannel(channel);
                svrPort = 0;
            }
            catch (Exception ex)
            {
                Log("Shutdown: " + ex.Message);
            }
        }
    }
}
