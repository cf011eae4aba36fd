/*
 * Declares the contracts and native data shapes for a telephony layer built on the Windows TAPI
 * line and phone services. ITapiLine and ITapiPhone each take, in initialize, the listener that
 * receives their line or phone events, and they hand out ILine and IPhone objects for opened
 * devices. ITelephonyProvider sits above them and offers call, transfer, conference, forwarding,
 * voice-mail and programming operations, reporting changes through its events. The structs copy
 * TAPI parameter blocks field for field, and the error enums name the result codes that the
 * int-returning methods carry. Under TAPI the calls go in this order: initialize, negotiate
 * versions, open, close, then shut down.
 */
using System;
using System.Collections;
using System.IO;
using ElriNia;
using MimeVio;


namespace MimeVio
{
    /// <summary>
    /// Has six int parameters, in the order of TAPI's line callback: device, message, instance and
    /// three message parameters. If an instance is handed to native code as a function pointer, the
    /// managed side must keep a reference to it for as long as native code may call it. Otherwise
    /// the garbage collector can reclaim the delegate while it is still in use.
    /// </summary>
    public delegate void LineCallBack(int dwDevice, int dwMessage, int dwInstance, int dwParam1, int dwParam2, int dwParam3);
    #region << Additional Interfaces >>
    public interface ILogger
    {
        void log(string text);
    }
    #endregion

    #region << Tapi Line Infterfaces >>
    /// <summary>
    /// Receives the line and call events from ITapiLine. Its methods come in two groups: those that
    /// take an ILine for device-level changes, and those that take an ICall for per-call changes.
    /// An implementation must be ready for any of them as soon as it is passed to
    /// ITapiLine.initialize.
    /// </summary>
    public interface ILineListener
    {
        void addressStateChange(ILine line, int addressId, int state, int reason);
        /// <summary>
        /// The priv argument carries the privilege the new call arrives with, as a raw int.
        /// addressId tells which address on the line the call belongs to.
        /// </summary>
        void newCall(ILine line, int addressId, ICall call, int priv);
        void callInfoChange(ICall call, int state);
        void callStateChange(ICall call, CallStates state, int stateDetail, int priv);
        void lineClose(ILine line);
        void lineCreate(ILine line);
        void devSpecific(int lineOrCall, int dspec1, int dspec2, int dspec3);
        void devSpecificFeature(int lineOrCall, int dspec1, int dspec2, int dspec3);
        void gatherDigits(ICall call, int reason);
        void generation(ICall call, int reason);
        void deviceStateChange(ILine line, int state, int detail1, int detail2);
        void monitorDigits(ICall call, int digit, int digitMode);
        void monitorMedia(ICall call, int mode, int tickCount);
        void monitorTone(ICall call, int appSpec);
        void lineRemove(ILine line);
        /// <summary>
        /// Two overloads split the asynchronous replies. This one matches a reply to a call. The
        /// ILine overload below adds reqID, so a line-level reply can be matched to the request
        /// that started it.
        /// </summary>
        void reply(ICall call, int status);
        void reply(ILine line, int status, int reqID);
        /// <summary>
        /// Takes no line or call. The request is identified only by the registration instance and
        /// request mode, the same values lineRegisterRequestRecipient takes.
        /// </summary>
        void newRequest(int registration, int reqMode, int detail1, int detail2);
    }

    /// <summary>
    /// Manages the line side of TAPI. Under TAPI, initialize comes first. negotiateAPIVersion
    /// returns the version that lineOpen, getDeviceCapabilities and negotiateExtVersion then take.
    /// shutdown comes after every line is closed. NumDevices bounds the valid deviceId values, from
    /// 0 to NumDevices - 1.
    /// </summary>
    public interface ITapiLine
    {
        int NumDevices { get; }
        ILineTranslateCaps TranslateCaps { get; }
        bool Online { get; }
        /// <summary>
        /// lineOpen returns an ILine rather than a status code, so the result of the last open
        /// attempt is read here when that call gives back no usable line.
        /// </summary>
        int LastOpenResult { get; }

        int initialize(string appName, ILineListener listener);
        int shutdown();
        int negotiateAPIVersion(int deviceId, int lowVersion, int highVersion);

        /// <summary>
        /// privilege is passed through as an int, so the caller must supply a value the underlying
        /// service accepts.
        /// </summary>
        ILine lineOpen(int deviceId, int APIVersion, int ExtVersion, int privilege);
        int lineClose(ILine theLine);
        ILineCapabilities getDeviceCapabilities(int deviceId, int APIVersion, int ExtVersion);
        int negotiateExtVersion(int deviceId, int APIVersion, int extLowVersion, int extHighVersion);
        void lineRegisterRequestRecipient(int registrationInstance, int requestMode, int enableReq);
        ILineAddressCaps getAddressCaps(int deviceId, int addr, int APIVersion, int ExtVersion);
        /// <summary>
        /// Lets an implementation drop a finished call from whatever set of calls it tracks for the
        /// line. The call should not be used again afterwards.
        /// </summary>
        void removeCall(ICall call);
        string[] GetProviderNames();
    }

    /// <summary>
    /// Adds call-level controls to ICall. AppSpecific can only be set, so the stored value comes
    /// back only through CallInfo or through the event arguments.
    /// </summary>
    public interface ITapiCall : ICall
    {
        int AppSpecific { set; }
        ILineCallInfo CallInfo { get; }

