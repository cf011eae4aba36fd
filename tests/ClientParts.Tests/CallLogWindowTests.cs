/*
 * Builds frmCallLog with a mocked client: settings XML, when given, is loaded before the log and
 * provider are set, then initialize and Show. The dial tests fake a right click by invoking the
 * private dgvCalls_CellMouseUp and read the private mnuDial item, checking when it is enabled and
 * that it routes the number to InitiateDial. Column choices are saved with SaveSettings and fed to
 * a second form through LoadSettings. The archive test answers frmArchiveLog from the menu and
 * checks the CSV and the zip of recordings.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CtiCallLog;
using CtiClientCommon;
using ElriNia;
using Moq;
using LogEntry = ElriNia.LogEntry;
using CallLog = ElriNia.CallLog;
using Xunit;

namespace ClientParts.Tests
{
    /// <summary>The call log window as the client makes it (075 CreateCallLogForm): dial from a row, column settings.</summary>
    public class CallLogWindowTests
    {
        static frmCallLog Open(Mock<ICtiClient> client, string settingsXml, params LogEntry[] entries)
        {
            CallLog log = new CallLog(null, null);
            foreach (LogEntry e in entries) log.addEntry(e);
            frmCallLog form = new frmCallLog(client.Object);
            // Settings must be read before CurrentLog and initialize; null skips them, as a first
            // run would.
            if (settingsXml != null)
            {
                XmlTextReader reader = new XmlTextReader(new StringReader(settingsXml));
                form.LoadSettings(reader);
                reader.Close();
            }
            form.CurrentLog = log;
            form.CtiProvider = client.Object;
            form.initialize();
            form.Show();
            Application.DoEvents();
            return form;
        }

        static CallLogList List(frmCallLog form) { return Find<CallLogList>(form); }

        /// <summary>
        /// Depth-first search returning the first control of type T, or null when none exists.
        /// </summary>
        static T Find<T>(Control c) where T : Control
        {
            foreach (Control k in c.Controls)
            {
                if (k is T) return (T)k;
                T t = Find<T>(k);
                if (t != null) return t;
            }
            return null;
        }

        static LogEntry Entry(string number)
        {
            return new LogEntry { Outbound = false, Duration = 10, Number = number, Name = "N" + number, Date = DateTime.Now };
        }

        static Mock<ICtiClient> Client(bool busy)
        {
            Mock<ICtiClient> client = new Mock<ICtiClient>();
            // Provider is a Moq mock of the SelteLioDevice class with nothing set up.
            client.Setup(c => c.Provider).Returns(new Mock<SelteLioDevice>().Object);
            // When not busy ActiveCall is left unset, so the mock returns null and no call is
            // active.
            if (busy) client.Setup(c => c.ActiveCall).Returns(new CallDescriptor());
            return client;
        }

        static void RightClick(CallLogList list, int row)
        {
            DataGridView grid = Find<DataGridView>(list);
            // Clears any selection so only the given row is selected when the handler runs.
            grid.ClearSelection();
            grid.Rows[row].Selected = true;
            MethodInfo up = typeof(CallLogList).GetMethod("dgvCalls_CellMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
            // Right button at cell column 2 of the row, local point (1,1), one click.
            up.Invoke(list, new object[] { grid, new DataGridViewCellMouseEventArgs(2, row, 1, 1, new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0)) });
        }

        static ToolStripMenuItem DialItem(CallLogList list)
        {
            return (ToolStripMenuItem)typeof(CallLogList).GetField("mnuDial", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
        }

        [Fact]
        public void DialFromARowCallsTheNumberThroughTheClient()
        {
            Mock<ICtiClient> client = Client(false);
            using (frmCallLog form = Open(client, null, Entry("0312345678")))
            {
                CallLogList list = List(form);
                RightClick(list, 0);
                // With no active call and a dialable number, the menu item is enabled and clicking
                // it passes the number unchanged to InitiateDial.
                Assert.True(DialItem(list).Enabled);
                DialItem(list).PerformClick();
                client.Verify(c => c.InitiateDial("0312345678"), Times.Once());
            }
        }

        [Fact]
        public void NoDialWhileACallIsActiveOrTheNumberIsNotDialable()
        {
            Mock<ICtiClient> busy = Client(true);
            using (frmCallLog form = Open(busy, null, Entry("201")))
            {
                RightClick(List(form), 0);
                // An active call disables Dial whatever the number.
                Assert.False(DialItem(List(form)).Enabled);
            }
            Mock<ICtiClient> idle = Client(false);
            using (frmCallLog form = Open(idle, null, Entry("Private")))
            {
                RightClick(List(form), 0);
                // With no call active, the "Private" number alone still disables Dial.
                Assert.False(DialItem(List(form)).Enabled);
            }
        }

        [Fact]
        public void ColumnChoicesAreSavedAndRestored()
        {
            Mock<ICtiClient> client = Client(false);
            string xml;
            using (frmCallLog form = Open(client, null, Entry("201")))
            {
                CallLogList list = List(form);
                DataGridView grid = Find<DataGridView>(list);
                // Hide the name column (5) and widen the number column (4), as the column dialog and the grid do.
                list.UpdateVisibility(new[] { true, true, true, true, true, false, true, true, true });
                grid.Columns[5].Width = 150;
                StringWriter sw = new StringWriter();
                XmlTextWriter writer = new XmlTextWriter(sw);
                // The writer is flushed so the StringWriter holds all the XML before it is read.
                form.SaveSettings(writer);
                writer.Flush();
                xml = sw.ToString();
            }
            using (frmCallLog form = Open(client, xml, Entry("201")))
            {
                DataGridView grid = Find<DataGridView>(List(form));
                Assert.False(grid.Columns[6].Visible);
                Assert.Equal(150, grid.Columns[5].Width);
                // Column 5 stays visible, so the hidden flag landed on column 6 only.
                Assert.True(grid.Columns[5].Visible);
            }
        }
            /// <summary>
            /// The archive dialog is answered from inside the menu click, with the CSV path set and
            /// recordings ticked, then OK.
            /// </summary>
            [Fact]
        public void ArchiveFromTheMenuZipsTheRecordings()
        {
            string folder = Path.Combine(Path.GetTempPath(), "archive-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            string recording = Path.Combine(folder, "call201.wav");
            File.WriteAllBytes(recording, new byte[] { 1, 2, 3, 4 });
            LogEntry entry = Entry("201");
            entry.AudioFile = recording;
            try
            {
                using (frmCallLog form = Open(Client(false), null, entry))
                using (new Dialogs(f =>
                {
                    frmArchiveLog archive = f as frmArchiveLog;
                    // Any other window is left alone.
                    if (archive == null)
                        return false;
                    archive.FileName = Path.Combine(folder, "calls.csv");
                    Dialogs.Find<CheckBox>(archive, "chkRecordings").Checked = true;
                    Dialogs.Find<Button>(archive, "btnOK").PerformClick();
                    return true;
                }))
                {
                    ToolStripMenuItem item = (ToolStripMenuItem)typeof(CallLogList).GetField("mnuArchive", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(List(form));
                    item.PerformClick();
                }
                // The CSV row names the recording file, and calls.zip is written beside calls.csv
                // holding it.
                Assert.Contains("call201.wav", File.ReadAllText(Path.Combine(folder, "calls.csv")));
                using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(Path.Combine(folder, "calls.zip")))
                    Assert.NotNull(zip.GetEntry("call201.wav"));
            }
            finally
            {
                // Removes the folder with the recording, the CSV and the zip, even after a failed
                // assertion.
                System.IO.Directory.Delete(folder, true);
            }
        }
    }
}
