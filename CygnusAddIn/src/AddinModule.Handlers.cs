using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using TorvoTix.Directory;
using CygnusAddIn.Properties;
using Constants;

namespace CygnusAddIn
{
	// ADX 2.0 does not have definitions for common commands in Outlook 2010.
	// We create new ones for the ADX Explorer and Inspector Command Bars.
	// These are identified in the definition files with "EasyPopCTI" tags
	// so that we can find the correct ones at runtime. Otherwise we do not
	// get correct reference to the Controls which have a Eureka identifier.
	//
	// We create a separate Inspector ribbon for the 2010 version to show
	// presence information on appointments.

	/// <summary>
	/// Add-in Express Add-in Module
	/// </summary>
	public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
		private void adxOutlookEvents_InspectorActivate(object sender, object inspector, string folderName)
		{
			// Only contacts and appointments set this flag. Those two are the only item types for
			// which the standard command bar is checked. Every other item is released at the end.
			bool doneCleanup = false;

			try
			{
				// Inspectors are associated with exchange contacts, appointments or other
				// items. Distinguish among them to decide what should be enabled on the
				// Dial button and what to do. For non-contacts, releaes items explicit rather
				// than waiting. Reuse and updating might leave them lying around.
				var theInspector = (inspector as Outlook.Inspector);
				if (theInspector == null || !this.mySettings.CtiEnabled)
				{
					// Inspector is probably a memo (post note) or other item we're
					// not interested in. Don't assume anything.
					return;
				}

				// curInspector is replaced here only when it already holds a different inspector.
				if (curInspector != null && !curInspector.Equals(theInspector))
				{
					// Switching from one inspector to another
					Log(string.Concat("Switching curInspector from ", curInspector.Caption, " to ", theInspector.Caption));
					curInspector = theInspector;
				}
				else
				{
					Log(string.Concat("InspectorActivate ", theInspector.Caption));
				}

				// Determine type of inspector
				var curItem = theInspector.CurrentItem;
				// This is reset before the type checks, so a non-contact inspector never keeps the
				// previous contact as curInspItem.
				curInspItem = null;

				if (curItem is Outlook.ContactItem)
				{
					// A contact
					doneCleanup = true;
					curInspItem = (Outlook.ContactItem)curItem;
					Log("Inspector Selected item = " + curInspItem.FullNameAndCompany);

					//Enable phone dial button
					adxBtnInspectorDial.Visible = true;
					adxBtnInspectorDial.Enabled = this.IsOnline;
					LoadInspectorRibbon(curInspItem);

					if (m_client == null)
					{
						adxBtnInspectorTransfer.Enabled = false;
						adxBtnInspectorConf.Enabled = false;
						this.adxRBContactDrop.Enabled = false;
					}
					else
					{
						adxBtnInspectorTransfer.Enabled = m_client.CanTransfer;
						adxBtnInspectorConf.Enabled = m_client.CanConference;
						this.adxRBContactDrop.Enabled = m_client.CanDrop;
					}

					// Transfer and conference are shown only when m_v2 is set. The ribbon menu
					// items below copy the toolbar buttons' visibility and enabled state, so the
					// toolbar buttons must be set first.
					adxBtnInspectorTransfer.Visible = m_v2;
					adxBtnInspectorConf.Visible = m_v2;
					this.adxRMContactDial.Visible = adxBtnInspectorDial.Visible;
					this.adxRMContactConf.Visible = adxBtnInspectorConf.Visible;
					this.adxRMContactTransfer.Visible = adxBtnInspectorTransfer.Visible;
					this.adxRMContactDial.Enabled = adxBtnInspectorDial.Enabled;
					this.adxRMContactConf.Enabled = adxBtnInspectorConf.Enabled;
					this.adxRMContactTransfer.Enabled = adxBtnInspectorTransfer.Enabled;
				}
				else
				{
					adxBtnInspectorDial.Enabled = false;
					adxBtnInspectorConf.Enabled = false;
					adxBtnInspectorTransfer.Enabled = false;

					if (curItem is Outlook.AppointmentItem)
					{
						doneCleanup = true;
						this.adxRTPresence.Visible = true;

						if (m_client.PresenceAvailable)
						{
							Log("InspectorActivate: " + Convert.ToString(inspector.GetHashCode(), 16));
							Log("MyInspector Caption = " + theInspector.Caption);

							//Enable presence button
							btnPresenceState.Enabled = true;
							btnSetPresence.Enabled = true;

							//Icons
							ImageList icons = m_client.PresenceIcons;
							// The list is cleared before copying so that repeated activations do
							// not append duplicates. Image indices are PresenceStates values cast
							// to int, so the order must follow the client's icon list.
							ilPresence.Images.Clear();
							for (int i = 0; i < icons.Images.Count; i++)
							{
								ilPresence.Images.Add(icons.Images[i]);
							}

							// Fetch current selected item
							this.currentAppt = curItem as Outlook.AppointmentItem;
							String eID = currentAppt.EntryID;

							curScheduleItem = null;
							// A cached entry is used ahead of a server lookup. Presence changes
							// made from another instance are only picked up for inspectors that
							// are not cached yet.
							if (m_apptXref.ContainsKey(inspector))
							{
								curScheduleItem = m_apptXref[inspector] as PresenceCommon.PresenceScheduleItem;
								Log("InspectorActivate:  Set current schedule item from cache");
							}
							else if (!string.IsNullOrEmpty(eID))
							{
								// Option is to fetch schedule list just once, but
								// this allows chance of having updated schedule
								// from other application instance.
								if (curScheduleItem == null)
								{
									curScheduleItem = m_client.FindScheduledItem(eID);
								}
							}
							else
							{
								// Appointment is not saved yet.
								Log("InspectorActivate:  Current appointment has no ID");
								curScheduleItem = null;
							}

							if (curScheduleItem == null)
							{
								Log("InspectorActivate:  No schedule item for appointment " + this.currentAppt.Subject);
								// The image is the state value used as an index into ilPresence.
								btnPresenceState.Image = (int)PresenceCommon.PresenceStates.InTheOffice;
								btnPresenceState.Caption = m_client.GetPresenceStateString(PresenceCommon.PresenceStates.InTheOffice);

								//Set new default schedule item
								curScheduleItem = new PresenceCommon.PresenceScheduleItem();
								Log("InspectorActivate:  Add empty schedule item for inspector");
								// The entry is keyed by the inspector object. Later activations of
								// the same inspector reuse this default item instead of querying
								// the server again, until InspectorClose removes it.
								m_apptXref.Add(inspector, curScheduleItem);
							}
							else
							{
								//Display only relevant information, and present forward number if appropriate
								Log("InspectorActivate:  Found presence item for appointment: " + curScheduleItem.Title);
								btnPresenceState.Image = (int)curScheduleItem.Status;
								btnPresenceState.Caption = m_client.GetPresenceStateString(curScheduleItem.Status);

								if (curScheduleItem.ForwardMode == PresenceCommon.PresenceForwardMode.ForwardImmediate)
								{
									if ((curScheduleItem.ContactMethod != null) && (!String.IsNullOrEmpty(curScheduleItem.ContactMethod.Number)))
									{
										// The name is shown only when it is present and differs
										// from the number, so the number does not appear twice.
										if ((!String.IsNullOrEmpty(curScheduleItem.ContactMethod.Name)) && (!curScheduleItem.ContactMethod.Name.Equals(curScheduleItem.ContactMethod.Number)))
										{
											btnPresenceState.TooltipText = Strings.Format(Strings.GetString("PresenceFwdTo"), curScheduleItem.ContactMethod.ToString());
										}
										else
										{
											btnPresenceState.TooltipText = Strings.Format(Strings.GetString("PresenceFwdTo"), curScheduleItem.ContactMethod.Number);
										}
									}
								}
								else
								{
									if (curScheduleItem.ForwardMode == PresenceCommon.PresenceForwardMode.DoNotDisturb)
									{
										btnPresenceState.TooltipText = Strings.GetString("DoNotDisturb");
									}
								}

								if (m_apptXref.ContainsKey(inspector))
								{
									m_apptXref[inspector] = curScheduleItem;
								}
								else
								{
									m_apptXref.Add(inspector, curScheduleItem);
									Log("InspectorActivate:  Add inspector cross ref.  Count = " + m_apptXref.Count);
								}
							}

							btnSetPresence.Enabled = true;
							Log("InspectorActivate:  Enable Set Presence");
						}
						else
						{
							Log("InspectorActivate:  Disable Set Presence");
							//Disable presence button
							btnPresenceState.Enabled = false;
							btnSetPresence.Enabled = false;

							//Defaults
							btnPresenceState.Image = (int)PresenceCommon.PresenceStates.InTheOffice;
							btnPresenceState.Caption = m_client.GetPresenceStateString(PresenceCommon.PresenceStates.InTheOffice);
							btnPresenceState.TooltipText = string.Empty;
						}

						//Attach item events
						if (itemEvents != null)
						{
							// Only one appointment is connected to item events at a time. Any
							// earlier connection is dropped before the new item is attached.
							if (itemEvents.IsConnected)
							{
								itemEvents.RemoveConnection();
							}
							itemEvents.ConnectItem(curItem);
						}

						// The ribbon controls copy the command bar buttons, so this must run after
						// every branch above has set them.
						this.RBtnPresenceState.Image = btnPresenceState.Image;
						this.RBtnPresenceState.Caption = btnPresenceState.Caption;
						this.RBtnPresenceState.ScreenTip = btnPresenceState.TooltipText;
						this.RBtnPresenceState.Enabled = btnPresenceState.Enabled;
						this.RBtnSetPresence.Enabled = btnSetPresence.Enabled;
					}
					else
					{
						Log("InspectorActivate:  Ignore item");
					}
				}

				adxBtnInspectorConf.Visible = m_v2;
				adxBtnInspectorTransfer.Visible = m_v2;

				// Ensure that Cisco command is present in standard toolbar. Seems to
				// be getting moved sometimes.
				if (doneCleanup)
				{
					// Determine inspector command bar name, and find that so we
					// can add our command reliably instead of systemwide.

					// Create a command bar to host the phone dial buttons.
					// Create it as a controlless parent for all the buttons we
					// have defined.
					if (!adxOlInspectorStandard.IsConnected)
					{
						Log("Inspector Standard Command Bar is not connected");

						CommandBarsObj = theInspector.CommandBars;
						var cbo = FindCommandBarObj("Standard");

						if (cbo != null)
						{
							adxOlInspectorStandard.CommandBarObj = cbo;
							if (adxOlInspectorStandard.IsConnected)
							{
								Log("Inspector Standard Command Bar now connected");
							}
							else
							{
								Log("Unable to connect Inspector Standard Command Bar");
							}
						}
						else
						{
							Log("Unable to locate Inspector Standard Command Bar");
						}

						Log("Ensure Inspector Main Dial is present");
						// The dial button is the marker. If it is missing, all three buttons are
						// added back in dial, transfer, conference order.
						if (!adxOlInspectorStandard.Controls.Contains(adxBtnInspectorDial))
						{
							Log("InspectorActivate:  Adding dial button back to standard command bar");
							// Protection is removed so that controls can be added to the bar.
							adxOlInspectorStandard.Protection = ADXMsoBarProtection.msoBarNoProtection;
							adxOlInspectorStandard.Controls.Add(adxBtnInspectorDial);
							adxOlInspectorStandard.Controls.Add(adxBtnInspectorTransfer);
							adxOlInspectorStandard.Controls.Add(adxBtnInspectorConf);
						}
						else
						{
							Log("InspectorActivate:  Dial button present on command bar");
						}
						// CommandBarsObj is set only for the duration of the lookup.
						CommandBarsObj = null;
					}
				}
				else
				{
					// Discard anything else we catch
					if (curItem != null) ReleaseObject(curItem);
				}
			}
			catch (System.Exception ex)
			{
				Log("InspectorActivate Error: " + ex.Message);
			}
		}