        void monitorDigits(int digitModes);
        void monitorMedia(int mediaModes);
        void monitorTones(int numEntries);
        /// <summary>
        /// The string and its size are passed separately. infoSize must describe the data actually
        /// sent and must not exceed what the service allows.
        /// </summary>
        int sendUserUserInfo(string userUserInfo, int infoSize);
        void setCallParams(int bearerMode, int minRate, int maxRate);
        void releaseUserUserInfo();
    }
    #endregion

    #region << Telephone Infterfaces >>
    /// <summary>
    /// Mirrors a TAPI variable-length capability block. TotalSize is the buffer that was supplied
    /// and NeededSize is the buffer the full data requires. For example, if TotalSize is 1024 and
    /// NeededSize is 1500, the strings and arrays are incomplete and must be fetched again with a
    /// buffer of at least 1500 bytes. Each Size property gives the byte length of the matching
    /// value.
    /// </summary>
    public interface IPhoneCapabilities
    {
        int TotalSize { get; }
        int NeededSize { get; }
        int UsedSize { get; }

        int ProviderInfoSize { get; }
        string ProviderInfo { get; }

        int PhoneInfoSize { get; }
        string PhoneInfo { get; }

        int PermanentPhoneID { get; }

        int PhoneNameSize { get; }
        string PhoneName { get; }

        int StringFormat { get; }

        int HookswitchDevices { get; }

        int PhoneStates { get; }
        int HandsetHookswitchModes { get; }
        int SpeakerHookswitchModes { get; }
        int HeadsetHookswitchModes { get; }

        int VolumeFlags { get; }

        int GainFlags { get; }

        int DisplayNumRows { get; }
        int DisplayNumColumns { get; }
        int NumRingModes { get; }
        int NumButtonLamps { get; }

        /// <summary>
        /// Each array comes with a byte size, so the element count is the size divided by four for
        /// int entries. For example, a ButtonModesSize of 48 gives 12 button modes.
        /// </summary>
        int ButtonModesSize { get; }
        int[] ButtonModes { get; }
        int ButtonFunctionsSize { get; }
        int[] ButtonFunctions { get; }

        int LampModesSize { get; }
        int[] LampModes { get; }

        int NumSetData { get; }
        int NumGetData { get; }

        int DevSpecificSize { get; }
        byte[] DevSpecific { get; }

        int DeviceClassesSize { get; }

        string DeviceClasses { get; }

        int PhoneFeatures { get; }
        int SettableHandsetHookswitchModes { get; }
        int SettableSpeakerHookswitchModes { get; }
        int SettableHeadsetHookswitchModes { get; }
        int MonitoredHandsetHookswitchModes { get; }
        int MonitoredSpeakerHookswitchModes { get; }
        int MonitoredHeadsetHookswitchModes { get; }

        string PermanentGUID { get; }

        /// <summary>
        /// Reads one entry of LampModes by index. lampNumber should fall below NumButtonLamps.
        /// </summary>
        int getLampMode(int lampNumber);

        /// <summary>
        /// Returns the number of bytes in the specified data area.
        /// </summary>
        /// <param name="area">Specifies the data area about which the size is to be returned.</param>
        /// <returns></returns>
        int getSetDataSize(int area);


        /// <summary>
        /// Returns the size of the specified lpdwGetData area. This area is specified in lpdwGetData when the phoneGetData function is called.
        /// </summary>
        /// <param name="area">Specifies the data area about which the size is to be returned.</param>
        /// <returns></returns>
        int getGetDataSize(int area);

    }

    /// <summary>
    /// Mirrors the TAPI phone status block and follows the same TotalSize and NeededSize rule as
    /// the capabilities block. When NeededSize is larger than TotalSize, Display, LampModes, Owner
    /// and the device-specific data are incomplete.
    /// </summary>
    public interface IPhoneStatus
    {
        int TotalSize { get; }
        int NeededSize { get; }
        int UsedSize { get; }

        int StatusFlags { get; }

        int NumOwners { get; }
        int NumMonitors { get; }
        int RingMode { get; }
        int RingVolume { get; }

        int HandsetHookswitchMode { get; }
        int HandsetVolume { get; }
        int HandsetGain { get; }

        int HeadsetHookswitchMode { get; }
        int HeadsetVolume { get; }
        int HeadsetGain { get; }

        int SpeakerHookswitchMode { get; }
        int SpeakerVolume { get; }
        int SpeakerGain { get; }

        int DisplaySize { get; }
        string Display { get; }
        int LampSize { get; }
        int[] LampModes { get; }
        int OwnerSize { get; }
        string Owner { get; }
        int DevSpecificSize { get; }
        /// <summary>
        /// The device-specific data is offered twice: once as a string and once as raw bytes.
        /// Binary content should be read through DevSpecificBytes, because turning it into a string
        /// can change or cut off bytes.
        /// </summary>
        string DevSpecific { get; }

        byte[] DevSpecificBytes { get; }

        int Features { get; }
        int getLampMode(int lampNumber);

    }

