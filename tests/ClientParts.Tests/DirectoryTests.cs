/*
 * Drives the directory window end to end. Each test loads two XML-backed directories from a fresh
 * temporary folder and fills them with a few entries. It also gives the window a mocked ICtiClient
 * whose setups supply the user's rights, settings, devices and telephony features. Open wires
 * these into frmDirectory, applies saved settings when given, then initializes and shows it. The
 * tests act on its grid, menus and private handlers, reached by reflection, and check the calls
 * recorded on the mock or the directories' state. Callbacks handed to Dialogs answer modal windows
 * and mark a window's Tag so they act on it once.
 */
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
        /// <summary>
        /// A new folder for each test instance: the GUID in "N" format is 32 hex digits with no
        /// hyphens, so repeated runs do not share directory files. Dispose deletes the folder with
        /// its contents.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "dir-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Both directories are loaded from paths inside the just-created, empty folder. The edit
        /// test later reloads company.xml from disk to see that changes were written there.
        /// </summary>
        readonly ContactDirectory company, contacts;
        /// <summary>
        /// With Moq's default loose behaviour, members not set up return default values (null,
        /// zero, false). The quick-message test adds setups of its own before calling Open.
        /// </summary>
        readonly Mock<ICtiClient> client = new Mock<ICtiClient>();
        /// <summary>
        /// Returned from GetDevices and left empty; the lamp test feeds device states through
        /// BlfChange events instead.
        /// </summary>
        readonly DeviceDescriptorList devices = new DeviceDescriptorList();

        public DirectoryTests()
        {
            System.IO.Directory.CreateDirectory(folder);
            company = new DirProviderXml().load(Path.Combine(folder, "company.xml"));
            contacts = new DirProviderXml().load(Path.Combine(folder, "contacts.xml"));
            // "Ann" and "Anna" both contain "ann" and "Bob Ray" does not, which is what the search
            // test relies on: searching "ann" leaves 201 and 203.
            company.AddEntry(Entry("Ann", "Lee", "201"));
            company.AddEntry(Entry("Bob", "Ray", "202"));
            company.AddEntry(Entry("Anna", "Kim", "203"));
            // The contacts directory starts with one entry; the CSV test removes it so that only
            // imported entries remain.
            contacts.AddEntry(Entry("Carl", "Dunn", "0312345678"));
            // Every right on the user is set to true, so no test here runs with a denied right.
            CtiUser user = new CtiUser { CanEditDirectory = true, CanEditContacts = true, CanSeeBlfDetails = true };
            client.Setup(c => c.CurrentUser).Returns(user);
            client.Setup(c => c.CurSettings).Returns(new UserSettings());
            client.Setup(c => c.Provider).Returns(new Mock<SelteLioDevice>().Object);
            // Only dialing and transfer are in the feature mask, and the dial and blind-transfer
            // menu items are what the first test exercises.
            client.Setup(c => c.CurrentMask).Returns(TelephonyFeatures.Dial | TelephonyFeatures.Transfer);
            client.Setup(c => c.GetDevices()).Returns(devices);
            client.Setup(c => c.SpeedDialList).Returns(new StringCollection());
            client.Setup(c => c.BlfList).Returns(new StringCollection());
            // Echoes the first point back unchanged, so the window is placed wherever it asks to
            // be.
            client.Setup(c => c.NormalizeLocation(It.IsAny<System.Drawing.Point>(), It.IsAny<System.Drawing.Point>())).Returns((System.Drawing.Point p, System.Drawing.Point d) => p);
        }

        /// <summary>
        /// The open forms are copied with ToList before disposing, because disposing a form removes
        /// it from Application.OpenForms and would change the collection during the loop. The
        /// folder is then removed recursively, taking the directory files with it.
        /// </summary>
        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            System.IO.Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds an entry from its name parts and primary number. The Name object is written into
        /// directly, so it exists once the item is constructed.
        /// </summary>
        static ContactItem Entry(string first, string last, string number)
        {
            ContactItem c = new ContactItem();
            c.Name.First = first;
            c.Name.Last = last;
            c.Number = number;
            return c;
        }

        /// <summary>
        /// Everything is assigned before Initialize: both directories and the provider, then the
        /// saved settings when given. LoadSettings therefore runs ahead of Initialize, and only
        /// then is the form shown. DoEvents lets the messages queued by Show be handled before the
        /// test starts reading the grid.
        /// </summary>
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

        /// <summary>
        /// Reads a private instance field declared on the object's runtime type. A private field of
        /// a base class is not found. For a wrong name GetField returns null, so the call fails
        /// with NullReferenceException.
        /// </summary>
        static T Member<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Maps each visible row to its entry's number through the entry id kept in the row's Tag,
        /// skipping rows hidden by a search. It sorts the result so comparisons do not depend on
        /// grid order: after searching "ann" this gives {"201", "203"}.
        /// </summary>
        static string[] Numbers(global::Directory.DirPanel panel)
        {
            return panel.GridView.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => panel.CurrentDirectory.GetEntries().FindById((string)r.Tag).Number).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// Runs the context menu's Popup handler directly with a fresh CancelEventArgs, so the
        /// items' Enabled states follow the current selection without the menu being displayed.
        /// </summary>
        static void OpenMenu(global::Directory.frmDirectory form)
        {
            typeof(global::Directory.frmDirectory).GetMethod("cmAction_Popup", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { form, new System.ComponentModel.CancelEventArgs() });
        }

        /// <summary>
        /// Makes the row with the given number the only selected one; Single throws when no row, or
        /// more than one, carries that number. The current cell is the row's first visible cell,
        /// because DataGridView rejects a hidden cell as current. Selected is set afterwards so the
        /// row ends up selected whatever the grid's selection mode.
        /// </summary>
        static void Select(global::Directory.DirPanel panel, string number)
        {
            DataGridView grid = panel.GridView;
            grid.ClearSelection();
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => panel.CurrentDirectory.GetEntries().FindById((string)r.Tag).Number == number);
            grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            row.Selected = true;
        }

        /// <summary>
        /// Searching ignores case here: "ann" finds "Ann" and "Anna". With 203 selected, the dial
        /// item calls InitiateDial with its number, and the blind-transfer item calls
        /// InitiateTransfer with the number and true.
        /// </summary>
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

        /// <summary>
        /// Finds the column whose Tag holds the given DirColumns value. Calling Equals on the enum
        /// value keeps a column with a null Tag from throwing, and Single fails unless exactly one
        /// column matches.
        /// </summary>
        static DataGridViewColumn Column(global::Directory.DirPanel panel, global::Directory.DirColumns which)
        {
            return panel.GridView.Columns.Cast<DataGridViewColumn>().Single(c => which.Equals(c.Tag));
        }

        /// <summary>
        /// Writes the window's settings as XML into a string; Flush pushes what the XmlTextWriter
        /// has buffered into the StringWriter before its text is taken.
        /// </summary>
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
            // The header-click handler is private, so it is invoked by reflection with the
            // arguments the grid would pass.
            MethodInfo header = typeof(global::Directory.DirPanel).GetMethod("grdDir_ColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
            // Column index of the primary-number column; the event arguments below pair it with
            // row index -1, the header row.
            int number = Column(panel, global::Directory.DirColumns.PrimaryNumber).Index;
            // Two clicks on the number header: descending.
            for (int i = 0; i < 2; i++)
                header.Invoke(panel, new object[] { panel.GridView, new DataGridViewCellMouseEventArgs(number, -1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
            // Descending by number puts 203 first, ahead of 202 and 201.
            Assert.Equal("203", panel.CurrentDirectory.GetEntries().FindById((string)panel.GridView.Rows[0].Tag).Number);
            Column(panel, global::Directory.DirColumns.EMail).Visible = false;
            Column(panel, global::Directory.DirColumns.Name).Width = 222;
            string xml = Save(form);
            // The first window is disposed before the second opens, so the settings reach the new
            // window only through xml.
            form.Dispose();

            // Passing xml makes Open call LoadSettings before Initialize.
            form = Open(xml);
            panel = form.CompanyPanel;
            Assert.False(Column(panel, global::Directory.DirColumns.EMail).Visible);
            Assert.Equal(222, Column(panel, global::Directory.DirColumns.Name).Width);
            // The sort glyph and the first row both show that the descending sort is applied
            // again, not only recorded.
            Assert.Equal(SortOrder.Descending, Column(panel, global::Directory.DirColumns.PrimaryNumber).HeaderCell.SortGlyphDirection);
            Assert.Equal("203", panel.CurrentDirectory.GetEntries().FindById((string)panel.GridView.Rows[0].Tag).Number);
        }

        [Fact]
        public void MovedColumnsComeBackInTheirPlace()
        {
            global::Directory.frmDirectory form = Open();
            // The user drags the name column to the right.
            DataGridViewColumn name = Column(form.CompanyPanel, global::Directory.DirColumns.Name);
            // The grid may adjust a requested display position, so the actual one is read back
            // into place rather than assumed to be 4.
            name.DisplayIndex = 4;
            int place = name.DisplayIndex;
            Assert.NotEqual(name.Index, place);
            string xml = Save(form);
            form.Dispose();

            // The order read back from the settings is the one the grid is given.
            form = Open(xml);
            // columnOrder is indexed by display position, so the element at the moved column's
            // place must be the Name column.
            Assert.Equal(global::Directory.DirColumns.Name, Member<global::Directory.DirColumns[]>(form.CompanyPanel, "columnOrder")[place]);
        }

        /// <summary>
        /// Alternate numbers appear in a drop-down under cmDialAlt as name[number]. Ann gets a Home
        /// alternate without a number and a Cell alternate. The first item listed is the Cell one,
        /// "Cell[5551234]", and clicking it dials 5551234 rather than 201.
        /// </summary>
        [Fact]
        public void DialAlternateDialsThePickedNumber()
        {
            ContactItem ann = company.GetEntries().FindByPhone("201");
            ann.AlternateNumbers.Add(new AlternateNumber("Home", ""));
            ann.AlternateNumbers.Add(new AlternateNumber("Cell", "5551234"));
            // UpdateEntry stores the changed item before Open, so the window is built with the
            // alternates in place.
            company.UpdateEntry(ann);
            global::Directory.frmDirectory form = Open();
            Select(form.CompanyPanel, "201");
            OpenMenu(form);
            ToolStripMenuItem cell = (ToolStripMenuItem)Member<ToolStripMenuItem>(form, "cmDialAlt").DropDownItems[0];
            Assert.Equal("Cell[5551234]", cell.Text);
            cell.PerformClick();
            client.Verify(c => c.InitiateDial("5551234"), Times.Once());
        }

        /// <summary>
        /// Invokes a private handler of the window that takes (object, EventArgs), passing the
        /// window as sender and EventArgs.Empty.
        /// </summary>
        void Run(global::Directory.frmDirectory form, string handler)
        {
            typeof(global::Directory.frmDirectory).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        /// <summary>
        /// Exports the company directory to CSV and imports it into the contacts directory, once
        /// per encoding. Code page 932 is Shift JIS and 65001 is UTF-8. Entry 204 carries non-ASCII
        /// names, which the file must contain when read back with the matching code page.
        /// </summary>
        [Theory]
        [InlineData(global::Directory.CsvEncodings.ShiftJis, 932)]
        [InlineData(global::Directory.CsvEncodings.Utf8Bom, 65001)]
        public void CsvExportThenImportKeepsTheEntries(global::Directory.CsvEncodings encoding, int codePage)
        {
            company.AddEntry(Entry("\u82b1\u5b50", "\u5c71\u7530", "204"));
            string file = Path.Combine(folder, "out.csv");
            global::Directory.frmDirectory form = Open();
            // The mapping-change window is accepted at once. Each page of the CSV wizard is filled
            // once, marked in its Tag, and moved on with Next. Any other window is left alone by
            // returning false.
            Func<Form, bool> wizard = f =>
            {
                if (f is frmCSVChgMapping) { f.DialogResult = DialogResult.OK; return true; }
                if (!(f is global::Directory.frmCSVImport)) return false;
                // The wizard shows its current page as the first control of pnlWizard.
                Control page = Dialogs.Find<Panel>(f, "pnlWizard").Controls[0];
                // A page already filled is not filled again if it is offered a second time.
                if (page.Tag != null) return false;
                page.Tag = "done";
                // CurrentEncoding takes the CsvEncodings value as its int.
                if (page is CSVFileLocExp) { ((CSVFileLocExp)page).FileName = file; ((CSVFileLocExp)page).CurrentEncoding = (int)encoding; }
                if (page is CSVFileLocImp) { ((CSVFileLocImp)page).FileName = file; ((CSVFileLocImp)page).CurrentEncoding = (int)encoding; }
                if (page is CSVSelFields)
                    foreach (ListViewItem item in Dialogs.Find<ListView>(page).Items) { item.SubItems[1].Text = item.Text; item.Checked = true; }
                Button next = Dialogs.Find<Button>(f, "btnNext");
                // BeginInvoke posts the click to the wizard's message loop, so Next runs after
                // this callback has returned rather than inside it.
                f.BeginInvoke((Action)next.PerformClick);
                return true;
            };
            using (new Dialogs(wizard))
                Run(form, "mnuExport_Click");
            Assert.Contains("\u5c71\u7530", System.IO.File.ReadAllText(file, System.Text.Encoding.GetEncoding(codePage)));

            // Into the (empty) shared contacts directory.
            Run(form, "lblContacts_Click");
            // ToList copies the entries first, because removing while enumerating would change the
            // sequence being read. The seeded contact is then gone, so only imported numbers
            // remain.
            foreach (ContactItem c in contacts.GetEntries().Cast<ContactItem>().ToList()) contacts.RemoveEntry(c);
            Dialogs dialogs;
            using (dialogs = new Dialogs(wizard))
                Run(form, "mnuImport_Click");
            // All four company entries, 201 to 204, arrive in the contacts directory.
            Assert.Equal(new[] { "201", "202", "203", "204" }, Numbers(form.ContactsPanel));
            ContactItem imported = contacts.GetEntries().FindByPhone("204");
            // The non-ASCII names survive the round trip in both encodings and are not swapped
            // between first and last.
            Assert.Equal("\u5c71\u7530", imported.Name.Last);
            Assert.Equal("\u82b1\u5b50", imported.Name.First);
        }

        /// <summary>
        /// One callback answers three windows. The entry editor for 202 gets a new first name and
        /// is saved. The new-department window gets " Sales " with surrounding spaces. The
        /// organisation editor renames Sales in place. The check after cmNewDept_Click finds
        /// "Sales", so the spaces are not kept in the name.
        /// </summary>
        [Fact]
        public void EditAnEntryAddADepartmentAndRenameIt()
        {
            global::Directory.frmDirectory form = Open();
            Select(form.CompanyPanel, "202");
            Func<Form, bool> edit = f =>
            {
                // Tag marks the editor as handled, so a later showing is left alone.
                if (f is frmDirMaint && f.Tag == null)
                {
                    f.Tag = "done";
                    Dialogs.Find<TextBox>(f, "txtFirst").Text = "Robert";
                    Button save = Dialogs.Find<Button>(f, "btnSave");
                    f.BeginInvoke((Action)save.PerformClick);
                    return true;
                }
                // Setting DialogResult closes the modal window with OK; this branch has no Tag
                // guard and answers every showing.
                if (f is global::Directory.frmNewDept)
                {
                    Dialogs.Find<TextBox>(f, "txtName").Text = " Sales ";
                    f.DialogResult = DialogResult.OK;
                    return true;
                }
                if (f is global::Directory.frmOrgMaint && f.Tag == null)
                {
                    f.Tag = "done";
                    ListView orgs = Dialogs.Find<ListView>(f);
                    int at = orgs.Items.Cast<ListViewItem>().Single(x => x.Text == "Sales").Index;
                    // The user renames the department in place.
                    typeof(global::Directory.frmOrgMaint).GetMethod("lvOrgs_AfterLabelEdit", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(f, new object[] { orgs, new LabelEditEventArgs(at, "Sales Dept") });
                    f.DialogResult = DialogResult.OK;
                    return true;
                }
                return false;
            };
            using (new Dialogs(edit))
            {
                // The handlers run in order. The edit of 202 comes first, then the new department,
                // which exists before the organisation editor looks it up.
                Run(form, "mnuProps_Click");
                Run(form, "cmNewDept_Click");
                Assert.NotNull(company.GetOrganizations().Find("Sales"));
                Run(form, "mnuNewDept_Click");
            }
            // Saved to the directory's file.
            ContactDirectory saved = new DirProviderXml().load(Path.Combine(folder, "company.xml"));
            Assert.Equal("Robert", saved.GetEntries().FindByPhone("202").Name.First);
            // The rename is checked on the in-memory directory: the old name is gone and the new
            // one is present.
            Assert.Null(company.GetOrganizations().Find("Sales"));
            Assert.NotNull(company.GetOrganizations().Find("Sales Dept"));
        }

        /// <summary>
        /// Busy-lamp cells follow BlfChange events: the cell Tag holds an image index, and an
        /// extension reported busy shows IMG_BUSY. Moq's Raise passes the device, the state and a
        /// string as the event's arguments.
        /// </summary>
        [Fact]
        public void BusyLampFollowsTheExtensionsState()
        {
            global::Directory.frmDirectory form = Open();
            global::Directory.DirPanel panel = form.CompanyPanel;
            // The row is found once, and the same row object is read after each event, so the cell
            // is updated in place.
            DataGridViewRow row = panel.GridView.Rows.Cast<DataGridViewRow>().Single(r => company.GetEntries().FindById((string)r.Tag).Number == "201");
            int blf = Column(panel, global::Directory.DirColumns.Blf).Index;
            DeviceDescriptor dev = new DeviceDescriptor { Number = "201", DeviceType = DeviceTypes.Extension, CurrentState = DeviceStates.Busy };
            client.Raise(c => c.BlfChange += null, dev, DeviceStates.Busy, "");
            // Convert.ToInt32 turns a null Tag into 0, so an unset lamp reads as 0 rather than
            // throwing.
            Assert.Equal(global::Directory.DirPanel.IMG_BUSY, Convert.ToInt32(row.Cells[blf].Tag));
            dev.CurrentState = DeviceStates.Ringing;
            client.Raise(c => c.BlfChange += null, dev, DeviceStates.Ringing, "");
            // A ringing report replaces the busy image.
            Assert.NotEqual(global::Directory.DirPanel.IMG_BUSY, Convert.ToInt32(row.Cells[blf].Tag));
            // Trunks are not lamps of the directory.
            dev.DeviceType = DeviceTypes.Trunk;
            // The event reports Busy for number 201, but the device is a trunk, and the lamp does
            // not show busy.
            client.Raise(c => c.BlfChange += null, dev, DeviceStates.Busy, "");
            Assert.NotEqual(global::Directory.DirPanel.IMG_BUSY, Convert.ToInt32(row.Cells[blf].Tag));
        }

        /// <summary>
        /// cmQuick follows whether the selected entry's number is an active user on the mocked
        /// server. 202 is not, so the item is disabled; 203 is, so it is enabled. Clicking it opens
        /// the attendant message window, which the callback fills and sends. The client mock then
        /// has exactly one message with that text and 203 as its only recipient.
        /// </summary>
        [Fact]
        public void QuickMessageFromTheMenuGoesToTheEntry()
        {
            // An attendant in CTI window mode, with the quick message server knowing extension 203.
            Mock<TorvoTix.QuickMessage.IQMsgClient> qclient = new Mock<TorvoTix.QuickMessage.IQMsgClient>();
            Mock<TorvoTix.QuickMessage.IQMsgService> qserver = new Mock<TorvoTix.QuickMessage.IQMsgService>();
            TorvoTix.QuickMessage.QMsgUserList users = new TorvoTix.QuickMessage.QMsgUserList();
            // The active user's Name is the extension number that the directory row carries.
            users.Add(new TorvoTix.QuickMessage.QMsgUser { Name = "203" });
            qserver.Setup(q => q.ActiveUsers).Returns(users);
            TorvoTix.UdpEvent.UdpEventReceiver receiver = new TorvoTix.UdpEvent.UdpEventReceiver("127.0.0.1", 0, 0);
            client.Setup(c => c.QuickMessageClient).Returns(qclient.Object);
            client.Setup(c => c.QuickMessageServer).Returns(qserver.Object);
            client.Setup(c => c.EvtReceiver).Returns(receiver);
            client.Setup(c => c.QuickMessageData).Returns(new TorvoTix.QuickMessage.QDataMsg());
            client.Setup(c => c.IsAttendant).Returns(true);
            client.Setup(c => c.WindowMode).Returns(GuiMode.Window);
            client.Setup(c => c.CTIManager).Returns(new Mock<ICtiManager>().Object);
            // QMsgProcCls is built over the client mock and only then returned from
            // QuickMessageProcessing, since that setup needs the instance.
            QMsgProcCls processing = new QMsgProcCls(client.Object);
            client.Setup(c => c.QuickMessageProcessing).Returns(processing);

            global::Directory.frmDirectory form = Open();
            Select(form.CompanyPanel, "202");
            OpenMenu(form);
            Assert.False(Member<ToolStripMenuItem>(form, "cmQuick").Enabled);
            Select(form.CompanyPanel, "203");
            OpenMenu(form);
            ToolStripMenuItem quick = Member<ToolStripMenuItem>(form, "cmQuick");
            Assert.True(quick.Enabled);
            Func<Form, bool> write = f =>
            {
                // Any other window, and a message window already handled, is left alone.
                if (!(f is TorvoTix.QuickMessage.frmAttndMessage) || f.Tag != null) return false;
                // Send is enabled once the window has found its parties.
                Button send = Dialogs.Find<Button>(f, "btnSend");
                // Until Send is enabled the callback returns false without marking Tag, so a later
                // offer of the same window can still be handled.
                if (!send.Enabled) return false;
                f.Tag = "done";
                Dialogs.Find<ComboBox>(f, "cbMessage").Text = "Call me";
                // The click is posted so it runs from the window's own message loop after the text
                // is set.
                f.BeginInvoke((Action)send.PerformClick);
                return true;
            };
            using (new Dialogs(write))
                quick.PerformClick();
            qclient.Verify(q => q.SendMessage(It.Is<TorvoTix.QuickMessage.QMsgMessage>(m => m.Text == "Call me" && m.Recipients.Count == 1 && m.Recipients[0].Name == "203")), Times.Once());
        }

        /// <summary>
        /// Prints through a FilePrinter. With 103 entries the whole list spans more than one page,
        /// and the PrintPage count matches the pages the printer took. The selection alone prints
        /// one page, and the preview draws the full list again.
        /// </summary>
        [Fact]
        public void PrintTheGridToAFilePrinterAndPreviewIt()
        {
            // Numbers 300 to 399, added to the three seeded entries.
            for (int i = 0; i < 100; i++)
                company.AddEntry(Entry("Name" + i, "Last" + i, (300 + i).ToString()));
            using (FilePrinter printer = new FilePrinter())
            {
                global::Directory.frmDirectory form = Open();
                int pages = 0;
                // Each PrintPage event counts one page, printed or previewed.
                Member<System.Drawing.Printing.PrintDocument>(form, "printDocument1").PrintPage += (s, e) => pages++;
                // Mono keeps one print dialog window for every showing: it is confirmed once a showing.
                Func<Func<Form, bool>> print = () =>
                {
                    bool done = false;
                    return f =>
                    {
                        // Only a window titled "Print" is answered, once per callback. Its
                        // AcceptButton is clicked through BeginInvoke, and the assignment both
                        // sets done and returns true.
                        if (f.Text != "Print" || done) return false;
                        f.BeginInvoke((Action)((Button)f.AcceptButton).PerformClick);
                        return done = true;
                    };
                };
                // The printer found at load leaves the print commands on.
                Assert.True(Member<ToolStripMenuItem>(form, "mnuPrint").Enabled);
                using (new Dialogs(print()))
                    Member<ToolStripMenuItem>(form, "mnuPrintAll").PerformClick();
                int all = pages;
                Assert.True(all > 1);
                // The window's page count and the printer's agree for the whole list.
                Assert.Equal(all, printer.PrintedPages());

                // The selection alone fits on one page.
                Select(form.CompanyPanel, "203");
                using (new Dialogs(print()))
                    Member<ToolStripMenuItem>(form, "mnuPrintSel").PerformClick();
                // pages is not reset before this print; the one-page result comes from the
                // printer's own count.
                Assert.Equal(1, printer.PrintedPages());

                // Reset so the preview's PrintPage events are counted from zero.
                pages = 0;
                // The preview window closes once it has drawn every page.
                Func<Form, bool> preview = f =>
                {
                    // The callback waits until the preview has drawn as many pages as the full
                    // print before cancelling it.
                    if (!(f is PrintPreviewDialog) || pages < all) return false;
                    f.DialogResult = DialogResult.Cancel;
                    return true;
                };
                Dialogs shown;
                using (shown = new Dialogs(preview))
                    Member<ToolStripMenuItem>(form, "mnuPreview").PerformClick();
                // Seen holds PrintPreviewDialog alone, so the preview opens its window with no
                // Print dialog before it.
                Assert.Equal(new[] { "PrintPreviewDialog" }, shown.Seen);
            }
        }
    }
}