		private void adxOutlookEvents_InspectorClose(object sender, object inspector, string folderName)
		{
			try
			{
				// Detach item events from inspector
				if (itemEvents != null && itemEvents.IsConnected)
				{
					itemEvents.RemoveConnection();
				}

				var theInspector = (inspector as Outlook.Inspector);

				if (curInspector != null && curInspector.Equals(inspector))
				{
					Log("InspectorClose:  clear current inspector");
					curInspector = null;
				}


				//Check if needs saving
				//We're closing the inspector explicitly, so we need to change appt status
				Log(String.Format("InspectorClose: {0}/{1}", theInspector.Caption, Convert.ToString(inspector.GetHashCode(), 16)));
				if (currentAppt != null)
				{
					Log("InspectorClose:  Current Appointment = " + currentAppt.Subject);
					if (currentAppt.EntryID != null)
					{
						//This appointment should only exist if we're inspecting it because we selected from list
						if ((curScheduleItem != null) && (String.IsNullOrEmpty(curScheduleItem.ForeignID)) && (curScheduleItem.Status != PresenceCommon.PresenceStates.InTheOffice))
						{
							Log(String.Format("InspectorClose Saved Appointment {0}", currentAppt.EntryID));
							//if we've changed the schedule item, update server
							if (curScheduleItem != null)
							{
								// Setting ForeignID to the appointment's EntryID links the two, so
								// a later FindScheduledItem for this appointment can return this
								// item.
								curScheduleItem.ForeignID = currentAppt.EntryID;
								curScheduleItem.StartTime = currentAppt.Start;
								curScheduleItem.ReturnTime = currentAppt.End;
								curScheduleItem.Title = currentAppt.Subject;
								curScheduleItem.Note = currentAppt.Body;
								curScheduleItem.Location = currentAppt.Location;

								m_client.UpdateScheduledItem(curScheduleItem);
							}
						}
						else
						{
							Log("InspectorClose:  no presence item for appointment");
						}
					}
					else
					{
						Log("InspectorClose:  no EntryID for appointment");
					}
				}
				else
				{
					Log("InspectorClose:  no appointment");
				}

				//Remove unused artefacts from lookups
				if (m_apptXref.ContainsKey(inspector))
				{
					Log("InspectorClose:  Remove schedule item for inspector " + Convert.ToString(inspector.GetHashCode(), 16));
					m_apptXref.Remove(inspector);
					Log("InspectorClose:  Remaining cross ref count = " + m_apptXref.Count);
				}
			}
			catch (System.Exception ex)
			{
				Log("AddInModule.InspectorClose Error: " + ex.Message);
			}
			// These are cleared outside the try, so a failure while saving still leaves no
			// appointment or schedule item behind for the next inspector.
			currentAppt = null;
			curScheduleItem = null;
		}