    /// <summary>
    /// Holds only constants, so it is never instantiated. Code compares button-function values from
    /// button info against these values with plain equality.
    /// </summary>
    public struct IPhone_Fields
    {
        // 0-9 [0x00000000-0x00000009]
        public const int KEY_0   = 0x00000000;   // lpButtonInfo->dwButtonFunction
        public const int KEY_1   = 0x00000001;   // lpButtonInfo->dwButtonFunction
        public const int KEY_2   = 0x00000002;   // lpButtonInfo->dwButtonFunction
        public const int KEY_3   = 0x00000003;   // lpButtonInfo->dwButtonFunction
        public const int KEY_4   = 0x00000004;   // lpButtonInfo->dwButtonFunction
        public const int KEY_5   = 0x00000005;   // lpButtonInfo->dwButtonFunction
        public const int KEY_6   = 0x00000006;   // lpButtonInfo->dwButtonFunction
        public const int KEY_7   = 0x00000007;   // lpButtonInfo->dwButtonFunction
        public const int KEY_8   = 0x00000008;   // lpButtonInfo->dwButtonFunction
        public const int KEY_9   = 0x00000009;   // lpButtonInfo->dwButtonFunction
        public const int KEY_ASTERISK = 0x0000000A;   // lpButtonInfo->dwButtonFunction
        public const int KEY_POUND = 0x0000000B;   // lpButtonInfo->dwButtonFunction
        public const int KEY_TRANSFER = 0x0000000C;   // lpButtonInfo->dwButtonFunction
        public const int KEY_REDIAL = 0x0000000D;   // lpButtonInfo->dwButtonFunction
        public const int KEY_CONF = 0x0000000E;   // lpButtonInfo->dwButtonFunction
        public const int KEY_HOLD = 0x0000000F;   // lpButtonInfo->dwButtonFunction
        public const int KEY_RECALL = 0x00000010;   // lpButtonInfo->dwButtonFunction
        public const int KEY_FEATURE = 0x00000011;   // lpButtonInfo->dwButtonFunction
        public const int KEY_ANSWER = 0x00000012;   // lpButtonInfo->dwButtonFunction
        public const int KEY_SPEAKER = 0x00000013;   // lpButtonInfo->dwButtonFunction
        public const int KEY_INTERCOM = 0x00000014;   // lpButtonInfo->dwButtonFunction
        public const int KEY_MIC = 0x00000015;   // lpButtonInfo->dwButtonFunction
        public const int KEY_MSG_WAIT = 0x00000016;   // lpButtonInfo->dwButtonFunction
        public const int KEY_NO_FEATURE = 0x00000017;   // no function assigned to button
        public const int KEY_EXIT = 0x00000018;   // lpButtonInfo->dwButtonFunction
        public const int KEY_HELP = 0x00000019;   // lpButtonInfo->dwButtonFunction
        public const int KEY_VOL_DOWN = 0x0000001A;   // lpButtonInfo->dwButtonFunction
        public const int KEY_VOL_UP = 0x0000001B;   // lpButtonInfo->dwButtonFunction
        /// <summary>
        /// The named codes have gaps. From KEY_FIRST_LINE (0x1C) to KEY_FIRST_DSS (0x34) there are
        /// 24 codes, and from KEY_FIRST_DSS to KEY_SOFT_1 (0x48) there are 20. Only the first code
        /// of each run has a name, so a value inside a run equals no constant here.
        /// </summary>
        public const int KEY_FIRST_LINE = 0x0000001C;   // lpButtonInfo->dwButtonFunction
        public const int KEY_FIRST_DSS = 0x00000034;   // lpButtonInfo->dwButtonFunction
        /// <summary>
        /// The four soft keys take the consecutive codes 0x48 to 0x4B. A code can therefore be
        /// mapped to its soft-key index by subtracting KEY_SOFT_1, so 0x4A gives index 2 for
        /// KEY_SOFT_3.
        /// </summary>
        public const int KEY_SOFT_1 = 0x00000048;   // lpButtonInfo->dwButtonFunction
        public const int KEY_SOFT_2 = 0x00000049;   // lpButtonInfo->dwButtonFunction
        public const int KEY_SOFT_3 = 0x0000004A;   // lpButtonInfo->dwButtonFunction
        public const int KEY_SOFT_4 = 0x0000004B;   // lpButtonInfo->dwButtonFunction
    }

    /// <summary>
    /// An opened phone device. Most setters return an int result code, and the getters return the
    /// value directly. Handle identifies the open instance, and DeviceID identifies the device it
    /// was opened from. Listener can be replaced after opening, which changes who receives this
    /// phone's events.
    /// </summary>
    public interface IPhone
    {
        int Handle { get; }
        int DeviceID { get; }
        int Icon { get; }
        int RingMode { get; }
        int RingVolume { get; }

        IPhoneStatus Status { get; }
        /// <summary>
        /// Because the listener can be set here and is also passed to ITapiPhone.initialize, events
        /// may reach a listener other than the one given at initialization.
        /// </summary>
        IPhoneListener Listener { get; set; }

        //-----------------------------------------------
        // extened functions
        //-----------------------------------------------
        string getID(string devClass);
        int configDialog(string devClass);

        // Hookswitch methods
        int getHookswitch();
        /// <summary>
        /// hookswitchDevs picks the hookswitch devices and devMode is the mode applied to them.
        /// Both are raw ints, so the values must be ones the device accepts.
        /// </summary>
        int setHookswitch(int hookswitchDevs, int devMode);

        // Volume methods
        int getVolume(int device);
        int setVolume(int device, int volume);

        int getGain(int device);
        int setGain(int device, int gain);

        // Display methods
        String getDisplay();
        /// <summary>
        /// row and column give where data is written on the display. They should stay within the
        /// DisplayNumRows and DisplayNumColumns limits in the phone's capabilities.
        /// </summary>
        int setDisplay(int row, int column, String data);

        // Ring methods
        int setRing(int mode, int volume);

        // Button methods
        IButtonInfo getButtonInfo(int buttonID);
        int setButtonInfo(int buttonID, IButtonInfo info);

