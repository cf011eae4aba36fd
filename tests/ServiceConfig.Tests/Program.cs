using System.Linq;
using System.Windows.Forms;

/// <summary>
/// The configuration tool's own start (ServiceConfig's Main) in a process of its own, for the test
/// that the process ends: the O&amp;M login of the CygnusOM stand-in is entered on the Phone System
/// page, the feature codes are fetched on the Telephony page, and OK is pressed.
/// </summary>
static class Program
{
    [System.STAThread]
    static void Main()
    {
        string[] steps = { "btnPhone", "btnTelSettings", "btnFetch", "btnOK" };
        int step = 0;
        var timer = new Timer { Interval = 2000 };
        timer.Tick += delegate
        {
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (form == null) return;
            if (step == 1)
                foreach (string[] v in new[] { new[] { "txtIP", "127.0.0.1" }, new[] { "txtOMPort", "8010" }, new[] { "txtOMUser", "USER1" }, new[] { "txtOMPass", "1111" } })
                    form.Controls.Find(v[0], true)[0].Text = v[1];
            var left = (ToolStrip)form.Controls.Find("tsLeft", true)[0];
            if (left.Items.ContainsKey(steps[step])) left.Items[steps[step]].PerformClick();
            else ((Button)form.Controls.Find(steps[step], true)[0]).PerformClick();
            if (++step == steps.Length) timer.Stop();
        };
        timer.Start();
        typeof(ServiceConfig.frmSvcConfig2).Assembly.EntryPoint.Invoke(null, null);
    }
}
