using System;
using System.Drawing;
using System.Windows.Forms;

namespace CtiConsole
{
    /// <summary>
    /// The console's debug log window (menu Log): shows the lines that frmConsole.LogToForm hands it,
    /// newest last, and keeps the last MaxLines. Closing it only hides it; Shutdown disposes it.
    /// </summary>
    public class frmDebugLog : Form
    {
        private const int MaxLines = 1000;
        private readonly ListBox lstLog = new ListBox();
        private bool m_shutdown;

        public frmDebugLog()
        {
            Text = "Log";
            ClientSize = new Size(600, 300);
            lstLog.Dock = DockStyle.Fill;
            lstLog.HorizontalScrollbar = true;
            lstLog.IntegralHeight = false;
            Controls.Add(lstLog);
        }

        /// <summary>Adds a line; may be called from any thread.</summary>
        public void Log(string s)
        {
            if (m_shutdown || IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(Log), s);
                return;
            }
            lstLog.Items.Add(DateTime.Now.ToString("HH:mm:ss.fff") + " " + s);
            while (lstLog.Items.Count > MaxLines)
                lstLog.Items.RemoveAt(0);
            lstLog.TopIndex = lstLog.Items.Count - 1;
        }

        public int LineCount
        {
            get { return lstLog.Items.Count; }
        }

        public void Shutdown()
        {
            m_shutdown = true;
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!m_shutdown && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
