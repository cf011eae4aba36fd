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
            return grid.Rows.Cast<DataGridViewRow>().Select(r => ((LogEntry)r.Tag).Number).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ViewsShowTheirCalls()
        {
            DateTime now = DateTime.Now;
            using (CallLogList list = new CallLogList())
            {
                list.CurrentLog = Log(Entry(false, 30, "201", now), Entry(false, 0, "202", now), Entry(true, 12, "303", now), Entry(true, 0, "304", now));
                list.LoadList();
                Assert.Equal(new[] { "201", "202", "303", "304" }, Numbers(list));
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
                    Assert.Equal(2, count);
                    Assert.Equal(new[] { "202" }, log.LogEntries.Select(e => e.Number).ToArray());
                    Assert.Equal(new[] { "202" }, Numbers(list));
                    string[] lines = File.ReadAllLines(file);
                    Assert.Equal(3, lines.Length);
                    Assert.Contains(lines.Skip(1), l => l.Contains("201"));
                    Assert.Contains(lines.Skip(1), l => l.Contains("303"));
                    Assert.Equal(list.toCSVString(Entry(false, 30, "201", day), false), lines.Single(l => l.Contains("201")));
                }
            }
            finally
            {
                File.Delete(file);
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
                int count = (int)archive.Invoke(list, new object[] { new FileInfo(file), new DateTime(2024, 1, 1), new DateTime(2024, 1, 2), false, null });
                Assert.Equal(0, count);
                Assert.False(File.Exists(file));
                Assert.Single(log.LogEntries);
                Assert.False(log.Archiving);
            }
        }
    }
}
