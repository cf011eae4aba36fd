/*
 * Shows busy-lamp panels for telephony devices, one tab per current lamp group, and turns lamp
 * clicks and context-menu choices into call actions on the owning client. LayoutBlfs builds each
 * tab's BLFPanel from the group's device numbers and keeps the panels in m_blfPanels in tab order,
 * so the selected tab index also selects the panel. Device-state and contact events from the
 * client are moved onto the UI thread and passed to every panel, and presence updates are passed
 * on in the same way. Closing the window only hides it; the form really closes only after Shutdown
 * has set the stopping flag.
 */
namespace TorvoTix.CtiClient
{
	#region Usings
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using ElriNia;
	using TorvoTix.Directory;
	using TorvoTix.UdpEvent;

	using CtiClientCommon;
	using CompactPhone;
	using CtiConsole;
	#endregion

	public class frmBusyLamps : Form
	{
		#region Constants
		/// <summary>
		/// Floor enforced by the Resize handler, together with MIN_WIDTH.
		/// </summary>
		private const int MIN_HEIGHT = 160;
		private const int MIN_WIDTH = 240;
		#endregion

		#region Members
		/// <summary>
		/// Holds one BLFPanel per tab, in the same order as tabBlfs.TabPages, so
		/// tabBlfs.SelectedIndex can index it directly. LayoutBlfs replaces the whole list.
		/// </summary>
		ArrayList m_blfPanels = ArrayList.Synchronized(new ArrayList());

		ICtiClient m_client;
		/// <summary>
		/// Set only by Shutdown. While it is false, the Closing handler cancels the close and hides
		/// the form instead.
		/// </summary>
		bool stopping = false;
		#endregion