        // Lamp methods
        UInt32 getLamp(int lampID);
        /// <summary>
        /// There are three lamp reads. getLamp returns the lamp mode as an unsigned value,
        /// getPhoneLamp returns an int, and getLampPattern returns a LampPattern. setLamp takes the
        /// same unsigned mode that getLamp returns.
        /// </summary>
        int getPhoneLamp(int lampID);
        int setLamp(int lampID, UInt32 lampMode);
        LampPattern getLampPattern(int lampId);

        // Data methods
        string getData(int dataID);
        int setData(int dataID, string data);

        // Phone state methods
        int getPhoneStates();
        int setPhoneStates(int phoneStates);

        // Button mode methods
        int getButtonModes();
        int setButtonModes(int buttonModes);

        // Button state methods
        int getButtonStates();
        int setButtonStates(int buttonStates);

        // Messaging methods
        int setStatusMessages(int phoneStates, int buttonModes, int buttonStates);

        /// <summary>
        /// Takes a single flags word, separate from the three masks that setStatusMessages takes.
        /// </summary>
        int setDevSpecificStatusMessages(int flags);

        // Status method
        IPhoneStatus getStatus();
        /// <summary>
        /// Returns an int result code, like the other setters.
        /// </summary>
        int keyPress(int keyNumber);

        /// <summary>
        /// Pairs with DisplayControlEnd, which takes no arguments. Whatever state the start sets up
        /// must be kept by the implementation until the end call, so the two calls should be
        /// balanced.
        /// </summary>
        int DisplayControlStart(DisplayRows rows);
        int DisplayControlEnd();

        /// <summary>
        /// Both overloads pair with the one LampControlEnd. Starting control of a single lamp or of
        /// a set of lamps is closed the same way, so the implementation must remember which lamps
        /// were taken.
        /// </summary>
        int LampControlStart(int lamp);
        int LampControlStart(int[] lamps);
        int LampControlEnd();

        int GenerateRing(RingTypes type, int duration);
        /// <summary>
        /// Sends the xml string as it is given and returns an int result code.
        /// </summary>
        int SendXml(string xml);
    }

    /// <summary>
    /// Receives events from ITapiPhone and IPhone. Each method carries the IPhone it concerns, so
    /// one listener can serve several open phones.
    /// </summary>
    public interface IPhoneListener
    {
        void phoneClose(IPhone phone);
        void phoneRemove(IPhone phone);
        void phoneButton(IPhone phone, int buttonID, int mode, int state);
        /// <summary>
        /// requestID links the reply to a request that was recorded earlier. ITapiPhone.AddRequest
        /// takes the same request-and-phone pair.
        /// </summary>
        void phoneReply(IPhone phone, int requestID, int status);
        void phoneState(IPhone phone, int phoneState, int details);
        void phoneDevSpecific(IPhone phone, int parm1, int parm2, int parm3);
    }
    #endregion

    #region << Terminal UI Infterfaces >>
    /// <summary>
    /// Receives terminal changes as plain values, with no phone or call object. A listener that
    /// needs to know the source must get it from where it is registered.
    /// </summary>
    public interface ITerminalListener
    {
        void displayChanged(string display);
        /// <summary>
        /// local marks a lamp on the local terminal as opposed to another one, and newState is the
        /// raw lamp state.
        /// </summary>
        void lampChanged(int lampNumber, bool local, int newState);
        void featureChanged(int button, int mode, int state);
    }
    #endregion

    #region << Telephony Provider Interfaces >>
    /// <summary>
    /// High-level telephony operations for one terminal. The parameterless call operations, such as
    /// drop, hold, completeTransfer and addToConference, act on calls the provider tracks itself.
    /// CurrentCall, ActiveCall, ConsultCall, ConferenceCall and TransferCall expose those calls.
    /// Changes are announced through the events at the end of the interface.
    /// </summary>
    public interface ITelephonyProvider
    {
        int CommandMask { get; }
        TelephonyFeatures SupportedFeatures { get; }
        TelephonyFeatures FeatureMask { get; }

        ICall CurrentCall { get; }
        ICall ActiveCall { get; }
        ICall ConsultCall { get; }
        ICall ConferenceCall { get; }
        ICall TransferCall { get; }
        int CallCount { get; }

        /// <summary>
        /// These two lamp arrays are replaced together through redefineLamps and refreshed through
        /// refreshLamps.
        /// </summary>
        BusyLamp[] LocalLamps { get; }
        BusyLamp[] ExtendedLamps { get; }

        /// <summary>
        /// Can only be set. hasVoiceMail is the method for reading voice-mail availability.
        /// </summary>
        bool VoiceMailEnabled { set; }
        string VoiceMailPilot { get; set; }
        string MailBoxDialTerminator { get; set; }

        int ForwardState { get; }
        int LineKeyCount { get; }
        int ButtonCount { get; }

        string[] PagingCodes { get; set; }
        string[] DialingRules { get; set; }
        string EmergencyNumber { get; set; }
        int DialPlanLength { get; set; }

        ForwardingMode[] ForwardModeList { get; }
        FeatureCode[] AllFeatureCodes { get; }
        FeatureCode[] WriteableFeatureCodes { get; }
        FeatureCode[] PickupCodes { get; }
        int SpeedDialCount { get; }

        // maintenance
        int initialize();
        void shutdown();
        /// <summary>
        /// loadConfig reports success as a bool, while saveConfig returns nothing. A failure to
        /// save therefore cannot show up as a return value.
        /// </summary>
        bool loadConfig(FileInfo cfg);
        void saveConfig(FileInfo cfg);
        void saveSettings();
        void redefineLamps(BusyLamp[] local, BusyLamp[] extended);
        string getNameForAddress(int addr);

