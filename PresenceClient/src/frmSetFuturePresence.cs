/*
 * Edits one scheduled presence entry: the state to switch to, its forwarding mode and contact
 * number, location, title, note, start and return times, optional voicemail greetings and profile,
 * and a second state, forwarding and greeting to apply when the entry ends. The caller builds the
 * form with its owner and user, sets the properties, calls Init to fill the contact, location and
 * greeting lists and set the initialized flag, then shows it. Load fills both state combos from
 * the owner's state descriptors and adjusts which controls are available. Choosing OK runs
 * FormClosing, which checks the times against the clock, the current event and every other future
 * event. On a conflict it keeps the form open, proposes corrected times and shows a message;
 * results are read back through the properties.
 */
using Localization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PresenceClient
{
	[DesignerGenerated()]
	public class frmSetFuturePresence : Form
	{
		/// <summary>
		/// Designer container; Dispose releases it with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// False until Init finishes. The state and profile handlers do nothing while it is false,
		/// so selections made while the lists are filled do not trigger reloads.
		/// </summary>
		private bool initialized;
		/// <summary>
		/// When true, Load disables the start date and time pickers so the entry's start cannot
		/// change.
		/// </summary>
		private bool _currentAppt;
		private PresenceClient _owner;
		private PresenceCommon.PresenceContactItem _user;
		private PresenceCommon.PresenceScheduleItem _sched;
		/// <summary>
		/// UniqueID of the entry being edited. FormClosing skips the future event with this ID so
		/// an entry is never reported as overlapping itself.
		/// </summary>
		private string _apptID;
		private bool _autoSave;
		private ArrayList _presenceContactMethodHistory;
		private ArrayList _presenceContactMethods;
		/// <summary>
		/// Indexed by the integer value of a presence state; each element is an enumerable of
		/// location strings for that state.
		/// </summary>
		private ArrayList _presenceLocationHistory;
		/// <summary>
		/// Selected start state. LoadLocations and LoadContactMethods read it, and cboState updates
		/// it once initialized is set.
		/// </summary>
		private PresenceCommon.PresenceStates _presenceStatus;
		private ImageList _images;
		/// <summary>
		/// End state kept apart from the combo. PresenceEndStatus returns it while nothing is
		/// selected, and Load uses it to preselect cbEndState when there is no schedule item.
		/// </summary>
		private PresenceCommon.PresenceStates _endStatus;
		private short _endFwdMode;
		private string _endFwdDest;
		/// <summary>
		/// Enabled, non-Unknown state descriptors in the order they were added to both state
		/// combos. Each combo item's ImageIndex is its position here, which is how a selection is
		/// turned back into a state.
		/// </summary>
		private System.Collections.Generic.List<PresenceCommon.PresenceStateDescriptor> _validStates;
		private ElriNia.IVoiceMail _ivm;
		private bool _isForeign;
		private System.Collections.Generic.List<string> _greetings;
		/// <summary>
		/// Maps greeting combo position to greeting index. If greetings 0, 1, 3 and 4 are shown,
		/// the list is [0,1,3,4], position 2 means greeting 3, and IndexOf(3) gives back position
		/// 2.
		/// </summary>
		private System.Collections.Generic.List<int> _enabledGreetings;
		private string _defaultProfile;
		/// <summary>
		/// The user's profile list. Position p of cboProfile, for p of at least 1, is entry p-1
		/// here because position 0 is the "None" item.
		/// </summary>
		private ArrayList _profiles;

		/// <summary>
		/// Backing fields for controls whose properties move an event handler whenever the control
		/// is replaced.
		/// </summary>
		private ComboBox _cboContactMethods;
		private Button _btnCancel;
		private Button _btnOK;
		private ComboBoxEx.ComboBoxEx _cboState;
		private DateTimePicker _dtpStartTime;
		private DateTimePicker _dtpStartDate;
		private ComboBox _cbFwdSetting;
		private ComboBox _cbEndFwd;
		private ComboBoxEx.ComboBoxEx _cbEndState;
		private ComboBox _cboProfile;

		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// The finally block lets the base form dispose even if disposing the container throws.
			try
			{
				if (disposing && components != null)
					components.Dispose();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Builds the controls and applies text, sizes and positions from the form's resources.
		/// Both forwarding combos get five resource items whose order must match
		/// PresenceForwardMode, because the properties cast the index to that enum. Load can remove
		/// every item after the third.
		/// </summary>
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
			this.cboFwdGreetings = new ComboBox();
			this.lblFwdGreetings = new Label();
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
			this.gbProfile = new GroupBox();
			this.cboProfile = new ComboBox();
			this.lblProfile = new Label();
			this.pnlBottom.SuspendLayout();
			this.gbGeneral.SuspendLayout();
			this.gbSchedule.SuspendLayout();
			this.gbProfile.SuspendLayout();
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
			// cbFwdSetting
			//
			this.cbFwdSetting.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbFwdSetting.FormattingEnabled = true;
			this.cbFwdSetting.Items.AddRange(new object[] {
				resources.GetString("cbFwdSetting.Items"),
				resources.GetString("cbFwdSetting.Items1"),
				resources.GetString("cbFwdSetting.Items2"),
				resources.GetString("cbFwdSetting.Items3"),
				resources.GetString("cbFwdSetting.Items4")});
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
			this.cbEndFwd.Items.AddRange(new object[] {
				resources.GetString("cbEndFwd.Items"),
				resources.GetString("cbEndFwd.Items1"),
				resources.GetString("cbEndFwd.Items2"),
				resources.GetString("cbEndFwd.Items3"),
				resources.GetString("cbEndFwd.Items4")});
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
			// gbProfile
			//
			this.gbProfile.Controls.Add(this.cboProfile);
			this.gbProfile.Controls.Add(this.lblProfile);
			resources.ApplyResources(this.gbProfile, "gbProfile");
			this.gbProfile.Name = "gbProfile";
			this.gbProfile.TabStop = false;
			//
			// cboProfile
			//
			this.cboProfile.FormattingEnabled = true;
			resources.ApplyResources(this.cboProfile, "cboProfile");
			this.cboProfile.Name = "cboProfile";
			//
			// lblProfile
			//
			resources.ApplyResources(this.lblProfile, "lblProfile");
			this.lblProfile.Name = "lblProfile";
			//
			// frmSetFuturePresence
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.AliceBlue;
			this.Controls.Add(this.gbSchedule);
			this.Controls.Add(this.gbGeneral);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.gbProfile);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "frmSetFuturePresence";
			this.pnlBottom.ResumeLayout(false);
			this.gbGeneral.ResumeLayout(false);
			this.gbGeneral.PerformLayout();
			this.gbSchedule.ResumeLayout(false);
			this.gbSchedule.PerformLayout();
			this.gbProfile.ResumeLayout(false);
			this.gbProfile.PerformLayout();
			this.ResumeLayout(false);
		}

		internal virtual ComboBox cboContactMethods
		{
			get { return _cboContactMethods; }
			// Detaches KeyPress from the old control before attaching it to the new one, so a
			// control assigned here never gets the handler twice.
			set
			{
				if (_cboContactMethods != null)
					_cboContactMethods.KeyPress -= cboContactMethods_KeyPress;
				_cboContactMethods = value;
				if (_cboContactMethods != null)
					_cboContactMethods.KeyPress += cboContactMethods_KeyPress;
			}
		}

		internal virtual DateTimePicker dtpTime { get; set; }

		internal virtual DateTimePicker dtpDate { get; set; }

		internal virtual ComboBox cboLocation { get; set; }

		internal virtual Label lblDirect { get; set; }

		internal virtual Label lblReturnDate { get; set; }

		internal virtual Label lblLocation { get; set; }

		internal virtual Label lblState { get; set; }

		/// <summary>
		/// Assigning the button wires its Click handler, which sets DialogResult and closes.
		/// </summary>
		internal virtual Button btnCancel
		{
			get { return _btnCancel; }
			set
			{
				if (_btnCancel != null)
					_btnCancel.Click -= btnCancel_Click;
				_btnCancel = value;
				if (_btnCancel != null)
					_btnCancel.Click += btnCancel_Click;
			}
		}

		internal virtual Button btnOK
		{
			get { return _btnOK; }
			set
			{
				if (_btnOK != null)
					_btnOK.Click -= btnOK_Click;
				_btnOK = value;
				if (_btnOK != null)
					_btnOK.Click += btnOK_Click;
			}
		}

		/// <summary>
		/// Selection changes here drive the reload of locations, contact numbers and the forwarding
		/// greeting.
		/// </summary>
		internal virtual ComboBoxEx.ComboBoxEx cboState
		{
			get { return _cboState; }
			set
			{
				if (_cboState != null)
					_cboState.SelectedIndexChanged -= cboState_SelectedIndexChanged;
				_cboState = value;
				if (_cboState != null)
					_cboState.SelectedIndexChanged += cboState_SelectedIndexChanged;
			}
		}

		/// <summary>
		/// Changing the start time may push the return time forward through ValidateEndTime.
		/// </summary>
		internal virtual DateTimePicker dtpStartTime
		{
			get { return _dtpStartTime; }
			set
			{
				if (_dtpStartTime != null)
					_dtpStartTime.ValueChanged -= dtpStartTime_ValueChanged;
				_dtpStartTime = value;
				if (_dtpStartTime != null)
					_dtpStartTime.ValueChanged += dtpStartTime_ValueChanged;
			}
		}

		/// <summary>
		/// Changing the start date may push the return time forward through ValidateEndTime.
		/// </summary>
		internal virtual DateTimePicker dtpStartDate
		{
			get { return _dtpStartDate; }
			set
			{
				if (_dtpStartDate != null)
					_dtpStartDate.ValueChanged -= dtpStartDate_ValueChanged;
				_dtpStartDate = value;
				if (_dtpStartDate != null)
					_dtpStartDate.ValueChanged += dtpStartDate_ValueChanged;
			}
		}

		internal virtual Label lblStartDate { get; set; }

		internal virtual TextBox txtSpecial { get; set; }

		internal virtual Label lblSpecial { get; set; }

		internal virtual TextBox txtTitle { get; set; }

		internal virtual Label lblTitle { get; set; }

		internal virtual Panel pnlBottom { get; set; }

		internal virtual GroupBox gbGeneral { get; set; }

		/// <summary>
		/// Selection changes enable or disable cboContactMethods.
		/// </summary>
		internal virtual ComboBox cbFwdSetting
		{
			get { return _cbFwdSetting; }
			set
			{
				if (_cbFwdSetting != null)
					_cbFwdSetting.SelectedIndexChanged -= cbFwdSetting_SelectedIndexChanged;
				_cbFwdSetting = value;
				if (_cbFwdSetting != null)
					_cbFwdSetting.SelectedIndexChanged += cbFwdSetting_SelectedIndexChanged;
			}
		}

		internal virtual GroupBox gbSchedule { get; set; }

		internal virtual CheckBox chkApplyAtEnd { get; set; }

		/// <summary>
		/// Selection changes enable or disable cbEndContactMethod.
		/// </summary>
		internal virtual ComboBox cbEndFwd
		{
			get { return _cbEndFwd; }
			set
			{
				if (_cbEndFwd != null)
					_cbEndFwd.SelectedIndexChanged -= cbEndFwd_SelectedIndexChanged;
				_cbEndFwd = value;
				if (_cbEndFwd != null)
					_cbEndFwd.SelectedIndexChanged += cbEndFwd_SelectedIndexChanged;
			}
		}

		internal virtual Label lblEndState { get; set; }

		/// <summary>
		/// Selection changes reload the end contact list and may change the end greeting.
		/// </summary>
		internal virtual ComboBoxEx.ComboBoxEx cbEndState
		{
			get { return _cbEndState; }
			set
			{
				if (_cbEndState != null)
					_cbEndState.SelectedIndexChanged -= cbEndState_SelectedIndexChanged;
				_cbEndState = value;
				if (_cbEndState != null)
					_cbEndState.SelectedIndexChanged += cbEndState_SelectedIndexChanged;
			}
		}

		internal virtual ComboBox cbEndContactMethod { get; set; }

		internal virtual Label lblEndPhone { get; set; }

		internal virtual ComboBox cboEndGreetings { get; set; }

		internal virtual Label lblEndGreetings { get; set; }

		internal virtual ComboBox cboFwdGreetings { get; set; }

		internal virtual Label lblFwdGreetings { get; set; }

		internal virtual GroupBox gbProfile { get; set; }

		internal virtual Label lblProfile { get; set; }

		/// <summary>
		/// Selection changes copy a profile's settings into the form once initialized.
		/// </summary>
		internal virtual ComboBox cboProfile
		{
			get { return _cboProfile; }
			set
			{
				if (_cboProfile != null)
					_cboProfile.SelectedIndexChanged -= cbProfile_SelectedIndexChanged;
				_cboProfile = value;
				if (_cboProfile != null)
					_cboProfile.SelectedIndexChanged += cbProfile_SelectedIndexChanged;
			}
		}

		/// <summary>
		/// Hooks Load and FormClosing, resets every field to its empty state, then builds and
		/// localizes the controls. _enabledGreetings starts as an empty list, not null.
		/// </summary>
		public frmSetFuturePresence()
		{
			Load += new EventHandler(frmSetFuturePresence_Load);
			FormClosing += new FormClosingEventHandler(frmSetFuturePresence_FormClosing);
			initialized = false;
			_currentAppt = false;
			_owner = null;
			_user = null;
			_sched = null;
			_apptID = string.Empty;
			_autoSave = false;
			_presenceContactMethodHistory = null;
			_presenceContactMethods = null;
			_presenceLocationHistory = null;
			_presenceStatus = PresenceCommon.PresenceStates.Unknown;
			this._endStatus = PresenceCommon.PresenceStates.Unknown;
			this._ivm = null;
			this._isForeign = false;
			this._greetings = null;
			this._enabledGreetings = new System.Collections.Generic.List<int>();
			this._defaultProfile = null;
			this._profiles = null;
			InitializeComponent();
			Localization.Localizer.LocalizeForm(this);
		}

		/// <summary>
		/// Runs the default constructor first, so the controls exist before the owner and user are
		/// stored.
		/// </summary>
		public frmSetFuturePresence(PresenceClient owner, PresenceCommon.PresenceContactItem user) : this()
		{
			_owner = owner;
			_user = user;
		}

		internal bool AutoSave
		{
			get
			{
				return _autoSave;
			}

			set
			{
				_autoSave = value;
			}
		}

		internal bool IsCurrent
		{
			get
			{
				return _currentAppt;
			}

			set
			{
				_currentAppt = value;
			}
		}

		internal bool IsForeign
		{
			get
			{
				return _isForeign;
			}

			set
			{
				_isForeign = value;
			}
		}

		internal PresenceCommon.PresenceScheduleItem CurrentScheduleItem
		{
			get
			{
				return _sched;
			}

			set
			{
				_sched = value;
			}
		}

		/// <summary>
		/// With no list item selected, the typed text is used as both name and number. The setter
		/// writes only the number into the text.
		/// </summary>
		internal PresenceCommon.NameAndNumber PresenceContactMethod
		{
			get
			{
				if ((cboContactMethods.SelectedIndex == -1))
					return new PresenceCommon.NameAndNumber(cboContactMethods.Text, cboContactMethods.Text);
				else
					return ((PresenceCommon.NameAndNumber)cboContactMethods.SelectedItem);
			}

			set
			{
				cboContactMethods.Text = value.Number;
			}
		}

		internal ArrayList PresenceContactMethodHistory
		{
			get
			{
				return _presenceContactMethodHistory;
			}

			set
			{
				_presenceContactMethodHistory = value;
			}
		}

		internal ArrayList PresenceContactMethods
		{
			get
			{
				return _presenceContactMethods;
			}

			set
			{
				_presenceContactMethods = value;
			}
		}

		/// <summary>
		/// Backed directly by the checkbox, so no field holds this value.
		/// </summary>
		internal bool PresenceEndApplyStatus
		{
			get
			{
				return chkApplyAtEnd.Checked;
			}

			set
			{
				chkApplyAtEnd.Checked = value;
			}
		}

		internal PresenceCommon.NameAndNumber PresenceEndContactMethod
		{
			get
			{
				if ((cbEndContactMethod.SelectedIndex == -1))
					return new PresenceCommon.NameAndNumber(cbEndContactMethod.Text, cbEndContactMethod.Text);
				else
					return ((PresenceCommon.NameAndNumber)cbEndContactMethod.SelectedItem);
			}

			set
			{
				cbEndContactMethod.Text = value.Number;
			}
		}

		/// <summary>
		/// The combo index is cast to the enum, so item order must follow PresenceForwardMode. No
		/// selection gives DoNotForward.
		/// </summary>
		internal PresenceCommon.PresenceForwardMode PresenceEndForwardMode
		{
			get
			{
				PresenceCommon.PresenceForwardMode mode = PresenceCommon.PresenceForwardMode.DoNotForward;
				if ((cbEndFwd.SelectedIndex >= 0))
					mode = (PresenceCommon.PresenceForwardMode)cbEndFwd.SelectedIndex;
				return mode;
			}

			set
			{
				cbEndFwd.SelectedIndex = (int)value;
			}
		}

		/// <summary>
		/// The getter also stores a selected state into _endStatus. If nothing is selected, the
		/// value last set is returned.
		/// </summary>
		internal PresenceCommon.PresenceStates PresenceEndStatus
		{
			get
			{
				if ((cbEndState.SelectedIndex >= 0))
					this._endStatus = this._validStates[((ComboBoxEx.ComboBoxExItem)cbEndState.SelectedItem).ImageIndex].State;
				return this._endStatus;
			}

			set
			{
				this._endStatus = value;
			}
		}

		/// <summary>
		/// The enum value is the combo index, so the item order in cbFwdSetting must follow
		/// PresenceForwardMode. No selection gives DoNotForward.
		/// </summary>
		internal PresenceCommon.PresenceForwardMode PresenceForwardMode
		{
			get
			{
				PresenceCommon.PresenceForwardMode mode = PresenceCommon.PresenceForwardMode.DoNotForward;
				if ((cbFwdSetting.SelectedIndex >= 0))
					mode = (PresenceCommon.PresenceForwardMode)cbFwdSetting.SelectedIndex;
				return mode;
			}

			// The value must be less than the item count, which Load cuts to three when mobile
			// extension is not allowed.
			set
			{
				cbFwdSetting.SelectedIndex = (int)value;
			}
		}

		internal string PresenceLocation
		{
			get
			{
				return cboLocation.Text;
			}

			// Clearing the selection first makes the value free text even if it matches no list
			// entry.
			set
			{
				cboLocation.SelectedIndex = -1;
				cboLocation.Text = value;
			}
		}

		internal ArrayList PresenceLocationHistory
		{
			get
			{
				return _presenceLocationHistory;
			}

			// The setter reloads the list for _presenceStatus at once, so set PresenceStatus first
			// to get the matching locations.
			set
			{
				_presenceLocationHistory = value;
				LoadLocations();
			}
		}

		internal string PresenceNote
		{
			get
			{
				return txtSpecial.Text;
			}

			set
			{
				txtSpecial.Text = value;
			}
		}

		/// <summary>
		/// Date comes from dtpDate and hour and minute from dtpTime, with seconds dropped. A time
		/// picker at 14:37:52 gives 14:37:00 on the picked day. The setter ignores values at or
		/// after MAX_DATE and leaves the pickers unchanged.
		/// </summary>
		internal DateTime PresenceReturnTime
		{
			get
			{
				return new DateTime(this.dtpDate.Value.Year, this.dtpDate.Value.Month, this.dtpDate.Value.Day, this.dtpTime.Value.Hour, this.dtpTime.Value.Minute, 0);
			}

			set
			{
				if (((DateTime.Compare(value, PresenceCommon.PresenceConstants.MAX_DATE)) < 0))
				{
					dtpDate.Value = value;
					dtpTime.Value = value;
				}
			}
		}

		/// <summary>
		/// Built the same way from dtpStartDate and dtpStartTime; the setter likewise ignores
		/// MAX_DATE or later.
		/// </summary>
		internal DateTime PresenceStartTime
		{
			get
			{
				return new DateTime(this.dtpStartDate.Value.Year, this.dtpStartDate.Value.Month, this.dtpStartDate.Value.Day, this.dtpStartTime.Value.Hour, this.dtpStartTime.Value.Minute, 0);
			}

			set
			{
				if (((DateTime.Compare(value, PresenceCommon.PresenceConstants.MAX_DATE)) < 0))
				{
					dtpStartDate.Value = value;
					dtpStartTime.Value = value;
				}
			}
		}

		/// <summary>
		/// Plain field. Load preselects cboState from it when there is no schedule item.
		/// </summary>
		internal PresenceCommon.PresenceStates PresenceStatus
		{
			get
			{
				return _presenceStatus;
			}

			set
			{
				_presenceStatus = value;
			}
		}

		internal string PresenceTitle
		{
			get
			{
				return txtTitle.Text;
			}

			set
			{
				txtTitle.Text = value;
			}
		}

		internal string PresenceUniqueID
		{
			get
			{
				return _apptID;
			}

			set
			{
				_apptID = value;
			}
		}

		internal PresenceCommon.PresenceContactItem PresenceUser
		{
			get
			{
				return _user;
			}

			set
			{
				_user = value;
			}
		}

		/// <summary>
		/// UniqueID of the profile LoadProfiles preselects, compared without regard to case.
		/// </summary>
		internal string Profile
		{
			get { return _defaultProfile; }
			set { _defaultProfile = value; }
		}

		/// <summary>
		/// Returns the combo position, not the greeting index. They differ when greetings were
		/// skipped, and the value is -1 when nothing is selected.
		/// </summary>
		public int VmEndGreeting
		{
			get { return cboEndGreetings.SelectedIndex; }
		}

		public int VmForwardGreeting
		{
			get { return cboFwdGreetings.SelectedIndex; }
		}

		/// <summary>
		/// Load reads greeting names from this object when the owner supplies none.
		/// </summary>
		public ElriNia.IVoiceMail IVM
		{
			get { return _ivm; }
			set { _ivm = value; }
		}

		/// <summary>
		/// Only an OK result is checked. startTime and returnTime start as the picker values and
		/// collect proposed corrections; the pickers are changed only when the close is cancelled.
		/// </summary>
		private void frmSetFuturePresence_FormClosing(object sender, FormClosingEventArgs e)
		{
			PresenceCommon.PresenceScheduleItem conflict = null;

			//save current Est.Date/Time values
			DateTime startTime;
			startTime = PresenceStartTime;

			DateTime returnTime;
			returnTime = PresenceReturnTime;

			try
			{
				if ((DialogResult == DialogResult.OK))
				{
					// A return time in the past cancels the close and proposes one hour from now.
					if ((DateTime.Compare(PresenceReturnTime, DateTime.Now) < 0))
					{
						e.Cancel = true;
						returnTime = DateTime.Now.Add(new TimeSpan(1, 0, 0));
					}

					//additional test if endTime is less than startTime
					if ((DateTime.Compare(PresenceReturnTime, PresenceStartTime) < 0))
					{
						// A return before the start also cancels, with the same one-hour proposal.
						e.Cancel = true;
						returnTime = DateTime.Now.Add(new TimeSpan(1, 0, 0));
					}

					//check to see if there is a currently effective status
					if ((_user.CurrentDetails != null))
					{
						// An event counts as in effect when its status equals the user's status
						// and it has a real return time. A new start that is in the future but
						// before that return conflicts, and the proposal moves the start to that
						// return.
						if (((_user.CurrentDetails.Status == _user.PresenceStatus) & (DateTime.Compare(_user.CurrentDetails.ReturnTime, PresenceCommon.PresenceConstants.MAX_DATE) < 0)))
						{
							if (((DateTime.Compare(_user.CurrentDetails.ReturnTime, PresenceStartTime) > 0) & (DateTime.Compare(PresenceStartTime, DateTime.Now) > 0)))
							{
								_owner.Log("Scheduling conflict with current event");
								conflict = _user.CurrentDetails;
								e.Cancel = true;
								startTime = _user.CurrentDetails.ReturnTime;
							}
						}
					}

					// The overlap scan runs only if no earlier check has already cancelled the
					// close.
					if (!e.Cancel)
					{
						//This loop checks for overlapping dates.
						foreach (PresenceCommon.PresenceScheduleItem sched in _user.FutureEvents)
						{
							// Case-sensitive ID comparison that skips the entry being edited. The
							// tests below use picker values, not the proposals, and a later match
							// replaces conflict, so the message names the last overlapping event.
							// Against an event from 10:00 to 12:00: a new 11:00 to 13:00 moves the
							// start to 12:00, a new 9:00 to 11:00 ends at 10:00, and a new 9:00 to
							// 13:00 ends at 10:00.
							if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(sched.UniqueID, _apptID, false) != 0))
							{
								//The following statements check 
								//to see if the new/current status overlaps the status
								//contained in sched.

								//1. If start time occurs between the start and return
								//time of the sched and sched is not the current entry
								//then change start time to occur at the return
								//time of sched
								if ((DateTime.Compare(PresenceStartTime, sched.StartTime) >= 0) & (DateTime.Compare(PresenceStartTime, sched.ReturnTime) < 0))
								{
									startTime = sched.ReturnTime;
									conflict = sched;
									e.Cancel = true;
								}

								//2. If return time occurs between the start and return
								//time of the sched and sched is not the current entry
								//then set the return time to the start time of sched.
								if ((DateTime.Compare(PresenceReturnTime, sched.StartTime) > 0) & (DateTime.Compare(PresenceReturnTime, sched.ReturnTime) <= 0))
								{
									returnTime = sched.StartTime;
									conflict = sched;
									e.Cancel = true;
								}

								//3. If the start time occurs before the start time of
								//sched and the return time occurs after the end of
								//sched then set the return time to the start time of sched.
								if ((DateTime.Compare(PresenceStartTime, sched.StartTime) < 0) & (DateTime.Compare(PresenceReturnTime, sched.ReturnTime) > 0))
								{
									returnTime = sched.StartTime;
									conflict = sched;
									e.Cancel = true;
								}
							}
						}

						// Proposals can cross. A new 11:00 to 11:30 inside 10:00 to 12:00 gets
						// start 12:00 from the first test and return 10:00 from the second; this
						// raises the return to 12:00.
						if ((DateTime.Compare(returnTime, startTime) < 0))
							returnTime = startTime;
					}

					if (e.Cancel)
					{
						DialogResult mResult;

						bool changeTime = true;

						string conflictText;
						string sMsg;
						// Time-only failures have no conflicting event and get the generic
						// message.
						if ((conflict == null))
							MessageBox.Show(Constants.Strings.GetString("PresenceTimeConflict"), Constants.Strings.GetString("PresenceConflictCaption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						else
						{
							conflictText = conflict.Title;
							if (string.IsNullOrEmpty(conflictText))
								conflictText = conflict.StartTime.ToString();
							sMsg = Constants.Strings.Format(Constants.Strings.GetString("PresenceEventConflict"), conflictText);

							// An event without a ForeignID can be opened through the owner's
							// EditFutureItem. Answering Yes does that and leaves this form's times
							// unchanged; an event with a ForeignID gets an information message
							// only.
							if (string.IsNullOrEmpty(conflict.ForeignID))
							{
								mResult = MessageBox.Show(sMsg, Constants.Strings.GetString("PresenceConflictCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
								if ((mResult == DialogResult.Yes))
								{
									_owner.EditFutureItem(_user.UniqueID, conflict);
									changeTime = false;
								}
							}
							else
							{
								sMsg = Constants.Strings.Format(Constants.Strings.GetString("PresenceOutlookConflict"), conflictText);
								MessageBox.Show(sMsg, Constants.Strings.GetString("PresenceConflictCaption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
						}
						// Proposed times are written to the pickers, and the form stays open
						// because Cancel is set.
						if ((changeTime))
						{
							PresenceReturnTime = returnTime;
							PresenceStartTime = startTime;
						}
					}
				}
			}
			catch (Exception ex) {
				// Errors are logged. The close still goes ahead unless Cancel was set before the
				// error.
				ProjectData.SetProjectError(ex);
				Log("frmSetFuturePresence.FormClosing Error: " + ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void frmSetFuturePresence_Load(object sender, EventArgs e)
		{
			try
			{
				// New lists and image lists are made on each load, so items and images are not
				// added twice.
				_validStates = new System.Collections.Generic.List<PresenceCommon.PresenceStateDescriptor>();
				cboState.ImageList = new ImageList();
				cbEndState.ImageList = new ImageList();
				cboState.DropDownStyle = ComboBoxStyle.DropDownList;
				cbEndState.DropDownStyle = ComboBoxStyle.DropDownList;
				PresenceCommon.PresenceStateDescriptor[] StateDescriptors;
				StateDescriptors = _owner.GetStateDescriptors();
				int i;
				var loopTo = (StateDescriptors.Length - 1);
				for (i = 0; (i <= loopTo); i++)
				{
					// Unknown and disabled states are left out. Both state combos get the same
					// items in the same order, and each item's ImageIndex is its position in
					// _validStates.
					if (((StateDescriptors[i].State != PresenceCommon.PresenceStates.Unknown) & StateDescriptors[i].IsEnabled))
					{
						// An image is added only if the state's integer value is within the
						// owner's small image list.
						if (((int)StateDescriptors[i].State < _owner.StateImagesSmall.Images.Count))
						{
							cboState.ImageList.Images.Add(_owner.StateImagesSmall.Images[(int)StateDescriptors[i].State]);
							cbEndState.ImageList.Images.Add(_owner.StateImagesSmall.Images[(int)StateDescriptors[i].State]);
						}
						_validStates.Add(StateDescriptors[i]);
						cboState.Items.Add(new ComboBoxEx.ComboBoxExItem((_owner.PresenceStateString(StateDescriptors[i].State)), (_validStates.Count-1)));
						cbEndState.Items.Add(new ComboBoxEx.ComboBoxExItem((_owner.PresenceStateString(StateDescriptors[i].State)), (_validStates.Count-1)));

						// With no schedule item, the start and end selections come from
						// _presenceStatus and _endStatus; otherwise they come from the schedule
						// item's Status and EndStatus.
						if ((_sched == null))
						{
							if ((_presenceStatus == StateDescriptors[i].State))
								cboState.SelectedIndex = (cboState.Items.Count - 1);

							if ((this._endStatus == StateDescriptors[i].State))
								cbEndState.SelectedIndex = (cbEndState.Items.Count - 1);
						}
						else
						{
							if ((_sched.Status == StateDescriptors[i].State))
								cboState.SelectedIndex = (cboState.Items.Count - 1);

							if ((_sched.EndStatus == StateDescriptors[i].State))
								cbEndState.SelectedIndex = (cbEndState.Items.Count - 1);
						}
					}
				}

				if ((_owner != null))
				{
					// Without mobile extension, only the first three forwarding options remain in
					// both combos, so modes 3 and 4 cannot be chosen.
					if ((!_owner.AllowMobileExtension))
					{
						while (cbFwdSetting.Items.Count > 3)
						{
							cbFwdSetting.Items.RemoveAt(3);
						}

						while (cbEndFwd.Items.Count > 3)
						{
							cbEndFwd.Items.RemoveAt(3);
						}
					}
				}

				// Greetings are offered only when the entry belongs to the owner's current user.
				if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(_user.UniqueID, _owner.CurrentUser.UniqueID, false) == 0))
				{
					// Greeting names are fetched again when greetings are enabled and none are
					// loaded, or when the list is empty. If the owner has none, the voicemail
					// object's names are used when a hidden profile exists for the user.
					if (((_owner.EnableGreetings & this._greetings == null) || (this._greetings != null && this._greetings.Count == 0)))
					{
						_greetings = _owner.GreetingNames;
						_enabledGreetings = new System.Collections.Generic.List<int>();
						if ((this._greetings == null))
						{
							if (((_ivm != null) && _owner.ProManager.HiddenProfileExists(_user.UniqueID)))
								_greetings = _ivm.VmGreetingNames;
						}
					}

					if ((this._greetings != null && this._greetings.Count > 0))
					{
						this.lblEndGreetings.Visible = true;
						this.cboEndGreetings.Visible = true;
						this.lblFwdGreetings.Visible = true;
						this.cboFwdGreetings.Visible = true;
						// After the combos are cleared the count check below is always true here,
						// so both lists are rebuilt in full.
						this.cboEndGreetings.Items.Clear();
						this.cboFwdGreetings.Items.Clear();
						bool bUseOptionalGreetings;
						// Optional greetings apply for IsBelnetia or for more than four greetings.
						bUseOptionalGreetings = (_owner.IsBelnetia || (this._greetings.Count >4));
						if (this.cboFwdGreetings.Items.Count == 0)
						{
							for (i = 0; i <= (_greetings.Count - 1); i++)
							{
								if (bUseOptionalGreetings)
								{
									// Greeting 0 is always kept, and greeting i is kept when state
									// descriptor i-1 is enabled. With five greetings and
									// descriptor 1 disabled, greetings 0, 1, 3 and 4 are shown.
									if ((i == 0 || (i > 0 && StateDescriptors[i - 1].IsEnabled)))
									{
										this.cboFwdGreetings.Items.Add(this._greetings[i]);
										this.cboEndGreetings.Items.Add(this._greetings[i]);
										this._enabledGreetings.Add(i);
										Log(string.Format("frmSetFuturePresence_Load: Add greeting {0} for enabled presence state {1}", this._greetings[i], (i > 0 ? StateDescriptors[i - 1].State.ToString() : string.Empty)));
									}
									else
									{
										Log(string.Format("frmSetFuturePresence_Load: Skip greeting {0} for disabled presence state {1}", this._greetings[i], StateDescriptors[i - 1].State.ToString()));
									}
								}
								else
								{
									this.cboFwdGreetings.Items.Add(this._greetings[i]);
									this.cboEndGreetings.Items.Add(this._greetings[i]);
									this._enabledGreetings.Add(i);
								}
							}

							// The end greeting is the user's greeting for _endStatus, mapped to
							// its combo position. It falls back to the first item when the
							// greeting is unknown or was skipped.
							if ((this._endStatus != PresenceCommon.PresenceStates.Unknown))
							{
								i = _user.GetVmGreeting(this._endStatus);
								if (((i >= 0)) && this._enabledGreetings.IndexOf(i) >= 0)
								{
									this.cboEndGreetings.SelectedIndex = this._enabledGreetings.IndexOf(i);
								}
								else
									this.cboEndGreetings.SelectedIndex = 0;
							}
							else
								this.cboEndGreetings.SelectedIndex = 0;

							if ((this._presenceStatus != PresenceCommon.PresenceStates.Unknown))
							{
								i = _user.GetVmGreeting(this._presenceStatus);
								if (((i >= 0)) && this._enabledGreetings.IndexOf(i) >= 0)
								{
									this.cboFwdGreetings.SelectedIndex = this._enabledGreetings.IndexOf(i);
								}
								else
									this.cboFwdGreetings.SelectedIndex = 0;
							}
							else
								this.cboFwdGreetings.SelectedIndex = 0;
						}
						// Makes room for the greeting row by moving the note down by the gap
						// between the note label and lblDirect. With lblDirect at 40 and
						// lblSpecial at 70, dif is 30: the note moves down 30, the greeting row
						// goes to 70, and the group ends 15 below the note box.
						int dif = this.lblSpecial.Top - this.lblDirect.Top;
						TextBox txt = this.txtSpecial;
						txt.Top = txt.Top + dif;
						Label lbl = this.lblSpecial;
						lbl.Top = lbl.Top + dif;
						this.lblFwdGreetings.Top = this.lblDirect.Top + dif;
						this.cboFwdGreetings.Top = this.lblFwdGreetings.Top;
						this.gbGeneral.Height = (int)Math.Round(this.txtSpecial.Bottom + dif / 2.0d);
					}
				}

				// Both forwarding combos default to the first option when nothing was chosen.
				if ((cbEndFwd.Items.Count > 0 & (cbEndFwd.SelectedIndex < 0)))
					cbEndFwd.SelectedIndex = 0;
				if ((cbFwdSetting.Items.Count > 0 & (cbFwdSetting.SelectedIndex < 0)))
					cbFwdSetting.SelectedIndex = 0;

				if ((_currentAppt))
				{
					dtpStartDate.Enabled = false;
					dtpStartTime.Enabled = false;
				}

				txtTitle.Focus();

				// Entries marked foreign cannot change any date or time. The profile group shows
				// when there is no schedule item or the schedule item has no ForeignID.
				if ((_isForeign))
				{
					dtpStartDate.Enabled = false;
					dtpStartTime.Enabled = false;
					dtpDate.Enabled = false;
					dtpTime.Enabled = false;

					if ((_sched == null))
						gbProfile.Visible = true;
					else
						gbProfile.Visible = (string.IsNullOrEmpty(_sched.ForeignID));
				}
				else
				{
					gbProfile.Visible = false;
				}

				// The form shrinks by the hidden group's height so no blank area remains.
				if (!gbProfile.Visible)
					this.Height = this.Height - gbProfile.Height;

                // Falls back to the first state when no state matched the preselection.
                if ((cboState.SelectedIndex == -1 & cboState.Items.Count > 0))
                    cboState.SelectedIndex = 0;
                if ((cbEndState.SelectedIndex == -1 & cbEndState.Items.Count > 0))
                    cbEndState.SelectedIndex = 0;
			}
			catch (Exception ex) {
				// Errors are logged and the form opens with whatever was filled so far.
				ProjectData.SetProjectError(ex);
				Log("frmSetFuturePresence_Load: " + ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Must run after the histories, statuses and schedule item are set. It sets initialized
		/// only if nothing throws, so the state and profile handlers stay inactive after a failure.
		/// </summary>
		internal void Init()
		{
			try
			{
				bool useOptionalGreetings = false;
				int i;
				if (this._enabledGreetings == null)
					this._enabledGreetings = new System.Collections.Generic.List<int>();

				// Both lists are built from _presenceStatus and the history properties; null
				// histories make this fail and be logged.
				LoadLocations();
				LoadContactMethods();

				if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(_user.UniqueID, _owner.CurrentUser.UniqueID, false) == 0))
				{
					_greetings = _owner.GreetingNames;
					if ((_greetings != null && _greetings.Count > 0))
					{
						PresenceCommon.PresenceStateDescriptor[] StateDescriptors;

						StateDescriptors = _owner.GetStateDescriptors();

						// Lists are built only if they are still empty, so a second call keeps the
						// items and only redoes the selections below.
						if ((cboFwdGreetings.Items.Count == 0))
						{
							this._enabledGreetings = new System.Collections.Generic.List<int>();

							// Unlike Load, skipped greetings depend only on there being more than
							// four.
							useOptionalGreetings = (_greetings.Count > 4);
							for (i = 0; i <= (_greetings.Count - 1); i++)
							{
								if (useOptionalGreetings)
								{
									if (i == 0 || (i > 0 && StateDescriptors[i - 1].IsEnabled))
									{
										this.cboFwdGreetings.Items.Add(this._greetings[i]);
										this.cboEndGreetings.Items.Add(this._greetings[i]);
										this._enabledGreetings.Add(i);
										Log(string.Format("frmSetPresence.Init: Add greeting {0} for enabled presence state {1}", this._greetings[i], (i > 0 ? StateDescriptors[i - 1].State.ToString() : string.Empty)));
									}
									else
									{
										Log(string.Format("frmSetPresence.Init: Skip greeting {0} for disabled presence state {1}", this._greetings[i], StateDescriptors[i - 1].State.ToString()));
									}
								}
								else
								{
									this.cboFwdGreetings.Items.Add(this._greetings[i]);
									this.cboEndGreetings.Items.Add(this._greetings[i]);
									this._enabledGreetings.Add(i);
								}
							}
							// The schedule item's EndGreeting wins over the user's greeting.
							// Either value is mapped to its combo position, and an index that is
							// missing gives the first item.
							if ((_endStatus != PresenceCommon.PresenceStates.Unknown))
							{
								i = _user.GetVmGreeting(_presenceStatus);
								if (_sched != null && _sched.EndGreeting >= 0)
								{
									i = this._enabledGreetings.IndexOf(_sched.EndGreeting);
								}
								else if (i >= 0)
								{
									i = this._enabledGreetings.IndexOf(i);
								}

								if (i < 0)
									i = 0;

								cboEndGreetings.SelectedIndex = i;
							}
							else
								this.cboEndGreetings.SelectedIndex = 0;
						}

						// A schedule item's own greetings override everything else. Otherwise the
						// user's current greeting is used for both combos, and failing that the
						// first greeting.
						if (_sched != null && _sched.Greeting >= 0)
						{
							i = this._enabledGreetings.IndexOf(_sched.Greeting);
							if (i < 0)
								i = 0;
							cboFwdGreetings.SelectedIndex = i;

							i = this._enabledGreetings.IndexOf(_sched.EndGreeting);
							if (i < 0)
								i = 0;
							cboEndGreetings.SelectedIndex = i;
						}
						else if ((_user.CurrentVmGreeting >= 0))
						{
							i = this._enabledGreetings.IndexOf(_user.CurrentVmGreeting);
							if (i < 0)
								i = 0;

							cboFwdGreetings.SelectedIndex = i;
							cboEndGreetings.SelectedIndex = i;
						}
						else
						{
							if ((_greetings.Count > 0))
							{
								cboFwdGreetings.SelectedIndex = 0;
								cboEndGreetings.SelectedIndex = 0;
							}
						}
					}
					else
					{
						// Without greeting names, both combos are left with no selection.
						cboFwdGreetings.SelectedIndex = -1;
						cboEndGreetings.SelectedIndex = -1;
					}

					// Profiles are offered only for foreign entries whose schedule item has no
					// ForeignID.
					if ((IsForeign && _sched != null))
					{
						if ((string.IsNullOrEmpty(_sched.ForeignID)))
							LoadProfiles();
					}
				}

				initialized = true;
			}
			catch (Exception ex) {
				ProjectData.SetProjectError(ex);
				Log("Init: " + ex.Message);
				Log(ex.StackTrace);
                ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Builds the start-side list from the current start state into the start combos.
		/// </summary>
		private void LoadContactMethods()
		{
			LoadContactMethods(_presenceStatus, cboContactMethods, cbFwdSetting, false);
		}

		/// <summary>
		/// Candidates are added in order: the forwarding setting's number, then the history, then
		/// the user's contact methods. Empty numbers, "-1" and entries already in the list are
		/// skipped, and each check uses the element's Equals.
		/// </summary>
		private void LoadContactMethods(PresenceCommon.PresenceStates state, ComboBox cboContacts, ComboBox cbFwd, bool isEnd)
		{
			try
			{
				// The text is saved before the list is cleared and written back afterwards, so
				// both a typed number and a selected entry survive as text.
				string typedText;
				typedText = cboContacts.Text;
				if ((cboContacts.SelectedIndex >= 0))
					cboContacts.Text = string.Empty;

				cboContacts.Items.Clear();
				System.Collections.ArrayList alTemp;
				alTemp = new System.Collections.ArrayList();

				PresenceCommon.PresenceForwardSetting forwarding;
				forwarding = _user.GetLastForwardSetting(state);

				// A schedule item's own start or end forwarding replaces the user's last setting
				// for the state.
				if ((_sched != null))
				{
					if ((isEnd))
						forwarding = new PresenceCommon.PresenceForwardSetting(_sched.EndForwardMode, _sched.EndContactMethod);
					else
						forwarding = new PresenceCommon.PresenceForwardSetting(_sched.ForwardMode, _sched.ContactMethod);
				}

				if ((forwarding != null))
				{
					if ((!string.IsNullOrEmpty(forwarding.ContactMethod.Number) & (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(forwarding.ContactMethod.Number, "-1", false) != 0)))
						alTemp.Add(forwarding.ContactMethod);

					// Setting the forwarding combo here raises its change event, which enables or
					// disables the contact combo. A mode past the remaining items falls back to
					// the first option.
					if ((cbFwd.Items.Count > (int)forwarding.ForwardMode))
						cbFwd.SelectedIndex = (int)forwarding.ForwardMode;
					else
						cbFwd.SelectedIndex = 0;
				}

				PresenceCommon.NameAndNumber naTemp;
				System.Collections.IEnumerator itor = null;
				try {
					for (itor = this._presenceContactMethodHistory.GetEnumerator(); itor.MoveNext();) {
						naTemp = (PresenceCommon.NameAndNumber)itor.Current;
						if ((naTemp != null))
						{
							if (((Strings.Len(naTemp.Number) > 0) & (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(naTemp.Number, "-1", false) != 0)))
							{
								if ((!alTemp.Contains(naTemp)))
									alTemp.Add(naTemp);
							}
						}
					}
				}
				finally {
					if (itor is IDisposable)
						((IDisposable)itor).Dispose();
				}

				PresenceCommon.NameAndNumber ciTemp;
				try {
					for (itor = _presenceContactMethods.GetEnumerator(); itor.MoveNext();) {
						ciTemp = (PresenceCommon.NameAndNumber)itor.Current;
						if ((ciTemp != null))
						{
							if ((Strings.Len(ciTemp.Number) > 0 & Microsoft.VisualBasic.CompilerServices.Operators.CompareString(ciTemp.Number, "-1", false) != 0))
							{
								if ((!alTemp.Contains(ciTemp)))
									alTemp.Add(ciTemp);
							}
						}
					}
				}
				finally {
					if (itor is IDisposable)
						((IDisposable)itor).Dispose();
				}

				try {
					for (itor = alTemp.GetEnumerator(); itor.MoveNext();) {
						object objTemp;
						objTemp = RuntimeHelpers.GetObjectValue(itor.Current);
						cboContacts.Items.Add(RuntimeHelpers.GetObjectValue(objTemp));
					}
				}
				finally {
					if (itor is IDisposable)
						((IDisposable)itor).Dispose();
				}

				cboContacts.Text = typedText;
				// With no text, the first entry is preselected only for forwarding indexes 1 and
				// 3; otherwise the box is left empty.
				if ((Strings.Len(cboContacts.Text) == 0))
				{
					if ((cboContacts.Items.Count > 0))
					{
						if (((cbFwd.SelectedIndex == 1) | (cbFwd.SelectedIndex == 3)))
							cboContacts.SelectedIndex = 0;
						else
						{
							cboContacts.SelectedIndex = -1;
							cboContacts.Text = string.Empty;
						}
					}
				}
			}
			catch (Exception ex) {
				ProjectData.SetProjectError(ex);
				Log("LoadContactMethods Error: " + ex.Message);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Locations come from the history list indexed by the status value, and Unknown lists
		/// none. Only free-typed text survives the reload; a selected entry is replaced by the
		/// first item.
		/// </summary>
		private void LoadLocations()
		{
			try
			{
				string sCurrentLocation;
				sCurrentLocation = string.Empty;
				if (this.cboLocation.SelectedIndex < 0)
					sCurrentLocation = this.cboLocation.Text;

				this.cboLocation.Items.Clear();
				if ((_presenceStatus != PresenceCommon.PresenceStates.Unknown))
				{
					// The state's integer value indexes the history, so the history needs an entry
					// for each state value in use.
					foreach (object entry in ((IEnumerable)_presenceLocationHistory[((int)_presenceStatus)]))
					{
						string location;
						location = Conversions.ToString(entry);
						if ((!string.IsNullOrEmpty(location)))
							cboLocation.Items.Add(location);
					}
				}

				if ((!string.IsNullOrEmpty(sCurrentLocation)))
				{
					cboLocation.Text = sCurrentLocation;
				}
				else
				{
					if ((cboLocation.Items.Count > 0))
						cboLocation.SelectedIndex = 0;
				}
			}
			catch (Exception ex) {
				ProjectData.SetProjectError(ex);
				Log("LoadLocations Error: " + ex.Message);
				Log(ex.StackTrace);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Item 0 is "None", followed by the user's profile names. The profile whose UniqueID
		/// matches Profile, ignoring case, is selected, and the combo is disabled when only "None"
		/// is present.
		/// </summary>
		private void LoadProfiles()
		{
			this.cboProfile.Items.Clear();
			this.cboProfile.Items.Add(Constants.Strings.GetString("None"));

			if (this._user != null)
			{
				if ((_user.Profiles != null))
				{
					this._profiles = _user.Profiles;
					foreach (PresenceCommon.PresenceProfile profile in _user.Profiles) {
						this.cboProfile.Items.Add(profile.Name);
						if (!(string.IsNullOrEmpty(_defaultProfile)) && (string.Compare(_defaultProfile, profile.UniqueID, true) == 0))
							this.cboProfile.SelectedIndex = (cboProfile.Items.Count - 1);
					}
				}
			}

			if (this.cboProfile.SelectedIndex < 0)
				this.cboProfile.SelectedIndex = 0;

			if ((this.cboProfile.Items.Count > 1))
				this.cboProfile.Enabled = true;
			else
				this.cboProfile.Enabled = false;
		}

		/// <summary>
		/// Sends the message to the owner's log when there is one. A failure while logging is shown
		/// in a message box instead of being thrown.
		/// </summary>
		private void Log(string s)
		{
			try
			{
				if ((_owner != null))
					_owner.Log(s);
			}
			catch (Exception ex) {
				ProjectData.SetProjectError(ex);
				Interaction.MsgBox("frmSetFuturePresence.Log: " + ex.Message, MsgBoxStyle.OkOnly, null);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Only digits, control keys, space and the characters # ( ) * + , - . reach the combo; any
		/// other key is marked handled and dropped.
		/// </summary>
		private void cboContactMethods_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				if (!(char.IsDigit(e.KeyChar) | char.IsControl(e.KeyChar)))
				{
					switch (Strings.Asc(e.KeyChar))
					{
						case 32:
						case 35:
						case 40:
						case 41:
						case 42:
						case 43:
						case 44:
						case 45:
						case 46:
							break;
						default:
							e.Handled = true;
							break;
					}
				}
			}
			catch (Exception ex) {
				ProjectData.SetProjectError(ex);
				Interaction.MsgBox("cboContactMethods_KeyPress: " + ex.Message, MsgBoxStyle.OkOnly, null);
				ProjectData.ClearProjectError();
			}
		}

		private void cboState_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
            {
                if (this.initialized)
                {
                    int i;
                    if ((cboState.SelectedIndex >= 0))
                    {
                        // The item's ImageIndex is its position in _validStates, which gives the
                        // chosen state.
                        _presenceStatus = _validStates[((ComboBoxEx.ComboBoxExItem)cboState.SelectedItem).ImageIndex].State;
                        // Only without a schedule item does the forwarding greeting follow the
                        // state's greeting, falling back to the first item.
                        if ((_sched == null))
                        {
                            if ((this.cboFwdGreetings.Items.Count > 0))
                            {
                                i = _user.GetVmGreeting(_presenceStatus);
                                if ((i >= 0) && this._enabledGreetings.IndexOf(i) >= 0)
                                    cboFwdGreetings.SelectedIndex = this._enabledGreetings.IndexOf(i);
                                else
                                    cboFwdGreetings.SelectedIndex = 0;
                            }
                        }
                    }

                    // Location and contact lists depend on the state, so both are rebuilt after
                    // each change.
                    LoadLocations();
                    LoadContactMethods();
                }
			}
			catch (Exception ex) {
				ProjectData.SetProjectError(ex);
				Interaction.MsgBox("cboState_SelectedIndexChanged: " + ex.Message, MsgBoxStyle.OkOnly, null);
				ProjectData.ClearProjectError();
			}
		}

		private void cbEndFwd_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A number is needed only for ForwardBothRinging and ForwardImmediate, so the combo is
			// enabled only for those.
			cbEndContactMethod.Enabled = (this.PresenceEndForwardMode == PresenceCommon.PresenceForwardMode.ForwardBothRinging | this.PresenceEndForwardMode == PresenceCommon.PresenceForwardMode.ForwardImmediate);
		}

		private void cbFwdSetting_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Same rule for the start-side forwarding and contact combo.
			cboContactMethods.Enabled = (this.PresenceForwardMode == PresenceCommon.PresenceForwardMode.ForwardBothRinging | this.PresenceForwardMode == PresenceCommon.PresenceForwardMode.ForwardImmediate);
		}

		private void dtpStartDate_ValueChanged(object sender, EventArgs e)
		{
			ValidateEndTime();
		}

		private void dtpStartTime_ValueChanged(object sender, EventArgs e)
		{
			ValidateEndTime();
		}

		/// <summary>
		/// Pulls the return time up to the start. Moving the start to 15:00 while the return is
		/// 14:00 sets the return to 15:00.
		/// </summary>
		private void ValidateEndTime()
		{
			if (DateTime.Compare(PresenceReturnTime, PresenceStartTime) < 0)
				PresenceReturnTime = PresenceStartTime;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Setting OK and closing runs FormClosing, which can cancel the close and keep the
			// form open.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// With no selection, Unknown is passed and the user's last forwarding for that state fills
		/// the end list. Without a schedule item, the end greeting follows the chosen state.
		/// </summary>
		private void cbEndState_SelectedIndexChanged(object sender, EventArgs e)
		{
			PresenceCommon.PresenceStates pStateTemp;
			pStateTemp = PresenceCommon.PresenceStates.Unknown;
			if (this.cbEndState.SelectedIndex >= 0)
			{
				pStateTemp = _validStates[((ComboBoxEx.ComboBoxExItem)this.cbEndState.SelectedItem).ImageIndex].State;
				if (this.cboEndGreetings.Items.Count > 0 && this._sched == null)
				{
					int i;
					i = this._user.GetVmGreeting(pStateTemp);
					if (i >= 0 && this._enabledGreetings.IndexOf(i) >= 0)
						this.cboEndGreetings.SelectedIndex = this._enabledGreetings.IndexOf(i);
					else
						this.cboEndGreetings.SelectedIndex = 0;
				}
			}

			LoadContactMethods(pStateTemp, cbEndContactMethod, cbEndFwd, true);
		}

		private void cbProfile_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.initialized)
				{
					if (this.cboProfile.SelectedIndex > 0 && this._profiles != null)
					{
						int i;
						// Shifted by one because position 0 is "None".
						i = this.cboProfile.SelectedIndex - 1;
						if (i < this._profiles.Count)
						{
							//set presence status
							PresenceCommon.PresenceProfile profile;
							profile = (PresenceCommon.PresenceProfile)this._profiles[i];
							int loopTo = (this._validStates.Count - 1);
							// The state combo's items are in _validStates order, so the matching
							// position is also the combo index. Setting it runs cboState's reload
							// before the forwarding and text below overwrite the fields.
							for (i = 0; i <= loopTo; i++)
							{
								if ((this._validStates[i].State == profile.State))
								{
									this.cboState.SelectedIndex = i;
									break;
								}
							}

							// A profile without forwarding leaves the forwarding combo and number
							// as the state reload left them.
							if (profile.Forwarding != null)
							{
								//set forwarding setting
								if ((int)profile.Forwarding.ForwardMode < cbFwdSetting.Items.Count)
									cbFwdSetting.SelectedIndex = (int)profile.Forwarding.ForwardMode;

								//set phone numbers
								if (profile.Forwarding.ContactMethod == null)
									cboContactMethods.Text = string.Empty;
								else if (Strings.Len(profile.Forwarding.ContactMethod.Number) == 0)
									cboContactMethods.Text = string.Empty;
								else
									cboContactMethods.Text = profile.Forwarding.ContactMethod.ToString();
							}

							// Empty profile fields leave the current location, title and note
							// unchanged.
							if ((!(string.IsNullOrEmpty(profile.Location))))
								cboLocation.Text = profile.Location;

							if ((!(string.IsNullOrEmpty(profile.Subject))))
								txtTitle.Text = profile.Subject;

							if ((!(string.IsNullOrEmpty(profile.Remarks))))
								txtSpecial.Text = profile.Remarks;
						}
					}
				}
			}
			catch (Exception ex) {
				ProjectData.SetProjectError(ex);
				Log("frmSetFuturePresence.cboProfile_SelectedIndexChanged Error: " + ex.Message);
				ProjectData.ClearProjectError();
			}
		}
	}
}
