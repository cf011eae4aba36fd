/*
 * Acquires, releases and counts PBX licenses through the native TcpComPro library, and tracks
 * which users hold which local license counts. Public request and release methods turn LicenseMode
 * flags into application code strings and route them through AcquireLicense, ReleaseLicense,
 * AvailableLicenseCount or HasLicense. Each TcpComPro call is made from LicenseRequest, which
 * first spaces calls by the shared MinimumRequestDelay. RequestLicenses and
 * ReleaseLicenses(LicenseMode) check free/demo mode first and skip PBX license traffic when it is
 * on. The per-user table m_licenses exists only after the XmlProWrapper constructor or
 * FetchAvailable has built it, so AssignLicenses, GetAssignedLicenses and ReleaseLicenses(user,
 * ...) must come after one of those.
 */
using System;
using System.Runtime.InteropServices;
using TorvoTix.UdpEvent; // Use LogUtil
using System.Text;
using System.Threading;
using System.Net;
using System.Collections.Generic;

namespace ElriNia
{
    /// <summary>
    /// Each instance keeps the PBX address, port, PbxType and device type fixed at construction,
    /// plus the optional local license table; the request-spacing timestamp belongs to each
    /// instance, while the delay length is static and shared by all.
    /// </summary>
    public class PbxLicenseClient
    {
        // Reference: KX-P Port List.xls
        // License format is indicated as DTDC where DT = Device Type and DC = Device Code
        public const string Desktop_Device_Type = "0x35"; // KX-Native: 0x35, KX-NSU9/KX-ALZ: 0x15
        /// <summary>
        /// The PbxType constructor chooses this as m_devType when the PbxType value is above 6;
        /// otherwise it uses Desktop_Device_Type.
        /// </summary>
        public const string Draco_Device_Type = "0x37"; // KX-DT500 appliance

        /// <summary>
        /// Sent as the device number on every TcpComPro request that LicenseRequest makes.
        /// </summary>
        private const string Device_No = "0x01";
        /// <summary>
        /// Used instead of m_devType for ACD agent requests, which share ACD_AGENT_APP_CODE with
        /// the attendant code but are counted under this device type.
        /// </summary>
        public const string Acd_Device_Type = "0x15";
        public const string Pbx_Version_Type = "0x04";

        // TcpComPro (_TCPComPro.c) Request Types
        private const int INFO = 1;
        private const int ADD = 2;
        private const int RELEASE = 3;
        private const int FREE = 4;
        private const int HWKEY = 5;

        // Note: the CTI codes collapsed with the introduction of TcpComProMulti
        private const int DESKTOP_CODE = 5300;
        private const int SOFTPHONE_CODE = 1;
        private const int ASSISTANT_CODE = 5;
        private const int ATTENDANT_CODE = 4;
        private const int ENHANCEMENT_CODE = 3; // Collapsed EnhancedCRM and Enhancement
        private const int JAPAN_CODE = 6;
        private const int CALENDAR_CODE = 9;    // Reused as SharedServices with 0x09/0x04
        private const int SHAREDSERVICES_CODE = 9;  // Reused
        private const int CRM_CODE = 10;
        private const int MOBILE_CODE = 11;       // external
        private const int VMAIL_CODE = 12;       // 600*/KX-TDE100 InMail, not implemented on 9100
        private const int WEB_CODE = 13;
        private const int VERSION_CODE = 20;
        private const int ADV_FEATURES_CODE = 26; // Callback, Call recording and ACD Management
        private const int SYS_REPORTS_CODE = 27; // Summary and PRT Database Consolidation

        // Minimum TCPComPro Request Delay
        // Some TCP/IP requests fail when license requests happen too close together on the KXTSV PBX
        private const int MIN_REQUEST_DELAY = 200;
        /// <summary>
        /// Static, so a change through MinimumRequestDelay affects every instance; LicenseRequest
        /// sleeps until this much time has passed since that instance's previous request.
        /// </summary>
        private static TimeSpan ReqDelay = TimeSpan.FromMilliseconds(200);

        // Notable TCPComPro Error Codes
        public enum ErrorCodes
        {
            /// <summary>
            /// Negative TcpComPro results are cast to this enum only to build log text; a value
            /// outside these names prints as its number.
            /// </summary>
            Success = 0,                // Normal
            NoLicense = -1,             // No license of the applicable type
            RetryLater = -2,            // Temporarily busy or retry later
            InvalidPassword = -3,       // Invalid password
            InvalidDeviceNumber = -4,   // Invalid device number
            LicenseShortage = -5,       // Insufficient license
            DatabaseError = -6,         // Database access error
            Timeout = -7,               // Function call timeout
            Reserved = -8,              // DLL internal function
        }


        // KXTCOM Application/CTI Codes
        public const string SOFTPHONE_APP_CODE = "0x01";   // IP SOFTPHONE
        public const string ASSISTANT_APP_CODE = "0x05";   // Assistant (also BASIC)
        public const string ATTENDANT_APP_CODE = "0x04";   // Attendant (also SUPERIOR)
        public const string ENHANCED_APP_CODE = "0x03";   // Old Enhancement (v1) of 9000/9100
        public const string JAPAN_APP_CODE = "0x06";   // Used by KX-DT/HA PBX
        public const string CALENDAR_APP_CODE = "0x09";   // Calendar license code (0x09/0x04)
        public const string CRM_APP_CODE = "0x0a";   // Enhanced CRM (v2) for 9350/9355 PBX
        public const string MOBILE_APP_CODE = "0x0b";   // External Device/Mobile licensing (v3)
        public const string VMAIL_APP_CODE = "0x0c";   // InMail
        public const string WEB_APP_CODE = "0x0d";   // Web License (v2)
        public const string SHAREDSERVICES_APP_CODE = "0x09";  // Shared Services (new implementation)
        public const string VERSION_APP_CODE = "0x14";   // PBX Version Level (v2)
        public const string ACD_AGENT_APP_CODE = "0x04";   // ACD will license the same license code as ATTENDANT
        public const string ADV_FEATURES_APP_CODE = "0x1a";   // Advanced Features
        public const string SYS_REPORTS_APP_CODE = "0x1b";   // System Reports

        public const string PBX_V1 = "0x0b";
        public const string PBX_V2 = "0x0c";

        // As used in TcpCmd for System Software License Code Convert
        private const string PRG_FREE_MODE = "9055";
        /// <summary>
        /// FreeLicenseMode reads this key from XmlProWrapper, together with PRG_FREE_MODE, and uses
        /// it to fill m_demoDays only when free mode is on.
        /// </summary>
        private const string PRG_DEMO_DAYS = "1052";

        // TcpComPro Request Structs
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct TcpComProInfo
        {
            /// <summary>
            /// Sequential ANSI layout lets an array of these pass in and out of TcpComProMulti; the
            /// ByValTStr fields are fixed inline buffers of 10 or 15 characters including the
            /// terminator, so longer strings are cut short when marshaled.
            /// </summary>
            public int iInfoRequestType;				// Request Type
            public int iInfoRegisterNo;				// Registration Only (iRequestType = 1,2,3,5)
                                                       // Set 0 for INFO Request Only (iRequestType = 1)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string pcInfoDeviceType;			// IP-PT Device Type
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string pcInfoDeviceNo;				// IP-PT Device No.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string pcInfoApplicationCode;		// KX-TVS Application Code
            public int iInfoLicenseTool;				// Error Reason
                                                       // Full Information Only
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string pcInfoLicenseCode;			// Return License Code (iRequestType = 1 *Registered License Only)
            public int iInfoTcpComPro;				// Error Reason
        }



