/*
 * Handles the console's context-menu commands for the selected BLF button, sets the form up on
 * Load, moves client events onto the UI thread, and lays out the window on resize. Each command
 * handler reads CurrentDevice, checks its number, passes it to m_client and logs any exception
 * instead of letting it escape. frmConsole_Load wires the client events, loads images and sets
 * m_loaded last, after the BLF events are hooked and the layout is done. PresenceReadyEvent checks
 * m_loaded and Visible before it refreshes presence, and it finishes the voicemail setup that Load
 * put off through VmInitPending.
 */
#define NOBLFCONTEXT

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using CtiClientCommon;

using VelraLin;

using Constants;


using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;

using ElriNia;

using PresenceClient;
using PresenceCommon;
using ClientUpdater;
using UpdaterCommon;

namespace CtiConsole 
{
	public partial class frmConsole : Form, IConsoleForm 
	{
		/// <summary>
		/// Application command to add a note to the selected item.
		/// </summary>
		private void cmNote_Click(object sender, EventArgs e) 
		{
			// Acts only when the selected tab index also indexes m_blfPanels, that entry is a
			// BLFPanel, and the panel has a current lamp; tab order and panel list order are
			// treated as parallel.
			try
			{
				if (this.tabBlfs.SelectedIndex >= 0 && this.tabBlfs.SelectedIndex < this.m_blfPanels.Count)
				{
					if (m_blfPanels[tabBlfs.SelectedIndex] is BLFPanel)
					{
						BLFPanel item = (BLFPanel)this.m_blfPanels[this.tabBlfs.SelectedIndex];
						if (item.CurrentLamp != null)
						{
							frmNote dlg = new frmNote();
							// The TypeB variant is set on the dialog before it is seeded with the
							// panel's existing note.
							if (m_client.IsTypeB)
							{
								dlg.SetTypeB();
							}
							dlg.Note = item.GetNote();
							DialogResult result = dlg.ShowDialog(this);
							if (result == DialogResult.OK)
							{
								try
								{
									// The note is saved on the selected panel first, then pushed
									// to every other BLFPanel through UpdateNote; Equals skips the
									// source panel. If the lamp's number matches no contact, only
									// the selected panel changes.
									item.SetNote(dlg.Note);
									ContactItem c = m_client.FindContactByPhone(item.CurrentLamp.Number);
									if (c != null)
									{
										for (int i = 0; i < this.m_blfPanels.Count; ++i)
										{
											if (!item.Equals(m_blfPanels[i]) && m_blfPanels[i] is BLFPanel)
												((BLFPanel)m_blfPanels[i]).UpdateNote(c);
										}
									}
								}
								catch (Exception ex)
								{
									// This inner catch only logs, so a failed save still reaches
									// the Dispose below.
									LogUtil.Log("Update Note Error: " + ex.Message);
								}
							}
							dlg.Dispose();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.cmNote_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Application command to send a text message to the currently selected station.
		/// </summary>
		private void cmPhoneMsg_Click(object sender, EventArgs e) 
		{
			try
			{
				// With no selected device the command does nothing; the number is passed on
				// without an empty check.
				if (CurrentDevice != null)
				{
					this.m_client.SendPhoneMessage(CurrentDevice.Number);
				}
			}
			catch (Exception ex)
			{
				Log("Form1.cmPhoneMsg_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Application command to intiate a call pickup.
		/// </summary>
		private void cmPickup_Click(object sender, EventArgs e) 
		{
			try
			{
				// A null lamp or a null or empty number skips the pickup silently.
				DeviceDescriptor lamp = this.CurrentDevice;
				if (lamp != null)
				{
					string number = lamp.Number;
					if (number != null && number.Length > 0)
					{
						// The second argument is true only for DeviceTypes.Ordinary lamps.
						m_client.InitiatePickup(number, lamp.DeviceType == DeviceTypes.Ordinary);
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.cmPickup_Click: " + ex.Message);
				Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Opens the presence editor for the contact whose phone number matches the selected
		/// device; it needs both a contact match and a presence client.
		/// </summary>
		private void cmPresence_Click(object sender, EventArgs e) 
		{
			try 
			{
				if(CurrentDevice != null) 
				{
					ContactItem entry = m_client.FindContactByPhone(CurrentDevice.Number);
					if(entry != null && m_client.PresenceClient != null) 
					{
						// Stays null when there is no CTIManager, so EditUI is then called without
						// a voicemail interface.
						IVoiceMail rpIVM = null;
						if (m_client.CTIManager != null)
						{
							// With BelnetiaVM set, the voicemail interface is only fetched while the
							// voicemail device is signed in; otherwise EditUI gets null.
							if (m_client.BelnetiaVM)
							{
								if (m_client.VmHandler.VMDevice.VmIsSignedIn)
								{
									rpIVM = m_client.CTIManager.GetIVM(CurrentDevice.Number);
								}
							}
							else
								rpIVM = m_client.CTIManager.GetIVM(CurrentDevice.Number);
						}
						// Logs which case happened, so an editor opened without voicemail can be
						// traced to this device number.
						if (rpIVM == null)
							Log(string.Format("Form1.cmPresence_Click() ivm {0} = null", CurrentDevice.Number));
						else
							Log(string.Format("Form1.cmPresence_Click() got ivm {0}", CurrentDevice.Number));
						// The editor is keyed by the contact's UniqueID, not by the phone number.
						m_client.PresenceClient.EditUI(entry.UniqueID, rpIVM);
					}
				}
			} catch (Exception ex) {
				Log("Form1.cmPresence_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Application command to send quick message to the extension on the selected button
		/// </summary>
		private void cmQuick_Click(object sender, EventArgs e) 
		{
			try
			{
				if(CurrentDevice != null)
				{
					// QMsg is the quick-message processor that frmConsole_Load takes from
					// m_client.QuickMessageProcessing.
					QMsg.BeginMessage(CurrentDevice.Number);
				}
			}
			catch(Exception ex)
			{
				Log("Form1.cmQuick_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Application command to intiate a call redirect.
		/// </summary>
		private void cmRedirect_Click(object sender, EventArgs e) 
		{
			try
			{
				DeviceDescriptor lamp = this.CurrentDevice;
				if (lamp != null)
				{
					string number = lamp.Number;
					if (!string.IsNullOrEmpty(number))
					{
						// Uses the same null-or-empty rule as the other command handlers.
						m_client.InitiateRedirect(number);
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.cmRedirect_Click: " + ex.Message);
				Log(ex.StackTrace);
			}
		}

    private void cmRetrieveParkedCall_Click(object sender, System.EventArgs e)
    {
    }

    /// <summary>
		/// Display the RTC menu.
		/// </summary>
		private void cmRtc_Opening(object sender, CancelEventArgs e) 
		{
			try
			{
				// Cancelling the Opening event keeps the RTC menu from showing while m_rtcActive
				// is false.
				if (!m_rtcActive)
					e.Cancel = true;
			}
			catch (Exception ex)
			{
				Log("Form1.cmRtc_Opening: " + ex.Message);
			}
		}

		/// <summary>
		/// Application command to share desktop with the extension on the selected button
		/// </summary>
		private void cmShare_Click(object sender, EventArgs e) 
		{
			try
			{
				DeviceDescriptor lamp = this.CurrentDevice;
				if (lamp != null)
				{
					string number = lamp.Number;
					if (number != null && number.Length > 0)
					{
						// Opens a sharing window of session type FileTransfer for the selected
						// number.
						m_client.ShowSharingWindow(number, RtcSessionType.FileTransfer);
					}
				}
			}
			catch(Exception ex)
			{
				Log("Form1.cmShare_Click: " + ex.Message);
				Log(ex.StackTrace);
			}
		}

    private void cmStationPark_Click(object sender, System.EventArgs e)
    {
    }

    /// <summary>
		/// Application command to initiate video with the extension on the same button
		/// </summary>
		private void cmVideo_Click(object sender, EventArgs e) 
		{
			try
			{
				DeviceDescriptor lamp = this.CurrentDevice;
				if (lamp != null)
				{
					string number = lamp.Number;
					// Video also needs m_client.HasVideo; the window is opened with false as its
					// second argument.
					if (number != null && number.Length > 0 && this.m_client.HasVideo)
					{
						m_client.ShowVideoWindow(number, false);
					}
				}
			}
			catch(Exception ex)
			{
				Log("Form1.cmVideo_Click: " + ex.Message);
				Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Mirrors cmPresence_Click, including the voicemail lookup, but calls ListFutureEvents;
		/// Load labels this item with the PresenceViewEvents string.
		/// </summary>
		private void cmViewPresence_Click(object sender, EventArgs e) 
		{
			try 
			{
				if(CurrentDevice != null) 
				{
					ContactItem entry = m_client.FindContactByPhone(CurrentDevice.Number);
					if(entry != null && m_client.PresenceClient != null) 
					{
						IVoiceMail rpIVM = null;
						if (m_client.CTIManager != null)
						{
							// Same voicemail rule as cmPresence_Click: with BelnetiaVM, only fetch the
							// interface while signed in.
							if (m_client.BelnetiaVM)
							{
								if (m_client.VmHandler.VMDevice.VmIsSignedIn)
								{
									rpIVM = m_client.CTIManager.GetIVM(CurrentDevice.Number);
								}
							}
							else
								rpIVM = m_client.CTIManager.GetIVM(CurrentDevice.Number);
						}
						if (rpIVM == null)
							Log(string.Format("Form1.cmViewPresence_Click() ivm {0} = null", CurrentDevice.Number));
						else
							Log(string.Format("Form1.cmViewPresence_Click() got ivm {0}", CurrentDevice.Number));
						m_client.PresenceClient.ListFutureEvents(entry.UniqueID, rpIVM);
					}
				}
			} catch (Exception ex) {
				Log("Form1.cmViewPresence_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Remove the current BLF from the BLF list
		/// </summary>
		private void mnuRemove_Click(object sender, EventArgs e) 
		{
			try
			{
				DeviceDescriptor lamp = this.CurrentDevice;
				if (lamp != null)
				{
					// The BLF list is keyed by the lamp's Name, not its Number; IndexOf returns -1
					// for a name not in the list, and then nothing is removed.
					if (this.m_client.BlfList.IndexOf(lamp.Name) >= 0)
					{
						m_client.RemoveFromBlf(lamp.Name);
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.mnuRemove_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Transfer the active call to voicemail for the selected button
		/// </summary>
		private void cmVoiceMail_Click(object sender, EventArgs e) 
		{
			try
			{
				DeviceDescriptor lamp = this.CurrentDevice;
				if (lamp != null)
				{
					string number = lamp.Number;
					if (number != null && number.Length > 0)
					{
						// With no active call this dials the number's voicemail; with an active
						// call it transfers that call there instead.
						if (this.m_client.ActiveCall == null)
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
				Log("Form1.cmVoiceMail_Click: " + ex.Message);
				Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Application command to initiate a voice over call to the current BLF 
		/// </summary>
		private void cmVoiceOver_Click(object sender, EventArgs e) 
		{
			try
			{
				DeviceDescriptor lamp = this.CurrentDevice;
				if (lamp != null)
				{
					string number = lamp.Number;
					if (number != null && number.Length > 0)
					{
						m_client.InitiateVoiceOver(number);
					}
				}
			}
			catch(Exception ex)
			{
				Log("Form1.cmVoiceOver_Click: " + ex.Message);
				Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Application command to share whiteboard with the extension on the selected button
		/// </summary>
		private void cmWhiteboard_Click(object sender, EventArgs e) 
		{
			try
			{
				DeviceDescriptor lamp = this.CurrentDevice;
				if (lamp != null)
				{
					string number = lamp.Number;
					if (number != null && number.Length > 0)
					{
						// Same flow as cmShare_Click, with the Whiteboard session type.
						m_client.ShowSharingWindow(number, RtcSessionType.Whiteboard);
					}
				}
			}
			catch(Exception ex)
			{
				Log("Form1.cmWhiteboard_Click: " + ex.Message);
				Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Application command to initiate a call transfer.
		/// </summary>
		private void cmXfrBlind_Click(object sender, EventArgs e) 
		{
			try
			{
				// The blind-transfer command passes true; cmXfrSup_Click passes false for the
				// supervised form.
				StartTransfer(true);
			}
			catch (Exception ex)
			{
				Log("Form1.cmXfrBlind_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Application command to initiate a call transfer.
		/// </summary>
		private void cmXfrSup_Click(object sender, EventArgs e) 
		{
			try
			{
				StartTransfer(false);
			}
			catch (Exception ex)
			{
				Log("Form1.cmXfrSup_Click: " + ex.Message);
			}
		}

		private void flpOrbits_Scroll(object sender, ScrollEventArgs e)
		{
			try
			{

				// Forces a full repaint of the orbit panel on every scroll event.
				this.flpOrbits.Refresh();
			}
			catch (Exception ex)
			{
				LogUtil.Log("flpOrbits_Scroll: {0}", ex.Message);
			}
		}

		private void flpOrbits_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				// Skipped while the orbit strip has zero height or width.
				if (this.pnlOrbits.Height > 0 && this.pnlOrbits.Width > 0)
				{
					if (this.flpOrbits.HorizontalScroll.Visible)
					{
						// While a horizontal scrollbar shows, the strip grows to 32 pixels plus
						// the system scrollbar height; with a 17-pixel bar it becomes 49, and the
						// flow panel is given the same height.
						this.pnlOrbits.Height = 32 + SystemInformation.HorizontalScrollBarHeight;
						this.flpOrbits.Height = this.pnlOrbits.Height;
						if (this.flpOrbits.VerticalScroll.Visible)
						{
							// Hiding and showing the flow panel again, only while its vertical bar
							// is also visible, makes it lay out again at the new height.
							this.flpOrbits.Hide();
							this.flpOrbits.Show();
						}
					}
					else
					{
						// Without a horizontal bar the strip is set back to a fixed 25 pixels.
						this.pnlOrbits.Height = 25;
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("flpOrbits_SizeChanged: {0}", ex.Message);
			}
		}

		private void frmConsole_Load(object sender, EventArgs e)
		{
			try
			{
        // InitForm runs before anything else here; m_loaded stays false until the BLF events are
        // hooked further down.
        this.InitForm();
				lblTitle.Visible = false;
				exitDo = false;
				this.cpActive.ContextMenuStrip = cmCalls;

				// Records the active-call panel's height before it is hidden below.
				this.minActHeight = this.cpActive.Height;

				//Manager
				if (m_client != null) 
				{
					//menu items
					mnuMessage.Enabled = m_client.IsAttendant && m_client.QuickMessageServer != null;
					// Both message menu items need an attendant user and their server object, and
					// each item is visible only when it is enabled.
					mnuPhoneMsg.Enabled = m_client.IsAttendant && m_client.CTIManager != null;
					if (m_client.CTIManager != null)
					{
						// Offset is local time minus server time in seconds, rounded to an int;
						// local 10:00:30 against server 10:00:00 gives 30.
						ServerTimeOffset = Convert.ToInt32(DateTime.Now.Subtract(m_client.CTIManager.ServerTime).TotalSeconds);
					}
					//if user is not an attendant, the QMsg signal appears in the spot where
					//the attendant console usually appears in the title.
					mnuMessage.Visible = mnuMessage.Enabled;
					mnuPhoneMsg.Visible = mnuPhoneMsg.Enabled;
					// Only PBX types ordered below Generic get the links menu; Japan skips
					// populating it, and the menu is enabled only if some item was added.
					if (this.m_client.CurrentPbx < PbxType.Generic)
					{
						if (!m_client.IsJapan)
						{
							m_client.PopulateLinks(mnuLinks, this.Text);
						}
						mnuLinks.Enabled = mnuLinks.DropDownItems.Count > 0;
					}
					// The phone menu shows only outside CTI mode and only on a PBX type below
					// Generic.
					mnuPhone.Visible = !this.m_client.CtiMode && this.m_client.CurrentPbx < PbxType.Generic;
					this.SetHeadsetText();
					// The voicemail handler starts now when the service is off or presence is
					// already ready; otherwise VmInitPending defers it to PresenceReadyEvent.
					if (!m_client.CygnusSettings.EnableSvc || (m_client.PresenceClient != null && m_client.PresenceClient.Ready))
					{
						InitVmHandler();
					}
					else
						VmInitPending = true;
					mnuColorSelection.Visible = m_client.AllowCustomColors;
				}

				this.cpActive.Visible = false;
				// All commands start disabled; the client's CommandMask is applied further down,
				// after the events are wired.
				EnableButtons(TelephonyFeatures.None);
				Graphics g = this.CreateGraphics();
				// Above 100 DPI, dpiGt100 is set and btnValet takes the height of a default Button
				// at this DPI.
				if (g.DpiX > 100)
				{
					dpiGt100 = true;
					Button btnTest = new Button();
					this.btnValet.Height = btnTest.Height;
				}
        // Japan only hides the links menu and so never reaches ApplyButtons, even when TypeB is
        // set.
        if (m_client.IsJapan)
        {
          mnuLinks.Visible = !m_client.IsJapan;
        } //add as per 8.1 buttons for the BSSD and UBSD live buttons.
				else if(m_client.IsTypeB || this.m_client.CurrentPbx >= PbxType.Generic)
				{
					ApplyButtons();
				}
			
				// If the client has no quick-message processor, this is logged and no message
				// handlers are attached.
				this.QMsg = this.m_client.QuickMessageProcessing;
				if (this.QMsg == null)
				{
					m_client.Log("QuickMessage Client not active!");
				}
				else
				{
					MsgReceiveHandler = new MessageReceivedEvent(m_QMsgClient_MsgReceived);
					MsgReplyHandler = new MessageReplyEvent(m_QMsgClient_ReplyReceived);
					this.QMsg.MessageListener.MsgReceived += MsgReceiveHandler;
					this.QMsg.MessageListener.ReplyReceived += MsgReplyHandler;
				}

				// All three directory listeners feed the same ContactChanged handler; any listener
				// that is null is skipped.
				if (m_client.CompanyListener != null)
				{
					m_client.CompanyListener.EntryChanged += new EntryChangedEvent(ContactChanged);
				}
				if (m_client.ContactsListener != null)
				{
					m_client.ContactsListener.EntryChanged += new EntryChangedEvent(ContactChanged);
				}
				if (m_client.PrivateListener != null)
				{
					m_client.PrivateListener.EntryChanged += new EntryChangedEvent(ContactChanged);
				}
				if (m_client.CurrentDevice != null)
				{
					this.sbpUser.Text = m_client.CurrentDevice.Number;
				}

				this.m_client.RemoveCallEntry += new RemoveCallEntryEvent(RemoveCallEntry);
				this.m_client.EnableButtons += new EnableCommandsEvent(EnableButtons);
				this.sbpAlerts.Tag = true;
				this.tmrStatusBar.Enabled = true;
				this.tmrCalls.Enabled = true;

				// Images load in their own try, so a missing resource only logs and the rest of
				// Load goes on.
				try
				{
					// Load the icon images
					imgRecord = new Bitmap(CtiClientCommon.Properties.Resources.Record32);
					// Record images that are not 32 pixels wide are rescaled to 32x32; an image
					// already set on btnRecord then replaces the record image.
					if (imgRecord.Width != 32)
					{
						imgRecord = new Bitmap(imgRecord, new Size(32,32));
					}
					imgRecStop = new Bitmap(CtiClientCommon.Properties.Resources.StopRec32);
					if (imgRecStop.Width != 32)
					{
						imgRecStop = new Bitmap(imgRecStop, new Size(32,32));
					}
					if(btnRecord.Image != null)
					{
						imgRecord = btnRecord.Image;
					}
				    
					Bitmap bmpEncrypt = new Bitmap(CtiClientCommon.Properties.Resources.Encrypt);
					// The top-left pixel's colour is made transparent before scaling to 24x24; the
					// warning icon does the same at 16x16.
					bmpEncrypt.MakeTransparent(bmpEncrypt.GetPixel(0,0));
					bmpEncrypt = new Bitmap(bmpEncrypt, new Size(24,24));
					imgEncrypt = bmpEncrypt;

                   bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.Cti_Soft);
				    bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.Soft_Cti);

                   bmpWarning = new Bitmap(CtiClientCommon.Properties.Resources.warning);

				    bmpWarning.MakeTransparent(bmpWarning.GetPixel(0,0));
				    bmpWarning = new Bitmap(bmpWarning, new Size(16,16));

                   // bmpRtc is the same in both branches; only TypeB replaces btnPhoneImage, and
                   // the two branches use different RTC and custom-window resources.
                   if (m_client.IsTypeB)
				    {
					   bmpRtc = new Bitmap(CtiClientCommon.Properties.Resources.B_Rtc);
					   bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
					   this.btnPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
					   this.btnCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;
				    }
				    else
				    {
					   bmpRtc = new Bitmap(CtiClientCommon.Properties.Resources.B_Rtc);
					   bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_321, new Size(24,24));
					   this.btnCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowBSSD;
				    }
				}
				catch (Exception ex2)
				{
					LogUtil.Log("Record Image Load Error: " + ex2.Message);
				}
                // The BLF events are hooked before m_loaded is set and before the first
                // LayoutBlfs.
                this.m_client.BlfAdded += new BlfAddedEvent(m_client_BlfAdded);
                this.m_client.ReloadBlfs += new ReloadBlfsEvent(m_client_ReloadBlfs);
                this.m_loaded = true;
				this.LayoutBlfs();
				this.tmrImStatus.Start();                
                this.m_client.BlfChange += new DeviceChangeEvent(BlfChange);
				this.m_client.IMUserLoggedIn += new QMUserLoggedInEvent(m_client_IMUserLoggedIn);
				this.m_client.IMUserLoggedOut += new QMUserLoggedOutEvent(m_client_IMUserLoggedOut);
				this.m_client.PresenceReadyEvent += new VoidEventHandler(PresenceReadyEvent);
				// set button timer to 1/2 second
				this.tmrCalls.Interval = 500;
				// Commands are re-enabled from the client's mask, and LayoutButtons then sizes the
				// toolbar.
				EnableButtons(this.m_client.CommandMask);
				LayoutButtons();
				cmViewPresence.Text = Strings.GetString("PresenceViewEvents");
				{
					// When presence is allowed, the presence client is created and the ACD button
					// shows the first ilAcd image, scaled to btnPresence's image size or to 24x24,
					// with its logged-out tooltip mirrored into lblAgent. Otherwise every agent,
					// queue and presence control is hidden.
					if (m_client != null && m_client.PresenceAllowed)
					{
						Log("Form1.Load: Presence allowed");
						this.m_client.CreatePresenceClient();
						this.cmPresence.Visible = true;
						this.cmViewPresence.Visible = true;
						m_acdConn = m_client.AcdConnection;
						if (btnPresence.Image != null)
							m_acdSize = btnPresence.Image.Size;
						else
							m_acdSize = new Size(24, 24);
						btnAcd.Image = new Bitmap(ilAcd.Images[0], m_acdSize);
						btnAcd.ToolTipText = Strings.GetString("AcdLoggedOut");
						lblAgent.Text = btnAcd.ToolTipText;
						lblAgent.Visible = true;
					}
					else
					{
						LogUtil.Log("Form1.Load: No presence allowed");
						this.cmPresence.Visible = false;
						this.cmViewPresence.Visible = false;
						tsAgent.Visible = false;
						btnAcd.Visible = false;
						pnlAgentButton.Visible = false;
						lblAgent.Visible = false;
						mnuAgentMon.Visible = false;
						mnuQueueMon.Visible = false;
					}
				}
				// Setting TopMost true and then false raises the window once and leaves it
				// non-topmost.
				this.TopMost = true;
				Log("Form1.Load TopMost = true");
				this.TopMost = false;
				Log("Form1.Load TopMost = false");
				// Attempt to trap for XP/7 session changes to help with lost logon events attributed to screen hibernate
				if (Environment.OSVersion.Version.Major > 5 ||
					Environment.OSVersion.Version.Minor > 0)
				{
					// Any failure to subscribe to session-switch events is swallowed, and Load
					// carries on.
					try
					{
						Microsoft.Win32.SystemEvents.SessionSwitch +=
							new Microsoft.Win32.SessionSwitchEventHandler(SystemEvents_SessionSwitch);
					}
					catch { }
				}

        // Only Profile checks the profile item; any other view value checks the classic one.
        switch (m_client.BlfView)
        {
            case PresenceClient.ElLabelEx.DisplayFormats.Profile:
                mnuBlfProfile.Checked = true;
                break;
            default: //Classic
                mnuBlfClassic.Checked = true;
                break;
        }

        // Animation styles other than BURST and WIPE leave both menu checks as they are.
        switch (m_client.PresenceAnimationStyle)
        {
            case PresenceAnimationStyles.BURST:
                mnuWipe.Checked = false;
                mnuBurst.Checked = true;
                break;
            case PresenceAnimationStyles.WIPE:
                mnuWipe.Checked = true;
                mnuBurst.Checked = false;
                break;
        }
        // Stores the form bounds as they stand once loading has finished.
        frmRectangle = this.Bounds;
			}
			catch (Exception ex)
			{
				Log("Form1_Load: " + ex.Message);
			}			
		}

        /// <summary>
        /// Off the UI thread the call is queued with BeginInvoke and returns at once; on it, the
        /// BLFs are laid out again and presence is reapplied if a presence client exists.
        /// </summary>
        void m_client_ReloadBlfs()
        {
          if (InvokeRequired)
          {
            this.BeginInvoke(new ReloadBlfsEvent(m_client_ReloadBlfs));
            return;
          }
          try
          {
			  LayoutBlfs(false);
            if (m_client.PresenceClient != null)
            {
              UpdatePresence(m_client.PresenceClient.PresenceContactItems);
            }
          }
          catch (Exception ex)
          {
            Log("Form1.m_client_ReloadBlfs: " + ex.Message);
          }
        }

        /// <summary>
        /// Same marshalling and refresh as m_client_ReloadBlfs, run when a BLF is added.
        /// </summary>
        void m_client_BlfAdded()
        {
            if(InvokeRequired)
            {
              this.BeginInvoke(new BlfAddedEvent(m_client_BlfAdded));
              return;
            }
            try
            {
				LayoutBlfs(false);
                if (m_client.PresenceClient != null)
                {
                    UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.m_client_BlfAdded: " + ex.Message);
            }
        }

		/// <summary>
		/// Runs on the UI thread. It first finishes the voicemail setup deferred by Load, then
		/// starts a 5-second timer whose tick refreshes presence once, but only while the form is
		/// visible and loaded. The timer is created on first use and reused after that; if setting
		/// it up throws, the tick handler is called at once instead. Last, unless the client is
		/// Standalone, it builds the Updater once, using the entry assembly's file name and version
		/// and the service IP as its server.
		/// </summary>
		void PresenceReadyEvent()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new PresenceVoidEvent(PresenceReadyEvent));
				return;
			}
			try
			{
				if (VmInitPending)
				{
					InitVmHandler();
					VmInitPending = false;
				}
				if (this.Visible && m_loaded)
				{
					Log("PresenceReadyEvent: Force Presence update");
					try
					{
						if (tmrPresence == null)
						{
							tmrPresence = new System.Windows.Forms.Timer(this.components);
							this.tmrPresence.Interval = 5000; //5 seconds
							this.tmrPresence.Tick += new EventHandler(this.tmrPresence_Tick);
						}
						tmrPresence.Start();
					}
					catch (Exception optEx)
					{
						Log("Form1.PresenceReady Error: " + optEx.Message);
						tmrPresence_Tick(tmrPresence, EventArgs.Empty);
					}
				}
				else
					LogUtil.Log("PresenceReadyEvent: Skip tmrPresence.Start with Visible: {0} & loaded = {1}", Visible, m_loaded);
				if (_updater == null && !m_client.Standalone)
				{
					_updater = new Updater();
					_updater.ErrorEvent += new StringDelegate(_updater_ErrorEvent);
					_updater.LogEvent += new StringDelegate(_updater_LogEvent);
					_updater.NoUpdateAvailableEvent += new UpdaterCommon.VoidDelegate(_updater_NoUpdateAvailableEvent);
					_updater.UpdateAvailableEvent += new StringDelegate(_updater_UpdateAvailableEvent);
					_updater.UpdaterSavedEvent += new UpdaterCommon.VoidDelegate(_updater_UpdaterSavedEvent);
					Assembly calling = Assembly.GetEntryAssembly();
					_updater.Executable = Path.GetFileName(calling.Location);
					AssemblyName name = calling.GetName();
					_updater.CurrentVersion = name.Version;
					_updater.ServerName = m_client.CygnusSettings.ServiceIP;
				}
			}
			catch (Exception ex)
			{
				Log("Form1.PresenceReadyEvent Error: " + ex.Message);
			}
		}

		/// <summary>
		/// Stopping the timer first makes each Start give a single refresh; the true argument asks
		/// UpdatePresence to update every contact.
		/// </summary>
		void tmrPresence_Tick(object sender, EventArgs e)
		{
			try
			{
				if (tmrPresence != null)
					tmrPresence.Stop();
			}
			catch { }
			Log("tmrPresence_Tick: Update presence for all");
			UpdatePresence(m_client.PresenceClient.PresenceContactItems, true);
		}

		/// <summary>
		/// Clears the pending voicemail-transfer flag and resets the voicemail status panel,
		/// marshalled to the UI thread with BeginInvoke.
		/// </summary>
		void VmHandler_VmMessageEnd()
		{
			try
			{
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new VoidEventHandler(VmHandler_VmMessageEnd));
					return;
				}
				
				vmTransferPending = false;
				this.sbpVoicemail.BackColor = Color.Transparent;
				this.sbpVoicemail.ToolTipText = String.Empty;
			}
			catch (Exception ex)
			{
				Log("Form1.VmHandler_VmMessageEnd: " + ex.Message);
			}
		}

		/// <summary>
		/// Colours the voicemail status panel with ActiveVmColor and shows the caller info as its
		/// tooltip.
		/// </summary>
		void VmHandler_VmMessageBegin(string callerInfo)
		{
			try
			{
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new VmStringEvent(VmHandler_VmMessageBegin), callerInfo);
					return;
				}
				this.sbpVoicemail.BackColor = ActiveVmColor;
				this.sbpVoicemail.ToolTipText = callerInfo;
			}
			catch (Exception ex)
			{
				Log("Form1.VmHandler_VmMessageBegin: " + ex.Message);
			}
		}

		/// <summary>
		/// Uses a blocking Invoke, so the raising thread waits for the update. The user's Name is
		/// looked up as a phone number, and only when it matches a contact is that name marked
		/// offline on every BLFPanel.
		/// </summary>
		private void m_client_IMUserLoggedOut(QMsgUser user)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new QMUserLoggedOutEvent(m_client_IMUserLoggedOut), new object[] { user });
				return;
			}
			try
			{
				ContactItem c = m_client.FindContactByPhone(user.Name);
				if (c != null)
				{
					for (int i = 0; i < this.m_blfPanels.Count; ++i)
					{
						if (m_blfPanels[i] is BLFPanel)
							((BLFPanel)m_blfPanels[i]).UpdateIMStatus(user.Name, false);
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.m_client_IMUserLoggedOut: " + ex.Message);
			}
		}

		/// <summary>
		/// Logins by this console's own device number are ignored. The chat-invite flag is true
		/// only when EnhancedChat is on and CanChatInvite allows the user.
		/// </summary>
		private void m_client_IMUserLoggedIn(QMsgUser user)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new QMUserLoggedInEvent(m_client_IMUserLoggedIn), new object[] { user });
				return;
			}
			try
			{
				if (!m_client.CurrentDevice.Number.Equals(user.Name))
				{
					ContactItem c = m_client.FindContactByPhone(user.Name);
					if (c != null)
					{
						for (int i = 0; i < this.m_blfPanels.Count; ++i)
						{
							if (m_blfPanels[i] is BLFPanel)
							((BLFPanel)m_blfPanels[i]).UpdateIMStatus(user.Name, 
								m_client.EnhancedChat ? m_client.CanChatInvite(user.Name) : false);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.m_client_IMUserLoggedIn: " + ex.Message);
			}
		}

		/// <summary>
		/// When leaving the minimized state, the window state from before minimizing comes back:
		/// Normal restores the saved location and size, and anything else fills the screen. A
		/// 1920x1040 working area gives 1920x1038.
		/// </summary>
		private void frmConsole_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				if (WindowState != FormWindowState.Minimized)
				{
					if (_WindowState == FormWindowState.Minimized)
					{
						_WindowState = _PreviousWindowState;
						if (_WindowState == FormWindowState.Normal)
						{
							Location = _Location;
							Size = _Size;
						}
						else
						{
							Location = Screen.FromControl(this).Bounds.Location;
							Size = new Size(Screen.GetWorkingArea(this).Size.Width, Screen.GetWorkingArea(this).Height - 2);
						}
					}
					// Header buttons are pinned to the top-right corner, inset by gripSize, and
					// the agent panel sits 3 pixels to their left.
					this.SuspendLayout();
					this.pnlHeaderButtons.Top = gripSize;
					this.pnlHeaderButtons.Left = this.Width - (this.pnlHeaderButtons.Width + gripSize);
					this.pnlAgent.Left = (this.pnlHeaderButtons.Left - (this.pnlAgent.Width + 3));
					if (this.pnlAgent.Visible)
					{
						pnlAgent.Top = 0;
						Log(string.Format("Form1_SizeChanged:  Agent panel visible at {0} with size {1} and parent client size {2}",
							pnlAgent.Location.ToString(), pnlAgent.Size.ToString(), pnlAgent.Parent.ClientSize.ToString()));
					}
					else
						Log("Form1_SizeChanged:  Agent panel is not visible");

					// The limit is the toolbar width minus 1.5 times btnMore's width, truncated,
					// so a 600-pixel toolbar and a 40-pixel btnMore give 540. Widths are summed in
					// item order, btnMore's included. Because the sum only grows, every item from
					// the first one that reaches the limit onward is hidden, and btnMore shows if
					// any hidden item is enabled.
					int totalTabWidth = 0;
					int maxTabWidth = tsButtons.Width - (int)(btnMore.Width * 1.5);
					btnMore.Visible = false;
					for (int i = 0; i < this.tsButtons.Items.Count; ++i)
					{
						totalTabWidth += tsButtons.Items[i].Width;
						if (tsButtons.Items[i] != btnMore)
						{
							if (totalTabWidth < maxTabWidth)
							{
								tsButtons.Items[i].Visible = true;
								if (tsButtons.Items[i] == btnHead)
								{
									// btnHead's Tag is true while it fits on the toolbar and null
									// once it overflows.
									tsButtons.Items[i].Tag = true;
								}
							}
							else
							{
								tsButtons.Items[i].Visible = false;
								if (tsButtons.Items[i] == btnHead)
								{
									tsButtons.Items[i].Tag = null;
								}
								if (tsButtons.Items[i].Enabled)
								{
									btnMore.Visible = true;
								}
							}
						}
					}
					tsButtons.Refresh();
					this.ResumeLayout();
					this.Refresh();
					// Flags that a resize has been handled.
					m_sizeChanged = true;
				}
			}
			catch (Exception ex)
			{
				Log("Form1_SizeChanged: " + ex.Message);
			}
		}
	}
}