		private void adxOutlookEvents_CommandBarsUpdate(object sender, EventArgs e)
		{
			try
			{
				// This is our main point to dump menus and reconnect our Dial button
				if (m_is2007 == false)
				{
					// Pre-2007 because Dump menus causes the entire menu set
					// to be fired and going into an infinite loop
					SetSelectedItem();
					OnCommandBarsUpdate();
				}
			}
			catch (System.Exception ex)
			{
				Log("CommandBarUpdate Error: " + ex.Message);
				Log(ex.StackTrace);
			}
		}

		private void adxOutlookEvents_Quit(object sender, EventArgs e)
		{
			try
			{
				Log("Outlook Quit called");
				UninitHandler(true);

				//Respond correctly to GC
				GC.Collect();
			}
			catch (System.Exception ex)
			{
				// Doesn't matter what's done.
				Log("Outlook Shutdown error: " + ex.Message);
			}
		}

		private void adxOutlookEvents_Startup(object sender, EventArgs e)
		{
			// This is called after the addin is initialized and the settings are loaded.

			// Determine version of Outlook. We don't support 2003 or earlier any more
			// but we do all kinds of things if the version is 2007 or 2010 because that's
			// where we get a new ribbon but it's not reliably implemented by the
			// Register Add-Ins.
			string outlookVersion = this.HostVersion;
			int ix = outlookVersion.IndexOf('.');
			// A version string with no dot, or one that starts with a dot, skips this block and
			// leaves both flags at their earlier values.
			if (ix > 0)
			{
				outlookVersion = outlookVersion.Substring(0, ix);
				int iVersionOutlook = 9;
				// If the major part does not parse, both flags are set to false, so the host is
				// treated as pre-2007.
				if (Int32.TryParse(outlookVersion, out iVersionOutlook))
				{
					// Major version 12 and above counts as 2007 or later, and 14 and above also
					// sets the 2010 flag. For example "14.0.6023.1000" is cut to "14", so both
					// flags are true, while "12.0.4518" sets only m_is2007.
					this.m_is2007 = iVersionOutlook > 11;
					this.m_is2010 = iVersionOutlook >= 14;
				}
				else
				{
					this.m_is2007 = false;
					this.m_is2010 = false;
				}
			}


			// Cisco items aren't disabled fully by the Register Add-in
			// so we remove them here.
			if (this.m_is2007 == false)
			{
				// Pre-2007 hosts hide this menu and give it no explorer item types, so it never
				// appears.
				adxCMCaltetix.Visible = false;
				adxCMCaltetix.OlExplorerItemTypes = ADXOlExplorerItemTypes.olNone;
			}

			if (this.m_is2010)
			{
				// Assume Addins for Outlook 2010 installed in this order:
				//		2007 addin
				//		2010 addin
				// Remove the 2007 items that we don't need in 2010
				Log("Outlook is >= 2010");
				adxBtnMainConf.Visible = false;
				adxBtnMainTransfer.Visible = false;
				adxBtnMainDial.Visible = false;
				adxBtnMainCaltetix.Visible = false;
				adxCmdBarCygnus.Visible = false;
				adxCmdBarTools.Visible = false;
				adxBtnConfig.Visible = false;
				this.adxOlExplorerStandard.Visible = false;

				// Remove existing 2007 command bar stuff
				adxOlExplorerStandard.Controls.Remove(this.adxBtnMainCaltetix);
				adxCmdBarTools.Controls.Remove(this.adxCmdBarCygnus);
				adxCmdBarTools.Controls.Remove(adxBtnConfig);
				adxBtnConfig.Enabled = false;
			}
			else
			{
				// (Assume no 2010 addin; no emulation.
				Log("Outlook is < 2010");
			}
		}