        // call functions
        ICall newCall();
        /// <summary>
        /// Returns the call it answered. The overload below answers a given call and returns
        /// nothing.
        /// </summary>
        ICall answer();
        void answer(ICall call);
        ICall dial(string dest);
        void drop();
        /// <summary>
        /// Starts a consult transfer and returns the new call. completeTransfer and stopTransfer
        /// take no call, so they act on the transfer the provider is holding, which TransferCall
        /// exposes.
        /// </summary>
        ICall setupTransfer(string dest);
        void completeTransfer();
        void stopTransfer();
        /// <summary>
        /// Works like the transfer sequence. setupConference and extendConference return calls, and
        /// addToConference with no argument joins the pending call into the conference the provider
        /// is tracking.
        /// </summary>
        ICall setupConference(string dest);
        ICall extendConference(string dest);
        void addToConference();
        /// <summary>
        /// This overload holds a call the provider chooses. The overload below holds a specific
        /// call.
        /// </summary>
        void hold();
        void hold(ICall call);
        ICall unhold();
        ICall unhold(ICall call);
        void blindTransfer(string dest);
        void park(string dest);
        ICall page(string dest);
        ICall unpark(string dest);
        /// <summary>
        /// The FeatureCode chooses which pickup is performed. PickupCodes lists the codes meant for
        /// this call.
        /// </summary>
        ICall pickup(FeatureCode code, string dest);
        ICall bargeIn(string dest, bool trunk);
        bool VoiceOver(ICall call);
        void AutoCallback(ICall call);
        void AutoRedial(ICall call);
        void CallbackRequest(ICall call);
        /// <summary>
        /// Indexes the provider's call list. idx should be from 0 to CallCount - 1.
        /// </summary>
        ICall getCallAt(int idx);
        string callStateToText(int state);
        void refreshLamps();

        // voice mail functions
        bool hasVoiceMail();
        /// <summary>
        /// This overload acts on a given call. The overload below has only a mailbox, so it uses a
        /// call chosen by the provider.
        /// </summary>
        int voiceMailTransfer(ICall call, string mailBox);
        int voiceMailTransfer(string mailBox);
        int transferVoiceMail();
        ICall voiceMailDial(string mailBox);

        void setupDialOptions(string number);
        void setupLineConfig();

        // forwarding functions
        bool forwardAllCalls(string dest);
        /// <summary>
        /// Sets forwarding for one ForwardModes value. cancelForward undoes one mode, and
        /// forwardCancel takes no mode.
        /// </summary>
        bool setForward(string dest, ForwardModes mode);
        bool cancelForward(ForwardModes mode);
        bool forwardCancel();
        bool DoNotDisturb(bool enable);
        /// <summary>
        /// back is a time passed with message number num. CancelMessage clears what this sets.
        /// </summary>
        void CustomMessage(int num, DateTime back);
        void CancelMessage();
        bool ToggleBackgroundMusic();

        // programming functions
        int ProgramSpeedDial(int loc, string dest, string label);
        /// <summary>
        /// Reads the entry at loc that ProgramSpeedDial writes. SpeedDialCount gives the number of
        /// locations.
        /// </summary>
        SpeedDial GetSpeedDial(int loc);
        int ProgramOneTouch(int loc, string dest, bool isLineKey);
        int toggleNightMode();

        /// <summary>
        /// Both methods turn a number into another string. translateNumber is the form for dialing
        /// and getDisplayableNumber the form for display, in line with the dialable and displayable
        /// strings of ILineTranslateOutput.
        /// </summary>
        string translateNumber(string number);
        string getDisplayableNumber(string number);
        string checkButtons();
        bool UpdateButtonDefinitions();

        /// <summary>
        /// The five call events share the CallEvent signature. The display, lamp and feature events
        /// use their own delegates, in line with the three ITerminalListener methods.
        /// </summary>
        event CallEvent NewCall;
        event CallEvent RemoveCall;
        event CallEvent CallStateChange;
        event CallEvent CallInfoChange;
        event CallEvent CallReply;
        event DisplayChangeEvent DisplayChanged;
        event LampChangeEvent LampChanged;
        event FeatureChangeEvent FeatureChanged;
    }
    #endregion

    #region << Interface Event Delegatesw >>
    /// <summary>
    /// Carries only the device ID. A handler that wants the new phone must open it through
    /// ITapiPhone.phoneOpen with that ID.
    /// </summary>
    public delegate void PhoneCreateEvent(int deviceId);
    #endregion

    #region << Tapi Interfaces >>

    /// <summary>
    /// Mirrors the TAPI translate-capabilities block, including its TotalSize and NeededSize rule.
    /// </summary>
    public interface ILineTranslateCaps 
    {
        int TotalSize { get; }
        int NeededSize { get; }
        int UsedSize { get; }

        int NumLocations { get; set; }
        int LocationListSize { get; }
        /// <summary>
        /// The lists are untyped ArrayLists. Elements come back as object and must be cast by the
        /// reader. A wrong cast fails only at run time.
        /// </summary>
        ArrayList LocationList { get; }

        int CurrentLocationID { get; set; }

        int NumCards { get; set; }
        ArrayList CardList { get; }

        int CurrentPreferredCardID { get; set; }
    }

    /// <summary>
    /// One dialing location. Each string has a matching Size property that gives its length in the
    /// native block.
    /// </summary>
    public interface ILineLocationEntry
    {
        int PermanentLocationID { get; set; }

        int LocationNameSize { get; }
        string LocationName { get; }

