using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using Microsoft.Win32;
using TorvoTix.UdpEvent;

// The Shared Services side, in an AppDomain of its own as in a process of its own: the CTI manager
// and the directory service published as the service publishes them (026 Utils.InitService), and
// the presence server on the same port.
public class ServiceSide : MarshalByRefObject
{
    static readonly object sync = new object();
    static ServiceSide side;
    static int port;

    public static int Port
    {
        get
        {
            lock (sync)
            {
                if (side == null)
                {
                    AppDomain d = AppDomain.CreateDomain("service", null, AppDomain.CurrentDomain.SetupInformation);
                    side = (ServiceSide)d.CreateInstanceAndUnwrap(typeof(ServiceSide).Assembly.FullName, typeof(ServiceSide).FullName);
                    port = side.Start();
                    // The registry values that the configuration tool reads point at it.
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\TorvoTix\CtiService"))
                    {
                        key.SetValue("Port", port.ToString());
                        key.SetValue("BindTo", "127.0.0.1");
                        key.SetValue("UseMachineName", bool.FalseString);
                    }
                }
                return port;
            }
        }
    }

    public static ElriNia.ICtiManager Manager
    {
        get
        {
            int p = Port;
            lock (sync)
            {
                if (ChannelServices.GetChannel("tests") == null)
                    ChannelServices.RegisterChannel(new TcpClientChannel("tests", new BinaryClientFormatterSinkProvider()), false);
            }
            return (ElriNia.ICtiManager)Activator.GetObject(typeof(ElriNia.ICtiManager), "tcp://127.0.0.1:" + p + "/CtiManager");
        }
    }

    public int Start()
    {
        string work = Path.Combine(Path.GetTempPath(), "svcconfig-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(work);
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ini"), Path.Combine(work, "Settings.ini"));
        LogUtil.WorkingFolder = work;
        LogUtil.LogPath = work;
        LogUtil.Initialize();
        TorvoTix.Directory.DirectoryService.DataFolder = work;
        Environment.SetEnvironmentVariable("TAPI_STUB_EXTENSIONS", "101,102,103,104");
        TorvoTix.CtiServer.CtiManager.Initialize("TAPI");

        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        IDictionary props = new Hashtable { { "port", p }, { "bindTo", "127.0.0.1" }, { "name", "SharedServices" } };
        ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(),
            new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full }), false);
        RemotingConfiguration.RegisterWellKnownServiceType(typeof(TorvoTix.CtiServer.CtiManager), "CtiManager", WellKnownObjectMode.Singleton);
        RemotingConfiguration.RegisterWellKnownServiceType(typeof(TorvoTix.Directory.DirectoryService), "RPDirectoryURI", WellKnownObjectMode.Singleton);
        new PresenceServer.PresenceServer("127.0.0.1", p.ToString());
        return p;
    }

    public override object InitializeLifetimeService() { return null; }
}

// One run of the configuration tool, in an AppDomain of its own as in a process of its own (the
// form registers its remoting channel once per process). It starts as Program.Main does.
public class ConfigSession : MarshalByRefObject
{
    Form form;

