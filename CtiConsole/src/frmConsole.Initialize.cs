using System;
using TCONTROL = System.Windows.Forms.Timer;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;

namespace CtiConsole
{
	/// <summary>
	/// The frmConsole members that the console's other pieces call and that no copy of frmConsole holds:
	/// the setup the constructors run (Initialize, InitForm, BindButtons), the button states
	/// (EnableButtons), the orbit, presence and voicemail set-up, and the small helpers of the
	/// call panels. They do for the console's own controls what 055 frmAssist's counterparts do.
	/// </summary>
	public partial class frmConsole
	{
		/// <summary>
		/// Runs once from the constructors, after InitializeComponent: the panel lists, the orbit
		/// list and the trial timer, which checks the trial period every minute from now on.
		/// </summary>
		private void Initialize()
		{
			m_callPanels = new ArrayList();
			m_blfPanels = new ArrayList();
			monitoredOrbits = new SortedList();
			tmrTrialPeriod = new TCONTROL(this.components);
			tmrTrialPeriod.Interval = 60000;
			tmrTrialPeriod.Tick += new EventHandler(tmrTrialPeriod_Tick);
			tmrTrialPeriod.Enabled = true;
		}

		/// <summary>
		/// Applies the client's settings to the window (Load and a forced ReloadPreferences): the
		/// colours of the panels, the title, the presence panel and the orbit strip.
		/// </summary>
		private void InitForm()
		{
			try
			{
				if (m_client == null)
					return;
				if (m_client.CurSettings != null && m_client.CurSettings.GradientStart != 0 && m_client.CurSettings.GradientEnd != 0)
				{
					Color cStart = Color.FromArgb(m_client.CurSettings.GradientStart);
					Color cEnd = Color.FromArgb(m_client.CurSettings.GradientEnd);
					elRichPanel1.HeaderStyle.BackgroundStyle.GradientStartColor = cStart;
					elRichPanel1.HeaderStyle.BackgroundStyle.GradientEndColor = cEnd;
					elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = cStart;
					elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = cEnd;
				}
				SetTitle();
				InitPresencePanel();
				UpdatePresenceButton();
				InitOrbits(m_client.EnhancedPark && m_client.CurSettings.EnhancedParkSettings.DisplayParkMonitoring);
				MinimumWidth = GetMinimumWidth();
				MaximumWidth = GetMaximumWidth();
			}
			catch (Exception ex)
			{
				Log("Form1.InitForm: " + ex.Message);
			}
		}

