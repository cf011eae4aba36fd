/*
 * Declares the TelephonyFeatures bit set, the park orbit states and the SelteLioDevice interface,
 * which stands for one opened phone device. A device reports through events for calls, display,
 * lamps, features, message waiting, ACD agent state and park orbits. It exposes its calls,
 * forwarding, keys and flags as properties, and accepts commands, most of which take either a call
 * handle or a destination string. Licences, monitors, ACD login, client state and ownership are
 * handled on the same object, and ElriNiaManager.OpenDevice returns this type.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using TorvoTix;
using TorvoTix.UdpEvent;

namespace ElriNia
{

    #region Enumerated types and structures

    // Enums

    [Flags]
    public enum TelephonyFeatures : long
    {
        /// <summary>
        /// Each feature is one bit of a long, so SupportedFeatures and FeatureMask can each carry
        /// any set of them combined with OR.
        /// </summary>
        None = 0,
        /// <summary>
        /// A device with Dial, Hold and Transfer reports 0x15 (0x1 | 0x4 | 0x10); test a single
        /// feature with (SupportedFeatures &amp; TelephonyFeatures.Hold) != 0.
        /// </summary>
        Dial = 0x00000001,
        Answer = 0x0000002,
        Hold = 0x00000004,
        Drop = 0x00000008,
        Transfer = 0x00000010,
        Conference = 0x00000020,
        Park = 0x0000040,
        Unpark = 0x0000080,
        Page = 0x0000100,
        Forward = 0x0000200,
        DoNotDisturb = 0x0000400,
        Pickup = 0x0000800,
        BargeIn = 0x0001000,
        VoiceOver = 0x0002000,
        AutoRedial = 0x0004000,
        AutoCallback = 0x0008000,
        CallbackRequest = 0x0010000,
        CustomMessage = 0x0020000,
        BackgroundMusic = 0x0040000,
        Redirect = 0x0080000,
        VoiceMail = 0x0100000,
        NightMode = 0x0200000,
        /// <summary>
        /// Unspecified4 and Unspecified5 hold bits 22 and 23.
        /// </summary>
        Unspecified4 = 0x0400000,
        Unspecified5 = 0x0800000,
        ButtonCheck = 0x1000000,
        ProgramSpeedDial = 0x2000000,
        ProgramOneTouch = 0x4000000,
        CompleteTransfer = 0x10000000,
        CompleteConference = 0x20000000,
        // Members the CTI server (053) uses; each takes a bit of its own.
        WAIT_DISPLAY = 0x08000000,
        HoldOther = 0x40000000,
        /// <summary>
        /// This is bit 31. The literal 0x80000000 is a uint, which widens to the long base type as
        /// the positive 2147483648 rather than a negative number.
        /// </summary>
        Intercom = 0x80000000,
        /// <summary>
        /// From bit 32 on, values carry the L suffix and do not fit in 32 bits, so a mask copied
        /// into an int loses them.
        /// </summary>
        VmMonitor = 0x100000000L,
        Recording = 0x200000000L,
        PageFollow = 0x400000000L,
        CallForwardActive = 0x800000000L,
        MessageWaiting = 0x1000000000L,
        LaunchMonitor = 0x2000000000L,
        AcdLogIn = 0x4000000000L,
        AcdLogOut = 0x8000000000L,
        AcdNotReady = 0x10000000000L,
        Speaker = 0x20000000000L,
        Directory = 0x40000000000L,
        HistoryCall = 0x80000000000L,
        HuntGroupButtons = 0x100000000000L,
        DigitalSoftKeys = 0x200000000000L,
        VideoConference = 0x400000000000L,
        DataConference = 0x800000000000L,
        Mute = 0x1000000000000L,
        Ringing1 = 0x2000000000000L,
        MakeCallWithOffering = 0x4000000000000L,
        Ringing3 = 0x8000000000000L,
        DSSKeys = 0x10000000000000L,
        Whiteboard = 0x20000000000000L,
        ScreenShot = 0x40000000000000L,
        VideoCall = 0x80000000000000L,
        Video = 0x100000000000000L,
        DataReceive = 0x200000000000000L,
        Collaboration = 0x400000000000000L,
        ManageCallLimit = 0x800000000000000L,
        BLF = 0x1000000000000000L,
        Extended = 0x2000000000000000L,
        /// <summary>
        /// Across all members, bits 0 to 62 are each used once. Bit 63, the sign bit of long, is
        /// unused, so any combination stays non-negative.
        /// </summary>
        NoCallControl = 0x4000000000000000L,
    }

    /// <summary>
    /// Initial, Unhold and Disconnected take 0 to 2; Used is set to 16, which leaves 3 to 15
    /// unassigned.
    /// </summary>
    public enum ParkOrbitState { Initial, Unhold, Disconnected, Used = 16 }

    #endregion

    /// <summary>
    /// Interface class for RP TAPI device using VALDAREX-cti service.
    /// </summary>
    public interface SelteLioDevice
    {
        event CallRemoveEvent RemoveCall;
        event CallStateEvent CallStateChange;
        event CallInfoEvent CallInfoChange;
        event CallReplyEvent CallReply;
        event DisplayChangeEvent DisplayChanged;
        event LampChangeEvent LampChanged;
        event FeatureChangeEvent FeatureChanged;
        event DeviceStateChangeEvent StateChanged;
        event MessageWaitingChangeEvent MsgWaitingChanged;
        event AcdAgentStateEvent AgentStateChanged;
        event ParkStateEvent ParkOrbitChanged;

        /// <summary>
        /// These reuse the delegate types of CallInfoChange, CallStateChange and CallReply, so one
        /// handler method can subscribe to both sets.
        /// </summary>
        event CallInfoEvent OnTspCallInfo;
        event CallStateEvent OnTspCallState;
        event CallReplyEvent OnTspReply;

        DeviceDescriptor Descriptor { get; set; }

        int DeviceID { get; }
        string DeviceName { get; }

        TelephonyFeatures SupportedFeatures { get; }
        /// <summary>
        /// The supported set and the mask are both TelephonyFeatures values and both read-only
        /// here; test or combine them with bitwise operators.
        /// </summary>
        TelephonyFeatures FeatureMask { get; }

        CallDescriptor CurrentCall { get; }
        CallDescriptor ActiveCall { get; }
        CallDescriptor ConsultCall { get; }
        CallDescriptor ConferenceCall { get; }
        CallDescriptor TransferCall { get; }
        int CallCount { get; }

        ForwardStates ForwardState { get; }
        string ForwardDestination { get; }

        int LineKeyCount { get; }
        int ButtonCount { get; }
        int SpeedDialCount { get; }
        List<KeyLamp> LocalLamps { get; }
        List<KeyLamp> ExtendedLamps { get; }
        string CurrentDisplay { get; }

        CtiUser CurrentUser { get; set; }
        bool IsOffhook { get; }
        /// <summary>
        /// IsOpen has a setter, unlike IsOnline and IsOffhook, which are read-only.
        /// </summary>
        bool IsOpen { get; set; }
        bool IsOnline { get; }
        bool CanControlHook { get; }
        bool RtpEncrypted { get; }

        bool IsMsgWaiting { get; }
        int Volume { get; set; }
        int HeadsetKey { get; }
        bool AutoHeadset { get; }
        bool ShowAllInbound { get; set; }
        bool UseBlindTransfer { get; set; }
        int WaveInID { get; }
        int WaveOutID { get; }

        int Open();
        void Close();

        string GetNameForAddress(int addr);

        // Network commands

        void NewCall();
        /// <summary>
        /// answer, drop, hold and unhold each come in two forms: one with no parameters and one
        /// taking a call handle.
        /// </summary>
        void answer();
        void answer(int callHandle);
        void dial(string dest);
        void drop();
        void drop(int callHandle);
        /// <summary>
        /// This returns a CallDescriptor. completeTransfer and stopTransfer take no arguments, so
        /// the pending transfer is not passed back in.
        /// </summary>
        CallDescriptor setupTransfer(string dest);
        void completeTransfer();
        void stopTransfer();
        /// <summary>
        /// setupConference and extendConference return a CallDescriptor, while addToConference
        /// reports only a bool.
        /// </summary>
        CallDescriptor setupConference(string dest);
        CallDescriptor extendConference(string dest);
        bool addToConference();
        void hold();
        void hold(int callHandle);
        void unhold();
        void unhold(int callHandle);
        void blindTransfer(string dest);
        void park(string dest);
        /// <summary>
        /// There are two overloads: one takes a destination only, and one also names a PagingType.
        /// </summary>
        CallDescriptor page(string dest);
        CallDescriptor page(PagingType pageType, string dest);
        int unpark(string dest);
        /// <summary>
        /// pickup takes a FeatureCodes value along with the destination and, like unpark, returns
        /// an int.
        /// </summary>
        int pickup(FeatureCodes code, string dest);
        CallDescriptor bargeIn(string dest, bool trunk);
        bool SwitchVoiceSignaling(int callHandle);
        bool VoiceOver(int callHandle);
        /// <summary>
        /// VoiceOver, like CampOn, accepts either a call handle or a destination string.
        /// </summary>
        bool VoiceOver(string dest);
        void AutoCallback(int callHandle);
        void AutoRedial(int callHandle);
        void CallbackRequest(int callHandle);
        void CampOn(string dest);
        void CampOn(int callHandle);
        void DeleteCall(CallDescriptor call);
        void Redirect(int callHandle, string dest);

        void LastNumberRedial();
        void KeyPress(ButtonIds button);

        CallDescriptor GetCallAt(int idx);

        void refreshLamps();

        bool hasVoiceMail();
        int voiceMailTransfer(int callHandle, string mailBox); // direct transfer to voice mail 
        int voiceMailTransfer(string mailBox); // direct transfer to voice mail 
        int transferVoiceMail(); // Set up a voicemail transfer dialog
        void CheckVoiceMail();
        CallDescriptor voiceMailDial(string mailBox);

        void setupLineConfig();

        bool forwardAllCalls(string dest);
        /// <summary>
        /// setForward and cancelForward take a ForwardModes value, while forwardCancel takes no
        /// mode.
        /// </summary>
        bool setForward(string dest, ForwardModes mode);
        bool cancelForward(ForwardModes mode);
        bool forwardCancel();
        bool DoNotDisturb(DndTypes mode);
        /// <summary>
        /// CustomMessage takes a message number with either a DateTime or a free string;
        /// CancelMessage takes nothing.
        /// </summary>
        void CustomMessage(int num, DateTime back);
        void CustomMessage(int num, string data);
        void CancelMessage();

        bool ToggleBackgroundMusic();

        int ProgramSpeedDial(int loc, string dest, string label);
        SpeedDial GetSpeedDial(int loc);
        /// <summary>
        /// ProgramOneTouch, like ProgramSpeedDial, takes a location and returns an int.
        /// </summary>
        int ProgramOneTouch(int loc, string dest, bool isLineKey);
        /// <summary>
        /// SetNightService needs a password and a mode, while toggleNightMode takes nothing and
        /// returns a NightServiceModes value.
        /// </summary>
        void SetNightService(string password, NightServiceModes mode);
        NightServiceModes toggleNightMode();

        // Util functions
        string translateNumber(string number);
        string getDisplayableNumber(string number);
        string checkButtons();
        bool UpdateButtonDefinitions();

        /// <summary>
        /// Each Add has a Remove that takes the same UdpEventSource, for plain and BLF monitors
        /// alike.
        /// </summary>
        void AddMonitor(UdpEventSource mon);
        void AddBlfMonitor(UdpEventSource mon);
        void RemoveMonitor(UdpEventSource mon);
        void RemoveBlfMonitor(UdpEventSource mon);

        // License management

        LicenseMode AcquiredLicense { get; }
        LicenseMode CheckLicenses();
        /// <summary>
        /// AcquireLicenses returns a LicenseMode. ReleaseLicenses takes no arguments and returns a
        /// bool, while ReleaseLicense takes a LicenseMode set and returns one.
        /// </summary>
        LicenseMode AcquireLicenses(bool ctiMode, LicenseMode requested);
        bool ReleaseLicenses();
        LicenseMode ReleaseLicense(LicenseMode licenses);
        bool SetUseHeadset(bool headset);

        // Park orbits

        ParkChangeArgs[] GetParkedCalls();

        // Tapi Admin command interface

        int ProcessTspCommand(TspCommands cmd, int handle, string number);

        // ACD function

        AcdButtons AcdCommands { get; }
        /// <summary>
        /// AcdIsLoggedIn and AcdState are read-only, and AcdLogin takes an id string and an aic
        /// string.
        /// </summary>
        bool AcdIsLoggedIn { get; }
        AcdAgentStates AcdState { get; }
        bool AcdLogin(string id, string aic);
        bool AcdLogout();
        bool AcdSetAgentState(AcdAgentStates state);
        bool AcdCallMonitor(string ext);
        bool AcdEmergencyCall(AcdEmergencyModes mode, string info);

        // UC functions

        bool SetClientState(UcClientStates state, DateTime lastInput);

        /// <summary>
        /// SetOwner and ClearOwner take the same owner string.
        /// </summary>
        void SetOwner(string owner);
        void ClearOwner(string owner);
    }
}