		#region Designer Code
        private TabControl tabBlfs;
		private ContextMenu cmAction;
		private MenuItem cmDial;
		private MenuItem cmVoiceMail;
		private MenuItem menuItem2;
		private MenuItem cmTransfer;
		private MenuItem cmXfrSup;
		private MenuItem cmXfrBlind;
		private MenuItem cmConf;
		private MenuItem menuItem3;
		private MenuItem cmVoiceOver;
		private MenuItem cmCamp;
		private MenuItem cmRedirect;
		private MenuItem cmPickup;
		private MenuItem menuItem4;
		private MenuItem cmEmail;
		private MenuItem cmQuick;
		private MenuItem cmNote;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the tab control and the shared action menu. The two transfer items sit in a
		/// submenu under cmTransfer and carry their own Index values, starting again from 0.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBusyLamps));
			this.tabBlfs = new TabControl();
			this.cmAction = new ContextMenu();
			this.cmDial = new MenuItem();
			this.cmVoiceMail = new MenuItem();
			this.menuItem2 = new MenuItem();
			this.cmTransfer = new MenuItem();
			this.cmXfrSup = new MenuItem();
			this.cmXfrBlind = new MenuItem();
			this.cmConf = new MenuItem();
			this.menuItem3 = new MenuItem();
			this.cmVoiceOver = new MenuItem();
			this.cmCamp = new MenuItem();
			this.cmRedirect = new MenuItem();
			this.cmPickup = new MenuItem();
			this.menuItem4 = new MenuItem();
			this.cmEmail = new MenuItem();
			this.cmQuick = new MenuItem();
			this.cmNote = new MenuItem();
			this.SuspendLayout();
			// 
			// tabBlfs
			// 
			resources.ApplyResources(this.tabBlfs, "tabBlfs");
			this.tabBlfs.Name = "tabBlfs";
			this.tabBlfs.SelectedIndex = 0;
			// 
			// cmAction
			// 
			this.cmAction.MenuItems.AddRange(new MenuItem[] {
				this.cmDial,
				this.cmVoiceMail,
				this.menuItem2,
				this.cmTransfer,
				this.cmConf,
				this.menuItem3,
				this.cmVoiceOver,
				this.cmCamp,
				this.cmRedirect,
				this.cmPickup,
				this.menuItem4,
				this.cmEmail,
				this.cmQuick,
				this.cmNote});
			this.cmAction.Popup += new EventHandler(this.cmAction_Popup);
			// 
			// cmDial
			// 
			this.cmDial.Index = 0;
			resources.ApplyResources(this.cmDial, "cmDial");
			this.cmDial.Click += new EventHandler(this.cmDial_Click);
			// 
			// cmVoiceMail
			// 
			this.cmVoiceMail.Index = 1;
			resources.ApplyResources(this.cmVoiceMail, "cmVoiceMail");
			this.cmVoiceMail.Click += new EventHandler(this.cmVoiceMail_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// cmTransfer
			// 
			this.cmTransfer.Index = 3;
			this.cmTransfer.MenuItems.AddRange(new MenuItem[] {
				this.cmXfrSup,
				this.cmXfrBlind});
			resources.ApplyResources(this.cmTransfer, "cmTransfer");
			// 
			// cmXfrSup
			// 
			this.cmXfrSup.Index = 0;
			resources.ApplyResources(this.cmXfrSup, "cmXfrSup");
			this.cmXfrSup.Click += new EventHandler(this.cmXfrSup_Click);
			// 
			// cmXfrBlind
			// 
			this.cmXfrBlind.Index = 1;
			resources.ApplyResources(this.cmXfrBlind, "cmXfrBlind");
			this.cmXfrBlind.Click += new EventHandler(this.cmXfrBlind_Click);
			// 
			// cmConf
			// 
			this.cmConf.Index = 4;
			resources.ApplyResources(this.cmConf, "cmConf");
			this.cmConf.Click += new EventHandler(this.cmConf_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 5;
			resources.ApplyResources(this.menuItem3, "menuItem3");
			// 
			// cmVoiceOver
			// 
			this.cmVoiceOver.Index = 6;
			resources.ApplyResources(this.cmVoiceOver, "cmVoiceOver");
			this.cmVoiceOver.Click += new EventHandler(this.cmVoiceOver_Click);
			// 
			// cmCamp
			// 
			this.cmCamp.Index = 7;
			resources.ApplyResources(this.cmCamp, "cmCamp");
			this.cmCamp.Click += new EventHandler(this.cmCamp_Click);
			// 
			// cmRedirect
			// 
			this.cmRedirect.Index = 8;
			resources.ApplyResources(this.cmRedirect, "cmRedirect");
			this.cmRedirect.Click += new EventHandler(this.cmRedirect_Click);
			// 
			// cmPickup
			// 
			this.cmPickup.Index = 9;
			resources.ApplyResources(this.cmPickup, "cmPickup");
			this.cmPickup.Click += new EventHandler(this.cmPickup_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 10;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// cmEmail
			// 
			this.cmEmail.Index = 11;
			resources.ApplyResources(this.cmEmail, "cmEmail");
			this.cmEmail.Click += new EventHandler(this.cmEmail_Click);
			// 
			// cmQuick
			// 
			this.cmQuick.Index = 12;
			resources.ApplyResources(this.cmQuick, "cmQuick");
			this.cmQuick.Click += new EventHandler(this.cmQuick_Click);
			// 
			// cmNote
			// 
			this.cmNote.Index = 13;
			resources.ApplyResources(this.cmNote, "cmNote");
			this.cmNote.Click += new EventHandler(this.cmNote_Click);
			// 
			// frmBusyLamps
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tabBlfs);
			this.Name = "frmBusyLamps";
			this.Load += new EventHandler(this.frmBusyLamps_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region VS Constructors
		/*Constructor*/
		public frmBusyLamps(ICtiClient owner)
		{
			// Runs first, because the handlers subscribed below use tabBlfs and the menu items
			// that it creates.
			InitializeComponent();

			m_client = owner;

			this.Resize += new EventHandler(frmBusyLamps_Resize);
            this.Closing += new CancelEventHandler(frmBusyLamps_Closing);
            // Client events may be raised off the UI thread; BlfChange and ContactChanged marshal
            // themselves back through InvokeRequired.
            m_client.BlfChange += new DeviceChangeEvent(this.BlfChange);
            m_client.CompanyListener.EntryChanged += new EntryChangedEvent(this.ContactChanged);
			
		}

        #endregion

        #region Startup & Shutdown
        public void Shutdown()
		{
			// The flag must be set before Close, or frmBusyLamps_Closing would cancel the close
			// and only hide the form.
			this.stopping = true;
			this.Close();
		}
		#endregion

		#region Public Interface
		/// <summary>
		/// Rebuilds every tab from the client's current groups. Each number in a group is looked up
		/// in the device list, and numbers with no match are skipped: a group listing 100, 101 and
		/// 999, where only 100 and 101 are known, gets a panel with two lamps.
		/// </summary>
		public void LayoutBlfs()
		{
			TabPage tab;
			BLFPanel blfs;

			DeviceDescriptorList devices = this.m_client.GetDevices();

            this.tabBlfs.TabPages.Clear();

			// A new list, not a cleared one, so its indexes line up with the tabs added below.
			this.m_blfPanels = ArrayList.Synchronized(new ArrayList());
			EventHandler clickEvent = new EventHandler(this.blfPanel_Click);
			
			// With no current groups, the group named "All" is added to the client's
			// CurrentBlfGroups. That changes the client's state as well as this layout. If no such
			// group exists, no tabs are created.
			if (m_client.CurrentBlfGroups.Count == 0)
			{
				BlfGroup all = m_client.BlfGroups.FindByName("All");
				if (all != null)
				{
					m_client.CurrentBlfGroups.Add(all);
				}
			}

			foreach(BlfGroup bg in m_client.CurrentBlfGroups)
			{
				tab = new TabPage(bg.Name);
				this.tabBlfs.TabPages.Add(tab);

				blfs = new BLFPanel(m_client);
				blfs.ContextMenu = this.cmAction;
				blfs.Dock = DockStyle.Fill;
				tab.Controls.Add(blfs);
				blfs.Click += clickEvent;
				
				foreach (string number in bg.DeviceNames)
				{
					DeviceDescriptor dev = devices.Find(number);
					if (dev != null)
						blfs.AddLamp(dev);
				}
				// Sorting runs once, after all lamps are added, in the order the client's BlfSort
				// setting chooses.
				blfs.SortLamps(m_client.BlfSort);

				m_blfPanels.Add(blfs);
			}
		}
		#endregion
	
		#region Events
		/// <summary>
		/// The selected lamp on the visible tab's panel. It is null when no tab is selected, when
		/// the index falls outside m_blfPanels, or when the panel has no current lamp.
		/// </summary>
		private DeviceDescriptor CurrentDevice
		{
			get
			{
				DeviceDescriptor dev = null;

				if (this.tabBlfs.SelectedIndex >= 0 &&
					this.tabBlfs.SelectedIndex < this.m_blfPanels.Count)
				{
					BLFPanel blfs = (BLFPanel)this.m_blfPanels[this.tabBlfs.SelectedIndex];
					dev = blfs.CurrentLamp;
				}
				return dev;
			}
		}

		/// <summary>
		/// With no active call, a click picks up a ringing device and dials any other state. During
		/// a call, an idle target gets a transfer whose blind flag comes from OneTouchTransfer, and
		/// a target in any other state is handled by DoubleClickBehavior.
		/// </summary>
		private void blfPanel_Click(object sender, EventArgs e)
		{
			DeviceDescriptor dev = this.CurrentDevice;

			if (dev == null)
			{
				Console.WriteLine("BLF Click on no device");
				return;
			}

			Console.WriteLine("BLF Click on " + dev.Number);
			
			//Don't have an active call
			if (this.m_client.ActiveCall == null)
			{
				if (dev.CurrentState == DeviceStates.Ringing)
				{
					this.m_client.InitiatePickup(dev.Number, false);
				}
				else
				{
					this.m_client.InitiateDial(dev.Number);
				}
			}
			//Otherwise we are making a transfer
			else
			{
				if (dev.CurrentState == DeviceStates.Idle)
				{
					this.m_client.InitiateTransfer(dev.Number, this.m_client.OneTouchTransfer);
				}
				else
				{
					switch (this.m_client.DoubleClickBehavior)
					{
						case DoubleClickActions.CampOn:
							this.m_client.InitiateTransfer(dev.Number, true);
							break;
						case DoubleClickActions.VoiceMail:
							// The voicemail choice does nothing when voicemail is disabled on the
							// client.
							if (this.m_client.VoiceMailEnabled)
								this.m_client.VoiceMailTransfer(dev.Number);
							break;
						case DoubleClickActions.VoiceOver:
							this.m_client.InitiateVoiceOver(dev.Number);
							break;
						default:
							//Do nothing
							break;
					}
				}
			}
		}

		/// <summary>
		/// Tabs and device monitoring are set up only while no tabs exist. A form that was hidden
		/// and shown again keeps its existing layout.
		/// </summary>
		private void frmBusyLamps_Load(object sender, EventArgs e)
		{
			if (this.tabBlfs.TabCount == 0)
			{
				this.LayoutBlfs();
				m_client.MonitorAllDevices();
			}
		}

		/// <summary>
		/// When called off the UI thread, the method posts itself with BeginInvoke and returns at
		/// once, so the raising thread does not wait. On the UI thread it forwards the change to
		/// every panel.
		/// </summary>
		private void BlfChange(DeviceDescriptor dev, DeviceStates state, string desc)
		{
			if (InvokeRequired)
			{
				DeviceChangeEvent evt = new DeviceChangeEvent(this.BlfChange);
				this.BeginInvoke(evt, new object[] { dev, state, desc });
				return;
			}

			foreach(BLFPanel blfs in this.m_blfPanels)
				blfs.BlfChange(dev, state, desc);
		}

		/// <summary>
		/// Uses the same UI-thread re-post as BlfChange, then has every panel refresh its note from
		/// the changed contact.
		/// </summary>
		private void ContactChanged(ContactItem entry)
		{
			if (InvokeRequired)
			{
				EntryChangedEvent evt = new EntryChangedEvent(this.ContactChanged);
				this.BeginInvoke(evt, new object[] { entry });
				return;
			}

			for (int i=0; i<this.m_blfPanels.Count; i++)
				((BLFPanel)this.m_blfPanels[i]).UpdateNote(entry);
		}

		#region Context Menu Commands
		/// <summary>
		/// Each menu command resolves the current device, ignores a null or empty number, and logs
		/// any exception instead of letting it reach the menu.
		/// </summary>
		private void cmDial_Click(object sender, System.EventArgs e)
		{
			try
			{
				DeviceDescriptor dev = this.CurrentDevice;
				if (dev != null)
				{
					string number = dev.Number;
					if (number != null && number.Length > 0)
					{
						this.m_client.InitiateDial(number);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Error transfer from BLF: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Dials voicemail when no call is active, and otherwise transfers the active call to the
		/// device's voicemail.
		/// </summary>
		private void cmVoiceMail_Click(object sender, System.EventArgs e)
		{
			try
			{
				DeviceDescriptor dev = this.CurrentDevice;
				if (dev != null)
				{
					string number = dev.Number;
					if (number != null && number.Length > 0)
					{
						if (m_client.ActiveCall == null)
						{
							m_client.VoiceMailDial(number);
						}
						else
						{
							m_client.VoiceMailTransfer(number);
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Error voicemail from BLF: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmXfrSup_Click(object sender, System.EventArgs e)
		{
			this.StartTransfer(false);
		}

		private void cmXfrBlind_Click(object sender, System.EventArgs e)
		{
			this.StartTransfer(true);
		}

		/// <summary>
		/// Shared by the supervised (false) and blind (true) menu items, which differ only in the
		/// flag passed on to InitiateTransfer.
		/// </summary>
		private void StartTransfer(bool blind)
		{
			try
			{
				DeviceDescriptor dev = this.CurrentDevice;
				if (dev != null)
				{
					string number = dev.Number;
					if (number != null && number.Length > 0)
					{
						this.m_client.InitiateTransfer(number, blind);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Error transfer from BLF: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmConf_Click(object sender, System.EventArgs e)
		{
			try
			{
				DeviceDescriptor dev = this.CurrentDevice;
				if (dev != null)
				{
					string number = dev.Number;
					if (number != null && number.Length > 0)
					{
						this.m_client.InitiateConference(number);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Error conference from BLF: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmVoiceOver_Click(object sender, System.EventArgs e)
		{
			try
			{
				DeviceDescriptor dev = this.CurrentDevice;
				if (dev != null)
				{
					string number = dev.Number;
					if (number != null && number.Length > 0)
					{
						this.m_client.InitiateVoiceOver(number);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Error voice over from BLF: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmCamp_Click(object sender, System.EventArgs e)
		{
			try
			{
				DeviceDescriptor dev = this.CurrentDevice;
				if (dev != null)
				{
					string number = dev.Number;
					if (number != null && number.Length > 0)
					{
						this.m_client.InitiateCamp(number);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Error camp-on from BLF: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmRedirect_Click(object sender, System.EventArgs e)
		{
		}

		private void cmPickup_Click(object sender, System.EventArgs e)
		{
			try
			{
				DeviceDescriptor dev = this.CurrentDevice;
				if (dev != null)
				{
					string number = dev.Number;
					if (number != null && number.Length > 0)
					{
						// The second argument is true only when the device type is Dn.
						this.m_client.InitiatePickup(number, (dev.DeviceType == DeviceTypes.Dn));
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Error pickup from BLF: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmEmail_Click(object sender, System.EventArgs e)
		{
			try
			{
                if (this.CurrentDevice != null)
                {
                    // The contact is found by the device number, and its EMail value is handed to
                    // the client without further checks.
                    ContactItem item = this.m_client.FindContactByPhone(this.CurrentDevice.Number);
                    if (item != null)
                    {
                        m_client.CreateEMail(item.EMail);
                    }
                }
			}
			catch (Exception ex)
			{
				LogUtil.Log("Error sending email from BLF: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmQuick_Click(object sender, System.EventArgs e)
		{
			DeviceDescriptor dev = this.CurrentDevice;
			if (dev == null)
				return;
		}

		/// <summary>
		/// Opens a modal note editor seeded with the selected panel's note. On OK it saves through
		/// that panel, then looks up the contact and pushes it to the other panels, because no
		/// event reports this edit. The dialog is disposed whatever the result.
		/// </summary>
		private void cmNote_Click(object sender, System.EventArgs e)
		{
			if (this.tabBlfs.SelectedIndex >= 0 &&
				this.tabBlfs.SelectedIndex < this.m_blfPanels.Count)
			{
				BLFPanel blfs = (BLFPanel)this.m_blfPanels[this.tabBlfs.SelectedIndex];
				if (blfs.CurrentLamp == null)
					return;

				frmNote dlgNote = new frmNote();

				if (this.m_client.IsTypeB)
				{
					dlgNote.SetTypeB();
				}

				dlgNote.Note = blfs.GetNote();
				dlgNote.TopMost = true;
				DialogResult result = dlgNote.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					try
					{
						blfs.SetNote(dlgNote.Note);

						//We don't have an event for this, so look it up now
						ContactItem entry = this.m_client.FindContactByPhone(blfs.CurrentLamp.Number);
						if (entry != null)
						{
							for (int i=0; i<this.m_blfPanels.Count; i++)
							{
								// The editing panel is skipped, since SetNote has already updated
								// it.
								if (!blfs.Equals(this.m_blfPanels[i]))
									((BLFPanel)this.m_blfPanels[i]).UpdateNote(entry);
							}
						}
					}
					catch (Exception err)
					{
						// A failure here is logged; the dialog is still disposed afterwards.
						LogUtil.Log("Update Note Error: " + err.Message);
					}
				}
				dlgNote.Dispose();
			}
		}
	
		/// <summary>
		/// Visibility follows HasCallControl; enabled state follows the feature mask and the
		/// target's state. For example, with Dial but not CompleteTransfer in the mask, an Idle
		/// device and voicemail on, Dial, VoiceMail, VoiceOver and Camp are enabled, while Transfer
		/// and Pickup are not.
		/// </summary>
		private void cmAction_Popup(object sender, EventArgs e)
		{
			DeviceDescriptor dev = this.CurrentDevice;

			bool hasCallControl = (m_client != null && m_client.HasCallControl);

			this.cmDial.Visible = hasCallControl;
			this.cmVoiceMail.Visible = hasCallControl;
			this.cmTransfer.Visible = hasCallControl;
			this.cmConf.Visible = hasCallControl;
			this.cmVoiceOver.Visible = hasCallControl;
			this.cmCamp.Visible = hasCallControl;
			this.cmPickup.Visible = hasCallControl;

			// With no client, an active destination or no selected lamp, every command is
			// disabled, including Email, Quick and Note.
			if (m_client == null || m_client.DestinationActive || dev == null)
			{
				this.cmDial.Enabled = false;
				this.cmVoiceMail.Enabled = false;
				this.cmTransfer.Enabled = false;
				this.cmConf.Enabled = false;
				this.cmVoiceOver.Enabled = false;
				this.cmCamp.Enabled = false;
				this.cmRedirect.Enabled = false;
				this.cmPickup.Enabled = false;
				this.cmEmail.Enabled = false;
				this.cmQuick.Enabled = false;
				this.cmNote.Enabled = false;
			}
			else
			{
				TelephonyFeatures mask = m_client.CurrentMask;

				this.cmDial.Enabled = ((int)(mask & TelephonyFeatures.Dial) != 0);
				this.cmTransfer.Enabled = ((int)(mask & TelephonyFeatures.CompleteTransfer) != 0);
				this.cmConf.Enabled = ((int)(mask & TelephonyFeatures.Conference) != 0);

				this.cmVoiceMail.Enabled = ((this.cmDial.Enabled || this.cmTransfer.Enabled) && m_client.VoiceMailEnabled);
				// Voice-over and camp-on need both dial permission and an idle target; pickup
				// below needs a ringing one.
				this.cmVoiceOver.Enabled = (this.cmDial.Enabled && dev.CurrentState == DeviceStates.Idle);
				this.cmCamp.Enabled = (this.cmDial.Enabled && dev.CurrentState == DeviceStates.Idle);
				this.cmRedirect.Enabled = ((int)(mask & TelephonyFeatures.Redirect) != 0);
				this.cmPickup.Enabled = (this.cmDial.Enabled && dev.CurrentState == DeviceStates.Ringing);
				// Email starts disabled and is enabled only when the contact for this number has a
				// non-empty address.
				this.cmEmail.Enabled = false;

				ContactItem item = m_client.FindContactByPhone(dev.Number);
				if (item != null && item.EMail != null && item.EMail.Length > 0)
				{
					this.cmEmail.Enabled = true;
				}
				this.cmNote.Enabled = false;
				// Note editing depends only on the user's directory-edit right, not on the feature
				// mask.
				if (m_client.CurrentUser != null && 
					this.m_client.CurrentUser.CanEditDirectory)
				{
					this.cmNote.Enabled = true;
				}
			}
		}
		#endregion

		#region Form Events
		/// <summary>
		/// Clamps the size to the minimums. Setting Width or Height raises Resize again, but that
		/// second pass finds the size valid and changes nothing.
		/// </summary>
		private void frmBusyLamps_Resize(object sender, EventArgs e)
		{
			if (this.Width < MIN_WIDTH)
				this.Width = MIN_WIDTH;
			if (this.Height < MIN_HEIGHT)
				this.Height = MIN_HEIGHT;
		}

		/// <summary>
		/// Hiding instead of closing keeps the form, its panels and its client subscriptions alive
		/// so the form can be shown again.
		/// </summary>
		private void frmBusyLamps_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!this.stopping)
			{
				e.Cancel = true;
				this.Hide();
			}
		}
		#endregion
		#endregion

        #region Presence
        /// <summary>
        /// Passes one presence change to each panel. An exception is logged through the client and
        /// ends the loop, so the remaining panels are not updated.
        /// </summary>
        public void UpdatePresence(PresenceCommon.PresenceContactItem item)
        {
            try
            {
                foreach (Control panel in m_blfPanels)
                {
                    if (panel is BLFPanel)
                    {
                        ((BLFPanel)panel).UpdatePresence(item);
                    }
                }
            }
            catch (Exception ex)
            {
                m_client.Log("frmBusyLamps.UpdatePresence: " + ex.Message);
            }
        }

        /// <summary>
        /// Same as the single-item overload, but passes a whole table of presence entries to each
        /// panel in one call.
        /// </summary>
        public void UpdatePresence(Hashtable items)
        {
            try
            {
                foreach (Control panel in m_blfPanels)
                {
                    if (panel is BLFPanel)
                    {
                        ((BLFPanel)panel).UpdatePresence(items);
                    }
                }
            }
            catch (Exception ex)
            {
                m_client.Log("frmBusyLamps.UpdatePresence: " + ex.Message);
            }
        }

        #endregion
    }
}
