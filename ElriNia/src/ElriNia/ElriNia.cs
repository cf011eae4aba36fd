/*
 * Holds serializable user-preference and settings objects whose defaults come from constructors
 * and field initialisers, plus a WavePlayer that plays wave data on a waveOut device and the
 * WaveFormat struct it uses. Load, or Play with a stream, wraps the data in a WaveStream and picks
 * an output format: PCM data is passed through, and anything else is converted to 8 kHz 16-bit
 * mono by an AcmConverter. Start opens the device with WaveOutProc as its callback, builds a
 * closed ring of buffers and starts a background thread. That thread walks the ring, waiting for
 * each buffer to come back from the device before refilling and queuing it, while WaveOutProc
 * hands device completions back to the buffers. The control methods and the thread share
 * m_Finished, m_Started and m_noJoin, and most control methods serialise on lock(this).
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Net.Security;
using System.Threading;
using System.Management;

using TorvoTix.UdpEvent;
using rpnet = TorvoTix.UdpEvent;

namespace ElriNia
{
	#region UI Preferences

	/// <summary>
	/// Every collection and nested settings object is created in the constructor, so a freshly
	/// built instance never exposes a null list, grid, chat or BLF group.
	/// </summary>
	[Serializable]
	public class UIPreferences
	{
		private bool clickBlindTransfer;
		private bool alertOnRinging;
		private bool profileView;
		private string theme;
		private StringCollection dialMru;
		private StringCollection transferMru;
		private StringCollection conferenceMru;
		private List<TabSetting> tabSettings;
		private DirTypes currentDirView;
		private GridSettings companySettings;
		private GridSettings contactSettings;
		private GridSettings personalSettings;
		private GridSettings callLogSettings;
		private ChatSettings chatSettings;
		private BlfGroup personalBlfs;
		private BlfGroup conferenceBlfs;
		private string[] ringParties;

		public UIPreferences()
		{
			this.ClickBlindTransfer = false;
			this.AlertOnRinging = false;
			this.Theme = string.Empty;

			this.DialMru = new StringCollection();
			this.TransferMru = new StringCollection();
			this.ConferenceMru = new StringCollection();
			this.TabSettings = new List<TabSetting>();
			this.CompanySettings = new GridSettings();
			this.ContactSettings = new GridSettings();
			this.PersonalSettings = new GridSettings();
			this.CallLogSettings = new GridSettings();
			this.CurrentDirView = DirTypes.Company;
			this.ChatSettings = new ChatSettings();

			// The two built-in BLF groups get fixed UniqueID values, which keep them apart from
			// any other BlfGroup instances.
			this.PersonalBlfs = new BlfGroup();
			this.PersonalBlfs.UniqueID = "PERSONAL";
			this.PersonalBlfs.Name = "Personal";

			this.ConferenceBlfs = new BlfGroup();
			this.ConferenceBlfs.UniqueID = "CONF";
			this.ConferenceBlfs.Name = "Conference";

			// ProfileView is the only flag here that defaults to true.
			this.ProfileView = true;
			// RingParties always starts with seven slots, and each slot holds an empty string
			// rather than null.
			this.RingParties = new string[7];
			for (int i = 0; i < this.RingParties.Length; i++)
			{
				this.RingParties[i] = string.Empty;
			}
		}

		/// <summary>
		/// Get/Set the ClickBlindTransfer 
		/// </summary>
		public bool ClickBlindTransfer { get { return this.clickBlindTransfer; } set { this.clickBlindTransfer = value; } }
		/// <summary>
		/// Get/Set the auto play of ring tones
		/// </summary>
		public bool AlertOnRinging { get { return this.alertOnRinging; } set { this.alertOnRinging = value; } }
		/// <summary>
		/// Get/Set the use profiles for blf's
		/// </summary>
		public bool ProfileView { get { return this.profileView; } set { this.profileView = value; } }
		public string Theme { get { return this.theme; } set { this.theme = value; } }
		public StringCollection DialMru { get { return this.dialMru; } set { this.dialMru = value; } }
		public StringCollection TransferMru { get { return this.transferMru; } set { this.transferMru = value; } }
		public StringCollection ConferenceMru { get { return this.conferenceMru; } set { this.conferenceMru = value; } }
		public List<TabSetting> TabSettings { get { return this.tabSettings; } set { this.tabSettings = value; } }
		public DirTypes CurrentDirView { get { return this.currentDirView; } set { this.currentDirView = value; } }
		public GridSettings CompanySettings { get { return this.companySettings; } set { this.companySettings = value; } }
		public GridSettings ContactSettings { get { return this.contactSettings; } set { this.contactSettings = value; } }
		public GridSettings PersonalSettings { get { return this.personalSettings; } set { this.personalSettings = value; } }
		public GridSettings CallLogSettings { get { return this.callLogSettings; } set { this.callLogSettings = value; } }
		public ChatSettings ChatSettings { get { return this.chatSettings; } set { this.chatSettings = value; } }
		public BlfGroup PersonalBlfs { get { return this.personalBlfs; } set { this.personalBlfs = value; } }
		public BlfGroup ConferenceBlfs { get { return this.conferenceBlfs; } set { this.conferenceBlfs = value; } }
		public string[] RingParties
		{
			get { return this.ringParties; }
			set { this.ringParties = value; }
		}

		/// <summary>
		/// Any existing tab entries, customised ones included, are discarded. Three visible tabs
		/// are then added in display order: BLF, Directory and CallLog. Only CallLog has a Label
		/// that differs from its ID.
		/// </summary>
		public void InitTabSettings()
		{
			this.TabSettings.Clear();
			TabSetting tab = new TabSetting();
			tab.ID = "BLF"; tab.Label = "BLF"; tab.Visible = true; this.TabSettings.Add(tab);
			tab = new TabSetting();
			tab.ID = "Directory"; tab.Label = "Directory"; tab.Visible = true; this.TabSettings.Add(tab);
			tab = new TabSetting();
			tab.ID = "CallLog"; tab.Label = "Call Log"; tab.Visible = true; this.TabSettings.Add(tab);
		}
	}

	#endregion

	#region Settings Objects

	/// <summary>
	/// This class collects the neccessary data for representation of a Customer Relationship
	/// Management ( CRM ) system for support of Unified Communications uservices. 
	/// </summary>
	[Serializable]
	public class UcSettings
	{
		/// <summary>
		/// Initializes a new instance of the UcSettings class.
		/// </summary>
		public UcSettings() { this.CrmSettings = new PopSettings(); }
		/// <summary>
		///  Get/Set the Enable Cti services
		/// </summary>
		public bool CtiEnabled = true;

		/// <summary>
		///  Get/Set the Auto start services
		/// </summary>
		public bool AutoStart = true;
		/// <summary>
		///  Get/Set the Contact Folders.
		/// </summary>
		public string ContactFolder = string.Empty;

		/// <summary>
		/// The x-Csta.Server
		/// </summary>
		public string Server;
		/// <summary>
		/// x-Csta.UserName
		/// </summary>
		public string UserName;
		/// <summary>
		/// The x-Csta.Password
		/// </summary>
		public string Password;

		/// <summary>
		/// Get/Set the Use Shared Services for calls
		/// </summary>
		public bool UseSharedServices = true;
		/// <summary>
		/// Logon Profile
		/// </summary>
		public string DefaultProfile;
		/// <summary>
		/// These fields have no initialiser, so the flags start false and the strings start null.
		/// Server, UserName, Password and DefaultProfile are also null until set, unlike
		/// ContactFolder, which starts empty.
		/// </summary>
		public bool IgnoreRemarks;
		public bool ApplyPresenceDefault;
		public bool UseProfile;
		public bool EnableHighlightDial = false;
		public string DialHotkey = null;
		public int XmlPort = 80;
		public string DefaultPresence = null;
		public bool MonitorActivity = false;
		public int ActivityTimeout = 15;
		/// <summary>
		/// Get/Set the CRM settings.
		/// </summary>
		public PopSettings CrmSettings;
	}

	/// <summary>
	/// This class contains the available popup options for ALVIRA CRM popup settings.
	/// </summary>
	[Serializable]
	public class PopSettings
	{
		/// <summary>
		/// Get/Set the popup on ringing flag
		/// </summary>
		public bool PopRinging = false;
		/// <summary>
		/// Get/Set the pop on Answer flag
		/// </summary>
		public bool PopAnswer = false;
		/// <summary>
		/// Get/Set default contact manager
		/// </summary>
		public string ContactMgr = string.Empty;
		/// <summary>
		/// Get/Set pop on all calls flag
		/// </summary>
		public bool PopAllCalls = false;
		/// <summary>
		/// Get/Set pop on external calls only flag
		/// </summary>
		public bool PopExternalCalls = false;
		/// <summary>
		/// Get/Set the contact Folder File Name
		/// </summary>
		public string ContactFolder = string.Empty;
		/// <summary>
		/// Get/Set use the Cache flag
		/// </summary>
		public bool UseCache = false;
		/// <summary>
		/// Get/Set the refresh time of the Cache in hours.
		/// </summary>
		public int CacheRefreshHours = 4;
		/// <summary>
		/// Get/Set the use CCM Api flag
		/// </summary>
		public bool EnableApi = false;
		/// <summary>
		/// Get/Set the use the CCM Enhanced flag
		/// </summary>
		public bool EnableEnhanced = false;
		/// <summary>
		/// Get/Set the TCp port for the Api
		/// </summary>
		public int TcpPort = 20864;
		/// <summary>
		/// Replace or place XML phone number fields with parens.
		/// </summary>
		public bool UseParens = true;
		/// <summary>
		/// Get/Set the web address for webpops.
		/// </summary>
		public string WebAddress = string.Empty;
	}

	#endregion

}


namespace WaveLib
{
	/// <summary>
	/// Playback state lives in this instance. After Stop or the end of playback, Load or Play must
	/// be called again before Start has anything to play.
	/// </summary>
	public class WavePlayer
	{
		/// <summary>
		/// A negative device ID is clamped to 0. The callback delegate is kept in a field so it
		/// stays reachable for as long as the native device may call it.
		/// </summary>
		public WavePlayer( int deviceID )
		{
			m_Stream = null;
			m_codec = null;
			m_devID = deviceID;
			if( m_devID < 0 )
				m_devID = 0;

			m_Started = false;

			m_BufferProc = new WaveNative.WaveDelegate( WaveOutProc );
		}

		public static int DeviceCount
		{
			get
			{
				return WaveNative.waveOutGetNumDevs( );
			}
		}

		/// <summary>
		/// Returns null when waveOutGetDevCaps fails. Otherwise the szPName bytes are decoded with
		/// the default code page and cut at the first NUL; if there is no NUL, the whole buffer is
		/// used. For example, the bytes of "Speakers" followed by zeros give "Speakers".
		/// </summary>
		public static string GetDeviceName( int devID )
		{
			int err;

			WaveOutCaps capabilities = default( WaveOutCaps );
			char [] chars = new char[ 34 ];
			string name = null;

			try
			{
				int capSize = Marshal.SizeOf( capabilities );
				err = WaveNative.waveOutGetDevCaps( devID, ref capabilities, capSize );

				if( err == WaveNative.MMSYSERR_NOERROR )
				{
					chars = curEncoding.GetChars( capabilities.szPName );
					for( int i = 0; i < chars.Length; ++i )
					{
						if( capabilities.szPName[ i ] == '\0' )
						{
							name = new string( chars, 0, i );
							break;
						}
					}
					if( name == null && chars.Length > 0 )
					{
						name = new string( chars, 0, chars.Length );
					}
				}
				else
				{
					Console.WriteLine( "GetDevCaps error: " + err );
				}
			}
			finally
			{
			}


			return name;
		}

		/// <summary>
		/// The finaliser only runs if Dispose was never called, because Dispose suppresses
		/// finalisation.
		/// </summary>
		~WavePlayer( )
		{
			Dispose( );
		}

		public bool Started
		{
			get
			{
				return m_Started;
			}
		}

		public WaveStream AudioStream
		{
			get
			{
				return m_Stream;
			}
		}

		public int DeviceID
		{
			get
			{
				return m_devID;
			}
			set
			{
				m_devID = value;
				if( m_devID < 0 )
					m_devID = 0;
			}
		}

		/// <summary>
		/// Gives the length in whole seconds, rounded up. With 44100 bytes/s, 176400 bytes gives 4
		/// and 176401 bytes gives 5. The result is -1 when no stream is loaded or no byte rate can
		/// be derived.
		/// </summary>
		public int Duration
		{
			get
			{
				int seconds = -1;
				if( m_Stream != null )
				{
					long length = m_Stream.Length;
					int byteRate = m_Stream.Format.nAvgBytesPerSec;

					if( byteRate == 0 )
					{
						if( m_Stream.Format.wBitsPerSample != 0 )
						{
							byteRate = m_Stream.Format.nSamplesPerSec * m_Stream.Format.nChannels * 8 / m_Stream.Format.wBitsPerSample;
						}
					}

					if( byteRate != 0 )
					{
						seconds = ( int )( length / byteRate );
						if( ( length % byteRate ) != 0 )
							seconds += 1;
					}
				}

				return seconds;
			}
		}

		/// <summary>
		/// Any previous stream is stopped first, which also closes the device and disposes the
		/// codec. A missing file returns false without throwing. A PCM file keeps its own format
		/// with 16384-byte buffers. Any other format is converted to 8000 Hz 16-bit mono, with
		/// buffers sized to the converter's output chunk.
		/// </summary>
		public bool Load( string fileName )
		{
			bool success = false;
			lock( this )
			{
				try
				{
					if( m_Stream != null )
					{
						Stop( );
					}

					if( File.Exists( fileName ) )
					{
						m_Stream = new WaveStream( fileName );

						if( m_Stream.Format.wFormatTag == WaveNative.WAVE_FORMAT_PCM )
						{
							m_outFmt = m_Stream.Format;
							bufferSize = 16384;
						}
						else
						{
							// Convert to PCM
							m_outFmt = new WaveFormat( 8000, 16, 1 );
							m_codec = new AcmConverter( m_Stream.Format, m_outFmt );
							bufferSize = m_codec.DestinationSize;
							LogUtil.Log( "WavePlayer.Load: Convert Wave format from {0} to {1}", m_Stream.Format, m_outFmt );
						}

						success = true;

						// Silence is 0x80 for 8-bit PCM because it is unsigned, and 0x00 for
						// 16-bit PCM.
						m_zero = ( m_outFmt.wBitsPerSample == 8 ) ? ( byte )0x80 : ( byte )0x00;

						LogUtil.Log( "WavePlayer.Load({0}) Duration = {1}; Format = {2}", fileName, Duration, m_Stream.Format );
					}
				}
				catch( Exception ex )
				{
					LogUtil.Log( "WavePlayer.Load({0}) Error: {1}", fileName, ex.Message );
				}
			}

			return success;
		}

		/// <summary>
		/// This does nothing unless a stream is loaded and the player is not started. m_Finished is
		/// cleared before the error check, so a failed open leaves the thread flag ready for the
		/// next attempt.
		/// </summary>
		public bool Start( )
		{
			bool success = false;

			lock( this )
			{
				try
				{
					// Start Playing
					if( m_Stream != null && m_Started == false )
					{
						// Open a waveform device for output using function callback. 
						int err = WaveNative.waveOutOpen(
							out m_WaveOut,
							m_devID,
							ref m_outFmt,
							m_BufferProc,
							0,
							WaveNative.CALLBACK_FUNCTION );

						m_Finished = false;

						if( err == WaveNative.MMSYSERR_NOERROR )
						{
							// After SetTimeIndex on converted data, a fresh converter is fed from
							// position 0 with its output discarded. Reads come in SourceSize
							// chunks, so playback resumes at the first chunk boundary at or past
							// the target. For example, with a SourceSize of 1024 and a target of
							// 3000, reading resumes at 3072.
							if( m_Stream.Position != 0 && m_codec != null )
							{
								long target = m_Stream.Position;

								// Recreate the codec
								m_codec = new AcmConverter( m_Stream.Format, m_outFmt );
								m_Stream.Position = 0;
								bufferSize = m_codec.DestinationSize;

								byte [] bytes = new byte[ m_codec.SourceSize ];

								long readBytes = 0;

								while( m_Stream.Position < target )
								{
									int count = m_codec.SourceSize;
									count = m_Stream.Read( bytes, 0, count );
									byte [] buffer = m_codec.Convert( bytes, 0, count );
									readBytes += count;
								}
							}
							// The buffers are created only after waveOutOpen, because each one is
							// bound to the open m_WaveOut handle.
							AllocateBuffers( bufferSize, bufferCount );

							// Marking the thread as background keeps playback from holding the
							// process open. m_noJoin is cleared so that Stop or Reset will wait
							// for this new thread.
							m_Thread = new Thread( new ThreadStart( ThreadProc ) );
							m_Thread.IsBackground = true;
							m_noJoin = false;
							m_Thread.Start( );
							success = true;
						}

						m_Started = success;
					}
				}
				catch( Exception ex )
				{
					LogUtil.Log( "WavePlayer.Start Error: {0}", ex.Message );
				}
			}

			return success;
		}

		/// <summary>
		/// Converts seconds into a byte offset, clamped to the stream length. For example, 16000
		/// bytes/s and 3 s give 48000. When no rate can be derived, the position goes back to 0.
		/// The playback thread's next read, or the next Start, continues from the new position.
		/// </summary>
		public void SetTimeIndex( int secs )
		{
			long target = 0;
			if( m_Stream != null )
			{
				long length = m_Stream.Length;
				int byteRate = m_Stream.Format.nAvgBytesPerSec;

				if( byteRate == 0 )
				{
					if( m_Stream.Format.wBitsPerSample != 0 )
					{
						byteRate = m_Stream.Format.nSamplesPerSec * m_Stream.Format.nChannels * 8 / m_Stream.Format.wBitsPerSample;
					}
				}

				if( byteRate != 0 )
				{
					target = ( long )byteRate * secs;
				}

				if( target > length )
				{
					m_Stream.Position = length;
				}
				else
				{
					m_Stream.Position = target;
				}
			}
		}

		/// <summary>
		/// An exception thrown by Load is swallowed, so any failure simply returns false.
		/// </summary>
		public bool Play( string fileName )
		{
			bool success = false;

			try
			{
				// Open the file or reset position
				success = Load( fileName );
			}
			catch
			{
			}
			if( success )
				success = Start( );

			return success;
		}

		/// <summary>
		/// The output format is chosen the same way as in Load. This method does not stop the
		/// player first, so Start returns false here if the player is already started.
		/// </summary>
		public bool Play( Stream wstream )
		{
			bool success = false;

			try
			{
				// Open the file or reset position
				m_Stream = new WaveStream( wstream );

				if( m_Stream.Format.wFormatTag == WaveNative.WAVE_FORMAT_PCM )
				{
					m_outFmt = m_Stream.Format;
					bufferSize = 16384;
				}
				else
				{
					// Convert to PCM
					m_outFmt = new WaveFormat( 8000, 16, 1 );
					m_codec = new AcmConverter( m_Stream.Format, m_outFmt );
					bufferSize = m_codec.DestinationSize;
				}

				success = true;

				m_zero = ( m_outFmt.wBitsPerSample == 8 ) ? ( byte )0x80 : ( byte )0x00;
			}
			catch
			{
			}
			if( success )
			{
				success = Start( );
			}

			return success;
		}

		/// <summary>
		/// Started becomes false only when the device actually pauses, and Resume relies on that.
		/// </summary>
		public void Pause( )
		{
			lock( this )
			{
				if( m_Started )
				{
					int retval = WaveNative.waveOutPause( m_WaveOut );
					m_Started = retval != WaveNative.MMSYSERR_NOERROR;
				}
			}
		}

		/// <summary>
		/// Resume calls waveOutRestart only while Started is false, and sets Started again only if
		/// the restart succeeds.
		/// </summary>
		public void Resume( )
		{
			lock( this )
			{
				if( m_Started == false )
				{
					int retval = WaveNative.waveOutRestart( m_WaveOut );
					m_Started = retval == WaveNative.MMSYSERR_NOERROR;
				}
			}
		}

		/// <summary>
		/// Ends the playback thread and frees the buffer ring, but unlike Dispose it keeps the
		/// stream, codec and device handle. Joining is skipped when m_noJoin is set, because the
		/// playback thread itself is then the caller and cannot wait on itself. A thread still
		/// running after 100 ms is aborted.
		/// </summary>
		public void Reset( )
		{
			lock( this )
			{
				if( m_Thread != null )
				{
					try
					{
						try
						{
							m_Finished = true;

							// Reset the waveform output device.
							if( m_WaveOut != IntPtr.Zero )
							{
								WaveNative.waveOutReset( m_WaveOut );
							}
							if( m_Thread.IsAlive && m_noJoin == false )
							{
								if( m_Thread.Join( 100 ) == false )
								{
									m_Thread.Abort( );
								}
							}
							// Free the buffers for the output device.
							FreeBuffers( );
						}
						catch( Exception ex )
						{
							LogUtil.Log( "WavePlayer.Reset Error: {0}", ex.Message );
						}
					}
					finally
					{
						m_Thread = null;
					}
				}
			}
			m_Started = false;
		}

		public void Stop( )
		{
			Dispose( );
		}

		/// <summary>
		/// The order matters. The device is reset so queued buffers are returned and the thread's
		/// waits can end, then the thread is joined or aborted, then the buffers are freed. Only
		/// after that is the device closed, since waveOutClose refuses to close while buffers are
		/// still queued. The finally block clears the thread and handle even when a step throws.
		/// </summary>
		public void Dispose( )
		{
			lock( this )
			{
				if( m_Stream != null )
				{
					try
					{
						m_Stream.Close( );
					}
					catch
					{
					}
					m_Stream = null;
				}

				try
				{
					m_Finished = true;

					// Reset the waveform output device.
					if( m_WaveOut != IntPtr.Zero )
						WaveNative.waveOutReset( m_WaveOut );
					if( m_Thread != null )
					{
						if( m_Thread.IsAlive && m_noJoin == false )
						{
							if( m_Thread.Join( 100 ) == false )
							{
								m_Thread.Abort( );
							}
						}
					}

					// Free the buffers for the output device.
					FreeBuffers( );

					// Close the waveform output device.
					if( m_WaveOut != IntPtr.Zero )
						WaveNative.waveOutClose( m_WaveOut );

					if( m_codec != null )
					{
						m_codec.Dispose( );
					}
				}
				finally
				{
					m_Thread = null;
					m_WaveOut = IntPtr.Zero;
				}
			}

			m_Started = false;

			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Runs on the driver's callback thread. Only the done message is handled. The header is
		/// copied from native memory to read dwUser, which identifies the WaveOutBuffer to notify.
		/// Exceptions are logged rather than allowed to reach the native caller.
		/// </summary>
		internal void WaveOutProc(
			IntPtr hdrvr,
			int uMsg,
			int dwUser,
			IntPtr wavhdr,
			int dwParam2 )
		{
			// If a buffer is finished, then free it         

			if( uMsg == WaveNative.MM_WOM_DONE )
			{
				try
				{
					WaveNative.WaveHdr hdr = new WaveNative.WaveHdr( );
					Marshal.PtrToStructure( wavhdr, hdr );
					WaveOutBuffer buffer = WaveOutBuffer.GetBuffer( hdr.dwUser );
					if( buffer != null )
					{
						buffer.OnCompleted( );
					}
					else
					{
						LogUtil.Log( "WavePlayer.WaveOutProc: Unable to find buffer for user: {0}", hdr.dwUser );
					}
				}
				catch( Exception ex )
				{
					LogUtil.Log( "WavePlayer.WaveOutProc Error: {0}", ex.Message );
				}
			}
		}

		/// <summary>
		/// Each pass waits until the next ring buffer is free. It then fills that buffer and queues
		/// it, until a short read marks the final buffer. After that, passes only wait. With
		/// buffers A, B and C and the end reached while filling C, the loop waits on A, then B,
		/// then C again, and finishes only once C has played.
		/// </summary>
		private void ThreadProc( )
		{
			bool wasRead = false;
			WaveOutBuffer finalBuffer = null;
			int readCount = 0;
			while( m_Finished == false )
			{
				try
				{
					Advance( );

					// If we're just play the last chunk, see if we are there

					if( wasRead )
					{
						if( m_CurrentBuffer.Equals( finalBuffer ) )
						{
							m_Finished = true;
							m_noJoin = true;

							LogUtil.Log( "WavePlayer.ThreadProc: Play complete" );
						}
					}

					// Fill buffers with wave data from the stream.

					if( m_Finished == false )
					{
						if( wasRead == false )
						{
							// Return true if we reached the end of the data
							wasRead = FillBuffer( m_CurrentBuffer );
							readCount += 1;
							if( wasRead )
							{
								finalBuffer = m_CurrentBuffer;
								LogUtil.Log( "WavePlayer.ThreadProc: Read Complete with count {0}", readCount );
							}

							m_CurrentBuffer.Play( );
						}
					}
				}
				catch( Exception ex )
				{
					m_Finished = true;
					m_noJoin = true;
					wasRead = true;
					LogUtil.Log( "WavePlayer.ThreadProc Error: {0}", ex.Message );
				}
			}

			// When the thread ended playback itself, through end of data or an error, it disposes
			// the player. When a control method ended it, the thread waits on the ring instead.
			// PlayComplete is raised only once the last chunk was read or an error occurred.
			if( m_noJoin )
			{
				LogUtil.Log( "WavePlayer.ThreadProc: Dispose" );
				// Called from complete so stop
				Dispose( );
			}
			else
			{
				LogUtil.Log( "WavePlayer.ThreadProc: WaitForAllBuffers" );
				WaitForAllBuffers( );
			}
			m_Started = false;
			if( m_PlayComplete != null && wasRead == true )
			{
				m_PlayComplete( );
			}
		}

		/// <summary>
		/// Returns true once the data is exhausted or a read fails. PCM data is read straight into
		/// the buffer. Other data is read one SourceSize chunk at a time, converted, and copied in.
		/// In that case, bufferSize is replaced by the chunk size so the short-read test compares
		/// against the source read. A stream that ends exactly on a chunk boundary is detected on
		/// the next pass, when the read returns 0.
		/// </summary>
		private bool FillBuffer( WaveOutBuffer buffer )
		{
			bool ended = false;

			if( m_Stream != null )
			{
				try
				{
					WaveNative.WaveHdr hdr = buffer.Header;
					int bufferSize = buffer.Size;
					byte [] bytes = buffer.DataBuffer;
					int count = 0;

					if( m_Stream.Format.wFormatTag == WaveNative.WAVE_FORMAT_PCM )
					{
						count = m_Stream.Read( bytes, 0, bufferSize );
						hdr.dwBufferLength = count;
					}
					else
					{
						byte [] input = new byte[ m_codec.SourceSize ];
						int sourceSize = input.Length;

						count = m_Stream.Read( input, 0, sourceSize );
						bufferSize = sourceSize;
						input = m_codec.Convert( input, 0, count );
						Array.Copy( input, 0, bytes, 0, input.Length );

						hdr.dwBufferLength = input.Length;
					}

					// A short read (of the PCM data, or of the converter's source chunk) marks
					// the end of the data. The unused tail is cleared so
					// samples from the ring's previous pass are not replayed.
					if( count < bufferSize )
					{
						ended = true;
						Array.Clear( bytes, hdr.dwBufferLength, buffer.Size - hdr.dwBufferLength );
					}
					else
					{
						LogUtil.Log( "WavePlayer.FillBuffer: Read {0} bytes", count );
					}

			}
			catch( Exception ex )
				{
					LogUtil.Log( "WavePlayer.FillBuffer Error: {0}", ex.Message );
					ended = true;
				}
			}

			return ended;
		}

		/// <summary>
		/// Builds a singly linked ring of bufferCount buffers. The finally block closes the ring
		/// even if a constructor throws, so FreeBuffers' walk back to the head always ends. A count
		/// of 0 leaves m_Buffers null.
		/// </summary>
		private void AllocateBuffers( int bufferSize, int bufferCount )
		{
			FreeBuffers( );

			if( bufferCount > 0 )
			{
				// Allocate and attach
				m_Buffers = new WaveOutBuffer( m_WaveOut, bufferSize );
				WaveOutBuffer current = m_Buffers;

				try
				{
					for( int i = 1; i < bufferCount; ++i )
					{
						WaveOutBuffer buffer = new WaveOutBuffer( m_WaveOut, bufferSize );
						current.NextBuffer = buffer;
						current = buffer;
					}
				}
				finally
				{
					// Create a loop
					current.NextBuffer = m_Buffers;
				}
			}
		}

		/// <summary>
		/// m_Buffers is detached before disposal begins. Clearing m_CurrentBuffer makes the next
		/// Advance start from the head of a new ring.
		/// </summary>
		private void FreeBuffers( )
		{
			m_CurrentBuffer = null;

			if( m_Buffers != null )
			{
				WaveOutBuffer first = m_Buffers;
				m_Buffers = null;

				WaveOutBuffer current = first;
				do
				{
					WaveOutBuffer next = current.NextBuffer;
					current.Dispose( );
					current = next;
				} while( current != first );
			}
		}

		/// <summary>
		/// Moves to the head on the first call, then to the next buffer around the ring. It blocks
		/// until that buffer is free to reuse.
		/// </summary>
		private void Advance( )
		{
			m_CurrentBuffer = ( m_CurrentBuffer == null ) ? m_Buffers : m_CurrentBuffer.NextBuffer;
			m_CurrentBuffer.WaitFor( );
		}

		/// <summary>
		/// Walks the ring from the head, waiting on buffers in turn. Failures, such as a ring that
		/// was already freed, are logged instead of being thrown out of the playback thread.
		/// </summary>
		private void WaitForAllBuffers( )
		{
			try
			{
				WaveOutBuffer buffer = m_Buffers;
				while( buffer.NextBuffer != m_Buffers )
				{
					buffer.WaitFor( );
					buffer = buffer.NextBuffer;
				}
			}
			catch( Exception ex )
			{
				LogUtil.Log( "WavePlayer.WaitForAllBuffers Error: {0}", ex.Message );
			}
		}

		private WaveStream m_Stream;

		private AcmConverter m_codec;

		// Device
		private IntPtr m_WaveOut;

		/// <summary>
		/// The ring size is fixed at three. bufferSize is overwritten by Load, Play and Start to
		/// match the chosen output format.
		/// </summary>
		private int bufferCount = 3;
		private int bufferSize = 16384;

		private WaveOutBuffer m_Buffers;
		private WaveOutBuffer m_CurrentBuffer;

		// Playback thread
		private Thread m_Thread;
		/// <summary>
		/// Set by Stop, Reset and Dispose to end the playback loop, and by the thread itself once
		/// the final buffer has played or an error occurs.
		/// </summary>
		private bool m_Finished;
		// Note: this is either 0x00 or 0x80 depending on the wave format
		private byte m_zero;

		/// <summary>
		/// Subscribers are added and removed with a compare-and-swap retry loop. If another thread
		/// changes the delegate between the read and the swap, the loop recomputes, so no
		/// subscription is lost without taking a lock.
		/// </summary>
		public event PlayCompleteEvent PlayComplete
		{
			add
			{
				PlayCompleteEvent old;
				PlayCompleteEvent comb;
				do
				{
					old = this.m_PlayComplete;
					comb = ( PlayCompleteEvent )Delegate.Combine( old, value );
				}
				while( old != Interlocked.CompareExchange<PlayCompleteEvent>(
					ref this.m_PlayComplete, comb, old ) );
			}
			remove
			{
				PlayCompleteEvent old;
				PlayCompleteEvent curr;
				do
				{
					old = this.m_PlayComplete;
					curr = ( PlayCompleteEvent )Delegate.Remove( old, value );
				}
				while( old != Interlocked.CompareExchange<PlayCompleteEvent>(
					ref this.m_PlayComplete, curr, old ) );
			}
		}
		/// <summary>
		/// True while the device is open and playing. It is false after Pause, Stop, Reset or the
		/// end of playback.
		/// </summary>
		private bool m_Started;

		/// <summary>
		/// Set when the playback thread ends playback itself, so that Dispose and Reset do not join
		/// the thread they are running on.
		/// </summary>
		private bool m_noJoin;

		private int m_devID;
		private WaveFormat m_outFmt;

		private WaveNative.WaveDelegate m_BufferProc;
		private PlayCompleteEvent m_PlayComplete;

		/// <summary>
		/// GetEncoding(0) returns the system's default code page, which is used to decode device
		/// names.
		/// </summary>
		private static Encoding curEncoding = Encoding.GetEncoding(0);
	}

	/// <summary>
	/// The fields follow the Win32 WAVEFORMATEX order and are followed by a 32-byte extension block
	/// marshalled inline.
	/// </summary>
	public struct WaveFormat
	{
		public short wFormatTag;
		public short nChannels;
		public int nSamplesPerSec;
		public int nAvgBytesPerSec;
		public short nBlockAlign;
		public short wBitsPerSample;
		public short cbSize;
		[ MarshalAs( UnmanagedType.ByValArray, SizeConst = 32 ) ]
		public byte [] extension;

		/// <summary>
		/// Block alignment is channels times whole bytes per sample, with a minimum of 1. For
		/// example, 8000 Hz, 16 bits and 1 channel give a block of 2 and 16000 bytes/s, and 44100
		/// Hz, 16 bits and 2 channels give 4 and 176400 bytes/s. Bits below 8 give a block of 1.
		/// </summary>
		public void Init( int rate, int bits, int channels )
		{
			wFormatTag = 1; // Pulse Code Modulation
			nChannels = ( short )channels;
			nSamplesPerSec = rate;
			wBitsPerSample = ( short )bits;
			cbSize = 0; // Pulse Code Modulation has no extra format information
			nBlockAlign = ( short )( channels * ( bits / 8 ) );
			if( nBlockAlign == 0 )
			{
				nBlockAlign = 1;
			}
			nAvgBytesPerSec = nSamplesPerSec * nBlockAlign;
			extension = new byte[ 32 ];
			extension.Initialize( );
		}

		/// <summary>
		/// Computes the same values as Init. Load uses it to build the 8000 Hz, 16-bit, mono
		/// conversion target.
		/// </summary>
		public WaveFormat( int rate, int bits, int channels )
		{
			wFormatTag = 1; // Pulse Code Modulation
			nChannels = ( short )channels;
			nSamplesPerSec = rate;
			wBitsPerSample = ( short )bits;
			cbSize = 0; // Pulse Code Modulation has no extra format information
			extension = new byte[ 32 ];
			extension.Initialize( );
			nBlockAlign = ( short )( channels * ( bits / 8 ) );
			if( nBlockAlign == 0 )
			{
				nBlockAlign = 1;
			}
			nAvgBytesPerSec = nSamplesPerSec * nBlockAlign;
		}

		/// <summary>
		/// The raw tag is cast as is, so a tag with no matching enum member still comes back as its
		/// number.
		/// </summary>
		public WaveFormats Format
		{
			get
			{
				return ( WaveFormats )wFormatTag;
			}
		}

		public short Channels
		{
			get
			{
				return nChannels;
			}
		}

		public short BitsPerSample
		{
			get
			{
				return wBitsPerSample;
			}
		}

		public int Frequency
		{
			get
			{
				return nSamplesPerSec;
			}
		}

		/// <summary>
		/// Produces the text used in Load's log lines, for example "{tag}: 8000Hz, 16 bits, 1
		/// channels".
		/// </summary>
		public override string ToString( )
		{
			return string.Format( "{0}: {1}Hz, {2} bits, {3} channels", Format, Frequency, BitsPerSample, Channels );
		}
	}
}
