/*
 * Tests the mouse handling and layout of the EntryLib controls, reaching protected and private
 * members through reflection. Raise calls Control's non-public mouse handlers directly, so no real
 * pointer input is needed; the calendar test walks private fields down to the day grid; and the
 * tab test removes a selected page while the control is hosted.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1;
using Xunit;

namespace Controls.Tests
{
    public class ClickAndLayoutTests
    {
        private static void Raise(Control c, string method, MouseEventArgs e)
        {
            // The method is looked up on Control, but the virtual call still runs each control's
            // own override.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        [Fact]
        public void OnlyTheLeftButtonClicks()
        {
            // The button carries DialogResult.OK, so a wrong-button click that acted like a press
            // would show up on the host form's DialogResult.
            Control[] controls = { new ELCheckBox(), new ELRadioButton { Top = 40 }, new ELButton { Top = 80, DialogResult = DialogResult.OK } };
            foreach (Control c in controls)
                c.Size = new System.Drawing.Size(100, 24);
            using (UiHost host = new UiHost(controls))
            {
                foreach (Control c in controls)
                {
                    int clicks = 0;
                    int x = c.Width / 2, y = c.Height / 2;
                    c.Refresh();
                    c.Click += (s, e) => clicks++;
                    // A move to the midpoint comes first, so the pointer is over the control when
                    // the button events arrive.
                    Raise(c, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
                    Raise(c, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, x, y, 0));
                    Raise(c, "OnMouseUp", new MouseEventArgs(MouseButtons.Middle, 1, x, y, 0));
                    Assert.Equal(0, clicks);
                    Assert.Equal(DialogResult.None, host.Form.DialogResult);
                    Raise(c, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                    // A left-button OnMouseUp alone gives exactly one Click; no OnMouseDown is
                    // raised first.
                    Assert.Equal(1, clicks);
                }
            }
        }

        [Fact]
        public void CalendarGridStartsOnTheCulturesFirstDayOfWeek()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // CurrentCulture belongs to the thread and later tests may run on it, so it is pinned
            // here and put back in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // September 2024 begins on a Sunday, the first day of the week in en-US.
                ELCalendar calendar = new ELCalendar();
                calendar.Value = new DateTime(2024, 9, 15);
                // Private fields are read by name; if one is renamed, GetField returns null and
                // the next call throws NullReferenceException.
                object inner = typeof(ELCalendar).GetField("MyCalendarControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(calendar);
                object viewer = inner.GetType().GetField("dayMatrixViewer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(inner);
                Array cells = (Array)viewer.GetType().GetProperty("Matrix").GetValue(viewer, null);
                // Only column 0 of each of the six rows is checked: each row must begin on Sunday.
                for (int row = 0; row < 6; row++)
                {
                    object cell = cells.GetValue(row, 0);
                    Assert.Equal(DayOfWeek.Sunday, ((DateTime)cell.GetType().GetField("Value").GetValue(cell)).DayOfWeek);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TabLaysOutAfterItsSelectedLastPageIsRemoved()
        {
            ELTab tab = new ELTab { Width = 200, Height = 150 };
            ELTabPage first = new ELTabPage(), last = new ELTabPage();
            tab.TabPages.Add(first);
            tab.TabPages.Add(last);
            using (new UiHost(tab))
            {
                tab.SelectedTabPage = last;
                // Removing the selected last page, then changing RightToLeft so the control lays
                // out again, must leave no page selected.
                tab.TabPages.RemoveAt(1);
                tab.RightToLeft = RightToLeft.Yes;
                Assert.Null(tab.SelectedTabPage);
            }
        }
    }
}
