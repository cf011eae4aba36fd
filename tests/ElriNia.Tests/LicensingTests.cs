/*
 * ActivationTests register a LicenseService once per test process and talk to it through
 * LicenseClient over a tcp address. They check that unissued codes are refused and that no key is
 * kept. TrialPeriodTests clear the clsTrialPeriod registry key before and after each test, then
 * construct the class with a day limit and a start limit. Between runs they write encrypted values
 * under that key to move its stored dates.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;
using Licensing;
using Microsoft.Win32;
using Xunit;

namespace ElriNia.Tests
{
	/// <summary>
	/// Product activation refuses codes that were not issued for this machine.
	/// </summary>
	public class ActivationTests
	{
		/// <summary>
		/// Zero means the service has not been registered yet.
		/// </summary>
		static int servicePort;

		static int ServicePort()
		{
			// The lock keeps parallel tests from registering the service twice; every later call
			// returns the same port.
			lock (typeof(ActivationTests))
			{
				if (servicePort == 0)
				{
					servicePort = Loopback.Port;
					LicenseService.Register("ElriNiaTests");
				}
				return servicePort;
			}
		}

		[Fact]
		public void RegisterLicenseRefusesAnUnissuedCode()
		{
			// The client uses the same name the service was registered under.
			var client = new LicenseClient("tcp://127.0.0.1:" + ServicePort(), "ElriNiaTests");
			Assert.Equal(RegisterResponses.InvalidKey, client.RegisterLicense("A1B2C3D4E5", "CTI-100", "CTI", 0x12345678u));
			// a server group serial goes the same way
			Assert.Equal(RegisterResponses.InvalidKey, client.RegisterLicense("00000000000000SV0005", "CTI-100", "CTI", 0x12345678u));
			// A refused code leaves the client without a key, and validating afterwards gives the
			// same InvalidKey answer.
			Assert.False(client.HasKey);
			Assert.Equal(RegisterResponses.InvalidKey, client.ValidateLicense());
		}

		[Fact]
		public void LicenseMgrValidateRefuses()
		{
			var mgr = new LicenseMgr();
			// The bool overload must refuse the code even for this machine's own HardwareID. The
			// other overload must return anything but zero.
			Assert.False(mgr.Validate(mgr.HardwareID, 0x12345678u, "A1B2C3D4E5", "CTI-100", "CTI", "secret"));
			Assert.NotEqual(0, mgr.Validate("A1B2C3D4E5", "1234-5678", "CTI-100", "", ""));
		}
	}

	/// <summary>
	/// The trial period: the test moves the stored first-use date itself, through the class's own
	/// encryption, behind the check.
	/// </summary>
	public class TrialPeriodTests : IDisposable
	{
		const string Key = @"Software\Classes\CLSID\{0215E28A-1A8C-4D6B-BB33-5CE990A9A9C8}"; // GenDragon

		/// <summary>
		/// Clearing in both the constructor and Dispose makes every test start, and leave, with no
		/// trial state.
		/// </summary>
		public TrialPeriodTests() { Clear(); }
		public void Dispose() { Clear(); }

		static void Clear()
		{
			// Passing false means a missing key is not an error. The local machine hive may not be
			// writable for the test user, so that refusal is ignored.
			Registry.CurrentUser.DeleteSubKeyTree(Key, false);
			try { Registry.LocalMachine.DeleteSubKeyTree(Key, false); } catch (UnauthorizedAccessException) { }
		}

		static void Store(string name, DateTime date)
		{
			// Encrypt is private, so it is called through reflection. The stored value is the
			// encrypted text of the date's ticks, produced by the class's own routine.
			var encrypt = typeof(clsTrialPeriod).GetMethod("Encrypt", BindingFlags.NonPublic | BindingFlags.Static);
			string value = (string)encrypt.Invoke(null, new object[] { date.Ticks.ToString() });
			// The value goes to both hives, so the class sees it whichever hive it reads.
			using (var k = Registry.CurrentUser.CreateSubKey(Key)) k.SetValue(name, value);
			try { using (var k = Registry.LocalMachine.CreateSubKey(Key)) k.SetValue(name, value); } catch (UnauthorizedAccessException) { }
		}

		/// <summary>
		/// A limit of 999 starts keeps the start count from affecting the day tests.
		/// </summary>
		static clsTrialPeriod Start(int days = 30, int starts = 999)
		{
			return new clsTrialPeriod(clsTrialPeriod.TrialApps.GenDragon, days, starts);
		}

		[Fact]
		public void FirstRunStartsTheTrialAndTheDaysCountDown()
		{
			var first = Start();
			Assert.Equal(30, first.DaysLeft);
			Assert.False(first.TrialPeriodExpired);
			Assert.Equal(30, Start().DaysLeft);   // a second run keeps the recorded start

			// A start moved 10 days back leaves 30 − 10 = 20 days; moved 30 days back, it leaves 0
			// and the trial has expired.
			Store("kdi.eoff", DateTime.Now.AddDays(-10));
			Assert.Equal(20, Start().DaysLeft);

			Store("kdi.eoff", DateTime.Now.AddDays(-30));
			var late = Start();
			Assert.Equal(0, late.DaysLeft);
			Assert.True(late.TrialPeriodExpired);
		}

		[Fact]
		public void ClockSetBackBeforeTheLastUseExpiresTheTrial()
		{
			Start();
			// Storing kdi.foff two days ahead puts the current time before the stored last use, as
			// if the clock had been set back.
			Store("kdi.foff", DateTime.Now.AddDays(2));
			Assert.True(Start().TrialPeriodExpired);
		}

		[Fact]
		public void TooManyStartsExpireTheTrial()
		{
			// With a limit of 2, each construction counts as one start, so the first two pass and
			// the third goes over the limit.
			Assert.False(Start(30, 2).TrialPeriodExpired);
			Assert.False(Start(30, 2).TrialPeriodExpired);
			Assert.True(Start(30, 2).TrialPeriodExpired);
		}
	}
}
