using System.Linq;
using ElriNia;
using TorvoTix.CtiServer;
using Xunit;

namespace CtiServer.Tests
{
    [Collection("Cti")]
    public class CtiStartTests
    {
        readonly CtiFixture cti;
        public CtiStartTests(CtiFixture cti) { this.cti = cti; }

        [Fact]
        public void StartListsTheTapiLines()
        {
            Assert.Equal(10, cti.Devices);
            DeviceDescriptorList devs = new CtiManager().ListDevices();
            // The numbers are sorted before they are compared, so the order ListDevices returns
            // them in does not matter.
            Assert.Equal(new[] { "101", "102", "103", "104", "105", "106", "107", "108", "109", "110" }, devs.Cast<DeviceDescriptor>().Select(d => d.Number).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void OpenDeviceIsRefusedWithoutSeatLicences()
        {
            DeviceDescriptor d = new CtiManager().ListDevices().Cast<DeviceDescriptor>().First(x => x.Number == "101");
            Assert.Null(new CtiManager().OpenDevice(d.ID, "host/UcClient"));
        }
    }
}
