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
            mut = new Mutex(false, "TorriNex");
            if (mut.WaitOne(0, false))
            {
                // Create Channel
                System.Runtime.Remoting.Channels.SoapClientFormatterSinkProvider ClientProv = new SoapClientFormatterSinkProvider();
                System.Runtime.Remoting.Channels.SoapServerFormatterSinkProvider ServerProv = new SoapServerFormatterSinkProvider();
                ServerProv.TypeFilterLevel = TypeFilterLevel.Low;

                IDictionary p1 = new Hashtable();
                p1["port"] = "8002";
                p1["name"] = "TorriNexRemoteBus";
                p1["rejectRemoteRequests"] = true;

                    TcpChannel n1 = new TcpChannel(p1, ClientProv, ServerProv);
                    ChannelServices.RegisterChannel(n1, false);

                    RemotingConfiguration.RegisterWellKnownServiceType(
                        typeof(TorriNexRemoteObjectClass)
                   , "TorriNexRemoteBus"
                   , WellKnownObjectMode.Singleton);

                    ps = System.Diagnostics.Process.GetProcessesByName(strSimulator);

                    if (ps.Length > 0)
                    {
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
                        TorriNexRemoteObjectClass test2 = (TorriNexRemoteObjectClass)Activator.GetObject(
                            typeof(TorriNexRemoteObjectClass)
                            ,
                            "tcp://localhost:8002/TorriNexRemoteBus"
                            );
                        int iWindowsMessageReadTimeout = 0;

                        test2.EndQosSetting(ref iWindowsMessageReadTimeout);
                    }
                    catch
                    {
                    }

                    mut.ReleaseMutex();
            }
            mut.Close();

		}
	}
}
