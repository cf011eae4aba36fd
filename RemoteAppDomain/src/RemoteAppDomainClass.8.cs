/*
 * Declares the callback signatures for three groups of telephony notifications, TellaViaBasic,
 * TellaViaExpand and TellaViaExpSystem (the last split into voice mail and ACD agent-state
 * events), and, in this part of RemoteAppDomainClass, one public event per signature for
 * subscribers to attach to. The class derives from MarshalByRefObject, so code in another
 * application domain reaches an instance through a proxy, and handlers it attaches are invoked
 * across that boundary. Every event starts as null, meaning no subscribers, so raising one needs a
 * null check first or the call throws NullReferenceException. When an event is raised, multicast
 * invocation calls each attached handler in the order it was added, and an exception from one
 * handler stops the handlers after it.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.IO.Compression;
using System.Timers;
using Microsoft.Win32;
using System.Windows.Forms;


namespace RemoteAppDomain
{
    #region  Callback Function for TellaViaBasic

    //
    // Callback Result Event Handler for Adding to Conference
    //
    public delegate void AppDomainTellaViaBasicOnAddToConferenceResultEventHandler();
    //
    // Callback Result Event Handler for Secure Call
    //
    public delegate void AppDomainTellaViaBasicOnSecureCallResultEventHandler();

    //
    // Callback Result Event Handler for Complete Call
    //
    public delegate void AppDomainTellaViaBasicOnCompleteCallResultEventHandler();

    //
    // Callback Result Event Handler for Uncomplete Call
    //
    public delegate void AppDomainTellaViaBasicOnUncompleteCallResultEventHandler();
   
    //
    // Callback Result Event Handler for Break In
    //
    public delegate void AppDomainTellaViaBasicOnBreakInResultEventHandler();
    //
    // Event  for Call Info ( State, Redirection, Id )
    //
    public delegate void AppDomainTellaViaBasicOnCallInfoStateRedirectionIdEventHandler
        (short _nSessionID, string _szBeforeRedirection, string _szAfterRedirection,
        string _szStateOfCurrentCall, byte _bHoldState, int _nTapiID, int _nStat);
    //
    // Event  for Phone Status Key Icon
    //
    public delegate void AppDomainTellaViaBasicOnPhoneStatusKeyIconEventHandler
        (short _nSessionID, string[] _szStatusKey);
    //
    // Event  for Phone Status Key Message
    //
    public delegate void AppDomainTellaViaBasicOnPhoneStatusKeyDisplayEventHandler
        (short _nSessionID, string[] _szStatusKey);
    //
    // Event for Display -> PageDesilessESS
    //
    public delegate void AppDomainTellaViaBasicOnDisplayPageDesilessEventHandler(short _nSessionID);
    //
    // Event  for Forward Information
    //
    public delegate void AppDomainTellaViaBasicOnForwardInfoEventHandler
             (short _nSessionID, string _szForward);
    //
    // Event  for INCOMING CALL
    //
    public delegate void AppDomainTellaViaBasicOnIncomingCallEventHandler(short _nSessionID);

    #endregion

    #region  Callback Function for TellaViaExpand

    /// <summary>
    /// Signature for the phone-state display notice, carrying only the session id; every delegate
    /// in this Expand group takes the short session id as its first argument, so a handler attached
    /// for several sessions can tell them apart by that value.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateDisplayEventHandler(short _nSessionID);

    /// <summary>
    /// Connected notice: besides the session id it passes a free-form info string and a plain int
    /// named for the button list count, so a handler has to accept zero or any other int value the
    /// sender supplies.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateConnectedEventHandler(short _nSessionID, string _szInfo, int _nNumOfButtonListInfo);

    /// <summary>
    /// Disconnected notice with no payload beyond the session id; a handler learns only which
    /// session it concerns.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateDisConnectedEventHandler(short _nSessionID);

    /// <summary>
    /// Describes one button per call: its id, label, an int mode, the lamp id tied to it, and the
    /// lamp mode as a string rather than an int, unlike the button mode, so the two modes cannot be
    /// compared directly.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneButtonInfoEventHandler
        (short _nSessionID, int _nButtonID, string _szButtonLabel, int _nButtonMode, int _nLampID, string _szLampMode);

    /// <summary>
    /// Button state as an int named nOnOff; unlike its siblings this parameter has no leading
    /// underscore, and delegate parameter names are what callers use with named arguments, so
    /// renaming it breaks such calls.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneButtonStateEventHandler(short _nSessionID, int _nButtonID, int nOnOff);

    /// <summary>
    /// Handset hook-switch notice with only the session id; no hook state is passed, so the handler
    /// learns only that this notice fired for that session.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler(short _nSessionID);

    /// <summary>
    /// Handset volume as a float; the signature puts no bounds on it, so handlers must cope with
    /// any float the sender passes, including zero or negative values.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateHandsetVolumeEventHandler(short _nSessionID, float _fVolume);

    /// <summary>
    /// Headset counterpart of the handset hook-switch notice, again with no state value in the
    /// arguments.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler(short _nSessionID);

    /// <summary>
    /// Headset volume, same shape as the handset and speaker volume delegates: session id plus an
    /// unbounded float.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateHeadsetVolumeEventHandler(short _nSessionID, float _fVolume);

    /// <summary>
    /// Speaker hook-switch notice; the three hook-switch delegates share one signature but stay
    /// separate types, so a handler built for one cannot be assigned to another's event without
    /// wrapping.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler(short _nSessionID);

    /// <summary>
    /// Speaker volume, identical in shape to the handset and headset volume signatures.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateSpeakerVolumeEventHandler(short _nSessionID, float _fVolume);

    /// <summary>
    /// Lamp change: an int lamp id and its mode as a string named szMode, matching the string lamp
    /// mode in the button-info signature rather than an int.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateLampEventHandler(short _nSessionID, int _nLampID, string szMode);

    /// <summary>
    /// Ring notice carrying an int ring id beside the session id.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateRingEventHandler(short _nSessionID, int _nRingID);

    /// <summary>
    /// FTP event text passed as a single string, with no separate code or status value.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnFtpEventEventHandler(short _nSessionID, string _szEvent);

    /// <summary>
    /// Six strings in a fixed order: called party name and number, calling party name and number,
    /// last redirecting party, original called party; since all are strings, swapping two at a call
    /// site still compiles, so the order here is the only guard.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnCallingPartyListEventHandler(short _nSessionID, string _szCalledPartyName, string _szCalledPartyNumber,
       string _szCallingPartyName, string _szCallingPartyNumber, string _szLastRedirectingParty, string _szOriginalCalledParty);

    /// <summary>
    /// One term-info entry as an id string and an info string; the id is text, not a number.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnTermInfoListEventHandler(short _nSessionID, string _szTermInfoID, string _szTermInfo);

    /// <summary>
    /// Term-info notice with only the session id, unlike the list variant above it that carries the
    /// entry itself.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnTermInfoEventHandler(short _nSessionID);

    /// <summary>
    /// Message-waiting notice with one string payload.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnMessageWaitingEventHandler(short _nSessionID, string _szForMessage);

    /// <summary>
    /// First of the result signatures that share the shape (short session id, int flag); C# treats
    /// delegate types with identical signatures as distinct, so one method can be subscribed to any
    /// of these events, but a delegate instance of one type cannot be assigned to another's event.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneButtonControlResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// Result for setting the display; the int flag is passed through unchanged and nothing in this
    /// signature limits its range.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneSetDisplayResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// Result for setting button info, same (session id, flag) shape.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneSetButtonInfoResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// Result for setting the hook switch, same shape as the other set results.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneSetHookSwitchResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// Result for setting a lamp.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneSetLampResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// Result for setting the ring.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneSetRingResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// Result for setting the volume.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneSetVolumeResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// Result for setting status messages.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneSetStatusMessagesResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// Result for display control, same shape as the set results above.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneDisplayControlResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// Result for lamp control.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneLampControlResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// RTP encryption status: an int flag plus a second int named for key-exchange changes, so it
    /// differs from the plain result shape and cannot share a handler written for those.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnRtpEncryptionStatusEventHandler(short _nSessionID, int _nFlag, int _nKeyExpChanges);

    /// <summary>
    /// Reset-terminal result, again the (session id, int flag) shape.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnResetTerminalResultEventHandler(short _nSessionID, int _nFlag);

    /// <summary>
    /// System date and time arrive as separate plain ints with a system id, not as a DateTime, so
    /// handlers must decode them themselves.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnSystemDateTimeEventHandler(short _nSessionID, int _nDate, int _nTime, int _nSystemID);

    /// <summary>
    /// Shortcut icon update naming an icon file as a string; the parameter sIconFileName has no
    /// leading underscore, which matters only for named arguments.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnShortcutIconUpdateEventHandler(short _nSessionID, string sIconFileName);

    /// <summary>
    /// Off-hook request with an int flag, the last delegate in the Expand group.
    /// </summary>
    public delegate void AppDomainTellaViaExpandOnPhoneStateOffhookRequestEventHandler(short _nSessionID, int _nFlag);

    #endregion

    #region  Callback Function for TellaViaExpSystem

     #region TellaViaExp System Voice Mail Event

      //Event - OnFinishPlayingVmMessage
      public delegate void AppDomainTellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler(short _nSessionID);

      //Event - OnFinishRecordingVm
      public delegate void AppDomainTellaViaExpSystemVmOnFinishRecordingVmEventHandler(short _nSessionID);

      //Event - OnVmMessageInfo
      public delegate void AppDomainTellaViaExpSystemVmOnVmMessageInfoEventHandler
        (short _nSessionID, string _szSubject, string _szMsgID, uint _dwMSGStatus
        , uint _dwMSGCategory, ushort _wMSGNumber, ushort _wMSGCount, SYSTEMTIME _cStartTime
        , SYSTEMTIME _cEndTime, ushort _wTotalVMBoxCount, ushort _wVMBoxNumber, uint _dwStartOffset
        , uint _nFMTLength, string _szFMT, uint _nLocLength, string _szLOC);

      //Event - OnVmBoxInfo
      public delegate void AppDomainTellaViaExpSystemVmOnVmBoxInfoEventHandler
               (short _nSessionID, ushort _wVbNumber
               , uint _dwVbMaxGreeting, uint _dwVbMaxMsgs
               , uint _dwMaxMsgLength, ushort _wName1Length, ushort _wName2Length);

      //Event - OnResult
      public delegate void AppDomainTellaViaExpSystemVmOnResultEventHandler(short _nSessionID, uint dwFunction, uint dwRetCode);

      //Event - OnVmHazard
      public delegate void AppDomainTellaViaExpSystemVmOnVmHazardEventHandler(short _nSessionID, uint dwFunction, uint dwRetCode);

      //Event - OnVmBoxCounts
      public delegate void AppDomainTellaViaExpSystemVmOnVmBoxCountsEventHandler
             (short _nSessionID, uint dwTotalMsgs, ushort wTotalGreetings,
             ushort wNewMsgs, ushort wSavedMsgs);

      //Event - OnVmMessageCounts
      public delegate void AppDomainTellaViaExpSystemVmOnVmMessageCountsEventHandler
             (short _nSessionID, uint dwMsgCategory, ushort wNewMsgs,
             ushort wSavedMsgs, ushort wTotalGreetings);

      //Event - OnDeleteVmMessage
      public delegate void AppDomainTellaViaExpSystemVmOnDeleteVmMessageEventHandler
            (short _nSessionID, SYSTEMTIME cEndTime, uint dwMSGStatus, uint dwMSGCategory,
            ushort wMSGNumber, ushort wMSGCount, string szMsgID, string szNextMsgID);

      //Event - OnDeleteVmMessageAll
      public delegate void AppDomainTellaViaExpSystemVmOnDeleteVmMessageAllEventHandler
            (short _nSessionID, uint dwMSGCategory);

      //Event - OnSaveVmMessage
      public delegate void AppDomainTellaViaExpSystemVmOnSaveVmMessageEventHandler
            (short _nSessionID, uint dwMSGStatus, uint dwMSGCategory, string szMsgID,
            string szNextMsgID);

      //Event - OnSaveVmMessageAll
      public delegate void AppDomainTellaViaExpSystemVmOnSaveVmMessageAllEventHandler
            (short _nSessionID, uint dwMSGCategory);

      //Event - OnNewVmMessage
      public delegate void AppDomainTellaViaExpSystemVmOnNewVmMessageEventHandler
            (short _nSessionID, string szSubject, string szMsgID, uint dwMSGStatus,
            uint dwMSGCategory, ushort wMSGNumber, ushort wMSGCount, SYSTEMTIME cStartTime,
            SYSTEMTIME cEndTime, ushort wVmboxNumber, uint dwStartOffset, uint dwFMTLength,
            string szFMT, uint dwLOCLength, string szLOC);

      //Event -OnNewVmMessageAll
      public delegate void AppDomainTellaViaExpSystemVmOnNewVmMessageAllEventHandler
            (short _nSessionID, uint dwMSGCategory);

      //Event - OnVmBoxStatusChange
      public delegate void AppDomainTellaViaExpSystemVmOnVmBoxStatusChangeEventHandler
            (short _nSessionID, ushort wVB_NUMBER, uint dwVB_STATUS, uint dwGreeting_ID,
            uint dwActiveGreeting);

      //Event - OnSetActiveGreetingVm
      public delegate void AppDomainTellaViaExpSystemVmOnSetActiveGreetingVmEventHandler
            (short _nSessionID, int[] _nInfoGreeting, uint dwActiveGreeting);

     #endregion

     #region TellaViaExp System ACD Event

      //Event - OnAgentStateLoggedOff
      public delegate void AppDomainTellaViaExpAcdOnAgentStateLoggedOffEventHandler(short _nSessionID);

      //Event - OnAgentStateBusyAcd
      public delegate void AppDomainTellaViaExpAcdOnAgentStateBusyAcdEventHandler(short _nSessionID);

      //Event - OnAgentStateReady
      public delegate void AppDomainTellaViaExpAcdOnAgentStateReadyEventHandler(short _nSessionID);

      //Event - OnAgentStateNotReady
      public delegate void AppDomainTellaViaExpAcdOnAgentStateNotReadyEventHandler(short _nSessionID);

      //Event - OnAgentStateUnknown
      public delegate void AppDomainTellaViaExpAcdOnAgentStateUnknownEventHandler(short _nSessionID);

      //Event - OnAgentStateWorkingAfterCall
      public delegate void AppDomainTellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler(short _nSessionID);

     #endregion
        
    #endregion

   public partial class RemoteAppDomainClass:
       System.MarshalByRefObject, IRemoteAppDomainClass
    {
     #region  Event Manage for TellaViaBasic

     //
     // Callback Event Handler for Adding to Conference Result
     //
     public event AppDomainTellaViaBasicOnAddToConferenceResultEventHandler CoreTellaViaBasicOnAddToConferenceResult = null;
     //
     // Callback Event Handler for Secure Call Result
     //

     public event AppDomainTellaViaBasicOnSecureCallResultEventHandler CoreTellaViaBasicOnSecureCallResult = null;

     //
     // Callback Event Handler for Complete Call Result
     //

     public event AppDomainTellaViaBasicOnCompleteCallResultEventHandler CoreTellaViaBasicOnCompleteCallResult = null;

     //
     // Callback Event Handler for Uncomplete Call Result
     //

     public event AppDomainTellaViaBasicOnUncompleteCallResultEventHandler CoreTellaViaBasicOnUncompleteCallResult = null;

     //
     // Callback Event Handler for Break In Result
     //
     public event AppDomainTellaViaBasicOnBreakInResultEventHandler CoreTellaViaBasicOnBreakInResult = null;
     //
     // Event-Callback  for Call Info ( State, Redirection, Id )
     public event AppDomainTellaViaBasicOnCallInfoStateRedirectionIdEventHandler CoreTellaViaBasicOnCallInfoStateRedirectionId = null;
     //
     // Event-Callback  for Phone Status Key Icon
     //
     public event AppDomainTellaViaBasicOnPhoneStatusKeyIconEventHandler CoreTellaViaBasicOnPhoneStatusKeyIcon = null;
     //
     // Event-Callback  for Phone Status Key Message
     //
     public event AppDomainTellaViaBasicOnPhoneStatusKeyDisplayEventHandler CoreTellaViaBasicOnPhoneStatusKeyDisplay = null;
     //
     //  Callback Event Handler for Display -> PageDesilessESS
     //
     public event AppDomainTellaViaBasicOnDisplayPageDesilessEventHandler CoreTellaViaBasicOnDisplayPageDesiless = null;
     //
     // Event  for Forward Information
     public event AppDomainTellaViaBasicOnForwardInfoEventHandler CoreTellaViaBasicOnForwardInfo = null;
     //
     // Event-Callback  for INCOMING CALL
     public event AppDomainTellaViaBasicOnIncomingCallEventHandler CoreTellaViaBasicOnIncomingCall = null;

    #endregion

    #region  Event Manage for TellaViaExpand

        /// <summary>
        /// Field-like event: outside the class only += and -= are allowed, while code inside can
        /// invoke it; the explicit = null equals the field's default, so raising it before anyone
        /// subscribes throws NullReferenceException.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateDisplayEventHandler CoreTellaViaExpandOnPhoneStateDisplay = null;

        /// <summary>
        /// Subscribers get the connected info string and button-list count in the same order the
        /// delegate declares them.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateConnectedEventHandler CoreTellaViaExpandOnPhoneStateConnected = null;

        /// <summary>
        /// Raised with just the session id when a disconnect is reported.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateDisConnectedEventHandler CoreTellaViaExpandOnPhoneStateDisConnected = null;

        /// <summary>
        /// Raised once per button; a handler that builds a full button set has to collect repeated
        /// calls.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneButtonInfoEventHandler CoreTellaViaExpandOnPhoneButtonInfo = null;

        /// <summary>
        /// To raise this or any of these events, copy it to a local first and test that copy, since
        /// another thread can remove the last handler between a null check and the call.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneButtonStateEventHandler CoreTellaViaExpandOnPhoneButtonState = null;

        /// <summary>
        /// Handset hook-switch event; carries no state, so subscribers needing the current hook
        /// state cannot get it from these arguments.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler CoreTellaViaExpandOnPhoneStateHandsetHookSwitch = null;

        /// <summary>
        /// Handset volume event passing the float unchanged to each handler.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateHandsetVolumeEventHandler CoreTellaViaExpandOnPhoneStateHandsetVolume = null;

        /// <summary>
        /// Headset hook-switch event, same payload as the handset one.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler CoreTellaViaExpandOnPhoneStateHeadsetHookSwitch = null;

        /// <summary>
        /// Headset volume event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateHeadsetVolumeEventHandler CoreTellaViaExpandOnPhoneStateHeadsetVolume = null;

        /// <summary>
        /// Speaker hook-switch event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler CoreTellaViaExpandOnPhoneStateSpeakerHookSwitch = null;

        /// <summary>
        /// Speaker volume event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateSpeakerVolumeEventHandler CoreTellaViaExpandOnPhoneStateSpeakerVolume = null;

        /// <summary>
        /// Lamp event with an int lamp id and the string mode.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateLampEventHandler CoreTellaViaExpandOnPhoneStateLamp = null;

        /// <summary>
        /// Ring event with an int ring id.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateRingEventHandler CoreTellaViaExpandOnPhoneStateRing = null;

        /// <summary>
        /// FTP event passing its text string through.
        /// </summary>
        public event AppDomainTellaViaExpandOnFtpEventEventHandler CoreTellaViaExpandOnFtpEvent = null;

        /// <summary>
        /// Calling-party event whose six string arguments keep the positional order fixed by its
        /// delegate.
        /// </summary>
        public event AppDomainTellaViaExpandOnCallingPartyListEventHandler CoreTellaViaExpandOnCallingPartyList = null;

        /// <summary>
        /// One call per term-info entry, each with its string id and text.
        /// </summary>
        public event AppDomainTellaViaExpandOnTermInfoListEventHandler CoreTellaViaExpandOnTermInfoList = null;

        /// <summary>
        /// Term-info event with the session id only.
        /// </summary>
        public event AppDomainTellaViaExpandOnTermInfoEventHandler CoreTellaViaExpandOnTermInfo = null;

        /// <summary>
        /// Message-waiting event with its single string.
        /// </summary>
        public event AppDomainTellaViaExpandOnMessageWaitingEventHandler CoreTellaViaExpandOnMessageWaiting = null;

        /// <summary>
        /// Button-control result; like the other result events it reports the outcome only through
        /// the int flag.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneButtonControlResultEventHandler CoreTellaViaExpandOnPhoneButtonControlResult = null;

        /// <summary>
        /// Set-display result event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneSetDisplayResultEventHandler CoreTellaViaExpandOnPhoneSetDisplayResult = null;

        /// <summary>
        /// Set-button-info result event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneSetButtonInfoResultEventHandler CoreTellaViaExpandOnPhoneSetButtonInfoResult = null;

        /// <summary>
        /// Set-hook-switch result event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneSetHookSwitchResultEventHandler CoreTellaViaExpandOnPhoneSetHookSwitchResult = null;

        /// <summary>
        /// Set-lamp result event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneSetLampResultEventHandler CoreTellaViaExpandOnPhoneSetLampResult = null;

        /// <summary>
        /// Set-ring result event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneSetRingResultEventHandler CoreTellaViaExpandOnPhoneSetRingResult = null;

        /// <summary>
        /// Set-volume result event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneSetVolumeResultEventHandler CoreTellaViaExpandOnPhoneSetVolumeResult = null;

        /// <summary>
        /// Set-status-messages result event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneSetStatusMessagesResultEventHandler CoreTellaViaExpandOnPhoneSetStatusMessagesResult = null;

        /// <summary>
        /// Display-control result event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneDisplayControlResultEventHandler CoreTellaViaExpandOnPhoneDisplayControlResult = null;

        /// <summary>
        /// Lamp-control result event.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneLampControlResultEventHandler CoreTellaViaExpandOnPhoneLampControlResult = null;

        /// <summary>
        /// RTP encryption status event, passing both the flag and the key-exchange count.
        /// </summary>
        public event AppDomainTellaViaExpandOnRtpEncryptionStatusEventHandler CoreTellaViaExpandOnRtpEncryptionStatus = null;

        /// <summary>
        /// Reset-terminal result event.
        /// </summary>
        public event AppDomainTellaViaExpandOnResetTerminalResultEventHandler CoreTellaViaExpandOnResetTerminalResult = null;

        /// <summary>
        /// Date and time event; subscribers receive the raw int date, time and system id.
        /// </summary>
        public event AppDomainTellaViaExpandOnSystemDateTimeEventHandler CoreTellaViaExpandOnSystemDateTime = null;

        /// <summary>
        /// Shortcut icon event passing the icon file name as given.
        /// </summary>
        public event AppDomainTellaViaExpandOnShortcutIconUpdateEventHandler CoreTellaViaExpandOnShortcutIconUpdate = null;

        /// <summary>
        /// Off-hook request event, the last member of the Expand group; as with every event here, a
        /// handler that throws stops the handlers added after it.
        /// </summary>
        public event AppDomainTellaViaExpandOnPhoneStateOffhookRequestEventHandler CoreTellaViaExpandOnPhoneStateOffhookRequest = null;

     #endregion

     #region  Event Manage for TellaViaExpSystem

        #region TellaViaExp System Voice Mail Event
        //OnFinishPlayingVmMessage
        public event AppDomainTellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler CoreTellaViaExpSystemVmOnFinishPlayingVmMessage = null;

        //OnFinishRecordingVm
        public event AppDomainTellaViaExpSystemVmOnFinishRecordingVmEventHandler CoreTellaViaExpSystemVmOnFinishRecordingVm = null;

        //OnVmMessageInfo
        public event AppDomainTellaViaExpSystemVmOnVmMessageInfoEventHandler CoreTellaViaExpSystemVmOnVmMessageInfo = null;

        //OnVmBoxInfo
        public event AppDomainTellaViaExpSystemVmOnVmBoxInfoEventHandler CoreTellaViaExpSystemVmOnVmBoxInfo = null;

        //OnResult
        public event AppDomainTellaViaExpSystemVmOnResultEventHandler CoreTellaViaExpSystemVmOnResult = null;

        //OnVmHazard
        public event AppDomainTellaViaExpSystemVmOnVmHazardEventHandler CoreTellaViaExpSystemVmOnVmHazard = null;

        //OnVmBoxCounts
        public event AppDomainTellaViaExpSystemVmOnVmBoxCountsEventHandler CoreTellaViaExpSystemVmOnVmBoxCounts = null;

        //OnVmMessageCounts
        public event AppDomainTellaViaExpSystemVmOnVmMessageCountsEventHandler CoreTellaViaExpSystemVmOnVmMessageCounts = null;

        //OnDeleteVmMessage
        public event AppDomainTellaViaExpSystemVmOnDeleteVmMessageEventHandler CoreTellaViaExpSystemVmOnDeleteVmMessage = null;

        //OnDeleteVmMessageAll
        public event AppDomainTellaViaExpSystemVmOnDeleteVmMessageAllEventHandler CoreTellaViaExpSystemVmOnDeleteVmMessageAll = null;

        //OnSaveVmMessage
        public event AppDomainTellaViaExpSystemVmOnSaveVmMessageEventHandler CoreTellaViaExpSystemVmOnSaveVmMessage = null;

        //OnSaveVmMessageAll
        public event AppDomainTellaViaExpSystemVmOnSaveVmMessageAllEventHandler CoreTellaViaExpSystemVmOnSaveVmMessageAll = null;

        //OnNewVmMessage
        public event AppDomainTellaViaExpSystemVmOnNewVmMessageEventHandler CoreTellaViaExpSystemVmOnNewVmMessage = null;

        //OnNewVmMessageAll
        public event AppDomainTellaViaExpSystemVmOnNewVmMessageAllEventHandler CoreTellaViaExpSystemVmOnNewVmMessageAll = null;

        //OnVmBoxStatusChange
        public event AppDomainTellaViaExpSystemVmOnVmBoxStatusChangeEventHandler CoreTellaViaExpSystemVmOnVmBoxStatusChange = null;

        //OnSetActiveGreetingVm
        public event AppDomainTellaViaExpSystemVmOnSetActiveGreetingVmEventHandler CoreTellaViaExpSystemVmOnSetActiveGreetingVm = null;
        #endregion

        #region TellaViaExp System ACD Event

        //OnAgentStateLoggedOff
        public event AppDomainTellaViaExpAcdOnAgentStateLoggedOffEventHandler CoreTellaViaExpAcdOnAgentStateLoggedOff = null;

        //OnAgentStateBusyAcd
        public event AppDomainTellaViaExpAcdOnAgentStateBusyAcdEventHandler CoreTellaViaExpAcdOnAgentStateBusyAcd = null;

        //OnAgentStateReady
        public event AppDomainTellaViaExpAcdOnAgentStateReadyEventHandler CoreTellaViaExpAcdOnAgentStateReady = null;

        //OnAgentStateNotReady
        public event AppDomainTellaViaExpAcdOnAgentStateNotReadyEventHandler CoreTellaViaExpAcdOnAgentStateNotReady = null;

        //OnAgentStateUnknown
        public event AppDomainTellaViaExpAcdOnAgentStateUnknownEventHandler CoreTellaViaExpAcdOnAgentStateUnknown = null;

        //OnAgentStateWorkingAfterCall
        public event AppDomainTellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler CoreTellaViaExpAcdOnAgentStateWorkingAfterCall = null;
        #endregion

     #endregion
    }
}
