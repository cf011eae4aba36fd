using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace PresenceClient
{
    [DesignerGenerated()]
    public partial class frmSetFuturePresence : Form
    {
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSetFuturePresence));
            this.txtTitle = new TextBox();
            this.lblTitle = new Label();
            this.txtSpecial = new TextBox();
            this.lblSpecial = new Label();
            this.dtpStartTime = new DateTimePicker();
            this.dtpStartDate = new DateTimePicker();
            this.lblStartDate = new Label();
            this.cboState = new ComboBoxEx.ComboBoxEx();
            this.lblState = new Label();
            this.cboContactMethods = new ComboBox();
            this.dtpTime = new DateTimePicker();
            this.dtpDate = new DateTimePicker();
            this.cboLocation = new ComboBox();
            this.lblDirect = new Label();
            this.lblReturnDate = new Label();
            this.lblLocation = new Label();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.pnlBottom = new Panel();
            this.gbGeneral = new GroupBox();
            this.cbFwdSetting = new ComboBox();
            this.gbSchedule = new GroupBox();
            this.cboEndGreetings = new ComboBox();
            this.lblEndGreetings = new Label();
            this.cbEndFwd = new ComboBox();
            this.lblEndState = new Label();
            this.cbEndState = new ComboBoxEx.ComboBoxEx();
            this.cbEndContactMethod = new ComboBox();
            this.lblEndPhone = new Label();
            this.chkApplyAtEnd = new CheckBox();
            this.cboFwdGreetings = new ComboBox();
            this.lblFwdGreetings = new Label();
            this.pnlBottom.SuspendLayout();
            this.gbGeneral.SuspendLayout();
            this.gbSchedule.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtTitle
            // 
            resources.ApplyResources(this.txtTitle, "txtTitle");
            this.txtTitle.Name = "txtTitle";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // txtSpecial
            // 
            resources.ApplyResources(this.txtSpecial, "txtSpecial");
            this.txtSpecial.Name = "txtSpecial";
            // 
            // lblSpecial
            // 
            resources.ApplyResources(this.lblSpecial, "lblSpecial");
            this.lblSpecial.Name = "lblSpecial";
            // 
            // dtpStartTime
            // 
            resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
            this.dtpStartTime.Format = DateTimePickerFormat.Custom;
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            // 
            // dtpStartDate
            // 
            resources.ApplyResources(this.dtpStartDate, "dtpStartDate");
            this.dtpStartDate.Name = "dtpStartDate";
            // 
            // lblStartDate
            // 
            resources.ApplyResources(this.lblStartDate, "lblStartDate");
            this.lblStartDate.Name = "lblStartDate";
            // 
            // cboState
            // 
            this.cboState.DrawMode = DrawMode.OwnerDrawFixed;
            this.cboState.FormattingEnabled = true;
            this.cboState.ImageList = null;
            resources.ApplyResources(this.cboState, "cboState");
            this.cboState.Name = "cboState";
            // 
            // lblState
            // 
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            // 
            // cboContactMethods
            // 
            this.cboContactMethods.FormattingEnabled = true;
            resources.ApplyResources(this.cboContactMethods, "cboContactMethods");
            this.cboContactMethods.Name = "cboContactMethods";
            // 
            // dtpTime
            // 
            resources.ApplyResources(this.dtpTime, "dtpTime");
            this.dtpTime.Format = DateTimePickerFormat.Custom;
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            // 
            // dtpDate
            // 
            resources.ApplyResources(this.dtpDate, "dtpDate");
            this.dtpDate.Name = "dtpDate";
            // 
            // cboLocation
            // 
            this.cboLocation.FormattingEnabled = true;
            resources.ApplyResources(this.cboLocation, "cboLocation");
            this.cboLocation.Name = "cboLocation";
            // 
            // lblDirect
            // 
            resources.ApplyResources(this.lblDirect, "lblDirect");
            this.lblDirect.Name = "lblDirect";
            // 
            // lblReturnDate
            // 
            resources.ApplyResources(this.lblReturnDate, "lblReturnDate");
            this.lblReturnDate.Name = "lblReturnDate";
            // 
            // lblLocation
            // 
            resources.ApplyResources(this.lblLocation, "lblLocation");
            this.lblLocation.Name = "lblLocation";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnOK);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // gbGeneral
            // 
            this.gbGeneral.Controls.Add(this.cboFwdGreetings);
            this.gbGeneral.Controls.Add(this.lblFwdGreetings);
            this.gbGeneral.Controls.Add(this.txtSpecial);
            this.gbGeneral.Controls.Add(this.lblSpecial);
            this.gbGeneral.Controls.Add(this.cbFwdSetting);
            this.gbGeneral.Controls.Add(this.txtTitle);
            this.gbGeneral.Controls.Add(this.lblTitle);
            this.gbGeneral.Controls.Add(this.lblLocation);
            this.gbGeneral.Controls.Add(this.cboLocation);
            this.gbGeneral.Controls.Add(this.lblState);
            this.gbGeneral.Controls.Add(this.cboState);
            this.gbGeneral.Controls.Add(this.cboContactMethods);
            this.gbGeneral.Controls.Add(this.lblDirect);
            resources.ApplyResources(this.gbGeneral, "gbGeneral");
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.TabStop = false;
            // 
            // cbFwdSetting
            // 
            this.cbFwdSetting.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFwdSetting.FormattingEnabled = true;
            this.cbFwdSetting.Items.AddRange(new object[] { resources.GetString("cbFwdSetting.Items"), resources.GetString("cbFwdSetting.Items1"), resources.GetString("cbFwdSetting.Items2"), resources.GetString("cbFwdSetting.Items3"), resources.GetString("cbFwdSetting.Items4") });
            resources.ApplyResources(this.cbFwdSetting, "cbFwdSetting");
            this.cbFwdSetting.Name = "cbFwdSetting";
            // 
            // gbSchedule
            // 
            this.gbSchedule.Controls.Add(this.cboEndGreetings);
            this.gbSchedule.Controls.Add(this.lblEndGreetings);
            this.gbSchedule.Controls.Add(this.cbEndFwd);
            this.gbSchedule.Controls.Add(this.lblEndState);
            this.gbSchedule.Controls.Add(this.cbEndState);
            this.gbSchedule.Controls.Add(this.cbEndContactMethod);
            this.gbSchedule.Controls.Add(this.lblEndPhone);
            this.gbSchedule.Controls.Add(this.chkApplyAtEnd);
            this.gbSchedule.Controls.Add(this.dtpTime);
            this.gbSchedule.Controls.Add(this.dtpStartTime);
            this.gbSchedule.Controls.Add(this.dtpDate);
            this.gbSchedule.Controls.Add(this.lblStartDate);
            this.gbSchedule.Controls.Add(this.dtpStartDate);
            this.gbSchedule.Controls.Add(this.lblReturnDate);
            resources.ApplyResources(this.gbSchedule, "gbSchedule");
            this.gbSchedule.Name = "gbSchedule";
            this.gbSchedule.TabStop = false;
            // 
            // cboEndGreetings
            // 
            this.cboEndGreetings.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboEndGreetings.FormattingEnabled = true;
            resources.ApplyResources(this.cboEndGreetings, "cboEndGreetings");
            this.cboEndGreetings.Name = "cboEndGreetings";
            // 
            // lblEndGreetings
            // 
            resources.ApplyResources(this.lblEndGreetings, "lblEndGreetings");
            this.lblEndGreetings.Name = "lblEndGreetings";
            // 
            // cbEndFwd
            // 
            this.cbEndFwd.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbEndFwd.FormattingEnabled = true;
            this.cbEndFwd.Items.AddRange(new object[] { resources.GetString("cbEndFwd.Items"), resources.GetString("cbEndFwd.Items1"), resources.GetString("cbEndFwd.Items2"), resources.GetString("cbEndFwd.Items3"), resources.GetString("cbEndFwd.Items4") });
            resources.ApplyResources(this.cbEndFwd, "cbEndFwd");
            this.cbEndFwd.Name = "cbEndFwd";
            // 
            // lblEndState
            // 
            resources.ApplyResources(this.lblEndState, "lblEndState");
            this.lblEndState.Name = "lblEndState";
            // 
            // cbEndState
            // 
            this.cbEndState.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbEndState.FormattingEnabled = true;
            this.cbEndState.ImageList = null;
            resources.ApplyResources(this.cbEndState, "cbEndState");
            this.cbEndState.Name = "cbEndState";
            // 
            // cbEndContactMethod
            // 
            this.cbEndContactMethod.FormattingEnabled = true;
            resources.ApplyResources(this.cbEndContactMethod, "cbEndContactMethod");
            this.cbEndContactMethod.Name = "cbEndContactMethod";
            // 
            // lblEndPhone
            // 
            resources.ApplyResources(this.lblEndPhone, "lblEndPhone");
            this.lblEndPhone.Name = "lblEndPhone";
            // 
            // chkApplyAtEnd
            // 
            resources.ApplyResources(this.chkApplyAtEnd, "chkApplyAtEnd");
            this.chkApplyAtEnd.Name = "chkApplyAtEnd";
            this.chkApplyAtEnd.UseVisualStyleBackColor = true;
            // 
            // cboFwdGreetings
            // 
            this.cboFwdGreetings.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboFwdGreetings.FormattingEnabled = true;
            resources.ApplyResources(this.cboFwdGreetings, "cboFwdGreetings");
            this.cboFwdGreetings.Name = "cboFwdGreetings";
            // 
            // lblFwdGreetings
            // 
            resources.ApplyResources(this.lblFwdGreetings, "lblFwdGreetings");
            this.lblFwdGreetings.Name = "lblFwdGreetings";
            // 
            // frmSetFuturePresence
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.AliceBlue;
            this.Controls.Add(this.gbSchedule);
            this.Controls.Add(this.gbGeneral);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmSetFuturePresence";
            this.pnlBottom.ResumeLayout(false);
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            this.gbSchedule.ResumeLayout(false);
            this.gbSchedule.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;

        [AccessedThroughProperty("cboContactMethods")]
        private ComboBox _cboContactMethods;
        [AccessedThroughProperty("dtpTime")]
        private DateTimePicker _dtpTime;
        [AccessedThroughProperty("dtpDate")]
        private DateTimePicker _dtpDate;
        [AccessedThroughProperty("cboLocation")]
        private ComboBox _cboLocation;
        [AccessedThroughProperty("lblDirect")]
        private Label _lblDirect;
        [AccessedThroughProperty("lblReturnDate")]
        private Label _lblReturnDate;
        [AccessedThroughProperty("lblLocation")]
        private Label _lblLocation;
        [AccessedThroughProperty("lblState")]
        private Label _lblState;
        [AccessedThroughProperty("btnCancel")]
        private Button _btnCancel;
        [AccessedThroughProperty("btnOK")]
        private Button _btnOK;
        [AccessedThroughProperty("cboState")]
        private ComboBoxEx.ComboBoxEx _cboState;
        [AccessedThroughProperty("dtpStartTime")]
        private DateTimePicker _dtpStartTime;
        [AccessedThroughProperty("dtpStartDate")]
        private DateTimePicker _dtpStartDate;
        [AccessedThroughProperty("lblStartDate")]
        private Label _lblStartDate;
        [AccessedThroughProperty("txtSpecial")]
        private TextBox _txtSpecial;
        [AccessedThroughProperty("lblSpecial")]
        private Label _lblSpecial;
        [AccessedThroughProperty("txtTitle")]
        private TextBox _txtTitle;
        [AccessedThroughProperty("lblTitle")]
        private Label _lblTitle;
        [AccessedThroughProperty("pnlBottom")]
        private Panel _pnlBottom;
        [AccessedThroughProperty("gbGeneral")]
        private GroupBox _gbGeneral;
        [AccessedThroughProperty("cbFwdSetting")]
        private ComboBox _cbFwdSetting;
        [AccessedThroughProperty("gbSchedule")]
        private GroupBox _gbSchedule;
        [AccessedThroughProperty("chkApplyAtEnd")]
        private CheckBox _chkApplyAtEnd;
        [AccessedThroughProperty("cbEndFwd")]
        private ComboBox _cbEndFwd;
        [AccessedThroughProperty("lblEndState")]
        private Label _lblEndState;
        [AccessedThroughProperty("cbEndState")]
        private ComboBoxEx.ComboBoxEx _cbEndState;
        [AccessedThroughProperty("cbEndContactMethod")]
        private ComboBox _cbEndContactMethod;
        [AccessedThroughProperty("lblEndPhone")]
        private Label _lblEndPhone;
        [AccessedThroughProperty("cboEndGreetings")]
        private ComboBox _cboEndGreetings;
        [AccessedThroughProperty("lblEndGreetings")]
        private Label _lblEndGreetings;
        [AccessedThroughProperty("cboFwdGreetings")]
        private ComboBox _cboFwdGreetings;
        [AccessedThroughProperty("lblFwdGreetings")]
        private Label _lblFwdGreetings;

        internal virtual ComboBox cboContactMethods
        {
            get
            {
                return _cboContactMethods;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                KeyPressEventHandler handler = this.cboContactMethods_KeyPress;
                if (_cboContactMethods is not null)
                {
                    _cboContactMethods.KeyPress -= handler;
                }

                _cboContactMethods = value;
                if (_cboContactMethods is not null)
                {
                    _cboContactMethods.KeyPress += handler;
                }
            }
        }

        internal virtual DateTimePicker dtpTime
        {
            get
            {
                return _dtpTime;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _dtpTime = value;
            }
        }

        internal virtual DateTimePicker dtpDate
        {
            get
            {
                return _dtpDate;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _dtpDate = value;
            }
        }

        internal virtual ComboBox cboLocation
        {
            get
            {
                return _cboLocation;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _cboLocation = value;
            }
        }

        internal virtual Label lblDirect
        {
            get
            {
                return _lblDirect;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblDirect = value;
            }
        }

        internal virtual Label lblReturnDate
        {
            get
            {
                return _lblReturnDate;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblReturnDate = value;
            }
        }

        internal virtual Label lblLocation
        {
            get
            {
                return _lblLocation;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblLocation = value;
            }
        }

        internal virtual Label lblState
        {
            get
            {
                return _lblState;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblState = value;
            }
        }

        internal virtual Button btnCancel
        {
            get
            {
                return _btnCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.btnCancel_Click;
                if (_btnCancel is not null)
                {
                    _btnCancel.Click -= handler;
                }

                _btnCancel = value;
                if (_btnCancel is not null)
                {
                    _btnCancel.Click += handler;
                }
            }
        }

        internal virtual Button btnOK
        {
            get
            {
                return _btnOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.btnOK_Click;
                if (_btnOK is not null)
                {
                    _btnOK.Click -= handler;
                }

                _btnOK = value;
                if (_btnOK is not null)
                {
                    _btnOK.Click += handler;
                }
            }
        }

        internal virtual ComboBoxEx.ComboBoxEx cboState
        {
            get
            {
                return _cboState;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.cboState_SelectedIndexChanged;
                if (_cboState is not null)
                {
                    _cboState.SelectedIndexChanged -= handler;
                }

                _cboState = value;
                if (_cboState is not null)
                {
                    _cboState.SelectedIndexChanged += handler;
                }
            }
        }

        internal virtual DateTimePicker dtpStartTime
        {
            get
            {
                return _dtpStartTime;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.dtpStartTime_ValueChanged;
                if (_dtpStartTime is not null)
                {
                    _dtpStartTime.ValueChanged -= handler;
                }

                _dtpStartTime = value;
                if (_dtpStartTime is not null)
                {
                    _dtpStartTime.ValueChanged += handler;
                }
            }
        }

        internal virtual DateTimePicker dtpStartDate
        {
            get
            {
                return _dtpStartDate;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.dtpStartDate_ValueChanged;
                if (_dtpStartDate is not null)
                {
                    _dtpStartDate.ValueChanged -= handler;
                }

                _dtpStartDate = value;
                if (_dtpStartDate is not null)
                {
                    _dtpStartDate.ValueChanged += handler;
                }
            }
        }

        internal virtual Label lblStartDate
        {
            get
            {
                return _lblStartDate;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblStartDate = value;
            }
        }

        internal virtual TextBox txtSpecial
        {
            get
            {
                return _txtSpecial;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _txtSpecial = value;
            }
        }

        internal virtual Label lblSpecial
        {
            get
            {
                return _lblSpecial;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblSpecial = value;
            }
        }

        internal virtual TextBox txtTitle
        {
            get
            {
                return _txtTitle;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _txtTitle = value;
            }
        }

        internal virtual Label lblTitle
        {
            get
            {
                return _lblTitle;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblTitle = value;
            }
        }

        internal virtual Panel pnlBottom
        {
            get
            {
                return _pnlBottom;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _pnlBottom = value;
            }
        }

        internal virtual GroupBox gbGeneral
        {
            get
            {
                return _gbGeneral;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gbGeneral = value;
            }
        }

        internal virtual ComboBox cbFwdSetting
        {
            get
            {
                return _cbFwdSetting;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.cbFwdSetting_SelectedIndexChanged;
                if (_cbFwdSetting is not null)
                {
                    _cbFwdSetting.SelectedIndexChanged -= handler;
                }

                _cbFwdSetting = value;
                if (_cbFwdSetting is not null)
                {
                    _cbFwdSetting.SelectedIndexChanged += handler;
                }
            }
        }

        internal virtual GroupBox gbSchedule
        {
            get
            {
                return _gbSchedule;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gbSchedule = value;
            }
        }

        internal virtual CheckBox chkApplyAtEnd
        {
            get
            {
                return _chkApplyAtEnd;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _chkApplyAtEnd = value;
            }
        }

        internal virtual ComboBox cbEndFwd
        {
            get
            {
                return _cbEndFwd;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.cbEndFwd_SelectedIndexChanged;
                if (_cbEndFwd is not null)
                {
                    _cbEndFwd.SelectedIndexChanged -= handler;
                }

                _cbEndFwd = value;
                if (_cbEndFwd is not null)
                {
                    _cbEndFwd.SelectedIndexChanged += handler;
                }
            }
        }

        internal virtual Label lblEndState
        {
            get
            {
                return _lblEndState;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblEndState = value;
            }
        }

        internal virtual ComboBoxEx.ComboBoxEx cbEndState
        {
            get
            {
                return _cbEndState;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.cbEndState_SelectedIndexChanged;
                if (_cbEndState is not null)
                {
                    _cbEndState.SelectedIndexChanged -= handler;
                }

                _cbEndState = value;
                if (_cbEndState is not null)
                {
                    _cbEndState.SelectedIndexChanged += handler;
                }
            }
        }

        internal virtual ComboBox cbEndContactMethod
        {
            get
            {
                return _cbEndContactMethod;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _cbEndContactMethod = value;
            }
        }

        internal virtual Label lblEndPhone
        {
            get
            {
                return _lblEndPhone;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblEndPhone = value;
            }
        }

        internal virtual ComboBox cboEndGreetings
        {
            get
            {
                return _cboEndGreetings;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _cboEndGreetings = value;
            }
        }

        internal virtual Label lblEndGreetings
        {
            get
            {
                return _lblEndGreetings;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblEndGreetings = value;
            }
        }

        internal virtual ComboBox cboFwdGreetings
        {
            get
            {
                return _cboFwdGreetings;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _cboFwdGreetings = value;
            }
        }

        internal virtual Label lblFwdGreetings
        {
            get
            {
                return _lblFwdGreetings;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblFwdGreetings = value;
            }
        }
    }
}
