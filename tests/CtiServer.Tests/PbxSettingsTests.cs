using System.Linq;
using System.Threading;
using ElriNia;
using OandM;
using TorvoTix.CtiServer;
using Xunit;

namespace CtiServer.Tests
{
    /// <summary>PBX settings the CTI server reads over O&amp;M (CygnusOM stand-in) for an SV8100.</summary>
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
    }
}
