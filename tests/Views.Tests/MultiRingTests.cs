/*
 * Edits the ring members of extension 101 from the Assistant toolbar, against a PBX XML server
 * running on a private copy of the shipped data. OnWindow polls for the modal ring-members window
 * and runs a test action on it, so it must be armed before the menu click that opens the window.
 * Each pass checks what the window shows, what the PBX data holds afterwards and what the client's
 * settings record.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Assistant;
using CtiClientCommon;
using ElriNia;
using PbxXml;
using TorvoTix.CtiClient;
using TorvoTix.CtiServer;
using Xunit;

namespace Views.Tests
{
    /// <summary>
    /// The multi-ring group of the client's extension, edited from the Assistant's menu on the PBX
    /// XML stand-in with its shipped data (101 rings 101 and 102).
    /// </summary>
    public class MultiRingTests
    {
        /// <summary>Runs the action on the ring-members window once it shows (it is modal).</summary>
        private static void OnWindow(Action<frmRingMembers> action)
        {
            // A window timer is used so its ticks run on the message loop that the modal window
            // keeps running.
            Timer t = new Timer { Interval = 100 };
            t.Tick += delegate
            {
                frmRingMembers w = Application.OpenForms.OfType<frmRingMembers>().FirstOrDefault(x => x.Visible);
                if (w == null)
                    return;
                // The timer is disposed before the action runs, so the action runs only once even
                // while the window stays open.
                t.Dispose();
                action(w);
            };
            t.Start();
        }

        [Fact]
        public void RingMembersArePutToThePbxAndARefusedNumberIsMarked()
        {
            // The PBX writes to a temporary copy, which leaves the shipped data untouched; the
            // copy is deleted in the finally block.
            string data = Path.Combine(Path.GetTempPath(), "pbxxml-" + Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PbxXml.data.xml"), data);
            var db = new PbxDatabase(data);
            var mgr = new CtiManager();
            // The manager's settings are kept here and restored when the test ends.
            CygSettings old = mgr.CygnusSettings;
            using (var pbx = new PbxXmlServer(0, "PBX_USER_PLACEHOLDER", "PBX_PASSWORD_PLACEHOLDER", db))
            {
                // The XML port is read from the running server, which was created with 0 as its
                // first argument.
                var settings = new CygSettings { ServerIP = "127.0.0.1", XmlPort = pbx.Port, WindowMode = GuiMode.Toolbar };
                mgr.CygnusSettings = settings;
                var client = Pbx.NewClient(Pbx.Dev("101"), LicenseMode.Basic, settings);
                client.LocalManager = mgr;
                client.Standalone = true; // no shared services address, as Initialize sets it
                var user = new UserSettings();
                Pbx.Set(client, "currentSettings", user);
                var f = (frmAssist)client.SwitchView();
                try
                {
                    f.Show();
                    // the toolbar lays itself out once started
                    Assert.True(Pbx.WaitFor(() => (bool)typeof(frmAssist).GetField("bStarting", Pbx.Any).GetValue(f)));
                    var menu = (ToolStripMenuItem)typeof(frmAssist).GetField("mnuMultiRing", Pbx.Any).GetValue(f);
                    Assert.True(menu.Enabled);

                    string shown = null;
                    OnWindow(w =>
                    {
                        // Each of the first three rows is read as Checked:Text, and the shipped
                        // data gives True:101,True:102,False:.
                        shown = string.Join(",", Enumerable.Range(1, 3).Select(n => Pbx.Find<CheckBox>(w, "chkInt" + n).Checked + ":" + Pbx.Find<TextBox>(w, "txtInt" + n).Text));
                        Pbx.Find<CheckBox>(w, "chkInt3").Checked = true;
                        Pbx.Find<TextBox>(w, "txtInt3").Text = "100";
                        Pbx.Find<Button>(w, "btnOK").PerformClick();
                    });
                    // This call blocks while the modal window is open, and the armed timer answers
                    // the window.
                    menu.PerformClick();
                    Assert.Equal("True:101,True:102,False:", shown);
                    // The PBX data now holds 100 in slot 3, and the client's zero-based
                    // RingParties has it at index 2.
                    Assert.Contains("<k k='3'>100</k>", db.Process("<get><mb mb='2063'><i i='0'/></mb></get>"));
                    Assert.Equal("100", client.CurSettings.RingParties[2]);

                    // reopened: the new member is shown; 555 is no extension of the PBX, which refuses it
                    bool marked = false, stayed = false;
                    OnWindow(w =>
                    {
                        shown = Pbx.Find<CheckBox>(w, "chkInt3").Checked + ":" + Pbx.Find<TextBox>(w, "txtInt3").Text;
                        Pbx.Find<CheckBox>(w, "chkInt4").Checked = true;
                        Pbx.Find<TextBox>(w, "txtInt4").Text = "555";
                        Pbx.Find<Button>(w, "btnOK").PerformClick();
                        // After OK with 555, the window must flag row 4 only and stay open; Cancel
                        // then closes it.
                        marked = Pbx.Find<Label>(w, "lblIntErr4").Visible && !Pbx.Find<Label>(w, "lblIntErr3").Visible;
                        stayed = w.Visible;
                        Pbx.Find<Button>(w, "btnCancel").PerformClick();
                    });
                    menu.PerformClick();
                    Assert.Equal("True:100", shown);
                    Assert.True(marked && stayed);
                    // The refused number is not stored: slot 4 stays empty both in the PBX and in
                    // RingParties[3].
                    Assert.Contains("<k k='4'></k>", db.Process("<get><mb mb='2063'><i i='0'/></mb></get>"));
                    Assert.Equal("", client.CurSettings.RingParties[3]);
                }
                finally
                {
                    // The window, the manager's settings and the data copy are cleaned up even
                    // when an assertion fails.
                    f.Dispose();
                    mgr.CygnusSettings = old;
                    File.Delete(data);
                }
            }
        }
    }
}
