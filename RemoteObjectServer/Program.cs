using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;

namespace RemoteObject
{
	/// <summary>
	/// Start of RemoteObjectServer.exe: publishes RemoteObjectClass on
	/// tcp://localhost:38632/CygnusClientRemoteBus, where 076 RemoteAppDomainClass finds it, and serves
	/// until the client it keeps alive exits (CoreStartKeepAlive) or 079/068 end the process.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			SoapClientFormatterSinkProvider clientProv = new SoapClientFormatterSinkProvider();
			SoapServerFormatterSinkProvider serverProv = new SoapServerFormatterSinkProvider();
			serverProv.TypeFilterLevel = TypeFilterLevel.Full;

			IDictionary props = new Hashtable();
			props["port"] = "38632";
			props["name"] = "CygnusClientRemoteBus";
			props["rejectRemoteRequests"] = true;
			ChannelServices.RegisterChannel(new TcpChannel(props, clientProv, serverProv), false);

			RemotingConfiguration.RegisterWellKnownServiceType(
				typeof(RemoteObjectClass), "CygnusClientRemoteBus", WellKnownObjectMode.Singleton);

			Thread.Sleep(Timeout.Infinite);
		}
	}
}
