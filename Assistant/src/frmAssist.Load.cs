/*
 * Builds the toolbar window: the constructor wires input and layout handlers and docks the form
 * through ApplicationDesktopToolbar, and Load picks images, titles and fonts by PBX type and hooks
 * client events. Updates flow from PresenceReadyEvent, which creates and runs the updater, to
 * _updater_UpdateAvailableEvent, where the user chooses to save or install, and on to
 * _updater_UpdaterSavedEvent, which either reports the save or starts ProcDelay.exe helpers and
 * closes the form. _runInstaller and _installerPath carry that choice between the steps. Several
 * images set in Load replace ones set earlier, so the order of these steps decides what the
 * toolbar shows.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.IO;
using System.Diagnostics;

using Microsoft.Win32;

using TorvoTix.UdpEvent;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using CtiClientCommon;
using ElriNia;
using ShellLib;
using static TorvoTix.Controls.PopupNotify;

namespace Assistant
{
	public partial class frmAssist : Form
	{
		#region Class Variables
		internal Color _backColor = Color.WhiteSmoke;

		protected string user = string.Empty;
		internal string server = string.Empty;
		internal int portNo = System.Int32.MaxValue;
		
		private string _installerPath = string.Empty;
		
		/// <summary>
		/// Starts logged out, which matches the logged-out tooltip and ilAcd image 0 given to
		/// btnAcd near the end of Load.
		/// </summary>
		internal AcdAgentStates m_acdState = AcdAgentStates.Out;
		internal Size m_acdSize = new Size(20, 20);
		private Color ActiveVmColor = Color.LightGreen;
		internal AppBarEdges m_edge = AppBarEdges.Top;

		private SortedList monitoredOrbits = new SortedList();
		private bool bInitial = true;
		private bool bStarting = true;
		#endregion

		#region Constructors/Destructors
		public frmAssist()
		{
			this.InitializeComponent();
			this.tbCalls.Renderer = new MyToolStripRenderer();
			this.tbButtons.Renderer = new MyToolStripRenderer();
			toolbar = new ApplicationDesktopToolbar(this);
			tmrStart.Enabled = false;
			cbNumber.KeyDown += new KeyEventHandler(cbNumber_KeyDown);
			cbNumber.TextChanged += new EventHandler(cbNumber_TextChanged);
			this.FormBorderStyle = FormBorderStyle.None;
			this.LocationChanged += new EventHandler(frmAssist_LocationChanged);
			this.Load += new EventHandler(frmAssist_Load);
			toolbar.BeforeHide += new CancelEventHandler(frmAssist_BeforeHide);
			// These sizes are set before SizeChanged is hooked below, so they don't run the button
			// overflow layout.
			this.Height = 54;
			toolbar.PreferredHeight = 54;
			toolbar.PreferredWidth = 120;
			this.Width = this.cbtDir.Width + 8;
			this.tbCalls.Items.Clear();
			this.cbNumber.GotFocus += new EventHandler(cbNumber_GotFocus);
			this.tmrTrialPeriod.Enabled = false;
			this.picRtc.Visible = false;
			this.SizeChanged += new EventHandler(frmAssist_SizeChanged);
			ShowInTaskbar = false;
			this.TopMost = true;
		}
		
		/// <summary>
		/// Shows toolbar buttons from left to right while their running width fits and hides the
		/// rest behind tbMore. For example, with a panel 300 wide and tbMore 30 wide, mw is 250, so
		/// buttons 100, 100 and 100 wide give running totals 100 and 200, which are shown, and 300,
		/// which is hidden.
		/// </summary>
		private void frmAssist_SizeChanged(object sender, EventArgs e)
		{
			int w = 0;
			// The panel stretches to 24 pixels short of the form's right edge.
			pnlButtons.Width = Width - pnlButtons.Left - 24;
			// Room for tbMore plus 20 is held back so the overflow button still fits after the
			// last visible item.
			int mw = pnlButtons.Width - tbMore.Width - 20;
			// tbMore starts hidden on every pass and is shown again only if the loop hides an
			// enabled item.
			tbMore.Visible = false;
			for(int i = 0; i<tbButtons.Items.Count; i++)
			{
				// The total is cumulative and also counts tbMore's width when tbMore comes earlier
				// in the list.
				w += tbButtons.Items[i].Width;
				if(tbButtons.Items[i] != tbMore)
				{
					if(w < mw)
					{
						tbButtons.Items[i].Visible = true;
						// tbHead's Tag records whether it fits: the string "True" when shown and
						// null when hidden.
						if(tbButtons.Items[i] == tbHead)
							tbButtons.Items[i].Tag = bool.TrueString;
					}
					else
					{
						tbButtons.Items[i].Visible = false;
						if(tbButtons.Items[i] == tbHead)
							tbButtons.Items[i].Tag = null;
						// Hidden buttons that are disabled don't make tbMore appear.
						if(tbButtons.Items[i].Enabled)
							tbMore.Visible = true;
					}
				}
			}
			m_sizeChanged = true;
			this.Refresh();
		}
		
		~frmAssist()
		{
			Shutdown();
		}
		#endregion
		#region Button Handling
		/// <summary>
		/// Swaps in another image set. Only PbxType.SL1100 or above gets the call-button and
		/// feature images; other types change only their record images and, at the end, the
		/// stretched background.
		/// </summary>
		internal void ApplyButtons()
		{
			this.ForeColor = Color.Black;
			lblName.ForeColor = Color.Black;
			Bitmap b;
			if (m_client.CurrentPbx >= PbxType.SL1100)
			{
				b = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Answer);
				// The colour of the top-left pixel is treated as the background and becomes
				// transparent wherever it occurs in the image.
				b.MakeTransparent(b.GetPixel(0,0));
				tbAnswer.Image = b;

				b = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Hold);
				b.MakeTransparent(b.GetPixel(0,0));
				tbHold.Image = b;

				b = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Transfer);
				b.MakeTransparent(b.GetPixel(0,0));
				tbTransfer.Image = b;

				b = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Drop);
				b.MakeTransparent(b.GetPixel(0,0));
				tbDrop.Image = b;

				b = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Conf);
				b.MakeTransparent(b.GetPixel(0,0));
				tbConf.Image = b;

				b = new Bitmap(CtiClientCommon.Properties.Resources.B_Record);
				b.MakeTransparent(b.GetPixel(0,0));
				// imgRecord and imgRecStop hold the two states of the record button, and tbRecord
				// starts on the record image.
				this.imgRecord = b;
				this.tbRecord.Image = this.imgRecord;

				b = new Bitmap(CtiClientCommon.Properties.Resources.Stop_Record_32);
				b.MakeTransparent(b.GetPixel(0,0));
				this.imgRecStop = b;
			}
			else
			{
				b = new System.Drawing.Bitmap(CtiClientCommon.Properties.Resources.Record32);
				this.imgRecord = b;
				this.tbRecord.Image = this.imgRecord;

				b = new System.Drawing.Bitmap(CtiClientCommon.Properties.Resources.StopRec32);
				this.imgRecStop = b;
				
			}

			b = new System.Drawing.Bitmap(CtiClientCommon.Properties.Resources.B_Encrypt);
            // These resources are keyed on magenta rather than on their corner pixel.
            b.MakeTransparent(System.Drawing.Color.Magenta);
            this.imgEncrypt = b;

            this.bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.B_Cti_Soft);
            this.bmpCti.MakeTransparent(System.Drawing.Color.Magenta);
            this.bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.B_Soft_Cti);
            this.bmpSoft.MakeTransparent(System.Drawing.Color.Magenta);

			if (m_client.CurrentPbx >= PbxType.SL1100)
			{
				this.tbPage.Image = global::CtiClientCommon.Properties.Resources.SL1100_Page;
				this.tbPark.Image = global::CtiClientCommon.Properties.Resources.SL1100_Park;				
				this.tbVideo.Image = global::CtiClientCommon.Properties.Resources.B_Video;
				this.tbChat.Image = global::CtiClientCommon.Properties.Resources.B_Chat;
				this.tbShare.Image = global::CtiClientCommon.Properties.Resources.B_Share;
				this.tbWhiteboard.Image = global::CtiClientCommon.Properties.Resources.B_Whiteboard;
				this.tbVOSplit.Image = global::CtiClientCommon.Properties.Resources.B_VoiceOver;
				this.btnRedirect.Image = global::CtiClientCommon.Properties.Resources.SL1100_Redirect;
				
				Bitmap bmpRedial = new Bitmap(CtiClientCommon.Properties.Resources.B_Redial);
            	bmpRedial.MakeTransparent(Color.Magenta);
				this.tbLNR.Image = bmpRedial;
				this.tbOtherGrp.Image = global::CtiClientCommon.Properties.Resources.B_OtherPU;
				this.tbNote.Image = global::CtiClientCommon.Properties.Resources.B_Note;
				this.btnNight.Image = CtiClientCommon.Properties.Resources.B_Night;
				this.tbMusic.Image = global::CtiClientCommon.Properties.Resources.B_Music;
				this.tbMore.Image = global::CtiClientCommon.Properties.Resources.B_More;
				this.tbGrpPickup.Image = global::CtiClientCommon.Properties.Resources.B_Pickup2;
				this.tbPickup.Image = global::CtiClientCommon.Properties.Resources.B_Pickup;
				this.tbCustMsg.Image = global::CtiClientCommon.Properties.Resources.B_CustMsg;
				this.tbFwd.Image = global::CtiClientCommon.Properties.Resources.B_Fwd;
				this.tbFtp.Image = global::CtiClientCommon.Properties.Resources.B_Ftp;
				this.tbDND.Image = global::CtiClientCommon.Properties.Resources.B_Dnd;
				this.tbBarge.Image = global::CtiClientCommon.Properties.Resources.SL1100_Barge;
				this.tbAutoRedial.Image = global::CtiClientCommon.Properties.Resources.B_AutoRedial;

			}
			
			// b now holds the toolbar background, which only the last block uses.
			b = new Bitmap(CtiClientCommon.Properties.Resources.TypeBToolbar);
			this.bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.B_Cti_Soft);
			this.bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.B_Soft_Cti);
			mnuDirectory.Image = CtiClientCommon.Properties.Resources.B_Directory;
			mnuCallLog.Image = CtiClientCommon.Properties.Resources.B_CallLog;
			mnuPrefs.Image = CtiClientCommon.Properties.Resources.B_Prefs;
			menuItem7.Image = global::CtiClientCommon.Properties.Resources.B_Help;
			mnuExit.Image = CtiClientCommon.Properties.Resources.B_Exit;

			if (m_client.CurrentPbx < PbxType.SL1100)
			{
				// Pixel (10,10) of the background becomes BackColor, so any area the stretched
				// image doesn't cover matches it.
				this.BackColor = b.GetPixel(10,10);
				this.BackgroundImage = b;
				this.BackgroundImageLayout = ImageLayout.Stretch;
			}
		}
		#endregion

		#region Event Handlers & Other Methods
		/// <summary>
		/// Recurses into nested items so every level of a dropdown takes the form's colours; items
		/// that are not menu items, such as separators, are coloured directly.
		/// </summary>
		internal void FormatMenu(ToolStripMenuItem menu)
		{
			menu.BackColor = this.BackColor;
			menu.ForeColor = this.ForeColor;
			foreach(ToolStripItem i in menu.DropDownItems)
			{
				if(i is ToolStripMenuItem)
					FormatMenu((ToolStripMenuItem)i);
				else
				{
					i.BackColor = this.BackColor;
					i.ForeColor = this.ForeColor;
				}
			}
		}
		private void frmAssist_Load(object sender, EventArgs e)
		{
			// A single try wraps all setup, so a failure at any step logs the message and stack
			// trace and skips every later step.
			try
			{
				lblGraphics = lblVM.CreateGraphics();
				this.tbButtons.Items.Clear();
				this.Width = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width;
				if (Environment.OSVersion.Version.Major > 5 || Environment.OSVersion.Version.Minor > 0)	// XP or greater
				{
					try
					{
						SystemEvents.SessionSwitch += new SessionSwitchEventHandler(this.SystemEvents_SessionSwitch);
					}
					catch
					{
						// Do nothing if unable to hookup...
					}
				}
				btnFile.Width = this.btnMainHold.Width;
				Bitmap b = null;

				BindButtons();

				bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.Cti_Soft);
				bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.Soft_Cti);
				
				// Type B clients get ApplyButtons plus a logo scaled to 90x27 on lblName; other
				// clients call ApplyButtons only at PbxType.SL1100 or above.
				if(m_client.IsTypeB)
				{
					ApplyButtons();
					b = new Bitmap(CtiClientCommon.Properties.Resources.BlueLogo);
					b.MakeTransparent(b.GetPixel(0,0));
					b = new Bitmap(b,new Size(90,27));
					lblName.Image = b;
				}
				else if(m_client.CurrentPbx >= PbxType.SL1100)
					ApplyButtons();
				
				InitOrbits();
				if(m_client.CTIManager != null)
					ServerTimeOffset = System.Convert.ToInt32(DateTime.Now.Subtract(m_client.CTIManager.ServerTime).TotalSeconds);

				tbCalls.MouseHover += new System.EventHandler(this.CallButtons_MouseHover);
				mnuLinks.Visible = !m_client.IsJapan && (m_client.CurrentPbx < PbxType.SL1100);
			
				Graphics g = CreateGraphics();
				float dpiX = g.DpiX;
				// Above 100 DPI (96 is the common default), both button fonts shrink by 2 points.
				if(dpiX > 100)
				{
					btnFile.Font = new Font(btnFile.Font.FontFamily, btnFile.Font.Size - 2f);
					btnMainHold.Font = new Font(btnMainHold.Font.FontFamily, btnMainHold.Font.Size - 2f);
				}
				
				// EnableButtons first gets a zero mask; the client's CommandMask is applied a few
				// lines below.
				EnableButtons(0);
				
				if(m_client.IsTypeB)
				{
					this.bmpRtc = new Bitmap(CtiClientCommon.Properties.Resources.B_Rtc);
					this.bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
					tbPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
					tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;
				}
				else
				{
					// This copies tbShare's current image, so it has to come after ApplyButtons,
					// which may have replaced that image.
					this.bmpRtc = new Bitmap(tbShare.Image);
					if (m_client.IsJapan)
						this.bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.px24_018);
					else
						this.bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
					tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowBSSD;
				}
				
				// The phone menu appears only outside CTI mode, and the directory button works
				// only for attendant or assistant clients.
				this.cmPhone.Visible = !m_client.CtiMode;
				this.cbtDir.Enabled = m_client.IsAttendant || m_client.IsAssistant;
				
				// Event hookup and the first mask shares a silent catch, so if a step fails, the
				// handlers attached before it stay attached and Load goes on.
				try
				{
					m_client.RemoveCallEntry += new RemoveCallEntryEvent(this.RemoveCallEntry);
					m_client.EnableButtons += new EnableCommandsEvent(this.EnableButtons);
					m_client.SpeedDialAdded += new SpeedDialAddedEvent(this.SpeedDialAdded);
					m_client.ReloadSpeedDials += new ReloadSpeedDialsEvent(m_client_ReloadSpeedDials);
					m_lastMask = m_client.CommandMask;
					
					tmrRefresh.Interval = 500;
					m_client.DialedNumber += new AddToDialedList(this.AddToMRU);
					EnableButtons(m_lastMask);
					m_client.MonitorAllDevices();
					if(m_client.QuickMessageEnabled)
					{
						QMsgHandling(true);
					}
				}
				catch { }

				string title = string.Empty;
				string toobarTitle = string.Empty;
				string pbx = m_client.CygnusSettings.PhoneType;
				// PhoneType is tested before CurrentPbx, and "AJ" before "B", so a phone type
				// starting with "B" gets the B titles whatever its PBX type.
				if(pbx.StartsWith("AJ"))
				{
					title = global::Constants.Strings.GetString("WindowTitle_JP");
					toobarTitle = global::Constants.Strings.GetString("ToolbarTitle_JP");
				}
				else if (pbx.StartsWith("B"))
				{
					title = global::Constants.Strings.GetString("WindowTitle_B");
					toobarTitle = global::Constants.Strings.GetString("ToolbarTitle_B");
				}
				else if (m_client.CurrentPbx >= PbxType.SL1100)
				{
					title = global::Constants.Strings.GetString("WindowTitle_SL1100");
					toobarTitle = global::Constants.Strings.GetString("ToolbarTitle_SL1100");
				}
				else
				{
					title = global::Constants.Strings.GetString("WindowTitle_US");
					toobarTitle = global::Constants.Strings.GetString("ToolbarTitle_US");
				}

				this.Text = title;
				this.niTaskTray.Text = title;
				this.lblName.Text = toobarTitle;

				try
				{
					// Load Buttons
					// Default OnHook/Answer
					this.imgDial = ilPhone.Images[0];
					// These image-list defaults are replaced below; if a later step throws, the
					// images assigned up to that point stay in place.
					this.imgDrop = tbDrop.Image;
					this.imgAnswer = ilPhone.Images[2];
					this.imgRecord = ilButtons.Images[0];
					this.imgRecStop = ilButtons.Images[1];

					btnDial.ImageList = null;

					System.Reflection.Assembly Asm = System.Reflection.Assembly.GetExecutingAssembly();
					Bitmap bmp;
					Color tColor;

					// Keeps any record image ApplyButtons already put on tbRecord; otherwise it
					// loads one, makes its corner colour transparent unless that colour is already
					// transparent, and scales it to 32x32.
					if (this.tbRecord.Image != null)
						this.imgRecord = this.tbRecord.Image;
					else
					{
						bmp = new Bitmap(CtiClientCommon.Properties.Resources.record);
						tColor = bmp.GetPixel(0,0);
						if (!tColor.Equals(Color.Transparent))
							bmp.MakeTransparent(tColor);

						if (bmp.Width != 32)
							bmp = new Bitmap(bmp, new Size(32,32));
						this.imgRecord = bmp;
						this.tbRecord.Image = this.imgRecord;
					}

					// The stop image is always reloaded, so it replaces whatever ApplyButtons
					// stored in imgRecStop.
					bmp = new Bitmap(CtiClientCommon.Properties.Resources.recstop);
					if (bmp.Width != 32)
						bmp = new Bitmap(bmp, new Size(32,32));
					this.imgRecStop = bmp;

					if (m_client.CurrentPbx >= PbxType.SL1100)
						bmp = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Dial);
					else
						bmp = new Bitmap(CtiClientCommon.Properties.Resources.Dial32);

					bmp.MakeTransparent(Color.Magenta);
					// The image is scaled after MakeTransparent, so the 24x24 copy keeps the
					// transparency.
					bmp = new Bitmap(bmp, new Size(24,24));
					this.imgDial = bmp;

					if (m_client.CurrentPbx >= PbxType.SL1100)
						bmp = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Answer);
					else
						bmp = new Bitmap(CtiClientCommon.Properties.Resources.Answer_32);
					bmp.MakeTransparent(bmp.GetPixel(0,0));
					bmp = new Bitmap(bmp, new Size(24,24));
					this.imgAnswer = bmp;
					
					bmp = new Bitmap(CtiClientCommon.Properties.Resources.Encrypt);
					bmp.MakeTransparent(bmp.GetPixel(0,0));
					bmp = new Bitmap(bmp, new Size(24,24));
					this.imgEncrypt = bmp;
					picEncrypt.BackgroundImage = bmp;
					picEncrypt.BackgroundImageLayout = ImageLayout.Stretch;
					picEncrypt.Size = new Size(24,24);

					bmpWarning = new Bitmap(CtiClientCommon.Properties.Resources.Connectivity_Loss_32);
					bmpWarning.MakeTransparent(bmpWarning.GetPixel(0,0));

					// These replace the images chosen after EnableButtons above, which is why the
					// Japan session image is set again below.
					this.bmpRtc = new Bitmap(tbShare.Image);
					this.bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
					tbCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;

					bmp = new Bitmap(CtiClientCommon.Properties.Resources.Car, 16, 16);
					bmp.MakeTransparent(bmp.GetPixel(0,0));
					// Slot 3 of ilLamps is replaced with a 16x16 image.
					this.ilLamps.Images[3] = bmp;

				}
				catch(System.Exception x)
				{
					LogUtil.Log("Record Image Load Error: " + x.Message);
				}
				
				if(m_client != null)
				{
					this.m_edge = m_client.Edge;
					if(m_client.IsJapan)
						this.bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.px24_018);

					m_client.PresenceReadyEvent += new VoidEventHandler(PresenceReadyEvent);

					// PresenceReadyEvent is hooked before this check, so the VM handler starts
					// either now or from that event. It starts now when the service is disabled or
					// presence is already ready; otherwise VmInitPending defers it.
					if(!m_client.CygnusSettings.EnableSvc || (m_client.PresenceClient != null && m_client.PresenceClient.Ready))
						InitVmHandler();
					else
						VmInitPending = true;
				}

				lblAlerts.Tag = 0;

				// tmrStart fires 50 ms after it is enabled, and tmrRefresh uses the 500 ms
				// interval set earlier.
				tmrStart.Interval = 50;
				tmrStart.Enabled = true;
				tmrRefresh.Enabled = true;
				
				Graphics m = lblName.CreateGraphics();
				SizeF sizeF = m.MeasureString(lblName.Text, lblName.Font);
				// The font shrinks one point per pass until the text fits within the label less 16
				// pixels, so a 12-point title that is too wide is retried at 11, then 10, and so
				// on.
				while (sizeF.Width > lblName.Width - 16)
				{					
					lblName.Font = new Font(lblName.Font.FontFamily, lblName.Font.Size - 1f, lblName.Font.Style);
					sizeF = m.MeasureString(lblName.Text, lblName.Font);
				}
				
				if (m_client.CurrentPbx < PbxType.SL1100)
				{
					if(!m_client.IsJapan)
						m_client.PopulateLinks(mnuLinks, this.Text);
					// The Links menu is enabled only if PopulateLinks added at least one item.
					mnuLinks.Enabled = mnuLinks.DropDownItems.Count > 0;
				}

				m_acdConn = m_client.AcdConnection;
				btnAcd.Image = new Bitmap(ilAcd.Images[0], m_acdSize);
				btnAcd.ToolTipText = global::Constants.Strings.GetString("AcdLoggedOut");
				
				this.Initialize("init");

				// This handler is attached last, so visibility changes during setup don't reach
				// it.
				this.VisibleChanged += new System.EventHandler(this.frmAssist_VisibleChanged);
	
			}
			catch (Exception ex)
			{
				LogUtil.Log("Form Load Error: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
			// This sits outside the try, so TopMost is set again even when setup failed.
			TopMost = true;
		}

		private void PresenceReadyEvent()
		{
			try
			{
				// Finishes the VM setup that Load deferred and clears the flag so later ready
				// events don't repeat it.
				if(this.VmInitPending)
				{
					InitVmHandler();
					VmInitPending = false;
				}

				// The updater is created only once, on the first ready event, and never in
				// standalone mode.
				if(_updater == null && !m_client.Standalone)
				{
					_updater = new ClientUpdater.Updater();
                    _updater.ErrorEvent += new UpdaterCommon.StringDelegate(_updater_ErrorEvent);
                    _updater.LogEvent += new UpdaterCommon.StringDelegate(_updater_LogEvent);
                    _updater.NoUpdateAvailableEvent += new UpdaterCommon.VoidDelegate(_updater_NoUpdateAvailableEvent);
                    _updater.UpdateAvailableEvent += new UpdaterCommon.StringDelegate(_updater_UpdateAvailableEvent);
                    _updater.UpdaterSavedEvent += new UpdaterCommon.VoidDelegate(_updater_UpdaterSavedEvent);

					System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetEntryAssembly();
					// The updater is given the file name and assembly version of the running entry
					// program.
					_updater.Executable = Path.GetFileName(thisExe.Location);

					System.Reflection.AssemblyName n = thisExe.GetName();
					_updater.CurrentVersion = n.Version;
					_updater.ServerName = m_client.CygnusSettings.ServiceIP;

					// Run executes on the form's UI thread, and this call waits until it returns.
					this.Invoke(new UpdaterCommon.VoidDelegate(_updater.Run));
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist.PresenceReadyEvent: " + ex.Message);
			}
		}

		private void _updater_ErrorEvent(string msg)
		{
            try
			{
                // The message box appears only when the menu's Tag is true, and msg is always
                // logged. If Tag is not a boxed bool, the cast throws and the catch logs that
                // error instead of msg.
                if ((bool)mnuCheckForUpdates.Tag)
                    MessageBox.Show(msg);

                LogUtil.Log(msg);
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist._updater_ErrorEvent: " + ex.Message);
			}
		}

		private void _updater_LogEvent(string msg)
		{
			try
			{
				LogUtil.Log(msg);
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist._updater_LogEvent: " + ex.Message);
			}
		}

		private void _updater_NoUpdateAvailableEvent()
		{
			try
			{
                // Same Tag rule as the error handler: the notice appears only when Tag is true.
                if ((bool)mnuCheckForUpdates.Tag)
                    MessageBox.Show("No update available.");
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist._updater_NoUpdateAvailableEvent: " + ex.Message);
			}
		}

        private void _updater_UpdateAvailableEvent(string s)
        {
            try
            {
                // Re-posts itself to the UI thread with BeginInvoke and returns, so the dialog
                // always runs on the form's thread.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new UpdaterCommon.StringDelegate(_updater_UpdateAvailableEvent), new object[] { s });
                    return;
                }

                frmAction frm = new frmAction(s);
                // Only No and Yes take action; any other result leaves the update alone.
                switch (frm.ShowDialog())
                {
				case DialogResult.No:
					// No saves the installer to a folder the user picks, starting in the working
					// folder. _runInstaller stays false, so the saved handler only reports the
					// save.
					this.folderBrowserDialog1.SelectedPath = LogUtil.WorkingFolder;

					if(this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
					{
						this.Cursor = Cursors.WaitCursor;
						this.Refresh();
						this.Invoke(new UpdaterCommon.StringDelegate(_updater.SaveInstaller), new object[] { this.folderBrowserDialog1.SelectedPath });
					}
					break;
				case DialogResult.Yes:
					// Yes needs ProcDelay.exe in the working folder and copies it there from the
					// startup folder if it is missing. A missing source or a failed copy ends at
					// the manual-save message.
					bool pdExists = System.IO.File.Exists(Path.Combine(LogUtil.WorkingFolder, "ProcDelay.exe"));

					if(!pdExists)
					{
						if(System.IO.File.Exists(Path.Combine(Application.StartupPath, "ProcDelay.exe")))
						{
							try
							{
								System.IO.File.Copy(Path.Combine(Application.StartupPath, "ProcDelay.exe"), Path.Combine(LogUtil.WorkingFolder, "ProcDelay.exe"));
								pdExists = true;
							}
							catch(Exception e)
							{
								LogUtil.Log("frmAssist._updater_UpdateAvailableEvent failed to copy ProcDelay: " + e.Message);
							}
						}
						else
							LogUtil.Log("frmAssist._updater_UpdateAvailableEvent: " + string.Format("{0} not found.", Path.Combine(Application.StartupPath, "ProcDelay.exe")));
					}

					if(pdExists)
					{
						// Both fields are set before SaveInstaller because the saved handler reads
						// them when the save completes; the installer path points into the same
						// working folder it is saved to.
						_runInstaller = true;
						_installerPath = Path.Combine(LogUtil.WorkingFolder, this._updater.InstallerName);
						this.Cursor = Cursors.WaitCursor;
						this.Refresh();
						this.Invoke(new UpdaterCommon.StringDelegate(_updater.SaveInstaller), new object[] { LogUtil.WorkingFolder });
					}
					else
					{
						MessageBox.Show("Unable to run installer, please save for manual installation.");
					}
					break;
                }
            }
            catch (System.Exception ex)
            {
				LogUtil.Log("frmAssist._updater_UpdateAvailableEvent: " + ex.Message);
				// Any failure puts back the cursor the steps above may have set to a wait cursor.
				this.Cursor = this.DefaultCursor;
				this.Refresh();
			}
        }

        private void _updater_UpdaterSavedEvent()
		{
			try
			{
				// Marshals to the UI thread the same way as the update-available handler.
				if(this.InvokeRequired)
				{
					this.BeginInvoke(new UpdaterCommon.VoidDelegate(_updater_UpdaterSavedEvent));
					return;
				}

				if(_runInstaller)
				{
					LogUtil.Log("updater saved.");

					ProcessStartInfo psi = new ProcessStartInfo();

					psi.FileName = Path.Combine(LogUtil.WorkingFolder, "ProcDelay.exe");
					
					// The first helper gets the installer path, its /q:a arguments, this process's
					// id, predelay 10 and wait true, each quoted as one key=value argument.
					string exe = "exe=" + _installerPath;
					string args = "exeargs=/q:a";
					string pid = "pid=" + Process.GetCurrentProcess().Id.ToString();
					string predelay = "predelay=10";
					string wait = "wait=true";

					psi.Arguments = string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\"", exe, args, pid, predelay, wait);
				
					Process pd = new Process();
					pd.StartInfo = psi;
				
					try
					{
						pd.Start();

						psi = new ProcessStartInfo();

						psi.FileName = Path.Combine(LogUtil.WorkingFolder, "ProcDelay.exe");

						// The second helper gets this program's path and the first helper's
						// process id, not this process's id.
						exe = "exe=" + Application.ExecutablePath;
						pid = "pid=" + pd.Id.ToString();
						predelay = "predelay=-1";

						psi.Arguments = string.Format("\"{0}\" \"{1}\" \"{2}\"", exe, pid, predelay);
				
						pd = new Process();
						pd.StartInfo = psi;
				
						try
						{
							// The form sets ForceExit and closes only after both helpers start; if
							// either Start throws, the error is logged and the program keeps
							// running.
							pd.Start();

							this.m_client.ForceExit = true;
							this.Cursor = Cursors.WaitCursor;
							this.Refresh();
							this.Close();
						}
						catch(Exception e)
						{
							LogUtil.Log("frmAssist._updater_UpdaterSavedEvent: " + e.Message);
						}
					}
					catch(Exception e)
					{
						LogUtil.Log("frmAssist._updater_UpdaterSavedEvent: " + e.Message);
					}
				}
				else
				{
					// Plain save: restore the cursor and confirm.
					this.Cursor = this.DefaultCursor;
					this.Refresh();
					MessageBox.Show("updater saved.");
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist._updater_UpdaterSavedEvent: " + ex.Message);
				this.Cursor = this.DefaultCursor;
				this.Refresh();
			}
		}
        #endregion
    }
}
