/*
 * Dialog for setting a contact's presence: state, title, location, note, return time, forward
 * mode, contact method and, when available, a voicemail greeting. The constructor wires the Load
 * and FormClosing handlers. Load resets the fields, builds the state list and greeting layout
 * once, shows a wait cursor and starts tmrInit. The timer's first tick stops it and calls
 * InitValues, which loads the user named by _userID from the owner and calls RefreshValues to fill
 * the combos for the chosen state. Later state changes rerun RefreshValues, and the internal
 * properties expose the entered values.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using ElriNia;
using PresenceCommon;

namespace PresenceClient
{

	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class frmSetPresence : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.Panel Panel1;
		internal System.Windows.Forms.ComboBox cboContactMethods;
		internal System.Windows.Forms.DateTimePicker dtpTime;
		internal System.Windows.Forms.DateTimePicker dtpDate;
		internal System.Windows.Forms.ComboBox cboLocation;
		internal System.Windows.Forms.Label lblDirect;
		internal System.Windows.Forms.Label lblReturnDate;
		internal System.Windows.Forms.Label lblLocation;
		internal System.Windows.Forms.Label lblState;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.Button btnOK;
		internal ComboBoxEx.ComboBoxEx cboState;
		internal System.Windows.Forms.TextBox txtSpecial;
		internal System.Windows.Forms.Label lblSpecial;
		internal System.Windows.Forms.Timer tmrInit;
		internal System.Windows.Forms.TextBox txtTitle;
		internal System.Windows.Forms.Label lblTitle;
		internal System.Windows.Forms.ComboBox cbFwdSetting;
		internal System.Windows.Forms.ComboBox cboGreetings;
		internal System.Windows.Forms.Label lblGreetings;

		/// <summary>
		/// Cursor saved before switching to the wait cursor; InitValues and
		/// cboState_SelectedIndexChanged restore it.
		/// </summary>
		private System.Windows.Forms.Cursor _cursor;
		/// <summary>
		/// False until InitValues finishes and reset on closing, so selections made while loading
		/// do not trigger RefreshValues before _user is set.
		/// </summary>
		private bool Initialized;
		/// <summary>
		/// Set after the first Load and never cleared, so the one-time setup (greeting layout
		/// shift, state list, forward option trimming) runs only once per form instance.
		/// </summary>
		private bool Loaded;
		private PresenceClient _owner;
		private System.Collections.ArrayList _presenceContactMethodHistory;
		private System.Collections.ArrayList _presenceContactMethods;
		private System.Collections.ArrayList _presenceLocationHistory;
		private System.Collections.ArrayList _presenceNoteHistory;
		private System.Collections.ArrayList _presenceReturnTimeHistory;
		private PresenceStates _presenceStatus;
		private PresenceContactItem _user;
		private string _userID;
		/// <summary>
		/// Enabled, non-Unknown state descriptors in combo order; each combo item's ImageIndex is
		/// its position here and maps a selection back to a state.
		/// </summary>
		private System.Collections.Generic.List<PresenceCommon.PresenceStateDescriptor> _validStates;

		/// <summary>
		/// Voicemail source whose greeting names are offered when editing another user who has a
		/// hidden profile.
		/// </summary>
		public IVoiceMail IVM { get; set; }

		public frmSetPresence()
		{
			FormClosing += new System.Windows.Forms.FormClosingEventHandler(frmSetPresence_FormClosing);
			Load += new System.EventHandler(frmSetPresence_Load);
			_cursor = System.Windows.Forms.Cursors.Default;
			Initialized = false;
			Loaded = false;
			_owner = null;
			_presenceContactMethodHistory = null;
			_presenceContactMethods = null;
			_presenceLocationHistory = null;
			_presenceNoteHistory = null;
			_presenceReturnTimeHistory = null;
			_presenceStatus = PresenceStates.Unknown;
			_user = null;
			_userID = string.Empty;
			IVM = null;

			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Load reads _owner.CurrentUser without a null check, so the owner must be supplied before
		/// the form is shown.
		/// </summary>
		public frmSetPresence(PresenceClient owner) : this()
		{
			_owner = owner;
		}

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSetPresence));
			Panel1 = new System.Windows.Forms.Panel();
			cboGreetings = new System.Windows.Forms.ComboBox();
			lblGreetings = new System.Windows.Forms.Label();
			cbFwdSetting = new System.Windows.Forms.ComboBox();
			cbFwdSetting.SelectedIndexChanged += new System.EventHandler(cbFwdSetting_SelectedIndexChanged);
			txtTitle = new System.Windows.Forms.TextBox();
			lblTitle = new System.Windows.Forms.Label();
			txtSpecial = new System.Windows.Forms.TextBox();
			lblSpecial = new System.Windows.Forms.Label();
			cboState = new ComboBoxEx.ComboBoxEx();
			cboState.SelectedIndexChanged += new System.EventHandler(cboState_SelectedIndexChanged);
			lblState = new System.Windows.Forms.Label();
			cboContactMethods = new System.Windows.Forms.ComboBox();
			cboContactMethods.KeyPress += new System.Windows.Forms.KeyPressEventHandler(cboContactMethods_KeyPress);
			dtpTime = new System.Windows.Forms.DateTimePicker();
			dtpDate = new System.Windows.Forms.DateTimePicker();
			cboLocation = new System.Windows.Forms.ComboBox();
			lblDirect = new System.Windows.Forms.Label();
			lblReturnDate = new System.Windows.Forms.Label();
			lblLocation = new System.Windows.Forms.Label();
			btnCancel = new System.Windows.Forms.Button();
			btnOK = new System.Windows.Forms.Button();
			tmrInit = new System.Windows.Forms.Timer(components);
			tmrInit.Tick += new System.EventHandler(tmrInit_Tick);
			Panel1.SuspendLayout();
			SuspendLayout();
			//
			//Panel1
			//
			Panel1.BackColor = System.Drawing.Color.AliceBlue;
			Panel1.Controls.Add(cboGreetings);
			Panel1.Controls.Add(lblGreetings);
			Panel1.Controls.Add(cbFwdSetting);
			Panel1.Controls.Add(txtTitle);
			Panel1.Controls.Add(lblTitle);
			Panel1.Controls.Add(txtSpecial);
			Panel1.Controls.Add(lblSpecial);
			Panel1.Controls.Add(cboState);
			Panel1.Controls.Add(lblState);
			Panel1.Controls.Add(cboContactMethods);
			Panel1.Controls.Add(dtpTime);
			Panel1.Controls.Add(dtpDate);
			Panel1.Controls.Add(cboLocation);
			Panel1.Controls.Add(lblDirect);
			Panel1.Controls.Add(lblReturnDate);
			Panel1.Controls.Add(lblLocation);
			resources.ApplyResources(Panel1, "Panel1");
			Panel1.Name = "Panel1";
			//
			//cboGreetings
			//
			cboGreetings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboGreetings.FormattingEnabled = true;
			resources.ApplyResources(cboGreetings, "cboGreetings");
			cboGreetings.Name = "cboGreetings";
			//
			//lblGreetings
			//
			resources.ApplyResources(lblGreetings, "lblGreetings");
			lblGreetings.Name = "lblGreetings";
			//
			//cbFwdSetting
			//
			cbFwdSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbFwdSetting.FormattingEnabled = true;
			cbFwdSetting.Items.AddRange(new object[] {
				resources.GetString("cbFwdSetting.Items"),
				resources.GetString("cbFwdSetting.Items1"),
				resources.GetString("cbFwdSetting.Items2"),
				resources.GetString("cbFwdSetting.Items3"),
				resources.GetString("cbFwdSetting.Items4")
			});
			resources.ApplyResources(cbFwdSetting, "cbFwdSetting");
			cbFwdSetting.Name = "cbFwdSetting";
			//
			//txtTitle
			//
			resources.ApplyResources(txtTitle, "txtTitle");
			txtTitle.Name = "txtTitle";
			//
			//lblTitle
			//
			resources.ApplyResources(lblTitle, "lblTitle");
			lblTitle.Name = "lblTitle";
			//
			//txtSpecial
			//
			resources.ApplyResources(txtSpecial, "txtSpecial");
			txtSpecial.Name = "txtSpecial";
			//
			//lblSpecial
			//
			resources.ApplyResources(lblSpecial, "lblSpecial");
			lblSpecial.Name = "lblSpecial";
			//
			//cboState
			//
			cboState.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			cboState.FormattingEnabled = true;
			cboState.ImageList = null;
			resources.ApplyResources(cboState, "cboState");
			cboState.Name = "cboState";
			//
			//lblState
			//
			resources.ApplyResources(lblState, "lblState");
			lblState.Name = "lblState";
			//
			//cboContactMethods
			//
			cboContactMethods.FormattingEnabled = true;
			resources.ApplyResources(cboContactMethods, "cboContactMethods");
			cboContactMethods.Name = "cboContactMethods";
			//
			//dtpTime
			//
			resources.ApplyResources(dtpTime, "dtpTime");
			dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			dtpTime.Name = "dtpTime";
			dtpTime.ShowUpDown = true;
			//
			//dtpDate
			//
			resources.ApplyResources(dtpDate, "dtpDate");
			dtpDate.Name = "dtpDate";
			//
			//cboLocation
			//
			cboLocation.FormattingEnabled = true;
			resources.ApplyResources(cboLocation, "cboLocation");
			cboLocation.Name = "cboLocation";
			//
			//lblDirect
			//
			resources.ApplyResources(lblDirect, "lblDirect");
			lblDirect.Name = "lblDirect";
			//
			//lblReturnDate
			//
			resources.ApplyResources(lblReturnDate, "lblReturnDate");
			lblReturnDate.Name = "lblReturnDate";
			//
			//lblLocation
			//
			resources.ApplyResources(lblLocation, "lblLocation");
			lblLocation.Name = "lblLocation";
			//
			//btnCancel
			//
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(btnCancel, "btnCancel");
			btnCancel.Name = "btnCancel";
			btnCancel.UseVisualStyleBackColor = true;
			//
			//btnOK
			//
			btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(btnOK, "btnOK");
			btnOK.Name = "btnOK";
			btnOK.UseVisualStyleBackColor = true;
			//
			//frmSetPresence
			//
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.AliceBlue;
			Controls.Add(btnCancel);
			Controls.Add(btnOK);
			Controls.Add(Panel1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			MaximizeBox = false;
			Name = "frmSetPresence";
			Panel1.ResumeLayout(false);
			Panel1.PerformLayout();
			ResumeLayout(false);
		}

		/// <summary>
		/// With no list item selected, the typed text is used as both name and number; otherwise
		/// the selected item, which RefreshValues fills only with NameAndNumber objects.
		/// </summary>
		internal NameAndNumber PresenceContactMethod
		{
			get
			{
				if (cboContactMethods.SelectedIndex == -1)
				{
					return new NameAndNumber(cboContactMethods.Text, cboContactMethods.Text);
				}
				return (NameAndNumber)cboContactMethods.SelectedItem;
			}
		}

		internal System.Collections.ArrayList PresenceContactMethodHistory
		{
			get { return _presenceContactMethodHistory; }
			set { _presenceContactMethodHistory = value; }
		}

		internal System.Collections.ArrayList PresenceContactMethods
		{
			get { return _presenceContactMethods; }
			set { _presenceContactMethods = value; }
		}

		/// <summary>
		/// The combo position is cast straight to the enum, so option order must match the enum
		/// order; with nothing selected the result is Never.
		/// </summary>
		internal PresenceForwardMode PresenceForwardMode
		{
			get
			{
				PresenceForwardMode forwardMode = PresenceForwardMode.Never;
				if (cbFwdSetting.SelectedIndex >= 0)
				{
					forwardMode = (PresenceForwardMode)cbFwdSetting.SelectedIndex;
				}
				return forwardMode;
			}
		}

		internal string PresenceLocation
		{
			get { return cboLocation.Text; }
		}

		internal System.Collections.ArrayList PresenceLocationHistory
		{
			get { return _presenceLocationHistory; }
			set { _presenceLocationHistory = value; }
		}

		internal string PresenceNote
		{
			get { return txtSpecial.Text; }
		}

		internal System.Collections.ArrayList PresenceNoteHistory
		{
			get { return _presenceNoteHistory; }
			set { _presenceNoteHistory = value; }
		}

		/// <summary>
		/// Takes the date from dtpDate and the hour and minute from dtpTime, with seconds zeroed.
		/// For example, day D with time 14:37 gives 14:37:00 on day D; a value not later than now
		/// yields MAX_DATE instead.
		/// </summary>
		internal System.DateTime PresenceReturnTime
		{
			get
			{
				System.DateTime temp;
				System.DateTime td = dtpDate.Value;
				temp = new System.DateTime(td.Year, dtpDate.Value.Month, dtpDate.Value.Day, dtpTime.Value.Hour, dtpTime.Value.Minute, 0);
				if (System.DateTime.Compare(temp, System.DateTime.Now) > 0)
				{
					return temp;
				}
				else
				{
					return PresenceConstants.MAX_DATE;
				}
			}
		}

		internal System.Collections.ArrayList PresenceReturnTimeHistory
		{
			get { return _presenceReturnTimeHistory; }
			set { _presenceReturnTimeHistory = value; }
		}

		internal PresenceStates PresenceStatus
		{
			get { return _presenceStatus; }
			set { _presenceStatus = value; }
		}

		internal string PresenceTitle
		{
			get { return txtTitle.Text; }
		}

		internal PresenceContactItem User
		{
			get { return _user; }
			set { _user = value; }
		}

		internal string UserID
		{
			get { return _userID; }
			set { _userID = value; }
		}

		/// <summary>
		/// Gives -1 when no greeting is selected, as when the greeting list is empty.
		/// </summary>
		public int CurrentVmGreeting
		{
			get {
				return cboGreetings.SelectedIndex;
			}
		}

		/// <summary>
		/// Clears the user and the Initialized flag so the next showing starts unbound; Loaded is
		/// kept, so one-time setup is not repeated.
		/// </summary>
		private void frmSetPresence_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				_userID = string.Empty;
				Initialized = false;

			}
			catch (System.Exception ex)
			{
				Log("frmSetPresence_FormClosing: " + ex.Message);
			}
		}

		private void frmSetPresence_Load(object sender, System.EventArgs e)
		{
			System.DateTime rDate;

			try
			{
				// Rounds the current time down to the hour and adds one hour, e.g. 10:42 becomes
				// 11:00; past 23:00 the Add rolls over to the next day.
				rDate = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, 0, 0);
				rDate = rDate.Add(System.TimeSpan.FromHours(1));

				cboState.SelectedIndex = -1;
				cboLocation.Items.Clear();
				cboLocation.Text = string.Empty;
				dtpDate.Value = rDate;
				dtpTime.Value = rDate;
				cboContactMethods.Items.Clear();
				cboContactMethods.Text = string.Empty;
				txtSpecial.Clear();
				Text = string.Empty;

				if (!Loaded)
				{
					// Greetings come from the owner for the current user, or from IVM for another
					// user with a hidden profile. To make room, the fields below lblDirect move
					// down by one row gap. For example, lblDirect.Top 100 and lblReturnDate.Top
					// 130 give a gap of 30, so the greetings row sits at 130 and the return date
					// row moves to 160.
					if (Operators.CompareString(_userID, _owner.CurrentUser.UniqueID, false) == 0)
					{
						if (_owner.EnableGreetings && _owner.GreetingNames != null && _owner.GreetingNames.Count > 0)
						{
							int top_diff = lblReturnDate.Top - lblDirect.Top;
							txtSpecial.Top += top_diff;
							lblSpecial.Top += top_diff;
							dtpTime.Top += top_diff;
							dtpDate.Top += top_diff;
							lblReturnDate.Top += top_diff;
							lblGreetings.Top = lblDirect.Top + top_diff;
							lblGreetings.Visible = true;
							cboGreetings.Top = lblGreetings.Top;

							cboGreetings.Visible = true;

							foreach (string gr_name in _owner.GreetingNames)
							{
								cboGreetings.Items.Add(gr_name);
							}

							cboGreetings.SelectedIndex = 0;
						}
					}
					else if (IVM != null)
                    {
						if(_owner.ProManager.HiddenProfileExists(_userID))
                        {
							if (_owner.EnableGreetings && IVM.VmGreetingNames != null && IVM.VmGreetingNames.Count > 0)
							{
								int top_diff = lblReturnDate.Top - lblDirect.Top;
								txtSpecial.Top += top_diff;
								lblSpecial.Top += top_diff;
								dtpTime.Top += top_diff;
								dtpDate.Top += top_diff;
								lblReturnDate.Top += top_diff;
								lblGreetings.Top = lblDirect.Top + top_diff;
								lblGreetings.Visible = true;
								cboGreetings.Top = lblGreetings.Top;

								cboGreetings.Visible = true;

								foreach (string gr_name in IVM.VmGreetingNames)
								{
									cboGreetings.Items.Add(gr_name);
								}

								cboGreetings.SelectedIndex = 0;
							}
						}
                    }

					// The state list is built only on the first load, because the ImageList and
					// _validStates must stay in step with the combo items.
					_validStates = new System.Collections.Generic.List<PresenceCommon.PresenceStateDescriptor>();
					cboState.Items.Clear();
					cboState.ImageList = new System.Windows.Forms.ImageList();
					cboState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

					//add the valid states to the combo box
					PresenceStateDescriptor[] stateDescriptors = _owner.GetStateDescriptors();
					int stateDescriptorsLength = stateDescriptors.Length;
					for (int count = 0; count <= stateDescriptorsLength - 1; count++)
					{
						if (stateDescriptors[count].State != PresenceCommon.PresenceStates.Unknown && stateDescriptors[count].IsEnabled)
						{
							// The image is picked from StateImagesSmall by the state's enum value
							// and appended at the same time as the descriptor. This keeps an
							// item's ImageIndex equal to its position in both the ImageList and
							// _validStates.
							cboState.ImageList.Images.Add(_owner.StateImagesSmall.Images[(int)stateDescriptors[count].State]);
							_validStates.Add(stateDescriptors[count]);
							cboState.Items.Add(new ComboBoxEx.ComboBoxExItem(_owner.PresenceStateString(stateDescriptors[count].State), _validStates.Count - 1));
							// This selection fires cboState_SelectedIndexChanged, which does
							// nothing here because Initialized is still false.
							if (_presenceStatus == stateDescriptors[count].State)
							{
								cboState.SelectedIndex = cboState.Items.Count - 1;
							}
						}
					}

					// Without the mobile extension, only the first three forward options remain;
					// with five items, indexes 3 and 4 are removed.
					if (_owner != null && !_owner.AllowMobileExtension)
					{
						while (cbFwdSetting.Items.Count > 3)
							cbFwdSetting.Items.RemoveAt(3);
					}

					if (cbFwdSetting.Items.Count > 0)
						cbFwdSetting.SelectedIndex = 0;

					Loaded = true;
				}

				// Showing and repainting before the timer fires lets the form appear while
				// InitValues runs on the first tick.
				Visible = true;
				_cursor = Cursor;
				Cursor = System.Windows.Forms.Cursors.WaitCursor;
				Refresh();
				tmrInit.Start();
			}
			catch (System.Exception ex)
			{
				Log("frmSetPresence_Load: " + ex.Message);
			}
		}

		internal void InitValues()
		{
			int cnt;
			try
			{
				// The user is looked up by _userID in the owner's collection; a missing entry
				// fails below, is logged, and leaves the form uninitialized.
				_user = (PresenceContactItem)_owner.PresenceContactItems[_userID];
				Text = string.Format(Constants.Strings.GetString("PresenceSetPresenceFor"), _user.Name);
				txtTitle.Text = string.Empty;
				_presenceLocationHistory = _user.PresenceLocationHistory;
				_presenceReturnTimeHistory = _user.PresenceReturnTimeHistory;
				_presenceContactMethodHistory = _user.PresenceContactMethodHistory;
				_presenceContactMethods = _owner.AggregateContactMethods(_user);
				_presenceNoteHistory = _user.PresenceNoteHistory;

				// Unknown means no status was preset: it defaults to InOffice, or the user's own
				// status with title and return time. The return time is copied only if it lies
				// strictly between now and MAX_DATE.
				if (_presenceStatus == PresenceStates.Unknown)
				{
					_presenceStatus = PresenceStates.InOffice;
					if (_user.PresenceStatus != PresenceStates.Unknown)
					{
						_presenceStatus = _user.PresenceStatus;
						if (!string.IsNullOrEmpty(_user.CurrentTitle))
						{
							txtTitle.Text = _user.CurrentTitle;
						}
						if (System.DateTime.Compare(_user.ReturnTime, System.DateTime.Now) > 0 && System.DateTime.Compare(_user.ReturnTime, PresenceConstants.MAX_DATE) < 0)
						{
							dtpDate.Value = _user.ReturnTime;
							dtpTime.Value = _user.ReturnTime;
						}
					}
				}

				//selected the current status
				int cbItemsCount = cboState.Items.Count;
				// Selects the combo item whose state matches; if none matches, the current
				// selection is left unchanged.
				for (cnt = 0; cnt <= cbItemsCount - 1; cnt++)
				{
					if (_presenceStatus == _validStates[((ComboBoxEx.ComboBoxExItem)cboState.Items[cnt]).ImageIndex].State)
					{
						cboState.SelectedIndex = cnt;
						break;
					}
				}

				//greetings
				if (cboGreetings.Visible)
				{
					// The stored greeting index is used directly as a combo position.
					if (_user.CurrentVmGreeting >= 0)
					{
						cboGreetings.SelectedIndex = _user.CurrentVmGreeting;
					}
					else if (cboGreetings.Items.Count > 0)
                    {
						cboGreetings.SelectedIndex = 0;
					}
				}

				// RefreshValues runs before Initialized is set, so selections it makes do not
				// re-enter through the state handler.
				RefreshValues();
				Initialized = true;
				txtTitle.Focus();
			}
			catch (System.Exception ex)
			{
				Log("Init: " + ex.Message);
			}
			// Outside the try, so the cursor is restored even when initialization fails.
			Cursor = _cursor;
		}

		/// <summary>
		/// Forwards to the owner's log when there is one and swallows any error, so logging never
		/// throws out of an event handler.
		/// </summary>
		private void Log(string s)
		{
			try
			{
				if (_owner != null)
				{
					_owner.Log(s);
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Contact methods are gathered in priority order: the method from the last forward setting
		/// for this state, then history, then the aggregate list. Empty numbers and "-1" are
		/// skipped, and duplicates are dropped through Contains. History and the last setting apply
		/// only for a known state.
		/// </summary>
		private void RefreshValues()
		{
			try
			{
				NameAndNumber tempContactMethod;
				PresenceForwardSetting tempFwdSetting;
				string currentLoc = string.Empty;
				System.Collections.ArrayList contactMethods = null;

				contactMethods = new System.Collections.ArrayList();

				cboContactMethods.Items.Clear();

				if (_presenceStatus != PresenceStates.Unknown)
				{
					//determine first possible contact method...stored method, aggregate methods, history methods
					tempFwdSetting = _user.GetLastForwardSetting(_presenceStatus);
					if (tempFwdSetting != null)
					{
						if (!string.IsNullOrEmpty(tempFwdSetting.ContactMethod.Number) & Operators.CompareString("-1", tempFwdSetting.ContactMethod.Number, false) != 0)
						{
							contactMethods.Add(tempFwdSetting.ContactMethod);
						}
						// A stored mode beyond the remaining options, such as 3 or 4 after
						// trimming to three, is ignored. Setting the index fires
						// cbFwdSetting_SelectedIndexChanged, which toggles the contact box.
						if ((int)tempFwdSetting.ForwardMode < cbFwdSetting.Items.Count)
							cbFwdSetting.SelectedIndex = (int)tempFwdSetting.ForwardMode;
					}
					foreach (NameAndNumber tempContactMethodLoopVariable in _presenceContactMethodHistory)
					{
						tempContactMethod = tempContactMethodLoopVariable;
						if (tempContactMethod != null && Strings.Len(tempContactMethod.Number) > 0 & Operators.CompareString(tempContactMethod.Number, "-1", false) != 0)
						{
							if (!contactMethods.Contains(tempContactMethod))
							{
								contactMethods.Add(tempContactMethod);
							}
						}
					}
				}
				foreach (NameAndNumber tempContactMethodLoopVariable in _presenceContactMethods)
				{
					tempContactMethod = tempContactMethodLoopVariable;
					if (tempContactMethod != null && Strings.Len(tempContactMethod.Number) > 0 & Operators.CompareString(tempContactMethod.Number, "-1", false) != 0)
					{
						if (!contactMethods.Contains(tempContactMethod))
						{
							contactMethods.Add(tempContactMethod);
						}
					}
				}
				//add to contact methods combo box
				foreach (object _tempLoopVariable_tempContactMethod in contactMethods)
				{
					tempContactMethod = ((NameAndNumber)_tempLoopVariable_tempContactMethod);
					cboContactMethods.Items.Add(tempContactMethod);
				}
				//determine if to select a contact method, and which one to select
				if (cboContactMethods.Items.Count > 0)
				{
					//only contact mobile & dial through
					if (cbFwdSetting.SelectedIndex == 1 | cbFwdSetting.SelectedIndex == 3)
					{
						cboContactMethods.SelectedIndex = 0;
					}
					else
					{
						cboContactMethods.SelectedIndex = -1;
						cboContactMethods.Text = string.Empty;
					}
				}

				// Free text typed into the location box, with no item selected, is kept and
				// restored after the list is rebuilt.
				if (cboLocation.SelectedIndex < 0)
				{
					currentLoc = cboLocation.Text;
				}

				//locations
				cboLocation.Items.Clear();
				cboLocation.Text = string.Empty;
				//determine if to select a location, and which one to select
				if (_presenceStatus != PresenceStates.Unknown)
				{
					//load history
					foreach (object _tempLoopVariable_tempLocation in (System.Collections.IEnumerable)_presenceLocationHistory[(int)_presenceStatus])
					{
						string tempLocation = Conversions.ToString(_tempLoopVariable_tempLocation);
						if (tempLocation != null)
						{
							cboLocation.Items.Add(tempLocation);
						}
					}
				}

				if (!string.IsNullOrEmpty(currentLoc))
				{
					cboLocation.Text = currentLoc;
				}
				else if (cboLocation.Items.Count > 0)
				{
					cboLocation.SelectedIndex = 0;
				}

				//notes
				if (_presenceStatus != PresenceStates.Unknown)
				{
					//load history
					foreach (object _tempLoopVariable_tempNote in (System.Collections.IEnumerable)_presenceNoteHistory[(int)_presenceStatus])
					{
						string tempNote = Conversions.ToString(_tempLoopVariable_tempNote);
						if (tempNote != null)
						{
							txtSpecial.Text = tempNote;
							break;
						}
					}
				}

				// Return date and time are disabled for Available, presumably since no return
				// applies.
				if (_presenceStatus == PresenceStates.Available)
				{
					dtpDate.Enabled = false;
					dtpTime.Enabled = false;
				}
				else
				{
					dtpDate.Enabled = true;
					dtpTime.Enabled = true;
				}

				//greeting mapping
				//determine if to select a greeting, and which one to select
				if (cboGreetings.Visible && _presenceStatus != PresenceStates.Unknown)
                {
					int temp_track;

					// A negative stored greeting for this state falls back to the first greeting.
					temp_track = _user.GetVmGreeting(_presenceStatus);

					if (temp_track >= 0)
					{
						cboGreetings.SelectedIndex = temp_track;
					}
					else
					{
						cboGreetings.SelectedIndex = 0;
					}
				}
			}
			catch (System.Exception ex)
			{
				Log("RefreshValues: " + ex.Message);
			}
		}

		private void cboContactMethods_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{
				// Digits, control keys such as backspace, and the listed dialing punctuation pass
				// through. Any other key is swallowed by setting Handled: 'a' is blocked, '+' is
				// allowed.
				if (!(char.IsDigit(e.KeyChar) | char.IsControl(e.KeyChar)))
				{
					switch (e.KeyChar)
					{
						case ' ':
						case '#':
						case '(':
						case ')':
						case '*':
						case '+':
						case ',':
						case '-':
						case '.':
							break;
						default:
							e.Handled = true;
							break;
					}
				}
			}
			catch (System.Exception ex)
			{
				Log("cboContactMethods_KeyPress: " + ex.Message);
			}
		}

		private void cboState_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			try
			{
				// Until InitValues completes, selection changes are ignored; afterwards the
				// selected item's ImageIndex resolves the new state and the dependent fields are
				// reloaded.
				if (Initialized)
				{
					if (cboState.SelectedIndex >= 0)
					{
						_presenceStatus = _validStates[((ComboBoxEx.ComboBoxExItem)cboState.SelectedItem).ImageIndex].State;
					}
					_cursor = Cursor;
					Cursor = System.Windows.Forms.Cursors.WaitCursor;
					Refresh();
					RefreshValues();
					Cursor = _cursor;
				}
			}
			catch (System.Exception ex)
			{
				Log("cboState_SelectedIndexChanged: " + ex.Message);
			}
		}

		private void tmrInit_Tick(System.Object sender, System.EventArgs e)
		{
			try
			{
				// Disabled first so the timer acts as a one-shot and InitValues runs once per
				// Load.
				tmrInit.Enabled = false;
				InitValues();
			}
			catch (System.Exception ex)
			{
				Log("tmrInit_Tick: " + ex.Message);
			}
		}

        private void cbFwdSetting_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			// The contact method box is usable only for the FwdMobile and DialTrough modes.
			cboContactMethods.Enabled = PresenceForwardMode == PresenceForwardMode.FwdMobile || PresenceForwardMode == PresenceForwardMode.DialTrough;
        }
    }
}
