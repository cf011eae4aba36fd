/*
 * Holds the CtiClient helpers for error boxes, CRM screen pops, busy-lamp settings, phone
 * messages, call-table cleanup, incoming file transfers and a timer-driven auto dialer. Phone
 * messages take two steps: SendPhoneMessage opens the form and sets destState to PhMsg, then
 * ProcessPhoneMessage receives the closed form, sends through m_manager as an IPhoneMsgServer,
 * adds call-table rows and resets the destination panel. RemoveEntry ends a message on the server
 * when no reply came. AcceptFiles and ShowError move themselves onto the main form's UI thread
 * before showing any dialog.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Constants;
using CtiClientCommon;
using ElUtils;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;

using ElriNia;

using VelraLin;

namespace TorvoTix.CtiClient
{
	public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent, IContactManager, IVmPlayer
	{
		private delegate void AlertEvent(NotifyType _type);
		internal delegate void DisableDest();
		internal delegate bool OnAcceptFiles(FileSession session);
		private delegate void PrefInit();
		private delegate void ProcessDelegate(string dest, bool start);
		private delegate void ShowErrorEvent(string msg, string caption);
		private delegate bool SpeedDialHandler(ContactItem item);
		internal delegate void TextDelegate(string text);
		private delegate void VideoInviteEvent(CallDescriptor target);
		public delegate void VoidPlaybackShowDelegate(string wave, string title);

		#region Private Methods and Functions

		internal void ShowError(string msg, string caption)
		{
			// BeginInvoke queues the same call on the form's thread and returns without waiting,
			// so a background caller is not held up by the modal box.
			if(mainForm != null && mainForm.InvokeRequired)
			{
				mainForm.BeginInvoke(new ShowErrorEvent(ShowError), msg, caption);
			}
			else MessageBox.Show(mainForm, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		public void ScreenPop()
		{
			ScreenPop(null);
		}

		public void ScreenPop(CallTableEntry row)
		{
			// With no row given it falls back to currentRow; nothing happens if there is no row,
			// no CRM, or an empty contact number.
			if(row == null)row = currentRow;
			if(row != null)
			{
				if(m_crm != null)
				{
					if(!string.IsNullOrEmpty(row.ContactNumber))
					{
						m_crm.ShowContact(row.ContactNumber,row);
					}
				}
			}
		}

		public void SetBlfAllowed(DeviceDescriptor dev, bool allowBlf)
		{
			try
			{
				// The flag is set on the descriptor before the manager call, so it stays changed
				// even if that call throws (the error is only logged).
				dev.BlfEnabled = allowBlf;
				if (Standalone)
					((ElriNiaManager)LocalManager).SetBlfAllowed(dev.Name, allowBlf);
				else
					Manager.SetBlfAllowed(dev.Name, allowBlf);
				// Refreshes the cached BLF list after the change.
				m_allBlfs = BlfGroups;
			}
			catch (Exception ex)
			{
				Log("SetBlfAllowed Error: " + ex.Message);
			}
		}

		public void SendPhoneMessage(string ext)
		{
			frmPhoneMsg f = new frmPhoneMsg();
			f.Destination = ext;
			f.CtiApplication = this;
			// Marks the destination panel as busy with a phone message; ProcessPhoneMessage checks
			// this state when the form comes back.
			pnlDest.Enabled = true;
			destState = DestinationStates.PhMsg;
			f.Show();
		}

		public void ProcessPhoneMessage(frmPhoneMsg f)
		{
			if(destState == DestinationStates.PhMsg)
			{
				destState = DestinationStates.NoDest;
				pnlDest.Enabled = false;
			}

			if (f.DialogResult == DialogResult.OK)
			{
				PhoneMsg msg = f.Message;
				try
				{
					IPhoneMsgServer mgr = (IPhoneMsgServer)m_manager;
					// A negative return means failure and is logged in hex, e.g. -1 is written as
					// "ffffffff".
					int ret = mgr.SendPhoneMessage(m_listener.ID, msg);
					if (ret >= 0)
					{
						// With IgnoreResponse set, no call-table rows are added, so RemoveEntry
						// never releases this message.
						if (!msg.IgnoreResponse)
						{
							CallTableEntry de;
							// A single Recipient wins; otherwise one row is added per entry in
							// Recipients, all sharing the same message object.
							if (!string.IsNullOrEmpty(f.Recipient))
							{
								de = new CallTableEntry(this, msg);
								AddCallEntry(de);
								de.Recipient = f.Recipient;
							}
							else
							{
								//Multiple recipients
								foreach (string rec in f.Recipients)
								{
									de = new CallTableEntry(this, msg);
									AddCallEntry(de);
									de.Recipient = rec;
								}
							}
						}
					}
					else
					{
						string errMsg = string.Format(GetString("CtiClient_MsgBox13"), msg.Extension);
						MessageBox.Show(mainForm, errMsg, GetString("PhoneMsgError"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						Log("SendPhoneMessage Error: " + Convert.ToString(ret, 16) + " for " + msg.Extension);
					}
				}
				catch (Exception ex)
				{
					Log("SendPhoneMessage Error: " + ex.Message);
					// inform user of problem sending PhoneMsg...
					string errMsg = string.Format(GetString("CtiClient_MsgBox13"), msg.Extension);
					MessageBox.Show(mainForm, errMsg, GetString("PhoneMsgError"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
			// Runs for both OK and cancel; the panel and state are cleared here whatever the send
			// result.
			f.Dispose();
			pnlDest.Enabled = false;
			destState = DestinationStates.NoDest;
		}

		private void ReleasePhoneMessage(PhoneMsg msg)
		{
			try
			{
				IPhoneMsgServer mgr = (IPhoneMsgServer)m_manager;
				// The server identifies the message by its extension.
				mgr.EndPhoneMessage(msg.Extension);
			}
			catch (Exception ex)
			{
				Log("ReleasePhoneMessage Error: " + ex.Message);
			}
		}
		#region BLFs
		public void ShowBusyLamps()
		{
			// Created once and reused; later calls only show the existing form.
			if(m_blfForm == null)
			{
				m_blfForm = new frmBusyLamps(this);
				m_blfForm.LayoutBlfs();
			}

			m_blfForm.Show();
		}
		#endregion
		#endregion Private Methods and Functions

		#region Internal Methods
		public void Log(string msg)
		{
			try
			{
				// Any logging failure is swallowed so logging never throws back to the caller.
				Console.WriteLine(msg);
				LogUtil.Log(msg);
			}
			catch{}
		}

		public void EnsurePageVisible(string pageName)
		{
			// deprecated...
		}

        public void SaveCallLog()
        {
			if(m_callLog != null)
			{
				// Saves only once a call log exists, to CALL_LOG_PATH under the application path.
				m_logProvider.save(m_callLog,Path.Combine(m_appPath,CALL_LOG_PATH));
			}
        }

		public bool IsConnected(string client)
		{
			// DEPRECATED
			return false;
		}

		public void RemoveEntry(CallTableEntry entry)
		{
			// An entry can be removed if it is not a call, or if it is a call with no first call
			// or one still Offering; calls in other states stay. If the check throws, the entry is
			// kept.
			bool bRemove = false;
			try
			{
				if (!entry.IsCall)
				{

					bRemove = true;
				}
				else
				{
					CallDescriptor call = entry.FirstCall;
					if(call == null)
					{
						bRemove = true;
					}
					else if(call.State == CallStates.Offering)
					{
						bRemove = true;
					}
				}
			}
			catch(Exception ex)
			{
				Log("RemoveEntry Error: " + ex.Message);
			}
			if (bRemove)
			{
				// Listeners hear about the removal before the entry leaves m_callEntries.
				if (RemoveCallEntry != null) RemoveCallEntry(entry);
				m_callEntries.Remove(entry);
				if (!entry.IsCall && entry.PhoneMessage != null)
				{
					// A phone message still waiting for a reply is ended on the server.
					if (!entry.ReplyReceived)
					{
						ReleasePhoneMessage(entry.PhoneMessage);
					}
				}
			}
		}
        #endregion

		#region IFileClient
		public bool AcceptFiles(FileSession session)
		{
			bool bRet = false;
			
			if(mainForm.InvokeRequired)
			{
				// Invoke blocks until the UI thread finishes, so the dialog's result gets back to
				// the calling thread.
				bRet = (bool)mainForm.Invoke(new OnAcceptFiles(AcceptFiles), session);
			}
			else
			{
				string source = session.Source;
				string prompt = Constants.Strings.Format(Constants.Strings.GetString("FileInvite"),source);

				frmInvite fInvite = new frmInvite();
				if(IsTypeB)fInvite.SetTypeB();
				fInvite.Prompt = prompt;
				// Places the invite at the bottom-right of the primary monitor's maximized-window
				// area.
				fInvite.Top = SystemInformation.PrimaryMonitorMaximizedWindowSize.Height - fInvite.Height;
				fInvite.Left = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width - fInvite.Width;
				if(mainForm != null)fInvite.Icon = mainForm.Icon;
				
				fInvite.ShowInTaskbar = true;
				fInvite.TopMost = true;
				try
				{
					System.Reflection.Assembly myAssembly;
					myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
					string waveName = myAssembly.GetName().Name;
					waveName += ".embedded.";
					waveName += NEW_TEXT_WAVE;
					// The resource name is the assembly name plus ".embedded." plus NEW_TEXT_WAVE;
					// a missing resource or playback error is swallowed and the invite still
					// shows.
					System.IO.Stream fileStrm = myAssembly.GetManifestResourceStream(waveName);
					byte[] bData = new byte[fileStrm.Length];
					fileStrm.Read(bData, 0, Convert.ToInt32(fileStrm.Length));
					SoundUtilities.SoundPlayer.Play(bData);
				}
				catch
				{
				}
				DialogResult res = fInvite.ShowDialog(mainForm);
				if(res == DialogResult.OK)
				{
					// The sender may have cancelled while the invite was open.
					if(session.State == FileSessionStates.Canceled)
					{
						MessageBox.Show(mainForm, Constants.Strings.GetString("FileSendCanceled"),Constants.Strings.GetString("FileSend"),
							MessageBoxButtons.OK,MessageBoxIcon.Information);
						return false;
					}
					else
					{
						// Several files need a target folder; a single file gets a full save path.
						if(session.FileNames.Length > 1)
						{
							//Multiple file names -> choose folder
							FolderBrowserDialog fDlg = new FolderBrowserDialog();
							fDlg.SelectedPath = Application.StartupPath;
							res = fDlg.ShowDialog(mainForm);
							if (res == DialogResult.OK)
							{
								bRet = true;
								session.TargetPath = fDlg.SelectedPath;
							}
						}
						else
						{
							//Single file name
							SaveFileDialog fDlg = new SaveFileDialog();
							fDlg.InitialDirectory = Application.StartupPath;
							fDlg.FileName = session.FileNames[0];
							res = fDlg.ShowDialog(mainForm);
							if(res == DialogResult.OK)
							{
								bRet = true;
								session.TargetPath = fDlg.FileName;
								// Checked again because the sender can cancel while the save
								// dialog is open.
								if(session.State == FileSessionStates.Canceled)
								{
									MessageBox.Show(mainForm, Constants.Strings.GetString("FileSendCanceled"),Constants.Strings.GetString("FileSend"),
										MessageBoxButtons.OK,MessageBoxIcon.Information);
									bRet = false;
								}
							}
						}
						if(bRet)
						{
							// Shown modelessly to carry out the transfer with the chosen
							// TargetPath.
							frmFtp f = new frmFtp();
							f.Client = this;
							f.Session = session;
							f.Show();
						}
					}
				}
			}

			return bRet;
		}

		#endregion IFileClient
		/// <summary>
		/// AutoGen (simulated "busy") till puke!
		/// </summary>
		internal class AutoGen
		{
			#region Variables
			CtiClientCommon.ICtiClient myClient = null;
			System.Threading.Timer m_tmr = null;
			/// <summary>
			/// Timer ticks left before the next action; it starts at 0, so the first tick acts at
			/// once.
			/// </summary>
			int countdown = 0;
			string m_dest = null;
			System.Random m_rand = null;
			bool dialed = false;
			#endregion Variables

			#region Constructors
			internal AutoGen(CtiClientCommon.ICtiClient owner, string dest)
			{
				myClient = owner;
				m_dest = GetDigits(dest);
				m_rand = new System.Random();
				// The first tick comes after MSG_TTL ms and the rest follow every 1000 ms, so
				// countdown values are about seconds.
				m_tmr = new System.Threading.Timer(new System.Threading.TimerCallback(AutoProc),dest,MSG_TTL,1000);
			}
			#endregion Constructors

			#region Methods
			internal void Stop()
			{
				// -1 for both due time and period stops further callbacks.
				m_tmr.Change(-1,-1);
			}

			internal string GetDigits(string number)
			{		
				string digits = string.Empty;
			
				for(int i=0;i<number.Length;i++)
				{
					// Keeps digits, '*' and '#', e.g. "+1 (555) 0123#" becomes "15550123#".
					if(char.IsDigit(number[i]) || (number[i] == '*') ||(number[i] == '#'))
					{
						digits += number[i];
					}
				}
				return digits;
			}
			#endregion Methods

			#region Event Handlers
			private void AutoProc(object state)
			{
				countdown--;
				if(countdown <= 0)
				{
					// In auto-answer mode, a call still active after our own dial gets another
					// 30–89 ticks (Next's upper bound is exclusive); otherwise the line is dropped
					// and the next action waits 10–59 ticks.
					if((myClient.CurMask & AutoMode.AutoAnswer) != 0)
					{
						if(dialed)
						{
							dialed = false;
							if(myClient.ActiveCall != null)
							{
								countdown = m_rand.Next(30,90);
								return;
							}
						}
						try
						{
							myClient.Provider.drop();
						}
						catch{}
						countdown = m_rand.Next(10,60);
						return;
					}

					// Dials only when idle and waits 10–19 ticks; if a call exists, countdown
					// stays at or below zero and the check repeats on the next tick.
					if(myClient.CurrentCall == null)
					{
						myClient.Provider.dial(m_dest);
						dialed = true;
						countdown = m_rand.Next(10,20);
						return;
					}
				}
				else
				{
					if(myClient.CallEntries.Count > 0)
					{
						// Between actions only the first call-table entry is watched: an offering
						// call is answered, and in auto-answer mode a disconnected or conferenced
						// one is dropped.
						CallDescriptor cd = myClient.CallEntries[0].FirstCall;
						if(cd != null)
						{
							if(cd.State == CallStates.Offering)
							{
								myClient.Provider.answer();
								countdown = m_rand.Next(30,90);
								return;
							}
							if(cd.State == CallStates.Disconnected || cd.State == CallStates.Conferenced || cd.State == CallStates.Offering)
							{
								if((myClient.CurMask & AutoMode.AutoAnswer) != 0)
								{
									try
									{
										myClient.Provider.drop();
									}
									catch{}
									countdown = m_rand.Next(10,60);
								}
							}
						}
					}
				}
			}
			#endregion Event Handlers
		}
	}
}
