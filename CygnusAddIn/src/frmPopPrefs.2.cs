/*
 * Shows a preferences dialog for screen-pop activation, call filtering, the CTI connection and a
 * highlighted-dial hotkey. Most public properties read and write control state directly, so a
 * caller sets them before showing the form and reads them back after it closes with OK. ScreenPop,
 * ContactFolder, CurrentHotkey and Reinitialize are kept in fields instead. The constructor builds
 * the controls and then replaces their texts from the string table in a recursive Localize pass.
 * Hotkey capture registers the pressed combination through CtiClient, and the shared-services and
 * auto-start boxes clear each other.
 */
using System;
using System.Windows.Forms;
using Constants;
using TorvoTix.UdpEvent;
using System.Drawing;
using System.Globalization;

#pragma warning disable 1591

namespace CygnusAddIn
{
	/// <summary>
	/// Screen pop and CTI preferences dialog.
	/// </summary>
	internal class frmPopPrefs : System.Windows.Forms.Form
	{ 
		private System.Windows.Forms.GroupBox gbActivation;
        private System.Windows.Forms.RadioButton rbAnswer;
		private System.Windows.Forms.RadioButton rbRing;
		private System.Windows.Forms.RadioButton rbDisabled;
		private System.Windows.Forms.GroupBox gbFilter;
		private System.Windows.Forms.RadioButton rbExternal;
		private System.Windows.Forms.RadioButton rbAll;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		internal OutlookMapper m_mapper;
        private System.Windows.Forms.Button btnPick;
		/// <summary>
		/// Set by the reinitialize button and never cleared here, so it stays true for the rest of
		/// this dialog's life.
		/// </summary>
		internal bool m_reinit;
		private System.Windows.Forms.Label lblStatus;
		private GroupBox gbCti;
		private CheckBox chkCtiEnable;
		/// <summary>
		/// Holds the chosen contacts folder, filled from ScreenPop or from the picker, and shown in
		/// lblFolder only when non-empty.
		/// </summary>
		internal string m_folder = string.Empty;
		private Button btnReinit;
		private GroupBox gbServer;
		private TextBox txtPort;
		private Label lblPort;
		private TextBox txtServer;
		private Label lblServer;
		private TextBox txtExt;
		private Label lblExt;
		private CheckBox chkUseSS;
		private GroupBox gbHighlightedDial;
		private Label lblHotkey;
		private TextBox txtHotkey;
		private Label lblHighlightedDial;
		private CheckBox chkEnableHighlightedDial;


		public bool CtiEnabled { get { return chkCtiEnable.Checked; } set { chkCtiEnable.Checked = value; } }
		private CheckBox chkAutoStart;
		public bool AutoStartApplication { get { return chkAutoStart.Checked; } set { chkAutoStart.Checked = value; } }

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Label lblFolder;
		/// <summary>
		/// True if the reinitialize button is pressed.
		/// </summary>
		public bool Reinitialize
		{
			get { return m_reinit; }
		}

		/// <summary>
		/// Gets or sets whether calls ring.
		/// </summary>
		public bool PopRinging
		{
			get { return rbRing.Checked; }
			// These radio buttons share gbActivation, so setting one true unchecks the others;
			// setting one false only clears that button.
			set { rbRing.Checked = value; }
		}

		/// <summary>
		/// Gets or sets whether calls are answered.
		/// </summary>
		public bool PopAnswer
		{
			get { return rbAnswer.Checked; }
			set { rbAnswer.Checked = value; }
		}
		/// <summary>
		/// Gets or sets whether calls are disabled.
		/// </summary>
		public bool PopDisabled
		{
			get { return rbDisabled.Checked; }
			set { rbDisabled.Checked = value; }
		}
		/// <summary>
		/// Gets or sets whether calls are all calls.
		/// </summary>
		public bool PopAllCalls
		{
			get { return rbAll.Checked; }
			set { rbAll.Checked = value; }
		}
		/// <summary>
		/// Gets or sets whether calls are external only.
		/// </summary>
		public bool PopExternal
		{
			get { return rbExternal.Checked; }
			set { rbExternal.Checked = value; }
		}

		/// <summary>
		/// Gets or sets the hotkey used in highlighted dial.
		/// </summary>
		public Keys CurrentHotkey
		{
			// Starts as Keys.None from the constructor and changes only after a successful
			// registration in the hotkey box.
			get;
			set;
		}

