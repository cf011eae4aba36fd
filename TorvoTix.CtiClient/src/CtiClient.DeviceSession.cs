/*
 * Manages the lifetime of the telephony device session for this client: opening and closing the
 * main and peer devices, logging in and out of quick messaging and chat, shutting down every
 * subsystem, and showing the windows the user opens from the client. OpenDevice starts OpenProc on
 * the thread pool, waits for it while pumping UI messages, and then, depending on m_remoteCC,
 * either switches the listener to monitor mode and starts messaging or attaches first-party call
 * event handlers and a voicemail handler. CloseDevice undoes that work. Shutdown calls it only
 * after logging out of messaging and releasing licenses. Most methods catch and log their own
 * exceptions rather than pass them to the caller.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading;
using Constants;
using CtiClientCommon;
using ElriNia;

namespace TorvoTix.CtiClient
{
	using CtiCallLog;
	using Directory;
	using QuickMessage;
	using Microsoft.Win32;
	using TorvoTix.Controls;
	using TorvoTix.UdpEvent;
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Globalization;
	using System.IO;
	using System.Management;
	using System.Runtime.InteropServices;
	using System.Runtime.Remoting.Channels.Tcp;
	using System.Runtime.Remoting.Lifetime;
	using System.Runtime.Serialization.Formatters;
	using System.Text;
	using System.Threading;
	using System.Windows.Forms;
	using System.Xml.XPath;
	using System.Xml.Xsl;

	/// <summary>
	/// Summary description for CtiClient.
	/// </summary>
	public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent, IContactManager, ElriNia.IVmPlayer
	{
		/// <summary>
		/// Returns 0 when a device was obtained. Otherwise it returns the local manager's last
		/// error code, or -1 when that code is 0, so failure is always nonzero. Success is judged
		/// by m_device being non-null after the wait, not by whether the open event was signalled.
		/// </summary>
		public int OpenDevice( ElriNia.DeviceDescriptor dev, string user )
		{
			int rc = 0;

			// The flag and the event are reset before the worker is queued, so a signal from an
			// earlier open cannot end this wait early.
			openPending = true;
			m_openEvt.Reset();
			ThreadPool.QueueUserWorkItem( new WaitCallback( OpenProc ), dev.ID );

			// 600 passes of a 100 ms wait bound the wait at about 60 seconds. The loop also ends
			// as soon as openPending is cleared.
			int loop = 600;
			try
			{
				while (openPending && (loop > 0) )
				{
					bool retVal = m_openEvt.WaitOne(100, false);
					if ( retVal )
					{
						openPending = false;
						break;
					}
					// Pumps the Windows message queue between waits, so the UI stays responsive
					// while the device opens.
					Application.DoEvents();
					loop--;
				}
			}
			catch( Exception ex )
			{
				Log("CtiClient.OpenDevice Error: " + ex.Message);
			}

			if (m_device != null)
			{
				Log("CtiManager.OpenDevice Succeeded for " + dev.Number);
				m_devDesc = dev;		// Save local copy to aid CloseDevice

				// Show default display until CTI state updated
				Display = m_device.CurrentDisplay;

				// Get Feature Mask for enabling/disabling commands 
				m_curMask = m_device.FeatureMask;

				// Determine media gateway audio format
				if ( m_device is IAudioDevice && ! m_ctiMode)
				{
					IAudioDevice ad = m_device as IAudioDevice;
					bool valid = ad.IsValidFormat;
				}

				// Init supported features mask based on Attendant-status,
				//  turning off attendant-specific options when not an Attendant
				ElriNia.TelephonyFeatures devMask = m_device.SupportedFeatures;
				// Attendants keep every supported feature. Assistants lose only bit 0x80000.
				// Everyone else loses bits 0x63800, which share no bit with 0x80000, so bit
				// 0x80000 stays set for them.
				if (IsAttendant)
					m_licMask = devMask;
				else if ( IsAssistant )
					m_licMask = devMask & ~(ElriNia.TelephonyFeatures)0x80000;
				else
					m_licMask = devMask & ~(ElriNia.TelephonyFeatures)0x63800;

				// In remote call control, call events arrive through m_listener instead of through
				// handlers on m_device, so none of the handlers below are attached.
				if (m_remoteCC)
				{
					// Desktop app, CC on-board
			    // Must change to monitor mode for local event receiver
					m_listener.MonitorDevice( m_devDesc.ID, false);

				  // A non-null m_qmProcCls means a message processor already exists, including one
				  // left suspended by a logout without shutdown, so login is skipped in that case.
				  if (m_qmProcCls == null)
				  {
					Log("OpenDevice:  Attempt QMsg login");
					// In Assistant startup mode, the quick message login depends on the EnableQMsg
					// setting. All other modes log in unconditionally.
					if(m_startupMode == StartupMode.Assistant)
					{
						if(m_enableQMsg)
							loginQuickMessage(true, true);
						else
							Log("OpenDevice:  Skip Quick Message login");
					}
					else
					  loginQuickMessage(true, true);
				  }
				  else
				  {
					Log("OpenDevice:  Skip Quick Messge login.  qmProcCls != null");
				  }

					if (EnhancedChat && m_chatClient == null)
					{
						loginChat(true, true);
					}
				}
				else
				{
					// First-party mode: the client subscribes directly to the device's events, and
					// CloseDevice later removes these subscriptions.
					Log("CtiClient.OpenDevice:  Adding event handlers for 1st-party call control");

          // Add call event handlers
					m_device.CallInfoChange += new CallInfoEvent(CallInfoChange);
					m_device.CallStateChange += new CallStateEvent(CallStateChange);
					m_device.CallReply += new CallReplyEvent(CallReply);
					m_device.RemoveCall += new CallRemoveEvent(RemoveCall);
					m_device.LampChanged += new LampChangeEvent(LampChange);
					m_device.DisplayChanged += new DisplayChangeEvent(DisplayChange);
					m_device.MsgWaitingChanged += new MessageWaitingChangeEvent(MsgWaitingChanged);
					m_device.AgentStateChanged += new AcdAgentStateEvent(OnAgentStateChanged);

					// Create voicemail handler, and register for events.
					if (m_device is  IVoiceMail)
					{
						IVoiceMail vmDev = m_device as IVoiceMail;
						// A handler is created only when the device reports voicemail as
						// available, and it is enabled from settings only when currentSettings
						// exists.
						m_hasVMail = vmDev.VmIsAvailable;
						if (m_hasVMail)
						{
							_VmHandler = new VoicemailHandler(m_device as IVoiceMail, VmPollRate, this);
							if (currentSettings != null)
							{
								_VmHandler.Enabled = currentSettings.EnhancedVMSettings.EnableAccess;
								// Possibly load external VM functions.
								if (mainForm != null)
								{
									// Only the assistant form and console forms are told to
									// initialise their voicemail functions. Any other main form
									// gets nothing.
									if (mainForm is Assistant.frmAssist)
									{
										((Assistant.frmAssist)mainForm).InitVmHandler();
									}
									else if (mainForm is IConsoleForm)
									{
										((IConsoleForm)mainForm).InitVmHandler();
									}
								}
							}
						}
					}
					else
					{
						m_hasVMail = false;
					}
				}

				// With BelnetiaVM set, any handler created above is replaced by one built on the BELNETIA
				// device, and m_hasVMail is forced to false even though a handler exists.
				if (BelnetiaVM)
				{
					ElriNia.IVoiceMail belnetiaVM = new TorvoTix.CtiServer.BelnetiaDevice(this);
					_VmHandler = new VoicemailHandler(belnetiaVM, VmPollRate, this);
					_VmHandler.VmConnectionEnded += new ElriNia.VmVoidEvent(_VmHandler_VmConnectionEnded);
					_VmHandler.VmConnected += new ElriNia.VmVoidEvent(_VmHandler_VmConnected);
					m_hasVMail =  false;
				}
				else
				{
					// Without BelnetiaVM, connection events are wired only when the 1st-party branch
					// created a handler.
					if (_VmHandler != null)
					{
						_VmHandler.VmConnectionEnded += new ElriNia.VmVoidEvent(_VmHandler_VmConnectionEnded);
						_VmHandler.VmConnected += new ElriNia.VmVoidEvent(_VmHandler_VmConnected);
					}
				}

				// Get the current CTI Device states for caller info...
				RefreshCallStates();

				// Check for automatic call-generation
				string[] args = Environment.GetCommandLineArgs();
				// The loop stops one short of the end so that args[x+1] always exists. For
				// example, a case-insensitive argument containing "auto" followed by "calls.txt"
				// creates AutoGen with "calls.txt". Only the first match is used.
				for( int x = 0; x < (int)( args.Length - 1 ); x++ )
				{
					string arg = args[x].ToLower();
					if( arg.IndexOf( "auto" ) >= 0 )
					{
						callGen = new AutoGen(this, args[x+1]);
						break;
					}
				}

				// Run after the call states have been refreshed, so UC mode starts from an
				// up-to-date call table.
				if (m_inUcMode)
				{
					StartInUc();
				}
			}
			else
			{
				Log("CtiClient.OpenDevice:  Device is NULL");
			}

			// Read whether or not the open succeeded, and it assumes ActiveManager is an
			// ElriNiaManager.
			vmailEnabled = ((ElriNia.ElriNiaManager) ActiveManager).VoiceMailEnabled;

			if( m_device == null )
			{
				rc = m_localMgr.GetLastErrorCode();
				if (rc == 0) rc = -1;
			  Log("Unable to open device " + dev.ID);
			}

			Log("CtiClient.OpenDevice Complete");
			return rc;
		}

		/// <summary>
		/// Opens a second device on the same number, used for commands such as pickup. It runs only
		/// with local call control, a manager, an open device and EnhancedPark set. The result is
		/// true whenever m_peerDevice is set, which includes a device kept from an earlier call
		/// when the guard skips the work.
		/// </summary>
		private bool OpenPeerDevice()
		{
			try
			{
				if (m_device != null && m_manager != null && EnhancedPark && !m_cygSettings.UseRemoteCallControl)
				{
  				m_peerId = -1; // Reset peer device id for multi-appearance IP device support.
				  if (m_devList != null && m_devDesc != null)
				  {
				    // The first descriptor whose Number equals the open device's number becomes
				    // the peer. m_peerId stays -1 when none matches or the list is missing.
				    foreach (ElriNia.DeviceDescriptor dd in m_devList)
				    {
					    if (dd.Number.Equals(m_devDesc.Number))
					    {
						    m_peerId = dd.ID;
						    break;
					    }
				    }
				  }

					if (m_peerId >= 0)
					{
					  // Create peer device for special commands like Pickup, because first party devices control 1 line at a time.
					  string user = string.Format("{0}/{1}/{2}", Environment.MachineName, m_user, "UCDesktop");
					  // Open a peer device separately from the main "control device"
					  m_peerDevice = ((ElriNia.ElriNiaManager)m_manager).OpenDevice(m_peerId, user);
				    if (m_peerDevice != null)
				    {
					    LogUtil.Log("CtiClient.OpenPeerDevice:  Obtained peer device for {0}", m_devDesc.Number);
				    }
				    else
				    {
					    LogUtil.Log("CtiClient.OpenPeerDevice failed");
				    }
				  }
				  else
				  {
					  LogUtil.Log("CtiClient.OpenPeerDevice:  no peer device found for {0}", m_devDesc.Number);
				  }
				}
			}
			catch( Exception e )
			{
				LogUtil.Log("CtiClient.OpenPeerDevice Error: {0}", e.Message);
			}
			return (m_peerDevice != null);
		}
	
		/// <summary>
		/// Pushes each agent state change into the ACD connection, if one exists. Otherwise it is
		/// only logged.
		/// </summary>
		private void OnAgentStateChanged( AgentStateArgs args )
		{
			Log("CtiClient.OnAgentStateChanged: " + args.ToString());
			
			if(m_acdConn != null)
			  m_acdConn.CurrentState = args.State;
		}

		// Precedence:  phone extension, personal, contacts
		internal ContactItem LookupContact(ElriNia.CallDescriptor theCall)
		{
			// Returns null when the number is empty, no source matches, or a lookup throws.
			ContactItem item = null;
			ContactList list = null;
			string phone = theCall.CallerID;
			// Outbound calls are matched on the dialled number and inbound calls on the caller's
			// number.
			if (theCall.Outbound)
				phone = theCall.CalledID;
      try
      {
				// Searching all phone numbers is problematic due to shortened phone numbers for
				//  several locations.
				if (!string.IsNullOrEmpty(phone))
				{
					// The exact extension match applies only to non-trunk calls with numbers no
					// longer than the dial plan. For example, with m_dialPlanLength 4, an internal
					// "2105" is tried here, while "5551234" goes straight to the wider search.
					if (theCall.Trunk <= 0 && phone.Length <= m_dialPlanLength && m_extensions != null)
					  item = m_extensions.FindByPhone(phone);
					if (item == null)
					{
						if (m_extensions != null)
						  item = m_extensions.SearchAllPhoneNumbers(phone);
						// Search Personal, then Contacts
						if (item == null && m_dirForm != null)
						{
							// Each directory is searched only while no match has been found, so
							// the personal list takes precedence over contacts.
							list = m_dirForm.PersonalPanel.CurrentList;
							if (list != null)
								item = list.SearchAllPhoneNumbers(phone);
							if (item == null)
							{
								list = m_dirForm.ContactsPanel.CurrentList;
								if (list != null)
									item = list.SearchAllPhoneNumbers(phone);
							}
						}
					}
				}
      }
      catch (Exception ex)
      {
        LogUtil.Log("Contact Lookup Error: " + ex.Message);
      }
			return item;
		}

		/// <summary>
		/// Logs in to chat when login is true; otherwise it logs out. Both paths return true when
		/// no exception occurs, even if nothing was done because the chat server or device
		/// descriptor was missing. An exception returns false and drops both the server and client
		/// references, so later calls find no server.
		/// </summary>
		public bool loginChat(bool login, bool shutdown)
		{
			bool rc = false;
			QMsgUser theUser = null;
			try
			{
				if (login)
				{
					Log("CtiClient.LoginChat:  Login");

					if (m_chatSvc != null)
					{
						if (m_devDesc != null)
						{
							// An active client is left as it is, so repeated logins cause no
							// duplicate session.
							if (m_chatClient != null && m_chatClient.IsActive)
							{
								Log("CtiClient.LoginChat:  Chat Client already active");
							}
							else
							{
								// First time on the server
								theUser = m_chatSvc.InactiveUsers.Find(m_devDesc.Number);
								if (theUser != null)
								{
									string uName = m_devDesc.Number;
									ContactItem ci = FindContactByPhone(m_devDesc.Number);
									if (ci != null)
									{
										string name = ci.Name.ToString();
										if (!String.IsNullOrEmpty(name))
										{
											uName += "/";
											uName += name;
										}
									}
									theUser.UserName = m_devDesc.Number;
									// The first login builds the client and subscribes to its
									// login and logout events. Later logins reuse the same client
									// with the current user and server, then resume it.
									if (m_chatClient == null)
									{
										m_chatClient = new ChatClient(this, m_chatSvc, theUser);
										m_chatClient.IMUserLoggedIn += new QMUserLoggedInEvent(m_chatClient_IMUserLoggedIn);
										m_chatClient.IMUserLoggedOut += new QMUserLoggedOutEvent(m_chatClient_IMUserLoggedOut);
									}
									else
									{
										if (m_chatClient.IsActive)
										{
											Log("CtiClient.loginChat:  Chat Client already active");
										}
										else
										{
											m_chatClient.User = theUser;
											m_chatClient.Server = m_chatSvc;
											m_chatClient.Resume();
										}
									}
									Log("CtiClient.LoginChat Succeeded for " + m_devDesc.Number);
								}
								else
								{
									Log("CtiClient.LoginChat:  Chat user is NULL or not inactive for " + m_devDesc.Number);
								}
							}
						}
					}
					else
					{
						Log("CtiClient.LoginChat:  Chat Server is NULL");
					}
					rc = true;
				}
				else
				{
					Log("CtiClient.LoginChat:  Logout");
					// shutdown releases the client and clears the field, so the next login builds
					// a new one. Otherwise the client is suspended and kept for Resume.
					if (m_chatSvc != null && m_chatClient != null)
					{
						m_chatClient.Logout();
						if (shutdown)
						{
							m_chatClient.Release();
							m_chatClient = null;
						}
						else
						{
							m_chatClient.Suspend();
						}
					}
					rc = true;
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("loginChat error: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
				m_chatSvc = null;
				m_chatClient = null;
			}
			return rc;
		}

		/// <summary>
		/// Re-raises the chat client's logout notification through this class's event, and does
		/// nothing when no one has subscribed.
		/// </summary>
		void m_chatClient_IMUserLoggedOut(QMsgUser user)
		{
			if (IMUserLoggedOut != null)
			{
				IMUserLoggedOut(user);
			}
		}

		/// <summary>
		/// Re-raises the chat client's login notification through this class's event, with the same
		/// check for subscribers.
		/// </summary>
		void m_chatClient_IMUserLoggedIn(QMsgUser user)
		{
			if (IMUserLoggedIn != null)
			{
				IMUserLoggedIn(user);
			}
		}

		/// <summary>
		/// Public callers always get the shutdown behaviour, so a logout through this overload
		/// releases the message processor instead of suspending it.
		/// </summary>
		public bool loginQuickMessage(bool loginQM)
		{
			return loginQuickMessage(loginQM, true);
		}

		/// <summary>
		/// If chat was never logged in, the resulting exception is logged rather than thrown to the
		/// caller.
		/// </summary>
		public void ShowChatWindow()
		{
			try
			{
				m_chatClient.StartChat();
			}
			catch (Exception ex)
			{
				LogUtil.Log("CtiClient.ShowChatWindow: " + ex.Message);
			}
		}
		/// <summary>
		/// Mirrors loginChat for quick messaging: it finds the inactive user for the device number
		/// and logs in through the server. A successful login creates the message processor the
		/// first time and resumes it afterwards. Both paths return true unless an exception occurs.
		/// The catch clears the processor, client and user, so the next OpenDevice tries to log in
		/// again.
		/// </summary>
		private bool loginQuickMessage(bool loginQM, bool shutdown)
		{
			bool rc = false;
      try
      {
				if (loginQM)
				{
					Log("CtiClient.LoginQMsg:  Login");
					if (m_qmserver != null)
					{
						if (m_devDesc != null)
						{
							m_qmuser = m_qmserver.InactiveUsers.Find(m_devDesc.Number);
							if (m_qmuser != null)
							{
								string uName = m_devDesc.Number;
								ContactItem ci = FindContactByPhone(m_devDesc.Number);
								if (ci != null)
								{
									string name = ci.Name.ToString();
									if (!String.IsNullOrEmpty(name))
									{
										uName += "/";
										uName += name;
									}
								}
								m_qmuser.UserName = m_devDesc.Number;
								// A null client means the server refused the login. The processor
								// is then neither created nor resumed.
								m_qmclient = m_qmserver.Login(m_qmuser);
								if (m_qmclient != null)
								{
									if (m_qmProcCls == null)
									{
										m_qmProcCls = new QMsgProcCls(this);
									}
									else
									{
										m_qmProcCls.Resume();
									}
									Log("CtiClient.LoginQMsg Succeeded for " + m_devDesc.Number);
								}
								else
								{
									Log("CtiClient.LoginQMsg failed for " + m_devDesc.Number);
								}
							}
							else
							{
								Log("CtiClient.LoginQMsg:  QMsg user is NULL for " + m_devDesc.Number);
							}
						}
					}
					else
					{
						Log("CtiClient.LoginQMsg:  QMsg Server is NULL");
					}
					rc = true;
				}
				else
				{
					Log("CtiClient.LoginQMsg:  Logout");
          // Make sure manager has been created, a.k.a. login has occurred
					if (m_qmuser != null)
					{
						m_qmserver.Logout(m_qmuser);
						if (m_qmProcCls != null)
						{
							if (shutdown)
							{
								m_qmProcCls.Release();
								m_qmProcCls = null;
							}
							else
							{
								m_qmProcCls.Suspend();
							}
						}
						m_qmclient = null;
						m_qmuser = null;
					}
					rc = true;
				}
      }
      catch (Exception e_4)
      {
        LogUtil.Log("loginQuickMessage error: " + e_4.Message);
        LogUtil.Log(e_4.StackTrace);
				m_qmProcCls = null;
				m_qmclient = null;
				m_qmuser = null;
      }
			return rc;
		}

		/// <summary>
		/// The first set bit among 1, 2 and 4 decides the tier. For example, a License of 6 gives
		/// Basic. With no tier bit set, the "None" string is returned.
		/// </summary>
		public string GetLicenseString()
		{
			string retStr = Strings.GetString("None");
			// Bit 0 = value, 1 = basic, 2 = superior
			if (IsJapan)
			{
        if (((int)m_cygSettings.License & 1) != 0)
          retStr = Strings.GetString("LicenseValue_JP");
        else if (((int)m_cygSettings.License & 2) != 0)
          retStr = Strings.GetString("LicenseBasic_JP");
        else if (((int)m_cygSettings.License & 4) != 0)
          retStr = Strings.GetString("LicenseSuperior_JP");
			}
			else
			{
				if (IsTypeB)
				{
          if (((int)m_cygSettings.License & 1) != 0)
            retStr = Strings.GetString("LicenseValue_B");
          else if (((int)m_cygSettings.License & 2) != 0)
            retStr = Strings.GetString("LicenseBasic_B");
          else if (((int)m_cygSettings.License & 4) != 0)
            retStr = Strings.GetString("LicenseSuperior_B");
				}
				else
				{
          if (((int)m_cygSettings.License & 1) != 0)
            retStr = Strings.GetString("LicenseValue_US");
          else if (((int)m_cygSettings.License & 2) != 0)
            retStr = Strings.GetString("LicenseBasic_US");
          else if (((int)m_cygSettings.License & 4) != 0)
            retStr = Strings.GetString("LicenseSuperior_US");
				}
				// Bit 3 = enhanced 
				if (((int)m_cygSettings.License & 8) != 0)
					retStr = retStr + " " + Strings.GetString("LicenseEnhanced");
			}
			return retStr;
		}

		/// <summary>
		/// Always returns true. Failures are only logged. It reads m_devDesc.ID, which OpenDevice
		/// sets when a device opens.
		/// </summary>
		private bool CloseDevice()
		{
		  try
		  {
				// The auto call generator is stopped before the device it drives is closed.
				if (callGen != null)
				{
          callGen.Stop();
          callGen = null;
				}
		    if( m_device != null )
		    {
					if( _VmHandler != null )
					{
						_VmHandler.Shutdown();
						_VmHandler = null;
					}

					// Release device-monitor event listener
					if( m_listener != null )
					{
						m_listener.Release();
					}

					// Same user string format that OpenPeerDevice passes when it opens the peer
					// device.
					string user = string.Format("{0}/{1}/{2}", Environment.MachineName, m_user, "UCDesktop");

					// Remote call control closes through m_manager. Local control closes the main
					// device through m_localMgr and any peer device through m_manager.
					if (m_remoteCC)
					{
		        if( m_manager != null )
		        {
			        ((ElriNia.ElriNiaManager)m_manager).CloseDevice( m_devDesc.ID, user );
		        }
					}
					else
					{
						if (m_localMgr != null)
						{
							// Make a null check here, because if we don't login to the device, it won't be
							//  non-null and we'll get a Null Pointer exception at Close().
							((ElriNia.ElriNiaManager)m_localMgr).CloseDevice(m_devDesc.ID, user);
						}

						if (m_manager != null && m_peerDevice != null)
						{
							((ElriNia.ElriNiaManager)m_manager).CloseDevice(m_peerDevice.DeviceID, user);
						}

						// Remove call event handlers
						m_device.CallInfoChange -= new CallInfoEvent(CallInfoChange);
						m_device.CallReply -= new CallReplyEvent(CallReply);
						m_device.CallStateChange -= new CallStateEvent(CallStateChange);
						m_device.DisplayChanged -= new DisplayChangeEvent(DisplayChange);
						m_device.RemoveCall -= new CallRemoveEvent(RemoveCall);
						m_device.LampChanged -= new LampChangeEvent(LampChange);
					}

		      // Both fields are cleared so later callers such as MonitorAllDevices and CommandMask
		      // see that no device is open.
		      m_device = null;
					m_peerDevice = null;
		    }
		  }
		  catch (Exception e_2)
		  {
				LogUtil.Log("Error closing device: " + e_2.Message);
				LogUtil.Log(e_2.StackTrace);
		  }
		  return true;
		}

		/// <summary>
		/// Feeds every call the device already holds through CallStateChange, so calls that existed
		/// before the handlers were attached appear in the client. CallCount is read once, before
		/// the loop.
		/// </summary>
		private void RefreshCallStates()
		{
			try
			{
				ElriNia.CallDescriptor theCall;
				int maxCount = m_device.CallCount;
				for( int call = 0; call < maxCount; ++ call )
				{
					theCall = m_device.GetCallAt( call );
					if (theCall != null)
					  CallStateChange( theCall );
				}
			}
			catch( Exception ex )
			{
				Log("RefreshCallStates Error: " + ex.Message);
			}
		}

		/// <summary>
		/// Acts only when a device, a manager and a listener all exist. Otherwise it silently does
		/// nothing.
		/// </summary>
		public void MonitorAllDevices()
		{
			try
			{
				if( m_device != null && m_manager != null && m_listener != null )
				{
				  m_listener.MonitorAllDevices();
				}
			}
			catch( Exception ie )
			{
				Log("MonitorAllDevices Error: " + ie.Message);
			}
		}

		/// <summary>
		/// Tears down every subsystem, logging any exception and always returning true. Device work
		/// (saving settings, logging out of messaging, releasing licenses, closing) runs only while
		/// a device is open, and licenses are released before CloseDevice, as the comment below
		/// explains.
		/// </summary>
		public bool Shutdown()
		{
			try
			{
				Log("CtiClient Shutdown Entered");

				if (m_keepAlive != null)
				{
					// Setting both periods to -1 (Timeout.Infinite) stops the timer before it is
					// disposed, so no callback starts during disposal.
					m_keepAlive.Change(-1, -1);
					m_keepAlive.Dispose();
					m_keepAlive = null;
				}

				if (callGen != null)
				{
					callGen.Stop();
					callGen = null;
				}

				if (_VmHandler != null)
				{
					// The handlers are detached before the end-of-connection handler is called
					// directly, so it runs exactly once here and not again from the handler's own
					// event.
					_VmHandler.VmConnectionEnded -= new ElriNia.VmVoidEvent(_VmHandler_VmConnectionEnded);
					_VmHandler.VmConnected -= new ElriNia.VmVoidEvent(_VmHandler_VmConnected);
					_VmHandler_VmConnectionEnded();
					_VmHandler.Shutdown();
				}

				if( m_device != null )
				{
					SaveSettings();

					loginQuickMessage(false, true);
					loginChat(false, true);
					StopInUc();

					//Release Licensed Component before CloseDevice so that when the Server Processes the request
					//Resource is available. CloseDevice Sends the closedevicerequest message to the server and on
					//process this messsages Server releases the client resources
					ReleaseLicenses();

					//Following sequence closedevice opendeive has an issue in case of re-logging of the Agent.
					//So client can not login when QMsg is ON.Bottom line is that the processing the messges 
					//on server is done in a one thread
					//Sequnce on server when CloseDevice and OpenDevice came is
					//1. A.co_CloseDeviceRequest  
					//2. B.QMsg_Login
					//3. A.co_OpenDeviceRequest  

					//Updated sequnce like 
					//1. A.QMsg_Logout  
					//2. B.QMsg_Login
					//3. A.co_CloseDeviceRequest
					//4. B.co_OpenDeviceRequest
					CloseDevice();
				}

				if( m_evtReceiver != null )
				{
					m_evtReceiver.Shutdown();
					m_evtReceiver = null;
				}

				if(m_acdConn != null)
				  m_acdConn.Stop();

				if(m_alertsHandler != null)
				  m_alertsHandler.Release();

				if( m_dirForm != null )
				{
					m_dirForm.Shutdown();
					if( m_dirListener != null )
					{
						m_dirListener.Release();
						m_dirListener = null;
					}
					// Currently, we don't close the CompanyForm,
					//  as we don't want to lose its current subscriptions.
					// Relying on CtiClient handling these events until it's Released,
					//  which doesn't happen until CtiClient main form is closed.
					m_dirForm = null;
					if( m_conListener != null )
					{
						m_conListener.Release();
						m_conListener = null;
					}
					if( m_privListener != null )
					{
						m_privListener.Release();
						m_privListener = null;
					}
				}
				m_privateDir= null;
				if( m_companyDir != null && m_companyDir is DirectoryProxy )
					((DirectoryProxy) m_companyDir ).Shutdown();
				if( m_contactDir != null && m_contactDir is DirectoryProxy )
					((DirectoryProxy) m_contactDir ).Shutdown();
				m_companyDir = null;
				m_contactDir = null;

				if( m_callForm != null )
				{
					m_callForm.Shutdown();
					m_callForm = null;
				}
				if( m_missedForm != null )
				{
					m_missedForm.Shutdown();
					m_missedForm = null;
				}

				if ( m_blfForm != null )
				{
					m_blfForm.Shutdown();
					m_blfForm = null;
				}
				if( m_Dterm != null )
				{
					m_Dterm.Shutdown();
					m_Dterm = null;
				}

				if( m_notify != null )
				{
					((Form)m_notify).Close();
					m_notify = null;
				}

				if( m_crm != null )
				{
					m_crm.Shutdown();
					m_crm = null;
				}

				if( m_openApi != null )
				{
          m_openApi.Shutdown();
					m_openApi = null;
				}

				if(m_tspStub != null)
				{
          m_tspStub.Stop();
					m_tspStub = null;
				}
				if( omThread!= null )
				{
					omThread.Abort();
					omThread = null;
				}
				if (myPresenceClient != null)
				{
					if (!ClientShutdownComplete)
					{
						// Waits in one-second steps for ClientShutdownComplete. The check runs
						// after each sleep until sleepTime passes 9, which is a maximum of 10
						// seconds.
						int sleepTime = 0;
						this.myPresenceClient.Shutdown();
						do
						{
							Thread.Sleep(1000);
							sleepTime++;
						}
						while (sleepTime <= 9 && !ClientShutdownComplete);
					}
					if (!ClientShutdownComplete)
					{
						Log("Presence client shutdown failed");
					}
				}
				if (m_hlGrabber != null)
				{
					m_hlGrabber.Stop();
					m_hlGrabber.Dispose();
					m_hlGrabber = null;
				}

				// Runs pending finalizers before the remoting channel is unregistered and the
				// local manager is closed.
				GC.Collect();
			  GC.WaitForPendingFinalizers();

				// Remoting channel must be removed before DCOM exits,
				//  in order to release log file when running as a service.
				if( m_rmtChannel != null )
				{
					ChannelServices.UnregisterChannel(m_rmtChannel);
				  m_rmtChannel = null;
				}

				// Close connection to local CTI Manager
				if( m_localMgr != null )
				{
					m_localMgr.Close();
				}

			}
			catch( Exception e )
			{
				LogUtil.Log("Client Shutdown Error: " + e.Message);
				LogUtil.Log(e.StackTrace);
			}
			Log("CtiClient Shutdown Exiting");
			return true;
		}

		public ElriNia.CallLog CallLog 
		{
			get
			{
			  return m_callLog;
			}
		}

		public Form CallLogForm
		{
			get
			{
				return m_callForm;
			}
		}

		/// <summary>
		/// ShowCallLog runs first so the log form exists and is shown before it is switched to the
		/// missed-calls view.
		/// </summary>
		private void ShowMissedCalls()
		{
			ShowCallLog();
			if (mainForm is CtiConsole.frmConsole)
				((IConsoleForm)mainForm).ShowPinnedCallLog();
			m_callForm.ChangeView(CallLogView.Missed);
		}

		/// <summary>
		/// Now this function checks if there is a Help File in the current UI language. 
		/// If yes it opens it otherwise opens the help file in the default language. 
		/// This enables it to have it even if the Language is not native to dls.
		/// </summary>
		/// <param name="filename"></param>
		public void ShowHelpFile(string filename)
		{
			try
			{
				// For example, with UI culture "de-DE" and filename "help.chm", the file under
				// StartupPath\de-DE is tried first, then StartupPath\help.chm. A message box is
				// shown only if neither file exists.
				string localeUI = System.Globalization.CultureInfo.CurrentUICulture.Name;
				string helpFilename = Application.StartupPath + "\\" + localeUI + "\\" + filename;
				if (!File.Exists(helpFilename))
					helpFilename = Application.StartupPath + "\\" + filename;
				if (File.Exists(helpFilename))
				{
					Help.ShowHelp(mainForm, helpFilename, HelpNavigator.TableOfContents);
				}
				else
				{
					MessageBox.Show(mainForm, Strings.GetString("HelpMissing"), 
						Strings.GetString("HelpNotFound"), MessageBoxButtons.OK, 
						MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				Log("Show Help Error: " + ex.Message);
				Log(ex.StackTrace);
			}
		}

		/// <summary>Brings the CTI CallLog Window to the Front</summary>
		public void ShowCallLog()
		{
			try
			{
				// A missing or disposed form is rebuilt before use, so the steps below always act
				// on a live form unless creation throws.
				if (m_callForm == null || m_callForm.IsDisposed)
				{
					// In the case where the call log remoting channel has been shut down,
					// we will create the call log.
					CreateCallLogForm();
				}
				// A minimized window is restored, any other visible window is brought to front,
				// and a hidden one is shown.
				if( m_callForm.Visible )
				{
					if( m_callForm.WindowState == FormWindowState.Minimized )
					{
						m_callForm.WindowState = FormWindowState.Normal;
						Console.WriteLine( "Size = " + m_callForm.Size.ToString() );
					}
					else
						m_callForm.BringToFront();
				}
				else
				{
					m_callForm.Show();
				}
				// Clear Call Log alert, if any.
				RemoveAlert(NotifyType.CallLog);
			}
			catch( Exception ex )
			{
				Log("ShowCallLog Error: " + ex.Message);
			}
		}

		/// <summary>The Device property returns CTIDevice for AddIn developers.</summary>
		public ElriNia.SelteLioDevice Device
		{
			get
			{
				return m_device;
			}
		}

		public int DialPlanLength
		{
			get { return m_dialPlanLength; }
		}

		public Form DirectoryForm
		{
			get
			{
				return m_dirForm;
			}
		}
 
		public void ShowDirectory()
		{
			if( m_dirForm.Visible )
			{
				if( m_dirForm.WindowState == FormWindowState.Minimized )
				{
					m_dirForm.WindowState = FormWindowState.Normal;
					Console.WriteLine( "Size = " + m_dirForm.Size.ToString() );
				}
				else
					m_dirForm.BringToFront();
			}
			else
			{
				m_dirForm.Show();
			}
		}

		public void ToggleCustomWindow()
		{
			try
			{
				// ShowingCustomWindow tracks visibility. Hiding keeps the form, so functions are
				// reloaded each time it is shown again.
				if( ShowingCustomWindow )
				{
					if ( m_CustomWindow != null )
					{
						m_CustomWindow.Hide();
					}
					ShowingCustomWindow = false;
				}
				else
				{
					if( m_CustomWindow == null )
					{
						if ( IsTypeB )
						{
							m_CustomWindow = new frmFunctionWindow();
						}
						else if ( IsJapan )
						{
							m_CustomWindow = new frmFunctionWindow();
						}
						else
						{
							m_CustomWindow = new frmFunctionWindow();
						}

						m_CustomWindow.Client = this;
						// The Disposed handler clears m_CustomWindow so the next toggle builds a
						// new form. The Closing handler only resets the visibility flag.
						m_CustomWindow.Disposed += new EventHandler(frmCustomWindow_Disposed);
						m_CustomWindow.FormClosing += new FormClosingEventHandler(frmCustomWindow_Closing);
					}
					m_CustomWindow.Show();
					m_CustomWindow.LoadFunctions();
					ShowingCustomWindow = true;
				}
			}
			catch( Exception ex )
			{
				Log("ToggleCustomWindow: " + ex.Message);
			}
		}

		private void frmCustomWindow_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				ShowingCustomWindow = false;
			}
			catch( Exception ex )
			{
				Log("frmCustomWindow_Closing: " + ex.Message);
			}
		}

		private void frmCustomWindow_Disposed(object sender, EventArgs e)
		{
			try
			{
				m_CustomWindow = null;
				ShowingCustomWindow = false;
			}
			catch( Exception ex )
			{
				Log("frmCustomWindow_Disposed: " + ex.Message);
			}
		}

		/// <summary>
		/// Hiding keeps the phone form for reuse. Only disposal, handled in frmPhone_Disposed,
		/// throws it away.
		/// </summary>
		public void ToggleDterm()
		{
			if( ShowingPhone )
			{
				if (m_Dterm != null)
					((Form)m_Dterm).Hide();
				ShowingPhone = false;
			}
			else
			{
				ShowDterm();
				ShowingPhone = true;
			}
		}

		private void ShowDterm()
		{
			// The phone variant is chosen once, on first show: UX mode, then Japan, then the
			// default type. It is kept until the form is disposed.
			if( m_Dterm == null )
			{
				if (IsUXMode)
				{
					Log("CtiClient.ShowDterm:  Create Type-B Phone");
					m_Dterm = new SoftPhoneB.frmPhoneB();
					m_Dterm.Client = this;
					m_Dterm.SetAddOns(m_cygSettings.OptionModule, m_cygSettings.DssModule);
				}
				else if (IsJapan)
				{
					Log("CtiClient.ShowDterm:  Create Japan Phone");
					m_Dterm = new SoftPhone.frmPhone();
					m_Dterm.Client = this;
					m_Dterm.SetAddOns(m_cygSettings.OptionModule, m_cygSettings.DssModule);
				}
				else
				{
					Log("CtiClient.ShowDterm:  Create Type-A Phone");
					m_Dterm = new SoftPhoneUSA.frmPhoneUSA();
					m_Dterm.Client = this;
					m_Dterm.SetAddOns(m_cygSettings.OptionModule, m_cygSettings.DssModule);
				}
				((Form)m_Dterm).Disposed += new EventHandler(frmPhone_Disposed);
				((Form)m_Dterm).FormClosing += new FormClosingEventHandler(frmPhone_Closing);
			}
			Log("Show Phone Window");
			((Form)m_Dterm).Show();
		}

		private void frmPhone_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			ShowingPhone = false;
		}

		/// <summary>
		/// Shuts the phone down and clears the field, so the next ShowDterm creates a fresh form.
		/// </summary>
		private void frmPhone_Disposed(object sender, EventArgs e)
		{
    if( m_Dterm != null )
    {
			m_Dterm.Shutdown();
    }
    m_Dterm = null;
    ShowingPhone = false;
		}

		public bool IsRecording
		{
			get
			{
				return recording;
			}
		}

		public bool EnableQMsg
		{
			get
			{
				return m_enableQMsg;
			}
		}
		public UdpEventReceiver EvtReceiver
		{
			get
			{
				return m_evtReceiver;
			}
		}

		public AcceleratorKey [] FunctionKeys
		{
			get
			{
				return accelKeys;
			}
		}

		/// <summary>
		/// A mask of 0 is re-read from the device on each access until a nonzero value arrives.
		/// Errors from the device are swallowed, so 0 is returned.
		/// </summary>
		public ElriNia.TelephonyFeatures CommandMask
		{
			get
			{
				// We may not get a feature mask if CTI server is still starting the device.
				if (m_curMask == 0 && m_device != null)
				{
					try
					{
						m_curMask = m_device.FeatureMask;
					}
					catch {}
				}
				return m_curMask;
			}
		}

		public void AddCallEntry(CallTableEntry entry)
		{
			m_callEntries.Add(entry);
			// IndexOf returns the first occurrence, so if this entry was already in the list, the
			// earlier row is the one refreshed.
			int idx = m_callEntries.IndexOf(entry);
			UpdateActiveTable(idx, idx);
		}

		private frmPrefs PreferenceForm
		{
			get
			{
				return m_prefs;
			}
		}

		/// <summary>
		/// Forwards with no recording file and null for the third argument.
		/// </summary>
		private void LogCall(ElriNia.CallDescriptor theCall)
		{
			LogCall(theCall, null, null);
		}

		/// <summary>
		/// Forwards with null for the third argument.
		/// </summary>
		public void LogCall(ElriNia.CallDescriptor theCall, string recordFile)
		{
			LogCall(theCall, recordFile, null);
		}
	}
}
