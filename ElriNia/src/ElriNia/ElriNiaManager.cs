/*
 * Declares the telephony API surface: event delegate types, the PhoneStates flag set, the
 * ElriNiaManager interface and the Rtc session types. ElriNiaManager is the entry point.
 * ListDevices and OpenDevice yield SelteLioDevice objects that carry the per-call work. The
 * manager itself holds server-wide settings as properties, edits BLF groups and users by add,
 * update and remove, and saves and loads settings per user. The Rtc delegates and enums describe
 * instant-message sessions, their members and error sources.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;

using Microsoft.Win32;

using TorvoTix;
using TorvoTix.UdpEvent;

namespace ElriNia
{
    // Delegates for events

    public delegate void PhoneMessageResponse(PhoneMsgResponse response);
    public delegate void PhoneMessageError(PhoneMsgError error);
    public delegate void PhoneMessageKey(PhoneKeyEventArgs args);
    public delegate void PhoneStateChangedEvent(PhoneDescriptor phone);
    public delegate void PlaybackCompleteEvent(bool cancel);
    public delegate void MessageWaitingChangeEvent(MsgWaitingArgs args);
    public delegate void ParkStateEvent(ParkChangeArgs args);
    public delegate void MobilityChangedEvent(MobilePresenceState state);

    // Enums

    [Flags]
    public enum PhoneStates
    {
        /// <summary>
        /// Each member is a distinct bit, from Other = 0x1 (bit 0) to Reinit = 0x200000 (bit 21),
        /// so one report can combine several changes; for example Display | Lamp = 0x60. No member
        /// has the value zero, so an empty set has no name of its own.
        /// </summary>
        Other = 0x0001, Connected = 0x0002, Disconnected = 0x0004,
        Owner = 0x0008, Monitors = 0x0010, Display = 0x0020,
        Lamp = 0x0040, RingMode = 0x0080, RingVolume = 0x0100,
        HandsetHookswitch = 0x0200, HandsetVolume = 0x0400, HandsetGain=0x0800,
        SpeakerHookswitch = 0x1000, SpeakerVolume = 0x2000, SpeakerGain=0x4000,
        HeadsetHookswitch = 0x8000, HeadsetVolume = 0x10000, HeadsetGain = 0x20000,
        Suspend = 0x40000, Resume = 0x80000, DevSpecific = 0x100000, Reinit=0x200000
    }

    /// <summary>
    /// CoolPhone application API.<br />
    /// Handles all calls made to the TAPI and TSP.
    /// </summary>
    public interface ElriNiaManager
    {
        //// Device Handling

        DeviceDescriptorList ListDevices();
        /// <summary>
        /// CloseDevice takes the same pair of device ID and application name that this method
        /// receives.
        /// </summary>
        SelteLioDevice OpenDevice(int deviceID, string appName);
        void SynchronizeDevices();
        bool CloseDevice(int deviceID, string appName);
        bool MonitorDevice(int deviceID, RPBLFListener listener);

        //// Server Settings

        DateTime ServerTime { get; }
        bool VoiceMailEnabled { get; set; }
        string VoiceMailPilot { get; set; }
        string BelnetiaAddress { get; set; }
        /// <summary>
        /// The port is typed as a string, like the address, and not as a number.
        /// </summary>
        string BelnetiaPort { get; set; }
        /// <summary>
        /// Read-only, unlike the Belnetia address and port, so it cannot be set through this interface.
        /// </summary>
        bool BelnetiaVM { get; }
        string MailBoxDialTerminator { get; set; }
        string[] DialingRules { get; set; }
        string EmergencyNumber { get; set; }
        int DialPlanLength { get; set; }
        bool AllowDialCommas { get; set; }
        int InternalPagingZones { get; set; }
        int ExternalPagingZones { get; set; }
        int CombinedPagingZones { get; set; }
        /// <summary>
        /// SelteLioDevice has its own UseBlindTransfer as well as this server-wide one.
        /// </summary>
        bool UseBlindTransfer { get; set; }
        ForwardingMode[] ForwardModeList { get; set; }
        FeatureCode[] AllFeatureCodes { get; set; }
        NightServiceModes CurrentNightMode { get; }
        PhoneMask[] PhoneMasks { get; set; }

        //// BLF features

        BlfGroupList BlfGroups { get; set; }
        /// <summary>
        /// Add and Update take a whole BlfGroup while Remove takes only its ID string; the user
        /// calls below follow the same pattern.
        /// </summary>
        void UpdateBlfGroup(BlfGroup group);
        void RemoveBlfGroup(string groupID);
        void AddBlfGroup(BlfGroup group);
        void UpdateBlfInfo(DeviceDescriptorList blfList);
        void SetBlfLabel(string deviceName, string label);
        void SetBlfAllowed(string deviceName, bool enabled);

        //// User Features

        CtiUserList Users { get; set; }
        void UpdateUser(CtiUser user);
        void RemoveUser(string userID);
        void AddUser(CtiUser user);
        /// <summary>
        /// Unlike the other user calls, the lookup also takes a LicenseMode alongside the user ID.
        /// </summary>
        CtiUser GetUser(string userID, LicenseMode mode);
        bool AttendantCanEdit { get; set; }
        bool AttendantCanEditPresence { get; set; }
        bool AllCanEdit { get; set; }

        //// Rules Settings

        void setupDialOptions(string number);

        //// Utility functions

        void SaveSettings();
        /// <summary>
        /// Settings travel as XML strings. Each Save overload has a Load overload with the same key
        /// parameters: either the user name alone, or the user name plus a UserMode.
        /// </summary>
        void SaveUserSettings(string userName, string xmlData);
        string LoadUserSettings(string userName);
        void SaveUserSettings(string userName, UserMode mode, string xmlData);
        string LoadUserSettings(string userName, UserMode mode);
        
        void SendEventAck(EventSink sink);
    }

    public delegate void RtcReceiveMessage(RtcMessageData e);
    public delegate void RtcInvite(RtcSession session);
    public delegate void RtcSessionStatusChange(RtcSession session);
    public delegate void RtcMemberUpdate(RtcMember member);
    
    /// <summary>
    /// Values follow declaration order, from Initialize = 0 to AddMember = 13, so inserting a
    /// member would renumber every later one.
    /// </summary>
    public enum RtcError { Initialize, SignIn, SignOut, PresenceChange, BuddyAdd, BuddyDelete, WatcherState, WatcherDelete,
                           SessionStart, SessionAdd, SessionEnd, SessionAnswer, SendIM, AddMember }
    public delegate void RtcErrorInfo(RtcErrorData e);

    public enum RtcSessionType { Unknown, Chat, Whiteboard, Application, FileTransfer }
    /// <summary>
    /// Failed is pinned to 6, the value that directly follows Disconnected (5), so it matches what
    /// implicit numbering would give.
    /// </summary>
    public enum RtcSessionState { Idle, Incoming, Answering, InProgress, Connected, Disconnected,
    // Members the CTI server (053) uses.
    Failed = 6,
}
    /// <summary>
    /// Values run by position from Idle = 0 to Disconnected = 8.
    /// </summary>
    public enum RtcMemberState { Idle, Pending, Incoming, Answering, InProgress, Alerting, Connected, Disconnecting, Disconnected }
}
