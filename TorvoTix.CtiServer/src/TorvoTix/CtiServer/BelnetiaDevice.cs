/*
 * Adapts a Belnetia voicemail server to the ElriNia.IVoiceMail interface. VmOpen creates a
 * VmClient and opens a mailbox session; outside server mode it also wires the server callbacks,
 * loads greeting names and creates a FileClient for audio. Message lists are fetched on background
 * threads under lockObject by walking the server's first/next message calls into _messages. LogMsg
 * runs for each listed message and adds a PlaybackInfo entry to MessageFileInfos, which
 * VmPlayMessage later uses to download the audio, convert it, save it as a temporary wave file and
 * hand it to the IVmPlayer client. A 500 ms timer polls the player until playback stops, then
 * raises OnVmPlayFinished and marks the message opened on the server. Results reach callers mainly
 * through the custom events, and Disconnect tears everything down, deleting downloaded temp files
 * and clearing the signed-in flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BELNETIA.Network.Repartee.FileClient;
using BELNETIA.Network.Repartee.Vox;
using BELNETIA.Network.Repartee.VMInterface;
using static BELNETIA.Network.Repartee.VMInterface.Defs.Enums;
using BELNETIA.Network.Repartee.VMInterface.RMI;
using BELNETIA.Network.Common;

namespace TorvoTix.CtiServer
{
  /// <summary>
  /// MarshalByRefObject lets remoting callers hold a reference to one live device rather than a
  /// copy. The listing calls return true as soon as a background thread starts, and their data
  /// arrives later through the events below, so callers must subscribe before calling.
  /// </summary>
  public class BelnetiaDevice : MarshalByRefObject, ElriNia.IVoiceMail
  {
    #region Event Handlers

    /// <summary>
    /// Each event here keeps its delegate in a private field and changes it without a lock. The
    /// accessor reads the current invocation list, builds a new list, and swaps it in with
    /// Interlocked.CompareExchange only if the field still holds what was read. If another thread
    /// changed the field in the meantime, the loop retries with the newer value. This event is
    /// raised by tmrPlayback_Elapsed once the player reports that playback has stopped.
    /// </summary>
    public event ElriNia.VmVoidEvent OnVmPlayFinished
    {
		  add
      {
        ElriNia.VmVoidEvent vmVoidEvent = OnVmPlayFinishedEvent;
        ElriNia.VmVoidEvent comparand;
        do
        {
          comparand = vmVoidEvent;
          // Delegate.Combine with a null comparand returns value itself, so the first subscriber
          // needs no special case.
          ElriNia.VmVoidEvent value2 = (ElriNia.VmVoidEvent) System.Delegate.Combine(comparand, value);
          vmVoidEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmVoidEvent>(ref OnVmPlayFinishedEvent, value2, comparand);
        }
        while (vmVoidEvent != comparand);
      }

	  remove
      {
        ElriNia.VmVoidEvent vmVoidEvent = OnVmPlayFinishedEvent;
        ElriNia.VmVoidEvent comparand;
        do
        {
          comparand = vmVoidEvent;
          // Delegate.Remove drops the last matching occurrence. Removing a handler that was never
          // added leaves the list unchanged, and removing the only handler leaves null.
          ElriNia.VmVoidEvent value2 = (ElriNia.VmVoidEvent) System.Delegate.Remove(comparand, value);
          vmVoidEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmVoidEvent>(ref OnVmPlayFinishedEvent, value2, comparand);
        }
        while (vmVoidEvent != comparand);
      }
    }


    /// <summary>
    /// Uses the same compare-and-swap accessor pattern as OnVmPlayFinished, applied to its own
    /// backing field.
    /// </summary>
    public event ElriNia.VmRecordingEvent OnVmRecordingFinished
    {
		  add
      {
        ElriNia.VmRecordingEvent vmRecordingEvent = OnVmRecordingFinishedEvent;
        ElriNia.VmRecordingEvent comparand;
        do
        {
          comparand = vmRecordingEvent;
          ElriNia.VmRecordingEvent value2 = (ElriNia.VmRecordingEvent) System.Delegate.Combine(comparand, value);
          vmRecordingEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmRecordingEvent>(ref OnVmRecordingFinishedEvent, value2, comparand);
        }
        while (vmRecordingEvent != comparand);
      }

	  remove
      {
        ElriNia.VmRecordingEvent vmRecordingEvent = OnVmRecordingFinishedEvent;
        ElriNia.VmRecordingEvent comparand;
        do
        {
          comparand = vmRecordingEvent;
          ElriNia.VmRecordingEvent value2 = (ElriNia.VmRecordingEvent) System.Delegate.Remove(comparand, value);
          vmRecordingEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmRecordingEvent>(ref OnVmRecordingFinishedEvent, value2, comparand);
        }
        while (vmRecordingEvent != comparand);
      }
    }


    /// <summary>
    /// Raised by ReturnMessageInfos on its background thread while lockObject is held, so handlers
    /// run off the caller's thread and block other listing work until they return.
    /// </summary>
    public event ElriNia.VmMessageEvent OnVmMessageInfo
    {
		  add
      {
        ElriNia.VmMessageEvent vmMessageEvent = OnVmMessageInfoEvent;
        ElriNia.VmMessageEvent comparand;
        do
        {
          comparand = vmMessageEvent;
          ElriNia.VmMessageEvent value2 = (ElriNia.VmMessageEvent) System.Delegate.Combine(comparand, value);
          vmMessageEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmMessageEvent>(ref OnVmMessageInfoEvent, value2, comparand);
        }
        while (vmMessageEvent != comparand);
      }

	  remove
      {
        ElriNia.VmMessageEvent vmMessageEvent = OnVmMessageInfoEvent;
        ElriNia.VmMessageEvent comparand;
        do
        {
          comparand = vmMessageEvent;
          ElriNia.VmMessageEvent value2 = (ElriNia.VmMessageEvent) System.Delegate.Remove(comparand, value);
          vmMessageEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmMessageEvent>(ref OnVmMessageInfoEvent, value2, comparand);
        }
        while (vmMessageEvent != comparand);
      }
    }

    
    public event ElriNia.VmBoxInfoEvent OnVmBoxInfo
    {
		  add
      {
        ElriNia.VmBoxInfoEvent vmBoxInfoEvent = OnVmBoxInfoEvent;
        ElriNia.VmBoxInfoEvent comparand;
        do
        {
          comparand = vmBoxInfoEvent;
          ElriNia.VmBoxInfoEvent value2 = (ElriNia.VmBoxInfoEvent) System.Delegate.Combine(comparand, value);
          vmBoxInfoEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmBoxInfoEvent>(ref OnVmBoxInfoEvent, value2, comparand);
        }
        while (vmBoxInfoEvent != comparand);
      }

	  remove
      {
        ElriNia.VmBoxInfoEvent vmBoxInfoEvent = OnVmBoxInfoEvent;
        ElriNia.VmBoxInfoEvent comparand;
        do
        {
          comparand = vmBoxInfoEvent;
          ElriNia.VmBoxInfoEvent value2 = (ElriNia.VmBoxInfoEvent) System.Delegate.Remove(comparand, value);
          vmBoxInfoEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmBoxInfoEvent>(ref OnVmBoxInfoEvent, value2, comparand);
        }
        while (vmBoxInfoEvent != comparand);
      }
    }

    
    public event ElriNia.VmBoxCountEvent OnVmBoxCount
    {
		  add
      {
        ElriNia.VmBoxCountEvent vmBoxCountEvent = OnVmBoxCountEvent;
        ElriNia.VmBoxCountEvent comparand;
        do
        {
          comparand = vmBoxCountEvent;
          ElriNia.VmBoxCountEvent value2 = (ElriNia.VmBoxCountEvent) System.Delegate.Combine(comparand, value);
          vmBoxCountEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmBoxCountEvent>(ref OnVmBoxCountEvent, value2, comparand);
        }
        while (vmBoxCountEvent != comparand);
      }

      remove
      {
        ElriNia.VmBoxCountEvent vmBoxCountEvent = OnVmBoxCountEvent;
        ElriNia.VmBoxCountEvent comparand;
        do
        {
          comparand = vmBoxCountEvent;
          ElriNia.VmBoxCountEvent value2 = (ElriNia.VmBoxCountEvent) System.Delegate.Remove(comparand, value);
          vmBoxCountEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmBoxCountEvent>(ref OnVmBoxCountEvent, value2, comparand);
        }
        while (vmBoxCountEvent != comparand);
      }
    }

    
    /// <summary>
    /// Raised by GetAllMessages with the tallied flag counts. ReloadMessages raises it with a newly
    /// constructed argument object when the server reports no messages.
    /// </summary>
    public event ElriNia.VmMessageCountEvent OnVmMessageCount
    {
      add
      {
        ElriNia.VmMessageCountEvent vmMessageCountEvent = OnVmMessageCountEvent;
        ElriNia.VmMessageCountEvent comparand;
        do
        {
          comparand = vmMessageCountEvent;
          ElriNia.VmMessageCountEvent value2 = (ElriNia.VmMessageCountEvent) System.Delegate.Combine(comparand, value);
          vmMessageCountEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmMessageCountEvent>(ref OnVmMessageCountEvent, value2, comparand);
        }
        while (vmMessageCountEvent != comparand);
      }

      remove
      {
        ElriNia.VmMessageCountEvent vmMessageCountEvent = OnVmMessageCountEvent;
        ElriNia.VmMessageCountEvent comparand;
        do
        {
          comparand = vmMessageCountEvent;
          ElriNia.VmMessageCountEvent value2 = (ElriNia.VmMessageCountEvent) System.Delegate.Remove(comparand, value);
          vmMessageCountEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmMessageCountEvent>(ref OnVmMessageCountEvent, value2, comparand);
        }
        while (vmMessageCountEvent != comparand);
      }
    }

    
    public event ElriNia.VmResultEvent OnVmResult
    {
      add
      {
        ElriNia.VmResultEvent vmResultEvent = OnVmResultEvent;
        ElriNia.VmResultEvent comparand;
        do
        {
          comparand = vmResultEvent;
          ElriNia.VmResultEvent value2 = (ElriNia.VmResultEvent) System.Delegate.Combine(comparand, value);
          vmResultEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmResultEvent>(ref OnVmResultEvent, value2, comparand);
        }
        while (vmResultEvent != comparand);
      }

      remove
      {
        ElriNia.VmResultEvent vmResultEvent = OnVmResultEvent;
        ElriNia.VmResultEvent comparand;
        do
        {
          comparand = vmResultEvent;
          ElriNia.VmResultEvent value2 = (ElriNia.VmResultEvent) System.Delegate.Remove(comparand, value);
          vmResultEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmResultEvent>(ref OnVmResultEvent, value2, comparand);
        }
        while (vmResultEvent != comparand);
      }
    }

    
    /// <summary>
    /// Raised by _voicemail_OnConnectionEnded after Disconnect has already torn the session down,
    /// so handlers see VmIsSignedIn as false. _voicemail_OnMailObjectChange raises it too.
    /// </summary>
    public event ElriNia.VmVoidEvent OnVmConnectionEnded
    {
      add
      {
        ElriNia.VmVoidEvent vmVoidEvent = OnVmConnectionEndedEvent;
        ElriNia.VmVoidEvent comparand;
        do
        {
          comparand = vmVoidEvent;
          ElriNia.VmVoidEvent value2 = (ElriNia.VmVoidEvent) System.Delegate.Combine(comparand, value);
          vmVoidEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmVoidEvent>(ref OnVmConnectionEndedEvent, value2, comparand);
        }
        while (vmVoidEvent != comparand);
      }

      remove
      {
        ElriNia.VmVoidEvent vmVoidEvent = OnVmConnectionEndedEvent;
        ElriNia.VmVoidEvent comparand;
        do
        {
          comparand = vmVoidEvent;
          ElriNia.VmVoidEvent value2 = (ElriNia.VmVoidEvent) System.Delegate.Remove(comparand, value);
          vmVoidEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmVoidEvent>(ref OnVmConnectionEndedEvent, value2, comparand);
        }
        while (vmVoidEvent != comparand);
      }
    }

    
    public event ElriNia.VmStringEvent OnVmMessageBegin
    {
      add
      {
        ElriNia.VmStringEvent vmStringEvent = OnVmMessageBeginEvent;
        ElriNia.VmStringEvent comparand;
        do
        {
          comparand = vmStringEvent;
          ElriNia.VmStringEvent value2 = (ElriNia.VmStringEvent) System.Delegate.Combine(comparand, value);
          vmStringEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmStringEvent>(ref OnVmMessageBeginEvent, value2, comparand);
        }
        while (vmStringEvent != comparand);
      }

      remove
      {
        ElriNia.VmStringEvent vmStringEvent = OnVmMessageBeginEvent;
        ElriNia.VmStringEvent comparand;
        do
        {
          comparand = vmStringEvent;
          ElriNia.VmStringEvent value2 = (ElriNia.VmStringEvent) System.Delegate.Remove(comparand, value);
          vmStringEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmStringEvent>(ref OnVmMessageBeginEvent, value2, comparand);
        }
        while (vmStringEvent != comparand);
      }
    }

    
    /// <summary>
    /// Raised when a tracked call is treated as finished. _voiceMail_OnNewCall raises it when a new
    /// call replaces an old one, and _voiceMail_OnStateChange raises it for several states.
    /// </summary>
    public event ElriNia.VmVoidEvent OnVmMessageEnd
    {
      add
      {
        ElriNia.VmVoidEvent vmVoidEvent = OnVmMessageEndEvent;
        ElriNia.VmVoidEvent comparand;
        do
        {
          comparand = vmVoidEvent;
          ElriNia.VmVoidEvent value2 = (ElriNia.VmVoidEvent) System.Delegate.Combine(comparand, value);
          vmVoidEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmVoidEvent>(ref OnVmMessageEndEvent, value2, comparand);
        }
        while (vmVoidEvent != comparand);
      }

      remove
      {
        ElriNia.VmVoidEvent vmVoidEvent = OnVmMessageEndEvent;
        ElriNia.VmVoidEvent comparand;
        do
        {
          comparand = vmVoidEvent;
          ElriNia.VmVoidEvent value2 = (ElriNia.VmVoidEvent) System.Delegate.Remove(comparand, value);
          vmVoidEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmVoidEvent>(ref OnVmMessageEndEvent, value2, comparand);
        }
        while (vmVoidEvent != comparand);
      }
    }

    
    /// <summary>
    /// Carries a localized progress text before slow work: deleting, downloading or archiving.
    /// VmDeleteMessage, VmPlayMessage and VmSetMessageRead each follow it with OnVmDoneWaiting.
    /// </summary>
    public event ElriNia.VmStringEvent OnVmWaiting
    {
      add
      {
        ElriNia.VmStringEvent vmStringEvent = OnVmWaitingEvent;
        ElriNia.VmStringEvent comparand;
        do
        {
          comparand = vmStringEvent;
          ElriNia.VmStringEvent value2 = (ElriNia.VmStringEvent) System.Delegate.Combine(comparand, value);
          vmStringEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmStringEvent>(ref OnVmWaitingEvent, value2, comparand);
        }
        while (vmStringEvent != comparand);
      }

      remove
      {
        ElriNia.VmStringEvent vmStringEvent = OnVmWaitingEvent;
        ElriNia.VmStringEvent comparand;
        do
        {
          comparand = vmStringEvent;
          ElriNia.VmStringEvent value2 = (ElriNia.VmStringEvent) System.Delegate.Remove(comparand, value);
          vmStringEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmStringEvent>(ref OnVmWaitingEvent, value2, comparand);
        }
        while (vmStringEvent != comparand);
      }
    }
    
    /// <summary>
    /// Carries an empty string on success and localized or exception text on failure. VmOpen also
    /// raises it on its own, with no OnVmWaiting before it, to report a failed sign-in.
    /// </summary>
    public event ElriNia.VmStringEvent OnVmDoneWaiting
    {
      add
      {
        ElriNia.VmStringEvent vmStringEvent = OnVmDoneWaitingEvent;
        ElriNia.VmStringEvent comparand;
        do
        {
          comparand = vmStringEvent;
          ElriNia.VmStringEvent value2 = (ElriNia.VmStringEvent) System.Delegate.Combine(comparand, value);
          vmStringEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmStringEvent>(ref OnVmDoneWaitingEvent, value2, comparand);
        }
        while (vmStringEvent != comparand);
      }

      remove
      {
        ElriNia.VmStringEvent vmStringEvent = OnVmDoneWaitingEvent;
        ElriNia.VmStringEvent comparand;
        do
        {
          comparand = vmStringEvent;
          ElriNia.VmStringEvent value2 = (ElriNia.VmStringEvent) System.Delegate.Remove(comparand, value);
          vmStringEvent = System.Threading.Interlocked.CompareExchange<ElriNia.VmStringEvent>(ref OnVmDoneWaitingEvent, value2, comparand);
        }
        while (vmStringEvent != comparand);
      }
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Greeting index as returned by GetUserGreeting at client-mode sign-in. VmGetActiveGreeting
    /// returns it, and VmSetActiveGreeting does not update it.
    /// </summary>
    private int _activeGreeting;
    /// <summary>
    /// Call reported by the server's new-call callback. A non-null value means a call is being
    /// tracked, and the handlers that end the call set it back to null.
    /// </summary>
    private BELNETIA.Network.Repartee.VMInterface.Call currentCall;
    private BELNETIA.Network.Repartee.VMInterface.CallerInfo currentCallerInfo;
    /// <summary>
    /// Result of the most recent GetFirstMessage. GetAllMessages adds it to _messages right after
    /// that call.
    /// </summary>
    private BELNETIA.Network.Repartee.VMInterface.RMI.Message currentRmiMsg;
    /// <summary>
    /// Created at sign-in only outside server mode. VmPlayMessage requires it, so playback returns
    /// false in server mode.
    /// </summary>
    private BELNETIA.Network.Repartee.FileClient.FileClient _fileClient;
    /// <summary>
    /// Filled lazily by GetGreetings. Index 0 is the no-change entry, which lines up with
    /// VmSetActiveGreeting sending nothing for greeting 0.
    /// </summary>
    private List<string> _greetingNames = new List<string>();
    /// <summary>
    /// Serializes ReloadMessages, the GetAllMessages thread started by VmGetMessageCounts, and
    /// ReturnMessageInfos. All three read or rebuild _messages and msgCount.
    /// </summary>
    private object lockObject = new object();
    /// <summary>
    /// Player that shows the downloaded audio. When it is null, VmPlayMessage returns false before
    /// the timer is started, so tmrPlayback_Elapsed never runs with a null client.
    /// </summary>
    private ElriNia.IVmPlayer m_client;
    /// <summary>
    /// Replaced by the client's settings in the client constructor. VmOpen reads BelnetiaAddress
    /// and BelnetiaPort from it whenever it creates a VmClient or FileClient.
    /// </summary>
    internal ElriNia.BelnetiaVmSettings m_settings = new ElriNia.BelnetiaVmSettings();
    internal bool m_vmAvail = true;
    internal bool m_vmPlaying;

    /// <summary>
    /// Server message objects from the last listing, in the order the server returned them.
    /// FindMsgByID looks messages up here by record number.
    /// </summary>
    internal List<BELNETIA.Network.Repartee.VMInterface.RMI.Message> _messages = new List<BELNETIA.Network.Repartee.VMInterface.RMI.Message>();
    /// <summary>
    /// Maps a record number, boxed as int, to its PlaybackInfo; Synchronized wraps it for use from
    /// callback and worker threads. Keys must be boxed as int, because a boxed short or uint with
    /// the same number is not equal to a boxed int and would not match.
    /// </summary>
    private Hashtable MessageFileInfos = Hashtable.Synchronized(new Hashtable());
    /// <summary>
    /// Count snapshot set by ReloadMessages or VmGetMessageCounts before GetAllMessages reads it.
    /// It is stored as a short cast from the server's ushort count.
    /// </summary>
    private short msgCount;
    /// <summary>
    /// Set to the system temp path at client-mode sign-in. Downloaded wave files are written here,
    /// and Disconnect deletes them from here.
    /// </summary>
    private string tempDir = string.Empty;
    private string tempFileName = string.Empty;
    /// <summary>
    /// Ticks every 500 ms while a message plays. VmPlayMessage starts it and tmrPlayback_Elapsed
    /// stops it.
    /// </summary>
    internal System.Timers.Timer tmrPlayback = new System.Timers.Timer(500.0);
    // handlers
    private ElriNia.VmVoidEvent OnVmPlayFinishedEvent;
    private ElriNia.VmRecordingEvent OnVmRecordingFinishedEvent;
    private ElriNia.VmMessageEvent OnVmMessageInfoEvent;
    private ElriNia.VmBoxInfoEvent OnVmBoxInfoEvent;
    private ElriNia.VmBoxCountEvent OnVmBoxCountEvent;
    private ElriNia.VmMessageCountEvent OnVmMessageCountEvent;
    private ElriNia.VmResultEvent OnVmResultEvent;
    private ElriNia.VmVoidEvent OnVmConnectionEndedEvent;
    private ElriNia.VmStringEvent OnVmMessageBeginEvent;
    private ElriNia.VmVoidEvent OnVmMessageEndEvent;
    private ElriNia.VmStringEvent OnVmWaitingEvent;
    private ElriNia.VmStringEvent OnVmDoneWaitingEvent;
    internal string _extension = string.Empty;
    internal bool _signedIn;
    internal VmClient _voiceMail;
    /// <summary>
    /// Set only by the address/port constructor. In server mode, VmOpen wires only the
    /// connection-ended callback and skips greetings and the file client. Disconnect then leaves
    /// MessageFileInfos and temp files alone.
    /// </summary>
    internal bool ServerMode;

    /// <summary>
    /// Record number of the message handed to the player, or -1 when there is none.
    /// tmrPlayback_Elapsed marks that message opened and resets the field.
    /// </summary>
    private int PlayingMsgNo = -1;
    private string _lastError = string.Empty;

    #endregion

    #region Public Properties

    public ElriNia.BelnetiaVmSettings Settings
    {
      get
      {
        return m_settings;
      }
      set
      {
        m_settings = value;
      }
    }

    /// <summary>
    /// The extension is the prefix of every line written by Log.
    /// </summary>
    public string Extension
    {
      get
      {
        return _extension;
      }
      set
      {
        _extension = value;
      }
    }

    /// <summary>
    /// True from a successful OpenSession until Disconnect releases the client.
    /// </summary>
    public bool VmIsSignedIn
    {
      get
      {
        return _signedIn;
      }
    }

    public string LastError
    {
      get
      {
        return _lastError;
      }
    }

    #endregion

    /// <summary>
    /// No player and no address. VmOpen needs BelnetiaAddress and BelnetiaPort set through Settings first,
    /// and playback returns false.
    /// </summary>
    public BelnetiaDevice() : this(null)
    {
    }

    /// <summary>
    /// Server-mode device with no player. After VmOpen signs in, VmPlayMessage returns false
    /// because neither m_client nor _fileClient is set. The address must parse with IPAddress.Parse
    /// and the port with Convert.ToInt32, or VmOpen fails.
    /// </summary>
    public BelnetiaDevice(string belnetiaAddress, string belnetiaPort) : this(null)
    {
      this.ServerMode = true;
      m_settings.BelnetiaAddress = belnetiaAddress;
      m_settings.BelnetiaPort = belnetiaPort;
    }

    /// <summary>
    /// Main constructor, which the other two chain to. It hooks the timer and, when a player is
    /// given, takes that player's BelnetiaSettings.
    /// </summary>
    public BelnetiaDevice(ElriNia.IVmPlayer client)
    {
      // The handler is attached once here, so starting and stopping the timer repeatedly never
      // adds duplicate handlers.
      this.tmrPlayback.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrPlayback_Elapsed);
      m_client = client;
      // A null client keeps the default settings object created with the field.
      if (client != null)
        this.Settings = m_client.BelnetiaSettings;
    }

    #region Private Properties

    /// <summary>
    /// Runs on a thread-pool thread on each tick. While the player still reports playback in
    /// progress, nothing happens and the timer keeps ticking. Any exception is logged so that it
    /// does not escape the timer thread.
    /// </summary>
    private void tmrPlayback_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
      try
      {
        if (!m_client.PlaybackInProgress)
        {
          // Stopped before the events are raised, so no further ticks are scheduled once playback
          // has ended.
          tmrPlayback.Stop();

          if (OnVmPlayFinishedEvent != null)
          {
            OnVmPlayFinishedEvent();
          }
          // -1 means the timer was started without a message being shown, as after a failed
          // download. In that case only the play-finished event fires.
          if (PlayingMsgNo >= 0)
          {
            VmSetMessagePlayed(PlayingMsgNo);
            PlayingMsgNo = -1;
          }
        }
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice.tmrPlayback_Elapsed Error: " + ex.Message);
      }
    }

    private void _voiceMail_OnCommandResult(CommandCode resultCode,
        CommandResultCode result,
        BELNETIA.Network.Repartee.VMInterface.Call call)
    {
    }

    /// <summary>
    /// Disconnect runs before listeners are told, so a handler that calls VmOpen again starts from
    /// a freshly created client.
    /// </summary>
    private void _voicemail_OnConnectionEnded(ConnectionEndedReason reason)
    {
      try
      {
        Log(string.Format("BelnetiaDevice: Connection Closed: Reason={0}", reason.ToString()));
        Disconnect();

        if (OnVmConnectionEndedEvent != null)
        {
          OnVmConnectionEndedEvent();
        }
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice._voicemail_OnConnectionEnded Error: " + ex.Message);
      }
    }

    private void _voiceMail_OnEntityAdded(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
    }

    private void _voiceMail_OnEntityDeleted(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
    }

    private void _voiceMail_OnEntityKill(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
    }

    private void _voiceMail_OnEntityModified(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
    }

    /// <summary>
    /// Treated like a dropped connection for listeners, but nothing is disconnected or reloaded
    /// here.
    /// </summary>
    private void _voicemail_OnMailObjectChange()
    {
      try
      {
        if (OnVmConnectionEndedEvent != null)
        {
          OnVmConnectionEndedEvent();
        }
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice._voicemail_OnMailObjectChange Error: " + ex.Message);
      }
    }

    /// <summary>
    /// The reload runs on its own background thread so the server's callback returns at once.
    /// ReloadMessages waits on lockObject, so overlapping reloads run one after another.
    /// </summary>
    private void _voiceMail_OnMessageAdded(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
      try
      {
        System.Threading.Thread _t1 = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReloadMessages));
        _t1.IsBackground = true;
        _t1.Start();
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice._voiceMail_OnMessageAdded Error: " + ex.Message);
      }
    }

    /// <summary>
    /// Same background reload as _voiceMail_OnMessageAdded. The deleted message leaves _messages
    /// only when that reload replaces the list.
    /// </summary>
    private void _voiceMail_OnMessageDeleted(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
      try
      {
        System.Threading.Thread _t1 = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReloadMessages));
        _t1.IsBackground = true;
        _t1.Start();
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice._voiceMail_OnMessageDeleted Error: " + ex.Message);
      }
    }

    /// <summary>
    /// Same background reload as _voiceMail_OnMessageAdded, so changed attributes reach _messages
    /// on the next listing.
    /// </summary>
    private void _voiceMail_OnMessageModified(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
      try
      {
        System.Threading.Thread _t1 = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReloadMessages));
        _t1.IsBackground = true;
        _t1.Start();
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice._voiceMail_OnMessageModified Error: " + ex.Message);
      }
    }

    /// <summary>
    /// Tracks the call the server reports and ends any call still being tracked. The callerInfo is
    /// kept alongside the call.
    /// </summary>
    private void _voiceMail_OnNewCall(BELNETIA.Network.Repartee.VMInterface.Call call,
        BELNETIA.Network.Repartee.VMInterface.CallerInfo callerInfo)
    {
      try
      {
        // A call that is already tracked is treated as ended: messages are reloaded and listeners
        // told before the new call replaces it.
        if (currentCall != null)
        {
          System.Threading.Thread _t1 = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReloadMessages));
          _t1.IsBackground = true;
          _t1.Start();

          currentCall = null;

          if (OnVmMessageEndEvent != null)
          {
            OnVmMessageEndEvent();
          }
        }
        currentCall = call;
        currentCallerInfo = callerInfo;
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice._voiceMail_OnNewCall Error: " + ex.Message);
      }
    }

    private void _voiceMail_OnNotifyTimeout(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
    }

    private void _voiceMail_OnRciEntitySignIn(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
    }

    private void _voiceMail_OnRciEntitySignOut(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
    }

    private void _voiceMail_OnRmiEntitySignIn(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
    }

    private void _voiceMail_OnRmiEntitySignOut(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
    }

    private void _voiceMail_OnRmiShutdown(BELNETIA.Network.Repartee.VMInterface.RMI.ObjectID ID)
    {
    }

    /// <summary>
    /// States 420, 123, 410, 8442, 9212, 9412 and 9512 are ignored. State 465, state 600 and every
    /// unlisted state end the tracked call with the same three steps: a background reload,
    /// currentCall cleared, and OnVmMessageEnd raised.
    /// </summary>
    private void _voiceMail_OnStateChange(uint newState,
        BELNETIA.Network.Repartee.VMInterface.Call call)
    {
      try
      {
        switch (newState)
        {
          case 465:
            System.Threading.Thread _t1 = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReloadMessages));
            _t1.IsBackground = true;
            _t1.Start();
      
            currentCall = null;
      
            if (OnVmMessageEndEvent != null)
            {
              OnVmMessageEndEvent();
            }
            break;
          case 420:
            break;
          case 600:
            System.Threading.Thread _t2 = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReloadMessages));
            _t2.IsBackground = true;
            _t2.Start();
      
            currentCall = null;
      
            if (OnVmMessageEndEvent != null)
            {
              OnVmMessageEndEvent();
            }
            break;
          case 123:
            break;
          case 410:
            break;
          case 8442:
            break;
          case 9212:
            break;
          case 9412:
            break;
          case 9512:
            break;
          default:
            System.Threading.Thread _t3 = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReloadMessages));
            _t3.IsBackground = true;
            _t3.Start();

            currentCall = null;

            if (OnVmMessageEndEvent != null)
            {
              OnVmMessageEndEvent();
            }
            break;
        }
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice._voiceMail_OnStateChange Error: " + ex.Message);
      }
    }


    /// <summary>
    /// Releases the file client, temp files and VmClient; an outer try logs any failure. Because
    /// VmOpen hooks callbacks only on a client it has just created, nulling _voiceMail here is what
    /// lets the next VmOpen wire a new client correctly.
    /// </summary>
    private void Disconnect()
    {
      try
      {
        if (_fileClient != null)
        {
          _fileClient.Dispose();
          _fileClient = null;
        }

        // Temp wave files exist only in client mode, where VmPlayMessage can run.
        if (!ServerMode)
        {
          foreach (System.Collections.DictionaryEntry msgInfo in MessageFileInfos)
          {
            if (((PlaybackInfo)msgInfo.Value).LocalFilename != string.Empty)
            {
              // Each delete has its own try, so one locked or missing file does not stop the
              // remaining files from being removed.
              try
              {
                System.IO.File.Delete(Path.Combine(tempDir, ((PlaybackInfo)msgInfo.Value).LocalFilename));
              }
              catch (Exception ex)
              {
                Log("BelnetiaDevice.Disconnect Error: " + ex.Message);
              }
            }
          }
          MessageFileInfos.Clear();
        }

        // Handlers are removed using new delegate instances. This works because delegate removal
        // matches on target and method, not on the delegate reference.
        if (_voiceMail != null)
        {
          if (!ServerMode)
          {
            _voiceMail.OnCommandResult -= new VmClient.CommandResultDelegate(_voiceMail_OnCommandResult);
            _voiceMail.OnEntityAdded -= new VmClient.EntityAddedDelegate(_voiceMail_OnEntityAdded);
            _voiceMail.OnEntityDeleted -= new VmClient.EntityDeletedDelegate(_voiceMail_OnEntityDeleted);
            _voiceMail.OnEntityKill -= new VmClient.EntityKillDelegate(_voiceMail_OnEntityKill);
            _voiceMail.OnEntityModified -= new VmClient.EntityModifiedDelegate(_voiceMail_OnEntityModified);
            _voiceMail.OnMessageAdded -= new VmClient.MessageAddedDelegate(_voiceMail_OnMessageAdded);
            _voiceMail.OnMessageDeleted -= new VmClient.MessageDeletedDelegate(_voiceMail_OnMessageDeleted);
            _voiceMail.OnMessageModified -= new VmClient.MessageModifiedDelegate(_voiceMail_OnMessageModified);
            _voiceMail.OnNewCall -= new VmClient.NewCallDelegate(_voiceMail_OnNewCall);
            _voiceMail.OnNotifyTimeout -= new VmClient.NotifyTimeoutDelegate(_voiceMail_OnNotifyTimeout);
            _voiceMail.OnRciEntitySignIn -= new VmClient.RciEntitySignInDelegate(_voiceMail_OnRciEntitySignIn);
            _voiceMail.OnRciEntitySignOut -= new VmClient.RciEntitySignOutDelegate(_voiceMail_OnRciEntitySignOut);
            _voiceMail.OnRmiEntitySignIn -= new VmClient.RmiEntitySignInDelegate(_voiceMail_OnRmiEntitySignIn);
            _voiceMail.OnRmiEntitySignOut -= new VmClient.RmiEntitySignOutDelegate(_voiceMail_OnRmiEntitySignOut);
            _voiceMail.OnRmiShutdown -= new VmClient.RmiShutdownDelegate(_voiceMail_OnRmiShutdown);
            _voiceMail.OnStateChange -= new VmClient.StateChangeDelegate(_voiceMail_OnStateChange);
          }
          _voiceMail.OnConnectionEnded -= new VmClient.EndConnectionDelegate(_voicemail_OnConnectionEnded);

          // CloseSession is called only when a session is open, since a refused or never-started
          // sign-in leaves the client without one.
          if (_voiceMail.SessionIsOpen)
          {
            _voiceMail.CloseSession();
          }
          _voiceMail.Dispose();
          _voiceMail = null;

          _signedIn = false;
        }
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice.Disconnect Error: " + ex.Message);
      }
    }

    /// <summary>
    /// Linear scan of _messages comparing each RecordNumber cast to int; the first match wins.
    /// Returns null when nothing matches or the scan throws.
    /// </summary>
    private BELNETIA.Network.Repartee.VMInterface.RMI.Message FindMsgByID(int msgNo)
    {
      BELNETIA.Network.Repartee.VMInterface.RMI.Message foundMsg = null;

      try
      {
        for (int i=0; i < _messages.Count; i++)
        {
          if ((int) _messages[i].ID.RecordNumber == msgNo)
          {
            foundMsg = _messages[i];
            break;
          }
        }
      } 
      catch (Exception ex)
      {
        Log("BelnetiaDevice.FindMsgByID Error: " + ex.Message);
      }
      return foundMsg;
    }

    /// <summary>
    /// Rebuilds _messages from the server and tallies the flag counts. Callers must set msgCount
    /// first and hold lockObject. Walks the server's list with GetFirstMessage followed by
    /// GetNextMessage calls, one per remaining message.
    /// </summary>
    private void GetAllMessages()
    {
      try
      {
        System.Threading.Thread.Sleep(10);
        short cnt = msgCount;
        ElriNia.VmMessageCountArgs msgCountArgs = new ElriNia.VmMessageCountArgs();

        _messages.Clear();

        // With cnt 3, GetFirstMessage supplies message one, then the loop calls GetNextMessage
        // twice, decrementing cnt to 0.
        if (cnt>0)
        {
          GetFirstMessage();

          _messages.Add(currentRmiMsg);
          // A message can carry several flag bits, so one message may add to more than one tally.
          if ((currentRmiMsg.Attributes & (uint) MSGATT.MSGATTNEW) != 0)
          {
            msgCountArgs.Count++;
          }
          if ((currentRmiMsg.Attributes & (uint) MSGATT.MSGATTARCHIVED) != 0)
          {
            msgCountArgs.ArchiveCount++;
          }
          if ((currentRmiMsg.Attributes & (uint) MSGATT.MSGATTOPEN) != 0)
          {
            msgCountArgs.OpenCount++;
          }
          if ((currentRmiMsg.Attributes & (uint) MSGATT.MSGATTURGENT) != 0)
          {
            msgCountArgs.UrgentCount++;
          }

          cnt--;
          while (cnt > 0)
          {
            try
            {
              BELNETIA.Network.Repartee.VMInterface.RMI.Message nextMsg = _voiceMail.MessageManager.GetNextMessage();

              if ((nextMsg.Attributes & (uint) MSGATT.MSGATTNEW) != 0)
              {
                msgCountArgs.Count++;
              }
              if ((nextMsg.Attributes & (uint) MSGATT.MSGATTARCHIVED) != 0)
              {
                msgCountArgs.ArchiveCount++;
              }
              if ((nextMsg.Attributes & (uint) MSGATT.MSGATTOPEN) != 0)
              {
                msgCountArgs.OpenCount++;
              }
              if ((nextMsg.Attributes & (uint) MSGATT.MSGATTURGENT) != 0)
              {
                msgCountArgs.UrgentCount++;
              }
              LogMsg(nextMsg);
              _messages.Add(nextMsg);

            }
            catch (Exception ex)
            {
              // A failed fetch ends the walk. The messages gathered so far stay in _messages, and
              // the tallies are still raised below.
              Log("BelnetiaDevice.GetAllMessages Error: failed to cast object to RMIMSG: " + ex.Message);
              break;
            }
            cnt--;
          }
        }
        if (OnVmMessageCountEvent != null)
        {
          OnVmMessageCountEvent(msgCountArgs);
        }
      } 
      catch (Exception ex)
      {
        Log("BelnetiaDevice.GetAllMessages Error: " + ex.Message);
      }
    }


    /// <summary>
    /// Fetches the first message of the server's first/next walk into currentRmiMsg. LogMsg also
    /// records that message's PlaybackInfo.
    /// </summary>
    private void GetFirstMessage()
    {
      try
      {
        currentRmiMsg = _voiceMail.MessageManager.GetFirstMessage();
        LogMsg(currentRmiMsg);
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice.GetFirstMessage Error: " + ex.Message);
      }
    }

    /// <summary>
    /// Builds the greeting list from localized strings rather than from names read from the server.
    /// Called at each client-mode sign-in and lazily by VmGreetingNames.
    /// </summary>
    private void GetGreetings()
    {
      try
      {
        _greetingNames.Clear();
        _greetingNames.Add(Constants.Strings.GetString("DO_NOT_CHANGE"));

        _greetingNames.Add(Constants.Strings.GetString("PresenceInTheOffice"));
        _greetingNames.Add(Constants.Strings.GetString("PresenceOnVacation"));
        _greetingNames.Add(Constants.Strings.GetString("PresenceBusinessTravel"));
        _greetingNames.Add(Constants.Strings.GetString("PresenceInMeeting"));
        _greetingNames.Add(Constants.Strings.GetString("PresenceOutToLunch"));
        _greetingNames.Add(Constants.Strings.GetString("PresenceSick"));
        _greetingNames.Add(Constants.Strings.GetString("PresenceGoneForTheDay"));
        _greetingNames.Add(Constants.Strings.GetString("PresenceOutOfOffice"));
        _greetingNames.Add(Constants.Strings.GetString("PresenceUnavailable"));
        _greetingNames.Add(Constants.Strings.GetString("PresenceUserDefined1"));
      }
      catch (Exception ex)
      {
        Log("GetGreetings Error: " + ex.Message);
      }
    }
	
    /// <summary>
    /// Writes through LogUtil with the extension as a prefix. If logging itself throws, the error
    /// goes to the console instead of to the caller.
    /// </summary>
    private void Log(string s)
    {
      try
      {
        TorvoTix.UdpEvent.LogUtil.Log("{0} {1}", Extension, s);
      }
      catch (Exception ex)
      {
        Console.WriteLine("Log: " + ex.Message);
      }
    }

    /// <summary>
    /// Logs one tab-separated line per message (date, time, phone, name, length), then one line per
    /// tested flag. It also registers the message's PlaybackInfo, and VmPlayMessage depends on that
    /// side effect.
    /// </summary>
    private void LogMsg(BELNETIA.Network.Repartee.VMInterface.RMI.Message msg)
    {
      try
      {
        System.Text.StringBuilder msgData = new System.Text.StringBuilder();
        msgData.Append(msg.Sent.ToString("d"));
        msgData.Append('\t');
        msgData.Append(msg.Sent.ToString("t"));
        msgData.Append('\t');
        msgData.Append(msg.Sender.Phone);
        msgData.Append('\t');
        string s = string.Empty;
        s = msg.Sender.Name;
        if (s.Length > 0)
        {
          msgData.Append(s);
        }
        else
        {
          msgData.Append("Unknown Caller");
        }

        msgData.Append('\t');
	      // 1234 deciseconds gives 2 minutes and (1234 % 600) / 10 = 3 seconds, printed as 02:03.
	      int min = (int) (msg.VoiceLengthDeciseconds / 600);
	      int sec = (int) ((msg.VoiceLengthDeciseconds % 600) / 10);
	      TimeSpan ts = new TimeSpan(0, min, sec);
	      DateTime dt = new DateTime(ts.Ticks);
        msgData.Append(dt.ToString("mm:ss"));

        Log(msgData.ToString());

        if ((msg.Attributes & (uint) MSGATT.MSGATTARCHIVED) == (uint) MSGATT.MSGATTARCHIVED)
          Log("ARCHIVED");
        else
          Log("Not ARCHIVED");

        if ((msg.Attributes & (uint) MSGATT.MSGATTNEW) == (uint) MSGATT.MSGATTNEW)
          Log("NEW");
        else
          Log("Not NEW");

        if ((msg.Attributes & (uint) MSGATT.MSGATTOPEN) == (uint) MSGATT.MSGATTOPEN)
          Log("OPEN");
        else
          Log("Not OPEN");

          if ((msg.Attributes & (uint) MSGATT.MSGATTURGENT) == (uint) MSGATT.MSGATTURGENT)
          Log("URGENT");
        else
          Log("Not URGENT");

        Log("LogMsg: msg.ID.RecordNumber = " + msg.ID.RecordNumber);
        // Only messages with recorded audio get a PlaybackInfo. Existing entries are kept, so a
        // file that was already downloaded keeps its LocalFilename across reloads.
        if (msg.VoiceLengthDeciseconds > 0)
        {
          if (!(MessageFileInfos.ContainsKey((int)msg.ID.RecordNumber)))
          {
            // Title shown by the player: the sender name, or the phone number when the name is
            // empty.
            if (msg.Sender.Name.Length > 0)
            {
              MessageFileInfos.Add((int)msg.ID.RecordNumber, new PlaybackInfo(msg.VoiceFilename, msg.Sender.Name));
            }
            else
            {
              MessageFileInfos.Add((int)msg.ID.RecordNumber, new PlaybackInfo(msg.VoiceFilename, msg.Sender.Phone));
            }
          }
        }
        else
        {
          Log("no message file");
        }
      }
      catch (Exception ex)
      {
        Log("LogMsg Error: " + ex.Message);
      }
    }

    /// <summary>
    /// Background entry point for refreshing the list after server callbacks. It does nothing
    /// unless signed in, and holds lockObject so that it never runs alongside another listing.
    /// </summary>
    private void ReloadMessages()
    {
      try
      {
        System.Threading.Thread.Sleep(10);
        lock (lockObject)
        {
          if (_signedIn)
          {
            msgCount = 0;
            // If the count cannot be read, msgCount stays 0 and the list is cleared as though the
            // box were empty.
            try
            {
              ushort cnt = _voiceMail.MessageManager.MessageCount;
              msgCount = (short) cnt;
            }
            catch (Exception)
            {
            }

            if (msgCount > 0)
            {
              GetAllMessages();
            }
            else
            {
              _messages.Clear();
              if (OnVmMessageCountEvent != null)
              {
                OnVmMessageCountEvent(new ElriNia.VmMessageCountArgs());
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice.ReloadMessages Error: " + ex.Message);
      }
    }

    /// <summary>
    /// Converts the cached _messages into VmMessageInfo records for OnVmMessageInfo without
    /// querying the server for the list again. The records reflect whatever the last listing left
    /// in _messages.
    /// </summary>
    private void ReturnMessageInfos()
    {
      try
      {
        System.Threading.Thread.Sleep(10);
        lock (lockObject)
        {
          ElriNia.VmMessageArgs vmMessageEventArgs = new ElriNia.VmMessageArgs();
          vmMessageEventArgs.MsgCount = msgCount;
          // The array is sized from _messages.Count, which the loop also walks. msgCount comes
          // from a different read of the server.
          vmMessageEventArgs.Messages = new ElriNia.VmMessageInfo[_messages.Count];
          string s = string.Empty;

          for (int i=0; i < _messages.Count; i++)
          {
            ElriNia.VmMessageInfo msgInfo = new ElriNia.VmMessageInfo();
            BELNETIA.Network.Repartee.VMInterface.RMI.Message msg = _messages[i];

            s = msg.Subject;
            // A subject starting with "FW:" marks a forwarded message: the sender goes into the
            // Origin fields and CallerID and CallerName stay empty. For any other subject it is
            // the reverse.
            bool isFwd = s.StartsWith("FW:");

            if (!(isFwd))
            {
              s = msg.Sender.Phone;
              msgInfo.CallerID = s;

              s = msg.Sender.Name;
              msgInfo.CallerName = s;

              msgInfo.OriginCallerID = string.Empty;
              msgInfo.OriginCallerName = string.Empty;
            }
            else
            {
              s = msg.Sender.Phone;
              msgInfo.OriginCallerID = s;

              s = msg.Sender.Name;
              msgInfo.OriginCallerName = s;

              msgInfo.CallerID = string.Empty;
              msgInfo.CallerName = string.Empty;
            }

            msgInfo.IsUnread = ((msg.Attributes & (uint) MSGATT.MSGATTNEW) != 0);
            msgInfo.IsOpen = ((msg.Attributes & (uint) MSGATT.MSGATTOPEN) != 0);
            msgInfo.IsUrgent = ((msg.Attributes & (uint) MSGATT.MSGATTURGENT) != 0);
            msgInfo.IsArchived = ((msg.Attributes & (uint) MSGATT.MSGATTARCHIVED) != 0);
            // Converts deciseconds to whole seconds, truncating: 1234 gives 123.
            msgInfo.Length = (int) (msg.VoiceLengthDeciseconds / 10);

            msgInfo.MessageNo = (int) msg.ID.RecordNumber;
            // Rebuilt field by field, which drops fractions of a second and yields a DateTime
            // whose Kind is unspecified.
            msgInfo.MessageTime = new DateTime(msg.Sent.Year, msg.Sent.Month, msg.Sent.Day, msg.Sent.Hour, msg.Sent.Minute, msg.Sent.Second);

            // If OriginalSent cannot form a valid DateTime, OriginTime keeps the value
            // VmMessageInfo gave it.
            try
            {
              msgInfo.OriginTime = new DateTime(msg.OriginalSent.Year,
                msg.OriginalSent.Month, msg.OriginalSent.Day, msg.OriginalSent.Hour,
                msg.OriginalSent.Minute, msg.OriginalSent.Second);
            }
            catch (Exception)
            {
            }

            vmMessageEventArgs.Messages[i] = msgInfo;
          }

          if (OnVmMessageInfoEvent != null)
          {
            OnVmMessageInfoEvent(vmMessageEventArgs);
          }
        }
      } 
      catch (Exception ex)
      {
        Log("BelnetiaDevice.ReturnMessageInfos Error: " + ex.Message);
      }
    }
       #endregion

    /// <summary>
    /// Holds no monitor state; it returns true without touching the connection.
    /// </summary>
    public bool EndMonitor()
    {
      bool ended = false;
      try
      {
        ended = true;
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice.EndMonitor Error: " + ex.Message);
      }
      return ended;
    }

    #region IVoiceMail
    #region used similar to a Structure
    /// <summary>
    /// Per-message download record. RemoteFilename is the server's voice file, LocalFilename is the
    /// name of the downloaded wave file inside tempDir, and Title is passed to the player.
    /// </summary>
    private class PlaybackInfo
    {
      #region // Private vars

      private string _localFilename;
      private string _remoteFilename;
      private string _title;
      #endregion
      #region public vars
      public PlaybackInfo(string filename, string title)
      {
        // An empty LocalFilename means the file has not been downloaded yet. VmPlayMessage and
        // Disconnect both test for it.
        this._localFilename = string.Empty;
        this._remoteFilename = filename;
        this._title = title;
      }

      public string LocalFilename
      {
        get
        {
          return this._localFilename;
        }
        set
        {
          this._localFilename = value;
        }
      }

      public string RemoteFilename
      {
        get
        {
          return this._remoteFilename;
        }
        set
        {
          this._remoteFilename = value;
        }
      }

      public string Title
      {
        get
        {
          return this._title;
        }
        set
        {
          this._title = value;
        }
      }
      #endregion
      #endregion
    }


    /// <summary>
    /// Returns the shared list itself, not a copy, filling it on first use if sign-in has not
    /// already done so.
    /// </summary>
    System.Collections.Generic.List<string> ElriNia.IVoiceMail.VmGreetingNames
    {
      get
      {
        if (_greetingNames.Count == 0)
        {
          GetGreetings();
        }
        return _greetingNames;
      }
    }


    bool ElriNia.IVoiceMail.VmIsAvailable
    {
      get {return this.m_vmAvail;}
    }


    /// <summary>
    /// Throws, like the other IVoiceMail members here whose body is only a NotSupportedException.
    /// Callers going through the interface have to expect the exception for these operations.
    /// </summary>
    bool ElriNia.IVoiceMail.VmCancel()
    {
      throw new NotSupportedException();
    }


    /// <summary>
    /// Returns true even when Disconnect logged a failure, because Disconnect catches everything
    /// itself.
    /// </summary>
    bool ElriNia.IVoiceMail.VmClose()
    {
      this.Disconnect();
      return true;
    }


    /// <summary>
    /// Deletes one message by record number, bracketing the work with OnVmWaiting and
    /// OnVmDoneWaiting. Returns false when the number is not in _messages.
    /// </summary>
    bool ElriNia.IVoiceMail.VmDeleteMessage(int msgNo)
    {
      bool success = false;

      try
      {
        if (OnVmWaitingEvent != null)
        {
          OnVmWaitingEvent(Constants.Strings.GetString("VM_Deleting"));
        }

        BELNETIA.Network.Repartee.VMInterface.RMI.Message msg = FindMsgByID(msgNo);
        if (msg != null)
        {
          // The entry leaves _messages before msg.Delete runs, so if Delete throws, the message is
          // still absent locally until the next reload.
          _messages.Remove(msg);
          msg.Delete();
          if (MessageFileInfos.Count > 0)
          {
            if (MessageFileInfos.ContainsKey(msgNo))
            {
              MessageFileInfos.Remove(msgNo);
            }
          }
          success = true;
        }
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice.VmDeleteMessage Error: " + ex.Message);
      }

      // The done-waiting event is raised outside the try, so listeners are released whether the
      // delete succeeded or threw.
      if (success)
      {
        if (OnVmDoneWaitingEvent != null)
        {
          OnVmDoneWaitingEvent(string.Empty);
        }
      }
      else
      {
        if (OnVmDoneWaitingEvent != null)
        {
          OnVmDoneWaitingEvent(string.Format("{0} {1}", Constants.Strings.GetString("VM_CantDelete"), Constants.Strings.GetString("VM_Unreachable")));
        }
      }

      return success;
    }


    bool ElriNia.IVoiceMail.VmFastForward(ElriNia.SkipStep step)
    {
      throw new NotSupportedException();
    }


    int ElriNia.IVoiceMail.VmGetActiveGreeting()
    {
      return _activeGreeting;
    }


    /// <summary>
    /// waitForResponse is ignored; this overload forwards to the parameterless one.
    /// </summary>
    bool ElriNia.IVoiceMail.VmGetAllMessageInfo(bool waitForResponse)
    {
      return ((ElriNia.IVoiceMail) this).VmGetAllMessageInfo();
    }


    /// <summary>
    /// Starts ReturnMessageInfos on a background thread and returns true once the thread is
    /// running. The data arrives later through OnVmMessageInfo.
    /// </summary>
    bool ElriNia.IVoiceMail.VmGetAllMessageInfo()
    {
      bool started = false;
      try
      {
        System.Threading.Thread _t1 = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReturnMessageInfos));
        _t1.IsBackground = true;
        _t1.Start();
        started = true;
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice.VmGetAllMessageInfo Error: " + ex.Message);
      }
      return started;
    }


    bool ElriNia.IVoiceMail.VmGetBoxCounts()
    {
      throw new NotSupportedException();
    }


    bool ElriNia.IVoiceMail.VmGetBoxLists(bool ownBox)
    {
      throw new NotSupportedException();
    }


    /// <summary>
    /// waitForResponse is ignored; this overload forwards to the parameterless one.
    /// </summary>
    bool ElriNia.IVoiceMail.VmGetMessageCounts(bool waitForResponse)
    {
      return ((ElriNia.IVoiceMail) this).VmGetMessageCounts();
    }


    /// <summary>
    /// Reads the count synchronously, then lists and tallies the messages on a background thread.
    /// Returns false when not signed in; otherwise true once the thread starts, with the tallies
    /// delivered through OnVmMessageCount.
    /// </summary>
    bool ElriNia.IVoiceMail.VmGetMessageCounts()
    {
      bool started = false;
      try
      {
        if (_signedIn)
        {
          msgCount = 0;
          try
          {
            ushort cnt = _voiceMail.MessageManager.MessageCount;
            msgCount = (short) cnt;
          }
          catch (Exception)
          {
            started = true;
          }

          // The thread takes lockObject itself because GetAllMessages does not. msgCount is
          // already set by the time the thread starts.
          System.Threading.Thread _t1 = new System.Threading.Thread(new System.Threading.ThreadStart(delegate() { lock (lockObject) { this.GetAllMessages(); } }));
          _t1.IsBackground = true;
          _t1.Start();
          started = true;
        }        
        
      } 
      catch (Exception ex)
      {
        Log("BelnetiaDevice.VmGetMessageCounts Error: " + ex.Message);
      }
      return started;
    }


    bool ElriNia.IVoiceMail.VmGetMessageInfo(int msgNo)
    {
      throw new NotSupportedException();
    }


    /// <summary>
    /// Signs in to one mailbox. A client is created only when none exists, and that new client gets
    /// the callbacks wired to it. Any exception is reported through OnVmDoneWaiting and followed by
    /// Disconnect.
    /// </summary>
    bool ElriNia.IVoiceMail.VmOpen(string box, string password)
    {
      bool success = false;

      try
      {
        this._lastError = string.Empty;
        // After Disconnect nulls the client, the next call creates a new one from the current
        // settings.
        bool createdNew = (_voiceMail == null);
        if (createdNew)
        {
          Log("Creating new VmClient");
          // IPAddress.Parse and Convert.ToInt32 throw on malformed settings; the outer catch then
          // reports the error and disconnects.
          _voiceMail = new BELNETIA.Network.Repartee.VMInterface.VmClient(System.Net.IPAddress.Parse(m_settings.BelnetiaAddress),
              Convert.ToInt32(m_settings.BelnetiaPort));
        }

        if (_voiceMail != null)
        {
          if (createdNew)
          {
            _voiceMail.OnConnectionEnded += new VmClient.EndConnectionDelegate(_voicemail_OnConnectionEnded);
          }

          // Disconnect removes these same handlers. The mail and call callbacks are wired only in
          // client mode, once per client; server mode keeps just the connection-ended handler.
          if (!ServerMode && createdNew)
          {
            _voiceMail.OnCommandResult += new VmClient.CommandResultDelegate(_voiceMail_OnCommandResult);
            _voiceMail.OnEntityAdded += new VmClient.EntityAddedDelegate(_voiceMail_OnEntityAdded);
            _voiceMail.OnEntityDeleted += new VmClient.EntityDeletedDelegate(_voiceMail_OnEntityDeleted);
            _voiceMail.OnEntityKill += new VmClient.EntityKillDelegate(_voiceMail_OnEntityKill);
            _voiceMail.OnEntityModified += new VmClient.EntityModifiedDelegate(_voiceMail_OnEntityModified);
            _voiceMail.OnMessageAdded += new VmClient.MessageAddedDelegate(_voiceMail_OnMessageAdded);
            _voiceMail.OnMessageDeleted += new VmClient.MessageDeletedDelegate(_voiceMail_OnMessageDeleted);
            _voiceMail.OnMessageModified += new VmClient.MessageModifiedDelegate(_voiceMail_OnMessageModified);
            _voiceMail.OnNewCall += new VmClient.NewCallDelegate(_voiceMail_OnNewCall);
            _voiceMail.OnNotifyTimeout += new VmClient.NotifyTimeoutDelegate(_voiceMail_OnNotifyTimeout);
            _voiceMail.OnRciEntitySignIn += new VmClient.RciEntitySignInDelegate(_voiceMail_OnRciEntitySignIn);
            _voiceMail.OnRciEntitySignOut += new VmClient.RciEntitySignOutDelegate(_voiceMail_OnRciEntitySignOut);
            _voiceMail.OnRmiEntitySignIn += new VmClient.RmiEntitySignInDelegate(_voiceMail_OnRmiEntitySignIn);
            _voiceMail.OnRmiEntitySignOut += new VmClient.RmiEntitySignOutDelegate(_voiceMail_OnRmiEntitySignOut);
            _voiceMail.OnRmiShutdown += new VmClient.RmiShutdownDelegate(_voiceMail_OnRmiShutdown);
            _voiceMail.OnStateChange += new VmClient.StateChangeDelegate(_voiceMail_OnStateChange);
          }

          // A blank box returns false but keeps the created client. A session that is already open
          // also returns false, without reopening.
          if (string.IsNullOrEmpty(box))
          {
            Log("BelnetiaDevice.VmOpen: Mailbox is blank");
          }
          else if (!_voiceMail.SessionIsOpen)
          {
            try
            {
              Log("BelnetiaDevice.VmOpen: Opening box " + box);
              if (string.IsNullOrEmpty(password))
              {
                Log("no password");
                password = string.Empty;
              }
            }
            catch (Exception ex)
            {
              Log("BelnetiaDevice.VmOpen Error: " + ex.Message);
            }
            // A refused sign-in that returns false, rather than throwing, disconnects without
            // raising OnVmDoneWaiting.
            if (_voiceMail.OpenSession(box, password))
            {
              _signedIn = true;
              Log("BelnetiaDevice: Signed In");

              if (!ServerMode)
              {
                GetGreetings();
                // Client mode reads the active greeting, creates the file client on the same
                // address and port, and fixes tempDir, all before success is set.
                _activeGreeting = _voiceMail.UsersInfo.GetUserGreeting();
                _fileClient = new BELNETIA.Network.Repartee.FileClient.FileClient(System.Net.IPAddress.Parse(m_settings.BelnetiaAddress), Convert.ToInt32(m_settings.BelnetiaPort));
                tempDir = Path.GetTempPath();
              }

              success = true;
            }
            else
            {
              Disconnect();
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice.VmOpen Error: " + ex.Message);

        if (OnVmDoneWaitingEvent != null)
        {
          if (ex is BELNETIA.Network.Repartee.VMInterface.VmInvalidCredentialsException)
          {
            OnVmDoneWaitingEvent(Constants.Strings.GetString("VM_InvalidCredentials"));
          }
          else
          {
            string msg = ex.Message;
            // Keeps only the text after the last '>': "Server>Login refused" becomes "Login
            // refused". A message without '>' passes through unchanged.
            int markpos = msg.LastIndexOf(">");
            if (markpos >= 0)
            {
              msg = msg.Substring(markpos + 1);
            }
            OnVmDoneWaitingEvent(msg);
          }
        }

        Disconnect();
      }
      return success;
    }


    bool ElriNia.IVoiceMail.VmPause()
    {
      throw new NotSupportedException();
    }


    /// <summary>
    /// Downloads a message's audio on first use, saves it as a wave file in tempDir, and shows it
    /// in the player. Returns false without a player and file client, or when msgNo has no
    /// PlaybackInfo, which happens for a message with no audio or one not yet listed.
    /// </summary>
    bool ElriNia.IVoiceMail.VmPlayMessage(int msgNo)
    {
      bool success = false;
      TorvoTix.UdpEvent.LogUtil.Log("BelnetiaDevice.VmPlayMessage({0})", msgNo);
      try
      {
        if ((m_client != null) && (_fileClient != null))
        {
          if (MessageFileInfos.Count > 0)
          {
            if (MessageFileInfos.ContainsKey(msgNo))
            {
              // Skips the download when an earlier call already saved this message's file; later
              // plays reuse it.
              if (((PlaybackInfo) MessageFileInfos[msgNo]).LocalFilename == string.Empty)
              {
                try
                {
                  if (OnVmWaitingEvent != null)
                  {
                    OnVmWaitingEvent(Constants.Strings.GetString("VM_Downloading"));
                  }

                  RemoteFile remoteFile = _fileClient.GetRemoteFile(((PlaybackInfo) MessageFileInfos[msgNo]).RemoteFilename);
                  remoteFile.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, true);

                  // Seeking to the end and reading the position gives the file length, and the
                  // stream is then rewound for reading.
                  remoteFile.Seek(0, SeekOrigin.End);
                  int fileLength = remoteFile.Tell();
                  remoteFile.Seek(0, SeekOrigin.Begin);

                  Bytestream buffer = new Bytestream();
                  int oldSize;
                  // Reads in 4096-byte chunks until the remaining length runs out or a read adds
                  // nothing. For 10000 bytes, reads happen at 10000, 5904 and 1808 remaining, then
                  // -2288 ends the loop.
                  for (oldSize = -1; fileLength > 0 && buffer.Size > oldSize; fileLength -= 4096)
                  {
                    oldSize = buffer.Size;
                    buffer.Write(remoteFile.Read(4096).Bytes);
                  }
                  remoteFile.Close();

                  // Rewinds the buffer so the converter reads from its first byte.
                  buffer.ResetPosition();

                  VoxConverter voxConverter = new VoxConverter(16, 0);
                  Bytestream waveData = voxConverter.Convert12BitVoxTo16BitWave(buffer);

                  Bytestream waveFile = new Bytestream();
                  // The header is written ahead of the samples. Its last argument, waveData.Size /
                  // 2, counts two bytes per unit of the 16-bit output.
                  WaveHeader waveHeader = new WaveHeader(8000, 16, 1, waveData.Size / 2);

                  waveFile.Write(waveHeader.Bytes);
                  waveFile.Write(waveData.Bytes);

                  // GetRandomFileName gives each download a fresh name. Only the name is stored,
                  // and tempDir is joined back on for playback and deletion.
                  tempFileName = Path.GetRandomFileName();
                  string filepath = Path.Combine(tempDir, tempFileName);
                  Log("BelnetiaDevice.VmPlayMessage: saving " + filepath);
                  FileStream fileStream = File.Create(filepath);
                  byte[] _tempByte = waveFile.Bytes;
                  fileStream.Write(_tempByte, 0, _tempByte.Length);
                  fileStream.Flush();
                  fileStream.Close();

                  ((PlaybackInfo)MessageFileInfos[msgNo]).LocalFilename = tempFileName;

                  if (OnVmDoneWaitingEvent != null)
                  {
                    System.Threading.Thread.Sleep(100);
                    OnVmDoneWaitingEvent(string.Empty);
                  }
                }
                catch (Exception ex)
                {
                  Log("BelnetiaDevice.VmPlayMessage Error: " + ex.Message);

                  // The timer starts even though nothing was shown, so OnVmPlayFinished still
                  // reaches listeners once the player reports that it is idle.
                  tmrPlayback.Start();

                  if (OnVmDoneWaitingEvent != null)
                  {
                    OnVmDoneWaitingEvent(string.Format("{0} {1}", Constants.Strings.GetString("VM_CantPlay"), Constants.Strings.GetString("VM_Unreachable")));
                  }

                  return success;
                }
              }

              // Set before PlaybackShow so that the timer tick which sees playback end knows which
              // message to mark opened.
              PlayingMsgNo = msgNo;
              m_client.PlaybackShow(Path.Combine(tempDir, ((PlaybackInfo)MessageFileInfos[msgNo]).LocalFilename), ((PlaybackInfo)MessageFileInfos[msgNo]).Title);
              tmrPlayback.Start();

              success = true;
            }
          }
        }
      } 
      catch (Exception ex)
      {
        Log("BelnetiaDevice.VmPlayMessage Error: " + ex.Message);
      }
      return success;
    }

    /// <summary>
    /// Sets only the OPEN bit, leaving NEW and ARCHIVED as they are. Returns false when the message
    /// is unknown or already open. For example, attributes 0x01 become 0x81.
    /// </summary>
    private bool VmSetMessagePlayed(int msgNo)
    {
      bool success = false;
      Log("BelnetiaDevice.VmSetMessagePlayed: " + msgNo);

      try
      {
        BELNETIA.Network.Repartee.VMInterface.RMI.Message msg = FindMsgByID(msgNo);
        if (msg != null)
        {
          if ((msg.Attributes & (uint) MSGATT.MSGATTOPEN) == 0)
          {
            // The attribute change is made and Put is called while the message is locked, then the
            // lock is released.
            msg.Lock();
            msg.Attributes = msg.Attributes | (uint)MSGATT.MSGATTOPEN;

            msg.Put();
            msg.Unlock();

            success = true;
          }
        }
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice.VmSetMessagePlayed Error: " + ex.Message);
      }

      return success;
    }



    bool ElriNia.IVoiceMail.VmRestart()
    {
      throw new NotSupportedException();
    }


    bool ElriNia.IVoiceMail.VmRewind(ElriNia.SkipStep step)
    {
      throw new NotSupportedException();
    }


    /// <summary>
    /// greeting 0 is the no-change entry of VmGreetingNames and sends nothing, yet still returns
    /// true. Any higher value is sent as greeting - 1, so 3 becomes 2.
    /// </summary>
    bool ElriNia.IVoiceMail.VmSetActiveGreeting(int greeting)
    {
      bool success = false;

      try
      {
        if (greeting>0)
        {
          // Seconds since the Unix epoch: the epoch is converted to local time so that both sides
          // of the subtraction are local.
          TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime();
          long val = (long) ts.TotalSeconds;

          _voiceMail.UsersInfo.SetUserGreeting((short) (greeting-1), val);
        }

        success = true;
      } 
      catch (Exception ex)
      {
        Log("BelnetiaDevice.VmSetActiveGreeting Error: " + ex.Message);
      }

      return success;
    }


    bool ElriNia.IVoiceMail.VmSetAllMessagesRead()
    {
      throw new NotSupportedException();
    }


    bool ElriNia.IVoiceMail.VmSetAllMessagesUnread()
    {
      throw new NotSupportedException();
    }


    bool ElriNia.IVoiceMail.VmSetBox(string box, string password)
    {
      throw new NotSupportedException();
    }


    bool ElriNia.IVoiceMail.VmSetCallRecordingBox(string box)
    {
      throw new NotSupportedException();
    }


    /// <summary>
    /// Archives a message: sets OPEN and ARCHIVED and clears NEW in one locked update. An already
    /// archived message returns false and raises the can't-archive text.
    /// </summary>
    bool ElriNia.IVoiceMail.VmSetMessageRead(int msgNo)
    {
      bool success = false;

      try
      {
        if (OnVmWaitingEvent != null)
        {
          OnVmWaitingEvent(Constants.Strings.GetString("VM_Archiving"));
        }

        BELNETIA.Network.Repartee.VMInterface.RMI.Message msg = FindMsgByID(msgNo);
        if (msg != null)
        {
          if ((msg.Attributes & (uint) MSGATT.MSGATTARCHIVED) == 0)
          {
            msg.Lock();
            // For example, 0x09 (NEW | URGENT) becomes 0x89, then 0x8B, then 0x8A once the NEW bit
            // is cleared.
            msg.Attributes = msg.Attributes | (uint)MSGATT.MSGATTOPEN;
            msg.Attributes = msg.Attributes | (uint) MSGATT.MSGATTARCHIVED;
            msg.Attributes = msg.Attributes & ~((uint) MSGATT.MSGATTNEW);

            msg.Put();
            msg.Unlock();

            success = true;
          }
        }
      }
      catch (Exception ex)
      {
        Log("BelnetiaDevice.VmSetMessageRead Error: " + ex.Message);
      }

      if (success)
      {
        if (OnVmDoneWaitingEvent != null)
        {
          OnVmDoneWaitingEvent(string.Empty);
        }
      }
      else
      {
        if (OnVmDoneWaitingEvent != null)
        {
          OnVmDoneWaitingEvent(string.Format("{0} {1}", Constants.Strings.GetString("VM_CantArchive"), Constants.Strings.GetString("VM_Unreachable")));
        }
      }

      return success;
    }


    bool ElriNia.IVoiceMail.VmSetMessageUnread(int msgNo)
    {
      throw new NotSupportedException();
    }


    bool ElriNia.IVoiceMail.VmStartCallRecording()
    {
      throw new NotSupportedException();
    }


    bool ElriNia.IVoiceMail.VmStartMessageRecording(bool guidanceMsg, string box)
    {
      throw new NotSupportedException();
    }


    bool ElriNia.IVoiceMail.VmStopCallRecording()
    {
      throw new NotSupportedException();
    }


    bool ElriNia.IVoiceMail.VmStopMessageRecording()
    {
      throw new NotSupportedException();
    }


    bool ElriNia.IVoiceMail.VmTransferMessage(int msgNo, string box)
    {
      throw new NotSupportedException();
    }


    #endregion

    #region enums
    /// <summary>
    /// Message attribute bits, each a single bit, tested with &amp; and combined with |. The code
    /// here reads and writes only the NEW, ARCHIVED, OPEN and URGENT bits.
    /// </summary>
    [Flags]
    private enum MSGATT : uint
    {
      MSGATTNEW = 0x00000001,
        MSGATTARCHIVED = 0x00000002,
        MSGATTPRIVATE = 0x00000004,
        MSGATTURGENT = 0x00000008,
        MSGATTREPLY = 0x00000010,
        MSGATTRECEIPT = 0x00000020,
        MSGATTFUTURE = 0x00000040,
        MSGATTOPEN = 0x00000080,
        MSGATTEXTERNAL = 0x00000100,
        MSGATTRECEIPTREQUESTED = 0x00000200,
        MSGATTPUBLIC = 0x00000400,
        MSGATTINCOMING = 0x00000800,
    }
    #endregion
  }
}