		/// <summary>Binds each function key of the client to the console button of the same function.</summary>
		private void BindButtons()
		{
			AcceleratorKey[] aKeys = m_client.FunctionKeys;
			TelephonyFeatures sf = m_client.SupportedFeatures;
			for (int i = 0; i < aKeys.Length; i++)
			{
				aKeys[i].Locked = false;
				aKeys[i].Action = null;
				switch (aKeys[i].Function)
				{
					case Accelerators.Answer: aKeys[i].Action = btnAns; break;
					case Accelerators.Hold: aKeys[i].Action = btnHold; break;
					case Accelerators.Transfer: aKeys[i].Action = btnTransfer; break;
					case Accelerators.Drop: aKeys[i].Action = btnDrop; break;
					case Accelerators.Dial: aKeys[i].Action = btnDial; break;
					case Accelerators.Conference: aKeys[i].Action = btnConf; break;
					case Accelerators.Message: aKeys[i].Action = btnMsg; break;
					case Accelerators.Record: aKeys[i].Action = btnRecord; break;
					case Accelerators.Page: aKeys[i].Action = btnPage; break;
					case Accelerators.Park: aKeys[i].Action = btnPark; break;
					case Accelerators.Unpark: aKeys[i].Action = btnUnpark; break;
					case Accelerators.Night: aKeys[i].Action = btnNight; break;
					case Accelerators.Forward: aKeys[i].Action = btnFwd; break;
					case Accelerators.Pickup: aKeys[i].Action = btnDirPickup; break;
					case Accelerators.GroupPickup: aKeys[i].Action = btnGrpPickup; break;
					case Accelerators.GroupPickupOther: aKeys[i].Action = btnOtherGrp; break;
					case Accelerators.DND: aKeys[i].Action = btnDND; break;
					case Accelerators.CustomMessage: aKeys[i].Action = btnCustMsg; break;
					case Accelerators.Barge: aKeys[i].Action = btnBarge; break;
					case Accelerators.BackgroundMusic: aKeys[i].Action = btnMusic; break;
					case Accelerators.VoiceOver: aKeys[i].Action = btnVoiceOver; break;
					case Accelerators.VoiceAnnounce: aKeys[i].Action = btnVAnnounce; break;
					case Accelerators.CallbackRequest:
						if ((sf & TelephonyFeatures.CallbackRequest) != 0)
							aKeys[i].Action = btnCBReq;
						break;
					case Accelerators.AutoCallback:
						if ((sf & TelephonyFeatures.AutoCallback) != 0)
							aKeys[i].Action = btnAutoCB;
						break;
					case Accelerators.AutoRedial:
						if ((sf & TelephonyFeatures.AutoRedial) != 0)
							aKeys[i].Action = btnAutoRedial;
						break;
					case Accelerators.LastNumberRedial: aKeys[i].Action = btnRedial; break;
					case Accelerators.Redirect: aKeys[i].Action = btnRedirect; break;
					case Accelerators.VoiceMail: aKeys[i].Action = btnVoiceMail; break;
					case Accelerators.Note: aKeys[i].Action = btnNote; break;
					case Accelerators.PhoneMsg: aKeys[i].Action = btnPhoneMsg; break;
					case Accelerators.Video: aKeys[i].Action = btnVideo; break;
					case Accelerators.Whiteboard: aKeys[i].Action = btnWhiteboard; break;
					case Accelerators.Sharing: aKeys[i].Action = btnShare; break;
					case Accelerators.Chat: aKeys[i].Action = btnChat; break;
					case Accelerators.FTP: aKeys[i].Action = btnFTP; break;
					case Accelerators.SwitchLogin: aKeys[i].Action = btnSwitch; break;
					case Accelerators.PhoneImage: aKeys[i].Action = btnPhoneImage; break;
					case Accelerators.Headset: aKeys[i].Action = btnHead; break;
					case Accelerators.CustomWindow: aKeys[i].Action = btnCustomWindow; break;
					case Accelerators.XLMeeting: aKeys[i].Action = btnXLMeeting; break;
					case Accelerators.DataConference: aKeys[i].Action = btnDataConf; break;
					case Accelerators.IM: aKeys[i].Action = btnIM; break;
					default:
						LogUtil.Log("Form1.BindButtons:  Ignore {0}", aKeys[i].Function);
						break;
				}
			}
		}

