/*
 * Builds a twelve-key phone keypad in code and forwards each key press to the attached client. The
 * constructor creates one button per key and stores that key's ButtonIds value in its Tag. The
 * shared click handler reads the Tag back and passes it on, and does nothing while no client is
 * set.
 */
namespace CtiClientCommon
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ElriNia;

    /// <summary>
    /// On-screen dial pad of the phone windows (020, 055): each key is pressed on the phone
    /// through ICtiClient.KeyPress. The window opens in the SL1100 look unless Is1100 is cleared.
    /// </summary>
    public class frmDialpad : System.Windows.Forms.Form
    {
        /// <summary>
        /// s_keys and s_ids are parallel arrays: the label and identifier for entry i must sit at
        /// the same position, and both arrays must keep the same length.
        /// </summary>
        private static readonly string[] s_keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "*", "0", "#" };
        private static readonly ButtonIds[] s_ids =
        {
            ButtonIds.Dialpad1, ButtonIds.Dialpad2, ButtonIds.Dialpad3, ButtonIds.Dialpad4,
            ButtonIds.Dialpad5, ButtonIds.Dialpad6, ButtonIds.Dialpad7, ButtonIds.Dialpad8,
            ButtonIds.Dialpad9, ButtonIds.Asterisk, ButtonIds.Dialpad0, ButtonIds.Pound
        };
        private ICtiClient m_client;
        private bool m_is1100 = true;

        public frmDialpad()
        {
            this.SuspendLayout();
            for (int i = 0; i < s_keys.Length; i++)
            {
                Button b = new Button();
                b.Name = "btnKey" + i;
                b.Text = s_keys[i];
                b.Tag = s_ids[i];
                // Keys fill a three-column grid row by row: index 10, the "0" key, sits in column
                // 1, row 3, at (60, 116).
                b.Location = new Point(8 + (i % 3) * 52, 8 + (i / 3) * 36);
                b.Size = new Size(46, 30);
                b.Click += new EventHandler(this.Key_Click);
                this.Controls.Add(b);
            }
            this.ClientSize = new Size(164, 152);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "frmDialpad";
            this.Text = "SL1100 " + global::Constants.Strings.GetString("Dialpad");
            this.ResumeLayout(false);
        }

        public ICtiClient Client
        {
            get { return m_client; }
            set { m_client = value; }
        }

        public bool Is1100
        {
            get { return m_is1100; }
            set { m_is1100 = value; }
        }

        private void Press(ButtonIds id)
        {
            if (m_client != null)
            {
                m_client.KeyPress(id);
            }
        }

        private void Key_Click(object sender, EventArgs e)
        {
            // The cast holds only while every button's Tag is a ButtonIds value.
            Press((ButtonIds)((Button)sender).Tag);
        }
    }
}
