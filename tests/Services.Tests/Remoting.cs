/*
 * Hosts the profiles and presence servers for the tests in a second AppDomain and tells the tests
 * their port. Port creates that domain once under a lock and calls Start through a proxy, so the
 * server channel is registered in the new domain. RegisterClientChannel adds the tests' own
 * channel, named "tests", at most once in the calling domain. MinuteCheck forwards to the host
 * instance, so the reflection into the presence server's static state runs in the domain where
 * that state lives.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using AppLogger;

// The Shared Services side runs in an AppDomain of its own, as it runs in a process of its own:
// the clients' remoting set-up replaces the channels of the domain they run in.
public class ServicesHost : MarshalByRefObject
{
    /// <summary>
    /// Guards the creation of the host and the client channel registration.
    /// </summary>
    static readonly object sync = new object();
    static ServicesHost host;
    static int port;

    public static int Port
    {
        get
        {
            lock (sync)
            {
                if (host == null)
                {
                    // Reusing the current setup lets the new domain load the same assemblies and
                    // configuration.
                    AppDomain d = AppDomain.CreateDomain("services", null, AppDomain.CurrentDomain.SetupInformation);
                    // ServicesHost derives from MarshalByRefObject, so this returns a proxy and
                    // Start runs inside the new domain.
                    host = (ServicesHost)d.CreateInstanceAndUnwrap(typeof(ServicesHost).Assembly.FullName, typeof(ServicesHost).FullName);
                    port = host.Start();
                }
                return port;
            }
        }
    }

    public static void RegisterClientChannel()
    {
        lock (sync)
        {
            // Registering a second channel under the same name throws, so a later call returns
            // early.
            if (ChannelServices.GetChannel("tests") != null) return;
            // Port 0 lets the system pick a listening port, bound to loopback only.
            IDictionary props = new Hashtable { { "port", 0 }, { "bindTo", "127.0.0.1" }, { "name", "tests" } };
            // Full type filtering on the server sink lets delegates and object references for
            // events be deserialized.
            ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(),
                new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full }), false);
        }
    }

    /// <summary>
    /// Binds port 0, reads the port the system chose and releases it for the caller to reuse.
    /// </summary>
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    // Registers the service port on 127.0.0.1 and starts the profiles and presence servers on it.
    public int Start()
    {
        int p = FreePort();
        IDictionary props = new Hashtable { { "port", p }, { "bindTo", "127.0.0.1" }, { "name", "services" } };
        ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(),
            new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full }), false);
        // One log folder per port keeps separate runs apart.
        string logs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "services-" + p);
        new ProfilesManager.ProfilesServer("127.0.0.1", p.ToString(), new Logger("ProfilesServer", logs));
        new PresenceServer.PresenceServer("127.0.0.1", p.ToString(), true);
        return p;
    }

    // The presence server runs this check each minute on its timer.
    public void RunMinuteCheck()
    {
        // Reads the static PresenceDir field of the Publics type, then invokes the non-public
        // CheckForStateChanges on that instance.
        System.Type glueType = typeof(PresenceServer.PresenceGlue);
        const System.Reflection.BindingFlags any = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        object glue = glueType.Assembly.GetType("PresenceServer.Publics").GetField("PresenceDir", any).GetValue(null);
        glueType.GetMethod("CheckForStateChanges", any).Invoke(glue, null);
    }

    /// <summary>
    /// host is set only after Port has been read, so this must follow Server().
    /// </summary>
    public static void MinuteCheck() { host.RunMinuteCheck(); }

    /// <summary>
    /// A null lease keeps the host alive however long the tests are idle.
    /// </summary>
    public override object InitializeLifetimeService() { return null; }
}
