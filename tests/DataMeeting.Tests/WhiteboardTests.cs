/*
 * The whiteboard is exercised at two levels. At the meeting level, two clients join one meeting,
 * and figures, the lock and new pages made by one must reach the other's events and page cache. At
 * the page level, DrawXmlControl alone must order, replace and erase figures by the board's rules.
 * Client events arrive on other threads, so each handler appends through Add, which pulses the
 * list, and Wait blocks on that list until a matching item appears or ten seconds pass. Two more
 * tests check error reporting when an office document's conversion fails or an extension is
 * unknown, and that the converter returns the same code twice for a missing file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CALTETIX.Softphone.DataMeeting.Whiteboard;
using Xunit;
using ErrorEventArgs = CALTETIX.Softphone.DataMeeting.Whiteboard.ErrorEventArgs;

namespace DataMeeting.Tests
{
    public class WhiteboardTests
    {
        static string Log() { return Path.Combine(Path.GetTempPath(), "dmtest"); }

        /// <summary>
        /// The whole list is scanned under its lock, then Monitor.Wait runs for the time left.
        /// Items stay in the list, so a later wait needs a match that earlier items can't satisfy.
        /// </summary>
        static T Wait<T>(List<T> list, Func<T, bool> match)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            lock (list)
            {
                while (true)
                {
                    foreach (T item in list) if (match(item)) return item;
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero) throw new TimeoutException(typeof(T).Name);
                    Monitor.Wait(list, left);
                }
            }
        }

        /// <summary>
        /// The list is locked and pulsed, the same one Wait blocks on, so a handler on another
        /// thread wakes the waiting test.
        /// </summary>
        static void Add<T>(List<T> list, T item) { lock (list) { list.Add(item); Monitor.PulseAll(list); } }

        [Fact]
        public void FiguresLockAndPagesReachTheOtherBoardAndItsPageCache()
        {
            var keys = Meeting.Start("wb1", "alice", "bob");
            using (var a = new WhiteboardClient(Log()))
            using (var b = new WhiteboardClient(Log()))
            {
                var drawn = new List<DrawEventArgs>();
                var shown = new List<PageEventArgs>();
                var locked = new List<string>();
                // The handlers are attached before the join, so events raised as soon as the
                // client joins are caught.
                b.ObjectDrawn += (s, e) => Add(drawn, e);
                b.PageShow += (s, e) => Add(shown, e);
                b.Locked += (s, e) => Add(locked, "locked");
                Meeting.Join(a, "wb1", "alice", keys["alice"], 50000);
                Meeting.Join(b, "wb1", "bob", keys["bob"], 50000);

                var page = new PageInfo("wb1", WhiteboardClient.WHITEBOARD_DOCID, 1);
                var figure = new DrawInfo { DrawXml = "<line userId=\"alice\" drawId=\"1\" x1=\"0\" y1=\"0\" x2=\"10\" y2=\"10\"/>" };
                a.RequestDrawObject(page, figure);
                var got = Wait(drawn, e => true);
                Assert.Equal(figure.DrawXml, got.DrawInfo.DrawXml);
                Assert.Equal(1, got.PageInfo.PageNum);

                // the same figure drawn again (moved) replaces the first one on the page
                a.RequestDrawObject(page, new DrawInfo { DrawXml = "<line userId=\"alice\" drawId=\"1\" x1=\"5\" y1=\"5\" x2=\"10\" y2=\"10\"/>" });
                // The first drawn event would also satisfy a match-anything predicate. This wait
                // matches on the moved coordinate, so it returns only after the second draw
                // arrives.
                Wait(drawn, e => e.DrawInfo.DrawXml.Contains("x1=\"5\""));
                // The page cache file must hold only the moved figure: a draw with the same userId
                // and drawId replaces the earlier figure rather than adding a second one.
                string share = File.ReadAllText(b.GetCacheInfo(page).ShareDrawInfoPath);
                Assert.Contains("x1=\"5\"", share);
                Assert.DoesNotContain("x1=\"0\"", share);

                // the board's page file loads back with the figure in it
                using (var load = new DrawXmlControl())
                {
                    load.Load(b.GetCacheInfo(page).ShareDrawInfoPath);
                    // An empty SearchXmlInfo counts every figure on the page, which is one here.
                    Assert.Equal(1, load.GetDrawElementCount(new SearchXmlInfo()));
                    Assert.Contains("drawId=\"1\"", load.GetXml());
                }

                a.RequestGetLock();
                Wait(locked, s => true);
                Assert.True(a.HasLock);
                // After the request, the requesting board holds the lock and the other board
                // reports itself locked.
                Assert.True(b.IsLocked);

                a.AddPage();
                // AddPage on one board must show page 2 on the other board and raise that board's
                // page total to 2.
                Wait(shown, e => e.PageInfo.PageNum == 2);
                Assert.Equal(2, b.CurrentDocInfo.TotalPageNum);
            }
        }

        [Fact]
        public void FigureOrderAndErasingFollowTheBoardRules()
        {
            using (var page = new DrawXmlControl())
            {
                page.LoadXml("<DrawData></DrawData>");
                // There are three figures: user u with drawIds 1 and 2, and user v with drawId 1.
                // Figures are therefore told apart by userId and drawId together.
                page.UpdateDrawElementXml("<DrawData><a userId=\"u\" drawId=\"1\"/><b userId=\"u\" drawId=\"2\"><p/></b><c userId=\"v\" drawId=\"1\"/></DrawData>");
                // Bottom moves a figure to the start of the XML, Upper moves it one place toward
                // the end, and Top moves it to the end. Traced through: a,b,c becomes c,a,b, then
                // a,c,b, then c,b,a.
                page.MoveDrawElement("<c userId=\"v\" drawId=\"1\"/>", MoveType.Bottom);
                Assert.StartsWith("<DrawData><c ", page.GetXml());
                page.MoveDrawElement("<c userId=\"v\" drawId=\"1\"/>", MoveType.Upper);
                Assert.StartsWith("<DrawData><a ", page.GetXml());
                page.MoveDrawElement("<a userId=\"u\" drawId=\"1\"/>", MoveType.Top);
                Assert.EndsWith("<a userId=\"u\" drawId=\"1\"/></DrawData>", page.GetXml());
                // Called with false, the update leaves the existing figure unchanged, as the next
                // assert checks.
                page.UpdateDrawElementXml("<a userId=\"u\" drawId=\"1\" moved=\"1\"/>", false);
                Assert.DoesNotContain("moved", page.GetXml());
                Assert.Equal(2, page.GetDrawElementCount(new SearchXmlInfo { UserId = "u" }));
                // This removes only the figure matching both userId u and drawId 2, the one with a
                // child element, leaving u's other figure and v's figure.
                page.RemoveDrawEleemnt(new SearchXmlInfo { UserId = "u", DrawId = 2 });
                Assert.DoesNotContain("<b ", page.GetXml());
                page.RemoveAllElement();
                Assert.Equal("<DrawData></DrawData>", page.GetXml());
            }
        }

        [Fact]
        public void RegisteringAnOfficeDocumentStopsAtTheMissingConverter()
        {
            var keys = Meeting.Start("wb2", "carol");
            using (var c = new WhiteboardClient(Log()))
            {
                var errors = new List<ErrorEventArgs>();
                c.Error += (s, e) => Add(errors, e);
                Meeting.Join(c, "wb2", "carol", keys["carol"], 50000);
                string doc = Path.Combine(Path.GetTempPath(), "dmtest.doc");
                File.WriteAllText(doc, "x");
                // Registration must report DocumentTranslateError and then clear
                // RegisteringDocument, so a failed conversion doesn't leave the client
                // registering.
                c.RegisterDocument(doc);
                var err = Wait(errors, e => true);
                Assert.Equal(WhiteboardError.DocumentTranslateError, err.errorInfo.Error);
                Assert.False(c.RegisteringDocument);

                c.RegisterDocument(Path.Combine(Path.GetTempPath(), "dmtest.xyz"));
                // The earlier error is still in the list, so the match skips it by reference to
                // find the new UnsupportedDocumentError raised for the unknown extension.
                Assert.Equal(WhiteboardError.UnsupportedDocumentError, Wait(errors, e => e != err).errorInfo.Error);
            }
        }

        [Fact]
        public void OfficeToPdfRefusingAMissingFileIsNotLeftBusy()
        {
            var converter = new OfficeToPDF();
            string missing = Path.Combine(Path.GetTempPath(), "dmtest_none.doc"), pdf = Path.Combine(Path.GetTempPath(), "dmtest.pdf");
            // Both calls must return the same code, so a failure on a missing file doesn't change
            // how the converter answers the next call.
            Assert.Equal(149958982, converter.Convert(missing, pdf, 1));
            Assert.Equal(149958982, converter.Convert(missing, pdf, 1));
        }
    }
}
