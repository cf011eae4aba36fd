/*
 * Wraps the native TcpComPro.dll license call so the application can query, acquire and release
 * feature licenses on a remote PBX by application code. Every request goes through LicenseRequest,
 * which spaces calls at least MIN_REQUEST_DELAY ms apart using the per-instance m_lastReqTime and
 * adds the stored server address, port and device type. RequestLicenses first asks
 * FreeLicenseMode. In free mode it grants flags without allocating anything. Otherwise it obtains
 * the softphone or assistant license as a base and only then adds feature licenses, most of them
 * checked with HasLicense first so they are not allocated twice. ReleaseLicenses and
 * GetAllocatedLicenses map LicenseMode flags back to the same application codes.
 */
using System;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

namespace ElriNia
{
  /// <summary>
  /// Class for managing PBX license keys.
  /// This is a simple wrapper around the
  /// standard Lic02\TcpComPro.dll
  /// library to support obtaining and releasing
  /// keys from a remote PBX.
  /// 
  /// Do not reference the TcpComPro.dll function
  /// directly.
  /// </summary>
  public class PbxLicenseClient
  {
    /// <summary>
    /// Device type string sent with every request; the constructor picks one, and choosing Draco
    /// also changes which flags RequestLicenses grants in free mode.
    /// </summary>
    const string Desktop_Device_Type = "0x35";
    const string Draco_Device_Type = "0x37";
    /// <summary>
    /// Device number passed unchanged on every native request.
    /// </summary>
    const string Device_No = "0x01";

    // Internal Command type
    private enum TcpCmd
    {
      Info = 1,
      Add = 2,
      Release = 3,
      Free = 4
    }

    private enum TcpLicCodes
    {
      Softphone = 1,
      Assistant = 5,
      Attendant = 4,
      Enhancement = 3,
      Japan = 6,
      Calendar = 9,
      Crm = 10,
      Mobile = 11
    }

    /// <summary>
    /// Negative results from the native call are cast to this enum so the logs show a name;
    /// AvailableLicenseCount tests the raw value -5, which is LicenseShortage. Positive results
    /// have no member and are logged as plain numbers.
    /// </summary>
    public enum ErrorCodes
    {
      Success = 0,
      NoLicense = -1,
      RetryLater = -2,
      InvalidPassword = -3,
      InvalidDeviceNumber = -4,
      LicenseShortage = -5,
      DatabaseError = -6,
      Timeout = -7,
      /* reserved */
      Reserved = -8
    }

    // Internal Command Parameters
    public struct TcpComProInfo
    {
      /// <summary>
      /// The ByValTStr fields with SizeConst become fixed-size inline character buffers when the
      /// array is marshaled to TcpComProMulti, so field order and sizes decide the layout the
      /// native side receives.
      /// </summary>
      public int iInfoRequestType;
      public int iInfoRegisterNo;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
      public string pcInfoDeviceType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
      public string pcInfoDeviceNo;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
      public string pcInfoApplicationCode;
      public int iInfoLicenseTool;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
      public string pcInfoLicenseCode;
      public int iInfoTcpComPro;
    }

    // App codes for License DLL
    public const string SOFTPHONE_APP_CODE = "0x01";
    /// <summary>
    /// Application codes are hex strings passed as szApplicationCode; the private integer *_CODE
    /// constants below carry the same numeric values.
    /// </summary>
    public const string ASSISTANT_APP_CODE = "0x05";
    public const string ATTENDANT_APP_CODE = "0x04";
    public const string ENHANCED_APP_CODE = "0x03";
    public const string JAPAN_APP_CODE = "0x06";
    public const string CALENDAR_APP_CODE = "0x09";
    public const string CRM_APP_CODE = "0x0a";
    public const string MOBILE_APP_CODE = "0x0b";
    public const string VMAIL_APP_CODE = "0x0c";
    public const string WEB_APP_CODE = "0x0d";

    // Class variables