        int CountryCode { get; set; }

        int CityCodeSize { get; }
        string CityCode { get; }

        int PreferredCardID { get; set; }

        int LocalAccessCodeSize { get; }
        string LocalAccessCode { get; }

        int LongDistanceAccessCodeSize { get; }
        string LongDistanceAccessCode { get; }

        int TollPrefixListSize { get; }
        string TollPrefixList { get; }

        int CountryID { get; }

        int Options { get; }

        int CancelCallWaitingSize { get; }
        string CancelCallWaiting { get; }
    }

    public interface ILineTermCaps
    {
        int TermDev { get; set; }
        int TermModes { get; set; }
        int TermSharing { get; set; }
    }

    /// <summary>
    /// Mirrors the TAPI line device status block. Most counters have setters as well as getters.
    /// The terminal-mode and device-specific data are read-only and follow the same size rule as
    /// the other blocks.
    /// </summary>
    public interface ILineDevStatus
    {
        int TotalSize { get; }
        int NeededSize { get; }
        int UsedSize { get; }

        int NumOpens { get; set; }
        int OpenMediaModes { get; set; }
        int NumActiveCalls { get; set; }
        int NumOnHoldCalls { get; set; }
        int NumOnHoldPendCalls { get; set; }
        int LineFeatures { get; set; }
        int NumCallCompletions { get; set; }
        int RingMode { get; set; }
        int SignalLevel { get; set; }
        int BatteryLevel { get; set; }
        int RoamMode { get; set; }
        int DevStatusFlags { get; set; }
        int TerminalModesSize { get; }
        string TerminalModes { get; }
        int DevSpecificSize { get; }
        string DevSpecific { get; }

      }

    /// <summary>
    /// One forwarding entry. ForwardMode is a raw int, and the caller and destination addresses
    /// come with their sizes.
    /// </summary>
    public interface ILineForward
    {
        int ForwardMode { get; set; }

        int CallerAddressSize { get; }
        string CallerAddress { get; }

        int DestCountryCode { get; set; }

        int DestAddressSize { get; }
        string DestAddress { get; }
    }

    public interface ILineDialParams
    {
        int DialPause { get; set; }
        int DialSpeed { get; set; }
        int DigitDuration { get; set; }
        int WaitForDialtone { get; set; }
    }

    public interface ILineCardEntry
    {
        int PermanentCardID { get; set; }

        string CardName { get; }

        string SameAreaDialingRule { get; }

        string LongDistanceDialingRule { get; }

        string InternationalDialingRule { get; }
    }

    public interface ILineTranslateOutput
    {
        int TotalSize { get; }
        int NeededSize { get; }
        int UsedSize { get; }

        int DialableStringSize { get; }
        string DialableString { get; }

        int DisplayableStringSize { get; }
        string DisplayableString { get; }

        int CurrentCountry { get; set; }

        int DestCountry { get; set; }

        int TranslateResults { get; set; }

    }
    #endregion

    #region << Tapi Structures >>
    /// <summary>
    /// Four ints, 16 bytes in all, holding an extension ID. The fields must stay in this order
    /// because the layout is sequential.
    /// </summary>
    public struct LineExtensionId
    {
        public int dwExtensionID0;
        public int dwExtensionID1;
        public int dwExtensionID2;
        public int dwExtensionID3;
    }

    /// <summary>
    /// Copies TAPI's line initialization parameters. C# structs are laid out sequentially by
    /// default, so reordering or retyping fields changes what native code reads. dwTotalSize is
    /// filled with the struct's marshalled size before use. That size depends on the process
    /// bitness, because hEvent is an IntPtr.
    /// </summary>
    public struct LineInitializeExParams
    {
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        public int dwOptions;
        /// <summary>
        /// This field is pointer-sized: 4 bytes in a 32-bit process and 8 in a 64-bit one. That
        /// changes the offset of dwCompletionKey and the total size of the struct.
        /// </summary>
        public IntPtr hEvent;
        public int dwCompletionKey;
    }

    /// <summary>
    /// Has the same shape as LineExtensionId, kept apart for the phone side.
    /// </summary>
    public struct PhoneExtensionId
    {
        public int dwExtensionID0;
        public int dwExtensionID1;
        public int dwExtensionID2;
        public int dwExtensionID3;
    }

    /// <summary>
    /// Has the same layout and dwTotalSize rule as LineInitializeExParams, used for phone
    /// initialization.
    /// </summary>
    public struct PhoneInitializeExParams
    {
        public int dwTotalSize;
        public int dwNeededSize;
        public int dwUsedSize;
        public int dwOptions;
        public IntPtr hEvent;
        public int dwCompletionKey;
    }
    #endregion

    #region << Telephone Interfaces >>
    /// 
    /// the server intrface
    /// 
    public interface ITapiPhone
    {
        /// <summary>
        /// Belongs to the phone-side service, which is opened, closed and version-negotiated like
        /// ITapiLine. This event reports a newly available device by its ID, and the device is not
        /// opened by the event.
        /// </summary>
        event PhoneCreateEvent OnPhoneCreate;

        // maintenance
        int NumDevices { get; }
        /// <summary>
        /// phoneOpen returns an IPhone rather than a code, so the outcome of the last open is read
        /// here.
        /// </summary>
        int LastOpenResult { get; }
        int initialize(string appName, IPhoneListener listener);
        int shutdown();
        int negotiatePhoneAPIVersion(int deviceId, int lowVersion, int highVersion);

        // device functions
        IPhone phoneOpen(int deviceId, string ext, int APIVersion, int ExtVersion, int privilege);