        public AddInClient CtiClient
        {
            // Must be assigned before the user types in the hotkey box, which uses it directly.
            get; set;
        }

		/// <summary>
		/// Gets or sets whether highlighted dialing is enabled.
		/// </summary>
		public bool EnableHighlightDial
		{
			get { return chkEnableHighlightedDial.Checked; }
			set { chkEnableHighlightedDial.Checked = value; }
		}
		/// <summary>
		/// Enables or disables options depending on the trial status.
		/// </summary>
		/// <param name="expired">Whether the CST has expired</param>
		public void SetTrialExpired(bool expired)
		{
			// Expiry forces the Disabled choice and locks every other activation and filter
			// option, while rbDisabled stays enabled. Passing false re-enables them but leaves the
			// current selection as it is.
			if(expired)
			{
				rbDisabled.Checked = true;
			}
			rbExternal.Enabled = !expired;
			rbAll.Enabled = !expired;
			rbAnswer.Enabled = !expired;
			rbRing.Enabled = !expired;
		}
		public void SetStatus(string status)
		{
			lblStatus.Text = Strings.Format(Strings.GetString("AddinStatus"), status);
		}

		/// <summary>
		/// Property set for keeping track of the desired activation preferences.
		/// </summary>
		public OutlookMapper ScreenPop
		{
			set
			{
				m_mapper = value;
				// A null mapper leaves the stored folder unchanged. Set this before the form loads
				// so that the folder label is filled.
				if(m_mapper != null)
				{
					ContactFolder = m_mapper.ContactFolder;
				}
			}
			get
			{
				return m_mapper;
			}
		}
		public string ContactFolder
		{
			get { return m_folder; }
			set { m_folder = value; }
		}
		public string Extension { get { return txtExt.Text; } set { txtExt.Text = value; } }
		public string ServerName { get { return txtServer.Text; } set { txtServer.Text = value; } }
		public string ServerPort { get { return txtPort.Text; } set { txtPort.Text = value; } }
		public bool UseSharedServices { get { return chkUseSS.Checked; } set { chkUseSS.Checked = value; } }
		

		public frmPopPrefs()
		{
			// Localize must run after InitializeComponent so that its texts override the designer
			// resources; the keys use the form Name set there.
			InitializeComponent();
            LogUtil.Log("frmPopPrefs.Localize for locale {0}", CultureInfo.CurrentUICulture.Name);
			Localize(this);
            CurrentHotkey = Keys.None;
		}

