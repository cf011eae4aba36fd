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
    /// in HKCU\Software\TorvoTix\RemoteManager. It runs in an AppDomain of its own, as the phone
    /// client runs in a process of its own: the add-in reaches it only over remoting, and the
    /// channels of the add-in's domain are not the phone client's.
    /// </summary>
    public sealed class PhoneSide : MarshalByRefObject
    {
        private static PhoneSide s_host;
        private static int s_port;

        internal static PhoneSide Host { get { Start(); return s_host; } }

        internal static int Start()
        {
            if (s_host != null) return s_port;
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("HOME"));
            AppDomain d = AppDomain.CreateDomain("CtiPhone", null, AppDomain.CurrentDomain.SetupInformation);
            s_host = (PhoneSide)d.CreateInstanceAndUnwrap(typeof(PhoneSide).Assembly.FullName, typeof(PhoneSide).FullName);
            s_port = s_host.Listen();
            return s_port;
        }

        public int Listen()
        {
            // the phone client works in its program folder, where the server's Settings.ini lies
            TorvoTix.UdpEvent.LogUtil.WorkingFolder = AppDomain.CurrentDomain.BaseDirectory;
            TorvoTix.UdpEvent.LogUtil.Initialize();
            TcpListener l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            CtiManager.Initialize("TAPI");
            IDictionary props = new Hashtable();
            props["port"] = port;
            props["bindTo"] = "127.0.0.1";
            props["name"] = "CtiPhone";
            BinaryServerFormatterSinkProvider srv = new BinaryServerFormatterSinkProvider();
            srv.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
            ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(), srv), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(RmtMgr), "RmtMgr", WellKnownObjectMode.Singleton);
            CtiManager manager = new CtiManager();
            RemotingServices.Marshal(manager, "CtiManager");
            RmtMgr.CurrentManager = manager;
            return port;
        }

        /// <summary>The extension's device, as the phone client holds it once the server grants the open.</summary>
        public SelteLioDevice Grant(string ext)
        {
            SelteLioDeviceList devs = (SelteLioDeviceList)typeof(CtiManager)
                .GetField("devList", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            RmtMgr.CurrentDevice = ext == null ? null : devs.FindByNumber(ext);
            return RmtMgr.CurrentDevice;
        }

        public int Clients { get { return RmtMgr.ClientCount; } }

        public override object InitializeLifetimeService() { return null; }
    }

    internal static class Util
    {
        internal static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        internal static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        internal static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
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

namespace OutlookAddin.Tests
{
    using System.Collections.Generic;
    using AddinExpress.MSO;
    using CygnusAddIn;

    /// <summary>
    /// Outlook with one contact, and the add-in loaded into it as the loader does: AddinInitialize,
    /// Startup, then the explorer on the Contacts folder is activated.
    /// </summary>
    internal sealed class OutlookWithAddin : IDisposable
    {
        internal readonly Outlook.Application App = new Outlook.Application();
        internal readonly Outlook.ContactItem Contact;
        internal readonly Outlook.Explorer Explorer;
        internal readonly AddinModule Module;

        internal OutlookWithAddin(string settingsXml, string flagsIni, bool phoneSide = true)
        {
            Directory.CreateDirectory(Util.WorkPath);
            File.WriteAllText(Path.Combine(Util.WorkPath, "AddinSettings.xml"),
                "<?xml version=\"1.0\"?><AddinSettings>" + settingsXml + "</AddinSettings>");
            string flags = Path.Combine(Util.WorkPath, "AddinFlags.ini");
            if (flagsIni == null) File.Delete(flags); else File.WriteAllText(flags, flagsIni);

            Outlook.MAPIFolder contacts = App.GetNamespace("MAPI").GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
            Contact = (Outlook.ContactItem)contacts.Items.Add(Outlook.OlItemType.olContactItem);
            Contact.FullName = "Ann Smith";
            Contact.BusinessTelephoneNumber = "102";
            Contact.Save();
            Explorer = App.Explorers.Add(contacts, null);

            if (phoneSide)
            {
                // the phone side has no program: a real phone's path (RunningPhoneTests, or a run cut short) would
                // have the add-in, finding no process of its name, start that phone and wait for it for minutes
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\TorvoTix\CtiPhone", false);
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\TorvoTix\RemoteManager"))
                    k.SetValue("Port", PhoneSide.Start().ToString());
            }
            Module = new AddinModule();
            ADXHost.Connect(Module, App, "14.0.0.0");
            ADXHost.Startup(Module);
            ADXHost.ExplorerActivate(Module, Explorer);
        }

        internal object Client { get { return Util.Field(Module, "m_client"); } }

        internal string Status { get { return Util.Field(Module, "m_status").ToString(); } }

        internal void Select(object item)
        {
            Explorer.Selection.Clear();
            Explorer.Selection.Add(item);
            ADXHost.ExplorerSelectionChange(Module, Explorer);
        }

        /// <summary>
        /// The CTI server refuses to open a device without a PBX seat licence (none is made). What
        /// the client holds once an open is granted: the phone client's own device, handed on by
        /// RmtMgr.GetDevice over remoting (as AddInClient.Resume takes it), and its feature mask.
        /// </summary>
        internal SelteLioDevice GrantDevice(string ext)
        {
            Assert(Util.Call(Client, "Initialize"));
            SelteLioDevice held = PhoneSide.Host.Grant(ext);
            RmtMgr remote = (RmtMgr)Util.Field(Client, "m_remote");
            SelteLioDevice dev = remote.GetDevice();
            Util.SetField(Client, "m_device", dev);
            Util.SetField(Client, "m_devDesc", dev.Descriptor);
            Util.SetField(Client, "m_curMask", dev.FeatureMask);
            return held;
        }

        /// <summary>
        /// Also behind the seat licence: OpenDevice turns presence on when the granted licence holds
        /// SharedServices, and StartClient then posts MSG_PRESENCE (0x1003), which creates the
        /// presence client for the Shared Services address of the phone client's settings (here the
        /// test's presence server on 127.0.0.1). Waits until the client has found the extension's user.
        /// </summary>
        internal void GrantPresence(int port)
        {
            CygSettings settings = (CygSettings)Util.Field(Client, "m_settings");
            settings.ServiceIP = "127.0.0.1";
            settings.ServicePort = port;
            Util.SetField(Client, "m_enablePresence", true);
            Module.SendMessage(0x1003, IntPtr.Zero, IntPtr.Zero);
            if (!Util.PumpUntil(() => (bool)Util.Field(Client, "presenceClientReady"), 30000))
                throw new InvalidOperationException("no presence user");
        }

        /// <summary>A saved appointment in the calendar, an hour from now.</summary>
        internal Outlook.AppointmentItem Appointment(string subject)
        {
            Outlook.AppointmentItem a = (Outlook.AppointmentItem)App.GetNamespace("MAPI")
                .GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar).Items.Add(Outlook.OlItemType.olAppointmentItem);
            a.Subject = subject;
            a.Start = DateTime.Now.AddHours(1);
            a.End = a.Start.AddHours(1);
            a.Save();
            return a;
        }

        private static void Assert(object ok) { if (!(bool)ok) throw new InvalidOperationException("client did not connect"); }

        public void Dispose()
        {
            ADXHost.Quit(Module);
            PhoneSide.Host.Grant(null);
        }
    }
}