        /// <summary>
        /// Closes a phone obtained from phoneOpen and returns a result code.
        /// </summary>
        int phoneClose(IPhone thePhone);
        IPhoneCapabilities getDeviceCapabilities(int deviceId, int APIVersion, int ExtVersion);
        int negotiateExtVersion(int deviceId, int APIVersion, int extLowVersion, int extHighVersion);
        /// <summary>
        /// Records a request ID against a phone, with or without a native buffer. This is the pair
        /// that IPhoneListener.phoneReply later reports. The overload with a buffer lets data tied
        /// to the request stay associated with it until the reply.
        /// </summary>
        void AddRequest(int request, IPhone phone);
        void AddRequest(int request, IPhone phone, IntPtr buffer);
    }
    #endregion

    #region << Phone Enumerations >>
    /// <summary>
    /// Backed by uint, so the high-bit codes fit. The int-returning methods carry these codes as
    /// negative numbers. For example, 0x90000002 read as an int is -1879048190, so converting from
    /// int needs an unchecked cast before comparing.
    /// </summary>
    public enum PhoneErrReturn : uint
    {
        OK = 0,
        Allocated = 0x90000001,
        BadDeviceId = 0x90000002,
        // Incompatible app/TSP versions:
        IncompatibleApiVersion = 0x90000003,
        IncompatibleExtVersion = 0x90000004,
        IniFileCorrupt = 0x90000005,
        InUse = 0x90000006,
        InvalidAppHandle = 0x90000007,
        InvalidAppName = 0x90000008,
        InvalidLampButtonId = 0x90000009,
        InvalidButtonMode = 0x9000000A,
        InvalidButtonState = 0x9000000B,
        InvalidDataId = 0x9000000C,
        InvalidDeviceClass = 0x9000000D,
        InvalidExtVersion = 0x9000000E,
        InvalidHookswitchDev = 0x9000000F,
        InvalidHookswitchMode = 0x90000010,
        InvalidLampMode = 0x90000011,
        InvalidParam = 0x90000012,
        InvalidPhoneHandle = 0x90000013,
        InvalidPhoneState = 0x90000014,
        InvalidPointer = 0x90000015,
        InvalidPrivilege = 0x90000016,
        InvalidRingMode = 0x90000017,
        NoDevice = 0x90000018,
        NODriver = 0x90000019,
        NoMem = 0x9000001A,
        NotOwner = 0x9000001B,
        OperationFailed = 0x9000001C,
        OperationUnknown = 0x9000001D,
        /// <summary>
        /// No member has the value 0x9000001E. A cast of that code gives a value with no name, and
        /// ToString prints it as a number.
        /// </summary>
        ResourceUnavail = 0x9000001F,
        RequestOverrun = 0x90000020,
        StructureTooSmall = 0x90000021,
        Uninitialized = 0x90000022,
        // Returned when making a PERM_SRVRINIT request when there is already one outstanding from another app for the same service provider:
        Reinit = 0x90000023,
        // We've got a situation where the CTISRVR dropped the socket, but the API did not get the message because the CTISRVR was terminated before it could send the 
        // close socket message -or- a thread safe issue:
        Disconnected = 0x90000024,
        // Handle this situation where we attempted to request something not provide by the server:
        ServiceNotRunning = 0x90000025,
    }

