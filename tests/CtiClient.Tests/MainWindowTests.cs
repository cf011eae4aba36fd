using System;
using System.Windows.Forms;
using ElriNia;
using Xunit;
using Client = TorvoTix.CtiClient.CtiClient;

namespace CtiClient.Tests
{
    /// <summary>
    /// The main window follows the view-mode setting (toolbar: the Assistant, window: the
    /// attendant console, compact: the compact phone, emulation: the phone faceplate), handed the
    /// client it works for.
    /// </summary>
    public class MainWindowTests
    {
        [Theory]
        [InlineData(GuiMode.Toolbar, typeof(Assistant.frmAssist))]
        [InlineData(GuiMode.Window, typeof(CtiConsole.Form1))]
        [InlineData(GuiMode.Compact, typeof(CompactPhone.frmCPhoneBot))]
        [InlineData(GuiMode.Emulation, typeof(SoftPhoneUSA.frmPhoneUSA))]
        public void ViewModeOpensItsMainWindowWithTheClient(GuiMode mode, Type window)
        {
            Client client = new Client(null);
            client.CygnusSettings = new CygSettings { PhoneType = "DT700", WindowMode = mode };
            // The preferences the start loads before the window opens (the toolbar reads the headset setting).
            typeof(Client).GetField("currentSettings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(client, new CtiClientCommon.UserSettings());
            Form main = client.SwitchView();
            try
            {
                Assert.IsType(window, main);
                Assert.Same(main, client.MainForm);
                main.Show();
                Application.DoEvents();
                Assert.True(main.Visible);
            }
            finally
            {
                main.Dispose();
            }
        }
    }
}
