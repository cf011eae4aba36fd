namespace PresenceClient
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class DetailsControls : System.Windows.Forms.UserControl
    {

        //UserControl overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try {
                if (disposing && components != null) {
                    components.Dispose();
                }
            }
            finally {
                base.Dispose(disposing);
            }
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel _Panel1;

        internal virtual System.Windows.Forms.Panel Panel1 {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _Panel1; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _Panel1 = value; }
        }

        private System.Windows.Forms.TextBox _txtSpecial;
        internal virtual System.Windows.Forms.TextBox txtSpecial {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _txtSpecial; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _txtSpecial = value; }
        }

        private System.Windows.Forms.Label _lblSpecial;
        internal virtual System.Windows.Forms.Label lblSpecial {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblSpecial; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblSpecial = value; }
        }

        private System.Windows.Forms.ComboBox _cboContactMethods;
        internal virtual System.Windows.Forms.ComboBox cboContactMethods {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _cboContactMethods; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _cboContactMethods = value; }
        }

        private System.Windows.Forms.DateTimePicker _dtpTime;
        internal virtual System.Windows.Forms.DateTimePicker dtpTime {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _dtpTime; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _dtpTime = value; }
        }

        private System.Windows.Forms.DateTimePicker _dtpDate;
        internal virtual System.Windows.Forms.DateTimePicker dtpDate {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _dtpDate; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _dtpDate = value; }
        }

        private System.Windows.Forms.ComboBox _cboLocation;
        internal virtual System.Windows.Forms.ComboBox cboLocation {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _cboLocation; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _cboLocation = value; }
        }

        private System.Windows.Forms.Label _lblDirect;
        internal virtual System.Windows.Forms.Label lblDirect {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblDirect; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblDirect = value; }
        }

        private System.Windows.Forms.Label _lblReturnTime;
        internal virtual System.Windows.Forms.Label lblReturnTime {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblReturnTime; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblReturnTime = value; }
        }

        private System.Windows.Forms.Label _lblReturnDate;
        internal virtual System.Windows.Forms.Label lblReturnDate {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblReturnDate; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblReturnDate = value; }
        }

        private System.Windows.Forms.Label _lblLocation;
        internal virtual System.Windows.Forms.Label lblLocation {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return _lblLocation; }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _lblLocation = value; }
        }
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.Panel1 = new System.Windows.Forms.Panel();
            this.txtSpecial = new System.Windows.Forms.TextBox();
            this.lblSpecial = new System.Windows.Forms.Label();
            this.cboContactMethods = new System.Windows.Forms.ComboBox();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.cboLocation = new System.Windows.Forms.ComboBox();
            this.lblDirect = new System.Windows.Forms.Label();
            this.lblReturnTime = new System.Windows.Forms.Label();
            this.lblReturnDate = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            //
            //Panel1
            //
            this.Panel1.Controls.Add(this.txtSpecial);
            this.Panel1.Controls.Add(this.lblSpecial);
            this.Panel1.Controls.Add(this.cboContactMethods);
            this.Panel1.Controls.Add(this.dtpTime);
            this.Panel1.Controls.Add(this.dtpDate);
            this.Panel1.Controls.Add(this.cboLocation);
            this.Panel1.Controls.Add(this.lblDirect);
            this.Panel1.Controls.Add(this.lblReturnTime);
            this.Panel1.Controls.Add(this.lblReturnDate);
            this.Panel1.Controls.Add(this.lblLocation);
            this.Panel1.Location = new System.Drawing.Point(110, 99);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(443, 240);
            this.Panel1.TabIndex = 1;
            //
            //txtSpecial
            //
            this.txtSpecial.Location = new System.Drawing.Point(211, 195);
            this.txtSpecial.MaxLength = 256;
            this.txtSpecial.Name = "txtSpecial";
            this.txtSpecial.Size = new System.Drawing.Size(100, 22);
            this.txtSpecial.TabIndex = 5;
            //
            //lblSpecial
            //
            this.lblSpecial.AutoSize = true;
            this.lblSpecial.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpecial.Location = new System.Drawing.Point(66, 195);
            this.lblSpecial.Name = "lblSpecial";
            this.lblSpecial.Size = new System.Drawing.Size(134, 17);
            this.lblSpecial.TabIndex = 5;
            this.lblSpecial.Text = "Special Instructions:";
            //
            //cboContactMethods
            //
            this.cboContactMethods.FormattingEnabled = true;
            this.cboContactMethods.Location = new System.Drawing.Point(190, 145);
            this.cboContactMethods.MaxLength = 64;
            this.cboContactMethods.Name = "cboContactMethods";
            this.cboContactMethods.Size = new System.Drawing.Size(121, 24);
            this.cboContactMethods.TabIndex = 4;
            //
            //dtpTime
            //
            this.dtpTime.CustomFormat = "hh:mm tt";
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTime.Location = new System.Drawing.Point(175, 98);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Size = new System.Drawing.Size(200, 22);
            this.dtpTime.TabIndex = 3;
            //
            //dtpDate
            //
            this.dtpDate.CustomFormat = "";
            this.dtpDate.Location = new System.Drawing.Point(146, 58);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(278, 22);
            this.dtpDate.TabIndex = 2;
            //
            //cboLocation
            //
            this.cboLocation.FormattingEnabled = true;
            this.cboLocation.Location = new System.Drawing.Point(175, 13);
            this.cboLocation.MaxLength = 128;
            this.cboLocation.Name = "cboLocation";
            this.cboLocation.Size = new System.Drawing.Size(121, 24);
            this.cboLocation.TabIndex = 1;
            //
            //lblDirect
            //
            this.lblDirect.AutoSize = true;
            this.lblDirect.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDirect.Location = new System.Drawing.Point(51, 152);
            this.lblDirect.Name = "lblDirect";
            this.lblDirect.Size = new System.Drawing.Size(124, 17);
            this.lblDirect.TabIndex = 3;
            this.lblDirect.Text = "Forward Phone to:";
            //
            //lblReturnTime
            //
            this.lblReturnTime.AutoSize = true;
            this.lblReturnTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblReturnTime.Location = new System.Drawing.Point(51, 112);
            this.lblReturnTime.Name = "lblReturnTime";
            this.lblReturnTime.Size = new System.Drawing.Size(90, 17);
            this.lblReturnTime.TabIndex = 2;
            this.lblReturnTime.Text = "Return Time:";
            //
            //lblReturnDate
            //
            this.lblReturnDate.AutoSize = true;
            this.lblReturnDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblReturnDate.Location = new System.Drawing.Point(51, 61);
            this.lblReturnDate.Name = "lblReturnDate";
            this.lblReturnDate.Size = new System.Drawing.Size(89, 17);
            this.lblReturnDate.TabIndex = 1;
            this.lblReturnDate.Text = "Return Date:";
            //
            //lblLocation
            //
            this.lblLocation.AutoSize = true;
            this.lblLocation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLocation.Location = new System.Drawing.Point(51, 13);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(66, 17);
            this.lblLocation.TabIndex = 0;
            this.lblLocation.Text = "Location:";
            //
            //DetailsControls
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Panel1);
            this.Name = "DetailsControls";
            this.Size = new System.Drawing.Size(663, 439);
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
