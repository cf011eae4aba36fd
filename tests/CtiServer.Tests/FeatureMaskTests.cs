using System.Linq;
using System.Threading;
using ElriNia;
using TorvoTix.CtiServer;
using Xunit;

namespace CtiServer.Tests
{
    /// <summary>
    /// The feature set a device reports: every feature is a bit of its own, so a set that holds
    /// several features reports each of them and none that it lacks.
    /// </summary>
    [Collection("Cti")]
    public class FeatureMaskTests
    {
        public FeatureMaskTests(CtiFixture cti) { }

        [Fact]
        public void IdleDeviceReportsEachFeatureOfItsSetAndNoCallFeature()
        {
            var devs = CtiManager.CurrentDevices.Cast<SelteLioDevice>();
            SelteLioDevice a = devs.First(d => d.Descriptor.Number == "105"), b = devs.First(d => d.Descriptor.Number == "104");
            int offering = 0, removed = 0;
            b.CallStateChange += d => { if (d.State == CallStates.Offering) Interlocked.Increment(ref offering); };
            a.RemoveCall += h => Interlocked.Increment(ref removed);
            a.dial("104");
            for (int i = 0; i < 100 && offering == 0; i++) Thread.Sleep(50);
            for (int i = 0; i < 100 && a.Descriptor.CurrentState != DeviceStates.Busy; i++) Thread.Sleep(20);
            a.drop();
            for (int i = 0; i < 100 && (removed == 0 || a.Descriptor.CurrentState != DeviceStates.Idle); i++) Thread.Sleep(50);
            Assert.Equal(DeviceStates.Idle, a.Descriptor.CurrentState);
            TelephonyFeatures mask = a.FeatureMask;
            // The idle set, less what the device does not support: Dial, Forward, Do Not Disturb, Pickup.
            Assert.Equal(TelephonyFeatures.Dial | TelephonyFeatures.Forward | TelephonyFeatures.DoNotDisturb | TelephonyFeatures.Pickup,
                mask & (TelephonyFeatures.Dial | TelephonyFeatures.Forward | TelephonyFeatures.DoNotDisturb | TelephonyFeatures.Pickup));
            // The other idle features (Intercom, ACD log-in, ...) are bits of their own outside the
            // supported set, so no call feature leaks in: nothing to answer, hold, drop or transfer.
            Assert.Equal(TelephonyFeatures.None, mask & (TelephonyFeatures.Answer | TelephonyFeatures.Hold | TelephonyFeatures.Drop | TelephonyFeatures.CompleteTransfer));
        }
    }
}
