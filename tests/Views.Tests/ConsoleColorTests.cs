/*
 * Tests the console's colour dialog. The first test builds a Window-mode client on extension 106
 * with a temporary working folder, then opens frmColor through the console's menu handler. A
 * WinForms timer drives the dialog: it picks the first swatch whose colour differs from the
 * current gradient start, clicks it and presses Save. The test then checks that colour on the
 * console panel and, after SaveSettings, in UserSettings.xml. The second test checks that the
 * gradient angle choices fit inside the dialog's client area.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using CtiClientCommon;
using CtiConsole;
using Draterio.Windows.Forms.EntryLib.v1;
using ElriNia;
using Xunit;
using Client = TorvoTix.CtiClient.CtiClient;

namespace Views.Tests
{
    /// <summary>
    /// The console's colours dialog: the colours chosen in frmColor become the console's and are
    /// saved with the user settings.
    /// </summary>
    public class ConsoleColorTests
    {
        [Fact]
        public void ChosenColoursAreAppliedAndSavedWithTheUserSettings()
        {
            // A fresh folder per run ensures the settings file read back was written by this test.
            string work = Path.Combine(Path.GetTempPath(), "console-colours-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(work);
            Client client = Pbx.NewClient(Pbx.Dev("106"), LicenseMode.Superior, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window });
            client.WorkingFolder = work;
            Pbx.Set(client, "currentSettings", new UserSettings());
            Color chosen = Color.Empty;
            // This is the WinForms timer, so Tick runs on the UI thread while the dialog is
            // showing.
            Timer driver = new Timer { Interval = 50 };
            driver.Tick += delegate
            {
                frmColor dlg = Application.OpenForms.OfType<frmColor>().FirstOrDefault();
                // Ticks every 50 ms until the dialog is up and visible.
                if (dlg == null || !dlg.Visible)
                    return;
                // Stopped first so later ticks cannot click the dialog again.
                driver.Stop();
                FlowLayoutPanel start = (FlowLayoutPanel)dlg.Controls.Find("flpStart", true)[0];
                // A swatch that differs from the current start colour makes the later assertions
                // show an actual change.
                Button swatch = start.Controls.OfType<ELContainer>().SelectMany(c => c.Controls.OfType<Button>())
                    .First(b => b.BackColor.ToArgb() != dlg.GradientStart.ToArgb());
                swatch.PerformClick();
                chosen = swatch.BackColor;
                ((Button)dlg.Controls.Find("btnSave", true)[0]).PerformClick();
            };

            // the forms and preference pages as the start creates them once the licence is granted
            client.InitializeForms();
            using (frmConsole f = (frmConsole)client.MainForm)
            {
                f.Show();
                Application.DoEvents();
                driver.Start();
                // The assertions below rely on this call returning only after the timer has
                // pressed Save.
                typeof(frmConsole).GetMethod("mnuChangeColor_Click", Pbx.Any).Invoke(f, new object[] { null, EventArgs.Empty });
                driver.Dispose();

                // chosen stays Empty if the timer never found the dialog.
                Assert.NotEqual(Color.Empty, chosen);
                ELRichPanel panel = (ELRichPanel)typeof(frmConsole).GetField("elRichPanel1", Pbx.Any).GetValue(f);
                // Colours are compared by ARGB, since Color equality also compares named and
                // unnamed state.
                Assert.Equal(chosen.ToArgb(), panel.ContainerStyle.BackgroundStyle.GradientStartColor.ToArgb());

                // SaveSettings writes UserSettings.xml into the working folder set above.
                client.GetType().GetMethod("SaveSettings", Pbx.Any).Invoke(client, null);
                using (StreamReader r = File.OpenText(Path.Combine(work, "UserSettings.xml")))
                    Assert.Equal(chosen.ToArgb(), ((UserSettings)new XmlSerializer(typeof(UserSettings)).Deserialize(r)).GradientStart);
            }
        }

        [Fact]
        public void GradientAngleChoicesLieInsideTheDialog()
        {
            using (frmColor dlg = new frmColor())
            {
                dlg.Show();
                Application.DoEvents();
                // The parent of rbBackward is the container of the angle choices.
                Control angles = dlg.Controls.Find("rbBackward", true)[0].Parent;
                Assert.True(dlg.ClientRectangle.Contains(angles.Bounds), angles.Bounds + " lies outside " + dlg.ClientRectangle);
            }
        }
    }
}