		internal bool DumpMenus()
		{
			bool returnVal = false;

			try
			{
				if (this.m_is2010)
				{
					// 2010 uses the ribbon. No menu work is done here and the call reports
					// success.
					returnVal = true;
				}
				else
				{
					adxCmdBarTools.Protection = ADXMsoBarProtection.msoBarNoProtection;

					// Get through if we're running Japan, show Japanese versions
					for (int i = 0; i < adxCmdBarTools.Controls.Count; i++)
					{
						Log("Outlook Tools " + adxCmdBarTools.Controls[i].Caption + " with Tag " + adxCmdBarTools.Controls[i].ControlTag);
					}

					if (this.m_isJapan)
					{
						Log("Ensure Menu CALTETIX Desktop Present");
						//Add CALTETIX toolbar
						ADXCommandBarControl cbc = AddControl(adxCmdBarTools,
							typeof(ADXCommandBarPopup),
							adxCmdBarCygnus.Caption, adxCmdBarCygnus.ControlTag, 0, false, null);

						Log("Ensure Menu Screen Pop Present");
						// Japanese only gets a config menu
						if (AddControl(cbc,
							typeof(ADXCommandBarButton), adxBtnPops.Caption, adxBtnPops.ControlTag, 0, false,
							new ADXClick_EventHandler(adxBtnPops_Click)) != null)
						{
							returnVal = true;
						}
					}
					else if (!this.m_is2010)
					{
						Log("Ensure Menu CALTETIX Configure Present");

						// Add a new button to the builtin Tools menu for configuration.
						// The tag allow us to disable it a runtime - see comments on
						// dumping menus (clearing weird ones added by third party services)
						if (AddControl(adxCmdBarTools, typeof(ADXCommandBarButton),
							adxBtnConfig.Caption, adxBtnConfig.ControlTag, 0, false,
							new ADXClick_EventHandler(adxBtnPops_Click)) != null)
						{
							returnVal = true;
						}
					}

					// Outlook explorer menu has different name (Standard)
					// We always create controls here - we can't rely on finding
					// the correct ones in the Command bar because they have Eureka
					// returns that get altered for foreing languages.
					if (!adxOlExplorerStandard.IsConnected && !this.m_isJapan)
					{
						Log("Explorer Standard Command Bar is not connected");

						if (curExplorer != null)
						{
							CommandBarsObj = curExplorer.CommandBars;
							var cbo = FindCommandBarObj("Standard");

							if (cbo != null)
							{
								adxOlExplorerStandard.CommandBarObj = cbo;
								if (adxOlExplorerStandard.IsConnected)
								{
									Log("Explorer Standard Command Bar now connected");
								}
								else
								{
									Log("Unable to connect Explorer Standard Command Bar");
								}
							}
							else
							{
								Log("Unable to locate Explorer Standard Command Bar");
							}
						}


						Log("Ensure Explorer Main Dial is present");
						// The same marker check as the inspector bar: all three buttons are added
						// only when dial is absent.
						if (!adxOlExplorerStandard.Controls.Contains(adxBtnMainDial))
						{
							Log("ExplorerActivate:  Add dial button to command bar");
							adxOlExplorerStandard.Protection = ADXMsoBarProtection.msoBarNoProtection;
							adxOlExplorerStandard.Controls.Add(adxBtnMainDial);
							adxOlExplorerStandard.Controls.Add(adxBtnMainConf);
							adxOlExplorerStandard.Controls.Add(adxBtnMainTransfer);
						}
						else
						{
							Log("ExplorerActivate:  Dial button present on command bar");
						}
						CommandBarsObj = null;
					}

				}
			}
			catch (System.Exception ex)
			{
				Log("Dump Tools menu error: " + ex.Message);
			}
			return returnVal;
		}

