/*
 * Builds a call log through LogProviderXml in a temporary folder. It checks archiving by day to
 * CSV plus a zip of recordings, and that notes and names holding XML or CSV special characters
 * survive saving and reloading. Assertions reload the file with a provider, so they check what was
 * written.
 */
using System;
using System.IO;
using System.Linq;
using CtiClientCommon;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace ClientCommon.Tests
{
    /// <summary>The call log model: entries kept in an XML file, archived by day to CSV and a zip of their recordings.</summary>
    public sealed class CallLogTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "c1log-" + Guid.NewGuid().ToString("N"));

        public CallLogTests() { Directory.CreateDirectory(_dir); }
        public void Dispose() { Directory.Delete(_dir, true); }

        private LogEntry Entry(CallLog log, DateTime date, string number, string audio)
        {
            // newEntry only builds the entry; addEntry below stores it.
            LogEntry e = log.newEntry();
            e.Date = date;
            e.Number = number;
            e.Name = "Caller " + number;
            if (audio != null)
            {
                e.AudioFile = Path.Combine(_dir, audio);
                // Each recording is four bytes, the last being the number's length.
                File.WriteAllBytes(e.AudioFile, new byte[] { 1, 2, 3, (byte)number.Length });
            }
            log.addEntry(e);
            return e;
        }

        [Fact]
        public void ArchiveMovesTheDaysEntriesToCsvAndZipsRecordings()
        {
            string url = Path.Combine(_dir, "calls.xml");
            CallLog log = new LogProviderXml().newCallLog(url);
            Entry(log, new DateTime(2026, 3, 1, 9, 0, 0), "201", "a.wav");
            Entry(log, new DateTime(2026, 3, 2, 23, 59, 0), "202", "b.wav");
            Entry(log, new DateTime(2026, 3, 3, 0, 1, 0), "203", "c.wav");
            // A fresh load sees all three entries, so addEntry alone has already written the file.
            Assert.Equal(3, new LogProviderXml().load(url).NumEntries);

            FileInfo csv = new FileInfo(Path.Combine(_dir, "march.csv"));
            // Trace: the range starts 1 March 12:00, yet the 09:00 call that day is archived. The
            // 2 March 23:59 call is archived too, though the end is that day's midnight. So whole
            // days are taken, leaving only the 3 March call.
            int archived = log.archive(csv, new DateTime(2026, 3, 1, 12, 0, 0), new DateTime(2026, 3, 2), true, null);

            Assert.Equal(2, archived);
            Assert.Equal("203", log.LogEntries.Single().Number);
            string[] lines = File.ReadAllLines(csv.FullName);
            // A header line and the two archived calls.
            Assert.Equal(3, lines.Length);
            Assert.Contains("201", lines[1]);
            // The zip takes the CSV's name with a .zip extension.
            using (var zip = new ZipFile(Path.Combine(_dir, "march.zip")))
            {
                Assert.Equal(new[] { "a.wav", "b.wav" }, zip.Cast<ZipEntry>().Select(z => z.Name).OrderBy(n => n).ToArray());
                Assert.True(zip.TestArchive(true));
            }
            // recordings of archived calls are removed, the others stay
            Assert.False(File.Exists(Path.Combine(_dir, "a.wav")));
            Assert.True(File.Exists(Path.Combine(_dir, "c.wav")));
        }

        [Fact]
        public void NotesHoldingCdataEndAndNamesHoldingCommasAreKept()
        {
            string url = Path.Combine(_dir, "calls.xml");
            var provider = new LogProviderXml();
            CallLog log = provider.newCallLog(url);
            Entry(log, new DateTime(2026, 3, 1, 9, 0, 0), "201", null);
            LogEntry e = log.newEntry();
            e.Date = new DateTime(2026, 3, 1, 10, 0, 0);
            e.Number = "202";
            e.Name = "Lee, Ann";
            // The text holds "]]>", which would end a CDATA section.
            e.Notes = "a[1]]>b";
            log.addEntry(e);
            Assert.Equal("a[1]]>b", provider.load(url).LogEntries.Single(x => x.Number == "202").Notes);
            // the whole file written again keeps every entry
            provider.save(provider.load(url), url);
            CallLog saved = provider.load(url);
            Assert.Equal(2, saved.NumEntries);
            Assert.Equal("a[1]]>b", saved.LogEntries.Single(x => x.Number == "202").Notes);
            // The name holding a comma is quoted so it stays one field.
            Assert.Contains(",\"Lee, Ann\",", e.toCSVString(false));
        }
    }
}
