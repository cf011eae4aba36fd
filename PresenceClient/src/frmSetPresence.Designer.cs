namespace PresenceClient
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class frmSetPresence : System.Windows.Forms.Form
    {

        // Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try {
                if (disposing && (components != null)) {
                    components.Dispose();
                }
            }
            finally {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSetPresence));
            this.Panel1 = new System.Windows.Forms.Panel();
            this.cboGreetings = new System.Windows.Forms.ComboBox();
            this.lblGreetings = new System.Windows.Forms.Label();
            this.cbFwdSetting = new System.Windows.Forms.ComboBox();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtSpecial = new System.Windows.Forms.TextBox();
            this.lblSpecial = new System.Windows.Forms.Label();
            this.cboState = new ComboBoxEx.ComboBoxEx();
            this.lblState = new System.Windows.Forms.Label();
            this.cboContactMethods = new System.Windows.Forms.ComboBox();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.cboLocation = new System.Windows.Forms.ComboBox();
            this.lblDirect = new System.Windows.Forms.Label();
            this.lblReturnDate = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tmrInit = new System.Windows.Forms.Timer(this.components);
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            //
            //Panel1
            //
            this.Panel1.BackColor = System.Drawing.Color.AliceBlue;
            this.Panel1.Controls.Add(this.cboGreetings);
            this.Panel1.Controls.Add(this.lblGreetings);
            this.Panel1.Controls.Add(this.cbFwdSetting);
            this.Panel1.Controls.Add(this.txtTitle);
            this.Panel1.Controls.Add(this.lblTitle);
            this.Panel1.Controls.Add(this.txtSpecial);
            this.Panel1.Controls.Add(this.lblSpecial);
            this.Panel1.Controls.Add(this.cboState);
            this.Panel1.Controls.Add(this.lblState);
            this.Panel1.Controls.Add(this.cboContactMethods);
            this.Panel1.Controls.Add(this.dtpTime);
            this.Panel1.Controls.Add(this.dtpDate);
            this.Panel1.Controls.Add(this.cboLocation);
            this.Panel1.Controls.Add(this.lblDirect);
            this.Panel1.Controls.Add(this.lblReturnDate);
            this.Panel1.Controls.Add(this.lblLocation);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            //
            //cboGreetings
            //
            this.cboGreetings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGreetings.FormattingEnabled = true;
            resources.ApplyResources(this.cboGreetings, "cboGreetings");
            this.cboGreetings.Name = "cboGreetings";
            //
            //lblGreetings
            //
            resources.ApplyResources(this.lblGreetings, "lblGreetings");
            this.lblGreetings.Name = "lblGreetings";
            //
            //cbFwdSetting
            //
            this.cbFwdSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFwdSetting.FormattingEnabled = true;
            this.cbFwdSetting.Items.AddRange(new object[] {
				resources.GetString("cbFwdSetting.Items"),
				resources.GetString("cbFwdSetting.Items1"),
				resources.GetString("cbFwdSetting.Items2"),
				resources.GetString("cbFwdSetting.Items3"),
				resources.GetString("cbFwdSetting.Items4")
			});
            resources.ApplyResources(this.cbFwdSetting, "cbFwdSetting");
            this.cbFwdSetting.Name = "cbFwdSetting";
            //
            //txtTitle
            //
            resources.ApplyResources(this.txtTitle, "txtTitle");
            this.txtTitle.Name = "txtTitle";
            //
            //lblTitle
            //
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            //
            //txtSpecial
            //
            resources.ApplyResources(this.txtSpecial, "txtSpecial");
            this.txtSpecial.Name = "txtSpecial";
            //
            //lblSpecial
            //
            resources.ApplyResources(this.lblSpecial, "lblSpecial");
            this.lblSpecial.Name = "lblSpecial";
            //
            //cboState
            //
            this.cboState.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboState.FormattingEnabled = true;
            this.cboState.ImageList = null;
            resources.ApplyResources(this.cboState, "cboState");
            this.cboState.Name = "cboState";
            //
            //lblState
            //
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            //
            //cboContactMethods
            //
            this.cboContactMethods.FormattingEnabled = true;
            resources.ApplyResources(this.cboContactMethods, "cboContactMethods");
            this.cboContactMethods.Name = "cboContactMethods";
            //
            //dtpTime
            //
            resources.ApplyResources(this.dtpTime, "dtpTime");
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            //
            //dtpDate
            //
            resources.ApplyResources(this.dtpDate, "dtpDate");
            this.dtpDate.Name = "dtpDate";
            //
            //cboLocation
            //
            this.cboLocation.FormattingEnabled = true;
            resources.ApplyResources(this.cboLocation, "cboLocation");
            this.cboLocation.Name = "cboLocation";
            //
            //lblDirect
            //
            resources.ApplyResources(this.lblDirect, "lblDirect");
            this.lblDirect.Name = "lblDirect";
            //
            //lblReturnDate
            //
            resources.ApplyResources(this.lblReturnDate, "lblReturnDate");
            this.lblReturnDate.Name = "lblReturnDate";
            //
            //lblLocation
            //
            resources.ApplyResources(this.lblLocation, "lblLocation");
            this.lblLocation.Name = "lblLocation";
            //
            //btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            //btnOK
            //
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            //
            //frmSetPresence
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.Panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "frmSetPresence";
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        internal virtual System.Windows.Forms.Panel Panel1 {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _Panel1; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _Panel1 = value; }
        }
        private System.Windows.Forms.Panel _Panel1;
        internal virtual System.Windows.Forms.ComboBox cboContactMethods {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _cboContactMethods; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                System.Windows.Forms.KeyPressEventHandler handler = new System.Windows.Forms.KeyPressEventHandler(cboContactMethods_KeyPress);
                if (_cboContactMethods != null) {
                    _cboContactMethods.KeyPress -= handler;
                }
                _cboContactMethods = value;
                if (_cboContactMethods != null) {
                    _cboContactMethods.KeyPress += handler;
                }
            }
        }
        private System.Windows.Forms.ComboBox _cboContactMethods;
        internal virtual System.Windows.Forms.DateTimePicker dtpTime {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _dtpTime; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _dtpTime = value; }
        }
        private System.Windows.Forms.DateTimePicker _dtpTime;
        internal virtual System.Windows.Forms.DateTimePicker dtpDate {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _dtpDate; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _dtpDate = value; }
        }
        private System.Windows.Forms.DateTimePicker _dtpDate;
        internal virtual System.Windows.Forms.ComboBox cboLocation {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _cboLocation; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _cboLocation = value; }
        }
        private System.Windows.Forms.ComboBox _cboLocation;
        internal virtual System.Windows.Forms.Label lblDirect {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblDirect; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblDirect = value; }
        }
        private System.Windows.Forms.Label _lblDirect;
        internal virtual System.Windows.Forms.Label lblReturnDate {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblReturnDate; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblReturnDate = value; }
        }
        private System.Windows.Forms.Label _lblReturnDate;
        internal virtual System.Windows.Forms.Label lblLocation {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblLocation; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblLocation = value; }
        }
        private System.Windows.Forms.Label _lblLocation;
        internal virtual System.Windows.Forms.Label lblState {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblState; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblState = value; }
        }
        private System.Windows.Forms.Label _lblState;
        internal virtual System.Windows.Forms.Button btnCancel {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _btnCancel; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _btnCancel = value; }
        }
        private System.Windows.Forms.Button _btnCancel;
        internal virtual System.Windows.Forms.Button btnOK {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _btnOK; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _btnOK = value; }
        }
        private System.Windows.Forms.Button _btnOK;
        internal virtual ComboBoxEx.ComboBoxEx cboState {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _cboState; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(cboState_SelectedIndexChanged);
                if (_cboState != null) {
                    _cboState.SelectedIndexChanged -= handler;
                }
                _cboState = value;
                if (_cboState != null) {
                    _cboState.SelectedIndexChanged += handler;
                }
            }
        }
        private ComboBoxEx.ComboBoxEx _cboState;
        internal virtual System.Windows.Forms.TextBox txtSpecial {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _txtSpecial; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _txtSpecial = value; }
        }
        private System.Windows.Forms.TextBox _txtSpecial;
        internal virtual System.Windows.Forms.Label lblSpecial {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblSpecial; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblSpecial = value; }
        }
        private System.Windows.Forms.Label _lblSpecial;
        internal virtual System.Windows.Forms.Timer tmrInit {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _tmrInit; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(tmrInit_Tick);
                if (_tmrInit != null) {
                    _tmrInit.Tick -= handler;
                }
                _tmrInit = value;
                if (_tmrInit != null) {
                    _tmrInit.Tick += handler;
                }
            }
        }
        private System.Windows.Forms.Timer _tmrInit;
        internal virtual System.Windows.Forms.TextBox txtTitle {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _txtTitle; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _txtTitle = value; }
        }
        private System.Windows.Forms.TextBox _txtTitle;
        internal virtual System.Windows.Forms.Label lblTitle {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblTitle; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblTitle = value; }
        }
        private System.Windows.Forms.Label _lblTitle;
        internal virtual System.Windows.Forms.ComboBox cbFwdSetting {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _cbFwdSetting; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(cbFwdSetting_SelectedIndexChanged);
                if (_cbFwdSetting != null) {
                    _cbFwdSetting.SelectedIndexChanged -= handler;
                }
                _cbFwdSetting = value;
                if (_cbFwdSetting != null) {
                    _cbFwdSetting.SelectedIndexChanged += handler;
                }
            }
        }
        private System.Windows.Forms.ComboBox _cbFwdSetting;
        internal virtual System.Windows.Forms.ComboBox cboGreetings {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _cboGreetings; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _cboGreetings = value; }
        }
        private System.Windows.Forms.ComboBox _cboGreetings;
        internal virtual System.Windows.Forms.Label lblGreetings {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblGreetings; }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblGreetings = value; }
        }
        private System.Windows.Forms.Label _lblGreetings;
    }
}