		internal void InitHandler()
		{
			try
			{
				// Choose string depending on system configuration
				m_appName = Strings.GetString("AppName_US");
				m_isJapan = false;

				// Non-US systems use different names
				// Add all tooltip strings, since we can't dynamically use a resource string for this..
				if (m_settings.PhoneType.StartsWith("AJ"))
				{
					adxCmdBarCygnus.Caption = Strings.GetString("ToolbarTitle_JP");
					m_appName = Strings.GetString("AppName_JP");
					m_isJapan = true;
				}
				else if (m_settings.PhoneType.StartsWith("B"))
				{
					adxCmdBarCygnus.Caption = Strings.GetString("ToolbarTitle_B");
					m_appName = Strings.GetString("AppName_B");
				}
				else
				{
					adxCmdBarCygnus.Caption = Strings.GetString("ToolbarTitle_US");
				}

				// Build tooltips
				adxBtnInspectorDial.TooltipText = Strings.Format(Strings.GetString("InspectorDial"), m_appName);
				adxBtnInspectorConf.TooltipText = Strings.Format(Strings.GetString("InspectorConf"), m_appName);
				adxBtnInspectorTransfer.TooltipText = Strings.Format(Strings.GetString("InspectorTransfer"), m_appName);

				//The main buttons are a bit more general in the tooltip, so change tooltips
				adxBtnMainDial.TooltipText = adxBtnInspectorDial.TooltipText;
				adxBtnMainConf.TooltipText = adxBtnInspectorConf.TooltipText;
				adxBtnMainTransfer.TooltipText = adxBtnInspectorTransfer.TooltipText;

				// For Japanese there is a Main button and a command bar
				adxBtnPops.Caption = Strings.GetString("Screen Pop");

				// Other configurations, there is a Main Tools menu item
				adxBtnConfig.Caption = Strings.Format(Strings.GetString("PopPrefsTitle"), m_appName);

				// The model is generic except for one header string, which
				// is replaced for the newer PBX types.
				if (CurrentPbx >= ElriNia.PbxType.SL1100)
				{
					adxRGCaltetix.Caption = Strings.GetString("ToolbarTitle_SL1100");
				}

				// Japanese config on toolbar, others on menu
				// 2010 goes via its own special dialog
				adxBtnConfig.Visible = (!m_isJapan && !m_is2010);
				adxCmdBarCygnus.Visible = m_isJapan;

				//Create pop window
				popForm = new Form();
				popForm.Width = 20;
				popForm.Height = 20;
				popForm.FormBorderStyle = FormBorderStyle.None;
				popForm.ShowInTaskbar = false;
				// A 20x20 borderless, zero-opacity form with no taskbar entry is never visible to
				// the user.
				popForm.Opacity = 0;
				popForm.LostFocus += new EventHandler(popForm_LostFocus);

				// Create client and initialize.
				m_client = new AddInClient();
				m_client.CommonAppData = commonData;
				m_client.CommandUpdate += new EnableCommandsEvent(EnableButtons);
				m_client.PresenceReady += new PresenceClient.PresenceClient.ReadyEventEventHandler(PresenceReady);

				//Load settings (sets m_client.CygnusSettings, m_popEnabled etc)
				LoadSettings();

				//This initialization relies on settings so put it here.
				if (m_popEnabled)
				{
					// Screen popping handled by mapper
					m_mapper = new OutlookMapper(this.OutlookApp, this);

					// If user has preferences set up, and if already set
					// for options dialog, then specify contact folders
					// for outlook mapper to search.
					if (!string.IsNullOrEmpty(mySettings.ContactFolder))
					{
						// ContactFolder is set before Initialize so that the mapper searches the
						// chosen folder from the start.
						m_mapper.ContactFolder = mySettings.ContactFolder;
					}

					// Initialize outlook mapper
					m_mapper.Initialize();

					// Initialize client
					m_client.CurrentCrm = m_mapper;
				}

				// Set other client properties
				m_client.CygnusSettings = m_settings;
				m_client.UseSoap = UseSoap;
				m_client.AllowPresence = m_allowPresence;

				if (m_connectEnabled)
				{
					connThread = new Thread(ConnectMonitor);
					connThread.Name = "CTI Connection Monitor";
					connThread.IsBackground = true;
					// As a background thread, the monitor cannot keep the process alive on exit.
					connThread.Start();
					Log ("ConnectMonitor Thread Started");
				}

				// Make background of icons transparent
				for (int xme = 0; xme < imageList1.Images.Count; xme++)
				{
					Bitmap BM = new Bitmap(imageList1.Images[xme]);
					// Magenta pixels become transparent. Each image is replaced by a new Bitmap,
					// because the list hands back copies.
					BM.MakeTransparent(Color.Magenta);
					imageList1.Images[xme] = BM;
				}
			}
			catch (System.Exception ex)
			{
				Log("InitHandler Error: " + ex);
			}
		}

