/*
 * Builds in-memory CallLog objects from LogEntry values and drives CallLogList directly, with no
 * client. The tests cover view filtering, the private Archive method called by reflection with a
 * file, a start and end day, false and null, and CSV quoting through toCSVString. They also check
 * that rows stay on their own calls after removal or a failed archive, and that column widths land
 * in CurrentSizes. Grid contents are read back through each row's Tag, which holds its LogEntry.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CtiCallLog;
using ElriNia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClientParts.Tests
{
    /// <summary>The call log window's list (002 CallLogList) over the client's ElriNia.CallLog.</summary>
    public class CallLogTests
    {
        static LogEntry Entry(bool outbound, int duration, string number, DateTime date)
        {
            LogEntry e = new LogEntry();
            e.Outbound = outbound;
            e.Duration = duration;
            e.Number = number;
            e.Name = "Caller " + number;
            e.Date = date;
            return e;
        }

        static CallLog Log(params LogEntry[] entries)
        {
            CallLog log = new CallLog(null, null);
            foreach (LogEntry e in entries)
                log.addEntry(e);
            return log;
        }

        static string[] Numbers(CallLogList list)
        {
            DataGridView grid = list.Controls.OfType<DataGridView>().Single();
            // Numbers come from each row's Tag and are sorted, so the assertions don't depend on
            // the grid's sort order.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => ((LogEntry)r.Tag).Number).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ViewsShowTheirCalls()
        {
            DateTime now = DateTime.Now;
            using (CallLogList list = new CallLogList())
            {
                // 201 and 202 are inbound, 303 and 304 outbound; 202 and 304 have zero duration.
                list.CurrentLog = Log(Entry(false, 30, "201", now), Entry(false, 0, "202", now), Entry(true, 12, "303", now), Entry(true, 0, "304", now));
                list.LoadList();
                Assert.Equal(new[] { "201", "202", "303", "304" }, Numbers(list));
                // Changing CurrentView refilters the grid without another LoadList.
                list.CurrentView = CallLogView.Inbound;
                Assert.Equal(new[] { "201", "202" }, Numbers(list));
                list.CurrentView = CallLogView.Outbound;
                Assert.Equal(new[] { "303", "304" }, Numbers(list));
                // Missed: inbound calls that were never talked on; an unanswered outbound call is not missed.
                list.CurrentView = CallLogView.Missed;
                Assert.Equal(new[] { "202" }, Numbers(list));
            }
        }

        [Fact]
        public void ArchiveMovesTheDaysInRangeToCsv()
        {
            DateTime day = new DateTime(2024, 3, 10, 23, 30, 0);
            // Entries fall on 10 March 23:30 (201), 9 March 03:30 (303, one day and 20 hours
            // earlier) and 12 March 23:30 (202).
            CallLog log = Log(Entry(false, 30, "201", day), Entry(true, 5, "303", day.AddDays(-1).AddHours(-20)), Entry(false, 0, "202", day.AddDays(2)));
            string file = Path.Combine(Path.GetTempPath(), "calllog-" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                using (CallLogList list = new CallLogList())
                {
                    list.CurrentLog = log;
                    list.LoadList();
                    MethodInfo archive = typeof(CallLogList).GetMethod("Archive", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Whole days count: 09 March 03:30 and 10 March 23:30 are both in 9..10 March.
                    int count = (int)archive.Invoke(list, new object[] { new FileInfo(file), day.Date.AddDays(-1), day.Date, false, null });
                    // 201 and 303 lie in 9..10 March; 202 on 12 March is outside, so 2 are
                    // archived.
                    Assert.Equal(2, count);
                    // Archived entries leave both the log and the grid, which still follow each
                    // other.
                    Assert.Equal(new[] { "202" }, log.LogEntries.Select(e => e.Number).ToArray());
                    Assert.Equal(new[] { "202" }, Numbers(list));
                    string[] lines = File.ReadAllLines(file);
                    // A first line, skipped below, plus one line per archived call.
                    Assert.Equal(3, lines.Length);
                    Assert.Contains(lines.Skip(1), l => l.Contains("201"));
                    Assert.Contains(lines.Skip(1), l => l.Contains("303"));
                    // The written line must be exactly what toCSVString gives for the same values
                    // with false.
                    Assert.Equal(list.toCSVString(Entry(false, 30, "201", day), false), lines.Single(l => l.Contains("201")));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ArchiveQuotesTextThatHoldsCommasOrQuotes()
        {
            LogEntry e = Entry(false, 30, "201", new DateTime(2024, 3, 10, 9, 0, 0));
            e.Name = "Smith, Jane";
            e.Notes = "said \"call back\"";
            using (CallLogList list = new CallLogList())
            {
                string csv = list.toCSVString(e, false);
                // A field holding a comma is wrapped in double quotes.
                Assert.Contains(",201,\"Smith, Jane\",", csv);
                // Embedded quotes are doubled and the whole field quoted: said "call back" becomes
                // "said ""call back""".
                Assert.EndsWith(",\"said \"\"call back\"\"\"", csv);
            }
        }

        [Fact]
        public void AFailedArchiveLeavesTheListFollowingTheLog()
        {
            CallLog log = Log(Entry(false, 30, "201", new DateTime(2024, 3, 10)), Entry(false, 30, "202", new DateTime(2024, 5, 10)));
            // The parent folder doesn't exist, so writing the archive fails.
            string file = Path.Combine(Path.GetTempPath(), "no-such-" + Guid.NewGuid().ToString("N"), "calls.csv");
            using (CallLogList list = new CallLogList())
            {
                list.CurrentLog = log;
                list.LoadList();
                MethodInfo archive = typeof(CallLogList).GetMethod("Archive", BindingFlags.Instance | BindingFlags.NonPublic);
                // Reflection wraps the failure in TargetInvocationException; the real error is the
                // inner one.
                Exception ex = Assert.Throws<TargetInvocationException>(() => archive.Invoke(list, new object[] { new FileInfo(file), new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), false, null }));
                Assert.IsType<IOException>(ex.InnerException);
                // The log's Archiving flag is cleared even though the archive failed.
                Assert.False(log.Archiving);
                log.removeEntry(log.LogEntries.Single(e => e.Number == "202"));
                // The grid still follows the log after the failure: removing 202 drops its row,
                // and 201 was not archived.
                Assert.Equal(new[] { "201" }, Numbers(list));
            }
        }

        [Fact]
        public void RemovingACallKeepsEveryRowOnItsOwnCall()
        {
            DateTime now = DateTime.Now;
            LogEntry gone = Entry(false, 30, "202", now.AddMinutes(-2));
            CallLog log = Log(Entry(false, 30, "201", now.AddMinutes(-3)), gone, Entry(false, 30, "203", now.AddMinutes(-1)));
            using (CallLogList list = new CallLogList())
            {
                list.CurrentLog = log;
                list.LoadList();
                // Removes the middle entry; each remaining row's number cell must still match its
                // own Tag, not a shifted neighbour.
                log.removeEntry(gone);
                DataGridView grid = list.Controls.OfType<DataGridView>().Single();
                Assert.Equal(2, grid.Rows.Count);
                // Column 0 is the icon, so the number is grid column NUMBER + 1.
                foreach (DataGridViewRow r in grid.Rows)
                    Assert.Equal(((LogEntry)r.Tag).Number, r.Cells[(int)ListCols.NUMBER + 1].Value);
            }
        }

        [Fact]
        public void ResizingAColumnStoresItsOwnWidth()
        {
            using (Form f = new Form())
            {
                CallLogList list = new CallLogList();
                f.Controls.Add(list);
                f.Show();
                DataGridView grid = list.Controls.OfType<DataGridView>().Single();
                // Grid columns sit one above ListCols because of the icon column, while
                // CurrentSizes is indexed by ListCols itself.
                grid.Columns[(int)ListCols.NUMBER + 1].Width = 111;
                grid.Columns[(int)ListCols.NOTE + 1].Width = 150;
                Assert.Equal(111, list.CurrentSizes[(int)ListCols.NUMBER]);
                Assert.Equal(150, list.CurrentSizes[(int)ListCols.NOTE]);
            }
        }

        [Fact]
        public void ArchiveOfAnEmptyRangeWritesNothing()
        {
            CallLog log = Log(Entry(false, 30, "201", new DateTime(2024, 3, 10)));
            string file = Path.Combine(Path.GetTempPath(), "calllog-" + Guid.NewGuid().ToString("N") + ".csv");
            using (CallLogList list = new CallLogList())
            {
                list.CurrentLog = log;
                MethodInfo archive = typeof(CallLogList).GetMethod("Archive", BindingFlags.Instance | BindingFlags.NonPublic);
                // The January range holds no entries.
                int count = (int)archive.Invoke(list, new object[] { new FileInfo(file), new DateTime(2024, 1, 1), new DateTime(2024, 1, 2), false, null });
                Assert.Equal(0, count);
                // No file is created when nothing matches, and the log keeps its entry.
                Assert.False(File.Exists(file));
                Assert.Single(log.LogEntries);
                Assert.False(log.Archiving);
            }
        }
    }
}
