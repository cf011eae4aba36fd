using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ElriNia;
using TorvoTix.CtiClient;
using Xunit;

namespace CtiClient.Tests
{
    /// <summary>
    /// The configuration wizard of a first start: what is entered becomes the settings that the
    /// start saves as Settings.xml.
    /// </summary>
    public class ConfigWizardTests
    {
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void FinishWritesAddressPortAndDesksetExtension()
        {
            using (frmConfig wizard = new frmConfig())
            {
                wizard.CurrentSettings = new CygSettings();
                Field<TextBox>(wizard, "txtIP").Text = " 127.0.0.1 ";
                Field<TextBox>(wizard, "txtCtiPort").Text = "8290";
                Field<TextBox>(wizard, "txtExt").Text = "101";
                wizard.GetType().GetMethod("wizSetup_Finish", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(wizard, new object[] { null, EventArgs.Empty });

                CygSettings written = wizard.CurrentSettings;
                Assert.True(wizard.HasChanged);
                Assert.Equal("127.0.0.1", written.ServerIP);
                Assert.Equal(8290, written.CtiPort);
                Assert.Equal("101", written.CtiExtension);

                string file = Path.Combine(Path.GetTempPath(), "c2a-settings-" + Guid.NewGuid().ToString("N") + ".xml");
                try
                {
                    written.Save(file);
                    CygSettings read = CygSettings.Load(file);
                    Assert.Equal("127.0.0.1", read.ServerIP);
                    Assert.Equal(8290, read.CtiPort);
                    Assert.Equal("101", read.CtiExtension);
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }
    }
}
