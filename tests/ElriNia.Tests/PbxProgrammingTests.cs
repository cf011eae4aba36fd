/*
 * Each test seeds an in-memory PbxDatabase with a <put> document and serves it from a PbxXmlServer
 * on a system-chosen port, with one user and password. It then reads or writes the data through
 * XmlProWrapper or XmlPro. Dispose shuts the server down.
 */
using System;
using System.IO;
using System.Linq;
using PbxXml;
using Xunit;

namespace ElriNia.Tests
{
	/// <summary>
	/// PBX programming through XmlProWrapper and 065 XmlPro against the PBX XML interface stand-in.
	/// </summary>
	public class PbxProgrammingTests : IDisposable
	{
		const string User = "admin", Password = "pw";
		readonly PbxXmlServer server;

		public PbxProgrammingTests()
		{
			var db = new PbxDatabase(null);
			// mb 1102 holds the extension numbers in rows 0 and 1. mb 1501 holds each row's name
			// in key 0 and a letter in key 1. GetExtensions pairs them as 100:Reception and
			// 101:Sales.
			db.Process("<put><mb mb='1102'><i i='0'>100</i><i i='1'>101</i></mb>" +
				"<mb mb='1501'><i i='0'><k k='0'>Reception</k><k k='1'>R</k></i><i i='1'><k k='0'>Sales</k><k k='1'>S</k></i></mb></put>");
			server = new PbxXmlServer(0, User, Password, db);
		}

		public void Dispose()
		{
			server.Dispose();
		}

		XmlProWrapper Wrapper(bool basic)
		{
			// A new wrapper is made on every call, so the reread at the end of
			// ReadsAndWritesExtensions goes to the server with nothing carried over from the first
			// wrapper.
			return new XmlProWrapper("127.0.0.1", server.Port, User, Password, basic);
		}

		[Theory]
		[InlineData(true)]   // dbms.xml, Basic
		[InlineData(false)]  // app.xml, Digest
		public void ReadsAndWritesExtensions(bool basic)
		{
			var xp = Wrapper(basic);
			var ext = xp.GetExtensions();
			Assert.Equal(new[] { "100:Reception", "101:Sales" }, ext.Select(e => e.Number + ":" + e.Name));

			// Row 1 gets both a new number and a new name, written by two separate calls.
			ext[1].Number = "201";
			ext[1].Name = "Front desk";
			Assert.True(xp.UpdateExtNumber(ext[1]));
			Assert.True(xp.PutExtensionName(ext[1]));
			Assert.Equal(new[] { "100:Reception", "201:Front desk" }, Wrapper(basic).GetExtensions().Select(e => e.Number + ":" + e.Name));
		}

		[Fact]
		public void WritesAndReadsUsersMailboxesAndAcd()
		{
			var xp = Wrapper(true);
			var user = new UcUserSetting(3) { UserID = "jsmith", AllowClient = true };
			Assert.True(xp.UpdateUserSetting(user));
			var read = xp.GetUserSetting(3);
			Assert.Equal("jsmith", read.UserID);
			Assert.True(read.AllowClient);

			var box = new VmBoxSettings(2) { Extension = "101", MsgCount = 4, BoxType = MailboxType.Personal };
			Assert.True(xp.PutMailbox(box));
			var boxes = xp.GetMailboxes();
			// The read returns exactly one mailbox, holding the extension and message count
			// written.
			Assert.Equal("101", boxes.Single().Extension);
			Assert.Equal(4, boxes.Single().MsgCount);

			var acd = new UcAcdMisSettings { ServerIP = "127.0.0.1", ServerName = "acd", ServerPort = 9000 };
			Assert.True(xp.UpdateAcdMisSettings(acd));
			var acdRead = xp.GetAcdMisSettings();
			Assert.Equal("acd", acdRead.ServerName);
			Assert.Equal(9000, acdRead.ServerPort);
		}

		[Fact]
		public void PutWithoutRowIndexIsAnError()
		{
			var xp = Wrapper(true);
			// Row index -1 is refused with error number 305, and the stored numbers stay as
			// seeded.
			Assert.False(xp.UpdateExtNumber(new UcExtDetails(-1, "555")));
			Assert.Equal("305", xp.LastErrorNumber);
			Assert.Equal(new[] { "100", "101" }, xp.GetExtensionNumbers());
		}

		[Fact]
		public void PbxSeatLicencesAreRefused()
		{
			var xp = Wrapper(true);
			Assert.Contains("error='113'", xp.PutValue("9055", 0, 0, 0, "1"));   // no free mode on this PBX
			// With the PBX refusing free mode, the seat client reports nothing available and
			// grants no mode.
			var seats = new PbxLicenseClient("127.0.0.1", 33333, xp);
			Assert.False(seats.IsAvailable);
			Assert.False(seats.FreeLicenseMode());
			Assert.Equal(LicenseMode.None, seats.RequestLicenses(LicenseMode.Value | LicenseMode.Basic, false, false));
		}

		[Fact]
		public void XmlProReadsOneValue()
		{
			// Address is host:port. Reading 1501 with "1", "0", "0" returns row 1's key 0 value in
			// ResponseData.
			var reader = new XmlPro.XmlPro { Address = "127.0.0.1:" + server.Port, Username = User, Password = Password };
			Assert.True(reader.Read("1501", "1", "0", "0"));
			Assert.Equal("Sales", reader.ResponseData);
			// An mb that does not exist makes Read return false.
			Assert.False(reader.Read("9999", "0", "0", "0"));
		}
	}
}
