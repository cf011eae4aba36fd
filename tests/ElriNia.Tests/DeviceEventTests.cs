using System;
using Xunit;

namespace ElriNia.Tests
{
	/// <summary>
	/// Call data and device events as the server hands them to a client: descriptors in the INI
	/// form and events relayed by RPDeviceListener.
	/// </summary>
	public class DeviceEventTests
	{
		[Fact]
		public void IniFormKeepsTheNames()
		{
			var call = new CallDescriptor { CallerID = "2125551234", CallerName = "Alice", CalledID = "101", CalledName = "Bob", RedirectingID = "102", RedirectingName = "Carol" };
			CallDescriptor back = CallDescriptor.fromIniString(call.ToIniString());
			Assert.Equal(call.Handle, back.Handle);
			Assert.Equal("Alice/Bob/Carol", back.CallerName + "/" + back.CalledName + "/" + back.RedirectingName);
		}

		[Fact]
		public void ParkChangesAreRelayed()
		{
			var fake = new FakeDevice();
			var listener = new RPDeviceListener(fake.Device);
			ParkChangeArgs got = null;
			listener.ParkOrbitChanged += a => got = a;
			try
			{
				((ParkStateEvent)fake.Events["ParkOrbitChanged"])(new ParkChangeArgs(3, 1, ParkOrbitState.Used));
				Assert.Equal(3, got.Orbit);
			}
			finally
			{
				listener.Release();
			}
		}
	}
}
