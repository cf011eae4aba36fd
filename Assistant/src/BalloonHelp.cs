/*
 * Measures the caption and content to size the window, puts it at AnchorPoint on Show, and paints
 * both strings beside an optional icon. A click closes it, and so does the timer's first tick when
 * EnableTimeout is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Assistant
{
    /// <summary>
    /// The call tip of the Assistant toolbar: a borderless window without focus that shows an
    /// icon, a bold caption and the content lines, with its corner at AnchorPoint (screen
    /// coordinates). With EnableTimeout it closes itself Timeout milliseconds after it is shown.
    /// </summary>
    public class BalloonHelp : Form
    {
        private readonly Timer m_timer = new Timer();
        private string m_caption = string.Empty;
        private string m_content = string.Empty;

        public Point AnchorPoint;
        public bool EnableTimeout;

        public BalloonHelp()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            BackColor = SystemColors.Info;
            ForeColor = SystemColors.InfoText;
            // The tick stops the timer before closing, so it fires only once per Show.
            m_timer.Tick += delegate { m_timer.Stop(); Close(); };
        }

        protected override bool ShowWithoutActivation
        {
            // The tip appears without being activated, so keyboard focus stays in the window the
            // user was using.
            get { return true; }
        }

        public int Timeout
        {
            get { return m_timer.Interval; }
            // Values below 1 become 1 because a Windows Forms timer rejects intervals under 1 ms.
            set { m_timer.Interval = Math.Max(1, value); }
        }

        public string Caption
        {
            get { return m_caption; }
            // Each change re-measures and resizes at once, so the size is correct even before
            // Show.
            set { m_caption = value ?? string.Empty; SizeToText(); }
        }

        public string Content
        {
            get { return m_content; }
            set { m_content = value ?? string.Empty; SizeToText(); }
        }

        public new Icon Icon
        {
            get { return base.Icon; }
            set { base.Icon = value; Invalidate(); }
        }

        public new void Show()
        {
            SizeToText();
            Location = AnchorPoint;
            base.Show();
            if (EnableTimeout)
            {
                // Stopping before starting restarts the countdown, so showing an already open tip
                // gives it the full Timeout again.
                m_timer.Stop();
                m_timer.Start();
            }
        }

        private void SizeToText()
        {
            using (Graphics g = CreateGraphics())
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                SizeF c = g.MeasureString(m_caption, bold);
                SizeF t = g.MeasureString(m_content, Font);
                // Caption 100 wide and content 50 gives max(128, 58) + 8 = 136; heights 15 and 13
                // give 15 + 13 + 12 = 40.
                Size = new Size((int)Math.Max(c.Width + 28, t.Width + 8) + 8, (int)(c.Height + t.Height) + 12);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(SystemPens.WindowFrame, 0, 0, Width - 1, Height - 1);
            int x = 4;
            if (base.Icon != null)
            {
                e.Graphics.DrawIcon(base.Icon, new Rectangle(4, 4, 16, 16));
                // With an icon the caption moves right to 24; the content line always starts at 4.
                x = 24;
            }
            using (Font bold = new Font(Font, FontStyle.Bold))
            using (Brush b = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(m_caption, bold, b, x, 4);
                e.Graphics.DrawString(m_content, Font, b, 4, 6 + bold.Height);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer belongs to this form, so it is released along with it.
            if (disposing)
                m_timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
