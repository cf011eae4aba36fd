namespace CtiClientCommon
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Tells the phone windows (020, 042, 055) when the clipboard changes, so that a copied
    /// number can be dialled. While Enabled it looks at the clipboard text twice a second on the
    /// UI thread and raises ClipboardChanged when the text differs from what it saw last.
    /// </summary>
    public class ClipboardViewer : IDisposable
    {
        private readonly Timer m_timer = new Timer();
        private string m_last;

        public event VoidEventHandler ClipboardChanged;

        public ClipboardViewer()
        {
            m_timer.Interval = 500;
            m_timer.Tick += new EventHandler(m_timer_Tick);
        }

        /// <summary>
        /// Turning it on takes the present clipboard as seen, so only later copies are reported.
        /// </summary>
        public bool Enabled
        {
            get { return m_timer.Enabled; }
            set
            {
                if (value && !m_timer.Enabled)
                {
                    m_last = ReadText();
                }
                m_timer.Enabled = value;
            }
        }

        private static string ReadText()
        {
            try
            {
                return Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty;
            }
            catch (Exception)
            {
                // the clipboard can be held by another program for a moment
                return null;
            }
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            string text = ReadText();
            if (text != null && text != m_last)
            {
                m_last = text;
                if (ClipboardChanged != null)
                    ClipboardChanged();
            }
        }

        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}