    /// <summary>
    /// Same pattern as PhoneErrReturn, but in the 0x80000000 range. For example,
    /// LINEERR_OPERATIONFAILED, 0x80000048, arrives as the int -2147483576 and must be cast
    /// unchecked to uint to match.
    /// </summary>
    public enum LineErrReturn : uint
    {
        LINEERR_OK = 0,
        LINEERR_ALLOCATED = 0x80000001,
        LINEERR_BADDEVICEID = 0x80000002,
        LINEERR_BEARERMODEUNAVAIL = 0x80000003,
        /// <summary>
        /// 0x80000004 has no member, so that code casts to an unnamed value.
        /// </summary>
        LINEERR_CALLUNAVAIL = 0x80000005,
        LINEERR_COMPLETIONOVERRUN = 0x80000006,
        LINEERR_CONFERENCEFULL = 0x80000007,
        LINEERR_DIALBILLING = 0x80000008,
        LINEERR_DIALDIALTONE = 0x80000009,
        LINEERR_DIALPROMPT = 0x8000000A,
        LINEERR_DIALQUIET = 0x8000000B,
        LINEERR_INCOMPATIBLEAPIVERSION = 0x8000000C,
        LINEERR_INCOMPATIBLEEXTVERSION = 0x8000000D,
        LINEERR_INIFILECORRUPT = 0x8000000E,
        LINEERR_INUSE = 0x8000000F,
        LINEERR_INVALADDRESS = 0x80000010,
        LINEERR_INVALADDRESSID = 0x80000011,
        LINEERR_INVALADDRESSMODE = 0x80000012,
        LINEERR_INVALADDRESSSTATE = 0x80000013,
        LINEERR_INVALAPPHANDLE = 0x80000014,
        LINEERR_INVALAPPNAME = 0x80000015,
        LINEERR_INVALBEARERMODE = 0x80000016,
        LINEERR_INVALCALLCOMPLMODE = 0x80000017,
        LINEERR_INVALCALLHANDLE = 0x80000018,
        LINEERR_INVALCALLPARAMS = 0x80000019,
        LINEERR_INVALCALLPRIVILEGE = 0x8000001A,
        LINEERR_INVALCALLSELECT = 0x8000001B,
        LINEERR_INVALCALLSTATE = 0x8000001C,
        LINEERR_INVALCALLSTATELIST = 0x8000001D,
        LINEERR_INVALCARD = 0x8000001E,
        LINEERR_INVALCOMPLETIONID = 0x8000001F,
        LINEERR_INVALCONFCALLHANDLE = 0x80000020,
        LINEERR_INVALCONSULTCALLHANDLE = 0x80000021,
        LINEERR_INVALCOUNTRYCODE = 0x80000022,
        LINEERR_INVALDEVICECLASS = 0x80000023,
        LINEERR_INVALDEVICEHANDLE = 0x80000024,
        LINEERR_INVALDIALPARAMS = 0x80000025,
        LINEERR_INVALDIGITLIST = 0x80000026,
        LINEERR_INVALDIGITMODE = 0x80000027,
        LINEERR_INVALDIGITS = 0x80000028,
        LINEERR_INVALEXTVERSION = 0x80000029,
        LINEERR_INVALGROUPID = 0x8000002A,
        LINEERR_INVALLINEHANDLE = 0x8000002B,
        LINEERR_INVALLINESTATE = 0x8000002C,
        LINEERR_INVALLOCATION = 0x8000002D,
        LINEERR_INVALMEDIALIST = 0x8000002E,
        LINEERR_INVALMEDIAMODE = 0x8000002F,
        LINEERR_INVALMESSAGEID = 0x80000030,
        /// <summary>
        /// 0x80000031 has no member. Codes are therefore not contiguous, and a range check cannot
        /// confirm a code is named. Enum.IsDefined can.
        /// </summary>
        LINEERR_INVALPARAM = 0x80000032,
        LINEERR_INVALPARKID = 0x80000033,
        LINEERR_INVALPARKMODE = 0x80000034,
        LINEERR_INVALPOINTER = 0x80000035,
        LINEERR_INVALPRIVSELECT = 0x80000036,
        LINEERR_INVALRATE = 0x80000037,
        LINEERR_INVALREQUESTMODE = 0x80000038,
        LINEERR_INVALTERMINALID = 0x80000039,
        LINEERR_INVALTERMINALMODE = 0x8000003A,
        LINEERR_INVALTIMEOUT = 0x8000003B,
        LINEERR_INVALTONE = 0x8000003C,
        LINEERR_INVALTONELIST = 0x8000003D,
        LINEERR_INVALTONEMODE = 0x8000003E,
        LINEERR_INVALTRANSFERMODE = 0x8000003F,
        LINEERR_LINEMAPPERFAILED = 0x80000040,
        LINEERR_NOCONFERENCE = 0x80000041,
        LINEERR_NODEVICE = 0x80000042,
        LINEERR_NODRIVER = 0x80000043,
        LINEERR_NOMEM = 0x80000044,
        LINEERR_NOREQUEST = 0x80000045,
        LINEERR_NOTOWNER = 0x80000046,
        LINEERR_NOTREGISTERED = 0x80000047,
        LINEERR_OPERATIONFAILED = 0x80000048,
        LINEERR_OPERATIONUNAVAIL = 0x80000049,
        LINEERR_RATEUNAVAIL = 0x8000004A,
        LINEERR_RESOURCEUNAVAIL = 0x8000004B,
        LINEERR_REQUESTOVERRUN = 0x8000004C,
        LINEERR_STRUCTURETOOSMALL = 0x8000004D,
        LINEERR_TARGETNOTFOUND = 0x8000004E,
        LINEERR_TARGETSELF = 0x8000004F,
        LINEERR_UNINITIALIZED = 0x80000050,
        LINEERR_USERUSERINFOTOOBIG = 0x80000051,
        LINEERR_REINIT = 0x80000052,
        LINEERR_ADDRESSBLOCKED = 0x80000053,
        LINEERR_BILLINGREJECTED = 0x80000054,
        LINEERR_INVALFEATURE = 0x80000055,
        LINEERR_NOMULTIPLEINSTANCE = 0x80000056,
        LINEERR_INVALAGENTID = 0x80000057,
        LINEERR_INVALAGENTGROUP = 0x80000058,
        LINEERR_INVALPASSWORD = 0x80000059,
        LINEERR_INVALAGENTSTATE = 0x8000005A,
        LINEERR_INVALAGENTACTIVITY = 0x8000005B,
        LINEERR_DIALVOICEDETECT = 0x8000005C,
    }

    /// <summary>
    /// No Flags attribute is applied, and the values share bits. DeviceAdded, 0x04000000, is
    /// contained in every 0x04xxxxxx value, so a test such as (msg &amp; DeviceAdded) != 0 would
    /// match all of those messages. Messages must be compared by equality.
    /// </summary>
    public enum MaintenanceMsg
    {
        SystemChange = 0x02000000,
        DeviceAdded = 0x04000000,
        DevTypeChanged = 0x04100000,
        ButtonChanged = 0x04200000,
        ParkChanged = 0x04300000,
        DnChanged = 0x04400000,   //Dialing Restriction
        CtiLicChanged = 0x04500000,   //License Type Exchange
        CtiOcxLicChanged = 0x04600000,   //License Type Exchange
        /// <summary>
        /// Each of these three values is its non-Ext counterpart plus one. For example,
        /// ExtTypeChanged is DevTypeChanged 0x04100000 + 1, so masking off the low bits cannot tell
        /// them apart.
        /// </summary>
        ExtTypeChanged = 0x04100001,
        ExtBtnChanged = 0x04200001,
        ExtParkChanged = 0x04300001
    }
    #endregion
}
