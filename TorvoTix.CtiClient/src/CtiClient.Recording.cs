/*
 * Saves user preferences and window geometry to XML files, sends recording, playback and greeting
 * audio to either the m_Audio device or the wave player and recorder objects, and shifts remote
 * call times. SaveSettings first copies the in-memory fields into currentSettings, then serializes
 * it, the video settings and several optional forms and data objects into files under m_appPath.
 * The recording and greeting methods use m_Audio when it exists and otherwise fall back to
 * m_Playback or m_Recorder, then raise the matching events. m_playing is shared playback state:
 * PlaybackRecording sets it, while PlaybackStop and the playback-complete callback clear it.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using CtiClientCommon;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using ElriNia;
using WaveLib;

namespace TorvoTix.CtiClient
{
	public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IContactManager, IVideoEvent, ICollabEvent, IDataConfEvent, IVmPlayer
	{
		#region Settings
		/// <summary>
		/// Copies every tracked field into currentSettings before anything is written. Window
		/// bounds come from one of three cases, and in each non-console case the cached xPos, yPos,
		/// m_width and m_height are what a later save reuses.
		/// </summary>
		internal void SaveSettings()
		{
			currentSettings.RecordSettings.RecordCompression = recordCompression;
			currentSettings.RecordSettings.RecordAllCalls = recordAll;
			currentSettings.RecordSettings.PlayBeep = BeepRecord;

			bool isConsole = mainForm is CtiConsole.frmConsole;
			// A maximized or minimized form reports its maximized or minimized bounds, so the last
			// normal bounds cached in the fields are saved instead, together with whether the form
			// is maximized.
			if (mainForm.WindowState == FormWindowState.Maximized || mainForm.WindowState == FormWindowState.Minimized)
			{
				// Keep the last known normal bounds.
				if (!isConsole)
				{
					currentSettings.X = xPos;
					currentSettings.Y = yPos;
					currentSettings.Width = m_width;
					currentSettings.Height = m_height;
					currentSettings.Maximized = (mainForm.WindowState == FormWindowState.Maximized);
				}
			}
			else if ((mainForm.Visible && mainForm.FormBorderStyle != FormBorderStyle.None) || isConsole)
			{
				// The console form never supplies geometry. For it, the saved values are copied
				// back into the cache fields without being changed.
				if (!isConsole)
				{
					currentSettings.X = mainForm.Location.X;
					currentSettings.Y = mainForm.Location.Y;
					currentSettings.Width = mainForm.Width;
					currentSettings.Height = mainForm.Height;
					currentSettings.Maximized = false;
				}
				// Refreshing the cache here means a later save made while maximized or minimized
				// writes these bounds.
				xPos = currentSettings.X;
				yPos = currentSettings.Y;
				m_width = currentSettings.Width;
				m_height = currentSettings.Height;
			}
			else if (WindowMode == GuiMode.Window && mainForm.FormBorderStyle != FormBorderStyle.None)
			{
				// Reached only by a non-console form that is hidden but bordered and in window
				// mode, so its bounds are still recorded. A borderless non-console form matches no
				// branch and leaves geometry unchanged.
				currentSettings.X = mainForm.Location.X;
				currentSettings.Y = mainForm.Location.Y;
				currentSettings.Width = mainForm.Width;
				currentSettings.Height = mainForm.Height;
				currentSettings.Maximized = false;
				xPos = currentSettings.X;
				yPos = currentSettings.Y;
				m_width = currentSettings.Width;
				m_height = currentSettings.Height;
			}

			currentSettings.ImageSize = m_imgSize;
			currentSettings.PopupOnCall = m_popup;
			currentSettings.MakeTopOnCall = m_makeTop;
			currentSettings.CurrentEdge = genPrefs.Edge;
			currentSettings.AutoHide = m_autoHide;
			currentSettings.ConfirmExit = m_confirmExit;
			currentSettings.RingOnCall = m_ringing;
			currentSettings.EMailEnabled = EMailEnabled;

			currentSettings.GreetSettings.Enabled = greetingEnabled;
			// With no greeting selected, an empty path is saved.
			currentSettings.GreetSettings.GreetingFile = (greeting != null) ? greeting.FullName : string.Empty;

			currentSettings.ScreenPopSettings.ContactMgr = m_contactMgr;
			currentSettings.ScreenPopSettings.ContactFolder = m_contactFolder;
			currentSettings.ScreenPopSettings.PopRinging = m_popRinging;
			currentSettings.ScreenPopSettings.PopAnswer = m_popAnswer;
			currentSettings.ScreenPopSettings.PopExternalCalls = m_contactShowExternal;
			currentSettings.ScreenPopSettings.PopAllCalls = m_contactShow;
			currentSettings.ScreenPopSettings.UseCache = m_gmCache;
			currentSettings.ScreenPopSettings.CacheRefreshHours = m_gmRefresh;

			currentSettings.QuickMsgSettings.Enabled = m_enableQMsg;
			currentSettings.QuickMsgSettings.ChimeOnMsg = m_chimeOnMsg;
			currentSettings.QuickMsgSettings.MessageRemove = m_autoMsgRemove;
			currentSettings.QuickMsgSettings.MessageRemoveTime = m_msgRemoveTime;
			currentSettings.QuickMsgSettings.ResponseRemove = m_autoRespRemove;
			currentSettings.QuickMsgSettings.ResponseRemoveTime = m_respRemoveTime;

			currentSettings.BlfSettings.DCAction = m_DCAction;
			currentSettings.BlfSettings.OneTouchTransfer = m_oneTouch;
			currentSettings.BlfSettings.DisplayMode = m_blfDisplay;
			currentSettings.BlfSettings.SortMode = m_blfSort;
			currentSettings.BlfSettings.NameMode = m_blfName;
			// The group list is rebuilt from m_groups in order, so groups removed since the last
			// save are not kept.
			currentSettings.BlfSettings.BlfGroups.Clear();
			for (int groupIndex = 0; groupIndex < m_groups.Count; groupIndex++)
			{
				currentSettings.BlfSettings.BlfGroups.Add(m_groups[groupIndex].UniqueID);
			}
			currentSettings.BlfSettings.BlfView = m_BlfView;
			// Any view other than Small counts as large buttons.
			currentSettings.BlfSettings.LargeButtons = (m_BlfView != global::PresenceClient.ElLabelEx.DisplayFormats.Small);
			currentSettings.BlfSettings.AnimatePresence = m_AnimatePresence;
			currentSettings.BlfSettings.PresenceAnimationStyle = m_PresenceAnimationStyle;

			currentSettings.SpeedList = m_speedList;
			currentSettings.SpeedListSort = m_speedSort;

			currentSettings.DialMru = dialPanel.MRU;
			currentSettings.TransferMru = transferPanel.MRU;
			currentSettings.ConferenceMru = confPanel.MRU;
			currentSettings.ForwardMru = forwardPanel.MRU;
			currentSettings.BargeMru = bargePanel.MRU;
			currentSettings.PickupMru = pickupPanel.MRU;

			// The saved list holds new AcceleratorKey objects carrying key, description, function
			// and enabled flag. Null slots in accelKeys are dropped, so the list can be shorter
			// than the array.
			currentSettings.Accelerators.Clear();
			for (int keyIndex = 0; keyIndex < accelKeys.Length; keyIndex++)
			{
				AcceleratorKey source = accelKeys[keyIndex];
				if (source != null)
				{
					AcceleratorKey copy = new AcceleratorKey(source.Key, source.Description, source.Function);
					copy.Enabled = source.Enabled;
					currentSettings.Accelerators.Add(copy);
				}
			}

			currentSettings.EnableHighlightedDial = m_EnableHighlightedDial;
			currentSettings.EnableAutomaticDial = m_EnableAutomaticDial;
			currentSettings.HighlightedDialHotkey = m_HighlightedDialHotkey;

			// Enforce a minimum window size.
			if (currentSettings.Width < 300)
			{
				// A width of 250 is saved as 300, and a height of 150 as 200. The cache fields
				// were set earlier and keep the smaller values.
				currentSettings.Width = 300;
			}
			if (currentSettings.Height < 200)
			{
				currentSettings.Height = 200;
			}

			// The user and video settings share one try block. File.CreateText for the user file
			// sits outside it, so a failure there reaches the caller, while a failure inside is
			// only logged and skips the video file.
			XmlSerializer serializer = new XmlSerializer(typeof(UserSettings));
			TextWriter writer = File.CreateText(Path.Combine(m_appPath, USER_SETTINGS));
			try
			{
				serializer.Serialize(writer, currentSettings);
				writer.Flush();
				writer.Close();

				// "<None>" appears only in the log text, never in the saved settings.
				string webCam = "<None>";
				if (!string.IsNullOrEmpty(m_vidSettings.CaptureDevice))
				{
					webCam = m_vidSettings.CaptureDevice;
				}
				Log("SaveSettings: Save video settings with WebCam = " + webCam);

				serializer = new XmlSerializer(typeof(VideoSettings));
				writer = File.CreateText(Path.Combine(m_appPath, VIDEO_SETTINGS));
				serializer.Serialize(writer, m_vidSettings);
				writer.Flush();
				writer.Close();
				Log(Path.Combine(m_appPath, USER_SETTINGS) + " saved");
			}
			catch (Exception ex)
			{
				Log("SaveSettings Error: " + ex.Message);
			}

			// Each of the following files is written only when its object exists, and outside the
			// try block. The directory and call-log forms write their own XML through an indented
			// XmlTextWriter.
			if (m_dirForm != null)
			{
				XmlTextWriter dirWriter = new XmlTextWriter(File.CreateText(Path.Combine(m_appPath, DIR_SETTINGS)));
				dirWriter.Formatting = Formatting.Indented;
				m_dirForm.SaveSettings(dirWriter);
				dirWriter.Flush();
				dirWriter.Close();
			}
			if (m_callForm != null)
			{
				XmlTextWriter callWriter = new XmlTextWriter(File.CreateText(Path.Combine(m_appPath, CALL_LOG_SETTINGS)));
				callWriter.Formatting = Formatting.Indented;
				m_callForm.SaveSettings(callWriter);
				callWriter.Flush();
				callWriter.Close();
			}
			if (m_qmData != null)
			{
				serializer = new XmlSerializer(typeof(QDataMsg));
				writer = File.CreateText(Path.Combine(m_appPath, QMSG_SETTINGS));
				serializer.Serialize(writer, m_qmData);
				writer.Flush();
				writer.Close();
			}
			if (m_pmData != null)
			{
				serializer = new XmlSerializer(typeof(PhoneMsgTemplates));
				writer = File.CreateText(Path.Combine(m_appPath, PMSG_SETTINGS));
				serializer.Serialize(writer, m_pmData);
				writer.Flush();
				writer.Close();
			}
		}

		public BlfSortModes BlfSort
		{
			get {return m_blfSort;}
			set {m_blfSort = value;}
		}

		public NameDisplayModes SpeedSort
		{
			get {return m_speedSort;}
			set {m_speedSort = value;}
		}
		#endregion Settings

		#region Call table
		/// <summary>
		/// Returns null for a handle missing from m_callXref instead of throwing.
		/// </summary>
		private CallTableEntry FindEntry(CallDescriptor call)
		{
			return FindEntry(call.Handle);
		}

		private CallTableEntry FindEntry(int handle)
		{
			CallTableEntry entry = null;
			if (m_callXref.ContainsKey(handle))
			{
				entry = m_callXref[handle];
			}
			return entry;
		}
		#endregion Call table

		#region Collaboration
		/// <summary>
		/// These starters open their windows with a null session, and only when the video or
		/// collaboration feature flag is set.
		/// </summary>
		private void InitiateVideo()
		{
			if (m_hasVideo)
			{
				ShowVideoWindow(null, true);
			}
		}

		private void InitiateWhiteboard()
		{
			if (m_hasCollab)
			{
				ShowSharingWindow(null, RtcSessionType.Whiteboard);
			}
		}

		private void InitateSharing()
		{
			if (m_hasCollab)
			{
				ShowSharingWindow(null, RtcSessionType.Application);
			}
		}

		private void InitateChat()
		{
			if (m_hasCollab)
			{
				ShowChatWindow((RtcSession)null, (string)null);
			}
		}
		#endregion Collaboration

		#region Access to private members
		#region Recorder interface
		/// <summary>
		/// m_Audio is used only when it exists, CTI mode is on and UseAda is set. For example, with
		/// m_Audio present but m_ctiMode false, m_Playback plays instead. If neither engine
		/// applies, the previous m_playing is returned unchanged.
		/// </summary>
		public bool PlaybackRecording(string recording)
		{
			if ((m_Audio != null && m_ctiMode == true) && (currentSettings.RecordSettings.UseAda == true))
			{
				m_playing = m_Audio.PlaybackAudio(recording);
			}
			else if (m_Playback != null)
			{
				m_playing = m_Playback.Play(recording);
			}
			return m_playing;
		}

		/// <summary>
		/// Uses the same engine choice as PlaybackRecording so the engine that started playback is
		/// the one stopped. m_playing is cleared either way.
		/// </summary>
		public void PlaybackStop()
		{
			if ((m_Audio != null && m_ctiMode == true) && (currentSettings.RecordSettings.UseAda == true))
			{
				m_Audio.PlaybackStop();
			}
			else if (m_Playback != null)
			{
				m_Playback.Stop();
			}
			m_playing = false;
		}

		public WavePlayer Playback {get {return m_Playback;}}

		public bool PlaybackInProgress
		{
			get {return m_playing;}
			set {m_playing = value;}
		}

		public frmPlayback PlaybackWindow {get {return m_PlayWindow;}}

		/// <summary>
		/// Serves as a void Invoke target for PlaybackShow when it is called off the UI thread, and
		/// logs exceptions instead of passing them on.
		/// </summary>
		public void VoidPlaybackShow(string wave, string title)
		{
			try
			{
				PlaybackShow(wave, title);
			}
			catch (Exception ex)
			{
				Log("CtiClient.PlaybackShow Error: " + ex.Message);
			}
		}

		/// <summary>
		/// Keeps a single playback window. An existing window is stopped and loaded with the new
		/// file, while a new one is created, hooked to PlayWindowClosed and shown owned by
		/// MainForm. The title falls back to the wave path.
		/// </summary>
		public bool PlaybackShow(string wave, string title)
		{
			bool retVal = false;

			bool showing = true;
			try
			{
				if (mainForm != null && mainForm.InvokeRequired == true)
				{
					// Runs synchronously on the form's thread and returns true without seeing the
					// result of the invoked call.
					Form f = mainForm;
					VoidPlaybackShowDelegate d = new VoidPlaybackShowDelegate(VoidPlaybackShow);
					f.Invoke(d, wave, title);
					return true;
				}
				if (m_PlayWindow == null)
				{
					m_PlayWindow = new frmPlayback();
					m_PlayWindow.Client = this;
					m_PlayWindow.FormClosed += new FormClosedEventHandler(PlayWindowClosed);
					if (IsTypeB)
					{
						m_PlayWindow.SetAppearance(true);
					}
					// Marks a newly created window, which still needs Show after Start.
					showing = false;
				}
				else
				{
					m_PlayWindow.Stop();
				}
				m_PlayWindow.WaveFile = wave;
				if (title == null || title.Length == 0)
				{
					m_PlayWindow.Text = wave;
				}
				else
				{
					m_PlayWindow.Text = title;
				}
				m_PlayWindow.Start();
				if (showing == false)
				{
					m_PlayWindow.Show(MainForm);
				}
				retVal = true;
				// OnPlaybackOpened fires only after the window has started.
				if (retVal == true &&  OnPlaybackOpened != null)
				{
					OnPlaybackOpened(wave);
				}
			}
			catch (Exception ex)
			{
				Log("CtiClient.PlaybackShow Error: " + ex.Message);
			}
			return retVal;
		}

		/// <summary>
		/// Clearing m_PlayWindow makes the next PlaybackShow create a new window. Listeners receive
		/// the file path, or an empty string if there was no window.
		/// </summary>
		private void PlayWindowClosed(object sender, FormClosedEventArgs e)
		{
			string wave = string.Empty;
			if (m_PlayWindow != null)
			{
				wave = m_PlayWindow.WaveFile;
			}
			m_PlayWindow = null;
			if (OnPlaybackClosed != null)
			{
				OnPlaybackClosed(wave);
			}
		}

		private void AudioOnRecordSaved(AudioEventData e)
		{
			if (OnRecordingSaved != null)
			{
				OnRecordingSaved(e);
			}
		}

		/// <summary>
		/// Called when playback ends or is cancelled. It clears the flag that PlaybackInProgress
		/// reports.
		/// </summary>
		private void AudioOnPlaybackComplete(bool cancel)
		{
			m_playing = false;
		}

		/// <summary>
		/// Returns null when neither backend exists, and OnRecordingStart fires only for a non-null
		/// session.
		/// </summary>
		internal RecordingSession StartRecording(string recordFile)
		{
			RecordingSession session = null;
			if (m_Audio != null)
			{
				session = m_Audio.RecordStart(recordFile);
			}
			else if(m_Recorder != null)
			{
				session = m_Recorder.Record(recordFile);
			}
			if (session != null && OnRecordingStart != null)
			{
				OnRecordingStart(session);
			}
			return session;
		}

		/// <summary>
		/// The pause event fires even when no backend handled the request, and ResumeRecording does
		/// the same.
		/// </summary>
		internal void PauseRecording(RecordingSession sess)
		{
			if (m_Audio != null)
			{
				m_Audio.RecordPause(sess);
			}
			else if(m_Recorder != null)
			{
				m_Recorder.Pause(sess);
			}
			if (OnRecordingPause != null)
			{
				OnRecordingPause(sess);
			}
		}

		internal void ResumeRecording(RecordingSession sess)
		{
			if (m_Audio != null)
			{
				m_Audio.RecordResume(sess);
			}
			else if(m_Recorder != null)
			{
				m_Recorder.Resume(sess);
			}
			if (OnRecordingResume != null)
			{
				OnRecordingResume(sess);
			}
		}

		/// <summary>
		/// The backend is asked to stop only when recorderPresent is set, but OnRecordingStop fires
		/// regardless.
		/// </summary>
		internal void StopRecording(RecordingSession sess)
		{
			if (recorderPresent == true)
			{
				if (m_Audio != null)
				{
					m_Audio.RecordStop(sess);
				}
				else if(m_Recorder != null)
				{
					m_Recorder.Stop(sess);
				}
			}
			if (OnRecordingStop != null)
			{
				OnRecordingStop(sess);
			}
		}
		#endregion Recorder interface

		#region Greeting interface

		/// <summary>
		/// Plays only when greetings are enabled, the greeting file exists on disk and
		/// playbackPresent is set. On the m_Audio path the start is queued to the thread pool, so
		/// this method returns before audio begins. greetingCall is recorded only when dispatch did
		/// not throw.
		/// </summary>
		internal void PlayGreeting(CallDescriptor call)
		{
			bool haveWavFile = greeting != null;
			if (haveWavFile)
			{
				haveWavFile = File.Exists(greeting.FullName);
			}
			if (greetingEnabled)
			{
				if (haveWavFile && playbackPresent)
				{
					try
					{
						Log("Playing greeting for call " + call);
						if (m_Audio != null)
						{
							ThreadPool.QueueUserWorkItem(new WaitCallback(PlayAudio), greeting.FullName);
						}
						else if (m_Playback != null)
						{
							m_Playback.Play(greeting.FullName);
						}
						greetingCall = call;
					}
					catch (Exception ex)
					{
						Log("Play Greeting exception: " + ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Runs on a pool thread with the greeting path as state. Delays by PLAY_DELAY first and
		/// ignores any exception from the sleep.
		/// </summary>
		internal void PlayAudio(object state)
		{
			try
			{
				Thread.Sleep(PLAY_DELAY);
			}
			catch
			{
			}
			m_Audio.PlayGreetingStart(state.ToString());
		}

		/// <summary>
		/// Clears greetingCall before stopping whichever engine PlayGreeting would have used.
		/// </summary>
		internal void StopGreeting()
		{
			greetingCall = null;
			if (m_Audio != null)
			{
				m_Audio.PlayGreetingStop();
			}
			else if (m_Playback != null)
			{
				m_Playback.Stop();
			}
		}

		#endregion Greeting interface

		#endregion Access to private members

		#region Call timing
		/// <summary>
		/// Always sets Day mode.
		/// </summary>
		internal void CheckNightMode()
		{
			m_nightMode = NightServiceModes.Day;
		}

		/// <summary>
		/// Only for remote call control, adds ServerTimeBias to the call times. For example, a bias
		/// of +30 s turns 10:00:00 into 10:00:30. Each call adds the bias again. DateTime.MinValue
		/// connect and state times are left alone, since a negative bias there would throw.
		/// CreateTime is always shifted. Any exception is swallowed and can leave the call partly
		/// adjusted.
		/// </summary>
		internal void AdjustCallTimes(CallDescriptor call)
		{
			try
			{
				if (m_remoteCC)
				{
					// Shift server times into local time.
					if (!call.ConnectTime.Equals(DateTime.MinValue))
					{
						LogUtil.Log("CtiClient.AdjustCallTimes:  ConnectTime {0} by {1}", call.ConnectTime.ToLongTimeString(), ServerTimeBias.TotalSeconds);
						call.ConnectTime = call.ConnectTime.Add(ServerTimeBias);
					}
					if (!call.LastStateChangeTime.Equals(DateTime.MinValue))
					{
						LogUtil.Log("CtiClient.AdjustCallTimes:  LastChangeTime {0} by {1}", call.LastStateChangeTime.ToLongTimeString(), ServerTimeBias.TotalSeconds);
						call.LastStateChangeTime = call.LastStateChangeTime.Add(ServerTimeBias);
					}
					call.CreateTime = call.CreateTime.Add(ServerTimeBias);
				}
			}
			catch
			{
			}
		}
		#endregion Call timing
	}// End of class
}// End of namespace
