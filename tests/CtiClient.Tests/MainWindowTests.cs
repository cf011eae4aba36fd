using System;
using System.Windows.Forms;
using ElriNia;
using Xunit;
using Client = TorvoTix.CtiClient.CtiClient;

namespace CtiClient.Tests
{
    /// <summary>
    /// The main window follows the view-mode setting (window: the
    /// attendant console, compact: the compact phone, emulation: the phone faceplate; the toolbar
    /// (Assistant) is opened by the start in tests/CtiPhone.Tests), handed the
    /// client it works for.
    /// </summary>
    public class MainWindowTests
    {
        [Theory]
        [InlineData(GuiMode.Window, typeof(CtiConsole.frmConsole))]
        [InlineData(GuiMode.Compact, typeof(CompactPhone.frmCPhoneBot))]
        [InlineData(GuiMode.Emulation, typeof(SoftPhoneUSA.frmPhoneUSA))]
        public void ViewModeOpensItsMainWindowWithTheClient(GuiMode mode, Type window)
        {
            Client client = new Client(null);
            client.CygnusSettings = new CygSettings { PhoneType = "DT700", WindowMode = mode };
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