    private string m_svrIP;
    private int m_svrPort;
    private string m_devType = Desktop_Device_Type;
    /// <summary>
    /// Starting at today's midnight means the first request is not delayed, unless the object is
    /// created within the delay window just after midnight.
    /// </summary>
    private DateTime m_lastReqTime = DateTime.Now.Date;
    /// <summary>
    /// The delay length is shared by all instances, but the last request time is per instance, so
    /// two clients are not spaced against each other.
    /// </summary>
    private static TimeSpan ReqDelay = TimeSpan.FromMilliseconds(MIN_REQUEST_DELAY);
    private const int DESKTOP_CODE = 5300;
    /// <summary>
    /// Request type values passed as iRequestType to the native call; HWKEY is the request that
    /// must succeed before GetHWKeyCode is read.
    /// </summary>
    private const int INFO = 1;
    private const int ADD = 2;
    private const int RELEASE = 3;
    private const int FREE = 4;
    private const int HWKEY = 5;

    // Internal license codes
    private const int SOFTPHONE_CODE = 1;
    private const int ASSISTANT_CODE = 5;
    private const int ATTENDANT_CODE = 4;
    private const int ENHANCEMENT_CODE = 3;
    private const int JAPAN_CODE = 6;
    private const int CALENDAR_CODE = 9;
    private const int CRM_CODE = 10;
    private const int MOBILE_CODE = 11;
    private const int VMAIL_CODE = 12;
    private const int WEB_CODE = 13;

    /// <summary>
    /// Used only by LicenseRequest through ReqDelay.
    /// </summary>
    private const int MIN_REQUEST_DELAY = 200;  // 200 ms min between requests

    // Public:

    /// <summary>
    /// Constructor takes the remote PBX IP address and port number.
    /// </summary>
    public PbxLicenseClient(string pbxIP, int port, bool draco)
    {
      // Server address and port are stored and passed on every request; nothing here checks them.
      this.m_svrIP = pbxIP;
      this.m_svrPort = port;
      // Draco selects the Draco device type; false gives the same setup as the two-argument
      // constructor.
      if (draco)
      {
        m_devType = Draco_Device_Type;
      }
      else
      {
        m_devType = Desktop_Device_Type;
      }
      TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient({0}, {1})", pbxIP, port);
      // Fetching the hardware key makes a network request to the PBX during construction, so the
      // constructor can block on the native call.
      TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient PBX Hardware Key = {0}", GetPbxHardwareKey());
    }
    
    /// <summary>
    /// Same as calling the three-argument constructor with draco set to false.
    /// </summary>
    public PbxLicenseClient(string pbxIP, int port)
    {
      this.m_svrIP = pbxIP;
      this.m_svrPort = port;
      this.m_devType = Desktop_Device_Type;
      TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient({0}, {1})", pbxIP, port);
      TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient PBX Hardware Key = {0}", GetPbxHardwareKey());
    }

