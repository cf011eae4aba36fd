using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;
using ElriNia;
using TorvoTix.CtiServer;
using TorvoTix.UdpEvent;
using Client = TorvoTix.CtiClient.CtiClient;

namespace CtiClient.Tests
{
    /// <summary>
    /// What the start hands a client once the licence check grants (the tests begin behind it):
    /// the CTI server core on the TAPI stand-in in a fresh work folder, and a client holding one
    /// extension's device, wired as OpenDevice wires it.
    /// </summary>
    internal static class C4Session
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        internal static string StartServer(string extensions, string provider = "TAPI")
        {
            // A fresh server core for each test, as each start of the program has one.
            if (CtiManager.CurrentDevices != null && CtiManager.CurrentDevices.Count > 0)
                CtiManager.Shutdown();
            string work = Path.Combine(Path.GetTempPath(), "cticlient-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(work);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ini"), Path.Combine(work, "Settings.ini"));
            LogUtil.WorkingFolder = work;
            Environment.SetEnvironmentVariable("TAPI_STUB_EXTENSIONS", extensions);
            new CygSettings { ServerIP = "127.0.0.1" }.Save(Path.Combine(work, "Settings.xml"));
            if (CtiManager.Initialize(provider) < 2)
                throw new InvalidOperationException("the CTI server core did not start");
            return work;
        }

        internal static SelteLioDevice Dev(string number)
        {
            // A new start of the core lists its devices after those of the one shut down.
            return CtiManager.CurrentDevices.Cast<SelteLioDevice>().Last(d => d.Descriptor.Number == number);
        }

        internal static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, Any).SetValue(o, value);
        }

        /// <summary>Every control under c, depth first.</summary>
        internal static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> All(System.Windows.Forms.Control c)
        {
            foreach (System.Windows.Forms.Control x in c.Controls)
            {
                yield return x;
                foreach (System.Windows.Forms.Control y in All(x))
                    yield return y;
            }
        }

        internal static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, Any).GetValue(o);
        }

        /// <summary>Closes the first message box shown (with the given title, if one is given); the result gives its text, null until then.</summary>
        internal static Func<string> CatchMessageBox(string title = null)
        {
            string told = null;
            System.Windows.Forms.Timer watch = new System.Windows.Forms.Timer { Interval = 100 };
            watch.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm" && (title == null || f.Text == title));
                if (box == null)
                    return;
                watch.Stop();
                told = Get<string>(box, "msgbox_text");
                box.Close();
            };
            watch.Start();
            return () => told;
        }

        internal static object Call(object o, string method, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(method, Any, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>A client on the given device with its destination panels, as InitializeForms sets them up.</summary>
        internal static Client NewClient(SelteLioDevice dev)
        {
            Client client = new Client(null);
            client.CygnusSettings = new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Compact };
            Call(client, "SetupPanels");
            Set(client, "m_devDesc", dev.Descriptor);
            Set(client, "m_device", dev);
            Set(client, "m_curMask", dev.FeatureMask);
            dev.CallStateChange += (CallStateEvent)Delegate.CreateDelegate(typeof(CallStateEvent), client, "CallStateChange");
            dev.RemoveCall += (CallRemoveEvent)Delegate.CreateDelegate(typeof(CallRemoveEvent), client, "RemoveCall");
            return client;
        }

        private static TcpChannel clientChannel;

        /// <summary>A remoting channel on 127.0.0.1 on a free port, binary and with the type filter level that the program's host gives it (Full for Shared Services, Low for the client's InitSvc).</summary>
        internal static TcpChannel NewChannel(string name, TypeFilterLevel level = TypeFilterLevel.Full)
        {
            System.Collections.Hashtable props = new System.Collections.Hashtable();
            props["name"] = name;
            props["port"] = 0;
            props["bindTo"] = "127.0.0.1";
            props["machineName"] = "127.0.0.1";
            BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
            server.TypeFilterLevel = level;
            return new TcpChannel(props, new BinaryClientFormatterSinkProvider(), server);
        }

        /// <summary>The client process's channel (the start's InitSvc host), registered again whenever it no longer listens; returns its port.</summary>
        internal static int ClientChannel()
        {
            // A presence client takes over the first 127.0.0.1 channel, and stops or removes it when it shuts down.
            if (clientChannel == null || !Accepts(clientChannel))
            {
                if (ChannelServices.GetChannel("CtiClient") != null)
                    ChannelServices.UnregisterChannel(clientChannel);
                clientChannel = NewChannel("CtiClient", TypeFilterLevel.Low);
                ChannelServices.RegisterChannel(clientChannel, false);
            }
            return new Uri(clientChannel.GetUrlsForUri("x")[0]).Port;
        }

        private static bool Accepts(TcpChannel channel)
        {
            try
            {
                using (new System.Net.Sockets.TcpClient("127.0.0.1", new Uri(channel.GetUrlsForUri("x")[0]).Port))
                    return true;
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }

        /// <summary>Waits, pumping the window messages, until done or about ten seconds.</summary>
        internal static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        /// <summary>Answers the next modal dialog of type T, once it shows, with the given action.</summary>
        internal static void Answer<T>(Action<T> answer) where T : Form
        {
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
            t.Tick += delegate
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null)
                    return;
                t.Stop();
                t.Dispose();
                answer(f);
            };
            t.Start();
        }
    }
}
