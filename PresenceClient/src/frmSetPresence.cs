/*
 * Runs a dialog that edits one contact's presence: state, title, location, return time, note, call
 * forwarding with a contact number, and, for the current user, a voicemail greeting. Load resets
 * the inputs and builds the state, greeting and forwarding lists once per form instance, then
 * shows a wait cursor and starts tmrInit. Its tick calls InitValues, which looks up the contact by
 * UserID, chooses the starting state and calls RefreshValues to fill the per-state history lists.
 * The Initialized flag stops cboState from refreshing until that setup has finished. Later state
 * changes rerun RefreshValues, and the caller reads the result properties afterwards.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Localization;
using PresenceCommon;
using ElriNia;

namespace PresenceClient
{
	public partial class frmSetPresence : System.Windows.Forms.Form
	{

		#region " CONSTRUCTION "

		/// <summary>
		/// Fields are reset before InitializeComponent because its control assignments go through
		/// the property setters that attach the KeyPress, SelectedIndexChanged and Tick handlers.
		/// The form is localized only once the controls exist.
		/// </summary>
		public frmSetPresence()
		{
			this.FormClosing += this.frmSetPresence_FormClosing;
			this.Load += this.frmSetPresence_Load;
			this._cursor = Cursors.Default;
			this.Initialized = false;
			this.Loaded = false;
			this._owner = null;
			this._presenceContactMethodHistory = null;
			this._presenceContactMethods = null;
			this._presenceLocationHistory = null;
			this._presenceNoteHistory = null;
			this._presenceReturnTimeHistory = null;
			this._presenceStatus = PresenceStates.Unknown;
			this._user = null;
			this._userID = string.Empty;
			this._ivm = null;
			this._greetings = null;
			this._enabledGreetings = null;
			this.InitializeComponent();
			Localizer.LocalizeForm(this);
		}

		/// <summary>
		/// Load, InitValues and RefreshValues read descriptors, images, contacts and settings
		/// through the owner. Only Log checks it for null.
		/// </summary>
		public frmSetPresence(PresenceClient owner) : this()
		{
			this._owner = owner;
		}
		#endregion
		/// <summary>
		/// After closing, UserID must be set again before the next showing, and cboState changes
		/// are ignored until InitValues completes again.
		/// </summary>
		private void frmSetPresence_FormClosing(object sender, FormClosingEventArgs e)
		{
			try {
				this._userID = string.Empty;
				this.Initialized = false;
			} catch (Exception exc) {
				this.Log("frmSetPresence_FormClosing: " + exc.Message);
			}
		}

		private void frmSetPresence_Load(object sender, EventArgs e)
		{
			try {
				// The default return time is the current hour plus one. For example, 14:37 becomes
				// 15:00, and 23:10 rolls over to 00:00 the next day through Add.
				DateTime returnTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0);
				returnTime = returnTime.Add(TimeSpan.FromHours(1));
				cboState.SelectedIndex = -1;
				cboLocation.Items.Clear();
				cboLocation.Text = string.Empty;
				dtpDate.Value = returnTime;
				dtpTime.Value = returnTime;
				cboContactMethods.Items.Clear();
				cboContactMethods.Text = string.Empty;
				txtSpecial.Clear();
				this.Text = string.Empty;
				// Later loads of the same instance keep the lists built here and only reset the
				// input values above.
				if (!this.Loaded) {		// use cached values on subsequent loads
					PresenceStateDescriptor[] descriptor = this._owner.GetStateDescriptors();
					// Greetings appear only when the dialog edits the current user. They come from
					// the owner's greeting names, or else from the voicemail interface when a
					// hidden profile exists.
					if (_userID == _owner.CurrentUser.UniqueID) {
						this._greetings = null;
						if (_owner.EnableGreetings) {
							this._greetings = _owner.GreetingNames;
							this._enabledGreetings = new List<int>();
							if (this._greetings == null) {
								if (_ivm != null && _owner.ProManager.HiddenProfileExists(this._user.UniqueID))
									this._greetings = _ivm.VmGreetingNames;
							}
						}
						if (this._greetings != null && this._greetings.Count > 0) {
							// vert is the height of one row. Shifting the return-date and note
							// controls down by it frees the row under lblDirect for the greeting
							// controls. For example, tops of 60 and 90 give 30, so the greetings
							// go to 90 and the return date moves to 120. This runs once because it
							// sits under !Loaded.
							int vert = this.lblReturnDate.Top - this.lblDirect.Top;
							txtSpecial.Top += vert;
							lblSpecial.Top += vert;
							dtpTime.Top += vert;
							dtpDate.Top += vert;
							lblReturnDate.Top += vert;
							this.lblGreetings.Top = lblDirect.Top + vert;
							this.lblGreetings.Visible = true;
							this.cboGreetings.Top = this.lblGreetings.Top;
							this.cboGreetings.Visible = true;
							this.cboGreetings.Items.Clear();
							// With checkStates, greeting 0 is always kept and greeting i pairs
							// with descriptor i-1. _enabledGreetings maps combo positions to
							// original indices: if descriptor 1 is disabled among greetings 0..3,
							// it holds [0,1,3].
							bool checkStates = this._owner.IsBelnetia | this._greetings.Count > 4;
							for (int i = 0; i < this._greetings.Count; ++i) {
								if (checkStates) {
									if (i == 0 || descriptor[i - 1].IsEnabled) {
										this.cboGreetings.Items.Add(this._greetings[i]);
										this._enabledGreetings.Add(i);
										this.Log(string.Format("frmSetPresence_Load: Add greeting {0} for enabled presence state {1}", this._greetings[i], i == 0 ? string.Empty : descriptor[i - 1].State.ToString()));
									} else {
										this.Log(string.Format("frmSetPresence_Load: Skip greeting {0} for disabled presence state {1}", this._greetings[i], descriptor[i - 1].State.ToString()));
									}
								} else {
									this.cboGreetings.Items.Add(this._greetings[i]);
									this._enabledGreetings.Add(i);
								}
							}
							this.cboGreetings.SelectedIndex = 0;
						}
					}
					// _validStates and the new ImageList grow together, so each item's ImageIndex
					// is both its icon and its index into _validStates.
					this._validStates = new List<PresenceStateDescriptor>();
					cboState.Items.Clear();
					cboState.ImageList = new ImageList();
					cboState.DropDownStyle = ComboBoxStyle.DropDownList;
					for (int i = 0; i < descriptor.Length; i++) {
						if (((int)descriptor[i].State != (int)PresenceStates.Unknown) && descriptor[i].IsEnabled) {
							cboState.ImageList.Images.Add(_owner.StateImagesSmall.Images[(int)descriptor[i].State]);
							this._validStates.Add(descriptor[i]);
							cboState.Items.Add(new ComboBoxEx.ComboBoxExItem(_owner.PresenceStateString(descriptor[i].State), this._validStates.Count - 1));
							if (this._presenceStatus == descriptor[i].State) {
								// Initialized is still false here, so this selection does not
								// trigger RefreshValues.
								cboState.SelectedIndex = cboState.Items.Count - 1;		// set on second call
							}
						}
					}
					if (this._owner != null) {
						// Forwarding items beyond the first three are dropped. Because the
						// selected index is cast to PresenceForwardMode, item order must follow
						// the enum values.
						if (!this._owner.AllowMobileExtension)
							while (this.cbFwdSetting.Items.Count > 3)
								this.cbFwdSetting.Items.RemoveAt(3);
					}
					if (this.cbFwdSetting.Items.Count > 0)
						this.cbFwdSetting.SelectedIndex = 0;
					this.Loaded = true;
				}
				// The form is shown and painted with a wait cursor before the timer starts, so the
				// heavier InitValues runs after it is visible. The saved cursor is restored there.
				this.Visible = true;
				this._cursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();
				this.tmrInit.Start();
			} catch (Exception exc) {
				this.Log("frmSetPresence_Load: " + exc.Message);
			}
		}

		internal void InitValues()
		{
			try {
				// The history lists are indexed by state value, as RefreshValues does.
				this._user = (PresenceContactItem)_owner.PresenceContactItems[this._userID];
				this.Text = string.Format(Constants.Strings.GetString("PresenceSetPresenceFor"), this._user.Name);
				this.txtTitle.Text = string.Empty;
				this._presenceLocationHistory = this._user.PresenceLocationHistory;
				this._presenceReturnTimeHistory = this._user.PresenceReturnTimeHistory;
				this._presenceContactMethodHistory = this._user.PresenceContactMethodHistory;
				this._presenceContactMethods = this._owner.AggregateContactMethods(this._user);
				this._presenceNoteHistory = this._user.PresenceNoteHistory;
				// The user's current state, title and return time are copied only when the caller
				// left PresenceStatus as Unknown.
				if (this._presenceStatus == PresenceStates.Unknown) {
					// InTheOffice is the fallback when neither the caller nor the contact has a
					// state. A return time is copied only if it is later than now and earlier than
					// MAX_DATE; otherwise the Load default stays.
					this._presenceStatus = PresenceStates.InTheOffice;
					if (this._user.PresenceStatus != PresenceStates.Unknown) {
						this._presenceStatus = this._user.PresenceStatus;
						if (!string.IsNullOrEmpty(this._user.CurrentTitle))
							this.txtTitle.Text = this._user.CurrentTitle;
						if (DateTime.Compare(this._user.ReturnTime, DateTime.Now) > 0) {
							if (DateTime.Compare(this._user.ReturnTime, PresenceConstants.MAX_DATE) < 0) {
								this.dtpDate.Value = this._user.ReturnTime;
								this.dtpTime.Value = this._user.ReturnTime;
							}
						}
					}
				}
				// If no entry matches, the selection from Load stays. RefreshValues is called
				// explicitly below because the change handler is still gated.
				for (int i = 0; i <= this.cboState.Items.Count - 1; i++) {
					if (this._presenceStatus == this._validStates[((ComboBoxEx.ComboBoxExItem)(cboState.Items[i])).ImageIndex].State) {
						cboState.SelectedIndex = i;
						break;
					}
				}
				if (this.cboGreetings.Visible && this._greetings != null && this._enabledGreetings != null) {
					// CurrentVmGreeting is an original greeting index. A greeting that is unknown
					// or was skipped falls back to the first entry.
					int index = this._enabledGreetings.IndexOf(this._user.CurrentVmGreeting);
					if (index >= 0)
						this.cboGreetings.SelectedIndex = index;
					else if (this._greetings.Count > 0)
						this.cboGreetings.SelectedIndex = 0;
				}
				this.RefreshValues();
				// Initialized is set only if setup throws nothing. The cursor is restored either
				// way.
				this.Initialized = true;
				this.txtTitle.Focus();
			} catch (Exception exc) {
				this.Log("Init: " + exc.Message);
			}
			this.Cursor = this._cursor;
		}
		private void Log(string s)
		{
			try {
				if (this._owner != null)
					this._owner.Log(s);
			} catch (Exception ex) {
				// This reports failures of the owner's own log in a message box.
				Interaction.MsgBox("frmSetPresence.Log: " + ex.Message);
			}
		}

		/// <summary>
		/// Contact numbers are gathered in priority order: the last forward setting for the state,
		/// then that state's history, then the aggregated methods. ArrayList.Contains skips
		/// duplicates, and entries whose Number is empty or "-1" are dropped.
		/// </summary>
		private void RefreshValues()
		{
			try {
				ArrayList history = null;
				string previousLocation = string.Empty;
				history = new ArrayList();
				this.cboContactMethods.Items.Clear();
				if (this._presenceStatus != PresenceStates.Unknown) {		// null returned by status history items not set
					PresenceForwardSetting setting = this._user.GetLastForwardSetting(this._presenceStatus);
					if (setting != null) {
						if (!string.IsNullOrEmpty(setting.ContactMethod.Number) && "-1" != setting.ContactMethod.Number)
							history.Add(setting.ContactMethod);
						// The mode is applied only if it fits the possibly trimmed list. For
						// example, mode 3 with three items keeps the current selection.
						if ((int)setting.ForwardMode < this.cbFwdSetting.Items.Count)
							this.cbFwdSetting.SelectedIndex = (int)setting.ForwardMode;
					}
					foreach (NameAndNumber contactMethod in this._presenceContactMethodHistory) {
						if (contactMethod != null) {
							if (Strings.Len(contactMethod.Number) > 0 && contactMethod.Number != "-1") {
								if (!history.Contains(contactMethod))
									history.Add(contactMethod);
							}
						}
					}
				}
				foreach (NameAndNumber contactMethod in this._presenceContactMethods) {
					if (contactMethod != null) {
						if (Strings.Len(contactMethod.Number) > 0 && contactMethod.Number != "-1") {
							if (!history.Contains(contactMethod))
								history.Add(contactMethod);
						}
					}
				}
				foreach (var item in history)
					this.cboContactMethods.Items.Add(item);
				// The first number is preselected only for the two modes that use one, matching
				// the Enabled rule in cbFwdSetting_SelectedIndexChanged.
				if (this.cboContactMethods.Items.Count > 0) {
					if (this.cbFwdSetting.SelectedIndex == (int)PresenceForwardMode.ForwardImmediate || this.cbFwdSetting.SelectedIndex == (int)PresenceForwardMode.ForwardBothRinging)
						this.cboContactMethods.SelectedIndex = 0;
					else {
						this.cboContactMethods.SelectedIndex = -1;
						this.cboContactMethods.Text = string.Empty;
					}
				}
				// Text typed into the box rather than picked from the list survives a state
				// change. Otherwise the first history entry is selected.
				if (this.cboLocation.SelectedIndex < 0)
					previousLocation = this.cboLocation.Text;
				this.cboLocation.Items.Clear();
				this.cboLocation.Text = string.Empty;
				if (this._presenceStatus != PresenceStates.Unknown) {		// null returned by status history items not set
					foreach (string location in (IEnumerable)this._presenceLocationHistory[(int)this._presenceStatus]) {
						if (location != null)
							this.cboLocation.Items.Add(location);
					}
				}
				if (!string.IsNullOrEmpty(previousLocation))
					this.cboLocation.Text = previousLocation;
				else if (this.cboLocation.Items.Count > 0)
					this.cboLocation.SelectedIndex = 0;
				if (this._presenceStatus != PresenceStates.Unknown) {		// null returned by status history items not set
					// The first non-null note fills the box. If there is none, the existing text
					// stays.
					foreach (string note in (IEnumerable)this._presenceNoteHistory[Conversions.ToInteger(this._presenceStatus)]) {
						if (note != null) {
							this.txtSpecial.Text = note;
							break;
						}
					}
				}
				// OutOfOffice takes no return time.
				if (this._presenceStatus == PresenceStates.OutOfOffice) {
					this.dtpDate.Enabled = false;
					this.dtpTime.Enabled = false;
				} else {
					this.dtpDate.Enabled = true;
					this.dtpTime.Enabled = true;
				}
				if (this.cboGreetings.Visible && this._presenceStatus != PresenceStates.Unknown) {		// null returned by status history items not set
					// The stored greeting for this state is mapped to a combo position, with the
					// first entry as fallback.
					int gi = this._user.GetVmGreeting(this._presenceStatus);
					gi = this._enabledGreetings.IndexOf(gi);
					if (gi >= 0)
						this.cboGreetings.SelectedIndex = gi;
					else {
						this.cboGreetings.SelectedIndex = 0;
					}
				}
			} catch (Exception ex) {
				this.Log("RefreshValues: " + ex.Message);
			}
		}
		/// <summary>
		/// Digits and control keys such as Backspace pass, as do the listed dial characters.
		/// Handled swallows every other key.
		/// </summary>
		private void cboContactMethods_KeyPress(object sender, KeyPressEventArgs e)
		{
			try {
				if (!(char.IsDigit(e.KeyChar) | char.IsControl(e.KeyChar))) {
					switch (e.KeyChar) {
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
			} catch (Exception ex) {
				this.Log("cboContactMethods_KeyPress: " + ex.Message);
			}
		}

		#region " PROPERTIES "

		/// <summary>
		/// Free text becomes a NameAndNumber with the text used as both name and number.
		/// </summary>
		internal NameAndNumber PresenceContactMethod {
			get { return cboContactMethods.SelectedIndex == -1 ? new NameAndNumber(cboContactMethods.Text, cboContactMethods.Text) : (NameAndNumber)cboContactMethods.SelectedItem; }
		}

		internal ArrayList PresenceContactMethodHistory {
			get { return this._presenceContactMethodHistory; }
			set { this._presenceContactMethodHistory = value; }
		}

		internal ArrayList PresenceContactMethods {
			get { return _presenceContactMethods; }
			set { this._presenceContactMethods = value; }
		}

		internal PresenceForwardMode PresenceForwardMode {
			// With no selection, the result is DoNotForward.
			get { return cbFwdSetting.SelectedIndex < 0 ? PresenceForwardMode.DoNotForward : (PresenceForwardMode)cbFwdSetting.SelectedIndex; }
		}

		internal string PresenceLocation {
			get { return this.cboLocation.Text; }
		}

		internal ArrayList PresenceLocationHistory {
			get { return this._presenceLocationHistory; }
			set { this._presenceLocationHistory = value; }
		}

		internal string PresenceNote {
			get { return this.txtSpecial.Text; }
		}

		internal ArrayList PresenceNoteHistory {
			get { return this._presenceNoteHistory; }
			set { this._presenceNoteHistory = value; }
		}

		internal DateTime PresenceReturnTime {
			get {
				// The date comes from dtpDate and the hour and minute from dtpTime. A time not in
				// the future yields MAX_DATE; at 10:05, 10:00 today does. This is computed even
				// while the pickers are disabled.
				var @when = new DateTime(this.dtpDate.Value.Year, this.dtpDate.Value.Month, this.dtpDate.Value.Day, this.dtpTime.Value.Hour, this.dtpTime.Value.Minute, 0);
				if (DateTime.Compare(@when, DateTime.Now) > 0) {
					return @when;
				} else {
					return PresenceConstants.MAX_DATE;
				}
			}
		}

		internal ArrayList PresenceReturnTimeHistory {
			get { return this._presenceReturnTimeHistory; }
			set { this._presenceReturnTimeHistory = value; }
		}

		/// <summary>
		/// Setting this before showing preselects a state. InitValues then leaves out the contact's
		/// current state, title and return time.
		/// </summary>
		internal PresenceStates PresenceStatus {
			get { return this._presenceStatus; }
			set { this._presenceStatus = value; }
		}

		internal string PresenceTitle {
			get { return this.txtTitle.Text; }
		}

		internal PresenceContactItem User {
			get { return this._user; }
			set { this._user = value; }
		}

		internal string UserID {
			get { return this._userID; }
			set { this._userID = value; }
		}

		#endregion

		#region " FORM CONTROLS "

		/// <summary>
		/// Programmatic selections during Load and InitValues are ignored because Initialized is
		/// false. ImageIndex leads back to the _validStates entry.
		/// </summary>
		private void cboState_SelectedIndexChanged(object sender, EventArgs e)
		{
			try {
				if (this.Initialized) {
					if (!(cboState.SelectedIndex < 0))
						this._presenceStatus = this._validStates[((ComboBoxEx.ComboBoxExItem)cboState.SelectedItem).ImageIndex].State;
					this._cursor = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					this.Refresh();
					this.RefreshValues();
					this.Cursor = this._cursor;
				}
			} catch (Exception ex) {
				this.Log("cboState_SelectedIndexChanged: " + ex.Message);
			}
		}

		private void tmrInit_Tick(object sender, System.EventArgs e)
		{
			try {
				// Disabling the timer first makes it fire once per showing. Load starts it again.
				this.tmrInit.Enabled = false;
				this.InitValues();
			} catch (Exception ex) {
				this.Log("tmrInit_Tick: " + ex.Message);
			}

		}

		private void cbFwdSetting_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The number box is enabled only for ForwardImmediate and ForwardBothRinging.
			this.cboContactMethods.Enabled = cbFwdSetting.SelectedIndex == (int)PresenceForwardMode.ForwardImmediate || cbFwdSetting.SelectedIndex == (int)PresenceForwardMode.ForwardBothRinging;
		}
		#endregion

		#region " VOICE MAIL "

		/// <summary>
		/// This maps a combo position to the original greeting index. For example, position 2 with
		/// [0,1,3] gives 3. The result is -1 when nothing is selected or the position is out of
		/// range.
		/// </summary>
		public int CurrentVmGreeting {
			get {
				int gi = this.cboGreetings.SelectedIndex;
				if (gi >= 0 && this._enabledGreetings != null)
					gi = gi < this._enabledGreetings.Count ? this._enabledGreetings[gi] : -1;
				return gi;
			}
		}
		/// <summary>
		/// The voicemail interface is used only as the fallback source of greeting names in Load.
		/// </summary>
		public ElriNia.IVoiceMail IVM {
			get { return this._ivm; }
			set { this._ivm = value; }
		}
		private Cursor _cursor;
		/// <summary>
		/// Set by InitValues and cleared on closing. It gates cboState_SelectedIndexChanged.
		/// </summary>
		private bool Initialized;
		/// <summary>
		/// Once set, Load skips rebuilding the lists for this instance.
		/// </summary>
		private bool Loaded;
		private PresenceClient _owner;
		private ArrayList _presenceContactMethodHistory;
		private ArrayList _presenceContactMethods;
		private ArrayList _presenceLocationHistory;
		private ArrayList _presenceNoteHistory;
		private ArrayList _presenceReturnTimeHistory;
		private PresenceStates _presenceStatus;
		private PresenceContactItem _user;
		private string _userID;
		/// <summary>
		/// Enabled, non-Unknown descriptors in cboState order, indexed by each item's ImageIndex.
		/// </summary>
		private List<PresenceStateDescriptor> _validStates;
		private IVoiceMail _ivm;
		private List<string> _greetings;
		/// <summary>
		/// Original greeting indices in cboGreetings order, or null until the current user's
		/// greetings are loaded.
		/// </summary>
		private List<int> _enabledGreetings;
		#endregion
	}
}
