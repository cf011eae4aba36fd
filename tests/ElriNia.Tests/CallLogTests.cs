/*
 * Checks LogProviderXml and CallLog against one temporary XML file per test. Loading a file that
 * does not exist yet gives an empty log, and addEntry writes to disk. Every check reloads through
 * a new provider, so only what reached the file counts.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ElriNia.Tests
{
	/// <summary>
	/// The call log model kept in one XML file by LogProviderXml.
	/// </summary>
	public class CallLogTests : IDisposable
	{
		readonly string file = Path.Combine(Path.GetTempPath(), "calllog-" + Guid.NewGuid().ToString("N") + ".xml");

		public void Dispose()
		{
			File.Delete(file);
		}

		static LogEntry Entry(string name, string number, DirectionFlags dir, int secs)
		{
			// Every entry gets the same fixed date and notes containing angle brackets, so a
			// reload can compare exact values and markup characters must survive.
			return new LogEntry { Name = name, Number = number, Direction = dir, Duration = secs, Date = new DateTime(2024, 5, 6, 7, 8, 9), Notes = "call <" + name + ">" };
		}

		[Fact]
		public void EntriesAreAddedReloadedAndSaved()
		{
			var provider = new LogProviderXml();
			CallLog log = provider.load(file);
			Assert.Equal(0, log.NumEntries);

			log.addEntry(Entry("Alice", "2125551234", DirectionFlags.Inbound, 61));   // writes the file
			log.addEntry(Entry("Bob", "101", DirectionFlags.Outbound, 5));           // patched into it

			// A new provider reads the file fresh; entries come back in the order they were added.
			CallLog again = new LogProviderXml().load(file);
			Assert.Equal(new[] { "Alice/2125551234/61", "Bob/101/5" }, again.LogEntries.Select(e => e.Name + "/" + e.Number + "/" + e.Duration));
			Assert.Equal(DirectionFlags.Outbound, again.LogEntries[1].Direction);
			Assert.Equal("call <Alice>", again.LogEntries[0].Notes);
			Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), again.LogEntries[0].Date);

			// Save writes the removal, and the third load shows that only the second entry is
			// left.
			again.removeEntryAt(0);
			again.Save();
			Assert.Equal(new[] { "Bob" }, new LogProviderXml().load(file).LogEntries.Select(e => e.Name));
		}

		[Fact]
		public void NotesHoldingTheCdataEndMarkerAreKept()
		{
			CallLog log = new LogProviderXml().load(file);
			LogEntry a = Entry("Alice", "100", DirectionFlags.Inbound, 1), b = Entry("Bob", "101", DirectionFlags.Inbound, 2);
			// "]]>" closes a CDATA section. Notes holding it must still read back whole, both from
			// the first write and from the entry patched in later.
			a.Notes = "see ]]> here";
			b.Notes = "x]]>y";
			log.addEntry(a);   // writes the file
			log.addEntry(b);   // patched into it
			Assert.Equal(new[] { "see ]]> here", "x]]>y" }, new LogProviderXml().load(file).LogEntries.Select(e => e.Notes));
		}

		[Fact]
		public void AFileWithBareAmpersandsIsRepairedOnLoad()
		{
			// The hand-written file has a bare "&" inside an attribute, which is not well-formed
			// XML.
			File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<CallLog>\r\n" +
				"  <Entry Direction=\"Inbound\" DateTime=\"2024-05-06T07:08:09\" Name=\"Smith & Co\" Number=\"100\" Duration=\"3\" />\r\n</CallLog>\r\n");
			CallLog log = new LogProviderXml().load(file);
			Assert.Equal("Smith & Co", log.LogEntries.Single().Name);
			// A second load with a new provider gives the same name from the same file.
			Assert.Equal("Smith & Co", new LogProviderXml().load(file).LogEntries.Single().Name);
		}
	}
}
