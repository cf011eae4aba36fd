using System.Linq;
using System.Threading;
using ElriNia;
using OandM;
using PbxXml;
using TorvoTix.CtiServer;
using Xunit;

namespace CtiServer.Tests
{
    /// <summary>
    /// PBX settings the CTI server reads over O&amp;M (CygnusOM stand-in) for an SV8100, and over the
    /// PBX's XML interface (PbxXml stand-in).
    /// </summary>
    [Collection("Cti")]
    public class PbxSettingsTests
    {
        readonly CtiFixture cti;
        public PbxSettingsTests(CtiFixture cti) { this.cti = cti; }

        [Fact]
        public void DoNotDisturbSetAtThePbxShowsOnTheDevice()
        {
            // Another O&M client (the PBX programming tool) switches DND on for 109.
            var tool = new OMLib();
            var done = new ManualResetEvent(false);
            tool.OnSetResult += (rc, f) => { if (f == OMLib.OM_SETDONOTDISTURB || f == OMLib.OM_REGISTCYGNUSDATA) done.Set(); };
            tool.Register("127.0.0.1", "8010", false, 4, "USER1", "1111");
            Assert.True(done.WaitOne(5000));
            done.Reset();
            tool.SetDoNotDisturb("109", (uint)OMDnDMode.All);
            Assert.True(done.WaitOne(5000));

            DeviceDescriptor dev = null;
            for (int i = 0; i < 100; i++)
            {
                dev = new CtiManager().ListDevices().Cast<DeviceDescriptor>().First(d => d.Number == "109");
                CtiManager.CheckDnd(dev);
                if (dev.CurrentState == DeviceStates.Dnd) break;
                Thread.Sleep(100);
            }
            Assert.Equal(DeviceStates.Dnd, dev.CurrentState);
        }

        [Fact]
        public void ExtensionNamesAreFetchedFromThePbx()
        {
            var tool = new OMLib();
            var done = new ManualResetEvent(false);
            tool.OnSetResult += (rc, f) => { if (f == OMLib.OM_SETEXTENSIONNAME || f == OMLib.OM_REGISTCYGNUSDATA) done.Set(); };
            tool.Register("127.0.0.1", "8010", false, 4, "USER1", "1111");
            Assert.True(done.WaitOne(5000));
            done.Reset();
            tool.SetExtensionName("110", "Lobby");
            Assert.True(done.WaitOne(5000));

            // Wait for the fetch that carries the new name (a fetch from the start may still be
            // under way and report first).
            var fetched = new ManualResetEvent(false);
            ExtensionNamesEvent handler = list =>
            {
                DeviceDescriptor d = list.Cast<DeviceDescriptor>().FirstOrDefault(x => x.Number == "110");
                if (d != null && d.BlfLabel == "Lobby") fetched.Set();
            };
            CtiManager.OnExtensionNamesFetched += handler;
            try
            {
                CtiManager.FetchExtensionNames();
                Assert.True(fetched.WaitOne(15000), "110 is listed with its new name");
            }
            finally
            {
                CtiManager.OnExtensionNamesFetched -= handler;
            }
        }

        /// <summary>
        /// The general settings the PBX holds for the CTI server (block 1069), read through the
        /// XML interface as a client's RetrieveSettings asks for them. The stand-in PBX keeps the
        /// account that the server's XmlProWrapper logs in with; the server is pointed at it
        /// through its XML port setting, as the config tool does.
        /// </summary>
        static UcGeneralSettings RetrieveSettingsFrom(string pbxPassword)
        {
            var db = new PbxDatabase(null);
            db.Process("<put><mb mb='1069'><i i='0'><k k='0'>1</k><k k='2'>cti-host</k><k k='4'>1</k><k k='5'>0</k><k k='7'>0</k></i></mb>" +
                "<mb mb='2060'><i i='0'><k k='0'>1</k></i></mb></put>");
            using (var pbx = new PbxXmlServer(0, "PBX_USER_PLACEHOLDER", pbxPassword, db))
            {
                var mgr = new CtiManager();
                CygSettings cs = mgr.CygnusSettings;
                int port = cs.XmlPort;
                cs.XmlPort = pbx.Port;
                mgr.CygnusSettings = cs;
                try { return mgr.RetrieveSettings(); }
                finally { cs.XmlPort = port; mgr.CygnusSettings = cs; }
            }
        }

        [Fact]
        public void GeneralSettingsAreReadOverTheXmlInterface()
        {
            UcGeneralSettings s = RetrieveSettingsFrom("PBX_PASSWORD_PLACEHOLDER");
            Assert.NotNull(s);
            Assert.True(s.IsAvailable);
            Assert.Equal("cti-host", s.ServerName);
            // The PBX asks for no automatic restart, so the server's restart schedule stays off.
            Assert.Equal(EventInterval.Never, new CtiManager().RestartSchedule.Interval);
        }

        [Fact]
        public void APbxThatRefusesTheLoginGivesNoSettings()
        {
            Assert.Null(RetrieveSettingsFrom("another-password"));
        }
    }
}