		/// <summary>
		/// Enables the call buttons from the client's feature mask. While a destination is being
		/// chosen (transfer, park…) every call button is off.
		/// </summary>
		private void EnableButtons(TelephonyFeatures mask)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new EnableCommandsEvent(EnableButtons), new object[] { mask });
				return;
			}
			m_lastMask = mask;
			try
			{
				bool free = m_client != null && !m_client.DestinationActive;
				btnAns.Enabled = free && (mask & TelephonyFeatures.Answer) != 0;
				btnHold.Enabled = free && (mask & TelephonyFeatures.Hold) != 0;
				btnTransfer.Enabled = free && (mask & TelephonyFeatures.Transfer) != 0;
				btnDrop.Enabled = free && (mask & TelephonyFeatures.Drop) != 0;
				btnDial.Enabled = free && (mask & TelephonyFeatures.Dial) != 0;
				btnConf.Enabled = free && (mask & TelephonyFeatures.Conference) != 0;
				btnPage.Enabled = free && (mask & TelephonyFeatures.Page) != 0;
				btnPark.Enabled = free && (mask & TelephonyFeatures.Park) != 0;
				btnUnpark.Enabled = free && (mask & TelephonyFeatures.Unpark) != 0;
				btnFwd.Enabled = free && (mask & TelephonyFeatures.Forward) != 0;
				btnDND.Enabled = free && (mask & TelephonyFeatures.DoNotDisturb) != 0;
				btnDirPickup.Enabled = free && (mask & TelephonyFeatures.Pickup) != 0;
				btnGrpPickup.Enabled = btnDirPickup.Enabled;
				btnOtherGrp.Enabled = btnDirPickup.Enabled;
				btnBarge.Enabled = free && (mask & TelephonyFeatures.BargeIn) != 0;
				btnMusic.Enabled = free && (mask & TelephonyFeatures.BackgroundMusic) != 0;
				btnVoiceOver.Enabled = free && (mask & TelephonyFeatures.VoiceOver) != 0;
				btnVAnnounce.Enabled = btnVoiceOver.Enabled;
				btnCustMsg.Enabled = free && (mask & TelephonyFeatures.CustomMessage) != 0;
				btnAutoCB.Enabled = free && (mask & TelephonyFeatures.AutoCallback) != 0;
				btnAutoRedial.Enabled = free && (mask & TelephonyFeatures.AutoRedial) != 0;
				btnCBReq.Enabled = free && (mask & TelephonyFeatures.CallbackRequest) != 0;
				btnRedirect.Enabled = free && (mask & TelephonyFeatures.Redirect) != 0;
				btnVoiceMail.Enabled = free && (mask & TelephonyFeatures.VoiceMail) != 0;
				btnNight.Enabled = free && (mask & TelephonyFeatures.NightMode) != 0;
				btnRedial.Enabled = btnDial.Enabled && !btnDrop.Enabled;
				btnRecord.Enabled = free && m_client.CanRecord && m_client.ActiveEntry != null;
				btnNote.Enabled = btnDrop.Enabled;
				btnIM.Enabled = free && m_client.EnhancedChat && m_client.CanChat;
				btnSwitch.Enabled = free && m_client.CanSwitchLogin && m_client.Calls.Count == 0;
				btnPhoneImage.Enabled = free && !m_client.CtiMode && !m_client.IsSL;
				btnCustomWindow.Enabled = free && m_client.AllowCustomWindow;
				btnHead.Enabled = free && m_client.CanToggleHeadset;
				btnDataConf.Enabled = m_client.CanDataConference;
				btnVideo.Enabled = m_client.HasVideo;
			}
			catch (Exception ex)
			{
				Log("Form1.EnableButtons: " + ex.Message);
			}
		}

		/// <summary>Repaints the button strip and applies the last mask again (after the preferences).</summary>
		private void InvalidateButtons()
		{
			EnableButtons(m_lastMask);
			tsButtons.Invalidate();
		}

		public void InitVmHandler()
		{
			try
			{
				if (m_client.VmHandler != null)
				{
					// The mailbox id is the device number unless BelnetiaVM is set.
					string id = (!m_client.BelnetiaVM) ?
						m_client.CurrentDevice.Number :
						m_client.CurSettings.BelnetiaVmSettings.BelnetiaID;
					m_client.VmHandler.Startup(id, m_client.CurSettings.EnhancedVMSettings.Password);
					m_client.VmHandler.VmMessageBegin += new VmStringEvent(VmHandler_VmMessageBegin);
					m_client.VmHandler.VmMessageEnd += new VmVoidEvent(VmHandler_VmMessageEnd);
				}
				VmInitPending = false;
			}
			catch (Exception ex)
			{
				Log("Form1.InitVmHandler: " + ex.Message);
			}
		}

		/// <summary>Shows the presence panel, with the user's picture where profile images are allowed.</summary>
		public void InitPresencePanel()
		{
			try
			{
				pnlPresence.Visible = m_client != null;
				picProfile.Visible = m_client != null && m_client.AllowProfileImages;
				btnPresence.Visible = m_client != null && m_client.PresenceAllowed;
			}
			catch (Exception ex)
			{
				Log("Form1.InitPresencePanel: " + ex.Message);
			}
		}

		public void LayoutBlfs()
		{
			LayoutBlfs(true);
		}

		/// <summary>
		/// Shows the orbit strip with a button per monitored orbit of the settings (and the valet
		/// button), and follows the orbits' park events; hidden when monitoring is off.
		/// </summary>
		private void InitOrbits(bool show)
		{
			try
			{
				if (m_client != null)
					m_client.OrbitChanged -= new ParkStateEvent(ParkOrbitChanged);
				if (!show)
				{
					pnlOrbits.Visible = false;
					return;
				}
				monitoredOrbits.Clear();
				foreach (int orbit in m_client.CurSettings.EnhancedParkSettings.MonitoredOrbits)
				{
					if (monitoredOrbits.ContainsKey(orbit))
						continue;
					OrbitData od = new OrbitData();
					od.Button = GetNewOrbitButton(orbit);
					od.Transient = false;
					monitoredOrbits.Add(orbit, od);
				}
				m_client.OrbitChanged += new ParkStateEvent(ParkOrbitChanged);
				LayoutParkingLot();
			}
			catch (Exception ex)
			{
				LogUtil.Log("Form1.InitOrbits: {0}", ex.Message);
			}
		}

		/// <summary>An empty orbit button: takes dropped calls, shows the parked call as tip; a click parks or unparks.</summary>
		private Button GetNewOrbitButton(int orbit)
		{
			Button b = new Button();
			b.Text = orbit.ToString();
			b.Size = new Size(btnValet.Width > 0 ? btnValet.Width : 40, btnValet.Height > 0 ? btnValet.Height : 23);
			b.ImageIndex = -1;
			b.AllowDrop = true;
			b.Click += new EventHandler(Orbit_Click);
			b.DragEnter += new DragEventHandler(OrbitDragEnter);
			b.DragDrop += new DragEventHandler(OrbitDragDrop);
			b.MouseEnter += new EventHandler(Orbit_MouseEnter);
			b.MouseLeave += new EventHandler(Orbit_MouseLeave);
			return b;
		}

		/// <summary>The tip of a parked orbit: parker, caller, orbit and time parked, tab-separated.</summary>
		private string GetOrbitTooltip(ParkChangeArgs args)
		{
			StringBuilder tip = new StringBuilder();
			try
			{
				if (args == null)
					return string.Empty;
				if (!string.IsNullOrEmpty(args.Parker))
				{
					tip.Append(args.Parker);
					ContactItem contact = m_client.FindContactByPhone(args.Parker);
					if (contact != null && !string.IsNullOrEmpty(contact.ExtensionName))
						tip.Append("/" + contact.ExtensionName);
					tip.Append("\t");
				}
				if (!string.IsNullOrEmpty(args.CallDetails.CallerID))
					tip.Append(m_client.Device.getDisplayableNumber(args.CallDetails.CallerID));
				if (!string.IsNullOrEmpty(args.CallDetails.CallerID) && !string.IsNullOrEmpty(args.CallDetails.CallerName))
					tip.Append("/");
				if (!string.IsNullOrEmpty(args.CallDetails.CallerName))
					tip.Append(args.CallDetails.CallerName);
				tip.Append("\t");
				tip.Append(global::Constants.Strings.Format(global::Constants.Strings.GetString("Parked_At"), args.Orbit));
				tip.Append("\t");
				tip.Append(convertSecondsToString(
					Convert.ToInt32(DateTime.Now.Subtract(args.CallDetails.LastStateChangeTime).TotalSeconds) - ServerTimeOffset));
			}
			catch (Exception ex)
			{
				LogUtil.Log("Form1.GetOrbitTooltip: {0}", ex.Message);
			}
			return tip.ToString();
		}

		/// <summary>Elapsed time as m:ss below an hour ("05:07"), h:mm:ss above.</summary>
		internal static string convertSecondsToString(long secs)
		{
			StringBuilder buf = new StringBuilder();
			if (secs < 0)
				secs = 0;
			if (secs > 3600)
			{
				buf.Append(secs / 3600);
				buf.Append(':');
				secs %= 3600;
			}
			long mm = secs / 60;
			if (mm < 10)
				buf.Append('0');
			buf.Append(mm);
			secs %= 60;
			buf.Append(':');
			if (secs < 10)
				buf.Append('0');
			buf.Append(secs);
			return buf.ToString();
		}

		/// <summary>The call panel that shows this call-table entry, or null.</summary>
		private CallPanel FindCallPanel(CallTableEntry entry)
		{
			if (entry == null)
				return null;
			if (entry.Equals(cpActive.Tag))
				return cpActive;
			foreach (CallPanel cp in m_callPanels)
			{
				if (entry.Equals(cp.Tag))
					return cp;
			}
			return null;
		}

		/// <summary>The narrowest width that still shows the header row: menu, presence, agent and window buttons.</summary>
		private int GetMinimumWidth()
		{
			int w = pnlMenu.Width + pnlHeaderButtons.Width + 2 * gripSize + 10;
			if (pnlPresence.Visible)
				w += pnlPresence.Width;
			if (pnlAgent.Visible)
				w += pnlAgent.Width;
			return w;
		}

		/// <summary>The widest the console may be made: the working area of its screen.</summary>
		private int GetMaximumWidth()
		{
			return Math.Max(GetMinimumWidth(), Screen.FromControl(this).WorkingArea.Width);
		}

		/// <summary>A directory entry changed: the lamps and speed dials show its new note and name.</summary>
		private void ContactChanged(ContactItem entry)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new EntryChangedEvent(ContactChanged), new object[] { entry });
				return;
			}
			try
			{
				foreach (object p in m_blfPanels)
				{
					if (p is BLFPanel)
						((BLFPanel)p).UpdateNote(entry);
				}
			}
			catch (Exception ex)
			{
				Log("Form1.ContactChanged: " + ex.Message);
			}
		}

		/// <summary>A lamp's device changed state: every busy-lamp tab shows the new state.</summary>
		private void BlfChange(DeviceDescriptor dev, DeviceStates state, string desc)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new DeviceChangeEvent(BlfChange), new object[] { dev, state, desc });
				return;
			}
			try
			{
				foreach (object p in m_blfPanels)
				{
					if (p is BLFPanel)
						((BLFPanel)p).BlfChange(dev, state, desc);
				}
			}
			catch (Exception ex)
			{
				Log("Form1.BlfChange: " + ex.Message);
			}
		}

		/// <summary>
		/// Called with each call-table refresh. The console keeps no table of quick messages that
		/// wait for a reply (the replies arrive through m_QMsgClient_ReplyReceived), so there is
		/// nothing that can time out here.
		/// </summary>
		private void CheckQMsgTimeouts()
		{
		}

		/// <summary>The update was downloaded: run the installer through ProcDelay after this program exits, then restart.</summary>
		private void _updater_UpdaterSavedEvent()
		{
			try
			{
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new UpdaterCommon.VoidDelegate(_updater_UpdaterSavedEvent));
					return;
				}
				if (_runInstaller)
				{
					LogUtil.Log("updater saved.");
					ProcessStartInfo psi = new ProcessStartInfo();
					psi.FileName = Path.Combine(LogUtil.WorkingFolder, "ProcDelay.exe");
					psi.Arguments = string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\"", "exe=" + _installerPath, "exeargs=/q:a",
						"pid=" + Process.GetCurrentProcess().Id.ToString(), "predelay=10", "wait=true");
					Process pd = Process.Start(psi);
					psi = new ProcessStartInfo();
					psi.FileName = Path.Combine(LogUtil.WorkingFolder, "ProcDelay.exe");
					psi.Arguments = string.Format("\"{0}\" \"{1}\" \"{2}\"", "exe=" + Application.ExecutablePath, "pid=" + pd.Id.ToString(), "predelay=-1");
					Process.Start(psi);
					this.m_client.ForceExit = true;
					this.Cursor = Cursors.WaitCursor;
					this.Refresh();
					this.Close();
				}
				else
				{
					this.Cursor = this.DefaultCursor;
					this.Refresh();
					MessageBox.Show("updater saved.");
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Form1._updater_UpdaterSavedEvent: " + ex.Message);
				this.Cursor = this.DefaultCursor;
				this.Refresh();
			}
		}

		/// <summary>
		/// Takes the busy-lamp tabs down before LayoutBlfs builds them again. The forms that a
		/// tab hosts (call log, directory, voicemail, abandoned calls) are only taken out of
		/// their panel, not disposed, so that LayoutBlfs can host them again or give them back
		/// their own window. With setPreferredTab the tab shown now becomes the preferred one.
		/// </summary>
		private void DisposeBlfs(bool setPreferredTab)
		{
			if (setPreferredTab && tabBlfs.SelectedTab != null && m_client != null && m_client.CurSettings != null)
				m_client.CurSettings.BlfSettings.PreferredGroup = tabBlfs.SelectedTab.Text;
			tabBlfs.Deselected -= new TabControlEventHandler(tabBlfs_Deselected);
			tabBlfs.Selected -= new TabControlEventHandler(tabBlfs_Selected);
			if (m_blfPanels == null)
				return;
			foreach (object p in m_blfPanels)
			{
				Control c = p as Control;
				if (c == null)
					continue;
				for (int i = c.Controls.Count - 1; i >= 0; i--)
				{
					if (c.Controls[i] is Form)
						c.Controls.RemoveAt(i);
				}
				if (c.Parent != null)
					c.Parent.Controls.Remove(c);
				c.Dispose();
			}
			m_blfPanels.Clear();
		}

		/// <summary>Gives a menu and its items the console's colours.</summary>
		private void FormatMenu(ToolStripMenuItem menu)
		{
			menu.BackColor = BackColor;
			menu.ForeColor = ForeColor;
			foreach (ToolStripItem item in menu.DropDownItems)
			{
				if (item is ToolStripMenuItem)
					FormatMenu((ToolStripMenuItem)item);
				else
				{
					item.BackColor = BackColor;
					item.ForeColor = ForeColor;
				}
			}
		}
	}
}
