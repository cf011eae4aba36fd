/*
 * Drives the CultureGen program's static steps by reflection over a temporary tree. The Language
 * folder holds a de-DE culture with translated strings and a help file, an empty fr-FR folder, and
 * a folder whose name is no culture; a target folder holds a copy of this test assembly as the
 * file to localize. The test sets the program's static fields directly, then checks the copied
 * help file, the saved locale and the satellite assembly the form generates.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace Localization.Tests
{
    /// <summary>
    /// Goes the way CultureGen's Main goes after PathFound (whose input is the process command
    /// line): languages listed, frmCultureChoose shown and its Update button clicked, settings saved.
    /// </summary>
    public class CultureGenTests : IDisposable
    {
        /// <summary>
        /// The Guid suffix gives each test instance its own folder.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "l1c_" + Guid.NewGuid().ToString("N"));
        static readonly Type program = typeof(CultureGen.frmCultureChoose).Assembly.GetType("CultureGen.Program");
        /// <summary>
        /// Static and instance, public and non-public, so members are found whatever their
        /// visibility.
        /// </summary>
        const BindingFlags Any = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public void Dispose() { Directory.Delete(root, true); }

        /// <summary>
        /// Invokes with a null target, so it reaches static methods only.
        /// </summary>
        static object Call(string name, params object[] args) { return program.GetMethod(name, Any).Invoke(null, args); }
        static void Set(string name, object value) { program.GetField(name, Any).SetValue(null, value); }
        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }

        [Fact]
        public void ChosenCultureIsCopied_SatelliteGenerated_SettingsWritten()
        {
            string lang = Path.Combine(root, "Language"), target = Path.Combine(root, "App");
            // Translates the form text and btnOk text of the Sample type; no btnCancel entry is
            // written, which the end of the test checks.
            StringTableTests.WriteXml(Path.Combine(lang, "de-DE"),
                "<ExtensionItem extensionType=\"Extended\" name=\"Localization.Tests.Sample.Text\">Beispiel</ExtensionItem>" +
                "<ExtensionItem extensionType=\"Extended\" name=\"Localization.Tests.Sample.btnOk.Text\">Gut</ExtensionItem>");
            File.WriteAllText(Path.Combine(lang, "de-DE", "Help.txt"), "Hilfe");
            Directory.CreateDirectory(Path.Combine(lang, "fr-FR"));
            // Not a valid culture name, so it must not appear in the list.
            Directory.CreateDirectory(Path.Combine(lang, "not-a-culture"));
            Directory.CreateDirectory(target);
            // This test assembly is the selected file, so the satellite is built for it.
            string selected = Path.GetFileName(typeof(CultureGenTests).Assembly.Location);
            File.Copy(typeof(CultureGenTests).Assembly.Location, Path.Combine(target, selected));

            CultureSettings settings = new CultureSettings { Locale = "en-US", SourcePath = lang };
            settings.SelectedFiles.Add(selected);
            Set("MySettings", settings);
            Set("TargetPath", target);
            Set("BinPath", target);
            Set("CurrentCulture", "en-US");
            // Must succeed for this folder before the form can list the cultures.
            Assert.True((bool)Call("LoadLanguages", lang));

            using (CultureGen.frmCultureChoose form = new CultureGen.frmCultureChoose())
            {
                form.Show();
                ComboBox cb = Field<ComboBox>(form, "cbCulture");
                // the invariant entry first, then the culture folders by display name
                Assert.Equal(new[] { "", "fr-FR", "de-DE" }, Array.ConvertAll(ToArray(cb), o => Field<CultureInfo>(o, "Culture").Name));
                // Index 2 is de-DE in the list checked above.
                cb.SelectedIndex = 2;
                // Runs the button's click handler, which copies the culture's files and builds the
                // satellite.
                Field<Button>(form, "btnSelect").PerformClick();
            }
            // Writes MySettings, whose locale the form has changed to de-DE.
            Call("SaveSettings", Path.Combine(target, "CultureSettings.xml"));

            Assert.Equal("Hilfe", File.ReadAllText(Path.Combine(target, "de-DE", "Help.txt")));
            Assert.Equal("de-DE", CultureSettings.Load(Path.Combine(target, "CultureSettings.xml")).Locale);

            // the satellite holds the translated texts under the main assembly's resource names
            string satellite = Path.Combine(target, "de-DE", Path.GetFileNameWithoutExtension(selected) + ".resources.dll");
            Assembly sat = Assembly.LoadFile(satellite);
            Assert.Equal("de-DE", sat.GetName().CultureInfo.Name);
            // Resources are stored as <type>.<culture>.resources with the type prefix dropped from
            // keys, e.g. Sample.btnOk.Text becomes btnOk.Text and Sample.Text becomes $this.Text.
            using (ResourceSet rs = new ResourceSet(sat.GetManifestResourceStream("Localization.Tests.Sample.de-DE.resources")))
            {
                Assert.Equal("Beispiel", rs.GetString("$this.Text"));
                Assert.Equal("Gut", rs.GetString("btnOk.Text"));
                // A control with no translation gets no entry, so GetString returns null.
                Assert.Null(rs.GetString("btnCancel.Text"));
            }
        }

        /// <summary>
        /// Copies the combo box items into an array so Array.ConvertAll can map them.
        /// </summary>
        static object[] ToArray(ComboBox cb)
        {
            object[] items = new object[cb.Items.Count];
            cb.Items.CopyTo(items, 0);
            return items;
        }
    }
}
