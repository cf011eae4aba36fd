/*
 * Tests the single process-wide string table. Each test writes Strings.xml or Strings.txt tables
 * into its own temporary folder, calls Initialize on that folder, and then checks lookups, culture
 * fallbacks and form localization. Initialize must run after the tables are written. SetCulture
 * reads the CultureSettings.xml that SetLocale saves in the same folder. The tests change
 * CurrentUICulture and CurrentCulture directly, so the constructor captures both and Dispose puts
 * them back before deleting the folder.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Localizer is one table per process; tests that initialize it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Localization.Tests
{
    public class StringTableTests : IDisposable
    {
        /// <summary>
        /// A new folder named from a fresh GUID for every test instance, so tables left by one test
        /// are never seen by another.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "l1s_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured at construction so Dispose can restore whatever cultures a test overwrites.
        /// </summary>
        readonly CultureInfo ui = Thread.CurrentThread.CurrentUICulture, cur = Thread.CurrentThread.CurrentCulture;

        public StringTableTests() { Directory.CreateDirectory(dir); }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentUICulture = ui;
            Thread.CurrentThread.CurrentCulture = cur;
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Wraps the given ExtensionItem elements in the ContactXML, ContactXMLItem and Extension
        /// envelope and writes the result as folder/Strings.xml, creating the folder first. Each
        /// item's name attribute is the key and its text is the value.
        /// </summary>
        internal static void WriteXml(string folder, string items)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Strings.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ContactXML><ContactXMLItem><Extension>" + items +
                "</Extension></ContactXMLItem></ContactXML>");
        }

        void SetLocale(string locale)
        {
            // Saves the locale into dir/CultureSettings.xml, the folder that the SetCulture calls
            // in these tests are given.
            new CultureSettings { Locale = locale }.Save(Path.Combine(dir, "CultureSettings.xml"));
        }

        [Fact]
        public void ConstantsStrings_TranslateForTheCultureSetCulturePicks_AndFallBackToEnglish()
        {
            WriteXml(Path.Combine(dir, "de-DE"),
                "<ExtensionItem extensionType=\"Extended\" name=\"Cancel\">Abbrechen</ExtensionItem>" +
                "<ExtensionItem extensionType=\"Extended\" name=\"Speed_Dial\">Kurzwahl</ExtensionItem>");
            // The table is stored under de-DE and the saved locale names de-DE, so SetCulture
            // below must return that name.
            SetLocale("de-DE");
            Constants.Strings.Initialize("Strings", dir);

            Assert.Equal("de-DE", Constants.Strings.SetCulture(dir));
            Assert.Equal("Abbrechen", Constants.Strings.GetString(Constants.Strings.Cancel));
            // a key written with spaces finds the table's underscore key
            Assert.Equal("Kurzwahl", Constants.Strings.GetString("Speed Dial"));
            // not in the table: the built-in English default, else the key with spaces
            Assert.Equal("Backup completed successfully!", Constants.Strings.GetString(Constants.Strings.BACKUP_DONE));
            Assert.Equal("No such key", Constants.Strings.GetString("No_such_key"));
            // With false passed, the key is not returned as text, so a key that is missing
            // everywhere gives null instead of "No such key".
            Assert.Null(Constants.Strings.GetString("No_such_key", false));

            // a culture with no folder falls back to English, and is remembered as missing
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
            Assert.Equal("Cancel", Constants.Strings.GetString(Constants.Strings.Cancel));
            // The fr-FR lookup just above is what adds fr-FR to MissingCultures.
            Assert.Contains(new CultureInfo("fr-FR"), Constants.Strings.MissingCultures);
            // Format must pass all four arguments through as string.Format does: "{0} {1} {2} {3}"
            // with a, b, c, d gives "a b c d".
            Assert.Equal("a b c d", Constants.Strings.Format("{0} {1} {2} {3}", "a", "b", "c", "d"));
        }

        [Fact]
        public void UpdaterStrings_ReadTextTable_ConvertedToXml_WithNeutralParentFallback()
        {
            // a neutral "de" table serves de-DE through the parent chain
            Directory.CreateDirectory(Path.Combine(dir, "de"));
            // The expected values show that lines without a key, such as the # line and "=no key",
            // are skipped, and that only one space after the = is dropped: "BACKUPS =
            // Sicherungen" gives " Sicherungen".
            File.WriteAllText(Path.Combine(dir, "de", "Strings.txt"),
                "# comment line without a key\nDOWNLOAD_FAILED = Download fehlgeschlagen.\n=no key\nBACKUPS =  Sicherungen\n");
            SetLocale("de-DE");
            UpdaterConstants.Strings.Initialize("Strings", dir);
            UpdaterConstants.Strings.SetCulture(dir);

            Assert.Equal("Download fehlgeschlagen.", UpdaterConstants.Strings.GetString("DOWNLOAD_FAILED"));
            Assert.Equal(" Sicherungen", UpdaterConstants.Strings.GetString("BACKUPS"));
            // DEFAULT_UPDATER_VIEW_PORT is not in the de table, so 8888 comes from the built-in
            // defaults, and UpdaterConfig must report the same value.
            Assert.Equal("8888", UpdaterConstants.Strings.GetString("DEFAULT_UPDATER_VIEW_PORT"));
            Assert.Equal("8888", new UpdaterCommon.UpdaterConfig().UpdaterViewPort);

            // the text table was written out as Strings.xml, and a new manager reads that instead
            string xml = Path.Combine(dir, "de", "Strings.xml");
            Assert.True(File.Exists(xml));
            // The text file is deleted before the next Initialize, so the lookup below can only be
            // served by the generated Strings.xml.
            File.Delete(Path.Combine(dir, "de", "Strings.txt"));
            Localizer.Initialize("Strings", dir);
            Assert.Equal("Download fehlgeschlagen.", Localizer.GetString("DOWNLOAD_FAILED", new CultureInfo("de-DE")));
        }

        /// <summary>
        /// A form with a label nested inside a panel, so localization must walk child control
        /// collections and not only the form's own Controls.
        /// </summary>
        class frmSample : Form
        {
            internal Button btnOk = new Button { Name = "btnOk", Text = "OK" };
            internal Panel pnl = new Panel { Name = "pnl" };
            internal Label lblInner = new Label { Name = "lblInner", Text = "inner" };
            internal frmSample() { pnl.Controls.Add(lblInner); Controls.Add(btnOk); Controls.Add(pnl); Text = "Sample"; }
        }

        [Fact]
        public void LocalizeForm_SetsTextsAndFontsOfFormAndNestedControls()
        {
            // Keys are built from the form type's full name, then the control Name, then the
            // property. For example, <FullName>.btnOk.Text is the button's text and
            // <FullName>.Text is the form's caption.
            string p = typeof(frmSample).FullName;
            WriteXml(Path.Combine(dir, "de-DE"),
                "<ExtensionItem extensionType=\"Extended\" name=\"" + p + ".Text\">Beispiel</ExtensionItem>" +
                "<ExtensionItem extensionType=\"Extended\" name=\"" + p + ".btnOk.Text\" font=\"" + SystemFonts.DefaultFont.Name + ", Bold, Italic\" fontsize=\"12\">Gut</ExtensionItem>" +
                "<ExtensionItem extensionType=\"Extended\" name=\"" + p + ".lblInner.Text\">innen</ExtensionItem>");
            // No CultureSettings file is written here, so Initialize and LocalizeForm must take
            // de-DE from the thread's UI culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            Localizer.Initialize("Strings", dir);

            using (frmSample f = new frmSample())
            {
                Localizer.LocalizeForm(f);
                Assert.Equal("Beispiel", f.Text);
                Assert.Equal("Gut", f.btnOk.Text);
                Assert.Equal("innen", f.lblInner.Text);
                // The style names listed in the font attribute combine into one FontStyle flag
                // value.
                Assert.Equal(FontStyle.Bold | FontStyle.Italic, f.btnOk.Font.Style);
                Assert.Equal(12f, f.btnOk.Font.Size);
            }
        }

        // A fractional font size reads the same under a comma-decimal culture, and an invariant
        // table that fails to load leaves the manager without strings instead of overflowing.
        [Fact]
        public void FontSizeReadsUnderACommaCulture_AndABadInvariantTableIsSkipped()
        {
            string p = typeof(frmSample).FullName;
            // The size is written with a dot, as in 8.25.
            WriteXml(Path.Combine(dir, "de-DE"), "<ExtensionItem extensionType=\"Extended\" name=\"" + p + ".btnOk.Text\" font=\"" + SystemFonts.DefaultFont.Name + "\" fontsize=\"8.25\">Gut</ExtensionItem>");
            // Both cultures are set to de-DE, which uses a comma as its decimal separator. The
            // expected 8.25 shows that the size is parsed without regard to the current culture.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            Localizer.Initialize("Strings", dir);
            using (frmSample f = new frmSample())
            {
                Localizer.LocalizeForm(f);
                Assert.Equal(8.25f, f.btnOk.Font.Size);
            }

            // An invariant table at the folder's root whose elements are never closed, so it is
            // not well-formed XML.
            File.WriteAllText(Path.Combine(dir, "Strings.xml"), "<ContactXML><ContactXMLItem>");
            Localizer.Initialize("Strings", dir);
            // Initialize must not throw on the bad file, and the invariant lookup must find
            // nothing.
            Assert.Null(Localizer.GetString("Cancel", CultureInfo.InvariantCulture));
        }
    }
}