        // KX-TDE600
        enum TcpLicCodes
        {
            Softphone = 1,
            Enhancement = 3,  // 100*/50/48 seat
            Attendant = 4,    // 100*/50/48 seat
            Assistant = 5,    // 100*/50/48 seat
            Japan = 6,        // KX-DT/HA PBX
            Calendar = 9,     // KX-TDA100 only
            Crm = 10,
            Mobile = 11,
        }

        private enum TcpCmd
        {
            Info = 1,
            Add = 2,
            Release = 3,
            Free = 4,
        }

        // TcpComPro
        [DllImport("TcpComPro.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TcpComPro(
            int iRequestType,
            int iRegisterNo,
            string szApplicationCode,
            string szServerIPAddress,
            int iServerTCPPort,
            string szDeviceType,
            string szDeviceNo,
            out int inRetData,
            StringBuilder szLicenseCode);

        /// <summary>
        /// Batch form that takes an array of TcpComProInfo; the In and Out attributes let the
        /// native side write results back into the same array.
        /// </summary>
        [DllImport("TcpComPro.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TcpComProMulti(
            string strServerIP,
            int iServerPort,
            int iFreq,
            [In, Out] TcpComProInfo[] testINFO,
            int iErrChk);

        /// <summary>
        /// Returns a pointer to an ANSI string; GetPbxHardwareKey calls it only after a HWKEY
        /// request returns 0, and copies the text with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("TcpComPro.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetHWKeyCode();

        /// <summary>
        /// Holds an IP address string, because the constructors replace a host name with its first
        /// resolved address.
        /// </summary>
        private string m_svrIP;
        private int m_svrPort;
        /// <summary>
        /// Default device type for requests that pass none; single-argument overloads such as
        /// AcquireLicense(appCode) fall back to it.
        /// </summary>
        private string m_devType = Desktop_Device_Type;

        /// <summary>
        /// Selects the license codes that RequestLicenses, ReleaseLicenses and GetAllocatedLicenses
        /// use; Japan, SV9100 and the other values each take their own branches.
        /// </summary>
        private PbxType m_pbx = PbxType.SV9100;

        // Stash PBX KxKey (hardware key code)
        private string m_pbxKey;

        /// <summary>
        /// Starts at midnight of the current day, so the first request normally runs without
        /// waiting; LicenseRequest updates it after every call.
        /// </summary>
        private DateTime m_lastReqTime = DateTime.Now.Date;
        /// <summary>
        /// When set, FreeLicenseMode reads the free and demo settings from it instead of asking the
        /// PBX.
        /// </summary>
        private XmlProWrapper m_xp = null;
        /// <summary>
        /// One LicenseCount per LicenseMode flag, holding the PBX count and the users assigned
        /// against it; it stays null until the XmlProWrapper constructor or FetchAvailable builds
        /// it.
        /// </summary>
        private List<LicenseCount> m_licenses = null;

        /// <summary>
        /// Only FreeLicenseMode sets this, on its XmlProWrapper path; FetchAvailable reads it to
        /// report fixed demo counts, so FreeLicenseMode must run first for those counts to apply.
        /// </summary>
        private bool m_demo = false;
        /// <summary>
        /// Demo day count parsed from PRG_DEMO_DAYS; a non-numeric value sets it to 0 and a missing
        /// value leaves it unchanged.
        /// </summary>
        private int m_demoDays = 0;

        /// <summary>
        /// CTI License Client
        /// </summary>
        /// <param name="pbxIP">PBX IP Address</param>
        /// <param name="port">PBX KXCOM Port</param>
        public PbxLicenseClient(string pbxIP, int port, PbxType pbx)
        {
            // Stores the address and resolves a host name if needed, then picks the device type
            // from the PbxType; it then queries the hardware key, so IsAvailable reflects the PBX
            // state at construction time.
            m_svrIP = pbxIP;

            // Some products are configured with PBX host names instead of IP addresses
            IPAddress ip = IPAddress.Any;
            // A literal IP address is kept as given; any other string goes to DNS, and
            // Dns.GetHostAddresses throws out of this constructor if the name cannot be resolved.
            if (!IPAddress.TryParse(pbxIP, out ip))
            {
                // Resolve DNS or NetBios names
                IPAddress[] addrs = Dns.GetHostAddresses(pbxIP);
                if (addrs != null && addrs.Length > 0)
                {
                    // Only the first resolved address is used; if the lookup returns none, the
                    // original name is kept.
                    m_svrIP = addrs[0].ToString();
                }
            }

            m_svrPort = port;
            m_pbx = pbx;
            // Example: a PbxType whose numeric value is 7 or more selects Draco_Device_Type, while
            // 6 or less selects Desktop_Device_Type.
            if ((int)pbx > 6)
            {
                m_devType = Draco_Device_Type;
            }
            else
            {
                m_devType = Desktop_Device_Type;
            }
            
            LogUtil.Log("PbxLicenseClient({0}, {1})", pbxIP, port);
            // Besides logging, GetPbxHardwareKey stores the key in PbxKey as a side effect.
            LogUtil.Log("PbxLicenseClient PBX Hardware Key = {0}", this.GetPbxHardwareKey());
        }

        /// <summary>
        /// CTI License Client
        /// </summary>
        /// <param name="pbxIP">PBX IP Address</param>
        /// <param name="port">PBX KXCOM Port</param>
        public PbxLicenseClient(string pbxIP, int port) : this(pbxIP, port, PbxType.SV9100)
        {
        }

        /// <summary>
        /// CTI License Client
        /// </summary>
        /// <param name="pbxIP"></param>
        /// <param name="port"></param>
        /// <param name="xp"></param>
        public PbxLicenseClient(string pbxIP, int port, XmlProWrapper xp)
        {
            // Handles the address the same way as the PbxType constructor, but fixes the PBX type
            // to SV9100 and the device type to the desktop value, and also builds the local
            // license table.
            m_svrIP = pbxIP;

            // Some products are configured with PBX host names instead of IP addresses
            IPAddress ip = IPAddress.Any;
            if (!IPAddress.TryParse(pbxIP, out ip))
            {
                // Resolve DNS or NetBios names
                IPAddress[] addrs = Dns.GetHostAddresses(pbxIP);
                if (addrs != null && addrs.Length > 0)
                {
                    m_svrIP = addrs[0].ToString();
                }
            }

            m_svrPort = port;
            m_xp = xp;
            m_pbx = PbxType.SV9100;
            m_devType = PbxLicenseClient.Desktop_Device_Type;
            
            LogUtil.Log("PbxLicenseClient({0}, {1})", pbxIP, port);
            LogUtil.Log("PbxLicenseClient PBX Hardware Key = {0}", this.GetPbxHardwareKey());

            // Builds m_licenses by walking every LicenseMode name except None and adding a
            // zero-count LicenseCount for each; FetchAvailable fills in the real counts later.
            LicenseMode mode = LicenseMode.None;
            m_licenses = new List<LicenseCount>();
            LicenseMode licMode;
            LicenseCount cnt;
            string[] licenses = Enum.GetNames(mode.GetType());
            foreach (string s in licenses)
            {
                // Make sure it isn't LicenseMode.None
                if (!s.Equals(mode.ToString()))
                {
                    if (Enum.TryParse<LicenseMode>(s, out licMode))
                    {
                        // Flags at or above 0x2000000 get no entry, so they can't be assigned or
                        // counted through this table; for example 0x1000000 is kept and 0x2000000
                        // is skipped.
                        if ((int)licMode < 0x2000000)
                        {
                            cnt = new LicenseCount(licMode, 0);
                            m_licenses.Add(cnt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extract the PBX version (bits 24-30) from the supplied license mode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static int GetVersionByte(LicenseMode mode)
        {
            // Masks bits 24 to 30 and shifts them down; for example a mode with value 0x04000010
            // yields 4.
            int v = 0;
            v = ((Convert.ToInt32(mode) & 0x7F000000) >> 24);
            return v;
        }

        /// <summary>
        /// Add some version to provided mode and return
        /// </summary>
        /// <param name="original"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public static LicenseMode AddVersionByte(LicenseMode original, int version)
        {
            // Keeps only the low four bits of version and ORs them into bits 24 to 27; for example
            // version 0x13 becomes 3, so 0x00000010 turns into 0x03000010.
            LicenseMode m = original;
            version &= 0xF;
            int v = version << 24;
            // OR never clears bits that are already set, so adding 2 to a mode that already
            // carries 1 leaves 3 in the version field.
            m = (LicenseMode)((int)m | v);
            return m;
        }

        /// <summary>
        /// Specify or request the minimum delay between PBX license requests
        /// </summary>
        public static TimeSpan MinimumRequestDelay
        {
            // Reads and writes the static ReqDelay, so a new value applies to all instances at
            // once.
            get
            {
                return PbxLicenseClient.ReqDelay;
            }

            set
            {
                PbxLicenseClient.ReqDelay = value;
            }
        }

        /// <summary>
        /// Indicates whether this PbxLicenseConnection is available to make license requests
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                // True only when the stored key is non-empty; that key is set by GetPbxHardwareKey
                // or the PbxKey setter.
                return !String.IsNullOrEmpty(this.PbxKey);
            }
        }

        /// <summary>
        /// Unique PBX Hardware ID
        /// </summary>
        public string PbxKey
        {
            // GetPbxHardwareKey writes an empty string here when the lookup fails.
            get { return this.m_pbxKey; }
            set { this.m_pbxKey = value; }
        }

        /// <summary>
        /// Assign a license of the given type to the required user/extension
        /// </summary>
        /// <param name="user">User/Extension requiring the license</param>
        /// <param name="license">License type</param>
        private bool AssignLicense(string user, LicenseMode license)
        {
            // Finds the first LicenseCount whose License exactly equals the flag and lets it
            // decide whether the user fits; a flag with no entry returns false and logs nothing.
            bool b = false;
            foreach (LicenseCount cnt in m_licenses)
            {
                if (cnt.License == license)
                {
                    b = cnt.AssignLicense(user);
                    if (b)
                    {
                        LogUtil.Log("AssignLicense({0}, {1}): Assigned with used {2} of {3}", user, license, cnt.Used, cnt.Count);
                    }
                    else
                    {
                        LogUtil.Log("AssignLicense({0}, {1}): Unable to assign with used {2} of {3}", user, license, cnt.Used, cnt.Count);
                    }
                    // Stops after the first matching entry, so each flag charges one count at
                    // most.
                    break;
                }
            }

            return b;
        }

        /// <summary>
        /// Assign the specified licenses
        /// </summary>
        /// <param name="user">User requiring the license(s)</param>
        /// <param name="requested">Requested license(s)</param>
        /// <returns>Assigned license(s)</returns>
        public LicenseMode AssignLicenses(string user, LicenseMode requested)
        {
            // Assigns each named flag of requested on its own and collects the ones that succeed,
            // then stamps the version byte from the count of the VersionBit1 entry.
            LicenseMode ok = LicenseMode.None;

            // The names come from the enum's string form, split on commas; each piece is trimmed
            // before parsing.
            string[] reqs = requested.ToString().Split(',');
            LicenseMode licMode;
            foreach (string s in reqs)
            {
                if(Enum.TryParse<LicenseMode>(s.Trim(), out licMode))
                {
                    if (AssignLicense(user, licMode))
                    {
                        ok |= licMode;
                    }
                }
            }

            // Example: if the VersionBit1 entry has Count 4, 0x04000000 is ORed into the result; a
            // missing entry or a zero count leaves the version bits clear.
            LicenseCount lc = this.FindLicenseCount(LicenseMode.VersionBit1);
            if (lc != null && lc.Count > 0)
            {
                ok = PbxLicenseClient.AddVersionByte(ok, lc.Count);
            }

            return ok;
        }

        /// <summary>
        /// Linear search by exact License value; returns null when m_licenses has no such entry.
        /// </summary>
        private LicenseCount FindLicenseCount(LicenseMode mode)
        {
            LicenseCount found = null;
            for (int i = 0; i < m_licenses.Count; i++)
            {
                if (m_licenses[i].License == mode)
                {
                    found = m_licenses[i];
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Return any assigned license/mode for the given user/extension
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public LicenseMode GetAssignedLicenses(string user)
        {
            // ORs together the License of every entry that lists the user; the result is None if
            // no entry lists them.
            LicenseMode m = LicenseMode.None;

            foreach (LicenseCount cnt in m_licenses)
            {
                if (cnt.IsAssigned(user))
                {
                    m |= cnt.License;
                }
            }

            return m;
        }

        /// <summary>
        /// Release any assigned licenses for user
        /// </summary>
        /// <param name="user"></param>
        /// <param name="assigned"></param>
        /// <returns></returns>
        public LicenseMode ReleaseLicenses(string user, LicenseMode assigned)
        {
            // Releases the user from every entry in m_licenses, not only those named in assigned,
            // which appears only in the log text; the result ORs the flags the user was actually
            // released from.
            LicenseMode m = LicenseMode.None;

            foreach (LicenseCount cnt in m_licenses)
            {
                if (cnt.ReleaseLicense(user))
                {
                    m |= cnt.License;
                    LogUtil.Log("ReleaseLicense({0}, {1}): Released User. Still using {2} of {3}", user, assigned, cnt.Used, cnt.Count);
                }
                else
                {
                    LogUtil.Log("ReleaseLicense({0}, {1}): User is not assigned. Using {2} of {3}", user, assigned, cnt.Used, cnt.Count);
                }
            }

            return m;
        }

       /// <summary>
        /// Request the specified licenses
        /// </summary>
        /// <param name="requested">Flags of requested license modes</param>
        /// <param name="ctiOnly">CTI only request</param>
        /// <param name="crm">True if Enhanced CRM may be requested</param>
        /// <returns>Allocated license modes</returns>
        public LicenseMode RequestLicenses(LicenseMode requested, bool ctiOnly, bool crm)
        {
            // Builds up the granted flags step by step; if an exception occurs, the flags granted
            // so far are still returned after the error is logged.
            LicenseMode ok = LicenseMode.None;
            // Enhanced CRM is requested only when the caller allows it through crm and the
            // EnhanceCrm flag is also set.
            bool bECrm = crm && ((requested & LicenseMode.EnhanceCrm) == LicenseMode.EnhanceCrm);
            // bVal marks a softphone request; when it is set and the softphone license fails, the
            // other CTI licenses in the gated block are skipped.
            bool bVal = (requested & LicenseMode.Value) != 0;
            try
            {
                // In free/demo mode nothing is acquired; the requested flags are echoed back, with
                // extras added depending on the PBX type.
                if (FreeLicenseMode())
                {
                    this.Log("PbxLicenseClient.RequestLicenses:  In Free/Demo License mode");
                    ok = requested;
                    // Acd is added for PBX types other than Japan and SV9100, even when it was not
                    // requested.
                    if (!(m_pbx == PbxType.Japan || m_pbx == PbxType.SV9100))
                        ok |= LicenseMode.Acd;
                    if (bECrm)
                    {
                        ok |= LicenseMode.EnhanceCrm;
                    }
                    // For PbxType values below 7 the version field is set to 0xF, the largest
                    // value AddVersionByte keeps.
                    if ((int)m_pbx < 7)
                    {
                        ok = PbxLicenseClient.AddVersionByte(ok, 0xF);
                    }
                }
                else if (m_pbx == PbxType.Japan)
                {
                    // A Japan PBX uses a single code; Basic is granted only when this call
                    // acquires it, so a license that is already held leaves the result at None.
                    if (!this.HasLicense(PbxLicenseClient.JAPAN_APP_CODE))
                    {
                        if (this.AcquireLicense(PbxLicenseClient.JAPAN_APP_CODE))
                        {
                            ok = LicenseMode.Basic;
                        }
                    }
                }
                else
                {
                    // Acquire softphone license
                    if (bVal)
                    {
                        this.Log("ReqestLicense(Softphone)");
                        // A softphone license that is already held counts as granted without a new
                        // ADD request.
                        if (!this.HasLicense(PbxLicenseClient.SOFTPHONE_APP_CODE))
                        {
                            if (this.AcquireLicense(PbxLicenseClient.SOFTPHONE_APP_CODE))
                            {
                                ok = LicenseMode.Value;
                            }
                        }
                        else
                        {
                            ok = LicenseMode.Value;
                        }

                        if (ok != LicenseMode.None)
                        {
                            this.Log("PbxLicenseClient Acquired Softphone license");
                        }
                        else
                        {
                            this.Log("PbxLicenseClient: Unable to acquire softphone license");
                        }
                    }

                    // Example: requested = Value | Basic with no softphone license available
                    // leaves ok at None, so Basic is never tried; requested = Basic alone skips
                    // the softphone step and tries Basic directly.
                    if (!bVal || ok != LicenseMode.None)
                    {
                        // Acquire Assistant License
                        if ((requested & LicenseMode.Basic) != 0)
                        {
                            if (this.AcquireLicense(PbxLicenseClient.ASSISTANT_APP_CODE))
                            {
                                this.Log("PbxLicenseClient Acquired Assistant license");
                                ok |= LicenseMode.Basic;
                            }
                            else
                            {
                                LogUtil.Log("PbxLicenseClient.RequestLicense(Assistant) Failed");
                            }
                        }

                        // Acquire Web Third-Party Application license
                        if ((requested & LicenseMode.Web) != 0)
                        {
                            if (this.AcquireLicense(PbxLicenseClient.WEB_APP_CODE))
                            {
                                this.Log("PbxLicenseClient: Acquired Web License");
                                ok |= LicenseMode.Web;
                            }
                            else
                            {
                                this.Log("PbxLicenseClient: Failed to acquire Web License");
                            }
                        }

                        // Acquire attendant license
                        if ((requested & LicenseMode.Superior) != 0 && (ok & (LicenseMode.Basic | LicenseMode.Web)) != 0)
                        {
                            // Reached only when Superior was requested and Basic or Web was
                            // granted above; PBX types other than SV9100 grant Superior without
                            // any PBX call.
                            if (m_pbx == PbxType.SV9100)
                            {
                                this.Log("RequestLicenses(Attendant)");
                                if (this.AcquireLicense(PbxLicenseClient.ATTENDANT_APP_CODE))
                                {
                                    ok |= LicenseMode.Superior;
                                    this.Log("Acquired Attendant license");
                                }
                                else
                                {
                                    LogUtil.Log("PbxLicenseClient.RequestLicense(Attendant) Failed");
                                }
                            }
                            else
                            {
                                // SV8100 Supports Attendant Console features with basic license
                                ok |= LicenseMode.Superior;
                            }
                        }

                        // Shared Services License Handling is not the same on KXT9100 and SV8100 (see additional logic below)
                        if ((requested & LicenseMode.SharedServices) != 0 && ok != LicenseMode.None)
                        {
                            // On SV9100 the shared services code is only probed for availability;
                            // the probe adds and releases again, so no license is held afterwards.
                            if (m_pbx == PbxType.SV9100)
                            {
                                if (this.AvailableLicenseCount(PbxLicenseClient.SHAREDSERVICES_APP_CODE) > 0)
                                {
                                    this.Log("PbxLicenseClient Available Shared Services license");
                                    ok |= LicenseMode.SharedServices;
                                }
                            }
                            else
                            {
                                // Check if we have an attendant license
                                this.Log("RequestLicenses(Attendant) for Shared Services");
                                // Other PBX types map shared services onto the attendant code: an
                                // attendant license already held, or at least one available,
                                // grants the flag without acquiring anything.
                                if (this.HasLicense(PbxLicenseClient.ATTENDANT_APP_CODE))
                                {
                                    this.Log("PbxLicenseClient Has Shared Services license");
                                    ok |= LicenseMode.SharedServices;
                                }
                                else if (this.AvailableLicenseCount(PbxLicenseClient.ATTENDANT_APP_CODE) > 0)
                                {
                                    this.Log("PbxLicenseClient Available Shared Services license");
                                    ok |= LicenseMode.SharedServices;
                                }
                                else
                                {
                                    LogUtil.Log("PbxLicenseClient.RequestLicense(Attendant) for shared services Failed");
                                }
                            }
                        }

                        // Acquire InMail license
                        if ((requested & LicenseMode.InMail) != 0 && ok != LicenseMode.None)
                        {
                            // As with shared services, InMail is tried only when an earlier step
                            // granted something.
                            this.Log("RequestLicenses(Voicemail)");
                            if (this.AcquireLicense(PbxLicenseClient.VMAIL_APP_CODE))
                            {
                                this.Log("PbxLicenseClient Acquired Voicemail license");
                                ok |= LicenseMode.InMail;
                            }
                            else
                            {
                                LogUtil.Log("PbxLicenseClient.RequestLicense(Voicemail) Failed");
                            }
                        }

                        // ACD, Advanced and the version level are handled only on SV9100.
                        if (m_pbx == PbxType.SV9100)
                        {
                            // Acquire ACD Agent license
                            if ((requested & LicenseMode.Acd) != 0)
                            {
                                // ACD agents use the attendant application code under
                                // Acd_Device_Type, so they are counted apart from attendant
                                // licenses.
                                if (this.AcquireLicense(PbxLicenseClient.ACD_AGENT_APP_CODE, PbxLicenseClient.Acd_Device_Type))
                                {
                                    ok |= LicenseMode.Acd;
                                    this.Log("PbxLicenseClient Acquired ACD Agent license");
                                }
                                else
                                {
                                    // This probe feeds only the log message; it does not change
                                    // the result.
                                    int avail = this.AvailableLicenseCount(PbxLicenseClient.ACD_AGENT_APP_CODE, PbxLicenseClient.Acd_Device_Type);
                                    this.Log("PbxLicenseClient.RequestLicenses(AcdAgent) Failed with available count: " + avail);
                                }
                            }

                            // Acquire Advanced Features license
                            if ((requested & LicenseMode.Advanced) != 0)
                            {
                                if (this.AcquireLicense(PbxLicenseClient.ADV_FEATURES_APP_CODE))
                                {
                                    ok |= LicenseMode.Advanced;
                                    this.Log("PbxLicenseClient Acquired Advanced features license");
                                }
                                else
                                {
                                    this.Log("PbxLicenseClient: Failed to acquire Advanced features license");
                                }
                            }

                            // Acquire PBX Version
                            int cnt = this.AvailableLicenseCount(PbxLicenseClient.VERSION_APP_CODE);    // 9000 = 2, 9050 = 3, 9100 = 4
                            // The version level is the available count of VERSION_APP_CODE; for
                            // example a count of 4 puts 4 into bits 24 to 27, and a count above 15
                            // keeps only its low four bits.
                            if (cnt > 0)
                            {
                                ok = PbxLicenseClient.AddVersionByte(ok, cnt);
                                this.Log("PbxLicenseClient.RequestLicense(VersionLevel) = " + cnt);
                            }
                            else
                            {
                                LogUtil.Log("PbxLicenseClient.RequestLicense(VersionLevel) Failed");
                            }
                        }
                    }

                    // Runs outside the bVal gate, so Enhanced CRM is tried even when the softphone
                    // license failed.
                    if (bECrm)
                    {
                        this.Log("RequestLicenses(EnhanceCrm)");
                        if (m_pbx == PbxType.SV9100)
                        {
                            if (this.AcquireLicense(PbxLicenseClient.CRM_APP_CODE))
                            {
                                this.Log("PbxLicenseClient Acquired Enhanced CRM license");
                                ok |= LicenseMode.EnhanceCrm;
                            }
                            else
                            {
                                LogUtil.Log("PbxLicenseClient.RequestLicense(EnhanceCrm) Failed");
                            }
                        }
                        else
                        {
                            // No Enhanced CRM license on SV8100, only CallTransfer
                            // which should be acquired when CTT asks to acquire the 
                            // CRM license with LicenseMode.CallTransfer
                            if (this.HasLicense(PbxLicenseClient.CRM_APP_CODE))
                            {
                                this.Log("PbxLicenseClient Has Enhanced CRM license");
                                ok |= LicenseMode.EnhanceCrm;
                                // On PBX types other than SV9100, a CRM license that is already
                                // held grants the flag and is then released on the PBX, so the
                                // flag is reported without keeping the license.
                                this.ReleaseLicense(PbxLicenseClient.CRM_APP_CODE);
                            }
                            else if (this.AvailableLicenseCount(PbxLicenseClient.CRM_APP_CODE) > 0)
                            {
                                // Here availability alone grants the flag; no license is acquired.
                                this.Log("PbxLicenseClient Acquired Enhanced CRM license");
                                ok |= LicenseMode.EnhanceCrm;
                            }
                            else
                            {
                                LogUtil.Log("PbxLicenseClient.RequestLicense(EnhanceCrm) Failed");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; the method still returns the partial result below.
                LogUtil.Log("PbxLicenseClient.RequestLicenses Error: {0}", e.Message);
            }

            LogUtil.Log("PbxLicenseClient.RequestLicenses({0}) returned {1}", requested, ok);
            return ok;
        }

        /// <summary>
        /// Release all licenses within the specified LicenseMode
        /// </summary>
        /// <param name="current"></param>
        /// <returns></returns>
        public bool ReleaseLicenses(LicenseMode current)
        {
            // Releases the PBX licenses implied by the flags in current; the return value reflects
            // only the last release attempted, and stays false when no matching flag is set.
            bool ok = false;

            // No need to release licenses with PBX in free mode
            if (this.FreeLicenseMode())
            {
                // Free/demo mode reports success without contacting the PBX.
                LogUtil.Log("PbxLicenseClient.ReleaseLicenses: Skip with PBX in Free/Demo mode");
                ok = true;
            }
            else if (m_pbx == PbxType.Japan)
            {
                ok = this.ReleaseLicense(PbxLicenseClient.JAPAN_APP_CODE);
            }
            else
            {
                if ((current & LicenseMode.Value) != 0)
                {
                    this.Log("Release softphone license: 0x01");
                    ok = this.ReleaseLicense(PbxLicenseClient.SOFTPHONE_APP_CODE);
                }
                // Basic and Superior both release the assistant code; on SV9100, Superior also
                // releases the attendant code below.
                if ((current & (LicenseMode.Basic | LicenseMode.Superior)) != 0)
                {
                    this.Log("Release Assistant license: 0x05");
                    ok = this.ReleaseLicense(PbxLicenseClient.ASSISTANT_APP_CODE);
                }
                if ((current & LicenseMode.InMail) != 0)
                {
                    this.Log("Release InMail/Voicemail license: 0x0c");
                    ok = this.ReleaseLicense(PbxLicenseClient.VMAIL_APP_CODE);
                }
                if ((current & LicenseMode.Web) != 0)
                {
                    this.Log("Release Web license: 0x0d");
                    ok = this.ReleaseLicense(PbxLicenseClient.WEB_APP_CODE);
                }
                if (m_pbx == PbxType.SV9100)
                {
                    if ((current & LicenseMode.Superior) != 0)
                    {
                        this.Log("Release Attendant/Superior license: 0x04");
                        ok = this.ReleaseLicense(PbxLicenseClient.ATTENDANT_APP_CODE);
                    }
                    if ((current & LicenseMode.Acd) != 0)
                    {
                        this.Log("Release ACD Agent license");
                        // ACD release uses the ACD device type and a count of one, matching how
                        // RequestLicenses acquired it.
                        ok = this.ReleaseLicense(PbxLicenseClient.ACD_AGENT_APP_CODE, PbxLicenseClient.Acd_Device_Type, 1);
                    }
                    if ((current & LicenseMode.SharedServices) != 0)
                    {
                        this.Log("Release Shared Services license: 0x09");
                        ok = this.ReleaseLicense(PbxLicenseClient.SHAREDSERVICES_APP_CODE);
                    }
                    if ((current & LicenseMode.EnhanceCrm) != 0)
                    {
                        this.Log("Release Enhanced CRM license: 0x0a");
                        ok = this.ReleaseLicense(PbxLicenseClient.CRM_APP_CODE);
                    }
                    if ((current & LicenseMode.Advanced) != 0)
                    {
                        this.Log("release Advanced features license: 0x1a");
                        ok = this.ReleaseLicense(PbxLicenseClient.ADV_FEATURES_APP_CODE);
                    }
                }
            }

            return ok;
        }

        /// <summary>
        /// Acquire a license for ETI-IP_PT..
        /// </summary>
        /// <param name="appCode"></param>
        /// <returns></returns>
        public bool AcquireLicense(string appCode)
        {
            // Uses the device type chosen at construction.
            return AcquireLicense(appCode, this.m_devType);
        }

        /// <summary>
        /// Acquire a license of the given device and application type
        /// </summary>
        /// <param name="appCode"></param>
        /// <returns></returns>
        public bool AcquireLicense(string appCode, string devType)
        {
            // Asks the PBX to add one license; success needs both a zero result and a positive
            // returned count, and a zero result with a zero count returns false without logging.
            bool getLicense = false;
            int result = 0;
            int retData = 0;
            // The formatted code is used only in log messages.
            string code = this.FormatLicense(devType, appCode);
            StringBuilder lic = new StringBuilder(256);
            result = this.LicenseRequest(ADD, 1, appCode, devType, ref retData, lic);
            if (result == 0 && retData > 0)
            {
                getLicense = true;
            }
            else if (result != 0)
            {
                if (result < 0)
                {
                    // Negative results are shown by their ErrorCodes name; positive ones,
                    // including 900 from LicenseRequest after an exception, are shown as numbers.
                    PbxLicenseClient.ErrorCodes err = (PbxLicenseClient.ErrorCodes)result;
                    LogUtil.Log("PbxLicenseClient.AcquireLicense {0} error result = {1}/{2}", code, err, lic.ToString());
                }
                else
                {
                    LogUtil.Log("PbxLicenseClient.AcquireLicense {0} error result = {1}/{2}", code, result, lic.ToString());
                }
            }

            return getLicense;
        }

        /// <summary>
        /// Return the number of licenses available for this device type
        /// </summary>
        /// <param name="appCode">Application code for request</param>
        /// <returns></returns>
        public int AvailableLicenseCount(string appCode)
        {
            // Probes with m_devType, whereas GetAvailableCount passes Desktop_Device_Type for most
            // modes.
            return AvailableLicenseCount(appCode, m_devType);
        }

        /// <summary>
        /// Return the number of licenses available (maximum of 255 as per TcpComPro support)
        /// </summary>
        /// <param name="appCode">Application code for request</param>
        /// <returns></returns>
        public int AvailableLicenseCount(string appCode, string devType)
        {
            // Measures availability by trying to add 255 licenses at once. If that succeeds, the
            // returned count is the answer and the same number is released straight away. If the
            // PBX answers LicenseShortage, the count is 255 minus the returned value, for example
            // 255 - 250 = 5. Any other result yields 0.
            int result = 0;
            int retData = 0;
            int count = 0;
            string code = this.FormatLicense(devType, appCode);
            StringBuilder lic = new StringBuilder(256);

            // Try to add the maximum number of TcpComPro licenses (255)
            result = this.LicenseRequest(ADD, 255, appCode, devType, ref retData, lic);
            if (result == 0 && retData > 0)
            {
                // All of them could be added, so release them again
                LogUtil.Log("PbxLicenseClient.AvailableLicenseCount for {0} is at least 255", code);
                // retData is copied into count before the release call overwrites it.
                count = retData;
                result = this.LicenseRequest(RELEASE, count, appCode, devType, ref retData, lic);
            }
            else if (result == (int)ErrorCodes.LicenseShortage)
            {
                // Why does this work?  The request returns -5 with retData filled w/ licenses available
                count = 255 - retData;
                LogUtil.Log("PbxLicenseClient.AvailableLicenseCount for {0} is {1}", code, count);
            }
            else
            {
                if (result < 0)
                {
                    // Errors are logged in the same form as in AcquireLicense, and the count stays
                    // 0.
                    PbxLicenseClient.ErrorCodes err = (PbxLicenseClient.ErrorCodes)result;
                    LogUtil.Log("PbxLicenseClient.AvailableLicenseCount request for {0} failed with RC = {1}/{2}", code, err, lic.ToString());
                }
                else
                {
                    LogUtil.Log("PbxLicenseClient.AvailableLicenseCount request for {0} failed with RC = {1}/{2}", code, result, lic.ToString());
                }
            }

            return count;
        }

        public LicenseCount[] FetchAvailable()
        {
            // Fills in Count on each LicenseCount, first building the table if neither the
            // XmlProWrapper constructor nor an earlier call has; returns an array of the same
            // entry objects, so callers see later count updates.
            int count;
            // Uses the same construction rule as the XmlProWrapper constructor: every name except
            // None whose value is below 0x2000000.
            if (m_licenses == null)
            {
                m_licenses = new List<LicenseCount>();
                LicenseCount cnt;
                LicenseMode lm;
                LicenseMode mode = LicenseMode.None;
                string[] licenses = Enum.GetNames(mode.GetType());
                foreach (string s in licenses)
                {
                    // Make sure it isn't LicenseMode.None
                    if (!s.Equals(mode.ToString()))
                    {
                        if (Enum.TryParse<LicenseMode>(s, out lm))
                        {
                            if ((int)lm < 0x2000000)
                            {
                                cnt = new LicenseCount(lm, 0);
                                m_licenses.Add(cnt);
                            }
                        }
                    }
                }
            }

            foreach(LicenseCount lc in m_licenses)
            {
                // Demo counts are fixed without contacting the PBX: flags below 0x1000000 get 999
                // and the rest get 15.
                if (m_demo)
                {
                    if ((int)lc.License < 0x1000000)
                    {
                        // Desktop seats
                        count = 999;
                    }
                    else
                    {
                        // Draco Special/Standard licenses max at 15, but SV PBX don't know what 
                        // Draco product is..and we don't have spec'ed per product distinction.
                        count = 15;
                    }
                }
                else
                {
                    // Each live lookup makes one or two PBX requests, each spaced by
                    // MinimumRequestDelay, so the call time grows with the number of entries.
                    count = this.GetAvailableCount(lc.License);
                }

                lc.Count = count;
            }

            return this.m_licenses.ToArray();
        }

        /// <summary>
        /// Returns all licenses allocated/assigned for this device type
        /// </summary>
        /// <returns>Allocated license(s)</returns>
        public LicenseMode GetAllocatedLicenses()
        {
            // Reports held licenses by asking the PBX for the count of each application code; each
            // check is a separate INFO request.
            LicenseMode packageMode = LicenseMode.None;

            // KX-TDA100/KX-TDA200
            if (m_pbx == PbxType.Japan)
            {
                if (this.HasLicense(PbxLicenseClient.JAPAN_APP_CODE))
                {
                    packageMode = LicenseMode.Basic;
                }
            }
            else
            {
                // Check for Softphone application code
                if (this.HasLicense(PbxLicenseClient.SOFTPHONE_APP_CODE))
                {
                    this.Log("GetAllocatedLicenses: Has softphone license");
                    packageMode = LicenseMode.Value;
                }

                // Check for Assistant application code
                if (this.HasLicense(PbxLicenseClient.ASSISTANT_APP_CODE))
                {
                    this.Log("GetAllocatedLicenses: Has Assistant license");
                    packageMode |= LicenseMode.Basic;
                    // Outside SV9100, an assistant license also counts as Superior.
                    if (m_pbx != PbxType.SV9100)
                        packageMode |= LicenseMode.Superior;
                }

                // Check for the Attendant application code, which counts as superior on the SV9100
                // and permits shared services access otherwise
                if (this.HasLicense(PbxLicenseClient.ATTENDANT_APP_CODE))
                {
                    this.Log("GetAllocatedLicenses: Has Attendant license");
                    // The attendant code means Superior on SV9100 and SharedServices on other
                    // types.
                    if (m_pbx == PbxType.SV9100)
                        packageMode |= LicenseMode.Superior;
                    else
                        packageMode |= LicenseMode.SharedServices;
                }

                // Check for the Web or Third-Party application codes
                if (this.HasLicense(PbxLicenseClient.WEB_APP_CODE))
                {
                    this.Log("GetAllocatedLicenses: Has Web license");
                    packageMode |= LicenseMode.Web;
                }

                // Check for Voicemail/InMail application code
                if (this.HasLicense(PbxLicenseClient.VMAIL_APP_CODE))
                {
                    this.Log("GetAllocatedLicenses: Has InMail/Voicemail license");
                    packageMode |= LicenseMode.InMail;
                }

                // SV9100-only codes
                if (m_pbx == PbxType.SV9100)
                {
                    // Check for Enhanced CRM application code
                    if (this.HasLicense(PbxLicenseClient.CRM_APP_CODE))
                    {
                        this.Log("GetAllocatedLicenses: Has Enhanced CRM license");
                        packageMode |= LicenseMode.EnhanceCrm;
                    }

                    // Check for Calendar/Shared Services presence
                    if (this.HasLicense(PbxLicenseClient.CALENDAR_APP_CODE))
                    {
                        // CALENDAR_APP_CODE has the same value as SHAREDSERVICES_APP_CODE, so this
                        // is the SV9100 shared services check.
                        this.Log("GetAllocatedLicenses: Has Shared Services license");
                        packageMode |= LicenseMode.SharedServices;
                    }

                    // ACD agents are checked under Acd_Device_Type; the attendant code under the
                    // default device type was already checked above.
                    if (this.HasLicense(PbxLicenseClient.ACD_AGENT_APP_CODE, PbxLicenseClient.Acd_Device_Type))
                    {
                        this.Log("GetAllocatedLicenses: Has ACD Agent license");
                        packageMode |= LicenseMode.Acd;
                    }
                }

            }

            return packageMode;
        }

        /// <summary>
        /// Return the number of licenses available
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public int GetAvailableCount(LicenseMode mode)
        {
            // Maps a single LicenseMode flag to its application code and probes availability; a
            // combined value, or a flag not in the switch, returns 0 without a PBX call.
            int count = 0;
            string appCode = null;
            // Every mode except Acd uses Desktop_Device_Type, whatever m_devType is.
            string devType = Desktop_Device_Type;
            switch (mode)
            {
                case LicenseMode.Acd:
                    appCode = PbxLicenseClient.ACD_AGENT_APP_CODE;
                    devType = PbxLicenseClient.Acd_Device_Type;
                    break;
                case LicenseMode.Advanced:
                    appCode = PbxLicenseClient.ADV_FEATURES_APP_CODE;
                    break;
                case LicenseMode.Basic:
                    appCode = PbxLicenseClient.ASSISTANT_APP_CODE;
                    break;
                case LicenseMode.EnhanceCrm:
                    appCode = PbxLicenseClient.CRM_APP_CODE;
                    break;
                case LicenseMode.InMail:
                    appCode = PbxLicenseClient.VMAIL_APP_CODE;
                    break;
                case LicenseMode.SharedServices:
                    appCode = PbxLicenseClient.SHAREDSERVICES_APP_CODE;
                    // SV8100 counts shared services through the attendant code.
                    if (m_pbx == PbxType.SV8100)
                        appCode = PbxLicenseClient.ATTENDANT_APP_CODE;
                    break;
                case LicenseMode.Superior:
                    appCode = PbxLicenseClient.ATTENDANT_APP_CODE;
                    break;
                case LicenseMode.SysReports:
                    appCode = PbxLicenseClient.SYS_REPORTS_APP_CODE;
                    break;
                case LicenseMode.Value:
                    appCode = PbxLicenseClient.SOFTPHONE_APP_CODE;
                    break;
                case LicenseMode.Web:
                    appCode = PbxLicenseClient.WEB_APP_CODE;
                    break;
                // All four version bits probe the same VERSION_APP_CODE, so their entries get the
                // same count.
                case LicenseMode.VersionBit1:
                case LicenseMode.VersionBit2:
                case LicenseMode.VersionBit3:
                case LicenseMode.VersionBit4:
                    appCode = PbxLicenseClient.VERSION_APP_CODE;
                    break;
            }

            if (!String.IsNullOrEmpty(appCode))
            {
                count = this.AvailableLicenseCount(appCode, devType);
            }

            return count;
        }
        /// <summary>
        /// Get whether the PBX is in Free/Demo Mode
        /// </summary>
        /// <returns></returns>
        public bool FreeLicenseMode()
        {
            // Decides free/demo mode from XmlProWrapper settings when they are available, and
            // otherwise asks the PBX with a FREE request.
            bool free = false;
            int result = 0;
            int retData = 0;

            string val;
            // A non-empty PRG_FREE_MODE value ends the check here; a missing or empty value falls
            // through to the PBX request below.
            if (m_xp != null)
            {
                val = m_xp.GetValue(PbxLicenseClient.PRG_FREE_MODE, 0, 0, 0);
                if (!String.IsNullOrEmpty(val))
                {
                    // Only the exact string 1 means free; m_demo is updated on this path only.
                    free = val.Equals("1");
                    m_demo = free;
                    if (free)
                    {
                        val = m_xp.GetValue(PbxLicenseClient.PRG_DEMO_DAYS, 0, 0, 0);
                        if (!String.IsNullOrEmpty(val))
                        {
                            // A non-numeric value sets m_demoDays to 0.
                            Int32.TryParse(val, out m_demoDays);
                        }
                    }
                    return free;
                }
            }

            StringBuilder lic = new StringBuilder(256);
            // Goes through the overload that supplies m_devType as the device type.
            result = this.LicenseRequest(FREE, 0, "0112", ref retData, lic);
            // Free mode needs a zero result and a positive returned value; errors are logged and
            // treated as not free.
            if (result == 0 && retData > 0)
            {
                free = true;
            }
            else if (result != 0)
            {
                if (result < 0)
                {
                    PbxLicenseClient.ErrorCodes err = (PbxLicenseClient.ErrorCodes)result;
                    LogUtil.Log("PbxLicenseClient.FreeLicenseMode error result = {0}", err);
                }
                else
                {
                    LogUtil.Log("PbxLicenseClient.FreeLicenseMode error result = {0}", result);
                }
            }

            return free;
        }

        /// <summary>
        /// Return the license count for the specified license type
        /// </summary>
        /// <param name="appCode"></param>
        /// <returns></returns>
        public int GetLicenseCount(string appCode)
        {
            return GetLicenseCount(appCode, m_devType);
        }

        /// <summary>
        /// Return the license count for the specified device type and license type
        /// </summary>
        /// <param name="appCode"></param>
        /// <param name="devType"></param>
        /// <returns></returns>
        public int GetLicenseCount(string appCode, string devType)
        {
            // Sends an INFO request with register number 0; count starts at 0 and is returned as
            // the request leaves it.
            int count = 0;
            int result = 0;
            string code = this.FormatLicense(devType, appCode);
            StringBuilder lic = new StringBuilder(256);
            result = this.LicenseRequest(INFO, 0, appCode, devType, ref count, lic);
            if (result == 0 && count > 0)
            {
                LogUtil.Log("PbxLicenseClient.GetLicenseCount for {0} = {1}", code, count);
            }
            else if (result != 0)
            {
                if (result < 0)
                {
                    PbxLicenseClient.ErrorCodes err = (PbxLicenseClient.ErrorCodes)result;
                    LogUtil.Log("PbxLicenseClient.GetLicenseCount {0} error result = {1}", code, err);
                }
                else
                {
                    LogUtil.Log("PbxLicenseClient.GetLicenseCount {0} error result = {1}", code, result);
                }
            }

            // The final count is logged on every path, after any error line.
            LogUtil.Log("PbxLicenseClient.GetLicenseCount {0} count = {1}", code, count);
            return count;
        }

        /// <summary>
        /// Return whether the PBX has a license of the given app code/type
        /// </summary>
        /// <param name="appCode"></param>
        /// <returns></returns>
        public bool HasLicense(string appCode)
        {
            return this.HasLicense(appCode, this.m_devType);
        }

        /// <summary>
        /// Return whether the PBX has a license of the given device and app code/type
        /// </summary>
        /// <param name="appCode"></param>
        /// <param name="devType"></param>
        /// <returns></returns>
        public bool HasLicense(string appCode, string devType)
        {
            // True when the INFO count is above zero; each call costs one spaced PBX request.
            bool has = false;
            int count = this.GetLicenseCount(appCode, devType);
            has = count > 0;
            return has;
        }

        /// <summary>
        /// Release all licenses (typically after successful platform activation)
        /// </summary>
        public void ReleaseAllLicenses()
        {
            // Clears only the local per-user assignments; no release is sent to the PBX and the
            // counts are left unchanged.
            if (this.m_licenses != null)
            {
                foreach (LicenseCount cnt in this.m_licenses)
                {
                    cnt.AssignedUsers.Clear();
                }
            }
        }

        /// <summary>
        /// Release a license of the given app code/type
        /// </summary>
        /// <param name="appCode"></param>
        /// <returns></returns>
        public bool ReleaseLicense(string appCode)
        {
            // Releases one license under m_devType.
            return ReleaseLicense(appCode, m_devType, 1);
        }

        public bool ReleaseLicense(string appCode, int cnt)
        {
            return ReleaseLicense(appCode, m_devType, cnt);
        }
        /// <summary>
        /// Release a license of the given device and app code/type
        /// </summary>
        /// <param name="appCode"></param>
        /// <param name="devType"></param>
        /// <param name="cnt"></param>
        /// <returns></returns>
        public bool ReleaseLicense(string appCode, string devType, int cnt)
        {
            // Sends a RELEASE for cnt licenses; success needs a zero result and a positive
            // returned value, and errors are logged in the same form as in AcquireLicense.
            bool success = false;
            int result = 0;
            int retData = 0;
            string code = FormatLicense(devType, appCode);
            StringBuilder lic = new StringBuilder(256);
            result = this.LicenseRequest(RELEASE, cnt, appCode, devType, ref retData, lic);
            if (result == 0 && retData > 0)
            {
                success = true;
            }
            else if (result != 0)
            {
                if (result < 0)
                {
                    PbxLicenseClient.ErrorCodes err = (PbxLicenseClient.ErrorCodes)result;
                    LogUtil.Log("PbxLicenseClient.ReleaseLicense {0} error result = {1}", code, err);
                }
                else
                {
                    LogUtil.Log("PbxLicenseClient.ReleaseLicense {0} error result = {1}", code, result);
                }
            }

            return success;
        }

        /// <summary>
        /// Retrieve the unique PBX Serial Key/Unique Hardware Identifier Code
        /// </summary>
        /// <returns></returns>
        public string GetPbxHardwareKey()
        {
            // Issues a HWKEY request first and reads the native key only if that returns 0; a
            // failure or exception leaves the key empty, and the result is stored in PbxKey on
            // every path.
            string key = String.Empty;
            try
            {
                int retData = 0;
                StringBuilder lic = new StringBuilder(256);
                int result = this.LicenseRequest(HWKEY, 0, "0x01", ref retData, lic);
                if (result == 0)
                {
                    IntPtr ptk = GetHWKeyCode();
                    key = Marshal.PtrToStringAnsi(ptk);
                }
                else
                {
                    LogUtil.Log("GetHWKey License Request Failed {0}", result);
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("PbxLicenseClient.GetPbxHardwareKey Error: {0}", e.Message);
            }

            // Because even an empty key is stored, IsAvailable becomes false after a failed
            // lookup.
            this.PbxKey = key;
            return key;
        }

        #region Implementation

        /// <summary>
        /// Thin wrapper that the request and release code uses for plain messages.
        /// </summary>
        internal void Log(string msg)
        {
            LogUtil.Log(msg);
        }

        internal string FormatLicense(string devType, string code)
        {
            // Builds a decimal code from two hex strings as device type times 100 plus application
            // code; for example 0x35 and 0x0a give 53 * 100 + 10 = 5310. An input that is null or
            // can't be parsed returns an empty string.
            string fmt = String.Empty;
            try
            {
                string dev = devType;
                // The 0x prefix is optional, so 35 and 0x35 give the same result.
                if (devType.StartsWith("0x"))
                {
                    dev = devType.Substring(2);
                }

                int n = Convert.ToInt32(dev, 16) * 100;

                dev = code;
                if (code.StartsWith("0x"))
                {
                    dev = code.Substring(2);
                }

                n += Convert.ToInt32(dev, 16);
                fmt = n.ToString();
            }
            catch
            {
            }

            return fmt;
        }

        internal int LicenseRequest(int iRequestType, int iRegisterNo, string szApplicationCode, ref int inRetData, StringBuilder szLicenseCode)
        {
            // Supplies m_devType as the device type.
            return LicenseRequest(iRequestType, iRegisterNo, szApplicationCode, m_devType, ref inRetData, szLicenseCode);
        }

        internal int LicenseRequest(int iRequestType, int iRegisterNo, string szApplicationCode, string devType, ref int inRetData, StringBuilder szLicenseCode)
        {
            // 900 is returned when the native call throws, for example when the DLL cannot be
            // loaded; callers treat it as a positive error code.
            int result = 900; // Timeout
            try
            {
                // KXT 9100 license requests can choke if request are too close together (eg the SBC
                // processes the TCPCOmPro JavaBridge requests quite quickly).  As such, we add a
                // timespan to license requests to ensure this doesn't happen (see Bug #30510)...
                TimeSpan dt = DateTime.Now.Subtract(m_lastReqTime);
                // Example: if the previous request finished 50 ms ago and the delay is 200 ms, the
                // thread sleeps 150 ms before calling.
                if (dt < PbxLicenseClient.ReqDelay)
                {
                    // Not enough time has elapsed yet...
                    dt = PbxLicenseClient.ReqDelay.Subtract(dt);
                    Thread.Sleep(dt);
                }

                // The caller's StringBuilder is the output buffer for the license code text;
                // callers in this class give it a capacity of 256.
                result = TcpComPro(
                    iRequestType,
                    iRegisterNo,
                    szApplicationCode,
                    this.m_svrIP,
                    m_svrPort,
                    devType, // device type
                    PbxLicenseClient.Device_No, // device no
                    out inRetData,
                    szLicenseCode);

                // Positive results are logged here in hexadecimal; callers log negative results
                // themselves.
                if (result > 0)
                {
                    LogUtil.Log("PbxClient.LicenseRequest returned {0}", Convert.ToString(result, 16));
                }

            }
            catch (Exception e)
            {
                LogUtil.Log("TcpComPro Error: " + e.Message);
            }

            // Updated after both success and failure, so even a failed call delays the next one.
            m_lastReqTime = DateTime.Now;
            return result;
        }

        #endregion // Implementation
    }
}
