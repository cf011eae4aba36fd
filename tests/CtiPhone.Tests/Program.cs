using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ElriNia;
using TorvoTix.CtiServer;
using TorvoTix.UdpEvent;
using Startup = CtiPhone.Startup;

namespace CtiPhone.Tests
{
    /// <summary>
    /// Runs steps of CtiPhone.Startup.Run() in a process of its own (Run() itself ends by killing
    /// its process). Startup reads Config.ini and the default Settings.xml from the folder of the
    /// running program, so this exe runs from the test folder, where both are copied. Arguments:
    /// the scenario and the work folder; it prints "key=value" lines for the test to check.
    /// </summary>
    public static class Program
    {
        private const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        internal static void Set(string field, object value) { typeof(Startup).GetField(field, Statics).SetValue(null, value); }

        internal static T Get<T>(string field) { return (T)typeof(Startup).GetField(field, Statics).GetValue(null); }

        internal static T Call<T>(string method) { return (T)typeof(Startup).GetMethod(method, Statics).Invoke(null, null); }

        internal static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        internal static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, Members).SetValue(o, value);
        }

        internal static void Click(object o, string handler)
        {
            o.GetType().GetMethod(handler, Members).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        private static void Print(string key, object value)
        {
            Console.WriteLine(key + "=" + value);
        }

        private static readonly System.Collections.Generic.List<Form> seen = new System.Collections.Generic.List<Form>();

        /// <summary>Acts on each form of type T that opens, from the loop that shows it.</summary>
        private static void WhenOpen<T>(Action<T> act) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (T form in Application.OpenForms.OfType<T>().Where(f => f.Visible && !seen.Contains(f)).ToList())
                {
                    seen.Add(form);
                    act(form);
                }
            };
            timer.Start();
        }

        /// <summary>Message boxes are answered with their first button; their texts are printed.</summary>
        private static void AnswerMessageBoxes()
        {
            WhenOpen<Form>(f =>
            {
                if (!f.GetType().Name.Contains("MessageBox"))
                {
                    seen.Remove(f);
                    return;
                }
                Print("message", f.Text + ": " + Field<string>(f, "msgbox_text"));
                f.Controls.OfType<Button>().First().PerformClick();
            });
        }

        private static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        [STAThread]
        public static int Main(string[] args)
        {
            string work = args[1];
            LogUtil.WorkingFolder = work;
            LogUtil.LogPath = Path.Combine(work, "logfiles");
            LogUtil.Initialize();
            Set("workPath", work);
            Set("settings", new CygSettings());
            Constants.Strings.Initialize("Strings", Application.StartupPath);
            AnswerMessageBoxes();
            switch (args[0])
            {
                case "wizard": Wizard(); break;
                case "handoff": Handoff(); break;
                case "port": Port(); break;
                case "trial": Trial(int.Parse(args[2])); break;
                case "call": Call(); break;
            }
            Console.Out.Flush();
            Environment.Exit(0);
            return 0;
        }

        /// <summary>First start: no settings of its own, the wizard, then the next start.</summary>
        private static void Wizard()
        {
            Print("firstLoad", Call<bool>("LoadSettings"));
            Print("initSvc", Call<bool>("InitSvc"));
            WhenOpen<TorvoTix.CtiClient.frmConfig>(wizard =>
            {
                Field<TextBox>(wizard, "txtIP").Text = "127.0.0.1";
                Field<TextBox>(wizard, "txtCtiPort").Text = "8282";
                Field<RadioButton>(wizard, "rbCti").Checked = true;
                Field<TextBox>(wizard, "txtExt").Text = "102";
                Click(wizard, "wizSetup_Finish");
            });
            Print("wizard", Call<bool>("ShowConfigWizard"));
            Print("nextLoad", Call<bool>("LoadSettings"));
            Print("extension", Get<CygSettings>("settings").CtiExtension);
        }

        /// <summary>
        /// This copy is the first (mutex and remoting host); CtiPhone.exe's own Main then starts
        /// in a second AppDomain on another thread (Mono shares a named mutex between the domains
        /// of a process, and a thread that holds it may take it again), finds this copy running,
        /// wakes it through its RmtMgr and returns.
        /// </summary>
        private static void Handoff()
        {
            Print("firstIsDuplicate", Call<bool>("PrevInstance"));
            Call<bool>("InitSvc");
            Thread second = new Thread(() => AppDomain.CreateDomain("second").ExecuteAssembly(typeof(Startup).Assembly.Location));
            second.Start();
            Print("signalled", RmtMgr.Signal.WaitOne(30000) && RmtMgr.StartGui);
            Print("secondReturned", second.Join(10000));
        }

        /// <summary>
        /// The remoting port that InitSvc opens, called as the Outlook add-in calls it: a plain call
        /// is answered; an object reference sent to it, here a handler for CtiManager's user
        /// events, is refused.
        /// </summary>
        private static void Port()
        {
            Call<bool>("InitSvc");
            ICtiManager manager = (ICtiManager)Activator.GetObject(typeof(ICtiManager), "tcp://localhost:" + Get<int>("localPort") + "/CtiManager");
            Print("version", manager.GetVersion() != null);
            try
            {
                manager.OnCtiUserAdded += UserAdded;
                Print("handler", "taken");
            }
            catch (Exception e)
            {
                Print("handler", e.GetType().Name);
            }
        }

        private static void UserAdded(CtiUser user) { }

        /// <summary>Startup.Initialize in trial mode, after the given number of earlier starts.</summary>
        private static void Trial(int earlierStarts)
        {
            Get<CygSettings>("settings").TrialMode = true;
            Get<CygSettings>("settings").ServerIP = "127.0.0.1";
            Get<CygSettings>("settings").CtiMode = true;
            Call<bool>("InitSvc");
            for (int i = 0; i < earlierStarts; i++)
                new clsTrialPeriod(clsTrialPeriod.TrialApps.Cygnus, 60, 999);
            Set("myClient", new TorvoTix.CtiClient.CtiClient((Form)null));
            Print("initialized", Call<bool>("Initialize"));
        }

        /// <summary>
        /// Behind the licence check: the client holds extension 101 as OpenDevice hands it over
        /// once the seat licence is granted, and the main window of the Toolbar view is the
        /// Assistant; a number dialled from its dial box calls extension 102, so do a speed dial and
        /// an alternate number from its directory drop-down, a call from 102 is answered and
        /// transferred to 103.
        /// </summary>
        private static void Call()
        {
            CygSettings settings = Get<CygSettings>("settings");
            settings.ServerIP = "127.0.0.1";
            settings.CtiMode = true;
            settings.CtiExtension = "101";
            settings.WindowMode = GuiMode.Toolbar;
            settings.License = LicenseMode.Basic;
            Call<bool>("InitSvc");
            Get<ICtiManager>("myManager").Initialize();
            TorvoTix.CtiClient.CtiClient client = new TorvoTix.CtiClient.CtiClient((Form)null);
            Set("myClient", client);
            Print("clientInitialized", client.Initialize(settings, Get<int>("localPort"), "CALTETIX"));

            SelteLioDevice a = CtiManager.CurrentDevices.Cast<SelteLioDevice>().First(d => d.Descriptor.Number == "101");
            SelteLioDevice b = CtiManager.CurrentDevices.Cast<SelteLioDevice>().First(d => d.Descriptor.Number == "102");
            SetField(client, "m_devDesc", a.Descriptor);
            SetField(client, "m_device", a);
            SetField(client, "m_curMask", a.FeatureMask);
            client.CurrentLicense = settings.License;
            a.CallStateChange += (CallStateEvent)Delegate.CreateDelegate(typeof(CallStateEvent), client, "CallStateChange");
            a.RemoveCall += (CallRemoveEvent)Delegate.CreateDelegate(typeof(CallRemoveEvent), client, "RemoveCall");
            CallDescriptor offered = null;
            b.CallStateChange += d => { if (d.State == CallStates.Offering) offered = d; };

            client.InitializeForms();
            Form main = client.MainForm;
            client.LoadPreferences(Environment.UserName, "101");
            Print("mainForm", main.GetType().FullName);
            main.Show();
            WaitFor(() => main.Visible);

            Field<ComboBox>(main, "cbNumber").Text = "102";
            Click(main, "btnDial_Click");
            Print("rings", WaitFor(() => offered != null));
            Print("callButton", WaitFor(() => Field<ToolStrip>(main, "tbCalls").Items.Cast<ToolStripItem>()
                .Any(i => i.Tag is CtiClientCommon.CallTableEntry && ((CtiClientCommon.CallTableEntry)i.Tag).FirstCall.CalledID == "102")));
            b.answer();
            Print("connected", WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Connected));
            Click(main, "tbHold_Click");
            Print("held", WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.OnHold));
            Field<ToolStrip>(main, "tbCalls").Items.Cast<ToolStripItem>().First(i => i.Tag is CtiClientCommon.CallTableEntry).PerformClick();
            Print("retrieved", WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Connected));
            Click(main, "tbDrop_Click");
            Print("dropped", WaitFor(() => client.CallEntries.Count == 0));

            // A speed dial (a contact as the directory's "add to speed dial" hands it to the client)
            // is dialled with a double click in the directory drop-down; its mobile number, picked
            // in the drop-down, with the drop-down's Dial command.
            SelteLioDevice c = CtiManager.CurrentDevices.Cast<SelteLioDevice>().First(d => d.Descriptor.Number == "103");
            CallDescriptor transferred = null;
            c.CallStateChange += d => { if (d.State == CallStates.Offering) transferred = d; };
            TorvoTix.Directory.ContactItem contact = new TorvoTix.Directory.ContactItem(new TorvoTix.Directory.FullName("Bob", "Ray"), "102");
            contact.AlternateNumbers.Add(new TorvoTix.Directory.AlternateNumber("Mobile", "103"));
            client.AddToSpeedDial(contact);
            b.drop();
            WaitFor(() => b.Descriptor.CurrentState == DeviceStates.Idle);
            offered = null;
            // the dial button turns from Hang Up back to Dial on the toolbar's refresh
            WaitFor(() => Field<Button>(main, "btnDial").Image == Field<Image>(main, "imgDial"));
            Click(main, "TreeDropDown_DoubleClick");
            Print("speedDial", WaitFor(() => offered != null));
            Click(main, "tbDrop_Click");
            WaitFor(() => client.CallEntries.Count == 0 && Field<Button>(main, "btnDial").Image == Field<Image>(main, "imgDial"));
            TreeView tree = Field<UtilityLibrary.Combos.TreeCombo>(main, "cbtDir").TreeDropDown;
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => n.Tag == contact).Nodes[0];
            Click(main, "TreeDropDown_Click");
            Click(main, "mnuDirDial_Click");
            Print("directory", WaitFor(() => transferred != null));
            Click(main, "tbDrop_Click");
            WaitFor(() => client.CallEntries.Count == 0);
            transferred = null;

            // 102 calls 101: answered from the toolbar, then transferred to 103 from the transfer panel.
            b.drop();
            c.drop();
            WaitFor(() => b.Descriptor.CurrentState == DeviceStates.Idle && c.Descriptor.CurrentState == DeviceStates.Idle);
            b.dial("101");
            Print("incoming", WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Offering));
            // the toolbar ignores clicks for 3 s after the call button's click
            WaitFor(() => !Field<System.Windows.Forms.Timer>(main, "tmrDelay").Enabled);
            Click(main, "tbAnswer_Click");
            Print("answered", WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Connected));
            Click(main, "tbTransfer_Click");
            Control panel = Field<Control>(client, "transferPanel");
            Field<ComboBox>(panel, "txtDest").Text = "103";
            Click(panel, "btnBlind_Click");
            Print("transferred", WaitFor(() => transferred != null && client.CallEntries.Count == 0));
        }
    }
}
