/*
 * Connects a CTI client to a remote voicemail server through a ReparteeVm session and exposes it
 * through the IVoiceMail interface. VmOpen builds the connection from settings, subscribes to the
 * server's events and signs in. Call-state events track the current call, and most call endings
 * start a background reload: it counts messages, reads each one as a packed RMIMSG byte image into
 * the _messages cache, and raises OnVmMessageCount. Message info, deletion, playback and
 * read-marking look up entries in that cache by record number and send serialized structs back to
 * the server. Playback uses a SimpleSound player that a half-second timer polls until the sound
 * stops; the timer then raises OnVmPlayFinished and marks the message read.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Net;

using System.Net.Sockets;
using System.Timers;

using ElriNia;
using TorvoTix.UdpEvent;

using PelraVio.Network.RFW;
using PelraVio.Network.RFW.ReparteeRPC;
using PelraVio.Network.RFW.ReparteeVMInterface;
using PelraVio.ViewCall.RFW.RFWService;
using static PelraVio.Network.RFW.ReparteeVMInterface.Defs.Enums;

namespace CtiClientCommon
{
    /// <summary>
    /// Adapts the ReparteeVm session to IVoiceMail. Members this server path does not support
    /// return false without contacting the server, so callers must read a false result as "not
    /// done" rather than as an error report.
    /// </summary>
    public class BelnetiaDevice : IVoiceMail
    {
	    #region RMI Message structs
		
        //   Be aware that in using these structs, you will have to perform a Marshal.PtrToStructure() 
        //   into the appropriate struct pointer depending on the field type being accessed. This is
        //   also true for any data which is being passed to a function as a pointer to an object.

        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct RMIOBJECTID 
        {
            /// <summary>
            /// With Pack=1 this struct is six bytes (2 + 4), with no padding between the fields.
            /// VmDeleteMessage and SetAttributes send exactly these six bytes as a message's object
            /// id.
            /// </summary>
            public ushort wType;			// subscriber or mailbox
            /// <summary>
            /// FindMsgByID, VmDeleteMessage and ReturnMessageInfos cast this value to int and use
            /// it as the public message number.
            /// </summary>
            public uint lRecord;			// Record number in the database
        }

        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public unsafe struct RMIPERMID 
        {
            /// <summary>
            /// Eight bytes that are carried through unchanged. No code here reads them; they travel
            /// in and out only as part of ENTINFO and RMIMSG.
            /// </summary>
            fixed byte aData[8];
        }

        /// <summary>
        /// Every part is one byte. Each reader adds 1900 to year before building a DateTime, so the
        /// byte is an offset from 1900. A zero or out-of-range month or day makes the DateTime
        /// constructor throw.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct RMIDATETIME 
        {
            public byte  year;
            public byte  month;
            public byte  day;
            public byte  hour;
            public byte  minute;
            public byte  second;
        }
	
        //	Passed to the A_PROC_COMPLETE_MSG.
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct A_MSG_ADD_CNT 
        {
            /// <summary>
            /// These fields are not read here, but their four bytes must stay in place, because
            /// RMIMSG's layout has to match the server's byte stream exactly.
            /// </summary>
            ushort cGroupMembersWhoGotTheFax;	//	cnt of group members who received the fax.
            ushort cGroupMembersWhoGotNothing;  //	cnt of group members who did not receive the fax.
        }

        /// <summary>
        /// Single-bit flags held in RMIMSG.attributes. This class tests and changes only NEW, OPEN
        /// and ARCHIVED.
        /// </summary>
        [Flags]
        private enum MSGATT : uint
        {
            MSGATTNEW                   = 0x0001,
            MSGATTARCHIVED              = 0x0002,
            MSGATTPRIVATE               = 0x0004,
            MSGATTURGENT                = 0x0008,
            MSGATTREPLY                 = 0x0010,
            MSGATTRECEIPT               = 0x0020,
            MSGATTFUTURE                = 0x0040,
            MSGATTOPEN                  = 0x0080,
            MSGATTEXTERNAL              = 0x0100,
            MSGATTRECEIPTREQUESTED      = 0x0200,
            MSGATTPUBLIC                = 0x0400,
            MSGATTINCOMING              = 0x0800,
        }

        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public unsafe struct ENTINFO 
        {
            /// <summary>
            /// Text fields are fixed byte arrays, not .NET strings. GetString copies the whole
            /// array and trims trailing NUL and space bytes. With Pack=1, ENTINFO totals 355 bytes:
            /// 128 + 64 + 128 + 11 of text, plus 6 + 6 + 8 + 4 for the ids and status.
            /// </summary>
            public fixed byte szName[RMI_NAMESIZE];	//name string
            public fixed byte szPhone[RMI_PHONESIZE];
            public fixed byte szVoiceName[RMI_NAMESIZE];	//Name as recorded by owner.
            public fixed byte szPersonalId[RMI_IDSIZE];	//personal identification number
            public RMIOBJECTID	objId;					//id of the object (subscriber or message)
            public RMIOBJECTID	objIdNetNode;			//id of the network node
            public RMIPERMID	permId;

            public uint         dwStatus;				// not currently used
        }

        /// <summary>
        /// The whole struct is 1565 bytes with Pack=1 (three 355-byte ENTINFOs, three 6-byte times,
        /// ids, attributes, text buffers and counters). RawDeserialize needs that many bytes after
        /// offset 2 of a server stream, and RawSerialize sends exactly this image back.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public unsafe struct RMIMSG 
        {
            public ENTINFO		entSender;
            public ENTINFO		entRecipient;
            public ENTINFO		entAgent;		// set if a mailbox can not be presented 
						                        // to the caller as an individual from which 
						                        // a message may be left (e.g. a distribution 
						                        // list).  The agent is then the person overseeing
						                        // the distribution list

            public RMIDATETIME  timeSubmitted;	// server time marked on message when left
            /// <summary>
            /// ReturnMessageInfos reports this value as MessageTime, and LogMsg prints it.
            /// </summary>
            public RMIDATETIME  timeSent;			// when sent to recipient's mailbox

	        // for FW:d messages, the date and time of the original message
            public RMIDATETIME  timeOrigSent;
	        // for restoring archived messages
            public RMIOBJECTID	objId;				// this objId and the permId are 
            public RMIPERMID	permId;				// set by the server then sent back on the unarchive command.

            /// <summary>
            /// Holds MSGATT bits. GetAllMessages counts a message as new when NEW is set, otherwise
            /// as archived when OPEN or ARCHIVED is set. VmSetMessageRead sets OPEN and ARCHIVED
            /// and clears NEW.
            /// </summary>
            public uint         attributes;			// flags indicating if message is private, urgent etc
            public short        cArchiveDays;		// the number of days to hold a message in the archive 
					                                // database zero if not archived. A message expires 
					                                // (is moved to the archive database) when timeSent 
					                                // Greater than the max age set by the subscriber for 
					                                // filing messages normally - (timeSent+MessageMaxAge)).
					                                // This is to allow messages in the outbox to be 
					                                // archived.
            public fixed byte szSubject[RMI_SUBJECT_SIZE];
            public fixed byte szVoiceFile[RMI_MAX_PATH];	// voice file name if applicable;
            /// <summary>
            /// ReturnMessageInfos divides this by 10 for VmMessageInfo.Length. LogMsg splits it by
            /// 600 into minutes and seconds.
            /// </summary>
            public uint  lVoiceLength;			// the duration in 100ths of a second, set ONLY by the Server when the message has been left 0 otherwise 

            // facsimile message specific data follows:

            public fixed byte szFaxFile[RMI_MAX_PATH];	// base file name of a fax message file
            public short        cFaxPages;			// if present the number of pages
            public fixed byte szSenderAccount[RMI_ACCTSIZE];// Account that sent the fax.
            public A_MSG_ADD_CNT fax_to_group_counters;	// For mail to group fax recipients, the counters 
						                                // are mainainted thru sequential messages, indicating 
						                                // which recipients received their fax envelopes.

            public uint         dwFreeDiskKBytes;    // This member is set by MsgPut(). It indicates the free disk space (in KB) available when the Message was put.
        }
	    #endregion

        #region enums and constants

        /// <summary>
        /// LogRmiError turns codes below RMIERR_NUMBER_OF_ERRS into these names; larger codes are
        /// logged as plain numbers.
        /// </summary>
        private enum RMIERR
        {
        RMIERR_OK = 0,               // no error
	        RMIERR_INVALSESHANDLE = 1,	    //invalid handle
	        RMIERR_NOMEM = 2,			    // out of memory
	        RMIERR_INVALPARAM = 3,		    // inavlid parameter passed
	        RMIERR_OPERATIONFAILED =4,   
	        RMIERR_OPERATIONUNAVAIL = 5,	// operation not available at this time
	        RMIERR_UNUSED=6,				// was: MEMORY_USED_FOR_DISK
	        RMIERR_DBACCESSERROR = 7,	    // Database access error -- possibly the database wasn't started correctly
	        RMIERR_NOTFOUND = 8,			// object not found
	        RMIERR_NOCONNECT = 9,		    // Could not connet to Voice Network Control
	        RMIERR_INVALPASSWORD = 10,	    // Invalid password
	        RMIERR_INVALENTITY =  11,	    // invalid RMi entity
	        RMIERR_MSGLOCKED= 12,		    // message is locked
	        RMIERR_PAIRLOCKED= 13,		    // utility pair locked
	        RMIERR_IDLOCKED =14,			// Id locked 
	        RMIERR_OBJECTLOCKED = 15,	    // RMI Object locked
	        RMIERR_BADVERSION = 16,		    // client and server versions incompatible
	        RMIERR_NEWSUBSCRIBER = 17,	    // client must change password
	        RMIERR_EXCEEDEDKEYLIMIT =18,	    // licenses exceeded with RMiSignIn.
	        RMIERR_NO_FAX_BOX= 19,		    // Attempted to send to a subscriber that doesn't have a public printer
	        RMIERR_BAD_PHONE_NUMBER = 20,    // The address for a fax box was bad.
	        RMIERR_CANNOT_DELIVER_FAX = 21,  // A fax was sent to a subscriber that didn't have seat assigned.
	        RMIERR_BAD_FAX_FILE_NAME = 22,   // A fax was either not there, or the original filename doesn't match.
	        RMIERR_BAD_PARAMETER = 23,	    // Some parameter passed to our routine was bad.
	        RMIERR_CANNOT_CONVERT = 24,	    // The fax conversion processes was not able to convert the file.
	        RMIERR_CANNOT_DEL_FAX_IN_PROGRESS = 25, // We can't delete this fax, since it is in progress.
	        RMIERR_HOTELGUEST = 26,		    // The hotel guest subscriber can not sign in.
	        RMIERR_SERVER_TIMEOUT = 27,      // >> New client side Error <<; used by client to tell app processing has timedout.
	        RMIERR_NUMBER_OF_ERRS = 28       // MUST BE THE LAST ERROR IN THE LIST ABOVE
        };

        // constants
        
        private const int RMI_MAX_PATH = 128;   
        /// <summary>
        /// These sizes set the lengths of the fixed buffers, and so the byte offsets of every later
        /// field. Changing one shifts the layout away from the server's stream.
        /// </summary>
        private const int RMI_SUBJECT_SIZE = 128;
        private const int RMI_PHONESIZE = 64;	// max size of phone number allows +64 for international
        private const int RMI_NAMESIZE = 128; 
        private const int RMI_ACCTSIZE = 64;	// size of the long distance account number allows 64 for international 
        private const int RMI_IDSIZE = 11;   	// max size of a personal id number
        private const int RMI_LREXTSIZE = 40; //long dist req org + dest
        
        #endregion

        #region public methods

        /// <summary>
        /// Only the timer handler is hooked here. _voiceMail and _sound stay null until VmOpen, and
        /// the timer runs only after VmPlayMessage starts it.
        /// </summary>
        public BelnetiaDevice()
        {
            tmrPlayback.Elapsed += new ElapsedEventHandler(tmrPlayback_Elapsed);
        }

        /// <summary>
        /// Asks the server to eavesdrop on the current call. Audio the server makes available
        /// arrives through OnPlaySoundCallback. True means only that no exception was thrown.
        /// </summary>
        public bool DoMonitor() 
        {
            bool result = false;

            try
            {
                // Stream mode is set before Eavesdrop so that any playback the callback starts
                // uses it. This line throws, and is caught, when VmOpen has not created _sound.
                _sound.UseStream = true;

                _voiceMail.Eavesdrop(currentCall, OnPlaySoundCallback);

                result = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.DoMonitor: " + ex.Message);
            }

            return result; 
        }
        
        /// <summary>
        /// Sends a hold request for the current call. The result reports only whether the call
        /// threw.
        /// </summary>
        public bool DoHold() 
        {
            bool result = false;

            try
            {
                _voiceMail.RequestHold(currentCall);

                result = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.DoHold: " + ex.Message);
            }

            return result; 
        }
        
        /// <summary>
        /// Requests the caller's spoken identification. Audio comes back through
        /// OnPlaySoundCallback, as with DoMonitor.
        /// </summary>
        public bool DoSayWho() 
        {
            bool result = false;

            try
            {
                _voiceMail.SayWhoItIs(currentCall, OnPlaySoundCallback);
                result = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.DoSayWho: " + ex.Message);
            }

            return result; 
        }
        
        /// <summary>
        /// Sends a take-call request for currentCall. Like the other Do methods, it returns true
        /// unless the request throws.
        /// </summary>
        public bool DoTakeCall() 
        {
            bool result = false;

            try
            {
                _voiceMail.TakeCall(currentCall);

                result = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.DoTakeCall: " + ex.Message);
            }

            return result; 
        }
        
        /// <summary>
        /// Passes an empty string as the second argument, so no extra text goes with the request.
        /// </summary>
        public bool DoTakeMessage() 
        {
            bool result = false;

            try
            {
                _voiceMail.TakeMessage(currentCall, "");

                result = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.DoTakeMessage: " + ex.Message);
            }

            return result; 
        }
        
        /// <summary>
        /// dest is passed to the server unchanged; nothing here checks its format.
        /// </summary>
        public bool DoTransfer(string dest) 
        {
            bool result = false;

            try
            {
                _voiceMail.Transfer(currentCall, dest);

                result = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.DoTransfer: " + ex.Message);
            }

            return result; 
        }

        /// <summary>
        /// Stops only an active sound thread. The result is true both when playback was stopped and
        /// when nothing was playing.
        /// </summary>
        public bool EndMonitor() 
        {
            bool result = false;

            try
            {
                if(_sound.IsPlaying)
                    _sound.EndSoundThread();

                result = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.EndMonitor: " + ex.Message);
            }

            return result; 
        }

        /// <summary>
        /// Handed to Eavesdrop and SayWhoItIs so that the server side can name a remote sound file
        /// to play. It returns whatever PlaySoundAsync reports, or false on an empty name or an
        /// exception.
        /// </summary>
        public bool OnPlaySoundCallback(string remoteSoundFilename)
        {
            LogUtil.Log("OnPlaySoundCallback...");

            // Rejects null or empty names before touching _sound, so the server cannot start an
            // empty playback this way.
            if (string.IsNullOrEmpty(remoteSoundFilename))
            {
                LogUtil.Log("Argument [remoteSoundFilename] can not be null or empty.");
                return false;
            }

            bool result = false;

            try
            {
                result = _sound.PlaySoundAsync(remoteSoundFilename);
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.OnPlaySoundCallback: " + ex.Message);
            }

            return result;
        }

        #endregion

        #region members

        /// <summary>
        /// VmOpen reads the address, port and mailbox id from these settings. Replacing them
        /// afterwards does not affect an open session.
        /// </summary>
        public BelnetiaVmSettings Settings
        {
            get { return m_settings; }
            set { m_settings = value; }
        }
      
        /// <summary>
        /// Holds BelnetiaAddress, BelnetiaPort and BelnetiaID, which VmOpen parses with
        /// IPAddress.Parse and Convert.ToInt32.
        /// </summary>
        internal BelnetiaVmSettings m_settings = new BelnetiaVmSettings();
        /// <summary>
        /// Returned by VmIsAvailable. This class never changes it.
        /// </summary>
        internal bool m_vmAvail = true;
        internal bool m_vmPlaying = false;

        /// <summary>
        /// A cache of the server's messages in list order. GetAllMessages and ReloadMessages fill
        /// it; FindMsgByID and ReturnMessageInfos read it. Entries are struct copies, so changing
        /// one changes nothing on the server.
        /// </summary>
        internal List<BelnetiaDevice.RMIMSG> _messages = new List<BelnetiaDevice.RMIMSG>();
        internal VmMessageArgs _messageArgs;
        /// <summary>
        /// Filled by GetGreetings at sign-in and returned as-is by VmGreetingNames.
        /// </summary>
        private List<string> _greetingNames = new List<string>();
        /// <summary>
        /// Changed only by VmSetActiveGreeting and read only by VmGetActiveGreeting.
        /// </summary>
        private int _activeGreeting = 0;
        /// <summary>
        /// The last count from MsgGetCount. GetAllMessages uses it as the number of records to
        /// read, and ReturnMessageInfos reports it.
        /// </summary>
        private short msgCount = 0;
        /// <summary>
        /// The record number being played. It stays at -1 until VmPlayMessage succeeds; the timer
        /// handler passes it to VmSetMessageRead.
        /// </summary>
        private int playingMsgNo = -1;
        /// <summary>
        /// Serializes ReloadMessages, the fetch thread started by VmGetMessageCounts, and the
        /// snapshot taken in ReturnMessageInfos.
        /// </summary>
        private Object lockObject = new Object();
        /// <summary>
        /// Set by VmOpen once the ReparteeVm object exists.
        /// </summary>
        internal bool _connected = false;
        /// <summary>
        /// Set only when OpenSession succeeds and cleared by Disconnect. VmGetMessageCounts and
        /// ReloadMessages do nothing without it.
        /// </summary>
        internal bool _signedIn = false;
        internal int vmPending;
        internal int vmResult;
        internal PelraVio.Network.RFW.ReparteeVMInterface.ReparteeVm _voiceMail;

        /// <summary>
        /// The call most recently announced by OnNewCall. It is cleared when a state change ends
        /// the message, and it is the target of every Do method.
        /// </summary>
        PelraVio.Network.RFW.ReparteeVMInterface.ReparteeCall currentCall;
        /// <summary>
        /// Kept with currentCall so that the leave-message-start event can describe the caller.
        /// </summary>
        PelraVio.Network.RFW.ReparteeVMInterface.ReparteeCallerInfo currentCallerInfo;
        SimpleSound _sound;
        /// <summary>
        /// Fires every 500 ms while started. A System.Timers.Timer raises Elapsed on a thread-pool
        /// thread, not on the caller's thread.
        /// </summary>
        internal System.Timers.Timer tmrPlayback = new System.Timers.Timer(500);
        /// <summary>
        /// The out slot for GetFirstMessage. If MsgFirst fails, it keeps whatever message it held
        /// before.
        /// </summary>
        RMIMSG currentRmiMsg;

        #endregion

        #region Private helper methods

        /// <summary>
        /// Polls the player every 500 ms. Once the sound stops, it stops polling, tells listeners,
        /// and marks the played message read on the server.
        /// </summary>
        private void tmrPlayback_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (!_sound.IsPlaying)
                {
                    // The timer is stopped first so that the slow read-marking below (at least one
                    // second of lock and unlock delays) is not started again by later ticks.
                    tmrPlayback.Stop();

                    // VmSetMessageRead runs after this event, using playingMsgNo as it was set by
                    // the last successful VmPlayMessage.
                    if (OnVmPlayFinished != null)
                        OnVmPlayFinished();

                    ((IVoiceMail)this).VmSetMessageRead(playingMsgNo);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.tmrPlayback_Elapsed: " + ex.Message);
            }
        }
        /// <summary>
        /// A server-side connection end tears down the local session the same way VmClose does.
        /// </summary>
        private void _voicemail_OnConnectionEnded(ConnectionEndedReason reason)
        {
            try
            {
                LogUtil.Log(string.Format("BelnetiaDevice: Connection Closed: Reason={0}", reason.ToString()));

                Disconnect();
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice._voicemail_OnConnectionEnded: " + ex.Message);
            }
        }

        /// <summary>
        /// Reports a mail-object change to listeners through OnVmConnectionEnded; nothing else is
        /// done here.
        /// </summary>
        private void _voicemail_OnMailObjectChange()
        {
            try
            {
                LogUtil.Log("BelnetiaDevice: MailObjectChanged");

                if (OnVmConnectionEnded != null)
                    OnVmConnectionEnded();
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice._voicemail_OnMailObjectChange: " + ex.Message);
            }
        }

        /// <summary>
        /// Raised by ReparteeVm when a call arrives. Any call still tracked is treated as finished
        /// before the new one is adopted.
        /// </summary>
        private void _voiceMail_OnNewCall(ReparteeCall call, ReparteeCallerInfo callerInfo)
        {
            try
            {
                LogUtil.Log("BelnetiaDevice: New Call ");

                // A leftover call gets the same handling as a message end: reload in the
                // background, clear the call, then raise OnVmMessageEnd.
                if (currentCall != null)
                {
                    Thread t = new Thread(new ThreadStart(ReloadMessages));
                    t.Start();

                    currentCall = null;

                    if (OnVmMessageEnd != null)
                        OnVmMessageEnd();
                }

                currentCall = call;
                currentCallerInfo = callerInfo;
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice._voiceMail_OnNewCall: " + ex.Message);
            }
        }

        /// <summary>
        /// Command results are only logged; the result code and the call are not acted on.
        /// </summary>
        private void _voiceMail_OnCommandResult(CommandCode resultCode, CommandResultCode result, ReparteeCall call)
        {
            try
            {
                LogUtil.Log(string.Format("BelnetiaDevice._voiceMail_OnCommandResult: {0}", resultCode.ToString()));
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice._voiceMail_OnCommandResult: " + ex.Message);
            }
        }

        /// <summary>
        /// Maps ReparteeVm command states to logging and events. Leave-message-end, offline and any
        /// unlisted state end the current call and reload messages; leave-message-start raises
        /// OnVmMessageBegin; the remaining listed states are only logged.
        /// </summary>
        private void _voiceMail_OnStateChange(uint newState, ReparteeCall call)
        {
            try
            {
                switch (newState)
                {
                    case (uint)PelraVio.Network.RFW.ReparteeVMInterface.Defs.COMMAND_STATES.DQS_PLAY_GREETING:
                        LogUtil.Log("BelnetiaDevice: Playing greeting");
                        break;

                    // The reload runs on its own thread because it makes several blocking server
                    // calls. currentCall is cleared before listeners hear that the message ended.
                    case (uint)PelraVio.Network.RFW.ReparteeVMInterface.Defs.COMMAND_STATES.DQS_LEAVE_MESSAGE_END :
                        LogUtil.Log("BelnetiaDevice: Message left");

                        Thread t = new Thread(new ThreadStart(ReloadMessages));
                        t.Start();
   
						currentCall = null;

                        if (OnVmMessageEnd != null)
                            OnVmMessageEnd();
                        break;

                    // The caller text comes from CallerInfoToString, which returns an empty string
                    // if currentCallerInfo is null or incomplete.
                    case (uint)PelraVio.Network.RFW.ReparteeVMInterface.Defs.COMMAND_STATES.DQS_LEAVE_MESSAGE_START :
						LogUtil.Log("BelnetiaDevice: Message being recorded");

                        if(OnVmMessageBegin != null)
                            OnVmMessageBegin(this.CallerInfoToString(currentCallerInfo));
                        break;

                    case (uint)PelraVio.Network.RFW.ReparteeVMInterface.Defs.COMMAND_STATES.DQS_GREETING_END:
                        LogUtil.Log("BelnetiaDevice: Caller sent to voicemail after no answer");
                        break;

                    case (uint)PelraVio.Network.RFW.ReparteeVMInterface.Defs.COMMAND_STATES.DQS_OFFERING_FORWARD:
                        LogUtil.Log("BelnetiaDevice: Caller offered to be xfr'd");
                        break;

                    // Handled the same way as a finished message.
                    case (uint)PelraVio.Network.RFW.ReparteeVMInterface.Defs.COMMAND_STATES.DQS_OFFLINE:
                        LogUtil.Log("BelnetiaDevice: Caller abandoned");

                        Thread t1 = new Thread(new ThreadStart(ReloadMessages));
                        t1.Start();

                        currentCall = null;

                        if (OnVmMessageEnd != null)
                            OnVmMessageEnd();
                        break;

                    // Monitor and hold offers fall through to the same log line.
                    case (uint)PelraVio.Network.RFW.ReparteeVMInterface.Defs.COMMAND_STATES.DQS_OFFERING_MONITOR:
                    case (uint)PelraVio.Network.RFW.ReparteeVMInterface.Defs.COMMAND_STATES.DQS_OFFERING_HOLD:
                        LogUtil.Log("BelnetiaDevice: Caller offered to be put on hold");
                        break;

                    case (uint)PelraVio.Network.RFW.ReparteeVMInterface.Defs.COMMAND_STATES.DQS_OFFERED:
                        LogUtil.Log("BelnetiaDevice: Caller offered to be xfr'd to me");
                        break;

                    // Any state not listed above is handled like a call end, so a new state value
                    // from the server also clears currentCall and starts a reload.
                    default:
                        LogUtil.Log("BelnetiaDevice: State Changed: " + newState.ToString());

                        Thread t2 = new Thread(new ThreadStart(ReloadMessages));
                        t2.Start();

                        currentCall = null;

                        if (OnVmMessageEnd != null)
                            OnVmMessageEnd();

                        break;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice._voiceMail_OnStateChange: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds up to three lines: the name (left out when empty), the phone and the short time
        /// the caller entered the box. Each line ends in a newline.
        /// </summary>
        private string CallerInfoToString(ReparteeCallerInfo callerInfo)
        {
            string result = string.Empty;

            try
            {
                StringBuilder sb = new StringBuilder();

                // A null callerInfo or Name throws here. The catch then returns an empty string
                // rather than a partial one.
                if (callerInfo.Name.Length > 0)
                    sb.AppendLine(callerInfo.Name);

                sb.AppendLine(callerInfo.Phone);
                sb.AppendLine(callerInfo.EnteredBoxTime.ToShortTimeString());

                result = sb.ToString();
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.CallerInfoToString: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Releases the sound player and the ReparteeVm session and clears _signedIn. It can be
        /// called when nothing is open, since each step checks for null first.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                if (_sound != null)
                {
                    _sound.Dispose();
                    _sound = null;
                }

                if (_voiceMail != null)
                {
                    // Handlers are removed and the session is closed only while it is still open.
                    // The object is disposed either way.
                    if (_voiceMail.SessionIsOpen)
                    {
                        _voiceMail.OnStateChange -= _voiceMail_OnStateChange;
                        _voiceMail.OnNewCall -= _voiceMail_OnNewCall;
                        _voiceMail.OnMailObjectChange -= _voicemail_OnMailObjectChange;
                        _voiceMail.OnConnectionEnded -= _voicemail_OnConnectionEnded;
                        _voiceMail.OnCommandResult -= _voiceMail_OnCommandResult;
                        _voiceMail.CloseSession();
                    }

                    _voiceMail.Dispose();
                    _voiceMail = null;
                }
                // Cleared last, so reloads that start after this point do nothing.
                _signedIn = false;
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.Disconnect: " + ex.Message);
            }
        }

        /// <summary>
        /// Locks a message on the server. It returns the server code, 0 on success, or -1 if the
        /// call threw.
        /// </summary>
        private int DoLock(RMIMSG msg)
        {
            int err = -1;
            try
            {
                err = _voiceMail.MsgLock(RawSerialize(msg));

                if (err == 0)
                {
                    // After a successful lock the method waits half a second before the caller
                    // writes.
                    Thread.Sleep(500);
                }
                else
                    LogRmiError("DoLock:MsgLock", err);
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.DoLock: " + ex.Message);
            }

            return err;
        }

        /// <summary>
        /// Unlocks a message after a half-second wait. It returns the server code, or -1 if the
        /// call threw.
        /// </summary>
        private int DoUnlock(RMIMSG msg)
        {
            int err = -1;
            try
            {
                // With the wait in DoLock, any lock-write-unlock cycle takes at least one second.
                Thread.Sleep(500);

                err = _voiceMail.MsgUnlock(RawSerialize(msg));

                if (err != 0)
                    LogRmiError("DoUnlock:MsgUnlock", err);
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.DoUnlock: " + ex.Message);
            }
            return err;
        }

        /// <summary>
        /// Linear search of the cache by record number. It returns the first match as a boxed
        /// RMIMSG copy, or null when no entry matches or the cache is empty.
        /// </summary>
        private object FindMsgByID(int msgNo)
        {
            object result = null;

            try
            {
                for (int i = 0; i < _messages.Count; i++)
                {
                    // The record number is compared after casting to int, the same cast
                    // ReturnMessageInfos uses for MessageNo, so values it reported find their
                    // entries again.
                    if ((int)(_messages[i].objId.lRecord) == msgNo)
                    {
                        result = _messages[i];
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.FindMsgByID: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the cache from the server and counts new and archived messages. It reads the
        /// first record with MsgFirst and up to msgCount - 1 more with MsgNext, then raises
        /// OnVmMessageCount.
        /// </summary>
        private void GetAllMessages()
        {
            try
            {
                // Copies the count so that the loop below can count down without changing
                // msgCount.
                int numMsgs = msgCount;
                VmMessageCountArgs cArgs = new VmMessageCountArgs();

                // The cache is empty from here until records are added again, so concurrent
                // readers may see a partial list.
                _messages.Clear();

                // currentRmiMsg is added whether or not MsgFirst succeeded, so the first entry
                // always takes up a slot.
                GetFirstMessage();
                _messages.Add(currentRmiMsg);

                Console.WriteLine("_messages[0].objId.lRecord = " + currentRmiMsg.objId.lRecord);
                LogUtil.Log("_messages[0].objId.lRecord = " + currentRmiMsg.objId.lRecord);

                // A message with NEW counts as new. One without NEW counts as archived when it has
                // OPEN or ARCHIVED. A message with none of these is counted in neither.
                if ((currentRmiMsg.attributes & (uint)MSGATT.MSGATTNEW) != 0)
                    cArgs.Count++;
                else if ((currentRmiMsg.attributes & (uint)(MSGATT.MSGATTOPEN | MSGATT.MSGATTARCHIVED)) != 0)
                    cArgs.ArchiveCount++;

                // Accounts for the first record. For example, msgCount 3 leads to two MsgNext
                // calls.
                numMsgs--;
                int result = -1;
                RpcBytestream stream = default(RpcBytestream);

                // A failed MsgNext still uses up one iteration, so the cache can end with fewer
                // than msgCount entries.
                for (; numMsgs > 0; numMsgs--)
                {
                    result = _voiceMail.MsgNext(out stream);

                    // Each record starts two bytes into the stream, the same offset
                    // GetFirstMessage and SetAttributes use.
                    if (result == 0)    //msg found
                    {
                        object tempMsg = RawDeserialize(stream.Bytes, 2, typeof(RMIMSG));

                        if (tempMsg != null)
                        {
                            try
                            {
                                RMIMSG msg = (RMIMSG)tempMsg;

                                if ((msg.attributes & (uint)MSGATT.MSGATTNEW) != 0)
                                    cArgs.Count++;
                                else if ((msg.attributes & (uint)(MSGATT.MSGATTOPEN | MSGATT.MSGATTARCHIVED)) != 0)
                                    cArgs.ArchiveCount++;

                                _messages.Add(msg);

                                Console.WriteLine("_messages[" + _messages.IndexOf(msg) + "].objId.lRecord = " + msg.objId.lRecord);
                                LogUtil.Log("_messages[" + _messages.IndexOf(msg) + "].objId.lRecord = " + msg.objId.lRecord);
                            }
                            catch (Exception ex)
                            {
                                LogUtil.Log("BelnetiaDevice.GetAllMessages: failed to cast object to RMIMSG: " + ex.Message);
                                // A bad cast stops the whole read, but counts gathered so far are
                                // still reported below.
                                break;
                            }
                        }
                    }
                    else
                        LogRmiError("GetAllMessages:MsgNext", result);
                }

                // Listeners get the counts from the records actually read, not the server's total.
                if (OnVmMessageCount != null)
                    OnVmMessageCount(cArgs);
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.GetAllMessages: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the server's first message into currentRmiMsg. Failures are logged, and the field
        /// is left unchanged.
        /// </summary>
        private void GetFirstMessage()
        {
            try
            {
                RpcBytestream stream;
                int result = _voiceMail.MsgFirst(out stream);

                if (result == 0)    //msg found
                {
                    // RawDeserialize returns null when the stream is too short, so the earlier
                    // value of currentRmiMsg is kept.
                    object tempMsg = RawDeserialize(stream.Bytes, 2, typeof(RMIMSG));

                    if (tempMsg != null)
                    {
                        try
                        {
                            currentRmiMsg = (RMIMSG)tempMsg;
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Log("BelnetiaDevice.GetFirstMessage: failed to cast object to RMIMSG: " + ex.Message);
                        }
                    }

                }
                else
                    LogRmiError("GetFirstMessage:MsgFirst", result);
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.GetFirstMessage: " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces the cached greeting names with the names the server lists for the session.
        /// </summary>
        private void GetGreetings()
        {
            try
            {
                _greetingNames.Clear();

                foreach (ReparteeGreetingInfo info in _voiceMail.CurrentGreetings)
                {
                    _greetingNames.Add(info.GreetingName);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("GetGreetings: " + ex.Message);
            }    
        }

        /// <summary>
        /// Copies arraySize bytes from a fixed buffer and decodes them with the system default code
        /// page. Trailing NULs, then spaces, then NULs again are trimmed, so "AB  \0\0" becomes
        /// "AB".
        /// </summary>
        private unsafe string GetString(byte* b, int arraySize)
        {
            string result = string.Empty;

            try
            {
                byte[] chars = new byte[arraySize];
                Marshal.Copy((IntPtr)b, (byte[])chars, 0, arraySize);

                result = System.Text.Encoding.Default.GetString(chars);
                // Trimming does not stop at an embedded NUL: bytes after the first NUL stay in the
                // string.
                result = result.TrimEnd(new char[] { (char)0 });
                result = result.TrimEnd(new char[] { (char)32 });
                result = result.TrimEnd(new char[] { (char)0 });
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.GetString: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Writes one RMIMSG to the log: the sent date and time, phone, name (or "Unknown Caller"),
        /// duration, the three status flags, and the voice file when one is recorded.
        /// </summary>
        private unsafe void LogMsg(RMIMSG msg)
        {
            try
            {
                LogUtil.Log("BelnetiaDevice RMIMSG:");

                StringBuilder logEntry = new StringBuilder();
                // Throws on an invalid date; the outer catch then drops the whole entry.
                DateTime dt = new DateTime(msg.timeSent.year + 1900, msg.timeSent.month, msg.timeSent.day, msg.timeSent.hour, msg.timeSent.minute, msg.timeSent.second);

                logEntry.Append(dt.ToString("d"));
                logEntry.Append('\t');
                logEntry.Append(dt.ToString("t"));
                logEntry.Append('\t');

                //caller id
                logEntry.Append(GetString(msg.entSender.szPhone, RMI_PHONESIZE));
                logEntry.Append('\t');

                //caller name
                string temp = string.Empty;

                temp = GetString(msg.entSender.szName, RMI_NAMESIZE);

                if (temp.Length > 0)
                    logEntry.Append(temp);
                else
                    logEntry.Append("Unknown Caller");

                logEntry.Append('\t');

                //duration
                int totsecs = (int)(msg.lVoiceLength / 600);
                // For lVoiceLength 4500: 4500 / 600 = 7 becomes the minutes argument, and (4500 %
                // 600) / 10 = 30 becomes the seconds argument, so the TimeSpan is 7:30.
                int mins = (int)((msg.lVoiceLength % 600) / 10);

                TimeSpan ts = new TimeSpan(0, totsecs, mins);

                // The span is turned into a DateTime only so it can be formatted as "mm:ss"; only
                // minutes and seconds are printed.
                dt = new System.DateTime(ts.Ticks);
                logEntry.Append(dt.ToString("mm:ss"));

                LogUtil.Log(logEntry.ToString());

                if ((msg.attributes & (uint)MSGATT.MSGATTARCHIVED) != 0)
                    LogUtil.Log("ARCHIVED");
                else
                    LogUtil.Log("Not ARCHIVED");

                if ((msg.attributes & (uint)MSGATT.MSGATTNEW) != 0)
                    LogUtil.Log("NEW");
                else
                    LogUtil.Log("Not NEW");

                if ((msg.attributes & (uint)MSGATT.MSGATTOPEN) != 0)
                    LogUtil.Log("OPEN");
                else
                    LogUtil.Log("Not OPEN");

                // The voice file name is logged only when a length is present.
                if (msg.lVoiceLength > 0)
                {
                    temp = GetString(msg.szVoiceFile, RMI_MAX_PATH);
                    LogUtil.Log("message file: " + temp);
                }
                else
                    LogUtil.Log("no message file");
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.LogMsg: " + ex.Message);
            }
        }

        /// <summary>
        /// Logs a server return code for the named function. For example, 8 is written as
        /// RMIERR_NOTFOUND and 40 as "40".
        /// </summary>
        private void LogRmiError(string func, int err)
        {
            try
            {
                if(err < (int)RMIERR.RMIERR_NUMBER_OF_ERRS)
                    LogUtil.Log("BelnetiaDevice: " + func + " returned " + ((RMIERR)err).ToString());
                else
                    LogUtil.Log("BelnetiaDevice: " + func + " returned " + err.ToString());
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.LogRmiError: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies Marshal.SizeOf(anyType) bytes starting at position into unmanaged memory and
        /// marshals them into a boxed struct. It returns null when the buffer is smaller than the
        /// struct or when copying throws.
        /// </summary>
        public object RawDeserialize(byte[] rawData, int position, Type anyType)
        {
            object result = null;

            try
            {
                int rawsize = Marshal.SizeOf(anyType);

                // The check compares the struct size with the whole array, not with the bytes left
                // after position; a short remainder makes Marshal.Copy throw, which is then
                // caught.
                if (rawsize > rawData.Length)
                {
                    LogUtil.Log("BelnetiaDevice.RawDeserialize: failed to deserialize " + anyType.ToString());
                    return null;
                }

                IntPtr buffer = Marshal.AllocHGlobal(rawsize);
                // The bytes must be copied out of managed memory because PtrToStructure reads from
                // a native pointer.
                Marshal.Copy(rawData, position, buffer, rawsize);

                result = Marshal.PtrToStructure(buffer, anyType);
                Marshal.FreeHGlobal(buffer);
            }
            catch (Exception ex)
            {
                LogUtil.Log("RawDeserialize: " + ex.Message);
            }

            return result;
        }

        // RAW STRUCTURE SERIALIZATION METHOD 
        public static byte[] RawSerialize(object anything)
        {
            // The size is taken before the try, so a non-marshalable argument throws to the
            // caller. If marshaling fails inside the try, a zero-filled array of the right size is
            // returned instead.
            int rawSize = Marshal.SizeOf(anything);
            byte[] rawData = new byte[rawSize];

            try
            {
                IntPtr buffer = Marshal.AllocHGlobal(rawSize);
                Marshal.StructureToPtr(anything, buffer, false);

                Marshal.Copy(buffer, rawData, 0, rawSize);
                Marshal.FreeHGlobal(buffer);
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.RawSerialize: " + ex.Message);
            }

            return (rawData);
        }

        /// <summary>
        /// Refreshes the cache: it gets the count and either reads every message or clears the list
        /// and reports zero counts. It does nothing if the session is not signed in.
        /// </summary>
        private void ReloadMessages()
        {
            try
            {
                // Reloads are started on new threads from several places. This lock serializes
                // them, and the GetAllMessages thread started by VmGetMessageCounts takes it too.
                lock (lockObject)
                {
                    // A short pause under the lock before the server is queried.
                    Thread.Sleep(100);

                    // Checked inside the lock, so a reload queued behind a Disconnect finds
                    // _signedIn false and stops.
                    if (_signedIn)
                    {
                        short numMsgs;
                        int result = _voiceMail.MsgGetCount(out numMsgs);

                        if (result == 0)    //ok
                        {
                            msgCount = numMsgs;
                            LogUtil.Log("BelnetiaDevice: msg count = " + numMsgs);

                            // Only a positive count reads records. Zero clears the cache here,
                            // unlike VmGetMessageCounts.
                            if (msgCount > 0)
                            {
                                GetAllMessages();
                            }
                            else
                            {
                                // An empty VmMessageCountArgs reports zero new and zero archived
                                // messages.
                                _messages.Clear();

                                if (OnVmMessageCount != null)
                                    OnVmMessageCount(new VmMessageCountArgs());
                            }
                        }
                        else
                            LogRmiError("ReloadMessages:MsgGetCount", result);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.ReloadMessages: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a VmMessageInfo for each cached message and raises OnVmMessageInfo. It runs on
        /// its own thread, started by VmGetAllMessageInfo.
        /// </summary>
        private unsafe void ReturnMessageInfos()
        {
            try
            {
                VmMessageArgs msgArgs = new VmMessageArgs();
                // MsgCount is the server's last count and can differ from Messages.Length when
                // some records failed to load.
                msgArgs.MsgCount = msgCount;
                // The array is sized and filled from a copy of _messages taken under the lock.
                List<RMIMSG> msgs;
                lock (lockObject)
                {
                    msgs = new List<RMIMSG>(_messages);
                }
                msgArgs.Messages = new VmMessageInfo[msgs.Count];

                for (int i = 0; i < msgs.Count; i++)
                {
                    VmMessageInfo msgInfo = new VmMessageInfo();

                    RMIMSG m = msgs[i];
                    string s;

                    s = GetString(m.szSubject, RMI_SUBJECT_SIZE);

                    // A subject starting with "FW:" marks a forwarded message. Its sender is then
                    // reported as the origin caller, and the caller fields are left empty.
                    bool IsFwd = s.StartsWith("FW:");

                    if (!IsFwd)
                    {
                        s = GetString(m.entSender.szPhone, RMI_PHONESIZE);
                        msgInfo.CallerID = s;
                        s = GetString(m.entSender.szName, RMI_NAMESIZE);
                        msgInfo.CallerName = s;
                        msgInfo.OriginCallerID = string.Empty;
                        msgInfo.OriginCallerName = string.Empty;
                    }
                    else
                    {
                        s = GetString(m.entSender.szPhone, RMI_PHONESIZE);
                        msgInfo.OriginCallerID = s;
                        s = GetString(m.entSender.szName, RMI_NAMESIZE);
                        msgInfo.OriginCallerName = s;
                        msgInfo.CallerID = string.Empty;
                        msgInfo.CallerName = string.Empty;
                    }

                    // A message is unread exactly when its NEW bit is set.
                    msgInfo.IsUnread = ((m.attributes & (uint)MSGATT.MSGATTNEW) == 0) ? false : true;
                    // For example, 4500 becomes a Length of 450.
                    msgInfo.Length = (int)(m.lVoiceLength / 10);
                    msgInfo.MessageNo = (int)m.objId.lRecord;
                    // Unlike OriginTime just below, an invalid sent time is not caught here, so it
                    // ends the whole reply and no event is raised.
                    msgInfo.MessageTime = new DateTime(m.timeSent.year + 1900, m.timeSent.month, m.timeSent.day, m.timeSent.hour, m.timeSent.minute, m.timeSent.second);

                    try
                    {
                        msgInfo.OriginTime = new DateTime(m.timeOrigSent.year + 1900, m.timeOrigSent.month, m.timeOrigSent.day, m.timeOrigSent.hour, m.timeOrigSent.minute, m.timeOrigSent.second);
                    }
                    catch (Exception) { } // this may barf when reading IDAPS mail (missing dates)

                    msgArgs.Messages[i] = msgInfo;
                }

                if (OnVmMessageInfo != null)
                    OnVmMessageInfo(msgArgs);
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.ReturnMessageInfos: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes new attribute bits for one message. It re-reads the record, locks it, puts a copy
        /// with the new bits, unlocks it, and reloads the cache. When the bits already match,
        /// nothing is sent.
        /// </summary>
        private void SetAttributes(RMIMSG msg, uint newAttrs)
        {
            try
            {
                // The comparison uses the cached copy, so a cache older than the server can skip a
                // needed write.
                if (msg.attributes != newAttrs)
                {
                    byte[] objId = BelnetiaDevice.RawSerialize(msg.objId);
                    byte[] msgId = BelnetiaDevice.RawSerialize(msg);

                    RpcBytestream stream;
                    // Both the six-byte object id and the whole 1565-byte message image are sent
                    // to identify the record.
                    int result = _voiceMail.MsgGet(objId, msgId, out stream);

                    if (result == 0)
                    {
                        object tempMsg = RawDeserialize(stream.Bytes, 2, typeof(RMIMSG));

                        if (tempMsg != null)
                        {
                            try
                            {
                                RMIMSG putMsg = (RMIMSG)tempMsg;

                                // The put goes ahead only if the fetched record could be locked.
                                // Otherwise nothing is written or reloaded.
                                result = DoLock(putMsg);

                                if (result == 0)
                                {
                                    // putMsg is a local copy of the record fetched above.
                                    putMsg.attributes = newAttrs;

                                    result = _voiceMail.MsgPut(RawSerialize(putMsg));

                                    if (result != 0)
                                    {
                                        LogRmiError("SetAttributes:MsgPut", result);
                                    }

                                    // Unlocks even when MsgPut failed, so the record is not left
                                    // locked.
                                    DoUnlock(putMsg);

                                    // Reloading refreshes the cache, whose copy of this message
                                    // still holds the old attributes.
                                    Thread t1 = new Thread(new ThreadStart(ReloadMessages));
                                    t1.Start();
                                }
                            }
                            catch (Exception ex)
                            {
                                LogUtil.Log("BelnetiaDevice.SetAttributes: failed to cast object to RMIMSG: " + ex.Message);
                            }
                        }

                    }
                    else
                        LogRmiError("SetAttributes:MsgGet", result);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.SetAttributes: " + ex.Message);
            }
        }

        #endregion        

        #region Delegate and event handling

        /// <summary>
        /// These events may be raised on the playback timer's thread, on worker threads started in
        /// this class, or on the thread ReparteeVm uses for its callbacks. Handlers that touch a UI
        /// must marshal to it themselves.
        /// </summary>
        public event VmVoidEvent OnVmPlayFinished = null;
        public event VmRecordingEvent OnVmRecordingFinished = null;
        public event VmMessageEvent OnVmMessageInfo = null;
        public event VmBoxInfoEvent OnVmBoxInfo = null;
        public event VmBoxCountEvent OnVmBoxCount = null;
        public event VmMessageCountEvent OnVmMessageCount = null;
        public event VmResultEvent OnVmResult = null;
        public event VmVoidEvent OnVmConnectionEnded = null;
        public event VmStringEvent OnVmMessageBegin = null;
        public event VmVoidEvent OnVmMessageEnd = null;
        public event VmStringEvent OnVmWaiting = null;
        public event VmStringEvent OnVmDoneWaiting = null;

        #endregion

        #region IVoiceMail Members

        List<string> IVoiceMail.VmGreetingNames
        {
            // Returns the live list, which GetGreetings clears and refills on each sign-in.
            get { return _greetingNames; }
        }

        bool IVoiceMail.VmIsAvailable
        {
            get { return m_vmAvail; }
        }

        bool IVoiceMail.VmIsSignedIn
        {
            get { return _signedIn; }
        }

        /// <summary>
        /// Greeting 0 is the "do not change" entry; greeting n is entry n-1 of VmGreetingNames.
        /// The RFW interface offers no call that changes the mailbox's greeting on the server, so
        /// the choice is kept by this device.
        /// </summary>
        int IVoiceMail.VmGetActiveGreeting()
        {
            return _activeGreeting;
        }

        /// <summary>
        /// Values of zero or below are accepted and change nothing. A value above the number of
        /// greetings is rejected. Otherwise greeting - 1 is stored, so with two names, 2 stores 1
        /// and 3 returns false.
        /// </summary>
        bool IVoiceMail.VmSetActiveGreeting(int greeting)
        {
            if (greeting > 0)
            {
                if (greeting > _greetingNames.Count)
                    return false;
                _activeGreeting = greeting - 1;
            }
            return true;
        }

        /// <summary>
        /// waitForResponse is ignored: the call delegates to the parameterless form, which starts
        /// its fetch in the background either way.
        /// </summary>
        bool IVoiceMail.VmGetMessageCounts(bool waitForResponse) { return ((IVoiceMail)this).VmGetMessageCounts(); }

        /// <summary>
        /// Also ignores waitForResponse; the reply always arrives later through OnVmMessageInfo.
        /// </summary>
        bool IVoiceMail.VmGetAllMessageInfo(bool waitForResponse) { return ((IVoiceMail)this).VmGetAllMessageInfo(); }

        /// <summary>
        /// Opens the connection, subscribes to server events, creates the sound player for the same
        /// address and port, and signs in. It returns true only after OpenSession succeeds and the
        /// greetings are loaded.
        /// </summary>
        bool IVoiceMail.VmOpen(string box, string password)
        {
            bool result = false;

            try
            {
                // A malformed address or port throws here. The catch returns false before any
                // handler is attached.
                _voiceMail = new PelraVio.Network.RFW.ReparteeVMInterface.ReparteeVm(IPAddress.Parse(m_settings.BelnetiaAddress), Convert.ToInt32(m_settings.BelnetiaPort));

                if (_voiceMail != null)
                {
                    _connected = true;

                    // Handlers are attached before signing in, so events raised during OpenSession
                    // are already delivered.
                    _voiceMail.OnCommandResult += _voiceMail_OnCommandResult;
                    _voiceMail.OnConnectionEnded += _voicemail_OnConnectionEnded;
                    _voiceMail.OnMailObjectChange += _voicemail_OnMailObjectChange;
                    _voiceMail.OnNewCall += _voiceMail_OnNewCall;
                    _voiceMail.OnStateChange += _voiceMail_OnStateChange;

                    _sound = new SimpleSound(m_settings.BelnetiaAddress, Convert.ToInt32(m_settings.BelnetiaPort));

                    LogUtil.Log("BelnetiaDevice: Connected");

                    // The mailbox is taken from settings (BelnetiaID). The box argument is not passed
                    // to the server.
                    if (_voiceMail.OpenSession(m_settings.BelnetiaID, password))
                    {
                        _signedIn = true;

                        LogUtil.Log("BelnetiaDevice: Signed In");

                        // Greetings are loaded only after sign-in succeeds.
                        GetGreetings();
                        result = true;
                    }
                    else
                        Disconnect();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.VmOpen: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Disconnect catches its own errors, so this always reports success.
        /// </summary>
        bool IVoiceMail.VmClose()
        {
            Disconnect();
            return true;
        }

        bool IVoiceMail.VmGetBoxCounts()
        {
            // Always returns false; the server is not contacted.
            return false;
        }

        bool IVoiceMail.VmGetBoxLists(bool ownBox)
        {
            return false;
        }

        /// <summary>
        /// Reads the message count at once, then fetches and counts the messages on a worker thread
        /// that holds lockObject. The result is true once the count is read. The counts themselves
        /// arrive later through OnVmMessageCount.
        /// </summary>
        bool IVoiceMail.VmGetMessageCounts()
        {
            bool result = false;

            try
            {
                if (_signedIn)
                {
                    short numMsgs;
                    int msgResult = _voiceMail.MsgGetCount(out numMsgs);

                    if (msgResult == 0)    //ok
                    {
                        msgCount = numMsgs;
                        LogUtil.Log("BelnetiaDevice: msg count = " + numMsgs);

                        // With a count of zero, no fetch starts, so neither the cache nor
                        // OnVmMessageCount changes.
                        if (msgCount > 0)
                        {
                            // The fetch takes the same lock as ReloadMessages, so the two never
                            // rebuild _messages at the same time.
                            Thread t1 = new Thread(new ThreadStart(delegate() { lock (lockObject) { GetAllMessages(); } }));
                            t1.Start();
                        }

                        result = true;
                    }
                    else
                        LogRmiError("VmGetMessageCounts:MsgGetCount", msgResult);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.VmGetMessageCounts: " + ex.Message);
            }

            return result;
        }

        bool IVoiceMail.VmGetMessageInfo(int msgNo)
        {
            return false;
        }

        /// <summary>
        /// True means only that the worker thread started. The list arrives through OnVmMessageInfo
        /// from whatever the cache holds when the thread takes its snapshot.
        /// </summary>
        bool IVoiceMail.VmGetAllMessageInfo()
        {
            bool result = false;

            try
            {
                Thread t1 = new Thread(new ThreadStart(ReturnMessageInfos));
                t1.Start();

                result = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.VmGetAllMessageInfo: " + ex.Message);
            }

            return result;
        }

        bool IVoiceMail.VmSetBox(string box, string password)
        {
            // Always returns false, like the other unsupported members below.
            return false;
        }

        bool IVoiceMail.VmSetCallRecordingBox(string box)
        {
            return false;
        }

        bool IVoiceMail.VmStartCallRecording()
        {
            return false;
        }

        bool IVoiceMail.VmStopCallRecording()
        {
            return false;
        }

        bool IVoiceMail.VmStartMessageRecording(bool guidanceMsg, string box)
        {
            return false;
        }

        bool IVoiceMail.VmStopMessageRecording()
        {
            return false;
        }

        bool IVoiceMail.VmCancel()
        {
            return false;
        }

        bool IVoiceMail.VmPause()
        {
            return false;
        }

        bool IVoiceMail.VmRestart()
        {
            return false;
        }

        /// <summary>
        /// Deletes a cached message on the server by its six-byte object id, then reloads the cache
        /// in the background. It returns false when msgNo is not in the cache.
        /// </summary>
        bool IVoiceMail.VmDeleteMessage(int msgNo)
        {
            bool result = false;

            try
            {
                object tempMsg = FindMsgByID(msgNo);

                if (tempMsg != null)
                {
                    RMIMSG msg = (RMIMSG)tempMsg;

                    Console.WriteLine("Deleting msg " + msg.objId.lRecord);
                    LogUtil.Log("Deleting msg " + msg.objId.lRecord);

                    // Only the object id is sent, not the whole message image.
                    int msgResult = _voiceMail.MsgDelete(RawSerialize(msg.objId));

                    if (msgResult == 0)    //ok
                    {
                        result = true;

                        // The cache still holds the deleted entry until this reload finishes.
                        Thread t1 = new Thread(new ThreadStart(ReloadMessages));
                        t1.Start();
                    }
                    else
                        LogRmiError("VmDeletMessage:MsgDelete", msgResult);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.VmDeleteMessage: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Plays a cached message's voice file and starts the timer that later marks it read. It
        /// returns false when the message is not cached, has no voice file, the player is missing,
        /// or a sound is already playing.
        /// </summary>
        unsafe bool IVoiceMail.VmPlayMessage(int msgNo)
        {
            bool result = false;

            try
            {
                object tempMsg = FindMsgByID(msgNo);

                if (tempMsg != null)
                {
                    RMIMSG msg = (RMIMSG)tempMsg;

                    string fileName = string.Empty;

                    fileName = GetString(msg.szVoiceFile, RMI_MAX_PATH);

                    // A message without a voice file name cannot be played, and no timer is
                    // started for it.
                    if (fileName.Length > 0 && _sound != null)
                    {
                        if (_sound.IsPlaying == false)    //don't allow multiple copies of sound
                        {
                            _sound.PlaySoundAsync(fileName);

                            // playingMsgNo is set before the timer starts, so the first tick
                            // already knows which message to mark read.
                            playingMsgNo = msgNo;
                            tmrPlayback.Start();

                            result = true;
                        }
                        else
                            LogUtil.Log("BelnetiaDevice.VmPlayMessage: _sound already in use");
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.VmPlayMessage: " + ex.Message);
            }

            return result;
        }

        bool IVoiceMail.VmFastForward(SkipStep step)
        {
            return false;
        }

        bool IVoiceMail.VmRewind(SkipStep step)
        {
            return false;
        }

        bool IVoiceMail.VmTransferMessage(int msgNo, string box)
        {
            return false;
        }

        /// <summary>
        /// Sets OPEN and ARCHIVED and clears NEW on a cached message, then writes the change
        /// through SetAttributes. It returns true whenever the message was found, even if the
        /// server write failed.
        /// </summary>
        bool IVoiceMail.VmSetMessageRead(int msgNo)
        {
            bool result = false;

            try
            {
                object tempMsg = FindMsgByID(msgNo);

                if (tempMsg != null)
                {
                    RMIMSG msg = (RMIMSG)tempMsg;

                    uint newAttrs = msg.attributes;

                    // For attributes 0x0001 (NEW only): adding 0x0080 and 0x0002 gives 0x0083, and
                    // clearing 0x0001 leaves 0x0082.
                    newAttrs |= (uint)MSGATT.MSGATTOPEN;
                    newAttrs |= (uint)MSGATT.MSGATTARCHIVED;
                    newAttrs &= ~(uint)MSGATT.MSGATTNEW;

                    SetAttributes(msg, newAttrs);

                    result = true;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("BelnetiaDevice.VmSetMessageRead: " + ex.Message);
            }

            return result;
        }

        bool IVoiceMail.VmSetMessageUnread(int msgNo)
        {
            // Always returns false; no attribute is changed.
            return false;
        }

        bool IVoiceMail.VmSetAllMessagesRead()
        {
            return false;
        }

        bool IVoiceMail.VmSetAllMessagesUnread()
        {
            return false;
        }
        #endregion
    }
}
