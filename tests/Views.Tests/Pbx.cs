using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ElriNia;
using TorvoTix.CtiServer;
using TorvoTix.UdpEvent;
using Client = TorvoTix.CtiClient.CtiClient;

namespace Views.Tests
{
    /// <summary>
    /// The PBX behind the views: the CTI server core on the TAPI stand-in (extensions 101-111 with their phones),
    /// started once, and the client engine holding one extension's device as OpenDevice hands it
    /// over once the licence check has granted.
    /// </summary>
    internal static class Pbx
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private static readonly Lazy<bool> started = new Lazy<bool>(Start);

        private static bool Start()
        {
            string work = Path.Combine(Path.GetTempPath(), "views-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(work);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ini"), Path.Combine(work, "Settings.ini"));
            LogUtil.WorkingFolder = work;
            Environment.SetEnvironmentVariable("TAPI_STUB_EXTENSIONS", "101,102,103,104,105,106,107,108,109,110,111");
            // each extension with its phone, paired under the PC Phone's provider name
            Environment.SetEnvironmentVariable("TAPI_STUB_PHONES", "1");
            new CygSettings { ServerIP = "127.0.0.1" }.Save(Path.Combine(work, "Settings.xml"));
            return CtiManager.Initialize("CALTETIX") >= 11;
        }

        internal static SelteLioDevice Dev(string number)
        {
            if (!started.Value)
                throw new InvalidOperationException("the TAPI stand-in did not start");
            return CtiManager.CurrentDevices.Cast<SelteLioDevice>().First(d => d.Descriptor.Number == number);
        }

        internal static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, Any).SetValue(o, value);
        }

        /// <summary>The client on the given device, with the licence bits that the check granted.</summary>
        internal static Client NewClient(SelteLioDevice device, LicenseMode granted, CygSettings settings)
        {
            Client client = new Client(null);
            client.CygnusSettings = settings;
            Set(client, "m_license", granted);
            client.GetType().GetMethod("SetupPanels", Any).Invoke(client, null);
            Set(client, "m_devDesc", device.Descriptor);
            Set(client, "m_device", device);
            Set(client, "m_curMask", device.FeatureMask);
            device.CallStateChange += (CallStateEvent)Delegate.CreateDelegate(typeof(CallStateEvent), client, "CallStateChange");
            device.RemoveCall += (CallRemoveEvent)Delegate.CreateDelegate(typeof(CallRemoveEvent), client, "RemoveCall");
            device.LampChanged += (LampChangeEvent)Delegate.CreateDelegate(typeof(LampChangeEvent), client, "LampChange");
            device.DisplayChanged += (DisplayChangeEvent)Delegate.CreateDelegate(typeof(DisplayChangeEvent), client, "DisplayChange");
            return client;
        }

        /// <summary>Waits (bounded) while pumping the window's messages.</summary>
        /// <summary>The control of that name anywhere on the form.</summary>
        internal static T Find<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }

        internal static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(25);
            }
            return done();
        }
    }
}