		internal void UninitHandler(bool quitting)
		{
			// Locking on the module serialises shutdown calls.
			lock (this)
			{
				try
				{
					Log("AddInModule.UnInitHandler Called");

					if (connThread != null)
					{
						//We don't care, we're shutting down whatever state it's in...
						Log("UninitHandler:  Stop connection thread");
						// The monitor thread is aborted, not waited for, whatever state it is in.
						connThread.Abort();
						connThread = null;
					}

					try
					{
						// # 34429 - can mask real shutdown error.
						m_signal.Close();
					}
					catch
					{
						// Catch blank so we always force process shutdown.
					}
					m_status = StatusCodes.UnknownError;

					if (m_client != null)
					{
						// The client is shut down before the settings are saved and before the
						// mapper it uses is stopped.
						m_client.Shutdown();
						m_client = null;
					}

					SaveSettings();

					if (m_mapper != null)
					{
						Log("UninitHandler:  Stop Outlook Mapper");
						m_mapper.Shutdown();
						m_mapper = null;
					}

					if (popForm != null)
					{
						popForm.Dispose();
						popForm = null;
					}

					//Release other objects
					if (curExpItem != null)
					{
						Log("UninitHandler:  Release Explorer Item");
						ReleaseObject(curExpItem);
						curExpItem = null;
					}

					if (curInspItem != null)
					{
						Log("UninitHandler:  Release Inspector Item");
						ReleaseObject(curInspItem);
						curInspItem = null;
					}

					if (currentAppt != null)
					{
						Log("UninitHandler:  Release Appointment");
						ReleaseObject(currentAppt);
						currentAppt = null;
					}

					if (curInspector != null)
					{
						Log("UninitHandler:  Release current inspector");
						ReleaseObject(curInspector);
						curInspector = null;
					}

					if (curExplorer != null)
					{
						Log("UninitHandler:  Release current explorer");
						ReleaseObject(curExplorer);
						curExplorer = null;
					}

					// Remove if exists.
					if (itemEvents != null)
					{
						Log("UninitHandler:  Remove Inspector Item Events");
						itemEvents.RemoveConnection();
						itemEvents.Dispose();
					}

					if (expItemEvents != null)
					{
						Log("UninitHandler:  Remove Explorer Item Events");
						expItemEvents.RemoveConnection();
						expItemEvents.Dispose();
					}

					// Zap references
					if (m_menu != null)
					{
						m_menu = null;
					}

					if (m_popDial != null)
					{
						Log("UninitHandler:  Release menu dial");
						ReleaseObject(m_popDial);
						m_popDial = null;
					}

					if (m_popConf != null)
					{
						Log("UninitHandler:  Release menu conference");
						ReleaseObject(m_popConf);
						m_popConf = null;
					}

					if (m_popTransfer != null)
					{
						Log("UninitHandler:  Release menu transfer");
						ReleaseObject(m_popTransfer);
						m_popTransfer = null;
					}

					if (btnSpeed != null)
					{
						Log("UninitHandler:  Release menu speed dial");
						ReleaseObject(btnSpeed);
						btnSpeed = null;
					}

					//If user has clicked Exit, or we're uninstalling add-in, explicitly release objects and
					//only then do a GC Collect - Also helps us avoid the endless 'what we're releasing after'
					//search ! (Outlook seems pretty clever about exiting at the right point).
					if (quitting && this.HostVersion.StartsWith("11"))
					{
						//Release outlook objects; otherwise they're released and broken on AddIn re-connect !!
						if (OutlookApp != null)
						{
							Log("UninitHandler:  Release Outlook App object");
							ReleaseObject(OutlookApp);
						}
					}
				}
				catch (System.Exception ex)
				{
					Log("Shutdown Error: " + ex.Message);
				}

				// This runs even after an error, so wrappers released above are collected before
				// the host unloads.
				GC.Collect();
				Log("UnInitHandler Complete");
			}
		}

		private void StopProcess()
		{
			try
			{
				//Don't care whether it shuts down gracefully - always close ASAP
				System.Threading.Thread.Sleep(10000);
				Log("Forcing hard shutdown");
				System.Threading.Thread.Sleep(100);
				System.Windows.Forms.Application.Exit();
				//And kill anything remaining
				System.Diagnostics.Process.GetCurrentProcess().Kill();
			}
			catch { ;}
		}
	}
}
