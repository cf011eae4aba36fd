// This controls is the playback preference page
// it allows a user to select a playback device.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CtiClientCommon;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiClient
{
    public class PlaybackPrefs : UserControl, IPreferences
    {
        /// <summary>
        /// Value returned by PreferenceName, which identifies this page as "Playback".
        /// </summary>
        private const string PLAYBACK = "Playback";
        private System.Windows.Forms.GroupBox gbDevice;
        private System.Windows.Forms.ComboBox cbDevice;
        private System.Windows.Forms.CheckBox chkAda;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybackPrefs));
            this.gbDevice = new System.Windows.Forms.GroupBox();
            this.chkAda = new System.Windows.Forms.CheckBox();
            this.cbDevice = new System.Windows.Forms.ComboBox();
            this.gbDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDevice
            // 
            this.gbDevice.Controls.Add(this.chkAda);
            this.gbDevice.Controls.Add(this.cbDevice);
            resources.ApplyResources(this.gbDevice, "gbDevice");
            this.gbDevice.Name = "gbDevice";
            this.gbDevice.TabStop = false;
            // 
            // chkAda
            // 
            resources.ApplyResources(this.chkAda, "chkAda");
            this.chkAda.Name = "chkAda";
            this.chkAda.UseVisualStyleBackColor = true;
            this.chkAda.CheckedChanged += new System.EventHandler(this.chkAda_CheckedChanged);
            // 
            // cbDevice
            // 
            this.cbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevice.FormattingEnabled = true;
            resources.ApplyResources(this.cbDevice, "cbDevice");
            this.cbDevice.Name = "cbDevice";
            this.cbDevice.DropDown += new System.EventHandler(this.cb_DropDown);
            // 
            // PlaybackPrefs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.gbDevice);
            this.Name = "PlaybackPrefs";
            this.gbDevice.ResumeLayout(false);
            this.gbDevice.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public PlaybackPrefs()
            : base()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent, so the index changes that Initialize makes
            // later are logged too.
            cbDevice.SelectedIndexChanged += new EventHandler(cbDevice_SelectedIndexChanged);
        }

        private void cbDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Logs both the index and the item text. SelectedItem is null when the index is -1.
            LogUtil.Log("PlaybackPrefs Device changed to {0}:{1}", cbDevice.SelectedIndex, cbDevice.SelectedItem);
        }

        #region Properties

        public string PreferenceName
        {
            get
            {
                return PlaybackPrefs.PLAYBACK;
            }
        }

        public bool Hidden
        {
            get
            {
                return false;	// Never hide
            }
            // Assignments are ignored, so the getter keeps returning false.
            set
            {
                // Do nothing - this should never be hidden
            }
        }

        #endregion

        #region Preferences

        public virtual void Initialize()
        {
            // Nothing is loaded until Owner has been set. With no owner, the controls keep their
            // current contents.
            if (m_owner != null)
            {
                string[] names = m_owner.GetAudioDevices();
                // Clearing first keeps repeated Initialize calls from appending a second copy of
                // the device list.
                cbDevice.Items.Clear();

                string name;
                int i;
                for (i = 0; i < names.Length; i++)
                {
                    name = names[i];
                    cbDevice.Items.Add(name);
                }

                // The first device is a fallback, so a stored index outside the list still leaves
                // something selected. For example, with 3 devices a stored 5 leaves index 0
                // selected, while a stored 2 replaces it.
                if (cbDevice.Items.Count > 0)
                {
                    cbDevice.SelectedIndex = 0;
                }

                int devNum = m_owner.CurSettings.RecordSettings.PlaybackDevice;

                if ((devNum >= 0) && (devNum < cbDevice.Items.Count))
                {
                    cbDevice.SelectedIndex = devNum;
                }
                // Disabled only when the owner returned no devices, because the index is then
                // still -1 after Clear.
                cbDevice.Enabled = (cbDevice.SelectedIndex >= 0);

                // The ADA box can be toggled only in CTI mode, but its checked state is loaded
                // either way.
                chkAda.Enabled = m_owner.CtiMode;
                UseAda = m_owner.CurSettings.RecordSettings.UseAda;
            }
        }

        public bool UpdatePreferences()
        {
            // No device value is stored here; PlaybackDevice reads the combo box directly.
            saveAda = chkAda.Checked;

            return true;
        }

        public void CancelChanges()
        {
            // Restores the ADA box to the state last accepted by UpdatePreferences. If that has
            // not run, the box is unchecked, because saveAda starts false.
            chkAda.Checked = saveAda;
        }

        public ICtiClient Owner
        {
            get
            {
                return m_owner;
            }
            set
            {
                m_owner = value;
            }
        }

        #endregion

        #region Feature Properties

        /// <summary>
        /// Last ADA state accepted by UpdatePreferences, used by CancelChanges.
        /// </summary>
        internal bool saveAda;
        internal ICtiClient m_owner = null;

        public int PlaybackDevice
        {
            get
            {
                // The device number is the position in the list, matching the index that
                // Initialize picked from RecordSettings.PlaybackDevice. -1 means nothing is
                // selected.
                int devNum = cbDevice.SelectedIndex;
                return devNum;
            }
            set
            {
                int devNum = value;
                // ComboBox throws ArgumentOutOfRangeException for values below -1 or not less than
                // the item count, so the value must be a valid position or -1.
                cbDevice.SelectedIndex = devNum;
            }	// set
        } // Device


        /// <summary>
        /// Reads and writes the check box directly, so the value includes changes that
        /// UpdatePreferences has not yet accepted.
        /// </summary>
        public bool UseAda
        {
            get { return chkAda.Checked; }
            set { chkAda.Checked = value; }
        }
        #endregion

        private void chkAda_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Widens the drop-down list so its longest entry fits. It never narrows it below the
        /// current DropDownWidth.
        /// </summary>
        private void cb_DropDown(object sender, EventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox)sender;
                int width = cb.DropDownWidth;
                Graphics g = cb.CreateGraphics();
                Font font = cb.Font;
                // Room for a scroll bar is added only when there are more items than the list
                // shows at once.
                int vertScrollBarWidth = (cb.Items.Count > cb.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
                int newWidth;

            	foreach (Object s in cb.Items)
            	{
            		// Example: items measuring 150.6 and 180.2 pixels, a starting width of 121 and
            		// a 17-pixel scroll bar give 180 + 17 + 2 = 199.
            		newWidth = (int)g.MeasureString(s.ToString(), font).Width + vertScrollBarWidth + 2;
            		if (width < newWidth)
            		{
            			width = newWidth;
            		}
            	}
                cb.DropDownWidth = width;
            }
            catch (Exception ex)
            {
                // Failures are only logged. If measuring fails, the drop-down opens at its
                // previous width.
                LogUtil.Log("PlaybackPrefs.cb_DropDown: " + ex.Message);
            }
        }
    }
}
