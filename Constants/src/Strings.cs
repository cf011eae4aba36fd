/*
 * Maps symbolic text keys to display strings. A caller passes one of the constants to GetString,
 * which first asks Localization.Localizer for a resource in a culture. If none exists, it retries
 * the key with spaces as underscores, then tries the built-in English table, and last returns the
 * key with underscores as spaces. The English table is a static NameValueCollection that
 * InitDefaults fills, guarded by the static init flag that the constructor, Initialize and
 * GetString all check before any lookup. SetCulture picks a locale from a settings file or the
 * user's registry and applies it to the calling thread, which changes the culture that later
 * GetString calls on that thread use. The Format overloads wrap String.Format so that a fetched
 * template whose slots and arguments disagree comes back unformatted instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Globalization;

namespace Constants
{
    /// <summary>
    /// Central catalogue of text keys. Each constant's value is the key that Localization.Localizer
    /// is asked for, and most keys also have a built-in English default added by InitDefaults.
    /// </summary>
    public class Strings
    {
        #region keywords
        /// <summary>
        /// The constant's value, not its name, is what lookups use. Changing a value orphans every
        /// translation stored under the old key, and its entry in defaultStrings moves with it.
        /// </summary>
        public const string NewEntry = "NewEntry";
        /// <summary>
        /// InitDefaults maps In, Out and All to their own values, so with no resource
        /// GetString("In") returns "In". The defaults table is a NameValueCollection built with its
        /// default constructor, whose keys compare without regard to letter case, so "in" would
        /// reach the same English entry. The localizer is asked first, though, and this class does
        /// not decide how it matches names.
        /// </summary>
        public const string In = "In";
        public const string Out = "Out";
        public const string All = "All";
        /// <summary>
        /// The text of Location is also the English default of ContactLoc. Each key is still looked
        /// up under its own value, so a resource can translate "Location" and "ContactLoc"
        /// differently even though both read the same in English.
        /// </summary>
        public const string Location = "Location";
        public const string Start = "Start";
        public const string Cancel = "Cancel";
        public const string Comment = "Comment";
        public const string Complete = "Complete";
        /// <summary>
        /// GetString("VoiceMail") falls back to "Voice Mail", the Voice_Mail value. QMVoiceMail, by
        /// contrast, is given this constant's raw value as its default, so with no resources
        /// QMVoiceMail reads "VoiceMail" with no space. Defaults copy constant values, not
        /// translated results, so a translation of VoiceMail does not carry over to QMVoiceMail.
        /// </summary>
        public const string VoiceMail = "VoiceMail";
        public const string Disconnect = "Disconnect";
        public const string Blind = "Blind";
        public const string Supervised = "Supervised";
        public const string Immediate = "Immediate";
        public const string Destination = "Destination";
        /// <summary>
        /// Name and Number map to themselves. Name_Ph and Number_Ph are separate keys whose
        /// defaults are "Name: {0}" and "Number: {0}", so they need Format while these two do not.
        /// </summary>
        public const string Name = "Name";
        /// <summary>
        /// An explicit default is needed here for the spaced text. Without it, the final fallback
        /// only turns underscores into spaces, and "ExtensionName" has none, so the user would see
        /// "ExtensionName" run together.
        /// </summary>
        public const string ExtensionName = "ExtensionName";
        public const string Number = "Number";
        public const string ContactLoc = "ContactLoc";
        /// <summary>
        /// EMail and E_Mail are two different keys that both default to "E-Mail". A translation has
        /// to be stored under each value for both places to change, because neither key falls back
        /// to the other.
        /// </summary>
        public const string EMail = "EMail";
        public const string Title = "Title";
        public const string Alternates = "Alternates";
        public const string Department = "Department";
        public const string SupervisorName = "SupervisorName";
        public const string SupervisorNumber = "SupervisorNumber";
        /// <summary>
        /// AsstName and AsstNumber default to "Asst Name" and "Asst Number". The short form "Asst"
        /// is kept in the English text and is not expanded anywhere in this class.
        /// </summary>
        public const string AsstName = "AsstName";
        public const string AsstNumber = "AsstNumber";
        public const string Company = "Company";
        public const string Street = "Street";
        public const string City = "City";
        public const string State = "State";
        public const string PostalCode = "PostalCode";
        public const string Country = "Country";
        public const string Notes = "Notes";
        /// <summary>
        /// BLF maps to itself. The combined label under BLF_DSS is a separate key whose default is
        /// "BLF/DSS", and the slash cannot come from the key-to-text fallback.
        /// </summary>
        public const string BLF = "BLF";
        public const string Key = "Key";
        public const string Line = "Line";
        public const string Trunk = "Trunk";
        public const string Active = "Active";
        public const string Ringing = "Ringing";
        public const string Programming = "Programming";
        /// <summary>
        /// The default "On Hold" matches what the last fallback would have made from "On_Hold". The
        /// explicit entry still matters: without it, HasString would report false unless a resource
        /// existed, and every lookup would print a "Missing token" line.
        /// </summary>
        public const string On_Hold = "On_Hold";
        public const string Parked_At = "Parked_At";
        public const string Number_Ph = "Number_Ph";
        public const string Name_Ph = "Name_Ph";
        /// <summary>
        /// Quick_Message_to and Phone_Message_to keep a lower-case "to" in their values and default
        /// to text ending in "to {0}". QuickMsg and PhoneMsg are separate keys with plain labels
        /// and no slot.
        /// </summary>
        public const string Quick_Message_to = "Quick_Message_to";
        public const string Phone_Message_to = "Phone_Message_to";
        public const string Response = "Response";
        /// <summary>
        /// The key reads Recalling, but its English default is "Hold Recall", so the text cannot be
        /// inferred from the name. RecallFrom is a different key that adds the party in a {0} slot,
        /// for example Format("Recall From {0}", "201") gives "Recall From 201".
        /// </summary>
        public const string Recalling = "Recalling";
        public const string RecallFrom = "RecallFrom";
        /// <summary>
        /// The name is upper case but the value is "Recording". That value is both the lookup key
        /// and, through InitDefaults, the English default text.
        /// </summary>
        public const string RECORDING = "Recording";
        public const string Stop = "Stop";
        /// <summary>
        /// Stop maps to itself, while StopRecording defaults to "Stop Recording". This is one of
        /// several places where the English default only adds the space that the key lacks.
        /// </summary>
        public const string StopRecording = "StopRecording";
        public const string Parked = "Parked";
        public const string Speed_Dial = "Speed_Dial";
        public const string Trunks = "Trunks";
        public const string ConnectedTo = "ConnectedTo";
        /// <summary>
        /// Version and About each take one argument. For example, Format(GetString(Version), "1.2")
        /// gives "Version: 1.2" with the English default, and About with "Help" gives "About Help".
        /// </summary>
        public const string Version = "Version";
        /// <summary>
        /// The default is a complete fixed notice with no format slot, so it can be shown exactly
        /// as GetString returns it.
        /// </summary>
        public const string COPYRIGHT = "COPYRIGHT";
        public const string About = "About";
        /// <summary>
        /// The angle brackets are part of the default "&lt;None&gt;", as in NewEntry's "&lt;New
        /// Entry&gt;". FeatureDesc00 receives this constant's raw value "None" as its default, not
        /// the bracketed text.
        /// </summary>
        public const string None = "None";
        #endregion

        #region Voice Mail
        /// <summary>
        /// VM_New, VM_Archived, VM_Open and VM_Urgent each default to a label plus ": {0}". For
        /// example, Format("New: {0}", 3) gives "New: 3", and a call without Format shows the
        /// braces literally.
        /// </summary>
        public const string VM_New = "VM_New";
        public const string VM_Archived = "VM_Archived";
        public const string VM_Open = "VM_Open";
        public const string VM_Urgent = "VM_Urgent";
        public const string VM_ConnectionEnded = "VM_ConnectionEnded";
        public const string VM_InvalidBoxID = "VM_InvalidBoxID";
        public const string VM_InvalidCredentials = "VM_InvalidCredentials";
        public const string VM_InvalidPassword = "VM_InvalidPassword";
        /// <summary>
        /// VM_Downloading, VM_Archiving and VM_Deleting default to single words with no slot and no
        /// trailing punctuation, unlike the sentence-style VM failure texts that follow.
        /// </summary>
        public const string VM_Downloading = "VM_Downloading";
        public const string VM_Archiving = "VM_Archiving";
        public const string VM_Deleting = "VM_Deleting";
        public const string VM_DownloadFailed = "VM_DownloadFailed";
        public const string VM_ArchiveFailed = "VM_ArchiveFailed";
        public const string VM_DeleteFailed = "VM_DeleteFailed";
        public const string VM_NotConnected = "VM_NotConnected";
        public const string VM_CantArchive = "VM_CantArchive";
        public const string VM_CantDelete = "VM_CantDelete";
        public const string VM_CantPlay = "VM_CantPlay";
        public const string VM_Unreachable = "VM_Unreachable";
        public const string VM_PasswordMissing = "VM_PasswordMissing";
        public const string VM_SecurityCodeMissing = "VM_SecurityCodeMissing";
        public const string VM_SecurityCodeRequired = "VM_SecurityCodeRequired";
        public const string VM_CREDS_ERROR = "VM_CREDS_ERROR";
        public const string VM_CHECK_CREDS = "VM_CHECK_CREDS";
        /// <summary>
        /// INMAIL_ACCESS, ACCESS_GREETINGS and DO_NOT_CHANGE get explicit mixed-case defaults.
        /// Without them, the final fallback would show the upper-case words with spaces, for
        /// example "DO NOT CHANGE" instead of "Do Not Change".
        /// </summary>
        public const string INMAIL_ACCESS = "INMAIL_ACCESS";
        public const string ACCESS_GREETINGS = "ACCESS_GREETINGS";
        public const string DO_NOT_CHANGE = "DO_NOT_CHANGE";
        /// <summary>
        /// The three greeting keys default to "Greeting 1" through "Greeting 3". The fallback alone
        /// would have produced "GREETING1" with no space, because these keys contain no underscore.
        /// </summary>
        public const string GREETING1 = "GREETING1";
        public const string GREETING2 = "GREETING2";
        public const string GREETING3 = "GREETING3";
        public const string UM8000_Access = "UM8000_Access";
        public const string SECURITY_CODE = "SECURITY_CODE";
        #endregion
        #region Real-Time Collaboration
        /// <summary>
        /// Several Rtc keys take another constant's value as their default. RtcConnected gets
        /// "Connected", RtcIncoming gets "Incoming" and RtcWhiteboard gets "Whiteboard". These are
        /// raw values and not looked-up translations, so translating Connected does not translate
        /// RtcConnected.
        /// </summary>
        public const string RtcIdle = "RtcIdle";
        public const string RtcInProgress = "RtcInProgress";
        public const string RtcAnswering = "RtcAnswering";
        public const string RtcIncoming = "RtcIncoming";
        public const string RtcConnected = "RtcConnected";
        public const string RtcDisconnected = "RtcDisconnected";
        public const string RtcWhiteboard = "RtcWhiteboard";
        public const string RtcAppSharing = "RtcAppSharing";
        /// <summary>
        /// RtcChat's English default is "Instant Message", not "Chat", while the separate Chat key
        /// maps to "Chat". The two therefore read differently in English.
        /// </summary>
        public const string RtcChat = "RtcChat";
        public const string RtcPending = "RtcPending";
        public const string RtcDisconnecting = "RtcDisconnecting";
        public const string RtcAlerting = "RtcAlerting";
        /// <summary>
        /// VideoEndPrompt's default holds a {0} slot and ends with a question mark. VideoEnd is the
        /// same words without a slot, suited to a title.
        /// </summary>
        public const string VideoEndPrompt = "VideoEndPrompt";
        public const string VideoEnd = "VideoEnd";
        public const string UnsupportedEndpoint = "UnsupportedEndpoint";
        public const string InvalidEndpoint = "InvalidEndpoint";
        public const string DuplicateEndpoint = "DuplicateEndpoint";
        public const string DeleteError = "DeleteError";
        public const string UnableToDelete = "UnableToDelete";
        public const string SaveChatSession = "SaveChatSession";
        public const string SaveChatPrompt = "SaveChatPrompt";
        public const string ChatLog = "ChatLog";
        /// <summary>
        /// ChatEnd and ChatStart each take two arguments. If only one is passed, String.Format
        /// throws on {1} and Format returns the template unchanged, so the user would see "Session
        /// ended at {0}, {1}" literally.
        /// </summary>
        public const string ChatEnd = "ChatEnd";
        public const string ChatStart = "ChatStart";
        public const string ChatDeclined = "ChatDeclined";
        /// <summary>
        /// The value is upper case, and the default table ignores case. The English default "Load
        /// Previous Session" is still needed, because the fallback would have produced "LOAD
        /// PREVIOUS SESSION".
        /// </summary>
        public const string LOAD_PREVIOUS_SESSION = "LOAD_PREVIOUS_SESSION";
        public const string IMSession = "IMSession";
        public const string IMDeclined = "IMDeclined";
        #endregion

        #region Administrator
        /// <summary>
        /// Each numbered MsgBox key is a separate entry with its own sentence. Inserting or
        /// renumbering a key means changing its value and every resource stored under the old one.
        /// </summary>
        public const string Admin_MsgBox1 = "Admin_MsgBox1";
        public const string Admin_MsgBox2 = "Admin_MsgBox2";
        public const string Administrator = "Administrator";
        #endregion

        #region Assistant
        public const string Assist_MsgBox1 = "Assist_MsgBox1";
        public const string Assist_MsgBox2 = "Assist_MsgBox2";
        public const string Assist_MsgBox3 = "Assist_MsgBox3";
        public const string Assist_MsgBox4 = "Assist_MsgBox4";
        /// <summary>
        /// Assist_MsgBox5 takes one argument, a count placed before "days". Assist_MsgBox8 takes
        /// two, an extension and a location in that order, so the arguments must be passed in that
        /// order.
        /// </summary>
        public const string Assist_MsgBox5 = "Assist_MsgBox5";
        public const string Assist_MsgBox6 = "Assist_MsgBox6";
        public const string Assist_MsgBox7 = "Assist_MsgBox7";
        /// <summary>
        /// Format of Assist_MsgBox8 with only the extension would keep the whole template, because
        /// {1} has no argument and the String.Format exception is caught.
        /// </summary>
        public const string Assist_MsgBox8 = "Assist_MsgBox8";

        public const string OpenConflict = "OpenConflict";
        /// <summary>
        /// App_Exit_Prompt and App_Exit both place an application name in {0}. For example, "Exit
        /// {0}" with "Demo" gives "Exit Demo".
        /// </summary>
        public const string App_Exit_Prompt = "App_Exit_Prompt";
        public const string App_Exit = "App_Exit";
        public const string NoSeats = "NoSeats";
        public const string InvalidServer = "InvalidServer";
        public const string InvalidLicense = "InvalidLicense";
        public const string TrialExpired = "TrialExpired";
        public const string TrialPeriod = "TrialPeriod";
        public const string NoDevices = "NoDevices";
        public const string InvalidInfo = "InvalidInfo";
        public const string MaxLessThanMin = "MaxLessThanMin";
        /// <summary>
        /// Attendant and Assistant share one English default, a product title. PresenceAssistant
        /// instead receives this constant's raw value "Assistant", so it reads "Assistant" and not
        /// that title.
        /// </summary>
        public const string Attendant = "Attendant";
        public const string Assistant = "Assistant";
        public const string Forward = "Forward";
        /// <summary>
        /// The mode keys default to their names split before "Mode", for example "Day2Mode" gives
        /// "Day2 Mode". The fallback could not produce that, because the keys have no underscores
        /// to replace.
        /// </summary>
        public const string DayMode = "DayMode";
        public const string Day2Mode = "Day2Mode";
        public const string Night2Mode = "Night2Mode";
        public const string RestMode = "RestMode";
        public const string Rest2Mode = "Rest2Mode";
        public const string MidnightMode = "MidnightMode";
        public const string Midnight2Mode = "Midnight2Mode";
        public const string HelpMissing = "HelpMissing";
        public const string HelpNotFound = "HelpNotFound";
        public const string ACT = "ACT";
        public const string Outlook = "Outlook";
        public const string Goldmine = "Goldmine";
        public const string TimeMatters = "TimeMatters";
        public const string TigerpawCrm = "TigerpawCrm";
        public const string WebPop = "WebPop";
        public const string WebPopTitle = "WebPopTitle";
        public const string WebPopPrompt = "WebPopPrompt";
        #endregion
        #region CtiClient
        /// <summary>
        /// The failure keys in this region default to short titles such as "Dial Error" and "Park
        /// Error". Longer explanatory sentences are stored under the CtiClient_MsgBox keys, so a
        /// title and its message are two separate lookups.
        /// </summary>
        public const string ACT_Failure = "ACT_Failure";
        public const string Server_Failure = "Server_Failure";
        public const string Comm_Failure = "Comm_Failure";
        public const string Connection_Loss = "Connection_Loss";
        public const string Conference_Error = "Conference_Error";
        public const string Dial_Error = "Dial_Error";
        public const string Operation_Failed = "Operation_Failed";
        public const string Page_Error = "Page_Error";
        public const string Park_Error = "Park_Error";
        public const string PhoneMsgError = "PhoneMsgError";
        public const string Transfer_Error = "Transfer_Error";
        public const string Unpark_Error = "Unpark_Error";
        #endregion
        #region Desktop
        /// <summary>
        /// DoNotDisturb falls back to the Do_Not_Disturb text "Do Not Disturb". The _DND key maps
        /// to this constant's raw value "DoNotDisturb" instead, so the two give different English
        /// text.
        /// </summary>
        public const string DoNotDisturb = "DoNotDisturb";
        public const string ConnectingTo = "ConnectingTo";
        public const string PleaseWait = "PleaseWait";
        public const string TransferCall = "TransferCall";
        public const string ConferenceCall = "ConferenceCall";
        /// <summary>
        /// ParkCall, PmPark and QMPark all default to the Park value, and UnparkCall to the Unpark
        /// value. In English these show the same word, but each is translated under its own key.
        /// </summary>
        public const string ParkCall = "ParkCall";
        public const string UnparkCall = "UnparkCall";
        public const string Page = "Page";
        public const string Record = "Record";
        public const string Conference = "Conference";
        public const string Dial = "Dial";
        public const string Dialpad = "Dialpad";
        /// <summary>
        /// HangUp's default is the single word "Hangup", not "Hang Up". The fallback is not
        /// reached, because the default exists.
        /// </summary>
        public const string HangUp = "HangUp";
        public const string Transfer = "Transfer";
        public const string Hold = "Hold";
        public const string Answer = "Answer";
        public const string DialNumber = "DialNumber";
        public const string CallRedirect = "CallRedirect";
        public const string LastNumberRedial = "LastNumberRedial";
        public const string CallForward = "CallForward";
        public const string GroupPickup = "GroupPickup";
        public const string SelectPickup = "SelectPickup";
        public const string BargeIn = "BargeIn";
        public const string BackgroundMusic = "BackgroundMusic";
        /// <summary>
        /// These five forward keys default to "Call Forward" plus the mode. FeatureDesc10 to
        /// FeatureDesc14 spell similar texts separately, for example "Call Forward Both Ring" there
        /// against "Call Forward Both Ringing" here, so changing one set leaves the other as it
        /// was.
        /// </summary>
        public const string CallForwardAll = "CallForwardAll";
        public const string CallForwardBusy = "CallForwardBusy";
        public const string CallForwardNoAnswer = "CallForwardNoAnswer";
        public const string CallForwardBusyNoAnswer = "CallForwardBusyNoAnswer";
        public const string CallForwardBothRinging = "CallForwardBothRinging";
        public const string PhoneImage = "PhoneImage";
        public const string Message = "Message";
        public const string NightMode = "NightMode";
        public const string DirectedCallPickup = "DirectedCallPickup";
        public const string VoiceOver = "VoiceOver";
        public const string SwitchVoiceSignaling = "SwitchVoiceSignaling";
        /// <summary>
        /// ForwardCalls receives the Forward value, so in English it reads "Forward", the same as
        /// the Forward key.
        /// </summary>
        public const string ForwardCalls = "ForwardCalls";
        /// <summary>
        /// The English default is "Selectable Display Message", which shares no words with the key
        /// name.
        /// </summary>
        public const string CustomMessage = "CustomMessage";
        /// <summary>
        /// AutoCallback defaults to "Callback" and CallbackRequest to "Message Waiting". Neither
        /// text echoes its key, so search for the default text rather than the name when tracing
        /// what the user sees.
        /// </summary>
        public const string AutoCallback = "AutoCallback";
        public const string CallbackRequest = "CallbackRequest";
        public const string AutoRedial = "AutoRedial";
        /// <summary>
        /// The name and the value differ here. Translations must be stored under
        /// "PickupOtherGroup".
        /// </summary>
        public const string PickupOtherGrp = "PickupOtherGroup";
        public const string AddNote = "AddNote";
        /// <summary>
        /// Translations are keyed by the value "PhoneMessage", not by the name PhoneMsg.
        /// </summary>
        public const string PhoneMsg = "PhoneMessage";
        public const string Headset = "Headset";
        public const string Handset = "Handset";
        /// <summary>
        /// AutoHeadset and AutoHandset default to "Auto Headset" and "Auto Handset". AutoHeadHand
        /// spells both out as "Auto Headset/Handset".
        /// </summary>
        public const string AutoHeadset = "AutoHeadset";
        public const string AutoHandset = "AutoHandset";
        public const string AutoHeadHand = "AutoHeadHand";
        /// <summary>
        /// Of the twenty-three CtiClient_MsgBox defaults, number 12 has two slots, {0} and {1}, and
        /// number 13 has one. The rest are fixed sentences that need no Format.
        /// </summary>
        public const string CtiClient_MsgBox1 = "CtiClient_MsgBox1";
        public const string CtiClient_MsgBox2 = "CtiClient_MsgBox2";
        public const string CtiClient_MsgBox3 = "CtiClient_MsgBox3";
        public const string CtiClient_MsgBox4 = "CtiClient_MsgBox4";
        public const string CtiClient_MsgBox5 = "CtiClient_MsgBox5";
        public const string CtiClient_MsgBox6 = "CtiClient_MsgBox6";
        public const string CtiClient_MsgBox7 = "CtiClient_MsgBox7";
        public const string CtiClient_MsgBox8 = "CtiClient_MsgBox8";
        public const string CtiClient_MsgBox9 = "CtiClient_MsgBox9";
        public const string CtiClient_MsgBox10 = "CtiClient_MsgBox10";
        public const string CtiClient_MsgBox11 = "CtiClient_MsgBox11";
        public const string CtiClient_MsgBox12 = "CtiClient_MsgBox12";
        public const string CtiClient_MsgBox13 = "CtiClient_MsgBox13";
        public const string CtiClient_MsgBox14 = "CtiClient_MsgBox14";
        public const string CtiClient_MsgBox15 = "CtiClient_MsgBox15";
        public const string CtiClient_MsgBox16 = "CtiClient_MsgBox16";
        public const string CtiClient_MsgBox17 = "CtiClient_MsgBox17";
        public const string CtiClient_MsgBox18 = "CtiClient_MsgBox18";
        public const string CtiClient_MsgBox19 = "CtiClient_MsgBox19";
        public const string CtiClient_MsgBox20 = "CtiClient_MsgBox20";
        public const string CtiClient_MsgBox21 = "CtiClient_MsgBox21";
        public const string CtiClient_MsgBox22 = "CtiClient_MsgBox22";
        public const string CtiClient_MsgBox23 = "CtiClient_MsgBox23";
        /// <summary>
        /// ClientActive defaults to a caption. OutlookActivePrompt and ClientActivePrompt hold two
        /// versions of the same exit question, the first naming one client application and the
        /// second speaking of client applications in general.
        /// </summary>
        public const string ClientActive = "ClientActive";
        public const string OutlookActivePrompt = "OutlookActivePrompt";
        public const string ClientActivePrompt = "ClientActivePrompt";
        public const string Restart_Required = "Restart_Required";
        /// <summary>
        /// RestartCount's default "Restart in {0} seconds" takes the number of seconds, for example
        /// 5 gives "Restart in 5 seconds".
        /// </summary>
        public const string RestartCount = "RestartCount";
        /// <summary>
        /// The invite keys VideoInvite, ChatInvite, SharingInvite, WBInvite, FileInvite and
        /// DataConfInvite each take the inviting party in {0}. VideoDeclined is plain text with no
        /// slot.
        /// </summary>
        public const string VideoInvite = "VideoInvite";
        public const string VideoDeclined = "VideoDeclined";
        public const string Video = "Video";
        public const string Whiteboard = "Whiteboard";
        public const string Share = "Share";
        public const string Chat = "Chat";
        /// <summary>
        /// FTP defaults to "File Transfer", the same English text as FileSend. A translation has to
        /// be stored under both keys for the two to stay alike.
        /// </summary>
        public const string FTP = "FTP";
        public const string ChatInvite = "ChatInvite";
        public const string SharingInvite = "SharingInvite";
        public const string WBInvite = "WBInvite";
        public const string FileInvite = "FileInvite";
        public const string DataConfEnd = "DataConfEnd";
        public const string DataConfEndPrompt = "DataConfEndPrompt";
        public const string DataConfLeavePrompt = "DataConfLeavePrompt";
        public const string DataConfInvite = "DataConfInvite";
        public const string DataConfStartFailed = "DataConfStartFailed";
        public const string DataConfAddFailed = "DataConfAddFailed";
        public const string DataConfRejected = "DataConfRejected";
        public const string EMailFailed = "EMailFailed";
        public const string EMailSend = "EMailSend";
        public const string EMailNotPresent = "EMailNotPresent";
        public const string TogglePhoneImage = "TogglePhoneImage";
        public const string ToggleCustomWindow = "ToggleCustomWindow";
        /// <summary>
        /// The default "Group{0}" has no space, so Format with 2 gives "Group2". InvalidGroupName
        /// takes a name in its own {0} slot.
        /// </summary>
        public const string CUSTOM_GROUP_NAME_DEFAULT = "CUSTOM_GROUP_NAME_DEFAULT";
        public const string InvalidGroupName = "InvalidGroupName";
        public const string BAD_FILENAME = "BAD_FILENAME";
        public const string DUPLICATE_PROFILE_NAME = "DUPLICATE_PROFILE_NAME";
        public const string PROFILE_SAVE_FAILED = "PROFILE_SAVE_FAILED";
        public const string PROFILE_DELETE_FAILED = "PROFILE_DELETE_FAILED";
        public const string PROFILE_WARNING = "PROFILE_WARNING";
        public const string PROFILE_ERROR = "PROFILE_ERROR";
        public const string APPLY_PROFILE = "APPLY_PROFILE";
        #endregion
        #region CallLog
        /// <summary>
        /// CallLog_MsgBox1 takes the count of selected entries, for example 4 gives "Delete 4
        /// selected entries". CallLog_MsgBox2 is a fixed confirmation sentence.
        /// </summary>
        public const string CallLog_MsgBox1 = "CallLog_MsgBox1";
        public const string CallLog_MsgBox2 = "CallLog_MsgBox2";
        public const string DelCallLog = "DelCallLog";
        public const string Archive_Log = "Archive_Log";
        public const string SetVisibleColumns = "SetVisibleColumns";
        /// <summary>
        /// View, Finish and Next map to themselves, so their English text equals the key.
        /// </summary>
        public const string View = "View";
        public const string Finish = "Finish";
        public const string Next = "Next";
        /// <summary>
        /// Looked up as "CallLog", but the default is the Call_Log value "Call Log". The Call_Log
        /// key itself, in the Settings region, maps to the same words, so the two look alike in
        /// English yet are translated separately.
        /// </summary>
        public const string CallLog = "CallLog";
        public const string Date = "Date";
        public const string Time = "Time";
        public const string Inbound = "Inbound";
        public const string Outbound = "Outbound";
        public const string Direction = "Direction";
        public const string User = "User";
        public const string Duration = "Duration";
        public const string AudioFile = "AudioFile";
        public const string Note = "Note";
        #endregion
        #region CallLogControl
        #endregion
        #region Departments
        /// <summary>
        /// Departments and Companies map to themselves. New_Department and New_Company default to
        /// "New Department" and "New Company", which the final fallback would also have produced
        /// from the underscores.
        /// </summary>
        public const string Departments = "Departments";
        public const string New_Department = "New_Department";
        #endregion
        #region Companies
        public const string Companies = "Companies";
        public const string New_Company = "New_Company";
        #endregion
        #region Directory
        /// <summary>
        /// Translations are keyed by the value "DialExtension", not by the name DialExt.
        /// </summary>
        public const string DialExt = "DialExtension";
        /// <summary>
        /// DialMain defaults to "Dial Main", while DialExt is looked up as "DialExtension" and
        /// shows "Dial Extension".
        /// </summary>
        public const string DialMain = "DialMain";
        public const string AddSpeed = "AddSpeed";
        public const string RemoveSpeed = "RemoveSpeed";
        public const string SelectActions = "SelectActions";
        public const string SelectRecipients = "SelectRecipients";
        public const string Speed_MsgBox1 = "Speed_MsgBox1";
        /// <summary>
        /// Dir_MsgBox1, 2, 3, 7, 8 and 9 take one argument. Dir_MsgBox4, 5, 6 and 10 are fixed
        /// sentences, and running them through Format changes nothing.
        /// </summary>
        public const string Dir_MsgBox1 = "Dir_MsgBox1";
        public const string Dir_MsgBox2 = "Dir_MsgBox2";
        public const string Dir_MsgBox3 = "Dir_MsgBox3";
        public const string Dir_MsgBox4 = "Dir_MsgBox4";
        public const string Dir_MsgBox5 = "Dir_MsgBox5";
        public const string Dir_MsgBox6 = "Dir_MsgBox6";
        public const string Dir_MsgBox7 = "Dir_MsgBox7";
        public const string Dir_MsgBox8 = "Dir_MsgBox8";
        public const string Dir_MsgBox9 = "Dir_MsgBox9";
        public const string Dir_MsgBox10 = "Dir_MsgBox10";
        /// <summary>
        /// The key reads SelectFields, but its default is the caption "No Fields Selected".
        /// NoFieldsChosen holds the matching sentence.
        /// </summary>
        public const string SelectFields = "SelectFields";
        public const string NoFieldsChosen = "NoFieldsChosen";
        public const string DelDirEntry = "DelDirEntry";
        public const string DeleteAlternate = "DeleteAlternate";
        public const string BadCSVFormat = "BadCSVFormat";
        public const string FileNotFound = "FileNotFound";
        public const string ImportComplete = "ImportComplete";
        public const string DuplicateName = "DuplicateName";
        /// <summary>
        /// SelectDirCols defaults to "Select Visible Columns", while SetVisibleColumns in the
        /// CallLog region defaults to "Set Visible Columns". The two are distinct keys with
        /// near-identical English.
        /// </summary>
        public const string SelectDirCols = "SelectDirCols";
        public const string Personal = "Personal";
        public const string Contacts = "Contacts";
        public const string Directory = "Directory";
        public const string BLF_DSS = "BLF_DSS";
        public const string Export_Contacts = "Export_Contacts";

        /// <summary>
        /// Most of these phone-type keys map to themselves. Car_Phone also maps to its own value,
        /// and because a default exists the underscore stays: GetString("Car_Phone") with no
        /// resource returns "Car_Phone", not "Car Phone".
        /// </summary>
        public const string Main = "Main";
        public const string Home = "Home";
        public const string Business = "Business";
        public const string Mobile = "Mobile";
        public const string Cellular = "Cellular";
        public const string Fax = "Fax";
        public const string Data = "Data";
        public const string Car_Phone = "Car_Phone";
        public const string Lab = "Lab";
        /// <summary>
        /// Conference_Room, Home_Office, Remote_Office and Branch_Office get explicit spaced
        /// defaults, unlike Car_Phone.
        /// </summary>
        public const string Conference_Room = "Conference_Room";
        public const string Pager = "Pager";
        public const string Home_Office = "Home_Office";
        public const string Remote_Office = "Remote_Office";
        public const string Branch_Office = "Branch_Office";
        public const string Temporary = "Temporary";

        /// <summary>
        /// The keys use underscores while the defaults use spaces, for example "First_Name" gives
        /// "First Name". Some defaults change the words: Primary_Number gives "Primary Phone" and
        /// Postal_Code gives "Postal/Zip Code".
        /// </summary>
        public const string First_Name = "First_Name";
        public const string Last_Name = "Last_Name";
        public const string Primary_Number = "Primary_Number";
        public const string E_Mail = "E_Mail";
        public const string Company_Name = "Company_Name";
        public const string Street_Address = "Street_Address";
        public const string State_Province = "State_Province";
        public const string Postal_Code = "Postal_Code";
        public const string Home_Phone = "Home_Phone";
        public const string Business_Phone = "Business_Phone";
        public const string Mobile_Phone = "Mobile_Phone";
        public const string Cellular_Phone = "Cellular_Phone";
        public const string Conf_Room_Phone = "Conf_Room_Phone";
        public const string Temporary_Phone = "Temporary_Phone";

        /// <summary>
        /// The prompt takes the extension in {0}. DuplicateContact is its short caption with no
        /// slot.
        /// </summary>
        public const string DuplicateContactPrompt = "DuplicateContactPrompt";
        public const string DuplicateContact = "DuplicateContact";
        #endregion
        #region Settings
        /// <summary>
        /// The Settings keys with spaces map to themselves. GetString first checks the localizer
        /// for the spaced key, then for the underscored one, and only after both fail uses these
        /// self-mapped defaults.
        /// </summary>
        public const string General = "General";
        /// <summary>
        /// Keys in this region contain spaces. When a key is missing, GetString retries it with
        /// underscores, so a resource named "Personal_Greeting" also satisfies this key.
        /// </summary>
        public const string Personal_Greeting = "Personal Greeting";
        public const string Playback = "Playback";
        /// <summary>
        /// For example, "Tool Buttons" with no resource is retried as "Tool_Buttons". If that also
        /// has none, the default "Tool Buttons" is returned unchanged.
        /// </summary>
        public const string Tool_Buttons = "Tool Buttons";
        public const string Screen_Pop = "Screen Pop";
        public const string Shortcuts = "Shortcuts";
        public const string Dialing_Rules = "Dialing Rules";
        public const string Telephony_Settings = "Telephony Settings";
        public const string Telephony_Features = "Telephony Features";
        /// <summary>
        /// Unlike its neighbours, QuickMsg has no space in its key, so it gets an explicit default
        /// "Quick Message" rather than mapping to itself.
        /// </summary>
        public const string QuickMsg = "QuickMsg";
        public const string Notification_Settings = "Notification Settings";
        public const string Trunk_Settings = "Trunk Settings";
        public const string Video_Settings = "Video Settings";
        public const string Call_Log = "Call Log";
        public const string Active_Call_List = "Active Call List";
        /// <summary>
        /// DuplicateAccelerator and InvalidHotKey default to fixed captions, and VideoSettingsError
        /// to a fixed sentence. None takes an argument.
        /// </summary>
        public const string DuplicateAccelerator = "DuplicateAccelerator";
        public const string InvalidHotKey = "InvalidHotKey";
        public const string VideoSettingsError = "VideoSettingsError";
        #endregion
        #region Quick Message
        /// <summary>
        /// MsgFromFmt takes the sender in {0}, for example "Message From {0}" with "Ann" gives
        /// "Message From Ann".
        /// </summary>
        public const string MsgFromFmt = "MsgFromFmt";
        public const string UnableToReply = "UnableToReply";
        public const string NoResponse = "NoResponse";
        #endregion
        #region Phone Message
        public const string PhMsg_MsgBox1 = "PhMsg_MsgBox1";
        public const string PhMsg_MsgBox2 = "PhMsg_MsgBox2";
        /// <summary>
        /// PmCaller and PmVisitor contain the literal marker "&lt;Name&gt;". Format does not touch
        /// it, so any replacement has to happen outside this class.
        /// </summary>
        public const string PmCaller = "PmCaller";
        public const string PmVisitor = "PmVisitor";
        public const string PmParkedAt = "PmParkedAt";
        public const string PmLate = "PmLate";
        public const string PmSend = "PmSend";
        public const string PmPark = "PmPark";
        /// <summary>
        /// PmOK and QMOK default to the OK constant's value "OK", and PmPark and QMPark to "Park".
        /// All four are raw values, not translated text.
        /// </summary>
        public const string PmOK = "PmOK";
        public const string PmVm = "PmVm";
        public const string PmMsg = "PmMsg";
        public const string PmWait = "PmWait";
        public const string PmDecline = "PmDecline";
        public const string PmNoShow = "PmNoShow";
        /// <summary>
        /// NoDestination and NoMessage default to short captions, while PhMsg_MsgBox1 and
        /// PhMsg_MsgBox2 hold the matching sentences.
        /// </summary>
        public const string NoDestination = "NoDestination";
        public const string NoMessage = "NoMessage";
        #endregion
        #region Send QM
        /// <summary>
        /// The QMsg message-box keys hold fixed sentences. QMsgSend, QMsg_ResumeFail, QMsg_Error
        /// and QMsg_Settings hold captions.
        /// </summary>
        public const string QMsg_MsgBox1 = "QMsg_MsgBox1";
        public const string QMsg_MsgBox2 = "QMsg_MsgBox2";
        public const string QMsg_MsgBox3 = "QMsg_MsgBox3";
        public const string QMsg_MsgBox4 = "QMsg_MsgBox4";
        public const string QMsg_ResumeFail = "QMsg_ResumeFail";
        public const string QMsg_Error = "QMsg_Error";
        public const string QMsg_Settings = "QMsg_Settings";
        /// <summary>
        /// QMsgSend defaults to "Quick Message Send". QMSendToMe is a different key defaulting to
        /// "Send to me".
        /// </summary>
        public const string QMsgSend = "QMsgSend";
        public const string QMSendToMe = "QMSendToMe";
        public const string QMVoiceMail = "QMVoiceMail";
        public const string QMTakeMsg = "QMTakeMsg";
        public const string QMPark = "QMPark";
        public const string QMOK = "QMOK";
        public const string QMOnMyWay = "QMOnMyWay";
        public const string QMOnPhone = "QMOnPhone";
        /// <summary>
        /// QMSomeoneCalled, QMPleaseCallBack and the other &lt;Someone&gt; texts keep that marker
        /// literally. GetString returns it untouched.
        /// </summary>
        public const string QMSomeoneCalled = "QMSomeoneCalled";
        public const string QMPleaseCallBack = "QMPleaseCallBack";
        public const string QMParkedAt = "QMParkedAt";
        /// <summary>
        /// Lookups use the value exactly as spelled here, so translations must be stored under that
        /// same spelling.
        /// </summary>
        public const string QMSomeoneToSeeYou = "QMSomeonToSeeYou";
        public const string QMLookingForYou = "QMLookingForYou";
        public const string QMLateForMeeting = "QMLateForMeeting";
        #endregion
        #region Setup
        /// <summary>
        /// The three Setup keys default to fixed prompts asking for a server name, a valid address
        /// and a valid port.
        /// </summary>
        public const string Setup_MsgBox1 = "Setup_MsgBox1";
        public const string Setup_MsgBox2 = "Setup_MsgBox2";
        public const string Setup_MsgBox3 = "Setup_MsgBox3";
        #endregion
        #region User Config
        public const string User_MsgBox1 = "User_MsgBox1";
        #endregion
        #region Greeting Admin
        public const string Greet_MsgBox1 = "Greet_MsgBox1";
        /// <summary>
        /// BadWave's default is a fixed sentence stating the accepted wave format, with no slot.
        /// </summary>
        public const string BadWave = "BadWave";
        #endregion
        #region Pop Plugin
        /// <summary>
        /// GreetingFormat defaults to "Greeting Format". Pop_MsgBox1 and Pop_MsgBox2 default to a
        /// label and a failure sentence.
        /// </summary>
        public const string GreetingFormat = "GreetingFormat";
        public const string Pop_MsgBox1 = "Pop_MsgBox1";
        public const string Pop_MsgBox2 = "Pop_MsgBox2";
        public const string AddUser = "AddUser";
        public const string PlayFailed = "PlayFailed";
        /// <summary>
        /// EnterPort defaults to "Enter TCP Port". The maximum-versus-minimum rule has its text
        /// under MaxLessThanMin.
        /// </summary>
        public const string EnterPort = "EnterPort";
        public const string OutlookFailed = "OutlookFailed";
        #endregion
        #region Splash
        /// <summary>
        /// The Splash keys default to fixed login prompts and one connection failure. MoreInfo
        /// defaults to "More information needed".
        /// </summary>
        public const string Splash_MsgBox1 = "Splash_MsgBox1";
        public const string Splash_MsgBox2 = "Splash_MsgBox2";
        public const string Splash_MsgBox3 = "Splash_MsgBox3";
        public const string Splash_MsgBox4 = "Splash_MsgBox4";
        public const string Splash_MsgBox5 = "Splash_MsgBox5";
        public const string Connection_Error = "Connection_Error";
        public const string MoreInfo = "MoreInfo";
        #endregion
        #region License
        public const string LicenseError = "LicenseError";
        /// <summary>
        /// License_MsgBox1 through License_MsgBox17 are fixed sentences with no slots, so they can
        /// be shown exactly as returned.
        /// </summary>
        public const string License_MsgBox1 = "License_MsgBox1";
        public const string License_MsgBox2 = "License_MsgBox2";
        public const string License_MsgBox3 = "License_MsgBox3";
        public const string License_MsgBox4 = "License_MsgBox4";
        public const string License_MsgBox5 = "License_MsgBox5";
        public const string License_MsgBox6 = "License_MsgBox6";
        public const string License_MsgBox7 = "License_MsgBox7";
        public const string License_MsgBox8 = "License_MsgBox8";
        public const string License_MsgBox9 = "License_MsgBox9";
        public const string License_MsgBox10 = "License_MsgBox10";
        public const string License_MsgBox11 = "License_MsgBox11";
        public const string License_MsgBox12 = "License_MsgBox12";
        public const string License_MsgBox13 = "License_MsgBox13";
        public const string License_MsgBox14 = "License_MsgBox14";
        public const string License_MsgBox15 = "License_MsgBox15";
        public const string License_MsgBox16 = "License_MsgBox16";
        public const string License_MsgBox17 = "License_MsgBox17";
        #endregion
        #region Addin
        /// <summary>
        /// AddinStatus's default "Status: {0}" is the same text as StatusFmt's. Both are still
        /// separate keys.
        /// </summary>
        public const string AddinStatus = "AddinStatus";
        /// <summary>
        /// The value "Dial_Name" is the lookup key, not the member name.
        /// </summary>
        public const string DialName = "Dial_Name";
        /// <summary>
        /// Like DialName, this value contains an underscore that the member name lacks, so
        /// "Call_Name" is the lookup key.
        /// </summary>
        public const string CallName = "Call_Name";
        /// <summary>
        /// Here it is the other way round: the member Addin_Name has the underscore, and the key is
        /// "AddinName".
        /// </summary>
        public const string Addin_Name = "AddinName";
        public const string Outlook_Running = "Outlook_Running";
        #endregion
        #region OutlookUtility
        /// <summary>
        /// The Outlook* number labels each default to a type word plus ": {0}", for example "Home:
        /// {0}" with "555" gives "Home: 555".
        /// </summary>
        public const string OutlookPrimary = "OutlookPrimary";
        public const string OutlookBusiness = "OutlookBusiness";
        public const string OutlookBusiness2 = "OutlookBusiness2";
        public const string OutlookHome = "OutlookHome";
        public const string OutlookMobile = "OutlookMobile";
        public const string OutlookCar = "OutlookCar";
        public const string OutlookHome2 = "OutlookHome2";
        public const string OutlookOther = "OutlookOther";
        public const string OutlookOnLine = "OutlookOnLine";
        /// <summary>
        /// OutlookTrialExpired defaults to the same text as TrialExpired, "Trial Period Expired",
        /// but under its own key.
        /// </summary>
        public const string OutlookTrialExpired = "OutlookTrialExpired";
        public const string OutlookOffline = "OutlookOffline";
        #endregion
        #region Outlook Plugin
        /// <summary>
        /// PopPrefsTitle takes a product or client name in {0}, followed by " Telephony Settings".
        /// </summary>
        public const string PopPrefsTitle = "PopPrefsTitle";
        public const string EndCall = "EndCall";
        /// <summary>
        /// OutlookDial and OutlookCall default to exactly the same text as DialName and CallName.
        /// These are four keys with two English texts between them.
        /// </summary>
        public const string OutlookDial = "OutlookDial";
        public const string OutlookCall = "OutlookCall";
        public const string OutlookTransfer = "OutlookTransfer";
        public const string OutlookConference = "OutlookConference";
        public const string OutlookSpeedDial = "OutlookSpeedDial";
        public const string OutlookInvalidFolder = "OutlookInvalidFolder";
        public const string OutlookWrongType = "OutlookWrongType";
        public const string OutlookUnavailable = "OutlookUnavailable";
        public const string OutlookConnectFailed = "OutlookConnectFailed";
        #endregion
        #region Features
        /// <summary>
        /// These keys double as their own English text, so InitDefaults adds each one mapped to
        /// itself.
        /// </summary>
        public const string Background_Music = "Background Music";
        public const string Barge_In = "Barge In";
        /// <summary>
        /// These values begin with a digit and contain a hyphen. If no resource exists, the
        /// underscore retry tries "1-Digit_Barge_In", and the hyphen is kept in every form.
        /// </summary>
        public const string BargeIn1 = "1-Digit Barge In";
        public const string Call_Forwarding = "Call Forwarding";
        /// <summary>
        /// Camp_On and Camp_On_Cancel map to the spaced values "Camp On" and "Camp On Cancel",
        /// while CampOn1 maps to "1-Digit Camp On".
        /// </summary>
        public const string Camp_On = "Camp On";
        public const string Camp_On_Cancel = "Camp On Cancel";
        public const string CampOn1 = "1-Digit Camp On";
        public const string Directed_Call_Pickup = "Directed Call Pickup";
        public const string Do_Not_Disturb = "Do Not Disturb";
        public const string Door_Box = "Door Box";
        public const string Trunk_Access = "Trunk Access";
        public const string Force_Trunk_Disconnect = "Force Trunk Disconnect";
        public const string General_Message = "General Message";
        public const string Group_Call_Pickup = "Group Call Pickup";
        /// <summary>
        /// "Pickup Other Group" maps to itself, while the Desktop key PickupOtherGrp
        /// ("PickupOtherGroup") defaults to "Other Group Pickup". The two read in different word
        /// order in English.
        /// </summary>
        public const string Pickup_Other_Group = "Pickup Other Group";
        public const string Call_Pickup_Specific_Group = "Call Pickup Specific Group";
        public const string Last_Number_Redial = "Last Number Redial";
        public const string External_Meet_Me_Page_Join = "External Meet Me Page Join";
        public const string Internal_Meet_Me_Page_Join = "Internal Meet Me Page Join";
        public const string Message_Waiting_Set = "Message Waiting Set";
        public const string Message_Waiting_Reset = "Message Waiting Reset";
        public const string Night_Service = "Night Service";
        public const string Offhook_Signaling = "Offhook Signaling";
        public const string External_Page = "External Page";
        public const string Internal_Page = "Internal Page";
        public const string Combined_Page = "Combined Page";
        public const string Select_Custom_Message = "Select Custom Message";
        public const string Select_Ring_Tone = "Select Ring Tone";
        /// <summary>
        /// "Voice Mail" maps to itself and is also the English default of the VoiceMail key.
        /// </summary>
        public const string Voice_Mail = "Voice Mail";
        public const string Voice_Mail_Transfer = "Voice Mail Transfer";
        public const string Voice_Over = "Voice Over";
        public const string VoiceOver1 = "1-Digit Voice Over";
        /// <summary>
        /// Park and Unpark values are used as defaults by ParkCall, UnparkCall, PmPark and QMPark.
        /// Changing either value changes those English labels as well as this key.
        /// </summary>
        public const string Park = "Park";
        public const string Unpark = "Unpark";
        /// <summary>
        /// Its default is a format string with one slot for the trunk number, while ICM maps to
        /// itself.
        /// </summary>
        public const string CO = "CO";
        /// <summary>
        /// ICM maps to itself, while its neighbour CO takes a trunk number through Format.
        /// </summary>
        public const string ICM = "ICM";
        #endregion
        #region Phone
        public const string KeyTipFormat = "KeyTipFormat";
        public const string KeyLabelFormat = "KeyLabelFormat";
        /// <summary>
        /// LineFmt's default puts a colon after "Line", but TrunkFmt's default "Trunk {0}" has
        /// none. Callers get different punctuation for the two.
        /// </summary>
        public const string LineFmt = "LineFmt";
        public const string TrunkFmt = "TrunkFmt";
        public const string StatusFmt = "StatusFmt";
        /// <summary>
        /// DurationFmt, PositionFmt and LengthFmt each default to a label, a colon and one slot,
        /// for example "Length: {0}" with "0:42" gives "Length: 0:42".
        /// </summary>
        public const string DurationFmt = "DurationFmt";
        public const string PositionFmt = "PositionFmt";
        public const string LengthFmt = "LengthFmt";
        public const string PageFmt = "PageFmt";
        /// <summary>
        /// CallFrom and TalkingTo take the other party in {0}, for example "Talking To {0}" with
        /// "Reception" gives "Talking To Reception".
        /// </summary>
        public const string CallFrom = "CallFrom";
        public const string TalkingTo = "TalkingTo";
        /// <summary>
        /// Incoming and Connected map to themselves and are also the raw defaults of RtcIncoming
        /// and RtcConnected.
        /// </summary>
        public const string Incoming = "Incoming";
        public const string Dialing = "Dialing";
        public const string Connected = "Connected";
        public const string Unknown = "Unknown";
        /// <summary>
        /// FKey1_A to FKey16_A and JKey1_A to JKey8_A label one layout. FKey1_A, FKey3_A, FKey4_A,
        /// FKey7_A, FKey12_A and JKey1_A take their text from the Transfer, Conference, Hold,
        /// Answer, Dial and Page values.
        /// </summary>
        public const string FKey1_A = "FKey1_A";
        public const string FKey2_A = "FKey2_A";
        public const string FKey3_A = "FKey3_A";
        public const string FKey4_A = "FKey4_A";
        public const string FKey5_A = "FKey5_A";
        public const string FKey6_A = "FKey6_A";
        public const string FKey7_A = "FKey7_A";
        public const string FKey8_A = "FKey8_A";
        public const string FKey9_A = "FKey9_A";
        public const string FKey10_A = "FKey10_A";
        public const string FKey11_A = "FKey11_A";
        public const string FKey12_A = "FKey12_A";
        public const string FKey13_A = "FKey13_A";
        public const string FKey14_A = "FKey14_A";
        public const string FKey15_A = "FKey15_A";
        public const string FKey16_A = "FKey16_A";
        public const string JKey1_A = "JKey1_A";
        public const string JKey2_A = "JKey2_A";
        public const string JKey3_A = "JKey3_A";
        public const string JKey4_A = "JKey4_A";
        public const string JKey5_A = "JKey5_A";
        public const string JKey6_A = "JKey6_A";
        public const string JKey7_A = "JKey7_A";
        public const string JKey8_A = "JKey8_A";

        /// <summary>
        /// The _B defaults differ from _A at FKey5 (Flash), FKey6 (DND), FKey7 (Call1), FKey8
        /// (SPK), FKey13 (Clear), FKey14 (Check), JKey7 (LND) and JKey8 (the Directory value). The
        /// rest match.
        /// </summary>
        public const string FKey1_B = "FKey1_B";
        public const string FKey2_B = "FKey2_B";
        public const string FKey3_B = "FKey3_B";
        public const string FKey4_B = "FKey4_B";
        public const string FKey5_B = "FKey5_B";
        public const string FKey6_B = "FKey6_B";
        public const string FKey7_B = "FKey7_B";
        public const string FKey8_B = "FKey8_B";
        public const string FKey9_B = "FKey9_B";
        public const string FKey10_B = "FKey10_B";
        public const string FKey11_B = "FKey11_B";
        public const string FKey12_B = "FKey12_B";
        public const string FKey13_B = "FKey13_B";
        public const string FKey14_B = "FKey14_B";
        public const string FKey15_B = "FKey15_B";
        public const string FKey16_B = "FKey16_B";
        public const string JKey1_B = "JKey1_B";
        public const string JKey2_B = "JKey2_B";
        public const string JKey3_B = "JKey3_B";
        public const string JKey4_B = "JKey4_B";
        public const string JKey5_B = "JKey5_B";
        public const string JKey6_B = "JKey6_B";
        public const string JKey7_B = "JKey7_B";
        public const string JKey8_B = "JKey8_B";

        /// <summary>
        /// The _AJ defaults differ from _A at FKey5 (Hooking), FKey9 (Call), JKey3 (Clear/Back),
        /// JKey5 (Upper), JKey6 (Lower) and JKey7 (Redial/Speed). The rest match.
        /// </summary>
        public const string FKey1_AJ = "FKey1_AJ";
        public const string FKey2_AJ = "FKey2_AJ";
        public const string FKey3_AJ = "FKey3_AJ";
        public const string FKey4_AJ = "FKey4_AJ";
        public const string FKey5_AJ = "FKey5_AJ";
        public const string FKey6_AJ = "FKey6_AJ";
        public const string FKey7_AJ = "FKey7_AJ";
        public const string FKey8_AJ = "FKey8_AJ";
        public const string FKey9_AJ = "FKey9_AJ";
        public const string FKey10_AJ = "FKey10_AJ";
        public const string FKey11_AJ = "FKey11_AJ";
        public const string FKey12_AJ = "FKey12_AJ";
        public const string FKey13_AJ = "FKey13_AJ";
        public const string FKey14_AJ = "FKey14_AJ";
        public const string FKey15_AJ = "FKey15_AJ";
        public const string FKey16_AJ = "FKey16_AJ";
        public const string JKey1_AJ = "JKey1_AJ";
        public const string JKey2_AJ = "JKey2_AJ";
        public const string JKey3_AJ = "JKey3_AJ";
        public const string JKey4_AJ = "JKey4_AJ";
        public const string JKey5_AJ = "JKey5_AJ";
        public const string JKey6_AJ = "JKey6_AJ";
        public const string JKey7_AJ = "JKey7_AJ";
        public const string JKey8_AJ = "JKey8_AJ";

        /// <summary>
        /// The _D set defines only FKey 3, 4, 5, 8, 10 and 12, JKey 11 to 16 and two SKey entries.
        /// Its FKey12_D uses the Transfer value, while FKey12 in the other layouts uses the Dial
        /// value.
        /// </summary>
        public const string FKey3_D = "FKey3_D";
        public const string FKey4_D = "FKey4_D";
        public const string FKey5_D = "FKey5_D";
        public const string FKey8_D = "FKey8_D";
        public const string FKey10_D = "FKey10_D";
        public const string FKey12_D = "FKey12_D";
        public const string JKey11_D = "JKey11_D";
        public const string JKey12_D = "JKey12_D";
        public const string JKey13_D = "JKey13_D";
        public const string JKey14_D = "JKey14_D";
        public const string JKey15_D = "JKey15_D";
        public const string JKey16_D = "JKey16_D";
        public const string SKeyExit_D = "SKeyExit_D";
        public const string SKeyHelp_D = "SKeyHelp_D";

        /// <summary>
        /// PKey, SKey, OneTouchKey and DssKey default to "Line Key", "Soft Key", "One Touch" and
        /// "DSS".
        /// </summary>
        public const string PKey = "PKey";
        public const string SKey = "SKey";
        public const string OneTouchKey = "OneTouchKey";
        public const string DssKey = "DssKey";


        /// <summary>
        /// The values start with "Custmsg", which differs in letter case from the member names.
        /// Resource files must use the value as written.
        /// </summary>
        public const string CustMsg1_US = "Custmsg1_US";
        public const string CustMsg2_US = "Custmsg2_US";
        public const string CustMsg3_US = "Custmsg3_US";
        public const string CustMsg4_US = "Custmsg4_US";
        public const string CustMsg5_US = "Custmsg5_US";
        public const string CustMsg6_US = "Custmsg6_US";
        public const string CustMsg7_US = "Custmsg7_US";
        public const string CustMsg8_US = "Custmsg8_US";
        public const string CustMsg9_US = "Custmsg9_US";
        public const string CustMsg10_US = "Custmsg10_US";
        public const string CustMsg11_US = "Custmsg11_US";
        public const string CustMsg12_US = "Custmsg12_US";
        public const string CustMsg13_US = "Custmsg13_US";
        public const string CustMsg14_US = "Custmsg14_US";
        public const string CustMsg15_US = "Custmsg15_US";
        public const string CustMsg16_US = "Custmsg16_US";
        public const string CustMsg17_US = "Custmsg17_US";
        public const string CustMsg18_US = "Custmsg18_US";
        public const string CustMsg19_US = "Custmsg19_US";
        public const string CustMsg20_US = "Custmsg20_US";

        /// <summary>
        /// The _JP defaults match _US for messages 1, 2, 4, 5, 7, 8 and 11 to 20, and differ for 3,
        /// 6, 9 and 10. Editing one suffix does not change the other.
        /// </summary>
        public const string CustMsg1_JP = "Custmsg1_JP";
        public const string CustMsg2_JP = "Custmsg2_JP";
        public const string CustMsg3_JP = "Custmsg3_JP";
        public const string CustMsg4_JP = "Custmsg4_JP";
        public const string CustMsg5_JP = "Custmsg5_JP";
        public const string CustMsg6_JP = "Custmsg6_JP";
        public const string CustMsg7_JP = "Custmsg7_JP";
        public const string CustMsg8_JP = "Custmsg8_JP";
        public const string CustMsg9_JP = "Custmsg9_JP";
        public const string CustMsg10_JP = "Custmsg10_JP";
        public const string CustMsg11_JP = "Custmsg11_JP";
        public const string CustMsg12_JP = "Custmsg12_JP";
        public const string CustMsg13_JP = "Custmsg13_JP";
        public const string CustMsg14_JP = "Custmsg14_JP";
        public const string CustMsg15_JP = "Custmsg15_JP";
        public const string CustMsg16_JP = "Custmsg16_JP";
        public const string CustMsg17_JP = "Custmsg17_JP";
        public const string CustMsg18_JP = "Custmsg18_JP";
        public const string CustMsg19_JP = "Custmsg19_JP";
        public const string CustMsg20_JP = "Custmsg20_JP";

        /// <summary>
        /// Each suffix has its own set of title keys. The third set defines only ToolbarTitle,
        /// WindowTitle and AppName, with no CompactTitle or PhoneTitle constants for that suffix.
        /// </summary>
        public const string ToolbarTitle_JP = "ToolbarTitle_JP";
        public const string WindowTitle_JP = "WindowTitle_JP";
        public const string CompactTitle_JP = "CompactTitle_JP";
        public const string PhoneTitle_JP = "PhoneTitle_JP";
        public const string AppName_JP = "AppName_JP";

        public const string ToolbarTitle_US = "ToolbarTitle_US";
        public const string WindowTitle_US = "WindowTitle_US";
        public const string CompactTitle_US = "CompactTitle_US";
        public const string PhoneTitle_US = "PhoneTitle_US";
        public const string AppName_US = "AppName_US";

        public const string ToolbarTitle_SL1100 = "ToolbarTitle_SL1100";
        public const string WindowTitle_SL1100 = "WindowTitle_SL1100";
        public const string AppName_SL1100 = "AppName_SL1100";

        public const string ToolbarTitle_B = "ToolbarTitle_B";
        public const string WindowTitle_B = "WindowTitle_B";
        public const string CompactTitle_B = "CompactTitle_B";
        public const string PhoneTitle_B = "PhoneTitle_B";
        public const string AppName_B = "AppName_B";

        /// <summary>
        /// The _JP and _B tiers share all three default texts, while _US differs from them in the
        /// value tier only.
        /// </summary>
        public const string LicenseValue_US = "LicenseValue_US";
        public const string LicenseBasic_US = "LicenseBasic_US";
        public const string LicenseSuperior_US = "LicenseSuperior_US";
        public const string LicenseValue_JP = "LicenseValue_JP";
        public const string LicenseBasic_JP = "LicenseBasic_JP";
        public const string LicenseSuperior_JP = "LicenseSuperior_JP";
        public const string LicenseValue_B = "LicenseValue_B";
        public const string LicenseBasic_B = "LicenseBasic_B";
        public const string LicenseSuperior_B = "LicenseSuperior_B";
        /// <summary>
        /// LicenseEnhanced, LicenseShared and LicenseVMail carry no suffix, so one English default
        /// serves every suffix set.
        /// </summary>
        public const string LicenseEnhanced = "LicenseEnhanced";
        public const string LicenseShared = "LicenseShared";
        public const string LicenseVMail = "LicenseVMail";
        #endregion
        #region Inspector
        /// <summary>
        /// InspectorDial, InspectorConf and InspectorTransfer put a name before the action, for
        /// example "{0} Dial" with "Quick" gives "Quick Dial".
        /// </summary>
        public const string InspectorDial = "InspectorDial";
        public const string InspectorConf = "InspectorConf";
        public const string InspectorTransfer = "InspectorTransfer";
        #endregion
        #region Abandoned Call
        /// <summary>
        /// AbandonedCallAlert and AbandonedCallAlerts differ only by the final "s", both in key and
        /// in English default.
        /// </summary>
        public const string AbandonedCallAlert = "AbandonedCallAlert";
        public const string AbandonedCallAlerts = "AbandonedCallAlerts";
        public const string ViewAbandonedCallList = "ViewAbandonedCallList";
        public const string CallbackDetailsFor = "CallbackDetailsFor";
        public const string CallbackDetailsEntry = "CallbackDetailsEntry";
        public const string CALLBACK_DETAILS_EXPORT_FILES = "CALLBACK_DETAILS_EXPORT_FILES";
        public const string Attempted = "Attempted";
        public const string Deleted = "Deleted";
        /// <summary>
        /// Caller_ID defaults to "Caller ID". Without the entry, the fallback would give the same
        /// text but print a "Missing token" line.
        /// </summary>
        public const string Caller_ID = "Caller_ID";
        #endregion
        #region CallAlert
        /// <summary>
        /// CallAlert defaults to a fixed title. The four keys after it default to fixed
        /// notification sentences.
        /// </summary>
        public const string CallAlert = "CallAlert";
        public const string YouMissedACall = "YouMissedACall";
        public const string ViewCallHistory = "ViewCallHistory";
        public const string YouHaveVMail = "YouHaveVMail";
        public const string CallVoiceMail = "CallVoiceMail";
        #endregion
        #region AttendantConfig
        /// <summary>
        /// SwitchLoginFailed defaults to a sentence saying the application must exit, and
        /// SwitchLogin to the caption "Switch Login Mode".
        /// </summary>
        public const string SwitchLoginFailed = "SwitchLoginFailed";
        public const string SwitchLogin = "SwitchLogin";
        public const string LoadOMFailure = "LoadOMFailure";
        public const string OMFailed = "OMFailed";
        public const string Never = "Never";
        #endregion
        #region Config
        /// <summary>
        /// ConfigDesc takes one argument in {0}, at the end of its sentence.
        /// </summary>
        public const string ConfigDesc = "ConfigDesc";
        public const string HandsetWarning = "HandsetWarning";
        public const string ConfigSettings = "ConfigSettings";
        #endregion
        #region WinFormUtil
        public const string Close = "Close";
        #endregion
        #region NFC
        /// <summary>
        /// FileSend defaults to "File Transfer", the same text as FTP. FileSendPending,
        /// FileSendRejected and FileSendInvalid each take a destination in {0}.
        /// </summary>
        public const string FileSend = "FileSend";
        public const string FileSendPending = "FileSendPending";
        public const string FileSendComplete = "FileSendComplete";
        public const string FileSendInProgress = "FileSendInProgress";
        public const string FileSendFailed = "FileSendFailed";
        public const string FileSendRejected = "FileSendRejected";
        public const string FileSendInvalid = "FileSendInvalid";
        public const string FileSendCanceled = "FileSendCanceled";
        /// <summary>
        /// RtcStartFailure and RtcDeclined take a destination in {0}, and RtcError and RtcCollab
        /// are fixed.
        /// </summary>
        public const string RtcStartFailure = "RtcStartFailure";
        public const string RtcError = "RtcError";
        public const string RtcCollab = "RtcCollab";
        public const string PlaybackCall = "PlaybackCall";
        public const string RtcDeclined = "RtcDeclined";
        #endregion
        #region ArchiveForm
        /// <summary>
        /// ArchiveFmt takes the number of records, for example 12 gives "Archived 12 call records".
        /// </summary>
        public const string ArchiveFmt = "ArchiveFmt";
        public const string ArchiveComplete = "ArchiveComplete";
        #endregion
        #region Features
        /// <summary>
        /// This is the second region named Features. A #region directive only folds text in an
        /// editor, so repeating the name has no effect on the constants. Descriptions and captions
        /// come in numbered pairs, but 00 has only a description.
        /// </summary>
        public const string FeatureDesc00 = "FeatureDesc00";
        public const string FeatureDesc01 = "FeatureDesc01";
        public const string FeatureCaption01 = "FeatureCaption01";
        public const string FeatureDesc02 = "FeatureDesc02";
        public const string FeatureCaption02 = "FeatureCaption02";
        public const string FeatureDesc03 = "FeatureDesc03";
        public const string FeatureCaption03 = "FeatureCaption03";
        public const string FeatureDesc04 = "FeatureDesc04";
        public const string FeatureCaption04 = "FeatureCaption04";
        public const string FeatureDesc05 = "FeatureDesc05";
        public const string FeatureCaption05 = "FeatureCaption05";
        public const string FeatureDesc06 = "FeatureDesc06";
        public const string FeatureCaption06 = "FeatureCaption06";
        public const string FeatureDesc07 = "FeatureDesc07";
        public const string FeatureCaption07 = "FeatureCaption07";
        public const string FeatureDesc08 = "FeatureDesc08";
        public const string FeatureCaption08 = "FeatureCaption08";
        public const string FeatureDesc09 = "FeatureDesc09";
        public const string FeatureCaption09 = "FeatureCaption09";
        public const string FeatureDesc10 = "FeatureDesc10";
        public const string FeatureCaption10 = "FeatureCaption10";
        public const string FeatureDesc11 = "FeatureDesc11";
        public const string FeatureCaption11 = "FeatureCaption11";
        public const string FeatureDesc12 = "FeatureDesc12";
        public const string FeatureCaption12 = "FeatureCaption12";
        public const string FeatureDesc13 = "FeatureDesc13";
        public const string FeatureCaption13 = "FeatureCaption13";
        public const string FeatureDesc14 = "FeatureDesc14";
        public const string FeatureCaption14 = "FeatureCaption14";
        public const string FeatureDesc15 = "FeatureDesc15";
        public const string FeatureCaption15 = "FeatureCaption15";
        public const string FeatureDesc16 = "FeatureDesc16";
        public const string FeatureCaption16 = "FeatureCaption16";
        public const string FeatureDesc17 = "FeatureDesc17";
        public const string FeatureCaption17 = "FeatureCaption17";
        public const string FeatureDesc18 = "FeatureDesc18";
        public const string FeatureCaption18 = "FeatureCaption18";
        public const string FeatureDesc19 = "FeatureDesc19";
        public const string FeatureCaption19 = "FeatureCaption19";
        public const string FeatureDesc20 = "FeatureDesc20";
        public const string FeatureCaption20 = "FeatureCaption20";
        public const string FeatureDesc21 = "FeatureDesc21";
        public const string FeatureCaption21 = "FeatureCaption21";
        public const string FeatureDesc22 = "FeatureDesc22";
        public const string FeatureCaption22 = "FeatureCaption22";
        public const string FeatureDesc23 = "FeatureDesc23";
        public const string FeatureCaption23 = "FeatureCaption23";
        public const string FeatureDesc24 = "FeatureDesc24";
        public const string FeatureCaption24 = "FeatureCaption24";
        public const string FeatureDesc25 = "FeatureDesc25";
        public const string FeatureCaption25 = "FeatureCaption25";
        public const string FeatureDesc26 = "FeatureDesc26";
        public const string FeatureCaption26 = "FeatureCaption26";
        public const string FeatureDesc27 = "FeatureDesc27";
        public const string FeatureCaption27 = "FeatureCaption27";
        public const string FeatureDesc28 = "FeatureDesc28";
        public const string FeatureCaption28 = "FeatureCaption28";
        public const string FeatureDesc29 = "FeatureDesc29";
        public const string FeatureCaption29 = "FeatureCaption29";
        public const string FeatureDesc30 = "FeatureDesc30";
        public const string FeatureCaption30 = "FeatureCaption30";
        public const string FeatureDesc31 = "FeatureDesc31";
        public const string FeatureCaption31 = "FeatureCaption31";
        public const string FeatureDesc32 = "FeatureDesc32";
        public const string FeatureCaption32 = "FeatureCaption32";
        public const string FeatureDesc33 = "FeatureDesc33";
        public const string FeatureCaption33 = "FeatureCaption33";
        public const string FeatureDesc34 = "FeatureDesc34";
        public const string FeatureCaption34 = "FeatureCaption34";
        public const string FeatureDesc35 = "FeatureDesc35";
        public const string FeatureCaption35 = "FeatureCaption35";
        public const string FeatureDesc36 = "FeatureDesc36";
        public const string FeatureCaption36 = "FeatureCaption36";
        public const string FeatureDesc37 = "FeatureDesc37";
        public const string FeatureCaption37 = "FeatureCaption37";
        public const string FeatureDesc38 = "FeatureDesc38";
        public const string FeatureCaption38 = "FeatureCaption38";
        public const string FeatureDesc39 = "FeatureDesc39";
        public const string FeatureCaption39 = "FeatureCaption39";
        public const string FeatureDesc40 = "FeatureDesc40";
        public const string FeatureCaption40 = "FeatureCaption40";
        public const string FeatureDesc41 = "FeatureDesc41";
        public const string FeatureCaption41 = "FeatureCaption41";
        public const string FeatureDesc42 = "FeatureDesc42";
        public const string FeatureCaption42 = "FeatureCaption42";
        public const string FeatureDesc43 = "FeatureDesc43";
        public const string FeatureCaption43 = "FeatureCaption43";
        public const string FeatureDesc44 = "FeatureDesc44";
        public const string FeatureCaption44 = "FeatureCaption44";
        public const string FeatureDesc45 = "FeatureDesc45";
        public const string FeatureCaption45 = "FeatureCaption45";
        public const string FeatureDesc46 = "FeatureDesc46";
        public const string FeatureCaption46 = "FeatureCaption46";
        public const string FeatureDesc47 = "FeatureDesc47";
        public const string FeatureCaption47 = "FeatureCaption47";
        public const string FeatureDesc48 = "FeatureDesc48";
        public const string FeatureCaption48 = "FeatureCaption48";
        public const string FeatureDesc49 = "FeatureDesc49";
        public const string FeatureCaption49 = "FeatureCaption49";
        public const string FeatureDesc50 = "FeatureDesc50";
        public const string FeatureCaption50 = "FeatureCaption50";
        public const string FeatureDesc51 = "FeatureDesc51";
        public const string FeatureCaption51 = "FeatureCaption51";
        public const string FeatureDesc52 = "FeatureDesc52";
        public const string FeatureCaption52 = "FeatureCaption52";
        public const string FeatureDesc53 = "FeatureDesc53";
        public const string FeatureCaption53 = "FeatureCaption53";
        public const string FeatureDesc54 = "FeatureDesc54";
        public const string FeatureCaption54 = "FeatureCaption54";
        public const string FeatureDesc55 = "FeatureDesc55";
        public const string FeatureCaption55 = "FeatureCaption55";
        public const string FeatureDesc56 = "FeatureDesc56";
        public const string FeatureCaption56 = "FeatureCaption56";
        public const string FeatureDesc57 = "FeatureDesc57";
        public const string FeatureCaption57 = "FeatureCaption57";
        public const string FeatureDesc58 = "FeatureDesc58";
        public const string FeatureCaption58 = "FeatureCaption58";
        public const string FeatureDesc59 = "FeatureDesc59";
        public const string FeatureCaption59 = "FeatureCaption59";
        public const string FeatureDesc60 = "FeatureDesc60";
        public const string FeatureCaption60 = "FeatureCaption60";
        public const string FeatureDesc61 = "FeatureDesc61";
        public const string FeatureCaption61 = "FeatureCaption61";
        public const string FeatureDesc63 = "FeatureDesc63";
        public const string FeatureCaption63 = "FeatureCaption63";
        public const string FeatureDesc64 = "FeatureDesc64";
        public const string FeatureCaption64 = "FeatureCaption64";
        public const string FeatureDesc65 = "FeatureDesc65";
        public const string FeatureCaption65 = "FeatureCaption65";
        public const string FeatureDesc66 = "FeatureDesc66";
        public const string FeatureCaption66 = "FeatureCaption66";
        public const string FeatureDesc67 = "FeatureDesc67";
        public const string FeatureCaption67 = "FeatureCaption67";
        public const string FeatureDesc68 = "FeatureDesc68";
        public const string FeatureCaption68 = "FeatureCaption68";
        public const string FeatureDesc69 = "FeatureDesc69";
        public const string FeatureCaption69 = "FeatureCaption69";
        public const string FeatureDesc70 = "FeatureDesc70";
        public const string FeatureCaption70 = "FeatureCaption70";
        public const string FeatureDesc71 = "FeatureDesc71";
        public const string FeatureCaption71 = "FeatureCaption71";
        public const string FeatureDesc72 = "FeatureDesc72";
        public const string FeatureCaption72 = "FeatureCaption72";
        public const string FeatureDesc73 = "FeatureDesc73";
        public const string FeatureCaption73 = "FeatureCaption73";
        public const string FeatureDesc74 = "FeatureDesc74";
        public const string FeatureCaption74 = "FeatureCaption74";
        public const string FeatureDesc75 = "FeatureDesc75";
        public const string FeatureCaption75 = "FeatureCaption75";
        public const string FeatureDesc76 = "FeatureDesc76";
        public const string FeatureCaption76 = "FeatureCaption76";
        public const string FeatureDesc77 = "FeatureDesc77";
        public const string FeatureCaption77 = "FeatureCaption77";
        public const string FeatureDesc78 = "FeatureDesc78";
        public const string FeatureCaption78 = "FeatureCaption78";
        public const string FeatureDesc79 = "FeatureDesc79";
        public const string FeatureCaption79 = "FeatureCaption79";
        public const string FeatureDesc80 = "FeatureDesc80";
        public const string FeatureCaption80 = "FeatureCaption80";
        public const string FeatureDesc81 = "FeatureDesc81";
        public const string FeatureCaption81 = "FeatureCaption81";
        public const string FeatureDesc82 = "FeatureDesc82";
        public const string FeatureCaption82 = "FeatureCaption82";
        public const string FeatureDesc83 = "FeatureDesc83";
        public const string FeatureCaption83 = "FeatureCaption83";
        public const string FeatureDesc84 = "FeatureDesc84";
        public const string FeatureCaption84 = "FeatureCaption84";
        public const string FeatureDesc85 = "FeatureDesc85";
        public const string FeatureCaption85 = "FeatureCaption85";
        public const string FeatureDesc86 = "FeatureDesc86";
        public const string FeatureCaption86 = "FeatureCaption86";
        public const string FeatureDesc87 = "FeatureDesc87";
        public const string FeatureCaption87 = "FeatureCaption87";
        public const string FeatureDesc88 = "FeatureDesc88";
        public const string FeatureCaption88 = "FeatureCaption88";
        public const string FeatureDesc89 = "FeatureDesc89";
        public const string FeatureCaption89 = "FeatureCaption89";
        public const string FeatureDesc90 = "FeatureDesc90";
        public const string FeatureCaption90 = "FeatureCaption90";
        public const string FeatureDesc91 = "FeatureDesc91";
        public const string FeatureCaption91 = "FeatureCaption91";
        public const string FeatureDesc92 = "FeatureDesc92";
        public const string FeatureCaption92 = "FeatureCaption92";
        public const string FeatureDesc93 = "FeatureDesc93";
        public const string FeatureCaption93 = "FeatureCaption93";
        public const string FeatureDesc94 = "FeatureDesc94";
        public const string FeatureCaption94 = "FeatureCaption94";
        public const string FeatureDesc95 = "FeatureDesc95";
        public const string FeatureCaption95 = "FeatureCaption95";
        public const string FeatureDesc96 = "FeatureDesc96";
        public const string FeatureCaption96 = "FeatureCaption96";
        public const string FeatureDesc97 = "FeatureDesc97";
        public const string FeatureCaption97 = "FeatureCaption97";
        public const string FeatureDesc98 = "FeatureDesc98";
        public const string FeatureCaption98 = "FeatureCaption98";
        public const string FeatureDesc99 = "FeatureDesc99";
        public const string FeatureCaption99 = "FeatureCaption99";
        /// <summary>
        /// This second series puts an underscore before the number. FeatureDesc_00 and
        /// FeatureDesc00 are different keys with different defaults, "ICM Key" against the None
        /// value.
        /// </summary>
        public const string FeatureDesc_00 = "FeatureDesc_00";
        public const string FeatureCaption_00 = "FeatureCaption_00";
        public const string FeatureDesc_01 = "FeatureDesc_01";
        public const string FeatureCaption_01 = "FeatureCaption_01";
        public const string FeatureDesc_02 = "FeatureDesc_02";
        public const string FeatureCaption_02 = "FeatureCaption_02";
        public const string FeatureDesc_03 = "FeatureDesc_03";
        public const string FeatureCaption_03 = "FeatureCaption_03";
        public const string FeatureDesc_04 = "FeatureDesc_04";
        public const string FeatureCaption_04 = "FeatureCaption_04";
        public const string FeatureDesc_05 = "FeatureDesc_05";
        public const string FeatureCaption_05 = "FeatureCaption_05";
        public const string FeatureDesc_06 = "FeatureDesc_06";
        public const string FeatureCaption_06 = "FeatureCaption_06";
        public const string FeatureDesc_07 = "FeatureDesc_07";
        public const string FeatureCaption_07 = "FeatureCaption_07";
        public const string FeatureDesc_08 = "FeatureDesc_08";
        public const string FeatureCaption_08 = "FeatureCaption_08";
        public const string FeatureDesc_10 = "FeatureDesc_10";
        public const string FeatureCaption_10 = "FeatureCaption_10";
        public const string FeatureDesc_12 = "FeatureDesc_12";
        public const string FeatureCaption_12 = "FeatureCaption_12";
        public const string FeatureDesc_13 = "FeatureDesc_13";
        public const string FeatureCaption_13 = "FeatureCaption_13";
        public const string FeatureDesc_14 = "FeatureDesc_14";
        public const string FeatureCaption_14 = "FeatureCaption_14";
        public const string FeatureDesc_15 = "FeatureDesc_15";
        public const string FeatureCaption_15 = "FeatureCaption_15";
        public const string FeatureDesc_16 = "FeatureDesc_16";
        public const string FeatureCaption_16 = "FeatureCaption_16";
        public const string FeatureDesc_17 = "FeatureDesc_17";
        public const string FeatureCaption_17 = "FeatureCaption_17";
        public const string FeatureDesc_18 = "FeatureDesc_18";
        public const string FeatureCaption_18 = "FeatureCaption_18";
        public const string FeatureDesc_19 = "FeatureDesc_19";
        public const string FeatureCaption_19 = "FeatureCaption_19";
        public const string FeatureDesc_20 = "FeatureDesc_20";
        public const string FeatureCaption_20 = "FeatureCaption_20";
        public const string FeatureDesc_21 = "FeatureDesc_21";
        public const string FeatureCaption_21 = "FeatureCaption_21";
        public const string FeatureDesc_22 = "FeatureDesc_22";
        public const string FeatureCaption_22 = "FeatureCaption_22";
        public const string FeatureDesc_23 = "FeatureDesc_23";
        public const string FeatureCaption_23 = "FeatureCaption_23";
        public const string FeatureDesc_24 = "FeatureDesc_24";
        public const string FeatureCaption_24 = "FeatureCaption_24";
        public const string FeatureDesc_25 = "FeatureDesc_25";
        public const string FeatureCaption_25 = "FeatureCaption_25";
        public const string FeatureDesc_26 = "FeatureDesc_26";
        public const string FeatureCaption_26 = "FeatureCaption_26";
        public const string FeatureDesc_27 = "FeatureDesc_27";
        public const string FeatureCaption_27 = "FeatureCaption_27";
        public const string FeatureDesc_28 = "FeatureDesc_28";
        public const string FeatureCaption_28 = "FeatureCaption_28";
        public const string FeatureDesc_29 = "FeatureDesc_29";
        public const string FeatureCaption_29 = "FeatureCaption_29";
        public const string FeatureDesc_30 = "FeatureDesc_30";
        public const string FeatureCaption_30 = "FeatureCaption_30";
        public const string FeatureDesc_31 = "FeatureDesc_31";
        public const string FeatureCaption_31 = "FeatureCaption_31";
        public const string FeatureDesc_32 = "FeatureDesc_32";
        public const string FeatureCaption_32 = "FeatureCaption_32";
        public const string FeatureDesc_33 = "FeatureDesc_33";
        public const string FeatureCaption_33 = "FeatureCaption_33";
        /// <summary>
        /// A third series numbered from 101 to 107, again without an underscore between the word
        /// and the number.
        /// </summary>
        public const string FeatureDesc101 = "FeatureDesc101";
        public const string FeatureCaption101 = "FeatureCaption101";
        public const string FeatureDesc102 = "FeatureDesc102";
        public const string FeatureCaption102 = "FeatureCaption102";
        public const string FeatureDesc103 = "FeatureDesc103";
        public const string FeatureCaption103 = "FeatureCaption103";
        public const string FeatureDesc104 = "FeatureDesc104";
        public const string FeatureCaption104 = "FeatureCaption104";
        public const string FeatureDesc105 = "FeatureDesc105";
        public const string FeatureCaption105 = "FeatureCaption105";
        public const string FeatureDesc106 = "FeatureDesc106";
        public const string FeatureCaption106 = "FeatureCaption106";
        public const string FeatureDesc107 = "FeatureDesc107";
        public const string FeatureCaption107 = "FeatureCaption107";
        #endregion
        #region TelUtil
        /// <summary>
        /// The hexadecimal-looking suffixes are used only as key text. This class does no
        /// arithmetic with them and maps each to a fixed English sentence in InitDefaults.
        /// </summary>
        public const string ErrorCode40203 = "ErrorCode40203";
        public const string ErrorCode40204 = "ErrorCode40204";
        public const string ErrorCode40205 = "ErrorCode40205";
        public const string ErrorCode40202 = "ErrorCode40202";
        public const string ErrorCode40221 = "ErrorCode40221";
        public const string ErrorCode40222 = "ErrorCode40222";
        public const string ErrorCode4020A = "ErrorCode4020A";
        public const string ErrorCode4020B = "ErrorCode4020B";
        public const string ErrorCode4020F = "ErrorCode4020F";
        public const string ErrorCode40270 = "ErrorCode40270";
        public const string ErrorCode40272 = "ErrorCode40272";
        public const string ErrorCode40273 = "ErrorCode40273";
        public const string ErrorCode40274 = "ErrorCode40274";
        public const string ErrorCode40275 = "ErrorCode40275";
        public const string ErrorCode40276 = "ErrorCode40276";
        public const string ErrorCode40277 = "ErrorCode40277";
        public const string ErrorCode40279 = "ErrorCode40279";
        public const string ErrorCode4027A = "ErrorCode4027A";
        public const string ErrorCode4027B = "ErrorCode4027B";
        public const string ErrorCode4027C = "ErrorCode4027C";
        public const string ErrorCode4027D = "ErrorCode4027D";
        /// <summary>
        /// ErrorCode40801 to ErrorCode40810 get no entry in InitDefaults. With no resource,
        /// GetString prints "Missing token" and returns the key itself, for example
        /// "ErrorCode40801", because the key has no underscore to replace.
        /// </summary>
        public const string ErrorCode40801 = "ErrorCode40801";
        public const string ErrorCode40802 = "ErrorCode40802";
        public const string ErrorCode40803 = "ErrorCode40803";
        public const string ErrorCode40804 = "ErrorCode40804";
        public const string ErrorCode40805 = "ErrorCode40805";
        public const string ErrorCode40806 = "ErrorCode40806";
        public const string ErrorCode40807 = "ErrorCode40807";
        public const string ErrorCode40808 = "ErrorCode40808";
        public const string ErrorCode40809 = "ErrorCode40809";
        public const string ErrorCode4080A = "ErrorCode4080A";
        public const string ErrorCode4080B = "ErrorCode4080B";
        public const string ErrorCode4080C = "ErrorCode4080C";
        public const string ErrorCode4080D = "ErrorCode4080D";
        public const string ErrorCode4080E = "ErrorCode4080E";
        public const string ErrorCode4080F = "ErrorCode4080F";
        public const string ErrorCode40810 = "ErrorCode40810";
        #endregion
        #region DataConferenceErrorCodes
        //Stage Error
        public const string ErrorCode40851 = "ErrorCode40851";
        //Invitation Error
        public const string ErrorCode40852 = "ErrorCode40852";
        /// <summary>
        /// ErrorCode40853, ErrorCode40854 and ErrorCode40855 all have fixed defaults without slots,
        /// like the rest of this region's codes.
        /// </summary>
        public const string ErrorCode40853 = "ErrorCode40853";
        public const string ErrorCode40854 = "ErrorCode40854";
        public const string ErrorCode40855 = "ErrorCode40855";
        //MemberDB Error
        public const string ErrorCode40856 = "ErrorCode40856";
        public const string ErrorCode40857 = "ErrorCode40857";
        //keepAlive error
        public const string ErrorCode40858 = "ErrorCode40858";
        //Data Conference GUI Error
        public const string ErrorCode40859 = "ErrorCode40859";
        public const string ErrorCode4085A = "ErrorCode4085A";
        public const string ErrorCode4085B = "ErrorCode4085B";
        public const string ErrorCode4085C = "ErrorCode4085C";
        public const string DataConfGenError = "DataConfGenError";
        /// <summary>
        /// DataConfPartyError takes two arguments. The single quotes around {0} and {1} are
        /// ordinary text in String.Format, so the result reads, for example, "... in 'a', 'b'".
        /// </summary>
        public const string DataConfPartyError = "DataConfPartyError";
        public const string DataConfStartError = "DataConfStartError";
        public const string DataConfAddError = "DataConfAddError";
        public const string RemoveData = "RemoveData";
        public const string RemoveDataPrompt = "RemoveDataPrompt";
        #endregion
        #region Presence
        public const string PresenceAssistant = "PresenceAssistant";
        public const string PresenceBusinessTravel = "PresenceBusinessTravel";
        public const string PresenceConflictCaption = "PresenceConflictCaption";
        public const string PresenceContactMethod = "PresenceContactMethod";
        public const string PresenceDirectoryNotFound = "PresenceDirectoryNotFound";
        public const string PresenceDoNotForwardPhone = "PresenceDoNotForwardPhone";
        public const string PresenceEventConflict = "PresenceEventConflict";
        /// <summary>
        /// PresenceFwdTo defaults to "FWD to: {0}", with the forward destination in the slot.
        /// </summary>
        public const string PresenceFwdTo = "PresenceFwdTo";
        public const string PresenceGoneForTheDay = "PresenceGoneForTheDay";
        public const string PresenceImageError = "PresenceImageError";
        public const string PresenceImgErrCaption = "PresenceImgErrCaption";
        public const string PresenceInMeeting = "PresenceInMeeting";
        public const string PresenceInTheOffice = "PresenceInTheOffice";
        public const string PresenceLocation = "PresenceLocation";
        public const string PresenceOnVacation = "PresenceOnVacation";
        public const string PresenceOutlookConflict = "PresenceOutlookConflict";
        public const string PresenceOutOfOffice = "PresenceOutOfOffice";
        public const string PresenceOutToLunch = "PresenceOutToLunch";
        /// <summary>
        /// PresenceReturn takes a time in {0}, while PresenceReturnTime is its fixed caption.
        /// </summary>
        public const string PresenceReturn = "PresenceReturn";
        public const string PresenceReturnTime = "PresenceReturnTime";
        public const string PresenceServerNotFound = "PresenceServerNotFound";
        public const string PresenceSetDetails = "PresenceSetDetails";
        public const string PresenceSetFuturePresenceFor = "PresenceSetFuturePresenceFor";
        public const string PresenceSetPresenceFor = "PresenceSetPresenceFor";
        public const string PresenceSick = "PresenceSick";
        public const string PresenceState = "PresenceState";
        public const string PresenceSupervisor = "PresenceSupervisor";
        public const string PresenceTimeConflict = "PresenceTimeConflict";
        public const string PresenceUnavailable = "PresenceUnavailable";
        /// <summary>
        /// PresenceUnknown receives the Unknown value "Unknown" as its default, and
        /// PresenceSupervisor a literal "Supervisor".
        /// </summary>
        public const string PresenceUnknown = "PresenceUnknown";
        public const string PresenceUserDefined1 = "PresenceUserDefined1";
        public const string PresenceUserDefined2 = "PresenceUserDefined2";
        public const string PresenceUserDefined3 = "PresenceUserDefined3";
        public const string PresenceUserDefined4 = "PresenceUserDefined4";
        public const string PresenceViewEvents = "PresenceViewEvents";
        public const string PresenceOutlookEvent = "PresenceOutlookEvent";
        public const string OutlookAppointment = "OutlookAppointment";
        public const string RegisterHighlightedDialHotkeyFailed = "RegisterHighlightedDialHotkeyFailed";
        public const string RegisterHotkeyFailed = "RegisterHotkeyFailed";
        /// <summary>
        /// HotkeyInUse takes the key combination in {0}, and the two register-failure keys above it
        /// are fixed sentences.
        /// </summary>
        public const string HotkeyInUse = "HotkeyInUse";
        public const string HighlightedDialEnabled = "HighlightedDialEnabled";
        public const string HighlightedDialDisabled = "HighlightedDialDisabled";
        public const string CurrentExtension = "CurrentExtension";
        /// <summary>
        /// The default "CallTo: Setup" has a colon. Without it, the fallback would have returned
        /// "CallTo Setup".
        /// </summary>
        public const string CallTo_Setup = "CallTo_Setup";
        public const string Highlight_Dial = "Highlight_Dial";
        public const string XL_Meeting = "XL_Meeting";
        #endregion
        #region AppPro
        /// <summary>
        /// DataConference defaults to "Data Conference", while DataConf maps to its own value
        /// "DataConf" with no space.
        /// </summary>
        public const string DataConference = "DataConference";
        public const string DataConf = "DataConf";
        public const string IM = "IM";
        /// <summary>
        /// CUSTOM_WINDOW and ToggleCustomWindow both default to "Custom Window" under separate
        /// keys.
        /// </summary>
        public const string CUSTOM_WINDOW = "CUSTOM_WINDOW";
        #endregion
        /// <summary>
        /// MAX_FUNCTIONS_DEFINED takes the key's name in {0} at the start of its sentence.
        /// </summary>
        public const string MAX_FUNCTIONS_DEFINED = "MAX_FUNCTIONS_DEFINED";
        public const string KEY_INFORMATION = "KEY_INFORMATION";
        /// <summary>
        /// KEY_NAME, KEY_TYPE and FUNCTION default to labels that end in a colon, so a value can
        /// follow directly after a space.
        /// </summary>
        public const string KEY_NAME = "KEY_NAME";
        public const string KEY_TYPE = "KEY_TYPE";
        public const string FUNCTION = "FUNCTION";
        /// <summary>
        /// The default texts for these three keys are prefixes with a {0} slot for the key number.
        /// </summary>
        public const string LKxx = "LKxx";
        public const string ADMxx = "ADMxx";
        public const string DSSxxx = "DSSxxx";
        public const string OVERLAP_ERROR_TEXT = "OVERLAP_ERROR_TEXT";
        public const string OVERLAP_ERROR_CAPTION = "OVERLAP_ERROR_CAPTION";
        public const string APPLICATION_NAME = "APPLICATION_NAME";

        #region networks
        /// <summary>
        /// The leading underscore is part of the key. The default is a fixed name, so the fallback,
        /// which would have produced a leading space, is never reached.
        /// </summary>
        public const string _COMPANY_NAME = "_COMPANY_NAME";
        /// <summary>
        /// The default of DOCKING_XML is a file name, "Docking.xml", not display text. A resource
        /// under this key would replace the file name.
        /// </summary>
        public const string DOCKING_XML = "DOCKING_XML";
        #endregion

        /// <summary>
        /// MOBILE_PRESENCE_SERVER and MOBILE_PRESENCE_SERVICE have no entry in InitDefaults.
        /// Without a resource, GetString returns them with underscores as spaces, for example
        /// "MOBILE PRESENCE SERVER".
        /// </summary>
        public const string MOBILE_PRESENCE_SERVER = "MOBILE_PRESENCE_SERVER";
        public const string MOBILE_PRESENCE_SERVICE = "MOBILE_PRESENCE_SERVICE";


        #region UserPackage
        // UserPackage
        public const string DEFAULT_PRESENCE_PORT = "8888";
        /// <summary>
        /// The mapped tokens drop the leading underscore, so mapping back needs one added. For
        /// example, "_DoNotForward" gives "DO_NOT_FORWARD", and "_" plus that is the key
        /// "_DO_NOT_FORWARD", which gives "DoNotForward". Because GetString asks the localizer
        /// first, a resource under any of these keys would replace the token.
        /// </summary>
        public const string _DoNotForward = "_DoNotForward";
        public const string _ForwardImmediate = "_ForwardImmediate";
        public const string _DoNotDisturb = "_DoNotDisturb";
        public const string _ForwardBothRinging = "_ForwardBothRinging";
        public const string _DoNotChangeForward = "_DoNotChangeForward";
        public const string _DO_NOT_FORWARD = "_DO_NOT_FORWARD";
        public const string _FORWARD = "_FORWARD";
        public const string _DND = "_DND";
        public const string _FORWARD_BOTH_RINGING = "_FORWARD_BOTH_RINGING";
        public const string _DO_NOT_CHANGE_FORWARD = "_DO_NOT_CHANGE_FORWARD";
        #endregion

        #region CompanyPackage
        /// <summary>
        /// The NO_* keys in this region default to "Please provide ..." sentences, one for each
        /// missing field, with no slots.
        /// </summary>
        public const string NO_COMPANY_ID = "NO_COMPANY_ID";
        public const string NO_COMPANY_PASSWORD = "NO_COMPANY_PASSWORD";
        public const string CONNECTION_TEST = "CONNECTION_TEST";
        public const string COMPANY_UPDATE_PASS = "COMPANY_UPDATE_PASS";
        public const string COMPANY_UPDATE_FAIL = "COMPANY_UPDATE_FAIL";
        public const string CREATE_SUBSCRIBER_PASS = "CREATE_SUBSCRIBER_PASS";
        public const string CREATE_SUBSCRIBER_FAIL = "CREATE_SUBSCRIBER_FAIL";
        public const string MOBILE_PRESENCE_LOGIN_ERROR = "MOBILE_PRESENCE_LOGIN_ERROR";
        public const string MOBILE_PRESENCE_MISSING_COMPANY = "MOBILE_PRESENCE_MISSING_COMPANY";
        public const string MOBILE_PRESENCE_SUSPENDED_ACCOUNT = "MOBILE_PRESENCE_SUSPENDED_ACCOUNT";
        public const string MOBILE_PRESENCE_LOGIN_FAILURE = "MOBILE_PRESENCE_LOGIN_FAILURE";
        public const string NO_COMPANY_NAME = "NO_COMPANY_NAME";
        public const string NO_STREET = "NO_STREET";
        public const string NO_CITY = "NO_CITY";
        public const string NO_STATE = "NO_STATE";
        public const string NO_ZIP = "NO_ZIP";
        public const string NO_CONTACT_NAME = "NO_CONTACT_NAME";
        public const string NO_CONTACT_EMAIL = "NO_CONTACT_EMAIL";
        /// <summary>
        /// OK maps to itself and is also the raw default of PmOK and QMOK.
        /// </summary>
        public const string OK = "OK";
        // UMSetup
        public const string NO_FLASH1 = "NO_FLASH1";
        public const string NO_FLASH2 = "NO_FLASH2";
        public const string NO_FLASH3 = "NO_FLASH3";
        public const string NO_FLASH4 = "NO_FLASH4";
        public const string NO_FLASH5 = "NO_FLASH5";
        public const string NO_FLASH6 = "NO_FLASH6";
        #endregion
        public const string ACD = "ACD";
        /// <summary>
        /// The value is "Less_Than", in different letter case from the member name. The default
        /// table ignores case, so "LESS_THAN" would also find "Less Than" there.
        /// </summary>
        public const string LESS_THAN = "Less_Than";
        public const string MORE_THAN = "More_Than";

        /// <summary>
        /// ACDOUT defaults to "OUT", while BREAK, IDLE, BUSY, WRAP, Emergency and BREAKIN map to
        /// themselves in their own letter case.
        /// </summary>
        public const string ACDOUT = "ACDOUT";
        public const string BREAK = "BREAK";
        public const string WRAP = "WRAP";
        public const string IDLE = "IDLE";
        /// <summary>
        /// NON_ACD and NOANSWER get explicit spaced defaults, "NON ACD" and "NO ANSWER", and keep
        /// the upper case.
        /// </summary>
        public const string NON_ACD = "NON_ACD";
        public const string BUSY = "BUSY";
        public const string NOANSWER = "NOANSWER";
        public const string Emergency = "Emergency";
        public const string BREAKIN = "BREAKIN";
        // ACD Admin UI
        public const string AgentMonitor = "AgentMonitor";
        public const string QueueMonitor = "QueueMonitor";
        // AcdMonitor
        public const string AcdLoggedOut = "AcdLoggedOut";
        public const string AcdLoggedIn = "AcdLoggedIn";
        public const string AcdBreak = "AcdBreak";
        public const string AcdWrap = "AcdWrap";

        /// <summary>
        /// FirstParty and ThirdParty default to "1st Party Call Control" and "3rd Party Call
        /// Control".
        /// </summary>
        public const string FirstParty = "FirstParty";
        public const string ThirdParty = "ThirdParty";
        public const string ACD_Agent = "ACD_Agent";

        /// <summary>
        /// ALPHA defaults to "Alpha" and ABANDONED_CALLS to "Abandoned Calls".
        /// </summary>
        public const string ALPHA = "ALPHA";
        public const string ABANDONED_CALLS = "ABANDONED_CALLS";

        public const string SelectAgents = "SelectAgents";
        public const string SelectQueues = "SelectQueues";

        public const string UNVERIFIABLE_PORT = "UNVERIFIABLE_PORT";

        #region Mobile Presence
        /// <summary>
        /// Here the value is plain text, and it serves both as the key and as its own default.
        /// </summary>
        public const string MP_INACTIVE = "Inactive";
        public const string MP_MISSING = "Missing";
        #endregion

        /// <summary>
        /// DEACTIVATE defaults to the hyphenated "De-Activate", while ACTIVATE gives plain
        /// "Activate".
        /// </summary>
        public const string DEACTIVATE = "DEACTIVATE";
        public const string ACTIVATE = "ACTIVATE";

        #region MessageKeys For SDK Removal
        /// <summary>
        /// SDK_Removal is a caption and SDK_Removal_Prompt a two-sentence question. Neither takes
        /// an argument.
        /// </summary>
        public const string SDK_Removal = "SDK_Removal";
        public const string SDK_Removal_Prompt = "SDK_Removal_Prompt";
        #endregion

        #region MessageKeys For CtiError
        //CtiError.cs
        public const string S_OK = "S_OK";
        public const string S_FALSE = "S_FALSE";
        public const string S_UNMATCH_STATUS = "S_UNMATCH_STATUS";
        public const string S_CTI_OUT_OF_SERVICE = "S_CTI_OUT_OF_SERVICE";
        public const string S_VMHDD_FULL = "S_VMHDD_FULL";
        public const string S_VMBOX_FULL = "S_VMBOX_FULL";
        public const string S_INVALID_VMBOXNUMBER = "S_INVALID_VMBOXNUMBER";
        public const string S_INVALID_VMPASSWORD = "S_INVALID_VMPASSWORD";
        /// <summary>
        /// S_UNKNOWN defaults to "Unknown error code: " with a trailing space, so a code can be
        /// appended directly. The other S_* keys default to full sentences, and S_OK to "Normal
        /// result".
        /// </summary>
        public const string S_UNKNOWN = "S_UNKNOWN";
        #endregion

        #region MessageKeys For Validator
        //validator.cs
        public const string InvalidInput = "InvalidInput";
        public const string InvalidParkOrbits = "InvalidParkOrbits";
        #endregion

        #region IM
        public const string EditCopy = "EditCopy";
        /// <summary>
        /// IS_TYPING takes the other party's name in {0}, for example "Ann" gives "Ann is typing".
        /// </summary>
        public const string IS_TYPING = "IS_TYPING";
        public const string Instant_Message = "Instant_Message";
        public const string InvalidIM_Location = "InvalidIM_Location";
        public const string Pin_to_BLF_Tab = "Pin_to_BLF_Tab";
        public const string Unpin_from_BLF_Tab = "Unpin_from_BLF_Tab";
        #endregion

        #region Mobile presence
        /// <summary>
        /// Duplicate_Login is the caption and Duplicate_Login_Prompt the matching sentence.
        /// </summary>
        public const string Duplicate_Login = "Duplicate_Login";
        public const string Duplicate_Login_Prompt = "Duplicate_Login_Prompt";
        public const string Load = "Load";
        public const string LoginError = "LoginError";
        public const string LoginFailed = "LoginFailed";
        /// <summary>
        /// DeviceInUse takes two arguments, a device and a user, while LoginFailed takes one device
        /// in {0}.
        /// </summary>
        public const string DeviceInUse = "DeviceInUse";
        /// <summary>
        /// The value "No_License" is the lookup key. When the default is also missing, the final
        /// fallback turns the key into "No License".
        /// </summary>
        public const string NoLicense = "No_License";
        #endregion

        #region web pop-up related
        /// <summary>
        /// WebAppTitle is fixed, while WebPageTitle takes an extension number in {0}.
        /// </summary>
        public const string WebAppTitle = "WebAppTitle";
        public const string WebPageTitle = "WebPageTitle";
        /// <summary>
        /// IMLabel receives the IM value "IM" as its default, and CallLabel a literal "Call".
        /// </summary>
        public const string IMLabel = "IMLabel";
        public const string CallLabel = "CallLabel";
        /// <summary>
        /// BlfIdle and BlfBusy default to "Idle" and "Busy". RtcIdle also shows "Idle", but under a
        /// separate key.
        /// </summary>
        public const string BlfIdle = "BlfIdle";
        public const string BlfBusy = "BlfBusy";
        #endregion


        /// <summary>
        /// Classic_View defaults to "Classic View". The fallback would also have produced that, but
        /// only after printing a "Missing token" line.
        /// </summary>
        public const string Classic_View = "Classic_View";
        public const string PROFILE_PHOTO_FILES = "PROFILE_PHOTO_FILES";

        /// <summary>
        /// BACKUP_DONE defaults to a fixed success sentence with no slot.
        /// </summary>
        public const string BACKUP_DONE = "BACKUP_DONE";

        /// <summary>
        /// These are integers and never go through the string lookup.
        /// </summary>
        public const int CURRENT_DEV_VERSION = 650;
        public const int REQUIRED_DEV_VERSION = 650;

        /// <summary>
        /// Any instance construction loads the defaults if nothing has loaded them yet. The init
        /// flag keeps the table from being filled a second time.
        /// </summary>
        public Strings()
        {
            // After the first fill, init is already true, so creating more instances adds nothing.
            // The class holds no instance state, so an instance serves only to trigger this check.
            if (!init)
            {
                InitDefaults();
            }
        }

        /// <summary>
        /// The localizer is set up before the defaults are loaded. Without this call, GetString can
        /// only fall back to built-in English.
        /// </summary>
        public static void Initialize(string name, string path)
        {
            // The name and path go to the localizer unchanged. The defaults step that follows uses
            // neither, so it fills the same English table whatever the localizer was given.
            Localization.Localizer.Initialize(name, path);
            // Defaults load only once per process, even if Initialize is called again with another
            // name or path.
            if (!init)
            {
                InitDefaults();
            }
        }

        /// <summary>
        /// Chooses the culture from CultureSettings.xml in the given folder, or else from the
        /// user's Windows regional setting, and applies it to the current thread. Returns the
        /// locale name that was applied, or an empty string when nothing was switched.
        /// </summary>
        public static string SetCulture( string path )
        {
            // The value stays empty unless the file or the registry yields a name. That empty
            // string is what the caller receives when no switch is made.
            string locale = string.Empty;
            Microsoft.Win32.RegistryKey regKey;

            // The settings file takes priority. When it exists but its Locale is empty, the
            // registry is consulted next.
            string fileName = path + "\\CultureSettings.xml";
            // Concatenation treats a null path as empty, so a null or empty path looks for
            // "\CultureSettings.xml". File.Exists returns false rather than throwing for a path it
            // cannot check.
            if (System.IO.File.Exists(fileName))
            {
                // use CultureSettings over registry
                Localization.CultureSettings setting = Localization.CultureSettings.Load(fileName);
                // A file whose Locale is null or empty counts as absent, because the next test
                // uses IsNullOrEmpty and then goes on to the registry.
                locale = setting.Locale;
            }

            if (string.IsNullOrEmpty(locale))
            {

                // The key is opened read-only, and it can be absent, in which case OpenSubKey
                // returns null.
                regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\International", false);
                // beware of machines without locale setting
                // always check regKey for null
                if (null != regKey)
                {
                    // sLanguage holds a three-letter Windows language code. When the value is
                    // missing, the empty default skips the whole culture search.
                    string tempCulture = (string)regKey.GetValue("sLanguage", string.Empty);
                    if (tempCulture.Length > 0)
                    {
                        CultureInfo[] cultures;
                        // Only cultures installed on this machine are matched, so a code with no
                        // installed culture leaves locale empty and nothing changes.
                        cultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);

                        for (int i = 0; i < cultures.Length; ++i)
                        {
                            // Every culture examined, up to and including the match, is written to
                            // standard output. With no match, every installed culture is listed.
                            Console.WriteLine("Checking Culture {0}", cultures[i]);
                            // The comparison ignores case. The first installed culture whose
                            // three-letter Windows name matches wins, even if several share that
                            // code.
                            if (string.Compare(tempCulture, cultures[i].ThreeLetterWindowsLanguageName, true) == 0)
                            {
                                // If we are loaded in the right language no need to switch.
                                if (System.Threading.Thread.CurrentThread.CurrentUICulture == cultures[i] )
                                {
                                    // locale stays empty on this path, so no switch happens and
                                    // the method returns an empty string.
                                    break;
                                }
                                // Name is the culture's name string, such as "fr-FR" or a neutral
                                // "fr". GetCultureInfo below turns it back into a CultureInfo
                                // before it is applied.
                                locale = cultures[i].Name;
                                break;
                            }
                        }
                    }
                    // close the subkey
                    regKey.Close();
                }
            }

            // Formatting culture and UI culture are always set together, so number and date
            // formats follow the chosen language.
            if (!string.IsNullOrEmpty(locale))
            {
                try
                {
                    // An unknown name makes GetCultureInfo throw. The empty catch swallows that,
                    // leaves the thread cultures unchanged, and the invalid name is still
                    // returned.
                    CultureInfo culture = CultureInfo.GetCultureInfo(locale);

                    if (null != culture)
                    {
                        // If this first assignment throws, the catch skips the UI-culture
                        // assignment as well. Both properties belong to the calling thread only.
                        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                        System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
                    }
                }
                catch
                {
                }
            }
            // A non-empty result only means a name was chosen. It can be a name that
            // GetCultureInfo rejected, in which case the thread cultures are unchanged.
            return locale;
        }

        /// <summary>
        /// Looks up text in the current UI culture and falls back to defaults when no resource
        /// exists.
        /// </summary>
        public static string GetString(string key)
        {
            // This overload passes genDefault as true, so a missing key goes through the whole
            // fallback chain and never comes back null once the defaults are loaded.
            return GetString(key, true);
        }

        /// <summary>
        /// Uses CultureInfo.CurrentUICulture, so a call to SetCulture changes the result for calls
        /// that follow on the same thread.
        /// </summary>
        public static string GetString(string key, bool genDefault)
        {
            return GetString(key, CultureInfo.CurrentUICulture, genDefault);
        }

        /// <summary>
        /// Lookup order is: the resource in the given culture, then the key with spaces turned to
        /// underscores, then the built-in English default, then the key with underscores turned to
        /// spaces. With genDefault false, whatever the localizer returns is passed back unchanged.
        /// </summary>
        public static string GetString(string key, CultureInfo culture, bool genDefault)
        {
            // This initial value is always overwritten by the localizer result on the next step.
            string val = key;

            // Loads the defaults lazily, so a lookup before Initialize still gets English text.
            if (!init)
            {
                InitDefaults();
            }

            // This result stands whenever the key has a resource or genDefault is false. The
            // branch below replaces it only when HasResource reports the plain key missing.
            val = Localization.Localizer.GetString(key, culture);

            // HasResource is given only the key, with no culture. The fallback decision therefore
            // does not depend on the culture passed in.
            if (genDefault && !Localization.Localizer.HasResource(key))
            {
                // if not found try the key with underscores instead of spaces
                string trytemp = key.Replace(' ', '_');
                // For example, "Tool Buttons" is retried as "Tool_Buttons". A key without spaces
                // retries itself, gets the same answer and falls through to the defaults.
                if (Localization.Localizer.HasResource(trytemp))
                {
                    // This retry passes no culture, unlike the first lookup.
                    val = Localization.Localizer.GetString(trytemp);
                }
                else
                {
                    // An indexer miss on NameValueCollection returns null rather than throwing.
                    // The catch only guards the string operations.
                    try
                    {
                        // get default if not already set and key exists in default collection
                        // this will not generate an exception
                        if (defaultStrings[key] != null)
                        {
                            // If a key had been added twice, the indexer would return both values
                            // joined with a comma, which is why InitDefaults must run only once.
                            val = defaultStrings[key];
                        }
                        else
                        {
                            // Nothing is cached, so each lookup of a missing key prints this line
                            // again.
                            Console.WriteLine("Missing token {0}", key);
                            // fail safe just in case
                            val = key.Replace('_', ' ');
                        }
                    }
                    catch
                    {
                    }

                }
            }

            // When a default exists for the key, the result is never null.
            return val;
        }

        /// <summary>
        /// True when either a localized resource or a built-in default exists for the key. Unlike
        /// GetString, there is no underscore retry here.
        /// </summary>
        public static bool HasString(string key)
        {
            // Like the fallback test in GetString, this check is made without a culture.
            bool ret = Localization.Localizer.HasResource(key);

            // HasString does not call InitDefaults. Before the first constructor, Initialize or
            // GetString call, it sees an empty defaults table and answers from the localizer
            // alone.
            if (!ret)
            {
                // get default if not already set and key exists in default collection
                // this will not generate an exception
                if (defaultStrings[key] != null)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Wraps String.Format so that a malformed template, or one that asks for more arguments
        /// than were supplied, returns the raw template instead of throwing. For example, "Page
        /// {1}" with one argument comes back as "Page {1}".
        /// </summary>
        public static string Format(string text, object arg0)
        {
            // If text is null, String.Format throws and the catch returns null.
            string val = null;
            try
            {
                // String.Format formats a null argument as an empty string, so Format("Page {0}",
                // null) gives "Page ".
                val = String.Format(text, arg0);
            }
            catch
            {
                val = text;
            }
            return val;
        }

        /// <summary>
        /// Same fallback rule as the one-argument overload: on any format error, the unformatted
        /// text is returned.
        /// </summary>
        public static string Format(string text, object arg0, object arg1)
        {
            string val = null;
            try
            {
                // A template that uses only {0} ignores the second argument without error.
                // String.Format throws only when a slot index reaches past the arguments given.
                val = String.Format(text, arg0, arg1);
            }
            catch
            {
                val = text;
            }
            return val;
        }

        /// <summary>
        /// Same fallback rule as the one-argument overload, here with three arguments.
        /// </summary>
        public static string Format(string text, object arg0, object arg1, object arg2)
        {
            string val = null;
            try
            {
                // This overload fits PlaybackCall's three-slot default, for example arguments "a",
                // "b" and "c" give "Playback: a b c".
                val = String.Format(text, arg0, arg1, arg2);
            }
            catch
            {
                val = text;
            }
            return val;
        }

        /// <summary>
        /// With a null args array, String.Format throws, so the template comes back unchanged.
        /// </summary>
        public static string Format(string text, params object[] args)
        {
            string val = null;
            try
            {
                // An object[] passed as the second argument binds to this overload and is spread
                // across the slots. A single non-array object binds to the one-argument overload
                // instead.
                val = String.Format(text, args);
            }
            catch
            {
                val = text;
            }
            return val;
        }

        /// <summary>
        /// The culture that GetString(key) looks up, the current UI culture that SetCulture sets.
        /// </summary>
        public static CultureInfo DefaultCulture
        {
            // The property is per thread, so another thread can see a different culture, and a
            // SetCulture call on one thread does not change it elsewhere.
            get { return CultureInfo.CurrentUICulture; }
        }

        /// <summary>
        /// The list is built by the localizer on every read, so nothing is cached here.
        /// </summary>
        public static List<CultureInfo> MissingCultures
        {
            get
            {
                return Localization.Localizer.MissingCultures();
            }
        }

        /// <summary>
        /// Fills the built-in English table. It is public, but a second call appends a duplicate
        /// value to every key, because NameValueCollection.Add appends rather than replaces.
        /// </summary>
        public static void InitDefaults()
        {
            // The flag is set before the adds, so a constructor or lookup that re-enters during
            // the fill does not start a second fill.
            init = true;
            // The angle brackets are part of the default text "<New Entry>". The key "NewEntry"
            // contains none.
            defaultStrings.Add(NewEntry, "<New Entry>");
            // Many keys here are their own English text, so the constant is used for both the key
            // and the default.
            defaultStrings.Add(Out, Out);
            defaultStrings.Add(In, In);
            defaultStrings.Add(All, All);
            defaultStrings.Add(Location, Location);
            defaultStrings.Add(Start, Start);
            defaultStrings.Add(Cancel, Cancel);
            defaultStrings.Add(Comment, Comment);
            defaultStrings.Add(Complete, Complete);
            // Defaults can point at another constant's text. For example, VoiceMail shows "Voice
            // Mail", taken from Voice_Mail.
            defaultStrings.Add(VoiceMail, Voice_Mail);
            defaultStrings.Add(Disconnect, Disconnect);
            defaultStrings.Add(Blind, Blind);
            defaultStrings.Add(Supervised, Supervised);
            defaultStrings.Add(Immediate, Immediate);
            defaultStrings.Add(Destination, Destination);
            defaultStrings.Add(Name, Name);
            // The default supplies the space that the key lacks. The fallback cannot add spaces,
            // only turn underscores into them.
            defaultStrings.Add(ExtensionName, "Extension Name");
            defaultStrings.Add(Number, Number);
            // ContactLoc reuses the Location text, so both keys show "Location" in English.
            defaultStrings.Add(ContactLoc, Location);
            // The hyphenated "E-Mail" cannot come from the key. E_Mail, added further down, gets
            // the same text under its own key.
            defaultStrings.Add(EMail, "E-Mail");
            defaultStrings.Add(Title, Title);
            defaultStrings.Add(Alternates, Alternates);
            defaultStrings.Add(Department, Department);
            defaultStrings.Add(SupervisorName, "Supervisor Name");
            defaultStrings.Add(SupervisorNumber, "Supervisor Number");
            defaultStrings.Add(AsstName, "Asst Name");
            defaultStrings.Add(AsstNumber, "Asst Number");
            defaultStrings.Add(Company, Company);
            defaultStrings.Add(Street, Street);
            defaultStrings.Add(City, City);
            defaultStrings.Add(State, State);
            defaultStrings.Add(PostalCode, "Postal Code");
            defaultStrings.Add(Country, Country);
            defaultStrings.Add(Notes, Notes);
            defaultStrings.Add(BLF, BLF);
            defaultStrings.Add(Key, Key);
            defaultStrings.Add(Line, Line);
            defaultStrings.Add(Trunk, Trunk);
            defaultStrings.Add(Active, Active);
            defaultStrings.Add(Ringing, Ringing);
            defaultStrings.Add(Parked, Parked);
            defaultStrings.Add(Programming, Programming);

            defaultStrings.Add(On_Hold, "On Hold");
            // Texts holding {0} are meant to go through Format. For example, Format of this text
            // with "5" gives "Parked At 5".
            defaultStrings.Add(Parked_At, "Parked At {0}");
            defaultStrings.Add(Number_Ph, "Number: {0}");
            defaultStrings.Add(Name_Ph, "Name: {0}");
            defaultStrings.Add(Quick_Message_to, "Quick Message to {0}");
            defaultStrings.Add(Phone_Message_to, "Phone Message to {0}");
            defaultStrings.Add(Response, "Response: {0}");
            defaultStrings.Add(Recalling, "Hold Recall");
            defaultStrings.Add(RecallFrom, "Recall From {0}");
            defaultStrings.Add(RECORDING, RECORDING);
            defaultStrings.Add(Stop, Stop);
            defaultStrings.Add(StopRecording, "Stop Recording");
            defaultStrings.Add(Speed_Dial, "Speed Dial");
            defaultStrings.Add(Trunks, Trunks);
            defaultStrings.Add(ConnectedTo, "Connected To {0}");
            defaultStrings.Add(Version, "Version: {0}");
            defaultStrings.Add(COPYRIGHT, "Copyright (c) 2014 Ashgrove Ltd. All rights reserved.");
            defaultStrings.Add(About, "About {0}");
            defaultStrings.Add(None, "<None>");
            defaultStrings.Add(BLF_DSS, "BLF/DSS");
            defaultStrings.Add(VM_New, "New: {0}");
            defaultStrings.Add(VM_Archived, "Archived: {0}");
            defaultStrings.Add(VM_Open, "Open: {0}");
            defaultStrings.Add(VM_Urgent, "Urgent: {0}");
            defaultStrings.Add(VM_ConnectionEnded, "The connection to the voicemail server has been lost.");
            defaultStrings.Add(VM_InvalidBoxID, "Invalid voicemail box number.");
            defaultStrings.Add(VM_InvalidCredentials, "Invalid voicemail box number or password.");
            defaultStrings.Add(VM_InvalidPassword, "Invalid voicemail password.");
            // These progress words carry no ellipsis or slot, and any decoration has to be added
            // outside this class.
            defaultStrings.Add(VM_Downloading, "Downloading");
            defaultStrings.Add(VM_Archiving, "Archiving");
            defaultStrings.Add(VM_Deleting, "Deleting");
            defaultStrings.Add(VM_DownloadFailed, "Failed to download the message from the voicemail server.");
            defaultStrings.Add(VM_ArchiveFailed, "Failed to archive the message.");
            defaultStrings.Add(VM_DeleteFailed, "Failed to delete the message.");
            defaultStrings.Add(VM_NotConnected, "Failed to connect to the voicemail server.");
            defaultStrings.Add(VM_CantArchive, "Failed to connect to the voicemail server for archiving.");
            defaultStrings.Add(VM_CantDelete, "Failed to connect to the voicemail server for deletion.");
            defaultStrings.Add(VM_CantPlay, "Failed to connect to the voicemail server for playback.");
            // The default is one long sentence stored as a single literal. A translation replaces
            // it as a whole.
            defaultStrings.Add(VM_Unreachable, "If the voicemail system is offline, the UC Desktop Client will need to be restarted after the voicemail system comes back online.");
            defaultStrings.Add(VM_PasswordMissing, "Please enter the mailbox password.");
            defaultStrings.Add(VM_SecurityCodeMissing, "Please enter the mailbox security code.");
            defaultStrings.Add(VM_SecurityCodeRequired, "Security code required for voicemail login.");
            // This default is a single character, not a sentence, so the caller shows it as a
            // short marker.
            defaultStrings.Add(VM_CREDS_ERROR, "!");
            defaultStrings.Add(VM_CHECK_CREDS, "Please verify your voicemail preferences.");
            defaultStrings.Add(INMAIL_ACCESS, "InMail Access");
            defaultStrings.Add(ACCESS_GREETINGS, "Enable access to voicemail messages and greetings");
            defaultStrings.Add(DO_NOT_CHANGE, "Do Not Change");
            defaultStrings.Add(GREETING1, "Greeting 1");
            defaultStrings.Add(GREETING2, "Greeting 2");
            defaultStrings.Add(GREETING3, "Greeting 3");
            defaultStrings.Add(UM8000_Access, "UM8000 Access");
            // The trailing space is part of the text, so the caller can append the code directly.
            defaultStrings.Add(SECURITY_CODE, "Security Code: ");
            #region Admin
            // This region is labelled Admin but holds the Rtc, chat and Admin defaults. Region
            // labels inside a method only fold text in an editor.
            defaultStrings.Add(RtcAnswering, "Answering");
            defaultStrings.Add(RtcConnected, Connected);
            defaultStrings.Add(RtcDisconnected, "Disconnected");
            defaultStrings.Add(RtcIdle, "Idle");
            defaultStrings.Add(RtcIncoming, Incoming);
            defaultStrings.Add(RtcInProgress, "In Progress");
            defaultStrings.Add(RtcPending, "Pending");
            defaultStrings.Add(RtcDisconnecting, "Disconnecting" );
            defaultStrings.Add(RtcAlerting, "Alerting" );
            defaultStrings.Add(RtcChat, "Instant Message" );
            defaultStrings.Add(RtcAppSharing, "Application Sharing" );
            defaultStrings.Add(RtcWhiteboard, Whiteboard );
            defaultStrings.Add(SaveChatSession, "Save IM Session");
            // Two slots: for example, a time and a name give text such as "10:00 IM with Bob".
            defaultStrings.Add(ChatLog, "{0} IM with {1}");
            defaultStrings.Add(ChatEnd, "Session ended at {0}, {1}");
            defaultStrings.Add(ChatStart, "Session started at {0}, {1}");
            defaultStrings.Add(SaveChatPrompt, "Would you like to save this IM session?");
            defaultStrings.Add(ChatDeclined, "Chat session declined by {0}");
            defaultStrings.Add(LOAD_PREVIOUS_SESSION, "Load Previous Session");
            defaultStrings.Add(IMSession, "IM Session");
            defaultStrings.Add(IMDeclined, "IM session declined by {0}");
            defaultStrings.Add(Admin_MsgBox1, "Unable to connect to the Service.");
            defaultStrings.Add(Admin_MsgBox2, "No devices are currently available.");
            // Administrator maps to itself, unlike the two Admin message boxes above it, which
            // hold sentences.
            defaultStrings.Add(Administrator, Administrator);
            #endregion
            #region Assistant
            defaultStrings.Add(Assist_MsgBox1, "No client seats available for license.");
            defaultStrings.Add(Assist_MsgBox2, "Application registered against a different server.");
            // Two slots, the required count and the actual count. For example, "Required 5.
            // Actual 3."
            defaultStrings.Add(Assist_MsgBox3, "Unable to acquire requested licenses.  Required {0}.  Actual {1}. Would you like to proceed with reduced capability?");
            defaultStrings.Add(Assist_MsgBox4, "Your trial period has expired.  The application will shutdown.");
            defaultStrings.Add(Assist_MsgBox5, "There are {0} days left in your trial period.  Please activate your product soon.");
            defaultStrings.Add(Assist_MsgBox6, "Unable to connect to the telephone system.");
            defaultStrings.Add(Assist_MsgBox7, "No devices found.  TAPI communications to the telephone system may be disabled or down.  Would you like to continue?");
            defaultStrings.Add(Assist_MsgBox8, "Extension {0} is controlled by another user from {1}");

            defaultStrings.Add(OpenConflict, "Open Extension Conflict");
            defaultStrings.Add(App_Exit_Prompt, "Are you sure you want to exit the {0}?");
            defaultStrings.Add(App_Exit, "Exit {0}");
            defaultStrings.Add(NoSeats, "No Seats Available" );
            defaultStrings.Add(InvalidServer, "Invalid Server" );
            defaultStrings.Add(InvalidLicense, "Invalid License" );
            defaultStrings.Add(TrialExpired, "Trial Period Expired" );
            defaultStrings.Add(TrialPeriod, "Trial Period" );
            defaultStrings.Add(NoDevices, "No Devices Found" );
            defaultStrings.Add(InvalidInfo, "Invalid Information" );
            defaultStrings.Add(MaxLessThanMin, "Maximum port must be greater than minimum port");
            defaultStrings.Add(Attendant, "Telvora UC Desktop");
            defaultStrings.Add(Assistant, "Telvora UC Desktop");
            // Forward maps to itself and is also the raw default of ForwardCalls.
            defaultStrings.Add(Forward, Forward);
            defaultStrings.Add(DayMode, "Day Mode");
            defaultStrings.Add(Day2Mode, "Day2 Mode");
            defaultStrings.Add(Night2Mode, "Night2 Mode");
            defaultStrings.Add(RestMode, "Rest Mode");
            defaultStrings.Add(Rest2Mode, "Rest2 Mode");
            defaultStrings.Add(MidnightMode, "Midnight Mode");
            defaultStrings.Add(Midnight2Mode, "Midnight2 Mode");
            defaultStrings.Add(HelpMissing, "Help file not available.");
            defaultStrings.Add(HelpNotFound, "Help File Not Found");
            defaultStrings.Add(ACT, "ACT 2005+");
            defaultStrings.Add(Outlook, Outlook);
            defaultStrings.Add(Goldmine, "Goldmine 6.7+");
            defaultStrings.Add(TimeMatters, "Time Matters");
            defaultStrings.Add(TigerpawCrm, "Tigerpaw CRM");
            defaultStrings.Add(WebPop, "Browser-based CRM");
            defaultStrings.Add(WebPopTitle, "Browser-based CRM Settings");
            // %ID is not a String.Format slot. It is literal text that the user puts into the web
            // address.
            defaultStrings.Add(WebPopPrompt, "Specify the destination web address.  Include %ID where the Calling Line ID (CLID) is to be inserted in the address.");

            #endregion
            #region CtiClient

            defaultStrings.Add(ACT_Failure, "ACT Initialize Error");
            defaultStrings.Add(Server_Failure, "Server Event Failure");
            defaultStrings.Add(Comm_Failure, "CTI Communications Failure");
            defaultStrings.Add(Connection_Loss, "Connection Loss");
            defaultStrings.Add(Conference_Error, "Conference Error");
            defaultStrings.Add(Dial_Error, "Dial Error");
            defaultStrings.Add(Operation_Failed, "Operation Failed");
            defaultStrings.Add(Page_Error, "Page Error");
            defaultStrings.Add(Park_Error, "Park Error");
            defaultStrings.Add(PhoneMsgError, "Phone Message Error");
            defaultStrings.Add(Transfer_Error, "Transfer Error");
            defaultStrings.Add(Unpark_Error, "Unpark Error");

            defaultStrings.Add(DoNotDisturb, Do_Not_Disturb);
            defaultStrings.Add(ConnectingTo, "Connecting to {0}");
            defaultStrings.Add(PleaseWait, "Please Wait");
            defaultStrings.Add(TransferCall, "Transfer Call");
            defaultStrings.Add(ConferenceCall, "Conference Call");
            defaultStrings.Add(ParkCall, Park);
            defaultStrings.Add(UnparkCall, Unpark);
            defaultStrings.Add(Page, Page);
            defaultStrings.Add(Record, Record);
            defaultStrings.Add(Answer, Answer);
            defaultStrings.Add(Conference, Conference);
            defaultStrings.Add(Dial, Dial);
            defaultStrings.Add(Dialpad, Dialpad);
            // The English text "Hangup" differs from the key "HangUp" only in letter case.
            defaultStrings.Add(HangUp, "Hangup");
            defaultStrings.Add(Hold, Hold);
            defaultStrings.Add(Transfer, Transfer);
            defaultStrings.Add(DialNumber, "Dial Number");
            defaultStrings.Add(CallRedirect, "Call Redirect");
            defaultStrings.Add(LastNumberRedial, Last_Number_Redial);
            defaultStrings.Add(CallForward, "Call Forward");
            defaultStrings.Add(BackgroundMusic, Background_Music);
            defaultStrings.Add(CallForwardAll, "Call Forward All");
            defaultStrings.Add(CallForwardBusy, "Call Forward Busy");
            defaultStrings.Add(CallForwardNoAnswer, "Call Forward No Answer");
            defaultStrings.Add(CallForwardBusyNoAnswer, "Call Forward Busy/No Answer");
            defaultStrings.Add(CallForwardBothRinging, "Call Forward Both Ringing");
            defaultStrings.Add(PhoneImage, "Phone Image");
            defaultStrings.Add(GroupPickup, Group_Call_Pickup);
            defaultStrings.Add(SelectPickup, "Select Pickup Type");
            defaultStrings.Add(BargeIn, Barge_In);
            defaultStrings.Add(Message, Message);
            defaultStrings.Add(NightMode, "Night Mode");
            defaultStrings.Add(DirectedCallPickup, Directed_Call_Pickup);
            defaultStrings.Add(VoiceOver, Voice_Over);
            defaultStrings.Add(SwitchVoiceSignaling, "Switch Voice Signaling");
            // ForwardCalls takes the Forward value, so with no resources it shows "Forward".
            defaultStrings.Add(ForwardCalls, Forward);
            defaultStrings.Add(CustomMessage, "Selectable Display Message");
            defaultStrings.Add(AutoCallback, "Callback");
            defaultStrings.Add(AutoRedial, "Auto-Redial");
            defaultStrings.Add(CallbackRequest, "Message Waiting");
            defaultStrings.Add(AddNote, "Add Note");
            defaultStrings.Add(PickupOtherGrp, "Other Group Pickup");
            defaultStrings.Add(PhoneMsg, "Phone Message");
            defaultStrings.Add(Headset, Headset);
            defaultStrings.Add(Handset, Handset);
            defaultStrings.Add(AutoHeadset, "Auto Headset");
            defaultStrings.Add(AutoHandset, "Auto Handset");
            defaultStrings.Add(AutoHeadHand, "Auto Headset/Handset");

            // Sentences inside these literals are separated by two spaces, and that spacing
            // reaches the user as written.
            defaultStrings.Add(CtiClient_MsgBox1, "Unable to receive events from the server.  This could be a firewall issue.  Please contact your network administrator.  Would you like to continue?");
            defaultStrings.Add(CtiClient_MsgBox2, "Communication has been lost with the CTI server.  Would you like to continue in standalone mode?");
            defaultStrings.Add(CtiClient_MsgBox3, "Unable to receive events from the CTI server.  You must restart the application.  The application will now shutdown.");
            defaultStrings.Add(CtiClient_MsgBox4, "Dial Operation Unavailable");
            defaultStrings.Add(CtiClient_MsgBox5, "Night Service Operation Unavailable");
            defaultStrings.Add(CtiClient_MsgBox6, "Unpark Operation Unavailable");
            defaultStrings.Add(CtiClient_MsgBox7, "Do Not Disturb Set");
            defaultStrings.Add(CtiClient_MsgBox8, "Do Not Disturb Cancelled");
            defaultStrings.Add(CtiClient_MsgBox9, "Failed to change Do Not Disturb state");
            defaultStrings.Add(CtiClient_MsgBox10, "Unable to contact CTI Server.  The application must shutdown.");
            defaultStrings.Add(CtiClient_MsgBox11, "ACT is not available.");
            defaultStrings.Add(CtiClient_MsgBox12, "{0} may need to be restarted before starting {1}");
            defaultStrings.Add(CtiClient_MsgBox13, "Unable to deliver message to phone {0}");
            defaultStrings.Add(CtiClient_MsgBox14, "The selected feature is unavailable at this time.");
            defaultStrings.Add(CtiClient_MsgBox15, "The selected feature is unavailable.  Please verify system programming.");
            defaultStrings.Add(CtiClient_MsgBox16, "Park Operation Failed.  The location may be occupied.");
            defaultStrings.Add(CtiClient_MsgBox17, "Unpark Operation Failed");
            defaultStrings.Add(CtiClient_MsgBox18, "Conference Operation Unavailable");
            defaultStrings.Add(CtiClient_MsgBox19, "Transfer Operation Unavailable");
            defaultStrings.Add(CtiClient_MsgBox20, "Page Operation Unavailable");
            defaultStrings.Add(CtiClient_MsgBox21, "The application must be shutdown and restarted.  Do you want to restart now?");
            defaultStrings.Add(CtiClient_MsgBox22, "The application is running.  Please shutdown the application before running the configuration tool.");
            defaultStrings.Add(CtiClient_MsgBox23, "Communications with the shared services has been lost.");

            defaultStrings.Add(ClientActive, "Client Application Active");
            defaultStrings.Add(OutlookActivePrompt, "Client applications, including MS Outlook, are currently connected to the Desktop Suite.  Exiting will close these connections and disable dialing features within those applications. Do you want to continue exiting the Desktop Suite?");
            defaultStrings.Add(ClientActivePrompt, "Client applications are currently connected to the Desktop Suite.  Exiting will close these connections and disable dialing features within those applications. Do you want to continue exiting the Desktop Suite?");
            defaultStrings.Add(Restart_Required, "Application Restart Required");
            // RestartCount needs Format with the seconds. Restart_Required above is a fixed
            // caption.
            defaultStrings.Add(RestartCount, "Restart in {0} seconds" );
            defaultStrings.Add(VideoInvite, "Accept video call from {0}" );
            defaultStrings.Add(VideoDeclined, "The video call was not accepted" );
            defaultStrings.Add(ChatInvite, "Accept instant message session from {0}" );
            defaultStrings.Add(SharingInvite, "Accept application sharing session from {0}" );
            defaultStrings.Add(WBInvite, "Accept whiteboard session from {0}" );
            defaultStrings.Add(DataConfInvite, "Accept Data Conference from {0}" );
            defaultStrings.Add(DataConfEnd, "End Data Conference" );
            defaultStrings.Add(DataConfEndPrompt, "Would you like to end the data conference?" );
            defaultStrings.Add(DataConfLeavePrompt, "Would you like to leave the data conference?" );
            defaultStrings.Add(DataConfRejected, "Data Conference Invitation Refused by {0}" );
            defaultStrings.Add(Video, Video );
            defaultStrings.Add(Whiteboard, Whiteboard );
            defaultStrings.Add(Share, "Application Sharing" );
            defaultStrings.Add(Chat, Chat );
            defaultStrings.Add(FTP, "File Transfer" );
            defaultStrings.Add(FileInvite, "Accept files from {0}" );
            defaultStrings.Add(VideoEndPrompt, "End Video Session {0}?" );
            defaultStrings.Add(VideoEnd, "End Video Session" );
            defaultStrings.Add(UnsupportedEndpoint, "The specified extension does not support this feature" );
            defaultStrings.Add(InvalidEndpoint, "Invalid Destination" );
            defaultStrings.Add(DuplicateEndpoint, "There already is a member with this IP address" );
            defaultStrings.Add(DeleteError, "Deletion Error" );
            defaultStrings.Add(UnableToDelete, "Cannot delete active member from list" );
            defaultStrings.Add(EMailFailed, "Unable to login to E-Mail Client.  Would you like to disable E-Mail integration for this session?" );
            defaultStrings.Add(EMailSend, "Send E-Mail Message" );
            defaultStrings.Add(EMailNotPresent, "No compatible E-Mail client present.  Would you like to disable E-Mail integration for this session?" );

            #endregion
            #region Desktop
            defaultStrings.Add(QMSendToMe, "Send to me" );
            defaultStrings.Add(QMVoiceMail, VoiceMail );
            defaultStrings.Add(QMTakeMsg, "Take Msg" );
            defaultStrings.Add(QMPark, Park );
            // QMOK gets the raw value of OK, so a resource that translates OK does not translate
            // QMOK.
            defaultStrings.Add(QMOK, OK );
            defaultStrings.Add(QMOnMyWay, "On my way" );
            // <Someone> is a literal marker, not a format slot. Format leaves it untouched.
            defaultStrings.Add(QMOnPhone, "<Someone> is on the phone" );
            defaultStrings.Add(QMSomeoneCalled, "<Someone> called" );
            defaultStrings.Add(QMPleaseCallBack, "<Someone> called Please call back" );
            // The trailing space leaves room for the park location that the caller appends.
            defaultStrings.Add(QMParkedAt, "You have a call parked at " );
            defaultStrings.Add(QMSomeoneToSeeYou, "<Someone> is here to see you" );
            defaultStrings.Add(QMLookingForYou, "<Someone> is looking for you" );
            defaultStrings.Add(QMLateForMeeting, "You are late for a meeting" );

            defaultStrings.Add(PmCaller, "Caller: <Name>" );
            // <Name> is literal text, like <Someone> in the quick-message defaults. Format leaves
            // it as it is.
            defaultStrings.Add(PmVisitor, "Visitor: <Name>" );
            // <l> is a literal marker, not a format slot.
            defaultStrings.Add(PmParkedAt, "Call Parked at <l>" );
            defaultStrings.Add(PmLate, "Late for a Meeting" );
            defaultStrings.Add(PmSend, "Send" );
            defaultStrings.Add(PmPark, Park );
            defaultStrings.Add(PmOK, OK );
            defaultStrings.Add(PmVm, "VM" );
            defaultStrings.Add(PmMsg, "Msg" );
            defaultStrings.Add(PmWait, "Wait" );
            defaultStrings.Add(PmDecline, "Decline" );
            defaultStrings.Add(PmNoShow, "NoShow" );

            defaultStrings.Add(CallLog_MsgBox1, "Delete {0} selected entries");
            defaultStrings.Add(CallLog_MsgBox2, "Performing this function will save the selected call records to the specified file and then delete it from the call log.  Are you sure you wish to proceed?" );
            defaultStrings.Add(DelCallLog, "Delete Call Log Entries");
            defaultStrings.Add(Archive_Log, "Archive/Delete from Call Log" );
            defaultStrings.Add(SetVisibleColumns, "Set Visible Columns" );
            defaultStrings.Add(View, View );
            defaultStrings.Add(Finish, Finish );
            defaultStrings.Add(Next, Next );
            // CallLog reads "Call Log" through the Call_Log value, which also serves as that key's
            // own default.
            defaultStrings.Add(CallLog, Call_Log );
            defaultStrings.Add(Date, Date );
            defaultStrings.Add(Time, Time );
            defaultStrings.Add(Inbound, Inbound );
            defaultStrings.Add(Outbound, Outbound );
            defaultStrings.Add(Direction, Direction );
            defaultStrings.Add(User, User );
            defaultStrings.Add(Duration, Duration );
            defaultStrings.Add(AudioFile, "Audio File" );
            defaultStrings.Add(Note, Note);

            defaultStrings.Add(Departments, Departments);
            defaultStrings.Add(New_Department, "New Department");

            defaultStrings.Add(Companies, Companies);
            defaultStrings.Add(New_Company, "New Company");

            defaultStrings.Add(DialMain, "Dial Main" );
            defaultStrings.Add(DialExt, "Dial Extension" );
            defaultStrings.Add(AddSpeed, "Add Speed Dial" );
            defaultStrings.Add(RemoveSpeed, "Remove Speed Dial" );
            defaultStrings.Add(SelectActions, "Select Visible Actions" );
            defaultStrings.Add(SelectRecipients, "Select Recipients" );
            defaultStrings.Add(Speed_MsgBox1, "Are you sure you want to remove speed dial {0}?" );
            defaultStrings.Add(Dir_MsgBox1, "Are you sure you want to delete entry {0}?" );
            defaultStrings.Add(Dir_MsgBox2, "Are you sure you want to delete {0} entries?" );
            defaultStrings.Add(Dir_MsgBox3, "Are you sure you want to delete alternate number {0}?" );
            defaultStrings.Add(Dir_MsgBox4, "Import file is not in the correct format." );
            defaultStrings.Add(Dir_MsgBox5, "CSV import file does not exist." );
            defaultStrings.Add(Dir_MsgBox6 , "You must specify an export file." );
            defaultStrings.Add(Dir_MsgBox7, "Imported {0} entries" );
            defaultStrings.Add(Dir_MsgBox8, "Department {0} already exists." );
            defaultStrings.Add(Dir_MsgBox9, "Company {0} already exists" );
            defaultStrings.Add(Dir_MsgBox10, "Duplicate Name Specified" );
            defaultStrings.Add(SelectFields, "No Fields Selected" );
            defaultStrings.Add(NoFieldsChosen, "You must select fields for mapping." );
            defaultStrings.Add(DelDirEntry, "Delete Directory Item" );
            defaultStrings.Add(DeleteAlternate, "Delete Alternate" );
            defaultStrings.Add(BadCSVFormat, "Bad File Format" );
            defaultStrings.Add(FileNotFound, "File Not Found" );
            defaultStrings.Add(ImportComplete, "Contact Import Complete" );
            defaultStrings.Add(DuplicateName, "Duplicate Name" );
            defaultStrings.Add(SelectDirCols, "Select Visible Columns" );
            defaultStrings.Add(Personal, Personal);
            defaultStrings.Add(Contacts, Contacts);
            defaultStrings.Add(Directory, Directory);
            defaultStrings.Add(Export_Contacts, "Export Contacts");

            defaultStrings.Add(Main, Main );
            defaultStrings.Add(Home, Home );
            defaultStrings.Add(Business, Business );
            defaultStrings.Add(Mobile, Mobile );
            defaultStrings.Add(Cellular, Cellular );
            defaultStrings.Add(Fax, Fax );
            defaultStrings.Add(Data, Data );
            defaultStrings.Add(Car_Phone, Car_Phone );
            defaultStrings.Add(Lab, Lab );
            defaultStrings.Add(Conference_Room, "Conference Room" );
            defaultStrings.Add(Pager, Pager);
            defaultStrings.Add(Home_Office, "Home Office" );
            defaultStrings.Add(Remote_Office, "Remote Office" );
            defaultStrings.Add(Branch_Office, "Branch Office" );
            defaultStrings.Add(DuplicateContact, "Contact Entry Exists" );
            defaultStrings.Add(DuplicateContactPrompt, "An entry already exists for extension {0}.  Would you like to replace the existing entry?" );

            defaultStrings.Add(Temporary, Temporary );

            defaultStrings.Add(General, General );
            // Personal_Greeting maps to itself, the spaced value "Personal Greeting", so no
            // underscore is involved in its English default.
            defaultStrings.Add(Personal_Greeting, Personal_Greeting );
            defaultStrings.Add(Playback, Playback );
            defaultStrings.Add(Tool_Buttons, Tool_Buttons );
            defaultStrings.Add(Screen_Pop, Screen_Pop );
            defaultStrings.Add(Shortcuts, Shortcuts );
            defaultStrings.Add(Dialing_Rules, Dialing_Rules );
            defaultStrings.Add(Telephony_Settings, Telephony_Settings );
            defaultStrings.Add(Telephony_Features, Telephony_Features );
            // QuickMsg needs an explicit default because its key has neither spaces nor
            // underscores from which "Quick Message" could come.
            defaultStrings.Add(QuickMsg, "Quick Message" );
            defaultStrings.Add(Notification_Settings, Notification_Settings );
            defaultStrings.Add(Trunk_Settings, Trunk_Settings );
            defaultStrings.Add(Video_Settings, Video_Settings );
            defaultStrings.Add(Call_Log, Call_Log );
            defaultStrings.Add(Active_Call_List, Active_Call_List );
            defaultStrings.Add(DuplicateAccelerator, "Duplicate Accelerator Key Not Allowed" );
            defaultStrings.Add(InvalidHotKey, "Invalid Hot Key" );
            defaultStrings.Add(VideoSettingsError, "Unable to update video settings at this time.");

            defaultStrings.Add(MsgFromFmt, "Message From {0}" );
            defaultStrings.Add(UnableToReply, "Unable to deliver the reply" );
            defaultStrings.Add(NoResponse, "No response" );

            defaultStrings.Add(First_Name, "First Name" );
            defaultStrings.Add(Last_Name, "Last Name" );
            defaultStrings.Add(Primary_Number, "Primary Phone" );
            defaultStrings.Add(E_Mail, "E-Mail" );
            defaultStrings.Add(Company_Name, "Company Name" );
            defaultStrings.Add(Street_Address, "Street Address" );
            defaultStrings.Add(State_Province, "State/Province" );
            // Postal_Code defaults to "Postal/Zip Code", while PostalCode, near the start,
            // defaults to "Postal Code". These are different keys with different English text.
            defaultStrings.Add(Postal_Code, "Postal/Zip Code" );
            defaultStrings.Add(Home_Phone, "Home Phone" );
            defaultStrings.Add(Business_Phone, "Business Phone" );
            defaultStrings.Add(Mobile_Phone, "Mobile Phone" );
            defaultStrings.Add(Cellular_Phone, "Cellular Phone" );
            defaultStrings.Add(Conf_Room_Phone, "Conference Room Phone" );
            defaultStrings.Add(Temporary_Phone, "Temporary Phone" );

            defaultStrings.Add(PhMsg_MsgBox1, "No recipient specified." );
            defaultStrings.Add(PhMsg_MsgBox2, "No message specified." );
            defaultStrings.Add(NoDestination, "No Destination Selected" );
            defaultStrings.Add(NoMessage, "No Message Selected" );

            defaultStrings.Add(QMsg_MsgBox1, "Unable to deliver the message.");
            defaultStrings.Add(QMsgSend, "Quick Message Send" );
            defaultStrings.Add(QMsg_MsgBox2, "Unable to re-establish connection to server." );
            defaultStrings.Add(QMsg_MsgBox3, "Unable to connect to the Quick Message service.");
            defaultStrings.Add(QMsg_MsgBox4, "Quick Message must be re-started for the new settings to take effect.");
            defaultStrings.Add(QMsg_ResumeFail, "Resume Failure" );
            defaultStrings.Add(QMsg_Error, "Quick Message Service Error");
            defaultStrings.Add(QMsg_Settings, "Quick Message Settings" );

            defaultStrings.Add(Setup_MsgBox1, "Please enter a Server Name." );
            defaultStrings.Add(Setup_MsgBox2, "Please enter a valid Server Address." );
            defaultStrings.Add(Setup_MsgBox3, "Please enter a valid TCP/IP Port." );

            defaultStrings.Add(User_MsgBox1, "User name cannot be blank." );
            defaultStrings.Add(Greet_MsgBox1, "Unable to play audio file" );
            // The format requirement is fixed text inside the sentence, not a slot, and Format
            // leaves it unchanged.
            defaultStrings.Add(BadWave, "Wave file format must be PCM 8000Hz, 16 Bit, Mono" );

            defaultStrings.Add(GreetingFormat, "Greeting Format" );
            defaultStrings.Add(Pop_MsgBox1, "Local TCP Port for the Plug-in listener");
            defaultStrings.Add(Pop_MsgBox2, "Unable to setup Outlook Contacts Folder" );
            defaultStrings.Add(AddUser, "Add User" );
            defaultStrings.Add(PlayFailed, "Playing Greeting Failed" );
            defaultStrings.Add(EnterPort, "Enter TCP Port" );
            defaultStrings.Add(OutlookFailed, "Outlook Setup Failed" );

            defaultStrings.Add(Splash_MsgBox1, "Please enter a valid extension." );
            defaultStrings.Add(Splash_MsgBox2, "Please enter the correct password." );
            defaultStrings.Add(Splash_MsgBox3, "User is not authorized to run Attendant." );
            defaultStrings.Add(Splash_MsgBox4, "Please enter a valid login." );
            defaultStrings.Add(Splash_MsgBox5, "We were unable to establish a connection with the service." );
            defaultStrings.Add(Connection_Error, "Connection Error" );
            defaultStrings.Add(MoreInfo, "More information needed" );

            defaultStrings.Add(LicenseError, "License Error" );
            defaultStrings.Add(License_MsgBox1, "Please enter in the Stock Number." );
            defaultStrings.Add(License_MsgBox2, "Please enter in the Feature Key." );
            defaultStrings.Add(License_MsgBox3, "Please enter in the Serial Number." );
            defaultStrings.Add(License_MsgBox4, "Please enter in your Channel Partner ID." );
            defaultStrings.Add(License_MsgBox5, "Please enter in your Dealer ID." );
            defaultStrings.Add(License_MsgBox6, "The generated hardware key is empty." );
            defaultStrings.Add(License_MsgBox7, "This Channel Partner ID is not registered in our system." );
            defaultStrings.Add(License_MsgBox8, "This Dealer/Associate ID is not registered in our system." );
            defaultStrings.Add(License_MsgBox9, "The generated key conflicts with a previous registration." );
            defaultStrings.Add(License_MsgBox10, "The Stock Number/Feature Key is not registerd within our system." );
            defaultStrings.Add(License_MsgBox11, "The Product Number/Serial Number is not registerd within our system." );
            defaultStrings.Add(License_MsgBox12, "Licensing database is unavailable.  Please try again later." );
            defaultStrings.Add(License_MsgBox13, "Licensing Server is down temporarily.  Please try again later." );
            defaultStrings.Add(License_MsgBox14, "Unable to perform upgrade.  Please contact customer service." );
            defaultStrings.Add(License_MsgBox15, "No license seats are available on the server.  You must purchase additional licenses." );
            defaultStrings.Add(License_MsgBox16, "The application is registered against a different server." );
            defaultStrings.Add(License_MsgBox17, "The application was unable to perform the upgrade. Invalid key specified." );

            defaultStrings.Add(AddinStatus, "Status: {0}");
            // DialName and OutlookDial have identical defaults, and CallName and OutlookCall do
            // too.
            defaultStrings.Add(DialName, "Telvora Dial");
            defaultStrings.Add(CallName, "Telvora Call");
            defaultStrings.Add(Addin_Name, "Telvora Add-In");
            defaultStrings.Add(Outlook_Running, "The Outlook application must be closed to complete the installation.");

            defaultStrings.Add(OutlookBusiness, "Business: {0}");
            defaultStrings.Add(OutlookBusiness2, "Business 2: {0}");
            defaultStrings.Add(OutlookCar, "Car: {0}");
            defaultStrings.Add(OutlookHome, "Home: {0}");
            defaultStrings.Add(OutlookHome2, "Home 2: {0}");
            defaultStrings.Add(OutlookMobile, "Mobile: {0}");
            defaultStrings.Add(OutlookOther, "Other: {0}");
            defaultStrings.Add(OutlookPrimary, "Primary: {0}");
            // The key is "OutlookOnLine" with a capital L, but the English default is "Online".
            defaultStrings.Add(OutlookOnLine, "Online" );
            defaultStrings.Add(OutlookTrialExpired, "Trial Period Expired" );
            defaultStrings.Add(OutlookOffline, "Offline" );

            defaultStrings.Add(PopPrefsTitle, "{0} Telephony Settings");
            defaultStrings.Add(EndCall, "End Call" );
            defaultStrings.Add(OutlookDial, "Telvora Dial" );
            defaultStrings.Add(OutlookCall, "Telvora Call" );
            defaultStrings.Add(OutlookTransfer, "Telvora Transfer" );
            defaultStrings.Add(OutlookConference, "Telvora Conference" );
            defaultStrings.Add(OutlookSpeedDial, "Telvora Add to Speed Dial" );
            defaultStrings.Add(OutlookWrongType, "You must choose a contact folder for the search.");
            defaultStrings.Add(OutlookInvalidFolder, "Invalid Folder Type" );
            defaultStrings.Add(OutlookConnectFailed, "Outlook Connect Failed" );
            defaultStrings.Add(OutlookUnavailable, "Unable to connect to Outlook." );
            #endregion

            #region Features
            // The key Background_Music itself gets no entry in this list. A lookup of "Background
            // Music" with no resource prints "Missing token" and returns the key unchanged,
            // because it has no underscores.
            defaultStrings.Add(Barge_In, Barge_In);
            defaultStrings.Add(BargeIn1, BargeIn1 );
            defaultStrings.Add(Call_Forwarding, Call_Forwarding );
            defaultStrings.Add(Camp_On, Camp_On );
            defaultStrings.Add(Camp_On_Cancel , Camp_On_Cancel );
            defaultStrings.Add(CampOn1, CampOn1 );
            defaultStrings.Add(Directed_Call_Pickup, Directed_Call_Pickup );
            defaultStrings.Add(Do_Not_Disturb, Do_Not_Disturb );
            defaultStrings.Add(Door_Box, Door_Box );
            defaultStrings.Add(Trunk_Access, Trunk_Access );
            defaultStrings.Add(Force_Trunk_Disconnect, Force_Trunk_Disconnect );
            defaultStrings.Add(General_Message, General_Message );
            defaultStrings.Add(Group_Call_Pickup, Group_Call_Pickup );
            defaultStrings.Add(Pickup_Other_Group, Pickup_Other_Group );
            defaultStrings.Add(Call_Pickup_Specific_Group, Call_Pickup_Specific_Group );
            defaultStrings.Add(Last_Number_Redial, Last_Number_Redial );
            defaultStrings.Add(External_Meet_Me_Page_Join, External_Meet_Me_Page_Join );
            defaultStrings.Add(Internal_Meet_Me_Page_Join, Internal_Meet_Me_Page_Join );
            defaultStrings.Add(Message_Waiting_Set, Message_Waiting_Set );
            defaultStrings.Add(Message_Waiting_Reset, Message_Waiting_Reset );
            defaultStrings.Add(Night_Service, Night_Service );
            defaultStrings.Add(Offhook_Signaling, Offhook_Signaling );
            defaultStrings.Add(External_Page, External_Page );
            defaultStrings.Add(Internal_Page, Internal_Page );
            defaultStrings.Add(Combined_Page, Combined_Page );
            defaultStrings.Add(Select_Custom_Message, Select_Custom_Message );
            defaultStrings.Add(Select_Ring_Tone, Select_Ring_Tone );
            defaultStrings.Add(Voice_Mail, Voice_Mail );
            defaultStrings.Add(Voice_Mail_Transfer, Voice_Mail_Transfer );
            defaultStrings.Add(Voice_Over, Voice_Over );
            defaultStrings.Add(VoiceOver1, VoiceOver1 );
            defaultStrings.Add(Park, Park );
            defaultStrings.Add(Unpark, Unpark );
            // For example, Format of this text with 3 gives "CO3".
            defaultStrings.Add(CO, "CO{0}");
            defaultStrings.Add(ICM, ICM );
            #endregion
            #region Phone
            // Label layout for keys: the tip separates its two parts with a space, while the label
            // joins them directly. For example, "LK" and "5" give "LK 5" and "LK5".
            defaultStrings.Add(KeyTipFormat, "{0} {1}");
            defaultStrings.Add(KeyLabelFormat, "{0}{1}");
            defaultStrings.Add(LineFmt, "Line: {0}");
            defaultStrings.Add(TrunkFmt, "Trunk {0}");
            defaultStrings.Add(StatusFmt, "Status: {0}");
            defaultStrings.Add(DurationFmt, "Duration: {0}");
            defaultStrings.Add(PositionFmt, "Position: {0}");
            defaultStrings.Add(LengthFmt, "Length: {0}");
            defaultStrings.Add(PageFmt, "Page {0}");
            defaultStrings.Add(CallFrom, "Call From {0}");
            defaultStrings.Add(TalkingTo, "Talking To {0}");
            // Incoming, Dialing, Connected and Unknown map to themselves and are reused as
            // defaults by the Rtc and Presence keys.
            defaultStrings.Add(Incoming, Incoming);
            defaultStrings.Add(Dialing, Dialing);
            defaultStrings.Add(Connected, Connected);
            defaultStrings.Add(Unknown, Unknown);
            defaultStrings.Add(TogglePhoneImage, "Phone Image");
            #endregion
            #region TelUtil
            // The entries run from ErrorCode40203 to ErrorCode4027D, and the ErrorCode408xx keys
            // of the same region are not added.
            defaultStrings.Add( ErrorCode40203, "Invalid User ID or Password.  Please check and try again.");
            defaultStrings.Add( ErrorCode40204, "Can not establish connection to the phone system.  Please check network connection and IP settings.");
            defaultStrings.Add( ErrorCode40205, "System Error!  Please contact your phone system administrator.");
            defaultStrings.Add( ErrorCode40202, "Override Login failed.");
            defaultStrings.Add( ErrorCode40221, "Can not establish connection to the CTI server.  Please check network connection and IP settings.");
            defaultStrings.Add( ErrorCode40222, "The telephone number provided is already in use.");
            defaultStrings.Add( ErrorCode4020A, "Login Mode mismatch.  Please make sure the setting you provided matches with that on the phone system.");
            defaultStrings.Add( ErrorCode4020B, "Override Login Failed.   The phone you are trying to override may be busy. Please retry after some time.");
            defaultStrings.Add( ErrorCode4020F, "Can not use the specified phone type.");
            defaultStrings.Add( ErrorCode40270, "Login Override at other location.  You have been automatically logged out.");
            defaultStrings.Add( ErrorCode40272, "Login Failed.  Another phone may be using this extension number.");
            defaultStrings.Add( ErrorCode40273, "Login Failed for the specified extension number.");
            defaultStrings.Add( ErrorCode40274, "There is no available port in the system.(Port full)");
            defaultStrings.Add( ErrorCode40275, "This terminal type is not supported in this system.");
            defaultStrings.Add( ErrorCode40276, "There is no available port license.");
            defaultStrings.Add( ErrorCode40277, "The extension number you specified could not be found in this system.");
            defaultStrings.Add( ErrorCode40279, "This PC is already registered for previous versions of soft phone or other application.");
            defaultStrings.Add( ErrorCode4027A, "The extension number you specified is not programmed in this system.");
            defaultStrings.Add( ErrorCode4027B, "Override Login failed.  You can not override this phone.");
            defaultStrings.Add( ErrorCode4027C, "The specified extension number already in use.");
            defaultStrings.Add( ErrorCode4027D, "Login could not be completed.  System busy.");
            #endregion
            #region DataConferenceErrorCodes
            // Each data-conference code maps to a fixed phrase with no slot.
            defaultStrings.Add( ErrorCode40851, "Maximum invitation limit exceeded");
            defaultStrings.Add( ErrorCode40852, "The invited party did not respond");
            defaultStrings.Add( ErrorCode40853, "Invitation send failure");
            defaultStrings.Add( ErrorCode40854, "Invitation reply refusal failed");
            defaultStrings.Add( ErrorCode40855, "Invitation reply acceptance failed");
            defaultStrings.Add( ErrorCode40856, "Add member failure");
            defaultStrings.Add( ErrorCode40857, "Get member list failure");
            defaultStrings.Add( ErrorCode40858, "Keep alive error with invitation request");
            defaultStrings.Add( ErrorCode40859, "Data Conference GUI Error");
            defaultStrings.Add( ErrorCode4085A, "Data Conference GUI process start failure");
            defaultStrings.Add( ErrorCode4085B, "Data Conference GUI process end error");
            defaultStrings.Add( ErrorCode4085C, "Data Conference GUI member deletion failure");
            // The \" escapes put quotes around the inserted error text.
            defaultStrings.Add( DataConfGenError, "The following error occured \"{0}\"");
            // {0} and {1} are the two parts the caller supplies, and the single quotes stay in the
            // text.
            defaultStrings.Add( DataConfPartyError, "The following error occured in '{0}', '{1}'");
            // The "0x" prefix is literal, so the caller supplies the code already in hex. For
            // example, "1F" gives "0x1F".
            defaultStrings.Add( DataConfStartError, "Unable to start Data Conference: 0x{0}" );
            defaultStrings.Add( DataConfAddError, "Unable to add member to Data Conference: 0x{0}" );
            defaultStrings.Add( RemoveData, "Remove Data" );
            defaultStrings.Add( RemoveDataPrompt, "Would you like to remove all of the associated data files?");
            #endregion
            #region Presence
            defaultStrings.Add( PresenceAssistant, Assistant );
            defaultStrings.Add( PresenceBusinessTravel, "Business Travel");
            defaultStrings.Add( PresenceConflictCaption, "Appointment conflict detected");
            defaultStrings.Add( PresenceContactMethod, "Forward Calls To:");
            defaultStrings.Add( PresenceDirectoryNotFound, "Unable to contact the Directory Service.");
            defaultStrings.Add( PresenceDoNotForwardPhone, "Do Not Forward Phone");
            defaultStrings.Add( PresenceEventConflict, "Conflicting appointment {0}.  Would you like to edit the original appointment");
            defaultStrings.Add( PresenceFwdTo, "FWD to: {0}");
            defaultStrings.Add( PresenceGoneForTheDay, "Gone for the Day");
            defaultStrings.Add( PresenceImageError, "Error loading image file {0}");
            defaultStrings.Add( PresenceImgErrCaption, "Load Image Error");
            defaultStrings.Add( PresenceInMeeting, "In a Meeting");
            defaultStrings.Add( PresenceInTheOffice, "In the Office");
            defaultStrings.Add( PresenceLocation, "Presence Location");
            defaultStrings.Add( PresenceOnVacation, "On Vacation");
            defaultStrings.Add( PresenceOutlookConflict, "Conflicting Outlook appointment {0} detected.  The times have been adjusted to avoid the overlap.");
            defaultStrings.Add( PresenceOutOfOffice, "Out of the Office");
            defaultStrings.Add( PresenceOutToLunch, "Out to Lunch");
            // PresenceReturn needs Format with a time. PresenceReturnTime below is its fixed
            // caption.
            defaultStrings.Add( PresenceReturn, "Return: {0}");
            defaultStrings.Add( PresenceReturnTime, "Return Time");
            defaultStrings.Add( PresenceServerNotFound, "Unable to contact the Presence Server.");
            defaultStrings.Add( PresenceSetDetails, "Set Details");
            defaultStrings.Add( PresenceSetFuturePresenceFor, "Schedule Presence for {0}");
            defaultStrings.Add( PresenceSetPresenceFor, "Set Presence for {0}");
            defaultStrings.Add( PresenceSick, "Sick");
            defaultStrings.Add( PresenceState, "Presence Status");
            defaultStrings.Add( PresenceSupervisor, "Supervisor" );
            defaultStrings.Add( PresenceTimeConflict, "Conflicting appointment detected.  The times have been adjusted to avoid the overlap.");
            defaultStrings.Add( PresenceUnavailable, "Unavailable" );
            defaultStrings.Add( PresenceUnknown, Unknown );
            defaultStrings.Add( PresenceUserDefined1, "User Defined 1" );
            defaultStrings.Add( PresenceUserDefined2, "User Defined 2" );
            defaultStrings.Add( PresenceUserDefined3, "User Defined 3" );
            defaultStrings.Add( PresenceUserDefined4, "User Defined 4" );
            defaultStrings.Add( PresenceViewEvents, "Presence Scheduler");
            defaultStrings.Add( PresenceOutlookEvent, "This presence event is associated with an Outlook Calender appointment.  Please use Outlook to update the presence settings.");
            defaultStrings.Add( OutlookAppointment , "Outlook Appointment");
            defaultStrings.Add( RegisterHighlightedDialHotkeyFailed, "Failed to register the Highlighted Dial hotkey." );
            defaultStrings.Add( RegisterHotkeyFailed, "Unable to register hotkey." );
            defaultStrings.Add( HotkeyInUse, "Hotkey {0} is already in use.");
            defaultStrings.Add( HighlightedDialEnabled, "Highlight Dial feature enabled.");
            defaultStrings.Add( HighlightedDialDisabled, "Highlight Dial feature disabled.");
            defaultStrings.Add( CurrentExtension, "Current Extension: {0}");
            // The colon in "CallTo: Setup" is only in the default. The key is "CallTo_Setup".
            defaultStrings.Add( CallTo_Setup, "CallTo: Setup");
            defaultStrings.Add( Highlight_Dial, "Highlight Dial");
            defaultStrings.Add( XL_Meeting, "XL Meeting" );
            #endregion
            #region ScreenPop
            #endregion
            #region AppPro
            defaultStrings.Add( DataConference, "Data Conference");
            // DataConf maps to its own value, so the English text stays "DataConf" with no space.
            defaultStrings.Add( DataConf, DataConf );
            defaultStrings.Add( DataConfStartFailed, "Unable to start Data Conference to {0}" );
            defaultStrings.Add( DataConfAddFailed, "Unable to send Data Conference invite to {0}" );
            defaultStrings.Add( IM, IM );
            defaultStrings.Add( CUSTOM_WINDOW, "Custom Window" );
            #endregion
            defaultStrings.Add(ToggleCustomWindow, "Custom Window");
            // Format with 3 gives "Group3". Passing a name instead of a number would give, for
            // example, "GroupX".
            defaultStrings.Add(CUSTOM_GROUP_NAME_DEFAULT, "Group{0}");
            defaultStrings.Add(InvalidGroupName, "The name {0} is reserved.");

            defaultStrings.Add(MAX_FUNCTIONS_DEFINED, "{0} already has the maximum number of functions assigned.");
            defaultStrings.Add(KEY_INFORMATION, "Key Information");
            defaultStrings.Add(KEY_NAME, "Key Name:");
            defaultStrings.Add(KEY_TYPE, "Key Type:");
            defaultStrings.Add(FUNCTION, "Function:");
            // For example, Format("LK-{0}", 12) gives "LK-12", and ADMxx and DSSxxx give "ADM-12"
            // and "DSS-12".
            defaultStrings.Add(LKxx, "LK-{0}");
            defaultStrings.Add(ADMxx, "ADM-{0}");
            defaultStrings.Add(DSSxxx, "DSS-{0}");
            defaultStrings.Add(OVERLAP_ERROR_TEXT, "The selected key has already been registered.");
            defaultStrings.Add(OVERLAP_ERROR_CAPTION, "Overlap error");
            // APPLICATION_NAME's default is the same text as LicenseValue_JP's and
            // LicenseValue_B's defaults, but under its own key.
            defaultStrings.Add(APPLICATION_NAME, "PC Phone");
            #region networks
            defaultStrings.Add(_COMPANY_NAME, "Telvora-i" );
            // The default is a file name and not display text, so it is not spaced out or
            // decorated.
            defaultStrings.Add(DOCKING_XML, "Docking.xml" );
            #endregion
            #region UserPackage
            // The pairs map two spellings of the forward settings to each other: the mixed-case
            // keys give upper-case names, and the upper-case keys give mixed-case names. Both
            // directions must be changed together.
            defaultStrings.Add(_DoNotForward, "DO_NOT_FORWARD");
            // _ForwardImmediate maps to "FORWARD", and _FORWARD maps back to "ForwardImmediate".
            // Both halves must change together.
            defaultStrings.Add(_ForwardImmediate, "FORWARD");
            defaultStrings.Add(_DoNotDisturb, "DND");
            defaultStrings.Add(_ForwardBothRinging, "FORWARD_BOTH_RINGING");
            defaultStrings.Add(_FORWARD_BOTH_RINGING, "ForwardBothRinging");
            defaultStrings.Add(_DoNotChangeForward, "DO_NOT_CHANGE_FORWARD");
            defaultStrings.Add(_DO_NOT_CHANGE_FORWARD, "DoNotChangeForward");
            defaultStrings.Add(_DO_NOT_FORWARD, "DoNotForward" );
            defaultStrings.Add(_FORWARD, "ForwardImmediate" );
            // _DND maps to the text "DoNotDisturb", the constant's value, and not to the display
            // text "Do Not Disturb".
            defaultStrings.Add(_DND, DoNotDisturb );
            #endregion
            #region CompanyPackage
            defaultStrings.Add(NO_COMPANY_ID, "Please provide the Company ID");
            defaultStrings.Add(NO_COMPANY_PASSWORD, "Please provide the Company Password");
            defaultStrings.Add(CONNECTION_TEST, "Attempting to connect...");
            defaultStrings.Add(COMPANY_UPDATE_PASS, "Company information updated.");
            defaultStrings.Add(COMPANY_UPDATE_FAIL, "Failed to update company information.");
            defaultStrings.Add(CREATE_SUBSCRIBER_PASS, "Subscriber created.");
            defaultStrings.Add(CREATE_SUBSCRIBER_FAIL, "Failed to create subscriber.");
            defaultStrings.Add(MOBILE_PRESENCE_LOGIN_ERROR, "Mobile Presence Login Error. Possibly invalid Company ID or Password. Please check and try again.");
            defaultStrings.Add(MOBILE_PRESENCE_MISSING_COMPANY, "Mobile Presence Login Error. Unknown Company ID. Please check and try again.");
            defaultStrings.Add(MOBILE_PRESENCE_SUSPENDED_ACCOUNT, "Mobile Presence Login Error. The account has been suspended.");
            defaultStrings.Add(MOBILE_PRESENCE_LOGIN_FAILURE, "Unable to connect to the Mobile Presence Server.");
            defaultStrings.Add(NO_COMPANY_NAME, "Please provide the company name.");
            defaultStrings.Add(NO_STREET, "Please provide the street address.");
            defaultStrings.Add(NO_CITY, "Please provide the city.");
            defaultStrings.Add(NO_STATE, "Please provide the state.");
            defaultStrings.Add(NO_ZIP, "Please provide the zip code.");
            defaultStrings.Add(NO_CONTACT_NAME, "Please provide the emergency contact name.");
            defaultStrings.Add(NO_CONTACT_EMAIL, "Please provide the emergency contact email address.");
            // OK maps to itself. PmOK and QMOK reuse the same value.
            defaultStrings.Add(OK, OK );
            // UMSetup
            defaultStrings.Add(BAD_FILENAME, "Invalid file name");
            defaultStrings.Add(DUPLICATE_PROFILE_NAME, "A Profile currently exists with the specified name. Do you want to replace the existing profile?");
            // The trailing newline lets the caller append the failure detail on its own line.
            defaultStrings.Add(PROFILE_SAVE_FAILED, "Shared Services failed to save the profile: \n");
            defaultStrings.Add(PROFILE_DELETE_FAILED, "Shared Services failed to delete the profile: \n");
            defaultStrings.Add(PROFILE_WARNING, "Applying this Profile will replace all of the current Desktop Suite settings with the saved configuration.");
            defaultStrings.Add(PROFILE_ERROR, "Unable to retrieve the Profile, no changes have been made to the current configuration.");
            defaultStrings.Add(APPLY_PROFILE, "Apply Profile");
            defaultStrings.Add(NO_FLASH1, "Adobe(R) Flash(R) Player is not installed on this PC.");
            defaultStrings.Add(NO_FLASH2, "Installation of Desktop Suite will finish after clicking the 'OK' button, but you cannot use Data Meeting on this PC until you install the Adobe(R) Flash(R) Player.");
            defaultStrings.Add(NO_FLASH3, "If you want to use Data Meeting please download and install the Adobe(R) Flash(R) Player from the Adobe Systems Web site.");
            defaultStrings.Add(NO_FLASH4, "* Please install the Addobe(R) Flash(R) Player for Internet Explorer.  Data Meeting may not work with Adobe(R) Flash(R) Player for other browsers.");
            defaultStrings.Add(NO_FLASH5, "You could not start Data Meeting because Adobe(R) Flash(R) Player is not installed on this PC.");
            defaultStrings.Add(NO_FLASH6, "You were invited to a Data Meeting, but Data Meeting cannot start because Adobe(R) Flash(R) Player is not installed on this PC.");
            #endregion
            defaultStrings.Add(ACD, ACD );
            // LESS_THAN and MORE_THAN are keyed by "Less_Than" and "More_Than" and show the spaced
            // forms.
            defaultStrings.Add(LESS_THAN, "Less Than" );
            defaultStrings.Add(MORE_THAN, "More Than" );

            defaultStrings.Add(BREAK, BREAK );
            defaultStrings.Add(ACDOUT, "OUT" );
            defaultStrings.Add(IDLE, IDLE );
            defaultStrings.Add(BUSY, BUSY );
            defaultStrings.Add(WRAP, WRAP );
            defaultStrings.Add(NON_ACD, "NON ACD" );
            defaultStrings.Add(NOANSWER, "NO ANSWER" );
            defaultStrings.Add(Emergency, Emergency );
            defaultStrings.Add(BREAKIN, BREAKIN );
            // ACD Admin UI
            defaultStrings.Add(AgentMonitor, "Agent Monitor");
            defaultStrings.Add(QueueMonitor, "Queue Monitor");
            // AcdMonitor
            defaultStrings.Add(AcdLoggedIn, "Logged In");
            defaultStrings.Add(AcdLoggedOut, "Logged Out");
            // The ACD monitor states read "Off Duty" and "Wrap-Up", not the BREAK and WRAP words.
            defaultStrings.Add(AcdBreak, "Off Duty");
            defaultStrings.Add(AcdWrap, "Wrap-Up");

            defaultStrings.Add(ACD_Agent, "ACD Agent");
            defaultStrings.Add(ABANDONED_CALLS, "Abandoned Calls");
            defaultStrings.Add(SelectAgents, "Select Agents");
            defaultStrings.Add(SelectQueues, "Select Queues");

            defaultStrings.Add(FirstParty, "1st Party Call Control");
            defaultStrings.Add(ThirdParty, "3rd Party Call Control");
            // The default of ALPHA has only its first letter capitalized, "Alpha".
            defaultStrings.Add(ALPHA,"Alpha");
            // Two slots, for example a service name and the word "port".
            defaultStrings.Add(UNVERIFIABLE_PORT,"The {0} {1} could not be verified. Please check the port number set within the SL Desktop Suite and try again.");

            defaultStrings.Add(MP_INACTIVE, MP_INACTIVE);
            defaultStrings.Add(MP_MISSING, MP_MISSING);

            defaultStrings.Add(DEACTIVATE, "De-Activate");
            // ACTIVATE shows "Activate", while DEACTIVATE shows the hyphenated "De-Activate".
            defaultStrings.Add(ACTIVATE, "Activate");

            #region Feature desrciptions and captions
            // FeatureDesc00 shows "<None>", taken from the None default.
            defaultStrings.Add(FeatureDesc00, None);
            defaultStrings.Add(FeatureDesc01, "DSS/One Touch");
            defaultStrings.Add(FeatureCaption01, "DSS");
            defaultStrings.Add(FeatureDesc02, "Microphone");
            defaultStrings.Add(FeatureCaption02, "MIC");
            // The description takes the Do_Not_Disturb value "Do Not Disturb", while the caption
            // is a literal abbreviation.
            defaultStrings.Add(FeatureDesc03, Do_Not_Disturb);
            defaultStrings.Add(FeatureCaption03, "DND");
            defaultStrings.Add(FeatureDesc04, Background_Music);
            defaultStrings.Add(FeatureCaption04, "BGM");
            defaultStrings.Add(FeatureDesc05, Headset);
            defaultStrings.Add(FeatureCaption05, "HDST");
            // FeatureDesc06 holds a fuller text than the short "TRF" caption, and the two are
            // translated separately.
            defaultStrings.Add(FeatureDesc06, "Transfer (Tandem Trunking Unsupervised Conference)");
            defaultStrings.Add(FeatureCaption06, "TRF");
            defaultStrings.Add(FeatureDesc07, Conference);
            defaultStrings.Add(FeatureCaption07, "CNF");
            defaultStrings.Add(FeatureDesc08, "Incoming Caller ID List");
            defaultStrings.Add(FeatureCaption08, "CID");
            defaultStrings.Add(FeatureDesc09, "Night Mode Switching");
            defaultStrings.Add(FeatureCaption09, "NIGHT");
            defaultStrings.Add(FeatureDesc10, "Call Forward Immediate");
            defaultStrings.Add(FeatureCaption10, "CF ALL");
            defaultStrings.Add(FeatureDesc11, "Call Forward Busy");
            defaultStrings.Add(FeatureCaption11, "CF BSY");
            defaultStrings.Add(FeatureDesc12, "Call Forward No Answer");
            defaultStrings.Add(FeatureCaption12, "CF NA");
            defaultStrings.Add(FeatureDesc13, "Call Forward Busy/No Answer");
            defaultStrings.Add(FeatureCaption13, "CF BNA");
            defaultStrings.Add(FeatureDesc14, "Call Forward Both Ring");
            defaultStrings.Add(FeatureCaption14, "CF RNG");
            defaultStrings.Add(FeatureDesc15, "Call Forward Follow-me");
            defaultStrings.Add(FeatureCaption15, "CF FME");
            defaultStrings.Add(FeatureDesc16, "Call Forward to Station");
            defaultStrings.Add(FeatureCaption16, "CF ICM");
            defaultStrings.Add(FeatureDesc17, "Call Forward to Device");
            defaultStrings.Add(FeatureCaption17, "CF DEV");
            defaultStrings.Add(FeatureDesc18, "Text Message Setup");
            defaultStrings.Add(FeatureCaption18, "TXTMSG");
            defaultStrings.Add(FeatureDesc19, "External Group Paging");
            defaultStrings.Add(FeatureCaption19, "EXGRPG");
            defaultStrings.Add(FeatureDesc20, "External All Call Paging");
            defaultStrings.Add(FeatureCaption20, "EAGRPG");
            defaultStrings.Add(FeatureDesc21, "Internal Group Paging");
            defaultStrings.Add(FeatureCaption21, "INGRPG");
            defaultStrings.Add(FeatureDesc22, "Internal All Call Paging");
            defaultStrings.Add(FeatureCaption22, "INALPG");
            defaultStrings.Add(FeatureDesc23, "Meet-me Answer to Internal Paging Privacy Release");
            defaultStrings.Add(FeatureCaption23, "PRIRLS");
            defaultStrings.Add(FeatureDesc24, "Call Pickup for Own Group");
            defaultStrings.Add(FeatureCaption24, "CPICKG");
            // The parenthesized words are part of the default text.
            defaultStrings.Add(FeatureDesc25, "Call Pickup for Another Group (DIFFERENT GROUP)");
            defaultStrings.Add(FeatureCaption25, "CPICKD");
            defaultStrings.Add(FeatureDesc26, "Call Pickup for Specified Group");
            defaultStrings.Add(FeatureCaption26, "CPICKS");
            defaultStrings.Add(FeatureDesc27, "Common/Private Speed Dial");
            defaultStrings.Add(FeatureCaption27, "CP SPD");
            defaultStrings.Add(FeatureDesc28, "Group Speed Dial");
            defaultStrings.Add(FeatureCaption28, "GP SPD");
            defaultStrings.Add(FeatureDesc29, "Redial");
            defaultStrings.Add(FeatureCaption29, "REDIAL");
            defaultStrings.Add(FeatureDesc30, "Saved Number Redial");
            defaultStrings.Add(FeatureCaption30, "SVDIAL");
            defaultStrings.Add(FeatureDesc31, "Memo Dial");
            defaultStrings.Add(FeatureCaption31, "MMDIAL");
            defaultStrings.Add(FeatureDesc32, "Meet-me Conference");
            defaultStrings.Add(FeatureCaption32, "MMECNF");
            defaultStrings.Add(FeatureDesc33, "Off-hook Signaling (Call Waiting)");
            defaultStrings.Add(FeatureCaption33, "OHKSIG");
            defaultStrings.Add(FeatureDesc34, "Barge-in");
            defaultStrings.Add(FeatureCaption34, "BRG-IN");
            defaultStrings.Add(FeatureDesc35, "Camp-on/Callback");
            defaultStrings.Add(FeatureCaption35, "CPNCBK");
            defaultStrings.Add(FeatureDesc36, "Department Group Step Call");
            defaultStrings.Add(FeatureCaption36, "DPTSTP");
            defaultStrings.Add(FeatureDesc37, "Do Not Disturb/Call Forward Override Call");
            defaultStrings.Add(FeatureCaption37, "DNDORD");
            defaultStrings.Add(FeatureDesc38, "Message Waiting");
            defaultStrings.Add(FeatureCaption38, "MSG WT");
            defaultStrings.Add(FeatureDesc39, "Room Monitoring");
            defaultStrings.Add(FeatureCaption39, "RM MON");
            defaultStrings.Add(FeatureDesc40, "Handset Transmission Cut-off");
            defaultStrings.Add(FeatureCaption40, "HSTOFF");
            defaultStrings.Add(FeatureDesc41, "Secretary Call (Buzzer)");
            defaultStrings.Add(FeatureCaption41, "SECBUZ");
            defaultStrings.Add(FeatureDesc42, "Secretary Call (Manager)");
            defaultStrings.Add(FeatureCaption42, "SECMGR");
            defaultStrings.Add(FeatureDesc43, "Series Call");
            defaultStrings.Add(FeatureCaption43, "SERCAL");
            defaultStrings.Add(FeatureDesc44, "Common Hold");
            defaultStrings.Add(FeatureCaption44, "COMHLD");
            defaultStrings.Add(FeatureDesc45, "Exclusive Hold");
            defaultStrings.Add(FeatureCaption45, "EXCHLD");
            defaultStrings.Add(FeatureDesc46, "Department Group Logout");
            defaultStrings.Add(FeatureCaption46, "DPTGLO");
            defaultStrings.Add(FeatureDesc47, "Reverse Voice Over");
            defaultStrings.Add(FeatureCaption47, "RVOVR");
            defaultStrings.Add(FeatureDesc48, Voice_Over);
            defaultStrings.Add(FeatureCaption48, "VOVR");
            defaultStrings.Add(FeatureDesc49, "Call Redirect");
            defaultStrings.Add(FeatureCaption49, "REDIR");
            defaultStrings.Add(FeatureDesc50, "Account Code");
            defaultStrings.Add(FeatureCaption50, "ACCTCD");
            defaultStrings.Add(FeatureDesc51, "General Purpose Relay");
            defaultStrings.Add(FeatureCaption51, "GP RLY");
            defaultStrings.Add(FeatureDesc52, "Incoming Call Queuing Message Setup");
            defaultStrings.Add(FeatureCaption52, "ICQSET");
            defaultStrings.Add(FeatureDesc53, "Queuing Message Starting");
            defaultStrings.Add(FeatureCaption53, "QMSGST");
            defaultStrings.Add(FeatureDesc54, "External Call Forward by Doorphone");
            defaultStrings.Add(FeatureCaption54, "EXFDPH");
            defaultStrings.Add(FeatureDesc55, "Change Extension Name");
            defaultStrings.Add(FeatureCaption55, "CHEXTN");
            defaultStrings.Add(FeatureDesc56, "General Purpose LED Operation");
            defaultStrings.Add(FeatureCaption56, "LEDOPR");
            defaultStrings.Add(FeatureDesc57, "General Purpose LED Indication");
            defaultStrings.Add(FeatureCaption57, "LEDIND");
            defaultStrings.Add(FeatureDesc58, "Automatic Transfer to Department Group");
            defaultStrings.Add(FeatureCaption58, "ATRFGP");
            defaultStrings.Add(FeatureDesc59, "Delayed Transfer to Department Group");
            defaultStrings.Add(FeatureCaption59, "DTRFGP");
            defaultStrings.Add(FeatureDesc60, "DND Transfer to Department Group");
            defaultStrings.Add(FeatureCaption60, "DNDTGP");
            // These entries have an empty default, so GetString returns an empty string and not
            // the key-derived fallback. HasString also reports true for them.
            defaultStrings.Add(FeatureDesc61, "");
            defaultStrings.Add(FeatureCaption61, "");
            defaultStrings.Add(FeatureDesc63, "ISDN Outgoing Call Without Caller ID");
            defaultStrings.Add(FeatureCaption63, "CLIR");
            defaultStrings.Add(FeatureDesc64, "");
            defaultStrings.Add(FeatureCaption64, "");
            defaultStrings.Add(FeatureDesc65, "");
            defaultStrings.Add(FeatureCaption65, "");
            defaultStrings.Add(FeatureDesc66, "CTI Communication");
            defaultStrings.Add(FeatureCaption66, "CTLINK");
            defaultStrings.Add(FeatureDesc67, "DSPDB Mailbox");
            defaultStrings.Add(FeatureCaption67, "INMLB");
            defaultStrings.Add(FeatureDesc68, "DSPDB Voice Mail");
            defaultStrings.Add(FeatureCaption68, "INMAIL");
            defaultStrings.Add(FeatureDesc69, "DSPDB Conversation Recording Destination");
            defaultStrings.Add(FeatureCaption69, "INMRCD");
            defaultStrings.Add(FeatureDesc70, "DSPDB Automated Attendant for Extension");
            defaultStrings.Add(FeatureCaption70, "INMAAE");
            defaultStrings.Add(FeatureDesc71, "Change DSPDB Automated Attendant Message for Extension");
            defaultStrings.Add(FeatureCaption71, "INMCAA");
            defaultStrings.Add(FeatureDesc72, "Keypad Facility");
            defaultStrings.Add(FeatureCaption72, "KEYPD");
            defaultStrings.Add(FeatureDesc73, "Keypad Hold");
            defaultStrings.Add(FeatureCaption73, "KEYPDH");
            defaultStrings.Add(FeatureDesc74, "Keypad Retrieve");
            defaultStrings.Add(FeatureCaption74, "KEYPDR");
            defaultStrings.Add(FeatureDesc75, "Keypad Conference");
            defaultStrings.Add(FeatureCaption75, "KEYPDC");
            defaultStrings.Add(FeatureDesc76, "Application Key");
            defaultStrings.Add(FeatureCaption76, "APPKey");
            defaultStrings.Add(FeatureDesc77, "In-skin Voice Mail");
            defaultStrings.Add(FeatureCaption77, "VMS");
            defaultStrings.Add(FeatureDesc78, "In-skin Conversation Recording");
            defaultStrings.Add(FeatureCaption78, "VMSRCD");
            defaultStrings.Add(FeatureDesc79, "In-skin Automated Attendant");
            defaultStrings.Add(FeatureCaption79, "VMSAA");
            defaultStrings.Add(FeatureDesc80, "Tandem Ringing");
            defaultStrings.Add(FeatureCaption80, "TNDRNG");
            defaultStrings.Add(FeatureDesc81, "Automatic Tranfer to Transfer");
            defaultStrings.Add(FeatureCaption81, "TRKTRF");
            defaultStrings.Add(FeatureDesc82, "Dterm IP Call Log");
            defaultStrings.Add(FeatureCaption82, "CALLOG");
            defaultStrings.Add(FeatureDesc83, "In-skin Conversation Recording Options");
            defaultStrings.Add(FeatureCaption83, "RCDOPT");
            defaultStrings.Add(FeatureDesc84, "Drop Key");
            defaultStrings.Add(FeatureCaption84, "DRPKEY");
            defaultStrings.Add(FeatureDesc85, "Directory Dialing");
            defaultStrings.Add(FeatureCaption85, "DIRDL");
            defaultStrings.Add(FeatureDesc86, "Private Call Refuse");
            defaultStrings.Add(FeatureCaption86, "REJECT");
            defaultStrings.Add(FeatureDesc87, "Caller ID Refuse");
            defaultStrings.Add(FeatureCaption87, "REFUSE");
            defaultStrings.Add(FeatureDesc88, "DID Mode Switching");
            defaultStrings.Add(FeatureCaption88, "DIDSWT");
            defaultStrings.Add(FeatureDesc89, "Do-Not-Call Setup");
            defaultStrings.Add(FeatureCaption89, "NOCALS");
            defaultStrings.Add(FeatureDesc90, "Do-Not-Call Registration");
            defaultStrings.Add(FeatureCaption90, "NOCALR");
            defaultStrings.Add(FeatureDesc91, "Live Monitoring");
            defaultStrings.Add(FeatureCaption91, "LIVMON");
            defaultStrings.Add(FeatureDesc92, "Wake-up Call Indication");
            // The trailing space is part of the caption.
            defaultStrings.Add(FeatureCaption92, "WAKEUP ");
            defaultStrings.Add(FeatureDesc93, "Room Status Indication");
            defaultStrings.Add(FeatureCaption93, "RMSTAT");
            defaultStrings.Add(FeatureDesc94, "Call Operator");
            defaultStrings.Add(FeatureCaption94, "OPER");
            defaultStrings.Add(FeatureDesc95, "Page Switching");
            defaultStrings.Add(FeatureCaption95, "PGSWT");
            defaultStrings.Add(FeatureDesc96, "MCT Activation Key (Aust Only)");
            defaultStrings.Add(FeatureCaption96, "MCT");
            defaultStrings.Add(FeatureDesc97, "Doorphone Access");
            defaultStrings.Add(FeatureCaption97, "DPHACC");
            defaultStrings.Add(FeatureDesc98, "Message Waiting Indication");
            defaultStrings.Add(FeatureCaption98, "MSGWTI");
            defaultStrings.Add(FeatureDesc99, "Alternate Answer (ALT) Key");
            defaultStrings.Add(FeatureCaption99, "ALT");
            defaultStrings.Add(FeatureDesc_00, "ICM Key");
            defaultStrings.Add(FeatureCaption_00, "ICMKEY");
            defaultStrings.Add(FeatureDesc_01, "Trunk Key");
            defaultStrings.Add(FeatureCaption_01, "TRK");
            defaultStrings.Add(FeatureDesc_02, "Trunk Group Key");
            defaultStrings.Add(FeatureCaption_02, "TGP");
            defaultStrings.Add(FeatureDesc_03, "Virtual Extension Key");
            defaultStrings.Add(FeatureCaption_03, "VE");
            defaultStrings.Add(FeatureDesc_04, "Park Key");
            defaultStrings.Add(FeatureCaption_04, "PARK");
            // FeatureDesc_05 ends with a space after the closing parenthesis, and that space is
            // part of the text returned.
            defaultStrings.Add(FeatureDesc_05, "Hybrid Operation Key (Loop Key) ");
            defaultStrings.Add(FeatureCaption_05, "LOOP");
            defaultStrings.Add(FeatureDesc_06, "Trunk Access via Networking");
            defaultStrings.Add(FeatureCaption_06, "RTK");
            defaultStrings.Add(FeatureDesc_07, "Station Park Hold");
            defaultStrings.Add(FeatureCaption_07, "STPARK");
            defaultStrings.Add(FeatureDesc_08, "CAP Key");
            defaultStrings.Add(FeatureCaption_08, "CAP");
            defaultStrings.Add(FeatureDesc_10, "ACD Login/Logout");
            defaultStrings.Add(FeatureCaption_10, "ACDLOG");
            defaultStrings.Add(FeatureDesc_12, "ACD Emergency Call");
            defaultStrings.Add(FeatureCaption_12, "ACDEMG");
            defaultStrings.Add(FeatureDesc_13, "ACD Off-duty Mode");
            defaultStrings.Add(FeatureCaption_13, "ACDOFD");
            defaultStrings.Add(FeatureDesc_14, "ACD Operation Start/End");
            defaultStrings.Add(FeatureCaption_14, "ACDOPR");
            defaultStrings.Add(FeatureDesc_15, "ACD Terminal Speech Monitor");
            defaultStrings.Add(FeatureCaption_15, "ACDMON");
            defaultStrings.Add(FeatureDesc_16, "ACD Waiting");
            defaultStrings.Add(FeatureCaption_16, "ACDWT");
            defaultStrings.Add(FeatureDesc_17, "ACD Work Wrap-up Time");
            defaultStrings.Add(FeatureCaption_17, "ACDWRP");
            defaultStrings.Add(FeatureDesc_18, "ACD Overflow Control");
            defaultStrings.Add(FeatureCaption_18, "ACDOVR");
            defaultStrings.Add(FeatureDesc_19, "ACD Queue Status Display");
            defaultStrings.Add(FeatureCaption_19, "ACDSTA");
            // FeatureDesc_20 to FeatureDesc_29, their captions, and 102, 103 and 105 further down
            // also default to an empty string.
            defaultStrings.Add(FeatureDesc_20, "");
            defaultStrings.Add(FeatureCaption_20, "");
            defaultStrings.Add(FeatureDesc_21, "");
            defaultStrings.Add(FeatureCaption_21, "");
            defaultStrings.Add(FeatureDesc_22, "");
            defaultStrings.Add(FeatureCaption_22, "");
            defaultStrings.Add(FeatureDesc_23, "");
            defaultStrings.Add(FeatureCaption_23, "");
            defaultStrings.Add(FeatureDesc_24, "");
            defaultStrings.Add(FeatureCaption_24, "");
            defaultStrings.Add(FeatureDesc_25, "");
            defaultStrings.Add(FeatureCaption_25, "");
            defaultStrings.Add(FeatureDesc_26, "");
            defaultStrings.Add(FeatureCaption_26, "");
            defaultStrings.Add(FeatureDesc_27, "");
            defaultStrings.Add(FeatureCaption_27, "");
            defaultStrings.Add(FeatureDesc_28, "");
            defaultStrings.Add(FeatureCaption_28, "");
            defaultStrings.Add(FeatureDesc_29, "");
            defaultStrings.Add(FeatureCaption_29, "");
            defaultStrings.Add(FeatureDesc_30, "Call 1 Key");
            defaultStrings.Add(FeatureCaption_30, "CALL1");
            defaultStrings.Add(FeatureDesc_31, "Call 2 Key");
            defaultStrings.Add(FeatureCaption_31, "CALL2");
            defaultStrings.Add(FeatureDesc_32, "Warning Message");
            defaultStrings.Add(FeatureCaption_32, "WARMSG");
            defaultStrings.Add(FeatureDesc_33, "Sensor Mode");
            defaultStrings.Add(FeatureCaption_33, "SENSOR");
            // FeatureDesc101 opens the third numbered series. Its caption is a short upper-case
            // code like the other series.
            defaultStrings.Add(FeatureDesc101, "SIP trunk auto transfer setting button");
            defaultStrings.Add(FeatureCaption101, "IPATRF");
            defaultStrings.Add(FeatureDesc102, "");
            defaultStrings.Add(FeatureCaption102, "");
            defaultStrings.Add(FeatureDesc103, "");
            defaultStrings.Add(FeatureCaption103, "");
            defaultStrings.Add(FeatureDesc104, "Change Restriction Class");
            defaultStrings.Add(FeatureCaption104, "CHGRST");
            defaultStrings.Add(FeatureDesc105, "");
            defaultStrings.Add(FeatureCaption105, "");
            defaultStrings.Add(FeatureDesc106, "Power saving for powersave group");
            defaultStrings.Add(FeatureCaption106, "POWSAV");
            defaultStrings.Add(FeatureDesc107, "Fix Operation Mode");
            defaultStrings.Add(FeatureCaption107, "FIXOPS");
            #endregion
            // The titles of this set all share one short model text except WindowTitle_JP, which
            // adds a prefix.
            defaultStrings.Add(WindowTitle_JP, "Telvora DC550");
            defaultStrings.Add(ToolbarTitle_JP, "DC550");
            defaultStrings.Add(CompactTitle_JP, "DC550");
            defaultStrings.Add(PhoneTitle_JP, "DC550");
            defaultStrings.Add(AppName_JP, "DC550");

            // All five titles of this set share one text, so changing one default leaves the
            // others unchanged.
            defaultStrings.Add(ToolbarTitle_US, "UC Desktop Suite");
            defaultStrings.Add(WindowTitle_US, "UC Desktop Suite");
            defaultStrings.Add(CompactTitle_US, "UC Desktop Suite");
            defaultStrings.Add(PhoneTitle_US, "UC Desktop Suite");
            defaultStrings.Add(AppName_US, "UC Desktop Suite");

            // Only three titles are defined for this set, and AppName's text differs from the
            // toolbar and window texts.
            defaultStrings.Add(ToolbarTitle_SL1100, "SL DesktopSuite");
            defaultStrings.Add(WindowTitle_SL1100, "SL DesktopSuite");
            defaultStrings.Add(AppName_SL1100, "SL-Series Desktop Suite");

            defaultStrings.Add(ToolbarTitle_B, "UX Desktop");
            defaultStrings.Add(WindowTitle_B, "UX Desktop Suite");
            defaultStrings.Add(CompactTitle_B, "UX Desktop Suite");
            defaultStrings.Add(PhoneTitle_B, "UX Desktop Suite");
            defaultStrings.Add(AppName_B, "UX Desktop Suite");

            // The three tier names repeat across the suffix sets, with _US differing only in its
            // value tier.
            defaultStrings.Add(LicenseValue_US, "SP310");
            defaultStrings.Add(LicenseBasic_US, "PC Assistant");
            defaultStrings.Add(LicenseSuperior_US, "PC Attendant");
            defaultStrings.Add(LicenseValue_JP, "PC Phone");
            defaultStrings.Add(LicenseBasic_JP, "PC Assistant");
            defaultStrings.Add(LicenseSuperior_JP, "PC Attendant");
            defaultStrings.Add(LicenseValue_B, "PC Phone");
            defaultStrings.Add(LicenseBasic_B, "PC Assistant");
            defaultStrings.Add(LicenseSuperior_B, "PC Attendant");
            defaultStrings.Add(LicenseEnhanced, "Enhancement Bundle");
            defaultStrings.Add(LicenseShared, "with Shared Services");
            defaultStrings.Add(LicenseVMail, "InMail Integration");

            // The Inspector keys put the name before the action word, in {0}.
            defaultStrings.Add(InspectorDial, "{0} Dial");
            defaultStrings.Add(InspectorConf, "{0} Conference");
            defaultStrings.Add(InspectorTransfer, "{0} Transfer");
            defaultStrings.Add(AbandonedCallAlert, "Abandoned Call Alert");
            defaultStrings.Add(AbandonedCallAlerts, "Abandoned Call Alerts");
            defaultStrings.Add(ViewAbandonedCallList, "Click here to view the Abandoned Call List");
            defaultStrings.Add(CallbackDetailsFor, "Call Back Details for {0}");
            defaultStrings.Add(CallbackDetailsEntry, "Entry {0}");
            // This is a file-dialog filter made of pairs separated by "|": a description, then a
            // pattern. The count of parts must stay even.
            defaultStrings.Add(CALLBACK_DETAILS_EXPORT_FILES, "CSV files|*.csv|XML files|*.xml");
            defaultStrings.Add(Attempted, Attempted);
            defaultStrings.Add(Deleted, Deleted);
            defaultStrings.Add(Caller_ID, "Caller ID");
            // CallAlert's default is a fixed title. The four notification texts after it are full
            // sentences.
            defaultStrings.Add(CallAlert, "Telvora Call Alert");
            defaultStrings.Add(YouMissedACall, "You have a missed call");
            defaultStrings.Add(ViewCallHistory, "Click to view the Call History");
            defaultStrings.Add(YouHaveVMail, "You have a new Voice Mail message");
            defaultStrings.Add(CallVoiceMail, "Click to call Voice Mail");
            defaultStrings.Add(SwitchLogin, "Switch Login Mode");
            defaultStrings.Add(SwitchLoginFailed, "Unable to switch login mode.  The application must exit.");
            defaultStrings.Add(LoadOMFailure, "Failed to retrieve service codes from telephone system");
            defaultStrings.Add(OMFailed, "Service Code Load Failure");
            // Never maps to itself.
            defaultStrings.Add(Never, Never);
            defaultStrings.Add(ConfigDesc, "This wizard guides you through configuring the {0}");
            defaultStrings.Add(ConfigSettings, "Configuration Settings");
            defaultStrings.Add(HandsetWarning, "If you change USB Handset data while in use it may reset LED indication and ringing.  Would you like to proceed?");
            defaultStrings.Add(Close, Close);
            // FileSend shows "File Transfer", the same as FTP. Translate both keys to keep them
            // alike.
            defaultStrings.Add(FileSend, "File Transfer");
            defaultStrings.Add(FileSendPending, "File transfer request sent to {0}.");
            defaultStrings.Add(FileSendComplete, "File transfer complete.");
            defaultStrings.Add(FileSendInProgress, "File transfer in progress.");
            defaultStrings.Add(FileSendFailed, "Unable to transfer files.");
            defaultStrings.Add(FileSendRejected, "File transfer request denied by destination {0}.");
            defaultStrings.Add(FileSendCanceled, "File transfer canceled by source");
            defaultStrings.Add(FileSendInvalid, "Unable to locate valid client for {0}");
            defaultStrings.Add(RtcStartFailure, "Unable to start Real Time Collaboration to {0}");
            defaultStrings.Add(RtcError, "Real-Time Collaboration Error Detected");
            defaultStrings.Add(RtcCollab, "Real-Time Collaboration");
            defaultStrings.Add(RtcDeclined, "Real-Time Collaboration request denied by destination {0}.");
            // Three slots, all of which the caller must supply.
            defaultStrings.Add(PlaybackCall, "Playback: {0} {1} {2}");
            defaultStrings.Add(ArchiveFmt, "Archived {0} call records");
            defaultStrings.Add(ArchiveComplete, "Archive Complete");

            // The # characters are literal placeholders that the user overwrites on the phone
            // display. They are not format slots.
            defaultStrings.Add(CustMsg1_US, "IN MEETING UNTIL ##:##");
            defaultStrings.Add(CustMsg2_US, "MEETING ROOM - ########");
            defaultStrings.Add(CustMsg3_US, "COME BACK ##:##");
            defaultStrings.Add(CustMsg4_US, "PLEASE CALL ##########");
            defaultStrings.Add(CustMsg5_US, "BUSY CALL AFTER ##:##");
            defaultStrings.Add(CustMsg6_US, "OUT FOR LUNCH BACK ##:##");
            defaultStrings.Add(CustMsg7_US, "BUSINESS TRIP BACK ##/##");
            defaultStrings.Add(CustMsg8_US, "BUSINESS TRIP ##########");
            defaultStrings.Add(CustMsg9_US, "GONE FOR THE DAY");
            defaultStrings.Add(CustMsg10_US, "ON VACATION UNTIL ##/##");
            defaultStrings.Add(CustMsg11_US, "MESSAGE 11");
            defaultStrings.Add(CustMsg12_US, "MESSAGE 12");
            defaultStrings.Add(CustMsg13_US, "MESSAGE 13");
            defaultStrings.Add(CustMsg14_US, "MESSAGE 14");
            defaultStrings.Add(CustMsg15_US, "MESSAGE 15");
            defaultStrings.Add(CustMsg16_US, "MESSAGE 16");
            defaultStrings.Add(CustMsg17_US, "MESSAGE 17");
            defaultStrings.Add(CustMsg18_US, "MESSAGE 18");
            defaultStrings.Add(CustMsg19_US, "MESSAGE 19");
            defaultStrings.Add(CustMsg20_US, "MESSAGE 20");

            defaultStrings.Add(CustMsg1_JP, "IN MEETING UNTIL ##:##");
            defaultStrings.Add(CustMsg2_JP, "MEETING ROOM - ########");
            defaultStrings.Add(CustMsg3_JP, "OUT COME BACK ##:##");
            defaultStrings.Add(CustMsg4_JP, "PLEASE CALL ##########");
            defaultStrings.Add(CustMsg5_JP, "BUSY CALL AFTER ##:##");
            defaultStrings.Add(CustMsg6_JP, "OUT FOR REST BACK ##:##");
            defaultStrings.Add(CustMsg7_JP, "BUSINESS TRIP BACK ##/##");
            defaultStrings.Add(CustMsg8_JP, "BUSINESS TRIP ##########");
            defaultStrings.Add(CustMsg9_JP, "BACK TO HOME");
            defaultStrings.Add(CustMsg10_JP, "PLEASE SEND EMAIL");
            defaultStrings.Add(CustMsg11_JP, "MESSAGE 11");
            defaultStrings.Add(CustMsg12_JP, "MESSAGE 12");
            defaultStrings.Add(CustMsg13_JP, "MESSAGE 13");
            defaultStrings.Add(CustMsg14_JP, "MESSAGE 14");
            defaultStrings.Add(CustMsg15_JP, "MESSAGE 15");
            defaultStrings.Add(CustMsg16_JP, "MESSAGE 16");
            defaultStrings.Add(CustMsg17_JP, "MESSAGE 17");
            defaultStrings.Add(CustMsg18_JP, "MESSAGE 18");
            defaultStrings.Add(CustMsg19_JP, "MESSAGE 19");
            defaultStrings.Add(CustMsg20_JP, "MESSAGE 20");

            #region softkeys
            // Soft-key labels per key layout (the _A, _B, _AJ and _D suffixes). Some reuse the
            // shared constants, so changing those constants also changes these labels.
            defaultStrings.Add(FKey1_A, Transfer);
            defaultStrings.Add(FKey2_A, "Redial");
            defaultStrings.Add(FKey3_A, Conference);
            defaultStrings.Add(FKey4_A, Hold);
            defaultStrings.Add(FKey5_A, "Recall");
            defaultStrings.Add(FKey6_A, "Feature");
            defaultStrings.Add(FKey7_A, Answer);
            defaultStrings.Add(FKey8_A, "Speaker");
            defaultStrings.Add(FKey9_A, "Call2");
            defaultStrings.Add(FKey10_A, "MIC");
            defaultStrings.Add(FKey11_A, "Msg");
            defaultStrings.Add(FKey12_A, Dial);
            defaultStrings.Add(FKey13_A, "Exit");
            defaultStrings.Add(FKey14_A, "Help");
            defaultStrings.Add(FKey15_A, "Volume Down");
            defaultStrings.Add(FKey16_A, "Volume Up");
            defaultStrings.Add(JKey1_A, Page);
            defaultStrings.Add(JKey2_A, "Menu");
            defaultStrings.Add(JKey3_A, "Back");
            defaultStrings.Add(JKey4_A, "Enter");
            defaultStrings.Add(JKey5_A, "Up");
            defaultStrings.Add(JKey6_A, "Down");
            defaultStrings.Add(JKey7_A, "Redial");
            defaultStrings.Add(JKey8_A, "Dic");
            // The _B layout reuses the Transfer, Conference, Hold, Dial and Page values in the
            // same places as _A.
            defaultStrings.Add(FKey1_B, Transfer);
            defaultStrings.Add(FKey2_B, "Redial");
            defaultStrings.Add(FKey3_B, Conference);
            defaultStrings.Add(FKey4_B, Hold);
            defaultStrings.Add(FKey5_B, "Flash");
            defaultStrings.Add(FKey6_B, "DND");
            defaultStrings.Add(FKey7_B, "Call1");
            defaultStrings.Add(FKey8_B, "SPK");
            defaultStrings.Add(FKey9_B, "Call2");
            defaultStrings.Add(FKey10_B, "MIC");
            defaultStrings.Add(FKey11_B, "Msg");
            defaultStrings.Add(FKey12_B, Dial);
            defaultStrings.Add(FKey13_B, "Clear");
            defaultStrings.Add(FKey14_B, "Check");
            defaultStrings.Add(FKey15_B, "Volume Down");
            defaultStrings.Add(FKey16_B, "Volume Up");
            defaultStrings.Add(JKey1_B, Page);
            defaultStrings.Add(JKey2_B, "Menu");
            defaultStrings.Add(JKey3_B, "Back");
            defaultStrings.Add(JKey4_B, "Enter");
            defaultStrings.Add(JKey5_B, "Up");
            defaultStrings.Add(JKey6_B, "Down");
            defaultStrings.Add(JKey7_B, "LND");
            defaultStrings.Add(JKey8_B, Directory);
            // The _AJ layout reuses Transfer, Conference, Hold, Answer, Dial and Page in the same
            // positions as _A.
            defaultStrings.Add(FKey1_AJ, Transfer);
            defaultStrings.Add(FKey2_AJ, "Redial");
            defaultStrings.Add(FKey3_AJ, Conference);
            defaultStrings.Add(FKey4_AJ, Hold);
            defaultStrings.Add(FKey5_AJ, "Hooking");
            defaultStrings.Add(FKey6_AJ, "Feature");
            defaultStrings.Add(FKey7_AJ, Answer);
            defaultStrings.Add(FKey8_AJ, "Speaker");
            defaultStrings.Add(FKey9_AJ, "Call");
            defaultStrings.Add(FKey10_AJ, "MIC");
            defaultStrings.Add(FKey11_AJ, "Msg");
            defaultStrings.Add(FKey12_AJ, Dial);
            defaultStrings.Add(FKey13_AJ, "Exit");
            defaultStrings.Add(FKey14_AJ, "Help");
            defaultStrings.Add(FKey15_AJ, "Volume Down");
            defaultStrings.Add(FKey16_AJ, "Volume Up");
            defaultStrings.Add(JKey1_AJ, Page);
            defaultStrings.Add(JKey2_AJ, "Menu");
            defaultStrings.Add(JKey3_AJ, "Clear/Back");
            defaultStrings.Add(JKey4_AJ, "Enter");
            defaultStrings.Add(JKey5_AJ, "Upper");
            defaultStrings.Add(JKey6_AJ, "Lower");
            defaultStrings.Add(JKey7_AJ, "Redial/Speed");
            defaultStrings.Add(JKey8_AJ, "Dic");
            // _D's FKey3 shows "DND" and FKey10 shows "Mute", where the other layouts show other
            // labels.
            defaultStrings.Add(FKey3_D, "DND");
            defaultStrings.Add(FKey4_D, Hold);
            defaultStrings.Add(FKey5_D, "Flash");
            defaultStrings.Add(FKey8_D, "Speaker");
            defaultStrings.Add(FKey10_D, "Mute");
            defaultStrings.Add(FKey12_D, Transfer);
            defaultStrings.Add(JKey11_D, "Clear/Back");
            defaultStrings.Add(JKey12_D, "Enter");

            defaultStrings.Add(JKey13_D, "Up");
            defaultStrings.Add(JKey14_D, "Down");
            defaultStrings.Add(JKey15_D, "Left");
            defaultStrings.Add(JKey16_D, "Right");
            defaultStrings.Add(SKeyExit_D, "Exit");
            defaultStrings.Add(SKeyHelp_D, "Help");
            #endregion
            // These four key-kind labels are separate from the numbered key keys above.
            defaultStrings.Add(PKey, "Line Key");
            defaultStrings.Add(SKey, "Soft Key");
            defaultStrings.Add(OneTouchKey, "One Touch");
            defaultStrings.Add(DssKey, "DSS");
            #region SDK Removal
            defaultStrings.Add(SDK_Removal, "Remove Telvora Middleware");
            defaultStrings.Add(SDK_Removal_Prompt, "Would you like to remove the Telvora middleware and associated modules?  Removal of these files is not required if you are upgrading the Desktop Suite.");
            #endregion
            #region CtiError
            // The S_* defaults are added in a different order from their constants.
            // NameValueCollection lookups by name are unaffected by that order.
            defaultStrings.Add(S_CTI_OUT_OF_SERVICE, "CTI Link is out of service.");
            defaultStrings.Add(S_FALSE, "Requested operation cannot be executed.");
            defaultStrings.Add(S_INVALID_VMBOXNUMBER, "BOX number error.");
            defaultStrings.Add(S_INVALID_VMPASSWORD, "Password error.");
            defaultStrings.Add(S_OK, "Normal result");
            // The trailing space is part of the text, so a code appended by the caller follows
            // after one space.
            defaultStrings.Add(S_UNKNOWN, "Unknown error code: ");
            defaultStrings.Add(S_UNMATCH_STATUS, "Status for operation is invalid.");
            defaultStrings.Add(S_VMBOX_FULL, "BOX is full.");
            defaultStrings.Add(S_VMHDD_FULL, "HDD is full.");
            #endregion
            #region Validator
            defaultStrings.Add(InvalidInput, "Invalid input");
            defaultStrings.Add(InvalidParkOrbits, "The Park Orbit values entered were invalid.");
            #endregion
            // EditCopy's English default is just "Copy".
            defaultStrings.Add(EditCopy, "Copy");
            defaultStrings.Add(IS_TYPING, "{0} is typing");
            defaultStrings.Add(Instant_Message, "Instant Message");
            defaultStrings.Add(InvalidIM_Location, "The Location entered for saving the IM sessions is invalid.");
            defaultStrings.Add(Pin_to_BLF_Tab, "Pin to BLF Tab");
            defaultStrings.Add(Unpin_from_BLF_Tab, "Unpin from BLF Tab");
            defaultStrings.Add(Duplicate_Login, "Duplicate Login ID");
            defaultStrings.Add(Duplicate_Login_Prompt, "The login ID specified already is assigned to another mobile user.");
            defaultStrings.Add(Load, Load);
            defaultStrings.Add(DeviceInUse, "Device {0} in use by {1}");
            defaultStrings.Add(LoginError, "User ID or Password is invalid");
            defaultStrings.Add(LoginFailed, "Unable to open device {0}");
            // NoLicense's default is "No client license available". The fallback the constant's
            // summary describes applies only if this entry is absent.
            defaultStrings.Add(NoLicense, "No client license available");

            // For web pop-up
            defaultStrings.Add(WebAppTitle, "UC Suite");
            defaultStrings.Add(WebPageTitle, "UC Suite Extension {0}");
            // IMLabel receives the IM value "IM".
            defaultStrings.Add(IMLabel, IM);
            defaultStrings.Add(CallLabel, "Call");
            defaultStrings.Add(BlfIdle, "Idle");
            defaultStrings.Add(BlfBusy, "Busy");
            defaultStrings.Add(Classic_View, "Classic View");
            // This is a file-dialog filter, a description followed by a semicolon-separated
            // pattern list, separated by "|".
            defaultStrings.Add(PROFILE_PHOTO_FILES, "Image Files(*.BMP;*.JPG;*.PNG;*.GIF)|*.BMP;*.JPG;*.PNG;*.GIF");


            // This is the last entry of the single fill. Anything added after it still runs inside
            // the same init-guarded call.
            defaultStrings.Add(BACKUP_DONE, "Backup completed successfully!");
        }

        // Default string collection
        internal static NameValueCollection defaultStrings = new NameValueCollection();
        /// <summary>
        /// Becomes true once InitDefaults starts. Nothing here resets it, so the defaults load once
        /// per process.
        /// </summary>
        internal static bool init = false;
    }
}
