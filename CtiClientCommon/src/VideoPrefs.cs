/*
 * A preferences page that edits the video settings held by an ICtiClient. Setup copies the
 * client's VideoSettings into the check boxes, the device list and the numeric boxes; Initialize
 * does the same once Owner is set. UpdatePreferences writes the control values back into the
 * settings object and always returns true. CancelChanges discards edits by running Setup again.
 * The device list is filled through CaptureDevices, which replaces the items and selects the first
 * one.
 */
using System;
using System.Windows.Forms;

namespace CtiClientCommon
{
    public class VideoPrefs : UserControl, IPreferences
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox gbCapture;
        private System.Windows.Forms.Label lblFrame;
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.ComboBox cbDevice;
        private System.Windows.Forms.Label lblBit;
        private System.Windows.Forms.GroupBox gbSelf;
        private System.Windows.Forms.CheckBox chkAutoSend;
        private System.Windows.Forms.CheckBox chkMirror;
        private System.Windows.Forms.GroupBox gbSync;
        private System.Windows.Forms.CheckBox chkEnd;
        private System.Windows.Forms.CheckBox chkStart;
        private System.Windows.Forms.NumericUpDown cbFrame;
        private System.Windows.Forms.NumericUpDown cbBit;

        public VideoPrefs()
        {
            InitializeComponent();
        }
        #region IPreferences Members

        String prefName = "Video Settings";
        /// <summary>
        /// The preference name to use when displaying in a navigation
        /// tree, listbox, etc.
        /// </summary>
        public string PreferenceName
        {
            get { return prefName; }
        }

        public bool Hidden
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        /// <summary>
        /// Starts empty rather than null, but CaptureDevices may still store null, which leaves the
        /// device list empty.
        /// </summary>
        internal string[] devList = new string[0];
        public string[] CaptureDevices
        {
            set { devList = value;
            cbDevice.Items.Clear();
            if (devList != null)
            {
                for (int i = 0; i < devList.Length; i++)
                {
                    cbDevice.Items.Add(devList[i]);
                }
            }
            // Setup leaves this selection alone when the stored device name is empty, so in that
            // case the first device is what UpdatePreferences saves.
            if (cbDevice.Items.Count > 0)
            { cbDevice.SelectedIndex = 0; }
            }
        }

        public void Setup(ICtiClient client)
        {
            myClient = client;
            VideoSettings settings = client.VideoSettings;
            chkAutoSend.Checked = settings.AutoSend;
            chkEnd.Checked = settings.VoiceSyncEnd;
            chkStart.Checked = settings.VoiceSyncStart;
            chkMirror.Checked = settings.MirrorSelf;
            if (!String.IsNullOrEmpty(settings.CaptureDevice))
            {
                cbDevice.Text = settings.CaptureDevice;
            }
            // NumericUpDown rejects values outside its range, so a stored bit rate outside
            // 28672–1048576 or a frame rate outside 1–30 makes these assignments throw; the
            // defaults of 90000 and 5 lie inside both ranges.
            cbBit.Value = settings.BitRate;
            cbFrame.Value = settings.FrameRate;

        }


        internal ICtiClient myClient;

        #endregion

        #region IView Members


        public virtual void Initialize()
        {
            // Without an owner there is nothing to load, so the controls keep their designer
            // defaults.
            if (myClient != null)
            {
                Setup(myClient);
            }
        }

        #endregion

        public ICtiClient Owner
        {
            get { return myClient; }
            set { myClient = value; }
        }

        public bool UpdatePreferences()
        {
            // Writes into the object returned by the client's VideoSettings property;
            // Convert.ToInt32 turns the whole-number decimals of the numeric boxes into ints.
            VideoSettings settings = myClient.VideoSettings;
            settings.FrameRate = Convert.ToInt32(cbFrame.Value);
            settings.BitRate = Convert.ToInt32(cbBit.Value);
            settings.CaptureDevice = cbDevice.Text;
            settings.MirrorSelf = chkMirror.Checked;
            settings.AutoSend = chkAutoSend.Checked;
            settings.VoiceSyncStart = chkStart.Checked;
            settings.VoiceSyncEnd = chkEnd.Checked;
            return true;
        }

