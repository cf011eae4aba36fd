/*
 * Handles the client's peer features: file transfer, application sharing and whiteboard, chat, and
 * data conferences. User actions turn a remote party into an IP address through the ICollaboration
 * device: an IP is used as typed, digits go through extension lookup and any other text through
 * nickname lookup. File sends run on the thread pool over a .NET remoting TCP connection, while
 * chat and sharing sessions are created by the device and handed to m_chat. Device callbacks that
 * touch the UI re-enter themselves on the main form's thread through BeginInvoke or Invoke. Data
 * conference state is shared across the callbacks in m_DCActive, m_DCOwner, m_DCPending,
 * m_dcInviteForm, m_curDCId and m_confMembers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using CtiClientCommon;
using ElriNia;
using TorvoTix.UdpEvent;
using TorvoTix.Directory;
using SoundUtilities;
using Constants;

namespace TorvoTix.CtiClient
{
	public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent, IContactManager, IVmPlayer
	{
		#region File Transfer

		/// <summary>
		/// With no party given, a chooser dialog supplies one. The party then moves to the front of
		/// the shared recently-used list, the user picks files, and the party is resolved to an IP.
		/// A valid destination starts SendFiles on the thread pool and opens a transfer window on
		/// the same session. When the device is not ICollaboration, nothing happens after the files
		/// are picked.
		/// </summary>
		public void ShowFtpWindow(string remote)
		{
			// If the chooser is cancelled, remote stays empty and the method ends without doing
			// anything more.
			if (string.IsNullOrEmpty(remote))
			{
				frmRmtChoose choose = new frmRmtChoose();
				choose.Setup( this );
				choose.TopMost = true;
				DialogResult chooseResult = choose.ShowDialog( mainForm );
				if ( chooseResult == DialogResult.OK )
				{
					remote = choose.SelectedParty;
				}
				choose.Dispose();
			}
			if (!string.IsNullOrEmpty(remote))
			{
				// Modify MRU List
				if (currentSettings.SharedMru.IndexOf(remote) >= 0)
					currentSettings.SharedMru.Remove(remote);
				// Remove-then-insert keeps each party in the list only once. For example, [A, B,
				// C] with remote B becomes [B, A, C]. The loop then trims the list to 20 by
				// dropping entries from index 20 on.
				currentSettings.SharedMru.Insert(0, remote);
				while (currentSettings.SharedMru.Count > 20)
					currentSettings.SharedMru.RemoveAt(20);
				OpenFileDialog dialog = new OpenFileDialog();
				dialog.Multiselect = true;
				if (dialog.ShowDialog(mainForm) == DialogResult.OK)
				{
					string[] filenames = dialog.FileNames;
					if (filenames.Length > 0)
					{ // proceed
						string destination = null;
						TerminalInfo dest = null;
						if (m_device is ICollaboration)
						{
							ICollaboration collab = (ICollaboration)m_device;
							if (IsIPAddress(remote))
							{
								destination = remote;
							}
							else
							{
								int extension = 0;
								// Text made only of digits, such as "1234", is looked up as an
								// extension; text such as "alice" is looked up as a nickname.
								if (int.TryParse(remote, out extension))
								{
									dest = collab.ResolveExtension(remote);
								}
								else
								{
									dest = collab.ResolveNickname(remote);
								}
								// A failed lookup (null) or an endpoint that IsValidEndpoint
								// rejects leaves destination null, which leads to the
								// invalid-party message below.
								if (dest != null)
								{
									if (IsValidEndpoint(dest))
										destination = dest.IPAddress;
									else
										destination = null;
								}
							}
							if (!string.IsNullOrEmpty(destination))
							{
								FileSession session = new FileSession();
								session.Caption = remote;
								session.FileNames = filenames;
								session.Destination = destination;
								// Source is this device's own number, so the receiving side can
								// tell who is sending.
								session.Source = m_devDesc.Number;
								// The remote calls run off the UI thread, so the transfer window
								// opens at once instead of waiting for the peer to answer.
								System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(SendFiles), session);
								frmFtp ftp = new frmFtp();
								ftp.Client = this;
								ftp.Session = session;
								ftp.Service = m_fileSvr;
								ftp.Show();
							}
							else
							{
								MessageBox.Show(mainForm,
									Strings.Format(Strings.GetString("FileSendInvalid"), remote),
									Strings.GetString("FileSend"), MessageBoxButtons.OK,
									MessageBoxIcon.Asterisk);
							}
						} // Otherwise, not valid
					}
				}
			}
		}
		/// <summary>
		/// Runs on a thread-pool thread. It reads the port from the registry, with myPort as the
		/// fallback, and builds a remoting proxy to the peer's FileServer. It then sends the
		/// request and polls every two seconds until the remote session leaves the Asking state. It
		/// always finishes by reporting the outcome through m_fileSvr.OnSendFileResponse: true only
		/// for Accepted.
		/// </summary>
		internal void SendFiles(object state)
		{
			try
			{
				string sPort = Convert.ToString(myPort);
				// CreateSubKey opens the key, or creates it if it is missing, so the read below
				// works on a first run. If the stored Port value is not a string, the cast throws
				// and the outer catch handles it.
				RegistryKey key = Registry.CurrentUser.CreateSubKey(APP_KEY);
				sPort = (string)key.GetValue("Port", sPort);
				if (string.IsNullOrEmpty(sPort))
				{
					sPort = Convert.ToString(myPort);
					Log("CtiClient.SendFiles:  Registry Port value is empty for " + APP_KEY);
				}
				key.Close();

				FileSession session = (FileSession)state;
				session.State = FileSessionStates.Queued;
				// FtpLock makes sends run one at a time. A second session waits here in the Queued
				// state until the first has finished.
				lock (FtpLock)
				{
					session.State = FileSessionStates.Asking;
					string tcpName = @"tcp://" + session.Destination + @":" + sPort + @"/FileServer";
					Log("PutFilesRequest to " + tcpName);
					// GetObject only builds a proxy. GetServerTime below is the first real round
					// trip, so an unreachable peer throws there and ends in the outer catch.
					IFileServer remoteServer = (IFileServer)Activator.GetObject(typeof(IFileServer), tcpName);
					m_fileSvr.Server = remoteServer;
					DateTime remoteTime = remoteServer.GetServerTime();
					Log("File Server Time " + remoteTime.ToString());
					try
					{
						remoteServer.PutFilesRequest(session);
					}
					catch(Exception e)
					{
						// A failed request marks the session Canceled with SendCount -1. The poll
						// loop is then skipped and the response reports failure.
						Log("SendFiles Serialize Error: " + e.Message);
						session.SendCount = -1;
						session.State = FileSessionStates.Canceled;
					}
					// Each pass copies State and TargetPath from the remote session. The loop ends
					// when the state is no longer Asking, or when GetRemoteSession returns null.
					// In the null case the state stays Asking and is reported as not accepted.
					while (session.State == FileSessionStates.Asking)
					{
						System.Threading.Thread.Sleep(2000);
						FileSession rmtSession = m_fileSvr.GetRemoteSession();
						if (rmtSession != null)
						{
							session.State = rmtSession.State;
							session.TargetPath = rmtSession.TargetPath;
						}
						else
						{
							break;
						}
					}
					// Only Accepted counts as success; Canceled, a leftover Asking or any other
					// state reports false.
					bool noErrors = session.State == FileSessionStates.Accepted;
					m_fileSvr.OnSendFileResponse(noErrors, session);
				}
			}
			catch (Exception e)
			{
				// Failures in the registry read, the proxy, the time call or the polling all come
				// here.
				Log("CtiClient.SendFiles Error: " + e.Message);
				// As when the request fails above: the session ends as not sent, so the transfer
				// window shows the failure.
				FileSession session = (FileSession)state;
				session.SendCount = -1;
				session.State = FileSessionStates.Canceled;
				m_fileSvr.OnSendFileResponse(false, session);
			}
		}
		#endregion

		#region Whiteboard Support

		/// <summary>
		/// With no shared session, m_chat sends an invitation to dest for the given type. With a
		/// shared session already open, dest is ignored and an application share or whiteboard is
		/// added to that session. A Chat type does nothing in that case.
		/// </summary>
		public void ShowSharingWindow(string dest, RtcSessionType type)
		{
			RtcSession session = m_chat.SharedSession;
			if (session == null)
			{ // We start a new session with this user
				m_chat.Invite(dest, type);
			}
			else
			{
				if (type == RtcSessionType.Application)
				{
					m_chat.AddShare();
				}
				else if (type == RtcSessionType.Whiteboard)
				{
					m_chat.AddWhiteboard();
				}
			}
		}
		/// <summary>
		/// Resolves the party as ShowFtpWindow does, chooses the dialog title by session type, and
		/// asks the device to start the session. A new session gets the party's text as member name
		/// and is registered with m_chat. It returns null when the device is not ICollaboration,
		/// when the party cannot be resolved, or when StartSession fails; the last two cases show a
		/// message first.
		/// </summary>
		public RtcSession SharingStart(string remote, RtcSessionType type)
		{
			RtcSession session = null;
			string destination = null;
			if (m_device is ICollaboration)
			{
				ICollaboration collab = (ICollaboration)m_device;
				if (IsIPAddress(remote))
				{
					destination = remote;
				}
				else
				{
					int extension = 0;
					TerminalInfo dest = null;
					if (int.TryParse(remote, out extension))
					{
						dest = collab.ResolveExtension(remote);
					}
					else
					{
						dest = collab.ResolveNickname(remote);
					}
					if (dest != null)
					{
						if (IsValidEndpoint(dest))
							destination = dest.IPAddress;
						else
							destination = null;
					}
				}
				// The application-sharing title is the default for any type other than Whiteboard
				// or Chat.
				string strHead = Strings.GetString("RtcAppSharing");
				if (type == RtcSessionType.Whiteboard)
				{
					strHead = Strings.GetString("RtcWhiteboard");
				}
				else if (type == RtcSessionType.Chat)
				{
					strHead = Strings.GetString("RtcChat");
				}
				if (!string.IsNullOrEmpty(destination))
				{
					session = collab.StartSession(type, destination);
					if (session != null)
					{
						// A member is created when the device returned none, so the name can be
						// set without a null member.
						if (session.Member == null)
							session.Member = new RtcMember();
						session.Member.Name = remote;
						m_chat.AddSession(session);
					}
					else
					{
						MessageBox.Show(mainForm,
							Strings.Format(Strings.GetString("RtcStartFailure"), remote),
							strHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
				else
				{
					MessageBox.Show(mainForm,
						Strings.Format(Strings.GetString("FileSendInvalid"), remote),
						strHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			return session;
		}
		/// <summary>
		/// Both add methods do nothing silently when the device is not ICollaboration.
		/// </summary>
		public void SharingAddWhiteboard(RtcSession session)
		{
			if (m_device is ICollaboration)
			{
				ICollaboration collab = (ICollaboration)m_device;
				collab.AddShareItem(session, RtcSessionType.Whiteboard);
			}
		}
		public void SharingAddApp(RtcSession session)
		{
			if (m_device is ICollaboration)
			{
				ICollaboration collab = (ICollaboration)m_device;
				collab.AddShareItem(session, RtcSessionType.Application);
			}
		}

		public void EndSharing()
		{
			m_chat.EndShareSession();
		}

		/// <summary>
		/// True while m_chat holds a shared session.
		/// </summary>
		public bool SharingActive
		{
			get { return m_chat.SharedSession != null; }
		}
		#endregion
		#region Chat Support
		// FUNCTION: ChatStart
		// Given a remote party
		// Use the Device to find or start a chat session for the user
		public RtcSession ChatStart(string remote)
		{
			// The session search runs only when the party resolves to a non-null destination.
			RtcSession session = null;
			string destination = null;
			if (m_device is ICollaboration)
			{
				ICollaboration collab = (ICollaboration)m_device;
				if (IsIPAddress(remote))
				{
					destination = remote;
				}
				else
				{
					int extension = 0;
					TerminalInfo dest = null;
					if (int.TryParse(remote, out extension))
					{
						dest = collab.ResolveExtension(remote);
					}
					else
					{
						dest = collab.ResolveNickname(remote);
					}
					if (dest != null)
					{
						if (IsValidEndpoint(dest))
							destination = dest.IPAddress;
						else
							destination = null;
					}
				}
				if (destination != null)
				{ // Look for existing
					for(int i = 0; i < m_chat.Sessions.Count; i++)
					{
						// The match is plain string equality on the resolved IP. An extension and
						// a nickname that resolve to the same address therefore reuse one chat. A
						// newly started chat is returned to the caller but is not added to m_chat
						// here.
						if (m_chat.Sessions[i].Destination.Equals(destination))
						{
							session = m_chat.Sessions[i];
							break;
						}
					}
					if (session == null)
					{
						session = collab.StartSession(RtcSessionType.Chat, destination);
						if (session != null)
						{
							if (session.Member == null)
								session.Member = new RtcMember();
							session.Member.Name = remote;
						}
						else
						{
							MessageBox.Show(mainForm,
								Strings.Format(Strings.GetString("RtcStartFailure"), remote),
								Strings.GetString("RtcChat"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
				}
				else
				{
					MessageBox.Show(mainForm,
						Strings.Format(Strings.GetString("FileSendInvalid"), remote),
						Strings.GetString("RtcChat"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			return session;
		}

		// FUNCTION: ChatSend
		// Given the session arguments and message
		// Send the message to the remote party
		public void ChatSend(RtcSession session, string msg)
		{
			// Does nothing silently when the device is not ICollaboration.
			if (m_device is ICollaboration)
			{
				ICollaboration collab = (ICollaboration)m_device;
				collab.SendInstantMessage(session, msg);
			}
		}

		// FUNCTION: RtcSessionStop
		// End a current session
		public void RtcSessionStop(RtcSession session)
		{
			if (m_device is ICollaboration)
			{
				ICollaboration collab = (ICollaboration)m_device;
				collab.CloseSession(session);
			}
		}

		// FUNCTION: OnInvite
		// We cannot alter UI directly from within notification thread
		// So we ask the Main Form to drive a Method Back to us
		public void OnInvite(RtcSession session)
		{
			// Runs twice when called off the UI thread: the first pass logs and queues itself,
			// then returns; the second pass, on the UI thread, logs again and shows the prompt.
			Log("OnInvite " + session.SessionType);
			if (mainForm.InvokeRequired)
			{
				mainForm.BeginInvoke(new RtcInvite(OnInvite), session);
			}
			else
			{
				frmInvite invite = new frmInvite();
				if (IsTypeB)
					invite.SetTypeB();
				if (MainForm != null)
				{
					invite.Icon = MainForm.Icon;
					invite.ShowInTaskbar = true;
				}
				// The name shown prefers Member.Name, then Member.Info, and falls back to the
				// destination address.
				string remote = session.Destination;
				if (!string.IsNullOrEmpty(session.Member.Name))
					remote = session.Member.Name;
				else if (!string.IsNullOrEmpty(session.Member.Info))
					remote = session.Member.Info;
				string prompt = string.Empty;
				if (session.SessionType == RtcSessionType.Chat)
					prompt = Strings.Format(Strings.GetString("ChatInvite"), remote);
				else if (session.SessionType == RtcSessionType.Application)
					prompt = Strings.Format(Strings.GetString("SharingInvite"), remote);
				else
					prompt = Strings.Format(Strings.GetString("WBInvite"), remote);
				invite.Prompt = prompt;
				// Places the prompt in the bottom-right corner of the primary monitor's
				// maximized-window area. For example, an area of 1280×984 and a form of 300×150
				// give Left 980 and Top 834.
				invite.Top = SystemInformation.PrimaryMonitorMaximizedWindowSize.Height - invite.Height;
				invite.Left = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width - invite.Width;
				invite.TopMost = true;
#region Sound
				// The resource name is "<assembly name>.embedded.<NEW_TEXT_WAVE>". A missing
				// resource or playback error is swallowed, so the prompt still shows, just without
				// sound.
				try
				{
					Assembly assembly = Assembly.GetExecutingAssembly();
					string name = assembly.GetName().Name;
					name += "." + "embedded" + ".";
					name += NEW_TEXT_WAVE;
					System.IO.Stream soundStream = assembly.GetManifestResourceStream(name);
					byte[] bytes = new byte[soundStream.Length];
					soundStream.Read(bytes, 0, Convert.ToInt32(soundStream.Length));
					SoundPlayer.Play(bytes);
				}
				catch
				{
				}
#endregion
				// ShowDialog runs a modal message loop, so other queued callbacks can still run
				// while the user decides.
				DialogResult result = invite.ShowDialog(mainForm);
				ICollaboration collab = (ICollaboration)m_device;
				if (result == DialogResult.OK)
				{
					// On acceptance, the chat window is opened or the share is registered with
					// m_chat before the device is told the answer.
					if (session.SessionType == RtcSessionType.Chat)
					{
						ShowChatWindow(session, null);
					}
					else
					{
						m_chat.AddSession(session);
					}
					collab.AnswerNewShare(session, true);
				}
				else
				{
					collab.AnswerNewShare(session, false);
				}
			}
		}
		// FUNCTION: OnReceiveMessage
		// We cannot alter UI directly from within notification thread
		// So we ask the Main Form to drive a Method back to us
		public void OnReceiveMessage(RtcMessageData data)
		{
			// Hands the message to m_chat on the UI thread.
			if (mainForm.InvokeRequired)
			{
				mainForm.BeginInvoke(new RtcReceiveMessage(OnReceiveMessage), data);
			}
			else
			{ // Send it in chat form
				Log("OnReceiveMessage: " + data.Message);
				m_chat.ReceiveMessage(data.Session, data.Message);
			}
		}
		// FUNCTION: OnErrorInfo
		// We cannot alter UI directly from within notification thread
		// So we ask the Main Form to drive a Method back to us
		public void OnErrorInfo(RtcErrorData e)
		{
			// The user sees only a generic message; Kind and ErrorInfo are logged after the box is
			// closed.
			if (mainForm.InvokeRequired)
			{
				mainForm.BeginInvoke(new RtcErrorInfo(OnErrorInfo), e);
			}
			else
			{
				MessageBox.Show(mainForm,
					Strings.GetString("RtcError"),
					Strings.GetString("RtcCollab"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				Log(string.Format("RtcOnErrorInfo: Kind = {0} Info = {1}", e.Kind, e.ErrorInfo));
			}
		}
		// FUNCTION: OnSessionStatusChange
		// We cannot alter UI directly from within notification thread
		// So we ask the Main Form to drive a Method back to us
		public void OnSessionStatusChange(RtcSession session)
		{
			// Every session type ends in the same m_chat.SessionStateChange call.
			if (mainForm.InvokeRequired)
			{
				mainForm.BeginInvoke(new RtcSessionStatusChange(OnSessionStatusChange), session);
			}
			else
			{
				LogUtil.Log("Rtc OnSessionStatusChange: {0} for session {1} type {2}",
					session.State, session.SessionId, session.SessionType);
				if (session.SessionType == RtcSessionType.Chat)
				{
					m_chat.SessionStateChange(session);
				}
				else
				{
					m_chat.SessionStateChange(session);
				}
			}
		}
		// FUNCTION: OnMemberUpdate
		// We cannot alter UI directly from within notification thread
		// So we ask the Main Form to drive a method back to us
		public void OnMemberUpdate(RtcMember member)
		{
			// Hands the member update to m_chat on the UI thread.
			if (mainForm.InvokeRequired)
			{
				mainForm.BeginInvoke(new RtcMemberUpdate(OnMemberUpdate), member);
			}
			else
			{
				Log("Rtc OnMemberUpdate: " + member.Name);
				m_chat.MemberUpdate(member);
			}
		}
		#endregion
		#region Data Conference
		/// <summary>
		/// Marks this client as the owner of an active conference and clears the pending flag. It
		/// then asks the device for the member list. The list is not returned here: m_confMembers
		/// is replaced only in OnConfMemberList. This runs on the calling thread and shows no UI.
		/// </summary>
		public void OnConfStart()
		{
			Log("CtiClient.OnConfStart");
			m_DCOwner = true;
			m_DCActive = true;
			m_DCPending = false;
			IDataConference device = m_device as IDataConference;
			// A nonzero result is logged in hex; for example, 255 is written as "ff".
			int iRet = device.GetMemberList();
			if (iRet != 0)
			{
				Log("CtiClient.OnConfStart:  GetMemberList failed " + Convert.ToString(iRet, 16));
			}
		}
		/// <summary>
		/// Rejects the invitation automatically when a conference is active, an invite prompt is
		/// already open, or CanDataConference is false. The reject runs on the calling thread;
		/// otherwise ConfInvite runs on the UI thread.
		/// </summary>
		public void OnConfInvite(string confId, string ext, string ip)
		{
			LogUtil.Log("CtiClient.OnConfInvite from {0}/{1} with ID {2}", ext, ip, confId);
			bool busy = m_DCActive;
			if (m_dcInviteForm != null)
				busy = true;
			if (!CanDataConference) // Auto Reject if Video Active
				busy = true;
			if (busy)
			{
				IDataConference device = (IDataConference)m_device;
				LogUtil.Log("CtiClient.OnConfInvite:  Auto reject with other DC active/pending or video active");
				device.ReplyToInvite(confId, false);
			}
			else
			{
				if (mainForm.InvokeRequired)
				{
					mainForm.BeginInvoke(new DataConfInvite(ConfInvite), confId, ext, ip);
				}
				else
				{
					ConfInvite(confId, ext, ip);
				}
			}
		}
		/// <summary>
		/// Closes any pending start-conference form first, using DoEvents so its close is
		/// processed. It then shows the invite prompt and replies with the user's choice. While the
		/// prompt is open, m_dcInviteForm makes OnConfInvite reject further invitations and lets
		/// OnConfInviteCancel reach the form.
		/// </summary>
		private void ConfInvite(string confId, string ext, string ip)
		{
			if (m_dcStartForm != null)
			{
				LogUtil.Log("CtiClient.ConfInvite:  Auto close of Start Data Conference form");
				m_dcStartForm.Cancel = true;
				m_dcStartForm.EnableTimer = true;
				m_dcStartForm.Close();
				Application.DoEvents();
			}
			frmInvite invite = new frmInvite();
			if (IsTypeB)
				invite.SetTypeB();
			if (MainForm != null)
			{
				invite.Icon = MainForm.Icon;
				invite.ShowInTaskbar = true;
			}
			// The extension is shown when present; otherwise the IP is shown.
			string remote = ip;
			if (!string.IsNullOrEmpty(ext))
				remote = ext;
			string prompt = Strings.Format(Strings.GetString("DataConfInvite"), remote);
			invite.Prompt = prompt;
			invite.Top = SystemInformation.PrimaryMonitorMaximizedWindowSize.Height - invite.Height;
			invite.Left = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width - invite.Width;
			invite.TopMost = true;
#region Sound
			try
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				string name = assembly.GetName().Name;
				name += "." + "embedded" + ".";
				name += NEW_TEXT_WAVE;
				System.IO.Stream soundStream = assembly.GetManifestResourceStream(name);
				byte[] bytes = new byte[soundStream.Length];
				soundStream.Read(bytes, 0, Convert.ToInt32(soundStream.Length));
				SoundPlayer.Play(bytes);
			}
			catch
			{
			}
#endregion
			// These are set before the modal dialog because callbacks can run during its message
			// loop.
			m_dcInviteForm = invite;
			m_curDCId = confId;
			m_DCPending = true;
			DialogResult result = invite.ShowDialog(mainForm);
			try
			{
				IDataConference device = (IDataConference)m_device;
				// Any dialog result other than OK, including a close, sends a rejection.
				bool reply = false;
				if (result == DialogResult.OK)
					reply = true;
				LogUtil.Log("DCInviteFormClosed:  Reply to invite {0}", reply);
				int iRet = device.ReplyToInvite(m_curDCId, reply);
				if (iRet != 0)
				{
					LogUtil.Log("ReplyToInvite Error: {0}", Convert.ToString(iRet,16));
					// On the UI thread, OnConfErrorInfo runs directly, clears m_DCPending and
					// shows the error.
					OnConfErrorInfo(iRet, m_curDCId, ip);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("DataConference Invite Form Closed Error: {0}", ex.Message);
			}
			// The form reference and pending flag are cleared even when the reply threw, so later
			// invitations are no longer rejected as busy.
			m_dcInviteForm = null;
			m_DCPending = false;
		}

		/// <summary>
		/// Only sets Cancel on the open invite prompt. With no prompt open, the cancel is just
		/// logged.
		/// </summary>
		public void OnConfInviteCancel(string confId, string ext, string ip)
		{
			if (mainForm.InvokeRequired)
			{
				mainForm.BeginInvoke(new DataConfInvite(OnConfInviteCancel), confId, ext, ip);
			}
			else
			{
				try
				{
					LogUtil.Log("CtiClient.OnConfInviteCancel {0} from {1}/{2}", confId, ext, ip);
					if (m_dcInviteForm != null)
						m_dcInviteForm.Cancel = true;
				}
				catch (Exception e)
				{
					LogUtil.Log("OnConfInviteCancel Error: {0}", e.Message);
				}
			}
		}

		/// <summary>
		/// An acceptance is only logged. A rejection removes the first member with that IP and
		/// shows a message naming the extension.
		/// </summary>
		public void OnConfReply(bool accepted, string ext, string ip)
		{
			if (mainForm.InvokeRequired)
			{
				mainForm.BeginInvoke(new DataConfReply(OnConfReply), accepted, ext, ip);
			}
			else
			{
				try
				{
					LogUtil.Log("CtiClient.OnConfReply {0} from {1}/{2}", accepted, ext, ip);
					if (!accepted)
					{
						if (m_confMembers != null)
						{
							for (int iIdx = 0; iIdx < m_confMembers.Count; iIdx++)
							{
								if (ip.Equals(m_confMembers[iIdx].IPAddress))
								{
									m_confMembers.RemoveAt(iIdx);
									break;
								}
							}
						}
						// TopMost is forced on so the message box appears above other windows. It
						// is set back only when it was off before.
						bool bTopmost = mainForm.TopMost;
						mainForm.TopMost = true;
						Log("CtiClient.OnConfReply mainForm.TopMost = true");
						MessageBox.Show(mainForm,
							Strings.Format(Strings.GetString("DataConfRejected"), ext),
							Strings.GetString("DataConference"),
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						if (!bTopmost)
						{
							mainForm.TopMost = bTopmost;
							Log("CtiClient.OnConfReply mainForm.TopMost = " + mainForm.TopMost.ToString());
						}
					}
				}
				catch (Exception e)
				{
					LogUtil.Log("CtiClient.OnConfReply Error: {0}", e.Message);
				}
			}
		}
		/// <summary>
		/// Applies only when no conference is active. The client then becomes a non-owner
		/// participant if it accepted, and the command states are refreshed. When a conference is
		/// already active, the call is only logged.
		/// </summary>
		public void OnConfReplyToInvite(bool accepted)
		{
			try
			{
				LogUtil.Log("CtiClient.OnConfReplyToInvite {0}", accepted);
				if (!m_DCActive)
				{
					m_DCActive = accepted;
					m_DCOwner = false;
					EnableCommands();
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("CtiClient.OnConfReplyToInvite Error: {0}", e.Message);
			}
		}
		/// <summary>
		/// After a member joins, the member list is requested again so m_confMembers is refreshed
		/// in OnConfMemberList.
		/// </summary>
		public void OnConfAddMember()
		{
			try
			{
				Log("CtiClient.OnConfAddMember");
				IDataConference device = m_device as IDataConference;
				int iRet = device.GetMemberList();
				if (iRet != 0)
				{
					Log("CtiClient.OnConfAddMember:  GetMemberList failed " + Convert.ToString(iRet, 16));
				}
			}
			catch (Exception e)
			{
				Log("CtiClient.OnCOnfAddMember Error: " + e.Message);
			}
		}
		/// <summary>
		/// Resets all conference flags and empties the member list. If the list is null, the
		/// resulting exception is logged.
		/// </summary>
		public void OnConfEnd()
		{
			try
			{
				LogUtil.Log("CtiClient.OnConfEnd");
				m_DCActive = false;
				m_DCOwner = false;
				m_DCPending = false;
				m_confMembers.Clear();
			}
			catch (Exception e)
			{
				LogUtil.Log("CtiClient.OnConfEnd Error: {0}", e.Message);
			}
		}
		/// <summary>
		/// Removes only the first member whose IP matches exactly.
		/// </summary>
		public void OnConfLeave(string ext, string ip)
		{
			try
			{
				LogUtil.Log("CtiClient.OnConfLeave {0}/{1}", ext, ip);
				if (m_confMembers != null)
				{
					for (int iIdx = 0; iIdx < m_confMembers.Count; iIdx++)
					{
						if (ip.Equals(m_confMembers[iIdx].IPAddress))
						{
							m_confMembers.RemoveAt(iIdx);
							break;
						}
					}
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("CtiClient.OnConfLeave Error: {0}", e.Message);
			}
		}
		/// <summary>
		/// Replaces the member list with a copy of the array. It then removes the first entry whose
		/// extension equals this device's number, so the list holds only the other parties. A null
		/// array throws, is logged, and leaves the old list in place.
		/// </summary>
		public void OnConfMemberList(ConfParticipant[] members)
		{
			try
			{
				Log("CtiClient.OnConfMemberList");
				m_confMembers = new List<ConfParticipant>(members);
				for (int iIdx = 0; iIdx < m_confMembers.Count; iIdx++)
				{
					if (m_confMembers[iIdx].Extension.Equals(this.m_devDesc.Number))
					{
						Log("CtiClient.OnConfMemberList:  Remove self from list");
						m_confMembers.RemoveAt( iIdx );
						break;
					}
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("CtiClient.OnConfMemberList Error: {0}", e.Message);
			}
		}
		/// <summary>
		/// Asks the user to confirm: an owner gets the end prompt, a participant gets the leave
		/// prompt. Either way, Yes calls LeaveDataConference.
		/// </summary>
		public void OnConfEndRequest()
		{
			if (mainForm.InvokeRequired)
			{
				mainForm.BeginInvoke(new VoidEventHandler(OnConfEndRequest));
			}
			else
			{
				try
				{
					LogUtil.Log("CtiClient.OnConfEndRequest");
					string mrn = Strings.GetString("DataConfEndPrompt");
					if (!m_DCOwner)
						mrn = Strings.GetString("DataConfLeavePrompt");
					bool bTopmost = mainForm.TopMost;
					mainForm.TopMost = true;
					Log("CtiClient.OnConfEndRequest mainForm.TopMost = true");
					DialogResult dr = MessageBox.Show(mainForm, mrn,
						Strings.GetString("DataConfEnd"),
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (!bTopmost)
					{
						mainForm.TopMost = bTopmost;
						Log("CtiClient.OnConfEndRequest mainForm.TopMost = " + mainForm.TopMost.ToString());
					}
					if (dr == DialogResult.Yes)
						this.LeaveDataConference();
				}
				catch (Exception e)
				{
					LogUtil.Log("CtiClient.OnConfEndRequest Error: {0}", e.Message);
				}
			}
		}
		/// <summary>
		/// Uses Invoke rather than BeginInvoke, so a caller on another thread waits until the user
		/// closes the error box.
		/// </summary>
		public void OnConfErrorInfo(int errNo, string confId, string ipAddress)
		{
			if (mainForm.InvokeRequired)
			{
				mainForm.Invoke(new DataConfError(OnConfErrorInfo), errNo, confId, ipAddress);
			}
			else
			{
				try
				{
					m_DCPending = false;
					// The enum cast is used only for the log text.
					DataConferenceError kind = (DataConferenceError)errNo;
					Log(string.Format("CtiClient.OnConfErrorInfo 0x{0}/{1} for IP Address {2}",
						Convert.ToString(errNo, 16), kind, ipAddress));
					string message = string.Empty;
					// Builds the resource key from the uppercase hex code. For example, errNo 74
					// gives "ErrorCode4A".
					string sHex = Convert.ToString(errNo, 16).ToUpper();
					sHex = "ErrorCode" + sHex;
					// These two codes get a fixed message made of three resource strings instead
					// of a per-code lookup.
					if ((int)kind == 0x4085D || (int)kind == 0x40811)
					{
						message = Strings.Format("{0}\r\n\r\n{1}\r\n{2}", Strings.GetString("NO_FLASH6"),
							Strings.GetString("NO_FLASH3"), Strings.GetString("NO_FLASH4"));
					}
					else
					{
						string sError = Strings.GetString(sHex);
						// When the lookup gives back the key itself, the raw code is shown
						// instead, for example "0x4A".
						if (sError.Equals(sHex))
							sError = string.Format("0x{0}", Convert.ToString(errNo,16).ToUpper());
						if (string.IsNullOrEmpty(ipAddress))
						{
							message = Strings.Format(Strings.GetString("DataConfGenError"), sError);
						}
						else
						{
							string sRemote = ipAddress;
							if (m_confMembers != null)
							{
								for (int i = 0; i < m_confMembers.Count; i++)
								{
									// IP addresses are compared without regard to case. The party
									// is named by UserName, then by Extension, and otherwise by
									// the IP.
									if (string.Compare(ipAddress, m_confMembers[i].IPAddress, true) == 0)
									{
										if (!string.IsNullOrEmpty( m_confMembers[i].UserName )) {
											sRemote = m_confMembers[i].UserName;
											break;
										}
										if ( string.IsNullOrEmpty( m_confMembers[i].Extension ) ) {
											break;
										}
										sRemote = m_confMembers[i].Extension;
										break;
									}
								}
							}
							message = Strings.Format(Strings.GetString("DataConfPartyError"), sRemote, sError);
						}
					}
					MessageBox.Show(mainForm, message, Strings.GetString("DataConference"),
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch (Exception e)
				{
					LogUtil.Log("CtiClient.OnConfErrorInfo Error: {0}", e.Message);
				}
				// The recheck is queued after every error, even when building or showing the
				// message threw.
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(RecheckDataConference), string.Empty);
			}
		}
		#endregion
	}
}
