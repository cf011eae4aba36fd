using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CtiClientCommon;
using ElriNia;
using Moq;
using TorvoTix.Directory;
using Xunit;

namespace ClientParts.Tests
{
    /// <summary>The directory window (033 frmDirectory) as the client builds it (075 InitDirectory),
    /// over directories kept by 050's XML provider, as the directory service keeps them.</summary>
    public sealed class DirectoryTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "dir-" + Guid.NewGuid().ToString("N"));
        readonly ContactDirectory company, contacts;
        readonly Mock<ICtiClient> client = new Mock<ICtiClient>();
        readonly DeviceDescriptorList devices = new DeviceDescriptorList();

        public DirectoryTests()
        {
            System.IO.Directory.CreateDirectory(folder);
            company = new DirProviderXml().load(Path.Combine(folder, "company.xml"));
            contacts = new DirProviderXml().load(Path.Combine(folder, "contacts.xml"));
            company.AddEntry(Entry("Ann", "Lee", "201"));
            company.AddEntry(Entry("Bob", "Ray", "202"));
            company.AddEntry(Entry("Anna", "Kim", "203"));
            contacts.AddEntry(Entry("Carl", "Dunn", "0312345678"));
            CtiUser user = new CtiUser { CanEditDirectory = true, CanEditContacts = true, CanSeeBlfDetails = true };
            client.Setup(c => c.CurrentUser).Returns(user);
            client.Setup(c => c.CurSettings).Returns(new UserSettings());
            client.Setup(c => c.Provider).Returns(new Mock<SelteLioDevice>().Object);
            client.Setup(c => c.CurrentMask).Returns(TelephonyFeatures.Dial | TelephonyFeatures.Transfer);
            client.Setup(c => c.GetDevices()).Returns(devices);
            client.Setup(c => c.SpeedDialList).Returns(new StringCollection());
            client.Setup(c => c.BlfList).Returns(new StringCollection());
            client.Setup(c => c.NormalizeLocation(It.IsAny<System.Drawing.Point>(), It.IsAny<System.Drawing.Point>())).Returns((System.Drawing.Point p, System.Drawing.Point d) => p);
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            System.IO.Directory.Delete(folder, true);
        }

        static ContactItem Entry(string first, string last, string number)
        {
            ContactItem c = new ContactItem();
            c.Name.First = first;
            c.Name.Last = last;
            c.Number = number;
            return c;
        }

        global::Directory.frmDirectory Open(string settings = null)
        {
            global::Directory.frmDirectory form = new global::Directory.frmDirectory(false);
            form.InternalDirectory = company;
            form.ExternalDirectory = contacts;
            form.CtiProvider = client.Object;
            if (settings != null)
            {
                XmlTextReader reader = new XmlTextReader(new StringReader(settings));
                form.LoadSettings(reader);
                reader.Close();
            }
            form.Initialize();
            form.Show();
            Application.DoEvents();
            return form;
        }

        static T Member<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static string[] Numbers(global::Directory.DirPanel panel)
        {
            return panel.GridView.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => panel.CurrentDirectory.GetEntries().FindById((string)r.Tag).Number).OrderBy(n => n).ToArray();
        }

        static void OpenMenu(global::Directory.frmDirectory form)
        {
            typeof(global::Directory.frmDirectory).GetMethod("cmAction_Popup", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { form, new System.ComponentModel.CancelEventArgs() });
        }

        static void Select(global::Directory.DirPanel panel, string number)
        {
            DataGridView grid = panel.GridView;
            grid.ClearSelection();
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => panel.CurrentDirectory.GetEntries().FindById((string)r.Tag).Number == number);
            grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            row.Selected = true;
        }

        [Fact]
        public void SearchThenDialAndTransferFromTheMenu()
        {
            global::Directory.frmDirectory form = Open();
            global::Directory.DirPanel panel = form.CompanyPanel;
            Assert.Equal(new[] { "201", "202", "203" }, Numbers(panel));
            panel.PerformSearch("ann");
            Assert.Equal(new[] { "201", "203" }, Numbers(panel));

            Select(panel, "203");
            OpenMenu(form);
            ToolStripMenuItem dial = Member<ToolStripMenuItem>(form, "cmDialExt");
            Assert.True(dial.Enabled);
            dial.PerformClick();
            client.Verify(c => c.InitiateDial("203"), Times.Once());
            Member<ToolStripMenuItem>(form, "cmXfrBlind").PerformClick();
            client.Verify(c => c.InitiateTransfer("203", true), Times.Once());

            // An empty search brings the whole list back.
            panel.PerformSearch("");
            Assert.Equal(3, Numbers(panel).Length);
        }

        static DataGridViewColumn Column(global::Directory.DirPanel panel, global::Directory.DirColumns which)
        {
            return panel.GridView.Columns.Cast<DataGridViewColumn>().Single(c => which.Equals(c.Tag));
        }

        static string Save(global::Directory.frmDirectory form)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(sw);
            form.SaveSettings(writer);
            writer.Flush();
            return sw.ToString();
        }

        [Fact]
        public void ColumnAndSortSettingsAreSavedAndRestored()
        {
            global::Directory.frmDirectory form = Open();
            global::Directory.DirPanel panel = form.CompanyPanel;
            MethodInfo header = typeof(global::Directory.DirPanel).GetMethod("grdDir_ColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
            int number = Column(panel, global::Directory.DirColumns.PrimaryNumber).Index;
            // Two clicks on the number header: descending.
            for (int i = 0; i < 2; i++)
                header.Invoke(panel, new object[] { panel.GridView, new DataGridViewCellMouseEventArgs(number, -1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
            Assert.Equal("203", panel.CurrentDirectory.GetEntries().FindById((string)panel.GridView.Rows[0].Tag).Number);
            Column(panel, global::Directory.DirColumns.EMail).Visible = false;
            Column(panel, global::Directory.DirColumns.Name).Width = 222;
            string xml = Save(form);
            form.Dispose();

            form = Open(xml);
            panel = form.CompanyPanel;
            Assert.False(Column(panel, global::Directory.DirColumns.EMail).Visible);
            Assert.Equal(222, Column(panel, global::Directory.DirColumns.Name).Width);
            Assert.Equal(SortOrder.Descending, Column(panel, global::Directory.DirColumns.PrimaryNumber).HeaderCell.SortGlyphDirection);
            Assert.Equal("203", panel.CurrentDirectory.GetEntries().FindById((string)panel.GridView.Rows[0].Tag).Number);
        }

        void Run(global::Directory.frmDirectory form, string handler)
        {
            typeof(global::Directory.frmDirectory).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        [Theory]
        [InlineData(global::Directory.CsvEncodings.ShiftJis, 932)]
        [InlineData(global::Directory.CsvEncodings.Utf8Bom, 65001)]
        public void CsvExportThenImportKeepsTheEntries(global::Directory.CsvEncodings encoding, int codePage)
        {
            company.AddEntry(Entry("\u82b1\u5b50", "\u5c71\u7530", "204"));
            string file = Path.Combine(folder, "out.csv");
            global::Directory.frmDirectory form = Open();
            Func<Form, bool> wizard = f =>
            {
                if (f is frmCSVChgMapping) { f.DialogResult = DialogResult.OK; return true; }
                if (!(f is global::Directory.frmCSVImport)) return false;
                Control page = Dialogs.Find<Panel>(f, "pnlWizard").Controls[0];
                if (page.Tag != null) return false;
                page.Tag = "done";
                if (page is CSVFileLocExp) { ((CSVFileLocExp)page).FileName = file; ((CSVFileLocExp)page).CurrentEncoding = (int)encoding; }
                if (page is CSVFileLocImp) { ((CSVFileLocImp)page).FileName = file; ((CSVFileLocImp)page).CurrentEncoding = (int)encoding; }
                if (page is CSVSelFields)
                    foreach (ListViewItem item in Dialogs.Find<ListView>(page).Items) { item.SubItems[1].Text = item.Text; item.Checked = true; }
                Dialogs.Find<Button>(f, "btnNext").PerformClick();
                return true;
            };
            using (new Dialogs(wizard))
                Run(form, "mnuExport_Click");
            Assert.Contains("\u5c71\u7530", System.IO.File.ReadAllText(file, System.Text.Encoding.GetEncoding(codePage)));

            // Into the (empty) shared contacts directory.
            Run(form, "lblContacts_Click");
            foreach (ContactItem c in contacts.GetEntries().Cast<ContactItem>().ToList()) contacts.RemoveEntry(c);
            Dialogs dialogs;
            using (dialogs = new Dialogs(wizard))
                Run(form, "mnuImport_Click");
            Assert.Equal(new[] { "201", "202", "203", "204" }, Numbers(form.ContactsPanel));
            ContactItem imported = contacts.GetEntries().FindByPhone("204");
            Assert.Equal("\u5c71\u7530", imported.Name.Last);
            Assert.Equal("\u82b1\u5b50", imported.Name.First);
        }
    }
}
