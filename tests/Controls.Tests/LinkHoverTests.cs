/*
 * Checks that moving the pointer over a rich label's link and clicking it raises LinkClick with
 * the link's target and writes nothing to the console. The pointer is moved and clicked step by
 * step along one row of the label's inner control until the link answers. Console output is
 * captured for the whole sweep.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1;
using Xunit;

namespace Controls.Tests
{
    public class LinkHoverTests
    {
        [Fact]
        public void HoveringAndClickingALinkUnderThePointerWorks()
        {
            ELRichLabel label = new ELRichLabel { Width = 300, Height = 60 };
            StringWriter x11 = new StringWriter();
            TextWriter console = Console.Out;
            using (new UiHost(label))
            {
                label.Text = "<A HREF=dial:200>Call 200 now</A>";
                string href = null;
                label.LinkClick += (s, e) => href = e.HRef;
                Control inner = label.Controls[0];
                // Output is redirected only for the sweep, and the finally block puts the old
                // writer back even when a click throws.
                Console.SetOut(x11);
                try
                {
                    // The sweep moves 3 pixels a step along y = 8 and stops at the first click
                    // that sets href.
                    for (int x = 1; x < inner.Width && href == null; x += 3)
                    {
                        Cursor.Position = inner.PointToScreen(new Point(x, 8));
                        UiHost.Click(inner, x, 8);
                        // The condition never holds, so this call serves only as a pause of 30
                        // after each click.
                        UiHost.WaitFor(() => false, 30);
                    }
                }
                finally { Console.SetOut(console); }
                Assert.Equal("dial:200", href);
                Assert.Equal("", x11.ToString());
            }
        }
    }
}
