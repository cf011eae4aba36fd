/*
 * Uses frmDirMaint to add a contact with an alternate number and frmContactMaint to edit it, with
 * frmNewAlt answered by AltDialog. The XML file is reloaded after each save to check what was
 * stored. The edit works on the entry held by the first directory. A contact with a company is
 * also saved unchanged through frmContactMaint.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CtiClientCommon;
using TorvoTix.Directory;
using Xunit;

namespace ClientCommon.Tests
{
    /// <summary>Contact maintenance windows over a 050 directory kept in an XML file.</summary>
    public sealed class DirectoryTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "c1dir-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose() { File.Delete(_file); }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>Fills frmNewAlt with the given number when it opens.</summary>
        private static OnDialog AltDialog(string type, string number)
        {
            // Other dialogs are left to any other handler by returning false.
            return new OnDialog(f =>
            {
                if (!(f is frmNewAlt)) return false;
                Find<ComboBox>(f, "cbType").Text = type;
                Find<TextBox>(f, "txtNumber").Text = number;
                f.DialogResult = DialogResult.OK;
                return true;
            });
        }

        [Fact]
        public void AddContactWithAlternateThenEditIt()
        {
            // The file does not exist yet; the test relies on load giving a directory it can add
            // to.
            ContactDirectory dir = new DirProviderXml().load(_file);
            var add = new frmDirMaint(dir, dir.Entries, null, true, false, false);
            add.Show();
            Find<TextBox>(add, "txtFirst").Text = "Ann";
            Find<TextBox>(add, "txtLast").Text = "Lee";
            Find<TextBox>(add, "txtPhone").Text = "201";
            using (AltDialog("Mobile", "5550101"))
                Find<Button>(add, "btnAltNew").PerformClick();
            Assert.Equal(1, Find<ListView>(add, "lvAlt").Items.Count);
            // Saving writes the file, which a new provider reads back below.
            Find<Button>(add, "btnSave").PerformClick();

            ContactItem saved = new DirProviderXml().load(_file).Entries.FindByPhone("201");
            Assert.Equal("Ann", saved.Name.First);
            Assert.Equal("5550101", saved.AlternateNumbers[0].Number);
            Assert.Equal("Mobile", saved.AlternateNumbers[0].Type);

            // frmContactMaint edits the alternate of the stored entry in place
            ContactItem entry = dir.Entries.FindByPhone("201");
            var edit = new frmContactMaint(dir, entry, true);
            edit.Show();
            var alts = Find<ListView>(edit, "lvAlt");
            // The edit button acts on the selected alternate.
            alts.Items[0].Selected = true;
            using (AltDialog("Home", "5550202"))
                Find<Button>(edit, "btnAltEdit").PerformClick();
            Find<Button>(edit, "btnOK").PerformClick();

            saved = new DirProviderXml().load(_file).Entries.FindByPhone("201");
            // Single shows the edit replaced the alternate rather than adding one.
            Assert.Single(saved.AlternateNumbers);
            Assert.Equal("5550202", saved.AlternateNumbers[0].Number);
            Assert.Equal("Home", saved.AlternateNumbers[0].Type);
        }

        [Fact]
        public void ContactWhoseCompanyIsNotListedKeepsItWhenSaved()
        {
            ContactDirectory dir = new DirProviderXml().load(_file);
            ContactItem entry = new ContactItem(new FullName("Bo", "Kim"), "202");
            entry.Company = "Acme";
            dir.AddEntry(entry);
            var edit = new frmContactMaint(dir, entry, true);
            edit.Show();
            // OK is pressed without touching any field, so the saved company must be the one set
            // above.
            Find<Button>(edit, "btnOK").PerformClick();
            Assert.Equal("Acme", new DirProviderXml().load(_file).Entries.FindByPhone("202").Company);
        }
    }
}
