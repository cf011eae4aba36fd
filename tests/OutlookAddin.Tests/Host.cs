using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ElriNia;
using TorvoTix.CtiServer;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAddin.Tests
{
    /// <summary>
    /// The phone client's side, as 068's Startup sets it up: a TCP channel on 127.0.0.1, RmtMgr as
    /// the well-known "RmtMgr", a CtiManager over the TAPI stand-in as "CtiManager", and the port
    /// in HKCU\Software\TorvoTix\RemoteManager.
    /// </summary>
    internal static class PhoneSide
    {
        private static int s_port;
        internal static CtiManager Manager;

        internal static int Start()
        {
            if (s_port != 0) return s_port;
            // the phone client sets its working folder before it starts the CTI server
            string work = Path.Combine(Path.GetTempPath(), "OutlookAddin.Tests.Phone");
            Directory.CreateDirectory(work);
            TorvoTix.UdpEvent.LogUtil.WorkingFolder = work;
            TorvoTix.UdpEvent.LogUtil.Initialize();
            CtiManager.Initialize("TAPI");
            TcpListener l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            s_port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            IDictionary props = new Hashtable();
            props["port"] = s_port;
            props["bindTo"] = "127.0.0.1";
            props["name"] = "CtiPhone";
            BinaryServerFormatterSinkProvider srv = new BinaryServerFormatterSinkProvider();
            srv.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
            ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(), srv), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(RmtMgr), "RmtMgr", WellKnownObjectMode.Singleton);
            Manager = new CtiManager();
            RemotingServices.Marshal(Manager, "CtiManager");
            RmtMgr.CurrentManager = Manager;
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\TorvoTix\RemoteManager"))
                k.SetValue("Port", s_port.ToString());
            return s_port;
        }
    }

    internal static class Util
    {
        internal static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        internal static object Prop(object o, string name)
        {
            return o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o, null);
        }

        /// <summary>Pumps the window messages of this thread until done() or the timeout.</summary>
        internal static bool PumpUntil(Func<bool> done, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>The per-user folder the add-in works in (LocalApplicationData\CALTETIX-i\PC Phone).</summary>
        internal static string WorkPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CALTETIX-i", "PC Phone"); }
        }
    }
}
