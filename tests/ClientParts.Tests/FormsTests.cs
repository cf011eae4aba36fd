using System;
using System.Linq;
using System.Windows.Forms;
using CtiClientCommon;
using Moq;
using Xunit;

namespace ClientParts.Tests
{
    /// <summary>The windows of these parts open from their resources under Xvfb.</summary>
    public class FormsTests
    {
        [Fact]
        public void WindowsOpenWithTheirResources()
        {
            Mock<ICtiClient> client = new Mock<ICtiClient>();
            CtiCallLog.frmCallLog log = new CtiCallLog.frmCallLog(client.Object);
            log.CtiProvider = client.Object;
            // The pop page loads from its owner, which the client sets before the page shows.
            Control[] controls = { log, new CtiCallLog.CallPrefs(), new CrmIntegration.PopPrefs { Owner = client.Object } };
            foreach (Control c in controls)
            {
                Form f = c as Form ?? new Form { Controls = { c } };
                f.Show();
                Application.DoEvents();
                Assert.True(c.Controls.Count > 0, c.GetType().Name);
                Assert.All(c.Controls.Cast<Control>(), k => Assert.True(k.Width > 0 && k.Height > 0, k.Name));
                f.Close();
                f.Dispose();
            }
        }
    }
}