    public static ConfigSession Open(string pbx = "SV8100")
    {
        int port = ServiceSide.Port;
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        File.WriteAllText(Path.Combine(dir, "SvcConfig.ini"), Options(pbx));
        AppDomain d = AppDomain.CreateDomain("config-" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
        var s = (ConfigSession)d.CreateInstanceAndUnwrap(typeof(ConfigSession).Assembly.FullName, typeof(ConfigSession).FullName);
        s.Show();
        return s;
    }

    // Closes the form and ends the run as the end of the program's process does: its presence
    // client stops (the next run's client writes the same log).
    public static void End(ConfigSession s)
    {
        s.Close();
    }

    public static string Options(string pbx)
    {
        return "[Connection]\r\nPbxType=" + pbx + "\r\n[Features]\r\nTelephony=True\r\nPhoneSystem=True\r\nDialRules=True\r\nVoiceMail=True\r\nDevVersion=800\r\n";
    }

    public void Show()
    {
        Assembly exe = typeof(ServiceConfig.frmSvcConfig2).Assembly;
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix", "Shared Services");
        Directory.CreateDirectory(data);
        exe.GetType("ServiceConfig.OMHelper").GetField("DataPath", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, data);
        LogUtil.WorkingFolder = data;
        LogUtil.LogPath = Path.Combine(data, "ConfigLogs");
        LogUtil.Initialize();
        Constants.Strings.Initialize("Strings", AppDomain.CurrentDomain.BaseDirectory);
        form = new ServiceConfig.frmSvcConfig2();
        form.Show();
        Application.DoEvents();
    }

    Control Find(string name)
    {
        Control c = form.Controls.Find(name, true).FirstOrDefault();
        if (c == null) throw new ArgumentException("no control " + name + " on " + Page);
        return c;
    }

    public bool IsOpen { get { return !form.IsDisposed && form.Visible; } }

    public string Page { get { return form.Controls.Find("pnlMain", false)[0].Controls.Cast<Control>().Select(c => c.GetType().Name).FirstOrDefault(); } }

    public string Title { get { return Find("lblTitle").Text; } }

    // A left-hand page button, or a button on the form or on the page shown.
    public void Click(string name)
    {
        var ts = (ToolStrip)Find("tsLeft");
        if (ts.Items.ContainsKey(name)) ts.Items[name].PerformClick();
        else
        {
            var b = (Button)Find(name);
            b.PerformClick();
        }
        Application.DoEvents();
    }

    public string Get(string name)
    {
        Control c = Find(name);
        return c is CheckBox ? ((CheckBox)c).Checked.ToString() : c.Text;
    }

    public void Set(string name, string value)
    {
        Control c = Find(name);
        if (c is CheckBox) ((CheckBox)c).Checked = bool.Parse(value);
        else c.Text = value;
        Application.DoEvents();
    }

    public string[] Items(string name)
    {
        Control c = Find(name);
        if (c is ListView) return ((ListView)c).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        return ((ListBox)c).Items.Cast<object>().Select(i => i.ToString()).ToArray();
    }

    // Waits, with the form's messages running, until a page button is enabled.
    public bool WaitEnabled(string name, int seconds)
    {
        var ts = (ToolStrip)Find("tsLeft");
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!ts.Items[name].Enabled && DateTime.Now < end)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(50);
        }
        return ts.Items[name].Enabled;
    }

    public string[] Column(string grid, int column)
    {
        return ((DataGridView)Find(grid)).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
    }

    // Sorts a grid by a column, as a click on the column's header does.
    public void Sort(string grid, int column)
    {
        var g = (DataGridView)Find(grid);
        g.Sort(g.Columns[column], System.ComponentModel.ListSortDirection.Ascending);
        Application.DoEvents();
    }

    // Presses the mouse on the icon of a row of the presence page, then picks Reset on its menu.
    public void ResetIcon(int row)
    {
        Control page = Find("dgvDetails").Parent;
        BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
        page.GetType().GetMethod("dgvDetails_CellMouseDown", own).Invoke(page, new object[] { Find("dgvDetails"),
            new DataGridViewCellMouseEventArgs(2, row, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)) });
        ((ToolStripMenuItem)page.GetType().GetField("ResetToolStripMenuItem", own).GetValue(page)).PerformClick();
    }

    // The states that OK on the presence page sends with a custom icon.
    public string[] CustomImages()
    {
        Control page = Find("dgvDetails").Parent;
        var d = (PresenceCommon.PresenceStateDescriptor[])page.GetType().GetMethod("GetDescriptors", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null);
        return d.Where(x => x.HasCustomImage).Select(x => x.State.ToString()).ToArray();
    }

    public void Close()
    {
        if (!form.IsDisposed) form.Close();
        var client = (PresenceClient.PresenceClient)form.GetType().GetField("m_presClient", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        if (client != null) client.Shutdown();
    }

    public override object InitializeLifetimeService() { return null; }
}
