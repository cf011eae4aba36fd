/*
 * Drives the CSV import and export wizard pages inside a shown Form, answering the column-mapping
 * dialog through OnDialog. The resulting mappings or chosen columns are then passed to CsvExchange
 * to read or write a file. The assertions tie each list row to a CsvColumns value and check the
 * resulting contacts or lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CtiClientCommon;
using TorvoTix.Directory;
using Xunit;

namespace ClientCommon.Tests
{
    /// <summary>The CSV wizard pages map the file's columns, and CsvExchange moves the data by that map.</summary>
    public sealed class CsvTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "c1csv-" + Guid.NewGuid().ToString("N") + ".csv");

        public void Dispose() { File.Delete(_file); }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants and casts the first match; a missing name throws.
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ImportPageMapsColumnsThroughTheMappingDialog()
        {
            File.WriteAllLines(_file, new[] { "Given,Surname,Phone,Fax", "Ann,Lee,201,9" });
            string[] names = CsvExchange.GetHeaderNames(false);
            var page = new CSVSelFields();
            // Showing the host creates the page's handles, so its list and events behave as on
            // screen.
            var host = new Form { Controls = { page } };
            host.Show();
            page.SetFields(File.ReadLines(_file).First().Split(','));
            var list = Find<ListView>(page, "lvFields");
            // each checked column asks for its field; the fourth is declined
            CsvColumns[] wanted = { CsvColumns.FirstName, CsvColumns.LastName, CsvColumns.PrimaryNumber };
            int asked = 0;
            // The handler claims only frmCSVChgMapping, answering each opening in turn and closing
            // it with OK.
            using (new OnDialog(f =>
            {
                var map = f as frmCSVChgMapping;
                if (map == null) return false;
                if (asked < wanted.Length)
                    map.CurrentMapping = Array.IndexOf(names, CsvExchange.HeaderNames[(int)wanted[asked]]) - 1;
                else
                    map.ImportField = false;
                asked++;
                f.DialogResult = DialogResult.OK;
                return true;
            }))
            {
                // Each check opens the mapping dialog, so the handler runs four times before the
                // using block ends.
                foreach (ListViewItem item in list.Items) item.Checked = true;
            }
            Assert.Equal(4, asked);
            // The declined column keeps an empty mapping text and becomes CsvColumns.None.
            Assert.Equal(string.Empty, list.Items[3].SubItems[1].Text);
            CsvColumns[] mappings = page.GetMappings();
            Assert.Equal(new[] { CsvColumns.FirstName, CsvColumns.LastName, CsvColumns.PrimaryNumber, CsvColumns.None }, mappings);

            ContactList contacts = new CsvExchange().ImportFile(_file, page.IgnoreFirstLine, mappings);
            ContactItem ann = contacts.FindByPhone("201");
            Assert.Equal("Ann", ann.Name.First);
            Assert.Equal("Lee", ann.Name.Last);
            Assert.Equal(1, contacts.Count);
            host.Close();
        }

        [Fact]
        public void ExportPageWritesTheTickedFields()
        {
            var page = new CSVExpFields();
            var host = new Form { Controls = { page } };
            host.Show();
            var list = Find<ListView>(page, "lvFields");
            // Unticks every row after the first three.
            for (int i = 3; i < list.Items.Count; i++) list.Items[i].Checked = false;
            CsvColumns[] columns = page.GetColumns();
            Assert.Equal(new[] { CsvColumns.FirstName, CsvColumns.LastName, CsvColumns.PrimaryNumber }, columns);

            var contacts = new ContactList();
            contacts.Add(new ContactItem(new FullName("Ann", "Lee"), "201"));
            // One contact is written, so the file holds a header and that contact.
            Assert.Equal(1, new CsvExchange().ExportFile(contacts, _file, columns));
            string[] lines = File.ReadAllLines(_file);
            Assert.Equal(2, lines.Length);
            Assert.Contains("Ann", lines[1]);
            Assert.Contains("201", lines[1]);
            host.Close();
        }
    }
}
