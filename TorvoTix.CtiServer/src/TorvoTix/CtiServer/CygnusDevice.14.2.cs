/*
 * Forwards data-conference, ACD agent and voicemail commands to the m_dataConf, m_cygAcd and
 * m_cygVm objects, and turns their integer status codes into return values and log lines.
 * Data-conference calls only go through when m_dataConf exists and m_dcOK is set. ACD calls set
 * replyPending to Outstanding and do not wait for the reply. Each voicemail call holds VmLock,
 * resets vmPending, and sends a request that fills vmPending through an out parameter. The call
 * then either waits through waitForVm and checks vmResult against GenericReplies.Okay, or returns
 * at once and leaves the results to arrive later. Exceptions are caught and logged, so callers
 * only see -1, false or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Runtime.Remoting;
using System.Threading;

using AcdCommon;
using TorvoTix.Cti.Cygnus;
using ElriNia;


namespace TorvoTix.CtiServer
{
	/// <summary>
	/// CYGNUS Serial Implementation of SelteLioDevice.
	/// </summary>
	public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
	{
		/// <summary>
		/// Returns -1 when there is no conference object, when m_dcOK is false, or when Close
		/// throws; otherwise it passes back Close's own status code.
		/// </summary>
		public int CloseConference()
		{
			int ret = -1;
			try
			{
				if (m_dataConf != null && m_dcOK)
					ret = m_dataConf.Close();
			}
			catch (Exception ex)
			{
				Log("CloseConference Error: {0}", ex.Message);
			}
			return ret;
		}
		/// <summary>
		/// Uses the same guard and -1 default as CloseConference; it is for a participant rather
		/// than the owner, as DataConfRestart shows.
		/// </summary>
		public int LeaveConference()
		{
			int ret = -1;
			try
			{
				if (m_dataConf != null && m_dcOK)
					ret = m_dataConf.Leave();
			}
			catch (Exception ex)
			{
				Log("LeaveConference Error: {0}", ex.Message);
			}
			return ret;
		}
		/// <summary>
		/// Returns only the status of the request, not the list of members.
		/// </summary>
		public int GetMemberList()
		{
			int ret = -1;
			try
			{
				if (m_dataConf != null && m_dcOK)
					ret = m_dataConf.GetMemberList();
			}
			catch (Exception ex)
			{
				Log("GetMemberList Error: {0}", ex.Message);
			}
			return ret;
		}
		/// <summary>
		/// Set/Get CMI or UserName for Data Conference
		/// </summary>
		public string MyConferenceUserName
		{
			// Returns String.Empty when the conference is unavailable or the call throws. A
			// nonzero status is logged in hex (255 logs as 0xff), but the getter still returns
			// whatever GetMyUserName wrote to its out parameter.
			get
			{
				string conferenceUserName = String.Empty;
				int nRet = 0;
				try
				{
					if (m_dataConf != null && m_dcOK)
					{
						nRet = m_dataConf.GetMyUserName( out conferenceUserName );
						if (nRet != 0)
						{
							Log("Get MyConferenceUserName Failed: 0x{0}", Convert.ToString(nRet, 16));
						}
					}
				}
				catch (Exception ex)
				{
					Log("Get MyConferenceUserName Error: {0}", ex.Message);
				}
				return conferenceUserName;
			}
			// Reports failure only by logging, since a setter has no return value; callers cannot
			// tell from here whether the name was applied.
			set
			{
				int nRet = 0;
				try
				{
					if (m_dataConf != null && m_dcOK)
					{
						nRet = m_dataConf.SetMyUserName(value);
						if (nRet != 0)
						{
							Log("Set MyConferenceUserName Failed: 0x{0}", Convert.ToString(nRet, 16));
						}
						else
						{
							Log("Set MyConferenceUserName to {0}", value);
						}
					}
					else
					{
						Log("Set MyConferenceUserName:  Unable to set user name");
					}
				}
				catch (Exception ex)
				{
					Log("Set MyConferenceUserName Error: {0}", ex.Message);
				}
			}
		}
		/// <summary>
		/// The object parameter is never read, so the method fits a timer or thread-pool callback
		/// signature. An owner closes the conference, and a participant that is still active leaves
		/// it.
		/// </summary>
		void DataConfRestart(object state)
		{
			try
			{
				if (m_dcOwner)
				{
					Log("CygnusDevice.DataConfRestart:  Close current conference");
					this.CloseConference();
				}
				else if (m_dcActive)
				{
					Log("CygnusDevice.DataConfRestart:  Leave current conference");
					this.LeaveConference();
				}

				// Polls up to 50 times at 100 ms, so this waits at most about 5 seconds. The loop
				// never changes m_dcActive itself, so it ends early only if other code clears the
				// flag.
				int dcWait = 0;
				while (dcWait < 50 && m_dcActive)
				{
					dcWait++;
					if (m_dcActive)
						Thread.Sleep(100);
				}

				Log("CygnusDevice.DataConfRestart:  Shutdown");
				// Shutdown runs whether or not the wait ended with m_dcActive cleared.
				this.m_dataConf.Shutdown(0);
				// Clearing m_dcOK before the pause makes the guarded conference methods return
				// their failure values until InitDataConf runs again.
				this.m_dcOK = false;
				Thread.Sleep(500);
				InitDataConf();
			}
			catch (Exception ex)
			{
				Log("CygnusDevice.DataConfRestart Error:  {0}", ex.Message);
			}
		}

		public AcdButtons AcdCommands
		{
			get { return m_acdCommands; }
		}
		
		/// <summary>
		/// True for every state except LoggedOut, Ready and Paused included.
		/// </summary>
		public bool AcdIsLoggedIn
		{
			get { return m_acdState != AcdAgentStates.LoggedOut; }
		}

		public AcdAgentStates AcdState
		{
			get { return m_acdState; }
		}

		/// <summary>
		/// replyPending is set to Outstanding before the request, and LoginAcd then writes the real
		/// value through its out parameter. The method does not wait for the reply and only logs a
		/// nonzero status.
		/// </summary>
		public void AcdLogin(string id, string aic)
		{
			replyPending = (int)GenericReplies.Outstanding;
			Log("AcdLogin: {0}/{1}", id, aic);
			int nRet = m_cygAcd.LoginAcd(id, aic, out replyPending);

			if (nRet != 0)
			{
				Log("AcdLogin Failed: " + Convert.ToString(nRet, 16));
			}
		}

		public void AcdLogout()
		{
			replyPending = (int)GenericReplies.Outstanding;
			Log("AcdLogout");
			int nRet = m_cygAcd.LogoutAcd(out replyPending);

			if (nRet != 0)
			{
				Log("AcdLogout Failed: " + Convert.ToString(nRet, 16));
			}
		}

		/// <summary>
		/// Maps Ready to 2 and Paused to 128, and any other state falls back to 4. The code is
		/// logged in hex, so a Paused request logs as 80.
		/// </summary>
		public void AcdSetAgentState(AcdAgentStates state)
		{
			replyPending = (int)GenericReplies.Outstanding;
			int which = 4;
			if(state == AcdAgentStates.Ready)
			{
				which = 2;
			}
			else if(state == AcdAgentStates.Paused)
			{
				which = 128;
			}

			Log("AcdSetAgentState: {0}/{1}", state, Convert.ToString(which, 16));
			int nRet = m_cygAcd.SetAcdStatus(which, out replyPending);

			if (nRet != 0)
			{
				Log("AcdSetAgentState Failed: " + Convert.ToString(nRet, 16));
			}
		}

		public void AcdCallMonitor(string ext)
		{
			replyPending = (int)GenericReplies.Outstanding;
			Log("AcdCallMonitor: {0}", ext);
			int nRet = m_cygAcd.AcdMonitor(ext, out replyPending);

			if (nRet != 0)
			{
				Log("AcdCallMonitor Failed: " + Convert.ToString(nRet, 16));
			}
		}

		/// <summary>
		/// Maps HurryUp to 1, NoResponse to 3 and Alert to 6. Any other mode sends 0.
		/// </summary>
		public void AcdEmergencyCall(AcdEmergencyModes mode, string info)
		{
			replyPending = (int)GenericReplies.Outstanding;
			int which = 0;
			if(mode == AcdEmergencyModes.HurryUp)
			{
				which = 1;
			}
			else if(mode == AcdEmergencyModes.NoResponse)
			{
				which = 3;
			}
			else if(mode == AcdEmergencyModes.Alert)
			{
				which = 6;
			}

			Log("AcdEmergencyCall: {0}/{1}", mode, which);
			int nRet = m_cygAcd.AcdEmergencyCall(which, info, out replyPending);

			if (nRet != 0)
			{
				Log("AcdSetAgentState Failed: " + Convert.ToString(nRet, 16));
			}
		}

		/// <summary>
		/// Each event adds and removes handlers on the private delegate field named in its
		/// accessors.
		/// </summary>
		public event VmVoidEvent OnVmPlayFinished
		{
			add { v += value; }
			remove { v -= value; }
		}
		public event VmRecordingEvent OnVmRecordingFinished
		{
			add { w += value; }
			remove { w -= value; }
		}
		public event VmMessageEvent OnVmMessageInfo
		{
			add { x += value; }
			remove { x -= value; }
		}
		public event VmBoxInfoEvent OnVmBoxInfo
		{
			add { y += value; }
			remove { y -= value; }
		}
		public event VmBoxCountEvent OnVmBoxCount
		{
			add { z += value; }
			remove { z -= value; }
		}
		public event VmMessageCountEvent OnVmMessageCount
		{
			add { aa += value; }
			remove { aa -= value; }
		}
		public event VmResultEvent OnVmResult
		{
			add { ab += value; }
			remove { ab -= value; }
		}
		public event VmVoidEvent OnVmConnectionEnded
		{
			add { ac += value; }
			remove { ac -= value; }
		}
		public event VmStringEvent OnVmMessageBegin
		{
			add { ad += value; }
			remove { ad -= value; }
		}
		public event VmVoidEvent OnVmMessageEnd
		{
			add { ae += value; }
			remove { ae -= value; }
		}
		public event VmStringEvent OnVmWaiting
		{
			add { af += value; }
			remove { af -= value; }
		}
		public event VmStringEvent OnVmDoneWaiting
		{
			add { ag += value; }
			remove { ag -= value; }
		}

		/// <summary>
		/// Returns the _greetingNames list itself rather than a copy, so callers see the list that
		/// GetGreetings fills after VmOpen. It is reachable only through IVoiceMail.
		/// </summary>
		List<string> IVoiceMail.VmGreetingNames
		{
			get { return _greetingNames; }
		}
		public bool VmIsAvailable
		{
			// Requires both the availability flag and a voicemail object; every voicemail command
			// below except VmOpen checks this first.
			get { return m_vmAvail && (m_cygVm != null); }
		}
		public bool VmIsSignedIn
		{
			get { return _signedIn; }
		}
		/// <summary>
		/// Tests m_cygVm and m_vmAvail directly, which matches VmIsAvailable. It succeeds only when
		/// the request is accepted, waitForVm returns true and vmResult is Okay. Greetings are then
		/// loaded while VmLock is still held.
		/// </summary>
		public bool VmOpen(string box, string password)
		{
			bool ret = false;
			try
			{
				if (m_cygVm != null && m_vmAvail)
				{
					lock (VmLock)
					{
						vmPending = (int)GenericReplies.Outstanding;
						Log(string.Format("VmOpen({0})", box));
						int nRet = m_cygVm.OpenVm(box, password, out vmPending);
						if (nRet == 0)
						{
							if (waitForVm() && vmResult == (int)GenericReplies.Okay)
							{
								Log("VmOpen Succeeded");
								ret = true;

								GetGreetings();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmOpen Error: {0}", ex.Message);
			}

			// One "VmOpen Failed" line covers every failure path, including an unavailable device
			// and an exception.
			if(!ret)
				Log("VmOpen Failed");

			return ret;
		}

		public bool VmClose()
		{
			bool ret = false;
			try
			{
				if(VmIsAvailable)
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;
						Log("VmClose");
						int nRet = m_cygVm.CloseVm( out vmPending );
						if ( nRet == 0 )
						{
							if ( waitForVm( ) && vmResult == (int)GenericReplies.Okay )
							{
								Log( "VmClose Succeeded" );
								ret = true;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmClose Error: {0}", ex.Message);
			}

			if ( !ret )
				Log("VmClose Failed");
			return ret;
		}

		/// <summary>
		/// True means only that the request was accepted. It does not call waitForVm, so the counts
		/// come later through the voicemail events.
		/// </summary>
		public bool VmGetBoxCounts()
		{
			bool ret = false;
			try
			{
				if ( VmIsAvailable )
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;
						Log("VmGetBoxCounts");
						int nRet = m_cygVm.GetVmBoxCounts( out vmPending );
						if ( nRet == 0 )
						{
							ret = true;	// box info will come asynch
						}
						else
						{
							Log("VmBoxCounts Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmBoxCounts Error: {0}", ex.Message);
			}

			return ret;
		}

		/// <summary>
		/// ownBox true sends 0 and false sends 1. Like VmGetBoxCounts, it returns without waiting.
		/// </summary>
		public bool VmGetBoxLists(bool ownBox)
		{
			bool ret = false;
			try
			{
				if ( VmIsAvailable )
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;
						int which = 0;
						if ( !ownBox )
							which = 1;
                        Log("VmGetBoxLists");
						int nRet = m_cygVm.GetVmBoxLists(which, out vmPending);
						if ( nRet == 0 )
						{
							ret = true;	// box info will come asynch
						}
						else
						{
							Log("VmBoxLists Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmBoxLists Error: {0}", ex.Message);
			}

			return ret;
		}

		/// <summary>
		/// This overload waits for the reply.
		/// </summary>
		public bool VmGetMessageCounts()
		{
			return this.VmGetMessageCounts ( true );
		}

		/// <summary>
		/// Unlike the other commands, vmPending is not preset here. The out value goes to a local
		/// and is copied into vmPending only when the caller waits, so the no-wait path leaves
		/// vmPending as it was.
		/// </summary>
		public bool VmGetMessageCounts(bool waitForResponse)
		{
			bool ret = false;
			try
			{
				if ( VmIsAvailable )
				{
					lock ( VmLock )
					{
						int outp;
						int nRet = m_cygVm.GetVmMessageCounts( out outp );
						Log("VmGetMessageCounts {0}", outp);
						if ( nRet == 0 )
						{
							if ( waitForResponse )
							{
								vmPending = outp;
								if ( waitForVm( ) && vmResult == (int)GenericReplies.Okay )
								{
									Log( "VmGetMessageCounts Succeeded" );
									ret = true;
								}
							}
							else
							{
								ret = true;
							}
						}
						else
						{
							Log("VmGetMessageCounts Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmGetMessageCounts Error: {0}", ex.Message);
			}

			return ret;
		}

		/// <summary>
		/// Requests the entry for the single message msgNo and returns without waiting.
		/// </summary>
		public bool VmGetMessageInfo(int msgNo)
		{
			bool ret = false;
			try
			{
				if ( VmIsAvailable )
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;
                        Log("VmGetMessageInfo");
						int nRet = m_cygVm.GetVmMessageLists(msgNo, out vmPending);
						if ( nRet == 0 )
						{
							ret = true;	// message info will come asynch
						}
						else
						{
							Log("VmGetMessageInfo Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmGetMessageInfo Error: {0}", ex.Message);
			}

			return ret;
		}

		/// <summary>
		/// Unlike VmGetMessageCounts, the parameterless overload here does not wait.
		/// </summary>
		public bool VmGetAllMessageInfo()
		{
			return this.VmGetAllMessageInfo ( false );
		}
		
		public bool VmGetAllMessageInfo(bool waitForResponse)
		{
			bool ret = false;
			try
			{
				if ( VmIsAvailable )
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;
						// Passes -1 where VmGetMessageInfo passes a single message number.
						int nRet = m_cygVm.GetVmMessageLists(-1, out vmPending);
						Log("VmGetAllMessageInfo {0}", vmPending);
						if ( nRet == 0 )
						{
							if ( waitForResponse )
							{
								// Passes 1000 to waitForVm, where the other commands use its
								// parameterless form.
								if ( waitForVm( 1000 ) && vmResult == (int)GenericReplies.Okay )
								{
									Log( "VmGetAllMessageInfo Succeeded" );
									ret = true;
								}
							}
							else
							{
								ret = true;
							}
						}
						else
						{
							Log("VmGetAllMessageInfo Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmGetAllMessageInfo Error: {0}", ex.Message);
			}

			return ret;
		}

		/// <summary>
		/// Logs three failures apart: a rejected request (nRet), a wait that did not complete, and
		/// a reply other than Okay (vmResult in hex). All three return false.
		/// </summary>
		public bool VmSetBox(string box, string password)
		{
			bool ret = false;

			try
			{
				if ( VmIsAvailable )
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;
						Log("VmSetBox {0}", box);
						int nRet = m_cygVm.SetVmBox(box, password, out vmPending );
						if ( nRet == 0 )
						{
							if (waitForVm())
							{
								if (vmResult == (int)GenericReplies.Okay)
								{
									ret = true;
								}
								else
								{
									Log("VmSetBox Failed {0}", Convert.ToString(vmResult, 16));
								}
							}
							else
							{
								Log("VmSetBox did not complete");
							}
						}
						else
						{
							Log("VmSetBox Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmSetBox Error: {0}", ex.Message);
			}
			return ret;
		}

		/// <summary>
		/// Follows the VmSetBox pattern.
		/// </summary>
		public bool VmSetCallRecordingBox(string box)
		{
			bool ret = false;

			try
			{
				if (VmIsAvailable)
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;
						Log("VmSetCallRecordingBox {0}", box);
						int nRet = m_cygVm.SetCallRecordingVmBox(box, out vmPending);
						if ( nRet == 0 )
						{
							if (waitForVm())
							{
								if (vmResult == (int)GenericReplies.Okay)
								{
									ret = true;
								}
								else
								{
									Log("VmSetCallRecordingBox Failed {0}", Convert.ToString(vmResult, 16));
								}
							}
							else
							{
								Log("VmSetCallRecordingBox did not complete");
							}
						}
						else
						{
							// Only this command resets vmPending to 0 when the request is
							// rejected; the others leave whatever the call wrote.
							vmPending = 0;
							Log("VmSetCallRecordingBox Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmSetCallRecordingBox Error: {0}", ex.Message);
			}
			return ret;
		}

		/// <summary>
		/// Returns true only after waitForVm completes and vmResult is Okay.
		/// </summary>
		public bool VmStartCallRecording()
		{
			bool ret = false;

			try
			{
				if ( VmIsAvailable )
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;
						Log("VmStartCallRecording");
						int nRet = m_cygVm.StartCallRecordingVm(out vmPending);
						if ( nRet == 0 )
						{
							if (waitForVm())
							{
								if (vmResult == (int)GenericReplies.Okay)
								{
									ret = true;
								}
								else
								{
									Log("VmStartCallRecording Failed {0}", Convert.ToString(vmResult, 16));
								}
							}
							else
							{
								Log("VmStartCallRecording did not complete");
							}
						}
						else
						{
							Log("VmStartCallRecording Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmStartCallRecording Error: {0}", ex.Message);
			}
			return ret;
		}

		/// <summary>
		/// Mirrors VmStartCallRecording with the stop request.
		/// </summary>
		public bool VmStopCallRecording()
		{
			bool ret = false;

			try
			{
				if ( VmIsAvailable )
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;
						Log("VmStopCallRecording");
						int nRet = m_cygVm.StopCallRecordingVm(out vmPending);
						if ( nRet == 0 )
						{
							if (waitForVm())
							{
								if (vmResult == (int)GenericReplies.Okay)
								{
									ret = true;
								}
								else
								{
									Log("VmStopCallRecording Failed {0}", Convert.ToString(vmResult, 16));
								}
							}
							else
							{
								Log("VmStopCallRecording did not complete");
							}
						}
						else
						{
							Log("VmStopCallRecording Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmStopCallRecording Error: {0}", ex.Message);
			}

			return ret;
		}

		/// <summary>
		/// guidanceMsg true sends 1 and false sends 0, together with the target box, and then waits
		/// for the reply as the call-recording commands do.
		/// </summary>
		public bool VmStartMessageRecording(bool guidanceMsg, string box)
        {
			bool ret = false;

			try
			{
				if ( VmIsAvailable )
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;
						int begin = 0;
						if (guidanceMsg)
							begin = 1;
						Log("VmStartMessageRecording");
						int nRet = m_cygVm.StartMessageRecordingVm(begin, box, out vmPending);
						if ( nRet == 0 )
						{
							if (waitForVm())
							{
								if (vmResult == (int)GenericReplies.Okay)
								{
									ret = true;
								}
								else
								{
									Log("VmStartMessageRecording Failed {0}", Convert.ToString(vmResult, 16));
								}
							}
							else
							{
								Log("VmStartMessageRecording did not complete");
							}
						}
						else
						{
							Log("VmStartMessageRecording Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmStartMessageRecording Error: {0}", ex.Message);
			}
			return ret;
		}

		/// <summary>
		/// Mirrors VmStartMessageRecording, with no box or mode argument.
		/// </summary>
		public bool VmStopMessageRecording()
		{
			bool ret = false;

			try
			{
				if ( VmIsAvailable )
				{
					lock ( VmLock )
					{
						vmPending = (int)GenericReplies.Outstanding;

						Log("VmStopMessageRecording");
						int nRet = m_cygVm.StopMessageRecordingVm(out vmPending);
						if ( nRet == 0 )
						{
							if (waitForVm())
							{
								if (vmResult == (int)GenericReplies.Okay)
								{
									ret = true;
								}
								else
								{
									Log("VmStopMessageRecording Failed {0}", Convert.ToString(vmResult, 16));
								}
							}
							else
							{
								Log("VmStopMessageRecording did not complete");
							}
						}
						else
						{
							Log("VmStopMessageRecording Failed {0}", Convert.ToString(nRet, 16));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("VmStopMessageRecording Error: {0}", ex.Message);
			}

			return ret;
		}
	}
}
