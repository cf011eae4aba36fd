using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using TorvoTix.QuickMessage;
using Xunit;

// The windows and the remoting hosts are driven from one test thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickMessage.Tests
{
    /// <summary>
    /// Runs in its own AppDomain and hosts the services there as the Shared Services server does:
    /// a TCP remoting channel on 127.0.0.1 and the well-known RPQMsgSvc and RPChatSvc objects.
    /// </summary>
    public class ServiceHost : MarshalByRefObject
    {
        public int Start()
        {
            TcpChannel channel = NewChannel("SharedServices");
            ChannelServices.RegisterChannel(channel, false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(QMsgServiceImpl), "RPQMsgSvc", WellKnownObjectMode.Singleton);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ChatService), "RPChatSvc", WellKnownObjectMode.Singleton);
            QMsgServiceImpl.Initialize();
            ChatService.Initialize();
            return new Uri(channel.GetUrlsForUri("RPQMsgSvc")[0]).Port;
        }

        internal static TcpChannel NewChannel(string name)
        {
            Hashtable props = new Hashtable();
            props["name"] = name;
            props["port"] = 0;
            props["bindTo"] = "127.0.0.1";
            props["machineName"] = "127.0.0.1";
            BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
            server.TypeFilterLevel = TypeFilterLevel.Full;
            return new TcpChannel(props, new BinaryClientFormatterSinkProvider(), server);
        }

        /// <summary>Starts a host in a new AppDomain and returns the port of its channel.</summary>
        public static int StartInNewDomain(out AppDomain domain)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            domain = AppDomain.CreateDomain("SharedServices" + Guid.NewGuid(), null, setup);
            ServiceHost host = (ServiceHost)domain.CreateInstanceFromAndUnwrap(
                new Uri(typeof(ServiceHost).Assembly.CodeBase).LocalPath, typeof(ServiceHost).FullName);
            return host.Start();
        }

        private static bool clientChannel;

        /// <summary>The client side's channel, registered once as the client program does.</summary>
        public static void RegisterClientChannel()
        {
            if (!clientChannel)
            {
                ChannelServices.RegisterChannel(NewChannel("CtiClient"), false);
                clientChannel = true;
            }
        }
    }
}
