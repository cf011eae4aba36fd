/*
 * Runs only one instance at a time, publishes a remoting object on a local TCP port, and waits
 * while a process named RemoteObjectServer is running. Then it calls EndQosSetting on its own
 * published object through a proxy and exits. The named mutex gates all of this: a second launch
 * finds the mutex held and only closes its handle.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Services;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata;
using System.Threading;
using TorriNexRemoteObject;


namespace TorriNex
{
	class TorriNex
	{
        
		[STAThread]
		static void Main(string[] args)
		{
            System.Diagnostics.Process[] ps;
            System.Threading.Mutex mut;

            string strSimulator = "RemoteObjectServer";
            // The mutex is not owned at creation, and WaitOne with a zero timeout returns at once,
            // so a second instance skips the work instead of blocking.
            mut = new Mutex(false, "TorriNex");
            if (mut.WaitOne(0, false))
            {
                // Create Channel
                System.Runtime.Remoting.Channels.SoapClientFormatterSinkProvider ClientProv = new SoapClientFormatterSinkProvider();
                System.Runtime.Remoting.Channels.SoapServerFormatterSinkProvider ServerProv = new SoapServerFormatterSinkProvider();
                // The Low filter level limits which types the server sink will deserialize from
                // incoming SOAP messages.
                ServerProv.TypeFilterLevel = TypeFilterLevel.Low;

                IDictionary channelProperties = new Hashtable();
                channelProperties["port"] = "8002";
                channelProperties["name"] = "TorriNexRemoteBus";
                // With rejectRemoteRequests set to true, the channel accepts only local
                // connections, which matches the localhost URL used below.
                channelProperties["rejectRemoteRequests"] = true;

                    TcpChannel channel = new TcpChannel(channelProperties, ClientProv, ServerProv);
                    ChannelServices.RegisterChannel(channel, false);

                    // Singleton mode sends every call through the proxy to one shared server-side
                    // instance.
                    RemotingConfiguration.RegisterWellKnownServiceType(
                        typeof(TorriNexRemoteObjectClass)
                   , "TorriNexRemoteBus"
                   , WellKnownObjectMode.Singleton);

                    // Only the first match is watched, and the wait is skipped when no such
                    // process exists.
                    ps = System.Diagnostics.Process.GetProcessesByName(strSimulator);

                    if (ps.Length > 0)
                    {
                        // Any exception while polling ends the wait silently.
                        try
                        {
                            // Mono's WaitForExit returns at once for a process this one did not start.
                            while (!ps[0].HasExited) Thread.Sleep(500);
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        // The proxy connects back to this process's own channel, so the call runs
                        // in the singleton registered above, and any failure is swallowed.
                        TorriNexRemoteObjectClass remoteObject = (TorriNexRemoteObjectClass)Activator.GetObject(
                            typeof(TorriNexRemoteObjectClass)
                            ,
                            "tcp://localhost:8002/TorriNexRemoteBus"
                            );
                        // The value is passed by ref, so the call may write back into it, but the
                        // result is never read.
                        int iWindowsMessageReadTimeout = 0;

                        remoteObject.EndQosSetting(ref iWindowsMessageReadTimeout);
                    }
                    catch
                    {
                    }

                    mut.ReleaseMutex();
            }
            // This runs whether or not the mutex was acquired and frees this process's handle.
            mut.Close();

		}
	}
}
