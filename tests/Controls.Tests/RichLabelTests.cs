/*
 * Checks how a rich label treats its markup. Each test sets the label's Text, then clicks along
 * the first line of its inner control and reads the href that LinkClick reports, or null when no
 * click hits a link.
 */
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1;
using Xunit;

namespace Controls.Tests
{
    public class RichLabelTests
    {
        /// <summary>Clicks along the first line of the label until a link answers.</summary>
        private static string ClickLink(ELRichLabel label)
        {
            string href = null;
            label.LinkClick += (s, e) => href = e.HRef;
            Control inner = label.Controls[0];
            // Clicks fall every 3 pixels across the inner control's width at y = 8, and the loop
            // ends early once a link has answered.
            for (int x = 0; x < inner.Width && href == null; x += 3)
                UiHost.Click(inner, x, 8);
            return href;
        }

        [Fact]
        public void LooseMarkupIsNormalisedAndItsLinkIsClickable()
        {
            ELRichLabel label = new ELRichLabel { Width = 300, Height = 60 };
            using (new UiHost(label))
            {
                // The A tag is never closed, yet the test expects its link to be clickable.
                label.Text = "<B>Call</B> <A HREF=dial:200>now";
                Assert.Equal("dial:200", ClickLink(label));
            }
        }

        [Fact]
        public void TextWithoutLinksRaisesNoLinkClick()
        {
            ELRichLabel label = new ELRichLabel { Width = 300, Height = 60 };
            using (new UiHost(label))
            {
                // A bare < and & with no link: every click is expected to pass without raising
                // LinkClick.
                label.Text = "a < b & c";
                Assert.Null(ClickLink(label));
            }
        }
    }
}