        internal void HideSharedServices()
        {
            chkUseSS.Visible = false;
            gbServer.Visible = false;
            // The highlighted-dial group sits inside gbServer, so it is hidden as well, and the
            // CTI group is cut off at the checkbox's top edge.
            gbCti.Height = chkUseSS.Top;
        }

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPopPrefs));
			this.gbActivation = new System.Windows.Forms.GroupBox();
			this.btnPick = new System.Windows.Forms.Button();
			this.rbDisabled = new System.Windows.Forms.RadioButton();
			this.rbAnswer = new System.Windows.Forms.RadioButton();
			this.rbRing = new System.Windows.Forms.RadioButton();
			this.gbFilter = new System.Windows.Forms.GroupBox();
			this.rbExternal = new System.Windows.Forms.RadioButton();
			this.rbAll = new System.Windows.Forms.RadioButton();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.gbCti = new System.Windows.Forms.GroupBox();
			this.chkAutoStart = new System.Windows.Forms.CheckBox();
			this.chkUseSS = new System.Windows.Forms.CheckBox();
			this.gbServer = new System.Windows.Forms.GroupBox();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.txtExt = new System.Windows.Forms.TextBox();
			this.lblPort = new System.Windows.Forms.Label();
			this.lblExt = new System.Windows.Forms.Label();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.lblServer = new System.Windows.Forms.Label();
			this.gbHighlightedDial = new System.Windows.Forms.GroupBox();
			this.lblHotkey = new System.Windows.Forms.Label();
			this.txtHotkey = new System.Windows.Forms.TextBox();
			this.lblHighlightedDial = new System.Windows.Forms.Label();
			this.chkEnableHighlightedDial = new System.Windows.Forms.CheckBox();
			this.btnReinit = new System.Windows.Forms.Button();
			this.chkCtiEnable = new System.Windows.Forms.CheckBox();
			this.lblFolder = new System.Windows.Forms.Label();
			this.gbActivation.SuspendLayout();
			this.gbFilter.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.gbCti.SuspendLayout();
			this.gbServer.SuspendLayout();
			this.gbHighlightedDial.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbActivation
			// 
			this.gbActivation.Controls.Add(this.lblFolder);
			this.gbActivation.Controls.Add(this.btnPick);
			this.gbActivation.Controls.Add(this.rbDisabled);
			this.gbActivation.Controls.Add(this.rbAnswer);
			this.gbActivation.Controls.Add(this.rbRing);
			resources.ApplyResources(this.gbActivation, "gbActivation");
			this.gbActivation.Name = "gbActivation";
			this.gbActivation.TabStop = false;
			// 
			// btnPick
			// 
			resources.ApplyResources(this.btnPick, "btnPick");
			this.btnPick.Name = "btnPick";
			this.btnPick.Click += new System.EventHandler(this.btnPick_Click);
			// 
			// rbDisabled
			// 
			resources.ApplyResources(this.rbDisabled, "rbDisabled");
			this.rbDisabled.Name = "rbDisabled";
			// 
			// rbAnswer
			// 
			resources.ApplyResources(this.rbAnswer, "rbAnswer");
			this.rbAnswer.Name = "rbAnswer";
			// 
			// rbRing
			// 
			resources.ApplyResources(this.rbRing, "rbRing");
			this.rbRing.Checked = true;
			this.rbRing.Name = "rbRing";
			this.rbRing.TabStop = true;
			// 
			// gbFilter
			// 
			this.gbFilter.Controls.Add(this.rbExternal);
			this.gbFilter.Controls.Add(this.rbAll);
			resources.ApplyResources(this.gbFilter, "gbFilter");
			this.gbFilter.Name = "gbFilter";
			this.gbFilter.TabStop = false;
			// 
			// rbExternal
			// 
			resources.ApplyResources(this.rbExternal, "rbExternal");
			this.rbExternal.Checked = true;
			this.rbExternal.Name = "rbExternal";
			this.rbExternal.TabStop = true;
			// 
			// rbAll
			// 
			resources.ApplyResources(this.rbAll, "rbAll");
			this.rbAll.Name = "rbAll";
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.lblStatus);
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnOK);
			resources.ApplyResources(this.pnlButtons, "pnlButtons");
			this.pnlButtons.Name = "pnlButtons";
			// 
			// lblStatus
			// 
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.Name = "lblStatus";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			// 
			// gbCti
			// 
			this.gbCti.Controls.Add(this.chkAutoStart);
			this.gbCti.Controls.Add(this.chkUseSS);
			this.gbCti.Controls.Add(this.gbServer);
			this.gbCti.Controls.Add(this.btnReinit);
			this.gbCti.Controls.Add(this.chkCtiEnable);
			resources.ApplyResources(this.gbCti, "gbCti");
			this.gbCti.Name = "gbCti";
			this.gbCti.TabStop = false;
			// 
			// chkAutoStart
			// 
			resources.ApplyResources(this.chkAutoStart, "chkAutoStart");
			this.chkAutoStart.Name = "chkAutoStart";
			this.chkAutoStart.UseVisualStyleBackColor = true;
			this.chkAutoStart.CheckedChanged += new System.EventHandler(this.chkAutoStart_CheckedChanged);
			// 
			// chkUseSS
			// 
			resources.ApplyResources(this.chkUseSS, "chkUseSS");
			this.chkUseSS.Name = "chkUseSS";
			this.chkUseSS.UseVisualStyleBackColor = true;
			this.chkUseSS.CheckedChanged += new System.EventHandler(this.chkUseSS_CheckedChanged);
			// 
			// gbServer
			// 
			this.gbServer.Controls.Add(this.txtPort);
			this.gbServer.Controls.Add(this.txtExt);
			this.gbServer.Controls.Add(this.lblPort);
			this.gbServer.Controls.Add(this.lblExt);
			this.gbServer.Controls.Add(this.txtServer);
			this.gbServer.Controls.Add(this.lblServer);
			this.gbServer.Controls.Add(this.gbHighlightedDial);
			resources.ApplyResources(this.gbServer, "gbServer");
			this.gbServer.Name = "gbServer";
			this.gbServer.TabStop = false;
			// 
			// txtPort
			// 
			resources.ApplyResources(this.txtPort, "txtPort");
			this.txtPort.Name = "txtPort";
			// 
			// txtExt
			// 
			resources.ApplyResources(this.txtExt, "txtExt");
			this.txtExt.Name = "txtExt";
			// 
			// lblPort
			// 
			resources.ApplyResources(this.lblPort, "lblPort");
			this.lblPort.Name = "lblPort";
			// 
			// lblExt
			// 
			resources.ApplyResources(this.lblExt, "lblExt");
			this.lblExt.Name = "lblExt";
			// 
			// txtServer
			// 
			resources.ApplyResources(this.txtServer, "txtServer");
			this.txtServer.Name = "txtServer";
			// 
			// lblServer
			// 
			resources.ApplyResources(this.lblServer, "lblServer");
			this.lblServer.Name = "lblServer";
			// 
			// gbHighlightedDial
			// 
			this.gbHighlightedDial.Controls.Add(this.lblHotkey);
			this.gbHighlightedDial.Controls.Add(this.txtHotkey);
			this.gbHighlightedDial.Controls.Add(this.lblHighlightedDial);
			this.gbHighlightedDial.Controls.Add(this.chkEnableHighlightedDial);
			resources.ApplyResources(this.gbHighlightedDial, "gbHighlightedDial");
			this.gbHighlightedDial.Name = "gbHighlightedDial";
			this.gbHighlightedDial.TabStop = false;
			// 
			// lblHotkey
			// 
			resources.ApplyResources(this.lblHotkey, "lblHotkey");
			this.lblHotkey.Name = "lblHotkey";
			// 
			// txtHotkey
			// 
			resources.ApplyResources(this.txtHotkey, "txtHotkey");
			this.txtHotkey.Name = "txtHotkey";
			this.txtHotkey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHotkey_KeyDown);
			// 
			// lblHighlightedDial
			// 
			resources.ApplyResources(this.lblHighlightedDial, "lblHighlightedDial");
			this.lblHighlightedDial.Name = "lblHighlightedDial";
			// 
			// chkEnableHighlightedDial
			// 
			resources.ApplyResources(this.chkEnableHighlightedDial, "chkEnableHighlightedDial");
			this.chkEnableHighlightedDial.Checked = true;
			this.chkEnableHighlightedDial.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkEnableHighlightedDial.Name = "chkEnableHighlightedDial";
			this.chkEnableHighlightedDial.UseVisualStyleBackColor = true;
			// 
			// btnReinit
			// 
			resources.ApplyResources(this.btnReinit, "btnReinit");
			this.btnReinit.Name = "btnReinit";
			this.btnReinit.Click += new System.EventHandler(this.btnReinit_Click);
			// 
			// chkCtiEnable
			// 
			resources.ApplyResources(this.chkCtiEnable, "chkCtiEnable");
			this.chkCtiEnable.Name = "chkCtiEnable";
			this.chkCtiEnable.UseVisualStyleBackColor = true;
			// 
			// lblFolder
			// 
			resources.ApplyResources(this.lblFolder, "lblFolder");
			this.lblFolder.Name = "lblFolder";
			// 
			// frmPopPrefs
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.gbFilter);
			this.Controls.Add(this.gbActivation);
			this.Controls.Add(this.gbCti);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPopPrefs";
			this.Load += new System.EventHandler(this.frmPopPrefs_Load);
			this.gbActivation.ResumeLayout(false);
			this.gbActivation.PerformLayout();
			this.gbFilter.ResumeLayout(false);
			this.gbFilter.PerformLayout();
			this.pnlButtons.ResumeLayout(false);
			this.pnlButtons.PerformLayout();
			this.gbCti.ResumeLayout(false);
			this.gbCti.PerformLayout();
			this.gbServer.ResumeLayout(false);
			this.gbServer.PerformLayout();
			this.gbHighlightedDial.ResumeLayout(false);
			this.gbHighlightedDial.PerformLayout();
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Recursively localizes controls on the form.
		/// </summary>
		/// <param name="container">The control's controls to localize.</param>
		internal void Localize(Control container)
		{
			string name;
			foreach (Control ctrl in container.Controls)
			{
				// The key is built from the form's Name and the control's own Name, whatever its
				// parent, for example "CygnusAddIn.frmPopPrefs.btnOK.Text". Controls without an
				// entry keep their resource text.
				name = "CygnusAddIn." + this.Name + "." + ctrl.Name + ".Text";
				if (Strings.HasString(name))
				{
					ctrl.Text = Strings.GetString(name);
				}
				if (ctrl.HasChildren)
				{
					// Recurses into group boxes and panels so that nested controls are localized
					// too.
					this.Localize(ctrl);
				}
			}
		}
		/// <summary>
		/// Calls the folder picker for choosing a contacts folder.
		/// </summary>
		/// <param name="sender">not used</param>
		/// <param name="e">not used</param>
		private void btnPick_Click(object sender, System.EventArgs e)
		{
			// Without a mapper the button does nothing.
			if(m_mapper != null)
			{
				m_folder = m_mapper.PickFolder();
				if(ContactFolder != null && ContactFolder.Length > 0)
				{
					lblFolder.Text = ContactFolder;
				}
				else
				{
					// An empty or null pick clears the label rather than keeping the earlier
					// folder.
					lblFolder.Text = string.Empty;
				}

			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		
		}


		private void frmPopPrefs_Load(object sender, System.EventArgs e)
		{
			txtHotkey.Text = ToKeyString(CurrentHotkey);
			// Syncs the server group with the checkbox here, because CheckedChanged does not fire
			// when UseSharedServices is left at its default unchecked value.
			gbServer.Enabled = chkUseSS.Checked;

			// An empty folder leaves the label with its resource text.
			if(ContactFolder != null && ContactFolder.Length > 0)
			{
				lblFolder.Text = ContactFolder;
			}
		}

		private void btnReinit_Click(object sender, EventArgs e)
		{
			// Does not close the dialog; the caller reads Reinitialize after the form returns.
			m_reinit = true;
		}

		private void chkUseSS_CheckedChanged(object sender, EventArgs e)
		{
			gbServer.Enabled = chkUseSS.Checked;
			if(chkUseSS.Checked)
			{
				// Shared services and auto start exclude each other. Clearing the other box runs
				// its handler, which does nothing for an unchecked box, so no loop arises.
				chkAutoStart.Checked = false;
			}
		}

		private void txtHotkey_KeyDown(object sender, KeyEventArgs e)
		{
			bool registered = false;
			// Bare Alt, Ctrl or Shift presses are skipped so that the combination is taken when
			// the main key arrives. Ctrl or Shift must be held, so combinations using Alt alone
			// are ignored.
			if(e.KeyCode != Keys.Menu && e.KeyCode != Keys.ControlKey && e.KeyCode != Keys.ShiftKey)
			{
				if(e.Control || e.Shift)
				{
					if(CtiClient.RegisterHotKey(e.KeyData))
					{
						registered = true;
					}
					else
					{
						// On failure the previous hotkey is registered again before the error is
						// shown.
						CtiClient.RegisterHotKey(CurrentHotkey);
					}

					if(registered)
					{
						// KeyData holds both key and modifiers, so Ctrl+Shift+D is stored as one
						// value and shown as "Ctl-Shift-D".
						CurrentHotkey = e.KeyData;
						txtHotkey.Text = ToKeyString(e.KeyData);
					}
					else
					{
						MessageBox.Show(Strings.GetString("RegisterHotkeyFailed"));
					}

				}
			}
		}

		/// <summary>
		/// Converts keys to a displayable string, based on key modifiers.
		/// </summary>
		/// <param name="key">The input key.</param>
		/// <returns>A string with extracted modifiers and key.</returns>
		public string ToKeyString(Keys key)
		{
			string result = "";
			if((key & Keys.Modifiers) != 0)
			{
				// Modifiers are always listed as Ctl, Alt, Shift in that order, followed by the
				// name of the key code.
				Keys k = key & Keys.KeyCode;
				if((key & Keys.Control) != 0)
				{
					result += "Ctl-";
				}
				if((key & Keys.Alt) != 0)
				{
					result += "Alt-";
				}
				if((key & Keys.Shift) != 0)
				{
					result += "Shift-";
				}
				result += k.ToString();
			}
			else
			{
				// Without modifiers the enum name is used, so Keys.None shows as "None" and the 5
				// key as "D5".
				result = key.ToString();
			}

			return result;
		}

		private void chkAutoStart_CheckedChanged(object sender, EventArgs e)
		{
			if(chkAutoStart.Checked)
			{
				// Mirrors the rule in chkUseSS_CheckedChanged from the other side.
				chkUseSS.Checked = false;
			}
		}
	}
}
