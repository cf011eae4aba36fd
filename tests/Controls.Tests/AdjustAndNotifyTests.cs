/*
 * Checks two UI helpers on real, hosted controls: the AdjustAll routines of ElUtils.ElUtils and
 * VelraLin.Utils, which widen a control too narrow for its text and leave a wide one alone, and
 * PopupNotify, which slides a list of items onto the screen and raises ItemClick for the row
 * clicked.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1;
using TorvoTix.Controls;
using Xunit;

namespace Controls.Tests
{
    public class AdjustTests
    {
        [Fact]
        public void AdjustAllWidensControlsToTheirText()
        {
            ELButton button = new ELButton { Width = 20, Text = "A rather long button caption" };
            ELButton wide = new ELButton { Width = 600, Text = "Ok" };
            Panel panel = new Panel();
            panel.Controls.Add(button);
            panel.Controls.Add(wide);
            using (new UiHost(panel))
            {
                // AdjustAll returns an empty string for this panel.
                Assert.Equal("", ElUtils.ElUtils.AdjustAll(panel));
                int width = button.Width;
                Assert.True(width > 100);
                // An already wide button is never narrowed to fit its short text.
                Assert.Equal(600, wide.Width);

                // The width is reset so the second routine must widen the button again; equal
                // results show both routines size it the same.
                button.Width = 20;
                Assert.Equal("", VelraLin.Utils.AdjustAll(panel));
                Assert.Equal(width, button.Width);
            }
        }
    }

    public class PopupNotifyTests
    {
        [Fact]
        public void PopupSlidesInAndReportsTheClickedItem()
        {
            PopupNotify popup = new PopupNotify();
            PopupNotify.NotifyItem first = popup.AddItem("Missed call", "From 201", new Bitmap(32, 32));
            PopupNotify.NotifyItem second = popup.AddItem("Voice mail", "2 new messages", new Bitmap(32, 32));
            PopupNotify.NotifyItem clicked = null;
            popup.ItemClick += item => clicked = item;
            try
            {
                popup.Popup(0);
                Rectangle screen = Screen.PrimaryScreen.WorkingArea;
                // The popup slides in, so the test polls up to five seconds for it to be shown,
                // sit with its bottom within one pixel of the working area's bottom, and reach
                // full opacity.
                Assert.True(UiHost.WaitFor(() => popup.Visible && popup.Bottom <= screen.Bottom + 1 && popup.Opacity >= 0.99, 5000));

                ListBox list = popup.Controls.OfType<ListBox>().First();
                Assert.Equal(2, list.Items.Count);
                Rectangle row = list.GetItemRectangle(1);
                list.SelectedIndex = 1;
                // The click point skips the item image plus 12 pixels across and 2 pixels, the
                // title font's rounded-up height and 3 more down, so it lands below the title line
                // inside row 1.
                UiHost.Click(list, row.Left + popup.ImageSize.Width + 12, row.Top + 2 + (int)System.Math.Ceiling(popup.TitleFont.GetHeight()) + 3);
                Assert.Same(second, clicked);
            }
            finally
            {
                // Disposed in finally so a failed wait does not leave the popup window on screen.
                popup.Dispose();
            }
        }
    }
}
