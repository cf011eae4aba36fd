/*
 * Constructs each window and page of CtiClientCommon and wraps bare controls in a Form. It shows
 * each one, checks it is visible and its direct children have a nonzero size, then closes and
 * disposes it. It ends by reading two resources used elsewhere.
 */
using System;
using System.Windows.Forms;
using CtiClientCommon;
using Moq;
using Xunit;

namespace ClientCommon.Tests
{
    /// <summary>Every window and page of the library builds from its resources and shows.</summary>
    public class FormsTests
    {
        [Fact]
        public void EachWindowOpensFromItsResources()
        {
            // A loose Moq mock, so any member the forms call returns a default value.
            var client = new Mock<ICtiClient>();
            TorvoTix.Directory.ContactDirectory dir = new TorvoTix.Directory.DirProviderXml().newDirectory();
            Control[] all =
            {
                new frmLicense(), new frmLicense2(), new frmCapture(), new frmNewAlt(), new frmCSVChgMapping(),
                new frmPlayback(), new frmPhoneMsg { CtiApplication = client.Object },
                new frmMessages(new VoicemailHandler(), client.Object),
                new CSVFileLocImp(), new CSVSelFields(), new CSVExpFields(), new GenericPanel(client.Object),
                new ToolPrefs(), new VideoPrefs(), new CSVFileLocExp(), new frmNote(), new frmAbout(new Form(), "1.0", "Extra"),
                new frmDirMaint(dir, dir.Entries, null, true, false, false), new frmContactMaint(dir, null, true),
                new frmRmtChoose(), new frmVideo(), new frmDialpad { Client = client.Object }, new frmAction("Version 2 is available"),
            };
            foreach (Control c in all)
            {
                // Forms show as themselves; pages and panels need a host form.
                Form f = c as Form ?? new Form { Controls = { c } };
                f.Show();
                // Lets pending messages run so loading and layout happen before sizes are read.
                Application.DoEvents();
                Assert.True(f.Visible, c.GetType().Name);
                foreach (Control child in c.Controls)
                    Assert.True(child.Width > 0 && child.Height > 0, c.GetType().Name + "." + child.Name);
                f.Close();
                f.Dispose();
            }
            // the shared images and the new-message sound other parts read
            Assert.NotNull(CtiClientCommon.Properties.Resources.B_PhMsg48);
            Assert.True(CtiClientCommon.Properties.Resources.NewTextMessage.Length > 44);
        }
    }
}
