#define Greeting
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	public class GreetingPrefs : System.Windows.Forms.UserControl, CtiClientCommon.IPreferences
	{
        private System.Windows.Forms.GroupBox gbEnable;
        private CheckBox chkEnable;
        private OpenFileDialog dlgOpen;
        private Label lblFile;
        private TextBox txtFile;
        private Button btnBrowse;
        private Button btnPlay;
        private Button btnStop;
        private void btnPlay_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (txtFile.Text.Length > 0)
                {
                    FileInfo oFile = new FileInfo(txtFile.Text);
                    if (oFile.Exists)
                    {
                        WaveLib.WaveStream ws = new WaveLib.WaveStream(oFile.FullName);
                        m_player.Load(oFile.FullName);
                        duration = m_player.Duration * 10;
                        m_player.Dispose();
                        if (m_owner.PlaybackRecording(oFile.FullName))
                        {
                            btnPlay.Enabled = false;
                            btnStop.Enabled = true;
                            tmrPlay.Enabled = true;
                            elapsed = 0;
                        }
                        else
                        {
                            MessageBox.Show(this.ParentForm, Constants.Strings.GetString("Greet_MsgBox1"),
                                Constants.Strings.GetString("PlayFailed"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            catch
            {
                // ignore
            }
        }
        private void btnStop_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_owner.PlaybackStop();
                btnStop.Enabled = false;
                if (txtFile.Text.Length == 0)
                    btnPlay.Enabled = false;
                else
                {
                    FileInfo oFile = new FileInfo(txtFile.Text);
                    btnPlay.Enabled = oFile.Exists;
                }
            }
            catch
            {
                // ignore
            }
        }
        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            FileInfo oFile = null;
            dlgOpen.InitialDirectory = Application.StartupPath;
            if (txtFile.Text.Length > 0)
            {
                oFile = new FileInfo(txtFile.Text);
                if (oFile.Exists)
                    dlgOpen.FileName = oFile.FullName;
            }
            DialogResult result = dlgOpen.ShowDialog(this.ParentForm);
            if (result == DialogResult.OK)
            {
                oFile = new FileInfo(dlgOpen.FileName);
                if (oFile.Exists)
                {
                    WaveLib.WaveStream ws = new WaveLib.WaveStream(oFile.FullName);
                    WaveLib.WaveFormat wFmt = ws.Format;
                    if ((wFmt.Format != WaveLib.WaveFormats.Pcm) ||
                        (wFmt.Frequency != 8000) ||
                        (wFmt.Channels != 1) ||
                        (wFmt.BitsPerSample != 16))
                    {
                        MessageBox.Show(this.ParentForm, Constants.Strings.GetString("BadWave"),
                            Constants.Strings.GetString("GreetingFormat"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    txtFile.Text = oFile.FullName;
                    btnPlay.Enabled = oFile.Exists;
                    btnStop.Enabled = false;
                }
            }
        }
        #region Plays recording

        WaveLib.WavePlayer m_player;
        internal int duration = 0;
        internal int elapsed = 0;
        #endregion

        private void PlayComplete()
        {
            try
            {
                btnStop.Enabled = false;
                if (txtFile.Text.Length == 0)
                    btnPlay.Enabled = false;
                else
                {
                    FileInfo oFile = new FileInfo(txtFile.Text);
                    btnPlay.Enabled = oFile.Exists;
                }
            }
            catch
            {
                // ignore
            }
        }

        private void tmrPlay_Tick(object sender, System.EventArgs e)
        {
            bool done = (! m_owner.PlaybackInProgress);

            elapsed += 1;
            if (elapsed > duration)
                done = true;

            if (done)
            {
                tmrPlay.Enabled = false;
                PlayComplete();
            }
        }

        public GreetingPrefs()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

#if (Greeting)
            m_player = new WaveLib.WavePlayer(-1);
            m_player.PlayComplete += new WaveLib.PlayCompleteEvent(PlayComplete);
#endif
            this.Name = prefName;

            chkEnable.Enabled = true;
            txtFile.Enabled = true;
            btnPlay.Enabled = true;
            btnStop.Enabled = true;
            btnBrowse.Enabled = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GreetingPrefs));
            this.gbEnable = new System.Windows.Forms.GroupBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.lblFile = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.gbDevice = new System.Windows.Forms.GroupBox();
            this.cbDevice = new System.Windows.Forms.ComboBox();
            this.tmrPlay = new System.Windows.Forms.Timer(this.components);
            this.gbEnable.SuspendLayout();
            this.gbDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbEnable
            // 
            this.gbEnable.Controls.Add(this.chkEnable);
            resources.ApplyResources(this.gbEnable, "gbEnable");
            this.gbEnable.Name = "gbEnable";
            this.gbEnable.TabStop = false;
            // 
            // chkEnable
            // 
            resources.ApplyResources(this.chkEnable, "chkEnable");
            this.chkEnable.Name = "chkEnable";
            // 
            // dlgOpen
            // 
            resources.ApplyResources(this.dlgOpen, "dlgOpen");
            // 
            // lblFile
            // 
            resources.ApplyResources(this.lblFile, "lblFile");
            this.lblFile.Name = "lblFile";
            // 
            // txtFile
            // 
            resources.ApplyResources(this.txtFile, "txtFile");
            this.txtFile.Name = "txtFile";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnPlay
            // 
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // gbDevice
            // 
            this.gbDevice.Controls.Add(this.cbDevice);
            resources.ApplyResources(this.gbDevice, "gbDevice");
            this.gbDevice.Name = "gbDevice";
            this.gbDevice.TabStop = false;
            // 
            // cbDevice
            // 
            this.cbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevice.FormattingEnabled = true;
            resources.ApplyResources(this.cbDevice, "cbDevice");
            this.cbDevice.Name = "cbDevice";
            this.cbDevice.DropDown += new System.EventHandler(this.cb_DropDown);
            // 
            // tmrPlay
            // 
            this.tmrPlay.Tick += new System.EventHandler(this.tmrPlay_Tick);
            // 
            // GreetingPrefs
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.gbEnable);
            this.Controls.Add(this.gbDevice);
            this.Name = "GreetingPrefs";
            resources.ApplyResources(this, "$this");
            this.gbEnable.ResumeLayout(false);
            this.gbEnable.PerformLayout();
            this.gbDevice.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		#region InterFace Implementations
		string prefName = "Personal Greeting";
		public string PreferenceName
		{
			get { return this.Name; }
		}
		public bool Hidden
		{
			get { return false; }
			set { ; }
		}

		public virtual void Initialize() 
		{
			/*
			* Set global for use in Save
			* This function is called when the client starts, to initialize with the
			* settings from the database, whereas UpdatePreferences is called on exit of
			* settings page with OK button
			*/
			if (m_owner != null)
			{
                if (m_owner.PlayPresent)
                {
                    GreetingEnabled = true;
                    GreetingPresent = m_owner.GreetEnabled;
                }
                else
                {
                    GreetingEnabled = false;
                    GreetingPresent = false;
                }
                if (m_owner.GreetingFile != null)
				    GreetingFile = m_owner.GreetingFile.FullName;

                cbDevice.Items.Clear();
                String[] devices = m_owner.GetAudioDevices();
                for (int i = 0; i < devices.Length; i++)
                {
                    cbDevice.Items.Add(devices[i]);
                }
                if (cbDevice.Items.Count > 0)
                    cbDevice.SelectedIndex = 0;
                int index = m_owner.CurSettings.GreetSettings.PlaybackDevice;
                if ((index >= 0) && (index < cbDevice.Items.Count))
                    cbDevice.SelectedIndex = index;
                cbDevice.Enabled = m_owner.CtiMode;
                gbDevice.Enabled = m_owner.CtiMode;

                this.PlayComplete();

			}
		}
		bool saveEnable = false;
		string saveFile = "";

		public bool UpdatePreferences() 
		{
			/* 
			* Save new info from dialog user entry
			* This function is called when the user hits the OK button in settings dialog
			*/
            saveFile = txtFile.Text;
			saveEnable = chkEnable.Checked;
            btnStop_Click(btnStop, null);
			return true;
		}
		public void CancelChanges()
		{
			// restore values from start of Edit of settings (last update from "UpdatePreferences")
			// so when Edit preferences starts again, they are the same as at the start
			txtFile.Text = saveFile;
			chkEnable.Checked = saveEnable;
            btnStop_Click(btnStop, null);
        }

		internal CtiClientCommon.ICtiClient m_owner;
		public CtiClientCommon.ICtiClient Owner
		{
			get { return m_owner; }
			set { m_owner = value; }
		}

        public int PlaybackDevice
        {
            get {
                int device = cbDevice.SelectedIndex;
                return device;
            }
            set
            {
                int device = value;
                if (device < cbDevice.Items.Count)
                    cbDevice.SelectedIndex = value;
            }
        }
        public string GreetingFile
        {
            get {
                string sFile = txtFile.Text;
                return sFile;
            }
            set { 
                txtFile.Text = value;
                saveFile = value;
                if (txtFile.Text.Length == 0)
                    btnPlay.Enabled = false;
                else
                {
                    FileInfo oFile = new FileInfo(txtFile.Text);
                    btnPlay.Enabled = oFile.Exists;
                    saveEnable = true;
                }
            }
                
        }

        public bool GreetingEnabled
        {
            get {
                return chkEnable.Enabled;
            }
            set {
                chkEnable.Enabled = value;
            }
        }

        public bool GreetingPresent
        {
            get
            {
                return chkEnable.Checked;
            }
            set
            {
                chkEnable.Checked = value;
            }
        }
        #endregion

        private System.Windows.Forms.GroupBox gbDevice;
        private ComboBox cbDevice;
        private System.Windows.Forms.Timer tmrPlay;
        private System.ComponentModel.IContainer components;

        private void cb_DropDown(object sender, EventArgs e)
        {
            try
            {
                ComboBox senderComboBox = (ComboBox)sender;
                int width = senderComboBox.DropDownWidth;
                Graphics g = senderComboBox.CreateGraphics();
                Font font = senderComboBox.Font;
                int vertScrollBarWidth = (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems)
                    ? SystemInformation.VerticalScrollBarWidth : 0;

                int newWidth;
                foreach (object s in senderComboBox.Items)
                {
                    newWidth = (int)g.MeasureString(s.ToString(), font).Width
                        + vertScrollBarWidth + 2;
                    if (width < newWidth)
                    {
                        width = newWidth;
                    }
                }
                senderComboBox.DropDownWidth = width;
            }
            catch (Exception ex)
            {
                UdpEvent.LogUtil.Log("GreetingPrefs.cb_DropDown: " + ex.Message);
            }
        }
	}
}