    /// <summary>
    /// Attempt to acquire PBX client license keys.
    /// Returns LicenseMode of list of granted features.
    /// In free/demo mode, all options are available and
    /// the rights will be granted regardless of the
    /// PBX license code and keys.
    /// </summary>
    public LicenseMode RequestLicenses(LicenseMode requested,
                                       bool ctiOnly,
                                       bool calendar,
                                       bool crm)
    {
      // Stays None unless a step grants something; if an exception is caught below, the flags
      // gathered so far are returned.
      LicenseMode granted = LicenseMode.None;

      try
      {
        // FreeLicenseMode is itself a throttled PBX request, so each call costs at least one round
        // trip.
        if (FreeLicenseMode())
        {
          // PBX is in free/trial mode so the asked for options
          // are permited by the license manager.
          granted = requested;
          // In free mode crm adds EnhanceCrm even when requested does not contain it.
          if (crm)
          {
            granted |= LicenseMode.EnhanceCrm;
          }

          // Only Draco is license and feature free
          if (m_devType != Draco_Device_Type)
          {
            // Non-Draco devices get Calendar and Acd when calendar is set, and always Version5 and
            // Version6; a Draco device gets only requested plus the crm flag.
            if (calendar)
            {
              granted |= LicenseMode.Calendar;
              granted |= LicenseMode.Acd;
            }
            granted |= LicenseMode.Version5;
            granted |= LicenseMode.Version6;
          }

          TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.RequestLicenses:  In Free/Demo License mode. Acquired = {0}", granted);
        }
        else
        {
          //
          // Do not try to request value licenses if
          // operating in CTI Only mode
          //
          if (ctiOnly == false)
          {
            // The softphone license maps to LicenseMode.Value and is acquired only when not
            // already held.
            if (HasLicense(SOFTPHONE_APP_CODE) == false)
            {
              if (AcquireLicense(SOFTPHONE_APP_CODE))
              {
                granted = LicenseMode.Value;
              }
            }
            else
            {
              granted = LicenseMode.Value;
            }
          }
          // In CTI-only mode feature requests go ahead with nothing granted; otherwise a failed
          // softphone acquire leaves granted at None and the method returns None without trying
          // any feature.
          if ((ctiOnly == true) || (granted != LicenseMode.None))
          {
            // The assistant license is tried only when Value was not requested, and assigning
            // Basic replaces, rather than adds to, any Value bit set above.
            if ((requested & LicenseMode.Value) == LicenseMode.None)
            {
              Log("RequestLicenses(Assistant)");
              if (HasLicense(ASSISTANT_APP_CODE))
              {
                Log("PbxLicenseClient Has Assistant license");
                granted = LicenseMode.Basic;
              }
              else if (AcquireLicense(ASSISTANT_APP_CODE) == true)
              {
                Log("PbxLicenseClient Acquired Assistant license");
                granted = LicenseMode.Basic;
              }
              else
              {
                TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.RequestLicense(Assistant) Failed");
              }
            }
            // Superior replaces Basic only when granted is exactly Basic, so it needs the
            // assistant step to have just succeeded.
            if ((requested & LicenseMode.Superior) != LicenseMode.None &&
                granted == LicenseMode.Basic)
            {
              granted = LicenseMode.Superior;
            }
            // Shared services use the attendant application code and need some base flag already
            // granted.
            if ((requested & LicenseMode.SharedServices) != LicenseMode.None &&
                granted != LicenseMode.None)
            {
              Log("RequestLicenses(Attendant) for Shared Services");
              if (HasLicense(ATTENDANT_APP_CODE))
              {
                Log("PbxLicenseClient Has Shared Services license");
                granted |= LicenseMode.SharedServices;
              }
              else if (AcquireLicense(ATTENDANT_APP_CODE) == true)
              {
                Log("PbxLicenseClient Acquired Shared Services license");
                granted |= LicenseMode.SharedServices;
              }
              else
              {
                TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.RequestLicense(Attendant) for shared services Failed");
              }
            }
            // The enhancement bundle follows the same check-then-acquire pattern as the attendant
            // license.
            if ((requested & LicenseMode.Enhanced) != LicenseMode.None &&
                granted != LicenseMode.None)
            {
              Log("RequestLicenses(Enhanced)");
              if (HasLicense(ENHANCED_APP_CODE))
              {
                Log("PbxLicenseClient Has Enhancement bundle license");
                granted |= LicenseMode.Enhanced;
              }
              else if (AcquireLicense(ENHANCED_APP_CODE) == true)
              {
                Log("PbxLicenseClient Acquired Enhancement bundle license");
                granted |= LicenseMode.Enhanced;
              }
              else
              {
                TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.RequestLicense(Enhanced) Failed");
              }
            }

            //
            // Duplicate VMail license requests will increment the 
            // number assigned so do not guard this one.
            //
            if ((requested & LicenseMode.InMail) != LicenseMode.None &&
                granted != LicenseMode.None)
            {
              // There is no HasLicense check here, so each call with InMail requested acquires one
              // more voicemail license.
              Log("RequestLicenses(Voicemail)");
              if (AcquireLicense(VMAIL_APP_CODE) == true)
              {
                Log("PbxLicenseClient Acquired Voicemail license");
                granted |= LicenseMode.InMail;
              }
              else
              {
                TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.RequestLicense(Voicemail) Failed");
              }
            }

            //
            // Duplicate Calendar license requests will increment the 
            // number assigned but the feature is automatically enabled
            // when the PBX has 4-5 licenses available. We want to guard
            // this one.
            //
            if (calendar == true)
            {
              // Calendar depends on the calendar argument, not on requested, and does not need a
              // base flag in CTI-only mode.
              Log("RequestLicenses(Calendar)");
              if (HasLicense(CALENDAR_APP_CODE))
              {
                Log("PbxLicenseClient Has Calendar license");
                granted |= LicenseMode.Calendar;
                // A held calendar license is given back while the Calendar flag is kept.
                ReleaseLicense(CALENDAR_APP_CODE);
              }
              else
              {
                // AvailableLicenseCount does not keep any license when the PBX grants all 255 it
                // asks for; the count alone decides the flags. Example: 5 available gives
                // Calendar, Acd and Version5, and 6 or more adds Version6.
                int availCount = AvailableLicenseCount(CALENDAR_APP_CODE);
                if (availCount > 0)
                {
                  Log("PbxLicenseClient Acquired Calendar license");
                  granted |= LicenseMode.Calendar;
                  // Thresholds are nested, so each higher flag needs all lower ones: 1 to 3 gives
                  // Calendar only, 4 adds Acd, 5 adds Version5.
                  if (availCount > 3)
                  {
                    Log("PbxLicenseClient Enable ACD license with available count " + availCount.ToString());
                    granted |= LicenseMode.Acd;
                    if (availCount > 4)
                    {
                      Log("PbxLicenseClient Enable Version5 license with available count " + availCount.ToString());
                      granted |= LicenseMode.Version5;
                      if (availCount > 5)
                      {
                        Log("PbxLicenseClient Enable Version6 license with available count " + availCount.ToString());
                        granted |= LicenseMode.Version6;
                      }
                    }
                  }
                }
                else
                {
                  TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.RequestLicense(Calendar) Failed");
                }
              }
            }
            //
            // Duplicate CRM license requests will increment the 
            // number assigned but the feature is not automatically
            // enabled when the PBX is released, so we want to guard
            // this one.
            //
            if (crm == true)
            {
              Log("RequestLicenses(EnhanceCrm)");
              // CRM uses the same pattern as calendar: a held license is released while the flag
              // is kept, and otherwise any positive available count grants the flag.
              if (HasLicense(CRM_APP_CODE))
              {
                Log("PbxLicenseClient Has Enhanced CRM license");
                granted |= LicenseMode.EnhanceCrm;
                ReleaseLicense(CRM_APP_CODE);
              }
              else if (AvailableLicenseCount(CRM_APP_CODE) > 0)
              {
                Log("PbxLicenseClient Acquired Enhanced CRM license");
                granted |= LicenseMode.EnhanceCrm;
              }
              else
              {
                TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.RequestLicense(EnhanceCrm) Failed");
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.RequestLicenses Error: {0}", e.Message);
      }
      // The result combines the flags from each step; a caller should pass it back to
      // ReleaseLicenses.
      return granted;
    }

    /// <summary>
    /// Release licenses for provided mode.
    /// </summary>
    public bool ReleaseLicenses(LicenseMode current)
    {
      // Each matching flag in current releases one license of its application code. rv keeps only
      // the last release attempted and stays false when none of these flags is set.
      bool rv = false;

      // In free mode nothing is sent to the PBX and the method reports success.
      if (FreeLicenseMode())
      {
        // PBX is in free/trial mode. There are no
        // feature licenses allocated.
        rv = true;
        TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.ReleaseLicenses: Skip with PBX in Free/Demo mode");
      }
      else
      {
        if ((current & LicenseMode.Value) != LicenseMode.None)
        {
          rv = ReleaseLicense(SOFTPHONE_APP_CODE);
        }
        // Basic and Superior both map to the single assistant license, so either flag releases
        // one.
        if ((current & (LicenseMode.Basic | LicenseMode.Superior)) != LicenseMode.None)
        {
          rv = ReleaseLicense(ASSISTANT_APP_CODE);
        }
        if ((current & LicenseMode.Enhanced) != LicenseMode.None)
        {
          rv = ReleaseLicense(ENHANCED_APP_CODE);
        }
        if ((current & LicenseMode.InMail) != LicenseMode.None)
        {
          rv = ReleaseLicense(VMAIL_APP_CODE);
        }
        if ((current & LicenseMode.Web) != LicenseMode.None)
        {
          rv = ReleaseLicense(WEB_APP_CODE);
        }
      }

      return rv;
    }

    /// <summary>
    /// Request one license for provided App code.
    /// </summary>
    public bool AcquireLicense(string appCode)
    {
      // Succeeds only when the native call returns 0 and reports a positive count in request; a 0
      // result with a 0 count returns false without logging.
      bool rv = false;
      int result = 0;
      int request = 0;
      StringBuilder licCode = new StringBuilder(256);
      // Register number 1 asks the PBX for exactly one license of appCode.
      result = LicenseRequest(ADD, 1, appCode,
                              ref request, licCode);
      if ((result == 0) && (request > 0))
      {
        rv = true;
      }
      else if (result != 0)
      {
        // The 900 value from LicenseRequest, used when the native call throws, arrives here as a
        // positive result.
        if (result < 0)
        {
          ErrorCodes errCode = (ErrorCodes)result;
          TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.AcquireLicense {1} error result = {0}", errCode, appCode);
        }
        else
        {
          TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.AcquireLicense {1} error result = {0}", result, appCode);
        }
      }

      return rv;
    }

    /// <summary>
    /// Determine available call of provided licenses
    /// in the PBX
    /// </summary>
    public int AvailableLicenseCount(string appCode)
    {
      // Returns 0 for every path that neither grants all 255 nor reports a shortage.
      int rc = 0;
      int avail = 0;
      int request = 0;
      StringBuilder licCode = new StringBuilder(256);

      // Check unallocated license count by requesting 255
      // and checking for the "License Shortage Error"
      rc = LicenseRequest(ADD, 255, appCode,
                           ref request, licCode);
      // When all 255 are granted, the same reported count is released again so the probe keeps
      // nothing; the release result is not checked.
      if (rc == 0 && request > 0)
      {
        TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.AvailableLicenseCount for {0} is at least 255", appCode);
        // We got them all. Put them back
        avail = request;
        rc = LicenseRequest(RELEASE, avail, appCode, ref request, licCode);
      }
      else if (rc == -5)
      {
        // 255 requested, but only request were granted
        avail = 255 - request;
        TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.AvailableLicenseCount for {0} is {1}", appCode, avail);
      }
      else if (rc < 0)
      {
        ErrorCodes errCode = (ErrorCodes)rc;
        TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.AvailableLicenseCount request for {0} failed with RC = {1}", appCode, errCode);
      }
      else
      {
        TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.AvailableLicenseCount request for {0} failed with RC = {1}", appCode, rc);
      }
      return avail;
    }


    /// <summary>
    /// Determine if PBX is in free/demo mode.
    /// </summary>
    public bool FreeLicenseMode()
    {
      // Sends a FREE request with register number 0 and the fixed code "5301"; the PBX counts as
      // being in free mode only when the result is 0 and request comes back positive.
      bool rv = false;
      int result = 0;
      int request = 0;
      StringBuilder licCode = new StringBuilder(256);
      result = LicenseRequest(FREE, 0, "5301",
                              ref request, licCode);
      if ((result == 0) && (request > 0))
      {
        rv = true;
      }
      else if (result != 0)
      {
        if (result < 0)
        {
          ErrorCodes errCode = (ErrorCodes)result;
          TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.FreeLicenseMode error result = {0}", errCode);
        }
        else
        {
          TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.FreeLicenseMode error result = {0}", result);
        }
      }

      return (rv);
    }

    /// <summary>
    /// Get current license set for client.
    /// </summary>
    public LicenseMode GetAllocatedLicenses()
    {
      // Makes six separate HasLicense requests; with the 200 ms spacing, one call takes at least
      // about a second.
      LicenseMode rv = LicenseMode.None;

      if (HasLicense(SOFTPHONE_APP_CODE))
      {
        rv = LicenseMode.Value;
      }
      if (HasLicense(ASSISTANT_APP_CODE))
      {
        // The assistant license cannot tell Basic from Superior, so both flags are reported;
        // Calendar and EnhanceCrm are never reported here.
        rv |= LicenseMode.Basic;
        rv |= LicenseMode.Superior;
      }
      if (HasLicense(ATTENDANT_APP_CODE))
      {
        rv |= LicenseMode.SharedServices;
      }
      if (HasLicense(WEB_APP_CODE))
      {
        rv |= LicenseMode.Web;
      }
      if (HasLicense(VMAIL_APP_CODE))
      {
        rv |= LicenseMode.InMail;
      }
      if (HasLicense(ENHANCED_APP_CODE))
      {
        rv |= LicenseMode.Enhanced;
      }
      return (rv);
    }

    /// <summary>
    /// Get the number of enabled licenes for specified type.
    /// </summary>
    public int GetLicenseCount(string appCode)
    {
      // An INFO request with register number 0 returns the allocated count through the ref
      // argument; count stays 0 unless the native call writes it.
      int count = 0;
      int result = 0;
      StringBuilder licCode = new StringBuilder(256);
      result = LicenseRequest(INFO, 0, appCode,
                              ref count, licCode);
      if ((result == 0) && (count > 0))
      {
        TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.GetLicenseCount for {0} = {1}", appCode, count);
      }
      else if (result != 0)
      {
        if (result < 0)
        {
          ErrorCodes errCode = (ErrorCodes)result;
          TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.GetLicenseCount {1} error result = {0}", errCode, appCode);
        }
        else
        {
          TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.GetLicenseCount {1} error result = {0}", result, appCode);
        }
      }
      // Logged on every path, including errors, so the log always shows the value returned.
      TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.GetLicenseCount {1} count = {0}", count, appCode);
      return (count);
    }

    /// <summary>
    /// Determine if specified license type is allocated
    /// to this instance.
    /// </summary>
    public bool HasLicense(string appCode)
    {
      bool rv = false;
      // Any positive INFO count counts as held; errors give false through a zero count.
      int count = GetLicenseCount(appCode);
      rv = (count > 0);
      return (rv);
    }

    /// <summary>
    /// Release one license of provided App Code.
    /// </summary>
    public bool ReleaseLicense(string appCode)
    {
      // Releases one license by passing 1 as the register number.
      return ReleaseLicense(appCode, 1);
    }

    public bool ReleaseLicense(string appCode, int cnt)
    {
      // Succeeds only when the native call returns 0 and reports a positive count; cnt is passed
      // unchanged as the register number.
      bool rv = false;
      int result = 0;
      int count = 0;
      StringBuilder licCode = new StringBuilder(256);
      result = LicenseRequest(RELEASE, cnt, appCode,
                              ref count, licCode);
      if ((result == 0) && (count > 0))
      {
        rv = true;
      }
      else if (result != 0)
      {
        if (result < 0)
        {
          ErrorCodes errCode = (ErrorCodes)result;
          TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.ReleaseLicense {1} error result = {0}", errCode, appCode);
        }
        else
        {
          TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.ReleaseLicense {1} error result = {0}", result, appCode);
        }
      }

      return (rv);
    }

    /// <summary>
    /// Get the hardware key for the PBX.
    /// </summary>
    public string GetPbxHardwareKey()
    {
      // Returns an empty string when the HWKEY request fails or an exception is caught.
      string rv = String.Empty;
      try
      {
        int inRetData = 0;
        StringBuilder szLicenseCode = new StringBuilder(256);
        // The HWKEY request runs first, and GetHWKeyCode is read only when it returns 0.
        int result = LicenseRequest(HWKEY, 0, SOFTPHONE_APP_CODE,
                                    ref inRetData, szLicenseCode);
        if (result == 0)
        {
          // Call from C code lib to get string from byte pointer
          IntPtr ptr = GetHWKeyCode();
          // The native side returns a pointer to an ANSI string, which is copied into a managed
          // string here.
          rv = Marshal.PtrToStringAnsi(ptr);
        }
        else
        {
          TorvoTix.UdpEvent.LogUtil.Log("GetHWKey License Request Failed {0}", result);
        }
      }
      catch (Exception e)
      {
        TorvoTix.UdpEvent.LogUtil.Log("PbxLicenseClient.GetPbxHardwareKey Error: {0}", e.Message);
      }
      return rv;
    }

    // Private:
    internal void Log(string msg)
    {
      // Sends one message to the shared logging helper.
      TorvoTix.UdpEvent.LogUtil.Log(msg);
    }

    #region LicenseDLLImport

    /// <summary>
    /// By default DllImport marshals these string arguments as ANSI, and the StringBuilder is the
    /// output buffer; callers size it to 256 characters.
    /// </summary>
    [DllImport("TcpComPro.dll", CallingConvention = CallingConvention.StdCall)]
    static extern int TcpComPro(int iRequestType,
                                    int iRegisterNo,
                                    string szApplicationCode,
                                    string szServerIPAddress,
                                    int iServerTCPPort,
                                    string szDeviceType,
                                    string szDeviceNo,
                                    ref int inRetData,
                                    StringBuilder szLicenseCode);

    /// <summary>
    /// Takes an array of TcpComProInfo entries marshaled both in and out.
    /// </summary>
    [DllImport("TcpComPro.dll", CallingConvention = CallingConvention.StdCall)]
    static extern int TcpComProMulti(string strServerIP,
                                     int iServerPort,
                                     int iFreq,
                                     [In, Out]PbxLicenseClient.TcpComProInfo[] testINFO,
                                     int iErrChk);

    /// <summary>
    /// Returns a raw pointer that GetPbxHardwareKey reads after a successful HWKEY request.
    /// </summary>
    [DllImport("TcpComPro.dll", CallingConvention = CallingConvention.StdCall)]
    static extern IntPtr GetHWKeyCode();

    #endregion

    #region Wrapper

    /// <summary>
    /// Marshaling wrapper for license request.
    /// </summary>
    internal int LicenseRequest(int iRequestType,
                              int iRegisterNo,
                              string szApplicationCode,
                              ref int inRetData,
                              StringBuilder szLicenseCode)
    {
      // 900 is returned when the native call throws, for example when the DLL cannot be loaded,
      // and callers treat it as a positive error result.
      int rv = 900;
      try
      {
        TimeSpan since = DateTime.Now.Subtract(this.m_lastReqTime);
        // Sleeps for the rest of the window and blocks the calling thread. Example: a request 50
        // ms after the previous one waits 150 ms.
        if (since < ReqDelay)
        {
          since = ReqDelay.Subtract(since);
          System.Threading.Thread.Sleep(since);
        }
        rv = TcpComPro(iRequestType, iRegisterNo, szApplicationCode,
                       this.m_svrIP, this.m_svrPort, this.m_devType,
                       Device_No, ref inRetData, szLicenseCode);
        // The timestamp is taken after the native call returns, so spacing is measured from the
        // end of the previous request; it is not updated when the call throws.
        this.m_lastReqTime = DateTime.Now;
        // Positive results are logged in hexadecimal; zero and negative results are returned
        // without logging here.
        if (rv > 0)
        {
          TorvoTix.UdpEvent.LogUtil.Log("PbxClient.LicenseRequest returned {0}",
                                          Convert.ToString(rv, 16));
        }
      }
      catch (Exception e)
      {
        TorvoTix.UdpEvent.LogUtil.Log("TcpComPro Error: " + e.Message);
      }
      return rv;
    }
    #endregion
  }
}
