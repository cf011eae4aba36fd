/*
 * Main manager contract, extending ElriNiaManager. It initializes and resets, lists and opens
 * phone devices, and monitors devices. It also exposes PBX settings, forwarding, voice mail, call
 * log, ACD, licence and account calls, plus events for CTI users, mobility and phone state.
 * Monitoring is keyed by a Guid: the id given to CreateMonitorSurrogate, MonitorDevice or
 * MonitorAllDevices is the one ReleaseMonitor, ReleaseAllDevices and ReleaseSurrogate take.
 * Licence calls pass in a LicenseMode bit set and return one.
 */
using System;
using System.Net;
using TorvoTix.UdpEvent;

namespace ElriNia {
  /// <summary>
  /// Main interface for the interaction with the TAPI connected device.
  /// </summary>
  public interface ICtiManager : ElriNiaManager {
    event CtiUserEvent OnCtiUserAdded;

    event CtiUserEvent OnCtiUserUpdated;

    event CtiUserEvent OnCtiUserDeleted;

    event MobilityChangedEvent OnMobilityChanged;

    event PhoneStateChangedEvent OnPhoneState;


    /// <summary>
    /// Returns a UdpEventSource for the given monitor id and remote endpoint.
    /// </summary>
    UdpEventSource CreateMonitorSurrogate(Guid id, IPEndPoint remote);

    /// <summary>
    /// get the error code of last operation
    /// </summary>
    /// <returns>code</returns>
    int GetLastErrorCode();

    int Initialize();

    int Reset();

    PhoneDescriptorList ListPhones();

    /// <summary>
    /// open the phone device by the given id
    /// </summary>
    SelteLioDevice OpenDevice(int deviceID, string appName, bool ucMode);

    bool SendNotify(Guid id, IPEndPoint receiver);

    void ReleaseSurrogate(Guid monId);

    bool MonitorAllDevices(Guid monId);

    /// <summary>
    /// ReleaseMonitor takes the same monitor id, device id and blfOnly values as this call.
    /// </summary>
    bool MonitorDevice(Guid monId, int deviceId, bool blfOnly);

    void PhoneMonitorStart();

    void PhoneMonitorStop();

    void ReleaseMonitor(Guid monitorId, int deviceId, bool blfOnly);

    void ReleaseAllDevices(Guid monitorId);

    string GetVersion();

    /// <summary>
    /// Takes a trunk number as an int; SetTrunkAsParked pairs such a trunk with an orbit string.
    /// </summary>
    CallDescriptor GetActiveTrunkCall(int trunk);

    bool SetTrunkAsParked(int trunk, string orbit);

    bool TraceLogging { get; set; }

    int CountryCode { get; }

    ConfigSettings CurrentSettings { get; }

    string[] GetAudioDeviceNames();

    CygSettings CygnusSettings { get; set; }

    string GetE911Wording();

    string GetE911MoreInfo();

    bool LoadServiceCodes();

    /// <summary>
    /// mode is a ForwardModes bit set, so modes can be combined, e.g. Busy | NoAnswer = 0x110.
    /// </summary>
    bool SetForward(string ext, string dest, ForwardModes mode);

    void Close();

    MobilePresenceState GetMobilePresenceState();

    string GetPbxKey();

    bool IsReady { get; }

    bool SetVmGreeting(VmGreetingArgs vmInfo);

    IVoiceMail GetIVM(string extension); // voice mail access obj. must pass ext to be monitored

    ICallLog GetCallLog(string extension); // call log access obj. must pass ext to be monitored

    bool HasAcdAlert { get; }

    IAcdFacilitor GetAcdManager();

    void SetPhoneMonitoring(bool value);

    bool GetPhoneMonitoring();

    PeriodicEvent RestartSchedule { get; set; }

    UcGeneralSettings RetrieveSettings();

    UcPresenceSettings GetPresenceSettings();

    string PbxAddress { get; }

    PbxType CurrentPbx { get; }

    string CurrentMarket { get; }

    DateTime LastRetrieveTime { get; }

    UcMultiRing GetMultipleRingSettings(string ext);

    XmlErrorDetails[] PutMultipleRingSettings(UcMultiRing settings);

    int GetPbxVersion();

    string[] GetNightLabels(string ext);

    int GetNightMode(string ext);

    UcCos GetClassOfService(string ext);

    UcPageZone[] GetPagingZones();

    UcExtDetails GetExtDetails(string ext);

    UcAgentGroupAssignment GetAgentDetails(string ext);

    UcAcdOptions GetAcdOptions();

    string[] GetDIDNumbers();

    LicenseCount[] GetAvailableLicenses();

    /// <summary>
    /// All three licence calls take and return LicenseMode bits, e.g. Basic | Video = 0x00100002.
    /// </summary>
    LicenseMode AssignLicenses(string user, LicenseMode requested);

    LicenseMode ReleaseLicenses(string user, LicenseMode assigned);

    LicenseMode RenewLicenses(string user, LicenseMode current);

    UcUserSetting[] GetUserSettings();

    UcUserSetting GetUserSetting(string userId);

    UcUserSetting UpdateUserSetting(UcUserSetting user);

    bool ChangePassword(UcUserSetting user, string newPassword);

    UcStunTurn[] GetStunTurn();

    AdminAccount[] GetAccounts();

    // Reloads the PBX feature codes through O&M (CtiManager.LoadOMCodes); the client (075) calls it.
    bool LoadOMCodes();
  }
}