        public void CancelChanges()
        {
            // Reverting means reloading from the client's settings, which still hold the last
            // saved values because edits reach them only in UpdatePreferences.
            Setup(myClient);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be 
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoPrefs));
            this.gbCapture = new System.Windows.Forms.GroupBox();
            this.cbBit = new System.Windows.Forms.NumericUpDown();
            this.cbFrame = new System.Windows.Forms.NumericUpDown();
            this.lblBit = new System.Windows.Forms.Label();
            this.lblFrame = new System.Windows.Forms.Label();
            this.lblDevice = new System.Windows.Forms.Label();
            this.cbDevice = new System.Windows.Forms.ComboBox();
            this.gbSelf = new System.Windows.Forms.GroupBox();
            this.chkAutoSend = new System.Windows.Forms.CheckBox();
            this.chkMirror = new System.Windows.Forms.CheckBox();
            this.gbSync = new System.Windows.Forms.GroupBox();
            this.chkEnd = new System.Windows.Forms.CheckBox();
            this.chkStart = new System.Windows.Forms.CheckBox();
            this.gbCapture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbBit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFrame)).BeginInit();
            this.gbSelf.SuspendLayout();
            this.gbSync.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCapture
            // 
            this.gbCapture.Controls.Add(this.cbBit);
            this.gbCapture.Controls.Add(this.cbFrame);
            this.gbCapture.Controls.Add(this.lblBit);
            this.gbCapture.Controls.Add(this.lblFrame);
            this.gbCapture.Controls.Add(this.lblDevice);
            this.gbCapture.Controls.Add(this.cbDevice);
            resources.ApplyResources(this.gbCapture, "gbCapture");
            this.gbCapture.Name = "gbCapture";
            this.gbCapture.TabStop = false;
            // 
            // cbBit
            // 
            resources.ApplyResources(this.cbBit, "cbBit");
            this.cbBit.Maximum = new decimal(new int[] {
            1048576,
            0,
            0,
            0});
            this.cbBit.Minimum = new decimal(new int[] {
            28672,
            0,
            0,
            0});
            this.cbBit.Name = "cbBit";
            this.cbBit.Value = new decimal(new int[] {
            90000,
            0,
            0,
            0});
            // 
            // cbFrame
            // 
            resources.ApplyResources(this.cbFrame, "cbFrame");
            this.cbFrame.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.cbFrame.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cbFrame.Name = "cbFrame";
            this.cbFrame.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // lblBit
            // 
            resources.ApplyResources(this.lblBit, "lblBit");
            this.lblBit.Name = "lblBit";
            // 
            // lblFrame
            // 
            resources.ApplyResources(this.lblFrame, "lblFrame");
            this.lblFrame.Name = "lblFrame";
            // 
            // lblDevice
            // 
            resources.ApplyResources(this.lblDevice, "lblDevice");
            this.lblDevice.Name = "lblDevice";
            // 
            // cbDevice
            // 
            this.cbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevice.FormattingEnabled = true;
            resources.ApplyResources(this.cbDevice, "cbDevice");
            this.cbDevice.Name = "cbDevice";
            // 
            // gbSelf
            // 
            this.gbSelf.Controls.Add(this.chkAutoSend);
            this.gbSelf.Controls.Add(this.chkMirror);
            resources.ApplyResources(this.gbSelf, "gbSelf");
            this.gbSelf.Name = "gbSelf";
            this.gbSelf.TabStop = false;
            // 
            // chkAutoSend
            // 
            resources.ApplyResources(this.chkAutoSend, "chkAutoSend");
            this.chkAutoSend.Name = "chkAutoSend";
            this.chkAutoSend.UseVisualStyleBackColor = true;
            // 
            // chkMirror
            // 
            resources.ApplyResources(this.chkMirror, "chkMirror");
            this.chkMirror.Name = "chkMirror";
            this.chkMirror.UseVisualStyleBackColor = true;
            // 
            // gbSync
            // 
            this.gbSync.Controls.Add(this.chkEnd);
            this.gbSync.Controls.Add(this.chkStart);
            resources.ApplyResources(this.gbSync, "gbSync");
            this.gbSync.Name = "gbSync";
            this.gbSync.TabStop = false;
            // 
            // chkEnd
            // 
            resources.ApplyResources(this.chkEnd, "chkEnd");
            this.chkEnd.Name = "chkEnd";
            this.chkEnd.UseVisualStyleBackColor = true;
            // 
            // chkStart
            // 
            resources.ApplyResources(this.chkStart, "chkStart");
            this.chkStart.Name = "chkStart";
            this.chkStart.UseVisualStyleBackColor = true;
            // 
            // VideoPrefs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.gbSync);
            this.Controls.Add(this.gbSelf);
            this.Controls.Add(this.gbCapture);
            this.Name = "VideoPrefs";
            this.gbCapture.ResumeLayout(false);
            this.gbCapture.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbBit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFrame)).EndInit();
            this.gbSelf.ResumeLayout(false);
            this.gbSelf.PerformLayout();
            this.gbSync.ResumeLayout(false);
            this.gbSync.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
