/*
 * Wraps a remote voicemail server behind IVoiceMail, so that a client can open a mailbox, list and
 * count its messages, play, archive or delete them, and pick a greeting. VmOpen must run first: it
 * creates the VmClient, subscribes to its events, opens the session and, outside server mode,
 * creates the FileClient. Message lists are rebuilt on background threads that share lockObject:
 * GetAllMessages walks the server's message cursor into _messages, and LogMsg fills
 * MessageFileInfos with per-message PlaybackInfo. VmPlayMessage downloads a voice file once,
 * writes it as a WAV in the temp folder and hands it to the IVmPlayer, and a 500 ms timer then
 * marks the message opened. Disconnect removes the temp files, unsubscribes, closes the session
 * and drops the client, so the next VmOpen starts fresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Threading;
using System.Net;
using System.IO;
using BELNETIA.Network.Common;
using System.Timers;
using BELNETIA.Network.Repartee.VMInterface;
using BELNETIA.Network.Repartee.VMInterface.RMI;
using BELNETIA.Network.Repartee.VMInterface.Defs.Enums;
using BELNETIA.Network.Repartee.FileClient;
using ElriNia;
using Constants;
using System.Windows.Forms;
using TorvoTix.UdpEvent;
using System.Data.SQLite;
using RMI = BELNETIA.Network.Repartee.VMInterface.RMI;

namespace TorvoTix.CtiServer
{
    public partial class BelnetiaDevice : MarshalByRefObject, IVoiceMail
    {
        #region Data

        /// <summary>
        /// Bit values tested against RMI.Message.Attributes. The code reads NEW, ARCHIVED, OPEN and
        /// URGENT, sets OPEN and ARCHIVED, and clears NEW; the other bits are declared but not used
        /// here.
        /// </summary>
        [Flags]
        enum MSGATT : uint
        {
             MSGATTNEW          = 0x00000001, // /* Message is new */
             MSGATTARCHIVED     = 0x00000002, // /* Message is marked permanent on user line. */
             MSGATTPRIVATE      = 0x00000004, // /* Message is private -- can't be forwarded. */
             MSGATTURGENT       = 0x00000008, // /* Message is urgent. */
             MSGATTREPLY        = 0x00000010, // /* Message is reply to previous message. */
             MSGATTRECEIPT      = 0x00000020, // /* Message is notification to sender that recipient has heard message.  */
             MSGATTFUTURE       = 0x00000040, // /* Message is intended to be played in the future. */
             MSGATTOPEN         = 0x00000080, // /* Message has been opened (read). */
             MSGATTEXTERNAL     = 0x00000100, // /* Message originated from an external server. */
             MSGATTRECEIPTREQUESTED     = 0x00000200, // /* Message requests a return receipt */
             MSGATTPUBLIC       = 0x00000400, // /* Message is public, and can be forwarded from any mailbox. */
             MSGATTINCOMING     = 0x00000800, // /* Indicates that the message is a new, incoming message. */
          }
        /// <summary>
        /// Holds the greeting index exactly as GetUserGreeting returns it at sign-in.
        /// VmGetActiveGreeting returns this value, and VmSetActiveGreeting does not update it.
        /// </summary>
        private int _activeGreeting = 0;
        /// <summary>
        /// Localized greeting display names built by GetGreetings. Entry 0 is the "do not change"
        /// choice, so list index n corresponds to server greeting n-1 in VmSetActiveGreeting.
        /// </summary>
        private List<string> _greetingNames = new List<string>();
        /// <summary>
        /// Shared by the VmGetMessageCounts thread, ReloadMessages and ReturnMessageInfos, so a
        /// rebuild of _messages and a walk over it do not run at the same time on those threads.
        /// </summary>
        private object lockObject = new object();
        internal BelnetiaVmSettings m_settings = new BelnetiaVmSettings();
        /// <summary>
        /// Returned as-is by the VmIsAvailable property.
        /// </summary>
        internal bool m_vmAvail = true;
        internal bool m_vmPlaying = false;
        /// <summary>
        /// Local copy of the mailbox in server cursor order, cleared and refilled by
        /// GetAllMessages. FindMsgByID searches it, so delete, archive and mark-played only act on
        /// messages loaded by the last rebuild.
        /// </summary>
        internal List<RMI.Message> _messages = new List<RMI.Message>();
        /// <summary>
        /// Maps the int record number to a PlaybackInfo. LogMsg adds entries only for messages with
        /// voice length above zero and never replaces an existing one. The Synchronized wrapper
        /// guards each single Add, Remove or lookup made from the reload threads and the caller's
        /// thread.
        /// </summary>
        private Hashtable MessageFileInfos = Hashtable.Synchronized(new Hashtable());
        // playback
        private string tempDir = string.Empty;
        /// <summary>
        /// Name of the most recently written WAV file; each PlaybackInfo keeps its own copy in
        /// LocalFilename.
        /// </summary>
        private string tempFileName = string.Empty;
        /// <summary>
        /// Polls the player every 500 ms after playback starts. System.Timers.Timer raises Elapsed
        /// on a thread-pool thread, so the events raised from the tick arrive off the caller's
        /// thread.
        /// </summary>
        internal System.Timers.Timer tmrPlayback = new System.Timers.Timer(500);
        
        #endregion

        #region Accessors

        /// <summary>
        /// Holds the server address and port as strings. VmOpen parses them with IPAddress.Parse
        /// and Convert.ToInt32 when it creates the VmClient and the FileClient, so malformed values
        /// surface as VmOpen errors.
        /// </summary>
        public BelnetiaVmSettings Settings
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
        /// Prefixed to every line written by Log, so log output can be told apart per mailbox.
        /// </summary>
        internal string _extension = String.Empty;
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

        #endregion

        #region Delegates

        /// <summary>
        /// Raised from the timer thread once the player reports that no playback is in progress.
        /// </summary>
        public event VmVoidEvent OnVmPlayFinished;
        /// <summary>
        /// Record number of the message handed to the player, or -1 when none. The timer marks that
        /// message opened once and then resets this to -1.
        /// </summary>
        private int PlayingMsgNo = -1;

        public event VmRecordingEvent OnVmRecordingFinished;

        /// <summary>
        /// Raised by ReturnMessageInfos on its background thread with one entry per cached message.
        /// </summary>
        public event VmMessageEvent OnVmMessageInfo;

        public event VmBoxInfoEvent OnVmBoxInfo;

        public event VmBoxCountEvent OnVmBoxCount;

        /// <summary>
        /// Raised after every rebuild with per-attribute counts. An empty mailbox gets a fresh
        /// VmMessageCountArgs.
        /// </summary>
        public event VmMessageCountEvent OnVmMessageCount;

        /// <summary>
        /// Declared here, but no shown method raises it.
        /// </summary>
        public event VmResultEvent OnVmResult;

        /// <summary>
        /// Raised after Disconnect has run, when the server reports that the connection ended.
        /// </summary>
        public event VmVoidEvent OnVmConnectionEnded;

        public event VmStringEvent OnVmMessageBegin;

        /// <summary>
        /// Raised when a call is treated as finished, either by a new call or by a state change
        /// that is not ignored.
        /// </summary>
        public event VmVoidEvent OnVmMessageEnd;

        /// <summary>
        /// Raised before a slow delete, archive or download with a localized status text.
        /// </summary>
        public event VmStringEvent OnVmWaiting;

        /// <summary>
        /// Closes the pair opened by OnVmWaiting. An empty string means success; otherwise it
        /// carries the error text to show.
        /// </summary>
        public event VmStringEvent OnVmDoneWaiting;
        #endregion	

        #region IVoicemail Properties

        /// <summary>
        /// Fills the list on first read when it is still empty, for example before VmOpen has run.
        /// After that the stored list is returned.
        /// </summary>
        List<string> IVoiceMail.VmGreetingNames                                 {get{if (_greetingNames.Count == 0) GetGreetings(); return _greetingNames;}}
        bool IVoiceMail.VmIsAvailable                                           {get{return m_vmAvail;}}
        #endregion
        #region IVoicemail Methods
        /// <summary>
        /// Always reports true. Disconnect logs and swallows its own errors, so failures here are
        /// not reported.
        /// </summary>
        bool IVoiceMail.VmClose()
        {
            Disconnect();
            return true;
        }

        /// <summary>
        /// Looks msgNo up in the local cache, not on the server, so an unknown or not-yet-loaded
        /// number returns false. The message is removed from _messages before the server delete and
        /// the playback entry is dropped after it. OnVmDoneWaiting then gets an empty string on
        /// success, or the combined "can't delete" and "unreachable" text on any failure.
        /// </summary>
        bool IVoiceMail.VmDeleteMessage(int msgNo)
        {
            bool rv = false;
            try
            {
                if (OnVmWaiting != null) OnVmWaiting.Invoke(Constants.Strings.GetString("VM_Deleting"));
                RMI.Message msg = FindMsgByID(msgNo);
                if (msg != null)
                {
                    _messages.Remove(msg);
                    msg.Delete();
                    if (MessageFileInfos.Count > 0 && MessageFileInfos.ContainsKey(msgNo))
                        MessageFileInfos.Remove(msgNo);
                    rv = true;
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.VmDeleteMessage Error: " + ex.Message);
            }
            if (rv)
            {
                if (OnVmDoneWaiting != null) OnVmDoneWaiting.Invoke(string.Empty);
            }
            else
            {
                if (OnVmDoneWaiting != null) OnVmDoneWaiting.Invoke(string.Format("{0} {1}",
                    Constants.Strings.GetString("VM_CantDelete"), Constants.Strings.GetString("VM_Unreachable")));
            }
            return rv;
        }

        int IVoiceMail.VmGetActiveGreeting()
        {
            int rv = _activeGreeting;
            return rv;
        }

        /// <summary>
        /// The waitForResponse flag is not used. Both overloads return as soon as the worker thread
        /// has started.
        /// </summary>
        bool IVoiceMail.VmGetAllMessageInfo(bool waitForResponse)               {return ((IVoiceMail)this).VmGetAllMessageInfo();}
        /// <summary>
        /// Starts ReturnMessageInfos on a background thread and returns true once the thread is
        /// running. The data arrives later through OnVmMessageInfo and is built from _messages, so
        /// it is empty until a count request or a server event has loaded the cache.
        /// </summary>
        bool IVoiceMail.VmGetAllMessageInfo()
        {
            bool rv = false;
            try
            {
                Thread th = new Thread(new ThreadStart(this.ReturnMessageInfos));
                th.IsBackground = true;
                th.Start();
                rv = true;
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.VmGetAllMessageInfo Error: " + ex.Message);
            }
            return rv;
        }

        bool IVoiceMail.VmGetMessageCounts(bool waitForResponse)                {return ((IVoiceMail)this).VmGetMessageCounts();}
        /// <summary>
        /// Returns false when not signed in. Otherwise it reads the server message count into
        /// msgCount and starts a background rebuild, which reports through OnVmMessageCount. If
        /// reading the count throws, msgCount stays 0, so the rebuild clears the list and reports
        /// zero counts.
        /// </summary>
        bool IVoiceMail.VmGetMessageCounts()
        {
            bool rv = false;
            try
            {
                if (_signedIn)
                {
                    msgCount = 0;
                    // get the message count
                    try
                    {
                        ushort count = _voiceMail.MessageManager.MessageCount;
                        // The ushort to short cast keeps values up to 32767 as they are. Above
                        // that they turn negative (40000 becomes -25536), and GetAllMessages,
                        // which only walks when the count is above zero, then builds an empty
                        // list.
                        msgCount = (short)count;
                    }
                    catch (System.Exception)
                    {
                        rv = true;
                    }
                    // The rebuild takes lockObject so that it does not overlap ReloadMessages
                    // threads started by server events.
                    Thread th = new Thread(new ThreadStart(() => { lock (lockObject) { this.GetAllMessages(); } }));
                    th.IsBackground = true;
                    th.Start();
                    rv = true;
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.VmGetMessageCounts Error: " + ex.Message);
            }
            return rv;
        }

        /// <summary>
        /// Set by the address/port constructor. In this mode VmOpen subscribes only to
        /// OnConnectionEnded and skips greetings, the FileClient and the temp folder, and
        /// Disconnect skips temp-file cleanup and the matching unsubscriptions.
        /// </summary>
        internal bool ServerMode = false;

        /// <summary>
        /// Builds the VmClient only when none exists. Disconnect sets it to null, so after a
        /// disconnect the next call creates a new client and subscribes again. Returns true only
        /// when this call opens the session. A blank box or an already open session returns false
        /// without an error, and a refused OpenSession disconnects.
        /// </summary>
        bool IVoiceMail.VmOpen(string box, string password)
        {
            bool rv = false;
            try
            {
                _lastError = string.Empty;
                // Gates the event subscriptions, so repeated VmOpen calls on the same client do
                // not add the handlers twice.
                bool bNew = (_voiceMail == null);
                if (bNew)
                {
                    Log("Creating new VmClient");
                    _voiceMail = new VmClient(IPAddress.Parse(m_settings.BelnetiaAddress), Convert.ToInt32(m_settings.BelnetiaPort));
                }
                if (_voiceMail != null)
                {
                    if (bNew)
                        _voiceMail.OnConnectionEnded += new BELNETIA.Network.Repartee.VMInterface.VmClient.EndConnectionDelegate(_voicemail_OnConnectionEnded);
                    if (!ServerMode && bNew)
                    {
                        _voiceMail.OnCommandResult += new BELNETIA.Network.Repartee.VMInterface.VmClient.CommandResultDelegate(_voiceMail_OnCommandResult);
                        _voiceMail.OnEntityAdded += new BELNETIA.Network.Repartee.VMInterface.VmClient.EntityAddedDelegate(_voiceMail_OnEntityAdded);
                        _voiceMail.OnEntityDeleted += new BELNETIA.Network.Repartee.VMInterface.VmClient.EntityDeletedDelegate(_voiceMail_OnEntityDeleted);
                        _voiceMail.OnEntityKill += new BELNETIA.Network.Repartee.VMInterface.VmClient.EntityKillDelegate(_voiceMail_OnEntityKill);
                        _voiceMail.OnEntityModified += new BELNETIA.Network.Repartee.VMInterface.VmClient.EntityModifiedDelegate(_voiceMail_OnEntityModified);
                        _voiceMail.OnMessageAdded += new BELNETIA.Network.Repartee.VMInterface.VmClient.MessageAddedDelegate(_voiceMail_OnMessageAdded);
                        _voiceMail.OnMessageDeleted += new BELNETIA.Network.Repartee.VMInterface.VmClient.MessageDeletedDelegate(_voiceMail_OnMessageDeleted);
                        _voiceMail.OnMessageModified += new BELNETIA.Network.Repartee.VMInterface.VmClient.MessageModifiedDelegate(_voiceMail_OnMessageModified);
                        _voiceMail.OnNewCall += new BELNETIA.Network.Repartee.VMInterface.VmClient.NewCallDelegate(_voiceMail_OnNewCall);
                        _voiceMail.OnNotifyTimeout += new BELNETIA.Network.Repartee.VMInterface.VmClient.NotifyTimeoutDelegate(_voiceMail_OnNotifyTimeout);
                        _voiceMail.OnRciEntitySignIn += new BELNETIA.Network.Repartee.VMInterface.VmClient.RciEntitySignInDelegate(_voiceMail_OnRciEntitySignIn);
                        _voiceMail.OnRciEntitySignOut += new BELNETIA.Network.Repartee.VMInterface.VmClient.RciEntitySignOutDelegate(_voiceMail_OnRciEntitySignOut);
                        _voiceMail.OnRmiEntitySignIn += new BELNETIA.Network.Repartee.VMInterface.VmClient.RmiEntitySignInDelegate(_voiceMail_OnRmiEntitySignIn);
                        _voiceMail.OnRmiEntitySignOut += new BELNETIA.Network.Repartee.VMInterface.VmClient.RmiEntitySignOutDelegate(_voiceMail_OnRmiEntitySignOut);
                        _voiceMail.OnRmiShutdown += new BELNETIA.Network.Repartee.VMInterface.VmClient.RmiShutdownDelegate(_voiceMail_OnRmiShutdown);
                        _voiceMail.OnStateChange += new BELNETIA.Network.Repartee.VMInterface.VmClient.StateChangeDelegate(_voiceMail_OnStateChange);
                    }

                    // make sure we have a box
                    if (String.IsNullOrEmpty(box))
                    {
                        Log("BelnetiaDevice.VmOpen: Mailbox is blank");
                    }
                    else
                        if (!_voiceMail.SessionIsOpen)
                        {
                            try
                            {
                                Log("BelnetiaDevice.VmOpen: Opening box " + box);
                                // A null password is replaced by an empty string before
                                // OpenSession is called.
                                if (String.IsNullOrEmpty(password))
                                {
                                    Log("no password");
                                    password = string.Empty;
                                }
                            }
                            catch (System.Exception ex)
                            {
                                Log("BelnetiaDevice.VmOpen Error: " + ex.Message);
                            }
                            if (_voiceMail.OpenSession(box, password))
                            {
                                _signedIn = true;
                                Log("BelnetiaDevice: Signed In" );
                                if (!ServerMode)
                                {
                                    // These steps run only after a successful sign-in and outside
                                    // server mode. The FileClient created here is what
                                    // VmPlayMessage needs in order to download voice files.
                                    GetGreetings();
                                    _activeGreeting = _voiceMail.UsersInfo.GetUserGreeting();
                                    // Connects to the same address and port as the VmClient.
                                    _fileClient = new FileClient(IPAddress.Parse(m_settings.BelnetiaAddress), Convert.ToInt32(m_settings.BelnetiaPort));
                                    tempDir = Path.GetTempPath();
                                }
                                rv = true;
                            }
                            else Disconnect();
                        }
                }
            }
            catch (System.Exception ex)
            {
                // Invalid credentials map to a localized text. Any other message is cut after its
                // last '>', so "a>b>Timeout" becomes "Timeout". Disconnect then drops the
                // half-built client so that the next VmOpen starts over.
                Log("BelnetiaDevice.VmOpen Error: " + ex.Message);
                if (OnVmDoneWaiting != null)
                {
                    if (ex is VmInvalidCredentialsException)
                        OnVmDoneWaiting.Invoke(Constants.Strings.GetString("VM_InvalidCredentials"));
                    else
                    {
                        string sMsg = ex.Message;
                        int pos = sMsg.LastIndexOf(">");
                        if (pos >= 0)
                            sMsg = sMsg.Substring(pos+1);
                        OnVmDoneWaiting.Invoke(sMsg);
                    }
                }
                Disconnect();
            }
            return rv;
        }

        /// <summary>
        /// Needs a player, a FileClient and a PlaybackInfo for msgNo, which LogMsg adds during a
        /// rebuild; otherwise it returns false. The first play downloads and converts the file and
        /// caches its local name, and later plays reuse that file. Returns true once the file is
        /// handed to the player and the timer is running.
        /// </summary>
        bool IVoiceMail.VmPlayMessage(int msgNo)
        {
            bool rv = false;
            try
            {
                if (m_client != null && _fileClient != null)
                {
                    // A message without voice, or one not yet loaded, has no entry here and falls
                    // through to return false.
                    if (MessageFileInfos.Count > 0 && MessageFileInfos.ContainsKey(msgNo))
                    {
                        // An empty LocalFilename means the file has not been downloaded yet.
                        if (((PlaybackInfo)MessageFileInfos[msgNo]).LocalFilename == string.Empty)
                        {
                            try
                            {
                                if (OnVmWaiting != null) OnVmWaiting.Invoke(Constants.Strings.GetString("VM_Downloading"));
                                // The file length is found by seeking to the end and reading the
                                // position, then the read position is rewound to the start.
                                RemoteFile rf = _fileClient.GetRemoteFile(((PlaybackInfo)MessageFileInfos[msgNo]).RemoteFilename);
                                rf.Open(FileMode.Open, FileAccess.Read, true);
                                rf.Seek(0, SeekOrigin.End);
                                int size = rf.Tell();
                                rf.Seek(0, SeekOrigin.Begin);
                                Bytestream data = new Bytestream();
                                int readSize = -1;
                                // Reads 4096-byte chunks while bytes remain. readSize holds the
                                // stream size before the last read, so a read that adds nothing
                                // also stops the loop. For example, 10000 bytes takes three reads
                                // as size goes from 10000 to 5904, 1808 and -2288.
                                while (size > 0 && data.Size > readSize)
                                {
                                    readSize = data.Size;
                                    data.Write(rf.Read(4096).Bytes);
                                    size -= 4096;
                                }
                                rf.Close();

                                // Rewinds the downloaded stream so the converter reads from its
                                // first byte.
                                data.ResetPosition();
                                BELNETIA.Network.Repartee.Vox.VoxConverter converter = new BELNETIA.Network.Repartee.Vox.VoxConverter(16, 0);
                                Bytestream bwave = converter.Convert12BitVoxTo16BitWave(data);
                                Bytestream pcm = new Bytestream();
                                // The header is written before the samples, so the temp file is a
                                // complete WAV image. bwave.Size / 2 counts its 2-byte units; for
                                // example, 16000 bytes gives 8000.
                                BELNETIA.Network.Repartee.Vox.WaveHeader header = new BELNETIA.Network.Repartee.Vox.WaveHeader(8000, 16, 1, (int)bwave.Size / 2);
                                pcm.Write(header.Bytes);
                                pcm.Write(bwave.Bytes);
                                // Only the random name is stored, and Path.Combine with tempDir
                                // rebuilds the full path when the file is played and when
                                // Disconnect deletes it.
                                tempFileName = Path.GetRandomFileName();
                                File.WriteAllBytes(Path.Combine(tempDir, tempFileName), pcm.Bytes);
                                ((PlaybackInfo)MessageFileInfos[msgNo]).LocalFilename = tempFileName;
                                if (OnVmDoneWaiting != null) OnVmDoneWaiting.Invoke(string.Empty);
                            }
                            catch (System.Exception ex)
                            {
                                Log("BelnetiaDevice.VmPlayMessage Error: " + ex.Message);
                                // The timer starts even though nothing was played. Its next tick
                                // finds no playback in progress and raises OnVmPlayFinished.
                                // LocalFilename stays empty, so the next call tries the download
                                // again.
                                tmrPlayback.Start();
                                if (OnVmDoneWaiting != null) OnVmDoneWaiting.Invoke(
                                    string.Format("{0} {1}", 
                                                    Constants.Strings.GetString("VM_CantPlay"), 
                                                    Constants.Strings.GetString("VM_Unreachable")));
                                return rv;
                            }
                        }
                        // Set before PlaybackShow so that the timer tick knows which message to
                        // mark as opened.
                        PlayingMsgNo = msgNo;
                        m_client.PlaybackShow(Path.Combine(tempDir, ((PlaybackInfo)MessageFileInfos[msgNo]).LocalFilename), ((PlaybackInfo)MessageFileInfos[msgNo]).Title);
                        tmrPlayback.Start();
                        rv = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.VmPlayMessage Error: " + ex.Message);
            }
            return rv;
        }

        /// <summary>
        /// Sets the OPEN bit on the server copy only when it is not already set; for example, 0x9
        /// becomes 0x89. Returns false if the message is not cached, is already open, or the update
        /// throws. Attributes are changed between Lock and Unlock and written with Put.
        /// </summary>
        private bool VmSetMessagePlayed(int msgNo)
        {
            bool rv = false;
            try
            {
                RMI.Message msg = FindMsgByID(msgNo);
                if (msg != null && ((msg.Attributes & (uint)MSGATT.MSGATTOPEN) == 0))
                {
                    msg.Lock();
                    msg.Attributes |= (uint)MSGATT.MSGATTOPEN;
                    msg.Put();
                    msg.Unlock();
                    rv = true;
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.VmSetMessagePlayed Error: " + ex.Message);
            }
            return rv;
        }

        /// <summary>
        /// Greeting 0 or below changes nothing but still returns true, because list index 0 is "do
        /// not change". Greeting n sends n-1, so 3 selects server greeting 2.
        /// </summary>
        bool IVoiceMail.VmSetActiveGreeting(int greeting)
        {
            bool rv = false;
            try
            {
                if (greeting > 0)
                {
                    // The epoch DateTime has Unspecified kind, and ToLocalTime treats that as UTC.
                    // Subtracting it from DateTime.Now therefore gives the current Unix time in
                    // seconds, which is passed as the expiration value.
                    TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime();
                    long expirationTime = (long)t.TotalSeconds;
                    _voiceMail.UsersInfo.SetUserGreeting((short)(greeting - 1), expirationTime);
                }
                rv = true;
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.VmSetActiveGreeting Error: " + ex.Message);
            }
            return rv;
        }

        /// <summary>
        /// Sets OPEN and ARCHIVED and clears NEW, so 0x9 becomes 0x8A. An already archived message
        /// is left untouched and returns false, which sends the "can't archive" text through
        /// OnVmDoneWaiting, as an unknown msgNo or an error does.
        /// </summary>
        bool IVoiceMail.VmSetMessageRead(int msgNo)
        {
            bool rv = false;
            try
            {
                if (OnVmWaiting != null) OnVmWaiting.Invoke(Constants.Strings.GetString("VM_Archiving"));
                RMI.Message msg = FindMsgByID(msgNo);
                if (msg != null && ((msg.Attributes & (uint)MSGATT.MSGATTARCHIVED) == 0))
                {
                    msg.Lock();
                    msg.Attributes |= (uint)MSGATT.MSGATTOPEN;
                    msg.Attributes |= (uint)MSGATT.MSGATTARCHIVED;
                    msg.Attributes &= ~(uint)MSGATT.MSGATTNEW;
                    msg.Put();
                    msg.Unlock();
                    rv = true;
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.VmSetMessageRead Error: " + ex.Message);
            }
            if (rv)
            {
                if (OnVmDoneWaiting != null) OnVmDoneWaiting.Invoke(string.Empty);
            }
            else
            {
                if (OnVmDoneWaiting != null) OnVmDoneWaiting.Invoke(string.Format("{0} {1}",
                    Constants.Strings.GetString("VM_CantArchive"),
                    Constants.Strings.GetString("VM_Unreachable")));
            }
            return rv;
        }
        #endregion
}

    #region PlaybackInfo Class
    /// <summary>
    /// Per-message download state. LocalFilename starts empty and, once downloaded, holds the temp
    /// file name relative to tempDir. RemoteFilename is the server voice file, and Title is shown
    /// by the player.
    /// </summary>
    class PlaybackInfo
    {
        private string _localFilename;
        private string _remoteFilename;
        private string _title;
        public PlaybackInfo(string filename, string title)
        {
            _localFilename = String.Empty;
            _remoteFilename = filename;
            _title = title;
        }
        public string LocalFilename
        {
            get { return _localFilename; }
            set { _localFilename = value; }
        }
        public string RemoteFilename
        {
            get { return _remoteFilename; }
            set { _remoteFilename = value; }
        }
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
    }
    #endregion

    public partial class BelnetiaDevice
    {
        /// <summary>
        /// Server message count from the last read. GetAllMessages uses it as the number of cursor
        /// steps, and ReturnMessageInfos reports it as MsgCount.
        /// </summary>
        private short msgCount = 0;
        internal bool _signedIn = false;
        internal VmClient _voiceMail = null;
        private string _lastError = String.Empty;
        /// <summary>
        /// The call last seen through OnNewCall, or null once a state change or a following call
        /// ends it.
        /// </summary>
        private BELNETIA.Network.Repartee.VMInterface.Call currentCall = null;
        private CallerInfo currentCallerInfo = null;
        /// <summary>
        /// Holds the message fetched by GetFirstMessage, which GetAllMessages adds as the first
        /// list entry.
        /// </summary>
        private RMI.Message currentRmiMsg = null;
        private FileClient _fileClient = null;
        /// <summary>
        /// Player used for playback. It is null for both constructors that pass null, and
        /// VmPlayMessage then returns false.
        /// </summary>
        private IVmPlayer m_client = null;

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
        /// <summary>
        /// No player and not server mode, so VmOpen subscribes to all events but nothing can be
        /// played.
        /// </summary>
        public BelnetiaDevice()
            : this((IVmPlayer)null)
        {
        }
        /// <summary>
        /// Server mode with the given address and port and no player.
        /// </summary>
        public BelnetiaDevice(string belnetiaAddress, string belnetiaPort)
            : this((IVmPlayer)null)
        {
            ServerMode = true;
            this.m_settings.BelnetiaAddress = belnetiaAddress;
            this.m_settings.BelnetiaPort = belnetiaPort;
        }
        /// <summary>
        /// The timer handler is subscribed once per instance. A non-null player also supplies the
        /// connection settings.
        /// </summary>
        public BelnetiaDevice(IVmPlayer client)
        {
            tmrPlayback.Elapsed += new ElapsedEventHandler(tmrPlayback_Elapsed);
            m_client = client;
            if (client != null)
                Settings = m_client.BelnetiaSettings;

        }
        /// <summary>
        /// Stops the timer first so that one finished playback yields a single OnVmPlayFinished. It
        /// then marks the played message opened and clears PlayingMsgNo, so a later tick with no
        /// play pending marks nothing.
        /// </summary>
        void tmrPlayback_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (!m_client.PlaybackInProgress)
                {
                    tmrPlayback.Stop();
                    if (OnVmPlayFinished != null)
                        OnVmPlayFinished();
                    if (PlayingMsgNo >= 0)
                    {
                        VmSetMessagePlayed(PlayingMsgNo);
                        PlayingMsgNo = -1;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.tmrPlayback_Elapsed Error: " + ex.Message);
            }
        }
        /// <summary>
        /// This handler and the entity, timeout, sign-in and shutdown handlers below are subscribed
        /// but have empty bodies.
        /// </summary>
        void _voiceMail_OnCommandResult(CommandCode resultCode, CommandResultCode result, BELNETIA.Network.Repartee.VMInterface.Call call)
        {
        }
        /// <summary>
        /// Disconnect clears the client before listeners are told, so a VmOpen made from an
        /// OnVmConnectionEnded handler builds a new client.
        /// </summary>
        void _voicemail_OnConnectionEnded(ConnectionEndedReason reason)
        {
            try
            {
                Log(String.Format("BelnetiaDevice: Connection Closed: Reason={0}", reason.ToString()));
                Disconnect();
                if (OnVmConnectionEnded != null) OnVmConnectionEnded();
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice._voicemail_OnConnectionEnded Error: " + ex.Message);
            }
        }
        void _voiceMail_OnEntityAdded(ObjectID ID)
        {
        }
        void _voiceMail_OnEntityDeleted(ObjectID ID)
        {
        }
        void _voiceMail_OnEntityKill(ObjectID ID)
        {
        }
        void _voiceMail_OnEntityModified(ObjectID ID)
        {
        }
        /// <summary>
        /// Raises OnVmConnectionEnded with no disconnect of its own.
        /// </summary>
        void _voicemail_OnMailObjectChange()
        {
            try
            {
                if (OnVmConnectionEnded != null) OnVmConnectionEnded();
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice._voicemail_OnMailObjectChange Error: " + ex.Message);
            }
        }
        /// <summary>
        /// The ID is ignored; any added message triggers a full reload on a background thread so
        /// that the server event thread is not blocked.
        /// </summary>
        void _voiceMail_OnMessageAdded(ObjectID ID)
        {
            try
            {
                Thread th = new Thread(new ThreadStart(this.ReloadMessages));
                th.IsBackground = true;
                th.Start();
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice._voiceMail_OnMessageAdded Error: " + ex.Message);
            }
        }
        /// <summary>
        /// A deletion on the server also reloads the whole list, which drops the message from
        /// _messages.
        /// </summary>
        void _voiceMail_OnMessageDeleted(ObjectID ID)
        {
            try
            {
                Thread th = new Thread(new ThreadStart(this.ReloadMessages));
                th.IsBackground = true;
                th.Start();
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice._voiceMail_OnMessageDeleted Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Modifications, for example attribute changes made by VmSetMessageRead, are picked up by
        /// a full reload.
        /// </summary>
        void _voiceMail_OnMessageModified(ObjectID ID)
        {
            try
            {
                Thread th = new Thread(new ThreadStart(this.ReloadMessages));
                th.IsBackground = true;
                th.Start();
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice._voiceMail_OnMessageModified Error: " + ex.Message);
            }
        }
        /// <summary>
        /// If a previous call is still recorded, it is treated as ended first: the list reloads and
        /// OnVmMessageEnd is raised before the new call is stored.
        /// </summary>
        void _voiceMail_OnNewCall(BELNETIA.Network.Repartee.VMInterface.Call call, CallerInfo callerInfo)
        {
            try
            {
                if (currentCall != null)
                {
                    Thread th = new Thread(new ThreadStart(this.ReloadMessages));
                    th.IsBackground = true;
                    th.Start();
                    currentCall = null;
                    if (OnVmMessageEnd != null) OnVmMessageEnd();
                }
                currentCall = call;
                currentCallerInfo = callerInfo;
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice._voiceMail_OnNewCall Error: " + ex.Message);
            }
        }
        void _voiceMail_OnNotifyTimeout(ObjectID ID)
        {
        }
        void _voiceMail_OnRciEntitySignIn(ObjectID ID)
        {
        }
        void _voiceMail_OnRciEntitySignOut(ObjectID ID)
        {
        }
        void _voiceMail_OnRmiEntitySignIn(ObjectID ID)
        {
        }
        void _voiceMail_OnRmiEntitySignOut(ObjectID ID)
        {
        }
        void _voiceMail_OnRmiShutdown(ObjectID ID)
        {
        }
        /// <summary>
        /// The listed codes that only break are ignored. Code 465, code 600 and every code not
        /// listed end the current call: a reload is started, currentCall is cleared and
        /// OnVmMessageEnd is raised.
        /// </summary>
        void _voiceMail_OnStateChange(uint newState, BELNETIA.Network.Repartee.VMInterface.Call call)
        {
            try
            {
                switch (newState)
                {
                    case 465:
                        Thread th1 = new Thread(new ThreadStart(this.ReloadMessages));
                        th1.IsBackground = true;
                        th1.Start();
                        currentCall = null;
                        if (OnVmMessageEnd != null) OnVmMessageEnd();
                        break;
                    case 420:
                        break;
                    case 600:
                        Thread th = new Thread(new ThreadStart(this.ReloadMessages));
                        th.IsBackground = true;
                        th.Start();
                        currentCall = null;
                        if (OnVmMessageEnd != null) OnVmMessageEnd();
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
                        {
                            Thread th2 = new Thread(new ThreadStart(this.ReloadMessages));
                            th2.IsBackground = true;
                            th2.Start();
                            currentCall = null;
                            if (OnVmMessageEnd != null) OnVmMessageEnd();
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice._voiceMail_OnStateChange Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Tears down in order: FileClient, then temp WAV files and playback entries (outside
        /// server mode), then event handlers, session and client, and finally the signed-in flag.
        /// Each part is guarded by a null or mode check, so calling it again after a teardown finds
        /// nothing left to do. A failed file delete is logged without stopping the loop.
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
                if (!ServerMode)
                {
                    foreach (DictionaryEntry d in MessageFileInfos)
                    {
                        if (((PlaybackInfo)d.Value).LocalFilename != string.Empty)
                        {
                            try
                            {
                                File.Delete(Path.Combine(tempDir, ((PlaybackInfo)d.Value).LocalFilename));
                            }
                            catch (System.Exception ex)
                            {
                                Log("BelnetiaDevice.Disconnect Error: " + ex.Message);
                            }
                        }
                    }
                    MessageFileInfos.Clear();
                }
                if (_voiceMail != null)
                {
                    if (!ServerMode)
                    {
                        // Removal with a new delegate instance works because delegates compare
                        // equal when they share target and method.
                        _voiceMail.OnCommandResult -= new BELNETIA.Network.Repartee.VMInterface.VmClient.CommandResultDelegate(_voiceMail_OnCommandResult);
                        _voiceMail.OnEntityAdded -= new BELNETIA.Network.Repartee.VMInterface.VmClient.EntityAddedDelegate(_voiceMail_OnEntityAdded);
                        _voiceMail.OnEntityDeleted -= new BELNETIA.Network.Repartee.VMInterface.VmClient.EntityDeletedDelegate(_voiceMail_OnEntityDeleted);
                        _voiceMail.OnEntityKill -= new BELNETIA.Network.Repartee.VMInterface.VmClient.EntityKillDelegate(_voiceMail_OnEntityKill);
                        _voiceMail.OnEntityModified -= new BELNETIA.Network.Repartee.VMInterface.VmClient.EntityModifiedDelegate(_voiceMail_OnEntityModified);
                        _voiceMail.OnMessageAdded -= new BELNETIA.Network.Repartee.VMInterface.VmClient.MessageAddedDelegate(_voiceMail_OnMessageAdded);
                        _voiceMail.OnMessageDeleted -= new BELNETIA.Network.Repartee.VMInterface.VmClient.MessageDeletedDelegate(_voiceMail_OnMessageDeleted);
                        _voiceMail.OnMessageModified -= new BELNETIA.Network.Repartee.VMInterface.VmClient.MessageModifiedDelegate(_voiceMail_OnMessageModified);
                        _voiceMail.OnNewCall -= new BELNETIA.Network.Repartee.VMInterface.VmClient.NewCallDelegate(_voiceMail_OnNewCall);
                        _voiceMail.OnNotifyTimeout -= new BELNETIA.Network.Repartee.VMInterface.VmClient.NotifyTimeoutDelegate(_voiceMail_OnNotifyTimeout);
                        _voiceMail.OnRciEntitySignIn -= new BELNETIA.Network.Repartee.VMInterface.VmClient.RciEntitySignInDelegate(_voiceMail_OnRciEntitySignIn);
                        _voiceMail.OnRciEntitySignOut -= new BELNETIA.Network.Repartee.VMInterface.VmClient.RciEntitySignOutDelegate(_voiceMail_OnRciEntitySignOut);
                        _voiceMail.OnRmiEntitySignIn -= new BELNETIA.Network.Repartee.VMInterface.VmClient.RmiEntitySignInDelegate(_voiceMail_OnRmiEntitySignIn);
                        _voiceMail.OnRmiEntitySignOut -= new BELNETIA.Network.Repartee.VMInterface.VmClient.RmiEntitySignOutDelegate(_voiceMail_OnRmiEntitySignOut);
                        _voiceMail.OnRmiShutdown -= new BELNETIA.Network.Repartee.VMInterface.VmClient.RmiShutdownDelegate(_voiceMail_OnRmiShutdown);
                        _voiceMail.OnStateChange -= new BELNETIA.Network.Repartee.VMInterface.VmClient.StateChangeDelegate(_voiceMail_OnStateChange);
                    }
                    _voiceMail.OnConnectionEnded -= new BELNETIA.Network.Repartee.VMInterface.VmClient.EndConnectionDelegate(_voicemail_OnConnectionEnded);
                    if (_voiceMail.SessionIsOpen)
                    {
                        _voiceMail.CloseSession();
                    }
                    _voiceMail.Dispose();
                    _voiceMail = null;
                    _signedIn = false;
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.Disconnect Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Linear scan of the cached list. The first entry whose record number matches wins, and
        /// null means not found.
        /// </summary>
        private RMI.Message FindMsgByID(int msgNo)
        {
            RMI.Message rv = null;
            try
            {
                for (int n = 0; n < _messages.Count; n++)
                {
                    if ((int)_messages[n].ID.RecordNumber == msgNo)
                    {
                        rv = _messages[n];
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.FindMsgByID Error: " + ex.Message);
            }
            return rv;
        }
        /// <summary>
        /// Rebuilds _messages from the server cursor, first message then msgCount-1 next ones, and
        /// tallies attribute bits. For attributes 0x1, 0x82 and 0x89 the counts are 2 new, 1
        /// archived, 2 open and 1 urgent. A failed next read stops the walk, but the partial list
        /// and counts are still reported.
        /// </summary>
        private void GetAllMessages()
        {
            try
            {
                Thread.Sleep(10);
                // This local copy shadows the field and is counted down as the cursor advances.
                int msgCount = (int)this.msgCount;
                VmMessageCountArgs counts = new VmMessageCountArgs();
                _messages.Clear();
                if (msgCount > 0)
                {
                    GetFirstMessage();
                    _messages.Add(currentRmiMsg);
                    if ((currentRmiMsg.Attributes & (uint)MSGATT.MSGATTNEW) != 0) counts.Count++;
                    if ((currentRmiMsg.Attributes & (uint)MSGATT.MSGATTARCHIVED) != 0) counts.ArchiveCount++;
                    if ((currentRmiMsg.Attributes & (uint)MSGATT.MSGATTOPEN) != 0) counts.OpenCount++;
                    if ((currentRmiMsg.Attributes & (uint)MSGATT.MSGATTURGENT) != 0) counts.UrgentCount++;
                    msgCount--;
                    for(; msgCount > 0; msgCount--)
                    {
                        try
                        {
                            RMI.Message msg = _voiceMail.MessageManager.GetNextMessage();
                            if ((msg.Attributes & (uint)MSGATT.MSGATTNEW) != 0) counts.Count++;
                            if ((msg.Attributes & (uint)MSGATT.MSGATTARCHIVED) != 0) counts.ArchiveCount++;
                            if ((msg.Attributes & (uint)MSGATT.MSGATTOPEN) != 0) counts.OpenCount++;
                            if ((msg.Attributes & (uint)MSGATT.MSGATTURGENT) != 0) counts.UrgentCount++;
                            LogMsg(msg);
                            _messages.Add(msg);
                        }
                        catch (System.Exception ex)
                        {
                            Log("BelnetiaDevice.GetAllMessages Error: failed to cast object to RMIMSG: " + ex.Message);
                            break;
                        }
                    }
                }
                if (OnVmMessageCount != null) OnVmMessageCount(counts);
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.GetAllMessages Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Fetches the first message into currentRmiMsg. Logging it also registers its
        /// PlaybackInfo; errors are only logged.
        /// </summary>
        private void GetFirstMessage()
        {
            try
            {
                currentRmiMsg = _voiceMail.MessageManager.GetFirstMessage();
                LogMsg(currentRmiMsg);
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.GetFirstMessage Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Builds 11 fixed localized names rather than reading names from the server. Entry 0 must
        /// stay the "do not change" choice for the index offset in VmSetActiveGreeting.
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
            catch (System.Exception ex)
            {
                Log("GetGreetings Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Prefixes each line with Extension, and falls back to the console if the logger throws.
        /// </summary>
        private void Log(string s)
        {
            try
            {
                LogUtil.Log("{0} {1}", Extension, s);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Log: " + ex.Message);
            }
        }
        /// <summary>
        /// Logs one tab-separated line (date, time, phone, name or "Unknown Caller", length) plus
        /// four attribute lines. It also registers the PlaybackInfo, so only messages passed
        /// through here can be played. 1234 deciseconds gives 2 minutes and 3 seconds, shown as
        /// "02:03"; with "mm", 60 minutes shows as "00".
        /// </summary>
        private void LogMsg(RMI.Message msg)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(msg.Sent.ToString("d"));
                sb.Append('\x09');
                sb.Append(msg.Sent.ToString("t"));
                sb.Append('\x09');
                sb.Append(msg.Sender.Phone);
                sb.Append('\x09');
                string sSender = string.Empty;
                sSender = msg.Sender.Name;
                if (sSender.Length > 0)
                {
                    sb.Append(sSender);
                }
                else
                {
                    sb.Append("Unknown Caller");
                }
                sb.Append('\x09');
                int minutes = (int)(msg.VoiceLengthDeciseconds / 600);
                int seconds = (int)((msg.VoiceLengthDeciseconds % 600) / 10);
                TimeSpan startTime = new TimeSpan(0, minutes, seconds);
                DateTime t = new DateTime(startTime.Ticks);
                sb.Append(t.ToString("mm:ss"));
                Log(sb.ToString());
                if ((msg.Attributes & (uint)MSGATT.MSGATTARCHIVED) == (uint)MSGATT.MSGATTARCHIVED)
                    Log("ARCHIVED");
                else
                    Log("Not ARCHIVED");
                if ((msg.Attributes & (uint)MSGATT.MSGATTNEW) == (uint)MSGATT.MSGATTNEW)
                    Log("NEW");
                else
                    Log("Not NEW");
                if ((msg.Attributes & (uint)MSGATT.MSGATTOPEN) == (uint)MSGATT.MSGATTOPEN)
                    Log("OPEN");
                else
                    Log("Not OPEN");
                if ((msg.Attributes & (uint)MSGATT.MSGATTURGENT) == (uint)MSGATT.MSGATTURGENT)
                    Log("URGENT");
                else
                    Log("Not URGENT");

                Log("LogMsg: msg.ID.RecordNumber = " + msg.ID.RecordNumber.ToString());
                if (msg.VoiceLengthDeciseconds > 0)
                {
                    // Existing entries are kept so that a downloaded LocalFilename survives
                    // reloads. The title falls back from sender name to phone.
                    if (!MessageFileInfos.ContainsKey((int)msg.ID.RecordNumber))
                    {
                        if (msg.Sender.Name.Length > 0)
                        {
                            MessageFileInfos.Add((int)msg.ID.RecordNumber,
                            new PlaybackInfo(msg.VoiceFilename, msg.Sender.Name));
                        }
                        else
                        {
                            MessageFileInfos.Add((int)msg.ID.RecordNumber,
                            new PlaybackInfo(msg.VoiceFilename, msg.Sender.Phone));
                        }
                    }
                }
                else
                {
                    Log("no message file");
                }
            }
            catch (System.Exception ex)
            {
                Log("LogMsg Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Runs on a background thread under lockObject and only while signed in. It rereads the
        /// count: above zero rebuilds through GetAllMessages, otherwise clears the list and reports
        /// empty counts. A failed count read leaves 0 and is treated as an empty mailbox.
        /// </summary>
        private void ReloadMessages()
        {
            try
            {
                Thread.Sleep(10);
                lock (lockObject)
                {
                    if (_signedIn)
                    {
                        msgCount = 0;
                        // get the message count
                        try
                        {
                            ushort count = _voiceMail.MessageManager.MessageCount;
                            msgCount = (short)count;
                        }
                        catch (System.Exception)
                        {
                        }
                        if (msgCount > 0)
                        {
                            GetAllMessages();
                        }
                        else
                        {
                            _messages.Clear();
                            if (OnVmMessageCount != null) OnVmMessageCount(new VmMessageCountArgs());
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.ReloadMessages Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Builds VmMessageArgs from the cache under lockObject. A subject starting with "FW:"
        /// (case-sensitive) puts the sender in the Origin fields and leaves the Caller fields
        /// empty. Length is truncated to whole seconds (1234 deciseconds gives 123). Times are
        /// copied to the second, and OriginTime keeps its default value if OriginalSent does not
        /// form a valid DateTime.
        /// </summary>
        private void ReturnMessageInfos()
        {
            try
            {
                Thread.Sleep(10);
                lock (lockObject)
                {
                    VmMessageArgs args = new VmMessageArgs();
                    args.MsgCount = msgCount;
                    // The array is sized from _messages.Count, which the loop also walks. msgCount
                    // comes from a different read of the server.
                    args.Messages = new VmMessageInfo[_messages.Count];
                    for (int n = 0; n < _messages.Count; n++)
                    {
                        VmMessageInfo info = new VmMessageInfo();
                        RMI.Message msg = _messages[n];
                        string subject = msg.Subject;
                        bool bForwarded = (subject.StartsWith("FW:"));
                        if (!bForwarded)
                        {
                            string sPhone = msg.Sender.Phone;
                            info.CallerID = sPhone;
                            string sName = msg.Sender.Name;
                            info.CallerName = sName;
                            info.OriginCallerID = string.Empty;
                            info.OriginCallerName = string.Empty;
                        }
                        else
                        {
                            string sPhone = msg.Sender.Phone;
                            info.OriginCallerID = sPhone;
                            string sName = msg.Sender.Name;
                            info.OriginCallerName = sName;
                            info.CallerID = string.Empty;
                            info.CallerName = string.Empty;
                        }
                        info.IsUnread = ((msg.Attributes & (uint)MSGATT.MSGATTNEW) == 0) ? false : true;
                        info.IsOpen = ((msg.Attributes & (uint)MSGATT.MSGATTOPEN) == 0) ? false : true;
                        info.IsUrgent = ((msg.Attributes & (uint)MSGATT.MSGATTURGENT) == 0) ? false : true;
                        info.IsArchived = ((msg.Attributes & (uint)MSGATT.MSGATTARCHIVED) == 0) ? false : true;
                        info.Length = (int)(msg.VoiceLengthDeciseconds / 10);
                        info.MessageNo = (int)msg.ID.RecordNumber;
                        info.MessageTime = new DateTime(msg.Sent.Year, msg.Sent.Month, msg.Sent.Day, msg.Sent.Hour, msg.Sent.Minute, msg.Sent.Second);
                        try
                        {
                            info.OriginTime = new DateTime(msg.OriginalSent.Year, msg.OriginalSent.Month, msg.OriginalSent.Day, msg.OriginalSent.Hour, msg.OriginalSent.Minute, msg.OriginalSent.Second);
                        }
                        catch (System.Exception)
                        {
                        }
                        args.Messages[n] = info;
                    }
                    if (OnVmMessageInfo != null) OnVmMessageInfo(args);
                }
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.ReturnMessageInfos Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Does nothing besides returning true.
        /// </summary>
        public bool EndMonitor()
        {
            bool rv = false;
            try
            {
                rv = true;
            }
            catch (System.Exception ex)
            {
                Log("BelnetiaDevice.EndMonitor Error: " + ex.Message);
            }
            return rv;
        }
    }
}
